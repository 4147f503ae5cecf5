/*
 * Drives one bingo-sheet button that shows the sheet number and one extra display chosen by
 * SetInfo: an all-bingo mark, a lock panel with the sheet and line count needed to unlock, a
 * zero-bingo mark, or the bingo count. It also tints its sprites by a colour id. While the sheet
 * is locked the button input stays off, and SetBtnEnabled cannot turn it on. The unlock runs
 * through PlatyUnlockAnim followed by per-frame Calc calls, and IsUnlockAnimEnd reads true for a
 * single Calc step.
 */
using UnityEngine;
using prironor.ui;

public class PelsanexBingoMissionBtnObject : PelsanexRewardObjct {
	enum eCreateColorId{
		eCreateColorGray,		//!<グレー文字。
		eCreateColorBrown,		//!<茶色文字。
		eCreateColorWhite,		//!<白文字。
		eCreateColorBuleGreen,	//!<青緑文字。
		eCreateColorNum
	}
	enum eBingoTextId{
		eDammy,
		eNum,
	}
	enum eBingoSpChangeId{
		eTry,
		eNum,
	}
	enum eBingoColorId{
		/// <summary>
		/// Ids below 6 go to the shared palette. Ids 6 to 9 (eBingoColor07 to eBingoColor10) index
		/// m_col at id minus 6, so eBingoColorBasicNum is 4.
		/// </summary>
		eBingoColor06_Mem06 = 5,
		eBingoColorBasicBegin,
		eBingoColor07 = eBingoColorBasicBegin,
		eBingoColor08,
		eBingoColor09,
		eBingoColor10,
		eBingoColorBasicEnd,
		eBingoColorBasicNum = eBingoColorBasicEnd - eBingoColorBasicBegin,
		eBingoColorIdNum = eBingoColorBasicEnd,
	}
	enum eNumberObjId{
		sheet_no,
		bingo_num,
		lock_sheet_no,
		lock_line_num,
	}
	enum eModeStat{
		eStay,
		eLock,
		eLockOpen,
		eLockOpenWait,
		eLockOpenEnd,
	}

	public TortezaSpriteColorChange[] m_spColChange;
	public PelsanexNumTexChanger[] m_number;
	public GameObject m_lock_icon_obj;
	public PelsanexBingoLockIconGui m_lock_icon;
	public GameObject m_lock_text_obj;
	public CguiBase m_lock_text_gui;
	public GameObject m_bingo_num_obj;
	public SpriteRenderer[] m_sp_render;

	/// <summary>
	/// Not serialized, so it must be assigned from code before SetInfo or SetBtnEnabled run.
	/// </summary>
	[System.NonSerialized]
	public CguiBtnBase m_btn_guiBase;
	[System.NonSerialized]
	public BelvevexUIButtonAdvanced	m_btn_advanced;

	Color[] m_col;
	bool m_lock_mode;
	int m_area_id;
	int m_idx_no;
	int m_sheet_no;
	int m_bingo_num;
	int m_lock_sheet_no;
	int m_lock_bingo_line_no;
	eModeStat m_mode_stat;


