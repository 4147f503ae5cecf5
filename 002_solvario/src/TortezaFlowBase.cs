/*
 * Drives one screen (a "flow") through a frame-by-frame state machine with an intro phase, an
 * interactive phase and an outro phase that ends by raising EndFlg. Shared services are injected
 * through the Set methods, DataStrTbl supplies the flow numbers, Init parses them, and
 * StartInAnime starts the intro. Calc raises OutWait when a next flow is picked, and StartOutAnime
 * begins the outro. Update plays wipe transitions through the wipe manager and holds back phase
 * changes while a wipe runs. Subclasses override the virtual step methods; the base versions move
 * m_mode on to the next phase, and Calc only raises OutWait.
 */
using UnityEngine;


public class TortezaFlowBase : MonoBehaviour {
	// 定数
	public const int MODE_NONE = 0;
	/// <summary>
	/// Phase values for m_mode; the base step methods move through them from 1 to 7, and
	/// OutAnimeEndCalc returns to MODE_NONE.
	/// </summary>
	public const int MODE_IN_ANIME_START = 1;
	public const int MODE_IN_ANIME_WAIT = 2;
	public const int MODE_IN_ANIME_END = 3;
	public const int MODE_CALC = 4;
	public const int MODE_OUT_ANIME_START = 5;
	public const int MODE_OUT_ANIME_WAIT = 6;
	public const int MODE_OUT_ANIME_END = 7;

	/// <summary>
	/// Six footer buttons in slots 0 to 5 plus the back button in slot MAIN_BUTTON_BACK_NO.
	/// </summary>
	public const int MAIN_BUTTON_NUM = 7; // +1
	public const int MAIN_BUTTON_BACK_NO = 6;

	// フィールド
	protected int m_mode;
	protected int m_prev_flow_no;
	/// <summary>
	/// Set by Calc to the flow to move to, and read from outside through NextFlowNo.
	/// </summary>
	protected int m_next_flow_no;
	protected int m_this_flow_no;
	protected string m_next_url;

	/// <summary>
	/// Parsed as integers: [0] this flow, [1] previous flow, [2] count N of next flows, then N
	/// next-flow numbers from index 3. Example: {"10","0","2","11","12"} gives flow 10, previous 0
	/// and next flows 11 and 12.
	/// </summary>
	protected string[] m_data_str_tbl;
	protected int[] m_next_flow_no_tbl;
	protected int m_next_flow_no_num;

	// プロパティ
	// このオブジェクトをレンダリングする対象のカメラ
	protected Camera m_tar_cam;

	protected GameObject[] m_main_btn;
	protected TortezaButton[] m_main_btn_scr;

	// 画面遷移時のフェード用
	protected GameObject m_canvas;
	protected GameObject m_sub_canvas;
	// サーバアクセス用
	protected TortezaServerConnect m_connect;
	// API(Json使用)用のバッファ
	protected TortezaModelManager m_model_manager;
	// 汎用オーディオファイル再生クラス
	protected prironor.audio.BelvevexAudioManager m_audio_manager;
	protected TortezaAudioClipTbl m_audio_clip_tbl;

	protected TortezaWipeManager m_wipe_manager;
	/// <summary>
	/// True while a wipe started by this flow still has to be waited on.
	/// </summary>
	protected bool m_wipe_play_flg;

	protected TortezaPushCall m_push_notify_manager;

	/// <summary>
	/// Raised when Calc has picked a next flow; cleared by StartOutAnime and OutAnimeEndCalc.
	/// </summary>
	protected bool m_out_wait_flg;
	/// <summary>
	/// Raised when the outro finishes; cleared by StartInAnime.
	/// </summary>
	protected bool m_end_flg;

	// フッターNavi
	protected TortezaMainMenu m_main_menu;
	/// <summary>
	/// Set by InitMainBtn; when true the outro also closes the footer menu and waits for its close
	/// animation.
	/// </summary>
	protected bool m_main_view_flg;
	protected bool m_back_view_flg;

	// カード一覧バッファ
	protected TortezaCardList m_card_list_buffer;
	protected TortezaAssetLoader m_card_list_loader;
	protected TortezaCardList m_avatar_card_list_buffer;
	protected TortezaAssetLoader m_avatar_card_list_loader;

	// デバック用 ウィプをしないフラグ
	protected bool m_wipe_auto_cancel_flg;

