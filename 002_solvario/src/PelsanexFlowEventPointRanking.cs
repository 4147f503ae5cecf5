/*
 * Runs the event point ranking screen as a scene flow. On entry it loads a background texture
 * through the asset loader, reads the cached event list and checks whether the current event's
 * view period has ended, then either opens its GUI or shows an error dialog that leads home.
 * InAnimeStartCalc advances one step of m_connect_stat per call and sets m_mode to 2; the wait and
 * out-animation methods move m_mode on to 3, 6 and 7. Calc handles either the error dialog or
 * button hits that pick the next flow, then ModeStatCale drives scrolling and the web-view and
 * ranking sub-state in m_mode_stat. Init must run first: it reads jump targets from m_data_str_tbl
 * and builds the six rank boards that the scroll object also moves.
 */
using UnityEngine;
using System.Collections.Generic;

public class PelsanexFlowEventPointRanking : TortezaFlowBase
{
	#region variable

	/// <summary>
	/// Prefix for the background bundle name; LoadBgTexStart appends the event number padded to
	/// four digits and ".png", so event 12 loads "bg_event_0012.png".
	/// </summary>
	private const string C_EVENT_BG_TEX = "bg_event_";
	///////////////////////////////////////////////////////////////////
	//! @brief シーン情報
	private const int C_PAGE_MAX = 50;
	public CguiBase[]					m_in_out;
	public CguiBtnBase[]				m_btn_gui;
	public GameObject[]					m_obj_tbl;
	public TortezaSpriteChangeList			m_cate_rank_sp;
	public PelsanexNumTexChanger				m_cate_rank_no;
	public TortezaScroll					m_scroll_obj;
	public GameObject					m_rank_board_obj_base;
	/// <summary>
	/// One parent per rank board; Init reads indexes 0 to 5, so this needs at least six entries.
	/// </summary>
	public GameObject[]					m_rank_board_obj_pre;
	/// <summary>
	/// Flow numbers read from the CSV row; Calc indexes this with input numbers 0 to 5.
	/// </summary>
	private int[]						m_next_tbl;
	public PelsanexFlickArea					m_flick_area;
	public TortezaDialogManager				m_dialog_manager;
	public TortezaWebViewManager			m_web_view_manager;
	public TortezaAssetLoader 				m_asset_loader;
	public SpriteRenderer				m_bg_render;
	public LanrarelModelCapture				m_model_capture;

	private GameObject[]				m_rank_obj_tbl;
	private PelsanexEventRankingPlayerBoardObject[] m_rank_board;
	private int							m_rank_type;
	private int							m_request_rank_no;
	private int							m_rank_num;
	private List<qualanex.entity.Event>		m_eventList;
	private int							m_eventId;
	private int							m_eventType;
	/// <summary>
	/// Set once a startup error dialog is shown; from then on the wait, out and Calc methods only
	/// follow the dialog.
	/// </summary>
	private bool						m_err_first_flg;
	/// <summary>
	/// Calc maps 0 and 2 to flow 10 and 1 to flow 160.
	/// </summary>
	private int							m_err_type;
	private Sprite						m_bg_sp;
	private bool						m_tex_load_flg;
	private eModeStatId					m_mode_stat;
	private eConnectStat				m_connect_stat;

	private enum eBtnId : int{

		eCategory = 0,
		eArrow_R,
		eArrow_L,

		eNum
	};
	
	/// <summary>
	/// eNum is the board count, 6, used to size the board, object and scroll arrays.
	/// </summary>
	private enum eRankBoardId : int{
		
		eBoard01  = 0,
		eBoard02,
		eBoard03,
		eBoard04,
		eBoard05,
		eBoard06,

		eNum
	};

	//!通信状態
	private enum eConnectStat : int{

		//!通信処理前段階
		eLoadBgTex_Start = 0,
		eLoadBgTex_Check,
		eConnectEventList,
		eSuccess,
		eEnd_Sucsee,
		//!エラー

		eError_eventEnd,
		eError_fail,
		//!通信終了
		eEnd,
	};

	//!エラーの場合への行動
	private enum eErrorType : int{
		
		eConnect01 = 0,
		eConnect02,
		eEventEnd,
	};

	//!順位情報固定状態
	private enum eModeStatId : int{

