/*
 * Exposes a flag that Start clears and every Update sets, so isSendToken reads false until the
 * first frame's Update has run and true from then on.
 */
using UnityEngine;

using UnityEngine.SocialPlatforms;

using util;
using mcg.sys;
using util.mcg;


public class kyRemoteNotificationScript : MonoBehaviour 
{
    static string PREFS_DEVICE_TOKEN = "DEVICE_TOKEN";

    string _hexToken = string.Empty;

    bool m_bSendToken;

    public string hexToken
    {
        get { return _hexToken; }
    }

    public bool isSendToken
    {
        get { return m_bSendToken; }
    }

    void Start()
    {
        m_bSendToken = false;
    }

    void Update()
    {
        m_bSendToken = true;
    }
}
