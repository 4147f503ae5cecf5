namespace qualanex.entity
{
	/// <summary>
	/// 楽曲ランク
	/// </summary>
	public class UserMusicItem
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
		public const int BEST_SCORE_RANK_NOT_SCORE = 0;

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
		/// フルコンボPerfect
		/// </summary>
		public const int BEST_FULL_COMBO_PERFECT = 2;

		/// <summary>
		/// Uses the same rank values as UserMission. The not-cleared score rank is named
		/// BEST_SCORE_RANK_NOT_SCORE here, but it is still 0.
		/// </summary>
		public long id;
		public long userId;
		public int musicId;
		public int musicItemId;
		public int playCount;
		public int clearCount;
		public double bestRankValue;
		/// <summary>
		/// bestRank and bestScoreRank run 0 to 5, and a higher number is better.
		/// </summary>
		public int bestRank;
		public long bestScore;
		public int bestScoreRank;
		/// <summary>
		/// Uses steps of 2, from C = 2 to EXC = 10, so it cannot be compared directly with
		/// bestRank.
		/// </summary>
		public int bestTotalRank;
		public int bestFullComboType;
		/// <summary>
		/// A long, while playCount and clearCount are ints.
		/// </summary>
		public long bestComboCount;
	}
}
