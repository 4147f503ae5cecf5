/*
 * Setup is held in fields, and Open starts a small state machine that Update advances: open_anim
 * turns into open once the CguiBase open animation stops, and close_anim turns into close once the
 * close animation stops. At that point the dialog object is hidden and, if auto delete is on,
 * DestroyDialog runs. Button presses count only in the open state and only up to the number of
 * buttons the chosen layout shows. The error-dialog setup overwrites the type, title, layout,
 * captions and text in one call.
 */
using UnityEngine;
using prironor.ui;
using prironor.audio;

/// <summary>
/// ダイアログ管理.
/// The dialog every screen owns: the screen sets it up (type, buttons, title, text), calls Open,
/// then polls IsClose and reads GetTouchResult. A button press (ButtonHit, wired to the dialog's
/// buttons) records the button number, plays the OK sound and closes the dialog.
/// </summary>
public class TortezaDialogManager : MonoBehaviour {

	//===================================================================
	// 定数
	//===================================================================
	public const int C_TITLE_INFO					= (int)edtDialogTitle.confirm;		// 確認
	public const int C_BUTTON_CLOSE					= (int)edtDialogButtonTex.close;	// 閉じる
	public const int C_BUTTON_YES					= (int)edtDialogButtonTex.yes;		// はい
	public const int C_BUTTON_NO					= (int)edtDialogButtonTex.no;		// いいえ
	public const int C_BUTTON_BIRTHOFUSER_DELETE	= (int)edtDialogButtonTex.deletion;	// 削除
	public const int C_BUTTON_BIRTHOFUSER_NODELETE	= (int)edtDialogButtonTex.cancel;	// キャンセル

	// タッチ結果 (button number)
	public const int C_YES	= 0;		// 左ボタン
	public const int C_NO	= 1;		// 右ボタン

	// ダイアログの種類
	public enum eDialogType {
		one = 0,		// 通常
		two,			// 二択確認
		only,			// 決定のみ
	}

	// ボタンの配置 (eDialogButtonType)
	public enum eButtonType {
		gage		= eDialogButtonType.gage,		// ボタンなし(ゲージ)
		center		= eDialogButtonType.one_btn,	// ボタン1つ
		horizontal	= eDialogButtonType.two_btn,	// ボタン2つ
		/// <summary>
		/// yes_no has the same value as horizontal, so GetButtonNum gives two buttons for both and
		/// no code can tell them apart.
		/// </summary>
		yes_no		= eDialogButtonType.two_btn,	// はい/いいえ
	}

	// タイトル (edtDialogTitle)
	public enum eTitle {
		buy_win = edtDialogTitle.confirm,	// 購入の確認
	}

	// ボタン位置
	public enum eButton {
		L = 0,
		R,
	}

	// ボタンの文字 (edtDialogButtonTex)
	public enum eTextTbl {
		yes	= edtDialogButtonTex.yes,
		no	= edtDialogButtonTex.no,
	}

	private enum eState {
		none = 0,		// 未生成
		open_anim,		// 開きアニメ中
		open,			// タッチ待ち
		close_anim,		// 閉じアニメ中
		close,			// 閉じた
	}

	/// <summary>
	/// Sizes m_button_tex, and is the button count GetButtonNum gives for any layout other than
	/// gage and center.
	/// </summary>
	private const int C_BUTTON_NUM = 2;

	//===================================================================
	// インスペクタ
	//===================================================================
	public GameObject					m_dialog_obj;		// ダイアログ本体 (shown while open)
	public CguiBase						m_in_out;			// 開閉アニメ
	public BelvevexUIButtonAdvanced[]	m_button_tbl;		// ボタン (index = touch result)
	public TortezaTextBase				m_text_obj;			// 本文

	//===================================================================
	// 内部
	//===================================================================
	private eState				m_state = eState.none;
	private bool				m_create_flg;
	private bool				m_auto_delete_flg = true;
	private bool				m_delegate_flg;
	/// <summary>
	/// -1 means nothing was pressed; Open resets it so a result from an earlier opening is not read
	/// again.
	/// </summary>
	private int					m_touch_result = -1;

