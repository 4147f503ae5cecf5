/*
 * Defines timing grades for notes as six shared static instances and the time windows that
 * separate them. The static constructor applies rating pattern 1 to PERFECT, GOOD and OK, and
 * SetRatingPattern can swap in another row later. CalcRating compares a timing offset in
 * milliseconds with those windows, tightest first. SetRatingLimit toggles which of the three top
 * grades are enabled, while Compare and NextRating move between grades by enum order or by
 * instance.
 */
using System;
using UnityEngine;
using mt;

//! テンポ採点基準クラス
public class CsyNoteRating
{
	public const int RANGE_PATTERN_COUNT						= 3;
	public const int DEFAULT_RATING_PATTERN						= 1;
	
	//! 採点タイプ
	public enum eType
	{
		NONE = 0,

		PERFECT,
		GOOD,
		OK,
		MISS,
		MISS_HIT,
		NUM
	}
	
	/// <summary>
	/// Rows are patterns 0 to 3, with columns for the Perfect, Good and Ok windows in seconds;
	/// SetRatingPattern reads a row by index, so only 0 to 3 are valid.
	/// </summary>
	protected static readonly float[,] s_rangePattern =
	{//						Perfect			Good			Ok
		{	0.0333333f	,	0.0666667f		, 0.133333f		},		// 1
		{	0.037f		,	0.07f			, 0.14f			},		// 2
		{	0.1f		,	0.15f			, 0.2f			},		// 3
		{	0.074f		,	0.104f			, 0.174f		},		// 4
	};
	
	// チャレンジ
	protected static readonly float[,] s_rangePatternEnd =
	{//						Perfect			Good			Ok
		{	0.0333333f	,	0.0666667f		, 0.133333f		},		// 1
		{	0.037f		,	0.07f			, 0.14f			},		// 2
		{	0.1f		,	0.15f			, 0.2f			},		// 3
		{	0.074f		,	0.104f			, 0.174f		},		// 4
	};

	// スライド
	protected static readonly float[,] s_rangePatternSlide =
	{//						Perfect			Good			Ok
		{	0.0333333f	,	0.0666667f		, 0.133333f		},		// 1
		{	0.037f		,	0.07f			, 0.14f			},		// 2
		{	0.1f		,	0.15f			, 0.2f			},		// 3
		{	0f	        ,	0f	            , 0f	        },		// 4
	};
	
	// スライド
	protected static readonly float[,] s_rangePatternSlideEnd =
	{//						Perfect			Good			Ok
		{	0.0333333f	,	0.0666667f		, 0.133333f		},		// 1
		{	0.074f		,	0.107f			, 0.177f		},		// 2
		{	0.1f		,	0.15f			, 0.2f			},		// 3
		{	0.074f		,	0.107f			, 0.177f		},		// 4
	};
	
	//! 採点タイプ別のアクションノートの割合
	protected static readonly float[] s_actionNotePercentThreshold	= 
	{//			NONE	,	PERFECT	,	GOOD	,	OK		, MISS	, MISS_HIT, NUM
			0f		,	0.8f	,	0.6f	,	0.3f	, 0f	, 0f	, 0f,
	};
	
	// 名前
	protected string m_name;
	// スコア係数（タイミング判定による）
	protected float m_scoreFactor;
	// プレイ時のグラフ増減値
	protected float m_playPoint;
	// 採点時間範囲
	protected float m_timeRange;
	// 採点時間範囲
	protected float m_timeRangeEnd;
	// スライド用時間範囲
	protected float m_timeRangeSlide;
	// スライド用時間範囲終点
	protected float m_timeRangeSlideEnd;
	// 判定後に表示するグラ
	protected string m_guiMessage;
	// GUI表示文字の色
	protected Color m_guiColor;
	// 採点タイプ
	protected eType m_type;

