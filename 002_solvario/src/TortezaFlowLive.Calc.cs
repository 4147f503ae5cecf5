/*
 * Runs one frame of the live screen's logic as several state machines that share fields across
 * frames: m_mode_no picks the layout, m_game_mode steps through server requests, dialogs and the
 * scroll-list panels, and m_live_all_mode steps through the city, mission, music, movie, guest and
 * deck panels of mode 0, with tutorial steps advanced alongside. When m_game_mode is 22, the frame
 * only advances m_play_game_wait_flow. That flow loads the note sequence, title texture,
 * background textures and penlight bundles one at a time through the single m_asset_loader, then
 * calls SetGamePlayData. Otherwise the frame handles button hits and back navigation, then
 * scrolling and panel updates, then the request/dialog states, and finally the web view, popup,
 * relogin and touch-stopper housekeeping. Leaving the screen is signalled by setting
 * m_next_flow_no and m_out_wait_flg, usually together with stopping model capture loads.
 */
using UnityEngine;
using System.Collections.Generic;
using qualanex;
using qualanex.entity;
using qualanex.response;

/// <summary>
/// ライブモーダル
/// </summary>
public partial class TortezaFlowLive : TortezaFlowBase
{
    /// <summary>
    /// Overrides the base flow's Calc. The body has a fixed order: two early returns (texture wait,
    /// play-start loading), then input and back navigation, then the per-mode panel logic, then the
    /// communication states keyed on m_game_mode, then shared effects. Because the communication
    /// states run after the panel logic, a mode change made by a panel in this frame can already be
    /// acted on further down in the same call.
    /// </summary>
    protected override void Calc()
    {
        // Result of the button hit test. A negative value means nothing was hit. Values 0 to 5 are
        // menu tabs resolved through m_next_tbl, and 9999 is the back button. Any other
        // non-negative value is used directly as the next flow number.
        int hit_no = 0;
        // Scratch index filled from the slot scripts' GetPress, GetClick, GetDetailBtn and
        // GetNextFlow, where a negative or zero value (depending on the call) means no event this
        // frame.
        int p = 0;
        // Holds the index of the music slot that is being long-pressed, so ViewHighScore can be
        // told which entry to show once the press timer passes its threshold.
        int q = 0;
        // Set when a tab or next-flow button was accepted this frame; it gates the BGM restore and
        // the screen-exit setup further down.
        bool next_end_flg = false;
        // Pointer position converted to world space once per frame; both scroll panels compare its
        // y value with the values from previous frames.
        Vector3 mask_pos;
        string wk_str;

        //選択中の楽曲データ
        Movie select_movie_data = TortezaMenuData.LiveSelMovieData;

        // In mode 0 this is overwritten below with TortezaMenuData.LiveMusicTblNo, so it is only the
        // scrolled selection in modes 1 and 3.
        int live_music_sel_no = m_music_sel_no;
        // Read once per frame, so the tutorial branches below all compare against the same chapter
        // even if SetTutorialChapterNo(700) is called partway through the frame. The values tested
        // are 100, 200, 400/500 and 600/650.
        int chapter_no = TortezaMenuData.GetTutorialChapterNo();

        //カードテクスチャ読み込み待ち
        if (TortezaMenuData.CommonTexReqFlg)
        {
            // Nothing else runs while the shared card textures are still requested, including
            // input, capture and communication, so every state simply resumes on the first frame
            // after loading ends.
            return;
        }

        //カードテクスチャ読み込みリクエスト
        if (m_card_tex_list == null)
        {
            // Fetched lazily on the first frame after the texture wait, and only while the field
            // is still null, so the list is requested at most once per screen instance.
            m_card_tex_list = TortezaCardListAsset.GetCardList();
        }

        //簡単な見分けのため追加
        if (m_mode_no == 0)
        {
            // Example: if the all-live music panel stored table index 3 in LiveMusicTblNo,
            // play-start step 4 looks up m_music_tbl[3] rather than the scroll-list selection.
            live_music_sel_no = TortezaMenuData.LiveMusicTblNo;
        }

        //連続キャプチャ処理
        if (m_capture_flg && !m_capture_stop_flg)
        {
            //楽曲を選択したらブレーク
            bool wait_break = false;

            // wait_break marks guest selection (m_game_mode 11 in the scroll-list modes,
            // m_live_all_mode 6 in mode 0). During guest selection avatar captures must keep
            // loading, so a tap there does not pause them.
            if (m_mode_no == 1 || m_mode_no == 3)
            {
                if (m_game_mode == 11)
                {
                    wait_break = true;
                }
            }
            else if (m_mode_no == 0)
            {
                if (m_live_all_mode == 6)
                {
                    wait_break = true;
                }
            }

            //結合以外でブレーク
            if (!wait_break)
            {
                //画面タップ中止
                if (Input.GetMouseButton(0))
                {
                    // Each frame the pointer is held, the countdown is reset to 1 second and
                    // loading is stopped again. The restart countdown therefore starts only after
                    // release. Example: at 60 frames per second, deltaTime is about 0.0167, so
                    // LoadRestart fires roughly 60 frames after the finger lifts.
                    m_capture_calc_timer = 1.0f;
                    m_model_capture.LoadStop();
                }
                else
                {
                    //スキャン中断中（タップ以外でここに来る場合は読み込みに失敗してる）
                    if (m_model_capture.GetLoadStopFlg())
                    {
                        //再開カウント
                        m_capture_calc_timer -= Time.deltaTime;
                        // The countdown only runs while the capture reports it is stopped. Once
                        // the timer drops below zero, each later frame calls LoadRestart until
                        // GetLoadStopFlg turns false.
                        if (m_capture_calc_timer < 0.0f)
                        {
                            m_model_capture.LoadRestart();
                        }
                    }
                }
            }
            else
            {
                //再開判定はありえるのであえて入れておく
                if (m_model_capture.GetLoadStopFlg())
                {
                    // In guest selection there is no delay: the timer is set below zero so the
                    // following check always passes, and a stopped capture is restarted in the
                    // same frame.
                    m_capture_calc_timer = -1.0f;
                    if (m_capture_calc_timer < 0.0f)
                    {
                        m_model_capture.LoadRestart();
                    }
                }
            }
        }

        //プレイ開始
        if (m_game_mode == 22)
        {
            // Blocks touches for the whole loading sequence. The block is lifted at the end of
            // Calc only when m_game_mode is not 22, 13 or 14 and no exit is pending.
            m_touch_stopper_obj.SetActive(true);
            //ムービー繰り返し選択中の対応
            Movie mv = null;
            // The movie for the selected live is resolved every frame because background step 10
            // reads its livePlaceId. In modes 1 and 3 it comes from the scroll list's selected
            // movie; in mode 0 it comes from the menu data.
            if (m_mode_no == 1 || m_mode_no == 3)
            {
                mv = m_movie_tbl_list[m_movie_sel_no];
            }
            else if (m_mode_no == 0)
            {
                mv = TortezaMenuData.LiveSelMovieData;
            }

            switch (m_play_game_wait_flow)
            {
                // Step 0 only moves to step 1, so the loading begins one frame after play start is
                // entered.
                case 0:
                    m_play_game_wait_flow = 1;
                    break;
                case 1:
                    if (m_mode_no == 1 || m_mode_no == 3)
                    {
                        // The sequence file name is built from the movie's music file name plus
                        // the game-type suffix m_game_str_tbl[m_game_no], the difficulty suffix
                        // m_dif_str_tbl[m_diff_no] and ".txt".
                        m_asset_loader.FileName = m_movie_tbl_list[m_movie_sel_no].musicFileName + m_game_str_tbl[m_game_no] + m_dif_str_tbl[m_diff_no] + ".txt";
                    }
                    else if (m_mode_no == 0)
                    {
                        m_asset_loader.FileName = select_movie_data.musicFileName + m_game_str_tbl[m_game_no] + m_dif_str_tbl[m_diff_no] + ".txt";
                    }
                    else
                    {
                        //オーディション処理へ
                    }

                    // This pattern repeats in each asset step. If ExistsCheck finds the file
                    // locally, LocalLoadBundle is called and the flow moves to a state that waits
                    // for loading. Otherwise a download starts and the flow moves to a state that
                    // waits for it. That state then local-loads and joins the same waiting state.
                    // Because FileName is a single shared property, only one asset is in flight at
                    // a time.
                    if (!m_asset_loader.ExistsCheck(m_asset_loader.FileName))
                    {
                        m_asset_loader.DownloadBundle(true);
                        m_play_game_wait_flow = 3;
                    }
                    else
                    {
                        m_asset_loader.LocalLoadBundle();
                        m_play_game_wait_flow = 2;
                    }
                    break;
                case 2:
                    // ExistsFileFlg false means the local load found no file. In that case a
                    // one-button "not found" dialog is opened, m_game_mode returns to 12 and the
                    // flow is reset to 0, so the next play start reloads from the beginning.
                    if (m_asset_loader.ExistsFileFlg)
                    {
                        if (m_asset_loader.GetLoadComp())
                        {
                            // CreateTextData is only called after GetLoadComp reports completion.
                            // The text is then parsed into song data, and the song data yields the
                            // list of penlight asset names that steps 16 to 18 fetch.
                            m_seq_text = m_asset_loader.CreateTextData();
                            m_play_game_wait_flow = 4;

                            //ペンライト名取得
                            solvario.CsySeqData ssd = new solvario.CsySeqData();
                            ssd.NoteData = m_seq_text;
                            ssd.ParseSongData();
                            m_song_data = ssd.SongData;
                            m_penlight_name_list = solvario.penlight.BelvevexPenlightModule.GetAssetList(m_song_data);

                            // The penlight counters are reset for every play start. If the asset
                            // list is null, the maximum stays 0 and step 16 moves straight on to
                            // the final step 19.
                            m_penlight_load_no = 0;
                            m_penlight_load_max = 0;
                            if (m_penlight_name_list != null)
                            {
                                m_penlight_load_max = m_penlight_name_list.Count;

                                for (int ii = 0; ii < m_penlight_load_max; ii++)
                                {
                                    Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$$$$$$ penlight name:" + m_penlight_name_list[ii]);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Dialog type 0 with button type 1 and button texture 0 gives a
                        // single-button notice. The same setup is repeated for every load failure
                        // in this flow.
                        m_dialog_manager.SetDialogType(0);
                        m_dialog_manager.SetButtonType(1);
                        m_dialog_manager.SetTitle(0);
                        m_dialog_manager.SetButtonTex(0, 0);
                        m_dialog_manager.SetTextCanvasParentFalse(true);
                        m_dialog_manager.SetText(m_asset_loader.FileName + " is not found.");
                        m_dialog_manager.Open();
                        m_game_mode = 12;
                        m_play_game_wait_flow = 0;
                        Debug.Log("seq text not found!!! filename:" + m_asset_loader.FileName);
                    }
                    break;
                case 3:
                    // DownloadCompFlg is polled every frame; until it is set, the flow stays in
                    // step 3. A finished but failed download (GetDlOk false) ends in the same
                    // not-found dialog as a missing local file.
                    if (m_asset_loader.DownloadCompFlg)
                    {
                        if (m_asset_loader.GetDlOk())
                        {
                            m_asset_loader.LocalLoadBundle();
                            m_play_game_wait_flow = 2;
                        }
                        else
                        {
                            m_dialog_manager.SetDialogType(0);
                            m_dialog_manager.SetButtonType(1);
                            m_dialog_manager.SetTitle(0);
                            m_dialog_manager.SetButtonTex(0, 0);
                            m_dialog_manager.SetTextCanvasParentFalse(true);
                            m_dialog_manager.SetText(m_asset_loader.FileName + " is not found.");
                            m_dialog_manager.Open();
                            m_game_mode = 12;
                            m_play_game_wait_flow = 0;
                            Debug.Log("seq text not found!!! filename:" + m_asset_loader.FileName);
                        }
                    }
                    break;
                case 4:
                    // Both lookups use List.Find, which returns the first element matching the
                    // predicate. The music is matched by id, and the item by game type, length
                    // type and difficulty, mapped through the two change tables.
                    Music msc_data = m_music_list.Find(delegate(Music i) { return i.id == m_music_tbl[live_music_sel_no]; });
                    MusicItem msc_item_data = msc_data.musicItemList.Find(delegate(MusicItem i) { return i.type == m_game_no_change_tbl[m_game_no] && i.musicType == m_music_len_change_tbl[m_music_len_no] && i.defficulty == m_diff_no; });

                    wk_str = string.Empty;
                    // Pads the id to at least three digits. For example, 7 becomes "007", 42
                    // becomes "042", and 123 stays "123"; ids of four or more digits are left
                    // unchanged.
                    if (msc_item_data.musicId < 10)
                    {
                        wk_str = "00" + msc_item_data.musicId.ToString();
                    }
                    else if (msc_item_data.musicId < 100)
                    {
                        wk_str = "0" + msc_item_data.musicId.ToString();
                    }
                    else
                    {
                        wk_str = msc_item_data.musicId.ToString();
                    }

                    //楽曲名テクスチャ
                    m_asset_loader.FileName = C_MUSIC_TITLE_TEX + wk_str + ".png";
                    // The title texture file is C_MUSIC_TITLE_TEX followed by the padded id and
                    // ".png". With id 7 the name ends in "007.png".
                    if (!m_asset_loader.ExistsCheck(m_asset_loader.FileName))
                    {
                        m_asset_loader.DownloadBundle(true);
                        m_play_game_wait_flow = 6;
                    }
                    else
                    {
                        m_asset_loader.LocalLoadBundle();
                        m_play_game_wait_flow = 5;
                    }
                    break;
                case 5:
                    if (m_asset_loader.ExistsFileFlg)
                    {
                        if (m_asset_loader.GetLoadComp())
                        {
                            // The title texture is kept in m_music_tex, and the flow continues
                            // directly with background loading at step 10.
                            m_music_tex = m_asset_loader.CreateTexture2D();
                            m_play_game_wait_flow = 10;
                        }
                    }
                    else
                    {
                        m_dialog_manager.SetDialogType(0);
                        m_dialog_manager.SetButtonType(1);
                        m_dialog_manager.SetTitle(0);
                        m_dialog_manager.SetButtonTex(0, 0);
                        m_dialog_manager.SetTextCanvasParentFalse(true);
                        m_dialog_manager.SetText(m_asset_loader.FileName + " is not found.");
                        m_dialog_manager.Open();
                        m_game_mode = 12;
                        m_play_game_wait_flow = 0;
                        Debug.Log("music texture not found!!! filename:" + m_asset_loader.FileName);
                    }
                    break;
                case 6:
                    if (m_asset_loader.DownloadCompFlg)
                    {
                        if (m_asset_loader.GetDlOk())
                        {
                            m_asset_loader.LocalLoadBundle();
                            m_play_game_wait_flow = 5;
                        }
                        else
                        {
                            m_dialog_manager.SetDialogType(0);
                            m_dialog_manager.SetButtonType(1);
                            m_dialog_manager.SetTitle(0);
                            m_dialog_manager.SetButtonTex(0, 0);
                            m_dialog_manager.SetTextCanvasParentFalse(true);
                            m_dialog_manager.SetText(m_asset_loader.FileName + " is not found.");
                            m_dialog_manager.Open();
                            m_game_mode = 12;
                            m_play_game_wait_flow = 0;
                            Debug.Log("music texture not found!!! filename:" + m_asset_loader.FileName);
                        }
                    }
                    break;
                case 7:
                    if (m_mode_no == 1 || m_mode_no == 3)
                    {
                        // The words file uses the movie's wordsFileName with a ".csv" extension
                        // and goes through the same local-or-download branching as the other
                        // assets.
                        m_asset_loader.FileName = m_movie_tbl_list[m_movie_sel_no].wordsFileName + ".csv";
                    }
                    else if (m_mode_no == 0)
                    {
                        m_asset_loader.FileName = select_movie_data.wordsFileName + ".csv";
                    }
                    else
                    {
                        //オーディション処理へ
                    }

                    Debug.Log(m_asset_loader.FileName);

                    if (!m_asset_loader.ExistsCheck(m_asset_loader.FileName))
                    {
                        m_asset_loader.DownloadBundle(true);
                        m_play_game_wait_flow = 9;
                    }
                    else
                    {
                        m_asset_loader.LocalLoadBundle();
                        m_play_game_wait_flow = 8;
                    }
                    break;
                case 8:
                    // A words file that is missing locally is not an error; the flow moves on to
                    // the backgrounds. A download that reports failure in step 9, however, opens
                    // the not-found dialog.
                    if (m_asset_loader.ExistsFileFlg)
                    {
                        if (m_asset_loader.GetLoadComp())
                        {
                            m_play_game_wait_flow = 10;
                        }
                    }
                    else
                    {
                        //無ければ処理を飛ばす
                        m_play_game_wait_flow = 10;
                    }
                    break;
                case 9:
                    if (m_asset_loader.DownloadCompFlg)
                    {
                        if (m_asset_loader.GetDlOk())
                        {
                            m_asset_loader.LocalLoadBundle();
                            m_play_game_wait_flow = 8;
                        }
                        else
                        {
                            m_dialog_manager.SetDialogType(0);
                            m_dialog_manager.SetButtonType(1);
                            m_dialog_manager.SetTitle(0);
                            m_dialog_manager.SetButtonTex(0, 0);
                            m_dialog_manager.SetTextCanvasParentFalse(true);
                            m_dialog_manager.SetText(m_asset_loader.FileName + " is not found.");
                            m_dialog_manager.Open();
                            m_game_mode = 12;
                            m_play_game_wait_flow = 0;
                            Debug.Log("music texture not found!!! filename:" + m_asset_loader.FileName);
                        }
                    }
                    break;

                //------------------ 背景
                case 10:
                    // Background names combine the live place of the selected movie with the
                    // avatar id of the deck leader. GetDeckLeaderColorNo receives a 1-based deck
                    // number (m_deck_sel_no + 1), and its result is used as an index into the
                    // avatar member list.
                    List<AvatarMember> card_data = TortezaMenuData.GetAvatarMemberList();
                    string df_area_id_str = string.Empty;
                    string df_avatar_id_str = string.Empty;
                    int df_area_id = 0;
                    int df_avatar_id = 0;
                    int deck_leader_num = TortezaMenuData.GetDeckLeaderColorNo(m_deck_sel_no + 1);
                    df_area_id = mv.livePlaceId;
                    // Pads the place id to three digits. For example, 5 becomes "005", 42 becomes
                    // "042", and 150 stays "150".
                    if (df_area_id >= 100)
                    {
                        df_area_id_str = df_area_id.ToString();
                    }
                    else if (df_area_id >= 10)
                    {
                        df_area_id_str = "0" + df_area_id.ToString();
                    }
                    else
                    {
                        df_area_id_str = "00" + df_area_id.ToString();
                    }

                    df_avatar_id = card_data[deck_leader_num].id;
                    // Pads the avatar id to two digits. For example, 3 becomes "03", and 12 stays
                    // "12".
                    if (df_avatar_id >= 10)
                    {
                        df_avatar_id_str = df_avatar_id.ToString();
                    }
                    else
                    {
                        df_avatar_id_str = "0" + df_avatar_id.ToString();
                    }

                    //背景(手前)
                    m_bg_tex_name = "bg_" + df_area_id_str + "_" + df_avatar_id_str + "_";
                    // Worked example: place 5 and avatar 3 give the prefix "bg_005_03_", so this
                    // step loads "bg_005_03_top.png" and step 13 loads "bg_005_03_stage.png".
                    m_asset_loader.FileName = m_bg_tex_name + "top.png";
                    Debug.Log(m_asset_loader.FileName);
                    if (m_asset_loader.ExistsCheck(m_asset_loader.FileName))
                    {
                        m_asset_loader.LocalLoadBundle();
                        m_play_game_wait_flow = 11;
                    }
                    else
                    {
                        m_asset_loader.DownloadBundle(true);
                        m_play_game_wait_flow = 12;
                    }
                    break;
                case 12:
                    //ダウンロード
                    if (m_asset_loader.DownloadCompFlg)
                    {
                        // Unlike the earlier download states, this one does not check GetDlOk.
                        // After any finished download it local-loads, and step 11 treats a missing
                        // file as "no texture".
                        m_play_game_wait_flow = 11;
                        m_asset_loader.FileName = m_bg_tex_name + "top.png";
                        m_asset_loader.LocalLoadBundle();
                    }
                    break;
                //背景(手前)ロード、ビルド
                case 11:
                    // A missing foreground texture is allowed: m_background_tex_top is set to null
                    // and loading continues with the stage texture.
                    if (m_asset_loader.ExistsFileFlg)
                    {
                        if (m_asset_loader.GetLoadComp())
                        {
                            m_background_tex_top = m_asset_loader.CreateTexture2D();
                            m_play_game_wait_flow = 13;
                        }
                    }
                    else
                    {
                        m_background_tex_top = null;
                        m_play_game_wait_flow = 13;
                    }
                    break;
                //背景(ステージ)
                case 13:
                    // FileName is rebuilt from m_bg_tex_name because the loader's FileName was
                    // last set to the foreground file.
                    m_asset_loader.FileName = m_bg_tex_name + "stage.png";
                    if (m_asset_loader.ExistsCheck(m_asset_loader.FileName))
                    {
                        m_asset_loader.LocalLoadBundle();
                        m_play_game_wait_flow = 14;
                    }
                    else
                    {
                        m_asset_loader.DownloadBundle(true);
                        m_play_game_wait_flow = 15;
                    }
                    break;
                case 15:
                    //ダウンロード
                    if (m_asset_loader.DownloadCompFlg)
                    {
                        m_play_game_wait_flow = 14;
                        m_asset_loader.FileName = m_bg_tex_name + "stage.png";
                        m_asset_loader.LocalLoadBundle();
                    }
                    break;
                //背景(ステージ)ロード、ビルド
                case 14:
                    // As with the foreground, a missing stage texture leaves m_background_tex_mid
                    // null rather than stopping play start.
                    if (m_asset_loader.ExistsFileFlg)
                    {
                        if (m_asset_loader.GetLoadComp())
                        {
                            m_background_tex_mid = m_asset_loader.CreateTexture2D();
                            m_play_game_wait_flow = 16;
                        }
                    }
                    else
                    {
                        m_background_tex_mid = null;
                        m_play_game_wait_flow = 16;
                    }
                    break;
                //ペンライト読み込み
                case 16:
                    // Steps 16, 17 and 18 loop over the penlight names. A name already present
                    // locally is not loaded here; it only advances the index through step 17.
                    // Example with two names: 16 (index 0), 17, 16 (index 1), 17, 16 (index 2
                    // equals the maximum), then 19.
                    if (m_penlight_load_max > m_penlight_load_no)
                    {
                        m_asset_loader.FileName = m_penlight_name_list[m_penlight_load_no] + ".unity3d";
                        if (m_asset_loader.ExistsCheck(m_asset_loader.FileName))
                        {
                            //存在した場合は何もしない
                            m_play_game_wait_flow = 17;
                        }
                        else
                        {
                            m_asset_loader.DownloadBundle(true);
                            m_play_game_wait_flow = 18;
                        }
                    }
                    else
                    {
                        //全部読み終わったらビルドを開始
                        m_play_game_wait_flow = 19;
                    }
                    break;
                case 17:
                    //読み込む必要がなかった場合
                    m_penlight_load_no++;
                    m_play_game_wait_flow = 16;
                    break;
                case 18:
                    //ダウンロード
                    if (m_asset_loader.DownloadCompFlg)
                    {
                        // After a successful download the index advances through step 17. After a
                        // failed one the loop ends early at step 19, so any remaining penlight
                        // names are not fetched and play still starts.
                        if (m_asset_loader.GetDlOk())
                        {
                            //ペンライトは存在しなくてもローカルにキャッシュは残すのでしない
                            m_play_game_wait_flow = 17;
                        }
                        else
                        {
                            //ペンライトは認証できなくても進める
                            m_play_game_wait_flow = 19;
                        }
                    }
                    break;
                //最終処理
                case 19:
                    // SetGamePlayData is called every frame while the flow stays at 19; this
                    // switch never moves the flow out of step 19 itself.
                    SetGamePlayData();
                    break;
                default:
                    break;
            }
            //return処理に戻る
            return;
        }

        //ボタン処理
        hit_no = HitCheck();

        //終了確認
        if (m_new_challenge_in_flg && m_new_challenge_in_scr.GetTouchButton())
        {
            // Handles the popup opened at the end of Calc from NewChallengeEventFlg. Touch number
            // 0 switches the screen to mode 2 through ChangeModeCalc and starts the wipe. Any
            // other answer only plays the cancel sound, and either way the popup is closed and its
            // flag cleared.
            m_new_challenge_in_scr.Close();
            m_new_challenge_in_flg = false;
            if (m_new_challenge_in_scr.GetTouchNo() == 0)
            {
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                m_mode_no = 2;
                ChangeModeCalc();
                m_wipe_manager.SetWipeInEnable(true);
                m_wipe_manager.WipeInPlay();
            }
            else
            {
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_cancel), false);
            }
        }

        //--------------------------------------------- 常時処理

        if (hit_no >= 0)
        {
            //画面切り替え処理
            if (hit_no >= 0 && hit_no <= 5)
            {
                // A tab whose target is this same flow is ignored, so tapping the current tab
                // plays no sound and does not leave the screen.
                if (m_next_tbl[hit_no] != m_this_flow_no)
                {
                    m_next_flow_no = m_next_tbl[hit_no];
                    next_end_flg = true;
                    m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                }
                else
                {
                    //自分に飛ぶ場合 復旧時の選択曲飛びなどで対応が必要
                    //あれば別の見辛い処理になるので自分に飛ぶ場合はなしとする
                }
            }
            //前の画面は独自処理
            else if (hit_no == 9999)
            {
                // The back button steps one panel back per press. In the scroll-list modes the
                // chain is 12 to 11 to 10 to 6. At 6 it leaves for the event screen that opened
                // the live, chosen by whichever event flag is set (172, 174 or 164).
                if (m_mode_no == 1 || m_mode_no == 3)
                {
                    if (m_game_mode == 6)
                    {
                        //怪盗キッドの一時対応
                        //クエフリの場合はライブ後にライブ確認に戻すとみせかける処理を入れる TortezaMenuData.EventChallengeLiveFlg
                        if (TortezaMenuData.EventChallengeLiveFlg)
                        {
                            m_gui_base_tbl[3].Close();
                            m_next_flow_no = 172;
                            m_out_wait_flg = true;
                            m_model_capture.LoadStop();
                            m_capture_stop_flg = true;
                            m_wipe_manager.SetWipeInEnable(true);
                            m_wipe_manager.WipeInPlay();
                        }
                        else if (TortezaMenuData.EventBingoLiveFlg)
                        {
                            m_gui_base_tbl[3].Close();
                            m_next_flow_no = 174;
                            TortezaMenuData.BackBingoFlg = true;
                            m_out_wait_flg = true;
                            m_model_capture.LoadStop();
                            m_capture_stop_flg = true;
                            m_wipe_manager.SetWipeInEnable(true);
                            m_wipe_manager.WipeInPlay();
                        }
                        else if (TortezaMenuData.EventScoreRankingLiveFlg)
                        {
                            m_gui_base_tbl[3].Close();
                            m_next_flow_no = 164;
                            TortezaMenuData.BackBingoFlg = true;
                            m_out_wait_flg = true;
                            m_model_capture.LoadStop();
                            m_capture_stop_flg = true;
                            m_wipe_manager.SetWipeInEnable(true);
                            m_wipe_manager.WipeInPlay();
                        }
                        // All three event flags are cleared after the check, whichever one led
                        // back. If none was set, a back press at game mode 6 has no other effect.
                        TortezaMenuData.EventChallengeLiveFlg = false;
                        TortezaMenuData.EventBingoLiveFlg = false;
                        TortezaMenuData.EventScoreRankingLiveFlg = false;
                    }
                    else if (m_game_mode == 10)
                    {
                        // Leaving the movie list returns to the music list. If a music preview
                        // replaced the menu BGM, channels 4 and 7 are stopped and the menu BGM is
                        // restarted; otherwise the BGM already playing is left as it is.
                        m_game_mode = 6;
                        MovieCloseMusic();
                        if (TortezaMenuData.BgmNo != (int)(TortezaAudioClipTbl.eAudioClip.mus_music))
                        {
                            m_audio_manager.IStop2D(4);
                            m_audio_manager.IStop2D(7);
                            PlayBGM();
                        }
                    }
                    else if (m_game_mode == 11)
                    {
                        m_game_mode = 10;
                        GuestCloseMovie();
                    }
                    else if (m_game_mode == 12)
                    {
                        m_game_mode = 11;
                        PlayConfirmCloseGuest();
                    }
                }
                else if (m_mode_no == 0)
                {
                    // Mode 0 back chain: deck 7 to guest 6, guest to movie 5, movie to music 4,
                    // music to mission 3, mission to city 0. Each step closes the current panel
                    // before opening the previous one.
                    if (m_live_all_mode == 0)
                    {
                        //非表示にしている都合上ここはない 必要なら処理を入れる
                    }
                    else if (m_live_all_mode == 3)
                    {
                        LiveAllMissionClose();
                        m_live_all_mode = 0;
                        LiveAllCityOpen();
                    }
                    else if (m_live_all_mode == 4)
                    {
                        LiveAllMusicClose();
                        m_live_btn_game_in_scr.Close();
                        LiveGameButtonClose();
                        m_live_all_mode = 3;
                        LiveAllMissionOpen();
                        LiveAllChangeBtnOpen();
                    }
                    else if (m_live_all_mode == 5)
                    {
                        LiveAllMovieClose();

                        // Both branches return to the music panel. The argument to
                        // LiveAllMusicOpen is true only when the mission fixes a music id
                        // (m_mission_music_set is 0 or more).
                        if (m_mission_music_set >= 0)
                        {
                            //通常モードでミッションが曲設定ありの場合はオートでミッションの曲の詳細へ
                            m_live_all_mode = 4;
                            LiveAllMusicOpen(true);
                            LiveGameButtonOpen();
                        }
                        else
                        {
                            m_live_all_mode = 4;
                            LiveAllMusicOpen(false);
                            LiveGameButtonOpen();
                        }
                        if (TortezaMenuData.BgmNo != (int)(TortezaAudioClipTbl.eAudioClip.mus_music))
                        {
                            m_audio_manager.IStop2D(4);
                            m_audio_manager.IStop2D(7);
                            PlayBGM();
                        }
                        // The game-start button panel is reopened together with the music panel,
                        // and MissionBtnInit resets the mission buttons to match the restored
                        // music selection.
                        m_live_btn_game_in_scr.Open(false);
                        MissionBtnInit();
                    }
                    else if (m_live_all_mode == 6)
                    {
                        LiveAllGuestClose();
                        m_live_all_mode = 5;
                        LiveAllMovieOpen();
                        LiveGameButtonOpen();
                        ChangeModeBtnView(true);
                    }
                    else if (m_live_all_mode == 7)
                    {
                        LiveAllDeckClose();
                        m_live_all_mode = 6;
                        LiveAllGuestOpen();
                    }
                }
                else if (m_mode_no == 2)
                {
                }
            }
            else
            {
                //次画面に進む
                m_next_flow_no = hit_no;
                next_end_flg = true;

                // Any other hit is taken as a flow number. Outside the tutorial, the event return
                // flags are cleared first, so the next live does not send the player back to an
                // event screen. Then whichever panel is currently open is closed.
                if (!TortezaMenuData.TutorialFlg && !TortezaMenuData.TutorialLocalFlg)
                {
                    //クエフリモード、通常ライブともにLIVE条件達成は戻る元を変更しないとならないのですべてここで対応
                    TortezaMenuData.EventChallengeLiveFlg = false;
                    TortezaMenuData.EventBingoLiveFlg = false;
                    TortezaMenuData.EventScoreRankingLiveFlg = false;

                    if (m_mode_no == 1 || m_mode_no == 3)
                    {
                        //どの状態からでも来れるので全部排他
                        if (m_game_mode == 6)
                        {
                            m_gui_base_tbl[3].Close();
                        }
                        else if (m_game_mode == 10)
                        {
                            m_gui_base_tbl[3].Close();
                            m_gui_base_not_init_tbl[2].Close();
                        }
                        else if (m_game_mode == 11)
                        {
                            m_gui_base_not_init_tbl[3].Close();
                        }
                        else if (m_game_mode == 12)
                        {
                            // The play-confirm panel has per-button state, so every scroll
                            // button's text, player data and guest data are hidden before the
                            // reverse animation plays.
                            m_gui_base_not_init_tbl[4].Close();
                            m_play_confirm_scroll_obj_tbl[2].SetActive(false);
                            for (int j = 0; j < m_play_confirm_scroll_btn_scr_tbl.Length; j++)
                            {
                                m_play_confirm_scroll_btn_scr_tbl[j].SetTextEnable(false);
                                m_play_confirm_scroll_btn_scr_tbl[j].ClosePlayerData();
                                m_play_confirm_scroll_btn_scr_tbl[j].CloseGuestData();
                            }
                            m_ae_tbl[0].ReversePlay();
                        }
                    }
                    else if (m_mode_no == 0)
                    {
                        if (m_live_all_mode == 0)
                        {
                            LiveAllCityClose();
                            LiveAllChangeBtnClose();
                        }
                        else if (m_live_all_mode == 3)
                        {
                            LiveAllMissionClose();
                            LiveAllChangeBtnClose();
                        }
                        else if (m_live_all_mode == 4)
                        {
                            LiveAllMusicClose();
                            m_live_btn_game_in_scr.Close();
                        }
                        else if (m_live_all_mode == 5)
                        {
                            LiveAllMovieClose();
                        }
                        else if (m_live_all_mode == 6)
                        {
                            LiveAllGuestClose();
                        }
                        else if (m_live_all_mode == 7)
                        {
                            LiveAllDeckClose();
                        }
                    }
                }
            }

            // Runs once a tab or next-flow hit was accepted. The menu BGM is restored only if a
            // preview track replaced it (BgmNo differs from mus_music).
            if (next_end_flg)
            {
                if (TortezaMenuData.BgmNo != (int)(TortezaAudioClipTbl.eAudioClip.mus_music))
                {
                    m_audio_manager.IStop2D(4);
                    m_audio_manager.IStop2D(7);
                    PlayBGM();
                }

                // Outside the tutorial the exit is set up immediately. Inside the tutorial only
                // the chapter 200 jump to flow 14 sets up the exit; any other tutorial hit
                // restores BGM but leaves m_out_wait_flg unset.
                if (!TortezaMenuData.TutorialFlg && !TortezaMenuData.TutorialLocalFlg)
                {
                    m_out_wait_flg = true;
                    m_model_capture.LoadStop();
                    m_capture_stop_flg = true;
                }
                else
                {
                    //チュートリアルで初回ガチャフローだった場合、完全に出力を取りやめて移動する
                    if (chapter_no == 200 && m_next_flow_no == 14)
                    {
                        m_out_wait_flg = true;
                        m_model_capture.LoadStop();
                        m_capture_stop_flg = true;

                        //ガチャキャンセルで終了後の暗転は行われないので、このステップでしか出て来ない場合に備え、
                        //ライブステップへの初回画像出力を行う。
                        if (m_check_tutorial_no <= 16)
                        {
                            // In the chapter 200 jump to flow 14, tutorial step 17 is shown and
                            // the city panels are closed before leaving, so that step is displayed
                            // even though no fade-out follows this path.
                            m_tutorial_no = 17;
                            SetTutorialObj(m_tutorial_no);
                            LiveAllCityClose();
                            LiveAllChangeBtnClose();
                        }
                    }
                }
            }
        }

        //スクロール内容はマウスで確保
        mask_pos = UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition);

        //プレイ方式によって裏でどの画面に飛ぶか考える
        if (m_mode_no == 1 || m_mode_no == 3)
        {
            //状態判定
            if (m_game_mode == 6)
            {
                //スクロール
                if (Input.GetMouseButtonDown(0))
                {
                    // The hit test shifts the panel's RectTransform rect by the transform's local
                    // position before testing the touch point. Example: a rect whose x range
                    // starts at -100 on a transform at local x 50 is tested from -50.
                    Vector2 touch_point = new Vector2(mask_pos.x, mask_pos.y);

                    //スクロール位置判定におけるGUIの現在地を考慮する TortezaMenuData.SetTouch0EnableGui踏襲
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
                    // The idle timer is reset on every press, even one outside the scroll area, so
                    // the button re-enable delay always restarts.
                    m_idol_timer = 0.0f;
                }
                else if (Input.GetMouseButton(0) && m_touch_flg)
                {
                    //移動量より速度
                    m_scroll_speed = mask_pos.y - m_old_mouse_pos;
                    m_old_mouse_pos = mask_pos.y;

                    //スクロール判定
                    if (!m_scroll_flg)
                    {
                        // A drag becomes a scroll only once it has moved more than C_SCROLL_CHECK
                        // from the press point. From then on, the music buttons stay disabled
                        // until the scroll settles.
                        if (Mathf.Abs(mask_pos.y - m_scroll_y_init_pos) > C_SCROLL_CHECK)
                        {
                            m_scroll_flg = true;

                            //ボタン処理を切る
                            MusicButtonHitEnable(false);
                        }
                        else
                        {
                            m_scroll_speed = 0;

                            //長押しを確認
                            q = 0;
                            // While the drag is still under the threshold, the first of the six
                            // visible slots that reports a press adds this frame's time to
                            // m_press_timer. When the timer reaches C_PRESS_CHECK_TIMER, the high
                            // score for that slot is shown and the rest of Calc is skipped for the
                            // frame.
                            for (int j = 0; j < 6; j++)
                            {
                                p = 0;
                                p = m_live_music_scr[j].GetPress();
                                if (p >= 0)
                                {
                                    q = p;
                                    m_press_timer += Time.deltaTime;
                                    break;
                                }
                            }
                            if (m_press_timer >= C_PRESS_CHECK_TIMER)
                            {
                                ViewHighScore(q, true);
                                return;
                            }
                        }
                    }

                    //スクロール速度の上限
                    if (Mathf.Abs(m_scroll_speed) > C_MAX_SCROLL_SPEED)
                    {
                        // The clamp keeps the speed within the limit: a negative speed is set to
                        // -60 and a positive one to C_MAX_SCROLL_SPEED.
                        if (m_scroll_speed < 0.0f)
                        {
                            m_scroll_speed = -60.0f;
                        }
                        else
                        {
                            m_scroll_speed = C_MAX_SCROLL_SPEED;
                        }
                    }

                    m_idol_timer = 0.0f;
                }
                else
                {
                    // On release, the touch state and long-press timer are cleared, and the first
                    // slot reporting a click selects that music. The selection stores the music
                    // id, sets the scroll target, looks up the music's area, and enters game mode
                    // 9 so the list can ease onto the chosen entry.
                    m_touch_flg = false;
                    m_press_timer = 0.0f;

                    //外した判定
                    for (int j = 0; j < 6; j++)
                    {
                        p = m_live_music_scr[j].GetClick();
                        if (p >= 0)
                        {
                            m_music_sel_no = p;
                            TortezaMenuData.SetSelectParam((int)TortezaMenuData.eParam.Music, m_music_tbl[m_music_sel_no]);
                            SetMusicScrollTarget();
                            m_game_mode = 9;
                            int area_sel_no = m_music_area_tbl[m_music_sel_no];
                            TortezaMenuData.LiveSelAreaData = m_area_list.Find(delegate(Area i) { return i.id == area_sel_no; });
                            m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                            break;
                        }
                    }
                }

                //内容移動
                if (Mathf.Abs(m_scroll_speed) > 0.5f)
                {
                    ScrollCalc(m_scroll_speed);
                    m_scroll_speed *= C_SCROLL_DECAY;
                }
                else
                {
                    //スクロール操作でない場合
                    if (!Input.GetMouseButton(0))
                    {
                        //操作していない
                        if (m_idol_timer >= 0.25f && m_scroll_flg)
                        {
                            MusicButtonHitEnable(true);
                            m_scroll_flg = false;
                            m_scroll_speed = 0.0f;
                        }

                        m_idol_timer += Time.deltaTime;
                    }
                }

                // LiveBtnGameCalc is run every frame of the music list, including frames that
                // scrolled.
                LiveBtnGameCalc();
            }
            else if (m_game_mode == 7)
            {
                // Game mode 7 only keeps the music buttons disabled; this code does not leave the
                // state.
                MusicButtonHitEnable(false);
            }
            else if (m_game_mode == 8)
            {
                //ハイスコアを見た後に結果を閉じた場合
                if (!m_gui_btn_tbl[0].IsFixAnim())
                {
                    m_gui_base_not_init_tbl[0].Close();
                    m_game_mode = 6;
                    for (int j = 0; j < 4; j++)
                    {
                        m_text_base_tbl[j].SetEnable(false);
                    }
                    MusicButtonHitEnable(true);
                }
            }
            else if (m_game_mode == 9)
            {
                //イージングスクロール
                float add_pos = (m_scroll_target_pos - m_scroll_y_pos) * C_PRESS_CHECK_TIMER;
                ScrollCalc(add_pos, true);

                //終了判定
                if (m_scroll_y_point == m_music_sel_no && Mathf.Abs(m_scroll_ofs) <= C_PRESS_CHECK_TIMER)
                {
                    bool next_flg = false;
                    bool seq_read_flg = false;
                    // After the list settles, this waits for the loader. If a preview bundle was
                    // found locally and has finished loading, it is played; if no file exists, the
                    // flow moves on without a preview. An unfinished load keeps game mode 9 for
                    // another frame.
                    if (m_asset_loader.ExistsFileFlg)
                    {
                        if (m_asset_loader.GetLoadComp())
                        {
                            next_flg = true;
                            seq_read_flg = true;
                        }
                    }
                    else
                    {
                        next_flg = true;
                    }

                    if (next_flg)
                    {
                        m_game_mode = 10;

                        if (seq_read_flg)
                        {
                            m_audio_manager.IStop2D(4);
                            m_audio_manager.IStop2D(7);

                            GameObject obj = m_asset_loader.CreateAssetBundleData();
                            // The created bundle object is parented under this screen's
                            // GameObject, so it shares the screen's lifetime in the hierarchy. Its
                            // clip is played looped on channel 7.
                            obj.transform.parent = this.gameObject.transform;
                            TortezaAudioClip audio_data = obj.GetComponent<TortezaAudioClip>();
                            m_audio_manager.IPlay2D(audio_data.m_audio_clip, 7, true);
                            obj = null;
                            audio_data = null;
                            // Recording the preview as the current BGM lets back and exit paths
                            // detect that the menu BGM must be restarted.
                            TortezaMenuData.BgmNo = (int)(TortezaAudioClipTbl.eAudioClip.mus_live4us);
                        }

                        MusicCloseMovie(false);
                    }
                }
            }
            else if (m_game_mode == 10)
            {
                //ボタン判定はタッチの影響があるので他で検出する
                //ボタン判定
                if (!m_web_view_flg)
                {
                    //スクロール
                    if (Input.GetMouseButtonDown(0))
                    {
                        Vector2 touch_point = new Vector2(mask_pos.x, mask_pos.y);

                        //スクロール位置判定におけるGUIの現在地を考慮する TortezaMenuData.SetTouch0EnableGui踏襲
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
                        //移動量より速度
                        m_scroll_speed = mask_pos.y - m_old_mouse_pos;
                        m_old_mouse_pos = mask_pos.y;

                        //スクロール判定
                        if (!m_scroll_flg)
                        {
                            if (Mathf.Abs(mask_pos.y - m_scroll_y_init_pos) > C_SCROLL_CHECK)
                            {
                                m_scroll_flg = true;

                                //ボタン処理を切る
                                MovieButtonHitAllEnable(false);
                            }
                            else
                            {
                                m_scroll_speed = 0;
                            }
                        }

                        //スクロール速度の上限
                        if (Mathf.Abs(m_scroll_speed) > C_MAX_SCROLL_SPEED)
                        {
                            if (m_scroll_speed < 0.0f)
                            {
                                m_scroll_speed = -60.0f;
                            }
                            else
                            {
                                m_scroll_speed = C_MAX_SCROLL_SPEED;
                            }
                        }
                    }
                    else
                    {
                        m_touch_flg = false;
                        m_press_timer = 0.0f;

                        //外した判定
                        for (int j = 0; j < 4; j++)
                        {
                            // Each of the four movie slots is checked for a click. An owned movie
                            // is selected; with the keyboard game type it goes straight to play
                            // start (22), otherwise to guest selection (11).
                            p = m_live_movie_scr[j].GetClick();
                            if (p >= 0)
                            {
                                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                                if (m_live_movie_scr[j].GetHaveFlg())
                                {
                                    //持っている場合は決定手続き
                                    m_movie_sel_no = p;
                                    if (m_game_no == (int)TortezaMenuData.eClearRate.keyboard)
                                    {
                                        //キーボードはプレイ時にペンライトが出るので直接処理に飛ぶ
                                        m_game_mode = 22;
                                        m_pen_obj_list.Clear();
                                        m_gui_base_tbl[3].Close();
                                        m_gui_base_not_init_tbl[2].Close();
                                    }
                                    else
                                    {
                                        m_game_mode = 11;
                                        MovieCloseGuest();
                                    }

                                    //通常はIDが入っているのでその値をそのまま使う
                                    TortezaMenuData.SetSelectParam((int)TortezaMenuData.eParam.Movie, m_movie_tbl_list[p].id);
                                }
                                else if (!m_live_movie_scr[j].GetBuyFlg() && !m_live_movie_scr[j].GetFreeFlg())
                                {
                                    //持っていない(購入不可)場合は購入手続き
                                    TortezaMenuData.SetSelectParam((int)TortezaMenuData.eParam.Movie, m_movie_tbl_list[p].id);

                                    m_dialog_manager.SetDialogType(0);
                                    m_dialog_manager.SetButtonType(2);
                                    m_dialog_manager.SetTitle(0);
                                    m_dialog_manager.SetButtonTex(0, 1);
                                    m_dialog_manager.SetButtonTex(1, 2);
                                    m_dialog_manager.SetTextCanvasParentFalse(true);
                                    m_dialog_manager.SetText(fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.movie_buy_dialog));
                                    m_dialog_manager.Open();
                                    m_game_mode = 23;

                                }
                                else
                                {
                                    //持っていない(DL可能)場合は購入手続き
                                    TortezaMenuData.SetSelectParam((int)TortezaMenuData.eParam.Movie, m_movie_tbl_list[p].id);

                                    m_dialog_manager.SetDialogType(0);
                                    m_dialog_manager.SetButtonType(2);
                                    m_dialog_manager.SetTitle(0);
                                    m_dialog_manager.SetButtonTex(0, 1);
                                    m_dialog_manager.SetButtonTex(1, 2);
                                    m_dialog_manager.SetTextCanvasParentFalse(true);
                                    m_dialog_manager.SetText(fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.movie_download_dialog));
                                    m_dialog_manager.Open();
                                    m_game_mode = 24;
                                }
                                break;
                            }
                        }
                    }

                    //内容移動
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
                            MovieButtonHitAllEnable(true);
                        }
                    }