		eModeStatWait = 0,				//!<操作待ち
		eModeStatScroll,				//!<スクロールの最中
		eModeStatFixWait,				//!<固定情報の待ち
		eModeStatFixEnd,				//!<固定情報の準備待ち待機
		eModeStatNext,
		eModeWebOpen,					//!<webView表示
		eModeWebClose,					//!<webView終了待ち
		eModeRankConnect,				//!<ランキング取得通信
		eModeRankConnectStart,			//!<ランキング取得通信開始
		eModeRankConnectWait,			//!<ランキング取得通信待ち
		eModeRankConnectError,			//!<ランキング取得通信エラー
		eModeRankConnectSucsses,		//!<ランキング取得通信成功
		eModeStatNum,
	};

	/// <summary>
	/// Myself and Friend show a category sprite and hide the arrows; any other value shows a rank
	/// number instead.
	/// </summary>
	private enum eRankCateType : int{
		
		eMyself = 0,
		eFriend,
		eSelect,
	};


	#endregion	
	//! @brief 初期化
	public override void Init()
	{
		base.Init ();
	
		//!CSVデータから飛び先取得
		int select_num = int.Parse(m_data_str_tbl[2]);
		if(select_num > 0){
			m_next_tbl = new int[select_num];
			for(int ii = 0; ii < select_num; ii++){
				int toNext_str = 3+ii;
				m_next_tbl[ii] = int.Parse(m_data_str_tbl[toNext_str]);
			}
		}

		//!表示位置情報を生成＆初期化
		m_rank_obj_tbl = new GameObject[(int)eRankBoardId.eNum];
		m_rank_board = new PelsanexEventRankingPlayerBoardObject[(int)eRankBoardId.eNum];
		for(int ii = 0; ii < (int)eRankBoardId.eNum; ii++){
			// The board copy is placed at z 100 right after ObjCreate zeroes its local position.
			m_rank_obj_tbl[ii] = ObjCreate(m_rank_board_obj_base, m_rank_obj_tbl[ii], m_rank_board_obj_pre[ii]);
			m_rank_obj_tbl[ii].transform.localPosition = new Vector3(0.0f, 0.0f, 100.0f);
			m_rank_board[ii] = m_rank_obj_tbl[ii].GetComponent<PelsanexEventRankingPlayerBoardObject>();
			m_rank_board[ii].Init(m_canvas, true);
		}

		//!スクロールの情報を初期化
		m_scroll_obj.m_move_obj_tbl = new GameObject[(int)eRankBoardId.eNum];
		for(int ii = 0; ii < (int)eRankBoardId.eNum; ii++){
			m_scroll_obj.m_move_obj_tbl[ii] = m_rank_obj_tbl[ii];
		}

		m_cate_rank_no.Init();

		m_dialog_manager.SetAudioManager(m_audio_manager);
		m_dialog_manager.SetAudioClipTbl(m_audio_clip_tbl);

		m_web_view_manager.SetCanvasParentFalse(true);
		m_web_view_manager.SetAudio(m_audio_manager, m_audio_clip_tbl);

		m_mode_stat = eModeStatId.eModeStatWait;
		// Starting here makes InAnimeStartCalc begin with the texture load.
		m_connect_stat = eConnectStat.eLoadBgTex_Start;
		m_bg_sp = null;
		m_tex_load_flg = false;
		m_err_first_flg = false;
		m_err_type = 0;
		m_rank_type = 0;
		m_request_rank_no = 0;

	}
	//! @brief 開始状態の計算
	protected override void InAnimeStartCalc()
	{
		//!各通信取得処理
		if(m_connect_stat == eConnectStat.eLoadBgTex_Start){				//!<背景テクスチャの取得

			LoadBgTexStart();
			m_connect_stat = eConnectStat.eLoadBgTex_Check;
		}
		else if(m_connect_stat == eConnectStat.eLoadBgTex_Check){			//!<背景テクスチャの取得状態確認

			if(LoadBgTexLoading() == false){
				//!背景をセット
				SetBG();
				m_connect_stat = eConnectStat.eConnectEventList;
			}
		}
		else if(m_connect_stat == eConnectStat.eConnectEventList){			//!<処理をイベントリストの取得に移行(後で足すリソースがない)

			// The list is read from data already held by TortezaMenuData, with no request made
			// here; a null or empty list counts as a failed connection.
			List<qualanex.entity.Event> eventList = TortezaMenuData.GetEventListResponse().eventList;
			if(eventList == null || eventList.Count <= 0){
				//!通信エラー表記
				Debug.Log("Commect Error !");
				m_connect_stat = eConnectStat.eError_fail;
			}
			else{
				//!保持
				m_eventList = eventList;
				m_connect_stat = eConnectStat.eSuccess;
			}
		}
		else if(m_connect_stat == eConnectStat.eSuccess){
			// IsEventEnd also stores m_eventId and m_eventType.
			if(IsEventEnd()){
				m_connect_stat = eConnectStat.eError_eventEnd;
			}else{
				m_connect_stat = eConnectStat.eEnd_Sucsee;
			}
		}
		else if(m_connect_stat == eConnectStat.eEnd_Sucsee){
			int ii;
			for( ii = 0; ii < m_in_out.Length; ii++){
				m_in_out[ii].Open();
			}

			for( ii = 0; ii < m_btn_gui.Length; ii++){
				m_btn_gui[ii].Open();
			}

			for( ii = 0; ii < m_rank_board.Length; ii++){
				m_rank_board[ii].DetailBtnOpen();
			}

			// Both arrows start hidden and the category display starts with rank 1.
			ChangeArrowBtnVisible(false, false);
			ChangeCateBtnChange(m_rank_type, 1);
			m_connect_stat = eConnectStat.eEnd;
		}
		else if(m_connect_stat == eConnectStat.eError_fail){					//!<通信失敗時エラー表記

			m_err_first_flg = true;
			m_err_type = (int)eErrorType.eConnect01;
			ErrorDialogOpen("通信に\n失敗しました\nホームに戻ります", 0);
			m_connect_stat = eConnectStat.eEnd;
		}
		else if(m_connect_stat == eConnectStat.eError_eventEnd){				//!<イベント表記時間終了時エラー表記

			m_err_first_flg = true;
			m_err_type = (int)eErrorType.eEventEnd;
			ErrorDialogOpen("イベントの表示時間が\n終了しました\nホームに戻ります", 0);
			m_connect_stat = eConnectStat.eEnd;
		}
		else if(m_connect_stat == eConnectStat.eEnd){					

			// The wipe-out is only played when auto cancel is set and the wipe is still in its
			// in-animation.
			if(m_wipe_auto_cancel_flg && m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim){
				m_wipe_manager.WipeOutPlay();
			}

			m_mode = 2;
		}
	}
	//! @brief 開始待機
	protected override void InAnimeWaitCalc()
	{
		// On the error path the GUI panels were never opened, so only the dialog is watched.
		if(m_err_first_flg == true){
			if(m_dialog_manager.IsOpen() == false){
				m_mode = 3;
			}
			return ;
		}

		bool res = false;
		// The loop doesn't stop early; res ends true if any panel is still playing its open
		// animation.
		for(int ii = 0; ii < m_in_out.Length; ii++){
			if(m_in_out[ii].IsOpenPlaying() == true){ res = true; }
		}

		if(res == false){
			m_mode = 3;
		}
	}
	//! @brief 終了開始
	protected override void OutAnimeStartCalc()
	{
		// The panels are opened only on the success path, so the error path closes just the
		// dialog.
		if(m_err_first_flg == true){
			m_dialog_manager.Close();
		}
		else{
			for(int ii = 0; ii < m_in_out.Length; ii++){
				m_in_out[ii].Close();
			}
		}

		//!ホームに戻る場合
		m_wipe_manager.SetWipeInEnable(true);
		m_wipe_manager.WipeInPlay();

		m_mode = 6;
	
		TitleClose();
	}
	//! @brief 終了待機
	protected override void OutAnimeWaitCalc()
	{
		if(m_err_first_flg == true){
			if(m_dialog_manager.IsClose() == false){
				m_mode = 7;
			}
			return ;
		}

		bool res = false;
		for(int ii = 0; ii < m_in_out.Length; ii++){
			if(m_in_out[ii].IsClosePlaying() == true){ res = true; }
		}

		bool capFlg = m_model_capture.GetOrderComp();
		if(res == false){
			m_mode = 7;
		}
	}
	//! @brief 通常計算
	protected override void Calc()
	{
		if(m_err_first_flg == true){

			// A touch result of 0 plays the OK sound and picks the home flow from m_err_type.
			if(m_dialog_manager.GetTouchResult() == 0){
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false);
				if(m_err_type == 0){
					m_next_flow_no = 10;
				}else if(m_err_type == 1){
					m_next_flow_no = 160;
				}else if(m_err_type == 2){
					m_next_flow_no = 10;
				}

				m_out_wait_flg = true;
			}

			return ;
		}

