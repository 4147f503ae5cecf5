/*
 * Enums describing skills: their effects, broad categories, trigger conditions and targets.
 */
namespace solvario
{
	public enum eSkillEffect
	{
		/// <summary>
		/// NONE is -1, so RATING_MISS_TO_OK gets 0 and DAMAGE_GUARD_PERCENT gets 25.
		/// </summary>
		NONE = -1,
		
		/// <summary>
		/// The first eight names also appear in eLeaderSkillEffect, but with different numbers, so
		/// the two enums' values are not interchangeable.
		/// </summary>
		RATING_MISS_TO_OK,
		RATING_OK_TO_GOOD,
		RATING_GOOD_TO_PERFECT,
		RATING_MISS_OK_RATING_UP,
		RATING_MISS_OK_GOOD_RATING_UP,	
		RATING_MISS_OK_GOOD_TO_PERFECT,	
		RATING_OK_GOOD_RATING_UP,
		RATING_OK_GOOD_TO_PERFECT,
		RATING_PERFECT_RANGE_UP,
		RATING_GOOD_PERFECT_RANGE_UP,
		RATING_OK_GOOD_PERFECT_RANGE_UP,
		
		SCORE_FINAL_PLUS,
		SCORE_BASE_PLUS,
		SCORE_BASE_PERCENT_UP,
		SCORE_GOOD_PERFECT_BASE_UP,
		SCORE_GOOD_PERFECT_PERCENT_UP,
		SCORE_PERFECT_UP,
		SCORE_PERFECT_PERCENT_UP,
		
		APPEAL_GAUGE_PERCENT_UP,
		APPEAL_GAUGE_GOOD_PERFECT_UP,
		APPEAL_GAUGE_GOOD_PERFECT_PERCENT_UP,
		APPEAL_GAUGE_PERFECT_UP,
		APPEAL_GAUGE_PERFECT_PERCENT_UP,
		
		HP_RECOVER,
		HP_RECOVER_PERCENT,
		DAMAGE_GUARD_PERCENT,
	}
	
	public enum eSkillSuperType
	{
		NONE,		// dummy
		
		RATING_SUPPORT,
		SCORE_UP,	
		APPEAL_UP,	
		HP_RESTORE,	
		DAMAGE_GUARD,
		
		/// <summary>
		/// NUM is 6, counting the dummy NONE along with the five real types.
		/// </summary>
		NUM,
	}
	
	public enum eSkillCondition
	{
		COMBO,
		TIME,
		ICON,
		PERFECT,
	}
	
	public enum eSkillTarget
	{
		ALL_CARDS,
		CARD_MEMBER,
		CARD_ATTRIBUTE,
		CARD_LIVE_NAME,
		CARD_RARITY_SPECIFIC,
		CARD_RARITY_UP,
		HP_GAUGE,
		VOLTAGE_GAUGE,
		RATING,
	}
}
