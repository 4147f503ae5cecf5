using UnityEngine;
using System.Collections.Generic;
using System;
using qualanex.request;
using qualanex.response;
using qualanex.response.common;
using qualanex.entity;
using qualanex.lib;
using qualanex;
using mt.network;
using prironor.ui;
using prironor.ae;
using solvario.gui;

public partial class TortezaFlowLive : TortezaFlowBase
{
	//--- フォーム情報取得ボタン用 リテラル
	private const int BTN_NUM = 3;
	/// <summary>
	/// Button counts for each scroll list. Music and guest use 6, movie uses 4 and play confirm
	/// uses 3.
	/// </summary>
	private const int C_MUSIC_BTN_NUM = 6;
	private const int C_MOVIE_BTN_NUM = 4;
	private const int C_GUEST_BTN_NUM = 6;
	private const int C_PLAY_CONFIRM_BTN_NUM = 3;
	// 楽曲タイトル検索用テキスト名
	private const string C_LIVE_STR = "_live";
	private const string C_RHYTHM_STR = "_rhythm";
	// ゲーム難易度テキスト名
	private const string C_BEGINNER_STR = "_beginner";
	private const string C_NORMAL_STR = "_normal";
	private const string C_HARD_STR = "_hard";
	private const string C_PRO_STR = "_pro";
	// 楽曲タイトルテクスチャ名
	private const string C_MUSIC_TITLE_TEX = "music_game_title_";
	private const string C_MUSIC_SONG_TEX = "music_select_song_";
	// リプレイフラグ
	private const string C_REVIEW_STR = "save_review_flg";

	// シャチ初期値時間
	private const float C_SOLVARIO_INIT_DEF_TIME = 5f;
	/// <summary>
	/// The initial wait uses float bounds, while the loop bounds below are ints. Changing the type
	/// changes which overload a random call would use.
	/// </summary>
	private const float C_SOLVARIO_INIT_RAND_MIN = 1f;
	private const float C_SOLVARIO_INIT_RAND_MAX = 2f;
	// シャチ時間
	private const float C_SOLVARIO_DEF_TIME = 10f;
	/// <summary>
	/// Loop bounds are ints, unlike the float time constants around them.
	/// </summary>
	private const int	C_SOLVARIO_LOOP_RAND_MIN = 10;
	private const int	C_SOLVARIO_LOOP_RAND_MAX = 20;
	
	// キャプチャ停止時間
	private const float C_CAPTURE_STOP_TIME = 1f;
	
	// スクロール最高速度
	private const float C_MAX_SCROLL_SPEED = 60f;
	// スクロール減衰量
	private const float C_SCROLL_DECAY = 0.95f;
	// スクロール判定値
	private const float C_SCROLL_CHECK = 15f;
	// 押しっぱなし判定値
	private const float C_PRESS_CHECK_TIMER = 0.3f;

	// ロングスクロール間隔
	private const float C_MUSIC_SCROLL_ITV = 161f;
	/// <summary>
	/// Matches the movie card size of 242, so one interval moves the list by exactly one card.
	/// </summary>
	private const float C_MOVIE_SCROLL_ITV = 242f;			//カードサイズ242
	private const float C_GUEST_SCROLL_ITV = 194f;
	private const float C_PLAY_CONFIRM_SCROLL_ITV = 641f;
	/// <summary>
	/// Fractional tail values for the upper mask, one per list. Music, movie and guest each need
	/// their own value.
	/// </summary>
	private const float C_MASK_MUSIC_UP_TAIL 		=  0.315f;
	private const float C_MASK_MOVIE_UP_TAIL 		=  0.457f;
	private const float C_MASK_GUEST_UP_TAIL 		=  0.237f;
		
	private const float C_MASK_MUSIC_UP_POS = 362;
	private const float C_MASK_MOVIE_UP_POS = 220;
	private const float C_MASK_GUEST_UP_POS = 445;
	
	/// <summary>
	/// The guest mask sits at Z 151, one above music and movie at 150. Keeping them apart keeps
	/// their draw order distinct.
	/// </summary>
	private const float C_MASK_MUSIC_UP_Z = 150;
	private const float C_MASK_MOVIE_UP_Z = 150;
	private const float C_MASK_GUEST_UP_Z = 151;
	
	/// <summary>
	/// All list buttons share Z 585. The music top button uses 100 instead.
	/// </summary>
	private const float C_MUSIC_BTN_Z = 585;
	private const float C_MOVIE_BTN_Z = 585;
	private const float C_GUEST_BTN_Z = 585;
	private const float C_MUSIC_TOP_BTN_Z = 100;
	
