/*
 * Sends gacha list and draw requests and passes each parsed WWWResponse<GachaResponse> to the
 * callback set through OnGachaDone. All three draw methods post to PATH_GACHA_BUY. They differ
 * only in which price fields accompany gachaId and buyCount.
 */
using UnityEngine;
using util;
using qualanex.response;

public class LorvariaGachaClient : LorvariaWWWClient
{
	public delegate void GachaFinishedDelegate(WWWResponse<GachaResponse> response);
	private GachaFinishedDelegate mOnGachaDone = null;
	public GachaFinishedDelegate OnGachaDone { set { mOnGachaDone = value; } }
	public LorvariaGachaClient(MonoBehaviour monoBehaviour) : base(monoBehaviour)
	{
		// ハンドラ設定
		OnDone = (WWW www) =>
		{
			if(mOnGachaDone != null)
			{
				// WWW解析
				WWWResponse<GachaResponse> res = HttpJson.getDataAll<GachaResponse>(www);
				
				
				// コールバック
				mOnGachaDone(res);
			}
		};
	}

	// ガチャ一覧
	public void RequestList()
	{
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_GACHA_LIST;

		// リクエスト
		Request();
	}

	// ガチャを引く
	public void RequestBuy(int gachaId, int coinPrice,int buyCount)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_GACHA_BUY;
		
		// パラメーター設定
		AddField("gachaId", gachaId);
		// Only this method sends coinPrice. RequestBuyRare sends goldPrice instead, and
		// RequestBuyItem sends itemPriceId with itemPriceNumber. For gachaId 12 and buyCount 10,
		// the three requests differ only in those price fields.
		AddField("coinPrice", coinPrice);
		AddField("buyCount", buyCount);
		
		// リクエスト
		Request();
	}

	// レアガチャを引く
	public void RequestBuyRare(int gachaId, int goldPrice,int buyCount)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_GACHA_BUY;
		
		// パラメーター設定
		AddField("gachaId", gachaId);
		AddField("goldPrice", goldPrice);
		AddField("buyCount", buyCount);
		
		// リクエスト
		Request();
	}

	// リアルマネーガチャを引く
	public void RequestBuyItem(int gachaId, int itemPriceId, int itemPriceNumber, int buyCount)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_GACHA_BUY;
		
		// パラメーター設定
		AddField("gachaId", gachaId);
		AddField("itemPriceId", itemPriceId);
		AddField("itemPriceNumber", itemPriceNumber);	
		AddField("buyCount", buyCount);
		
		// リクエスト
		Request();
	}
}
