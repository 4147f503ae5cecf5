/*
 * Pause menu with return and retire buttons and a blocking button. The blocking button is on only
 * from show start to hide start and starts off at Init. Setup swaps the retire sprite in view play
 * mode. SetButtonRetireActive shows or hides retire and moves return between two fixed positions.
 */
using UnityEngine;
using mt;
using solvario.penlight;

namespace solvario.gui
{
	public class CsyGUIPauseMenu : CsyGUIBaseAE
	{
		[SerializeField]
		private prironor.ui.BelvevexUIButtonAdvanced m_buttonRetire;

		[SerializeField]
		private prironor.ui.BelvevexUIButtonAdvanced m_buttonReturn;

		[SerializeField]
		private prironor.ui.BelvevexUIButtonAdvanced m_buttonBlocking;

		[SerializeField]
		private SpriteRenderer m_spriteRendererRetire;

		[SerializeField]
		private Sprite m_spriteRetireView;

		public override void Init()
		{
			if(m_initialized) return;
			
			base.Init();
			
			// Starts inactive; OnShowStart turns it on and OnHideStart turns it off.
			m_buttonBlocking.Active = false;

			m_buttonReturn.Init();
			m_buttonRetire.Init();

		}

		public void Setup(CsyLivePlayerData liveData)
		{
			// Only view mode changes the sprite; other modes keep the one set in the scene.
			if (liveData.PlayMode == ePlayMode.VIEW) {
				Debug.Log("Pause Menu set sprite");
				m_spriteRendererRetire.sprite = m_spriteRetireView;
			}
		}

		/// <summary>
		/// With retire hidden, the return button moves to y 100; with retire shown, it goes back to
		/// the origin.
		/// </summary>
		public void SetButtonRetireActive(bool active) {
			if (active == true) {
				m_buttonReturn.Position = new Vector3(0.0f, 0.0f, 0.0f);
				m_buttonRetire.Active = true;
			} else {
				m_buttonReturn.Position = new Vector3(0.0f, 100.0f, 0.0f);
				m_buttonRetire.Active = false;
			}
		}
		
		protected override void OnShowStart()
		{
			base.OnShowStart();
			m_buttonBlocking.Active = true;
		}
		
		protected override void OnHideStart()
		{
			base.OnHideStart();
			m_buttonBlocking.Active = false;
		}
	}
}
