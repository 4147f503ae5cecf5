/*
 * Sends the two iOS purchase calls, buying with a receipt and finishing a pending transaction, and
 * hands the parsed reply to one caller-set callback. Each request method resets the base client,
 * sets mUrl, adds form fields and then sends. The constructor's OnDone turns the finished WWW into
 * a WWWResponse<IOSPurchaseResponse>.
 */
using UnityEngine;
using qualanex.response;

public class LorvariaIOSPurchaseClient : LorvariaWWWClient {
    public delegate void IOSPurchaseFinishedDelegate( WWWResponse<IOSPurchaseResponse> response );

    IOSPurchaseFinishedDelegate mOnIOSPurchaseDone = null;

    /**
	 * コールバック
	 */
    public IOSPurchaseFinishedDelegate OnIOSPurchaseDone {
        set { mOnIOSPurchaseDone = value; }
    }

    public LorvariaIOSPurchaseClient(MonoBehaviour monoBehaviour): base( monoBehaviour )
    {
        OnDone = delegate ( WWW www ) 
        {
            // The field is read when the response arrives, so whichever callback is set at that
            // moment is called. With none set, the response is not parsed at all.
            if ( mOnIOSPurchaseDone != null ) 
            {
                WWWResponse<IOSPurchaseResponse> wwwResponse = util.HttpJson.getDataAll<IOSPurchaseResponse>(www);
                mOnIOSPurchaseDone( wwwResponse );
            }
        };
    }

    /**
	 * IOSPurchase::購入
	 */
    public void RequestBuy( long userId, string pass, string receipt, bool beginner )
    {
        // Reset runs before mUrl and the fields are set, so it cannot clear the values this
        // request adds.
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_IOS_PURCHASE_BUY;
        
        AddField("userId", userId);
        AddField("pass", pass);
        AddField("receipt", receipt);

        Request();
    }

    /**
     * IOSPurchase::購入完了
     */
    public void RequestFinish( long userId, string pass, long historyPfPurchaseId )
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_IOS_PURCHASE_FINISH;
        
        AddField("userId", userId);
        AddField("pass", pass);
        // Sends the same userId and pass as the buy call, but with the purchase history id in
        // place of the receipt.
        AddField("historyPfPurchaseId", historyPfPurchaseId);

        Request();
    }
}
