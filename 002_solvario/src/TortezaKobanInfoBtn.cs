/*
 * Wraps a button and a table of text fields, lets callers set or show texts by index, and reports
 * touches through a flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class TortezaKobanInfoBtn : MonoBehaviour
{
	public prironor.ae.BelvevexAEController m_ae;
	public TortezaTextBase[] m_text_tbl;
	public CguiBtnBase m_btn;

	private bool m_touch_button_flg;
	private int m_btn_id;

	void Start () {
		m_touch_button_flg = false;
	}

	public void SetCanvas(GameObject obj)
	{
		for (int i = 0; i < m_text_tbl.Length; i++) {
			m_text_tbl [i].SetCanvasParentFalse (true);
		}
	}

	public void SetText(int no,string text)
	{
		m_text_tbl[no].SetText (text);
	}

	public void TextEnable(int no,bool flg)
	{
		m_text_tbl [no].SetEnable (flg);
	}

	public void TextAllEnable(bool flg)
	{
		for (int i = 0; i < m_text_tbl.Length; i++) {
			TextEnable (i, flg);
		}
	}

	public void ButtonOpen()
	{
		m_btn.Open ();
	}

	void TouchButton()
	{
		m_touch_button_flg = true;
	}

	public void SetBtnId(int id)
	{
		m_btn_id = id;
	}

	public int GetBtnId()
	{
		return m_btn_id;
	}

	/// <summary>
	/// Reading the flag clears it, so each touch is reported once.
	/// </summary>
	public bool GetTouchButton()
	{
		bool ret = false;
		ret = m_touch_button_flg;
		m_touch_button_flg = false;
		return ret;
	}
}
