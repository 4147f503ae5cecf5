/*
 * Shows the list of bingo boards for one event and plays an unlock animation for boards that have
 * newly opened. Init builds six reusable board buttons and reads the next-flow table.
 * InAnimeStartCalc is then called repeatedly, stepping through m_connect_stat to load the event
 * background, check the event's end date, fetch or reuse the event detail and bingo-list
 * responses, and build m_board_info. After the screen opens, Calc routes menu hits to flow
 * numbers, and ModeStatCale runs the m_mode_stat machine for scrolling, board taps, the rule web
 * view and the unlock queue. TortezaMenuData carries selections, stored responses and saved
 * per-board unlock flags between screens.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using qualanex.response;
using qualanex.entity;

//----------------------------------------------------
/**
 *  @file   PelsanexFlowEventBingoMissionList.cs
 */
//-----------------------------------------------------

//==========================================================================================
/**
 *  @brief  イベント画面
 */
//==========================================================================================
public class PelsanexFlowEventBingoMissionList : TortezaFlowBase
{
	// ===========================================================================================
	/* public:  定義                                                                            */
	// ===========================================================================================
	public CguiBase[] m_in_out;		//0〜画面要素 0番目をメインのInOut

	/// <summary>
	/// Template cloned once per board button in Init; ObjCreate parents each clone under the
	/// matching entry of m_board_obj_pre.
	/// </summary>
	public GameObject m_board_obj;
	/// <summary>
	/// Init indexes this from 0 to C_BUTTON_NUM-1, so it needs at least six entries.
	/// </summary>
	public GameObject[] m_board_obj_pre;
	/// <summary>
	/// Opened when the screen finishes loading and switched on or off together by AllButtonEnable.
	/// </summary>
	public CguiBtnBase[]		m_btn_obj;						/// 画面遷移等のボタン用
	public TortezaSpriteChange		m_btn_sp;						/// ビンゴボタン選択した時に色を付けるスプライト唯ン

	/// <summary>
	/// Receives the six board clones as its move objects; its scroll point is the data offset that
	/// BtnInfoChange uses to refill the buttons.
	/// </summary>
	public TortezaScroll			m_scroll_obj;					/// メニュー移動用スクロール

	/// <summary>
	/// Loads the event background in LoadBgTexStart and LoadBgTexLoading.
	/// </summary>
	public TortezaAssetLoader		m_asset_loader;					/// 背景ロード用アセットローダー

	/// <summary>
	/// SetBG assigns m_bg_sp to this renderer once loading ends. If no file existed, the sprite is
	/// null.
	/// </summary>
	public SpriteRenderer		m_bg_render;

	/// <summary>
	/// Shows the event rule page; after it closes, CheckWebJump reads its return value.
	/// </summary>
	public TortezaWebViewManager	m_web_view_manager;

	/// <summary>
	/// Unlock presentation panels: both open together, element 1 closes after C_UNLOCK_TIME, then
	/// element 0 closes, so at least two entries are needed.
	/// </summary>
	public CguiBase[]			m_open_board_gui;

	/// <summary>
	/// Shows the event-ended and connection-error dialogs; Calc polls its touch result.
	/// </summary>
	public TortezaDialogManager		m_dialog_manager;

	// ===========================================================================================
	/* private: 定義                                                                            */
	// ===========================================================================================
	private const int C_BUTTON_NUM = 6;				/// ボタンの数
	/// <summary>
	/// Seconds that eUnlockWait03 keeps panel 1 open, accumulated from Time.deltaTime.
	/// </summary>
	private const float C_UNLOCK_TIME = 1.0f;		/// UIのText表示を待機する時間

	/// <summary>
	/// Combined with the zero-padded event id and ".png"; event id 12 gives "bg_event_0012.png".
	/// </summary>
	private const string	C_EVENT_BG_TEX		= "bg_event_";	/// 各イベントの背景テクスチャ名

	/// <summary>
	/// Read from EventPageTbl at the current page. It is used for the detail and bingo-list
	/// requests and to find the rule URL.
	/// </summary>
	private int m_event_id = 0;						/// 現在選択されているポイントID
	/// <summary>
	/// Set on a connection error or an ended event. The later phases then only wait for the dialog
	/// and go to flow 10.
	/// </summary>
	private bool m_event_end = false;				/// エベン終了フラグ

	/// <summary>
	/// Set by LockModeCheck when at least one board is queued for unlocking, and cleared in
	/// eUnlockWait05 after the last one.
	/// </summary>
	private bool m_unlock_mode = false;				/// ロックからの解除モード中	TRUEの間ロックからの解除モード
	/// <summary>
	/// Number of queued boards, which is also the length of m_unlock_arr.
	/// </summary>
	private int m_unlock_num = 0;					/// ロック解除するものの数
	/// <summary>
	/// Button slot (0 to 5) whose data index matches the current unlock target; eUnlockWait01
	/// drives its animation.
	/// </summary>
	private int m_unlock_play_btn_no = 0;			/// アニメーションを行うボタン番号
	/// <summary>
	/// Position in m_unlock_arr; eUnlockWait05 increments it.
	/// </summary>
	private int m_unlock_play_no = 0;				/// 現在ロック解除アニメーション中のボタン番号
	/// <summary>
	/// Data indices of the boards to unlock, in ascending order.
	/// </summary>
	private int[] m_unlock_arr = null;				/// ロック解除するもののリスト
	/// <summary>
	/// Scroll offset used while unlocking, clamped in UnlockModeStartScrollPoint.
	/// </summary>
	private int m_unlock_scrNo = 0;					/// 一覧のスクロール位置
	/// <summary>
	/// Data index of the board being unlocked; eUnlockWait04 marks it open.
	/// </summary>
	private int m_unlock_DataNo = 0;				/// 詳細データでのスクロール位置
	/// <summary>
	/// Mirrors m_unlock_mode after LockModeCheck. Calc returns early until the wipe animation
	/// stops.
	/// </summary>
	private bool m_unlock_wipe_wait = false;		/// ロック解除する場合ワイプが消え終わるまで待つフラグ

	/// <summary>
	/// Slot whose fix animation was detected in eModeStatWait.
	/// </summary>
	private int m_fixBtnNo = 0;						/// タップされたボタン番号
	/// <summary>
	/// Area id of the tapped board, taken after its fix animation ends and stored by SetAreaData.
	/// </summary>
	private int m_fixBtnId = 0;						/// タップされたビンゴエリアのID
	private int m_scrNo = 0;						/// スクロールポイント
	/// <summary>
	/// Built in Init from m_data_str_tbl and indexed by menu hits 0 to 5 in Calc. It stays null
	/// when the count entry is 0 or less.
	/// </summary>
	private int[] m_next_tbl;						/// 移動先フロー番号テーブル
	private float m_anim_timer = 0.0f;				/// 演出用のタイマー
	/// <summary>
	/// Set in the result-return path. It makes the in and out phases advance immediately and makes
	/// Calc head to flow 174.
	/// </summary>
	private bool m_result_flg = false;				/// リザルトからの遷移フラグ
	private bool m_no_res_mode = false;				/// リザルト等からの戻りパターンの為通信再要求無しで戻るパターン

	/// <summary>
	/// Parallel to m_bingoBtn; both are indexed by button slot, not by data index.
	/// </summary>
	private GameObject[] m_bingoBtn_obj_tbl = null;		/// ビンゴボタンオブジェクトリスト
	private PelsanexBingoMissionBtnObject[] m_bingoBtn = null;	/// ビンゴボタンスクリプト

