/*
 * Summary record of a user that carries the selected deck object, a list of avatar members and
 * basic profile fields.
 */
using System;
using System.Collections.Generic;

namespace qualanex.entity
{
	public class UserMeta
	{
		/// <summary>
		/// Deck object, kept separately from the int selectUserDeckId below.
		/// </summary>
		public UserDeck selectUserDeck;
		public List<UserAvatarMember> userAvatarMemberList;
		public long id;
		public string name;
		public int lv;
		public string friendCode;

		/// <summary>
		/// UserDeck.idではなくUserDeck.noを保持しています
		/// </summary>
		public int selectUserDeckId;
		public int selectItemId;
		public int homeCity;
		public DateTime birthday;
		public string inviteCode;
		public DateTime lastPlayDate;
	}
}
