/*
 * Plays a timed splash sequence: a warning, a warning movie, two logo animations, then a white
 * fade, ending by requesting the first entry of m_next_flow_no_tbl. Calc advances m_logo_mode one
 * stage at a time, adding each frame's time to m_timer and resetting it on every transition. Most
 * stages wait 0.5 seconds to show, then hold before reversing. A tap skips to the warning movie,
 * or ends the flow if that stage is already reached.
 */
using UnityEngine;
using prironor.ae;

public class TortezaFlowLogo : TortezaFlowBase {

	public BelvevexAEController[] m_ae_tbl = null;
	
	const int C_AE_TBL_WHITE   = 0;
	const int C_AE_TBL_TELMEREL = 1;
	const int C_AE_TBL_ZAN     = 2;
	
	public GameObject[] m_obj_tbl;
	
	private float m_timer;
	private int m_logo_mode;
	
	protected override void InAnimeStartCalc(){
		// The white animation runs at 100 times speed so it is effectively shown at once. It is
		// reversed at normal speed during the final fade.
		m_ae_tbl[ C_AE_TBL_WHITE ].SetTimeScale( 100.0f );
		m_ae_tbl[ C_AE_TBL_WHITE ].Play();
		m_logo_mode = (int)eLogoMode.warning_start;
		m_timer = 0.0f;
		m_mode = 2;
	}
	
