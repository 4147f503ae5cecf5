/*
 * Runs the screen where the player buys in-game currency through platform in-app billing, stepped
 * once per frame by the base class mode machine. Calc handles the tutorial dialog, any outstanding
 * purchase and footer navigation first, then dispatches on m_game_mode. A category button press
 * requests the shop list. The sorted list initializes the billing plugin, the product list panel
 * swaps in, and a row tap starts a store purchase. Store callbacks send the receipt to the game
 * server (RequestBuy), and the server's reply triggers a finish or consume request whose reply
 * completes the store transaction. Progress of that two-step exchange is mirrored into
 * TortezaMenuData so NotFinishSet can resume it on a later attempt.
 */
using UnityEngine;
using qualanex.entity;
using qualanex.response;
using fenlavia;
using System.Collections.Generic;

public class TortezaFlowShopKobanPurchase : TortezaFlowBase {
	/// <summary>
	/// Seconds IAPWait allows for billing initialization while m_req_init_flg is set, measured by
	/// m_req_timeout_timer, which accumulates Time.deltaTime.
	/// </summary>
	private const float C_TIMEOUT_TIME = 20.0f;
	/// <summary>
	/// Seconds Calc allows while m_buy_product_flg is set and no retry dialog is pending. Each
	/// callback resets m_req_timeout_timer to 0, so the limit applies to each step rather than to
	/// the whole purchase.
	/// </summary>
	private const float C_BUY_TIMEOUT_TIME = 20.0f;
	/// <summary>
	/// Entry count read from m_btn_obj_tbl in Init; it matches the four eObjTbl values, of which
	/// the last is the back button.
	/// </summary>
	private const int C_BUTTON_NUM = 4;
	/// <summary>
	/// Sprite index for the back button's first sprite slot. InAnimeStartCalc also uses it as the
	/// last text index it enables, so m_text_tbl needs at least 7 entries.
	/// </summary>
	private const int C_BACK_FONT_NO = 6;

	/// <summary>
	/// Panel of the category screen. OutAnimeStartCalc closes it only in data_check; in any other
	/// mode it closes m_in_out2, the product list panel opened by DataCheckOutWaitMode.
	/// </summary>
	public CguiBase m_in_out;
	public CguiBase m_in_out2;
	public GameObject[] m_btn_obj_tbl;
	public TortezaTextBase[] m_text_tbl;
	public GameObject m_info_btn_pre;
	/// <summary>
	/// Init parents one instantiated row under each of the first eight anchors, so this array needs
	/// at least 8 entries.
	/// </summary>
	public GameObject[] m_info_parent_tbl;
	public GameObject m_scroll_bar;
	public GameObject m_scroll_base;
	public TortezaScroll m_scroll_obj;
	public TortezaDialogManager m_dialog_manager;
	/// <summary>
	/// Input blocker, active while billing init or a purchase step is outstanding and switched off
	/// by Calc otherwise.
	/// </summary>
	public GameObject m_touch_stopper;

	private CguiBtnBase[] m_btn_base_tbl;
	private TortezaSpriteChangeList[] m_sprite_list_tbl;
	/// <summary>
	/// Eight pooled product rows reused while scrolling; InfoButtonCalc rewrites their contents
	/// from the scroll offset.
	/// </summary>
	private GameObject[] m_info_btn_tbl;
	private TortezaKobanInfoBtn[] m_info_btn_scr_tbl;
	/// <summary>
	/// Step of the shop sub-state machine (eGameMode). Init never assigns it, so it starts at 0,
	/// which is data_check.
	/// </summary>
	private int m_game_mode;
	/// <summary>
	/// Category button recorded by TouchButton, -1 until one is pressed.
	/// </summary>
	private int m_touch_btn_no;
	private bool m_touch_btn_flg;
	private ShopResponse m_shop_response;
	private string PREFS_USER_ID = "USER_ID";
	private string PREFS_PASSWORD = "PASSWORD";
	private LorvariaIOSPurchaseClient m_ios_purchase_client;
	private LorvariaAndroidPurchaseClient m_android_purchase_client;
	/// <summary>
	/// Transactions reported by the store through inventory query, restore or success; OnFinishDone
	/// removes each one once it is finished.
	/// </summary>
	private List<BelvevexTransaction> m_listTransaction = new List<BelvevexTransaction>();
	private long m_purchase_history_id;
	/// <summary>
	/// Set when the list request is sent so repeated presses do not send it again; ResponseWait
	/// clears it once any result arrives.
	/// </summary>
	private bool m_response_flg;
	/// <summary>
	/// True while a dialog is open; Calc then waits for IsClose instead of running the mode
	/// handler.
	/// </summary>
	private bool m_dialog_flg;
	/// <summary>
	/// True while a purchase step is outstanding; Calc then blocks input, runs the buy timeout, or
	/// handles the retry dialog.
	/// </summary>
	private bool m_buy_product_flg;
	/// <summary>
	/// Cleared by the billing callbacks; IAPWait applies its timeout only while this is true.
	/// </summary>
	private bool m_req_init_flg;
	private float m_req_timeout_timer;
	/// <summary>
	/// Spending cap chosen by TouchButton; 0 disables the check in KobanBtnCheck.
	/// </summary>
	private int m_kakin_limit;
	private BelvevexTransaction m_pending_transaction;
	/// <summary>
	/// True from store success until the server finish step completes; copied to
	/// TortezaMenuData.NotFinishFlg.
	/// </summary>
	private bool m_not_finish_flg;
	/// <summary>
	/// 1 means the receipt still has to reach the server through RequestBuy; 2 means the finish or
	/// consume request is the step left.
	/// </summary>
	private int m_finish_req_flow;
	private string m_transaction_receipt;
	private bool m_success_dialog_flg;
	private bool m_retry_wait_flg;
	/// <summary>
	/// Product chosen in KobanBtnCheck, read there for the cap check and the BuyProduct call.
	/// </summary>
	private Purchase m_pur_data;
	private bool m_tutorial_flg;
	/// <summary>
	/// Destination flow numbers for footer buttons, indexed by the value HitCheck returns.
	/// </summary>
	protected int[] m_next_tbl;

