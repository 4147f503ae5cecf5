/*
 * Runs a menu screen that loads a background, reads cached event data, shows difficulty buttons
 * for the event's point music and passes the chosen music item on to a score ranking flow.
 * InAnimeStartCalc moves m_connect_stat one step per call: it loads the texture, fetches the event
 * list and detail responses, checks the event's view end time, and builds m_btnInfo and the music
 * item id tables. If any of that fails it opens an error dialog instead. The conditions on the
 * first mission of the first area decide whether live, rhythm or both modes are offered and which
 * difficulty slots appear. Calc then handles menu hits, steps m_mode_stat through the mode toggle,
 * and moves to the ranking top flow after a difficulty press.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using qualanex.entity;
using qualanex.protocol;
using qualanex.response;

public class PelsanexFlowEventScoreRankingSelect : TortezaFlowBase
{
	// 画面の状態 (TortezaFlowBase.m_mode)
	private enum eMode
	{
		InAnimeWait		= MODE_IN_ANIME_WAIT,
		InAnimeEnd		= MODE_IN_ANIME_END,
		OutAnimeWait	= MODE_OUT_ANIME_WAIT,
		OutAnimeEnd		= MODE_OUT_ANIME_END,
	}
	/// <summary>
	/// Panels indexed by eGuiIn: 0 holds the mode toggle button, 1 the three-button layout and 2
	/// the four-button layout.
	/// </summary>
	public CguiBase[] m_in_out;
	public CguiBtnBase m_mode_btn;
	/// <summary>
	/// Seven difficulty buttons indexed by eBtnPreId: slots 0 to 2 are live buttons and slots 3 to
	/// 6 are rhythm buttons.
	/// </summary>
	public GameObject[] m_btn_obj_tbl;
	/// <summary>
	/// Anchor objects that BtnOpenCalc parents the visible buttons under, also indexed by eBtnPreId
	/// positions.
	/// </summary>
	public GameObject[] m_btn_pre;
	public TortezaDialogManager m_dialog_manager;
	public TortezaAssetLoader m_asset_loader;

	public SpriteRenderer m_bg_render;

	private const string C_EVENT_BG_TEX = "bg_event_";
	private const int C_LIVE_BTN_NUM = 3;
	private const int C_RETHYM_BTN_NUM = 4;

	/// <summary>
	/// Flow numbers for menu hits 0 to 5, filled by Init from the screen's data string table.
	/// </summary>
	int[] m_next_tbl;

	CguiBtnBase[] m_btn_gui;
	TortezaSpriteChangeList[] m_btn_sp_change;

	private List<qualanex.entity.Event> m_eventList;
	private qualanex.entity.Event m_event_data;
	private EventResponse m_eventListDetail;

	private int m_eventId;
	private int m_eventType;

	private bool m_err_flg;

	/// <summary>
	/// Current mode as an eGameModeType value; GuiOpen reads it to choose which slot range and
	/// panel to show.
	/// </summary>
	int m_mode_game_type;
	/// <summary>
	/// Count of offered modes: 2 means both modes, which shows the mode toggle; 1 means a single
	/// fixed mode.
	/// </summary>
	int m_mode_game_type_num;
	int m_mode_length_type;
	int m_mode_length_type_num;
	int m_btn_num_rythym;
	int m_btn_num_live;
	/// <summary>
	/// Index into m_in_out of the difficulty panel currently shown; it is 1 or 2 after GuiOpen.
	/// </summary>
	int m_play_gui_idx;

	private Sprite m_bg_sp;
	private bool m_tex_load_flg;

	int m_request_musicItemId;

	/// <summary>
	/// Music item ids per button slot, filled by SetMusicInfo with live items first and then rhythm
	/// items; DifficultBtnHit indexes these by button number.
	/// </summary>
	private	int[]				m_musicItem_id_short;
	private int[]				m_musicItem_id_long;

	/// <summary>
	/// Per button slot, -1 hides the slot; any value from 0 to 6 makes BtnOpenCalc open and place
	/// that button.
	/// </summary>
	private	int[]				m_btnInfo ;


	eModeStatId m_mode_stat;
	eConnectStat m_connect_stat;

	enum eGuiIn
	{
		eModeBtn = 0,
		eBtn3ver,
		eBtn4ver,
	}

	/// <summary>
	/// Begin values are inclusive and End values exclusive, so live slots are 0 to 2 and rhythm
	/// slots are 3 to 6; several names share a value on purpose.
	/// </summary>
	enum eBtnPreId
	{
		e3BtnBegin = 0,

		e3ver01 = 0,
		e3ver02,
		e3ver03,

		e3BtnEnd = 3,

		e3BtnNum = 3,

		e4BtnBegine = 3,

		e4ver04 = 3,
		e4ver05,
		e4ver06,
		e4ver07,

		e4BtnEnd = 7,

		e4BtnNum = 4,

		eNum = 7,
	}


	enum eBtnTexId
	{
		eBiginner = 0,
		eNomal,
		eHard,
		ePro,
	}

	enum eGameModeType
	{
		eLive = 0,
		eRythm,
		eNum,
	}

	enum eModeStatId
	{
		eModeStatWait = 0,
		eModeStatScroll,
		eModeStatFixWait,
		eModeStatModeChange,
		eModeStatModeChangeWait,
		eModeStatFixWait02,
		eModeStatNext,
		eModeStatNum,
	}

	enum eConnectStat
	{
		eLoadBgTex_Start = 0,
		eLoadBgTex_Check,
		eConnectEventList,
		eConnectEventDetail,
		eSuccess,
		eEnd_Sucsee,
		eError_eventEnd,
		eError_fail,
		eEnd,
	}

	enum eMusicType
	{
		eShort = 0,
		eLong,
		eNum,
	}

	/// <summary>
	/// Parses the next-flow table, caches each button's components and resets both state machines
	/// so that InAnimeStartCalc starts at the texture load.
	/// </summary>
	public override void Init()
	{
		base.Init();

		int num;
		// Entry 2 holds the count of next-flow numbers, which follow from entry 3 onward; for
		// example, a count of 2 reads entries 3 and 4.
		int par_num = int.Parse(m_data_str_tbl[2]);

		if (par_num > 0)
		{
			m_next_tbl = new int[par_num];

			for (num = 0; num < par_num; num++)
			{
				int set_num = 3 + num;
				m_next_tbl[num] = int.Parse(m_data_str_tbl[set_num]);
			}
		}

		m_btn_gui = new CguiBtnBase[m_btn_obj_tbl.Length];
		m_btn_sp_change = new TortezaSpriteChangeList[m_btn_obj_tbl.Length];

		for (num = 0; num < m_btn_obj_tbl.Length; num++)
		{
			m_btn_gui[num] = m_btn_obj_tbl[num].GetComponent<CguiBtnBase>();			
			m_btn_sp_change[num] = m_btn_obj_tbl[num].GetComponent<TortezaSpriteChangeList>();

		}

		m_dialog_manager.SetAudioManager(m_audio_manager);
		m_dialog_manager.SetAudioClipTbl(m_audio_clip_tbl);

		m_mode_stat = eModeStatId.eModeStatWait;
		m_connect_stat = eConnectStat.eLoadBgTex_Start;

		m_bg_sp = null;
		m_tex_load_flg = false;

		m_err_flg = false;
		m_play_gui_idx = 1;

		m_wipe_auto_cancel_flg = true;

		m_request_musicItemId = 0;
	
	}


	/// <summary>
	/// Called repeatedly during the intro, advancing m_connect_stat at most one state per call.
	/// Only eLoadBgTex_Check may stay in place, while the texture is still loading. Every path ends
	/// in eEnd, which switches m_mode to InAnimeWait.
	/// </summary>
	protected  override void InAnimeStartCalc()
	{
		if (m_connect_stat == eConnectStat.eLoadBgTex_Start)
		{
			LoadBgTexStart();

			m_connect_stat = eConnectStat.eLoadBgTex_Check;
		}
		else if (m_connect_stat == eConnectStat.eLoadBgTex_Check)
		{
			bool result = LoadBgTexLoading();

			if (!result)
			{
				SetBG();

				m_connect_stat = eConnectStat.eConnectEventList;
			}
		}		
		else if(m_connect_stat == eConnectStat.eConnectEventList)
		{
			// The responses are read from TortezaMenuData, which already holds them; an empty or
			// null event list counts as a failure.
			List<qualanex.entity.Event> listDataTemp = TortezaMenuData.GetEventListResponse().eventList;
			
			if (listDataTemp == null || listDataTemp.Count <= 0)
			{
				Debug.Log("Commect Error !");
				m_connect_stat = eConnectStat.eError_fail;
			}
			else
			{
				m_eventList = listDataTemp;

				m_connect_stat = eConnectStat.eConnectEventDetail;
			}
		}
		else if (m_connect_stat == eConnectStat.eConnectEventDetail)
		{
			EventResponse response = TortezaMenuData.GetEventDetailResponse();
			
			if (response == null)
			{
				Debug.Log("Commect Error !");
				m_connect_stat = eConnectStat.eError_fail;
			}
			else
			{
				m_eventListDetail = response;

				m_connect_stat = eConnectStat.eSuccess;
			}
		}
		else if (m_connect_stat == eConnectStat.eSuccess)
		{
			// イベント終了チェック
			if (IsEventEnd())
			{
				// IsEventEnd must run before the InitDataSet methods because it sets m_eventId,
				// which they use to look up m_event_data.
				m_connect_stat = eConnectStat.eError_eventEnd;
			}
			else
			{
				m_connect_stat = eConnectStat.eEnd_Sucsee;

				// Short-circuit order matters: InitDataSet_length runs only when InitDataSet_Diff
				// succeeds, and when a type 28 condition exists it sets m_mode_game_type_num to 1
				// after Diff has set it.
				if (InitDataSet_Diff() || InitDataSet_length())
				{
					Debug.Log("Data Error !");
					m_connect_stat = eConnectStat.eError_fail;
				}
				else
				{
					// SetMusicInfo needs m_event_data, which the InitDataSet calls have just
					// assigned.
					SetMusicInfo();

					InitBtnInfoChange();
				}
			}

		}
		else if (m_connect_stat == eConnectStat.eEnd_Sucsee)
		{		
			GuiOpen(true);

			m_connect_stat = eConnectStat.eEnd;
		}
		else if (m_connect_stat == eConnectStat.eError_fail)
		{	
			m_err_flg = true;
			ErrorDialogOpen("通信に\n失敗しました\nホームに戻ります", 0);
			m_connect_stat = eConnectStat.eEnd;
		}
		else if (m_connect_stat == eConnectStat.eError_eventEnd)
		{
			m_err_flg = true;
			ErrorDialogOpen("イベントの表示時間が\n終了しました\nホームに戻ります", 0);
			m_connect_stat = eConnectStat.eEnd;
		}
		else if (m_connect_stat == eConnectStat.eEnd)
		{
			// Starts the wipe-out only while the wipe is still in its in-animation, so a wipe
			// already in another state is left alone.
			if (m_wipe_auto_cancel_flg && m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim)
			{			
				m_wipe_manager.WipeOutPlay();
			}			

			m_mode = (int)eMode.InAnimeWait;
		}
	}

	/// <summary>
	/// In the error case, waits for the dialog manager's IsOpen to return false. Otherwise it waits
	/// until no panel is still playing its open animation.
	/// </summary>
	protected override void InAnimeWaitCalc()
	{
		if (m_err_flg)
		{
			if (!m_dialog_manager.IsOpen())
			{	
				m_mode = (int)eMode.InAnimeEnd;
			}

			return;
		}

		bool open_flg = false;
		for (int num = 0; num < m_in_out.Length; num++)
		{
			if (m_in_out[num].IsOpenPlaying())
			{
				open_flg = true;
			}
		}

		if (!open_flg)
		{	

			m_mode = (int)eMode.InAnimeEnd;
		}
	}

	/// <summary>
	/// Closes either the error dialog or the shown panels, with the mode panel closed only when
	/// both modes were offered, and starts the wipe-in.
	/// </summary>
	protected override void OutAnimeStartCalc()
	{
		if (m_err_flg)
		{
			m_dialog_manager.Close();

		}
		else
		{
			if (m_mode_game_type_num > 1)
			{
				m_in_out[(int)eGuiIn.eModeBtn].Close();
			}

			m_in_out[m_play_gui_idx].Close();
		}

		m_wipe_manager.SetWipeInEnable(true);
		m_wipe_manager.WipeInPlay();


		m_mode = (int)eMode.OutAnimeWait;

		TitleClose();		
	}

	/// <summary>
	/// Mirrors OutAnimeStartCalc. It moves to OutAnimeEnd when the error dialog reports IsClose
	/// false, or when none of the panels it closed is still playing its close animation.
	/// </summary>
	protected override void OutAnimeWaitCalc()
	{
		if (m_err_flg)
		{		
			if (!m_dialog_manager.IsClose())
			{	
				m_mode = (int)eMode.OutAnimeEnd;
			}
			
			return;
		}

		bool close_flg = false;

		if (m_mode_game_type_num > 1)
		{
			if (m_in_out[(int)eGuiIn.eModeBtn].IsClosePlaying())
			{
				close_flg = true;
			}			
		}

		if (m_in_out[m_play_gui_idx].IsClosePlaying())
		{
			close_flg = true;
		}

		if (!close_flg)
		{	
			m_mode = (int)eMode.OutAnimeEnd;
		}
	}

	/// <summary>
	/// Runs every frame after the intro. In the error case it waits only for the dialog's YES,
	/// which plays a sound and sets m_out_wait_flg. Otherwise it turns menu hits into a next flow,
	/// then advances the mode toggle and difficulty states.
	/// </summary>
	protected  override void Calc()
	{	


		if (m_err_flg)
		{
			if (m_dialog_manager.GetTouchResult() == TortezaDialogManager.C_YES)
			{
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

				m_out_wait_flg = true;
			}
			
			return;
		}		
	
		int hit_no = -1;

		int num;
		bool out_wait_set = false;
		hit_no = HitCheck();

		if (hit_no >= 0)
		{
			// Hits 0 to 5 map through m_next_tbl; a target equal to this flow is ignored. Other
			// hits are used directly as flow numbers, except that FLOW_BACK goes to the event
			// score ranking flow.
			if (hit_no >= 0 && hit_no <= 5)
			{
				if (m_next_tbl[hit_no] == m_this_flow_no)
				{

				}
				else
				{
					m_next_flow_no = m_next_tbl[hit_no];

					out_wait_set = true;

					// Going straight to the live flow starts the wipe-in here and sets solo live
					// mode.
					if (m_next_flow_no == TortezaFlowConst.FLOW_LIVE)
					{
						m_wipe_manager.SetWipeInEnable(true);
						m_wipe_manager.WipeInPlay();

						TortezaMenuData.LiveMode = (int)TortezaMenuData.eLiveMode.SOLO;
					}
				}
			
			}
			else if(hit_no == TortezaFlowConst.FLOW_BACK)
			{
				m_next_flow_no = TortezaFlowConst.FLOW_LIVE_EVENT_SCORE_RANKING;
				
				out_wait_set = true;
			}
			else
			{
				m_next_flow_no = hit_no;

				out_wait_set = true;
				
				if (m_next_flow_no == TortezaFlowConst.FLOW_LIVE)
				{
					m_wipe_manager.SetWipeInEnable(true);
					m_wipe_manager.WipeInPlay();
				}

			}
			
			
		}

		if (out_wait_set)
		{
			m_out_wait_flg = true;
		}

		switch (m_mode_stat)
		{
		// 待ち
		case eModeStatId.eModeStatWait:
			break;


		// 切り替え
		case eModeStatId.eModeStatFixWait:
		{
				// The toggle sequence waits for the mode button's fix animation, closes the
				// current panel, waits for it to close, then opens the panel for the new mode.
				if (!m_mode_btn.IsFixAnim())
				{
					m_in_out[m_play_gui_idx].Close();

					m_mode_stat = eModeStatId.eModeStatModeChange;
				}
			}
			break;

		case eModeStatId.eModeStatModeChange:
		{
				if (!m_in_out[m_play_gui_idx].IsClosePlaying())
				{
					// Passing false keeps the mode that GameModeBtnHit just chose; true would
					// reset it to live.
					GuiOpen(false);

					m_mode_stat = eModeStatId.eModeStatModeChangeWait;
				}
			}
			break;
		case eModeStatId.eModeStatModeChangeWait:
		{
				// Buttons stay disabled from GameModeBtnHit until the new panel has finished
				// opening.
				if (!m_in_out[m_play_gui_idx].IsOpenPlaying())
				{
					AllBtnEnable(true);

					m_mode_stat = eModeStatId.eModeStatWait;
				}
			}
			break;

		case eModeStatId.eModeStatFixWait02:
		{
				// Runs once after a difficulty press, storing the chosen music item id for the
				// ranking top flow and then parking in eModeStatNext.
				m_next_flow_no = TortezaFlowConst.FLOW_LIVE_EVENT_SCORE_RANKING_TOP;
				m_out_wait_flg = true;
				TortezaMenuData.ScoreRankingMusicId = m_request_musicItemId;
		
				m_mode_stat = eModeStatId.eModeStatNext;
		}
		break;

		//　次フロー待ち
		case eModeStatId.eModeStatNext:
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Flips between live and rhythm and starts the toggle sequence in Calc. All buttons are
	/// disabled so that no other press lands mid-switch.
	/// </summary>
	public void GameModeBtnHit()
	{
		Debug.Log("GameModeBtnHit !!");

		if (m_mode_game_type == (int)eGameModeType.eRythm)
		{
			m_mode_game_type = (int)eGameModeType.eLive;
		}
		else
		{
			m_mode_game_type = (int)eGameModeType.eRythm;
		}


	
		m_mode_stat = eModeStatId.eModeStatFixWait;
		
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
	
		AllBtnEnable(false);
	}

	/// <summary>
	/// Takes the music item id for slot no from the short or long table. It also stores a ranking
	/// value equal to 86 minus no for slots 0 to 6 (for example, 2 gives 84), and 86 for any other
	/// number.
	/// </summary>
	public void DifficultBtnHit(int no)
	{
		Debug.Log("DifficultBtnHit : BtnNo " + no);

		int request_musicItemId = 0;
		if (m_mode_length_type == (int)eMusicType.eShort)
		{
			request_musicItemId = m_musicItem_id_short[no];
		}
		else
		{
			request_musicItemId = m_musicItem_id_long[no];
		}


		Debug.Log("DifficultBtnHit : musicItemId " + request_musicItemId);


		m_request_musicItemId = request_musicItemId;
		
		m_mode_stat = eModeStatId.eModeStatFixWait02;
		
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

		int rankingtype01 = 0;
		if (no == 0)
		{
			rankingtype01 = 86;
		}
		else if (no == 1)
		{
			rankingtype01 = 85;
		}
		else if (no == 2)
		{
			rankingtype01 = 84;
		}
		else if (no == 3)
		{
			rankingtype01 = 83;
		}
		else if (no == 4)
		{
			rankingtype01 = 82;
		}
		else if (no == 5)
		{
			rankingtype01 = 81;
		}
		else if (no == 6)
		{
			rankingtype01 = 80;
		}
		else
		{
			rankingtype01 = 86;
		}


		TortezaMenuData.DirectRankingFlg = rankingtype01;
	

		AllBtnEnable(false);
	}

	/// <summary>
	/// The value returned is m_main_menu's touch result, read after the scan of the first seven
	/// m_main_btn_scr entries, with -1 or below meaning no hit.
	/// </summary>
	private int HitCheck()
	{
		int hit_no = -1;
		
		for (int num = 0; num < 7; num++)
		{
			int now_hit = m_main_btn_scr[num].GetHitNo();
			
			if (now_hit >= 0)
			{
				hit_no = now_hit;
				break;
			}
		}
		
		hit_no = m_main_menu.GetTouchResult();
		
		
		return hit_no;
	}


	/// <summary>
	/// Returns true only when the area or mission list is missing or empty. On success it sets the
	/// music length from a type 28 condition on the first mission, defaulting to short when there
	/// is none.
	/// </summary>
	private bool InitDataSet_length()
	{

		bool result_fail = false;
		
		// イベントデータ取得
		qualanex.entity.Event now_event = m_eventList.Find(aa => aa.id == m_eventId);
		m_event_data = now_event;		
			




		// エリア情報取得
		List<qualanex.entity.Area> areaList = m_eventListDetail.areaList;
		
		if (areaList == null)
		{
			return true;
		}
		
		if (areaList.Count <= 0)
		{
			return true;
		}
		
		// Sorting by orderNo in place makes index 0 the lowest-ordered area, and the same is done
		// for missions below.
		areaList.Sort((aa, bb) => aa.orderNo - bb.orderNo);
		
		if (areaList[0].missionList == null)
		{
			return true;
		}
		
		if (areaList[0].missionList.Count <= 0)
		{
			return true;
		}
		
		areaList[0].missionList.Sort((aa, bb) => aa.orderNo - bb.orderNo);
		
		// ミッション情報取得
		qualanex.entity.Mission now_missionData = areaList[0].missionList[0];
		
		// ミッションコンディション情報取得
		List<qualanex.entity.MissionCondition> missionConditionList = now_missionData.missionConditionList;

		qualanex.entity.MissionCondition mission_condition = null;

		mission_condition = missionConditionList.Find(aa => aa.type == 28);

		if (mission_condition == null)
		{
			m_mode_length_type_num = (int)eMusicType.eNum;
			m_mode_length_type = (int)eMusicType.eShort;
		}
		else
		{
			// A type 28 condition also forces a single mode here, overriding InitDataSet_Diff's
			// count. value1 above 0 selects short music and 0 or below selects long.
			m_mode_game_type_num = (int)eGameModeType.eNum - 1;

			if (mission_condition.value1 > 0)
			{
				m_mode_length_type = (int)eMusicType.eShort;
			}
			else
			{	
				m_mode_length_type = (int)eMusicType.eLong;
			}
		}


		return result_fail;
	}


	/// <summary>
	/// Uses the same first area and first mission lookup as InitDataSet_length. A type 27 condition
	/// fixes one mode, live when value1 is 0 or below and rhythm otherwise; without it both modes
	/// are offered. It then fills m_btnInfo from the difficulty conditions and returns true only on
	/// missing data.
	/// </summary>
	private bool InitDataSet_Diff()
	{
		
		bool result_fail = false;
		
		// イベントデータ取得
		qualanex.entity.Event now_event = m_eventList.Find(aa => aa.id == m_eventId);
		m_event_data = now_event;		
		

		
		
		// エリア情報取得
		List<qualanex.entity.Area> areaList = m_eventListDetail.areaList;
		
		if (areaList == null)
		{
			return true;
		}
		
		if (areaList.Count <= 0)
		{
			return true;
		}
		
		areaList.Sort((aa, bb) => aa.orderNo - bb.orderNo);
		
		if (areaList[0].missionList == null)
		{
			return true;
		}
		
		if (areaList[0].missionList.Count <= 0)
		{
			return true;
		}
		
		areaList[0].missionList.Sort((aa, bb) => aa.orderNo - bb.orderNo);
		
		// ミッション情報取得
		qualanex.entity.Mission now_missionData = areaList[0].missionList[0];
		
		// ミッションコンディション情報取得
		List<qualanex.entity.MissionCondition> missionConditionList = now_missionData.missionConditionList;

		qualanex.entity.MissionCondition mission_condition = null;

		mission_condition = missionConditionList.Find(aa => aa.type == 27);

		if (mission_condition == null)
		{
			m_mode_game_type_num = (int)eGameModeType.eNum;
			m_mode_game_type = (int)eGameModeType.eLive;
		}
		else
		{
			m_mode_game_type_num = (int)eGameModeType.eNum - 1;
			
			if (mission_condition.value1 <= 0)
			{	
				m_mode_game_type = (int)eGameModeType.eLive;
			}
			else
			{
				m_mode_game_type = (int)eGameModeType.eRythm;
			}
		}



		// ミッションコンディションリストで、ボタン情報取得


		int num;
		int diff = 0;
		int px_num = 0;
		int btn_num = 0;
		int btn_setteg = 0;


		mission_condition = null;
		// All seven slots start hidden (-1), and the branches below open only the slots they set.
		m_btnInfo = new int[(int)eBtnPreId.eNum];
		for (num = 0; num < m_btnInfo.Length; num++)
		{
			m_btnInfo[num] = -1;
		}

		List<qualanex.entity.MissionCondition> lvmcList;
		if (m_mode_game_type_num == (int)eGameModeType.eNum - 1)
		{
			lvmcList = missionConditionList.FindAll(aa => aa.type == MissionCondition.TYPE_DIFFICULTY);
			
			if (lvmcList != null && lvmcList.Count > 0)
			{
				for (num = 0; num < lvmcList.Count; num++)
				{
					// Only the last matching condition's value1 survives the loop.
					diff = (int)lvmcList[num].value1;
				}
				
				if (m_mode_game_type == (int)eGameModeType.eLive)
				{
					m_btn_num_live = lvmcList.Count;
					
					btn_setteg = 0;
				

					// A fixed difficulty shows one button. Live uses slot 0, 1 or 2 for
					// difficulties 0, 1 and 2; rhythm uses slot 3 plus the difficulty, so 3 gives
					// slot 6.
					if (diff == 1)	// NORMAL 固定
					{
						btn_setteg = (int)eBtnTexId.eNomal;		
					}
					else if (diff == 2) // HARD 固定
					{
						btn_setteg = (int)eBtnTexId.eHard;	
					}
					
					m_btnInfo[btn_setteg] = diff;
				}
				else
				{
					m_btn_num_rythym = lvmcList.Count;
					
					btn_setteg = (int)eBtnPreId.e4BtnBegine;

					

					if (diff == 1)	// NORMAL 固定
					{
						btn_setteg += (int)eBtnTexId.eNomal;	
					}
					else if (diff == 2) // HARD 固定
					{
						btn_setteg += (int)eBtnTexId.eHard;	
					}
					else if (diff == 3) // PRO 固定
					{
						btn_setteg += (int)eBtnTexId.ePro;	
					}
			
					m_btnInfo[btn_setteg] = diff;
				}

				return result_fail;
			}

			lvmcList = null;

			lvmcList = missionConditionList.FindAll(aa => aa.type == MissionCondition.TYPE_DIFFICULTY_OVER);


			// ライブ判定
			if (lvmcList != null && lvmcList.Count > 0)
			{
				for (num = 0; num < lvmcList.Count; num++)
				{
					diff = (int)lvmcList[num].value1;
				}
				
				if (m_mode_game_type == (int)eGameModeType.eLive)
				{
					// An over condition hides the easier buttons: live difficulty 1 gives 2
					// buttons, so slot 0 gets 2 and slot 1 gets 1.
					if (diff <= 0)
					{
						btn_num = 3;
					}
					else if (diff == (int)eBtnTexId.eNomal)
					{
						btn_num = 2;
					}
					else
					{
						btn_num = 1;
					}
				
					m_btn_num_live = btn_num;

					for (num = 0; num < m_btn_num_live; num++)
					{
						int live_px = 2 - num;
						btn_setteg = (int)eBtnPreId.e3BtnBegin;
						btn_setteg += num;
						m_btnInfo[btn_setteg] = live_px;

					}

				}
				else
				{
					if (diff <= 0)
					{
						btn_num = 4;
					}
					else if (diff == 1)
					{
						btn_num = 3;
					}
					else if (diff == 2)
					{
						btn_num = 2;
					}
					else
					{
						btn_num = 1;
					}
				
					
					m_btn_num_rythym = btn_num;
					
					for (num = 0; num < m_btn_num_rythym; num++)
					{
						// Rhythm works the same way: difficulty 2 gives 2 buttons, so slot 3 gets
						// 3 and slot 4 gets 2.
						int rythm_px = 3 - num;
						btn_setteg = (int)eBtnPreId.e4BtnBegine;
						btn_setteg += num;
						m_btnInfo[btn_setteg] = rythm_px;
						
					}

				}
		

				return result_fail;
			}

			
			// With no difficulty condition, every slot of the chosen mode is shown, holding values
			// 0 to 2 for live or 0 to 3 for rhythm.
			if (m_mode_game_type == (int)eGameModeType.eLive)
			{
				// 全ボタンFull
				m_btn_num_live = C_LIVE_BTN_NUM;
				
				for (num = 0; num < m_btn_num_live; num++)
				{
					btn_setteg = (int)eBtnPreId.e3BtnBegin;
					btn_setteg += num;
					m_btnInfo[btn_setteg] = num;
				}
				

				
			}
			else
			{

				// 全ボタンFull
				m_btn_num_rythym = C_RETHYM_BTN_NUM;
				
				for (num = 0; num < m_btn_num_rythym; num++)
				{
					btn_setteg = (int)eBtnPreId.e4BtnBegine;
					btn_setteg += num;
					m_btnInfo[btn_setteg] = num;
				}
			}
			
		}
		else
		{	
			// どちらも
			// 難易度制限あり
			lvmcList = missionConditionList.FindAll(aa => aa.type == MissionCondition.TYPE_DIFFICULTY);
			
			// With both modes offered and a fixed difficulty, only slots 0 and 3 are set, each
			// holding the last condition's value.
			if (lvmcList != null && lvmcList.Count > 0)
			{
				for (num = 0; num < lvmcList.Count; num++)
				{
					diff = (int)lvmcList[num].value1;
				}
				
				m_btn_num_live = lvmcList.Count;
				
				btn_setteg = (int)eBtnPreId.e3BtnBegin;

				m_btnInfo[btn_setteg] = diff;

				m_btn_num_rythym = lvmcList.Count;
				
				btn_setteg = (int)eBtnPreId.e4BtnBegine;
				
				m_btnInfo[btn_setteg] = diff;

				return result_fail;
			}
			
			
			
			lvmcList = null;

			lvmcList = missionConditionList.FindAll(aa => aa.type == MissionCondition.TYPE_DIFFICULTY_OVER);
			
			
			// ライブ判定
			if (lvmcList != null && lvmcList.Count > 0)
			{
				for (num = 0; num < lvmcList.Count; num++)
				{
					diff = (int)lvmcList[num].value1;
				}



				// Both button counts come from one over value; for example, 2 gives 1 live button
				// and 2 rhythm buttons.
				if (diff <= 0)
				{
					px_num = 3;
				}
				else if (diff == (int)eBtnTexId.eNomal)
				{
					px_num = 2;
				}
				else
				{
					px_num = 1;
				}

				m_btn_num_live = px_num;
				
				for (num = 0; num < m_btn_num_live; num++)
				{
					int live_px = 2 - num;
					btn_setteg = (int)eBtnPreId.e3BtnBegin;
					btn_setteg += num;
					m_btnInfo[btn_setteg] = live_px;

					
				}
				
				
				
				if (diff <= 0)
				{
					px_num = 4;
				}
				else if (diff == 1)
				{
					px_num = 3;
				}
				else if (diff == 2)
				{
					px_num = 2;
				}
				else
				{
					px_num = 1;
				}
				
				m_btn_num_rythym = px_num;
				
				for (num = 0; num < m_btn_num_rythym; num++)
				{
					int rythm_px = 3 - num;
					btn_setteg = (int)eBtnPreId.e4BtnBegine;
					btn_setteg += num;
					m_btnInfo[btn_setteg] = rythm_px;
					
				}
				
				return result_fail;
			}
				
				// 全ボタンFull
			m_btn_num_live = C_LIVE_BTN_NUM;
				
			for (num = 0; num < m_btn_num_live; num++)
			{
				btn_setteg = (int)eBtnPreId.e3BtnBegin;
				btn_setteg += num;
				m_btnInfo[btn_setteg] = num ;
			}
				
				// 全ボタンFull
			m_btn_num_rythym = C_RETHYM_BTN_NUM;
				
			for (num = 0; num < m_btn_num_rythym; num++)
			{
				btn_setteg = (int)eBtnPreId.e4BtnBegine;
				btn_setteg += num;
				m_btnInfo[btn_setteg] = num;
			}
		}


		return result_fail;
	}

	/// <summary>
	/// Builds m_musicItem_id_short and m_musicItem_id_long from the event's point music. In each
	/// table the live items come first, sorted by difficulty, followed by the rhythm items. If the
	/// music is not found it returns before the tables are created.
	/// </summary>
	private void SetMusicInfo()
	{
		List<qualanex.entity.Music> listDataTemp = TortezaMenuData.GetMusicList();


		qualanex.entity.Music eventTarget = listDataTemp.Find(aa => aa.id == m_event_data.pointMusicId);


		if (eventTarget == null)
		{
			Debug.Log("musicError");
			return;
		}

		List<qualanex.entity.MusicItem> musicItemList = eventTarget.musicItemList.FindAll(aa => aa.type == MusicItem.TYPE_LIVE);


		List <MusicItem> LiveTypeListShort = musicItemList.FindAll(aa => aa.musicType == MusicItem.MUSIC_TYPE_SHORT);
		List <MusicItem> LiveTypeListLong = musicItemList.FindAll(aa => aa.musicType == MusicItem.MUSIC_TYPE_LONG);



		// Ascending difficulty order puts the easiest item at slot 0, so button slots map to
		// difficulties in order.
		LiveTypeListShort.Sort((aa, bb) => aa.defficulty - bb.defficulty);
		LiveTypeListLong.Sort((aa, bb) => aa.defficulty - bb.defficulty);


		List<qualanex.entity.MusicItem> musicItemListSkip = eventTarget.musicItemList.FindAll(aa => aa.type == MusicItem.TYPE_RHYTHM);
		
		
		
		List <MusicItem> LiveTypeListShortSkip = musicItemListSkip.FindAll(aa => aa.musicType == MusicItem.MUSIC_TYPE_SHORT);
		List <MusicItem> LiveTypeListLongSkip = musicItemListSkip.FindAll(aa => aa.musicType == MusicItem.MUSIC_TYPE_LONG);
		
		
		
		LiveTypeListShortSkip.Sort((aa, bb) => aa.defficulty - bb.defficulty);
		LiveTypeListLongSkip.Sort((aa, bb) => aa.defficulty - bb.defficulty);


		m_musicItem_id_short = new int[(int)eBtnPreId.eNum];
		m_musicItem_id_long = new int[(int)eBtnPreId.eNum];


		int num;


		for (num = 0; num < LiveTypeListShort.Count; num++)
		{
			m_musicItem_id_short[num] = LiveTypeListShort[num].id;
			
			
		}


		for (num = 0; num < LiveTypeListShortSkip.Count; num++)
		{
			// Rhythm ids follow the live ids; for example, 3 short live items put the first short
			// rhythm item at index 3, matching the first rhythm button slot.
			int skip_px = LiveTypeListShort.Count + num;
			m_musicItem_id_short[skip_px] = LiveTypeListShortSkip[num].id;
			
		}


		
		for (num = 0; num < LiveTypeListLong.Count; num++)
		{
			m_musicItem_id_long[num] = LiveTypeListLong[num].id;
			
		}
		
		
		for (num = 0; num < LiveTypeListLongSkip.Count; num++)
		{
			int skip_px = LiveTypeListLong.Count + num;
			m_musicItem_id_long[skip_px] = LiveTypeListLongSkip[num].id;
			
		}
	}

	/// <summary>
	/// Sets each button's face sprite from its position in its group: live slots 0 to 2 use sprites
	/// 0 to 2, and rhythm slots 3 to 6 use sprites 0 to 3.
	/// </summary>
	private void InitBtnInfoChange()
	{
		int num;

		for (num = (int)eBtnPreId.e3BtnBegin; num < (int)eBtnPreId.e3BtnEnd; num++)
		{
			int px_num = num;
			m_btn_sp_change[num].m_sprite_change_list[0].SetSprite(px_num);
		}

		for (num = (int)eBtnPreId.e4BtnBegine; num < (int)eBtnPreId.e4BtnEnd; num++)
		{
			int px_num = num - (int)eBtnPreId.e4BtnBegine;
			m_btn_sp_change[num].m_sprite_change_list[0].SetSprite(px_num);
		}
	}

	/// <summary>
	/// Picks the panel from the current mode's button count: counts 1 and 3 use the three-button
	/// panel, and 2 and 4 use the four-button panel. It opens that panel, then opens and places the
	/// buttons.
	/// </summary>
	private void GuiOpen(bool modeBtn)
	{
		// Only the first open shows the mode panel, and then only when both modes are offered; the
		// mode also starts at live there.
		if (modeBtn && m_mode_game_type_num > 1)
		{
			m_in_out[(int)eGuiIn.eModeBtn].Open();

			m_mode_btn.Open();

			m_mode_game_type = (int)eGameModeType.eLive;
		}

		int btn_num = 0;
		if (m_mode_game_type == (int)eGameModeType.eLive)
		{
			btn_num = m_btn_num_live;
		}
		else
		{
			btn_num = m_btn_num_rythym;
		}


		switch (btn_num)
		{
			case 1:
				m_play_gui_idx = (int)eGuiIn.eBtn3ver;
				break;

			case 2:
				m_play_gui_idx = (int)eGuiIn.eBtn4ver;
				break;

			case 3:
				m_play_gui_idx = (int)eGuiIn.eBtn3ver;
				break;

			case 4:
				m_play_gui_idx = (int)eGuiIn.eBtn4ver;
				break;

			default:
				Debug.Log("num error" + btn_num);
				break;
		}

		// For a count outside 1 to 4, m_play_gui_idx keeps its previous value.
		m_in_out[m_play_gui_idx].Open();

		if (m_mode_game_type == (int)eGameModeType.eLive)
		{
			BtnOpenCalc((int)eBtnPreId.e3BtnBegin, (int)eBtnPreId.e3BtnEnd, btn_num);
		}
		else
		{
			BtnOpenCalc((int)eBtnPreId.e4BtnBegine, (int)eBtnPreId.e4BtnEnd, btn_num);
		}
	}

	/// <summary>
	/// Opens every button in the slot range whose m_btnInfo value is between 0 and 6. It then
	/// reparents those buttons to anchors chosen by btnNum and zeroes their local position so that
	/// each one sits on its anchor.
	/// </summary>
	private void BtnOpenCalc(int begineNo, int endNo, int btnNum)
	{
		int px_num;
		int set_num;
		int num;
		for (num = begineNo; num < endNo; num++)
		{
			px_num = m_btnInfo[num];

			if (px_num >= 0 && px_num < (int)eBtnPreId.eNum)
			{
				m_btn_gui[num].Open();
			}
		}

		switch (btnNum)
		{
			// A single button goes to the middle three-button anchor.
			case 1:

				for (num = begineNo; num < endNo; num++)
				{
					px_num = m_btnInfo[num];
					
					if (px_num >= 0 && px_num < (int)eBtnPreId.eNum)
					{
						m_btn_obj_tbl[num].transform.parent = m_btn_pre[(int)eBtnPreId.e3ver02].transform;
						m_btn_obj_tbl[num].transform.localPosition = Vector3.zero;
					}
				}
				break;
		
			// Two buttons fill anchors 4 and 5 in slot order.
			case 2:
				int[] parId_tbl_02 = new int[] {(int)eBtnPreId.e4ver05, (int)eBtnPreId.e4ver06};
				set_num = 0;

				for (num = begineNo; num < endNo; num++)
				{
					px_num = m_btnInfo[num];
					
					if (px_num >= 0 && px_num < (int)eBtnPreId.eNum)
					{
						m_btn_obj_tbl[num].transform.parent = m_btn_pre[parId_tbl_02[set_num]].transform;
						m_btn_obj_tbl[num].transform.localPosition = Vector3.zero;
						set_num++;
					}
				}
				break;

			case 3:
				int[] parId_tbl_03 = new int[] {(int)eBtnPreId.e3ver01, (int)eBtnPreId.e3ver02, (int)eBtnPreId.e3ver03};
				set_num = 0;
				
				for (num = begineNo; num < endNo; num++)
				{
					px_num = m_btnInfo[num];
					
					if (px_num >= 0 && px_num < (int)eBtnPreId.eNum)
					{
						m_btn_obj_tbl[num].transform.parent = m_btn_pre[parId_tbl_03[set_num]].transform;
						m_btn_obj_tbl[num].transform.localPosition = Vector3.zero;
						set_num++;
					}
				}
				break;

			// With four buttons, each one goes to the anchor with its own slot index.
			case 4:
				for (num = begineNo; num < endNo; num++)
				{
					px_num = m_btnInfo[num];
					
					if (px_num >= 0 && px_num < (int)eBtnPreId.eNum)
					{
						m_btn_obj_tbl[num].transform.parent = m_btn_pre[num].transform;
						m_btn_obj_tbl[num].transform.localPosition = Vector3.zero;
					}
				}
				break;

			default:
				Debug.Log("num error" + btnNum);
				break;
		}

	}

	/// <summary>
	/// Instantiates baseObj under preObj at local zero and returns the new object. The createObj
	/// argument passed in is not read; it is replaced by the instance.
	/// </summary>
	private GameObject ObjCreate(GameObject baseObj, GameObject createObj, GameObject preObj)
	{
		createObj = (GameObject)MonoBehaviour.Instantiate(baseObj);
		createObj.transform.parent = preObj.transform;
		createObj.transform.localPosition = Vector3.zero;
		
		return createObj;
	}


	/// <summary>
	/// Builds the file name from the current event page id padded to four digits, so id 12 gives
	/// bg_event_0012.png, then starts a local bundle load. m_tex_load_flg stops a second start
	/// while a load is pending.
	/// </summary>
	void LoadBgTexStart()
	{
		int evnetPageNo = 1;

		if (!m_tex_load_flg)
		{
			evnetPageNo = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
			
			string page = evnetPageNo.ToString("D4");
			
			
			string tag = C_EVENT_BG_TEX + page + ".png";
			
			if (tag != string.Empty)
			{	
	
				m_asset_loader.FileName = tag;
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
	/// Returns true while the load is still pending. It returns false once the texture is built
	/// into m_bg_sp, or straight away when the file does not exist, in which case m_bg_sp stays
	/// null.
	/// </summary>
	bool LoadBgTexLoading()
	{
		bool load_chk = true;

		if (m_asset_loader.ExistsFileFlg)
		{			
			if (m_asset_loader.GetLoadComp())
			{
				
				Texture2D tex = m_asset_loader.CreateTexture2D();
				// The sprite uses a 640 by 886 region from the texture's origin, a centre pivot
				// and 1 pixel per unit.
				m_bg_sp = Sprite.Create(tex, new Rect(0.0f, 0.0f, 640.0f, 886.0f), new Vector2(0.5f, 0.5f), 1.0f);


				m_tex_load_flg = false;

				load_chk = false;
			}
		}
		else
		{
			load_chk = false;
		}

		return load_chk;
	}

	void SetBG()
	{
		
		m_bg_render.sprite = m_bg_sp;
	}

	/// <summary>
	/// Returns true when the current page's event is missing from the list, or when its view end
	/// time is not after the local current time (Compare result of 0 or below).
	/// </summary>
	private bool IsEventEnd()
	{
		bool end_flg = false;

		// The same table entry used for the background file name also identifies the event, and it
		// is kept in m_eventId for InitDataSet.
		int eventId = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
		
		m_eventId = eventId;
		
		qualanex.entity.Event eventData = m_eventList.Find(aa => aa.id == eventId);
		
		
		if (eventData == null)
		{
			
			Debug.Log("eventData error!! : eventId " + m_eventId);
			
			return true;
		}
		
		m_eventType = eventData.type;
		
		// イベント終了チェック
		DateTime endDate = eventData.endViewDate;
		DateTime nowDate = System.DateTime.Now;
		int timeCheck = System.DateTime.Compare(endDate, nowDate);
		
		if (timeCheck <= 0)
		{
			end_flg = true;
		}

		return end_flg;
	}

	/// <summary>
	/// Shows a one-button dialog with the given text. In Calc, a YES on it is what ends this screen
	/// after an error.
	/// </summary>
	void ErrorDialogOpen(string val, int dialogType)
	{
		m_dialog_manager.SetDialogType(dialogType);
		m_dialog_manager.SetButtonType(1);
		m_dialog_manager.SetTitle(0);
		m_dialog_manager.SetButtonTex(0, 0);
		m_dialog_manager.SetTextCanvasParentFalse(true);
		m_dialog_manager.SetText(val);
		m_dialog_manager.Open();

		Vector3 vec = m_dialog_manager.transform.localPosition;
		// The z offset of 500 is set after Open on the dialog's local position.
		vec.z = 500f;

		m_dialog_manager.transform.localPosition = vec;
	}
	
	
	
	/// <summary>
	/// Applies the same enabled state to the mode button and all seven difficulty buttons.
	/// </summary>
	private void AllBtnEnable(bool enable)
	{
		m_mode_btn.SetBtnAdvancedEnabled(enable);

		for (int id = 0; id < m_btn_gui.Length; id++)
		{
			m_btn_gui[id].SetBtnAdvancedEnabled(enable);
		}
	}
}
