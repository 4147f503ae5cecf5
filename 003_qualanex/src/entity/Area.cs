/*
 * Describes one area with its missions, active hour windows, boost and bingo board, plus type
 * codes 0 to 7, of which 2 to 7 are event kinds. All four reference fields are null until
 * assigned.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class Area
	{
		public const int TYPE_NORMAL = 0;
		public const int TYPE_LIVE = 1;
		public const int TYPE_EVENT_MARATHON = 2;
		public const int TYPE_EVENT_CHALLENGE = 3;
		public const int TYPE_EVENT_BINGO = 4;
		public const int TYPE_EVENT_VS = 5;
		public const int TYPE_EVENT_MUSIC = 6;
		public const int TYPE_EVENT_HARD = 7;

		public System.Collections.Generic.List<Mission> missionList;
		public System.Collections.Generic.List<AreaActiveTime> areaActiveTimeList;
		public AreaBoost areaBoost;
		public Bingo bingo;
		public int id;
		public int type;
		public string name;
		public int orderNo;
		public bool newly;
		/// <summary>
		/// Unset dates default to DateTime.MinValue.
		/// </summary>
		public System.DateTime startDate;
		public System.DateTime endDate;
		/// <summary>
		/// Stored as a string, unlike the int dayOfWeek in AreaBoost and CardBoost, so the two
		/// can't be compared directly.
		/// </summary>
		public string dayOfWeek;
		public int reqAreaId;
		public int reqStoryNo;
		public int upStoryNo;
		public bool onlyOnce;
		public int bossMissionCount;
		public int eventId;
	}
}
