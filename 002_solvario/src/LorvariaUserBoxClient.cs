/*
 * Lists the user's boxes, opens one box by id, or opens them all. Each method resets the base
 * client, sets mUrl and sends. The reply is parsed as WWWResponse<UserBoxResponse> and passed to
 * OnUserBoxDone when a callback is set.
 */
using UnityEngine;
using qualanex.response;

public class LorvariaUserBoxClient : LorvariaWWWClient {

    public delegate void UserBoxFinishedDelegate( WWWResponse<UserBoxResponse> response );

    UserBoxFinishedDelegate mOnUserBoxDone = null;

    /**
	 * コールバック
	 */
    public UserBoxFinishedDelegate OnUserBoxDone {
        set { mOnUserBoxDone = value; }
    }

    public LorvariaUserBoxClient(MonoBehaviour monoBehaviour)
        : base(monoBehaviour)
    {
        OnDone = delegate(WWW www)
        {
            // No parsing happens unless a callback is set by the time the response arrives.
            if (mOnUserBoxDone != null)
            {
                WWWResponse<UserBoxResponse> wwwResponse = util.HttpJson.getDataAll<UserBoxResponse>(www);
                mOnUserBoxDone(wwwResponse);
            }
        };
    }

    /**
	 * UserBox::リストタブ
	 */
    public void RequestList()
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_USERBOX_LIST;

        Request();
    }

    /*
	// UserBox::開ける
	*/
    public void RequestOpen(long userBoxId)
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_USERBOX_OPEN;
        // The box id is the only field, sent as a long.
        AddField("userBoxId", userBoxId);

        Request();
    }

    /*
	// UserBox::すべて開ける
	*/
    public void RequestOpenAll()
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_USERBOX_OPENALL;

        // No id is sent, so the endpoint alone selects the open-all action.
        Request();
    }
}
