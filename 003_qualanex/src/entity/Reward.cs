namespace qualanex.entity
{
	/// <summary>
	/// 報酬
	/// </summary>
	[System.Serializable]
	public class Reward
	{
		/// <summary>
		/// 条件UserLogCard.id
		/// </summary>
		public int termsId;
		
		/// <summary>
		/// 報酬ID
		/// </summary>
		public int id;

		/// <summary>
		/// EX
		/// </summary>
		public int ex;

		/// <summary>
		/// クレジット
		/// </summary>
		public int coin;

		/// <summary>
		/// コマンドポイント
		/// </summary>
		public int point;

		/// <summary>
		/// ゴールド
		/// </summary>
		public int gold;

		/// <summary>
		/// アイテムID
		/// </summary>
		public int itemId;

		/// <summary>
		/// アイテム個数
		/// </summary>
		public int itemQuantity;

		/// <summary>
		///　カードID
		/// </summary>
		public int cardId;

		/// <summary>
		/// レベル
		/// </summary>
		public int lv;

		/// <summary>
		/// 限界突破数上限
		/// </summary>
		public int getOverLv;

		/// <summary>
		/// カード枚数
		/// </summary>
		public int cardQuantity;

		/// <summary>
		/// アバターパーツID
		/// </summary>
		public int avatarPartsId;

		/// <summary>
		/// アバターメンバーUP値
		/// </summary>
		public int avatarMemberEx;

		/// <summary>
		/// カード台詞ID
		/// </summary>
		public int cardVoiceId;
	}
}
