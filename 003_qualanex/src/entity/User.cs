using System;

namespace qualanex.entity
{
	/// <summary>
	/// ユーザ
	/// </summary>
	public class User
	{
		
		/// <summary>
		/// memberPushType values start at 1, so an unset 0 matches no MEMBER_PUSH_TYPE_ constant.
		/// devicePf uses 0 for Android and 1 for iOS, the same as Purchase.pfType and
		/// NotificationLocal.devicePf.
		/// </summary>
		private const long serialVersionUID = 1L;

		/// <summary>
		///　ロール通常
		/// </summary>
		public const int ROLE_NORMAL = 0;

		/// <summary>
		///　ロール管理者
		/// </summary>
		public const int ROLE_SUPER = 1;

		/// <summary>
		/// 端末種別Android
		/// </summary>
		public const int DEVICE_PF_ANDROID = 0;

		/// <summary>
		/// 端末種別iOS
		/// </summary>
		public const int DEVICE_PF_IOS = 1;

		/// <summary>
		/// プッシュ配信種別全員
		/// </summary>
		public const int MEMBER_PUSH_TYPE_ALL = 1;


		/// <summary>
		/// プッシュ配信種別フレンド限定
		/// </summary>
		public const int MEMBER_PUSH_TYPE_FAVORITE = 2;

		/// <summary>
		/// プッシュ配信種別ブロック限定
		/// </summary>
		public const int MEMBER_PUSH_TYPE_BLOCK = 3;

		/// <summary>
		/// ゴールド数
		/// </summary>
		public int gold;

		/// <summary>
		/// アシスト最大数
		/// </summary>
		public int maxFriend;

		/// <summary>
		/// 次CP回復秒数
		/// </summary>
		public int nextCpSec;
		
		/// <summary>
		/// 次CP回復最大秒数
		/// </summary>
		public int nextMaxCpSec;
		
		/// <summary>
		/// 次CP回復値
		/// </summary>
		public int nextCpValue;

		/// <summary>
		/// selectUserDeckId below is a long UserDeck.id. UserMeta.selectUserDeckId is an int
		/// holding UserDeck.no, so one cannot be copied into the other.
		/// </summary>
		public long id;
		/// <summary>
		/// DateTime fields cannot be null. An unset date stays at DateTime.MinValue, so code that
		/// checks for a missing date must compare against that value.
		/// </summary>
		public string name;
		
		/// <summary>
		/// CP残数
		/// </summary>
		public int cp;

		/// <summary>
		/// コマンドポイント最大値
		/// </summary>
		public int maxCp;

		/// <summary>
		/// CP最終更新時間
		/// </summary>
		public DateTime lastCpDate;

		/// <summary>
		/// プレーヤレベル
		/// </summary>
		public int lv;

		/// <summary>
		/// プレーヤEX
		/// </summary>
		public int ex;

		/// <summary>
		/// コマンドポイント
		/// </summary>
		public int point;

		/// <summary>
		/// クレジット
		/// </summary>
		public int coin;

		/// <summary>
		/// カードの最大保有数
		/// </summary>
		public int maxCardSize;

		/// <summary>
		/// フレンド数
		/// </summary>
		public int friendCount;

		/// <summary>
		/// 承諾待ちフレンド数
		/// </summary>
		public int friendOfferCount;

		/// <summary>
		/// 承認待ちフレンド数
		/// </summary>
		public int friendReceiveOfferCount;

		/// <summary>
		/// アシスト追加数
		/// </summary>
		public int addFriendSize;

		/// <summary>
		/// 到達済みストーリーNo
		/// </summary>
		public int storyNo;

		/// <summary>
		/// 最終ログインボーナスを受け取った日時
		/// </summary>
		public DateTime lastLoginBonusDate;

		/// <summary>
		/// 登録日時
		/// </summary>
		public DateTime registDate;

		/// <summary>
		/// 最後にゲームを遊んだ日時
		/// </summary>
		public DateTime lastPlayDate;

		/// <summary>
		/// 最後に遊んだ協力プレイ日時
		/// </summary>
		public DateTime lastCoopDate;

		/// <summary>
		/// 所持デッキID
		/// </summary>
		public long selectUserDeckId;

		/// <summary>
		/// 装備アイテムID
		/// </summary>
		public int selectItemId;

		/// <summary>
		/// ホームタウン魅力値
		/// </summary>
		public int homeCity;

		/// <summary>
		/// 誕生日
		/// </summary>
		public DateTime birthday;

		/// <summary>
		/// ユーザコード
		/// </summary>
		public string userCode;

		/// <summary>
		/// フレンドコード
		/// </summary>
		public string friendCode;

		/// <summary>
		/// パスワード
		/// </summary>
		public string password;

		/// <summary>
		/// 利用者種別
		/// </summary>
		public int role;

		/// <summary>
		/// 招待を受けたユーザか？
		/// </summary>
		public bool invite;

		/// <summary>
		/// サポートにスレッドを建てた際に記録するサポートから返ってくるスレッド識別文字列
		/// </summary>
		public string supportId;

		/// <summary>
		/// OS名
		/// </summary>
		public int devicePf;

		/// <summary>
		/// 招待コード
		/// </summary>
		public string inviteCode;

		/// <summary>
		/// プッシュ配信が許可されているか（アクティブかどうかも見るが念のため）
		/// </summary>
		public bool allowPush;

		/// <summary>
		/// プッシュ配信種別
		/// </summary>
		public int memberPushType;

		/// <summary>
		/// 有効
		/// </summary>
		public bool enabled;

		/// <summary>
		/// 利用停止期限
		/// </summary>
		public DateTime disableLimitDate;
	}
}
