namespace qualanex.entity
{
	using System;
	
	/// <summary>
	/// フレンド情報
	/// </summary>
	[Serializable]
	public class UserFriend
	{
		/// <summary>
		/// 状態フレンド
		/// </summary>
		public static int FRIEND_STATE_FRIEND = 0;

		/// <summary>
		/// 状態オファー（オファー中、交換待ち）
		/// </summary>
		public static int FRIEND_STATE_OFFER = 1;

		/// <summary>
		/// 状態リシーブ（承認待ち）
		/// </summary>
		public static int FRIEND_STATE_RECIVE = 2;

		/// <summary>
		/// ターゲットユーザ
		/// </summary>
		public UserMeta targetUser;

		/// <summary>
		/// The FRIEND_STATE_ values are static fields, not const, so they cannot be used as switch
		/// case labels. An unset friendState of 0 reads as FRIEND_STATE_FRIEND.
		/// </summary>
		public long id;
		public long fromUserId;
		public long targetUserId;

		/// <summary>
		/// フレンドポイント
		/// </summary>
		public int friendPoint;

		/// <summary>
		/// フレンドステート
		/// </summary>
		public int friendState;

		/// <summary>
		/// 認証日時
		/// </summary>
		public DateTime answerDate;

		/// <summary>
		/// オファー日時
		/// </summary>
		public DateTime offerDate;

		/// <summary>
		/// 総協力プレイ回数
		/// </summary>
		public int totalCoopCount;

		/// <summary>
		/// 最終協力プレイ日
		/// </summary>
		public DateTime lastCoopDate;

		/// <summary>
		/// 有効フレンドフラグ（お互いにフレンドか？）
		/// </summary>
		public bool checkFriend;
	}
}
