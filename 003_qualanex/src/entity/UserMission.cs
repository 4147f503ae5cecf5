using System.Collections.Generic;

namespace qualanex.entity
{
	/// <summary>
	/// ミッション
	/// </summary>
	public class UserMission
	{
		/// <summary>
		/// 未クリア
		/// </summary>
		public const int BEST_RANK_NOT_CLEAR = 0;
		
		/// <summary>
		/// ランクC
		/// </summary>
		public const int BEST_RANK_C = 1;
		
		/// <summary>
		/// ランクB
		/// </summary>
		public const int BEST_RANK_B = 2;
		
		/// <summary>
		/// ランクA
		/// </summary>
		public const int BEST_RANK_A = 3;
		
		/// <summary>
		/// ランクS
		/// </summary>
		public const int BEST_RANK_S = 4;
		
		/// <summary>
		/// ランクEXC
		/// </summary>
		public const int BEST_RANK_EXC = 5;
		
		
		/// <summary>
		/// スコアランク未クリア
		/// </summary>
		public const int BEST_SCORE_RANK_NOT_CLEAR = 0;
		
		/// <summary>
		/// スコアランクC
		/// </summary>
		public const int BEST_SCORE_RANK_C = 1;
		
		/// <summary>
		/// スコアランクB
		/// </summary>
		public const int BEST_SCORE_RANK_B = 2;
		
		/// <summary>
		/// スコアランクA
		/// </summary>
		public const int BEST_SCORE_RANK_A = 3;
		
		/// <summary>
		/// スコアランクS
		/// </summary>
		public const int BEST_SCORE_RANK_S = 4;
		
		/// <summary>
		/// スコアランクEXC
		/// </summary>
		public const int BEST_SCORE_RANK_EXC = 5;
		
		
		/// <summary>
		/// 総合ランク未クリア
		/// </summary>
		public const int BEST_TOTAL_RANK_NOT_CLEAR = 0;
		
		/// <summary>
		/// 総合ランクC
		/// </summary>
		public const int BEST_TOTAL_RANK_C = 2;
		
		/// <summary>
		/// 総合ランクB
		/// </summary>
		public const int BEST_TOTAL_RANK_B = 4;
		
		/// <summary>
		/// 総合ランクA
		/// </summary>
		public const int BEST_TOTAL_RANK_A = 6;
		/// <summary>
		/// 総合ランクS
		/// </summary>
		public const int BEST_TOTAL_RANK_S = 8;
		
		/// <summary>
		/// 総合ランクEXC
		/// </summary>
		public const int BEST_TOTAL_RANK_EXC = 10;

		/// <summary>
		/// フルコンボ未クリア
		/// </summary>
		public const int BEST_FULL_COMBO_NOT_CLEAR = 0;

		/// <summary>
		/// フルコンボGood
		/// </summary>
		public const int BEST_FULL_COMBO_GOOD = 1;

		/// <summary>
		/// 全コンボPerfect
		/// </summary>
		public const int BEST_FULL_COMBO_PERFECT = 2;

		/// <summary>
		/// ユーザミッション難易度情報
		/// </summary>
		public List<UserMissionDifficulty> userMissionDifficultyList;

		/// <summary>
		/// bestRank and bestScoreRank run from 0 (not cleared) to 5 (EXC), and a higher number is
		/// better. bestFullComboType runs 0 to 2.
		/// </summary>
		public long id;
		public long userId;
		public int missionId;
		public int playCount;
		public int clearCount;
		public bool firstClearReward;
		/// <summary>
		/// A double kept beside the int bestRank; the two are separate fields.
		/// </summary>
		public double bestRankValue;
		public int bestRank;
		public long bestScore;
		public int bestScoreRank;
		/// <summary>
		/// Uses steps of 2, from C = 2 up to EXC = 10. This is a different scale from bestRank,
		/// where C is 1 and EXC is 5.
		/// </summary>
		public int bestTotalRank;
		public int bestFullComboType;
		public long bestComboCount;
	}
}
