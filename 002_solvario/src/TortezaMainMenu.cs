/*
 * Runs the main menu layer. Open brings up the buttons, header bar, gauges and counters, and Close
 * hides them again. Update runs every frame: it copies rank, currencies, name, stamina and gauge
 * values from TortezaMenuData, moves the info ticker while the menu is open, and refreshes the
 * event, gacha and friend badges. A button click is stored by ButtonHit and read once by
 * GetButtonHitFlow, which clears it. Stamina regeneration works in two steps: CpCheck first
 * catches up from TortezaMenuData.UserUpdateTime after CpCheckFlg is cleared, then counts down one
 * second at a time. SceneOutCheck and OnApplicationPause save that countdown and clear the flag
 * again.
 */
using qualanex.entity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main menu layer: header and footer bars, six navigation buttons, counters, the experience and
/// stamina gauges with the regeneration countdown, the news ticker and the badges. Update polls
/// TortezaMenuData every frame, so the displays follow shared data rather than events.
/// </summary>
public class TortezaMainMenu : MonoBehaviour
{
	// ボタン編集用テータス
	private const int C_BUTTON_MAIN_TEX = 0;
	private const int C_BUTTON_EFF_TEX = 1;

	// GUIナンバー
	private const int C_GUI_KOBAN = 0;
	private const int C_GUI_COIN = 1;
	private const int C_GUI_KON = 2;
	private const int C_GUI_EXP = 3;
	private const int C_GUI_ST = 4;

	// 選択ボタンリザルト用ナンバー
	private const int C_FLOW_HOME_BUTTON = 0;
	private const int C_FLOW_LIVE_BUTTON = 1;
	private const int C_FLOW_MEMBER_BUTTON = 2;
	private const int C_FLOW_FANMAP_BUTTON = 3;
	private const int C_FLOW_SHOP_BUTTON = 4;
	private const int C_FLOW_EXT_BUTTON = 5;

	// タイトルモード
	private const int C_TITLE_MODE_WAIT = 0;
	private const int C_TITLE_MODE_VIEW = 1;

	// タイトルスプライト系ナンバー
	private const int C_TITLE_SPRITE_BAR = 0;
	private const int C_TITLE_SPRITE_FONT = 1;

	/// <summary>
	/// Sizes m_button_next_flow and the sprite loop in Open. Start indexes m_button_next_flow with
	/// the length of m_ui_btn_tbl, so that array may hold at most six buttons.
	/// </summary>
	private const int C_MAIN_BUTTON_NUM = 6;
	private const int C_GUI_NUM = 5;
	private const int C_TEXT_OBJ_INFO = 0;
	private const int C_TEXT_OBJ_NAME = 1;
	/// <summary>
	/// Ticker speed in units per second. At this speed, text that starts at 650 takes about 4.3
	/// seconds to reach 0.
	/// </summary>
	private const float C_TEXT_SCROLL_SPEED = 150.0f;
	private const float C_TEXT_SCROLL_WAIT_TIME = 0.0f;

	// 編集用テータス
	private int m_hit_no = -1;		//! ヒットしたボタンナンバー

	public CguiBase m_in_out;										//! メインのオープンクローズ


	public CguiBtnBase[] m_btn_tbl;									//! ボタン関連のコリジョンなど
	public TortezaSpriteChangeList[] m_sprite_change_tbl;

	public CguiBase[] m_gui_tbl;									//! コインや宝石などのGUI要素

	public prironor.ui.BelvevexUIButtonAdvanced[] m_ui_btn_tbl;
	public TortezaNumberManager[] m_number_tbl;
	public CguiBase m_title_bar;
	public GameObject m_back_btn_obj;
	public TortezaSpriteChangeList m_title_sprite;
	public GameObject m_common_bg_obj;
	public GameObject[] m_black_tbl;
	public GameObject m_canvas;
	public GameObject m_sub_canvas;
	public GameObject[] m_sta_time_obj_tbl;
	public GameObject m_title_bar_obj;
	public TortezaTextBase[] m_text_obj_tbl;
	public RectTransform m_info_text_rect;
	public GameObject[] m_top_menu_obj_tbl;
	public GameObject[] m_bottom_menu_obj_tbl;
	public prironor.ui.BelvevexQuadRepeater m_exp_gage;
	public prironor.ui.BelvevexQuadRepeater m_sta_gage;
	public prironor.audio.BelvevexAudioManager m_audio_manager;
	public TortezaAudioClipTbl m_audio_clip_tbl;
	public TortezaPushCall m_push_notify_manager;
	public GameObject[] m_rank_obj_tbl;
	public GameObject[] m_z_move_obj_tbl;
	public LanrarelExpWindow m_exp_win;
	public GameObject m_gacha_news;
	public GameObject m_friend_sinsei_obj;
	public TortezaTextBase m_friend_sinsei_num;
	public GameObject m_event_obj;

	/// <summary>
	/// Indexes into m_number_tbl, so the inspector array needs at least eight entries in this
	/// order.
	/// </summary>
	private enum eNumber			//! ナンバーGUIの配列ナンバー
	{
		rank = 0,				//! ランク
		koban = 1,				//! 虹石数
		coin = 2,				//! コイン数
		kon = 3,				//! 絵名
		st_min = 4,				//! スタミナ分
		st_sec = 5,				//! スタミナ秒
		st_now = 6,				//! 現在のスタミナ
		st_max = 7,				//! スタミナ最大値
	};

	// ボタンの次フローナンバー
	int[] m_button_next_flow;

	// オープンフラグ
	private bool m_open_flg;

