using UnityEngine;

namespace solvario.gui
{
	/// <summary>
	/// Card skill cut-in: the card picture, the skill message and, for skills with a duration,
	/// the seconds left. A one-shot skill hides itself after m_timeShowOneShot.
	/// </summary>
	public class CsyGUICardSkill : CsyGUIBaseAE
	{
		/************************************************************
		  public member methods
		 *************************************************************/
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

		/// <summary>
		/// A one-shot skill has no remaining time, so its timer is hidden.
		/// </summary>
		public void SetOneShot(bool oneShot)
		{
			m_oneShot = oneShot;
			m_numberTime.gameObject.SetActive(!oneShot);
		}

		public void SetCardSprite(Sprite sprite)
		{
			m_spriteCard.sprite = sprite;
		}

		/// <summary> メッセージ（eSkillSuperTypeの値） </summary>
		public void SetMessage(int superType)
		{
			m_spriteMessage.SetSpriteIndex(superType);
		}

		/// <summary> 残り時間（秒） </summary>
		public void UpdateTime(int sec)
		{
			m_numberTime.SetValue(sec);
		}

		/// <summary> 発動演出をもう一度再生 </summary>
		public void Activate()
		{
			Show();
		}

		/************************************************************
		  protected/private member methods
		 *************************************************************/
		protected override void WaitCalc()
		{
			base.WaitCalc();

			if (m_oneShot && m_timeElapsedState >= m_timeShowOneShot)
			{
				Hide();
			}
		}

		/************************************************************
		  protected/private member variables
		 *************************************************************/
		[SerializeField] protected SpriteRenderer m_spriteCard = null;
		[SerializeField] protected prironor.ui.BelvevexUISpriteAnimator m_spriteMessage = null;
		[SerializeField] protected prironor.ui.BelvevexUINumber m_numberTime = null;

		/// <summary> ワンショット時の表示時間 </summary>
		[SerializeField] protected float m_timeShowOneShot = 1.5f;

		protected bool m_oneShot = false;
	}

}// solvario.gui
