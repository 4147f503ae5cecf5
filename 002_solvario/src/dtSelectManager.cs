/*
 * Runs the song-select scene as a frame-driven state machine. Click handlers move m_mode to an
 * *_INIT step, and Update waits for the outgoing animation at m_ae_obj[1] to finish before it
 * plays the next screen's animations and re-parents its boards. Each screen's button hit boxes are
 * computed once, after its intro animation ends, guarded by m_hit_init_flg. A navi model made by
 * CreateNavi walks in, turns and idles under MotionCalc. Choosing a score enters NEXT_WAIT, which
 * after 1.5 s maps the chosen movie to a live-data number, sets the difficulty and penlight
 * colour, and loads the live scene.
 */
using UnityEngine;

/// <summary>
/// 楽曲選択シーンの選択を管理するクラスです
/// </summary>
public class dtSelectManager : MonoBehaviour
{
	/** モード定義:タイトル登場 */
	public const int TITLE_IN = 0;
	/** モード定義:タイトル退場 */
	public const int TITLE_OUT = 1;
	/** モード定義:楽曲登場 */
	public const int MUSIC_IN = 2;
	/** モード定義:ムービー登場 */
	public const int MOVIE_IN = 3;
	/** モード定義:ムービーから退場 */
	public const int MOVIE_OUT = 4;
	/** モード定義:成績登場 */
	public const int SCORE_IN = 5;
	/** モード定義:成績退場 */
	public const int SCORE_OUT = 6;
	/** モード定義:成績掲示物 */
	public const int SCORE_BRD = 7;
	/** モード定義:選択初期化 */
	public const int SELECT_INIT = 0;
	/** モード定義:選択画面 */
	public const int MUSIC_SELECT = 1;
	/** モード定義:楽曲からムービー初期化 */
	public const int MUSIC_TO_MOVIE_INIT = 2;
	/** モード定義:ムービー */
	public const int MOVIE_SELECT = 3;
	/** モード定義:戻る初期化 */
	public const int MOVIE_TO_SELECT_INIT = 4;
	/** モード定義:ムービーから成績初期化 */
	public const int MOVIE_TO_SCORE_INIT = 5;
	/** モード定義:成績 */
	public const int SCORE_SELECT = 6;
	/** モード定義:成績から戻る初期化 */
	public const int SCORE_TO_MOVIE_INIT = 7;
	/** モード定義:次の画面へ移行待ち */
	public const int NEXT_WAIT = 8;
	/** 親オブジェクト定義:成績タイトル */
	public const int SCORE_IN_PARENT = 0;
	/** 親オブジェクト定義:楽曲選択ボタン */
	public const int SCORE_OUT_PARENT = 1;
	/** 親オブジェクト定義:楽曲選択ボタンon */
	public const int MUSIC_IN_BTN_ON_PARENT = 2;
	/** 親オブジェクト定義:楽曲選択ボタンon */
	public const int MUSIC_OUT_BTN_ON_PARENT = 3;
	/** 親オブジェクト定義:楽曲選択掲示物 */
	public const int MUSIC_IN_BRD_PARENT = 4;
	/** 親オブジェクト定義:楽曲選択掲示物 */
	public const int MUSIC_OUT_BRD_PARENT = 5;
	/** ボタン定義:戻る */
	public const int RETURN_BUTTON = 0;
	/** ボタン定義:楽曲0 */
	public const int MUSIC0_BUTTON = 1;
	/** ボタン定義:楽曲1 */
	public const int MUSIC1_BUTTON = 2;
	/** ボタン定義:楽曲2 */
	public const int MUSIC2_BUTTON = 3;
	/** ボタン定義:楽曲3 */
	public const int MUSIC3_BUTTON = 4;
	/** ボタン定義:楽曲4 */
	public const int MUSIC4_BUTTON = 5;
	/** ボタン定義:楽曲5 */
	public const int MUSIC5_BUTTON = 6;
	/** ボタン定義:楽曲6 */
	public const int MUSIC6_BUTTON = 7;
	/** ボタン定義:楽曲7 */
	public const int MUSIC7_BUTTON = 8;
	/** ボタン定義:楽曲8 */
	public const int MUSIC8_BUTTON = 9;
	/** ボタン定義:楽曲9 */
	public const int MUSIC9_BUTTON = 10;
	/** ボタン定義:ムービー矢印 */
	public const int MOVIE_ARROW_BUTTON = 11;
	/** ボタン定義:ムービー0 */
	public const int MOVIE0_BUTTON = 12;
	/** ボタン定義:ムービー1 */
	public const int MOVIE1_BUTTON = 13;
	/** ボタン定義:ムービー2 */
	public const int MOVIE2_BUTTON = 14;
	/** ボタン定義:ムービー3 */
	public const int MOVIE3_BUTTON = 15;
	/** ボタン定義:ムービー4 */
	public const int MOVIE4_BUTTON = 16;
	/** ボタン定義:成績矢印 */
	public const int SCORE_ARROW_BUTTON = 17;
	/** ボタン定義:成績0 */
	public const int SCORE0_BUTTON = 18;
	/** ボタン定義:成績1 */
	public const int SCORE1_BUTTON = 19;
	/** ボタン定義:モデルタッチ */
	public const int MODEL_TOUCH = 20;
	/** ドルのモーション：待機 */
	public const int WAIT_ANIME = 0;
	/** ドルのモーション:ガッカリ */
	public const int GAKKARI_IN_ANIME = 1;
	/** ドルのモーション:あたま痛い */
	public const int GAKKARI_LOOP_ANIME = 2;
	/** ドルのモーション:万歳 */
	public const int HAND_UP_R_01_LOOP_ANIME = 3;
	/** ドルのモーション:バンザイ */
	public const int BANZAI_ANIME = 4;
	/** ドルのモーション:走り */
	public const int RUN_ANIME = 5;
	/** ドルのモーション:右手上げ */
	public const int HAND_UP_R_02_ANIME = 6;
	/** ドルのモーション:両手上げ */
	public const int HAND_UP_LR_ANIME = 7;