	private int					m_dialog_type;
	/// <summary>
	/// Until SetButtonType is called, the centre layout applies, so only button 0 is accepted.
	/// </summary>
	private int					m_button_type = (int)eButtonType.center;
	private int[]				m_button_tex = new int[C_BUTTON_NUM];
	private int					m_title;
	private string				m_text = string.Empty;
	private bool				m_text_canvas_parent_false;
	private float				m_gage;
	private float				m_pos_z;
	/// <summary>
	/// -1 means no code; SetErrorDialog appends only a code of 0 or more, and DestroyDialog puts it
	/// back to -1.
	/// </summary>
	private int					m_error_code = -1;
	private GameObject			m_canvas;
	private Texture2D			m_texture;
	private int					m_texture_width;
	private int					m_texture_height;

	private BelvevexAudioManager	m_audio_manager;
	private TortezaAudioClipTbl		m_audio_clip_tbl;

	void Update() {
		if( m_state == eState.open_anim ) {
			// With no animation object the step happens at once, so the state reaches open on the
			// first Update after Open.
			if( m_in_out == null || !m_in_out.IsOpenPlaying() ) {
				m_state = eState.open;
			}
		}
		else if( m_state == eState.close_anim ) {
			if( m_in_out == null || !m_in_out.IsClosePlaying() ) {
				m_state = eState.close;
				if( m_dialog_obj != null ) {
					m_dialog_obj.SetActive( false );
				}
				// 自動削除
				if( m_auto_delete_flg ) {
					DestroyDialog();
				}
			}
		}
	}