	// 選択リザルトされるフローNo
	private int m_next_flow_no;

	// 変数群
	private int m_title_mode;		//! タイトルのモード

	/// <summary>
	/// Set by SetSubTitle and applied to the title bar sprites only when TitleOpen runs.
	/// </summary>
	int m_board_color_no;
	int m_board_font_no;

	// インフォ系
	int m_info_mode;				//! インフォのモード
	/// <summary>
	/// Counts up in ticker mode 0 (waiting up to 0.5 s) and down in mode 2.
	/// </summary>
	float m_info_timer;				//! インフォのタイマー
	float m_info_x_pos;				//! インフォのＸ座標
	/// <summary>
	/// Starts as the text's preferred width and shrinks by 100 at every pause. The ticker keeps
	/// scrolling while it stays above zero.
	/// </summary>
	float m_info_str_len;			//! インフォの文字列長
	/// <summary>
	/// The x position where the current scroll leg stops. Each further leg moves it 100 further
	/// left, and the last leg moves it 120.
	/// </summary>
	float m_info_ter_pos;			//! インフォのしまいの位置

	// 体力計算系
	int m_next_sec;
	/// <summary>
	/// Collects real elapsed seconds between frames. One second is taken off per frame once it
	/// reaches 1.
	/// </summary>
	float m_sec_timer;
	/// <summary>
	/// True while the stamina countdown runs. It turns false once Cp reaches MaxCp.
	/// </summary>
	bool m_stamina_calc_flg;

	// ユーザデータ
	TortezaUserData m_my_user;

	// ON・OFFフラグ
	bool m_top_enable;
	bool m_bottom_enable;

	// オープンできないフラグ
	bool m_open_disable;

	// ADVボタン
	prironor.ui.BelvevexUIButtonAdvanced m_back_adv_ae;
	prironor.ae.BelvevexAEController	m_common_bg;

	// テキスト系
	Text[] m_text_tbl;
	Text m_text_scr;
	bool init_text_flg;

	/// <summary>
	/// Set by SetSubTitleNow. Update then shows or hides the back button from m_back_flg and clears
	/// this flag.
	/// </summary>
	bool m_back_req_flg;

	// スクロールテキスト系
	int m_scroll_text_id;
	int m_scroll_text_no;
	/// <summary>
	/// How many consecutive entries the current message block has. It is the modulus for the
	/// cycling in SetNextInfoText and GetRandomInfoText.
	/// </summary>
	int m_scroll_text_num;
	bool m_scroll_enable;
	// スクロールするべきデータのリスト
	List< TortezaScrollData.eView > m_scroll_view_list;				

	// タイマー系
	DateTime m_old_calc_time;

	// バック要素
	bool m_back_flg = true;

	// 他からの操作用
	int m_touch_button_id = -1;		//! どのボタンがタッチされたか

	public enum eZMoveObjTbl
	{
		home_btn = 0,	//!
		live_btn,		//!
		member_btn,	//!
		friend_btn,	//!
		shop_btn,		//!
		ext_btn,		//!
	};

	/**
	 * @brief	Awake関数
	 */
	void Awake()
	{
		// 遷移先のフローナンバーの設定
		m_title_mode = C_TITLE_MODE_WAIT;
		// Flow numbers 10 to 15 become the click payloads in Start. SetInfoTextFlow maps the same
		// numbers to message blocks.
		m_button_next_flow = new int[ C_MAIN_BUTTON_NUM ];

		m_button_next_flow[ 0 ] = 10;
		m_button_next_flow[ 1 ] = 11;
		m_button_next_flow[ 2 ] = 12;
		m_button_next_flow[ 3 ] = 13;
		m_button_next_flow[ 4 ] = 14;
		m_button_next_flow[ 5 ] = 15;

		ResetButtonHit();

		m_common_bg = m_common_bg_obj.GetComponent< prironor.ae.BelvevexAEController >();
	}

	/**
	 * @brief	Start関数
	 */
	void Start()
	{
		int i0;

		if( m_ui_btn_tbl != null )
		{
			for( i0=0;i0<m_ui_btn_tbl.Length;i0++ )
			{
				// The flow number is an int read at registration, so a later SetButtonFlow call
				// does not change what an already registered button sends.
				m_ui_btn_tbl[ i0 ].AddInputDelegate< int >( prironor.ui.eEventType.CLICK, ButtonHit, m_button_next_flow[ i0 ] );
			}
		}

		// Can be null when the object has no such component. Update and GetBackBtnStateNormal both
		// handle that case.
		m_back_adv_ae = m_back_btn_obj.GetComponent< prironor.ui.BelvevexUIButtonAdvanced >();
		m_top_enable = true;
		m_bottom_enable = true;
		m_open_disable = false;

		m_scroll_enable = false;
	}

	void InitText()
	{
		// Only the first call builds the Text objects. ResetInfoText calls this, so the first Open
		// triggers it.
		if( init_text_flg )
		{
			return;
		}

		init_text_flg = true;
		int i0;

		if( m_text_obj_tbl != null )
		{
			m_text_tbl = new Text[ m_text_obj_tbl.Length ];

			for( i0=0;i0<m_text_obj_tbl.Length;i0++ )
			{
				m_text_obj_tbl[ i0 ].SetCanvasParentFalse( true );
				m_text_obj_tbl[ i0 ].CreateText();
				m_text_tbl[ i0 ] = m_text_obj_tbl[ i0 ].GetTextScr();
				// Texts start hidden. Open enables them again.
				m_text_obj_tbl[ i0 ].SetEnable( false );
			}
		}

		m_info_mode = 0;
		m_info_timer = 0.0f;
		// A starting offset only. ResetInfoText later sets 800 and SetInfoText sets 650.
		m_info_x_pos = 900.0f;
		m_text_obj_tbl[ C_TEXT_OBJ_INFO ].m_ofs_pos.x = m_info_x_pos;
	}

