/*
 * Runs a card-selection screen whose list of card ids is sorted, shown through a pooled scroll
 * view and acted on through a sort dialog and a per-card check dialog. Init loads the ids, applies
 * the stored sort, reads the branch table, clones one button per slot and hands buttons, ids and
 * card components to the scroll view. Each frame, the base mode values step through the in
 * animation, idle Calc and the out animation. Button callbacks only record indices, which Calc
 * then handles. Dialogs open and close in two phases through m_dialog, m_dialog_open and
 * m_dialog_close, and leaving sets m_next_flow_no and m_out_wait_flg. Sort, detail card id, detail
 * return mode and scroll position persist in TortezaMenuData between visits.
 */
using prironor.ui;
using UnityEngine;
using talvanex;
using fenlavia;
using System.Collections.Generic;

public class TortezaFlowStrengtheningBaseSelectBox : TortezaFlowBase {
    // m_mode に入れる値 (TortezaFlowBase.MODE_xxx)
    private enum eMode {
        IN_ANIME_END_WAIT = MODE_IN_ANIME_WAIT,
        IDLE = MODE_CALC,
        OUT_ANIME_END_WAIT = MODE_OUT_ANIME_WAIT,
        END = MODE_OUT_ANIME_END,
    }

    /// <summary>
    /// Push numbers returned by the sort dialog. Values 0 to 11 pick a sort type, and value 12
    /// closes the dialog unchanged. Set and SortTypeCnt both equal 12, and DialogSortManager
    /// matches 12 through SortTypeCnt.
    /// </summary>
    private enum eSort {
        Favorite,
        Get,
        Limit,
        Hp,
        Sp,
        Ap,
        Level,
        No,
        Attribute,
        Member,
        Oshi,
        Rare,
        Set,

        SortTypeCnt = 12
    }

    /// <summary>
    /// Indices passed to ButtonHit, matching positions in m_ui_btn_tbl.
    /// </summary>
    private const int c_BUTTON_SORT = 0;
    private const int c_BUTTON_CHARA_OUT = 1;

    /// <summary>
    /// Indices into m_dialog_tbl, also held in m_dialog_state.
    /// </summary>
    private const int c_DIALOG_SORT = 0;
    private const int c_DIALOG_SELECT_CHECK = 1;

    /// <summary>
    /// Push numbers from the card check dialog, handled by DialogSelectManager.
    /// </summary>
    private const int c_CHECK_SELECT = 0;
    private const int c_CHECK_DATA = 1;
    private const int c_CHECK_RETURN = 2;

    public CguiBase m_in_out;
    public CguiBase m_board;

    public CguiBtnBase[] m_btn_base_tbl;
    public TortezaSpriteChangeList[] m_sprite_change_tbl;
    public BelvevexUIButtonAdvanced[] m_ui_btn_tbl;
    public TortezaTextBase[] m_text_object;
    public GameObject[] m_switch_object;
    public LanrarelScrollView m_scroll;
    public GameObject m_chara_btn_base;
    public GameObject[] m_chara_btn_parent;
    public TortezaWebViewManager m_web_view;

    protected LanrarelCard[] m_chara_card_tbl;

    private GameObject[] m_object_list;

    private CguiBtnBase[] m_chara_btn_base_tbl;

    private BelvevexUIButtonAdvanced[] m_chara_btn_tbl;

    /// <summary>
    /// Target flow numbers read from the data strings. Entries 0 to 5 serve main buttons, entry 6
    /// the detail flow and entry 7 the select flow.
    /// </summary>
    protected int[] m_next_tbl;

    protected int m_sort;
    private bool m_dialog;
    protected int m_select_id;
    protected int m_dialog_state;
    /// <summary>
    /// -1 means no pending press. The callbacks store a slot index here, and Calc consumes it after
    /// the scroll update.
    /// </summary>
    private int m_push_id = -1;
    private int m_long_press_id = -1;

    public LanrarelDialog[] m_dialog_tbl;

    private TortezaCardList m_card_list;

    protected bool[] m_sort_flag;

    protected int m_card_cnt;
    protected int m_card_cnt_max;

    /// <summary>
    /// Card ids in display order. A slot index plus the scroll progress indexes into it.
    /// </summary>
    protected int[] m_list_buf;