	/** 課金済み判定母艦(0:課金無し 1:全曲選択 2:私服だけ選択 3:７人) */
	public int m_change_apk_type;
	/** Ae再生オブジェクト */
	public prironor.ae.BelvevexAEController[] m_ae_obj;
	/** 楽曲ボタン */
	public dtSpriteChange[] m_music_btn_spr;
	/** ムービーボタン */
	public dtSpriteChange[] m_movie_btn_spr;
	/** タイトル画像 */
	public dtSpriteChange[] m_title_spr;
	/** スコアボタン */
	public dtSpriteChange[] m_score_btn_spr;
	/** 戻るボタン */
	public dtSpriteChange m_return_btn;
	/** UIヒットエリア */
	public BelvevexUIButton[] m_ui_button;
	/** 成績掲示物 */
	public GameObject m_score_brd;
	/** 楽曲掲示物 */
	public GameObject m_music_brd;
	/** 楽曲ボタンON */
	public GameObject m_music_btn_on;
	/** 画像親オブジェクト */
	public GameObject[] m_parent;
	/** 選択時使用オブジェクト */
	public GameObject m_select_obj;
	/** ナビモデル */
	public GameObject m_navi_model;
	/** メッシュ回転化するオブジェクト */
	public GameObject m_rot_model;
	/** 体のアニメ制御クラス */
	public dtAnimationControl m_body_anime;
	/** 顔のアニメ制御クラス */
	public dtAnimationControl m_head_anime;
	/** マテリアル制御クラス */
	public dtMatChange m_mat;
	/** 歩みのクラス */
	public dtModelControl m_model_motion;
	/** ナビの簡易モデルテーブル */
	public GameObject[] m_navi_tbl;
	/** ナビの簡易モデルタッチ */
	public GameObject m_model_touch;
	/** 選択中の簡易ナビモデル */
	private GameObject m_navi_obj;
	/** 走るか？判定 */
	private bool m_run_flg = true;
	/** モード */
	private int m_mode;
	/** 汎用タイマー */
	private float m_timer;
	/** 選んだMOVIEの番号 */
	private int m_movie_no;
	/** 選んだSCOREの番号 */
	private int m_score_no;
	/** 回転のタイマー */
	private float m_rot_timer;
	/** 次シーンへのタイマー */
	private float m_next_timer;
	/** ヒットエリアの初期化フラグ */
	private bool m_hit_init_flg;
	/** RUNモーションフラグ */
	private int m_motion_no;
	/** モーション切り替えタイマー */
	private float m_motion_change_timer;
	/** ナビモデルの表示モード */
	private int m_model_mode;

