using System;
using System.Collections.Generic;

namespace qualanex.response
{
	/// <summary>
	/// カード返却情報
	/// </summary>
	[Serializable]
	public class CardResponse
	{
		
		/// <summary>
		/// ノーマル
		/// </summary>
		public const int COMP_NORMAL = 0;
		
		/// <summary>
		/// グレート
		/// </summary>
		public const int COMP_GREAT = 1;
		
		/// <summary>
		///　スーパー
		/// </summary>
		public const int COMP_SUPER = 2;

		/// <summary>
		/// カードブースト情報一覧
		/// </summary>
		public List<qualanex.entity.CardBoost> cardBoostList;
		
		/// <summary>
		/// ユーザーログカードリスト
		/// </summary>
		public List<qualanex.entity.UserLogCard> userLogCardList;
		
		/// <summary>
		/// 売却額
		/// </summary>
		public int sellPrice;
		
		/// <summary>
		/// 装備中カード
		/// </summary>
		public bool selected;
		
		/// <summary>
		/// お気に入りカード
		/// </summary>
		public bool favorite;
		
		/// <summary>
		/// 素材無し
		/// </summary>
		public bool noMaterial;
		
		/// <summary>
		/// 素材、もしくは対象が不正
		/// </summary>
		public bool invalidTarget;
		
		/// <summary>
		/// 料金
		/// </summary>
		public int coinPrice;
		
		/// <summary>
		/// 属性変化ボーナスの恩恵を受けない
		/// </summary>
		public bool notMatchBoost;
		
		/// <summary>
		/// クレジット不足
		/// </summary>
		public bool noCoin;
		
		/// <summary>
		/// ポイント不足
		/// </summary>
		public bool noPoint;
		
		/// <summary>
		/// 更新前別人カード情報
		/// </summary>
		public qualanex.entity.UserCard levelUpUserCard;
		
		/// <summary>
		/// スーパーセットで加算されたEX
		/// </summary>
		public int plusEx;
		
		/// <summary>
		/// 限界突破結果種類
		/// </summary>
		public int resultType = 0;
		
		/// <summary>
		/// 限界突破で合成のお気に入りが適用外
		/// </summary>
		public bool notMatchFavorite;
		
		/// <summary>
		/// 処理結果
		/// </summary>
		public bool success = true;
		
		/// <summary>
		/// レート
		/// </summary>
		public double rate = 1.0;
	}
}
