using System;
using UnityEngine;

namespace prironor.ae
{
	/// <summary>
	/// Ae state entry.
	/// </summary>
	[Serializable]
	public class BelvevexAEStateEntry {
		/// <summary>
		/// ae.
		/// </summary>
		[SerializeField]
		protected BelvevexAEController m_aeController;

		/// <summary>
		/// 最初に非表示にするかどうか.
		/// </summary>
		[SerializeField]
		protected bool m_hideOnStart = false;

		/// <summary>
		/// true if play onf strat.
		/// </summary>
		[SerializeField]
		protected bool m_playOnStart = true;

		/// <summary>
		/// true if stop on end.
		/// </summary>
		[SerializeField]
		protected bool m_stopOnEnd = true;

		/// <summary>
		/// true if hide on end.
		/// </summary>
		[SerializeField]
		protected bool m_hideOnEnd = true;

		/// <summary>
		/// true if reverse play.
		/// </summary>
		[SerializeField]
		protected bool m_reversePlay = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="mt.ae.BelvevexAEStateEntry"/> class.
		/// </summary>
		public BelvevexAEStateEntry() {
			// These repeat the field defaults so that entries created in code match serialized
			// ones.
			m_playOnStart = true;
			m_stopOnEnd = true;
			m_hideOnEnd = true;
			m_hideOnStart = false;
		}
		#region public.

		/// <summary>
		/// If set to <c>true</c> play on start.
		/// </summary>
		/// <value><c>true</c> if play on start; otherwise, <c>false</c>.</value>
		public bool PlayOnStart {
			get {
				return m_playOnStart;
			}
			set {
				m_playOnStart = value;
			}
		}

		/// <summary>
		/// If set to <c>true</c> stop on end.
		/// </summary>
		/// <value><c>true</c> if stop on end; otherwise, <c>false</c>.</value>
		public bool StopOnEnd {
			get {
				return m_stopOnEnd;
			}
			set {
				m_stopOnEnd = value;
			}
		}

		/// <summary>
		/// If set to <c>true</c> hide on end.
		/// </summary>
		/// <value><c>true</c> if hide on end; otherwise, <c>false</c>.</value>
		public bool HideOnEnd {
			get {
				return m_hideOnEnd;
			}
			set {
				m_hideOnEnd = value;
			}
		}

		/// <summary>
		/// If set to <c>true</c> hide on start.
		/// </summary>
		/// <value><c>true</c> if hide on start; otherwise, <c>false</c>.</value>
		public bool HideOnStart {
			get {
				return m_hideOnStart;
			}
			set {
				m_hideOnStart = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="mt.ae.BelvevexAEStateEntry"/> reverse play.
		/// </summary>
		/// <value><c>true</c> if reverse play; otherwise, <c>false</c>.</value>
		public bool ReversePlay {
			get {
				return m_reversePlay;
			}
			set {
				m_reversePlay = value;
			}
		}

		/// <summary>
		/// Gets or sets the ae controller.
		/// </summary>
		/// <value>The ae controller.</value>
		public BelvevexAEController AEController {
			get {
				return m_aeController;
			}
			set {
				m_aeController = value;
			}
		}

		/// <summary>
		/// Init this instance.
		/// </summary>
		public void Init() {
			// A controller is required here. Its Init does nothing after the first call.
			m_aeController.Init ();
		}

		/// <summary>
		/// Raises the start event.
		/// </summary>
		public void OnStart() {
			// 開始時に再生するかどうか.
			if (PlayOnStart) {
				// ReversePlay starts from the controller's last frame.
				if (ReversePlay) {
					m_aeController.ReversePlay ();
				} else {
					m_aeController.Play ();
				}
			} else {
				// 再生しないときは表示にするしかない.
				m_aeController.SetVisible (true);
				// SetFrame invalidates the cache, so the whole first pose is applied.
				m_aeController.SetFrame (0);
			}

			// This runs after Play. Deactivating the object stops its Update, so the controller
			// stays at its start pose while still reporting IsPlaying.
			if (HideOnStart) {
				m_aeController.SetVisible (false);
			}
		}

		/// <summary>
		/// Raises the end event.
		/// </summary>
		public void OnEnd() {
			// 終了時に止めるかどうか.
			if (StopOnEnd) {
				// With StopOnEnd false, the controller keeps its playing flag. If it is hidden as
				// well, its Update no longer runs.
				m_aeController.Stop ();
			}
			// 終了時に非表示にするかどうか.
			if (HideOnEnd) {
				m_aeController.SetVisible (false);
			}
		}
		#endregion // public.
		
	} // class BelvevexAEStateEntry.
} // namespace mt.ae.