	/**
	 * @brief	Update関数
	 */
	void Update()
	{
		// The ticker only advances while the menu is open. Stamina and counters update even when
		// it is closed.
		if( m_open_flg )
		{
			InfoTextCalc();
		}

		UpdateNumber();

		GachaBtnUpdate();

		// TouchButton uses the same condition to send flow 11 to the event flow.
		if( ( TortezaMenuData.EventTopFlowNo > 0 ) && ( TortezaMenuData.NotEventEndFlg == true ) )
		{
			m_event_obj.SetActive( true );
		}
		else
		{
			m_event_obj.SetActive( false );
		}

		if( m_back_req_flg )
		{
			if( m_back_adv_ae != null )
			{
				if( m_back_adv_ae.State == prironor.ui.eUIButtonState.NORMAL )
				{
					m_back_btn_obj.SetActive( m_back_flg );
					m_back_req_flg = false;
				}
				else
				{
					// When the back button is not in its NORMAL state, m_btn_tbl[6] is opened
					// before the back button is shown. m_btn_tbl therefore needs at least seven
					// entries.
					m_btn_tbl[ 6 ].Open();
					m_back_btn_obj.SetActive( m_back_flg );
					m_back_req_flg = false;
				}
			}
			else
			{
				m_back_btn_obj.SetActive( m_back_flg );
				m_back_req_flg = false;
			}
		}

		// ==== ユーザデータの受け取り ====
		m_my_user = TortezaMenuData.GetUser();

		// スタミナの回復
		CpCheck();

		// FRIEND
		FriendUpdate();
	}

	// インフォテキストの演算
	void InfoTextCalc()
	{
		// Stays still until SetInfoTextFlow turns scrolling on. Close turns it off again.
		if( m_scroll_enable == false )
		{
			return;
		}

		// The position is applied before this frame's movement, so the drawn text trails the
		// computed value by one frame.
		m_text_obj_tbl[ C_TEXT_OBJ_INFO ].m_ofs_pos.x = m_info_x_pos;

		// Modes 1 and 3 scroll one leg and then pause in mode 2. Mode 10 scrolls the text out and
		// then returns to mode 0. Example with a width of 250: the first leg runs from 650 to 0,
		// the next legs stop at -100 and -200, and then the width drops below zero so the text
		// exits to -320.
		if( ( m_info_mode == 1 ) 
			|| ( m_info_mode == 3 )
			|| ( m_info_mode == 10 ) )
		{
			m_info_x_pos -= Time.deltaTime * C_TEXT_SCROLL_SPEED;

			if( m_info_x_pos <= m_info_ter_pos )
			{
				m_info_x_pos = m_info_ter_pos;

				if( ( m_info_mode == 1 ) || ( m_info_mode == 3 ) )
				{
					m_info_timer = 0.0f;
					m_info_mode = 2;
				}
				else if( m_info_mode == 10 )
				{
					m_info_x_pos = m_info_ter_pos;
					m_info_mode = 0;
				}
			}
		}
		else if( m_info_mode == 2 )
		{
			// m_info_timer was zeroed on entering mode 2, so this branch fires on the first frame
			// in that mode.
			m_info_timer -= Time.deltaTime;

			if( m_info_timer <= 0.0f )
			{
				m_info_str_len -= 100;

				if( m_info_str_len > 0 )
				{
					m_info_mode = 3;

					m_info_ter_pos -= 100;

					// Starts the new leg in the same frame. The mode is now 3 or 10, so the
					// recursion goes only one level deep.
					InfoTextCalc();
				}
				else
				{
					m_info_mode = 10;

					m_info_ter_pos -= 120;

					InfoTextCalc();
				}
			}
		}
		else if( m_info_mode == 10 )
		{
			m_info_x_pos -= Time.deltaTime * C_TEXT_SCROLL_SPEED;

			if( m_info_x_pos <= m_info_ter_pos )
			{
				m_info_x_pos = m_info_ter_pos;
				m_info_mode = 0;
			}
		}
		else if( m_info_mode == 0 )
		{
			m_info_timer += Time.deltaTime;

			// When SetNextInfoText finds no block, the mode stays 0 and this is tried again every
			// frame.
			if( m_info_timer > 0.5f )
			{
				SetNextInfoText();
			}
		}
	}

