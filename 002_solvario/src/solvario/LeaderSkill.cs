/*
 * Enumerates leader skill effects and the conditions under which they apply.
 */
namespace solvario
{
	public enum eLeaderSkillEffect
	{
		/// <summary>
		/// Power, HP and appeal each have a percent variant and a flat variant.
		/// </summary>
		POWER_PERCENT_UP,
		POWER_UP,
		HP_PERCENT_UP,
		HP_UP,
		APPEAL_PERCENT_UP,
		APPEAL_UP,
		SKILL_RATE_UP,
		DEATH_HP_RECOVER_AMOUNT,
		DEATH_HP_RECOVER_PERCENT,
		RATING_MISS_TO_OK,
		RATING_OK_TO_GOOD,
		RATING_GOOD_TO_PERFECT,
		RATING_MISS_OK_RATING_UP,
		RATING_MISS_OK_GOOD_RATING_UP,
		RATING_MISS_OK_GOOD_TO_PERFECT,
		RATING_OK_GOOD_RATING_UP,
		RATING_OK_GOOD_TO_PERFECT,
		VOLTAGE_MAX,
	}
	
	public enum eLeaderSkillCondition
	{
		/// <summary>
		/// Values count from zero in declaration order, so reordering changes every later number.
		/// </summary>
		ALWAYS,
		ALWAYS_HP_1,
		DECK_HAS_X_CARD_Y,
		VOLTAGE_GAUGE_MAX,
		APPEAL_TIME,
		HP_GAUGE_MAX,
		HP_GAUGE_ABOVE,
		HP_GAUGE_BELOW,
		COMBO_ABOVE,
		COMBO_BELOW,
		COMBO_FULL,
		COOP_SAME_HEAD,
		COOP_SAME_BODY,
		COOP_SAME_BODY_AND_HEAD,
		COOP_SAME_MEMBER,
	}
}
