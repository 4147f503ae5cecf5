using System;
using System.Collections.Generic;
using UnityEngine;

namespace prironor.ui {
	/// <summary>
	/// The transitions a button plays while it is in one state (e.g. tint on OVER, shrink on
	/// DOWN).
	/// </summary>
	[Serializable]
	public class BelvevexUIButtonState {
		[SerializeField]
		protected eUIButtonState					m_state;
		[SerializeField]
		protected List<BelvevexUITransition>		m_transitions	= new List<BelvevexUITransition>();

		public eUIButtonState State {
			get { return m_state; }
		}

		public bool IsTransitioning {
			get {
				for(int i=0;i<m_transitions.Count;i++) {
					if( m_transitions[i].IsTransitioning ) {
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Each transition drives its own target object.
		/// </summary>
		public void Start() {
			for(int i=0;i<m_transitions.Count;i++) {
				m_transitions[i].Start(null);
			}
		}

		public void Update(float dt) {
			for(int i=0;i<m_transitions.Count;i++) {
				m_transitions[i].Update(dt);
			}
		}

		public void End() {
			for(int i=0;i<m_transitions.Count;i++) {
				m_transitions[i].End();
			}
		}
	}
}
