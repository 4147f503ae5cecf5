/*
 * Serializable reply to a gift-code redemption: the result field holds one of the static RESULT_*
 * codes, alongside the campaign list and the targeted campaign.
 */
using System;
using System.Collections.Generic;
using qualanex.entity;

namespace qualanex.response
{
	[Serializable]
	public class GiftCodeResponse
	{
		public List<GiftCampaign> giftCampaignList;

		public int result;

		/// <summary>
		/// With no initializer this is 0, the same value an unset result holds.
		/// </summary>
		public static int RESULT_OK;

		public static int RESULT_INVALID_CODE = 1;

		public static int RESULT_OVER_COUNT = 2;

		public static int RESULT_USED = 3;

		public static int RESULT_NO_REWARD = 4;

		public static int RESULT_INVALID_DATE = 5;

		public static int RESULT_NOT_TARGET = 6;

		public GiftCampaign targetGiftCampaign;

		public bool success;

		public GiftCodeResponse()
		{
			// A new instance reports success with result still 0 (RESULT_OK).
			this.success = true;
		}
	}
}