	private Sprite	m_bg_sp = null;				/// イベントボードの背景テクスチャ
	private bool m_tex_load_flg = false;			/// テクスチャのロードフラグ


	/// <summary>
	/// Taken from TortezaMenuData rather than requested here; EventEndCheck and RuleButtonHit read
	/// it.
	/// </summary>
	private EventResponse m_event_list_res = null;		/// イベント一覧通信
	private EventResponse m_event_detile_res = null;	/// イベント詳細通信
	private EventResponse m_bingo_list_res = null;		/// ビンゴ一覧通信

	/// <summary>
	/// One entry per bingo area, sorted by area id. The array index is the data index used for
	/// scrolling and for TortezaMenuData sheet flags.
	/// </summary>
	private sBoardInfo[] m_board_info = null;		/// ビンゴボード情報
	/// <summary>
	/// Count of bingo areas from the last non-empty list; BtnInfoChange skips slots at or beyond
	/// it.
	/// </summary>
	private int m_list_data_num = 0;				/// 表示するデータの数

	private eModeStatId m_mode_stat;				/// モードステート
	private eConnectStat m_connect_stat;			/// 通信ステート

	/// <summary>
	/// States that InAnimeStartCalc steps through, one per call. eEnd, eError, eConnectEventEnd and
	/// eConnectResultMode each finish the phase by setting m_mode to 2.
	/// </summary>
	enum eConnectStat
	{
		eConnect_Tex = 0,						/// テクスチャロード
		eLoadBgTex_Start,						/// テクスチャロード開始
		eLoadBgTex_Check,						/// テクスチャロード完了までの待機
		eConnectEventList,						/// イベント一覧通信
		eConnectEventDetailResStart,			/// イベント詳細通信開始
		eConnectEventDetailWait,				/// イベント詳細の通信完了待ち
		eConnectEventBingoList,					/// ビンゴ一覧通信開始
		eError,									/// エラー
		eSuccess,								/// 通信完了
		eScrollSet,								/// スクロールの所を押下した位置

		eConnectResultMode,						/// リザルトからの戻りパターンの為通信結果準備

		eConnectEventEnd,						/// 開催期間が終了

		eEnd,									/// 通信処理完了
	};

	/// <summary>
	/// States handled by ModeStatCale. eUnlock through eUnlockWait05 loop once for each queued
	/// board.
	/// </summary>
	enum eModeStatId
	{
		eModeStatWait = 0,						/// 　タップ待ち状態
		eModeStatScroll,						/// 　スクロール中
		eModeStatFixWait,						/// 　タップが確定して待機中
		eModeStatFixEnd,						/// 　タップアニメーション終了状態
		eModeStatNext,							/// 　次画面への移動判定状態

		eWebOpen,								/// 　WEBViewの表示中
		eWebStay,								/// 　WEBViewの表示終了待ち
		eWebClose,								/// 　WEBViewの非表示状態

		eUnlock,								/// 　解除モード
		eUnlockWait01,							/// 　解除演出待ち01(ビンゴプレートの解除演出中)
		eUnlockWait02,							/// 　解除演出待ち02(Stamp_panel演出中)
		eUnlockWait03,							/// 　解除演出待ち03(Stamp_panel表示演出後終了までの差分待ち)
		eUnlockWait04,							/// 　解除演出待ち04(Stamp_panel非表示演出中)
		eUnlockWait05,							/// 　解除演出待ち05(次に解放する対象が有るかの確認解除対象が有れば解除モードへ無ければタップ想起モードへ)
		eUnlockWait06,							/// 　解除演出待ち06(現在未使用)
		eModeStatNum,
	};

	enum eBtnId
	{
			eBtn01	= 0,
			eBtn02	= 1,
			eBtn03	= 2,
			eBtn04	= 3,
			eBtn05	= 4,
			eBtn06	= 5,
		enBtnIdNum	= 6,
	};

	/// <summary>
	/// eNomal shows a board as open. eLock shows it locked, including boards queued for unlocking
	/// until eUnlockWait04 opens them.
	/// </summary>
	enum eBoardStat
	{
		eNomal = 0,
		eLock,
	};

	struct sBoardInfo
	{
		public int areaId;
		/// <summary>
		/// Taken from bingo.no; other boards' unlock_sheet_no is compared against this value.
		/// </summary>
		public int sheetNo;
		public int sheetColor;

		public int bingoLineNum;		///	リーチを除いたクリア済みのライン数

		/// <summary>
		/// Holds displayOpenAreaId, matched against other boards' sheetNo to find the board whose
		/// lines open this one.
		/// </summary>
		public int unlock_sheet_no;		/// クリアしたら解除可能な次のシートナンバー
		/// <summary>
		/// First holds that board's clearBingoiCount; InitDataSet then reduces it by the lines
		/// already cleared there, flooring at 0.
		/// </summary>
		public int unlock_line_num;		/// 解除するのに開けなければいけないライン数

		public bool allBingo;			/// 全ラインがクリア(ビンゴ)状態か
		/// <summary>
		/// True when displayOpenAreaId is 0 or less. Such boards are flagged as saved before the
		/// unlock check, so they are never queued.
		/// </summary>
		public bool firstOpen;			/// 初期から居たビンゴボード 101 など
		/// <summary>
		/// True when the area appears in the event detail; LockModeCheck writes it back as the
		/// saved sheet flag.
		/// </summary>
		public bool saveData;			/// データ保存ビンゴボードか

		public eBoardStat	stat;
	};

	// ===========================================================================================
	/* public:  メンバ関数                                                                      */
	// ===========================================================================================

	//------------------------------------------------------------------------------------------
	/**
	 * \brief 初期化
	 */
	//------------------------------------------------------------------------------------------
	public override void Init()
	{
		base.Init();

		//【次フロー番号取得】
		int num, ii;
		// Entry 2 holds the number of next-flow entries, which follow from entry 3; a count of 2
		// reads entries 3 and 4.
		num = int.Parse(m_data_str_tbl[2]);
		if(num > 0)
		{
			m_next_tbl = new int[num];
			for(ii = 0; ii < num; ii++)
			{
				int offset = (3 + ii);
				m_next_tbl[ii] = int.Parse(m_data_str_tbl[offset]);
			}
		}

		// 6つのビンゴボード情報作成
		m_bingoBtn_obj_tbl = new GameObject[C_BUTTON_NUM];
		m_bingoBtn = new PelsanexBingoMissionBtnObject[C_BUTTON_NUM];
		for(ii = 0; ii < C_BUTTON_NUM; ii++)
		{
			// ObjCreate ignores the incoming value of its second argument and returns a new clone
			// parented under m_board_obj_pre[ii].
			m_bingoBtn_obj_tbl[ii] = ObjCreate(m_board_obj, m_bingoBtn_obj_tbl[ii], m_board_obj_pre[ii]);
			// Replaces the zero local position that ObjCreate set, pushing each clone to z 100
			// under its parent.
			m_bingoBtn_obj_tbl[ii].transform.localPosition = new Vector3(0.0f,0.0f,100.0f);

			m_bingoBtn[ii] = m_bingoBtn_obj_tbl[ii].GetComponent<PelsanexBingoMissionBtnObject>();
			m_bingoBtn[ii].Init(m_canvas, true);

			// Tap detection, fix animation checks and Open all go through this GuiBase.
			m_bingoBtn[ii].m_btn_guiBase = m_bingoBtn_obj_tbl[ii].GetComponent<CguiBtnBase>();
			// Starts as the slot number; SetBtnInfo later replaces it with the data index shown,
			// which PlayBtnUnlockAnim matches.
			m_bingoBtn[ii].SetIdxNo(ii);
		}

		// The scroll moves these same six objects, so scrolling reuses the buttons instead of
		// creating one per board.
		m_scroll_obj.m_move_obj_tbl = new GameObject[C_BUTTON_NUM];
		for(ii = 0; ii < C_BUTTON_NUM; ii++)
		{
			m_scroll_obj.m_move_obj_tbl[ii] = m_bingoBtn_obj_tbl[ii];
		}

		//【モードステート初期化】
		m_mode_stat = eModeStatId.eModeStatWait;			// モーフステートの初期化
		m_connect_stat = eConnectStat.eConnect_Tex;

		//【スクロールポイント初期化】
		m_scrNo = 0;

		//【タップボタン番号初期化】
		m_fixBtnNo = 0;
		m_fixBtnId = 0;

		m_event_id = 0;
		m_event_end = false;

		m_unlock_play_btn_no = 0;
		m_unlock_scrNo = 0;
		m_unlock_DataNo = 0;

		m_bg_sp = null;
		m_tex_load_flg = false;

		m_unlock_mode = false;

		//【WebView初期化】
		m_web_view_manager.SetCanvasParentFalse(true);
		m_web_view_manager.SetAudio(m_audio_manager, m_audio_clip_tbl);

		m_dialog_manager.SetAudioManager(m_audio_manager);
		m_dialog_manager.SetAudioClipTbl(m_audio_clip_tbl);

		m_wipe_auto_cancel_flg = true;	// モード中に自動でワイプアウトして良いか

		m_result_flg = false;

		m_unlock_wipe_wait = false;

		m_no_res_mode = false;
	}


