/*
 * Shows a single card's details and lets the player start a limit break. Init reads the transition
 * table and the selected detail card, then writes its sprite and number, name, level and limit
 * texts. When the card is already at its over-level cap, or has no cap, Init greys out the
 * controls and disables Ok. Once the card list has loaded, the panels open. Touch hits, the Ok
 * click and the Data long press each set the next flow number only once, and then the out steps
 * close the panels.
 */
using UnityEngine;

using talvanex;
using mt.yt;
using mt;
using prironor.ae;
using prironor.ui.pack;
using mt.yt.ui;
using prironor.ui;

public class LanrarelFlowLimitBreakView : TortezaFlowBase
{
    // 遷移先テーブル

    protected int[] m_next_tbl;

    public CguiBase m_in_out;
    public CguiBase m_main;

    public CguiBtnBase[] m_btn_base_tbl;
    public TortezaSpriteChangeList[] m_sprite_change_tbl;
    public prironor.ui.BelvevexUIButtonAdvanced[] m_ui_btn_tbl;

    //---------------------------------------------------------------
    // データ系
    //---------------------------------------------------------------
    private TortezaCardList m_card_list;

    /// <summary>
    /// Refreshed in InAnimeStartCalc once the card list reports loading done.
    /// </summary>
    public SpriteRenderer   m_card;
    public TortezaTextBase[]    m_text_object;
    /// <summary>
    /// Every entry turns grey when no limit break is possible.
    /// </summary>
    public TortezaSpriteColorChange[] m_color;

    // 選択オブジェクト番号
	protected int m_select_id;

    protected bool favo;
    protected int[] m_list_buf;

    // 編集用カード
    protected TortezaCard m_card_temp;

    //================================================================
    /*
    *	eBtnID	
    */
    //================================================================
    private enum eBtnID
    {		
        Ok = 0,	
        Data,	
	};	
    
    //================================================================
    /*
    *	eTextID	
    */
    //================================================================
    private enum eTextID
    {		
        No = 0,	
        Name,	
        Level,	
        Limit,	
    };	

    /// <summary>
    /// Must run before the in steps. It fills m_next_tbl, the card, the texts and the button state
    /// that later steps read.
    /// </summary>
    public override void Init()
    {
		base.Init();

        m_card_list = TortezaCardListAsset.GetCardList();
        m_card_list.LoadListClear();

        m_list_buf = TortezaMenuData.GetCardTbl();

        TortezaMenuData.SetDetailPrevMode(0); //通常

        // This reads one entry more than the stored count, so a count of 7 reads the eight entries
        // at indices 3 to 10. ButtonHit reads index 7, so the count must be at least 7.
        int tmp = int.Parse(m_data_str_tbl[2]);

        favo = false;

        // 遷移テーブルの最大値を取得
        tmp+=1;
        if( tmp > 0 )
        {
            m_next_tbl = new int[tmp];
            for( int i = 0; i < tmp; i++ )
            {
                m_next_tbl[i] = int.Parse( m_data_str_tbl[3 + i] );
            }
        }

        //--------------------------
	    // color change
        //--------------------------
        if ( m_sprite_change_tbl != null)
        {
            m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(2);

            m_sprite_change_tbl[1].m_sprite_change_list[0].SetSprite(6);

            m_sprite_change_tbl[2].m_sprite_change_list[0].SetSprite(1);
        }

        // push ok button
        if ( m_ui_btn_tbl != null)
        {
            // Ok reacts to a click and Data to a long press, and each passes its eBtnID value.
            m_ui_btn_tbl[0].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, ButtonHit, 0);
            m_ui_btn_tbl[1].AddInputDelegate<int>(prironor.ui.eEventType.LONGPRESS, ButtonHit, 1);
        }
        //---------------------------------------

        m_list_buf = TortezaMenuData.GetCardTbl();

		m_select_id = TortezaMenuData.GetDetailCardId();

        // The detail card ID maps to a texture number, and that number selects the card sprite.
        tmp = TortezaMenuData.GetCardTexNo(m_select_id);

        m_card.sprite = m_card_list.GetCardSprite(tmp, false);

        m_card_temp = TortezaMenuData.GetCard(m_select_id);

        // テキスト設定
        string[] set_text = new string[4];

        set_text[(int)eTextID.No]    = LanrarelTextTable.GetText(eTextTblYt.no) + m_card_temp.OrderNo.ToString("D4");
        set_text[(int)eTextID.Name]  = m_card_temp.Name;
        set_text[(int)eTextID.Level] = m_card_temp.Lv + LanrarelTextTable.GetText(eTextTblYt.slash) + "<size=17>" + m_card_temp.MaxLv + "</size>";
        set_text[(int)eTextID.Limit] = m_card_temp.OverLv + LanrarelTextTable.GetText(eTextTblYt.slash) + "<size=17>" + m_card_temp.OverMaxLv + "</size>";

        // テキスト初期化

        for (tmp = 0; tmp < m_text_object.Length; tmp++)
        {
            // The text is written at once here, unlike the result flow, which writes it when the
            // panel opens.
            m_text_object[tmp].SetCanvasParentFalse(true);
            m_text_object[tmp].CreateText(0.0f);
            m_text_object[tmp].m_ofs_pos += new Vector3(0.0f, 0.0f, -10.0f);
            m_text_object[tmp].SetText(set_text[tmp]);
        }

