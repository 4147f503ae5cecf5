/*
 * Drives an event's ranking reward list screen: a vertical list of reward rows for rank bands and
 * a looping strip of prize cards that can be tapped for details. Init reads the next-flow table,
 * builds the row and card objects and fetches the card sprite lists. InAnimeStartCalc then
 * advances one connect step per call: it loads the background, takes the event list, fills the row
 * and card arrays through InitDataSet, and sizes both scrollers. Calc handles buttons, scrolling
 * and card taps. m_mode_stat tracks the avatar dialog and m_syogo_dialog_flg tracks the title
 * dialog; while either is open, the list input is ignored.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------------------------------
/*!
 *  @class  PelsanexFlowEventGiftRanking.cs
 *  @brief  ランキング報酬一覧
 */
//----------------------------------------------------------------
public class PelsanexFlowEventGiftRanking : PelsanexEventGiftBase
{
	/* Const
	 * -------------------------------------------------------------- */
	//! イベントID　トライアル１
	private const int C_EVENTID_TRIAL01 = 1;

	//! イベントID　トライアル２
	private const int C_EVENTID_TRIAL02 = 2;

	//! イベントID　ビンゴ
	private const int C_EVENTID_BINGO = 10001;

	//! イベントID　バトルランキング１位
	private const int C_EVENTID_BATTLE01 = 20001;

	//! イベントID　バトルランキング上位
	private const int C_EVENTID_BATTLE02 = 20002;

	//! イベントID　最高点スコアランキング林間学校
	private const int C_EVENTID_SCROERANK = 30001;

	//! イベントID　最高点スコアランキング凸待ち
	private const int C_EVENTID_SCROERANK02 = 30002;

	//! イベントID　最高点スコアランキングミュージック
	private const int C_EVENTID_SCROERANK03 = 30003;

	//! イベントID　でらスゴ神のボス７番
	private const int C_EVENTID_DERASUGO = 40001;

	//! イベント背景テクスチャ名の接頭辞
	private const string C_EVENT_BG_TEX = "bg_event_";

	/* Variable
	 * -------------------------------------------------------------- */
	//! 画面イン・アウトアニメ用ＧＵＩ
	public CguiBase[] m_in_out;

	//! 次の遷移先テーブル
	protected int[] m_next_tbl = null;
	
	//! 報酬アイコン表示生成オブジェクト
	private PelsanexRewardObjct[] m_reward_obj_tbl = null;

	//! 景品報酬表示情報
	private sRewardDataInfo[] m_reward_data_list = null;

	//! 景品報酬のリストデータ数
	private int m_list_data_num = 0;

	//! カード表示生成オブジェクト
	private PelsanexEventGiftCardObject[] m_card_obj_tbl = null;
	
	//! カードテクスチャーデータ
	private TortezaCardList m_card_tex_list = null;
	
	//! アバターカードテクスチャーデータ
	private TortezaCardList m_avatar_card_tex_list = null;
	
	//! 称号カードテクスチャーデータ
	private TortezaCardList m_cog_tex_list = null;

	//! コネクトステップ
	private enum eConnectStat
	{
		/// <summary>
		/// Steps of InAnimeStartCalc, which takes one step per call; eError and eInitDataSet both
		/// lead into eScrollReset, which leads into eEnd.
		/// </summary>
		eLoadBgTex_Start,
		eLoadBgTex_Check,
		eCardList,
		eConnectEventList,
		eInitDataSet,
		eError,
		eScrollReset,
		eEnd,
	};
	
	//! モード状態
	private enum eModeStat
	{
		eInit,
		eStay,
		eDialogOpen,
		eDialogStay,
		eDialogFixEnd,
		eDialogClose,
	};
	
	//! スクロールの情報
	private enum eRewardId
	{
		eRewardId01,
		eRewardId02,
		eRewardId03,
		eRewardId04,
		eRewardId05,
		
		/// <summary>
		/// Number of reward rows built per page (5); InitCardCreate, InitObjectCreate and
		/// RewardTextChange use it as the slot count.
		/// </summary>
		eRewardIdNum,
	};

	//! カードの景品情報
	private struct sCardDataInfo
	{
		//! カードＩＤ
		public int id;
		//! アバターカードフラグ
		public bool avatar;
		//! でらスゴ・称号フラグ
		public bool syogo;
		//! カードナンバー
		public int no;
		//! 名前　アバターカード用
		public string name;
		//! スキル名　アバターカード用
		public string skillName;
		//! スキル概要　アバターカード用
		public string skillText;
		//! レベル　アバターカード用
		public string levelText;
		//! 背景色　アバターカード用
		public int color;
		//! ビジュアルＩＤ
		public int visual;
	}

	//! 景品報酬の表示情報
	private struct sRewardDataInfo
	{
		//! タイトル
		public string title;
		//! アイコン種類
		public int iconType;
		//! 報酬一覧テキスト
		public string totleText;
		//! 報酬総数
		public int rewardTotleNum;
		//! 報酬名
		public string[] rewardName;
		//! 報酬数
		public int[] rewardNum;
		//! 報酬ＩＤ
		public int id;
		//! アバターカードフラグ
		public bool avatar;
		//! ビジュアルＩＤ
		public int visual;
	}

	//! カードの景品情報データ
	private sCardDataInfo[] m_hotReward_card_id_list = null;
	
	//! 景品報酬のリストデータ数
	private int m_card_list_data_num = 0;

	//! 現在の状態を保持しておくための変数
	private eConnectStat	m_connect_stat;
	/// <summary>
	/// Dialog state; eInit and eStay mean no dialog is open, and the other four values make
	/// IsDialogMode true so that Calc runs the dialog branch instead of the list.
	/// </summary>
	private eModeStat		m_mode_stat;

