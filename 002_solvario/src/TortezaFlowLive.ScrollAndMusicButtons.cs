/*
 * Drives the scrolling lists of the live flow and the switches between them: a music list, a movie
 * list, a guest list and a play-confirm deck list. ScrollCalc is the shared engine. It chooses the
 * active list from m_mode_no together with m_game_mode or m_live_all_mode, moves m_scroll_y_pos
 * and m_scroll_ofs, turns whole steps of offset into changes of m_scroll_y_point, clamps at both
 * ends, shifts the slot objects by the leftover offset and redraws the slot contents when the
 * point changes. The transition methods save or restore a position in m_scroll_old_pos and
 * m_scroll_old_point, zero the offset and speed, and then call ScrollCalc(0). For that reason the
 * mode fields must already select the right list before the call.
 */
using UnityEngine;
using qualanex.response;
using qualanex.entity;

public partial class TortezaFlowLive : TortezaFlowBase {

    /// <summary>
    /// Leaves the guest list and brings the movie list back. It releases each guest script's parts
    /// data, hides the guest slots, reopens the movie slots and restores the movie scroll state
    /// that was saved at index 1 of the old-position arrays.
    /// </summary>
    private void GuestCloseMovie() {
        int i_;

        for (i_ = 0; i_ < m_live_guest_scr.Length; i_++)
            m_live_guest_scr[i_].ClosePartsData();

        m_parts_open = false;
        m_gui_base_not_init_tbl[3].Close();

        // Six guest slot objects are hidden here, the same six that ScrollCalc moves while the
        // guest list is active.
        for (i_ = 0; i_ < 4 + 2; i_++)
            m_guest_obj_tbl[i_].SetActive(false);

        // Entries 2 and 3 and the exp-change button are opened only when IsOpenPlaying on entry 2
        // returns false.
        if (!m_gui_base_tbl[2].IsOpenPlaying()) {
            m_gui_base_tbl[2].Open();
            m_gui_base_tbl[3].Open();
            LiveExpChangeBtnOpen();
        }

        m_obj_tbl[7].SetActive(true);
        m_obj_tbl[8].SetActive(true);
        m_obj_tbl[9].SetActive(true);
        m_obj_tbl[10].SetActive(true);
        m_obj_tbl[11].SetActive(true);
        m_gui_base_not_init_tbl[2].Open();

        MusicButtonHitEnable(false);

        m_live_music_scr[0].SetTextAllEnable(true);
        // Text 2 of music slot 0 stays hidden while the rest of that slot's text is shown.
        m_live_music_scr[0].SetTextEnable(2, false);

        for (i_ = 0; i_ < 4; i_++)
            m_live_movie_scr[i_].Open();

        m_music_obj_tbl[0].SetActive(true);
        // Music slot 0 stays active and is moved in depth to C_MUSIC_TOP_BTN_Z.
        var pp = m_music_obj_tbl[0].transform.localPosition;
        pp.z = C_MUSIC_TOP_BTN_Z;
        m_music_obj_tbl[0].transform.localPosition = pp;

        m_obj_tbl[3].SetActive(false);

        pp = m_obj_tbl[1].transform.localPosition;
        pp.z = 150.0f;
        m_obj_tbl[1].transform.localPosition = pp;
        pp = m_obj_tbl[2].transform.localPosition;
        pp.z = 150.0f;
        m_obj_tbl[2].transform.localPosition = pp;

        // The upper mask's tiling and y position are switched to the movie-list constants.
        // PlayConfirmOpen sets them to the guest constants.
        m_mask_scr[0].SetTiling(C_MASK_MOVIE_UP_TAIL);
        var ppM = m_mask_up.transform.localPosition;
        ppM.y = C_MASK_MOVIE_UP_POS;
        m_mask_up.transform.localPosition = ppM;

        m_obj_tbl[5].SetActive(false);
        m_obj_tbl[6].SetActive(false);

        m_obj_tbl[9].SetActive(true);
        m_obj_tbl[10].SetActive(true);
        m_obj_tbl[11].SetActive(true);

        // Offset and speed are zeroed, so ScrollCalc(0) only re-clamps and redraws at the restored
        // step. ScrollCalc acts on whichever list the current m_mode_no and m_game_mode select,
        // and this method changes neither of them.
        m_scroll_y_pos = m_scroll_old_pos[1];
        m_scroll_ofs = 0.0f;
        m_scroll_y_point = m_scroll_old_point[1];
        m_scroll_speed = 0.0f;
        ScrollCalc(0.0f);

        m_main_menu.SetSubTitleNow(13, true);
        SetMovieButtonView();
    }