	/**
	 * start
	 */
	void Start()
	{
		// As Update uses them, AE index 1 is the shared outgoing animation; 2 and 4 are played on
		// entering music select, 3 and 6 on entering movie select, and 5 on entering score select.
		// The mode constants TITLE_IN and TITLE_OUT double as the indices 0 and 1.
		m_ae_obj[0].SetVisible(true);
		m_ae_obj[1].SetVisible(false);
		m_ae_obj[2].SetVisible(true);
		m_ae_obj[3].SetVisible(false);
		m_ae_obj[4].SetVisible(false);
		// Buttons 0–5 first show the sprite matching their position, so m_music_btn_spr needs at
		// least six entries.
		for(int i = 0; i < 6; i++){
			m_music_btn_spr[i].SetSprite(i);
		}
		// For purchase type 1, button 0 shows sprite 7 and button 1 shows sprite 0. For type 2,
		// button 0 shows sprite 1 and button 1 shows sprite 0. Types 0 and 3 keep the positional
		// sprites.
		if(m_change_apk_type == 1){
			m_music_btn_spr[0].SetSprite(7);
			m_music_btn_spr[1].SetSprite(0);
		}else if(m_change_apk_type == 2){
			m_music_btn_spr[0].SetSprite(1);
			m_music_btn_spr[1].SetSprite(0);
		}

		for(int i = 0; i < 5; i++){
			m_movie_btn_spr[i].SetSprite(i);
		}
		// For purchase type 0, movie buttons 2 and 3 swap sprites 2 and 3.
		if(m_change_apk_type == 0){
			m_movie_btn_spr[2].SetSprite(3);
			m_movie_btn_spr[3].SetSprite(2);
		}

		for(int i = 0; i < 2; i++){
			m_score_btn_spr[i].SetSprite(i);
		}
		// Start always begins in TITLE_IN with a zero timer, so the first Update frames run the
		// intro path.
		m_timer = 0;
		m_mode = TITLE_IN;
		m_motion_no = WAIT_ANIME;
		m_motion_change_timer = 0;

		// Navi 0 is created here whatever dtSystem.m_navi_no holds; SetRunFlg(true) later replaces
		// it with the selected navi.
		CreateNavi(0);
	}

	/** ドルを生成 */
	public void CreateNavi(int no)
	{
		// Destroying the previous instance first leaves only one navi under m_navi_model when the
		// navi is changed.
		if(m_navi_obj != null){
			Destroy(m_navi_obj);
		}
		m_navi_obj = Instantiate(m_navi_tbl[no]);
		m_navi_obj.transform.parent = m_navi_model.transform;
		m_navi_obj.transform.localPosition = new Vector3(0, 0, 0);
		// Every model-dependent reference is re-read from the new instance's dtModelControl. After
		// any CreateNavi call, m_rot_model, the two animation controllers and m_mat therefore
		// refer to the current model, not a destroyed one.
		m_model_motion = m_navi_obj.GetComponent<dtModelControl>();
		m_model_motion.m_navi_model = m_navi_model;
		m_rot_model = m_model_motion.m_rot_model;
		m_body_anime = m_model_motion.m_body_anime;
		m_head_anime = m_model_motion.m_head_anime;
		m_mat = m_model_motion.m_mat;
		// Places the model at (-490, -360, 0) with a second argument of 0; TITLE_IN later sends it
		// to (180, -360, 0) with 1.
		m_model_motion.SetTargetPos(new Vector3(-490, -360, 0), 0.0f);
	}

