using System;

namespace qualanex.entity
{
	/// <summary>
	/// ãã¼ã«ã«ã§ä¿ãããããã·ã¥éç¥è¨­å®
	/// </summary>
	[Serializable]
	public class NotificationLocal
	{
		/// <summary>
		/// ãã¼ã¿OSæå®ç¡ã
		/// </summary>
		public const int DEVICE_PF_COMMON = -1;

		/// <summary>
		/// ãã¼ã¿OSæå®Android
		/// </summary>
		public const int DEVICE_PF_ANDROID = 0;

		/// <summary>
		/// ãã¼ã¿OSæå®iOS
		/// </summary>
		public const int DEVICE_PF_IOS = 1;

		public int id;
		/// <summary>
		/// Takes a DEVICE_PF_ value. An unset field stays 0, which reads as Android rather than as
		/// the -1 common value.
		/// </summary>
		public int devicePf;
		public DateTime fireDate;
		public string title;
		public string text;
		public bool displayIcon;
		public string alertText;
		public bool enabled;
	}
}
