/*
 * Fills the live screen's list widgets and reacts to its touches. SetMovieText, SetGuestButtonView
 * and SetPlayConfirmButtonView copy movie, guest and deck data into fixed slot arrays, showing
 * rows from m_scroll_y_point downward plus one extra slot for the row just above it. The Touch
 * methods change the shared mode, game, difficulty, length and info fields, save each new value to
 * TortezaMenuData, and then refresh whichever music list matches m_mode_no. TouchPlayGame checks
 * box space, stamina, deck state and mission element rules, leaves its verdict in m_game_mode and
 * opens a dialog through m_dialog_manager where needed. Tutorial steps advance from here when the
 * current chapter and step match.
 */
using UnityEngine;
using mt.net;
using mt.util;
using prironor.ui;
using jp.co.dortedor;
using qualanex.component;

/// <summary>
/// ライブシーケンスクラス。
/// </summary>
public partial class TortezaFlowLive : TortezaFlowBase
{
	/// <summary>
	/// ムービー入れ替え。
	/// </summary>
	/// <param name="no">中no</param>
	/// <param name="id">ムービーid</param>
	private void SetMovieText(int no, int id)
	{
		// Gold price shown on the slot: 0 for free movies and for paid movies the user owns, the
		// movie's goldPrice otherwise.
		int		koban = 0;
		qualanex.entity.Movie				movie_data = m_movie_tbl_list[id];
		// The movie's livePlaceId must match an entry in m_live_list, because location is read
		// further down without a null check.
		qualanex.entity.LivePlace			location = m_live_list.Find(i => i.id == movie_data.livePlaceId);
		string							file_name = string.Empty;

		// 無料ならゴールド0にする
		if (movie_data.type == 0)
		{
			// ダウンロード済みかどうか
			file_name = movie_data.movieFileName + ".dat";

			m_live_movie_scr[no].SetBuyFlg(false);
			m_live_movie_scr[no].SetFreeFlg(true);

			// A free movie counts as playable only when its movieFileName + ".dat" asset exists
			// locally; otherwise slot text 1 shows the kounyu_zumi text and SetHaveFlg(false) is
			// set.
			if(!m_asset_loader.ExistsCheck(file_name))
			{
				m_live_movie_scr[no].SetText(1, fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.kounyu_zumi));
				m_live_movie_scr[no].SetTextEnable(9, false);
				m_live_movie_scr[no].SetHaveFlg(false);
			}
			else
			{
				m_live_movie_scr[no].SetText(1, fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.play_ok));
				m_live_movie_scr[no].SetTextEnable(9, false);
				m_live_movie_scr[no].SetHaveFlg(true);
			}