	/**
	 * @brief	ナンバーの更新
	 */
	void UpdateNumber()
	{
		int i0;
		Vector3 ofs_pos = Vector3.zero;

		i0 = TortezaMenuData.GetRank();
		m_number_tbl[ (int)TortezaMainMenu.eNumber.rank ].SetNumber( i0 );
		m_number_tbl[ (int)TortezaMainMenu.eNumber.koban ].SetNumber( TortezaMenuData.GetKoban() );
		m_number_tbl[ (int)TortezaMainMenu.eNumber.coin ].SetNumber( TortezaMenuData.GetCoin() );
		m_number_tbl[ (int)TortezaMainMenu.eNumber.kon ].SetNumber( TortezaMenuData.GetSyachihokon() );

		// Null until InitText has run, which happens on the first Open.
		if( m_text_tbl != null )
		{
			m_text_tbl[ C_TEXT_OBJ_NAME ].text = TortezaMenuData.GetName();
		}

		m_number_tbl[ (int)TortezaMainMenu.eNumber.st_now ].SetNumber( TortezaMenuData.GetStaminaNow() );
		m_number_tbl[ (int)TortezaMainMenu.eNumber.st_max ].SetNumber( TortezaMenuData.GetStaminaMax() );

		// The ratio is scaled by 0.8 before it becomes the tiling, so 0.5 shows as 0.4.
		m_exp_gage.SetTilingX( TortezaMenuData.GetExpGagePar() * 0.8f );
		m_sta_gage.SetTilingX( TortezaMenuData.GetStaminaGagePar() * 0.8f );

		i0 = TortezaMenuData.GetRank();

		// Shifts the rank digits by digit count: -30 for one digit, -15 for two, 0 for three or
		// more. m_rank_obj_tbl needs three entries.
		if( i0 < 10 )
		{
			ofs_pos.x = -30.0f;
			m_rank_obj_tbl[ 0 ].transform.localPosition = ofs_pos;
		}
		else if( i0 < 100 )
		{
			ofs_pos.x = -15.0f;
			m_rank_obj_tbl[ 0 ].transform.localPosition = ofs_pos;
			m_rank_obj_tbl[ 1 ].transform.localPosition = ofs_pos;
		}
		else
		{
			m_rank_obj_tbl[ 0 ].transform.localPosition = ofs_pos;
			m_rank_obj_tbl[ 1 ].transform.localPosition = ofs_pos;
			m_rank_obj_tbl[ 2 ].transform.localPosition = ofs_pos;
		}
	}

	// コモンの黒背景を出すための制御
	public void CommonBgOpen( bool flg )
	{
		// Plays the shared background animation forward. CommonBgClose plays it backwards at time
		// scale 1.
		m_common_bg.Play();
	}

	public void CommonBgClose()
	{
		m_common_bg.SetTimeScale( 1.0f );
		m_common_bg.ReversePlay();
	}

	public void CommonBgEnable( bool flg )
	{
		m_common_bg_obj.SetActive( flg );
	}

	// タイトルバーのオープン
	public void SetTitleBarEnable( bool flg )
	{
		m_title_bar_obj.SetActive( flg );
	}

	/**
	 * @brief	タイトルバーのZ座標の設定
	 * @param	(z_pos)Z座標
	 * @return	なし
	 */
	public void SetTitleBarZ( float z_pos )
	{
		// Only z changes. x and y are kept.
		Vector3 pos = m_title_bar.transform.localPosition;
		pos.z = z_pos;
		m_title_bar.transform.localPosition = pos;
	}

	// メインボタンのON・OFF
	public void SetMainButtonEnable( bool flg )
	{
		for( int i0=0;i0<m_ui_btn_tbl.Length;i0++ )
		{
			m_ui_btn_tbl[ i0 ].SetActive( flg );
		}
	}

	// 外部呼出しの要素
	public void TopMenuEnable( bool flg )
	{
		int i0;
		for( i0=0;i0<m_top_menu_obj_tbl.Length;i0++ )
		{
			m_top_menu_obj_tbl[ i0 ].SetActive( flg );
		}

		// Also shows or hides every text object, including the name and the ticker. The flag is
		// stored so that Open can reapply a hidden state.
		for( i0=0;i0<m_text_obj_tbl.Length;i0++ )
		{
			m_text_obj_tbl[ i0 ].SetEnable( flg );
		}

		m_top_enable = flg;
	}

	public void BottomMenuEnable( bool flg )
	{
		for( int i0=0;i0<m_bottom_menu_obj_tbl.Length;i0++ )
		{
			m_bottom_menu_obj_tbl[ i0 ].SetActive( flg );
		}

		m_bottom_enable = flg;
	}

	// 現在のメインメニューの状態をOPENにする
	public void Open()
	{
		int i0;

		// Does nothing if the menu is already open or opening is blocked by OpenDisable.
		if( m_open_flg )
		{
			return;
		}

		if( m_open_disable )
		{
			return;
		}

		for( i0=0;i0<m_btn_tbl.Length;i0++ )
		{
			m_btn_tbl[ i0 ].Open();
		}

		m_in_out.Open();

		// タイトルの制御
		TitleOpen();

		// カラー別に関する設定
		for( i0=0;i0<C_MAIN_BUTTON_NUM;i0++ )
		{
			// Each of the six buttons gets the sprite whose index matches its own, in both of its
			// lists.
			m_sprite_change_tbl[ i0 ].m_sprite_change_list[ 0 ].SetSprite( i0 );
			m_sprite_change_tbl[ i0 ].m_sprite_change_list[ 1 ].SetSprite( i0 );
		}

		// GUI系統の表示と数値の入力
		for( i0=0;i0<C_GUI_NUM;i0++ )
		{
			m_gui_tbl[ i0 ].Open();
		}

		// Sets the counters immediately instead of waiting for the next Update.
		m_number_tbl[ (int)TortezaMainMenu.eNumber.rank ].SetNumber( TortezaMenuData.GetRank() );
		m_number_tbl[ (int)TortezaMainMenu.eNumber.koban ].SetNumber( TortezaMenuData.GetKoban() );
		m_number_tbl[ (int)TortezaMainMenu.eNumber.coin ].SetNumber( TortezaMenuData.GetCoin() );
		m_number_tbl[ (int)TortezaMainMenu.eNumber.kon ].SetNumber( TortezaMenuData.GetSyachihokon() );
		m_number_tbl[ (int)TortezaMainMenu.eNumber.st_now ].SetNumber( TortezaMenuData.GetStaminaNow() );
		m_number_tbl[ (int)TortezaMainMenu.eNumber.st_max ].SetNumber( TortezaMenuData.GetStaminaMax() );

		// Must come before CpCheck, because CpCheck reads and changes m_my_user.
		m_my_user = TortezaMenuData.GetUser();

		// スタミナの計算
		CpCheck();

		// Clears the ticker text but leaves m_scroll_enable alone. Close sets it to false, so the
		// ticker waits for SetInfoTextFlow.
		ResetInfoText();

		for( i0=0;i0<m_text_obj_tbl.Length;i0++ )
		{
			m_text_obj_tbl[ i0 ].SetEnable( true );
		}

		for( i0=0;i0<m_black_tbl.Length;i0++ )
		{
			m_black_tbl[ i0 ].SetActive( true );
		}

		m_open_flg = true;

		// The texts were just enabled above, so a hidden top or bottom menu is hidden again here.
		if( !m_top_enable )
		{
			TopMenuEnable( false );
		}

		if( !m_bottom_enable )
		{
			BottomMenuEnable( false );
		}
	}

