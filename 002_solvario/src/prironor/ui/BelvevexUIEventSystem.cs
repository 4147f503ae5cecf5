/*
 * Dispatches input to the registered UI elements. Each frame Run reads touches on Android and iOS
 * players, or the left mouse button on other platforms. It writes them into a fixed pool of
 * UITouch records, ray-tests each point against every registered element and sends down, hold or
 * hover calls to the nearest hit. Elements join through AddElement and leave through
 * RemoveElement. The first system to run Init becomes the shared static instance, and Instance
 * finds or creates one when asked. Elements drive their own state from the UITouch objects passed
 * to them, whose phase this class advances.
 */
using System.Collections.Generic;
using UnityEngine;

// Class to handle all belvevex ui components
// 	- Keeps track of cursor position
//	- Takes touch data and distributes it to element seperately
//  - Can use singleton to work function like the unity UIEventSystem

// Start - Set cursor down, check what element is hit and send info
// Held  - Set cursor do: check what element is hit, send info to correct element
// Release - Send release information to current element, set cursor up

// Hover - Check what element cursor is curreently above and send data about it

namespace prironor.ui {
	public class BelvevexUIEventSystem : MonoBehaviour {
		/// <summary>
		/// Result of a ray test: the element hit (null when nothing was hit), the world point, that
		/// point in the element's local space, and the distance along the ray.
		/// </summary>
		public struct UIHit {
			public ImtUIInteractable element;
			public Vector3 vecPos;
			public Vector3 vecPosRel;
			public float dist;

			public UIHit(ImtUIInteractable element, Vector3 vecPos, Vector3 vecPosRel, float dist) {
				this.element	= element;
				this.vecPos		= vecPos;
				this.vecPosRel	= vecPosRel;
				this.dist		= dist;
			}
		}
		/// <summary>
		/// The touch pool always holds this many records, and Run ignores finger ids at or above
		/// m_maxTouches.
		/// </summary>
		protected const int					MAX_TOUCH_COUNT			= 5;
		protected const int					MAX_ELEMENTS			= 100;
		protected const int					DEFAULT_LIST_SIZE		= 16;

		[SerializeField]
		protected Camera					m_camera;
		[SerializeField]
		protected bool						m_enabled				= true;
		protected bool						m_initialized			= false;
		[SerializeField]
		protected int						m_maxTouches			= MAX_TOUCH_COUNT;

		protected bool						m_bUseTouch;
		
		[SerializeField]
		protected bool						m_drawTouches			= true;

		protected UITouch[]					m_touch;

		protected List<ImtUIInteractable>	m_listInteractable;
		
		protected static BelvevexUIEventSystem			m_instance;

		public Camera Camera {
			get { return m_camera; }
			set { m_camera = value; }
		}

		public bool Enabled {
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		/// <summary>
		/// Resolves the shared instance lazily, first by searching the scene and then by creating a
		/// new GameObject with this component. Init runs in both cases, and its guard skips any
		/// repeated work.
		/// </summary>
		public static BelvevexUIEventSystem Instance {
			get {
				if( m_instance == null ) {
					m_instance	= FindObjectOfType<BelvevexUIEventSystem>();

					if( m_instance == null ) {
						Debug.LogWarning("No BelvevexUIEventSystem instance found, creating");
						GameObject go	= new GameObject("BelvevexUIEventSystem");
						m_instance		= go.AddComponent<BelvevexUIEventSystem>();
					}



					m_instance.Init();
				}

				return m_instance;
			}
		}

		public void Awake() {
			Init();
		}

		public void OnDestroy() {
			Term();

		}

		public void Update() {
			Run();
		}

		//- Initializtion and Termination

		public void Init() {
			if( m_initialized )	return;


			Input.multiTouchEnabled	= true;

			// A second system keeps running but does not replace the shared instance; only a log
			// line marks it.
			if( m_instance != null ) {
				if( m_instance != this ) {
					// instance already set, duplicate BelvevexUIEvent
					Debug.Log("Duplicate BelvevexUIEvent");
				}
			} else {
				m_instance	= this;
			}
			

			if( m_camera == null ) {
				Debug.LogWarning("No camera assigned, getting main camera by default");
				m_camera	= Camera.main;
			}

			// init touches
			m_touch			= new UITouch[MAX_TOUCH_COUNT];
			for(int i=0;i<MAX_TOUCH_COUNT;i++) {
				m_touch[i]	= new UITouch();
			}
			
			// Touch input is used only on Android and iOS players; every other platform, the
			// editor included, feeds the mouse into slot 0.
			if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ) {
				m_bUseTouch		= true;
			} else {
				m_bUseTouch		= false;
			}
			m_listInteractable	= new List<ImtUIInteractable>(DEFAULT_LIST_SIZE);

			m_initialized	= true;
		}

