namespace qualanex.entity
{
	/// <summary>
	/// ユーザアイテム
	/// </summary>
	public class UserItem
	{

		public long id;
		/// <summary>
		/// An int, matching Reward.itemId and UserBox.itemId.
		/// </summary>
		public int itemId;
		public long userId;

		/// <summary>
		/// 個数
		/// </summary>
		public int quantity;
	}
}
