/*
 * Shows one gacha's avatar parts of a single kind, head or body as set by the serialized m_type,
 * as a scrolling card grid with a sort dialog and a detail dialog for a tapped card. Init looks up
 * the gacha chosen in TortezaMenuData and filters its part ids against that kind's picture table
 * into m_list. It also builds m_parts_index_tbl, which maps each display position to an index in
 * m_list; the scroll view, ListSort, the detail dialog and Calc all read parts through that
 * mapping. While a dialog is up, Calc steps through its opening, input and closing phases, and
 * during input it returns early. Otherwise Calc updates the scroll, handles a card press recorded
 * by the button delegate, and turns main-button hits into a next flow number marked by
 * m_out_wait_flg. The in/out animation overrides open and close the panels and advance m_mode.
 */
using UnityEngine;
using System;
using prironor.ui;
using qualanex.ui;
using talvanex;

/// <summary>
/// 素材BOX
/// </summary>
public class LanrarelFlowGachaDataAvatarBox : TortezaFlowBase
{
    // 画面の状態 (TortezaFlowBase.m_mode)
    enum eMode
    {
        /// <summary>
        /// Maps the screen states onto the base class's mode constants, so writing these values to
        /// m_mode drives the base flow; PreInitialize reuses MODE_OUT_ANIME_END.
        /// </summary>
        InAnimeWait = MODE_IN_ANIME_WAIT,
        Main = MODE_IN_ANIME_END,
        OutAnimeWait = MODE_OUT_ANIME_WAIT,
        PreInitialize = MODE_OUT_ANIME_END,
    }
    /// <summary>
    /// Sort orders offered by the sort dialog; positions 0 to 8 match the dialog's sort buttons and
    /// the values m_sort takes, and SortTypeCnt equals Set, which is 9, the same count the dialog
    /// loops use.
    /// </summary>
    enum eSort
    {
        No,
        Member,
        Oshi,
        Red,
        Blue,
        Pink,
        Purple,
        Green,
        Yellow,
        Set,
        SortTypeCnt = Set
    }

    /// <summary>
    /// Index into m_sprite_change_tbl of the sort button, whose first sprite list shows the current
    /// m_sort.
    /// </summary>
    const int c_BUTTON_SORT = 0;

    /// <summary>
    /// Indices into m_dialog_tbl, and also the values m_dialog_state takes to pick which dialog
    /// Calc drives.
    /// </summary>
    const int c_DIALOG_SORT = 0;
    const int c_DIALOG_CHECK_CARD = 1;

    /// <summary>
    /// Part kind this screen lists; Init casts it to m_list_type to choose the head or body filter
    /// table.
    /// </summary>
    enum eType
    {
        Head,       //　頭 or 覆面
        Body,
    }

    [SerializeField]
    eType m_type;

    public CguiBase m_in_out;
    public CguiBase m_in_sort;
    public LanrarelDialog[] m_dialog_tbl;
    public CguiBtnBase[] m_btn_base_tbl;

    public TortezaSpriteChangeList[] m_sprite_change_tbl;

    public BelvevexUIButtonAdvanced[] m_ui_btn_tbl;


    public TortezaTextBase[] m_text_object;


    GameObject[] m_object_list;

    public LanrarelScrollView m_scroll;
    CguiBtnBase[] m_chara_btn_base_tbl;
    BelvevexUIButtonAdvanced[] m_chara_btn_tbl;

    bool m_dialog;
    GameObject[] m_switch_object;

    TortezaCardList m_ava_card_list = null;

    /// <summary>
    /// Slot number of the last card button pressed, or -1 when none is pending; the delegate only
    /// records it and Calc handles it after the scroll update.
    /// </summary>
    int m_push_id = -1;


    public GameObject m_chara_btn_base;
    public GameObject[] m_chara_btn_parent;
    protected LanrarelSimpleCard[] m_chara_card_tbl;

    protected int      m_list_type;

    /// <summary>
    /// Upper bound on how many card buttons InAnimeStartCalc opens; if it is larger than the button
    /// table, every button is opened.
    /// </summary>
    public int m_card_num;
    /// <summary>
    /// Next-flow numbers parsed from m_data_str_tbl; main-button hits 0 to 5 index it.
    /// </summary>
    protected int[] m_next_tbl;

