using UnityEngine;

/// <summary>
/// Screen that instantiates its own buttons from m_btn_pre and destroys them again.
/// </summary>
public class TortezaFlowBaseAndButton : TortezaFlowBase {
	// プロパティ
	public GameObject	m_btn_pre;
	protected GameObject[] m_btn_tbl;
	protected TortezaButton[]	m_btn_scr_tbl;

	// コンストラクタ
	public TortezaFlowBaseAndButton() {
	}

	// メソッド
	protected void NewBtnTbl(int no) {
		m_btn_tbl = new GameObject[no];
		m_btn_scr_tbl = new TortezaButton[no];
	}

	/// <summary>
	/// Destroys the button objects, then their TortezaButton components; null slots are passed to
	/// Destroy as they stand.
	/// </summary>
	protected void DestroyBtnTbl() {
		int i;
		int num;
		if(m_btn_tbl != null) {
			num = m_btn_tbl.Length;
			for(i=0; i<num; ++i) {
				GameObject.Destroy(m_btn_tbl[i]);
			}
		}
		if(m_btn_scr_tbl != null) {
			num = m_btn_scr_tbl.Length;
			for(i=0; i<num; ++i) {
				GameObject.Destroy(m_btn_scr_tbl[i]);
			}
		}
	}
}