	public override void Init(){
		base.Init();
		int i;
		int iMax;
		// m_data_str_tbl[2] holds how many destinations follow, starting at index 3. A count of 6
		// reads indices 3 to 8; a count of 0 leaves m_next_tbl null.
		iMax = int.Parse(m_data_str_tbl[2]);
		if (iMax > 0){
			m_next_tbl = new int[iMax];
			for(i=0 ; i<iMax ; i++){
				int offset = 3+i;
				m_next_tbl[i] = int.Parse(m_data_str_tbl[offset]);
			}
		}
		
		m_btn_base_tbl = new CguiBtnBase[C_BUTTON_NUM];
		m_sprite_list_tbl = new TortezaSpriteChangeList[C_BUTTON_NUM];
		for(i=0 ; i<C_BUTTON_NUM ; i++){
			m_btn_base_tbl[i] = m_btn_obj_tbl[i].GetComponent<CguiBtnBase>();
			m_sprite_list_tbl[i] = m_btn_obj_tbl[i].GetComponent<TortezaSpriteChangeList>();
			// Category buttons get their own index as the sprite for all four slots; the back
			// button gets C_BACK_FONT_NO in slot 0 and 1 in slots 1 to 3.
			if (i != (int)eObjTbl.back_btn){
				int j;
				for (j=0 ; j<4 ; j++){
					m_sprite_list_tbl[i].m_sprite_change_list[j].SetSprite(i);
				}
			}else{
				int j;
				m_sprite_list_tbl[i].m_sprite_change_list[0].SetSprite(C_BACK_FONT_NO);
				for (j=1 ; j<4 ; j++){
					m_sprite_list_tbl[i].m_sprite_change_list[j].SetSprite(1);
				}
			}
		}
		for(i=0 ; i<m_text_tbl.Length ; i++){
			m_text_tbl[i].SetCanvas(m_canvas);
		}
		// Eight rows are created once and handed to the scroll object as its moving objects; the
		// loops in Calc, InfoButtonCalc and KobanBtnCheck use the same fixed count.
		m_info_btn_tbl = new GameObject[8];
		m_scroll_obj.m_move_obj_tbl = new GameObject[8];
		m_info_btn_scr_tbl = new TortezaKobanInfoBtn[8];
		for(i=0 ; i<8 ; i++){
			m_info_btn_tbl[i] = (GameObject) GameObject.Instantiate(m_info_btn_pre);
			m_info_btn_tbl[i].transform.parent = m_info_parent_tbl[i].transform;
			m_info_btn_tbl[i].transform.localPosition = new Vector3(0,0,0);
			m_info_btn_scr_tbl[i] = m_info_btn_tbl[i].GetComponent<TortezaKobanInfoBtn>();
			m_info_btn_scr_tbl[i].ButtonOpen();
			m_scroll_obj.m_move_obj_tbl[i] = m_info_btn_tbl[i];
			m_info_btn_scr_tbl[i].SetCanvas(m_sub_canvas);
			// Slots 0 and 2 get default labels here; InfoButtonCalc later overwrites slot 0 with
			// the product name and fills slots 1 and 3.
			m_info_btn_scr_tbl[i].SetText(0,  TortezaTextTable.GetText( fenlavia.eTextTbl.solvario_koban));
			m_info_btn_scr_tbl[i].SetText(2,  TortezaTextTable.GetText( fenlavia.eTextTbl.kakaku));
		}

		// Server clients for the receipt and finish requests, built with this component and
		// disposed in onDestroy.
		m_ios_purchase_client = new LorvariaIOSPurchaseClient(this);
		m_android_purchase_client = new LorvariaAndroidPurchaseClient(this);
		// With auto delete off, Calc calls DestroyDialog itself after it sees IsClose.
		m_dialog_manager.SetAutoDeleteFlg(false);
		m_dialog_manager.SetAudioManager(m_audio_manager);
		m_dialog_manager.SetAudioClipTbl(m_audio_clip_tbl);
		m_dialog_flg = false;
		m_touch_btn_flg = false;
		m_response_flg = false;
		m_buy_product_flg = false;
		m_shop_response = null;
		m_req_init_flg = false;
		m_touch_stopper.SetActive(false);
		m_touch_btn_no = -1;
		m_tutorial_flg = false;
	}
	
	public void onDestroy() {
		m_ios_purchase_client.Dispose();
		m_android_purchase_client.Dispose();
	}

	/// <summary>
	/// Opens the category panel and buttons, enables texts 0 through C_BACK_FONT_NO and fills the
	/// heading and button labels. The third category button gets only one label line. The flow then
	/// waits for the panel to finish opening.
	/// </summary>
	protected override void InAnimeStartCalc() {
		m_in_out.Open();
		int i;
		for(i=0 ; i<m_btn_base_tbl.Length ; i++){
			m_btn_base_tbl[i].Open();
		}
		for(i=0 ; i<=C_BACK_FONT_NO ; i++){
			m_text_tbl[i].SetCanvasParentFalse( true);
		}
		m_text_tbl[(int)eTextTbl.midashi].SetText(TortezaTextTable.GetText(fenlavia.eTextTbl.shop1));
		m_text_tbl[(int)eTextTbl.setsumei].SetText(TortezaTextTable.GetText(fenlavia.eTextTbl.shop2));
		m_text_tbl[(int)eTextTbl.btn1_1].SetText(TortezaTextTable.GetText(fenlavia.eTextTbl.shop3));
		m_text_tbl[(int)eTextTbl.btn1_2].SetText(TortezaTextTable.GetText(fenlavia.eTextTbl.shop4));
		m_text_tbl[(int)eTextTbl.btn2_1].SetText(TortezaTextTable.GetText(fenlavia.eTextTbl.shop3));
		m_text_tbl[(int)eTextTbl.btn2_2].SetText(TortezaTextTable.GetText(fenlavia.eTextTbl.shop5));
		m_text_tbl[(int)eTextTbl.btn3_1].SetText(TortezaTextTable.GetText(fenlavia.eTextTbl.shop6));
		m_mode = (int)eMode.in_anime_wait;
	}

