/*
 * Describes one item with its name, reading, a type code from 0 to 4, a use flag, two double
 * values, a stack cap, sprite details and an add-date range.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class Item
	{
		public const int TYPE_RECOVER = 0;
		public const int TYPE_TICKET = 1;
		public const int TYPE_SCORE = 2;
		public const int TYPE_MOVIE_RECOVER = 3;
		public const int TYPE_TROPHY = 4;

		public int id;
		public string name;
		public string reading;
		public string summary;
		public int itemType;
		public int orderNo;
		public bool allowUse;
		public double value1;
		public double value2;
		public int maxStack;
		public int atlasNo;
		public string spriteName;
		/// <summary>
		/// Unset dates default to DateTime.MinValue.
		/// </summary>
		public System.DateTime startAddDate;
		public System.DateTime endAddDate;

	}
}