	/// <summary>
	/// The four scroll modes use distinct values 0 to 3. Keep them distinct if more are added,
	/// since they select between the music, movie, guest and team lists.
	/// </summary>
	private const int C_SCROLL_MODE_MUSIC = 0;
	private const int C_SCROLL_MODE_MOVIE = 1;
	private const int C_SCROLL_MODE_GUEST = 2;
	private const int C_SCROLL_MODE_TEAM  = 3;
	
	//---ここまで



	public CguiBase m_in_out;
	/// <summary>
	/// Entries in this table are initialised, while those in m_gui_base_not_init_tbl are kept apart
	/// so they are not.
	/// </summary>
	public CguiBase[] m_gui_base_tbl;
	public CguiBase[] m_gui_base_not_init_tbl;

	public CguiBtnBase[] m_gui_btn_tbl;
	public GameObject[] m_obj_tbl;				// View分岐用オブジェクト
	public BelvevexAEController[] m_ae_tbl;
	public BelvevexUIButtonAdvanced[] m_btn_adv_tbl;
	public TortezaSpriteChangeList[] m_sprite_change_tbl;

	public GameObject[] m_pre_tbl;				// プレハブオブジェクト
	public GameObject[] m_hide_obj_tbl;			// 非表示用オブジェクトテーブル
	
	// スクロールオブジェクト
	public GameObject[] m_music_scroll_parent;	// 楽曲選択スクロールオブジェクト親テーブル
	public GameObject[] m_movie_scroll_parent;	// ムービー選択スクロールオブジェクト親テーブル
	public GameObject[] m_guest_scroll_parent;	// ゲスト選択スクロールオブジェクト親テーブル
	public GameObject[] m_play_confirm_scroll_obj_tbl;	// プレイ確認スクロールオブジェクト
	public GameObject[] m_bg_obj_tbl;			// 背景オブジェクトテーブル
	public GameObject m_live_all_city_obj;
	public GameObject m_live_all_mission_obj;
	public GameObject m_live_all_music_obj;
	public GameObject m_live_all_movie_obj;
	public RectTransform m_scroll_rect;
	
	public TortezaTextBase[] m_text_base_tbl;		// テキストベーステーブル
	
	private TortezaCardList		m_card_tex_list;			// キャラクター画像
	public SpriteRenderer[] m_deck_sprite_tbl;		// スプライト保存テーブル
	public TortezaSpriteChangeList[] m_deck_card_icon_tbl;	// 空きスロットスプライトリスト
	public Sprite m_deck_black_card_tex;				// 黒カード
	
	public TortezaDialogManager m_dialog_manager;		// ダイアログマネージャー
	
	// 楽曲タイトル
	private TortezaCardList		m_music_title;				// タイトル画像リスト
	public SpriteRenderer m_title_render;
	public SpriteRenderer m_exp_change_title_render;
			
	// クリエ申請Web表示
	public TortezaWebViewManager m_web_view;
	private bool m_web_view_flg;
	
	// ムービー
	private TortezaCardList		m_movie_samuneiru_list;		// サムネイル画像
	
	// マスク
	public GameObject m_mask_up;
	public GameObject m_mask_down;
	/// <summary>
	/// Mask parents are held apart from m_obj_tbl, so toggling view objects does not change the
	/// masks.
	/// </summary>
	public GameObject[] m_mask_obj_tbl;			// マスクの親をobj_tblから分離

	// アセットローダー
	public TortezaAssetLoader m_asset_loader;
	
	// キャプチャアセットローダー
	public TortezaAssetLoader m_asset_loader_sub;
	
	// モデルキャプチャ
	public LanrarelModelCapture m_model_capture;		// モデルキャプチャーオブジェクト
	
	private bool m_capture_flg;					// キャプチャ動作中フラグ
	private bool m_capture_use_ok;				// キャプチャ使用可能フラグ
	private int m_now_model_num;				// 現在表示されているモデルのナンバー
	public Sprite m_avatar_dummy;					// アバターモデルがない場合のダミー
	
	private float m_capture_calc_timer;			// キャプチャ計算タイマー
	private bool m_capture_stop_flg;				// キャプチャストップフラグ
	
	public LanrarelLiveAllPinMap m_live_all_pin_map;	// オールライブ用マップ
	public CguiBase[] m_live_all_new_in_tbl;
	
	// スコア凱旋シャチ用
	public GameObject[] m_solvario_parent_tbl;
	public GameObject m_solvario_pre;
	
	// エリア切替ボタンスプライトチェンジ
	public TortezaSpriteChange m_live_all_change_btn_sprite;

