/*
 * A score ranking screen for one event song, built on PelsanexRankingGuiBase. During the
 * in-animation, InAnimeStartCalc runs a state machine that advances at most one state per call: it
 * loads the background, reads the held event list, requests the ranking and polls for the reply,
 * then fills the scroll list, queues avatar captures, opens the buttons and draws the last-update
 * time. Each error state sets m_err_type and opens a dialog, and ErrorBack later picks the next
 * flow from that value. The rank-sorted m_eve_res list is shared by the display, detail, capture,
 * time and player-search methods. OutAnimeStartCalc saves the rank type and rank number to
 * TortezaMenuData, and Init reads them back on the next entry.
 */
using UnityEngine;
using System.Collections.Generic;			//<ソートソース
using elreria;

/// <summary> イベントスコアランキング画面 </summary>
public class PelsanexFlowEventScoreRanking : PelsanexRankingGuiBase
{
	/// <summary>
	/// States of InAnimeStartCalc; each call handles the current state and may set the next one, so
	/// each step runs on a later call. The success path and every error state end in eEnd.
	/// </summary>
	protected enum eConnectStat
	{
		eLoadBgTex_Start = 0,	///< フロー用背景テクスチャ呼び出し開始
		eLoadBgTex_Check,		///< フロー用背景テクスチャ呼び出し待機
		eConnectEventList,
		eSuccess,
		eRankResponse,
		eRankResponseWait,
		eFreandRes,				///< フレンド
		eFreandResWait,			///< フレンド待機
		eEnd_Sucsee,
		eError_eventEnd,		///< イベント情報取得エラー
		eError_fail,			///< SSS情報取得エラー
		eError_fail_rank,		///< 点数情報取得エラー
		eError_fail_rank02,		///< 点数情報取得エラー
		eEnd,					///< おわり
	};
	/// <summary>
	/// Init does not set this, so a new instance starts at eLoadBgTex_Start, the enum's 0 value.
	/// </summary>
	protected eConnectStat	m_connect_stat;

	/// <summary> 初期化 </summary>
	public PelsanexFlowEventScoreRanking()
	{
	}

	/// <summary> 初期化処理 </summary>
	public override void Init()
	{
		base.Init();

		m_mode_stat = PelsanexRankingGuiBase.eModeStatId.eModeStatWait;
		m_bg_sp = null;
		m_tex_load_flg = false;

		m_err_first_flg = false;								//<最初のみリトライ用処理
		m_err_type = 0;											//<リトライ実行用

		m_request_musicItem_id = TortezaMenuData.ScoreRankingMusicId;
		m_rank_type = TortezaMenuData.ScoreRankingType;
		m_request_rank_no = TortezaMenuData.ScoreRankingRank;
		m_request_rank_no_first = TortezaMenuData.ScoreRankingRank;
		m_rank_rank_max = TortezaMenuData.RankingMaxDisplay;
		// The per-request count is fixed at 20, while the rank limits come from TortezaMenuData.
		m_rank_num_max = 20;
		m_request_rank_no_max = TortezaMenuData.RankingMaxDisplay;
		m_request_rank_no_max_arrow = TortezaMenuData.RankingMaxDisplay;

		// A saved rank at or past the display limit restarts from rank 1; e.g. with a limit of
		// 100, a saved 100 becomes 1, but 99 is kept.
		if(m_request_rank_no >= TortezaMenuData.RankingMaxDisplay){
			m_request_rank_no = 1;
			m_request_rank_no_first = 1;
		}
		// m_rank_type already holds the saved type, so the shared value is cleared until
		// OutAnimeStartCalc writes it again.
		TortezaMenuData.ScoreRankingType = 0;

		m_capture_flg = false;
		m_capture_use_ok = false;
		m_hit_detail_btn_no = 0;
	}

