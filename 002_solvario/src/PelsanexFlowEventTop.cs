/*
 * Runs an event top screen as a set of per-frame state machines. While the screen animates in,
 * InAnimeStartCalc checks the event page table, loads a background texture bundle and requests the
 * event list. For some event types it also requests event detail, then sets the title, the buttons
 * and the next-reward display. Calc then polls the menu touch result, the dialog, the web view and
 * any pending challenge-accept response, and leaves by setting m_next_flow_no and m_out_wait_flg.
 * EventTblCheak must run before InitMissonCheck and the reward setup, because those read the
 * m_eventType, m_eventId and m_eventArrNo it picks; m_nextReward, once filled, is cycled on screen
 * by NextRewardAnimation.
 */
using qualanex.entity;
using qualanex.response.common;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using elreria;
using Event = qualanex.entity.Event;

/// <summary>
/// Event top screen built on PelsanexEventTopBase; its overrides advance m_mode through the eMode
/// values and fill the button, title and reward fields shared with the base.
/// </summary>
public class PelsanexFlowEventTop : PelsanexEventTopBase {
	// モードタブのスプライト番号 (eBtnMode01..08 are sprites 0..7)
	private enum eYmEventTopModetId {
		eBtnMode01Main						= 0,
		eBtnMode04Eventpoint				= 3,
		eBtnMode05KeyOfTasteScoreRanking	= 4,
		eBtnMode06CharacterPower			= 5,
		eBtnMode07ScoreRankingOf3million	= 6,
		eBtnMode08ScoreRanking				= 7,
	}
	// 画面の状態 (TortezaFlowBase.m_mode)
	private static class eMode {
		public const int eDuring	= MODE_IN_ANIME_WAIT;
		public const int eEnd		= MODE_IN_ANIME_END;
		public const int eOut		= MODE_OUT_ANIME_WAIT;
		public const int eOutEnd	= MODE_OUT_ANIME_END;
	}
	/// <summary>
	/// Number of start-button slots in m_misionBtn_tex that BtnDataChanger clears before refilling
	/// slots 0..2.
	/// </summary>
	private const int C_MISSON_BTN_MAXNUM = 3;
	/// <summary>
	/// Event type codes, compared with Event.type and m_eventType by every switch below.
	/// </summary>
	private const int C_EVENTID_TRIAL01 = 1;
	private const int C_EVENTID_TRIAL02 = 2;
	private const int C_EVENTID_BINGO = 10001;
	private const int C_EVENTID_BATTLE01 = 20001;
	private const int C_EVENTID_BATTLE02 = 20002;
	private const int C_EVENTID_SCROERANK = 30001;
	private const int C_EVENTID_SCROERANK02 = 30002;
	private const int C_EVENTID_SCROERANK03 = 30003;
	private const int C_EVENTID_DERASUGO = 40001;

	/// <summary>
	/// Prefix for the background bundle name; LoadBgTexStart appends the event id as four
	/// zero-padded digits and ".png", e.g. id 12 gives "bg_event_0012.png".
	/// </summary>
	private const string C_EVENT_BG_TEX = "bg_event_";

	private enum eSpriteTex01TypeId
	{
		eSpriteTex01Type01Search = 0,
		eSpriteTex01Type02Encount,
		eSpriteTex01Type03Battel,
		eSpriteTex01Type04End_Trial,
		eSpriteTex01Type05End_Battle,
		eSpriteTex01Type06ScoreRank,
		eSpriteTex01Type07End_ScoreRank,

		eSpriteTex01TypeNum
	};


	/// <summary>
	/// MissonTitleAnimation alternates between these two title tints, 0.3 s each.
	/// </summary>
	private Color titleColor01 = new Color(1.0f, 0.9764706f, 0.3333333f, 1.0f);
	private Color titleColor02 = new Color(1.0f, 0.1764706f, 0.2941176f, 1.0f);


	/// <summary>
	/// Panel opened at the eEnd connect step and closed in OutAnimeStartCalc; its open/close
	/// playing state decides when m_mode advances.
	/// </summary>
	public CguiBase m_in_out;

	/// <summary>
	/// Flow numbers parsed in Init from m_data_str_tbl; Calc indexes it with a menu hit number
	/// below eBtnTexIdNum.
	/// </summary>
	protected int[] m_next_tbl;

	/// <summary>
	/// Entry 0 of this list shows the title sprite chosen by DrawTitleText; m_spChangeColor_tbl
	/// tints that title, and every entry of m_fadeColor_tbl gets the next-reward fade colour.
	/// </summary>
	public TortezaSpriteChangeList m_spChange_list_tbl;
	public TortezaSpriteColorChange m_spChangeColor_tbl;
	public TortezaSpriteColorChange[] m_fadeColor_tbl;

	public GameObject m_top_data_obj;
	/// <summary>
	/// Switched to sprite 1 by TopObjCheak for the three score-ranking event types.
	/// </summary>
	public TortezaSpriteChange m_top_data_sp;


	/// <summary>
	/// Title sprite index last passed to DrawTitleText; Calc runs the blinking title only while it
	/// equals eMission.
	/// </summary>
	[System.NonSerialized]
	public int m_titleTexNo;
	/// <summary>
	/// Seconds into the current 0.6 s title blink period.
	/// </summary>
	private float m_colorTimer;

	/// <summary>
	/// Lookup used by DrawNextReward02 to turn a reward id into a sprite when the icon type is -1.
	/// </summary>
	private TortezaCardList m_tList;

	/// <summary>
	/// Steps of InAnimeStartCalc, one handled per call. The normal order is eEventTblCheck,
	/// eLoadBgTex_Start, eLoadBgTex_Check, eEventResponseStart, eEventResponse, eConnectEventList,
	/// eUserResWait, then eOtherEventRes only when a detail request was sent, then eEnd. A missing
	/// page table leads to eEventTblCheckErr, and failed or incomplete responses lead to eError.
	/// </summary>
	private enum eConnectStat
	{
		eEventTblCheck = 0,
		eEventTblCheckErr,
		eLoadBgTex_Start,
		eLoadBgTex_Check,
		eEventResponseStart,
		eEventResponse,
		eConnectEventList,
		eUserResWait,
		eOtherEventRes,
		eError,
		eSuccess,
		eEnd
	};

	/// <summary>
	/// Which challenge-accept response Calc is waiting for; while it is not none, Calc handles
	/// nothing else that frame.
	/// </summary>
	private enum eEventResStat
	{
		none = 0,
		eAccTrueWait,
		eAccFalseWait,
	};

	/// <summary>
	/// Sub-state of Calc for the confirmation dialog and the web view; eStay means the screen is
	/// idle and accepts input.
	/// </summary>
	private enum eModeStat
	{
		eInit = 0,
		eStay,
		eDialogOpen,
		eDialogStay,
		eDialogClose,
		eWebOpen,
		eWebStay,
		eWebClose
	};

	private eConnectStat m_connect_stat;
	private eModeStat m_mode_stat;
	private eEventResStat m_event_stat;

	/// <summary>
	/// User's current point-item quantity, stored by InitSetRewardData and read later by
	/// InitSetRewardData03.
	/// </summary>
	private int m_marathonRank_now_point;

	/// <summary>
	/// Score-ranking state filled by InitSetRewardData02 and ScoreRankMissionDataCheak;
	/// m_scoreRank_rank_jump stays 0 until a matching music item is found, and RuleButtonHit picks
	/// flow 176 or 177 from it.
	/// </summary>
	private Mission m_scoreRank_misson;
	private int m_scoreRank_music_item_id;
	private int m_scoreRank_misson_id;
	private int m_scoreRank_my_rank;
	private long m_scoreRank_my_score;
	private int m_scoreRank_rank_jump;

	/// <summary>
	/// Seconds spent in the current eFadeStat phase of NextRewardAnimation.
	/// </summary>
	private float m_fadeTimer;


	/// <summary>
	/// One displayable next reward, built by InitRewardInfoSet. For non-card rewards, rea and color
	/// keep whatever m_tmpInfo last held; DrawNextReward02 reads them only for the card frame type.
	/// </summary>
	struct sNextRewardInfo{
		public int id;
		public int iconType;
		public string name;
		public int num;
		public int rea;
		public int color;
	}

	/// <summary>
	/// Set when the user's points already reach the last threshold; it then blocks the reward fade
	/// in Calc and the next-reward setup in TopObjCheak.
	/// </summary>
	private bool m_point_item_max_flg;