	/// <summary>
	/// Replays the panel and button open animations without touching texts or m_mode.
	/// </summary>
	private void InAnim() {
		m_in_out.Open();
		for(int i=0 ; i<m_btn_base_tbl.Length ; i++){
			m_btn_base_tbl[i].Open();
		}
	}
	
	/// <summary>
	/// When the panel has finished opening, play starts. During the tutorial a one-button
	/// explanation dialog opens, and m_tutorial_flg makes Calc wait for that dialog alone.
	/// </summary>
	protected override void InAnimeWaitCalc() {
		if (m_in_out.IsOpenPlaying() == false){
			m_mode = (int)eMode.main_play;
			if (TortezaMenuData.TutorialFlg == true){
				m_tutorial_flg = true;
				m_dialog_manager.SetDialogType(1);
				m_dialog_manager.SetButtonType(1);
				m_dialog_manager.SetTitle(0);
				m_dialog_manager.SetButtonTex(0,0);
				m_dialog_manager.SetTextCanvasParentFalse(true);
				m_dialog_manager.SetText(TortezaTextTable.GetText(fenlavia.eTextTbl.tutorial_koban_shop));
				m_dialog_manager.Open();
			}
		}
	}

	/// <summary>
	/// The IsClosePlaying checks keep a close animation that is already running from being
	/// restarted.
	/// </summary>
	protected override void OutAnimeStartCalc() {
		if (m_game_mode == (int)eGameMode.data_check){
			if (m_in_out.IsClosePlaying() == false){
				m_in_out.Close();
			}
		}else{
			if (m_in_out2.IsClosePlaying() == false){
				m_in_out2.Close();
			}
		}
		m_mode = (int)eMode.main_play_end;
		TitleClose();
	}
	
