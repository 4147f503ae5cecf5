/*
 * Drives the extra-menu top screen: a scrolling list of up to eight pooled buttons, the shared
 * main-menu buttons, and the jumps to other flows, in-app web pages or a support inquiry mail.
 * Init builds the buttons and reads the flow-number table. The base class then calls the in/out
 * animation steps and Calc once per frame according to m_mode. Every touch goes through HitCheck,
 * which maps the list index to a texture code and, through m_flow_tbl, to either a flow number or
 * an in-place action. ExtDataLoadCalc runs a small load state machine for ext.ini alongside these
 * steps, and the support mail is built from that file's text.
 */
using UnityEngine;

public class TortezaFlowExtTop : TortezaFlowBase
{
	// m_mode に入れる値 (TortezaFlowBase.MODE_xxx)
	private enum eMode
	{
		in_anime_wait = MODE_IN_ANIME_WAIT,
		idle = MODE_CALC,
		out_anime_wait = MODE_OUT_ANIME_WAIT,
		out_end = MODE_OUT_ANIME_END,
	}

	private enum eObjTbl
	{
		btn01,
		btn02,
		btn03,
		btn04,
		btn05,
		btn06,
		btn_bottom,
		btn_top,
		scroll_waku,
		scroll_bar
	}

	/// <summary>
	/// Values 6 to 16 are used as indices into m_next_tbl, not as flow numbers; the negative values
	/// are actions HitCheck handles without leaving this screen.
	/// </summary>
	private enum eNextFlow
	{
		member_list = 6,
		serial_code = 7,
		oshi_change = 8,
		picture_book_top = 9,
		title = 10,
		option_top = 11,
		data_migration = 12,
		setup = 13,
		movie_manager = 14,
		achievement = 15,
		player_detile = 16,
		web_view = -2,
		support = -3,
	}

	private enum eExtDataFlow
	{
		none,
		load_wait,
		end,
	}

	/// <summary>
	/// State of the support inquiry. Calc runs only one state per frame and pauses list scrolling
	/// while the state is not none.
	/// </summary>
	private enum eSupport
	{
		none,
		response_start,
		response_wait,
		mail_open,
		response_error,
	}

	private const int C_BUTTON_NUM = 8;		// 表示するボタンの数
	private const int C_BUTTON_VIEW_NUM = 6;	// 表示する数
	private const float C_BUTTON_ITV = 120.0f;	// ボタンの間隔
	private const float C_SCROLL_OFS = 324.0f;	// スクロールするオフセット値
	private const float C_SCROLL_CHECK = 15.0f;	// 入力判定しなくなるドラック量
	private const float C_MAX_SCROLL_SPEED = 60.0f;	// 最大の速度
	private const float C_SCROLL_DECAY = 0.95f;	// スクロール減速値

	public CguiBase m_in_out;						// アニメ
	public CguiBase m_scroll_gui_base;					// スクロール開閉
	public GameObject[] m_obj_tbl;					// GUIオブジェクトテーブル
	public RectTransform m_scroll_rect;						// スクロールバー
	public TortezaMaskCommonBG m_mask_top;						// マスク制御クラス
	public TortezaMaskCommonBG m_mask_bottom;					// マスク制御クラス
	public TortezaWebViewManager m_web_view;					// WebViewクラス
	public TortezaDialogManager m_dialog_manager;				// ダイアログ管理層
	public GameObject m_btn_pre;							// ボタンプレハブ
	public TortezaScroll m_scroll_obj;						// スクロールオブジェクトクラス
	public GameObject[] m_parent_tbl;						// 親テーブル
	public TortezaAssetLoader m_asset_loader;					// アセットローダークラス

	private CguiBtnBase[] m_btn_base_tbl;						// ボタンスクリプトテーブル
	private TortezaSpriteChangeList[] m_sprite_list_tbl;			// スプライトリストテーブル
	private prironor.ui.BelvevexUIButtonAdvanced[] m_btn_adv_tbl;	// ボタンアドバンストスクリプトテーブル
	private string[] m_ext_ini_str_tbl;									// INIファイル（文字）
	
