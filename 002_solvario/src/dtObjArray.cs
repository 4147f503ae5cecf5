using UnityEngine;

/// <summary>
/// Inspector-set list of objects fetched by index.
/// </summary>
public class dtObjArray : MonoBehaviour
{
	public GameObject[] m_obj;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public GameObject GetObject( int no )
	{
		if( m_obj != null ){
			// Too-large indices log and return null; a negative index is not checked.
			if( m_obj.Length > no ){
				return m_obj[no];
			}else{
				Debug.Log( "dtObjArray.GetObject  Length over!!!!" );
			}
		}else{
			Debug.Log( "dtObjArray.GetObject  m_obj Null!!!!" );
		}
		return null;
	}




}
