/*
 * Shows a speech bubble whose text is split into lines and placed in a fixed set of text slots,
 * while the in and out animation is handled by the CguiBase in m_in_out_gui. SetCanvas must come
 * before the first Open, because CreateFukidashi attaches every text slot to m_canvas and runs
 * only once. Open(closeTime) arms a timer that Calc, called each frame, counts down before calling
 * Close once.
 */
using UnityEngine;
using UnityEngine.UI;


public class PelsanexHomeFukidashiManager : MonoBehaviour {

	/// <summary>
	/// SetText indexes slots 0 through 4 directly, so m_tetxBase_list needs at least this many
	/// entries.
	/// </summary>
	private const int C_TEXT_BASE_NUM = 5;	//文字の数
	public CguiBase m_in_out_gui;
	public PelsanexTextBaseList m_text_list;

	private GameObject m_canvas;
	private string[] m_text; // 文字格納場所
	private int m_text_num;
	private bool m_init_flg;
	
	private bool m_aout_flg;
	private float m_timer;
	private float m_start_time;
	
	public void SetCanvas( GameObject canvas )
	{
		m_canvas = canvas;
	}
	
	// 出す
	public void Open()
	{
		
		//次から生成
		CreateFukidashi();
		m_in_out_gui.Open();
	}
	
	public void Open(float closeTime)
	{
		// Calc adds deltaTime to m_timer and calls Close once the timer reaches closeTime seconds.
		m_timer = 0.0f;
		m_start_time = closeTime;
		m_aout_flg = true;
		//次から生成
		CreateFukidashi();
		m_in_out_gui.Open();
	}
	
	// 表示中
	public bool IsOpen()
	{
		return m_in_out_gui.IsOpenPlaying();
	}
	
	// 閉じて
	public void Close()
	{
		m_in_out_gui.Close();
	}
		
	// 終わったか
	public bool IsClosePlaying()
	{
		return m_in_out_gui.IsClosePlaying();
	}
	
	//Openから閉じるまでの再生中フラグ
	public bool IsAoutPlay()
	{
		return m_in_out_gui.IsClosePlaying();
	}
	
	// 対象の再生フラグを取得する
	public bool IsActive()
	{
		return m_in_out_gui.enabled;
	}
	
	public void Calc()
	{
		if( m_aout_flg == true )
		{
			m_timer += Time.deltaTime;
			if( m_timer >= m_start_time )
			{
				Close();
				// Clearing the flag means Close is called only once for each timed Open.
				m_aout_flg = false;
			}
		}
	}
	
	public void SetText(string text)
	{
		TextInit();
		
		string[] moji;
		
		// StringSplitOptions.None keeps empty entries, so "a\n\nb" gives three lines, one of them
		// empty.
		moji = text.Split(new string[]{"\n"},System.StringSplitOptions.None);
		
		if( moji.Length <= 0 ){
			Debug.Log( " NoText ! " );
			return;
		}
		
		// With more than three lines this only logs; no case below matches, so all slots stay
		// blank. Lines past the fifth are not copied.
		if( moji.Length > 3 ){
			Debug.Log( " TextOver ! " );
		}
		
		m_text_num = moji.Length;
		
		for (int i=0;i<C_TEXT_BASE_NUM;i++)
		{
			if( moji.Length > i )
			{
				m_text[i] = moji[i];
			}
		}

		// Every slot is set to a single space first, so slots left over from a longer earlier text
		// are cleared.
		for (int i=0;i<C_TEXT_BASE_NUM;i++)
		{
			// 文字の設定
			m_text_list.m_tetxBase_list[i].SetText( " " );
		}
		
		// Layout by line count: one line goes to slot 1, two lines go to slots 3 and 4, and three
		// lines go to slots 0, 1 and 2.
		switch( m_text_num )
		{
		case 1:{
			m_text_list.m_tetxBase_list[1].SetText( m_text[0] );
		}break;
		case 2:{
			m_text_list.m_tetxBase_list[3].SetText( m_text[0] );
			m_text_list.m_tetxBase_list[4].SetText( m_text[1] );
		}break;
		case 3:{
			m_text_list.m_tetxBase_list[0].SetText( m_text[0] );
			m_text_list.m_tetxBase_list[1].SetText( m_text[1] );
			m_text_list.m_tetxBase_list[2].SetText( m_text[2] );
		}break;
		default:{
		}break;
		}

	}
	
	// 文字の初期化
	//表示文字数がでかくなるかもしれないので
	// それ以上のものを確保しておく
	private
	void TextInit()
	{
		if( m_text == null )
		{
			m_text = new string[C_TEXT_BASE_NUM];
		}

		for (int i=0;i<C_TEXT_BASE_NUM;i++)
		{
			m_text[i] = string.Empty;
		}
	}
	
	private
	void CreateFukidashi()
	{
		// Text objects are created once per component; later Opens reuse them.
		if( m_init_flg == true )
		{
			return;
		}
		
		for (int i=0;i<m_text_list.m_tetxBase_list.Length;i++)
		{
			m_text_list.m_tetxBase_list[i].SetCanvas( m_canvas );
			m_text_list.m_tetxBase_list[i].SetCanvasParentFalse( true );
			m_text_list.m_tetxBase_list[i].CreateText( 0.0f );
		}
		m_init_flg = true;
	}
}
