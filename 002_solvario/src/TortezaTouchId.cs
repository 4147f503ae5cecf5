/*
 * Holds a number and a one-shot touch flag: TouchButton sets the flag, and GetTouchButton returns
 * it and clears it, so each touch is reported once.
 */
using UnityEngine;

public class TortezaTouchId : MonoBehaviour {
	public int	m_no;
	
	private bool				m_touch_flg;
	
	void Start()
	{
		m_touch_flg = false;
	}
	
	//----------------------------
	void TouchButton()	// シューリング直書き
	{
		m_touch_flg = true;
	}

	public bool GetTouchButton()
	{
		bool rtn = m_touch_flg;
		m_touch_flg = false;
		return rtn;
	}
	
	//---
	public int No
	{
		set
		{
			m_no = value;
		}
		get
		{
			return m_no;
		}
	}
}
