using System;
using UnityEngine;

namespace solvario.gui
{
	/// <summary>
	/// Count shown before play resumes after a continue: counts down m_countTime seconds in whole
	/// numbers, then hides and calls back.
	/// </summary>
	public class CsyGUICountdown : CsyGUIBase
	{
		public override void Init()
		{
			if (m_initialized)
			{
				return;
			}
			base.Init();

			// 最初は非表示
			gameObject.SetActive(false);
		}

		public void StartCountdown(Action callback)
		{
			m_callback = callback;
			Show();
		}

		protected override void OnShowStart()
		{
			base.OnShowStart();
			m_number.SetValue(Mathf.CeilToInt(m_countTime));
		}

		protected override void WaitCalc()
		{
			base.WaitCalc();

			// Whole seconds rounded up, so 3, 2, 1 show and the callback fires on reaching 0.
			float remaining = m_countTime - m_timeElapsedState;
			m_number.SetValue(Mathf.CeilToInt(remaining));

			if (remaining <= 0)
			{
				Hide();
				// Cleared before the call, so the callback runs once even if it starts another
				// countdown.
				Action callback = m_callback;
				m_callback = null;
				if (callback != null)
				{
					callback();
				}
			}
		}

		[SerializeField] protected prironor.ui.BelvevexUINumber m_number = null;

		/// <summary> カウント秒数 </summary>
		[SerializeField] protected float m_countTime = 3.0f;

		protected Action m_callback;
	}

}// solvario.gui
