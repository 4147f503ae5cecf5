/*
 * Sends gift code requests (list, code entry and item choice) and passes each parsed
 * WWWResponse<GiftCodeResponse> to the callback set through OnGiftCodeDone, parsing only when one
 * is set. Each request resets the client, sets mUrl and the fields, then calls Request.
 */
using UnityEngine;
using util;
using qualanex.response;

public class LorvariaGiftCodeClient : LorvariaWWWClient
{
	public delegate void GiftCodeFinishedDelegate(WWWResponse<GiftCodeResponse> response);
	private GiftCodeFinishedDelegate mOnGiftCodeDone = null;
	public GiftCodeFinishedDelegate OnGiftCodeDone { set { mOnGiftCodeDone = value; } }
	public LorvariaGiftCodeClient(MonoBehaviour monoBehaviour) : base(monoBehaviour)
	{
		// ハンドラ設定
		OnDone = (WWW www) =>
		{
			if(mOnGiftCodeDone != null)
			{
				// WWW解析
				WWWResponse<GiftCodeResponse> res = HttpJson.getDataAll<GiftCodeResponse>(www);
				
				
				// コールバック
				mOnGiftCodeDone(res);
			}
		};
	}

	// 一覧取得
	public void RequestList()
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_GIFTCODE_LIST;
		
		// リクエスト
		Request();
	}

	/// コード入力
	public void RequestInputCode(string giftCode)
	{
		// The code is trimmed before it is sent, here and in RequestSelectItem. A null code throws
		// NullReferenceException.
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_GIFTCODE_INPUT_CODE;

		// パラメーター取得
		AddField("giftCode", giftCode.Trim());
		
		// リクエスト
		Request();
	}

	/// アイテム選択
	public void RequestSelectItem(string giftCode, int giftCampaignItemId)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_GIFTCODE_SELECT_ITEM;
		
		// パラメーター取得
		AddField("giftCode", giftCode.Trim());
		// giftCampaignItemId is sent beside the same trimmed code.
		AddField("giftCampaignItemId", giftCampaignItemId);
		
		// リクエスト
		Request();
	}
}