	/**
	 * update
	 */
	void Update()
	{
		// While stopped nothing runs, MotionCalc included, so the mode and all timers stay frozen
		// until SetRunFlg(true).
		if(m_run_flg == false){
			return;
		}
		// MotionCalc runs before the mode switch on every frame, so the navi's arrival, turn and
		// idle timing advance whichever screen is shown.
		MotionCalc();

		// TITLE_IN requests the looping run motion each frame and hides AE 0 and 1 until m_timer
		// reaches 0.1 s. At about 0.016 s per frame that takes seven frames from Start. A return
		// from music select presets m_timer to 0.5, so the switch then happens on the first frame.
		if(m_mode == TITLE_IN){
			m_timer += Time.deltaTime;
			MotionChange(RUN_ANIME, true);

			m_ae_obj[0].SetVisible(false);
			m_ae_obj[1].SetVisible(false);
			if(m_timer >= 0.1f){
				m_ae_obj[0].SetVisible(true);
				m_ae_obj[1].SetVisible(false);
				m_ae_obj[0].Play();
				m_ae_obj[2].Play();
				m_timer = 0;
				m_mode = MUSIC_SELECT;
				// Only the return button's hit box is computed now; the music buttons wait in
				// MUSIC_SELECT for AE 2 to finish.
				m_ui_button[RETURN_BUTTON].CalcHitBox();
				m_hit_init_flg = false;
				// Resetting m_model_mode to 0 makes MotionCalc wait again for the walk to (180,
				// -360, 0) to end before it turns the model and enables the touch area.
				m_model_motion.SetTargetPos(new Vector3(180, -360, 0), 1.0f);
				m_model_mode = 0;
			}
		}else if(m_mode == MUSIC_TO_MOVIE_INIT){
			// Each *_INIT mode idles until the outgoing animation at index 1, started by the click
			// handler, stops. It then starts the next screen within a single frame.
			if(m_ae_obj[TITLE_OUT].IsPlaying() == false){
				m_ae_obj[1].SetVisible(false);
				m_ae_obj[4].SetVisible(false);
				m_ae_obj[0].Play();
				m_title_spr[TITLE_OUT].SetSprite(TITLE_OUT);
				m_ae_obj[3].Play();
				m_return_btn.SetSprite(TITLE_OUT);
				m_timer = 0;
				m_mode = MOVIE_SELECT;
				m_hit_init_flg = false;

				// The music board and the highlighted button are re-parented to their "in" parents
				// and zeroed locally so they take that parent's position; MOVIE_TO_SELECT_INIT
				// moves them to the "out" parents.
				m_music_brd.transform.parent = m_parent[MUSIC_IN_BRD_PARENT].transform;
				m_music_brd.transform.localPosition = new Vector3(0, 0, 0);
				m_music_btn_on.transform.parent = m_parent[MUSIC_IN_BTN_ON_PARENT].transform;
				m_music_btn_on.transform.localPosition = new Vector3(0, 0, 0);
			}
		}else if(m_mode == MOVIE_TO_SELECT_INIT){
			if(m_ae_obj[TITLE_OUT].IsPlaying() == false){
				m_ae_obj[1].SetVisible(false);
				m_ae_obj[4].SetVisible(false);
				m_ae_obj[0].Play();
				m_ae_obj[3].SetVisible(false);
				m_ae_obj[4].Play();
				// RETURN_BUTTON (0) and TITLE_OUT (1) serve as sprite numbers for the return
				// button, so the music screen shows sprite 0 and the movie screen shows sprite 1.
				m_return_btn.SetSprite(RETURN_BUTTON);
				m_timer = 0;
				m_mode = MUSIC_SELECT;
				m_hit_init_flg = false;

				m_music_brd.transform.parent = m_parent[MUSIC_OUT_BRD_PARENT].transform;
				m_music_brd.transform.localPosition = new Vector3(0, 0, 0);
				m_music_btn_on.transform.parent = m_parent[MUSIC_OUT_BTN_ON_PARENT].transform;
				m_music_btn_on.transform.localPosition = new Vector3(0, 0, 0);
			}
		}else if(m_mode == MUSIC_SELECT){
			// AE 4, played when coming back from the movie screen, is hidden once it finishes.
			if(m_ae_obj[4].IsPlaying() == false){
				m_ae_obj[4].SetVisible(false);
			}
			// Index 2 is the music-screen intro also played in TITLE_IN. Once it ends, the hit
			// boxes are computed a single time: i runs from 0 to 9, covering MUSIC0_BUTTON (1) to
			// MUSIC9_BUTTON (10).
			if(m_ae_obj[MUSIC_IN_BTN_ON_PARENT].IsPlaying() == false && m_hit_init_flg == false){
				for(int i = 0; i < MUSIC9_BUTTON; i++){
					m_ui_button[MUSIC0_BUTTON + i].CalcHitBox();
				}
				m_hit_init_flg = true;
			}
		}else if(m_mode == MOVIE_SELECT){
			if(m_ae_obj[6].IsPlaying() == false){
				m_ae_obj[7].SetVisible(false);
			}
			// After AE 3 ends, six hit boxes are computed once: MOVIE_ARROW_BUTTON (11) and the
			// five movie buttons 12–16.
			if(m_ae_obj[3].IsPlaying() == false && m_hit_init_flg == false){
				for(int i = 0; i < 6; i++){
					m_ui_button[MOVIE_ARROW_BUTTON + i].CalcHitBox();
				}
				m_hit_init_flg = true;
			}
		}else if(m_mode == MOVIE_TO_SCORE_INIT){
			if(m_ae_obj[TITLE_OUT].IsPlaying() == false){
				m_ae_obj[TITLE_OUT].SetVisible(false);
				m_ae_obj[4].SetVisible(false);
				m_ae_obj[0].Play();
				m_ae_obj[5].Play();
				m_timer = 0;
				m_mode = SCORE_SELECT;
				// AE 7 is made visible on entering the score screen; MOVIE_SELECT hides it
				// whenever AE 6 is not playing.
				m_ae_obj[7].SetVisible(true);
				m_hit_init_flg = false;

				// The score board is attached to SCORE_IN_PARENT; the return path attaches it to
				// SCORE_OUT_PARENT.
				m_score_brd.transform.parent = m_parent[SCORE_IN_PARENT].transform;
				m_score_brd.transform.localPosition = new Vector3(0, 0, 0);
			}
		}else if(m_mode == SCORE_SELECT){
			// Three hit boxes, indices 17–19, cover the score arrow and the two score buttons.
			// They are computed once, after AE 5 finishes.
			if(m_ae_obj[5].IsPlaying() == false && m_hit_init_flg == false){
				for(int i = 0; i < 3; i++){
					m_ui_button[SCORE_ARROW_BUTTON + i].CalcHitBox();
				}
				m_hit_init_flg = true;
			}
		}else if(m_mode == SCORE_TO_MOVIE_INIT){
			if(m_ae_obj[TITLE_OUT].IsPlaying() == false){
				m_ae_obj[TITLE_OUT].SetVisible(false);
				m_ae_obj[6].SetVisible(true);
				m_ae_obj[0].Play();
				m_ae_obj[5].SetVisible(false);
				m_ae_obj[6].Play();
				m_timer = 0;
				m_mode = MOVIE_SELECT;
				m_hit_init_flg = false;

				m_score_brd.transform.parent = m_parent[SCORE_OUT_PARENT].transform;
				m_score_brd.transform.localPosition = new Vector3(0, 0, 0);
			}
		}else if(m_mode == NEXT_WAIT){
			// OnClickScoreButton sets m_next_timer to 1.5 s. The scene load waits until it runs
			// out, while the hand-raise motion started there plays.
			if(m_next_timer > 0.0f){
				m_next_timer -= Time.deltaTime;
			}else{
				// Difficulty depends on the score button only for purchase type 0, where score 0
				// gives A and score 1 gives B; every other type uses A.
				solvario.eDifficulty f;
				if(m_change_apk_type == 0){
					if(m_score_no == 0){
						f = solvario.eDifficulty.A;
					}else{
						f = solvario.eDifficulty.B;
					}
				}else{
					f = solvario.eDifficulty.A;
				}
				// The chosen movie index is mapped to a live-data number for each purchase type.
				// For example, type 1 with movie 2 gives 2003, and type 0 maps both 1 and 3 to
				// 1001. Types 2 and 3 share one mapping. A movie index or purchase type outside
				// 0–3 leaves the number unchanged.
				int no = m_movie_no;
				if(m_change_apk_type == 0){
					if(no == 0){
						no = 1003;
					}else if(no == 1 || no == 3){
						no = 1001;
					}else if(no == 2){
						no = 1002;
					}
				}else if(m_change_apk_type == 1){
					if(no == 0){
						no = 2001;
					}else if(no == 1){
						no = 2002;
					}else if(no == 2){
						no = 2003;
					}else if(no == 3){
						no = 2004;
					}
				}else if(m_change_apk_type == 2){
					if(no == 0){
						no = 3001;
					}else if(no == 1){
						no = 3008;
					}else if(no == 2){
						no = 3007;
					}else if(no == 3){
						no = 3010;
					}
				}else if(m_change_apk_type == 3){
					if(no == 0){
						no = 3001;
					}else if(no == 1){
						no = 3008;
					}else if(no == 2){
						no = 3007;
					}else if(no == 3){
						no = 3010;
					}
				}
				solvario.CsySolvario.SetupLiveData( no, f );
				// The leader penlight colour follows the navi chosen on the title screen
				// (dtSystem.m_navi_no); any value outside 0–5 gives black.
				Color col;
				switch(dtSystem.m_navi_no){
				case 0:
					col = new Color(1.0f, 0.0f, 0.0f);
					break;
				case 1:
					col = new Color(0.0f, 0.0f, 1.0f);
					break;
				case 2:
					col = new Color(1.0f, 0.4f, 0.6f);
					break;
				case 3:
					col = new Color(0.5f, 0.0f, 0.8f);
					break;
				case 4:
					col = new Color(0.1f, 0.7f, 0.05f);
					break;
				case 5:
					col = new Color(1.0f, 0.9f, 0.05f);
					break;
				default:
					col = new Color(0.0f, 0.0f, 0.0f);
					break;
				}
				solvario.CsySolvario.LiveData.PenlightColorLeader = col;
				// With a Pro licence the scene goes through BelvevexSceneLoader; otherwise
				// Application.LoadLevel is used.
				if(Application.HasProLicense() == true){
					BelvevexSceneLoader.LoadScene( "SceneSolvarioLivePlayer" );
				}else{
					Application.LoadLevel("SceneSolvarioLivePlayer");
				}
			}
		}
	}

