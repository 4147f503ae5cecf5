/*
 * Sends card requests (owned list, album, composition, sale and favorite) and passes each parsed
 * WWWResponse<CardResponse> to the callback set through OnCardDone, parsing only when a callback
 * is present. All composition variants post to the same PATH_CARD_COMP path. They differ only in
 * the compType field, taken from the private eCardCompType enum, and in the fields that follow it.
 * Each request resets the client, then sets the URL and fields and calls Request.
 */
using UnityEngine;
using util;
using qualanex.response;

public class LorvariaCardClient : LorvariaWWWClient
{
	public delegate void CardFinishedDelegate(WWWResponse<CardResponse> response);
	private CardFinishedDelegate mOnCardDone = null;
	public CardFinishedDelegate OnCardDone { set { mOnCardDone = value; } }
	public LorvariaCardClient(MonoBehaviour monoBehaviour) : base(monoBehaviour)
	{
		// ハンドラ設定
		OnDone = (WWW www) =>
		{
			if(mOnCardDone != null)
			{
				// WWW解析
				WWWResponse<CardResponse> res = HttpJson.getDataAll<CardResponse>(www);
				
				
				// コールバック
				mOnCardDone(res);
			}
		};
	}

	// 所持カード一覧取得
	public void RequestList()
	{
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_CARD_LIST;

		// リクエスト
		Request();
	}

	// カードアルバム取得
	public void RequestAlbum()
	{
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_CARD_ALBUM;

		// リクエスト
		Request();
	}

	/// 合成

	// 合成（EXP）
	public void RequestCompExp(long targetUserCardId, int pointCost, int cardBoostId = -1)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_CARD_COMP;

		// パラメーター設定
		AddField("compType", (int)eCardCompType.EXP);
		AddField("targetUserCardId", targetUserCardId);
		AddField("pointCost", pointCost);
		// -1 means no boost. For example, cardBoostId = 5 adds cardBoostId=5, while the default
		// sends no such field. The same rule holds in the skill, material and sell requests below.
		if(cardBoostId != -1)
		{
			AddField("cardBoostId", cardBoostId);
		}

		// リクエスト
		Request();
	}

	// 合成（GetOver）
	public void RequestCompGetOver(long targetUserCardId, long[] compMaterialUserCardIdList)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_CARD_COMP;

		// パラメーター設定
		AddField("compType", (int)eCardCompType.GET_OVER);
		AddField("targetUserCardId", targetUserCardId);
		AddField("compMaterialUserCardIdList", compMaterialUserCardIdList);
		
		// リクエスト
		Request();
	}

	// 合成（スキル）
	public void RequestCompSkill(long targetUserCardId, int pointCost, int skillUpCount, int cardBoostId = -1)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_CARD_COMP;

		// パラメーター設定
		AddField("compType", (int)eCardCompType.SKILL);
		AddField("targetUserCardId", targetUserCardId);
		AddField("pointCost", pointCost);
		// This overload sends a point cost and skillUpCount. The other RequestCompSkill overload
		// sends a list of material card ids instead, under the same SKILL type.
		AddField("skillUpCount", skillUpCount);
		if(cardBoostId != -1)
		{
			AddField("cardBoostId", cardBoostId);
		}

		// リクエスト
		Request();
	}

	// 合成（スキル）
	public void RequestCompSkill(long targetUserCardId, long[] compMaterialUserCardIdList, int cardBoostId = -1)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_CARD_COMP;
		
		// パラメーター設定
		AddField("compType", (int)eCardCompType.SKILL);
		AddField("targetUserCardId", targetUserCardId);
		AddField("compMaterialUserCardIdList", compMaterialUserCardIdList);			
		if(cardBoostId != -1)
		{
			AddField("cardBoostId", cardBoostId);
		}
		
		// リクエスト
		Request();
	}

	/// 売却
	public void RequestSell(long[] sellUserCardIdList, int cardBoostId = -1)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_CARD_SELL;

		// パラメーター設定
		AddField("sellUserCardIdList", sellUserCardIdList);
		if(cardBoostId != -1)
		{
			AddField("cardBoostId", cardBoostId);
		}
		
		// リクエスト
		Request();
	}

	/// お気に入り
	public void RequestFavorite(long targetUserCardId, bool favoriteCard)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_CARD_FAVORITE;

		// パラメーター設定
		AddField("targetUserCardId", targetUserCardId);
		AddField("favoriteCard", LorvariaHttp.GetBoolString(favoriteCard));

		// リクエスト
		Request();
	}

	// カード合成
	private enum eCardCompType
	{
		/// <summary>
		/// The values are sent as integers (EXP 0, GET_OVER 1, SKILL 2), so renumbering them
		/// changes what every composition request sends.
		/// </summary>
		EXP = 0,
		GET_OVER = 1,
		SKILL = 2
	}
}
