/*
 * Describes a timed area boost: double correction factors for CP cost, experience, coin and drop,
 * plus a date range, a day code, hour bounds and a priority.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class AreaBoost
	{
		/// <summary>
		/// Sunday to Saturday are 1 to 7, one more than System.DayOfWeek, where Sunday is 0; 0 here
		/// means every day.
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
		public System.DateTime startDate;
		public System.DateTime endDate;
		public int areaId;
		public string title;
		public double cpCostCorrect;
		public double exCorrect;
		public double coinCorrect;
		public double dropCorrect;
		public int dayOfWeek;
		public int startHour;
		public int endHour;
		public int priority;
	}
}
