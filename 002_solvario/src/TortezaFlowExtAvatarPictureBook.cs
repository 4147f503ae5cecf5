/*
 * Drives a picture-book screen for one category of avatar parts (head, body, item or background),
 * picked from the mode saved in TortezaMenuData. Init reads next-flow targets from m_data_str_tbl
 * and creates one card button per parent slot. It then drops parts that do not allow play, builds
 * a sorted index table, marks which parts the player owns, and hands all of it to the scroll view.
 * The base flow's m_mode advances through the in-animation (2, then 3) and the out-animation (6,
 * then 7). Calc runs the dialog phases, then handles a deferred card press, then turns bottom-menu
 * hits into the next flow number.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using talvanex;

public class TortezaFlowExtAvatarPictureBook : TortezaFlowBase
{
	private const int c_BUTTON_SORT = 0;

	private const int c_DIALOG_SORT = 0;
	private const int c_DIALOG_CHECK_CARD = 1;

	public CguiBase m_in_out;
	public CguiBase m_in_sort;

	public LanrarelDialog[]				m_dialog_tbl;
	public CguiBtnBase[]			m_btn_base_tbl;
	public TortezaSpriteChangeList[]	m_sprite_change_tbl;
	public prironor.ui.BelvevexUIButtonAdvanced[]		m_ui_btn_tbl;
	public TortezaTextBase[]			m_text_object;

	/// <summary>
	/// Card button objects, one per entry of m_chara_btn_parent and in the same order;
	/// m_chara_btn_base_tbl, m_chara_btn_tbl and m_chara_card_tbl share these indices.
	/// </summary>
	private GameObject[]			m_object_list;
	public LanrarelScrollView			m_scroll;
	private CguiBtnBase[]			m_chara_btn_base_tbl;
	private prironor.ui.BelvevexUIButtonAdvanced[]		m_chara_btn_tbl;
	/// <summary>
	/// True from the moment a dialog is requested until its close phase finishes; while it is true
	/// and no phase is pending, Calc returns before the scroll, card presses and menu hits.
	/// </summary>
	private bool					m_dialog;
	private GameObject[]			m_switch_object;
	private TortezaCardList				m_ava_card_list;
	public GameObject				m_chara_btn_base;
	public GameObject[]				m_chara_btn_parent;
	// カード情報表示用変数
	protected LanrarelSimpleCard[] m_chara_card_tbl;

	// リスト形タイプ
	protected int m_list_type;
	enum eType
	{
		Head,
		Body,
		Obj,
		Bg,
	}

	// 表示個数
	public int m_card_num;

	/// <summary>
	/// Set and SortTypeCnt both have the value 9; DialogSortManager uses 9 both as the
	/// close-without-change entry and as the offset from a sort's normal sprite to its highlighted
	/// sprite.
	/// </summary>
	private enum eSort
	{
		No,
		Member,
		Oshi,
		Red,
		Blue,
		Pink,
		Purple,
		Green,
		Yellow,
		Set,

		SortTypeCnt = 9,
	}

	// 次のフロー格納用
	protected int[] m_next_tbl;
	// 選択しているパーツのID
	protected int m_select_id;
	// 現在選択しているソートタイプ
	protected int m_sort;

	/// <summary>
	/// Index into m_dialog_tbl, either c_kTitle_sort or c_kTitle_check.
	/// </summary>
	protected int m_dialog_state;

	/// <summary>
	/// Master part ids of the category, in table order, after ListPlayCheck.
	/// </summary>
	protected int[] m_list;
	protected int[] m_have_list;
	/// <summary>
	/// m_get_checker[i] is true when the part m_list[i] is owned; m_get_num_buf[i] then holds the
	/// owned table id used to fetch its data.
	/// </summary>
	protected bool[] m_get_checker;
	protected int[] m_get_num_buf;
	protected TortezaAvatarParts m_temp_parts;

	/// <summary>
	/// Pending open and close phases, which Calc carries out once the relevant animations have
	/// stopped.
	/// </summary>
	protected bool m_dialog_open;
	protected bool m_dialog_close;

	/// <summary>
	/// Maps display position to an index in m_list; if sorting puts m_list[2] first, entry 0 is 2.
	/// </summary>
	private int[] m_parts_index_tbl;

	//プッシュした時にjobにしたい時ここで制御
	private int m_push_id = -1;

	override public void Init()
	{
		base.Init();
		m_ava_card_list = TortezaCardListAsset.GetAvatarCardList();
		m_dialog_open = false;
		m_dialog_close = false;
		int cnt;
		int i;

		// Index 2 holds the count of next-flow targets, which follow from index 3; "2","10","11"
		// at indices 2 to 4 gives {10,11}. With a count of 0, m_next_tbl stays null.
		cnt = int.Parse (m_data_str_tbl [2]);
		if(cnt > 0){
			m_next_tbl = new int[cnt];
			for(i = 0;i < cnt;i++){
				int index = 3 + i;
				m_next_tbl[i] = int.Parse (m_data_str_tbl [index]);
			}
		}
		if(m_ui_btn_tbl != null){
			for(int j = 0;j < m_ui_btn_tbl.Length;j++)
			{
				// Each UI button reports its table index to ButtonHit, where only index 0 has an
				// effect.
				m_ui_btn_tbl[j].AddInputDelegate(prironor.ui.eEventType.CLICK, ButtonHit, j);
			}
		}
		m_object_list = new GameObject[m_chara_btn_parent.Length];
		for (i = 0; i < m_chara_btn_parent.Length; i++) {
			GameObject o = GameObject.Instantiate (m_chara_btn_base) as GameObject;
			o.transform.parent = m_chara_btn_parent [i].transform;
			o.transform.localPosition = new Vector3 (0,0,0);
			m_object_list [i] = o;
		}
		m_chara_btn_base_tbl = new CguiBtnBase[m_object_list.Length];
		m_chara_btn_tbl = new prironor.ui.BelvevexUIButtonAdvanced[m_object_list.Length];
		m_chara_card_tbl = new LanrarelSimpleCard[m_object_list.Length];
		for(i = 0;i < m_object_list.Length;i++){
			m_chara_btn_base_tbl [i] = m_object_list [i].GetComponent<CguiBtnBase> ();
			m_chara_btn_tbl[i] = m_object_list [i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced> ();
			m_chara_card_tbl [i] = m_object_list [i].GetComponent<LanrarelSimpleCard> ();
		}
		if(m_chara_btn_tbl != null){
			for(int j = 0;j < m_chara_btn_tbl.Length;j++)
			{
				// Click and long press only record the slot index; the press is handled in the
				// next Calc.
				m_chara_btn_tbl[j].AddInputDelegate(prironor.ui.eEventType.CLICK, CharaButtonHitNo, j);
				m_chara_btn_tbl[j].AddInputDelegate(prironor.ui.eEventType.LONGPRESS, CharaButtonHitNo, j);
			}
		}

		// These fixed indices require at least 24 parent slots, or Init throws.
		m_chara_btn_tbl [4].CalcPlane ();
		m_chara_btn_tbl [5].CalcPlane ();
		m_chara_btn_tbl [6].CalcPlane ();
		m_chara_btn_tbl [7].CalcPlane ();

		m_chara_btn_tbl [20].CalcPlane ();
		m_chara_btn_tbl [21].CalcPlane ();
		m_chara_btn_tbl [22].CalcPlane ();
		m_chara_btn_tbl [23].CalcPlane ();

		// どのタブを開いてきたのか
		m_list_type = TortezaMenuData.GetDetailPrevMode();
		// The mode must be 0 to 3; any other value leaves m_list null, and ListPlayCheck then
		// throws.
		switch(m_list_type){
		// 頭
		case (int)eType.Head:
			m_list = TortezaMenuData.GetPictureAvatarPartsHeadTbl ();
			m_have_list = TortezaMenuData.GetAvatarPartsHeadTbl ();
			m_sort = TortezaMenuData.AvatarHeadPicSortType;
			break;
		// 体
		case (int)eType.Body:
			m_list = TortezaMenuData.GetPictureAvatarPartsBodyTbl ();
			m_have_list = TortezaMenuData.GetAvatarPartsBodyTbl ();
			m_sort = TortezaMenuData.AvatarBodyPicSortType;
			break;
		// アイテム
		case (int)eType.Obj:
			m_list = TortezaMenuData.GetPictureAvatarPartsObjTbl ();
			m_have_list = TortezaMenuData.GetAvatarPartsObjTbl ();
			// Items and backgrounds always use No order; their sort button is not opened, and a
			// sort choice is never saved for them.
			m_sort = (int)eSort.No;
			break;
		// 背景
		case (int)eType.Bg:
			m_list = TortezaMenuData.GetPictureAvatarPartsBgTbl ();
			m_have_list = TortezaMenuData.GetAvatarPartsBgTbl ();
			m_sort = (int)eSort.No;
			break;
		}
		// 再生制限チェック
		m_list = ListPlayCheck(m_list);
		// listのデータを元にインデックスの付いた配列を作る
		m_parts_index_tbl = ListSort(m_sort);
		//自分のデータを保持しているかチェック
		m_get_num_buf = new int[m_list.Length];
		// GetCheck writes into both buffers by index, so they must exist first; unowned entries
		// keep false and 0.
		m_get_checker = new bool[m_list.Length];
		GetCheck (m_list, m_have_list);

		m_scroll.Length = m_list.Length;
		m_scroll.SetElement (m_chara_btn_tbl);
		m_scroll.setListBuf(m_list,m_parts_index_tbl);
		m_scroll.setGetTbl(m_get_checker);
		m_scroll.SetSimpleCardList (m_chara_card_tbl);
		m_scroll.setCardList (m_ava_card_list,LanrarelScrollView.eType.Avatar,true);
		m_scroll.setBtnEnable();
		m_dialog = false;
		// The sort button shows the sprite whose index equals the current sort value.
		m_sprite_change_tbl[c_BUTTON_SORT].m_sprite_change_list[0].SetSprite(m_sort);
	}

	override protected void InAnimeStartCalc (){
		switch(m_list_type){
		case (int)eType.Head:
			m_main_menu.SetSubTitleNow (73, true);
			break;
		case (int)eType.Body:
			m_main_menu.SetSubTitleNow (72, true);
			break;
		case (int)eType.Bg:
			m_main_menu.SetSubTitleNow (74, true);
			break;
		case (int)eType.Obj:
			m_main_menu.SetSubTitleNow (75, true);
			break;
		}
		if(m_btn_base_tbl != null){
			// ソート以降の物はオブジェクトなので省く
			if(m_list_type < (int)eType.Obj){
				for(int i = 0;i < m_btn_base_tbl.Length;i++){
					m_btn_base_tbl[i].Open();
				}
			}
		}
		if(m_chara_btn_base_tbl != null){
			// Opens m_card_num card buttons, capped at the number of buttons that were created.
			if(m_card_num > m_chara_btn_base_tbl.Length){
				for(int i = 0;i < m_chara_btn_base_tbl.Length;i++){
					m_chara_btn_base_tbl[i].Open();
				}
			}else{
				for(int i = 0;i < m_card_num;i++){
					m_chara_btn_base_tbl[i].Open();
				}
			}
		}
		m_in_out.Open();
		// ソート以降の物はオブジェクトなので省く
		if(m_list_type < (int)eType.Obj){
			m_in_sort.Open ();
		}
		m_scroll.SetActive(true);
		m_mode = 2;
	}
	override protected void InAnimeWaitCalc (){
		if(m_in_out.state == eGuiState.idle){
			m_mode = 3;
		}
	}

	/// <summary>
	/// Retried each frame until no button fix animation or dialog button animation is playing, and
	/// only then closes everything.
	/// </summary>
	override protected void OutAnimeStartCalc (){
		int i;
		bool f = true;
		for(i = 0;i < m_btn_base_tbl.Length;i++){
			if(m_btn_base_tbl[i].IsFixAnim())f = false;
		}
		for(i = 0;i < m_chara_btn_base_tbl.Length;i++){
			if(m_chara_btn_base_tbl[i].IsFixAnim ())f = false;
		}
		for(i = 0;i < m_dialog_tbl.Length;i++){
			if(m_dialog_tbl [i].BtnFixIsPlay ())f = false;
		}
		if(f)
		{
			TitleClose ();
			if(m_dialog)m_dialog_tbl [m_dialog_state].Close ();
			m_scroll.MoveStop ();
			m_in_out.Close();
			m_in_sort.Close ();
			m_mode = 6;
		}
	}
	override protected void OutAnimeWaitCalc(){
		if(m_in_out.state == eGuiState.non){
			m_mode = 7;
		}
	}


	private const int c_kTitle_sort = 0;
	private const int c_kTitle_check = 1;
	private const int c_kTitle_end = 2;

	/// <summary>
	/// Button 0 (matched through eType.Head, whose value is 0) opens the sort dialog unless a
	/// dialog is already up; its nine entries start with their normal sprites.
	/// </summary>
	public void ButtonHit(int no)
	{
		Debug.Log ("no:" + no);
		int i;
		switch(no){
		case (int)eType.Head:
			if(!m_dialog){
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
				m_dialog_state = c_kTitle_sort;
				m_dialog = true;
				m_dialog_open = true;
				m_scroll.MoveStop ();
				for(i = 0; i < 9; i++){
					m_dialog_tbl[c_kTitle_sort].SetSprite(i, 0, i);
				}
			}
			break;
		}
	}

	void CharaButtonHitNo(int no){
		m_push_id = no;
	}
	/// <summary>
	/// Ignored while the scroll is moving. The visible slot plus the scroll progress gives the
	/// display position: slot 3 at progress 8 is position 11, and m_parts_index_tbl[11] gives the
	/// m_list index. Unowned parts open nothing.
	/// </summary>
	public void CharaButtonHitManage(int no)
	{
		if(m_scroll.MoveCheck ())return;
		no = no + m_scroll.getProgress ();
        m_select_id = no;
        if (!m_get_checker [m_parts_index_tbl[m_select_id]]) {
            return;
        }
		if(!m_dialog){
			m_dialog = true;
			BaseButtonEnable (!m_dialog);
			m_dialog_state = c_kTitle_check;
			m_dialog_open = true;
			m_scroll.MoveStop ();
			m_dialog_tbl [c_kTitle_check].SetCanvas (m_sub_canvas);
			m_temp_parts = TortezaMenuData.GetAvatarPartsDataInTblId (m_get_num_buf [m_parts_index_tbl[m_select_id]]);
            qualanex.entity.AvatarParts parts_info = TortezaMenuData.GetAvatarPartsMasterList(m_temp_parts.AvatarPartsId);
			// カード情報表示
			if (m_temp_parts.ColorNo != -1)
			{
				// Parts with a color number get that color; ColorNo -1 falls back to a fixed grey.
				m_dialog_tbl [c_kTitle_check].ColorChange (0, m_temp_parts.ColorNo);
			}
			else {
				m_dialog_tbl [c_kTitle_check].SetColor (new Color32(198, 198, 198, 255), 0);
			}
			m_dialog_tbl[c_kTitle_check].SetSprite(m_ava_card_list.GetIdToSprite(m_temp_parts.AvatarPartsId),0);
			string[] text_data = new string[5];
			// orderNo 7 is shown as 0007.
			text_data[0] = LanrarelTextTable.GetText(eTextTblYt.no) + parts_info.orderNo.ToString("D4");
			text_data[1] = m_temp_parts.Name;
			text_data[2] = m_temp_parts.SkillName;
			text_data[3] = TortezaMenuData.GetAvatarPartsSkillSummary (m_temp_parts.AvatarPartsId, m_temp_parts.SkillMaxLv);
			text_data[4] = LanrarelTextTable.GetText(eTextTblYt.lv_harf_space)
				+ m_temp_parts.SkillMaxLv + LanrarelTextTable.GetText(eTextTblYt.slash)
				+ "<size=15>" + m_temp_parts.SkillMaxLv + "</size>";
			// Level text is the max level over itself, and blank when the max level is 0.
			if(m_temp_parts.SkillMaxLv == 0)text_data[4] = "";
			m_dialog_tbl [c_kTitle_check].SetTextTable (text_data);
			m_dialog_tbl[c_kTitle_check].TextEnable (false);
			m_dialog_tbl[c_kTitle_check].SetSprite(0,0,0);
			m_dialog_tbl[c_kTitle_check].SetSprite(0,1,0);
			m_dialog_tbl[c_kTitle_check].SetSprite(0,2,0);
			m_dialog_tbl[c_kTitle_check].SetSprite(0,3,0);
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
		}
	}

	/// <summary>
	/// HitCheck runs every frame, and card texture updates are applied even while a dialog is up,
	/// so an open detail dialog also gets its sprite refreshed.
	/// </summary>
	override protected void Calc (){
		int j;
		bool flag = false;
		j = HitCheck ();
		if(m_ava_card_list.CheckUpdate()){
			m_scroll.CardTexUpdate();
			if(m_dialog){
				if(m_dialog_state == c_kTitle_check){
					m_dialog_tbl[c_kTitle_check].SetSprite(m_ava_card_list.GetIdToSprite(m_temp_parts.AvatarPartsId),0);
				}
			}
		}
		if(m_dialog){
			// Opening waits until no main or card button fix animation is playing.
			if(m_dialog_open){
				bool tmp = true;
				for(int i = 0;i < m_btn_base_tbl.Length;i++){
					if(m_btn_base_tbl[i].IsFixAnim ()){
						tmp = false;
					}
				}
				for(int i = 0;i < m_chara_btn_base_tbl.Length;i++){
					if(m_chara_btn_base_tbl[i].IsFixAnim ()){
						tmp = false;
					}
				}
				if(tmp){
					m_dialog_tbl [m_dialog_state].Open ();
					BaseButtonEnable(false);
					m_dialog_open = false;
				}
			}else if(m_dialog_close){
				// Closing waits until the dialog's own button animation has stopped, then
				// re-enables the base buttons.
				if(!m_dialog_tbl[m_dialog_state].BtnFixIsPlay()){
					m_dialog_tbl [m_dialog_state].Close ();
					BaseButtonEnable(true);
					m_dialog_close = false;
					m_dialog = false;
				}
			}
			else{
				int num = m_dialog_tbl[m_dialog_state].PushNum();
				switch(m_dialog_state){
				case c_kTitle_sort:
					DialogSortManager(num);
					break;
				case c_kTitle_check:
					DialogSelectManager(num);
					break;
				}
				// Clearing the press after handling makes each press act once; since this runs
				// every frame, the handlers also see frames with no press.
				m_dialog_tbl [m_dialog_state].PushInit ();
				return;
			}
		}
		m_scroll.Calc();
		// The deferred card press is handled after m_scroll.Calc so that it uses the current
		// scroll progress.
		if(m_push_id != -1){
			CharaButtonHitManage(m_push_id);
			m_push_id = -1;
		}
		// Hits 0 to 5 go through m_next_tbl and are skipped when the target is this flow; 9999
		// returns to the previous flow; any other value is used as the flow number itself. Once
		// m_out_wait_flg is set, further hits are ignored.
		if(j >= 0 && !m_out_wait_flg)
		{
			if(j >= 0 && j < 6){
				if(m_next_tbl[j] != m_this_flow_no){
					m_next_flow_no = m_next_tbl[j];
					flag = true;
				}
			}
			else if(j == 9999){
 				m_next_flow_no = m_prev_flow_no;
 				flag = true;
 			}
			else{
				m_next_flow_no = j;
				flag = true;
			}
			if(flag)
			{
				m_out_wait_flg = true;
			}
		}
	}
	// 全ての下部メニューのヒットをチェックして繊維の為のID返す
	private int HitCheck(){
		int re = -1;
		// Only the first seven bottom buttons are checked, and the first hit wins.
		for(int i = 0;i < 7;i++){
			int id = m_main_btn_scr [i].GetHitNo ();
			if(id >= 0){
				re = id;
				break;
			}
		}
		return re;
	}
	private void DialogSelectManager(int num){
		switch(num){
		case 0:
			m_dialog_close = true;
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
			break;
		}
	}

	/// <summary>
	/// Called every frame while the sort dialog waits, so the loop keeps the current sort's entry
	/// highlighted; a num that matches no case changes nothing else.
	/// </summary>
	private void DialogSortManager(int num){
		for(int i = 0; i < 9; i++){
			if(i != m_sort)m_dialog_tbl[c_kTitle_sort].SetSprite(i, 0, i);
			else m_dialog_tbl[c_kTitle_sort].SetSprite(i, 0, i+(int)eSort.SortTypeCnt);
		}
		switch(num){
		case (int)eSort.No:
		case (int)eSort.Member:
		case (int)eSort.Oshi:
		case (int)eSort.Red:
		case (int)eSort.Blue:
		case (int)eSort.Pink:
		case (int)eSort.Purple:
		case (int)eSort.Green:
		case (int)eSort.Yellow:
			// A new sort is saved for Head and Body, then the index table is rebuilt and the
			// scroll and sort button are refreshed; picking the current sort just closes.
			if(m_sort != num){
				m_sort = num;
				switch(m_list_type){
				case (int)eType.Head:
					TortezaMenuData.AvatarHeadPicSortType = m_sort;
					break;
				case (int)eType.Body:
					TortezaMenuData.AvatarBodyPicSortType = m_sort;
					break;
				}
				m_parts_index_tbl = ListSort(m_sort);
				m_scroll.setListBuf(m_list,m_parts_index_tbl);
				m_scroll.ObjectListUpdate();
				m_sprite_change_tbl[c_kTitle_sort].m_sprite_change_list[0].SetSprite(m_sort);
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
			}
			m_dialog_close = true;
			break;
		case (int)eSort.SortTypeCnt:
			m_dialog_close = true;
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
			break;
		}
	}

	/// <summary>
	/// When enabling, m_scroll.setBtnEnable runs after the loops, as it does at the end of Init's
	/// scroll setup.
	/// </summary>
	private void BaseButtonEnable(bool state){
		for(int i = 0;i < m_chara_btn_tbl.Length;i++){
			m_chara_btn_tbl [i].Enabled = state;
		}
		for(int i = 0;i < m_ui_btn_tbl.Length;i++){
			m_ui_btn_tbl [i].Enabled = state;
		}
		if(state){
			m_scroll.setBtnEnable();
		}
	}
	// 渡された表示リストから会員とベースリストからデータがあるか調べる
	private void GetCheck(int[] src_list, int[] have_list){

		bool[] tempB = new bool[src_list.Length];
		for(int i = 0; i < src_list.Length;i++){
			tempB [i] = false;
		}

		// A null owned list leaves every part unowned. Otherwise, for each listed part, the owned
		// entries are scanned in order and the first whose master id matches is used.
		if(have_list != null){
			// 全てのリストを調べ同じデータがあるか調べる
			for(int i = 0; i < src_list.Length;i++){
				for(int j = 0;j < have_list.Length;j++){
					TortezaAvatarParts headData = TortezaMenuData.GetAvatarPartsDataInTblId(have_list[j]);
					if(src_list[i] == headData.AvatarPartsId){
						m_get_checker [i] = true;
						m_get_num_buf [i] = have_list [j];
						break;
					}
				}
			}
		}
	}
	/// <summary>
	/// Looks up the master record for each id and sorts with AvaBookSortValu. Each sorted record's
	/// id is then mapped back to its position in m_list: {30,10,20} sorted as {10,20,30} gives
	/// {1,2,0}. If an id occurs twice, the later position wins.
	/// </summary>
	private int[] ListSort (int sortType){
		List<qualanex.entity.AvatarParts> temp = new List<qualanex.entity.AvatarParts> ();
		for (int i = 0; i < m_list.Length; i++) {
			temp.Add(TortezaMenuData.GetAvatarPartsMasterList(m_list [i]));
		}
		int[] re = new int[m_list.Length];
		temp.Sort (
			(a, b) => 
			LanrarelCommonFunction.AvaBookSortValu(a, b, sortType)
		);
		for (int i = 0; i < m_list.Length; i++) {
			for (int j = 0; j < m_list.Length; j++) {
				if (temp [i].id == m_list [j]) {
					re [i] = j;
				}
			}
		}
		return re;
	}
	/// <summary>
	/// Keeps the input order and drops parts whose master record has allowPlay false.
	/// </summary>
	private int[] ListPlayCheck(int[] id_list){
		List<int> re = new List<int>();
        for (int i = 0; i < id_list.Length; i++)
        {
            qualanex.entity.AvatarParts parts = TortezaMenuData.GetAvatarPartsMasterList(id_list[i]);
            if (parts.allowPlay)
            {
                re.Add(id_list[i]);
            }
        }
		return re.ToArray();
	}

}
