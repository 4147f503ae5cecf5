/*
 * Runs a sort-selection panel made of five instantiated buttons and a back button, and tracks
 * which sort is chosen. Each button shows sprite i when idle and sprite i+5 when it is the current
 * sort. Calc, called each frame while the panel is open, highlights a new sort on the first press,
 * closes the panel when a button's touch completes, and closes it after the back button's
 * animation ends. SetAudio must be called before any touch, because touches play a sound through
 * it.
 */
using UnityEngine;
using prironor.ae;
using prironor.audio;

public class TortezaFriendSortIn : MonoBehaviour
{
	enum eBtnSprite
	{
		fav,
		reg,
		rank,
		login,
		member,
	};
	
	private const int C_BUTTON_NUM = 5;

	public CguiBase			m_in_out;
	public GameObject[]		m_btn_parent_tbl;
	public GameObject		m_btn_pre;
	public CguiBtnBase		m_back_btn;
	public GameObject		m_touch_stopper;
	public BelvevexAEController	m_fade;

	private GameObject[]		m_btn_create_obj_tbl;
	private TortezaSpriteChangeList[]		m_btn_sprite_list_tbl;
	private CguiBtnBase[]				m_btn_base_tbl;
	private BelvevexAudioManager		m_audio_manager;
	private TortezaAudioClipTbl		m_audio_clip_tbl;

	private int					m_sort_no;

	private bool				m_back_flg;
	private bool				m_active;

	private bool				m_push;

	public void Init()
	{
		m_back_flg	= false;
		m_active	= false;
		
		m_push		= false;

		m_btn_create_obj_tbl	= new GameObject[C_BUTTON_NUM];
		m_btn_sprite_list_tbl	= new TortezaSpriteChangeList[C_BUTTON_NUM];
		m_btn_base_tbl	= new CguiBtnBase[C_BUTTON_NUM];

		m_sort_no	= 0;

		int i;
		for( i = 0; i < C_BUTTON_NUM; i++ )
		{
			m_btn_create_obj_tbl[i]	= ( GameObject )Instantiate( m_btn_pre );
			m_btn_create_obj_tbl[i].transform.parent		= m_btn_parent_tbl[i].transform;
			m_btn_create_obj_tbl[i].transform.localPosition	= Vector3.zero;
			m_btn_create_obj_tbl[i].transform.localScale	= Vector3.one;
			m_btn_sprite_list_tbl[i] = m_btn_create_obj_tbl[i].GetComponent<TortezaSpriteChangeList>();
			m_btn_base_tbl[i] = m_btn_create_obj_tbl[i].GetComponent<CguiBtnBase>();

			int set_no;
			set_no = i;
			// Sort 0 starts selected, so button 0 gets sprite 5 and each other button gets its own
			// index.
			if( i == m_sort_no )
			{
				set_no = i + C_BUTTON_NUM;
			}
			m_btn_sprite_list_tbl[i].m_sprite_change_list[0].SetSprite( set_no );
		}
	}

	public void Open()
	{
		m_in_out.Open();
		m_touch_stopper.transform.localPosition	= new Vector3( 0.0f, 0.0f, 5.0f );

		int i;

		for( i = 0; i < C_BUTTON_NUM; i++ )
		{
			m_btn_base_tbl[i].Open();
		}

		m_back_btn.Open();
		m_fade.Play();

		m_active	= true;
	}

	public bool IsOpen()
	{
		return m_in_out.IsOpenPlaying();
	}

	public void Close()
	{
		m_in_out.Close();
	
		m_fade.ReversePlay();

		// Once this is false, Calc ignores all input.
		m_active	= false;
	}

	public bool IsClose()
	{
		return m_in_out.IsClosePlaying();
	}

	public void Calc()
	{
		if( m_active == false )
		{	// 処理中は見ない.
			return;
		}

		// BackTouch sets m_back_flg; the panel closes only after the back button's animation has
		// stopped.
		if( m_back_flg )
		{
			if( m_back_btn.IsFixAnim() == false )
			{
				m_back_flg	= false;
				Close();
			}
		}
		else
		{		// ソートでボタン判定.
			for( int i = 0; i < C_BUTTON_NUM; i++ )
			{
				if( m_btn_base_tbl[i].GetTouchButton() )
				{
					Close();
					m_push	= false;
					break;
				}
				else if( m_btn_base_tbl[i].GetTouchButtonNoWait() && m_push == false )
				{
					m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
					m_btn_sprite_list_tbl[m_sort_no].m_sprite_change_list[0].SetSprite( m_sort_no );
					m_sort_no	= i;
					m_btn_sprite_list_tbl[m_sort_no].m_sprite_change_list[0].SetSprite( m_sort_no + C_BUTTON_NUM );
					m_push	= true;
				}
			}
		}
	}

	public bool GetActive()
	{
		return m_active;
	}

	public int GetSortNo()
	{
		return m_sort_no;
	}

	private void BackTouch()
	{
		m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
		m_back_flg		= true;
	}

	public void SetAudio( BelvevexAudioManager audio_manager, TortezaAudioClipTbl audio_clip_tbl )
	{
		m_audio_manager		= audio_manager;
		m_audio_clip_tbl	= audio_clip_tbl;
	}
}