	// CPのチェック
	void CpCheck()
	{
		int sec;
		int i0 = 0;

		if( !TortezaMenuData.UserEnable )
		{
			return;
		}

		// The first call after CpCheckFlg is cleared recomputes from saved data. Later calls take
		// the per-second branch below.
		if( TortezaMenuData.CpCheckFlg == false )
		{
			int g_check_sec;
			TimeSpan time_span;
			bool change_flg = false;

			sec = m_my_user.NextCpSec;

			if( m_my_user.MaxCp > m_my_user.Cp )
			{
				m_old_calc_time = System.DateTime.Now;

				time_span = System.DateTime.Now - TortezaMenuData.UserUpdateTime;
				g_check_sec = (int)( time_span.TotalSeconds );

				// The time left is the saved countdown minus the real time since UserUpdateTime
				// was stored.
				sec = m_my_user.NextCpSec - g_check_sec;

				i0 = 0;

				if( sec <= 0 )
				{
					int charge_sec = TortezaMenuData.CpChargeSec;
					// CpChargeSec is a divisor here, so it has to be above zero. Example: charge
					// 300, NextCpSec 100, 750 s elapsed gives sec -650. Then i0 = 650/300 + 1 = 3,
					// sec becomes 250, and Cp rises by 3.
					i0 = ( -sec / charge_sec ) + 1;
					sec += i0 * charge_sec;

					if( sec > charge_sec )
					{
						sec -= charge_sec;
					}

					m_my_user.Cp += i0;

					change_flg = true;
				}
			}

			// Setting the flag makes the following frames count down instead of recomputing.
			TortezaMenuData.CpCheckFlg = true;
			m_stamina_calc_flg = true;

			// At or above the maximum the countdown stops. Cp is clamped only when this call added
			// points.
			if( m_my_user.Cp >= m_my_user.MaxCp )
			{
				if( change_flg )
				{
					m_my_user.Cp = m_my_user.MaxCp;
				}

				sec = 0;

				m_stamina_calc_flg = false;
			}

			SetNextSta( sec );
		}
		else
		{
			if( m_stamina_calc_flg )
			{
				// Uses the wall clock, not Time.deltaTime.
				TimeSpan time_span = System.DateTime.Now - m_old_calc_time;
				m_sec_timer += (float)( time_span.TotalSeconds );

				m_old_calc_time = System.DateTime.Now;

				// At most one second is used per frame, so a 3 s stall is worked off over three
				// frames.
				if( m_sec_timer >= 1.0f )
				{
					sec = m_next_sec - 1;

					if( sec <= 0 )
					{
						// When the countdown reaches zero, CpChargeValue is added. If Cp is still
						// below MaxCp, a full CpChargeSec period starts again.
						TortezaMenuData.SetNowCp( m_my_user.Cp + TortezaMenuData.CpChargeValue );

						if( m_my_user.Cp >= m_my_user.MaxCp )
						{
							m_my_user.Cp = m_my_user.MaxCp;

							m_stamina_calc_flg = false;

							sec = 0;
						}
						else
						{
							sec = TortezaMenuData.CpChargeSec;
							m_my_user.NextCpSec = TortezaMenuData.CpChargeSec;
						}
					}

					SetNextSta( sec );
					m_sec_timer -= 1.0f;
				}
			}
		}
	}

	// 現在のメインメニューを全部閉じる
	public void Close()
	{
		int i0;

		if( !m_open_flg )
		{
			return;
		}

		m_in_out.Close();

		TitleClose();

		m_open_flg = false;

		for( i0=0;i0<m_text_obj_tbl.Length;i0++ )
		{
			m_text_obj_tbl[ i0 ].SetEnable( false );
		}

		// Stops the ticker. Only SetInfoTextFlow turns it back on.
		m_scroll_enable = false;

		ResetInfoText();
	}

	// オープンプレイ中フラグ
	public bool IsOpenPlaying()
	{
		// Both play checks follow only the title bar, not the rest of the layer.
		return( m_title_bar.IsOpenPlaying() );
	}

	// クローズプレイ中フラグ
	public bool IsClosePlaying()
	{
		return( m_title_bar.IsClosePlaying() );
	}

	// ヘッダーバーのトップの開閉
	public void TitleOpen()
	{
		// Skipped while opening is disabled. m_title_mode then stays WAIT, so TitleClose does
		// nothing.
		if( !m_open_disable )
		{
			m_title_bar.Open();

			m_title_sprite.m_sprite_change_list[ C_TITLE_SPRITE_BAR ].SetSprite( m_board_color_no );
			m_title_sprite.m_sprite_change_list[ C_TITLE_SPRITE_FONT ].SetSprite( m_board_font_no );
			m_back_btn_obj.SetActive( m_back_flg );
			m_title_mode = C_TITLE_MODE_VIEW;
		}
	}