	protected override void Calc(){
		if( Input.GetMouseButtonDown( 0 ) ){
			// Setting the timer to 0.5 makes the warning-movie stage pass its 0.5 second check on
			// the next frame, so a tap shows the movie almost immediately.
			if(m_logo_mode < (int)eLogoMode.warning_movie_start){
				
				m_obj_tbl[3].SetActive( false );
				m_logo_mode = (int)eLogoMode.warning_movie_start;
				m_timer = 0.5f;
			}else{
				m_next_flow_no = m_next_flow_no_tbl[0];
				m_out_wait_flg = true;
			}
		}
		//トップ警告
		if( m_logo_mode == (int)eLogoMode.warning_start ){
			m_timer += Time.deltaTime;
			if( m_timer >= 0.1f ){
				m_obj_tbl[3].SetActive( true );
				m_ae_tbl[ (int)eAeTbl.warning_tex ].Play();
				
				m_logo_mode = (int)eLogoMode.warning_wait;
				m_timer = 0.0f;
			}
		}else if( m_logo_mode == (int)eLogoMode.warning_wait ){
			m_timer += Time.deltaTime;
			if( m_timer >= 0.5f ){
				m_logo_mode = (int)eLogoMode.warning_out_wait;
				m_timer = 0.0f;
			}
		}else if( m_logo_mode == (int)eLogoMode.warning_out_wait ){
			m_timer += Time.deltaTime;
			// The warning stays on screen for four seconds before it is reversed.
			if( m_timer >= 4.0f ){
				m_ae_tbl[ (int)eAeTbl.warning_tex ].ReversePlay();
				
				m_logo_mode = (int)eLogoMode.warning_movie_start;
				m_timer = 0.0f;
			}
		//警告のムービー
		}else if( m_logo_mode == (int)eLogoMode.warning_movie_start ){
			m_timer += Time.deltaTime;
			if( m_timer >= 0.5f ){
				m_obj_tbl[4].SetActive( true );
				m_ae_tbl[ (int)eAeTbl.warning_movie_tex ].Play();
				
				m_logo_mode = (int)eLogoMode.warning_movie_wait;
				m_timer = 0.0f;
			}
		}else if( m_logo_mode == (int)eLogoMode.warning_movie_wait ){
			m_timer += Time.deltaTime;
			if( m_timer >= 0.5f ){
				m_logo_mode = (int)eLogoMode.warning_movie_out_wait;
				m_timer = 0.0f;
			}
		}else if( m_logo_mode == (int)eLogoMode.warning_movie_out_wait ){
			m_timer += Time.deltaTime;
			if( m_timer >= 4.0f ){
				m_ae_tbl[ (int)eAeTbl.warning_movie_tex ].ReversePlay();
				m_logo_mode = (int)eLogoMode.telmerel_start;
				m_timer = 0.0f;
			}
		}else if( m_logo_mode == (int)eLogoMode.telmerel_start ){
			m_timer += Time.deltaTime;
			if( m_timer >= 0.5f ){
				m_obj_tbl[3].SetActive( false );
				m_obj_tbl[1].SetActive( true );
				m_ae_tbl[ (int)eAeTbl.telmerel ].Play();
				
				m_logo_mode = (int)eLogoMode.telmerel_wait;
				m_timer = 0.0f;
			}
		}else if( m_logo_mode == (int)eLogoMode.telmerel_wait ){
			m_timer += Time.deltaTime;
			if( m_timer >= 0.5f ){
				m_logo_mode = (int)eLogoMode.telmerel_out_wait;
				m_timer = 0.0f;
			}
		}else if( m_logo_mode == (int)eLogoMode.telmerel_out_wait ){
			m_timer += Time.deltaTime;
			if( m_timer >= 2.0f ){
				m_ae_tbl[ (int)eAeTbl.telmerel ].ReversePlay();
				
				m_logo_mode = (int)eLogoMode.zan_start;
				m_timer = 0.0f;
			}
			
		}else if( m_logo_mode == (int)eLogoMode.zan_start ){
			m_timer += Time.deltaTime;
			if( m_timer >= 0.5f ){
				m_obj_tbl[1].SetActive( false );
				m_obj_tbl[2].SetActive( true );
				m_ae_tbl[ (int)eAeTbl.zan ].Play();
				
				m_logo_mode = (int)eLogoMode.zan_wait;
				m_timer = 0.0f;
			}
		}else if( m_logo_mode == (int)eLogoMode.zan_wait ){
			m_timer += Time.deltaTime;
			if( m_timer >= 0.5f ){
				m_logo_mode = (int)eLogoMode.zan_out_wait;
				m_timer = 0.0f;
			}
		}else if( m_logo_mode == (int)eLogoMode.zan_out_wait ){
			m_timer += Time.deltaTime;
			if( m_timer >= 2.0f ){
				m_ae_tbl[ (int)eAeTbl.zan ].ReversePlay();
				
				m_logo_mode = (int)eLogoMode.bg_out_start;
				m_timer = 0.0f;
			}
			
		}else if( m_logo_mode == (int)eLogoMode.bg_out_start ){
			m_timer += Time.deltaTime;
			if( m_timer >= 0.5f ){
				m_obj_tbl[2].SetActive( false );
				m_obj_tbl[0].SetActive( true );
				
				m_logo_mode = (int)eLogoMode.bg_out_wait;
				m_timer = 0.0f;
				
				//Whiteの逆再生
				m_ae_tbl[ C_AE_TBL_WHITE ].SetTimeScale( 1.0f );
				m_ae_tbl[ C_AE_TBL_WHITE ].ReversePlay();
			}
		}else if( m_logo_mode == (int)eLogoMode.bg_out_wait ){
			m_timer += Time.deltaTime;
			// Entering end stops every timed branch. After this, only a tap can set the next flow
			// again.
			if( m_timer >= 0.5f ){
				m_logo_mode = (int)eLogoMode.end;
				m_timer = 0.0f;
				m_next_flow_no = m_next_flow_no_tbl[0];
				m_out_wait_flg = true;
			}
		}
	}

	enum eAeTbl{
		white = 0,
		telmerel = 1,
		zan = 2,
		warning_tex = 3,
		warning_movie_tex = 4,
	}

	/// <summary>
	/// Stages in the order Calc walks through them. Each has a start, wait and out-wait step, and
	/// Calc's comparisons depend on this order.
	/// </summary>
	enum eLogoMode{
		warning_start = 0,
		warning_wait,
		warning_out_wait,
		warning_movie_start,
		warning_movie_wait,
		warning_movie_out_wait,
		telmerel_start,
		telmerel_wait,
		telmerel_out_wait,
		zan_start,
		zan_wait,
		zan_out_wait,
		bg_out_start,
		bg_out_wait,
		end,
	}
}
