/*
 * Builds m_button_num buttons (two by default) from m_btn_name and moves to a next flow when one
 * is pressed. Init reads the next-flow list from the data table, replaces the button count with
 * the entry after that list, and gives button i the flow number at index i. Calc turns a hit into
 * NextFlowNo and raises OutWait.
 */
using UnityEngine;

/// <summary>
/// Test screen like TortezaFlowButtonTest, but button i jumps to next flow i and the footer check is
/// optional.
/// </summary>
public class TortezaFlowButtonTest2 : TortezaFlowBaseAndButton {
	// フィールド
	/// @brief ボタン作成数
	public int m_button_num = 2;
	// プロパティ
	public string[]	m_btn_name;
	/// @brief 押した時に飛ぶ先のフローNo
	protected int[] m_next_tbl;
	/// @brief footerボタンを作成するかどうか
	public bool m_main_btn_flg;

	// コンストラクタ
	public TortezaFlowButtonTest2() {
	}

	// メソッド
	public override void Init() {
		int i;
		int j;
		int no;
		Vector3[] pos_tbl = new Vector3[10] {
			new Vector3(-140.0f,-100.0f, 0.0f),
			new Vector3( -70.0f,-100.0f, 0.0f),
			new Vector3(   0.0f,-100.0f, 0.0f),
			new Vector3(  70.0f,-100.0f, 0.0f),
			new Vector3( 140.0f,-100.0f, 0.0f),
			new Vector3(-140.0f,-165.0f, 0.0f),
			new Vector3( -70.0f,-165.0f, 0.0f),
			new Vector3(   0.0f,-165.0f, 0.0f),
			new Vector3(  70.0f,-165.0f, 0.0f),
			new Vector3( 140.0f,-165.0f, 0.0f),
		};

		base.Init();
		// ボタン
		if(m_button_num > 0) {
			NewBtnTbl(m_button_num);
		}
		for(i=0;i<m_button_num;i++) {
			m_btn_tbl[i] = (GameObject)Instantiate(m_btn_pre);
			m_btn_tbl[i].transform.parent = m_canvas.transform;
			m_btn_scr_tbl[i] = m_btn_tbl[i].GetComponent<TortezaButton>();
			m_btn_scr_tbl[i].Init();
			m_btn_scr_tbl[i].SetPos(pos_tbl[i]);
			m_btn_scr_tbl[i].SetText(m_btn_name[i]);
			m_btn_tbl[i].SetActive(false);
		}

		int next_num = int.Parse(m_data_str_tbl[2]);
		if(next_num > 0) {
			m_next_tbl = new int[next_num];
			j = 3 + next_num;
			for(i=0;i<next_num;i++) {
				no = 3 + i;
				m_next_tbl[i] = int.Parse(m_data_str_tbl[no]);
			}
			// The count is only replaced when buttons were requested, so a zero count keeps the
			// screen without buttons.
			if(m_button_num > 0) {
				m_button_num = int.Parse(m_data_str_tbl[j]);
			}
		}
		// 次のフロー先
		for(i=0;i<m_button_num;i++) {
			no = i;
			m_btn_scr_tbl[i].SetHitNo(m_next_tbl[no]);
			m_btn_tbl[i].SetActive(true);
		}
	}

	protected override void Calc() {
		int hitno;
		bool nextflg = false;
		hitno = HitCheck();
		if(hitno >= 0) {
			// Hits 0 to 5 index the next-flow table and are ignored when they lead back to the
			// current flow; 9999 goes to the previous flow; other hits are the flow number itself.
			// Example: with next table {1, 2}, a hit of 1 moves to flow 2.
			if(hitno >= 0 && hitno < 6) {
				if(m_next_tbl[hitno] != m_this_flow_no) {
					m_next_flow_no = m_next_tbl[hitno];
					nextflg = true;
				}
			} else if(hitno == 9999) {
				m_next_flow_no = m_prev_flow_no;
				nextflg = true;
			} else {
				m_next_flow_no = hitno;
				nextflg = true;
			}
			if(nextflg) {
				// アニメーション中の制御
				m_out_wait_flg = true;
			}
		}
	}

	private int HitCheck() {
		int hitno = -1;
		int i;
		int tmp;
		// Footer buttons are checked only when m_main_btn_flg is set; otherwise only the screen's
		// own buttons count.
		if(m_main_btn_flg) {
			for(i=0;i<MAIN_BUTTON_NUM;i++) {
				tmp = m_main_btn_scr[i].GetHitNo();
				if(tmp >= 0) {
					hitno = tmp;
					break;
				}
			}
		}
		if(hitno < 0) {
			for(i=0;i<m_button_num;i++) {
				tmp = m_btn_scr_tbl[i].GetHitNo();
				if(tmp >= 0) {
					hitno = tmp;
					break;
				}
			}
		}
		return hitno;
	}

	private void OnDestroy() {
		DestroyBtnTbl();
	}
}