	/// <summary>
	/// m_fade_rewardNo is the m_nextReward index on screen; m_fade_rewardNum is the list count
	/// stored by IsInitCheckFadeStat and used for wrapping; m_fadeStat holds an eFadeStat value as
	/// int.
	/// </summary>
	private int m_fade_rewardNo;
	private int m_fade_rewardNum = 1;
	private int m_fadeStat;
	private Color m_fadeColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f );

	/// <summary>
	/// Fade cycle in NextRewardAnimation: Stay for 2 s, Out over 0.5 s, OutEnd switches to the next
	/// reward, In over 0.5 s, InEnd returns to Stay. Non stops the cycle.
	/// </summary>
	private enum eFadeStat
	{
		eFadeStat_Non = 0,
		eFadeStat_Stay,
		eFadeStat_Out,
		eFadeStat_OutEnd,
		eFadeStat_In,
		eFadeStat_InEnd,
		eFadeStat_Num
	};

	/// <summary>
	/// Rewards shown in the next-reward area, appended by InitSetRewardData or InitSetRewardData02;
	/// m_tmpInfo is the scratch value copied into each entry.
	/// </summary>
	private List<sNextRewardInfo> m_nextReward ;
	private sNextRewardInfo m_tmpInfo;

	public PelsanexFlowEventTop()
	{

	}

	/// <summary>
	/// Prepares the screen. Entry 2 of m_data_str_tbl holds a count, and that many flow numbers
	/// follow from entry 3. For example, entries "3","11","14","161" at positions 2..5 give
	/// m_next_tbl = {11, 14, 161}; with a count of 0 or less, m_next_tbl is left unassigned. It
	/// then resets every state machine and clears the shared menu flags that this screen sets
	/// later.
	/// </summary>
	public override void Init()
	{
		base.Init();
		int loop;
		// int.Parse throws on text that is not an integer, so a malformed entry fails Init.
		int data_num = int.Parse( m_data_str_tbl[ 2 ] );
		if( data_num > 0 )
		{
			m_next_tbl = new int[ data_num ];
			for( loop = 0; loop < data_num; loop++ )
			{
				int data_pos = 3 + loop;
				m_next_tbl[ loop ] = int.Parse( m_data_str_tbl[ data_pos ] );
			}
		}

		m_connect_stat = eConnectStat.eEventTblCheck;
		m_mode_stat = eModeStat.eInit;

		m_event_stat = eEventResStat.none;

		m_tex_load_flg = false;
		m_bg_sp = null;

		m_eventtble_non = false;
		m_eventEnd = false;

		// Gives the dialog the audio manager and clip table.
		m_dialog_manager.SetAudioManager( m_audio_manager );
		m_dialog_manager.SetAudioClipTbl( m_audio_clip_tbl );

		// CheckWebJump writes JumpId only for some web return values, so it starts from 0.
		TortezaMenuData.JumpId = 0;

		m_nextReward = new List<sNextRewardInfo>();

		m_tList = TortezaCardListAsset.GetCongnomenList();

		// Overrides the field initializer of 1; IsInitCheckFadeStat sets the real count once
		// rewards are known.
		m_fade_rewardNo = 0;
		m_fade_rewardNum = 0;

		// TopObjCheak replaces this start value after the reward list is built.
		m_fadeStat = (int)eFadeStat.eFadeStat_Stay;
		m_fadeColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f );

		// Lets the eEnd and error steps of InAnimeStartCalc start the wipe-out while the wipe is
		// still in its in animation.
		m_wipe_auto_cancel_flg = true;

		m_scoreRank_my_score = 0;
		m_scoreRank_my_rank = 0;
		m_scoreRank_misson_id = 0;
		m_scoreRank_rank_jump = 0;

		m_point_item_max_flg = false;

		// Resets ranking flags that InitSetRewardData02, InitSetRewardData03 and RuleButtonHit set
		// later, so none carry over from an earlier visit.
		TortezaMenuData.EventScoreRankingLiveFlg = false;
		TortezaMenuData.DirectRankingFlg = 0;

		TortezaMenuData.SetSelectParam( TortezaMenuData.eSelectFlowParam.Login_EventPointRanking , 0 );
		TortezaMenuData.InterimRankFlg = false;

	}

	/// <summary>
	/// Advances m_connect_stat by one step per call. A negative GetResponseResult means a request
	/// is still running, so that step returns and is retried on the next call. Each final branch
	/// sets m_mode to eDuring, which hands control to InAnimeWaitCalc.
	/// </summary>
	protected override void InAnimeStartCalc()
	{
		if( m_connect_stat == eConnectStat.eEventTblCheck )
		{
			// A null or empty page table marks the screen as dialog-only, and the
			// eEventTblCheckErr branch then shows text 1.
			if( TortezaMenuData.EventPageTbl == null )
			{
				m_eventtble_non = true;
			}
			else if( TortezaMenuData.EventPageTbl.Length <= 0 )
			{
				m_eventtble_non = true;
			}

			m_connect_stat = eConnectStat.eLoadBgTex_Start;
			if( m_eventtble_non == true )
			{
				m_connect_stat = eConnectStat.eEventTblCheckErr;
			}
		}
		else if( m_connect_stat == eConnectStat.eLoadBgTex_Start )
		{
			LoadBgTexStart();
			m_connect_stat = eConnectStat.eLoadBgTex_Check;
		}
		else if( m_connect_stat == eConnectStat.eLoadBgTex_Check )
		{
			// LoadBgTexLoading returns false once the sprite is built, or at once when the bundle
			// file does not exist; m_bg_sp then stays null from Init.
			if( LoadBgTexLoading() == false )
			{
				SetBG();
				m_connect_stat = eConnectStat.eEventResponseStart;
			}
		}
		else if( m_connect_stat == eConnectStat.eEventResponseStart )
		{
			m_connect.EventListResponse();
			m_connect_stat = eConnectStat.eEventResponse;
		}
		else if( m_connect_stat == eConnectStat.eEventResponse )
		{
			// The request runs asynchronously; a negative value means no result yet.
			if( m_connect.GetResponseResult() < 0 )
			{
				return;
			}

			if( m_connect.GetResponseResult() == (int)PelsanexCommect.eCommectResult.eErr )
			{
				Debug.Log( "Commect Error !" );
				m_connect_stat = eConnectStat.eError;
				return;
			}
			m_connect_stat = eConnectStat.eConnectEventList;

		}
		else if( m_connect_stat == eConnectStat.eConnectEventList )
		{
			// Reads the response that EventListResponse filled in; an empty list is treated like a
			// connection error.
			List<Event> work_res = TortezaMenuData.GetEventListResponse().eventList;
			if( work_res == null || work_res.Count <= 0 )
			{
				Debug.Log( "Commect Error !" );
				m_connect_stat = eConnectStat.eError;
				return;
			}
			m_eventList = work_res;
			m_connect_stat = eConnectStat.eUserResWait;

		}
		else if( m_connect_stat == eConnectStat.eUserResWait )
		{
			// EventTblCheak picks m_eventType and m_eventArrNo first, because InitMissonCheck and
			// the reward setup index m_eventList with them.
			EventTblCheak();
			InitMissonCheck();

			// IsCheckResponse returns true when it has sent a detail request; for TRIAL02 it also
			// runs InitSetRewardData itself, so here it runs only for types that send no request.
			if( IsCheckResponse() == false )
			{
				InitSetRewardData();

				m_connect_stat = eConnectStat.eEnd;
			}
			else
			{
				m_connect_stat = eConnectStat.eOtherEventRes;
			}
		}
		else if( m_connect_stat == eConnectStat.eOtherEventRes )
		{
			if( m_connect.GetResponseResult() < 0 )
			{
				return;
			}

			if( m_connect.GetResponseResult() == (int)PelsanexCommect.eCommectResult.eErr )
			{
				Debug.Log( "Commect Error !" );
				m_connect_stat = eConnectStat.eError;
				return;
			}


			// A true result means the detail data lacked the expected area or mission and is
			// handled as an error.
			if( IsCheackOtherEventData() == false )
			{
				m_connect_stat = eConnectStat.eEnd;
			}
			else
			{
				Debug.Log("Commect Error !");
				m_connect_stat = eConnectStat.eError;
			}
		}
		else if( m_connect_stat == eConnectStat.eEnd )
		{
			// Wipe-out is started only while the wipe manager reports the in animation.
			if( m_wipe_auto_cancel_flg == true )
			{
				if( m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim )
				{
					m_wipe_manager.WipeOutPlay();
				}
			}

			m_in_out.Open();
			// m_eventEnd, set by InitMissonCheck, limits an ended event to its rule buttons.
			if( m_eventEnd == false )
			{
				AllButtonOpen();
			}
			else
			{
				RuleButtonOpen();
			}
			// Runs after the reward lists are filled, since it decides the fade mode from
			// m_nextReward.Count.
			TopObjCheak();

			m_mode = eMode.eDuring;

		}
		else if( m_connect_stat == eConnectStat.eError )
		{
			if( m_wipe_auto_cancel_flg == true )
			{
				if( m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim )
				{
					m_wipe_manager.WipeOutPlay();
				}
			}

			// One-button error dialog with text 0; setting m_eventtble_non below makes
			// InAnimeWaitCalc, Calc and the out animation treat the screen as dialog-only.
			m_dialog_manager.SetDialogType( 0 );
			m_dialog_manager.SetButtonType( 1 );
			m_dialog_manager.SetTitle( 0 );
			m_dialog_manager.SetButtonTex( 0 , 0 );
			m_dialog_manager.SetTextCanvasParentFalse( true );
			m_dialog_manager.SetText( PelsanexTextTable.GetText( 0 ) );
			m_dialog_manager.Open();

			Vector3 work_z_pos = m_dialog_manager.transform.localPosition;
			work_z_pos.z = 500.0f;
			m_dialog_manager.transform.localPosition = work_z_pos;

			m_eventtble_non = true;

			m_mode = eMode.eDuring;
		}
		else if( m_connect_stat == eConnectStat.eEventTblCheckErr )
		{
			if( m_wipe_auto_cancel_flg == true )
			{
				if( m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim )
				{
					m_wipe_manager.WipeOutPlay();
				}
			}

			// Same dialog as the eError branch but with text 1; m_eventtble_non is already true
			// here.
			m_dialog_manager.SetDialogType( 0 );
			m_dialog_manager.SetButtonType( 1 );
			m_dialog_manager.SetTitle( 0 );
			m_dialog_manager.SetButtonTex( 0 , 0 );
			m_dialog_manager.SetTextCanvasParentFalse( true );
			m_dialog_manager.SetText( PelsanexTextTable.GetText( 1 ) );
			m_dialog_manager.Open();

			Vector3 work_z_pos = m_dialog_manager.transform.localPosition;
			work_z_pos.z = 500.0f;
			m_dialog_manager.transform.localPosition = work_z_pos;

			m_mode = eMode.eDuring;
		}

	}

	/// <summary>
	/// In dialog-only mode it waits for m_dialog_manager.IsOpen() to return false; otherwise it
	/// waits for the panel's open animation, then sets eStay so Calc accepts input and the title
	/// blink can run.
	/// </summary>
	protected override void InAnimeWaitCalc()
	{
		if( m_eventtble_non == true )
		{
			if( m_dialog_manager.IsOpen() == false )
			{
				m_mode = eMode.eEnd;
			}
		}
		else
		{
			if( m_in_out.IsOpenPlaying() == false )
			{
				m_mode_stat = eModeStat.eStay;

				m_mode = eMode.eEnd;
			}
		}
	}
	/// <summary>
	/// Closes whichever UI was opened (the dialog, or the panel plus its full or rule-only buttons)
	/// and starts the wipe-in. When EventEndCheak reports an ended or missing event, flow 10
	/// replaces any destination chosen by a button.
	/// </summary>
	protected override void OutAnimeStartCalc()
	{
		if( m_eventtble_non == true )
		{
			TortezaMenuData.EventScoreRankingLiveFlg = false;
			m_dialog_manager.Close();
		}
		else
		{
			m_in_out.Close();

			if( m_eventEnd == false )
			{
				AllButtonClose();
			}
			else
			{
				RuleButtonClose();
			}
		}

		if( EventEndCheak() == true )
		{
			m_next_flow_no = 10;
		}

		m_wipe_manager.SetWipeInEnable( true );
		m_wipe_manager.WipeInPlay();

		m_mode = eMode.eOut;

		TitleClose();

	}

	/// <summary>
	/// Moves to eOutEnd once the dialog's IsClose() or the panel's close animation stops playing.
	/// </summary>
	protected override void OutAnimeWaitCalc()
	{
		if( m_eventtble_non == true )
		{
			if( m_dialog_manager.IsClose() == false )
			{
				m_mode = eMode.eOutEnd;
			}
		}
		else
		{
			if( m_in_out.IsClosePlaying() == false )
			{
				m_mode = eMode.eOutEnd;
			}
		}
	}

	/// <summary>
	/// Per-frame input handling, in this order: touch check, dialog-only exit, pending accept
	/// response, menu hits, dialog and web-view sub-states, title blink, reward fade.
	/// </summary>
	protected override void Calc()
	{
		int hit_check;
		bool next_flow_chk = false;

		hit_check = HitCheck();

		if( m_eventtble_non == true )
		{
			// In dialog-only mode only a touch result of 0 matters; it plays the OK sound and
			// leaves for flow 10.
			if( m_dialog_manager.GetTouchResult() == 0 )
			{
				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );

				m_next_flow_no = 10;
				m_out_wait_flg = true;

			}
			return;
		}

		// While a challenge-accept request is pending, everything below waits. On any result the
		// wait ends; on error nothing else changes.
		if( m_event_stat != eEventResStat.none )
		{
			int work_res = m_connect.GetResponseResult();

			switch( m_event_stat )
			{
				case eEventResStat.eAccTrueWait:
					{
						if( work_res < 0 )
						{
						}
						else
						{
							if( work_res == (int)PelsanexCommect.eCommectResult.eErr )
							{
							}
							else
							{
								// A successful accept-true request leaves for flow 172.
								m_next_flow_no = 172;
								m_out_wait_flg = true;
							}

							m_event_stat = eEventResStat.none;
						}
					}
					break;

				case eEventResStat.eAccFalseWait:
					{
						if( work_res < 0 )
						{
						}
						else
						{
							if( work_res == (int)PelsanexCommect.eCommectResult.eErr )
							{
							}
							else
							{
								// A successful accept-false request resets the title to sprite 0,
								// clears the blink tint to white and restores the non-mission
								// start buttons.
								DrawTitleText(0);
								m_spChangeColor_tbl.SetColor( Color.white );
								BtnDataChanger(false);
							}
							m_event_stat = eEventResStat.none;
						}
					}
					break;
			}
			return;
		}

		if( hit_check >= 0 )
		{
			// Hit numbers below eBtnTexIdNum index m_next_tbl, and an entry equal to this flow is
			// ignored. FLOW_BACK returns to the previous flow, and any other value is used
			// directly as a flow number. For example, hit 1 with m_next_tbl {11, 14, 161} leaves
			// for flow 14.
			if( hit_check >= 0 && hit_check < (int)eYmEventTopStartBtnTexId.eBtnTexIdNum )
			{
				if( m_next_tbl[ hit_check ] != m_this_flow_no )
				{
					m_next_flow_no = m_next_tbl[ hit_check ];
					next_flow_chk = true;
				}
			}
			else if( hit_check == TortezaFlowConst.FLOW_BACK )
			{
				m_next_flow_no = m_prev_flow_no;
				next_flow_chk = true;
			}
			else
			{
				m_next_flow_no = hit_check;
				next_flow_chk = true;
			}

			if( next_flow_chk == true )
			{
				TortezaMenuData.EventScoreRankingLiveFlg = false;
				m_out_wait_flg = true;
			}

		}

		// Confirmation dialog opened by StartButtonHit button 1: it waits until opening ends, then
		// handles button 0 or 1, then waits for the close before re-enabling the buttons.
		if( m_mode_stat == eModeStat.eDialogOpen )
		{
			if( m_dialog_manager.IsOpen() == false )
			{
				m_mode_stat = eModeStat.eDialogStay;
			}
		}
		else if( m_mode_stat == eModeStat.eDialogStay )
		{
			if( m_dialog_manager.GetTouchResult() == 0 )
			{
				// Button 0 sends the accept request with the bool parameter false; Calc then waits
				// in eAccFalseWait for the result.
				TortezaMenuData.SetBoolParam(false);

				m_connect.EventChallengeAcceptResponse();
				m_event_stat = eEventResStat.eAccFalseWait;
				m_dialog_manager.Close();
				m_mode_stat = eModeStat.eDialogClose;
			}
			else if( m_dialog_manager.GetTouchResult() == 1 )
			{
				m_dialog_manager.Close();
				m_mode_stat = eModeStat.eDialogClose;
			}
		}
		else if( m_mode_stat == eModeStat.eDialogClose )
		{
			if( m_dialog_manager.IsClose() == false )
			{
				AllButtonEnable( true );
				m_mode_stat = eModeStat.eStay;
			}
		}
		else if( m_mode_stat == eModeStat.eWebOpen )
		{
			// When the web view is no longer shown, buttons come back and CheckWebJump may choose
			// a destination from the page's return value.
			if( m_web_view_manager.GetView() == false )
			{
				AllButtonEnable( true );
				m_mode_stat = eModeStat.eStay;

				if( CheckWebJump() == true )
				{
					TortezaMenuData.EventScoreRankingLiveFlg = false;
					m_out_wait_flg = true;
				}

			}
		}
		else if( m_mode_stat == eModeStat.eWebStay )
		{

		}
		else if( m_mode_stat == eModeStat.eWebClose )
		{

		}

		// The blink runs only while idle on the mission title.
		if( m_titleTexNo == (int)PelsanexEventTopBase.eYmEventTopTitleId.eMission )
		{
			if( m_mode_stat == eModeStat.eStay )
			{
				MissonTitleAnimation();
			}
		}

		// The reward fade runs only with at least one reward, points below the final threshold,
		// and a fade state other than Non (TopObjCheak sets Non for a single reward).
		if( m_nextReward != null && m_nextReward.Count > 0 )
		{
			if( m_point_item_max_flg == false )
			{
				if( m_fadeStat != (int)eFadeStat.eFadeStat_Non )
				{
					NextRewardAnimation();
				}
			}
		}

	}
	/// <summary>
	/// Maps the web view's return value to a destination and returns whether one was chosen. Values
	/// 1 and 2 both go to flow 402 and differ only in CardGachaPageFlg. Values 1, 2, 4 and 5 copy
	/// GetEventVal into JumpId; for example, return 4 with event value 9 gives flow 462 and JumpId
	/// 9. Value 6 goes to flow 11 with LiveMode 0. Value 7 and unlisted values return false and
	/// leave m_next_flow_no untouched.
	/// </summary>
	public bool CheckWebJump(){
		bool ret = false;

		int jumpId = m_web_view_manager.GetReturnVal();

		switch( jumpId )
		{

		case 1:
			m_next_flow_no = 402;
			TortezaMenuData.CardGachaPageFlg = true;
            int request_res03 = m_web_view_manager.GetEventVal();
            TortezaMenuData.JumpId = request_res03;
			ret = true;
			break;
		case 2:
			m_next_flow_no = 402;
			TortezaMenuData.CardGachaPageFlg = false;
            request_res03 = m_web_view_manager.GetEventVal();
            TortezaMenuData.JumpId = request_res03;
			ret = true;
			break;
		case 3:
			m_next_flow_no = 14;
			ret = true;
			break;
		case 4:
			m_next_flow_no = 462;
            request_res03 = m_web_view_manager.GetEventVal();
            TortezaMenuData.JumpId = request_res03;
			ret = true;
			break;
		case 5:
                request_res03 = m_web_view_manager.GetEventVal(); 
            m_next_flow_no = 161;
            TortezaMenuData.JumpId = request_res03;
			ret = true;
			break;

		case 6:
			m_next_flow_no = 11;
			TortezaMenuData.LiveMode = 0;
			ret = true;
			break;

		case 7:
			break;

		}   
		return ret;
	}
	/// <summary>
	/// Rule buttons: 0 opens the event detail page in the web view, 1 opens a type-specific page,
	/// and 2 opens flow 169, or 170 for score-ranking types. The OK sound plays for every number,
	/// including 0.
	/// </summary>
	public override void RuleButtonHit( int no )
	{
		if( no == 0 )
		{
			Debug.Log( "Wab_Open" );

			// The empty base URL leaves the page path as "WebView/" plus the event's detailUrl;
			// Calc waits in eWebOpen until the view closes.
			m_web_view_manager.SetBaseURL(string.Empty);
			m_web_view_manager.SetURL( "WebView/" + m_eventList[ m_eventArrNo ].detailUrl );
			m_web_view_manager.SetButtonNum( 1, true );
			m_web_view_manager.SetText( 0, "閉じる" );

			m_web_view_manager.Open();
			AllButtonEnable( false );

			m_mode_stat = eModeStat.eWebOpen;
		}

		if( no == 1 )
		{
			if( m_eventType == C_EVENTID_BINGO || m_eventType == C_EVENTID_BATTLE02 )
			{
				m_next_flow_no = 166;
				m_out_wait_flg = true;
			}
			else if( m_eventType == C_EVENTID_TRIAL02 )
			{
				m_next_flow_no = 178;
				m_out_wait_flg = true;
			}
			else if( m_eventType == C_EVENTID_SCROERANK || m_eventType == C_EVENTID_SCROERANK02 || m_eventType == C_EVENTID_SCROERANK03 )
			{
				// m_scoreRank_rank_jump is 0 unless ScoreRankMissionDataCheak found exactly one
				// music item; the jump value is also passed on through DirectRankingFlg.
				if( m_scoreRank_rank_jump == 0 )
				{
					m_next_flow_no = 176;
					TortezaMenuData.SetSelectParam( TortezaMenuData.eSelectFlowParam.Login_EventPointRanking , 0 );
				}
				else
				{
					m_next_flow_no = 177;
					TortezaMenuData.SetSelectParam( TortezaMenuData.eSelectFlowParam.Login_EventPointRanking , 1 );
				}
				TortezaMenuData.DirectRankingFlg = m_scoreRank_rank_jump;
				m_out_wait_flg = true;
			}
			else if( m_eventType == C_EVENTID_TRIAL01 || m_eventType == C_EVENTID_BATTLE01 )
			{
				m_next_flow_no = 173;
				m_out_wait_flg = true;
			}
			else
			{
				m_next_flow_no = 169;
				if( m_eventType == C_EVENTID_SCROERANK || m_eventType == C_EVENTID_SCROERANK02 || m_eventType == C_EVENTID_SCROERANK03 )
				{
					m_next_flow_no = 170;
				}

				m_out_wait_flg = true;
			}
		}

		if( no == 2 )
		{

			m_next_flow_no = 169;
			if( m_eventType == C_EVENTID_SCROERANK || m_eventType == C_EVENTID_SCROERANK02 || m_eventType == C_EVENTID_SCROERANK03 )
			{
				m_next_flow_no = 170;
			}

			m_out_wait_flg = true;
		}

		m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );

	}

	/// <summary>
	/// On the mission title, button 0 sends the accept request with true and button 1 opens a
	/// two-button confirmation dialog (text 6). Otherwise most event types go to flow 11 with a
	/// LiveMode picked by the button. SCROERANK and SCROERANK02 ignore the number, since
	/// BtnDataChanger gives them only slot 2. BINGO and DERASUGO do not leave the screen.
	/// </summary>
	public override void StartButtonHit( int no )
	{

		if( m_titleTexNo == (int)PelsanexEventTopBase.eYmEventTopTitleId.eMission )
		{
			if( no == 0 )
			{
				TortezaMenuData.SetBoolParam(true);

				m_connect.EventChallengeAcceptResponse();

				// Calc polls the result in eAccTrueWait and leaves for flow 172 on success.
				m_event_stat = eEventResStat.eAccTrueWait;

			}
			else if( no == 1 )
			{
				m_dialog_manager.SetDialogType( 0 );
				m_dialog_manager.SetButtonType( 2 );
				m_dialog_manager.SetTitle( 0 );
				m_dialog_manager.SetButtonTex( 0 , 1 );
				m_dialog_manager.SetButtonTex( 1 , 2 );
				m_dialog_manager.SetTextCanvasParentFalse( true );
				m_dialog_manager.SetText( PelsanexTextTable.GetText( 6 ) );
				m_dialog_manager.Open();

				AllButtonEnable( false );

				m_mode_stat = eModeStat.eDialogOpen;
			}
		}
		else
		{

			switch( m_eventType )
			{
				case C_EVENTID_TRIAL01:
				case C_EVENTID_TRIAL02:
					{
						if( no == 0 )
						{
							m_next_flow_no = 11;
							TortezaMenuData.LiveMode = 0;

							m_out_wait_flg = true;
						}
						else if( no == 1 )
						{
							m_next_flow_no = 11;
							TortezaMenuData.LiveMode = 1;

							m_out_wait_flg = true;
						}
					}
					break;

				case C_EVENTID_BINGO:
					{
						Debug.Log("Event Types Bingo");
					}
					break;

				case C_EVENTID_BATTLE01:
				case C_EVENTID_BATTLE02:
					{
						if( no == 0 )
						{
							m_next_flow_no = 11;
							TortezaMenuData.LiveMode = 0;

							m_out_wait_flg = true;
						}
						else if( no == 1 )
						{
							m_next_flow_no = 11;
							TortezaMenuData.LiveMode = 1;

							m_out_wait_flg = true;
						}
					}
					break;

				case C_EVENTID_SCROERANK:
				case C_EVENTID_SCROERANK02:
					{
						m_next_flow_no = 11;
						TortezaMenuData.LiveMode = 1;

						m_out_wait_flg = true;

					}
					break;

				case C_EVENTID_SCROERANK03:
					{
						if( no == 0 )
						{
							m_next_flow_no = 11;
							TortezaMenuData.LiveMode = 1;

							m_out_wait_flg = true;

						}
						else if( no == 1 )
						{

							m_next_flow_no = 11;
							TortezaMenuData.LiveMode = 1;

							m_out_wait_flg = true;

						}

					}
					break;

				case C_EVENTID_DERASUGO:
					{
						if( no == 0 )
						{
						}
						else if( no == 1 )
						{
						}

					}
					break;
				default:
					Debug.Log("Event Types Error");
					break;
			}
		}

		m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );

	}

	/// <summary>
	/// Ignores no and acts on m_tab_btn_sp_no, which ModeButtonSpChange set. The main tab goes to
	/// flow 11 with LiveMode 0 and resets EventPageNo to 0. The other tabs go to their flow and
	/// store m_next_eventTbl_no as the page to open. A tab value none of the branches match sets no
	/// flow but still updates EventPageNo.
	/// </summary>
	public override void ModeButtonHit( int no )
	{
		bool work_set_eventPage = true;

		if( m_tab_btn_sp_no == (int)eYmEventTopModetId.eBtnMode01Main )
		{
			m_next_flow_no = 11;
			TortezaMenuData.LiveMode = 0;

			m_out_wait_flg = true;

			work_set_eventPage = false;
		}
		else if( m_tab_btn_sp_no == (int)eYmEventTopModetId.eBtnMode04Eventpoint )
		{
			m_next_flow_no = 161;
			m_out_wait_flg = true;
		}
		else if( m_tab_btn_sp_no == (int)eYmEventTopModetId.eBtnMode06CharacterPower )
		{
			m_next_flow_no = 163;
			m_out_wait_flg = true;
		}
		else if( m_tab_btn_sp_no == (int)eYmEventTopModetId.eBtnMode07ScoreRankingOf3million )
		{
			m_next_flow_no = 164;
			m_out_wait_flg = true;
		}
		else if( m_tab_btn_sp_no == (int)eYmEventTopModetId.eBtnMode08ScoreRanking )
		{
			m_next_flow_no = 165;
			m_out_wait_flg = true;
		}
		else if( m_tab_btn_sp_no == (int)eYmEventTopModetId.eBtnMode05KeyOfTasteScoreRanking )
		{
			m_next_flow_no = 162;
			m_out_wait_flg = true;
		}

		if( work_set_eventPage == true )
		{
			TortezaMenuData.EventPageNo = m_next_eventTbl_no;
		}
		else
		{
			TortezaMenuData.EventPageNo = 0;
		}

		TortezaMenuData.EventScoreRankingLiveFlg = false;

		m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
	}

	/// <summary>
	/// Sets the mode tab for the page after EventPageNo, with no wrap-around. With one page, or
	/// when the current page is the last, it returns and keeps the previous tab and
	/// m_next_eventTbl_no. For example, with 3 pages on page 1, page 2 is checked, and a BATTLE01
	/// event there gives tab sprite 5. Score-ranking and unknown types keep tab 0, the main tab.
	/// </summary>
	public override void ModeButtonSpChange()
	{
		int work_next_no = TortezaMenuData.EventPageNo;
		int max_eventNum = TortezaMenuData.EventPageTbl.Length;

		int tab_sp_no = 0;

		if( max_eventNum <= 1 )
		{
			return;
		}

		work_next_no++;

		if( work_next_no >= max_eventNum )
		{
			return;
		}

		int nextId = TortezaMenuData.EventPageTbl[ work_next_no ];
		// Only pages whose event is in the received list get a tab; a missing id logs and leaves
		// the tab unchanged.
		Event eventChk = m_eventList.Find( aa => aa.id == nextId );
		if( eventChk == null )
		{
			Debug.Log("No Event !!");
			return;
		}
		int eventType = eventChk.type;

		m_next_eventTbl_no = work_next_no;
		switch( eventType )
		{
			case C_EVENTID_TRIAL01:
			case C_EVENTID_TRIAL02:
				{
					tab_sp_no = (int)eYmEventTopModetId.eBtnMode04Eventpoint;
				}
				break;

			case C_EVENTID_BINGO:
				{
					tab_sp_no = (int)eYmEventTopModetId.eBtnMode05KeyOfTasteScoreRanking;
				}
				break;

			case C_EVENTID_BATTLE01:
			case C_EVENTID_BATTLE02:
				{
					tab_sp_no = (int)eYmEventTopModetId.eBtnMode06CharacterPower;
				}
				break;

			case C_EVENTID_SCROERANK:
			case C_EVENTID_SCROERANK02:
			case C_EVENTID_SCROERANK03:
				{
					Debug.Log("Event Types Score");
				}
				break;

			case C_EVENTID_DERASUGO:
				{
					tab_sp_no = (int)eYmEventTopModetId.eBtnMode08ScoreRanking;
				}
				break;
			default:
				Debug.Log("Event Types Error");
				break;
		}
		m_tab_btn_sp_no = tab_sp_no;
		m_mode_btn_sp.SetSprite( tab_sp_no );
	}

	/// <summary>
	/// Returns m_main_menu.GetTouchResult(), where a negative value means no touch; the loop first
	/// polls GetHitNo on the first seven m_main_btn_scr entries.
	/// </summary>
	private int HitCheck()
	{
		int check_no = -1;
		int loop;
		int loop_max = 7;

		for( loop = 0; loop < loop_max; loop++ )
		{
			int hit_no = m_main_btn_scr[ loop ].GetHitNo();
			if( hit_no >= 0 )
			{
				check_no = hit_no;
				break;
			}
		}

		check_no = m_main_menu.GetTouchResult();		

		return check_no;
	}

	/// <summary>
	/// Records the title number and shows the matching sprite from entry 0 of the sprite list.
	/// </summary>
	private void DrawTitleText( int titleNo )
	{
		m_titleTexNo = titleNo;
		m_spChange_list_tbl.m_sprite_change_list[0].SetSprite( m_titleTexNo );
	}

	/// <summary>
	/// The timer grows by the frame time and restarts once past 0.6 s; up to 0.3 s shows
	/// titleColor01, after that titleColor02. For example, at 0.45 s the title shows titleColor02.
	/// </summary>
	private void MissonTitleAnimation()
	{
		float interval = 0.6f;
		float timing = 0.3f;

		float work_t = Time.deltaTime;
		m_colorTimer += work_t;

		if( m_colorTimer > interval )
		{
			m_colorTimer = 0.0f;
		}

		if( m_colorTimer <= timing )
		{
			m_spChangeColor_tbl.SetColor( titleColor01 );
		}
		else
		{
			m_spChangeColor_tbl.SetColor( titleColor02 );
		}
	}

	/// <summary>
	/// Clears the three start-button slots and refills them by event type. misson selects
	/// try/retire buttons instead of the live buttons, and only the trial types look at it. With
	/// both, it also refreshes the mode tab and the three rule-button textures.
	/// </summary>
	private void BtnDataChanger( bool misson , bool both = false )
	{
		int loop;
		
		for( loop = 0; loop < C_MISSON_BTN_MAXNUM; loop++ )
		{
			m_misionBtn_tex[ loop ] = eYmEventTopStartBtnTexId.eBtnTexIdNon;
		}

		switch( m_eventType )
		{
			case C_EVENTID_TRIAL01:
			case C_EVENTID_TRIAL02:
				{
					if( misson == true )
					{
						m_misionBtn_tex[ 0 ] = eYmEventTopStartBtnTexId.eBtnTex03Try;
						m_misionBtn_tex[ 1 ] = eYmEventTopStartBtnTexId.eBtnTex04Retired;
					}
					else
					{
						m_misionBtn_tex[ 0 ] = eYmEventTopStartBtnTexId.eBtnTex01ZenkokuLive;
						m_misionBtn_tex[ 1 ] = eYmEventTopStartBtnTexId.eBtnTex02LiveExprience;
					}
				}
				break;

			case C_EVENTID_BINGO:
				{
					Debug.Log("Event Types Bingo");
				}
				break;

			case C_EVENTID_BATTLE01:
			case C_EVENTID_BATTLE02:
				{

					m_misionBtn_tex[ 0 ] = eYmEventTopStartBtnTexId.eBtnTex01ZenkokuLive;
					m_misionBtn_tex[ 1 ] = eYmEventTopStartBtnTexId.eBtnTex02LiveExprience;

				}
				break;

			case C_EVENTID_SCROERANK:
				{
					m_misionBtn_tex[ 2 ] = eYmEventTopStartBtnTexId.eBtnTex05RhythmGame;
				}
				break;
			case C_EVENTID_SCROERANK02:
				{
					m_misionBtn_tex[ 2 ] = eYmEventTopStartBtnTexId.eBtnTex06LiveGame;
				}
				break;
			case C_EVENTID_SCROERANK03:
				{
					m_misionBtn_tex[ 0 ] = eYmEventTopStartBtnTexId.eBtnTex05RhythmGame;
					m_misionBtn_tex[ 1 ] = eYmEventTopStartBtnTexId.eBtnTex06LiveGame;

				}
				break;

			case C_EVENTID_DERASUGO:
				{
					m_misionBtn_tex[ 0 ] = eYmEventTopStartBtnTexId.eBtnTex05RhythmGame;
					m_misionBtn_tex[ 1 ] = eYmEventTopStartBtnTexId.eBtnTex06LiveGame;

				}
				break;
			default:
				Debug.Log("Event Types Error");
				break;
		}

		// Pushes the slot textures to the button sprites; it must follow the slot assignments
		// above.
		MissionBtnSpChange();

		if( both == true )
		{

			ModeButtonSpChange();

			switch( m_eventType )
			{
				case C_EVENTID_TRIAL01:
					{
						m_ruleBtn_tex[ 0 ] = eYmEventTopRuleBtnTexId.eBtnTex01HowTo;
						m_ruleBtn_tex[ 1 ] = eYmEventTopRuleBtnTexId.eBtnTex04AllUserQuest;
						m_ruleBtn_tex[ 2 ] = eYmEventTopRuleBtnTexId.eBtnTex03Reward;

					}
					break;

				case C_EVENTID_TRIAL02:
					{
						m_ruleBtn_tex[ 0 ] = eYmEventTopRuleBtnTexId.eBtnTex01HowTo;
						m_ruleBtn_tex[ 1 ] = eYmEventTopRuleBtnTexId.eBtnTex02Ranking;
						m_ruleBtn_tex[ 2 ] = eYmEventTopRuleBtnTexId.eBtnTex03Reward;

					}
					break;

				case C_EVENTID_BINGO:
					{
						Debug.Log("Event Types Bingo");
						m_ruleBtn_tex[ 0 ] = eYmEventTopRuleBtnTexId.eBtnTex01HowTo;
						m_ruleBtn_tex[ 1 ] = eYmEventTopRuleBtnTexId.eBtnTex02Ranking;
						m_ruleBtn_tex[ 2 ] = eYmEventTopRuleBtnTexId.eBtnTex03Reward;

					}
					break;

				case C_EVENTID_BATTLE01:
					{
						m_ruleBtn_tex[ 0 ] = eYmEventTopRuleBtnTexId.eBtnTex01HowTo;
						m_ruleBtn_tex[ 1 ] = eYmEventTopRuleBtnTexId.eBtnTex04AllUserQuest;
						m_ruleBtn_tex[ 2 ] = eYmEventTopRuleBtnTexId.eBtnTex03Reward;

					}
					break;


				case C_EVENTID_BATTLE02:
					{
						m_ruleBtn_tex[ 0 ] = eYmEventTopRuleBtnTexId.eBtnTex01HowTo;
						m_ruleBtn_tex[ 1 ] = eYmEventTopRuleBtnTexId.eBtnTex02Ranking;
						m_ruleBtn_tex[ 2 ] = eYmEventTopRuleBtnTexId.eBtnTex03Reward;
					}
					break;

				case C_EVENTID_SCROERANK:
				case C_EVENTID_SCROERANK02:
				case C_EVENTID_SCROERANK03:
					{
						m_ruleBtn_tex[ 0 ] = eYmEventTopRuleBtnTexId.eBtnTex01HowTo;
						m_ruleBtn_tex[ 1 ] = eYmEventTopRuleBtnTexId.eBtnTex02Ranking;
						m_ruleBtn_tex[ 2 ] = eYmEventTopRuleBtnTexId.eBtnTex03Reward;
					}
					break;

				case C_EVENTID_DERASUGO:
					{
						m_ruleBtn_tex[ 0 ] = eYmEventTopRuleBtnTexId.eBtnTex01HowTo;
						m_ruleBtn_tex[ 1 ] = eYmEventTopRuleBtnTexId.eBtnIdNon;
						m_ruleBtn_tex[ 2 ] = eYmEventTopRuleBtnTexId.eBtnTex03Reward;
					}
					break;
				default:
					Debug.Log("Event Types Error");
					break;
			}
			RuleBtnSpChange();
		}
	}

	/// <summary>
	/// Finds the next point threshold above the user's quantity of the event point item and queues
	/// that threshold's first reward. The remaining amount goes to DrawNowPoint. Reaching the last
	/// threshold instead sets m_point_item_max_flg and shows no next reward.
	/// </summary>
	private void InitSetRewardData()
	{
		int loop;
		bool final_chk = false;

		int final_reward_chk = 0;
		int userQuanity = 0;
        int rewardIndexCount = 0;

		int currentPointItemId = m_eventList[ m_eventArrNo ].pointItemId;

		List<UserItem> itemlist = TortezaMenuData.UserItemList;
		List<EventItem> rewardlist = m_eventList[ m_eventArrNo ].eventItemList;

		if( rewardlist == null )
		{
			Debug.Log("No RewardList !!");
			rewardlist = new List<EventItem>();
		}

		// The quantity stays 0 when the user does not own the point item.
		for( loop = 0; loop < itemlist.Count; loop++)
		{
			if( itemlist[ loop ].itemId == currentPointItemId )
			{
				userQuanity = itemlist[ loop ].quantity;
				break;
			}
		}

		// Sorts the event's shared list in place; after both sorts it is ordered by itemQuantity
		// ascending, which the threshold walk below relies on.
		rewardlist.Sort( ( aa , bb ) => ( aa.id - bb.id) );
		rewardlist.Sort( ( aa , bb ) => ( aa.itemQuantity - bb.itemQuantity) );

		// Entries of other events and non-positive thresholds are skipped. For thresholds 100,
		// 300, 500: with 350 points, the 300 entry finds 350 below its next threshold, so
		// remaining = 150 and the 500 entry's reward is queued. With 50 points, the first entry
		// gives remaining = 50 and its own reward. With 600 points, the 500 entry is last, so
		// final_chk is set and remaining = 0.
		for( loop = 0; loop < rewardlist.Count; loop++)
		{
			if( rewardlist[ loop ].eventId != m_eventId )
			{
				continue;
			}

			if( rewardlist[ loop ].itemQuantity <= 0 )
			{
				continue;
			}

			// Index of the following threshold, clamped to the last entry; an entry of another
			// event also counts as no next threshold.
			rewardIndexCount = loop + 1;
			if( rewardIndexCount >= rewardlist.Count )
			{
				rewardIndexCount = rewardlist.Count - 1;
			}


			if( rewardlist[ rewardIndexCount ].eventId != m_eventId )
			{
				rewardIndexCount = loop;
			}

			if( rewardIndexCount == loop )
			{
				if( rewardlist[ loop ].itemQuantity <= userQuanity )
				{
					final_reward_chk = 0;
					final_chk = true;
					break;
				}
			}

			// The user has passed this threshold but not the next one, so the next one is the
			// target.
			if( userQuanity >= rewardlist[ loop ].itemQuantity )
			{
				if( userQuanity < rewardlist[ rewardIndexCount ].itemQuantity )
				{
					final_reward_chk = rewardlist[ rewardIndexCount ].itemQuantity;
					final_reward_chk -= userQuanity;

                    if ((rewardlist[rewardIndexCount].rewardList != null) && (rewardlist[rewardIndexCount].rewardList.Count > 0))
					{
                        m_tmpInfo = InitRewardInfoSet(m_tmpInfo, rewardlist[rewardIndexCount].rewardList[0]);
                        m_nextReward.Add(m_tmpInfo);
					}
					else
					{
						DrawNextReward( 0 , "該当報酬なし" , 0 , 0 , null );
					}
					break;
				}
			}
			else
			{
				// The user is below this threshold, the lowest one not yet passed, so it is the
				// target.
				final_reward_chk = rewardlist[ loop ].itemQuantity;
				final_reward_chk -= userQuanity;

				if( ( rewardlist[ loop ].rewardList != null ) && ( rewardlist[ loop ].rewardList.Count > 0 ) )
				{
					m_tmpInfo = InitRewardInfoSet( m_tmpInfo , rewardlist[ loop ].rewardList[ 0 ] );
					m_nextReward.Add( m_tmpInfo );
				}
				else
				{
					DrawNextReward( 0 , "該当報酬なし" , 0 , 0 , null );
                }
                break;
			}
		}

		// Shows the remaining amount and the current quantity.
		DrawNowPoint( final_reward_chk , userQuanity );

		m_point_item_max_flg = final_chk;

		if( final_chk == true )
		{
			SetNonNextReward();
		}

		m_marathonRank_now_point = userQuanity;
	}

	/// <summary>
	/// Starts the bundle load for the current page's event id, with the id zero-padded by "D4" (7
	/// gives "bg_event_0007.png"); m_tex_load_flg blocks a second start until LoadBgTexLoading
	/// clears it.
	/// </summary>
	private void LoadBgTexStart()
	{
		int param = 1;

		if( m_tex_load_flg == false )
		{
			param = TortezaMenuData.EventPageTbl[ TortezaMenuData.EventPageNo ];

			string work_title = param.ToString( "D4" );
			string fileName = C_EVENT_BG_TEX + work_title + ".png";

			if( fileName != string.Empty )
			{
				m_asset_loader.FileName = fileName;
				m_asset_loader.LocalLoadBundle(0);

				m_tex_load_flg = true;
			}
			else
			{
				Debug.Log( "no name" );
			}
		}
	}

	/// <summary>
	/// Returns true while the bundle is still loading. Once loading completes it builds a 640x886
	/// sprite, pivot centred at one pixel per unit, and returns false. It also returns false at
	/// once when the file does not exist.
	/// </summary>
	private bool LoadBgTexLoading()
	{
		bool ret = true;

		if( m_asset_loader.ExistsFileFlg == true )
		{
			if( m_asset_loader.GetLoadComp() == true )
			{
				Texture2D work_tex = m_asset_loader.CreateTexture2D();
				m_bg_sp = Sprite.Create( work_tex , new Rect( 0 , 0 , 640 , 886 ) , new Vector2( 0.5f , 0.5f ) , 1.0f );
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

	private void SetBG()
	{
		m_bg_render.sprite = m_bg_sp;
	}

	/// <summary>
	/// Sets the title and buttons from whether the event's end date is still after local
	/// DateTime.Now. Before the end, a trial the user has joined (UserEventId &gt; 0) gets title 1
	/// and the try/retire buttons. After the end, every type gets its ended title and m_eventEnd is
	/// set, so eEnd opens only the rule buttons.
	/// </summary>
	private void InitMissonCheck()
	{
		int time = 0;
		bool missonEnd = false;

		System.DateTime dtEnd = m_eventList[ m_eventArrNo ].endEventDate;
		System.DateTime dtFromNow = System.DateTime.Now;

		// Compare is positive when dtEnd is later than now.
		time = System.DateTime.Compare(  dtEnd , dtFromNow );

		if( time > 0 )
		{
			switch( m_eventType )
			{
				case C_EVENTID_TRIAL01:
				case C_EVENTID_TRIAL02:
					{
						if( TortezaMenuData.UserEventId <= 0 )
						{
							DrawTitleText(0);
						}
						else
						{
							DrawTitleText(1);
							missonEnd = true;
						}
					}
					break;

				case C_EVENTID_BINGO:
					{
						Debug.Log("Event Types Bingo");
					}
					break;

				case C_EVENTID_BATTLE01:
				case C_EVENTID_BATTLE02:
					{
						DrawTitleText(2);
					}
					break;

				case C_EVENTID_SCROERANK:
				case C_EVENTID_SCROERANK02:
				case C_EVENTID_SCROERANK03:
					{
						DrawTitleText(5);
					}
					break;

				case C_EVENTID_DERASUGO:
					{
						Debug.Log("Event Types Derasugo");
					}
					break;
				default:
					Debug.Log("Event Types Error");
					break;
			}

			// BtnCreate runs before BtnDataChanger, which writes textures for the buttons it
			// builds.
			BtnCreate();

			BtnDataChanger( missonEnd , true );
			
		}
		else
		{
			switch( m_eventType )
			{
				case C_EVENTID_TRIAL01:
				case C_EVENTID_TRIAL02:
					{
						DrawTitleText(3);
					}
					break;

				case C_EVENTID_BINGO:
					{
						Debug.Log("Event Types Bingo");
					}
					break;

				case C_EVENTID_BATTLE01:
				case C_EVENTID_BATTLE02:
					{
						DrawTitleText(4);
					}
					break;
				case C_EVENTID_SCROERANK:
				case C_EVENTID_SCROERANK02:
				case C_EVENTID_SCROERANK03:
					{
						DrawTitleText(6);
					}
					break;

				case C_EVENTID_DERASUGO:
					{
						Debug.Log("Event Types Derasugo");
					}
					break;
				default:
					Debug.Log("Event Types Error");
					break;
			}
			m_eventEnd = true;
			BtnCreate();

			BtnDataChanger( true , true );


		}
	}

	/// <summary>
	/// Runs only while m_eventId is 0: it takes the event id of the current page and finds its type
	/// and list index. If the id is not in m_eventList, m_eventType and m_eventArrNo keep their
	/// previous values.
	/// </summary>
	private void EventTblCheak()
	{
		if( m_eventId == 0 )
		{
			int loop;
			int work_event_id = TortezaMenuData.EventPageTbl[ TortezaMenuData.EventPageNo ];
			m_eventId = work_event_id;

			for( loop = 0; loop < m_eventList.Count; loop++ )
			{
				if( m_eventList[ loop ].id == work_event_id )
				{
					m_eventType = m_eventList[ loop ].type;
					m_eventArrNo = loop;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns true when there is no event list or page, or when the current event's end date is
	/// not after now; OutAnimeStartCalc then forces flow 10.
	/// </summary>
	private bool EventEndCheak()
	{
		bool ret = false;

		if( m_eventList == null )
		{
			return true;
		}

		if( TortezaMenuData.EventPageTbl.Length <= 0 )
		{
			return true;
		}

		System.DateTime dtEnd = m_eventList[ m_eventArrNo ].endEventDate;
		System.DateTime dtFromNow = System.DateTime.Now;

		int time = System.DateTime.Compare(  dtEnd , dtFromNow );

		if( time <= 0 )
		{
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// Sets up the top info area: score-ranking types switch its sprite. Unless points are at the
	/// last threshold, it picks the fade mode from the reward count. Two or more rewards cycle from
	/// the first, one reward is drawn still with Non, and with none nothing is drawn.
	/// </summary>
	private void TopObjCheak()
	{
		if( m_eventType == C_EVENTID_SCROERANK || m_eventType == C_EVENTID_SCROERANK02 || m_eventType == C_EVENTID_SCROERANK03 )
		{
			m_top_data_sp.SetSprite( 1 );
		}

		if( m_point_item_max_flg == true )
		{
			return;
		}

		int ini_check = IsInitCheckFadeStat();

		if( ini_check >= (int)eFadeStat.eFadeStat_Stay )
		{
			m_fadeStat = ( int )eFadeStat.eFadeStat_Stay;
			DrawNextReward02(0);
		}
		else
		{
			m_fadeStat = ( int )eFadeStat.eFadeStat_Non;
			if( ini_check >= 0 )
			{
				DrawNextReward02(0);
			}

		}
	}

	/// <summary>
	/// Advances the next-reward fade by frame time.
	/// </summary>
	private void NextRewardAnimation()
	{
		int loop;

		float work_t = Time.deltaTime;

		m_fadeTimer += work_t;

		if( m_fadeStat == ( int )eFadeStat.eFadeStat_Stay )
		{
			if( m_fadeTimer > 2.0f )
			{
				m_fadeTimer = 0.0f;
				m_fadeStat = ( int )eFadeStat.eFadeStat_Out;
				return;
			}
		}
		else if( m_fadeStat == ( int )eFadeStat.eFadeStat_Out )
		{
			float fade_time = 0.5f;

			// Fade-out alpha is 1 - t/0.5, so at t = 0.2 s it is 0.6; the phase ends once t passes
			// 0.5 s.
			float fade_num = m_fadeTimer / fade_time;

			m_fadeColor.a = ( 1.0f - fade_num );

			for( loop = 0; loop < m_fadeColor_tbl.Length; loop++ )
			{
				m_fadeColor_tbl[ loop ].SetColor( m_fadeColor );
			}

			ChangeTextColor( 2 , m_fadeColor );


			if( m_fadeTimer > fade_time )
			{
				m_fadeTimer = 0.0f;
				m_fadeStat = ( int )eFadeStat.eFadeStat_OutEnd;
				return;
			}
		}
		else if( m_fadeStat == ( int )eFadeStat.eFadeStat_OutEnd )
		{

			// Steps to the next reward and wraps to 0 at the count; with 3 rewards, index 2 goes
			// to 0. The new reward is drawn fully transparent before fading in.
			int work_no = m_fade_rewardNo + 1;

			if( work_no >= m_fade_rewardNum )
			{
				m_fade_rewardNo = 0;
			}
			else
			{
				m_fade_rewardNo = work_no;
			}

			DrawNextReward02( m_fade_rewardNo );

			m_fadeColor.a = 0.0f;

			for( loop = 0; loop < m_fadeColor_tbl.Length; loop++ )
			{
				m_fadeColor_tbl[ loop ].SetColor( m_fadeColor );
			}

			ChangeTextColor( 2, m_fadeColor );


			m_fadeTimer = 0.0f;
			m_fadeStat = ( int )eFadeStat.eFadeStat_In;
			return;
		}
		else if( m_fadeStat == ( int )eFadeStat.eFadeStat_In )
		{
			float fade_time = 0.5f;

			float fade_num = m_fadeTimer / fade_time;

			// Fade-in alpha is t/0.5, the mirror of the fade-out.
			m_fadeColor.a = ( fade_num );

			for( loop = 0; loop < m_fadeColor_tbl.Length; loop++ )
			{
				m_fadeColor_tbl[ loop ].SetColor( m_fadeColor );
			}

			ChangeTextColor( 2, m_fadeColor );

			if( m_fadeTimer > fade_time )
			{
				m_fadeTimer = 0.0f;
				m_fadeStat = ( int )eFadeStat.eFadeStat_InEnd;
				return;
			}
		}
		else if( m_fadeStat == ( int )eFadeStat.eFadeStat_InEnd )
		{
			m_fadeTimer = 0.0f;
			m_fadeStat = ( int )eFadeStat.eFadeStat_Stay;
			return;
		}

	}

    /// <summary>
    /// Returns true when it has sent an event detail request, after storing m_eventId under
    /// Login_EventDetailRep; InAnimeStartCalc then waits in eOtherEventRes. TRIAL02 first builds
    /// its point reward data, and the score-ranking types send the request only.
    /// </summary>
    private bool IsCheckResponse()
    {
        bool ret = false;

        switch (m_eventType)
        {
            case C_EVENTID_TRIAL01:
                {
                }
                break;

            case C_EVENTID_TRIAL02:
                {
                    InitSetRewardData();

					ret = true;
					TortezaMenuData.SetSelectParam( TortezaMenuData.eSelectFlowParam.Login_EventDetailRep , m_eventId );
                    m_connect.EventDetailResponse(false);
                }
                break;

            case C_EVENTID_BINGO:
				{
					Debug.Log("Event Types Bingo");
				}
				break;

            case C_EVENTID_BATTLE01:
            case C_EVENTID_BATTLE02:
                {
                }
                break;

            case C_EVENTID_SCROERANK:
            case C_EVENTID_SCROERANK02:
            case C_EVENTID_SCROERANK03:
                {
                    ret = true;
					TortezaMenuData.SetSelectParam( TortezaMenuData.eSelectFlowParam.Login_EventDetailRep , m_eventId );
                    m_connect.EventDetailResponse(false);
                }
                break;

            case C_EVENTID_DERASUGO:
				{
					Debug.Log("Event Types Derasugo");
				}
				break;
            default:
				Debug.Log("Event Types Error");
				break;
        }
        return ret;
    }

	/// <summary>
	/// Handles the detail response by event type; a true result makes InAnimeStartCalc show the
	/// error dialog. After InitSetRewardData02 succeeds, ScoreRankMissionDataCheak is run a second
	/// time.
	/// </summary>
	private bool IsCheackOtherEventData()
	{
		bool ret = false;

		switch( m_eventType )
		{
			case C_EVENTID_TRIAL01:
				{
				}
				break;

			case C_EVENTID_TRIAL02:
				{
					InitSetRewardData03();
				}
				break;

			case C_EVENTID_BINGO:
				{
				}
				break;

			case C_EVENTID_BATTLE01:
			case C_EVENTID_BATTLE02:
				{
				}
				break;

			case C_EVENTID_SCROERANK:
			case C_EVENTID_SCROERANK02:
			case C_EVENTID_SCROERANK03:
				{
					if( InitSetRewardData02() == true )
					{
						ret = true;
					}
					else
					{
						ScoreRankMissionDataCheak();
					}
				}
				break;

			case C_EVENTID_DERASUGO:
				{
					Debug.Log("Event Types Derasugo");
				}
				break;
			default:
				Debug.Log("Event Types Error");
				break;
		}

		return ret;
	}

	/// <summary>
	/// Sets up a score-ranking event from the detail response. It returns true when the area or
	/// mission list for m_eventId is missing or empty, and false in every other case. It stores the
	/// lowest-id mission and resolves the target music through ScoreRankMissionDataCheak. It reads
	/// the user's rank and score, sets the ranking type flags, and queues every reward of the rank
	/// band holding the user's rank.
	/// </summary>
	private bool InitSetRewardData02()
	{
		bool ret = false;

		if( TortezaMenuData.GetEventDetailResponse().areaList == null )
		{
			Debug.Log("Data Error");
			return true;
		}

		if( TortezaMenuData.GetEventDetailResponse().areaList.Count <= 0 )
		{
			Debug.Log("Data Error");
			return true;
		}

		int loop;

		Area getArea = TortezaMenuData.GetEventDetailResponse().areaList.Find( aa => aa.eventId == m_eventId );
		if( getArea == null )
		{
			Debug.Log("Data Error");
			return true;
		}

		if( getArea.missionList == null )
		{
			Debug.Log("Data Error");
			return true;
		}

		if( getArea.missionList.Count <= 0 )
		{
			Debug.Log("Data Error");
			return true;
		}

		if( getArea.missionList.Count > 1 )
		{
			Debug.Log("Data Wraning over num" + getArea.missionList.Count);
		}

		// Sorts the area's mission list in place by id, so entry 0 is the lowest id; extra
		// missions are only logged.
		getArea.missionList.Sort( ( aa , bb ) => ( aa.id - bb.id) );
		m_scoreRank_misson_id = getArea.missionList[0].id;
		Debug.Log("score ranking mission id : " + m_scoreRank_misson_id);

		TortezaMenuData.ScoreRankingMissionData = getArea.missionList[ 0 ];
		m_scoreRank_misson = getArea.missionList[ 0 ];
		TortezaMenuData.EventScoreRankingLiveFlg = true;

		bool serverOnline = false;

		if( TortezaMenuData.GetEventDetailResponse().targetUserEventMusicList != null )
		{
			List<UserEventMusic> userEventMusicList = TortezaMenuData.GetEventDetailResponse().targetUserEventMusicList;
			// Entries for the event's point music; the nested loop below swaps them into
			// descending score order, so entry 0 is the best score.
			List< UserEventMusic > chkSear = userEventMusicList.FindAll( i => i.musicId == m_eventList[ m_eventArrNo ].pointMusicId );

			if( ( chkSear != null ) && ( chkSear.Count > 0 ) )
			{
				int loop_inr;

				for( loop = 0; loop < chkSear.Count - 1 ; loop++ )
				{
					loop_inr = loop + 1;
					for( ; loop_inr < chkSear.Count ; loop_inr++ )
					{
						if( chkSear[ loop ].score < chkSear[ loop_inr ].score )
						{
							UserEventMusic changeData = chkSear[ loop ];
							chkSear[ loop ] = chkSear[ loop_inr ];
							chkSear[ loop_inr ] = changeData;
						}
					}
				}

				Debug.Log( "サーバ側にランキングデータとして登録されている : " + chkSear[ 0 ].rank + "位　" +  chkSear[ 0 ].score );

				serverOnline = true;

			}
		}

		// Must run before the rank lookup, because it sets m_scoreRank_rank_jump and
		// ScoreRankingMusicId, which the lookup uses.
		ScoreRankMissionDataCheak();

		if( m_scoreRank_rank_jump != 0 )
		{
			if( TortezaMenuData.GetEventDetailResponse().tempRankDataList != null )
			{
				List< RankData > rankDataList = TortezaMenuData.GetEventDetailResponse().tempRankDataList;
				// The rank and score are set only when a temporary rank entry exists for the
				// chosen music item; otherwise they keep their Init value of 0.
				RankData chkSear = rankDataList.Find( i => i.userEventMusicCalc.musicItemId == TortezaMenuData.ScoreRankingMusicId );
				if( chkSear != null )
				{
					m_scoreRank_my_rank = chkSear.rank;
					m_scoreRank_my_score = chkSear.userEventMusicCalc.bestScore;
				}
			}
		}

		TortezaMenuData.ScoreRankingType = 2;
		TortezaMenuData.ScoreRankingRank = 1;

		bool tmpFlg = false;

		// ScoreRankingType is 0 when the server holds the user's score and 2 otherwise;
		// InterimRankFlg is true only in the second case when a temporary rank above 0 was found.
		if( serverOnline == true )
		{
			TortezaMenuData.ScoreRankingType = 0;

		}
		else
		{
			if( m_scoreRank_my_rank <= 0 )
			{
				TortezaMenuData.ScoreRankingType = 2;
			}
			else
			{
				tmpFlg = true;
				TortezaMenuData.ScoreRankingType = 2;
			}
		}

		TortezaMenuData.InterimRankFlg = tmpFlg;

		// Without a rank, the no-rank display is shown and no reward is queued.
		if( m_scoreRank_my_rank <= 0 )
		{
			SetNonNextReward_NonRank();
			return false;
		}

		List<EventItem> rewardlist = m_eventList[ m_eventArrNo ].eventItemList;

		if( rewardlist == null )
		{
			Debug.Log("No RewardList !!");

			SetNonNextReward_NonRank();

			m_reward_top_obj.SetText( 0 , m_scoreRank_my_rank.ToString() );
			m_reward_top_obj.SetText( 1 , m_scoreRank_my_score.ToString() );

			return false;
		}

		m_reward_top_obj.SetText( 0 , m_scoreRank_my_rank.ToString() );
		m_reward_top_obj.SetText( 1 , m_scoreRank_my_score.ToString() );


		// Sorts the event's shared list in place by minRanking; entries with minRanking > 0 and
		// itemQuantity <= 0 are rank-band rewards, not point thresholds.
		rewardlist.Sort( ( aa , bb ) => ( aa.minRanking - bb.minRanking) );
		List<EventItem> rankchkList = rewardlist.FindAll( i => i.minRanking > 0 );

		if( rankchkList == null )
		{
			Debug.Log("Data error !!");
			SetNonNextReward_NonRank();

			m_reward_top_obj.SetText( 0 , m_scoreRank_my_rank.ToString() );
			m_reward_top_obj.SetText( 1 , m_scoreRank_my_score.ToString() );

			return false;
		}

		rankchkList.Sort( ( aa , bb ) => ( aa.minRanking - bb.minRanking) );

		int loop2;

		for( loop = 0; loop < rankchkList.Count; loop++)
		{
			if( rankchkList[ loop ].eventId != m_eventId )
			{
				continue;
			}

			if( rankchkList[ loop ].itemQuantity > 0 )
			{
				continue;
			}

			// All rewards of each band with minRanking <= rank <= maxRanking are queued; for
			// example, rank 15 with bands 1-10 and 11-50 queues the rewards of 11-50.
			if( rankchkList[ loop ].minRanking <= m_scoreRank_my_rank
				&& rankchkList[ loop ].maxRanking >= m_scoreRank_my_rank
			 )
			{
				for( loop2 = 0; loop2 < rankchkList[ loop ].rewardList.Count; loop2++ )
				{
					m_tmpInfo = InitRewardInfoSet( m_tmpInfo , rankchkList[ loop ].rewardList[ loop2 ] );
					m_nextReward.Add( m_tmpInfo );
				}
			}
		}

		if( m_nextReward.Count <= 0 )
		{
			SetNonNextReward_NonRank();
			m_reward_top_obj.SetText( 0 , m_scoreRank_my_rank.ToString() );
			m_reward_top_obj.SetText( 1 , m_scoreRank_my_score.ToString() );
		}

		return ret;
	}

	/// <summary>
	/// For the trial detail response it sets ranking type 0 when targetUserEventItem is present.
	/// Otherwise it sets 2, with InterimRankFlg true if InitSetRewardData stored a positive point
	/// count.
	/// </summary>
	private void InitSetRewardData03()
	{
		bool serverOnline = false;

		if( TortezaMenuData.GetEventDetailResponse().targetUserEventItem != null )
		{
			serverOnline = true;
		}

		TortezaMenuData.ScoreRankingType = 2;
		TortezaMenuData.ScoreRankingRank = 1;

		bool tmpFlg = false;
		if( serverOnline == true )
		{
			TortezaMenuData.ScoreRankingType = 0;
			
		}
		else
		{
			if( m_marathonRank_now_point <= 0 )
			{
				TortezaMenuData.ScoreRankingType = 2;
			}
			else
			{
				tmpFlg = true;
				TortezaMenuData.ScoreRankingType = 2;
			}
		}
		
		TortezaMenuData.InterimRankFlg = tmpFlg;
		
		
	}

	/// <summary>
	/// Fills a reward entry from the static PelsanexRewardListChanger, which SetReward must load
	/// before any getter is read. The name becomes the reward name plus "×" and the count, e.g.
	/// "Coin" with 5 gives "Coin×5". Rarity and member colour are read only for card rewards.
	/// </summary>
	private sNextRewardInfo InitRewardInfoSet( sNextRewardInfo arr , Reward raw )
	{
		
		PelsanexRewardListChanger.SetReward( raw );

		arr.id = PelsanexRewardListChanger.GetRewardId();
		arr.iconType = GetIconType( PelsanexRewardListChanger.GetRewardType() );
		arr.num = PelsanexRewardListChanger.GetRewardNum();
		string work_name = PelsanexRewardListChanger.GetRewardName();

		arr.name = work_name + "×" + arr.num.ToString();

		if( arr.iconType == (int)PelsanexGachaListManager.eGachaListFrameType.eFrame7Card )
		{
			arr.rea = PelsanexRewardListChanger.GetRewardCardRea();
			arr.color = PelsanexRewardListChanger.GetRewardCardMemberNo();
		}

		return arr;
	}

	/// <summary>
	/// Stores the reward count for the fade wrap and returns Stay for two or more rewards, Non for
	/// one, and -1 for none.
	/// </summary>
	private int IsInitCheckFadeStat()
	{
		int fadeStat = 0;
		int num = m_nextReward.Count;
		m_fade_rewardNum = num;

		if(  m_fade_rewardNum >= 2 )
		{
			fadeStat = (int)eFadeStat.eFadeStat_Stay;
		}
		else if(  m_fade_rewardNum == 1 )
		{
			fadeStat = (int)eFadeStat.eFadeStat_Non;
		}
		
		if(  m_fade_rewardNum <= 0 )
		{
			fadeStat = -1;
		}

		return fadeStat;
	}

	/// <summary>
	/// Draws reward idx, which must be below m_nextReward.Count: cards pass name, colour and
	/// rarity. Icon type -1 passes an empty name and the sprite for the reward id, and other types
	/// pass the name only.
	/// </summary>
	private void DrawNextReward02( int idx )
	{
		int type = m_nextReward[ idx ].iconType;

		if( type == (int)elreria.PelsanexGachaListManager.eGachaListFrameType.eFrame7Card )
		{
			DrawNextReward( type , m_nextReward[ idx ].name , m_nextReward[ idx ].color , m_nextReward[ idx ].rea , null );
		}
		else if( type == -1 )
		{
			DrawNextReward( type , string.Empty , 0 , 0 , m_tList.GetIdToSprite( m_nextReward[ idx ].id ) );
		}
		else
		{
			DrawNextReward( type , m_nextReward[ idx ].name , 0 , 0 , null );
		}

	}

	/// <summary>
	/// Resolves the score-ranking mission's target chart. It needs all four condition types (24,
	/// 28, 27, 25), the music with id con_music.value1, and exactly one music item matching music
	/// type, play type and difficulty. If any of these fails, it returns and changes nothing. On
	/// success it stores the item id and picks the ranking jump.
	/// </summary>
	private void ScoreRankMissionDataCheak()
	{
		bool setFlg = false;

		if( m_scoreRank_misson == null )
		{
			Debug.Log("no mission !!");
			return ;
		}

		List< MissionCondition > mission_con = m_scoreRank_misson.missionConditionList;

		if( mission_con == null )
		{
			Debug.Log("no mission condition!!");
			return ;
		}

		if( mission_con.Count <= 0 )
		{
			Debug.Log("no mission condition!!");
			return ;
		}

		MissionCondition con_music = mission_con.Find( aa => aa.type == 24 );
		MissionCondition con_musicType = mission_con.Find( aa => aa.type == 28 );
		MissionCondition con_playmode = mission_con.Find( aa => aa.type == 27 );
		MissionCondition con_difficulty = mission_con.Find( aa => aa.type == 25 );

		if( con_music != null && con_musicType != null && con_playmode != null && con_difficulty != null )
		{
			setFlg = true;
		}

		if( setFlg == false )
		{
			return;
		}

		Music musicData = TortezaMenuData.GetMusicList().Find( aa => aa.id == con_music.value1 );
		if( musicData == null )
		{
			Debug.Log("Data err !!");
			return;
		}

		int data_music_type = (int)con_musicType.value1;
		int data_type = (int)con_playmode.value1;
		// The play-mode value is inverted before matching MusicItem.type: 0 becomes 1 and any
		// other value becomes 0.
		if( data_type == 0 )
		{
			data_type = 1;
		}
		else
		{
			data_type = 0;
		}

		int data_diff = (int)con_difficulty.value1;

		// Narrows the items in three passes: by music type, then play type, then difficulty.
		List<MusicItem> work_list1 = musicData.musicItemList.FindAll( aa => aa.musicType == data_music_type );
		List<MusicItem> work_list2 = work_list1.FindAll( aa => aa.type == data_type );
		List< MusicItem > data_spech = work_list2.FindAll( aa => aa.defficulty == data_diff );

		if( data_spech == null )
		{
			Debug.Log("Data err !!");
			return;
		}

        if (data_spech.Count == 0 || data_spech.Count > 1)
        {
            Debug.Log("Data err !!");
            return;
        }

        TortezaMenuData.ScoreRankingMusicId = data_spech[0].id;

        // Play type 0 maps difficulty 0..3 to Spade jumps, and other play types map 0..2 to Clover
        // jumps; unmatched difficulties fall back to the Hard jump. For example, play-mode value 0
        // gives play type 1, and difficulty 2 then gives Clover_Easy.
        if (data_type == 0)
        {
            if (data_diff == 0)
            {
                m_scoreRank_rank_jump = (int)TortezaMenuData.eFlowMenuSelectJump.Spade_Hard;
            }
            else if (data_diff == 1)
            {
                m_scoreRank_rank_jump = (int)TortezaMenuData.eFlowMenuSelectJump.Spade_Normal;
            }
            else if (data_diff == 2)
            {
                m_scoreRank_rank_jump = (int)TortezaMenuData.eFlowMenuSelectJump.Spade_Easy;
            }
            else if (data_diff == 3)
            {
                m_scoreRank_rank_jump = (int)TortezaMenuData.eFlowMenuSelectJump.Spade_Hell;
            }
            else
            {
                m_scoreRank_rank_jump = (int)TortezaMenuData.eFlowMenuSelectJump.Spade_Hard;
            }
        }
        else
        {
            if (data_diff == 0)
            {
                m_scoreRank_rank_jump = (int)TortezaMenuData.eFlowMenuSelectJump.Clover_Hard;
            }
            else if (data_diff == 1)
            {
                m_scoreRank_rank_jump = (int)TortezaMenuData.eFlowMenuSelectJump.Clover_Normal;
            }
            else if (data_diff == 2)
            {
                m_scoreRank_rank_jump = (int)TortezaMenuData.eFlowMenuSelectJump.Clover_Easy;
            }
            else
            {
                m_scoreRank_rank_jump = (int)TortezaMenuData.eFlowMenuSelectJump.Clover_Hard;
            }
        }
	}

}
