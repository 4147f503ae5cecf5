/*
 * Holds one clear condition of a mission: type picks one of codes 1 to 28, value1 and value2 give
 * its parameters, and orderNo gives its position.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class MissionCondition
	{
		/// <summary>
		/// Codes start at 1, so a new instance with type 0 matches no condition.
		/// </summary>
		public const int TYPE_COMBO = 1;
		public const int TYPE_FULL_COMBO = 2;
		public const int TYPE_MISS = 3;
		public const int TYPE_OK = 4;
		public const int TYPE_GOOD_OVER = 5;
		public const int TYPE_PERFECT = 6;
		public const int TYPE_SCORE = 7;
		public const int TYPE_RANK = 8;
		public const int TYPE_APPEAL = 9;
		public const int TYPE_APPEAL_LV = 10;
		public const int TYPE_HP = 11;
		public const int TYPE_HP_KEEP = 12;
		public const int TYPE_HP_START = 13;
		public const int TYPE_PARTS_SKILL_INVALID = 14;
		public const int TYPE_CARD_SKILL_INVALID = 15;
		public const int TYPE_CARD_SKILL_CORRECT = 16;
		public const int TYPE_SPEED = 17;
		public const int TYPE_HP_LESS = 18;
		public const int TYPE_VOLTAGE_LESS = 19;
		public const int TYPE_DAMAGE = 20;
		public const int TYPE_DECK_ALL_ELEMENT = 21;
		public const int TYPE_SCORE_RANK = 22;
		public const int TYPE_TOTAL_RANK = 23;
		public const int TYPE_MUSIC = 24;
		public const int TYPE_DIFFICULTY = 25;
		public const int TYPE_DIFFICULTY_OVER = 26;
		public const int TYPE_TYPE = 27;
		public const int TYPE_MUSIC_TYPE = 28;

		public int id;
		public int missionId;
		public int orderNo;
		public int type;
		/// <summary>
		/// These are doubles, so whole-number thresholds stay exact only up to 2^53.
		/// </summary>
		public double value1;
		public double value2;
	}
}
