/*
 * Wraps a BelvevexAEController as an action event: starting it calls Play, and each Update ends
 * the event once the controller reports that it is no longer playing.
 */
using prironor.ae;

namespace prironor.act
{
	public class BelvevexAEEvent : BelvevexActionEvent
	{
		protected BelvevexAEController		m_ae;


		public BelvevexAEEvent( BelvevexAEController controller )
		{
			m_ae = controller;
		}


		public override void Update()
		{
			base.Update();

			if( !m_ae.IsPlaying() )
			{
				End();
			}
		}


		protected override void OnStart()
		{
			base.OnStart();
			m_ae.Play();
		}


		protected override void OnEnd()
		{
			base.OnEnd();
		}
	}
}