    /// <summary>
    /// Display position of the tapped card, that is the slot plus the scroll progress, read through
    /// m_parts_index_tbl.
    /// </summary>
    protected int m_select_id;
    protected int m_sort;
    /// <summary>
    /// Which entry of m_dialog_tbl is active, either c_DIALOG_SORT or c_DIALOG_CHECK_CARD.
    /// </summary>
    protected int m_dialog_state;

    /// <summary>
    /// Avatar part ids of the current gacha filtered to the kind in m_type; the order here is the
    /// gacha's item order, not the display order.
    /// </summary>
    protected int[] m_list;
    protected int[] m_have_list;
    /// <summary>
    /// Per m_list index, whether the card may open its detail dialog; Init sets every entry true.
    /// </summary>
    protected bool[] m_get_checker;

    /// <summary>
    /// Per m_list index, the id tied to the part; Init copies m_list, and GetCheck can overwrite an
    /// entry with a held-part table id.
    /// </summary>
    protected int[] m_get_num_buf;

    protected TortezaAvatarParts m_temp_parts;

    /// <summary>
    /// Dialog phases for Calc: open waits for button animations before showing the dialog, close
    /// waits for the dialog's button animation before hiding it, and with neither set the dialog
    /// takes input.
    /// </summary>
    protected bool m_dialog_open;
    protected bool m_dialog_close;

    int[]     m_parts_no_tbl;
    /// <summary>
    /// Display order: entry i is the m_list index shown at position i.
    /// </summary>
    int[]     m_parts_index_tbl;

