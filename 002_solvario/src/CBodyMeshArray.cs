using UnityEngine;

/// <summary>
/// Inspector-set mesh parts of a model, in the order of the material holder parts of
/// CBodyMatArray.
/// </summary>
public class CBodyMeshArray : MonoBehaviour
{
	public GameObject[] m_obj;

	// パーツ数
	public int GetLength()
	{
		return m_obj.Length;
	}

	public GameObject GetObject( int no )
	{
		return m_obj[no];
	}
}
