// Stand-in for the Unity engine: immediate-mode GUI (nothing is drawn, no button is ever pressed).
namespace UnityEngine
{
	public class GUILayoutOption { }

	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
	}

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
	}

	public static class GL
	{
		public static void InvalidateState() { }
	}
}
