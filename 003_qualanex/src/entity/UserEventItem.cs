using System;

namespace qualanex.entity
{
	/// <summary>
	/// イベントアイテムの施行回数
	/// </summary>
	public class UserEventItem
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
		public int itemId;
		public int calcCount;
		
		/// <summary>
		/// このアイテムを交換所きしていたらtrue
		/// </summary>
		public bool finished;
		public DateTime calcDate;
		public int rank;
		/// <summary>
		/// score is an int here, while UserEventMusic.score is a long.
		/// </summary>
		public int score;
	}
}
