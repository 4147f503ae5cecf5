/*
 * UI element kinds and interaction states for buttons, toggles and other controls.
 */
namespace prironor.ui
{
    public enum eUIElementType
    {
        SPRITE,
        BUTTON,
        TOGGLE,
        PAD,
        PANEL,
        TEXT,

        /// <summary>
        /// NUM equals 6, the count of element types above it.
        /// </summary>
        NUM,
    }

    public enum eUIInteractableState
    {
        NORMAL,
        OVER,
        DOWN,
        DISABLED,
    }

    public enum eUIButtonState
    {
        NORMAL,
        OVER,
        DOWN,
        SELECT,
        DISABLED,

        NONE,
        UP,
    }

    public enum eUIToggleState
    {
        ON,
        OFF,
    }
}
