/*
 * Creates eleven TortezaFriendBoard11 rows from m_board_pre under the parents in
 * m_board_parent_tbl, hidden at first, and hands the same objects to m_scroll as the things it
 * moves. Callers fill rows through GetFriendBoard11 and drive scrolling through GetScrollScr, both
 * only after Init.
 */
using UnityEngine;

public class TortezaFriendBoard10 : MonoBehaviour {
	public GameObject m_obj;
	private const int C_OSHI_WAKU_NUM = 11;
	public GameObject m_board_pre;
	public GameObject[] m_board_parent_tbl;
	public TortezaScroll m_scroll;

	private GameObject[] m_oshi_waku_obj_tbl;
	private TortezaFriendBoard11[] m_oshi_waku_scr_tbl;

	public void SetEnable( bool flg ){
		m_obj.SetActive( flg );
	}

	public void Init(){
		m_oshi_waku_obj_tbl = new GameObject[C_OSHI_WAKU_NUM];
		m_oshi_waku_scr_tbl = new TortezaFriendBoard11[C_OSHI_WAKU_NUM];
		// Replaces the scroll's object table, so anything assigned there beforehand is dropped.
		m_scroll.m_move_obj_tbl = new GameObject[C_OSHI_WAKU_NUM];

		for( int i = 0;i < C_OSHI_WAKU_NUM;i++ ){
			m_oshi_waku_obj_tbl[i] = (GameObject)Instantiate( m_board_pre );
			m_oshi_waku_obj_tbl[i].transform.parent = m_board_parent_tbl[i].transform;
			m_oshi_waku_obj_tbl[i].transform.localPosition = Vector3.zero;
			m_oshi_waku_obj_tbl[i].transform.localScale = Vector3.one;
			m_oshi_waku_scr_tbl[i] = m_oshi_waku_obj_tbl[i].GetComponent<TortezaFriendBoard11>();
			m_oshi_waku_obj_tbl[i].SetActive( false );
			m_scroll.m_move_obj_tbl[i] = m_oshi_waku_obj_tbl[i];

			// Each row gets its own Init here, which SetOshiIcon on that row depends on.
			m_oshi_waku_scr_tbl[i].SetCanvasParentFalse( true );
			m_oshi_waku_scr_tbl[i].Init();
		}
	}

	public TortezaFriendBoard11 GetFriendBoard11( int no ){
		return m_oshi_waku_scr_tbl[no];
	}

	public TortezaScroll GetScrollScr(){
		return m_scroll;
	}
}