    #region 外部から呼び出される関数
    public override void Init()
    {
        base.Init();

        m_ava_card_list = TortezaCardListAsset.GetAvatarCardList();

        m_dialog_open = false;
        m_dialog_close = false;

        // Select parameter 1 holds the starting sort; the top avatar screen's ButtonHit resets it
        // to 0 before moving on.
        m_sort = TortezaMenuData.GetSelectParam(1);

        int     i;

        int     next_num;
        // m_data_str_tbl[2] is the count of next-flow entries that follow from index 3; a count of
        // 6 reads entries 3 to 8 into m_next_tbl[0..5], and a count of zero or less leaves
        // m_next_tbl null.
        next_num = int.Parse( m_data_str_tbl[2] );
        
        if( next_num > 0 )
        {
            m_next_tbl = new int[next_num];
            for( i=0; i<next_num; i++ )
            {
                int     tmp;
                tmp = 3+i;
                m_next_tbl[i] = int.Parse( m_data_str_tbl[ tmp] );
            }
        }

        m_sprite_change_tbl[c_BUTTON_SORT].m_sprite_change_list[0].SetSprite(m_sort);

        // ボタンの追加
        if (m_ui_btn_tbl != null)
        {
            for (i = 0; i < m_ui_btn_tbl.Length; i++)
            {
                // Each UI button reports its own table index to ButtonHit, where only index 0, the
                // sort button, does anything.
                m_ui_btn_tbl[i].AddInputDelegate<int>(eEventType.CLICK, ButtonHit, i);
            }
        }

        // スクロールアイテムの登録
        m_object_list = new GameObject[m_chara_btn_parent.Length];
        for( i=0; i<m_chara_btn_parent.Length; i++ )
        {
            GameObject tmp;

            // One card button per parent slot is cloned from the template and placed at the slot's
            // origin; these clones are the elements later handed to the scroll view.
            tmp = Instantiate( m_chara_btn_base ) as GameObject;

            tmp .transform.parent        = m_chara_btn_parent[i].transform;
            tmp .transform.localPosition = new Vector3( 0, 0, 0 );

            m_object_list[i] = tmp;
        }

        m_chara_btn_base_tbl = new CguiBtnBase[m_object_list.Length];
            
        m_chara_btn_tbl = new BelvevexUIButtonAdvanced[m_object_list.Length];

        m_chara_card_tbl      = new LanrarelSimpleCard[m_object_list.Length];

        for( i=0; i<m_object_list.Length; i++ )
        {
            // Every clone must carry all three components, since later code uses each table entry
            // without a null check.
            m_chara_btn_base_tbl[i] = m_object_list[i].GetComponent<CguiBtnBase>();

            m_chara_btn_tbl[i] = m_object_list[i].GetComponent<BelvevexUIButtonAdvanced>();
            m_chara_card_tbl[i] = m_object_list[i].GetComponent<LanrarelSimpleCard>();
        
        }

        if (m_chara_btn_tbl != null)
        {
            for( i=0; i<m_chara_btn_tbl.Length; i++ )
            {
                // Click and long press both go to CharaButtonHitNo, so either gesture opens the
                // detail dialog.
                m_chara_btn_tbl[i].AddInputDelegate<int>(eEventType.CLICK, CharaButtonHitNo, i);
                m_chara_btn_tbl[i].AddInputDelegate<int>(eEventType.LONGPRESS, CharaButtonHitNo, i);
            }
        }

        // Slots 4 to 7 and 20 to 23 get CalcPlane, so the parent table needs at least 24 entries.
        m_chara_btn_tbl[4].CalcPlane();
        m_chara_btn_tbl[5].CalcPlane();
        m_chara_btn_tbl[6].CalcPlane();
        m_chara_btn_tbl[7].CalcPlane();
        m_chara_btn_tbl[20].CalcPlane();
        m_chara_btn_tbl[21].CalcPlane();
        m_chara_btn_tbl[22].CalcPlane();
        m_chara_btn_tbl[23].CalcPlane();

        // ここにリストタイプ設定
        m_list_type = (int)m_type;

        int gacha_id;
        // The previous-mode value from the menu data is used as the gacha id to look up in the
        // cached gacha response.
        gacha_id = TortezaMenuData.GetDetailPrevMode();

        qualanex.entity.Gacha    buf;
        buf = TortezaMenuData.GetGachaResponse().gachaList.Find( delegate(qualanex.entity.Gacha gacha) { return (gacha.id == gacha_id); } );

        m_list  = new int[ buf.gachaItemList .Count ];
        for( i=0; i<m_list.Length; i++ )
        {
            m_list[i] = buf.gachaItemList[i].avatarPartsId;
        }

        // デフォルトリスト作成

        int[]   default_all_part;

        default_all_part = null;

        // Keeps only the gacha items that appear in the kind's picture table, in gacha order; any
        // other m_list_type value leaves the list unfiltered.
        switch( m_list_type )
        {
        case (int)eType.Head:       //  顔
            default_all_part = TortezaMenuData.GetPictureAvatarPartsHeadTbl();    
            m_list = GetPartList( m_list, default_all_part );

            break;
        case (int)eType.Body:       //  体
            default_all_part = TortezaMenuData.GetPictureAvatarPartsBodyTbl(); 
            m_list = GetPartList( m_list, default_all_part );

            break;            
        }

        // ソート作成
        m_parts_index_tbl = new int[m_list.Length];
        // The identity order built here is replaced at once by the ListSort result for the saved
        // sort.
        for( i=0; i<m_list.Length; i++ )
        {
            m_parts_index_tbl[i] = i;
        }

        m_parts_index_tbl = ListSort( m_sort );

        // リストを持っているかの判定を作る
        m_get_num_buf = new int[m_list.Length];
        m_get_checker   = new bool[m_list.Length];
        // Every part starts as obtained and keeps its own id.
        for( i=0; i<m_list.Length; i++ )
        {
            m_get_num_buf[i] = m_list[i];
            m_get_checker[i] = true;
        }

        // The scroll view gets the element count, the button slots, the id list with its display
        // order, the obtained flags and the card sprites before setBtnEnable applies its button
        // states.
        m_scroll.Length = m_list.Length;

        m_scroll.SetElement( m_chara_btn_tbl );
        m_scroll.setListBuf(m_list, m_parts_index_tbl);
        m_scroll.setGetTbl(m_get_checker);
        m_scroll.SetSimpleCardList( m_chara_card_tbl );
        m_scroll.setCardList(m_ava_card_list, LanrarelScrollView.eType.Avatar, true);           // ここはスクロールで設定したいリストに変更
        m_scroll.setBtnEnable();

        m_dialog = false;

        m_sprite_change_tbl[c_BUTTON_SORT].m_sprite_change_list[0].SetSprite(m_sort);
    }

    #endregion

    #region shkからオーバーライドされる関数