	/* State
	 * -------------------------------------------------------------- */
	///-----------------------------------------------------
	/*!
	 * 	@brief		初期化
	 *  @return 	なし
	 */
	///-----------------------------------------------------
	public override void Init()
	{
		base.Init();

		int num;
		// Entry 2 of the data string table holds the count of next-flow numbers, which start at
		// entry 3; for example a count of 3 reads entries 3, 4 and 5. With a count of 0 or less,
		// m_next_tbl stays null.
		num = int.Parse(m_data_str_tbl[2]);
		if(num > 0){
			m_next_tbl = new int[num];
			for(int i = 0; i < num; i++){
				int index;
				index = 3 + i;
				m_next_tbl[i] = int.Parse(m_data_str_tbl[index]);
			}
		}
		
		//ボタンの初期生成オフ
		InitButtonCreate();
		
		//１ページ分のカードリストの初期生成オフ
		InitCardCreate((int)eRewardId.eRewardIdNum);
		
		//オブジェクトの初期生成オフ
		InitObjectCreate((int)eRewardId.eRewardIdNum);
		
		//スクロール設定初期化
		InitScrollSet();

		//スクロールアイコン生成
		m_reward_obj_tbl = new PelsanexRewardObjct[m_reward_obj_num];
		// Wraps each pre-created base object in its reward component; Calc and RewardTextChange
		// later index this table by slot 0–4.
		for(int i = 0; i < m_reward_obj_num; i++){
			m_reward_obj_tbl[i] = m_reward_obj_Base_tbl[i].GetComponent<PelsanexRewardObjct>();
			m_reward_obj_tbl[i].Init(m_canvas);
		}


		//スクロールカード生成
		m_card_obj_tbl = new PelsanexEventGiftCardObject[m_card_obj_num];
		// Same for the card strip; CardChange fills these card objects in order, one per slot.
		for(int i = 0; i < m_card_obj_num; i++){
		    m_card_obj_tbl[i] = m_card_obj_Base_tbl[i].GetComponent<PelsanexEventGiftCardObject>();
			m_card_obj_tbl[i].Init();
		}

		//イベントデータリスト取得
		m_card_tex_list		= TortezaCardListAsset.GetCardList();
		m_avatar_card_tex_list	= TortezaCardListAsset.GetAvatarCardList();
		m_cog_tex_list = TortezaCardListAsset.GetCongnomenList();
		
		//アバターダイアログのキャンバス
		m_avatar_dialog.SetCanvas(m_canvas);

		//テクスチャ読み込みフラグ
		m_tex_load_flg = false;
		// The texture flag must be false here so that LoadBgTexStart issues the background load on
		// the first step.
		m_bg_sp = null;
		
		//でらスゴ神のボス７番フラグ
		m_syogo_dialog_flg = false;
		
		m_mode_stat = eModeStat.eInit;
		// Starts the connect steps from the background load; InAnimeStartCalc advances from here.
		m_connect_stat = eConnectStat.eLoadBgTex_Start;
	}

	///-----------------------------------------------------
	/*!
	 * 	@brief		イン開始
	 *  @return 	なし
	 */
	///-----------------------------------------------------
	protected override void InAnimeStartCalc()
	{
		// Step order: start the background load, poll it, fetch the event list, build the data,
		// reset the scrollers, then open the screen. Each call performs one branch only.
		if(m_connect_stat == eConnectStat.eLoadBgTex_Start)
		{
			LoadBgTexStart();
			m_connect_stat = eConnectStat.eLoadBgTex_Check;
		}
		else if(m_connect_stat == eConnectStat.eLoadBgTex_Check)
		{
			// Stays in this step until the loader reports it is no longer loading; it then goes
			// straight to the event list step.
			if(LoadBgTexLoading() == false)
			{
				SetBG();
				m_connect_stat = eConnectStat.eConnectEventList;
			}
		}
		else if(m_connect_stat == eConnectStat.eCardList)
		{
			bool card_dl_f;
			bool avatar_card_dl_f;

			// Keeps refreshing the card sprite lists while either one reports an update and moves
			// on only once neither does.
			card_dl_f = TortezaCardListAsset.GetCardList().CheckUpdate();
			avatar_card_dl_f = TortezaCardListAsset.GetAvatarCardList().CheckUpdate();

			if(card_dl_f == true){
				m_card_tex_list = TortezaCardListAsset.GetCardList();
			}
			
			if(avatar_card_dl_f == true){
				m_avatar_card_tex_list = TortezaCardListAsset.GetAvatarCardList();
			}

			if(card_dl_f == false && avatar_card_dl_f == false){
				m_connect_stat = eConnectStat.eConnectEventList;
			}

		}
		else if(m_connect_stat == eConnectStat.eConnectEventList)
		{
			//通信読み込み終わったらデータセット
			//情報取得
			List<qualanex.entity.Event>	info;
			info = TortezaMenuData.GetEventListResponse().eventList;
			
			// A null or empty event list is treated as a communication error, and the screen falls
			// back to placeholder rows.
			if(info == null || info.Count <= 0){
				Debug.Log("Commect Error !");
				m_connect_stat = eConnectStat.eError;
			}else{
				//リストデータ格納
				m_eventList = info;
				m_connect_stat = eConnectStat.eInitDataSet;
			}
		}
		else if(m_connect_stat == eConnectStat.eInitDataSet)
		{
			//初期データセットOK
			bool ret_flg;
			// InitDataSet returns true on failure, such as no matching reward rows or no
			// displayable cards. The button texture is still chosen from m_eventType either way.
			ret_flg = InitDataSet();
			InitBtnDataSet();
			
			m_connect_stat = eConnectStat.eScrollReset;
			
			if(ret_flg == true){
				m_connect_stat = eConnectStat.eError;
			}
		}
		else if(m_connect_stat == eConnectStat.eError)
		{
			m_error_mode = true;
			// Error mode shows a fixed 20 placeholder rows; RewardTextChange fills them with
			// numbered dummy text instead of server data.
			m_list_data_num = 20;
			m_connect_stat = eConnectStat.eScrollReset;
		}
		else if(m_connect_stat == eConnectStat.eScrollReset)
		{
			// Both scrollers are sized from the counts InitDataSet produced, or from the error
			// placeholder count, and reset to position 0.
			m_scroll_obj.SetMaxNum(m_list_data_num);
			m_scroll_obj.InitScrollSet(0);
			m_aout_scroll_obj.SetDataMaxNum(m_card_list_data_num);
			m_aout_scroll_obj.InitScrollSet(0);
			m_connect_stat = eConnectStat.eEnd;
		}
		else if(m_connect_stat == eConnectStat.eEnd)
		{
			for(int i = 0; i < m_in_out.Length; i++){
				m_in_out[i].Open();
			}
			
			for(int i = 0; i < m_card_obj_num; i++){
				m_card_obj_tbl[i].m_btn_gui.Open();
			}
			
			AllButtonOpen();
			
			//初期値のリストへの設定
			if(m_prev_flow_no == 508)
			{
				m_scroll_obj.InitScrollSet( TortezaMenuData.GetSelectParam(0) );
				m_aout_scroll_obj.InitScrollSet( TortezaMenuData.GetSelectParam(1) );

				m_aout_scroll_obj.ChangeObjView();
				RewardTextChange( TortezaMenuData.GetSelectParam(0) );
				CardChange( TortezaMenuData.GetSelectParam(1) );
			}else{
				m_aout_scroll_obj.ChangeObjView();
				RewardTextChange(0);
				CardChange(0);
			}

			//インアニメスキップ
			if(m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim){
				// If the wipe is still in its in-animation, it is played out at once so the list
				// is visible.
				m_wipe_manager.WipeOutPlay();
			}
			
			// Hands the base flow mode 2; InAnimeWaitCalc then moves it to 3 once every opening
			// animation has finished.
			m_mode = 2;
			
		}
	}

