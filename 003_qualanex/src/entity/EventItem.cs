/*
 * Describes one event reward entry: item or music type, a finish or daily calculation type, a
 * ranking range from minRanking to maxRanking, a priority, and display text.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class EventItem
	{
		public const int TYPE_ITEM = 0;
		public const int TYPE_MUSIC = 1;
		public const int CALC_TYPE_FINISH = 0;
		public const int CALC_TYPE_DAYLY = 1;

		public System.Collections.Generic.List<Reward> rewardList;
		public int id;
		public int eventId;
		public int type;
		public int calcType;
		public int itemQuantity;
		public int musicItemId;
		public int rewardSetId;
		public string description;
		public int minRanking;
		public int maxRanking;
		public int priority;
		public string viewStatement;
		public bool display;
	}
}