    protected override void InAnimeStartCalc()
    {
        if (m_btn_base_tbl != null)
        {
            for (int i = 0; i < m_btn_base_tbl.Length; i++)
            {
                m_btn_base_tbl[i].Open();
            }
        }

        if (m_chara_btn_base_tbl != null)
        {
            // Opens the smaller of m_card_num and the slot count: 30 cards with 24 slots opens 24,
            // while 10 cards opens the first 10.
            if (m_card_num > m_chara_btn_base_tbl.Length)
            {
                for (int i = 0; i < m_chara_btn_base_tbl.Length; i++)
                {
                    m_chara_btn_base_tbl[i].Open();
                }
            }
            else
            {
                for (int i = 0; i < m_card_num; i++)
                {
                    m_chara_btn_base_tbl[i].Open();
                }
            }
        }

        m_in_out.Open();
        m_in_sort.Open();

        m_scroll.SetActive(true);

        m_mode = (int)eMode.InAnimeWait;
    }

    protected override void InAnimeWaitCalc()
    {
        // Main starts once the in/out panel reports the idle state.
        if (m_in_out.state == eGuiState.idle)
        {
            m_mode = (int)eMode.Main;
        }
    }

    protected override void OutAnimeStartCalc()
    {
        int i;
        // Closing is held back while any base button, card button or dialog button still plays its
        // fixed animation; m_mode then stays unchanged, so the check repeats the next time this
        // state runs.
        bool play_flg = true;

        for (i = 0; i < m_btn_base_tbl.Length; i++)
        {
            if (m_btn_base_tbl[i].IsFixAnim())
            {
                play_flg = false;
            }
        }

        for (i = 0; i < m_chara_btn_base_tbl.Length; i++)
        {
            if (m_chara_btn_base_tbl[i].IsFixAnim())
            {
                play_flg = false;
            }
        }

        for (i = 0; i < m_dialog_tbl.Length; i++)
        {
            if (m_dialog_tbl[i].BtnFixIsPlay())
            {
                play_flg = false;
            }
        }

        if (play_flg)
        {
            TitleClose();

            // An open dialog is closed along with the panels, using the entry chosen by
            // m_dialog_state.
            if (m_dialog)
                m_dialog_tbl[m_dialog_state].Close();

            m_scroll.MoveStop();

            m_in_out.Close();
            m_in_sort.Close();

            m_mode = (int)eMode.OutAnimeWait;
        }
    }

    protected override void OutAnimeWaitCalc()
    {
        // Once the panel reaches the non state, the mode moves to the base's out-anime-end value.
        if (m_in_out.state == eGuiState.non)
        {
            m_mode = (int)eMode.PreInitialize;
        }
    }

    #endregion

    #region 独自の関数

