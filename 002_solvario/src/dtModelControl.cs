/*
 * Controls a navigator model. It eases the model's position, and its rotation around Y, toward
 * targets over a set time, and plays body and head clips by motion number with a matching face set
 * through dtMatChange. Each frame, Update advances both eases and chains one-shot motions into
 * their follow-ups. The disappointed intro leads into its loop, and the banzai and second
 * right-hand raise lead back to the wait motion. Motion numbers double as clip indices for both
 * dtAnimationControl components.
 */
using UnityEngine;

public class dtModelControl : MonoBehaviour
{
	public const int WAIT_ANIME = 0;
	public const int GAKKARI_IN_ANIME = 1;
	public const int GAKKARI_LOOP_ANIME = 2;
	public const int HAND_UP_R_01_LOOP_ANIME = 3;
	public const int BANZAI_ANIME = 4;
	public const int RUN_ANIME = 5;
	public const int HAND_UP_R_02_ANIME = 6;
	public const int HAND_UP_LR_ANIME = 7;
	public const int HAKUSYU_LOOP_ANIME = 8;

	/// <summary>
	/// Count of the motion constants above, 0 through 8.
	/// </summary>
	public const int MOTION_NUM = 9;

	public GameObject m_navi_model;
	public GameObject m_rot_model;
	public dtAnimationControl m_body_anime;
	public dtAnimationControl m_head_anime;
	public dtMatChange m_mat;

	protected int m_motion_no;
	protected int m_face_no;

	/// <summary>
	/// Position ease: start point, target, elapsed time and total time. m_move_pos_flg stays on
	/// while easing.
	/// </summary>
	protected Vector3 m_target_pos;
	protected Vector3 m_init_pos;
	protected bool m_move_pos_flg;
	protected float m_pos_timer;
	protected float m_pos_max_time;

	protected float m_target_rot;
	protected float m_init_rot;
	protected bool m_move_rot_flg;
	protected float m_rot_timer;
	protected float m_rot_max_time;

