/*
 * Runs the card-to-soul conversion screen: the player picks up to ten owned cards from a sortable
 * scroll list, or lets the Lower button pick low-rarity cards, confirms in a dialog, and a sell
 * request is sent through m_connect. Init builds the card buttons, restores a saved selection when
 * returning from card detail, and sorts the list. Calc runs every frame: it refreshes loaded
 * textures, polls the sell response, and then either drives the active dialog or runs the scroll,
 * the queued card taps and main-button flow changes. The selection lives in m_select_tbl_list, is
 * mirrored into m_select_tbl_array, and is copied to TortezaMenuData's dest card table, from which
 * the soul total is read back. Button callbacks only record ids, and Calc consumes them later so
 * that input is handled in a fixed order.
 */
using UnityEngine;

/// <summary>
/// Opening and closing move m_mode through fixed values: InAnimeStartCalc sets 2, InAnimeWaitCalc
/// sets 3 once m_in_out is idle, OutAnimeStartCalc sets 6 and OutAnimeWaitCalc sets 7.
/// </summary>
public class TortezaFlowSoulConversionSelectBox : TortezaFlowBase
{
    public CguiBase m_in_out;
    public CguiBase m_board;

    /// <summary>
    /// Indexed through eSubWin and m_dialog_state, but several places in Calc write to
    /// m_dialog_tbl[1] by literal index.
    /// </summary>
    public LanrarelDialog[] m_dialog_tbl;            // [0]:sort  [1]:set  [2]:under  [3]:caveat
    public CguiBtnBase[] m_btn_base_tbl;        // [0]:sort  [1]:reset  [2]:ok  [3]:under
    public TortezaSpriteChangeList[] m_sprite_change_tbl;           // [0]:sort  [1]:star  [2]:life  [3]:attack
    /// <summary>
    /// Each button reports its own array index to ButtonHit, so the order here must match eBtnID.
    /// </summary>
    public prironor.ui.BelvevexUIButtonAdvanced[] m_ui_btn_tbl;        // [0]:sort  [1]:reset  [2]:ok  [3]:under

    public TortezaTextBase[] m_text_object;
    public GameObject[] m_switch_object;

    /// <summary>
    /// One clone of m_chara_btn_base per entry of m_chara_btn_parent; the three component tables
    /// below are filled from these clones at the same indices.
    /// </summary>
    private GameObject[] m_object_list;

    public LanrarelScrollView m_scroll;

    private const int c_CHECK_SELECT = 0;
    private const int c_CHECK_RETURN = 1;
    /// <summary>
    /// Cap on the selection. ListUpdate refuses further additions at this count, the Lower scan
    /// stops here, and the selection counter text shows it as the denominator.
    /// </summary>
    private const int c_SELECT_MAX = 10;

    /// <summary>
    /// Filled in Init from m_data_str_tbl. Entries 0..5 are the flows for main-button hits, and
    /// entry 6 is the flow opened by a long press.
    /// </summary>
    protected int[] m_next_tbl;
    /// <summary>
    /// An eSort value in 0..11. It is persisted with TortezaMenuData.SetSort and is also the sprite
    /// index shown on the sort button.
    /// </summary>
    protected int m_sort;
    /// <summary>
    /// True from the moment a sub-window is requested until Calc finishes closing it. While it is
    /// set, ButtonHit ignores input, the scroll is not run and flow changes are skipped.
    /// </summary>
    protected bool m_dialog;

    /// <summary>
    /// Visible slot number plus scroll progress, so it indexes m_list_buf rather than the button
    /// table.
    /// </summary>
    protected int m_select_id;
    protected int m_dialog_state;
    /// <summary>
    /// Mirrors m_select_tbl_list.Count. It enables Reset and OK, bounds the confirmation sprite
    /// loops, and is shown as the selection count.
    /// </summary>
    protected int m_select_len;
    /// <summary>
    /// Read back from TortezaMenuData.GetTotalDestPay after the dest card table is set, so it is
    /// never computed locally.
    /// </summary>
    protected int m_sum_soul;
    /// <summary>
    /// Init starts it as ten -1 entries for the scroll view. After that it is rebuilt from
    /// m_select_tbl_list, so its length equals the selection count.
    /// </summary>
    protected int[] m_select_tbl_array;
    /// <summary>
    /// m_card_cnt is the number of owned cards and m_card_cnt_max the capacity. The scroll length
    /// uses the larger of the two.
    /// </summary>
    protected int m_card_cnt;
    protected int m_card_cnt_max;

    /// <summary>
    /// Card ids in display order. ListSort reorders it, and a slot index plus scroll progress
    /// indexes into it.
    /// </summary>
    protected int[] m_list_buf;

    private TortezaCardList m_card_list;
    /// <summary>
    /// Scratch card reused by many methods; it holds no state between calls.
    /// </summary>
    protected TortezaCard m_card_temp;

    /// <summary>
    /// Selected card ids in the order they were tapped; this list is authoritative for the
    /// selection.
    /// </summary>
    protected System.Collections.Generic.List<int> m_select_tbl_list;

    /// <summary>
    /// Set after m_connect.SellResponse; Calc keeps polling the response until the result is
    /// non-negative.
    /// </summary>
    protected bool m_buy_connect = false;
    /// <summary>
    /// Rarity threshold for the Lower button. A card qualifies when its Rare is at most this value
    /// or its Type is 3.
    /// </summary>
    protected int m_lower;

    protected Color32 m_gray;
    protected Color32 m_white;

    protected bool m_connect_retry = false;
    private CguiBtnBase[] m_chara_btn_base_tbl;
    private prironor.ui.BelvevexUIButtonAdvanced[] m_chara_btn_tbl;

    /// <summary>
    /// m_dialog_open asks Calc to open m_dialog_tbl[m_dialog_state] once every button animation has
    /// finished. m_dialog_close asks Calc to close it once the dialog's own button animation stops.
    /// </summary>
    private bool m_dialog_open = false;
    private bool m_dialog_close = false;

    /// <summary>
    /// After a successful conversion, m_sound_f starts a timer. Calc adds Time.deltaTime until
    /// m_sound_delay is reached, then plays member_spirit once and clears the flag.
    /// </summary>
    public float m_sound_delay;
    protected float m_sound_timer;
    protected bool m_sound_f;

    protected LanrarelCard[] m_chara_card_tbl;
    public GameObject m_chara_btn_base;
    public GameObject[] m_chara_btn_parent;

    /// <summary>
    /// Played once when a sell response reports success.
    /// </summary>
    public prironor.ae.BelvevexAEController m_ae;

    /// <summary>
    /// Pending card taps, where -1 means none. The click and long-press callbacks store the slot
    /// here, and Calc handles at most one of the two per frame.
    /// </summary>
    private int m_push_id = -1;
    private int m_long_press_id = -1;
    /// <summary>
    /// Holds pairs indexed by eColorChange: 0-1 are the Reset button, 2-3 the OK button and 4-5 the
    /// Lower button. Each pair is tinted white or gray together.
    /// </summary>
    public TortezaSpriteColorChange[] m_color_change_tbl;

