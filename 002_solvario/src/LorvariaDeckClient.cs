/*
 * Sends deck requests (list, set composition and rename) and passes each parsed
 * WWWResponse<DeckResponse> to the callback set through OnDeckDone. Each request resets the
 * client, sets mUrl and the form fields, then calls Request.
 */
using UnityEngine;
using util;
using qualanex.entity;
using qualanex.response;
using LitJson;

public class LorvariaDeckClient : LorvariaWWWClient
{
	public delegate void DeckFinishedDelegate(WWWResponse<DeckResponse> response);
	private DeckFinishedDelegate mOnDeckDone = null;
	public DeckFinishedDelegate OnDeckDone { set { mOnDeckDone = value; } }
	public LorvariaDeckClient(MonoBehaviour monoBehaviour) : base(monoBehaviour)
	{
		// ハンドラ設定
		OnDone = (WWW www) =>
		{
			if(mOnDeckDone != null)
			{
				// WWW解析
				WWWResponse<DeckResponse> res = HttpJson.getDataAll<DeckResponse>(www);
				
				
				// コールバック
				mOnDeckDone(res);
			}
		};
	}

	// デッキ一覧取得
	public void RequestList()
	{
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_DECK_LIST;

		// リクエスト
		Request();
	}

	// デッキ構成セット
	public void RequestSet(int selectDeckNo, UserDeck[] userDeckList)
	{
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_DECK_SET;

		// パラメーター設定
		string udlJson = JsonMapper.ToJson(userDeckList);
		AddField("selectDeckNo", selectDeckNo);
		AddField("userDeckListJson", udlJson);
		
		// リクエスト
		Request();
	}

	// デッキ名変更
	public void RequestChangeName(string name, long targetUserDeckId)
	{
		// Below, the name is trimmed before it is sent, so "  Deck A " becomes "Deck A". A null
		// name throws NullReferenceException.
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_DECK_CHANGE_NAME;

		// パラメーター設定
		AddField("name", name.Trim());
		AddField("targetUserDeckId", targetUserDeckId);
		
		// リクエスト
		Request();
	}
}