	// ライブゲーム入場スクリプト
	public TortezaLiveBtnGameIn m_live_btn_game_in_scr;
	
	// 移動用レイヤーオブジェクト
	public GameObject[] m_z_move_obj_tbl;

	// ゲスト用タッチストッパ
	public GameObject m_touch_stopper_obj;				// タッチストッパー

	// 背景用
	public SpriteRenderer m_bg_render;					// 背景レンダラー
	public GameObject m_new_challenge_mission_in;

	//---ここから
	private GameObject[] m_music_obj_tbl;	// 楽曲選択オブジェクトテーブル
	private TortezaLiveMusicBtn[] m_live_music_scr;			// 楽曲ボタンスクリプト
	private BelvevexUIButtonAdvanced[] m_live_music_btn_adv_tbl;
	private CguiBtnBase[] m_live_music_btn_base_btl;
	private CguiBtnBase[] m_music_gui_btn_tbl;
	private GameObject[] m_movie_obj_tbl;	// ムービー選択オブジェクトテーブル
	private TortezaLiveMovieBtn[] m_live_movie_scr;			// ムービーボタンスクリプト
	private CguiBtnBase[] m_movie_gui_btn_tbl;
	private GameObject[] m_guest_obj_tbl;					// ゲスト選択オブジェクトテーブル
	private TortezaLiveGuestBtn[] m_live_guest_scr;			// ゲストボタンスクリプト

	private TortezaMaskCommonBG[] m_mask_scr;
	private TortezaPlayConfirmBtn[] m_play_confirm_scroll_btn_scr_tbl;

	//---ここまで

	// チュートリアル
	private GameObject m_tutorial_obj;
	private TortezaTutorial m_tutorial_scr;
	private int m_tutorial_no;
	private int m_check_tutorial_no;
	private CsyGUITutorialWindow m_tutorial_window;
	private bool m_tutorial_touch_stop_flg;
	private int m_old_sel_area_id;

	// ここからシャチ用領域

	// スコア凱旋シャチ用
	private GameObject[] m_solvario_obj_tbl;
	private CguiBase[] m_solvario_gui_base_tbl;
	private int[] m_solvario_random_tbl;
	private int m_solvario_random_tbl_size;
	private int m_solvario_loop_cnt;
	private int m_solvario_pos;
	private float m_solvario_itv_timer;
	/// <summary>
	/// Explicitly set to none, which is also the enum's default value because none is its first
	/// member (0).
	/// </summary>
	private eSolvarioMode m_solvario_mode = eSolvarioMode.none;

	private int m_live_all_change_type;

	/// <summary>
	/// Defaults used until the screen sets its own values. m_mode_no and m_music_len_no both start
	/// at 1, not 0.
	/// </summary>
	private int m_mode_no = 1;
	private int m_music_len_no = 1;
	/// <summary>
	/// Starts true, so information counts as changed on first use.
	/// </summary>
	private bool m_info_change_flg = true;
	
	/// <summary>
	/// Default list sizes of 10 songs, 1 movie, 5 guests and 6 deck slots.
	/// </summary>
	private int m_music_max = 10;
	private int m_movie_max = 1;
	private int m_guest_max = 5;
	/// <summary>
	/// Six deck slots by default, the same count as C_MUSIC_BTN_NUM and C_GUEST_BTN_NUM.
	/// </summary>
	private int m_deck_max = 6;

	// ここからガチ用データ
	// 楽曲
	private List<Music> m_music_list;
	// ムービー
	private List<Movie> m_movie_list;
	// ライブ選択肢
	private List<LivePlace>	m_live_list;
	// エリアレスポンス
	private AreaResponse m_area_response;

	private EventResponse m_event_response;

	private List<Area> m_area_list;

	private List<UserMovie>	m_user_movie_list;
	private List<Movie> m_movie_tbl_list;
									
	private int[] m_music_tbl;															// MusicIDテーブル
	private int[] m_music_area_tbl;														// エリアIDテーブル
	/// <summary>
	/// Order is TEAM, MUSIC, MOVIE, GUEST. It is protected and filled at field initialisation, so
	/// subclasses see this order unless they replace the array.
	/// </summary>
	protected int[]			m_next_tbl = { (int)ePartsType.TEAM, (int)ePartsType.MUSIC, (int)ePartsType.MOVIE, (int)ePartsType.GUEST};		// 次テーブル
	protected int m_btn_num;
	
	private bool m_coop_flg;			// スクロールコントローラ用
	private int m_game_no;				// ゲームナンバー
	private int m_diff_no;				// 難易度ナンバー
	
