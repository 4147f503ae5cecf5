namespace qualanex.entity
{
	/// <summary>
	/// プレーヤレベル
	/// </summary>
	[System.Serializable]
	public class PlayerLv
	{
		/// <summary>
		/// プレーヤレベル
		/// </summary>
		public int lv;
		
		/// <summary>
		/// 次のレベルアップに必要なEX
		/// </summary>
		public int nextEx;
		
		/// <summary>
		/// 最大コマンドポイント
		/// </summary>
		public int maxCp;
		
		/// <summary>
		/// 最大アシスト数
		/// </summary>
		public int maxFriendSize;
	}
}
