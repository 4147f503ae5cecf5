/*
 * Describes an event with its item, card and movie lists, separate view and event date ranges,
 * point item and music ids, and detail page settings. Unset DateTime fields default to
 * DateTime.MinValue, and the lists default to null.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class Event
	{
		/// <summary>
		/// Platform codes use -1 for all, so 0 means Android only.
		/// </summary>
		public const int DEVICE_PF_ALL = -1;
		public const int DEVICE_PF_ANDROID = 0;
		public const int DEVICE_PF_IOS = 1;
		public const int TYPE_NORMAL = 0;
		public const int TYPE_DETAIL_IMAGE1 = 1;
		public const int TYPE_DETAIL_IMAGE2 = 2;

		public System.Collections.Generic.List<EventItem> eventItemList;
		public System.Collections.Generic.List<EventCard> eventCardList;
		public System.Collections.Generic.List<EventMovie> eventMovieList;
		public int id;
		public int orderNo;
		public int type;
		public string title;
		public System.DateTime titleDate;
		public string text;
		public bool textTagValid;
		public System.DateTime startViewDate;
		public System.DateTime endViewDate;
		public System.DateTime startEventDate;
		public System.DateTime endEventDate;
		public int pointItemId;
		public int pointMusicId;
		public bool viewLineup;
		public bool viewRanking;
		public int detailTemplateType;
		public string detailImagePath1;
		public string detailImagePath2;
		public string detailUrl;
		public bool enabled;
	}
}
