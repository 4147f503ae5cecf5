/*
 * Per-user card acquisition log holding the best level, the best limit-break level, the best skill
 * level and a skill max flag.
 */
using System;

namespace qualanex.entity
{
	/// <summary>
	/// カード獲得ログ
	/// </summary>
	public class UserLogCard
	{

		public long id;
		public long userId;
		public int cardId;
		public DateTime createDate;
		public int bestLv;
		public int bestGetOverLv;
		public int bestSkillLv;
		public bool skillMax;
	}
}
