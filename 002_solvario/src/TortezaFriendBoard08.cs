/*
 * Builds and shows a friend header panel. Init creates six frame instances from m_waku_pre,
 * parents each to its slot in m_set_waku_parent and gives it a member colour equal to its index;
 * later calls reach them through GetFriendWakuScr. SetEnable toggles the root, the texts and every
 * frame together, and the name, id and title sprite setters fill the rest. Init must run before
 * SetEnable or the frame getters, since the frame arrays are created there.
 */
using UnityEngine;

public class TortezaFriendBoard08 : MonoBehaviour {
	public GameObject m_obj;
	private const int C_WAKU_NUM = 6;
	public GameObject m_waku_pre;
	public GameObject[] m_set_waku_parent;
	public SpriteRenderer m_cognomen_sprite;

	private enum eTextTbl{
		name = 0,
		id,
	}

	public TortezaTextBase[] m_text_tbl;

	private GameObject m_canvas;
	private GameObject[] m_waku_obj_tbl;
	private TortezaFriendWaku05[] m_waku_scr_tbl;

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

	public void Init(){
		m_waku_obj_tbl = new GameObject[C_WAKU_NUM];
		m_waku_scr_tbl = new TortezaFriendWaku05[C_WAKU_NUM];

		for( int i = 0;i < C_WAKU_NUM;i++ ){
			m_waku_obj_tbl[i] = (GameObject)Instantiate( m_waku_pre );
			// Position and scale are reset after parenting so each copy sits at its slot's origin
			// at unit scale. m_set_waku_parent needs at least six entries.
			m_waku_obj_tbl[i].transform.parent = m_set_waku_parent[i].transform;
			m_waku_obj_tbl[i].transform.localPosition = Vector3.zero;
			m_waku_obj_tbl[i].transform.localScale = Vector3.one;
			m_waku_scr_tbl[i] = m_waku_obj_tbl[i].GetComponent<TortezaFriendWaku05>();
			m_waku_scr_tbl[i].SetMemberColor( i );

			m_waku_scr_tbl[i].SetCanvasParentFalse( true );
		}
	}

	public void SetEnable( bool flg ){
		m_obj.SetActive( flg );

		for( int i = 0;i < m_text_tbl.Length;i++ ){
			m_text_tbl[i].SetEnable( flg );
		}

		for( int i = 0;i < m_waku_scr_tbl.Length;i++ ){
			m_waku_scr_tbl[i].SetEnable( flg );
		}
	}

	public int GetFriendWakuNum(){
		return m_waku_scr_tbl.Length;
	}

	public TortezaFriendWaku05 GetFriendWakuScr( int no ){
		return m_waku_scr_tbl[no];
	}

	public void SetNameText( string text ){
		m_text_tbl[(int)eTextTbl.name].SetText( text );
	}
	public void SetIdText( string text ){
		m_text_tbl[(int)eTextTbl.id].SetText( text );
	}

	public void SetCognomenSprite( Sprite spr ){
		m_cognomen_sprite.sprite = spr;
	}
}