	/// <summary> イン演出開始時の監視処理 </summary>
	protected	override	void	InAnimeStartCalc()
	{
		if( m_connect_stat == eConnectStat.eLoadBgTex_Start ){				//!< フロー用背景テクスチャ呼び出し開始

			m_main_menu.SetSubTitleNow(TortezaMenuData.DirectRankingFlg, true);		//<サブタイトル表示用
			//背景画像読み込み開始
			LoadBgTexStart();
			m_connect_stat = eConnectStat.eLoadBgTex_Check;						//!< フロー用背景テクスチャ呼び出し待機へ
		}
		else if( m_connect_stat == eConnectStat.eLoadBgTex_Check ){			//!< フロー用背景テクスチャ呼び出し待機
			//背景画像読み込み終了
			if( !LoadBgTexLoading() ){
				SetBG();
				m_connect_stat = eConnectStat.eConnectEventList;
			}
		}
		else if( m_connect_stat == eConnectStat.eConnectEventList ){
			// No request is sent here; the event list response already held in TortezaMenuData is
			// read, and a null or empty list leads to the error that returns home.
			List<qualanex.entity.Event> eventList = TortezaMenuData.GetEventListResponse().eventList;
			if( eventList == null ||
				eventList.Count <= 0 ){
				Debug.Log("Commect Error !");										//<エラー
				m_connect_stat = eConnectStat.eError_fail;
			}
			else{
				m_eventList = eventList;
				m_connect_stat = eConnectStat.eRankResponse;
			}
		}
		else if( m_connect_stat == eConnectStat.eRankResponse ){
			if(IsEventEnd()){
				m_connect_stat = eConnectStat.eError_eventEnd;
			}
			else{
				Debug.Log("m_eventId : " + m_eventId);
				Debug.Log("m_request_musicItem_id : " + m_request_musicItem_id);
				// Type 0 asks for the ranking around the player; any other type asks for the
				// ranking from m_request_rank_no.
				if(m_rank_type == 0){
					m_connect.EventRankingItemResponse(m_eventId, m_request_musicItem_id, eEventRankingType.AROUND, 1);
				}
				else{
					m_connect.EventRankingItemResponse(m_eventId, m_request_musicItem_id,  eEventRankingType.RANK, m_request_rank_no );
				}
				m_connect_stat = eConnectStat.eRankResponseWait;
			}
		}
		else if( m_connect_stat == eConnectStat.eRankResponseWait ){
			
			// A negative result means the reply has not arrived, so the state is kept and polled
			// again next call; 0 is a failure, and a positive result still goes through the data
			// check.
			int ret = m_connect.GetResponseResult();
			if(ret < 0){
				return;
			}
			else if(ret == 0){
				Debug.Log("Commect Error !");						//<エラー
				m_connect_stat = eConnectStat.eError_fail_rank;
			}
			else if(!IsScrollDataChaeck()){
				Debug.Log("Commect Success ! Ok Data !!");
				ResetScrollData();
				// The capture queue is reset before AvatarCaptuerOrder adds one order per ranked
				// user.
				m_model_capture.Init();
				AvatarCaptuerOrder();							//<アバターキャプチャー
				m_connect_stat = eConnectStat.eEnd_Sucsee;
			}
			else {
				Debug.Log("Commect Success ! But ErrorData");	//<再接続が始まるので終了
				m_connect_stat = eConnectStat.eError_fail_rank02;
			}
		}
		else if( m_connect_stat == eConnectStat.eEnd_Sucsee ){

			//! ボタンアニメ開始
			for(int ii = 0; ii < m_in_out.Length; ii++)
				m_in_out[ii].Open();
			for(int ii = 0; ii < m_btn_gui.Length; ii++)
				m_btn_gui[ii].Open();
			for(int ii = 0; ii < m_rank_board.Length; ii++){
				m_rank_board[ii].DetailBtnOpen();
				m_rank_board[ii].SetBtnEnableBoardMode(true);
			}
			ChangeArrowBtnVisible(false, false);

			// Type 2 shows the arrow buttons; type 0 scrolls the list so the player's row is in
			// view.
			if(m_rank_type == 2){
				ChangeArrowBtnVisible(true, false);
			}
			else if(m_rank_type == 0){
				// The start row is clamped so the last page stays full; e.g. 20 rows, 5 visible,
				// player at index 18 gives a start of 15, and 4 rows with 5 visible gives 0.
				int set_start_point = CheakPlayerIdx();
				int set_local_point = 0;
				if(m_rank_num <= m_scroll_obj.m_last_view_num){
					set_start_point = 0;
				}
				else if(set_start_point > (m_rank_num - m_scroll_obj.m_last_view_num))
				{
					set_start_point = m_rank_num - m_scroll_obj.m_last_view_num;
				}

				m_scroll_obj.InitScrollSet( set_start_point );	//<強引に設定
				RankInfoChange( set_start_point );

				for(int ii = 0; ii < m_rank_board.Length; ii++){
					m_rank_board[ii].m_sprite_render.sprite = m_avatar_dummy;
				}

				m_model_scroll_point = set_start_point;		//<ポジションを合わせておく
			}

			ChangeCateBtnChange( m_rank_type, 1);			//<カテゴリボタン
			UpdateTimeDraw();

			m_connect_stat = eConnectStat.eEnd;
		}
		else if( m_connect_stat == eConnectStat.eError_fail ){
			// m_err_type decides where ErrorBack goes: 0 and 2 go home, 1 reopens the score
			// ranking flow.
			m_err_first_flg = true;
			m_err_type = 0;
			ErrorDialogOpen( elreria.PelsanexTextTable.GetText(0), 0);
			m_connect_stat = eConnectStat.eEnd;
		}
		else if( m_connect_stat == eConnectStat.eError_eventEnd ){
			m_err_first_flg = true;
			m_err_type = 2;
			ErrorDialogOpen( elreria.PelsanexTextTable.GetText(1), 0);
			m_connect_stat = eConnectStat.eEnd;
		}
		else if( m_connect_stat == eConnectStat.eError_fail_rank ){
			m_err_first_flg = true;
			m_err_type = 1;
			ErrorDialogOpen( elreria.PelsanexTextTable.GetText(2), 0);
			m_connect_stat = eConnectStat.eEnd;
		}
		else if( m_connect_stat == eConnectStat.eError_fail_rank02 ){
			m_err_first_flg = true;
			m_err_type = 1;
			// The empty-data message depends on InterimRankFlg.
			if(TortezaMenuData.InterimRankFlg){
				ErrorDialogOpen( elreria.PelsanexTextTable.GetText(4), 0);
			}
			else{
				ErrorDialogOpen( elreria.PelsanexTextTable.GetText(5), 0);
			}
			m_connect_stat = eConnectStat.eEnd;
		}
		else if( m_connect_stat == eConnectStat.eEnd ){
			// The wipe-out is played only when auto cancel is set and the wipe is still in its
			// in_anim mode.
			if(m_wipe_auto_cancel_flg)
			if(m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim){
				m_wipe_manager.WipeOutPlay();
			}
			// Hands control to the next mode, which ends this state machine's part.
			m_mode = 2;						//!< 次の状態へ
		}
	}