	///-----------------------------------------------------
	/*!
	 * 	@brief		イン終了
	 *  @return 	なし
	 */
	///-----------------------------------------------------
	protected override void InAnimeWaitCalc()
	{
		bool play_flg = false;
		
		// Any GUI still playing its open animation keeps the mode unchanged, so this is checked
		// again on each call until all are done.
		for(int i = 0; i < m_in_out.Length; i++){
			if(m_in_out[i].IsOpenPlaying() == true){
				play_flg = true;
			}
		}
		
		if(play_flg == false){
			m_mode = 3;
		}
	}
	
	///-----------------------------------------------------
	/*!
	 * 	@brief		アウト開始
	 *  @return 	なし
	 */
	///-----------------------------------------------------
	protected override void OutAnimeStartCalc()
	{
		bool anime_end = true;
		
		// Starts the closing animation on every in/out GUI and then starts the wipe, so the two
		// play together.
		for(int i = 0; i < m_in_out.Length; i++){
			m_in_out[i].Close();
		}
		
		// The avatar dialog is closed here only when its fix button animation is not playing.
		if(m_avatar_dialog.BtnFixIsPlay() == true){
			anime_end = false;
		}
		
		if(anime_end == true){
			//ダイアログの初期化
			if(IsDialogMode() == true){
				m_avatar_dialog.Close();
			}
			m_mode = 6;
		}
		
		m_wipe_manager.SetWipeInEnable(true);
		m_wipe_manager.WipeInPlay();
		m_mode = 6;
		TitleClose();
	}

	///-----------------------------------------------------
	/*!
	 * 	@brief		アウト終了
	 *  @return 	なし
	 */
	///-----------------------------------------------------
	protected override void OutAnimeWaitCalc()
	{
		bool play_flg = false;
		
		// Mode 7 is set only after no in/out GUI is still playing its close animation.
		for(int i = 0; i < m_in_out.Length; i++){
			if(m_in_out[i].IsClosePlaying() == true){
				play_flg = true;
			}
		}
		
		if(play_flg == false){
			m_mode = 7;
		}
	}
	
	
	///-----------------------------------------------------
	/*!
	 * 	@brief		計算
	 *  @return 	なし
	 */
	///-----------------------------------------------------
	protected override void Calc()
	{
		int		i, j;
		bool	move_f = false;
		int		change_point;
		int		index = 0;
		
		// List input, scrolling and card taps are handled only while no dialog is open; otherwise
		// only the open dialog is advanced.
		if(IsDialogMode() == false)
		{
			j = HitCheck();
			// A hit value of 0–5 indexes m_next_tbl, and the move is skipped when that entry is
			// this flow's own number. 9999 runs the back button. Any other non-negative value is
			// used directly as the next flow number.
			if(j >= 0)
			{
				if(j >= 0 && j < 6){
					// Requires m_next_tbl to hold an entry for each hit value 0–5 received here.
					if(m_next_tbl[j] != m_this_flow_no){
						//移動先
						WipeClosePlay();
						m_next_flow_no = m_next_tbl[j];
						move_f = true;
					}
				}//メニューへ
				else if(j == 9999){
					TouchBackBtn();
					move_f = true;
					
				}//ToTopメニュー
				else{
					m_next_flow_no = j;
					move_f = true;
				}
				
				if(move_f == true){
					m_out_wait_flg = true;
				}
			}
			
			//カードデータセット完了
			if(TortezaCardListAsset.GetCardList().CheckUpdate() == true)
			{
				m_card_tex_list = TortezaCardListAsset.GetCardList();
				
				change_point = m_scroll_obj.GetScrollPoint();
				RewardTextChange(change_point);
				
				index = m_aout_scroll_obj.GetScrollPoint();
				CardChange(index);
			}
			
			if(TortezaCardListAsset.GetAvatarCardList().CheckUpdate() == true)
			{
				m_avatar_card_tex_list = TortezaCardListAsset.GetAvatarCardList();
				
				change_point = m_scroll_obj.GetScrollPoint();
				RewardTextChange(change_point);

				index = m_aout_scroll_obj.GetScrollPoint();
				CardChange(index);
			}
			
			//スクロール計算
			m_scroll_obj.Calc();
			// Rows are redrawn only when the scroller reports a change of position, not on every
			// frame.
			if(m_scroll_obj.GetScrollChangeFlg() == true){
				change_point = m_scroll_obj.GetScrollPoint();
				RewardTextChange(change_point);
			}

			int num = 5;
			// Mirrors the scroller's visibility for each of the 5 row slots onto the matching
			// reward object.
			for(i = 0; i < num; i++){
				if(m_scroll_obj.GetObjEnable(i) == true){
					m_reward_obj_tbl[i].SetEnable(true);
				}else{
					m_reward_obj_tbl[i].SetEnable(false);
				}
			}
			
			m_aout_scroll_obj.Calc();
			if(m_aout_scroll_obj.GetScrollChangeFlg() == true){
				index = m_aout_scroll_obj.GetScrollPoint();
				CardChange(index);
			}
			
			for(i = 0; i < m_card_obj_num; i++){
				bool hit;
				hit = m_card_obj_tbl[i].GetTouchCard();
				// Only the first touched card in the strip is handled (break). Normal cards go to
				// the detail screen, avatar cards open the avatar dialog, and title cards open the
				// title dialog; both dialogs switch Calc into dialog mode.
				if(hit == true){
					if(m_card_obj_tbl[i].IsSyogo() == false){
						if(m_card_obj_tbl[i].IsCardAvatar() == false){
							
							CardDetilOpen(m_card_obj_tbl[i].GetDataIdx());
						}else{
							AvatarDialogOpen(m_card_obj_tbl[i].GetDataIdx());
							m_mode_stat = eModeStat.eDialogOpen;
						}
						
						m_syogo_dialog_flg = false;
						
						break;
					}else{
						SyogoDialogOpen(m_card_obj_tbl[i].GetDataIdx());
						m_mode_stat = eModeStat.eDialogOpen;
						m_syogo_dialog_flg = true;
						break;
					}
				}
			}
			
			//更新処理
			for(i = 0; i < m_card_obj_num; i++){
				// Each card object's own update runs on every non-dialog frame, after taps are
				// checked.
				m_card_obj_tbl[i].Calc();
			}
		}else{
			//通常のダイアログ
			if(m_syogo_dialog_flg == false){
				// Avatar dialog lifecycle: Open waits for the open animation, Stay waits for the
				// fix button to start playing, FixEnd closes the dialog once that animation stops,
				// and Close returns to eStay after the close animation.
				if(m_mode_stat == eModeStat.eDialogOpen){
					if(m_avatar_dialog.GetIsOpenPlaying() == false){
						m_mode_stat = eModeStat.eDialogStay;
					}
				}else if(m_mode_stat == eModeStat.eDialogStay) {
					//拡大閉じる
					if(m_avatar_dialog.BtnFixIsPlay() == true){
						m_mode_stat = eModeStat.eDialogFixEnd;
					}
				}else if(m_mode_stat == eModeStat.eDialogFixEnd) {
					//拡大閉じる
					if(m_avatar_dialog.BtnFixIsPlay() == false){
						m_avatar_dialog.Close();
						m_mode_stat = eModeStat.eDialogClose;
					}
				}else if(m_mode_stat == eModeStat.eDialogClose) {
					//閉じる
					if(m_avatar_dialog.GetIsClosePlaying() == false){
						m_mode_stat = eModeStat.eStay;
					}
				}
			}else{
				//ここから称号用！
				SyogoDialogCalc();
				
				//戻ってぼたん
				if(IsSyogoDialogCloseEnd() == true){
					m_mode_stat = eModeStat.eStay;
					m_syogo_dialog_flg = false;
					SyogoDialogReset();
				}
			}
		}
		
	}
	
