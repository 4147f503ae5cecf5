/*
 * Holds a list of states, one current state and an optional queued next state, plus string flags
 * and one-shot triggers for transition conditions to query. Run executes the current state and
 * then switches to any state queued by SetNextState, so a queued switch takes effect after the
 * current Run in the same call. GetNextState returns, by id lookup, the target of the first
 * current-state transition whose conditions pass; it does not switch.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace prironor.state {
	[Serializable]
	public class BelvevexStateMachine : ImtStateMachine {
		#region member fields
		[SerializeField]
		protected List<ImtState>							m_listState = new List<ImtState>();

		protected ImtState									m_stateCurrent;
		protected ImtState									m_stateNext;

		protected Dictionary<string, bool>					m_flagDict = new Dictionary<string, bool>();
		protected Dictionary<string, bool>					m_triggerDict = new Dictionary<string, bool>();
		#endregion

		public BelvevexStateMachine() : base() {
		}

		public void Init() {
		}

		public virtual void Run() {
			if( m_stateCurrent != null ) {
				m_stateCurrent.Run();
			}
			if( m_stateNext != null ) {
				SwitchState( m_stateNext );
			}
		}

		public virtual void SwitchState( ImtState state ) {
			if( m_stateCurrent != null ) {
				m_stateCurrent.End();
			}
			m_stateCurrent = state;
			// Start is called without a null check, so SwitchState(int) with an unknown id throws
			// NullReferenceException.
			m_stateCurrent.Start();
			// Clearing the queue means a direct switch also cancels a pending one.
			m_stateNext = null;
		}

		public virtual void SwitchState(int id ) {
			SwitchState( GetState( id ) );
		}

		public virtual void SwitchStateIdx( int idx ) {
			// Indexes by position in the list, not by id; an out-of-range index throws.
			SwitchState( m_listState[ idx ] );
		}

		public virtual ImtState GetNextState() {
			if( m_stateCurrent != null ) {
				for( int i = 0; i < m_stateCurrent.Transitions.Count; i++ ) {
					if( m_stateCurrent.Transitions[i].CheckConditions( m_stateCurrent, this ) ) {
						int targetID = m_stateCurrent.Transitions[i].TargetStateId;
						ImtState targetState = GetState( targetID );
						return targetState;
					}
				}
			}
			return null;
		}

		public virtual bool CheckFlag( string flag ) {
			// Only presence counts; a flag stays set after being checked.
			if( m_flagDict.ContainsKey( flag ) ) {
				return true;
			}
			return false;
		}

		public virtual bool CheckTrigger( string trigger ) {
			if( m_triggerDict.ContainsKey( trigger ) ) {
				// consume trigger on triggered check
				m_triggerDict.Remove( trigger );
				return true;
			}
			return false;
		}

		public virtual void SetFlag( string flag ) {
			// Setting an existing flag or trigger has no effect.
			if( !m_flagDict.ContainsKey( flag ) ) {
				m_flagDict.Add( flag, true );
			}
		}

		public virtual void SetTrigger( string name ) {
			if( !m_triggerDict.ContainsKey( name ) ) {
				m_triggerDict.Add( name, true );
			}
		}

		public virtual void AddState(BelvevexState state) {
			m_listState.Add( state );
		}

		public virtual void SetNextState( ImtState state ) {
			// Throws InvalidCastException if the state is not a BelvevexState.
			m_stateNext = (BelvevexState)state;
		}

		public ImtState GetState( int id ) {
			for( int i = 0; i < m_listState.Count; i++ ) {
				// Linear scan; with repeated ids the earliest added state wins.
				if( m_listState[i].Id == id ) {
					return m_listState[i];
				}
			}
			return null;
		}
	}
}
