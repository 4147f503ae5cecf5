/*
 * Describes one notice with view dates, popup and line display flags, a type code, a reward id and
 * an optional detail URL.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class Information
	{
		/// <summary>
		/// Same platform codes as Event, with -1 for all platforms.
		/// </summary>
		public const int DEVICE_PF_ALL = -1;
		public const int DEVICE_PF_ANDROID = 0;
		public const int DEVICE_PF_IOS = 1;

		public const int TYPE_EVENT = 0;
		public const int TYPE_PROBLEM = 1;
		public const int TYPE_INFO = 2;
		/// <summary>
		/// TYPE_NULL is code 3, not 0; a new instance has type 0, which is TYPE_EVENT.
		/// </summary>
		public const int TYPE_NULL = 3;
		public const int POPUP_TYPE_EVENT = 0;
		public const int POPUP_TYPE_INFO = 1;
		public const int POPUP_TYPE_URL = 2;
		public int id;
		public System.DateTime targetDate;
		public string title;
		public string text;
		public System.DateTime startViewDate;
		public System.DateTime endViewDate;
		public bool enabled;
		public bool popupView;
		public int popupType;
		public bool lineView;
		public bool newFlag;
		public int type;
		public int rewardId;
		public bool withImage;
		public bool beginner;
		public string detailUrl;
		public bool authParam;
	}
}