		//-
		//- Scene Gizmo 

		public void OnDrawGizmos() {
			if( !m_drawTouches )	return;

			// When the gizmo pass runs before initialization, it initializes and draws nothing on
			// that call.
			if( !m_initialized ) {
				Init();
				return;
			}

			
			if( m_touch == null ) {
				return;
			}

			BelvevexGizmos.DefaultColor	= Color.red;
			for(int i=0;i<MAX_TOUCH_COUNT;i++) {
				if( m_touch[i].phase == eTouchPhase.None ) {
					continue;
				}

				Ray ray	= m_camera.ScreenPointToRay(m_touch[i].position);
				BelvevexGizmos.DrawRay(ray,1000);
			}
		}

		public void Term() {
			if( !m_initialized ) {
				return;
			}

			m_initialized	= false;

			// Clearing the static field lets Instance find or create a system again later.
			m_instance		= null;
		}


		//- Runtime processing

		public void Run() {
			if( !m_enabled )	return;

			if( m_camera == null ) {
				Debug.LogWarning("No camera assigned, getting main camera by default");
				m_camera	= Camera.main;
			}


			if( m_bUseTouch	== true ) {
				int touchCount	= Input.touchCount;
				for(int i=0;i<touchCount;i++) {
					Touch touch			= Input.GetTouch(i);
					// The finger id indexes the pool directly. For example, with m_maxTouches at
					// 5, ids 0 to 4 use slots 0 to 4, and the first id of 5 or more ends
					// processing of the remaining touches this frame.
					int touchIndex		= touch.fingerId; 
					if( touchIndex >= m_maxTouches )	break;
					m_touch[touchIndex].position	= touch.position;
					m_touch[touchIndex].fingerId	= touch.fingerId;

					switch(touch.phase) {
					case TouchPhase.Began:
						m_touch[touchIndex].Begin();
						UIHit hit			= RayTest(m_touch[touchIndex].position);
						if( hit.element != null ) {
							hit.element.OnTouchDown(m_touch[touchIndex],hit.vecPosRel);
						}

						
						break;

					case TouchPhase.Canceled:
					case TouchPhase.Ended:
						// End applies only to a touch that is still pressed, and a touch already
						// marked Ended gets Update instead. No element is called here; a held
						// element sees the phase through the shared UITouch in its own Run.
						if( m_touch[touchIndex].phase == eTouchPhase.Down || m_touch[touchIndex].phase == eTouchPhase.Began ) {
							m_touch[touchIndex].End();
						} else if( m_touch[touchIndex].phase == eTouchPhase.Ended ) {
							m_touch[touchIndex].Update();
						}
						break;

					case TouchPhase.Moved:
					case TouchPhase.Stationary:
						m_touch[touchIndex].Update();
						UIHit hit1			= RayTest(m_touch[touchIndex].position);
						if( hit1.element != null ) {
							hit1.element.OnTouchHold(m_touch[touchIndex],hit1.vecPosRel);
						}

						break;
					}
				}
			} else {
				// Mouse mode always uses slot 0 with finger id 0, and that one record serves
				// press, hold, release and hover.
				m_touch[0].position				= Input.mousePosition;
				m_touch[0].fingerId				= 0;
				if( Input.GetMouseButtonDown(0) ) {
					m_touch[0].Begin();
					m_touch[0].fingerId			= 0;
					
					UIHit hit					= RayTest(m_touch[0].position);
					if( hit.element != null ) {
						hit.element.OnTouchDown(m_touch[0],hit.vecPosRel);
					}
				} else if( Input.GetMouseButtonUp(0) ) {
					m_touch[0].End();

				} else if( Input.GetMouseButton(0) ) {
					m_touch[0].Update();
					UIHit hit	= RayTest(m_touch[0].position);
					if( hit.element != null ) {
						hit.element.OnTouchHold(m_touch[0],hit.vecPosRel);
					}

				} else {
					// With no button held the cursor is still ray-tested, so the element under it
					// gets hover calls.
					m_touch[0].Update();
					UIHit hit	= RayTest(m_touch[0].position);
					if( hit.element != null ) {
						hit.element.OnTouchHover(m_touch[0],hit.vecPosRel);
					}
				}
			}
		}

