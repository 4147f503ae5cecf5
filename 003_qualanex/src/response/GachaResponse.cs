/*
 * Carries a gacha request result. success starts true, and flags such as notFound, expire or
 * alreadyBuy mark why a draw failed, next to the gacha, item and new id lists.
 */
using System;
using System.Collections.Generic;
using qualanex.entity;

namespace qualanex.response
{
	[Serializable]
	public class GachaResponse
	{
		public bool success = true;

		public string resultMessage;

		public List<Gacha> gachaList;

		public List<UserGachaItem> userGachaItemList;

		public int round;

		public bool maxRound;

		public List<int> newCardIdList;

		public List<int> AvatarPartsIdList;

		public int effectNo;

		public bool notFound;

		public bool expire;

		public bool donotHasCost;

		public bool maxInventorySize;

		public bool invalidAllowSeveral;

		public bool notEnoughStoryNo;

		public bool alreadyBuy;
	}
}
