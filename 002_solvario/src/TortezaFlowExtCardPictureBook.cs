/*
 * Shows the card album as a scrolling grid of character buttons covering every playable card, lets
 * the player reorder it through a sort dialog, and opens a detail flow for owned cards. Init
 * builds a table of card ids in id order and an index table that ListSort reorders, then hands
 * both, with the owned flags, to the scroll view. Button callbacks only record presses. Each frame
 * Calc steps the sort dialog through opening, input and closing, then scrolls, handles a pending
 * card press and checks the main menu for a flow change. The chosen sort order and the scroll
 * position are both kept in TortezaMenuData.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// カードアルバム
/// </summary>
public class TortezaFlowExtCardPictureBook : TortezaFlowBase
{
	// select state
	private enum eSort : int
	{
		// No sort
		No = 0,
		
		Rare,
		Attribute,
		Member,
		Oshi,	// Color(Official Color)
		Red,
		Blue,
		Pink,
		Purple,
		Green,
		Yellow,
		Set,	// card set
		
		/// <summary>
		/// SortTypeCnt equals Set, so it is 11: values 0 to 10 are sort orders given to ListSort,
		/// and Set is only the dialog's close choice.
		/// </summary>
		SortTypeCnt = Set,
	}

	/// <summary>
	/// Index passed to ButtonHit by the first entry of m_ui_btn_tbl; c_DIALOG_SORT is likewise an
	/// index into m_dialog_tbl and the value held in m_dialog_state.
	/// </summary>
	private const int c_BUTTON_SORT 		= 0; 	// sort
	private const int c_DIALOG_SORT 		= 0; 	// sort
	/// <summary>
	/// Select slot 0 in TortezaMenuData holds the scroll change count saved before leaving for a
	/// card detail, and InAnimeStartCalc reads it back to restore the scroll.
	/// </summary>
	private const int c_CHECK_SELECT		= 0;	// chara selected
	private const int c_CHECK_RETURN		= 1;	// it's return?

	// in out
	public CguiBase m_in_out;

	public CguiBase m_sort_btn;

	// dialog
	public LanrarelDialog[] m_dialog_tbl;

	public CguiBtnBase[] m_btn_base_tbl;

	// sprite change
	public TortezaSpriteChangeList[] m_sprite_change_tbl;

	// button
	public prironor.ui.BelvevexUIButtonAdvanced[] m_ui_btn_tbl;

	// title
	public TortezaTextBase[] m_text_object;

	private GameObject[] m_object_list = null;

	public LanrarelScrollView m_scroll;

	/// <summary>
	/// Both tables run parallel to m_object_list, one entry per instantiated slot button.
	/// </summary>
	private CguiBtnBase[] m_chara_btn_base_tbl = null;
	private prironor.ui.BelvevexUIButtonAdvanced[] m_chara_btn_tbl = null;
	
	/// <summary>
	/// True from the sort press until closing finishes; m_dialog_open and m_dialog_close mark the
	/// opening and closing phases within that span.
	/// </summary>
	private bool m_dialog;
	private GameObject[] m_switch_object;

	// card list
	private TortezaCardList m_card_list = null;

	// field
	public GameObject m_chara_btn_base;
	public GameObject[] m_chara_btn_parent;

	protected LanrarelSimpleCard[] m_chara_card_tbl;
	/// <summary>
	/// Flow numbers read from the data strings: entries 0 to 5 answer main menu hits and entry 6 is
	/// the card detail flow.
	/// </summary>
	protected int[] m_next_tbl = null;
	protected int m_select_id;

	protected int m_sort;
	protected int m_dialog_state;

	/// <summary>
	/// Owned flags indexed by card id minus one, so card id 1 is entry 0.
	/// </summary>
	protected bool[] m_get_card_tbl;

	/// <summary>
	/// -1 means no slot press is waiting for Calc.
	/// </summary>
	protected int m_push_id = -1;

	protected bool m_dialog_open = false;
	protected bool m_dialog_close = false;

	// flow
	private int[] m_card_id_tbl;
	/// <summary>
	/// Display order: each entry is an index into m_card_id_tbl, which itself stays in ascending id
	/// order.
	/// </summary>
	private int[] m_card_index_tbl;


	public override void Init()
	{
		base.Init();

		// card list get
		m_card_list = TortezaCardListAsset.GetCardList();

		m_dialog_open = false;
		m_dialog_close = false;

		m_sort = TortezaMenuData.CardPicSortType;

		// flow get
		int data_num = int.Parse(m_data_str_tbl[2]);

		// m_data_str_tbl[2] holds the entry count and the entries follow from index 3; a count of
		// 7 reads indices 3 to 9 into m_next_tbl[0..6]. With a count of 0 the table stays null.
		if (data_num > 0)
		{
			m_next_tbl = new int[data_num];

			for (int i = 0; i < data_num ; i++)
			{
				int n = 3 + i;
				m_next_tbl[i] = int.Parse(m_data_str_tbl[n]);
			}
		}

		// Sort Sprite
		m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(m_sort);


		if (m_ui_btn_tbl != null)
		{
			for (int i = 0; i < m_ui_btn_tbl.Length ; i++)
			{
				// Each button passes its own index, and ButtonHit acts only on index 0.
				m_ui_btn_tbl[i].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, ButtonHit, i);
			}
		}


		m_object_list = new GameObject[m_chara_btn_parent.Length];
		for (int i = 0; i < m_chara_btn_parent.Length ; i++)
		{
			// One button instance per parent slot, placed at the parent's origin; these are the
			// slots the scroll view fills with cards.
			GameObject ins_object = (GameObject)Instantiate(m_chara_btn_base);
			ins_object.transform.parent = m_chara_btn_parent[i].transform;
			ins_object.transform.localPosition = new Vector3(0,0,0);

			m_object_list[i] = ins_object;
		}

		m_chara_btn_base_tbl = new CguiBtnBase[m_object_list.Length];
		m_chara_btn_tbl = new prironor.ui.BelvevexUIButtonAdvanced[m_object_list.Length];
		m_chara_card_tbl = new LanrarelSimpleCard[m_object_list.Length];

		for (int i = 0; i < m_object_list.Length ; i++)
		{
			m_chara_btn_base_tbl[i] = m_object_list[i].GetComponent<CguiBtnBase>();
			m_chara_btn_tbl[i] = m_object_list[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
			m_chara_card_tbl[i] = m_object_list[i].GetComponent<LanrarelSimpleCard>();
		}
		
		if (m_chara_btn_tbl != null)
		{
			for (int i = 0; i < m_chara_btn_tbl.Length ; i++)
			{
				// Click and long press both only record the slot; Calc acts on it after the scroll
				// has been updated.
				m_chara_btn_tbl[i].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, CharaButtonHitNo, i);
				m_chara_btn_tbl[i].AddInputDelegate<int>(prironor.ui.eEventType.LONGPRESS, CharaButtonHitNo, i);
			}
		}
		
		// get card album
		m_get_card_tbl = TortezaMenuData.GetCardAlbum();

		// get card flag create
		qualanex.entity.Card ins_card;

		// get ver
		List<qualanex.entity.Card> card_gachalist = new List<qualanex.entity.Card>();
		// Album entry i is looked up as card id i+1, and only non-null cards that allow play are
		// listed.
		for (int i = 0; i < m_get_card_tbl.Length ; i++)
		{
			ins_card = TortezaMenuData.GetCardListData2(i+1);
			if((ins_card != null) && (ins_card.allowPlay))
			{
				card_gachalist.Add(ins_card);
			}
		}
		// Ascending id order; m_card_id_tbl keeps this order, and sorting later changes only
		// m_card_index_tbl.
		card_gachalist.Sort(delegate(qualanex.entity.Card a, qualanex.entity.Card b) { return a.id - b.id; });
		
		// create card id index
		m_card_id_tbl = new int[card_gachalist.Count];
		m_card_index_tbl = new int[card_gachalist.Count];

		for (int i = 0; i < m_card_id_tbl.Length ; i++)
		{
			m_card_id_tbl[i] = card_gachalist[i].id;
			m_card_index_tbl[i] = i;
		}

		// sort
		m_card_index_tbl = ListSort(m_sort);

		m_scroll.Length = card_gachalist.Count;
		m_scroll.SetElement(m_chara_btn_tbl);
		m_scroll.setGetTbl(m_get_card_tbl);
		m_scroll.setListBuf(m_card_id_tbl, m_card_index_tbl);
		m_scroll.SetSimpleCardList(m_chara_card_tbl);
		m_scroll.setCardList(m_card_list, LanrarelScrollView.eType.Chara, true);
		m_scroll.setBtnEnable();

		m_dialog = false;
		m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(m_sort);
	}

	protected override void InAnimeStartCalc()
	{
		// Restores the scroll from select slot 0, which CharaButtonHitManage writes before leaving
		// for a card detail.
		m_scroll.SetProgress(TortezaMenuData.GetSelectParam(0));
		m_scroll.ObjectListUpdate();

		if (m_btn_base_tbl != null)
		{
			for (int i = 0; i < m_btn_base_tbl.Length ; i++)
			{
				m_btn_base_tbl[i].Open();
			}
		}

		if (m_chara_btn_base_tbl != null)
		{
			for (int i = 0; i < m_chara_btn_base_tbl.Length ; i++)
			{
				m_chara_btn_base_tbl[i].Open();
			}
		}

		m_in_out.Open();

		m_sort_btn.Open();

		m_scroll.SetActive(true);

		m_mode = 2;
	}

	protected override void InAnimeWaitCalc()
	{
		if(m_in_out.state == eGuiState.idle){
			m_mode = 3;
		}
	}

	protected override void OutAnimeStartCalc()
	{
		// check if stop
		bool is_button_animation = true;

		// Any button whose IsFixAnim reports true, or any dialog button still playing, holds back
		// the exit; m_mode is then left unchanged so the check repeats on the next call.
		for (int i = 0; i < m_btn_base_tbl.Length ; i++)
		{
			if(m_btn_base_tbl[i].IsFixAnim())
			{
				is_button_animation = false;
			}
		}

		for (int i = 0; i < m_chara_btn_base_tbl.Length ; i++)
		{
			if(m_chara_btn_base_tbl[i].IsFixAnim())
			{
				is_button_animation = false;
			}
		}

		for (int i = 0; i < m_dialog_tbl.Length ; i++)
		{
			if(m_dialog_tbl[i].BtnFixIsPlay())
			{
				is_button_animation = false;
			}
		}

		if(is_button_animation)
		{
			TitleClose();

			//ダイアログ閉じていない時

			if(m_dialog)
			{
				// A sort dialog still open is closed together with the screen.
				m_dialog_tbl[m_dialog_state].Close();
			}

			m_scroll.MoveStop();

			m_in_out.Close();

			m_sort_btn.Close();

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
		switch(no)
		{
		case c_BUTTON_SORT:
			// A press while a dialog is up is ignored; the dialog itself is opened later by Calc
			// once the button animations end.
			if(!m_dialog)
			{
				m_dialog_state = c_DIALOG_SORT;
				
				m_dialog = true;

				m_dialog_open = true;

				m_scroll.MoveStop();

				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			}
			break;
		}
	}

	private void CharaButtonHitNo(int no)
	{
		m_push_id = no;
	}

	public void CharaButtonHitManage(int no)
	{
		// Presses are dropped while the scroll is moving or the screen is already leaving.
		if((m_scroll.MoveCheck() == true) || m_out_wait_flg)
		{
			return;
		}
		
		// The slot number plus the scroll progress gives the list position; slot 2 at progress 10
		// selects position 12.
		no += m_scroll.getProgress();
		m_select_id = no;
		// Position to display index to card id to owned flag: m_card_index_tbl[12] = 4 gives id
		// m_card_id_tbl[4], whose flag sits at that id minus one. Cards not owned do nothing.
		if(m_get_card_tbl[m_card_id_tbl[m_card_index_tbl[m_select_id]]-1])
		{
			// set select
			TortezaMenuData.SetSelectParam(c_CHECK_SELECT, m_scroll.GetChangeCnt());

			// flow
			m_next_flow_no = m_next_tbl[6];
			m_out_wait_flg = true;

			// detail flow
			TortezaMenuData.SetDetailCardId(m_card_id_tbl[m_card_index_tbl[m_select_id]]);
			TortezaMenuData.SetDetailPrevMode(0);
			
			m_scroll.MoveStop();
			
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
		}
	}

	protected override void Calc()
	{
		int out_no;
		bool flow_flg = false;

		// hit check
		out_no = HitCheck();
		
		// カードリスト更新
		if (m_card_list.CheckUpdate())
		{
			// Card textures are refreshed whenever the card list reports an update, even while a
			// dialog is open.
			m_scroll.CardTexUpdate();
		}

		// dialog
		if(m_dialog)
		{
			// Opening phase: the dialog opens only after no base or slot button reports IsFixAnim,
			// then every base button is disabled so presses cannot reach the grid behind it.
			if(m_dialog_open)
			{
				bool is_anime = true;

				for (int i = 0; i < m_btn_base_tbl.Length ; i++)
				{
					if(m_btn_base_tbl[i].IsFixAnim())
					{
						is_anime = false;
					}
				}

				for (int i = 0; i < m_chara_btn_base_tbl.Length ; i++)
				{
					if(m_chara_btn_base_tbl[i].IsFixAnim())
					{
						is_anime = false;
					}
				}
				
				if(is_anime)
				{
					m_dialog_tbl[m_dialog_state].Open();
					
					BaseButtonEnable(false);

					m_dialog_open = false;
				}
			}
			else if (m_dialog_close)
			{
				// Closing phase waits for the dialog's own button animation before closing and
				// re-enabling the base buttons.
				if (!m_dialog_tbl[m_dialog_state].BtnFixIsPlay())
				{
					m_dialog_tbl[m_dialog_state].Close();

					BaseButtonEnable(true);
					
					m_dialog_close = false;
					m_dialog = false;
				}
			}
			else
			{
				// check press state
				
				int id = m_dialog_tbl[m_dialog_state].PushNum();
				
				switch(m_dialog_state)
				{
				case c_DIALOG_SORT:
					DialogSortManager(id);
					break;
				}

				// null state
				m_dialog_tbl[m_dialog_state].PushInit();
				
				// While the dialog waits for input, the frame ends here, so scrolling, card
				// presses and flow changes are skipped.
				return;
			}
		}

		// card scroll
		m_scroll.Calc();

		// hit
		if(m_push_id != -1)
		{
			// The deferred slot press is handled after m_scroll.Calc so it uses the updated scroll
			// progress.
			CharaButtonHitManage(m_push_id);
			m_push_id = -1;
		}

		// flow change
		if ((out_no >= 0) && (m_out_wait_flg == false))
		{
			// Hits 0 to 5 index the flow table and are ignored when they lead to this same flow.
			if ((out_no >= 0) && (out_no < 6))
			{
				if (m_next_tbl[out_no] != m_this_flow_no)
				{
					m_next_flow_no = m_next_tbl[out_no];
					flow_flg = true;
				}
			}
			else
			{
				// 9999 returns to the previous flow; any other value is taken as a flow number
				// directly.
				if (out_no == 9999)
				{
					m_next_flow_no = m_prev_flow_no;
					flow_flg = true;
				}
				else
				{
					m_next_flow_no = out_no;
					flow_flg = true;
				}
			}
			
			// out start
			if (flow_flg == true)
			{
				m_out_wait_flg = true;	// out wait set
			}
		}
	}



	/// <summary>
	/// hit check
	/// マニホールドが備わったmain menu専用
	/// </summary>
	/// <returns>The check.</returns>
	private int HitCheck()
	{
		// Returns the hit number of the first of the seven main buttons that reports one, or -1
		// when none does.
		int out_tar = -1;
		
		// hit check
		for (int i = 0; i < 7; ++i)
		{
			int hit_no = m_main_btn_scr[i].GetHitNo();
			if (hit_no >= 0)
			{
				out_tar = hit_no;
				break;
			}
		}

		return out_tar;
	}

	

	/// <summary>
	/// ソートダイアログの
	/// </summary>
	/// <param name="num">Number.</param>
	private void DialogSortManager(int num)
	{
		// イメージの変更を
		for(int i= 0; i < 11; i++)
		{
			// The selected order shows the highlighted sprite i+11; with m_sort 3, entry 3 gets
			// sprite 14 and the others sprite i.
			if(i != m_sort)
			{
				m_dialog_tbl[0].SetSprite(i, 0, i);
			}
			else
			{
				m_dialog_tbl[0].SetSprite(i, 0, i+11);
			}
		}

		switch(num)
		{
		case (int)eSort.No:		// 図鑑順
		case (int)eSort.Rare:
		case (int)eSort.Attribute:
		case (int)eSort.Member:	// メンバー順
		case (int)eSort.Oshi:		// メンバーカラー順
		case (int)eSort.Red:
		case (int)eSort.Blue:
		case (int)eSort.Pink:
		case (int)eSort.Purple:
		case (int)eSort.Green:
		case (int)eSort.Yellow:
			// Choosing the order already in use leaves the dialog open and plays no sound.
			if(m_sort != num)
			{
				m_sort = num;
				TortezaMenuData.CardPicSortType = m_sort;

				// リストのソートを
				m_card_index_tbl = ListSort(num);

				m_dialog_close = true;

				m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(m_sort);

				// The scroll is given the new index table and redraws its slots at once.
				m_scroll.setListBuf(m_card_id_tbl, m_card_index_tbl);
				m_scroll.ObjectListUpdate();

				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			}
			break;
		// Set changes no order and only starts the closing phase.
		case (int)eSort.Set:
			//dialog close
			m_dialog_close = true;
			
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			break;
		}
	}

	/// <summary>
	/// Enabling also calls m_scroll.setBtnEnable, which the shown code calls after setting up the
	/// scroll in Init.
	/// </summary>
	private void BaseButtonEnable(bool state)
	{
		for (int i = 0; i < m_chara_btn_tbl.Length ; i++)
		{
			m_chara_btn_tbl[i].Enabled = state;
		}

		for (int i = 0; i < m_ui_btn_tbl.Length; i++)
		{
			m_ui_btn_tbl[i].Enabled = state;
		}

		if(state)
		{
			m_scroll.setBtnEnable();
		}
	}

	/// <summary>
	/// Sorts card data built from each id with CardBookSortValu, then turns the sorted cards back
	/// into indices into m_card_id_tbl. With ids [3, 5, 8] sorted to ids [8, 3, 5], the result is
	/// [2, 0, 1].
	/// </summary>
	private int[] ListSort(int sortType)
	{
		// カードリストの作成
		List<TortezaCard> ins_card = new List<TortezaCard>();
		
		for(int i = 0; i < m_card_id_tbl.Length; i++)
		{
			ins_card.Add(TortezaMenuData.GetCardMaxStates(m_card_id_tbl[i]));
		}

		// ソート値を保存
		int[] sort_altenate = new int[m_card_id_tbl.Length];

		// リストのソート
		ins_card.Sort(delegate(TortezaCard a, TortezaCard b)
		              {
			return LanrarelCommonFunction.CardBookSortValu(a, b, sortType);
		});

		for(int i = 0; i < m_card_id_tbl.Length; i++)
		{
			for(int j = 0; j < m_card_id_tbl.Length; j++)
			{
				// Linear search for the matching id, so the mapping costs the square of the card
				// count.
				if(ins_card[i].CardID == m_card_id_tbl[j])
				{
					sort_altenate[i] = j;
				}
			}
		}

		return sort_altenate;
	}
}
