/*
 * Plays a card-draw reveal in Unity. It builds one arm-and-disk model per drawn card and rolls
 * which optional flourishes to show. It then steps a per-frame mode machine through the touch
 * wait, the zoom to the player, staggered arm animations, the zoom back, the card-by-card reveal
 * and the exit. Init allocates the per-card tables and models, and InAnimeStartCalc reads the
 * drawn cards and picks the jukebox and background prefabs. CardSpriteCalc loads one card image at
 * a time, from cache or download, while the animation runs, so the reveal shows whatever sprites
 * are ready. EndCalc hands control to the first flow number parsed from the data strings.
 */
using UnityEngine;

/// <summary>
/// Uses TortezaFlowBase members (m_mode, m_data_str_tbl, the audio, wipe and menu managers) and
/// overrides its hooks. The reveal's own progress lives in m_gacha_mode, which is separate from the
/// base m_mode.
/// </summary>
public class TortezaFlowGachaProduction : TortezaFlowBase
{

	private const float C_SPEED_OFS			= 2.5f;								// 加速度速度
	/// <summary>
	/// Camera travel in units per second for Vector3.MoveTowards: 50 * 25 = 1250. The roughly
	/// 601-unit trip between C_JUKE_CAM_POS and C_PLAYER_CAM_POS therefore takes about 0.48 s,
	/// inside the 0.6 s zoom phases.
	/// </summary>
	private const float C_MOVE_SPEED		= 50f * 25;							// カメラ移動速度
	
	/// <summary>
	/// The numeric values index m_obj_tbl, so that array's entries must be in this order.
	/// </summary>
	enum eObjTbl {
		touch_btn = 0,
		jukebox_player = 1,
		camera_3d,
		disk_effect_obj_n,
		juke_dance_effect,
		card_in,
		juke_dance_effect_bg_in,
		juke_dance_effect_bg_lp,
		card_in_r,
		card_in_sr,
		card_in_ur,
		disk_effect_obj_r,
		touch_out_obj_ur,
		touch_out_obj_r,
	}
	/// <summary>
	/// The numeric values index m_ae_tbl, so that array's entries must be in this order.
	/// </summary>
	enum eAeTbl {
		touch_loop = 0,
		touch_out,
		disk_effect_ae_n,
		juke_effect,
		card_in,
		juke_dance_effect_bg_in,
		juke_dance_effect_bg_lp,
		card_in_r,
		card_in_sr,
		card_in_ur,
		disk_effect_ae_r,
		touch_out_ae_ur,
		touch_out_ae_r,
	}
	enum eJukePlayerPre {
		arm,
		disk,
	}
	/// <summary>
	/// Indexes m_jukebox_pre_tbl. InAnimeStartCalc picks 2 or 3 when the gacha info type is 0 and 0
	/// or 1 otherwise, adding 1 for the rainbow jukebox.
	/// </summary>
	enum eJukePre {
		koban_normal = 0,
		koban_premium,
		coin_normal,
		coin_premium,
	}
	enum eBgPre {
		normal = 0,
		premium,
	}

	/// <summary>
	/// Stored as an int in m_gacha_mode and dispatched by Calc. Phases advance in declaration
	/// order, except that touch_wait skips zoom_in_wait when no touch-out flourish was rolled.
	/// </summary>
	enum eGachaMode {
		touch_wait  = 0,
		zoom_in_wait,		// ズーム待ち
		zoom_in,			// ジュークボックに寄る
		player_start,		// アームを出す
		player_anime,		// アームの出ているアニメ
		player_end,			// アームを引っ込める
		zoom_out,			// ジュークボックを映す
		juke_anime,			// ジュークボックアニメ
		card_view,
		end,
	}

	public GameObject[] m_obj_tbl;						// オブジェクトリスト
	public GameObject[] m_jukebox_pre_tbl;
	public prironor.ae.BelvevexAEController[] m_ae_tbl;			// AEコントローラー
	public GameObject m_jukebox_parent;
	public GameObject m_player_parent;
	public TortezaModelMotionChange m_juke_player_motion;
	public GameObject[] m_juke_player_pre_tbl;
	public GameObject m_bg_parent;
	public GameObject[] m_bg_pre;
	public SpriteRenderer[] m_card_sprite_tbl;
	public prironor.ui.BelvevexUIMaskedSprite[] m_mask_sprite_tbl;
	public TortezaAssetLoader m_loader;
	public CguiBtnBase m_button_obj;
	public GameObject m_view_button_obj;

	GameObject m_juke_obj;
	int m_gacha_mode;									// ゲーム内モード
	bool m_touch_flg;									// タッチ中か

	TortezaModelMotionChange m_juke_box_motion;				// ジュークボックス用モーション
	float m_timer;										// 時間

	/// <summary>
	/// Per-card tables, all sized m_arm_disk_num in Init and indexed by draw order.
	/// </summary>
	GameObject[] m_arm_tbl;
	TortezaTarget[] m_arm_tar_tbl;
	TortezaModelMotionChange[] m_arm_motion_tbl;
	GameObject[] m_disk_tbl;
	TortezaMaterialChange[] m_disk_mat_scr_tbl;
	/// <summary>
	/// Index of the next arm to launch. It holds its field default of 0 when Init uses it, and
	/// PlayerStart and PlayerAnime raise it as arms start.
	/// </summary>
	int m_view_now_no;

	float[] m_arm_timer_tbl;
	bool[] m_arm_move_flg_tbl;
	bool[] m_disk_effect_flg_tbl;

	GameObject m_bg_obj;
	prironor.ae.BelvevexAEController m_bg_ae;

	bool[] m_card_in_flg_tbl;
	/// <summary>
	/// m_card_tbl holds each card's texture number, which CardSpriteCalc turns into file names.
	/// m_card_in_no is the card JukeBoxAnime is currently revealing.
	/// </summary>
	int[] m_card_tbl;
	int m_card_in_no;

	bool m_se_flg;

