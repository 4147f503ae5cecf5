/*
 * Sends achievement requests through the LorvariaWWWClient base and passes the parsed results to
 * one caller-supplied handler. The constructor replaces the base OnDone with a lambda that parses
 * the WWW into WWWResponse<AchievementResponse> with HttpJson.getDataAll and passes it on, but
 * only when a handler is set. Each request method calls Reset, sets mUrl to the host URL plus a
 * path constant, adds its fields, then calls Request.
 */
using System;
using UnityEngine;
using util;

/// <summary>
/// 実績データ通信クラス.
/// </summary>
public class LorvariaAchievementClient : LorvariaWWWClient
{
    /// <summary>
    /// Delegate.実績データ.
    /// </summary>
    public delegate void AchievementFinishedDelegate(qualanex.response.WWWResponse<qualanex.response.AchievementResponse> response);

    /// <summary> 実績データのHandler </summary>
    private AchievementFinishedDelegate mOnAchievementDone;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="monoBehaviour">MonoBehaviour</param>
    public LorvariaAchievementClient(MonoBehaviour monoBehaviour) : base(monoBehaviour)
    {
        // If no handler has been assigned, the response is never parsed. Setting OnAchievementDone
        // is what makes a result reach the caller.
        this.OnDone = (WWW www) =>
        {
            if(mOnAchievementDone != null) {
                var response = HttpJson.getDataAll<qualanex.response.AchievementResponse>(www);
                mOnAchievementDone(response);
            }
        };
    }

    /// <summary>
    /// 実績データのハンドラ.
    /// </summary>
    public AchievementFinishedDelegate OnAchievementDone
    {
        // Setter only: callers can replace the handler but cannot read it, and the client holds
        // one handler at a time.
        set { this.mOnAchievementDone = value; }
    }

    /// <summary>
    /// 実績リスト.
    /// </summary>
    public void RequestList() {
        // リセット.
        this.Reset();

        // URL設定.
        this.mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_ACHIEVEMENT_LIST;

        // 通信.
        this.Request();
    }

    /// <summary>
    /// 実績選択.
    /// </summary>
    public void RequestSelectTrophy(int itemId) {
        // リセット.
        this.Reset();

        // URL設定.
        this.mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_ACHIEVEMENT_SELECT_TROPHY;

        // パラメータ.
        this.AddField("itemId", itemId);

        // 通信.
        this.Request();
    }
}
