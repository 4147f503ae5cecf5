/*
 * Runs a present-box screen: it lists the user's box entries in a scrolling set of row buttons and
 * claims one entry or all of them through server requests. Init clones the row prefab once, and
 * Open loads the current box response and draws the rows. Each frame, Calc drives a state machine
 * held in m_response_mode: it issues an open, open-all or list request, polls the connection until
 * a result arrives, shows a dialog, and waits for the dialog to close. After a successful claim it
 * reloads the list and redraws. The host reads back sound requests, the box count and whether
 * leaving is allowed, and these only report real values while the machine is idle.
 */
using System;
using fenlavia;
using talvanex;

public class TortezaFlowPresentBox : TortezaFlowBase
{
	public CguiBase m_in_out;

	public CguiBtnBase m_all_get_btn;

	public UnityEngine.GameObject m_btn_pre;

	public UnityEngine.GameObject[] m_btn_parent_tbl;

	public CguiBase m_fade_obj;

	public TortezaScroll m_scroll_obj;

	public TortezaDialogManager m_dialog_manager;

	public TortezaTextBase[] m_text_tbl;

	public TortezaSpriteChangeList[] m_sprite_change_tbl;

	public CguiBase[] m_ticket_rede_base_tbl;

	public TortezaSpriteColorChange[] m_color_change_tbl;

	/// <summary>
	/// Six row instances created in Init. Slots 0–4 show the entries from the scroll point
	/// downward, and slot 5 shows the entry just above the scroll point.
	/// </summary>
	private UnityEngine.GameObject[] m_btn_tbl;

	private TortezaPresentBoxBoard01[] m_btn_scr_tbl;

	private qualanex.response.UserBoxResponse m_user_box_response;

	/// <summary>
	/// Current Calc state; the integers follow eResponseMode's declaration order (0 none, 1
	/// get_response … 13 list_response_error), and only 0 accepts input.
	/// </summary>
	private int m_response_mode;

	private bool m_all_get_btn_touch;

	/// <summary>
	/// An index into userBoxList rather than a slot index, because rows report the list index given
	/// to SetTouchButtonId.
	/// </summary>
	private int m_open_present_box_no;

	private int m_box_num;

	/// <summary>
	/// True while a request is outstanding; GetResponseResult uses it to decide whether to forward
	/// the connection's result.
	/// </summary>
	private bool m_response_flg;

	/// <summary>
	/// A copy of the claimed entry, used to build the success text once the open request answers.
	/// </summary>
	private qualanex.entity.UserBox m_get_box_data;

	private int m_color_no;

	/// <summary>
	/// A pending sound request that the host reads and clears through GetPlaySoundId; -1 means
	/// none.
	/// </summary>
	private int m_play_sound_id;

	private enum eSprChange
	{
		card_half_ticket,
		ava_half_ticket
	}

	private enum eTextID
	{
		card_ticket_cnt,
		ava_ticket_cnt,
		card_ticket_rede,
		ava_ticket_rede,
		Max
	}

	/// <summary>
	/// Calc compares m_response_mode against plain integers, so reordering these members would
	/// silently change the state machine.
	/// </summary>
	private enum eResponseMode
	{
		none,
		get_response,
		get_response_wait,
		get_response_comp,
		get_response_error,
		all_get_response_dialog,
		all_get_response,
		all_get_response_wait,
		all_get_response_comp,
		all_get_response_error,
		list_response,
		list_response_wait,
		list_response_comp,
		list_response_error
	}

	/// <summary>
	/// These are the numbers CheckPresentType returns; Calc and the text builders switch on them
	/// directly.
	/// </summary>
	private enum ePresentType
	{
		coin = 0,
		koban = 1,
		gacha_ticket = 2,
		card = 3,
		avatar_card = 4,
		exp = 5,
		point = 6,
		item = 7,
		avatar_exp = 8,
		card_voice = 9
	}

	private const int c_CardHalfTicketId = 300;

	private const int c_AvaHalfTicketId = 301;

	private const int c_NEED_TICKET_CARD = 5;

	private const int c_NEED_TICKET_AVA = 5;

	/// <summary>
	/// Init, CheckTouchButton and ChangeButtonCalc use the literal 6 (and 5 + 1) instead of this
	/// constant, so a change here must be repeated there.
	/// </summary>
	private const int C_BTN_NUM = 6;

