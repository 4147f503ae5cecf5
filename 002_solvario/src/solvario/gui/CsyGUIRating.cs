/*
 * Shows a rating sprite that hides itself after a set time, either straight away or by flipping
 * from an old rating to a new one. The flip coroutine squashes the sprite's vertical scale to
 * zero, swaps the sprite index, then grows it back. Each Show overload stops running coroutines
 * first, so a stale flip cannot swap the sprite later. WaitCalc, called through the base class,
 * advances the action queue and hides the display once the state's elapsed time reaches the show
 * time.
 */
using UnityEngine;
using System.Collections;

namespace solvario.gui
{
	public class CsyGUIRating : CsyGUIBaseAE
	{
		/************************************************************
		  public member methods
		 *************************************************************/
		/// <summary> 初期化 </summary>
		public override void Init()
		{
			if (m_initialized)
			{
				return;
			}

			// 基底呼出し
			base.Init();

			// 最初は非表示
			this.gameObject.SetActive(false);
		}

		///	<summary> 表示 </summary>
		public void Show(CsyNoteRating.eType ratingType)
		{
			m_sprite.SetSpriteIndex((int)ratingType);
			m_switchRating = CsyNoteRating.eType.NONE;

			// Stops any flip in progress, which may have left the sprite squashed; the scale reset
			// below undoes that.
			StopAllCoroutines();

			// 縦幅を戻す
			m_sprite.transform.localScale = new Vector3(1, 1, 1);

			Show();
		}

		///	<summary> 表示 </summary>
		public void Show(CsyNoteRating.eType ratingOld, CsyNoteRating.eType ratingNew)
		{
			m_sprite.SetSpriteIndex((int)ratingOld);
			m_switch = true;
			m_switchState = 0;
			m_switchRating = ratingNew;
			m_sprite.SetSpriteIndex((int)ratingOld);

			Show();

			StopAllCoroutines();
			// Started after Show(): Unity will not start a coroutine on an inactive GameObject,
			// which is the state Init leaves it in.
			StartCoroutine(Flip());
		}

		public IEnumerator Flip()
		{
			float timeElapsed = 0;
			while (timeElapsed < m_flipStartTime)
			{
				timeElapsed += Time.deltaTime;
				yield return null;
			}

			// With the default 0.2 s delay and 0.2 s duration, scale falls from 1 at 0.2 s to 0 at
			// 0.4 s; at 0.3 s it is 1 - 0.1/0.2 = 0.5.
			while (timeElapsed < m_flipDuration + m_flipStartTime)
			{
				timeElapsed += Time.deltaTime;
				float scale = 1 - ((timeElapsed - m_flipStartTime) / m_flipDuration);
				scale = Mathf.Clamp(scale, 0, 1);
				m_sprite.transform.localScale = new Vector3(1, scale, 1);
				yield return null;
			}
			// Swapped while the sprite is flat, then grown back to full height by 0.6 s with the
			// defaults.
			m_sprite.SetSpriteIndex((int)m_switchRating);
			while (timeElapsed < m_flipDuration * 2 + m_flipStartTime)
			{
				timeElapsed += Time.deltaTime;
				float scale = (timeElapsed - m_flipStartTime - m_flipDuration) / m_flipDuration;
				scale = Mathf.Clamp(scale, 0, 1);
				m_sprite.transform.localScale = new Vector3(1, scale, 1);
				yield return null;
			}

			// Frame steps overshoot the end time, so the clamp and this final set leave the scale
			// at exactly 1.
			m_sprite.transform.localScale = new Vector3(1, 1, 1);
		}

		/************************************************************
		  protected/private member methods
		 *************************************************************/
		protected override void WaitCalc() 
		{
			base.WaitCalc();
			
			m_queue.Update();

			if (m_timeElapsedState >= m_timeShow)
			{
				Hide();
			}
		}

		/************************************************************
		  protected/private member variables
		 *************************************************************/
		/// <summary> Sprite表示先 </summary>
		[SerializeField] protected prironor.ui.BelvevexUISpriteAnimator m_sprite = null;

		/// <summary> Spriteを切り替えるか</summary>
		protected bool m_switch = false;
		/// <summary> Spriteを切り替えた場合の差分を格納 </summary>
		protected int m_switchState = 0;
		/// <summary> Spriteを切り替える場合の評価を格納 </summary>
		protected CsyNoteRating.eType m_switchRating = CsyNoteRating.eType.NONE;

		/// <summary> Spriteを表示する時間 </summary>
		[SerializeField] protected float m_timeShow = 2.0f;

		[SerializeField] protected float m_flipStartTime = 0.2f;
		[SerializeField] protected float m_flipDuration = 0.2f;

		/// <summary> アニメシーケンス管理用 </summary>
		protected prironor.act.BelvevexActionQueue m_queue = new prironor.act.BelvevexActionQueue();
	}

}// solvario.gui
