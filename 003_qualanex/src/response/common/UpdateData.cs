/*
 * Serializable batch of player-state changes carried in WWWResponse.updateData: the user, full
 * lists of owned cards, voices, avatar members, parts, items and decks, plus/delete/update lists
 * for cards and avatar parts, and optional MasterData.
 */
using qualanex.entity;
using System;
using System.Collections.Generic;

namespace qualanex.response.common
{
	[Serializable]
	public class UpdateData
	{
		private const long serialVersionUID = 1L;

		public bool lvUp;

		public int friendNotifyCount;

		/// <summary>
		/// Holds a full MasterData table set, or null when none is sent.
		/// </summary>
		public MasterData masterData;

		public User myUser;

		public List<UserCard> userCardList;

		public List<UserCardVoice> userCardVoiceList;

		public List<UserAvatarMember> userAvatarMemberList;

		public List<UserAvatarParts> userAvatarPartsList;

		public List<UserItem> userItemList;

		public List<UserDeck> userDeckList;

		/// <summary>
		/// These UserCard lists are kept apart from userCardList above.
		/// </summary>
		public List<UserCard> plusUserCardList;

		public List<UserCard> deleteUserCardList;

		public List<UserCard> updateUserCardList;

		public List<UserAvatarParts> plusUserAvatarPartsList;

		public List<UserAvatarParts> deleteUserAvatarPartsList;

		public List<UserAvatarParts> updateUserAvatarPartsList;

		public int convertItemCount;

		/// <summary>
		/// Ids of items, one int per entry.
		/// </summary>
		public List<int> expireItemIdList;
	}
}
