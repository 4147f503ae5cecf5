/*
 * Sends login, logout, master-data and resume requests, and parses each reply as
 * WWWResponse<LoginResponse> for the OnLoginDone callback. The login call adds the operating
 * system, device unique identifier and device model read from SystemInfo at call time. Each method
 * follows the reset, set URL, add fields, send order.
 */
using UnityEngine;
using qualanex.response;

public class LorvariaLoginClient : LorvariaWWWClient {
    public delegate void LoginFinishedDelegate( WWWResponse<LoginResponse> response );

    LoginFinishedDelegate mOnLoginDone = null;

    /**
	 * コールバック
	 */
    public LoginFinishedDelegate OnLoginDone {
        set { mOnLoginDone = value; }
    }

    public LorvariaLoginClient(MonoBehaviour monoBehaviour): base( monoBehaviour )
    {
        OnDone = delegate ( WWW www ) 
        {
            // Reads the callback when the response arrives, and skips parsing when none is set.
            if ( mOnLoginDone != null ) 
            {
                WWWResponse<LoginResponse> wwwResponse = util.HttpJson.getDataAll<LoginResponse>(www);
                mOnLoginDone( wwwResponse );
            }
        };
    }

    /**
	 * Login::ログイン
	 追加パラメータ：OS,uid,device
	 */
    public void RequestLogin( long id, string password, string appVer, string masterVer, string deviceToken = "" )
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_LOGIN;
        
        AddField("userId", id);
        AddField("pass", password);
        AddField("appVer", appVer);
		// These three device fields are read from SystemInfo on each call, so they describe the
		// device as it is at the moment of the request.
		AddField("OS", UnityEngine.SystemInfo.operatingSystem);
		AddField("uid", UnityEngine.SystemInfo.deviceUniqueIdentifier);
		AddField("device", UnityEngine.SystemInfo.deviceModel.ToString());
        // The empty default means the deviceToken field is omitted entirely. A null argument
        // throws at .Length.
        if(deviceToken.Length>0){
            AddField("deviceToken", deviceToken);
        }

        Request();
    }
    
    /**
	 * Login::ログアウト
	 */
    public void RequestLogout()
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_LOGIN_LOGOUT;

        // Carries no credentials or fields, only the endpoint.
        Request();
    }

    /**
	 * Login::マスタ取得
	 */
    public void RequestMaster(string masterName)
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_LOGIN_MASTER;

        // The single masterName field is the only input, so one call fetches one named master.
        AddField("masterName", masterName);

        Request();
    }
    
    /**
	 * Login::途中セーブデータあり
	 */
    public void RequestResume(long id, string password)
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_LOGIN_RESUME;
        
        AddField("userId", id);
        // Sends the same userId and pass pair as RequestLogin, without the version or device
        // fields.
        AddField("pass", password);
        
        Request();
    }
}
