/*
 * Age-check dialog that hides itself after its first Init and reports the id of the pressed button
 * to the single callback set by SetCallback; a click with no callback is ignored.
 */
using System;
using UnityEngine;
using prironor.ui;

namespace solvario.gui
{
	public class CsyGUIAgeVerification : CsyGUIBaseAE
	{
		[SerializeField]
		protected prironor.ui.BelvevexUIButtonAdvanced[] m_button;

		protected Action<int> m_callback;

		public override void Init()
		{
			if (m_initialized)
			{
				return;
			}
			base.Init();
			m_initialized = true;
			base.gameObject.SetActive(false);
		}

		public void SetCallback(Action<int> callback)
		{
			m_callback = callback;
		}

		public void OnButtonClick(int id)
		{
			if (m_callback != null)
			{
				m_callback(id);
			}
		}

		public void DebugInput()
		{
			if (Input.GetKeyDown(KeyCode.Z))
			{
				Show();
			}
			else if (Input.GetKeyDown(KeyCode.X))
			{
				Hide();
			}
		}

		protected override void OnShowStart()
		{
			base.OnShowStart();
			// The buttons are restarted on every show, not only the first.
			for (int i = 0; i < m_button.Length; i++)
			{
				m_button[i].Restart();
			}
		}
	}
}
