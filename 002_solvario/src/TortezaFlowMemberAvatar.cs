/*
 * Drives an avatar dressing screen where the player picks head, body, goods and background parts
 * for the deck in use, shows a model rebuilt from those picks, and can change the reader colour
 * that filters the head and body lists. Init builds the per-part lists and restores earlier picks,
 * either from the deck or from the viewer handoff stored in TortezaMenuData, then starts the first
 * model load. Input callbacks only record button numbers. Calc runs each frame: it applies those
 * numbers, steps the dialogs, polls a pending deck save and chooses the next flow. ModelCalc
 * reloads the model whenever the picked head, body or goods IDs differ from the last loaded ones,
 * and cycles idle poses. Leaving with unsaved picks opens a confirm box that either saves through
 * SetDeck and m_connect or leaves without saving.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using qualanex.entity;


/// <summary>
/// Works on inherited members such as m_mode, m_next_flow_no, m_out_wait_flg, m_model_manager and
/// m_connect. The animation methods below move m_mode to 2, 3, 6 and 7 in turn.
/// </summary>
public class TortezaFlowMemberAvatar : TortezaFlowBase {

    /// <summary>
    /// Part kinds. The values index m_select, m_parts_list, m_parts_len, m_btn_isfix and
    /// m_index_list, and Max (4) sizes those arrays. Head to Bg also match the tab button numbers
    /// 0–3 handled in ButtonHitManage.
    /// </summary>
    protected enum eParts
    {
        Head,
        Body,
        Obj,
        Bg,

        Max
    };

    /// <summary>
    /// Only Remove is used by name, as index 8 into m_ui_btn_tbl; ButtonHitManage switches on raw
    /// numbers.
    /// </summary>
    private enum eBtnID
    {
        Head,
        Body,
        Obj,
        Back,
        Setting,
        Viewer,
        ReaderChange,
        Avater,
        Remove
    };
    /// <summary>
    /// Numbers returned by the leader dialog's PushNum. Colour buttons 1–6 map to member slot num -
    /// 1, so Blue (2) selects slot 1.
    /// </summary>
    private enum eReaderChangeBtnID
    {
        Close,
        Red,
        Blue,
        Pink,
        Purple,
        Green,
        Yellow
    };
    /// <summary>
    /// Used both as the index into m_dialog_tbl and as the value stored in m_dialog_state.
    /// </summary>
    private enum eSubWin
    {
        PartsData,
        Leader
    };
    /// <summary>
    /// States of ModelCalc. Load waits for the model manager, Init places the model once, and Wait
    /// watches for part changes and plays idle poses. HairWait counts up to m_view_delay and then
    /// returns to Wait; End does nothing.
    /// </summary>
    protected enum eModelFlow
    {
        Load,
        Init,
        HairWait,
        Wait,
        Update,
        End
    };

    /// <summary>
    /// Slot order of m_text_object and of the seven-entry text tables built in Init and
    /// DialogLeaderManager.
    /// </summary>
    private enum eTextID
    {
        ReaderName,
        HeadName,
        HeadText,
        HeadLevel,
        BodyName,
        BodyText,
        BodyLevel
    };

    /// <summary>
    /// Its state gates the screen animations: idle ends the in animation and non ends the out
    /// animation.
    /// </summary>
    public CguiBase             m_in_out;
    public CguiBase             m_main;
    public LanrarelDialog[]          m_dialog_tbl;
    /// <summary>
    /// Checked with IsFixAnim before a dialog opens and before the out animation starts;
    /// ButtonRelease indexes it with the tab numbers 0–3.
    /// </summary>
    public CguiBtnBase[]        m_btn_base_tbl;
    public TortezaSpriteChangeList[]m_sprite_change_tbl;
    /// <summary>
    /// The index that ButtonHit receives is the array index, so element order must match the cases
    /// in ButtonHitManage. Elements 8 and 9 are passed to the scroll view as switch elements, so at
    /// least ten entries are needed.
    /// </summary>
    public prironor.ui.BelvevexUIButtonAdvanced[]   m_ui_btn_tbl;
    public TortezaTextBase[]        m_text_object;
    /// <summary>
    /// Instantiated copies of m_chara_btn_base, one per entry of m_chara_btn_parent.
    /// </summary>
    private GameObject[]        m_object_list;
    public LanrarelScrollView        m_scroll;
    /// <summary>
    /// Components taken from each instantiated card button, in the same order as m_object_list.
    /// </summary>
    private CguiBtnBase[]       m_chara_btn_base_tbl;
    private prironor.ui.BelvevexUIButtonAdvanced[]  m_chara_btn_tbl;
    /// <summary>
    /// True while one of m_dialog_tbl is shown. Calc then stops scrolling and card taps and routes
    /// input to that dialog.
    /// </summary>
    private bool                m_dialog;
    private GameObject[]        m_switch_object;
    public TortezaSpriteColorChange[]m_color_change;
    public GameObject           m_chara_btn_base;
    /// <summary>
    /// Its length sets the number of visible card slots. Slot 5 is used as a switch element, so
    /// there must be at least six.
    /// </summary>
    public GameObject[]         m_chara_btn_parent;
    private LanrarelCard[]           m_chara_card_tbl;
    private TortezaCardList         m_card_list;
    public TortezaDialogManager     m_dialog_win;

    public Transform
    m_model_pos_obj;
    public Vector3 m_model_pos_offset;
    public SpriteRenderer
    m_model_back_sprite;
    /// <summary>
    /// Indexed by tab number; ButtonHitManage and the press and release handlers play the on, off
    /// and select effects through it.
    /// </summary>
    public LanrarelButtonEffect[]    m_btn_ae;

    public Transform            m_bg_trans;
    public float                m_view_delay;
    /// <summary>
    /// Shown from the start of a model load until ModelCalc reaches its Init state.
    /// </summary>
    public GameObject           m_load_bg;

    public LanrarelCaptureView
    m_cap_view;

    /// <summary>
    /// True while m_dialog_win is open as a confirm box or a notice; navigation in Calc is ignored
    /// meanwhile.
    /// </summary>
    private bool m_dialog_win_f;

    private eParts
    m_select_state;

    /// <summary>
    /// Flow numbers read from m_data_str_tbl. Entries 0–5 serve the HitCheck buttons, entry 6 is
    /// the target of the notice's OK, and entry 7 is the viewer flow.
    /// </summary>
    protected int[] m_next_tbl;

    /// <summary>
    /// List index of the last tapped or long-pressed card; -1 after a removal.
    /// </summary>
    private int                 m_select_id;
    private int                 m_sort;

    /// <summary>
    /// The eSubWin value of the dialog last opened.
    /// </summary>
    private int                 m_dialog_state;
    /// <summary>
    /// Lets ButtonPress play its effect once per press, until ButtonRelease clears it.
    /// </summary>
    private bool                m_press_check;

    /// <summary>
    /// All owned parts of each kind, sorted by master orderNo. Head and body are then filtered per
    /// reader into m_ex_head_list and m_ex_body_list.
    /// </summary>
    private int[]               m_list_buf_head;
    private int[]               m_list_buf_body;
    private int[]               m_list_buf_obj;
    private int[]               m_list_buf_bg;

    private TortezaCard             m_card_temp;
    /// <summary>
    /// Scratch record reused by almost every method, including ListArrange. Its value is only
    /// meaningful right after the lookup that set it.
    /// </summary>
    private TortezaAvatarParts      m_avatar_temp;
    private TortezaDeck             m_deck;

    /// <summary>
    /// 1-based deck number; deck arrays are read and written at this value minus 1.
    /// </summary>
    private int                 m_select_deck_no;

    /// <summary>
    /// m_now_reader drives the lists, names and colours. m_temp_reader holds the colour picked in
    /// the leader dialog and is copied over only when that dialog closes.
    /// </summary>
    private int     m_now_reader;
    private int     m_temp_reader;
    private int[]   m_ex_head_list;
    private int[]   m_ex_body_list;

    /// <summary>
    /// Member names indexed by reader number 0–5.
    /// </summary>
    private string[]            m_member_name;

    /// <summary>
    /// Each entry is an index into m_parts_list for that part, not a part ID; -1 means nothing is
    /// picked.
    /// </summary>
    private int[]               m_select;   //status_set(header:0, body:1, goods:2, background:3)
    private int[]               m_parts_len;//list_buf_len(header:0, body:1, goods:2, background:3)
    /// <summary>
    /// Per-part arrays of table IDs shown in the scroll. Head and Body hold the reader-filtered
    /// arrays; Obj and Bg may be null.
    /// </summary>
    private int[][]             m_parts_list;
    /// <summary>
    /// Card slot and screen button recorded by the input callbacks until Calc handles them; -1
    /// means nothing is pending.
    /// </summary>
    private int                 m_push_id = -1;
    private int                 m_push_btn_id = -1;

    /// <summary>
    /// Set by AvatarSetting and cleared only by a non-zero response in Calc; while it is set, Calc
    /// waits for the response.
    /// </summary>
    private bool        m_connect_deck;

    /// <summary>
    /// Favorite flag per member slot 0–5, filled in Init.
    /// </summary>
    private bool[]      m_oshi_flag;
    private bool[]      m_btn_isfix;

    private int[][]     m_index_list;

    /// <summary>
    /// The m_now_ IDs are what the player picked; the m_load_ IDs are what the model was last built
    /// from. ModelCalc reloads whenever a pair differs.
    /// </summary>
    private int m_now_head_id;
    private int m_now_body_id;
    private int m_load_head_id;
    private int m_load_body_id;
    private int m_now_obj_id;
    private int m_load_obj_id;
    
    private eModelFlow
    m_model_state;

    /// <summary>
    /// Seconds of rest before a random pose starts, and also how long a looping pose runs before
    /// returning to rest.
    /// </summary>
    private const float c_MODEL_WAIT_POSE = 10.0f;
    private float m_model_pose_timer;

    //--------------------------------------------------------
    protected bool     m_dialog_open;
    /// <summary>
    /// Requests handled by Calc. An open request waits until no button reports IsFixAnim before
    /// showing the dialog; a close request waits until the dialog's BtnFixIsPlay is false.
    /// </summary>
    protected bool     m_dialog_close;

    /// <summary>
    /// Accumulates Time.deltaTime while ModelCalc is in HairWait.
    /// </summary>
    private float       m_view_timer;

    /// <summary>
    /// Set when m_dialog_win asks about unsaved avatar picks; it decides how Calc reads that box's
    /// two buttons.
    /// </summary>
    private bool        m_dialog_ava;

    /// <summary>
    /// Pose motions indexed by m_play_motion_no, with index 0 as the rest motion. m_motion_loop_tbl
    /// tells at the same index whether the motion loops.
    /// </summary>
    private int[] m_motion_list;
    private bool[] m_motion_loop_tbl;
    private int m_play_motion_no;

    /// <summary>
    /// ID shown in the parts dialog, kept so Calc can set its sprite again once card textures
    /// update.
    /// </summary>
    private int m_parts_data_id;

    /// <summary>
    /// Set only when Init restores from the viewer; InAnimeStartCalc then starts BGM.
    /// </summary>
    private bool m_bgm_play_flg;

    //--------------------------------------------------------
    #region 基本関数
    public override void Init()
    {
        base.Init();

        m_btn_isfix     = new bool[(int)eParts.Max];
        m_select        = new int[(int)eParts.Max];
        m_parts_len     = new int[(int)eParts.Max];
        m_parts_list    = new int[(int)eParts.Max][];
        m_index_list    = new int[(int)eParts.Max][];
        // Six member slots. The loop reads GetAvatarMemberData(0) to (5).
        m_oshi_flag     = new bool[6];
        m_dialog_open   = m_dialog_close = false;
        for (int l = 0; l < m_oshi_flag.Length; l++)
        {
            TortezaAvatarMember member = TortezaMenuData.GetAvatarMemberData(l);
            // AvatarMemberId is used as a bit value: Log2 turns 1, 2, 4 … 32 into slots 0–5, so a
            // member with ID 8 fills slot 3. The slot follows the ID, not the loop index l.
            m_oshi_flag[(int)Mathf.Log(member.AvatarMemberId,2f)] = member.Favorite;
        }
        m_member_name = new string[] {talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.member_red),
                                      talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.member_blue),
                                      talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.member_pink),
                                      talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.member_purple),
                                      talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.member_green),
                                      talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.member_yellow)};
        m_connect_deck = false;
        m_dialog_win_f = false;
        // The window is kept alive across uses and shares this flow's audio manager and clip
        // table.
        m_dialog_win.SetAutoDeleteFlg(false);
        m_dialog_win.SetAudioManager(m_audio_manager);
        m_dialog_win.SetAudioClipTbl(m_audio_clip_tbl);
        m_press_check = false;    
        m_select_state = eParts.Head;
        // UseDeckNo is 1-based, so deck 1 is read from index 0.
        m_select_deck_no = TortezaMenuData.UseDeckNo;
        m_deck = TortezaMenuData.GetDeckDic(m_select_deck_no -1);
        
        // Entry 2 of m_data_str_tbl holds the count of flow numbers that follow from entry 3. With
        // a count of 8, entries 3–10 fill m_next_tbl[0..7]. Indices 6 and 7 are read later without
        // a length check, and a count of 0 leaves m_next_tbl null.
        int len = int.Parse(m_data_str_tbl[2]);
        if (len > 0)
        {
            m_next_tbl = new int[len];
            
            for (int i = 0; i < len; ++i)
	        {
		        int no = 3 + i;
                m_next_tbl[i] = int.Parse(m_data_str_tbl[no]);
	        }
        }

        // Each button reports its own array index to ButtonHit. Only the four tab buttons 0–3 also
        // get press and release handlers for their effects.
        if (m_ui_btn_tbl != null)
        {
            for (int no = 0; no < m_ui_btn_tbl.Length; no++)
            {
                m_ui_btn_tbl[no].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, ButtonHit, no);
            }
            m_ui_btn_tbl[0].AddInputDelegate<int>(prironor.ui.eEventType.RELEASE, ButtonRelease, 0);
            m_ui_btn_tbl[1].AddInputDelegate<int>(prironor.ui.eEventType.RELEASE, ButtonRelease, 1);
            m_ui_btn_tbl[2].AddInputDelegate<int>(prironor.ui.eEventType.RELEASE, ButtonRelease, 2);
            m_ui_btn_tbl[3].AddInputDelegate<int>(prironor.ui.eEventType.RELEASE, ButtonRelease, 3);
            m_ui_btn_tbl[0].AddInputDelegate<int>(prironor.ui.eEventType.PRESS, ButtonPress, 0);
            m_ui_btn_tbl[1].AddInputDelegate<int>(prironor.ui.eEventType.PRESS, ButtonPress, 1);
            m_ui_btn_tbl[2].AddInputDelegate<int>(prironor.ui.eEventType.PRESS, ButtonPress, 2);
            m_ui_btn_tbl[3].AddInputDelegate<int>(prironor.ui.eEventType.PRESS, ButtonPress, 3);
        }

        // The current tab's button is disabled so it cannot be picked again.
        m_ui_btn_tbl[(int)m_select_state].Enabled = false;

        //sprite_set
        m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(0);
        m_sprite_change_tbl[0].m_sprite_change_list[1].SetSprite(0);

        m_sprite_change_tbl[1].m_sprite_change_list[0].SetSprite(1);
        m_sprite_change_tbl[1].m_sprite_change_list[1].SetSprite(1);

        m_sprite_change_tbl[2].m_sprite_change_list[0].SetSprite(2);
        m_sprite_change_tbl[2].m_sprite_change_list[1].SetSprite(2);

        m_sprite_change_tbl[3].m_sprite_change_list[0].SetSprite(3);
        m_sprite_change_tbl[3].m_sprite_change_list[1].SetSprite(3);

        m_sprite_change_tbl[4].m_sprite_change_list[0].SetSprite(1);
        m_sprite_change_tbl[4].m_sprite_change_list[1].SetSprite(1);
        m_sprite_change_tbl[4].m_sprite_change_list[2].SetSprite(2);

        // listbuffer_set
        m_list_buf_head = TortezaMenuData.GetAvatarPartsHeadTbl();
        m_list_buf_body = TortezaMenuData.GetAvatarPartsBodyTbl();
        m_list_buf_obj  = TortezaMenuData.GetAvatarPartsObjTbl();
        m_list_buf_bg   = TortezaMenuData.GetAvatarPartsBgTbl();

        // Sorting happens before the reader filter, so each reader's head and body lists keep the
        // orderNo order.
        m_list_buf_head = ListSort(m_list_buf_head);
        m_list_buf_body = ListSort(m_list_buf_body);
        m_list_buf_obj  = ListSort(m_list_buf_obj);
        m_list_buf_bg   = ListSort(m_list_buf_bg);


        m_bgm_play_flg = false;

        // Select param 6 is 1 after SetViewId and until GetSelect clears it. In that case the head
        // comes from the saved ModelViewHeadId, BGM is resumed, and the wipe starts at z -600, the
        // same position used when leaving for the viewer.
        if (TortezaMenuData.GetSelectParam(6) != 1)//Viewer
        {
            // The deck stores part IDs, looked up with GetAvatarPartsDataInId; the viewer handoff
            // stores table IDs, looked up with GetAvatarPartsDataInTblId.
            m_avatar_temp = TortezaMenuData.GetAvatarPartsDataInId(m_deck.AvatarHeadId);
        }
        else
        {
            m_bgm_play_flg = true;
            m_avatar_temp = TortezaMenuData.GetAvatarPartsDataInTblId(TortezaMenuData.ModelViewHeadId);
            m_wipe_manager.SetPos(new Vector3(0.0f, 0.0f, -600.0f));
        }

        // The reader colour is the starting head's ColorNo, and only heads and bodies of that
        // colour are listed.
        m_now_reader = m_avatar_temp.ColorNo;
        m_temp_reader = m_now_reader;
        m_ex_head_list = ListArrange(m_list_buf_head, m_now_reader);
        m_ex_body_list = ListArrange(m_list_buf_body, m_now_reader);

        // Head and Body get the filtered arrays, which are empty at worst, never null. Obj and Bg
        // keep the sorted full lists, which are null when ListSort received null.
        m_parts_list[(int)eParts.Head]  = m_ex_head_list;
        m_parts_list[(int)eParts.Body]  = m_ex_body_list;
        m_parts_list[(int)eParts.Obj]   = m_list_buf_obj;
        m_parts_list[(int)eParts.Bg]    = m_list_buf_bg;

        // GetSelect must follow these lists because it searches them. The card list is fetched
        // after GetSelect because GetSelect may register a new avatar card list.
        for(int i = 0; i <(int)eParts.Max; ++i)
            IndexListCreate((eParts)i, m_parts_list[i]);

        //select_board
        GetSelect();
        
        //----------------------------------
        m_card_list = TortezaCardListAsset.GetAvatarCardList();

        // Head and Body lengths are read without a null check because ListArrange never returns
        // null.
        m_parts_len[(int)eParts.Head] = m_parts_list[(int)eParts.Head].Length;
        m_parts_len[(int)eParts.Body] = m_parts_list[(int)eParts.Body].Length;

        if (m_parts_list[(int)eParts.Obj] != null)
            m_parts_len[(int)eParts.Obj]  = m_parts_list[(int)eParts.Obj].Length;
        else
            m_parts_len[(int)eParts.Obj] = 0;

        if (m_parts_list[(int)eParts.Bg] != null)
            m_parts_len[(int)eParts.Bg]   = m_parts_list[(int)eParts.Bg].Length;
        else
            m_parts_len[(int)eParts.Bg] = 0;

        // One card button is created per parent at local origin with unit scale.
        // CharaButtonHitManage adds the scroll progress to a slot number to get the list index.
        m_object_list = new GameObject[m_chara_btn_parent.Length];

        for (int i = 0; i < m_chara_btn_parent.Length; ++i)
        {
            GameObject species = Instantiate(m_chara_btn_base);
            species.transform.parent        = m_chara_btn_parent[i].transform;
            species.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            species.transform.localScale    = new Vector3(1.0f, 1.0f, 1.0f);

            m_object_list[i] = species;
        }

        m_chara_btn_base_tbl    = new CguiBtnBase[m_object_list.Length];
        m_chara_btn_tbl         = new prironor.ui.BelvevexUIButtonAdvanced[m_object_list.Length];
        m_chara_card_tbl        = new LanrarelCard[m_object_list.Length];

        for (int i = 0; i < m_object_list.Length; ++i)
        {
            m_chara_btn_base_tbl[i] = m_object_list[i].GetComponent<CguiBtnBase>();
            m_chara_btn_tbl[i]      = m_object_list[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
            m_chara_card_tbl[i]     = m_object_list[i].GetComponent<LanrarelCard>();
			m_chara_card_tbl[i].InitCard();
        }

        if (m_chara_btn_tbl != null)
        {
            for (int no = 0; no < m_chara_btn_tbl.Length; no++)
            {
                // A tap only records the slot for Calc; a long press opens the part detail dialog
                // at once.
                m_chara_btn_tbl[no].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, CharaButtonHitNo, no);
                m_chara_btn_tbl[no].AddInputDelegate<int>(prironor.ui.eEventType.LONGPRESS, CharaButtonHit2, no);
                m_chara_btn_tbl[no].CalcPlane();
            }
        }

        prironor.ui.BelvevexUIButtonAdvanced[] switched_object;

        // The scroll's switch elements are card slot 5, screen button 8 and screen button 9.
        switched_object     = new prironor.ui.BelvevexUIButtonAdvanced[3];
        switched_object[0]  = m_chara_btn_tbl[5];
        switched_object[1]  = m_ui_btn_tbl[(int)eBtnID.Remove];
        switched_object[2]  = m_ui_btn_tbl[9];

        // The scroll starts on the Head tab with the head pick marked. That pick is used without a
        // -1 check, so the starting head must be in the filtered list.
        m_scroll.m_first_change                         = false;
        m_scroll.Length                                 = m_parts_len[(int)eParts.Head];
        m_scroll.SetElement(m_chara_btn_tbl);
        m_scroll.setListBuf(m_parts_list[(int)eParts.Head]);
        m_scroll.SetCardList(m_chara_card_tbl);
        m_scroll.SetSwitchElement(switched_object);
        m_scroll.setSelectCard(m_parts_list[(int)eParts.Head][m_select[(int)eParts.Head]]);
        m_scroll.setCardList(m_card_list,LanrarelScrollView.eType.Avatar,true);

        //--------------------------------------------------
        //text_set

        string[] text_table     = new string[]{ m_member_name[m_now_reader],
                                                string.Empty,
                                                string.Empty,
                                                string.Empty,
                                                string.Empty,
                                                string.Empty,
                                                string.Empty};
        // Entry 0 holds the reader name, entries 1–3 the head's skill name, summary and level, and
        // entries 4–6 the same for the body, matching eTextID.
        m_avatar_temp   = TortezaMenuData.GetAvatarPartsDataInTblId(m_parts_list[(int)eParts.Head][m_select[(int)eParts.Head]]);
        m_now_head_id   = m_avatar_temp.AvatarPartsId;
        text_table[1]   = m_avatar_temp.SkillName;
        text_table[2]   = m_avatar_temp.SkillSummary;
        // A head with SkillLv 2 and SkillMaxLv 5 shows the lv text, 2, the slash text and 5 inside
        // a size-15 tag. A SkillMaxLv of 0 leaves the line blank.
        if (m_avatar_temp.SkillMaxLv != 0)
            text_table[3] = talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.lv_harf_space) + m_avatar_temp.SkillLv + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + "<size=15>" + m_avatar_temp.SkillMaxLv + "</size>";
        else
            text_table[3] = string.Empty;

        m_avatar_temp = TortezaMenuData.GetAvatarPartsDataInTblId(m_parts_list[(int)eParts.Body][m_select[(int)eParts.Body]]);
        m_now_body_id = m_avatar_temp.AvatarPartsId;
        text_table[4] = m_avatar_temp.SkillName;
        text_table[5] = m_avatar_temp.SkillSummary;
        text_table[6] = talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.lv_harf_space) + m_avatar_temp.SkillLv + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + "<size=15>" + m_avatar_temp.SkillMaxLv + "</size>";
        if (m_avatar_temp.SkillMaxLv != 0)
            text_table[6] = talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.lv_harf_space) + m_avatar_temp.SkillLv + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + "<size=15>" + m_avatar_temp.SkillMaxLv + "</size>";
        else
            text_table[6] = string.Empty;

        // Each text object is created, shifted by -10 on z and given the entry with the same
        // index, so m_text_object may hold at most seven entries.
        for (int i = 0; i < m_text_object.Length; ++i)
        {
            m_text_object[i].SetCanvasParentFalse(true);
            m_text_object[i].CreateText(0.0f);
            m_text_object[i].m_ofs_pos += new Vector3(0.0f, 0.0f, -10.0f);
            m_text_object[i].SetText(text_table[i]);
        }

        //----------------
        //color_init
        if (m_color_change != null)
        {
            for (int i = 0; i < m_color_change.Length; ++i)
            {
                // Every colour-change element takes the reader number as its colour index.
                m_color_change[i].ColorChange(m_now_reader);
            }
        }

        //model_init
        if (m_parts_list[(int)eParts.Obj] != null && m_select[(int)eParts.Obj] != -1)
        {
            // No goods pick gives an ID of -1, which is passed to SetModelId as is.
            m_avatar_temp = TortezaMenuData.GetAvatarPartsDataInTblId(m_parts_list[(int)eParts.Obj][m_select[(int)eParts.Obj]]);
            m_now_obj_id    = m_avatar_temp.AvatarPartsId;
        }
        else
            m_now_obj_id = -1;
  

        // The first load starts here. The load IDs equal the picked IDs, so Wait does not trigger
        // a second reload, and m_load_bg stays visible until ModelCalc reaches Init.
        m_model_state               = eModelFlow.Load;
        m_load_head_id = m_now_head_id;
        m_load_body_id = m_now_body_id;
        m_load_obj_id = m_now_obj_id;
        m_model_pose_timer = 0.0f;

        m_load_bg.SetActive(true);

        // Same three-call order as the reload in ModelCalc: set the IDs, delete the old model,
        // then start loading.
        m_model_manager.SetModelId(m_load_head_id, m_load_body_id, m_load_obj_id);
        m_model_manager.ModelDelete();
        m_model_manager.LoadStart();

        // The background is a sprite behind the model, not a model part, so changing it never
        // reloads the model.
        if (m_select[(int)eParts.Bg] != -1)
        {
            m_avatar_temp           = TortezaMenuData.GetAvatarPartsDataInTblId(m_parts_list[(int)eParts.Bg][m_select[(int)eParts.Bg]]);
            m_model_back_sprite.sprite = m_card_list.GetIdToSprite(m_avatar_temp.AvatarPartsId);
        }
        else
        {
            m_model_back_sprite.sprite = null;
        }

        m_wipe_auto_cancel_flg = true;
        m_cap_view.Init();
        m_cap_view.SetUpdateFlag(true);

        // Index 0 is the rest motion played after loading. Indexes 1–4 are picked at random; a
        // looping one returns to rest after c_MODEL_WAIT_POSE seconds, and a non-looping one
        // returns when it ends.
        m_motion_list = new int[] {0,13,4,1,40 };
        m_motion_loop_tbl = new bool[] {true,false,true,true,false };
        m_play_motion_no = 0;
    }

    protected override void InAnimeStartCalc()
    {
        // A wipe-out starts only when no wipe is playing, so a running wipe is not restarted.
        if (m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.none)
        {
            m_wipe_manager.WipeOutPlay();
        }

        if (m_btn_base_tbl != null)
        {
            for (int i = 0; i < m_btn_base_tbl.Length; ++i)
                m_btn_base_tbl[i].Open();
        }

        if (m_chara_btn_base_tbl != null)
        {
            for (int i = 0; i < m_chara_btn_base_tbl.Length; ++i)
                m_chara_btn_base_tbl[i].Open();
        }
        // Only on return from the viewer: BGM loops on 2D channel 4, using the downloaded clip
        // when BgmDlUseFlg is set.
        if (m_bgm_play_flg)
        {
            if (!TortezaMenuData.BgmDlUseFlg)
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.bgm_basic), 4, true);
            else
                m_audio_manager.IPlay2D(TortezaMenuData.BgmDlClip.m_audio_clip, 4, true);
        }
        m_in_out.Open();
        m_main.Open();
        m_scroll.SetActive(true);
        m_mode = 2;
    }

    protected override void InAnimeWaitCalc()
    {
        // The model keeps loading and posing during the opening animation.
        ModelCalc();

        if (m_in_out.state == eGuiState.idle)
        {
            m_mode = 3;
        }
    }

    protected override void OutAnimeStartCalc()
    {
        int i;

        // Nothing below runs until no screen button, card button or dialog is still playing its
        // fixed animation, so a tap effect can finish before the screen closes.
        bool btn_fix = true;
        for (i = 0; i < m_btn_base_tbl.Length; ++i)
        {
            if (m_btn_base_tbl[i].IsFixAnim())
                btn_fix = false;
        }
        for (i = 0; i < m_chara_btn_base_tbl.Length; ++i)
        {
            if (m_chara_btn_base_tbl[i].IsFixAnim())
                btn_fix = false;
        }
        for (i = 0; i < m_dialog_tbl.Length; ++i)
        {
            if (m_dialog_tbl[i].BtnFixIsPlay())
                btn_fix = false;
        }

        if (btn_fix)
        {
            // Flows 10–14, any flow from 100 to 199 (105 / 100 is 1 in integer division) and
            // m_next_tbl[6] get a wipe from the default position. The viewer flow m_next_tbl[7]
            // gets one at z -600, and any other flow gets no wipe here.
            if (m_next_flow_no == 10 || m_next_flow_no == 11 || m_next_flow_no/100 ==1 || m_next_flow_no == 12 || m_next_flow_no == 13 || m_next_flow_no == 14 || m_next_flow_no == m_next_tbl[6])
            {
                m_wipe_manager.SetPos(m_wipe_manager.GetDefPos());
                m_wipe_manager.SetWipeInEnable(true);
                m_wipe_manager.WipeInPlay();
            }
            else if(m_next_flow_no == m_next_tbl[7])
            {
                m_wipe_manager.SetPos(new Vector3(0.0f, 0.0f, -600.0f));
                m_wipe_manager.SetWipeInEnable(true);
                m_wipe_manager.WipeInPlay();
            }

            TitleClose();
            
            // m_dialog_state still names the last dialog opened, so an open dialog closes together
            // with the screen.
            if(m_dialog)
                m_dialog_tbl[m_dialog_state].Close();

            //--------------------
            m_in_out.Close();
            m_mode = 6;
        }
    }

    protected override void OutAnimeWaitCalc()
    {
        // Also waits for any model load in progress to complete before the model is deleted.
        if(m_in_out.state == eGuiState.non && m_model_manager.GetModelLoadComp())
        {
            m_model_manager.ModelDelete();

            // When heading to the viewer, BGM on 2D channel 4 is stopped; SetViewId has already
            // saved its play position.
            if (m_next_flow_no == m_next_tbl[7])
                m_audio_manager.IStop2D(4);

            m_mode = 7;
        }
    }
    #endregion

    #region コールバック
    #region 未整理
    //---------------------------------------
    //ボタン
    public void ButtonHit(int no)
    {
        // Runs from the input callback. The number is only stored and handled by ButtonHitManage
        // on the next Calc, so a second tap in the same frame replaces the first.
        m_push_btn_id = no;
    }


    private void ButtonHitManage(int no)
    {
        // No button is handled once leaving has started.
        if (m_out_wait_flg)
            return;
        switch (no)
        {
            // Saves the deck and targets the previous flow. The leave itself waits until Calc sees
            // a successful response.
            case 4:
                {
                    m_next_flow_no = m_prev_flow_no;

                    AvatarSetting();

                    m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                }
                break;
            // Cases 0–3 switch the tab. The scroll gets that part's list, length and marked card
            // and rewinds. The old tab's effect turns off and its button is enabled again. The new
            // tab's button is disabled, and m_btn_isfix is set so its release skips the OffWait
            // effect.
            case 0:
                m_scroll.m_first_change = false;
                m_scroll.setSelectCard(m_parts_list[(int)eParts.Head][m_select[(int)eParts.Head]]);
                m_scroll.setListBuf(m_parts_list[(int)eParts.Head]);
                m_scroll.Length = m_parts_len[(int)eParts.Head];
                m_scroll.InitPosition();

                m_btn_ae[(int)m_select_state].PlayAe(LanrarelButtonEffect.eAeType.OffAe);
                m_ui_btn_tbl[(int)m_select_state].Enabled                    = true;
                m_select_state = eParts.Head;
                m_ui_btn_tbl[(int)m_select_state].Enabled                    = false;
                m_btn_ae[(int)m_select_state].PlayAe(LanrarelButtonEffect.eAeType.OnAe);
                m_btn_isfix[(int)m_select_state] = true;

                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
            case 1:
                m_scroll.m_first_change = false;
                m_scroll.setSelectCard(m_parts_list[(int)eParts.Body][m_select[(int)eParts.Body]]);
                m_scroll.setListBuf(m_parts_list[(int)eParts.Body]);
                m_scroll.Length = m_parts_len[(int)eParts.Body];
                m_scroll.InitPosition();

                m_btn_ae[(int)m_select_state].PlayAe(LanrarelButtonEffect.eAeType.OffAe);
                m_ui_btn_tbl[(int)m_select_state].Enabled                   = true;
                m_select_state = eParts.Body;
                m_ui_btn_tbl[(int)m_select_state].Enabled                   = false;
                m_btn_ae[(int)m_select_state].PlayAe(LanrarelButtonEffect.eAeType.OnAe);
                m_btn_isfix[(int)m_select_state] = true;

                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
            case 2:
                // Goods and background may have no list or no pick, so -1 is sent as the marked
                // card instead of indexing with -1.
                m_scroll.m_first_change = true;
                if (m_parts_list[(int)eParts.Obj] != null && m_select[(int)eParts.Obj] != -1)
                    m_scroll.setSelectCard(m_parts_list[(int)eParts.Obj][m_select[(int)eParts.Obj]]);
                else
                    m_scroll.setSelectCard(-1);

                m_scroll.setListBuf(m_parts_list[(int)eParts.Obj]);
                m_scroll.Length = m_parts_len[(int)eParts.Obj];
                m_scroll.InitPosition();

                m_btn_ae[(int)m_select_state].PlayAe(LanrarelButtonEffect.eAeType.OffAe);
                m_ui_btn_tbl[(int)m_select_state].Enabled                  = true;
                m_select_state = eParts.Obj;
                m_ui_btn_tbl[(int)m_select_state].Enabled                  = false;
                m_btn_ae[(int)m_select_state].PlayAe(LanrarelButtonEffect.eAeType.OnAe);
                m_btn_isfix[(int)m_select_state] = true;

                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
            case 3:
                m_scroll.m_first_change = true;
                if (m_parts_list[(int)eParts.Bg] != null && m_select[(int)eParts.Bg] != -1)
                    m_scroll.setSelectCard(m_parts_list[(int)eParts.Bg][m_select[(int)eParts.Bg]]);
                else
                    m_scroll.setSelectCard(-1);

                m_scroll.setListBuf(m_parts_list[(int)eParts.Bg]);
                m_scroll.Length = m_parts_len[(int)eParts.Bg];
                m_scroll.InitPosition();

                m_btn_ae[(int)m_select_state].PlayAe(LanrarelButtonEffect.eAeType.OffAe);
                m_ui_btn_tbl[(int)m_select_state].Enabled                  = true;
                m_select_state = eParts.Bg;
                m_ui_btn_tbl[(int)m_select_state].Enabled = false;
                m_btn_ae[(int)m_select_state].PlayAe(LanrarelButtonEffect.eAeType.OnAe);

                m_btn_isfix[(int)m_select_state] = true;

                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
            // Viewer: stores the current picks through SetViewId and leaves for m_next_tbl[7]
            // without saving the deck.
            case 5:
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

                if (!m_out_wait_flg)
                {
                    m_next_flow_no   = m_next_tbl[7];
                    SetViewId();

                    m_out_wait_flg = true;
                }  
                break;
            case 6:
                // Opens the leader dialog directly, without the m_dialog_open wait used for the
                // parts dialog, and freezes the buttons and the scroll.
                if (!m_dialog)
                {
                    m_dialog = true;
                    BaseButtonEnable(!m_dialog);
                    m_scroll.setHitAreaEnable(!m_dialog);

                    m_dialog_state      = (int)eSubWin.Leader;
                    m_dialog_tbl[(int)m_dialog_state].Open();

                    m_scroll.MoveStop();

                    m_dialog_tbl[(int)m_dialog_state].SetSprite(0, 0, 1);
                    m_dialog_tbl[(int)m_dialog_state].SetSprite(0, 1, 0);
                    m_dialog_tbl[(int)m_dialog_state].SetSprite(0, 2, 0);
                    m_dialog_tbl[(int)m_dialog_state].SetSprite(0, 3, 0);

                    for (int i = 1; i < m_dialog_tbl[(int)eSubWin.Leader].m_sprite_change_tbl.Length; ++i)
                    {
                        m_dialog_tbl[(int)eSubWin.Leader].SetSprite(i, 0, i - 1);
                        m_dialog_tbl[(int)eSubWin.Leader].SetSprite(i, 1, 1);
                    }

                    // In the first half of m_ae, only the entry for m_now_reader is shown. The
                    // second loop shows entry i + 6 for each member whose Favorite flag is set;
                    // m_oshi_flag has six entries, so that half may be at most six long.
                    for (int i = 0; i < m_dialog_tbl[(int)eSubWin.Leader].m_ae.Length/2; i++)
                    {
                        if (i == m_now_reader)
                            m_dialog_tbl[(int)eSubWin.Leader].setAeVisible(i, true);
                        else
                            m_dialog_tbl[(int)eSubWin.Leader].setAeVisible(i, false);
                    }
                    for (int i = 0; i < m_dialog_tbl[(int)eSubWin.Leader].m_ae.Length/2; i++)
                    {
                        if (m_oshi_flag[i])
                            m_dialog_tbl[(int)eSubWin.Leader].setAeVisible(i + 6, true);
                        else
                            m_dialog_tbl[(int)eSubWin.Leader].setAeVisible(i+6, false);
                    }

                    m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                }
                break;
            // Clears the pick of the current tab. For background the sprite is cleared; for goods
            // m_now_obj_id becomes -1, so ModelCalc reloads without goods. For head or body only
            // the index becomes -1.
            case 8:
                m_select[(int)m_select_state] = -1;
                m_select_id                   = -1;

                switch (m_select_state)
                {
                    case eParts.Bg:
                        m_model_back_sprite.sprite = null;
                        break;
                    case eParts.Obj:
                        m_now_obj_id = -1;
                        break;
                    default:
                        break;
                }
                m_scroll.setSelectCard(m_select_id);
                m_scroll.ObjectListUpdate();

                // With the pick cleared, every visible card loses its highlight.
                for (int i = 0; i < m_chara_card_tbl.Length; i++)
                {
                    m_chara_card_tbl[i].SetArticipate(false, 1);
                    m_chara_card_tbl[i].SetFade(false);
                }
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
            // Random.Range on ints excludes the upper bound, so with five motions this picks index
            // 1–4 and never the rest motion 0. Resetting the timer gives a looping pose its full
            // ten seconds.
            case 7:
                m_play_motion_no = UnityEngine.Random.Range(1, m_motion_list.Length);
                m_model_manager.MotionPlay(m_motion_list[m_play_motion_no], 0);
                m_model_pose_timer = 0.0f;
                break;
            default:
                break;
        }
    }

    //------------
    //characterボタン
    private void CharaButtonHitNo(int no)
    {
        // Stored only; Calc passes it to CharaButtonHitManage when no dialog is open.
        m_push_id = no;
    }

    public void CharaButtonHitManage(int no)
    {
        // A tap while the list is still moving is ignored. Calc clears m_push_id afterwards, so
        // the tap is dropped, not retried.
        if (m_scroll.MoveCheck())
        {
            return;
        }

        // Slot number plus scroll progress gives the list index: slot 2 with progress 10 picks
        // entry 12 of the current list.
        no += m_scroll.getProgress();

        m_select_id = no;

        switch (m_select_state)
        {
            case eParts.Head:
                // Tapping the card already picked only plays the sound. A new pick updates
                // m_select and the ID that ModelCalc watches, and for head and body it also
                // updates the skill texts.
                if (m_select[(int)eParts.Head] != m_select_id)
                {
                    m_select[(int)eParts.Head] = m_select_id;
                    int temp = m_parts_list[(int)m_select_state][m_select[(int)eParts.Head]];
                    m_avatar_temp = TortezaMenuData.GetAvatarPartsDataInTblId(temp);
                    m_now_head_id = m_avatar_temp.AvatarPartsId;
                    m_text_object[(int)eTextID.HeadName].SetText(m_avatar_temp.SkillName);
                    m_text_object[(int)eTextID.HeadText].SetText(m_avatar_temp.SkillSummary);
                    if (m_avatar_temp.SkillMaxLv != 0)
                        m_text_object[(int)eTextID.HeadLevel].SetText(talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.lv_harf_space) + m_avatar_temp.SkillLv + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + "<size=15>" + m_avatar_temp.SkillMaxLv +"</size>");
                    else
                        m_text_object[(int)eTextID.HeadLevel].SetText(string.Empty);
                }
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
            case eParts.Body:
                if (m_select[(int)eParts.Body] != m_select_id)
                {
                    m_select[(int)eParts.Body] = m_select_id;
                    int temp = m_parts_list[(int)m_select_state][m_select[(int)eParts.Body]]; 
                    m_avatar_temp = TortezaMenuData.GetAvatarPartsDataInTblId(temp);
                    m_now_body_id = m_avatar_temp.AvatarPartsId;
                    m_text_object[(int)eTextID.BodyName].SetText(m_avatar_temp.SkillName);
                    m_text_object[(int)eTextID.BodyText].SetText(m_avatar_temp.SkillSummary);
                    if (m_avatar_temp.SkillMaxLv != 0)
                        m_text_object[(int)eTextID.BodyLevel].SetText(talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.lv_harf_space) + m_avatar_temp.SkillLv + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + "<size=15>" + m_avatar_temp.SkillMaxLv + "</size>");
                    else
                        m_text_object[(int)eTextID.BodyLevel].SetText(string.Empty);
                }
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
            case eParts.Obj:
                if (m_select[(int)eParts.Obj] != m_select_id)
                {
                    m_select[(int)eParts.Obj] = m_select_id;
                    int temp = m_parts_list[(int)m_select_state][m_select[(int)eParts.Obj]];
                    m_avatar_temp = TortezaMenuData.GetAvatarPartsDataInTblId(temp);
                    m_now_obj_id = m_avatar_temp.AvatarPartsId;
                }
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
            // A background pick only swaps the sprite behind the model.
            case eParts.Bg:
                if (m_select[(int)eParts.Bg] != m_select_id)
                {
                    m_avatar_temp = TortezaMenuData.GetAvatarPartsDataInTblId(m_parts_list[(int)eParts.Bg][m_select_id]);
                    m_select[(int)eParts.Bg] = m_select_id;
                    m_model_back_sprite.sprite = m_card_list.GetIdToSprite(m_avatar_temp.AvatarPartsId);
                }
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
        }

        // The scroll is told the marked card again, or -1 when the current tab has no pick.
        if (m_parts_list[(int)m_select_state] != null && m_select[(int)m_select_state] != -1)
        {
            m_scroll.setSelectCard(m_parts_list[(int)m_select_state][m_select[(int)m_select_state]]);
        }
        else
        {
            m_scroll.setSelectCard(-1);
        }

        m_scroll.ObjectListUpdate();

        // The highlight goes to the visible slot of the pick: with m_select_id 12 and progress 10,
        // slot 2 is lit and every other slot is cleared.
        for (int i = 0; i < m_chara_card_tbl.Length; i++)
        {
            if (m_select_id - m_scroll.getProgress() != i)
            {
                m_chara_card_tbl[i].SetArticipate(false, 1);
                m_chara_card_tbl[i].SetFade(false);
            }
            else
            {
                m_chara_card_tbl[i].SetArticipate(true, 1);
                m_chara_card_tbl[i].SetFade(true);
            }
        }
    }
    //---------
    //キャラボタン押下型
    /// <summary>
    /// キャラクターボタンを押した時の処理
    /// </summary>
    /// <param name="no"></param>
    public void CharaButtonHit2(int no)
    {
        // Unlike a tap, this runs straight from the long-press callback and is not deferred
        // through Calc.
        if (m_scroll.MoveCheck())
        {
            return;
        }

        no += m_scroll.getProgress();

        m_select_id = no;

        // Opens only if no dialog is up. m_dialog_open makes Calc wait for button animations
        // before it calls Open.
        if (!m_dialog)
        {
            m_dialog = true;
            BaseButtonEnable(!m_dialog);
            m_scroll.setHitAreaEnable(!m_dialog);
            m_scroll.MoveStop();

            m_dialog_state      = (int)eSubWin.PartsData;
            m_dialog_open       = true;

            m_dialog_tbl[(int)eSubWin.PartsData].SetCanvas(m_canvas);               //canvas reset

            // Shows the pressed card, not the current pick, so the part comes from m_select_id.
            m_avatar_temp       = TortezaMenuData.GetAvatarPartsDataInTblId(m_parts_list[(int)m_select_state][m_select_id]);
            int temp            = m_avatar_temp.AvatarPartsId;
            AvatarParts parts = TortezaMenuData.GetAvatarPartsMasterList(temp);


            // Parts without a colour (ColorNo -1) get a flat grey frame.
            if (m_avatar_temp.ColorNo != -1)
                m_dialog_tbl[(int)eSubWin.PartsData].ColorChange(0, m_avatar_temp.ColorNo);
            else
                m_dialog_tbl[(int)eSubWin.PartsData].SetColor(new Color32(198,198,198,255), 0);


            // Kept so Calc can set this sprite again once the card list reports updated textures.
            m_parts_data_id = m_avatar_temp.AvatarPartsId;
           m_dialog_tbl[(int)eSubWin.PartsData].SetSprite(m_card_list.GetIdToSprite(m_parts_data_id), 0);


            // orderNo is padded to four digits, so 7 shows as No.0007. The level line stays empty
            // when SkillMaxLv is 0.
            string[] text               = new string[]{"No." + parts.orderNo.ToString("D4"),
                                               m_avatar_temp.Name,
                                               m_avatar_temp.SkillName,
                                               m_avatar_temp.SkillSummary,
                                               string.Empty};

            if(m_avatar_temp.SkillMaxLv != 0)
                text[4] = talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.lv_harf_space) + m_avatar_temp.SkillLv + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + "<size=15>" + m_avatar_temp.SkillMaxLv + "</size>";

            m_dialog_tbl[(int)eSubWin.PartsData].SetTextTable(text);
            m_dialog_tbl[(int)eSubWin.PartsData].TextEnable(false);

            m_dialog_tbl[(int)eSubWin.PartsData].SetSprite(0, 0, 1);
            m_dialog_tbl[(int)eSubWin.PartsData].SetSprite(0, 1, 0);
            m_dialog_tbl[(int)eSubWin.PartsData].SetSprite(0, 2, 0);
            m_dialog_tbl[(int)eSubWin.PartsData].SetSprite(0, 3, 0);
        }
    }
    #endregion

    /// <summary>
    /// Each frame this updates the capture view and the model, reads a navigation hit, refreshes
    /// card textures and handles a deferred screen button. While a deck save is pending, it stops
    /// at the response check. Otherwise it goes on to the confirm box, the dialogs or the card
    /// list, and acts on the navigation hit last.
    /// </summary>
    protected override void Calc()
    {
        int next_id;
        bool next_call = false;

        m_cap_view.Calc();
        ModelCalc();

        // The hit is read first but acted on at the end, after dialogs and the confirm box have
        // had their turn.
        next_id = HitCheck();

        // When new card textures arrive, the scroll and an open parts dialog are refreshed, and a
        // picked background whose sprite is still null is looked up again.
        if(m_card_list.CheckUpdate())
        {
            m_scroll.CardTexUpdate();

            if(m_dialog && m_dialog_state == (int)eSubWin.PartsData)
                m_dialog_tbl[(int)eSubWin.PartsData].SetSprite(m_card_list.GetIdToSprite(m_parts_data_id), 0);

            if(m_select[(int)eParts.Bg] != -1 && m_model_back_sprite.sprite == null)
            {
                m_avatar_temp           = TortezaMenuData.GetAvatarPartsDataInTblId(m_parts_list[(int)eParts.Bg][m_select[(int)eParts.Bg]]);
                m_model_back_sprite.sprite = m_card_list.GetIdToSprite(m_avatar_temp.AvatarPartsId);
            }
        }

        if (m_push_btn_id != -1)
        {
            ButtonHitManage(m_push_btn_id);
            m_push_btn_id = -1;
        }

        // While a save is pending, a negative result returns from Calc, so dialogs, scrolling and
        // navigation all pause. A non-zero result ends the wait and leaves for m_next_flow_no.
        // Zero logs an error and keeps m_connect_deck set, so the result is read again next frame.
        if (m_connect_deck)
        {
            int result = m_connect.GetResponseResult();
            if (result >= 0)
            {
                if (result != 0)
                {
                    Debug.Log("avatar success");
                    m_connect_deck = false;
                    m_out_wait_flg = true;
                }
                else
                {
                    Debug.Log("avatar error");
                }
            }
            else  return;
        }

        // m_dialog_win has two uses, told apart by m_dialog_ava: the unsaved-picks question and
        // the notice for a member without the Favorite flag.
        if (m_dialog_win_f)
        {
            // Button 0 on the notice leaves for m_next_tbl[6] with detail prev mode 1. On the
            // unsaved question it saves through AvatarSetting, and the leave then waits for the
            // response.
            if (m_dialog_win.GetTouchResult() == 0)
            {
                if (!m_dialog_ava)
                {
                    if (!m_out_wait_flg)
                    {
                        m_dialog_win.Close();

                        TortezaMenuData.SetDetailPrevMode(1);
                        m_next_flow_no = m_next_tbl[6];
                        m_out_wait_flg = true;
                        m_dialog_win_f = false;
                    }
                }
                else
                {
                    m_dialog_win.Close();
                    AvatarSetting();
                }
            }

            // Button 1 on the notice closes it, gives input back and disables the current tab
            // button again. On the unsaved question it leaves without saving, using the
            // m_next_flow_no chosen before the question.
            if (m_dialog_win.GetTouchResult() == 1)
            {
                if (!m_dialog_ava)
                {
                    m_dialog_win.Close();
                    m_dialog_win_f = false;
                    BaseButtonEnable(true);
                    m_scroll.setHitAreaEnable(true);
                    m_ui_btn_tbl[(int)m_select_state].Enabled = false;
                }
                else
                {
                    m_dialog_win.Close();
                    m_dialog_win_f = false;
                    if (!m_out_wait_flg)
                    {
                        m_out_wait_flg = true;
                    }
                }
            }
        }

        // A pending open is handled first, then a pending close, then button reads. Only with no
        // dialog up does the card list scroll and take taps.
        if(m_dialog)
        {
            if(m_dialog_open)
            {
                bool fix = true;
                for (int i = 0; i < m_btn_base_tbl.Length; ++i)
                {
                    if (m_btn_base_tbl[i].IsFixAnim())
                        fix = false;
                }
                for (int i = 0; i < m_chara_btn_base_tbl.Length; ++i)
                {
                    if (m_chara_btn_base_tbl[i].IsFixAnim())
                        fix = false;
                }

                if(fix)
                {
                    m_dialog_tbl[(int)m_dialog_state].Open();
                    BaseButtonEnable(false);
                    m_dialog_open = false;
                }
            }
            else if(m_dialog_close)
            {
                bool fix = m_dialog_tbl[(int)m_dialog_state].BtnFixIsPlay();
                if(!fix)
                {
                    m_dialog_tbl[(int)m_dialog_state].Close();
                    BaseButtonEnable(true);
                    m_scroll.setHitAreaEnable(true);
                    m_dialog_close = false;
                    m_dialog = false;
                }
            }
            else
            {
                // The pressed number is passed to the manager for the open dialog; PushInit
                // follows each read.
                int dialog_touch_result = m_dialog_tbl[(int)m_dialog_state].PushNum();

                switch ((eSubWin)m_dialog_state)
                {
                    case eSubWin.Leader:
                        DialogLeaderManager(dialog_touch_result);
                        break;
                    case eSubWin.PartsData:
                        DialogPartsManager(dialog_touch_result);
                        break;
                }

                m_dialog_tbl[(int)m_dialog_state].PushInit();
            }
        }
        else
        {
            m_scroll.Calc();

            if (m_push_id != -1)
            {
                CharaButtonHitManage(m_push_id);
                m_push_id = -1;
            }
        }

        //--------------
        if (next_id >= 0)
        {
            // Navigation is ignored while leaving or while m_dialog_win is open.
            if (!m_out_wait_flg && !m_dialog_win_f)
            {
                // Hits 0–5 index m_next_tbl, and a target equal to the current flow is skipped.
                // The parts dialog blocks them through the return below, which exits Calc. If
                // CheckChange finds unsaved picks, the confirm box opens with m_next_flow_no
                // already set, so either answer uses it.
                if (next_id >= 0 && next_id < 6)
                {
                    if (m_dialog && m_dialog_state != (int)eSubWin.Leader)
                        return;

                    if (m_next_tbl[next_id] != m_this_flow_no)
                    {
                        m_next_flow_no = m_next_tbl[next_id];

                        if (!CheckChange())
                        {
                            next_call = true;
                        }
                        else
                        {
                            OpenEnableAvatarDialog();
                        }
                    }
                }
                else if (next_id == TortezaFlowConst.FLOW_BACK)
                {
                    // Back closes the leader dialog if it is open and does nothing while the parts
                    // dialog is open. Otherwise it returns to the previous flow, with the same
                    // unsaved-picks check.
                    if (m_dialog)
                    {
                        if (m_dialog_state == (int)eSubWin.Leader)
                            m_dialog_close = true;
                    }
                    else
                    {
                        m_next_flow_no = m_prev_flow_no;

                        if (!CheckChange())
                        {
                            next_call = true;
                        }
                        else
                        {
                            OpenEnableAvatarDialog();
                        }
                    }
                }
                else
                {
                    // Any other hit number is itself a flow number and is taken without the
                    // unsaved check.
                    m_next_flow_no = next_id;
                    next_call = true;   
                }

                if(next_call)
                    m_out_wait_flg = true;
            }
        }
    }

    private int HitCheck()
    {
        int hit_id = -1;

        // Scans the seven button scripts in order and returns the first non-negative hit, so the
        // lower index wins if two report in one frame; -1 means no hit.
        for(int i = 0; i < 7; ++i)
        {
            int num = m_main_btn_scr[i].GetHitNo();
            if (num >= 0)
            {
                hit_id = num;
                break;
            }
        }

        return hit_id;
    }

    private void DialogPartsManager(int num)
    {
        switch (num)
        {
            case 0:
                // m_dialog is still true here, so the hit area is switched off. It comes back when
                // Calc finishes the close and calls setHitAreaEnable(true).
                m_dialog_close = true;
                m_scroll.setHitAreaEnable(!m_dialog);
                m_ui_btn_tbl[(int)m_select_state].Enabled = false;
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
        }
    }

    private void DialogLeaderManager(int num)
    {
        switch (num)
        {
            // Close: the colour picked in the dialog is applied only now, and only if it differs
            // from m_now_reader.
            case 0:
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                m_dialog_close = true;
                m_scroll.setHitAreaEnable(!m_dialog);
                m_ui_btn_tbl[(int)m_select_state].Enabled              = false;


                if (m_now_reader != m_temp_reader)
                {
                    m_now_reader = m_temp_reader;

                    // Head and body lists are filtered again from the sorted full lists for the
                    // new reader; goods and background are not colour-bound.
                    m_parts_list[(int)eParts.Head] = ListArrange(m_list_buf_head, m_now_reader);
                    m_parts_list[(int)eParts.Body] = ListArrange(m_list_buf_body, m_now_reader);

                    m_parts_len[(int)eParts.Head] = m_parts_list[(int)eParts.Head].Length;
                    m_parts_len[(int)eParts.Body] = m_parts_list[(int)eParts.Body].Length;

                    // Both picks reset to the first entry of the new lists, which relies on each
                    // filtered list holding at least one part.
                    m_select[(int)eParts.Head] = 0;
                    m_select[(int)eParts.Body] = 0;
                    // The scroll is refreshed for whichever tab is current; on the goods or
                    // background tab it reloads that unchanged list.
                    if (m_parts_list[(int)m_select_state] != null && m_select[(int)m_select_state] != -1)
                    {
                        m_scroll.setSelectCard(m_parts_list[(int)m_select_state][m_select[(int)m_select_state]]);
                    }
                    else
                    {
                        m_scroll.setSelectCard(-1);
                    }
                    m_scroll.setListBuf(m_parts_list[(int)m_select_state]);
                    m_scroll.Length = m_parts_len[(int)m_select_state];
                    m_scroll.InitPosition();

                    string[] text           = new string[]{ m_member_name[m_now_reader],
                                                            string.Empty,
                                                            string.Empty,
                                                            string.Empty,
                                                            string.Empty,
                                                            string.Empty,
                                                            string.Empty};

                    // New head and body IDs are set here, so the next Wait step in ModelCalc
                    // reloads the model.
                    m_avatar_temp       = TortezaMenuData.GetAvatarPartsDataInTblId(m_parts_list[(int)eParts.Head][m_select[(int)eParts.Head]]);
                    m_now_head_id       = m_avatar_temp.AvatarPartsId;
                    text[(int)eTextID.HeadName]   = m_avatar_temp.SkillName;
                    text[(int)eTextID.HeadText]   = m_avatar_temp.SkillSummary;
                    if (m_avatar_temp.SkillMaxLv != 0)
                        text[(int)eTextID.HeadLevel] = talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.lv_harf_space) + m_avatar_temp.SkillLv + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + "<size=15>" + m_avatar_temp.SkillMaxLv + "</size>";

                    //ボディ更新
                    m_avatar_temp       = TortezaMenuData.GetAvatarPartsDataInTblId(m_parts_list[(int)eParts.Body][m_select[(int)eParts.Body]]);
                    m_now_body_id       = m_avatar_temp.AvatarPartsId;
                    text[(int)eTextID.BodyName]   = m_avatar_temp.SkillName;
                    text[(int)eTextID.BodyText]   = m_avatar_temp.SkillSummary;
                    if (m_avatar_temp.SkillMaxLv != 0)
                        text[(int)eTextID.BodyLevel] = talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.lv_harf_space) + m_avatar_temp.SkillLv + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + "<size=15>" + m_avatar_temp.SkillMaxLv + "</size>";

                    for (int i = 0; i < m_text_object.Length; ++i)
                        m_text_object[i].SetText(text[i]);

                    for (int i = 0; i < m_color_change.Length; ++i)
                        m_color_change[i].ColorChange(m_now_reader);

                    IndexListCreate(eParts.Head, m_parts_list[(int)eParts.Head]);
                    IndexListCreate(eParts.Body, m_parts_list[(int)eParts.Body]);

                    // Restarting the pose timer gives the new model a full ten seconds of rest
                    // before a pose.
                    m_model_pose_timer = 0.0f;
                }
                break;
            case (int)eReaderChangeBtnID.Red:
            case (int)eReaderChangeBtnID.Blue:
            case (int)eReaderChangeBtnID.Pink:
            case (int)eReaderChangeBtnID.Purple:
            case (int)eReaderChangeBtnID.Green:
            case (int)eReaderChangeBtnID.Yellow:
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                // num - 1 is the member slot: Red (1) is slot 0 and Yellow (6) is slot 5. A member
                // without the Favorite flag gets a notice in m_dialog_win and the colour is not
                // taken. Otherwise only that slot's entry is shown, and the choice waits in
                // m_temp_reader until Close.
                if (!m_oshi_flag[num - 1])
                {
                    m_dialog_win.SetDialogType(0);
                    m_dialog_win.SetButtonType(2);
                    m_dialog_win.SetTitle(0);
                    m_dialog_win.SetButtonTex(0, (int)edtDialogButtonTex.ok);
                    m_dialog_win.SetButtonTex(1, (int)edtDialogButtonTex.cancel);
                    m_dialog_win.SetTextCanvasParentFalse(true);
                    m_dialog_win.SetText(talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.not_oshi));
                    m_dialog_open = true;
                    m_dialog_win.Open();
                    m_dialog_win_f = true;
                    BaseButtonEnable(false);
                    Debug.Log("eReaderChangeBtnID");
                }
                else
                {
                    for (int i = 0; i < m_dialog_tbl[(int)eSubWin.Leader].m_ae.Length / 2; i++)
                    {
                        if (i == num - 1)
                            m_dialog_tbl[(int)eSubWin.Leader].setAeVisible(i, true);
                        else
                            m_dialog_tbl[(int)eSubWin.Leader].setAeVisible(i, false);
                    }
                    m_temp_reader = num - 1;
                }
                break;
        }
    }

   

    private void ButtonRelease(int no)
    {
        // A release always lets ButtonPress fire again. If the tab was just selected
        // (m_btn_isfix), the flag is used up and OffWait is skipped; otherwise OffWait plays
        // unless IsFixAnim reports true.
        m_press_check = false;

        if (!m_btn_isfix[no])
        {
            if (!m_btn_base_tbl[no].IsFixAnim())
            {
                m_btn_ae[no].PlayAe(LanrarelButtonEffect.eAeType.OffWait);
            }
        }
        else
        {
            m_btn_isfix[no] = false;
        }  
    }

    private void ButtonPress(int no)
    {
        // Only the first press before a release plays the OffSelect effect.
        if (!m_press_check)
        {
            m_press_check = true;
            m_btn_ae[no].PlayAe(LanrarelButtonEffect.eAeType.OffSelect);
        }
    }

    private void BaseButtonEnable(bool state)
    {
        // Sets every card and screen button together, including the current tab button, which
        // callers disable again where needed. The scroll gets setBtnEnable only when buttons are
        // enabled.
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
    #endregion

    #region 私作用メソッド

    private int GetAvatarIndex(int[] list, long id)
    {
        // The index always equals i. Returns the position of the first entry whose part ID,
        // through GetAvatarPartsId, equals id, or -1 for a null list or no match.
        int index = 0;
        int i;

        if (list != null)
        {
            for (i = 0; i < list.Length; i++)
            {
                if (TortezaMenuData.GetAvatarPartsId(list[i]) == id)
                {
                    return index;
                }
                index++;
            }
        }
        return -1;
    }
    private int GetAvatarIndex(int[] list, int id)
    {
        // Same search, but compares the stored table IDs directly, as saved by SetViewId for the
        // viewer handoff.
        int index = 0;
        int i;

        if (list != null)
        {
            for (i = 0; i < list.Length; i++)
            {
                if (list[i] == id)
                {
                    return index;
                }
                index++;
            }
        }
        return -1;
    }
    private int[] ListArrange(int[] list,int reader)
    {
        // Keeps the entries whose ColorNo equals reader, in list order. It overwrites
        // m_avatar_temp as a side effect and returns an empty array, not null, for a null list.
        int i;
        List<int> checkList = new List<int>();
        
        if (list != null)
        {
            for (i = 0; i < list.Length; i++)
            {
                m_avatar_temp = TortezaMenuData.GetAvatarPartsDataInTblId(list[i]);
                if (m_avatar_temp.ColorNo == reader)
                {
                    checkList.Add(list[i]);
                }
            }
        }

        return checkList.ToArray();
    }
    private int[] ListSort(int[] list)
    {
        // Reorders table IDs by master orderNo. For IDs A, B, C with orderNo 30, 10, 20, the
        // masters sort to B, C, A, and each ID is written at its master's sorted position, giving
        // B, C, A. Null input returns null.
        int i;

        if (list == null)
        {
            return null;
        }
        TortezaAvatarParts buf;
        int index = 0;
        List<AvatarParts> bufList = new List<AvatarParts>();
        int[] checkList = new int[list.Length];

        for (i = 0; i < list.Length; i++)
        {
            bufList.Add(TortezaMenuData.GetAvatarPartsMasterList(TortezaMenuData.GetAvatarPartsDataInTblId(list[i]).AvatarPartsId));
        }
        // Subtracting the two orderNo values gives an ascending comparer.
        bufList.Sort((a, b) => a.orderNo - b.orderNo);
        
        for(i = 0; i < list.Length; i++)
        {
            buf = TortezaMenuData.GetAvatarPartsDataInTblId(list[i]) ;
            // Positions are matched by part ID. If two entries share a part ID, both find the
            // first match and the other slot keeps 0.
            index = bufList.FindIndex(i2 => i2.id == buf.AvatarPartsId);
            checkList[index] = list[i];
        }
        return checkList;
    }

    public void SetDeck()
    {
        TortezaAvatarMember member;
        // A pick of -1 is stored as 0, which CheckChange reads as no part for goods and
        // background. With a head picked, the deck's member becomes the one whose log2
        // AvatarMemberId equals the reader, so reader 3 matches ID 8.
        if (m_select[(int)eParts.Head] != -1)
        {
            m_deck.AvatarHeadId = TortezaMenuData.GetAvatarPartsId(m_parts_list[(int)eParts.Head][m_select[(int)eParts.Head]]);

            for (int i = 0; i < 6; i++)
            {
                member = TortezaMenuData.GetAvatarMemberData(i);
                if ((int)Mathf.Log(member.AvatarMemberId, 2f) == m_now_reader)
                {
                    m_deck.AvatarMemberId = member.ID;
                    break;
                }
            }
        }
        else
        {
            m_deck.AvatarHeadId = 0;
        }


        if (m_select[(int)eParts.Body] != -1)
        {
            m_deck.AvatarBodyId = TortezaMenuData.GetAvatarPartsId(m_parts_list[(int)eParts.Body][m_select[(int)eParts.Body]]);
        }
        else
        {
            m_deck.AvatarBodyId = 0;
        }


        if (m_select[(int)eParts.Obj] != -1)
        {
            m_deck.AvatarGoodsId = TortezaMenuData.GetAvatarPartsId(m_parts_list[(int)eParts.Obj][m_select[(int)eParts.Obj]]);
        }
        else
        {
            m_deck.AvatarGoodsId = 0;
        }


        if (m_select[(int)eParts.Bg] != -1)
        {
            m_deck.AvatarBgId = TortezaMenuData.GetAvatarPartsId(m_parts_list[(int)eParts.Bg][m_select[(int)eParts.Bg]]);
        }
        else
        {
            m_deck.AvatarBgId = 0;
        }

        // Written back at UseDeckNo - 1, the same slot that Init read.
        TortezaMenuData.ChangeDeckData(m_select_deck_no -1, m_deck);
    }

    private void IndexListCreate(eParts type, int[] have_list)
    {
        int i,j;

        int[] buff;

        TortezaAvatarParts parts;
        // For each listed part, stores its 1-based position in the picture table of that kind: a
        // part at position 4 gets 5, and an absent part gets 0. A null list returns early and
        // leaves the old entry in place.
        if (have_list != null)
        {
            buff = new int[have_list.Length];
        }
        else
        {
            return;
        }

        int[] list = null;

        switch (type)
        {
            case eParts.Head:
                list = TortezaMenuData.GetPictureAvatarPartsHeadTbl();
                break;
            case eParts.Body:
                list = TortezaMenuData.GetPictureAvatarPartsBodyTbl();
                break;
            case eParts.Obj:
                list = TortezaMenuData.GetPictureAvatarPartsObjTbl();
                break;
            case eParts.Bg:
                list = TortezaMenuData.GetPictureAvatarPartsBgTbl();
                break;
        }

        for (i = 0; i < have_list.Length; ++i)
        {
            parts = TortezaMenuData.GetAvatarPartsDataInTblId(have_list[i]);
            // Later matches overwrite earlier ones, so a part listed twice in the picture table
            // gets its last position.
            for (j = 0; j < list.Length; ++j)
            {
                if (parts.AvatarPartsId == list[j])
                    buff[i] = j + 1;
            }
        }

        m_index_list[(int)type] = buff;
    }

    private void ModelCalc()
    {
        switch (m_model_state)
        {
            // Once loading completes, rest motion 0 starts before the model is placed.
            case eModelFlow.Load:
                if (m_model_manager.GetModelLoadComp())
                {
                    m_model_state = eModelFlow.Init;
                    m_model_manager.MotionPlay(0, 0);
                }
                break;
            // Runs once per load: puts the model at the anchor's local position plus the offset,
            // turns it 180° about Y, scales it by 80, starts physics and hides the loading
            // backdrop.
            case eModelFlow.Init:
                m_model_state = eModelFlow.Wait;
                m_model_manager.m_model.transform.localPosition = m_model_pos_obj.localPosition + m_model_pos_offset;
                m_model_manager.m_model.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
                m_model_manager.m_model.SetActive(true);

                m_model_manager.SetScale(new Vector3(80.0f, 80.0f, 80.0f), false);

                m_model_manager.PhysicsInit();

                m_load_bg.SetActive(false);
                break;
            // Counts up to m_view_delay, then resets the background position and the pose timer
            // and goes back to Wait.
            case eModelFlow.HairWait:
                m_view_timer += Time.deltaTime;
                if (m_view_timer > m_view_delay)
                {
                    m_view_timer = 0.0f;
                    m_model_state = eModelFlow.Wait;
                    m_bg_trans.localPosition = Vector3.zero;

                    m_model_pose_timer = 0.0f;
                }
                break;
            // Compares the picked IDs with the loaded ones. Any difference shows the loading
            // backdrop and starts a full reload, going back to Load.
            case eModelFlow.Wait:
                //出力パーツ変更時
                if (m_now_head_id != m_load_head_id || m_now_body_id != m_load_body_id || m_now_obj_id != m_load_obj_id)
                {
                    m_load_bg.SetActive(true);

                    m_load_head_id = m_now_head_id;
                    m_load_body_id = m_now_body_id;
                    m_load_obj_id = m_now_obj_id;

                    m_model_manager.SetModelId(m_load_head_id, m_load_body_id, m_load_obj_id);

                    m_model_manager.ModelDelete();
                    m_model_manager.LoadStart();
                    m_model_state = eModelFlow.Load;
                }
                else
                {
                    //10秒待機してポーズ再生
                    if (m_model_manager.GetMotionNo() != 0)
                    {
                        //ループするタイプは時間経過で待機に戻す
                        if (m_motion_loop_tbl[m_play_motion_no])
                        {
                            if (m_model_pose_timer > c_MODEL_WAIT_POSE)
                            {
                                m_model_manager.MotionPlay(0, 0);
                                m_model_pose_timer = 0.0f;
                                m_play_motion_no = 0;
                            }
                        }
                        //ループしないタイプはモーション終了待ち
                        else
                        {
                            if (m_model_manager.IsMotionEnd())
                            {
                                m_model_manager.MotionPlay(0, 0);
                                m_model_pose_timer = 0.0f;
                                m_play_motion_no = 0;
                            }
                        }
                    }
                    else
                    {
                        // Only GetMotionNo 0 counts as rest. After ten seconds at rest, a random
                        // pose index 1–4 is played, and every return to rest resets the timer.
                        if (m_model_pose_timer > c_MODEL_WAIT_POSE)
                        {
                            m_model_pose_timer = 0.0f;
                            m_play_motion_no = UnityEngine.Random.Range(1, m_motion_list.Length);
                            m_model_manager.MotionPlay(m_motion_list[m_play_motion_no], 0);
                        }
                    }
                    // Added after the checks, so a pose started this frame is timed from 0.
                    m_model_pose_timer += Time.deltaTime;
                }
                break;
            case eModelFlow.End:
                break;
            default:
                break;
        }
    }

    private void SetViewId()
    {
        // Hands the current picks to the viewer through TortezaMenuData as table IDs, with no
        // goods passed as -1. Select param 6 set to 1 makes Init and GetSelect restore from these
        // on return. Param 7 keeps the background index, and the string param keeps the play
        // position of 2D channel 4 as text.
        TortezaMenuData.ModelViewHeadId = m_parts_list[(int)eParts.Head][m_select[(int)eParts.Head]];
        TortezaMenuData.ModelViewBodyId = m_parts_list[(int)eParts.Body][m_select[(int)eParts.Body]];

        if (m_parts_list[(int)eParts.Obj] != null && m_select[(int)eParts.Obj] != -1)
        {
            TortezaMenuData.ModelViewGoodsId = m_parts_list[(int)eParts.Obj][m_select[(int)eParts.Obj]];
        }
        else
        {
            TortezaMenuData.ModelViewGoodsId = -1;
        }
        TortezaMenuData.SetSelectParam(6, 1 );
        TortezaMenuData.SetSelectParam(7, m_select[(int)eParts.Bg]);
        TortezaMenuData.SetStringParam(prironor.audio.BelvevexAudioManager.GetAudioSource2D(4).time.ToString());
    }

    private void GetSelect()
    {
        // On return from the viewer, picks come from the saved table IDs through the int overload,
        // and the background index is taken as stored. Otherwise the picks come from the deck's
        // part IDs.
        if (TortezaMenuData.GetSelectParam(6) != 0)
        {
            m_select[(int)eParts.Head] = GetAvatarIndex(m_parts_list[(int)eParts.Head], TortezaMenuData.ModelViewHeadId);
            m_select[(int)eParts.Body] = GetAvatarIndex(m_parts_list[(int)eParts.Body], TortezaMenuData.ModelViewBodyId);
            m_select[(int)eParts.Obj] = GetAvatarIndex(m_parts_list[(int)eParts.Obj], TortezaMenuData.ModelViewGoodsId);
            m_select[(int)eParts.Bg] = TortezaMenuData.GetSelectParam(7);

			// The avatar card list buffer is set up afresh with these arguments and registered;
			// Init then reads it through GetAvatarCardList.
			m_avatar_card_list_buffer.Init(100, ".jpg", string.Empty, "_half", -1, TortezaCardList.eType.avatar);
			m_avatar_card_list_buffer.SetAssetLoader(m_avatar_card_list_loader);
			TortezaCardListAsset.SetAvatarCardList(m_avatar_card_list_buffer);
        }
        else
        {
            m_select[(int)eParts.Head] = GetAvatarIndex(m_parts_list[(int)eParts.Head], m_deck.AvatarHeadId);
            m_select[(int)eParts.Body] = GetAvatarIndex(m_parts_list[(int)eParts.Body], m_deck.AvatarBodyId);
            m_select[(int)eParts.Obj] = GetAvatarIndex(m_parts_list[(int)eParts.Obj], m_deck.AvatarGoodsId);
            m_select[(int)eParts.Bg] = GetAvatarIndex(m_parts_list[(int)eParts.Bg], m_deck.AvatarBgId);
        }
       
        // Cleared on every call, so the viewer handoff is used only once.
        TortezaMenuData.SetSelectParam(6, 0);
    }

    private void AvatarSetting()
    {

        // Writes the picks into the deck, then blocks every button and sends the deck; Calc polls
        // the result while m_connect_deck is set.
        SetDeck();

        m_connect_deck = true;

        BaseButtonEnable(false);

        m_connect.DeckResponse();
    }

    private bool CheckChange()
    {
        //head_check
        if (TortezaMenuData.GetAvatarPartsDataInId(m_deck.AvatarHeadId) != TortezaMenuData.GetAvatarPartsDataInTblId(m_parts_list[(int)eParts.Head][m_select[(int)eParts.Head]]))
            return true;
        //body_check
        if (TortezaMenuData.GetAvatarPartsDataInId(m_deck.AvatarBodyId) != TortezaMenuData.GetAvatarPartsDataInTblId(m_parts_list[(int)eParts.Body][m_select[(int)eParts.Body]]))
            return true;
        //goods_check
        if ((m_select[(int)eParts.Obj] != -1 && m_deck.AvatarGoodsId == 0) || (m_select[(int)eParts.Obj] == -1 && m_deck.AvatarGoodsId != 0))
            return true;
        // Returns true at the first difference between the saved deck and the picks. Head and body
        // compare the looked-up records directly. Goods and background first check that both sides
        // agree on having a part (pick not -1, deck ID not 0) and only then compare records.
        if (m_select[(int)eParts.Obj] != -1 && m_deck.AvatarGoodsId != 0)
            if (TortezaMenuData.GetAvatarPartsDataInId(m_deck.AvatarGoodsId) != TortezaMenuData.GetAvatarPartsDataInTblId(m_parts_list[(int)eParts.Obj][m_select[(int)eParts.Obj]]))
                return true;

        //background_check
        if ((m_select[(int)eParts.Bg] != -1 && m_deck.AvatarBgId == 0) || (m_select[(int)eParts.Bg] == -1 && m_deck.AvatarBgId != 0))
            return true;

        if (m_select[(int)eParts.Bg] != -1 && m_deck.AvatarBgId != 0)
            if (TortezaMenuData.GetAvatarPartsDataInId(m_deck.AvatarBgId) != TortezaMenuData.GetAvatarPartsDataInTblId(m_parts_list[(int)eParts.Bg][m_select[(int)eParts.Bg]]))
                return true;

        return false;
    }

    private void OpenEnableAvatarDialog()
    {
        // Two-button box (ok and cancel) placed at z -650. m_dialog_ava tells Calc to treat ok as
        // save and cancel as leave without saving.
        m_dialog_win.SetDialogType(0);
        m_dialog_win.SetButtonType(2);
        m_dialog_win.SetTitle(0);
        m_dialog_win.SetButtonTex(0, (int)edtDialogButtonTex.ok);
        m_dialog_win.SetButtonTex(1, (int)edtDialogButtonTex.cancel);
        m_dialog_win.SetTextCanvasParentFalse(true);

        m_dialog_win.SetText(talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.avatar_enable));

        m_dialog_win.Open();
        m_dialog_win.SetDialogPosZ(-650.0f);
        m_dialog_win_f = true;
        m_dialog_ava = true;
        Debug.Log("OpenEnableAvatarDialog");

    }
    #endregion
}