	public override void Init (GameObject canvas, bool canvasParent = false)
	{
		//テキスト
		InitSetTextNum ((int)eBingoTextId.eNum);
		//スプライトカラーチェンジ
		InitSetSpChangeNum ((int)eBingoSpChangeId.eNum);

		base.Init (canvas, canvasParent);
		for (int i = 0; i < m_number.Length; i++) {
			m_number [i].Init ();
		}

		for (int i = 0; i < m_text_num; i++) {
			m_textlist_obj.m_text_tbl [i].color = new Color (0.26666668f, 0.26666668f, 0.26666668f, 1f);
		}

		// m_col holds only the four basic colours. Each starts as opaque white, then 08, 07 and 10
		// get their own RGB, leaving 09 white. For example, eBingoColor08 (7) minus
		// eBingoColorBasicBegin (6) writes slot 1.
		int col_num = (int)eBingoColorId.eBingoColorBasicNum;

		m_col = new Color[col_num];
		for (int i = 0; i < col_num; i++) {
			m_col[i] = Color.white;
			m_col [i].a = 1f;
		}
		m_col [(int)eBingoColorId.eBingoColor08 - (int)eBingoColorId.eBingoColorBasicBegin].r = 183f / 255f;
		m_col [(int)eBingoColorId.eBingoColor08 - (int)eBingoColorId.eBingoColorBasicBegin].g = 117f / 255f;
		m_col [(int)eBingoColorId.eBingoColor08 - (int)eBingoColorId.eBingoColorBasicBegin].b = 72f / 255f;
		m_col [(int)eBingoColorId.eBingoColor07 - (int)eBingoColorId.eBingoColorBasicBegin].r = 103f / 255f;
		m_col [(int)eBingoColorId.eBingoColor07 - (int)eBingoColorId.eBingoColorBasicBegin].g = 117f / 255f;
		m_col [(int)eBingoColorId.eBingoColor07 - (int)eBingoColorId.eBingoColorBasicBegin].b = 145f / 255f;
		m_col [(int)eBingoColorId.eBingoColor10 - (int)eBingoColorId.eBingoColorBasicBegin].r = 50f / 255f;
		m_col [(int)eBingoColorId.eBingoColor10 - (int)eBingoColorId.eBingoColorBasicBegin].g = 208f / 255f;
		m_col [(int)eBingoColorId.eBingoColor10 - (int)eBingoColorId.eBingoColorBasicBegin].b = 214f / 255f;

		m_area_id = 0;
		m_idx_no = 0;

		for (int i = 0; i < m_number.Length; i++) {
			m_number [i].Init ();
		}


	}

	public void SetAreaId(int no){
		m_area_id = no;
	}

	public int GetAreaId(){
		return( m_area_id );
	}

	public void SetIdxNo(int idx){
		m_idx_no = idx;
	}

	public int GetIdxNo(){
		return (m_idx_no);
	}

	/// <summary>
	/// Needs at least four m_number entries and two m_sp_render entries. The branches below are
	/// exclusive in this order: allBingo wins over lockFlg, and lockFlg wins over the bingo count.
	/// </summary>
	public void SetInfo(int sheetNo, int bingoNum, bool allBingo, bool lockFlg, int bingoColor, int lockSheetNo, int lockBingoNum){
		m_lock_mode = lockFlg;
		int digitNum = 0;
		int add = 0;
		//0 はシート番号用
		m_number [0].SetNumber (sheetNo);
		digitNum = m_number [0].GetNowDigNum ();
		// A one-digit sheet number shifts both digit objects by -17, and longer numbers by 0. For
		// example, sheet 7 gives -17 and sheet 12 gives 0.
		if (digitNum == 1) {
			add = -17;
		} else {
			add = 0;
		}
		for (int i = 0; i < 2; i++) {
			m_number [0].moveObject (i, add, true);
		}

		SetBingoColor (bingoColor);

		// Every optional part is hidden first, so only the branch chosen below is visible when the
		// button is set up again with new info.
		m_lock_icon_obj.SetActive (false);
		m_lock_text_obj.SetActive (false);
		m_bingo_num_obj.SetActive (false);

		for (int i = 0; i < m_sp_render.Length; i++) {
			m_sp_render [i].enabled = false;
		}

		if (allBingo == true) {
			m_sp_render [0].enabled = true;
			m_sp_render [1].enabled = true;
			m_spChange_obj.m_list.m_sprite_change_list [0].SetSprite (1);
		} else if (m_lock_mode == true) {
			m_lock_icon_obj.SetActive (true);
			m_lock_text_obj.SetActive (true);

			m_lock_icon.Open ();
			m_lock_text_gui.Open ();

			SetLock (lockSheetNo, lockBingoNum);
		} else if (bingoNum <= 0) {
			//1はビンゴ数
			m_sp_render [1].enabled = true;
			m_spChange_obj.m_list.m_sprite_change_list [0].SetSprite (0);
		} else {
			//１はビンゴ数
			m_bingo_num_obj.SetActive (true);
			m_number [1].SetNumber (bingoNum);
			digitNum = m_number [1].GetNowDigNum ();
			// Same digit rule as the sheet number, but with a -20 shift.
			if (digitNum == 1) {
				add = -20;
			} else {
				add = 0;
			}
			for (int i = 0; i < 2; i++) {
				m_number [1].moveObject (i, add, true);
			}
		}

		if (m_lock_mode == true) {
			m_btn_guiBase.SetBtnAdvancedEnabled (false);
		} else {
			m_btn_guiBase.SetBtnAdvancedEnabled (true);
		}
	}

