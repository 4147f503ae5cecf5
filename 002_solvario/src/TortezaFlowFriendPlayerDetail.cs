/*
 * Drives a Unity screen that shows one player's profile and their history of favourite avatar
 * changes. Init picks the background and reads the destination table. InAnimeStartCalc can first
 * load an event background texture over several calls, then fills the boards from the menu data
 * and sends the history request. InAnimeWaitCalc waits for that reply and for the opening
 * animation. Calc then runs a small tab state machine that switches panels, toggles the favourite
 * flag and removes a friend through confirm and result dialogs, and it leaves the screen through
 * the avatar-screen or back buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class TortezaFlowFriendPlayerDetail : TortezaFlowBase
{

	/// <summary>
	/// Panels indexed by eInOut (com 0, player 1, oshi 2). InAnimeStartCalc opens only the first
	/// two, and Calc swaps player and oshi when the tab changes.
	/// </summary>
	public CguiBase[]			m_in_out_tbl;
	/// <summary>
	/// Command buttons indexed by the same eInOut slots. SetComButton deactivates any button whose
	/// entry in m_btn_sprite_no_tbl is negative.
	/// </summary>
	public GameObject[]			m_com_btn_obj_tbl;

	public TortezaFriendBoard08		m_board_down;
	public TortezaFriendBoard09		m_board_top;
	public TortezaFriendBoard10		m_board_oshi;

	public TortezaDialogManager		m_dialog_manager;
	public LanrarelModelCapture		m_model_capture;
	public SpriteRenderer		m_sprite_renderer;

	public GameObject[]			m_bg_tbl;

	public TortezaAssetLoader	m_asset_loader;
	public SpriteRenderer	m_bg_render;

	/// <summary>
	/// Set after SetModelOrder is called. Calc polls the capture and clears this flag once the
	/// sprite has been copied to m_sprite_renderer.
	/// </summary>
	private bool							m_capture_flg;
	private CguiBtnBase[]					m_com_btn_base_tbl;
	private TortezaSpriteChangeList[]			m_com_btn_sprite_list_tbl;
	/// <summary>
	/// For each button slot, holds the eBtnSprite index to display. A value of -1 (eBtnSprite.none)
	/// hides that button instead.
	/// </summary>
	private int[]							m_btn_sprite_no_tbl;

	private TortezaScroll						m_scroll;

	private TortezaFriendData					m_friend_data;

	/// <summary>
	/// True while the history-list or favourite request is outstanding. In the user_data tab it
	/// blocks button handling and makes Calc poll the result instead.
	/// </summary>
	private bool							m_response_wait;
	/// <summary>
	/// Set by TouchButton and consumed by Calc, which resets it to eSelect.none once handled.
	/// </summary>
	private int								m_button_no;
	private int								m_response_type;
	private bool							m_fav;
	private int								m_tab_type;
	private bool							m_response_error;
	/// <summary>
	/// 0 means the favourite request failed and 1 means the remove request failed, with -1 for
	/// none. Calc uses it to choose which request to resend after the error dialog closes.
	/// </summary>
	private int								m_response_error_type;

	private bool							m_live_to_flg;

	// event 用
	private int								m_event_mode_flg;
	/// <summary>
	/// Holds an eFlowProcess value. A non-zero value makes InAnimeStartCalc load the event
	/// background before doing anything else.
	/// </summary>
	private bool							m_event_flg;

	private Sprite							m_bg_sp;

	private bool							m_tex_load_flg;

	/// <summary>
	/// Destination flow number for each avatar-screen button, indexed by the value HitCheck
	/// returns. It is filled in Init.
	/// </summary>
	protected int[]							m_next_tbl;

	private const string					C_EVENT_BG_TEX = "bg_event_";

	/// <summary>
	/// States of the Calc state machine: the profile tab, the history tab, and then the three steps
	/// of friend removal (confirm dialog, server reply, result dialog).
	/// </summary>
	private enum eTabType
	{
		user_data,
		oshi_reki,
		friend_delete,
		friend_delete_response_wait,
		close_wait,
	};

	/// <summary>
	/// Stored in the prev_flow_type select param. Calc writes friend back before jumping to another
	/// avatar screen.
	/// </summary>
	public enum ePrevFlowType
	{
		friend,
		search,
		touroku,
		guest = 10,
		ext = 20,

		live_to_event = 30,

		/// <summary>
		/// Init treats every value from 100 up to 149 as an event ranking source. The back button
		/// in Calc checks 100 (eve_ranking) and 101 (eve_ranking02) separately.
		/// </summary>
		eve_rankingBegin = 100,
		eve_ranking = eve_rankingBegin,
		eve_ranking02,
		eve_rankingEnd = 150
		
	};

	private enum eInOut
	{
		com,
		player,
		oshi,
	};

	/// <summary>
	/// The first three values double as slot indices into m_btn_sprite_no_tbl, while every value is
	/// a sprite number passed to the sprite change list.
	/// </summary>
	private enum eBtnSprite
	{
		none = -1,

		oshi_hen = 0,
		player,
		fav_ok,
		fav_cancel,

		friend_cancel,
	};

	/// <summary>
	/// Indices into m_bg_tbl, used by SetBg to choose the one active background object.
	/// </summary>
	private enum eBg{
		common = 0,
		live,
		live_sea,
		eve_bg,
	}

	// m_mode に入れる値 (TortezaFlowBase.MODE_xxx)
	private enum eFlowMode
	{
		in_update = MODE_IN_ANIME_WAIT,
		input = MODE_CALC,
		out_start = MODE_OUT_ANIME_WAIT,
		out_end = MODE_OUT_ANIME_END,
	}

	// イベント背景の読み込み (m_event_mode_flg)
	private enum eFlowProcess
	{
		none = 0,
		in_load,
		in_load_wait,
	}

	// ゲストの一覧の種類 (eSelectParam.detail_calc_type)
	private enum eGuestListType
	{
		live = 0,
		live_island,
	}

	/// <summary>
	/// Reads the destination table from m_data_str_tbl, caches the button components, picks the
	/// background from how the screen was entered, and wires the audio into the dialog manager.
	/// </summary>
	public override void Init()
	{
		base.Init();

		int loop;
		int max;

		// Index 2 holds the entry count and the entries follow from index 3. For example "2"
		// followed by "5","8" gives m_next_tbl {5, 8}. A count of zero or less leaves m_next_tbl
		// null.
		max = int.Parse(m_data_str_tbl[2]);
		
		if(max > 0)
		{
			m_next_tbl = new int[max];
		
			for(loop = 0; loop < max ; loop++)
			{
				m_next_tbl[loop] = int.Parse(m_data_str_tbl[3 + loop]);
			}
		}

		max = m_com_btn_obj_tbl.Length;

		m_com_btn_base_tbl = new CguiBtnBase[max];
		for(loop = 0; loop < max ; loop++)
		{
			m_com_btn_base_tbl[loop] = m_com_btn_obj_tbl[loop].GetComponent<CguiBtnBase>();
		}
		
		// Every common button object is assumed to carry both a CguiBtnBase and a
		// TortezaSpriteChangeList, because both tables are indexed by the same slot later.
		m_com_btn_sprite_list_tbl = new TortezaSpriteChangeList[m_com_btn_obj_tbl.Length];
		for(loop = 0; loop < m_com_btn_obj_tbl.Length ; loop++)
		{
			m_com_btn_sprite_list_tbl[loop] = m_com_btn_obj_tbl[loop].GetComponent<TortezaSpriteChangeList>();
			m_com_btn_base_tbl[loop].Open();
		}
		
		// Sized 3 (oshi_hen, player, fav_ok), so SetComButton requires m_com_btn_obj_tbl to have
		// no more than three entries.
		m_btn_sprite_no_tbl = new int[(int)eBtnSprite.fav_ok + 1];

		m_button_no = -1;
		m_response_type = 0;

		m_tab_type = (int)eTabType.user_data;

		m_event_flg = false;
		m_event_mode_flg = 0;

		m_tex_load_flg = false;

		int param = TortezaMenuData.GetSelectParam((int)TortezaMenuData.eSelectParam.prev_flow_type);

		// On the chall_pl_info_ext flow the stored param is ignored and the screen is treated as
		// the ext (own profile) case. InAnimeStartCalc repeats this override.
		if(m_this_flow_no == (int)TortezaMenuData.eFlowNo.chall_pl_info_ext)
		{
			param = (int)ePrevFlowType.ext;
		}

		m_wipe_auto_cancel_flg = false;

		// Guest entries take the background from detail_calc_type: live picks eBg.live and
		// live_island picks eBg.live_sea. Any other value leaves m_bg_tbl untouched.
		if(param == (int)ePrevFlowType.guest)
		{
			param = TortezaMenuData.GetSelectParam((int)TortezaMenuData.eSelectParam.detail_calc_type);
			Debug.Log(param);
			if(param == (int)eGuestListType.live)
			{
				SetBg((int)eBg.live);
			}
			else if(param == (int)eGuestListType.live_island)
			{
				SetBg((int)eBg.live_sea);
			}
		}
		else if((int)ePrevFlowType.eve_rankingBegin <= param && param < (int)ePrevFlowType.eve_rankingEnd)
		{
			SetBg((int)eBg.eve_bg);
			m_event_flg = true;
			m_event_mode_flg = 1;
			m_wipe_auto_cancel_flg = true;
		}
		else if(param == (int)ePrevFlowType.live_to_event)
		{
			SetBg((int)eBg.eve_bg);
			m_event_flg = true;
			m_event_mode_flg = 1;
			m_wipe_auto_cancel_flg = true;
		}
		else
		{
			SetBg((int)eBg.common);
		}

		m_dialog_manager.SetAudioManager(m_audio_manager);
		m_dialog_manager.SetAudioClipTbl(m_audio_clip_tbl);

		// Kept so the flag can be restored on the global data when leaving through back or after a
		// friend removal.
		m_live_to_flg = TortezaMenuData.LiveToGuestDetailFlg;
	}

	/// <summary>
	/// Runs the optional event background load first, then performs the one-time profile setup and
	/// switches m_mode to in_update so InAnimeWaitCalc takes over.
	/// </summary>
	protected override void InAnimeStartCalc()
	{
		// While a load step is pending this returns without setup. It moves from in_load to
		// in_load_wait and then to none, so setup happens on a later call.
		if(m_event_mode_flg != (int)eFlowProcess.none)
		{
			if(m_event_mode_flg == (int)eFlowProcess.in_load)
			{
				LoadBgTexStart();
				m_event_mode_flg = (int)eFlowProcess.in_load_wait;
			}
			else if(m_event_mode_flg == (int)eFlowProcess.in_load_wait)
			{
				// LoadBgTexLoading returns false both when the texture is ready and when the asset
				// loader reports no file, so the flow never waits on a missing file.
				if(!LoadBgTexLoading())
				{
					SetBG();
					m_event_mode_flg = (int)eFlowProcess.none;
				}
			}
			return;
		}

		// Reset here so a retry state from an earlier visit does not carry over into
		// InAnimeWaitCalc.
		m_response_wait = false;
		m_response_error = false;
		m_response_error_type = -1;

		int deckAvatarID;
		long deckMemberID;
		int avatarNo;
		int type;
		int loop;
		int max;
		int no;

		int bg_num;

		int headLv;
		int bodyLv;
		string tmp_str;

		int avatarPartsID;

		qualanex.entity.AvatarParts avatarParts;
		TortezaAvatarParts avatarPartsData;
		List<qualanex.entity.AvatarMember> tmp_member_list = TortezaMenuData.GetAvatarMemberList();
		// Maps each avatar order slot (0 to 5) to its member id. The friend branch below compares
		// the deck's member id against these to pick the colour index.
		long[] avatarId = new long[(int)TortezaMenuData.eAvatarScreen.max];
		avatarId[0] = tmp_member_list.Find(i => i.orderNo == TortezaMenuData.iAVATAR_NO_REIN).id;
		avatarId[1] = tmp_member_list.Find(i => i.orderNo == TortezaMenuData.iAVATAR_NO_CORPO).id;
		avatarId[2] = tmp_member_list.Find(i => i.orderNo == TortezaMenuData.iAVATAR_NO_NEKO).id;
		avatarId[3] = tmp_member_list.Find(i => i.orderNo == TortezaMenuData.iAVATAR_NO_TOKU).id;
		avatarId[4] = tmp_member_list.Find(i => i.orderNo == TortezaMenuData.iAVATAR_NO_KITA).id;
		avatarId[5] = tmp_member_list.Find(i => i.orderNo == TortezaMenuData.iAVATAR_NO_EDO).id;

		m_friend_data = TortezaMenuData.GetFriendData();

		// Opens only the com and player panels. The oshi panel stays closed until the com button
		// switches to the history tab.
		for(loop = 0 ; loop < 2 ; loop++)
		{
			m_in_out_tbl[loop].Open();
		}
		
		type = TortezaMenuData.GetSelectParam((int)TortezaMenuData.eSelectParam.prev_flow_type);
		if(m_this_flow_no == (int)TortezaMenuData.eFlowNo.chall_pl_info_ext)
		{
			type = (int)ePrevFlowType.ext;
		}
		// The friend and touroku sources fall to the last branch and get all three buttons
		// (oshi_hen, fav_ok, friend_cancel). Search, guest, ext and event sources show only the
		// com button.
		if(type == (int)ePrevFlowType.search ||
		   type == (int)ePrevFlowType.touroku ||
		   type == (int)ePrevFlowType.guest ||
		   type == (int)ePrevFlowType.live_to_event ||

		   type == (int)ePrevFlowType.eve_ranking ||
		   type == (int)ePrevFlowType.eve_ranking02)
		{
			m_btn_sprite_no_tbl[(int)eBtnSprite.oshi_hen] = (int)eBtnSprite.oshi_hen;
			m_btn_sprite_no_tbl[(int)eBtnSprite.player] = (int)eBtnSprite.none;
			m_btn_sprite_no_tbl[(int)eBtnSprite.fav_ok] = (int)eBtnSprite.none;
		}
		else if(type == (int)ePrevFlowType.ext)
		{
			m_btn_sprite_no_tbl[(int)eBtnSprite.oshi_hen] = (int)eBtnSprite.oshi_hen;
			m_btn_sprite_no_tbl[(int)eBtnSprite.player] = (int)eBtnSprite.none;
			m_btn_sprite_no_tbl[(int)eBtnSprite.fav_ok] = (int)eBtnSprite.none;
		}
		else
		{
			m_btn_sprite_no_tbl[(int)eBtnSprite.oshi_hen] = (int)eBtnSprite.oshi_hen;
			m_btn_sprite_no_tbl[(int)eBtnSprite.player] = (int)eBtnSprite.fav_ok;
			m_btn_sprite_no_tbl[(int)eBtnSprite.fav_ok] = (int)eBtnSprite.friend_cancel;
		}

		if(type == (int)ePrevFlowType.ext)
		{
			qualanex.entity.User userInfo = TortezaMenuData.GetServerUserData();
			TortezaMenuData.SetLongParam(userInfo.id);

			Debug.Log("user id:"+userInfo.id);
			
			// Both branches send the same history/favourite list request, keyed by the id stored
			// through SetLongParam. InAnimeWaitCalc polls its result.
			m_connect.FriendHistoryFavoriteListResponse();
			m_response_wait = true;

			deckAvatarID = 0;
			// UseDeckNo is 1-based, so deck 1 is read from index 0. A goods or background id of 0
			// keeps the part id at 0.
			TortezaDeck deck = TortezaMenuData.GetDeckDic(TortezaMenuData.UseDeckNo - 1);
			if(deck.AvatarGoodsId != 0)
			{
				deckAvatarID = TortezaMenuData.GetAvatarPartsDataInId(deck.AvatarGoodsId).AvatarPartsId;
			}
			bg_num = 0;
			if(deck.AvatarBgId != 0)
			{
				bg_num = TortezaMenuData.GetAvatarPartsDataInId(deck.AvatarBgId).AvatarPartsId;
			}
			m_model_capture.SetModelOrder(TortezaMenuData.GetAvatarPartsDataInId(deck.AvatarHeadId).AvatarPartsId , TortezaMenuData.GetAvatarPartsDataInId(deck.AvatarBodyId).AvatarPartsId , deckAvatarID, bg_num);
			m_capture_flg = true;
		}
		else
		{
			TortezaUserMeta userInfo = TortezaMenuData.GetUserMeta();
			TortezaMenuData.SetLongParam(userInfo.ID);

			Debug.Log("user id:"+userInfo.ID);
			
			m_connect.FriendHistoryFavoriteListResponse();
			m_response_wait = true;

			m_model_capture.SetModelOrder((int)userInfo.Deck.AvatarHeadId , (int)userInfo.Deck.AvatarBodyId , (int)userInfo.Deck.AvatarGoodsId, (int)userInfo.Deck.AvatarBgId);
			m_capture_flg = true;
		}
		
		SetComButton();

		m_board_down.SetCanvasParentFalse(true);
		m_board_top.SetCanvasParentFalse(true);
		
		// 初期化
		m_board_down.Init();
		m_board_oshi.Init();

		// Every source except ext (and any unlisted value) fills the boards from GetUserMeta.
		if(type == (int)ePrevFlowType.friend ||
		   type == (int)ePrevFlowType.search ||
		   type == (int)ePrevFlowType.touroku ||
		   type == (int)ePrevFlowType.guest ||
		   type == (int)ePrevFlowType.live_to_event ||
		   type == (int)ePrevFlowType.eve_ranking ||
		   type == (int)ePrevFlowType.eve_ranking02)
		{
			TortezaUserMeta list = TortezaMenuData.GetUserMeta();

			m_board_down.SetNameText(list.Name);
			
			m_board_down.SetCognomenSprite(TortezaCardListAsset.GetCongnomenList().GetIdToSprite(list.SelectAchievementId));
			
			string idStr = list.FriendCode;
			m_board_down.SetIdText("ID:" + idStr);
			
			// オシメンアバターの色
			avatarNo = 0;
			// avatarNo stays 0 when the deck's member id matches none of the six slots.
			deckMemberID = list.Deck.AvatarMemberId;
			for(loop = 0; loop < (int)TortezaMenuData.eAvatarScreen.max ; loop++)
			{				
				if(avatarId[loop] == deckMemberID)
				{
					avatarNo = loop;
					break;
				}
			}

			m_board_top.SetSpriteColor(avatarNo);

			// オシメン遷移頭のスキル
			avatarParts = TortezaMenuData.GetAvatarPartsMasterList((int)list.Deck.AvatarHeadId);

			avatarPartsID = 0;
			// The level count comes from the skill effect's level list. With no effect (id 0 or
			// less) the count is 0, so the level and description texts are blanked.
			if(avatarParts.avatarPartsSkillEffectId > 0)
			{
				avatarPartsID = avatarParts.avatarPartsSkillEffect.avatarPartsSkillEffectLvList.Count;
			}
			m_board_top.SetHeadNameText("" + avatarParts.avatarPartsSkillName);

			if(avatarPartsID == 0)
			{
				m_board_top.SetHeadLvText("");
				m_board_top.SetHeadSetsumeiText("");
			}
			else
			{
				headLv = list.Deck.HeadLv;
				// For example level 3 of a skill with 5 levels shows "Lv 3／5".
				tmp_str = "Lv " + headLv + "／" + avatarPartsID;
				m_board_top.SetHeadLvText(tmp_str);

				tmp_str = TortezaMenuData.GetAvatarPartsSkillSummary((int)list.Deck.AvatarHeadId , headLv);
				m_board_top.SetHeadSetsumeiText(tmp_str);
			}

			// オシメン遷移胴体のスキル
			avatarParts = TortezaMenuData.GetAvatarPartsMasterList((int)list.Deck.AvatarBodyId);

			avatarPartsID = 0;
			if(avatarParts.avatarPartsSkillEffectId > 0)
			{
				avatarPartsID = avatarParts.avatarPartsSkillEffect.avatarPartsSkillEffectLvList.Count;
			}
			m_board_top.SetBodyNameText("" + avatarParts.avatarPartsSkillName);

			if(avatarPartsID == 0)
			{
				m_board_top.SetBodyLvText("");
				m_board_top.SetBodySetsumeiText("");
			}
			else
			{
				bodyLv = list.Deck.BodyLv;
				tmp_str = "Lv " + bodyLv + "／" + avatarPartsID;
				m_board_top.SetBodyLvText(tmp_str);

				tmp_str = TortezaMenuData.GetAvatarPartsSkillSummary((int)list.Deck.AvatarBodyId , bodyLv);
				m_board_top.SetBodySetsumeiText(tmp_str);
			}

			// おフレーム右側の数値
			max = m_board_down.GetFriendWakuNum();

			// For each frame slot, searches the member table for the member whose id maps to that
			// slot and writes its level. The inner index also runs up to the frame count, so the
			// table must hold at least that many members.
			for(loop = 0 ; loop < max ; loop++)
			{
				for(no = 0; no < max ; no++)
				{
					TortezaAvatarMember member = list.AvatarMemberTbl[no];
					// Member ids are expected to be powers of two. For example id 16 gives log2 =
					// 4, so its level goes to frame 4. A member matching no slot leaves that
					// frame's text unchanged.
					if((int)(Mathf.Log((float)(member.AvatarMemberId) , 2)) == loop)
					{
						m_board_down.GetFriendWakuScr(loop).SetText("" + member.Lv);
						break;
					}
				}
			}

			// Only the friend and touroku sources read the existing favourite state from the
			// friend data. All others start with the favourite off.
			if(type == (int)ePrevFlowType.eve_ranking ||
			   type == (int)ePrevFlowType.eve_ranking02 ||
			   type == (int)ePrevFlowType.search ||
			   type == (int)ePrevFlowType.live_to_event ||
			   type == (int)ePrevFlowType.guest)
			{
				m_fav = false;
			}
			else
			{
				m_fav = m_friend_data.CheckFriend;	
			}
			m_board_top.SetFavoriteEnable(m_fav);
		}
		else if(type == (int)ePrevFlowType.ext)
		{
			// Own-profile case: fills the boards from the server user data and the current deck,
			// using the part data's colour number, max level and summary directly.
			qualanex.entity.User userInfo = TortezaMenuData.GetServerUserData();

			TortezaDeck userDeck = TortezaMenuData.GetDeckDic(TortezaMenuData.UseDeckNo - 1);

			m_board_down.SetNameText(userInfo.name);
			
			m_board_down.SetCognomenSprite(TortezaCardListAsset.GetCongnomenList().GetIdToSprite(userInfo.selectItemId));
			
			string idStr = userInfo.friendCode;
			m_board_down.SetIdText("ID:" + idStr);

			// オシメン遷移頭のスキル
			avatarPartsData = TortezaMenuData.GetAvatarPartsDataInId(userDeck.AvatarHeadId);

			m_board_top.SetSpriteColor(avatarPartsData.ColorNo);

			avatarPartsID = avatarPartsData.SkillMaxLv;
			m_board_top.SetHeadNameText("" + avatarPartsData.SkillName);

			if(avatarPartsID == 0)
			{
				m_board_top.SetHeadLvText("");
				m_board_top.SetHeadSetsumeiText("");
			}
			else
			{
				headLv = avatarPartsData.SkillLv;
				tmp_str = "Lv " + headLv + "／" + avatarPartsID;
				m_board_top.SetHeadLvText(tmp_str);

				m_board_top.SetHeadSetsumeiText(avatarPartsData.SkillSummary);
			}

			// オシメン遷移胴体のスキル
			avatarPartsData = TortezaMenuData.GetAvatarPartsDataInId(userDeck.AvatarBodyId);

			avatarPartsID = avatarPartsData.SkillMaxLv;
			m_board_top.SetBodyNameText("" + avatarPartsData.SkillName);

			if(avatarPartsID == 0)
			{
				m_board_top.SetBodyLvText("");
				m_board_top.SetBodySetsumeiText("");
			}
			else
			{
				bodyLv = avatarPartsData.SkillLv;
				tmp_str = "Lv " + bodyLv + "／" + avatarPartsID;
				m_board_top.SetBodyLvText(tmp_str);

				m_board_top.SetBodySetsumeiText(avatarPartsData.SkillSummary);
			}

			// おフレーム右側の数値
			max = m_board_down.GetFriendWakuNum();

			for(loop = 0 ; loop < max ; loop++)
			{
				for(no = 0; no < max ; no++)
				{
					TortezaAvatarMember member = TortezaMenuData.GetAvatarMemberData(no);
					
					if((int)(Mathf.Log((float)(member.AvatarMemberId) , 2)) == loop)
					{
						m_board_down.GetFriendWakuScr(loop).SetText("" + member.Lv);
						break;
					}
				}
			}
			
			m_board_top.SetFavoriteEnable(false);
		}
		else
		{
			// Fixed sample texts for an unlisted source. The frames show 12, 24, 36 and so on (12
			// × (slot + 1)).
			m_board_down.SetNameText("friend name");

			long userIntID = (long)123456789;
			m_board_down.SetIdText("ID:" + userIntID);

			m_board_top.SetSpriteColor(0);
			
			m_board_top.SetHeadNameText("head");
			m_board_top.SetHeadLvText("head");
			m_board_top.SetHeadSetsumeiText("head none");

			m_board_top.SetBodyNameText("body");
			m_board_top.SetBodyLvText("body");
			m_board_top.SetBodySetsumeiText("body none");

			max = m_board_down.GetFriendWakuNum();

			for(loop = 0; loop < max ; loop++)
			{
				int str_idx = (12) * (loop + 1);
				m_board_down.GetFriendWakuScr(loop).SetText("" + str_idx);
			}
			
			m_fav = false;
			m_board_top.SetFavoriteEnable(m_fav);
		}

		// The scroll starts empty and only gets its real size when the history reply arrives in
		// InAnimeWaitCalc.
		m_scroll = m_board_oshi.GetScrollScr();

		m_scroll.SetMaxNum(0);

		m_scroll.InitScrollSet(0);

		OshiWakuChangeCalc();

		// An event entry starts the wipe-out only when no wipe is already playing.
		// OutAnimeStartCalc plays the matching wipe-in on exit.
		if(m_event_flg &&
		    m_wipe_manager.GetPlayMode()== TortezaWipeManager.eWipeMode.none){
			m_wipe_manager.WipeOutPlay();
		}
		
		m_mode = (int)(eFlowMode.in_update);
	}

	/// <summary>
	/// Waits for the history reply and then for the opening animation. On a connection error it
	/// shows a retry dialog and resends the request once that dialog closes.
	/// </summary>
	protected override void InAnimeWaitCalc()
	{
		if(!m_response_error)
		{
			if(m_response_wait)
			{
				int type = m_connect.GetResponseResult();
				
				// A negative result means still pending and 0 means error. Only 1 is treated as
				// success here, and any other positive value keeps waiting.
				if(type >= 0)
				{
					if(type == 0)
					{
						Debug.Log("connect error");
						
						m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error);
						m_dialog_manager.Open();
						
						m_response_error = true;
					}
					else if(type == 1)
					{
						// Sizes the scroll to the number of history entries and redraws the rows
						// from the top.
						int max = TortezaMenuData.GetHistoryAvatarMember().Length;
						
						m_scroll.SetMaxNum(max);
						
						m_scroll.InitScrollSet(0);
						
						OshiWakuChangeCalc();
						
						m_response_wait = false;
					}
				}
			}
			else
			{
				// Input only starts once the reply has been handled and panel 0 has finished
				// opening.
				if(!m_in_out_tbl[0].IsOpenPlaying())
				{
					m_mode = (int)(eFlowMode.input);
				}
			}
		}
		else
		{
			if(m_dialog_manager.IsClose())
			{
				m_connect.FriendHistoryFavoriteListResponse();
				m_response_error = false;
			}
		}
	}

	/// <summary>
	/// Sets the mode to out_start, closes the title and, for event entries, enables and plays the
	/// wipe-in.
	/// </summary>
	protected override void OutAnimeStartCalc()
	{
		m_mode = (int)eFlowMode.out_start;

		TitleClose();

		if(m_event_flg){
			// eventの場合はwipe処理をする
			m_wipe_manager.SetWipeInEnable(true);
			m_wipe_manager.WipeInPlay();
		}
	}

	/// <summary>
	/// No exit animation is waited on, so the mode moves straight to out_end.
	/// </summary>
	protected override void OutAnimeWaitCalc()
	{
		m_mode = (int)eFlowMode.out_end;
	}

	/// <summary>
	/// Per-frame input and network handling. It applies the finished avatar capture, routes
	/// screen-jump and back buttons, and advances the tab state machine, or handles a pending retry
	/// dialog.
	/// </summary>
	protected override void Calc()
	{
		int hit_no;
		bool transFlg = false;

		// Copies the captured model sprite once the capture order completes, then stops polling.
		if(m_capture_flg)
		{	if(m_model_capture.GetOrderComp())
			{
				m_sprite_renderer.sprite = m_model_capture.GetSprite(0);
				m_capture_flg = false;
			}
		}

		hit_no = HitCheck();

		// After the retry dialog closes, the failed request is resent. m_response_wait or the tab
		// state are still set, so the next frames poll the new result.
		if(m_response_error)
		{
			if(m_dialog_manager.IsClose())
			{
				if(m_response_error_type == 0)
				{
					m_connect.FriendFavoriteResponse();
				}
				else if(m_response_error_type == 1)
				{
					m_connect.FriendRemoveResponse();
				}
				m_response_error = false;
				m_response_error_type = -1;
			}
		}
		else
		{
			// タブが「遷移有効時」のみ有効
			if(hit_no >= 0 && m_out_wait_flg == false)
			{
				if(hit_no >= 0 && hit_no < (int)TortezaMenuData.eAvatarScreen.max)
				{
					TortezaMenuData.LiveToGuestDetailFlg = false;
					TortezaMenuData.EventChallengeLiveFlg = false;
					TortezaMenuData.EventBingoLiveFlg = false;
					TortezaMenuData.EventScoreRankingLiveFlg = false;
					Debug.Log(m_next_tbl[hit_no] + "!=" + m_this_flow_no);
					// Pressing the button for the current screen does nothing. Otherwise the next
					// flow comes from m_next_tbl and the destination sees this screen as a friend
					// source.
					if(m_next_tbl[hit_no] != m_this_flow_no)
					{
						m_next_flow_no = m_next_tbl[hit_no];
						
						transFlg = true;
						TortezaMenuData.SetSelectParam((int)TortezaMenuData.eSelectParam.prev_flow_type , (int)ePrevFlowType.friend);
						                            
						// Only the eve_live screen keeps the saved live-to-guest flag. Every other
						// jump leaves it cleared.
						if(hit_no == (int)TortezaMenuData.eAvatarScreen.eve_live)
						{
							TortezaMenuData.LiveToGuestDetailFlg = m_live_to_flg;
						}
					}
				}else if(hit_no == (int)TortezaMenuData.eAvatarScreen.back)
				{
					// Back returns to the previous flow. For event ranking sources (100 and 101)
					// it returns to the ranking flows instead.
					m_next_flow_no = m_prev_flow_no;
					
					TortezaMenuData.LiveToGuestDetailFlg = m_live_to_flg;

					transFlg = true;
					int param = TortezaMenuData.GetSelectParam((int)TortezaMenuData.eSelectParam.prev_flow_type);

					if(param == 100) {
						m_next_flow_no = (int)TortezaMenuData.eFlowNo.eve_rankingBegin;
					} else if(param == 101) {
						m_next_flow_no = (int)TortezaMenuData.eFlowNo.eve_ranking02_friend;
					}

				}
				
				if(transFlg)
				{
					m_out_wait_flg = true;
				}
			}


			// History tab: scrolling redraws the rows, and the com button restores the profile
			// panel and its buttons.
			if(m_tab_type == (int)eTabType.oshi_reki)
			{
				m_scroll.Calc();
				
				if(m_scroll.GetScrollChangeFlg())
				{
					OshiWakuChangeCalc();
				}

				if(m_button_no == (int)eInOut.com)
				{
					m_btn_sprite_no_tbl[(int)eBtnSprite.oshi_hen] = (int)eBtnSprite.oshi_hen;

					m_in_out_tbl[(int)eInOut.player].Open();
					m_in_out_tbl[(int)eInOut.oshi].Close();
					m_com_btn_obj_tbl[(int)eInOut.player].SetActive(true);
					m_com_btn_obj_tbl[(int)eInOut.oshi].SetActive(true);

					m_tab_type = (int)eTabType.user_data;

					SetComButton();
					m_button_no = (int)TortezaMenuData.eSelect.none;
				}
			}
			else if(m_tab_type == (int)eTabType.user_data)
			{
				// Profile tab: button presses are handled only when no favourite request is
				// pending. Otherwise the favourite reply is polled.
				if(!m_response_wait)
				{
					if(m_button_no >= 0)
					{
						if(m_button_no == (int)eInOut.com)
						{
							m_btn_sprite_no_tbl[(int)eBtnSprite.oshi_hen] = (int)eBtnSprite.player;

							m_in_out_tbl[(int)eInOut.player].Close();
							m_in_out_tbl[(int)eInOut.oshi].Open();
							m_com_btn_obj_tbl[(int)eInOut.player].SetActive(false);
							m_com_btn_obj_tbl[(int)eInOut.oshi].SetActive(false);

							m_tab_type = (int)eTabType.oshi_reki;
						}
						else if(m_button_no == (int)eInOut.player)
						{
							// Flips the favourite flag optimistically and sends it together with
							// the friend id. The board and button sprite are only updated once the
							// reply succeeds.
							m_response_type = 1;
							
							m_response_wait = true;
							
							if(!m_fav)
							{
								m_fav = true;

							}else
							{
								m_fav = false;
							}
							TortezaMenuData.SetBoolParam(m_fav);

							TortezaMenuData.SetLongParam(m_friend_data.ID);
							
							m_connect.FriendFavoriteResponse();
						}
						else if(m_button_no == (int)eInOut.oshi)
						{
							// Opens a two-button confirm dialog. Its answer is read in the
							// friend_delete state on later frames.
							m_dialog_manager.SetDialogType(0);

							m_dialog_manager.SetButtonType(2);

							m_dialog_manager.SetTitle(0);
							m_dialog_manager.SetButtonTex(0 , 1);
							m_dialog_manager.SetButtonTex(1 , 2);
							

							m_dialog_manager.SetTextCanvasParentFalse(true);
							m_dialog_manager.SetText("フレンドを解除しますか？");

							m_dialog_manager.Open();

							m_tab_type = (int)eTabType.friend_delete;
						}
						
						SetComButton();
						
						m_button_no = (int)TortezaMenuData.eSelect.none;
					}
				}
				else
				{
					if(m_response_type == 1)
					{
						int type = m_connect.GetResponseResult();
						
						// Any non-negative result other than 0 counts as success here. The button
						// then shows fav_cancel while the favourite is on and fav_ok while it is
						// off.
						if(type >= 0)
						{
							if(type == 0)
							{
								Debug.Log("connect error");
								
								m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error);
								m_dialog_manager.Open();
								
								m_response_error = true;
								m_response_error_type = 0;
							}
							else
							{
								Debug.Log("connect ok");
								
								
								m_board_top.SetFavoriteEnable(m_fav);
								
								if(m_fav == false)
								{
									m_btn_sprite_no_tbl[(int)eBtnSprite.player] = (int)eBtnSprite.fav_ok;
								}
								else
								{
									m_btn_sprite_no_tbl[(int)eBtnSprite.player] = (int)eBtnSprite.fav_cancel;
								}
								
								SetComButton();
								
								m_response_wait = false;
							}
						}
					}
				}
			}
			else if(m_tab_type == (int)eTabType.friend_delete)
			{
				if(m_dialog_manager.IsClose())
				{
					// YES sends the remove request and NO returns to the profile tab. Any other
					// result leaves the state unchanged.
					if(m_dialog_manager.GetTouchResult() == TortezaDialogManager.C_YES)
					{
						TortezaMenuData.SetLongParam(m_friend_data.ID);
						
						m_connect.FriendRemoveResponse();
						
						m_tab_type = (int)eTabType.friend_delete_response_wait;
					}
					else if(m_dialog_manager.GetTouchResult() == TortezaDialogManager.C_NO)
					{
						m_tab_type = (int)eTabType.user_data;
					}
				}
			}
			else if(m_tab_type == (int)eTabType.friend_delete_response_wait)
			{
				int type = m_connect.GetResponseResult();
				
				if(type >= 0)
				{
					if(type == 0)
					{
						Debug.Log("connect error");
						
						m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error);
						m_dialog_manager.Open();
						
						m_response_error = true;
						m_response_error_type = 1;
					}
					else
					{
						Debug.Log("connect ok");
						
						// On success a one-button notice opens, and close_wait leaves the screen
						// after it is dismissed.
						m_board_top.SetFavoriteEnable(m_fav);

						m_dialog_manager.SetDialogType(0);
						
						m_dialog_manager.SetButtonType(1);		
						m_dialog_manager.SetTitle(0);						
						m_dialog_manager.SetButtonTex(0 , 0);						
						m_dialog_manager.SetTextCanvasParentFalse(true);
						m_dialog_manager.SetText("フレンドを解除しました。");
						m_dialog_manager.Open();
						
						m_tab_type = (int)eTabType.close_wait;
					}
				}
			}
			
			else if(m_tab_type == (int)eTabType.close_wait)
			{
				if(m_dialog_manager.IsClose())
				{
					// After a removal the screen returns to the previous flow and restores the
					// saved live-to-guest flag.
					m_next_flow_no = m_prev_flow_no;

					TortezaMenuData.LiveToGuestDetailFlg = m_live_to_flg;

					m_out_wait_flg = true;
				}
			}
		}
	}


	/// <summary>
	/// Scans the first seven entries of m_main_btn_scr and returns the first non-negative hit
	/// number, or -1 when nothing was hit.
	/// </summary>
	private int HitCheck()
	{
		int ret = -1;
		
		for(int loop = 0 ; loop < 7 ; loop++)
		{
			int type = m_main_btn_scr[loop].GetHitNo();
			
			if(type >= 0)
			{
				ret = type;
				break;
			}
		}
		
		return ret;
	}

	/// <summary>
	/// Applies m_btn_sprite_no_tbl to the buttons. A negative entry deactivates the button, and
	/// otherwise the first sprite change list shows that sprite. Buttons are never reactivated
	/// here.
	/// </summary>
	private void SetComButton()
	{
		int loop;
		int max;
		int id;

		max = m_com_btn_obj_tbl.Length;
		for(loop = 0; loop < max ; loop++)
		{
			id = m_btn_sprite_no_tbl[loop];
			if(id < 0)
			{
				m_com_btn_obj_tbl[loop].SetActive(false);
			}
			else
			{
				m_com_btn_sprite_list_tbl[loop].m_sprite_change_list[0].SetSprite(id);
			}
		}
	}

	/// <summary>
	/// Records the pressed command button for Calc to handle on its next run and plays the confirm
	/// sound.
	/// </summary>
	private void TouchButton(int no)
	{
		m_button_no = no;
		
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
	}
	
	/// <summary>
	/// Redraws the history rows from the current scroll position. Row 10 is used separately to show
	/// the entry just above the first visible row.
	/// </summary>
	private void OshiWakuChangeCalc()
	{
		int startNo,objNo,loop,setNo,totalNo;
		int wLimit = 6;
		int wLoop = 10;
		TortezaFriendBoard11 showWaku;
		TortezaHistoryAvatarMemberFavorite[] listObj;
		int listalength;
		// Power-of-two avatar ids for the six slots, used only for row 10.
		int[] avatarId = new int[wLimit];
		avatarId[0] = 1;
		avatarId[1] = 2;
		avatarId[2] = 4;
		avatarId[3] = 8;
		avatarId[4] = 16;
		avatarId[5] = 32;

		string tmp;
		
		// The scroll point is the list index of row 0, so row n shows entry startNo + n.
		startNo = m_scroll.GetScrollPoint();

		listObj = TortezaMenuData.GetHistoryAvatarMember();
		
		// A null history list is treated as empty, so rows past the end are left as they were.
		if(listObj == null)
		{
			listalength = 0;
		}
		else
		{
			listalength = listObj.Length;
		}

		// Only enabled rows are written. A row whose index is past the list end keeps its previous
		// contents.
		for(loop = 0 ; loop < wLoop ; loop++)
		{
			if(m_scroll.GetObjEnable(loop))
			{
				showWaku = m_board_oshi.GetFriendBoard11(loop);

				objNo = loop + startNo;

				setNo = 0;
				if(objNo < listalength)
				{					
					System.DateTime tmpDate = listObj[objNo].ActionDate;
					// Formats year, month and day with full-width slashes and no zero padding.
					tmp = "";
					tmp += tmpDate.Year.ToString();
					tmp += "／";
					tmp += tmpDate.Month.ToString();
					tmp += "／";
					tmp += tmpDate.Day.ToString();
					showWaku.SetDateText(tmp);
					
					string str = listObj[objNo].AfterAvatarMember;
					// Sums the comma-separated ids. If they are distinct powers of two as in
					// avatarId, the sum equals their bitwise OR; for example "1,4,8" gives 13.
					string[] avaId = str.Split(',');
					for(int aLoop = 0 ; aLoop < avaId.Length ; aLoop++){
						setNo += int.Parse(avaId[aLoop]);
					}
					
					showWaku.SetOshiIcon(setNo);
				}
			}
		}
		
		// For example startNo 3 makes row 10 show entry 2. The date and icon it sets first are
		// replaced only when that index lies inside the list.
		if(startNo > 0 && m_scroll.GetObjEnable(10))
		{
			showWaku = m_board_oshi.GetFriendBoard11(10);

			totalNo = startNo - 1;

			showWaku.SetDateText("" + totalNo);

			showWaku.SetOshiIcon(avatarId[totalNo%wLimit]);

			showWaku.SetOshiIcon(totalNo + 1);
			
			setNo = 0;
			if(totalNo < listalength)
			{
				System.DateTime tmpDate2 = listObj[totalNo].ActionDate;
				tmp = "";
				tmp += tmpDate2.Year.ToString();
				tmp += "／";
				tmp += tmpDate2.Month.ToString();
				tmp += "／";
				tmp += tmpDate2.Day.ToString();
				showWaku.SetDateText(tmp);

				string str = listObj[totalNo].AfterAvatarMember;
				string[] avaId = str.Split(',');
				for(int aLoop = 0 ; aLoop < avaId.Length ; aLoop++){
					setNo += int.Parse(avaId[aLoop]);
				}
				showWaku.SetOshiIcon(setNo);
			}
		}
	}

	/// <summary>
	/// Activates only m_bg_tbl[no] and deactivates all the others. For example no = 2 leaves only
	/// the third background active.
	/// </summary>
	private void SetBg(int no){
		for(int i=0;i<m_bg_tbl.Length;i++){
			if(i != no){
				m_bg_tbl[i].SetActive(false);
			}else{
				m_bg_tbl[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Starts loading the event background named from the current event page, unless a load is
	/// already in progress.
	/// </summary>
	private void LoadBgTexStart(){
		int pageNo = 1;//デフォルトは メインEVENTのページ
		
		if(!m_tex_load_flg){
			//イベントページNo取得
			pageNo = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
			
			// The page number is padded to four digits, so page 7 gives "bg_event_0007.png".
			string fileNo = pageNo.ToString("D4");
			string file = C_EVENT_BG_TEX + fileNo + ".png";

			if(file != string.Empty){
				m_asset_loader.FileName = file;
				
				m_asset_loader.LocalLoadBundle(0);
				
				m_tex_load_flg = true;
				
				Debug.Log(file);
			}
		}
	}

	/// <summary>
	/// Returns true while the load is still in progress. When it completes, it builds m_bg_sp from
	/// the texture and clears m_tex_load_flg so a later call to LoadBgTexStart can load again.
	/// </summary>
	private bool LoadBgTexLoading(){
		bool transFlg = true;
		if(m_asset_loader.ExistsFileFlg)
		{
			if(m_asset_loader.GetLoadComp())
			{
				Texture2D texture = m_asset_loader.CreateTexture2D();
				// Uses a fixed 640×886 rect from the texture origin, a centred pivot and 1 pixel
				// per unit.
				m_bg_sp = Sprite.Create(texture, new Rect(0.0f , 0.0f , 640f , 886f ), new Vector2(0.5f,0.5f) , 1f);
				
				m_tex_load_flg = false;
				
				transFlg = false;
			}
		}else{
			transFlg = false;
		}
		return transFlg;
	}

	/// <summary>
	/// Applies the loaded event background to the background renderer. It is called once
	/// LoadBgTexLoading reports that it is done.
	/// </summary>
	private void SetBG(){
		m_bg_render.sprite = m_bg_sp;
	}
}
