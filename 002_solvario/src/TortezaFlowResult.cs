/*
 * Runs the screens shown after a song, as a state machine: Calc performs the step named by
 * m_result_mode once per call, and ModelCalc animates the avatar model beside it. Init publishes
 * the play result to TortezaMenuData and snapshots pre-update levels. The steps then send the
 * finish request, load a rank voice, and pass through the score, gauge, card, event, member level,
 * area and guest panels. Steps share timers, reward buffers and counters held in fields, and each
 * step sets its successor. A retired play leaves after the score panel, or after the bingo result
 * during a bingo live.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using dtsyachi;
using qualanex.entity;
using qualanex.response;

public class TortezaFlowResult : TortezaFlowBase
{
	/// <summary>
	/// Seconds the card panels wait for card images before filling their slots anyway. Result03Set
	/// and ResultSisterCardSet reset m_load_wait_timer to this value. The open-wait steps count it
	/// down with Time.deltaTime, so a slow load delays the flip animation by about five seconds at
	/// most after the panel opens.
	/// </summary>
	private const float C_LOAD_WAIT_TIMER = 5f;
	
	//-------------------------------------------------
	public TortezaResult01 m_result01; // リザルト１
	public TortezaResult02 m_result02; // リザルト２
	public TortezaResult03 m_result03; // リザルト３
	public TortezaResult04 m_result04; // リザルト４
	public TortezaResult05 m_result05; // リザルト５
	public LanrarelResultSister m_result_sister; // リザルト管理
	public PelsanexFlowEventResult m_event_result; // リザルトイベント
	public PelsanexFlowEventBingoResult m_event_bingo_result;// リザルトビンゴ
	public PelsanexCommonGetIn m_get_in; // 取得演出（共通）
	public GameObject[] m_result_obj_tbl;

	public TortezaDialogManager m_dialog_manager; // ダイアログ
	public GameObject m_bgm_obj;
	public CguiBase m_touch_sign;
	public TortezaAssetLoader m_asset_loader;
	
	/// <summary>
	/// Flow numbers read from m_data_str_tbl in Init: entry 2 holds the count and entries 3 onward
	/// hold the values. Index 0 is used here as the next flow when no event live flag is set, both
	/// in EndCalc and on the retire success path of ResponseCalc.
	/// </summary>
	protected int[] m_next_tbl;
	
	//-------------------------------------------------
	// リザルト
	//-------------------------------------------------
	//リザルト
	private float m_timer;
	
	//プレーパー＆スコア
	private int m_play_par_tar; //加算目標
	/// <summary>
	/// Result01Set copies these targets, together with m_play_par_tar above, from the result, and
	/// Result01PlayParAndScore counts them up linearly. m_play_par_tar holds PlayPercentage times
	/// 100, truncated, so 0.873 gives 87.
	/// </summary>
	private int m_parfect_tar;
	private int m_good_tar;
	private int m_ok_tar;
	private int m_miss_tar;
	private int m_max_combo_tar;
	private int m_score_tar;

	//経験値＆コイン
	private int m_coin_tar;
	/// <summary>
	/// m_coin_tar and m_exp_tar are the sums of coin and ex over the entries of the finish response
	/// reward list. ResponseCalc resets them to zero and sums them, and the second panel counts
	/// them up.
	/// </summary>
	private int m_exp_tar;
	/// <summary>
	/// How far the player rank gauge travels on the second panel, in whole levels: levels gained
	/// plus the new gauge fraction minus the old one. For example, level 3 at 0.8 rising to level 4
	/// at 0.3 gives 1 + 0.3 - 0.8 = 0.5. Result05OpenWait also reads it to decide whether to start
	/// the gauge sound.
	/// </summary>
	private float m_gage_tar;
	/// <summary>
	/// Number of whole-level crossings already shown during Result02Anime. It decides when the next
	/// rank-up mark fires, and it is subtracted from the gauge so the bar wraps back after each
	/// level.
	/// </summary>
	private int m_rank_up_view_cnt;
	
	//カード
	private int m_card_num;
	/// <summary>
	/// Card ids for the card panel. Init allocates twelve slots, and ResponseCalc fills at most
	/// twelve, one per unit of cardQuantity. ResultSisterCardSet later replaces the array with one
	/// sized to the area reward cards.
	/// </summary>
	private int[] m_get_card_tbl;
	/// <summary>
	/// Index of the next card slot to flip. It is reset to 0 when a card panel finishes opening and
	/// advances by one per flip.
	/// </summary>
	private int m_card_open_no;
	
	//アバター
	List<int> m_get_avatar_tbl;
	
	/// <summary>
	/// Read from TortezaMenuData.GetBoolParam in Result04Set. When false, the guest panel waits for
	/// its own button and may send a friend request; when true, a plain tap closes it.
	/// </summary>
	private bool m_friend_flg; //フレンドかどうか
	private bool m_request_flg; //申請したか
	private bool m_fullcombo_flg;
	/// <summary>
	/// Set in Result01Set when the integer score is strictly above SelMusicHighScore, so matching
	/// the old best score does not show the new-record mark.
	/// </summary>
	private bool m_newrecord_flg;
	/// <summary>
	/// True for CLEAR_NORMAL and CLEAR_MISSION. It chooses the evaluation, the model motion and the
	/// success or failure animation on the score panel.
	/// </summary>
	private bool m_success_flg;
	
	private bool m_rankup_flg;
	/// <summary>
	/// Cleared in Init. While it is false, InAnimeStartCalc loads the avatar model and both Calc
	/// and OutAnimeStartCalc run ModelCalc. While it is true, the title bar is hidden and the model
	/// logic is skipped.
	/// </summary>
	private bool m_retire_flg; //リタイア終了（リタイアしてクリアボタンを押す。リザルト表示しない）
	/// <summary>
	/// True when TortezaMenuData.LiveMode is 1. Together with the event live flags it picks the
	/// NORMAL or MISSION result type in Init, and when true it bypasses the area clear panels in
	/// Result05CloseWait.
	/// </summary>
	private bool m_live_flg; //ライブかどうか
	/// <summary>
	/// Computed once in Init and published as select param 4. Terms of type 5 count as met whenever
	/// it is nonzero.
	/// </summary>
	private int m_fullcombo_type; //0:何もなし 1:グット演出 2:パーフェクト演出

	/// <summary>
	/// Maps an eRank integer to the index the score panel displays, in reverse: rank value 0 shows
	/// as 5, 1 as 4, and so on up to 5 as 0. Init fills it, and Result01Set indexes it with
	/// PlayRank, ScoreRank and TotalRank.
	/// </summary>
	private int[] m_rank_view_tbl;
	/// <summary>
	/// Holds an eDialogFlow value as int and selects the request step in ResponseCalc. Init starts
	/// it at finish_clear_response.
	/// </summary>
	private int m_dialog_flow;
	
	//-------------------------------------------------
	//アバター
	
	TortezaResultMemberLv[] m_result_member_lv_tbl;
	List<Reward> m_city_comp_reward_list;
	/// <summary>
	/// Reward list of the finish response. It is kept for the coin and experience sums and for
	/// counting marathon points in ResultEventSet. It may be null, and both of those uses check for
	/// that.
	/// </summary>
	private List<Reward> m_reward_list;
	AreaResponse m_area_response;
	
	/// <summary>
	/// m_old_lv, m_old_exp and m_old_gage hold the player's level, experience and gauge fraction
	/// from before the result was applied. Init fills the first two from GetUpdateData, and
	/// Result02Set derives the gauge from them.
	/// </summary>
	private int m_old_lv; //レベル
	private float m_old_exp; //経験値
	private float m_old_gage; //ゲージ（経験値）
	/// <summary>
	/// The three member tables are indexed 0 to 5 by avatar member. They keep each member's level,
	/// experience and total experience as read in Init, so Result05Set can compare them with the
	/// values read after the update.
	/// </summary>
	private int[] m_member_lv_tbl; //メンバーレベル
	private int[] m_member_exp_tbl; //メンバー経験値
	private int[] m_member_total_exp_tbl;
	
	/// <summary>
	/// Per-member gauge distance in levels, built in Result05Set the same way as m_gage_tar.
	/// Members whose Favorite is false get 0, so their bar does not move.
	/// </summary>
	private float[] m_member_gage_tar_tbl;
	private float[] m_member_old_gage_tbl;
	/// <summary>
	/// Level crossings already shown for each member during Result05Anime. The count is added to
	/// the old level for the displayed level and subtracted from the gauge so the bar wraps.
	/// </summary>
	private int[] m_member_view_lv_tbl;
	/// <summary>
	/// Experience gained per member: TotalExp after the update minus the snapshot from Init.
	/// Result05Anime counts it up.
	/// </summary>
	private int[] m_member_get_exp_tbl;
	
	//-------------------------------------------------
	//3dモデル
	
	int m_model_mode;
	
	Vector3 m_model_pos;
	Vector3 m_model_tar_pos;
	Vector3 m_model_rot;
	Vector3 m_model_tar_rot;
	/// <summary>
	/// Reused by ModelCalc as the speed of the current movement, in units or degrees per second.
	/// Each step multiplies it by Time.deltaTime.
	/// </summary>
	float m_model_timer;
	
	//-------------------------------------------------
	int m_old_sta_max; //スタミナ最大
	/// <summary>
	/// m_old_sta_max and this field are snapshots taken in Init. Result02Anime subtracts them from
	/// the current maxima to word the rank-up dialog.
	/// </summary>
	int m_old_friend_max; //マイフレンド最大数
	/// <summary>
	/// Chosen from the total rank in Result01Set and played in Result01Hyouka. ModelCalc switches
	/// back to motion 0 after this motion ends only when the value is 5.
	/// </summary>
	int m_model_motion_no;
	/// <summary>
	/// Set in Init when the incoming ResultType is RETIRE, before Init rewrites the type. It blocks
	/// the full combo mark, picks the retire animation, and makes Result01CloseWait end the flow
	/// instead of opening the second panel.
	/// </summary>
	bool m_retire_finish_flg;//リタイアフラグ
	
	//-------------------------------------------------
	// チュートリアル
	
	GameObject m_tutorial_obj;
	TortezaTutorial m_tutorial_scr;
	
	/// <summary>
	/// m_tutorial_no is the step last asked of SetTutorialObj; it becomes 99 once handled.
	/// m_check_tutorial_no records the last step shown. A hook in Calc fires the next step only
	/// when m_check_tutorial_no equals the previous step, so each step runs once and the chain
	/// needs the panels to be visited in order. Starting both at 50, as Init does for one chapter,
	/// matches no hook, so no tutorial window appears.
	/// </summary>
	int m_tutorial_no;
	int m_check_tutorial_no;
	
	solvario.gui.CsyGUITutorialWindow m_tutorial_window;
	bool m_tutorial_touch_stop_flg;
	
	// ------------------------------------------------
	// 取得演出
	float m_load_wait_timer;
	/// <summary>
	/// Index into m_reward_buf_list of the next reward to show in the get-in animation. It is
	/// incremented after each open, and the wait steps compare it with the list count to decide
	/// whether more rewards remain.
	/// </summary>
	int m_count;
	/// <summary>
	/// Amount for the current get-in animation. ConvertRewardChangeToGiftIn writes it, it is passed
	/// to m_get_in.Open, and ResultSisterSet resets it to 0.
	/// </summary>
	int m_reward_num;
	/// <summary>
	/// Rewards queued for the current get-in or card sequence. Depending on the panel, it holds the
	/// first reward list, a filtered copy of the area first rewards, or the area complete rewards.
	/// </summary>
	List<Reward> m_reward_buf_list;
	
	// ------------------------------------------------
	// 突破分岐(記憶の片鱗獲得時に使用)
	bool m_up_check;
	
	// ------------------------------------------------
	// ダイアログテクチャ
	int m_induction_tex_no;
	/// <summary>
	/// True for any result that is not a clear. CheckDialogTexCount uses it to choose between the
	/// clear counter and the failure counters.
	/// </summary>
	bool m_not_clear_flg;
	/// <summary>
	/// An eResultMode stored as int: the step to resume after the induction dialog closes, or at
	/// once when its texture file is missing.
	/// </summary>
	int m_next_result_mode;
	
	// 失敗開始ダイアログ
	bool m_not_clear_view_flg;
	// クリア回数カウントダイアログ
	bool m_game_clear_cnt_view_flg;
	// マラソン特殊条件ダイアログ
	bool m_marathon_toku_movie_cnt_view_flg;
	// ビンゴ特殊ミッション条件ダイアログ
	bool m_bingo_toku_movie_cnt_view_flg;

	//-----------------------------------------------------
	/*
	 * ビンゴ、ランキングタイムアタックでリタイアした場合に
	 * クリアボタンを押した時の処理（基本はboolでtrueの時だけ処理）
	 */
	bool m_event_bingo_retire_flg = false;
	
	//------------------------------------------------------
	// キャラボイス
	TortezaAudioClip                    m_voice_audio;
	
	//-------------------------------------------------
	CsyResultData m_result_data;

	/// <summary>
	/// Steps of Calc. Each handler assigns the next step explicitly, so the declaration order does
	/// not define the sequence.
	/// </summary>
	enum eResultMode
	{
		response,
		result01_set,		//リザルト１セット
		result01_open_wait,	//リザルト１オープン
		result01_play_par_and_score_start_wait,
		result01_play_par_and_score,
		result01_full_new,
		result01_play_rank,
		result01_score_rank,
		result01_total_rank,
		result01_suc_fail,	//クリア失敗
		result01_hyouka,	//評価
		result01_reward_item_set,
		result01_reward_item_open,
		result01_reward_item_wait,
		result01_touch_wait,//リザルト１タッチ待ち
		result01_close_wait,//リザルト１クローズ待ち

		result02_set,		//リザルト２セット
		result02_open_wait,	//リザルト２オープン
		result02_anime,	//リザルト２アニメ
		result02_dialog_wait,
		result02_touch_wait,//リザルト２タッチ待ち
		result02_close_wait,//リザルト２クローズ待ち

		result03_set,		//リザルト３セット
		result03_open_wait,	//リザルト３オープン
		result03_anime,
		result03_touch_wait,//リザルト３タッチ待ち
		result03_close_wait,//リザルト３クローズ待ち

		result04_set,		//リザルト４セット
		result04_open_wait,	//リザルト４オープン
		result04_anime,
		result04_touch_wait,//リザルト４タッチ待ち
		result04_guest_request,
		result04_guest_request_wait,
		result04_guest_request_error,
		result04_guest_dialog_wait,
		result04_close_wait,//リザルト４クローズ待ち
		
		result05_set,//アバターレベルアップ結果セット
		result05_open_wait,//アバターレベルアップ結果オープン待ち
		result05_anime,
		result05_touch_wait,
		result05_close_wait,//アバターレベルアップ結果クローズ待ち
		
		
		result_sister_set, //千橋の結果セット
		result_sister_open_wait,
		result_sister_wait,
		result_sister_reward_item_open,
		result_sister_reward_item_wait,
		result_sister_card_set, //千橋のカードセット.
		result_sister_card_open_wait,
		result_sister_card_anium,
		result_sister_card_close,
		result_sister_card_close_wait,
		result_parfect_open_wait, //千橋の花丸再生.
		result_parfect_wait,
		result_parfect_reward_item,
		result_parfect_reward_item_wait,
		result_sister_touch_wait,
		result_sister_close_wait,
		
		result_event_set,
		result_event_dialog_wait,
		result_event_wait,
		
		result_event_bingo_set,
		result_event_bingo_dialog_wait,
		result_event_bingo_wait,
			
		dialog_tex_load_set,
		dialog_tex_load_wait,
			
		dialog_open,
		dialog_wait,
		
		//ダウンロードが必要な音声がある場合、ダウンロードチェック
		result_voice_download_set,
		result_voice_download_wait,
		result_voice_load_set,
		result_voice_load_wait,
		
		end,
	}
	
	/// <summary>
	/// Current step. Init sets it to response, and each handler writes the next one when it
	/// finishes.
	/// </summary>
	private eResultMode m_result_mode;

	public TortezaFlowResult()
	{
	}

	//define of enum----------------------------------
	private enum eDialogFlow
	{
		/// <summary>
		/// Values of m_dialog_flow during the response step. With none, ResponseCalc does nothing
		/// further. Each response state sends a request and moves to its wait state in the same
		/// call.
		/// </summary>
		none = 0,

		finish_clear_response,
		finish_clear_wait,
		finish_clear_error,
		finish_clear_error_wait,
		
		/// <summary>
		/// The retire states send the same finish request. On success they pick the next flow and
		/// set m_out_wait_flg without showing a panel; on failure they retry after the error dialog
		/// closes.
		/// </summary>
		finish_retire_response,
		finish_retire_wait,
		finish_retire_error,
		finish_retire_error_wait,
		
		/// <summary>
		/// Requests the event list. A result of 0 clears NewChallengeEventFlg, and any nonnegative
		/// result returns the flow to none.
		/// </summary>
		event_response,
		event_response_wait,
	}
	
	/// <summary>
	/// Passed to m_result01.SetHyouka as int, so the panel receives the position in this list: 0
	/// for dera through 6 for ganbaru.
	/// </summary>
	private enum eHyoukaType
	{
		dera,
		zekkoutyo,
		saiko,
		yatta,
		iikanji,
		sonotyoushi,
		ganbaru,
	}
	
	/// <summary>
	/// Stored in m_model_mode as int. loading through normal_motion bring the model in and turn it
	/// from 270 to 180 degrees. The closing steps write out_rot_init to start the exit, which
	/// reaches end once the model is deleted.
	/// </summary>
	private enum eModelMode
	{
		loading,
		init,
		init_move_wait,
		rotate_wait,
		normal_motion,
		loop_wait,
		out_rot_init,
		out_rot_wait,
		out_init,
		out_move_wait,
		end,
	}
	
	/// <summary>
	/// Keys into TortezaMenuData.TutorialData. SetTutorialObj reads the window position, size and
	/// message for each shown tutorial step from them.
	/// </summary>
	private enum eTutoId
	{
		B_9    = 20090,
		B_10   = 20100,
		B_11   = 20110,
		B_12   = 20120,
		B_13   = 20130,
		B_14   = 20140,
	}
	
	//public method-----------------------------------

	public override void Init()
	{
		// Init reads the current result, rewrites its ResultType to the NORMAL or MISSION variant,
		// and publishes the score, ranks and met terms through TortezaMenuData select params. It also
		// snapshots the user and member levels and experience from before the server update, so
		// the later screens can animate the gain.
		m_wipe_auto_cancel_flg = true;
		
		// Moves the wipe to z -600 for the result screen. OutAnimeStartCalc puts it back at
		// GetDefPos before playing the wipe-in.
		m_wipe_manager.SetPos(new Vector3(0f , 0f , -600f));
		
		// Twelve slots, the same limit ResponseCalc applies when it expands card rewards by
		// quantity.
		m_get_card_tbl = new int[12];
		
		m_get_avatar_tbl = new List<int>();
		
		m_retire_flg = false;
		m_retire_finish_flg = false;
		
		// Shared result object. Init changes its ResultType below, so later readers, such as the
		// voice and rank steps, see the CLEAR or FAIL variants chosen here.
		m_result_data = solvario.CsySolvario.ResultData;
		
		TortezaMenuData.CpCheckFlg = false;
		int memo_no;
		int memo_term_no;
		int memo_count;
		int[] memo_array;
		
		int memo_type;
		int memo_value;
		List<Terms> memo_list;
		TortezaUserData memo_user_data;
		
		memo_user_data = TortezaMenuData.GetUser();
		// Pre-update maxima. Result02Anime compares them with values read again to state how much
		// the stamina and friend limits grew on a rank up.
		m_old_friend_max = memo_user_data.MaxFriend;
		m_old_sta_max = TortezaMenuData.GetStaminaMax();

		Debug.Log("result type:" + m_result_data.ResultType);
		Debug.Log("miss:" + m_result_data.RatingCountMiss);
		Debug.Log("ok:" + m_result_data.RatingCountOk);
		Debug.Log("good:" + m_result_data.RatingCountGood);
		Debug.Log("perfect:" + m_result_data.RatingCountPerfect);
		Debug.Log("play rank:" + m_result_data.PlayRank);
		Debug.Log("score rank:" + m_result_data.ScoreRank);
		Debug.Log("total rank:" + m_result_data.TotalRank);
		Debug.Log("score:" + m_result_data.Score);

		int memo_live_mode = TortezaMenuData.LiveMode;
		
		//フラグリセット
		TortezaMenuData.ResultToBingFlg = false;
		m_event_bingo_retire_flg = false;
		
		m_not_clear_flg = false;
		
		// A LiveMode of 1 marks a live play. m_live_flg selects the NORMAL types in Init and skips
		// the area clear panels later.
		if(memo_live_mode == 1)
		{
			m_live_flg = true;
		}
		else
		{
			m_live_flg = false;
		}

		// Reverse table, so display indices count down from 5. For example, a PlayRank value of 2
		// is shown as 3.
		m_rank_view_tbl = new int[6];
		m_rank_view_tbl[0] = 5;
		m_rank_view_tbl[1] = 4;
		m_rank_view_tbl[2] = 3;
		m_rank_view_tbl[3] = 2;
		m_rank_view_tbl[4] = 1;
		m_rank_view_tbl[5] = 0;
		
		base.Init();
		
		//flow
		memo_term_no = int.Parse(m_data_str_tbl[2]);	//次処理数
		
		// Entry 2 of m_data_str_tbl gives how many next-flow numbers follow, starting at entry 3.
		// For example, a count of 2 reads entries 3 and 4 into m_next_tbl[0] and m_next_tbl[1].
		if(memo_term_no > 0)
		{
			m_next_tbl = new int[memo_term_no];
			
			for(memo_no = 0 ; memo_no <memo_term_no; memo_no++)
			{
				memo_count = 3 + memo_no;
				m_next_tbl[memo_no] = int.Parse(m_data_str_tbl[memo_count]);
			}
		}
		
		m_result01.SetCanvasParentFalse(true);
		m_result02.SetCanvasParentFalse(true);
		m_result04.SetCanvasParentFalse(true);
		m_result05.SetCanvasParentFalse(true);
		
		m_result03.SetEnable(false);
		m_result04.SetEnable(false);
		
		// The finish request goes out first for every result type, retire included.
		m_dialog_flow = (int)eDialogFlow.finish_clear_response;
		
		m_result_mode = eResultMode.response;
		
		// Tested before the rewrite below, because the else branch replaces RETIRE with
		// FAIL_NORMAL or FAIL_MISSION.
		if(m_result_data.ResultType == CsyResultData.eResultType.RETIRE)
		{
			m_retire_finish_flg = true;
		}
		
		//クリア、失敗アニメ設定
		memo_no = 6;
		// Select param 0 gets 1 for a normal clear, 2 for a mission clear, 4 for a normal failure
		// and 5 for a mission failure; each branch overwrites the initial 6. The MISSION variant
		// applies when the play is not live, or when the challenge, bingo or score ranking live
		// flag is set.
		if(m_result_data.ResultType == CsyResultData.eResultType.CLEAR_NORMAL || m_result_data.ResultType == CsyResultData.eResultType.CLEAR_MISSION)
		{
			if(!m_live_flg || TortezaMenuData.EventChallengeLiveFlg || TortezaMenuData.EventBingoLiveFlg || TortezaMenuData.EventScoreRankingLiveFlg)
			{
				memo_no = 2;
				m_result_data.ResultType = CsyResultData.eResultType.CLEAR_MISSION;
			}
			else
			{
				memo_no = 1;
				m_result_data.ResultType = CsyResultData.eResultType.CLEAR_NORMAL;
			}
			
			m_not_clear_flg = false;
		}
		else
		{
			if(!m_live_flg || TortezaMenuData.EventChallengeLiveFlg || TortezaMenuData.EventBingoLiveFlg || TortezaMenuData.EventScoreRankingLiveFlg)
			{
				memo_no = 5;
				m_result_data.ResultType = CsyResultData.eResultType.FAIL_MISSION;
				// A retire during a bingo live still goes to the bingo result after the score
				// panel. Other retires end after the score panel.
				if(m_retire_finish_flg)
				{
					//ビンゴだけ追加
					if(TortezaMenuData.EventBingoLiveFlg)
					{
						m_event_bingo_retire_flg = true;
					}
				}
			}
			else
			{
				memo_no = 4;
				m_result_data.ResultType = CsyResultData.eResultType.FAIL_NORMAL;
				if(m_retire_finish_flg)
				{
					//ビンゴだけ追加
					if(TortezaMenuData.EventBingoLiveFlg)
					{
						m_event_bingo_retire_flg = true;
					}
				}
			}
			
			m_not_clear_flg = true;
		}
		
		// Select param slots: 0 is the type code, 1 the play rank, 2 the score rank, 3 the max
		// combo, 4 the full combo type, 6 the play percentage times 100 and 7 the total rank. The
		// score goes in the long param. Result01Set reads slot 5 as the difficulty, and
		// Result04Set reads slot 9.
		TortezaMenuData.SetSelectParam(0,memo_no);
		
		TortezaMenuData.SetLongParam( ((long)m_result_data.Score) );
		TortezaMenuData.SetSelectParam(1,(int)m_result_data.PlayRank);
		TortezaMenuData.SetSelectParam(2,(int)m_result_data.ScoreRank);
		TortezaMenuData.SetSelectParam(3,m_result_data.ComboMax);
		TortezaMenuData.SetSelectParam(6,(int)(m_result_data.PlayPercentage * 100) );
		TortezaMenuData.SetSelectParam(7,(int)m_result_data.TotalRank);


		
		
		
		//フルコンボ評価
		int memo_miss;
		// memo_miss holds the total of the four rating counts. A full combo needs no miss or ok,
		// no retire, and a max combo equal to that total. Then any good gives type 1, and
		// otherwise any perfect gives type 2. For example, 0 miss, 0 ok, 3 good, 97 perfect and a
		// combo of 100 give type 1; a play with no judged notes gives 0.
		memo_miss = m_result_data.RatingCountMiss + m_result_data.RatingCountOk + m_result_data.RatingCountGood + m_result_data.RatingCountPerfect;
		
		if(m_result_data.RatingCountMiss > 0 || m_result_data.RatingCountOk > 0 || m_retire_finish_flg || m_result_data.ComboMax != memo_miss)
		{
			memo_no = 0;//演出無し
		}
		else if(m_result_data.RatingCountGood > 0)
		{
			memo_no = 1;//グットフルコン
		}
		else if(m_result_data.RatingCountPerfect > 0)
		{
			memo_no = 2;//パーフェクトフルコン
		}
		else
		{
			memo_no = 0;//演出無し
		}
		
		m_fullcombo_type = memo_no;
		TortezaMenuData.SetSelectParam(4,m_fullcombo_type);

		//-------------------------------------------------
		//判定条件
		memo_term_no = 0;
		// The terms this play meets are collected below. Their ids are packed at the front of a
		// temporary array, and memo_term_no counts them.
		memo_list = TortezaMenuData.GetTermsList();
		
		memo_count = memo_list.Count;
		int[] memo_temo1_array = new int[memo_count];
		
		for(memo_no = 0 ;memo_no < memo_count ; memo_no++)
		{
			memo_type = memo_list[memo_no].type;
			memo_value = (int)(memo_list[memo_no].value1);
			
			// Types 1 to 4 pass on greater than or equal, types 6 to 8 on an exact match, and type
			// 5 on any full combo. Types 3 and 8 compare TotalRank with the value halved by
			// integer division, so a value of 7 needs rank 3. Type 4 compares the remaining HP
			// percent times 100, truncated, so 0.555 gives 55. Unknown types are skipped.
			if(memo_type == 1)//連続成功数
			{
				if((int)m_result_data.PlayRank >= memo_value)
				{
					memo_temo1_array[memo_term_no] = memo_list[memo_no].id;
					memo_term_no++;
				}
			}
			else if(memo_type == 2)//スコア
			{
				if((int)m_result_data.ScoreRank >= memo_value)
				{
					memo_temo1_array[memo_term_no] = memo_list[memo_no].id;
					memo_term_no++;
				}
			}
			else if(memo_type == 3)//キャラランク
			{
				if((int)m_result_data.TotalRank >= (memo_value / 2))
				{
					memo_temo1_array[memo_term_no] = memo_list[memo_no].id;
					memo_term_no++;
				}
			}
			else if(memo_type == 4)//HP残量
			{
				int memo_r1;
				memo_r1 = (int)(m_result_data.RemainingHpPercent *100);
				
				if(memo_r1 >= memo_value)
				{
					memo_temo1_array[memo_term_no] = memo_list[memo_no].id;
					memo_term_no++;
				}
			}
			else if(memo_type == 5)//フルコン
			{
				if(m_fullcombo_type != 0)
				{
					memo_temo1_array[memo_term_no] = memo_list[memo_no].id;
					memo_term_no++;
				}
			}
			else if(memo_type == 6)//連続成功数
			{
				if((int)m_result_data.PlayRank == memo_value)
				{
					memo_temo1_array[memo_term_no] = memo_list[memo_no].id;
					memo_term_no++;
				}
			}
			else if(memo_type == 7)//スコア
			{
				if((int)m_result_data.ScoreRank == memo_value)
				{
					memo_temo1_array[memo_term_no] = memo_list[memo_no].id;
					memo_term_no++;
				}
			}
			else if(memo_type == 8)//キャラランク
			{
				if((int)m_result_data.TotalRank == (memo_value / 2))
				{
					memo_temo1_array[memo_term_no] = memo_list[memo_no].id;
					memo_term_no++;
				}
			}
		}
		
		// Copies the met ids into an array of exact length, or uses null when none was met, before
		// handing the result to SetParamTbl.
		if(memo_term_no > 0)
		{
			memo_array = new int[memo_term_no];
			
			for(memo_no = 0 ; memo_no < memo_term_no ; memo_no++)
			{
				memo_array[memo_no] = memo_temo1_array[memo_no];
				Debug.Log("term[ " + memo_no + "] = " + memo_array[memo_no]);
			}
		}
		else
		{
			memo_array = null;
		}
		
		TortezaMenuData.SetParamTbl(memo_array);

		//-------------------------------------------------
		//アバター

		qualanex.response.common.UpdateData memo_response = TortezaMenuData.GetUpdateData();
		
		// Pre-update level and experience. Result02Set reads GetUpdateData again and works out the
		// gauge gain from the difference.
		m_old_lv = memo_response.myUser.lv;
		m_old_exp = (float)memo_response.myUser.ex;
		
		m_result_member_lv_tbl = new TortezaResultMemberLv[6];
		m_member_lv_tbl = new int[6];
		m_member_exp_tbl = new int[6];
		m_member_total_exp_tbl = new int[6];
		
		
		// One snapshot per member index, 0 to 5. Result05Set compares these with the values after
		// the update.
		for(int count = 0 ; count < 6 ; count++)
		{
			TortezaAvatarMember user_member;
			 
			user_member = TortezaMenuData.GetAvatarMemberData(count);
			m_member_lv_tbl[count] = user_member.Lv;
			m_member_exp_tbl[count] = user_member.Exp;
			m_member_total_exp_tbl[count] = user_member.TotalExp;
		}
		
		m_member_gage_tar_tbl = new float[6];
		m_member_old_gage_tbl = new float[6];
		m_member_view_lv_tbl = new int[6];
		m_member_get_exp_tbl = new int[6];
		
		// Dialogs are not destroyed on close. Each waiting step calls DestroyDialog itself once
		// IsClose reports true.
		m_dialog_manager.SetAutoDeleteFlg(false);
		m_dialog_manager.SetAudioManager(m_audio_manager);
		m_dialog_manager.SetAudioClipTbl(m_audio_clip_tbl);

		//-------------------------------------------------
		//チュートリアル
		if(TortezaMenuData.TutorialFlg == true)
		{
			UnityEngine.Object memo_prefab;
			
			// The tutorial prefab is loaded from Resources and parented under this flow. It starts
			// with its window hidden and screen touch disabled until SetTutorialObj shows a step.
			memo_prefab = Resources.Load("TortezaTutorial" , typeof(GameObject));
			m_tutorial_obj = GameObject.Instantiate(memo_prefab) as GameObject;
			m_tutorial_obj.transform.parent = gameObject.transform;

			m_tutorial_obj.transform.localPosition = Vector3.zero;
			
			m_tutorial_scr = m_tutorial_obj.GetComponent<TortezaTutorial>();
			m_tutorial_scr.Init();
			
			m_tutorial_window = m_tutorial_scr.GetWindowScript();
			m_tutorial_window.Init();
			
			m_tutorial_scr.SetWindowEnable(false);
			m_tutorial_scr.SetScreenTouchEnable(false , false);
			
			m_tutorial_no = 0;
			m_check_tutorial_no = 0;
			
			int memo_tuto_no = TortezaMenuData.GetTutorialChapterNo();
			// Chapter number bookkeeping: 100 becomes 200, and 500 becomes 600 only for a mission
			// clear. That case also starts the tutorial counters at 50, so no result tutorial
			// window is shown.
			if(memo_tuto_no == 100)
			{
				TortezaMenuData.SetTutorialChapterNo(200);
			}
			else if(memo_tuto_no == 500 && m_result_data.ResultType == CsyResultData.eResultType.CLEAR_MISSION)
			{
				TortezaMenuData.SetTutorialChapterNo(600);
				m_tutorial_no = 50;
				m_check_tutorial_no = 50;
			}
		}
		
		//-------------------------------------------------
		//取得演出（共通）
		m_get_in.Init();
		// The get-in animation, the marathon result and the bingo result share this flow's audio
		// manager and clip table.
		m_get_in.SetAudioManager(m_audio_manager , m_audio_clip_tbl);
		
		//リザルトイベント
		m_event_result.SetAudioManager(m_audio_manager, m_audio_clip_tbl);
		
		//リザルトビンゴ
		m_event_bingo_result.SetAudioManager(m_audio_manager, m_audio_clip_tbl);

	}
	
	//スタートアニメ
	protected override void InAnimeStartCalc()
	{
		// Plays the wipe-out, starts loading the avatar model for the deck in use unless one is
		// already loaded, restarts the BGM, and then moves to the in-animation wait.
		m_wipe_manager.WipeOutPlay();
		
		if(m_retire_flg == false)
		{
			if(m_model_manager.GetModelLoadComp() == false)
			{
				//モデルデータロード
				long memo_head;
				long memo_body;
				int memo_head_no;
				int memo_body_no;
				TortezaAvatarParts memo_parts;
				
				// UseDeckNo is 1-based while the deck dictionary key is 0-based, so deck 1 reads
				// key 0. The head and body ids from the deck are looked up in the parts data to
				// get the AvatarPartsId values the model manager takes.
				int memo_num = TortezaMenuData.UseDeckNo - 1;
				memo_head = TortezaMenuData.GetDeckDic(memo_num).AvatarHeadId;
				memo_body = TortezaMenuData.GetDeckDic(memo_num).AvatarBodyId;
				
				memo_parts = TortezaMenuData.GetAvatarPartsDataInId(memo_head);
				memo_head_no = memo_parts.AvatarPartsId;
				memo_parts = TortezaMenuData.GetAvatarPartsDataInId(memo_body);
				memo_body_no = memo_parts.AvatarPartsId;
				
				Debug.Log("head id:" + memo_head_no + " body id:" + memo_body_no);
				m_model_manager.SetModelId(memo_head_no,memo_body_no,-1);	
				m_model_manager.LoadStart();
			}
		}
		else
		{
			m_main_menu.SetTitleBarEnable(false);
		}

		// The BGM player is stopped whatever was playing. Without a downloaded BGM, the built-in
		// basic track loops and BgmNo is set to 18; otherwise the downloaded clip loops.
		if(m_audio_manager.IIsPlaying(TortezaAudioClipTbl.ePlayer2D.bgm) == true)
		{
			m_audio_manager.IStop2D(TortezaAudioClipTbl.ePlayer2D.bgm);
		}
		
		// BGMの切り替え
		if(TortezaMenuData.BgmDlUseFlg == false)
		{
			m_audio_manager.IStop2D(TortezaAudioClipTbl.ePlayer2D.bgm);
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.bgm_basic), TortezaAudioClipTbl.ePlayer2D.bgm, true);
			TortezaMenuData.BgmNo = 18;
		}
		else
		{
			m_audio_manager.IStop2D(TortezaAudioClipTbl.ePlayer2D.bgm);
			m_audio_manager.IPlay2D(TortezaMenuData.BgmDlClip.m_audio_clip, TortezaAudioClipTbl.ePlayer2D.bgm, true);
		}
		
		m_mode = MODE_IN_ANIME_WAIT;
	}
	
	//アニメーション待ち
	protected override void InAnimeWaitCalc()
	{
		// Nothing is awaited here, so the next call already runs Calc.
		m_mode = MODE_CALC;
	}

	//アウトアニメーション開始
	protected override void OutAnimeStartCalc()
	{
		// Stays in this mode until the model's exit reaches end, then moves on to the out wait.
		// Until then it keeps driving ModelCalc so the model can finish walking off, and it issues
		// the wipe-in and the title close on each call.
		bool memo_anime_end;
		
		memo_anime_end = true;
		
		// チュートリアル.
		if(TortezaMenuData.TutorialFlg == true || TortezaMenuData.TutorialLocalFlg == true)
		{
			// A tutorial play clears NewChallengeEventFlg on the way out.
			TortezaMenuData.NewChallengeEventFlg = false;
		}
		
		if(m_retire_flg == false)
		{
			ModelCalc();
			
			if(m_model_mode != (int)eModelMode.end)
			{
				memo_anime_end = false;
			}
		}
		
		if(memo_anime_end == true)
		{
			m_mode = MODE_OUT_ANIME_WAIT;
		}
		
		m_wipe_manager.SetPos(m_wipe_manager.GetDefPos());
		m_wipe_manager.SetWipeInEnable(true);
		m_wipe_manager.WipeInPlay();
		
		TitleClose();
	}
	
	//アウトアニメーション
	protected override void OutAnimeWaitCalc()
	{
		HitCheck();
		
		// The flow ends once IsWipeAnime reports true. HitCheck is polled in the meantime.
		if(m_wipe_manager.IsWipeAnime())
		{
			m_mode = MODE_OUT_ANIME_END;
		}
	}
	
	//calc--------------------------------------------
	protected override void Calc()
	{
		// Runs one step per call, chosen by m_result_mode; the handlers set the next mode. After
		// the step, ModelCalc runs as well, so the model keeps moving while the panels animate.
		switch(m_result_mode)
		{
		//------------------------------------
		case eResultMode.response:
			ResponseCalc();
			break;
		//------------------------------------
		case eResultMode.result01_set:
			Result01Set();
			break;
		//------------------------------------
		case eResultMode.result01_open_wait:
			Result01OpenWait();

			// The tutorial hooks sit after the step in the same case. The first hook checks that
			// m_tutorial_no is 0. The others check that m_check_tutorial_no holds the previous
			// step, so each step fires once and SetTutorialObj moves the counters on.
			if(TortezaMenuData.TutorialFlg == true || TortezaMenuData.TutorialLocalFlg == true)
			{
				// チュートリアル.
				if(m_tutorial_no == 0)
				{
					m_tutorial_no = 0;
					SetTutorialObj(m_tutorial_no);
				}
			}
			
			break;
		//------------------------------------
		case eResultMode.result01_play_par_and_score_start_wait:
			Result01PlayParAndScoreStartWait();
			break;
		//------------------------------------
		case eResultMode.result01_play_par_and_score:
			Result01PlayParAndScore();
			break;
		//------------------------------------
		case eResultMode.result01_full_new:
			Result01FullNew();
			break;
		//------------------------------------
		case eResultMode.result01_play_rank:
			Result01PlayRank();
			break;
		//------------------------------------
		case eResultMode.result01_score_rank:
			Result01ScoreRank();
			break;
		//------------------------------------
		case eResultMode.result01_total_rank:
			Result01TotalRank();
			break;
		//------------------------------------
		case eResultMode.result01_suc_fail:
			Result01SucFail();
			break;
		//------------------------------------
		case eResultMode.result01_hyouka:
			Result01Hyouka();
			break;
		//------------------------------------
		case eResultMode.result01_reward_item_set:
			Result01RewardSet();
			break;
		//------------------------------------
		case eResultMode.result01_reward_item_open:
			Result01RewardOpen();
			break;
		//------------------------------------
		case eResultMode.result01_reward_item_wait:
			Result01RewardWait();
			break;
		//------------------------------------
		case eResultMode.result01_touch_wait:
			Result01TouchWait();
			break;
		//------------------------------------
		case eResultMode.result01_close_wait:
			Result01CloseWait();

			if(TortezaMenuData.TutorialFlg == true || TortezaMenuData.TutorialLocalFlg == true)
			{
				// チュートリアル.
				if(m_check_tutorial_no == 0)
				{
					m_tutorial_no = 1;
					SetTutorialObj(m_tutorial_no);
				}
			}
			
			break;
		//------------------------------------
		case eResultMode.result02_set:
			Result02Set();
			break;
		//------------------------------------
		case eResultMode.result02_open_wait:
			Result02OpenWait();
			
			if(TortezaMenuData.TutorialFlg == true || TortezaMenuData.TutorialLocalFlg == true)
			{
				// チュートリアル.
				if(m_check_tutorial_no == 1)
				{
					m_tutorial_no = 2;
					SetTutorialObj(m_tutorial_no);
				}
			}
			
			break;
		//------------------------------------
		case eResultMode.result02_anime:
			Result02Anime();
			break;
		//------------------------------------
		case eResultMode.result02_dialog_wait:
			Result02DialogWait();
		break;
		//------------------------------------
		case eResultMode.result02_touch_wait:
			Result02TouchWait();
			break;
		//------------------------------------
		case eResultMode.result02_close_wait:
			Result02CloseWait();

			if(TortezaMenuData.TutorialFlg == true || TortezaMenuData.TutorialLocalFlg == true)
			{
				// チュートリアル.
				if(m_check_tutorial_no == 2)
				{
					m_tutorial_no = 3;
					SetTutorialObj(m_tutorial_no);
				}
			}
			
			break;
		//------------------------------------
		case eResultMode.result03_set:
			Result03Set();
			break;
		//------------------------------------
		case eResultMode.result03_open_wait:
			Result03OpenWait();
			
			if(TortezaMenuData.TutorialFlg == true || TortezaMenuData.TutorialLocalFlg == true)
			{
				// チュートリアル.
				if(m_check_tutorial_no == 3)
				{
					m_tutorial_no = 4;
					SetTutorialObj(m_tutorial_no);
				}
			}
			
			break;
		//------------------------------------
		case eResultMode.result03_anime:
			Result03Anime();
			break;
		//------------------------------------
		case eResultMode.result03_touch_wait:
			Result03TouchWait();
			break;
		//------------------------------------
		case eResultMode.result03_close_wait:
			Result03CloseWait();

			if(TortezaMenuData.TutorialFlg == true || TortezaMenuData.TutorialLocalFlg == true)
			{
				// チュートリアル.
				if(m_check_tutorial_no == 4)
				{
					m_tutorial_no = 5;
					SetTutorialObj(m_tutorial_no);
				}
			}
			
			break;
		//------------------------------------
		case eResultMode.result04_set:
			Result04Set();

			// This hook runs in a set step that lasts one call, so step 9 fires only if the area
			// clear set step before it showed step 8.
			if(TortezaMenuData.TutorialFlg == true || TortezaMenuData.TutorialLocalFlg == true)
			{
				// チュートリアル.
				if(m_check_tutorial_no == 8)
				{
					m_tutorial_no = 9;
					SetTutorialObj(m_tutorial_no);
				}
			}
			
			break;
		//------------------------------------
		case eResultMode.result04_open_wait:
			Result04OpenWait();

			if(TortezaMenuData.TutorialFlg == true || TortezaMenuData.TutorialLocalFlg == true)
			{
				// チュートリアル.
				if(m_check_tutorial_no == 9)
				{
					m_tutorial_no = 10;
					SetTutorialObj(m_tutorial_no);
				}
			}
			
			break;
		//------------------------------------
		case eResultMode.result04_anime:
			Result04Anime();
			break;
		//------------------------------------
		case eResultMode.result04_touch_wait:
			Result04TouchWait();
			break;
		//------------------------------------
		case eResultMode.result04_guest_request:
			Result04GuestRequest();
			break;
		//------------------------------------
		case eResultMode.result04_guest_request_wait:
			Result04GuestRequestWait();
			break;
		//------------------------------------
		case eResultMode.result04_guest_request_error:
			Result04GuestRequestError();
			break;
		//------------------------------------
		case eResultMode.result04_guest_dialog_wait:
			Result04GuestDialogWait();
			
			if(TortezaMenuData.TutorialFlg == true || TortezaMenuData.TutorialLocalFlg == true)
			{
				// チュートリアル.
				if(m_check_tutorial_no == 10)
				{
					m_tutorial_no = 11;
					SetTutorialObj(m_tutorial_no);
				}
			}
				
			break;
		//------------------------------------
		case eResultMode.result04_close_wait:
			Result04CloseWait();
			break;
		//------------------------------------
		case eResultMode.result05_set:
			Result05Set();
			break;
		//------------------------------------
		case eResultMode.result05_open_wait:
			Result05OpenWait();

			if(TortezaMenuData.TutorialFlg == true || TortezaMenuData.TutorialLocalFlg == true)
			{
				// チュートリアル.
				if(m_check_tutorial_no == 5)
				{
					m_tutorial_no = 6;
					SetTutorialObj(m_tutorial_no);
				}
			}
			
			break;
		//------------------------------------
		case eResultMode.result05_anime:
			Result05Anime();
			break;
		//------------------------------------
		case eResultMode.result05_touch_wait:
			Result05TouchWait();
			break;
		//------------------------------------
		case eResultMode.result05_close_wait:
			Result05CloseWait();

			if(TortezaMenuData.TutorialFlg == true || TortezaMenuData.TutorialLocalFlg == true)
			{
				// チュートリアル.
				if(m_check_tutorial_no == 6)
				{
					m_tutorial_no = 7;
					SetTutorialObj(m_tutorial_no);
				}
			}
			
			break;
		//------------------------------------
		case eResultMode.result_sister_set:
			ResultSisterSet();

			if(TortezaMenuData.TutorialFlg == true || TortezaMenuData.TutorialLocalFlg == true)
			{
				// チュートリアル.
				if(m_check_tutorial_no == 7)
				{
					m_tutorial_no = 8;
					SetTutorialObj(m_tutorial_no);
				}
			}
			break;
		//------------------------------------
		case eResultMode.result_sister_open_wait:
			ResultSisterOpenWait();
			break;
		//------------------------------------
		case eResultMode.result_sister_wait:
			ResultSisterWait();
			break;
			
		case eResultMode.result_sister_reward_item_open:
			ResultSisterRewardItemOpen();
			break;
			
		case eResultMode.result_sister_reward_item_wait:
			ResultSisterRewardItemWait();
			break;
			
		//------------------------------------
		case eResultMode.result_sister_card_set:
			ResultSisterCardSet();
			break;
		//------------------------------------
		case eResultMode.result_sister_card_open_wait:
			ResultSisterCardOpenWait();
			break;
		//------------------------------------
		case eResultMode.result_sister_card_anium:
			ResultSisterCardAnime();
			break;
		//------------------------------------
		case eResultMode.result_sister_card_close:
			ResultSisterCardClose();
			break;
		//------------------------------------
		case eResultMode.result_sister_card_close_wait:
			ResultSisterCardCloseWait();
			break;
			
		//------------------------------------
		case eResultMode.result_parfect_open_wait:
			ResultParfectOpenWait();
			break;
		//------------------------------------
		case eResultMode.result_parfect_wait:
			ResultParfectWait();
			break;
		//------------------------------------
		case eResultMode.result_parfect_reward_item:
			ResultParfectRewardItemOpen();
			break;
		//------------------------------------
		case eResultMode.result_parfect_reward_item_wait:
			ResultParfectRewardItemWait();
			break;
		//------------------------------------
		case eResultMode.result_sister_touch_wait:
			ResultSisterTouchWait();
			break;
		//------------------------------------
		case eResultMode.result_sister_close_wait:
			ResultSisterCloseWait();
			break;
		//------------------------------------
		case eResultMode.result_event_set:
			ResultEventSet();
			break;
		//------------------------------------
		case eResultMode.result_event_dialog_wait:
			ResultEventDialogWait();
			break;
		//------------------------------------
		case eResultMode.result_event_wait:
			ResultEventWait();
			break;
			
		//------------------------------------
		case eResultMode.result_event_bingo_set:
			ResultEventBingoSet();
			break;
		//------------------------------------
		case eResultMode.result_event_bingo_dialog_wait:
			ResultEventBingoDialogWait();
			break;
		//------------------------------------
		case eResultMode.result_event_bingo_wait:
			ResultEventBingoWait();
			break;
		//------------------------------------
		case eResultMode.dialog_tex_load_set:
			DialogTexLoadSet();
			break;
		//------------------------------------
		case eResultMode.dialog_tex_load_wait:
			DialotTexLoadWait();
			break;
			
		//------------------------------------
		case eResultMode.dialog_open:
			DialogOpen();
			break;
		//------------------------------------
		case eResultMode.dialog_wait:
			DialogWait();
			break;

		//------------------------------------
		case eResultMode.result_voice_download_set:
			ResultVoiceDownloadSet();
			break;
		//------------------------------------
		case eResultMode.result_voice_download_wait:
			ResultVoiceDownloadWait();
			break;
			
		//------------------------------------
		case eResultMode.result_voice_load_set:
			ResultVoiceLoadSet();
			break;
		//------------------------------------
		case eResultMode.result_voice_load_wait:
			ResultVoiceLoadWait();
			break;
			
		//------------------------------------
		case eResultMode.end:
			EndCalc();
			break;
		//------------------------------------
		default:
			break;
		}
		
		// Uses the same m_retire_flg guard as InAnimeStartCalc, so the model is only driven when
		// its load was started.
		if(m_retire_flg == false)
		{
			//3Dモデル関係
			ModelCalc();
		}
	}//Calc

	/// <summary>
	/// First of the induction dialog steps. It loads the image named from m_induction_tex_no from a
	/// local bundle (for example, 7 gives "dialog_induction_7.png") and then waits.
	/// </summary>
	void DialogTexLoadSet()
	{	int tmp_tex_no;
		
		tmp_tex_no = m_induction_tex_no;
		
		m_asset_loader.FileName = "dialog_induction_" + tmp_tex_no.ToString() + ".png";
		
		Debug.Log("$$$$$$ file name:" + m_asset_loader.FileName );
		
		m_asset_loader.LocalLoadBundle(0);
		
		m_result_mode = eResultMode.dialog_tex_load_wait;
	}
	
	/// <summary>
	/// When the file is missing, the dialog is skipped and the flow resumes at m_next_result_mode.
	/// Otherwise it waits for GetLoadComp before opening the dialog.
	/// </summary>
	void DialotTexLoadWait()
	{
		if(m_asset_loader.ExistsFileFlg)
		{
			if(m_asset_loader.GetLoadComp())
			{
				m_result_mode = eResultMode.dialog_open;
			}
		}
		else
		{
			m_result_mode = (eResultMode)m_next_result_mode;
		}
	}
	
	// ナビゲーションダイアログオープン
	void DialogOpen()
	{
		// Opens a one-button dialog with empty text and the loaded image, shown at 464 by 564.
		m_dialog_manager.SetDialogType((int)TortezaDialogManager.eDialogType.one);
		m_dialog_manager.SetButtonType((int)TortezaDialogManager.eButtonType.center);
		m_dialog_manager.SetTitle((int)edtDialogTitle.download);
		m_dialog_manager.SetButtonTex(0, 0);
		m_dialog_manager.SetTextCanvasParentFalse(true);
		m_dialog_manager.SetText(string.Empty);
		Texture2D tmp_texture = m_asset_loader.CreateTexture2D();
		m_dialog_manager.SetTexture2D(tmp_texture, 464, 564);
		m_dialog_manager.Open();
		m_result_mode = eResultMode.dialog_wait;
	}
	
	void DialogWait()
	{
		int tmp_ret;
		
		// Waits for the dialog to close with a nonnegative touch result, then destroys it and
		// resumes the stored step.
		if(m_dialog_manager.IsClose())
		{
			tmp_ret = m_dialog_manager.GetTouchResult();
			if(tmp_ret >= 0)
			{
				m_dialog_manager.DestroyDialog();
				m_result_mode = (eResultMode)m_next_result_mode;
			}
		}
	}
	
	/// <summary>
	/// Picks the voice bundle for the deck leader and the result, then either downloads it or loads
	/// it. Both paths end in result_voice_load_wait, which opens the score panel.
	/// </summary>
	void ResultVoiceDownloadSet()
	{
		int no;
		string file;
		string num;
		
		// Maps the deck leader color number, used as an index from 0 to 5, to a band member group
		// number that becomes part of the file name.
		int[] leader = {(int)TortezaBandMemberGroup_Tbl.eTortezaBandMemberGroup_No.eTortezaBandMemberGroup_No_01, 
				(int)TortezaBandMemberGroup_Tbl.eTortezaBandMemberGroup_No.eTortezaBandMemberGroup_No_02, 
				(int)TortezaBandMemberGroup_Tbl.eTortezaBandMemberGroup_No.eTortezaBandMemberGroup_No_03, 
				(int)TortezaBandMemberGroup_Tbl.eTortezaBandMemberGroup_No.eTortezaBandMemberGroup_No_04, 
				(int)TortezaBandMemberGroup_Tbl.eTortezaBandMemberGroup_No.eTortezaBandMemberGroup_No_05, 
				(int)TortezaBandMemberGroup_Tbl.eTortezaBandMemberGroup_No.eTortezaBandMemberGroup_No_06};
			
		no = leader[TortezaMenuData.GetDeckLeaderColorNo(TortezaMenuData.UseDeckNo)];
		
		// A clear uses the total rank as the infix: EXC, S, A, B, C, and anything else as d. A
		// failure uses failed.
		if(m_result_data.ResultType == CsyResultData.eResultType.CLEAR_MISSION || m_result_data.ResultType == CsyResultData.eResultType.CLEAR_NORMAL)
		{
			if(m_result_data.TotalRank == CsyResultData.eRank.EXC)
			{
				num = "exc_";
			}
			else if(m_result_data.TotalRank == CsyResultData.eRank.S)
			{
				num = "s_";
			}
			else if(m_result_data.TotalRank == CsyResultData.eRank.A)
			{
				num = "a_";
			}
			else if(m_result_data.TotalRank == CsyResultData.eRank.B)
			{
				num = "b_";
			}
			else if(m_result_data.TotalRank == CsyResultData.eRank.C)
			{
				num = "c_"; 
			}
			else
			{
				num = "d_";
			}
		}
		else
		{
			num = "failed_";
		}
		
		// For example, a clear at rank S whose group number is 3 gives "result_call_s_3.unity3d".
		file = "result_call_" + num + no.ToString() + ".unity3d";
		Debug.Log("result voice:" + file);

		// ファイル先設定
		m_asset_loader.FileName = file;
		// ダウンロード済みかの確認
		if(!m_asset_loader.ExistsCheck(file))
		{
			// A missing file is downloaded here and loaded afterwards in result_voice_load_set.
			// The else branch loads a file that is already present at once and skips that step.
			m_asset_loader.DownloadBundle(true);
			m_result_mode = eResultMode.result_voice_download_wait;
		}
		else
		{
			m_asset_loader.LocalLoadBundle(0);
			m_result_mode = eResultMode.result_voice_load_wait;
		}
	}
	
	/// <summary>
	/// Waits for the download flag before the bundle is loaded.
	/// </summary>
	void ResultVoiceDownloadWait()
	{
		// ダウンロード完了
		if(m_asset_loader.DownloadCompFlg)
		{
			m_result_mode = eResultMode.result_voice_load_set;	
		}
	}
	
	void ResultVoiceLoadSet()
	{
		m_asset_loader.LocalLoadBundle(0);
		
		m_result_mode = eResultMode.result_voice_load_wait;
	}
	
	void ResultVoiceLoadWait()
	{
		// Without the file, the flow goes on to the score panel with no voice; m_voice_audio stays
		// null, so Result01Hyouka plays none. With the file, the bundle object is created under
		// this flow and its TortezaAudioClip is kept.
		if(m_asset_loader.ExistsFileFlg)
		{
			if(m_asset_loader.GetLoadComp())
			{
				// オブジェクトの作成
				GameObject  tmp_obj = m_asset_loader.CreateAssetBundleData(false);
				tmp_obj.transform.parent = gameObject.transform;
				m_voice_audio = tmp_obj.GetComponent<TortezaAudioClip>();
				m_result_mode = eResultMode.result01_set;
			}
		}
		else
		{
			// 無し
			m_result_mode = eResultMode.result01_set;
		}
	}
	
	//Result---------------------------------------
	
	//リザルトレスポンス
	private void ResponseCalc()
	{
		// Sends the finish request and waits for it through m_dialog_flow. m_result_mode stays at
		// response until the request succeeds, so Calc keeps calling this method.
		switch(m_dialog_flow)
		{
		//--------------------------------
		case (int)eDialogFlow.finish_clear_response:
			
			// Sends the request; its result is read on the following calls.
			m_connect.AreaFinishClearResponse();
			
			m_dialog_flow = (int)eDialogFlow.finish_clear_wait;
			break;
		//--------------------------------
		case (int)eDialogFlow.finish_clear_wait:
			
			int memo_ret;
			
			// A negative result means there is no answer yet. A result of 0 shows a retry error
			// dialog and resends after it closes. A positive value means success.
			memo_ret = m_connect.GetResponseResult();
			
			if(memo_ret >= 0)
			{
				
				// The area response is fetched before the branch, so it is set even when the retry
				// dialog follows.
				m_area_response = TortezaMenuData.GetAreaResponseResult();
				if(memo_ret == 0)
				{
					m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error , true , string.Empty);
					m_dialog_manager.Open();
					m_dialog_flow = (int)eDialogFlow.finish_clear_error;
				}
				else
				{
					if(TortezaMenuData.NewChallengeEventFlg)
					{
						m_dialog_flow = (int)eDialogFlow.event_response;
					}
					else
					{
						m_dialog_flow = (int)eDialogFlow.none;
					}
					
					// 演出で必要なボイスをダウンロード
					m_result_mode = eResultMode.result_voice_download_set;

					// On success the flow has already been pointed at the voice step. The coin and
					// experience targets below are then summed from zero over this reward list.
					m_reward_list = m_area_response.rewardList;
					
					
					m_coin_tar = 0;
					m_exp_tar = 0;

					int memo_no;
					int memo_num;
					int card_count = 0;
					
					if(m_area_response.openArea == true)
					{
						TortezaMenuData.NewCityFlg = true;
					}
					else
					{
						TortezaMenuData.NewCityFlg = false;
					}
					
					TortezaMenuData.MissionOpenFlg = false;
					TortezaMenuData.MissionOpenAreaId = 0;
					
					// MissionOpenFlg, together with the current area id, is raised only for a
					// mission clear while FirstMissionFlg is set and LockMissionNum is 1.
					if(m_result_data.ResultType == CsyResultData.eResultType.CLEAR_MISSION && TortezaMenuData.FirstMissionFlg == true && TortezaMenuData.LockMissionNum == 1)
					{
						TortezaMenuData.MissionOpenFlg = true;
						TortezaMenuData.MissionOpenAreaId = TortezaMenuData.SelAreaId;
					}

					if(m_reward_list != null)
					{
						memo_num = m_reward_list.Count;
					
						for(memo_no = 0 ; memo_no < memo_num ; memo_no++)
						{
							
							m_exp_tar += m_reward_list[memo_no].ex;
							m_coin_tar += m_reward_list[memo_no].coin;
							
							// Card rewards are expanded by cardQuantity into the twelve slots, and
							// anything past twelve is dropped. For example, quantities 10 and 5
							// store ten of the first card and two of the second, leaving
							// card_count at 12.
							if(m_reward_list[memo_no].cardId > 0 && card_count < 12)
							{
								for(int count = 0 ; count < m_reward_list[memo_no].cardQuantity && card_count < 12 ; count++)
								{
									m_get_card_tbl[card_count] = m_reward_list[memo_no].cardId;
									card_count++;
								}
								
							}
							
							// Avatar parts add one entry per reward, whatever the quantity.
							if(m_reward_list[memo_no].avatarPartsId > 0)
							{
								m_get_avatar_tbl.Add(m_reward_list[memo_no].avatarPartsId);
							}
						
						}
					}
					
					// Updates the persisted dialog counters once per successful finish. The flags
					// it raises are read when the score panel reaches its evaluation.
					CheckDialogTexCount();
					
					m_card_num = card_count;
				}
			}
			
			break;
		//--------------------------------
		case (int)eDialogFlow.finish_clear_error:
			// After the error dialog closes, it is destroyed and the state returns to sending the
			// request.
			if(m_dialog_manager.IsClose())
			{
				m_dialog_flow = (int)eDialogFlow.finish_clear_response;
				m_dialog_manager.DestroyDialog();
			}
			break;
		//--------------------------------
		case (int)eDialogFlow.finish_retire_response:
			
			m_connect.AreaFinishClearResponse();
			
			m_dialog_flow = (int)eDialogFlow.finish_retire_wait;
			break;
		//--------------------------------
		case (int)eDialogFlow.finish_retire_wait:
			
			memo_ret = m_connect.GetResponseResult();
			
			if(memo_ret >= 0)
			{
				
				m_area_response = TortezaMenuData.GetAreaResponseResult();
				if(memo_ret == 0)
				{
					m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error , true , string.Empty);
					m_dialog_manager.Open();
					m_dialog_flow = (int)eDialogFlow.finish_retire_error;
				}
				else
				{
					// A retire response leaves the result screen at once. The next flow is chosen
					// by the same live flag order as EndCalc, the matching flag is cleared, and
					// m_out_wait_flg is raised.
					m_dialog_flow = (int)eDialogFlow.none;
					
					if(TortezaMenuData.EventChallengeLiveFlg == true)
					{
						// チャレンジ.
						m_next_flow_no = 161;
						TortezaMenuData.EventChallengeLiveFlg = false;
						TortezaMenuData.UserEventData = null;
						TortezaMenuData.UserEventId = 0;
					}
					else if(TortezaMenuData.EventBingoLiveFlg == true)
					{
						// ビンゴ.
						m_next_flow_no = 162;
						TortezaMenuData.EventBingoLiveFlg = false;
					}
					else if(TortezaMenuData.EventScoreRankingLiveFlg == true)
					{
						// スコアランキング.
						m_next_flow_no = 164;
						TortezaMenuData.EventScoreRankingLiveFlg = false;
					}
					else
					{
						m_next_flow_no = m_next_tbl[0];
					}

					CheckDialogTexCount();

					m_out_wait_flg = true;
					return;
				}
			}
			
			break;
		//--------------------------------
		case (int)eDialogFlow.finish_retire_error:
			
			if(m_dialog_manager.IsClose())
			{
				m_dialog_flow = (int)eDialogFlow.finish_retire_response;
				m_dialog_manager.DestroyDialog();
			}
			
			break;
		
		//-------------------------------------
		case (int)eDialogFlow.event_response:
			
			m_connect.EventListResponse();
			m_dialog_flow = (int)eDialogFlow.event_response_wait;

			break;
		//---------------------------------------------
		case (int)eDialogFlow.event_response_wait:
			
			int res;
			
			res = m_connect.GetResponseResult();
			
			if(res >= 0)
			{
				// A result of 0 clears NewChallengeEventFlg. Any nonnegative result ends the
				// request flow.
				if(res == 0)
				{
					TortezaMenuData.NewChallengeEventFlg = false;
				}
				
				m_dialog_flow = (int)eDialogFlow.none;
			}
		
		break;
		//--------------------------------
		default:
			break;
		}
		
	}//ResponseCalc
	
	void CheckDialogTexCount()
	{
		// Tutorial plays change no counters and raise no dialog flags.
		if(TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg)
		{
			return;
		}
		
		int tmp_count;
		
		// A clear adds one to the persisted clear counter. From 15 upward the clear count dialog
		// is flagged, and SetDialogViewInit(1) resets the counter when the dialog shows. For
		// example, a stored 14 becomes 15 and raises the flag.
		if(!m_not_clear_flg)
		{
			tmp_count = TortezaMenuData.GetGameClearCount();
			// クリア回数
			tmp_count++;
			TortezaMenuData.SetGameClearCount(tmp_count);
			
			Debug.Log("m_game_clear_cnt_view_flg:" + tmp_count);
			if(tmp_count >= 15)
			{
				m_game_clear_cnt_view_flg = true;
				
			}
		}
		else
		{
			// 失敗中
			m_not_clear_view_flg = true;
			
			// 記録
			if(TortezaMenuData.EventChallengeLiveFlg)
			{
				//チャレンジ
					
			}
			else if(TortezaMenuData.EventBingoLiveFlg)
			{
				// ビンゴ
				if(!m_area_response.eventMovie)
				{
					// A failed bingo play without eventMovie adds one to the bingo counter and
					// flags its dialog from 10 upward. With eventMovie, the counter goes back to
					// 0. A failed challenge play counts nothing here.
					tmp_count = TortezaMenuData.GetBingoTokuMovieCount();
					// クリア回数
					tmp_count++;
					TortezaMenuData.SetBingoTokuMovieCount(tmp_count);
					
					Debug.Log("m_bingo_toku_movie_cnt_view_flg:" + tmp_count);
					
					if(tmp_count >= 10)
					{
						m_bingo_toku_movie_cnt_view_flg = true;
					}
				}
				else
				{
					// リセット
					TortezaMenuData.SetBingoTokuMovieCount(0);
				}
			}
		}
		
		// The marathon counter is handled for clears and failures alike. It uses the first event
		// of type 1 or 2 in the list, and only while the current time is between its start and end
		// dates, inclusive. Without eventMovie the counter grows and flags its dialog from 10
		// upward; otherwise it resets to 0.
		if(TortezaMenuData.GetEventListResponse() != null)
		{
			qualanex.entity.Event tmp_start_event;
			
			// マラソン
			tmp_start_event = TortezaMenuData.GetEventListResponse().eventList.Find(i => i.type > 0 && i.type <= 2);
			if(tmp_start_event != null)
			{
				DateTime tmp_dt = DateTime.Now;
				if(tmp_dt.CompareTo(tmp_start_event.endEventDate) <= 0
				&& tmp_dt.CompareTo(tmp_start_event.startEventDate) >= 0)
				{
					if(!m_area_response.eventMovie)
					{
						tmp_count = TortezaMenuData.GetMarathonTokuMovieCount();
						// クリア回数
						tmp_count++;
						TortezaMenuData.SetMarathonTokuMovieCount(tmp_count);
						Debug.Log("m_marathon_toku_movie_cnt_view_flg:" + tmp_count);
						if(tmp_count >= 10)
						{
							m_marathon_toku_movie_cnt_view_flg = true;
						}
					}
					else
					{
						// リセット
						TortezaMenuData.SetMarathonTokuMovieCount(0);
					}
				}
			}
		}
	}
	
	void SetDialogViewInit(int type)
	{
		// カウンター初期化
		if(type == 0)
		{
			// Each type points the flow at the texture load and picks an image number and the step
			// to resume. Type 0, the failure dialog, picks image 1 to 4 at random, because the
			// integer overload of Random.Range excludes the upper bound.
			m_result_mode = eResultMode.dialog_tex_load_set;
			m_induction_tex_no = UnityEngine.Random.Range(1, 5);
			m_next_result_mode = (int)eResultMode.result01_touch_wait;
		}
		else if(type == 1)
		{
			// Types 1 to 3 use fixed images and reset the counter that raised them. Other type
			// values change nothing.
			m_result_mode = eResultMode.dialog_tex_load_set;
			m_induction_tex_no = 7;
			m_next_result_mode = (int)eResultMode.result01_touch_wait;
			TortezaMenuData.SetGameClearCount(0);
		}
		else if(type == 2)
		{
			m_result_mode = eResultMode.dialog_tex_load_set;
			m_induction_tex_no = 5;
			m_next_result_mode = (int)eResultMode.result_event_wait;
			TortezaMenuData.SetMarathonTokuMovieCount(0);
		}
		else if(type == 3)
		{
			m_result_mode = eResultMode.dialog_tex_load_set;
			m_induction_tex_no = 6;
			m_next_result_mode = (int)eResultMode.result_event_bingo_wait;
			TortezaMenuData.SetBingoTokuMovieCount(0);
		}
	}

	//-------------------------------------------------
	//リザルト準備
	private void Result01Set()
	{
		// Fills the score panel with the mode, difficulty and ranks, and zeroes the counters. It
		// then chooses the evaluation and model motion, works out the full combo and new-record
		// marks, and opens the panel.
		bool memo_flg;
		
		//モード
		int memo_mode_no;

		int memo_temp;
		// A LiveGameMode of 0 shows the live text, 1 the rhythm text, and other values the view
		// text.
		memo_mode_no = TortezaMenuData.LiveGameMode;
		
		if(memo_mode_no == 0)
		{
			memo_temp = (int)fenlavia.eTextTbl.game_mode_live;
		}
		else if(memo_mode_no == 1)
		{
			memo_temp = (int)fenlavia.eTextTbl.game_mode_rhythm;
		}
		else
		{
			memo_temp = (int)fenlavia.eTextTbl.game_mode_view;
		}
		
		m_result01.SetGameModeText( fenlavia.TortezaTextTable.GetText( memo_temp ) );
		
		//難易度
		memo_temp = (int)TortezaMenuData.GetSelectParam(5);
		// Select param 5 gives the difficulty: 0 is beginner, 1 normal, 2 hard, and anything else
		// pro.
		if(memo_temp == 0)
		{
			memo_temp = (int)fenlavia.eTextTbl.diff_beginner;
		}
		else if(memo_temp == 1)
		{
			memo_temp = (int)fenlavia.eTextTbl.diff_normal;
		}
		else if(memo_temp == 2)
		{
			memo_temp = (int)fenlavia.eTextTbl.diff_hard;
		}
		else
		{
			memo_temp = (int)fenlavia.eTextTbl.diff_pro;
		}
		
		m_result01.SetDiffText( fenlavia.TortezaTextTable.GetText( memo_temp ) );

		// Ranks go through the reverse table, so a rank value of 0 is shown as 5.
		m_result01.SetPlayRank(m_rank_view_tbl[(int)m_result_data.PlayRank]);
		m_result01.SetScoreRank(m_rank_view_tbl[(int)m_result_data.ScoreRank]);
		m_result01.SetTotalRank(m_rank_view_tbl[(int)m_result_data.TotalRank]);
		

		m_result01.SetMissionFlg(false);
		
		// Final values for the count-up. The panel starts each counter at 0 below.
		m_play_par_tar = (int)(m_result_data.PlayPercentage * 100);
		m_parfect_tar = m_result_data.RatingCountPerfect;
		m_good_tar = m_result_data.RatingCountGood;
		m_ok_tar = m_result_data.RatingCountOk;
		m_miss_tar = m_result_data.RatingCountMiss;
		m_max_combo_tar = m_result_data.ComboMax;
		m_score_tar = (int)m_result_data.Score;
		
		m_result01.SetPlayParNumber(0);
		m_result01.SetParfectNumber(0);
		m_result01.SetGoodNumber(0);
		m_result01.SetOkNumber(0);
		m_result01.SetMissNumber(0);
		m_result01.SetMaxComboNumber(0);
		m_result01.SetScoreNumber(0);

		
		if(m_result_data.ResultType == CsyResultData.eResultType.CLEAR_NORMAL || m_result_data.ResultType == CsyResultData.eResultType.CLEAR_MISSION)
		{
			m_success_flg = true;
		}
		else
		{
			m_success_flg = false;
		}
		
		// Initial perfect style for the full combo mark. Result01FullNew sets it again from
		// m_fullcombo_type before showing the mark.
		if(m_result_data.PlayPercentage >= 1f)
		{
			memo_flg = true;
		}
		else
		{
			memo_flg = false;
		}
		
		m_result01.SetFullcomboParfect(memo_flg);

		//評価
		m_model_motion_no = 0;
		// For a clear, the total rank maps to an evaluation and a motion. EXC gives dera with
		// motion 5; S and A give motion 15; B, C and D give motion 10; other values give
		// sonotyoushi with motion 0. A failure gets ganbaru with motion 6.
		memo_temp = (int)m_result_data.TotalRank;
		if(m_success_flg)
		{
			switch(memo_temp)
			{
			case (int)CsyResultData.eRank.EXC:
				memo_mode_no = (int)eHyoukaType.dera;
				m_model_motion_no = 5;
				break;
			case (int)CsyResultData.eRank.S:
				memo_mode_no = (int)eHyoukaType.zekkoutyo;
				m_model_motion_no = 15;
				break;
			case (int)CsyResultData.eRank.A:
				memo_mode_no = (int)eHyoukaType.saiko;
				m_model_motion_no = 15;
				break;
			case (int)CsyResultData.eRank.B:
				memo_mode_no = (int)eHyoukaType.yatta;
				m_model_motion_no = 10;
				break;
			case (int)CsyResultData.eRank.C:
				memo_mode_no = (int)eHyoukaType.iikanji;
				m_model_motion_no = 10;
				break;
			case (int)CsyResultData.eRank.D:
				memo_mode_no = (int)eHyoukaType.sonotyoushi;
				m_model_motion_no = 10;
				break;
			default:
				memo_mode_no = (int)eHyoukaType.sonotyoushi;
				m_model_motion_no = 0;
				break;
			}
		}
		else
		{
			m_model_motion_no = 6;
			memo_mode_no = (int)eHyoukaType.ganbaru;
		}
		m_result01.SetHyouka(memo_mode_no);
	
		if(m_fullcombo_type != 0)
		{
			m_fullcombo_flg = true;
		}
		else
		{
			m_fullcombo_flg = false;
		}
		
		if((int)m_result_data.Score > TortezaMenuData.SelMusicHighScore)
		{
			m_newrecord_flg = true;
		}
		else
		{
			m_newrecord_flg = false;
		}
		
		// The mission mark follows the NORMAL or MISSION variant that Init wrote into ResultType.
		if(m_result_data.ResultType == CsyResultData.eResultType.CLEAR_NORMAL || m_result_data.ResultType == CsyResultData.eResultType.FAIL_NORMAL)
		{
			memo_flg = false;
		}
		else
		{
			memo_flg = true;
		}
		
		m_result01.SetMissionFlg(memo_flg);
		
		m_timer = 0f;
		m_result01.Open();
		m_result_mode = eResultMode.result01_open_wait;
	}//result01_Set
	
	private void Result01OpenWait()
	{
		// IsOpen returning false is treated as the end of the open animation. The result sound is
		// stopped before the count-up starts.
		if(m_result01.IsOpen() == false)
		{
			m_result_mode = eResultMode.result01_play_par_and_score_start_wait;
			
			if(m_audio_manager.IIsPlaying(TortezaAudioClipTbl.ePlayer2D.se) == true)
			{
				m_audio_manager.IStop2D(TortezaAudioClipTbl.ePlayer2D.se);
			}
		}
	}
	
	private void Result01PlayParAndScoreStartWait()
	{
		// Half a second after opening, the count-up starts with its looping sound.
		m_timer += Time.deltaTime;
		
		if(m_timer >= 0.5f)
		{
			m_timer = 0f;
			
			m_result_mode = eResultMode.result01_play_par_and_score;
			
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_countup),TortezaAudioClipTbl.ePlayer2D.se , true);
		}
	}
	
	private void Result01PlayParAndScore()
	{
		m_timer += Time.deltaTime;
		
		// Numbers rise linearly for one second, as target times elapsed time. For example, a score
		// of 120000 shows 30000 at 0.25 seconds. From one second on, the exact targets are shown
		// and the loop sound stops.
		if(m_timer >= 1f)
		{
			if(m_audio_manager.IIsPlaying(TortezaAudioClipTbl.ePlayer2D.se) == true)
			{
				m_audio_manager.IStop2D(TortezaAudioClipTbl.ePlayer2D.se);
			}
			
			m_timer = 0f;
			m_result01.SetPlayParNumber(m_play_par_tar);
			
			m_result01.SetParfectNumber(m_parfect_tar);
			m_result01.SetGoodNumber(m_good_tar);
			m_result01.SetOkNumber(m_ok_tar);
			m_result01.SetMissNumber(m_miss_tar);
			
			m_result01.SetMaxComboNumber(m_max_combo_tar);
			m_result01.SetScoreNumber(m_score_tar);
			m_result_mode = eResultMode.result01_full_new;
		}
		else
		{
			m_result01.SetPlayParNumber((int)(m_play_par_tar * m_timer));
			
			m_result01.SetParfectNumber((int)(m_parfect_tar * m_timer));
			m_result01.SetGoodNumber((int)(m_good_tar * m_timer));
			m_result01.SetOkNumber((int)(m_ok_tar * m_timer));
			m_result01.SetMissNumber((int)(m_miss_tar * m_timer));
			
			
			m_result01.SetMaxComboNumber((int)(m_max_combo_tar * m_timer));
			m_result01.SetScoreNumber((int)(m_score_tar * m_timer));
		}
	}
	
	private void Result01FullNew()
	{
		m_timer += Time.deltaTime;
		
		// With a full combo or a new record, the marks appear half a second later. Otherwise the
		// step passes on in the same call.
		if(m_fullcombo_flg == true || m_newrecord_flg == true)
		{
			if(m_timer >= 0.5f)
			{
				m_timer = 0f;
				
				if(m_fullcombo_flg == true)
				{
					// Type 2 gets the perfect style of the full combo mark.
					if(m_fullcombo_type == 2)
					{
						m_result01.SetFullcomboParfect(true);
					}
					else
					{
						m_result01.SetFullcomboParfect(false);
					}
					
					m_result01.FullcomboOpen();
				}//fullcombo
				
				if(m_newrecord_flg == true)
				{
					m_result01.NewRecordOpen();
				}//newrecord
				
				m_result_mode = eResultMode.result01_play_rank;
			}
		}//if
		else
		{
			m_result_mode = eResultMode.result01_play_rank;
		}
	}
	
	private void Result01PlayRank()
	{
		m_timer += Time.deltaTime;
		
		// The play, score and total ranks appear a quarter second apart, each with the rank sound.
		if(m_timer >= 0.25f)
		{
			m_timer = 0f;
			m_result01.PlayRankOpen();
			
			m_result_mode = eResultMode.result01_score_rank;
			
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_rank), false );
		}
	}
	
	private void Result01ScoreRank()
	{
		m_timer += Time.deltaTime;
		
		if(m_timer >= 0.25f)
		{
			m_timer = 0f;
			m_result01.ScoreRankOpen();
			
			m_result_mode = eResultMode.result01_total_rank;
			
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_rank), false );
		}
	}
	
	private void Result01TotalRank()
	{
		m_timer += Time.deltaTime;
		
		if(m_timer >= 0.25f)
		{
			m_timer = 0f;
			m_result01.TotalRankOpen();
			
			m_result_mode = eResultMode.result01_suc_fail;
			
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_rank), false );
		}
	}
	
	private void Result01SucFail()
	{
		m_timer += Time.deltaTime;
		
		// Half a second later, the clear, retire or failure animation plays. Retire and failure
		// share the failed sound.
		if(m_timer >= 0.5f)
		{
			m_timer = 0f;
			
			if(m_success_flg)
			{
				m_result01.ResultSuccessOpen();
				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_clear), false );
			}
			else
			{
				if(m_retire_finish_flg)
				{
					m_result01.ResultRetireOpen();
					m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_failed), false );
				}
				else
				{
					m_result01.ResultFailureOpen();
					m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_failed), false );
				}
			}
			
			m_result_mode = eResultMode.result01_hyouka;
		}
	}
	
	private void Result01Hyouka()
	{
		m_timer += Time.deltaTime;
		
		// After half a second, the evaluation motion and mark play. Outside bingo, a non-empty
		// first reward list leads to the reward animation, which first waits for a tap. Otherwise
		// the failure dialog comes before the clear count dialog, and with neither dialog the
		// panel waits for a tap. During a bingo live the first rewards are not shown here.
		if(m_timer >= 0.5f)
		{
			m_timer = 0f;

			m_model_manager.MotionPlay(m_model_motion_no , 0);
			m_result01.HyoukaOpen();
			
			if(!TortezaMenuData.EventBingoLiveFlg)
			{
				if(m_area_response.firstRewardList != null)
				{
					if(m_area_response.firstRewardList.Count > 0)
					{
						m_result_mode = eResultMode.result01_reward_item_set;
					}
	
					else if(m_not_clear_view_flg)
					{
						SetDialogViewInit(0);
					}
					else if(m_game_clear_cnt_view_flg)
					{
						SetDialogViewInit(1);
					}
					else
					{
						m_result_mode = eResultMode.result01_touch_wait;
					}
				}
				else if(m_not_clear_view_flg)
				{
					SetDialogViewInit(0);
				}
				else if(m_game_clear_cnt_view_flg)
				{
					SetDialogViewInit(1);
				}
				else
				{
					m_result_mode = eResultMode.result01_touch_wait;
				}
			}
			else
			{
				if(m_area_response.firstRewardList != null)
				{
					Debug.Log("firstRewardListNum : " + m_area_response.firstRewardList.Count);
				}
				
				// ビンゴ時特別
				
				if(m_not_clear_view_flg)
				{
					SetDialogViewInit(0);
				}
				else if(m_game_clear_cnt_view_flg)
				{
					SetDialogViewInit(1);
				}
				else
				{
					m_result_mode = eResultMode.result01_touch_wait;
				}
			}
			
			// The rank voice, if one was loaded, plays on player index 8.
			if(m_voice_audio != null)
			{
				m_audio_manager.IPlay2D(m_voice_audio.m_audio_clip,8,false);
			}
			
			if(m_touch_sign != null)
			{
				m_touch_sign.Open();
			}
		}
	}
	
	void Result01RewardSet()
	{
		// Waits for a tap, then queues the first reward list from its start.
		if(Input.GetMouseButtonDown(0))
		{
			m_count = 0;
			m_reward_buf_list = m_area_response.firstRewardList;
			
			m_result_mode = eResultMode.result01_reward_item_open;
			
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );
			
			if(m_touch_sign != null)
			{
				m_touch_sign.Close();
			}
		}
	}
	
	/// <summary>
	/// Shows the reward at m_count and moves the index on, so the wait step can compare it with the
	/// count. For example, with three rewards, entries 0, 1 and 2 are shown; the wait step then
	/// sees 3 and moves on.
	/// </summary>
	void Result01RewardOpen()
	{
		int memo_get_type;
		
		memo_get_type = ConvertRewardChangeToGiftIn(m_reward_buf_list[m_count]);
		
		m_get_in.Open((int)PelsanexCommonGetIn.eGetNameInTexId.eTotalPoint , memo_get_type , m_reward_num);
		
		m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.gacha_result), false );

		m_result_mode = eResultMode.result01_reward_item_wait;
		
		if(m_touch_sign != null)
		{
			m_touch_sign.Open();
		}
		
		m_count++;
	}
	
	/// <summary>
	/// Advances the get-in animation on each call. When IsResultClose reports false, the next
	/// reward opens, or after the last one the flow goes to the pending dialog or the tap wait.
	/// </summary>
	void Result01RewardWait()
	{
		m_get_in.Calc();
		
		if(m_get_in.IsResultClose() == false)
		{
			if(m_count < m_reward_buf_list.Count)
			{
				m_result_mode = eResultMode.result01_reward_item_open;
			}
			else
			{
				if(m_not_clear_view_flg)
				{
					SetDialogViewInit(0);
				}
				else if(m_game_clear_cnt_view_flg)
				{
					SetDialogViewInit(1);
				}
				else
				{
					m_result_mode = eResultMode.result01_touch_wait;
				}
			}
			
			if(m_touch_sign != null)
			{
				m_touch_sign.Open();
			}
		}
	}
	
	private void Result01TouchWait()
	{
		if(Input.GetMouseButtonDown(0))
		{
			m_result_mode = eResultMode.result01_close_wait;
			
			m_result01.Close();
			
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );
			
			if(m_touch_sign != null)
			{
				m_touch_sign.Close();
			}
		}
	}
	
	private void Result01CloseWait()
	{
		// After the close, a normal play goes to the second panel. A retire starts the model exit
		// and ends, except during a bingo live, where the bingo result is shown first.
		if(m_result01.IsClose() == false)
		{
			m_result01.SetEnable(false);
			
			if(m_retire_finish_flg == false)
			{
				m_result_mode = eResultMode.result02_set;
			}
			else
			{
				if(m_event_bingo_retire_flg == false)
				{
					m_model_mode = (int)eModelMode.out_rot_init;
					m_result_mode = eResultMode.end;
				}
				else
				{
					//ビンゴの場合はビンゴリザルト
					m_result_mode = eResultMode.result_event_bingo_set;
				}				
			}
		}//m_result01.IsClose()
	}//Result01CloseWait
	
	//リザルト準備
	private void Result02Set()
	{
		// The gauge distance is levels gained plus the new fraction minus the old fraction, for
		// example 1 + 0.3 - 0.8 = 0.5. The bar starts at the old fraction, and the coin and
		// experience counters start at 0.
		m_rank_up_view_cnt = 0;

		int memo_cnt;
		qualanex.response.common.UpdateData memo_response = TortezaMenuData.GetUpdateData();
		
		//プレーヤー経験値（ゲージ計算）-------------
		memo_cnt = memo_response.myUser.lv - m_old_lv;
		
		m_gage_tar = (float)memo_cnt;
		m_gage_tar += TortezaMenuData.GetLvExpGagePar(memo_response.myUser.lv , memo_response.myUser.ex);
		
		m_old_gage = TortezaMenuData.GetLvExpGagePar(m_old_lv , m_old_exp);

		m_gage_tar -= m_old_gage;
		
		m_rankup_flg = memo_response.lvUp;
		
		m_result02.SetCoin(0);
		m_result02.SetExp(0);
		m_result02.SetGage(m_old_gage);
		
		m_result02.Open();
		m_timer = 0f;
		m_result_mode = eResultMode.result02_open_wait;
		
		if(m_audio_manager.IIsPlaying(TortezaAudioClipTbl.ePlayer2D.se) == true)
		{
			m_audio_manager.IStop2D(TortezaAudioClipTbl.ePlayer2D.se);
		}
	}
	
	private void Result02OpenWait()
	{
		if(m_result02.IsOpen() == false)
		{
			m_result_mode = eResultMode.result02_anime;
			
			// The gauge loop sound plays only when the bar will move.
			if(m_gage_tar != 0)
			{
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_gageup), TortezaAudioClipTbl.ePlayer2D.se , true);
			}
		}
	}
	
	private void Result02Anime()
	{
		m_timer += Time.deltaTime;
		float memo_gage;
		// The bar value is the old fraction plus the distance times elapsed time. When it reaches
		// the next whole number, a rank-up mark and sound play and the crossing count is
		// subtracted, so the bar wraps. For example, from 0.8 with a distance of 0.5, it reaches
		// 1.0 at 0.4 seconds, shows 0.0 after the crossing, and ends at 0.3. At most one crossing
		// is counted per call.
		memo_gage = (m_gage_tar * m_timer ) + m_old_gage;
		
		if(memo_gage >=1f)
		{
			if(memo_gage >= 1f * (m_rank_up_view_cnt + 1))
			{
				m_result02.RankOpen();
				m_rank_up_view_cnt ++;
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_rank_up), false );
			}
			
			memo_gage -= 1f * m_rank_up_view_cnt;
		}
		
		if(m_timer >= 1f)
		{
			m_timer = 0f;
			m_result02.SetCoin(m_coin_tar);
			m_result02.SetExp(m_exp_tar);
			m_result02.SetGage(memo_gage);

			// After a rank up, a dialog states the stamina increase, or the plain stamina text
			// when there is none. It adds a friend limit line only when that limit grew. For
			// example, a stamina maximum rising from 50 to 55 inserts 5 between the two text
			// parts.
			if(m_rank_up_view_cnt > 0)
			{
				m_result_mode = eResultMode.result02_dialog_wait;
				// ダイアログ作成.
				TortezaUserData tmp_user_data = TortezaMenuData.GetUser();
				int tmp_new_friend = tmp_user_data.MaxFriend;
				int tmp_new_stamina = TortezaMenuData.GetStaminaMax();

				int tmp_dialog_num;
				string tmp_text = string.Empty;
				Debug.Log("old fri:" + m_old_friend_max + " fri:" + tmp_new_friend);
				Debug.Log("old sta:" + m_old_sta_max + " sta:" + tmp_new_stamina);
				if(m_audio_manager.IIsPlaying(TortezaAudioClipTbl.ePlayer2D.se) == true)
				{
					m_audio_manager.IStop2D(TortezaAudioClipTbl.ePlayer2D.se);
				}
				
				m_dialog_manager.SetDialogType((int)TortezaDialogManager.eDialogType.one);
				m_dialog_manager.SetButtonType((int)TortezaDialogManager.eButtonType.center);
				m_dialog_manager.SetTitle(TortezaDialogManager.C_TITLE_INFO);
				m_dialog_manager.SetButtonTex(0, 0);
				m_dialog_manager.SetTextCanvasParentFalse(true);
				
				// スタミナ
				tmp_dialog_num = tmp_new_stamina - m_old_sta_max;
				if(tmp_dialog_num > 0)
				{				
	                tmp_text = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.rank_up_sta_max_up_1 );
	                tmp_text += tmp_dialog_num.ToString();
					tmp_text += fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.rank_up_sta_max_up_2 );
				}
				else
				{
					tmp_text = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.rank_up_sta_max);
				}
	
				// フレンド
				tmp_dialog_num = tmp_new_friend - m_old_friend_max;
				if(tmp_dialog_num > 0)
				{
					tmp_text = tmp_text +"\n" + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.rank_up_fri_max_up_1 );
	                tmp_text += tmp_dialog_num.ToString();
					tmp_text += fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.rank_up_fri_max_up_2 );
				}				
				m_dialog_manager.SetText(tmp_text);
				m_dialog_manager.Open();
			}
			else
			{
				if(m_audio_manager.IIsPlaying(TortezaAudioClipTbl.ePlayer2D.se) == true)
				{
					m_audio_manager.IStop2D(TortezaAudioClipTbl.ePlayer2D.se);
				}
				
				m_result_mode = eResultMode.result02_touch_wait;
				if(m_touch_sign != null)
				{
					m_touch_sign.Open();
				}
			}
		}
		else
		{
			// Before one second has passed, coin and experience rise linearly, as on the score
			// panel.
			m_result02.SetCoin((int)(m_coin_tar * m_timer));
			m_result02.SetExp((int)(m_exp_tar * m_timer));
			m_result02.SetGage(memo_gage);
		}
	}
	
	void Result02DialogWait()
	{
		if(m_dialog_manager.IsClose())
		{
			m_result_mode = eResultMode.result02_touch_wait;
			m_dialog_manager.DestroyDialog();
			
			if(m_touch_sign != null)
			{
				m_touch_sign.Open();
			}
		}
	}
	
	private void Result02TouchWait()
	{
		if(Input.GetMouseButtonDown(0))
		{
			m_result02.Close();

			m_result_mode = eResultMode.result02_close_wait;
			
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );
			
			if(m_touch_sign != null)
			{
				m_touch_sign.Close();
			}
		}
	}
	
	private void Result02CloseWait()
	{
		int memo_sum;
		
		// Routing after the second panel: any card or avatar reward leads to the card panel.
		// Otherwise, outside the tutorial, a running marathon event leads to its result. When the
		// list has no event of type 1 or 2, a bingo live with a running event of type 10001 leads
		// to the bingo result. Every other case goes to the member level panel.
		memo_sum = m_card_num + m_get_avatar_tbl.Count;
		
		if(m_result02.IsClose() == false)
		{
			m_result02.SetEnable(false);
			
			if(TortezaMenuData.TutorialFlg == true || TortezaMenuData.TutorialLocalFlg == true)
			{
				if(memo_sum > 0)
				{
					m_result_mode = eResultMode.result03_set;
				}
				else
				{
					m_result_mode = eResultMode.result05_set;
				}
			}
			else
			{
				if(memo_sum > 0)
				{
					m_result_mode = eResultMode.result03_set;
				}
				else
				{
					if(TortezaMenuData.GetEventListResponse() != null)
					{
						qualanex.entity.Event tmp_start_event;
					
						// マラソン
						tmp_start_event = TortezaMenuData.GetEventListResponse().eventList.Find(i => i.type > 0 && i.type <= 2);
						if(tmp_start_event != null)
						{
							DateTime tmp_dt = DateTime.Now;
							if(tmp_dt.CompareTo(tmp_start_event.endEventDate) <= 0
							&& tmp_dt.CompareTo(tmp_start_event.startEventDate) >= 0)
							{
								m_result_mode = eResultMode.result_event_set;
							}
							else
							{
								m_result_mode = eResultMode.result05_set;
							}
						}
						else
						{
							m_result_mode = eResultMode.result05_set;
						
							if(TortezaMenuData.EventBingoLiveFlg == true)
							{
								// ビンゴ.
								tmp_start_event = TortezaMenuData.GetEventListResponse().eventList.Find(i => i.type == 10001);
								if(tmp_start_event != null)
								{
									DateTime tmp_dt = DateTime.Now;
									if(tmp_dt.CompareTo(tmp_start_event.endEventDate) <= 0
									&& tmp_dt.CompareTo(tmp_start_event.startEventDate) >= 0)
									{
										m_result_mode = eResultMode.result_event_bingo_set;
									}
								}
							}
						}
					}
					else
					{
						m_result_mode = eResultMode.result05_set;
					}
				}
			}
			
		}//IsClose
	}//Result02CloseWait
	
	private void Result03Set()
	{
		int memo_no;
		
		int memo_sum;
		
		// The slot total is cards plus avatar parts. With none, the panel is disabled and the flow
		// goes straight to the member levels.
		memo_sum = m_card_num + m_get_avatar_tbl.Count;
		
		if(memo_sum > 0)
		{
			m_result03.SetEnable(true);
			m_result03.SetCardNum(memo_sum);
			
			// GetCardIdSprite2 is called for each card id before the panel opens. The open-wait
			// step later polls GetEndLoad on the card lists before filling the slots.
			for(memo_no = 0 ; memo_no < m_card_num ; memo_no++)
			{
				TortezaCardListAsset.GetCardList().GetCardIdSprite2(m_get_card_tbl[memo_no]);
			}

			for(memo_no = 0 ; memo_no < m_get_avatar_tbl.Count ; memo_no++)
			{
				// Avatar parts take the slots after the cards, so with two cards and one part, the
				// part sits at slot 2.
				m_result03.SetAvatarCardParam(memo_no + m_card_num , m_get_avatar_tbl[memo_no] , false);
			}
			
			m_result03.Open();
			m_result_mode = eResultMode.result03_open_wait;
		}
		else
		{
			m_result03.SetEnable(false);
			m_result_mode = eResultMode.result05_set;
		}
		
		m_load_wait_timer = C_LOAD_WAIT_TIMER;
	}//Result03Set()
	
	private void Result03OpenWait()
	{
		if(m_result03.IsOpen() == false)
		{
			// Once the open animation ends, the slots are filled when both card lists report
			// loaded or the timer runs out. && binds tighter than ||, so the timeout alone is
			// enough.
			m_load_wait_timer -= Time.deltaTime;
			if(TortezaCardListAsset.GetCardList().GetEndLoad() == true
			 && TortezaCardListAsset.GetAvatarCardList().GetEndLoad() == true
			 || m_load_wait_timer <= 0f)
			{
				int memo_no;
				
				for(memo_no = 0 ; memo_no < m_card_num ; memo_no++)
				{
					m_result03.SetCardParam(memo_no , m_get_card_tbl[memo_no] , false);
				}
				
				for(memo_no = 0 ; memo_no < m_get_avatar_tbl.Count ; memo_no++)
				{
					m_result03.SetAvatarCardParam(memo_no + m_card_num , m_get_avatar_tbl[memo_no] , false);
				}
				
				m_timer = 0f;
				m_card_open_no = 0;
				
				m_result_mode = eResultMode.result03_anime;
			}
		}
	}
	
	private void Result03Anime()
	{
		int memo_sum;
		
		memo_sum = m_card_num + m_get_avatar_tbl.Count;
		
		m_timer += Time.deltaTime;
		
		// One card flips every half second, and after the last flip another half second passes
		// before the tap wait. For example, three cards flip at 0.5, 1.0 and 1.5 seconds, and the
		// tap wait starts at 2.0.
		if(m_timer >= 0.5f)
		{
			m_timer = 0f;
			
			if(m_card_open_no < memo_sum)
			{
				m_result03.CardOpen(m_card_open_no);
				
				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_curd_open), false);
				m_card_open_no ++;
				
			}
			else
			{
				m_result_mode = eResultMode.result03_touch_wait;
				if(m_touch_sign != null)
				{
					m_touch_sign.Open();
				}
			}
		}
	}
	
	private void Result03TouchWait()
	{
		if(Input.GetMouseButtonDown(0))
		{
			m_result03.Close();
			m_result_mode = eResultMode.result03_close_wait;
			
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );
			
			if(m_touch_sign != null)
			{
				m_touch_sign.Close();
			}
		}
	}
	
	private void Result03CloseWait()
	{
		if(m_result03.IsClose() == false)
		{
			m_result03.SetEnable(false);

			
			// Tutorial plays go straight to the member levels. Other plays follow the same event
			// routing as Result02CloseWait.
			if(TortezaMenuData.TutorialFlg == true || TortezaMenuData.TutorialLocalFlg == true)
			{
				m_result_mode = eResultMode.result05_set;
			}
			else
			{
				if(TortezaMenuData.GetEventListResponse() != null)
				{
					qualanex.entity.Event tmp_start_event;
				
					// マラソン
					tmp_start_event = TortezaMenuData.GetEventListResponse().eventList.Find(i => i.type > 0 && i.type <= 2);
					if(tmp_start_event != null)
					{
						DateTime tmp_dt = DateTime.Now;
						if(tmp_dt.CompareTo(tmp_start_event.endEventDate) <= 0
						&& tmp_dt.CompareTo(tmp_start_event.startEventDate) >= 0)
						{
							m_result_mode = eResultMode.result_event_set;
						}
						else
						{
							m_result_mode = eResultMode.result05_set;
						}
					}
					else
					{
						m_result_mode = eResultMode.result05_set;
						
						if(TortezaMenuData.EventBingoLiveFlg == true)
						{
							// ビンゴ.
							tmp_start_event = TortezaMenuData.GetEventListResponse().eventList.Find(i => i.type == 10001);
							if(tmp_start_event != null)
							{
								DateTime tmp_dt = DateTime.Now;
								if(tmp_dt.CompareTo(tmp_start_event.endEventDate) <= 0
								&& tmp_dt.CompareTo(tmp_start_event.startEventDate) >= 0)
								{
									m_result_mode = eResultMode.result_event_bingo_set;
								}
							}
						}
					}
				}
				else
				{
					m_result_mode = eResultMode.result05_set;
				}
			}
						
				
		}//IsClose
	}//Result03CloseWait
	
	private void Result04Set()
	{
		//ゲストのユーザ情報保持
		int memo_oshi;
		int memo_no;
		int memo_count;
		int memo_skill_lv;
		
		// Shows the guest whose data is in GuestUserMeta, together with that player's selected
		// deck.
		UserMeta memo_guest_con = TortezaMenuData.GuestUserMeta;
		UserDeck memo_user_deck = memo_guest_con.selectUserDeck;
		m_friend_flg = TortezaMenuData.GetBoolParam();
		string memo_text;
		
		memo_text = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.guest_text1);
		
		// A non-friend gets the extra guest text and the guest coin amount; a friend gets the
		// friend amount. A nonzero select param 9 replaces the whole text with guest_text3 and
		// sets the coin to 0.
		if(m_friend_flg == false)
		{
			memo_text = memo_text + "\n" + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.guest_text2);
			memo_no = TortezaMenuData.MissionClearCoinGuest;
		}
		else
		{
			memo_no = TortezaMenuData.MissionClearCoinFriend;
		}
		
		if(TortezaMenuData.GetSelectParam(9) != 0)
		{
			memo_no = 0;
			memo_text = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.guest_text3);
		}
		
		m_result04.SetFriend(m_friend_flg);
		m_result04.SetCoin(memo_no);
		m_result04.SetText(memo_text);
		
		memo_skill_lv = 0;
		// A skill level is shown only while the part is below its skill maximum; a maxed part
		// shows 0.
		if(memo_user_deck.headUserAvatarParts.skillMax == false)
		{
			memo_skill_lv = memo_user_deck.headUserAvatarParts.skillLv;
		}
		
		memo_count = 0;
		if(memo_user_deck.bodyUserAvatarParts.skillMax == false)
		{
			memo_count = memo_user_deck.bodyUserAvatarParts.skillLv;
		}

		m_result04.SetLeaderLevel(memo_skill_lv , memo_count);
		m_result04.SetRank(memo_guest_con.lv);
		m_result04.SetName(memo_guest_con.name);
		
		
		// The avatarMemberId values of the favorite members are added into one number passed to
		// SetOshiMember. For example, favorites 2 and 5 give 7.
		memo_oshi = 0;
		memo_count = memo_guest_con.userAvatarMemberList.Count;
		
		for(memo_no = 0 ; memo_no < memo_count ; memo_no ++)
		{
			if(memo_guest_con.userAvatarMemberList[memo_no].favorite)
			{
				memo_oshi += memo_guest_con.userAvatarMemberList[memo_no].avatarMemberId;
			}
		}
		
		m_result04.SetOshiMember(memo_oshi);
		
		//称号
		m_result04.SetShougou(memo_guest_con.selectItemId);
		
		//3Dモデルの順番
		int memo_head;
		int memo_body;
		int memo_key;
		int memo_item;
		
		memo_head = 0;
		memo_body = 0;
		memo_key = 0;
		memo_item = 0;
		
		// A missing part leaves its id at 0 in the order passed to the model capture.
		if(memo_user_deck.headUserAvatarParts != null)
		{
			memo_head = memo_user_deck.headUserAvatarParts.avatarPartsId;
		}
		
		if(memo_user_deck.bodyUserAvatarParts != null)
		{
			memo_body = memo_user_deck.bodyUserAvatarParts.avatarPartsId;
		}
		
		if(memo_user_deck.goodsUserAvatarParts != null)
		{
			memo_key = memo_user_deck.goodsUserAvatarParts.avatarPartsId;
		}
		
		if(memo_user_deck.bgUserAvatarParts != null)
		{
			memo_item = memo_user_deck.bgUserAvatarParts.avatarPartsId;
		}
		
		m_result04.m_model_capture.SetModelOrder(memo_head , memo_body , memo_key , memo_item);
		
		
		m_result04.Open();
		m_result_mode = eResultMode.result04_open_wait;
	}
	
	private void Result04OpenWait()
	{
		// After opening, the coin animation starts, and the next step moves on to the tap wait.
		if(m_result04.IsOpen() == false)
		{
			m_result04.CoinOpen();
			m_result_mode = eResultMode.result04_anime;
		}
	}
	
	private void Result04Anime()
	{
		m_result_mode = eResultMode.result04_touch_wait;
	}
	
	private void Result04TouchWait()
	{
		// A non-friend uses the panel's button: with a request selected, a friend request is sent;
		// otherwise the panel closes with the cancel sound. A friend gets the touch sign, reopened
		// whenever it is idle, and a tap closes the panel.
		if(!m_friend_flg)
		{
			if(m_result04.GetTouchButton() == true)
			{
				m_request_flg = m_result04.GetRequestFlg();
				Debug.Log("request = " + m_request_flg);
				if(m_request_flg == true)
				{
					m_result_mode = eResultMode.result04_guest_request;
					m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );
				}
				else
				{
					m_result04.Close();
					m_result_mode = eResultMode.result04_close_wait;
					m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_cancel), false );
				}
			}
		}
		else
		{
			if(m_touch_sign != null && m_touch_sign.state == eGuiState.non)
			{
				m_touch_sign.Open();
			}
			
			if(Input.GetMouseButtonDown(0))
			{
				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );
				m_result04.Close();
				m_result_mode = eResultMode.result04_close_wait;
				
				
				if(m_touch_sign != null)
				{
					m_touch_sign.Close();
				}
			}
		}
	}
	
	private void Result04GuestRequest()
	{
		//ゲストで申請(フレンド申請)
		UserMeta memo_guest_con = TortezaMenuData.GuestUserMeta;
		
		// The guest id reaches FriendOfferResponse through the long param.
		TortezaMenuData.SetLongParam(memo_guest_con.id);
		
		m_connect.FriendOfferResponse();
		
		m_result_mode = eResultMode.result04_guest_request_wait;
	}
	
	private void Result04GuestRequestWait()
	{
		int res;
		int resCode;
		
		res = m_connect.GetResponseResult();
		resCode = m_connect.GetResponseExtResult();
		
		// A negative result means there is no answer yet. A result of 0 with a negative extended
		// code shows a retry error and returns to the tap wait. Any other answer shows the message
		// for the extended code and then closes the panel.
		if(res >= 0)
		{
			if(res == 0)
			{
				if(resCode < 0)
				{
					m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error , true , string.Empty);
					m_dialog_manager.Open();
					m_result_mode = eResultMode.result04_guest_request_error;
				}
				else
				{
					SetExtDialog(resCode);
					m_result_mode = eResultMode.result04_guest_dialog_wait;
				}
			}
			else
			{
				SetExtDialog(resCode);
				m_result_mode = eResultMode.result04_guest_dialog_wait;
			}
		}
	}
	
	private void Result04GuestRequestError()
	{
		if(m_dialog_manager.IsClose())
		{
			m_result_mode = eResultMode.result04_touch_wait;
			m_dialog_manager.DestroyDialog();
		}
	}
	
	private void Result04GuestDialogWait()
	{
		if(m_dialog_manager.IsClose())
		{
			m_result04.Close();
			m_result_mode = eResultMode.result04_close_wait;
			m_dialog_manager.DestroyDialog();
		}
	}
	
	private void Result04CloseWait()
	{
		if(m_result04.IsClose() == false)
		{
			// Closing the guest panel starts the model exit and ends the result flow.
			m_model_mode = (int)eModelMode.out_rot_init;
			m_result04.SetEnable(false);
			m_result_mode = eResultMode.end;
		}
	}
	
	//各自で・・・・・
	void Result05Set()
	{
		// Sets up the six member bars. For each member it finds the level band for the old level
		// and shows the old fraction. For favorite members it also works out the gauge distance to
		// the new level.
		int memo_no;
		int memo_num;
		int memo_count;
		float memo_next_exp;
		float memo_gage;
		int memo_total;
		
		List<AvatarMemberLv> message_avatar_lv;
		
		message_avatar_lv = TortezaMenuData.GetAvatarMemberLvList();
		m_result05.SetEnable(true);
		
		for(memo_no = 0 ; memo_no < 6 ; memo_no++)
		{
			m_result_member_lv_tbl[memo_no] = m_result05.GetResultMemberLvData(memo_no);
			
			TortezaAvatarMember user_member;
			
			user_member = TortezaMenuData.GetAvatarMemberData(memo_no);
			
			// memo_num is 0 for favorite members and 1 otherwise. It is passed to SetMemberNo and
			// decides whether the bar moves.
			if(user_member.Favorite == false)
			{
				memo_num = 1;
			}
			else
			{
				memo_num = 0;
			}
			
			m_result_member_lv_tbl[memo_no].SetMemberNo(memo_no , memo_num);
			
			m_result_member_lv_tbl[memo_no].SetLv(m_member_lv_tbl[memo_no]);
			
			//経験値関係
			memo_total = message_avatar_lv.Count;
			memo_next_exp = 0;
			
			// The first band with minLv <= level <= maxLv gives nextEx, the experience per level
			// in that band, and the old fraction is the experience divided by it. For example, 150
			// of 600 gives 0.25. No matching band, or a nextEx of 0, gives 0.
			for(memo_count = 0 ; memo_count < memo_total ; memo_count ++)
			{
				if(m_member_lv_tbl[memo_no] >= message_avatar_lv[memo_count].minLv
				&& m_member_lv_tbl[memo_no] <= message_avatar_lv[memo_count].maxLv)
				{
					memo_next_exp = message_avatar_lv[memo_count].nextEx;
					break;
				}
			}
			
			if(memo_next_exp > 0)
			{
				m_member_old_gage_tbl[memo_no] = (float)m_member_exp_tbl[memo_no] / (float)memo_next_exp;
			}
			else
			{
				m_member_old_gage_tbl[memo_no] = 0;
			}
			
			m_result_member_lv_tbl[memo_no].SetGage(m_member_old_gage_tbl[memo_no]);	

			m_member_view_lv_tbl[memo_no] = 0;
			
			if(memo_num == 0)
			{
				// The distance is levels gained plus the new fraction minus the old fraction. When
				// no band matches the new level, only the level difference is used.
				m_member_gage_tar_tbl[memo_no] = user_member.Lv - m_member_lv_tbl[memo_no];
				
				memo_gage = 0;
				
				for(memo_count = 0 ; memo_count < memo_total ; memo_count ++)
				{
					if(user_member.Lv >= message_avatar_lv[memo_count].minLv
					&& user_member.Lv <= message_avatar_lv[memo_count].maxLv)
					{
						memo_gage = message_avatar_lv[memo_count].nextEx;
						break;
					}
				}
				
				if(memo_gage > 0f)
				{
					m_member_gage_tar_tbl[memo_no] += (float)user_member.Exp / memo_gage;
					m_member_gage_tar_tbl[memo_no] -= m_member_old_gage_tbl[memo_no];
				}
			}
			else
			{
				m_member_gage_tar_tbl[memo_no] = 0;
			}
			
			m_member_get_exp_tbl[memo_no] = user_member.TotalExp - m_member_total_exp_tbl[memo_no];
		}
		
		m_result05.Open();
		m_up_check = false;
		
		m_result_mode = eResultMode.result05_open_wait;
		
		if(m_audio_manager.IIsPlaying(TortezaAudioClipTbl.ePlayer2D.se) == true)
		{
			m_audio_manager.IStop2D(TortezaAudioClipTbl.ePlayer2D.se);
		}
		
	}
	//アニメ正開始
	void Result05OpenWait()
	{
		if(!m_result05.IsOpen())
		{
			// This checks m_gage_tar, the player gauge from Result02Set, not the member distances.
			m_timer = 0f;
			m_result_mode = eResultMode.result05_anime;
			
			if(m_gage_tar != 0)
			{
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_gageup), TortezaAudioClipTbl.ePlayer2D.se , true);
			}
		}
	}
	//アニメーション
	void Result05Anime()
	{
		int memo_num;
		float memo_gage;
		bool memo_flg = false;
		
		// The members animate together for one second, as on the second panel. From one second on,
		// the final gauge and gained experience are shown.
		m_timer += Time.deltaTime;
		if(m_timer >= 1f)
		{
			memo_flg = true;
		}
		
		for(int count = 0 ; count < 6 ; count++)
		{
			if(memo_flg)
			{
				memo_gage = m_member_gage_tar_tbl[count] + m_member_old_gage_tbl[count];
				memo_num = m_member_get_exp_tbl[count];
			}
			else
			{
				memo_gage = (m_member_gage_tar_tbl[count] * m_timer ) + m_member_old_gage_tbl[count];
				memo_num = (int)(m_member_get_exp_tbl[count] * m_timer);
			}
			
			// Each crossing of the next whole number raises the shown level by one and plays the
			// member's level-up animation. m_up_check gathers crossings from any member, so one
			// sound plays on se_sub per call.
			if(memo_gage >=1f)
			{
				if(memo_gage >= 1f * (m_member_view_lv_tbl[count] + 1))
				{
					m_member_view_lv_tbl[count]++;
					m_result_member_lv_tbl[count].LvUpAnim();
					m_up_check = true;
				}
				
				memo_gage -= 1f * m_member_view_lv_tbl[count];
			}
			
			m_result_member_lv_tbl[count].SetLv(m_member_lv_tbl[count] + m_member_view_lv_tbl[count]);
			m_result_member_lv_tbl[count].SetGage(memo_gage);
			m_result_member_lv_tbl[count].SetNumber(memo_num);
		}
		
		if(m_up_check == true)
		{
			if(m_audio_manager.IIsPlaying(TortezaAudioClipTbl.ePlayer2D.se_sub) == true)
			{
				m_audio_manager.IStop2D(TortezaAudioClipTbl.ePlayer2D.se_sub);
			}
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_rank_up), TortezaAudioClipTbl.ePlayer2D.se_sub , false );
			m_up_check = false;
		}
		
		// The gauge loop sound stops and the tap wait begins.
		if(m_timer >= 1f)
		{
			m_audio_manager.IStop2D(TortezaAudioClipTbl.ePlayer2D.se);
			m_result_mode = eResultMode.result05_touch_wait;
			if(m_touch_sign != null)
			{
				m_touch_sign.Open();
			}
		}
	}
	
	void Result05TouchWait()
	{
		if(Input.GetMouseButtonDown(0))
		{
			m_result05.Close();

			m_result_mode = eResultMode.result05_close_wait;
			
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );
			
			if(m_touch_sign != null)
			{
				m_touch_sign.Close();
			}
		}
	}
	
	void Result05CloseWait()
	{
		if(m_result05.IsClose() == false)
		{
			m_result05.SetEnable(false);
			
			// The area panels are shown only for non-live plays whose response reports an area
			// clear or an area complete. Every other case goes to the guest panel.
			if(m_live_flg == false && (m_area_response.areaClear || m_area_response.areaComp))
			{
				m_result_mode = eResultMode.result_sister_set;
			}
			else
			{
				//ブロッククリア以外
				m_result_mode = eResultMode.result04_set;
			}
		}	
	}
	
	void ResultSisterSet()
	{
		// Sets the map for the selected area and opens the area panel. An area clear runs the
		// clear animation first; an area complete alone goes to the complete animation.
		m_reward_num = 0;
		// マップ設定
		m_result_sister.SetMapId(TortezaMenuData.SelAreaId);
		// 初期化
		m_result_sister.Init();
		// 音を渡しておく
		m_result_sister.SetAudio(m_audio_manager, m_audio_clip_tbl);
			
		// 初期表示
		if(m_result_sister.GetMapCheck())
		{
			// City names are indexed from 0, so area id 3 uses index 2.
			m_result_sister.SetCityName(TortezaMenuData.SelAreaId - 1);
		}
		else
		{
			m_result_sister.SetCityNameEmpty();
		}
		
		// オープン
		m_result_sister.Open();
		
		if(m_area_response.areaClear)
		{
			m_result_mode = eResultMode.result_sister_open_wait;
		}
		else if(m_area_response.areaComp)
		{		
			m_result_mode = eResultMode.result_parfect_open_wait;
		}
	}
	
	void ResultSisterOpenWait()
	{
		// After the open animation, the success animation and sound play. If the map shows the
		// selected area, its pin is lit.
		if(!m_result_sister.IsOpenPlaying())
		{
			// 初回フラグ
			m_result_sister.PlayAe((int)LanrarelResultSister.eAe.Success);
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_mission_clear), false );
			
			if(m_result_sister.GetMapCheck())
			{
				for(int cnt = 0 ; cnt < m_result_sister.GetCityCnt() ; cnt++)
				{
					if(m_result_sister.GetCityIdList()[cnt] == TortezaMenuData.SelAreaId)
					{
						m_result_sister.SetPinActive(cnt , true);
						m_result_sister.PlayPin(cnt, (int)LanrarelResultSister.eAe.Success);
					}
				}
			}
			
			m_result_mode = eResultMode.result_sister_wait;
		}
	}
	
	/// <summary>
	/// Taps are ignored while an animation plays. A tap queues the area first rewards that carry an
	/// item, gold, coin or point. If none do, the card and avatar rewards are queued instead and
	/// the card panel follows.
	/// </summary>
	void ResultSisterWait()
	{
		// Aeが再生中は影響を受けないようにする
		if(!m_result_sister.IsPlayingAe())
		{
			// タッチ待ち
			if(m_touch_sign != null && m_touch_sign.state == eGuiState.non)
			{
				m_touch_sign.Open();
			}
			
			if(Input.GetMouseButtonDown(0))
			{
				m_count = 0;
				m_reward_buf_list = new List<Reward>();
				foreach(Reward tmp_rew in m_area_response.areaFirstRewardList)
				{
					if(tmp_rew.itemId > 0
					|| tmp_rew.gold > 0
					|| tmp_rew.coin > 0
					|| tmp_rew.point > 0)
					{
						m_reward_buf_list.Add(tmp_rew);
					}
				}
				
				// 報酬アイテムがあったら
				if(m_reward_buf_list.Count > 0)
				{
					m_result_mode = eResultMode.result_sister_reward_item_open;
				}
				// 報酬アイテムがなかったら
				else
				{
					foreach(Reward tmp_card_rew in m_area_response.areaFirstRewardList)
					{
						if(tmp_card_rew.cardId > 0 || tmp_card_rew.avatarPartsId > 0)
						{
							m_reward_buf_list.Add(tmp_card_rew);
						}
					}
					m_card_num = m_reward_buf_list.Count;
					
					// クローズ.
					m_result_sister.Close();
					
					m_result_mode = eResultMode.result_sister_card_set;
				}

				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );

				if(m_touch_sign != null)
				{
					m_touch_sign.Close();
				}			
			}
		}
	}
	
	/// <summary>
	/// Same pattern as the score panel's rewards, using the perfect clear title.
	/// </summary>
	void ResultSisterRewardItemOpen()
	{
		int memo_get_type;
		memo_get_type = ConvertRewardChangeToGiftIn(m_reward_buf_list[m_count]);
		m_get_in.Open((int)PelsanexCommonGetIn.eGetNameInTexId.ePerfectClear , memo_get_type , m_reward_num);

		m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.gacha_result), false );
		
		m_result_mode = eResultMode.result_sister_reward_item_wait;
		
		m_count++;
		
		if(m_touch_sign != null)
		{
			m_touch_sign.Open();
		}
	}
	
	void ResultSisterRewardItemWait()
	{
		m_get_in.Calc();
		
		if(m_get_in.IsResultClose() == false)
		{
			if(m_touch_sign != null)
			{
				m_touch_sign.Close();
			}
			
			// After the last item, the card and avatar rewards of the same list are queued. If
			// there are any, the area panel closes for the card panel. Otherwise an area complete
			// goes to its animation, and any other case waits for a tap.
			if(m_count < m_reward_buf_list.Count)
			{
				m_result_mode = eResultMode.result_sister_reward_item_open;
			}
			else
			{
				m_reward_buf_list = new List<Reward>();
				// まだ表示されてない報酬をチェック
				for(int i = 0 ; i < m_area_response.areaFirstRewardList.Count; i++)
				{
					Reward tmp_rew = m_area_response.areaFirstRewardList[i];
					if(tmp_rew.cardId > 0)
					{
						m_reward_buf_list.Add(tmp_rew);
					}
					else if(tmp_rew.avatarPartsId > 0)
					{
						m_reward_buf_list.Add(tmp_rew);
					}
				}

				m_card_num = m_reward_buf_list.Count;
				
				if(m_card_num > 0)
				{
					m_result_sister.Close();
					m_result_mode = eResultMode.result_sister_card_set;
				}
				else
				{
					if(m_area_response.areaComp)
					{
						m_result_mode = eResultMode.result_parfect_open_wait;
					}
					else
					{
						m_result_mode = eResultMode.result_sister_touch_wait;
					}
				}
			}
		}
	}
	
	void ResultSisterCardSet()
	{
		// Waits until the get-in animation reports that it is not closing, then rebuilds the card
		// and avatar tables from the queued rewards.
		if(!m_get_in.IsClose())
		{
			int memo_no;
			
			m_result_sister.m_ae_tbl[0].SetVisible(false);
			
			// カードIDが入っている報酬のIDを配列に格納
			List<Reward> memo_card_list;
			List<Reward> memo_avatar_list;
			
			memo_card_list = m_reward_buf_list.FindAll( i => (i.cardId > 0));
			memo_avatar_list = m_reward_buf_list.FindAll( i => (i.avatarPartsId > 0));
			
			// The card table is replaced by one sized to the card rewards, with one id per reward
			// whatever its quantity.
			m_get_card_tbl = null;
			
			if(memo_card_list != null)
			{
				m_get_card_tbl = new int[memo_card_list.Count];
			}
			
			if(m_get_card_tbl != null)
			{
				for(memo_no = 0 ; memo_no < m_get_card_tbl.Length ; memo_no++)
				{
					m_get_card_tbl[memo_no] = memo_card_list[memo_no].cardId;
					TortezaCardListAsset.GetCardList().GetCardIdSprite2(m_get_card_tbl[memo_no]);
				}
			}
			
			m_get_avatar_tbl = new List<int>();
			
			if(memo_avatar_list != null)
			{
				for(memo_no = 0 ; memo_no < memo_avatar_list.Count; memo_no++)
				{
					m_get_avatar_tbl.Add ( memo_avatar_list[memo_no].avatarPartsId );
				}
			}
			
			//カード
			int memo_count = m_get_card_tbl.Length;
			
			// Avatar parts take the slots after the cards.
			for(memo_no = 0 ; memo_no < m_get_avatar_tbl.Count; memo_no++)
			{
				m_result03.SetAvatarCardParam(memo_no + memo_count , m_get_avatar_tbl[memo_no] , false);
			}
			
			m_main_menu.SetSubTitleNow(24 , false);
			m_result03.SetEnable(true);
			// The slot count is the number of queued rewards, one per reward. For example, two
			// card rewards and one avatar reward give three slots, and each slot is reset before
			// the panel opens.
			m_result03.SetCardNum(m_card_num);
	
			for(memo_no = 0 ; memo_no < m_card_num ; memo_no++)
			{
				m_result03.CardReset(memo_no);
			}
	
			m_result03.Open();
			m_result_mode = eResultMode.result_sister_card_open_wait;
			m_load_wait_timer = C_LOAD_WAIT_TIMER;
		}
	}
	//カードID取得
	void ResultSisterCardOpenWait()
	{
		// Same loading rule as the score card panel: cards are filled first, then avatar parts.
		if(!m_result03.IsOpen())
		{
			m_load_wait_timer -= Time.deltaTime;
			if(TortezaCardListAsset.GetCardList().GetEndLoad() == true
			 && TortezaCardListAsset.GetAvatarCardList().GetEndLoad() == true
			 || m_load_wait_timer <= 0f)
			{
				//読められるカードの配列のサイズは決まっているので決められた範囲内でループ.
				//CardList == カードの画像.
				int tmp_num = 0;
				if(m_get_card_tbl != null)
				{
					for(int count = 0 ; count < m_get_card_tbl.Length ; count++)
					{
						m_result03.SetCardParam(count , m_get_card_tbl[count] , false);
					}
					
					tmp_num = m_get_card_tbl.Length;
				}
				
				if(m_get_avatar_tbl != null)
				{
					//AvatarList == AvatarのCard画像.
					for(int count = 0 ; count < m_get_avatar_tbl.Count ; count++)
					{
						m_result03.SetAvatarCardParam(count + tmp_num , m_get_avatar_tbl[count] , false);
					}
				}
					m_timer = 0f;
					m_card_open_no = 0;
	
					m_result_mode = eResultMode.result_sister_card_anium;
			}
		}
	}
	
	void ResultSisterCardAnime()
	{
		m_timer += Time.deltaTime;
		// One card flips every half second. After the last one, the tap wait begins.
		if(m_timer >= 0.5f)
		{
			m_timer = 0f;
			// カードの枚数を見る
			if(m_card_open_no < m_card_num)
			{
				m_result03.CardOpen(m_card_open_no);
				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_curd_open), false);
				m_card_open_no++;	
			}
			else
			{
				m_result_mode = eResultMode.result_sister_card_close;
				if(m_touch_sign != null)
				{
					m_touch_sign.Open();
				}
			}
			
		}
	}
	
	
	void ResultSisterCardClose()
	{
		if(Input.GetMouseButtonDown(0))
		{
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );
	
			m_result03.Close();
			m_result_mode = eResultMode.result_sister_card_close_wait;
			
			if(m_touch_sign != null)
			{
				m_touch_sign.Close();
			}
		}
		
	}
	
	void ResultSisterCardCloseWait()
	{
		if(!m_result03.IsClose())
		{
			// An area complete reopens the area panel for its complete animation. Otherwise the
			// card panel is disabled and the flow continues to the guest panel.
			if(m_area_response.areaComp)
			{
				m_result_mode = eResultMode.result_parfect_open_wait;
				m_result_sister.Open();
			}
			else
			{
				m_result03.SetEnable(false);
				m_result_mode = eResultMode.result04_set;
				m_main_menu.SetSubTitleNow(23 , false);
			}	
		}
	}
	
	void ResultParfectOpenWait()
	{
		// Like the clear animation, but using the perfect animation with the same sound.
		if(!m_result_sister.IsOpenPlaying())
		{
			// 初回フラグ.
			m_result_sister.m_ae_tbl[0].SetVisible(false);
			m_result_sister.PlayAe((int)LanrarelResultSister.eAe.Perfect);
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_mission_clear), false );
			
			if(m_result_sister.GetMapCheck())
			{
				for(int cnt = 0 ; cnt < m_result_sister.GetCityCnt() ; cnt++)
				{
					if(m_result_sister.GetCityIdList()[cnt] == TortezaMenuData.SelAreaId)
					{
						m_result_sister.SetPinActive(cnt, true);
						m_result_sister.PlayPin(cnt, (int)LanrarelResultSister.eAe.Perfect);
					}
				}
			}
			
			m_result_mode = eResultMode.result_parfect_wait;
		}
	}
	
	void ResultParfectWait()
	{
		// Aeが再生中は影響を受けないようにする
		if(!m_result_sister.IsPlayingAe())
		{
			// タッチ待ち
			if(m_touch_sign != null && m_touch_sign.state == eGuiState.non)
			{
				m_touch_sign.Open();
			}
			
			// A tap queues the area complete rewards that carry an item, gold, coin or point. With
			// none, the area panel closes.
			if(Input.GetMouseButtonDown(0))
			{
				m_count = 0;
				m_reward_buf_list = new List<Reward>();
				foreach(Reward tmp_rew in m_area_response.areaCompRewardList)
				{
					if(tmp_rew.itemId > 0
					|| tmp_rew.gold > 0
					|| tmp_rew.coin > 0
					|| tmp_rew.point > 0)
					{
						m_reward_buf_list.Add(tmp_rew);
					}
				}

				// 報酬アイテムがあったら
				if(m_reward_buf_list.Count > 0)
				{
					m_result_mode = eResultMode.result_parfect_reward_item;
				}
				else
				{
					m_result_sister.Close();
					m_result_mode = eResultMode.result_sister_close_wait;
				}
				
				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );
				if(m_touch_sign != null)
				{
					m_touch_sign.Close();
				}
			}
		}
	}
	
	void ResultParfectRewardItemOpen()
	{
		int memo_get_type;
		memo_get_type = ConvertRewardChangeToGiftIn(m_reward_buf_list[m_count]);
		m_get_in.Open((int)PelsanexCommonGetIn.eGetNameInTexId.ePerfectClear , memo_get_type , m_reward_num);

		m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.gacha_result), false );
		
		m_result_mode = eResultMode.result_parfect_reward_item_wait;
		
		m_count++;
		
		if(m_touch_sign != null)
		{
			m_touch_sign.Open();
		}
	}
	
	void ResultParfectRewardItemWait()
	{
		m_get_in.Calc();
		
		// After the last reward, the area panel waits for a tap.
		if(m_get_in.IsResultClose() == false)
		{
			if(m_count < m_reward_buf_list.Count)
			{
				m_result_mode = eResultMode.result_parfect_reward_item;
			}
			else
			{
				m_result_mode = eResultMode.result_sister_touch_wait;
			}
		}
	}
	
	void ResultSisterTouchWait()
	{
		if(Input.GetMouseButtonDown(0))
		{
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );

			m_result_sister.Close();
			m_result_mode = eResultMode.result_sister_close_wait;
			
			if(m_touch_sign != null)
			{
				m_touch_sign.Close();
			}
		}
	}
	
	void ResultSisterCloseWait()
	{
		// Once the area panel has closed, the guest panel follows.
		if(!m_result_sister.IsClosePlaying())
		{
			m_result_mode = eResultMode.result04_set;
		}
	}
	
	//リザルトイベント
	void ResultEventSet()
	{
		// Builds the marathon result from the first event of type 1 or 2. Without one, the flow
		// goes to the member level panel.
		qualanex.entity.Event tmp_event = TortezaMenuData.GetEventListResponse().eventList.Find(i => i.type > 0 && i.type <= 2);
		// ナルかチェック
		if(tmp_event == null)
		{
			m_result_mode = eResultMode.result05_set;
			return;
		}
		int tmp_point_before = 0;
		// The points before the play are the quantity of the event point item in OldUserItemList,
		// or 0 when the item is not held.
		UserItem tmp_user_item = TortezaMenuData.OldUserItemList.Find(i => i.itemId == tmp_event.pointItemId);
		if(tmp_user_item != null)
		{
			tmp_point_before	= tmp_user_item.quantity;
		}
		else
		{
			tmp_point_before = 0;
		}
		
		List<Reward> tmp_get_point_rew_list = null;
		
		if(m_reward_list != null)
		{
			// The points gained are the itemQuantity sum of the point item rewards, after dropping
			// rewards whose item id is in ExpireItemIdList. For example, rewards of 30 and 20
			// points give 50.
			tmp_get_point_rew_list = m_reward_list.FindAll( i => (i.itemId == tmp_event.pointItemId));
			
			if(TortezaMenuData.ExpireItemIdList != null)
			{
				for(int tmp_i = 0 ; tmp_i < TortezaMenuData.ExpireItemIdList.Count ; tmp_i++)
				{
					tmp_get_point_rew_list.RemoveAll( i => (i.itemId == TortezaMenuData.ExpireItemIdList[tmp_i]));
				}
			}
		}
		
		int tmp_get_point = 0;
		if(tmp_get_point_rew_list != null)
		{
			for(int tmp_i = 0 ; tmp_i < tmp_get_point_rew_list.Count ; tmp_i++)
			{
				tmp_get_point += tmp_get_point_rew_list[tmp_i].itemQuantity;
			}
		}
		
		// 協力ポイント
		int tmp_coop_point = 0;
		bool tmp_team_flag = false;
		// A positive PlayEventId marks a team play and adds ChallengeEventPoint as cooperation
		// points. These drop to 0 below when no point was gained.
		if(TortezaMenuData.PlayEventId > 0)
		{
			tmp_team_flag = true;
			tmp_coop_point = TortezaMenuData.ChallengeEventPoint;
		}
		
		int tmp_movie_id = 0;
		if(TortezaMenuData.UseEventMovie)
		{
			tmp_movie_id = TortezaMenuData.LiveSelMovieData.id;
		}
		
		
		if(tmp_get_point == 0)
		{
			tmp_coop_point = 0;
		}
		
		m_event_result.Init2(tmp_event, tmp_point_before, tmp_get_point, tmp_coop_point, tmp_movie_id, tmp_team_flag);
		
		// With the marathon dialog flagged, the result runs until its out animation starts. The
		// dialog then shows, and the flow resumes at the event wait.
		if(m_marathon_toku_movie_cnt_view_flg)
		{
			// ダイアログオープン.
			m_result_mode = eResultMode.result_event_dialog_wait;
		}
		else
		{
			m_result_mode = eResultMode.result_event_wait;
		}
	}
	
	void ResultEventDialogWait()
	{
		m_event_result.Calc2();
		
		if(m_event_result.ModeStat == (int)PelsanexFlowEventResult.eCalcState.out_anim_start)
		{
			SetDialogViewInit(2);
		}
	}
	
	void ResultEventWait()
	{
		m_event_result.Calc2();
		
		// When the marathon result reports that everything has ended, the member level panel
		// follows.
		if(m_event_result.GetAllEnd())
		{
			m_result_mode = eResultMode.result05_set;
		}
	}
	
	//リザルトビンゴ
	void ResultEventBingoSet()
	{
		// Same pattern for the bingo event, which is the first event of type 10001.
		qualanex.entity.Event tmp_event = TortezaMenuData.GetEventListResponse().eventList.Find(i => i.type == 10001);
		// ナルかチェック
		if(tmp_event == null)
		{
			m_result_mode = eResultMode.result05_set;
			return;
		}
		
		//-------------------------------------------------
		//終了時間の確認
		int res;
		bool end_limit;
		// DateTime.Compare(end, now) <= 0 means the end is at or before now, so the event has
		// ended.
		res = System.DateTime.Compare(tmp_event.endEventDate , System.DateTime.Now);
		if(res <= 0)
		{
			end_limit = true;
		}
		else
		{
			end_limit = false;
		}
		
		// The limit flag is raised for mission failures and retires.
		bool memo_limit = false;
		if(m_result_data.ResultType == CsyResultData.eResultType.FAIL_MISSION
		|| m_result_data.ResultType == CsyResultData.eResultType.RETIRE)
		{
			memo_limit = true;
		}
		
		m_event_bingo_result.InitSetEventData(m_area_response
											, TortezaMenuData.GetEventDetailResponse()
											, TortezaMenuData.GetAreaMissionResponse()
											, TortezaMenuData.PlayBingoMissionId
											, TortezaMenuData.EventBingoSheetNo
											, memo_limit
											, end_limit
											, m_canvas
											);
		
		if(m_bingo_toku_movie_cnt_view_flg)
		{
			// ダイアログ.
			m_result_mode = eResultMode.result_event_bingo_dialog_wait;
		}
		else
		{
			m_result_mode = eResultMode.result_event_bingo_wait;
		}
		
		// 開催中ならビンゴ画面へ戻る
		if(!end_limit)
		{
			// While the event is still running, ResultToBingFlg is set.
			TortezaMenuData.ResultToBingFlg = true;
		}
	}
	
	// 専用
	void ResultEventBingoDialogWait()
	{
		// Runs the bingo result until it waits for a touch, then shows the bingo dialog and
		// resumes at the bingo wait.
		m_event_bingo_result.Calc();
	
		if(m_event_bingo_result.CalcStat == PelsanexFlowEventBingoResult.eCalcStat.eTouchWait)
		{
			SetDialogViewInit(3);
		}
	}
	
	void ResultEventBingoWait()
	{
		// The touch sign follows the bingo result. When the result ends, a normal play goes to the
		// member levels, and a retire starts the model exit and ends.
		m_event_bingo_result.Calc();
		
		//タッチマーク開始
		if(m_event_bingo_result.IsBingoRusultTouchOpen())
		{
			if(m_touch_sign != null)
			{
				m_touch_sign.Open();
			}
		}
		
		//タッチマーク終了
		if(m_event_bingo_result.IsBingoRusultClose())
		{
			if(m_touch_sign != null)
			{
				m_touch_sign.Close();
			}
		}
		
		//ビンゴリザルト終了
		if(m_event_bingo_result.IsBingoRusultEnd())
		{
			
			if(!m_event_bingo_retire_flg)
			{
				m_result_mode = eResultMode.result05_set;
			}
			else
			{
				m_model_mode = (int)eModelMode.out_rot_init;
				m_result_mode = eResultMode.end;
			}
		}
	
	}//ResultEventBingoWait

	void EndCalc()
	{
		// Checks the live flags in the order challenge, bingo, score ranking. The first flag that
		// is set gives the next flow and is cleared; the challenge case also clears its user event
		// data. With no flag set, m_next_tbl[0] is used. m_out_wait_flg is then raised.
		if(TortezaMenuData.EventChallengeLiveFlg == true)
		{
			//チャレンジイベントでライブの場合
			m_next_flow_no = 161;
			TortezaMenuData.EventChallengeLiveFlg = false;
			TortezaMenuData.UserEventData = null;
			TortezaMenuData.UserEventId = 0;
		}
		else if(TortezaMenuData.EventBingoLiveFlg == true)
		{
			//ビンゴイベントライブの場合
			m_next_flow_no = 162;
			TortezaMenuData.EventBingoLiveFlg = false;
		}
		else if(TortezaMenuData.EventScoreRankingLiveFlg == true)
		{
			//スコアランキングの場合
			m_next_flow_no = 164;
			TortezaMenuData.EventScoreRankingLiveFlg = false;
		}
		else
		{
			m_next_flow_no = m_next_tbl[0];
		}
		
		m_out_wait_flg = true;	
	}
	
	void SetExtDialog(int no)
	{
		
		string memo_text;
		
		memo_text = string.Empty;
		
		// Extended codes 0 to 8 each pick a friend request message; other codes leave the text
		// empty. The dialog uses one centered button with the info title.
		if(no == 0)
		{
			//ユーザーコード/フレンド申請成功（申請した主催者）
			memo_text = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.shinsei);
		}
		else if(no == 1)
		{
			//ユーザーコード/フレンド申請済み（申請した主催者）
			memo_text = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.shinsei_zumi);
		}
		else if(no == 2)
		{
			//ユーザーコード/フレンド申請上限（申請した主催者）
			memo_text = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.friend_shinsei_over);
		}
		else if(no == 3)
		{
			//ユーザーコード/自分のユーザーコードである
			memo_text = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.my_friend_code);
		}
		else if(no == 4)
		{
			//申請するユーザーが存在しない
			memo_text = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.user_not_exist);
		}
		else if(no == 5)
		{
			//申請したユーザー側で上限エラー
			memo_text = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.user_friend_max);
		}
		else if(no == 6)
		{
			//申請した側のユーザー側で上限エラー
			memo_text = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.my_friend_max);
		}
		else if(no == 7)
		{
			//申請する人がすでにフレンドだった場合
			memo_text = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.friend_state_friend);
		}
		else if(no == 8)
		{
			//申請する人がすでに申請を受けている状態
			memo_text = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.friend_state_recive);
		}
		
		m_dialog_manager.SetDialogType((int)TortezaDialogManager.eDialogType.one);
		m_dialog_manager.SetButtonType((int)TortezaDialogManager.eButtonType.center);
		m_dialog_manager.SetTitle(TortezaDialogManager.C_TITLE_INFO);
		m_dialog_manager.SetButtonTex(0, 0);
		m_dialog_manager.SetTextCanvasParentFalse(true);
		m_dialog_manager.SetText(memo_text);
		m_dialog_manager.Open();
	}
	
	//3Dモデル関係------------------------------------
	void ModelCalc()
	{
		float memo_speed;
		
		// The entrance waits for the load, places the model, walks it in, turns it, then holds its
		// motion. The exit is started from outside by writing out_rot_init; it turns the model
		// back, walks it off, and deletes it.
		switch(m_model_mode)
		{
		//ロード完了待ち	
		case (int)eModelMode.loading:
			
			if(m_model_manager.GetModelLoadComp())
			{
				m_model_mode = (int)eModelMode.init;
			}
			
			break;
		//------------------------------------
		case (int)eModelMode.init:
			
			// The model starts at x 650 turned to 270 degrees, walks to x 200, then turns to 180
			// degrees.
			m_model_pos.Set(650f , -450f , 350f);
			m_model_tar_pos.Set(200f , -450f , 350f);
			
			m_model_rot.Set(0f, 270f , 0f);
			m_model_tar_rot.Set(0f , 180f , 0f);
			
			m_model_manager.m_model.transform.localPosition = m_model_pos;
			m_model_manager.m_model.transform.localRotation = Quaternion.Euler(m_model_rot);
			
			m_model_manager.m_model.SetActive(true);

			m_model_manager.SetDefaultScale(false);
			m_model_manager.PhysicsInit();
			m_model_mode = (int)eModelMode.init_move_wait;
			
			// The walk speed is 800 per second, so the 450-unit walk takes a little over half a
			// second.
			m_model_timer = 800f;
			
			break;
		//------------------------------------
		case (int)eModelMode.init_move_wait:
			
			//ループモーションに変更
			m_model_manager.SetFaceMat((int)TortezaModelManager.eFaceType.egao_01);
			m_model_manager.MotionPlay(1 , 0);
			
			memo_speed = m_model_timer * Time.deltaTime;
			m_model_manager.m_model.transform.localPosition = Vector3.MoveTowards(m_model_manager.m_model.transform.localPosition , m_model_tar_pos , memo_speed);
			
			// The exact equality test works because MoveTowards returns the target once the target
			// is within one step.
			if(m_model_manager.m_model.transform.localPosition.x == m_model_tar_pos.x)
			{
				m_model_mode = (int)eModelMode.rotate_wait;
				// The turn speed is 540 degrees per second, so the 90-degree turn takes about a
				// sixth of a second. The step ends within one degree of the target.
				m_model_timer = 540f;
				
				m_model_manager.MotionPlay(4 , 0);
			}
			
			break;
		//------------------------------------
		case (int)eModelMode.rotate_wait:
			
			memo_speed = m_model_timer * Time.deltaTime;
			m_model_manager.m_model.transform.localRotation = Quaternion.Euler(Vector3.MoveTowards(m_model_manager.m_model.transform.localRotation.eulerAngles , m_model_tar_rot , memo_speed));
			
			if(m_model_manager.m_model.transform.localRotation.eulerAngles.y >= m_model_tar_rot.y - 1f)
			{
				if(m_model_manager.m_model.transform.localRotation.eulerAngles.y <= m_model_tar_rot.y + 1f)
				{
					m_model_mode = (int)eModelMode.normal_motion;
				}
			}
			
			break;
			
		// Only motion 5 returns to motion 0 after it ends; other motions are left running.
		case (int)eModelMode.normal_motion:
			//モーション終わりに待機モーションに変更
			if(m_model_motion_no == 5)
			{
				if(m_model_manager.IsMotionEnd())
				{
					m_model_manager.MotionPlay(0 , 0);	
				}
			}
			break;
			
		//------------------------------------
		case (int)eModelMode.loop_wait:
			
			break;
		//------------------------------------
		case (int)eModelMode.out_rot_init:
			// The exit turns back to 270 degrees at 720 degrees per second with motion 0.
			m_model_tar_rot.Set(0f , 270f , 0f);		
			m_model_mode = (int)eModelMode.out_rot_wait;
			m_model_timer = 720f;
			m_model_manager.MotionPlay(0 , 0);
			break;
		//------------------------------------
		case (int)eModelMode.out_rot_wait:
			
			memo_speed = m_model_timer * Time.deltaTime;
			m_model_manager.m_model.transform.localRotation = Quaternion.Euler(Vector3.MoveTowards(m_model_manager.m_model.transform.localRotation.eulerAngles , m_model_tar_rot , memo_speed));
			
			if(Mathf.Abs(m_model_manager.m_model.transform.localRotation.eulerAngles.y - m_model_tar_rot.y) <= 1f)
			{
				m_model_mode = (int)eModelMode.out_init;
			}
			
			break;
		//------------------------------------
		case (int)eModelMode.out_init:
			//ループモーション
			m_model_manager.MotionPlay(1 , 0);
			
			// The model then walks to x -650 at 1000 per second, 850 units or about 0.85 seconds.
			// It is then deleted and reaches end, which lets OutAnimeStartCalc move on.
			m_model_tar_pos.Set(-650f , -450f , 350f);
			m_model_mode = (int)eModelMode.out_move_wait;
			m_model_timer = 1000f;
			
			break;
		//------------------------------------
		case (int)eModelMode.out_move_wait:
			memo_speed = m_model_timer * Time.deltaTime;
			m_model_manager.m_model.transform.localPosition = Vector3.MoveTowards(m_model_manager.m_model.transform.localPosition , m_model_tar_pos , memo_speed);
			
			if(m_model_manager.m_model.transform.localPosition.x == m_model_tar_pos.x)
			{
				m_model_manager.ModelDelete();
				m_model_mode = (int)eModelMode.end;
			}
			break;
		
		//------------------------------------
		case (int)eModelMode.end:
			break;
		//------------------------------------
		default:
			break;
		}
	}//ModelCalc

	//-------------------------------------------------
	
	private int HitCheck()
	{
		int memo_num = -1;
		for(int count = 0 ; count < 7 ; count++)
		{
			int hit_no = m_main_btn_scr[count].GetHitNo();
			
			if(hit_no >= 0)
			{
				memo_num = hit_no;
				break;
			}
		}
		
		memo_num = m_main_menu.GetTouchResult();
		
		return memo_num;
	}
	
	private void SetTutorialObj(int no)
	{
		Vector3 memo_pos;
		Vector2 memo_size;
		bool memo_tuto_flg;
		string memo_text = string.Empty;
		
		System.Collections.Generic.Dictionary<int , solvario.CsyTutorialData> memo_dic;
		memo_dic = TortezaMenuData.TutorialData;
		
		// Steps below 99 are recorded in m_check_tutorial_no so the hooks in Calc can move on.
		// Even steps 0 to 10 show the window for B_9 to B_14, with position and size from the
		// tutorial data; odd steps hide it. Messages are used only when the data has entries. Each
		// step in the switch except 50 sets m_tutorial_no to 99.
		if(no < 99)
		{
			m_check_tutorial_no = no;
		}
		
		if(memo_dic.Count > 0)
		{
			memo_tuto_flg = true;
		}
		else
		{
			memo_tuto_flg = false;
		}
		
		switch(no)
		{
		case 0:
			//9
			memo_pos = memo_dic[(int)eTutoId.B_9].WindowPos;
			memo_size = memo_dic[(int)eTutoId.B_9].WindowSize;
			memo_pos = new Vector3(memo_pos.x , memo_pos.y , memo_pos.z);
			
			m_tutorial_window.SetPos(memo_pos);
			m_tutorial_window.SetSize(memo_size.x , memo_size.y);
			m_tutorial_window.TouchSignShow();
			
			if(memo_tuto_flg)
			{
				memo_text = memo_dic[(int)eTutoId.B_9].Message;
			}
			
			m_tutorial_window.SetMessage(memo_text);
			m_tutorial_window.Show();
			m_tutorial_scr.SetScreenTouchEnable(false , false);
			m_tutorial_no = 99;
			break;
			
		case 1:
			m_tutorial_window.Hide();
			m_tutorial_window.TouchSignHide();
			m_tutorial_no = 99;
			break;
		
		case 2:
			//10
			memo_pos = memo_dic[(int)eTutoId.B_10].WindowPos;
			memo_size = memo_dic[(int)eTutoId.B_10].WindowSize;
			memo_pos = new Vector3(memo_pos.x , memo_pos.y , memo_pos.z);
			
			m_tutorial_window.SetPos(memo_pos);
			m_tutorial_window.SetSize(memo_size.x , memo_size.y);
			m_tutorial_window.TouchSignShow();
			
			if(memo_tuto_flg)
			{
				memo_text = memo_dic[(int)eTutoId.B_10].Message;
			}
			
			m_tutorial_window.SetMessage(memo_text);
			m_tutorial_window.Show();
			m_tutorial_scr.SetScreenTouchEnable(false , false);
			m_tutorial_no = 99;
			break;
			
		case 3:
			m_tutorial_window.Hide();
			m_tutorial_window.TouchSignHide();
			m_tutorial_no = 99;
			break;
			
		case 4:
			//11
			memo_pos = memo_dic[(int)eTutoId.B_11].WindowPos;
			memo_size = memo_dic[(int)eTutoId.B_11].WindowSize;
			memo_pos = new Vector3(memo_pos.x , memo_pos.y , memo_pos.z);
			
			m_tutorial_window.SetPos(memo_pos);
			m_tutorial_window.SetSize(memo_size.x , memo_size.y);
			m_tutorial_window.TouchSignShow();
			
			if(memo_tuto_flg)
			{
				memo_text = memo_dic[(int)eTutoId.B_11].Message;
			}
			
			m_tutorial_window.SetMessage(memo_text);
			m_tutorial_window.Show();
			m_tutorial_scr.SetScreenTouchEnable(false , false);
			m_tutorial_no = 99;
			break;
			
		case 5:
			m_tutorial_window.Hide();
			m_tutorial_window.TouchSignHide();
			m_tutorial_no = 99;
			break;
			
		case 6:
			//12
			memo_pos = memo_dic[(int)eTutoId.B_12].WindowPos;
			memo_size = memo_dic[(int)eTutoId.B_12].WindowSize;
			memo_pos = new Vector3(memo_pos.x , memo_pos.y , memo_pos.z);
			
			m_tutorial_window.SetPos(memo_pos);
			m_tutorial_window.SetSize(memo_size.x , memo_size.y);
			m_tutorial_window.TouchSignShow();

			if(memo_tuto_flg)
			{
				memo_text = memo_dic[(int)eTutoId.B_12].Message;
			}
			
			m_tutorial_window.SetMessage(memo_text);
			m_tutorial_window.Show();
			m_tutorial_scr.SetScreenTouchEnable(false , false);
			m_tutorial_no = 99;
			break;
		
		case 7:
			m_tutorial_window.Hide();
			m_tutorial_window.TouchSignHide();
			m_tutorial_no = 99;
			break;
		
		case 8:
			//13
			memo_pos = memo_dic[(int)eTutoId.B_13].WindowPos;
			memo_size = memo_dic[(int)eTutoId.B_13].WindowSize;
			memo_pos = new Vector3(memo_pos.x , memo_pos.y , memo_pos.z);
			
			m_tutorial_window.SetPos(memo_pos);
			m_tutorial_window.SetSize(memo_size.x , memo_size.y);
			m_tutorial_window.TouchSignShow();
			
			if(memo_tuto_flg)
			{
				memo_text = memo_dic[(int)eTutoId.B_13].Message;
			}
			
			m_tutorial_window.SetMessage(memo_text);
			m_tutorial_window.Show();
			m_tutorial_scr.SetScreenTouchEnable(false , false);
			m_tutorial_no = 99;
			break;
		
		case 9:
			m_tutorial_window.Hide();
			m_tutorial_window.TouchSignHide();
			m_tutorial_no = 99;
			break;
		
		case 10:
			//14
			memo_pos = memo_dic[(int)eTutoId.B_14].WindowPos;
			memo_size = memo_dic[(int)eTutoId.B_14].WindowSize;
			memo_pos = new Vector3(memo_pos.x , memo_pos.y , memo_pos.z);
			
			m_tutorial_window.SetPos(memo_pos);
			m_tutorial_window.SetSize(memo_size.x , memo_size.y);
			
			if(memo_tuto_flg)
			{
				memo_text = memo_dic[(int)eTutoId.B_14].Message;
			}
			
			m_tutorial_window.SetMessage(memo_text);
			m_tutorial_window.Show();
			m_tutorial_scr.SetScreenTouchEnable(false , false);

			// Step 10 also places tutorial object 1 at a fixed position and opens it. Step 11
			// disables it again.
			memo_pos = new Vector3(-80f , -80f , -340f);
			m_tutorial_scr.SetPos(1 , memo_pos);
			m_tutorial_scr.AeOpen(1 , true , false);
			
			m_tutorial_no = 99;
			break;
		
		case 11:
			m_tutorial_window.Hide();
			m_tutorial_scr.SetEnable(1 , false);
			m_tutorial_no = 99;
			break;
			
		case 50:
			break;
			
		default:
			break;
		}
	}

	/// <summary>
	/// Maps a reward to the get-in icon type and stores the amount to display in m_reward_num.
	/// Unknown types return -1 and leave m_reward_num unchanged. Several types share an icon. For
	/// example, event tickets use the ticket icons and other items, cards and avatar parts the coin icon.
	/// </summary>
	private int ConvertRewardChangeToGiftIn(Reward rew)
	{
		// GetRewardType is called right after SetReward on the changer, so the switch classifies
		// this reward.
		PelsanexRewardListChanger.SetReward(rew);
		int memo_reward_type = (int)PelsanexRewardListChanger.GetRewardType();
		
		
		switch((PelsanexRewardListChangerRewardType)memo_reward_type)
		{
		case PelsanexRewardListChangerRewardType.e01_Coin:
			m_reward_num = rew.coin;
			return (int)PelsanexCommonGetIn.eRewardTypeId.eRewardType02_Coin;
			
		case PelsanexRewardListChangerRewardType.e01_Koban:
			m_reward_num = rew.gold;
			return (int)PelsanexCommonGetIn.eRewardTypeId.eRewardType01_Koban;
			
		case PelsanexRewardListChangerRewardType.e02_Tiket_card:
			m_reward_num = rew.itemQuantity;
			return (int)PelsanexCommonGetIn.eRewardTypeId.eRewardType04_Gatya;
			
		case PelsanexRewardListChangerRewardType.e02_Tiket_avter:
			m_reward_num = rew.itemQuantity;
			return (int)PelsanexCommonGetIn.eRewardTypeId.eRewardType04_Gatya_Avter;
			
		
		case PelsanexRewardListChangerRewardType.e02_Tiket_event_card:
			m_reward_num = rew.itemQuantity;
			return (int)PelsanexCommonGetIn.eRewardTypeId.eRewardType04_Gatya;
			
		case PelsanexRewardListChangerRewardType.e02_Tiket_event_avatar:
			m_reward_num = rew.itemQuantity;
			return (int)PelsanexCommonGetIn.eRewardTypeId.eRewardType04_Gatya_Avter;
			
		case PelsanexRewardListChangerRewardType.e02_Tiket_card_half:
			m_reward_num = rew.itemQuantity;
			return (int)PelsanexCommonGetIn.eRewardTypeId.eRewardType04_Gatya_half;
			
		case PelsanexRewardListChangerRewardType.e02_Tiket_avatar_half:
			m_reward_num = rew.itemQuantity;
			return (int)PelsanexCommonGetIn.eRewardTypeId.eRewardType04_Gatya_Avter_half;

		case PelsanexRewardListChangerRewardType.e01_Kon:
			m_reward_num = rew.point;
			return (int)PelsanexCommonGetIn.eRewardTypeId.eRewardType03_Kon;

		case PelsanexRewardListChangerRewardType.e02_EventItem:
			m_reward_num = rew.itemQuantity;
			return (int)PelsanexCommonGetIn.eRewardTypeId.eRewardType02_Coin;
			
		case PelsanexRewardListChangerRewardType.e03_avatarCard:
			m_reward_num = rew.cardQuantity;
			return (int)PelsanexCommonGetIn.eRewardTypeId.eRewardType02_Coin;
			
		case PelsanexRewardListChangerRewardType.e03_Card:
			return (int)PelsanexCommonGetIn.eRewardTypeId.eRewardType02_Coin;
			
		default:
			break;
		}
		
		return -1;
	}
}//end of class