	/// <summary> インアニメ待機中の監視処理 </summary>
	protected	override	void	InAnimeWaitCalc()
	{
		base.InAnimeWaitCalc();
	}

	protected	override	void	OutAnimeStartCalc()
	{
		base.OutAnimeStartCalc();
		// Saved so that Init restores this category and rank position on the next entry.
		TortezaMenuData.ScoreRankingType = m_rank_type;
		TortezaMenuData.ScoreRankingRank = m_request_rank_no;

	}

	protected	override	void	OutAnimeWaitCalc()
	{
		base.OutAnimeWaitCalc();
	}

	//! 表示変更用
	protected	override	void	SetRankInfo( int idx, int no){
		int ii, buf, meta_no;

		// no indexes m_eve_res, while idx is the board slot being filled.
		qualanex.entity.UserMeta user = m_eve_res[no].user;
		qualanex.entity.UserDeck deck = m_eve_res[no].user.selectUserDeck;

		//! リーダー
		buf  = deck.userAvatarMember.avatarMemberId;
		m_rank_board[idx].SetLeaderNo(buf);

		//! 頭
		buf  = 0;
		// A maxed head or body part shows level 0; otherwise its skill level is shown.
		if(!deck.headUserAvatarParts.skillMax){
			buf = deck.headUserAvatarParts.skillLv;
		}
		meta_no = 0;
		if(!deck.bodyUserAvatarParts.skillMax){
			meta_no = deck.bodyUserAvatarParts.skillLv;
		}
		m_rank_board[idx].SetLeaderLevel(buf, meta_no);

		//! ランク
		m_rank_board[idx].SetRank(user.lv);

		//! 名前
		m_rank_board[idx].SetName(user.name);

		//! 推し
		buf = 0;
		m_rank_board[idx].SetOshiMember(buf);
		// The favorite ids are summed into one value; e.g. favorites with ids 3 and 5 give 8, and
		// no list leaves the 0 set just above.
		if(user.userAvatarMemberList != null && user.userAvatarMemberList.Count > 0){
			for(ii = 0; ii < user.userAvatarMemberList.Count; ii++){
				if(user.userAvatarMemberList[ii].favorite){
					buf += user.userAvatarMemberList[ii].avatarMemberId;
				}
			}
			m_rank_board[idx].SetOshiMember(buf);
		}

		//! hidari
		long my_id = TortezaMenuData.GetServerUserData().id;
		// The friend frame applies only to other users; the player's own row gets the player
		// background.
		if(my_id != user.id){
			//! 他人表示
			m_rank_board[idx].SetFriendWakuEnable(m_eve_res[no].friend);
			m_rank_board[idx].SetBackColorByPlayer(false);
		}
		else{
			//! プレイヤー表示
			m_rank_board[idx].SetFriendWakuEnable(false);
			m_rank_board[idx].SetBackColorByPlayer(true);
		}


		//! 右データ
		m_rank_board[idx].SetRanking(m_eve_res[no].rank);
		m_rank_board[idx].SetEventScore( m_eve_res[no].score );
		// The list index is stored so DataSetPlayerDetail can map a touched board back to
		// m_eve_res.
		m_rank_board[idx].SetId(no);

		// m_capture_use_ok is cleared by AvatarCaptuerOrder, so avatars are applied only after it
		// is set true again.
		if(m_capture_use_ok)
		{
			//アバター適用
			SetAvatarSprite();
		}
	}

