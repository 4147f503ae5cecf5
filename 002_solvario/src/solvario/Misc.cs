/*
 * Play modes, with NONE first as zero, and ten difficulty letters.
 */
namespace solvario
{
	public enum ePlayMode
	{
		NONE,
		
		LIVE,
		RHYTHM,
		VIEW,
		INTRO,
	}
	
	public enum eDifficulty
	{
		A,
		B,
		C,
		D,
		E,
		F,
		G,
		H,
		I,
		J,
	}
}
