/*
 * Shows the text for the highest-priority skill super type among the active skills, or hides it
 * when none applies, refreshing only when that choice changes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace solvario.gui
{
	public class CsyGUISkillText : CsyGUIBaseAE
	{
		///	<summary> スキルタイプを設定 </summary>
		public void SetSkillActive(List<CsyCardSkill> skill)
		{
			eSkillSuperType type = eSkillSuperType.NONE;

			// 一番多く表示するスキルを判定する（優先度が高いのが上）
			for (int i = 0; i < skill.Count; i++)
			{
				eSkillSuperType checkType = skill[i].GetSuperType();
				// The strict comparison keeps the earliest skill on ties, and a priority-0 type
				// such as PASSIVE_CONDITION never replaces NONE; an empty list yields NONE.
				if (m_superTypePriority[(int)checkType] > m_superTypePriority[(int)type])
				{
					type = checkType;
				}
			}

			// 一致しな場合は表示更新
			if (m_currentSkillType != type)
			{
				m_currentSkillType = type;
				m_spriteText.SetSpriteIndex((int)m_currentSkillType);
				if (m_currentSkillType != eSkillSuperType.NONE)
				{
					Show();
				}
				else
				{
					Hide();
				}
			}
		}


		/// <summary>
		/// Indexed by the enum's integer value, so entries must stay in declaration order.
		/// </summary>
		static protected int[] m_superTypePriority = new int[]
		{
			0,	// NONE
			5,	// GRAVITY
			4,	// NOTE
			3,	// MISS
			2,	// GAIN
			1,	// EFFECT
			0,	// PASSIVE_CONDITION
		};

		protected eSkillSuperType m_currentSkillType = eSkillSuperType.NONE;

		/// <summary> スキルテキスト </summary>
		[SerializeField] protected prironor.ui.BelvevexUISpriteAnimator m_spriteText = null;
	}

}// solvario.gui
