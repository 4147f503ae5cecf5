/*
 * Issues area and mission requests (lists, mission start, continue and finish) and delivers each
 * parsed reply to the callback assigned through OnAreaDone. The constructor's OnDone handler reads
 * mOnAreaDone when the response arrives, so whichever callback is in place then receives the
 * result. The response is parsed only if a callback is set. Every request method resets the
 * client, picks a path under the host URL, adds form fields and calls Request, so the client
 * carries the fields of one request at a time.
 */
using UnityEngine;
using util;
using qualanex.response;
using qualanex.entity;

public class LorvariaAreaClient : LorvariaWWWClient
{
	public delegate void AreaFinishedDelegate(WWWResponse<AreaResponse> response);
	private AreaFinishedDelegate mOnAreaDone = null;
	public AreaFinishedDelegate OnAreaDone { set { mOnAreaDone = value; } }
	public LorvariaAreaClient(MonoBehaviour monoBehaviour) : base(monoBehaviour)
	{
		// ハンドラ設定
		OnDone = (WWW www) =>
		{
			if(mOnAreaDone != null)
			{
				// WWW解析
				WWWResponse<AreaResponse> res = HttpJson.getDataAll<AreaResponse>(www);


				// コールバック
				mOnAreaDone(res);
			}
		};
	}

	// 一覧
	public void RequestList()
	{
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_AREA_LIST;

		// リクエスト
		Request();
	}

	// 通常エリア一覧
	public void RequestNormalAreaList()
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_AREA_NORMAL_LIST;
		
		// リクエスト
		Request();
	}

	// ライブエリア一覧
	public void RequestLiveAreaList()
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_AREA_LIVE_LIST;
		
		// リクエスト
		Request();
	}

	// ミッション一覧
	public void RequestMissionList( int areaId )
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_AREA_MISSION_LIST;

		// パラメーター設定
		AddField("areaId", areaId);
		
		// リクエスト
		Request();
	}

	// 開始
	public void RequestStart(int missionId, int musicItemId,int movieId,
	    	                 UserMeta partnerUser,
		                     bool friend,
							 bool coopCoinFinished,
		                     long useUserDeckId = -1,
							 int areaBoostId = -1)
	{
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_AREA_START;

		// パラメーター設定
		AddField("missionId", missionId);
		AddField("musicItemId", musicItemId);
		AddField("movieId", movieId);
		// partnerUser, its selectUserDeck, and that deck's userAvatarMember, headUserAvatarParts
		// and bodyUserAvatarParts are dereferenced without checks. If any of them is null, a
		// NullReferenceException is thrown before Request is reached.
		AddField("partnerUserId", partnerUser.id);
		AddField("partnerUserAvatarMemberId", partnerUser.selectUserDeck.userAvatarMemberId);
		AddField("partnerUserAvatarMemberLv", partnerUser.selectUserDeck.userAvatarMember.lv);
		AddField("partnerHeadUserAvatarPartsId", partnerUser.selectUserDeck.headUserAvatarPartsId);
		AddField("partnerHeadUserAvatarPartsSkillLv", partnerUser.selectUserDeck.headUserAvatarParts.skillLv);
		AddField("partnerBodyUserAvatarPartsId", partnerUser.selectUserDeck.bodyUserAvatarPartsId);
		AddField("partnerBodyUserAvatarPartsSkillLv", partnerUser.selectUserDeck.bodyUserAvatarParts.skillLv);
		AddField("partnerGoodsUserAvatarPartsId", partnerUser.selectUserDeck.goodsUserAvatarPartsId);
		AddField("partnerBgUserAvatarPartsId", partnerUser.selectUserDeck.bgUserAvatarPartsId);
		// Booleans are converted to text by GetBoolString before they are added.
		AddField("friend", LorvariaHttp.GetBoolString(friend));
		AddField("coopCoinFinished", LorvariaHttp.GetBoolString(coopCoinFinished));
		// -1 is the default for both optional ids and means the field is left out. For example,
		// areaBoostId = 3 adds areaBoostId=3, while the default sends no areaBoostId field at all.
		if(areaBoostId != -1)
		{
			AddField("areaBoostId", areaBoostId);
		}

		if(useUserDeckId != -1)
		{
			AddField("useUserDeckId", useUserDeckId);
		}

		// リクエスト
		Request();
	}

	// リトライ
	public void RequestContinueGame(long userId, int playKeyNo, long userPlayId, int continueCount)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_AREA_CONTINUE_GAME;
		
		// パラメーター設定
		AddField("userId", userId);
		AddField("playKeyNo", playKeyNo);
		AddField("userPlayId", userPlayId);
		AddField("continueCount", continueCount);

		// リクエスト
		Request();
	}

	// 終了
	public void RequestFinish(long userId, int playKeyNo, long userPlayId,
	                          eAreaFinishType finishType, int[] termsIdList,
	                          long score, double rankValue, eAreaRank rank,
	                          eAreaRank scoreRank, eAreaTotalRank totalRank,
	                          long comboCount, eAreaFullComboType fullComboType)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_AREA_FINISH;
		
		// パラメーター設定
		AddField("userId", userId);
		AddField("playKeyNo", playKeyNo);
		AddField("userPlayId", userPlayId);
		// Enums are sent as their integer values through the (int) casts here and below.
		AddField("finishType", (int)finishType);
		// termsIdList is omitted when it is null or empty, so both cases reach the server the same
		// way. A list such as {4, 7} is added as given.
		if(termsIdList != null && termsIdList.Length > 0)
		{
			AddField("termsIdList", termsIdList);
		}
		AddField("score", score);
		AddField("rankValue", rankValue);
		AddField("rank", (int)rank);
		AddField("scoreRank", (int)scoreRank);
		AddField("totalRank", (int)totalRank);
		AddField("comboCount", comboCount);
		AddField("fullComboType", (int)fullComboType);

		// リクエスト
		Request();
	}

	/// <summary>
	/// Shorter overload for the same finish path. It sends only the user, play key, play id and
	/// finish type, with no score, rank or combo fields.
	/// </summary>
	public void RequestFinish(long userId, int playKeyNo, long userPlayId, eAreaFinishType finishType )
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_AREA_FINISH;
		
		// パラメーター設定
		AddField("userId", userId);
		AddField("playKeyNo", playKeyNo);
		AddField("userPlayId", userPlayId);
		AddField("finishType", (int)finishType);
		
		// リクエスト
		Request();
	}
}
