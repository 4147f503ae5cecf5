/*
 * Waits a set number of seconds by summing Time.deltaTime from the first Update, and records
 * Time.time at start and at end.
 */
using UnityEngine;


namespace prironor.act
{
	public class BelvevexTimeEvent : BelvevexActionEvent
	{
		protected float			m_duration;
		protected float			m_elapsed;
		
		protected float			m_start;
		protected float			m_end;


		public BelvevexTimeEvent( float time )
		{
			m_duration = time;
		}


		public override void Update()
		{
			base.Update();

			m_elapsed += Time.deltaTime;

			// The starting frame's deltaTime counts, so a duration of zero ends on the first
			// Update; 1.0 s at 0.25 s per frame ends on the fourth.
			if( m_elapsed >= m_duration )
			{
				OnEnd();
			}
		}


		public void SetDuration( float duration )
		{
			m_duration = duration;
		}


		protected override void OnStart()
		{
			base.OnStart();

			m_elapsed = 0f;
			m_start = Time.time;
		}


		protected override void OnEnd()
		{
			base.OnEnd();

			m_end = Time.time;
		}
	}
}