    public TortezaDialogManager m_dialog_win;

    /// <summary>
    /// Values 0..11 are the keys passed to CardSortValu. Set falls through to 12, the same value as
    /// SortTypeCnt, so a sort-dialog push of 12 only closes the dialog.
    /// </summary>
    private enum eSort
    {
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
        SortTypeCnt = 12,
    };

    /// <summary>
    /// Matches the m_ui_btn_tbl and m_btn_base_tbl indices, which is how ButtonHit's argument is
    /// interpreted.
    /// </summary>
    private enum eBtnID
    {
        Sort,
        Reset,
        Ok,
        Lower,
    };

    /// <summary>
    /// Indices into m_dialog_tbl and the values of m_dialog_state.
    /// </summary>
    private enum eSubWin
    {
        Sort,
        Select,
        Under,
        Caveat,
    };

    /// <summary>
    /// Base sprite slots that StartPos adds an in-row index to when placing card pictures in a
    /// dialog.
    /// </summary>
    private enum eCardOffset
    {
        Ki5 = 0,
        Ki10 = 5,
        Gu5 = 15,
        Gu10 = 23,
    };

    /// <summary>
    /// Each value is the first index of a pair in m_color_change_tbl.
    /// </summary>
    private enum eColorChange
    {
        Clear = 0,
        Set = 2,
        Under = 4,
    };

    /// <summary>
    /// Odd indices of m_text_object hold values; the even indices before them hold the labels
    /// written once in Init.
    /// </summary>
    private enum eTextID
    {
        HaveCnt = 1,
        Soul = 3,
        Count = 5,
    };

    // m_next_tbl: 0..5 are the main buttons' flows, 6 the card detail; BtnCnt main buttons are checked for hits
    private enum eBtnMove
    {
        Detail = 6,
        BtnCnt = MAIN_BUTTON_NUM,
    };

    /// <summary>
    /// Shows the one-time tutorial page. While the page is visible, Calc ignores main-button hits.
    /// </summary>
    public TortezaWebViewManager m_web_view;

    /// <summary>
    /// Set by DialogSelectManager when a selected card needs an extra warning. Calc consumes it
    /// after the Select dialog closes and reopens a dialog as Caveat.
    /// </summary>
    private bool m_next_subwin = false;
    /// <summary>
    /// Texture numbers of the cards pictured in the current dialog, kept so Calc can redraw them
    /// once textures finish loading.
    /// </summary>
    private int[] m_load_id_tbl = null;

    // 初期化.
    public override void Init()
    {
        // m_data_str_tbl, m_audio_manager, m_audio_clip_tbl and m_canvas are inherited, and they
        // are used below after the base setup runs.
        base.Init();

        m_card_list = TortezaCardListAsset.GetCardList();
        m_list_buf = TortezaMenuData.GetCardTbl();
        m_sort = TortezaMenuData.GetSort();

        m_gray = new Color32(128, 128, 128, 255);
        m_white = new Color32(255, 255, 255, 255);

        // With 2, the Lower button picks cards of rarity 2 or lower plus every Type 3 card.
        m_lower = 2;

        m_dialog_open = false;
        m_dialog_close = false;
        m_buy_connect = false;
        m_connect_retry = false;

        m_select_len = 0;
        m_select_tbl_list = new System.Collections.Generic.List<int>();

        int _cnt;
        int _offset;
        // Ten -1 entries give the scroll view an empty selection before any restore.
        int _next_cnt = 10;
        m_select_tbl_array = new int[_next_cnt];
        for (_cnt = 0; _cnt < _next_cnt; _cnt++)
        {
            m_select_tbl_array[_cnt] = -1;
        }

        // Entry 2 of the flow data is the count, and entries from index 3 hold that many flow
        // numbers. For example, a count of 7 fills m_next_tbl[0..6] from entries 3..9. int.Parse
        // throws on a non-numeric entry.
        _next_cnt = int.Parse(m_data_str_tbl[2]);     // 次の数
        if (_next_cnt > 0)
        {
            m_next_tbl = new int[_next_cnt];
            for (_cnt = 0; _cnt < _next_cnt; _cnt++)
            {
                _offset = 3 + _cnt;         // 最初の3つはTSVファイルで開いた時の情報
                m_next_tbl[_cnt] = int.Parse(m_data_str_tbl[_offset]);
            }
        }

        if (null != m_sprite_change_tbl)
        {
            // Entries 1..3 set their three sprite lists to index cnt-1, so entry 1 gets 0 and
            // entry 3 gets 2. Entry 0, the sort button, is set from m_sort at the end of Init.
            for (_cnt = 1; _cnt < m_sprite_change_tbl.Length; _cnt++)
            {
                m_sprite_change_tbl[_cnt].m_sprite_change_list[0].SetSprite(_cnt - 1);
                m_sprite_change_tbl[_cnt].m_sprite_change_list[1].SetSprite(_cnt - 1);
                m_sprite_change_tbl[_cnt].m_sprite_change_list[2].SetSprite(_cnt - 1);
            }
        }

        if (null != m_ui_btn_tbl)
        {
            for (_cnt = 0; _cnt < m_ui_btn_tbl.Length; _cnt++)
            {
                m_ui_btn_tbl[_cnt].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, this.ButtonHit, _cnt);
            }
        }

