using System;
using System.Reflection;
using UnityEngine;

namespace prironor.ui {
	/// <summary>
	/// Callback run by an element for one event type, at once or after Delay seconds. Delegates
	/// made in code call an Action; delegates set up in the inspector name a method on a script of
	/// m_target, bound once by Init.
	/// </summary>
	[Serializable]
	public class BelvevexUIInputDelegate {
		[SerializeField]
		protected eEventType		m_eventType;
		[SerializeField]
		protected float				m_delay;
		[SerializeField]
		protected GameObject		m_target;
		/// <summary>
		/// The method may take nothing, the SmtUIInputEvent, or a component of the element that
		/// fired (e.g. the button itself).
		/// </summary>
		[SerializeField]
		protected string			m_methodName;

		protected Action			m_callback;
		protected Action<SmtUIInputEvent>	m_targetCallback;

		public eEventType EventType {
			get { return m_eventType; }
		}

		public float Delay {
			get { return m_delay; }
			set { m_delay = value; }
		}

		public BelvevexUIInputDelegate() {
		}

		public BelvevexUIInputDelegate(eEventType eventType, Action callback, float delay = 0f) {
			m_eventType		= eventType;
			m_callback		= callback;
			m_delay			= delay;
		}

		/// <summary>
		/// Binds the inspector target method; a delegate without target or method name only runs
		/// its Action.
		/// </summary>
		public void Init() {
			if( m_target == null || string.IsNullOrEmpty(m_methodName) ) {
				return;
			}

			MonoBehaviour[] scripts	= m_target.GetComponents<MonoBehaviour>();
			for(int i=0;i<scripts.Length;i++) {
				MonoBehaviour script	= scripts[i];
				MethodInfo[] methods	= script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				for(int j=0;j<methods.Length;j++) {
					MethodInfo method		= methods[j];
					if( method.Name != m_methodName ) {
						continue;
					}

					ParameterInfo[] param	= method.GetParameters();
					if( param.Length == 0 ) {
						m_targetCallback	= (inputEvent) => method.Invoke(script, null);
						return;
					}
					if( param.Length != 1 ) {
						continue;
					}

					Type paramType			= param[0].ParameterType;
					if( paramType == typeof(SmtUIInputEvent) ) {
						m_targetCallback	= (inputEvent) => method.Invoke(script, new object[] { inputEvent });
						return;
					}
					if( typeof(Component).IsAssignableFrom(paramType) ) {
						m_targetCallback	= (inputEvent) => method.Invoke(script, new object[] { inputEvent.Source.GetComponent(paramType) });
						return;
					}
				}
			}

			Debug.LogWarning("Input delegate method not found : " + m_methodName + " on " + m_target.name);
		}

		public virtual void Call(SmtUIInputEvent inputEvent) {
			if( m_callback != null ) {
				m_callback();
			}
			if( m_targetCallback != null ) {
				m_targetCallback(inputEvent);
			}
		}
	}

	/// <summary>
	/// Input delegate whose callback takes a fixed argument, e.g. the index of the button.
	/// </summary>
	[Serializable]
	public class BelvevexUIInputDelegate<T> : BelvevexUIInputDelegate {
		protected Action<T>			m_callbackArgs;
		protected T					m_args;

		public BelvevexUIInputDelegate(eEventType eventType, Action<T> callback, T args, float delay = 0f)
			: base(eventType, null, delay) {
			m_callbackArgs	= callback;
			m_args			= args;
		}

		public override void Call(SmtUIInputEvent inputEvent) {
			base.Call(inputEvent);
			if( m_callbackArgs != null ) {
				m_callbackArgs(m_args);
			}
		}
	}
}
