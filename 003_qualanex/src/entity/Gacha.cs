/*
 * Describes one gacha with its item list, a type code from 0 to 5, a date range, box settings,
 * coin, gold and item prices, and story gating numbers.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class Gacha
	{
		/// <summary>
		/// Codes 0 to 2 are card kinds and 3 to 5 are the matching avatar kinds, each set in the
		/// order normal, purchase, event.
		/// </summary>
		public const int TYPE_NORMAL_CARD = 0;
		public const int TYPE_PURCHASE_CARD = 1;
		public const int TYPE_EVENT_CARD = 2;
		public const int TYPE_NORMAL_AVATAR = 3;
		public const int TYPE_PURCHASE_AVATAR = 4;
		public const int TYPE_EVENT_AVATAR = 5;

		public System.Collections.Generic.List<GachaItem> gachaItemList;
		public int id;
		public int orderNo;
		public string name;
		public int type;
		public string summary;
		public System.DateTime startDate;
		public System.DateTime endDate;
		public bool box;
		public int boxRound;
		public bool allowOnce;
		public bool allowSeveral;
		public bool several10;
		public bool viewLineup;
		/// <summary>
		/// Three price forms sit side by side; this class does not say which of them apply.
		/// </summary>
		public int coinPrice;
		public int goldPrice;
		public int itemPriceId;
		public int itemPriceNumber;
		public bool newly;
		public int eventId;
		public bool onlyOnce;
		public bool tutorial;
		public bool viewValid;
		public bool viewGacha;
		public int reqStoryNo;
		public int upStoryNo;
		public int groupId;
	}
}
