/*
 * Builds labelled buttons from m_pfbButton under m_buttonRoot and raises ButtonClickEvent with the
 * id of the button that was clicked. ClearButtons destroys every button that AddButton created, so
 * callers rebuild the panel by clearing it and adding again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace solvario.gui {
	public class CsyGUIButtonPanel : MonoBehaviour {

		[SerializeField] protected GameObject m_pfbButton;

		[SerializeField] protected RectTransform m_buttonRoot;

		public event System.Action<int> ButtonClickEvent;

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
			GameObject go = Instantiate( m_pfbButton, Vector3.zero, Quaternion.identity ) as GameObject;

			go.transform.SetParent ( m_buttonRoot.transform );

			Button b = go.GetComponent<Button>();
			b.GetComponentInChildren<Text>().text = label;
			// The lambda captures this call's id, so each button reports its own id.
			b.onClick.AddListener( ()=>OnButtonClick ( id ) );

			m_buttonList.Add ( b );
		}

		public void OnButtonClick ( int id ){
			ButtonClickEvent ( id );
		}
	}
}
