/*
 * Sends Android purchase requests (buy and consume) to the server and hands each parsed reply to
 * one callback set by the caller. The constructor installs an OnDone handler that turns the
 * finished WWW into a WWWResponse<AndroidPurchaseResponse>. RequestBuy and RequestConsume each
 * reset the client, set mUrl, add form fields and then call Request.
 */
using UnityEngine;
using util;
using qualanex.response;

public class LorvariaAndroidPurchaseClient : LorvariaWWWClient
{
	public delegate void AndroidPurchaseFinishedDelegate(WWWResponse<AndroidPurchaseResponse> response);
	private AndroidPurchaseFinishedDelegate mOnAndroidPurchaseDone = null;
	public AndroidPurchaseFinishedDelegate OnAndroidPurchaseDone { set { mOnAndroidPurchaseDone = value; } }
	public LorvariaAndroidPurchaseClient(MonoBehaviour monoBehaviour) : base(monoBehaviour)
	{
		// ハンドラ設定
		OnDone = (WWW www) =>
		{
			// With no callback set, the reply is not parsed at all.
			if(mOnAndroidPurchaseDone != null)
			{
				// WWW解析
				WWWResponse<AndroidPurchaseResponse> res = HttpJson.getDataAll<AndroidPurchaseResponse>(www);


				// コールバック
				mOnAndroidPurchaseDone(res);
			}
		};
	}

	// 購入
	public void RequestBuy(long userId, string jsonText, string signature, bool beginner)
	{
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_ANDROID_PURCHASE_BUY;

		// パラメーター設定
		AddField("userId", userId);
		AddField("jsonText", jsonText);
		AddField("signature", signature);

		// リクエスト
		Request();
	}

	// 消費
	public void RequestConsume(long userId, long historyPfPurchaseId)
	{
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_ANDROID_PURCHASE_CONSUME;

		// パラメーター設定
		AddField("userId", userId);
		AddField("historyPfPurchaseId", historyPfPurchaseId);
		
		// リクエスト
		Request();
	}
}
