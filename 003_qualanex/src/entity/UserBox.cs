using System;

namespace qualanex.entity
{
	/// <summary>
	/// ボックス
	/// </summary>
	public class UserBox
	{
		/// <summary>
		/// 受け取りボックスタイプ購入
		/// </summary>
		public const int TYPE_BUY = 0;

		/// <summary>
		/// 受け取りボックスタイプコマンドポイント
		/// </summary>
		public const int TYPE_COMMAND_POINT = 1;

		/// <summary>
		/// 受け取りボックスタイプカード所持数
		/// </summary>
		public const int TYPE_CARD_SIZE = 2;

		/// <summary>
		/// 受け取りボックスタイプショップ
		/// </summary>
		public const int TYPE_SHOP = 3;

		/// <summary>
		/// 受け取りボックスタイプガチャ
		/// </summary>
		public const int TYPE_GACHA = 4;

		/// <summary>
		/// 受け取りボックスタイプ続ける
		/// </summary>
		public const int TYPE_CONTINUE = 5;

		/// <summary>
		/// 受け取りボックスタイプログイン報酬累計
		/// </summary>
		public const int TYPE_LOGIN_REWARD_TOTAL_BOX = 6;

		/// <summary>
		/// 受け取りボックスタイプログイン報酬連続
		/// </summary>
		public const int TYPE_LOGIN_REWARD_CONTINUE_BOX = 7;

		/// <summary>
		/// 受け取りボックスタイプログイン報酬期間限定
		/// </summary>
		public const int TYPE_LOGIN_REWARD_LIMITED_TIME_BOX = 8;

		/// <summary>
		/// 受け取りボックスタイプミッション報酬
		/// </summary>
		public const int TYPE_MISSION_REWARD = 9;

		/// <summary>
		/// 受け取りボックスタイプガチャ購入
		/// </summary>
		public const int TYPE_GACHA_BUY_REWARD = 10;

		/// <summary>
		/// 受け取りボックスタイプセットアップ
		/// </summary>
		public const int TYPE_SETUP = 11;

		/// <summary>
		/// 受け取りボックスタイプ初心者購入ボーナス
		/// </summary>
		public const int TYPE_BUY_BEGINNER_BONUS = 12;

		/// <summary>
		/// 受け取りボックスタイプセット販売
		/// </summary>
		public const int TYPE_PACK = 13;

		/// <summary>
		/// 受け取りボックスタイプアシスト数
		/// </summary>
		public const int TYPE_FRIEND_SIZE = 14;

		/// <summary>
		/// 受け取りボックスタイプギフトコード
		/// </summary>
		public const int TYPE_GIFT_CODE_BOX = 101;

		/// <summary>
		/// 受け取りボックスタイププライズ
		/// </summary>
		public const int TYPE_PRIZE_BOX = 102;

		/// <summary>
		/// 受け取りボックスタイプお詫び
		/// </summary>
		public const int TYPE_AOLOGY_BOX = 103;

		/// <summary>
		/// 受け取りボックスタイプのあ
		/// </summary>
		public const int TYPE_NOAH_BOX = 104;

		/// <summary>
		/// 受け取りボックスタイプゲーム進行報酬
		/// </summary>
		public const int TYPE_GAME_PROGRESS_BOX = 105;

		/// <summary>
		/// 受け取りボックスタイプイベントアイテム獲得報酬
		/// </summary>
		public const int TYPE_EVENT_ITEM_QUANTITY_BOX = 107;

		/// <summary>
		/// 受け取りボックスタイプイベントランキング報酬
		/// </summary>
		public const int TYPE_EVENT_RANK_BOX = 108;

		/// <summary>
		/// 受け取りボックスタイプアイテム購入時のミッションクリア報酬
		/// </summary>
		public const int TYPE_MISSION_CLEAR_FP_BOX = 109;

		/// <summary>
		/// 受け取りボックスタイプ招待
		/// </summary>
		public const int TYPE_INVITE_BOX = 110;

		/// <summary>
		/// 受け取りボックスタイプレビュー
		/// </summary>
		public const int TYPE_REVIEW_BOX = 111;

		/// <summary>
		/// 受け取りボックスタイプアチーブメント
		/// </summary>
		public const int TYPE_ACHIEVEMENT_BOX = 116;

		/// <summary>
		/// 受け取りボックスタイプセット販売商品購入報酬
		/// </summary>
		public const int TYPE_PACK_BUY_REWARD_BOX = 117;

		/// <summary>
		/// 受け取りボックスタイプログイン報酬累計(回数報酬）
		/// </summary>
		public const int TYPE_LOGIN_REWARD_TOTAL_TIMES_BOX = 118;

		/// <summary>
		/// ビンゴコンプ報酬
		/// </summary>
		public const int TYPE_BINGO_COMP_REWARD_BOX = 119;

		/// <summary>
		/// ビンゴ報酬
		/// </summary>
		public const int TYPE_BINGO_REWARD_BOX = 120;

		/// <summary>
		/// 受け取りボックスタイプその他
		/// </summary>
		public const int TYPE_OTHER_BOX = 999;

		/// <summary>
		/// Carries the same reward fields as Reward, from ex through cardVoiceId, plus box-only
		/// fields. The two lists line up field by field, so a field added to one is not carried by
		/// the other.
		/// </summary>
		public long id;
		/// <summary>
		/// Takes a TYPE_ value, and the values are not contiguous: 0 to 14, then 101 to 111 without
		/// 106, then 116 to 120, and 999. 0 is TYPE_BUY, so an unset type reads as a purchase.
		/// </summary>
		public int type;
		public string keyName;
		public long userId;
		public DateTime postDate;
		public int ex;
		public int coin;
		public int point;
		public int gold;
		public int itemId;
		public int itemQuantity;
		public int cardId;
		public int lv;
		public int getOverLv;
		public int cardQuantity;
		public int avatarPartsId;
		public int avatarMemberEx;
		public int cardVoiceId;
		public string title;
		public string text;
		/// <summary>
		/// openDate is a DateTime and cannot be null. A box not yet opened holds DateTime.MinValue
		/// unless the reply sets it.
		/// </summary>
		public DateTime openDate;
	}
}
