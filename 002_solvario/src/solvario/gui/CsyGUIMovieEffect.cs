/*
 * Hides itself once its wait state has lasted longer than m_timeWait seconds; zero or negative
 * never hides.
 */
using UnityEngine;
using mt;

namespace solvario.gui
{
	public class CsyGUIMovieEffect : CsyGUIBaseAE
	{
	    [SerializeField]
	    protected float m_timeWait;
	
		protected override void WaitCalc()
		{
			base.WaitCalc();
			
			if (m_timeElapsedState > m_timeWait && m_timeWait > 0) {
				SwitchState(eState.HIDE);
			}

		}
	}
}
