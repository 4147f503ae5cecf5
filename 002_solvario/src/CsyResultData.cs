/*
 * Holds the results of one play and turns them into ranks using tables indexed by the eRank
 * values. CalcPlayRank maps a play fraction to a rank. CalcTotalRank adds the point values of
 * PlayRank and ScoreRank and compares the sum with the total thresholds.
 */
using UnityEngine;

public class CsyResultData
{
	public enum eRank : int
	{
		D,
		C,
		B,
		A,
		S,
		EXC
	}
	// 終了理由
	public enum eResultType
	{
		NONE,				// 初期化
		CLEAR_NORMAL,		// 通常クリア
		CLEAR_MISSION,		// ミッションクリア
		FAIL_NORMAL,		// ゲーム失敗
		FAIL_MISSION,		// ミッション失敗
		RETIRE,				// リタイア
		RETRY,				// リトライ
		ERROR				// エラー
	}
	public float		Score { get;set; }					// スコア
	public int			ComboMax { get;set; }				// コンボ最大
	public int			RatingCountPerfect { get;set; }		// パーフェクト数
	public int			RatingCountGood { get;set; }		// グッド数
	public int			RatingCountOk { get;set; }			// オッケー数
	public int			RatingCountMiss { get;set; }		// ミス数
	public float 		PlayPercentage { get;set; }			// 再生時間%
	public float		RemainingHpPercent{ get;set; }		// HP%
	public eRank		PlayRank{ get; set; }				// プレイランク
	public eRank		ScoreRank{ get; set; }				// スコアランク
	public eRank		TotalRank{ get; set; }				// 総合ランク
	public eResultType	ResultType{ get; set; }				// 終了理由

	/// <summary>
	/// Every table has one entry for each eRank value, from D at index 0 to EXC at index 5.
	/// </summary>
	static readonly float[]	s_playRankThreshold	= { 0f, 0f, 65 / 100f , 85 / 100f, 90 / 100f, 95 / 100f };
	static readonly int[]	s_totalRankThreshold= { 0, 6, 8, 10, 12, 14 };
	static readonly int[]	s_playRankValue		= { 0, 3, 4, 5, 6, 7 }; 
	static readonly int[]	s_scoreRankValue	= { 1, 3, 4, 5, 6, 7 }; 

	/// <summary>
	/// Clears only the score and the counters; the percentages, ranks and ResultType keep their
	/// values.
	/// </summary>
	public void Reset()
	{
		Score = 0;
		ComboMax = 0;
		RatingCountPerfect = 0;
		RatingCountGood = 0;
		RatingCountOk = 0;
		RatingCountMiss = 0;
	}

	public eRank CalcTotalRank()
	{
		// Example: PlayRank S gives 6 and ScoreRank A gives 5, for a sum of 11. That reaches A's
		// threshold of 10 but not S's 12, so the result is A. The lowest possible sum is 0+1=1,
		// which gives D.
		int _sum = s_playRankValue[(int)PlayRank] + s_scoreRankValue[(int)ScoreRank];
		if( _sum >= s_totalRankThreshold[(int)eRank.EXC] )
		{
			TotalRank = eRank.EXC;
		}
		else if( _sum >= s_totalRankThreshold[(int)eRank.S] )
		{
			TotalRank = eRank.S;
		}
		else if( _sum >= s_totalRankThreshold[(int)eRank.A] )
		{
			TotalRank = eRank.A;
		}
		else if( _sum >= s_totalRankThreshold[(int)eRank.B] )
		{
			TotalRank = eRank.B;
		}
		else if( _sum >= s_totalRankThreshold[(int)eRank.C] )
		{
			TotalRank = eRank.C;
		}
		else
		{
			TotalRank = eRank.D;
		}
		return 	TotalRank;
	}

	public static eRank CalcPlayRank( float playPointPct )
	{
		if( playPointPct >= s_playRankThreshold[(int)eRank.EXC] )
		{
			return eRank.EXC;
		}
		else if( playPointPct >= s_playRankThreshold[(int)eRank.S] )
		{
			return eRank.S;
		}
		else if( playPointPct > s_playRankThreshold[(int)eRank.A] )
		{
			return eRank.A;
		}
		else if( playPointPct > s_playRankThreshold[(int)eRank.B] )
		{
			return eRank.B;
		}
		return eRank.C;
	}
}