    protected TortezaCard m_card_temp;

    /// <summary>
    /// Pending phases: open waits for button fix animations, and close waits for the dialog's
    /// button animation.
    /// </summary>
    protected bool m_dialog_open;
    protected bool m_dialog_close;
    public override void Init() {
        base.Init();

        m_card_list = TortezaCardListAsset.GetCardList();

        // Must be loaded before ListSort, which sorts the current contents of m_list_buf.
        m_list_buf = TortezaMenuData.GetCardTbl();

        m_sort = TortezaMenuData.GetSort();

        m_list_buf = ListSort(m_sort);

        // Entry 2 holds the branch count and entries 3 onward the flow numbers. For example, "8"
        // at index 2 fills m_next_tbl[0..7] from entries 3..10.
        int branch_cnt = int.Parse(m_data_str_tbl[2]);
        if (branch_cnt > 0) {
            m_next_tbl = new int[branch_cnt];
            for (int i = 0; i < branch_cnt; i++) {
                int num = 3 + i;
                m_next_tbl[i] = int.Parse(m_data_str_tbl[num]);
            }
        }

        //ボタンイベント
        if (m_ui_btn_tbl != null) {
            for (int i = 0; i < m_ui_btn_tbl.Length; i++) {
                // Each button passes its own index, so ButtonHit receives 0 for sort and 1 for
                // chara out.
                m_ui_btn_tbl[i].AddInputDelegate(eEventType.CLICK, ButtonHit, i);
            }
        }

        //スクロールビュー
        m_object_list = new GameObject[m_chara_btn_parent.Length];
        // One clone of the template per parent slot, reset to the slot's origin. Clones stay in
        // slot order.
        for (int i = 0; i < m_chara_btn_parent.Length; i++) {
            GameObject obj = Object.Instantiate(
                m_chara_btn_base);
            obj.transform.parent = m_chara_btn_parent[i].transform;
            obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            m_object_list[i] = obj;
        }


        m_chara_btn_base_tbl = new CguiBtnBase[m_object_list.Length];
        m_chara_btn_tbl = new BelvevexUIButtonAdvanced[m_object_list.Length];
        m_chara_card_tbl = new LanrarelCard[m_object_list.Length];

        for (int i = 0; i < m_object_list.Length; i++) {
            m_chara_btn_base_tbl[i] = m_object_list[i].GetComponent<CguiBtnBase>();
            m_chara_btn_tbl[i] = m_object_list[i].GetComponent<BelvevexUIButtonAdvanced>();
            m_chara_card_tbl[i] = m_object_list[i].GetComponent<LanrarelCard>();
        }


        //ボタンハンドル作成
        if (m_chara_btn_tbl != null) {
            for (int i = 0; i < m_chara_btn_tbl.Length; i++) {
                // Both handlers only store the slot index, which Calc handles after m_scroll.Calc.
                m_chara_btn_tbl[i].AddInputDelegate(eEventType.CLICK, CharaButtonHitNo, i);
                m_chara_btn_tbl[i].AddInputDelegate(eEventType.LONGPRESS, CharaButtonHit2, i);
            }
        }

        // Only slots 4–7 and 20–23 get CalcPlane, so at least 24 parent slots are required.
        m_chara_btn_tbl[4].CalcPlane();
        m_chara_btn_tbl[5].CalcPlane();
        m_chara_btn_tbl[6].CalcPlane();
        m_chara_btn_tbl[7].CalcPlane();
        m_chara_btn_tbl[20].CalcPlane();
        m_chara_btn_tbl[21].CalcPlane();
        m_chara_btn_tbl[22].CalcPlane();
        m_chara_btn_tbl[23].CalcPlane();

        // The scroll length is the larger of count and maximum. For example, 105 cards with a
        // maximum of 100 gives 105.
        m_card_cnt = TortezaMenuData.GetCardCnt();
        m_card_cnt_max = TortezaMenuData.GetCardMax();
        if (m_card_cnt > m_card_cnt_max) {
            m_scroll.Length = m_card_cnt;
        } else {
            m_scroll.Length = m_card_cnt_max;
        }

        m_scroll.SetElement(m_chara_btn_tbl);
        m_scroll.setListBuf(m_list_buf);
        m_scroll.SetCardList(m_chara_card_tbl);
        m_scroll.setCardList(m_card_list, LanrarelScrollView.eType.Chara, true);

        m_dialog_open = false;
        m_dialog_close = false;

        // Prev mode 1 is stored when the check dialog sent the user to detail data. On return, the
        // same card's check dialog reopens.
        if (TortezaMenuData.GetDetailPrevMode() != 1) {
            m_dialog = false;
            m_scroll.setBtnEnable();
        } else {
            // IndexOf returns -1 if the stored card id is no longer in the list, and
            // the dialog is then not reopened.
            m_select_id = System.Array.IndexOf(m_list_buf, TortezaMenuData.GetDetailCardId());
            if (m_select_id >= 0) {
                OpenCheckDialog(m_select_id);
            } else {
                m_dialog = false;
                m_scroll.setBtnEnable();
            }
        }

        // Exactly two text objects are expected: the loop indexes text_tbl by object index, and
        // index 1 is recolored below.
        string[] text_tbl = new string[2] {
            LanrarelTextTable.GetText(eTextTblYt.shoji),
            m_card_cnt +LanrarelTextTable.GetText(eTextTblYt.slash)+ m_card_cnt_max
        };

        for (int i = 0; i < m_text_object.Length; i++) {
            m_text_object[i].SetCanvasParentFalse(true);
            m_text_object[i].CreateText(0.0f);
            m_text_object[i].m_ofs_pos += new Vector3(0.0f, 0.0f, -10.0f);
        }

        for (int i = 0; i < m_text_object.Length; i++) {
            m_text_object[i].SetText(text_tbl[i]);
        }

        // The count text turns red when the owned cards exceed the maximum.
        if (m_card_cnt > m_card_cnt_max) {
            m_text_object[1].SetColor(Color.red);
        } else {
            m_text_object[1].SetColor(Color.white);
        }

        m_sort = TortezaMenuData.GetSort();
        // The sprite index equals the sort value.
        m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(m_sort);
        // Select param 5 holds the scroll change count saved on leaving, so the list returns to
        // its earlier position.
        m_scroll.SetProgress(TortezaMenuData.GetSelectParam(5));

        m_scroll.ObjectListUpdate();

        m_web_view.SetCanvasParentFalse(true);
        m_web_view.SetAudio(m_audio_manager, m_audio_clip_tbl);
    }
    /// <summary>
    /// Opens every button and the in/out frame, then waits for the frame to reach idle.
    /// </summary>
    protected override void InAnimeStartCalc() {
        if (m_chara_btn_base_tbl != null) {
            for (int i = 0; i < m_chara_btn_base_tbl.Length; i++) {
                m_chara_btn_base_tbl[i].Open();
            }
        }

        if (m_btn_base_tbl != null) {
            for (int i = 0; i < m_btn_base_tbl.Length; i++) {
                m_btn_base_tbl[i].Open();
            }
        }

        m_in_out.Open();

        m_scroll.SetActive(true);

        m_mode = (int)eMode.IN_ANIME_END_WAIT;
    }
    protected override void InAnimeWaitCalc() {
        // The tutorial web view is checked only once the in animation has finished.
        if (m_in_out.state == eGuiState.idle) {
            TutorialWebView();
            m_mode = (int)eMode.IDLE;
        }
    }
    /// <summary>
    /// Runs every frame until no button or dialog fix animation is playing, then closes the screen
    /// once.
    /// </summary>
    protected override void OutAnimeStartCalc() {
        bool play_fix = true;
        for (int i = 0; i < m_btn_base_tbl.Length; i++) {
            if (m_btn_base_tbl[i].IsFixAnim() == true) {
                play_fix = false;
            }
        }

        for (int i = 0; i < m_chara_btn_base_tbl.Length; i++) {
            if (m_chara_btn_base_tbl[i].IsFixAnim() == true) {
                play_fix = false;
            }
        }

        for (int i = 0; i < m_dialog_tbl.Length; i++) {
            if (m_dialog_tbl[i].BtnFixIsPlay() == true) {
                play_fix = false;
            }
        }

        if (play_fix == true) {
            TitleClose();
            // Closes whichever dialog is currently shown before the frame closes.
            if (m_dialog == true)
                m_dialog_tbl[m_dialog_state].Close();

            m_in_out.Close();

            m_mode = (int)eMode.OUT_ANIME_END_WAIT;
        }
    }
    protected override void OutAnimeWaitCalc() {
        // END is set only after the frame has fully closed.
        if (m_in_out.state == eGuiState.close) {
            m_mode = (int)eMode.END;
        }
    }

