/*
 * Wraps a WebViewObject that shows a page inside scaled screen margins and turns messages sent
 * back from the page into a return code, an event id or a ranking string. SetURL stores the page,
 * SetView(true) loads it with the host prefix and shows it, and SetView(false) hides it.
 * WebViewCallback matches each message by substring in a fixed order and records the first match.
 * Callers then poll GetReturnVal, GetEventVal and GetReturnValStr. The return code is reset to
 * C_RETURN_NOT only when the view is shown again, so a code stays readable until then.
 */
using UnityEngine;

public class TortezaWebView : MonoBehaviour {
    public string m_url;

    /// <summary>
    /// Return codes read by TortezaWebViewManager.GetReturnVal; C_RETURN_NOT means no link has fired
    /// since the view was last opened.
    /// </summary>
    public   const int C_RETURN_NOT          =	-1;
	public   const int C_CARD_GACHA_TOP      =  1;
	public   const int C_MEMBER_GACHA_TOP    =  2;
	public   const int C_SHOP_TOP            =  3;
	public   const int C_SHOP_MOVIE          =  4;
	public   const int C_EVENT_TOP           =  5;
    public   const int C_LIVE_ALL_TOP        =  6;
    public   const int C_CLOSE_WEBVIEW       =  7;
    public   const int C_MY_RANKING         =   8;
    public   const int C_FRIEND_RANKING      =  9;
    public   const int C_RANKING             =   10;

    /// <summary>
    /// Margins are given in pixels of the 1136 x 640 reference screen held in m_screen_origin_size,
    /// and Init scales them to the real screen.
    /// </summary>
    public float  m_left   = 50;
	public float  m_right  = 50;
	public float  m_top    = 200;
	public float  m_bottom = 199;

    public Vector2  m_screen_origin_size = new Vector2(1136, 640);
    WebViewObject m_web_view_obj;
	bool          m_view_flg;
    public UnityEngine.UI.Text m_debugText;
    private string  m_def_base =  "http://test.app.example/qualanex_res/static_page/";

	/// <summary>
	/// Guards Start so that Init creates the WebViewObject only once.
	/// </summary>
	bool m_init_flg = false;

    int m_return_val;
    /// <summary>
    /// Id parsed from the tail of the last gacha, shop movie or event message; set to -1 by
    /// SetView(true).
    /// </summary>
    int m_return_event_id;
    /// <summary>
    /// True only when the latest callback was a ranking message; GetReturnValStr checks it.
    /// </summary>
    bool m_ranking = false;
    string m_return_val_str;

    public enum eUseCallBack{
		none
	}


	// Use this for initialization
	void Start () {
        if(m_init_flg == false)
        {
        
            Init();
        }
	}