	public override void Init()
	{
		// m_btn_parent_tbl must hold at least six anchors, since each clone is parented to the
		// anchor of the same index and snapped to its local origin.
		this.m_btn_tbl = new UnityEngine.GameObject[6];
		this.m_scroll_obj.m_move_obj_tbl = new UnityEngine.GameObject[6];
		this.m_btn_scr_tbl = new TortezaPresentBoxBoard01[6];
		for (int i = 0; i < 6; i++)
		{
			this.m_btn_tbl[i] = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.m_btn_pre);
			this.m_btn_tbl[i].transform.parent = this.m_btn_parent_tbl[i].transform;
			this.m_btn_tbl[i].transform.localPosition = UnityEngine.Vector3.zero;
			this.m_btn_scr_tbl[i] = this.m_btn_tbl[i].GetComponent<TortezaPresentBoxBoard01>();
			// Registering the clones in the scroll object's move table lets the scroller move the
			// same objects that ChangeButtonCalc fills.
			this.m_scroll_obj.m_move_obj_tbl[i] = this.m_btn_tbl[i];
		}
		this.m_response_mode = 0;
		this.m_response_flg = false;
		this.m_all_get_btn_touch = false;
		for (int i = 0; i < this.m_text_tbl.Length; i++)
		{
			this.m_text_tbl[i].SetCanvasParentFalse(true);
		}
		// List.Find returns null when no item matches, so the item list must already contain ids
		// 300 and 301 before Init runs; atlasNo is 1-based, hence the minus one.
		qualanex.entity.Item item = TortezaMenuData.GetItemList().Find((qualanex.entity.Item i) => i.id == 300);
		this.m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(item.atlasNo - 1);
		item = TortezaMenuData.GetItemList().Find((qualanex.entity.Item i) => i.id == 301);
		this.m_sprite_change_tbl[1].m_sprite_change_list[0].SetSprite(item.atlasNo - 1);
		base.Init();
		this.m_play_sound_id = -1;
	}

	/// <summary>
	/// The four animation hooks only step the base m_mode: 2 then 3 on the way in, 6 then 7 on the
	/// way out, and the out start also closes the title.
	/// </summary>
	protected override void InAnimeStartCalc()
	{
		this.m_mode = 2;
	}

	protected override void InAnimeWaitCalc()
	{
		this.m_mode = 3;
	}

	protected override void OutAnimeStartCalc()
	{
		this.m_mode = 6;
		this.TitleClose();
	}

	protected override void OutAnimeWaitCalc()
	{
		this.m_mode = 7;
	}

	protected override void Calc()
	{
		// Idle state: the only state that scrolls, redraws and reads touches.
		if (this.m_response_mode == 0)
		{
			this.m_scroll_obj.Calc();
			// The rows are redrawn when either card list reports an update or the scroll position
			// changes, so card textures and text stay current.
			if (TortezaCardListAsset.GetCardList().CheckUpdate() || TortezaCardListAsset.GetAvatarCardList().CheckUpdate())
			{
				this.ChangeButtonCalc();
			}
			if (this.m_scroll_obj.GetScrollChangeFlg())
			{
				this.ChangeButtonCalc();
			}
			// When the all-get tap and a row tap arrive in the same frame, the all-get tap wins
			// and the row tap is ignored.
			if (this.m_all_get_btn_touch)
			{
				this.m_response_mode = 5;
				this.m_dialog_manager.SetDialogType(0);
				this.m_dialog_manager.SetButtonType(2);
				this.m_dialog_manager.SetTitle(0);
				this.m_dialog_manager.SetButtonTex(0, 1);
				this.m_dialog_manager.SetButtonTex(1, 2);
				this.m_dialog_manager.SetTextCanvasParentFalse(true);
				this.m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.ikkatu1));
				this.m_dialog_manager.Open();
				this.m_dialog_manager.SetDialogPosZ(-900f);
				this.m_all_get_btn_touch = false;
			}
			else if ((this.m_open_present_box_no = this.CheckTouchButton()) >= 0)
			{
				this.m_response_mode = 1;
				this.m_play_sound_id = 3;
			}
		}
		else if (this.m_response_mode == 1)
		{
			// Stores the chosen entry's id in TortezaMenuData just before the single-open request
			// is issued.
			long id = this.m_user_box_response.userBoxList[this.m_open_present_box_no].id;
			this.m_get_box_data = this.m_user_box_response.userBoxList[this.m_open_present_box_no];
			TortezaMenuData.SetLongParam(id);
			this.m_connect.UserBoxOpenResponse();
			this.m_response_flg = true;
			this.m_response_mode = 2;
		}
		else if (this.m_response_mode == 2)
		{
			int responseResult = this.m_connect.GetResponseResult();
			// A negative result means the request has not finished, so the state is kept and
			// polled again on the next Calc.
			if (responseResult >= 0)
			{
				this.m_response_flg = false;
				if (responseResult == 0)
				{
					this.m_response_mode = 4;
					qualanex.response.UserBoxResponse userBoxResponse = TortezaMenuData.GetUserBoxResponse();
					// Result 0 goes to state 4, which returns to idle without reloading. A false
					// maxInventorySize flag shows the retry error, and a true one shows a plain
					// message dialog.
					if (!userBoxResponse.maxInventorySize)
					{
						this.m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error, true, string.Empty);
						this.m_dialog_manager.Open();
						this.m_dialog_manager.SetDialogPosZ(-900f);
					}
					else
					{
						this.m_dialog_manager.SetDialogType(0);
						this.m_dialog_manager.SetButtonType(1);
						this.m_dialog_manager.SetTitle(0);
						this.m_dialog_manager.SetButtonTex(0, 0);
						this.m_dialog_manager.SetTextCanvasParentFalse(true);
						this.m_dialog_manager.SetText(LanrarelTextTable.GetText(0x60));
						this.m_dialog_manager.Open();
						this.m_dialog_manager.SetDialogPosZ(-900f);
					}
				}
				else if (responseResult == 1)
				{
					this.m_response_mode = 3;
					qualanex.response.UserBoxResponse userBoxResponse2 = TortezaMenuData.GetUserBoxResponse();
					// The flags are tested in order: success, noData, expire, StoryNoOver,
					// maxInventorySize. If none is set, the dialog opens with empty text, and in
					// every case state 3 reloads the list afterwards.
					string text = string.Empty;
					if (userBoxResponse2.success)
					{
						text = this.GetDialogText(this.m_get_box_data);
					}
					else if (userBoxResponse2.noData)
					{
						text = "error: noData";
					}
					else if (userBoxResponse2.expire)
					{
						text = "error: expire";
					}
					else if (userBoxResponse2.StoryNoOver)
					{
						text = "error: StoryNoOver";
					}
					else if (userBoxResponse2.maxInventorySize)
					{
						text = "error: maxInventorySize";
					}
					this.m_dialog_manager.SetDialogType(0);
					this.m_dialog_manager.SetButtonType(1);
					this.m_dialog_manager.SetTitle(0);
					this.m_dialog_manager.SetButtonTex(0, 0);
					this.m_dialog_manager.SetTextCanvasParentFalse(true);
					this.m_dialog_manager.SetText(text);
					this.m_dialog_manager.Open();
					this.m_dialog_manager.SetDialogPosZ(-900f);
				}
			}
		}
		else if (this.m_response_mode == 3)
		{
			if (this.m_dialog_manager.IsClose())
			{
				// After the result dialog closes, state 10 refetches the list so the claimed entry
				// disappears from the rows.
				this.m_response_mode = 10;
				this.m_dialog_manager.DestroyDialog();
			}
		}
		else if (this.m_response_mode == 4)
		{
			if (this.m_dialog_manager.IsClose())
			{
				this.m_dialog_manager.DestroyDialog();
				this.m_response_mode = 0;
			}
		}
		else if (this.m_response_mode == 5)
		{
			if (this.m_dialog_manager.IsClose())
			{
				// Touch result 0 (the first button of the two-button confirm dialog) starts the
				// open-all request; any other result cancels back to idle.
				int touchResult = this.m_dialog_manager.GetTouchResult();
				if (touchResult == 0)
				{
					this.m_response_mode = 6;
				}
				else
				{
					this.m_response_mode = 0;
				}
				this.m_dialog_manager.DestroyDialog();
			}
		}
		else if (this.m_response_mode == 6)
		{
			this.m_connect.UserBoxAllOpenResponse();
			this.m_response_flg = true;
			this.m_response_mode = 7;
		}
		else if (this.m_response_mode == 7)
		{
			int responseResult2 = this.m_connect.GetResponseResult();
			if (responseResult2 >= 0)
			{
				this.m_response_flg = false;
				if (responseResult2 == 0)
				{
					this.m_response_mode = 9;
					this.m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error, true, string.Empty);
					this.m_dialog_manager.Open();
					this.m_dialog_manager.SetDialogPosZ(-900f);
				}
				else if (responseResult2 == 1)
				{
					// State 8 passes straight on to state 10, so a successful open-all also ends
					// in a list reload.
					this.m_response_mode = 8;
				}
			}
		}
		else if (this.m_response_mode == 8)
		{
			this.m_response_mode = 10;
		}
		else if (this.m_response_mode == 9)
		{
			if (this.m_dialog_manager.IsClose())
			{
				this.m_dialog_manager.DestroyDialog();
				this.m_response_mode = 0;
			}
		}
		else if (this.m_response_mode == 10)
		{
			this.m_connect.UserBoxListResponse();
			this.m_response_flg = true;
			this.m_response_mode = 11;
		}
		else if (this.m_response_mode == 11)
		{
			int responseResult3 = this.m_connect.GetResponseResult();
			if (responseResult3 >= 0)
			{
				this.m_response_flg = false;
				if (responseResult3 == 0)
				{
					// A failed list fetch shows the retry error and returns to idle with the
					// previous m_user_box_response still shown.
					this.m_response_mode = 13;
					this.m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error, true, string.Empty);
					this.m_dialog_manager.Open();
					this.m_dialog_manager.SetDialogPosZ(-900f);
				}
				else if (responseResult3 == 1)
				{
					this.m_response_mode = 12;
				}
			}
		}
		else if (this.m_response_mode == 12)
		{
			this.m_response_mode = 0;
			// Same steps as OpenInit: adopt the fresh response, size the scroller to the entry
			// count, reset it to position 0 and redraw the rows.
			this.m_user_box_response = TortezaMenuData.GetUserBoxResponse();
			this.m_scroll_obj.m_max_pos_num = this.m_user_box_response.userBoxList.Count;
			this.m_scroll_obj.InitScrollSet(0);
			this.ChangeButtonCalc();
		}
		else if (this.m_response_mode == 13)
		{
			if (this.m_dialog_manager.IsClose())
			{
				this.m_dialog_manager.DestroyDialog();
				this.m_response_mode = 0;
			}
		}
	}

	/// <summary>
	/// Fills the visible rows from the scroll point. Example: with scrollPoint 3 and 6 entries,
	/// slots 0–2 show entries 3, 4 and 5, slots 3–4 are hidden, and slot 5 shows entry 2.
	/// </summary>
	private void ChangeButtonCalc()
	{
		int scrollPoint = this.m_scroll_obj.GetScrollPoint();
		for (int i = 0; i < 5; i++)
		{
			int num = i + scrollPoint;
			if (num < this.m_user_box_response.userBoxList.Count)
			{
				this.m_btn_tbl[i].SetActive(true);
				qualanex.entity.UserBox userBox = this.m_user_box_response.userBoxList[num];
				int num2 = this.CheckPresentType(userBox);
				int iconType;
				// Icon mapping: types 0 and 1 keep their number; cards and avatar cards share icon
				// 3 but load different textures. Items use icon 2 when itemType is 1, icon 4 when
				// itemType is 4, and icon 5 otherwise, and every other present type also falls to
				// 5.
				if (num2 == 0)
				{
					iconType = 0;
				}
				else if (num2 == 1)
				{
					iconType = 1;
				}
				else if (num2 == 3)
				{
					iconType = 3;
					this.m_btn_scr_tbl[i].SetCardTexId(userBox.cardId);
				}
				else if (num2 == 4)
				{
					iconType = 3;
					this.m_btn_scr_tbl[i].SetAvatarCardTexId(userBox.avatarPartsId);
				}
				else if (num2 == 7)
				{
					// The item must exist in the item list, because Find would return null and the
					// next line reads itemType.
					qualanex.entity.Item item = TortezaMenuData.GetItemList().Find((qualanex.entity.Item j) => j.id == userBox.itemId);
					if (item.itemType == 1)
					{
						iconType = 2;
						this.m_btn_scr_tbl[i].SetGachaIconType(item.atlasNo - 1);
					}
					else if (item.itemType == 4)
					{
						iconType = 4;
					}
					else
					{
						iconType = 5;
					}
				}
				else
				{
					iconType = 5;
				}
				this.m_btn_scr_tbl[i].SetIconType(iconType);
				this.m_btn_scr_tbl[i].SetPresentNameText(userBox.text);
				this.m_btn_scr_tbl[i].SetSetsumeiText(this.GetBtnText(userBox));
				this.m_btn_scr_tbl[i].SetKeepTimeText(userBox.postDate);
				this.m_btn_scr_tbl[i].SetColor(this.m_color_no);
				// The list index, not the slot index, is stored, so CheckTouchButton's result can
				// index userBoxList directly.
				this.m_btn_scr_tbl[i].SetTouchButtonId(num);
			}
			else
			{
				this.m_btn_tbl[i].SetActive(false);
			}
		}
		// Slot 5 is filled only when at least one entry lies above the first visible row.
		if (scrollPoint > 0)
		{
			int num3 = scrollPoint - 1;
			this.m_btn_tbl[5].SetActive(true);
			qualanex.entity.UserBox userBox = this.m_user_box_response.userBoxList[num3];
			int num2 = this.CheckPresentType(userBox);
			int iconType;
			if (num2 == 0)
			{
				iconType = 0;
			}
			else if (num2 == 1)
			{
				iconType = 1;
			}
			else if (num2 == 3)
			{
				iconType = 3;
				this.m_btn_scr_tbl[5].SetCardTexId(userBox.cardId);
			}
			else if (num2 == 4)
			{
				iconType = 3;
				this.m_btn_scr_tbl[5].SetAvatarCardTexId(userBox.avatarPartsId);
			}
			else if (num2 == 7)
			{
				qualanex.entity.Item item2 = TortezaMenuData.GetItemList().Find((qualanex.entity.Item j) => j.id == userBox.itemId);
				if (item2.itemType == 1)
				{
					iconType = 2;
					this.m_btn_scr_tbl[5].SetGachaIconType(item2.atlasNo - 1);
				}
				else if (item2.itemType == 4)
				{
					iconType = 4;
				}
				else
				{
					iconType = 5;
				}
			}
			else
			{
				iconType = 5;
			}
			this.m_btn_scr_tbl[5].SetIconType(iconType);
			this.m_btn_scr_tbl[5].SetPresentNameText(userBox.text);
			this.m_btn_scr_tbl[5].SetSetsumeiText(this.GetBtnText(userBox));
			this.m_btn_scr_tbl[5].SetKeepTimeText(userBox.postDate);
			this.m_btn_scr_tbl[5].SetTouchButtonId(num3);
			this.m_btn_scr_tbl[5].SetColor(this.m_color_no);
		}
	}

	/// <summary>
	/// Classifies an entry by the first positive field, in this order. An entry with both
	/// avatarPartsId 5 and cardId 12 returns 4, because avatar parts are tested before cards. An
	/// entry with no positive field returns -1, which maps to icon 5 and empty text.
	/// </summary>
	private int CheckPresentType(qualanex.entity.UserBox user_box)
	{
		int result = -1;
		if (user_box.coin > 0)
		{
			result = 0;
		}
		else if (user_box.gold > 0)
		{
			result = 1;
		}
		else if (user_box.avatarPartsId > 0)
		{
			result = 4;
		}
		else if (user_box.cardId > 0)
		{
			result = 3;
		}
		else if (user_box.ex > 0)
		{
			result = 5;
		}
		else if (user_box.point > 0)
		{
			result = 6;
		}
		else if (user_box.itemId > 0)
		{
			result = 7;
		}
		else if (user_box.avatarMemberEx > 0)
		{
			result = 8;
		}
		else if (user_box.cardVoiceId > 0)
		{
			result = 9;
		}
		return result;
	}

	private void OpenInit()
	{
		// Rows cannot be drawn before a user box response exists in TortezaMenuData, and they also
		// need the clones made in Init.
		this.m_user_box_response = TortezaMenuData.GetUserBoxResponse();
		this.m_scroll_obj.m_max_pos_num = this.m_user_box_response.userBoxList.Count;
		this.m_scroll_obj.InitScrollSet(0);
		this.ChangeButtonCalc();
	}

	public void Open()
	{
		// OpenInit runs first so the rows already hold data when the panels start opening.
		this.OpenInit();
		this.m_in_out.Open();
		this.m_all_get_btn.Open();
		this.m_scroll_obj.ResetScroll();
		this.m_fade_obj.Open();
	}

	public void Close()
	{
		this.m_in_out.Close();
		this.m_fade_obj.Close();
	}

	public void CallCalc()
	{
		// A public entry point that runs one frame of the state machine.
		this.Calc();
	}

	private int HitCheck()
	{
		int result = -1;
		for (int i = 0; i < 7; i++)
		{
			int hitNo = this.m_main_btn_scr[i].GetHitNo();
			if (hitNo >= 0)
			{
				result = hitNo;
				break;
			}
		}
		result = this.m_main_menu.GetTouchResult();
		return result;
	}

	private void TouchAllGet()
	{
		// Only sets a flag; Calc reacts on its next idle frame by opening the confirm dialog and
		// clearing the flag.
		this.m_all_get_btn_touch = true;
		this.m_play_sound_id = 3;
	}

	private void TouchTicket(int no)
	{
	}

	private void ReleaseTicket(int no)
	{
	}

	private int CheckTouchButton()
	{
		int result = -1;
		// Returns the first touched row in slot order, or -1 if no row is touched.
		for (int i = 0; i < 6; i++)
		{
			if (this.m_btn_scr_tbl[i].GetTouchButton())
			{
				result = this.m_btn_scr_tbl[i].GetTouchButtonId();
				break;
			}
		}
		return result;
	}

	public void SetColor(int no)
	{
		for (int i = 0; i < this.m_color_change_tbl.Length; i++)
		{
			this.m_color_change_tbl[i].ColorChange(no);
		}
		// Already drawn rows keep their old color until the next ChangeButtonCalc, which applies
		// m_color_no to each row it fills.
		this.m_color_no = no;
	}

	public int GetBoxNum()
	{
		// Returns -1 while any request or dialog is in progress, so callers must not treat it as a
		// count unless it is zero or more.
		int result = -1;
		if (this.m_response_mode == 0)
		{
			result = this.m_user_box_response.userBoxList.Count;
		}
		return result;
	}

	public bool CheckBackOk()
	{
		bool result = false;
		if (this.m_response_mode == 0)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Builds row text from text-table pieces around the amount or name. For coin 500 it gives two
	/// pieces, "500", then two more pieces. Card quantity is shown only above 1, and types not
	/// listed return an empty string.
	/// </summary>
	private string GetBtnText(qualanex.entity.UserBox box_date)
	{
		int num = this.CheckPresentType(box_date);
		string text = string.Empty;
		switch (num)
		{
		case 0:
			text += LanrarelTextTable.GetText(0x5a);
			text += LanrarelTextTable.GetText(0x57);
			text += box_date.coin.ToString();
			text += LanrarelTextTable.GetText(0x2d);
			text += LanrarelTextTable.GetText(0x58);
			break;
		case 1:
			text += LanrarelTextTable.GetText(0x59);
			text += LanrarelTextTable.GetText(0x57);
			text += box_date.gold.ToString();
			text += LanrarelTextTable.GetText(0x2d);
			text += LanrarelTextTable.GetText(0x58);
			break;
		case 3:
		{
			qualanex.entity.Card cardListData = TortezaMenuData.GetCardListData2(box_date.cardId);
			text += cardListData.name;
			if (box_date.cardQuantity > 1)
			{
				text += LanrarelTextTable.GetText(0x57);
				text += box_date.cardQuantity.ToString();
				text += LanrarelTextTable.GetText(0x2d);
				text += LanrarelTextTable.GetText(0x58);
			}
			else
			{
				text += LanrarelTextTable.GetText(0x57);
				text += LanrarelTextTable.GetText(0x58);
			}
			break;
		}
		case 4:
		{
			qualanex.entity.AvatarParts avatarPartsMasterList = TortezaMenuData.GetAvatarPartsMasterList(box_date.avatarPartsId);
			text += avatarPartsMasterList.name;
			text += LanrarelTextTable.GetText(0x57);
			text += LanrarelTextTable.GetText(0x58);
			break;
		}
		case 7:
		{
			qualanex.entity.Item item = TortezaMenuData.GetItemList().Find((qualanex.entity.Item i) => i.id == box_date.itemId);
			// An itemType 4 item gets an extra leading piece, a line break after its name and a
			// trailing piece; other items get only the name.
			if (item.itemType == 4)
			{
				text += LanrarelTextTable.GetText(0x66);
			}
			text += item.name;
			if (item.itemType == 4)
			{
				text += "\n";
			}
			if (box_date.itemQuantity > 1)
			{
				text += LanrarelTextTable.GetText(0x5c);
				text += box_date.itemQuantity.ToString();
			}
			text += LanrarelTextTable.GetText(0x57);
			text += LanrarelTextTable.GetText(0x58);
			if (item.itemType == 4)
			{
				text += LanrarelTextTable.GetText(0x67);
			}
			break;
		}
		}
		return text;
	}

	/// <summary>
	/// Mirrors GetBtnText but uses different text-table pieces, for the result dialog. The card
	/// case adds two leading pieces, and the item case has no trailing piece for itemType 4.
	/// </summary>
	private string GetDialogText(qualanex.entity.UserBox box_date)
	{
		int num = this.CheckPresentType(box_date);
		string text = string.Empty;
		switch (num)
		{
		case 0:
			text += LanrarelTextTable.GetText(0x5a);
			text += LanrarelTextTable.GetText(0x5d);
			text += box_date.coin.ToString();
			text += LanrarelTextTable.GetText(0x2d);
			text += LanrarelTextTable.GetText(0x5e);
			break;
		case 1:
			text += LanrarelTextTable.GetText(0x59);
			text += LanrarelTextTable.GetText(0x5d);
			text += box_date.gold.ToString();
			text += LanrarelTextTable.GetText(0x2d);
			text += LanrarelTextTable.GetText(0x5e);
			break;
		case 3:
		{
			qualanex.entity.Card cardListData = TortezaMenuData.GetCardListData2(box_date.cardId);
			text += LanrarelTextTable.GetText(0x5f);
			text += LanrarelTextTable.GetText(0xa);
			text += cardListData.name;
			text += LanrarelTextTable.GetText(0x5d);
			if (box_date.cardQuantity > 1)
			{
				text += box_date.cardQuantity.ToString();
				text += LanrarelTextTable.GetText(0x2d);
			}
			text += LanrarelTextTable.GetText(0x5e);
			break;
		}
		case 4:
		{
			qualanex.entity.AvatarParts avatarPartsMasterList = TortezaMenuData.GetAvatarPartsMasterList(box_date.avatarPartsId);
			text += avatarPartsMasterList.name;
			text += LanrarelTextTable.GetText(0x5d);
			text += LanrarelTextTable.GetText(0x5e);
			break;
		}
		case 7:
		{
			qualanex.entity.Item item = TortezaMenuData.GetItemList().Find((qualanex.entity.Item i) => i.id == box_date.itemId);
			if (item.itemType == 4)
			{
				text += LanrarelTextTable.GetText(0x66);
			}
			text += item.name;
			if (item.itemType == 4)
			{
				text += "\n";
			}
			if (box_date.itemQuantity > 1)
			{
				text += LanrarelTextTable.GetText(0x5c);
				text += box_date.itemQuantity.ToString();
			}
			text += LanrarelTextTable.GetText(0x5d);
			text += LanrarelTextTable.GetText(0x5e);
			break;
		}
		}
		return text;
	}

	/// <summary>
	/// Writes the held quantity of item 300 to text slot 0 and of item 301 to text slot 1; a
	/// missing item counts as 0.
	/// </summary>
	private void TicketUpdate()
	{
		System.Collections.Generic.List<qualanex.entity.UserItem> userItemList = TortezaMenuData.UserItemList;
		int num;
		if (userItemList.Find((qualanex.entity.UserItem i) => i.itemId == 300) != null)
		{
			num = userItemList.Find((qualanex.entity.UserItem i) => i.itemId == 300).quantity;
		}
		else
		{
			num = 0;
		}
		this.m_text_tbl[0].SetText(num.ToString());
		if (userItemList.Find((qualanex.entity.UserItem i) => i.itemId == 301) != null)
		{
			num = userItemList.Find((qualanex.entity.UserItem i) => i.itemId == 301).quantity;
		}
		else
		{
			num = 0;
		}
		this.m_text_tbl[1].SetText(num.ToString());
	}

	public int GetPlaySoundId()
	{
		// Read-and-clear, so each sound request is reported once; later calls return -1 until a
		// new tap sets it again.
		int play_sound_id = this.m_play_sound_id;
		this.m_play_sound_id = -1;
		return play_sound_id;
	}

	public int GetResponseResult()
	{
		// Returns 0 when no request is outstanding, and otherwise the connection's own result,
		// including a negative value while the request is pending.
		int result = 0;
		if (this.m_response_flg)
		{
			result = this.m_connect.GetResponseResult();
		}
		return result;
	}
}
