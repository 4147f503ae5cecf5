/*
 * Runs a shop menu screen as one flow step, offering stamina recovery, card box expansion and
 * friend slot expansion. The in and out animations advance m_mode, and while in the calc mode a
 * small state machine over m_game_flow and m_dialog_mode takes over. A table hit or a press on
 * button 0 picks the next flow and sets m_out_wait_flg, while presses on buttons 1 to 3 open a
 * confirm dialog. A yes checks the current value against its maximum and the koban held against
 * the cost, then sends a shop request or opens a max or shortage dialog. Init must run first,
 * since it fills m_next_tbl, the button tables and the dialog setup.
 */
using UnityEngine;
using fenlavia;

public class TortezaFlowShopShopMenu : TortezaFlowBase
{
	// m_mode に入れる値 (TortezaFlowBase.MODE_xxx)。m_mode へそのまま代入するので int の定数
	private static class eMode
	{
		/// <summary>
		/// The modes run in_wait, normal, out_wait, out_end. InAnimeStartCalc sets in_wait and
		/// InAnimeWaitCalc moves to normal. The out pair mirrors this.
		/// </summary>
		public const int in_wait = MODE_IN_ANIME_WAIT;
		public const int normal = MODE_CALC;
		public const int out_wait = MODE_OUT_ANIME_WAIT;
		public const int out_end = MODE_OUT_ANIME_END;
	}

	//================================//
	/*       const                    */
	//================================//
	private const int C_BUTTON_NUM  = 4;

	//================================//
	/*     変数宣言                   */
	//================================//
	public CguiBase m_in_out;
	/// <summary>
	/// Only the first four entries are read in Init, and each must carry both a CguiBtnBase and a
	/// TortezaSpriteChangeList.
	/// </summary>
	public GameObject[] m_obj_tbl;
	/// <summary>
	/// One manager is shared by every dialog here. Because Init turns auto delete off, each wait
	/// step must call DestroyDialog after reading the touch result.
	/// </summary>
	public TortezaDialogManager m_dialog_manager;

	/// <summary>
	/// Init always builds these with four entries, and InAnimeStartCalc opens every button in this
	/// table.
	/// </summary>
	private CguiBtnBase[] m_btn_tbl;
	private TortezaSpriteChangeList[] m_sprite_list_tbl;

	/// <summary>
	/// Selects both the layout in DialogOpen and the text in DialogText. The confirm modes ask a
	/// question, the kaihuku and extension modes report a successful purchase, and the max and
	/// husoku modes report why nothing was bought.
	/// </summary>
	private enum eDialogMode
	{
		none = 0,
		stamina_confirm,
		stamina_kaihuku,
		stamina_max,
		stamina_husoku,
		box_confirm,
		box_extension,
		box_max,
		box_husoku,
		friend_confirm,
		friend_extension,
		friend_max,
		friend_husoku,
	};

	/// <summary>
	/// Sub-state used only inside the calc mode: menu waits for input, dialog_open builds the
	/// dialog for m_dialog_mode, dialog_wait polls it until it closes, and dialog_server_connect
	/// polls the shop response.
	/// </summary>
	enum eGameFlow
	{
		menu,
		dialog_server_connect,
		dialog_open,
		dialog_wait,
	};

	/// <summary>
	/// Set by TouchButton. HitCheck consumes a button 0 press in any game flow, but MenuCalc
	/// consumes presses on buttons 1 to 3 only in the menu flow, so those stay pending while a
	/// dialog is up.
	/// </summary>
	private bool		m_touch_flg;
	private eGameFlow	m_game_flow;
	private eDialogMode	m_dialog_mode;

	/// <summary>
	/// Flow numbers read from the data strings. Indices 0 to 5 map table hits in MenuCalc, and
	/// index 6 is the target both for button 0 and for a yes on a shortage dialog, so seven entries
	/// are needed.
	/// </summary>
	protected int[] m_next_tbl;
	/// <summary>
	/// Starts at -1, which matches no branch in MenuCalc or HitCheck until TouchButton stores a
	/// real number.
	/// </summary>
	private int m_touch_no = (-1);

