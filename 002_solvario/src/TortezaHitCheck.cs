/*
 * Keeps the last pressed and clicked button numbers for polling; both read 0 before any call and
 * -1 after a reset.
 */
using UnityEngine;

public class TortezaHitCheck : MonoBehaviour
{
	private int m_press;
	private int m_click;

	public void ButtonPress( int no )
	{
		m_press	= no;
	}

	public void ButtonClick( int no )
	{
		m_click	= no;
	}

	public int GetPressNo()
	{
		return m_press;
	}

	public int GetClickNo()
	{
		return m_click;
	}

	public void ResetPressNo()
	{
		m_press = -1;
	}

	public void ResetClickNo()
	{
		m_click = -1;
	}
	
	void Start()
	{
	
	}

	void Update()
	{
	
	}
}