		bool nextFlg = false;
		// HitCheck returns -1 when nothing was hit.
		int input_no = HitCheck();
		if(input_no >= 0){

			//!遷移先の選出
			if(input_no >= 0 && input_no < 6){
				//!inputされたNoが0～5(情報更新)

				if(m_next_tbl[input_no] != m_this_flow_no){
					m_next_flow_no = m_next_tbl[input_no];
					nextFlg = true;

					// Flow 11 reached through the table also starts the wipe-in and sets the live
					// mode to LIVE; the direct path below only starts the wipe-in.
					if(m_next_flow_no == 11){

						m_wipe_manager.SetWipeInEnable(true);
						m_wipe_manager.WipeInPlay();
						TortezaMenuData.LiveMode = TortezaMenuData.eLiveMode.LIVE;
					}
				}
			}
			else{
				// 9999 returns to the flow this screen came from.
				if(input_no == 9999){
					//!終了時の特殊処理

					m_next_flow_no = m_prev_flow_no;
					nextFlg = true;
				}
				else{
					//!指定のシーン

					m_next_flow_no = input_no;
					nextFlg = true;

					if(m_next_flow_no == 11){
						
						m_wipe_manager.SetWipeInEnable(true);
						m_wipe_manager.WipeInPlay();
					}
				}
			}
			if(nextFlg == true){
				m_out_wait_flg = true;
			}
		}

