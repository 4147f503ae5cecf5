/*
 * Edits material slots on a face renderer by index into the mouth, brow and eye material lists,
 * and runs an optional blink cycle. Each setter writes the cached array back to the renderer, so
 * changes show at once. SetWinkFlg turns the blink on and off.
 */
using UnityEngine;

public class dtMatChange : MonoBehaviour {
	public GameObject m_face;
	public Material[] m_mat_mouth_list;
	public Material[] m_mat_eyeblow_list;
	public Material[] m_mat_eye_list;

	public int m_mouth_tbl_no;
	public int m_blowL_tbl_no = 3;
	public int m_blowR_tbl_no = 4;
	public int m_eyeL_tbl_no = 1;
	public int m_eyeR_tbl_no = 2;


	protected Material[] m_mat;
	private int m_no;
	private float m_timer;

	
	/// <summary>
	/// Blink state: the mode is the current step from 0 to 2, and the timer is the wait until the
	/// next step.
	/// </summary>
	private bool m_wink_flg;
	private int m_wink_mode;
	private float m_wink_timer;

	// Use this for initialization
	void Start () {
		m_mat = m_face.GetComponent<SkinnedMeshRenderer> ().materials;
		m_no = 0;
		m_timer = 1.0f;

		m_wink_mode = 0;
		m_wink_timer = 2.0f;
		m_wink_flg = false;
	}
	
	// Update is called once per frame
	void Update () {

		m_timer -= Time.deltaTime;
		if( m_timer < 0.0f ){
			m_no++;
			m_timer = 1.0f;
		}


		if( m_wink_flg == true ){
			m_wink_timer -= Time.deltaTime;
			if( m_wink_timer <= 0.0f ){
				// Steps 1 and 2 show eye materials 2 and 3, each 0.05 seconds apart. After step 2
				// the cycle shows eye material 1 again and rests for a random 0.75 to 3 seconds.
				if( m_wink_mode == 2 ){
					m_wink_mode = 0;
					m_wink_timer = Random.Range( 0.75f, 3.0f );
				}else{
					m_wink_mode++;
					m_wink_timer = 0.05f;
				}

				SetMaterialEye( m_wink_mode+1, -1 );
			}
		}
	}

	public void SetMaterialMouth( int no )
	{
		// The materials are cached in Start, so a call made earlier is dropped.
		if (m_mat == null) {
			return;
		}
		m_mat[m_mouth_tbl_no] = m_mat_mouth_list[no];
		m_face.GetComponent<SkinnedMeshRenderer> ().materials = m_mat;
	}

	public void SetMaterialEyeblow( int no, int lr )
	{
		if (m_mat == null) {
			return;
		}
		// An lr below zero sets both sides, 0 sets only the left, and any positive value sets only
		// the right.
		if (lr < 0) {
			m_mat[m_blowL_tbl_no] = m_mat_eyeblow_list[no];
			m_mat[m_blowR_tbl_no] = m_mat_eyeblow_list[no];
		} else if (lr == 0) {
			m_mat[m_blowL_tbl_no] = m_mat_eyeblow_list[no];
		} else {
			m_mat[m_blowR_tbl_no] = m_mat_eyeblow_list[no];
		}
		m_face.GetComponent<SkinnedMeshRenderer> ().materials = m_mat;
	}

	public void SetMaterialEye( int no, int lr )
	{
		if (m_mat == null) {
			return;
		}
		if (lr < 0) {
			m_mat[m_eyeL_tbl_no] = m_mat_eye_list[no];
			m_mat[m_eyeR_tbl_no] = m_mat_eye_list[no];
		} else if (lr == 0) {
			m_mat[m_eyeL_tbl_no] = m_mat_eye_list[no];
		} else {
			m_mat[m_eyeR_tbl_no] = m_mat_eye_list[no];
		}

		m_face.GetComponent<SkinnedMeshRenderer> ().materials = m_mat;
	}


	public void SetWinkFlg( bool flg )
	{
		m_wink_flg = flg;
	}
}
