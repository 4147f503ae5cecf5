/*
 * Switches between the title and select managers by toggling their run flags, with a short delay
 * when leaving the title.
 */
using UnityEngine;

public class dtManager : MonoBehaviour {

	public dtTitleManager m_title_manager;
	public dtSelectManager m_select_manager;

	private bool m_change_flg;
	private float m_change_timer;

	// Use this for initialization
	void Start () {
		m_title_manager.SetRunFlg( true );
		m_select_manager.SetRunFlg( false );
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
		// TitleStart arms a 0.2 second countdown. When it drops below zero, the title stops and
		// the select manager starts.
		if( m_change_flg == true ){
			m_change_timer -= Time.deltaTime;
			if( m_change_timer < 0.0f ){
				m_change_flg = false;
				m_title_manager.SetRunFlg( false );
				m_select_manager.SetRunFlg( true );
			}
		}

	}

	void TitleStart()
	{
		// Calls made while a switch is pending do not restart the timer.
		if( m_change_flg == false ){
			m_change_flg = true;
			m_change_timer = 0.2f;
		}
	}

	void SelectReturn()
	{
		int mode = m_select_manager.GetMode();
		// Only select modes 0 and 1 return to the title.
		if( mode == 1 || mode == 0 ){
			m_title_manager.SetRunFlg( true );
			m_select_manager.SetRunFlg( false );
		}
	}

}
