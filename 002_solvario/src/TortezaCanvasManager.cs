using UnityEngine;

public class TortezaCanvasManager : MonoBehaviour {
	public GameObject	m_obj;
	Transform			m_obj_trans;
	
	int		m_child_num;
	float	m_timer;
	
	// Use this for initialization
	void Start () {
		m_obj_trans = m_obj.GetComponent<Transform>();
		
		m_child_num = m_obj_trans.childCount;
		m_timer = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		// A change in child count triggers an immediate re-sort.
		if( m_child_num != m_obj_trans.childCount ) {
			m_child_num = m_obj_trans.childCount;
			Sort();
		}
		
		m_timer += Time.deltaTime;
		// Also re-sorts every 5 seconds to catch z changes that keep the count the same.
		if( m_timer >= 5.0f) {
			Sort();
		}
	}
	
	void Sort() {
		// For each index, the child with the smallest z among the remaining ones is moved there.
		// Example: z values 3,1,2 end up ordered as 1,2,3.
		for( int i = 0; i < m_child_num - 1; i++ ) {
			Transform base_child = m_obj_trans.GetChild( i );
			float f = base_child.position.z;
			int j = i;
			for( int k = i + 1; k < m_child_num; k++ ) {
				Transform child = m_obj_trans.GetChild( k );
				if( f > child.position.z ) {
					j = k;
					f = child.position.z;
				}
			}
			m_obj_trans.GetChild( j ).SetSiblingIndex(i);
		}
		
		// Resetting here also restarts the periodic timer after a count-triggered sort.
		m_timer = 0.0f;
	}
}
