/*
 * Carries friend data, namely the UserFriend list, limit and state flags, a UserMeta and favorite
 * history, in one serializable object.
 */
using System;
using System.Collections.Generic;
using qualanex.entity;

namespace qualanex.response {
	[System.Serializable]
	public class FriendResponse {

		private const long serialVersionUID = 1L;

	    public bool myFriendCode;
	    
	    public bool noUser;
	    
	    public List<UserFriend> userFriendList;
	    
	    /** 相手の所持数ともち数がすでに上限になったとき */
	    public bool maxFriendByTargetUser;
	    
	    /** もち数が上限になったとき */
	    public bool maxFriendByFrom;
	    
	    /** 相手の申請数が上限になったとき */
	    public bool maxOfferFriendByTargetUser;
	    
	    public bool alreadyChangeState;
	    
	    /// <summary>
	    /// Holds a plain int, and no constants in this class restrict its range.
	    /// </summary>
	    public int friendState;
	    
	    public UserMeta userMeta;

		public List<HistoryAvatarMemberFavorite> historyAvatarMemberFavoriteList;
	    
	    /// <summary>
	    /// Starts as true, so a response reports success unless the failing path sets it false.
	    /// </summary>
	    public bool success = true;
	    
	}
}
