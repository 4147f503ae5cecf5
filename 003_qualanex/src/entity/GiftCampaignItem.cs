/*
 * Holds one numbered item of a gift campaign with its summary, reward set id and reward list.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class GiftCampaignItem
	{
		public System.Collections.Generic.List<Reward> rewardList;
		public int id;
		public int giftCampaignId;
		public int no;
		public string summary;
		public int rewardSetId;
	}
}
