/*
 * Tutorial gesture icon that plays animation states through a serialized state controller, showing
 * itself first if it is hidden or done. Showing starts on the touch-wait state, and with HideOnEnd
 * set, the wait update hides the icon once the current state has ended.
 */
using UnityEngine;

namespace solvario.gui
{

	public class CsyGUITutorialIcon : CsyGUIBaseAE
	{
		[SerializeField]
		protected prironor.ae.BelvevexAEStateController m_stateController;


		public bool HideOnEnd { get; set; }

		//========== method ==========
		public enum eAnim
		{
			ACTION_WAIT = 0,
			COMMON_WAIT,
			FLICK_DOWN_ACT,
			FLICK_DOWN_WAIT,
			FLICK_LEFT_ACT,
			FLICK_LEFT_WAIT,
			FLICK_RIGHT_ACT,
			FLICK_RIGHT_WAIT,
			FLICK_UP_ACT,
			FLICK_UP_WAIT,
			HOLD_LIVE_01,
			HOLD_LIVE_02,
			HOLD_WAIT,
			REMOVE_ACT,
			TOUCH_ACT,
			TOUCH_WAIT,
		}

		/// <summary>再生する</summary>
		/// <param name="anim">animation index</param>
		public void Play(eAnim anim)
		{
			if (State == CsyGUIBase.eState.HIDE || State == CsyGUIBase.eState.DONE)
			{
				Show();
			}
			// The enum's integer value is used directly as the controller's state index, so the
			// member order must match the order of the controller's states.
			m_stateController.SwitchStateIdx((int)anim);
		}

		//========== override ==========
		protected override void OnShowStart()
		{
			base.OnShowStart();
			m_stateController.SwitchStateIdx((int)eAnim.TOUCH_WAIT);
		}

		public override void Show()
		{
			if (State == CsyGUIBase.eState.SHOW || State == CsyGUIBase.eState.WAIT) return;
			base.Show();
			// Each new show clears HideOnEnd, so callers must set it after calling Show or Play.
			HideOnEnd = false;
		}

		protected override void WaitCalc()
		{
			base.WaitCalc();

			if (HideOnEnd == true)
			{
				if (m_stateController.AEStateCurrent != null)
				{
					if (m_stateController.AEStateCurrent.IsEnd() == true)
					{
						Hide();
					}
				}
			}
		}
	}
}
