/*
 * Drives the web page overlay. Open shows the panels, picks a one-, two- or three-button layout
 * and shows the TortezaWebView, and Update polls the view's return code each frame while it is
 * visible. Any known return code, or a touch on button 0, calls Close, which disables the advanced
 * buttons and starts a countdown. When the countdown runs out, Update hides the texts, the
 * buttons, the first panel and the view. Callers set the URL, button count and texts before Open,
 * then watch GetView, which stays true until the countdown ends.
 */
using UnityEngine;

/// <summary>
/// Hosts a TortezaWebView with up to three text buttons, and closes everything after a 0.5 second delay
/// once a button or a page link asks for it.
/// </summary>
public class TortezaWebViewManager : MonoBehaviour {
   
    /// <summary>
    /// The C_BTN_ constants index m_button_tbl and the C_TEXT_ constants index m_button_text_tbl.
    /// </summary>
    const   int C_BTN_FONT2_1_3 = 0;
    const   int C_BTN_FONT2_3_3 = 1;    

    const   int C_BTN_FONT2_1_2 = 2;
    const   int C_BTN_FONT1_2_3 = 3;
    const   int C_BTN_FONT1_2_2 = 4;
    const   int C_BTN_FONT2_2_2 = 5;

    const   int C_TEXT_BTN_1_3 = 0;
    const   int C_TEXT_BTN_3_3 = 1;
    const   int C_TEXT_BTN_1_2 = 2;
    const   int C_TEXT_BTN_2_2 = 3;


    public GameObject   m_canvas;



	public CguiBase[]	 m_obj_tbl;
	public GameObject[]  m_button_tbl;
	public TortezaTextBase[] m_button_text_tbl;

    public TortezaWebView    m_web_view;

	public prironor.ui.BelvevexUIButtonAdvanced[] m_button_adv_tbl;
  
	bool m_view_flg;
    bool m_wait_flg;
	bool m_close_flg;
	float m_wait_time;
    /// <summary>
    /// Defaults to the two-button layout; SetButtonNum sets the count and the update flag together.
    /// </summary>
    int   m_button_num = 2;
    bool  m_update_button_flg = false;
    /// <summary>
    /// When set, any button touch closes the view, not only button 0; Close clears it again.
    /// </summary>
    bool  m_button_close_flg = false;
    /// <summary>
    /// Index of the last touched button; Open resets it to -1.
    /// </summary>
    int m_touch_result = -1;
    prironor.audio.BelvevexAudioManager m_audio_manager;
    TortezaAudioClipTbl m_audio_clip_tbl;


    // Use this for initialization
    void Start () {
        for( int i = 0; i < m_button_text_tbl.Length; i++ )
        {
            m_button_text_tbl[i].SetCanvas( m_canvas );
        }



    }
	
	// Update is called once per frame
	void Update ()
	{

		bool end_flg = false;
		if( m_view_flg == true )
		{
			// Called for its side effect: a known return code from the page triggers Close.
			GetReturnVal();
        	if( m_close_flg == true )
			{
				// Counts down the delay started by Close; m_view_flg stays true until it reaches
				// 0.
				m_wait_time -= Time.deltaTime;
				if( m_wait_time <= 0.0f )
				{
					end_flg = true;
				}

				if( end_flg == true )
				{
					m_close_flg  = false;
					m_view_flg   = false;

					for( int j = 0; j < m_button_text_tbl.Length; j++ )
					{
						m_button_text_tbl[ j ].SetEnable( false );
					}
					for( int i = 0; i < m_button_tbl.Length; i++ )
					{
						m_button_tbl[ i ].SetActive( false );
					}
					m_obj_tbl[0].Close();
					m_web_view.SetView( false );
				}
			}
    	}

    }

    public void SetCanvas( GameObject canvas )
    {
        m_canvas = canvas;
    }

    public void SetCanvasParentFalse( bool flg )
    {
        for (int i = 0; i < m_button_text_tbl.Length; i++)
        {
            m_button_text_tbl[i].SetCanvasParentFalse(flg);
        }
    }

    public void  SetURL( string url )
    {
        m_web_view.SetURL(url);
        
    }
    public void SetBaseURL( string url, bool def = false )
    {
        m_web_view.SetBaseUrl(url, def);
    }

    public void SetButtonClose( bool flg )
    {
        m_button_close_flg = flg;
    }