    /// <summary>
    /// Handles the UI button table: index 0 opens the sort dialog unless a dialog is already up,
    /// and any other index is ignored.
    /// </summary>
    public void ButtonHit(int no)
    {
        print( "no:"+no );

        int     i;

        switch( no )
        {
        case 0:
            {
                if (!m_dialog)
                {                
                    m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );

                    // Only the flags are set and the scroll stopped here; Calc shows the dialog
                    // once the button animations finish.
                    m_dialog_state = c_DIALOG_SORT;
                    m_dialog = true;
                    m_dialog_open = true;

                    m_scroll.MoveStop();

                    // All nine sort buttons start with their plain sprite i; DialogSortManager
                    // later swaps the current sort's button to sprite i+9 when Calc runs the
                    // dialog.
                    for( i=0; i<9; i++ )
                    {
                        m_dialog_tbl[0].SetSprite( i, 0, i );
                    }
                                   
                }
            }

            break;


        }

    }

    /// <summary>
    /// Only records the slot, so the press is processed in Calc after m_scroll.Calc.
    /// </summary>
    void CharaButtonHitNo( int no )
    {
        m_push_id = no;
    }

    public void CharaButtonHitManage( int no )
    {
        // Taps made while the list is still moving are dropped.
        if( m_scroll.MoveCheck() ){ return; }

        // The slot becomes a display position by adding the scroll progress; slot 3 with progress
        // 12 selects position 15.
        no = no + m_scroll.getProgress();

        m_select_id = no;

        // Parts whose obtained flag is false get no dialog; after Init every flag is true.
        if (m_get_checker[m_parts_index_tbl[m_select_id]] == false )
        {
            return;
        }

        if( !m_dialog )
        {
            m_dialog = true;
            // m_dialog was just set to true, so this call disables every card and UI button.
            BaseButtonEnable( !m_dialog );
            m_dialog_state  = c_DIALOG_CHECK_CARD;
            m_dialog_open = true;

            m_scroll.MoveStop();

            m_dialog_tbl[ c_DIALOG_CHECK_CARD].SetCanvas( m_sub_canvas );

            int avatar_id_no = 0;

            qualanex.entity.AvatarParts              temp_db_parts   = TortezaMenuData.GetAvatarPartsMasterList(m_list[m_parts_index_tbl[m_select_id]]);
            // The base-2 log of avatarMemberId picks the member color, so 8 gives 3; results
            // outside 0 to 5, such as 64 giving 6, fall back to grey 198,198,198.
            avatar_id_no = (int)Mathf.Log( temp_db_parts.avatarMemberId, 2 );

            if ( avatar_id_no > -1 && avatar_id_no < 6)
            {
                m_dialog_tbl[c_DIALOG_CHECK_CARD].ColorChange( 0, avatar_id_no );

            }
            else
            {
                m_dialog_tbl[c_DIALOG_CHECK_CARD].SetColor( new Color32( 198, 198, 198, 255), 0 );
            }
            m_dialog_tbl[ c_DIALOG_CHECK_CARD ].SetSprite( m_ava_card_list.GetIdToSprite(m_list[m_parts_index_tbl[m_select_id]]),0);

            int     sum;

            // sum is the number of skill effect levels, or 0 when the part has no skill effect.
            if( temp_db_parts.avatarPartsSkillEffect != null )
            {
                sum = temp_db_parts.avatarPartsSkillEffect.avatarPartsSkillEffectLvList.Count;
            }
            else
            {
                sum = 0;
            }

            string[]    string_tbl;

            // The text lines are the number padded to four digits (orderNo 7 gives 0007), the
            // name, the skill name, the skill summary at level sum, and a level line showing sum
            // over sum with the second value at size 15.
            string_tbl = new string[]{
                LanrarelTextTable.GetText(eTextTblYt.no) + temp_db_parts.orderNo.ToString("D4"),
                temp_db_parts.name,
                temp_db_parts.avatarPartsSkillName,
                TortezaMenuData.GetAvatarPartsSkillSummary( m_list[m_parts_index_tbl[m_select_id]], sum),
                LanrarelTextTable.GetText(eTextTblYt.lv_harf_space)+sum+LanrarelTextTable.GetText(eTextTblYt.slash)+"<size=15>"+sum+"</size>"
            }; 

            // Parts with no skill levels show an empty level line.
            if( sum == 0 )
            {
                string_tbl[4] = string.Empty;                
            }

            m_dialog_tbl[ c_DIALOG_CHECK_CARD ].SetTextTable( string_tbl );
            
            m_dialog_tbl[ c_DIALOG_CHECK_CARD ].TextEnable( false );
            m_dialog_tbl[ c_DIALOG_CHECK_CARD ].SetSprite(0, 0, 0);
            m_dialog_tbl[ c_DIALOG_CHECK_CARD ].SetSprite(0, 1, 0);
            m_dialog_tbl[ c_DIALOG_CHECK_CARD ].SetSprite(0, 2, 0);
            m_dialog_tbl[ c_DIALOG_CHECK_CARD ].SetSprite(0, 3, 0);

            m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );

        }

    }

    protected override void Calc()
    {
        int push_num;
        bool next_flg = false;

        // When the card list reports an update, the scroll's card textures and, if open, the
        // detail dialog's sprite are refreshed from it.
        if( m_ava_card_list.CheckUpdate() )
        {
            m_scroll.CardTexUpdate();

            if( m_dialog && m_dialog_state == c_DIALOG_CHECK_CARD )
            {

                m_dialog_tbl[ c_DIALOG_CHECK_CARD ].SetSprite( m_ava_card_list.GetIdToSprite(m_list[m_parts_index_tbl[m_select_id]]), 0 );
            }

        }

        // Main-button hits are read before dialog handling but are only acted on when no dialog is
        // up and no exit is pending.
        push_num = HitCheck();

        if (m_dialog)
        {

            // Opening phase: the dialog appears only after no base or card button is still playing
            // its fixed animation.
            if (m_dialog_open)
            {
                bool state = true;

                for (int i = 0; i < m_btn_base_tbl.Length; i++)
                {
                    if (m_btn_base_tbl[i].IsFixAnim())
                    {
                        state = false;
                    }
                }

                for (int i = 0; i < m_chara_btn_base_tbl.Length; i++)
                {
                    if (m_chara_btn_base_tbl[i].IsFixAnim())
                    {
                        state = false;
                    }
                }

                if (state)
                {
                    m_dialog_tbl[m_dialog_state].Open();

                    BaseButtonEnable(false);

                    m_dialog_open = false;
                }
            }
            else if( m_dialog_close )
            {
                if (!m_dialog_tbl[m_dialog_state].BtnFixIsPlay())
                {
                    m_dialog_tbl[m_dialog_state].Close();

                    BaseButtonEnable(true);

                    m_dialog_close = false;

                    m_dialog       = false;
                }
            }
            else
            {
                // Input phase: the active dialog's pressed button goes to its manager and the
                // press is cleared; the method then returns, so the scroll and card presses wait
                // until the dialog closes.
                int push_ds_num = m_dialog_tbl[m_dialog_state].PushNum();

                switch (m_dialog_state)
                {
                    case c_DIALOG_SORT:
                        DialogSortManager(push_ds_num);
                        break;

                    case c_DIALOG_CHECK_CARD:
                        DialogSelectManager(push_ds_num);
                        break;
                }

                m_dialog_tbl[m_dialog_state].PushInit();
                return;
            }

        }

        // Reached when no dialog is up or while one is opening or closing; a pending card press
        // still goes to CharaButtonHitManage, which ignores it while m_dialog is set.
        m_scroll.Calc();
                
        if( m_push_id != -1 ){
            CharaButtonHitManage( m_push_id ); 
            m_push_id = -1;
        }


        if (push_num >= 0 && ! m_dialog && !m_out_wait_flg)
        {
            // Main buttons 0 to 5 map through m_next_tbl and are ignored if they point at this
            // flow, 9999 goes back to the previous flow, and any other value is used as the flow
            // number itself.
            if (push_num >= 0 && push_num < 6)
            {
                if (m_next_tbl[push_num] != m_this_flow_no)
                {
                    m_next_flow_no = m_next_tbl[push_num];
                    next_flg = true;
                }
            }
            else if (push_num == 9999)
            {
                m_next_flow_no = m_prev_flow_no;
                next_flg = true;
            }
            else
            {
                m_next_flow_no = push_num;
                next_flg = true;
            }
            
            // 別のに飛ぶときだけ処理をする
            if (next_flg)
            {
                // Marks the exit as pending; later hits in this method are ignored while the flag
                // is set.
                m_out_wait_flg = true;
            }
        }
    }

    /// <summary>
    /// Returns the first non-negative hit number among the first seven main-button scripts, or -1
    /// if none was hit; with several hits, the lowest script index wins.
    /// </summary>
    int HitCheck()
    {
        int result = -1;

        for (int i = 0; i < 7; i++)
        {
            int hitNo = m_main_btn_scr[i].GetHitNo();

            if (hitNo >= 0)
            {
                result = hitNo;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Detail dialog: button 0 starts the close phase with a click sound, and any other value,
    /// including no press, changes nothing.
    /// </summary>
    void DialogSelectManager( int num )
    {
        switch( num )
        {
        case 0:
            m_dialog_close = true;
            m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );
            break;

        }
    }

    void DialogSortManager(int num)
    {
        // Redraws the nine sort buttons on every input pass, giving the current m_sort button
        // sprite i+9 and the others sprite i; with m_sort 2, button 2 shows sprite 11.
        for (int i = 0; i < 9; i++)
        {
            if (i != m_sort)
            {
                m_dialog_tbl[0].SetSprite( i, 0, i);
            }
            else
            {
                m_dialog_tbl[0].SetSprite( i, 0, i + 9 );
            }
        }

        switch (num)
        {
        case 0:
        case 1:
        case 2:
        case 3:
        case 4:
        case 5:
        case 6:
        case 7:
        case 8:
            // Picking a new order re-sorts m_parts_index_tbl, passes it to the scroll, updates the
            // sort button and plays the sound; picking the current order only closes the dialog,
            // with no sound.
            if( m_sort != num )
            {
                m_sort = num;
                m_parts_index_tbl = ListSort( m_sort );

                m_scroll.setListBuf( m_list , m_parts_index_tbl );
                m_scroll.ObjectListUpdate();
                m_sprite_change_tbl[c_BUTTON_SORT].m_sprite_change_list[0].SetSprite(m_sort);
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
            }
            m_dialog_close = true;
            break;
        // Button 9 closes the dialog without changing the order.
        case 9:
            m_dialog_close = true;
            m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );
            break;
        }
    }


    /// <summary>
    /// Sets every card and UI button to state; on enable, the scroll's setBtnEnable runs
    /// afterwards, the same call Init makes after configuring the scroll, so its setting is applied
    /// over the blanket enable.
    /// </summary>
    void BaseButtonEnable( bool state ){
        
        int i;

        for (i = 0; i < m_chara_btn_tbl.Length; i++)
        {
            m_chara_btn_tbl[i].Enabled = state;
        }

        for (i = 0; i < m_ui_btn_tbl.Length; i++)
        {
            m_ui_btn_tbl[i].Enabled = state;
        }

        if( state == true )            m_scroll.setBtnEnable();
    }

    /// <summary>
    /// For each src_list entry, searches have_list for a table id whose part data has the same
    /// AvatarPartsId. On the first match it sets m_get_checker at that index and stores the table
    /// id in m_get_num_buf. Indices are src_list positions, so src_list must line up with m_list,
    /// and a null have_list changes nothing.
    /// </summary>
    void GetCheck( int[] src_list, int[] have_list )
    {
        bool[]  state_list = new bool[src_list.Length];

        for( int i=0; i<src_list.Length; i++ ){
            state_list[i] = false;
        }

        if ( have_list != null )
        {
            for ( int i = 0; i < src_list.Length; i++ )
            {
                for ( int j = 0; j < have_list.Length; j++ )
                {
                    TortezaAvatarParts buf = TortezaMenuData.GetAvatarPartsDataInTblId(have_list[j]);
                    if (src_list[i] == buf.AvatarPartsId)
                    {
                       m_get_checker[i] = true;
                       m_get_num_buf[i] = have_list[j];
                       break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works in two passes: the first counts the all_list entries present in part_list to size the
    /// result, and the second copies them in all_list order, keeping duplicates. For all_list
    /// 5,9,5,2 and part_list 5,2 it returns 5,5,2; with no matches it returns an empty array.
    /// </summary>
    int[] GetPartList( int[] all_list, int[] part_list )
    {
        int     i,j;
        int     tmp;

        tmp = 0;
        for( i=0; i<all_list.Length; i++ )
        {
            for( j=0; j<part_list.Length; j++ )
            {
                if( all_list[i] == part_list[j] )
                {
                    tmp ++;
                    break;
                }
            }
        }
        
        int[] change_parts_list;

        change_parts_list = new int[tmp];

        tmp = 0;
        for( i=0; i<all_list.Length; i++ )
        {
            for( j=0; j<part_list.Length; j++ )
            {
                if( all_list[i] == part_list[j] )
                {
                    change_parts_list[tmp] = all_list[i];
                    tmp++;
                    break;
                }
            }
        }

        return change_parts_list;
   
    }

    /// <summary>
    /// Sorts the master records of m_list with AvaBookSortValu for sortType, then turns the sorted
    /// records back into m_list indices, so for m_list 30,10,20 sorted as 10,20,30 it returns
    /// 1,2,0. List.Sort is not stable, so parts the comparer ranks equal may come out in any order.
    /// </summary>
    int[] ListSort( int sortType )
    {
        int     i, j;

        System.Collections.Generic.List<qualanex.entity.AvatarParts> sort_list = new System.Collections.Generic.List<qualanex.entity.AvatarParts>();


        for( i=0; i<m_list.Length; i++ )
        {
            sort_list.Add( TortezaMenuData.GetAvatarPartsMasterList(m_list[i]) );
        }

        int[] buf_list = new int[ m_list.Length ];
        
        // いいソート
        sort_list.Sort( (a, b)=> LanrarelCommonFunction.AvaBookSortValu(a,b,sortType) );
        

        for( i=0; i<m_list.Length; i++ )
        {
            // The inner loop does not stop at a match, so if an id appears twice in m_list, both
            // sorted entries get its last index.
            for( j=0; j<m_list.Length; j++ )
            {
                if( sort_list[i].id == m_list[j] )
                {
                    buf_list[i]  = j;
                }
            }
        }

        return buf_list;
    }


#endregion

}
