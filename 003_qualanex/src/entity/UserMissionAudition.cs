using System;

namespace qualanex.entity
{
	/// <summary>
	/// オーディションミッションのユーザーの積算情報
	/// </summary>
	public class UserMissionAudition
	{
		/// <summary>
		/// playCount is a running total. lastPlayDate cannot be null, so it reads as
		/// DateTime.MinValue before any play is recorded.
		/// </summary>
		public long id;
		public long userId;

		/// <summary>
		/// オーディションミッションマスタID
		/// </summary>
		public int missionId;

		/// <summary>
		/// オーディションミッションで遊んだ楽曲
		/// </summary>
		public int missionMusicDifficultyId;

		/// <summary>
		/// オーディションミッション累計
		/// </summary>
		public int playCount;

		/// <summary>
		/// 最終遊んだ日時
		/// </summary>
		public DateTime lastPlayDate;
	}
}