    /// <summary>
    /// Opens the play-confirm deck list. It saves the music and guest scroll positions, hides the
    /// music and movie lists, starts the open animation and fills every deck button with the
    /// guest's data.
    /// </summary>
    private void PlayConfirmOpen() {
        qualanex.entity.UserMeta user_meta = TortezaMenuData.GuestUserMeta;

        m_obj_tbl[1].SetActive(false);
        m_obj_tbl[2].SetActive(false);
        // m_game_mode changes around each call that follows. In this file, SetMusicButtonView
        // fills five slots only in mode 6 and reads m_scroll_old_point[0] under
        // C_SOLVARIO_LOOP_RAND_MIN. ScrollCalc picks the play-confirm list in mode 12 when
        // m_mode_no is 1 or 3.
        m_game_mode = 6;

		// The music position is saved on an exact step. Selection 3 is stored as 3 ×
		// C_MUSIC_SCROLL_ITV with point 3, so it can be restored later with a zero offset.
		m_scroll_old_pos[0] = m_music_sel_no * C_MUSIC_SCROLL_ITV;
		m_scroll_old_point[0] = m_music_sel_no;

		MusicInitOpen2(true);
        m_game_mode = C_SOLVARIO_LOOP_RAND_MIN;

		MusicCloseMovie(true);

		// Mode 12 must be in place before ScrollCalc runs below, otherwise that call would move a
		// different list.
		m_game_mode = 12;

        int i;
        // Six music slots and four movie slots are hidden, and their text is disabled.
        for (i = 0; i < 6; i++) {
            m_music_obj_tbl[i].SetActive(false);
            m_live_music_scr[i].SetTextAllEnable(false);
        }

        for (i = 0; i < 4; i++) {
            m_movie_obj_tbl[i].SetActive(false);
            m_live_movie_scr[i].SetTextAllEnable(false);
        }

        m_obj_tbl[7].SetActive(false);
        m_obj_tbl[8].SetActive(false);
        m_obj_tbl[9].SetActive(false);
        m_obj_tbl[10].SetActive(false);
        m_obj_tbl[11].SetActive(false);

        m_guest_obj_tbl[5].SetActive(false);

        var pp = m_obj_tbl[1].transform.localPosition;
        pp.z = C_MASK_GUEST_UP_Z;
        m_obj_tbl[1].transform.localPosition = pp;

        m_mask_scr[0].SetTiling(C_MASK_GUEST_UP_TAIL);
        var ppM = m_mask_up.transform.localPosition;
        ppM.y = C_MASK_GUEST_UP_POS;
        m_mask_up.transform.localPosition = ppM;

        m_ae_tbl[0].Play();
        m_gui_base_not_init_tbl[4].Open();


        // The guest scroll state is saved at index 2. PlayConfirmCloseGuest restores it from
        // there.
        int pos = TortezaMenuData.LiveSelGuestPos;
        m_scroll_old_pos[2] = pos * C_GUEST_SCROLL_ITV;
        m_scroll_old_point[2] = pos; ;

        m_scroll_ofs = 0.0f;
        // UseDeckNo is 1-based and the scroll point is 0-based. The deck list runs toward negative
        // y, so deck 3 gives point 2 and position −2 × C_PLAY_CONFIRM_SCROLL_ITV.
        m_scroll_y_point = TortezaMenuData.UseDeckNo - 1; ;
        m_scroll_y_pos = m_scroll_y_point * -C_PLAY_CONFIRM_SCROLL_ITV;
        m_deck_sel_no = m_scroll_y_point;

        int music_id = m_music_tbl[m_music_sel_no];
        m_title_render.sprite = m_music_title.GetIdToSprite(music_id);

        m_scroll_speed = 0.0f;
        ScrollCalc(0.0f);

        // The sprite is switched to the entry of m_music_len_change_tbl that m_music_len_no
        // selects.
        m_sprite_change_tbl[7].m_sprite_change_list[0].SetSprite(m_music_len_change_tbl[m_music_len_no]);


        // A part's skill level is read only when skillMax is false. A maxed part passes 0 to
        // SetFriendLv.
        int head_skill_lv = 0;
        int body_skill_lv = 0;
        if(!user_meta.selectUserDeck.headUserAvatarParts.skillMax)
        {
            head_skill_lv = user_meta.selectUserDeck.headUserAvatarParts.skillLv;
        }
        if(!user_meta.selectUserDeck.bodyUserAvatarParts.skillMax)
        {
            body_skill_lv = user_meta.selectUserDeck.bodyUserAvatarParts.skillLv;
        }
        int member_id = user_meta.selectUserDeck.userAvatarMember.avatarMemberId;

        // Every deck button receives the same guest levels, frame colour and data. The avatar
        // sprite at m_sprite_tbl[m_guest_sel_no + 6] replaces the button's current one only when
        // that entry is non-null.
        for (i = 0; i < m_play_confirm_scroll_btn_scr_tbl.Length; i++) {
            m_play_confirm_scroll_btn_scr_tbl[i].SetTextEnable(true);
            m_play_confirm_scroll_btn_scr_tbl[i].SetFriendLv(head_skill_lv, body_skill_lv);
            m_play_confirm_scroll_btn_scr_tbl[i].SetFriendWakuColor2(member_id);
            m_play_confirm_scroll_btn_scr_tbl[i].SetGuestData(user_meta);
            if ((m_sprite_tbl[m_guest_sel_no + 6] != null)) {
                m_play_confirm_scroll_btn_scr_tbl[i].m_avatar_sprite_tbl[1].sprite = m_sprite_tbl[m_guest_sel_no + 6];
            }
        }
        m_main_menu.SetSubTitleNow(26, true);

        SetPlayConfirmButtonView();
    }