    /// <summary>
    /// The sort press only arms the open phase. Calc opens the dialog once the fix animations end.
    /// Presses while a dialog is up are ignored.
    /// </summary>
    public void ButtonHit(int no) {
        switch (no) {
            //ソートボタン
            case (c_BUTTON_SORT):
                if (m_dialog == false) {
                    m_dialog_state = c_DIALOG_SORT;
                    BaseButtonEnable(false);
                    m_dialog = true;
                    m_dialog_open = true;
                    m_scroll.MoveStop();
                    m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                }
                break;
            //キャラ出し入れ
            case (c_BUTTON_CHARA_OUT):
                // The chara out button has no action.
                break;
        }
    }

    private void CharaButtonHitNo(int no) {
        m_push_id = no;
    }

    /// <summary>
    /// Ignored while the scroll moves. The slot index becomes a list index by adding the progress,
    /// so slot 3 at progress 40 selects entry 43. Only cards with Type 0 open the check dialog.
    /// </summary>
    public void CharaButtonHitManage(int no) {
        if (m_scroll.MoveCheck() == true) return;
        no += m_scroll.getProgress();
        m_select_id = no;

        if (m_list_buf.Length > m_select_id) {
            if (m_dialog == false) {
                m_card_temp = TortezaMenuData.GetCard(m_list_buf[m_select_id]);
                if (m_card_temp.Type == 0) {
                    OpenCheckDialog(m_select_id);
                    m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                }
            }
        }
    }

