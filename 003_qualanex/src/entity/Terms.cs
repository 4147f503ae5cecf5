namespace qualanex.entity
{
	/// <summary>
	/// 報酬獲得条件
	/// </summary>
	[System.Serializable]
	public class Terms
	{
		/// <summary>
		/// ランク条件
		/// </summary>
		public const int TYPE_RANK = 1;

		/// <summary>
		/// スコアランク条件
		/// </summary>
		public const int TYPE_SCORE_RANK = 2;

		/// <summary>
		/// 総合ランク条件
		/// </summary>
		public const int TYPE_TOTAL_RANK = 3;

		/// <summary>
		/// HP条件
		/// </summary>
		public const int TYPE_HP = 4;

		/// <summary>
		/// フルコンボ条件
		/// </summary>
		public const int TYPE_FULL_COMBO = 5;

		/// <summary>
		/// ランク条件(完全一致）
		/// </summary>
		public const int TYPE_RANK_JUST = 6;

		/// <summary>
		/// スコアランク条件(完全一致)
		/// </summary>
		public const int TYPE_SCORE_RANK_JUST = 7;

		/// <summary>
		/// 総合ランク条件(完全一致)
		/// </summary>
		public const int TYPE_TOTAL_RANK_JUST = 8;

		public int id;
		/// <summary>
		/// Takes TYPE_ values 1 to 8, and 0 matches none of them. Types 6 to 8 are the exact-match
		/// forms of types 1 to 3.
		/// </summary>
		public int type;
		public double value1;
		public double value2;
	}
}