    /// <summary>
    /// Repeats the deck-list setup of PlayConfirmOpen without saving the music and guest positions
    /// and without hiding those lists. It also closes entry 3 and hides entries 9 to 11.
    /// m_game_mode is left as the caller set it.
    /// </summary>
    private void GuestClosePlayConfirm() {
        int i;

        qualanex.entity.UserMeta user_meta = TortezaMenuData.GuestUserMeta;

        m_ae_tbl[0].Play();
        m_gui_base_not_init_tbl[4].Open();
        m_gui_base_not_init_tbl[3].Close();


        m_obj_tbl[9].SetActive(false);
        m_obj_tbl[10].SetActive(false);
        m_obj_tbl[11].SetActive(false);

        m_scroll_ofs = 0.0f;
        // The deck point and position are rebuilt from UseDeckNo in the same way as in
        // PlayConfirmOpen, so reopening shows the stored deck.
        m_scroll_y_point = TortezaMenuData.UseDeckNo - 1; ;
        m_scroll_y_pos = m_scroll_y_point * -C_PLAY_CONFIRM_SCROLL_ITV;
        m_deck_sel_no = m_scroll_y_point;

        int music_id = m_music_tbl[m_music_sel_no];
        m_title_render.sprite = m_music_title.GetIdToSprite(music_id);

        m_scroll_speed = 0.0f;
        ScrollCalc(0.0f);

        m_sprite_change_tbl[7].m_sprite_change_list[0].SetSprite(m_music_len_change_tbl[m_music_len_no]);

        int head_skill_lv = 0;
        int body_skill_lv = 0;
        if (!user_meta.selectUserDeck.headUserAvatarParts.skillMax)
        {
            head_skill_lv = user_meta.selectUserDeck.headUserAvatarParts.skillLv;
        }
        if (!user_meta.selectUserDeck.bodyUserAvatarParts.skillMax)
        {
            body_skill_lv = user_meta.selectUserDeck.bodyUserAvatarParts.skillLv;
        }
        int member_id = user_meta.selectUserDeck.userAvatarMember.avatarMemberId;

        for (i = 0; i < m_play_confirm_scroll_btn_scr_tbl.Length; i++) {
            m_play_confirm_scroll_btn_scr_tbl[i].SetTextEnable(true);
            m_play_confirm_scroll_btn_scr_tbl[i].SetFriendLv(head_skill_lv, body_skill_lv);
            m_play_confirm_scroll_btn_scr_tbl[i].SetFriendWakuColor2(member_id);
            m_play_confirm_scroll_btn_scr_tbl[i].SetGuestData(user_meta);
            if ((m_sprite_tbl[m_guest_sel_no + 6] != null)) {
                m_play_confirm_scroll_btn_scr_tbl[i].m_avatar_sprite_tbl[1].sprite = m_sprite_tbl[m_guest_sel_no + 6];
            }
        }
        m_main_menu.SetSubTitleNow(26, true);

        SetPlayConfirmButtonView();

    }

    /// <summary>
    /// Returns from the deck list to the guest list. It reverses the open animation, stores the
    /// chosen deck and restores the guest scroll state saved at index 2.
    /// </summary>
    private void PlayConfirmCloseGuest() {
        int i;

        m_ae_tbl[0].ReversePlay();
        m_gui_base_not_init_tbl[4].Close();
        m_gui_base_not_init_tbl[3].Open();

        m_play_confirm_scroll_obj_tbl[2].SetActive(false);
        TortezaMenuData.UseDeckNo = m_scroll_y_point + 1;

        m_scroll_y_pos = m_scroll_old_pos[2];
        m_scroll_ofs = 0.0f;
        m_scroll_y_point = m_scroll_old_point[2];
        m_scroll_speed = 0.0f;
        ScrollCalc(0.0f);

        // Each button's text is disabled, and its player and guest data are closed.
        for (i = 0; i < m_play_confirm_scroll_btn_scr_tbl.Length; i++) {
            m_play_confirm_scroll_btn_scr_tbl[i].SetTextEnable(false);
            m_play_confirm_scroll_btn_scr_tbl[i].ClosePlayerData();
            m_play_confirm_scroll_btn_scr_tbl[i].CloseGuestData();
        }

        // The three deck-list objects get their x reset to 0, because ScrollCalc moves them along
        // x by the offset while the deck list is active.
        for (i = 0; i < 3; i++) {
            var pp = m_play_confirm_scroll_obj_tbl[i].transform.localPosition;
            pp.x = 0.0f;
            m_play_confirm_scroll_obj_tbl[i].transform.localPosition = pp;
        }

        m_main_menu.SetSubTitleNow(17, true);

        SetGuestButtonView();
    }