	//================================//
	/*     プロシージャ               */
	//================================//
	public override void Init()
	{
		base.Init();

		int cnt,nn;

		// データ
		nn = int.Parse(m_data_str_tbl[2]);
		// Entry 2 holds the count and the flows follow from entry 3. With a count of 7, entries 3
		// to 9 fill m_next_tbl[0..6]. A count of 0 or less leaves m_next_tbl null.
		if(nn > 0){
			m_next_tbl = new int[nn];
			for(cnt = 0;cnt < nn;cnt++){
				m_next_tbl[cnt] = int.Parse(m_data_str_tbl[3+cnt]);
			}
		}

		m_btn_tbl = new CguiBtnBase[4];
		m_sprite_list_tbl = new TortezaSpriteChangeList[4];
		// Exactly four objects are wired whatever the length of m_obj_tbl. Each button's first
		// sprite list gets the sprite index equal to its own index, so button 2 shows sprite 2.
		for(cnt = 0;cnt < 4;cnt++){
			m_btn_tbl[cnt] = m_obj_tbl[cnt].GetComponent<CguiBtnBase>();
			m_sprite_list_tbl[cnt] = m_obj_tbl[cnt].GetComponent<TortezaSpriteChangeList>();
			m_sprite_list_tbl[cnt].m_sprite_change_list[0].SetSprite(cnt);		// 開始押されていない状態にする
		}

		// ダイアログ
		m_dialog_manager.SetCanvas(m_sub_canvas);
		// With auto delete off, a closed dialog stays alive, so GetTouchResult can still be read
		// after IsClose reports true.
		m_dialog_manager.SetAutoDeleteFlg(false);
		m_dialog_manager.SetAudioManager(m_audio_manager);
		m_dialog_manager.SetAudioClipTbl(m_audio_clip_tbl);

		// 初期化
		m_game_flow = eGameFlow.menu;
		m_dialog_mode = eDialogMode.none;
	}

	//-----------------------------------------//
	// Inアニメ開始処理
	//-----------------------------------------//
	protected override void InAnimeStartCalc()
	{
		// Opens the panel and every button together, but only the panel's animation is waited on
		// afterwards.
		m_in_out.Open();

		for(int cnt = 0;cnt < m_btn_tbl.Length;cnt++){
			m_btn_tbl[cnt].Open();
		}

		m_mode = eMode.in_wait;
	}

	//-----------------------------------------//
	// Inアニメ待ち処理
	//-----------------------------------------//
	protected override void InAnimeWaitCalc()
	{
		// Only the panel's open playback gates the switch to the normal calc mode.
		if(m_in_out.IsOpenPlaying() == false){
			m_mode = eMode.normal;
		}
	}

	//-----------------------------------------//
	// Outアニメ開始処理
	//-----------------------------------------//
	protected override void OutAnimeStartCalc()
	{
		// Starts the close animation and sets out_wait before calling TitleClose, so
		// OutAnimeWaitCalc polls the close from the next step on.
		m_in_out.Close();

		m_mode = eMode.out_wait;

		//	出るとき		
		TitleClose(); 
	}

	//-----------------------------------------//
	// Outアニメ待ち処理
	//-----------------------------------------//
	protected override void OutAnimeWaitCalc()
	{
		// The mode reaches out_end once the panel's close animation has stopped playing.
		if(m_in_out.IsClosePlaying() == false){
			m_mode = eMode.out_end;
		}
	}

	//-----------------------------------------//
	// 計算
	//-----------------------------------------//
	protected override void Calc()
	{
		// Only the menu flow uses HitCheck's result. The other flows call it and discard the
		// result, so a button 0 press made during a dialog is consumed and dropped.
		switch (m_game_flow)
		{
			case eGameFlow.menu:			// メニュー
				MenuCalc();
				break;
			case eGameFlow.dialog_server_connect:			// サーバー接続
				HitCheck();
				SeverConnect();
				break;
			case eGameFlow.dialog_open:		// ダイアログオープン
				HitCheck();
				DialogOpen();
				break;
			case eGameFlow.dialog_wait:		// ダイアログウエイト
				HitCheck();
				DialogWait();
				break;
			default:
				break;
		}
	}

