/*
 * Forwards text, text visibility and canvas parenting to a text object, and shows or hides its own
 * GameObject.
 */
using UnityEngine;

public class LanrarelTempBtn : MonoBehaviour {

    public TortezaTextBase m_text;
    
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetCanvas( GameObject canvas ) {

        // The canvas argument is not passed on; the text object only receives true.
        m_text.SetCanvasParentFalse(true);
    }

    public void SetText( string text ) {
        m_text.SetText(text);
    }

    public void SetTextEnable(bool flag) {
        m_text.SetEnable(flag);
    }

    public void SetActive( bool flag ) {
        gameObject.SetActive(flag);
    }
}