	// ヘッダーバーのトップの開閉
	public void TitleClose()
	{
		if( m_title_mode == C_TITLE_MODE_VIEW )
		{
			m_title_bar.Close();
			
			m_title_mode = C_TITLE_MODE_WAIT;
		}
	}
	// ======== 上メニューバー以下省略可能処理系 ========

	// ======== 演出系 ボタン系 ========

	/**
	 * @brief	ボタンのフローマネージャ参照フローナンバー設定
	 * @param	(btn_no)ボタンナンバー
	 * @param	(flow_no)ボタンのフローナンバー
	 */
	public void SetButtonFlow( int btn_no, int flow_no )
	{
		m_button_next_flow[ btn_no ] = flow_no;
	}

	public void ButtonHit( int no )
	{
		// Clicks are ignored while the first main button is inactive. SetMainButtonEnable switches
		// all of them together.
		if( m_ui_btn_tbl[0].Active )
		{
			m_hit_no = no;
			// 呼び出し元を覚えておく
			TortezaMenuData.SetDetailPrevMode( no );
			Debug.Log( "detail prev mode = " + TortezaMenuData.GetDetailPrevMode() );
		}
	}

	public int GetButtonHitFlow()
	{
		int flow = -1;

		// Returns the stored flow once and clears it. When nothing is waiting it returns -1.
		if( m_hit_no >= 0 )
		{
			flow = m_hit_no;
			ResetButtonHit();
		}

		return( flow );
	}

	public void ResetButtonHit()
	{
		m_hit_no = -1;
	}

	// ======== タイトルバー ========

	// サブ状態のタイトルをオープンするっぽい
	public void SetSubTitle( int board_no, int font_no, bool back_flg )
	{
		// Only stored here. TitleOpen applies the values the next time the title bar opens.
		m_board_color_no = board_no;
		m_board_font_no = font_no;
		m_back_flg = back_flg;
		Debug.Log( "set sub title:" + m_back_flg );
	}

	// タイトルの文字 (SetSubTitleNow の font_no。dtFlowManager.GetSubTitle のフロー 14, 11 と同じ番号)
	public enum eSubTitle
	{
		shop = 4,
		song = 15,
	}

	// インフォがどんな時でも外部から文字列を設定できる
	public void SetSubTitleNow( int font_no, bool back_flg = false )
	{
		m_board_font_no = font_no;
		m_back_flg = back_flg;
		// The font is applied at once. The back button's visibility waits for Update through
		// m_back_req_flg.
		m_title_sprite.m_sprite_change_list[ C_TITLE_SPRITE_FONT ].SetSprite( m_board_font_no );
		m_back_req_flg = true;
		Debug.Log( "set sub title now:" + m_back_flg );
	}

	// インフォテキストのセッティング
	public void SetInfoText( string str )
	{
		// Mode 1 is set even when no Text exists yet.
		m_info_mode = 1;
		m_info_timer = 0.0f;

		if( m_text_tbl == null )
		{
			return;
		}

		m_text_tbl[ C_TEXT_OBJ_INFO ].text = str;
		// The width comes from the Text's preferredWidth. The rect is made 100 wider than it and
		// 35 high.
		m_info_str_len = m_text_tbl[ C_TEXT_OBJ_INFO ].preferredWidth;

		m_info_text_rect.sizeDelta = new Vector2( m_info_str_len + 100.0f, 35.0f );

		// The first leg runs from 650 to 0.
		m_info_x_pos = 650.0f;
		m_info_ter_pos = 0.0f;

		m_text_obj_tbl[ C_TEXT_OBJ_INFO ].m_ofs_pos.x = m_info_x_pos;
	}

	// インフォテキストのリセット
	public void ResetInfoText()
	{
		InitText();

		m_info_mode = 0;
		m_info_timer = 0.0f;

		m_text_tbl[ C_TEXT_OBJ_INFO ].text = string.Empty;

		// The next SetInfoText call overwrites this position with 650.
		m_info_x_pos = 800.0f;
	}

	// ======== 体力 ========

	// 次の体力上昇までの時間を表示
	public void SetNextSta( int sec )
	{
		// Also published to TortezaMenuData for other readers.
		TortezaMenuData.NextCpUpSec = sec;

		// Example: 3725 s shows as 62 min 5 s. 6100 s gives 101 min, which is capped to 99 with 40
		// s.
		int min = sec / 60;
		int sec2 = sec % 60;

		m_next_sec = sec;

		if( min >= 100 )
		{
			min = 99;
		}

		// Any positive value restarts the countdown flag. Zero or less shows 00:00.
		if( sec > 0 )
		{
			m_stamina_calc_flg = true;
		}
		else
		{
			min = 0;
			sec2 = 0;
		}

		m_number_tbl[ (int)TortezaMainMenu.eNumber.st_min ].SetNumber( min );
		m_number_tbl[ (int)TortezaMainMenu.eNumber.st_sec ].SetNumber( sec2 );

		// The timer stays visible while it is counting or while Cp is below MaxCp.
		if( ( sec > 0 ) || ( m_my_user.Cp < m_my_user.MaxCp ) )
		{
			StaminaNextEnable( true );
		}
		else
		{
			StaminaNextEnable( false );
		}
	}

	void StaminaNextEnable( bool flg )
	{
		// sta_time
		for( int i0=0;i0<m_sta_time_obj_tbl.Length;i0++ )
		{
			m_sta_time_obj_tbl[ i0 ].SetActive( flg );
		}
	}