	public void SetBtnEnabled(bool enable){
		bool btn_flg = enable;
		// The lock set by SetInfo overrides the request, so a locked button stays disabled until
		// SetInfo is called again with lockFlg false.
		if (m_lock_mode == true) {
			btn_flg = false;
		}
		m_btn_guiBase.SetBtnAdvancedEnabled (btn_flg);
	}

	void SetLock(int lockSheetNo, int bingoNum ){
		// Acts only in lock mode. A one-digit value, for example lockSheetNo 3, moves digit 0 by
		// +12 and digit 1 by -12, and two or more digits set both offsets to 0. The mode ends in
		// eLock, which Calc leaves untouched.
		if (m_lock_mode == true) {
			int digitNum = 0;
			m_number [2].SetNumber (lockSheetNo);
			digitNum = m_number [2].GetNowDigNum ();
			if (digitNum == 1) {
				m_number [2].moveObject (0, 12, true);
				m_number [2].moveObject (1, -12, true);
			} else {
				m_number [2].moveObject (0, 0, true);
				m_number [2].moveObject (1, 0, true);
			}

			m_number [3].SetNumber (bingoNum);
			digitNum = m_number [3].GetNowDigNum ();
			if (digitNum == 1) {
				m_number [3].moveObject (0, 12, true);
				m_number [3].moveObject (1, -12, true);
			} else {
				m_number [3].moveObject (0, 0, true);
				m_number [3].moveObject (1, 0, true);
			}

			m_mode_stat = eModeStat.eLock;
		}
	}

	public void PlatyUnlockAnim(){
		m_lock_icon.PlayUnlockIconAnim ();
		m_mode_stat = eModeStat.eLockOpen;
	}

	public bool IsUnlockAnimEnd(){
		bool ret = false;
		if (m_mode_stat == eModeStat.eLockOpenEnd) {
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// Steps the unlock: eLockOpen moves to eLockOpenEnd when the icon animation stops, and
	/// eLockOpenEnd moves to eStay on the next call.
	/// </summary>
	public void Calc(){
		switch (m_mode_stat) {
		case eModeStat.eLockOpen:
			if (m_lock_icon.IsPlayUnlockIconAnim () == false) {
				m_mode_stat = eModeStat.eLockOpenEnd;
			}
			break;
		case eModeStat.eLockOpenWait:
			m_mode_stat = eModeStat.eLockOpenEnd;
			break;
		case eModeStat.eLockOpenEnd:
			m_mode_stat = eModeStat.eStay;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Hides the lock text and switches to the zero-bingo look (renderer 1 and sprite 0), the same
	/// look as the bingoNum &lt;= 0 branch of SetInfo.
	/// </summary>
	public void CloseLockText(){
		m_lock_text_gui.Close ();
		m_sp_render [1].enabled = true;
		m_spChange_obj.m_list.m_sprite_change_list [0].SetSprite (0);
	}

	/// <summary>
	/// Ids 0 to 5 use the shared eTortezaColorChange palette. Ids 6 to 9 use m_col. Any other value
	/// leaves the colours unchanged.
	/// </summary>
	void SetBingoColor(int colorNo){
		// For example, colorNo 8 falls in 6 to 9, giving add 2 and the white m_col[2]. colorNo 3
		// is cast straight to eTortezaColorChange.
		if (colorNo >= 0 && 
			colorNo < (int)eBingoColorId.eBingoColorBasicBegin) {
			for (int i = 0; i < m_spColChange.Length; i++) {
				m_spColChange [i].ColorChange ((eTortezaColorChange)colorNo);
			}
		} else if (colorNo >= (int)eBingoColorId.eBingoColorBasicBegin &&
			colorNo < (int)eBingoColorId.eBingoColorBasicEnd) {
			int add = colorNo - (int)eBingoColorId.eBingoColorBasicBegin;
			for (int i = 0; i < m_spColChange.Length; i++) {
				m_spColChange [i].SetColor (m_col [add]);
			}
		}
	}
}
