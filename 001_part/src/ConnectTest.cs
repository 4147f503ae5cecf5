/*
 * Sends one login form post when the component starts and passes the parsed reply to other scripts
 * on the same GameObject. Start launches connectLogin, which fills the form with account and
 * device fields and builds the URL from the shared host and the login path. It then waits for the
 * reply, prints it, and forwards it as onCompleteLogin.
 */
using UnityEngine;
using System.Collections;

using util;

[System.Serializable]
public class ConnectTest : MonoBehaviour
{
    [System.NonSerialized]
    private static string HOST_URL;
    [System.NonSerialized]
    private static string URL_PATH_LOGIN = "/login/index";

    private qualanex.response.LoginResponse loginResponse;

    private HttpJson httpJson;

    public virtual void  Start()
    {
        StartCoroutine(connectLogin());
    }

    public virtual void  Update()
    {
    }

    public virtual void  getHostUrl()
    {
        // The server the game is set to (LorvariaHttp), so the test reaches the same host.
        HOST_URL = LorvariaHttp.GetHostUrl() + "/qualanex";
    }

    public virtual IEnumerator  connectLogin()
    {
        yield return new WaitForEndOfFrame();

        WWWForm wwwForm = new WWWForm();

        wwwForm.AddField("userId", 4);
        wwwForm.AddField("pass" ,"YOUR_PASSWORD");
        wwwForm.AddField("appVer" ,"a001");
        wwwForm.AddField("OS", SystemInfo.operatingSystem);
        wwwForm.AddField("uid", SystemInfo.deviceUniqueIdentifier);
        print(SystemInfo.operatingSystem);
        print(SystemInfo.deviceUniqueIdentifier);
        wwwForm.AddField("device", SystemInfo.deviceModel.ToString());

        Hashtable header = HttpJson.setCookie();
        
        // Must run before the next line. C# treats a null string as empty when concatenating, so
        // an unset host would leave the URL as just /login/index.
        getHostUrl();
        string url =ConnectTest.HOST_URL + ConnectTest.URL_PATH_LOGIN;

        print (url);
        WWW www = new WWW(url,wwwForm.data);
        // Suspends the coroutine until the request completes or fails. The error check below only
        // prints.
        yield return www;

        if(www.error != null && www.error != "") print(www.error);
        else print(www.text);

        // Parsing runs even after an error was printed. A null result ends the coroutine at the
        // next check.
        loginResponse = HttpJson.getData<qualanex.response.LoginResponse>(www);

        if( loginResponse == null ) {
            print ("loginResponse is NULL");
            yield break;
        }

        print ("Response SendMEssage");
        // Calls onCompleteLogin on each script on this GameObject that defines it. With the
        // default options, Unity logs an error if none does.
        SendMessage("onCompleteLogin",loginResponse);
        
    }
        

    public virtual void  Main()
    {
    }
}
