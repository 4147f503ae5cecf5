namespace qualanex.entity
{
	using System;

	/// <summary>
	/// イベント楽曲の最高点数
	/// </summary>
	public class UserEventMusic
	{
		/// <summary>
		/// ユーザ情報
		/// </summary>
		public UserMeta user;

		/// <summary>
		/// フレンドか
		/// </summary>
		public bool friend;
		
		public long id;
		public long userId;
		public int eventId;
		public int musicId;
		public int musicItemId;
		public int calcCount;
		
		/// <summary>
		/// 全て回していたらtrue
		/// </summary>
		public bool finished;
		public DateTime calcDate;
		public int rank;
		/// <summary>
		/// A long here, unlike the int score in UserEventItem, so copying between them needs a
		/// cast.
		/// </summary>
		public long score;
	}
}
