namespace qualanex.entity
{
	/// <summary>
	/// 課金一覧
	/// </summary>
	[System.Serializable]
	public class Purchase
	{
		/// <summary>
		/// OSタイプandroid
		/// </summary>
		public const int PF_TYPE_ANDROID = 0;

		/// <summary>
		/// OSタイプIOS
		/// </summary>
		public const int PF_TYPE_IOS = 1;

		/// <summary>
		/// 実マネー通貨円
		/// </summary>
		public const int REAL_MONEY_CURRENCY_YEN = 0;

		/// <summary>
		/// ドル
		/// </summary>
		public const int REAL_MONEY_CURRENCY_DOL = 1;

		public int id;
		public string purchaseName;
		/// <summary>
		/// Takes PF_TYPE_ values: 0 is Android and 1 is iOS, the same numbering as User.DEVICE_PF_.
		/// </summary>
		public int pfType;
		public string productId;
		public int goldCount;
		public int extraGoldCount;
		/// <summary>
		/// Read this together with realMoneyCurrency (0 yen, 1 dollar). The number alone does not
		/// say which currency it is in.
		/// </summary>
		public double realMoney;
		public int realMoneyCurrency;
		public bool enabled;
		public string comment;
		
		/// <summary>
		/// 初心者アイテムコメント
		/// </summary>
		public string beginnerComment;
		
		/// <summary>
		/// 初心者アイテム
		/// </summary>
		public Reward beginnerReward;
	}
}
