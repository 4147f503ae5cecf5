using System;

namespace qualanex.entity
{
	/// <summary>
	/// アチーブメント
	/// </summary>
	public class UserAchievement
	{
		/// <summary>
		/// Row ids and userId are long, while achievementId is an int master id.
		/// </summary>
		public long id;
		public long userId;

		/// <summary>
		/// アチーブメントマスタID
		/// </summary>
		public int achievementId;

		/// <summary>
		/// 報酬を受け取った時の累計回数
		/// </summary>
		public long targetValue;

		/// <summary>
		/// 取得した日時
		/// </summary>
		public DateTime getDate;
	}
}