	/// <summary>
	/// These initializers run in text order after the tables above, which the constructor needs for
	/// s_actionNotePercentThreshold. The zero time ranges passed here are replaced by the static
	/// constructor, which C# runs after all static field initializers.
	/// </summary>
	public static CsyNoteRating NONE		= new CsyNoteRating("NONE", 0, 0, 0, 0, string.Empty, Color.white, eType.NONE);
	public static CsyNoteRating PERFECT	= new CsyNoteRating("PERFECT", 1, 3, 0, 0, "PERFECT!", BelvevexColor.orange, eType.PERFECT);
	public static CsyNoteRating GOOD		= new CsyNoteRating("GOOD", 0.75f, 2, 0, 0, "Good", Color.green, eType.GOOD);
	public static CsyNoteRating OK		    = new CsyNoteRating("OK", 0.5f, 1, 0, 0, "Ok", Color.green, eType.OK);
	public static CsyNoteRating MISS		= new CsyNoteRating("MISS", 0, 0, 0, 0, "Miss", Color.red, eType.MISS);
	/// <summary>
	/// MISS_HIT shares the name "MISS" with MISS but is a separate instance, so reference checks
	/// such as those in NextRating tell them apart.
	/// </summary>
	public static CsyNoteRating MISS_HIT	= new CsyNoteRating("MISS", 0, 0, 0, 0, "Miss Hit", Color.red, eType.MISS_HIT);
	
	//! コンストラクタ
	public CsyNoteRating(string name, float scoreFactor, float playPoint, float timeRange, float timeRangeEnd, string message, Color guiColor, eType type)
	{
		m_name				        = name;
		m_scoreFactor		        = scoreFactor;
		m_playPoint			        = playPoint;
		TimeRange			        = timeRange;
		TimeRangeEnd		        = timeRangeEnd;
		TimeRangeSlide		        = timeRange;
		TimeRangeSlideEnd	        = timeRangeEnd;
		// Indexed by the enum value, so PERFECT gets 0.8, GOOD 0.6, OK 0.3 and the rest 0.
		ActionPercentThreshold      = s_actionNotePercentThreshold[(int)type];
		m_guiMessage		        = message;
		m_guiColor			        = guiColor;
		m_type				        = type;
	}

	//! 静的コンストラクタ（デフォルトの判定パターンを設定）
	static CsyNoteRating()
	{
		SetRatingPattern(DEFAULT_RATING_PATTERN);
	}
	
	//! 名前
	public string Name					{ get { return m_name; } }
	
	//! スコア係数を設定（タイミング判定により影響する値）
	//! テンポジェムの数をもとに現在の曲のスコア最大値を算出しておく。
	//! 実際のスコアは理想のタイミングでプレイしたときスコア最大値になるよう
	//! スコア係数が作用する設計
	public float ScoreFactor			{ get { return m_scoreFactor; } }
	
	//! テンポをプレイした時のグラフ増減値
	public float PlayPoint				{ get { return m_playPoint; } }
	
	//! 採点時間範囲
	private float TimeRange
	{
		get { return m_timeRange; }
		set
		{
			m_timeRange = value;
			// Milliseconds are truncated: pattern 1 gives PERFECT 0.037 s → 37, GOOD 70 and OK
			// 140.
			TimeRangeMS = (int)(m_timeRange * 1000);
		}
	}
	
	public int TimeRangeMS						{ get; private set; }
	
	//! 採点時間範囲終点
	private float TimeRangeEnd
	{
		get { return m_timeRangeEnd; }
		set
		{
			m_timeRangeEnd = value;
			TimeRangeEndMS = (int)(m_timeRangeEnd * 1000);
		}
	}

	public int TimeRangeEndMS					{ get; protected set; }

	//! スライド用時間範囲
	private float TimeRangeSlide
	{
		get { return m_timeRangeSlide; }
		set
		{
			m_timeRangeSlide = value;
			TimeRangeSlideMS = (int)(value * 1000);
		}
	}
	/// <summary>
	/// Float-typed, but the setter assigns an int cast, so it holds whole milliseconds.
	/// </summary>
	public float TimeRangeSlideMS				{ get; set; }

	//! スライド用時間範囲終点
	public float TimeRangeSlideEnd
	{
		get { return m_timeRangeSlideEnd; }
		set
		{
			m_timeRangeSlideEnd = value;
			TimeRangeSlideEndMS = (int)(value * 1000);
		}
	}
	public float TimeRangeSlideEndMS			{ get; set; }
	
	public float ActionPercentThreshold			{ get; set; }
	
	//! 判定後に表示する場合のグラ
	public string GUIMessage				{ get { return m_guiMessage; } }

