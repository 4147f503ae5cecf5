/*
 * UI contract to start or enumerate a transition and report whether one runs.
 */
using System.Collections;

namespace prironor.ui
{
	public interface ImtUITransitionable
	{
		bool IsTransitioning { get; }

		void StartTransition(BelvevexUITransition transition);

		IEnumerator UITransition(BelvevexUITransition transition);
	}
}