	/// <summary>
	/// One texture code per list entry, in display order. Each code also indexes m_flow_tbl,
	/// m_web_view_url_tbl and m_wipe_tbl, which therefore need at least 22 entries (codes 0 to 21).
	/// </summary>
	private int[] m_tex_tbl = new int[]{20,19,1,2,				// テクスチャテーブル
		0,4,8,9,7,10,12,6,11,13,
		14,15,21,17,18};
	/// <summary>
	/// Indexed by texture code. For example, code 20 gives player_detile (16), so HitCheck returns
	/// m_next_tbl[16]. Code 5 gives -1, so touching it does nothing.
	/// </summary>
	private int[] m_flow_tbl = new int[]{(int)eNextFlow.oshi_change,(int)eNextFlow.picture_book_top,(int)eNextFlow.member_list,(int)eNextFlow.web_view,
		(int)eNextFlow.option_top,-1,(int)eNextFlow.web_view,(int)eNextFlow.serial_code,
		(int)eNextFlow.setup,(int)eNextFlow.movie_manager,(int)eNextFlow.data_migration,(int)eNextFlow.web_view,(int)eNextFlow.support,(int)eNextFlow.title,
		(int)eNextFlow.web_view,(int)eNextFlow.web_view,(int)eNextFlow.web_view,(int)eNextFlow.web_view,(int)eNextFlow.web_view,(int)eNextFlow.achievement,(int)eNextFlow.player_detile,(int)eNextFlow.web_view,};
	protected int[] m_next_tbl;									// メニューで選択されたボタンのINDEX先のフローNOのテーブル

	/// <summary>
	/// Indexed by texture code. Only codes that map to web_view in m_flow_tbl need a non-empty
	/// path.
	/// </summary>
	private string[] m_web_view_url_tbl = new string[]{string.Empty,string.Empty,string.Empty,
		"WebView/WordList.html",string.Empty,string.Empty,"WebView/HelpList_apply.html",string.Empty,
		string.Empty,string.Empty,string.Empty,"WebView/link_top01.html"		// 最新情報
		,string.Empty,string.Empty,"WebView/Agree.html","WebView/Privacy_Policy.html",		// 利用規約&プライバシーポリシー
		string.Empty,"WebView/Fund_settlement_method.html",
		"WebView/Specified_Commercial_Transaction_Law.html",string.Empty,string.Empty,"WebView/credit.html"};						// 特定商取引法に基づく表記
	/// <summary>
	/// Indexed by texture code. true (codes 0 and 13) forces a wipe transition when that entry
	/// leads to another flow.
	/// </summary>
	private bool[] m_wipe_tbl = new bool[]{true,false,false, false,false,false,false,false,false,false,false,false,false,true,false,false,false,false,false,false,false,false};

	/// <summary>
	/// Holds the touched entry's index in the scrolling list, not its visible slot; -1 means none.
	/// </summary>
	private int m_button_touch_no;					// 選択されたボタンの場所（0〜5）
	private bool m_button_touch_flg;					// 選択されたまたフラグ
	private float m_scroll_init_pos;					// ドラック開始位置
	private int m_scroll_point;						// スクロール地点
	private float m_scroll_speed;						// スクロール速度
	private bool m_scroll_flg;						// スクロールフラグ
	private bool m_wipe;								// ワイプ遷移フラグ
	private int m_ext_data_flow;						// 追加データ読み込みフロー

	private GameObject[] m_btn_obj_tbl;						// ボタンオブジェクトテーブル
	private TortezaButtonBase[] m_btn_base_scr_tbl;					// ボタンスクリプトテーブル
	private int m_support_flow;							// サポート用のフロー番号

