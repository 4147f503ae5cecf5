/*
 * Sends home requests (the menu list after login, movie preparation and the login bonus list) and
 * passes each parsed WWWResponse<HomeResponse> to the callback set through OnHomeDone. Each
 * request resets the client, sets mUrl, adds movieId where needed, then calls Request.
 */
using UnityEngine;
using util;
using qualanex.entity;
using qualanex.response;

public class LorvariaHomeClient : LorvariaWWWClient
{
	public delegate void HomeFinishedDelegate(WWWResponse<HomeResponse> response);
	private HomeFinishedDelegate mOnHomeDone = null;
	public HomeFinishedDelegate OnHomeDone { set { mOnHomeDone = value; } }
	public LorvariaHomeClient(MonoBehaviour monoBehaviour) : base(monoBehaviour)
	{
		// ハンドラ設定
		OnDone = (WWW www) =>
		{
			// The callback is read when the response arrives. If none is set at that moment, the
			// reply is not parsed.
			if(mOnHomeDone != null)
			{
				// WWW解析
				WWWResponse<HomeResponse> res = HttpJson.getDataAll<HomeResponse>(www);
				
				// コールバック
				mOnHomeDone(res);
			}
		};
	}

	// ログイン後のメニューリストを取得する
	public void RequestList()
	{
		Reset();

		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_HOME_LIST;

		// リクエスト
		Request();
	}

	// ムービー準備
	public void RequestMovieDownload(int movieId)
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_HOME_MOVIE_DOWNLOAD;
		
		// パラメーター設定
		AddField("movieId", movieId);
		
		// リクエスト
		Request();
	}
	// ログインボーナスリスト
	public void RequestLoginBonusLimitedList()
	{
		Reset();
		
		// URL設定
		mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_HOME_LOGIN_BONUS_LIST;
		
		// リクエスト
		Request();
	}
}
