/*
 * NONE is 0, followed by live and rhythm modes and their SP forms.
 */
namespace solvario
{
	public enum eTutorialMode
	{
		NONE,
		
		LIVE,
		RHYTHM,
		LIVE_SP,
		RHYTHM_SP,
	}
}