	public override void Init()
	{
		base.Init();

		m_wipe_auto_cancel_flg = true;

		m_ext_ini_str_tbl = new string[2];
		m_ext_ini_str_tbl[0] = string.Empty;
		m_ext_ini_str_tbl[1] = string.Empty;

		int i,num;
		// ファイルに記載されているデータを数値に置き換える
		num = int.Parse(m_data_str_tbl[2]);
		// The data table holds a count at [2] followed by that many flow numbers. For example, "3"
		// reads [3], [4] and [5]. HitCheck indexes this array by m_flow_tbl values up to 16, so
		// the data needs at least 17 entries.
		if(num > 0){
			m_next_tbl = new int[num];
			for(i = 0; i < num; i++){
				int a = 3 + i;
				m_next_tbl[i] = int.Parse(m_data_str_tbl[a]);
			}
		}

		// ダイアログ制御
		m_dialog_manager.SetAutoDeleteFlg(false);
		// Dialogs are kept after closing; the support error path destroys them itself.
		m_dialog_manager.SetAudioManager(m_audio_manager);
		m_dialog_manager.SetAudioClipTbl(m_audio_clip_tbl);
		m_dialog_manager.SetTextCanvasParentFalse(true);

		// ボタンスクリプトを取得する
		m_btn_base_tbl = new CguiBtnBase[C_BUTTON_NUM];
		// Each clone is parented to m_parent_tbl[i]. ButtonUpdate loops over m_parent_tbl.Length,
		// so that table must hold exactly C_BUTTON_NUM entries.
		m_sprite_list_tbl = new TortezaSpriteChangeList[C_BUTTON_NUM];
		m_btn_adv_tbl = new prironor.ui.BelvevexUIButtonAdvanced[C_BUTTON_NUM];
		m_scroll_obj.m_move_obj_tbl = new GameObject[C_BUTTON_NUM];
		m_btn_obj_tbl = new GameObject[C_BUTTON_NUM];
		m_btn_base_scr_tbl = new TortezaButtonBase[C_BUTTON_NUM];

		for(i = 0; i < C_BUTTON_NUM; i++){
			m_btn_obj_tbl[i] = (GameObject)Instantiate(m_btn_pre);
			m_scroll_obj.m_move_obj_tbl[i] = m_btn_obj_tbl[i];
			m_btn_obj_tbl[i].transform.parent = m_parent_tbl[i].transform;
			m_btn_obj_tbl[i].transform.localPosition = new Vector3(0,0,0);
			m_btn_base_scr_tbl[i] = m_btn_obj_tbl[i].GetComponent<TortezaButtonBase>();
			m_btn_base_tbl[i] = m_btn_obj_tbl[i].GetComponent<CguiBtnBase>();
			m_sprite_list_tbl[i] = m_btn_obj_tbl[i].GetComponent<TortezaSpriteChangeList>();
			m_btn_adv_tbl[i] = m_btn_obj_tbl[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
		}

		// List.Remove drops only the first element equal to texture code 7, so the list becomes
		// one entry shorter and every later entry shifts up by one index.
		if (!TortezaMenuData.ActiveInvite) {
			//友達紹介を表示しない
			System.Collections.Generic.List<int> tmp = new System.Collections.Generic.List<int> (); 
			tmp.AddRange (m_tex_tbl);
			tmp.Remove(7);
			m_tex_tbl = tmp.ToArray ();
		}

		if (TortezaMenuData.ActiveInvite == true) {
			m_web_view_url_tbl [6] = "WebView/HelpList.html";
		}

		// ボタンの場所（0〜5）を初期化する
		m_button_touch_no = -1;

		// 選択されたまたフラグをOFF
		m_button_touch_flg = false;

		// スクロール地点を初期化する
		m_scroll_point = 0;

		// The list length is set after the optional removal so the scroll range matches the
		// visible entries.
		m_scroll_obj.m_max_pos_num = m_tex_tbl.Length;
		m_scroll_obj.ResetScroll();
		// Restores the page saved in OutAnimeStartCalc.
		m_scroll_obj.InitScrollSet(TortezaMenuData.ExtTopPageNo);

		m_web_view.SetCanvasParentFalse(true);

		m_web_view.SetAudio(m_audio_manager,m_audio_clip_tbl);

		TortezaMenuData.SetDetailPrevMode(0);

		m_ext_data_flow = (int)eExtDataFlow.none;

		m_support_flow = (int)eSupport.none;

		// The first call only starts the ext.ini download; later calls from the per-frame steps
		// poll it.
		ExtDataLoadCalc();

		TortezaMenuData.SetSelectParam(8,0);
	}

	protected override void InAnimeStartCalc()
	{
		// ワイプ遷移
		if(m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim)
		{
			// Plays the wipe out only if the previous flow left a wipe covering the screen.
			m_wipe_manager.WipeOutPlay();
		}

		// GUI開ける
		m_in_out.Open();
		m_scroll_gui_base.Open();

		for(int i = 0; i < m_btn_base_tbl.Length; i++){
			m_btn_base_tbl[i].Open();
		}

		ButtonUpdate();

		m_mode = (int)eMode.in_anime_wait;

		ExtDataLoadCalc();
	}

	protected override void InAnimeWaitCalc()
	{
		// 入力チェック
		HitCheck();

		ExtDataLoadCalc();

		// アニメ終了待ち
		if(!m_in_out.IsOpenPlaying()){
			m_mode = (int)eMode.idle;
		}
	}

	protected override void OutAnimeStartCalc()
	{
		// These destinations, and any flow from 100 to 199, always use a wipe; otherwise m_wipe is
		// set only by HitCheck through m_wipe_tbl.
		if(m_next_flow_no == (int)eNextFlow.option_top || m_next_flow_no == (int)eNextFlow.data_migration || m_next_flow_no/100 == 1 ||
			m_next_flow_no == (int)eNextFlow.title || m_next_flow_no == (int)eNextFlow.setup || m_next_flow_no == (int)eNextFlow.movie_manager){
			// ワイプ遷移
			m_wipe = true;
		}

		// ワイプ遷移
		if(m_wipe){
			// Flow 2 places the wipe at z -600 before playing it.
			if(m_next_flow_no == 2){
				m_wipe_manager.SetPos(new Vector3(0,0,-600));
			}
			m_wipe_manager.SetWipeInEnable(true);
			m_wipe_manager.WipeInPlay();
		}

		// Saves the scroll page so the next Init reopens the list at the same place.
		TortezaMenuData.ExtTopPageNo = m_scroll_obj.GetScrollPoint();

		// GUI閉じる
		m_in_out.Close();
		m_scroll_gui_base.Close();

		// タグモードを外部遷移待ちに設定
		m_mode = (int)eMode.out_anime_wait;

		TitleClose();
	}

	protected override void OutAnimeWaitCalc()
	{
		// 入力チェック
		HitCheck();

		// アニメ終了待ち
		if(!m_in_out.IsClosePlaying() && !m_main_menu.IsClosePlaying()){
			// Both the screen GUI and the shared main menu must finish closing before the base may
			// change flows.
			m_mode = (int)eMode.out_end;
		}
	}

	protected override void Calc()
	{
		int ret;
		bool change_flg = false;

		// 入力チェック
		ret = HitCheck();

		ExtDataLoadCalc();

		if(ret >= 0){
			// Results 0 to 5 are main-menu slots and are mapped through m_next_tbl. Touching the
			// slot of the current flow does nothing.
			if(ret >= 0 && ret < C_BUTTON_VIEW_NUM){
				if(m_next_tbl[ret] != m_this_flow_no){
					m_next_flow_no = m_next_tbl[ret];
					change_flg = true;
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
				}
			}else if(ret != 9999){
				m_next_flow_no = ret;
				change_flg = true;
			}

			if(change_flg){
				m_out_wait_flg = true;
			}
		}

		if (m_support_flow == (int)eSupport.none){
			// スクロール演算
			m_scroll_obj.Calc();

			// While the list is moving, all buttons are reopened each frame.
			if(m_scroll_obj.GetScrollFlg()){
				for(int i = 0; i < C_BUTTON_NUM; i++)
				{
					m_btn_base_tbl[i].Open();
				}
			}

			// スクロール地点が変化したか
			if(m_scroll_obj.GetScrollChangeFlg()){
				// Refills sprites and button numbers only when the scroll point changes, not every
				// frame.
				ButtonUpdate();
			}
		} else if(m_support_flow == (int)eSupport.response_start){
			m_connect.InquityResponse();
			m_support_flow = (int)eSupport.response_wait;
		}else if(m_support_flow == (int)eSupport.response_wait){
			// A negative result means the response is still pending, so the state stays at
			// response_wait.
			int ret_code = m_connect.GetResponseResult();
			if(ret_code >= 0){
				if(ret_code == 0){	// 失敗
					m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_close,true,string.Empty);
					m_dialog_manager.Open();
					m_support_flow = (int)eSupport.response_error;
				}else if(ret_code == 1){	// 成功

					m_support_flow = (int)eSupport.mail_open;
				}
			}
		} else if(m_support_flow == (int)eSupport.mail_open){
			// サーバーから帰ってきたデータに変更する
			string[] add;
			string subject,body;
			// The subject is the first ext.ini field with "ID" replaced by the inquiry id. The
			// body repeats the subject, a newline, then the second field, and both are sent to the
			// support address.
			qualanex.response.InquiryResponse m_data = TortezaMenuData.GetInquiryResponse ();
			subject = m_ext_ini_str_tbl [0];
			subject = subject.Replace ("ID", m_data.historyInquiryId.ToString ());
			body = subject  + "\n"+ m_ext_ini_str_tbl [1];
			add = new string[1];
			add [0] = TortezaMenuData.SupportMailAddress;
			prironor.utility.BelvevexMail.OpenMail(add,subject, body);

			m_support_flow = (int)TortezaFlowExtTop.eSupport.none;
		}else if(m_support_flow == (int)eSupport.response_error){
			// リトライするか
			if(m_dialog_manager.IsClose()){
				if(m_dialog_manager.GetTouchResult() == 0){
				}

				m_support_flow = (int)eSupport.none;
				m_dialog_manager.DestroyDialog();
			}
		}
	}

