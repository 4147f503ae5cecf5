using UnityEngine;

namespace prironor.ui {
	/// <summary>
	/// Button that flips between ON and OFF on each click, before its click delegates run, so they
	/// read the new state. Each state can show its own object.
	/// </summary>
	public class BelvevexUIToggleButton : BelvevexUIButtonAdvanced {
		[SerializeField]
		protected eUIToggleState		m_toggleState;
		/// <summary>
		/// Indexed by eUIToggleState; only the current state's object is active.
		/// </summary>
		[SerializeField]
		protected GameObject[]			m_toggleObjects;

		public eUIToggleState ToggleState {
			get { return m_toggleState; }
		}

		public void SetToggleState(eUIToggleState state) {
			m_toggleState	= state;
			if( m_toggleObjects == null ) {
				return;
			}
			for(int i=0;i<m_toggleObjects.Length;i++) {
				if( m_toggleObjects[i] != null ) {
					m_toggleObjects[i].SetActive(i == (int)state);
				}
			}
		}

		protected override void OnClick() {
			if( m_toggleState == eUIToggleState.ON ) {
				SetToggleState(eUIToggleState.OFF);
			} else {
				SetToggleState(eUIToggleState.ON);
			}
			base.OnClick();
		}
	}
}
