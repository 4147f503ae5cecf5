// Stand-in for the Unity engine: Input holds mouse, touch and key state that the host or a test sets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>The keys the game reads, with Unity's values.</summary>
	public enum KeyCode
	{
		None = 0, Return = 13, Escape = 27, Space = 32, Comma = 44, Period = 46,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Backslash = 92,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
	}

	public static class Input
	{
		static Vector3 s_mousePosition;
		static readonly bool[] s_mouse = new bool[3], s_mousePrev = new bool[3];
		static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_keysPrev = new HashSet<KeyCode>();
		static Touch[] s_touches = new Touch[0];

		public static bool multiTouchEnabled { get; set; } = true;

		public static Vector3 mousePosition { get { return s_mousePosition; } }

		public static bool GetMouseButton(int button) { return s_mouse[button]; }
		public static bool GetMouseButtonDown(int button) { return s_mouse[button] && !s_mousePrev[button]; }
		public static bool GetMouseButtonUp(int button) { return !s_mouse[button] && s_mousePrev[button]; }

		public static int touchCount { get { return s_touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static Touch GetTouch(int index) { return s_touches[index]; }

		public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_keys.Contains(key) && !s_keysPrev.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !s_keys.Contains(key) && s_keysPrev.Contains(key); }
		// Unity's key names for the letter keys ("z") name the same keys.
		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

		/// <summary>No axis is driven here (no wheel, no joystick).</summary>
		public static float GetAxis(string axisName) { return 0f; }

		// ---- set by the host or a test ----
		public static void SetMousePosition(Vector3 position) { s_mousePosition = position; }
		public static void SetMouseButton(int button, bool down) { s_mouse[button] = down; }
		public static void SetTouches(params Touch[] touches) { s_touches = touches == null ? new Touch[0] : (Touch[])touches.Clone(); }
		public static void SetKey(KeyCode key, bool down) { if (down) s_keys.Add(key); else s_keys.Remove(key); }

		/// <summary>
		/// Called by the frame loop after each frame: the current state becomes the previous one, so
		/// Down/Up hold for one frame. A touch lives on like a finger held still: Began and Moved
		/// become Stationary, Ended and Canceled touches are gone.
		/// </summary>
		public static void EndFrame()
		{
			Array.Copy(s_mouse, s_mousePrev, s_mouse.Length);
			s_keysPrev.Clear();
			s_keysPrev.UnionWith(s_keys);
			List<Touch> held = new List<Touch>();
			foreach (Touch t in s_touches) {
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
				Touch next = t;
				next.phase = TouchPhase.Stationary;
				held.Add(next);
			}
			s_touches = held.ToArray();
		}

		static KeyCode KeyFromName(string name)
		{
			KeyCode key;
			return name != null && name.Length == 1 && char.IsLetter(name[0]) && Enum.TryParse(name, true, out key) ? key : KeyCode.None;
		}
	}

	public enum TouchScreenKeyboardType { Default = 0 }

	/// <summary>An on-screen keyboard as plain state: the host may set text, done or wasCanceled.</summary>
	public class TouchScreenKeyboard
	{
		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; set; }
		public bool wasCanceled { get; set; }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default)
		{
			return new TouchScreenKeyboard { text = text, active = true };
		}
	}
}