	private float m_scroll_y_pos;		// 現在Ｙ軸ポジション
	private float m_scroll_y_init_pos;	// 上段カードのY位置
	private float m_scroll_ofs;			// スクロール移動量
	private int m_scroll_y_point;		// スクロール位置ポイント
	private float m_scroll_speed;		// スクロール移動速度
	/// <summary>
	/// Starts at -1 rather than 0, unlike the other scroll fields, which start at their defaults.
	/// </summary>
	private float m_scroll_target_pos = -1f;
	private bool m_relogin_flg;			// 再ログインフラグ
	private int m_music_sel_no;
	private int m_movie_sel_no;
	private int m_guest_sel_no;
	private int m_deck_sel_no;
	
	private int m_view_max_num;						// 表示最大数
	private float[] m_scroll_old_pos;				// スクロール前回位置ポインタ保存
	private int[] m_scroll_old_point;				// スクロール前回表示ポイントポインタ保存
	private float m_press_timer;					// 押しっぱなしタイマー
	private int m_game_mode;						// ゲームモード
	private float m_idol_timer;						// アイドル更新タイマー
	private float m_old_mouse_pos;
	
	private bool m_scroll_flg;						// スクロールオンフラグ
	private bool m_touch_flg;						// タッチフラグ
	
	private bool m_scroll_ofs_zero;					// スクロール移動量ゼロ
	
	private int m_sel_music_stamina;				// 楽曲選択時のスタミナ
	
	private bool[] m_deck_enable_tbl;				// デッキ利用可能フラグ

	private bool m_guest_back_flg;					// ストゲスト用戻りフラグ
	
	// シャチ中央表示モード
	// The pieces use the eSolvarioMode of TortezaFlowLive.MissionAndArea.cs (none, in_anime_wait, loop_anime, out_anime_wait);
	// this older declaration is kept out of the build.
#if false
	public enum eSolvarioMode
	{
		/// <summary>
		/// NONE is the first member and so has value 0. A zero-initialised eSolvarioMode reads as
		/// NONE, so adding a member before it would change what unset fields mean.
		/// </summary>
		NONE,
		STANDBY,
		RELEASE,
		STREMGTH,
		TRAINING
	}
#endif

	// ゲームモードを表示できるかどうかのテーブル
	private int[] m_game_no_change_tbl = { (int)GlobalDef.GameNo.MAIN, (int)GlobalDef.GameNo.PERFECT, (int)GlobalDef.GameNo.BINGO, (int)GlobalDef.GameNo.COOP,
										 (int)GlobalDef.GameNo.EVENT_TOUR, (int)GlobalDef.GameNo.EVENT_FESTIVAL, (int)GlobalDef.GameNo.SCORE_RANKING, (int)GlobalDef.GameNo.CHALLENGE  };
	/// <summary>
	/// Filled from m_game_no_change_tbl. Only game numbers listed there can appear in the mode
	/// view.
	/// </summary>
	private int[] m_game_mode_view_tbl;

	private int m_game_mode_page_num;
	
	private int m_sub_title_no;
	
	private bool m_back_btn_enable;

	private int m_play_game_wait_flow;

	private string m_seq_text;					// シーケンスに渡す用テキスト
	
	private Texture2D m_music_tex;				// 楽曲選択用テクスチャ
	private Texture2D m_background_tex_top;		// 楽曲選択用テクスチャ
	private Texture2D m_background_tex_mid;		// 楽曲選択用テクスチャ

	// ディフィカルティテキスト
	private string[] m_dif_str_tbl = {	TextUtil.GetTextData(global::eText.System, "schedule_difficulty_easy"), 
										TextUtil.GetTextData(global::eText.System, "schedule_difficulty_normal"),
										TextUtil.GetTextData(global::eText.System, "schedule_difficulty_hard"),
										TextUtil.GetTextData(global::eText.System, "schedule_difficulty_vpro") };

	// ゲームのテキスト
	private string[] m_game_str_tbl = {	"",
										TextUtil.GetTextData(global::eText.System, "schedule_play_main"),
										TextUtil.GetTextData(global::eText.System, "schedule_play_perfect"),
										"",
										TextUtil.GetTextData(global::eText.System, "schedule_play_bingo"),
										TextUtil.GetTextData(global::eText.System, "schedule_play_coop"),
										TextUtil.GetTextData(global::eText.System, "schedule_play_challenge"),
										"",
										// 特殊
										TextUtil.GetTextData(global::eText.System, "schedule_play_score"),
										"",
										"",
										TextUtil.GetTextData(global::eText.System, "schedule_play_event"),
										TextUtil.GetTextData(global::eText.System, "schedule_play_festival"),  };

