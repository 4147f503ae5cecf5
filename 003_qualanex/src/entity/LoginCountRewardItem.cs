/*
 * Holds the reward for one login count in a schedule: a reward id, an icon type code, and item,
 * card and avatar part icon ids.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class LoginCountRewardItem
	{
		/// <summary>
		/// These icon codes repeat Achievement's values exactly, including 101 to 105 as 100 plus
		/// the card rarity, so a code read from either class stands for the same number.
		/// </summary>
		public const int REWARD_ICON_TYPE_UNKNOWN = 0;
		public const int REWARD_ICON_TYPE_COIN = 1;
		public const int REWARD_ICON_TYPE_GOLD = 2;
		public const int REWARD_ICON_TYPE_AVATAR_EX = 3;
		public const int REWARD_ICON_TYPE_EX = 4;
		public const int REWARD_ICON_TYPE_POINT = 5;
		public const int REWARD_ICON_TYPE_ITEM_UNKNOWN = 10;
		public const int REWARD_ICON_TYPE_CARD_UNKNOWN = 100;
		public const int REWARD_ICON_TYPE_CARD_RARE_1 = 101;
		public const int REWARD_ICON_TYPE_CARD_RARE_2 = 102;
		public const int REWARD_ICON_TYPE_CARD_RARE_3 = 103;
		public const int REWARD_ICON_TYPE_CARD_RARE_4 = 104;
		public const int REWARD_ICON_TYPE_CARD_RARE_5 = 105;
		public const int REWARD_ICON_TYPE_AVATAR_PARTS = 997;
		public const int REWARD_ICON_TYPE_ITEM = 998;
		public const int REWARD_ICON_TYPE_CARD = 999;

		public int id;
		public int loginCountRewardId;
		public int loginCount;
		public int rewardId;
		public int rewardIconType;
		public int iconItemId;
		public int iconCardId;
		public int iconAvatarPartsId;
	}
}
