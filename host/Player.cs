// The player's part for the start and the tests: taps what the current screen waits for.
using System.Linq;
using prironor.ui;
using UnityEngine;

public static class Player
{
	/// <summary>A tap on a button, as the event system reports it when the touch lands on the button and lifts.</summary>
	public static void Tap(BelvevexUIButtonAdvanced button)
	{
		var touch = new UITouch { position = Camera.main != null ? (Vector2)Camera.main.WorldToScreenPoint(button.transform.position) : Vector2.zero };
		touch.Begin();
		button.OnTouchDown(touch, Vector3.zero);
		touch.End();
		Engine.Frame();
	}

	/// <summary>A tap anywhere on the screen (screens that wait for any touch).</summary>
	public static void TapScreen()
	{
		Input.SetMousePosition(new Vector3(Screen.width / 2, Screen.height / 2, 0f));
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Engine.Frame();
	}

	/// <summary>
	/// Answers what the screen waits for: an open dialog's first (left, OK/yes) button, the web view's first button
	/// (agree), else a tap on the screen now and then. Returns whether it tapped.
	/// </summary>
	public static bool Step(int frame)
	{
		TortezaDialogManager dialog = Object.FindObjectsOfType<TortezaDialogManager>().FirstOrDefault(d => d.IsOpen() && d.m_button_tbl.Length > 0 && d.m_button_tbl[0].gameObject.activeInHierarchy);
		if (dialog != null) { Tap(dialog.m_button_tbl[0]); return true; }
		TortezaWebViewManager web = Object.FindObjectsOfType<TortezaWebViewManager>().FirstOrDefault(w => w.GetView());
		if (web != null && frame % 30 == 0) { web.SendMessage("TouchButton", 0); return true; }
		if (frame % 60 == 0) { TapScreen(); return true; }
		return false;
	}
}