	//===================================================================
	// 設定
	//===================================================================
	public void SetDialogType( int type ) {
		m_dialog_type = type;
	}
	public void SetButtonType( int type ) {
		m_button_type = type;
	}
	// ボタンの文字 (no: button, tex: edtDialogButtonTex)
	public void SetButtonTex( int no, int tex ) {
		// no must be 0 or 1, since the array holds C_BUTTON_NUM entries.
		m_button_tex[no] = tex;
	}
	public void SetTitle( int title ) {
		m_title = title;
	}
	public void SetText( string text ) {
		m_text = text;
		if( m_text_obj != null ) {
			m_text_obj.SetText( text );
		}
	}
	public void SetTextCanvasParentFalse( bool flg ) {
		m_text_canvas_parent_false = flg;
		if( m_text_obj != null ) {
			m_text_obj.SetCanvasParentFalse( flg );
		}
	}
	public void SetGage( float gage ) {
		m_gage = gage;
	}
	public void SetDialogPosZ( float z ) {
		m_pos_z = z;
		// Only z changes; x and y keep their current local values.
		Vector3 pos = transform.localPosition;
		pos.z = z;
		transform.localPosition = pos;
	}
	public void SetCanvas( GameObject canvas ) {
		m_canvas = canvas;
		if( m_text_obj != null ) {
			m_text_obj.SetCanvas( canvas );
		}
	}
	public void SetTexture2D( Texture2D texture, int width, int height ) {
		m_texture			= texture;
		m_texture_width		= width;
		m_texture_height	= height;
	}
	// 閉じた後に自動で破棄するか
	public void SetAutoDeleteFlg( bool flg ) {
		m_auto_delete_flg = flg;
	}
	public void SetAudioManager( BelvevexAudioManager audio_manager ) {
		m_audio_manager = audio_manager;
	}
	public void SetAudioClipTbl( TortezaAudioClipTbl clip_tbl ) {
		m_audio_clip_tbl = clip_tbl;
	}
	public void SetErrorCode( int code ) {
		m_error_code = code;
	}
	// 通信エラーダイアログの設定 (code_flg: show the error code and the detail text)
	public void SetErrorDialog( edtDialogErrorType type, bool code_flg = false, string detail = "" ) {
		// Any earlier setup of type, title, layout or captions is replaced here, and SetErrorCode
		// must come first for the code to be appended.
		m_dialog_type = (int)eDialogType.one;
		m_title = (int)edtDialogTitle.error;
		string text;
		switch( type ) {
		case edtDialogErrorType.session_error:
			m_button_type = (int)eButtonType.center;
			m_button_tex[0] = (int)edtDialogButtonTex.close;
			text = fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.dialog_error_session );
			break;
		case edtDialogErrorType.retry_close:
			m_button_type = (int)eButtonType.horizontal;
			m_button_tex[0] = (int)edtDialogButtonTex.retry;
			m_button_tex[1] = (int)edtDialogButtonTex.close;
			text = fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.dialog_error_close );
			break;
		default:
			m_button_type = (int)eButtonType.center;
			m_button_tex[0] = (int)edtDialogButtonTex.retry;
			text = fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.dialog_error_retry );
			break;
		}
		// Example: with code_flg true, error code 12 and detail "x", the text becomes the base
		// message, a newline, the code label followed by 12, a newline, and "x".
		if( code_flg ) {
			if( m_error_code >= 0 ) {
				text += "\n" + fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.dialog_error_code ) + m_error_code.ToString();
			}
			if( !string.IsNullOrEmpty( detail ) ) {
				text += "\n" + detail;
			}
		}
		SetText( text );
	}

	//===================================================================
	// 開閉
	//===================================================================
	public void Open() {
		// Stays true until DestroyDialog, through the whole close animation.
		m_create_flg = true;
		m_touch_result = -1;
		m_state = eState.open_anim;
		if( m_dialog_obj != null ) {
			m_dialog_obj.SetActive( true );
		}
		// ボタンの登録 (once; each button reports its own number)
		if( !m_delegate_flg && m_button_tbl != null ) {
			for( int i = 0; i < m_button_tbl.Length; i++ ) {
				m_button_tbl[i].AddInputDelegate<int>( eEventType.CLICK, ButtonHit, i );
			}
			m_delegate_flg = true;
		}
		if( m_in_out != null ) {
			m_in_out.Open();
		}
	}
	public void Close() {
		// Outside open_anim and open this does nothing, so a repeated Close or press does not
		// restart the close animation.
		if( m_state != eState.open_anim && m_state != eState.open ) {
			return;
		}
		m_state = eState.close_anim;
		if( m_in_out != null ) {
			m_in_out.Close();
		}
	}
	// ボタンが押された
	public void ButtonHit( int no ) {
		// Presses during the open animation are dropped, so the touch result can only be set once
		// the dialog is fully open.
		if( m_state != eState.open ) {
			return;
		}
		// ボタンの数より多い番号は無視
		if( no < 0 || no >= GetButtonNum() ) {
			return;
		}
		m_touch_result = no;
		if( m_audio_manager != null && m_audio_clip_tbl != null ) {
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
		}
		Close();
	}
	private int GetButtonNum() {
		if( m_button_type == (int)eButtonType.gage ) {
			return 0;
		}
		if( m_button_type == (int)eButtonType.center ) {
			return 1;
		}
		return C_BUTTON_NUM;
	}
	/// <summary>
	/// m_state is not changed here, so after an auto delete IsClose keeps returning true until the
	/// next Open.
	/// </summary>
	public void DestroyDialog() {
		m_create_flg = false;
		m_error_code = -1;
		m_texture = null;
		if( m_dialog_obj != null ) {
			m_dialog_obj.SetActive( false );
		}
	}

	//===================================================================
	// 状態
	//===================================================================
	// 開きアニメ中か
	public bool IsOpen() {
		// True only while opening, not while the dialog waits for a touch.
		return m_state == eState.open_anim;
	}
	// 閉じ終わったか
	public bool IsClose() {
		return m_state == eState.close;
	}
	// 表示中か
	public bool IsActiveDialog() {
		// True from Open until the close animation ends; false both before the first Open and
		// after closing.
		return m_state == eState.open_anim || m_state == eState.open || m_state == eState.close_anim;
	}
	public bool GetCreateFlg() {
		return m_create_flg;
	}
	// 押されたボタン (-1: none)
	public int GetTouchResult() {
		return m_touch_result;
	}
}
