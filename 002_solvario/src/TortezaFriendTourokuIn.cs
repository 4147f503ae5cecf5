/*
 * Controls a registration panel that shows one friend board, texts and buttons, and reports which
 * button was touched. The panel object is active only from Open until the close animation stops:
 * Init deactivates it, Open activates it, and IsClose deactivates it once closing is no longer
 * playing. Touches arrive through TouchButton and are read once through GetTouchButton.
 */
using UnityEngine;
using prironor.audio;

public class TortezaFriendTourokuIn : MonoBehaviour
{
	public GameObject		m_in_out_obj;
	public TortezaTextBase[]	m_text_tbl;
	public TortezaFriendBoard01		m_board;
	public CguiBtnBase[]		m_btn_base_tbl;
	public TortezaSpriteChangeList[]		m_sprite_list_tbl;
	public SpriteRenderer		m_sprite_render;

	private CguiBase		m_in_out;
	private GameObject		m_canvas;

	private int		m_touch_no;
	private bool	m_active;

	private BelvevexAudioManager		m_audio_manager;
	private TortezaAudioClipTbl		m_audio_clip_tbl;

	public void SetCanvas( GameObject obj )
	{
		m_canvas	= obj;
		for( int i = 0; i < m_text_tbl.Length; i++ )
		{
			m_text_tbl[i].SetCanvas( m_canvas );
		}

		m_board.SetCanvas( m_canvas );
	}

	public void SetCanvasParentFalse( bool flg )
	{
		for( int i = 0; i < m_text_tbl.Length; i++ )
		{
			m_text_tbl[i].SetCanvasParentFalse( flg );
		}
		m_board.SetCanvasParentFalse( flg );
	}

	public void Init()
	{
		// The CguiBase is fetched before the object is deactivated.
		m_in_out	= m_in_out_obj.GetComponent<CguiBase>();
		m_in_out_obj.SetActive( false );

		m_sprite_list_tbl[0].m_sprite_change_list[0].SetSprite( 1 );
		m_sprite_list_tbl[1].m_sprite_change_list[0].SetSprite( 2 );
		m_sprite_list_tbl[1].m_sprite_change_list[1].SetSprite( 1 );
		m_sprite_list_tbl[1].m_sprite_change_list[2].SetSprite( 1 );
		m_sprite_list_tbl[1].m_sprite_change_list[3].SetSprite( 1 );

		// On this panel only board button 2 stays enabled.
		m_board.SetButtonEnable( 0, false );
		m_board.SetButtonEnable( 1, false );
		m_board.SetButtonEnable( 2, true );

		m_touch_no	= -1;
		m_active	= false;
	}

	public void Open()
	{
		m_in_out_obj.SetActive( true );
		m_in_out.Open();

		m_active	= true;

		m_board.SetLeaderWakuEnable( false );

		for( int i = 0; i < m_btn_base_tbl.Length; i++ )
		{
			m_btn_base_tbl[i].Open();
		}
	}

	public bool IsOpen()
	{
		return m_in_out.IsOpenPlaying();
	}

	public void Close()
	{
		m_in_out.Close();

		m_active	= false;
	}

	public bool IsClose()
	{
		bool ret = m_in_out.IsClosePlaying();

		// The object is deactivated only if callers keep polling IsClose after Close.
		if( ret == false )
		{
			m_in_out_obj.SetActive( false );
		}

		return ret;
	}

	public void Calc()
	{
	}

	public void SetText( int no, string text )
	{
		m_text_tbl[no].SetText( text );
	}

	public bool GetActive()
	{
		return m_active;
	}

	public int GetTouchButton()
	{
		// Returns -1 when nothing was touched; each touch is reported once, then reset to -1.
		int ret = m_touch_no;
		m_touch_no	= -1;
		return ret;
	}

	private void TouchButton( int no )
	{
		m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
		m_touch_no	= no;
	}

	public void SetAudio( BelvevexAudioManager audio_manager, TortezaAudioClipTbl audio_clip_tbl )
	{
		m_audio_manager		= audio_manager;
		m_audio_clip_tbl	= audio_clip_tbl;
	}
}