			koban = 0;
		}
		// 課金ムービーならidが所持idにあるかで変更
		else if (movie_data.type == 1)
		{
			// Ownership is looked up by movie id in m_user_movie_list; a null result means the
			// user does not own this paid movie.
			qualanex.entity.UserMovie it	= m_user_movie_list.Find(i => i.movieId == movie_data.id);

			m_live_movie_scr[no].SetFreeFlg(false);

			// 所持してないなら購入表示
			if (it == null)
			{
				// Not owned: text slot 9 shows the toll_movie label, slot 1 is hidden, and the
				// price below becomes the movie's goldPrice.
				m_live_movie_scr[no].SetText(9, fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.toll_movie));
				m_live_movie_scr[no].SetTextEnable(1, false);

				koban = movie_data.goldPrice;

				m_live_movie_scr[no].SetBuyFlg(false);
				m_live_movie_scr[no].SetHaveFlg(false);
			}
			// 所持してるなら無料と同じ表示
			else
			{
				// ダウンロード済みかどうか
				file_name = movie_data.movieFileName + ".dat";

				// An owned paid movie goes through the same download check as a free one, and then
				// also gets SetBuyFlg(true).
				if (!m_asset_loader.ExistsCheck(file_name))
				{
					m_live_movie_scr[no].SetText(1, fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.kounyu_zumi));
					m_live_movie_scr[no].SetTextEnable(9, false);
					m_live_movie_scr[no].SetHaveFlg(false);
				}
				else
				{
					m_live_movie_scr[no].SetText(1, fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.play_ok));
					m_live_movie_scr[no].SetTextEnable(9, false);
					m_live_movie_scr[no].SetHaveFlg(true);
				}

				koban = 0;
				m_live_movie_scr[no].SetBuyFlg(true);				
			}
		}
		else
		{
			// Any type other than 0 or 1 is handled as an event movie: it shows the event_movie
			// text and its gold price and is flagged as had, with no download check.
			m_live_movie_scr[no].SetText(1, fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.event_movie));
			m_live_movie_scr[no].SetTextEnable(9, false);
			koban = movie_data.goldPrice;

			m_live_movie_scr[no].SetBuyFlg(false);
			m_live_movie_scr[no].SetHaveFlg(true);
		}

		// These fields are written for every type after the branch, so the branch only decides the
		// availability texts, flags and price.
		m_live_movie_scr[no].SetText(0, movie_data.name);
		m_live_movie_scr[no].SetKoban(koban);

		m_live_movie_scr[no].SetText(4, location.summary);

		// 会場名表示
		m_live_movie_scr[no].SetText(5, location.name);			
		m_live_movie_scr[no].SetIcon(movie_data.element);

		m_live_movie_scr[no].m_obj_tbl[4].SetActive(true);

		// ここでイベントムービー調査
		if (m_eve_movie_list.Count > 0)
		{
			// Only a movie listed in m_eve_movie_list gets the event decoration in m_obj_tbl[2];
			// every other path hides that object, so a reused slot does not keep a previous
			// movie's badge.
			qualanex.entity.EventMovie eve_movie	= m_eve_movie_list.Find(i => i.movieId == movie_data.id);
			string			text_str = string.Empty;

			// イベントムービーを取得
			if (eve_movie != null)
			{
				m_live_movie_scr[no].SetSpecial(0);

				m_live_movie_scr[no].m_obj_tbl[2].SetActive(true);

				// 期間
				qualanex.entity.Event	eve	= TortezaMenuData.GetEventListResponse().eventList.Find(i => i.id == eve_movie.eventId);

				// The event must exist in the event list, since eve is read without a null check.
				// Month and day are not zero padded: an event from 5 March to 20 March gives
				// kikan_str1 + "3/5" + namisen + "3/20" + kikan_str2.
				text_str = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.kikan_str1)
					+ eve.startEventDate.Month
					+ "/"
					+ eve.startEventDate.Day
					+ fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.namisen)
					+ eve.endEventDate.Month
					+ "/"
					+ eve.endEventDate.Day
					+ fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.kikan_str2);

				m_live_movie_scr[no].SetText(6, text_str);

				// Value 1 places eventItemCorrect between kouka_str1 and kouka_str2, value 2 uses
				// a text from talvanex.LanrarelTextTable, and any other value writes an empty
				// string to slot 7.
				switch (eve_movie.value)
				{
				case 1:
						text_str = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.kouka_str1) + eve_movie.eventItemCorrect + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.kouka_str2);
						break;

				case 2:
						text_str = talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.event_movie_bing);
						break;

				default:
						text_str = string.Empty;
						break;
				}

				m_live_movie_scr[no].SetText(7, text_str);
							
				// 復活だった場合
				if (eve_movie.resumeTime != 0)
				{
					// 復活するよ
					text_str = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.kouka_str3);
				}
				else
				{
					text_str = string.Empty;
				}

				// A nonzero resumeTime puts kouka_str3 in slot 8; zero writes an empty string so
				// text from an earlier movie is cleared.
				m_live_movie_scr[no].SetText(8, text_str);
			}
			else
			{
				m_live_movie_scr[no].m_obj_tbl[2].SetActive(false);
			}
		}
		else
		{
			m_live_movie_scr[no].m_obj_tbl[2].SetActive(false);
		}
	}

	// ゲスト画面draw
	private void SetGuestButtonView()
	{
		// Guests left from the scroll position, capped at 5 visible slots; e.g. 12 guests scrolled
		// to 9 gives 3, so the hide loop below turns off slots 3 and 4.
		int		draw_num = m_guest_max - m_scroll_y_point;
		int		i, j;
		Sprite								tex;

		// When a capture is in use and the model capture has completed its order without a stop,
		// GuestAvatarCaptureSet(false) runs before any sprite is read from m_sprite_tbl.
		if ((m_capture_flg) && (!m_model_capture.GetLoadStopFlg()) && (m_model_capture.GetOrderComp()))
		{
			GuestAvatarCaptureSet(false);
		}
			
		// 最大5行表示
		if (draw_num > 5)
		{
			draw_num = 5;
		}

		// 表示
		for (i = 0; i < draw_num; i++)
		{
			// Slot i shows guest j = scroll position + i.
			j = i + m_scroll_y_point;

			m_guest_obj_tbl[i].SetActive(true);
			m_live_guest_scr[i].SetId(j);

			if (m_capture_use_ok)
			{
				// Guest sprites are read from index j + 6 of m_sprite_tbl, after the deck entries
				// that SetPlayConfirmButtonView reads from indexes 0 to 5; when m_capture_use_ok
				// is false a null entry falls back to m_avatar_dummy.
				tex = m_sprite_tbl[j + 6];
			}
			else
			{
				tex = m_sprite_tbl[j + 6];

				if (tex == null)
				{
					tex = m_avatar_dummy;
				}
			}

			m_live_guest_scr[i].m_sprite_render.sprite = tex;
			SetGuestData(i, j);
		}			

		// 非表示
		for (i = draw_num; i < 5; i++)
		{
			// Slots past draw_num are hidden and their texts cleared so no stale guest remains.
			m_guest_obj_tbl[i].SetActive(false);
			m_live_guest_scr[i].TextAllHide();
		}

		// Slot 5 holds the guest just above the visible rows (scroll position - 1); at the top
		// there is none, so it is hidden, cleared and given id 0.
		if (m_scroll_y_point == 0)
		{
			j = 0;
			m_guest_obj_tbl[5].SetActive(false);
			m_live_guest_scr[5].TextAllHide();
			m_live_guest_scr[5].SetId(j);
		}
		else
		{
			j = m_scroll_y_point - 1;
			m_guest_obj_tbl[5].SetActive(true);
			m_live_guest_scr[5].SetId(j);

			if (m_capture_use_ok)
			{
				tex = m_sprite_tbl[j + 6];
			}
			else
			{
				tex = m_sprite_tbl[j + 6];

				if (tex == null)
				{
					tex = m_avatar_dummy;
				}
			}

			m_live_guest_scr[5].m_sprite_render.sprite = tex;
			SetGuestData(5, j);
		}
	}

	/// <summary>
	/// Copies guest m_guest_list[id] into slot no: leader, skill levels, rank, name, title sprite,
	/// coin reward, friend frame and favorite members. userMeta, selectUserDeck and both avatar
	/// parts are read without null checks.
	/// </summary>
	private void SetGuestData(int no, int id)
	{
		qualanex.response.common.PartnerData		cgp;
		qualanex.entity.UserMeta					m;
		qualanex.entity.UserDeck					d;
		int									ml;
		int									j_l;
		int									g;

		cgp = m_guest_list[id];		
		m = cgp.userMeta;
		d = m.selectUserDeck;

		// ゲストリーダー
		ml = d.userAvatarMember.avatarMemberId;
		m_live_guest_scr[no].SetLeaderNo(ml);

		// ゲストスキルレベル
		ml = 0;

		// Head and body skill levels are passed as 0 when that part's skillMax is set, otherwise
		// as its skillLv.
		if (!d.headUserAvatarParts.skillMax)
		{
			ml = d.headUserAvatarParts.skillLv;
		}

		j_l = 0;

		if (!d.bodyUserAvatarParts.skillMax)
		{
			j_l = d.bodyUserAvatarParts.skillLv;
		}

		m_live_guest_scr[no].SetUserMeta(m);
		m_live_guest_scr[no].SetLeaderLevel(ml, j_l);
		m_live_guest_scr[no].SetRank(m.lv);

		// 名前
		m_live_guest_scr[no].SetName(m.name);
		m_live_guest_scr[no].SetCognomenSprite(TortezaCardListAsset.GetCongnomenList().GetIdToSprite(m.selectItemId));

		// 可コイン
		// 友達 or ゲスト
		if (cgp.friend)
		{
			// The coin reward is chosen by friend status and then set to 0 when coopCoinFinished
			// is true, so a friend whose reward is used up shows 0.
			ml = TortezaMenuData.MissionClearCoinFriend;
		}
		else
		{
			ml = TortezaMenuData.MissionClearCoinGuest;
		}
		// 消化してたらコインなし
		if (cgp.coopCoinFinished)
		{
			ml = 0;
		}

		m_live_guest_scr[no].SetGuest(ml);

		// 友達わく指定
		m_live_guest_scr[no].SetFriendWakuEnable(cgp.friend);

		// ゲストオシメン
		ml = 0;
		j_l = m.userAvatarMemberList.Count;

		// Sums avatarMemberId over every favorite member; favorites with ids 3 and 5 pass 8, and
		// no favorites pass 0.
		for (g = 0; g < j_l; g++)
		{
			// お気にだったらアバターid足す
			if (m.userAvatarMemberList[g].favorite)
			{
				ml += m.userAvatarMemberList[g].avatarMemberId;
			}
		}

		m_live_guest_scr[no].SetOshiMember(ml);

		m_live_guest_scr[no].DetailBtnOpen();
	}

	// プレイ前画面draw
	private void SetPlayConfirmButtonView()
	{
		// Decks left from the scroll position, capped below at 2 rows.
		int		draw_num = m_deck_max - m_scroll_y_point;
		int		i, j;
		int		jj;
		int		l;
		int[]	id_tbl = null;
		TortezaDeck[]	cd_tbl = null;
		TortezaCard	cc;
		long[]	card_id_tbl = null;
		int		hp, power, appeal;
		int		head_lv, body_lv;
		long	avatar_id;
		int		color_no;
		TortezaAvatarParts	ap;

		int[]	ele_tbl = new int[3];

		int		ele = 0;
		int		live_place_id = 0;
		int		movie_type = 0;

		// LIVE画面は選択データから持ってくる
		if (m_mode_no == 0)
		{
			// Mode 0 takes the movie from TortezaMenuData.LiveSelMovieData, other modes from
			// m_movie_tbl_list[m_movie_sel_no]; its element, venue and type drive the flags and
			// multipliers below.
			qualanex.entity.Movie	movie_data = TortezaMenuData.LiveSelMovieData;

			ele = movie_data.element;
			live_place_id = movie_data.livePlaceId;
			movie_type = movie_data.type;
		}
		else
		{
			ele = m_movie_tbl_list[m_movie_sel_no].element;
			live_place_id = m_movie_tbl_list[m_movie_sel_no].livePlaceId;
			movie_type = m_movie_tbl_list[m_movie_sel_no].type;
		}

		// Maps card element to icon sprite: element 0 uses sprite 1, element 1 uses 2, element 2
		// uses 0; empty card slots use ele_tbl[0].
		ele_tbl[0] = 1;
		ele_tbl[1] = 2;
		ele_tbl[2] = 0;
		id_tbl = new int[3];

		// 数だけ表示
		cd_tbl = new TortezaDeck[6];
		bool[]	ele_up_flg_tbl = new bool[6];
		bool[]	ele_down_flg_tbl = new bool[6];
		bool[]	live_up_flg_tbl = new bool[6];

		// The top visible deck becomes m_deck_sel_no, which TouchPlayGame later uses as the deck
		// to play.
		m_deck_sel_no = m_scroll_y_point;


		// deckは6つ固定
		for (i = 0; i < 6; i++)
		{
			// Decks 0 to 5 are fetched, and the clamps below keep every id_tbl entry inside that
			// range.
			cd_tbl[i] = TortezaMenuData.GetDeckDic(i);
		}

		// 最大2行表示
		if (draw_num > 2)
		{
			draw_num = 2;
		}

		// Row 0 shows deck scroll, row 1 deck scroll + 1 clamped to 5, and slot 2 deck scroll - 1
		// clamped to 0; scroll 5 gives 5, 5, 4 and scroll 0 gives 0, 1, 0.
		id_tbl[0] = m_scroll_y_point;
		id_tbl[1] = m_scroll_y_point + 1;
		id_tbl[2] = m_scroll_y_point - 1;

		if (id_tbl[1] >= 6)
		{
			id_tbl[1] = 5;
		}

		if (id_tbl[2] < 0)
		{
			id_tbl[2] = 0;
		}

		// 表示
		for (i = 0; i < draw_num; i++)
		{
			m_play_confirm_scroll_obj_tbl[i].SetActive(true);

			// 番号に対してカードを抽出
			card_id_tbl = cd_tbl[id_tbl[i]].IdTbl;

			// リーダーカードセット
			avatar_id = cd_tbl[id_tbl[i]].AvatarHeadId;
			ap = TortezaMenuData.GetAvatarPartsDataInId(avatar_id);

			// A head or body part at max skill passes -1 as its level to SetLeaderLv.
			if (!ap.MaxFlg)
			{
				head_lv = ap.SkillLv;
			}
			else
			{
				head_lv = -1;
			}

			m_play_confirm_scroll_btn_scr_tbl[i].SetPlayerHeadData(ap);

			avatar_id = cd_tbl[id_tbl[i]].AvatarBodyId;
			ap = TortezaMenuData.GetAvatarPartsDataInId(avatar_id);

			if (!ap.MaxFlg)
			{
				body_lv = ap.SkillLv;
			}
			else
			{
				body_lv = -1;
			}

			m_play_confirm_scroll_btn_scr_tbl[i].SetPlayerBodyData(ap);

			// スプライトセット
			if (m_sprite_tbl[id_tbl[i]] != null)
			{
				// A null table entry falls back to the button's own m_avatar_init_sprite.
				m_play_confirm_scroll_btn_scr_tbl[i].m_avatar_sprite_tbl[0].sprite = m_sprite_tbl[id_tbl[i]];
			}
			else
			{
				m_play_confirm_scroll_btn_scr_tbl[i].m_avatar_sprite_tbl[0].sprite = m_play_confirm_scroll_btn_scr_tbl[i].m_avatar_init_sprite;
			}

			// リーダー枠
			color_no = TortezaMenuData.GetDeckLeaderColorNo(id_tbl[i] + 1);

			// GetDeckLeaderColorNo takes a one-based deck number; a negative result leaves the
			// frame colour as it was.
			if (color_no >= 0)
			{
				m_play_confirm_scroll_btn_scr_tbl[i].SetLeaderWakuColor(color_no);
			}

			hp = 0;
			power = 0;
			appeal = 0;

			for (j = 0; j < 6; j++)
			{
				// Card icons are stored six per row: row 0 uses indexes 0 to 5, row 1 uses 6 to
				// 11, and the slot above uses 12 to 17.
				jj = j + i * 6;
				// The three flag arrays are shared by all rows, so each card slot is reset before
				// it is judged.
				ele_up_flg_tbl[j] = false;
				ele_down_flg_tbl[j] = false;
				live_up_flg_tbl[j] = false;

				// カードIDがあるか
				if (card_id_tbl[j] > 0)
				{
					// Each card's stats are scaled on their own and truncated to int before being
					// added to the totals.
					float	hp_ratio = 1f;
					float	atk_ratio = 1f;
					float	skill_ratio = 1f;

					cc = TortezaMenuData.GetCardInId(card_id_tbl[j]);

					// CardID is one-based; SetCardNo receives it zero-based, and -1 marks an empty
					// slot.
					l = cc.CardID - 1;

					// カード番号
					m_play_confirm_scroll_btn_scr_tbl[i].SetCardNo(j, l);

					// 属性アイコン
					m_deck_card_icon_tbl[jj].m_sprite_change_list[0].SetSprite(ele_tbl[cc.Element]);

					// 自分属性が相手に有利な場合
					if ((ele + 2) % 3 == cc.Element)
					{
						// For movie element 0, cards of element 2 get ×1.5 on all three stats, and
						// cards of element 1, caught by the (ele + 1) % 3 test below, get ×0.5.
						ele_up_flg_tbl[j] = true;
						hp_ratio = hp_ratio * 1.5f;
						atk_ratio = atk_ratio * 1.5f;
						skill_ratio = skill_ratio * 1.5f;
					}

					// 自分属性が相手に不利な場合
					if ((ele + 1) % 3 == cc.Element)
					{
						ele_down_flg_tbl[j] = true;
						hp_ratio = hp_ratio * 0.5f;
						atk_ratio = atk_ratio * 0.5f;
						skill_ratio = skill_ratio * 0.5f;
					}

					// ライブ会場が相手に有利な場合
					if (live_place_id == cc.LivePlaceId)
					{
						// A matching venue gives HP ×1.1 only; any movie whose type is not 0 gives
						// power and appeal ×1.1 and also sets the live-up flag.
						live_up_flg_tbl[j] = true;

						hp_ratio = hp_ratio * 1.1f;
					}
					else
					{
					}

					if (movie_type != 0)
					{
						live_up_flg_tbl[j] = true;
						atk_ratio = atk_ratio * 1.1f;
						skill_ratio = skill_ratio * 1.1f;
					}

					// E.g. an advantaged card with Power 101 in a free movie at another venue adds
					// (int)(101 × 1.5) = 151, and a disadvantaged one adds (int)(101 × 0.5) = 50.
					power += (int)((float)cc.Power * atk_ratio);
					hp += (int)((float)cc.Hp * hp_ratio);
					appeal += (int)((float)cc.Appeal * skill_ratio);
				}
				else
				{
					// カードIDがないので-1
					m_play_confirm_scroll_btn_scr_tbl[i].SetCardNo(j, -1);

					// 属性アイコン
					m_deck_card_icon_tbl[jj].m_sprite_change_list[0].SetSprite(ele_tbl[0]);
				}
			}

			m_play_confirm_scroll_btn_scr_tbl[i].SetHp(hp);
			m_play_confirm_scroll_btn_scr_tbl[i].SetAppeal(appeal);
			m_play_confirm_scroll_btn_scr_tbl[i].SetPower(power);
			m_play_confirm_scroll_btn_scr_tbl[i].SetGroupNumber(id_tbl[i] + 1, 6);
			m_play_confirm_scroll_btn_scr_tbl[i].SetLeaderLv(head_lv, body_lv);
			m_play_confirm_scroll_btn_scr_tbl[i].SetTeamName(cd_tbl[id_tbl[i]].Name);

			// エフェクトを止めて
			m_play_confirm_scroll_btn_scr_tbl[i].ViewStop();

			//属性
			m_play_confirm_scroll_btn_scr_tbl[i].SetElementUpViewFlg(ele_up_flg_tbl);
			// The effect is stopped before the new flag arrays are passed in and started again
			// afterward.
			m_play_confirm_scroll_btn_scr_tbl[i].SetElementDownViewFlg(ele_down_flg_tbl);
			m_play_confirm_scroll_btn_scr_tbl[i].SetLiveUpViewFlg(live_up_flg_tbl);

			// エフェクト開始
			m_play_confirm_scroll_btn_scr_tbl[i].ViewStart();

			// Deck 0 passes false as the first arrow argument, the deck at m_deck_max - 1 passes
			// false as the second, and any other deck passes true for both.
			if (id_tbl[i] == 0)
			{
				// 矢印ONOFF
				m_play_confirm_scroll_btn_scr_tbl[i].SetArrowView(false, true);
			}
			else if (id_tbl[i] == (m_deck_max - 1))
			{
				// 矢印ONOFF
				m_play_confirm_scroll_btn_scr_tbl[i].SetArrowView(true, false);
			}
			else
			{
				// 矢印ONOFF
				m_play_confirm_scroll_btn_scr_tbl[i].SetArrowView(true, true);
			}
		}

		// 非表示
		for (i = draw_num; i < 2; i++)
		{
			m_play_confirm_scroll_obj_tbl[i].SetActive(false);
		}

		// Slot 2 shows the deck above the visible rows, and only when the list is scrolled.
		if (m_scroll_y_point == 0)
		{
			// 非表示
			m_play_confirm_scroll_obj_tbl[2].SetActive(false);
		}
		else
		{
			m_play_confirm_scroll_obj_tbl[2].SetActive(true);

			// 番号に対してカードを抽出
			card_id_tbl = cd_tbl[id_tbl[2]].IdTbl;

			// リーダーカードセット
			avatar_id = cd_tbl[id_tbl[2]].AvatarHeadId;
			ap = TortezaMenuData.GetAvatarPartsDataInId(avatar_id);

			if (!ap.MaxFlg)
			{
				head_lv = ap.SkillLv;
			}
			else
			{
				head_lv = -1;
			}

			m_play_confirm_scroll_btn_scr_tbl[2].SetPlayerHeadData(ap);

			avatar_id = cd_tbl[id_tbl[2]].AvatarBodyId;
			ap = TortezaMenuData.GetAvatarPartsDataInId(avatar_id);

			if (!ap.MaxFlg)
			{
				body_lv = ap.SkillLv;
			}
			else
			{
				body_lv = -1;
			}

			m_play_confirm_scroll_btn_scr_tbl[2].SetPlayerBodyData(ap);

			// スプライトセット
			if (m_sprite_tbl[id_tbl[2]] != null)
			{
				m_play_confirm_scroll_btn_scr_tbl[2].m_avatar_sprite_tbl[0].sprite = m_sprite_tbl[id_tbl[2]];
			}
			else
			{
				m_play_confirm_scroll_btn_scr_tbl[2].m_avatar_sprite_tbl[0].sprite = m_play_confirm_scroll_btn_scr_tbl[2].m_avatar_init_sprite;
			}

			// リーダー枠
			color_no = TortezaMenuData.GetDeckLeaderColorNo(id_tbl[2] + 1);

			if (color_no >= 0)
			{
				m_play_confirm_scroll_btn_scr_tbl[2].SetLeaderWakuColor(color_no);
			}

			hp = 0;
			power = 0;
			appeal = 0;

			for (j = 0; j < 6; j++)
			{
				// This slot uses icon indexes 12 to 17.
				jj = j + 2 * 6;

				ele_up_flg_tbl[j] = false;
				ele_down_flg_tbl[j] = false;
				live_up_flg_tbl[j] = false;
				// カードIDがあるか
				if (card_id_tbl[j] > 0)
				{
					cc = TortezaMenuData.GetCardInId(card_id_tbl[j]);

					l = cc.CardID - 1;
					// Unlike the visible rows, this slot adds raw stats with no multipliers, its
					// up flag marks cards whose element equals the movie element, and movie type
					// sets no flag.
					hp += cc.Hp;
					power += cc.Power;
					appeal += cc.Appeal;

					// カード番号
					m_play_confirm_scroll_btn_scr_tbl[2].SetCardNo(j, l);

					// 属性アイコン
					m_deck_card_icon_tbl[jj].m_sprite_change_list[0].SetSprite(ele_tbl[cc.Element]);

					// 自分属性が相手に有利な場合
					if (ele == cc.Element)
					{
						ele_up_flg_tbl[j] = true;
					}

					// 自分属性が相手に不利な場合
					if ((ele + 1) % 3 == cc.Element)
					{
						ele_down_flg_tbl[j] = true;
					}

					// ライブ会場が相手に有利な場合
					if (live_place_id == cc.LivePlaceId)
					{
						live_up_flg_tbl[j] = true;
					}
				}
				else
				{
					// カードIDがないので-1
					m_play_confirm_scroll_btn_scr_tbl[2].SetCardNo(j, -1);

					// 属性アイコン
					m_deck_card_icon_tbl[jj].m_sprite_change_list[0].SetSprite(ele_tbl[0]);
				}
			}

			m_play_confirm_scroll_btn_scr_tbl[2].SetHp(hp);
			m_play_confirm_scroll_btn_scr_tbl[2].SetAppeal(appeal);
			m_play_confirm_scroll_btn_scr_tbl[2].SetPower(power);
			m_play_confirm_scroll_btn_scr_tbl[2].SetGroupNumber(id_tbl[2] + 1, 6);
			m_play_confirm_scroll_btn_scr_tbl[2].SetLeaderLv(head_lv, body_lv);
			m_play_confirm_scroll_btn_scr_tbl[2].SetTeamName(cd_tbl[id_tbl[2]].Name);

			// エフェクトを止めて
			m_play_confirm_scroll_btn_scr_tbl[2].ViewStop();

			//属性
			m_play_confirm_scroll_btn_scr_tbl[2].SetElementUpViewFlg(ele_up_flg_tbl);
			m_play_confirm_scroll_btn_scr_tbl[2].SetElementDownViewFlg(ele_down_flg_tbl);
			m_play_confirm_scroll_btn_scr_tbl[2].SetLiveUpViewFlg(live_up_flg_tbl);

			// エフェクト開始
			m_play_confirm_scroll_btn_scr_tbl[2].ViewStart();

			// Only deck 0 changes the arrows for this slot; every other deck shows both.
			if (id_tbl[2] == 0)
			{
				// 矢印ONOFF
				m_play_confirm_scroll_btn_scr_tbl[2].SetArrowView(false, true);
			}
			else
			{
				// 矢印ONOFF
				m_play_confirm_scroll_btn_scr_tbl[2].SetArrowView(true, true);
			}
		}
	}

	/// <summary>
	/// Scrolls the music list to the selected song and loads its bundle. Modes 1 and 3 use
	/// m_music_sel_no, mode 0 uses TortezaMenuData.LiveMusicTblNo, and any other mode uses index 0.
	/// </summary>
	private void SetMusicScrollTarget()
	{
		int		i;

		i = 0;

		if ((m_mode_no == 1) || (m_mode_no == 3))
		{
			i = m_music_sel_no;
		}
		else if (m_mode_no == 0)
		{
			i = TortezaMenuData.LiveMusicTblNo;
		}

		// Target position is the song index times C_MUSIC_SCROLL_ITV, e.g. index 3 gives 3 ×
		// C_MUSIC_SCROLL_ITV.
		m_scroll_target_pos = i * C_MUSIC_SCROLL_ITV;

		
		string t = string.Empty;

		// Pads the song number to three digits for the bundle name, e.g. 7 becomes "007" and 42
		// becomes "042", as long as C_SOLVARIO_LOOP_RAND_MIN is 10.
		if (m_music_tbl[i] < C_SOLVARIO_LOOP_RAND_MIN)
		{
			t = "00" + m_music_tbl[i].ToString();
		}
		else if (m_music_tbl[i] < 100)
		{
			t = "0" + m_music_tbl[i].ToString();
		}
		else
		{
			t = m_music_tbl[i].ToString();
		}

		m_asset_loader.FileName = C_MUSIC_SONG_TEX + t + ".unity3d";
		m_asset_loader.LocalLoadBundle(0);
	}

	/// <summary>
	/// Polls the seven main buttons with GetHitNo, stopping at the first non-negative hit, and then
	/// returns the result of m_main_menu.GetTouchResult.
	/// </summary>
	private int HitCheck()
	{
		int		no = -1;
		int		i;
		int		j;

		for (j = 0; j < 7; j++)
		{
			i = m_main_btn_scr[j].GetHitNo();
			if (i >= 0)
			{
				no = i;
				break;
			}
		}

		//  通常MENU画面をチェック
		no = m_main_menu.GetTouchResult();

		return (no);
	}

	/// <summary>
	/// When disabling, any music button still in the DOWN state has Open called on its GUI button
	/// before Enabled is cleared; enabling only sets Enabled.
	/// </summary>
	private void MusicButtonHitEnable(bool flg)
	{		
		for (int i = 0; i < 6; i++)
		{
			if ((!flg) && (m_live_music_btn_adv_tbl[i].State == eUIButtonState.DOWN))
			{
				m_music_gui_btn_tbl[i].Open();
			}

			m_live_music_btn_adv_tbl[i].Enabled = flg;
		}
	}

	/// <summary>
	/// Single-button variant: it sets Enabled only and does not call Open on a held button.
	/// </summary>
	private void MusicButtonHitEnable(int no, bool flg)
	{
		m_live_music_btn_adv_tbl[no].Enabled = flg;
	}

	private void MovieButtonHitEnable(int no, bool flg)
	{
		m_live_movie_scr[no].SetButtonEnable(flg);
	}

	private void MovieButtonHitAllEnable(bool flg)
	{
		for (int j = 0; j < m_live_movie_scr.Length; j++)
		{
			MovieButtonHitEnable(j, flg);
		}
	}

	private void GuestButtonHitEnable(int no, bool flg)
	{
		m_live_guest_scr[no].SetButtonEnable(flg);
	}

	private void GuestButtonHitAllEnable(bool flg)
	{
		for (int j = 0; j < m_live_guest_scr.Length; j++)
		{
			m_live_guest_scr[j].SetButtonEnable(flg);
		}
	}

	/// <summary>
	/// Cycles the screen mode on each tap. It does nothing while a response is awaited or during
	/// either tutorial flag.
	/// </summary>
	private void TouchModeChange()
	{
		if (m_response_flg)
		{
			return;
		}

		// チュートリアル中は禁止なので、ここで返す
		if (TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg)
		{
			return;
		}

		// 後片づけ
		if ((m_mode_no == 1) && (m_game_no == 2))
		{
			// Leaving mode 1 with game 2 selected forces the game mode to 0 through
			// TouchGameChange2 before the mode advances.
			TouchGameChange2(0);
		}

		// Mode 0's touch stopper is switched off when leaving it.
		if (m_mode_no == 0)
		{
			m_live_all_city_scr.SetTouchStopperActive(false);
		}

		// 管理変数
		m_mode_no = (m_mode_no + 1) % m_view_max_num;

		// The icon shows the mode the next tap leads to; with 3 views and mode now 1 it shows view
		// 2. During challenge, bingo or score-ranking event lives it shows 3 % m_view_max_num
		// instead.
		int	change_view_mode_no = (m_mode_no + 1) % m_view_max_num;
		
		// 3はどこに入れても変わらないから最初の数値をいれておく
		if (TortezaMenuData.EventChallengeLiveFlg || TortezaMenuData.EventBingoLiveFlg || TortezaMenuData.EventScoreRankingLiveFlg)
		{
			change_view_mode_no = (3) % m_view_max_num;
		}


		// テクスチャ切り替え
		m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(m_game_mode_view_tbl[change_view_mode_no]);

		// LIVE画面と計算画面の切り替え
		ChangeModeCalc();


		TortezaMenuData.LiveMode = m_mode_no;

		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

		// Unless BgmNo is 18, 2D channels 4 and 7 are stopped and PlayBGM is called again after
		// the mode change.
		if (TortezaMenuData.BgmNo != 18)
		{
			m_audio_manager.IStop2D(4);
			m_audio_manager.IStop2D(7);
			PlayBGM();
		}
	}

	/// <summary>
	/// A negative def reads the game mode from the in-game button panel; 0 or more forces it, as
	/// TouchModeChange does with 0. When the mode does not change, only the tutorial check below
	/// runs.
	/// </summary>
	private void TouchGameChange2(int def = -1)
	{
		int		game_mode = 0;

		bool	change_flg = false;

		if (def < 0)
		{
			game_mode = m_live_btn_game_in_scr.GetGameMode();
		}
		else
		{
			game_mode = def;
		}

		if (game_mode != m_game_no)
		{
			change_flg = true;
			m_game_no = game_mode;
		}

		if (change_flg)
		{
			m_sprite_change_tbl[8].m_sprite_change_list[0].SetSprite(m_game_no);

			// simple以外ならhardをなく
			if ((m_game_no != 1) && (m_diff_no == 3))
			{
				// Difficulty 3 is kept only with game 1; switching to any other game lowers it to
				// 2 and updates the sprite, the saved value and the panel.
				m_diff_no = 2;

				TortezaMenuData.LiveDiff = m_diff_no;
				m_sprite_change_tbl[8].m_sprite_change_list[1].SetSprite(m_diff_no);
				m_live_btn_game_in_scr.SetDifficult(m_diff_no);
			}

			SetLiveBtnGame();
			TortezaMenuData.LiveGameMode = m_game_no;

			// LIVEボタンだけ違うのも間違いの元
			if ((m_mode_no == 1) || (m_mode_no == 3))
			{
				// Each mode refreshes its own music list so the buttons match the new setting;
				// mode 2 does nothing.
				SetMusicButtonView();
				SetMusicButtonCampaign();
			}
			else if (m_mode_no == 0)
			{
				m_live_all_music_scr.ButtonUpdate();

				if (m_live_all_mode == 5)
				{
					m_live_all_music_scr.SelMusicUpdate();
				}
			}
			else if (m_mode_no == 2)
			{
			}			
		}

		// tutorial待遇の管理
		if (TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg)
		{
			// In tutorial chapters 400 and 500, a real game change at step 24 or earlier jumps to
			// step 25.
			int		i = TortezaMenuData.GetTutorialChapterNo();

			if ((i == 400) || (i == 500))
			{
				// 難易度選択まで
				if (m_check_tutorial_no <= 24)
				{
					if (change_flg)
					{
						m_tutorial_no = 25;

						SetTutorialObj(m_tutorial_no);
					}
				}
			}
		}
	}

	/// <summary>
	/// Reads the difficulty from the panel. When it changed, 3 chosen outside game 1 falls back to
	/// 0 here, whereas TouchGameChange2 lowers it to 2; the sprite, saved value, panel and music
	/// list are then updated.
	/// </summary>
	private void TouchDiffChange2()
	{
		int		diff_mode = 0;
		bool	change_flg = false;

		diff_mode = m_live_btn_game_in_scr.GetDiff();

		if (diff_mode != m_diff_no)
		{
			change_flg = true;
			m_diff_no = diff_mode;
		}

		if (change_flg)
		{
			if ((m_diff_no == 3) && (m_game_no != 1))
			{
				m_diff_no = 0;
			}

			m_sprite_change_tbl[8].m_sprite_change_list[1].SetSprite(m_diff_no);

			TortezaMenuData.LiveDiff = m_diff_no;
			m_live_btn_game_in_scr.SetDifficult(m_diff_no);

			// LIVEボタンだけ違うのも間違いの元
			if ((m_mode_no == 1) || (m_mode_no == 3))
			{
				SetMusicButtonView();
				SetMusicButtonCampaign();
			}
			else if (m_mode_no == 0)
			{
				m_live_all_music_scr.ButtonUpdate();

				if (m_live_all_mode == 5)
				{
					m_live_all_music_scr.SelMusicUpdate();
				}
			}
			else if (m_mode_no == 2)
			{
			}			
		}
	}

	/// <summary>
	/// Same flow for music length; the length number goes through m_music_len_change_tbl to choose
	/// the sprite, while the raw number is saved as LiveGameLen.
	/// </summary>
	private void TouchMusicLenChange2()
	{
		int		music_len_mode = 0;
		bool	change_flg = false;

		music_len_mode = m_live_btn_game_in_scr.GetMusicLen();

		if (music_len_mode != m_music_len_no)
		{
			change_flg = true;
			m_music_len_no = music_len_mode;
		}

		if (change_flg)
		{
			m_sprite_change_tbl[8].m_sprite_change_list[2].SetSprite(m_music_len_change_tbl[m_music_len_no]);
			TortezaMenuData.LiveGameLen = m_music_len_no;

			// LIVEボタンだけ違うのも間違いの元
			if ((m_mode_no == 1) || (m_mode_no == 3))
			{
				SetMusicButtonView();
				SetMusicButtonCampaign();
			}
			else if (m_mode_no == 0)
			{
				m_live_all_music_scr.ButtonUpdate();

				if (m_live_all_mode == 5)
				{
					m_live_all_music_scr.SelMusicUpdate();
				}
			}
			else if (m_mode_no == 2)
			{
			}			
		}
	}

	/// <summary>
	/// Toggles the info flag and saves it to TortezaMenuData.LiveInfoFlg. The six music buttons are
	/// switched only while m_game_mode is 6 or C_SOLVARIO_LOOP_RAND_MIN, but the list refresh and
	/// sound run in any state.
	/// </summary>
	private void TouchInfoChange()
	{
		if (!m_info_change_flg)
		{
			m_info_change_flg = true;
		}
		else
		{
			m_info_change_flg = false;
		}

		if ((m_game_mode == 6) || (m_game_mode == C_SOLVARIO_LOOP_RAND_MIN))
		{
			for (int i = 0; i < 6; i++)
			{
				m_live_music_scr[i].SetViewChange(m_info_change_flg);
			}
		}

		TortezaMenuData.LiveInfoFlg = m_info_change_flg;

		if ((m_mode_no == 1) || (m_mode_no == 3))
		{
			SetMusicButtonView();
			SetMusicButtonCampaign();
		}
		else if (m_mode_no == 0)
		{
			m_live_all_music_scr.ButtonUpdate();

			if (m_live_all_mode == 5)
			{
				m_live_all_music_scr.SelMusicUpdate();
			}
		}
		else if (m_mode_no == 2)
		{
		}

		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
	}

	// popup中なら
	private void TouchBackButton()
	{
		// popup中?
		if (m_game_mode == 7)
		{
			// Only game mode 7 moves to 8; the back button does nothing in any other state.
			m_game_mode = 8;
		}
	}

	/// <summary>
	/// Runs when play is pressed. It is ignored while a game response or exit wait is pending;
	/// otherwise it leaves the next state in m_game_mode.
	/// </summary>
	private void TouchPlayGame()
	{
		// 押せなくしていおいて解除出来ないので
		if (m_game_response_flg)
		{
			return;
		}

		if (m_out_wait_flg)
		{
			return;
		}

		Debug.Log("game play!!! deck no:" + m_deck_sel_no);
		
		int		g;
		int		s;
		int		ann;
		int		deck_no;

		// The deck played is the top row chosen in SetPlayConfirmButtonView.
		deck_no = m_deck_sel_no;

		g = TortezaMenuData.GetCardMax();
		s = TortezaMenuData.GetCardCnt();

		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_l), false);

		if (m_deck_enable_tbl[m_deck_sel_no])
		{
			// Box space is checked first: with more cards than GetCardMax allows, the box_over
			// dialog opens and mode 17 is set.
			if (g < s)
			{
				m_dialog_manager.SetDialogType(0);
				m_dialog_manager.SetButtonType(2);
				m_dialog_manager.SetTitle(0);
				m_dialog_manager.SetButtonTex(0, 18);
				m_dialog_manager.SetButtonTex(1, 2);
				m_dialog_manager.SetTextCanvasParentFalse(true);
				m_dialog_manager.SetText(fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.box_over));
				m_dialog_manager.Open();

				m_game_mode = 17;
			}
			else if (m_sel_music_stamina <= TortezaMenuData.GetStaminaNow())
			{
				// Enough stamina goes straight to mode 22 and clears m_pen_obj_list.
				m_game_mode = 22;

				m_pen_obj_list.Clear();
			}
			else if(m_sel_music_stamina > TortezaMenuData.GetStaminaMax())
			{
				// A cost above maximum stamina can never be met, e.g. cost 60 with max 50, so a
				// one-button dialog opens and mode 16 is set.
				m_dialog_manager.SetDialogType(0);
				m_dialog_manager.SetButtonType(1);
				m_dialog_manager.SetTitle(0);
				m_dialog_manager.SetButtonTex(0, 0);
				m_dialog_manager.SetTextCanvasParentFalse(true);
				m_dialog_manager.SetText(fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.max_sta_husoku));
				m_dialog_manager.Open();

				m_game_mode = 16;
			}
			else
			{
				// Otherwise stamina is short but reachable, e.g. cost 20 with 15 now and 50 max:
				// the dialog text embeds TortezaMenuData.UseGoldCp between sta_husoku_1 and
				// sta_husoku_2, and mode 25 is set.
				m_dialog_manager.SetDialogType(0);
				m_dialog_manager.SetButtonType(2);
				m_dialog_manager.SetButtonTex(0, 1);
				m_dialog_manager.SetButtonTex(1, 6);
				m_dialog_manager.SetTitle(0);
				m_dialog_manager.SetTextCanvasParentFalse(true);
				string		msg = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.sta_husoku_1);
				msg = msg + TortezaMenuData.UseGoldCp.ToString();
				msg = msg + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.sta_husoku_2);

				m_dialog_manager.SetText(msg);

				m_dialog_manager.Open();

				m_game_mode = 25;
			}
		}
		else
		{
			// A deck marked false in m_deck_enable_tbl shows the deck_failed dialog and sets mode
			// 16.
			m_dialog_manager.SetDialogType(0);
			m_dialog_manager.SetButtonType(1);
			m_dialog_manager.SetTitle(0);
			m_dialog_manager.SetButtonTex(0, 0);
			m_dialog_manager.SetTextCanvasParentFalse(true);
			m_dialog_manager.SetText(fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.deck_failed));
			m_dialog_manager.Open();

			m_game_mode = 16;
		}
		
		// ミッション向けチェック
		bool		start_live_error_flg = false;

		// The mission check runs after every branch above, so a card whose element differs from
		// m_mission_deck_ele_set sets up the dialog again and replaces the mode with 18. Slots
		// with id 0 or less are skipped, and a negative setting skips the check.
		if (m_mission_deck_ele_set >= 0)
		{
			TortezaDeck			deck = TortezaMenuData.GetDeckDic(deck_no);
			long[]			card = deck.IdTbl;

			for (ann = 0; ann < 6; ann++)
			{
				if(card[ann] > 0)
				{
					TortezaCard		cc = TortezaMenuData.GetCardInId(card[ann]);

					if (cc.Element != m_mission_deck_ele_set)
					{
						start_live_error_flg = true;
					}
				}
			}

			// 終了チェック
			if (start_live_error_flg)
			{
				m_dialog_manager.SetDialogType(0);
				m_dialog_manager.SetButtonType(2);
				m_dialog_manager.SetTitle(0);
				m_dialog_manager.SetButtonTex(0, 1);
				m_dialog_manager.SetButtonTex(1, 2);
				m_dialog_manager.SetTextCanvasParentFalse(true);
				m_dialog_manager.SetText(fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.mission_not_mach_check));

				m_dialog_manager.Open();

				m_game_mode = 18;
			}
		}



		// tutorial待遇の管理
		if (TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg)
		{
			int		i = TortezaMenuData.GetTutorialChapterNo();

			// Chapter 100 at step 13 or earlier moves to step 14; chapters 400 and 500 move from
			// exactly step 32 to step 33.
			if (i == 100)
			{
				// ゲームスタートまで
				if (m_check_tutorial_no <= 13)
				{
					m_tutorial_no = 14;

					SetTutorialObj(m_tutorial_no);
				}
			}
			else if ((i == 400) || (i == 500))
			{
				// ゲームスタートまで
				if (m_check_tutorial_no == 32)
				{
					m_tutorial_no = 33;

					SetTutorialObj(m_tutorial_no);
				}
			}
		}
	}
}