    public void Open()
	{
		// Ignored while already open, including during the close countdown.
		if( m_view_flg == true )
		{
			return;
		}


		for( int i = 0; i < m_obj_tbl.Length; i++ )
		{
			m_obj_tbl[ i ].Open();
		}
		for( int i = 0; i < m_button_tbl.Length;i++)
		{
			m_button_tbl[ i ].SetActive( false );
		}
		for( int i = 0; i < m_button_adv_tbl.Length;i++)
		{
			m_button_adv_tbl[ i ].Enabled = true;
		}

        // With 3 buttons, buttons 0, 1 and 3 are shown with texts 0 and 1. With 2, button 2 is
        // shown plus either button 4 when the update flag is set (no second text) or button 5 with
        // text 3. Any other count, such as 1, shows button 2 with text 2 only.
        if (m_button_num == 3)
        {
            m_button_tbl[C_BTN_FONT2_1_3].SetActive(true);
            m_button_tbl[C_BTN_FONT2_3_3].SetActive(true);

            m_button_tbl[C_BTN_FONT1_2_3].SetActive(true);

            m_button_text_tbl[C_TEXT_BTN_1_3].SetEnable(true);
            m_button_text_tbl[C_TEXT_BTN_3_3].SetEnable(true);
        }
        else if (m_button_num == 2)
        {
            m_button_tbl[C_BTN_FONT2_1_2].SetActive(true);
            if (m_update_button_flg == true)
            {
                m_button_tbl[C_BTN_FONT1_2_2].SetActive(true);
            }
            else
            {
                m_button_tbl[C_BTN_FONT2_2_2].SetActive(true);
                m_button_text_tbl[C_TEXT_BTN_2_2].SetEnable(true);
            }
            m_button_text_tbl[C_TEXT_BTN_1_2].SetEnable(true);
        }
        else
        {
            m_button_tbl[C_BTN_FONT2_1_2].SetActive(true);
            m_button_text_tbl[C_TEXT_BTN_1_2].SetEnable(true);

            m_button_tbl[C_BTN_FONT2_2_2].SetActive(false);
            m_button_text_tbl[C_TEXT_BTN_2_2].SetEnable(false);
        }
  

		// These are reset after SetView(true), which has itself cleared the page's return code to
		// C_RETURN_NOT.
		m_touch_result = -1;
		m_web_view.SetView( true );
		m_view_flg = true;
		m_close_flg = false;
	}

	public void Close()
	{
		// Calling Close again restarts the half-second countdown.
		m_wait_time = 0.5f;
		m_close_flg = true;
		for( int i = 0; i < m_button_adv_tbl.Length;i++)
		{
			m_button_adv_tbl[ i ].Enabled = false;
		}
        m_button_close_flg = false;
    }




    public void SetText( int btn_no, string text )
    {
        int idx = 0;
        // With 3 buttons, button 0 maps to slot 0 and any other button to slot 1. Otherwise the
        // update flag sends every button to slot 2; without the flag, button 0 goes to slot 2 and
        // others to slot 3.
        if (m_button_num == 3)
        {
            if (btn_no == 0)
            {
                idx = C_TEXT_BTN_1_3;
            }
            else
            {
                idx = C_TEXT_BTN_3_3;
            }
        }
        else
        {
            if (m_update_button_flg == true)
            {
                idx = C_TEXT_BTN_1_2;
            }
            else
            {
                if (btn_no == 0)
                {
                    idx = C_TEXT_BTN_1_2;
                }
                else
                {
                    idx = C_TEXT_BTN_2_2;
                }
            }
        }
        m_button_text_tbl[idx].SetText( text );
    }

    public void SetButtonNum(int num, bool up_flg = true)
    {
        m_button_num = num;
        m_update_button_flg = up_flg;
    }

 

	public bool GetWait()
    {
		return m_wait_flg;
    }
    public bool GetView()
    {
        return m_view_flg;
    }


    public int GetButtonResult()
    {
        return m_touch_result;
    }
	void TouchButton( int no )
	{

        // Button 0 always closes the view; other buttons close it only after SetButtonClose(true).
        // The result is recorded either way.
        if (no == 0 || m_button_close_flg == true)
        {
            Close();
        }
        m_touch_result = no;
        // The sound plays only after SetAudio has supplied both objects.
        if (m_audio_manager != null && m_audio_clip_tbl != null)
        {
            m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(
                TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
        }

        Debug.Log("web view touch button = " + no);
    }

    void TouchBack()
    {
        Debug.Log("web view back button");
    }
    public void SetAudio( prironor.audio.BelvevexAudioManager audio_manager, TortezaAudioClipTbl audio_clip_tbl)
    {
        m_audio_manager = audio_manager;
        m_audio_clip_tbl = audio_clip_tbl;
    }

    public int  GetReturnVal()
	{
		int ret = m_web_view.GetReturnVal();
		switch( ret )
		{
            case TortezaWebView.C_CARD_GACHA_TOP:
            case TortezaWebView.C_MEMBER_GACHA_TOP:
            case TortezaWebView.C_SHOP_TOP:
            case TortezaWebView.C_SHOP_MOVIE:
            case TortezaWebView.C_EVENT_TOP:
			case TortezaWebView.C_LIVE_ALL_TOP:
			case TortezaWebView.C_CLOSE_WEBVIEW:
            case TortezaWebView.C_MY_RANKING:
            case TortezaWebView.C_FRIEND_RANKING:
            case TortezaWebView.C_RANKING:

                // This is guarded because the view keeps returning the same code until it is
                // reopened, and calling Close every frame would keep restarting the countdown.
                if ( !m_close_flg )
			    {
				    Close();
			    }
			break;
			default:
			break;
		}

        return ret;
	}

    public int GetEventVal()
    {

        int val = m_web_view.GetEventVal();
        return val;
    }

    public string GetReturnValStr()
    {
        string ret = m_web_view.GetReturnValStr();

        return ret;
    }

}
