/*
 * Per-user avatar part record with skill level, max flag and selection.
 */
using System;

namespace qualanex.entity
{
	public class UserAvatarParts
	{
		public long id;
		public long userId;
		public int avatarPartsId;
		public int skillLv;
		public bool skillMax;
		public bool selected;
		public DateTime createDate;
	}
}