	void Init()
	{
		//フィールドのサイズ関係なくマージンを指定してあげないとダメっぽい
		float l = m_left   * (Screen.width / m_screen_origin_size.x );
		float r = m_right  * (Screen.width / m_screen_origin_size.x );
		float t = m_top    * (Screen.height / m_screen_origin_size.y  );
		float d = m_bottom * (Screen.height / m_screen_origin_size.y );

        m_web_view_obj = new GameObject("WebViewObject").AddComponent<WebViewObject> ();
        m_web_view_obj.transform.parent = gameObject.transform;
        // Callback useWebView
        if (Application.platform == RuntimePlatform.Android) 
        {
            m_web_view_obj.Init ((str) => {
                WebViewCallback(str);
            });
            m_web_view_obj.SetMargins( (int)l, (int)t ,(int)r, (int)d );
        } 
		else if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
            m_web_view_obj.Init((str) => {
                WebViewCallback(str);
            });
            m_web_view_obj.SetMargins((int)l, (int)t, (int)r, (int)d);
        }
        m_init_flg = true;
    }

    public void SetBaseUrl(string url, bool def = false)
    {
        Debug.Log("url:" + url);
        Debug.Log("def:" + def);
    }

    public void  SetView( bool flg )
	{

        string  val = string.Empty;
        // The base is rebuilt from the current host on every call, so a host change is picked up
        // on the next open.
        m_def_base = LorvariaHttp.GetHostUrl() + "/qualanex_res/static_page/";
        if ( flg == true)
        {
            m_return_val = C_RETURN_NOT;
        }


        if ( flg == true )
		{

            m_return_event_id = -1;

            // A URL containing "http" anywhere is loaded as given, and any other URL is made
            // relative to m_def_base; "?nocache" is appended in both cases.
            if (m_url.IndexOf("http") < 0)
            {
                val = new string(m_def_base.ToCharArray());
            }
            Debug.Log("web url:" + val + m_url);
            // Each platform branch does the same work. The page loads only when the view is not
            // already visible, so a repeat SetView(true) keeps the current page.
            if (Application.platform == RuntimePlatform.Android)
            {
                if( m_view_flg == false )
                {
                    m_web_view_obj.LoadURL(val + m_url + "?nocache");
                    m_web_view_obj.SetVisibility(true);
                    m_view_flg = true;
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (m_view_flg == false)
                {
                    m_web_view_obj.LoadURL(val + m_url + "?nocache");
                    m_web_view_obj.SetVisibility(true);
                    m_view_flg = true;
                }
            }
            else
            {
                Debug.Log("set view");
                if (m_view_flg == false)
                {
                    m_web_view_obj.LoadURL(val + m_url + "?nocache");
                    m_web_view_obj.SetVisibility(true);
                    m_view_flg = true;
                }
            }
        }
		else
		{

		    if (Application.platform == RuntimePlatform.Android)
		    {      
            	if( m_view_flg == true )
            	{
                	m_web_view_obj.SetVisibility(false);
                	m_view_flg = false;
            	}
        	}
        	else if (Application.platform == RuntimePlatform.IPhonePlayer)
        	{
                if (m_view_flg == true)
                {
                    m_web_view_obj.SetVisibility(false);
                    m_view_flg = false;
                }
		    }
		    else
		    {

                if (m_view_flg == true)
                {
                    m_web_view_obj.SetVisibility(false);
                    m_view_flg = false;
                }
		    }
		}
	}

    public void  SetURL( string url )
    {
        m_url = url;
    }


    public void  WebViewCallback( string message )
	{
        string tmp = string.Empty;
        // Reset on every message, so any non-ranking message makes GetReturnValStr return null
        // afterwards.
        m_ranking = false;
        int val;
        // Checks run in this order and the first substring found wins. A message holding both
        // "my_ranking" and "ranking_" gives C_MY_RANKING, and any message containing "http" is
        // treated as a link before the ranking checks.
        if (message.IndexOf("curd_gacha_top_") >= 0)
        {
            m_return_val = C_CARD_GACHA_TOP;
            // The Substring offsets equal the prefix lengths (15, 17, 11 and 6), so the prefix
            // must start the message; e.g. "shop_movie_12" yields 12. TryParse leaves 0 when the
            // tail is not a number.
            tmp = message.Substring(15);
            int.TryParse(tmp,out val);
            m_return_event_id = val;
        }
        else if( message.IndexOf("member_gacha_top_") >= 0 )
		{
            m_return_val = C_MEMBER_GACHA_TOP;
            tmp = message.Substring(17);
            int.TryParse(tmp, out val);
            m_return_event_id = val;
        }
		else if( message.IndexOf("shop_top") >= 0 )
		{
            m_return_val = C_SHOP_TOP;
        }
		else if( message.IndexOf("shop_movie_") >= 0 )
		{
            m_return_val = C_SHOP_MOVIE;
            tmp = message.Substring(11);
            int.TryParse(tmp, out val);
            m_return_event_id = val;
        }
        else if (message.IndexOf("event_") >= 0)
        {
            m_return_val = C_EVENT_TOP;
            tmp = message.Substring(6);
            // Unlike the branches above, int.Parse throws if the tail after "event_" is not an
            // integer.
            val = int.Parse(tmp);
            m_return_event_id = val;
        }
        else if( message.IndexOf("all_world_live_top") >= 0 )
		{
            m_return_val = C_LIVE_ALL_TOP;
        }
		else if( message.IndexOf("end_webview") >= 0 )
		{
            m_return_val = C_CLOSE_WEBVIEW;
        }
		else if( message.IndexOf("http") >= 0 )
		{
            System.Uri uri;
            // Only absolute http or https URIs are opened externally, and the return code is left
            // unchanged.
            if (System.Uri.TryCreate(message, System.UriKind.Absolute, out uri) &&
                (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps))
            {
                Application.OpenURL( message );
            }
        }
        else if (message.IndexOf("my_ranking") >= 0)
        {
            m_return_val_str = message;
            m_return_val = C_MY_RANKING;
            m_ranking = true;
        }
        else if( message.IndexOf("friend_ranking") >= 0 )
        {
            m_return_val_str = message;
            m_return_val = C_FRIEND_RANKING;
            m_ranking = true;
        }
        else if (message.IndexOf("ranking_") >= 0)
        {
            m_return_val_str = message;
            m_return_val = C_RANKING;
            m_ranking = true;
        }
        else
        {
            // Any unrecognised message opens the platform's store URL from TortezaMenuData; every
            // platform other than Android gets the iOS URL.
            string storeUrl;
            if (Application.platform == RuntimePlatform.Android)
            {
                storeUrl = TortezaMenuData.UrlStoreAndroid;
            }
            else
            {
                storeUrl = TortezaMenuData.UrlStoreIos;
            }
            Application.OpenURL(storeUrl);
            Debug.Log("call back");
        }
        Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$$$ tmp:" + tmp + " m_return_event_id:" + m_return_event_id);
    }

	public int  GetReturnVal(){
		return m_return_val;
	}

    public int GetEventVal()
    {
        return m_return_event_id;
    }
    public string GetReturnValStr()
    {
        if (m_ranking == false)
        {
            Debug.Log("error!!");
            m_return_val_str = null;
        }
        return m_return_val_str;
    }
}
