using System;
using System.Collections.Generic;

namespace qualanex.response
{
	[Serializable]
	public class EventResponse
	{
		/// <summary>
		/// state takes these values plus STATE_NOT_START = 0 below: 0 not started, 1 active, 2
		/// ended, 3 complete. UserEvent.STATE_ differs, using 1 for ended. These are static fields,
		/// not const, so they cannot be case labels.
		/// </summary>
		public static int STATE_ACTIVE = 1;
		public static int STATE_END = 2;
		public static int STATE_COMPLETE = 3;

		/// <summary>
		/// イベントが始まっていない
		/// </summary>
		public static int STATE_NOT_START = 0;
		
		
		/// <summary>
		/// イベント一覧
		/// </summary>
		public List<qualanex.entity.Event> eventList;
		
		/// <summary>
		/// 対象イベント
		/// </summary>
		public qualanex.entity.Event targetEvent;
		
		/// <summary>
		/// 対象ユーザイベントアイテム装備ランク
		/// </summary>
		public qualanex.entity.UserEventItem targetUserEventItem;
		
		/// <summary>
		/// ユーザ順位一覧（一時的）
		/// </summary>
		public List<qualanex.response.common.RankData> tempRankDataList;
		
		/// <summary>
		/// イベントの期間ステータス
		/// </summary>
		public int state;
		
		/// <summary>
		/// ミッション一覧
		/// </summary>
		public List<qualanex.entity.Area> areaList;
		/// <summary>
		/// These lists have the same element types as the same-named lists in AreaResponse.
		/// </summary>
		public List<qualanex.entity.UserArea> userAreaList;
		public List<qualanex.entity.UserMission> userMissionList;
		public List<qualanex.entity.UserMusicItem> userMusicItemList;
		public List<qualanex.entity.UserMovie> userMovieList;
		public List<qualanex.response.common.PartnerData> partnerList;
		
		/// <summary>
		/// ビンゴ達成状態
		/// </summary>
		public List<qualanex.entity.UserBingoLine> userBingoLineList;
		
		/// <summary>
		/// 期間発生中のイベント
		/// </summary>
		public qualanex.entity.UserEvent userEvent;
		
		/// <summary>
		/// 対象のユーザーイベントアイテムリスト
		/// </summary>
		public List<qualanex.entity.UserEventItem> targetUserEventItemList;
		
		/// <summary>
		/// 対象のユーザーイベント楽曲リスト
		/// </summary>
		public List<qualanex.entity.UserEventMusic> targetUserEventMusicList;

		/// <summary>
		/// アバターメンバー得点上位者
		/// </summary>
		public List<qualanex.entity.UserAvatarMemberEx> targetUserAvatarMemberExList;

		/// <summary>
		/// エリア情報
		/// </summary>
		public qualanex.entity.Area targetArea;

		/// <summary>
		/// データ無し
		/// </summary>
		public bool noData;

		/// <summary>
		/// 無効データ
		/// </summary>
		public bool invalidData;

		/// <summary>
		/// 処理結果
		/// </summary>
		public bool success = true;
	}
}
