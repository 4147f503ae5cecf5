/*
 * Holds one level's three values and its action count; avatarPartsSkillEffectId is a string, while
 * AvatarPartsSkillEffect.id is an int.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class AvatarPartsSkillEffectLv
	{
		public int id;
		public string avatarPartsSkillEffectId;
		public int lv;
		public double value1;
		public double value2;
		public double value3;
		public int actionCount;
	}
}