	//-----------------------------------------//
	// メニュー
	//-----------------------------------------//
	private void MenuCalc()
	{
		int no;
		bool next_set_flg = false;

		// 当たり判定があるか
		no = HitCheck();

		// A non-negative hit leaves the screen. Values 0 to 5 index m_next_tbl, 9999 forces a
		// return, and any other value is used directly as a flow number. For example, if button 0
		// makes HitCheck return 20, then m_next_flow_no becomes 20.
		if(no >= 0){
			if(no >= 0 && no < 6){				// 戻る
				// A table entry equal to this flow's own number sets nothing, so that hit leaves
				// the screen as it is.
				if(m_next_tbl[no] != m_this_flow_no){
					m_next_flow_no = m_next_tbl[no];
					next_set_flg = true;
				}
			}else if(no == 9999){	// 臨時料金強制戻る
				// With LiveToBoxExtend false the previous flow is restored, otherwise flow 11 is
				// used. Either way the event flags below are kept, because no is 9999.
				if(TortezaMenuData.LiveToBoxExtend == false){
					m_next_flow_no = m_prev_flow_no;	// 前画面
				}else{
					m_next_flow_no = 11;	// 前画面
				}
				next_set_flg = true;
			}else{
				m_next_flow_no = no;
				next_set_flg = true;
			}
			if(next_set_flg){
				// イベント臨時支払いをここで解除
				if(m_next_flow_no < 100  &&  no != 9999){
					TortezaMenuData.LiveToBoxExtend = false;
					TortezaMenuData.EventChallengeLiveFlg = false;
					TortezaMenuData.EventBingoLiveFlg = false;
					TortezaMenuData.EventScoreRankingLiveFlg = false;
				}
				m_out_wait_flg = true;
			}
		// ボタンを押した
		}else if(m_touch_flg){
			// Buttons 1, 2 and 3 open the stamina, box and friend confirm dialogs. Any other
			// stored number only clears the flag.
			m_touch_flg = false;

			if(m_touch_no==1){
				m_game_flow = eGameFlow.dialog_open;
				m_dialog_mode = eDialogMode.stamina_confirm;
			}else if(m_touch_no==2){
				m_game_flow = eGameFlow.dialog_open;
				m_dialog_mode = eDialogMode.box_confirm;
			}else if(m_touch_no==3){
				m_game_flow = eGameFlow.dialog_open;
				m_dialog_mode = eDialogMode.friend_confirm;
			}
		}
	}

	//-----------------------------------------//
	// ダイアログ待ち(スタミナ補充時)
	//-----------------------------------------//
	private void StaminaDialogHusokuWaitCalc()
	{
		// Handles a close the same way as the shortage branch of DialogWait. A result of 0 leaves
		// for m_next_tbl[6], any other result returns to the menu, and the dialog is destroyed
		// once its result is read.
		if(m_dialog_manager.IsClose()){
			int res = m_dialog_manager.GetTouchResult();

			if(res == 0){		// はい
				m_next_flow_no = m_next_tbl[6];
				m_out_wait_flg = true;			// 終了待ち
			}else{				// いいえ
				m_game_flow = eGameFlow.menu;
			}

			m_dialog_manager.DestroyDialog();
		}
	}

