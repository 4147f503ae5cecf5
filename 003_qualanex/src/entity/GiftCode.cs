/*
 * Holds one gift code string tied to a campaign id, a reward set id and a reward list.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class GiftCode
	{
		public System.Collections.Generic.List<Reward> rewardList;
		public int id;
		public int giftCampaignId;
		public string giftCode;
		public int rewardSetId;
	}
}
