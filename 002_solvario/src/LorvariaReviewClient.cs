/*
 * Posts a parameterless review entry request and gives the reply, parsed as
 * WWWResponse<ReviewResponse>, to OnReviewDone if one is set.
 */
using UnityEngine;
using qualanex.response;

public class LorvariaReviewClient : LorvariaWWWClient
{
    public delegate void ReviewFinishedDelegate(WWWResponse<ReviewResponse> response);

    ReviewFinishedDelegate mOnReviewDone = null;

    /**
     * コールバック
     */
    public ReviewFinishedDelegate OnReviewDone
    {
        set { mOnReviewDone = value; }
    }

    public LorvariaReviewClient(MonoBehaviour monoBehaviour)
        : base(monoBehaviour)
    {
        OnDone = delegate(WWW www)
        {
            // The callback is checked when the response arrives, not when the request is made.
            if (mOnReviewDone != null)
            {
                WWWResponse<ReviewResponse> wwwResponse = util.HttpJson.getDataAll<ReviewResponse>(www);
                mOnReviewDone(wwwResponse);
            }
        };
    }

    /**
     * Review::レビュー投稿
     */
    public void RequestEntry()
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_REVIEW_ENTRY;

        Request();
    }
}
