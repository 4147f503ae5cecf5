using UnityEngine;

using UnityEngine.UI;

/// <summary>
/// 자막 스프라이트
/// </summary>
public class BelvevexSubtitleSprite : MonoBehaviour {
    public Text             m_uiText;   ///< 자막 UI 텍스트

    /// <summary>
    /// Forwards to m_uiText, which must be assigned in the inspector.
    /// </summary>
    public Color Color          ///< 자막 폰트 색상
    {
        get { return m_uiText.color; }
        set { m_uiText.color = value; }
    }

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// 자막 스프라이트 표시
    /// </summary>
    /// <param name="text"></param>
    public void Show( string text )
    {
        m_uiText.text = text;
        // Text is set before activation, so the previous string is never shown.
        gameObject.SetActive( true );
    }

    /// <summary>
    /// 자막 스프라이트 숨김
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive( false );
    }
}
