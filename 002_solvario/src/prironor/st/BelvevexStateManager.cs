/*
 * Runs one current ImtState per frame and switches states either directly or through an
 * ImtStateTransition that runs between them. States and transitions are registered by enum value
 * after Init<T>, or by integer id after Init(int). The two sets live in separate tables, and the
 * matching Init must come before adding. Each Update runs the current state and then the current
 * transition; when that transition reports IsEnd, the manager enters its StateNext and clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace prironor.st {
	public class BelvevexStateManager : MonoBehaviour {
		protected Dictionary<System.Enum, ImtState>		m_dictState;
		protected Dictionary<int, ImtState>				m_dictStateID;
		/// <summary>
		/// Indexed by Convert.ToInt32 of the start and end enum values, so it fits enums whose
		/// values run from 0 to count minus 1. An enum with values 0, 1 and 2 gives a 3 by 3
		/// matrix; any other value throws IndexOutOfRangeException.
		/// </summary>
		protected ImtStateTransition[,]					m_transition;
		/// <summary>
		/// IDTuple overrides only GetHashCode, so key equality uses the default struct field
		/// comparison.
		/// </summary>
		protected Dictionary<IDTuple, ImtStateTransition>	m_dictTransition;
		
		public ImtState CurrentState { get; set; }
		public ImtStateTransition CurrentTransition { get; set; }

		private Array m_enumVals;

		public BelvevexStateManager() : base() {
		
		}

		private void Start() {
		}

		private void Update() {
			Run();
		}

		public void Init<T>() {
			m_enumVals = System.Enum.GetValues (typeof(T));
			m_dictState = new Dictionary<System.Enum, ImtState>();
			m_transition = new ImtStateTransition[m_enumVals.Length, m_enumVals.Length];
		}

		public void Init( int stateCount ) {
			m_dictStateID = new Dictionary<int, ImtState>();
			m_dictTransition = new Dictionary<IDTuple, ImtStateTransition>();
		}
		
		public void AddState( System.Enum en, ImtState state ) {
			// Stamping Type lets SwitchState find the current state's row in the transition
			// matrix; a repeated enum value throws.
			state.Type = en;
			m_dictState.Add( en, state );
		}

		public void AddState( int id, ImtState state ) {
			m_dictStateID.Add( id, state );
		}

		public ImtState GetState(int id) {
			// Throws KeyNotFoundException for an unregistered id.
			return m_dictStateID[ id ];
		}
		
		public void SetTransition( System.Enum startState, System.Enum endState, ImtStateTransition transition ) {
			m_transition[ Convert.ToInt32( startState ), Convert.ToInt32( endState ) ] = transition;
		}

		public void SetTransition( int idPrev, int idNext, ImtStateTransition transition ) {
			IDTuple id = new IDTuple( idPrev, idNext );
			// A repeated id pair throws, whereas the enum overload overwrites the matrix cell.
			m_dictTransition.Add( id, transition );
		}

		public ImtStateTransition GetTransition( int idPrev, int idNext ) {
			IDTuple id = new IDTuple( idPrev, idNext );
			if( m_dictTransition.ContainsKey( id ) ) {
				return m_dictTransition[ id ];
			}
			return null;
		}
		
		protected virtual void Run(){
			if( CurrentState != null ) {
				// The previous state keeps running until its transition ends, because CurrentState
				// changes only in SwitchState.
				CurrentState.Run();
			}
			if( CurrentTransition != null ) {
				CurrentTransition.Run();
				if( CurrentTransition.IsEnd ) {
					// StateNext is an ImtState, so this calls the overload that ends the previous
					// state and starts the next one.
					SwitchState( CurrentTransition.StateNext );
					CurrentTransition = null;
				}
			}
		}
		
		/// <summary>
		/// Looks up a transition from the current type to the target. If one is found it becomes
		/// CurrentTransition, replacing any running one, and the switch completes when it ends.
		/// Otherwise the state changes at once. An unregistered enum value throws
		/// KeyNotFoundException.
		/// </summary>
		protected void SwitchState(System.Enum stateEnum){
			Debug.Log("SwitchStateEnum: " + stateEnum );
			ImtStateTransition t = null;
			if(CurrentState != null){
				Enum cur = CurrentState.Type;
				t = m_transition[ Convert.ToInt32( cur ), Convert.ToInt32( stateEnum ) ];
			}
			
			ImtState nextState = m_dictState[stateEnum];
			if( t != null ) {
				// The endpoints are assigned before Start so the transition can use them from its
				// first step.
				t.StateNext = nextState;
				t.StatePrev = CurrentState;
				CurrentTransition = t;
				t.Start();
				Debug.Log("Begin transition : " + t.StatePrev.Type + " -> " + t.StateNext.Type );
			} else {
				if( nextState != null ) {
					SwitchState( nextState );
				}
			}
		}

		protected void SwitchState( int ID ) {
			ImtStateTransition t = null;
			if(CurrentState != null){
				t = GetTransition( CurrentState.ID, ID );
			}
			
			ImtState nextState = m_dictStateID[ ID ];
			// Requests made while a transition is running are ignored.
			if( CurrentTransition != null ) {
				return;
			}
			if( t != null ) {
				t.StateNext = nextState;
				t.StatePrev = CurrentState;
				CurrentTransition = t;
				t.Start();
			} else {
				if( nextState != null ) {
					SwitchState( nextState );
				}
			}
		}
		
		/// <summary>
		/// Ends the old state before starting the new one; null is allowed on either side.
		/// </summary>
		protected void SwitchState( ImtState state ) {
			if( CurrentState != null ) {
				CurrentState.End();
			}
			CurrentState = state;
			if( CurrentState != null ) {
				CurrentState.Start();
			}
		}
		
		/// <summary>
		/// Assigns without calling End or Start.
		/// </summary>
		protected void SetState(ImtState state) {
			CurrentState = state;
		}
	};

	public struct IDTuple {
		public readonly int Id1;
		public readonly int Id2;

		public IDTuple(int id1, int id2) {
			Id1 = id1;
			Id2 = id2;
		}

		public override int GetHashCode() {
			// Order matters: (1, 2) hashes to (17*23+1)*23+2 = 9018, and (2, 1) hashes to 9040.
			int res = 17;
			res = (res * 23) + Id1.GetHashCode();
			res = (res * 23) + Id2.GetHashCode();
			return res;
		}
	}
}
