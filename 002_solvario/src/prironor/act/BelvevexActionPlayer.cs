/*
 * A scene singleton component owns one BelvevexActionQueue and advances it every frame; callers
 * add work through AddEvent or the Queue property. The queue runs entries strictly in order: a
 * COMMAND runs and is dropped within the same pass, while an EVENT at the head holds back
 * everything after it until it reports IsEnd.
 */
using System;
using UnityEngine;

using prironor.utility;


namespace prironor.act
{
	public class BelvevexActionPlayer : MonoBehaviour
	{
		protected bool				m_initialized = false;


		protected BelvevexActionQueue	m_mainQueue;


		protected static BelvevexActionPlayer	m_instance;



		public BelvevexActionQueue Queue
		{
			get
			{
				return m_mainQueue;
			}
		}


		/// <summary>
		/// Lookup goes from the cached field to any instance in the scene to a new GameObject; Init
		/// returns at once if Awake already ran.
		/// </summary>
		public static BelvevexActionPlayer Instance
		{
			get
			{
				if( m_instance == null )
				{
					m_instance = FindObjectOfType( typeof( BelvevexActionPlayer ) ) as BelvevexActionPlayer;

					if( m_instance == null )
					{
						Debug.LogWarning( "No Instance found" );
						m_instance = new GameObject( "BelvevexActionPlayer" ).AddComponent<BelvevexActionPlayer>();
					}

					m_instance.Init();
				}
				
				return m_instance;
			}
		}


		//////////////////////////////////////////////////
		// BASE
		//////////////////////////////////////////////////
		public void Awake()
		{
			Init();
		}


		public void OnDestroy()
		{
			Term();
		}


		public void Init()
		{
			if( m_initialized )
				return;

			// A second component destroys itself before setting m_initialized, so its OnDestroy
			// reaches Term, which returns early and leaves the registered instance in place.
			if( m_instance == null || m_instance == this )
			{
				m_instance = this;
			}
			else
			{
				Debug.LogWarning( "Duplicate Action player instance, Destroying..." );
				Destroy( this );
				return;
			}

			m_mainQueue = new BelvevexActionQueue();

			m_initialized = true;
		}


		public void Term()
		{
			if( !m_initialized )
				return;

			m_initialized = false;
			m_instance = null;
		}


		public void Update()
		{
			m_mainQueue.Update();
		}


		public void AddEvent( BelvevexActionEvent actEvent )
		{
			m_mainQueue.EnqueueEvent( actEvent );
		}
	}


	/// <summary>
	/// Action queue
	/// </summary>
	public class BelvevexActionQueue : BelvevexActionEvent, ImtActionListener
	{
		protected System.Collections.Generic.List<ImtAction>		m_listEvent = new System.Collections.Generic.List<ImtAction>();


		public BelvevexActionQueue()
		{
		}


		public override void Update()
		{
			base.Update();

			int i = 0;
			while( i < m_listEvent.Count )
			{
				// Example: with [command A, event B, command C], one Update runs A and removes it,
				// then updates B; if B has not ended the loop breaks, and C waits for a later
				// frame.
				m_listEvent[i].Update();

				if( m_listEvent[i].Type == eActionType.EVENT )
				{
					if( m_listEvent[i].IsEnd )
					{
						m_listEvent.RemoveAt( i );
					}

					break;
				}
				else if( m_listEvent[i].Type == eActionType.COMMAND )
				{
					m_listEvent.RemoveAt( i );
				}
			}

			if( !m_bEnd && m_listEvent.Count == 0 )
			{
				OnEnd();
			}
		}


		public void OnEventEnd( ImtAction act )
		{
		}


		public void EnqueueEvent( BelvevexActionEvent actionEvent )
		{
			// Reset lets the same event object be queued again and start afresh; a
			// BelvevexActionCommand argument binds to the more specific overload below and is not
			// reset.
			actionEvent.Reset();
			m_listEvent.Add( actionEvent );
		}


		public void EnqueueEvent( BelvevexActionCommand command )
		{
			m_listEvent.Add( command );
		}


		public void EnqueueEvent( Func<bool> func )
		{
			BelvevexActionEvent actionEvent = new BelvevexActionEvent( func );

			m_listEvent.Add( actionEvent );
		}


		public void EnqueueCommand( Action command )
		{
			BelvevexActionCommand actionCommand = new BelvevexActionCommand( command );
			m_listEvent.Add( actionCommand );
		}


		public void EnqueueCommand( Action<object[]> command, object[] args )
		{
			BelvevexActionCommand actionCommand = new BelvevexActionCommand( command, args );
			m_listEvent.Add( actionCommand );
		}


		public void Dequeue()
		{
			m_listEvent.RemoveAt( 0 );
		}


		public void DequeueAll()
		{
			m_listEvent.Clear();
		}


		public void Dequeue( BelvevexActionEvent actionEvent )
		{
			m_listEvent.Remove( actionEvent );
		}

		/// <summary>
		/// 処理の終了(直近1個だけ)
		/// </summary>
		public void EndDequeue( )
		{
			// End runs the head's OnEnd, so a command at the head executes its delegate here; on
			// an empty queue this index throws before anything is removed.
			m_listEvent[0].End( );
			Dequeue( );
		}
	}
}
