/*
 * Describes a gift campaign of normal or item-reward type with an allowCount, a date range and its
 * items, which are null until assigned.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class GiftCampaign
	{
		public const int TYPE_NORMAL = 0;
		public const int TYPE_ITEM_REWARD = 1;

		public System.Collections.Generic.List<GiftCampaignItem> giftCampaignItemList;
		public int id;
		public int type;
		public string title;
		public string summary;
		public int allowCount;
		public System.DateTime startDate;
		public System.DateTime endDate;
	}
}
