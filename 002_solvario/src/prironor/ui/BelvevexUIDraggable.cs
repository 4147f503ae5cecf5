/*
 * Lets an interactable be dragged: while it is held, each update projects the touch onto the
 * element's plane and moves the element under it, and on release its z returns to zero.
 */
using UnityEngine;

namespace prironor.ui {
	public class BelvevexUIDraggable : BelvevexUIInteractable {
		public float m_move_z;
		bool m_is_dragg = false;
		protected override void OnUpdate(UITouch touch) {
			base.OnUpdate(touch);
			
			m_is_dragg = true;
			Ray ray				= m_eventSystem.Camera.ScreenPointToRay(touch.position);
			float enter			= 0f;
			m_plane.Raycast(ray,out enter);
			Vector3 vecPos		= ray.GetPoint(enter);
			vecPos				= Transform.parent.InverseTransformPoint(vecPos);
			vecPos.z = 0.0f;
			// Subtracting the grab offset keeps the touched point under the finger, and z is
			// raised to m_move_z for as long as the drag lasts.
			Vector3 end_pos = vecPos-m_vecInputStartPos;
			end_pos.z = m_move_z;
			
			Transform.localPosition = end_pos;
		}

		protected override void OnRelease(UITouch touch) {
			if( HitTest(m_vecInputPos) ) {
				OnClick();
			} else {
				m_state		= eUIInteractableState.NORMAL;
			}
			
			m_touch			= null;
			CallDelegates(eEventType.RELEASE);
			m_is_dragg = false;
			Vector3 temp = Transform.localPosition;
			temp.z = 0;
			Transform.localPosition = temp;
		}
		public bool IsDragg() { return m_is_dragg; }

		public void OnDestroy() {
			m_eventSystem.RemoveElement(this);
		}
	}

}