	// オールライブ用
	private LanrarelLiveAllCity m_live_all_city_scr;								// オールライブ都市スクリプト
	private TortezaLiveAllMissionIn m_live_all_mission_scr;
	private TortezaLiveMusicList m_live_all_music_scr;									// オールライブ楽曲リストスクリプト
	private TortezaLiveMovieList m_live_all_movie_scr;									// オールライブムービーリストスクリプト
	/// <summary>
	/// Per the existing note, 1 means on and 2 means off, so 0 (the int default) is neither.
	/// </summary>
	private int m_live_all_mode;									// オールライブ用アイドルモード ( 1:ON 2;OFF ) を規定
	private bool m_guest_next_flg;									// ストゲストが次にいく用のフラグ
	private bool m_live_game_btn_flg;								// ライブ開始ボタンフラグ
	private int m_mission_music_set;								// ミッションエリア用楽曲ナンバー
	private int m_mission_diff_set;									// ミッションエリア用難易度ナンバー
	private int m_mission_diff_over_set;							// ミッションエリア用難易度オーバーナンバー
	private int m_mission_mode_set;
	private float m_mission_speed_set;										// ミッションエリア用スピードナンバー
	private int m_mission_combo_num_set;							// ミッションエリア用コンボ数
	/// <summary>
	/// Starts at -1 rather than the int default of 0, so an unset value stays distinct from element
	/// 0.
	/// </summary>
	private int m_mission_deck_ele_set = -1;
	private int m_music_len_set;									// ライブスタートボタン用の値
	private bool m_response_flg;									// ゲーム開始リクエストで使うフラグ
	private bool m_game_response_flg;
	private string m_bg_tex_name;									// 背景画像読み込み用のテクスチャ名
	private bool m_flic_snd;
	
	// ライブスタートボタン用のテーブル
	private int[] m_music_len_change_tbl = { 60, 40, 20 };

	/// <summary>
	/// Names are collected before loading starts. m_penlight_load_no counts up toward
	/// m_penlight_load_max.
	/// </summary>
	private List<string> m_penlight_name_list;						// ペンライトの名前リスト（先に取得しておく）
	private int m_penlight_load_no;									// ペンライト読み終わり番号
	private int m_penlight_load_max;								// ペンライトの最大数
	private CsySongData m_song_data;								// 楽曲データ
	
	private List<UnityEngine.Object> m_pen_obj_list;				// ペンライトのリスト

	// ここから左右CAMP用
	private bool m_event_bg_load_flg = false;						// 左右CAMP用の背景ロード用フラグ
	
	private bool m_event_music_one_flg = false;

	// ここからミッション用領域
	private Mission	m_bingo_mission_data;
	private Mission m_bingo_mission_ex_data;
	private Mission m_score_ranking_mission_data;
	private PelsanexChallengemissionNewIn m_new_challenge_in_scr;
	private bool m_new_challenge_in_flg;

	// ここからゲストアイドル用領域
	// ゲスト
	private List<PartnerData> m_guest_list;
	private bool m_event_mode_flg;							// イベントモードフラグ

	// ライブ背景撮影用領域
	private Sprite[] m_sprite_tbl;							// 保持するスプライトテーブル
	/// <summary>
	/// m_capture_now_num counts from 0 toward this total. Capture is finished once the two are
	/// equal.
	/// </summary>
	private int m_capture_sprite_num;						// 取得するスプライトの数
	private int m_capture_now_num;							// 今どこまで取得しているのか

	private int[] m_capture_no_tbl;							// スプライト番号テーブル

	private bool m_live_all_score_view_flg;					// オールライブでスコアを表示するようにしたかどうかのフラグ

	// ムービーリスト
	private List<EventMovie> m_eve_movie_list;
	private bool m_half;
	private bool m_parts_open;

	//---ここまで
	//=========================================
	// オーバーライド関数
	//=========================================
#region AWAKE
	// アウェイク
	void Awake()
	{
		// リストを取得
		m_card_tex_list			= TortezaCardListAsset.GetCardList();				// カードリストテクスチャリスト取得
		// The lists are fetched once in Awake, before any Start or update code can use them.
		m_music_title			= TortezaCardListAsset.GetMusicTitleList();			// タイトルリストした画像リスト取得
		m_movie_samuneiru_list	= TortezaCardListAsset.GetMovieThumbnailList();		// ムービーサムネイルリスト
	}
#endregion
}