	/// <summary>
	/// Moves on to next_select once the panel chosen by the same m_game_mode rule has finished
	/// closing.
	/// </summary>
	protected override void OutAnimeWaitCalc() {
		bool flg = false;
		if (m_game_mode == (int)eGameMode.data_check){
			if (m_in_out.IsClosePlaying() == false){
				flg = true;
			}
		}else{
			if (m_in_out2.IsClosePlaying() == false){
				flg = true;
			}
		}
		if (flg == true){
			m_mode = (int)eMode.next_select;
		}
	}

	
	/// <summary>
	/// HitCheck runs before the tutorial and buy checks, although those paths return without using
	/// its result.
	/// </summary>
	protected override void Calc() {
		int ret = HitCheck();
		bool next_flg = false;
		bool next_koban_flg = false;
		// In the tutorial the only way out is closing the explanation dialog, which leaves for
		// flow 2.
		if (m_tutorial_flg == true){
			if (m_dialog_manager.IsClose() == true){
				m_dialog_manager.DestroyDialog();
				m_next_flow_no = 2;
				m_out_wait_flg = true;
			}
			return;
		}
		// Row touch results are polled but not acted on, and the stopper blocks other input until
		// the purchase step resolves.
		if (m_buy_product_flg == true){
			for(int i=0 ; i<8 ; i++){
				m_info_btn_scr_tbl[i].GetTouchButton();
			}
			m_touch_stopper.SetActive(true);
			// With no retry dialog pending, the timer runs. After C_BUY_TIMEOUT_TIME a retry/close
			// dialog opens and the buy state ends, so the koban_purchase branch then waits for
			// that dialog to close.
			if (m_retry_wait_flg == false){
				m_req_timeout_timer += Time.deltaTime;
				if (m_req_timeout_timer >= C_BUY_TIMEOUT_TIME){
					m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_close, 
					                                true, "time out");
					m_dialog_manager.Open();
					m_dialog_flg = true;
					m_buy_product_flg = false;
				}
			}else{
				// A failure callback has opened a retry dialog. The stopper is lifted so the
				// dialog can be pressed. Result 0 resends the pending step through NotFinishSet;
				// any other result ends the buy state, while m_not_finish_flg and TortezaMenuData
				// keep the step for a later attempt.
				m_touch_stopper.SetActive(false);
				if (m_dialog_manager.IsClose() == true){
					m_dialog_flg = false;
					if (m_retry_wait_flg == true){
						m_retry_wait_flg = false;
						int dg_ret = m_dialog_manager.GetTouchResult();
						if (dg_ret == 0){
							NotFinishSet();
						}else{
							m_buy_product_flg = false;
						}
						m_touch_stopper.SetActive(true);
					}
					m_dialog_manager.DestroyDialog();
				}
			}
			return;
		}
		m_touch_stopper.SetActive(false);
		// Values below eMaxBtn index m_next_tbl, and a press whose target is this same flow is
		// ignored. 9999 returns to m_prev_flow_no. Any other non-negative value is used directly
		// as the flow number.
		if (ret >= 0){
			if ((ret >= 0) && (ret < (int)eMain.eMaxBtn)){
				if (m_next_tbl[ret] != m_this_flow_no){
					m_next_flow_no = m_next_tbl[ret];
					next_flg = true;
					TortezaMenuData.LiveToKobanShop = false;
					TortezaMenuData.EventChallengeLiveFlg = false;
					TortezaMenuData.EventBingoLiveFlg = false;
					TortezaMenuData.EventScoreRankingLiveFlg = false;
				}
			}else if (ret == 9999){
				m_next_flow_no = m_prev_flow_no;
				next_flg = true;
				// Back leads to 462 when MovieToKobanFlg is set, to 11 with next_koban_flg when
				// LiveToKobanShop is set, and otherwise to the previous flow.
				if (TortezaMenuData.MovieToKobanFlg == true){
					m_next_flow_no = 462; //映画コインショップ
				}else if (TortezaMenuData.LiveToKobanShop == true){
					next_koban_flg = true;
					m_next_flow_no = 11;
				}
			}else{
				m_next_flow_no = ret;
				next_flg = true;
			}
			if (next_flg == true){
				m_out_wait_flg = true;
				// Entry flags are cleared on the way out. The movie flags survive only when
				// heading to 462. Destinations below 100 clear the box-extend flag and the live
				// and event flags, except when next_koban_flg is set. For example, back with
				// LiveToKobanShop set goes to 11 and keeps the live and event flags.
				if (m_next_flow_no != 462){	//映画コインショップにいかない
					TortezaMenuData.MovieToKobanFlg = false;
					TortezaMenuData.LiveToMovieShopFlg = false;
				}
				if (m_next_flow_no < 100){
					TortezaMenuData.LiveToBoxExtend = false;
					if (next_koban_flg == false){
						TortezaMenuData.LiveToKobanShop = false;
						TortezaMenuData.EventChallengeLiveFlg = false;
						TortezaMenuData.EventBingoLiveFlg = false;
						TortezaMenuData.EventScoreRankingLiveFlg = false;
					}
				}
			}
		}
		// On the normal path the steps run data_check, list_response_wait, init_iap_timeout,
		// data_check_out_wait, then koban_purchase. Errors return to data_check, either directly
		// or through list_error_dialog_wait.
		switch(m_game_mode){
		case (int)eGameMode.data_check:
			if (m_dialog_flg == false){
				DataCheckMode();
			}else{
				if (m_dialog_manager.IsClose() == true){ 
					m_dialog_flg = false;
					m_dialog_manager.DestroyDialog();
				}
			}
			break;
		case (int)eGameMode.data_check_out_wait:
			DataCheckOutWaitMode();
			break;
		case (int)eGameMode.list_response_wait:
			ResponseWait();
			break;
		case (int)eGameMode.init_iap_timeout:
			m_touch_stopper.SetActive(true);
			IAPWait();
			break;
		case (int)eGameMode.koban_purchase:
			if (m_dialog_flg == false){
				KobanPurchaseMode();
			}else{
				if (m_dialog_manager.IsClose() == true){ 
					m_dialog_flg = false;
					// If a retry dialog was flagged, result 0 resends the pending step through
					// NotFinishSet.
					if (m_retry_wait_flg == true){
						m_retry_wait_flg = false;
						int dg_ret = m_dialog_manager.GetTouchResult();
						if (dg_ret == 0){
							NotFinishSet();
						}
					}
					m_dialog_manager.DestroyDialog();
				}
			}
			break;
		case (int)eGameMode.list_error_dialog_wait:
			if (m_dialog_manager.IsClose() == true){ 
				m_dialog_flg = false;
				m_dialog_manager.DestroyDialog();
				m_game_mode = (int)eGameMode.data_check;
			}
			break;
		default:
			break;
		}
	}

	private void DataCheckMode(){
		// Acts only after the pressed button's press animation has finished. Back leaves the shop
		// by the same destination rules as the footer back; any other button waits for the list
		// request that TouchButton sent.
		if ((m_touch_btn_flg == true) && (m_btn_base_tbl[m_touch_btn_no].IsFixAnim() == false)){
			if (m_touch_btn_no == (int)eObjTbl.back_btn){
				m_next_flow_no = m_prev_flow_no;
				m_out_wait_flg = true;
				if (TortezaMenuData.MovieToKobanFlg == true){
					m_next_flow_no = 462; //映画コインショップ
				}else if (TortezaMenuData.LiveToKobanShop == true){
					m_next_flow_no = 11;
				}
			}else{
				m_game_mode = (int)eGameMode.list_response_wait;
			}
		}
	}

	private void ResponseWait(){
		// A negative result means the request is still pending. On failure a retry dialog opens
		// and m_touch_btn_flg is cleared so a new press can resend the request.
		int ret = m_connect.GetResponseResult();
		if (ret >= 0){
			if (ret == (int)ClientConnector.eResponseResult.false_end){
				m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_close, 
				                                true, "ResponseWait false");
				m_dialog_manager.Open();
				m_dialog_flg = true;
				m_touch_btn_flg = false;
				m_game_mode = (int)eGameMode.list_error_dialog_wait;
			}else{
				m_shop_response = TortezaMenuData.GetShopResponse();
				int count = 0;
				if ((m_shop_response != null) && (m_shop_response.purchaseList != null)){
					count = m_shop_response.purchaseList.Count;
					// Products are sorted by ascending id, so ids 3, 1, 2 become 1, 2, 3; row
					// button ids and KobanBtnCheck index this sorted order.
					m_shop_response.purchaseList.Sort(
						(a, b) => {
							return a.id - b.id;
						});
				}
				InitIAP();
				// Scroll range equals the product count, or 0 when the response or its list is
				// missing.
				m_scroll_obj.m_max_pos_num = count;
				m_game_mode = (int)eGameMode.init_iap_timeout;
			}
			m_response_flg = false;
		}
	}

	private void IAPWait(){
		// While m_req_init_flg is set, init can time out back to data_check with an error dialog;
		// once it is clear the category panel closes and the product list follows.
		if (m_req_init_flg == true){
			m_req_timeout_timer += Time.deltaTime;
			if (m_req_timeout_timer >= C_TIMEOUT_TIME){
				m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_close, 
				                                true, "初期化処理がタイムアウトしました");
				m_dialog_manager.Open();
				m_dialog_flg = true;
				m_req_init_flg = false;
				m_game_mode = (int)eGameMode.data_check;
				m_touch_btn_flg = false;
				m_touch_stopper.SetActive(false);
			}
		}else{
			m_in_out.Close();
			m_game_mode = (int)eGameMode.data_check_out_wait;
			m_touch_btn_flg = false;
			m_touch_stopper.SetActive(false);
		}
	}

	/// <summary>
	/// Collects the productIds in sorted order, registers every plugin callback, then initializes
	/// the plugin with those ids. Android queries inventory only when billing is supported; other
	/// platforms request product info. Resetting the timer makes IAPWait measure from this point.
	/// </summary>
	private void InitIAP(){
		int count = m_shop_response.purchaseList.Count;
		string[] ids = new string[count];
		for(int i=0 ; i<count ; i++){
			ids[i] = m_shop_response.purchaseList[i].productId;
		}
		m_req_timeout_timer = 0.0f;
		BelvevexIAP.SetBillingSupportedCallback(BillingSupportedCallback);
		BelvevexIAP.SetBillingNotSupportedCallback(BillingNotSupportedCallback);
		BelvevexIAP.SetQueryInventoryCallback(QueryInventorySuccessCallback);
		BelvevexIAP.SetRequestProductsListCallback(RequestProductCallback);
		BelvevexIAP.SetPurchaseRestoredCallback(PurchaseRestoreCallback);
		BelvevexIAP.SetPurchaseSuccessCallback(PurchaseSucceedCallback);
		BelvevexIAP.SetPurchaseFailCallback(PurchaseFailCallback);
		BelvevexIAP.InitializeWithIds(ids);
		if (Application.platform == RuntimePlatform.Android){
			if (BelvevexIAP.IsIAPSupported() == true){
				BelvevexIAP.QueryInventory(null);
			}
		}else if (Application.platform == RuntimePlatform.IPhonePlayer){
			BelvevexIAP.RequestProducts();
		}else{
			BelvevexIAP.RequestProducts();
		}
	}

	private void DataCheckOutWaitMode(){
		// Once the category panel has closed, its texts are hidden, the scroll goes back to the
		// top and the rows are filled before the product panel opens.
		if (m_in_out.IsClosePlaying() == false){
			for (int i=0; i<m_text_tbl.Length ; i++)
				m_text_tbl[i].SetEnable(false);
			m_game_mode = (int)eGameMode.koban_purchase;
			m_scroll_obj.ResetScroll();
			InfoButtonCalc();
			m_in_out2.Open();
		}
	}

	private void KobanPurchaseMode(){
		// Rows are refilled only when the scroll changed; KobanBtnCheck runs every frame and its
		// return value is not used here.
		m_scroll_obj.Calc();
		if (m_scroll_obj.GetScrollChangeFlg() == true){
			InfoButtonCalc();
		}
		KobanBtnCheck();
	}

	private void InfoButtonCalc(){
		// Row i shows list entry sPos + i when the scroll reports the row enabled and the index is
		// in range. Row 7 is then overwritten with entry sPos - 1 whenever sPos > 0. With sPos 3,
		// rows 0 to 6 show entries 3 to 9 if present, and row 7 shows entry 2.
		int sPos = m_scroll_obj.GetScrollPoint();
		for(int i=0 ; i<8 ; i++){
			string total_text = string.Empty;
			int id = i+sPos;
			if ((m_scroll_obj.GetObjEnable(i) == true) && (id < m_scroll_obj.m_max_pos_num)){
				Purchase pur_data = m_shop_response.purchaseList[id];
				m_info_btn_scr_tbl[i].SetText(0, pur_data.purchaseName); //商品名
				int num = pur_data.goldCount;
				total_text = num.ToString() + TortezaTextTable.GetText(fenlavia.eTextTbl.tanni_mai);
				m_info_btn_scr_tbl[i].SetText(1, total_text); //購入数
				num = (int)pur_data.realMoney;
				total_text = TortezaTextTable.GetText(fenlavia.eTextTbl.en) + num.ToString(); //￥
				m_info_btn_scr_tbl[i].SetText(3, total_text); //商品価格
				// The stored list index lets KobanBtnCheck map a tapped row back to its product.
				m_info_btn_scr_tbl[i].SetBtnId(id); //商品id
			}
		}
		if (sPos > 0){
			int id = sPos - 1;
			Purchase pur_data = m_shop_response.purchaseList[id];
			m_info_btn_scr_tbl[7].SetText(0, pur_data.purchaseName); //商品名
			int num = pur_data.goldCount;
			string total_text = num.ToString() + TortezaTextTable.GetText(fenlavia.eTextTbl.tanni_mai);
			m_info_btn_scr_tbl[7].SetText(1, total_text); //購入数
			num = (int)pur_data.realMoney;
			total_text = TortezaTextTable.GetText(fenlavia.eTextTbl.en) + num.ToString(); //￥
			m_info_btn_scr_tbl[7].SetText(3, total_text); //商品価格
			m_info_btn_scr_tbl[7].SetBtnId(id); //商品id
		}
	}

	private int HitCheck(){
		// The result comes from m_main_menu.GetTouchResult(); Calc reads a negative value as no
		// press.
		int ret = -1;
		for(int i=0 ; i<(int)eMain.exit_1 ; i++){
			int val = m_main_btn_scr[i].GetHitNo();
			if (val >= 0){
				ret = val;
				break;
			}
		}
		ret = m_main_menu.GetTouchResult();
		return ret;
	}

	// m_mode に入れる値 (TortezaFlowBase.MODE_xxx)
	private enum eMode {
		in_anime_wait = MODE_IN_ANIME_WAIT,
		main_play = MODE_CALC,
		main_play_end = MODE_OUT_ANIME_WAIT,
		next_select = MODE_OUT_ANIME_END,
	}

	// フッターのボタン番号: 0～5 は m_next_tbl の行き先、6 は戻る (TortezaFlowBase.MAIN_BUTTON_BACK_NO)
	private enum eMain {
		eMaxBtn = MAIN_BUTTON_BACK_NO,
		exit_1 = MAIN_BUTTON_BACK_NO,
	}

	/// <summary>
	/// Values are 0 to 5 in order; data_check is 0, the value m_game_mode has before any
	/// assignment.
	/// </summary>
	private enum eGameMode {
		data_check,
		data_check_out_wait,
		koban_purchase,
		list_response_wait,
		init_iap_timeout,
		list_error_dialog_wait,
	}

	/// <summary>
	/// Indices into m_btn_obj_tbl and m_btn_base_tbl; back_btn is 3.
	/// </summary>
	private enum eObjTbl {
		btn01,
		btn02,
		btn03,
		back_btn,
	}

	/// <summary>
	/// Indices into m_text_tbl; btn3_1 is 6, the same index as C_BACK_FONT_NO.
	/// </summary>
	private enum eTextTbl {
		midashi,
		setsumei,
		btn1_1,
		btn1_2,
		btn2_1,
		btn2_2,
		btn3_1
	}

	private void TouchButton(int no){
		// Only the first press counts until m_touch_btn_flg is cleared, which the error paths and
		// IAPWait do.
		if (m_touch_btn_flg == true){return;} //ボタンを押した処理をしていたら処理しない
		m_touch_btn_flg = true;
		m_touch_btn_no = no;
		if (no == (int)eObjTbl.back_btn){
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_cancel), false);
		}else{
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			// Non-back buttons send the shop list request once and set the cap: button 0 gives
			// 5000, button 1 gives 20000, and any other gives 0, meaning no cap.
			if (m_response_flg == false){
				m_connect.ShopPurchaseListResponse();
				m_response_flg = true;
			}
			if (no == 0){
				m_kakin_limit = 5000;
			}else if (no == 1){
				m_kakin_limit = 20000;
			}else{
				m_kakin_limit = 0;
			}
		}
	}
	
	private int KobanBtnCheck(){ //戻り値は商品id
		int ret = -1;
		bool bFlg = true;
		int id = -1;
		// If several rows report a touch, the highest row index wins.
		for(int i=0 ; i<8 ; i++){
			if (m_info_btn_scr_tbl[i].GetTouchButton() == true){
				id = i;
			}
		}
		if (id >= 0){
			ret = m_info_btn_scr_tbl[id].GetBtnId();
			m_pur_data = m_shop_response.purchaseList[ret];
			// Cap check example: cap 5000, m_shop_response.realMoney 4000 and an item price of
			// 1200 give 5200, over the cap, so the limit dialog opens instead of a purchase.
			if (m_kakin_limit > 0){
				int curr_money = m_shop_response.realMoney + (int)m_pur_data.realMoney;
				if (curr_money > m_kakin_limit){
					bFlg = false;
				}
			}
			if (bFlg == true){
				m_buy_product_flg = true;
				m_req_timeout_timer = 0.0f;
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
				// A purchase left pending by an earlier attempt is resumed instead, and no new
				// store purchase starts.
				bool notFinish = NotFinishSet();
				if (notFinish == false){
					BelvevexIAP.BuyProduct(m_pur_data.productId, PurchaseSucceedCallback, PurchaseFailCallback);
					// Product, price and count are saved so OnFinishDone can report them after
					// completion, which then resets them.
					PlayerPrefs.SetString("SHOP_ProductId", m_pur_data.productId);
					PlayerPrefs.SetInt("SHOP_RealMoney", (int)m_pur_data.realMoney);
					PlayerPrefs.SetInt("SHOP_GoldCount", m_pur_data.goldCount);
				}
			}else{
				m_dialog_manager.SetDialogType(0);
				m_dialog_manager.SetButtonType(1);
				m_dialog_manager.SetTitle(0);
				m_dialog_manager.SetButtonTex(0,0);
				m_dialog_manager.SetTextCanvasParentFalse(true);
				m_dialog_manager.SetText(TortezaTextTable.GetText(fenlavia.eTextTbl.koban_limit_over));
				m_dialog_manager.Open();
				m_dialog_flg = true;
			}
		}
		return ret;
	}

	private bool NotFinishSet(){
		// Resume a purchase left unfinished by an earlier run: state saved in TortezaMenuData is
		// copied in only when this instance has none of its own, so an in-progress local state is
		// never overwritten.
		bool not_fin_flg = true;
		m_success_dialog_flg = false;
		// Returns true when a pending step was resent. Step 1 resends the receipt through
		// RequestBuy. Any other step sends finish on iPhone or consume elsewhere with the stored
		// history id. Clears m_success_dialog_flg so the next completion shows its dialog again.
		if ((m_not_finish_flg == false) && (TortezaMenuData.NotFinishFlg == true)){
			m_not_finish_flg = TortezaMenuData.NotFinishFlg;
			m_finish_req_flow = TortezaMenuData.FinishReqFlow;
			m_transaction_receipt = TortezaMenuData.TransactionReceipt;
			m_purchase_history_id = TortezaMenuData.PurchaseHistoryId;
			m_pending_transaction = TortezaMenuData.TransactionData;
		}
		if (m_not_finish_flg == false){
			not_fin_flg = false;
		}else{
			if (m_finish_req_flow == 1){ //back_end
				m_req_timeout_timer = 0.0f;
				RequestBuy(m_pending_transaction);
			}else{
				int userId = PlayerPrefs.GetInt(PREFS_USER_ID);
				string password = PlayerPrefs.GetString(PREFS_PASSWORD);
				if(Application.platform == RuntimePlatform.IPhonePlayer ){
						m_ios_purchase_client.RequestFinish(userId, password, m_purchase_history_id);
					m_ios_purchase_client.OnIOSPurchaseDone = OnFinishDone;
					m_ios_purchase_client.OnFail = OnPurchaseFail;
					m_ios_purchase_client.OnDisposed = OnPurchaseDispose;
				}else{
					m_android_purchase_client.RequestConsume(userId, m_purchase_history_id);
					m_android_purchase_client.OnAndroidPurchaseDone = OnFinishDone;
					m_android_purchase_client.OnFail = OnPurchaseFail;
					m_android_purchase_client.OnDisposed = OnPurchaseDispose;
				}
			}
		}
		return not_fin_flg;
	}


	// Google Playを接続しようとしています・・・
	public void BillingSupportedCallback(){
		// Billing available: Android queries inventory, and the init wait ends.
		if (Application.platform == RuntimePlatform.Android){
			BelvevexIAP.QueryInventory(null);
		}
		m_req_init_flg = false;
	}
	
	// 接続失敗
	public void BillingNotSupportedCallback(string message){
		// Billing unavailable: an error dialog opens, the mode returns to data_check, and category
		// buttons accept presses again.
		m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_close, 
		                                true, "サポートされていません");
		m_dialog_manager.Open();
		m_dialog_flg = true;
		m_req_init_flg = false;
		m_game_mode = (int)eGameMode.data_check;
		m_touch_btn_flg = false;
		m_touch_stopper.SetActive(false);
	}

	// 保留中の取引
	public void QueryInventorySuccessCallback(List<BelvevexTransaction> list_tran){
		// Stores the transactions the store reports; a null list keeps the previous list.
		if (list_tran == null){
			return;
		}
		m_listTransaction = list_tran;
	}
	
	// アイテム情報取得成功
	public void RequestProductCallback(BelvevexIAP.ProductList list){
		// Product info has arrived; this only ends the init wait.
		m_req_init_flg = false;
	}
	
	// 再取引
	public void PurchaseRestoreCallback(BelvevexTransaction tran){
		// A restored transaction is recorded and sent to the server like a new purchase, without
		// setting m_not_finish_flg.
		m_req_timeout_timer = 0.0f;
		m_listTransaction.Add(tran);
		RequestBuy(tran);
	}
	
	// 課金成功
	public void PurchaseSucceedCallback(BelvevexTransaction tran) {
		// Store charge succeeded. Step 1 is marked here and in TortezaMenuData before the receipt
		// is sent, so an interrupted attempt resumes with RequestBuy.
		m_req_timeout_timer = 0.0f;
		m_listTransaction.Add(tran);
		m_transaction_receipt = tran.transactionReceipt;
		m_not_finish_flg = true;
		m_finish_req_flow = 1;
		TortezaMenuData.NotFinishFlg = m_not_finish_flg;
		TortezaMenuData.TransactionReceipt = m_transaction_receipt;
		TortezaMenuData.FinishReqFlow = m_finish_req_flow;
		RequestBuy(tran);
	}

	private void RequestBuy(BelvevexTransaction tran){
		// Records the transaction as pending, also in TortezaMenuData, and assigns the callbacks
		// before sending. iPhone sends the receipt with the password; other platforms send the
		// JSON text and its signature.
		int userId = PlayerPrefs.GetInt(PREFS_USER_ID);
		string password = PlayerPrefs.GetString(PREFS_PASSWORD);
		m_pending_transaction = tran;
		TortezaMenuData.TransactionData = m_pending_transaction;

		if (Application.platform == RuntimePlatform.IPhonePlayer){
			m_ios_purchase_client.OnIOSPurchaseDone = OnPurchaseDone;
			m_ios_purchase_client.OnFail = OnPurchaseFail;
			m_ios_purchase_client.OnDisposed = OnPurchaseDispose;
			m_ios_purchase_client.RequestBuy(userId, password, tran.transactionReceipt, false);
		}else{
			m_android_purchase_client.OnAndroidPurchaseDone = OnPurchaseDone;
			m_android_purchase_client.OnFail = OnPurchaseFail;
			m_android_purchase_client.OnDisposed = OnPurchaseDispose;

			m_android_purchase_client.RequestBuy(userId, tran.jsonText, tran.jsonSignature, false);
		}
	}

	// 課金失敗
	public void PurchaseFailCallback(BelvevexTransaction tran) {
		// With nothing pending, a plain error dialog opens and the buy state ends. With a step
		// pending, a retry dialog opens and the buy state is kept, so Calc's retry branch can
		// resend the step.
		m_dialog_flg = true;
		m_req_timeout_timer = 0.0f;
		m_buy_product_flg = false;
		if (m_not_finish_flg == false){
			m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_close, 
			                                true, TortezaTextTable.GetText(fenlavia.eTextTbl.koban_shop_error));
			m_dialog_manager.Open();
		}else{
			m_retry_wait_flg = true;
			m_buy_product_flg = true;
			m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error, 
			                                true, TortezaTextTable.GetText(fenlavia.eTextTbl.koban_shop_retry));
			m_dialog_manager.Open();
		}
	}

	private void OnPurchaseDone(WWWResponse<IOSPurchaseResponse> response) {
		// Server accepted the receipt: the history id is stored, finish is requested, and step 2
		// is saved so a resume sends finish instead of resending the receipt. On failure a retry
		// dialog opens and the step stays 1.
		if (response.success){
			m_purchase_history_id = response.resObject.historyPfPurchaseId;
			int userId = PlayerPrefs.GetInt(PREFS_USER_ID);
			string password = PlayerPrefs.GetString(PREFS_PASSWORD);
			m_ios_purchase_client.RequestFinish(userId, password, m_purchase_history_id);
			m_ios_purchase_client.OnIOSPurchaseDone = OnFinishDone;
			m_ios_purchase_client.OnFail = OnPurchaseFail;
			m_ios_purchase_client.OnDisposed = OnPurchaseDispose;
			m_finish_req_flow = 2;
			TortezaMenuData.FinishReqFlow = m_finish_req_flow;
			TortezaMenuData.PurchaseHistoryId = m_purchase_history_id;
			if (response.updateData != null){
				m_connect.CheckUpdateData(response.updateData);
			}
		}else{
			m_retry_wait_flg = true;
			m_buy_product_flg = true;
			m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error, 
			                                true, "OnPurchaseDone success false");
			m_dialog_manager.Open();
		}
		m_req_timeout_timer = 0.0f;
	}

	private void OnPurchaseDone(WWWResponse<AndroidPurchaseResponse> response) {
		// Counterpart for non-iPhone platforms, which request consume instead of finish.
		if (response.success){
			m_purchase_history_id = response.resObject.historyPfPurchaseId;
			int userId = PlayerPrefs.GetInt(PREFS_USER_ID);
			m_android_purchase_client.OnAndroidPurchaseDone = OnFinishDone;
			m_android_purchase_client.OnFail = OnPurchaseFail;
			m_android_purchase_client.OnDisposed = OnPurchaseDispose;

			m_android_purchase_client.RequestConsume(userId, m_purchase_history_id);
			m_finish_req_flow = 2;
			TortezaMenuData.FinishReqFlow = m_finish_req_flow;
			TortezaMenuData.PurchaseHistoryId = m_purchase_history_id;
			if (response.updateData != null){
				m_connect.CheckUpdateData(response.updateData);
			}
		}else{
			m_retry_wait_flg = true;
			m_buy_product_flg = true;
			m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error, 
			                                true, TortezaTextTable.GetText(fenlavia.eTextTbl.koban_shop_retry));
			m_dialog_manager.Open();
		}
		m_req_timeout_timer = 0.0f;
	}

	private void OnPurchaseFail(WWW www) {
		// A failed request at any step leaves m_buy_product_flg true, because the second
		// assignment wins, and flags a retry so Calc's buy branch handles the dialog result.
		m_dialog_flg = true;
		m_req_timeout_timer = 0.0f;
		m_buy_product_flg = false;
		m_retry_wait_flg = true;
		m_buy_product_flg = true;
		m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error, 
		                                true, TortezaTextTable.GetText(fenlavia.eTextTbl.koban_shop_retry));
		m_dialog_manager.Open();
	}

	private void OnPurchaseDispose() {
		// A client disposed mid-request is handled the same way, with a retry dialog.
		m_dialog_flg = true;
		m_req_timeout_timer = 0.0f;
		m_buy_product_flg = false;
		m_retry_wait_flg = true;
		m_buy_product_flg = true;
		m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error, 
		                                true, TortezaTextTable.GetText(fenlavia.eTextTbl.koban_shop_retry));
		m_dialog_manager.Open();
	}

	private void OnFinishDone(WWWResponse<IOSPurchaseResponse> response) {
		// Finish confirmed: the store transaction is completed and the pending flag is cleared
		// here and in TortezaMenuData. Update data is applied, the transaction leaves
		// m_listTransaction, and the success dialog opens once per NotFinishSet call.
		m_req_timeout_timer = 0.0f;
		m_buy_product_flg = false;
		BelvevexIAP.FinishTransaction(m_pending_transaction.transactionIdentifier); 
		m_not_finish_flg = false;
		TortezaMenuData.NotFinishFlg = m_not_finish_flg;

		string productId = PlayerPrefs.GetString("SHOP_ProductId");
		int realCost = PlayerPrefs.GetInt("SHOP_RealMoney");
		int gotGold = PlayerPrefs.GetInt("SHOP_GoldCount");
		
		// A saved count of 0, the default and the value written below, skips reporting, so the
		// same saved purchase is not reported twice.
		if(gotGold > 0) {
			TortezaMetapsManager.TrackPurchase(productId, realCost, "JPY");
			TortezaMetapsManager.TrackEvent("koban", "shop", gotGold);
		}

		if (response.updateData != null){
			m_connect.CheckUpdateData(response.updateData);
		}
		if (m_pending_transaction != null){
			if (m_listTransaction.Contains(m_pending_transaction) == true){
				m_listTransaction.Remove(m_pending_transaction);
			}
			m_pending_transaction = null;
		}
		if (m_success_dialog_flg == false){
			m_dialog_manager.SetDialogType(0);
			m_dialog_manager.SetButtonType(1);
			m_dialog_manager.SetTitle(0);
			m_dialog_manager.SetButtonTex(0,0);
			m_dialog_manager.SetTextCanvasParentFalse(true);
			m_dialog_manager.SetText(TortezaTextTable.GetText(fenlavia.eTextTbl.koban_success));
			m_dialog_manager.Open();
			m_dialog_flg = true;
			m_success_dialog_flg = true;
		}
		PlayerPrefs.SetString("SHOP_ProductId", string.Empty);
		PlayerPrefs.SetInt("SHOP_RealMoney", 0);
		PlayerPrefs.SetInt("SHOP_GoldCount", 0);
	}

	private void OnFinishDone(WWWResponse<AndroidPurchaseResponse> response) {
		// Counterpart for non-iPhone platforms, with the same steps in the same order.
		m_req_timeout_timer = 0.0f;
		m_buy_product_flg = false;
		BelvevexIAP.FinishTransaction(m_pending_transaction.transactionIdentifier); 
		m_not_finish_flg = false;
		TortezaMenuData.NotFinishFlg = m_not_finish_flg;

		string productId = PlayerPrefs.GetString("SHOP_ProductId");
		int realCost = PlayerPrefs.GetInt("SHOP_RealMoney");
		int gotGold = PlayerPrefs.GetInt("SHOP_GoldCount");
		
		if(gotGold > 0) {
			TortezaMetapsManager.TrackPurchase(productId, realCost, "JPY");
			TortezaMetapsManager.TrackEvent("koban", "shop", gotGold);
		}

		if (response.updateData != null){
			m_connect.CheckUpdateData(response.updateData);
		}
		if (m_pending_transaction != null){
			if (m_listTransaction.Contains(m_pending_transaction) == true){
				m_listTransaction.Remove(m_pending_transaction);
			}
			m_pending_transaction = null;
		}
		if (m_success_dialog_flg == false){
			m_dialog_manager.SetDialogType(0);
			m_dialog_manager.SetButtonType(1);
			m_dialog_manager.SetTitle(0);
			m_dialog_manager.SetButtonTex(0,0);
			m_dialog_manager.SetTextCanvasParentFalse(true);
			m_dialog_manager.SetText(TortezaTextTable.GetText(fenlavia.eTextTbl.koban_success));
			m_dialog_manager.Open();
			m_dialog_flg = true;
			m_success_dialog_flg = true;
		}
		PlayerPrefs.SetString("SHOP_ProductId", string.Empty);
		PlayerPrefs.SetInt("SHOP_RealMoney", 0);
		PlayerPrefs.SetInt("SHOP_GoldCount", 0);
	}
}
