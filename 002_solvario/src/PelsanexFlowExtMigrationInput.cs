/*
 * Runs a screen where the player types an ID and a password on a software keyboard, confirms in a
 * dialog and then waits for a transfer response. The mode handlers move m_mode forward:
 * InAnimeStartCalc resets the input state and starts the opening animations, InAnimeWaitCalc shows
 * the texts once they finish, Calc runs the input state machine, and the out handlers close the
 * screen until IsClose reports true. ButtonHit only records a touch id, and Calc acts on it later,
 * with m_touch_mode telling it whether it waits for the keyboard, the confirmation dialog, the
 * server response or the error dialog. A successful response sets the flag read through
 * GetMigrationFlg.
 */
using UnityEngine;

public class PelsanexFlowExtMigrationInput : TortezaFlowBase {

	// ボタンＩＤ
	private enum eBtnID {
		  eBtn01Send = 0
		, eBtn02Ok
		, eBtnNum
	};

	private enum eChangeSpID {
		  eChangeSpID01_send = 0
		, eChangeSpID02_close
		, eChangeSpNum
	};

	private enum eTextID {
		  eText01Title = 0
		, eText02Exp01
		, eText03Exp02
		, eText04Id
		, eText05Exp03
		, eText06Pass
		, eTextNum
	};

	/// <summary>
	/// Sub-state of Calc, held as an int in m_touch_mode and compared through casts.
	/// </summary>
	private enum eTouchMode {
		  normal = 0
		, input_wait
		, connect_wait
		, connect_before_dialog_wait
		, connect_error_wait
	}
	
	private const int C_BUTTON_NUM      = (int)eBtnID.eBtnNum;
	private const int C_TEXT_NUM        = (int)eTextID.eTextNum;
	private const int C_CHNAGE_SP_NUM   = (int)eChangeSpID.eChangeSpNum;
	public CguiBase m_in_out;	// 表示イン・アウトアニメーション
	public CguiBase m_fade;	// 表示イン・アウトアニメーション
	
	protected int[]  m_next_tbl;	// 次のフローナンバー格納
	public GameObject[]        m_obj_tbl;		// ボタンオブジェクト
	private CguiBtnBase[]         m_btn_tbl;		// ボタンオブジェクトの参照格納
	private prironor.ui.BelvevexUIButtonAdvanced[] m_ui_btn_tbl;	// ボタンオブジェクトのNGUIボタン


	public GameObject[] m_text_object;
	private TortezaTextBase[] m_textBase_tbl;
	private UnityEngine.UI.Text[]  m_text_tbl;
	
	public GameObject[] m_changeSptite_list_obj;
	private TortezaSpriteChange[] m_changeSptite_tbl;

	public TortezaKeyboardManager m_keyboard_manager;
	public TortezaDialogManager m_dialog_manager;

	/// <summary>
	/// -1 means no pending touch; 0 and 1 choose the ID or password field, 2 opens the confirmation
	/// dialog and 3 closes the screen. Ids 0 and 1 are kept while the keyboard is open so
	/// input_wait knows which field the text belongs to.
	/// </summary>
	private int m_touch_id;
	private int m_touch_mode;
	private string m_id_str;
	private string m_pass_str;
	/// <summary>
	/// Becomes true only when the transfer response is positive.
	/// </summary>
	private bool m_magration_flg;
	
	/// <summary>
	/// Last mode written to the log, so Calc logs only on a change.
	/// </summary>
	private int m_touch_mode_old;