                    //詳細画面処理
                    for (int j = 0; j < 4; j++)
                    {
                        // The detail page comes from the movie table entry at the slot's id.
                        // Example: a movie with id 12 opens "WebView/movie_12.html" with a single
                        // close button.
                        if (m_live_movie_scr[j].GetDetailState())
                        {
                            int id_wk = m_movie_tbl_list[m_live_movie_scr[j].GetId()].id;
                            m_web_view_flg = true;
                            m_web_view.SetURL("WebView/movie_" + id_wk.ToString() + ".html");
                            m_web_view.SetButtonNum(1, false);
                            m_web_view.SetText(0, fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.close));
                            m_web_view.SetButtonClose(true);
                            m_web_view.Open();
                        }
                    }

                }
                else if (!m_web_view.GetView())
                {
                    m_web_view_flg = false;
                }

                //スクロール動作を取っていたら詳細を開いた状態ならばそのスロットを閉じる 曲の詳細を閲覧して戻ってくると詳細状態が維持されているため
                if (m_scroll_flg)
                {
                    // After a scroll starts, any slot whose special touch was set is reset and its
                    // board closed, so an opened detail board does not stay open while the list
                    // moves.
                    for (int j = 0; j < m_live_movie_scr.Length; j++)
                    {
                        if (m_live_movie_scr[j].GetTouchSpecial())
                        {
                            m_live_movie_scr[j].ResetTouchSpecial();
                            m_live_movie_scr[j].CloseBoard();
                        }
                    }
                }
            }
            else if (m_game_mode == 23)
            {
                //ムービー購入確認
                if (m_dialog_manager.IsClose())
                {
                    // Result 0 is the first button. Accepting leaves for the movie shop with
                    // LiveMovieShopVal 1 and restores the menu BGM if needed. Either answer
                    // returns to the movie list and destroys the dialog.
                    if (m_dialog_manager.GetTouchResult() == 0)
                    {
                        m_next_flow_no = m_next_tbl[(int)TortezaMenuData.eFlowNo.Movieshop];
                        TortezaMenuData.LiveMovieShopVal = 1;
                        m_out_wait_flg = true;
                        m_model_capture.LoadStop();
                        m_capture_stop_flg = true;
                        TortezaMenuData.LiveToMovieShopFlg = true;
                        m_gui_base_tbl[3].Close();
                        m_gui_base_not_init_tbl[2].Close();
                        if (TortezaMenuData.BgmNo != (int)(TortezaAudioClipTbl.eAudioClip.mus_music))
                        {
                            m_audio_manager.IStop2D(4);
                            m_audio_manager.IStop2D(7);
                            PlayBGM();
                        }
                    }
                    m_game_mode = 10;
                    m_dialog_manager.DestroyDialog();
                }
            }
            else if (m_game_mode == 24)
            {
                //ムービーダウンロード確認
                if (m_dialog_manager.IsClose())
                {
                    // Same as the purchase dialog, but accepting goes to the coin shop flow with
                    // LiveMovieShopVal 2.
                    if (m_dialog_manager.GetTouchResult() == 0)
                    {
                        m_next_flow_no = m_next_tbl[(int)TortezaMenuData.eFlowNo.Koban_shop];
                        TortezaMenuData.LiveMovieShopVal = 2;
                        m_out_wait_flg = true;
                        m_model_capture.LoadStop();
                        m_capture_stop_flg = true;
                        TortezaMenuData.LiveToMovieShopFlg = true;
                        m_gui_base_tbl[3].Close();
                        m_gui_base_not_init_tbl[2].Close();
                        if (TortezaMenuData.BgmNo != (int)(TortezaAudioClipTbl.eAudioClip.mus_music))
                        {
                            m_audio_manager.IStop2D(4);
                            m_audio_manager.IStop2D(7);
                            PlayBGM();
                        }
                    }
                    m_game_mode = 10;
                    m_dialog_manager.DestroyDialog();
                }
            }
            else if (m_game_mode == 11)
            {
                // Guest and deck selection keep their own state. Their Calc methods change
                // m_game_mode themselves, for example to 13 for the start request or back to
                // earlier states.
                GuestCalc();
            }
            else if (m_game_mode == 12)
            {
                DeckCalc();
            }
            else if (m_game_mode == 19)
            {
                // Game modes 19, 20 and 21 are one-frame requests set elsewhere: each switches to
                // its target state and opens the matching panel in the same frame.
                m_game_mode = 11;
                GuestOpen();
            }
            else if (m_game_mode == 20)
            {
                m_game_mode = 10;
                MovieOpen();
            }
            else if (m_game_mode == 21)
            {
                m_game_mode = 12;
                PlayConfirmOpen();
            }
        }
        else
        {
            //----------------------------------------第2計算　通常処理の裏に入る
            if (m_mode_no == 0)
            {
                // SolvarioCalc runs every frame in mode 0. While a server request is waiting
                // (m_response_flg), the area screens are paused and only the wait in state 2 is
                // checked.
                SolvarioCalc();
                if (!m_response_flg)
                {
                    // Pin updates run for every mode 0 panel before the per-panel logic, as long
                    // as no server response is pending.
                    LiveAllPinCalc();
                    if (m_live_all_mode == 0)
                    {
                        if (m_web_view_flg && !m_web_view.GetView())
                        {
                            m_web_view_flg = false;
                        }

                        m_live_all_city_scr.Calc();

                        TutorialWebView();

                        //サウンド[あれば]
                        int se_id = -1;
                        // A sound id of -1 means no sound; any other value is cast to the
                        // sound-effect enum and played once.
                        se_id = m_live_all_city_scr.GetSoundId();
                        if (se_id != -1)
                        {
                            m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip((TortezaAudioClipTbl.eAudioClipSE)se_id), false);
                        }

                        if (!TortezaMenuData.TutorialFlg && !TortezaMenuData.TutorialLocalFlg)
                        {
                            // Outside the tutorial, finishing a new-city effect while CheckReView
                            // allows it opens a two-button review request. Moving to state 14
                            // pauses the city panel until the dialog is answered.
                            if (m_live_all_city_scr.GetNewCityEndFlg() && CheckReView())
                            {
                                m_dialog_manager.SetDialogType(0);
                                m_dialog_manager.SetButtonType(2);
                                m_dialog_manager.SetTitle(3);
                                m_dialog_manager.SetButtonTex(0, 1);
                                m_dialog_manager.SetButtonTex(1, 2);
                                m_dialog_manager.SetTextCanvasParentFalse(true);
                                m_dialog_manager.SetText("しゃちほこ～るをプレイしていただき\nありがとうございます！\nレビューをしていただけますと\nしゃちほ小判を1枚お送りします！");
                                m_dialog_manager.Open();
                                m_live_all_mode = 14;
                            }

                        }

                        if (TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg)
                        {
                            //初チュートリアルの場合は移行の条件を満たしたら内容を動かす
                            if (chapter_no == 100)
                            {
                                //移行判定
                                if (m_live_all_city_scr.GetOpenFlg(0) && m_check_tutorial_no <= 0)
                                {
                                    m_tutorial_no = 1;
                                    SetTutorialObj(m_tutorial_no);
                                }
                            }
                            //クエフリチュートリアル
                            //6シーズンの含む
                            else if (chapter_no == 400 || chapter_no == 500)
                            {
                                //都市設定解説が表示されたら紙吹雪を開始
                                if (m_live_all_city_scr.GetOpenFlg(0) && m_check_tutorial_no <= 18)
                                {
                                    m_tutorial_no = 19;
                                    SetTutorialObj(m_tutorial_no);
                                }
                            }
                        }

                        //しゃちマッチ新規都市対応
                        if (!m_live_all_city_scr.GetTutorialNewCityFlg())
                        {
                            if (m_live_all_city_scr.GetEndFlg())
                            {
                                m_live_all_mode = 1;
                            }

                            //クエフリライブチュートリアル
                            //6シーズンの含む
                            if (chapter_no == 600 || chapter_no == 650)
                            {
                                //ミッション説明後、チュートリアル処理開始
                                if (m_check_tutorial_no == 41)
                                {
                                    m_tutorial_no = 36;
                                    SetTutorialObj(m_tutorial_no);
                                }
                                else if (Input.GetMouseButtonDown(0))
                                {
                                    if (m_check_tutorial_no == 36)
                                    {
                                        m_tutorial_no = 37;
                                        SetTutorialObj(m_tutorial_no);
                                        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                                    }
                                    else if (m_check_tutorial_no == 37)
                                    {
                                        m_tutorial_no = 38;
                                        SetTutorialObj(m_tutorial_no);
                                        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                                    }
                                    else if (m_check_tutorial_no == 38)
                                    {
                                        m_tutorial_no = 39;
                                        SetTutorialObj(m_tutorial_no);
                                        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                                    }
                                    else if (m_check_tutorial_no == 39)
                                    {
                                        m_tutorial_no = 40;
                                        SetTutorialObj(m_tutorial_no);
                                        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                                    }
                                }
                            }
                        }
                        else
                        {
                            //やられた確認画面完了後のチュートリアル更新
                            if (TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg)
                            {
                                //初チュートリアルの場合は移行の条件を満たしたら内容を動かす
                                if (chapter_no == 200)
                                {
                                    //移行判定
                                    if (m_check_tutorial_no <= 15)
                                    {
                                        m_tutorial_no = 16;
                                        SetTutorialObj(m_tutorial_no);
                                    }
                                }
                                //クエフリライブチュートリアル
                                //6シーズンの含む
                                else if (chapter_no == 600 || chapter_no == 650)
                                {
                                    //ミッション説明後、チュートリアル処理開始
                                    if (m_check_tutorial_no == 34)
                                    {
                                        m_tutorial_no = 35;
                                        SetTutorialObj(m_tutorial_no);
                                    }
                                    //動画リンク対応 Webビューが来たら終了
                                    else if (m_check_tutorial_no == 35)
                                    {
                                        if (!m_web_view.GetView())
                                        {
                                            m_tutorial_no = 36;
                                            SetTutorialObj(m_tutorial_no);
                                        }
                                    }
                                    else if (Input.GetMouseButtonDown(0))
                                    {
                                        if (m_check_tutorial_no == 36)
                                        {
                                            m_tutorial_no = 37;
                                            SetTutorialObj(m_tutorial_no);
                                            m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                                        }
                                        else if (m_check_tutorial_no == 37)
                                        {
                                            m_tutorial_no = 38;
                                            SetTutorialObj(m_tutorial_no);
                                            m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                                        }
                                        else if (m_check_tutorial_no == 38)
                                        {
                                            m_tutorial_no = 39;
                                            SetTutorialObj(m_tutorial_no);
                                            m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                                        }
                                        else if (m_check_tutorial_no == 39)
                                        {
                                            m_tutorial_no = 40;
                                            SetTutorialObj(m_tutorial_no);
                                            TortezaMenuData.SetTutorialChapterNo(700);
                                            m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                                        }
                                    }
                                }
                            }
                        }

                    }
                    //レビュー依頼ダイアログ
                    else if (m_live_all_mode == 14)
                    {
                        if (m_dialog_manager.IsClose())
                        {
                            // Accepting the review sends the review request, stores 1 under
                            // C_REVIEW_STR in PlayerPrefs and opens the store page. The page is
                            // the Android store URL on Android and the iOS one on any other
                            // platform. Either answer clears the new-city flag and returns to the
                            // city panel.
                            if (m_dialog_manager.GetTouchResult() == 0)
                            {
                                string store_url = string.Empty;
                                if (Application.platform == RuntimePlatform.Android)
                                {
                                    store_url = TortezaMenuData.UrlStoreAndroid;
                                }
                                else
                                {
                                    store_url = TortezaMenuData.UrlStoreIos;
                                }

                                m_connect.ReviewResponse();
                                PlayerPrefs.SetInt(C_REVIEW_STR, 1);
                                Application.OpenURL(store_url);
                            }

                            m_live_all_city_scr.ResetNewCityEndFlg();
                            m_live_all_mode = 0;
                            m_dialog_manager.DestroyDialog();
                        }

                    }
                    else if (m_live_all_mode == 1)
                    {
                        // The request is sent once, and the state moves to 2. Setting
                        // m_response_flg pauses all other mode 0 panel logic until the response
                        // arrives.
                        m_connect.LiveAreaListResponse(TortezaMenuData.CitySelect.id);
                        m_live_all_mode = 2;
                        m_response_flg = true;
                    }
                    else if (m_live_all_mode == 3)
                    {
                        //特殊通信が入ったらこのミッション一覧は更新もしないといけない可能性がある m_connect.SpecialResponse
                        int se_id = -1;
                        // Area selection is calculated alongside the mission list, and the mission
                        // panel's sound id follows the same -1 convention as the city panel.
                        m_live_all_mission_scr.Calc();
                        m_live_all_city_scr.SelAreaCalc();

                        if (TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg)
                        {
                            //初チュートリアルの場合は移行の条件を満たしたら内容を動かす
                            if (chapter_no == 100)
                            {
                                //移行判定
                                if (m_check_tutorial_no <= 2)
                                {
                                    m_tutorial_no = 3;
                                    SetTutorialObj(m_tutorial_no);
                                }
                            }
                            //クエフリチュートリアル
                            //6シーズンの含む
                            else if (chapter_no == 400 || chapter_no == 500)
                            {
                                //移行判定
                                if (m_check_tutorial_no <= 20)
                                {
                                    m_tutorial_no = 21;
                                    SetTutorialObj(m_tutorial_no);
                                }
                            }
                        }
                        //サウンド[あれば]
                        se_id = m_live_all_mission_scr.GetSoundId();
                        if (se_id != -1)
                        {
                            m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip((TortezaAudioClipTbl.eAudioClipSE)se_id), false);
                        }
                        // When a mission is picked, the mission panels close, mission and
                        // game-start settings are rebuilt, and the music list scroll resets to the
                        // top before the music panel opens.
                        if (m_live_all_mission_scr.GetEndFlg())
                        {
                            LiveAllMissionClose();
                            LiveAllChangeBtnClose();
                            SetMissionInit();
                            SetLiveBtnGame();

                            //ミッション会場開放（保守対象）
                            TortezaMenuData.LiveAllMusicPos = 0;
                            if (m_mission_music_set >= 0)
                            {
                                //通常モードでミッションが曲設定ありの場合はオートでミッションの曲の詳細へ
                                int se_wk = -1;
                                // A linear search finds the table index of the mission's music.
                                // Example: with m_music_tbl {10, 25, 31} and a mission music of
                                // 25, the index is 1, so LiveMusicTblNo becomes 1 and LiveMusicId
                                // becomes 25.
                                for (int i = 0; i < m_music_max; i++)
                                {
                                    if (m_music_tbl[i] == m_mission_music_set)
                                    {
                                        se_wk = i;
                                        break;
                                    }
                                }
                                TortezaMenuData.LiveMusicTblNo = se_wk;
                                TortezaMenuData.LiveMusicId = m_music_tbl[se_wk];
                                m_live_all_mode = 4;
                                LiveAllMusicOpen(true);
                                LiveGameButtonOpen();
                            }
                            //ミッション会場開放（保守対象）

                            else
                            {
                                m_live_all_mode = 4;
                                LiveAllMusicOpen(false);
                                LiveGameButtonOpen();
                            }

                            //楽曲詳細画面のタッチ させるとクエストの条件を満たしていなくても開始可能かつリクエストWが発生するためする
                            m_live_btn_game_in_scr.Open(false);
                            MissionBtnInit();

                            if (TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg)
                            {
                                //初チュートリアルの場合は移行の条件を満たしたら内容を動かす
                                if (chapter_no == 100)
                                {
                                    //移行判定
                                    if (m_check_tutorial_no <= 3)
                                    {
                                        m_tutorial_no = 4;
                                        SetTutorialObj(m_tutorial_no);
                                    }
                                }
                                //クエフリチュートリアル
                                //6シーズンの含む
                                else if (chapter_no == 400 || chapter_no == 500)
                                {
                                    //移行判定
                                    if (m_check_tutorial_no <= 21)
                                    {
                                        m_tutorial_no = 22;
                                        SetTutorialObj(m_tutorial_no);
                                    }
                                }
                            }

                        }

                    }
                    else if (m_live_all_mode == 4)
                    {
                        // The music panel and the game-start button logic run every frame in this
                        // state. The tutorial checks below only advance steps; they do not block
                        // input.
                        m_live_all_music_scr.Calc();

                        LiveBtnGameCalc();
                        //ゲストチュートリアル
                        if (TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg)
                        {
                            //初チュートリアルの場合は移行の条件を満たしたら内容を動かす
                            if (chapter_no == 100)
                            {
                                //移行判定
                                if (m_check_tutorial_no <= 4)
                                {
                                    m_tutorial_no = 5;
                                    SetTutorialObj(m_tutorial_no);
                                }

                                // In chapter 100, each tap first moves any step of 5 or less to 6,
                                // and a later tap moves 6 to 7.
                                if (Input.GetMouseButtonDown(0))
                                {
                                    if (m_check_tutorial_no <= 5)
                                    {
                                        m_tutorial_no = 6;
                                        SetTutorialObj(m_tutorial_no);
                                        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                                    }
                                    else if (m_check_tutorial_no == 6)
                                    {
                                        m_tutorial_no = 7;
                                        SetTutorialObj(m_tutorial_no);
                                        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                                    }
                                }
                            }
                            //クエフリチュートリアル
                            //6シーズンの含む
                            else if (chapter_no == 400 || chapter_no == 500)
                            {
                                // Chapters 400 and 500 move to step 23 at once, to 24 on a tap,
                                // and from 25 to 26 at once. This branch makes no change at step
                                // 24.
                                if (m_check_tutorial_no <= 22)
                                {
                                    m_tutorial_no = 23;
                                    SetTutorialObj(m_tutorial_no);
                                }
                                else if (m_check_tutorial_no == 23)
                                {
                                    if (Input.GetMouseButtonDown(0))
                                    {
                                        m_tutorial_no = 24;
                                        SetTutorialObj(m_tutorial_no);
                                        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                                    }
                                }
                                else if (m_check_tutorial_no == 25)
                                {
                                    m_tutorial_no = 26;
                                    SetTutorialObj(m_tutorial_no);
                                }
                            }

                        }
                        // A chosen music resets the movie list scroll and enters state 13. That
                        // state waits for the preview load before the movie panel becomes active
                        // in state 5.
                        if (m_live_all_music_scr.GetEndFlg())
                        {
                            //ムービーアイコン開放（保守対象）
                            TortezaMenuData.LiveAllMoviePos = 0;

                            LiveAllMusicClose();
                            m_live_btn_game_in_scr.Close();
                            m_live_all_mode = 13;
                            LiveAllMovieOpen();
                            LiveGameButtonOpen();
                            SetMusicScrollTarget();

                            if (TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg)
                            {
                                //初チュートリアルの場合は移行の条件を満たしたら内容を動かす
                                if (chapter_no == 100)
                                {
                                    //移行判定
                                    if (m_check_tutorial_no <= 7)
                                    {
                                        m_tutorial_no = 8;
                                        SetTutorialObj(m_tutorial_no);
                                    }
                                }
                                //クエフリチュートリアル
                                //6シーズンの含む
                                else if (chapter_no == 400 || chapter_no == 500)
                                {
                                    //移行判定
                                    if (m_check_tutorial_no <= 26)
                                    {
                                        m_tutorial_no = 27;
                                        SetTutorialObj(m_tutorial_no);
                                    }
                                }
                            }
                        }

                        // m_live_all_score_view_flg ensures the high score view opens only once
                        // per request. It is cleared when game mode 8 ends with button 0's
                        // animation finished, and the music panel's view is closed at that point.
                        if (m_live_all_music_scr.GetHighScoreViewFlg() && !m_live_all_score_view_flg)
                        {
                            ViewHighScore(TortezaMenuData.LiveMusicTblNo, false);
                            m_live_all_score_view_flg = true;
                        }

                        //ハイスコアを見た後に結果を閉じた場合
                        if (m_game_mode == 8 && !m_gui_btn_tbl[0].IsFixAnim())
                        {
                            m_gui_base_not_init_tbl[0].Close();
                            m_game_mode = 6;
                            for (int j = 0; j < 4; j++)
                            {
                                m_text_base_tbl[j].SetEnable(false);
                            }
                            m_live_all_music_scr.CloseHighScoreView();
                            m_live_all_score_view_flg = false;
                        }
                    }
                    else if (m_live_all_mode == 13)
                    {
                        // This matches the preview wait of game mode 9: the preview is played if
                        // it loaded, skipped if no file exists, and the state is kept while
                        // loading is unfinished.
                        bool next_flg = false;
                        bool seq_read_flg = false;
                        if (m_asset_loader.ExistsFileFlg)
                        {
                            if (m_asset_loader.GetLoadComp())
                            {
                                next_flg = true;
                                seq_read_flg = true;
                            }
                        }
                        else
                        {
                            next_flg = true;
                        }

                        if (next_flg)
                        {
                            if (seq_read_flg)
                            {
                                m_audio_manager.IStop2D(4);
                                m_audio_manager.IStop2D(7);

                                GameObject obj = m_asset_loader.CreateAssetBundleData();
                                obj.transform.parent = this.gameObject.transform;
                                TortezaAudioClip audio_data = obj.GetComponent<TortezaAudioClip>();
                                m_audio_manager.IPlay2D(audio_data.m_audio_clip, 7, true);
                                obj = null;
                                audio_data = null;
                                TortezaMenuData.BgmNo = (int)(TortezaAudioClipTbl.eAudioClip.mus_live4us);
                            }

                            m_live_all_mode = 5;
                        }
                    }
                    else if (m_live_all_mode == 5)
                    {
                        m_live_all_movie_scr.Calc();


                        //ムービーチュートリアル
                        if (TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg)
                        {
                            //初チュートリアルの場合は移行の条件を満たしたら内容を動かす
                            if (chapter_no == 100)
                            {
                                //移行判定
                                if (m_check_tutorial_no <= 8)
                                {
                                    m_tutorial_no = 9;
                                    SetTutorialObj(m_tutorial_no);
                                }
                            }
                            //クエフリチュートリアル
                            //6シーズンの含む
                            else if (chapter_no == 400 || chapter_no == 500)
                            {
                                //移行判定
                                if (m_check_tutorial_no <= 27)
                                {
                                    m_tutorial_no = 28;
                                    SetTutorialObj(m_tutorial_no);
                                }
                            }
                        }


                        if (m_web_view_flg)
                        {
                            if (!m_web_view.GetView())
                            {
                                m_web_view_flg = false;
                            }

                        }
                        else
                        {
                            // A positive detail value is a movie id used directly in the page
                            // name. Example: 7 opens "WebView/movie_7.html".
                            p = m_live_all_movie_scr.GetDetailBtn();
                            if (p > 0)
                            {
                                m_web_view_flg = true;
                                m_web_view.SetURL("WebView/movie_" + p.ToString() + ".html");
                                m_web_view.SetButtonNum(1, false);
                                m_web_view.SetText(0, fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.close));
                                m_web_view.SetButtonClose(true);
                                m_web_view.Open();
                            }


                            // A non-zero next-flow value leaves the screen. A value of 1 goes to
                            // the movie shop and 2 to the coin shop, each with LiveToMovieShopFlg
                            // set. The selected music and movie are stored first so the shop can
                            // refer back to them.
                            p = m_live_all_movie_scr.GetNextFlow();
                            if (p != 0)
                            {
                                LiveAllMovieClose();

                                //必要な情報は入れる
                                TortezaMenuData.SetSelectParam((int)TortezaMenuData.eParam.Music, TortezaMenuData.LiveMusicId);
                                TortezaMenuData.SetSelectParam((int)TortezaMenuData.eParam.Movie, TortezaMenuData.LiveMovieId);
                                //遷移処理
                                if (p == 1)
                                {
                                    m_next_flow_no = m_next_tbl[(int)TortezaMenuData.eFlowNo.Movieshop];
                                    TortezaMenuData.LiveMovieShopVal = 1;
                                    TortezaMenuData.LiveToMovieShopFlg = true;
                                }
                                else if (p == 2)
                                {
                                    m_next_flow_no = m_next_tbl[(int)TortezaMenuData.eFlowNo.Koban_shop];
                                    TortezaMenuData.LiveMovieShopVal = 2;
                                    TortezaMenuData.LiveToMovieShopFlg = true;
                                }
                                m_out_wait_flg = true;
                                m_model_capture.LoadStop();
                                m_capture_stop_flg = true;
                            }
                            //曲選択画面への反映
                            else if (m_live_all_movie_scr.GetEndFlg())
                            {
                                //ゲストアイコン開放（保守対象）
                                TortezaMenuData.LiveAllGuestPos = 0;

                                LiveAllMovieClose();
                                LiveGameButtonClose();
                                m_sel_music_stamina = m_live_all_music_scr.GetStaminaVal();
                                TortezaMenuData.SelMusicStamina = m_sel_music_stamina;

                                m_live_all_mode = 6;
                                LiveAllGuestOpen();

                                if (TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg)
                                {
                                    //初チュートリアルの場合は移行の条件を満たしたら内容を動かす
                                    if (chapter_no == 100)
                                    {
                                        //移行判定
                                        if (m_check_tutorial_no <= 9)
                                        {
                                            m_tutorial_no = 10;
                                            SetTutorialObj(m_tutorial_no);
                                        }
                                    }
                                    //クエフリチュートリアル
                                    //6シーズンの含む
                                    else if (chapter_no == 400 || chapter_no == 500)
                                    {
                                        //移行判定
                                        if (m_check_tutorial_no <= 28)
                                        {
                                            m_tutorial_no = 29;
                                            SetTutorialObj(m_tutorial_no);
                                        }
                                    }
                                }

                            }
                        }

                    }
                    else if (m_live_all_mode == 6)
                    {
                        // GuestCalc sets m_guest_next_flg when a guest is confirmed; the panel
                        // then switches to deck selection in the same frame.
                        GuestCalc();
                        if (TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg)
                        {
                            //初チュートリアルの場合は移行の条件を満たしたら内容を動かす
                            if (chapter_no == 100)
                            {
                                //移行判定
                                if (m_check_tutorial_no <= 10)
                                {
                                    m_tutorial_no = 11;
                                    SetTutorialObj(m_tutorial_no);
                                }
                            }
                            //クエフリチュートリアル
                            //6シーズンの含む
                            else if (chapter_no == 400 || chapter_no == 500)
                            {
                                //移行判定
                                if (m_check_tutorial_no <= 29)
                                {
                                    m_tutorial_no = 30;
                                    SetTutorialObj(m_tutorial_no);
                                }
                            }
                        }

                        if (m_guest_next_flg)
                        {
                            LiveAllGuestClose();
                            m_live_all_mode = 7;

                            LiveAllDeckOpen();

                            if (TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg)
                            {
                                //初チュートリアルの場合は移行の条件を満たしたら内容を動かす
                                if (chapter_no == 100)
                                {
                                    //移行判定
                                    if (m_check_tutorial_no <= 11)
                                    {
                                        m_tutorial_no = 12;
                                        SetTutorialObj(m_tutorial_no);
                                    }
                                }
                                //クエフリチュートリアル
                                //6シーズンの含む
                                else if (chapter_no == 400 || chapter_no == 500)
                                {
                                    //移行判定
                                    if (m_check_tutorial_no <= 30)
                                    {
                                        m_tutorial_no = 31;
                                        SetTutorialObj(m_tutorial_no);
                                    }
                                }
                            }

                        }
                    }
                    else if (m_live_all_mode == 7)
                    {
                        // Deck selection is left by DeckCalc itself. Here only the tutorial steps
                        // 13 (chapter 100) and 32 (chapters 400/500) are advanced.
                        DeckCalc();

                        if (TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg)
                        {
                            //初チュートリアルの場合は移行の条件を満たしたら内容を動かす
                            if (chapter_no == 100)
                            {
                                //移行判定
                                if (m_check_tutorial_no <= 12)
                                {
                                    m_tutorial_no = 13;
                                    SetTutorialObj(m_tutorial_no);
                                }
                            }
                            //クエフリチュートリアル
                            //6シーズンの含む
                            else if (chapter_no == 400 || chapter_no == 500)
                            {
                                //移行判定
                                if (m_check_tutorial_no == 31)
                                {
                                    m_tutorial_no = 32;
                                    SetTutorialObj(m_tutorial_no);
                                }
                            }
                        }

                    }
                    else if (m_live_all_mode == 10)
                    {
                        // States 8 to 12 are one-frame reopen requests set elsewhere: 10 goes to
                        // movie, 11 to guest, 9 to music, 8 to mission and 12 to deck. The music
                        // and mission reopens also show objects 7 and 8 again.
                        m_live_all_mode = 5;
                        LiveAllMovieOpen();
                        m_live_game_btn_flg = false;
                        LiveGameButtonOpen();
                    }
                    else if (m_live_all_mode == 11)
                    {
                        m_live_all_mode = 6;
                        LiveAllGuestOpen();
                    }
                    else if (m_live_all_mode == 9)
                    {
                        m_live_all_mode = 4;
                        LiveAllMusicOpen(false);
                        m_obj_tbl[7].SetActive(true);
                        m_obj_tbl[8].SetActive(true);

                        m_live_game_btn_flg = false;
                        m_live_btn_game_in_scr.Open(false);
                        LiveGameButtonOpen();
                    }
                    else if (m_live_all_mode == 8)
                    {
                        m_live_all_mode = 3;
                        LiveAllMissionOpen();
                        m_obj_tbl[7].SetActive(true);
                        m_obj_tbl[8].SetActive(true);
                    }
                    else if (m_live_all_mode == 12)
                    {
                        m_live_all_mode = 7;
                        LiveAllDeckOpen();
                    }
                }
                else if (m_live_all_mode == 2)
                {
                    // A negative result means the request is still pending. Result 0 returns to
                    // the city panel. Any other non-negative result stores the returned target
                    // area and opens its missions. Both outcomes clear m_response_flg, which
                    // resumes the panel logic above.
                    int res = m_connect.GetResponseResult();
                    if (res >= 0)
                    {
                        if (res == 0)
                        {
                            //通信失敗
                            m_live_all_mode = 0;
                        }
                        else
                        {
                            AreaResponse response = TortezaMenuData.GetAreaMissionResponse();
                            TortezaMenuData.CitySelect = response.targetArea;

                            LiveAllSelCityClose();

                            m_live_all_mode = 3;
                            TortezaMenuData.LiveAllMissionPos = 0;//通信側の要望から追加
                            LiveAllMissionOpen();

                            if (TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg)
                            {
                                //初チュートリアルの場合は移行の条件を満たしたら内容を動かす
                                if (chapter_no == 100)
                                {
                                    //移行判定
                                    if (m_check_tutorial_no <= 1)
                                    {
                                        m_tutorial_no = 2;
                                        SetTutorialObj(m_tutorial_no);
                                    }
                                }
                                //クエフリチュートリアル
                                //6シーズンの含む
                                else if (chapter_no == 400 || chapter_no == 500)
                                {
                                    //移行判定
                                    if (m_check_tutorial_no <= 19)
                                    {
                                        m_tutorial_no = 20;
                                        SetTutorialObj(m_tutorial_no);
                                    }
                                }
                            }
                        }
                        m_response_flg = false;
                    }
                }
            }
            //グループプレイ以外
            else if (m_mode_no == 2)
            {
            }
        }

        // Avatar captures are applied only while capture loading is running and after the order
        // reports completion.
        if (m_capture_flg && !m_model_capture.GetLoadStopFlg())
        {
            if (m_model_capture.GetOrderComp())
            {
                GuestAvatarCaptureSet();
            }
        }

        //----------------------------------------通信処理
        if (m_game_mode == 0)
        {
            // Startup sequence: state 0 sends the live area list request, and state 1 waits for
            // it. A failure opens a retry dialog (state 2), and closing that dialog sends the
            // request again from state 0, so the startup repeats until it succeeds.
            m_connect.LiveAreaListResponse();
            m_response_flg = true;
            m_game_mode = 1;
        }
        else if (m_game_mode == 1)
        {
            int res = m_connect.GetResponseResult();
            if (res >= 0)
            {
                if (res == 0)
                {
                    //通信失敗
                    m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error, true, string.Empty);
                    m_dialog_manager.Open();
                    m_game_mode = 2;
                }
                else if (res == 1)
                {
                    m_game_mode = 3;
                    m_area_response = TortezaMenuData.GetLiveAreaResponseList();
                    // Result 1 takes the guest list and user movies from the area response. Result
                    // 2 keeps the existing guest list and takes the movies from the event
                    // response.
                    m_guest_list = m_area_response.partnerList;
                    m_guest_max = m_guest_list.Count;
                    m_user_movie_list = m_area_response.userMovieList;
                }
                else if (res == 2)
                {
                    m_game_mode = 3;
                    m_guest_max = m_guest_list.Count;
                    m_user_movie_list = m_event_response.userMovieList;
                }
            }
        }
        else if (m_game_mode == 3)
        {
            // Event mode skips the normal area request. In state 4 the result is then forced to 1,
            // so both paths reach the same setup.
            if (!m_event_mode_flg)
            {
                m_connect.NormalAreaListResponse();
                m_response_flg = true;
            }
            m_game_mode = 4;
        }
        else if (m_game_mode == 4)
        {
            int res = m_connect.GetResponseResult();

            if (m_event_mode_flg)
            {
                res = 1;
            }

            if (res >= 0)
            {
                if (res == 0)
                {
                    //通信失敗
                    m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error, true, string.Empty);
                    m_dialog_manager.Open();
                    m_game_mode = 2;
                }
                else if (res == 1)
                {
                    // On success the area list and music table are built before any event
                    // narrowing. Narrowing overwrites entry 0 of the table and sets m_music_max to
                    // 1, so only one music can be chosen.
                    m_game_mode = 6;
                    CreateAreaList();
                    CreateMusicTbl();
                    if (TortezaMenuData.EventChallengeLiveFlg)
                    {
                        //クエフリの場合は開始できる楽曲を一曲に絞るための設定をする

                        //怪盗キッドの一時対応
                        if(m_event_music_one_flg){
                            m_music_max = 1;
                            // The fixed music is the value1 of the first LIVE-type condition of
                            // the selected event mission. If there is no such mission or
                            // condition, the table keeps its first built entry.
                            Mission miss = m_event_response.targetArea.missionList.Find(delegate(Mission i) { return i.id == TortezaMenuData.SelEventChallengeId; });
                            if (miss != null && miss.missionConditionList != null) {
                                int se_id = (int)TortezaMenuData.eMusicId.Invalid;
                                MissionCondition se_cond = miss.missionConditionList.Find(delegate(MissionCondition i) { return i.type == (int)TortezaMenuData.eMissionType.LIVE; });
                                if (se_cond != null) {
                                    se_id = (int)se_cond.value1;
                                    m_music_tbl[0] = se_id;
                                }
                            }
                        }
                    }
                    else if (TortezaMenuData.EventBingoLiveFlg)
                    {
                        if (m_event_music_one_flg)
                        {
                            // Bingo narrowing reads the mission stored on this screen rather than
                            // the event response, using the same LIVE-condition rule.
                            m_music_max = 1;
                            //何かのバグで消えてても起きるので保存
                            if (m_bingo_mission_data != null && m_bingo_mission_data.missionConditionList != null)
                            {
                                int se_id = (int)TortezaMenuData.eMusicId.Invalid;
                                MissionCondition se_cond = m_bingo_mission_data.missionConditionList.Find(delegate (MissionCondition i) { return i.type == (int)TortezaMenuData.eMissionType.LIVE; });
                                if (se_cond != null)
                                {
                                    se_id = (int)se_cond.value1;
                                    m_music_tbl[0] = se_id;
                                }
                            }
                        }
                    }
                    else if (TortezaMenuData.EventScoreRankingLiveFlg)
                    {
                        //前処理側があえて選曲後のエリアライブを避ける場合に使う
                        Mission m_wk = TortezaMenuData.ScoreRankingMissionData;
                        // Newly supplied ranking mission data replaces the stored copy; otherwise
                        // the copy from an earlier visit is kept. A LIVE condition in it turns on
                        // one-music mode.
                        if (m_wk != null)
                        {
                            m_score_ranking_mission_data = m_wk;
                        }
                        if (m_score_ranking_mission_data != null && m_score_ranking_mission_data.missionConditionList != null)
                        {
                            MissionCondition se_cond = m_score_ranking_mission_data.missionConditionList.Find(delegate (MissionCondition i) { return i.type == (int)TortezaMenuData.eMissionType.LIVE; });
                            if (se_cond != null) {
                                //クエフリの場合は開始できる楽曲を一曲に絞るための設定をする
                                m_event_music_one_flg = true;
                            }
                        }
                        
                        if(m_event_music_one_flg){
                            m_music_max = 1;
                        }
                        SetMissionInit();
                        LiveBtnGameInit();
                        MissionBtnInit();
                    }

                    // The scroll-list modes open their music list here; every other mode opens the
                    // city panel and its change button.
                    if (m_mode_no == 1 || m_mode_no == 3)
                    {
                        //曲不明でここに戻る場合があるのでOpen処理を表に出しておく
                        MusicInitOpen();
                    }
                    else
                    {
                        LiveAllCityOpen();
                        LiveAllChangeBtnOpen();
                    }
                    
                    // The capture order is issued after the panels open. Its completion is picked
                    // up by the capture check above on a later frame.
                    GuestAvatarCaptureOrder();

                    m_response_flg = false;
                }
            }
        }
        else if (m_game_mode == 2)
        {
            //何かあればここに飛ばす ボタン待ちなので
            if (m_dialog_manager.IsClose())
            {
                // The retry dialog only returns the flow to state 0, so the request is repeated
                // next frame.
                m_game_mode = 0;

                m_dialog_manager.DestroyDialog();
            }
        }
        else if (m_game_mode == 5)
        {
            if (m_dialog_manager.IsClose())
            {
                m_game_mode = 3;

                m_dialog_manager.DestroyDialog();
            }
        }

        //フローでの戻るボタンはあるものの、戻った結果を参照しないフローであるため、
        //ここでは前ステップに戻さずに処理する。
        else if (m_game_mode == 13)
        {
            // Starts the live. Touches are blocked, and m_response_flg pauses the new-challenge
            // popup until the response arrives.
            m_connect.AreaStartResponse();
            m_game_mode = 14;
            m_game_response_flg = true;

            m_touch_stopper_obj.SetActive(true);
            m_response_flg = true;
        }
        else if (m_game_mode == 14)
        {
            int res = m_connect.GetResponseResult();
            if (res >= 0)
            {
                AreaResponse response = TortezaMenuData.GetAreaResponse();
                //ガチャや昇格で戻れるなら成功時は次へ進む切り替えを入れる 現時点では失敗と戻って処理が変わらないのでそのままで良い
                if (res == 1 && (response.startResult == AreaResponse.START_RESULT_OK || response.startResult == AreaResponse.START_RESULT_OK_AUDITION))
                {
                    //遷移処理
                    m_next_flow_no = m_next_tbl[(int)TortezaMenuData.eFlowNo.LiveMode];
                    m_audio_manager.IStop2D(4);
                    m_audio_manager.IStop2D(7);
                    TortezaMenuData.BgmNo = -1;
                    TortezaMenuData.SetResultBackFlowNo(m_this_flow_no);
                    m_out_wait_flg = true;
                    m_model_capture.LoadStop();
                    m_capture_stop_flg = true;
                }
                else
                {
                    //失敗
                    m_response_flg = false;
                    m_game_response_flg = false;

                    m_dialog_manager.SetAutoDeleteFlg(false);
                    m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_close, true, GetErrorCodeString(response.startResult));
                    m_dialog_manager.Open();
                    m_game_mode = 15;
                }
            }
        }
        else if (m_game_mode == 15)
        {
            if (m_dialog_manager.IsClose())
            {
                // Closing either error dialog returns to deck selection with the play-start flow
                // reset to step 0.
                m_game_mode = 12;
                m_play_game_wait_flow = 0;
                m_dialog_manager.DestroyDialog();
            }
        }
        else if (m_game_mode == 16)
        {
            if (m_dialog_manager.IsClose())
            {
                m_game_mode = 12;
                m_play_game_wait_flow = 0;
                m_dialog_manager.DestroyDialog();
            }
        }
        else if (m_game_mode == 18)
        {
            if (m_dialog_manager.IsClose())
            {
                // Result 0 confirms play start (game mode 22) after clearing the penlight object
                // list. Any other answer returns to deck selection.
                int res = m_dialog_manager.GetTouchResult();
                if (res == 0)
                {
                    m_game_mode = 22;
                    m_pen_obj_list.Clear();
                }
                else
                {
                    m_game_mode = 12;
                    m_play_game_wait_flow = 0;
                }
                m_dialog_manager.DestroyDialog();
            }
        }
        else if (m_game_mode == 25)
        {
            if (m_dialog_manager.IsClose())
            {
                int res = m_dialog_manager.GetTouchResult();
                if (res == 0)
                {
                    // The coin purchase is sent only if the koban count covers UseGoldCp. Example:
                    // 3 koban against a cost of 5 moves to state 26 and shows the shortage dialog
                    // instead.
                    if (TortezaMenuData.GetKoban() >= TortezaMenuData.UseGoldCp)
                    {
                        m_connect.ShopResponse((int)TortezaMenuData.eShopType.konpe);
                        m_game_mode = 27;
                        m_response_flg = true;
                    }
                    else
                    {
                        m_game_mode = 26;
                        m_play_game_wait_flow = 0;
                    }
                }
                else
                {
                    m_game_mode = 12;
                }
                m_dialog_manager.DestroyDialog();

                // The shortage dialog is built only after DestroyDialog has removed the
                // confirmation, because both use the same dialog manager.
                if (m_game_mode == 26)
                {
                    m_dialog_manager.SetDialogType(0);
                    m_dialog_manager.SetButtonType(2);
                    m_dialog_manager.SetButtonTex(0, 8);
                    m_dialog_manager.SetButtonTex(1, 0);
                    m_dialog_manager.SetTitle(0);
                    m_dialog_manager.SetTextCanvasParentFalse(true);
                    string wk = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.koban_husoku);
                    m_dialog_manager.SetText(wk);
                    m_dialog_manager.Open();
                }
            }
        }
        else if (m_game_mode == 26)
        {
            if (m_dialog_manager.IsClose())
            {
                int res = m_dialog_manager.GetTouchResult();
                if (res == 0)
                {
                    // Accepting the shortage dialog closes play confirmation and leaves for the
                    // shop with LiveToKobanShop set, restoring the menu BGM if a preview replaced
                    // it.
                    PlayConfirmClose();

                    m_out_wait_flg = true;
                    m_model_capture.LoadStop();
                    m_capture_stop_flg = true;
                    TortezaMenuData.LiveToKobanShop = true;
                    m_next_flow_no = m_next_tbl[(int)TortezaMenuData.eFlowNo.Shop];

                    if (TortezaMenuData.BgmNo != (int)TortezaAudioClipTbl.eAudioClip.mus_music)
                    {
                        m_audio_manager.IStop2D(4);
                        m_audio_manager.IStop2D(7);
                        PlayBGM();
                    }
                }
                else
                {
                    m_game_mode = 12;
                    m_play_game_wait_flow = 0;
                }
                m_dialog_manager.DestroyDialog();
            }
        }
        else if (m_game_mode == 27)
        {
            int res = m_connect.GetResponseResult();
            if (res >= 0)
            {
                // Result 1 shows the purchase-complete notice (state 28), and result 0 shows a
                // retry dialog (state 29). m_response_flg is cleared once any non-negative result
                // arrives.
                if (res == 1)
                {
                    //購入完了
                    m_dialog_manager.SetDialogType(0);
                    m_dialog_manager.SetButtonType(1);
                    m_dialog_manager.SetButtonTex(0, 0);
                    m_dialog_manager.SetTitle(0);
                    m_dialog_manager.SetTextCanvasParentFalse(true);
                    string wk = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.shop_st_2);
                    m_dialog_manager.SetText(wk);
                    m_dialog_manager.Open();
                    m_game_mode = 28;
                }
                else if (res == 0)
                {
                    m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error, false, string.Empty);
                    m_dialog_manager.Open();
                    m_game_mode = 29;
                }
                m_response_flg = false;
            }
        }
        else if (m_game_mode == 28)
        {
            if (m_dialog_manager.IsClose())
            {
                m_game_mode = 12;
                m_dialog_manager.DestroyDialog();
            }
        }
        else if (m_game_mode == 29)
        {
            if (m_dialog_manager.IsClose())
            {
                // Retrying sends the same shop request and returns to waiting in state 27;
                // declining goes back to deck selection.
                int res = m_dialog_manager.GetTouchResult();
                if (res == 0)
                {
                    m_connect.ShopResponse((int)TortezaMenuData.eShopType.konpe);
                    m_game_mode = 27;
                    m_response_flg = true;
                }
                else
                {
                    m_game_mode = 12;
                    m_play_game_wait_flow = 0;
                }
                m_dialog_manager.DestroyDialog();
            }
        }
        else if (m_game_mode == 17)
        {
            if (m_dialog_manager.IsClose())
            {
                if (m_dialog_manager.GetTouchResult() == 0)
                {
                    m_out_wait_flg = true;
                    m_model_capture.LoadStop();
                    m_capture_stop_flg = true;
                    // Deck numbers passed on are 1-based. Example: scroll point 0 stores deck 1
                    // before the exit to the box screen for extension.
                    TortezaMenuData.UseDeckNo = m_scroll_y_point + 1;

                    m_next_flow_no = m_next_tbl[(int)TortezaMenuData.eFlowNo.Box];
                    TortezaMenuData.LiveToBoxExtend = true;
                }
                else
                {
                    m_game_mode = 12;
                    m_play_game_wait_flow = 0;
                }

                m_dialog_manager.DestroyDialog();
            }
        }

        //Webビューが閉じたら内容をkillする ストアからの戻りキャッチ用
        if (m_web_view_flg && !m_web_view.GetView())
        {
            // This runs in every mode, so a web view that closed, including one closed by
            // returning from the store, is noticed even where the panel logic did not check it.
            m_web_view_flg = false;
        }

        //--------------------------------------------- 共通演出
        if (TortezaMenuData.NewChallengeEventFlg && !m_web_view.GetView() && !m_response_flg)
        {
            // The new-challenge popup waits until no web view is shown and no response is pending.
            // Clearing the flag means it opens once, and the result is handled at the top of the
            // next Calc.
            TortezaMenuData.NewChallengeEventFlg = false;

            m_new_challenge_in_scr.Open();
            m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_city), false);

            m_new_challenge_in_flg = true;
        }

        if (!m_relogin_flg)
        {
            //ストアを見ての復帰の場合、次の遷移を設定したうえで暗転を行う
            if (!TortezaMenuData.NewChallengeEventFlg && !m_web_view.GetView() && !m_out_wait_flg)
            {
                // The relogin check runs only in resting states: game mode 6 or 12 in the
                // scroll-list modes, and city (0) or deck (7) in mode 0. It also requires that no
                // popup, web view or exit is pending.
                bool se_relogin = false;
                if (m_mode_no == 1 || m_mode_no == 3)
                {
                    if (m_game_mode == 6 || m_game_mode == 12)
                    {
                        se_relogin = true;
                    }
                }
                else if (m_mode_no == 0)
                {
                    if (m_live_all_mode == 0 || m_live_all_mode == 7)
                    {
                        se_relogin = true;
                    }
                }

                if (se_relogin)
                {
                    ReloginCheck();
                }
            }
        }
        else
        {
            // With relogin set, the screen waits for the dialog to close. It then leaves for the
            // Top flow, closing the panels of the current layout.
            if (m_dialog_manager.IsClose())
            {
                m_out_wait_flg = true;
                m_model_capture.LoadStop();
                m_capture_stop_flg = true;
                m_next_flow_no = (int)(TortezaMenuData.eFlowNo.Top);

                if (m_mode_no == 1 || m_mode_no == 3)
                {
                    m_gui_base_tbl[3].Close();
                }
                else
                {
                    LiveAllCityClose();
                    LiveAllChangeBtnClose();
                }
                m_dialog_manager.DestroyDialog();
            }
        }


        if (!m_out_wait_flg)
        {
            //プレイ開始中や動画選択画面に行く際も切りたい処理を切る場合はここをひっくり返す
            if (m_game_mode != 22 && m_game_mode != 13 &&  m_game_mode != 14)
            {
                // The touch stopper is lifted in every state except play-start loading (22) and
                // the start request (13, 14), and only when no exit is pending.
                m_touch_stopper_obj.SetActive(false);
            }
        }
    }
}
