using System;
using System.Collections.Generic;

namespace qualanex.entity
{
	/// <summary>
	/// スキル
	/// </summary>
	[System.Serializable]
	public class Skill
	{
		/// <summary>
		/// コンボ
		/// </summary>
		public const int CONDITION_TYPE_COMBO = 0;
		/// <summary>
		/// 時間
		/// </summary>
		public const int CONDITION_TYPE_TIME = 1;
		/// <summary>
		/// アイコン
		/// </summary>
		public const int CONDITION_TYPE_ICON = 2;
		/// <summary>
		/// パーフェクト
		/// </summary>
		public const int CONDITION_TYPE_PERFECT = 3;
		
		/// <summary>
		/// Missをokに
		/// </summary>
		public const int TYPE_MISS_TO_OK = 0;
		/// <summary>
		/// okをgoodに
		/// </summary>
		public const int TYPE_OK_TO_GOOD = 1;
		/// <summary>
		/// goodをperfect
		/// </summary>
		public const int TYPE_GOOD_TO_PERFECT = 2;
		/// <summary>
		/// miss,ok上方向
		/// </summary>
		public const int TYPE_MISS_OK_UP = 3;
		/// <summary>
		/// miss,ok,good上方向
		/// </summary>
		public const int TYPE_MISS_OK_GOOD_UP = 4;
		/// <summary>
		/// miss,ok,goodをperfect
		/// </summary>
		public const int TYPE_MISS_OK_GOOD_TO_PERFECR = 5;
		/// <summary>
		/// ok,good上方向
		/// </summary>
		public const int TYPE_OK_GOOD_UP = 6;
		/// <summary>
		/// ok,goodをperfect
		/// </summary>
		public const int TYPE_OK_GOOD_TO_PERFECT = 7;
		/// <summary>
		/// パーフェクト範囲変更
		/// </summary>
		public const int TYPE_PERFECT_RANGE = 8;
		/// <summary>
		/// goodとパーフェクトにスコア
		/// </summary>
		public const int TYPE_GOOD_PERFECT_RANGE = 9;
		/// <summary>
		/// ok,good,perfectにスコア
		/// </summary>
		public const int TYPE_OK_GOOD_PERFECT_RANGE = 10;
		/// <summary>
		/// 全てにスコア加算
		/// </summary>
		public const int TYPE_ALL_SCORE = 11;
		/// <summary>
		/// 基礎スコアに加算
		/// </summary>
		public const int TYPE_BASE_SCORE = 12;
		/// <summary>
		/// 基礎スコアに倍率
		/// </summary>
		public const int TYPE_BASE_SCORE_RATE = 13;
		/// <summary>
		/// good,perfectに加算
		/// </summary>
		public const int TYPE_GOOD_PERFECT_SCORE = 14;
		/// <summary>
		/// good,perfectに倍率
		/// </summary>
		public const int TYPE_GOOD_PERFECT_SCORE_RATE = 15;
		/// <summary>
		/// perfectに加算
		/// </summary>
		public const int TYPE_PERFECT_SCORE = 16;
		/// <summary>
		/// perfectに倍率
		/// </summary>
		public const int TYPE_PERFECT_SCORE_RATE = 17;
		/// <summary>
		/// ボルテージに倍率
		/// </summary>
		public const int TYPE_VOLTAGE_RATE = 18;
		/// <summary>
		/// good,perfectボルテージに倍率
		/// </summary>
		public const int TYPE_GOOD_PERFECT_VOLTAGE = 19;
		/// <summary>
		/// good,perfectボルテージ倍率
		/// </summary>
		public const int TYPE_GOOD_PERFECT_VOLTAGE_RATE = 20;
		/// <summary>
		/// perfectボルテージ加算
		/// </summary>
		public const int TYPE_PERFECT_VOLTAGE = 21;
		/// <summary>
		/// perfectボルテージ倍率
		/// </summary>
		public const int TYPE_PERFECT_VOLTAGE_RATE = 22;
		/// <summary>
		/// HP加算
		/// </summary>
		public const int TYPE_HP = 23;
		/// <summary>
		/// 最大HP加算
		/// </summary>
		public const int TYPE_MAX_HP = 24;
		/// <summary>
		/// ダメージ加算
		/// </summary>
		public const int TYPE_DAMAGE = 25;
		


		/// <summary>
		/// スキルレベル一覧
		/// </summary>
		public List<SkillLv> skillLvList;

		/// <summary>
		/// conditionType takes the CONDITION_TYPE_ values 0 to 3. type takes the TYPE_ values 0 to
		/// 25. An unset field holds 0, which reads as combo and miss-to-ok, not as "none".
		/// </summary>
		public int id;
		public string memo;
		public int conditionType;
		public int type;
		public string summary;
		public int orderNo;

		/// <summary>
		/// 最大スキルレベル取得
		/// </summary>
		/// <returns>最大スキルレベル</returns>
		public int getMaxSkillLv ()
		{
			// The result stays 0 when skillLvList is null or empty, so a skill with no levels
			// gives 0 rather than an exception.
			int maxSkillLv = 0;
			
			// The Count check guards the index below. Reading Count - 1 on an empty list would
			// throw ArgumentOutOfRangeException.
			if (skillLvList != null && skillLvList.Count > 0) {
				// Takes lv from the last entry, so it is the highest level only when the list is
				// in ascending lv order. For example, lv 1, 2, 5 gives 5, but 5, 2, 1 gives 1.
				maxSkillLv = skillLvList [skillLvList.Count - 1].lv;
			}

			return maxSkillLv;
		}
	}
}