	public bool GetBackBtnStateNormal()
	{
		bool tmp = false;

		if( m_back_adv_ae != null )
		{
			// DISABLED also counts as settled. The result is false when there is no button
			// component.
			if( ( m_back_adv_ae.State == prironor.ui.eUIButtonState.NORMAL )
				|| ( m_back_adv_ae.State == prironor.ui.eUIButtonState.DISABLED ) )
			{
				tmp = true;
			}
		}

		return( tmp );
	}

	/**
	 * @brief	他から参照される、タッチされたボタンナンバーの取得
	 * @return	(m_touch_button_id) タッチされたボタンナンバー
	 * @details	ゲームマネージャ参照フローの判定は-1以外の際の
	 *			リザルトとして見做し、リセットされます
	 *			GetTouchResult() の使い方としては
	 *			int touch_button_id = GetTouchResult();であるべきです
	 */
	public int GetTouchResult()
	{
		// Reading consumes both the touch result and the pending click.
		int button_id = m_touch_button_id;
		ResetTouchResult();						// タッチされたボタンIDの初期化
		ResetButtonHit();

		return( button_id );
	}

	/**
	 * @brief	タッチされたボタンIDの初期化
	 */
	public void ResetTouchResult()
	{
		m_touch_button_id = -1;
	}

	private void TouchButton( int no )
	{
		// Flow 11 goes to the event's top flow while an event is running, the same condition that
		// shows the event badge.
		if( no == 11 )
		{
			if( ( TortezaMenuData.EventTopFlowNo > 0 ) && ( TortezaMenuData.NotEventEndFlg == true ) )
			{
				no = TortezaMenuData.EventTopFlowNo;
			}
		}

		m_touch_button_id = no;
		// A confirm sound plays on every touch.
		m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
	}

	public void OpenDisable( bool flg )
	{
		m_open_disable = flg;
	}

	public void SetThisObjPos( float z_pos )
	{
		Vector3 pos = new Vector3( 0.0f, 0.0f, z_pos );
		this.gameObject.transform.localPosition = pos;
	}

	public void SetPosBtn( int no, float z_pos )
	{
		// Also resets x and y to 0.
		m_z_move_obj_tbl[ no ].transform.localPosition = new Vector3( 0.0f, 0.0f, z_pos );
	}

	public void SetPosBtn( eZMoveObjTbl en, float z_pos )
	{
		SetPosBtn( (int)en, z_pos );
	}

	public void SetInfoTextFlow( int flow_no, int ext = -1 )
	{
		Dictionary< int, TortezaScrollData > sc_data = TortezaMenuData.ScrollData;
		int start_id = 0;
		int i0 = 0;
		string str = string.Empty;
		bool loop_flg = true;

		// With no scroll data, a blank string scrolls so that the ticker still cycles.
		if( ( sc_data == null ) || ( sc_data.Count == 0 ) )
		{
			SetInfoText( "                     " );
			m_scroll_enable = true;
			return;
		}

		// Each flow has its own block of message ids. Any other flow leaves start_id at 0.
		switch( flow_no )
		{
		case 10:
			start_id = 1001;
			break;
		case 11:
			start_id = 2001;
			break;
		case 12:
			start_id = 9001;
			break;
		case 13:
			start_id = 19001;
			break;
		case 14:
			start_id = 23001;
			break;
		case 15:
			start_id = 24001;
			break;
		case 133:
			start_id = 8001;
			break;
		default:
			break;
		}

		// When the block's first id is missing, nothing changes and the ticker keeps its current
		// state.
		if( sc_data.ContainsKey( start_id ) )
		{
			if( m_scroll_view_list == null )
			{
				m_scroll_view_list = new List< TortezaScrollData.eView >();
			}
			
			m_scroll_view_list.Clear();

			i0 = 0;
			// Collects entries whose No equals their 1-based position. It stops at the first
			// missing id, at the first mismatch, or after 101 entries. Example: 2001 is No 1, 2002
			// is No 2, 2003 is missing, so the count is 2.
			while( loop_flg )
			{
				if( sc_data.ContainsKey( start_id + i0 ) )
				{
					if( sc_data[ start_id + i0 ].No == ( i0 + 1 ) )
					{
						m_scroll_view_list.Add( sc_data[ start_id + i0 ].ViewType );

						i0++;

						if( i0 > 100 )
						{
							loop_flg = false;
						}
					}
					else
					{
						loop_flg = false;
					}
				}
				else
				{
					loop_flg = false;
				}
			}

			m_scroll_text_num = i0;

			m_scroll_text_no = GetRandomInfoText();
			m_scroll_text_id = start_id;

			// If the chosen id is missing, the block's first message is used.
			if( !sc_data.ContainsKey( m_scroll_text_id + m_scroll_text_no ) )
			{
				m_scroll_text_no = 0;
			}
			else
			{
				start_id = m_scroll_text_id + m_scroll_text_no;
			}

			str = sc_data[ start_id ].Message;
			SetInfoText( str );
			m_scroll_enable = true;
		}
	}