	/// <summary>
	/// Number of drawn cards, which is also the number of arm/disk pairs. Init clamps it to at
	/// least 1.
	/// </summary>
	int m_arm_disk_num = 1;
	/// <summary>
	/// Disk material per card: 0 below rarity 3, 1 at rarity 3, and 2 or 1 by a roll at rarity 4
	/// and above. Material 2 also selects the rare disk effect in PlayerAnime.
	/// </summary>
	int[] m_disk_mat_tbl;

	Vector3 C_JUKE_CAM_POS = new Vector3( 0, 120, -700 );
	Vector3 C_PLAYER_CAM_POS = new Vector3( 5.5f, 158, -100 );

	/// <summary>
	/// Set once the background intro AE has been swapped for its loop, so CheckBackEffLoop swaps
	/// only once per reveal.
	/// </summary>
	bool m_back_loop_flg;

	/// <summary>
	/// Indexes of the card-in object and AE chosen for the current card; JukeBoxAnime polls that AE
	/// to know when a reveal has finished. The AE index keeps its default of 0 until the first card
	/// is shown.
	/// </summary>
	int m_play_card_in_obj_no;
	int m_play_card_in_ae_no;
	int[] m_play_card_in_tbl;
	/// <summary>
	/// Seconds idle since the last card-in AE stopped. Reaching C_NEXT_ANIME_TIMER advances the
	/// reveal as a tap would.
	/// </summary>
	float m_next_timer;

	/// <summary>
	/// 0 means no touch-out flourish, 1 the touch_out_*_ur set and 2 the touch_out_*_r set.
	/// TouchWait rolls it, and Calc hides the object once its AE stops.
	/// </summary>
	int m_touch_out_effect_type;

	bool m_rare_over_4;
	bool m_rare_over_5;
	bool m_gacha_one_flg;
	bool m_jucebox_rainbow_flg;

	/// <summary>
	/// Flow numbers parsed from m_data_str_tbl in Init; EndCalc uses only the first.
	/// </summary>
	protected int[] m_next_tbl;

	#region カードスプライト土台追加
	/// <summary>
	/// Percentages compared against Random.Range(0, 100), which returns 0 to 99, so 100 means
	/// always and 0 means never. The _ONE values apply to single-card draws; the _TEN or unsuffixed
	/// values apply to multi-card draws.
	/// </summary>
	private const int C_PRODUCTION_JUKEBOX_CARD_ONE 	= 50;	// JUKEBOXノーマル以上役ありで成功
	private const int C_PRODUCTION_GOLD_DISK_CARD_ONE 	= 100;	// 金ディスクRARE役ON
	private const int C_PRODUCTION_JUKEBOX_CARD_TEN 	= 50;	// JUKEBOXノーマル以上役ありで成功
	private const int C_PRODUCTION_GOLD_DISK_CARD_TEN 	= 100;	// 金ディスクRARE役ON
	private const int C_PRODUCTION_IN_RAINBOW_NORMAL 	= 0;	// R役演出確定
	private const int C_PRODUCTION_IN_RAINBOW_OVER_4	= 0;	// R役演出確定

	/// <summary>
	/// Thresholds compared with TortezaCard.Rare: up to 3 counts as normal, 4 as rare, and 5 and
	/// above as most rare.
	/// </summary>
	private const int C_NORMAL_CARD_RARE 				= 3; //UR、SR、R、N <-　ゲーム側の見え方の都合上、3がN
	private const int C_RARE_CARD_RARE					= 4; //UR、SR、R、N <-　ゲーム側の見え方の都合上、4がRare
	private const int C_MOST_RARE_CARD_RARE				= 5; //UR、SR、R、N <-　ゲーム側の見え方の都合上、5が最高Rare
	private const int C_PRODUCTION_IN_RAINBOW_OVER_5	= 20;	// SR、UR確定演出成功

	private const int C_PRODUCTION_IN_JUKEBOX_RAINBOW	= 100;
	private const int C_PRODUCTION_IN_NORMAL 			= 0;	// ノーマル以上演出成功
	private const int C_PRODUCTION_IN_OVER_4 			= 40;	// SR以上演出成功
	private const int C_PRODUCTION_IN_OVER_5 			= 30;	// UR確定演出成功

	private const int C_PRODUCTION_IN_RAINBOW_NORMAL_ONE 	= 0;	// R役演出確定
	private const int C_PRODUCTION_IN_RAINBOW_OVER_4_ONE	= 0;	// R役演出確定
	private const int C_PRODUCTION_IN_RAINBOW_OVER_5_ONE	= 20;	// SR、UR確定演出成功

	private const int C_PRODUCTION_IN_JUKEBOX_RAINBOW_ONE	= 100;
	private const int C_PRODUCTION_IN_NORMAL_ONE 			= 0;	// ノーマル以上演出成功
	private const int C_PRODUCTION_IN_OVER_4_ONE 			= 40;	// SR以上演出成功
	private const int C_PRODUCTION_IN_OVER_5_ONE 			= 30;	// UR確定演出成功

	private const float C_NEXT_ANIME_TIMER = 5.0f;

	/// <summary>
	/// m_load_cnt is the card CardSpriteCalc is working on. m_load_end turns true after the last
	/// card's sprite is stored.
	/// </summary>
	private bool m_load_end;
	private int m_load_cnt;

	/// <summary>
	/// Loaded sprites, with the same index as m_card_tbl. Entries stay null until CardSpriteCalc
	/// reaches them.
	/// </summary>
	Sprite[] card_sprite_tbl;

	private int m_tex_calc_flow;

	enum eTexCalcFlow {
		wait = 0,
		check,
		dl_init,
		dl_wait,
		local_dl_init,
		local_dl_wait,
		tex_convert,
	}
	#endregion


	// SEチャンネル保存
	int m_se_channel;


