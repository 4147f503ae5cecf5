/*
 * Shows a detail panel with head and body name, level and description texts, a favourite marker,
 * and a set of colour changers. SetEnable toggles the root object and every text together. Text
 * setters index m_text_tbl through eTextTbl, so that array's order must follow the enum.
 */
using UnityEngine;

public class TortezaFriendBoard09 : MonoBehaviour {
	public GameObject m_obj;

	private enum eTextTbl{
		head_name = 0,
		head_lv,
		head_setsumei,
		body_name,
		body_lv,
		body_setsumei,
	}

	private enum eSpriteColor{
		leader = 0,
		favorite,
		head,
		body,
	}

	private enum eObjTbl{
		favorite = 0,
	}

	public TortezaSpriteColorChange[] m_sprite_color_change_tbl;
	public TortezaTextBase[] m_text_tbl;

	public GameObject[] m_obj_tbl;
	private GameObject m_canvas;

	public void SetCanvas( GameObject canvas ){
		m_canvas = canvas;
		for( int i = 0;i < m_text_tbl.Length;i++ ){
			m_text_tbl[i].SetCanvas( m_canvas );
		}
	}

	public void SetCanvasParentFalse( bool flg ){
		for( int i = 0;i < m_text_tbl.Length;i++ ){
			m_text_tbl[i].SetCanvasParentFalse( flg );
		}
	}

	public void SetEnable( bool flg ){
		m_obj.SetActive( flg );
		for( int i = 0;i < m_text_tbl.Length;i++ ){
			m_text_tbl[i].SetEnable( flg );
		}
	}
	
	/// <summary>
	/// The same number goes to every changer in m_sprite_color_change_tbl. For example, 2 recolours
	/// all of them alike, so there is no colour per element.
	/// </summary>
	public void SetSpriteColor( int no ){
		for( int i = 0;i < m_sprite_color_change_tbl.Length;i++ ){
			m_sprite_color_change_tbl[i].ColorChange( no );
		}
	}

	public void SetHeadNameText( string text ){
		m_text_tbl[(int)eTextTbl.head_name].SetText( text );
	}
	public void SetHeadLvText( string text ){
		m_text_tbl[(int)eTextTbl.head_lv].SetText( text );
	}
	public void SetHeadSetsumeiText( string text ){
		m_text_tbl[(int)eTextTbl.head_setsumei].SetText( text );
	}
	public void SetBodyNameText( string text ){
		m_text_tbl[(int)eTextTbl.body_name].SetText( text );
	}
	public void SetBodyLvText( string text ){
		m_text_tbl[(int)eTextTbl.body_lv].SetText( text );
	}
	public void SetBodySetsumeiText( string text ){
		m_text_tbl[(int)eTextTbl.body_setsumei].SetText( text );
	}

	public void SetFavoriteEnable( bool flg ){
		m_obj_tbl[(int)eObjTbl.favorite].SetActive( flg );
	}
}
