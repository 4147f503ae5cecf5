/*
 * Listener contracts for the in-game GUI: one receives eGUIGameEvent values, the other gets debug
 * button clicks and boolean toggle states.
 */
namespace solvario
{
	public interface IsyGUIGameBaseListener
	{
		void OnGUIGameEvent(eGUIGameEvent guiEvent);
	}
	
	public interface IsyGUIGameBaseDebugListener
	{
		void OnButtonBackClick();
		void OnButtonResetClick();
		
		void OnButtonAutoToggle( bool toggle );
		void OnButtonChimeToggle( bool toggle );
		
		void OnButtonRatingClick();
		void OnButtonRatingLimitClick();
	}

	public enum eGUIGameEvent
	{
		MENU_CLICK,
		BACK_CLICK,
		RESET_CLICK,
		
		PAD_PRESS,
		PAD_RELEASE,
		
		APPEAL_CLICK,
	}
}
