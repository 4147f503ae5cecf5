/*
 * Tutorial message window whose size, local position and rich-text message are set through its
 * serialized rect and text fields. It starts inactive after one-time initialization, can toggle a
 * touch-sign animation's visibility, and plays an optional sound when showing starts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace solvario.gui
{
	public class CsyGUITutorialWindow : CsyGUIBaseAE
	{
		[SerializeField]
		private Text m_textMessage;
		[SerializeField]
		private UnityEngine.RectTransform m_windowRect;
		[SerializeField]
		private prironor.ae.BelvevexAEController m_aeTouchSignWait;
		[SerializeField]
		private AudioClip m_soundOnShow;
		//========== public ==========
		public override void Init()
		{
			if(m_initialized == true)return;
			base.Init();
			this.gameObject.SetActive(false);
		}
		public void SetSize(float width, float height)
		{
			m_windowRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
			m_windowRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
		}

		public void SetPos(Vector3 position)
		{
			m_windowRect.localPosition = position;
		}

		public void SetMessage(string message)
		{
			// Rich text is enabled before the text is assigned, so markup tags in the message are
			// rendered rather than shown literally.
			m_textMessage.supportRichText = true;
			m_textMessage.text = message;
		}

		public void TouchSignShow()
		{
			m_aeTouchSignWait.SetVisible(true);
		}

		public void TouchSignHide()
		{
			m_aeTouchSignWait.SetVisible(false);
		}

		//========== protected ==========
		protected override void OnShowStart()
		{
			base.OnShowStart();
			if (m_soundOnShow != null)
			{
				prironor.audio.BelvevexAudioManager.Play2D(m_soundOnShow, false);
			}
		}
	}
}
