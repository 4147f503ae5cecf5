/*
 * Runs the startup sequence from first launch to a ready game: terms agreement, supported-device
 * notice, login, cache version check, master data and asset download, then loading seven local
 * data tables. Init picks the entry state from a stored agreement flag. Calc advances a single
 * eFlowMode state machine one step per call and times its waits with Time.deltaTime. Setting
 * m_error sends the early states into a shared retry dialog that returns to login. Dialogs and the
 * web view are shared across states, so each state configures, opens, waits for the close and
 * destroys them in turn, and CheckSleep restores the screen sleep setting once the flow is marked
 * to leave.
 */
using UnityEngine;
using fenlavia;
using qualanex.response;
using qualanex.request;
using qualanex.value;
using System.Collections.Generic;

public class TortezaFlowUserConf : TortezaFlowBase {

	/// <summary>
	/// Index of the communication panel in m_gui_base_tbl; it is opened for the download and closed
	/// on error or on exit.
	/// </summary>
	private const int C_GUI_BASE_TSUSHIN = 0;

	/// <summary>
	/// PlayerPrefs key set to 1 once the terms are accepted; Init skips the agreement screens when
	/// it is above zero.
	/// </summary>
	private const string C_CONF_ID = "CONF_ID";	

	/// <summary>
	/// PlayerPrefs key holding the version token from the first line of the delete list, saved at
	/// the last cache purge.
	/// </summary>
	private const string C_UNITY_VER = "UNITY_VER";
	/// <summary>
	/// PlayerPrefs key holding Application.unityVersion at the last purge, so an engine change also
	/// forces a purge.
	/// </summary>
	private const string C_UNITY_VER_STR = "UNITY_VER_STR";
	/// <summary>
	/// Text file fetched before the asset download; its first line is a version token and the
	/// remaining lines are local file names to delete when that token or the engine version
	/// changes.
	/// </summary>
	private const string C_ASSET_LIST_FILE_NAME = "deleteDataList.txt";


	//AssetBundleのデータ
	private enum eAssetDataTbl {
		/// <summary>
		/// Each member's value is an index into m_asset_load_file_name_tbl, so this order must
		/// match the file table built in Init; asset_bundle_wait compares these values with
		/// m_asset_load_no - 1.
		/// </summary>
		music_title_list,
		congnomen_list,
		scroll_text,
		movie_thumbnail_list,
		call_table,
		penlight_state_anim,
		/// <summary>
		/// Last entry: its branch ends the loading loop instead of asking for another file.
		/// </summary>
		penlight_command,
	};
	
	//AssetBundleの数
	private const int C_ASSET_DATA_NUM = 7;
	
	
	/// <summary>
	/// Panels are looked up by index; only C_GUI_BASE_TSUSHIN is used here.
	/// </summary>
	public CguiBase[]	m_gui_base_tbl;			//GuiBaseのテーブル
	public bool 		m_view_user_conf;
	public TortezaDialogManager m_dialog_manager;
	public TortezaWebViewManager m_web_view;
	
	/// <summary>
	/// Current step of the state machine; Init sets it and Calc reads and advances it.
	/// </summary>
	private eFlowMode	m_flow_mode;
	private float		m_timer;
	/// <summary>
	/// Full-scale value of m_timer for the download gauge; m_gage is m_timer divided by this, so a
	/// full gauge is 1.0.
	/// </summary>
	private float		m_target_time = 1.0f;
	private float		m_gage = 0.0f;
	/// <summary>
	/// While true, Calc runs only the error dialog states; download_wait sets it on a connection
	/// failure or a retry timeout.
	/// </summary>
	private bool		m_error = false;
	/// <summary>
	/// State to resume after the error dialog closes; it is only ever set to login_connect, so a
	/// retry repeats the login.
	/// </summary>
	private int			m_error_back_flow = 0;
	/// <summary>
	/// Picks the error text together with m_timeout_flg: the timeout text wins, and then this flag
	/// chooses between the two connection messages.
	/// </summary>
	private bool		m_server_error = false;
	
	/// <summary>
	/// Stays false until LoadStart has been called in download_wait; download_init resets it so
	/// each download starts the loader once.
	/// </summary>
	private bool		m_asset_load_flg;
	private bool		m_timeout_flg = false;
	private string[]	m_asset_load_file_name_tbl;
	/// <summary>
	/// Index of the next table to load; it is advanced as soon as a load starts, so the wait state
	/// handles index minus one.
	/// </summary>
	private int			m_asset_load_no;
	/// <summary>
	/// Number of dots (0 to 3) appended to the progress text; m_download_timer steps it every 0.5
	/// seconds.
	/// </summary>
	private int			m_download_no;
	private float		m_download_timer = 0.0f;
	public TortezaAssetLoaderManager m_asset_manager;
	