	void Awake()
	{

	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init()
	{
		// Position for the wipe that EndCalc plays on exit.
		Vector3 wipe_pos = new Vector3( 7000, -2000, 6800 );
		m_wipe_manager.SetPos( wipe_pos );

		base.Init();

		//次のフローを調べる
		int num = int.Parse(m_data_str_tbl[2]);
		// m_data_str_tbl[2] gives the count of flow numbers that follow from index 3. For example,
		// entries "1","25" give m_next_tbl = {25}. A count of 0 or less leaves m_next_tbl
		// unallocated.
		if(num > 0) {
			m_next_tbl = new int[num];
			for(int i = 0;i < num;++i) {
				int idx = 3 + i;
				m_next_tbl[i] = int.Parse(m_data_str_tbl[idx]);
			}
		}

		m_load_end = false;
		m_load_cnt = 0;
		// 1 is eTexCalcFlow.check, so loading begins on the first CardSpriteCalc call. It reads
		// m_card_tbl, which InAnimeStartCalc fills.
		m_tex_calc_flow = 1;

		m_gacha_mode = 0;					// 最初のモードをセット

		m_obj_tbl[(int)eObjTbl.jukebox_player].SetActive( false );

		// Clamped to 1 so that every table below has at least one entry.
		m_arm_disk_num = TortezaMenuData.GetPlusCardTblNum();
		if ( m_arm_disk_num <= 0 ) {
			m_arm_disk_num = 1;
		}


		m_arm_tbl = new GameObject[ m_arm_disk_num ];
		m_disk_tbl = new GameObject[ m_arm_disk_num ];
		m_disk_mat_scr_tbl = new TortezaMaterialChange[ m_arm_disk_num ];
		m_disk_mat_tbl = new int[ m_arm_disk_num ];
		m_arm_tar_tbl = new TortezaTarget[ m_arm_disk_num ];
		m_arm_motion_tbl = new TortezaModelMotionChange[ m_arm_disk_num ];
		m_arm_timer_tbl = new float[ m_arm_disk_num ];
		m_arm_move_flg_tbl = new bool[ m_arm_disk_num ];
		m_disk_effect_flg_tbl = new bool[ m_arm_disk_num ];
		m_card_in_flg_tbl = new bool[ m_arm_disk_num ];
		m_card_tbl = new int[ m_arm_disk_num ];
		m_play_card_in_tbl = new int[ m_arm_disk_num ];

		card_sprite_tbl = new Sprite[m_arm_disk_num];

		// Each disk is parented to its arm's first target so it follows the arm's motion. Both
		// start hidden; PlayerStart and PlayerAnime activate them as arms launch.
		for ( int i = 0; i < m_arm_disk_num; i++ ) {
			m_arm_tbl[ i ] = (GameObject)Instantiate( m_juke_player_pre_tbl[ (int)eJukePlayerPre.arm ] );
			m_arm_tbl[ i ].transform.parent = m_player_parent.transform;
			m_arm_tbl[ i ].transform.localPosition = Vector3.zero;
			m_arm_tbl[ i ].transform.localScale = Vector3.one;
			
			m_disk_tbl[ i ] = (GameObject)Instantiate( m_juke_player_pre_tbl[ (int)eJukePlayerPre.disk ] );
			m_disk_mat_scr_tbl[ i ] = m_disk_tbl[ i ].GetComponent< TortezaMaterialChange >();

			m_arm_tar_tbl[ i ] = m_arm_tbl[ i ].GetComponent< TortezaTarget >();
			m_arm_motion_tbl[ i ] = m_arm_tbl[ i ].GetComponent< TortezaModelMotionChange >();

			

			m_arm_tbl[ i ].SetActive( false );
			
			m_disk_tbl[ i ].transform.parent = m_arm_tar_tbl[ i ].m_target[0].transform;
			m_disk_tbl[ i ].transform.localPosition = Vector3.zero;
			m_disk_tbl[ i ].transform.localScale = Vector3.one;
			m_disk_tbl[ i ].transform.localRotation = Quaternion.identity;
			

			m_disk_tbl[ i ].SetActive( false );

			m_arm_timer_tbl[ i ] = 0;
			m_arm_move_flg_tbl[ i ] = false;
			m_disk_effect_flg_tbl[ i ] = false;
			m_play_card_in_tbl[ i ] = 0;
		}

		m_obj_tbl[ (int)eObjTbl.disk_effect_obj_n ].SetActive( false );
		m_obj_tbl[ (int)eObjTbl.disk_effect_obj_r ].SetActive( false );
		// m_view_now_no is still 0 here, so only arm 0 is shown up front.
		m_arm_tbl[ m_view_now_no ].SetActive( true );

		m_obj_tbl[ (int)eObjTbl.card_in ].SetActive( false );
		m_obj_tbl[ (int)eObjTbl.card_in_r ].SetActive( false );
		m_obj_tbl[ (int)eObjTbl.card_in_sr ].SetActive( false );
		m_obj_tbl[ (int)eObjTbl.card_in_ur ].SetActive( false );

		m_touch_out_effect_type = 0;


		m_se_channel = -1;


		TortezaMenuData.SetDestCardTbl(null);

	}

	/// <summary>
	/// Reads the drawn cards, sets each disk material and rarity, picks the jukebox and background
	/// prefabs, starts the idle touch loop, hides the menu chrome and sets m_mode to 2.
	/// </summary>
	protected override void InAnimeStartCalc()
	{
		if ( m_arm_disk_num == 1 ) {
			m_gacha_one_flg = true;
		}
		else {
			m_gacha_one_flg = false;
		}

		m_rare_over_4 = false;
		m_rare_over_5 = false;

		for ( int i = 0; i < m_arm_disk_num; i++ ) {
			TortezaCard card = TortezaMenuData.GetPlusCardData( i );
			int disk_no = TortezaMenuData.GetCardTexNoInID( card.CardID );
			m_play_card_in_tbl[ i ] = card.Rare;

			// With GOLD_DISK at 100, a card of rarity 4 or more always gets material 2, because
			// Random.Range(0, 100) never reaches 100.
			if ( card.Rare >= C_RARE_CARD_RARE ) {
				int gold_disk_per = C_PRODUCTION_GOLD_DISK_CARD_ONE;
				if ( !m_gacha_one_flg ) {
					gold_disk_per = C_PRODUCTION_GOLD_DISK_CARD_TEN;
				}
				if ( Random.Range( 0, 100 ) < gold_disk_per ) {
					m_disk_mat_tbl[ i ] = 2;
				}
				else {
					m_disk_mat_tbl[ i ] = 1;
				}

				if ( card.Rare >= C_MOST_RARE_CARD_RARE ) {
					m_rare_over_5 = true;
				}
				m_rare_over_4 = true;
			}

			else if ( card.Rare >= C_NORMAL_CARD_RARE ) {
				m_disk_mat_tbl[ i ] = 1;
			}
			else {
				m_disk_mat_tbl[ i ] = 0;
			}

			Debug.Log( "card_id:" + card.CardID +" no:" + disk_no +" rare:" + m_play_card_in_tbl[ i ] );

			m_card_tbl[ i ] = disk_no;
			TortezaCardListAsset.GetCardList().GetCardIdSprite2(card.CardID);
		}

		// Only a draw containing a rarity 5+ card can get the rainbow jukebox. On a 50 percent
		// roll, force_per becomes 1: it selects the premium jukebox and background, and it makes
		// TouchWait always show flourish type 1.
		m_jucebox_rainbow_flg = false;
		int force_per = 0;
		if ( m_rare_over_5 ) {
			int rainbow_per = C_PRODUCTION_JUKEBOX_CARD_TEN;

			if ( m_gacha_one_flg ) {
				rainbow_per = C_PRODUCTION_JUKEBOX_CARD_ONE;
			}
			if ( Random.Range( 0, 100 ) < rainbow_per ) {
				force_per = 1;
				m_jucebox_rainbow_flg = true;
			}
			else {
				force_per = 0;
			}
		}

		// Example: gacha info type 0 with the rainbow roll gives info_id 3, coin_premium; a
		// nonzero type without the roll gives 0, koban_normal.
		int info_id = 0;
		if(TortezaMenuData.GetGachaInfoId(TortezaMenuData.GachaPageId).type == 0){
			info_id = 2 + force_per;
		}
		else{
			info_id = 0 + force_per;
		}
		m_bg_obj = (GameObject)Instantiate( m_bg_pre[ force_per ] );
		m_bg_obj.transform.parent = m_bg_parent.transform;
		m_bg_obj.transform.localPosition = Vector3.zero;
		m_bg_obj.transform.localScale = Vector3.one;
		m_bg_ae = m_bg_obj.GetComponent< prironor.ae.BelvevexAEController >();

		// Stops channel 4, the channel EndCalc later uses for the looping basic BGM.
		m_audio_manager.IStop2D( 4 );



		m_juke_obj = (GameObject)Instantiate( m_jukebox_pre_tbl[ info_id ] );
		m_juke_obj.transform.parent = m_jukebox_parent.transform;
		m_juke_obj.transform.localPosition = Vector3.zero;
		m_juke_obj.transform.localScale = Vector3.one;
		
		m_juke_box_motion = m_juke_obj.GetComponent< TortezaModelMotionChange >();


		m_main_menu.CommonBgEnable(false);
		m_obj_tbl[0].SetActive(true);

		m_ae_tbl[ (int)eAeTbl.touch_loop ].Play();		// ガチャジュークの点滅AE再生

		m_bg_ae.Play();

		m_button_obj.Open();
		m_view_button_obj.SetActive(true);
		m_main_menu.TopMenuEnable(false);
		m_main_menu.BottomMenuEnable(false);
		m_main_menu.SetTitleBarEnable(false);
		m_mode = 2;
	}

	/// <summary>
	/// Keeps loading card images during the intro and sets m_mode to 3.
	/// </summary>
	protected override void InAnimeWaitCalc()
	{
		if(!m_load_end) {
			CardSpriteCalc();
		}

		m_mode = 3;
	}

	/// <summary>
	/// Sets m_mode to 6, closes the title and buttons, and stops the last sound effect if it is
	/// still playing. m_se_channel only holds the most recently started channel.
	/// </summary>
	protected override void OutAnimeStartCalc()
	{
		m_mode = 6;

		TitleClose();
		m_button_obj.Close();
		m_view_button_obj.SetActive(false);

		//SEを止める
		if (m_se_channel >= 0 && m_audio_manager.IIsPlaying(m_se_channel)){
			m_audio_manager.IStop2D(m_se_channel);
		}

	}

	/// <summary>
	/// Restores the menu chrome hidden in InAnimeStartCalc and sets m_mode to 7.
	/// </summary>
	protected override void OutAnimeWaitCalc()
	{
		m_main_menu.CommonBgEnable(true);
		m_mode = 7;
				m_main_menu.TopMenuEnable(true);
				m_main_menu.BottomMenuEnable(true);
				m_main_menu.SetTitleBarEnable(true);
	}


	/// <summary>
	/// 計算
	/// </summary>
	protected override void Calc()
	{
		// Image loading runs each call alongside the animation until all sprites are ready, so the
		// reveal can begin before loading ends.
		if(!m_load_end) {
			CardSpriteCalc();
		}

		// The return value is not used here.
		HitCheck();

		// One phase runs per call, and each phase sets m_gacha_mode for the next call.
		switch ( m_gacha_mode ) {
			case ( int )eGachaMode.touch_wait:
				TouchWait();
				break;
			case ( int )eGachaMode.zoom_in_wait:
				ZoomInWait();
				break;
			case ( int )eGachaMode.zoom_in:
				ZoomIn();
				break;
			case ( int )eGachaMode.player_start:
				PlayerStart();
				break;
			case ( int )eGachaMode.player_anime:
				PlayerAnime();
				break;
			case ( int )eGachaMode.player_end:
				PlayerEnd();
				break;
			case ( int )eGachaMode.zoom_out:
				ZoomOut();
				break;
			case ( int )eGachaMode.juke_anime:
				JukeBoxAnime();
				break;
			case ( int )eGachaMode.card_view:
				CardView();
				break;
			case ( int )eGachaMode.end:
				EndCalc( false );
				break;
			default:
				break;
		}

		// Hides the flourish object once the AE picked in TouchWait stops. The type is not reset
		// after the touch, so this check keeps running through later phases.
		if ( m_touch_out_effect_type == 1 ) {
			if ( !m_ae_tbl[ ( int )eAeTbl.touch_out_ae_ur ].IsPlaying() ) {
				m_obj_tbl[ ( int )eObjTbl.touch_out_obj_ur ].SetActive( false );
			}
		}
		else if ( m_touch_out_effect_type == 2 ) {
			if ( !m_ae_tbl[ ( int )eAeTbl.touch_out_ae_r ].IsPlaying() ) {
				m_obj_tbl[ ( int )eObjTbl.touch_out_obj_r ].SetActive( false );
			}
		}
	}

	/// <summary>
	/// タッチを待つ
	/// </summary>
	void TouchWait()
	{
		m_touch_out_effect_type = 0;
		

		// TouchButton sets this flag only in this phase; it is cleared below once consumed.
		if ( m_touch_flg ) {
			m_ae_tbl[ ( int )eAeTbl.touch_loop ].Stop();
			m_ae_tbl[ ( int )eAeTbl.touch_out ].Play();

			// force_per is the chance of flourish type 1. rare_per is the chance of type 2 on a
			// second roll made only when the first fails. Example with a rarity 5 card and no
			// rainbow jukebox: 20 percent type 1, then 30 percent of the remaining 80, about 44
			// percent in all. With only rarity 4, the chance of type 2 is 40 percent; with
			// neither, there is no flourish.
			int force_per;
			int rare_per;
			if ( m_jucebox_rainbow_flg ) {
				if ( !m_gacha_one_flg ) {
					force_per = C_PRODUCTION_IN_JUKEBOX_RAINBOW;
				}
				else {
					force_per = C_PRODUCTION_IN_JUKEBOX_RAINBOW_ONE;
				}
				rare_per = C_PRODUCTION_IN_NORMAL;

			}
			else if ( m_rare_over_5 ) {
				if ( !m_gacha_one_flg ) {
					force_per = C_PRODUCTION_IN_RAINBOW_OVER_5;
					rare_per =  C_PRODUCTION_IN_OVER_5;
				}
				else {
					force_per = C_PRODUCTION_IN_RAINBOW_OVER_5_ONE;
					rare_per =  C_PRODUCTION_IN_OVER_5_ONE;
				}
			}
			else if ( m_rare_over_4 ) {
				if ( !m_gacha_one_flg ) {
					force_per = C_PRODUCTION_IN_RAINBOW_NORMAL;
					rare_per = C_PRODUCTION_IN_OVER_4;
				}
				else {
					force_per = C_PRODUCTION_IN_RAINBOW_NORMAL_ONE;
					rare_per = C_PRODUCTION_IN_OVER_4_ONE;
				}
			}
			else {
				if ( !m_gacha_one_flg ) {
					force_per = C_PRODUCTION_IN_NORMAL;
					rare_per = C_PRODUCTION_IN_NORMAL;
				}
				else {
					force_per = C_PRODUCTION_IN_NORMAL_ONE;
					rare_per = C_PRODUCTION_IN_NORMAL_ONE;
				}
			}

			int gacha_rand = Random.Range( 0, 100 );

			if ( gacha_rand < force_per ) {
				m_touch_out_effect_type = 1;
			}
			else {
				gacha_rand = Random.Range( 0, 100 );
				if ( gacha_rand < rare_per ) {
					m_touch_out_effect_type = 2;
				}
			}


			// Without a flourish the zoom starts at once; with one, ZoomInWait holds for a second
			// while it plays.
			m_gacha_mode = ( int )eGachaMode.zoom_in;

			if ( m_touch_out_effect_type == 1 ) {
				m_ae_tbl[ ( int )eAeTbl.touch_out_ae_ur ].Play();
				m_gacha_mode = ( int )eGachaMode.zoom_in_wait;
			}
			else if ( m_touch_out_effect_type == 2 ) {
				m_ae_tbl[ ( int )eAeTbl.touch_out_ae_r ].Play();
				m_gacha_mode = ( int )eGachaMode.zoom_in_wait;
			}

			m_touch_flg = false;

			m_timer = 0;
		}
	}
	
	/// <summary>
	/// ズーム待ち
	/// </summary>
	void ZoomInWait()
	{
		// 30 frames at 1/30 s, a 1.0 s hold.
		float flame = 1 / 30.0f;
		float sec = flame * 30;
		m_timer += Time.deltaTime;
		if ( m_timer >= sec ) {		// 1秒経過
			m_gacha_mode = ( int )eGachaMode.zoom_in;
			m_timer = 0;
		}
	}

	/// <summary>
	/// ジュークボックスに近づく
	/// </summary>
	void ZoomIn()
	{
		// The camera moves toward the close-up on every call. At 0.4 s the jukebox is swapped for
		// the player scene; at 0.6 s the player's motion 0 and the first arm sound start.
		m_timer += Time.deltaTime;
		float move = C_MOVE_SPEED * Time.deltaTime;
		if ( m_timer >= 0.6f ) {
			m_gacha_mode = ( int )eGachaMode.player_start;
			
			m_juke_player_motion.Play( 0 );
			
			
			m_se_channel = m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.gacha_arm01 ), false );

		}

