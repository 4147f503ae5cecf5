using UnityEngine;
using System.Collections.Generic;
using qualanex.entity;
using qualanex.response;

/// <summary>
/// The helpers the other pieces call for the music area table, the guest and deck lists and the
/// avatar captures.
/// </summary>
public partial class TortezaFlowLive : TortezaFlowBase
{
	// 地図ピンを最後に合わせた都市 (LiveAllPinCalc)
	private int m_pin_city_id = -1;

	/// <summary>
	/// Fills m_music_area_tbl beside m_music_tbl: for each song, the live area (type Song, lowest
	/// orderNo first) whose missions have the song condition (MissionCondition.TYPE_MUSIC) for it.
	/// A song no area names gets 0. m_music_tbl keeps its order, so selection numbers stay valid.
	/// </summary>
	private void CreateMusicTbl()
	{
		List<Area> song_area_list = m_area_list.FindAll(i => i.type == (int)TortezaMenuData.eAreaListId.Song);
		song_area_list.Sort((a, b) => a.orderNo - b.orderNo);

		m_music_area_tbl = new int[m_music_tbl.Length];
		for (int i = 0; i < m_music_tbl.Length; i++)
		{
			m_music_area_tbl[i] = 0;
			foreach (Area area in song_area_list)
			{
				if (area.missionList == null)
				{
					continue;
				}
				Mission mission = area.missionList.Find(m => m.missionConditionList != null &&
					m.missionConditionList.Exists(c => c.type == (int)eConditionType.MUSIC && (int)c.value1 == m_music_tbl[i]));
				if (mission != null)
				{
					m_music_area_tbl[i] = area.id;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Orders the avatar captures: the six decks go to m_sprite_tbl 0..5 and the guests to
	/// SPRITE_TABLE.XML_BASE + guest number. The guests from start_pos (the guest row on screen)
	/// are taken first; -1 starts at the first guest.
	/// </summary>
	private void GuestAvatarCaptureOrder(int start_pos = -1)
	{
		int guest_num = (m_guest_list != null) ? m_guest_list.Count : 0;
		int deck_num = (int)SPRITE_TABLE.XML_BASE;
		int num = deck_num + guest_num;

		m_sprite_tbl = new Sprite[num];
		m_capture_no_tbl = new int[num];
		int[] head = new int[num];
		int[] body = new int[num];
		int[] goods = new int[num];
		int[] back = new int[num];

		// デッキ (パーツIDはユーザーパーツから)
		for (int i = 0; i < deck_num; i++)
		{
			TortezaDeck deck = TortezaMenuData.GetDeckDic(i);
			m_capture_no_tbl[i] = i;
			head[i] = (deck.AvatarHeadId > 0) ? TortezaMenuData.GetAvatarPartsDataInId(deck.AvatarHeadId).AvatarPartsId : 0;
			body[i] = (deck.AvatarBodyId > 0) ? TortezaMenuData.GetAvatarPartsDataInId(deck.AvatarBodyId).AvatarPartsId : 0;
			goods[i] = (deck.AvatarGoodsId > 0) ? TortezaMenuData.GetAvatarPartsDataInId(deck.AvatarGoodsId).AvatarPartsId : 0;
			back[i] = (deck.AvatarBgId > 0) ? TortezaMenuData.GetAvatarPartsDataInId(deck.AvatarBgId).AvatarPartsId : 0;
		}

		// ゲスト (表示中の行から)
		if (start_pos < 0 || start_pos >= guest_num)
		{
			start_pos = 0;
		}
		for (int k = 0; k < guest_num; k++)
		{
			int g = (start_pos + k) % guest_num;
			int o = deck_num + k;
			UserDeck d = m_guest_list[g].userMeta.selectUserDeck;
			m_capture_no_tbl[o] = deck_num + g;
			head[o] = (d.headUserAvatarParts != null) ? d.headUserAvatarParts.avatarPartsId : 0;
			body[o] = (d.bodyUserAvatarParts != null) ? d.bodyUserAvatarParts.avatarPartsId : 0;
			goods[o] = (d.goodsUserAvatarParts != null) ? d.goodsUserAvatarParts.avatarPartsId : 0;
			back[o] = (d.bgUserAvatarParts != null) ? d.bgUserAvatarParts.avatarPartsId : 0;
		}

		m_capture_sprite_num = num;
		m_capture_now_num = 0;

		m_model_capture.Init();
		m_model_capture.SetModelOrder(head, body, goods, back);
		m_capture_flg = true;
		m_capture_use_ok = false;
	}

	/// <summary>
	/// Moves the finished captures into m_sprite_tbl. With view_flg the list on screen (guests or
	/// decks) is drawn again; SetGuestButtonView passes false because it draws right after.
	/// </summary>
	private void GuestAvatarCaptureSet(bool view_flg = true)
	{
		for (int k = 0; k < m_capture_sprite_num; k++)
		{
			m_sprite_tbl[m_capture_no_tbl[k]] = m_model_capture.GetSprite(k);
		}
		m_capture_now_num = m_capture_sprite_num;
		m_capture_flg = false;
		m_capture_use_ok = true;

		if (view_flg)
		{
			bool guest_view = ((m_mode_no == 1 || m_mode_no == 3) && m_game_mode == 11) || (m_mode_no == 0 && m_live_all_mode == 6);
			bool deck_view = ((m_mode_no == 1 || m_mode_no == 3) && m_game_mode == 12) || (m_mode_no == 0 && m_live_all_mode == 7);
			if (guest_view)
			{
				SetGuestButtonView();
			}
			else if (deck_view)
			{
				SetPlayConfirmButtonView();
			}
		}
	}

	/// <summary>
	/// Deck data for a return straight into play confirm: the deck in use (UseDeckNo counts from
	/// 1), with the deck texts hidden until PlayConfirmOpen shows them.
	/// </summary>
	private void DeckTextInit()
	{
		m_deck_sel_no = TortezaMenuData.UseDeckNo - 1;
		for (int i = 0; i < m_play_confirm_scroll_btn_scr_tbl.Length; i++)
		{
			m_play_confirm_scroll_btn_scr_tbl[i].SetTextEnable(false);
		}
	}

	/// <summary>
	/// Guest list, one frame: the same drag scroll as the movie list, a touch on a guest's frame
	/// picks that guest, a touch on the avatar opens its parts boards. Picking a guest goes on to
	/// play confirm (m_game_mode 12), or in mode 0 sets m_guest_next_flg for the deck screen.
	/// </summary>
	private void GuestCalc()
	{
		Vector3 mask_pos = UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition);
		int i;

		if (Input.GetMouseButtonDown(0))
		{
			Vector2 touch_point = new Vector2(mask_pos.x, mask_pos.y);
			Rect wk_scroll_rect = m_scroll_rect.rect;
			wk_scroll_rect.x += m_scroll_rect.transform.localPosition.x;
			wk_scroll_rect.y += m_scroll_rect.transform.localPosition.y;

			if (wk_scroll_rect.Contains(touch_point))
			{
				m_old_mouse_pos = mask_pos.y;
				m_scroll_y_init_pos = mask_pos.y;
				m_scroll_speed = 0.0f;
				m_touch_flg = true;
			}
		}
		else if (Input.GetMouseButton(0) && m_touch_flg)
		{
			m_scroll_speed = mask_pos.y - m_old_mouse_pos;
			m_old_mouse_pos = mask_pos.y;

			if (!m_scroll_flg)
			{
				if (Mathf.Abs(mask_pos.y - m_scroll_y_init_pos) > C_SCROLL_CHECK)
				{
					m_scroll_flg = true;
					GuestButtonHitAllEnable(false);
				}
				else
				{
					m_scroll_speed = 0;
				}
			}

			if (Mathf.Abs(m_scroll_speed) > C_MAX_SCROLL_SPEED)
			{
				m_scroll_speed = (m_scroll_speed < 0.0f) ? -C_MAX_SCROLL_SPEED : C_MAX_SCROLL_SPEED;
			}
		}
		else
		{
			m_touch_flg = false;

			// アバター: パーツデータを開く
			for (i = 0; i < m_live_guest_scr.Length; i++)
			{
				if (m_live_guest_scr[i].GetTouchAvatar())
				{
					m_live_guest_scr[i].SetUserMeta(m_guest_list[m_live_guest_scr[i].GetId()].userMeta);
					m_live_guest_scr[i].OpenPartsData();
					m_parts_open = true;
				}
			}

			// 枠: ゲスト決定
			for (i = 0; i < m_live_guest_scr.Length; i++)
			{
				if (m_live_guest_scr[i].GetTouchWaku() && m_guest_obj_tbl[i].activeSelf)
				{
					GuestSelect(m_live_guest_scr[i].GetId());
					break;
				}
			}
		}

		if (Mathf.Abs(m_scroll_speed) > 0.5f)
		{
			ScrollCalc(m_scroll_speed);
			m_scroll_speed *= C_SCROLL_DECAY;
		}
		else if (!Input.GetMouseButton(0))
		{
			if (m_scroll_flg)
			{
				m_scroll_flg = false;
				m_scroll_speed = 0.0f;
				GuestButtonHitAllEnable(true);
			}
		}
	}

	// ゲスト決定
	private void GuestSelect(int id)
	{
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

		m_guest_sel_no = id;
		TortezaMenuData.SelGuestNo = id;
		TortezaMenuData.GuestUserMeta = m_guest_list[id].userMeta;

		if (m_mode_no == 0)
		{
			TortezaMenuData.LiveAllGuestPos = m_scroll_y_point;
			m_guest_next_flg = true;
		}
		else
		{
			// プレイ確認から戻るときのゲスト一覧の位置
			TortezaMenuData.LiveSelGuestPos = m_scroll_y_point;
			m_scroll_old_pos[2] = m_scroll_y_point * C_GUEST_SCROLL_ITV;
			m_scroll_old_point[2] = m_scroll_y_point;

			for (int i = 0; i < m_live_guest_scr.Length; i++)
			{
				m_live_guest_scr[i].ClosePartsData();
			}
			m_parts_open = false;

			// ScrollCalc は m_game_mode でリストを選ぶので先に 12 にする
			m_game_mode = 12;
			GuestClosePlayConfirm();
		}
	}

	/// <summary>
	/// Deck pages of play confirm, one frame: a sideways drag moves the pages (ScrollCalc list 3),
	/// and on release the page snaps to the nearest deck. The shown deck becomes m_deck_sel_no in
	/// SetPlayConfirmButtonView; the start button calls TouchPlayGame.
	/// </summary>
	private void DeckCalc()
	{
		Vector3 mask_pos = UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition);

		if (Input.GetMouseButtonDown(0))
		{
			Vector2 touch_point = new Vector2(mask_pos.x, mask_pos.y);
			Rect wk_scroll_rect = m_scroll_rect.rect;
			wk_scroll_rect.x += m_scroll_rect.transform.localPosition.x;
			wk_scroll_rect.y += m_scroll_rect.transform.localPosition.y;

			if (wk_scroll_rect.Contains(touch_point))
			{
				m_old_mouse_pos = mask_pos.x;
				m_scroll_y_init_pos = mask_pos.x;
				m_scroll_speed = 0.0f;
				m_scroll_ofs_zero = false;
				m_touch_flg = true;
			}
		}
		else if (Input.GetMouseButton(0) && m_touch_flg)
		{
			m_scroll_speed = mask_pos.x - m_old_mouse_pos;
			m_old_mouse_pos = mask_pos.x;

			if (!m_scroll_flg)
			{
				if (Mathf.Abs(mask_pos.x - m_scroll_y_init_pos) > C_SCROLL_CHECK)
				{
					m_scroll_flg = true;
				}
				else
				{
					m_scroll_speed = 0;
				}
			}

			if (Mathf.Abs(m_scroll_speed) > C_MAX_SCROLL_SPEED)
			{
				m_scroll_speed = (m_scroll_speed < 0.0f) ? -C_MAX_SCROLL_SPEED : C_MAX_SCROLL_SPEED;
			}
			ScrollCalc(m_scroll_speed);
		}
		else
		{
			if (m_touch_flg)
			{
				// 離したらページにそろえる
				m_touch_flg = false;
				m_scroll_flg = false;
				m_scroll_speed = 0.0f;
				m_scroll_ofs_zero = true;
			}

			if (m_scroll_ofs_zero)
			{
				ScrollCalc(0.0f);
			}
		}
	}

	/// <summary>
	/// Map pins of the city map (mode 0): pin i is the i-th city (normal area by orderNo); a city
	/// the player has reached shows its pin, and the city picked in the list is the current
	/// position (state 1). Pins are set again only when the picked city changes.
	/// </summary>
	private void LiveAllPinCalc()
	{
		// 都市の一覧が届くまでは何もしない
		AreaResponse area_response = TortezaMenuData.GetNormalAreaResponseList();
		int city_id = m_live_all_city_scr.GetSelectCityId();
		if (area_response == null || area_response.areaList == null || city_id == m_pin_city_id)
		{
			return;
		}
		m_pin_city_id = city_id;

		List<Area> city_list = area_response.areaList.FindAll(i => i.type == Area.TYPE_NORMAL);
		city_list.Sort((a, b) => a.orderNo - b.orderNo);

		int pin_num = m_live_all_pin_map.m_parent.Length;
		bool[] flag_list = new bool[pin_num];
		int[] state_list = new int[pin_num];
		for (int i = 0; i < pin_num && i < city_list.Count; i++)
		{
			bool reach = area_response.userAreaList != null && area_response.userAreaList.Exists(u => u.areaId == city_list[i].id);
			flag_list[i] = reach || city_list[i].id == city_id;
			state_list[i] = (city_list[i].id == city_id) ? 1 : 0;
		}
		m_live_all_pin_map.PinLoad(flag_list, state_list);
	}
}
