using System;
using System.Collections.Generic;
using UnityEngine;

namespace prironor.ui {
	/// <summary>
	/// Switches a group of UI elements between numbered layouts; each state is a list of
	/// transitions played when it is entered (e.g. the colour buttons' positions per GUI pattern).
	/// </summary>
	public class BelvevexUIStateController : MonoBehaviour {
		[Serializable]
		public class UIState {
			[SerializeField]
			public List<BelvevexUITransition>	m_transitions	= new List<BelvevexUITransition>();
		}

		[SerializeField]
		protected List<UIState>		m_states		= new List<UIState>();

		protected int				m_stateCurrent	= -1;

		public void Update() {
			if( m_stateCurrent < 0 ) {
				return;
			}

			List<BelvevexUITransition> transitions	= m_states[m_stateCurrent].m_transitions;
			for(int i=0;i<transitions.Count;i++) {
				transitions[i].Update(Time.deltaTime);
			}
		}

		/// <summary>
		/// Ends the running state's transitions and starts the new state's; an index with no state
		/// is logged and ignored.
		/// </summary>
		public void SwitchState(int idx) {
			if( idx < 0 || idx >= m_states.Count ) {
				Debug.LogWarning("No UI state " + idx + " : " + name);
				return;
			}

			if( m_stateCurrent >= 0 ) {
				List<BelvevexUITransition> prev	= m_states[m_stateCurrent].m_transitions;
				for(int i=0;i<prev.Count;i++) {
					prev[i].End();
				}
			}

			m_stateCurrent	= idx;
			List<BelvevexUITransition> next	= m_states[m_stateCurrent].m_transitions;
			for(int i=0;i<next.Count;i++) {
				next[i].Start(null);
			}
		}
	}
}
