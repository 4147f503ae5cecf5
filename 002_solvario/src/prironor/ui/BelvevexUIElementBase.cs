/*
 * Base component for UI pieces that take no input. Init, which Awake runs, caches the transform
 * once, and the ImtUIElement color, scale and position properties work through it, with scale and
 * position reading and writing that transform's local values.
 */
using UnityEngine;

namespace prironor.ui {
	public class BelvevexUIElementBase : MonoBehaviour,ImtUIElement {

		[SerializeField]
		protected Color 				m_color 		= Color.white;

		protected Transform				m_transform;

		protected bool					m_initialized	= false;

		protected Color					m_currentColor;
		
		//------------------------------------------------------------------------------
		#region ImtUIElement Interface
		public virtual Color Color {
			get { return m_color; }
			set { SetColor(value); }
		}

		public virtual Vector3 Scale {
			get { return m_transform.localScale; }
			set { m_transform.localScale = value; }
		}

		public virtual Vector3 Position {
			get { return m_transform.localPosition; }
			set { m_transform.localPosition = value; }
		}
		#endregion ImtUIElement Interface
		
		//------------------------------------------------------------------------------
		public void Awake() {
			Init();
		}

		public void OnDestroy() {
			Term();
		}

		//------------------------------------------------------------------------------
		public virtual void Init() {
			// Repeat calls return early, so calling Init more than once does nothing extra.
			if( m_initialized )	return;

			// Scale and Position read m_transform, so they need Init to have run first.
			if( m_transform == null ) {
				m_transform		= gameObject.transform;
			}

			m_initialized		= true;
		}

		public virtual void Term() {

		}

		/// <summary>
		/// Stores the color as both the configured color and the current color.
		/// </summary>
		public virtual void SetColor(Color color) {
			m_color				= color;
			m_currentColor		= color;
		}
	}
}
