using UnityEngine;

namespace prironor.ui {
	/// <summary>
	/// Passed to every input delegate: which event fired and the object of the element that fired
	/// it.
	/// </summary>
	public struct SmtUIInputEvent {
		public eEventType		EventType;
		public GameObject		Source;

		public SmtUIInputEvent(eEventType eventType, GameObject source) {
			EventType	= eventType;
			Source		= source;
		}
	}
}