	/// <summary>
	/// True while this flow has set the screen to never sleep, so CheckSleep restores the system
	/// setting only once.
	/// </summary>
	private bool		m_no_sleep_flg = false;
	/// <summary>
	/// Text table index shown under the download title; it is toggled between 194 and 221 each time
	/// the dot count wraps.
	/// </summary>
	private int			m_load_text_no;
	/// <summary>
	/// Non-empty lines of the delete list; entry 0 is the version token and the rest are file
	/// names.
	/// </summary>
	private List<string>	m_asset_load_name_list;
	
	
	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init(){
		
		//初期データの読み込み
		int conf_id = 0;
		// Order must match eAssetDataTbl; the .unity3d entries yield a TortezaCardList component
		// and the .csv entries are read as text.
		m_asset_load_file_name_tbl = new string[C_ASSET_DATA_NUM]{
			"music_title_list.unity3d"
			,"CongnomenList.unity3d"
			,"scroll_text.csv"
			,"movie_thumbnail_list.unity3d"
			,"call_table.csv"
			,"penlight_state_anim.csv"
			,"penlight_command.csv"
		};
		
		m_no_sleep_flg = false;
		
		// A missing key leaves conf_id at 0, which sends the user to the agreement page.
		if(PlayerPrefs.HasKey(C_CONF_ID)){
			conf_id = PlayerPrefs.GetInt(C_CONF_ID);
		}
		
		base.Init();
		
		// A stored agreement skips the terms and device-check screens and goes straight to login.
		if(conf_id > 0){
			m_flow_mode = eFlowMode.login_connect;
		}else{
			m_flow_mode = eFlowMode.web_init;
		}
		m_timer = 0;
		
		// Clearing the error flags keeps a re-entered flow out of the error branch.
		m_error = false;
		m_server_error = false;
		m_timeout_flg = false;

		//オリジナルのプレイヤーを生成
		TortezaMenuData.SetInitName("Test@");
		// Seeds the default player name, birthday, home city and member list before any login
		// result is known.
		TortezaMenuData.SetInitBirthday("1990", "01", "01");
		TortezaMenuData.SetInitHomeCity(2);
		int[] oshi_member_list = new int[]{
			1
			,2
			,4
			,8
			,16
			,32
		};
		TortezaMenuData.SetInitOshiMemberList(oshi_member_list, 1);
		
		// Dialogs are not auto-deleted, so every state that closes one calls DestroyDialog itself
		// before the next dialog is built.
		m_dialog_manager.SetAutoDeleteFlg(false);
		m_dialog_manager.SetAudioManager(m_audio_manager);
		m_dialog_manager.SetAudioClipTbl(m_audio_clip_tbl);
		m_dialog_manager.SetTextCanvasParentFalse(true);
		
		//WebView初期処理
		m_web_view.SetCanvasParentFalse(true);
		// The web view shares the dialogs' audio manager and clip table.
		m_web_view.SetAudio(m_audio_manager, m_audio_clip_tbl);
		
		// Resets the dot animation so the progress text starts without dots.
		m_download_no = 0;
		m_download_timer = 0.0f;
		
		//ダウンロード中BGM
		m_audio_manager.IStop2D(7);
		// Channel 7 is stopped. The looping BGM starts on channel 4 only if nothing plays there,
		// so a track already running carries on; BgmNo is recorded as 18 either way.
		TortezaMenuData.BgmNo = 18;
		if(!m_audio_manager.IIsPlaying(4)){
			//BGMを止める
			m_audio_manager.IStop2D(4);
			//BGMの再生
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.bgm_basic), 4, true);
		    TortezaMenuData.BgmNo = 18;
		}
		
		//AssetBundleファイルのバージョンチェック用
		m_asset_load_name_list = new List<string>();
		
		//フルスクリーンの背景を表示する場合
		m_main_menu.CommonBgEnable(true);
		
	}
	
	/// <summary>
	/// 計算
	/// </summary>
	protected override void Calc (){
		// Set when the download gauge is full; it triggers the card list setup and the table
		// loading below.
		bool	gage_flg = false;


		// While m_error is set, only these states run and the normal branch is skipped until the
		// retry dialog has closed.
		if(m_error){

			// Relies on the order in which eFlowMode is declared: every state declared before
			// download_error_init is diverted here, so reordering the enum changes which states
			// are caught.
			if( m_flow_mode < eFlowMode.download_error_init){
				m_error_back_flow = (int)eFlowMode.login_connect;
				m_gui_base_tbl[(int)C_GUI_BASE_TSUSHIN].Close();
				m_dialog_manager.Close();
				m_flow_mode = eFlowMode.download_error_init;
			}else if(m_flow_mode == eFlowMode.download_error_init){
				// Waits until the open dialog, such as the download progress dialog, has finished
				// closing, or until none exists, before building the error dialog.
				if(m_dialog_manager.IsClose() || !m_dialog_manager.GetCreateFlg()){
					m_dialog_manager.DestroyDialog();
					if(TortezaMenuData.UserEnable){
						m_dialog_manager.SetDialogType(2);//引き継ぎ報酬ボタン付きダイアログ
					}else{
						m_dialog_manager.SetDialogType(0);//通常ダイアログ
					}
					m_dialog_manager.SetButtonType(1);
					m_dialog_manager.SetButtonTex(0, 4);
					m_dialog_manager.SetTitle(2);
					m_dialog_manager.SetTextCanvasParentFalse(true);
					
					string	code_str = string.Empty;
					// The transfer code and password are appended in red to every error message,
					// but only when a user is enabled.
					if(TortezaMenuData.UserEnable){
						TortezaUserData user = TortezaMenuData.GetUser();
						code_str = "引き継ぎコード：<color=red>" + user.UserCode + "</color>\nパスワード：<color=red>" + user.PassWord + "</color>";
					}
					
					// Timeout is checked first; after five retries both m_timeout_flg and
					// m_server_error are true, and the timeout text is shown.
					if(m_timeout_flg){
						m_dialog_manager.SetText("データのダウンロードがタイムアウトしました。\n何度もデータがダウンロードされない場合\nデータが壊れてしまった可能性があります。\nその場合は、お手数ですが再インストールをすると\n改善する可能性があります。\n\n" + code_str);
					}else if(!m_server_error){
						m_dialog_manager.SetText("通信が切断されました。\n通信状況を確認してもう一度トライしてください。\n" + code_str);
					}else{
						m_dialog_manager.SetText("通信エラーが発生しました。\n通信状況を確認してもう一度トライしてください。\n" + code_str);
					}

					m_dialog_manager.Open();
					m_flow_mode = eFlowMode.download_error_btn_wait;
				}

			}else if(m_flow_mode == eFlowMode.download_error_btn_wait){
				//エラーダイアログのボタンのチェック
				if( m_dialog_manager.GetTouchResult() >= 0 ){
					// Any button result of zero or more counts as an answer.
					m_dialog_manager.Close();
					m_timer = 0;
					m_flow_mode = eFlowMode.download_error_close_wait;
				}
			}else if(m_flow_mode == eFlowMode.download_error_close_wait){
				m_timer += Time.deltaTime;
				// At least half a second passes before the close is checked; then the error is
				// cleared and the flow resumes at m_error_back_flow.
				if(m_timer >= 0.5f){
					if(m_dialog_manager.IsClose()){
						m_timer = 0;
						m_error = false;
						m_flow_mode = (eFlowMode)m_error_back_flow;
						m_dialog_manager.DestroyDialog();
					}
				}
			}
			
		}else{

			// Agreement page with two buttons, where button 0 agrees.
			if(m_flow_mode == eFlowMode.web_init){

				m_web_view.SetURL("WebView/Agree.html");
				m_web_view.SetButtonNum(2, false);
				m_web_view.SetText(0, "同意する");
				m_web_view.SetText(1, "同意しない");
				m_web_view.SetButtonClose(true);
				m_web_view.Open();
				m_flow_mode = eFlowMode.web_btn_wait;
			}else if(m_flow_mode == eFlowMode.web_btn_wait){
					// The button result is read only after the view has closed; any result other
					// than 0 falls back to the terms dialog.
					if(!m_web_view.GetView()){
					if(m_web_view.GetButtonResult() == 0){
						m_flow_mode = eFlowMode.operation_check_dialog_init;
						PlayerPrefs.SetInt(C_CONF_ID, 1);
					}else{
						m_flow_mode = eFlowMode.dialog_init;
					}
				}

			}else if(m_flow_mode == eFlowMode.dialog_init){
				
				// Terms dialog shown after declining: button 0 accepts as on the web page, and
				// button 1 returns to the agreement page.
				m_dialog_manager.SetDialogType(1);
				m_dialog_manager.SetButtonType(2);
				m_dialog_manager.SetTitle(0);
				m_dialog_manager.SetButtonTex(0, 3);
				m_dialog_manager.SetButtonTex(1, 5);
				m_dialog_manager.SetTextCanvasParentFalse(true);
				m_dialog_manager.SetText( TortezaTextTable.GetText(eTextTbl.kiyaku_dialog) );
				m_dialog_manager.Open();
				m_flow_mode = eFlowMode.dialog_btn_wait;
				
			}else if(m_flow_mode == eFlowMode.dialog_btn_wait){
				
				
				if( m_dialog_manager.IsClose() ){
					
					if(m_dialog_manager.GetTouchResult() == 0){

						m_flow_mode = eFlowMode.operation_check_dialog_init;
						
						PlayerPrefs.SetInt(C_CONF_ID, 1);
					}else if(m_dialog_manager.GetTouchResult() == 1){

						m_flow_mode = eFlowMode.web_init;
					}
					
					// Destroyed after the answer so that the next state can build its own dialog.
					m_dialog_manager.DestroyDialog();
				}
				
			}else if(m_flow_mode == eFlowMode.download_init){

				// Progress dialog with a gauge and no buttons, kept open for the whole download
				// and table loading.
				m_gui_base_tbl[C_GUI_BASE_TSUSHIN].Open();
				m_dialog_manager.SetDialogType(0);
				m_dialog_manager.SetButtonType(0);
				m_dialog_manager.SetTitle(1);
				m_gage = 0.0f;
				m_dialog_manager.SetGage(m_gage);
				m_dialog_manager.SetTextCanvasParentFalse(true);
				m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.data_download));
				m_dialog_manager.Open();
				m_load_text_no = 194;

				m_asset_load_flg = false;
				// The cache version check runs before download_wait so that outdated local files
				// are deleted before anything is loaded.
				m_flow_mode = eFlowMode.asset_bundle_check_init;

			}else if(m_flow_mode == eFlowMode.download_wait){
				// request_result turns true once master data is done, or at once when no user is
				// enabled; asset_flg marks that the asset phase is running this frame.
				bool request_result = false;
				bool asset_flg = false;
				if(TortezaMenuData.UserEnable){

					// Master data is polled only after the communication panel's opening animation
					// has ended.
					if(!m_gui_base_tbl[(int)C_GUI_BASE_TSUSHIN].IsOpenPlaying()){
						request_result = m_connect.GetRequestMasterResponse();
					}

					string dot = string.Empty;
					for(int i = 0; i < m_download_no; i ++){
						dot += ".";
					}
					
					m_download_timer += Time.deltaTime;
					// Every 0.5 s the dot count goes 0, 1, 2, 3, 0. At each wrap, so every two
					// seconds, the second text line swaps between entries 194 and 221.
					if(m_download_timer >= 0.5f){
						m_download_no = ((m_download_no + 1) % 4);
						m_download_timer = 0;
						if(m_download_no == 0){
							if(m_load_text_no == 194){
								m_load_text_no = 221;
							}else{
								m_load_text_no = 194;
							}
						}
					}
					
					m_dialog_manager.SetText( TortezaTextTable.GetText(eTextTbl.data_download) + "\n" + TortezaTextTable.GetText((int)m_load_text_no) + dot );
				
					
				}else{

					// With no enabled user there is no master data to request, so the asset phase
					// starts straight away.
					request_result = true;
				}
				
				if(request_result){

					// The first frame of the asset phase only starts the loader; progress is read
					// from the next frame on.
					if(!m_asset_load_flg){
						m_asset_manager.LoadStart();
						m_asset_load_flg = true;
					}else{
						if(!m_asset_manager.GetLoadComp()){
							// File progress maps onto the 0.1 to 0.9 part of the gauge; with
							// m_target_time 1.0 and half the files loaded, m_timer = 0.5 * 0.8 +
							// 0.1 = 0.5.
							m_timer = (m_asset_manager.GetFileLoadPar() * (m_target_time * 0.8f)) + 0.1f;
							
							// With the default target time the cap is 1.8.
							if(m_timer >= m_target_time * 0.8f + 1 ){
								m_timer = m_target_time * 0.8f + 1;
							}
						}else{
							// After loading completes, the timer grows by frame time until the
							// gauge is full.
							m_timer += Time.deltaTime;
						}
					}

					asset_flg = true;
				}else{
					
					// Master data fills the first tenth of the gauge: with 3 of 10 requests done,
					// m_timer = 0.1 * 0.3 = 0.03. A zero list count leaves m_timer unchanged and
					// avoids a division by zero.
					if(m_connect.GetMaserDataListNum > 0){
						float per = (float)m_connect.GetRequestMasterNo / (float)m_connect.GetMaserDataListNum;
						m_timer = (m_target_time * 0.1f) * per;
					}
					
					if(m_timer >= m_target_time * 0.1f){
						m_timer = m_target_time * 0.1f;
					}
				}
				
				// A failed or disposed connection enters the error branch on the next call; the
				// rest of this call still runs.
				if(m_connect.GetFailFlg || m_connect.GetDisposeFlg){
					m_error 		= true;
					m_server_error 	= true;
					m_timeout_flg 	= false;
				}


				// The gauge is full once the timer reaches the target or all files report loaded;
				// otherwise, five retries stop the loader and report a timeout.
				if(m_timer >= m_target_time || m_asset_manager.GetFileLoadPar() >= 1.0f){
					gage_flg = true;
					m_timer = m_target_time;
				}else if(m_asset_manager.GetRetryNum() >= 5){
					m_asset_manager.LoadStop();
					m_error 		= true;
					m_server_error 	= true;
					m_timeout_flg 	= true;
				}
				
				// m_timer was clamped to m_target_time above, so the gauge never passes 1.
				m_gage = m_timer / m_target_time;
				m_dialog_manager.SetGage(m_gage);
				
				if(asset_flg){

					// The percent text replaces the dotted text for this frame and is padded to
					// keep the digits aligned: 5.0 becomes "    5.0%" and 42.5 becomes "  42.5%",
					// followed by the file number and the total.
					float par = (m_asset_manager.m_asset_loader.GetProgress() * 100);

					string space = string.Empty;
					if(par < 10.0f)space = "    ";else if(par < 100.0f)space = "  ";
					
					m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.data_download) + "\n" + space + par.ToString("F1") + "%  " + m_asset_manager.GetFileNo() + " / " + m_asset_manager.GetFileNum() );
				}
				
				if(gage_flg){
					// The card list buffer is set up once the gauge is full; the keep list built
					// below names the card IDs it must not remove.
					m_card_list_buffer.Init(100, ".jpg", string.Empty, "_half", 5, TortezaCardList.eType.card);
					m_card_list_buffer.SetAssetLoader(m_card_list_loader);
					
					//除外カードIDリスト
					List<int> not_remove_id_list = new List<int>();
					
					TortezaDeck deck = null;
					TortezaCard card = null;
					// With a user, every non-zero slot in the six decks is looked up and its
					// CardID is added once; without a user, IDs 1 to 6 are kept.
					for(int i = 0; i < 6; i ++){

						if(TortezaMenuData.UserEnable){
							deck = TortezaMenuData.GetDeckDic(i);
							
							for(int j = 0; j < deck.IdTbl.Length; j ++){
								if(deck.IdTbl[j] != 0){
									// 対象カードを取得
									card = TortezaMenuData.GetCardInId(deck.IdTbl[j]);
									
									// 同じカードIDがなければ除外カードIDに追加する
									if(!not_remove_id_list.Contains(card.CardID)){
										not_remove_id_list.Add(card.CardID);
									}
								}
							}
						}else{
							not_remove_id_list.Add(i + 1);
						}
					}
					
					if(TortezaMenuData.TutorialFlg){
						// 除外カードIDに追加する[チュートリアルで使用する可能性のあるカード]
						not_remove_id_list.Add(133);
						not_remove_id_list.Add(134);
						not_remove_id_list.Add(135);
						not_remove_id_list.Add(136);
						not_remove_id_list.Add(137);
						not_remove_id_list.Add(138);
					}
					
					//カード除外リストの作成
					m_card_list_buffer.SetNotRemoveId(not_remove_id_list.ToArray());
					
					TortezaCardListAsset.SetCardList(m_card_list_buffer);
					
					
					
					m_avatar_card_list_buffer.Init(100, ".jpg", string.Empty, "_half", -1, TortezaCardList.eType.avatar);
					m_avatar_card_list_buffer.SetAssetLoader(m_avatar_card_list_loader);
					TortezaCardListAsset.SetAvatarCardList(m_avatar_card_list_buffer);

					// Table loading starts from the first entry of the file table.
					m_asset_load_no = 0;
					m_flow_mode = eFlowMode.asset_bundle_init;
									
				}
				
			}else if(m_flow_mode == eFlowMode.download_close_init){
				
				// m_timer is reset to 0 after each loaded table, so this waits about 0.85 s. When
				// asset_bundle_init comes here because a file is missing, the timer keeps its
				// earlier value and can pass at once.
				m_timer += Time.deltaTime;
				if(m_timer >= 0.85f){
					// Entry 0 of m_next_flow_no_tbl is the only exit this flow uses.
					m_next_flow_no = m_next_flow_no_tbl[0];
					m_gui_base_tbl[(int)C_GUI_BASE_TSUSHIN].Close();
					m_dialog_manager.Close();
					m_flow_mode = eFlowMode.download_close_wait;
				}
				
			}else if(m_flow_mode == eFlowMode.download_close_wait){
				
				// Once the dialog has closed and the panel's close animation has finished,
				// m_out_wait_flg is set and CheckSleep restores the sleep setting.
				if( m_dialog_manager.IsClose() ){
					if(!m_gui_base_tbl[(int)C_GUI_BASE_TSUSHIN].IsClosePlaying()){
						m_out_wait_flg = true;	
					}
					m_dialog_manager.DestroyDialog();
				}
				
			}else if(m_flow_mode == eFlowMode.asset_bundle_init){

				
				// A missing local file ends the loading loop early and skips all the remaining
				// tables.
				if(m_asset_manager.m_asset_loader.ExistsCheck(m_asset_load_file_name_tbl[(int)m_asset_load_no])){

					m_asset_manager.m_asset_loader.FileName = m_asset_load_file_name_tbl[(int)m_asset_load_no];
					m_asset_manager.m_asset_loader.LocalLoadBundle(0);
					// Incremented before the load completes, which is why asset_bundle_wait
					// compares m_asset_load_no - 1.
					m_asset_load_no ++;
					m_flow_mode = eFlowMode.asset_bundle_wait;
				}else{
					m_flow_mode = eFlowMode.download_close_init;
				}
				
				
			}else if(m_flow_mode == eFlowMode.asset_bundle_wait){
				// Each branch returns to asset_bundle_init for the next file, except
				// penlight_command, which ends the loop, so index 7 is never read.
				if(m_asset_manager.m_asset_loader.GetLoadComp()){
					if(m_asset_load_no-1 == (int)eAssetDataTbl.music_title_list){
						// The bundle's object is created only to read its TortezaCardList
						// component and is destroyed right after.
						GameObject obj = m_asset_manager.m_asset_loader.CreateAssetBundleData(false);

						TortezaCardList card_list = obj.GetComponent<TortezaCardList>();
						TortezaCardListAsset.SetMusicTitleList( card_list );
						
						m_timer = 0;
						m_flow_mode = eFlowMode.asset_bundle_init;
						GameObject.Destroy( obj );
						obj = null;
					}else if(m_asset_load_no-1 == (int)eAssetDataTbl.congnomen_list){
						GameObject obj = m_asset_manager.m_asset_loader.CreateAssetBundleData(false);
	
						TortezaCardList card_list = obj.GetComponent<TortezaCardList>();
						TortezaCardListAsset.SetCongnomenList( card_list );
						
						m_timer = 0;
						m_flow_mode = eFlowMode.asset_bundle_init;
						GameObject.Destroy( obj );
						obj = null;
					}else if(m_asset_load_no-1 == (int)eAssetDataTbl.scroll_text){
						
						// The CSV text is parsed into the scroll data dictionary.
						string dic = m_asset_manager.m_asset_loader.CreateTextData();
						
						TortezaMenuData.ScrollData = TortezaScrollData.ParseToDic(dic);
						
						m_timer = 0;
						m_flow_mode = eFlowMode.asset_bundle_init;
						
						dic = null;
					}else if(m_asset_load_no-1 == (int)eAssetDataTbl.movie_thumbnail_list){
						GameObject obj = m_asset_manager.m_asset_loader.CreateAssetBundleData(false);
						
						TortezaCardList card_list = obj.GetComponent<TortezaCardList>();
						TortezaCardListAsset.SetMovieThumbnailList( card_list );
						
						m_timer = 0;
						m_flow_mode = eFlowMode.asset_bundle_init;
						GameObject.Destroy( obj );
						obj = null;
					}else if(m_asset_load_no-1 == (int)eAssetDataTbl.call_table){
						
						string dic = m_asset_manager.m_asset_loader.CreateTextData();
						
						solvario.CsyCall.SetCallTable(dic);
						
						m_timer = 0;
						m_flow_mode = eFlowMode.asset_bundle_init;
						
						dic = null;
					}else if(m_asset_load_no-1 == (int)eAssetDataTbl.penlight_state_anim){
						string dic = m_asset_manager.m_asset_loader.CreateTextData();
						
						solvario.penlight.CsyPenlightStateAnim.SetStateAnimTable(dic);
						m_timer = 0;
						m_flow_mode = eFlowMode.asset_bundle_init;
						dic = null;
					}else if(m_asset_load_no-1 == (int)eAssetDataTbl.penlight_command){
						string dic = m_asset_manager.m_asset_loader.CreateTextData();
						
						solvario.penlight.CsyPenlightCommand.SetCommandTable(dic);
						m_timer = 0;

						m_flow_mode = eFlowMode.download_close_init;
					
						dic = null;
					}
					
					//あらゆるAssetを破棄する。
					UnityEngine.Resources.UnloadUnusedAssets();

				}
				
				// While a table loads, the dots animate with the list_create text, without the
				// line swap used during the download.
				string dot = string.Empty;
				for(int i = 0; i < m_download_no; i ++){
					dot += ".";
				}
				
				m_download_timer += Time.deltaTime;
				if(m_download_timer >= 0.5f){
					m_download_no = ((m_download_no + 1) % 4);
					m_download_timer = 0;
				}
				
				m_dialog_manager.SetText( TortezaTextTable.GetText(eTextTbl.data_download) + "\n" + TortezaTextTable.GetText(eTextTbl.list_create) + dot );
				
			}else if(m_flow_mode == eFlowMode.warning_dialog_init){
				// One-button warning dialog, reached only on a first launch; it leads on to the
				// download.
				m_dialog_manager.SetDialogType(1);
				m_dialog_manager.SetButtonType(1);
				m_dialog_manager.SetButtonTex(0, 0);
				m_dialog_manager.SetTitle(0);
				m_dialog_manager.SetTextCanvasParentFalse(true);
				m_dialog_manager.SetText( TortezaTextTable.GetText(eTextTbl.init_warning_dialog) );
				m_dialog_manager.Open();
				m_flow_mode = eFlowMode.warning_dialog_wait;
			}else if(m_flow_mode == eFlowMode.warning_dialog_wait){
				if(m_dialog_manager.IsClose()){
					m_dialog_manager.DestroyDialog();
					m_flow_mode = eFlowMode.download_init;
				}

			}else if(m_flow_mode == eFlowMode.login_connect){
				// Sends the login and keeps the screen awake until the flow leaves, which
				// CheckSleep undoes.
				m_connect.LoginResponse();
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				Debug.Log("$$$$$$$ SleepTimeout.NeverSleep");
				m_no_sleep_flg = true;
				m_flow_mode = eFlowMode.login_connect_wait;
			}else if(m_flow_mode == eFlowMode.login_connect_wait){
				// A negative result means no response yet, so this state keeps polling until it is
				// zero or more.
				int login_result = m_connect.GetResponseResult();
				if(login_result >= 0){
					if(!m_connect.GetFailFlg && !m_connect.GetDisposeFlg){
						
						if(login_result == 0){
							TortezaMenuData.UserEnable = false;
							// A forward request triggers one more login; ForwardFlg is set first
							// so this happens only once.
							if(!TortezaMenuData.ForwardFlg && TortezaMenuData.ForwardReqFlg){
								TortezaMenuData.ForwardFlg = true;
								m_flow_mode = eFlowMode.login_connect;
							}else if(!TortezaMenuData.MaintenanceFlg){
								WarningDialogCheck();
							}else{
								// During maintenance the flow exits to the next flow instead of
								// downloading.
								m_next_flow_no = m_next_flow_no_tbl[0];
								m_out_wait_flg = true;
							}
						}else{
							TortezaMenuData.UserEnable = true;
							if(!TortezaMenuData.MaintenanceFlg){
								WarningDialogCheck();
							}else{
								TortezaMenuData.UserEnable = false;
								m_next_flow_no = m_next_flow_no_tbl[0];
								m_out_wait_flg = true;
							}
						}
						
						// These auth checks run after the mode was set above and override it. Each
						// disables the user, exits, and calls CheckSleep itself because the return
						// skips the call at the end of Calc.
						if(TortezaMenuData.UserAuthResult == LoginResponse.AUTH_NG_LOGIN){
							TortezaMenuData.UserEnable = false;
							m_next_flow_no = m_next_flow_no_tbl[0];
							m_out_wait_flg = true;
							CheckSleep();
							return;
						}
						
						int user_id = PlayerPrefs.GetInt("USER_ID");
						// A new-game result while a USER_ID is stored is rewritten to
						// AUTH_NG_LOGIN before the flow exits.
						if(TortezaMenuData.UserAuthResult == LoginResponse.AUTH_OK_NEWGAME && user_id > 0){
							TortezaMenuData.UserEnable = false;
							m_next_flow_no = m_next_flow_no_tbl[0];
							m_out_wait_flg = true;
							TortezaMenuData.UserAuthResult = LoginResponse.AUTH_NG_LOGIN;
							CheckSleep();
							return;
						}
						
						if(TortezaMenuData.UserAuthResult == LoginResponse.AUTH_OK_APP_VER_INVALID){
							TortezaMenuData.UserEnable = false;
							m_next_flow_no = m_next_flow_no_tbl[0];
							m_out_wait_flg = true;
							CheckSleep();
							return;
						}
						
						if(TortezaMenuData.UserAuthResult == LoginResponse.AUTH_OK_DISABLED){
							TortezaMenuData.UserEnable = false;
							m_next_flow_no = m_next_flow_no_tbl[0];
							m_out_wait_flg = true;
							CheckSleep();
							return;
						}
							
					}else{
						// A failed or disposed connection opens the support page and the error
						// dialog, then the login is retried.
						m_flow_mode = eFlowMode.server_not_connect;
					}
				}
				
			}else if(m_flow_mode == eFlowMode.login_after_connect){
				// Same login as login_connect but without the sleep change; a successful wait goes
				// straight to download_init, skipping the first-launch warning.
				m_connect.LoginResponse();
				m_flow_mode = eFlowMode.login_after_connect_wait;
			}else if(m_flow_mode == eFlowMode.login_after_connect_wait){
				int login_result = m_connect.GetResponseResult();
				if(login_result >= 0){

					if(!m_connect.GetFailFlg && !m_connect.GetDisposeFlg){
						if(login_result == 0){
							TortezaMenuData.UserEnable = false;
						}else{
							TortezaMenuData.UserEnable = true;
						}
						//メンテチェック
						if(TortezaMenuData.MaintenanceFlg){
							m_next_flow_no = m_next_flow_no_tbl[0];
							m_out_wait_flg = true;
						}else{
							m_flow_mode = eFlowMode.download_init;
						}

						if(TortezaMenuData.UserAuthResult == LoginResponse.AUTH_OK_APP_VER_INVALID){
							TortezaMenuData.UserEnable = false;
							m_next_flow_no = m_next_flow_no_tbl[0];
							m_out_wait_flg = true;
							CheckSleep();
							return;
						}
						
						if(TortezaMenuData.UserAuthResult == LoginResponse.AUTH_OK_DISABLED){
							TortezaMenuData.UserEnable = false;
							m_next_flow_no = m_next_flow_no_tbl[0];
							m_out_wait_flg = true;
							CheckSleep();
							return;
						}


					}else{
						m_flow_mode = eFlowMode.server_not_connect;

					}
				}
				
			}else if(m_flow_mode == eFlowMode.server_not_connect){
				
				// Opens the support page in the external browser before the error dialog is shown;
				// closing the dialog retries the login.
				Application.OpenURL("http://www.app.example/support/");
				
				m_dialog_manager.SetDialogType(0);
				m_dialog_manager.SetButtonType(1);
				m_dialog_manager.SetTitle(0);
				m_dialog_manager.SetButtonTex(0, 0);
				m_dialog_manager.SetTextCanvasParentFalse(true);
				m_dialog_manager.SetText( TortezaTextTable.GetText(eTextTbl.server_connect_error) );
				m_dialog_manager.Open();
				m_flow_mode = eFlowMode.server_not_connect_wait;
			}else if(m_flow_mode == eFlowMode.server_not_connect_wait){
				if(m_dialog_manager.IsClose()){
					m_dialog_manager.DestroyDialog();
					m_flow_mode = eFlowMode.login_connect;
				}

			}else if(m_flow_mode == eFlowMode.asset_bundle_check_init){

				// Downloads the delete list as text; the next state polls DownloadCompFlg for
				// completion.
				m_asset_manager.m_asset_loader.FileName = C_ASSET_LIST_FILE_NAME;
				m_asset_manager.m_asset_loader.DownloadTextBundle(false);
				
				m_flow_mode = eFlowMode.asset_bundle_check_wait;

				//一時リストを空にする
				m_asset_load_name_list.Clear();
				
				Debug.Log("eFlowMode.asset_bundle_check_init");
				
			}else if(m_flow_mode == eFlowMode.asset_bundle_check_wait){


				Debug.Log("eFlowMode.asset_bundle_check_wait = " + m_asset_manager.m_asset_loader.DownloadCompFlg );

				if(m_asset_manager.m_asset_loader.DownloadCompFlg){
					if( m_asset_manager.m_asset_loader.GetDlOk() ){
						

						//テキストファイルのみの状態
						string tex = m_asset_manager.m_asset_loader.GetText();
						
						//MEMO: テキストファイルのみの状態を文字に変換して一行ずつ配列にする
						string[] txts_arr = null;
						int len;
						
						bool ok_flg = true;
						if(tex != null){

							// Splitting on \n, stripping \r and dropping blank lines turns
							// "v2\r\na.csv\r\n" into ["v2", "a.csv"].
							txts_arr = tex.Split(new char[]{'\n'});
							
							if(txts_arr != null){
								
								len = txts_arr.Length;
								
								//一時リストに格納
								for(int i = 0; i < len; i ++){
									tex = txts_arr[i].Replace("\r", string.Empty).Replace("\n", string.Empty);
									if(tex != string.Empty){
										m_asset_load_name_list.Add(tex);
									}
								}
							}else{
								ok_flg = false;
							}
						}else{
							ok_flg = false;	
						}


						
						if(ok_flg){
							len = m_asset_load_name_list.Count;
							
							Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$$$$ len:" + len);
							
							// On a first run both keys are missing and read as empty strings,
							// which never equal a non-empty token, so the purge runs.
							string old_ver = PlayerPrefs.GetString(C_UNITY_VER);
							string old_unity_ver_str = PlayerPrefs.GetString(C_UNITY_VER_STR);

							bool ok_flg2 = true;
						
							Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$$$$ ini ver:" + (len > 0 ? m_asset_load_name_list[0] : string.Empty));
							Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$$$$ unity ver:" + Application.unityVersion);
							
							// An empty list also counts as a mismatch.
							if(len > 0){
								if(old_ver != m_asset_load_name_list[0]){
									ok_flg2 = false;
								}
							}else{
								ok_flg2 = false;
							}
							
							if(old_unity_ver_str != Application.unityVersion){
								ok_flg2 = false;
							}
							
							if(!ok_flg2){
								m_flow_mode = eFlowMode.asset_bundle_check_delete;
							}else{
								m_flow_mode = eFlowMode.download_wait;
							}
						}else{
							// Unreadable text or a failed download skips the purge and goes on to
							// the download.
							m_flow_mode = eFlowMode.download_wait;
						}
						
						
					}else{
						m_flow_mode = eFlowMode.download_wait;
					}
				}
				
			}else if(m_flow_mode == eFlowMode.asset_bundle_check_delete){
				Debug.Log("eFlowMode.asset_bundle_check_delete");
				
				int cnt = m_asset_load_name_list.Count;

				// Starts at 1 because entry 0 is the version token; only files that exist locally
				// are deleted.
				for(int i = 1; i < cnt; i ++){

					if(m_asset_manager.m_asset_loader.ExistsCheck(m_asset_load_name_list[i])){
						//このバージョン取得だけで必要ないファイル削除
						m_asset_manager.m_asset_loader.DeleteFile(m_asset_load_name_list[i]);
					}

				}

				// Saving both values makes later launches match, so the purge is skipped until
				// either value changes.
				PlayerPrefs.SetString(C_UNITY_VER ,cnt > 0 ? m_asset_load_name_list[0] : string.Empty );
				PlayerPrefs.SetString(C_UNITY_VER_STR ,Application.unityVersion );
				
				m_flow_mode = eFlowMode.download_wait;
			}else if(m_flow_mode == eFlowMode.operation_check_dialog_init){
				string app_type;
				// Any platform other than Android is treated as iPhone, both for this text and for
				// the web page below.
				if(Application.platform == RuntimePlatform.Android){
					app_type = "Android";
				}else{
					app_type = "iPhone";
				}
				m_dialog_manager.SetDialogType(0);
				m_dialog_manager.SetButtonType(1);
				m_dialog_manager.SetTitle(0);
				m_dialog_manager.SetButtonTex(0, 25);
				m_dialog_manager.SetTextCanvasParentFalse(true);
				m_dialog_manager.SetText(app_type + "のユーザー様は\n動作確認機種の確認をお願いします。\n動作確認機種以外はサポート対象外となります。\n動作確認機種は随時更新してまいります。");
				m_dialog_manager.Open();

				m_flow_mode = eFlowMode.operation_check_dialog_wait;

			}else if(m_flow_mode == eFlowMode.operation_check_dialog_wait){
				//ダイアログの終了を待つ
				if(m_dialog_manager.IsClose()){
					m_flow_mode = eFlowMode.operation_check_web_init;
					m_dialog_manager.DestroyDialog();
				}
			}else if(m_flow_mode == eFlowMode.operation_check_web_init){
				string url;
				if(Application.platform == RuntimePlatform.Android){
					url = "WebView/compatiblemodels_andorid.html";
				}else{
					url = "WebView/compatiblemodels_ios.html";
				}
				m_web_view.SetURL(url);
				m_web_view.SetButtonNum(1, false);
				m_web_view.SetText(0, "確認終了");
				m_web_view.SetButtonClose(true);
				m_web_view.Open();
				m_flow_mode = eFlowMode.operation_check_web_wait;
			}else if(m_flow_mode == eFlowMode.operation_check_web_wait){
				if(!m_web_view.GetView()){
					// The device check is done, so the login follows.
					m_flow_mode = eFlowMode.login_connect;
				}
			}
		}
		
		CheckSleep();
	}
	
	/// <summary>
	/// スリープ解除
	/// </summary>
	private void CheckSleep(){
		// Acts only once the flow is marked to leave, and restores the system sleep timeout only
		// if this flow set NeverSleep.
		if(m_out_wait_flg){
			if(m_no_sleep_flg){
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
				Debug.Log("$$$$$$$ SleepTimeout.SystemSetting");
				m_no_sleep_flg = false;
			}
		}
	}

	/// <summary>
	/// データチェック
	/// </summary>
	private void WarningDialogCheck(){
		
		// The absence of the local "card" file is taken as a first launch, which shows the warning
		// dialog before the download.
		bool card_not_load = true;
		
		if(m_asset_manager.m_asset_loader.ExistsCheck("card")){
			card_not_load = false;
		}
		
		if(card_not_load){
			//初回起動
			m_flow_mode = eFlowMode.warning_dialog_init;
			
		}else{
			//2回目以降の起動。前回ダウンロードした情報ですぐにダウンロード開始していい
			m_flow_mode = eFlowMode.download_init;
		}
		
	}
	
	//フローのモード
	private enum eFlowMode{
		/// <summary>
		/// Declaration order matters: the error branch in Calc diverts only the members declared
		/// before download_error_init.
		/// </summary>
		web_init,
		web_btn_wait,
		
		dialog_init,
		dialog_btn_wait,
		
		warning_dialog_init,	//警告ダイアログ初期化
		warning_dialog_wait,	//警告ダイアログ待ち
		
		
		login_connect,
		login_connect_wait,
		
		login_after_connect,
		login_after_connect_wait,

		download_init,
		download_wait,
		
		download_close_init,
		download_close_wait,
		
		download_error_init,
		download_error_btn_wait,
		download_error_close_wait,

		asset_bundle_init,
		asset_bundle_wait,
		
		server_not_connect,
		server_not_connect_wait,
		
		data_hikitugi,
		data_hikitugi_wait,
		
		account_disabled,
		account_disabled_wait,
		
		asset_bundle_check_init,
		asset_bundle_check_wait,
		asset_bundle_check_delete,

		operation_check_dialog_init,
		operation_check_dialog_wait,
		
		operation_check_web_init,
		operation_check_web_wait,
	};
}
