/*
 * Front for the appeal HUD. It passes scores, gauge, timer and counters to their UI widgets, and
 * switches three AE state controllers together with the text and movie-effect views. Those two
 * views come from the Inspector or can be replaced at run time through their setters.
 */
using UnityEngine;
using prironor.ui;
using prironor.ae;

namespace solvario.gui
{
	public class CsyGUIAppeal : MonoBehaviour
	{
		/// <summary>
		/// Scales the gauge fill: an input of 1 fills to 0.65 and an input of 0.5 to 0.325.
		/// </summary>
		protected const float TEX_SIZE_FACTOR = 0.65f;

		[SerializeField]
		protected BelvevexAEController[] m_aePositionPattern;

		[SerializeField]
		protected BelvevexUIGauge m_gaugeAppeal;

		[SerializeField]
		protected BelvevexUINumber m_numberAppealSaved;

		[SerializeField]
		protected BelvevexUINumber m_numberAppealCount;

		[SerializeField]
		protected BelvevexUINumber m_numberAppealTimer;

		[SerializeField]
		protected BelvevexAEStateController m_aeStateTime;

		[SerializeField]
		protected BelvevexAEStateController m_aeStateText;

		[SerializeField]
		protected BelvevexAEStateController m_aeStateEffect;

		[SerializeField]
		protected CsyGUITextAppeal m_guiTextAppeal;

		[SerializeField]
		protected CsyGUIMovieEffect m_guiMovieEffect;

		protected bool m_pause;

		public void SetGUITextAppeal(CsyGUITextAppeal gui)
		{
			m_guiTextAppeal = gui;
		}

		public void SetGUIMovieEffect(CsyGUIMovieEffect gui)
		{
			m_guiMovieEffect = gui;
		}

		public void SetActive(bool active)
		{
			if (active)
			{
				// State index 0 is the active look and index 1 the inactive one, on all three
				// controllers.
				m_aeStateTime.SwitchStateIdx(0);
				m_aeStateText.SwitchStateIdx(0);
				m_aeStateEffect.SwitchStateIdx(0);
				m_guiTextAppeal.Show();
				m_guiMovieEffect.Show();
			}
			else
			{
				m_aeStateTime.SwitchStateIdx(1);
				m_aeStateText.SwitchStateIdx(1);
				m_aeStateEffect.SwitchStateIdx(1);
				m_guiTextAppeal.Hide();
				m_guiMovieEffect.Hide();
			}
		}

		public void SetScoreSpeed(float score, float speed)
		{
			m_guiTextAppeal.SetNum(score, speed);
		}

		public void SetGauge(float gauge)
		{
			m_gaugeAppeal.SetNormalizedValue(gauge * TEX_SIZE_FACTOR);
		}

		public void SetTime(float time)
		{
			// Rounds up, so 2.1 seconds left shows 3 and 0.0 shows 0.
			m_numberAppealTimer.SetValue(Mathf.CeilToInt(time));
		}

		public void SetSaved(int count)
		{
			m_numberAppealSaved.SetValue(count);
		}

		public void SetCount(int factor)
		{
			m_numberAppealCount.SetValue(factor);
		}

		public void SetPause(bool pause)
		{
			m_pause = pause;
			// Only the current text and effect states are paused; the time controller keeps
			// running, and a controller with no current state is skipped.
			if (m_aeStateText.AEStateCurrent != null)
			{
				m_aeStateText.AEStateCurrent.SetPause(pause);
			}
			if (m_aeStateEffect.AEStateCurrent != null)
			{
				m_aeStateEffect.AEStateCurrent.SetPause(pause);
			}
		}

		public void SetEffectColor(Color color)
		{
			// GetComponentsInChildren skips inactive objects by default, so renderers that are
			// inactive now keep their old color.
			SpriteRenderer[] sprites = m_aeStateEffect.GetComponentsInChildren<SpriteRenderer>();
			for (int i = 0; i < sprites.Length; i++)
			{
				sprites[i].color = color;
			}
		}
	}
}
