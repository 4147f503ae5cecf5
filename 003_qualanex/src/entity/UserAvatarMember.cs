/*
 * Per-user avatar member record with level, experience, total experience, favorite flag and two
 * int fields.
 */
namespace qualanex.entity
{
	public class UserAvatarMember
	{
		public long id;
		public long userId;
		public int avatarMemberId;
		public int lv;
		public int ex;
		public int totalEx;
		public bool favorite;
		public int leaderPlay;
		public int cameraPlay;
	}
}