    /// <summary>
    /// Reverses the deck-list animation and clears each button's data. No scroll state is restored
    /// here.
    /// </summary>
    private void PlayConfirmClose() {
        int i;

        m_ae_tbl[0].ReversePlay();
        m_gui_base_not_init_tbl[4].Close();

        for (i = 0; i < m_play_confirm_scroll_btn_scr_tbl.Length; i++) {
            m_play_confirm_scroll_btn_scr_tbl[i].SetTextEnable(false);
            m_play_confirm_scroll_btn_scr_tbl[i].ClosePlayerData();
            m_play_confirm_scroll_btn_scr_tbl[i].CloseGuestData();
        }
    }

    /// <summary>
    /// Adds speed to both the position and the offset, optionally eases toward the nearest step,
    /// and applies the auto target. It then converts offset into point steps, clamps, moves the
    /// slots and the scroll bar, and refreshes the buttons when the point changed.
    /// </summary>
    private void ScrollCalc(float speed, bool auto = false) {
        int i;
        float val = speed;
        bool Change = false;

        int t;
        // t selects the list. For m_mode_no 1 or 3, game mode 10 gives movies, 11 gives guests, 12
        // gives the deck list and anything else gives music. For mode 0, m_live_all_mode 6 gives
        // guests, 7 gives decks and anything else gives music. Any other m_mode_no returns with
        // nothing changed.
        if (m_mode_no == 1 || m_mode_no == 3) {
            if (m_game_mode == 10) {
                t = 1;
            } else if (m_game_mode == 11) {
                t = 2;
            } else if (m_game_mode == 12) {
                t = 3;
            } else {
                t = 0;
            }
        } else if (m_mode_no == 0) {
            if (m_live_all_mode == 6) {
                t = 2;
            } else if (m_live_all_mode == 7) {
                t = 3;
            } else {
                t = 0;
            }
        } else {
            return;
        }

        float ITV;
        int SCROLL_MAX;

        // SCROLL_MAX is the highest top point. Most lists stop at count − 1, while the guest list
        // stops at count − 3 (m_guest_max 5 gives 2). Empty or short lists are raised to 0.
        if (t == 0) {
            ITV = C_MUSIC_SCROLL_ITV;
            SCROLL_MAX = m_music_max - 1;
            if (SCROLL_MAX < 0) {
                SCROLL_MAX = 0;
            }
        } else if (t == 1) {
            ITV = C_MOVIE_SCROLL_ITV;
            SCROLL_MAX = m_movie_max - 1;
            if (SCROLL_MAX < 0) {
                SCROLL_MAX = 0;
            }
        } else if(t == 2) {
            ITV = C_GUEST_SCROLL_ITV;
            SCROLL_MAX = m_guest_max - 3;
            if (SCROLL_MAX < 0) {
                SCROLL_MAX = 0;
            }
        } else {
            ITV = C_PLAY_CONFIRM_SCROLL_ITV;
            SCROLL_MAX = m_deck_max - 1;
            if (SCROLL_MAX < 0) {
                SCROLL_MAX = 0;
            }
        }

        // Position and offset move together. The offset is the part of the position not yet turned
        // into whole steps of m_scroll_y_point.
        m_scroll_y_pos += val;
        m_scroll_ofs += val;

        // When snapping is requested and this frame's move is under 5, the offset is eased toward
        // the nearest step. It moves 20% of the remaining distance per call and jumps the last 2
        // units. With ITV 100, an offset of 30 becomes 24, and an offset of 70 becomes 76.
        if (m_scroll_ofs_zero) {
            if (Mathf.Abs(val) < 5.0f) {
                float absv = Mathf.Abs(m_scroll_ofs);
                float sign;

                if (m_scroll_ofs < 0.0f) {
                    sign = -1.0f;
                } else {
                    sign = 1.0f;
                }

                if (absv < ITV * 0.5f) {	//0に近づけ
                    if (absv > 2.0f) {
                        val = absv * -0.2f * sign;
                    } else {
                        val = -absv * sign;
                    }
                } else {					//ITVに近づけ
                    if ((ITV - absv) > 2.0f) {
                        val = (ITV - absv) * 0.2f * sign;
                    } else {
                        val = (ITV - absv) * sign;
                    }
                }
                m_scroll_y_pos += val;
                m_scroll_ofs += val;

                if (m_scroll_ofs == 0.0f) {
                    m_scroll_ofs_zero = false;
                }
            }
        }

        // In auto mode, once the position is within 5 of m_scroll_target_pos it jumps onto the
        // target with a zero offset. The point is then set to m_music_sel_no whichever list is
        // active.
        if (auto) {
            float check_val = m_scroll_target_pos - m_scroll_y_pos;
            if (Mathf.Abs(check_val) < 5.0f) {
                m_scroll_y_pos = m_scroll_target_pos;
                m_scroll_ofs = 0.0f;
                m_scroll_y_point = m_music_sel_no;
                Change = true;
            }
        }

        // All lists except the deck list grow toward positive y. The top clamp sets everything to
        // 0 and raises Change only if the point was not already 0.
        if (t != 3) {
            if (m_scroll_y_pos < 0.0f) {
                m_scroll_y_pos = 0.0f;
                m_scroll_ofs = 0.0f;
                m_scroll_speed = 0.0f;
                if (m_scroll_y_point != 0) {
                    Change = true;
                }
                m_scroll_y_point = 0;
            }

            // Each whole ITV of offset moves the point by one and keeps the remainder. With ITV
            // 100, an offset of 250 gives point + 2 and offset 50, and −130 gives point − 1 and
            // offset −30.
            while (Mathf.Abs(m_scroll_ofs) >= ITV) {
                if (m_scroll_ofs >= ITV) {
                    m_scroll_y_point++;
                    m_scroll_ofs -= ITV;
                    Change = true;
                } else if (m_scroll_ofs <= -ITV) {
                    m_scroll_y_point--;
                    m_scroll_ofs += ITV;
                    Change = true;
                }
            }

            // The bottom clamp applies only once the point has reached SCROLL_MAX and the position
            // has passed point × ITV. That position is pinned, and the offset and speed stop.
            if (m_scroll_y_point >= SCROLL_MAX) {
                if (m_scroll_y_pos > ITV * m_scroll_y_point) {
                    m_scroll_y_pos = ITV * m_scroll_y_point;
                    m_scroll_ofs = 0.0f;
                    m_scroll_speed = 0.0f;
                }
            }
        } else {
            // The deck list is mirrored. The position is clamped to at most 0, and a positive
            // offset decrements the point, so moving toward negative y advances through the decks.
            if (m_scroll_y_pos > 0.0f) {
                m_scroll_y_pos = 0.0f;
                m_scroll_ofs = 0.0f;
                m_scroll_speed = 0.0f;
                if (m_scroll_y_point != 0) {
                    Change = true;
                }
                m_scroll_y_point = 0;
            }

            while (Mathf.Abs(m_scroll_ofs) >= ITV) {
                if (m_scroll_ofs >= ITV) {
                    m_scroll_y_point--;
                    m_scroll_ofs -= ITV;
                    Change = true;
                } else if (m_scroll_ofs <= -ITV) {
                    m_scroll_y_point++;
                    m_scroll_ofs += ITV;
                    Change = true;
                }
            }

            if (m_scroll_y_point >= SCROLL_MAX) {
                if (m_scroll_y_pos < -ITV * m_scroll_y_point) {
                    m_scroll_y_pos = -ITV * m_scroll_y_point;
                    m_scroll_ofs = 0.0f;
                    m_scroll_speed = 0.0f;
                }
            }
        }

        // Slot objects are shifted by the offset only; the point decides which entries they show.
        // Music campaign text is refreshed on every call, while the button view is refreshed only
        // when Change is set.
        if (t == 0) {
            for (i = 0; i < 6; i++) {
                var pp = m_music_obj_tbl[i].transform.localPosition;
                pp.y = m_scroll_ofs;
                m_music_obj_tbl[i].transform.localPosition = pp;
            }
            if (Change) {
                SetMusicButtonView();
            }
			SetMusicButtonCampaign();
        } else if (t == 1) {
            for (i = 0; i < 4; i++) {
                var pp = m_movie_obj_tbl[i].transform.localPosition;
                pp.y = m_scroll_ofs;
                m_movie_obj_tbl[i].transform.localPosition = pp;
            }
            if (Change) {
                SetMovieButtonView();
            }

        } else if(t == 2){
            for (i = 0; i < 6; i++) {
                var pp = m_guest_obj_tbl[i].transform.localPosition;
                pp.y = m_scroll_ofs;
                m_guest_obj_tbl[i].transform.localPosition = pp;
            }
            if (Change) {
                SetGuestButtonView();
            }
        } else {
            // On the deck list, a step change while snapping jumps straight onto the exact step
            // and clears the flag, instead of waiting for the offset to reach 0.
            if (Change && m_scroll_ofs_zero) {
                m_scroll_ofs = 0.0f;
                m_scroll_y_pos = -ITV * m_scroll_y_point;
                m_scroll_speed = 0.0f;
                m_scroll_ofs_zero = false;
            }
            for (i = 0; i < 3; i++) {
                var pp = m_play_confirm_scroll_obj_tbl[i].transform.localPosition;
                pp.x = m_scroll_ofs;
                m_play_confirm_scroll_obj_tbl[i].transform.localPosition = pp;
            }
            if (Change) {
                SetPlayConfirmButtonView();
            }
        }

        // Maps the music position linearly onto the bar thumb, from y 300 at the top to −300 at
        // SCROLL_MAX × ITV. With SCROLL_MAX 4 and ITV 100, position 100 gives 300 − 0.25 × 600 =
        // 150. The division runs only when m_music_max > 1, so SCROLL_MAX is at least 1 there.
        if (t == 0) {
            var pp = m_obj_tbl[0].transform.localPosition;
            pp.y = 0.0f;
            bool up_flg = false;
            bool down_flg = false;
            bool tail_up = false, tail_down = false;
            float val2 = (SCROLL_MAX) * ITV;
            if (m_music_max > 1) {
                up_flg = true;
                down_flg = true;

                pp.y = 300.0f - (m_scroll_y_pos / val2) * 600.0f;

                // Each tail object is shown only while the thumb is not pinned at that end. A list
                // of one entry hides the thumb, its partner object and both tails.
                if (pp.y >= 300.0f) {
                    pp.y = 300.0f;
                    tail_up = false;
                } else {
                    tail_up = true;
                }

                if (pp.y <= -300.0f) {
                    pp.y = -300.0f;
                    tail_down = false;
                } else {
                    tail_down = true;
                }
            }

            m_obj_tbl[0].transform.localPosition = pp;
            m_obj_tbl[0].SetActive(up_flg);
            m_obj_tbl[3].SetActive(down_flg);

            m_obj_tbl[5].SetActive(tail_up);
            m_obj_tbl[6].SetActive(tail_down);

        } else if (t == 1) {
            // Uses the same mapping for movies, with range ±218. Object 4 is the thumb, object 11
            // its partner, and objects 9 and 10 are the tails.
            var pp = m_obj_tbl[4].transform.localPosition;
            pp.y = 0.0f;
            bool up_flg = false;
            bool down_flg = false;
            bool tail_up = false, tail_down = false;
            float val2 = (SCROLL_MAX) * ITV;
            if (m_movie_max > 1) {
                up_flg = true;
                down_flg = true;

                pp.y = 218.0f - (m_scroll_y_pos / val2) * 436.0f;

                if (pp.y >= 218.0f) {
                    pp.y = 218.0f;
                    tail_up = false;
                } else {
                    tail_up = true;
                }

                if (pp.y <= -218.0f) {
                    pp.y = -218.0f;
                    tail_down = false;
                } else {
                    tail_down = true;
                }
            }
            m_obj_tbl[4].transform.localPosition = pp;
            m_obj_tbl[4].SetActive(up_flg);
            m_obj_tbl[11].SetActive(down_flg);

            m_obj_tbl[9].SetActive(tail_up);
            m_obj_tbl[10].SetActive(tail_down);
        } else if(t == 2) {
            // Uses the same mapping for guests, with range ±263 and no tails. It is guarded by
            // m_guest_max > 3 so that SCROLL_MAX is at least 1. The deck list has no bar.
            var pp = m_obj_tbl[12].transform.localPosition;
            pp.y = 0.0f;
            bool up_flg = false;
            bool down_flg = false;
            bool tail_up = false, tail_down = false;
            float val2 = (SCROLL_MAX) * ITV;
            if (m_guest_max > 3) {
                up_flg = true;
                down_flg = true;

                pp.y = 263.0f - (m_scroll_y_pos / val2) * 526.0f;

                if (pp.y >= 263.0f) {
                    pp.y = 263.0f;
                    tail_up = false;
                } else {
                    tail_up = true;
                }

                if (pp.y <= -263.0f) {
                    pp.y = -263.0f;
                    tail_down = false;
                } else {
                    tail_down = true;
                }
            }
            m_obj_tbl[12].transform.localPosition = pp;
            m_obj_tbl[12].SetActive(up_flg);
            m_obj_tbl[13].SetActive(down_flg);
        }
    }

