using UnityEngine;

/// <summary>
/// 影を動かすためのクラス
/// </summary>
public class dtShadowMove : MonoBehaviour
{
	/** 影の高さ */
	private const float C_SHADOW_Y = 0.002f;
	/** 追跡するオブジェクト */
	public GameObject m_target;
	/** 動かすオブジェクト */
	public GameObject m_obj;
	/** しろい影の透明度を調整するMeshRenderer */
	public MeshRenderer m_mesh_render;
	/** ビューワー画面か判定するフラグ */
	[System.NonSerialized]
	public bool m_viewer_flg;

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		// The shadow follows the target's X and Z but stays fixed just above the ground at y
		// 0.002.
		Vector3 pos = m_target.transform.position;
		pos.y = C_SHADOW_Y;
		m_obj.transform.position = pos;
		// Outside the viewer the shadow is tilted 5° about X; in the viewer it lies flat.
		if(m_viewer_flg == false){
			m_obj.transform.rotation = Quaternion.AngleAxis(5, Vector3.right);
		}else{
			m_obj.transform.rotation = Quaternion.AngleAxis(0, Vector3.up);
		}
	}

	/** 影のカラーをセット */
	public void SetShadowColor(Color clo)
	{
		// Renderer.material makes a per-renderer material instance, so the colour change does not
		// touch the shared asset.
		m_mesh_render.material.color = clo;
	}
}
