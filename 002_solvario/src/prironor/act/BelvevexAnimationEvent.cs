/*
 * Plays one named clip on an Animation component when started and ends once the component reports
 * that nothing is playing, logging both transitions.
 */
using UnityEngine;


namespace prironor.act
{
	public class BelvevexAnimationEvent : BelvevexActionEvent
	{
		protected Animation		m_animation;
		protected string		m_name;


		public BelvevexAnimationEvent( Animation anim, string animName )
		{
			m_animation = anim;
			m_name = animName;
		}


		public override void Update()
		{
			base.Update();

			// This check follows base.Update, which plays the clip on the first call.
			if( !m_animation.isPlaying )
			{
				OnEnd();
			}
		}


		protected override void OnStart()
		{
			base.OnStart();

			m_animation.Play( m_name );

			Debug.Log( "AnimationEvent Start: " + m_name );
		}


		protected override void OnEnd()
		{
			base.OnEnd();
			Debug.Log( "AnimationEvent End: " + m_name );
		}
	}
}