    /// <summary>
    /// Fills the music slots from the top visible entry. In the C_SOLVARIO_LOOP_RAND_MIN mode it
    /// draws from the saved music point rather than the live one. Slots 0-4 hold up to five
    /// entries. Outside mode 6 only one is filled.
    /// </summary>
    private void SetMusicButtonView() {
		int scroll;
        if (m_game_mode != C_SOLVARIO_LOOP_RAND_MIN) {
            scroll = m_scroll_y_point;
        } else {
            scroll = m_scroll_old_point[0];
        }

        int i;
        int music_id;
        int loop;

        // Only the remaining entries are drawn. With m_music_max 7 and scroll 4, three slots are
        // filled and slots 3 and 4 are hidden.
        loop = m_music_max - scroll;
        if (loop > 5) {
            loop = 5;
        }

        if (m_game_mode != 6) {
            loop = 1;
        }

        for (i = 0; i < loop; i++) {
            m_music_obj_tbl[i].SetActive(true);
            m_live_music_scr[i].SetTextAllEnable(true);
            // Slot i shows entry scroll + i, together with that entry's area from
            // m_music_area_tbl.
            music_id = m_music_tbl[i + scroll];
            SetMusicText(i, music_id, m_music_area_tbl[i + scroll]);
            m_live_music_scr[i].SetIdTitle(music_id);
            m_live_music_scr[i].SetId((i + scroll));
        }

        for (i = loop; i < 5; i++) {
            m_music_obj_tbl[i].SetActive(false);
            m_live_music_scr[i].SetTextAllEnable(false);
        }

        // Slot 5 is filled with entry scroll − 1 and is always left active. At the top it repeats
        // entry 0 with area 0.
        if (scroll == 0) {
            music_id = m_music_tbl[0];
            SetMusicText(5, music_id, 0);
            m_live_music_scr[5].SetIdTitle(music_id);
            m_live_music_scr[5].SetId(0);
        } else {
            music_id = m_music_tbl[scroll - 1];
            SetMusicText(5, music_id, scroll - 1);
            m_live_music_scr[5].SetIdTitle(music_id);
            m_live_music_scr[5].SetId((scroll - 1));
        }
        m_music_obj_tbl[5].SetActive(true);
        m_live_music_scr[5].SetTextAllEnable(true);
    }

