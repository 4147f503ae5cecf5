/*
 * Describes one mission of an area with its difficulty and condition lists, a sub-label from 0 to
 * 6, a prerequisite mission id, flags, an event cost and bingo placement fields.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class Mission
	{
		public const int SUB_LABEL_NON = 0;
		public const int SUB_LABEL_BEGINNER = 1;
		public const int SUB_LABEL_MEDIUM = 2;
		public const int SUB_LABEL_MHIGH = 3;
		public const int SUB_LABEL_MECHANKO = 4;
		public const int SUB_LABEL_DOERYA = 5;
		public const int SUB_LABEL_DORASUGOI = 6;

		/// <summary>
		/// Both lists are null, not empty, until assigned.
		/// </summary>
		public System.Collections.Generic.List<MissionDifficulty> missionDifficultyList;
		public System.Collections.Generic.List<MissionCondition> missionConditionList;
		public int id;
		public int areaId;
		public int orderNo;
		public string title;
		public int subLabel;
		public bool newly;
		public int reqMissionId;
		public bool ready;
		public bool onlyOnce;
		public bool bossMission;
		public int eventCpCost;
		public string eventPointDisplay;
		public int bingoPosition;
		public int bingoDisplayNo;
	}
}