	private void ButtonUpdate()
	{
		int i,ary, last, parent_table_num;
		// Slots 0 to last-1 show entries point to point+last-1. The last slot shows the entry just
		// above the window. For example, with 8 slots and point 3, slots 0 to 6 show entries 3 to
		// 9 and slot 7 shows entry 2.
		int point = m_scroll_obj.GetScrollPoint();
		parent_table_num = m_parent_tbl.Length;
		last = parent_table_num - 1;
		for(i = 0; i < parent_table_num; i++)
		{
			if(i == last){
				if(point > 0){
					ary = point - 1;
				}else{
					ary = 0;
				}
			}else{
				ary = i + point;
			}

			// Slots past the end of the list are hidden rather than given a texture.
			if(ary < m_scroll_obj.m_max_pos_num && ary < m_tex_tbl.Length)
			{
				m_btn_obj_tbl[i].SetActive(true);
				m_sprite_list_tbl[i].m_sprite_change_list[0].SetSprite(m_tex_tbl[ary]);
				m_btn_base_scr_tbl[i].SetButtonNo(ary);
			}else{
				m_btn_obj_tbl[i].SetActive(false);
			}
		}
	}

	private void SetButtonEnable(int no, bool flg)
	{
		if(!flg){
			// Before input is turned off, the button is reopened so it does not stay in a pressed
			// look.
			m_btn_base_tbl[no].Open();
		}
		m_btn_adv_tbl[no].Enabled = flg;
	}

