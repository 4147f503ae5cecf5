// The player's part for the start and the tests: taps what the current screen waits for.
using System.Linq;
using System.Reflection;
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

	static object Get(object o, string field)
	{
		return o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
	}

	/// <summary>The new player's screen (flow 3): types a name, keeps the offered birthday and home town, confirms.</summary>
	static bool NewPlayer(LanrarelFlowFirstPlayerInfo info)
	{
		string step = Get(info, "m_now_flow").ToString();
		if (step == "NameInput") { info.m_keyboard_manager.EndEditEvent(Name); return true; }
		// the screen's buttons: 0 name OK, 1 birthday OK, 3 home town OK, 5 confirm OK, 9 name field
		int button = step == "Name" ? ((string)Get(info, "m_player_name") == "" ? 9 : 0) : step == "Birth" ? 1 : step == "Place" ? 3 : step == "Check" ? 5 : -1;
		if (button < 0) return false;
		Tap(info.m_ui_btn_tbl[button]);
		return true;
	}

	/// <summary>The favourite-member screen (flows 5, 504): picks the first member, then sets.</summary>
	static bool Favourite(TortezaFlowExtOshiChange oshi)
	{
		// buttons 0..5: the members, 6: set
		Tap(oshi.m_ui_btn_tbl[(int)Get(oshi, "m_push_member_cnt") == 0 ? 0 : 6]);
		return true;
	}

	/// <summary>The name the player types.</summary>
	public static string Name = "Player";

	/// <summary>
	/// Answers what the screen waits for: an open dialog's first (left, OK/yes) button, the web view's first button
	/// (agree), the tutorial's pad, the title's touch, the new player's entries, the first favourite member.
	/// Returns whether it tapped.
	/// </summary>
	public static bool Step(int frame)
	{
		TortezaDialogManager dialog = Object.FindObjectsOfType<TortezaDialogManager>().FirstOrDefault(d => d.IsOpen() && d.m_button_tbl.Length > 0 && d.m_button_tbl[0].gameObject.activeInHierarchy);
		if (dialog != null) { Tap(dialog.m_button_tbl[0]); return true; }
		TortezaWebViewManager web = Object.FindObjectsOfType<TortezaWebViewManager>().FirstOrDefault(w => w.GetView());
		if (web != null && frame % 30 == 0) { web.SendMessage("TouchButton", 0); return true; }
		if (frame % 30 != 0) return false;
		// the pad of the tutorial live or the rhythm tutorial, up while a step waits for a tap
		var tutorial = Object.FindObjectOfType<solvario.CsyTutorialController>();
		var pad = tutorial != null ? (BelvevexUIButtonAdvanced)Get(tutorial, "m_pad") : null;
		if (pad != null && pad.gameObject.activeInHierarchy) { Tap(pad); return true; }
		var info = Object.FindObjectOfType<LanrarelFlowFirstPlayerInfo>();
		if (info != null) return NewPlayer(info);
		var oshi = Object.FindObjectOfType<TortezaFlowExtOshiChange>();
		if (oshi != null) return Favourite(oshi);
		// the title's full-screen touch area, as the scene joined it to its handler
		TortezaFlowTitle title = Object.FindObjectOfType<TortezaFlowTitle>();
		if (title == null) return false;
		title.SendMessage("ScreenTouch");
		return true;
	}
}
