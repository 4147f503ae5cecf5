/*
 * Runs a screen where the player picks a second card to spend on a limit break of the card whose
 * id TortezaMenuData.GetDetailCardId returns. Init builds the card button grid, sorts the card id
 * list and hands both to the scroll view. Calc then runs each frame: it polls the server request,
 * drives a dialog with three states (sort, select, confirm) and turns main-button hits into flow
 * changes. Card taps and long presses are only recorded by their input delegates and handled later
 * in Calc, after m_scroll.Calc. The in and out animation steps advance m_mode, and m_out_wait_flg
 * with m_next_flow_no choose where the screen goes next.
 */
using System.Collections.Generic;
using UnityEngine;
using talvanex;

public class LanrarelFlowLimitBreakCardSelectBox : TortezaFlowBase
{
	/// <summary>
	/// The sort dialog treats push numbers 0 to 11 as sort choices and 12 as close, and the sort
	/// button sprite is indexed by the chosen value.
	/// </summary>
	private enum eSort
	{
		Favorite = 0,
		Get = 1,
		Limit = 2,
		Hp = 3,
		Sp = 4,
		Ap = 5,
		Level = 6,
		No = 7,
		Attribute = 8,
		Member = 9,
		Oshi = 10,
		Rare = 11,
		Set = 12,
		SortTypeCnt = 12
	}

	/// <summary>
	/// These values match the m_dialog_tbl indices and m_dialog_state values used in Calc: 0 is the
	/// sort dialog, 1 the select dialog, 2 the confirm dialog.
	/// </summary>
	private enum eSubWin
	{
		Sort = 0,
		SelectCard = 1,
		CheckCard = 2
	}

	private const int c_BUTTON_SORT = 0;

	/// <summary>
	/// In the select and confirm dialogs, push number 0 goes ahead and push number 1 only closes
	/// the dialog.
	/// </summary>
	private const int c_CHECK_SELECT = 0;

	private const int c_CHECK_RETURN = 1;

	public CguiBase m_in_out;

	public CguiBase m_board;

	public LanrarelDialog[] m_dialog_tbl;

	public CguiBtnBase[] m_btn_base_tbl;

	public TortezaSpriteChangeList[] m_sprite_change_tbl;

	public prironor.ui.BelvevexUIButtonAdvanced[] m_ui_btn_tbl;

	public TortezaTextBase[] m_text_object;

	private GameObject[] m_object_list;

	public LanrarelScrollView m_scroll;

	private CguiBtnBase[] m_chara_btn_base_tbl;

	private prironor.ui.BelvevexUIButtonAdvanced[] m_chara_btn_tbl;

	private GameObject[] m_switch_object;

	private TortezaCardList m_card_list;

	public GameObject m_chara_btn_base;

	public GameObject[] m_chara_btn_parent;

	protected LanrarelCard[] m_chara_card_tbl;

	/// <summary>
	/// Flow numbers read from m_data_str_tbl; entries 0 to 5 serve the main buttons, 6 the
	/// long-press detail screen and 7 the screen shown after a successful request.
	/// </summary>
	protected int[] m_next_tbl;

	protected int m_select_id = 0;

	protected int m_sort;

	protected int m_dialog_state;

	private bool m_dialog = false;

	protected int m_card_cnt;

	protected int m_card_cnt_max;

	/// <summary>
	/// Card table ids in display order; a tapped slot plus the scroll progress indexes into it.
	/// </summary>
	protected int[] m_list_buf;

	protected TortezaCard m_card_data;

	protected TortezaCard m_select_card_data;

	protected List<int> m_limit_sozai;

	/// <summary>
	/// Set once the limit request is sent, and cleared only when GetResponseResult reports success.
	/// </summary>
	protected bool m_connect_limit;

	protected int m_select_card_tbl_id;

	public TortezaDialogManager m_dialog_win;

	protected bool m_connect_retry;

	protected bool m_dialog_open;

	protected bool m_dialog_close;

	private bool m_next_sub_win;

	/// <summary>
	/// Texture number of the card shown in the open dialog, used to refresh its sprite when the
	/// card list finishes loading textures.
	/// </summary>
	private int m_load_id;

