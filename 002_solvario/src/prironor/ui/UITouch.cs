using UnityEngine;

namespace prironor.ui {
	/// <summary>
	/// One pointer slot of the event system: screen position, finger id and phase. Elements keep
	/// the reference and poll phase, so the event system moves the phase on every frame.
	/// </summary>
	public class UITouch {
		public Vector2			position;
		public int				fingerId;
		public eTouchPhase		phase		= eTouchPhase.None;

		public void Begin() {
			phase	= eTouchPhase.Began;
		}

		/// <summary>
		/// Began becomes Down on the next frame, and a released touch goes back to None one frame
		/// after its Ended, so every element sees the release once.
		/// </summary>
		public void Update() {
			if( phase == eTouchPhase.Began ) {
				phase	= eTouchPhase.Down;
			} else if( phase == eTouchPhase.Ended || phase == eTouchPhase.Canceled ) {
				phase	= eTouchPhase.None;
			}
		}

		public void End() {
			phase	= eTouchPhase.Ended;
		}
	}
}