	//============================================================
	// 初期化
	//============================================================
	public override void Init() {
		base.Init();
		int		data_num;
		
		// 次のフローNo格納
		data_num = int.Parse(m_data_str_tbl[TortezaFlowConst.STR_NEXT_FLOW_NO_TBL_POS]);
		if (data_num > 0) {
			m_next_tbl = new int[ data_num ];
			for (int i = 0; i < data_num; i++) {
				int no = TortezaFlowConst.STR_NEXT_FLOW_NO_TBL_START + i;
				m_next_tbl[i] = int.Parse( m_data_str_tbl[no] );
			}
		}

		// ボタンオブジェクト
		m_btn_tbl = new CguiBtnBase[C_BUTTON_NUM];
		m_ui_btn_tbl = new prironor.ui.BelvevexUIButtonAdvanced[C_BUTTON_NUM];
		for (int i = 0; i < C_BUTTON_NUM; i++) {
			m_btn_tbl[i] = m_obj_tbl[i].GetComponent<CguiBtnBase>();
			m_ui_btn_tbl[i] = m_obj_tbl[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
			// The delegate passes i + 2, so the first button reports 2 (the confirmation dialog)
			// and the second reports 3 (close); m_obj_tbl needs at least two entries.
			m_ui_btn_tbl[i].AddInputDelegate< int >(prironor.ui.eEventType.CLICK, ButtonHit, i + 2);
		}

		m_textBase_tbl = new TortezaTextBase[C_TEXT_NUM];
		m_text_tbl     = new UnityEngine.UI.Text[C_TEXT_NUM];
		for (int i = 0; i < C_TEXT_NUM; i++) {
			TortezaTextBase _scrptBase = m_text_object[i].GetComponent<TortezaTextBase>();
			m_textBase_tbl[i] = _scrptBase;
			m_textBase_tbl[i].SetCanvasParentFalse(true);
			// The object returned by CreateText replaces the scene object in m_text_object.
			m_text_object[i] = m_textBase_tbl[i].CreateText(0);
			m_text_tbl[i] = _scrptBase.GetTextScr();
			m_textBase_tbl[i].SetText(m_text_tbl[i].text);
			// Texts stay hidden until InAnimeWaitCalc sees the opening animation finish.
			m_textBase_tbl[i].SetEnable(false);
		}

		m_changeSptite_tbl     = new TortezaSpriteChange[C_CHNAGE_SP_NUM];
		for (int i = 0; i < C_CHNAGE_SP_NUM; i++) {
			TortezaSpriteChangeList _scrpt = m_changeSptite_list_obj[i].GetComponent<TortezaSpriteChangeList>();
			m_changeSptite_tbl[i] = _scrpt.m_sprite_change_list[(int)TortezaSpriteChange.eSPID.eSPID_01];
		}

		// With auto delete off the dialog outlives its closing, so Calc can read GetTouchResult
		// after IsClose and then call DestroyDialog itself.
		m_dialog_manager.SetAutoDeleteFlg (false);
	}

	//============================================================
	// モード初期設定
	//============================================================
	protected override void InAnimeStartCalc() {
		m_in_out.Open();
		m_fade.Open();
		for (int i = 0; i < C_BUTTON_NUM; i++) {
			m_btn_tbl[i].Open();
		}
		m_mode = MODE_IN_ANIME_WAIT;

		// Cleared on every opening so input and the result of an earlier visit do not carry over.
		m_touch_id       = -1;
		m_touch_mode     = (int)eTouchMode.normal;
		m_id_str         = string.Empty;
		m_pass_str       = string.Empty;
		m_magration_flg  = false;

		// Matching the old mode to the current one keeps Calc from logging the starting mode.
		m_touch_mode_old = m_touch_mode;
	}
	protected override void InAnimeWaitCalc() {
		SpriteChange();

		// Only after the opening animation stops are the texts shown and Calc entered.
		if( m_in_out.IsOpenPlaying() == false ) {
			for (int i = 0; i < C_TEXT_NUM; i++) {
				m_textBase_tbl[i].SetEnable(true);
			}
			m_mode = MODE_CALC;
		}
	}
	protected override void OutAnimeStartCalc() {
		m_in_out.Close();
		m_fade.Close();
		m_mode = MODE_OUT_ANIME_WAIT;

		TitleClose();
	}
	protected override void OutAnimeWaitCalc() {
		if( m_in_out.IsClosePlaying() == false ) {
			m_mode = MODE_OUT_ANIME_END;
		}
	}

	public bool IsClose() {
		bool ret = false;
		
		// True only once OutAnimeWaitCalc has seen the closing animation end.
		if( m_mode == MODE_OUT_ANIME_END ) {
			ret = true;
		}
		return ret;
	
	}
	//============================================================
	// 計算
	//============================================================
	protected override void Calc() {

		if( m_touch_mode == (int)eTouchMode.normal ) {
			if( m_touch_id >= 0 ) {
				// The keyboard opens filled with the current ID; m_touch_id stays 0 so input_wait
				// stores the result as the ID.
				if( m_touch_id == (int)eBtnID.eBtn01Send ) {
					m_keyboard_manager.InitText = m_id_str;
					m_keyboard_manager.Open();
					m_touch_mode = (int)eTouchMode.input_wait;
				}
				else if( m_touch_id == (int)eBtnID.eBtn02Ok ) {
					m_keyboard_manager.InitText = m_pass_str;
					m_keyboard_manager.Open();
					m_touch_mode = (int)eTouchMode.input_wait;
				}
				else if( m_touch_id == (int)eBtnID.eBtnNum ) {
					// Two-button dialog: touch result 0 goes on to the request, 1 returns to
					// normal input.
					m_dialog_manager.SetDialogType( 0 );
					m_dialog_manager.SetButtonType( 2 );
					m_dialog_manager.SetTitle( 0 );
					m_dialog_manager.SetButtonTex( 0, 1 );
					m_dialog_manager.SetButtonTex( 1, 2 );
					m_dialog_manager.SetTextCanvasParentFalse (true);
					m_dialog_manager.SetText( "ユーザーデータの引き継ぎを行いますか？" );
					m_dialog_manager.Open();
					m_touch_mode = (int)eTouchMode.connect_before_dialog_wait;
					m_touch_id = -1;
				}
				else if( m_touch_id == (int)eBtnID.eBtnNum + 1 ) {
					// Closing this way sends no request, so m_magration_flg stays false.
					OutAnimeStartCalc();
					m_touch_id = -1;
				}
			}
		}
		else if( m_touch_mode == (int)eTouchMode.input_wait ) {
			// Polled each frame until the keyboard closes; a cancel leaves the stored ID and
			// password unchanged but still resets the touch state.
			if( m_keyboard_manager.IsOpen() == false ) {
				if( m_keyboard_manager.IsCancel() == false ) {
					if( m_touch_id == (int)eBtnID.eBtn01Send ) {
						m_id_str = m_keyboard_manager.InputText;
						m_textBase_tbl[(int)eTextID.eText04Id].SetText( m_id_str );
						// The value is also stored in TortezaMenuData so the transfer request can use
						// it.
						TortezaMenuData.SetMigrationId( m_id_str );
					}
					else if( m_touch_id == (int)eBtnID.eBtn02Ok ) {
						m_pass_str = m_keyboard_manager.InputText;
						m_textBase_tbl[(int)eTextID.eText06Pass].SetText( m_pass_str );
						TortezaMenuData.SetMigrationPass( m_pass_str );
					}
				}
				// Reset in both the accepted and the cancelled case so the next touch starts from
				// normal.
				m_touch_id = -1;
				m_touch_mode = (int)eTouchMode.normal;
			}
		}
		else if( m_touch_mode == (int)eTouchMode.connect_wait ) {
			// A negative result means the response is still pending and is polled again next
			// frame; 0 is failure and any positive value is success.
			int res = m_connect.GetResponseResult();
			if( res >= 0 ) {
				if( res == 0 ) {
					m_dialog_manager.SetDialogType( 0 );
					m_dialog_manager.SetButtonType( 1 );
					m_dialog_manager.SetTitle( 0 );
					m_dialog_manager.SetButtonTex( 0, 0 );
					m_dialog_manager.SetTextCanvasParentFalse (true);
					m_dialog_manager.SetText( "引き継ぎに失敗しました。" );
					m_dialog_manager.Open();
					m_touch_mode = (int)eTouchMode.connect_error_wait;
				}
				else {
					// The flag is set after the close starts so the caller can read it once
					// IsClose is true.
					OutAnimeStartCalc();
					
					m_magration_flg = true;
				}
			}
		}
		else if( m_touch_mode == (int)eTouchMode.connect_before_dialog_wait ) {
			if( m_dialog_manager.IsClose() == true ) {
				if( m_dialog_manager.GetTouchResult() == 0 ) {
					// RestartResponse starts the request, and connect_wait then polls its result.
					m_connect.RestartResponse();
					m_touch_mode = (int)eTouchMode.connect_wait;
				}
				else if( m_dialog_manager.GetTouchResult() == 1 ) {
					m_touch_mode = (int)eTouchMode.normal;
				}
				// The dialog is destroyed after its result is read, since auto delete was turned
				// off in Init.
				m_dialog_manager.DestroyDialog ();
			}
		}
		else if( m_touch_mode == (int)eTouchMode.connect_error_wait ) {
			if( m_dialog_manager.IsClose() == true ) {
				// Closing the error dialog returns to normal input so the player can edit the
				// fields and try again.
				m_touch_mode = (int)eTouchMode.normal;
				m_dialog_manager.DestroyDialog ();
			}
		}

		if( m_touch_mode != m_touch_mode_old ) {
			m_touch_mode_old = m_touch_mode;
			Debug.Log( "m_touch_mode:" + m_touch_mode );
		}
	}

	//============================================================
	// ヒットチェック
	//============================================================
	private int HitCheck() {
		int	contact_no = -1;
		for ( int i = 0; i < 7; i++ ) {
			int no = m_main_btn_scr[i].GetHitNo();
			if ( no >= 0 ) {
				contact_no = no;
				break;
			}
		}

		contact_no = m_main_menu.GetTouchResult();

		return contact_no;

	}

	private void SpriteChange() {

		for (int i = 0; i < C_CHNAGE_SP_NUM; i++) {
			if (m_changeSptite_tbl[i].name == null) {
				continue;
			}
			if (i == (int)eChangeSpID.eChangeSpID01_send) {
				m_changeSptite_tbl[i].SetSprite((int)TortezaSpriteChange.eSPID.eSPID_14);
			}
			if (i == (int)eChangeSpID.eChangeSpID02_close) {
				m_changeSptite_tbl[i].SetSprite((int)TortezaSpriteChange.eSPID.eSPID_01);
			}
		}
	}

	//============================================================
	// 終了処理
	//============================================================
	private void Term() {
	}

	// ボタンが押された時の共通処理
	public void ButtonHit(int no) {
		// The sound plays at once, while the touch itself is handled by the next Calc.
		m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
		m_touch_id = no;
	}

	//============================================================
	// 引き継ぎ完了フラグ
	//============================================================
	public bool GetMigrationFlg() {
		// Read by the caller after IsClose to learn whether the transfer succeeded.
		return m_magration_flg;
	}

	/// <summary>
	/// Must run before any click, because ButtonHit plays its sound through these fields.
	/// </summary>
	public void SetAudioManager( prironor.audio.BelvevexAudioManager audio_manager, TortezaAudioClipTbl audio_clip_tbl ) {
		m_audio_manager  = audio_manager;
		m_audio_clip_tbl = audio_clip_tbl;
	}
}
