/*
 * Models a touch point that shows by playing its in-animation forward and hides by playing it in
 * reverse. Press and release events are logged and forwarded to a single listener set through
 * SetListener. Keys 1 and 2 trigger Show and Hide.
 */
using UnityEngine;
using prironor.ae;

public class CssSpritePoint : MonoBehaviour
{
	public interface IssListener
	{
		void OnPress(CssSpritePoint spritePoint);
		void OnRelease(CssSpritePoint spritePoint);
	}
	
	[SerializeField]
	protected BelvevexAEController m_aeIn = null;
	[SerializeField]
	protected BelvevexAEController m_aeOut = null;
	/// <summary>
	/// Each SetListener call replaces the previous listener, and setting it to null stops
	/// forwarding.
	/// </summary>
	protected IssListener m_listener = null;
	
	public CssPlayerNode PlayerNode
	{
		get;
		set;
	}
	
	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			Show();
		}
		
		if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			Hide();
		}
	}
	
	public void Init()
	{
	}
	
	public void Show()
	{
		m_aeIn.Play();
	}
	
	public void Hide()
	{
		m_aeIn.ReversePlay();
	}
	
	public void OnPress()
	{
		Debug.Log(name + " OnPress");
		
		Debug.Log(name + " OnPress");
		
		if (m_listener != null)
		{
			m_listener.OnPress(this);
		}
	}

	public void OnRelease()
	{
		Debug.Log(name + " OnRelease");
		
		if (m_listener != null)
		{
			m_listener.OnRelease(this);
		}
	}
	
	public void SetListener(IssListener listener)
	{
		m_listener = listener;
	}
}
