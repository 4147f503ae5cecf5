/*
 * Describes one card skill: a trigger condition with its value, an effect with its value, a rate,
 * a duration and an activation limit, plus counters kept during play. GetSuperType folds the many
 * effect kinds into five groups, or NONE for any other value. The cut-in's SetMessage takes such a
 * group as its sprite index.
 */
using System;

namespace solvario
{
	///--------------------------------------------------------
	///	カードスキルクラス
	///--------------------------------------------------------
	[Serializable]
	public class CsyCardSkill
	{
		///--------------------------------------------------------
		///	プロパティ（基本必要情報）
		///--------------------------------------------------------
		// 条件タイプ
		public eSkillCondition		ConditionType	{ get; set; }
		/// <summary>
		/// Reads and writes ConditionType as its int value; the setter casts with no range check,
		/// so a number outside the enum is kept as it is.
		/// </summary>
		public int					ConditionTypeId	{ get { return (int)ConditionType; } set { ConditionType = (eSkillCondition)value; } }
		// 条件の値（コンボ数・秒数・アイコン数・PERFECT数）
		public float				ConditionValue	{ get; set; }
		// 効果タイプ
		public eSkillEffect			EffectType		{ get; set; }
		// 効果の値
		public float				EffectValue		{ get; set; }
		// 発動率（%）
		public float				Rate			{ get; set; }
		// 効果時間（秒）。0はその場で一回だけ
		public float				Duration		{ get; set; }
		// 発動制限数（0は無制限）
		public int					ActivationLimit	{ get; set; }

		///--------------------------------------------------------
		///	プロパティ（ゲーム中）
		///--------------------------------------------------------
		// 条件のカウント
		public float				ConditionCount	{ get; set; }
		// 発動回数
		public int					ActivationCount	{ get; set; }
		// 発動中
		public bool					Active			{ get; set; }
		// 残り時間（秒）
		public float				TimeRemaining	{ get; set; }

		///--------------------------------------------------------
		///	メソッド
		///--------------------------------------------------------
		/// <summary>
		/// The effect's group, in the order eSkillEffect lists them: rating, score, appeal gauge,
		/// HP recovery and damage guard.
		/// </summary>
		public eSkillSuperType GetSuperType()
		{
			// Only the effect type decides the group; the condition, rate and values play no part.
			switch (EffectType)
			{
				case eSkillEffect.RATING_MISS_TO_OK:
				case eSkillEffect.RATING_OK_TO_GOOD:
				case eSkillEffect.RATING_GOOD_TO_PERFECT:
				case eSkillEffect.RATING_MISS_OK_RATING_UP:
				case eSkillEffect.RATING_MISS_OK_GOOD_RATING_UP:
				case eSkillEffect.RATING_MISS_OK_GOOD_TO_PERFECT:
				case eSkillEffect.RATING_OK_GOOD_RATING_UP:
				case eSkillEffect.RATING_OK_GOOD_TO_PERFECT:
				case eSkillEffect.RATING_PERFECT_RANGE_UP:
				case eSkillEffect.RATING_GOOD_PERFECT_RANGE_UP:
				case eSkillEffect.RATING_OK_GOOD_PERFECT_RANGE_UP:
					// All eleven RATING_ effects map to this group.
					return eSkillSuperType.RATING_SUPPORT;

				case eSkillEffect.SCORE_FINAL_PLUS:
				case eSkillEffect.SCORE_BASE_PLUS:
				case eSkillEffect.SCORE_BASE_PERCENT_UP:
				case eSkillEffect.SCORE_GOOD_PERFECT_BASE_UP:
				case eSkillEffect.SCORE_GOOD_PERFECT_PERCENT_UP:
				case eSkillEffect.SCORE_PERFECT_UP:
				case eSkillEffect.SCORE_PERFECT_PERCENT_UP:
					// All seven SCORE_ effects map here.
					return eSkillSuperType.SCORE_UP;

				case eSkillEffect.APPEAL_GAUGE_PERCENT_UP:
				case eSkillEffect.APPEAL_GAUGE_GOOD_PERFECT_UP:
				case eSkillEffect.APPEAL_GAUGE_GOOD_PERFECT_PERCENT_UP:
				case eSkillEffect.APPEAL_GAUGE_PERFECT_UP:
				case eSkillEffect.APPEAL_GAUGE_PERFECT_PERCENT_UP:
					// All five APPEAL_GAUGE_ effects map here.
					return eSkillSuperType.APPEAL_UP;

				case eSkillEffect.HP_RECOVER:
				case eSkillEffect.HP_RECOVER_PERCENT:
					// Both flat and percent recovery count as restoring HP.
					return eSkillSuperType.HP_RESTORE;

				case eSkillEffect.DAMAGE_GUARD_PERCENT:
					// Damage guard is the only group with a single effect.
					return eSkillSuperType.DAMAGE_GUARD;
			}
			// Any effect not listed above, including an unset or out-of-range value, gives NONE.
			return eSkillSuperType.NONE;
		}
	}
}		// end namespace solvario
