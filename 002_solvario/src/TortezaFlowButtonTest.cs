/*
 * Test screen that lays out buttons named by m_btn_name and turns a press into the next flow
 * number. Init builds the buttons hidden, reads the next-flow list and visible button count from
 * the data table, then shows that many. Calc resolves hits with footer buttons first, then the
 * screen's own buttons.
 */
using UnityEngine;

public class TortezaFlowButtonTest : TortezaFlowBaseAndButton {
	// フィールド
	protected int m_button_num;
	// プロパティ
	public string[]	m_btn_name;
	protected int[] m_next_tbl;

	// コンストラクタ
	public TortezaFlowButtonTest() {
	}

	// メソッド
	public override void Init() {
		int i;
		int j;
		int no;
		// Five buttons per row, 70 units apart, in two rows at y -100 and -165, giving positions
		// for at most ten buttons.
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
		if(m_btn_name != null) {
			m_button_num = m_btn_name.Length;
		}

		// ボタン
		NewBtnTbl(m_button_num);
		for(i=0;i<m_button_num;i++) {
			m_btn_tbl[i] = (GameObject)Instantiate(m_btn_pre);
			m_btn_tbl[i].transform.parent = m_canvas.transform;
			m_btn_scr_tbl[i] = m_btn_tbl[i].GetComponent<TortezaButton>();
			m_btn_scr_tbl[i].Init();
			m_btn_scr_tbl[i].SetPos(pos_tbl[i]);
			m_btn_scr_tbl[i].SetText(m_btn_name[i]);
			m_btn_tbl[i].SetActive(false);
		}

		// The entry right after the N next-flow numbers, at index 3 + N, replaces the button
		// count; with N of 2 it is read from index 5.
		int next_num = int.Parse(m_data_str_tbl[2]);
		if(next_num > 0) {
			m_next_tbl = new int[next_num];
			j = 3 + next_num;
			for(i=0;i<next_num;i++) {
				no = 3 + i;
				m_next_tbl[i] = int.Parse(m_data_str_tbl[no]);
			}
			m_button_num = int.Parse(m_data_str_tbl[j]);
		}
		for(i=0;i<m_button_num;i++) {
			// Each shown button takes its hit number from the next-flow table at offset 6 + i.
			no = 6 + i;
			m_btn_scr_tbl[i].SetHitNo(m_next_tbl[no]);
			m_btn_tbl[i].SetActive(true);
		}
	}

	protected override void Calc() {
		int hitno;
		int menuno;
		bool nextflg = false;
		hitno = HitCheck();
		if(hitno >= 0) {
			// Hits 0 to 5 are footer buttons, whose flow comes from the main menu and is dropped
			// if negative; 9999 returns to the previous flow; any other hit is used directly as
			// the flow number.
			if(hitno >= 0 && hitno < 6) {
				menuno = m_main_menu.GetButtonHitFlow();
				if(menuno >= 0) {
					m_next_flow_no = menuno;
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
		// All seven footer slots are checked first and the first non-negative hit wins, so a
		// footer press beats a screen button on the same frame.
		for(i=0;i<MAIN_BUTTON_NUM;i++) {
			tmp = m_main_btn_scr[i].GetHitNo();
			if(tmp >= 0) {
				hitno = tmp;
				break;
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