		ModeStatCale();
	}

	//!カテゴリーボタンを押した時の処理
	public void HitCategoryBtn(){

	}
	//!矢印ボタンを押した時の処理
	public void HitArrowBtn(int no){

		if(no == 0){

		}

		if(no == 1){

		}
	}


	/// <summary>
	/// Scans the first seven main buttons and stops at the first non-negative hit number; the value
	/// returned is the main menu's touch result.
	/// </summary>
	private int	HitCheck(){

		int res = -1;


		for(int ii = 0; ii < 7; ii++){
			TortezaButton main_btn_scr = m_main_btn_scr[ii];
			int hit_no = main_btn_scr.GetHitNo();
			if(hit_no >= 0){
				res = hit_no;
				break;
			}
		}
		
		//!箱
		res = m_main_menu.GetTouchResult();
		
		return res;
	}
	//!スクロールの変更処理の計算
	private void ModeStatCale(){

		//!スクロールオブジェクトの計算
		if(m_scroll_obj.enabled == true){
			m_scroll_obj.Calc();

			if(m_scroll_obj.GetScrollChangeFlg() == true){
				int barNo = m_scroll_obj.GetScrollPoint();
				RankInfoChange(barNo);
			}
		}



		// FixWait, FixEnd and RankConnectWait have no transition in this switch, so the state
		// stays there until it is set from outside.
		switch(m_mode_stat){

			//!初期状態、スクロール開始待ち
			case eModeStatId.eModeStatWait:
				if(m_scroll_obj.GetScrollFlg() == true){
					m_mode_stat = eModeStatId.eModeStatScroll;
				}
				break;

			//!スクロール中状態
			case eModeStatId.eModeStatScroll:
				bool scrollEnd = false;
				if(m_scroll_obj.GetScrollFlg() == false){
					m_mode_stat = eModeStatId.eModeStatWait;
					scrollEnd = true;

				}
				break;

			case eModeStatId.eModeStatFixWait:
				break;

			case eModeStatId.eModeStatFixEnd:
				break;

			case eModeStatId.eModeWebOpen:
				//!重複してのjump防止
				if(m_web_view_manager.GetView() == false){

					if(CheckRankJump()){
						m_mode_stat = eModeStatId.eModeRankConnectStart;
					}else{
						m_mode_stat = eModeStatId.eModeStatWait;
					}
				}
				break;

			case eModeStatId.eModeRankConnectStart:
				m_mode_stat = eModeStatId.eModeRankConnectWait;
				break;
				
			case eModeStatId.eModeRankConnectWait:
				break;
				
			case eModeStatId.eModeRankConnectError:
				if(m_dialog_manager.IsClose() == false){
					m_mode_stat = eModeStatId.eModeRankConnectWait;
				}

				break;
				
			case eModeStatId.eModeRankConnectSucsses:
				//!カテゴリーによって矢印の状態を変更
				if(m_rank_type == (int)eRankCateType.eMyself || m_rank_type == (int)eRankCateType.eFriend){
					ChangeArrowBtnVisible(false, false);
				}else{
					ChangeArrowBtnVisible(true, true);

					if(m_request_rank_no <= 1){
						ChangeArrowBtnVisible(true, false);
					}
				}
				

				// The scroll length becomes the received rank count and the scroll goes back to
				// the top.
				m_scroll_obj.SetMaxNum(m_rank_num);
				m_scroll_obj.InitScrollSet(0);
				m_mode_stat = eModeStatId.eModeStatWait;

				break;
				
			default: 
				break;
		}
	}

	//!ランキング情報変更
	void RankInfoChange(int ofsetNo){

		int pos;
		// Board ii shows entry ofsetNo + ii while that is below the scroll's max. For offset 3
		// with a max of 7, boards 0 to 3 show entries 3 to 6 and boards 4 and 5 keep their
		// content; the last board is then given entry 2.
		for(int ii = 0; ii < (int)eRankBoardId.eNum; ii++){
			pos = ii + ofsetNo;
			if(pos < m_scroll_obj.m_max_pos_num){
				SetRankInfo(ii,pos);
			}
		}

		//!位置情報の再設定
		if(ofsetNo > 0){
			int bar_no = ofsetNo - 1;
			SetRankInfo(((int)eRankBoardId.eNum - 1), bar_no);
		}
		
	}
	//!各情報セット
	void SetRankInfo(int ii, int no){

	}
	//!表示物の生成
	GameObject ObjCreate(GameObject baseObj, GameObject createObj, GameObject preObj){

		// The createObj argument is replaced here, so the value the caller passes has no effect;
		// the copy is parented to preObj and placed at its origin.
		createObj = GameObject.Instantiate(baseObj) as GameObject;
		createObj.transform.parent = preObj.transform;
		createObj.transform.localPosition = Vector3.zero;

		return createObj;
	}


	//!背景用テクスチャ取得開始
	void LoadBgTexStart(){

		int event_no = 1;
		// The flag blocks a second load while one is pending; LoadBgTexLoading clears it when the
		// texture is built.
		if(m_tex_load_flg == false){

			//!LoadFile名を設定
			event_no = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
			string no = event_no.ToString("D4");
			string load_file_name = C_EVENT_BG_TEX + no + ".png";
			if(load_file_name != string.Empty){
				m_asset_loader.FileName = load_file_name;
				m_asset_loader.LocalLoadBundle( 0 );
				m_tex_load_flg = true;
			}else{
				Debug.Log("no name");
			}
		}
	}
	//!背景用テクスチャ取得確認
	bool LoadBgTexLoading(){

		bool res = true;
		// When the bundle file doesn't exist this returns false at once, so the flow goes on with
		// m_bg_sp still null and SetBG assigns null.
		if(m_asset_loader.ExistsFileFlg == true){

			//スレッド方式なので、ロード完了を確認します
			if( m_asset_loader.GetLoadComp() == true ) {

				Texture2D texture;
				texture = m_asset_loader.CreateTexture2D();
				// Takes a 640 by 886 rectangle from the texture origin, pivots it at its centre
				// and uses 1 pixel per unit.
				m_bg_sp = Sprite.Create(texture, new Rect(0.0f, 0.0f, (float)640, (float)886), new Vector2(0.5f, 0.5f), 1.0f);
				m_tex_load_flg = false;
				res = false;
			}

		}else{
			res = false;
		}

		return res;
	}

	//!背景セット
	void SetBG(){
		m_bg_render.sprite = m_bg_sp;
	}

	//!イベントが終了してないかチェックする
	bool IsEventEnd(){
		
		bool res = false;
		
		//!現在表示しているイベントのイベントＩＤを取得
		int eventId = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
		m_eventId = eventId;
		qualanex.entity.Event eventData = m_eventList.Find(delegate(qualanex.entity.Event aa){return (aa.id == eventId);});
		// An event id missing from the list is treated as ended.
		if(eventData == null){
			Debug.Log("eventData error!! : eventId " + m_eventId);
			return true;
			
		}
		m_eventType = eventData.type;

		//!endViewDateは表示している部分
		System.DateTime endDate = eventData.endViewDate;
		System.DateTime nowDate = System.DateTime.Now;
		
		// A result of 0 or less means endViewDate is now or earlier by local time, so the event
		// counts as ended.
		int comRes = System.DateTime.Compare(endDate, nowDate);
		if(comRes <= 0){
			res = true;
		}
		
		return res;
	}

	//!ランキングの通信
	bool RankConnection(){

		bool res = true;


		return res;
	}

	//!WebViewからのリターン確認
	public bool CheckRankJump(){

		bool ret = false;
		int return_val = m_web_view_manager.GetReturnVal();
		// Return values 1 to 6 start a ranking request; 7 and any other value go back to waiting.
		switch(return_val){
			case 1:
				ret = true;
				break;
			case 2:
				ret = true;
				break;
			case 3:
				ret = true;
				break;
			case 4:
				ret = true;
				break;
			case 5:
				ret = true;
				break;
			case 6:
				ret = true;
				break;
			case 7:
				break;
			default:
				break;
		}

		return ret;
	}
	//!エラー表示
	void ErrorDialogOpen(string val, int dialogType){

		// The dialog is set up fully before Open, with a type chosen by the caller and fixed
		// button, title and button texture settings.
		m_dialog_manager.SetDialogType(dialogType);
		m_dialog_manager.SetButtonType(1);
		m_dialog_manager.SetTitle(0);
		m_dialog_manager.SetButtonTex(0, 0);
		m_dialog_manager.SetTextCanvasParentFalse(true);
		m_dialog_manager.SetText(val);
		m_dialog_manager.Open();
		
		Vector3 temp_pos = m_dialog_manager.transform.localPosition;
		// Moves only z to 500 and keeps the dialog's x and y.
		temp_pos.z = 500.0f;
		m_dialog_manager.transform.localPosition = temp_pos;
	}

	//!表示切替
	void ChangeCateBtnChange(int rankType, int rank){

		// The category sprite and the rank number object are hidden first, so only the chosen
		// category ends up shown.
		m_cate_rank_sp.m_sprite_change_list[0].GetComponent<Renderer>().enabled = false;
		m_obj_tbl[2].SetActive(false);

		if(rankType == (int)eRankCateType.eMyself){
			m_cate_rank_sp.m_sprite_change_list[0].GetComponent<Renderer>().enabled = true;
			m_cate_rank_sp.m_sprite_change_list[0].SetSprite((int)eRankCateType.eMyself);
		}
		else if(rankType == (int)eRankCateType.eFriend){
			m_cate_rank_sp.m_sprite_change_list[0].GetComponent<Renderer>().enabled = true;
			m_cate_rank_sp.m_sprite_change_list[0].SetSprite((int)eRankCateType.eFriend);
		}else{
			m_obj_tbl[2].SetActive(true);
			
			m_cate_rank_no.SetNumber(rank);
			
			//!rank数の桁数に応じて表示位置を変更する
			Vector3 set_local_pos = Vector3.zero;
			// The x offset grows by 12 per digit, from -60 for one digit to -12 for five, so rank
			// 1 sits at -60 and rank 250 at -36; other digit counts leave x at 0.
			int keta = m_cate_rank_no.GetNowDigNum();
			if		(keta == 1){	set_local_pos.x = -60.0f;	}
			else if	(keta == 2){	set_local_pos.x = -48.0f;	}
			else if	(keta == 3){	set_local_pos.x = -36.0f;	}
			else if	(keta == 4){	set_local_pos.x = -24.0f;	}
			else if	(keta == 5){	set_local_pos.x = -12.0f;	}
			set_local_pos.z = -9.0f;
			m_cate_rank_no.m_move_obj[0].transform.localPosition =set_local_pos; 
		}
	}

	//!矢印表示非表示
	void ChangeArrowBtnVisible(bool rightVis, bool leftVis){
		// Index 0 is the right arrow and 1 the left; index 2 is the rank number object used by
		// ChangeCateBtnChange.
		m_obj_tbl[0].SetActive(rightVis);
		m_obj_tbl[1].SetActive(leftVis);
	}
}