	//! GUI表示文字の色
	public Color GUIColor					{ get { return m_guiColor; } }
	
	//! 採点タイプ
    public eType Type						{ get { return m_type; } }
    
    /// <summary>
    /// Stays false until SetRatingLimit sets it.
    /// </summary>
    public bool Enabled                     { get; protected set; }
	
	//! 次の評価
	public CsyNoteRating NextRating
	{
		get
		{
			// Steps MISS→OK→GOOD→PERFECT; PERFECT, MISS_HIT and NONE return themselves.
			if (this == MISS)		return OK;
			if (this == OK)			return GOOD;
			if (this == GOOD)		return PERFECT;

			return this;
		}
	}
	
	//! 初期化
	public static void	Init()
	{

	}
	
	//! msとノートの採点時間範囲から判定を返す
	//! (チャレンジ終点はここでは対応しない。テクニカルの方で工夫する)
	public static CsyNoteRating CalcRating(float deltaTime)
	{
		// With pattern 1, an offset of 50 ms is over 37 but within 70, so the result is GOOD;
		// anything above 140 is MISS. The first matching window wins, so the windows must widen
		// from PERFECT to OK.
		if (deltaTime <= PERFECT.TimeRangeMS)			return PERFECT;
		else if (deltaTime <= GOOD.TimeRangeMS)			return GOOD;
		else if (deltaTime <= OK.TimeRangeMS)			return OK;

		return MISS;
	}
	
	//! 指定タイプのレートを返す
	public static CsyNoteRating GetRating(eType type)
	{
		if (type == eType.PERFECT)			return PERFECT;
		else if (type == eType.GOOD)		return GOOD;
		else if (type == eType.OK)			return OK;
		else if (type == eType.MISS)		return MISS;
		else if (type == eType.MISS_HIT)	return MISS_HIT;
		
		// NONE and NUM both map to NONE.
		return NONE;
	}
	
	//! 判定シーケンスのパターンを設定
	public static void SetRatingPattern(int pattern)
	{
		// Each rating's MS values are recomputed through the property setters, so a new pattern
		// takes effect on the next CalcRating.
		PERFECT.TimeRange	= s_rangePattern[pattern, 0];
		GOOD.TimeRange		= s_rangePattern[pattern, 1];
		OK.TimeRange		= s_rangePattern[pattern, 2];
		PERFECT.TimeRangeEnd	= s_rangePatternEnd[pattern, 0];
		GOOD.TimeRangeEnd		= s_rangePatternEnd[pattern, 1];
		OK.TimeRangeEnd			= s_rangePatternEnd[pattern, 2];
		PERFECT.TimeRangeSlide	= s_rangePatternSlide[pattern, 0];
		GOOD.TimeRangeSlide		= s_rangePatternSlide[pattern, 1];
		OK.TimeRangeSlide		= s_rangePatternSlide[pattern, 2];
		PERFECT.TimeRangeSlideEnd	= s_rangePatternSlideEnd[pattern, 0];
		GOOD.TimeRangeSlideEnd		= s_rangePatternSlideEnd[pattern, 1];
		OK.TimeRangeSlideEnd		= s_rangePatternSlideEnd[pattern, 2];
	}
	
	//! 判定の豪華さを設定 perfect, good, ok
	public static void SetRatingLimit(int limit)
	{
        // Any other value leaves every Enabled flag as it was.
        if (limit == 0)
        {
            PERFECT.Enabled = true;
            GOOD.Enabled = true;
            OK.Enabled = true;
        }
        else if (limit == 1)
        {
            PERFECT.Enabled = true;
            GOOD.Enabled = true;
            OK.Enabled = false;
        }
        else if (limit == 2)
        {
            PERFECT.Enabled = true;
            GOOD.Enabled = false;
            OK.Enabled = false;
        }
	}

    //! 評価を比較
    public static eType Compare(eType rating, eType rating2)
    {
        // Lower enum values are better grades: Compare(GOOD, OK) returns GOOD, and a NONE first
        // argument yields the second, so Compare(NONE, OK) is OK.
        if ((rating < rating2) && (rating != eType.NONE))
            // Ratingは定数なので小さい方が良評価
            return rating;
        else
            return rating2;
    }

};
