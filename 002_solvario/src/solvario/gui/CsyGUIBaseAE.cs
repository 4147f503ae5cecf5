using UnityEngine;
using prironor.ae;

namespace solvario.gui
{
	/// <summary>
	/// GUI piece animated by one AE: showing plays it forward, hiding plays it backwards, and each
	/// phase ends when the AE stops.
	/// </summary>
	public class CsyGUIBaseAE : CsyGUIBase
	{
		/************************************************************
		  public member methods
		 *************************************************************/
		/// <summary> 初期化 </summary>
		public override void Init()
		{
			base.Init();

			// With no AE set in the scene, the one on this object is used.
			if (m_aeController == null)
			{
				m_aeController = GetComponent<BelvevexAEController>();
			}
		}

		public override void SetPause(bool pause)
		{
			base.SetPause(pause);
			m_aeController.Pause(pause);
		}

		public override void HideFast()
		{
			m_aeController.Stop();
			base.HideFast();
		}

		/************************************************************
		  protected/private member methods
		 *************************************************************/
		protected override void OnShowStart()
		{
			base.OnShowStart();
			m_aeController.Play();
		}

		protected override void ShowCalc()
		{
			if (!m_aeController.IsPlaying())
			{
				SwitchState(eState.WAIT);
			}
		}

		protected override void OnHideStart()
		{
			base.OnHideStart();
			m_aeController.ReversePlay();
		}

		protected override void HideCalc()
		{
			if (!m_aeController.IsPlaying())
			{
				SwitchState(eState.DONE);
			}
		}

		/************************************************************
		  protected/private member variables
		 *************************************************************/
		/// <summary> 表示／非表示アニメ </summary>
		[SerializeField] protected BelvevexAEController m_aeController = null;
	}

}// solvario.gui
