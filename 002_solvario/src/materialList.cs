using UnityEngine;

/// <summary>
/// 汎用で使うマテリアルを取得するクラス
/// </summary>
public class materialList : MonoBehaviour
{
	/** マテリアル */
	public Material[] m_mat_list;

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/** マテリアル取得 */
	public Material GetMaterial(int no)
	{
		// There is no range check; an out-of-range index throws.
		return(m_mat_list[no]);
	}
	/** マテリアルリスト取得 */
	public int GetLength()
	{
		// Callers can use this to keep GetMaterial indices within range.
		return(m_mat_list.Length);
	}
}
