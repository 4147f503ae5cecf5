/*
 * Base action with start and end flags and a listener list: Update starts it on the first call,
 * then optionally polls a predicate, and ending sets IsEnd and notifies each non-null listener.
 * Subclasses override OnStart and OnEnd and call base to keep the flags correct.
 */
using System;
using System.Collections.Generic;


namespace prironor.act
{
	public class BelvevexActionEvent : ImtAction
	{
		protected List<ImtActionListener>	m_listener;
		protected bool						m_bEnd;
		protected bool						m_bStarted;
		protected eActionType				m_type;
		protected Func<bool>				m_func;

		public BelvevexActionEvent()
		{
			m_listener = new List<ImtActionListener>();
			m_type = eActionType.EVENT;
		}


		public BelvevexActionEvent( Func<bool> func )
		{
			m_listener = new List<ImtActionListener>();
			m_type = eActionType.EVENT;

			m_func = func;
		}


		public bool IsEnd
		{
			get
			{
				return m_bEnd;
			}
		}


		public bool IsStarted
		{
			get
			{
				return m_bStarted;
			}
		}


		public eActionType Type
		{
			get
			{
				return m_type;
			}
		}


		/// <summary>
		/// Clears both flags so the next Update calls Start again; BelvevexActionQueue does this
		/// for every event it enqueues.
		/// </summary>
		public void Reset()
		{
			m_bStarted = false;
			m_bEnd = false;
		}


		public virtual void Start()
		{
			OnStart();
		}


		public virtual void End()
		{
			OnEnd();
		}


		public virtual void Update()
		{
			if( !m_bStarted )
			{
				Start();
			}

			// Without a predicate the event never ends here; a subclass or caller has to call End.
			if( m_func != null && m_func() )
			{
				End();
			}
		}


		public virtual void SetListener( ImtActionListener listener )
		{
			m_listener.Clear();
			m_listener.Add( listener );
		}


		public virtual void AddListener( ImtActionListener listener )
		{
			m_listener.Add( listener );
		}


		protected virtual void OnStart()
		{
			m_bStarted = true;
			m_bEnd = false;
		}


		protected virtual void OnEnd()
		{
			m_bEnd = true;

			for( int i = 0; i < m_listener.Count; ++i )
			{
				ImtActionListener listener = m_listener[i];
				if( listener != null )
				{
					listener.OnEventEnd( this );
				}
			}
		}
	}
}
