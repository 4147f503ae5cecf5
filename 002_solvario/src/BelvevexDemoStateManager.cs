/*
 * Steps m_stateCount through the eState values on each press of the 1 key, wrapping from END (2)
 * back to START (0).
 */
using UnityEngine;
using prironor.st;

public class BelvevexDemoStateManager : MonoBehaviour {

	public enum eState {
		START,
		WAIT,
		END,
		NUM
	}
	
	int m_stateCount;
	
	// Update is called once per frame
	void Update () {
		if( Input.GetKeyDown( KeyCode.Alpha1 ) ) {
			m_stateCount = ( m_stateCount + 1 ) % (int)eState.NUM;
		}
	}
}