	/** 走るかフラグのセット */
	public void SetRunFlg(bool flg)
	{
		// Stopping moves m_select_obj to (2000, 2000, 0) and starting puts it back at the origin.
		// The mode is not reset, so the scene resumes where it stopped.
		m_run_flg = flg;
		if(m_run_flg == false){
			m_select_obj.transform.localPosition = new Vector3(2000, 2000, 0);
		}else{
			m_select_obj.transform.localPosition = new Vector3(0, 0, 0);
			// Resuming rebuilds the navi from the static dtSystem.m_navi_no, which
			// dtTitleManager's ButtonTouch sets, and replaces the instance created in Start.
			CreateNavi(dtSystem.m_navi_no);
		}
	}


	/** 音楽のボタンが押された時 */
	public void OnClickMusicButton(int no)
	{
		// Clicks count only in the matching mode, so clicks during a transition are ignored. The
		// button number is not recorded; any music button starts the same move to the movie
		// screen.
		if(m_mode == MUSIC_SELECT){
			m_ae_obj[4].SetVisible(false);
			// Title sprite slots 0 and 1 get sprites 1 and 0 before the outgoing animation at
			// index 1 plays; MUSIC_TO_MOVIE_INIT then waits for that animation.
			m_title_spr[TITLE_IN].SetSprite(TITLE_OUT);
			m_title_spr[TITLE_OUT].SetSprite(TITLE_IN);
			m_ae_obj[TITLE_IN].SetVisible(false);
			m_ae_obj[1].Play();
			m_mode = MUSIC_TO_MOVIE_INIT;
		}
	}
	/** 動画のボタンが押された時 */
	public void OnClickMovieButton(int no)
	{
		if(m_mode == MOVIE_SELECT){
			// The movie index is kept for the live-data mapping in NEXT_WAIT.
			m_movie_no = no;
			m_title_spr[TITLE_IN].SetSprite(MUSIC_IN);
			m_title_spr[TITLE_OUT].SetSprite(TITLE_OUT);
			m_ae_obj[TITLE_IN].SetVisible(false);
			m_ae_obj[1].Play();
			m_mode = MOVIE_TO_SCORE_INIT;
		}
	}