	//-----------------------------------------//
	// ダイアログオープン
	//-----------------------------------------//
	private void DialogOpen()
	{
		string str = string.Empty;
		bool open = false;

		// Confirm and shortage modes get two buttons, and the result and max modes get one. Only
		// box_confirm and friend_confirm use dialog type 1. The texture and title numbers are
		// passed straight to the dialog manager.
		switch(m_dialog_mode){
			case eDialogMode.stamina_confirm:
				m_dialog_manager.SetDialogType(0);
				m_dialog_manager.SetButtonType(2);
				m_dialog_manager.SetButtonTex(0,1);		// はい
				m_dialog_manager.SetButtonTex(1,6);		// いいえ
				m_dialog_manager.SetTitle(0);			// 通常ダイアログ
				str = DialogText(eDialogMode.stamina_confirm);
				open = true;
				break;
			case eDialogMode.stamina_kaihuku:	// スタミナ回復
				m_dialog_manager.SetDialogType(0);
				m_dialog_manager.SetButtonType(1);
				m_dialog_manager.SetButtonTex(0,0);
				m_dialog_manager.SetTitle(0);			// 通常ダイアログ
				str = DialogText(eDialogMode.stamina_kaihuku);
				open = true;
				break;
			case eDialogMode.stamina_max:		// スタミナMAX
				// ダイアログテキストの出力
				m_dialog_manager.SetDialogType(0);
				m_dialog_manager.SetButtonType(1);
				m_dialog_manager.SetButtonTex(0,0);
				m_dialog_manager.SetTitle(0);			// 通常ダイアログ
				str = DialogText(eDialogMode.stamina_max);
				open = true;
				break;
			case eDialogMode.stamina_husoku:	// コバン不足
				m_dialog_manager.SetDialogType(0);
				m_dialog_manager.SetButtonType(2);
				m_dialog_manager.SetButtonTex(0,8);		// 補充
				m_dialog_manager.SetButtonTex(1,6);		// いいえ
				m_dialog_manager.SetTitle(0);			// 通常ダイアログ
				str = DialogText(eDialogMode.stamina_husoku);
				open = true;
				break;
			case eDialogMode.box_confirm:		// ボックス拡張
				m_dialog_manager.SetDialogType(1);
				m_dialog_manager.SetButtonType(2);
				m_dialog_manager.SetButtonTex(0,1);		// はい
				m_dialog_manager.SetButtonTex(1,6);		// いいえ
				m_dialog_manager.SetTitle(0);			// 通常ダイアログ
				str = DialogText(eDialogMode.box_confirm);
				open = true;
				break;
			case eDialogMode.box_extension:	// カード容量拡張
				m_dialog_manager.SetDialogType(0);
				m_dialog_manager.SetButtonType(1);
				m_dialog_manager.SetButtonTex(0,0);
				m_dialog_manager.SetTitle(0);			// 通常ダイアログ
				str = DialogText(eDialogMode.box_extension);
				open = true;
				break;
			case eDialogMode.box_max:		// カード容量MAX
				// ダイアログテキストの出力
				m_dialog_manager.SetDialogType(0);
				m_dialog_manager.SetButtonType(1);
				m_dialog_manager.SetButtonTex(0,0);
				m_dialog_manager.SetTitle(0);			// 通常ダイアログ
				str = DialogText(eDialogMode.box_max);
				open = true;
				break;
			case eDialogMode.box_husoku:	// コバン不足
				m_dialog_manager.SetDialogType(0);
				m_dialog_manager.SetButtonType(2);
				m_dialog_manager.SetButtonTex(0,8);		// 補充
				m_dialog_manager.SetButtonTex(1,6);		// いいえ
				m_dialog_manager.SetTitle(0);			// 通常ダイアログ
				str = DialogText(eDialogMode.box_husoku);
				open = true;
				break;
			case eDialogMode.friend_confirm:	// フレンド拡張
				m_dialog_manager.SetDialogType(1);
				m_dialog_manager.SetButtonType(2);
				m_dialog_manager.SetButtonTex(0,1);		// はい
				m_dialog_manager.SetButtonTex(1,6);		// いいえ
				m_dialog_manager.SetTitle(0);			// 通常ダイアログ
				str = DialogText(eDialogMode.friend_confirm);
				open = true;
				break;
			case eDialogMode.friend_extension:	// フレンド拡張
				m_dialog_manager.SetDialogType(0);
				m_dialog_manager.SetButtonType(1);
				m_dialog_manager.SetButtonTex(0,0);
				m_dialog_manager.SetTitle(0);			// 通常ダイアログ
				str = DialogText(eDialogMode.friend_extension);
				open = true;
				break;
			case eDialogMode.friend_max:		// フレンドMAX
				// ダイアログテキストの出力
				m_dialog_manager.SetDialogType(0);
				m_dialog_manager.SetButtonType(1);
				m_dialog_manager.SetButtonTex(0,0);
				m_dialog_manager.SetTitle(0);			// 通常ダイアログ
				str = DialogText(eDialogMode.friend_max);
				open = true;
				break;
			case eDialogMode.friend_husoku:	// コバン不足
				m_dialog_manager.SetDialogType(0);
				m_dialog_manager.SetButtonType(2);
				m_dialog_manager.SetButtonTex(0,8);		// 補充
				m_dialog_manager.SetButtonTex(1,6);		// いいえ
				m_dialog_manager.SetTitle(0);			// 通常ダイアログ
				str = DialogText(eDialogMode.friend_husoku);
				open = true;
				break;
			default:
				break;
		}

		// Layout is set before the text, and the text before Open, so the dialog opens already
		// filled.
		if(open){
			m_dialog_manager.SetTextCanvasParentFalse(true);
			m_dialog_manager.SetText(str);
			m_dialog_manager.Open();
		}

		// The flow moves on after a single call, so each dialog is built only once per opening.
		m_game_flow = eGameFlow.dialog_wait;
	}

