/*
 * Carries the UserDeck list with noData and ngword flags, and success defaults to true.
 */
using System;
using System.Collections.Generic;
using qualanex.entity;

namespace qualanex.response {
	[System.Serializable]
	public class DeckResponse {
	    public List<UserDeck> userDeckList;

	    public bool noData;

	    public bool ngword;
	    
	    public bool success = true;
	}
}
