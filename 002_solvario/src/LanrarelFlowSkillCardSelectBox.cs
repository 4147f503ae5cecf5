/*
 * Runs a screen where the player picks one card from a sorted, scrolling list to pair with a base
 * card, confirms it through dialogs and sends the choice via m_connect. Init reads the card ids,
 * sort order and base card from TortezaMenuData, builds one card button per parent slot and hands
 * them to the scroll view. Button callbacks only record a slot number. Calc acts on it each frame,
 * after texture reloads, the pending request and the dialog state machine. Dialogs open and close
 * in two steps: a flag is set, and Calc performs the open or close once button animations finish.
 * Opening a dialog disables the list and main buttons until it closes.
 */
using System.Collections.Generic;
using UnityEngine;
using talvanex;

using Cute;

public class LanrarelFlowSkillCardSelectBox : TortezaFlowBase
{
    /// <summary>
    /// Index of the sort button in m_ui_btn_tbl and m_sprite_change_tbl; it is also the only value
    /// ButtonHit acts on.
    /// </summary>
    private const int c_BUTTON_SORT = 0;
    //--------------------------------------------------
    public CguiBase m_in_out;
    public CguiBase m_board;
    //--------------------------------------------------
    public LanrarelDialog[] m_dialog_tbl;
    //--------------------------------------------------
    public CguiBtnBase[] m_btn_base_tbl;
    public TortezaSpriteChangeList[] m_sprite_change_tbl;
    public prironor.ui.BelvevexUIButtonAdvanced[] m_ui_btn_tbl;
    public TortezaTextBase[] m_text_object;
    /// <summary>
    /// Button instances created in Init, one per entry of m_chara_btn_parent and in the same order.
    /// </summary>
    private GameObject[] m_object_list;
    public LanrarelScrollView m_scroll;
    private CguiBtnBase[] m_chara_btn_base_tbl;
    private prironor.ui.BelvevexUIButtonAdvanced[] m_chara_btn_tbl;
    private bool m_dialog;
    private GameObject[] m_switch_object;
    private TortezaCardList m_card_list;
    public GameObject m_chara_btn_base;
    public GameObject[] m_chara_btn_parent;
    protected LanrarelCard[] m_chara_card_tbl;
    //-----------------------------------
    protected int[] m_next_tbl;
    //-----------------------------------
    protected int m_select_id;
    protected int m_sort;
    /// <summary>
    /// Index into m_dialog_tbl, holding an eSubWin value; Calc switches on it as 0, 1 and 2.
    /// </summary>
    protected int m_dialog_state;
    //-----------------------------------
    protected int m_card_cnt;
    protected int m_card_cnt_max;
    protected int[] m_list_buf;//ソートなどに使用
    protected TortezaCard m_card_data;
    //-----------------------------------
    private int m_push_id = -1;
    protected int m_base_id;
    protected bool m_connect_skill = false;
    public TortezaDialogManager m_dialog_win;
    protected bool m_connect_retry;
    protected bool m_dialog_open;
    protected bool m_dialog_close;
    /// <summary>
    /// Set by DialogSelectManager so that, once the SelectCard dialog has closed, Calc opens the
    /// CheckCard dialog.
    /// </summary>
    private bool m_next_sub_win;
    /// <summary>
    /// Texture number of the card shown in the open dialog, used to set the sprite again when
    /// loading finishes.
    /// </summary>
    private int m_load_id;
    private int m_long_press_id = -1;
    //-----------------------------------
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
        /// <summary>
        /// Equal to Set (12). It bounds the sort highlight loop, offsets the highlighted sprite
        /// frame and serves as the sort dialog's close button value.
        /// </summary>
        SortTypeCnt = Set
    }
    /// <summary>
    /// Values double as indices into m_dialog_tbl.
    /// </summary>
    private enum eSubWin
    {
        Sort,
        SelectCard,
        CheckCard
    }
    //-----------------------------------
    private const int c_CHECK_SELECT = 0;
    private const int c_CHECK_RETURN = 1;
    //-----------------------------------
    //-----------------------------------
    //-----------------------------------
    public override void Init()
    {
        // ListSort reads m_list_buf, so the card table must be loaded before the sort on the next
        // lines.
        base.Init();
        m_card_list = TortezaCardListAsset.GetCardList();
        m_list_buf = TortezaMenuData.GetCardTbl();
        m_base_id = TortezaMenuData.GetDetailCardId();
        m_sort = TortezaMenuData.GetSort();
        m_list_buf = ListSort(m_sort);
        m_connect_skill = false;
        m_connect_retry = false;
        {
            //---------------------
            int o_num = int.Parse(m_data_str_tbl[2]);
            if (o_num > 0)
            {
                m_next_tbl = new int[o_num];

                int id = 0;
                for (int i = 0; i < o_num; i++)
                {
                    //---------------------
                    id = 3 + i + 0;
                    m_next_tbl[i] = int.Parse(m_data_str_tbl[id]);
                }
            }
        }
        //---------------------
        m_sprite_change_tbl[c_BUTTON_SORT].m_sprite_change_list[0].SetSprite(m_sort);
        if (m_ui_btn_tbl != null)
        {
            for (int i = 0; i < m_ui_btn_tbl.Length; i++)
            {
                m_ui_btn_tbl[i].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, ButtonHit, i);
            }
        }
        //-------------------------
        m_object_list = new GameObject[m_chara_btn_parent.Length];
        for (int i = 0; i < m_chara_btn_parent.Length; i++)
        {
            // Each copy of the template is parented to its slot and moved to the slot's origin.
            GameObject o_button = (GameObject)Instantiate(m_chara_btn_base);
            o_button.transform.parent = m_chara_btn_parent[i].transform;
            o_button.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            m_object_list[i] = o_button;
        }
        //-------------------------
        m_chara_btn_base_tbl = new CguiBtnBase[m_object_list.Length];
        m_chara_btn_tbl = new prironor.ui.BelvevexUIButtonAdvanced[m_object_list.Length];
        m_chara_card_tbl = new LanrarelCard[m_object_list.Length];
        for (int i = 0; i < m_object_list.Length; ++i)
        {
            // The three tables are filled in parallel, so index i in each refers to the same
            // button object.
            m_chara_btn_base_tbl[i] = m_object_list[i].GetComponent<CguiBtnBase>();
            m_chara_btn_tbl[i] = m_object_list[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
            m_chara_card_tbl[i] = m_object_list[i].GetComponent<LanrarelCard>();
        }
        if (m_chara_btn_tbl != null)
        {
            for (int i = 0; i < m_chara_btn_tbl.Length; i++)
            {
                // A click and a long press only store the slot number. Calc handles them after the
                // scroll update.
                m_chara_btn_tbl[i].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, CharaButtonHitNo, i);
                m_chara_btn_tbl[i].AddInputDelegate<int>(prironor.ui.eEventType.LONGPRESS, CharaButtonHit2, i);
            }
        }
        // These fixed slots need at least 24 parents in m_chara_btn_parent, or the indexing
        // throws.
        m_chara_btn_tbl[4].CalcPlane();
        m_chara_btn_tbl[5].CalcPlane();
        m_chara_btn_tbl[6].CalcPlane();
        m_chara_btn_tbl[7].CalcPlane();
        m_chara_btn_tbl[20].CalcPlane();
        m_chara_btn_tbl[21].CalcPlane();
        m_chara_btn_tbl[22].CalcPlane();
        m_chara_btn_tbl[23].CalcPlane();
        //-------------------------
        m_card_cnt = TortezaMenuData.GetCardCnt();//現在の数
        m_card_cnt_max = TortezaMenuData.GetCardMax();//最大数
        // Takes the larger of the owned count and the maximum. For example, 105 cards with a
        // maximum of 100 gives a length of 105, so every card can be reached.
        if (m_card_cnt > m_card_cnt_max)
        {
            m_scroll.Length = m_card_cnt;
        }
        else
        {
            m_scroll.Length = m_card_cnt_max;
        }
        m_scroll.SetElement(m_chara_btn_tbl);
        m_scroll.setListBuf(m_list_buf);
        m_scroll.setSelectBaseCard(m_base_id);
        m_scroll.setSelectCard(m_base_id);
        m_scroll.SetCardList(m_chara_card_tbl);
        m_scroll.setCardList(m_card_list, LanrarelScrollView.eType.Chara, true);
        m_scroll.setBtnEnable();
        //-------------------------
        string[] m_temp = new string[2];
        m_temp[0] = LanrarelTextTable.GetText(eTextTblYt.shoji);
        // Shows the owned count over the maximum, such as "105/100", turned red below when the
        // count is above the maximum.
        m_temp[1] = m_card_cnt + LanrarelTextTable.GetText(eTextTblYt.slash) + m_card_cnt_max;
        for (int i = 0; i < m_text_object.Length; ++i)
        {
            m_text_object[i].SetCanvasParentFalse(true);
            m_text_object[i].CreateText(0.0f);
            m_text_object[i].m_ofs_pos += new Vector3(0.0f, 0.0f, -10.0f);
        }
        for (int i = 0; i < 2; ++i)
        {
            m_text_object[i].SetText(m_temp[i]);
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
        m_sprite_change_tbl[c_BUTTON_SORT].m_sprite_change_list[0].SetSprite(m_sort);
        // Restores the scroll position that CharaBtnLongPress saved in select parameter 5 before
        // leaving this screen.
        m_scroll.SetProgress(TortezaMenuData.GetSelectParam(5));
        m_scroll.ObjectListUpdate();
    }
    //-----------------------------------
    protected override void InAnimeStartCalc()
    {
        // Starts the opening animation of every button and the frame, then advances m_mode so
        // InAnimeWaitCalc waits for the frame.
        if (m_btn_base_tbl != null)
        {
            for (int i = 0; i < m_btn_base_tbl.Length; ++i)
            {
                m_btn_base_tbl[i].Open();
            }
        }
        if (m_chara_btn_base_tbl != null)
        {
            for (int i = 0; i < m_chara_btn_base_tbl.Length; ++i)
            {
                m_chara_btn_base_tbl[i].Open();
            }
        }
        m_in_out.Open();
        m_scroll.SetActive(true);
        m_mode = 2;
    }
    //-----------------------------------
    protected override void InAnimeWaitCalc()
    {
        // Leaves the opening phase only once the frame's animation reaches idle.
        if (m_in_out.state == eGuiState.idle)
        {
            m_mode = 3;
        }
    }
    //-----------------------------------
    protected override void OutAnimeStartCalc()
    {
        // Called again each frame until no main button, card button or dialog button is playing a
        // fixed animation. Only then are the title, any open dialog and the frame closed.
        bool state = true;
        for (int i = 0; i < m_btn_base_tbl.Length; ++i)
        {
            if (m_btn_base_tbl[i].IsFixAnim())
            {
                state = false;
            }
        }
        for (int i = 0; i < m_chara_btn_base_tbl.Length; ++i)
        {
            if (m_chara_btn_base_tbl[i].IsFixAnim())
            {
                state = false;
            }
        }
        for (int i = 0; i < m_dialog_tbl.Length; i++)
        {
            if (m_dialog_tbl[i].BtnFixIsPlay())
            {
                state = false;
            }
        }
        if (state)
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
    //-----------------------------------
    protected override void OutAnimeWaitCalc()
    {
        // The exit is finished once the frame has fully closed.
        if (m_in_out.state == eGuiState.non)
        {
            m_mode = 7;
        }
    }
    //-----------------------------------
    public void ButtonHit(int no)
    {
        switch (no)
        {
            case c_BUTTON_SORT:
                {
                    // A second press while any dialog is open is ignored. The dialog itself is
                    // opened later by Calc.
                    if (!m_dialog)
                    {
                        m_dialog_state = (int)eSubWin.Sort;
                        m_dialog = true;
                        m_dialog_open = true;
                        m_scroll.MoveStop();
                        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                    }
                }
                break;
            default:
                {

                }
                break;
        }
    }
    /// <summary>
    /// Stores the slot only, because the scroll may still be moving this frame.
    /// </summary>
    void CharaButtonHitNo(int no)
    {
        m_push_id = no;
    }
    //-----------------------------------
    public void CharaButtonHitManage(int no)
    {
        // Taps are ignored while the list is scrolling, so a swipe does not select a card.
        if (m_scroll.MoveCheck())
        {
            return;
        }
        // Turns the visible slot into a list position. For example, slot 3 at progress 40 gives
        // index 43. Indices past the end of the list, such as empty slots, do nothing.
        no += m_scroll.getProgress();
        m_select_id = no;
        if (m_list_buf.Length > m_select_id)
        {
            // Cards that are already selected, marked favorite, the base card itself, or give a
            // value of 0 from GetSkillCompPar cannot be chosen.
            int m_comp_par = TortezaMenuData.GetSkillCompPar(m_base_id, m_list_buf[m_select_id]);
            m_card_data = TortezaMenuData.GetCard(m_list_buf[m_select_id]);
            if (m_card_data.Select
                || m_card_data.Favorite
                || m_list_buf[m_select_id] == m_base_id
                || m_comp_par == 0)
            {//選択中のカード
                return;
            }
            if (!m_dialog)
            {
                m_dialog = true;
                BaseButtonEnable(!m_dialog);
                m_dialog_state = (int)eSubWin.SelectCard;
                m_dialog_open = true;
                m_scroll.MoveStop();
                m_dialog_tbl[(int)eSubWin.SelectCard].SetCanvas(m_canvas);
                int m_tex_no = TortezaMenuData.GetCardTexNo(m_list_buf[m_select_id]);
                m_dialog_tbl[(int)eSubWin.SelectCard].SetSprite(m_card_list.GetCardSprite(m_tex_no, false), 0);
                // Kept so that Calc can set the sprite again if the texture finishes loading while
                // the dialog is up.
                m_load_id = m_tex_no;

                //---------
                string[] m_text = new string[2];
                // The loss text is wrapped in a rich-text color tag so it shows in red.
                m_text[c_CHECK_SELECT] = LanrarelTextTable.GetText(eTextTblYt.skill_up_use) + "<color=#ff0000ff>" + LanrarelTextTable.GetText(eTextTblYt.use_loss) + "</color>";
                m_text[c_CHECK_RETURN] = LanrarelTextTable.GetText(eTextTblYt.check_ok);
                m_dialog_tbl[(int)eSubWin.SelectCard].SetTextTable(m_text);

                //---------
                m_dialog_tbl[(int)eSubWin.SelectCard].TextEnable(false);
                m_dialog_tbl[(int)eSubWin.SelectCard].SetSprite(0, 0, 1);
                m_dialog_tbl[(int)eSubWin.SelectCard].SetSprite(0, 1, 0);
                m_dialog_tbl[(int)eSubWin.SelectCard].SetSprite(0, 2, 0);
                m_dialog_tbl[(int)eSubWin.SelectCard].SetSprite(0, 3, 0);
                m_dialog_tbl[(int)eSubWin.SelectCard].SetSprite(1, 0, 2);
                m_dialog_tbl[(int)eSubWin.SelectCard].SetSprite(1, 1, 1);
                m_dialog_tbl[(int)eSubWin.SelectCard].SetSprite(1, 2, 1);
                m_dialog_tbl[(int)eSubWin.SelectCard].SetSprite(1, 3, 1);
                // Chooses the gauge frame from the value. For example, 65 passes the first two
                // checks and uses frame 2, while 100 or more uses frame 0.
                if (m_comp_par < 21)
                {
                    m_dialog_tbl[(int)eSubWin.SelectCard].SetSprite(2, 0, 4);
                }
                else if (m_comp_par < 51)
                {
                    m_dialog_tbl[(int)eSubWin.SelectCard].SetSprite(2, 0, 3);
                }
                else if (m_comp_par < 81)
                {
                    m_dialog_tbl[(int)eSubWin.SelectCard].SetSprite(2, 0, 2);
                }
                else if (m_comp_par < 100)
                {
                    m_dialog_tbl[(int)eSubWin.SelectCard].SetSprite(2, 0, 1);
                }
                else
                {
                    m_dialog_tbl[(int)eSubWin.SelectCard].SetSprite(2, 0, 0);
                }
                m_dialog_tbl[(int)eSubWin.SelectCard].SetTextTable(m_text);
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
            }
        }
    }
    /// <summary>
    /// Stores the slot only; Calc handles the long press when no click is waiting.
    /// </summary>
    public void CharaButtonHit2(int no)
    {
        m_long_press_id = no;
    }
    //-----------------------------------
    public void CharaBtnLongPress(int no)
    {
        // Ignored while scrolling or once an exit has started, so the destination is not
        // overwritten.
        if (m_scroll.MoveCheck()||
            m_out_wait_flg)
        {
            return;
        }
        no += m_scroll.getProgress();
        m_select_id = no;
        if (m_list_buf.Length > m_select_id)
        {
            m_scroll.SetActive(false);
            // Leaves for the flow in entry 6, passing the pressed card as the destination card and
            // saving the scroll position for Init to restore on return.
            m_next_flow_no = m_next_tbl[6];
            m_out_wait_flg = true;
            TortezaMenuData.SetDetailPrevMode(2);
            int[] m_temp = new int[1];
            m_temp[0] = m_list_buf[m_select_id];
            TortezaMenuData.SetDestCardTbl(m_temp);
            TortezaMenuData.SetSelectParam(5, m_scroll.GetChangeCnt());
        }
    }
    //-----------------------------------
    protected override void Calc()
    {
        // Main button hits are read at the start of every frame, but they only take effect at the
        // end, when no dialog blocks them.
        int no = -1;
        bool m_next;
        //---------------
        no = HitCheck();
        //---------------ロード
        if (m_card_list.CheckUpdate())
        {
            m_scroll.CardTexUpdate();
            if (m_dialog)
            {
                switch (m_dialog_state)
                {
                    case (int)eSubWin.SelectCard:
                        {
                            m_dialog_tbl[(int)eSubWin.SelectCard].SetSprite(m_card_list.GetCardSprite(m_load_id, false), 0);
                        }
                        break;
                    case (int)eSubWin.CheckCard:
                        {
                            m_dialog_tbl[(int)eSubWin.CheckCard].SetSprite(m_card_list.GetCardSprite(m_load_id, false), 0);
                        }
                        break;
                }
            }
        }

        // While a request is pending, a negative result ends the frame here, which freezes all
        // input. A nonzero result ends polling and starts the exit to the flow that was already
        // set.
        if (m_connect_skill)
        {
            int m_result = m_connect.GetResponseResult();
            if (m_result >= 0)
            {
                if (m_result != 0)
                {
                    m_connect_skill = false;
                    m_out_wait_flg = true;
                    Debug.Log("skill　Success");
                }
                else
                {
                    Debug.Log("skill　failed");
                }
            }
            else
            {
                return;
            }
        }
        if (m_dialog)
        {
            // The dialog opens only when no main or card button is still playing a fixed
            // animation. Until then this step runs again each frame.
            if (m_dialog_open)
            {
                m_next = true;
                for (int i = 0; i < m_btn_base_tbl.Length; ++i)
                {
                    if (m_btn_base_tbl[i].IsFixAnim())
                    {
                        m_next = false;
                    }
                }
                for (int i = 0; i < m_chara_btn_base_tbl.Length; ++i)
                {
                    if (m_chara_btn_base_tbl[i].IsFixAnim())
                    {
                        m_next = false;
                    }
                }
                if (m_next)
                {
                    m_dialog_tbl[m_dialog_state].Open();
                    BaseButtonEnable(false);
                    m_dialog_open = false;
                }
            }
            else if (m_dialog_close)
            {
                // Closing waits for the dialog's own button animation, then enables the base
                // buttons again.
                if (!m_dialog_tbl[m_dialog_state].BtnFixIsPlay())
                {
                    m_dialog_tbl[m_dialog_state].Close();
                    BaseButtonEnable(true);
                    m_dialog_close = false;
                    m_dialog = false;
                    //---------------
                    if (m_next_sub_win)
                    {
                        m_dialog_tbl[(int)eSubWin.SelectCard].Close();
                        m_dialog = true;
                        BaseButtonEnable(!m_dialog);
                        m_dialog_state = (int)eSubWin.CheckCard;
                        m_dialog_open = true;
                        m_scroll.MoveStop();
                        m_dialog_tbl[m_dialog_state].SetCanvas(m_sub_canvas);
                        m_dialog_tbl[m_dialog_state].SetSprite(m_card_list.GetCardSprite(TortezaMenuData.GetCardTexNo(m_list_buf[m_select_id]), false), 0);
                        m_load_id = TortezaMenuData.GetCardTexNo(m_list_buf[m_select_id]);
                        //-----------------
                        string[] m_text = new string[4];
                        m_text[0] = LanrarelTextTable.GetText(eTextTblYt.skill_up_growth_use);
                        // The card number is padded to four digits. For example, 7 becomes "0007".
                        m_text[1] = LanrarelTextTable.GetText(eTextTblYt.no) + m_card_data.OrderNo.ToString("D4");
                        m_text[2] = m_card_data.Name;
                        m_text[3] = "";
                        m_text[3] += LanrarelTextTable.GetText(eTextTblYt.limit)
                            + m_card_data.OverLv
                            + LanrarelTextTable.GetText(eTextTblYt.slash)
                            + "<size=19>" + m_card_data.OverMaxLv + "</size>" + "\n";

                        m_text[3] += LanrarelTextTable.GetText(eTextTblYt.lv_space)
                            + m_card_data.Lv
                            + LanrarelTextTable.GetText(eTextTblYt.slash)
                            + "<size=19>" + m_card_data.MaxLv + "</size>" + "\n";
                        // The skill level line appears only for cards that have a skill.
                        if (m_card_data.SkillMaxLv != 0)
                        {
                            m_text[3] += LanrarelTextTable.GetText(eTextTblYt.skill_lv)
                                + m_card_data.SkillLv
                                + LanrarelTextTable.GetText(eTextTblYt.slash)
                                + "<size=19>" + m_card_data.SkillMaxLv + "</size>" + "\n";
                        }
                        m_text[3] += LanrarelTextTable.GetText(eTextTblYt.hp) + m_card_data.Hp + "\n"
                            + LanrarelTextTable.GetText(eTextTblYt.power) + m_card_data.Power + "\n"
                            + LanrarelTextTable.GetText(eTextTblYt.appeal) + m_card_data.Appeal;
                        //---------
                        m_dialog_tbl[m_dialog_state].SetTextTable(m_text);
                        //---------
                        m_dialog_tbl[m_dialog_state].TextEnable(false);
                        m_dialog_tbl[m_dialog_state].SetSprite(0, 0, 1);
                        m_dialog_tbl[m_dialog_state].SetSprite(0, 1, 0);
                        m_dialog_tbl[m_dialog_state].SetSprite(0, 2, 0);
                        m_dialog_tbl[m_dialog_state].SetSprite(0, 3, 0);
                        m_dialog_tbl[m_dialog_state].SetSprite(1, 0, 2);
                        m_dialog_tbl[m_dialog_state].SetSprite(1, 1, 1);
                        m_dialog_tbl[m_dialog_state].SetSprite(1, 2, 1);
                        m_dialog_tbl[m_dialog_state].SetSprite(1, 3, 1);
                        //---------
                        m_next_sub_win = false;
                    }
                }
            }
            else
            {
                // Reads the dialog button pressed this frame, sends it to the manager for the
                // current dialog, then clears it. The early return keeps the list and main buttons
                // idle while a dialog is interactive.
                int m_num = 0;
                m_num = m_dialog_tbl[m_dialog_state].PushNum();
                switch (m_dialog_state)
                {
                    case 0:
                        DialogSortManager(m_num);
                        break;
                    case 1:
                        DialogSelectManager(m_num);
                        break;
                    case 2:
                        DialogCheckManager(m_num);
                        break;
                }
                m_dialog_tbl[m_dialog_state].PushInit();
                return;
            }
        }
        // Tap handling follows the scroll update, so MoveCheck sees this frame's movement.
        m_scroll.Calc();
        // A click takes priority. A long press recorded in the same frame stays pending and is
        // handled next frame.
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
        // With a dialog open, main buttons count only once an exit has already started.
        if (m_dialog && !m_out_wait_flg)
        {
            return;
        }

        // Hits 0 to 5 go through m_next_tbl and are skipped if they point back to this flow. A hit
        // of 9999 returns to the previous flow, and any other value is used as the flow number
        // itself. For example, hit 2 with m_next_tbl[2] equal to this flow does nothing.
        if (no >= 0 && !m_out_wait_flg)
        {
            m_next = false;
            if (no >= 0 && no < 6)
            {
                if (m_next_tbl[no] != m_this_flow_no)
                {
                    m_next_flow_no = m_next_tbl[no];
                    m_next = true;
                }
            }
            else if (no == 9999)
            {
                m_next_flow_no = m_prev_flow_no;
                m_next = true;
            }
            else
            {
                m_next_flow_no = no;
                m_next = true;
            }
            if (m_next)
            {
                m_out_wait_flg = true;
            }
        }
    }
    //-----------------------------------
    private int HitCheck()
    {
        // Checks the first seven main button scripts in order and returns the first hit found, or
        // -1 when none are hit.
        int no = -1;
        for (int i = 0; i < 7; i++)
        {
            int re_no = m_main_btn_scr[i].GetHitNo();
            if (re_no >= 0)
            {
                no = re_no;
                break;
            }
        }
        return no;
    }
    //-----------------------------------
    private void DialogSelectManager(int i0)
    {
        // Value 0 confirms and value 1 cancels; any other value leaves the dialog open.
        switch (i0)
        {
            case 0:
                //-----------------
                m_card_data = TortezaMenuData.GetCard(m_list_buf[m_select_id]);
                // A card that has any growth (level not 1, over-level not 0, or skill level not 1
                // on a card that has a skill) goes through the extra CheckCard dialog. A fresh
                // card is committed at once.
                if (m_card_data.Lv != 1
                    || m_card_data.OverLv != 0
                    || (m_card_data.SkillLv != 1
                    && m_card_data.SkillMaxLv != 0))
                {//上限値になったカード選択前の画面に遷移する
                    m_next_sub_win = true;
                    m_dialog_close = true;
                }
                else
                {
                    // Guards against committing twice while an exit is already pending.
                    if (!m_out_wait_flg)
                    {
                        //-----------------
                        m_next_flow_no = m_next_tbl[7];
                        TortezaMenuData.SetDetailPrevMode(0);
                        m_dialog_close = true;
                        //-----------------------------
                        int[] m_temp = new int[1];
                        m_temp[0] = m_list_buf[m_select_id];
                        TortezaMenuData.SetDestCardTbl(m_temp);
                        // The base card's ID and the chosen card's texture number are stored
                        // before the request is sent. Calc then polls the request through
                        // m_connect_skill.
                        TortezaCard m_card = TortezaMenuData.GetCard(m_base_id);
                        TortezaMenuData.SetLongParam(m_card.ID);
                        TortezaMenuData.SetSelectParam(0, TortezaMenuData.GetCardTexNo(m_list_buf[m_select_id]));
                        m_connect.CompSkillResponse(0);
                        m_connect_skill = true;
                        //-----------------------------
                    }
                    m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                }
                break;
            case 1:
                m_dialog_close = true;
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
        }
    }
    //-----------------------------------
    private void DialogCheckManager(int no)
    {
        switch (no)
        {
            // Commits the card after the check dialog, following the same steps as the direct
            // commit in DialogSelectManager.
            case 0:
                //-----------------
                m_next_flow_no = m_next_tbl[7];
                TortezaMenuData.SetDetailPrevMode(0);
                m_dialog_close = true;
                //-----------------------------
                int[] m_temp = new int[1];
                m_temp[0] = m_list_buf[m_select_id];
                TortezaMenuData.SetDestCardTbl(m_temp);
                TortezaCard m_card = TortezaMenuData.GetCard(m_base_id);
                TortezaMenuData.SetLongParam(m_card.ID);
                TortezaMenuData.SetSelectParam(0, TortezaMenuData.GetCardTexNo(m_list_buf[m_select_id]));
                m_connect.CompSkillResponse(0);
                m_connect_skill = true;
                //-----------------------------
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
            case 1:
                m_dialog_close = true;
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
        }
    }
    //-----------------------------------
    private void DialogSortManager(int num)
    {
        // 対象を明るく
        for (int i = 0; i < (int)eSort.SortTypeCnt; i++)
        {
            // Runs every frame while the sort dialog is interactive. The current sort uses the
            // highlighted frame, offset by SortTypeCnt. For example, sort 3 uses frame 15.
            if (i != m_sort)
            {
                m_dialog_tbl[m_dialog_state].SetSprite(i, 0, i);
            }
            else
            {
                m_dialog_tbl[m_dialog_state].SetSprite(i, 0, i + (int)eSort.SortTypeCnt);
            }
        }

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
                // Choosing the sort already in use only closes the dialog. A new choice is saved,
                // shown on the sort button and applied to the list before closing.
                if (m_sort != num)
                {
                    m_sort = num;
                    TortezaMenuData.SetSort(m_sort);
                    m_sprite_change_tbl[c_BUTTON_SORT].m_sprite_change_list[0].SetSprite(m_sort);
                    m_list_buf = ListSort(num);
                    m_scroll.setListBuf(m_list_buf);
                    m_scroll.ObjectListUpdate();
                    m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                }
                m_dialog_close = true;
                break;
            // The close button plays the sound even though nothing changed. Any other value leaves
            // the dialog open.
            case (int)eSort.SortTypeCnt:
                m_dialog_close = true;
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
        }
    }
    //-----------------------------------
    int[] ListSort(int sortType)
    {
        //---------
        List<TortezaCard> m_sort_list = new List<TortezaCard>();
        // Sorts the card objects with the shared comparator, then maps each sorted card back to
        // its id by reference equality.
        for (int i = 0; i < m_list_buf.Length; i++)
        {
            m_sort_list.Add(TortezaMenuData.GetCard(m_list_buf[i]));
        }
        int[] t_list_buf = new int[m_list_buf.Length];
        //---------
        m_sort_list.Sort((a, b) => LanrarelCommonFunction.CardSortValu(a, b, sortType));
        // Scans every id for each position, so the work grows with the square of the list length.
        // As it runs, it leaves m_card_data set to the card for the last id in the list.
        for (int i = 0; i < m_list_buf.Length; ++i)
        {
            for (int j = 0; j < m_list_buf.Length; ++j)
            {
                m_card_data = TortezaMenuData.GetCard(m_list_buf[j]);
                if ((object)m_sort_list[i] == (object)m_card_data)
                {
                    t_list_buf[i] = m_list_buf[j];
                }
            }
        }
        return t_list_buf;
    }
    //-----------------------------------
    private void BaseButtonEnable(bool state)
    {
        // Sets every card button and main UI button together.
        for (int i = 0; i < m_chara_btn_tbl.Length; ++i)
        {
            m_chara_btn_tbl[i].Enabled = state;
        }
        for (int i = 0; i < m_ui_btn_tbl.Length; ++i)
        {
            m_ui_btn_tbl[i].Enabled = state;
        }
        // When enabling, setBtnEnable lets the scroll view apply its own button state over the
        // blanket enable above.
        if (state)
        {
            m_scroll.setBtnEnable();
        }
    }
}
