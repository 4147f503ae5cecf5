namespace qualanex.entity
{
	/// <summary>
	/// 豆知識
	/// </summary>
	[System.Serializable]
	public class Tips
	{
		/// <summary>
		/// リワードアイコンタイプ不明
		/// </summary>
		public const int REWARD_ICON_TYPE_UNKNOWN = 0;

		/// <summary>
		/// リワードアイコンタイプクレジット
		/// </summary>
		public const int REWARD_ICON_TYPE_COIN = 1;

		/// <summary>
		/// リワードアイコンタイプゴールド
		/// </summary>
		public const int REWARD_ICON_TYPE_GOLD = 2;

		/// <summary>
		/// リワードアイコンタイプアバターメンバーEX
		/// </summary>
		public const int REWARD_ICON_TYPE_AVATAR_EX = 3;

		/// <summary>
		/// リワードアイコンタイプEX
		/// </summary>
		public const int REWARD_ICON_TYPE_EX = 4;

		/// <summary>
		/// リワードアイコンタイプコマンドポイント
		/// </summary>
		public const int REWARD_ICON_TYPE_POINT = 5;

		/// <summary>
		/// リワードアイコンタイプアイテム不明
		/// </summary>
		public const int REWARD_ICON_TYPE_ITEM_UNKNOWN = 10;

		/// <summary>
		/// リワードアイコンタイプカード不明
		/// </summary>
		public const int REWARD_ICON_TYPE_CARD_UNKNOWN = 100;

		/// <summary>
		/// リワードアイコンタイプカードレア度1
		/// </summary>
		public const int REWARD_ICON_TYPE_CARD_RARE_1 = 101;

		/// <summary>
		/// リワードアイコンタイプカードレア度2
		/// </summary>
		public const int REWARD_ICON_TYPE_CARD_RARE_2 = 102;

		/// <summary>
		/// リワードアイコンタイプカードレア度3
		/// </summary>
		public const int REWARD_ICON_TYPE_CARD_RARE_3 = 103;

		/// <summary>
		/// リワードアイコンタイプカードレア度4
		/// </summary>
		public const int REWARD_ICON_TYPE_CARD_RARE_4 = 104;

		/// <summary>
		/// リワードアイコンタイプカードレア度5
		/// </summary>
		public const int REWARD_ICON_TYPE_CARD_RARE_5 = 105;

		/// <summary>
		/// リワードアイコンタイプアバターパーツ
		/// </summary>
		public const int REWARD_ICON_TYPE_AVATAR_PARTS = 997;

		/// <summary>
		/// リワードアイコンタイプアイテム
		/// </summary>
		public const int REWARD_ICON_TYPE_ITEM = 998;

		/// <summary>
		/// リワードアイコンタイプカード
		/// </summary>
		public const int REWARD_ICON_TYPE_CARD = 999;

		/// <summary>
		/// ID
		/// </summary>
		public int id;
		
		/// <summary>
		/// 豆知識タイトル
		/// </summary>
		public string title;
		
		/// <summary>
		/// 豆知識説明
		/// </summary>
		public string description;
		
		/// <summary>
		/// 報酬アイコンタイプ
		/// </summary>
		public int rewardIconType;
		
		/// <summary>
		/// カードマスタ
		/// </summary>
		public int iconCardId;
		
		/// <summary>
		/// アイテムマスタ
		/// </summary>
		public int iconItemId;
		
		/// <summary>
		/// アバターパーツマスタ
		/// </summary>
		public int iconAvatarPartsId;
	}
}
