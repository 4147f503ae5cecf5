/*
 * Three advance methods, touch, auto and select, numbered 0 to 2.
 */
namespace solvario
{
	public enum eAdvMethod
	{
		TOUCH,
		AUTO,
		SELECT,
	}
}
