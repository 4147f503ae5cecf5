/*
 * Holds one gacha entry: a card id with level and get-over level, an avatar part id, an integer
 * rate and an order.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class GachaItem
	{
		public const int TYPE_NORMAL = 0;
		public const int TYPE_NORMAL_10 = 1;
		public const int TYPE_10 = 2;

		public int id;
		public int gachaId;
		public int type;
		public int cardId;
		public int lv;
		public int getOverLv;
		public int avatarPartsId;
		public int rate;
		public int orderNo;
		public bool newly;
	}
}
