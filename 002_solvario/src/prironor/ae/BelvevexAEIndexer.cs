using System;
using System.Collections.Generic;
using UnityEngine;

namespace prironor.ae
{
	/// <summary>
	/// Ae controller indexer.
	/// </summary>
	public class BelvevexAEIndexer : MonoBehaviour
	{
		#region Field.

		/// <summary>
		/// ae controller.
		/// </summary>
		[SerializeField]
		protected List<BelvevexAEController> m_aeController;

		/// <summary>
		/// current index.
		/// </summary>
		protected int m_currentIdx;

		#endregion // Field

		#region public.

		/// <summary>
		/// プロパティ.
		/// </summary>
		public List<BelvevexAEController> Controller {
			get {
				return m_aeController;
			}
		}

		/// <summary>
		/// indexを指定して再生する.
		/// </summary>
		/// <param name="idx">Index.</param>
		public void Play(int idx) {
			// The chosen controller restarts from its start frame. Other controllers in the list
			// keep their state.
			m_aeController [idx].Play ();
		}

		/// <summary>
		/// indexを指定して停止する.
		/// </summary>
		/// <param name="idx">Index.</param>
		public void Stop(int idx) {
			m_aeController [idx].Stop ();
		}


		/// <summary>
		/// インデックスを設定して、再生する.
		/// </summary>
		/// <param name="idx">Index.</param>
		public void SetIdx(int idx) {
			// The index is stored before playing. The previously selected controller is not
			// stopped.
			m_currentIdx = idx;
			Play (idx);
		}
		/// <summary>
		/// インデックスとフレームを指定する.
		/// </summary>
		/// <param name="idx">Index.</param>
		public void SetFrame(int idx, int frame) {
			m_aeController [idx].SetFrame (frame);
		}
		#endregion // public.
	} // class BelvevexAEIndexer.
} // namespace mt.ae.
