/*
 * Holds one achievement definition as public fields, plus int constant sets for its type, reward
 * icon, play rank, score rank, total rank, full-combo grade, play kind, difficulty and avatar
 * part. The constants are plain ints, not an enum, so nothing stops type or rewardIconType from
 * holding a value outside them. [Serializable] lets runtime serializers that require the attribute
 * write and read an instance.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class Achievement
	{
		/// <summary>
		/// Type codes run from 0 to 30 with no gaps; a new instance has type 0, which equals
		/// TYPE_USER_LV.
		/// </summary>
		public const int TYPE_USER_LV = 0;
		public const int TYPE_TROPHY = 1;
		public const int TYPE_FRIEND = 2;
		public const int TYPE_REGIST_DAYS = 3;
		public const int TYPE_POINT = 4;
		public const int TYPE_COIN = 5;
		public const int TYPE_GACHA = 6;
		public const int TYPE_CHANGE_USER_DATA = 7;
		public const int TYPE_RHYTHM_PLAY = 8;
		public const int TYPE_LIVE_PLAY = 9;
		public const int TYPE_AUDITION_PLAY = 10;
		public const int TYPE_PLAY_RANK = 11;
		public const int TYPE_SCORE_RANK = 12;
		public const int TYPE_TOTAL_RANK = 13;
		public const int TYPE_MEMBER_PLAY = 14;
		public const int TYPE_MEMBER_CAMERA = 15;
		public const int TYPE_FULL_COMBO = 16;
		public const int TYPE_FULL_COMBO_TOTAL = 17;
		public const int TYPE_TYPE_FULL_COMBO_DIFFICULTY = 18;
		public const int TYPE_MEMBER_LV = 19;
		public const int TYPE_MEMBER_BIRTHDAY = 20;
		public const int TYPE_MEMBER_FAVORITE_DAYS = 21;
		public const int TYPE_FAVORITE_CHANGE = 22;
		public const int TYPE_MEMBER_CARD = 23;
		public const int TYPE_MEMBER_CARD_GET_OVER = 24;
		public const int TYPE_MEMBER_CARD_SKILL_MAX = 25;
		public const int TYPE_CARD_SELL = 26;
		public const int TYPE_MEMVER_AVATAR_PARTS = 27;
		public const int TYPE_MEMBER_PARTS_SKILL_MAX = 28;
		public const int TYPE_AREA_CLEAR = 29;
		public const int TYPE_AREA_COMP = 30;
		public const int REWARD_ICON_TYPE_UNKNOWN = 0;
		public const int REWARD_ICON_TYPE_COIN = 1;
		public const int REWARD_ICON_TYPE_GOLD = 2;
		public const int REWARD_ICON_TYPE_AVATAR_EX = 3;
		public const int REWARD_ICON_TYPE_EX = 4;
		public const int REWARD_ICON_TYPE_POINT = 5;
		public const int REWARD_ICON_TYPE_ITEM_UNKNOWN = 10;
		/// <summary>
		/// Card rarity icons are 100 plus the rarity, so RARE_3 is 103; 997 to 999 sit apart from
		/// both numbered ranges.
		/// </summary>
		public const int REWARD_ICON_TYPE_CARD_UNKNOWN = 100;
		public const int REWARD_ICON_TYPE_CARD_RARE_1 = 101;
		public const int REWARD_ICON_TYPE_CARD_RARE_2 = 102;
		public const int REWARD_ICON_TYPE_CARD_RARE_3 = 103;
		public const int REWARD_ICON_TYPE_CARD_RARE_4 = 104;
		public const int REWARD_ICON_TYPE_CARD_RARE_5 = 105;
		public const int REWARD_ICON_TYPE_AVATAR_PARTS = 997;
		public const int REWARD_ICON_TYPE_ITEM = 998;
		public const int REWARD_ICON_TYPE_CARD = 999;
		/// <summary>
		/// Play ranks and score ranks share the values 0 to 5, so the two sets can't be told apart
		/// by value alone.
		/// </summary>
		public const int RANK_NOT_CLEAR = 0;
		public const int RANK_C = 1;
		public const int RANK_B = 2;
		public const int RANK_A = 3;
		public const int RANK_S = 4;
		public const int RANK_EXC = 5;
		public const int SCORE_RANK_NOT_CLEAR = 0;
		public const int SCORE_RANK_C = 1;
		public const int SCORE_RANK_B = 2;
		public const int SCORE_RANK_A = 3;
		public const int SCORE_RANK_S = 4;
		public const int SCORE_RANK_EXC = 5;
		/// <summary>
		/// Each total rank equals the sum of the same-letter play rank and score rank; for example,
		/// RANK_A 3 plus SCORE_RANK_A 3 gives TOTAL_RANK_A 6.
		/// </summary>
		public const int TOTAL_RANK_NOT_CLEAR = 0;
		public const int TOTAL_RANK_C = 2;
		public const int TOTAL_RANK_B = 4;
		public const int TOTAL_RANK_A = 6;
		public const int TOTAL_RANK_S = 8;
		public const int TOTAL_RANK_EXC = 10;
		/// <summary>
		/// Starts at 1, so the default 0 matches neither full-combo grade.
		/// </summary>
		public const int FULL_COMBO_GOOD = 1;
		public const int FULL_COMBO_PERFECT = 2;
		public const int TYPE_RHYTHM = 0;
		public const int TYPE_LIVE = 1;
		/// <summary>
		/// Difficulty codes 0 to 7 match the DEFICULTY constants in MissionDifficulty value for
		/// value.
		/// </summary>
		public const int DEFICULTY_BEGINNER = 0;
		public const int DEFICULTY_NORMAL = 1;
		public const int DEFICULTY_HARD = 2;
		public const int DEFICULTY_PRO = 3;
		public const int DEFICULTY_MASTAR = 4;
		public const int DEFICULTY_MANIA = 5;
		public const int DEFICULTY_DERA = 6;
		public const int DEFICULTY_DORA = 7;
		public const int PART_HEAD = 0;
		public const int PART_BODY = 1;

		/// <summary>
		/// Has no initializer, so it is null, not empty, until assigned.
		/// </summary>
		public System.Collections.Generic.List<Reward> rewardList;
		public int id;
		public int orderNo;
		public int type;
		public int avatarMemberId;
		/// <summary>
		/// The value fields are doubles and hold whole numbers exactly only up to 2^53, while
		/// targetValue is a 64-bit integer.
		/// </summary>
		public double value1;
		public double value2;
		public double value3;
		public System.Int64 targetValue;
		public string title;
		public string text;
		public int rewardSetId;
		public int rewardIconType;
		public int iconItemId;
		public int iconCardId;
		public int iconAvatarPartsId;
	}
}
