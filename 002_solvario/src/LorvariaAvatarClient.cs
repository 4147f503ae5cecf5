/*
 * Sends avatar requests (parts album, favorite flag, favorite list and favorite history) and
 * passes each parsed WWWResponse<AvatarResponse> to the callback set through OnAvatarDone. Without
 * a callback the reply is dropped unparsed. Each request resets the client, sets mUrl and the form
 * fields, then calls Request.
 */
using UnityEngine;
using util;
using qualanex.response;
using qualanex.entity;
using LitJson;

public class LorvariaAvatarClient : LorvariaWWWClient
{
	public delegate void AvatarFinishedDelegate(WWWResponse<AvatarResponse> response);
	private AvatarFinishedDelegate mOnAvatarDone = null;
	public AvatarFinishedDelegate OnAvatarDone { set { mOnAvatarDone = value; } }
	public LorvariaAvatarClient(MonoBehaviour monoBehaviour) : base(monoBehaviour)
	{
		// ハンドラ設定
		OnDone = (WWW www) =>
		{
			if(mOnAvatarDone != null)
			{
				// WWW解析
				WWWResponse<AvatarResponse> res = HttpJson.getDataAll<AvatarResponse>(www);
				
				
				// コールバック
				mOnAvatarDone(res);
			}
		};
	}

	// パーツアルバム取得
	public void RequestPartsAlbum()
	{
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_AVATAR_PARTSALBUM;

		// リクエスト
		Request();
	}

	// お気に入り変更
	public void RequestFavoriteMember(long userAvatarMemberId, bool favorite)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_AVATAR_FAVORITEMEMBER;

		// パラメーター取得
		AddField("userAvatarMemberId", userAvatarMemberId);
		// The flag is converted to text by GetBoolString.
		AddField("favorite", LorvariaHttp.GetBoolString(favorite));
		
		// リクエスト
		Request();
	}

	// お気に入りリスト変更
	public void RequestFavoriteMemberList(UserAvatarMember[] userAvatarMemberList)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_AVATAR_FAVORITEMEMBER_LIST;
		
		// パラメーター取得
		string uamJson = JsonMapper.ToJson(userAvatarMemberList);
		AddField("userAvatarMemberListJson", uamJson);
		
		// リクエスト
		Request();
	}

	// アバターお気に入り履歴取得
	public void RequestHistoryFavoriteList()
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_AVATAR_HISORY_FAVORITE_LIST;
				
		// リクエスト
		Request();
	}
}
