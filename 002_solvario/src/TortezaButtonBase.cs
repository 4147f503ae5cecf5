/*
 * Holds a button number and reports it once per touch. TouchButton sets the flag, and GetButtonNo
 * returns the number and clears the flag, or returns -1 when there was no touch.
 */
using UnityEngine;
using UnityEngine.UI;				//	ボタン使用

public class TortezaButtonBase : MonoBehaviour {
	int		m_btn_no;
	bool	m_btn_hit_flg;
	
	// Use this for initialization
	void Start () {
		m_btn_hit_flg = false;
	}
	
	public void SetButtonNo( int no ) {
		m_btn_no = no;
	}
	
	public int GetButtonNo() {
		int no = ( -1 );
		
		if( m_btn_hit_flg == true ) {
			no = m_btn_no;
		}
		m_btn_hit_flg = false;
		
		return( no );
	}
	
	private void TouchButton() {
		m_btn_hit_flg = true;
	}
}
