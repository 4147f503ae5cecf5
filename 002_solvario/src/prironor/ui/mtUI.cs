/*
 * Shared UI enums for touch phases, event kinds, mask modes and text alignment.
 */
namespace prironor.ui
{
    public enum eTouchPhase
    {
        None,
        Began,
        Down,
        Ended,
        Canceled,
        /// <summary>
        /// Num is 5, the count of the phases declared before it, None included.
        /// </summary>
        Num,
    }

    public enum eEventType
    {
        INPUT,
        PRESS,
        RELEASE,
        CLICK,
        TAP,
        TAPDOWN,
        LONGPRESS,
        OVER,
        OVEROUT,
        CANCEL,
        SELECT_END,
    }

    public enum eMaskMode
    {
        NONE,
        ALPHA,
        LUMINANCE,
        REV_ALPHA,
        REV_LUMINANCE,
    }

    public enum eTextAlign
    {
        NONE,
        CENTER,
        LEFT,
        RIGHT,
    }
}
