/*
 * Builds labelled buttons from a prefab under m_buttonRoot and reports each click by raising
 * ButtonClickEvent with that button's id. ClearButtons destroys every button that AddButton made,
 * so the panel is rebuilt by clearing it and adding again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CsyGUIDiffPanel : MonoBehaviour {

    [SerializeField] protected GameObject m_pfbButtonSong;

    [SerializeField] protected RectTransform m_buttonRoot;

	public event System.Action< int > ButtonClickEvent;

    protected List<Button> m_buttonList = new List<Button>();

    public void Init (){
    }

    public void ClearButtons (){
        for ( int i = 0; i < m_buttonList.Count; i++ ){
            Destroy( m_buttonList[i].gameObject );
        }
        m_buttonList.Clear();
    }

    public void AddButton ( int id, string label )
    {
		GameObject go = Instantiate( m_pfbButtonSong, Vector3.zero, Quaternion.identity ) as GameObject;

		go.transform.SetParent ( m_buttonRoot.transform );

		Button b = go.GetComponent<Button>();
		b.GetComponentInChildren<Text>().text = label;
		// The lambda captures this call's id, so each button reports the id it was built with.
		b.onClick.AddListener( ()=>OnButtonClick ( id ) );

        m_buttonList.Add ( b );
    }

    public void OnButtonClick ( int id ){
		ButtonClickEvent ( id );
    }
}
