/*
 * Describes a timed card boost of type comp, sell or skill, with double corrections, a date range,
 * a day code, hour bounds and a priority.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class CardBoost
	{
		public const int TYPE_COMP = 0;
		public const int TYPE_SELL = 1;
		public const int TYPE_SKILL = 2;
		/// <summary>
		/// Uses the same day codes as AreaBoost: 0 for every day, then Sunday 1 to Saturday 7, one
		/// above System.DayOfWeek.
		/// </summary>
		public const int DAY_OF_WEEK_ALL = 0;
		public const int DAY_OF_WEEK_SUNDAY = 1;
		public const int DAY_OF_WEEK_MONDAY = 2;
		public const int DAY_OF_WEEK_TUESDAY = 3;
		public const int DAY_OF_WEEK_WEDNESDAY = 4;
		public const int DAY_OF_WEEK_THURSDAY = 5;
		public const int DAY_OF_WEEK_FRIDAY = 6;
		public const int DAY_OF_WEEK_SATURDAY = 7;

		public int id;
		public int type;
		public string title;
		public double skillLvupCorrect;
		public double superCorrect;
		public double greatCorrect;
		public double sellCorrect;
		public System.DateTime startDate;
		public System.DateTime endDate;
		public int dayOfWeek;
		public int startHour;
		public int endHour;
		public int priority;
	}
}