    public void CharaButtonHit2(int no) {
        m_long_press_id = no;

    }

    /// <summary>
    /// Goes straight to the detail flow m_next_tbl[6]. Prev mode 0 means returning does not reopen
    /// the dialog, and the scroll change count is saved for Init.
    /// </summary>
    public void CharaBtnLongPress(int no)
    {
        if (m_scroll.MoveCheck() == true) return;
        if (m_out_wait_flg == true) return;
        no += m_scroll.getProgress();
        m_select_id = no;
        if (m_list_buf.Length > m_select_id) {
            m_scroll.SetActive(false);
            m_next_flow_no = m_next_tbl[6];
            m_out_wait_flg = true;
            TortezaMenuData.SetDetailPrevMode(0);
            TortezaMenuData.SetDetailCardId(m_list_buf[m_select_id]);
            TortezaMenuData.SetSelectParam(5, m_scroll.GetChangeCnt());
        }
    }

    /// <summary>
    /// Order: read main button hits, refresh textures, run the dialog phases, update the scroll,
    /// handle a pending press, then handle screen transitions.
    /// </summary>
    protected override void Calc() {
        bool in_out_button = false;
        int hit_num = HitCheck();
        if (m_card_list.CheckUpdate() == true) {
            m_scroll.CardTexUpdate();
        }

        if (m_dialog == true) {
            // The dialog opens only on a frame where no base or chara button is in its fix
            // animation. Until then this branch retries each frame.
            if (m_dialog_open == true) {
                bool play_fix = true;
                for (int i = 0; i < m_btn_base_tbl.Length; i++) {
                    if (m_btn_base_tbl[i].IsFixAnim() == true) {
                        play_fix = false;
                    }
                }
                for (int i = 0; i < m_chara_btn_base_tbl.Length; i++) {
                    if (m_chara_btn_base_tbl[i].IsFixAnim() == true) {
                        play_fix = false;
                    }
                }
                if (play_fix == true) {
                    m_dialog_tbl[m_dialog_state].Open();
                    BaseButtonEnable(false);
                    m_dialog_open = false;
                }
            } else if (m_dialog_close == true) {
                if (m_dialog_tbl[m_dialog_state].BtnFixIsPlay() == false) {
                    m_dialog_tbl[m_dialog_state].Close();
                    BaseButtonEnable(true);
                    m_dialog_close = false;
                    m_dialog = false;
                }
            } else {
                // While a dialog is idle, its push number is handled and cleared, and the frame
                // ends here without updating the scroll or transitions.
                int num = m_dialog_tbl[m_dialog_state].PushNum();
                switch (m_dialog_state) {
                    //ソート選択ダイアログ
                    case (c_DIALOG_SORT):
                        DialogSortManager(num);
                        break;
                    //カード選択ダイアログ
                    case (c_DIALOG_SELECT_CHECK):
                        DialogSelectManager(num);
                        break;
                }
                m_dialog_tbl[m_dialog_state].PushInit();
                return;
            }
        }

        m_scroll.Calc();

        // A click wins over a long press in the same frame. The long press stays stored and is
        // handled next frame.
        if (m_push_id != -1) {
            CharaButtonHitManage(m_push_id);
            m_push_id = -1;
        } else if(m_long_press_id!=-1){
            CharaBtnLongPress(m_long_press_id);
            m_long_press_id = -1;
        }
        // A press that just opened a dialog stops transition handling.
        if (m_dialog == true) {
            return;
        }

        // Hits 0 to 5 map through m_next_tbl and are skipped if they lead to this flow. 9999
        // returns to the previous flow. Any other non-negative hit is used directly as a flow
        // number.
        if (!m_web_view.GetView() && hit_num >= 0 && !m_out_wait_flg) {
            if (hit_num >= 0 && hit_num < 6) {
                if (m_next_tbl[hit_num] != m_this_flow_no) {
                    m_next_flow_no = m_next_tbl[hit_num];
                    in_out_button = true;
                }
            } else if (hit_num == 9999) {
                m_next_flow_no = m_prev_flow_no;
                in_out_button = true;
            } else {
                m_next_flow_no = hit_num;
                in_out_button = true;
            }
            if (in_out_button == true) {
                m_out_wait_flg = true;
            }
        }
    }