	/// <summary>
	/// A flow starts idle, and nothing in Update runs until StartInAnime moves it out of MODE_NONE.
	/// </summary>
	public TortezaFlowBase() {
		m_mode = MODE_NONE;
		m_prev_flow_no = 0;
		m_wipe_play_flg = false;
		m_out_wait_flg = false;
		m_end_flg = false;
		m_wipe_auto_cancel_flg = false; /// 開発時はウィプをキャンセルにしておくと、ウィプ失敗が回避できます。リリース時はfalseにしてください
	}
	public void SetMainMenu(TortezaMainMenu menu) {
		m_main_menu = menu;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		switch(m_mode) {
		case MODE_IN_ANIME_START:
			m_wipe_play_flg = false;
			// A wipe-out is played only when the wipe manager is still in its in_anim mode and no
			// wipe is running, and never when m_wipe_auto_cancel_flg is set.
			if(m_wipe_manager != null && m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim) {
				// ローディングアニメーション再生中は再度、ウィプアウトを再生しないように
				if(!m_wipe_manager.IsWipeAnime() && !m_wipe_play_flg && !m_wipe_auto_cancel_flg) {
					m_wipe_manager.WipeOutPlay();
					m_wipe_play_flg = true;
				}
			}
			// InAnimeStartCalc runs on the same frame whether or not a wipe was started.
			InAnimeStartCalc();
			break;
		case MODE_IN_ANIME_WAIT:
			InAnimeWaitCalc();
			break;
		case MODE_IN_ANIME_END:
			// The intro only ends after the wipe stops; the flag is cleared on the frame the wipe
			// is found finished, so InAnimeEndCalc runs one frame later.
			if(m_wipe_play_flg) {
				if(!m_wipe_manager.IsWipeAnime()) {
					m_wipe_play_flg = false;
				}
			} else {
				InAnimeEndCalc();
			}
			break;
		case MODE_CALC:
			Calc();
			break;
		case MODE_OUT_ANIME_START:
			if(m_wipe_manager != null) {
				if(!m_wipe_manager.IsWipeAnime() && !m_wipe_play_flg) {
					if(!m_wipe_auto_cancel_flg) {
						// Flow numbers below 100 are grouped by their last digit, others by their
						// hundreds: 12 gives 2 and 305 gives 3. A wipe-in only plays when the
						// current and next flows fall in different groups, so 12 to 22 switches
						// without a wipe.
						int this_id;
						if(m_this_flow_no < 100) {
							this_id = m_this_flow_no % 10;
						} else {
							this_id = m_this_flow_no / 100;
						}
						int next_id;
						if(m_next_flow_no < 100) {
							next_id = m_next_flow_no % 10;
						} else {
							next_id = m_next_flow_no / 100;
						}
						if(this_id != next_id) {
							m_wipe_manager.WipeInPlay();
							m_wipe_play_flg = true;
						}
					}
				}
			}
			// OutAnimeStartCalc runs on the same frame whether or not a wipe-in was started.
			OutAnimeStartCalc();
			break;
		case MODE_OUT_ANIME_WAIT:
			m_wipe_play_flg = false;
			OutAnimeWaitCalc();
			break;
		case MODE_OUT_ANIME_END:
			// The outro finishes only once any running wipe has stopped; without a wipe manager it
			// finishes at once.
			if(m_wipe_manager != null) {
				if(!m_wipe_manager.IsWipeAnime()) {
					OutAnimeEndCalc();
				}
			} else {
				OutAnimeEndCalc();
			}
			break;
		default:
			m_wipe_play_flg = false;
			break;
		}
	}

	protected virtual void InAnimeStartCalc() {
		m_mode = MODE_IN_ANIME_WAIT;
	}
	protected virtual void InAnimeWaitCalc() {
		m_mode = MODE_IN_ANIME_END;
	}
	protected virtual void InAnimeEndCalc() {
		m_mode = MODE_CALC;
	}

	protected virtual void Calc() {
		// Debug default: a left click takes the value at index 3 as the next flow when the table
		// has at least four entries, then raises OutWait.
		if(Input.GetMouseButtonDown(0)) {
			// デバック用
			int commando = 0;
			if(m_data_str_tbl.Length >= 4) {
				commando = int.Parse(m_data_str_tbl[3]);
				m_next_flow_no = commando;
			}
			// アニメーション中の制御
			m_out_wait_flg = true;
		}
	}

	protected virtual void OutAnimeStartCalc() {
		TitleClose();
		m_mode = MODE_OUT_ANIME_WAIT;
	}

	protected virtual void OutAnimeWaitCalc() {
		// When the footer is shown, the flow stays in the wait phase until the footer menu's close
		// animation ends.
		if(m_main_view_flg) {
			if(!m_main_menu.IsClosePlaying()) {
				m_mode = MODE_OUT_ANIME_END;
			}
		} else {
			m_mode = MODE_OUT_ANIME_END;
		}
	}
	protected virtual void OutAnimeEndCalc() {
		m_out_wait_flg = false;
		m_end_flg = true;
		m_mode = MODE_NONE;
	}