	//-----------------------------------------//
	// ダイアログウエイト
	//-----------------------------------------//
	private void DialogWait()
	{
		int res,maxnum,value;
		switch(m_dialog_mode){
			case eDialogMode.stamina_confirm:	// スタミナ回復
				if(m_dialog_manager.IsClose()){
					res = m_dialog_manager.GetTouchResult();
					// For example, with stamina at 30 of 50 and koban at or above UseGoldCp, the
					// request is sent and the flow waits in dialog_server_connect with mode
					// stamina_kaihuku. At 50 of 50 the max dialog opens and koban is never
					// checked.
					if(res == 0){	// 回復する
						// 現在のスタミナ
						value = TortezaMenuData.GetStaminaNow();
						maxnum = TortezaMenuData.GetStaminaMax();
						// コバン所持数が足りているか
						if(maxnum > value){
							if(TortezaMenuData.GetKoban() >= TortezaMenuData.UseGoldCp){
								// 通信開始
								m_connect.ShopResponse(TortezaConnectManager.eShopResposeMode.stamina);
								m_game_flow = eGameFlow.dialog_server_connect;
								m_dialog_mode = eDialogMode.stamina_kaihuku;
							}else{
								m_game_flow = eGameFlow.dialog_open;
								m_dialog_mode = eDialogMode.stamina_husoku;
							}
						}else{
							m_game_flow = eGameFlow.dialog_open;
							m_dialog_mode = eDialogMode.stamina_max;
						}
					}else{			// メニューに戻る
						m_game_flow = eGameFlow.menu;
					}
					// Destroyed in every branch, but only after GetTouchResult, since the result
					// comes from this dialog.
					m_dialog_manager.DestroyDialog();
				}
				break;
			case eDialogMode.stamina_kaihuku:	// スタミナ回復
			case eDialogMode.stamina_max:		// スタミナMAX
			case eDialogMode.box_extension:	// カード容量拡張
			case eDialogMode.box_max:		// カード容量MAX
			case eDialogMode.friend_extension:	// フレンド拡張
			case eDialogMode.friend_max:		// フレンドMAX
				// These report dialogs have a single button, so any close returns to the menu
				// without reading a result.
				if(m_dialog_manager.IsClose()){
					// メニューに戻る
					m_game_flow = eGameFlow.menu;
					m_dialog_manager.DestroyDialog();
				}
				break;
			case eDialogMode.stamina_husoku:	// コバン不足
			case eDialogMode.box_husoku:		// コバン不足
			case eDialogMode.friend_husoku:	// コバン不足
				if(m_dialog_manager.IsClose()){
					res = m_dialog_manager.GetTouchResult();

					if(res == 0){		// はい
						// A yes on a shortage dialog leaves the shop for the same flow that button
						// 0 uses.
						m_next_flow_no = m_next_tbl[6];
						m_out_wait_flg = true;			// 終了待ち
					}else{				// いいえ
						m_game_flow = eGameFlow.menu;
					}

					m_dialog_manager.DestroyDialog();
				}
				break;
			case eDialogMode.box_confirm:	// ボックス拡張
				if(m_dialog_manager.IsClose()){
					res = m_dialog_manager.GetTouchResult();
					if(res == 0){	// 拡張する
						// 現在のカード最大数
						value = TortezaMenuData.GetCardMax();
						// 拡張できるカード枚数
						maxnum = TortezaMenuData.GetLimitMaxCardSize();
						// コバン所持数が足りているか
						if(maxnum > value){
							// The card capacity must be strictly below its limit to buy. An equal
							// value leads to box_max, and only below it is the koban cost
							// compared.
							if(TortezaMenuData.GetKoban() >= TortezaMenuData.UseGoldCardExtend){
								// 通信開始
								m_connect.ShopResponse(TortezaConnectManager.eShopResposeMode.card);
								m_game_flow = eGameFlow.dialog_server_connect;
								m_dialog_mode = eDialogMode.box_extension;
							}else{
								m_game_flow = eGameFlow.dialog_open;
								m_dialog_mode = eDialogMode.box_husoku;
							}
						}else{
							m_game_flow = eGameFlow.dialog_open;
							m_dialog_mode = eDialogMode.box_max;
						}
					}else{			// メニューに戻る
						m_game_flow = eGameFlow.menu;
					}
					m_dialog_manager.DestroyDialog();
				}
				break;
			case eDialogMode.friend_confirm:	// フレンド拡張
				if(m_dialog_manager.IsClose()){
					res = m_dialog_manager.GetTouchResult();
					if(res == 0){	// 拡張する
						// 現在のフレンド追加数
						value = TortezaMenuData.GetFriendAddSize();
						// 拡張できる限界値
						maxnum = TortezaMenuData.GetFriendAddMaxSize();
						// コバン所持数が足りているか
						if(maxnum > value){
							// Same order as the box case: the limit test first, then the koban
							// test against UseGoldFriendExtend, then the request.
							if(TortezaMenuData.GetKoban() >= TortezaMenuData.UseGoldFriendExtend){
								// 通信開始
								m_connect.ShopResponse(TortezaConnectManager.eShopResposeMode.friend);
								m_game_flow = eGameFlow.dialog_server_connect;
								m_dialog_mode = eDialogMode.friend_extension;
							}else{
								m_game_flow = eGameFlow.dialog_open;
								m_dialog_mode = eDialogMode.friend_husoku;
							}
						}else{
							m_game_flow = eGameFlow.dialog_open;
							m_dialog_mode = eDialogMode.friend_max;
						}
					}else{			// メニューに戻る
						m_game_flow = eGameFlow.menu;
					}
					m_dialog_manager.DestroyDialog();
				}
				break;
			default:
				break;
		}
	}