	// Use this for initialization
	void Start ()
	{
		m_motion_no = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{

		Vector3 pos;
		float rot, t;

		if( m_move_pos_flg == true ){
			m_pos_timer += Time.deltaTime;
			// Clamping to the total time makes the last frame land exactly on the target before
			// the flag drops.
			if( m_pos_timer >= m_pos_max_time ){
				m_pos_timer = m_pos_max_time;
				m_move_pos_flg = false;
			}

			t = m_pos_timer / m_pos_max_time;
			pos = Vector3.Lerp( m_init_pos, m_target_pos, t );
			m_navi_model.transform.localPosition = pos;
		}

		if( m_move_rot_flg == true ){
			m_rot_timer += Time.deltaTime;
			if( m_rot_timer >= m_rot_max_time ){
				m_rot_timer = m_rot_max_time;
				m_move_rot_flg = false;
			}

			// A zero total time would divide by zero, so t is taken as 1 and the target angle is
			// applied at once.
			t = ( m_rot_max_time > 0.0f ) ? m_rot_timer / m_rot_max_time : 1.0f;
			rot = Mathf.Lerp( m_init_rot, m_target_rot, t );
			// Only Y is replaced; the current X and Z euler angles are kept.
			pos = m_rot_model.transform.localRotation.eulerAngles;
			pos.y = rot;
			Quaternion targetRot = Quaternion.Euler( pos );
			m_rot_model.transform.localRotation = targetRot;
		}
		
		// One-shot motions are polled here and cross-faded to their follow-up once the body clip
		// stops playing.
		if( m_motion_no == GAKKARI_IN_ANIME ){
			if( GetAnimePlay() == false ){
				SetMotion( GAKKARI_LOOP_ANIME, false );
			}
		}else if( m_motion_no == BANZAI_ANIME ){
			if( GetAnimePlay() == false ){
				SetMotion( WAIT_ANIME, false );
			}
		}else if( m_motion_no == HAND_UP_R_02_ANIME ){
			if( GetAnimePlay() == false ){
				SetMotion( WAIT_ANIME, false );
			}
		}

	}


	public bool GetMovePosFlg()
	{
		return m_move_pos_flg;
	}

	public bool GetMoveRotFlg()
	{
		return m_move_rot_flg;
	}

	public int GetMotionNo()
	{
		return m_motion_no;
	}
	public void SetScale( float scale )
	{
		m_rot_model.transform.localScale = new Vector3( scale, scale, scale );
	}

	public void SetTargetPos( Vector3 pos, float max_time )
	{
		m_target_pos = pos;
		// The ease starts from the current local position, so a call made mid-ease continues from
		// where the model is now.
		m_init_pos = m_navi_model.transform.localPosition;

		m_pos_max_time = max_time;
		m_pos_timer = 0.0f;

		m_move_pos_flg = true;

		// A zero or negative time places the model at once and skips the ease.
		if( max_time <= 0.0f ){
			m_navi_model.transform.localPosition = pos;
			m_move_pos_flg = false;
		}
	}

	/// <summary>
	/// A zero time makes Update jump straight to the target angle on the next frame.
	/// </summary>
	public void SetTargetRot( float rot, float max_time )
	{
		m_target_rot = rot;
		// eulerAngles.y reads back in the range 0 to 360, and Mathf.Lerp does not wrap. For
		// example, from 350 to a target of 0, the model turns through 340 degrees.
		m_init_rot = m_rot_model.transform.localRotation.eulerAngles.y;

		m_rot_max_time = max_time;
		m_rot_timer = 0.0f;

		m_move_rot_flg = true;
	}

	//モーション系.
	public bool GetAnimePlay()
	{
		return m_body_anime.GetAnimePlay();
	}

	public void SetMotion( int no, bool play_flg )
	{
		m_motion_no = no;
		// With false the clip cross-fades from the current clip; with true it plays at once.
		if( play_flg == false ){
			m_body_anime.SetAnimeCrossFade( no );
			m_head_anime.SetAnimeCrossFade( no );
		}else{
			m_body_anime.SetAnimePlay( no );
			m_head_anime.SetAnimePlay( no );
		}

		// Blinking is off for every motion except WAIT_ANIME, which turns it back on after setting
		// its face.
		m_mat.SetWinkFlg( false );

		// Maps each motion to a face preset. BANZAI_ANIME and HAND_UP_LR_ANIME use 3, both GAKKARI
		// motions use 5, the rest use 1, and unknown numbers use 0.
		switch( no ){
			case WAIT_ANIME:
				SetFaceMat( 1 );
				m_mat.SetWinkFlg( true );
				break;
			case GAKKARI_IN_ANIME:
				SetFaceMat( 5 );
				break;
			case GAKKARI_LOOP_ANIME:
				SetFaceMat( 5 );
				break;
			case HAND_UP_R_01_LOOP_ANIME:
				SetFaceMat( 1 );
				break;
			case BANZAI_ANIME:
				SetFaceMat( 3 );
				break;
			case RUN_ANIME:
				SetFaceMat( 1 );
				break;
			case HAND_UP_R_02_ANIME:
				SetFaceMat( 1 );
				break;
			case HAND_UP_LR_ANIME:
				SetFaceMat( 3 );
				break;
			case HAKUSYU_LOOP_ANIME:
				SetFaceMat( 1 );
				break;
			default:
				SetFaceMat( 0 );
				break;
		}

	}

	/// <summary>
	/// Each preset sets brows, eyes and mouth by list index. Presets 6 to 9 give each eye a
	/// different material. Unknown numbers get preset 0's look and record 0.
	/// </summary>
	protected void SetFaceMat( int no )
	{
		m_face_no = no;
		switch( no ){
			case 0:	//normal
					m_mat.SetMaterialEyeblow( 0, -1 );
					m_mat.SetMaterialEye( 1, -1 );
					m_mat.SetMaterialMouth( 0 );
				break;
			case 1:
					m_mat.SetMaterialEyeblow( 0, -1 );
					m_mat.SetMaterialEye( 1, -1 );
					m_mat.SetMaterialMouth( 1 );
				break;
			case 2:
					m_mat.SetMaterialEyeblow( 0, -1 );
					m_mat.SetMaterialEye( 0, -1 );
					m_mat.SetMaterialMouth( 0 );
				break;
			case 3:
					m_mat.SetMaterialEyeblow( 0, -1 );
					m_mat.SetMaterialEye( 0, -1 );
					m_mat.SetMaterialMouth( 1 );
				break;
			case 4:
					m_mat.SetMaterialEyeblow( 1, -1 );
					m_mat.SetMaterialEye( 1, -1 );
					m_mat.SetMaterialMouth( 2 );
				break;
			case 5:
					m_mat.SetMaterialEyeblow( 1, -1 );
					m_mat.SetMaterialEye( 3, -1 );
					m_mat.SetMaterialMouth( 2 );
				break;
			case 6: //wink!
					m_mat.SetMaterialEyeblow( 0, -1 );
					m_mat.SetMaterialEye( 1, 0 );
					m_mat.SetMaterialEye( 0, 1 );
					m_mat.SetMaterialMouth( 0 );
				break;
			case 7: //wink!
					m_mat.SetMaterialEyeblow( 0, -1 );
					m_mat.SetMaterialEye( 0, 0 );
					m_mat.SetMaterialEye( 1, 1 );
					m_mat.SetMaterialMouth( 0 );
				break;
			case 8: //wink!
					m_mat.SetMaterialEyeblow( 0, -1 );
					m_mat.SetMaterialEye( 1, 0 );
					m_mat.SetMaterialEye( 0, 1 );
					m_mat.SetMaterialMouth( 1 );
				break;
			case 9: //wink!
					m_mat.SetMaterialEyeblow( 0, -1 );
					m_mat.SetMaterialEye( 0, 0 );
					m_mat.SetMaterialEye( 1, 1 );
					m_mat.SetMaterialMouth( 1 );
				break;
			default:
					m_mat.SetMaterialEyeblow( 0, -1 );
					m_mat.SetMaterialEye( 1, -1 );
					m_mat.SetMaterialMouth( 0 );
					m_face_no = 0;
				break;
		}
	}

	public void SetRandomMotion()
	{
		// GAKKARI_LOOP_ANIME is left out, so it is reached only through GAKKARI_IN_ANIME.
		int[] mot_no_tbl = new int[]{ WAIT_ANIME, GAKKARI_IN_ANIME, HAND_UP_R_01_LOOP_ANIME, BANZAI_ANIME, RUN_ANIME, HAND_UP_R_02_ANIME, HAND_UP_LR_ANIME, HAKUSYU_LOOP_ANIME };
		int[] tmp_tbl = new int[mot_no_tbl.Length];
		int i, c = 0;

		// Copies every motion except the current one. From BANZAI_ANIME that leaves seven
		// candidates; from GAKKARI_LOOP_ANIME all eight remain.
		for( i = 0; i < mot_no_tbl.Length; i++ ){
			if( mot_no_tbl[i] == m_motion_no ){
				continue;
			}
			tmp_tbl[c] = mot_no_tbl[i];
			c++;
		}

		// The integer Random.Range excludes its upper bound, so the pick stays within the c filled
		// entries.
		int no = Random.Range( 0, c );
		SetMotion( tmp_tbl[no], false );
	}

}
