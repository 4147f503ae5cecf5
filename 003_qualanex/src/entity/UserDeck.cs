/*
 * Per-user deck that stores its avatar member, four avatar part slots and six card slots as long
 * id fields, with optional attached objects for the member and parts.
 */
namespace qualanex.entity
{
	/// <summary>
	/// デッキ
	/// </summary>
	public class UserDeck
	{
		public UserAvatarMember userAvatarMember;
		public UserAvatarParts headUserAvatarParts;
		public UserAvatarParts bodyUserAvatarParts;
		public UserAvatarParts goodsUserAvatarParts;
		public UserAvatarParts bgUserAvatarParts;

		public long id;
		public long userId;
		public int no;
		public string name;
		public long userAvatarMemberId;
		public long headUserAvatarPartsId;
		public long bodyUserAvatarPartsId;
		public long goodsUserAvatarPartsId;
		public long bgUserAvatarPartsId;
		/// <summary>
		/// The six card slots are separate fields, so any code that walks them must name each one.
		/// </summary>
		public long userCardId1;
		public long userCardId2;
		public long userCardId3;
		public long userCardId4;
		public long userCardId5;
		public long userCardId6;
	}
}
