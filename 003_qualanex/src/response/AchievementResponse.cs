/*
 * Carries a UserAchievement list and a noItem flag, and success starts as true unless set false.
 */
using System;
using System.Collections.Generic;
using qualanex.entity;

namespace qualanex.response {
    [System.Serializable]
	public class AchievementResponse  {
	    
	    public List<UserAchievement> userAchievementList;

	    public bool noItem;

	    public bool success = true;
	}
}
