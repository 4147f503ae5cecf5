/*
 * Serializable shop entry with a type code, a name and summary, a start and end window, a
 * discount, and purchase limits.
 */
using System;

namespace qualanex.entity
{
	/// <summary>
	/// ショップ情報
	/// </summary>
	[System.Serializable]
	public class Shop
	{
		public const int TYPE_MOVIE = 0;

		public int id;
		public int type;
		public string name;
		public string summary;
		public DateTime startDate;
		public DateTime endDate;
		public double discount;
		public int movieId;
		public int reqStoryNo;
		public int allowBuyCount;
		public bool viewValid;
	}
}