        m_object_list = new GameObject[m_chara_btn_parent.Length];
        for (_cnt = 0; _cnt < m_chara_btn_parent.Length; ++_cnt)
        {
            // Each clone is reparented under its slot and placed at the parent's origin.
            GameObject _obj = Instantiate(m_chara_btn_base);
            _obj.transform.parent = m_chara_btn_parent[_cnt].transform;
            _obj.transform.localPosition = new Vector3(0f, 0f, 0f);
            m_object_list[_cnt] = _obj;
        }
        m_chara_btn_base_tbl = new CguiBtnBase[m_object_list.Length];
        m_chara_btn_tbl = new prironor.ui.BelvevexUIButtonAdvanced[m_object_list.Length];
        m_chara_card_tbl = new LanrarelCard[m_object_list.Length];
        for (_cnt = 0; _cnt < m_object_list.Length; _cnt++)
        {
            m_chara_btn_base_tbl[_cnt] = m_object_list[_cnt].GetComponent<CguiBtnBase>();
            m_chara_btn_tbl[_cnt] = m_object_list[_cnt].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
            m_chara_card_tbl[_cnt] = m_object_list[_cnt].GetComponent<LanrarelCard>();
        }
        if (null != m_chara_btn_tbl)
        {
            for (_cnt = 0; _cnt < m_chara_btn_tbl.Length; _cnt++)
            {
                m_chara_btn_tbl[_cnt].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, this.CharaButtonHitNo, _cnt);
                m_chara_btn_tbl[_cnt].AddInputDelegate<int>(prironor.ui.eEventType.LONGPRESS, this.CharaButtonHit2, _cnt);
            }
        }
        // Indexes slots up to 19, so m_chara_btn_parent needs at least 20 entries, or this throws
        // IndexOutOfRangeException.
        m_chara_btn_tbl[4].CalcPlane();
        m_chara_btn_tbl[5].CalcPlane();
        m_chara_btn_tbl[6].CalcPlane();
        m_chara_btn_tbl[7].CalcPlane();
        m_chara_btn_tbl[16].CalcPlane();
        m_chara_btn_tbl[17].CalcPlane();
        m_chara_btn_tbl[18].CalcPlane();
        m_chara_btn_tbl[19].CalcPlane();

        m_card_cnt = TortezaMenuData.GetCardCnt();
        m_card_cnt_max = TortezaMenuData.GetCardMax();

        // The scroll covers whichever is larger. For example, 120 owned cards with a capacity of
        // 100 gives a length of 120.
        if (m_card_cnt > m_card_cnt_max)
        {
            m_scroll.Length = m_card_cnt;
        }
        else
        {
            m_scroll.Length = m_card_cnt_max;
        }

        m_scroll.SetCardList(m_chara_card_tbl);
        m_scroll.setListBuf(m_list_buf);
        m_scroll.SetSelectList(m_select_tbl_array);
        m_scroll.setCardList(m_card_list, LanrarelScrollView.eType.Chara, false);
        m_scroll.SetElement(m_chara_btn_tbl);
        m_scroll.setBtnEnable();

        // Returning from card detail opened by a long press (mode Sell) restores the saved
        // selection. Favorites are dropped by walking backwards, so RemoveAt never shifts an index
        // the loop still has to visit; the list was empty before AddRange, so its indices match
        // the array's.
        if (TortezaMenuData.GetDetailPrevMode() != (int)TortezaMenuData.eDetailPrevMode.List)
        {
            m_select_tbl_array = TortezaMenuData.GetDestCardTbl();

            m_select_tbl_list.AddRange(m_select_tbl_array);

            for (_cnt = m_select_tbl_array.Length - 1; _cnt > -1; _cnt--)
            {
                m_card_temp = TortezaMenuData.GetCard(m_select_tbl_list[_cnt]);
                if (m_card_temp.Favorite)
                {
                    m_select_tbl_list.RemoveAt(_cnt);
                }
            }
            m_select_tbl_array = m_select_tbl_list.ToArray();
            TortezaMenuData.SetDestCardTbl(m_select_tbl_array);
            
            // The soul total is recomputed from TortezaMenuData only when something survived the
            // filter. Otherwise the counters stay at zero.
            if (null != m_select_tbl_array && m_select_tbl_array.Length > 0)
            {
                m_scroll.SetSelectList(m_select_tbl_array, c_SELECT_MAX);
                m_sum_soul = TortezaMenuData.GetTotalDestPay();
                m_select_len = m_select_tbl_list.Count;
                m_scroll.ObjectListUpdate();
            }
        }

        // Labels and values alternate: [1] is owned/capacity, [3] the capped soul total and [5]
        // the selection count out of ten. The loop below indexes this array by m_text_object
        // index, so m_text_object must not have more than six entries.
        string[] _text_tbl ={ talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.shoji), m_card_cnt + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + m_card_cnt_max, talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.sum_soul), SumSoul(m_sum_soul, 6), talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.select_cnt), m_select_len + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + c_SELECT_MAX };

        for (_cnt = 0; _cnt < m_text_object.Length; _cnt++)
        {
            m_text_object[_cnt].SetCanvasParentFalse(true);
            // Moves every text 10 units along negative z, relative to its current offset.
            m_text_object[_cnt].m_ofs_pos += new Vector3(0f, 0f, -10f);
        }
        for (_cnt = 0; _cnt < m_text_object.Length; _cnt++)
        {
            m_text_object[_cnt].SetText(_text_tbl[_cnt]);
        }

        // The owned count turns red when it exceeds capacity.
        if (m_card_cnt > m_card_cnt_max)
        {
            m_text_object[(int)eTextID.HaveCnt].SetColor(Color.red);
        }
        else
        {
            m_text_object[(int)eTextID.HaveCnt].SetColor(Color.white);
        }

        // ListSort reads the unsorted ids loaded into m_list_buf above and returns a new sorted
        // array, which then replaces m_list_buf.
        m_list_buf = this.ListSort(m_sort);
        m_scroll.setListBuf(m_list_buf);
        // Select param 5 holds the scroll position that CharaBtnLongPress saved before leaving for
        // card detail.
        m_scroll.SetProgress(TortezaMenuData.GetSelectParam(5));
        m_scroll.ObjectListUpdate();
        m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(m_sort);

        m_web_view.SetCanvasParentFalse(true);
        m_web_view.SetAudio(m_audio_manager, m_audio_clip_tbl);

    }

    // 開く時の動き.
    protected override void InAnimeStartCalc()
    {
        int _cnt;

        // Every button opens, and BtnStateUpdate sets the enabled and gray states before the
        // screen becomes visible.
        if (null != m_btn_base_tbl)
        {
            for (_cnt = 0; _cnt < m_btn_base_tbl.Length; _cnt++)
            {
                m_btn_base_tbl[_cnt].Open();
            }
        }
        if (null != m_chara_btn_base_tbl)
        {
            for (_cnt = 0; _cnt < m_chara_btn_base_tbl.Length; _cnt++)
            {
                m_chara_btn_base_tbl[_cnt].Open();
            }
        }

        BtnStateUpdate();

        m_in_out.Open();
        m_board.Open();
        m_scroll.SetActive(true);
        m_mode = 2;
    }
    // 開く時に動きの待ち.
    protected override void InAnimeWaitCalc()
    {
        // The tutorial page is offered only once the opening animation has settled.
        if (eGuiState.idle == m_in_out.state)
        {
            TutorialWebView();
            m_mode = 3;
        }
    }

    // 閉じる時の動き.
    protected override void OutAnimeStartCalc()
    {
        int _cnt;
        // Closing waits until no button or dialog fix animation is playing. Each call rechecks
        // until they are all done.
        bool _anim_fin = true;

        for (_cnt = 0; _cnt < m_btn_base_tbl.Length; _cnt++)
        {
            if (m_btn_base_tbl[_cnt].IsFixAnim())
            {
                _anim_fin = false;
            }
        }
        for (_cnt = 0; _cnt < m_chara_btn_base_tbl.Length; _cnt++)
        {
            if (m_chara_btn_base_tbl[_cnt].IsFixAnim())
            {
                _anim_fin = false;
            }
        }
        for (_cnt = 0; _cnt < m_dialog_tbl.Length; _cnt++)
        {
            if (m_dialog_tbl[_cnt].BtnFixIsPlay())
            {
                _anim_fin = false;
            }
        }

        if (_anim_fin)
        {
            TitleClose();
            // Any dialog still open is closed together with the screen.
            if (m_dialog)
            {
                m_dialog_tbl[m_dialog_state].Close();
            }

            m_in_out.Close();

            m_mode = 6;
        }
    }
    // 閉じる時に動きの待ち.
    protected override void OutAnimeWaitCalc()
    {
        // Mode 7 is set only after m_in_out reports the non state.
        if (eGuiState.non == m_in_out.state)
        {
            m_mode = 7;
        }
    }

    /// <summary>
    /// Receives the eBtnID index of a clicked m_ui_btn_tbl button and is ignored while a dialog is
    /// active. Sort, OK and Lower only prepare a dialog and raise m_dialog_open; Calc opens it
    /// after the button animations end.
    /// </summary>
    public void ButtonHit(int no)
    {
        if (m_dialog)
        {
            return;
        }
        switch (no)
        {
            case (int)eBtnID.Sort:
                if (!m_dialog)
                {
                    // MoveStop halts the scroll so the list does not keep moving behind the
                    // dialog.
                    m_dialog_state = (int)eSubWin.Sort;
                    m_dialog = true;
                    m_dialog_open = true;
                    m_scroll.MoveStop();
                    m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                }
                break;
            case (int)eBtnID.Reset:
                ListInit();
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
            case (int)eBtnID.Ok:
                // OK does nothing without a selection, which BtnStateUpdate also reflects by
                // graying the button.
                if (m_select_len < 1)
                {
                    return;
                }
                if (!m_dialog)
                {
                    m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

                    m_dialog = true;
                    m_dialog_state = (int)eSubWin.Select;
                    m_dialog_open = true;
                    m_scroll.MoveStop();

                    m_dialog_tbl[m_dialog_state].SetCanvas(m_canvas);
                    m_dialog_tbl[m_dialog_state].AllVisibleSprite();
                    m_dialog_tbl[(int)eSubWin.Select].SetNullSprite(0, 27);
                    m_load_id_tbl = new int[m_select_len];
                    // Card i is always drawn at StartPos(len, i); the loop only visits the cards
                    // in reverse. m_load_id_tbl is stored in forward order, which lets Calc redraw
                    // the same slots. For example, with 3 cards, indices 0,1,2 land in slots
                    // 1,2,3.
                    for (int _cnt = 0; _cnt < m_select_len; _cnt++)
                    {
                        m_dialog_tbl[(int)eSubWin.Select].SetSprite(
                          m_card_list.GetCardSprite(TortezaMenuData.GetCardTexNo(m_select_tbl_array[m_select_len - 1 - _cnt]), true),
                            StartPos(m_select_len, m_select_len - 1 - _cnt));
                        m_load_id_tbl[_cnt] = TortezaMenuData.GetCardTexNo(m_select_tbl_array[_cnt]);
                    }
                    // The Caveat step in Calc later swaps the visibility of sprites 27 and 28
                    // back.
                    m_dialog_tbl[(int)eSubWin.Select].SetVisibleSprite(false, 27);
                    m_dialog_tbl[(int)eSubWin.Select].SetVisibleSprite(true, 28);
                    // The total comes from the dest card table that ListUpdate last wrote.
                    string[] _text ={talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.convert_check0)+TortezaMenuData.GetTotalDestPay()+talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.convert_check1) };
                    m_dialog_tbl[(int)eSubWin.Select].SetTextTable(_text);
                    m_dialog_tbl[(int)eSubWin.Select].TextEnable(false);

                    m_dialog_tbl[(int)eSubWin.Select].SetSprite(0, 0, 1);
                    m_dialog_tbl[(int)eSubWin.Select].SetSprite(0, 1, 0);
                    m_dialog_tbl[(int)eSubWin.Select].SetSprite(0, 2, 0);
                    m_dialog_tbl[(int)eSubWin.Select].SetSprite(0, 3, 0);
                    m_dialog_tbl[(int)eSubWin.Select].SetSprite(1, 0, 2);
                    m_dialog_tbl[(int)eSubWin.Select].SetSprite(1, 1, 1);
                    m_dialog_tbl[(int)eSubWin.Select].SetSprite(1, 2, 1);
                    m_dialog_tbl[(int)eSubWin.Select].SetSprite(1, 3, 1);

                }
                break;
            // Collects the candidates in display order, using the same filter as BtnStateUpdate
            // but stopping at ten. For example, with m_lower 2, a rare-2 card qualifies and a
            // rare-3 card does not unless its Type is 3. Favorite and Select cards are always
            // skipped.
            case (int)eBtnID.Lower:
                System.Collections.Generic.List<int> _list = new System.Collections.Generic.List<int>();
                int _under_card_num = 0;
                int _soul_num = 0;
                for (int _cnt = 0; _cnt < m_list_buf.Length; _cnt++)
                {
                    m_card_temp = TortezaMenuData.GetCard(m_list_buf[_cnt]);
                    if (m_lower >= m_card_temp.Rare || 3 == m_card_temp.Type)
                    {
                        if (m_card_temp.Favorite || m_card_temp.Select)
                        {
                            continue;
                        }
                        _list.Add(m_list_buf[_cnt]);

                        // Counts Type 3 cards separately from other cards, because the warning
                        // text names each group.
                        if (3 != m_card_temp.Type)
                        {
                            _under_card_num++;
                        }
                        else
                        {
                            _soul_num++;
                        }
                    }

                    if (_list.Count > c_SELECT_MAX - 1)
                    {
                        break;
                    }
                }

                // When nothing qualifies, no dialog opens, but the sound below still plays.
                if (_list.Count > 0 && !m_dialog)
                {
                    m_dialog = true;
                    m_dialog_state = (int)eSubWin.Under;
                    m_dialog_open = true;
                    m_scroll.MoveStop();

                    m_dialog_tbl[m_dialog_state].SetCanvas(m_canvas);
                    m_dialog_tbl[m_dialog_state].AllVisibleSprite();
                    m_dialog_tbl[m_dialog_state].SetNullSprite(0, 27);
                    // Overwrites the dest card table with the candidates so GetTotalDestPay prices
                    // them. Cancelling in DialogUnderManager and a failed response in Calc both
                    // restore it from m_select_tbl_list.
                    TortezaMenuData.SetDestCardTbl(_list.ToArray());

                    m_load_id_tbl = new int[_list.Count];
                    for (int i = 0; i < _list.Count; i++)
                    {
                        m_dialog_tbl[m_dialog_state].SetSprite(
                            m_card_list.GetCardSprite(TortezaMenuData.GetCardTexNo(_list[_list.Count - 1 - i]), true),
                                StartPos(_list.Count, _list.Count - 1 - i));
                        m_load_id_tbl[i] = TortezaMenuData.GetCardTexNo(_list[i]);
                    }
                    m_dialog_tbl[m_dialog_state].SetVisibleSprite(false, 27);
                    m_dialog_tbl[m_dialog_state].SetVisibleSprite(true, 28);

                    // Builds a rich-text message. The card-count part and the Type 3 part appear
                    // only when their counts are non-zero, and the soul total is always appended.
                    string _under_caveat = string.Empty;
                    if (_under_card_num > 0)
                    {
                        _under_caveat += "<color=red>" + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.heart) + "</color>" + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.two_under) + "<color=red>" + _under_card_num + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.mai) + "</color>" + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.matomete_convert);
                    }
                    if (_soul_num > 0)
                    {
                        _under_caveat += talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.card_type_soul) + "<color=red>" + _soul_num + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.mai) + "</color>" + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.matomete_convert);
                    }
                    _under_caveat += talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.get_soul) + "<color=red>" + TortezaMenuData.GetTotalDestPay() + "</color>" + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.convert_really);
                    string[] _text ={ _under_caveat };
                    m_dialog_tbl[m_dialog_state].SetTextTable(_text);
                    m_dialog_tbl[m_dialog_state].TextEnable(false);

                    m_dialog_tbl[m_dialog_state].SetSprite(0, 0, 1);
                    m_dialog_tbl[m_dialog_state].SetSprite(0, 1, 0);
                    m_dialog_tbl[m_dialog_state].SetSprite(0, 2, 0);
                    m_dialog_tbl[m_dialog_state].SetSprite(0, 3, 0);
                    m_dialog_tbl[m_dialog_state].SetSprite(1, 0, 2);
                    m_dialog_tbl[m_dialog_state].SetSprite(1, 1, 1);
                    m_dialog_tbl[m_dialog_state].SetSprite(1, 2, 1);
                    m_dialog_tbl[m_dialog_state].SetSprite(1, 3, 1);
                }
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only records the tapped slot; CharaButtonHitManage does the work from Calc.
    /// </summary>
    private void CharaButtonHitNo( int no )
    {
        m_push_id = no;
    }

    /// <summary>
    /// Ignored while the scroll is moving. The slot plus scroll progress gives the list index: slot
    /// 3 at progress 40 toggles m_list_buf[43]. The bounds check skips empty slots past the end of
    /// the list.
    /// </summary>
    public void CharaButtonHitManage(int no)
    {
        if(m_scroll.MoveCheck())
            return;
      
        no += m_scroll.getProgress();
        m_select_id = no;
        
        if(m_list_buf.Length > m_select_id)
        {
            ListUpdate(m_list_buf[m_select_id]);
            // ListUpdate refreshes the count text; the soul text is refreshed here.
            m_text_object[(int)eTextID.Soul].SetText(SumSoul(m_sum_soul, 6));
            m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false);
        }

    }//CharaButtonHitManage

    public void CharaButtonHit2( int no )
    {
        m_long_press_id = no;
    }

    /// <summary>
    /// Ignored while the scroll moves or a flow change is pending. It leaves for the detail flow in
    /// m_next_tbl[6] and saves the prev mode, card id, selection and scroll position that Init uses
    /// to restore this screen.
    /// </summary>
    public void CharaBtnLongPress( int no )
    {
        if ( m_scroll.MoveCheck() || m_out_wait_flg )
        {
            return;
        }
        no += m_scroll.getProgress();
        m_select_id = no;

        if (m_list_buf.Length > m_select_id)
        {
            m_scroll.SetActive( false );
            m_next_flow_no = m_next_tbl[(int)eBtnMove.Detail];
            m_out_wait_flg = true;
            TortezaMenuData.SetDetailPrevMode( (int)TortezaMenuData.eDetailPrevMode.Sell );
            TortezaMenuData.SetDetailCardId( m_list_buf[m_select_id] );
            TortezaMenuData.SetDestCardTbl( m_select_tbl_list.ToArray() );
            TortezaMenuData.SetSelectParam( 5, m_scroll.GetChangeCnt() );
        }
    }

    /// <summary>
    /// Per frame: texture refresh, delayed sound, sell-response polling, then either the dialog
    /// state machine or the scroll. After that come queued card taps and finally main-button flow
    /// changes.
    /// </summary>
    protected override void Calc()
    {
        // Main-button hits are sampled first but acted on only at the end, once no dialog is
        // active.
        int _ret = HitCheck();
        bool _change = false;

        // When card textures finish loading, the scroll is refreshed and the dialog pictures are
        // redrawn into m_dialog_tbl[1] from m_load_id_tbl, at the same StartPos slots ButtonHit
        // used.
        if (m_card_list.CheckUpdate())
        {
            m_scroll.CardTexUpdate();
            if (m_dialog && null != m_load_id_tbl)
            {

                for (int _cnt = 0; _cnt < m_load_id_tbl.Length; _cnt++)
                {
                    m_dialog_tbl[1].SetSprite(
                      m_card_list.GetCardSprite(m_load_id_tbl[m_load_id_tbl.Length - 1 - _cnt], true),
                        StartPos(m_load_id_tbl.Length, m_load_id_tbl.Length - 1 - _cnt));
                }
            }
        }
        if (m_sound_f)
        {
            if (m_sound_timer < m_sound_delay)
            {
                m_sound_timer += Time.deltaTime;
            }
            else
            {
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.member_spirit), false);
                m_sound_timer = 0f;
                m_sound_f = false;
            }
        }

        if (m_buy_connect)
        {
            // A negative result means the request is still pending, and the early return skips the
            // rest of the frame. A non-zero result is success and zero is failure.
            int _buy_res = m_connect.GetResponseResult();
            if (_buy_res < 0)
            {
                return;
            }
            else if (0 != _buy_res)
            {
                Debug.Log("buy success");
                m_buy_connect = false;
                // On success, ListInit clears the selection and reloads the ids, and the owned
                // count and its red or white color are recomputed, since converted cards are gone.
                ListInit();
                m_ae.Play();
                m_sound_f = true;
                m_dialog_close = true;
                m_card_cnt = TortezaMenuData.GetCardCnt();
                if (m_card_cnt > m_card_cnt_max)
                {
                    m_scroll.Length = m_card_cnt;
                    m_text_object[1].SetColor(Color.red);
                }
                else
                {
                    m_scroll.Length = m_card_cnt_max;
                    m_text_object[1].SetColor(Color.white);
                }
                m_text_object[1].SetText(m_card_cnt + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + m_card_cnt_max);
                m_scroll.ObjectListUpdate();
            }
            else
            {
                m_buy_connect = false;
                m_dialog_close = true;
                // On failure, the dest table is restored from the manual selection, because the
                // Lower path may have replaced it.
                TortezaMenuData.SetDestCardTbl(m_select_tbl_list.ToArray());
                Debug.Log("buy error");
            }
        }

        // Dialog states run in priority order: a pending close is handled first, then a pending
        // open, and otherwise the open dialog's input.
        if (m_dialog)
        {
            if (m_dialog_close)
            {
                if (!m_dialog_tbl[m_dialog_state].BtnFixIsPlay())
                {
                    m_dialog_tbl[m_dialog_state].Close();
                    BaseButtonEnable(true);
                    m_dialog_close = false;
                    m_dialog = false;

                    // Second confirmation: texture numbers of selected cards with Rare above 2
                    // that are not Type 3 are collected, and the highest such rarity is found.
                    // m_dialog and m_dialog_open are raised again, so the Caveat dialog opens on a
                    // later frame.
                    if ( m_next_subwin )
                    {
                        System.Collections.Generic.List<int> texNo = new System.Collections.Generic.List<int>();
                        int rare = 0;
                        for ( int cnt = 0; cnt < m_select_len; cnt++ )
                        {
                            m_card_temp = TortezaMenuData.GetCard( m_select_tbl_array[cnt] );
                            if ( m_card_temp.Rare > 2 && m_card_temp.Type != 3 )
                            {
                                texNo.Add( TortezaMenuData.GetCardTexNo( m_select_tbl_array[cnt] ) );
                            }
                            if ( m_card_temp.Rare > rare && m_card_temp.Type != 3)
                            {
                                rare = m_card_temp.Rare;
                            }
                        }
                        m_next_subwin = false;

                        m_dialog = true;
                        m_dialog_open = true;
                        m_dialog_state = (int)eSubWin.Caveat;

                        m_dialog_tbl[1].SetVisibleSprite(false, 28);
                        m_dialog_tbl[1].SetVisibleSprite(true, 27);

                        m_dialog_tbl[1].SetNullSprite(0, 27);
                        for ( int cnt = 0; cnt < texNo.Count; cnt++ )
                        {
                            if ( texNo.Count > 5 )
                            {
                                m_dialog_tbl[1].SetSprite(
                                    m_card_list.GetCardSprite( texNo[texNo.Count - 1 - cnt], true ),
                                        StartPos( texNo.Count, texNo.Count - 1 - cnt ) );
                            }
                            else
                            {
                                m_dialog_tbl[1].SetSprite(
                                    m_card_list.GetCardSprite( texNo[texNo.Count - 1 - cnt], true ),
                                        StartPos( texNo.Count, texNo.Count - 1 - cnt) );
                            }
                        }

                        m_load_id_tbl = texNo.ToArray();

                        string[] _text;
                        // Above rarity 3, the text also shows that highest rarity. For example,
                        // with a rare-5 card the red part reads the heart text followed by 5.
                        if (rare > 3)
                        {
                            _text = new string[] { "<color=red>" + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.heart) + rare + "</color>" + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.convert_4orver) + "<color=red>" + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.heart) + "</color>" + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.convert_3orver) };
                        }
                        else
                        {
                            _text = new string[] { "<color=red>" + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.heart) + "</color>" + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.convert_3orver) };
                        }
                        m_dialog_tbl[1].SetTextTable( _text );
                    }
                }
            }
            else if (m_dialog_open)
            {
                // Opening waits until no main or card button animation is playing. The base
                // buttons are then disabled until the dialog closes.
                bool _anim_fin = true;

                for (int _cnt = 0; _cnt < m_btn_base_tbl.Length; _cnt++)
                {
                    if (m_btn_base_tbl[_cnt].IsFixAnim())
                    {
                        _anim_fin = false;
                    }
                }

                for (int _cnt = 0; _cnt < m_chara_btn_base_tbl.Length; _cnt++)
                {
                    if (m_chara_btn_base_tbl[_cnt].IsFixAnim())
                    {
                        _anim_fin = false;
                    }
                }

                if (_anim_fin)
                {
                    m_dialog_tbl[m_dialog_state].Open();
                    BaseButtonEnable(false);
                    m_dialog_open = false;
                }
            }
            else
            {
                // PushNum is passed to the manager for the active dialog, and PushInit clears it.
                // The return keeps the card taps and flow changes below from running while the
                // dialog is up.
                switch (m_dialog_state)
                {
                    case (int)eSubWin.Sort:
                        DialogSortManager(m_dialog_tbl[(int)eSubWin.Sort].PushNum());
                        break;
                    case (int)eSubWin.Select:
                        DialogSelectManager(m_dialog_tbl[(int)eSubWin.Select].PushNum());
                        break;
                    case (int)eSubWin.Under:
                        DialogUnderManager(m_dialog_tbl[(int)eSubWin.Under].PushNum());
                        break;
                    case (int)eSubWin.Caveat:
                        DialogCaveatManager(m_dialog_tbl[(int)eSubWin.Caveat].PushNum());
                        break;
                }
                m_dialog_tbl[m_dialog_state].PushInit();
                return;
            }
        }
        else
        {
            m_scroll.Calc();
        }
        // Runs every frame that does not return early, so the Reset, OK and Lower states follow
        // the current selection.
        BtnStateUpdate();
        // A click takes priority; a long press queued in the same frame waits for the next one.
        if ( m_push_id != -1 )
        {
            CharaButtonHitManage( m_push_id );
            m_push_id = -1;
        }
        else if ( m_long_press_id != -1 )
        {
            CharaBtnLongPress( m_long_press_id );
            m_long_press_id = -1;
        }
        // A dialog opened by this frame's input also blocks any flow change.
        if (m_dialog)
        {
            return;
        }

        if (!m_web_view.GetView())
        {
            if (-1 != _ret && !m_out_wait_flg)
            {
                // Hits 0..5 index m_next_tbl and are ignored when they point at the current flow.
                // 9999 goes back to the previous flow, and any other value is used as a flow
                // number directly.
                if (-1 < _ret && 6 > _ret)
                {
                    if (m_next_tbl[_ret] != m_this_flow_no)
                    {
                        m_next_flow_no = m_next_tbl[_ret];
                        _change = true;
                    }
                }
                else if (9999 == _ret)
                {
                    m_next_flow_no = m_prev_flow_no;
                    _change = true;
                }
                else
                {
                    m_next_flow_no = _ret;
                    _change = true;
                }
                if (_change)
                {
                    // m_out_wait_flg latches the change so later hits and long presses are
                    // ignored.
                    m_out_wait_flg = true;
                }
            }
        }
    }

    /// <summary>
    /// Returns the first main-button hit number found, or -1 when no button was hit.
    /// </summary>
    private int HitCheck()
    {
        int _hit_no = -1;

        for (int _cnt = 0; _cnt < (int)eBtnMove.BtnCnt; _cnt++)
        {
            int _main_hit = m_main_btn_scr[_cnt].GetHitNo();
            if (-1 < _main_hit)
            {
                _hit_no = _main_hit;
                break;
            }
        }

        return _hit_no;
    }

    // カードが押されたときの部屋のリストの処理.
    private void ListUpdate(int id)
    {
        int _cnt;
        bool _check = false;

        // Favorite cards and cards flagged Select cannot be toggled. A tapped card is removed if
        // already selected, or added only while fewer than ten are chosen. For example, with [12,
        // 40], tapping 40 gives [12] and then tapping 7 gives [12, 7].
        m_card_temp = TortezaMenuData.GetCard(id);
        if (m_card_temp.Favorite)
        {
            return;
        }
        if (m_card_temp.Select)
        {
            return;
        }
        for (_cnt = 0; _cnt < m_select_tbl_list.Count; _cnt++)
        {
            if (m_select_tbl_list[_cnt] == id)
            {
                // The array slot is cleared as well, although the array is rebuilt from the list a
                // few lines below.
                m_select_tbl_array[_cnt] = -1;
                m_select_tbl_list.RemoveAt(_cnt);
                _check = true;
                break;
            }
        }

        if (!_check)
        {
            if (m_select_tbl_list.Count < c_SELECT_MAX)
            {
                m_select_tbl_list.Add(id);
            }
        }

        m_select_len = m_select_tbl_list.Count;
        m_select_tbl_array = m_select_tbl_list.ToArray();
        // The dest table must be set before GetTotalDestPay, which prices whatever that table
        // holds.
        TortezaMenuData.SetDestCardTbl(m_select_tbl_array);
        m_sum_soul = TortezaMenuData.GetTotalDestPay();

        m_scroll.SetSelectList(m_select_tbl_array, c_SELECT_MAX);
        m_scroll.ObjectListUpdate();

        m_text_object[(int)eTextID.Count].SetText(m_select_len + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + c_SELECT_MAX);
    }

    /// <summary>
    /// Clears the selection and its counters and card markers. It then reloads the ids from
    /// TortezaMenuData and sorts them again by the current key, because ListSort reads m_list_buf,
    /// so the reload has to come first.
    /// </summary>
    private void ListInit()
    {
        m_select_len = 0;
        m_sum_soul = 0;
        m_select_tbl_list = new System.Collections.Generic.List<int>();

        for( int i = 0; i < m_chara_card_tbl.Length; i++ )
        {
            m_chara_card_tbl[i].SetFade( false );
            m_chara_card_tbl[i].SetSelectNumber( -1 );
        }
        m_text_object[(int)eTextID.Count].SetText(m_select_len + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + c_SELECT_MAX);
        m_text_object[(int)eTextID.Soul].SetText(SumSoul(m_sum_soul, 6));

        m_scroll.SetSelectList(m_select_tbl_list.ToArray());

        m_list_buf = TortezaMenuData.GetCardTbl();
        m_list_buf = this.ListSort(m_sort);

        m_scroll.setListBuf(m_list_buf);
        m_scroll.ObjectListUpdate();
    }

    /// <summary>
    /// Push 0 confirms and 1 cancels. If any selected card has Rare above 2 and is not Type 3, the
    /// dialog closes and m_next_subwin asks Calc for the Caveat step; otherwise the sell request is
    /// sent at once and its result is polled in Calc.
    /// </summary>
    private void DialogSelectManager(int num)
    {
        switch (num)
        {
            case 0:
                for (int cnt = 0; cnt < m_select_len; cnt++)
                {
                    m_card_temp = TortezaMenuData.GetCard( m_select_tbl_array[cnt] );
                    if ( m_card_temp.Rare > 2 && m_card_temp.Type != 3)
                    {
                        m_next_subwin = true;
                        m_dialog_close = true;
                    }
                }
                if (!m_next_subwin)
                {
                    m_connect.SellResponse();
                    m_buy_connect = true;
                }
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
            case 1:
                m_dialog_close = true;
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
        }
    }

    /// <summary>
    /// Confirming the caveat sends the sell request. The dialog then stays open until Calc sees the
    /// response and sets m_dialog_close.
    /// </summary>
    private void DialogCaveatManager(int num)
    {
        switch (num)
        {
            case 0:
                m_connect.SellResponse();
                m_buy_connect = true;
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
            case 1:
                m_dialog_close = true;
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
        }
    }

    /// <summary>
    /// Cancelling puts back the manual selection that ButtonHit's Lower case replaced in the dest
    /// card table.
    /// </summary>
    private void DialogUnderManager(int i0)
    {
        switch (i0)
        {
            case 0:
                m_connect.SellResponse();
                m_buy_connect = true;
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
            case 1:
                m_dialog_close = true;
                TortezaMenuData.SetDestCardTbl(m_select_tbl_list.ToArray());
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
        }
    }

    /// <summary>
    /// While the sort dialog is open, each frame redraws its entries: the current key uses sprite
    /// cnt+12, so with m_sort 3, entry 3 shows sprite 15. Pushes 0..11 re-sort only when the key
    /// changes, 12 closes the dialog, and any other value leaves it open.
    /// </summary>
    private void DialogSortManager(int num)
    {
        for (int cnt = 0; cnt < (int)eSort.SortTypeCnt; cnt++)
        {
            if (cnt != m_sort)
            {
                m_dialog_tbl[(int)eSubWin.Sort].SetSprite(cnt, 0, cnt);
            }
            else
            {
                m_dialog_tbl[(int)eSubWin.Sort].SetSprite(cnt, 0, cnt+12);
            }
        }//ソート種類枚数分繰り返し
        switch (num)
        {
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
                if (m_sort != num)
                {
                    m_sort = num;
                    TortezaMenuData.SetSort(m_sort);
                    m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(m_sort);
                    m_list_buf = this.ListSort(num);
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
    /// Moves every non -1 entry forward in place, keeping their order. For example,
    /// [5,-1,-1,8,-1,9] becomes [5,8,-1,-1,-1,9] after index 1, then [5,8,9,-1,-1,-1] after index
    /// 2.
    /// </summary>
    private void ListArrange(int[] list)
    {
        for (int cnt = 0; cnt < list.Length; cnt++)
        {
            if (list[cnt] == -1)
            {
                for (int cnt2 = cnt; cnt2 < list.Length; cnt2++)
                {
                    if (list[cnt2] != -1)
                    {
                        list[cnt] = list[cnt2];
                        list[cnt2] = -1;
                        break;
                    }
                }
            }
        }
    }//ListArrange()

    /// <summary>
    /// Toggles every card button and main UI button. On re-enable, setBtnEnable lets the scroll
    /// view reapply its own per-slot enabling after the blanket true.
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
    /// Reset and OK are enabled and white with a selection, and disabled and gray without one; each
    /// is left alone while its fix animation plays. Lower follows whether any candidate exists,
    /// scanning the whole list each call without the ten-card cap.
    /// </summary>
    private void BtnStateUpdate()
    {
        if (m_select_len > 0)
        {
            if (!m_btn_base_tbl[(int)eBtnID.Reset].IsFixAnim())
            {
                m_ui_btn_tbl[(int)eBtnID.Reset].Enabled = true;

                m_color_change_tbl[(int)eColorChange.Clear].SetColor(m_white);
                m_color_change_tbl[(int)eColorChange.Clear + 1].SetColor(m_white);
            }
            if (!m_btn_base_tbl[(int)eBtnID.Ok].IsFixAnim())
            {
                m_ui_btn_tbl[(int)eBtnID.Ok].Enabled = true;

                m_color_change_tbl[(int)eColorChange.Set].SetColor(m_white);
                m_color_change_tbl[(int)eColorChange.Set + 1].SetColor(m_white);
            }
        }
        else
        {
            if (!m_btn_base_tbl[(int)eBtnID.Reset].IsFixAnim())
            {
                m_ui_btn_tbl[(int)eBtnID.Reset].Enabled = false;

                m_color_change_tbl[(int)eColorChange.Clear].SetColor(m_gray);
                m_color_change_tbl[(int)eColorChange.Clear + 1].SetColor(m_gray);
            }
            if (!m_btn_base_tbl[(int)eBtnID.Ok].IsFixAnim())
            {
                m_ui_btn_tbl[(int)eBtnID.Ok].Enabled = false;

                m_color_change_tbl[(int)eColorChange.Set].SetColor(m_gray);
                m_color_change_tbl[(int)eColorChange.Set + 1].SetColor(m_gray);
            }
        }

        System.Collections.Generic.List<int> _list = new System.Collections.Generic.List<int>();
        for (int _cnt = 0; _cnt < m_list_buf.Length; _cnt++)
        {
            m_card_temp = TortezaMenuData.GetCard(m_list_buf[_cnt]);
            if (m_lower >= m_card_temp.Rare || 3 == m_card_temp.Type)
            {
                if (m_card_temp.Favorite || m_card_temp.Select)
                {
                    continue;
                }
                _list.Add(m_list_buf[_cnt]);
            }
        }

        if (_list.Count > 0)
        {
            m_ui_btn_tbl[(int)eBtnID.Lower].Enabled = true;

            m_color_change_tbl[(int)eColorChange.Under].SetColor(m_white);
            m_color_change_tbl[(int)eColorChange.Under+1].SetColor(m_white);
        }
        else
        {
            m_ui_btn_tbl[(int)eBtnID.Lower].Enabled = false;

            m_color_change_tbl[(int)eColorChange.Under].SetColor(m_gray);
            m_color_change_tbl[(int)eColorChange.Under + 1].SetColor(m_gray);
        }
    }

    /// <summary>
    /// Returns a new array of ids ordered by CardSortValu under sortType, leaving m_list_buf itself
    /// unchanged. List.Sort is not stable, so cards that compare equal may swap places between
    /// sorts.
    /// </summary>
    private int[] ListSort(int sortType)
    {
        int _cnt, _cnt2;
        System.Collections.Generic.List<TortezaCard> _temp_list = new System.Collections.Generic.List<TortezaCard>();
        for (_cnt = 0; _cnt < m_list_buf.Length; _cnt++)
        {
            _temp_list.Add(TortezaMenuData.GetCard(m_list_buf[_cnt]));
        }

        int[] _tex_list = new int[m_list_buf.Length];
        // ListSort rebuilds the id order by matching each sorted card back to its id by reference,
        // so it is quadratic in the list length. If two ids resolve to the same TortezaCard object,
        // the later id wins for both slots.
        _temp_list.Sort((TortezaCard a, TortezaCard b) => { return LanrarelCommonFunction.CardSortValu(a, b, sortType); });

        for (_cnt = 0; _cnt < m_list_buf.Length; _cnt++)
        {
            for (_cnt2 = 0; _cnt2 < m_list_buf.Length; _cnt2++)
            {
                m_card_temp = TortezaMenuData.GetCard(m_list_buf[_cnt2]);
                if (_temp_list[_cnt] == m_card_temp)
                {
                    _tex_list[_cnt] = m_list_buf[_cnt2];
                }
            }
        }

        return _tex_list;
    }

    /// <summary>
    /// Maps a card count and an index to a dialog sprite slot, or returns -1 for counts outside
    /// 1..10. For example: len 1 gives 2; len 2 gives 16,17; len 4 gives 15..18; len 6 gives 5..9
    /// then 12; len 7 gives 5..9 then 24,25; len 8 gives 5..9 then 11..13; len 9 gives 5..9 then
    /// 23..26; len 10 gives 5..14.
    /// </summary>
    private int StartPos(int len, int no)
    {
        int _ret;

        switch(len)
        {
            case 1:
                _ret = 2 + no;
                break;
            case 2:
                _ret = 1 + (int)eCardOffset.Gu5 + no;
                break;
            case 3:
                _ret = 1 + no;
                break;
            case 4:
                _ret = (int)eCardOffset.Gu5 + no;
                break;
            case 5:
                _ret = no;
                break;
            case 6:
                if (no < 5)
                {
                    _ret = (int)eCardOffset.Ki10 + no;
                }
                else
                {
                    _ret = 2 + (int)eCardOffset.Ki10 + no;
                }
                break;
            case 7:
                if (no < 5)
                {
                    _ret = (int)eCardOffset.Ki10 + no;
                }
                else
                {
                    _ret = 1 + (int)eCardOffset.Gu10 + (no - 5);
                }
                break;
            case 8:
                if (no < 5)
                {
                    _ret = (int)eCardOffset.Ki10 + no;
                }
                else
                {
                    _ret = 1 + no + (int)eCardOffset.Ki10;
                }
                break;
            case 9:
                if (no < 5)
                {
                    _ret = (int)eCardOffset.Ki10 + no;
                }
                else
                {
                    _ret = (int)eCardOffset.Gu10 + (no - 5);
                }
                break;
            case 10:
                _ret = (int)eCardOffset.Ki10 + no;
                break;
            default:
                _ret = -1;
                break;
        }
        return _ret;
    }

    /// <summary>
    /// Caps the shown number at keta digits. For example, 1234567 with keta 6 shows "999999". A
    /// minus sign counts toward the length.
    /// </summary>
    private string SumSoul(int soul_num, int keta)
    {
        string _name = soul_num.ToString();

        if (_name.Length > keta)
        {
            _name = string.Empty;
            for (int _cnt = 0; _cnt < keta; ++_cnt)
            {
                _name += "9";
            }
        }

        return _name;
    }

    //チュートリアルWebView
    private void TutorialWebView()
    {
        string _tutorial_url;
        TortezaMenuData.eTutorialInitFlg _webview = TortezaMenuData.eTutorialInitFlg.spirit;
        // The spirit tutorial page opens with a single close button only while GetTutorialWebview
        // returns false, and SetTutorialWebview records it as shown.
        bool _tutorial_single = TortezaMenuData.GetTutorialWebview(_webview);
        if (!_tutorial_single)
        {
            _tutorial_url = TortezaMenuData.GetTutorialUrl( _webview );
            m_web_view.SetURL(_tutorial_url);
            m_web_view.SetButtonNum(1, false);
            m_web_view.SetText(0, fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.close));
            m_web_view.SetButtonClose(true);
            m_web_view.Open();
            TortezaMenuData.SetTutorialWebview(_webview);
        }
    }


}
