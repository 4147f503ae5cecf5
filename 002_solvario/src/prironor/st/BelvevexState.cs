/*
 * Two base ImtState implementations with empty Run hooks: a plain class, and a MonoBehaviour whose
 * Start activates its GameObject and whose End deactivates it. Unity also calls the component's
 * Start once on its own.
 */
using UnityEngine;

namespace prironor.st {
	public class BelvevexState : ImtState {
		public System.Enum Type { get; set; }
		public int ID { get; set; }

		public virtual void Start() {
		}

		public virtual void Run() {
		}

		public virtual void End() {
		}
	}

	public class BelvevexStateComponent : MonoBehaviour, ImtState {
		[SerializeField]	protected int		m_id;

		public System.Enum Type { get; set; }
		public int ID { get { return m_id; } set { m_id = value; } }

		public virtual void Start() {
			gameObject.SetActive( true );
		}

		public virtual void Run() {
		}

		public virtual void End() {
			gameObject.SetActive( false );
		}
	}
}