    /// <summary>
    /// Looks up the music master by id and the item matching the current game type, length and
    /// difficulty. It then finds the player's record for that item and writes cost, BPM, note level
    /// and ranks into slot no.
    /// </summary>
    private void SetMusicText(int no, int id, int areaid) {
        string str;

        //楽曲マスター
        qualanex.entity.Music music = m_music_list.Find(i => i.id == id);

        //レベル
        //ゲームモード区分 フル or ショート
        //バトルレベル
        qualanex.entity.MusicItem music_item = music.musicItemList.Find(i => (i.type == m_game_no_change_tbl[m_game_no]) && (i.musicType == m_music_len_change_tbl[m_music_len_no]) && (i.defficulty == m_diff_no));


        //楽曲プレイ情報

        qualanex.entity.UserMusicItem user_music = null;

        // The player's record is searched only when both the record list and the matching item
        // exist. Otherwise entry_flg ends up false.
        if (m_area_response.userMusicItemList != null && music_item != null)
        {
            user_music = m_area_response.userMusicItemList.Find(i => i.musicItemId == music_item.id);
        }

        bool entry_flg;
        if (user_music == null)
        {
            entry_flg = false;
        }
        else
        {
            entry_flg = true;
        }

        // Without a matching item, nothing is written, so the slot keeps whatever text it already
        // had.
        if (music_item == null) {
            return;
        }
        // CpCost: 2012/01/05

        if (TortezaMenuData.EventChallengeLiveFlg) {
            // During an event challenge, the cost comes from the mission matching
            // SelEventChallengeId; otherwise it comes from the item. Each call overwrites
            // TortezaMenuData.SelMusicStamina, so the last slot filled decides the stored value.
            qualanex.entity.Mission mission = m_event_response.targetArea.missionList.Find(i => i.id == TortezaMenuData.SelEventChallengeId);
            m_sel_music_stamina = mission.eventCpCost;
        } else {
            m_sel_music_stamina = music_item.cpCost;
        }
        TortezaMenuData.SelMusicStamina = m_sel_music_stamina;
        str = m_sel_music_stamina.ToString();
        m_live_music_scr[no].SetText(0, str);

        //BPM
        if (music.bpmMin > 0) {
            // A positive minimum shows a range: 120 and 180 give "120-180". Otherwise only the
            // maximum is shown.
            str = music.bpmMin.ToString() + "-" + music.bpmMax.ToString();
        } else {
            str = music.bpmMax.ToString();
        }
        m_live_music_scr[no].SetText(1, str);

        //獲得POINT
        str = string.Empty;
        // Text 3 is cleared here; SetMusicCampaignText writes the campaign text into it.
        m_live_music_scr[no].SetText(3, str);



        //レベル
        int onpu = music_item.displayDefficulty;
        m_live_music_scr[no].SetOnpu(onpu);

        if (entry_flg)
        {
            // Stored ranks are turned into display indices: 5 minus the rank for the first two.
            // The total rank is scaled through (C_SOLVARIO_LOOP_RAND_MIN - rank) / 2 with integer
            // division.
            int num = 5 - user_music.bestRank;
            // For example, a stored bestRank of 1 is shown as index 4.
            m_live_music_scr[no].SetRank(0, num);
            num = 5 - user_music.bestScoreRank;
            m_live_music_scr[no].SetRank(1, num);
            num = (C_SOLVARIO_LOOP_RAND_MIN - user_music.bestTotalRank) / 2;
            m_live_music_scr[no].SetRank(2, num);
            // bestRankValue is truncated to an int and written to text 2, which is kept hidden.
            num = (int)user_music.bestRankValue;
            str = num.ToString();
            m_live_music_scr[no].SetText(2, str);
            m_live_music_scr[no].SetTextEnable(2, false);
        }
        else {
            // With no play record, all three ranks are set to −1 and text 2 is "0".
            m_live_music_scr[no].SetRank(0, -1);
            m_live_music_scr[no].SetRank(1, -1);
            m_live_music_scr[no].SetRank(2, -1);
            str = "0";
            m_live_music_scr[no].SetText(2, str);
            m_live_music_scr[no].SetTextEnable(2, false);
        }

    }

