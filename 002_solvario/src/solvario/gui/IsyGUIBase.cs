/*
 * Basic GUI contract to show, hide and set a paused state.
 */
namespace solvario.gui
{
	public interface IsyGUIBase
	{
		void Show();
		void Hide();
		void SetPause(bool pause);
	}
}