	//------------------------------------------------------------------------------------------
	/**
	 * \brief 通信等の初期化用
	 */
	//----------------------------------------------------------
	protected override void InAnimeStartCalc()
	{
		// Each call handles one state and returns, so loading, checking and requests are spread
		// over several calls until a final state sets m_mode.
		if (m_connect_stat == eConnectStat.eConnect_Tex)
		{
			// Shows the communication indicator only when arriving from the result screen.
			if(TortezaMenuData.ResultToBingFlg == true)
			{
				m_wipe_manager.m_tsushin_obj.SetActive(true);
			}
			else
			{
				m_wipe_manager.m_tsushin_obj.SetActive(false);
			}

			m_connect_stat = eConnectStat.eLoadBgTex_Start;

			// m_no_res_mode becomes true when BackBingoFlg is false. In that case the detail and
			// bingo-list requests are skipped and the stored responses in TortezaMenuData are reused.
			if (TortezaMenuData.BackBingoFlg == false )
			{
				m_no_res_mode = true;
			}

			TortezaMenuData.BackBingoFlg = false;								// ビンゴ一覧の戻りフラグは何処の遷移で通る場所だけのフラグなので解除
		} 
		else if (m_connect_stat == eConnectStat.eLoadBgTex_Start )
		{
			// Starts the background load once; the next state polls until it completes.
			LoadBgTexStart();
			m_connect_stat = eConnectStat.eLoadBgTex_Check;
		}
		else if (m_connect_stat == eConnectStat.eLoadBgTex_Check)
		{
			// LoadBgTexLoading returns false when the texture is ready or the file does not exist.
			// In the second case SetBG assigns a null sprite.
			if( !LoadBgTexLoading())
			{
				SetBG();
				m_connect_stat = eConnectStat.eConnectEventList;
			}
		}
		else if (m_connect_stat == eConnectStat.eConnectEventList )
		{
			// ページ番号を見て選択テーブルから取得したイベントIDの使用する位置を取得
			m_event_id = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];

			// イベント一覧の通信はシーケンスの最初に行っているので保存通信を取得
			m_event_list_res = TortezaMenuData.GetEventListResponse();

			// A missing stored list goes to the error dialog instead of continuing.
			if(m_event_list_res == null)
			{
				Debug.Log("Commect Error !");

				m_connect_stat = eConnectStat.eError;
			}
			else
			{
				// 取得したイベント一覧から、イベントが開催期間内か判定(スマートフォンのローカル時間を使用)
				if(EventEndCheck() == false)
				{
					// 開催期間が終了していた場合の処理
					m_connect_stat = eConnectStat.eConnectEventEnd;
					// Leaves the state at eConnectEventEnd so that the next call opens the end
					// dialog.
					return;
				}

				// A fresh detail request is made only outside reuse mode, after SetSelectParam(13,
				// event id) stores the selection.
				if(m_no_res_mode == false)
				{
					TortezaMenuData.SetSelectParam(13, m_event_id);

					m_connect.EventDetailResponse(true);
				}

				// ここまで来たら、イベント詳細通信の需要
				m_connect_stat = eConnectStat.eConnectEventDetailResStart;
			}
		}
		else if( m_connect_stat == eConnectStat.eConnectEventDetailResStart )
		{
			// Reuse mode takes the stored detail response without waiting on the connection.
			if(m_no_res_mode == true)
			{
				m_event_detile_res = TortezaMenuData.GetEventDetailResponse();

				m_connect_stat = eConnectStat.eConnectEventBingoList;
			}
			else
			{
				// A negative result means the request is still pending, so this state is polled
				// again; 0 is failure and a positive value is success.
				if(m_connect.GetResponseResult() < 0)
				{
					return;
				}

				if(m_connect.GetResponseResult() == 0)
				{
					Debug.Log("Commect Error !");

					m_connect_stat = eConnectStat.eError;
				}
				else
				{
					m_event_detile_res = TortezaMenuData.GetEventDetailResponse();

					// The bingo-list request is chained right after the detail succeeds, so the
					// next state waits for it.
					m_connect.EventBingoListResponse(m_event_id);

					m_connect_stat = eConnectStat.eConnectEventBingoList;
				}
			}

		}
		else if( m_connect_stat == eConnectStat.eConnectEventBingoList )
		{
			if(m_no_res_mode == true)
			{
				m_bingo_list_res = TortezaMenuData.GetEventBingoListResponse();

				// InitDataSet must run before LockModeCheck, which reads the m_board_info it
				// builds.
				InitDataSet();

				LockModeCheck();

				m_connect_stat = eConnectStat.eScrollSet;

				// The shortcut back toward the result flow applies only when nothing is being
				// unlocked, so a pending unlock animation takes precedence.
				if (m_unlock_mode == false)
				{
					if (TortezaMenuData.ResultToBingFlg == true)
					{
						m_connect_stat = eConnectStat.eConnectResultMode;
					}
				}
			}
			else
			{
				if(m_connect.GetResponseResult() < 0)
				{
					return;
				}

				if(m_connect.GetResponseResult() == 0)
				{
					Debug.Log("Commect Error !");

					m_connect_stat = eConnectStat.eError;
				}
				else
				{
					// Same handling as the reuse branch above, once the bingo-list request has
					// succeeded.
					m_bingo_list_res = TortezaMenuData.GetEventBingoListResponse();

					InitDataSet();

					LockModeCheck();

					m_connect_stat = eConnectStat.eScrollSet;

					if (m_unlock_mode == false)
					{
						if (TortezaMenuData.ResultToBingFlg == true)
						{
							m_connect_stat = eConnectStat.eConnectResultMode;
						}
					}
				}
			}
		}
		else if( m_connect_stat == eConnectStat.eScrollSet)
		{
			// The scroll range is the number of boards, starting at offset 0 with buttons filled
			// from data 0.
			m_scroll_obj.SetMaxNum(m_list_data_num);
			m_scroll_obj.InitScrollSet(0);

			BtnInfoChange(0);

			m_connect_stat = eConnectStat.eEnd;
		}
		else if( m_connect_stat == eConnectStat.eEnd )
		{
			int ii;

			// Opens the screen elements, every board button and every navigation button together.
			for(ii = 0; ii < m_in_out.Length; ii++)
			{
				m_in_out[ii].Open();
			}

			for(ii = 0; ii < m_bingoBtn_obj_tbl.Length; ii++)
			{
				m_bingoBtn[ii].m_btn_guiBase.Open();
			}

			for(ii = 0; ii < m_btn_obj.Length; ii++)
			{
				m_btn_obj[ii].Open();
			}


			if (m_wipe_auto_cancel_flg && (m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim))
			{
				// モード毎に動作する為、中に入ってきたら１回ワイプアウトを行う
				m_wipe_manager.WipeOutPlay();
			}

			// In unlock mode the list starts at the scroll position chosen for the first queued
			// board.
			if(m_unlock_mode == true)
			{
				// ビンゴボードの開示モードの場合
				m_mode_stat = eModeStatId.eUnlock;
				m_scroll_obj.InitScrollSet(m_unlock_scrNo);

				BtnInfoChange(m_unlock_scrNo);
			}
			else
			{
				// ビンゴボードシーンから戻ってきた場合
				m_scrNo = TortezaMenuData.EventBingoSheetNo;
				// m_scrNo becomes the stored sheet number minus one, while the list itself is
				// reset to offset 0.
				m_scrNo = (m_scrNo - 1);
				m_scroll_obj.InitScrollSet(0);

				BtnInfoChange(0);
			}

			// Ends the in-start phase. The flag is cleared so a later entry does not take the
			// result path again.
			m_mode = 2;
			TortezaMenuData.ResultToBingFlg = false;
		}
		else if(m_connect_stat == eConnectStat.eError)
		{
			if (m_wipe_auto_cancel_flg && (m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim))
			{
				// モード毎に動作する為、中に入ってきたら１回ワイプアウトを行う
				m_wipe_manager.WipeOutPlay();
			}

			// Marks the event as ended so the following phases only wait for the dialog and then
			// leave.
			m_event_end = true;

			OpenConnectErrDialog();

			m_mode = 2;
			TortezaMenuData.ResultToBingFlg = false;
		}
		else if(m_connect_stat == eConnectStat.eConnectEventEnd)
		{
			if (m_wipe_auto_cancel_flg && (m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim))
			{
				// モード毎に動作する為、中に入ってきたら１回ワイプアウトを行う
				m_wipe_manager.WipeOutPlay();
			}

			m_event_end = true;

			OpenEventEndDialog();

			m_mode = 2;
			TortezaMenuData.ResultToBingFlg = false;
		}
		else if(m_connect_stat == eConnectStat.eConnectResultMode)
		{
			// Skips opening the UI; m_result_flg makes the wait and out phases pass through
			// immediately.
			m_result_flg = true;

			m_mode = 2;
		}
	}

	//----------------------------------------------------------
	/**
	 * @brief	InAnimeWaitラッパー
	 * @param	NONE
	 * @return	NONE
	 */
	//----------------------------------------------------------
	protected override void InAnimeWaitCalc()
	{
		// Advances m_mode to 3 once no m_in_out element is still playing its open animation, or at
		// once in result mode.
		int ii;
		bool playing = false;

		if(m_result_flg == true)
		{
			m_mode = 3;
			return;
		}

		if(m_event_end == true)
		{
			// With the event ended, the phase waits until the dialog manager reports it is not
			// open.
			if(m_dialog_manager.IsOpen() == false)
			{
				m_mode = 3;
			}

			return;
		}

		for (ii = 0; ii < m_in_out.Length; ii++)
		{
			if (m_in_out[ii].IsOpenPlaying())
			{
				playing = true;
			}
		}
		if (playing == false)
		{
			m_mode = 3;
		}
	}

	//----------------------------------------------------------
	/**
	 * @brief	OutAnimeStartラッパー
	 * @param	NONE
	 * @return	NONE
	 */
	//----------------------------------------------------------
	protected override void OutAnimeStartCalc()
	{
		// Result mode closes the title and moves on without playing a wipe or closing elements.
		if(m_result_flg == true)
		{
			m_mode = 6;

			//【タイトル終了処理】
			TitleClose();
			return;
		}

		// An ended event closes the dialog and forces flow 10, overriding any earlier choice.
		if(m_event_end == true)
		{
			m_dialog_manager.Close();

			m_next_flow_no = 10;
		}
		else
		{
			for (int ii = 0; ii < m_in_out.Length; ii++)
			{
				m_in_out[ii].Close();
			}
		}


		

		// モード終了演出の指定

		m_wipe_manager.SetWipeInEnable(true);
		// The wipe-in is started before m_mode moves to 6 in both the normal and ended cases.
		m_wipe_manager.WipeInPlay();

		m_mode = 6;

		//【タイトル終了処理】
		TitleClose();
	}

	//----------------------------------------------------------
	/**
	 * @brief	OutAnimeWaitラッパー
	 * @param	NONE
	 * @return	NONE
	 */
	//----------------------------------------------------------
	protected override void OutAnimeWaitCalc()
	{
		// Advances m_mode to 7 once no m_in_out element is still playing its close animation, or
		// at once in result mode.
		int ii;
		bool playing = false;

		if(m_result_flg == true)
		{
			m_mode = 7;
			return;
		}

		if(m_event_end == true)
		{
			if(m_dialog_manager.IsClose() == false)
			{
				m_mode = 7;
			}

			return;
		}

		for (ii = 0; ii < m_in_out.Length; ii++)
		{
			if (m_in_out[ii].IsClosePlaying())
			{
				playing = true;
			}
		}
		if (playing == false)
		{
			m_mode = 7;
		}
	}

	//----------------------------------------------------------
	/**
	 * @brief	Calcラッパー
	 * @param	NONE
	 * @return	NONE
	 */
	//----------------------------------------------------------
	protected override void Calc()
	{
		// Result mode goes straight to flow 174 without reading any input.
		if(m_result_flg == true)
		{
			m_next_flow_no = 174;
			m_out_wait_flg = true;

			return;
		}

		//【メニュー判定】
		int ii;
		bool hitFlg = false;

		// HitCheck runs before the early returns below, so the menu result is read on every call.
		ii = HitCheck();

		if(m_event_end == true)
		{
			// Touch result 0 is the dialog's single button; it plays the OK sound and leaves for
			// flow 10.
			if(m_dialog_manager.GetTouchResult() == 0)
			{
				// SE再生
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

				m_next_flow_no = 10;
				m_out_wait_flg = true;
			}
		
			return;
		}

		//【ロック解除演出中】
		if(m_unlock_wipe_wait == true)
		{
			// Input is ignored until the wipe that preceded the unlock animation finishes.
			if(m_wipe_manager.IsWipeAnime() == false )
			{
				m_unlock_wipe_wait = false;
			}

			return;
		}

		//【通常処理】
		if(0 <= ii)
		{
			// Hits 0 to 5 index m_next_tbl; an entry equal to this flow's own number is ignored.
			if ((0 <= ii) && (ii < C_BUTTON_NUM))
			{
				if (m_next_tbl[ii] != m_this_flow_no)
				{
					m_next_flow_no = m_next_tbl[ii];
					hitFlg = true;
					// Flow 11 also starts the wipe-in and resets LiveMode to 0.
					if (m_next_flow_no == 11)
					{
						m_wipe_manager.SetWipeInEnable(true);
						m_wipe_manager.WipeInPlay();
						TortezaMenuData.LiveMode = 0;
					}
				}
			}
			else if (ii == 9999)
			{
				// Hit value 9999 returns to the previous flow.
				m_next_flow_no = m_prev_flow_no;
				hitFlg = true;
			}
			else
			{
				// Any other non-negative hit value is used directly as the next flow number.
				m_next_flow_no = ii;
				hitFlg = true;
				if (m_next_flow_no == 11)
				{
					m_wipe_manager.SetWipeInEnable(true);
					m_wipe_manager.WipeInPlay();
				}
			}

			if (hitFlg)
			{
				m_out_wait_flg = true;
			}
		}

		// Runs even after a hit has requested an exit, so scrolling and board states keep
		// updating.
		ModeStatCale();		//ビンゴボードの表示等
	}

	//------------------------------------------------------------------------------------------
	/**
	 * \brief ボタンヒット判定
	 */
	//------------------------------------------------------------------------------------------
	private int HitCheck()
	{
		int ret = -1;
		
		for (int ii = 0; ii < 7; ii++)
		{
			int no = m_main_btn_scr[ii].GetHitNo();
			if (no >= 0)
			{
				ret = no;
				break;
			}
		}

		// The value returned is the main menu's touch result; Calc treats a negative value as no
		// hit.
		ret = m_main_menu.GetTouchResult();

		return ret;
	}

	//------------------------------------------------------------------------------------------
	/**
	 * \brief ビンゴ一覧の現在スクロールポイントから上から順にボードの情報を変える、スクロール移動した場合に呼ばれる関数
	 */
	//------------------------------------------------------------------------------------------
	private void BtnInfoChange(int ofsetNo)
	{
		// Slot ii shows data index ofsetNo+ii. Slots at or beyond m_list_data_num keep their
		// earlier content.
		for (int ii = 0; ii < C_BUTTON_NUM; ii++)
		{
			int dataIdx = ii + ofsetNo;
			

			if(dataIdx >= m_list_data_num)
			{
				continue;
			}

			SetBtnInfo(ii, dataIdx);
		}

		// With a positive offset, slot 5 is rewritten with the entry just above the window. For
		// offset 3, slots 0 to 4 show data 3 to 7 and slot 5 shows data 2.
		if(ofsetNo > 0)
		{
			int dataIdx = ofsetNo - 1;
			SetBtnInfo(5, dataIdx);
		}
	}

	//------------------------------------------------------------------------------------------
	/**
	 * \brief ビンゴボード情報セット
	 */
	//------------------------------------------------------------------------------------------
	private void SetBtnInfo(int ii, int dataIdx)
	{
		// The local named allBingo ends up true only when the board is not eNomal, and it is
		// passed as the fourth argument to SetInfo.
		bool allBingo = true;

		if(m_board_info[dataIdx].stat == eBoardStat.eNomal)
		{
			allBingo = false;
		}

		m_bingoBtn[ii].SetInfo(m_board_info[dataIdx].sheetNo, m_board_info[dataIdx].bingoLineNum, m_board_info[dataIdx].allBingo, allBingo, m_board_info[dataIdx].sheetColor, m_board_info[dataIdx].unlock_sheet_no, m_board_info[dataIdx].unlock_line_num);
		m_bingoBtn[ii].SetAreaId( m_board_info[dataIdx].areaId );
		// Records which data index this slot now shows; PlayBtnUnlockAnim uses it to find the slot
		// to animate.
		m_bingoBtn[ii].SetIdxNo( dataIdx );
	}

	//----------------------------------------------------------
	/**
	 * Obj作成
	 */
	//----------------------------------------------------------
	private GameObject ObjCreate(GameObject baseObj, GameObject createObj, GameObject preObj)
	{
		// Setting parent keeps the world position, so the local position is reset to zero on the
		// next line.
		createObj = GameObject.Instantiate(baseObj) as GameObject;
		createObj.transform.parent = preObj.transform;
		createObj.transform.localPosition = Vector3.zero;

		return createObj;
	}

	//----------------------------------------------------------
	/**
	 * モードステート用Calc
	 */
	//----------------------------------------------------------
	private void ModeStatCale()
	{
		int ii;

		// The scroll is updated only while enabled; tapping a board and unlocking both disable it.
		if(m_scroll_obj.enabled == true)
		{
			m_scroll_obj.Calc();

			if(m_scroll_obj.GetScrollChangeFlg() == true)
			{
				// The scroll point becomes the data offset used to refill all six buttons.
				int ofsetNo = m_scroll_obj.GetScrollPoint();

				BtnInfoChange(ofsetNo);
			}
		}

		switch(m_mode_stat)
		{
		case eModeStatId.eModeStatWait:		// タップ待ち状態
			CheckBtnActive();

			// ボタンが押されたか
			for(ii = 0; ii < C_BUTTON_NUM; ii++)
			{
				// The first button found in its fix animation becomes the tapped one, and
				// scrolling is disabled while it animates.
				if(m_bingoBtn[ii].m_btn_guiBase.IsFixAnim() == true)
				{
					m_fixBtnNo = ii;
					m_mode_stat = eModeStatId.eModeStatFixWait;

					// SE再生
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
					
					m_scroll_obj.enabled = false;

					// アニメ中はスクロール封印

					break;
				}
			}

			// スクロールしてるか
			if(m_scroll_obj.GetScrollFlg() == true)
			{
				m_mode_stat = eModeStatId.eModeStatScroll;
			}
			break;


		case eModeStatId.eModeStatScroll:		// スクロール中
			// Board buttons stay disabled while scrolling and are re-enabled on the call where
			// scrolling stops.
			bool FlgKeep = false;

			if(m_scroll_obj.GetScrollFlg() == false)
			{
				m_mode_stat = eModeStatId.eModeStatWait;
				FlgKeep = true;
			}
			AllButtomSetEnbled(FlgKeep);
			break;



		case eModeStatId.eModeStatFixWait:		// タップ確定後演出待ち
			// When the tapped button's fix animation ends, its area id is read for SetAreaData.
			if(m_bingoBtn[m_fixBtnNo].m_btn_guiBase.IsFixAnim() == false)
			{
				m_fixBtnId = m_bingoBtn[m_fixBtnNo].GetAreaId();
				m_mode_stat = eModeStatId.eModeStatFixEnd;
			}
			// Only the tapped button keeps advanced input enabled while the tap is resolved.
			for(ii = 0; ii < C_BUTTON_NUM; ii++)
			{
				if(ii == m_fixBtnNo)
				{
					m_bingoBtn[ii].m_btn_guiBase.SetBtnAdvancedEnabled(true);
				}
				else
				{
					m_bingoBtn[ii].m_btn_guiBase.SetBtnAdvancedEnabled(false);
				}
			}
			break;

		case eModeStatId.eModeStatFixEnd:		// タップ確定後演出後
			// Requests flow 174 and stores the tapped area id in TortezaMenuData.BingoAreaId.
			m_next_flow_no = 174;
			m_out_wait_flg = true;
			SetAreaData();


			break;

		case eModeStatId.eWebOpen:			// WEBView表示中
			// When the web view is no longer shown, input is restored and CheckWebJump may request
			// a jump to another screen.
			if(m_web_view_manager.GetView() == false)
			{
				AllButtonEnable(true);

				m_mode_stat = eModeStatId.eModeStatWait;

				

				if(CheckWebJump() == true)
				{
					m_out_wait_flg = true;
				}
			}
			break;




		case eModeStatId.eUnlock:			// ロック解除モード開始

			// Unlock start: scrolling and all buttons are disabled, then the current target's
			// animation is played.
			m_scroll_obj.enabled = false;

			AllButtonEnable(false);

			PlayBtnUnlockAnim();

			m_mode_stat = eModeStatId.eUnlockWait01;
			break;

		case eModeStatId.eUnlockWait01:		// ロック解除モード アニメ演出待ち

			// During the unlock animation this screen drives the button's Calc itself.
			m_bingoBtn[m_unlock_play_btn_no].Calc();

			if(m_bingoBtn[m_unlock_play_btn_no].IsUnlockAnimEnd() == true)
			{
				m_bingoBtn[m_unlock_play_btn_no].CloseLockText();

				for(ii = 0; ii < m_open_board_gui.Length; ii++)
				{
					m_open_board_gui[ii].Open();
				}

				m_mode_stat = eModeStatId.eUnlockWait02;

				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_sister_city), false);
			}



			break;

		case eModeStatId.eUnlockWait02:		// ロック解除モード アニメ演出待ち2

			// Waits for panel 1's open animation to finish before starting the timed hold.
			if(m_open_board_gui[1].IsOpenPlaying() == false)
			{
				m_anim_timer = 0.0f;
				m_mode_stat = eModeStatId.eUnlockWait03;
			}

			break;

		case eModeStatId.eUnlockWait03:		// ロック解除モード アニメ演出待ち3

			// With C_UNLOCK_TIME at 1.0, this adds frame deltas until about one second has passed,
			// then closes panel 1.
			m_anim_timer += Time.deltaTime;

			if(m_anim_timer >= C_UNLOCK_TIME )
			{
				m_anim_timer = 0.0f;

				m_open_board_gui[1].Close();

				m_mode_stat = eModeStatId.eUnlockWait04;
			}

			break;

		case eModeStatId.eUnlockWait04:		// ロック解除モード アニメ演出待ち4

			if(m_open_board_gui[1].IsClosePlaying() == false)
			{
				// The board is marked open only here, and the list is redrawn so its slot shows
				// the unlocked state.
				m_open_board_gui[0].Close();

				m_board_info[m_unlock_DataNo].stat = eBoardStat.eNomal;		// ロック状態をオープン状態に変更
				BtnInfoChange(m_unlock_scrNo);								// 対象のビンゴボードの情報を変更

				AllButtonEnable(false);

				m_mode_stat = eModeStatId.eUnlockWait05;
			}

			break;

		case eModeStatId.eUnlockWait05:		// ロック解除モード アニメ演出待ち5

			// Moves to the next queued board. After the last one, scrolling and input return;
			// otherwise the list scrolls to the next target and eUnlock runs again.
			m_unlock_play_no++;

			if(m_unlock_play_no >= m_unlock_num)
			{
				m_scroll_obj.enabled = true;

				AllButtonEnable(true);

				m_unlock_mode = false;

				m_mode_stat = eModeStatId.eModeStatWait;
			}
			else
			{
				UnlockModeStartScrollPoint();
				m_mode_stat = eModeStatId.eUnlock;
			}

			break;

		case eModeStatId.eModeStatNext:		// 次画面へのシーン移行判定
			break;
		}
	}

	//------------------------------------------------------------------------------------------
	/**
	 * \brief 選択されたビンゴエリアIDの保存
	 */
	//------------------------------------------------------------------------------------------
	private void SetAreaData()
	{
		TortezaMenuData.BingoAreaId = m_fixBtnId;
	}

	//------------------------------------------------------------------------------------------
	/**
	 * \brief ビンゴボードの有効無効
	 */
	//------------------------------------------------------------------------------------------
	void AllButtomSetEnbled(bool flg)
	{
		for(int ii = 0; ii < C_BUTTON_NUM; ii++)
		{
			m_bingoBtn[ii].SetBtnEnabled(flg);
		}

		CheckBtnActive();
	}

	//------------------------------------------------------------------------------------------
	/**
	 * \brief ボタンの有効状態が変わったかのチェック
	 */
	//------------------------------------------------------------------------------------------
	private void CheckBtnActive()
	{
	}



	//------------------------------------------------------------------------------------------
	/**
	 * \brief WEBView判定
	 * @return	TRUE：次フロー設定完了
	 */
	//------------------------------------------------------------------------------------------
	public	bool	CheckWebJump()
	{
		// Maps the web view's return value to a flow. Values 7 and others leave the flow unchanged
		// and return false, so the screen stays.
		bool retFlg = false;

		int retVal = m_web_view_manager.GetReturnVal();

		switch(retVal)
		{
		case 1:			// アイテムガチャ画面
			m_next_flow_no = 402;
			// Values 1 and 2 both go to flow 402 and differ only in CardGachaPageFlg; both pass
			// GetEventVal on as JumpId.
			TortezaMenuData.CardGachaPageFlg = true;
			int eventId = m_web_view_manager.GetEventVal();
			TortezaMenuData.JumpId = eventId;
			retFlg = true;
			
			break;

		case 2:			// カードガチャ画面
			m_next_flow_no = 402;
			TortezaMenuData.CardGachaPageFlg = false;
			eventId = m_web_view_manager.GetEventVal();
			TortezaMenuData.JumpId = eventId;
			retFlg = true;
			break;

		case 3:			// メインメニューに戻る
			m_next_flow_no = 14;
			retFlg = true;
			break;

		case 4:			// ビンゴミッション
			m_next_flow_no = 462;
			eventId = m_web_view_manager.GetEventVal();
			TortezaMenuData.JumpId = eventId;
			retFlg = true;
			break;

		case 5:			// カードガチャ結果画面
			int gachaId = m_web_view_manager.GetEventVal();
			m_next_flow_no = 162;
			TortezaMenuData.JumpId = gachaId;
			retFlg = true;
			break;

		case 6:			// ライブ選択画面
			m_next_flow_no = 11;
			// Value 6 goes to flow 11 with LiveMode reset, as a menu hit to flow 11 does.
			TortezaMenuData.LiveMode = 0;
			retFlg = true;
			break;

		case 7:			// 閉じる
			break;

		default:
			break;
		}

		return retFlg;
	}

	//------------------------------------------------------------------------------------------
	/**
	 * \brief 背景テクスチャ読み込み開始
	 */
	//------------------------------------------------------------------------------------------
	private void LoadBgTexStart()
	{
		// m_tex_load_flg prevents a second load from starting while one is pending;
		// LoadBgTexLoading clears it when done.
		int evetId = 1;

		// ドロップダウンリストからの遷移か判定
		if(m_tex_load_flg == false )
		{
			evetId = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
			// "D4" zero-pads the id to four digits, so id 7 becomes "0007".
			string str = evetId.ToString("D4");

			string texName = C_EVENT_BG_TEX + str + ".png";

			if(texName != string.Empty )
			{
				m_asset_loader.FileName = texName;
				m_asset_loader.LocalLoadBundle(0);

				m_tex_load_flg = true;
			}
			else
			{
				Debug.Log("no name");
			}
		}
	}

	//------------------------------------------------------------------------------------------
	/**
	 * \brief 背景テクスチャ読み込み完了待ち
	 */
	//------------------------------------------------------------------------------------------
	private bool	LoadBgTexLoading()
	{
		// Returns true while the file exists and is still loading. It returns false once the
		// sprite is built or when no file exists.
		bool ret = true;

		if(m_asset_loader.ExistsFileFlg == true )
		{
			// アセットロード済みか
			if(m_asset_loader.GetLoadComp() == true )
			{
				// Textureに変換する
				Texture2D tex = m_asset_loader.CreateTexture2D();
				// The sprite covers the 640x886 region from the texture's origin, with a centred
				// pivot and one pixel per unit.
				m_bg_sp = Sprite.Create(tex, new Rect(0.0f, 0.0f, 640.0f, 886.0f), new Vector2( 0.5f,0.5f), 1.0f);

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

	//------------------------------------------------------------------------------------------
	/**
	 * \brief 背景へのテクスチャ適用
	 */
	//------------------------------------------------------------------------------------------
	private void SetBG()
	{
		// 背景にイベントの背景テクスチャを設定
		m_bg_render.sprite = m_bg_sp;
	}

	//------------------------------------------------------------------------------------------
	/**
	 * \brief 現在選んでいるイベントページの開催期間内判定
	 */
	//------------------------------------------------------------------------------------------
	private bool	EventEndCheck()
	{
		// Sorts the shared event list in place by id before looking up the selected event.
		bool ret = false;

		// IDの昇順にソート
		m_event_list_res.eventList.Sort((aa, bb) => aa.id - bb.id);

		// 選ばれているイベントIDを取得
		int nowEventId = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
		// イベント一覧からIDの合致するデータを検索
		qualanex.entity.Event tgtEvent = m_event_list_res.eventList.Find(i => i.id == nowEventId);

		// DateTime(年、月、日、時、分、秒)
		DateTime endDateTime = tgtEvent.endEventDate;
		// 現在の時間を取得
		DateTime nowDateTime = DateTime.Now;

		// A positive result means the end time is later than the local clock, so the event is
		// still running; equal or past returns false.
		int compVal = DateTime.Compare(endDateTime, nowDateTime);

		// 期限の終了日時より現在の日時が小さい場合
		if(compVal > 0)
		{
			ret = true;
		}

		return ret;
	}

	//------------------------------------------------------------------------------------------
	/**
	 * \brief 通信結果からビンゴボード一覧を作成する前の下準備
	 */
	//------------------------------------------------------------------------------------------
	private void InitDataSet()
	{
		int ii, jj;
		int dataNum = 0;

		// The bingo list defines the boards. The event detail decides which are open and supplies
		// the cleared lines.
		List<Area> bingoArea = m_bingo_list_res.areaList;			// ビンゴ一覧
		List<Area> eventDetileArea = m_event_detile_res.areaList;	// イベント詳細

		int areaId = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];

		dataNum = bingoArea.Count;
		// An empty list returns early and leaves m_list_data_num and m_board_info as they were.
		if(dataNum <= 0)
		{
			Debug.Log("No Sheet !");
			return;
		}

		m_list_data_num = dataNum;

		m_board_info = new sBoardInfo[m_list_data_num];		// ボードの情報

		// Every board starts locked and unsaved until the detail response proves otherwise.
		for (ii = 0; ii < m_list_data_num; ii++)
		{
			m_board_info[ii].areaId = 0;
			m_board_info[ii].allBingo = false;
			m_board_info[ii].firstOpen = false;
			m_board_info[ii].stat = eBoardStat.eLock;
			m_board_info[ii].saveData = false;
		}

		// IDの昇順にソート
		bingoArea.Sort((aa, bb) => aa.id - bb.id);

		for(ii = 0; ii < bingoArea.Count; ii++)
		{
			m_board_info[ii].areaId = bingoArea[ii].id;

			qualanex.entity.Bingo bingo = bingoArea[ii].bingo;

			m_board_info[ii].sheetNo = bingo.no;
			m_board_info[ii].sheetColor = bingo.color;

			// A displayOpenAreaId of 0 or less marks a board as open from the start; otherwise it
			// names the sheet number whose lines unlock this board.
			if(bingo.displayOpenAreaId <= 0)
			{
				m_board_info[ii].firstOpen = true;
			}
			else
			{
				m_board_info[ii].unlock_sheet_no = bingo.displayOpenAreaId;
			}
		}

		// ビンゴボード一覧に対してイベント詳細にエリアIDが有るか判定して存在したらオープン状態とする。
		for(ii = 0; ii < m_list_data_num; ii++)
		{
			int tgtAreaId = bingoArea[ii].id;

			// An area present in the event detail counts as open and is saved as unlocked.
			Area area = eventDetileArea.Find(aa => aa.id == tgtAreaId);

			if(area == null)
			{
				continue;
			}
			else
			{
				m_board_info[ii].stat = eBoardStat.eNomal;
				m_board_info[ii].saveData = true;
			}
		}

		// IDの昇順にソート
		bingoArea.Sort((aa, bb) => aa.id - bb.id);

		// ビンゴボード親シートナンバーから子供に行数を纏わせる。
		for (ii = 0; ii < m_list_data_num; ii++)
		{
			if(m_board_info[ii].unlock_sheet_no <= 0)
			{
				continue;
			}

			for(jj = 0; jj < bingoArea.Count; jj++)
			{
				if (bingoArea[jj].bingo.no != m_board_info[ii].unlock_sheet_no)
				{
					continue;
				}

				m_board_info[ii].unlock_line_num = bingoArea[jj].bingo.clearBingoiCount;
			}
		}

		//【各ビンゴボードの達成ライン数を調べる】
		bool userBingoFlg = false;

		List<UserBingoLine> userBingoLine = m_event_detile_res.userBingoLineList;

		// With a null or empty line list, no lines are counted and every bingoLineNum stays 0.
		if(userBingoLine == null)
		{
			userBingoFlg = true;
		}

		if(userBingoFlg == false)
		{
			if(userBingoLine.Count <= 0)
			{
				userBingoFlg = true;
			}
		}

		if(userBingoFlg == false)
		{
			// A line counts toward its board only when its areaId matches, it is not a reach and
			// it is cleared.
			for(ii = 0; ii < userBingoLine.Count; ii++)
			{
				for (jj = 0; jj < m_list_data_num; jj++)
				{
					if (m_board_info[jj].areaId != userBingoLine[ii].areaId)
					{
						continue;
					}

					if(userBingoLine[ii].reach == true)
					{
						continue;
					}

					if(userBingoLine[ii].clear == false)
					{
						continue;
					}

					m_board_info[jj].bingoLineNum++;

					// allBingo is set once 12 cleared lines have been counted for the board.
					if(m_board_info[jj].bingoLineNum >= 12)
					{
						m_board_info[jj].allBingo = true;
					}
				}
			}
		}
		//【各ビンゴボードの達成ライン数を調べる】


		//【各ビンゴボードのロック解除条件を調査】
		// ビンゴラインが解放するのに足りているか
		for (ii = 0; ii < m_list_data_num; ii++)
		{
			if(m_board_info[ii].unlock_sheet_no <= 0)
			{
				continue;
			}

			for(jj = 0; jj < m_list_data_num; jj++)
			{
				if (m_board_info[ii].unlock_sheet_no != m_board_info[jj].sheetNo)
				{
					continue;
				}

				int tgtClearLIne = m_board_info[ii].unlock_line_num;
				tgtClearLIne = tgtClearLIne - m_board_info[jj].bingoLineNum;
				if(tgtClearLIne <= 0)
				{
					tgtClearLIne = 0;
				}

				m_board_info[ii].unlock_line_num = tgtClearLIne;
			}
		}
		//【各ビンゴボードのロック解除条件を調査】
	}

	//------------------------------------------------------------------------------------------
	/**
	 * \brief ビンゴボードでロック解除するエリアがあったかのチェック
	 */
	//------------------------------------------------------------------------------------------
	private void LockModeCheck()
	{
		// Resets the queue counters so that a repeated check starts from the first target.
		m_unlock_num = 0;
		m_unlock_play_no = 0;

		int ii;

		// ビンゴボード用の保存配列取得
		for(ii = 0; ii < m_list_data_num; ii++ )
		{
			if(m_board_info[ii].firstOpen == false )
			{
				continue;
			}
			else
			{
				TortezaMenuData.SetBingoSheetData(ii, true);
			}
		}

		// 解除されたものがあるかの確認。
		for(ii = 0; ii < m_list_data_num; ii++ )
		{
			// A board is queued when it is open now, was not open from the start, and its saved
			// flag is still false.
			if(m_board_info[ii].stat != eBoardStat.eNomal)
			{
				continue;
			}

			if(m_board_info[ii].firstOpen == true)
			{
				continue;
			}

			bool unLock = TortezaMenuData.GetBingoSheetData(ii);

			if(unLock == false)
			{
				m_unlock_num++;
			}
		}

		if(m_unlock_num > 0 )
		{
			m_unlock_mode = true;
			// Filled in ascending data index, so boards unlock in list order.
			m_unlock_arr = new int[m_unlock_num];

			int index = 0;
			for(ii = 0; ii < m_list_data_num; ii++ )
			{
				if(m_board_info[ii].stat != eBoardStat.eNomal)
				{
					continue;
				}

				if(m_board_info[ii].firstOpen == true)
				{
					continue;
				}

				bool unLock = TortezaMenuData.GetBingoSheetData(ii);

				if(unLock == false)
				{
					// Queued boards show as locked again until eUnlockWait04 opens them during the
					// animation.
					m_board_info[ii].stat = eBoardStat.eLock;
					m_unlock_arr[index] = ii;
					index++;
				}
			}
			// Scrolls to the first target before the screen opens.
			UnlockModeStartScrollPoint();
		}

		// ビンゴボード用の保存配列に保存状態の更新
		for(ii = 0; ii < m_list_data_num; ii++ )
		{
			// Saved flags are overwritten with the current open state, so boards animated now are
			// not queued on the next visit.
			TortezaMenuData.SetBingoSheetData(ii, m_board_info[ii].saveData);
		}

		m_unlock_wipe_wait = m_unlock_mode;
	}

	//---------------------------------------------------------
	/**
	 * @brief   ルールボタンが押された時の処理
	 */
	//---------------------------------------------------------
	public void RuleButtonHit(int no)
	{
		// Button 0 opens the event's detailUrl under "WebView/" with a single close button,
		// disables input and waits in eWebOpen.
		if( no == 0 )
		{
			Debug.Log("Wab_Open");

			qualanex.entity.Event tgtEvent = m_event_list_res.eventList.Find(aa => aa.id == m_event_id );

			m_web_view_manager.SetBaseURL( string.Empty , false);
			m_web_view_manager.SetURL( "WebView/" + tgtEvent.detailUrl );
			m_web_view_manager.SetButtonNum( 1 , true );
			m_web_view_manager.SetText( 0 , "閉じる" );
			m_web_view_manager.Open();
			AllButtonEnable(false);
			m_mode_stat = eModeStatId.eWebOpen;
		}

		if(no == 1)
		{
			// Button 1 leaves for flow 171 and resets select parameter 10 to 0.
			m_next_flow_no = 171;		// イベント一覧からのビンゴボード画面に戻すフロー番号
			m_out_wait_flg = true;

			// ビンゴ一覧に戻るにはイベントタスクのページを戻す
			TortezaMenuData.SetSelectParam( 10, 0 );
		}

		// SE再生
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
	}

	public void AllButtonEnable(bool enable)
	{
		int ii;

		// Covers the navigation buttons and all six board buttons; the unlock and web view states
		// use it to freeze input.
		for(ii = 0; ii < m_btn_obj.Length; ii++)
		{
			m_btn_obj[ii].SetBtnAdvancedEnabled(enable);
		}

		for(ii = 0; ii < m_bingoBtn_obj_tbl.Length; ii++)
		{
			m_bingoBtn[ii].SetBtnEnabled(enable);
		}
	}

	//------------------------------------------------------------------------------------------
	/**
	 * \brief ロックが解除された場合のスクロール開始位置
	 */
	//------------------------------------------------------------------------------------------
	void UnlockModeStartScrollPoint()
	{
		// Nothing is queued, so the scroll position is left as it is.
		if(m_unlock_num <= 0)
		{
			return;
		}

		int scrNo = m_unlock_arr[m_unlock_play_no];

		m_unlock_DataNo = scrNo;

		// The highest scroll offset is the board count minus the scroll's last view count. For 12
		// boards and 3, targets above 9 clamp to 9. At 4 or less the list is not moved and
		// m_unlock_scrNo keeps its previous value.
		int enableMaxNo = m_list_data_num - m_scroll_obj.m_last_view_num;
		if(enableMaxNo <= 4)
		{
			return;
		}

		if(enableMaxNo <= scrNo)
		{
			scrNo = enableMaxNo;
		}

		m_unlock_scrNo = scrNo;

		m_scroll_obj.InitScrollSet(m_unlock_scrNo);

		BtnInfoChange(m_unlock_scrNo);
	}


	//------------------------------------------------------------------------------------------
	/**
	 * \brief ロックが有る場合再生開始
	 */
	//------------------------------------------------------------------------------------------
	void PlayBtnUnlockAnim()
	{
		int ii;

		// Finds the slot currently showing the target data index. If none shows it,
		// m_unlock_play_btn_no keeps its previous value.
		int scrNo = m_unlock_arr[m_unlock_play_no];

		for(ii = 0; ii < C_BUTTON_NUM; ii++)
		{
			if(m_bingoBtn[ii].GetIdxNo() != scrNo)
			{
				continue;
			}

			m_unlock_play_btn_no = ii;

			m_bingoBtn[ii].PlatyUnlockAnim();

			break;
		}

		// The lock sound plays whether or not a matching slot was found.
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_sister_city_lock), false);
	}

	//------------------------------------------------------------------------------------------
	/**
	 * \brief ビンゴボードの開催期限終了
	 */
	//------------------------------------------------------------------------------------------
	private void OpenEventEndDialog()
	{
		// Uses the same dialog setup and z position as OpenConnectErrDialog; only the text
		// differs.
		m_dialog_manager.SetDialogType(0);
		m_dialog_manager.SetButtonType(1);
		m_dialog_manager.SetTitle(0);
		m_dialog_manager.SetButtonTex(0, 0);
		m_dialog_manager.SetTextCanvasParentFalse(true);

		m_dialog_manager.SetText("イベントの期間が\n終了しました\nホームに戻ります");

		m_dialog_manager.Open();

		var pos = m_dialog_manager.transform.localPosition;
		pos.z = 500;
		m_dialog_manager.transform.localPosition = pos;

		m_mode = 2;
	}

	//------------------------------------------------------------------------------------------
	/**
	 * \brief ビンゴボードの通信エラー
	 */
	//------------------------------------------------------------------------------------------
	private void OpenConnectErrDialog()
	{
		// Uses the same setup as the event-end dialog with an error message; Calc's touch check
		// then leads to flow 10.
		m_dialog_manager.SetDialogType(0);
		m_dialog_manager.SetButtonType(1);
		m_dialog_manager.SetTitle(0);
		m_dialog_manager.SetButtonTex(0, 0);
		m_dialog_manager.SetTextCanvasParentFalse(true);

		m_dialog_manager.SetText("通信に\n失敗しました\nホームに戻ります");


		m_dialog_manager.Open();

		var pos = m_dialog_manager.transform.localPosition;
		pos.z = 500;
		m_dialog_manager.transform.localPosition = pos;

		m_mode = 2;
	}
}
