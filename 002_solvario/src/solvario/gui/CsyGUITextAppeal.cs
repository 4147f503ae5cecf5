/*
 * Displays a score and a speed as decimals and animates each in with one of two animation
 * controllers, chosen by how many decimal places the value has. SetNum must run before the show
 * starts, since OnShowStart and OnHideStart both read the counts it stores. WaitCalc hides the
 * display after the wait time.
 */
using UnityEngine;
using System;

namespace solvario.gui
{
	public class CsyGUITextAppeal : CsyGUIBase
	{
		public void SetNum(float score,float speed)
		{
			// The float converts to decimal with at most 7 significant digits, e.g. 1.25f gives
			// 1.25 and 3f gives 3.
			decimal a = (decimal)score;
			{
				int[] bits = Decimal.GetBits(a);
				Byte[] bytes = BitConverter.GetBytes(bits[3]);
				// Element 3 of GetBits holds the scale in bits 16-23, which is byte 2 on a
				// little-endian machine: 1.25 gives 2, 3 gives 0.
				m_scoreDecimalCount = bytes[2];
			}
			decimal b = (decimal)speed;
			{
				int[] bits = Decimal.GetBits(b);
				Byte[] bytes = BitConverter.GetBytes(bits[3]);
				m_speedDecimalCount = bytes[2];
			}
			m_uiNumScore.SetDecimal(a);
			m_uiNumSpeed.SetDecimal(b);
		}

		protected override void OnShowStart()
		{
			base.OnShowStart();
			// 表示開始時の値
			if (m_scoreDecimalCount < 2)
			{
				m_aeScore2.SetVisible(false);
				m_aeScore.Play();
			}
			else
			{
				m_aeScore2.Play();
			}

			if (m_speedDecimalCount < 2)
			{
				m_aeSpeed2.SetVisible(false);
				m_aeSpeed.Play();
			}
			else
			{
				m_aeSpeed2.Play();
			}
		}

		protected override void OnHideStart()
		{
			base.OnHideStart();

			// Mirrors OnShowStart, so each value reverses the same controller it was shown with.
			if (m_scoreDecimalCount < 2)
			{
				m_aeScore2.SetVisible(false);
				m_aeScore.ReversePlay();
			}
			else
			{
				m_aeScore2.ReversePlay();
			}

			if (m_speedDecimalCount < 2)
			{
				m_aeSpeed2.SetVisible(false);
				m_aeSpeed.ReversePlay();
			}
			else
			{
				m_aeSpeed2.ReversePlay();
			}
		}

		protected override void WaitCalc()
		{
			base.WaitCalc();

			if (m_timeElapsedState > m_waitTime)
			{
				Hide();
			}
		}

		/// <summary>
		/// 隠す動作開始時の処理です
		/// </summary>
		protected override void HideCalc()
		{

			// 全部のアニメ終わっとるかな？
			if(	!m_aeScore.IsPlaying()&&
				!m_aeScore2.IsPlaying()&&
				!m_aeSpeed.IsPlaying()&&
				m_aeSpeed2.IsPlaying())
			{
			}
		}

		public override void SetPause(bool pause)
		{
			base.SetPause(pause);
		}

		/// <summary> スコア </summary>
		[SerializeField] protected prironor.ae.BelvevexAEController m_aeScore = null;
		[SerializeField] protected prironor.ae.BelvevexAEController m_aeScore2 = null;
		[SerializeField] protected prironor.ae.BelvevexAEController m_aeSpeed = null;
		[SerializeField] protected prironor.ae.BelvevexAEController m_aeSpeed2 = null;
		[SerializeField] protected prironor.ui.BelvevexUIDecimalNumber m_uiNumScore = null;
		[SerializeField] protected prironor.ui.BelvevexUIDecimalNumber m_uiNumSpeed = null;

		protected int m_scoreDecimalCount = 0;
		protected int m_speedDecimalCount = 0;

		/// <summary> 表示する時間 </summary>
		[SerializeField] protected float m_waitTime = 3.0f;
	}
}//namespace solvario.gui
