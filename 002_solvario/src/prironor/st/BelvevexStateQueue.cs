/*
 * Keeps a stack of states whose front element is the current one, plus an abstract transition base
 * class. Push ends the current state and starts the new one at the front. Pop ends and removes the
 * current state and restarts the one below it. BelvevexStateTransition stores its endpoints and
 * resets IsEnd when started, leaving subclasses to set it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace prironor.st {
	[Serializable]
	public class BelvevexStateQueue : ImtStateQueue {
		public BelvevexStateQueue() : base() {
			StateList = new List<ImtState>();
		}
		
		public ImtState CurrentState { get; protected set; }
		protected List<ImtState> StateList { get; set; }
		
		public void Run() {
			if( CurrentState != null ) {
				CurrentState.Run();
			}
		}
		
		public void Append( ImtState state ) {
			// Adds at the back without starting it; it becomes current only by reaching the front
			// through Pop.
			StateList.Add( state );
		}
		
		public void Push( ImtState state ) {
			if( state == null ) {
				return;
			}
			if( CurrentState != null ) {
				CurrentState.End();
			}
			StateList.Insert( 0, state );
			CurrentState = state;
			CurrentState.Start();
		}
		
		public void Pop() {
			if( CurrentState != null ) {
				CurrentState.End();
				StateList.Remove( CurrentState );
				// Popping the last state leaves no current state.
				if( StateList.Count > 0 ) {
					CurrentState = StateList[ 0 ];
					CurrentState.Start();
				} else {
					CurrentState = null;
				}
			}
		}
	}

	public abstract class BelvevexStateTransition : ImtStateTransition {
		protected BelvevexStateTransition() : base() {
		}

		public ImtState StatePrev { get; set; }
		public ImtState StateNext { get; set; }
		public bool IsEnd { get; set; }

		public virtual void Start(){
			// default to not end...
			IsEnd = false;
		}

		public virtual void Run(){
		}
	}
}