	/// <summary>
	/// Slot index from the last tap, or -1 for none. It is consumed in Calc so the tap is judged
	/// after the scroll has updated.
	/// </summary>
	private int m_push_id = -1;

	private int m_long_press_id = -1;

	public override void Init()
	{
		base.Init();
		m_card_list = TortezaCardListAsset.GetCardList();
		m_list_buf = TortezaMenuData.GetCardTbl();
		m_select_card_tbl_id = TortezaMenuData.GetDetailCardId();
		m_select_card_data = TortezaMenuData.GetCard(m_select_card_tbl_id);
		m_sort = TortezaMenuData.GetSort();
		m_list_buf = ListSort(m_sort);
		// Entry 2 holds how many flow numbers follow, starting at entry 3. Calc reads up to index
		// 7 of m_next_tbl, so at least eight are needed.
		int num = int.Parse(m_data_str_tbl[2]);
		m_connect_limit = false;
		m_connect_retry = false;
		if (num > 0)
		{
			m_next_tbl = new int[num];
			for (int i = 0; i < num; i++)
			{
				int num2 = 3 + i;
				m_next_tbl[i] = int.Parse(m_data_str_tbl[num2]);
			}
		}
		m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(m_sort);
		if (m_ui_btn_tbl != null)
		{
			for (int i = 0; i < m_ui_btn_tbl.Length; i++)
			{
				m_ui_btn_tbl[i].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, ButtonHit, i);
			}
		}
		// One copy of m_chara_btn_base is made under each parent. The CalcPlane calls below index
		// up to 23, so at least 24 parents are required.
		m_object_list = new GameObject[m_chara_btn_parent.Length];
		for (int i = 0; i < m_chara_btn_parent.Length; i++)
		{
			GameObject gameObject = Object.Instantiate<GameObject>(m_chara_btn_base);
			gameObject.transform.parent = m_chara_btn_parent[i].transform;
			gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			m_object_list[i] = gameObject;
		}
		m_chara_btn_base_tbl = new CguiBtnBase[m_object_list.Length];
		m_chara_btn_tbl = new prironor.ui.BelvevexUIButtonAdvanced[m_object_list.Length];
		m_chara_card_tbl = new LanrarelCard[m_object_list.Length];
		for (int i = 0; i < m_object_list.Length; i++)
		{
			m_chara_btn_base_tbl[i] = m_object_list[i].GetComponent<CguiBtnBase>();
			m_chara_btn_tbl[i] = m_object_list[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
			m_chara_card_tbl[i] = m_object_list[i].GetComponent<LanrarelCard>();
		}
		if (m_chara_btn_tbl != null)
		{
			for (int i = 0; i < m_chara_btn_tbl.Length; i++)
			{
				m_chara_btn_tbl[i].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, CharaButtonHitNo, i);
				m_chara_btn_tbl[i].AddInputDelegate<int>(prironor.ui.eEventType.LONGPRESS, CharaButtonHit2, i);
			}
		}
		m_chara_btn_tbl[4].CalcPlane();
		m_chara_btn_tbl[5].CalcPlane();
		m_chara_btn_tbl[6].CalcPlane();
		m_chara_btn_tbl[7].CalcPlane();
		m_chara_btn_tbl[20].CalcPlane();
		m_chara_btn_tbl[21].CalcPlane();
		m_chara_btn_tbl[22].CalcPlane();
		m_chara_btn_tbl[23].CalcPlane();
		m_card_cnt = TortezaMenuData.GetCardCnt();
		m_card_cnt_max = TortezaMenuData.GetCardMax();
		// The scroll length is the larger of owned count and capacity. For example, 120 owned with
		// a capacity of 100 gives 120, and the count text turns red.
		if (m_card_cnt > m_card_cnt_max)
		{
			m_scroll.Length = m_card_cnt;
		}
		else
		{
			m_scroll.Length = m_card_cnt_max;
		}
		m_scroll.SetElement(m_chara_btn_tbl);
		m_scroll.setSelectBaseCard(m_select_card_tbl_id);
		m_scroll.setSelectCard(m_select_card_tbl_id);
		m_scroll.setListBuf(m_list_buf);
		m_scroll.SetCardList(m_chara_card_tbl);
		m_scroll.setCardList(m_card_list, LanrarelScrollView.eType.Chara, true);
		m_scroll.setBtnEnable();
		// The first two text objects get the caption and the "owned/max" count; m_text_object must
		// hold at least two entries.
		string[] array = new string[2]
		{
			LanrarelTextTable.GetText(eTextTblYt.shoji),
			m_card_cnt + LanrarelTextTable.GetText(eTextTblYt.slash) + m_card_cnt_max
		};
		for (int i = 0; i < m_text_object.Length; i++)
		{
			m_text_object[i].SetCanvasParentFalse(true);
			m_text_object[i].CreateText();
			m_text_object[i].m_ofs_pos += new Vector3(0f, 0f, -10f);
		}
		for (int i = 0; i < 2; i++)
		{
			m_text_object[i].SetText(array[i]);
		}
		if (m_card_cnt > m_card_cnt_max)
		{
			m_text_object[1].SetColor(Color.red);
		}
		else
		{
			m_text_object[1].SetColor(Color.white);
		}
		m_dialog = false;
		m_dialog_open = false;
		m_dialog_close = false;
		m_sort = TortezaMenuData.GetSort();
		m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(m_sort);
		// Restores the scroll position that CharaBtnLongPress saved in select param 5 before
		// leaving for the detail screen.
		m_scroll.SetProgress(TortezaMenuData.GetSelectParam(5));
		m_scroll.ObjectListUpdate();
	}

	protected override void InAnimeStartCalc()
	{
		if (m_btn_base_tbl != null)
		{
			for (int i = 0; i < m_btn_base_tbl.Length; i++)
			{
				m_btn_base_tbl[i].Open();
			}
		}
		if (m_chara_btn_base_tbl != null)
		{
			for (int i = 0; i < m_chara_btn_base_tbl.Length; i++)
			{
				m_chara_btn_base_tbl[i].Open();
			}
		}
		m_in_out.Open();
		m_scroll.SetActive(true);
		m_mode = 2;
	}

	protected override void InAnimeWaitCalc()
	{
		if (m_in_out.state == eGuiState.idle)
		{
			m_mode = 3;
		}
	}

	/// <summary>
	/// The out animation starts only when no button, card button or dialog button is still playing
	/// its fixed animation; otherwise the check repeats next call.
	/// </summary>
	protected override void OutAnimeStartCalc()
	{
		bool flag = true;
		for (int i = 0; i < m_btn_base_tbl.Length; i++)
		{
			if (m_btn_base_tbl[i].IsFixAnim())
			{
				flag = false;
			}
		}
		for (int i = 0; i < m_chara_btn_base_tbl.Length; i++)
		{
			if (m_chara_btn_base_tbl[i].IsFixAnim())
			{
				flag = false;
			}
		}
		for (int i = 0; i < m_dialog_tbl.Length; i++)
		{
			if (m_dialog_tbl[i].BtnFixIsPlay())
			{
				flag = false;
			}
		}
		if (flag)
		{
			TitleClose();
			if (m_dialog)
			{
				m_dialog_tbl[m_dialog_state].Close();
			}
			m_in_out.Close();
			m_mode = 6;
		}
	}

	protected override void OutAnimeWaitCalc()
	{
		if (m_in_out.state == eGuiState.non)
		{
			m_mode = 7;
		}
	}

	public void ButtonHit(int no)
	{
		print("no:" + no);
		int num = no;
		// Only button 0 reacts, and only while no dialog is up. The sort dialog is actually opened
		// later by Calc, once button animations finish.
		if (num == 0 && !m_dialog)
		{
			m_dialog_state = 0;
			m_dialog = true;
			m_dialog_open = true;
			m_scroll.MoveStop();
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
		}
	}

	private void CharaButtonHitNo(int no)
	{
		m_push_id = no;
	}

	/// <summary>
	/// Converts the visible slot to a list position by adding the scroll progress. For example,
	/// slot 3 at progress 16 selects m_list_buf[19]. Slots past the end of the list are ignored,
	/// which happens when the scroll length exceeds the card count.
	/// </summary>
	public void CharaButtonHitManage(int no)
	{
		if (!m_scroll.MoveCheck())
		{
			no += m_scroll.getProgress();
			m_select_id = no;
			if (m_list_buf.Length <= m_select_id)
			{
				return;
			}
			m_card_data = TortezaMenuData.GetCard(m_list_buf[m_select_id]);
			// A card opens the select dialog only if it is not flagged Select or Favorite,
			// GetLimitBreakOk accepts it for the base card, it is not the base card itself, and no
			// dialog is already open.
			if (!m_card_data.Select && !m_card_data.Favorite && TortezaMenuData.GetLimitBreakOk(m_select_card_tbl_id, m_list_buf[m_select_id]) && m_list_buf[m_select_id] != TortezaMenuData.GetDetailCardId() && !m_dialog)
			{
				m_dialog = true;
				BaseButtonEnable(!m_dialog);
				m_dialog_state = 1;
				m_dialog_open = true;
				m_scroll.MoveStop();
				m_dialog_tbl[1].SetCanvas(m_sub_canvas);
				int cardTexNo = TortezaMenuData.GetCardTexNo(m_list_buf[m_select_id]);
				m_load_id = cardTexNo;
				m_dialog_tbl[1].SetSprite(m_card_list.GetCardSprite(cardTexNo));
				string[] texList = new string[2]
				{
					LanrarelTextTable.GetText(eTextTblYt.limit_use) + "<color=#ff0000ff>" + LanrarelTextTable.GetText(eTextTblYt.use_loss) + "</color>",
					LanrarelTextTable.GetText(eTextTblYt.check_ok)
				};
				m_dialog_tbl[1].SetTextTable(texList);
				m_dialog_tbl[1].TextEnable(false);
				// The meaning of these sprite index triples lives in LanrarelDialog; the same pattern
				// is repeated for the check dialog.
				m_dialog_tbl[1].SetSprite(0, 0, 1);
				m_dialog_tbl[1].SetSprite(0, 1, 0);
				m_dialog_tbl[1].SetSprite(0, 2, 0);
				m_dialog_tbl[1].SetSprite(0, 3, 0);
				m_dialog_tbl[1].SetSprite(1, 0, 2);
				m_dialog_tbl[1].SetSprite(1, 1, 1);
				m_dialog_tbl[1].SetSprite(1, 2, 1);
				m_dialog_tbl[1].SetSprite(1, 3, 1);
				m_dialog_tbl[1].SetSprite(2, 0, 0);
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			}
		}
	}

	public void CharaButtonHit2(int no)
	{
		m_long_press_id = no;
	}

	/// <summary>
	/// Long press leaves for the detail flow at m_next_tbl[6] with the pressed card as the
	/// destination table. It also stores the scroll change count so Init can restore the position
	/// on return.
	/// </summary>
	public void CharaBtnLongPress(int no)
	{
		if (!m_scroll.MoveCheck() && !m_out_wait_flg)
		{
			no += m_scroll.getProgress();
			m_select_id = no;
			if (m_list_buf.Length <= m_select_id)
			{
				return;
			}
			m_scroll.SetActive(false);
			m_next_flow_no = m_next_tbl[6];
			m_out_wait_flg = true;
			TortezaMenuData.SetDetailPrevMode(2);
			int[] array = new int[1] { m_list_buf[m_select_id] };
			TortezaMenuData.SetDestCardTbl(array);
			TortezaMenuData.SetSelectParam(5, m_scroll.GetChangeCnt());
		}
	}

	protected override void Calc()
	{
		int num = HitCheck();
		int num2;
		int num3;
		// When new textures are ready, the scroll cards and any open select or confirm dialog are
		// redrawn with the sprite for m_load_id.
		if (m_card_list.CheckUpdate())
		{
			m_scroll.CardTexUpdate();
			if (m_dialog)
			{
				switch (m_dialog_state)
				{
				case 1:
					m_dialog_tbl[1].SetSprite(m_card_list.GetCardSprite(m_load_id));
					break;
				case 2:
					m_dialog_tbl[2].SetSprite(m_card_list.GetCardSprite(m_load_id));
					break;
				}
			}
		}
		if (m_connect_limit)
		{
			// A negative result means the response has not arrived, and the whole frame is
			// skipped. Nonzero leaves for m_next_tbl[7]. Zero logs a failure and leaves
			// m_connect_limit set.
			num2 = m_connect.GetResponseResult();
			if (num2 < 0)
			{
				return;
			}
			if (num2 != 0)
			{
				m_connect_limit = false;
				m_next_flow_no = m_next_tbl[7];
				m_out_wait_flg = true;
				m_dialog_close = true;
				Debug.Log("limit　Success");
			}
			else
			{
				Debug.Log("limit　failed");
			}
		}
		if (m_dialog)
		{
			// Closing waits until the dialog's button animation stops. If the select dialog asked
			// for confirmation, the confirm dialog (state 2) is then set up in the same frame and
			// opened by the m_dialog_open branch.
			if (m_dialog_close)
			{
				if (!m_dialog_tbl[m_dialog_state].BtnFixIsPlay())
				{
					m_dialog_tbl[m_dialog_state].Close();
					BaseButtonEnable(true);
					m_dialog_close = false;
					m_dialog = false;
					if (m_next_sub_win)
					{
						m_dialog_tbl[1].Close();
						m_dialog = true;
						BaseButtonEnable(!m_dialog);
						m_dialog_state = 2;
						m_dialog_open = true;
						m_scroll.MoveStop();
						m_dialog_tbl[m_dialog_state].SetCanvas(m_sub_canvas);
						int cardTexNo = TortezaMenuData.GetCardTexNo(m_list_buf[m_select_id]);
						m_dialog_tbl[m_dialog_state].SetSprite(m_card_list.GetCardSprite(cardTexNo));
						m_load_id = TortezaMenuData.GetCardTexNo(m_list_buf[m_select_id]);
						string[] texList = new string[4]
						{
							LanrarelTextTable.GetText(eTextTblYt.limit_growth_use),
							LanrarelTextTable.GetText(eTextTblYt.no) + m_card_data.OrderNo.ToString("D4"),
							m_card_data.Name,
							string.Empty
						};
						// The detail text lists limit level, level, skill level (only when the
						// card has a skill) and the HP, power and appeal stats. The order number
						// is zero-padded by D4, so 37 shows as 0037.
						texList[3] = texList[3] + LanrarelTextTable.GetText(eTextTblYt.limit) + m_card_data.OverLv + LanrarelTextTable.GetText(eTextTblYt.slash) + "<size=19>" + m_card_data.OverMaxLv + "</size>\n";
						texList[3] = texList[3] + LanrarelTextTable.GetText(eTextTblYt.lv_space) + m_card_data.Lv + LanrarelTextTable.GetText(eTextTblYt.slash) + "<size=19>" + m_card_data.MaxLv + "</size>\n";
						if (m_card_data.SkillMaxLv != 0)
						{
							texList[3] = texList[3] + LanrarelTextTable.GetText(eTextTblYt.skill_lv) + m_card_data.SkillLv + LanrarelTextTable.GetText(eTextTblYt.slash) + "<size=19>" + m_card_data.SkillMaxLv + "</size>\n";
						}
						texList[3] = texList[3] + LanrarelTextTable.GetText(eTextTblYt.hp) + m_card_data.Hp + "\n" + LanrarelTextTable.GetText(eTextTblYt.power) + m_card_data.Power + "\n" + LanrarelTextTable.GetText(eTextTblYt.appeal) + m_card_data.Appeal;
						m_dialog_tbl[m_dialog_state].SetTextTable(texList);
						m_dialog_tbl[m_dialog_state].TextEnable(false);
						m_dialog_tbl[m_dialog_state].SetSprite(0, 0, 1);
						m_dialog_tbl[m_dialog_state].SetSprite(0, 1, 0);
						m_dialog_tbl[m_dialog_state].SetSprite(0, 2, 0);
						m_dialog_tbl[m_dialog_state].SetSprite(0, 3, 0);
						m_dialog_tbl[m_dialog_state].SetSprite(1, 0, 2);
						m_dialog_tbl[m_dialog_state].SetSprite(1, 1, 1);
						m_dialog_tbl[m_dialog_state].SetSprite(1, 2, 1);
						m_dialog_tbl[m_dialog_state].SetSprite(1, 3, 1);
						m_next_sub_win = false;
					}
				}
			}
			else if (m_dialog_open)
			{
				// A dialog opens only after every base and card button has finished its fixed
				// animation, and then all buttons behind it are disabled.
				bool flag = true;
				for (int i = 0; i < m_btn_base_tbl.Length; i++)
				{
					if (m_btn_base_tbl[i].IsFixAnim())
					{
						flag = false;
					}
				}
				for (int i = 0; i < m_chara_btn_base_tbl.Length; i++)
				{
					if (m_chara_btn_base_tbl[i].IsFixAnim())
					{
						flag = false;
					}
				}
				if (flag)
				{
					m_dialog_tbl[m_dialog_state].Open();
					BaseButtonEnable(false);
					m_dialog_open = false;
				}
			}
			else
			{
				// Input goes to the manager for the current dialog, and PushInit clears the press.
				// The early return stops the scroll and main buttons from being processed while a
				// dialog is waiting for input.
				num3 = m_dialog_tbl[m_dialog_state].PushNum();
				switch (m_dialog_state)
				{
				case 0:
					DialogSortManager(num3);
					break;
				case 1:
					DialogSelectManager(num3);
					break;
				case 2:
					DialogCheckManager(num3);
					break;
				}
				m_dialog_tbl[m_dialog_state].PushInit();
				return;
			}
		}
		m_scroll.Calc();
		if (m_push_id != -1)
		{
			CharaButtonHitManage(m_push_id);
			m_push_id = -1;
		}
		else if (m_long_press_id != -1)
		{
			CharaBtnLongPress(m_long_press_id);
			m_long_press_id = -1;
		}
		if (!m_dialog)
		{
			if (num >= 0)
			{
				bool flag2 = false;
				// Hits 0 to 5 go through m_next_tbl and are ignored when they point at this flow.
				// 9999 returns to the previous flow. Any other value is used directly as a flow
				// number.
				if (num >= 0 && num < 6)
				{
					if (m_next_tbl[num] != m_this_flow_no)
					{
						m_next_flow_no = m_next_tbl[num];
						flag2 = true;
					}
				}
				else if (num == 9999)
				{
					m_next_flow_no = m_prev_flow_no;
					flag2 = true;
				}
				else
				{
					m_next_flow_no = num;
					flag2 = true;
				}
				if (flag2)
				{
					m_out_wait_flg = true;
				}
			}
		}
	}

	/// <summary>
	/// Scans the first seven main button scripts and returns the hit number of the first one hit,
	/// or -1 if none was hit.
	/// </summary>
	private int HitCheck()
	{
		int result = -1;
		for (int i = 0; i < 7; i++)
		{
			int hitNo = m_main_btn_scr[i].GetHitNo();
			if (hitNo >= 0)
			{
				result = hitNo;
				break;
			}
		}
		return result;
	}

	private void DialogSelectManager(int no)
	{
		switch (no)
		{
		case 0:
			m_card_data = TortezaMenuData.GetCard(m_list_buf[m_select_id]);
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			// A card that is still at level 1, limit 0 and skill level 1 (or has no skill) is sent
			// at once. Any other card first goes through the confirm dialog, reached by closing
			// this one with m_next_sub_win set.
			if (m_card_data.Lv == 1 && m_card_data.OverLv == 0 && (m_card_data.SkillLv == 1 || m_card_data.SkillMaxLv == 0))
			{
				int[] destCardTbl = new int[1] { m_list_buf[m_select_id] };
				TortezaMenuData.SetDestCardTbl(destCardTbl);
				TortezaMenuData.SetSelectParam(0, TortezaMenuData.GetCardTexNo(m_list_buf[m_select_id]));
				// The request data is the material card as the destination table, its texture
				// number in select param 0, and the base card's ID as the long param.
				TortezaMenuData.SetLongParam(m_select_card_data.ID);
				m_connect_limit = true;
				m_connect.CompGetOverResponse();
			}
			else
			{
				m_next_sub_win = true;
				m_dialog_close = true;
			}
			break;
		case 1:
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			m_dialog_close = true;
			break;
		}
	}

	private void DialogCheckManager(int no)
	{
		switch (no)
		{
		case 0:
			// Sends the same request as the direct path in DialogSelectManager, reloading the base
			// card into m_card_data to take its ID.
			m_next_flow_no = m_next_tbl[7];
			int[] destCardTbl = new int[1] { m_list_buf[m_select_id] };
			TortezaMenuData.SetDestCardTbl(destCardTbl);
			m_card_data = TortezaMenuData.GetCard(m_select_card_tbl_id);
			TortezaMenuData.SetLongParam(m_card_data.ID);
			TortezaMenuData.SetSelectParam(0, TortezaMenuData.GetCardTexNo(m_list_buf[m_select_id]));
			m_connect_limit = true;
			m_connect.CompGetOverResponse();
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			break;
		case 1:
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			m_dialog_close = true;
			break;
		}
	}

	private void DialogSortManager(int num)
	{
		// Redraws the sort list each frame the dialog is handled. Row i uses sprite i, and the
		// current sort uses i + 12; with m_sort 3, row 3 shows sprite 15.
		for (int i = 0; i < 12; i++)
		{
			if (i != m_sort)
			{
				m_dialog_tbl[0].SetSprite(i, 0, i);
			}
			else
			{
				m_dialog_tbl[0].SetSprite(i, 0, i + 12);
			}
		}
		switch (num)
		{
		case 0:
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
		case 10:
		case 11:
			// Picking a new sort saves it, updates the button sprite and re-sorts the list before
			// refreshing the scroll. Picking the current sort only closes the dialog.
			if (m_sort != num)
			{
				m_sort = num;
				TortezaMenuData.SetSort(m_sort);
				m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(m_sort);
				m_list_buf = ListSort(num);
				m_scroll.setListBuf(m_list_buf);
				m_scroll.ObjectListUpdate();
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			}
			m_dialog_close = true;
			break;
		case 12:
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			m_dialog_close = true;
			break;
		}
	}

	/// <summary>
	/// Sets Enabled on every card and UI button. When enabling, it then calls
	/// m_scroll.setBtnEnable, after the blanket setting.
	/// </summary>
	private void BaseButtonEnable(bool state)
	{
		for (int i = 0; i < m_chara_btn_tbl.Length; i++)
		{
			m_chara_btn_tbl[i].Enabled = state;
		}
		for (int i = 0; i < m_ui_btn_tbl.Length; i++)
		{
			m_ui_btn_tbl[i].Enabled = state;
		}
		if (state)
		{
			m_scroll.setBtnEnable();
		}
	}

	/// <summary>
	/// Works from the current order of m_list_buf, so it must run after that field holds the ids to
	/// sort.
	/// </summary>
	private int[] ListSort(int sortType)
	{
		List<TortezaCard> list = new List<TortezaCard>();
		for (int i = 0; i < m_list_buf.Length; i++)
		{
			list.Add(TortezaMenuData.GetCard(m_list_buf[i]));
		}
		int[] array = new int[m_list_buf.Length];
		// Sorts TortezaCard references, then maps each sorted card back to its table id by reference
		// equality against GetCard. Example: ids {7,3,9} sorted to cards (c9,c3,c7) give {9,3,7}.
		// Two ids returning the same card reference would both map to the later id. The inner scan
		// overwrites m_card_data, so anything holding it must reload it after a sort.
		list.Sort((TortezaCard a, TortezaCard b) => LanrarelCommonFunction.CardSortValu(a, b, sortType));
		for (int i = 0; i < m_list_buf.Length; i++)
		{
			for (int j = 0; j < m_list_buf.Length; j++)
			{
				m_card_data = TortezaMenuData.GetCard(m_list_buf[j]);
				if (list[i] == m_card_data)
				{
					array[i] = m_list_buf[j];
				}
			}
		}
		return array;
	}
}
