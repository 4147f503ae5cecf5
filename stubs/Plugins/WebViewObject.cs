// Stand-in for unity-webview (GREE's WebViewObject, a web page shown over the Unity view): the
// members the game calls. Nothing is drawn and no page is fetched; it keeps the URL it was asked to
// load and whether it is shown, so they can be read back.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	string m_url;
	bool m_visibility;

	/// <summary>cb receives the messages the page sends; no page runs here, so none comes.</summary>
	public void Init(Action<string> cb)
	{
	}

	public void LoadURL(string url)
	{
		m_url = url;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void SetVisibility(bool v)
	{
		m_visibility = v;
	}

	public bool GetVisibility()
	{
		return m_visibility;
	}

	/// <summary>The last URL given to LoadURL.</summary>
	public string GetURL()
	{
		return m_url;
	}
}
