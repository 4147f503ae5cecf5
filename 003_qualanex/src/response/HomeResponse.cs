/*
 * Holds the home-screen data: event, information, achievement and limited login-bonus lists,
 * unread and box counts, beginner flags and nowDate. success defaults to true and invalidData
 * marks a rejected request.
 */
using System;
using System.Collections.Generic;
using qualanex.entity;
using qualanex.response.common;

namespace qualanex.response
{
	[Serializable]
	public class HomeResponse
	{
		public bool success = true;

		public List<Event> eventList;

		public long userEventId;

		public List<Information> informationList;

		public int unreadInfoCount;

		public int userBoxCount;

		public List<UserAchievement> userAchievementList;

		public bool beginner;

		public bool existBeginner;

		public DateTime nowDate;

		public long historyMovieDownloadId;

		public bool invalidData;

		public List<LoginBonusData> loginBonusDataLimitedList;
	}
}
