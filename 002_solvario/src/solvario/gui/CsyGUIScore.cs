/*
 * Shows the running score and a temporary +N popup for each addition. AddScore updates the total,
 * plays the popup with the added amount, and moves it so it lines up with the score's digit count.
 * WaitCalc then times the popup and plays its animation in reverse once the wait time passes. Init
 * must record the popup's base x position before AddScore moves it.
 */
using UnityEngine;

namespace solvario.gui
{
	public class CsyGUIScore : CsyGUIBase
	{
		public prironor.ui.BelvevexUINumber UINumberPlus
		{
			get { return m_uiNumberPlus; }
		}

		/// <summary> 初期化 </summary>
		public override void Init()
		{
			base.Init();

			m_spritePlusBaseOffset = (int)(m_spritePlus.localPosition.x);

			// 値リセット
			Reset();
		}

		public override void Reset()
		{
			// 0に
			SetScore(0);

			// +表示を非表示
			m_uiNumberPlus.SetValue(0);
			m_aeScorePlus.SetVisible(false);
		}

		public void SetScore(int score)
		{
			m_score = score;
			m_uiNumberScore.SetValue(score);
		}

		public void AddScore(int score)
		{
			m_score += score;
			SetScore(m_score);

			// +表示を行う
			m_plusState = ePlusAnimState.WAIT;
			m_addingTimeElapsed = 0;
			m_aeScorePlus.Play();
			// Set before the digit loop below divides score down to zero.
			m_uiNumberPlus.SetValue(score);

			// スコア桁数からオフセットを算出、設定
			{
				int figureLength = 0;
				// Counts at least one digit, so 0 gives 1; 250 gives 3, placing the popup at base
				// + (6 - 3) * 16 = base + 48.
				do
				{
					score /= 10;
					figureLength++;
				}while(score != 0);

				Vector3 pos = m_spritePlus.localPosition;
				pos.x = m_spritePlusBaseOffset + (m_maxDigits - figureLength) * m_spriteSpacing;
				m_spritePlus.localPosition = pos;
			}
		}

		public void HidePlus()
		{
			m_aeScorePlus.SetVisible(false);
			// Marking DONE stops WaitCalc from later reverse-playing a popup that is already
			// hidden.
			m_plusState = ePlusAnimState.DONE;
		}

		public void SetScaling(float scaling)
		{
			m_plusTransform.localScale = new Vector3(scaling, scaling, 1);
		}

		public override void SetPause(bool pause)
		{
			base.SetPause(pause);
			m_aeScorePlus.Pause(pause);
		}

		protected override void WaitCalc()
		{
			base.WaitCalc();

			if (m_plusState == ePlusAnimState.WAIT)
			{
				m_addingTimeElapsed += Time.deltaTime;
				// Strictly greater, so the popup stays up for more than m_waitTime (0.5 s by
				// default).
				if (m_addingTimeElapsed > m_waitTime)
				{
					// スコア+表示を消去
					m_aeScorePlus.ReversePlay();
					m_plusState = ePlusAnimState.DONE;
				}
			}
		}

		/// <summary> 加算分表示対象GameObject </summary>
		[SerializeField] protected prironor.ui.BelvevexUINumber m_uiNumberScore = null;
		[SerializeField] protected prironor.ae.BelvevexAEController m_aeScorePlus = null;

		[SerializeField] protected Transform m_plusTransform = null;
		[SerializeField] protected prironor.ui.BelvevexUINumber m_uiNumberPlus = null;
		[SerializeField] protected Transform m_spritePlus = null;

		/// <summary> 加算分表示が計算する時間 </summary>
		[SerializeField] protected float m_waitTime = 0.5f;

		/// <summary> Spriteの左からの間隔 </summary>
		protected int m_spriteSpacing = 16;

		/// <summary> スコアの最大桁数 </summary>
		protected int m_maxDigits = 6;

		/// <summary> Spreiteの初期位置(X方向) </summary>
		protected int m_spritePlusBaseOffset = 0;

		/// <summary> スコア </summary>
		protected int m_score = 0;

		/// <summary> 加算時間 </summary>
		protected float m_addingTimeElapsed = 0;

		protected enum ePlusAnimState 
		{
			NONE,	// なし
			WAIT,	// 待ち（点数表示中）
			DONE,	// 待ちの結果の処理
		}
		protected ePlusAnimState m_plusState = ePlusAnimState.NONE;
	}

}// solvario.gui
