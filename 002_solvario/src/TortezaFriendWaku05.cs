/*
 * Shows a member badge whose two sprite lists SetMemberColor switches to the same index, while
 * SetEnable shows or hides the object and its text together.
 */
using UnityEngine;

public class TortezaFriendWaku05 : MonoBehaviour
{
	enum eSpriteList
	{
		icon,
		lv,
	};
	
	public GameObject		m_obj;
	public TortezaSpriteChangeList[]		m_sprite_list;
	public TortezaTextBase		m_text;

	private GameObject		m_canvas;

	public void SetCanvas( GameObject canvas )
	{
		m_canvas		= canvas;
		m_text.SetCanvas( m_canvas );
	}

	public void SetCanvasParentFalse( bool flg )
	{
		m_text.SetCanvasParentFalse( flg );
	}

	public void SetMemberColor( int no )
	{
		m_sprite_list[( int )eSpriteList.icon].m_sprite_change_list[0].SetSprite( no );
		m_sprite_list[( int )eSpriteList.lv].m_sprite_change_list[0].SetSprite( no );
	}

	public void SetText( string text )
	{
		m_text.SetText( text );
	}

	public void SetEnable( bool flg )
	{
		m_obj.SetActive( flg );
		m_text.SetEnable( flg );
	}
}