	void SetNextInfoText()
	{
		Dictionary< int, TortezaScrollData > sc_data = TortezaMenuData.ScrollData;
		string str = string.Empty;
		int new_id;
		bool loop_flg = true;

		if( ( sc_data == null ) || ( sc_data.Count == 0 ) )
		{
			SetInfoText( "                   " );
			return;
		}

		// Needs a block chosen by SetInfoTextFlow. Otherwise nothing changes.
		if( sc_data.ContainsKey( m_scroll_text_id ) && ( m_scroll_text_num > 0 ) )
		{
			int id = 0;
			int ofs = 1;

			while( loop_flg )
			{
				// Walks forward from the next index, wrapping around, to the first enabled entry.
				// With 4 entries starting at index 3 it checks 0, 1, 2, 3. If none is enabled, the
				// index stays the same and the same message repeats.
				id = ( m_scroll_text_no + ofs ) % m_scroll_text_num;

				if( m_scroll_view_list[ id ] == TortezaScrollData.eView.enable )
				{
					m_scroll_text_no = id;
					loop_flg = false;
				}

				ofs++;

				if( ofs > m_scroll_text_num )
				{
					loop_flg = false;
				}
			}

			new_id = m_scroll_text_id + m_scroll_text_no;

			if( !sc_data.ContainsKey( new_id ) )
			{
				new_id = m_scroll_text_id;
				m_scroll_text_no = 0;
			}

			str = sc_data[ new_id ].Message;
			SetInfoText( str );
		}
	}

	int GetRandomInfoText()
	{
		int id = 0;
		int ofs = 0;
		int new_id = 0;
		bool loop_flg = true;

		if( m_scroll_text_num == 0 )
		{
			return( 0 );
		}

		// Picks a random start in [0, count) and scans forward, wrapping, for an enabled entry. It
		// returns 0 when no entry is enabled.
		int result = UnityEngine.Random.Range( 0, m_scroll_text_num );

		while( loop_flg )
		{
			new_id = ( result + ofs ) % m_scroll_text_num;

			if( m_scroll_view_list[ new_id ] == TortezaScrollData.eView.enable )
			{
				id = new_id;
				loop_flg = false;
			}

			ofs++;

			if( ofs > m_scroll_text_num  )
			{
				loop_flg = false;
			}
		}

		return( id );
	}

	private void ExpWindowOpen()
	{
		// 最新の経験値とかのデータ
		qualanex.response.common.UpdateData tmp = TortezaMenuData.GetUpdateData();

		// 最新のプレイヤーランクのリストを取ってランクアップ所要経験値を算出する
		TortezaPlayerLv player_lv = TortezaMenuData.GetPlayerLvList( tmp.myUser.lv );

		m_exp_win.SetRank( tmp.myUser.lv );										// 現在のランク
		m_exp_win.SetExp( tmp.myUser.ex );										// 今の経験値量
		// Remaining experience is the next threshold minus the current value: NextExp 500 and ex
		// 320 gives 180.
		m_exp_win.SetRankUpExp( player_lv.NextExp - tmp.myUser.ex );			// 次のランクまで後何
		m_exp_win.ColorChange( TortezaMenuData.GetDeckLeaderColorNo( TortezaMenuData.UseDeckNo ) );

		m_exp_win.Open();
	}

	private void ExpWindowClose()
	{
		m_exp_win.Close();
	}

	// ホームシーンアウト時のチェック
	public void SceneOutCheck( bool out_flg )
	{
		if( out_flg )
		{
			// On leaving, the time is stored together with the remaining countdown, so the next
			// catch-up in CpCheck subtracts the time spent away.
			if( m_stamina_calc_flg )
			{
				TortezaMenuData.UserUpdateTime = System.DateTime.Now;
				Debug.Log( "NextCpSec:" + m_my_user.NextCpSec + "  m_next_sec:" + m_next_sec );
				m_my_user.NextCpSec = m_next_sec;
			}
		}
		else
		{
			// On return, clearing the flag makes the next CpCheck call recompute.
			TortezaMenuData.CpCheckFlg = false;
		}
	}

	void OnApplicationPause( bool pause_status )
	{
		if( pause_status )
		{
			// The time is stored on every pause. The countdown is saved only while it is running.
			TortezaMenuData.UserUpdateTime = System.DateTime.Now;

			if( m_stamina_calc_flg )
			{
				m_my_user.NextCpSec = m_next_sec;
			}
		}
		else
		{
			TortezaMenuData.CpCheckFlg = false;
			// Recomputes right away on resume instead of waiting for Update.
			CpCheck();
		}
	}

	void GachaBtnUpdate()
	{
		if( TortezaMenuData.UserItemList == null ) return;

		UserItem item0;
		bool active = false;
		// Paired by index: item 200 needs 1, 300 needs 5, 201 needs 1, 301 needs 5. Any one pair
		// being met shows the badge.
		int[] need_num_tbl = { 1, 5, 1, 5 };
		int[] item_id_tbl = { 200, 300, 201, 301 };

		for( int i0=0;i0<need_num_tbl.Length;i0++ )
		{
			item0 = TortezaMenuData.UserItemList.Find( i => i.itemId == item_id_tbl[ i0 ] );

			if( ( item0 != null ) && ( item0.quantity >= need_num_tbl[ i0 ] ) )
			{
				active = true;
				break;
			}
		}

		m_gacha_news.SetActive( active );
	}

	void FriendUpdate()
	{
		qualanex.entity.User user_tmp = null;

		if( TortezaMenuData.UserEnable )
		{
			user_tmp = TortezaMenuData.GetServerUserData();
		}

		int num = 0;

		if( user_tmp != null )
		{
			num = user_tmp.friendReceiveOfferCount;
		}

		if( num > 0 )
		{
			m_friend_sinsei_obj.SetActive( true );

			// The badge number is capped at 99.
			if( num > 99 )
			{
				num = 99;
			}

			m_friend_sinsei_num.SetText( num.ToString() );
		}
		else
		{
			m_friend_sinsei_obj.SetActive( false );
		}
	}
}