    /// <summary>
    /// Returns the first main button's non-negative hit number, or -1 if none was hit.
    /// </summary>
    private int HitCheck() {
        int hit_num = -1;
        for (int i = 0; i < MAIN_BUTTON_NUM; i++) {
            int hit_check = m_main_btn_scr[i].GetHitNo();
            if (hit_check >= 0) {
                hit_num = hit_check;
                break;
            }
        }

        return hit_num;
    }

    private void DialogSelectManager(int i0) {
        // Fills the card sprite only while dialog slot 0 has no sprite.
        if (m_dialog_tbl[1].CheckNullSprite(0) == true) {
            m_dialog_tbl[1].SetSprite(
                m_card_list.GetCardSprite(
                    TortezaMenuData.GetCardTexNo(m_list_buf[m_select_id]), false),
                0);
        }
        switch (i0) {
            // Select goes to m_next_tbl[7] and resets the saved scroll position to 0.
            case (c_CHECK_SELECT):
                if (m_out_wait_flg != true) {
                    m_scroll.SetActive(false);
                    m_next_flow_no = m_next_tbl[7];
                    m_out_wait_flg = true;
                    TortezaMenuData.SetDetailPrevMode(0);
                    TortezaMenuData.SetDetailCardId(m_list_buf[m_select_id]);
                    TortezaMenuData.SetSelectParam(5, 0);
                }
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
            // Data goes to m_next_tbl[6] with prev mode 1, so Init reopens this dialog on return,
            // and the scroll position is kept.
            case (c_CHECK_DATA):
                if (m_out_wait_flg != true) {
                    m_scroll.SetActive(false);
                    m_next_flow_no = m_next_tbl[6];
                    m_out_wait_flg = true;
                    TortezaMenuData.SetDetailPrevMode(1);
                    TortezaMenuData.SetDetailCardId(m_list_buf[m_select_id]);
                    m_dialog_close = true;
                    TortezaMenuData.SetSelectParam(5, m_scroll.GetChangeCnt());
                }
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
            // Return only closes the dialog and clears the return mode. Other push numbers do
            // nothing.
            case (c_CHECK_RETURN):
                m_dialog_close = true;
                TortezaMenuData.SetDetailPrevMode(0);
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
        }
    }

