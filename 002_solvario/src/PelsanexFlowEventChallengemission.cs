/*
 * Runs the event challenge mission select screen, showing the sorted mission list on six reusable
 * buttons that scroll over it. Init builds the buttons and hands them to the scroller.
 * InAnimeStartCalc then loads the event background, reads the event list, sets the point-bonus
 * badge and opens the UI, one step per call. Calc routes touch results to another flow, keeps
 * button text in step with the scroll position, and runs a small state machine. Once a button's
 * confirm animation ends, that state machine writes the chosen mission into TortezaMenuData and
 * leaves for flow 11.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using qualanex;
using qualanex.response;

public class PelsanexFlowEventChallengemission : TortezaFlowBase 
{
	private enum eMissionBtnId{ 
		eMissionBtn01 = 0,
		eMissionBtn02,
		eMissionBtn03,
		eMissionBtn04,
		eMissionBtn05,
		eMissionBtn06,
		eMissionBtnIdNum,
	};

	private enum eModeStatId{
		eModeStatWait = 0,
		eModeStatScroll,
		eModeStatFixWait,
		eModeStatFixEnd,
		eModeStatNext,
		eModeStatNum,
	};

	private enum eConnectStat{
		eEventTblCheck = 0,
		eEventTblCheckErr,
		eLoadBgTex_Start,
		eLoadBgTex_Check,
		eConnectEventList,
		eError,
		eSuccess,
		eEnd,
	};

	/// <summary>
	/// Hold the mission buttons, the scroller and the background sprite that the flow steps below
	/// share.
	/// </summary>
	private int[] m_music_id_list;
	private int   m_music_id_list_num;

	public CguiBase[] m_in_out;
	protected int[]   m_next_tbl;

	//--------- Mission Btn
	public GameObject      m_move_obj;
	public GameObject      m_mission_btn_base_obj;
	public GameObject[]    m_mission_obj_pre;
	public GameObject      m_scroll_bar;
	public GameObject      m_scroll_base;
	public TortezaScroll       m_scroll_obj;

	//--------- テクスチャ
	public TortezaAssetLoader  m_asset_loader;
	public SpriteRenderer  m_bg_render;


	private GameObject[]          m_btn_obj_tbl;
	private PelsanexChallengeMissionBtnObject[] m_missonBtn_obj_tbl;		//各Mission Btn Obj
	private eModeStatId           m_mode_stat;
	private int                   m_fixBtnNo;
	private int                   m_fixBtnId;
	private int                   m_scrNo;

	private const int C_BUTTON_NUM = 6;

	private EventResponse m_event_challenge_response;
	private List<qualanex.entity.Event> m_eventList;
	private int m_eventId;
	private int m_eventType;
	private int m_eventArrNo;

	private const string C_EVENT_BG_TEX = "bg_event_";
	private TortezaSpriteChange m_move_obj_tbl;
	private Sprite         m_bg_sp;
	private bool           m_tex_load_flg;
	private eConnectStat   m_connect_stat;

    public override void Init()  
    {
        base.Init();

		// Entry 2 of the data table holds how many next-flow numbers follow; for example "2" reads
		// entries 3 and 4 into m_next_tbl[0] and m_next_tbl[1].
		int l = int.Parse(m_data_str_tbl[2]);
		if( 0 < l ){
			m_next_tbl = new int[l];
			for( int i=0; i<l; i++ ){
				int index = 3 + i;
				m_next_tbl[i] = int.Parse(m_data_str_tbl[index]);
			}
		}

		m_btn_obj_tbl      = new GameObject[C_BUTTON_NUM];
		m_missonBtn_obj_tbl = new PelsanexChallengeMissionBtnObject[C_BUTTON_NUM];

        // Each button instance is parented under its slot object m_mission_obj_pre[j], so that
        // array needs at least C_BUTTON_NUM entries.
        for( int j=0; j<C_BUTTON_NUM; j++ ){
	        m_btn_obj_tbl[j] = ObjCreate( m_mission_btn_base_obj, m_btn_obj_tbl[j], m_mission_obj_pre[j] );
			m_btn_obj_tbl[j].transform.localPosition = new Vector3(0,0,100);
			m_missonBtn_obj_tbl[j] = m_btn_obj_tbl[j].GetComponent<PelsanexChallengeMissionBtnObject>();
			m_missonBtn_obj_tbl[j].Init( m_canvas, true );										//Btn[id]
			m_missonBtn_obj_tbl[j].m_btn_guiBase = m_btn_obj_tbl[j].GetComponent<CguiBtnBase>();
			m_missonBtn_obj_tbl[j].SetMissionNo(j);
		}

//			--------- Scrollを作成
		m_scroll_obj.m_move_obj_tbl = new GameObject[C_BUTTON_NUM];
		// The scroller moves these same six objects, so button slot i and scroll slot i are one
		// object.
		for( int i=0; i<C_BUTTON_NUM; i++ ){
			m_scroll_obj.m_move_obj_tbl[i] = m_btn_obj_tbl[i];
		}
	//---------------------

		m_event_challenge_response = TortezaMenuData.GetEventChallengeResponse();
		// Sorting by ascending orderNo here fixes the list index that SetBtnInfo, SetIdxNo and
		// m_fixBtnId all refer to.
		m_event_challenge_response.targetArea.missionList.Sort( (a,b) => a.orderNo - b.orderNo);
		Debug.Log( "$$$$$$$$$$$$$$$$$$$ m_event_challenge_response.targetArea.missionList.Count = " + m_event_challenge_response.targetArea.missionList.Count );

		m_scroll_obj.SetMaxNum( m_event_challenge_response.targetArea.missionList.Count );
		m_scroll_obj.InitScrollSet(0);

		m_move_obj_tbl             = m_move_obj.GetComponent<TortezaSpriteChange>();
		m_mode_stat                = eModeStatId.eModeStatWait;
		m_connect_stat             = eConnectStat.eLoadBgTex_Start;
		m_scrNo                    = 0;
		m_fixBtnNo                 = 0;
		m_fixBtnId                 = 0;

		//---------- BG Load ---------
		m_bg_sp                    = null;
		m_tex_load_flg             = false;

		TortezaMenuData.EventChallengeLiveFlg = false;
    }

	/// <summary>
	/// Advances one step per call: LoadBgTex_Start, LoadBgTex_Check (repeated until loading ends),
	/// ConnectEventList, then Success or End, and End opens the UI.
	/// </summary>
	protected override void InAnimeStartCalc()
	{
		if(  m_connect_stat == eConnectStat.eLoadBgTex_Start ){
			LoadBgTexStart();
			m_connect_stat = eConnectStat.eLoadBgTex_Check;

		}else if( m_connect_stat == eConnectStat.eLoadBgTex_Check ){
			if( LoadBgTexLoading() == false ){
				SetBG();
				m_connect_stat = eConnectStat.eConnectEventList;
			}
			
		}else if( m_connect_stat == eConnectStat.eConnectEventList ){
			List<qualanex.entity.Event>  list	= TortezaMenuData.GetEventListResponse().eventList;
			// An empty or missing event list skips EventCheck and CheakSpPoint, so the badge keeps
			// its sprite and position.
			if( list == null || list.Count <= 0 ){
				Debug.Log( "Commect Error !" );
				m_connect_stat = eConnectStat.eEnd;
			}else{
				m_eventList = list;
				m_connect_stat = eConnectStat.eSuccess;
			}
			
		}else if( m_connect_stat == eConnectStat.eError ){
			SpcialNumChange( 2f );
			m_connect_stat = eConnectStat.eEnd;
			
		}else if( m_connect_stat == eConnectStat.eSuccess ){
			// EventCheck must run first because CheakSpPoint reads m_eventArrNo and m_eventId.
			EventCheck();
			CheakSpPoint();
			m_connect_stat = eConnectStat.eEnd;
			
		}else if( m_connect_stat == eConnectStat.eEnd ){
			BtnInfoChange(0);
			int i;
			for( i=0;i<m_in_out.Length;i++ ){
				m_in_out[i].Open();
			}
			for( i=0; i<m_missonBtn_obj_tbl.Length; i++ ){
				m_missonBtn_obj_tbl[i].m_btn_guiBase.Open();
			}

			if( m_wipe_auto_cancel_flg == true ){
				if( m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim ){
					m_wipe_manager.WipeOutPlay();
				}
			}
			m_mode = 2;
		}
	}

	
	/// <summary>
	/// Moves m_mode on to 3 only once no m_in_out element is still playing its open animation.
	/// </summary>
	protected override void InAnimeWaitCalc()
	{
		int i;
		bool flg;
		flg = false;
		for( i=0;i<m_in_out.Length;i++ ){
			if( m_in_out[i].IsOpenPlaying() == true )  flg = true;
		}
		if( flg == false ){
			m_mode = 3;
		}
	}

	protected override void OutAnimeStartCalc()
	{
		int i;
		for( i=0;i<m_in_out.Length;i++ ){
			m_in_out[i].Close();
		}
		m_wipe_manager.SetWipeInEnable(true);
		m_wipe_manager.WipeInPlay();
		m_mode = 6;

		TitleClose();
	}

	protected override void OutAnimeWaitCalc()
	{
		int i;
		bool flg;
		flg = false;
		for( i=0;i<m_in_out.Length;i++ ){
			if( m_in_out[i].IsClosePlaying() == true )  flg = true;
		}
		if( flg == false ){
			m_mode = 7;
		}
	}

	protected override void Calc()
	{
		int s;
		s = HitCheck();

		//----------------------------
		bool out_set = false;
		// Touch results from 0 to 5 pick a flow from m_next_tbl, and a matching current flow is
		// ignored. 9999 returns to the previous flow, and any other non-negative value is itself
		// the next flow number.
		if( s >= 0 ){
			if( s >= 0 && s < C_BUTTON_NUM ){
				if( m_next_tbl[s] != m_this_flow_no ){
					m_next_flow_no = m_next_tbl[s];
					out_set = true;
	//				ミッション = 11
					if( m_next_flow_no == 11 ){
						m_wipe_manager.SetWipeInEnable(true);
						m_wipe_manager.WipeInPlay();
						TortezaMenuData.LiveMode = 0;
					}
				}
			}else if( s == 9999 ){
				m_next_flow_no = m_prev_flow_no;
				out_set = true;
			}else{
				m_next_flow_no = s;
				out_set = true;
	//			ミッション = 11
				if( m_next_flow_no == 11 ){
					m_wipe_manager.SetWipeInEnable(true);
					m_wipe_manager.WipeInPlay();
				}
			}
			if( out_set == true ){
				m_out_wait_flg = true;
			}
		}

		//-------------- Scroll
		if( m_scroll_obj.enabled ){
			m_scroll_obj.Calc();
			if( m_scroll_obj.GetScrollChangeFlg() ){
				int num = m_scroll_obj.GetScrollPoint();
				BtnInfoChange(num);
			}
		}
		//---------------

		ModeStatCale();
	}

	private int HitCheck()
	{
		int ret;
		
		ret = -1;
		// Only the m_main_menu touch result is returned; -1 means nothing was touched.
		for( int a=0; a<7; a++ ){
			int s;
			s = m_main_btn_scr[a].GetHitNo();
			if( s >= 0 ){
				ret = s;
				break;
			}
		}
		ret = m_main_menu.GetTouchResult();

		return ret;
	}

	public void ButtonHit( int no)
	{
	}

	//--------------

	private void BtnInfoChange(int ofsetNo)
	{
		for( int i=0; i<C_BUTTON_NUM; i++ ){
			m_scrNo  = i + ofsetNo;
			if( m_scrNo < m_scroll_obj.m_max_pos_num ){
				SetBtnInfo( i, m_scrNo );
			}
		}
		if( ofsetNo > 0 ){
			int num = ofsetNo - 1;
			SetBtnInfo( C_BUTTON_NUM-1, num );
		}
	}

	//-------------------------
	private void SetBtnInfo( int ii, int no )
	{
		// Text index 0 is the CP cost, 1 the point display and 2 the title. The button's mission
		// number becomes orderNo and its index the list position.
		int c = m_event_challenge_response.targetArea.missionList[no].eventCpCost;
		m_missonBtn_obj_tbl[ii].SetText( 0, c.ToString());

		string st;
		st = m_event_challenge_response.targetArea.missionList[no].eventPointDisplay;
		m_missonBtn_obj_tbl[ii].SetText( 1, st );

		st = m_event_challenge_response.targetArea.missionList[no].title;
		m_missonBtn_obj_tbl[ii].SetText( 2, st );

		c = m_event_challenge_response.targetArea.missionList[no].orderNo;
		m_missonBtn_obj_tbl[ii].SetMissionNo(c);

		int lc;
		// subLabel is 1-based and clamped at 0, so 0 and 1 both give level texture 0, and 3 gives
		// 2.
		lc = m_event_challenge_response.targetArea.missionList[no].subLabel - 1;
		if( lc < 0 ){
			lc = 0;
		}


		m_missonBtn_obj_tbl[ii].SetLevelTexChange(lc);
		m_missonBtn_obj_tbl[ii].SetIdxNo( no );
	}

	//----------------
	private void SpcialNumChange( float num )
	{
		int anime_no = 0;
		float x=0;
		if( num <= 1.5f ){
			anime_no = 0;
		}else if( num > 1.5f && num <= 2f ){//2倍ポイント
			anime_no = 1;
			x = 21f;
		}else if( num > 2f && num <= 2.5f ){
			anime_no = 2;
		}else if( num > 2.5f ){//2.5倍ポイント
			anime_no = 3;
			x = 21f;
		}
		m_move_obj_tbl.SetSprite( anime_no );

		Vector3 pos = m_move_obj.transform.position;
		pos.x += x;
		m_move_obj.transform.position = pos;
	}

	private void CheakSpPoint()
	{
		// 2 is the fallback when the selected event has no movie entry whose eventId matches
		// m_eventId.
		double insert = 2;
		if( m_eventList[m_eventArrNo].eventMovieList != null && m_eventList[m_eventArrNo].eventMovieList.Count > 0 ){
			for( int i=0; i<m_eventList[m_eventArrNo].eventMovieList.Count; i++ ){
				if( m_eventList[m_eventArrNo].eventMovieList[i].eventId == m_eventId ){
					insert = (double)m_eventList[m_eventArrNo].eventMovieList[i].eventItemCorrect;
					break;
				}
			}
		}
		SpcialNumChange( (float)insert );
	}

	//=================
	private GameObject ObjCreate(GameObject baseObj, GameObject createObj, GameObject preObj)
	{
		// The returned clone, not the createObj argument, is what the caller stores.
		createObj = Instantiate(baseObj) as GameObject;
		createObj.transform.parent = preObj.transform;
		createObj.transform.localPosition = Vector3.zero;

		return createObj;
	}

	//=================
//////////////////////////
	//------------

	private void ModeStatCale()
	{
		// In Wait, the first button found in its confirm animation is the one chosen. Its slot is
		// saved, the OK sound plays and scrolling stops.
		if( m_mode_stat == eModeStatId.eModeStatWait ){
			CheckBtnActive();
			for( int i=0; i<C_BUTTON_NUM; i++ ){
				if( m_missonBtn_obj_tbl[i].m_btn_guiBase.IsFixAnim() == true ){
					m_fixBtnNo = i;
					m_mode_stat = eModeStatId.eModeStatFixWait;

					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

					m_scroll_obj.enabled = false;
					break;
				}
			}
			if( m_scroll_obj.GetScrollFlg() == true ){
				m_mode_stat = eModeStatId.eModeStatScroll;
			}

		}else if( m_mode_stat == eModeStatId.eModeStatScroll ){
			// Buttons stay disabled for every frame of the scroll and are re-enabled on the frame
			// it stops.
			bool flg = false;
			if( m_scroll_obj.GetScrollFlg() == false ){
				m_mode_stat = eModeStatId.eModeStatWait;
				flg = true;
			}
			AllButtomSetEnbled( flg );

		}else if( m_mode_stat == eModeStatId.eModeStatFixWait ){
			// Only after the confirm animation ends is the slot turned into a mission list index.
			// Meanwhile every other button stays disabled, so no second button can be chosen.
			if( m_missonBtn_obj_tbl[m_fixBtnNo].m_btn_guiBase.IsFixAnim() == false ){
				m_fixBtnId = m_missonBtn_obj_tbl[m_fixBtnNo].GetIdxNo();
				m_mode_stat = eModeStatId.eModeStatFixEnd;
			}
			for( int i=0; i<C_BUTTON_NUM; i++ ){
				if( i == m_fixBtnNo ){
					m_missonBtn_obj_tbl[i].m_btn_guiBase.SetBtnAdvancedEnabled(true);
				}else{
					m_missonBtn_obj_tbl[i].m_btn_guiBase.SetBtnAdvancedEnabled(false);
				}
			}

		}else if( m_mode_stat == eModeStatId.eModeStatFixEnd ){
			// The state is left at FixEnd, so this repeats on each Calc until the base flow
			// leaves.
			m_next_flow_no = 11;
			m_out_wait_flg = true;
			SetMisssionData_toLIve();
		}
	}
	private void AllButtomSetEnbled( bool flg )
	{
		for( int i=0; i<C_BUTTON_NUM; i++ ){
			m_missonBtn_obj_tbl[i].m_btn_guiBase.SetBtnAdvancedEnabled(flg);
		}
		CheckBtnActive();
	}

	private void CheckBtnActive()
	{
		// When all missions fit in both view counts, slots 4 and 5 are disabled.
		if( m_scroll_obj.m_max_pos_num <= m_scroll_obj.m_view_num
		 && m_scroll_obj.m_max_pos_num <= m_scroll_obj.m_last_view_num )
		{
			m_missonBtn_obj_tbl[4].m_btn_guiBase.SetBtnAdvancedEnabled(false);
			m_missonBtn_obj_tbl[5].m_btn_guiBase.SetBtnAdvancedEnabled(false);
		}
	}

	//==========================================
	private void SetMisssionData_toLIve()
	{
		int id = m_event_challenge_response.targetArea.missionList[m_fixBtnId].id;
		TortezaMenuData.SelEventChallengeId = id;
		TortezaMenuData.EventChallengeLiveFlg = true;

		// eventPointDisplay must be a plain integer string here, or int.Parse throws
		// FormatException.
		int c = int.Parse( m_event_challenge_response.targetArea.missionList[m_fixBtnId].eventPointDisplay );
		TortezaMenuData.ChallengeEventPoint = c;

		TortezaMenuData.LiveMode = 1;
	}

	//======================
	private void EventCheck()
	{
		// Runs only while m_eventId is still 0. If no event matches the page's id, m_eventType and
		// m_eventArrNo keep their earlier values.
		if( m_eventId == 0 ){
			int id = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
			m_eventId = id;
			for( int i=0; i<m_eventList.Count; i++ ){
				if( m_eventList[i].id == id ){
					m_eventType = m_eventList[i].type;
					m_eventArrNo = i;
					break;
				}
			}
			
		}
	}





	//=================
	//BG Tex
	private void LoadBgTexStart()
    {
		int bg_event_id = 1;
	//	テクスチャ
        if( m_tex_load_flg == false ){
			// The event id is zero-padded to four digits; for example, id 7 requests
			// "bg_event_0007.png".
			bg_event_id = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
			string st_id = bg_event_id.ToString("D4");
			string texFileName = C_EVENT_BG_TEX + st_id + ".png";
	        if (texFileName != string.Empty) {
				m_asset_loader.FileName = texFileName;
		  		m_asset_loader.LocalLoadBundle(0);
		        m_tex_load_flg = true;
	        }
	        else {
		        Debug.Log( "no name" );
	        }
		}
    }

	/// <summary>
	/// Returns true while the bundle is still loading. It returns false once the sprite is built or
	/// when the file does not exist, and then m_bg_sp stays null.
	/// </summary>
	private bool LoadBgTexLoading()
    {
		bool flg = true;
		
		if( m_asset_loader.ExistsFileFlg == true ){
			if(m_asset_loader.GetLoadComp()) {

				Texture2D tex2D = 	(Texture2D) m_asset_loader.CreateTexture2D();
				
				// The sprite uses a fixed 640 by 886 pixel area from the origin, a centred pivot
				// and 1 pixel per unit.
				m_bg_sp = Sprite.Create( tex2D, new Rect(0,0,640f, 886f), new Vector2(0.5f, 0.5f), 1.0f );
				m_tex_load_flg = false;
				flg = false;
			}
		}else{
			flg = false;
		}
		return flg;
    }

	//---------------
	private void SetBG()
	{
		// Runs once loading ends, so a missing file leaves the renderer with a null sprite.
		m_bg_render.sprite = m_bg_sp;
	}

}