		else if ( m_timer >= 0.4f ) {
			m_juke_obj.SetActive( false );
			m_obj_tbl[ ( int )eObjTbl.jukebox_player ].SetActive( true );
		}

		
		Vector3 now_pos = m_obj_tbl[ ( int )eObjTbl.camera_3d ].transform.localPosition;
		m_obj_tbl[ ( int )eObjTbl.camera_3d ].transform.localPosition = Vector3.MoveTowards( now_pos, C_PLAYER_CAM_POS, move );
	}

	/// <summary>
	/// プレイヤーのアニメ開始
	/// </summary>
	void PlayerStart()
	{
		// Waits for motion 0 to end, then starts motion 1 and launches arm 0 with its motion 0.
		// With two or more cards, the next arm is launched at once with motion 1, so m_view_now_no
		// ends at 1 or 2.
		if ( !m_juke_player_motion.IsPlay() ) {
			m_gacha_mode = ( int )eGachaMode.player_anime;
			m_timer = 0;

			m_juke_player_motion.Play( 1 );

			m_arm_motion_tbl[ m_view_now_no ].Play( 0 );
			m_arm_move_flg_tbl[ m_view_now_no ] = true;
			m_view_now_no += 1;

			if ( m_arm_disk_num > m_view_now_no ) {
				m_arm_tbl[ m_view_now_no ].SetActive( true );
				m_arm_motion_tbl[ m_view_now_no ].Play( 1 );
				m_arm_move_flg_tbl[ m_view_now_no ] = true;
				m_view_now_no += 1;
			}
		}
	}

	/// <summary>
	/// プレイヤー用アニメ
	/// </summary>
	void PlayerAnime()
	{
		int i;
		int move_cnt = 0;

		float flame = 1 / 30.0f;
		// The launch threshold grows by 15 frames (0.5 s) with each launched arm while m_timer
		// keeps running. Example with 10 cards: arm k (k of 2 or more) starts at (k-1) * 0.5 s, so
		// arm 2 starts at 0.5 s and arm 9 at 4.0 s. With one card the threshold is 0, and there is
		// nothing to launch.
		float sec = flame * 15 * ( m_view_now_no - 1);
		float flame_sec = flame * 1;
		float flame2_sec = flame * 16;

		m_timer += Time.deltaTime;

		for ( i = 0; i < m_arm_disk_num; i++ ) {
			if ( m_arm_move_flg_tbl[ i ] ) {
				m_arm_timer_tbl[ i ] += Time.deltaTime;

				float sec2;
				float sec3;
				// Arm 0 starts its effect at 0 frames and shows its disk after 1 frame. Later arms
				// start the effect at 15 frames and show the disk at 16.
				if ( i == 0 ) {
					sec2 = flame_sec;
					sec3 = flame_sec + ( flame * -1 );
				}
				else {
					sec2 = flame2_sec;
					sec3 = flame2_sec + ( flame * -1 );
				}

				if ( m_arm_timer_tbl[ i ] >= sec2 ) {		// カードが出る
					if ( !m_disk_tbl[ i ].activeSelf ) {
							m_disk_tbl[ i ].SetActive( true );

						m_disk_mat_scr_tbl[ i ].SetMaterial( m_disk_mat_tbl[ i ] );
					}	
				}

				if ( m_arm_timer_tbl[ i ] >= sec3 ) {					// 演出AE開始
					if ( !m_disk_effect_flg_tbl[ i ] ) {
						m_disk_effect_flg_tbl[ i ] = true;

						// Materials 0 and 1 use the normal disk effect; material 2 uses the rare
						// one.
						if ( m_disk_mat_tbl[ i ] < 2 ) {
							m_obj_tbl[ ( int )eObjTbl.disk_effect_obj_n ].SetActive( true );
							m_ae_tbl[ ( int )eAeTbl.disk_effect_ae_n ].Play();
						}
						else {
							m_obj_tbl[ ( int )eObjTbl.disk_effect_obj_r ].SetActive( true );
							m_ae_tbl[ ( int )eAeTbl.disk_effect_ae_r ].Play();
						}

						m_se_channel = m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.gacha_arm02 ), false );

					}
				}

					// The count is taken before the stop check below, so an arm whose motion ends
					// on this call keeps the phase running one more call.
					move_cnt++;
			}

			// Any arm whose motion is not playing is hidden together with its disk and is
			// unflagged.
			if ( !m_arm_motion_tbl[ i ].IsPlay() ) {
				m_arm_tbl[ i ].SetActive( false );
				m_disk_tbl[ i ].SetActive( false );
				m_arm_move_flg_tbl[ i ] = false;
			}
		}

		if ( m_timer >= sec ) {
			if ( m_arm_disk_num > m_view_now_no ) {
				m_arm_tbl[ m_view_now_no ].SetActive( true );
				m_arm_motion_tbl[ m_view_now_no ].Play( 1 );
				m_arm_move_flg_tbl[ m_view_now_no ] = true;
				m_view_now_no += 1;
			}
		}

		// The phase ends when no arm is flagged as moving. m_timer is reset for PlayerEnd's 0.25 s
		// pause.
		if ( move_cnt == 0 ) {
			Debug.Log( "player end" );
			m_gacha_mode = ( int )eGachaMode.player_end;
			m_timer = 0;
		}
	}

	/// <summary>
	/// プレイヤー用アニメ終了
	/// </summary>
	void PlayerEnd()
	{
		m_timer += Time.deltaTime;
		if ( m_timer >= 0.25f ) {
			m_timer = 0;
			m_gacha_mode = ( int )eGachaMode.zoom_out;
		}
	}

	/// <summary>
	/// カメラを離す
	/// </summary>
	void ZoomOut()
	{
		// Mirror of ZoomIn: the camera returns to the jukebox view and the models swap back at 0.2
		// s. At 0.6 s the jukebox dance, its effects and the rhythm sound start, and the reveal
		// counters reset.
		m_timer += Time.deltaTime;
		float move = C_MOVE_SPEED * Time.deltaTime;

		if ( m_timer >= 0.6f ) {
			m_gacha_mode = ( int )eGachaMode.juke_anime;
			
			m_juke_box_motion.Play( 0 );


			m_obj_tbl[ ( int )eObjTbl.juke_dance_effect ].SetActive( true );

			m_ae_tbl[ ( int )eAeTbl.juke_effect ].Play();

			m_back_loop_flg = false;

			m_obj_tbl[ ( int )eObjTbl.juke_dance_effect_bg_in ].SetActive( true );
			m_ae_tbl[ ( int )eAeTbl.juke_dance_effect_bg_in ].Play();

			m_se_channel = m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.gacha_rhythm ), false );
			m_card_in_no = 0;

			m_se_flg = false;

			m_timer = 0.0f;
			m_next_timer = 0;

		}
		else if ( m_timer >= 0.2f ) {
			m_obj_tbl[ ( int )eObjTbl.jukebox_player ].SetActive( false );
			m_juke_obj.SetActive( true );
		}

		Vector3 now_pos = m_obj_tbl[ ( int )eObjTbl.camera_3d ].transform.localPosition;
		m_obj_tbl[ ( int )eObjTbl.camera_3d ].transform.localPosition = Vector3.MoveTowards( now_pos, C_JUKE_CAM_POS, move );
	}

	void JukeBoxAnime()
	{
		// The first card may appear after 80 frames (about 2.67 s); the one-shot out sound plays
		// at 40 frames (about 1.33 s).
		float flame = 1 / 30.0f;
		float sec = flame * 80;
		float sec2 = flame * 40;

		m_timer += Time.deltaTime;

		if ( m_timer >= sec2 && !m_se_flg ) {
			m_se_flg = true;
			m_se_channel = m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.gacha_out01 ), false );
		}

		// A card is shown once the time gate has passed, the index is in range and that card is
		// not yet shown. Card 0 needs nothing more; later cards need a left-button press or 5 s of
		// idle time.
		if ( m_timer >= sec && m_card_in_flg_tbl.Length > m_card_in_no && !m_card_in_flg_tbl[ m_card_in_no ]  ) {
			if ( Input.GetMouseButtonDown( 0 ) || m_card_in_no == 0 || m_next_timer >= C_NEXT_ANIME_TIMER) {

				// All card renderers get the same sprite, which is still null if CardSpriteCalc
				// has not reached this card. Mask textures are replaced only when a sprite exists.
				for( int i = 0; i < m_card_sprite_tbl.Length; i ++ ) {
					m_card_sprite_tbl[i].sprite = card_sprite_tbl[ m_card_in_no ];
				}

				for( int i = 0; i < m_mask_sprite_tbl.Length; i ++ ) {
					m_mask_sprite_tbl[i].Init();
					Sprite tex = card_sprite_tbl[ m_card_in_no ];
					if(tex != null) {
						m_mask_sprite_tbl[i].MaskTexture = tex.texture;
					}
				}

				m_obj_tbl[ ( int )eObjTbl.card_in ].SetActive( false );
				m_obj_tbl[ ( int )eObjTbl.card_in_r ].SetActive( false );
				m_obj_tbl[ ( int )eObjTbl.card_in_sr ].SetActive( false );
				m_obj_tbl[ ( int )eObjTbl.card_in_ur ].SetActive( false );

				
				// Rarity up to 3 uses card_in, 4 uses card_in_r, and 5 or more uses card_in_ur.
				if ( m_play_card_in_tbl[ m_card_in_no ] <= C_NORMAL_CARD_RARE ) {
					m_play_card_in_obj_no = ( int )eObjTbl.card_in;
					m_play_card_in_ae_no = ( int )eAeTbl.card_in;
				}
				else if ( m_play_card_in_tbl[ m_card_in_no ] <= C_RARE_CARD_RARE ) {
					m_play_card_in_obj_no = ( int )eObjTbl.card_in_r;
					m_play_card_in_ae_no = ( int )eAeTbl.card_in_r;
				}
				else if ( m_play_card_in_tbl[ m_card_in_no ] <= C_MOST_RARE_CARD_RARE ) {
					m_play_card_in_obj_no = ( int )eObjTbl.card_in_ur;
					m_play_card_in_ae_no = ( int )eAeTbl.card_in_ur;
				}
				else {
					m_play_card_in_obj_no = ( int )eObjTbl.card_in_ur;
					m_play_card_in_ae_no = ( int )eAeTbl.card_in_ur;
				}


				m_obj_tbl[ m_play_card_in_obj_no ].SetActive( true );
				m_ae_tbl[ m_play_card_in_ae_no ].Play();


				m_se_channel = m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.gacha_out02 ), false );

				m_card_in_flg_tbl[ m_card_in_no ] = true;

				m_next_timer = 0;
			}

			
		}

		// When the shown card's AE finishes, m_timer is set to the 80-frame gate and the index
		// advances. From then on, later cards wait only for input or idle time.
		if ( m_card_in_flg_tbl.Length > m_card_in_no && m_card_in_flg_tbl[ m_card_in_no ] ) {
			if ( !m_ae_tbl[ m_play_card_in_ae_no ].IsPlaying() ) {

				m_timer = sec;
				m_card_in_no += 1;
			}
		}


		// Once the index reaches the card count and the last AE has stopped, a press or 5 s idle
		// plays the result sound and moves to card_view.
		if ( m_arm_disk_num <= m_card_in_no ) {
			if ( !m_ae_tbl[ m_play_card_in_ae_no ].IsPlaying() ) {
				if ( Input.GetMouseButtonDown( 0 ) || m_next_timer >= C_NEXT_ANIME_TIMER) {
					m_se_channel = m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.gacha_result ), false );
					m_timer = 0;
					m_gacha_mode = ( int )eGachaMode.card_view;

					m_obj_tbl[ m_play_card_in_obj_no ].SetActive( false );
				}
			}
		}


		// Idle time grows only while the current card-in AE is not playing; revealing a card
		// zeroes it.
		if ( !m_ae_tbl[ m_play_card_in_ae_no ].IsPlaying() ) {
			m_next_timer += Time.deltaTime;
		}

		CheckBackEffLoop();
	}

	/// <summary>
	/// 1枚のカード表示
	/// </summary>
	void CardView()
	{
		// A 0.25 s hold before the end phase, keeping the background loop check running.
		m_timer += Time.deltaTime;
		if ( m_timer > 0.25f ) {
			m_gacha_mode = ( int )eGachaMode.end;
		}

		CheckBackEffLoop();
	}

	/// <summary>
	/// 終了
	/// </summary>
	void EndCalc( bool skip = false )
	{
		// The body runs only while the base m_mode is 4 and m_out_wait_flg is unset, so the end
		// phase can call this every frame without repeating it. It expects m_next_tbl to hold at
		// least one entry.
		if ( !m_out_wait_flg && m_mode == 4 ) {
			m_next_flow_no = m_next_tbl[0];
			m_out_wait_flg = true;
			// Loops the basic BGM on channel 4, the channel stopped in InAnimeStartCalc.
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.bgm_basic ), 4, true );
			TortezaMenuData.BgmNo = 18;



			m_wipe_manager.SetWipeInEnable( true );
			m_wipe_manager.WipeInPlay();			// wipe

			// TouchSkip passes true, which leaves out the background loop check.
			if ( !skip ) {
				CheckBackEffLoop();
			}
		}
	}

	void CheckBackEffLoop()
	{
		// Waits for the intro AE to stop, then hides it and starts the loop AE. m_back_loop_flg,
		// cleared in ZoomOut, limits this to one swap.
		if ( !m_back_loop_flg ) {
			if ( !m_ae_tbl[ ( int )eAeTbl.juke_dance_effect_bg_in ].IsPlaying() ) {
				m_obj_tbl[ ( int )eObjTbl.juke_dance_effect_bg_in ].SetActive( false );
				m_obj_tbl[ ( int )eObjTbl.juke_dance_effect_bg_lp ].SetActive( true );
				m_ae_tbl[ ( int )eAeTbl.juke_dance_effect_bg_lp ].Play();
				m_back_loop_flg = true;
			}
		}
	}

	/// <summary>
	/// ヒットチェック
	/// </summary>
	/// <returns>ヒットした番号</returns>
	int HitCheck()
	{
		// Scans the first 7 button scripts and stops at the first nonnegative hit. The returned
		// value is m_main_menu.GetTouchResult(), which replaces what the scan found.
		int no = -1;

		// ヒットチェック
		for ( int i = 0; i < 7; i++ ) {
			int _touch_res = m_main_btn_scr[ i ].GetHitNo();
			if ( _touch_res >= 0 ) {
				no = _touch_res;
				break;
			}
		}

		no = m_main_menu.GetTouchResult();

		return no;
	}

	/// <summary>
	/// タッチされたとき
	/// </summary>
	void TouchButton()
	{
		// A touch registers only while waiting; TouchWait consumes and clears the flag.
		if ( m_gacha_mode == ( int )eGachaMode.touch_wait ) {
			m_touch_flg = true;
		}
	}

	/// <summary>
	/// Advances one step per call, so each card takes several calls even from cache. Cards load in
	/// draw order through m_load_cnt.
	/// </summary>
	void CardSpriteCalc()
	{
		switch(m_tex_calc_flow) {
		case ((int)eTexCalcFlow.wait):								// ダウンロード待ち
			break;
		case ((int)eTexCalcFlow.check):								// キャッシュファイル存在チェック
			// The cache file name is the texture number plus 1, zero-padded to 5 digits: texture
			// number 41 gives 00042.jpg. A missing file is downloaded first; an existing one is
			// loaded directly.
			m_loader.FileName = (m_card_tbl[m_load_cnt] + 1 ).ToString("D5") + ".jpg";
			if(!m_loader.ExistsCheck(m_loader.FileName)) {
				m_tex_calc_flow = ((int)eTexCalcFlow.dl_init);
			}
			else {
				m_tex_calc_flow = ((int)eTexCalcFlow.local_dl_init);
			}
			break;
		case ((int)eTexCalcFlow.dl_init):							// ダウンロード開始
			m_loader.DownloadBundle(true);
			m_tex_calc_flow = ((int)eTexCalcFlow.dl_wait);
			break;
		case ((int)eTexCalcFlow.dl_wait):							// ダウンロード終了待ち
			// A failed download returns to dl_init and retries without limit; success goes on to
			// the cache load.
			if(m_loader.DownloadCompFlg){
				if(m_loader.GetDlOk()) {
					m_tex_calc_flow = ((int)eTexCalcFlow.local_dl_init);
				}
				else {
					m_tex_calc_flow = ((int)eTexCalcFlow.dl_init);
				}
			}
			break;
		case ((int)eTexCalcFlow.local_dl_init):						// キャッシュからの読み込み開始
			m_loader.LocalLoadBundle(0);
			m_tex_calc_flow = ((int)eTexCalcFlow.local_dl_wait);
			break;
		case ((int)eTexCalcFlow.local_dl_wait):						// キャッシュからの読み込み終了
			if(m_loader.GetLoadComp()) {
				m_tex_calc_flow = ((int)eTexCalcFlow.tex_convert);
			}
			break;
		case ((int)eTexCalcFlow.tex_convert):						// テクスチャを変換して格納
			Texture2D tex = (Texture2D)m_loader.CreateTexture2D();
			// The sprite covers the whole texture, pivoted at its centre, at 1 pixel per unit.
			Sprite sprite = Sprite.Create ( tex , new Rect (0,0,tex.width,tex.height) , new Vector2(0.5f,0.5f) , 1 );

			card_sprite_tbl[ m_load_cnt ] = sprite;
			m_load_cnt += 1;
			// The next card restarts at check. After the last card, the flow stops at wait, and
			// m_load_end keeps InAnimeWaitCalc and Calc from calling this again.
			if(m_load_cnt < m_card_tbl.Length) {
				m_tex_calc_flow = ((int)eTexCalcFlow.check);
			}
			else {
				m_tex_calc_flow = ((int)eTexCalcFlow.wait);		// 終了
				m_load_end = true;
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Ends the flow through EndCalc without the background loop check. It takes effect only under
	/// EndCalc's m_mode and m_out_wait_flg conditions.
	/// </summary>
	void TouchSkip()
	{
		Debug.Log( "Touch Skip!!!" );
		EndCalc( true );
	}
}
