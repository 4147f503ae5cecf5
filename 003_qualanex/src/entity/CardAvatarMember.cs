/*
 * Pairs one card id with one avatar member id as a single link row.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class CardAvatarMember
	{
		public int id;
		public int cardId;
		public int avatarMemberId;

	}
}