		public void AddElement(ImtUIInteractable interactable) {
			if( !m_initialized ) {
				Debug.Log("Event System not initialized, Initializing");
				Init();
			}

			m_listInteractable.Add(interactable);
		}

		public void RemoveElement(ImtUIInteractable interactable) {
			m_listInteractable.Remove(interactable);
		}
		

		/// <summary>
		/// Returns the live list, so any change the caller makes affects later ray tests.
		/// </summary>
		public List<ImtUIInteractable> GetElementList() {
			return m_listInteractable;
		}

		/// <summary>
		/// Falls back to slot 0 when no slot has the requested finger id, so the result is never
		/// null.
		/// </summary>
		public UITouch GetTouch(int fingerId) {
			for(int i=0;i<MAX_TOUCH_COUNT;i++) {
				if( m_touch[i].fingerId == fingerId ) {
					return m_touch[i];
				}
			}

			return m_touch[0];
		}
		
		//- Utility

		// Raytest calls ray on all interactable ui elements
		// Returns the closest one to the user (by distance)
		public UIHit RayTest(Vector2 screenPos) {
			int count			= 0;
			UIHit target		= new UIHit();

			
			Ray ray				= m_camera.ScreenPointToRay(screenPos);
			for(int j=0; j<m_listInteractable.Count;j++) {
				if(! m_listInteractable[j].Active || !m_listInteractable[j].Enabled ) {
					continue;
				}
				
				Plane plane		= m_listInteractable[j].Plane;
				float enter;
				bool hit		= plane.Raycast(ray,out enter);
				if( !hit || enter < 0 )	continue;
				
				
				Vector3 vec		= ray.GetPoint(enter);
				// A candidate no closer than the current best is dropped before the transform and
				// box test, so on equal distance the element registered first wins.
				if( target.element != null && target.dist <= enter ) {
					continue;
				}
				
				Vector3 vecPos	= m_listInteractable[j].Transform.InverseTransformPoint(vec);
				if( m_listInteractable[j].HitTest(vecPos) ) {
					
					if( count == 0 || (enter < target.dist ) ) {
						target	= new UIHit(m_listInteractable[j],vec,vecPos,enter);
					}
					
					count++;
				}
			}
			
			
			return target;
		}

		// raytest with specific target
		public UIHit RayTest(Vector2 screenPos, ImtUIInteractable target) {
			int count			= 0;
			UIHit retHit		= new UIHit();

			Ray ray				= m_camera.ScreenPointToRay(screenPos);
			
			if(!target.Active || !target.Enabled ) {
				return retHit;
			}
			
			Plane plane		= target.Plane;
			float enter;
			bool hit		= plane.Raycast(ray,out enter);
			if( !hit || enter < 0 )	return retHit;
			
			
			Vector3 vec		= ray.GetPoint(enter);
			Vector3 vecPos	= target.Transform.InverseTransformPoint(vec);
			retHit			= new UIHit(target,vec,vecPos,enter);

			return retHit;
		}
	}
}
