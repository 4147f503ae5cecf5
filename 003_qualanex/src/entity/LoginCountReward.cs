/*
 * Describes a login reward schedule with a type from 0 to 3, a title, a date range and its reward
 * items, which are null until assigned.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class LoginCountReward
	{
		public const int TYPE_TOTAL = 0;
		public const int TYPE_CONTINUE = 1;
		public const int TYPE_LIMITED_TIME = 2;
		public const int TYPE_TOTAL_TIMES = 3;

		public System.Collections.Generic.List<LoginCountRewardItem> loginCountRewardItemList;
		public int id;
		public int type;
		public string title;
		public System.DateTime startDate;
		public System.DateTime endDate;
	}
}
