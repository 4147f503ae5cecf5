/*
 * Drives an invitation panel with a text table, two sprite lists and one button, and exposes touch
 * state for a caller to poll. The button touch flag stays set until ResetTouchButton or the next
 * Open, while the code touch flag is cleared by the read itself. Init must run before Open,
 * because it fetches the button component. SetAudio must run before a button touch, because the
 * touch plays its sound through it.
 */
using UnityEngine;
using prironor.audio;

public class TortezaFriendSyoutaiIn : MonoBehaviour
{
	enum eSpriteList
	{
		your_code,
		btn,
	};

	enum eText
	{
		nyuryoku,
		id,
		setsumei,
		my_code,
		code,
	};

	public CguiBase		m_in_out;
	public TortezaTextBase[]	m_text_tbl;
	public GameObject		m_btn;
	public TortezaSpriteChangeList[]		m_sprite_list_tbl;

	private CguiBtnBase		m_btn_base;
	private TortezaSpriteChangeList	m_btn_sprite_list;

	private GameObject		m_canvas;

	private bool		m_touch_flg;
	private bool		m_touch_code_flg;

	private BelvevexAudioManager		m_audio_manager;
	private TortezaAudioClipTbl		m_audio_clip_tbl;

	public void SetCanvas( GameObject obj )
	{
		m_canvas	= obj;
		for( int i = 0; i < m_text_tbl.Length; i++ )
		{
			m_text_tbl[i].SetCanvas( m_canvas );
		}
	}

	public void SetCanvasParentFalse( bool flg )
	{
		for( int i = 0; i < m_text_tbl.Length; i++ )
		{
			m_text_tbl[i].SetCanvasParentFalse( flg );
		}
	}

	public void SetText( int no, string text )
	{
		m_text_tbl[no].SetText( text );
	}

	public void SetTextEnable( int no, bool flg )
	{
		m_text_tbl[no].SetEnable( flg );
	}

	public void SetTextAllEnable( bool flg )
	{
		for( int i = 0; i < m_text_tbl.Length; i++ )
		{
			m_text_tbl[i].SetEnable( flg );
		}
	}

	public void Init()
	{
		// Both sprite lists get fixed indexes at start-up, and nothing else in this panel changes
		// them later.
		m_sprite_list_tbl[( int )eSpriteList.your_code].m_sprite_change_list[0].SetSprite( 1 );
		m_sprite_list_tbl[( int )eSpriteList.btn].m_sprite_change_list[0].SetSprite( 16 );

		m_btn_base			= m_btn.GetComponent<CguiBtnBase>();
	}

	public void Open()
	{
		m_in_out.Open();
		m_btn_base.Open();

		// Only the button flag is cleared on open; a pending code touch is kept.
		m_touch_flg = false;
	}

	public bool IsOpen()
	{
		return m_in_out.IsOpenPlaying();
	}

	public void Close()
	{
		m_in_out.Close();
	}

	public bool IsClose()
	{
		return m_in_out.IsClosePlaying();
	}

	public bool GetTouchButton()
	{
		return m_touch_flg;
	}

	public void ResetTouchButton()
	{
		m_touch_flg = false;
	}

	/// <summary>
	/// Returns the flag and clears it, so each code touch is reported once.
	/// </summary>
	public bool GetTouchCodeButton()
	{
		bool ret = m_touch_code_flg;
		m_touch_code_flg = false;
		return ret;
	}

	private void TouchButton()
	{
		m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
		m_touch_flg = true;
	}

	private void TouchCode()
	{
		m_touch_code_flg = true;
	}

	public void SetAudio( BelvevexAudioManager audio_manager, TortezaAudioClipTbl audio_clip_tbl )
	{
		m_audio_manager		= audio_manager;
		m_audio_clip_tbl	= audio_clip_tbl;
	}
}
