using UnityEngine;

/// <summary>
/// Inspector-set attach points of a head model (accessory positions), fetched by index.
/// </summary>
public class CHeadPreArray : MonoBehaviour
{
	public GameObject[] m_obj;

	public GameObject GetObject( int no )
	{
		if( m_obj != null ){
			if( m_obj.Length > no ){
				return m_obj[no];
			}else{
				Debug.Log( "CHeadPreArray.GetObject  Length over!!!!" );
			}
		}else{
			Debug.Log( "CHeadPreArray.GetObject  m_obj Null!!!!" );
		}
		return null;
	}
}