	private void SetButtonAllEnable(bool flg)
	{
		for(int i = 0; i < C_BUTTON_NUM; i++){
			SetButtonEnable(i,flg);
		}
	}

	private int HitCheck()
	{
		int ret = -1;
		int i,ret2;
		int tex_code = 0;

		for(i = 0; i < 7; i++){
			ret2 = m_main_btn_scr[i].GetHitNo();
			if(ret2 >= 0){
				ret = ret2;
				break;
			}
		}

		// The final result starts from the main-menu touch result; the list buttons may replace it
		// below.
		ret = m_main_menu.GetTouchResult();
		// A non-negative GetButtonNo is taken as the touched list index. If several buttons report
		// one, the last one wins.
		for(i = 0; i < C_BUTTON_NUM; i++){
			ret2 = m_btn_base_scr_tbl[i].GetButtonNo();
			if(ret2 >= 0){
				// SEを鳴らす
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);

				m_button_touch_no = ret2;
				m_button_touch_flg = true;
			}
		}

		if(m_button_touch_flg){
		if(m_button_touch_no >= 0){
			// For example, list index 0 gives texture code 20, flow index 16, and result
			// m_next_tbl[16].
			tex_code = m_tex_tbl[m_button_touch_no];
			if(m_flow_tbl[tex_code] >= 0){
				Debug.Log ("tbl num = " + m_next_tbl.Length);
				Debug.Log ("next flow = " + m_flow_tbl[tex_code]);
					ret = m_next_tbl[m_flow_tbl[tex_code]];
					if(m_wipe_tbl[tex_code]){
						m_wipe = true;
					}

				// When the target flow is 2, the change is started here directly and -1 is
				// returned, so Calc does not act on it again.
				if(m_next_tbl[m_flow_tbl[tex_code]] == 2)   //VIPソースを表示の際、タイトルにすぐ戻る問題対応
				{
					m_next_flow_no = ret;
					m_out_wait_flg = true;
					ret = -1;
				}
				}else if(m_flow_tbl[tex_code] == (int)eNextFlow.web_view){
					m_web_view.SetURL(m_web_view_url_tbl[tex_code]);
					m_web_view.SetButtonNum(1, false);
					m_web_view.SetText(0, "閉じる");
					m_web_view.SetButtonClose(true);
					m_web_view.Open();
				}else if(m_flow_tbl[tex_code] == (int)eNextFlow.support){
					m_support_flow = (int)eSupport.response_start;
				} 
			}
				// The touch is consumed here, so each press is handled once.
				m_button_touch_flg = false;
			}