	/// <summary>
	/// Must run before SetMainBtn, since it allocates the footer button arrays. A missing table is
	/// replaced by four zeros, giving flow 0, previous 0 and no next flows; entries that are not
	/// integers make int.Parse throw.
	/// </summary>
	public virtual void Init() {
		m_mode = MODE_NONE;
		m_main_btn = new GameObject[MAIN_BUTTON_NUM];
		m_main_btn_scr = new TortezaButton[MAIN_BUTTON_NUM];
		if(m_data_str_tbl == null) {
			m_data_str_tbl = new string[4];
			m_data_str_tbl[0] = "0";
			m_data_str_tbl[1] = "0";
			m_data_str_tbl[2] = "0";
			m_data_str_tbl[3] = "0";
			// ThisFlowNo, PrevFlowNo
		}

		// Reads N entries from index 3, so a table shorter than 3 + N throws
		// IndexOutOfRangeException; with N of zero m_next_flow_no_tbl is left as it was.
		m_next_flow_no_num = int.Parse(m_data_str_tbl[2]);
		int btn_num = m_next_flow_no_num;
		if(btn_num > 0) {
			m_next_flow_no_tbl = new int[btn_num];
			for(int i=0;i<btn_num;i++) {
				int no = 3 + i;
				m_next_flow_no_tbl[i] = int.Parse(m_data_str_tbl[no]);
			}
		}
		// このフローの番号
		// データテーブルが入っていないものもあるから、ここにおく
		if(m_data_str_tbl.Length >= 2) {
			m_this_flow_no = int.Parse(m_data_str_tbl[0]);
			m_prev_flow_no = int.Parse(m_data_str_tbl[1]);
		}
	}
	public virtual void StartInAnime() {
		// Ignored unless the flow is idle; the flow numbers are read again, so changes to
		// DataStrTbl made after Init take effect here.
		if(m_mode == MODE_NONE) {
			// このフローの番号
			if(m_data_str_tbl.Length >= 2) {
				m_this_flow_no = int.Parse(m_data_str_tbl[0]);
				m_prev_flow_no = int.Parse(m_data_str_tbl[1]);
			}
			m_out_wait_flg = false;
			m_end_flg = false;
			m_mode = MODE_IN_ANIME_START;
		}
	}
	public virtual void StartOutAnime() {
		// Ignored unless the flow is in its interactive phase.
		if(m_mode == MODE_CALC) {
			m_out_wait_flg = false;
			m_mode = MODE_OUT_ANIME_START;
		}
	}

	public void SetMainBtn(GameObject btn, int no) {
		m_main_btn[no] = btn;
		m_main_btn_scr[no] = m_main_btn[no].GetComponent<TortezaButton>();
	}
	/// <summary>
	/// A hidden footer hides all seven slots including back; a shown footer turns on slots 0 to 5
	/// and sets the back slot from back_view. Every slot must first be filled through SetMainBtn.
	/// </summary>
	public void InitMainBtn(bool view, bool back_view) {
		m_main_view_flg = view;
		m_back_view_flg = back_view;
		// Titleの下のフッターメニューを表示・非表示
		if(!view) {
			for(int i=0;i<MAIN_BUTTON_NUM;i++) {
				m_main_btn[i].SetActive(false);
			}
		} else {
			for(int i=0;i<MAIN_BUTTON_BACK_NO;i++) {
				m_main_btn[i].SetActive(true);
			}
			if(!back_view) {
				m_main_btn[MAIN_BUTTON_BACK_NO].SetActive(false);
			} else {
				m_main_btn[MAIN_BUTTON_BACK_NO].SetActive(true);
			}
		}
	}

	protected void TitleClose() {
		if(m_main_view_flg) {
			m_main_menu.TitleClose();
		}
	}

	public int PrevFlowNo {
		get{return m_prev_flow_no;}
		set{m_prev_flow_no = value;}
	}
	/// <summary>
	/// Assignments to NextFlowNo, OutWait and EndFlg are ignored; these values change only through
	/// the flow's own methods.
	/// </summary>
	public int NextFlowNo {
		get{return m_next_flow_no;}
		set{ }
	}
	public int ThisFlowNo {
		get{return m_this_flow_no;}
		set{m_this_flow_no = value;}
	}
	public string[] DataStrTbl {
		get{return m_data_str_tbl;}
		set{m_data_str_tbl = value;}
	}
	public Camera	TargetCam {
		get { return m_tar_cam; }
		set { m_tar_cam = value; }
	}
	public bool OutWait {
		get{return m_out_wait_flg;}
		set{ }
	}
	public bool EndFlg {
		get{ return m_end_flg;}
		set{}
	}

	public void SetCanvasObj(GameObject obj) {
		m_canvas = obj;
	}
	public void SetSubCanvasObj(GameObject obj) {
		m_sub_canvas = obj;
	}
	public void SetConnect(TortezaServerConnect obj) {
		m_connect = obj;
	}
	public void SetModelManager(TortezaModelManager obj) {
		m_model_manager = obj;
	}
	public void SetAudioManager(prironor.audio.BelvevexAudioManager obj) {
		m_audio_manager = obj;
	}
	public void SetAudioClipTbl(TortezaAudioClipTbl obj) {
		m_audio_clip_tbl = obj;
	}
	public void SetWipeManager(TortezaWipeManager obj) {
		m_wipe_manager = obj;
	}
	public void SetPushNotifyManager(TortezaPushCall obj) {
		m_push_notify_manager = obj;
	}
	public void SetCardListBuffer(TortezaCardList obj) {
		m_card_list_buffer = obj;
	}
	public void SetCardListLoader(TortezaAssetLoader obj) {
		m_card_list_loader = obj;
	}
	public void SetAvatarCardListBuffer(TortezaCardList obj) {
		m_avatar_card_list_buffer = obj;
	}
	public void SetAvatarCardListLoader(TortezaAssetLoader obj) {
		m_avatar_card_list_loader = obj;
	}
}
