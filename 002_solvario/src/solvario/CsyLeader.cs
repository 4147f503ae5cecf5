/*
 * Holds a leader's two skills, head and body; either one stays null until it is set.
 */
using System;

namespace solvario
{
	///--------------------------------------------------------
	///	リーダー（アバターの頭と体のスキル）
	///--------------------------------------------------------
	[Serializable]
	public class CsyLeader
	{
		public CsyLeaderSkill		SkillHead		{ get; set; }
		public CsyLeaderSkill		SkillBody		{ get; set; }
	}
}		// end namespace solvario
