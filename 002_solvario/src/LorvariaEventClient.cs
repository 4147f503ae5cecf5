/*
 * Sends event requests (list, detail, bingo list, challenge acceptance and several rankings) and
 * passes each parsed WWWResponse<EventResponse> to the callback set through OnEventDone, parsing
 * only when a callback is set. Every request resets the client, sets mUrl and the fields, then
 * calls Request. The four ranking requests share one rule: the rank field is sent only when type
 * is eEventRankingType.RANK. For any other type, rank (default 1) is ignored.
 */
using UnityEngine;
using util;
using qualanex.entity;
using qualanex.response;
using LitJson;

public class LorvariaEventClient : LorvariaWWWClient
{
	public delegate void EventFinishedDelegate(WWWResponse<EventResponse> response);
	private EventFinishedDelegate mOnEventDone = null;
	public EventFinishedDelegate OnEventDone { set { mOnEventDone = value; } }
	public LorvariaEventClient(MonoBehaviour monoBehaviour) : base(monoBehaviour)
	{
		// ハンドラ設定
		OnDone = (WWW www) =>
		{
			if(mOnEventDone != null)
			{
				// WWW解析
				WWWResponse<EventResponse> res = HttpJson.getDataAll<EventResponse>(www);
				
				
				// コールバック
				mOnEventDone(res);
			}
		};
	}

	// 一覧取得
	public void RequestList()
	{
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_EVENT_LIST;

		// リクエスト
		Request();
	}

	/// 個別取得
	public void RequestDetail(int eventId, bool exclude = false)
	{
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_EVENT_DETAIL;

		// パラメーター設定
		AddField("eventId", eventId);
		// exclude defaults to false and is always sent, converted to text by GetBoolString.
		AddField("exclude", LorvariaHttp.GetBoolString(exclude));

		// リクエスト
		Request();
	}

	// ビンゴ一覧取得
	public void RequestBingoList(int eventId)
	{
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_EVENT_BINGO_LIST;

		// パラメーター設定
		AddField("eventId", eventId);

		// リクエスト
		Request();
	}

	// チャレンジの受諾
	public void RequestChallengeAccept(long userEventId, bool accept)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_EVENT_CHALLENGE_ACCEPT;
		
		// パラメーター設定
		AddField("userEventId", userEventId);
		// accept is converted to text by GetBoolString, so declining sends the false form rather
		// than omitting the field.
		AddField("accept", LorvariaHttp.GetBoolString(accept));
		
		// リクエスト
		Request();
	}

	// ランキング（アイテム）
	public void RequestRankingItem(int eventId, eEventRankingType type, int rank = 1)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_EVENT_RANKING_ITEM;

		// パラメーター設定
		AddField("eventId", eventId);
		AddField("type", (int)type);
		// rank is added only for RANK. For example, type RANK with rank 50 sends rank=50, while
		// any other type sends no rank even if one is passed.
		if(type == eEventRankingType.RANK)
		{
			AddField("rank", rank);
		}
		
		// リクエスト
		Request();
	}

	// ランキング（楽曲）
	public void RequestRankingMusic(int eventId, int musicItemId, eEventRankingType type, int rank = 1)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_EVENT_RANKING_MUSIC;
		
		// パラメーター設定
		AddField("eventId", eventId);
		AddField("musicItemId", musicItemId);
		AddField("type", (int)type);
		// Same rule as the item ranking: rank goes out only with the RANK type.
		if(type == eEventRankingType.RANK)
		{
			AddField("rank", rank);
		}
		
		// リクエスト
		Request();
	}

	/// ランキング（アバター）
	public void RequestRankingAvatarMemberEx(int avatarMemberId,
	                                         eEventPeriodType periodType,
	                                         eEventRankingType type,
	                                         int rank = 1)
	{
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_EVENT_RANKING_AVATAR_EX;
		
		// パラメーター設定
		AddField("avatarMemberId", avatarMemberId);
		// periodType and type are sent as their enum integer values.
		AddField("periodType", (int)periodType);
		AddField("type", (int)type);
		if(type == eEventRankingType.RANK)
		{
			AddField("rank", rank);
		}
		
		// リクエスト
		Request();
	}

	/// ランキング（アバター）
	public void RequestRankingTargetAvatarMemberEx(int avatarMemberId,
	                                         int targetYear,
	                                         int targetMonth,
	                                         eEventRankingType type,
	                                         int rank = 1)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_EVENT_RANKING_TARGET_AVATAR_EX;
		
		// パラメーター設定
		AddField("avatarMemberId", avatarMemberId);
		// Year and month are sent as given, with no range check here.
		AddField("targetYear", targetYear);
		AddField("targetMonth", targetMonth);
		AddField("type", (int)type);
		if(type == eEventRankingType.RANK)
		{
			AddField("rank", rank);
		}
		
		// リクエスト
		Request();
	}
}
