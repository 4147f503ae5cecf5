/*
 * Per-user avatar member experience tally for one calculation type (one of four codes, 0 to 3),
 * with a target month, count, rank and calculation date.
 */
using System;

namespace qualanex.entity
{
	public class UserAvatarMemberEx
	{
		/// <summary>
		/// 計算種類月間
		/// </summary>
		public const int CALC_TYPE_MONTHLY = 0;
		
		/// <summary>
		/// 計算種類日間
		/// </summary>
		public const int CALC_TYPE_DAYLY = 1;
		
		/// <summary>
		/// 計算種類月毎
		/// </summary>
		public const int CALC_TYPE_MONTH = 2;
		
		/// <summary>
		/// 計算種類総合
		/// </summary>
		public const int CALC_TYPE_TOTAL = 3;

		/// <summary>
		/// An attached user summary and friend flag sit alongside the raw userId key.
		/// </summary>
		public UserMeta user;
		
		public bool friend;
	
		public long id;
		public long userId;
		public int calcType;
		public int avatarMemberId;
		public DateTime targetMonth;
		public int calcCount;
		public int rank;
		public int ex;
		public DateTime calcDate;
	}
}
