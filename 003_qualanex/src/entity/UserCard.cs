/*
 * Serializable per-user card record with level, limit-break level, experience, skill level and
 * selection and favorite flags.
 */
using System;

namespace qualanex.entity
{
	/// <summary>
	/// カード
	/// </summary>
	[System.Serializable]
	public class UserCard
	{
		/// <summary>
		/// Optional attached UserLogCard object, carried next to the card's own fields.
		/// </summary>
		public UserLogCard userLogCard;

		public long id;
		public long userId;
		public int cardId;
		public int lv;
		public int getOverLv;
		public int maxLv;
		public int ex;
		public int totalEx;

		/// <summary>
		/// スキルレベル
		/// </summary>
		public int skillLv;
		public bool selected;
		public bool favorite;
		public DateTime createDate;
	}
}
