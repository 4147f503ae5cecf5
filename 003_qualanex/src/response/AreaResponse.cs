namespace qualanex.response
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// エリア画面返信
	/// </summary>
	[Serializable]
	public class AreaResponse
	{
		/// <summary>
		/// 開始結果 OK
		/// </summary>
		public static int START_RESULT_OK = 0;
		
		/// <summary>
		/// 開始結果 オーディション OK
		/// </summary>
		public static int START_RESULT_OK_AUDITION = 100;
		
		/// <summary>
		/// 開始結果 コマンドポイント無し
		/// </summary>
		public static int START_RESULT_NO_CP = 1;
		
		/// <summary>
		/// 開始結果 ストーリに到達していない
		/// </summary>
		public static int START_RESULT_NO_STORY = 2;
		
		/// <summary>
		/// 開始結果 協力プレーヤ無効
		/// </summary>
		public static int START_RESULT_INVALID_PARTNER = 3;
		
		/// <summary>
		/// 開始結果 期限切れ
		/// </summary>
		public static int START_RESULT_EXPIRE = 4;
		
		/// <summary>
		/// 開始結果 コマンドポイント不足
		/// </summary>
		public static int START_RESULT_COST_OVER = 5;
		
		/// <summary>
		/// 開始結果 表示できるデータが無い
		/// </summary>
		public static int START_RESULT_NO_DATA = 6;
		
		/// <summary>
		/// 開始結果 あと一回しか予想できない
		/// </summary>
		public static int START_RESULT_ONLY_ONCE = 7;
		
		/// <summary>
		/// 開始結果 カード枚数不足
		/// </summary>
		public static int START_RESULT_CARD_OVER = 8;
		
		/// <summary>
		/// 開始結果 ムービー無し
		/// </summary>
		public static int START_RESULT_NO_MOVIE = 9;
		
		/// <summary>
		/// 開始結果　協力プレイできるクレジットを所持していません
		/// </summary>
		public static int START_RESULT_INVALID_COOP_COIN = 10;
		
		/// <summary>
		/// 開始結果 レベル不足
		/// </summary>
		public static int START_RESULT_INVALID_CHALLENGE = 11;
		
		/// <summary>
		/// 開始結果 動画視聴禁止期間中
		/// </summary>
		public static int START_RESULT_MOVIE_DISABLED = 12;
		
		/// <summary>
		/// 続ける結果 NG
		/// </summary>
		public static int CONTINUE_RESULT_NG = 1;
		
		/// <summary>
		/// 続ける結果 状態不正
		/// </summary>
		public static int CONTINUE_RESULT_INVALID_STATE = 2;
		
		/// <summary>
		/// 続ける結果 キー不正
		/// </summary>
		public static int CONTINUE_RESULT_INVALID_KEY = 3;

		/// <summary>
		/// 続ける結果 OK
		/// </summary>
		public static int CONTINUE_RESULT_OK = 0;
		
		/// <summary>
		/// 終了結果 状態不正
		/// </summary>
		public static int FINISH_RESULT_INVALID_STATE = 1;
		
		/// <summary>
		/// 終了結果 キー不正
		/// </summary>
		public static int FINISH_RESULT_INVALID_KEY = 2;
		
		/// <summary>
		/// 終了結果 OK
		/// </summary>
		public static int FINISH_RESULT_OK = 0;

		/// <summary>
		/// エリア一覧
		/// </summary>
		public List<qualanex.entity.Area> areaList;
		
		/// <summary>
		/// ユーザエリア一覧
		/// </summary>
		public List<qualanex.entity.UserArea> userAreaList;
		
		/// <summary>
		/// 対象エリア
		/// </summary>
		public qualanex.entity.Area targetArea;
		
		/// <summary>
		/// ユーザミッション一覧
		/// </summary>
		public List<qualanex.entity.UserMission> userMissionList;
		
		/// <summary>
		/// ユーザミッション楽曲一覧
		/// </summary>
		public List<qualanex.entity.UserMusicItem> userMusicItemList;
		
		/// <summary>
		/// 所持ムービー一覧
		/// </summary>
		public List<qualanex.entity.UserMovie> userMovieList;
		
		/// <summary>
		/// フレンドパートナー一覧
		/// </summary>
		public List<qualanex.response.common.PartnerData> partnerList;
		
		/// <summary>
		/// 開始結果
		/// </summary>
		public int startResult;
		
		/// <summary>
		/// プレイログID
		/// </summary>
		public long userPlayId;
		
		/// <summary>
		/// プレイキーNo
		/// </summary>
		public int playKeyNo;
		
		/// <summary>
		/// 開始ムービー有無
		/// </summary>
		public bool eventMovie;
		
		/// <summary>
		/// 続ける結果
		/// </summary>
		public int continueResult;
		
		/// <summary>
		/// 終了結果
		/// </summary>
		public int finishResult;
		
		/// <summary>
		/// ライブ曲
		/// </summary>
		public qualanex.entity.Mission live;
		
		/// <summary>
		/// ミッションの初回クリア報酬
		/// </summary>
		public List<qualanex.entity.Reward> firstRewardList;
		
		/// <summary>
		/// ミッション初回クリア
		/// </summary>
		public bool missionFirstClear;
		
		/// <summary>
		/// エリアの初回クリア報酬
		/// </summary>
		public List<qualanex.entity.Reward> areaFirstRewardList;
		
		/// <summary>
		/// エリアクリア
		/// </summary>
		public bool areaClear;
		
		/// <summary>
		/// エリアのコンプ報酬
		/// </summary>
		public List<qualanex.entity.Reward> areaCompRewardList;
		
		/// <summary>
		/// エリアコンプ
		/// </summary>
		public bool areaComp;
		
		/// <summary>
		/// ミッション報酬
		/// </summary>
		public List<qualanex.entity.Reward> rewardList;
		
		/// <summary>
		/// ユーザイベント
		/// </summary>
		public qualanex.entity.UserEvent userEvent;

		/// <summary>
		/// ビンゴ報酬
		/// </summary>
		public List<qualanex.entity.Reward> bingoCompRewardList;

		/// <summary>
		/// クリアでビンゴを完成させたラインリスト
		/// </summary>
		public List<qualanex.entity.UserBingoLine> clearUserBingoLineList;

		/// <summary>
		/// リーチで完成直前になったラインリスト
		/// </summary>
		public List<qualanex.entity.UserBingoLine> reachUserBingoLineList;

		/// <summary>
		/// オープンしたエリア
		/// </summary>
		public bool openArea;
	}
}
