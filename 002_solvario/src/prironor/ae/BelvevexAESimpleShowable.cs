using UnityEngine;

namespace prironor.ae
{
	/// <summary>
	/// Ae simple showable.
	/// </summary>
	public class BelvevexAESimpleShowable : MonoBehaviour
	{
        /// <summary>
        /// Show method.
        /// </summary>
		public void Show() {
		}

        /// <summary>
        /// Hide method.
        /// </summary>
		public void Hide() {
		}

        /// <summary>
        /// Start this instance.
        /// </summary>
		void Start () {
			
		}

        /// <summary>
        /// Update this instance.
        /// </summary>
		void Update () {
			
		}
	} // class BelvevexAESimpleShowable.
} // namespace mt.ae.
