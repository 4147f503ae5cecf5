/*
 * Records one favorite member change with 64-bit ids, the new member array as one string and the
 * action time; it is not marked [Serializable].
 */
using System;

namespace qualanex.entity{
	public class HistoryAvatarMemberFavorite
	{
		public System.Int64 id;
		public System.Int64 userId;
		public string userName;
		public string afterAvatarMemberArray;
		public System.DateTime actionDate;
	}
}
