/*
 * Runs all added events in parallel: each Update advances every child, drops those whose IsEnd is
 * set, and ends the list once none remain.
 */
using System;
using System.Collections.Generic;


namespace prironor.act
{
	public class BelvevexActionList : BelvevexActionEvent, ImtActionListener
	{
		protected List<BelvevexActionEvent>		m_listEvent = new List<BelvevexActionEvent>();


		public BelvevexActionList()
		{
		}


		public override void Update()
		{
			base.Update();

			int i = 0;
			while( i < m_listEvent.Count )
			{
				m_listEvent[i].Update();

				// Removing at i without incrementing keeps the next child, which shifts into slot
				// i, from being skipped.
				if( m_listEvent[i].IsEnd )
				{
					m_listEvent.RemoveAt( i );
				}
				else
				{
					++i;
				}
			}

			// The m_bEnd check notifies listeners only once; an empty list ends on its first
			// Update, and children added later still run but cause no second end unless Reset is
			// called.
			if( !m_bEnd && m_listEvent.Count == 0 )
			{
				OnEnd();
			}
		}


		public virtual void OnEventEnd( ImtAction caller )
		{
		}


		public virtual void Add( BelvevexActionEvent actionEvent)
		{
			m_listEvent.Add( actionEvent );
		}


		public virtual void Add( BelvevexActionCommand command )
		{
			m_listEvent.Add( command );
		}


		public virtual void Add( Action command )
		{
			BelvevexActionCommand actionCommand = new BelvevexActionCommand( command );
			m_listEvent.Add( actionCommand );
		}


		public virtual void Add( Action<object[]> command, object[] args )
		{
			BelvevexActionCommand actionCommand = new BelvevexActionCommand( command, args );
			m_listEvent.Add( actionCommand );
		}


		public virtual void Remove( BelvevexActionEvent actionEvent )
		{
			m_listEvent.Remove( actionEvent );
		}
	}
}