	//! ランキングリストのデータ設定
	protected	override	void	ResetScrollData(){
		base.ResetScrollData();

		qualanex.response.EventResponse response_data = TortezaMenuData.GetEventRankingMucisResponse();
		int num = response_data.targetUserEventMusicList.Count;
		// m_eve_res refers to the response's own list, so the sort below reorders the response
		// data in place.
		m_eve_res = response_data.targetUserEventMusicList;
														//! ソート
		m_eve_res.Sort(
			delegate(qualanex.entity.UserEventMusic aa, qualanex.entity.UserEventMusic bb)
			{
				// Ascending by rank; e.g. ranks 3, 1, 2 become 1, 2, 3.
				return aa.rank - bb.rank;
			}
		);
		m_rank_num = m_eve_res.Count;
		Debug.Log("m_rank_num" + m_rank_num);
		m_scroll_obj.SetMaxNum( m_rank_num );
														//! 表示を行うものを引数に渡します
		m_scroll_obj.InitScrollSet(0);
		RankInfoChange(0);
		// Boards show the dummy sprite until the avatar captures are ready.
		for(int ii = 0; ii < m_rank_board.Length; ii++){
			m_rank_board[ii].m_sprite_render.sprite = m_avatar_dummy;
		}
	}

	//! データのエラーチェック
	protected	override	bool	IsScrollDataChaeck(){

		// Returns true when the data is unusable (no response, no list, or an empty list) and
		// false when at least one entry exists.
		bool ret = false;

		qualanex.response.EventResponse response_data = TortezaMenuData.GetEventRankingMucisResponse();
		if(response_data == null)
		{
			return true;
		}

		if(response_data.targetUserEventMusicList == null)
		{
			return true;
		}

		if(response_data.targetUserEventMusicList.Count < 1)
		{
			return true;
		}

		int num = response_data.targetUserEventMusicList.Count;
		Debug.Log("targetUserEventMusicList.Count " + num);

		return ret;
	}


	//! リストプレイヤータッチ時処理
	protected	override	void	DataSetPlayerDetail(){
		base.DataSetPlayerDetail();
		
		// Board slot to stored list index to user; the user and prev_flow_type 100 are stored for
		// the detail screen.
		int detail_hit_no = m_hit_detail_btn_no;
		int id = m_rank_board[detail_hit_no].GetId();
		qualanex.entity.UserMeta player_data = m_eve_res[id].user; 
		Debug.Log("Player Detil Name : " + player_data.name);
		TortezaMenuData.SetUserMeta(player_data);
		TortezaMenuData.SetSelectParam(TortezaMenuData.eSelectParam.prev_flow_type, 100);
	}

	//! リトライダイアログ
	protected	override void	ModeRankResponse( eEventRankingType rankType ){
		// A retry resends the request with the given type and the current m_request_rank_no.
		m_connect.EventRankingItemResponse(m_eventId, m_request_musicItem_id, rankType, m_request_rank_no);
	}

