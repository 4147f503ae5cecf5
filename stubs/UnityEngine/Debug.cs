// Stand-in for the Unity engine: Debug writes to a TextWriter the host may set (silent while it is null).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Where the log goes; null keeps the log silent.</summary>
		public static System.IO.TextWriter Output;

		/// <summary>The host plays the editor, where this is true.</summary>
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
		public static void LogException(Exception exception, Object context) { Write("Exception: ", exception); }

		public static void Assert(bool condition) { if (!condition) Write("Error: ", "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write("Error: ", message); }

		// Nothing is drawn.
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f) { }

		static void Write(string prefix, object message)
		{
			System.IO.TextWriter output = Output;
			if (output == null) return;
			lock (output) {
				output.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
			}
		}
	}
}