    private void DialogSortManager(int num) {
        // Refreshes the sort sprites every idle frame. The current sort uses its variant at i plus
        // SortTypeMax, and the others use index i.
        for (int i = 0; i < (int)TortezaCardListAsset.eSortTypePosition.SortTypeMax; i++) {
            if (i != m_sort) {
                m_dialog_tbl[0].SetSprite(i, 0, i);
            } else {
                m_dialog_tbl[0].SetSprite(i, 0, i + (int)TortezaCardListAsset.eSortTypePosition.SortTypeMax);
            }
        }

        switch (num) {
            case (int)eSort.Favorite:
            case (int)eSort.Get:
            case (int)eSort.Limit:
            case (int)eSort.Hp:
            case (int)eSort.Sp:
            case (int)eSort.Ap:
            case (int)eSort.Level:
            case (int)eSort.No:
            case (int)eSort.Attribute:
            case (int)eSort.Member:
            case (int)eSort.Oshi:
            case (int)eSort.Rare:
                // The list is resorted and the scroll rebuilt only when the choice differs from
                // the current sort. Any choice 0 to 11 closes the dialog.
                if (m_sort != num) {
                    m_sort = num;
                    TortezaMenuData.SetSort(m_sort);
                    m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(m_sort);
                    m_list_buf = ListSort(num);
                    m_scroll.setListBuf(m_list_buf);
                    m_scroll.ObjectListUpdate();
                }
                m_dialog_close = true;
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
            case (int)eSort.SortTypeCnt:
                m_dialog_close = true;
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
        }
    }

    /// <summary>
    /// Sets up the card check dialog and arms the open phase. The actual Open happens in Calc. The
    /// id is an index into m_list_buf.
    /// </summary>
    private void OpenCheckDialog(int id) {
        m_dialog = true;
        BaseButtonEnable(!m_dialog);
        m_dialog_state = c_DIALOG_SELECT_CHECK;
        m_dialog_open = true;
        m_scroll.MoveStop();
        m_dialog_tbl[1].SetCanvas(m_canvas);
        m_dialog_tbl[1].SetSprite(0, 0, 0);
        m_dialog_tbl[1].SetSprite(1, 0, 1);
        m_dialog_tbl[1].SetSprite(2, 0, 2);
        int tex = TortezaMenuData.GetCardTexNo(m_list_buf[id]);
        m_card_temp = TortezaMenuData.GetCard(m_list_buf[id]);
        m_dialog_tbl[1].SetSprite(m_card_list.GetCardSprite(tex, false), 0);

        string[] str;
        // Entry 0 is the number padded to four digits, so OrderNo 7 shows as "0007". Entry 2 holds
        // the stat lines, with the maximum values in smaller text.
        str = new string[]{LanrarelTextTable.GetText( eTextTblYt.no) + m_card_temp.OrderNo.ToString("D4"),
                                m_card_temp.Name,
                                 LanrarelTextTable.GetText(eTextTblYt.limit) + m_card_temp.OverLv
                                    + LanrarelTextTable.GetText(eTextTblYt.slash)
                                    + "<size=19>" + m_card_temp.OverMaxLv + "</size>" + "\n"
                                +LanrarelTextTable.GetText(eTextTblYt.lv_space) + m_card_temp.Lv
                                    + LanrarelTextTable.GetText(eTextTblYt.slash)
                                    + "<size=19>" + m_card_temp.MaxLv + "</size>" + "\n"
                                + LanrarelTextTable.GetText(eTextTblYt.skill_lv) + m_card_temp.SkillLv
                                    + LanrarelTextTable.GetText(eTextTblYt.slash)
                                    + "<size=19>" + m_card_temp.SkillMaxLv + "</size>" + "\n"
                                + LanrarelTextTable.GetText(eTextTblYt.hp) + m_card_temp.Hp + "\n"
                                + LanrarelTextTable.GetText(eTextTblYt.power) + m_card_temp.Power + "\n"
                                + LanrarelTextTable.GetText(eTextTblYt.appeal) + m_card_temp.Appeal
                                };

        // A card with a skill max of 0 gets the same stats without the skill level line.
        if (m_card_temp.SkillMaxLv == 0) {
            str[2] = (LanrarelTextTable.GetText(eTextTblYt.limit) + m_card_temp.OverLv
                                    + LanrarelTextTable.GetText(eTextTblYt.slash)
                                    + "<size=19>" + m_card_temp.OverMaxLv + "</size>" + "\n"
                                + LanrarelTextTable.GetText(eTextTblYt.lv_space) + m_card_temp.Lv
                                    + LanrarelTextTable.GetText(eTextTblYt.slash)
                                    + "<size=19>" + m_card_temp.MaxLv + "</size>" + "\n"
                                + LanrarelTextTable.GetText(eTextTblYt.hp) + m_card_temp.Hp + "\n"
                                + LanrarelTextTable.GetText(eTextTblYt.power) + m_card_temp.Power + "\n"
                                + LanrarelTextTable.GetText(eTextTblYt.appeal) + m_card_temp.Appeal);
        }

        m_dialog_tbl[1].SetTextTable(str);
        m_dialog_tbl[1].TextEnable(false);
        SerTokkouVisible(m_card_temp.CardID);
    }


