/*
 * Opens a web view over the screen on a click, on Android and iPhone only. Start creates the view
 * object and sets its margins. Update loads the URL and shows the view once per opening, and
 * Escape on Android hides it. The callback hides the view and shows its message in the debug text.
 * m_view_flg tracks whether the view is showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TortezaWebViewTest : MonoBehaviour
{
    public string m_url;
    private WebViewObject m_web_view_obj;
    private bool m_view_flg;

    public float m_left;
    public float m_right;
    public float m_top;
    public float m_bottom;
    public Text m_debugText;
    // Use this for initialization
    private void Start()
    {
        //ウェブビューオブジェクト生成
        m_web_view_obj = new GameObject("WebViewObject").AddComponent<WebViewObject>();

        //android可か否か
        if (Application.platform == RuntimePlatform.Android)
        {
            //各サイズによって変更
            m_web_view_obj.Init(WebViewCallback);
            // Margins are passed in left, top, right, bottom order and truncated to whole numbers.
            m_web_view_obj.SetMargins((int)m_left, (int)m_top, (int)m_right, (int)m_bottom);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            //各サイズによって変更
            m_web_view_obj.Init(WebViewCallback);
            m_web_view_obj.SetMargins((int)m_left, (int)m_top, (int)m_right, (int)m_bottom);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        //モニター上クリック時
        if (Input.GetMouseButtonDown(0))
        {
            //android可か否か
            if (Application.platform == RuntimePlatform.Android)
            {
                // The flag prevents reloading the URL while the view is already showing.
                if (!m_view_flg)
                {
                    m_web_view_obj.LoadURL(m_url);
                    m_web_view_obj.SetVisibility(true);
                    m_view_flg = true;
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (!m_view_flg)
                {
                    m_web_view_obj.LoadURL(m_url);
                    m_web_view_obj.SetVisibility(true);
                    m_view_flg = true;
                }
            }
            // This is logged on every click, on any platform.
            Debug.Log("web view");
        }

        if (Input.GetKeyDown(KeyCode.Escape) && Application.platform == RuntimePlatform.Android && m_view_flg)
        {
            m_web_view_obj.SetVisibility(false);
            m_view_flg = false;
        }
    }

    //ブラウザ終了時に呼ばれる
    public void WebViewCallback(string message)
    {
        m_web_view_obj.SetVisibility(false);
        m_debugText.text = message;
        // Clearing the flag lets the next click open the view again.
        m_view_flg = false;
    }
}
