/*
 * Describes one avatar part with its member, slot, rarity and skill, keeping both the skill
 * condition and effect objects and their ids.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class AvatarParts
	{
		/// <summary>
		/// Slot codes 0 and 1 have the same values as PART_HEAD and PART_BODY in Achievement.
		/// </summary>
		public const int PART_HEAD = 0;
		public const int PART_BODY = 1;
		public const int PART_GOODS = 2;
		public const int PART_BG = 3;

		public AvatarPartsSkillCondition avatarPartsSkillCondition;
		public AvatarPartsSkillEffect avatarPartsSkillEffect;
		public int id;
		public int avatarMemberId;
		public int orderNo;
		public int part;
		public int rare;
		public string name;
		public string summary;
		public string avatarPartsSkillName;
		public int avatarPartsSkillConditionId;
		public int avatarPartsSkillEffectId;
		public bool allowPlay;

	}
}
