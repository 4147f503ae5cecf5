// Stand-in for the Unity engine: the device (Screen, SystemInfo, platform, quality settings).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>
	/// A phone screen: the game is laid out for 640x1136 (portrait menu, landscape or portrait song),
	/// so width and height follow the orientation the game sets, which starts as Portrait.
	/// </summary>
	public static class Screen
	{
		static int s_long = 1136, s_short = 640;

		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		static bool portrait
		{
			get {
				return orientation == ScreenOrientation.Portrait || orientation == ScreenOrientation.PortraitUpsideDown
					|| (orientation == ScreenOrientation.AutoRotation && !autorotateToLandscapeLeft && !autorotateToLandscapeRight);
			}
		}

		public static int width { get { return portrait ? s_short : s_long; } }
		public static int height { get { return portrait ? s_long : s_short; } }

		/// <summary>Sets the panel's size; the sides then follow the orientation.</summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_long = Math.Max(width, height);
			s_short = Math.Min(width, height);
		}
	}

	public static class SystemInfo
	{
		static string s_id, s_idPath;

		/// <summary>Made once per persistentDataPath and kept there in a file, like a device's own id.</summary>
		public static string deviceUniqueIdentifier
		{
			get {
				string path = Path.Combine(Application.persistentDataPath ?? "", "DeviceUniqueIdentifier.txt");
				if (s_id == null || s_idPath != path) {
					if (File.Exists(path)) {
						s_id = File.ReadAllText(path).Trim();
					} else {
						s_id = Guid.NewGuid().ToString("N");
						string dir = Path.GetDirectoryName(path);
						if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
						File.WriteAllText(path, s_id);
					}
					s_idPath = path;
				}
				return s_id;
			}
		}

		public static string deviceModel { get { return "PC"; } }

		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
	}

	public static class QualitySettings
	{
		/// <summary>0 (no vertical blank): frames tick at Application.targetFrameRate.</summary>
		public static int vSyncCount { get; set; }
	}
}
