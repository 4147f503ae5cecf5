/*
 * Sends a parameterless polling request and passes the reply, parsed as
 * WWWResponse<PollingResponse>, to OnPollingDone when a callback has been set.
 */
using UnityEngine;
using qualanex.response;

public class LorvariaPollingClient : LorvariaWWWClient {
    public delegate void PollingFinishedDelegate( WWWResponse<PollingResponse> response );

    PollingFinishedDelegate mOnPollingDone = null;

    /**
	 * コールバック
	 */
    public PollingFinishedDelegate OnPollingDone {
        set { mOnPollingDone = value; }
    }

    public LorvariaPollingClient(MonoBehaviour monoBehaviour): base( monoBehaviour )
    {
        OnDone = delegate ( WWW www ) 
        {
            // With no callback set at arrival time, the response is not parsed.
            if ( mOnPollingDone != null ) 
            {
                WWWResponse<PollingResponse> wwwResponse = util.HttpJson.getDataAll<PollingResponse>(www);
                mOnPollingDone( wwwResponse );
            }
        };
    }
    

    /**
	 * Polling::ポーリング
	 */
    public void RequestPolling()
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_POLLING;
        
        Request();
    }
}