	/// <summary>
	/// Repeats the cost lookup for a slot and adds the campaign text.
	/// TortezaMenuData.SelMusicStamina gets the unhalved cost, while m_sel_music_stamina and the
	/// displayed value are halved when GetHalf(areaid) is true.
	/// </summary>
	private void SetMusicCampaignText(int no, int id, int areaid) {
		string str;
		
		//楽曲マスター
		qualanex.entity.Music music = m_music_list.Find(i => i.id == id);
		
		//レベル
		//ゲームモード区分 フル or ショート
		//バトルレベル
		qualanex.entity.MusicItem music_item = music.musicItemList.Find(i => (i.type == m_game_no_change_tbl[m_game_no]) && (i.musicType == m_music_len_change_tbl[m_music_len_no]) && (i.defficulty == m_diff_no));
		
		if (music_item == null) {
			return;
		}
		// CpCost: 2012/01/05
		if (TortezaMenuData.EventChallengeLiveFlg) {
			qualanex.entity.Mission mission = m_event_response.targetArea.missionList.Find(i => i.id == TortezaMenuData.SelEventChallengeId);
			m_sel_music_stamina = mission.eventCpCost;
		} else {
			m_sel_music_stamina = music_item.cpCost;
		}
		TortezaMenuData.SelMusicStamina = m_sel_music_stamina;
		
		if (GetHalf(areaid)) {
			// Integer division rounds down, so a cost of 15 is shown as 7.
			m_sel_music_stamina = m_sel_music_stamina / 2;
		}
		str = m_sel_music_stamina.ToString();
		m_live_music_scr[no].SetText(0, str);

		str = GetCampaignText(areaid);
		m_live_music_scr[no].SetText(3, str);
	}

