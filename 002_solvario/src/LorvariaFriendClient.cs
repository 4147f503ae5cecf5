/*
 * Sends friend requests (lists, search, offer, accept, cancel, remove, favorite, invite and
 * favorite history) and passes each parsed WWWResponse<FriendResponse> to the callback set through
 * OnFriendDone. Most requests reset the client before setting mUrl and the fields. RequestOffer
 * and RequestCancel do not call Reset. They set mUrl and replace mForm with a new WWWForm only
 * when the current form already holds data, then add their field and call Request.
 */
using UnityEngine;
using util;
using qualanex.response;
using qualanex.entity;

public class LorvariaFriendClient : LorvariaWWWClient
{
	public delegate void FriendFinishedDelegate(WWWResponse<FriendResponse> response);
	private FriendFinishedDelegate mOnFriendDone = null;
	public FriendFinishedDelegate OnFriendDone { set { mOnFriendDone = value; } }
	public LorvariaFriendClient(MonoBehaviour monoBehaviour) : base(monoBehaviour)
	{
		// ハンドラ設定
		OnDone = (WWW www) =>
		{
			if(mOnFriendDone != null)
			{
				// WWW解析
				WWWResponse<FriendResponse> res = HttpJson.getDataAll<FriendResponse>(www);
				
				
				// コールバック
				mOnFriendDone(res);
			}
		};
	}

	// フレンド一覧取得
	public void RequestFriendList()
	{
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_FRIEND_FRIENDLIST;

		// リクエスト
		Request();
	}

	// 一覧取得
	public void RequestList()
	{
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_FRIEND_LIST;

		// リクエスト
		Request();
	}

	// 検索
	public void RequestSearch(string friendCode)
	{
		// Below, the friend code is trimmed before it is sent, so surrounding spaces are dropped.
		// A null code throws NullReferenceException.
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_FRIEND_SEARCH;

		// パラメーター設定
		AddField("friendCode", friendCode.Trim());
		
		// リクエスト
		Request();
	}

	// 申請
	public void RequestOffer(long targetUserId)
	{
		//フィールドを初期化しておく
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_FRIEND_OFFER;
		// mForm.data is the form's encoded body, and a non-empty body means fields from an earlier
		// request are still present. A fresh form drops them, so only targetUserId is sent.
		if(mForm.data.Length != 0)
		{
			mForm = new WWWForm();
		}

		// パラメーター設定
		AddField("targetUserId", targetUserId);

		// リクエスト
		Request();
	}

	// 受諾
	public void RequestAccept(long userFriendId, bool offerAccept)
	{
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_FRIEND_ACCEPT;

		// パラメーター設定
		AddField("userFriendId", userFriendId);
		AddField("offerAccept", LorvariaHttp.GetBoolString(offerAccept));
		
		// リクエスト
		Request();
	}

	// 申請キャンセル
	public void RequestCancel(long userFriendId)
	{
		//フィールドを初期化しておく
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_FRIEND_CANCEL;
		// Same check as in RequestOffer, so only userFriendId is posted.
		if(mForm.data.Length != 0)
		{
			mForm = new WWWForm();
		}

		// パラメーター設定
		AddField("userFriendId", userFriendId);
		
		// リクエスト
		Request();
	}

	// 削除
	public void RequestRemove(long userFriendId)
	{
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_FRIEND_REMOVE;

		// パラメーター設定
		AddField("userFriendId", userFriendId);
		
		// リクエスト
		Request();
	}

	// お気に入り
	public void RequestFavorite(long userFriendId, bool checkFriend)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_FRIEND_CHECK;
		
		// パラメーター設定
		AddField("userFriendId", userFriendId);
		// checkFriend is converted to text by GetBoolString.
		AddField("checkFriend", LorvariaHttp.GetBoolString(checkFriend));
			
		// リクエスト
		Request();
	}

	// 招待
	public void RequestInvite(string inviteCode)
	{
		// The invite code is trimmed the same way, and a null code throws as in RequestSearch.
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_FRIEND_INVITE;

		// パラメーター設定
		AddField("inviteCode", inviteCode.Trim());
		
		// リクエスト
		Request();
	}

	// アバターお気に入り履歴取得
	public void RequestHistoryFavoriteList(long targetUserId)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_FRIEND_HISORY_FAVORITE_LIST;
		
		// パラメーター設定
		AddField("targetUserId", targetUserId);
		
		// リクエスト
		Request();
	}
}
