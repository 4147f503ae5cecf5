using System;
using UnityEngine;
using UnityEngine.UI;

namespace solvario.gui
{
	/// <summary>
	/// Message dialog with up to three buttons. Two buttons use slots 0 and 1, a single button
	/// uses slot 2; the pressed slot index goes to the callback.
	/// </summary>
	public class CsyGUIDialog : CsyGUIBaseAE
	{
		/// <summary> ボタン文字のSprite番号 </summary>
		public enum eButtonFontSprite
		{
			OK,
			STOP,
			BUY,
			NO,
			YES,
		}

		/// <summary> 一つボタンの時に使うボタン </summary>
		protected const int SINGLE_BUTTON_IDX = 2;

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

			for (int i = 0; i < m_button.Length; i++)
			{
				m_button[i].Init();
			}

			// 最初は非表示
			gameObject.SetActive(false);
		}

		public void SetMessage(string message)
		{
			m_textMessage.text = message;
		}

		public void SetButtonFontSprite(int idx, eButtonFontSprite sprite)
		{
			m_buttonFont[idx].SetSpriteIndex((int)sprite);
		}

		/// <summary>
		/// One button shows only slot 2; any other count shows slots 0 to count-1.
		/// </summary>
		public void SetButtonCount(int count)
		{
			for (int i = 0; i < m_button.Length; i++)
			{
				bool visible;
				if (count == 1)
				{
					visible = (i == SINGLE_BUTTON_IDX);
				}
				else
				{
					visible = (i < count && i != SINGLE_BUTTON_IDX);
				}
				m_button[i].SetVisible(visible);
				m_button[i].Enabled = visible;
			}
		}

		public void SetCallback(Action<int> callback)
		{
			m_callback = callback;
		}

		public void ClearCallbacks()
		{
			m_callback = null;
		}

		/// <summary> ボタン押下（ボタンのCLICKから呼ぶ） </summary>
		public void OnButtonClick(int id)
		{
			// Presses with no callback set, or after ClearCallbacks, are ignored.
			if (m_callback != null)
			{
				m_callback(id);
			}
		}

		/************************************************************
		  protected/private member methods
		 *************************************************************/
		protected override void OnShowStart()
		{
			base.OnShowStart();
			// Buttons are reset on every show so an earlier press state does not carry over.
			for (int i = 0; i < m_button.Length; i++)
			{
				m_button[i].Restart();
			}
		}

		/************************************************************
		  protected/private member variables
		 *************************************************************/
		[SerializeField] protected Text m_textMessage = null;

		/// <summary> ボタン（0,1:二つボタン 2:一つボタン） </summary>
		[SerializeField] protected prironor.ui.BelvevexUIButtonAdvanced[] m_button = null;

		/// <summary> ボタン文字 </summary>
		[SerializeField] protected prironor.ui.BelvevexUISpriteAnimator[] m_buttonFont = null;

		protected Action<int> m_callback;
	}

}// solvario.gui