    /// <summary>
    /// Sets the active state of all six music slots except index no; the default of −1 matches
    /// none. Text is disabled on every affected slot, even when flg is true.
    /// </summary>
    private void MusicButtonEnable(bool flg, int no = -1) {
        for (int i = 0; i < 6; i++) {
            if (no != i) {
                m_music_obj_tbl[i].SetActive(flg);
                m_live_music_scr[i].SetTextAllEnable(false);
            }
        }
    }

    private void SetMovieButtonView() {
        int loop;
        // At most three entries are drawn from the current point, so with m_movie_max 5 and point
        // 4, one slot is filled and two are hidden.
        loop = m_movie_max - m_scroll_y_point;
        if (loop > 3) {
            loop = 3;
        }

        int m_movie_id = m_scroll_y_point;
		const int C_MOVIE_PATTERN_NUM = 3;

        for (int i = 0; i < loop; i++) {
            m_movie_obj_tbl[i].SetActive(true);
			int movie_id = i + m_movie_id;
            m_live_movie_scr[i].SetId(i + m_movie_id);
            m_live_movie_scr[i].SetSpecial(-1);

			// A missing thumbnail falls back to the sprite for id 0.
			Sprite sp = m_movie_samuneiru_list.GetIdToSprite(m_movie_tbl_list[movie_id].id);
			if (sp == null) {
				sp = m_movie_samuneiru_list.GetIdToSprite(0);
			}
			m_live_movie_scr[i].SetSamuneSprite(sp); 
            SetMovieText(i, movie_id);
			SetBtnEventTime(i, movie_id);
        }

        for (int i = loop; i < C_MOVIE_PATTERN_NUM; i++) {
            m_movie_obj_tbl[i].SetActive(false);
            m_live_movie_scr[i].SetTextAllEnable(false);
            m_live_movie_scr[i].SetSpecial(-1);
        }

        // Slot 3 holds the entry before the top one. At the top it repeats entry 0, and only the
        // other branch replaces its thumbnail.
        if (m_movie_id == 0) {
			int movie_id = 0;
            m_live_movie_scr[3].SetId(movie_id);
            SetMovieText(3, movie_id);
			SetBtnEventTime(3, movie_id);
        } else {
			int movie_id = m_movie_id - 1;
            m_live_movie_scr[3].SetId(movie_id);
            SetMovieText(3, movie_id);
			SetBtnEventTime(3, movie_id);

			Sprite sp = m_movie_samuneiru_list.GetIdToSprite(m_movie_tbl_list[movie_id].id);
			if (sp == null) {
				sp = m_movie_samuneiru_list.GetIdToSprite(0);
			}
			m_live_movie_scr[3].SetSamuneSprite(sp);
        }


        // Slot 3 is always left active, and its special mark is reset to −1 like every other slot.
        m_movie_obj_tbl[3].SetActive(true);
        m_live_movie_scr[3].SetSpecial(-1);
    }
}
