/*
 * Carries favorite history and three status flags, and success is true by default, so a failure
 * must clear it explicitly.
 */
using System;
using System.Collections.Generic;
using qualanex.entity;

namespace qualanex.response {
    [System.Serializable]
	public class AvatarResponse {
	    
	    public bool noData;

	    public bool useLeader;

        public bool notMatchFavorite;

        public List<HistoryAvatarMemberFavorite> historyAvatarMemberFavoriteList;

	    public bool success = true;
	}
}
