/*
 * Drives one entry's visuals: a mission or challenge sprite with a number, a text, a clear marker
 * and a lock overlay with an animation. Start caches the animation controller on the lock_act
 * object and the CguiBase on the lock text object, so the lock methods depend on Start having run.
 * SetLockView(true) shows the lock and opens its text. SetLockAnim then plays the unlock
 * animation, IsLockAePlaying polls it, and SetLockTextAnim closes the text. GetTouchButton returns
 * a touch only once.
 */
using UnityEngine;
using UnityEngine.UI;				//	ボタン使用

public class TortezaButtonMissionLiveAll : MonoBehaviour {
	public TortezaSpriteChangeList	m_sprite_change_list;
	public GameObject[]			m_obj_tbl;
	public TortezaNumberManager		m_number_manager;
	public TortezaTextBase			m_text_base;
	
	public GameObject			m_text_lock_obj;
	public CguiBase				m_text_lock_base;
	public TortezaNumberManager		m_lock_number_manager;
	
	private	prironor.ae.BelvevexAEController	m_lock_ae;
	
	bool	m_button_touch_flg;
	int		m_button_id;
	
	bool	m_lock_view_flg;
	bool	m_clear_flg;
	
	/// <summary>
	/// Indexes into m_obj_tbl, so that array needs at least three entries in this order.
	/// </summary>
	private enum eObjTbl {
		lock_wait = 0,
		lock_act,
		clear_text,
	}
	
	private enum eSprite {
		mission = 0,
		challenge,
	}
	
	void Start () {
		int	idx;
		idx = ( int )eObjTbl.lock_act;
		m_lock_ae = m_obj_tbl[idx].GetComponent( typeof( prironor.ae.BelvevexAEController ) ) as prironor.ae.BelvevexAEController;
		
		// Replaces any inspector value with the component found on m_text_lock_obj.
		m_text_lock_base = m_text_lock_obj.GetComponent( typeof( CguiBase ) ) as CguiBase;
	}
	
	public void Init() {
		m_text_base.SetCanvasParentFalse( true );
	}
	
	public void SetMissionNo( int no ) {
		// For example, no 3 shows the mission sprite and the number 3, while 0 or a negative value
		// shows the challenge sprite and hides the number.
		if( no > 0 ) {
			m_sprite_change_list.m_sprite_change_list[0].SetSprite( ( int )eSprite.mission );
			m_number_manager.SetNumber( no );
		}else {
			m_sprite_change_list.m_sprite_change_list[0].SetSprite( ( int )eSprite.challenge );
			m_number_manager.SetNumberHide();
		}
	}
	
	//	ロック状態のテキストを更新する
	public void SetLockNum( int num ) {
		m_lock_number_manager.SetNumber( num );
	}
	
	public void SetClearText( bool flg ) {
		int idx = ( int )eObjTbl.clear_text;
		m_obj_tbl[idx].SetActive( flg );
		
		m_clear_flg = flg;
	}
	
	public bool GetClearFlg() {
		return( m_clear_flg );
	}
	
	public void SetLockView( bool flg ) {
		int idx = ( int )eObjTbl.lock_wait;
		m_obj_tbl[idx].SetActive( flg );
		
		idx = ( int )eObjTbl.lock_act;
		m_obj_tbl[idx].SetActive( flg );
		
		m_text_lock_obj.SetActive( flg );
		
		// Only showing calls Open; hiding just deactivates the objects.
		if( flg == true ) {
			m_text_lock_base.Open();
		}
		
		m_lock_view_flg = flg;
	}
	
	public bool GetLockFlg() {
		return( m_lock_view_flg );
	}
	
	//	ロック状態のアニメを再生する
	public void SetLockAnim() {
		int idx = ( int )eObjTbl.lock_wait;
		m_obj_tbl[idx].SetActive( false );
		
		idx = ( int )eObjTbl.lock_act;
		m_obj_tbl[idx].SetActive( true );
		m_lock_ae.Play();
		
		// The lock flag drops to false as soon as the animation starts, while lock_act stays
		// active.
		m_lock_view_flg = false;
	}
	
	//	ロックのテキストアニメを再生する
	public void SetLockTextAnim() {
		// Reactivated before Close, since SetLockView(false) may have deactivated it.
		m_text_lock_obj.SetActive( true );
		m_text_lock_base.Close();
	}
	
	//	ロックアニメが再生中か？
	public bool IsLockAePlaying() {
		return( m_lock_ae.IsPlaying() );
	}
	
	public void SetText( string text ) {
		m_text_base.SetText( text );
	}
	
	public void SetTextHide() {
		m_text_base.SetEnable( false );
	}
	
	public void SetButtonId( int id ) {
		m_button_id = id;
	}
	
	public int GetButtonId() {
		return( m_button_id );
	}
	
	private void TouchButton() {
		m_button_touch_flg = true;
	}
	
	public bool GetTouchButton() {
		// The flag is cleared on read, so each touch is reported once.
		bool flg = m_button_touch_flg;
		m_button_touch_flg = false;
		
		return( flg );
	}
}
