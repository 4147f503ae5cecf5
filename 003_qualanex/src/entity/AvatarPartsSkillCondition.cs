/*
 * Defines a skill condition for avatar parts. The type field picks a condition from codes 0 to 14,
 * and value1 to value3 carry its numbers. The targetType field picks a target kind from codes 0 to
 * 8, and targetArray carries the targets. Both code sets start at 0 with an ALL code, so a new
 * instance with default fields reads as TYPE_ALL and TARGET_TYPE_ALL.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class AvatarPartsSkillCondition
	{
		public const int TYPE_ALL = 0;
		public const int TYPE_HP_1_ALL = 1;
		public const int TYPE_MEMBER_ID = 2;
		public const int TYPE_TVOLTAGE_MAX = 3;
		public const int TYPE_APPEAL = 4;
		public const int TYPE_HP_MAX = 5;
		public const int TYPE_HP_RATE_OVER = 6;
		public const int TYPE_HP_RATE_UNDER = 7;
		public const int TYPE_COMBO_OVER = 8;
		public const int TYPE_COMBO_UNDER = 9;
		public const int TYPE_FULL_COMBO = 10;
		public const int TYPE_PARTNER_HEAD = 11;
		public const int TYPE_PARTNER_BODY = 12;
		public const int TYPE_PARTNER_HEAD_BODY = 13;
		public const int TYPE_PARTNER_MEMBER = 14;
		public const int TARGET_TYPE_ALL = 0;
		public const int TARGET_TYPE_MEMBER_ID = 1;
		public const int TARGET_TYPE_ELEMENT = 2;
		public const int TARGET_TYPE_LIVE_PLACE = 3;
		public const int TARGET_TYPE_REALITY = 4;
		public const int TARGET_TYPE_REALITY_OVER = 5;
		public const int TARGET_TYPE_HP = 6;
		public const int TARGET_TYPE_VOLTAGE = 7;
		public const int TARGET_TYPE_VALUE = 8;
		public int id;
		public string title;
		public string summary;
		public int type;
		public double value1;
		public double value2;
		public double value3;
		public int targetType;
		/// <summary>
		/// Kept as one string; this class does not split or parse it.
		/// </summary>
		public string targetArray;
		public string memo;
	}
}
