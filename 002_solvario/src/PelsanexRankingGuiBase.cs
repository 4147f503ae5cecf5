/*
 * Drives an event ranking screen as a per-frame state machine layered on the flow base's open,
 * update and close phases. Init builds six pooled player boards and gives them to a scroll object;
 * scroll changes refill the boards through RankInfoChange and SetRankInfo. Picking a category in a
 * web view, or pressing an arrow, moves the sub-state through an event-end check, a ranking
 * request, a response poll, and either an error dialog or a refresh of boards, arrows and category
 * label. While m_capture_flg is set, avatar sprites from the model capture are copied onto the
 * visible boards as they arrive. Virtual hooks at the end supply request, data and detail
 * behaviour for subclasses.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using qualanex.entity;
using qualanex.request;
using qualanex.response;
using my4.json.serializer;

public class PelsanexRankingGuiBase : TortezaFlowBase
{
	// 画面の状態 (TortezaFlowBase.m_mode)
	protected enum eMode
	{
		/// <summary>
		/// Each screen mode equals one of the base class's mode constants, so assigning (int)eMode
		/// values to m_mode drives the base open and close sequence.
		/// </summary>
		eInAnimeWait	= MODE_IN_ANIME_WAIT,
		eWipeInStart	= MODE_IN_ANIME_END,
		eOutAnimeWait	= MODE_OUT_ANIME_WAIT,
		eEnd			= MODE_OUT_ANIME_END,
	};
	public CguiBase[] m_in_out;
	public CguiBtnBase[] m_btn_gui;
	public GameObject[] m_obj_tbl;

	public TortezaSpriteChangeList m_cate_rank_sp;
	public PelsanexNumTexChanger m_cate_rank_no;
	public SpriteRenderer[] m_cate_no_render;

	public TortezaScroll m_scroll_obj;
	public GameObject m_rank_board_obj_base;
	public GameObject[] m_rank_board_obj_pre;

	public PelsanexFlickArea m_flick_area;

	public TortezaDialogManager m_dialog_manager;
	public TortezaWebViewManager m_web_view_manager;

	public TortezaAssetLoader m_asset_loader;
	public SpriteRenderer m_bg_render;

	public LanrarelModelCapture m_model_capture;
	public Sprite m_avatar_dummy;

	public TortezaTextBase m_upDate_text;

	protected const string C_EVENT_BG_TEX = "bg_event_";
	protected const string C_CATEGORY_WEB_VIEW	= "event_ranking_search.html";

	/// <summary>
	/// Next-flow numbers read in Init from m_data_str_tbl; a menu hit in the range 0 to 5 indexes
	/// this table.
	/// </summary>
	protected int [] m_next_tbl;
	protected GameObject[] m_rank_obj_tbl;
	protected PelsanexEventRankingPlayerBoardObject[] m_rank_board;
	protected int m_rank_type;
	/// <summary>
	/// First rank of the current chosen-rank request; HitArrowBtn moves it in steps of
	/// C_RANK_GET_MAX and never below 1.
	/// </summary>
	protected int m_request_rank_no;
	/// <summary>
	/// Start and end of the range the web view returned; when their difference is C_RANK_GET_MAX or
	/// less, both arrows are hidden.
	/// </summary>
	protected int m_request_rank_no_first;
	protected int m_request_rank_no_max;
	/// <summary>
	/// Set only by HitArrowBtn as the requested start plus C_RANK_GET_MAX; it is compared with
	/// m_request_rank_no_max and m_rank_rank_max to hide the right arrow.
	/// </summary>
	protected int m_request_rank_no_max_arrow;

	protected const int	C_RANK_GET_MAX	= 20;
	protected int m_rank_num;
	protected int m_rank_num_max;
	/// <summary>
	/// Init sets this to 200; arrow paging and arrow visibility treat ranks at or past it as the
	/// end.
	/// </summary>
	protected int m_rank_rank_max;//仮

	protected bool m_rank_max_flg;
	
	protected List<Event> m_eventList;
	protected List<UserEventMusic> m_eve_res;
	protected List<UserFriend> m_friendList;
	
	protected int m_eventId;
	protected int m_eventType;
	
	/// <summary>
	/// When set, the open, update and close handlers skip the ranking sub-states and only wait on
	/// the dialog manager.
	/// </summary>
	protected bool m_err_first_flg;
	protected int m_err_type;
	protected int m_request_musicItem_id;

	protected Sprite m_bg_sp;
	/// <summary>
	/// True from the start of a background load until LoadBgTexLoading builds the sprite, so
	/// LoadBgTexStart does not start a second load.
	/// </summary>
	protected bool m_tex_load_flg;

	/// <summary>
	/// While true, the tail of ModeStatCalc pushes captured avatar sprites onto the boards each
	/// frame; m_capture_use_ok becomes true once capture is complete.
	/// </summary>
	protected bool m_capture_flg;
	protected bool m_capture_stop_flg;
	protected bool m_capture_use_ok;

	/// <summary>
	/// Largest count of non-null captured sprites seen so far; it only grows until reset.
	/// </summary>
	protected int m_now_model_num;
	protected int m_model_scroll_point;
	protected int m_hit_arrow_no;
	protected int m_hit_detail_btn_no;

	/// <summary>
	/// Sub-state of ModeStatCalc, kept apart from m_mode; the connection, error and event-end
	/// states run in a fixed chain, each waiting on a dialog or capture call.
	/// </summary>
	protected enum eModeStatId
	{
		eModeStatWait = 0,
		eModeStatScroll,
		eModeStatFixWait,
		eModeStatFixEnd,
		eModeStatNext,
		eModeWebOpen,
		eModeWebClose,
		eModePlayerDetail,
		eModeRankConnect,
		eModeRankConnectStart,
		eModeRankConnectWait,
		eModeRankConnectError,
		eModeRankConnectErrorDataChange,
		eModeRankConnectErrorDataChange02,
		eModeRankConnectError_Dialog01,
		eModeRankConnectError_Dialog02,
		eModeRankConnectSucsses,
		eModeRankConnectSucssesDataChange,
		eModeRankConnectEventDispEnd,
		eModeRankConnectEventDispEnd02_dialog,
		eModeRankConnectEventDispEnd03,
		eModeStatNum,
	}
	protected eModeStatId m_mode_stat;
	
	protected enum eErrorType
	{
		eConnect01=0,
		eConnect02,	
		eEventEnd,
	}
	
	protected enum eBtnId
	{
		eCategory = 0,
		eArrow_R,
		eArrow_L,
		eNum,
	}

	public enum eScoreRanking_RankCateType
	{
		eMyself=0,
		eFriend,
		eSelect,
	}
	
	/// <summary>
	/// Six pooled boards; index 5 also serves as the row just above the scroll offset when that
	/// offset is positive.
	/// </summary>
	protected enum eRankBoardId
	{
		eBoard01=0,
		eBoard02,
		eBoard03,
		eBoard04,
		eBoard05,
		eBoard06,
		eNum,
	}
	
	/// <summary>
	/// Reads the next-flow table, instantiates one board per eRankBoardId under its own parent, and
	/// gives the same objects to the scroll so scrolling moves them. Must run before
	/// InAnimeStartCalc, which uses the boards and scroll.
	/// </summary>
	public override void Init()
	{
		base.Init();
		
		int i;
		// m_data_str_tbl[2] holds the count and entries start at index 3; for a count of 2,
		// indices 3 and 4 fill m_next_tbl[0] and m_next_tbl[1].
		int num = int.Parse(m_data_str_tbl[2]);//next_num!

		if(num>0)
		{
			m_next_tbl = new int[num];
			for(i=0; i<num; ++i)
			{
				int no = 3 + i;
				m_next_tbl[i] = int.Parse(m_data_str_tbl[no]);
			}
		}

		m_rank_obj_tbl = new GameObject[(int)eRankBoardId.eNum];
		m_rank_board = new PelsanexEventRankingPlayerBoardObject[(int)eRankBoardId.eNum];
		for(i=0; i<(int)eRankBoardId.eNum; ++i)
		{
			m_rank_obj_tbl[(int)eRankBoardId.eBoard01+i] = ObjCreate(m_rank_board_obj_base,
					  	                             				m_rank_obj_tbl[(int)eRankBoardId.eBoard01+i],
																		m_rank_board_obj_pre[i]);
			// Every board first sits at local z 100 under its parent; ObjCreate has already zeroed
			// the position, so only z changes.
			m_rank_obj_tbl[(int)eRankBoardId.eBoard01+i].transform.localPosition = new Vector3(0f,0f,100f);
			m_rank_board[(int)eRankBoardId.eBoard01+i] = m_rank_obj_tbl[(int)eRankBoardId.eBoard01+i].GetComponent<PelsanexEventRankingPlayerBoardObject>();
			m_rank_board[(int)eRankBoardId.eBoard01+i].Init(m_canvas,true);
		}

		m_scroll_obj.m_move_obj_tbl = new GameObject[(int)eRankBoardId.eNum];
		for(i=0; i<(int)eRankBoardId.eNum; ++i)
		{
			m_scroll_obj.m_move_obj_tbl[i] = m_rank_obj_tbl[i];
		}

		m_cate_rank_no.Init();

		m_dialog_manager.SetAudioManager(m_audio_manager);
		m_dialog_manager.SetAudioClipTbl(m_audio_clip_tbl);

		m_web_view_manager.SetCanvasParentFalse(true);
		m_web_view_manager.SetAudio(m_audio_manager,m_audio_clip_tbl);

		m_model_capture.Init();
		
		m_upDate_text.SetCanvas(m_canvas);
		m_upDate_text.SetCanvasParentFalse(true);

		// Defaults: rank ceiling 200, scroll length of one page of C_RANK_GET_MAX rows, capture
		// idle.
		m_rank_rank_max = 200;
		m_rank_num_max = C_RANK_GET_MAX;
		m_rank_max_flg = false;
		
		m_capture_flg = false;
		m_capture_use_ok = false;
		m_capture_stop_flg = false;
		
		m_now_model_num = 0;
		m_model_scroll_point = 0;
	}

	/// <summary>
	/// Sets up the scroll and fills the boards for row 0 before the open animations start, then
	/// hides both arrows and shows the chosen-rank label with number 1 (category 2 is eSelect).
	/// </summary>
	protected override void InAnimeStartCalc()
	{
		m_scroll_obj.SetMaxNum(m_rank_num_max);
		m_scroll_obj.InitScrollSet(0);
		RankInfoChange(0);

		int i;
		for(i=0; i<m_in_out.Length; ++i)
		{
			m_in_out[i].Open();
		}
		
	
		for(i=0; i<m_btn_gui.Length; ++i)
		{
			m_btn_gui[i].Open();
		}
		
		for(i=0; i<m_rank_board.Length; ++i)
		{
			m_rank_board[i].DetailBtnOpen();
			m_rank_board[i].SetBtnEnableBoardMode(true);
		}
		
		ChangeArrowBtnVisible(false,false);
		ChangeCateBtnChange(2,1);
		
		m_mode = (int)eMode.eInAnimeWait;
	}
	
	/// <summary>
	/// The error path leaves once the dialog manager reports not open; the normal path leaves once
	/// no in/out element is still playing its open animation.
	/// </summary>
	protected override void InAnimeWaitCalc()
	{
		if(m_err_first_flg)
		{
			if(!m_dialog_manager.IsOpen())
			{
				m_mode = (int)eMode.eWipeInStart;
			}
		}
		else
		{
			int i;
			
			bool play_flg = false;
			for(i=0; i<m_in_out.Length; ++i)
			{
				if(m_in_out[i].IsOpenPlaying())
				{
					play_flg = true;
				}
			}
			
			if(play_flg == false)
			{
				m_mode = (int)eMode.eWipeInStart;
			}
		}
	}
	
	/// <summary>
	/// Closes either the error dialog or every in/out element, starts the wipe, then calls
	/// TitleClose; OutAnimeWaitCalc then waits for these to finish.
	/// </summary>
	protected override void OutAnimeStartCalc()
	{	
		if(m_err_first_flg)
		{
			m_dialog_manager.Close();
		}
		else
		{
			for(int i=0; i<m_in_out.Length; ++i)
			{
				m_in_out[i].Close();
			}
		}
		
		m_wipe_manager.SetWipeInEnable( true );
		m_wipe_manager.WipeInPlay();
		
		m_mode = (int)eMode.eOutAnimeWait;
		
		TitleClose();
	}
	
	/// <summary>
	/// The normal path ends only when the close animations are done and the model capture reports
	/// its order complete, so capture work is not torn down mid-order.
	/// </summary>
	protected override void OutAnimeWaitCalc()
	{
		if(m_err_first_flg)
		{
			if(!m_dialog_manager.IsClose())
			{
				m_mode = (int)eMode.eEnd;
			}
		}
		else
		{
			int i;
			
			bool play_flg = false;
			for(i=0; i<m_in_out.Length; ++i)
			{
				if(m_in_out[i].IsClosePlaying())
				{
					play_flg = true;
				}
			}

			bool openOrderComp = m_model_capture.GetOrderComp();

			if(play_flg == false && openOrderComp == true)
			{
				m_mode = (int)eMode.eEnd;	
			}
		}
	}

	/// <summary>
	/// With m_err_first_flg set, touch result 0 on the dialog plays the OK sound and leaves via
	/// ErrorBack; otherwise all work goes to ModeStatCalc.
	/// </summary>
	protected override void Calc()
	{
		if(m_err_first_flg)
		{
			if(m_dialog_manager.GetTouchResult()==0)
			{
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);		
				ErrorBack();
				m_out_wait_flg = true;
			}
		}
		else
		{
			ModeStatCalc();
		}
	}

	/// <summary>
	/// Opens the local category page in the web view with one close button and locks every button;
	/// ModeStatCalc in eModeWebOpen reads the page's return string after the view closes.
	/// </summary>
	public void HitCategoryBtn()
	{
		Debug.Log("Wab_Open");
		m_web_view_manager.SetBaseURL("",false);
		m_web_view_manager.SetURL("WebView/" + C_CATEGORY_WEB_VIEW);
		m_web_view_manager.SetButtonNum(1,true);
		m_web_view_manager.SetText(0,"閉じる");		
		m_web_view_manager.Open();

		AllButtomSetEnbled(false);
		m_mode_stat = eModeStatId.eModeWebOpen;
		
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
	}

	/// <summary>
	/// Moves the requested start by one page; for example 15 with no 0 gives -5, clamped to 1, and
	/// 190 with no 1 gives 210, which sets m_rank_max_flg because it reaches 200.
	/// </summary>
	public void HitArrowBtn(int no)
	{
		m_rank_max_flg = false;
		
		int tgtNo=m_request_rank_no;
		
		if(no == 0)
		{
			tgtNo-=C_RANK_GET_MAX;
			if(tgtNo<1)
			{
				tgtNo=1;
			}
			m_hit_arrow_no = (int)eBtnId.eArrow_L;
		}
		if(no == 1)
		{
			tgtNo+=C_RANK_GET_MAX;
			if(tgtNo >= m_rank_rank_max)
			{
				m_rank_max_flg = true;
			}
			m_hit_arrow_no = (int)eBtnId.eArrow_R;
		
		}

		m_request_rank_no 		= tgtNo;
		// With a start of 41 this becomes 61; the arrow-visibility checks after the response
		// compare it with the range end.
		m_request_rank_no_max_arrow = m_request_rank_no + C_RANK_GET_MAX;

		AllButtomSetEnbled(false);

		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
		m_mode_stat =eModeStatId.eModeStatFixWait;
	}


	/// <summary>
	/// ModeStatCalc treats a negative return as no hit, 0 to 5 as an index into m_next_tbl, 9999 as
	/// back, and any other value as a flow number.
	/// </summary>
	protected int HitCheck()
	{
		int btnNo = -1;
		int i;
		for(i=0; i<7; ++i)
		{
			int hit_no = m_main_btn_scr[i].GetHitNo();
			if(hit_no>=0)
			{
				btnNo = hit_no;
				break;
			}
		}
		
		// The value returned is whatever m_main_menu.GetTouchResult() gives.
		btnNo = m_main_menu.GetTouchResult();
		
		return btnNo;
	}

	/// <summary>
	/// Runs once per frame outside error mode: scroll update first, then one step of the sub-state
	/// machine, then the avatar capture refresh. Leaving the screen through a menu hit returns
	/// early and skips the capture refresh.
	/// </summary>
	protected void ModeStatCalc()
	{
		int i;
		
		// When the scroll reports a new point, it is stored for SetAvatarSprite and the boards are
		// refilled from that row.
		if(m_scroll_obj.enabled == true)
		{
			m_scroll_obj.Calc();
			
			if(m_scroll_obj.GetScrollChangeFlg()==true)
			{
				int point = m_scroll_obj.GetScrollPoint();
				m_model_scroll_point = point;
				RankInfoChange(point);
			}
		}

		switch(m_mode_stat)
		{	
		case eModeStatId.eModeStatWait:
			int hit_no;
			bool change=false;
			hit_no = HitCheck();
			
			if(hit_no>=0)
			{
				if((hit_no >= 0)&&(hit_no < 6))// 外枠は１回のみ!!
				{
					// A table entry equal to the current flow is ignored, so that hit changes
					// nothing. Flow 11 also starts the wipe and sets live mode.
					if(m_next_tbl[hit_no] != m_this_flow_no)
					{
						m_next_flow_no = m_next_tbl[hit_no];
						change=true;

						if(m_next_flow_no==11)//トップページ
						{
							m_wipe_manager.SetWipeInEnable( true );
							m_wipe_manager.WipeInPlay();
							TortezaMenuData.LiveMode = TortezaMenuData.eLiveMode.LIVE;
						}
					}
				}
				else if(hit_no == 9999)//戻る.
				{
					PushBackBtn();
					change=true;
				}
				else//switch分はここ
				{
					// Any other non-negative hit is taken as a flow number directly.
					m_next_flow_no = hit_no;
					change=true;
					
					if(m_next_flow_no==11)//トップページ
					{
						m_wipe_manager.SetWipeInEnable( true );
						m_wipe_manager.WipeInPlay();
					}

				}
				
				// Leaving stops capture loading before the out animation; OutAnimeWaitCalc still
				// waits for the capture order to complete.
				if(change)
				{
					m_model_capture.LoadStop();
					m_capture_stop_flg = true;
					m_out_wait_flg = true;
					
					return;
				}
			}
			
			
			
			// Scrolling takes priority over detail taps; buttons stay locked until the scroll
			// stops.
			if(m_scroll_obj.GetScrollFlg()==true)
			{
				m_mode_stat = eModeStatId.eModeStatScroll;
				AllButtomSetEnbled(false);
			}
			else
			{
				// Only the first board reporting a detail touch is used; its index is kept in
				// m_hit_detail_btn_no.
				for(i=0; i<m_rank_board.Length; ++i)
				{
					if(m_rank_board[i].GetTouchDetail02() == true)
					{
						AllButtomSetEnbled(false);
						m_hit_detail_btn_no = i;
						m_mode_stat = eModeStatId.eModePlayerDetail;
						
						m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
						break;
					}
				}
			}
			break;
		
		case eModeStatId.eModeStatScroll:
			
			bool btnflg=false;
			
			if(m_scroll_obj.GetScrollFlg()==false)
			{
				m_mode_stat = eModeStatId.eModeStatWait;
				btnflg = true;
			}
			
			AllButtomSetEnbled(btnflg);			
			
			break;
			
		// The request waits until the pressed arrow's press animation ends.
		case eModeStatId.eModeStatFixWait:
			
			if(m_btn_gui[m_hit_arrow_no].IsFixAnim() == false)
			{	
				m_mode_stat = eModeStatId.eModeRankConnectStart;
			}
			
			break;
			
		// Waits for the web view to close. A changed category or start rank starts a request;
		// otherwise the buttons unlock and the state returns to wait.
		case eModeStatId.eModeWebOpen:

			if(m_web_view_manager.GetView()==false)
			{
				if(CheckRankJump()==true)
				{
					m_mode_stat = eModeStatId.eModeRankConnectStart;
				}
				else
				{
					AllButtomSetEnbled(true);

					m_mode_stat = eModeStatId.eModeStatWait;
				}
			}
			
			break;	
			
		// Fills detail data through the hook, then leaves to flow 350 with capture loading
		// stopped.
		case eModeStatId.eModePlayerDetail:

			DataSetPlayerDetail();

			m_next_flow_no = 350;
			m_out_wait_flg = true;		
		
			m_model_capture.LoadStop();
			m_capture_stop_flg = true;
			
			break;
			
		case eModeStatId.eModeRankConnectStart:
			
			
			// An ended or missing event opens dialog text 1, then runs the EventDispEnd chain,
			// which leaves to flow 10.
			if(IsEventEnd()==true)
			{
				m_model_capture.LoadStop();
				m_capture_stop_flg = true;
				ErrorDialogOpen(elreria.PelsanexTextTable.GetText(1), 0);
				m_mode_stat=eModeStatId.eModeRankConnectEventDispEnd;
			}
			else
			{
				
				// Maps the category to the request kind: eMyself to AROUND, eFriend to FRIEND,
				// anything else to RANK.
				eEventRankingType rankType;

				if(m_rank_type == (int)PelsanexRankingGuiBase.eScoreRanking_RankCateType.eMyself)
				{
					rankType = eEventRankingType.AROUND;
				}
				else if(m_rank_type == (int)PelsanexRankingGuiBase.eScoreRanking_RankCateType.eFriend)
				{
					rankType = eEventRankingType.FRIEND;
				}				
				else//select
				{
					rankType = eEventRankingType.RANK;
				}
				ModeRankResponse(rankType);
				
				m_model_capture.LoadStop();
				m_capture_stop_flg = true;
				m_mode_stat = eModeStatId.eModeRankConnectWait;
			}
			break;
		
		
		// RankConnection returns -1 while pending, 0 on failure and 1 on success; pending returns
		// at once and also skips the capture refresh.
		case eModeStatId.eModeRankConnectWait:
			int connectChk;

			connectChk=RankConnection();

			if( connectChk < 0)
			{
				return;//通信待ち
			}
			else if(connectChk == 0)
			{
				Debug.Log ("Commect Error !");
				
				ModeConnectionErrorDialogOpen();

				m_mode_stat=eModeStatId.eModeRankConnectErrorDataChange;
			}
			else
			{
				m_mode_stat=eModeStatId.eModeRankConnectSucsses;//成功
			}
		
			break;
			
		// On error the list is not cleared until the capture order completes.
		case eModeStatId.eModeRankConnectErrorDataChange:
			
			bool openOrderComp = m_model_capture.GetOrderComp();

			if(openOrderComp)
			{
				m_mode_stat = eModeStatId.eModeRankConnectErrorDataChange02;
			}
			
			break;
			
		// Empties the list and rebuilds the arrows from the range; for example start 1, first 1
		// and max 100 gives a difference of 99, so only the right arrow shows.
		case eModeStatId.eModeRankConnectErrorDataChange02:	
			
			m_model_capture.Init();		
			m_capture_flg = false;
			m_capture_use_ok = false;		
				
			ErrorDataMode();
			
			ChangeArrowBtnVisible(false,false);						

			if(m_rank_type==(int)PelsanexRankingGuiBase.eScoreRanking_RankCateType.eSelect)//指定順位
			{		
				if(m_request_rank_no <= 1)
				{	
					ChangeArrowBtnVisible(true,false);		
				
					if((m_request_rank_no_max - m_request_rank_no_first) <= C_RANK_GET_MAX)
					{
						ChangeArrowBtnVisible(false,false);	
					}			
				}
				else
				{
					ChangeArrowBtnVisible(true,true);
				
					if((m_request_rank_no_max - m_request_rank_no_first) <= C_RANK_GET_MAX)
					{
						ChangeArrowBtnVisible(false,false);
					}
					else if(m_request_rank_no_max >= m_rank_rank_max)
					{
						ChangeArrowBtnVisible(false,true);
					}
					else if(m_request_rank_no_max_arrow >= m_rank_rank_max)
					{
						ChangeArrowBtnVisible(false,true);
					}					
					else if(m_request_rank_no_max_arrow >= m_request_rank_no_max)
					{
						ChangeArrowBtnVisible(false,true);
					}					
				}				
			}
			
			ChangeCateBtnChange(m_rank_type, m_request_rank_no);			
						
			m_mode_stat = eModeStatId.eModeRankConnectError;
			break;
			
		// Error dialog chain: wait for the open to settle, wait for touch result 0, wait for the
		// close, then unlock the buttons.
		case eModeStatId.eModeRankConnectError:
				
			if(!m_dialog_manager.IsOpen())
			{
				m_mode_stat = eModeStatId.eModeRankConnectError_Dialog01;//待ちを入れます.
			}

			break;
			
		case eModeStatId.eModeRankConnectError_Dialog01:
			if(m_dialog_manager.GetTouchResult()==0)
			{
				m_mode_stat = eModeStatId.eModeRankConnectError_Dialog02;
			}
			
			break;
			
		case eModeStatId.eModeRankConnectError_Dialog02:	

			if(!m_dialog_manager.IsClose())
			{
				m_mode_stat=eModeStatId.eModeStatWait;
				AllButtomSetEnbled(true);	//動作許可,
			}
		
			break;
		
		// Board data is only replaced after the capture order from the previous request completes.
		case eModeStatId.eModeRankConnectSucsses:
			bool orderComp= m_model_capture.GetOrderComp();

			if(orderComp == true)
			{
				m_mode_stat = PelsanexRankingGuiBase.eModeStatId.eModeRankConnectSucssesDataChange;
			}
			
			break;
			
		case eModeStatId.eModeRankConnectSucssesDataChange:
			
			// For the eMyself category the start row is the player's index, clamped so the last
			// page stays full. With 20 rows, m_last_view_num 5 and index 18, it becomes 15; with 5
			// rows or fewer it becomes 0.
			ResetScrollData();

			if(m_rank_type == (int)PelsanexRankingGuiBase.eScoreRanking_RankCateType.eMyself)
			{
				int myIdx;
				myIdx = CheakPlayerIdx();
				
				if(m_rank_num <= m_scroll_obj.m_last_view_num)
				{
					myIdx = 0;
				}
				else if(myIdx > (m_rank_num - m_scroll_obj.m_last_view_num))
				{
					myIdx = (m_rank_num - m_scroll_obj.m_last_view_num);					
				}
				
				m_scroll_obj.InitScrollSet(myIdx);
				RankInfoChange(myIdx);
				
				// Every board first shows the dummy avatar until captured sprites arrive.
				for(i=0; i<m_rank_board.Length; ++i)
				{
					m_rank_board[i].m_sprite_render.sprite = m_avatar_dummy;
				}
				
				m_model_scroll_point = myIdx;				
			}
			
			// Arrows exist only in the chosen-rank category. There, with first 1 and max 100, a
			// start of 41 reached by arrow (max_arrow 61) keeps both arrows, while a start of 81
			// (max_arrow 101) shows only the left one.
			if(m_rank_type == (int)PelsanexRankingGuiBase.eScoreRanking_RankCateType.eMyself
			 ||m_rank_type == (int)PelsanexRankingGuiBase.eScoreRanking_RankCateType.eFriend)
			{
				ChangeArrowBtnVisible(false,false);	
			}
			else
			{					
				ChangeArrowBtnVisible(true,true);					
				
				if(m_request_rank_no <= 1)
				{
					ChangeArrowBtnVisible(true,false);				
				
					if((m_request_rank_no_max - m_request_rank_no_first) <= C_RANK_GET_MAX)
					{
						ChangeArrowBtnVisible(false,false);
					}			
				}
				else if((m_request_rank_no_max - m_request_rank_no_first) <= C_RANK_GET_MAX)
				{
					ChangeArrowBtnVisible(false,false);
				}
				else if(m_request_rank_no_max >= m_rank_rank_max)
				{
					ChangeArrowBtnVisible(false,true);
				}
				else if(m_request_rank_no_max_arrow >= m_rank_rank_max)
				{
					ChangeArrowBtnVisible(false,true);
				}
				else if(m_request_rank_no_max_arrow >= m_request_rank_no_max)
				{
					ChangeArrowBtnVisible(false,true);
				}					
			}	

			ChangeCateBtnChange(m_rank_type,m_request_rank_no);
			
			// The capture is reset before the new avatar order, then the update time is drawn and
			// the buttons unlock as the last step.
			m_model_capture.Init();

			AvatarCaptuerOrder();

			UpdateTimeDraw();

			AllButtomSetEnbled(true);	//最後に動作許可,
			
			m_mode_stat = eModeStatId.eModeStatWait;
			break;
			
		// Event-end chain: wait for the dialog, wait for touch result 0, then leave to flow 10
		// once the dialog manager reports not closed.
		case eModeStatId.eModeRankConnectEventDispEnd:
			if(!m_dialog_manager.IsOpen())
			{
				m_mode_stat = eModeStatId.eModeRankConnectEventDispEnd02_dialog;
			}
			break;		
	
		case eModeStatId.eModeRankConnectEventDispEnd02_dialog:
			if(m_dialog_manager.GetTouchResult()==0)
			{
				m_mode_stat = eModeStatId.eModeRankConnectEventDispEnd03;
			}
			break;
	
		case eModeStatId.eModeRankConnectEventDispEnd03:
			if(!m_dialog_manager.IsClose())
			{
				m_next_flow_no = 10;
				m_out_wait_flg = true;
			}
			break;
		}
		
		// Runs only while m_capture_flg is set. Once loading is not stopped and the order is
		// complete, it switches to using captured sprites directly. Until then it records how many
		// sprites exist and shows the ones available, with dummies for the rest.
		if(m_capture_flg == true)
		{
			if(m_model_capture.GetLoadStopFlg()==false
			 &&m_model_capture.GetOrderComp()==true)
			{
				m_capture_flg = false;
				m_capture_use_ok = true;
				
				SetAvatarSprite();
			}
			else
			{
				// 取れ始めたら表示する
				Sprite[] sp_tbl = m_model_capture.GetSpriteList();
				
				int now_sp_num = 0;
				
				for(i=0; i<sp_tbl.Length; ++i)
				{
					if(sp_tbl[i] != null)
					{
						now_sp_num++;
					}
				}

				if(m_now_model_num < now_sp_num)
				{
					m_now_model_num = now_sp_num;
				}

				SetAvatarSprite();
			}		
		}
	}
	
	/// <summary>
	/// Locks or unlocks the arrow and category buttons and every board's buttons together, so no
	/// input is accepted during requests or scrolling.
	/// </summary>
	protected void AllButtomSetEnbled(bool btnflg)
	{
		int i;

		for(i=0; i<m_btn_gui.Length; ++i)
		{		
			m_btn_gui[i].SetBtnAdvancedEnabled(btnflg);
		}
		

		for(i=0; i<m_rank_board.Length; ++i)
		{
			m_rank_board[i].SetBtnEnableBoardMode(btnflg);	
		}
	}
	
	/// <summary>
	/// Fills boards 0 to 5 with rows ofsetNo to ofsetNo+5, skipping rows at or past the scroll's
	/// max; for a positive offset board index 5 is then overwritten with the row above. An offset
	/// of 3 gives boards 0 to 4 rows 3 to 7 and board 5 row 2.
	/// </summary>
	protected void RankInfoChange(int ofsetNo)
	{
		int	i;

		//基本部
		for( i = 0; i < (int)eRankBoardId.eNum; ++i )
		{
			int set_idx = ( i + ofsetNo );
			if(set_idx < m_scroll_obj.m_max_pos_num)
			SetRankInfo(i,set_idx);
		}

		//待機部
		if(ofsetNo > 0)
		{
			// Board index 5 is the standby board the scroll brings in from above.
			int sendb_idx = ofsetNo - 1;
			SetRankInfo((int)eRankBoardId.eBoard06, sendb_idx);
		}
	}
	
	//共通部
	protected GameObject ObjCreate(GameObject baseObj,GameObject createObj,GameObject preObj)
	{
		// The createObj argument is replaced by the new instance, which is parented under preObj
		// at zero local position and returned.
		createObj = GameObject.Instantiate(baseObj)as GameObject;
		createObj.transform.parent = preObj.transform;
		createObj.transform.localPosition = Vector3.zero;
		return createObj;//メッシュの生成位置は親のtransformで決まる
	}

	//背景
	//リソース
	protected void LoadBgTexStart()
	{
		// The background name comes from the current event page id padded to four digits; id 12
		// gives bg_event_0012.png. The flag stops a second start while a load runs.
		int local_asset_id=1;
		
		if(m_tex_load_flg==false)
		{
			local_asset_id= TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
			string st_DATE_BGid = local_asset_id.ToString("D4");
			string strName = C_EVENT_BG_TEX + st_DATE_BGid+ ".png";	
			if(strName!=string.Empty)
			{				
				m_asset_loader.FileName = strName;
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
	/// Returns true while the asset is still loading and false once it is done or when the loader
	/// reports no file. On completion it builds a 640 by 886 sprite with a centred pivot at one
	/// pixel per unit and clears the load flag.
	/// </summary>
	protected bool LoadBgTexLoading()
	{
		const int	C_TEXTURE_SIZE_X	= (640);
		const int	C_TEXTURE_SIZE_Y	= (886);
		
		bool load_chk_flg = true;
		
		if( m_asset_loader.ExistsFileFlg == true )
		{
			if(m_asset_loader.GetLoadComp()==true)
			{			
				Texture2D tex = m_asset_loader.CreateTexture2D();
				
				//テクスチャ作成
				m_bg_sp = Sprite.Create(tex, new Rect(0,0,C_TEXTURE_SIZE_X, C_TEXTURE_SIZE_Y), new Vector2(0.5f,0.5f), 1.0f );

				m_tex_load_flg = false;
				load_chk_flg = false;
			
			}
		}
		else
		{
			load_chk_flg = false;
		}
		
		return load_chk_flg;
	}
	
	/// <summary>
	/// Assigns whatever m_bg_sp currently holds, so it shows the loaded background only after
	/// LoadBgTexLoading has built it.
	/// </summary>
	protected void SetBG()
	{
		m_bg_render.sprite = m_bg_sp;
	}
	
	/// <summary>
	/// Also stores the event id and type for later use. An id missing from m_eventList counts as
	/// ended, as does an end-view date at or before the current local time.
	/// </summary>
	protected bool IsEventEnd()
	{
		bool ret = false;

		int eventId=TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
		m_eventId = eventId;

		Event eventData = m_eventList.Find(aa => aa.id==eventId);

		if(eventData == null)
		{
			Debug.Log("eventData error!! : eventId "+ m_eventId);
			return true;
		}

		m_eventType = eventData.type;

		DateTime openEventDate = eventData.endViewDate;
		DateTime nowDate =  DateTime.Now;

		int open = DateTime.Compare(openEventDate,nowDate);

		if( open <= 0 )
		{
			ret = true;//終了
		}
		return ret;
	}
	/// <summary>
	/// Response result below 0 is pending and 0 is failure; a positive result succeeds only when
	/// IsScrollDataChaeck returns false. The base hook returns true, so without an override a
	/// positive response is still reported as 0.
	/// </summary>
	protected int RankConnection()
	{	
		int chkRet=-1;

		if(m_connect.GetResponseResult() < 0)
		{
			chkRet = -1;
		}
		else if(m_connect.GetResponseResult() == 0)
		{
			Debug.Log ("Commect Error !");
			
			chkRet = 0;
		}
		else if(IsScrollDataChaeck() == false)
		{
			Debug.Log ("Commect Success ! Ok Data !!");
			
			chkRet = 1;
		}
		else
		{
			Debug.Log ("Commect Success ! But ErrorData");
			
			chkRet = 0;//データ取れてきてない.	
		}
		
		return chkRet;
	}
	
	//WabView戻り値
	protected bool CheckRankJump()
	{
		// Reads the web view's return string and updates the category and range fields. Returns
		// true only when the category changed, or when it stayed chosen-rank with a new start. A
		// null string changes nothing.
		bool ret = false;
		bool errorChk = false;
		
		string rank_mode;
		rank_mode = m_web_view_manager.GetReturnValStr();
		Debug.Log(rank_mode);
		
		if(rank_mode == null)
		{
			errorChk = true;
			Debug.Log("webView data null !!");
		}
		
		int old_rankType;
		int old_rankNo;
		old_rankType = m_rank_type;
		old_rankNo = m_request_rank_no;
		
		if(errorChk==false)
		{	
			if(rank_mode=="my_ranking")
			{
				ret=true;	
				m_rank_type = (int)eScoreRanking_RankCateType.eMyself;
			}
			else if(rank_mode=="friend_ranking")
			{
				ret=true;	
				m_rank_type = (int)eScoreRanking_RankCateType.eFriend;
			}
			else if(rank_mode.StartsWith("ranking_"))
			{
				// Expects ranking_<start>@<max>; for example ranking_101@200 sets the start and
				// first to 101 and the range end to 200.
				ret=true;	
				m_rank_type = (int)eScoreRanking_RankCateType.eSelect;

				string str;
				str=rank_mode.Replace("ranking_", string.Empty);	
				Debug.Log(str);
				
				string[] retWeb;
				
				retWeb = str.Split('@');
				
				Debug.Log (retWeb[0]);
				Debug.Log (retWeb[1]);
				
				int num;	
				num = int.Parse(retWeb[0]);					
				Debug.Log ("rank start no : "+num.ToString());
				m_request_rank_no = num;
				m_request_rank_no_first = num;
				
				num = int.Parse(retWeb[1]);	
				m_request_rank_no_max = num;
			}
			else
			{
				Debug.Log("webView data error !!");
			}
			
			// Picking the same category again does not start a request, unless it is chosen-rank
			// and the start rank differs.
			if(old_rankType == m_rank_type)
			{
				ret = false;
				if(m_rank_type==(int)eScoreRanking_RankCateType.eSelect
				&& old_rankNo!= m_request_rank_no)
				{
					ret = true;
				}
			}
		}

		return ret;
	}

	//エラー画面
	protected void ErrorDialogOpen(string val, int dialogType)
	{
		// Opens a one-button dialog with the given text, then pushes it to local z 500.
		m_dialog_manager.SetDialogType(dialogType);
		
		m_dialog_manager.SetButtonType(1);
		m_dialog_manager.SetTitle(0);
		m_dialog_manager.SetButtonTex(0,0);
		m_dialog_manager.SetTextCanvasParentFalse(true);
		m_dialog_manager.SetText(val);
		m_dialog_manager.Open();
		
		Vector3 temp = m_dialog_manager.transform.localPosition;
		temp.z = 500;
		m_dialog_manager.transform.localPosition = temp;		
	}
	
	/// <summary>
	/// Hides the category sprite and all number renderers, then shows sprite 0 for eMyself, sprite
	/// 1 for eFriend, or the rank number for any other value.
	/// </summary>
	protected void ChangeCateBtnChange(int rankType,int rank)
	{
		m_cate_rank_sp.m_sprite_change_list[0].GetComponent<Renderer>().enabled=false;
		int i;	
		for(i = 0; i < m_cate_no_render.Length; ++i)
		{
			m_cate_no_render[i].enabled = false;
		}
		
		if(rankType==(int)eScoreRanking_RankCateType.eMyself)
		{
			m_cate_rank_sp.m_sprite_change_list[0].GetComponent<Renderer>().enabled=true;	
			m_cate_rank_sp.m_sprite_change_list[0].SetSprite(0);
		}
		else if(rankType==(int)eScoreRanking_RankCateType.eFriend)
		{
			m_cate_rank_sp.m_sprite_change_list[0].GetComponent<Renderer>().enabled=true;	
			m_cate_rank_sp.m_sprite_change_list[0].SetSprite(1);
		}
		else//指定順位
		{
			for(i = 0; i < m_cate_no_render.Length; ++i)
			{
				m_cate_no_render[i].enabled = true;
			}
			m_cate_rank_no.SetNumber(rank);
			
			Vector3 temp = Vector3.zero;
			
			// Both offsets step by 10 per digit: the number moves from x -50 at 1 digit to -10 at
			// 5, and m_obj_tbl[3] from 25 to 65. Any other digit count leaves x at 0. Both use z
			// -9.
			int digNum = m_cate_rank_no.GetNowDigNum();
			if(digNum==1)
			{
				temp.x=-50;
			}
			else if(digNum==2)
			{
				temp.x=-40;
			}
			else if(digNum==3)
			{
				temp.x=-30;
			}
			else if(digNum==4)
			{
				temp.x=-20;
			}
			else if(digNum==5)
			{
				temp.x=-10;
			}
			temp.z=-9;
			m_cate_rank_no.m_move_obj[0].transform.localPosition = temp;//0, で固定だよ!
		
			if(digNum==1)
			{
				temp.x=(25);
			}
			else if(digNum==2)
			{
				temp.x=(35);
			}
			else if(digNum==3)
			{
				temp.x=(45);
			}
			else if(digNum==4)
			{
				temp.x=(55);
			}
			else if(digNum==5)
			{
				temp.x=(65);
			}
			temp.z=-9;
			m_obj_tbl[(int)PelsanexRankingGuiBase.eBtnId.eNum].transform.localPosition = temp;
		}
	}
	
	/// <summary>
	/// m_obj_tbl[0] is the right arrow and m_obj_tbl[1] the left arrow.
	/// </summary>
	protected void ChangeArrowBtnVisible(bool rightVis,bool leftVis)
	{
		m_obj_tbl[0].SetActive(rightVis);
		m_obj_tbl[1].SetActive(leftVis);
	}
	
	/// <summary>
	/// Keys A, S and D pick eMyself, eFriend or chosen-rank from rank 1. The same choice is ignored
	/// unless it is chosen-rank with a different start. A change locks the buttons, sets a range of
	/// one page and starts the request sub-state.
	/// </summary>
	protected void UnityEditorDebugMode_setCate()
	{		
		bool rankDataConnrctFlg = false;
		
	
		int cateNum=-1;
		int rankNum=1;
		
		int TestEndNum=1;
		
		if(Input.GetKeyDown(KeyCode.A))
		{
			Debug.Log ("Change Rank Cate : 自分周辺");
			cateNum = (int)eScoreRanking_RankCateType.eMyself;	
			rankDataConnrctFlg = true;
		}
		else if(Input.GetKeyDown(KeyCode.S))
		{
			Debug.Log ("Change Rank Cate : フレンド");
			cateNum = (int)eScoreRanking_RankCateType.eFriend;		
			rankDataConnrctFlg = true;
		}
		else if(Input.GetKeyDown(KeyCode.D))
		{
			Debug.Log ("Change Rank Cate : 指定順位");
			cateNum = (int)eScoreRanking_RankCateType.eSelect;	
			rankDataConnrctFlg = true;
			rankNum = TestEndNum;
		}

		if(cateNum==-1)//無効
		{
			return;
		}

		if(m_rank_type == cateNum)
		{
			rankDataConnrctFlg = false;
			if(cateNum==(int)eScoreRanking_RankCateType.eSelect
			 &&rankNum!= m_request_rank_no)
			{
				rankDataConnrctFlg = true;
			}
		}
		
		if(rankDataConnrctFlg)
		{
			AllButtomSetEnbled(false);
			
			m_request_rank_no_first =1;
			m_request_rank_no = rankNum;
			m_request_rank_no_max = rankNum + C_RANK_GET_MAX;//仮
			m_rank_type = cateNum;
			m_mode_stat = eModeStatId.eModeRankConnectStart;
		}
	}

	///////////////
	// 個別部 ////
	/////////////

	protected virtual bool IsScrollDataChaeck()			{bool ret = true;												return ret;}
	/// <summary>
	/// Hooks for subclasses. A true result from IsScrollDataChaeck means the response data is
	/// unusable.
	/// </summary>
	protected virtual void ResetScrollData()			{								m_model_scroll_point = (0);}
	
	//detail画面SET!! テンプレ
	protected virtual void DataSetPlayerDetail()		{}//PlayerBoardObject参照して何かセットします.
	
	//request
	protected virtual void ModeRankResponse(eEventRankingType rankType){Debug.Log((int)rankType);}
	
	//デフォ終了:続ける
	protected virtual void ErrorBack()					{					m_next_flow_no = 10;}
	
	/// <summary>
	/// Back returns to the previous flow; ErrorBack defaults to flow 10.
	/// </summary>
	protected virtual void PushBackBtn()				{					m_next_flow_no = m_prev_flow_no;}
	
	/// <summary>
	/// Shows an empty list after a failed request: zero rows, scroll max 0, scroll at row 0.
	/// </summary>
	protected virtual void ErrorDataMode()
	{
		m_model_scroll_point = 0;
		int listCount = 0;
		m_rank_num = listCount;
		
		m_scroll_obj.SetMaxNum(listCount);
		m_scroll_obj.InitScrollSet(0);
	}
	//個別
	protected virtual void SetRankInfo(int idx,int no)
	{
		// Placeholder board data: row 4 shows ranking 5, name "4" and event score 150 (ranking
		// times 30).
		m_rank_board[idx].SetRank(no);
		m_rank_board[idx].SetName(no.ToString());
		
		int newNo = no+1;
		m_rank_board[idx].SetRanking(newNo);

		m_rank_board[idx].SetEventScore(newNo*30);
		m_rank_board[idx].SetId(2);//所属:データが無いので固定
	}
	//スプライトキャプチャー
	protected virtual void AvatarCaptuerOrder()
	{
	}

	/// <summary>
	/// Copies captured avatars onto at most five boards starting at the scroll offset. Rows past
	/// the scroll max are skipped, rows past the sprite list get the dummy, and missing sprites get
	/// the dummy until capture completes. m_eve_res must be non-null; with 12 entries and offset 9,
	/// boards 0 to 2 get rows 9 to 11.
	/// </summary>
	protected virtual void SetAvatarSprite()
	{
		int ofsetPoint = m_model_scroll_point;
		
		int chkNum = m_eve_res.Count - ofsetPoint;
		
		if((m_capture_flg==true)
		 &&m_model_capture.GetLoadStopFlg()==false
		 &&m_model_capture.GetOrderComp()==true)
		{
			//捉え切っている，
			m_capture_flg=false;
			m_capture_use_ok = true;
		}
		
		if(chkNum > 5)
		{
			chkNum = 5;
		}

		int i,idx;
		Sprite getSprite;
		//いっきに全部生成 存在しない分はデフォ
		for(i=0; i<chkNum; ++i)
		{
			idx = i + ofsetPoint;
			if(idx >= m_scroll_obj.m_max_pos_num)
			{
				continue;
			}
			
			if(idx >= m_model_capture.GetSpriteList().Length)
			{
				getSprite=m_avatar_dummy;
			}
			else if(m_capture_use_ok)
			{
				getSprite = m_model_capture.GetSprite(idx);
			}
			else
			{
				getSprite = m_model_capture.GetSprite(idx);
				if(getSprite==null)
				{
					getSprite = m_avatar_dummy;
				}
			}
			
			m_rank_board[i].m_sprite_render.sprite = getSprite;//モデルの取得位置が たまたまメッシュの一番奥なので
		}

		// Board index 5 gets the row above the offset, matching RankInfoChange's standby row;
		// offset 9 gives it row 8.
		if(ofsetPoint > 0)
		{
			//無理やりだー　スクロールの待機バッファ6番が設定を受けるんで　流れでやる
			idx = ofsetPoint - 1;

			if(idx >= m_model_capture.GetSpriteList().Length)
			{
				getSprite=m_avatar_dummy;
			}
			else if(m_capture_use_ok)
			{
				getSprite = m_model_capture.GetSprite(idx);
			}
			else
			{
				getSprite = m_model_capture.GetSprite(idx);
				if(getSprite==null)
				{
					getSprite = m_avatar_dummy;
				}
			}

			m_rank_board[5].m_sprite_render.sprite = getSprite;//モデルの取得位置が たまたまメッシュの一番奥なので
		}
	}
	
	//更新時間の表示
	protected virtual void UpdateTimeDraw()
	{
	}

	/// <summary>
	/// Default player index 0, which the eMyself branch of ModeStatCalc clamps before scrolling to
	/// it.
	/// </summary>
	protected virtual int CheakPlayerIdx()
	{	
		int idx = 0;
		return idx;
	}
	
	protected virtual void ModeConnectionErrorDialogOpen()//共通化
	{
		// A chosen-rank view always shows text 3. Other views show text 4 instead when
		// TortezaMenuData.InterimRankFlg is set.
		if(m_rank_type==(int)eScoreRanking_RankCateType.eSelect)//指定順位
		{
			ErrorDialogOpen(elreria.PelsanexTextTable.GetText(3),0);
		}
		else
		{
			if(TortezaMenuData.InterimRankFlg == false)
			{
				ErrorDialogOpen(elreria.PelsanexTextTable.GetText(3),0);//失敗
			}
			else
			{
				ErrorDialogOpen(elreria.PelsanexTextTable.GetText(4),0);//暫定順位から歌えません
			}
		}			
	}
}
