/*
 * Displays one card button: a card or avatar image, an optional one- or two-digit level, a new
 * mark, a type icon and a rarity effect, and it records touches for polling. The card lists are
 * loaded in Awake, so the texture setters depend on Awake having run. SetPartsLevelUp should come
 * before SetNewMarkEnable, because the new mark's height depends on whether a level is shown.
 */
using UnityEngine;
using prironor.ae;

public class TortezaGachaBtn04 : MonoBehaviour
{
	enum eViewObj
	{
		lv_1_keta,
		lv_2_keta,
		new_mark,
	};
	public SpriteRenderer[]				m_card_sprite_render;
	public GameObject					m_new_mark;

	public TortezaSpriteChange				m_icon_sprite;

	private TortezaCardList					m_card_sprite_list;
	private TortezaCardList					m_avatar_sprite_list;

	public SpriteRenderer				m_waku_sprite_render;
	public GameObject[]					m_view_obj_tbl;
	public TortezaNumberManager[]			m_number_tbl;
	public BelvevexAEController				m_rare_ae;

	private int							m_id;

	private bool						m_touch_flg;

	private bool						m_lv_set;
	
	void Awake()
	{
		m_card_sprite_list	= TortezaCardListAsset.GetCardList();
		m_avatar_sprite_list	= TortezaCardListAsset.GetAvatarCardList();
	}
	
	void Start()
	{
		m_touch_flg		= false;
	}

	public void SetPartsLevelUp( int lv )
	{
		// Levels of 10 and above use the two-digit object, 1 to 9 use the one-digit object, and 0
		// or less hides both; for example, 12 shows object 1 with 12 and 7 shows object 0 with 7.
		if( lv >= 10 )
		{
			m_view_obj_tbl[0].SetActive( false );
			m_view_obj_tbl[1].SetActive( true );
			m_number_tbl[1].SetNumber( lv );
			m_lv_set	= true;
		}
		else
		if( lv > 0 )
		{
			m_view_obj_tbl[0].SetActive( true );
			m_view_obj_tbl[1].SetActive( false );
			m_number_tbl[0].SetNumber( lv );
			m_lv_set	= true;
		}
		else
		{
			m_view_obj_tbl[0].SetActive( false );
			m_view_obj_tbl[1].SetActive( false );
			m_lv_set	= false;
		}
	}

	public void SetNewMarkEnable( bool flg )
	{
		m_view_obj_tbl[( int )eViewObj.new_mark].SetActive( flg );
		Vector3 set_pos	= m_view_obj_tbl[(int)eViewObj.new_mark].transform.localPosition;
		// The mark sits at y 0 when no level is shown and at y 40 when one is.
		if( m_lv_set == false )
		{
			set_pos.y	= 0.0f;
		}
		else
		{
			set_pos.y	= 40.0f;
		}
		m_view_obj_tbl[( int )eViewObj.new_mark].transform.localPosition = set_pos;
	}

	public void SetIcon( int type )
	{
		// A type outside the icon's sprite table clears the icon sprite.
		if( m_icon_sprite.m_sprite_tbl.Length > type && type > -1 )
		{
			m_icon_sprite.SetSprite( type );
		}
		else
		{
			m_icon_sprite.SetSpriteDataDirect( null );
		}
	}

	public void PlayRareAe()
	{
		m_rare_ae.Play();
	}

	public void SetTexNo( int no )
	{
		int i;
		int num = m_card_sprite_render.Length;
		// Card textures show the frame, while SetAvatarTexId hides it.
		m_waku_sprite_render.enabled	= true;
		for( i = 0; i < num; i++ )
		{
			m_card_sprite_render[i].sprite	= m_card_sprite_list.GetCardSprite( no, false );
		}
	}

	public void SetAvatarTexId( int id )
	{
		int i;
		int num = m_card_sprite_render.Length;
		m_waku_sprite_render.enabled	= false;
		for( i = 0; i < num; i++ )
		{
			m_card_sprite_render[i].sprite	= m_avatar_sprite_list.GetIdToSprite( id );
		}
	}



	public void SetId( int id )
	{
		m_id	= id;
	}

	public int GetId()
	{
		return m_id;
	}

	private void TouchButton()
	{
		m_touch_flg	= true;
	}

	public bool GetTouchResult()
	{
		// Reading clears the flag, so each touch is reported once.
		bool ret = false;
		if( m_touch_flg )
		{
			ret = true;
			m_touch_flg = false;
		}
		return ret;
	}
}
