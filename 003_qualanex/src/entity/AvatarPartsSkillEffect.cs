/*
 * Names an avatar part skill effect by a type code from 0 to 16 and carries its per-level values
 * in avatarPartsSkillEffectLvList, which is null until assigned.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class AvatarPartsSkillEffect
	{
		/// <summary>
		/// Codes 0 to 5 pair a RATE variant and a PLUS variant for each of POWER, HP and APPEAL, in
		/// that order.
		/// </summary>
		public const int TYPE_POWER_RATE = 0;
		public const int TYPE_POWER_PLUS = 1;
		public const int TYPE_HP_RATE = 2;
		public const int TYPE_HP_PLUS = 3;
		public const int TYPE_APPEAL_RATE = 4;
		public const int TYPE_APPEAL_PLUS = 5;
		public const int TYPE_SKILL_MOTION_RATE = 6;
		public const int TYPE_DEAD_HP_1 = 7;
		public const int TYPE_DEAD_HP_RATE = 8;
		public const int TYPE_MISS_TO_OK = 9;
		public const int TYPE_OK_TO_GOOD = 10;
		public const int TYPE_GOOD_TO_PERFECT = 11;
		public const int TYPE_MISS_OK_UP = 12;
		public const int TYPE_MISS_OK_GOOD_UP = 13;
		public const int TYPE_MISS_OK_GOOD_TO_PERFECR = 14;
		public const int TYPE_OK_GOOD_UP = 15;
		public const int TYPE_OK_GOOD_TO_PERFECT = 16;

		public System.Collections.Generic.List<AvatarPartsSkillEffectLv> avatarPartsSkillEffectLvList;
		public int id;
		public string title;
		public string summary;
		public int type;
	}
}
