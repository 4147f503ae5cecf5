/*
 * Runs the result screen. It shows the score in up to three digit sprites, picks one of three
 * ranks from it, and starts effect animations on staggered timers. Start also spawns the navigator
 * model from m_navi_tbl and sets its pose; the rank decides the model's motion. Update then moves
 * through three modes: 1 second of timed starts, then 1.5 seconds in which rank 0's intro effect
 * hands over to its loop, then a wait in which a screen click loads the main menu.
 */
using UnityEngine;

public class dtResultManager : MonoBehaviour
{
	/// <summary>
	/// Indices into m_ae_obj and into the per-entry play arrays.
	/// </summary>
	public const int BG_LP = 0;
	public const int TITLE_IN = 1;
	public const int TX_IN = 2;
	public const int EFF_IN = 3;
	public const int EFF_LP = 4;
	public const int NEW_IN = 5;
	public const int NUM_SCORE = 6;

	public const int AE_NUM = 7;

	public prironor.ae.BelvevexAEController[] m_ae_obj;
	public dtSpriteChange[] m_result_str;
	public dtSpriteChange[] m_score_no;

	public GameObject m_navi_model;
	public GameObject m_rot_model;
	public dtAnimationControl m_body_anime;
	public dtAnimationControl m_head_anime;
	public dtMatChange m_mat;
	public dtModelControl m_model_motion;


	public GameObject[] m_navi_tbl;

	private float m_timer;
	private int m_mode;
	private int m_result_no;
	private bool[] m_play_flg;
	private float[] m_play_timer;

	// Use this for initialization
	void Start ()
	{
		m_timer = 1.0f;
		m_mode = 0;
		m_result_no = 0;
		m_play_flg = new bool[AE_NUM];
		m_play_timer = new float[AE_NUM];

		int i;
		for( i = 0; i < m_ae_obj.Length; i++ ){
			m_ae_obj[i].SetVisible( false );
		}
		for( i = 0; i < AE_NUM; i++ ){
			m_play_flg[i] = false;
			m_play_timer[i] = 0.0f;
		}
		// Start delays in seconds for each entry. The value -100 keeps EFF_IN and EFF_LP out of
		// the timed starts.
		m_play_timer[0] = 0.01f;
		m_play_timer[1] = 0.1f;
		m_play_timer[2] = 0.8f;
		m_play_timer[3] = -100.0f;
		m_play_timer[4] = -100.0f;
		m_play_timer[5] = 0.5f;
		m_play_timer[6] = 0.3f;

		//縦固定
		Screen.orientation = ScreenOrientation.Portrait;

		// Must run after the play arrays exist, because SetScore calls SetResultNo, which writes
		// m_play_flg. The cast drops any fraction.
		int value = (int)solvario.CsySolvario.ResultData.Score;
		SetScore( value );

		// dtSystem.m_navi_no picks the prefab, and the copy is placed under this object's parent.
		m_navi_model = Instantiate( m_navi_tbl[dtSystem.m_navi_no] ) as GameObject;
		m_navi_model.transform.parent = this.transform.parent;


		m_model_motion = m_navi_model.GetComponent<dtModelControl>();
		// A 0.01 second move settles the model in place almost at once.
		m_model_motion.SetTargetPos( new Vector3( 125.0f, -410.0f, 0.0f ), 0.01f ); 
		m_model_motion.SetTargetRot( 180.0f, 0.01f );
		m_model_motion.SetScale( 2400.0f );
	}
	
	// Update is called once per frame
	void Update ()
	{

		if( m_timer > 0.0f ){
			m_timer -= Time.deltaTime;
		}

		int i;
		for( i = 0; i < AE_NUM; i++ ){
			// Timers stop counting once they reach zero or below, so each one stays just under
			// zero.
			if( m_play_timer[i] > 0.0f ){
				m_play_timer[i] -= Time.deltaTime;
			}
		}

		if( m_mode == 0 ){
			
			if( m_timer <= 0.0f ){
				m_mode = 1;
				m_timer = 1.5f;
			}
			
			for( i = 0; i < AE_NUM; i++ ){
				// The window between -1 and 0 starts each timed entry while excluding the -100
				// entries. m_play_flg stops it starting again.
				if( m_play_flg[i] == false && m_play_timer[i] < 0.0f && m_play_timer[i] > -1.0f ){
					m_ae_obj[i].Play();
					m_play_flg[i] = true;

					//モーション.
					if( i == 2 ){
						// Entry 2 is TX_IN. When it starts, rank 0 plays BANZAI_ANIME, rank 1
						// plays HAKUSYU_LOOP_ANIME and rank 2 plays GAKKARI_IN_ANIME.
						if( m_result_no == 0 ){
							m_model_motion.SetMotion( dtModelControl.BANZAI_ANIME, false);
						}else if( m_result_no == 1 ){
							m_model_motion.SetMotion( dtModelControl.HAKUSYU_LOOP_ANIME, false);
						}else{
							m_model_motion.SetMotion( dtModelControl.GAKKARI_IN_ANIME, false);
						}
					}
				}
			}
		
		}else if( m_mode == 1 ){
		
			// Only rank 0 starts EFF_IN, so only rank 0 swaps to the looping effect once the intro
			// stops.
			if( m_result_no == 0 ){
				if( m_play_flg[EFF_IN] == true ){
					if( m_ae_obj[EFF_IN].IsPlaying() == false ){
						m_ae_obj[EFF_IN].SetVisible( false );
						if( m_play_flg[EFF_LP] == false ){
							m_ae_obj[EFF_LP].Play();
							m_play_flg[EFF_LP] = true;
						}
					}
				}
			}

			if( m_timer < 0.0f ){
				m_mode = 2;
			}
		}

	}

	private void SetResultNo( int no )
	{
		m_result_no = no;
		m_result_str[0].SetSprite( m_result_no );
		m_result_str[1].SetSprite( m_result_no );
		if( m_result_no != 0 ){
			m_ae_obj[EFF_LP].SetVisible( false );
		}else{
			m_ae_obj[EFF_IN].Play();
			m_play_flg[EFF_IN] = true;
			m_ae_obj[EFF_LP].SetVisible( false );
		}
	}

	private void SetScore( int no ) 
	{
		int tmp = no;
		int v;
		bool leading_flg = false;

		int i;
		// Fills digits from the lowest place into m_score_no[0] upward and hides places above the
		// highest digit. A score of 85 shows 5 then 8 and hides the third; a score of 0 shows a
		// single 0. Scores of 1000 or more show only their lowest three digits.
		for( i = 0; i < 3; i++ ){
			if( leading_flg == false ){
				v = ( tmp % 10 );
				m_score_no[i].SetSprite( v );
				tmp /= 10;
				if( tmp == 0 ){
					leading_flg = true;
				}
			}else{
				m_score_no[i].SetVisible( false );
			}
		}

		//Result
		if( no >= 80 ){
			// Rank 0 for scores of 80 and up, rank 1 for 40 to 79, and rank 2 below 40.
			SetResultNo( 0 );
		}else if( no >= 40 ){
			SetResultNo( 1 );
		}else{
			SetResultNo( 2 );
		}

	}

	void OnModelClick()
	{
		
	}

	void OnScreenClick()
	{
		// Clicks are ignored until both timed modes have ended.
		if( m_mode == 2 ){
			if( Application.HasProLicense() ){
				BelvevexSceneLoader.LoadScene( "SceneSolvarioMainMenu" );
			}else{
				Application.LoadLevel( "SceneSolvarioMainMenu" );
			}
		}
	}


}
