using System;

namespace qualanex.response
{
	/// <summary>
	/// success defaults to false here. CardResponse and EventResponse initialise their success to
	/// true.
	/// </summary>
	[System.Serializable]
	public class AndroidPurchaseResponse
	{
		/// <summary>
		/// 処理結果
		/// </summary>
		public bool success;

		/// <summary>
		/// 購入ログ
		/// </summary>
		public long historyPfPurchaseId;

		/// <summary>
		/// 初心者アイテム出現条件非成立
		/// </summary>
		public bool beginnerInvalid;

		/// <summary>
		/// 報酬
		/// </summary>
		public qualanex.entity.Reward reward;
	}
}