	///-----------------------------------------------------
	/*!
	 * 		@brief	タッチしたボタン検知
	 * 		@param	なし
	 * 		@retval	結果
	*/
	///-----------------------------------------------------
	private int HitCheck()
	{
		int result;
		
		// -1 means nothing was touched; Calc ignores negative results.
		result = -1;
		
		for (int i = 0; i < 4+1+2; i++) {
			int hitCheck = m_main_btn_scr[i].GetHitNo();
			if (hitCheck >= 0) {
				result = hitCheck;
				break;
			}
		}
		
		// The value returned is the main menu's touch result.
		result = m_main_menu.GetTouchResult();
		
		return result;
	}

	///-----------------------------------------------------
	/*!
	 * 	@brief		景品内容の文字情報切り替え
	 * 	@param[in]	ofsetNo		表示開始インデックスナンバー
	 *  @return 	なし
	 */
	///-----------------------------------------------------
	private void RewardTextChange(int ofsetNo)
	{
		int		i, cnt, num;
		string	text;
		int		iconType;

		// Fills the 5 row slots with data entries ofsetNo to ofsetNo+4, skipping slots the
		// scroller reports as disabled.
		num = (int)eRewardId.eRewardIdNum;

		if(m_error_mode == true){
			for(cnt = 0; cnt < num; cnt++)
			{//デバッグ表示戦闘のアイテムは「要エラーメッセージ」景品名が表示されるのでエラー表示
				text = string.Empty;
				if(m_scroll_obj.GetObjEnable(cnt) == true){
					
					i = cnt + ofsetNo;
					
					// Error mode shows the row number with "pt" as the title; for example ofsetNo
					// 3 in slot 1 gives "4pt".
					text = (i).ToString() + "pt";
					m_reward_obj_tbl[cnt].SetText(0, text);
					
					int rd;
					// A random frame type chooses whether the placeholder row shows the card
					// sprite or a regular reward icon.
					rd = BelvevexRandom.Int(0, (int)elreria.PelsanexGachaListManager.eGachaListFrameType.eFrame7Card);
					
					//カード表示か文字表示か
					if(rd == (int)elreria.PelsanexGachaListManager.eGachaListFrameType.eFrame7Card){
						RewardCardEnable(cnt, true);
						
                        text =    "カード";
					}else{
						m_reward_obj_tbl[cnt].SetRewardType(rd, 0, 0, null);
						RewardCardEnable(cnt, false);
						
                        text =     "景品名";
					}

					m_reward_obj_tbl[cnt].SetText(1, text);
				}
			}

			// When scrolled past the top, slot 4's title is overwritten with the text for ofsetNo;
			// for example ofsetNo 3 gives "3pt".
			if(ofsetNo > 0){
				i = ofsetNo-1;
				text = ((i+1)).ToString() + "pt";
				m_reward_obj_tbl[4].SetText(0, text);
			}

		}else{
			for(cnt = 0; cnt < num; cnt++)
			{
				if(m_scroll_obj.GetObjEnable(cnt) == true){
					int index = (cnt + ofsetNo);
					// Slots past the last entry are left as they are.
					if(index >= m_list_data_num){
						continue;
					}
					
					m_reward_obj_tbl[cnt].SetText(0, m_reward_data_list[index].title);
					m_reward_obj_tbl[cnt].SetText(1, m_reward_data_list[index].totleText);

					iconType = m_reward_data_list[index].iconType;
					// Card rewards take their sprite from the normal or the avatar card list by
					// visual ID, show sprite entry 1 at 2.5× scale, and hide the title sprite.
					if(iconType == (int)elreria.PelsanexGachaListManager.eGachaListFrameType.eFrame7Card){
						Sprite card_sp;
						if(m_reward_data_list[index].avatar == false){
							card_sp = m_card_tex_list.GetCardSprite(m_reward_data_list[index].visual);
						}else{
							card_sp = m_avatar_card_tex_list.GetIdToSprite(m_reward_data_list[index].visual);
						}
						 
						m_reward_obj_tbl[cnt].m_spChange_obj.m_list.m_sprite_change_list[1].m_sprite_render.sprite = card_sp;
						RewardCardEnable(cnt, true);
						if(m_reward_data_list[index].avatar == false){
							m_reward_obj_tbl[cnt].m_spChange_obj.m_list.m_sprite_change_list[1].transform.localScale = new Vector3(2.5f, 2.5f, 1);
						}else{
							m_reward_obj_tbl[cnt].m_spChange_obj.m_list.m_sprite_change_list[1].transform.localScale = new Vector3(2.5f, 2.5f, 1);
						}
						
						m_reward_obj_tbl[cnt].m_syougou_sp.enabled = false;
						
					}else if(iconType == -1){
						m_reward_obj_tbl[cnt].SetRewardType(iconType, 0, 0, null);
						for(int j = 0; j < 2; j++){
							m_reward_obj_tbl[cnt].m_spChange_obj.m_list.m_sprite_change_list[j].SetVisible(false);
						}
						m_reward_obj_tbl[cnt].m_syougou_sp.enabled = true;
					}else
					{
						// Other icon types reset the row scale, set the reward icon, and show
						// sprite entry 0.
						m_reward_obj_tbl[cnt].transform.localScale = new Vector3(1, 1, 1);
						m_reward_obj_tbl[cnt].SetRewardType(iconType, 0, 0, null);
						RewardCardEnable(cnt, false);
						m_reward_obj_tbl[cnt].m_syougou_sp.enabled = false;
					}

				}
			}

			// When ofsetNo is above 0, slot 4 is filled again with the entry just before the
			// offset; for example ofsetNo 3 puts entry 2 into slot 4, replacing entry 7.
			if(ofsetNo > 0){
				i = ofsetNo-1;
				
				m_reward_obj_tbl[4].SetText(0, m_reward_data_list[i].title);
				m_reward_obj_tbl[4].SetText(1, m_reward_data_list[i].totleText);

				iconType = m_reward_data_list[i].iconType;
				if(iconType == (int)elreria.PelsanexGachaListManager.eGachaListFrameType.eFrame7Card){
					Sprite card_sp;
					if(m_reward_data_list[i].avatar == false){
						card_sp = m_card_tex_list.GetCardSprite(m_reward_data_list[i].visual);
					}else{
						card_sp = m_avatar_card_tex_list.GetIdToSprite(m_reward_data_list[i].visual);
					}
					
					m_reward_obj_tbl[4].m_spChange_obj.m_list.m_sprite_change_list[1].m_sprite_render.sprite = card_sp;
					RewardCardEnable(4, true);
					if(m_reward_data_list[i].avatar == false){
						m_reward_obj_tbl[4].m_spChange_obj.m_list.m_sprite_change_list[1].transform.localScale = new Vector3(2.5f, 2.5f, 1);
					}else{
						m_reward_obj_tbl[4].m_spChange_obj.m_list.m_sprite_change_list[1].transform.localScale = new Vector3(2.5f, 2.5f, 1);
					}
					m_reward_obj_tbl[4].m_syougou_sp.enabled = false;
					
				}else if(iconType == -1){
					m_reward_obj_tbl[4].SetRewardType(iconType, 0, 0, null);
					for(int j = 0; j < 2; j++){
						m_reward_obj_tbl[4].m_spChange_obj.m_list.m_sprite_change_list[j].SetVisible(false);
					}
					m_reward_obj_tbl[4].m_syougou_sp.enabled = true;
				}else
				{
					m_reward_obj_tbl[4].transform.localScale = new Vector3(1, 1, 1);
					m_reward_obj_tbl[4].SetRewardType(iconType, 0, 0, null);
					RewardCardEnable(4, false);
					m_reward_obj_tbl[4].m_syougou_sp.enabled = false;
				}
			}

		}
	}