	/** モード取得 */
	public int GetMode()
	{
		// m_mode only ever holds TITLE_IN (0) or one of MUSIC_SELECT to NEXT_WAIT (1–8), so
		// callers compare against those constants.
		return(m_mode);
	}


	/** 戻るボタンが押された時 */
	public void OnClickReturnButton()
	{
		if(m_mode == MUSIC_SELECT){
			// Presetting m_timer to 0.5 s makes the next TITLE_IN frame pass its 0.1 s check at
			// once. That replays the music-screen intro and starts the navi's walk again.
			m_timer = 0.5f;
			m_mode = TITLE_IN;
			Vector3 pos = Vector3.zero;
			// The navi root returns to its local origin and the mesh is set to 90° about y,
			// keeping its x and z angles, so the walk starts from a fixed facing.
			m_navi_model.transform.localPosition = pos;
			Vector3 angle = m_rot_model.transform.localRotation.eulerAngles;
			angle.y = 90.0f;
			Quaternion rot = Quaternion.Euler(angle);
			m_rot_model.transform.localRotation = rot;

		}
	}

	/** 矢印ボタンが押された時 */
	public void OnClickBackArrow(int no)
	{
		if(m_mode == MOVIE_SELECT){
			// Only arrow 0 acts on the movie screen and only arrow 1 on the score screen; any
			// other number is ignored.
			if(no == 0){
				m_ae_obj[2].SetVisible(true);
				m_ae_obj[1].Play();
				m_title_spr[TITLE_IN].SetSprite(TITLE_IN);
				m_title_spr[TITLE_OUT].SetSprite(TITLE_OUT);
				m_ae_obj[TITLE_IN].SetVisible(false);
				m_mode = MOVIE_TO_SELECT_INIT;
			}
		}else if(m_mode == SCORE_SELECT){
			if(no == 1){
				m_ae_obj[1].Play();
				m_title_spr[TITLE_IN].SetSprite(TITLE_OUT);
				m_title_spr[TITLE_OUT].SetSprite(MUSIC_IN);
				m_ae_obj[TITLE_IN].SetVisible(false);
				// The score board is re-parented here, and again with its position zeroed when
				// SCORE_TO_MOVIE_INIT completes.
				m_score_brd.transform.parent = m_parent[1].transform;
				m_mode = SCORE_TO_MOVIE_INIT;
			}
		}
	}

