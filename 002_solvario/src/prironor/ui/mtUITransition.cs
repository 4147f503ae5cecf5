/*
 * Curve kinds and the properties a UI transition can animate.
 */
namespace prironor.ui
{
	public enum eUITransitionFunction
	{
		LINEAR,
		SQUARE,
		INVERSE_SQUARE,
		CUBIC,
		INVERSE_CUBE,
	}

	public enum eUITransitionType
	{
		COLOR,
		SCALE,
		POSITION,
		SPRITE,
		ANIMATION,
		AE_ANIMATION,
	}
}
