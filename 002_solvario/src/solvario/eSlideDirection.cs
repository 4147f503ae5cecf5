/*
 * Four slide directions plus NONE as 0; NUM equals 5.
 */
namespace solvario
{
	public enum eSlideDirection
	{
	    NONE,
		UP,
		DOWN,
		RIGHT,
		LEFT,
		NUM,
	}
}