	/** 成績ボタンが押された時 */
	public void OnClickScoreButton(int no)
	{
		if(m_mode == SCORE_SELECT){
			// The score index picks the difficulty in NEXT_WAIT for purchase type 0.
			m_score_no = no;
			m_mode = NEXT_WAIT;
			m_next_timer = 1.5f;
			// Called with play_flg false. MotionCalc switches back to WAIT_ANIME once
			// dtModelControl reports that this motion has stopped.
			MotionChange(HAND_UP_R_02_ANIME, false);
		}
	}

	/** モーションチェンジ */
	private void MotionChange(int no, bool play_flg)
	{
		// Both branches pass play_flg straight to SetMotion. The method also records the motion
		// number and, for HAND_UP_R_01_LOOP_ANIME, arms the 1.5 s timer that MotionCalc uses to
		// end it.
		if(play_flg == false){
			m_model_motion.SetMotion(no, false);
		}else{
			m_model_motion.SetMotion(no, true);
		}
		m_motion_no = no;
		if(m_motion_no == HAND_UP_R_01_LOOP_ANIME){
			m_motion_change_timer = 1.5f;
		}
	}

	/** モーションのチェックと計算 */
	private void MotionCalc()
	{
		// m_model_mode steps 0→1→2. In step 0 it waits for the move started in TITLE_IN to finish
		// (GetMovePosFlg false), then starts the hand-up motion, turns the model to 180 over 0.25
		// and computes the model-touch hit box. The next frame moves to step 2 and arms a 1.5 s
		// timer. Step 2 does nothing more until TITLE_IN resets it.
		if(m_mode != TITLE_IN){
			if(m_model_mode == 0){
				if(m_model_motion.GetMovePosFlg() == false){
					m_model_motion.SetMotion(HAND_UP_R_01_LOOP_ANIME, false);
					m_model_motion.SetTargetRot(180, 0.25f);
					m_ui_button[MODEL_TOUCH].CalcHitBox();
					m_model_mode = 1;
				}
			}else if(m_model_mode == 1){
				m_model_mode = 2;
				m_motion_change_timer = 1.5f;
			}
		}

		// Motion state is read from dtModelControl every frame, so motions set there directly, as
		// by SetRandomMotion, are also handled below.
		int motion = m_model_motion.GetMotionNo();
		bool play_flg = m_model_motion.GetAnimePlay();

		// A finished HAND_UP_R_02 motion drops back to the wait motion.
		if(motion == HAND_UP_R_02_ANIME && play_flg == false){
			m_model_motion.SetMotion(WAIT_ANIME, false);
		}

		// When the 1.5 s timer crosses zero, the model returns to WAIT_ANIME only if it is still
		// in HAND_UP_R_01_LOOP; if another motion took over, the timer simply expires. At 60 fps
		// it runs out after about 90 frames.
		if(m_motion_change_timer > 0){
			m_motion_change_timer -= Time.deltaTime;
			if(m_motion_change_timer <= 0){
				if(motion == HAND_UP_R_01_LOOP_ANIME){
					m_model_motion.SetMotion(WAIT_ANIME, false);
				}
			}
		}
	}