	//! エラー時正常な動き用ダイアログボタン処理
	protected	override void	ErrorBack(){
		if(m_err_type == 0){
			m_next_flow_no = TortezaFlowConst.FLOW_HOME;		//イベントメイン
		}
		else if(m_err_type == 1){
			m_next_flow_no = TortezaFlowConst.FLOW_LIVE_EVENT_SCORE_RANKING;		//イベントスコア
		}
		else if(m_err_type == 2){
			m_next_flow_no = TortezaFlowConst.FLOW_HOME;		//イベントメイン
		}
	}

	//! フローバックボタン処理
	protected	override	void	PushBackBtn(){
		// A 0 value for Login_EventPointRanking sends Back to the song selection flow; any other
		// value goes to the score ranking flow.
		int direct = TortezaMenuData.GetSelectParam(TortezaMenuData.eSelectFlowParam.Login_EventPointRanking);

		if(direct == 0){
			m_next_flow_no = TortezaFlowConst.FLOW_LIVE_EVENT_SCORE_RANKING_SELECT;
		}
		else{
			m_next_flow_no = TortezaFlowConst.FLOW_LIVE_EVENT_SCORE_RANKING;
		}
	}

	//! アバターキャプチャー順番登録
	protected	override	void	AvatarCaptuerOrder(){
		//! アバターキャプチャー順番登録処理
		{
			// One capture order is queued per ranked user in m_eve_res order; goods and background
			// parts are optional and send 0 when absent.
			int num = m_eve_res.Count;
			for(int ii = 0; ii < num; ii++){
				int head = 0;
				int body = 0;
				int goods = 0;
				int back = 0;
				qualanex.entity.UserMeta user = m_eve_res[ii].user;

				head  = user.selectUserDeck.headUserAvatarParts.avatarPartsId;
				body  = user.selectUserDeck.bodyUserAvatarParts.avatarPartsId;
				if(user.selectUserDeck.goodsUserAvatarParts != null){
					goods = user.selectUserDeck.goodsUserAvatarParts.avatarPartsId;
				}
				if(user.selectUserDeck.bgUserAvatarParts != null){
					back  = user.selectUserDeck.bgUserAvatarParts.avatarPartsId;
				}

				Debug.Log("head id:" + head + " body id:" + body);
				m_model_capture.SetModelOrder(head, body, goods, back);
			}
		}
		// The captures run when scrolling ends, starting from model 0.
		m_capture_flg = true;		//! アバターキャプチャーはスクロール終了時
		m_capture_use_ok = false;	//!< 使えるフラグ
		m_now_model_num = 0;
	}


	//! 更新時間表示用
	protected	override	void	UpdateTimeDraw()
	{
		if(m_eve_res.Count <= 0){
			return;
		}

		int ii;
		string buf;
		// Starts at the default DateTime, so the loop keeps the latest calcDate in the list.
		System.DateTime time = new System.DateTime();

		for(ii = 0; ii < m_eve_res.Count; ii++)
		{
			System.DateTime set_time = m_eve_res[ii].calcDate;

			int result = System.DateTime.Compare(set_time, time);
			if(result <= 0)
				continue;

			time = set_time;
		}


		// Shows month, day, hour and minute with two digits; e.g. 5 March 9:07 is shown as 03/05
		// 09:07.
		buf = "最終更新\u3000" + time.Month.ToString("D2") + "/" + time.Day.ToString("D2") + "\u3000" + time.Hour.ToString("D2") + ":" + time.Minute.ToString("D2");

		m_upDate_text.SetText(buf);					//<更新時間
	}

	//! データがないモードの時の設定
	protected	override	void	ErrorDataMode()
	{
		// With no data, the scroll list is set to zero rows from the top.
		m_model_scroll_point = 0;
		int num = 0;
		m_rank_num = num;
		m_scroll_obj.SetMaxNum( num );
														//! 表示を行うものを引数に渡します
		m_scroll_obj.InitScrollSet(0);
	}

	//! プレイヤーを取得します
	protected	override	int	CheakPlayerIdx()
	{
		// Returns 0 for a null or empty list and also when the player is not found, the same index
		// as the first row.
		int ret = 0;

		if(m_eve_res == null)
		{
			return 0;
		}

		if(m_eve_res.Count <= 0)
		{
			return 0;
		}

		long my_id = TortezaMenuData.GetServerUserData().id;

		for(int ii = 0; ii < m_eve_res.Count; ii++)
		{
			qualanex.entity.UserMeta user = m_eve_res[ii].user;
			if(my_id == user.id)
			{
				ret = ii;
				break;
			}
		}

		return ret;
	}
}

/* EOF */
