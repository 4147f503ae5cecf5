/*
 * Base for touchable UI pieces. Init registers the component with an event system and derives a
 * plane and a local hit rectangle from its RectTransform; the system uses them to ray-test and
 * then calls OnTouchDown, OnTouchHold or OnTouchHover. Those calls move the element between
 * NORMAL, OVER and DOWN. On each Update, Run watches the held UITouch to turn DOWN into a release
 * or click, leaves OVER when another element or nothing is under the pointer, and recomputes the
 * plane and box after the world transform changes. Transitions notify matching input delegates,
 * either at once or after their delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 
// Has a touch input delegate
// Generic UI object
// Mount a Interactable UI component on a UI object
// 


namespace prironor.ui {
	
	public class BelvevexUIInteractable : MonoBehaviour,ImtUIInteractable {
		[SerializeField]
		protected bool							m_drawHitBox	= true;
		[SerializeField]
		protected bool							m_enabled		= true;
		
		[SerializeField]
		protected BelvevexUIEventSystem				m_eventSystem;
		
		/// <summary>
		/// When set, a hold that slides onto the element from outside presses it; otherwise only a
		/// fresh touch-down can press it.
		/// </summary>
		[SerializeField]
		protected bool							m_canDownFromOutside	= false;
		
		
		protected bool							m_initialized	= false;
		
		protected RectTransform					m_rectTransform;
		protected Rect							m_hitBox;
		protected Transform						m_transform;
		protected Plane							m_plane;
		
		protected eUIInteractableState			m_state = eUIInteractableState.NORMAL;
		protected UITouch						m_touch;
		protected Vector3[]						m_vecCorners	= new Vector3[4];
		
		/// <summary>
		/// Local point where the press started; the draggable subclass uses it as the grab offset.
		/// </summary>
		protected Vector3						m_vecInputStartPos;
		/// <summary>
		/// Latest local point of the pointer; on release it is tested against the hit box to choose
		/// between a click and a plain reset.
		/// </summary>
		protected Vector3						m_vecInputPos;
		

		protected List<BelvevexUIInputDelegate>		m_inputDelegates =  new List<BelvevexUIInputDelegate>();
		
		/// <summary>
		/// Last seen world position, lossy scale and rotation, compared on each Run to detect
		/// changes.
		/// </summary>
		protected Vector3						m_currentPosition;
		protected Vector3						m_currentScale;
		protected Vector3						m_currentRotation;
		
		//------------------------------------------------------------------------------
		//- Interface
		public Rect Hitbox {
			get { return m_hitBox; }
		}


		public Transform Transform {
			get { return m_transform; }
		}
		
		public Plane Plane {
			get { return m_plane; }
		}

		public bool Active {
			get { return gameObject.activeInHierarchy; }
		}

		public bool Enabled {
			get { return m_enabled; }
			set { m_enabled = value; }
		}
		//------------------------------------------------------------------------------
		//- MonoBehaviour Methods

		public void Awake() {
			Init();
		}
		
		public void Update() {
			Run();
		}
		
		/// <summary>
		/// Fetches the RectTransform again so the box can be drawn even when Init has not run.
		/// </summary>
		public void OnDrawGizmos() {
			
			m_rectTransform			= GetComponent<RectTransform>();
			if( m_drawHitBox ) {
				BelvevexGizmos.DefaultColor	= Color.green;
				BelvevexGizmos.DrawRectTransform(m_rectTransform);
			}
		}
		
		//------------------------------------------------------------------------------
		//- Public Methods
		
		public virtual void Init() {
			if( m_initialized )	return;
			
			m_rectTransform	= GetComponent<RectTransform>();
			if( m_rectTransform == null ) {
				m_rectTransform			= gameObject.AddComponent<RectTransform>();
			}
			
			m_transform		= transform;
			
			// Falls back to the shared instance, which may create a new event system.
			if( m_eventSystem == null ) {
				m_eventSystem	= BelvevexUIEventSystem.Instance;
			}
			
			m_eventSystem.AddElement(this);
			
			CalcPlane();
			CalcHitBox();
			
			m_initialized	= true;
		}
		
		public virtual void Run() {
			if( m_state == eUIInteractableState.DOWN ) {
				if( m_touch != null ) {
					// Both Ended and None count as released, so a touch the system has already
					// advanced past Ended still releases the element.
					if( m_touch.phase == eTouchPhase.Ended || m_touch.phase == eTouchPhase.None ) {
						OnRelease(m_touch);
					} else {
						OnUpdate(m_touch);
					}
				} else {
					// With no touch stored, a DOWN element releases at once, using the last stored
					// input position.
					OnRelease(null);
				}
			} else if( m_state == eUIInteractableState.OVER ) {
				// Check if it's the top element
				BelvevexUIEventSystem.UIHit hit		= m_eventSystem.RayTest(m_touch.position);
				if( hit.element != null ) {
					if( hit.element == (ImtUIInteractable)this ) {
						// okay
					} else {
						OnOverOut(m_touch);
					}
				} else {
					OnOverOut(m_touch);
				}
			}
			
			bool updated					= false;
			// Comparing world values means that moving a parent also triggers a recalculation.
			if( m_transform.position != m_currentPosition ) {
				m_currentPosition			= m_transform.position;
				updated						= true;
				
			}
			
			if( m_transform.lossyScale != m_currentScale ) {
				m_currentScale				= m_transform.lossyScale;
				updated						= true;
			}
			
			if(  m_transform.eulerAngles != m_currentRotation ) {
				m_currentRotation			= m_transform.eulerAngles;
				updated						= true;
			}
			
			// Update hitbox and plane
			if( updated ) {
				CalcPlane();
				CalcHitBox();
			}
		}
		
		
		//------------------------------------------------------------------------------
		#region ImtUIInteractable
		// Generic touch callback
		public virtual void OnTouchDown(UITouch touch, Vector3 vecPosRel) {
			if( !m_enabled ) {
				return;
			}

			// A touch-down on an element already in DOWN is ignored, so a second finger cannot
			// take over a held element.
			if( m_state == eUIInteractableState.NORMAL || m_state == eUIInteractableState.OVER ) {
				m_vecInputPos		= vecPosRel;
				m_vecInputStartPos	= vecPosRel;
				OnDown(touch);
			}
		}
		
		
		public virtual void OnTouchHold(UITouch touch, Vector3 vecPosRel) {
			if( !m_enabled ) {
				return;
			}

			if( m_state == eUIInteractableState.NORMAL ) {
				if( m_canDownFromOutside ) {
					m_vecInputPos		= vecPosRel;
					m_vecInputStartPos	= vecPosRel;
					OnDown(touch);
				}
			} else if( m_state == eUIInteractableState.DOWN ) {
				// Updates only while this element is the nearest hit, since the system sends hold
				// calls only to that element.
				m_vecInputPos			= vecPosRel;
			}
		}
		
		public virtual void OnTouchHover(UITouch touch, Vector3 vecPosRel) {
			if( !m_enabled ) {
				return;
			}

			if( m_state == eUIInteractableState.NORMAL ) {
				m_vecInputPos		= vecPosRel;
				OnOver(touch);
			}
		}

		/// <summary>
		/// Expects a point in this element's local space, the same space as the RectTransform rect.
		/// </summary>
		public bool HitTest(Vector2 vecRelPos) {
			return m_hitBox.Contains(vecRelPos);
		}

		public void CalcHitBox() {
			if( m_rectTransform != null ) {
				m_hitBox				= m_rectTransform.rect;
			} 
		}

		public void CalcPlane() {
			m_rectTransform.GetWorldCorners(m_vecCorners);
			// Built from three world corners, so the plane follows the rectangle's position,
			// rotation and scale.
			m_plane					= new Plane(m_vecCorners[0],m_vecCorners[1],m_vecCorners[2]);
		}

		#endregion ImtUIInteractable
		
		//------------------------------------------------------------------------------
		//- Input delegates API
		
		public void AddInputDelegate(BelvevexUIInputDelegate del) {
			m_inputDelegates.Add(del);
		}

		// add a generic input delegate
		public BelvevexUIInputDelegate AddInputDelegate(eEventType eventType, System.Action callback) {
			BelvevexUIInputDelegate del			= new BelvevexUIInputDelegate(eventType, callback);
			AddInputDelegate(del);
			
			return del;
		}

		// add a generic input delegate with arbitrary args
		public BelvevexUIInputDelegate AddInputDelegate<T>(eEventType eventType, System.Action<T> callback, T args) {
			// Delegates added this way always have a zero delay, so they fire at once.
			BelvevexUIInputDelegate<T> del		= new BelvevexUIInputDelegate<T>(eventType, callback, args, 0f);
			AddInputDelegate(del);
			
			return del;
		}
		
		// remove an input delegate
		public void RemoveInputDelegate(BelvevexUIInputDelegate del) {
			m_inputDelegates.Remove(del);
		}
		
		//------------------------------------------------------------------------------
		//- Protected Methods
		protected virtual void OnDown(UITouch touch) {
			m_touch							= touch;
			m_state							= eUIInteractableState.DOWN;
			
			CallDelegates(eEventType.PRESS);
		}
		
		/// <summary>
		/// Releasing inside the hit box goes through OnClick, which resets the state and fires
		/// CLICK before RELEASE; outside the box the element only resets to NORMAL.
		/// </summary>
		protected virtual void OnRelease(UITouch touch) {
			if( HitTest(m_vecInputPos) ) {
				OnClick();
			} else {
				m_state						= eUIInteractableState.NORMAL;
			}
			
			m_touch							= null;
			CallDelegates(eEventType.RELEASE);
		}
		
		protected virtual void OnOver(UITouch touch) {
			m_touch							= touch;
			m_state							= eUIInteractableState.OVER;
			
			CallDelegates(eEventType.OVER);
		}
		
		protected virtual void OnOverOut(UITouch touch) {
			m_touch							= null;
			m_state							= eUIInteractableState.NORMAL;
			
			CallDelegates(eEventType.OVEROUT);
		}
		
		protected virtual void OnCancel(UITouch touch) {
			m_touch							= null;
			m_state							= eUIInteractableState.NORMAL;
		}

		protected virtual void OnUpdate(UITouch touch) {
			
		}
		
		protected virtual void OnClick() {
			m_touch							= null;
			m_state							= eUIInteractableState.NORMAL;
			
			CallDelegates(eEventType.CLICK);
		}
		
		//------------------------------------------------------------------------------
		//- Utility
		protected void CallDelegates(eEventType eventType) {
			for(int i=0;i<m_inputDelegates.Count;i++) {
				if( m_inputDelegates[i].EventType == eventType ) {
					// Each matching delegate receives its own event record naming this GameObject.
					SmtUIInputEvent args		= new SmtUIInputEvent(eventType,gameObject);
					if( m_inputDelegates[i].Delay <= 0 ) {
						m_inputDelegates[i].Call(args);
					} else {
						// Delayed calls run as coroutines on this component, so they stop if its
						// GameObject is deactivated or the component is destroyed first.
						StartCoroutine(DelayedCall(m_inputDelegates[i],args));
					}
				}
			}
		}
		
		protected IEnumerator DelayedCall(BelvevexUIInputDelegate inputDelegate, SmtUIInputEvent inputEvent) {
			
			float timeElapsed	= 0;
			// Counts scaled frame time. For example, a 0.1 s delay at 0.03 s frames fires on the
			// fourth frame after the call, and a time scale of 0 holds the call back indefinitely.
			while( timeElapsed < inputDelegate.Delay ) {
				timeElapsed		+= Time.deltaTime;
				yield return null;
			}
			
			inputDelegate.Call(inputEvent);
		}
	}
}
