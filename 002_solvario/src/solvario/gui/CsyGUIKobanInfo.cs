using System;
using UnityEngine;
using UnityEngine.UI;

namespace solvario.gui
{
	/// <summary>
	/// One row of the koban shop: product name, coin count and price, and a buy button that
	/// reports the row id.
	/// </summary>
	public class CsyGUIKobanInfo : MonoBehaviour
	{
		protected const string STR_KOBAN_COUNT = "枚";
		protected const string STR_PRICE = "円";

		public void Setup(string name, int count, int price, int id)
		{
			m_id = id;
			m_textName.text = name;
			m_textCount.text = count + STR_KOBAN_COUNT;
			m_textPrice.text = price + STR_PRICE;

			// Rows are made from a prefab at run time, so the button is joined here, once.
			if (!m_buttonJoined)
			{
				m_buttonBuy.AddInputDelegate(prironor.ui.eEventType.CLICK, OnButtonBuyClick);
				m_buttonJoined = true;
			}
		}

		public void SetBuyCallback(Action<int> callback)
		{
			m_callbackBuy = callback;
		}

		public void OnButtonBuyClick()
		{
			if (m_callbackBuy != null)
			{
				m_callbackBuy(m_id);
			}
		}

		[SerializeField] protected Text m_textName = null;
		[SerializeField] protected Text m_textCount = null;
		[SerializeField] protected Text m_textPrice = null;
		[SerializeField] protected prironor.ui.BelvevexUIButtonAdvanced m_buttonBuy = null;

		protected int m_id;
		protected bool m_buttonJoined = false;
		protected Action<int> m_callbackBuy;
	}

}// solvario.gui
