/*
 * A speech bubble that shows a line of text and hides it, with optional show and hide animations.
 * Init runs once, from Awake or an earlier direct call, and prepares the text widget and panel.
 * The font, text and color setters pass their values straight to that widget. Show restarts the
 * elapsed time, plays the show animation and activates the object. Hide plays the hide animation
 * if one is set, and otherwise deactivates the object at once.
 */
using UnityEngine;
using prironor.ae;
using prironor.ui;

/// <summary>
/// 台詞を表示するための吹き出し
/// </summary>
public class BelvevexGUIFukidashi : MonoBehaviour
{
	#region Fields
	[SerializeField] protected BelvevexUIContainer	m_uiContainer;
	[SerializeField] protected BelvevexUIText		m_uiText;
	[SerializeField] protected BelvevexAEController	m_aeShow;		// 指定時間表示が行われるアニメ
	[SerializeField] protected BelvevexAEController	m_aeHide;
	[SerializeField] protected UIPanel			m_uiPanel;		// BelvevexUITextをUIPanel配下に置かないと、強制更新が行われないので追加
	[SerializeField] protected float			m_showTime = 2f;

	protected bool			m_show;
	protected float			m_showElapsed;
	protected bool			m_initialized;
	protected bool			m_pause = false;
	#endregion

	#region Methods

	public void Awake()
	{
		Init();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		// The flag makes any later call to Init do nothing, so the text is not initialized twice
		// when Awake and an outside caller both call it.
		if( m_initialized )
			return;
		m_uiText.Init();
		if( m_uiPanel != null )
		{
			m_uiPanel.Refresh();
		}
		m_initialized = true;
	}

	public void Update()
	{
		if( m_pause )
			return;
	}

	/// <summary>
	/// フォントを設定
	/// </summary>
	/// <param name="font">Font.</param>
	public void SetUIFont( UIFont font )
	{
		m_uiText.uiFont = font;
	}

	/// <summary>
	/// 文字列を設定
	/// </summary>
	/// <param name="text">Text.</param>
	public void SetText( string text )
	{
		m_uiText.Text = text;
	}

	/// <summary>
	/// テキスト色を設定
	/// </summary>
	/// <param name="color">Color.</param>
	public void SetColor( Color color )
	{
		m_uiText.Color = color;
	}

	/// <summary>
	/// 字幕が使用するコンテナを取得する。
	/// </summary>
	public BelvevexUIContainer GetContainer()
	{
		return m_uiContainer;
	}

	/// <summary>
	/// 吹き出しを表示する
	/// </summary>
	public void Show()
	{
		m_show = true;
		// Every Show restarts the elapsed display time from zero, even when the bubble is already
		// shown.
		m_showElapsed = 0;
		if( m_aeShow != null )
		{
			m_aeShow.Play();
		}
		if( ! gameObject.activeSelf )
		{
			// The object is activated only when it is inactive, so Show works after a Hide that
			// has no hide animation.
			gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// 吹き出しを閉じる
	/// </summary>
	public void Hide()
	{
		m_show = false;

		if( m_aeHide != null )
		{
			m_aeHide.Play();
		}
		else
		{
			// Without a hide animation the bubble disappears at once; with one, this method leaves
			// the object active.
			gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// 一時停止状態かどうか
	/// </summary>
	public void SetPause( bool pause )
	{
		m_pause = pause;
	}

	#endregion
}