		return ret;
	}

	private void TouchButton(int no)
	{
		// Converts a visible slot to a list index; the result is handled on the next HitCheck.
		m_button_touch_no = no + m_scroll_point;
		m_button_touch_flg = true;
	}

	private void ExtDataLoadCalc()
	{
		// Runs once per call: none starts the download, load_wait polls it, and end does nothing,
		// so repeated calls are cheap.
		if(m_ext_data_flow == (int)eExtDataFlow.none){
			m_asset_loader.FileName = "ext.ini";
			m_asset_loader.DownloadTextBundle(false);
			m_ext_data_flow = (int)eExtDataFlow.load_wait;
		}else if(m_ext_data_flow == (int)eExtDataFlow.load_wait){
			if(m_asset_loader.DownloadCompFlg){
				if(m_asset_loader.GetDlOk()){
					string data = (string)m_asset_loader.GetText();
					if(data != null){
						
						string[] data1 = data.Split('\n');					// 改行で区切って「INIファイルを分割化」
						// Only the first line of ext.ini is used; any carriage return is removed
						// before splitting. Its comma-separated fields replace the two empty
						// strings set in Init.
						data = data1[0].Replace("\r", string.Empty).Replace("\n", string.Empty);
							m_ext_ini_str_tbl = data.Split(',');			// 「INIファイルを分割化」をカンマで区切って
					}
				}
				else
				{
					Debug.Log("can not download. filename:" + m_asset_loader.FileName);
				}
				
				
				// The state ends even if the download fails, leaving the empty strings from Init
				// in place.
				m_ext_data_flow = (int)eExtDataFlow.end;
			}
		}
	}
}