	///-----------------------------------------------------
	/*!
	 * 		@brief	オブジェクト生成
	 * 		@param[in]	baseObj		元になるオブジェクト
	 * 		@param[in]	createObj	親オブジェクト
	 * 		@retval		生成されたオブジェクト
	*/
	///-----------------------------------------------------
	private GameObject ObjCreate(GameObject baseObj, GameObject createObj, GameObject preObj)
	{
		// The incoming createObj value is replaced by a new copy of baseObj, which is parented to
		// preObj and placed at its local origin.
		createObj = GameObject.Instantiate(baseObj) as GameObject;
		createObj.transform.parent				= preObj.transform;
		createObj.transform.localPosition 	= Vector3.zero;
		
		return createObj;
	}
	
	///-----------------------------------------------------
	/*!
	 * 	@brief		カードの切り替え
	 * 	@param[in]	no		入力ナンバー
	 *  @return 	なし
	 */
	///-----------------------------------------------------
	public override void CardChange(int no)
	{
		// Error mode leaves the card strip untouched. Outside it, InitDataSet has ensured
		// m_card_list_data_num is at least 1, so the modulo below cannot divide by zero.
		if(m_error_mode == false){
			//サーバー記載のカード
			int i;

			int cnt;

			// For n cards this gives no + n − 1, so slot 0 shows the entry just before no, with
			// wrap-around. Example: n = 5 and no = 2 give cnt 6, and slots 0–2 show entries 1, 2
			// and 3.
			cnt = no + ((m_card_list_data_num-1) % m_card_list_data_num);

			for(i = 0; i < m_card_obj_num; i++){
				int cut_no;
				cut_no = cnt + i;
				// cnt + i can pass the end more than once; the modulo maps it back into 0..n−1
				// either way.
				if(cut_no >= m_card_list_data_num){
					cut_no = cut_no % m_card_list_data_num;
				}
				
				m_card_obj_tbl[i].ChangeCard( m_hotReward_card_id_list[cut_no].id, m_hotReward_card_id_list[cut_no].avatar, m_hotReward_card_id_list[cut_no].syogo, cut_no, true, true );
				
				//カードのフロントサイトを変える
				Sprite sp;
				// Title cards take their sprite from the title list by ID. Other cards use the
				// normal or avatar list by visual ID, which can differ from the ID.
				if(m_hotReward_card_id_list[cut_no].syogo == false){
					if(m_hotReward_card_id_list[cut_no].avatar == false){
						sp = m_card_tex_list.GetCardSprite(m_hotReward_card_id_list[cut_no].visual);
					}else{
						sp = m_avatar_card_tex_list.GetIdToSprite(m_hotReward_card_id_list[cut_no].visual);
					}
					
				}else{
					sp = m_cog_tex_list.GetIdToSprite(m_hotReward_card_id_list[cut_no].id);
				}
				
				m_card_obj_tbl[i].ChangeCardSprite(sp);
			}
		}
	}

