/*
 * Runs a stored delegate as a COMMAND-type event that completes on the first Update it receives.
 */
using System;

namespace prironor.act
{
	public class BelvevexActionCommand : BelvevexActionEvent
	{
		protected Action				m_command;

		protected Action<object[]>		m_commandArgs;
		protected object[]				m_args;

		public BelvevexActionCommand( Action command )
		{
			m_type = eActionType.COMMAND;
			m_command = command;
		}


		public BelvevexActionCommand( Action<object[]> command, object[] args )
		{
			m_type = eActionType.COMMAND;
			m_commandArgs = command;
			m_args = args;
		}


		public override void Update()
		{
			base.Update();
			OnEnd();
		}


		/// <summary>
		/// The delegates run before base.OnEnd, so listeners see the command already executed; End
		/// and the queue's EndDequeue reach this same path.
		/// </summary>
		protected override void OnEnd()
		{
			Execute();

			base.OnEnd();
		}


		protected void Execute()
		{
			if( m_command != null )
			{
				m_command();
			}

			// Each constructor fills only one delegate, so normally just one of these branches
			// runs.
			if( m_commandArgs != null )
			{
				m_commandArgs( m_args );
			}
		}
	}
}
