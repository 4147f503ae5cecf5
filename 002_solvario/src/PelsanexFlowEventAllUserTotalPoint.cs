/*
 * Shows the combined point total for the selected event. On entry it loads an event background
 * image, reads the cached event list, asks the server for the total of that event's point item and
 * writes the total into a digit display before opening the panels. The entry work is a small state
 * machine in InAnimeStartCalc that moves one step per call through m_connect_stat and ends by
 * setting m_mode to INPUT. After that, Calc turns button hits into the next flow number.
 * WebButtonHit opens a page for the event through TortezaWebViewManager and keeps the web button
 * disabled until the view reports closed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using qualanex.entity;
using qualanex.response;
using Event = qualanex.entity.Event;

public class PelsanexFlowEventAllUserTotalPoint : TortezaFlowBase {
	// 画面の状態 (TortezaFlowBase.m_mode)
	private static class eFlowMode {
		public const int INPUT			= MODE_IN_ANIME_WAIT;
		public const int INPUT_WAIT		= MODE_IN_ANIME_END;
		public const int OUT_WIPE_WAIT	= MODE_OUT_ANIME_WAIT;
		public const int OUT_END		= MODE_OUT_ANIME_END;
	}

    private const long C_MAX_NUM = 9999999999999L;
    private const string C_EVENT_BG_TEX = "bg_event_";
	public CguiBase              m_in_out;
	/// <summary>
	/// Holds the next flow numbers read in Init; Calc indexes it with button results 0 to 5.
	/// </summary>
	protected int[]              m_next_tbl;
	public CguiBtnBase           m_btn;
    public TortezaWebViewManager     m_web_view_manager;
    public CguiBase              m_back;
	public PelsanexNumTexChanger		m_num_changer;
	public TortezaAssetLoader m_asset_loader;
	public SpriteRenderer		m_bg_render;

    List<Event>			 m_eventList;
	/// <summary>
	/// Indexes m_eventList and stays at its previous value (0 after Init) when EventCheck finds no
	/// matching id.
	/// </summary>
	int					 m_eventArrNo;
	long m_total_point;
	UnityEngine.Sprite m_bg_sp;

	bool m_tex_load_flg = false;

	/// <summary>
	/// Step of the entry state machine; Init starts it at eLoadBgTex_Start and InAnimeStartCalc
	/// advances it to eEnd.
	/// </summary>
	eConnectStat m_connect_stat;
	/// <summary>
	/// True while a page opened by WebButtonHit is showing; Calc clears it once the manager reports
	/// the view closed.
	/// </summary>
	bool                 m_web_view_flg;

    private enum eConnectStat
    {
        eLoadBgTex_Start = 0,
        eLoadBgTex_Check,
        eConnectEventList,
        ePointGet,
        ePointGetWait,
        eError,
        eSuccess,
        eEnd,
    }

    public override void Init()
	{
		base.Init();

		// 引数を読み込み
		// 1 ～ 引数数 次のIDを読み込む
		int no_i;

		int num_i;
		// Slot 2 holds the count of next flow ids and slots 3 onward hold the ids, e.g. "2", "5",
		// "7" in slots 2 to 4 gives m_next_tbl = {5, 7}. A count of 0 or less leaves m_next_tbl as
		// it was.
		num_i = int.Parse( m_data_str_tbl[2] );
		if( num_i > 0 )
		{
			m_next_tbl = new int[ num_i ];
			for( int i = 0; i < num_i; i ++ )
			{
				no_i = 3 + i;
				m_next_tbl[ i ] = int.Parse( m_data_str_tbl[no_i] );
			}

		}
		m_web_view_manager.SetCanvasParentFalse( true );
        m_web_view_manager.SetAudio(m_audio_manager, m_audio_clip_tbl);
        m_eventArrNo = 0;
		m_total_point = 0;
        m_num_changer.Init();
        m_num_changer.SetMaxNum(C_MAX_NUM);
		m_tex_load_flg = false;
		m_bg_sp = null;
		m_connect_stat = eConnectStat.eLoadBgTex_Start;
		m_web_view_flg = false;
	}

	protected override void InAnimeStartCalc()
	{

		// The background load chain runs before the connection chain below. On the call where
		// loading finishes, the state becomes eConnectEventList, and because that check is a
		// separate if, the event list is read in the same call.
		if (m_connect_stat == eConnectStat.eLoadBgTex_Start)
		{
			LoadBgTexStart();
			m_connect_stat = eConnectStat.eLoadBgTex_Check;
		}
		else if (m_connect_stat == eConnectStat.eLoadBgTex_Check)
		{
			// LoadBgTexLoading returns false once the texture is built or when the file is absent;
			// in the second case SetBG assigns a null sprite.
			if (LoadBgTexLoading() == false)
			{
				SetBG();
				m_connect_stat = eConnectStat.eConnectEventList;
			}
		}

		if (m_connect_stat == eConnectStat.eConnectEventList) {		
			// Reads the event list already held in TortezaMenuData instead of requesting it. A
			// null or empty list skips the point request and goes to eEnd with the total left at
			// 0.
			List<Event> eventList = TortezaMenuData.GetEventListResponse().eventList;
			if(eventList == null || eventList.Count <= 0)
			{
				Debug.Log("Commect Error !");
                m_connect_stat = eConnectStat.eEnd;
            }
			else
			{
				m_eventList = eventList;
				m_connect_stat = eConnectStat.ePointGet;
			}
		}
		else if (m_connect_stat == eConnectStat.ePointGet)
		{
			// EventCheck picks the selected event before the point total is asked for.
			EventCheck();
			// The selected event's point item id is stored as select parameter 0 before
			// ItemTotalResponse is started.
			TortezaMenuData.SetSelectParam(0, m_eventList[m_eventArrNo].pointItemId);
			m_connect.ItemTotalResponse();
			m_connect_stat = eConnectStat.ePointGetWait;
		}
		else if (m_connect_stat == eConnectStat.ePointGetWait)
		{
			// A negative result means the response has not arrived yet, so this step is retried on
			// the next call; 0 is a failure and any positive value is a success.
			int result = m_connect.GetResponseResult();
			if (result < 0)
				return;

			if (result == 0) {
				Debug.Log ("Commect Error !  TotalPoint");
				m_connect_stat = eConnectStat.eError;
			} else {
				ItemResponse itemResponse = TortezaMenuData.GetItemResponse();
				m_total_point = itemResponse.targetItemQuantity;

				m_connect_stat = eConnectStat.eSuccess;
			}
		}
		else if (m_connect_stat == eConnectStat.eError)
		{
			m_total_point = 0;
			m_connect_stat = eConnectStat.eEnd;
		}
		else if (m_connect_stat == eConnectStat.eSuccess)
		{
			EventCheck();
			m_connect_stat = eConnectStat.eEnd;
		}
		else if (m_connect_stat == eConnectStat.eEnd)
		{
			m_in_out.Open();
			m_btn.Open();
			m_back.Open();
			PointSet();
			if (m_wipe_auto_cancel_flg && m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim)
			{
				m_wipe_manager.WipeOutPlay();
			}
			m_mode = eFlowMode.INPUT;
		}
	}

	protected override void InAnimeWaitCalc()
	{
		if( m_in_out.IsOpenPlaying() == false )
		{
			m_mode = eFlowMode.INPUT_WAIT;
		}
	}
	protected override void OutAnimeStartCalc()
	{
		m_in_out.Close();	
		m_btn.Close();	
		m_back.Close();
        // Wipe-in is enabled first because WipeInPlay plays nothing while its enable flag is
        // false.
        m_wipe_manager.SetWipeInEnable( true );
        m_wipe_manager.WipeInPlay();
		m_mode = eFlowMode.OUT_WIPE_WAIT;

		TitleClose();
	}

	protected override void OutAnimeWaitCalc()
	{
		if( m_in_out.IsClosePlaying() == false )
		{
			m_mode = eFlowMode.OUT_END;
		}
    }
    
	protected override void Calc()
	{
		int hit_no_i;
		bool hit_flg = false;
		hit_no_i = HitCheck();

		if( hit_no_i >= 0 )
		{

			// ボタンに割り当てられたリザルトによる処理変更
			if( hit_no_i >= 0 && hit_no_i < 6 )
			{
				// 設定されているリザルトを確認
				if( m_next_tbl[ hit_no_i ] != m_this_flow_no )
				{
					m_next_flow_no = m_next_tbl[ hit_no_i ];
					hit_flg = true;
				}
			}
			else
				if( hit_no_i == 9999 )
			{
				m_next_flow_no = m_prev_flow_no;
				hit_flg = true;
			}
			else
			{
				// シーンの指定
				m_next_flow_no = hit_no_i;
				hit_flg = true;
			}
			if( hit_flg )
			{
				m_out_wait_flg = true;
			}
		}
        if (m_web_view_flg == true)
        {
            // The web button is re-enabled only after the manager's close countdown ends and
            // GetView turns false.
            if (m_web_view_manager.GetView() == false)
            {
                m_btn.SetBtnAdvancedEnabled(true);
                m_web_view_flg = false;
            }
        }
    }

	public void EventCheck()
	{
		// Picks the first event whose id equals the selected event page; with no match
		// m_eventArrNo keeps its previous value.
		int event_page = TortezaMenuData.EventPageTbl[ TortezaMenuData.EventPageNo ];
		for( int i = 0; i < m_eventList.Count; i++ )
		{
			if( m_eventList[i].id == event_page )
			{
				m_eventArrNo = i;
				break;
			}
		}
	}

	public void PointSet()
	{
		long point = m_total_point;

        m_num_changer.SetNumber( point );
    }

    int HitCheck()
	{
		int hit_no_i = -1;

		for( int i = 0; i < 7; i ++ )
		{
			int touch_ret_i = m_main_btn_scr[ i ].GetHitNo();
			if( touch_ret_i >= 0 )
			{
				hit_no_i = touch_ret_i;
				break;
			}
		}
		hit_no_i = m_main_menu.GetTouchResult();
		return hit_no_i;
	}

    public    void   WebButtonHit()
    {
        // Ignored while a page is already open or before the event list has been read.
        if( m_web_view_flg == false && m_eventList != null)
        {
        m_web_view_manager.SetBaseURL(string.Empty, false);
		string url = m_eventList[ m_eventArrNo ].detailUrl;
		  int i_num = url.Length;
		  // Drops the last five characters of detailUrl, so it needs at least five. For example,
		  // "abc_detail.html" becomes "abc_detail" and the page loaded is
		  // "WebView/abc_detail_all_pt.html".
		  int ins_num = i_num - 5;
          string url1 = url.Remove( ins_num );

		  string url_view;
		  url_view = "WebView/" + url1 + "_all_pt.html";
        m_web_view_manager.SetURL( url_view );
        // A button count of 1 with the default update flag gives the single-button layout, and
        // SetText(0) then labels text slot C_TEXT_BTN_1_2.
        m_web_view_manager.SetButtonNum(1);
        m_web_view_manager.SetText(0, "閉じる" );
        m_web_view_manager.Open();
        m_web_view_flg = true;

        m_btn.SetBtnAdvancedEnabled(false);
        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(
            TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

        }

    }

	void LoadBgTexStart()
	{
		int event_page = 1;
		
		// A load starts only when none is pending; m_tex_load_flg stays true until
		// LoadBgTexLoading builds the texture.
		if (m_tex_load_flg == false)
		{
			event_page = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
			// The page id is zero-padded to four digits, e.g. page 12 loads "bg_event_0012.png".
			string event_page_str = event_page.ToString("D4");
			string read_file_name = C_EVENT_BG_TEX + event_page_str + ".png";
			if (read_file_name != string.Empty)
			{
				m_asset_loader.FileName = read_file_name;
				m_asset_loader.LocalLoadBundle(0);

				m_tex_load_flg = true;
			}
			else
			{
				Debug.Log("no name");
			}
		}
	}

	/// <summary>
	/// Returns true while loading is still in progress, and false when done or when the loader
	/// reports no such file.
	/// </summary>
	bool LoadBgTexLoading()
	{
		bool ret = true;

		if (m_asset_loader.ExistsFileFlg)
		{
			if (m_asset_loader.GetLoadComp())
			{
				Texture2D load_texture;

				load_texture = m_asset_loader.CreateTexture2D();
				// The sprite covers a fixed 640 x 886 pixel region with a centred pivot at 1 pixel
				// per unit.
				m_bg_sp = Sprite.Create(load_texture, new Rect(0, 0, 640, 886), new Vector2(0.5f, 0.5f), 1.0f);

				m_tex_load_flg = false;
				ret = false;
			}
		}
		else
		{
			ret = false;
		}

		return ret;
	}

	void SetBG()
	{
		m_bg_render.sprite = m_bg_sp;
	}
}
