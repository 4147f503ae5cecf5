/*
 * Spawns one copy of every prefab under every parent and keeps them in a table indexed
 * [prefab][parent]. Init runs once: m_init is set only when both arrays exist, so a call made
 * before they are assigned can be retried. Later SetPrefab calls do not rebuild the table.
 */
using UnityEngine;

/// <summary>
///  オブジェクトの初期化
/// </summary>
public class LanrarelPrefabInstantiate : MonoBehaviour {
	public GameObject[] m_prefab;
	public GameObject[] m_parent;
	private GameObject[][] m_obj_tbl;

	private bool m_init=false;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init () {
		if (m_init) {
			return;
		}
		if (m_prefab != null && m_parent != null) {
			m_init = true;
			m_obj_tbl = new GameObject[m_prefab.Length][];
			int i;
			for (int pre_id = 0; pre_id < m_prefab.Length; ++pre_id) {
				m_obj_tbl [pre_id] = new GameObject[m_parent.Length];
				for (i = 0; i < m_parent.Length; ++i) {
					m_obj_tbl [pre_id] [i] = Instantiate (m_prefab [pre_id]);
					// Each copy sits at its parent's origin with unit local scale.
					m_obj_tbl [pre_id] [i].transform.parent = m_parent [i].transform;
					m_obj_tbl [pre_id] [i].transform.localPosition = Vector3.zero;
					m_obj_tbl [pre_id] [i].transform.localScale = Vector3.one;
				}
			}
		}
	}

	/// <summary>
	/// The length.
	/// </summary>
	/// <returns>The length.</returns>
	public int GetLength() {
		return m_parent.Length;
	}

	public void SetPrefab( GameObject[] pre) {
		m_prefab = pre;
	}

	/// <summary>
	/// 2次元配列を取得する
	/// </summary>
	/// <returns>The object tbl.</returns>
	public GameObject[][] GetObjTbl() {
		return m_obj_tbl;
	}

	public void SetActive(bool flg) {
		this.gameObject.SetActive (flg);
	}
}
