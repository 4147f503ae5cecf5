using UnityEngine;

/// <summary>
/// マテリアル変更を可能とさせるクラス
/// </summary>
public class TortezaMaterialChange : MonoBehaviour
{
	/** 使うSMR */
	public GameObject m_material_obj;
	/** 使うRender */
	public MeshRenderer m_render;
	/** 設定できるマテリアルタイプ */
	public Material[] m_mat_tbl;
	/** 使っているマテリアル */
	public Material[] m_mat;

	// Use this for initialization
	void Start()
	{
		m_mat = m_material_obj.GetComponent<MeshRenderer>().materials;
	}

	/** マテリアルセット */
	public void SetMaterial(int no)
	{
		if(m_mat == null){
			m_mat = m_render.materials;
		}
		// Renderer.materials returns a copy, so the array is re-read, edited and assigned back for
		// slot 0 to take effect.
		m_mat = m_render.materials;
		m_mat[0] = m_mat_tbl[no];
		m_render.materials = m_mat;
	}
}