        //--------------------------
	    // color change
        //--------------------------
        if (m_card_temp.OverLv == m_card_temp.OverMaxLv || m_card_temp.OverMaxLv == 0)
        {
            // Reached when the over-level equals its maximum or the maximum is 0. Ok is disabled
            // and every colour target is set to grey 128, 128, 128.
            m_ui_btn_tbl[0].Enabled = false;
            Color32 limit_close = new Color32(128, 128, 128, 255);
            for (int i = 0; i < m_color.Length; i++)
            {
                m_color[i].SetColor(limit_close);
            }
        }
    }

    /// <summary>
    /// Repeats until the card list has loaded. Then it refreshes the sprite, opens the buttons and
    /// panels if both panels are set, and moves to the in-wait mode.
    /// </summary>
    protected override void InAnimeStartCalc ()
    {
        if (m_card_list.GetEndLoad())
        {
            int tmp = TortezaMenuData.GetCardTexNo(m_select_id);

            m_card.sprite = m_card_list.GetCardSprite(tmp, false);

            if (m_in_out != null && m_main != null)
            {
                if ( m_btn_base_tbl != null) 
                { 
                    for (int i = 0; i < m_btn_base_tbl.Length; i++) { m_btn_base_tbl[i].Open(); }
                }

                m_in_out.Open();
                m_main.Open();
            }

            m_mode = MODE_IN_ANIME_WAIT;
        }
    }

    /// <summary>
    /// Touch navigation. Hits 0 to 5 go to the matching m_next_tbl entry, and 9999 goes back to the
    /// previous flow, in each case only while no exit is pending.
    /// </summary>
    protected override void Calc ()
    {

        int hit_num;

        bool TouchFlg = false;

        hit_num = HitCheck();

        if ( hit_num >= 0 && m_out_wait_flg == false )
		{
            if ( hit_num >= 0 && hit_num < 6)
            {
                // A table entry equal to this flow counts as no move, so the touch is ignored.
                if( m_next_tbl[hit_num] != m_this_flow_no )
                {
                    m_next_flow_no = m_next_tbl[hit_num];
                    TouchFlg = true;
                }
            }
			else if( hit_num == 9999 )
            {
                m_next_flow_no	= m_prev_flow_no;
                TouchFlg   = true;
            }

            // Once set, the flag blocks further hits and button presses from changing the next
            // flow.
            if ( TouchFlg ) { m_out_wait_flg = true; }
		}
    }

    protected override void OutAnimeStartCalc ()
    {
        if (m_in_out != null && m_main != null)
        {
            bool all_close_ok = true;

            // As in the result flow, the panels close only after every button has finished its
            // IsFixAnim animation.
            for (int i = 0; i < m_btn_base_tbl.Length; i++)
            {
                if (m_btn_base_tbl[i].IsFixAnim() == true) { all_close_ok = false; }
            }

            if (all_close_ok == true)
            {        
                TitleClose();

                for (int i = 0; i < m_text_object.Length; i++)
                {
                    m_text_object[i].SetEnable(false);
                }

                m_in_out.Close();

                m_mode = MODE_OUT_ANIME_WAIT;
            }
        }
    }
    
    protected override void OutAnimeWaitCalc ()
    {
        if (m_in_out != null && m_main != null)
        {
            // The flow ends when the in-out close animation leaves the panel in state non.
            if (m_in_out.state == eGuiState.non)
            {
                m_mode = MODE_OUT_ANIME_END;
            }
        }
        else
        {
            m_mode = MODE_OUT_ANIME_END;
        }
    }
    
    // 選択できるボタンの判定
    private int HitCheck ()
    {
        int ret_no = -1;

        for (int i = 0; i < 7; i++)
        {
            int hit_no = m_main_btn_scr[i].GetHitNo();

            if (hit_no >= 0) { ret_no = hit_no; break; }
        }
        
        return ret_no;
    }
    
    // 選択できるボタンの判定(ダイレクト)
    private int HitCheck2(Vector3 pos)
    {
        int ret_no = -1;
        TortezaTouchId tmp_id = null;

        Vector2 touchPos = (Vector2)m_tar_cam.ScreenToWorldPoint(pos);

        Collider2D hit_col = Physics2D.OverlapPoint(touchPos);

        if ( hit_col )
        {
            RaycastHit2D hit = Physics2D.Raycast( touchPos, -Vector2.up);
            if ( hit )
            {
                tmp_id = hit.collider.gameObject.GetComponent< TortezaTouchId >();

                if ( tmp_id != null )
                {
                    ret_no = tmp_id.No;
                }
            }
        }

        return ret_no;
    }

    //----------------------------------------------------------------

    public void ButtonHit(int no)
    {
        switch (no)
        {
            case (int)(eBtnID.Ok):
                if ( m_out_wait_flg == false ) 
                {
                    // Only the first press sets the next flow, but the confirm sound plays on
                    // every press.
                    m_next_flow_no = m_next_tbl[6];
                    m_out_wait_flg = true;
                    // 限界突破フローで検索中に戻る用に、画像を保持
                    TortezaMenuData.SetSelectParam(5, 0); 
                }
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
            case (int)(eBtnID.Data):
                if ( m_out_wait_flg == false ) 
                {
                    // Entry 7 is the eighth table value, which is why Init reads one more entry
                    // than the count.
                    m_next_flow_no = m_next_tbl[7];
                    m_out_wait_flg = true; 
                    TortezaMenuData.SetDetailPrevMode(5); //限界突破
                }
                break;
            default:
                break;
        }
    }
};
