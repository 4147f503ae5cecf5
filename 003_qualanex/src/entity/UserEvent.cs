using System;

namespace qualanex.entity
{
	/// <summary>
	/// ユーザーイベント
	/// </summary>
	public class UserEvent
	{
		
		/// <summary>
		/// 発生
		/// </summary>
		public const int STATE_OCCUR = 0;
		
		/// <summary>
		/// 終了
		/// </summary>
		public const int STATE_END = 1;
		
		/// <summary>
		/// 参加を断った
		/// </summary>
		public const int STATE_REJECT = 2;
		
		
		public long id;
		public long userId;
		public int eventId;
		/// <summary>
		/// Takes a STATE_ value, 0 to 2, and 0 is STATE_OCCUR. EventResponse.STATE_ uses different
		/// numbers for the same words.
		/// </summary>
		public int state;
		public DateTime occurDate;
		public DateTime endDate;
	}
}
