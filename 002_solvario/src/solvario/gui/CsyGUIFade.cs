using UnityEngine;

namespace solvario.gui
{
	/// <summary>
	/// Full-screen cover that fades in on Show (WAIT once opaque) and out on Hide (DONE once
	/// clear), each over FadeTime seconds.
	/// </summary>
	public class CsyGUIFade : CsyGUIBase
	{
		/************************************************************
		  public member methods
		 *************************************************************/
		/// <summary>
		/// A cover set to show on init starts opaque and waiting, so a Hide fades it out.
		/// </summary>
		public override void Init()
		{
			if (m_initialized)
			{
				return;
			}
			base.Init();

			if (m_showOnInit)
			{
				gameObject.SetActive(true);
				SetAlpha(1);
				SwitchState(eState.WAIT);
			}
			else
			{
				gameObject.SetActive(false);
			}
		}

		/// <summary> フェード時間（秒） </summary>
		public float FadeTime
		{
			get { return m_fadeTime; }
			set { m_fadeTime = value; }
		}

		/************************************************************
		  protected/private member methods
		 *************************************************************/
		protected override void OnShowStart()
		{
			base.OnShowStart();
			SetAlpha(0);
		}

		protected override void ShowCalc()
		{
			// A fade time of 0 or less turns the cover on at once.
			float rate = (m_fadeTime > 0) ? m_timeElapsedState / m_fadeTime : 1;
			SetAlpha(Mathf.Clamp01(rate));
			if (rate >= 1)
			{
				SwitchState(eState.WAIT);
			}
		}

		protected override void HideCalc()
		{
			float rate = (m_fadeTime > 0) ? m_timeElapsedState / m_fadeTime : 1;
			SetAlpha(1 - Mathf.Clamp01(rate));
			if (rate >= 1)
			{
				SwitchState(eState.DONE);
			}
		}

		protected void SetAlpha(float alpha)
		{
			Color color = m_sprite.color;
			color.a = alpha;
			m_sprite.color = color;
		}

		/************************************************************
		  protected/private member variables
		 *************************************************************/
		[SerializeField] protected SpriteRenderer m_sprite = null;

		/// <summary> 初期化時に表示しておくか </summary>
		[SerializeField] protected bool m_showOnInit = false;

		/// <summary> フェード時間（秒） </summary>
		[SerializeField] protected float m_fadeTime = 0.5f;
	}

}// solvario.gui
