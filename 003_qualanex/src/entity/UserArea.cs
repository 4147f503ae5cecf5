namespace qualanex.entity
{
	/// <summary>
	/// areaClear and areaComp record that a state was reached. firstClearReward and compReward
	/// separately record whether its reward was taken, so each pair can differ. The same holds for
	/// bingoComp and bingoCompReward.
	/// </summary>
	public class UserArea
	{
		public long id;
		public long userId;
		public int areaId;
		
		/// <summary>
		/// プレイ回数
		/// </summary>
		public int playCount;
		
		/// <summary>
		/// ミッションクリア回数
		/// </summary>
		public int missionClearCount;
		
		/// <summary>
		/// 全ミッションでクリアしたか
		/// </summary>
		public bool areaClear;
		
		/// <summary>
		/// 全ミッションNを達成したか
		/// </summary>
		public bool areaComp;
		
		/// <summary>
		/// 完全クリア報酬を取得済みか
		/// </summary>
		public bool firstClearReward;
		
		/// <summary>
		/// コンプ報酬を取得済みか
		/// </summary>
		public bool compReward;
		
		/// <summary>
		/// ビンゴ達成
		/// </summary>
		public bool bingoComp;
		
		/// <summary>
		/// ビンゴ完成報酬
		/// </summary>
		public bool bingoCompReward;
	}
}
