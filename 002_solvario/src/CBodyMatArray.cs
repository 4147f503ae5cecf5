using UnityEngine;

/// <summary>
/// Inspector-set material holder parts of a material prefab; part i carries the materialList and
/// CTextureArray for mesh part i of CBodyMeshArray.
/// </summary>
public class CBodyMatArray : MonoBehaviour
{
	public GameObject[] m_obj;

	public GameObject GetObject( int no )
	{
		return m_obj[no];
	}
}
