using System;
using UnityEngine;
using prironor.ae;

namespace prironor.ui {
	/// <summary>
	/// One timed change of a UI element. COLOR, SCALE and POSITION move the element's property from
	/// its value at Start to the target value over m_duration, eased by m_function. SPRITE sets a
	/// sprite index, ANIMATION plays an Animation clip for m_duration, AE_ANIMATION plays an AE and
	/// lasts until it stops.
	/// </summary>
	[Serializable]
	public class BelvevexUITransition {
		[SerializeField]
		protected eUITransitionType		m_type;
		[SerializeField]
		protected eUITransitionFunction	m_function;
		[SerializeField]
		protected float					m_duration;
		/// <summary>
		/// Object driven when Start is given no element; SPRITE, ANIMATION and AE_ANIMATION take
		/// their component from it (or else from the element's object).
		/// </summary>
		[SerializeField]
		protected GameObject			m_target;
		[SerializeField]
		protected Color					m_colorTo		= Color.white;
		/// <summary>
		/// Target scale for SCALE, target local position for POSITION.
		/// </summary>
		[SerializeField]
		protected Vector3				m_vecTo			= Vector3.one;
		[SerializeField]
		protected int					m_spriteIndex;
		[SerializeField]
		protected string				m_animationName;

		protected ImtUIElement			m_element;
		protected GameObject			m_object;
		protected BelvevexAEController	m_ae;
		protected Color					m_colorFrom;
		protected Vector3				m_vecFrom;
		protected float					m_timeElapsed;
		protected bool					m_transitioning;

		public bool IsTransitioning {
			get { return m_transitioning; }
		}

		/// <summary>
		/// Starts from the element's current value; a zero duration reaches the target at once.
		/// </summary>
		public void Start(ImtUIElement target) {
			m_element		= target;
			if( m_element == null && m_target != null ) {
				m_element	= m_target.GetComponent<ImtUIElement>();
			}
			m_object		= m_target;
			if( m_object == null && target is Component ) {
				m_object	= ((Component)target).gameObject;
			}

			m_timeElapsed	= 0f;
			m_transitioning	= true;

			switch( m_type ) {
			case eUITransitionType.COLOR:
				if( m_element != null ) {
					m_colorFrom		= m_element.Color;
				}
				break;

			case eUITransitionType.SCALE:
				if( m_element != null ) {
					m_vecFrom		= m_element.Scale;
				}
				break;

			case eUITransitionType.POSITION:
				if( m_element != null ) {
					m_vecFrom		= m_element.Position;
				}
				break;

			case eUITransitionType.SPRITE:
				if( m_object != null ) {
					BelvevexUISpriteAnimator sprite	= m_object.GetComponent<BelvevexUISpriteAnimator>();
					if( sprite != null ) {
						sprite.SetSpriteIndex(m_spriteIndex);
					}
				}
				break;

			case eUITransitionType.ANIMATION:
				if( m_object != null ) {
					Animation anim	= m_object.GetComponent<Animation>();
					if( anim != null ) {
						anim.Play(m_animationName);
					}
				}
				break;

			case eUITransitionType.AE_ANIMATION:
				m_ae	= null;
				if( m_object != null ) {
					m_ae	= m_object.GetComponent<BelvevexAEController>();
				}
				if( m_ae != null ) {
					m_ae.Play();
				}
				break;
			}

			Update(0f);
		}

		public void Update(float dt) {
			if( !m_transitioning ) {
				return;
			}

			m_timeElapsed	+= dt;

			if( m_type == eUITransitionType.AE_ANIMATION ) {
				if( m_ae == null || !m_ae.IsPlaying() ) {
					m_transitioning	= false;
				}
				return;
			}

			float t			= 1f;
			if( m_duration > 0f ) {
				t			= Mathf.Clamp01(m_timeElapsed / m_duration);
			}
			Apply(Ease(t));

			if( t >= 1f ) {
				m_transitioning	= false;
			}
		}

		/// <summary>
		/// Stops a running transition with its property at the target value.
		/// </summary>
		public void End() {
			if( m_transitioning && m_type != eUITransitionType.AE_ANIMATION ) {
				Apply(1f);
			}
			m_transitioning	= false;
		}

		protected void Apply(float f) {
			if( m_element == null ) {
				return;
			}

			switch( m_type ) {
			case eUITransitionType.COLOR:
				m_element.Color		= Color.Lerp(m_colorFrom, m_colorTo, f);
				break;
			case eUITransitionType.SCALE:
				m_element.Scale		= Vector3.Lerp(m_vecFrom, m_vecTo, f);
				break;
			case eUITransitionType.POSITION:
				m_element.Position	= Vector3.Lerp(m_vecFrom, m_vecTo, f);
				break;
			}
		}

		/// <summary>
		/// The INVERSE_ forms are the ease-out mirrors of SQUARE and CUBIC.
		/// </summary>
		protected float Ease(float t) {
			switch( m_function ) {
			case eUITransitionFunction.SQUARE:
				return t * t;
			case eUITransitionFunction.INVERSE_SQUARE:
				return 1f - (1f - t) * (1f - t);
			case eUITransitionFunction.CUBIC:
				return t * t * t;
			case eUITransitionFunction.INVERSE_CUBE:
				return 1f - (1f - t) * (1f - t) * (1f - t);
			default:
				return t;
			}
		}
	}
}
