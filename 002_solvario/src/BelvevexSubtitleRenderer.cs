using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 자막 렌더러
/// </summary>
public class BelvevexSubtitleRenderer : MonoBehaviour {
    /// <summary>
    /// One sprite is shared by every entry; overlapping entries take turns on it.
    /// </summary>
    [SerializeField]
    protected BelvevexSubtitleSprite                 m_subtitleSprite;     ///< 대사 스프라이트
    protected List<BelvevexSubtitleEntry>            m_listSubs;           ///< 대사 정보
    protected List<BelvevexSubtitleSprite>           m_listSprite;         ///< 대사 스프라이트 리스트
    protected float                             m_timeCurrent;        ///< 시간
    protected bool                              m_playing;            ///< 플레이중
    protected bool                              m_paused;             ///< 일시중지중
    protected bool                              m_initialized;        ///< 초기화 여부

    // Use this for initialization
    void Start () {
    }

    public void OnDestroy()
    {
        Term();
    }

    // Update is called once per frame
    void Update ()
    {
        if ( m_playing && false == m_paused )
        {
            // The subtitle clock runs in milliseconds, matching the scaled Start and End.
            Advance( Time.deltaTime * 1000.0f );
        }
	}

    /// <summary>
    /// 자막초기화
    /// </summary>
    /// <param name="subString">자막 스트링</param>
    public void Init( string subString )
    {
        // A second Init is ignored, including any new subtitle text.
        if ( m_initialized )
            return;
        
        m_listSubs = new List<BelvevexSubtitleEntry>();
        ParseSubs( subString );

        // The shared sprite stays hidden until the first entry becomes active.
        m_subtitleSprite.Hide();

        m_initialized = true;
    }

    public void Term()
    {
    }

    /// <summary>
    /// 특정 시간 자막 처리
    /// </summary>
    /// <param name="time"></param>
    public void Run( float time )
    {
        if ( false == m_initialized )
            return;
        
        for ( int i = 0; i < m_listSubs.Count; ++i )
        {
            BelvevexSubtitleEntry sub = m_listSubs[ i ];
            // The interval is half-open [Start, End); an entry with Start equal to End never
            // shows.
            if ( time >= sub.Start && time < sub.End )
            {
                if ( false == sub.Playing )
                {
                    ShowSub(sub);
                }
            }
            else
            {
                if ( sub.Playing )
                    HideSub(sub);
            }
        }
    }

    /// <summary>
    /// 자막 동기화 플레이 시작
    /// </summary>
    public void Play()
    {
        m_playing = true;
        m_paused = false;
        // Resets the clock without hiding entries; the next Update hides any that fall outside the
        // window.
        m_timeCurrent = 0.0f;
    }

    /// <summary>
    /// 자막 동기화 일시중지상태로 변경
    /// </summary>
    /// <param name="pause">True : 일시중지 상태</param>
    public void SetPause( bool pause )
    {
        m_paused = pause;
    }

    /// <summary>
    /// 자막 싱크 이동
    /// </summary>
    /// <param name="time">시간</param>
    public void Seek( float time )
    {
        // Works while stopped or paused, since Run checks only initialization.
        m_timeCurrent = time;
        Run( m_timeCurrent );
    }

    /// <summary>
    /// 차막 싱크 이동
    /// </summary>
    /// <param name="deltaTime">이동시간</param>
    public void Advance( float deltaTime )
    {
        m_timeCurrent += deltaTime;
        Run( m_timeCurrent );
    }

    /// <summary>
    /// 자막 스트링 파싱
    /// </summary>
    /// <param name="subs">자막 데이터 스트링</param>
    public void ParseSubs( string subs )
    {
        BelvevexCSVObject csv = BelvevexCSVParser.Parse( subs );
        if ( null != csv )
        {
            for ( int i = 0; i < csv.Entry.Count; ++i )
            {
                BelvevexSubtitleEntry entry = BelvevexSubtitleEntry.ParseCSV( csv.Entry[ i ] );
                m_listSubs.Add( entry );
            }
        }
        else
        {  
        }
    }

    /// <summary>
    /// 자막 스프라이트 표시
    /// </summary>
    /// <param name="sub">대사정보</param>
    public void ShowSub( BelvevexSubtitleEntry sub )
    {
        sub.Sprite = m_subtitleSprite;
        sub.Sprite.Show( sub.Text );
        sub.Sprite.Color = sub.Color;

        sub.Playing = true;
    }

    /// <summary>
    /// 자막 스프라이트 숨김
    /// </summary>
    /// <param name="sub">대사정보</param>
    public void HideSub( BelvevexSubtitleEntry sub )
    {
        BelvevexSubtitleSprite sprite = sub.Sprite;
        sub.Sprite = null;
        sub.Playing = false;

        // If another active entry still uses the same sprite, it is redrawn. Scanning from the end
        // lets the last listed overlap win, and the sprite hides only when none remain.
        for ( int i = m_listSubs.Count - 1; i >= 0; --i )
        {
            BelvevexSubtitleEntry other = m_listSubs[ i ];
            if ( other.Playing && other.Sprite == sprite )
            {
                ShowSub( other );
                return;
            }
        }

        sprite.Hide();
    }
}
