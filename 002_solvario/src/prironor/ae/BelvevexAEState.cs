using System;
using System.Collections.Generic;
using UnityEngine;

namespace prironor.ae
{
	/// <summary>
	/// Ae state.
	/// </summary>
	[Serializable]
	public class BelvevexAEState : prironor.state.BelvevexState
	{
		/// <summary>
		/// The ae.
		/// </summary>
		[SerializeField]
		protected BelvevexAEController[] m_aeList;

		/// <summary>
		/// The m state ae entry.
		/// </summary>
		[SerializeField]
		protected List<BelvevexAEStateEntry> m_stateAEEntry;

		#region public.
		/// <summary>
		/// Gets the ae list.
		/// </summary>
		/// <value>The ae list.</value>
		public BelvevexAEController[] AEList {
			get {
				return m_aeList;
			}
		}

		/// <summary>
		/// Gets the ae entry list.
		/// </summary>
		/// <value>The ae entry list.</value>
		public List<BelvevexAEStateEntry> StateEntryList {
			get {
				return m_stateAEEntry;
			}
		}

		/// <summary>
		/// Init.
		/// </summary>
		public void Init() {
			if (m_aeList != null) {
				for (int i = 0; i < m_aeList.Length; i++) {
					if (m_aeList [i] != null) {
						m_aeList [i].Init ();
					}
				}
			}
			if (m_stateAEEntry != null) {
				for (int i = 0; i < m_stateAEEntry.Count; i++) {
					m_stateAEEntry [i].Init ();
				}
			}
		}

		/// <summary>
		/// Start this instance.
		/// </summary>
		public override void Start ()
		{
			// The base Start runs before any controller plays.
			base.Start ();

			// Play
			if (m_aeList != null) {
				for (int i = 0; i < m_aeList.Length; i++) {
					if (m_aeList [i] != null) {
						// Controllers in this list always play forward from their start frame.
						m_aeList [i].Play ();
					}
				}
			}
			if (m_stateAEEntry != null) {
				for (int i = 0; i < m_stateAEEntry.Count; i++) {
					m_stateAEEntry [i].OnStart ();
				}
			}
		}

		/// <summary>
		/// Run this instance.
		/// </summary>
		public override void Run() {
		}

		/// <summary>
		/// End this instance.
		/// </summary>
		public override void End()
		{
			base.End ();

			// These controllers are hidden on end whatever their own HideOnEnd setting is.
			if (m_aeList != null) {
				for (int i = 0; i < m_aeList.Length; i++) {
					if (m_aeList [i] != null) {
						m_aeList [i].Stop ();
						m_aeList [i].SetVisible (false);
					}
				}
			}
			if (m_stateAEEntry != null) {
				for (int i = 0; i < m_stateAEEntry.Count; i++) {
					m_stateAEEntry [i].OnEnd ();
				}
			}
		}

		/// <summary>
		/// Determines whether this instance is end.
		/// </summary>
		/// <returns><c>true</c> if this instance is end; otherwise, <c>false</c>.</returns>
		public override bool IsEnd() {

			// With both lists empty or null, the state counts as ended at once. A looping
			// controller keeps this false.
			if (m_aeList != null) {
				for (int i = 0; i < m_aeList.Length; i++) {
					if (m_aeList [i] != null && m_aeList [i].IsPlaying ()) {
						return false;
					}
				}
			}
			if (m_stateAEEntry != null) {
				for (int i = 0; i < m_stateAEEntry.Count; i++) {
					// Unlike the m_aeList entries, each entry's controller must be non-null.
					if (m_stateAEEntry [i].AEController.IsPlaying ()) {
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Sets the pause.
		/// </summary>
		/// <param name="pause">If set to <c>true</c> pause.</param>
		public void SetPause(bool pause) {
			if (m_aeList != null) {
				for (int i = 0; i < m_aeList.Length; i++) {
					if (m_aeList [i] != null) {
						m_aeList [i].Pause (pause);
					}
				}
			}
			if (m_stateAEEntry != null) {
				for (int i = 0; i < m_stateAEEntry.Count; i++) {
					m_stateAEEntry [i].AEController.Pause (pause);
				}
			}
		}

		/// <summary>
		/// Inits the ae entry.
		/// </summary>
		public void InitAEEntry() {
			// When the entry list was not serialized, this must be called before AddAEEntry.
			m_stateAEEntry = new List<BelvevexAEStateEntry> ();
		}

		/// <summary>
		/// Adds the ae entry.
		/// </summary>
		/// <param name="ae">Ae.</param>
		public BelvevexAEStateEntry AddAEEntry(BelvevexAEController ae) {
			// New entries play on start and hide on end, and their controller is initialised right
			// away.
			BelvevexAEStateEntry e = new BelvevexAEStateEntry ();
			e.AEController = ae;
			e.PlayOnStart = true;
			e.HideOnEnd = true;
			e.Init ();
			m_stateAEEntry.Add (e);
			return e;
		}
		#endregion // public.
	} // class BelvevexAEState.
} // namespace mt.ae.
