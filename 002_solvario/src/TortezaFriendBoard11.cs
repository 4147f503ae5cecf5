/*
 * One history row with a date text, a second text and up to six icons chosen by a bit mask. Init
 * caches each icon's TortezaSpriteChangeList and hides the icons. It must run before SetOshiIcon,
 * which reads that cache.
 */
using UnityEngine;

public class TortezaFriendBoard11 : MonoBehaviour {
	public GameObject m_obj;
	
	private enum eTextTbl{
		date = 0,
		oshi = 1,
	}

	private const int C_OSHI_ICON_NUM = 6;
	public TortezaTextBase[] m_text_tbl;

	public GameObject[] m_oshi_icon_obj_tbl;
	private GameObject m_canvas;
	private TortezaSpriteChangeList[] m_sprite_list_tbl;

	public void SetCanvas( GameObject canvas ){
		m_canvas = canvas;
		for( int i = 0,count = m_text_tbl.Length;i < count;i++ ){
			m_text_tbl[i].SetCanvas( m_canvas );
		}
	}

	public void SetCanvasParentFalse( bool flg ){
		for( int i = 0,count = m_text_tbl.Length;i < count;i++){
			m_text_tbl[i].SetCanvasParentFalse( flg );
		}
	}

	public void SetEnable( bool flg ){
		int count = m_text_tbl.Length;
		m_obj.SetActive( flg );
		for( int i = 0;i < count;i++ ){
			m_text_tbl[i].SetEnable( flg );
		}
	}

	public void Init(){
		m_sprite_list_tbl = new TortezaSpriteChangeList[C_OSHI_ICON_NUM];
		for( int i = 0;i < C_OSHI_ICON_NUM;i++ ){
			m_sprite_list_tbl[i] = m_oshi_icon_obj_tbl[i].GetComponent<TortezaSpriteChangeList>();
			m_oshi_icon_obj_tbl[i].SetActive( false );
		}
	}

	public void SetDateText( string text ){
		m_text_tbl[(int)eTextTbl.date].SetText( text );
	}

	public void SetOshiText( string text ){
		m_text_tbl[(int)eTextTbl.oshi].SetText( text );
	}

	/// <summary>
	/// Tests the lowest bit and shifts the mask right on each pass, packing set bits into the
	/// leading slots. Example: oshi_flg = 5 (binary 101) shows slot 0 with sprite 0 and slot 1 with
	/// sprite 2. Bits above the sixth are ignored.
	/// </summary>
	public void SetOshiIcon( int oshi_flg ){
		int count = 0;
		int tmp = 1;
		int flg = oshi_flg;

		for( int i = 0;i < C_OSHI_ICON_NUM;i++ ){
			m_oshi_icon_obj_tbl[i].SetActive( false );
		}

		for( int i = 0;i < C_OSHI_ICON_NUM;i++ ){
			if( (flg & tmp) == 1 ){
				m_oshi_icon_obj_tbl[count].SetActive( true );
				m_sprite_list_tbl[count].m_sprite_change_list[0].SetSprite( i );
				count++;
			}
			flg >>= 1;
		}
	}
}
