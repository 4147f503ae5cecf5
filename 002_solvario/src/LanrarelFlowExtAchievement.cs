/*
 * A menu screen that lists achievement titles (items whose itemType is 4) and lets the user pick
 * one as their selected title. Init builds the list from TortezaMenuData and wires button
 * delegates; Calc then runs the m_now_flow state machine once per frame. The states move from a
 * top panel showing the current title, to a scrolling list, to an optional filter dialog, and to a
 * wait for the server after a new title is chosen. The click delegates only store indices in
 * m_btn_num and m_s_btn_num, which Calc reads on a later frame and resets to -1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using talvanex;
using qualanex.entity;

public class LanrarelFlowExtAchievement : TortezaFlowBase {
	// 画面の状態 (TortezaFlowBase.m_mode)
	private enum eMode {
		INANIME_WAIT	= MODE_IN_ANIME_WAIT,
		OUTANIME_WAIT	= MODE_OUT_ANIME_WAIT,
		FADEOUT_WAIT	= MODE_OUT_ANIME_END,
	}

	/// <summary>
	/// Number of filters in eFilter. It is also the offset between a filter button's normal sprite
	/// and its highlighted sprite in the sort dialog.
	/// </summary>
	private const int c_FILTER_CNT = 6;

	/// <summary>
	/// Stored in m_select_filter and passed to FilterAhieve. Sort dialog button n selects value n -
	/// 1, because button 0 closes the dialog without changing the filter.
	/// </summary>
	private enum eFilter : int {
		All = 0,
		Get,
		name_a_sa,
		name_ta_ha,
		name_ma_wa,
		name_a_z,
	}

	/// <summary>
	/// Each block is an Init, run and End state. Calc handles one state per frame, so moving to the
	/// next state takes effect on the following frame.
	/// </summary>
	protected enum eFlow : int
	{
		InitTop = 0,//初期化(上)
		Top,				//処理中
		EndTop,			//終了処理

		InitMain,				//初期化(真ん中)
		Main,					//処理中
		EndMain,			//終了処理

		InitSort,			//初期化(ソート表示)
		Sort,					//ソート待ち
		EndSort,			//終了処理

		ConnectWait,		//接続待ち
	}

	private enum eBtnID : int
	{
		Btn01Change = 0,
		Btn02Filter = 1,		//五十音ソート
		Max,
	}

	private enum eTextID : int
	{
		Text01Temp = 0,
		Text02Have = 1, //開拓状況
		Max,
	}

	public CguiBase m_in_out;
	public CguiBase m_top_in_out;
	public CguiBase m_bar_in_out;
	public CguiBase m_main_in_out;
	public LanrarelDialog m_sort_win;

	public GameObject[] m_btn_obj_tbl;
	public GameObject m_scroll_base_btn;
	public GameObject[] m_scroll_parent;
	public TortezaTextBase[] m_text_tbl;
	public TortezaScroll m_scroll_obj;
	public TortezaSpriteChangeList[] m_sprite_change_tbl;
	public GameObject m_text_canvas;
	public SpriteRenderer m_top_sprite;

	protected CguiBtnBase[] m_btn_base_tbl;
	protected prironor.ui.BelvevexUIButtonAdvanced[] m_ui_btn_tbl;
	protected string m_support_id;
	/// <summary>
	/// Next flow numbers read from the screen's data row. Hit numbers 0 to 5 from the main buttons
	/// index into this table.
	/// </summary>
	protected int[] m_next_tbl;
	protected bool m_open_f;
	protected string m_device_name;
	protected eFlow m_now_flow;

	/// <summary>
	/// Last BtnHit result; -1 means no press is waiting.
	/// </summary>
	protected int m_btn_num;

	/// <summary>
	/// Last ScrollBtnHit result (0 to 5); -1 means no row tap is waiting.
	/// </summary>
	protected int m_s_btn_num;
	protected int m_scroll_len;
	protected CguiBtnBase[] m_s_btn_base_tbl;
	protected prironor.ui.BelvevexUIButtonAdvanced[] m_s_ui_btn_tbl;
	protected LanrarelShougouBtn[] m_shou_btn_tbl;

	protected int m_select_filter;	//絞り込み
	/// <summary>
	/// An index into m_work_achive_list, not an item id.
	/// </summary>
	protected int m_select_achive;	//選んだ称号

	private List<qualanex.entity.Item> m_achive_list;
	private List<qualanex.entity.Item> m_work_achive_list; //絞込み用
	private TortezaCardList m_achieve_sprite_list;
	/// <summary>
	/// Ids from the user's items that also appear in m_achive_list. This decides whether a title is
	/// shown as owned and can be selected.
	/// </summary>
	private int[] m_get_item_id_tbl;
	/// <summary>
	/// Item id of the title currently set on the server. It starts from the user data and changes
	/// only after a successful response in ConnectWait.
	/// </summary>
	private int m_select_id;
	/// <summary>
	/// True while the sort dialog is open. Calc returns early on this flag so that main-button
	/// navigation is ignored.
	/// </summary>
	private bool m_sub_win = false;

	public LanrarelFlowExtAchievement()
	{
	}

	public override void Init()
	{
		int i;
		base.Init();
		// Entry 2 of the data row holds the count, and the next-flow numbers follow from entry 3.
		// With a count of 0, m_next_tbl stays null.
		int next_cnt = int.Parse(m_data_str_tbl[2]);
		if (next_cnt > 0) {
			m_next_tbl = new int[next_cnt];
			for (i = 0; i < next_cnt; i++) {
				m_next_tbl[i] = int.Parse(m_data_str_tbl[3+i]);
			}
		}
		m_select_id = TortezaMenuData.GetServerUserData().selectItemId;
		m_achive_list = new List<qualanex.entity.Item>();
		qualanex.entity.Item[] item_tbl = TortezaMenuData.GetItemList().ToArray();
		for (i = 0; i < item_tbl.Length; i++){
			// Only items of type 4 count as achievement titles on this screen.
			if (item_tbl [i].itemType == 4) {
				m_achive_list.Add (item_tbl [i]);
			}
		}
		List<UserItem> get_list = TortezaMenuData.UserItemList;
		List<int> get_item_list = new List<int>();
		// The Find call scans m_achive_list once for each user item, so this step costs user items
		// times titles.
		for (i = 0; i < get_list.Count; i++) {
			if (m_achive_list.Find ((qualanex.entity.Item item) => {
				return (item.id == get_list[i].itemId);
			} ) != null) {
				get_item_list.Add (get_list [i].itemId);
			}
		}

		m_get_item_id_tbl = get_item_list.ToArray ();
		// Titles with value1 == 0 stay in the list only if the user owns them, so unowned titles
		// of that kind never appear or count toward the total.
		List<qualanex.entity.Item> remove_item_list = m_achive_list.FindAll( (qualanex.entity.Item item) => {
			return item.value1 == 0;
		});
		Debug.Log (remove_item_list);
		if (remove_item_list != null) {
			for (i = 0; i < remove_item_list.Count; i++) {
				if (FindId (remove_item_list [i].id, m_get_item_id_tbl) == false) {
					m_achive_list.Remove (remove_item_list [i]);
				}
			}
		}
		// Both fields point at the same list here. InitMain replaces m_work_achive_list with the
		// filtered result before it is used.
		m_work_achive_list = m_achive_list;

		m_s_btn_base_tbl = new CguiBtnBase[m_scroll_parent.Length];
		m_s_ui_btn_tbl = new prironor.ui.BelvevexUIButtonAdvanced[m_scroll_parent.Length];
		m_scroll_obj.m_move_obj_tbl = new GameObject[m_scroll_parent.Length];
		m_shou_btn_tbl = new LanrarelShougouBtn[m_scroll_parent.Length];
		GameObject add_obj;
		// Maps scroll parent i to the number ScrollBtnHit reports. Parents 0 to 4 report 1 to 5,
		// and parent 5 reports 0, which Calc treats as the extra row above the scroll point. The
		// table has six entries, so m_scroll_parent is expected to have six entries with index 5
		// as the last.
		int[] sort_tbl = {1,2,3,4,5,0};

		for(i=0;i<m_scroll_parent.Length;i++){
			add_obj = Instantiate (m_scroll_base_btn);
			add_obj.transform.parent = m_scroll_parent [i].transform;
			add_obj.transform.localPosition = Vector3.zero;

			m_s_btn_base_tbl [i] = add_obj.GetComponent<CguiBtnBase> ();
			m_s_ui_btn_tbl [i] = add_obj.GetComponent<prironor.ui.BelvevexUIButtonAdvanced> ();
			m_s_ui_btn_tbl [i].AddInputDelegate<int> (prironor.ui.eEventType.CLICK, ScrollBtnHit,sort_tbl[i]);
			m_scroll_obj.m_move_obj_tbl [i] = add_obj;

			m_shou_btn_tbl [i] = add_obj.GetComponent<LanrarelShougouBtn> ();
			m_shou_btn_tbl [i].SetCanvas ();
		}

		m_btn_base_tbl = new CguiBtnBase[m_btn_obj_tbl.Length];
		m_ui_btn_tbl = new prironor.ui.BelvevexUIButtonAdvanced[m_btn_obj_tbl.Length];
		for (i = 0; i < m_btn_obj_tbl.Length; i++) {
			m_btn_base_tbl[i] = m_btn_obj_tbl[i].GetComponent<CguiBtnBase>();
			m_ui_btn_tbl[i] = m_btn_obj_tbl[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
			// Each main button reports its own array index, which BtnHit maps through eBtnID.
			m_ui_btn_tbl[i].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, BtnHit,i);
		}

		for (i = 0; i < m_text_tbl.Length; i++) {
			m_text_tbl [i].SetCanvas (m_text_canvas);
		}

		m_select_filter = (int)eFilter.All;
		// Shows the filter label sprite for All so that it matches the filter InitMain applies
		// first.
		m_sprite_change_tbl [0].m_sprite_change_list [0].SetSprite (m_select_filter);

		m_now_flow = eFlow.InitTop;

		m_achieve_sprite_list = TortezaCardListAsset.GetCongnomenList ();
	}

	protected override void InAnimeStartCalc()
	{
		// The scroll buttons are opened only when the main button table exists, which Init sets
		// up.
		if (m_btn_base_tbl != null) {
			int i;
			for (i = 0; i < m_btn_base_tbl.Length; i++) {
				m_btn_base_tbl [i].Open ();
			}

			for (i = 0; i < m_scroll_parent.Length; i++) {
				m_s_btn_base_tbl [i].Open ();
			}
		}
		m_mode = (int)eMode.INANIME_WAIT;
	}

	protected override void Calc()
	{
		int hit_no = -1;
		int i;
		bool out_f = false;
		switch (m_now_flow) {
		case eFlow.InitTop:
			// Waits for the top panel to finish any animation before opening it. This way the
			// state is entered the same way at startup and when returning from EndMain.
			if (m_in_out.state == eGuiState.idle) {
				m_btn_num = -1;
				m_now_flow = eFlow.Top;
				m_top_in_out.Open ();
				m_in_out.Open ();

				// Reads m_select_id on each entry, so a title chosen in ConnectWait shows here
				// after EndMain returns to InitTop.
				m_top_sprite.sprite = m_achieve_sprite_list.GetIdToSprite (m_select_id);
			}
			break;
		case eFlow.Top:
			if (m_btn_num == (int)eBtnID.Btn01Change) {
				m_now_flow = eFlow.EndTop;
			}
			break;
		case eFlow.EndTop:
			// Leaves the top view only after the change button's press animation has finished.
			if (!m_btn_base_tbl [0].IsFixAnim ()) {
				m_in_out.Close ();
				m_now_flow = eFlow.InitMain;
			}
			break;
		case eFlow.InitMain:
			if (m_in_out.state == eGuiState.idle) {
				// Opens the list panels only when both are not idle. On a filter change from
				// EndSort they are already open, so only the list contents are rebuilt.
				if (m_main_in_out.state != eGuiState.idle && m_bar_in_out.state != eGuiState.idle) {
					m_main_in_out.Open ();
					m_bar_in_out.Open ();
				}
				m_btn_num = -1;
				m_s_btn_num = -1;
				//フィルタを通す
				m_work_achive_list = FilterAhieve(m_achive_list,m_select_filter);

				//フィルタ後のリストに今の称号があるか
				Item tmp_achive = m_work_achive_list.Find ((Item item) => {
					return (item.id == m_select_id);
				} );
				// When the selected title passes the filter, it is moved to index 0. With filter
				// All, FilterAhieve returns m_achive_list itself, so this also reorders
				// m_achive_list until the next FilterAhieve call sorts it again.
				int ret = m_work_achive_list.IndexOf (m_work_achive_list.Find ((Item item) => {
					return (item.id == m_select_id);
				} ));
				if (ret != -1) {
					//登録ずみなら先頭にする
					m_work_achive_list.Remove (tmp_achive);
					m_work_achive_list.Insert (0, tmp_achive);
				} 

				// Resets scrolling to the top of the rebuilt list.
				m_scroll_len = m_work_achive_list.Count;
				m_scroll_obj.SetMaxNum (m_scroll_len);
				m_scroll_obj.InitScrollSet (0);

				// Fills rows 0 to Length-2 from the scroll point downward and hides rows past the
				// end of the list. The last parent is left for the item one above the scroll
				// point.
				for (i = 0; i < m_scroll_parent.Length-1; i++) {
					if ((m_scroll_obj.GetScrollPoint () + i) < m_scroll_len) {
						tmp_achive = m_work_achive_list [m_scroll_obj.GetScrollPoint () + i];
						m_shou_btn_tbl [i].SetEnableText (true);
						m_shou_btn_tbl [i].SetText (tmp_achive.summary);
						if (tmp_achive.id == m_select_id) {
							m_shou_btn_tbl [i].SetMarc (true);
						} else {
							m_shou_btn_tbl [i].SetMarc (false);
						}
						// An unowned title shows sprite id 0 and its button is disabled, so it
						// cannot be chosen.
						if (!FindId(tmp_achive.id,m_get_item_id_tbl)) {
							m_shou_btn_tbl [i].SetAchieveTitle (m_achieve_sprite_list.GetIdToSprite (0));
							m_s_ui_btn_tbl [i].Enabled = false;
						} else {
							m_shou_btn_tbl [i].SetAchieveTitle (m_achieve_sprite_list.GetIdToSprite (tmp_achive.id));
							m_s_ui_btn_tbl [i].Enabled = true;
						}
					}else {
						m_shou_btn_tbl [i].SetEnableText (false);
					}					
				}
				// The last parent shows the item at scroll point - 1. After the loop, i equals
				// Length - 1, so index i refers to that same row.
				if(m_scroll_obj.GetScrollPoint()==0){
					//一番上だったら
					m_shou_btn_tbl [(m_scroll_parent.Length - 1)].SetEnableText (false);
				}else{
					//一つ上を入れる
					tmp_achive = m_work_achive_list [m_scroll_obj.GetScrollPoint () -1];
					m_shou_btn_tbl [i].SetEnableText (true);
					m_shou_btn_tbl [(m_scroll_parent.Length - 1)].SetText (tmp_achive.summary);
					if (tmp_achive.id == m_select_id) {
						m_shou_btn_tbl [(m_scroll_parent.Length - 1)].SetMarc (true);
					} else {
						m_shou_btn_tbl [(m_scroll_parent.Length - 1)].SetMarc (false);
					}
					if (!FindId(tmp_achive.id,m_get_item_id_tbl)) {
						m_shou_btn_tbl [(m_scroll_parent.Length - 1)].SetAchieveTitle (m_achieve_sprite_list.GetIdToSprite (0));
						m_s_ui_btn_tbl [(m_scroll_parent.Length - 1)].Enabled = false;
					} else {
						m_shou_btn_tbl [(m_scroll_parent.Length - 1)].SetAchieveTitle (m_achieve_sprite_list.GetIdToSprite (tmp_achive.id));
						m_s_ui_btn_tbl [(m_scroll_parent.Length - 1)].Enabled = true;
					}
				}
				m_text_tbl [(int)eTextID.Text01Temp].SetText (LanrarelTextTable.GetText (eTextTblYt.get_achieve));
				// Shows owned count, then text entry 9, then the total count of listed titles,
				// which includes unowned titles.
				m_text_tbl[(int)eTextID.Text02Have].SetText(m_get_item_id_tbl.Length + LanrarelTextTable.GetText(9) + m_achive_list.Count);
				m_now_flow = eFlow.Main;
			}
			break;
		case eFlow.Main:
			// The change button opens the sort dialog from the list view.
			if (m_btn_num == (int)eBtnID.Btn01Change) {
				m_now_flow = eFlow.InitSort;
			}
			if (m_s_btn_num != -1) {
				// Tap number n maps to list index n - 1 + scroll point. For example, at scroll
				// point 3, tap 2 selects index 4 (row 1), and tap 0 selects index 2, the row
				// above.
				m_select_achive = (m_s_btn_num - 1) + m_scroll_obj.GetScrollPoint ();
				for (i = 0; i < m_shou_btn_tbl.Length; i++) {
					m_shou_btn_tbl [i].SetMarc (false);
				}
				// Tap 0 belongs to the last parent, so its mark goes on index Length - 1 rather
				// than on n - 1.
				if (m_s_btn_num == 0) {
					m_shou_btn_tbl [(m_scroll_parent.Length - 1)].SetMarc (true);
				} else {
					m_shou_btn_tbl [m_s_btn_num - 1].SetMarc (true);
				}
				m_s_btn_num = -1;
				// The server is contacted only when the title differs from the current one.
				// Picking the current title simply returns to the top view.
				if (m_work_achive_list [m_select_achive].id != m_select_id) {
					TortezaMenuData.SetSelectParam (6, m_work_achive_list [m_select_achive].id);
					m_connect.AchievementSelectTrophyResponse ();
					m_now_flow = eFlow.ConnectWait;
				} else {
					m_now_flow = eFlow.EndMain;
				}
				Debug.Log ("m_now_flow:" + m_now_flow);
			}
			// Scrolling redraws all rows with the same rules as InitMain, but only on frames where
			// the scroll point changed.
			m_scroll_obj.Calc ();
			if(m_scroll_obj.GetScrollChangeFlg()){
				for (i = 0; i < m_scroll_parent.Length-1; i++) {
					if ((m_scroll_obj.GetScrollPoint () + i) < m_scroll_len) {
						qualanex.entity.Item tmp_item = m_work_achive_list [m_scroll_obj.GetScrollPoint () + i];
						m_shou_btn_tbl [i].SetEnableText (true);
						m_shou_btn_tbl [i].SetText (tmp_item.summary);
						if (tmp_item.id == m_select_id) {
							m_shou_btn_tbl [i].SetMarc (true);
						} else {
							m_shou_btn_tbl [i].SetMarc (false);
						}
						if (!FindId(tmp_item.id,m_get_item_id_tbl)) {
							m_shou_btn_tbl [i].SetAchieveTitle (m_achieve_sprite_list.GetIdToSprite (0));
							m_s_ui_btn_tbl [i].Enabled = false;
						} else {
							m_shou_btn_tbl [i].SetAchieveTitle (m_achieve_sprite_list.GetIdToSprite (tmp_item.id));
							m_s_ui_btn_tbl [i].Enabled = true;
						}
					}else {
						m_shou_btn_tbl [i].SetEnableText (false);
					}
				}
				if(m_scroll_obj.GetScrollPoint()==0){
					m_shou_btn_tbl [(m_scroll_parent.Length - 1)].SetEnableText (false);
				}else {
					qualanex.entity.Item tmp_item = m_work_achive_list [m_scroll_obj.GetScrollPoint () - 1];
					m_shou_btn_tbl [i].SetEnableText (true);
					m_shou_btn_tbl [(m_scroll_parent.Length - 1)].SetText (tmp_item.summary);
					if (tmp_item.id == m_select_id) {
						m_shou_btn_tbl [(m_scroll_parent.Length - 1)].SetMarc (true);
					} else {
						m_shou_btn_tbl [(m_scroll_parent.Length - 1)].SetMarc (false);
					}
					if (!FindId(tmp_item.id,m_get_item_id_tbl)) {
						m_shou_btn_tbl [(m_scroll_parent.Length - 1)].SetAchieveTitle (m_achieve_sprite_list.GetIdToSprite (0));
						m_s_ui_btn_tbl [(m_scroll_parent.Length - 1)].Enabled = false;
					} else {
						m_shou_btn_tbl [(m_scroll_parent.Length - 1)].SetAchieveTitle (m_achieve_sprite_list.GetIdToSprite (tmp_item.id));
						m_s_ui_btn_tbl [(m_scroll_parent.Length - 1)].Enabled = true;
					}
				}
			}
			break;
		case eFlow.EndMain:			
			bool f = false;
			// Waits until no scroll button is still playing its press animation. Then it hides the
			// row texts and closes the list panels before the top view reopens.
			for (i = 0; i < m_s_btn_base_tbl.Length; i++) {
				if (m_s_btn_base_tbl [i].IsFixAnim ()) {
					f = true;
				}
			}
			if (!f) {
				for (i = 0; i < m_scroll_parent.Length; i++) {
					m_shou_btn_tbl [i].SetEnableText (false);
				}
				m_now_flow = eFlow.InitTop;
				m_bar_in_out.Close ();
				m_main_in_out.Close ();
			}
			break;
		case eFlow.InitSort:
			// Waits for the filter button's animation. Buttons 1 to 4 in row 0 of the dialog get
			// sprite 0.
			if (!m_btn_base_tbl [(int)eBtnID.Btn02Filter].IsFixAnim ()) {
				m_btn_num = -1;
				m_sort_win.PushInit ();
				m_sort_win.SetBtnParent ();
				m_sort_win.SetSprite (0, 0, 0);
				m_sort_win.SetSprite (0, 1, 0);
				m_sort_win.SetSprite (0, 2, 0);
				m_sort_win.SetSprite (0, 3, 0);
				m_sort_win.Open ();
				m_sub_win = true;
				// Dialog button i shows filter i - 1. The active filter uses its highlighted
				// sprite: for example, with filter Get (1), button 2 uses sprite 1 + 6 = 7 and
				// button 1 uses 0.
				for (i = 1; i < c_FILTER_CNT + 1; i++) {
					if ((m_select_filter + 1) == i) {
						m_sort_win.SetSprite (i, 0, (i - 1) + c_FILTER_CNT);
					} else {
						m_sort_win.SetSprite (i, 0, (i - 1));
					}
				}
				m_now_flow = eFlow.Sort;
			}
			break;
		case eFlow.Sort:
			// PushNum returns -1 until a dialog button is pressed.
			m_btn_num = m_sort_win.PushNum ();
			if (m_btn_num != -1) {
				m_audio_manager.IPlay2D (m_audio_clip_tbl.GetAudioClip (TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
				// Button 0 closes without a change. Any other button sets the filter, and the list
				// is rebuilt again in InitMain.
				if (m_btn_num == 0) {
					m_now_flow = eFlow.EndSort;
				} else {
					m_select_filter = m_btn_num - 1;
					m_work_achive_list = FilterAhieve(m_achive_list,m_select_filter);
					m_now_flow = eFlow.EndSort;
				}
			}
			break;
		case eFlow.EndSort:
			// Waits for the dialog button's animation. A changed filter updates the label sprite
			// and rebuilds the list, while closing with button 0 returns straight to Main without
			// a rebuild.
			if (!m_sort_win.BtnFixIsPlay ()) {
				if (m_btn_num != 0) {
					m_sprite_change_tbl [0].m_sprite_change_list [0].SetSprite (m_select_filter);
					m_now_flow = eFlow.InitMain;
				} else {
					m_now_flow = eFlow.Main;
				}
				m_sort_win.Close ();
				m_sub_win = false;
				m_btn_num = -1;
			}
			break;
		case eFlow.ConnectWait:
			// A negative result means the response has not arrived yet, 0 means failure, and other
			// values mean success. Both outcomes return to the top view, but only success updates
			// m_select_id.
			int result = m_connect.GetResponseResult ();
			if (result >= 0) {
				if (result != 0) {
					Debug.Log ("ahieve success");
					m_select_id = m_work_achive_list[m_select_achive].id;
					m_now_flow = eFlow.EndMain;
				} else {
					Debug.Log ("ahieve error");
					m_now_flow = eFlow.EndMain;
				}
			}
			break;
		default:
			break;
		}

		hit_no = HitCheck ();
		// HitCheck still runs each frame, but its result is ignored while the dialog is open.
		if (m_sub_win) {
			return;
		}
		if ((hit_no >= 0) && (!m_out_wait_flg)) {			
			// Hits 0 to 5 move to another flow through m_next_tbl, unless the target is this same
			// flow.
			if ((hit_no >= 0) && (hit_no < 6)) {
				if (m_next_tbl [hit_no] != m_this_flow_no) {
					m_next_flow_no = m_next_tbl [hit_no];
					out_f = true;
				}
			} else if (hit_no == TortezaFlowConst.FLOW_BACK) {
				// Back from the list returns to the top view inside this screen; from any other
				// state it leaves for the previous flow.
				if (m_now_flow == eFlow.Main) {
					m_now_flow = eFlow.EndMain;
					m_s_btn_num = -1;  // 戻る時はボタン反応しないように
				} else {
					m_next_flow_no = m_prev_flow_no;
					out_f = true;
				}
			}
			if (out_f) {
				m_out_wait_flg = true;
			}
		}
	}

	protected override void OutAnimeStartCalc()
	{
		if (m_in_out != null) {
			int i;
			bool flg;
			flg = true;
			// Waits until every main button has finished its press animation before closing panels
			// and starting the out animation.
			for (i = 0; i < m_btn_base_tbl.Length; i++) {
				if (m_btn_base_tbl [i].IsFixAnim ()) {
					flg = false;
				}
			}
			if (flg) {
				TitleClose ();
				if (m_in_out.state != eGuiState.non) {
					m_in_out.Close ();
				}
				if (m_main_in_out.state != eGuiState.non) {
					m_main_in_out.Close ();
					m_bar_in_out.Close ();
				}
				m_mode = (int)eMode.OUTANIME_WAIT;
			}
		}
	}

	protected override void OutAnimeWaitCalc()
	{
	if (m_in_out != null) {
			if ((m_in_out.state == eGuiState.non)&& (m_main_in_out.state == eGuiState.non)) {	// 他のpanelが残っている時もあるため
				m_mode = (int)eMode.FADEOUT_WAIT;
			}
		} else {
			m_mode = (int)eMode.FADEOUT_WAIT;
		}
	}

	private int HitCheck()
	{
		int hit_no = -1;
		// Returns the first non-negative hit in button order, or -1 if no main button was hit.
		for (int i = 0; i < MAIN_BUTTON_NUM; i++) {
			int tmp_hit_no = m_main_btn_scr [i].GetHitNo ();
			if (tmp_hit_no >= 0) {
				hit_no = tmp_hit_no;
				break;
			}
		}
		return hit_no;
	}

	private void BtnHit(int num)
	{
		m_audio_manager.IPlay2D (m_audio_clip_tbl.GetAudioClip (TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
		eBtnID id = (eBtnID)num;
		switch (id) {
		case eBtnID.Btn01Change:
			m_btn_num = (int)eBtnID.Btn01Change;
			break;
		case eBtnID.Btn02Filter:
			m_btn_num = (int)eBtnID.Btn01Change;
			break;
		default:
			break;
		}
	}

	private void ScrollBtnHit(int num)
	{
		m_audio_manager.IPlay2D (m_audio_clip_tbl.GetAudioClip (TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
		if (!m_scroll_obj.GetScrollFlg ()) {
			m_s_btn_num = num;
		}
	}

	/// <summary>
	/// 絞込み、 引数：絞込み前のリスト　絞込みのタイプ
	/// </summary>
	private List<Item> FilterAhieve(List<Item> list,int type){
		// Sorts the passed list in place by orderNo, so the caller's list, here m_achive_list, is
		// reordered too.
		list.Sort (delegate(Item a, Item b) {
			return a.orderNo - b.orderNo;
		});
		List<Item> kekka = new List<Item>();
		switch (type) {
		case (int)eFilter.All:
			// For All, the result is the input list itself, not a copy.
			kekka = list;
			break;
		case (int)eFilter.Get:
			for (int i = 0; i < list.Count; i++) {
				for (int j = 0; j < m_get_item_id_tbl.Length; j++) {
					if (list [i].id == m_get_item_id_tbl [j]) {
						kekka.Add (list [i]);
					}
				}
			}
			break;
		case (int)eFilter.name_a_sa:
			for (int i = 0; i < list.Count; i++) {
				char[] reading_char = list[i].reading.ToCharArray();
				// Each name filter keeps items whose reading begins with a character that
				// CharaCheck puts in its group: name_a_sa is 1, name_ta_ha is 2, name_ma_wa is 3
				// and name_a_z is 0.
				if (CharaCheck (reading_char[0]) == 1) {
					kekka.Add (list [i]);
				}
			}
			break;
		case (int)eFilter.name_ta_ha:
			for (int i = 0; i < list.Count; i++) {
				char[] reading_char = list[i].reading.ToCharArray();
				if (CharaCheck (reading_char[0]) == 2) {
					kekka.Add (list [i]);
				}
			}
			break;
		case (int)eFilter.name_ma_wa:
			for (int i = 0; i < list.Count; i++) {
				char[] reading_char = list[i].reading.ToCharArray();
				if (CharaCheck (reading_char[0]) == 3) {
					kekka.Add (list [i]);
				}
			}
			break;
		case (int)eFilter.name_a_z:
			for (int i = 0; i < list.Count; i++) {
				char[] reading_char = list[i].reading.ToCharArray();
				if (CharaCheck (reading_char[0]) == 0) {
					kekka.Add (list [i]);
				}
			}
			break;
		default:
			break;
		}
		return kekka;
	}

	/// <summary>
	/// Linear search that returns true if id occurs anywhere in id_tbl; an empty table gives false.
	/// </summary>
	private bool FindId(int id,int[] id_tbl){
		for (int i = 0; i < id_tbl.Length; i++) {
			if (id_tbl [i] == id) {
				return true;
			}
		}
		return false;
	}

	private List<Item> AchiveSort(List<Item> list){
		List<Item> ret = new List<Item> ();
		List<Achievement> sort_list = TortezaMenuData.GetAchievementList ();
		sort_list.Sort (delegate(Achievement a, Achievement b) {
			return a.orderNo - b.orderNo;
		});
		for (int i = 0; i < sort_list.Count; i++) {
			for (int j = 0; j < list.Count; j++) {
				if (sort_list [i].id == list [j].id) {
					ret.Add (list [j]);
					break;
				}
			}
		}
		return ret;
	}


	/// <summary>
	/// Sorts a character into a group by comparing its code against fixed ranges, checked in order.
	/// Group 0 covers ASCII letters, ASCII digits and the other ranges listed with them; groups 1
	/// to 3 are the next three range sets. Any other character returns -1, so it matches no name
	/// filter.
	/// </summary>
	private int CharaCheck(char c)
	{
		int ret = -1;
		if (('a' <= c && c <= 'z') || ('A' <= c && c <= 'Z') ||
			(65345f <= c && c <= 65370) || (65313f <= c && c <= 65338) ||
			('0' <= c && c <= '9') || (65296f <= c && c <= 65305)) {
			ret = 0;
			return ret;
		}
		if ((12353f <= c && c <= 12382) || (12449f <= c && c <= 12478) || (65383f <= c && c <= 65407)) {
			ret = 1;
			return ret;
		}
		if ((12383f <= c && c <= 12413) || (12479f <= c && c <= 12509) || (65408f <= c && c <= 65422)) {
			ret = 2;
			return ret;
		}
		if ((12414f <= c && c <= 12435) || (12510f <= c && c <= 12531) || (65423f <= c && c <= 65437)) {
			ret = 3;
			return ret;
		}
		return ret;
	}

}