	/** 顔を変更 */
	protected void SetFaceMat(int no)
	{
		// Each case picks eyebrow, eye and mouth material numbers. Cases 6–9 set two eye entries,
		// with second arguments 0 and 1 and different first arguments, while the other cases pass
		// -1. Any number outside 0–9 gives the same face as case 0.
		switch(no){
		case 0:
			m_mat.SetMaterialEyeblow(0, -1);
			m_mat.SetMaterialEye(1, -1);
			m_mat.SetMaterialMouth(0);
			break;

		case 1:
			m_mat.SetMaterialEyeblow(0, -1);
			m_mat.SetMaterialEye(1, -1);
			m_mat.SetMaterialMouth(1);
			break;

		case 2:
			m_mat.SetMaterialEyeblow(0, -1);
			m_mat.SetMaterialEye(0, -1);
			m_mat.SetMaterialMouth(0);
			break;

		case 3:
			m_mat.SetMaterialEyeblow(0, -1);
			m_mat.SetMaterialEye(0, -1);
			m_mat.SetMaterialMouth(1);
			break;

		case 4:
			m_mat.SetMaterialEyeblow(1, -1);
			m_mat.SetMaterialEye(1, -1);
			m_mat.SetMaterialMouth(2);
			break;

		case 5:
			m_mat.SetMaterialEyeblow(1, -1);
			m_mat.SetMaterialEye(3, -1);
			m_mat.SetMaterialMouth(2);
			break;

		case 6:
			m_mat.SetMaterialEyeblow(0, -1);
			m_mat.SetMaterialEye(1, 0);
			m_mat.SetMaterialEye(0, 1);
			m_mat.SetMaterialMouth(0);
			break;

		case 7:
			m_mat.SetMaterialEyeblow(0, -1);
			m_mat.SetMaterialEye(0, 0);
			m_mat.SetMaterialEye(1, 1);
			m_mat.SetMaterialMouth(0);
			break;

		case 8:
			m_mat.SetMaterialEyeblow(0, -1);
			m_mat.SetMaterialEye(1, 0);
			m_mat.SetMaterialEye(0, 1);
			m_mat.SetMaterialMouth(1);
			break;

		case 9:
			m_mat.SetMaterialEyeblow(0, -1);
			m_mat.SetMaterialEye(0, 0);
			m_mat.SetMaterialEye(1, 1);
			m_mat.SetMaterialMouth(1);
			break;

		default:
			m_mat.SetMaterialEyeblow(0, -1);
			m_mat.SetMaterialEye(1, -1);
			m_mat.SetMaterialMouth(0);
			break;
		}
	}

	/// <summary>
	/// Delegates to the current navi's dtModelControl to play a random motion; that navi is the
	/// instance from the latest CreateNavi call.
	/// </summary>
	public void OnModelClick()
	{
		m_model_motion.SetRandomMotion();
	}
}
