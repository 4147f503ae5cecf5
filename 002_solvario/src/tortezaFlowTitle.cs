/*
 * Runs the title screen as a per-frame state machine on top of TortezaFlowBase. Init reads the
 * login result from TortezaMenuData into flags and starts the background load. InAnimeStartCalc
 * and InAnimeWaitCalc then chain three loads on the single shared m_asset_loader: the background
 * texture, the title call sound and an optional downloaded BGM. Only after these finish do they
 * open the GUI. Calc then handles, in priority order, maintenance, a suspended account, a login
 * locked by migration, an app-version mismatch and finally the m_flow_mode sub-flows. Touches
 * leave the screen by setting m_next_flow_no and m_out_wait_flg.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

public class TortezaFlowTitle : TortezaFlowBase
{
	// m_mode に入れる値 (TortezaFlowBase.MODE_xxx)
	private enum eMenuMode{
		/// <summary>
		/// Both members take the base class mode constants as values, so a cast is enough to store
		/// them in m_mode.
		/// </summary>
		in_anime_wait = MODE_IN_ANIME_WAIT,
		normal = MODE_CALC,
	}
	
	// m_next_flow_no_tbl の添字 (フロー 2 の表: 10 ログイン済み, 3 新規ユーザー)
	private enum eMenuCallBack{
		/// <summary>
		/// The order of members matters, because ScreenTouch uses each member's ordinal as an index
		/// into m_next_flow_no_tbl.
		/// </summary>
		title_login,
		title_new_login,
	}

	/// <summary>
	/// Sub-states that Calc handles once the title is idle, stored as int in m_flow_mode. The
	/// cash_clear, movie_cash_clear, migration and restart states also step through m_flow_mode_no,
	/// and ButtonTouch resets that counter to 0 before entering them.
	/// </summary>
	private enum eFlowMode{
		normal,
		next_flow,
		migration,
		cash_clear_check_dialog_wait,
		cash_clear,
		cash_clear_dialog_wait,
		cash_clear_false_dialog_wait,
		movie_cash_clear,
		movie_cash_clear_dialog,
		movie_cash_clear_dialog_wait,
		movie_cash_clear_false_dialog_wait,
		restart,
	}
	
	//リソースロード状態
	private enum eAssetLoadMode{
		none,
		loading,
		end,
	}
	
	/// <summary>
	/// This is the delay in seconds between the end of the title GUI's opening and the title call
	/// sound. TitleCallCalc counts it down with Time.deltaTime.
	/// </summary>
	private const float C_TITLE_CALL_TIME			= 1.0f;
	/// <summary>
	/// Index of the title GUI in m_gui_base_tbl. Its open and close playback gate the end of the
	/// in-animation and the next_flow exit.
	/// </summary>
	private const int C_GUI_BASE_TITLE				= 0;
	
	/// <summary>
	/// These are relative pages passed to m_web_view.SetURL. Calc picks one by m_iphone_flg when
	/// the login reported an app-version mismatch.
	/// </summary>
	private const string C_VERUP_ANDROID_URL		= "WebView/verup_android_01.html";
	private const string C_VERUP_IOS_URL			= "WebView/verup_ios_01.html";
	
	private const string C_MAINTENANCE_URL			= "WebView/maintenance_01.html";
	
	//ベースＧＵＩクラス配列
	public CguiBase[]					m_gui_base_tbl;
	public CguiBtnBase[]				m_gui_btn_tbl;
	/// <summary>
	/// Init reads entries 0 to 2, so the array needs at least three elements, and each one needs a
	/// non-empty m_sprite_change_list.
	/// </summary>
	public TortezaSpriteChangeList[]		m_sprite_change_tbl;
	
	//ＡＥコントローラー配列
	public prironor.ae.BelvevexAEController[]		m_ae_tbl;
	
	//ダイアログマネージャ。
	public TortezaDialogManager				m_dialog_manager;
	
	//データ引き継ぎ用フローコントロール
	public PelsanexFlowExtMigrationInput		m_migration_input;
	
	//アセット
	public TortezaAssetLoader				m_asset_loader;
	
	//ＷＥＢビュー
	public TortezaWebViewManager			m_web_view;
	
	/// <summary>
	/// InAnimeStartCalc fills entries 0, 1 and 2 with the major, sub and minor version, so at least
	/// three are required.
	/// </summary>
	public TortezaNumberManager[]			m_ver_number_tbl;
	/// <summary>
	/// InAnimeStartCalc activates entries 0 to 2 together with the buttons.
	/// </summary>
	public GameObject[]					m_btn_obj_tbl;
	/// <summary>
	/// BgTexLoadWait swaps in the sprite built from title_bg.png. If the file does not exist, the
	/// sprite already set here stays.
	/// </summary>
	public SpriteRenderer				m_bg_sprite;
	
	//バージョン番号
	private int m_main_ver				= 1;	//メジャー
	/// <summary>
	/// Nothing shown assigns this field, so the middle version number displays as 0.
	/// </summary>
	private int m_sub_ver;						//マイナー
	private int m_minor_ver				= 5;	//バグ修正
	//バージョン番号文字列
	private string m_version_str;
	//バージョン不一致
	private bool m_version_not_match;
	//ｉＰｈｏｎｅ
	private bool m_iphone_flg;
	//WebView初期化フラグ
	private bool m_wev_init_flg;
	//利用不可フラグ
	private bool m_disable_flg;
	//ｎｇログインフラグ
	private bool m_ng_login;
	//ダイアログ表示中フラグ
	private bool m_dialog_flg;
	
	//フローモード
	private int m_flow_mode;
	/// <summary>
	/// This is the step inside the current m_flow_mode. Each state advances it itself, and it is
	/// only meaningful together with m_flow_mode.
	/// </summary>
	private int m_flow_mode_no;
	
	//IOSキーボード
	TouchScreenKeyboard m_keyboard;
	
	//メンコナンスウェブビュー表示フラグ
	private bool m_maintenance_webview_flg;
	//メンコナンス表示フラグ
	private bool m_response_flg;
	/// <summary>
	/// InAnimeStartCalc copies this from TortezaMenuData.MaintenanceFlg. While it is true, Calc
	/// runs only the maintenance branch and returns.
	/// </summary>
	private bool m_mainte_flg;
	
	//背景テクスチャーロード中フラグ
	private bool m_bg_load_flg;
	
	//自動遷移フラグ
	private float m_auto_timer;
	
	//キャッシュクリア出来たか
	private bool m_cach_clear_ok;
	
	//引き継ぎフロー
	private int m_hikitugi_flow;
	
	//SEロード中フラグ
	private bool m_se_load_flg;
	/// <summary>
	/// Set only when the title call bundle loads. m_title_se_flg is raised at the same moment, so
	/// TitleCallCalc never plays it unset.
	/// </summary>
	private TortezaAudioClip m_se_audio;
	//タイトルコールSEフラグ
	private bool m_title_se_flg;
	/// <summary>
	/// Seconds left before the title call plays. It is reset to C_TITLE_CALL_TIME when the opening
	/// playback ends.
	/// </summary>
	private float m_title_call_timer;
	
	//ＢＧＭダウンロード処理中
	private bool m_bgm_dl_flg;
	
	/// <summary>
	/// Carries the notice text from the cache-clear states into movie_cash_clear_dialog. That state
	/// shows whichever message the previous state chose.
	/// </summary>
	private string m_dialog_text;
	
	#region func
	//初期化
	public override void Init()
	{
		base.Init();
		// Selects sprite i on the first entry of change list i, so the three lists show variants
		// 0, 1 and 2 in turn.
		for(int i = 0; i < 3; i++)
		{
			m_sprite_change_tbl[i].m_sprite_change_list[0].SetSprite(i);
		}
		
		// The migration input flow uses this flow's camera, connection and audio objects, so its
		// UI and network calls go through the same instances.
		m_migration_input.TargetCam = TargetCam;
		m_migration_input.SetConnect(m_connect);
		m_migration_input.Init();
		m_migration_input.SetAudioManager(m_audio_manager, m_audio_clip_tbl);
		
		m_flow_mode = (int)eFlowMode.normal;
		// Auto delete is off, so every dialog opened here must be closed and then destroyed
		// explicitly with DestroyDialog. Calc reads GetTouchResult before destroying.
		m_dialog_manager.SetAutoDeleteFlg(false);
		m_dialog_manager.SetAudioManager(m_audio_manager);
		m_dialog_manager.SetAudioClipTbl(m_audio_clip_tbl);
		
		//バージョン番号
		m_version_str = LorvariaHttp.GetAppVersion();
		
		//アイフォンか？
		m_iphone_flg = false;
		// m_iphone_flg only chooses the version-up page. Any other platform, the editor included,
		// gets the Android page.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			m_iphone_flg = true;
		}
		else
		{
			m_iphone_flg = false;
		}
		
		//ログインバージョン不一致か？
		if(TortezaMenuData.UserAuthResult == qualanex.response.LoginResponse.AUTH_OK_APP_VER_INVALID)
		{
			// When this is true, Calc stops at the version-up web view on every frame and never
			// reaches the touch handling below it.
			m_version_not_match = true;
		}
		else
		{
			m_version_not_match = false;
		}
		
		//WebView初期化フラグ
		m_wev_init_flg = false;
		m_web_view.SetCanvasParentFalse(true);
		m_web_view.SetAudio(m_audio_manager, m_audio_clip_tbl);
		
		m_response_flg = false;
		m_auto_timer = 0.0f;
		m_hikitugi_flow = 0;
		
		m_bg_load_flg = false;
		m_bgm_dl_flg = false;
		// The background load starts here. The title call and BGM loads reuse the same
		// m_asset_loader, and each starts only after the previous one ends.
		BgTexLoadInit();
		
		m_se_load_flg = false;
		m_title_se_flg = false;
		
		TortezaMenuData.AutoEventWebViewNo = 0;
		
		m_disable_flg = false;
		m_ng_login = false;
		// When both flags are set, m_ng_login wins in InAnimeWaitCalc and in ButtonTouch.
		if(TortezaMenuData.UserAuthResult == qualanex.response.LoginResponse.AUTH_OK_DISABLED)
		{
			m_disable_flg = true;
		}
		if(TortezaMenuData.UserAuthResult == qualanex.response.LoginResponse.AUTH_NG_LOGIN)
		{
			m_ng_login = true;
		}
	}
	
	//背景テクスチャーロード初期化
	private void BgTexLoadInit()
	{
		// The flag makes a repeated call while a load is pending do nothing. m_bg_load_flg stays
		// true until BgTexLoadWait sees the load finish or the file missing.
		if(m_bg_load_flg == false)
		{
			string file_name;
			
			file_name = "title_bg.png";
			
			m_asset_loader.FileName = file_name;
			m_asset_loader.LocalLoadBundle(0);
			m_bg_load_flg = true;
		}
	}
	
	//背景テクスチャーロードの待ち
	private void BgTexLoadWait()
	{
		if(m_bg_load_flg == true)
		{
			if(m_asset_loader.ExistsFileFlg == true)
			{
				//テクスチャのロード完了まで待つ
				if(m_asset_loader.GetLoadComp() == true)
				{
					Texture2D tex;
					Sprite sprite;
					
					tex = m_asset_loader.CreateTexture2D();
					// The sprite covers a fixed 640 by 1136 pixel rect from the texture's
					// bottom-left corner. The pivot is centred and there is one pixel per world
					// unit.
					sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, 640.0f, 1136.0f), new Vector2(0.5f, 0.5f), 1.0f);
					if(sprite != null)
					{
						m_bg_sprite.sprite = sprite;
					}
					
					m_bg_load_flg = false;
				}
			}
			else
			{
				// If the file does not exist, the wait ends without changing the background
				// sprite.
				m_bg_load_flg = false;
			}
		}

		// This runs in the same call that ends the background wait. InAnimeStartCalc polls only
		// while m_bg_load_flg is true, so the title call load starts once.
		if(m_bg_load_flg == false)
		{
			TitleCallSeLoadInit();
		}
	}
	
	//ＢＧＭのアセットロード初期化
	private void BgmLoadInit()
	{
		// A load starts only when bgm_dl.unity3d exists locally. Otherwise, if a downloaded BGM
		// was in use, the basic BGM replaces it as a loop on the bgm channel and BgmDlUseFlg is
		// cleared.
		if(m_bgm_dl_flg == false)
		{
			string file_name = "bgm_dl.unity3d";
			
			if(m_asset_loader.ExistsCheck(file_name) == true)
			{
				m_asset_loader.FileName = file_name;
				m_asset_loader.LocalLoadBundle(0);
				m_bgm_dl_flg = true;
			}
			else
			{
				if(TortezaMenuData.BgmDlUseFlg == true)
				{
					m_audio_manager.IStop2D(4);
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.bgm_basic), (int)TortezaMenuData.eChannel.bgm, true);
					TortezaMenuData.BgmNo = 18;
				}
				TortezaMenuData.BgmDlUseFlg = false;
			}
		}
	}
	
	//BGMロードの待ち
	private void BgmLoadWait()
	{
		// InAnimeWaitCalc polls this every frame while m_bgm_dl_flg is true.
		if(m_bgm_dl_flg == true)
		{
			if(m_asset_loader.ExistsFileFlg == true)
			{
				//アセットバンドルのロード完了まで待つ
				if(m_asset_loader.GetLoadComp() == true)
				{
					GameObject prefab;
					
					prefab = m_asset_loader.CreateAssetBundleData(false);
					
					m_bgm_dl_flg = false;
					
					TortezaAudioClip bgm_clip;
					
					// The bundle must carry a TortezaAudioClip component; the clip is kept in
					// TortezaMenuData so later screens can reuse it.
					bgm_clip = prefab.GetComponent<TortezaAudioClip>();
					
					// The clip is stored before playing, and BgmDlUseFlg is set. This lets the
					// missing-file branches later know that a downloaded BGM must be swapped back
					// to the basic one.
					TortezaMenuData.BgmDlClip = bgm_clip;
					//bgmがリソースフォルダにあったらそれに差し替え
					m_audio_manager.IStop2D(4);
					m_audio_manager.IPlay2D(bgm_clip.m_audio_clip, (int)TortezaMenuData.eChannel.bgm, true);
					
					TortezaMenuData.BgmDlUseFlg = true;
				}
			}
			else
			{
				// The loader reports the file as missing. This takes the same fallback as
				// BgmLoadInit, and clearing the flag ends the BGM wait.
				m_bgm_dl_flg = false;
				if(TortezaMenuData.BgmDlUseFlg == true)
				{
					m_audio_manager.IStop2D(4);
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.bgm_basic), (int)TortezaMenuData.eChannel.bgm, true);
					TortezaMenuData.BgmNo = 18;
				}
				TortezaMenuData.BgmDlUseFlg = false;
			}
		}
	}

	//タイトルコール初期化
	private void TitleCallSeLoadInit()
	{
		string file_name;
		int color_num;
		int i;
		int[] color_num_ary = new int[6];
		int[] color_bit_tbl = {1, 2, 4, 8, 16, 32};
		// coin keeps 1 only when color_num is 0, which neither branch below leaves. Each entry of
		// color_bit_tbl is a single bit, so the file names end in 1, 2, 4, 8, 16 or 32.
		int coin = 1;
		
		if(TortezaMenuData.UserEnable == true)
		{
			color_num = 0;
			// With a user logged in, the array holds one entry: the bit for the deck leader's
			// colour, which must be 0 to 5. For example, colour 3 gives coin 8 and loads
			// "title_call_8.unity3d".
			color_num_ary[color_num++] = color_bit_tbl[TortezaMenuData.GetDeckLeaderColorNo(TortezaMenuData.UseDeckNo)];
		}
		else
		{
			color_num = 6;
			for(i = 0; i < 6; i++)
			{
				color_num_ary[i] = color_bit_tbl[i];
			}
		}
		
		if(color_num > 0)
		{
			int ran;
			
			// With int arguments, Random.Range excludes the maximum. color_num 1 always gives 0,
			// and color_num 6 gives 0 to 5. For example, ran 2 picks coin 4.
			ran = Random.Range(0, color_num);
			coin = color_num_ary[ran];
		}
		
		if(m_se_load_flg == false)
		{
			file_name = "title_call_" + coin.ToString() + ".unity3d";
			
			m_asset_loader.FileName = file_name;
			m_asset_loader.LocalLoadBundle(0);
			m_se_load_flg = true;
			
			Debug.Log("load " + file_name);
		}
	}
	
	//タイトルコールの待ち
	private void TitleCallSeLoadWait()
	{
		if(m_se_load_flg == true)
		{
			if(m_asset_loader.ExistsFileFlg == true)
			{
				//アセットバンドルのロード完了まで待つ
				if(m_asset_loader.GetLoadComp() == true)
				{
					GameObject prefab;
					
					prefab = m_asset_loader.CreateAssetBundleData(false);
					// The loaded object is parented to this flow's object, so it is removed along
					// with that object.
					prefab.transform.parent = this.gameObject.transform;
					m_se_audio = prefab.GetComponent<TortezaAudioClip>();
					
					m_se_load_flg = false;
					// This arms the title call. The countdown itself is only set when
					// InAnimeWaitCalc sees the opening end.
					m_title_se_flg = true;
					
					Debug.Log("load ok");
				}
			}
			else
			{
				// When the bundle is missing, m_se_audio and m_title_se_flg stay as they were, so
				// no title call is armed.
				m_se_load_flg = false;
				Debug.Log("load ng");
			}
		}
	
		// This is the next link in the load chain. The BGM load starts once the title call load
		// has finished or been skipped.
		if(m_se_load_flg == false)
		{
			BgmLoadInit();
		}
	}
	
	//インアニメ開始計算
	protected override void InAnimeStartCalc()
	{
		int i;
		
		// Until the background load ends, this only polls it and returns. The GUI therefore opens
		// with the loaded sprite already in place.
		if(m_bg_load_flg == true)
		{
			BgTexLoadWait();
			return;
		}
		
		m_gui_base_tbl[C_GUI_BASE_TITLE].Open();
		
		if(m_ae_tbl != null)
		{
			for(i = 0; i < m_ae_tbl.Length; i++)
			{
				m_ae_tbl[i].Play();
			}
		}
		
		if(m_gui_btn_tbl != null)
		{
			for(i = 0; i < m_gui_btn_tbl.Length; i++)
			{
				m_gui_btn_tbl[i].Open();
			}
		}
		
		m_btn_obj_tbl[0].SetActive(true);
		m_btn_obj_tbl[1].SetActive(true);
		m_btn_obj_tbl[2].SetActive(true);
		
		m_ver_number_tbl[0].SetNumber(m_main_ver);
		m_ver_number_tbl[1].SetNumber(m_sub_ver);
		m_ver_number_tbl[2].SetNumber(m_minor_ver);
		
		m_mainte_flg = TortezaMenuData.MaintenanceFlg;
		
		// Switching to in_anime_wait means the opening part above runs only once.
		m_mode = (int)eMenuMode.in_anime_wait;
	}

	//インアニメ待ち
	protected override void InAnimeWaitCalc()
	{
		// The sound loads are drained first. TitleCallSeLoadWait may start the BGM load, so a
		// later frame then waits on BGM before the opening playback is checked.
		if(m_se_load_flg == true)
		{
			TitleCallSeLoadWait();
			return;
		}
		
		if(m_bgm_dl_flg == true)
		{
			BgmLoadWait();
			return;
		}
		
		// Once the opening playback has ended, the screen goes idle and exactly one follow-up
		// starts. That is the migration-lock dialog, the suspension dialog, or the maintenance
		// page, which does nothing without maintenance. Both dialogs cancel the title call.
		if(m_gui_base_tbl[C_GUI_BASE_TITLE].IsOpenPlaying() == false)
		{
			m_mode = (int)eMenuMode.normal;
			
			if(m_ng_login == true)
			{
				HikitugiDialogOpen();
				m_title_se_flg = false;
			}
			else if(m_disable_flg == true)
			{
				DisableDialogOpen();
				m_title_se_flg = false;
			}
			else
			{
				MaintenanceWebViewOpen();
			}
			
			// Auto skip also cancels the title call, because Calc will touch the screen by itself
			// after 0.25 seconds.
			if(TortezaMenuData.AutoTitleSkip == true)
			{
				m_title_se_flg = false;
			}
			
			m_title_call_timer = C_TITLE_CALL_TIME;
		}
	}
	
	//タイトルコール再生
	private void TitleCallCalc()
	{
		// Each frame the timer loses Time.deltaTime. On the first frame it is at or below 0, the
		// clip plays once without looping on the title channel, and the flag stops any repeat.
		if(m_title_se_flg == true)
		{
			if(m_title_call_timer > 0.0f)
			{
				m_title_call_timer -= Time.deltaTime;
			}
			else
			{
				m_title_se_flg = false;
				m_audio_manager.IPlay2D(m_se_audio.m_audio_clip, (int)TortezaMenuData.eChannel.title, false);
			}
		}
	}
	
	//計算
	protected override void Calc()
	{
		// Maintenance overrides everything and forces UserEnable off. After the page closes, a tap
		// sends LoginResponse and GetResponseResult is polled. A result of 0 or more ends the
		// wait: flow 1 follows if maintenance has lifted, otherwise the page reopens.
		if(m_mainte_flg == true)
		{
			TortezaMenuData.UserEnable = false;
			
			if(m_maintenance_webview_flg == true)
			{
				if(m_web_view.GetView() == false)
				{
					m_maintenance_webview_flg = false;
				}
			}
			else
			{
				if(m_response_flg == false)
				{
					if(Input.GetMouseButtonDown(0))
					{
						if(m_response_flg == false)
						{
							m_connect.LoginResponse();
							m_response_flg = true;
						}
					}
				}
				else
				{
					int res;
					
					res = m_connect.GetResponseResult();
					if(res >= 0)
					{
						m_response_flg = false;
						
						if(TortezaMenuData.MaintenanceFlg == false)
						{
							//次のフローにいく。
							m_next_flow_no = 1;
							m_out_wait_flg = true;
						}
						else
						{
							MaintenanceWebViewOpen();
						}
					}
				}
			}
			
			return;
		}
		
		// The title call only counts down when no maintenance is active.
		TitleCallCalc();
		
		//利用不可フラグ
		if(m_disable_flg == true)
		{
			if(m_dialog_flg == true)
			{
				if(m_dialog_manager.IsClose() == true)
				{
					m_dialog_manager.DestroyDialog();

					m_dialog_flg = false;
				}
			}
			else
			{
				if(Input.GetMouseButtonDown(0))
				{
					DisableDialogOpen();
				}
			}
		}
		
		//ログイン失敗
		if(m_ng_login == true)
		{
			if(m_dialog_flg == true)
			{
				if(m_dialog_manager.IsClose() == true)
				{
					int touch;
					
					touch = m_dialog_manager.GetTouchResult();
					m_dialog_manager.DestroyDialog();
					
					if(m_hikitugi_flow == 1)
					{
						if(touch == TortezaDialogManager.C_YES)
						{
							m_dialog_flg = false;
							HikitugiDialogOpen();
						}
						else
						{
							m_dialog_flg = false;
							m_hikitugi_flow = 3;
						}
					}
					else if(m_hikitugi_flow == 2)
					{
						m_next_flow_no = 0;
						m_out_wait_flg = true;
						m_dialog_flg = false;
					}
				}
			}
			
			if(m_hikitugi_flow == 3)
			{
				if(Input.GetMouseButtonDown(0))
				{
					m_hikitugi_flow = 0;
					HikitugiDialogOpen();
				}
			}
			
			return;
		}
		
		//アプリバージョン不一致
		if(m_version_not_match == true)
		{
			if(m_wev_init_flg == false)
			{
				if(m_wipe_manager.IsWipeAnime() == false)
				{
					string url;
					
					if(m_iphone_flg == false)
					{
						url = C_VERUP_ANDROID_URL;
					}
					else
					{
						url = C_VERUP_IOS_URL;
					}
					
					m_web_view.SetURL(url);
					m_web_view.SetButtonNum(1, true);
					m_web_view.SetText(0, "閉じる");
					m_web_view.Open();
					
					m_wev_init_flg = true;
				}
			}
			else
			{
				if(m_web_view.GetView() == false)
				{
					if(Input.GetMouseButtonDown(0))
					{
						m_wev_init_flg = false;
					}
				}
			}
			
			return;
		}
		
		// ScreenTouch has already chosen m_next_flow_no. The exit is raised only when the title
		// GUI is no longer playing its close.
		if(m_flow_mode == (int)eFlowMode.next_flow)
		{
			if(m_gui_base_tbl[C_GUI_BASE_TITLE].IsClosePlaying() == false)
			{
				m_out_wait_flg = true;
			}
		}
		else if(m_flow_mode == (int)eFlowMode.normal)
		{
			if(TortezaMenuData.AutoTitleSkip == true)
			{
				// The timer accumulates frame time. Once it reaches 0.25 seconds, a screen touch
				// is simulated once and the flag is cleared so it does not repeat.
				if(m_auto_timer >= 0.25f)
				{
					ScreenTouch();
					TortezaMenuData.AutoTitleSkip = false;
				}
				else
				{
					m_auto_timer += Time.deltaTime;
				}
			}
		}
		else if(m_flow_mode == (int)eFlowMode.migration)
		{
			// Step 0 waits for the migration input to close. On success it shows a notice and
			// moves to step 1; otherwise the screen returns to normal.
			if(m_flow_mode_no == 0)
			{
				if(m_migration_input.IsClose() == true)
				{
					//成否ダイアログ
					if(m_migration_input.GetMigrationFlg() == true)
					{
						m_dialog_manager.SetDialogType((int)TortezaDialogManager.eDialogType.one);
						m_dialog_manager.SetButtonType((int)TortezaDialogManager.eButtonType.center);
						m_dialog_manager.SetTitle(TortezaDialogManager.C_TITLE_INFO);
						m_dialog_manager.SetButtonTex(0, TortezaDialogManager.C_BUTTON_CLOSE);
						m_dialog_manager.SetTextCanvasParentFalse(true);
						m_dialog_manager.SetText("ユーザーの引き継ぎを行いました。\n再起動します。");
						m_dialog_manager.Open();
						m_flow_mode_no = 1;
					}
					else
					{
						m_flow_mode = (int)eFlowMode.normal;
					}
				}
			}
			else if(m_flow_mode_no == 1)
			{
				// After the notice closes, list and value data are reset and the user is marked
				// disabled. The screen then leaves through flow 0.
				if(m_dialog_manager.IsClose() == true)
				{
					Debug.Log("restart");
					TortezaMenuData.InitListData();
					TortezaMenuData.UserEnable = false;
					m_next_flow_no = 0;
					m_out_wait_flg = true;
					TortezaMenuData.ValInit();

					m_dialog_manager.DestroyDialog();
				}
			}
		}
		else if(m_flow_mode == (int)eFlowMode.cash_clear_check_dialog_wait)
		{
			if(m_dialog_manager.IsClose() == true)
			{
				int touch;
				
				touch = m_dialog_manager.GetTouchResult();
				
				// On YES, cash_clear starts at step 0, which ButtonTouch has already set.
				if(touch == TortezaDialogManager.C_YES)
				{
					m_flow_mode = (int)eFlowMode.cash_clear;
				}
				else
				{
					m_flow_mode = (int)eFlowMode.normal;
				}

				m_dialog_manager.DestroyDialog();
			}
		}
		else if(m_flow_mode == (int)eFlowMode.cash_clear)
		{
			if(m_flow_mode_no == 0)
			{
				// Before the result is known, the state moves to the wait for the YES/NO dialog.
				// On failure it is overwritten with the one-button failure wait.
				m_cach_clear_ok = m_asset_loader.CashClear();
				m_flow_mode = (int)eFlowMode.cash_clear_dialog_wait;
				
				if(m_cach_clear_ok == false)
				{
					m_dialog_manager.SetDialogType((int)TortezaDialogManager.eDialogType.one);
					m_dialog_manager.SetButtonType((int)TortezaDialogManager.eButtonType.center);
					m_dialog_manager.SetTitle(TortezaDialogManager.C_TITLE_INFO);
					m_dialog_manager.SetButtonTex(0, TortezaDialogManager.C_BUTTON_CLOSE);
					m_dialog_manager.SetTextCanvasParentFalse(true);
					m_dialog_manager.SetText("キャッシュクリアに失敗しました。");
					m_dialog_manager.Open();
					m_flow_mode = (int)eFlowMode.cash_clear_false_dialog_wait;
				}
				else
				{
					m_dialog_manager.SetDialogType((int)TortezaDialogManager.eDialogType.two);
					m_dialog_manager.SetButtonType((int)TortezaDialogManager.eButtonType.horizontal);
					m_dialog_manager.SetTitle(TortezaDialogManager.C_TITLE_INFO);
					m_dialog_manager.SetButtonTex(0, TortezaDialogManager.C_BUTTON_YES);
					m_dialog_manager.SetButtonTex(1, TortezaDialogManager.C_BUTTON_NO);
					m_dialog_manager.SetTextCanvasParentFalse(true);
					m_dialog_manager.SetText("キャッシュをクリアしました。\n\nダウンロードした映像データを\nすべて削除しますか？\n\n<color=red>※映像データは、その他の映像データ管理で\n個別に削除と再ダウンロードが可能です。</color>");
					m_dialog_manager.Open();
				}
			}
		}
		else if(m_flow_mode == (int)eFlowMode.cash_clear_dialog_wait)
		{
			if(m_dialog_manager.IsClose() == true)
			{
				// YES goes on to delete movie data. NO shows the restart notice through
				// movie_cash_clear_dialog with its own text.
				if(m_dialog_manager.GetTouchResult() == TortezaDialogManager.C_YES)
				{
					m_flow_mode = (int)eFlowMode.movie_cash_clear;
				}
				else
				{
					m_dialog_text = "データの再ダウンロードのため、\n再起動します。";
					m_flow_mode = (int)eFlowMode.movie_cash_clear_dialog;
				}

				m_dialog_manager.DestroyDialog();
			}
		}
		else if(m_flow_mode == (int)eFlowMode.cash_clear_false_dialog_wait)
		{
			if(m_dialog_manager.IsClose() == true)
			{
				// A failed clear closes back to the normal title without a restart.
				m_flow_mode = (int)eFlowMode.normal;
				m_dialog_manager.DestroyDialog();
			}
		}
		else if(m_flow_mode == (int)eFlowMode.movie_cash_clear)
		{
			if(m_flow_mode_no == 0)
			{
				// Unlike cash_clear, success opens no dialog here. It stores the text and lets
				// movie_cash_clear_dialog open the notice on the next frame.
				m_cach_clear_ok = m_asset_loader.CashClearMovie();
				m_flow_mode = (int)eFlowMode.movie_cash_clear_dialog_wait;
				
				if(m_cach_clear_ok == false)
				{
					m_dialog_manager.SetDialogType((int)TortezaDialogManager.eDialogType.one);
					m_dialog_manager.SetButtonType((int)TortezaDialogManager.eButtonType.center);
					m_dialog_manager.SetTitle(TortezaDialogManager.C_TITLE_INFO);
					m_dialog_manager.SetButtonTex(0, TortezaDialogManager.C_BUTTON_CLOSE);
					m_dialog_manager.SetTextCanvasParentFalse(true);
					m_dialog_manager.SetText("キャッシュクリアに失敗しました。");
					m_dialog_manager.Open();
					m_flow_mode = (int)eFlowMode.movie_cash_clear_false_dialog_wait;
				}
				else
				{
					m_dialog_text = "映像データをすべて削除しました。\nデータの再ダウンロードのため、\n再起動します。";
					m_flow_mode = (int)eFlowMode.movie_cash_clear_dialog;
				}
			}
		}
		else if(m_flow_mode == (int)eFlowMode.movie_cash_clear_dialog)
		{
			// The state changes before the dialog is built, so the dialog opens only once. Both
			// restart paths then wait in movie_cash_clear_dialog_wait.
			m_flow_mode = (int)eFlowMode.movie_cash_clear_dialog_wait;
			
			m_dialog_manager.SetDialogType((int)TortezaDialogManager.eDialogType.one);
			m_dialog_manager.SetButtonType((int)TortezaDialogManager.eButtonType.center);
			m_dialog_manager.SetTitle(TortezaDialogManager.C_TITLE_INFO);
			m_dialog_manager.SetButtonTex(0, TortezaDialogManager.C_BUTTON_CLOSE);
			m_dialog_manager.SetTextCanvasParentFalse(true);
			m_dialog_manager.SetText(m_dialog_text);
			m_dialog_manager.Open();
		}
		else if(m_flow_mode == (int)eFlowMode.movie_cash_clear_dialog_wait)
		{
			if(m_dialog_manager.IsClose() == true)
			{
				// Every path through the cache clear that reaches this state leaves through flow
				// 0.
				m_out_wait_flg = true;
				m_next_flow_no = 0;
				m_dialog_manager.DestroyDialog();
			}
		}
		else if(m_flow_mode == (int)eFlowMode.restart)
		{
			//リスタート
			if(m_flow_mode_no == 0)
			{
				m_dialog_manager.SetDialogType((int)TortezaDialogManager.eDialogType.two);
				m_dialog_manager.SetButtonType((int)TortezaDialogManager.eButtonType.horizontal);
				m_dialog_manager.SetTitle(TortezaDialogManager.C_TITLE_INFO);
				m_dialog_manager.SetButtonTex(0, TortezaDialogManager.C_BUTTON_YES);
				m_dialog_manager.SetButtonTex(1, TortezaDialogManager.C_BUTTON_NO);
				m_dialog_manager.SetTextCanvasParentFalse(true);
				m_dialog_manager.SetText("ユーザーデータを削除して\nゲームをはじめから遊びますか？\n※しゃちほ小判や、手に入れたカードも\nすべて消えてしまいます。\n※ダウンロードした楽曲データなどは\n残ります。");
				m_dialog_manager.Open();
				m_flow_mode_no = 1;
			}
			else if(m_flow_mode_no == 1)
			{
				if(m_dialog_manager.IsClose() == true)
				{
					if(m_dialog_manager.GetTouchResult() == TortezaDialogManager.C_YES)
					{
						m_flow_mode_no = 2;
					}
					else if(m_dialog_manager.GetTouchResult() == TortezaDialogManager.C_NO)
					{
						m_flow_mode = (int)eFlowMode.normal;
					}

					m_dialog_manager.DestroyDialog();
				}
			}
			else if(m_flow_mode_no == 2)
			{
				m_dialog_manager.SetDialogType((int)TortezaDialogManager.eDialogType.one);
				m_dialog_manager.SetButtonType((int)TortezaDialogManager.eButtonType.horizontal);
				m_dialog_manager.SetTitle(TortezaDialogManager.C_TITLE_INFO);
				m_dialog_manager.SetButtonTex(0, TortezaDialogManager.C_BUTTON_YES);
				m_dialog_manager.SetButtonTex(1, TortezaDialogManager.C_BUTTON_NO);
				m_dialog_manager.SetTextCanvasParentFalse(true);
				m_dialog_manager.SetText("本当によろしいですか？");
				m_dialog_manager.Open();
				m_flow_mode_no = 3;
			}
			else if(m_flow_mode_no == 3)
			{
				if(m_dialog_manager.IsClose() == true)
				{
					if(m_dialog_manager.GetTouchResult() == TortezaDialogManager.C_YES)
					{
						m_flow_mode_no = 4;
						// The saved user id and password are deleted and the tutorial is reset
						// before the result notice opens. The data is already gone when the notice
						// appears.
						PlayerPrefs.DeleteKey(CConstant.PARAM_USER_ID);
						PlayerPrefs.DeleteKey(CConstant.PARAM_PASSWORD);
						
						TortezaMenuData.SetTutorialChapterNo(0);
						TortezaMenuData.InitTutorialFlgDebug();
						
						TortezaMenuData.ValInit();
					}
					else if(m_dialog_manager.GetTouchResult() == TortezaDialogManager.C_NO)
					{
						m_flow_mode = (int)eFlowMode.normal;
					}

					m_dialog_manager.DestroyDialog();
				}
			}
			else if(m_flow_mode_no == 4)
			{
				m_dialog_manager.SetDialogType((int)TortezaDialogManager.eDialogType.one);
				m_dialog_manager.SetButtonType((int)TortezaDialogManager.eButtonType.center);
				m_dialog_manager.SetTitle(TortezaDialogManager.C_TITLE_INFO);
				m_dialog_manager.SetButtonTex(0, TortezaDialogManager.C_BUTTON_CLOSE);
				m_dialog_manager.SetTextCanvasParentFalse(true);
				m_dialog_manager.SetText("ユーザーデータを削除しました。");
				m_dialog_manager.Open();
				m_flow_mode_no = 5;
				//ユーザカードリストのみNOTREMOVEにしちゃう
				int[] ary = {
							(int)TortezaFlowCardMenu.eNotRemoveCardId.user_card_get1, 
							(int)TortezaFlowCardMenu.eNotRemoveCardId.user_card_get2, 
							(int)TortezaFlowCardMenu.eNotRemoveCardId.user_card_get3, 
							(int)TortezaFlowCardMenu.eNotRemoveCardId.user_card_get4, 
							(int)TortezaFlowCardMenu.eNotRemoveCardId.user_card_get5, 
							(int)TortezaFlowCardMenu.eNotRemoveCardId.user_card_get6};
				TortezaCardListAsset.GetCardList().SetNotRemoveId(ary);
			}
			else if(m_flow_mode_no == 5)
			{
				if(m_dialog_manager.IsClose() == true)
				{
					m_flow_mode = (int)eFlowMode.normal;
					m_dialog_manager.DestroyDialog();
					// After the notice, auto skip is set and UserEnable is off. The normal state
					// therefore calls ScreenTouch after 0.25 seconds, which routes by the stored
					// user id.
					TortezaMenuData.InitListData();
					TortezaMenuData.UserEnable = false;
					TortezaMenuData.AutoTitleSkip = true;
				}
			}
		}
	}
	
	//タッチ処理
	private void ScreenTouch()
	{
		// The touch sound plays even when maintenance then makes the touch do nothing.
		m_audio_manager.IPlay2D(
			m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
		
		if(TortezaMenuData.MaintenanceFlg == true)
		{
			return;
		}
		
		if(m_mainte_flg == true)
		{
			return;
		}
		
		// A logged-in user takes the login entry of the table. Otherwise the entry depends on
		// whether the stored user id equals CConstant.C_USER_ID_NEW.
		if(TortezaMenuData.UserEnable == true)
		{
			m_next_flow_no = m_next_flow_no_tbl[(int)eMenuCallBack.title_login];
		}
		else
		{
			if(PlayerPrefs.GetInt(CConstant.PARAM_USER_ID) == CConstant.C_USER_ID_NEW)
			{
				m_next_flow_no = m_next_flow_no_tbl[(int)eMenuCallBack.title_new_login];
			}
			else
			{
				//非ログイン状態でユーザ切り替えしていた場合のみ遷移
				m_flow_mode = (int)eFlowMode.restart;
			}
		}
		
		// Calc's next_flow state waits for the title GUI's close playback before raising
		// m_out_wait_flg.
		m_flow_mode = (int)eFlowMode.next_flow;
	}
	
	//ボタンタッチ処理
	private void ButtonTouch(int no)
	{
		m_audio_manager.IPlay2D(
			m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
		
		if(TortezaMenuData.MaintenanceFlg == true)
		{
			return;
		}

		// Buttons are ignored while the login is locked by migration. The locked state has its own
		// dialog loop in Calc.
		if(m_ng_login == true)
		{
			return;
		}
		
		Debug.Log("button touch = " + no);
		
		// Every button sub-flow starts from step 0. Button 0 is migration, 1 is the cache clear
		// and 2 is the user-data reset.
		m_flow_mode_no = 0;
		
		if(no == 0)
		{
			//データ引き継ぎ入力
			m_migration_input.StartInAnime();
			// Calc's migration step 0 waits for this input UI to report IsClose.
			m_flow_mode = (int)eFlowMode.migration;
		}
		else if(no == 1)
		{
			//キャッシュクリアしますか
			m_dialog_manager.SetDialogType((int)TortezaDialogManager.eDialogType.two);
			m_dialog_manager.SetButtonType((int)TortezaDialogManager.eButtonType.horizontal);
			m_dialog_manager.SetTitle(TortezaDialogManager.C_TITLE_INFO);
			m_dialog_manager.SetButtonTex(0, TortezaDialogManager.C_BUTTON_YES);
			m_dialog_manager.SetButtonTex(1, TortezaDialogManager.C_BUTTON_NO);
			m_dialog_manager.SetTextCanvasParentFalse(true);
			m_dialog_manager.SetText("表示や動作が不安定な場合は、\nキャッシュクリアをお願いします。\n\nキャッシュクリアをすると、\nデータの再ダウンロードが必要になります。\nキャッシュクリアを行いますか？");
			m_dialog_manager.Open();
			
			// Calc reads the answer once the dialog closes and destroys it there.
			m_flow_mode = (int)eFlowMode.cash_clear_check_dialog_wait;
		}
		else if(no == 2)
		{
			m_flow_mode = (int)eFlowMode.restart;
		}
	}
	
	//メンコナンスウェブビュー表示
	private void MaintenanceWebViewOpen()
	{
		// Does nothing without global maintenance. The page opens only while
		// m_maintenance_webview_flg is false, and Calc clears that flag when the view is no longer
		// shown.
		if(TortezaMenuData.MaintenanceFlg == false)
		{
			return;
		}
		
		if(m_maintenance_webview_flg == false)
		{
			m_title_se_flg = false;
			string url;
			
			url = C_MAINTENANCE_URL;
			m_web_view.SetURL(url);
			m_web_view.SetButtonNum(1, true);
			m_web_view.SetText(0, "閉じる");
			m_web_view.Open();
		}
		
		m_maintenance_webview_flg = true;
	}

	//引き継ぎ用ダイアログオープン
	private void HikitugiDialogOpen()
	{
		// The m_dialog_flg guard prevents a second dialog over an open one. Calc clears the flag
		// before calling this again.
		if(m_dialog_flg == false)
		{
			if(m_hikitugi_flow == 0)
			{
				m_dialog_manager.SetDialogType((int)TortezaDialogManager.eDialogType.two);
				m_dialog_manager.SetButtonType((int)TortezaDialogManager.eButtonType.horizontal);
				m_dialog_manager.SetTitle(TortezaDialogManager.C_TITLE_INFO);
				m_dialog_manager.SetButtonTex(0, TortezaDialogManager.C_BUTTON_BIRTHOFUSER_DELETE);
				m_dialog_manager.SetButtonTex(1, TortezaDialogManager.C_BUTTON_BIRTHOFUSER_NODELETE);
				m_dialog_manager.SetTextCanvasParentFalse(true);
				m_dialog_manager.SetText("このユーザーデータは引き継ぎされたため、\n使用することはできません。\nユーザーデータを削除しますか？");
				m_dialog_manager.Open();
				m_hikitugi_flow = 1;
				m_dialog_flg = true;
			}
			else if(m_hikitugi_flow == 1)
			{
				m_dialog_manager.SetDialogType((int)TortezaDialogManager.eDialogType.two);
				m_dialog_manager.SetButtonType((int)TortezaDialogManager.eButtonType.center);
				m_dialog_manager.SetTitle(TortezaDialogManager.C_TITLE_INFO);
				m_dialog_manager.SetButtonTex(0, TortezaDialogManager.C_BUTTON_CLOSE);
				m_dialog_manager.SetTextCanvasParentFalse(true);
				m_dialog_manager.SetText("ユーザーデータを削除しました。\n再起動します。");
				m_dialog_manager.Open();
				
				// The deletion happens when the notice opens, before the player closes it.
				PlayerPrefs.DeleteKey(CConstant.PARAM_USER_ID);
				PlayerPrefs.DeleteKey(CConstant.PARAM_PASSWORD);
				
				TortezaMenuData.SetTutorialChapterNo(0);
				TortezaMenuData.InitTutorialFlgDebug();
				
				m_hikitugi_flow = 2;
				m_dialog_flg = true;
			}
		}
	}
	
	//使用禁止ダイアログオープン
	private void DisableDialogOpen()
	{
		// Repeated taps while the notice is open do not stack dialogs. Calc clears m_dialog_flg
		// when the dialog closes.
		if(m_dialog_flg == false)
		{
			m_dialog_manager.SetDialogType((int)TortezaDialogManager.eDialogType.one);
			m_dialog_manager.SetButtonType((int)TortezaDialogManager.eButtonType.center);
			m_dialog_manager.SetTitle(TortezaDialogManager.C_TITLE_INFO);
			m_dialog_manager.SetButtonTex(0, TortezaDialogManager.C_BUTTON_CLOSE);
			m_dialog_manager.SetTextCanvasParentFalse(true);
			m_dialog_manager.SetText("このアカウントは停止中です。");
			m_dialog_manager.Open();
			m_dialog_flg = true;
		}
	}
	#endregion
}
