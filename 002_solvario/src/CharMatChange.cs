/*
 * Swaps the face mesh's brow, eye and mouth materials. The Set methods only store indices into
 * three material lists. Nothing reaches the renderer until ChangeFaceMat, which writes all five
 * slots at once into the array cached in Awake and assigns it back.
 */
using UnityEngine;

public class CharMatChange : MonoBehaviour
{
	public enum eEyeBrowMat
	{
		normal,
		cry,
	};

	public enum eEyeMat
	{
		normal,
		half,
		close,
		smile,
	};

	public enum eMouthMat
	{
		smile,
		normal,
		dissatisfy,
	};

	public materialList m_blow_list;
	public materialList m_eye_list;
	public materialList m_mouth_list;

	public Texture m_tex;
	public GameObject m_face;

	/// <summary>
	/// Renderer material slots that each part overwrites. Brows default to 3 and 4, eyes to 1 and
	/// 2, and the mouth to 0.
	/// </summary>
	public int m_blowL_tbl_no = 3;
	public int m_blowR_tbl_no = 4;
	public int m_eyeL_tbl_no = 1;
	public int m_eyeR_tbl_no = 2;
	public int m_mouth_tbl_no;

	private Material[] m_mats;

	private int m_blowL_no;
	private int m_blowR_no;
	private int m_eyeL_no;
	private int m_eyeR_no;
	private int m_mouth_no;

	// Use this for initialization
	void Awake ()
	{
		if (m_face != null) {
			// Renderer.materials hands back a copy of the array, so it is kept here and assigned
			// back after edits.
			m_mats = m_face.GetComponent<SkinnedMeshRenderer> ().materials;
		}
	}

	// Update is called once per frame
	void Update ()
	{
	}



	/// <summary>
	/// Enum values are cast straight to list indices, so normal selects entry 0 and cry selects
	/// entry 1.
	/// </summary>
	public void SetEyeBrowMat( eEyeBrowMat brow_right, eEyeBrowMat brow_left )
	{
		m_blowR_no = (int)brow_right;
		m_blowL_no = (int)brow_left;
	}

	public void SetEyeBrowMat( int brow_right, int brow_left )
	{
		m_blowR_no = brow_right;
		m_blowL_no = brow_left;
	}

	public void SetEyeMat( eEyeMat eye_right, eEyeMat eye_left )
	{
		m_eyeR_no = (int)eye_right;
		m_eyeL_no = (int)eye_left;
	}

	public void SetEyeMat( int eye_right, int eye_left )
	{
		m_eyeR_no = eye_right;
		m_eyeL_no = eye_left;
	}

	public void SetMouthMat( eMouthMat mouth )
	{
		m_mouth_no = (int)mouth;
	}

	public void SetMouthMat( int mouth )
	{
		m_mouth_no = mouth;
	}

	public void ChangeFaceMat()
	{
		ChangeMaterial();
	}


	void ChangeMaterial()
	{
		m_mats[m_blowL_tbl_no] = m_blow_list.GetMaterial( m_blowL_no );
		m_mats[m_blowR_tbl_no] = m_blow_list.GetMaterial( m_blowR_no );
		m_mats[m_eyeL_tbl_no] = m_eye_list.GetMaterial( m_eyeL_no );
		m_mats[m_eyeR_tbl_no] = m_eye_list.GetMaterial( m_eyeR_no );
		m_mats[m_mouth_tbl_no] = m_mouth_list.GetMaterial( m_mouth_no );
		
		// Assigning the array is what shows the new materials; editing m_mats alone has no visible
		// effect.
		m_face.GetComponent<SkinnedMeshRenderer> ().materials = m_mats;
	}

}
