/*
 * Sends a parameterless inquiry request and, once a callback is set through OnInquiryDone,
 * delivers the reply parsed as WWWResponse<InquiryResponse>.
 */
using UnityEngine;
using qualanex.response;

public class LorvariaInquiryClient : LorvariaWWWClient {
    public delegate void InquiryFinishedDelegate( WWWResponse<InquiryResponse> response );

    InquiryFinishedDelegate mOnInquiryDone = null;

    /**
	 * コールバック
	 */
    public InquiryFinishedDelegate OnInquiryDone {
        set { mOnInquiryDone = value; }
    }

    public LorvariaInquiryClient(MonoBehaviour monoBehaviour): base( monoBehaviour )
    {
        OnDone = delegate ( WWW www ) 
        {
            // Parsing happens only when a callback is set at the moment the response arrives.
            if ( mOnInquiryDone != null ) 
            {
                WWWResponse<InquiryResponse> wwwResponse = util.HttpJson.getDataAll<InquiryResponse>(www);
                mOnInquiryDone( wwwResponse );
            }
        };
    }

    /**
	 * Inquiry::お問い合わせ
	 */
    public void RequestAsk()
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_INQUIRY_ASK;
        
        // Only the endpoint differs from other requests; no form fields are added after Reset.
        Request();
    }
}
