/*
 * Serializable base state carrying an id, a name and a list of outgoing transitions for a state
 * machine to evaluate. Start records the start time, resets the elapsed time and marks the state
 * started. Run, End, OnStart and OnEnd are empty hooks, and IsEnd returns false unless overridden.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace prironor.state {
	[Serializable]
	public class BelvevexState : ImtState {
		#region member fields
		[SerializeField]	protected int			m_id;
		[SerializeField]	protected string		m_name;

		protected float m_timeStarted;
		protected float m_timeElapsed;
		protected bool m_started;

		[SerializeField]
		protected List<BelvevexStateTransition> m_stateTransitions = new List<BelvevexStateTransition>();
		#endregion

		public BelvevexState() {
		}

		public int Id { get { return m_id; } set { m_id = value; } }
		public string Name { get { return m_name; } }
		/// <summary>
		/// Returns the list itself, so adding to it changes this state's transitions.
		/// </summary>
		public List<BelvevexStateTransition> Transitions { get { return m_stateTransitions; } }
		public float TimeElapsed { get { return m_timeElapsed; } }
		public bool IsStarted { get { return m_started; } }

		#region BelvevexState
		public virtual void Start() {
			m_timeStarted = Time.time;
			m_timeElapsed = 0;
			m_started = true;
		}

		public virtual void Run() {
		}

		public virtual void End() {
		}

		public virtual bool IsEnd() {
			return false;
		}
		#endregion

		protected virtual void OnEnd() {
		}

		protected virtual void OnStart() {
		}
	}
}
