/*
 * Wraps the account setup endpoints: registration, user-data change, restart with a code and
 * password, push permission, word check and member push setting. Each method resets, sets mUrl,
 * adds form fields and sends. Every reply arrives parsed as WWWResponse<SetupResponse> through
 * OnSetupDone. Text inputs are trimmed before sending, so a null string argument throws instead of
 * being sent.
 */
using UnityEngine;
using System;
using qualanex.response;

public class LorvariaSetupClient : LorvariaWWWClient {
    public delegate void SetupFinishedDelegate( WWWResponse<SetupResponse> response );

    SetupFinishedDelegate mOnSetupDone = null;

    /**
	 * コールバック
	 */
    public SetupFinishedDelegate OnSetupDone {
        set { mOnSetupDone = value; }
    }

    public LorvariaSetupClient(MonoBehaviour monoBehaviour): base( monoBehaviour )
    {
        OnDone = delegate ( WWW www ) 
        {
            // Parsing is skipped when no callback is set at arrival time.
            if ( mOnSetupDone != null ) 
            {
                WWWResponse<SetupResponse> wwwResponse = util.HttpJson.getDataAll<SetupResponse>(www);
                mOnSetupDone( wwwResponse );
            }
        };
    }
    
    /**
	 * Setup::アカウント作成
	 */
    public void RequestRegist(int leaderMemberId, int[] selectMemberIdList, string name, string birthday, int homeCity){
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_SETUP_REGIST;
        
        AddField("leaderMemberId", leaderMemberId);
        AddField("selectMemberIdList", selectMemberIdList);
        // Only the name is trimmed here, so leading or trailing spaces never reach the server;
        // birthday is sent as given.
        AddField("userName", name.Trim());
        AddField("birthday", birthday);
        AddField("homeCity", homeCity);

        Request();
    }

    /**
	 * Setup::ユーザー情報変更
	 */
    public void RequestChangeUserData(string name, string birthDay, int homeCity ){
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_SETUP_CHANGE_USERDATA;

        // The fields match RequestRegist minus the member choices, and the name is trimmed the
        // same way.
        AddField("userName", name.Trim());
        AddField("birthday", birthDay);
        AddField("homeCity", homeCity);

        Request();
    }

    /**
	 * Setup::リスタート
	 */
    public void RequestRestart(string userCode, string password)
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_SETUP_RESTART;
        
        // Both values are trimmed, so surrounding whitespace in typed or pasted input does not
        // count as part of them.
        AddField("userCode", userCode.Trim());
        AddField("password", password.Trim());

		// Defaults to 0, so Android and every other platform, the editor included, send 0; only
		// the iPhone player sends 1.
		int deviceType = 0;
		if (Application.platform == RuntimePlatform.Android) {
			deviceType = 0;
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			deviceType = 1;
        }

        AddField("deviceType", deviceType);
		AddField("device", UnityEngine.SystemInfo.deviceModel.ToString());
		AddField("OS", UnityEngine.SystemInfo.operatingSystem);
		// The device fields are the same three that RequestLogin sends, read from SystemInfo at
		// call time.
		AddField("uid", UnityEngine.SystemInfo.deviceUniqueIdentifier);

        Request();
    }

    /**
	 * Setup::プッシュ通知許可
	 */
    public void RequestAllowPush(bool AllowPush)
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_SETUP_ALLOW_PUSH;
        
        // Sent through GetBoolString, so the value is lowercase "true" or "false".
        AddField("allow", LorvariaHttp.GetBoolString(AllowPush));
        
        Request();
    }

    /**
	 * Setup::ワードチェック
	 */
    public void RequestWordCheck(string word)
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_SETUP_WORD_CHECK;
        
        // A null word throws at Trim before any request is made.
        AddField("word", word.Trim());
        
        Request();
    }

    /**
	 * Setup::メンバープッシュ変更
	 */
    public void RequestChangeMemberPush(eSetupMemberPushType memberPushType)
    {
        Reset();
        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_SETUP_MEMBER_PUSH;
        // The enum travels as its integer value.
        AddField("memberPushType", (int)memberPushType);
        Request();
    }
}