	///-----------------------------------------------------
	/*!
	 * 	@brief		景品画像切り替え
	 *  @return 	なし
	 */
	///-----------------------------------------------------
	private void RewardCardEnable(int idx, bool card)
	{
		// Hides both sprite entries first so that exactly one is visible afterwards: entry 0 for a
		// reward icon, entry 1 for a card.
		for(int i = 0; i < 2; i++){
			m_reward_obj_tbl[idx].m_spChange_obj.m_list.m_sprite_change_list[i].SetVisible(false);
		}

		if(card == false){
			m_reward_obj_tbl[idx].m_spChange_obj.m_list.m_sprite_change_list[0].SetVisible(true);
		}else{
			m_reward_obj_tbl[idx].m_spChange_obj.m_list.m_sprite_change_list[1].SetVisible(true);
		}
	}


	///-----------------------------------------------------
	/*!
	 * 	@brief		イニシャル時のデータセット
	 *  @return 	なし
	 */
	///-----------------------------------------------------
	private bool InitDataSet()
	{
		int		i, j, k, idx, rewardNum;
		string	text;

		//イベントを行う上でのIDが入ってないのだからなんか入れる
		if(m_eventId == 0){
			int eventId;
			eventId = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
			m_eventId = eventId;
			for(i = 0; i < m_eventList.Count; i++){
				if(m_eventList[i].id == eventId){
					m_eventType = m_eventList[i].type;
					m_eventArrNo = i;
					break;
				}
				
			}
        }

		//リスト総数をカウント
		m_list_data_num = 0;
		m_card_list_data_num = 0;
		{
			List<qualanex.entity.EventItem> itemList;
			itemList = m_eventList[m_eventArrNo].eventItemList;
			//景品在庫なし
			for(i = 0; i < itemList.Count; i++){
				if(itemList[i].eventId != m_eventId){
					continue;
				}

				if(itemList[i].itemQuantity != 0){
					continue;
				}

				m_list_data_num++;

				//表示許可済み景品
				if(itemList[i].display == false){
					continue;
				}
			
				m_card_list_data_num++;
			}
		}

		//サーバー返答がもし無かったらエラー処理
		if(m_list_data_num <= 0){
			return true;
		}

		//サーバー返答がもし無かったらエラー処理
		if(m_card_list_data_num <= 0){
			return true;
		}
		
		//景品用のリストデータ生成
		m_reward_data_list = new sRewardDataInfo[m_list_data_num];
		for(i = 0; i < m_list_data_num; i++){
			m_reward_data_list[i].iconType = 0;
			m_reward_data_list[i].totleText = string.Empty;
			m_reward_data_list[i].rewardTotleNum = 0;
			
			m_reward_data_list[i].id = 0;
			m_reward_data_list[i].avatar = false;
			m_reward_data_list[i].visual = 0;
		}

		//カード用のリストデータ生成
		m_hotReward_card_id_list = new sCardDataInfo[m_card_list_data_num];
		for(i = 0; i < m_card_list_data_num; i++){
			m_hotReward_card_id_list[i].id = 0;
			m_hotReward_card_id_list[i].avatar = false;
			m_hotReward_card_id_list[i].color = 0;
			m_hotReward_card_id_list[i].no = 0;
			m_hotReward_card_id_list[i].name = string.Empty;
			m_hotReward_card_id_list[i].skillName = string.Empty;
			m_hotReward_card_id_list[i].skillText = string.Empty;
			m_hotReward_card_id_list[i].levelText = string.Empty;
			m_hotReward_card_id_list[i].visual = 0;
		}
		
		{
			List<qualanex.entity.EventItem> itemList;
			itemList = m_eventList[m_eventArrNo].eventItemList;
			
			//最低順位の順に並び替える
			itemList.Sort((aa, bb) => aa.minRanking - bb.minRanking);
			
			j = 0;
			idx = 0;
			
			for(i = 0; i < itemList.Count; i++){
				if(itemList[i].eventId != m_eventId){
					continue;
				}

				if(itemList[i].itemQuantity != 0){
					continue;
				}

				//景品表示情報
				m_reward_data_list[j].title = itemList[i].viewStatement;

				// The first reward of an item sets the row's ID and icon type, even when the item
				// grants several rewards.
				PelsanexRewardListChanger.SetReward( itemList[i].rewardList[0] );
				m_reward_data_list[j].id = PelsanexRewardListChanger.GetRewardId();

				m_reward_data_list[j].iconType = GetIconType( PelsanexRewardListChanger.GetRewardType() );


				//報酬獲得一覧テキスト
				rewardNum = itemList[i].rewardList.Count;
				m_reward_data_list[j].rewardTotleNum	= rewardNum;
				text = string.Empty; 
				
				m_reward_data_list[j].rewardName		= new string[rewardNum];
				m_reward_data_list[j].rewardNum 		= new int[rewardNum];

				// The visual ID equals the reward ID, except for eItem_end rewards, which use ID −
				// 1; for example ID 12 gives visual 11.
				m_reward_data_list[j].visual = m_reward_data_list[j].id;

				if(PelsanexRewardListChanger.GetRewardType() == PelsanexRewardListChangerRewardType.e03_avatarCard ){
					m_reward_data_list[j].avatar = true;
				}else if(PelsanexRewardListChanger.GetRewardType() == PelsanexRewardListChangerRewardType.eItem_end ){
					//payloadID gear.ゼニットアイコン（小）avatar.NY女子アイコン（小）item_end.+3
					m_reward_data_list[j].visual = m_reward_data_list[j].visual - 1;
				}
				
				for(k = 0; k < rewardNum; k++){
					PelsanexRewardListChanger.SetReward( itemList[i].rewardList[k] );
					
					m_reward_data_list[j].rewardName[k] = PelsanexRewardListChanger.GetRewardName();
					m_reward_data_list[j].rewardNum[k] = PelsanexRewardListChanger.GetRewardNum(); 
					// Adds one "name×count" line per reward; for example two rewards build
					// "A×1\nB×3\n".
					text = m_reward_data_list[j].rewardName[k] + "×" + m_reward_data_list[j].rewardNum[k] + "\n";
					m_reward_data_list[j].totleText += text;
				}
				// The row index advances before the display check, so hidden items still appear as
				// rows but get no card.
				j++;

				//表示許可済み景品
				if(itemList[i].display == false){
					continue;
				}
			
				// Points the reward changer at reward 0 again, because the loop above left it on
				// the item's last reward.
				PelsanexRewardListChanger.SetReward( itemList[i].rewardList[0] );
				m_hotReward_card_id_list[idx].id = PelsanexRewardListChanger.GetRewardId();
				m_hotReward_card_id_list[idx].visual = m_hotReward_card_id_list[idx].id;
				
				if(PelsanexRewardListChanger.GetRewardType() == PelsanexRewardListChangerRewardType.e03_avatarCard){
					m_hotReward_card_id_list[idx].avatar = true;
					int color_no;
					color_no = PelsanexRewardListChanger.GetRewardCardMemberNo();
					// Member numbers 0–5 are kept as the dialog color; any other value becomes −1,
					// which AvatarDialogOpen shows as gray.
					if(color_no >= 0 && color_no < 6){
						
					}else{
						color_no = -1;
					}
					m_hotReward_card_id_list[idx].color = color_no;
						
					qualanex.entity.AvatarParts ap;
					ap = PelsanexRewardListChanger.GetavatarCard();
					
					m_hotReward_card_id_list[idx].no = ap.orderNo;
					
					m_hotReward_card_id_list[idx].name = ap.name;
					
					m_hotReward_card_id_list[idx].skillName = ap.avatarPartsSkillName;
					
					m_hotReward_card_id_list[idx].skillText = TortezaMenuData.GetAvatarPartsSkillSummary( m_hotReward_card_id_list[idx].id, 1 );
					
					int level = 0;
					// The level count is the length of the skill effect level list; it stays 0
					// when that list is null or empty, and then no level text is built.
					if(ap.avatarPartsSkillEffect.avatarPartsSkillEffectLvList != null &&
					   ap.avatarPartsSkillEffect.avatarPartsSkillEffectLvList.Count > 0){
						level = ap.avatarPartsSkillEffect.avatarPartsSkillEffectLvList.Count;
					}
					
					if(level > 0){
						// Builds level text as "lv" + "1" + "/" + max level inside a size-15 rich
						// text tag; for example 3 levels give max "3".
						m_hotReward_card_id_list[idx].levelText = talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.lv_harf_space) + 1.ToString() + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + "<size=15>" + level + "</size>";
					}
				}else if(PelsanexRewardListChanger.GetRewardType() == PelsanexRewardListChangerRewardType.eItem_end ){
					//payloadID
					m_hotReward_card_id_list[idx].visual = m_hotReward_card_id_list[idx].visual - 1;
				} else if(PelsanexRewardListChanger.GetRewardType() == PelsanexRewardListChangerRewardType.e02_Syougou){
					
					m_hotReward_card_id_list[idx].syogo = true;
				}

				idx++;
			}
		}
		return false;
	}

	///-----------------------------------------------------
	/*!
	 * 	@brief		初期ボタン形成
	 *  @return 	なし
	 */
	///-----------------------------------------------------
	private void InitBtnDataSet()
	{
		//イベントタイプに応じてダイアログの内容を変える＆なんらかの形でボタン切替えフラグを変化
		eModeBtnTex btn_tex	= eModeBtnTex.eNon;
		
		// Only trial 2 and battle 2 get the total-point button, and bingo gets the bingo button.
		// Every other type, including unknown ones, gets none.
		switch(m_eventType){
		case	C_EVENTID_TRIAL01:	//1
			btn_tex = eModeBtnTex.eNon;
			break;
		case	C_EVENTID_TRIAL02:	//2
			btn_tex = eModeBtnTex.eTotalPoint;
			break;
		case	C_EVENTID_BINGO:	//10001
			//ビンゴ
			btn_tex = eModeBtnTex.eBingo;
			break;
		case	C_EVENTID_BATTLE01:	//20001
			//ボーナスステージランキング？
			btn_tex = eModeBtnTex.eNon;
			break;
		case	C_EVENTID_BATTLE02:	//20002
			btn_tex = eModeBtnTex.eTotalPoint;
			break;
		case	C_EVENTID_SCROERANK://30001
		case	C_EVENTID_SCROERANK02:
		case	C_EVENTID_SCROERANK03:
			btn_tex = eModeBtnTex.eNon;
			break;
		case	C_EVENTID_DERASUGO:
			btn_tex = eModeBtnTex.eNon;
			break;
		default:
			btn_tex = eModeBtnTex.eNon;
			Debug.Log("Event Types Error");
			break;
		}
		
		m_btn_tex = btn_tex;
		
	}
	
	///-----------------------------------------------------
	/*!
	 * 	@brief		イベントボタン一斉稼動
	 *  @return 	なし
	 */
	///-----------------------------------------------------
	protected override void AllButtonOpen()
	{
		// With no button texture, the mode buttons are not opened at all.
		if(m_btn_tex != eModeBtnTex.eNon){
			m_btn_sp.SetSprite((int)m_btn_tex);
			
			base.AllButtonOpen();
		}
	}
	
	///-----------------------------------------------------
	/*!
	 * 	@brief		表示切替えボタン
	 *  @return 	なし
	 * 	@param[out]	no			選択ボタン番号
	 */
	///-----------------------------------------------------
	public override void ModeChangeButtonHit(int no)
	{
		//ボタンにより飛び先を変更
		if(m_btn_tex == eModeBtnTex.eTotalPoint){
			m_next_flow_no = 169;
			m_out_wait_flg = true;
		}else if(m_btn_tex == eModeBtnTex.eRanking){
			m_next_flow_no = 170;
			m_out_wait_flg = true;
		}else if(m_btn_tex == eModeBtnTex.eBingo){
			//ビンゴカードへ
			m_next_flow_no = 171;
			m_out_wait_flg = true;
		}
		
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
	}
	
	///-----------------------------------------------------
	/*!
	 * 	@brief		戻るボタン
	 *  @return 	なし
	 */
	///-----------------------------------------------------
	public override void TouchBackBtn()
	{
		// Flow 160 is used for event types not listed below.
		int number = 160;
		switch(m_eventType){
		case	C_EVENTID_TRIAL01:	//1
		case	C_EVENTID_TRIAL02:	//2
			number = 161;
			break;
		case	C_EVENTID_BINGO:	//10001
			//ビンゴ
			number = 162;
			break;
		case	C_EVENTID_BATTLE01:	//20001
		case	C_EVENTID_BATTLE02:	//20002
			//ボーナスステージランキング？
			number = 163;
			break;
		case	C_EVENTID_SCROERANK://30001
		case	C_EVENTID_SCROERANK02:
		case	C_EVENTID_SCROERANK03:
			number = 164;
			break;
		case	C_EVENTID_DERASUGO:
			number = 165;
			break;
		default:
			Debug.Log("Event Types Error");
			break;
		}

		m_next_flow_no = number;
	}

	///-----------------------------------------------------
	/*!
	 * 	@brief		ダイアログ表示中か
	 *  @return 	ダイアログ表示中ならtrue
	 */
	///-----------------------------------------------------
	private bool IsDialogMode()
	{
		bool ret = false;
		
		// True for all four dialog states; eInit and eStay count as list mode.
		if(m_mode_stat == eModeStat.eDialogOpen ||
		   m_mode_stat == eModeStat.eDialogStay ||
		   m_mode_stat == eModeStat.eDialogFixEnd || 
		   m_mode_stat == eModeStat.eDialogClose){
			ret = true;
		}
		return ret;
	}

	///-----------------------------------------------------
	/*!
	 * 	@brief		アバターダイアログの出現
	 * 	@param[in]	dataIdx		データのインデックスナンバー
	 *  @return 	なし
	 */
	///-----------------------------------------------------
	private void AvatarDialogOpen(int dataIdx)
	{
		//アバター用のダイアログを展開す
		//カラーチェンジ
		if(m_hotReward_card_id_list[dataIdx].color != -1){
			m_avatar_dialog.ColorChange(0, m_hotReward_card_id_list[dataIdx].color);
		}else{
			m_avatar_dialog.SetColor(new Color32(198,198,198,255), 0);
		}

		//テキスト入力
		string[]	text_table = new string[]{
			talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.no) + m_hotReward_card_id_list[dataIdx].no.ToString("D4"),
			m_hotReward_card_id_list[dataIdx].name,
			m_hotReward_card_id_list[dataIdx].skillName,
			m_hotReward_card_id_list[dataIdx].skillText,
			m_hotReward_card_id_list[dataIdx].levelText,
		};
		m_avatar_dialog.SetTextTable(text_table);
		
		//画像素材
		Sprite sp;
		// The dialog image comes from the avatar list by card ID, not by visual ID.
		sp = m_avatar_card_tex_list.GetIdToSprite(m_hotReward_card_id_list[dataIdx].id);
		
		m_avatar_dialog.SetSprite(sp, 0);
		
		//パーツ変更
		m_avatar_dialog.SetSprite(0, 0, 0);
		m_avatar_dialog.SetSprite(0, 1, 0);
		m_avatar_dialog.SetSprite(0, 2, 0);
		m_avatar_dialog.SetSprite(0, 3, 0);
		
		//オブジェクト開始
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
		m_avatar_dialog.Open();
		
	}
	///-----------------------------------------------------
	/*!
	 * 	@brief		カード詳細画面へ移動
	 * 	@param[in]	idx		カード番号
	 *  @return 	なし
	 */
	///-----------------------------------------------------
	private void CardDetilOpen(int idx)
	{
		//景品のカード
		//スクロール位置を記録
		TortezaMenuData.SetSelectParam(0, m_scroll_obj.GetScrollPoint());
		TortezaMenuData.SetSelectParam(1, m_aout_scroll_obj.GetScrollPoint());
		m_next_flow_no = 508;
		m_out_wait_flg = true;
		//詳細表示するカードの設定
		TortezaMenuData.SetDetailCardId( (m_hotReward_card_id_list[idx].id) );
		// The detail screen receives this card's ID and a previous mode of −1.
		TortezaMenuData.SetDetailPrevMode(-1);
		//サウンド再生
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
	}

	///-----------------------------------------------------
	/*!
	 * 	@brief		拡大閉じ開始
	 *  @return 	なし
	 */
	///-----------------------------------------------------
	private void WipeClosePlay()
	{
		// The wipe is moved back to its default position before it plays in.
		m_wipe_manager.SetPos(m_wipe_manager.GetDefPos());
		m_wipe_manager.SetWipeInEnable(true);
		m_wipe_manager.WipeInPlay();
	}
	
	///-----------------------------------------------------
	/*!
	 * 	@brief		背景テクスチャ取得開始
	 *  @return 	なし
	 */
	///-----------------------------------------------------
	private void LoadBgTexStart()
	{
		int event_id = 1;	//エラー対策でとりあえず１を突っ込んでおく
		// The flag stops a second load from being issued once the first one has started.
		if(m_tex_load_flg == false){
			event_id = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
			string file;
			// The event ID is zero-padded to four digits; for example ID 37 gives
			// "bg_event_0037.png".
			string event_id_str = event_id.ToString("D4");
			file = C_EVENT_BG_TEX + event_id_str + ".png";
			if(file != string.Empty){
				m_asset_loader.FileName = file;
				m_asset_loader.LocalLoadBundle(0);
				m_tex_load_flg = true;
			}else{
				Debug.Log("no name");
			}
		}
	}

	///-----------------------------------------------------
	/*!
	 * 	@brief		称号ダイアログの出現
	 * 	@param[in]	dataIdx		データのインデックスナンバー
	 *  @return 	なし
	 */
	///-----------------------------------------------------
	private void SyogoDialogOpen(int dataIdx)
	{
		Sprite sp;
		// The title sprite comes from the title list by card ID.
		sp = m_cog_tex_list.GetIdToSprite(m_hotReward_card_id_list[dataIdx].id);
		
		m_fade_syogo_sp.sprite = sp;
		
		m_fade_gui_inOut.Open();
		m_fade_gui.Open();
		// Setting the title dialog mode to eOpen is what Calc's title branch then advances through
		// SyogoDialogCalc until the dialog reports it has closed.
		m_syogo_dialog_mode = eSyogoDialogMode.eOpen;
		
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
	}
}