	//-----------------------------------------//
	// サーバー接続
	//-----------------------------------------//
	private void SeverConnect()
	{
		// A result of 1 opens the success dialog for the mode DialogWait set. A result of 0 logs
		// and returns to the menu without a dialog. Any other value keeps the flow here, so the
		// next Calc polls again.
		switch(m_dialog_mode){
			case eDialogMode.stamina_kaihuku:	// スタミナ回復
			case eDialogMode.box_extension:	// カード容量拡張
			case eDialogMode.friend_extension:	// フレンド拡張
				// レスポンスを受けた
				if(m_connect.GetResponseResult() == 1){
					// 成功したので購入結果ダイアログ
					m_game_flow = eGameFlow.dialog_open;
				}else if(m_connect.GetResponseResult() == 0){
					Debug.Log("response error!!!!");
					// 失敗ならダイアログを出さず、メニューに戻る
					m_game_flow = eGameFlow.menu;
				}
				break;
			default:
				// Modes that sent no request go straight to opening their dialog.
				m_game_flow = eGameFlow.dialog_open;
				break;
		}
	}

	//-----------------------------------------//
	// ダイアログテキストの取得
	//-----------------------------------------//
	private string DialogText(eDialogMode flow)
	{
		string retstr = string.Empty;
		string wkstr;

		// The text is built by joining table texts and numbers. A mode without a case, such as
		// none, gives an empty string.
		switch(flow){
			case eDialogMode.stamina_confirm:
				// [商品名]を
				retstr = TortezaTextTable.GetText(fenlavia.eTextTbl.shop_dialog_1);
				// [ｺﾞｰﾙﾄﾞ数]ゴールドで
				retstr += TortezaMenuData.UseGoldCp.ToString();
				retstr += TortezaTextTable.GetText(fenlavia.eTextTbl.shop_dialog_2);
				// スタミナを回復しますか？
				retstr += TortezaTextTable.GetText(fenlavia.eTextTbl.shop_dialog_stamina_3);
				break;
			case eDialogMode.stamina_kaihuku:
				// スタミナを回復しました。
				retstr = TortezaTextTable.GetText(fenlavia.eTextTbl.shop_st_2);
				break;
			case eDialogMode.stamina_max:
				// スタミナがMAXのため、
				// 回復できません。
				retstr = TortezaTextTable.GetText(fenlavia.eTextTbl.shop_st_3);
				break;
			case eDialogMode.stamina_husoku:
			case eDialogMode.box_husoku:
			case eDialogMode.friend_husoku:
				// コバンが足りません。
				retstr = TortezaTextTable.GetText(fenlavia.eTextTbl.koban_husoku);
				break;
			case eDialogMode.box_confirm:
				// The box confirm text ends with the current card maximum, read before any
				// purchase is made.
				int maxbox = TortezaMenuData.GetCardMax();
				// [商品名]を
				retstr = TortezaTextTable.GetText(fenlavia.eTextTbl.shop_dialog_1);
				// [ｺﾞｰﾙﾄﾞ数]ゴールドで
				retstr += TortezaMenuData.UseGoldCardExtend.ToString();
				retstr += TortezaTextTable.GetText(fenlavia.eTextTbl.shop_dialog_2);
				// [拡張領域]枚追加
				retstr += TortezaTextTable.GetText(fenlavia.eTextTbl.shop_dialog_card_3);
				retstr += TortezaMenuData.UseGoldCardExtendValue.ToString();
				retstr += TortezaTextTable.GetText(fenlavia.eTextTbl.tanni_mai);
				retstr += TortezaTextTable.GetText(fenlavia.eTextTbl.shop_dialog_4);
				// 現在の[移籍者]は[現存移籍者数]です
				retstr += TortezaTextTable.GetText(fenlavia.eTextTbl.shop_dialog_card_5) + maxbox.ToString();
				break;
			case eDialogMode.box_extension:
				wkstr = TortezaMenuData.GetCardMax().ToString();
				// 横持ち最大値は[現在の最大値]移籍者です
				retstr = TortezaTextTable.GetText(fenlavia.eTextTbl.shop_box_2_1_ext);
				retstr += wkstr;
				retstr += TortezaTextTable.GetText(fenlavia.eTextTbl.shop_box_2_2_ext);
				break;
			case eDialogMode.box_max:
				// 横持ち最大値を超えたため増やせません。
				retstr = TortezaTextTable.GetText(fenlavia.eTextTbl.shop_box_3_max);
				break;
			case eDialogMode.friend_confirm:
				int maxfri = TortezaMenuData.GetMaxFriendSize();
				// [商品名]を
				retstr = TortezaTextTable.GetText(fenlavia.eTextTbl.shop_dialog_1);
				// [ｺﾞｰﾙﾄﾞ数]ゴールドで
				retstr += TortezaMenuData.UseGoldFriendExtend.ToString();
				retstr += TortezaTextTable.GetText(fenlavia.eTextTbl.shop_dialog_2);
				// [拡張領域]人追加
				retstr += TortezaTextTable.GetText(fenlavia.eTextTbl.shop_dialog_friend_3);
				retstr += TortezaMenuData.UseGoldFriendExtendValue.ToString();
				retstr += TortezaTextTable.GetText(fenlavia.eTextTbl.tanni_nin);
				retstr += TortezaTextTable.GetText(fenlavia.eTextTbl.shop_dialog_4);
				// 現在の[フレンド]は[現存移籍者数]です
				retstr += TortezaTextTable.GetText(fenlavia.eTextTbl.shop_dialog_friend_5) + maxfri.ToString();
				break;
			case eDialogMode.friend_extension:
				wkstr = TortezaMenuData.GetMaxFriendSize().ToString();
				// 横持ち最大値は[現在の最大値]フレンドです
				retstr = TortezaTextTable.GetText(fenlavia.eTextTbl.shop_fri_2_1_ext);
				retstr += wkstr;
				// The friend result reuses the box result's second text piece after the current
				// friend maximum.
				retstr += TortezaTextTable.GetText(fenlavia.eTextTbl.shop_box_2_2_ext);
				break;
			case eDialogMode.friend_max:
				// フレンド最大値を超えたため増やせません。
				retstr = TortezaTextTable.GetText(fenlavia.eTextTbl.shop_fri_3_max);
				break;
			default:
				break;
		}
		return retstr;
	}

	//-----------------------------------------//
	// 当たり判定
	//-----------------------------------------//
	private int HitCheck()
	{
		int no = (-1);

		for(int cnt = 0;cnt < 7;cnt++){
			int hit_no = m_main_btn_scr[cnt].GetHitNo();
			if(hit_no >= 0){
				no = hit_no;
				break;
			}
		}

		// This menu touch result is what the method returns, unless a button 0 press replaces it
		// below.
		no = m_main_menu.GetTouchResult();

		// A pending button 0 press turns into m_next_tbl[6] and is consumed here. Presses on other
		// buttons stay set for MenuCalc.
		if(m_touch_flg  &&  m_touch_no == 0){
			no = m_next_tbl[6 + m_touch_no];
			m_touch_flg = false;
		}

		return(no);
	}

	/// <summary>
	/// Records a press for the next Calc and plays the short OK sound for button 0, the long one
	/// for any other button.
	/// </summary>
	private void TouchButton(int no)
	{
		m_touch_flg = true;
		m_touch_no = no;

		if(no == 0){
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
		}else{
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_l),false);
		}
	}
}