    /// <summary>
    /// Toggles chara and UI buttons together. Re-enabling also lets the scroll view restore its own
    /// button state.
    /// </summary>
    private void BaseButtonEnable(bool state) {
        for (int i = 0; i < m_chara_btn_tbl.Length; i++) {
            m_chara_btn_tbl[i].Enabled = state;
        }
        for (int i = 0; i < m_ui_btn_tbl.Length; i++) {
            m_ui_btn_tbl[i].Enabled = state;
        }

        if (state == true)
            m_scroll.setBtnEnable();
    }

    /// <summary>
    /// Sorts cards with CardSortValu, then maps each sorted card back to its id by reference
    /// equality with GetCard results. This finds an id only when GetCard returns the same instance
    /// for that id both times, and an unmatched position keeps 0. It also leaves m_card_temp on the
    /// last card.
    /// </summary>
    private int[] ListSort(int sortType) {
        List<TortezaCard> card_temp_list = new List<TortezaCard>();
        for (int i = 0; i < m_list_buf.Length; i++) {
            card_temp_list.Add(TortezaMenuData.GetCard(m_list_buf[i]));
        }
        int[] list_temp = new int[m_list_buf.Length];
        // List.Sort is not stable, so cards that compare equal may change relative order.
        card_temp_list.Sort(
            delegate (TortezaCard a, TortezaCard b) {
                return LanrarelCommonFunction.CardSortValu(a, b, sortType);
            });
        for (int i = 0; i < m_list_buf.Length; i++) {
            for (int j = 0; j < m_list_buf.Length; ++j) {
                m_card_temp = TortezaMenuData.GetCard(m_list_buf[j]);
                if ((object)card_temp_list[i] == (object)m_card_temp) {
                    list_temp[i] = m_list_buf[j];
                }
            }
        }
        return list_temp;
    }

    /// <summary>
    /// Shows the training tutorial page only if its flag is unset, then sets the flag so it appears
    /// once.
    /// </summary>
    private void TutorialWebView() {
        string url;
        TortezaMenuData.eTutorialInitFlg flg = TortezaMenuData.eTutorialInitFlg.training;
        bool tutorialStr = TortezaMenuData.GetTutorialWebview(flg);
        if (!tutorialStr) {
            url = TortezaMenuData.GetTutorialUrl(flg);
            m_web_view.SetURL(url);
            m_web_view.SetButtonNum(1, false);
            m_web_view.SetText(0,fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.close));
            m_web_view.SetButtonClose(true);
            m_web_view.Open();
            TortezaMenuData.SetTutorialWebview(flg);
        }
    }

    /// <summary>
    /// Shows and plays effect 0 on the check dialog when the card id is in the event table. If the
    /// id is absent or the table is null, the effect is hidden.
    /// </summary>
    void SerTokkouVisible(int cardId) {
        int[] eventCardId = LanrarelCommonFunction.GetEventCardIdTbl();
        if (eventCardId != null)
            for (int i = 0; i < eventCardId.Length; i++) {
                if (eventCardId[i] == cardId) {
                    m_dialog_tbl[1].setAeVisible(0, true);
                    m_dialog_tbl[1].PlayAe(0);
                    return;
                }
            }

        m_dialog_tbl[1].setAeVisible(0, false);
    }
}
