/*
 * Runs a card-selection screen as one step of a menu flow. Init loads the player's card ids, sorts
 * them by the saved sort key, clones one button per slot and hands them to a scroll view that
 * pages through the list. Click and long-press callbacks only record the pressed slot, and Calc
 * handles it on the next frame. Calc also drives the sort and confirm dialogs through pending open
 * and close flags, and picks the next flow from m_next_tbl. Before leaving, the screen stores the
 * scroll position and a detail-return mode in TortezaMenuData so that Init can restore them.
 */
using UnityEngine;
using System;
using prironor.ui;
using talvanex;
using fenlavia;

public class TortezaFlowSkillBaseSelectBox : TortezaFlowBase
{
	// キャラ選択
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
    }
    
	private const int c_BUTTON_SORT = 0;
	private const int c_BUTTON_CHARA_OUT = 1;
    
    private const int c_DIALOG_SORT = 0;
    private const int c_DIALOG_SELECT_CHECK = 1;
    
	private const int c_CHECK_SELECT = 0;
	private const int c_CHECK_DATA = 1;
	private const int c_CHECK_RETURN = 2;
    
#region コンポーネント
	public CguiBase m_in_out;
	public CguiBase m_board;
	public LanrarelDialog[] m_dialog_tbl;
	public CguiBtnBase[] m_btn_base_tbl;
	public TortezaSpriteChangeList[] m_sprite_change_tbl;
   	public BelvevexUIButtonAdvanced[] m_ui_btn_tbl;
   	public TortezaTextBase[] m_text_object;
   	public GameObject[] m_switch_object;
   	public LanrarelScrollView m_scroll;
   	public TortezaWebViewManager m_web_view;
   	
   	public GameObject m_chara_btn_base;
   	public GameObject[] m_chara_btn_parent;
    private CguiBtnBase[] m_chara_btn_base_tbl;
    private BelvevexUIButtonAdvanced[] m_chara_btn_tbl;
#endregion

#region 内部変数
	private GameObject[] m_object_list;
    private LanrarelCard[] m_chara_card_tbl;
    /// <summary>
    /// Flow numbers read from the data strings. Entries 0 to 5 serve the main buttons, 6 is the
    /// detail view reached by long press or the data button, and 7 is the target after a confirmed
    /// selection. The data therefore needs a count of at least 8.
    /// </summary>
    private int[] m_next_tbl;
    private int m_sort;
    /// <summary>
    /// Index into m_list_buf, made from the slot number plus the scroll progress, so it names a
    /// position in the sorted list rather than a button.
    /// </summary>
    private int m_select_id;
    
    /// <summary>
    /// Index into m_dialog_tbl: 0 is the sort dialog and 1 is the selection-check dialog.
    /// </summary>
    private int m_dialog_state;

    private bool m_dialog;
    
    private TortezaCardList m_card_list;
    private int m_card_cnt;
    private int m_card_cnt_max;
    /// <summary>
    /// Card ids in display order; ListSort rebuilds it whenever the sort key changes.
    /// </summary>
    private int[] m_list_buf;
    private TortezaCard m_card_temp;
    /// <summary>
    /// Pending requests: the dialog actually opens or closes in Calc once button animations allow
    /// it, not at the moment the request is made.
    /// </summary>
    private bool m_dialog_open;
    private bool m_dialog_close;
    /// <summary>
    /// -1 means no pending press. The input callbacks store the slot number here, and Calc consumes
    /// it so that scroll state is checked in the frame update.
    /// </summary>
    private int m_push_id = -1;
    private int m_long_press_id = -1;
#endregion
	
// ----------------------------------------------
// 初期化
//	
	
	public override void Init()
	{
		base.Init();
        m_card_list = TortezaCardListAsset.GetCardList();
        m_list_buf = TortezaMenuData.GetCardTbl();
		m_sort = TortezaMenuData.GetSort();
		// ListSort reads m_list_buf, so the unsorted ids must be loaded on the previous line
		// before this call.
		m_list_buf = ListSort(m_sort);
		int i, cnt;
        // Data string 2 holds the entry count, and the flow numbers follow from index 3. For
        // example, a count of 8 reads indices 3 to 10 into m_next_tbl[0..7]. With a count of 0,
        // m_next_tbl stays null.
        cnt = int.Parse(m_data_str_tbl[2]);
        if(cnt > 0)
        {
        	// 戻り値
        	m_next_tbl = new int[cnt];
        	for(i = 0; i < cnt; i++)
        	{
        		int num = 3+i;
        		m_next_tbl[i] = int.Parse(m_data_str_tbl[num]);
        	}
        }
        
        // ソートボタン
        m_sprite_change_tbl[c_BUTTON_SORT].m_sprite_change_list[0].SetSprite(m_sort);
        
   		//ボタン散布 周りを黒くするのに透明なもので押す
        if(m_ui_btn_tbl != null)
        {
	        for( i = 0; i < m_ui_btn_tbl.Length; i++ )
	        {
				m_ui_btn_tbl[i].AddInputDelegate( eEventType.CLICK, ButtonHit, i );
			}
		}
        
        //カード生成
        m_object_list = new GameObject[m_chara_btn_parent.Length];
        for(i = 0; i < m_chara_btn_parent.Length; i++)
        {
            // One clone of the template button goes under each parent, placed at the parent's
            // origin. The number of parents sets the number of visible slots.
            GameObject obj = (GameObject)GameObject.Instantiate(m_chara_btn_base);
            obj.transform.parent = m_chara_btn_parent[i].transform;
            obj.transform.localPosition = new Vector3(0.0f, 0.0f,0.0f);
            m_object_list[i] = obj;
        }
        m_chara_btn_base_tbl = new CguiBtnBase[m_object_list.Length];
        m_chara_btn_tbl = new BelvevexUIButtonAdvanced[m_object_list.Length];
		m_chara_card_tbl = new LanrarelCard[m_object_list.Length];
        for(i = 0; i < m_object_list.Length; i++)
        {
			m_chara_btn_base_tbl[i] = m_object_list[i].GetComponent<CguiBtnBase>();
            m_chara_btn_tbl[i] = m_object_list[i].GetComponent<BelvevexUIButtonAdvanced>();
            m_chara_card_tbl[i] = m_object_list[i].GetComponent<LanrarelCard>();
        }
        
        //キャラボタン散布
        if(m_chara_btn_tbl != null)
        {
	        for( i = 0; i < m_chara_btn_tbl.Length; i++ )
	        {
				m_chara_btn_tbl[i].AddInputDelegate( eEventType.CLICK, this.CharaButtonHitNo, i );
				m_chara_btn_tbl[i].AddInputDelegate( eEventType.LONGPRESS, this.CharaButtonHit2, i );
			}
		}
		
        // 頭のレイが起動せず、ボタンが押せないので強制
	    m_chara_btn_tbl[4].CalcPlane();
	    m_chara_btn_tbl[5].CalcPlane();
	    m_chara_btn_tbl[6].CalcPlane();
	    m_chara_btn_tbl[7].CalcPlane();
	    m_chara_btn_tbl[20].CalcPlane();
	    m_chara_btn_tbl[21].CalcPlane();
	    m_chara_btn_tbl[22].CalcPlane();
	    m_chara_btn_tbl[23].CalcPlane();
	    
        //スクロールビュー
        m_card_cnt = TortezaMenuData.GetCardCnt();
        m_card_cnt_max = TortezaMenuData.GetCardMax();
        // The scroll covers whichever is larger. For example, 105 owned cards with a limit of 100
        // gives 105 rows, while 40 owned cards gives 100.
        if(m_card_cnt > m_card_cnt_max)
        {
        	m_scroll.Length = m_card_cnt;
        }
        else
        {
        	m_scroll.Length = m_card_cnt_max;
        }
		m_scroll.SetElement(m_chara_btn_tbl);
		m_scroll.setListBuf(m_list_buf);
		m_scroll.SetCardList(m_chara_card_tbl);
		m_scroll.setCardList(m_card_list, LanrarelScrollView.eType.Chara, true);
		
		
		//テキスト
		string[] meisei_tbl = {
			LanrarelTextTable.GetText(eTextTblYt.shoji),
			m_card_cnt + LanrarelTextTable.GetText(eTextTblYt.slash) + m_card_cnt_max,
		};
		for(i = 0; i < m_text_object.Length; i++)
		{
			m_text_object[i].SetCanvasParentFalse(true);
			m_text_object[i].CreateText(0.0f);
            m_text_object[i].m_ofs_pos = m_text_object[i].m_ofs_pos + new Vector3(0.0f, 0.0f, -10.0f);
        }
		for(i = 0; i < m_text_object.Length; i++)
		{
			m_text_object[i].SetText(meisei_tbl[i]);
		}
		// Over the limit (e.g. 105/100) the counter turns red; otherwise it is white.
		if(m_card_cnt > m_card_cnt_max)
		{
			m_text_object[1].SetColor(Color.red);
		}
		else
		{
			m_text_object[1].SetColor(Color.white);
		}
		
		m_dialog_open = false;
		m_dialog_close = false;
		
		// Mode 1 is stored only when leaving through the dialog's data button. Any other value
		// shows the list normally.
		if(TortezaMenuData.GetDetailPrevMode() != 1)
		{
			m_dialog = false;
			m_scroll.setBtnEnable();
		}
		else
		{
			// ※スクロール後の詳細画面からの復帰時には以下のコードは通らないみたい。
			m_select_id = Array.IndexOf(m_list_buf, TortezaMenuData.GetDetailCardId());
			if(m_select_id >= 0)
			{
				OpenCheckDialog(m_select_id);
			}
			else
			{
				m_dialog = false;
				m_scroll.setBtnEnable();
			}
		}
		
		m_sort = TortezaMenuData.GetSort();
        m_sprite_change_tbl[c_BUTTON_SORT].m_sprite_change_list[0].SetSprite(m_sort);
		// Restores the scroll position saved before the flow left. That value is 0 after a
		// confirmed selection.
		m_scroll.SetProgress(TortezaMenuData.GetSelectParam(5));
        m_scroll.ObjectListUpdate();
        
        m_web_view.SetCanvasParentFalse(true);
        m_web_view.SetAudio(m_audio_manager, m_audio_clip_tbl);
    }
    
// ----------------------------------------------
// アニメーション
//	
	protected override void InAnimeStartCalc()
	{
		int i;
		// Both button tables get the opening animation before the in/out frame. Mode 2 then waits
		// in InAnimeWaitCalc for the frame to reach idle.
		if(m_btn_base_tbl != null)
		{
	        for(i = 0; i < m_btn_base_tbl.Length; i++)
	        {
	            m_btn_base_tbl[i].Open();
	        }
	    }
        if(m_chara_btn_base_tbl != null)
        {
		    for(i = 0; i < m_chara_btn_base_tbl.Length; i++)
	        {
	            m_chara_btn_base_tbl[i].Open();
	        }
	    }
	    m_in_out.Open();
		m_scroll.SetActive(true);
		
		m_mode = 2;
	}

	protected override void InAnimeWaitCalc()
	{
		if(m_in_out.state == eGuiState.idle)
		{
		    // The tutorial view is offered only after the opening animation has finished.
		    TutorialWebView();
			m_mode = 3;
		}
	}
	
	/// <summary>
	/// Exit is held back while any base button, card button or dialog button is still playing its
	/// fixed animation. The method is called again until all of them are done, and then it closes
	/// the open dialog with the frame.
	/// </summary>
	protected override void OutAnimeStartCalc()
	{
		int i;
		bool flg = true;
		
		for(i = 0; i < m_btn_base_tbl.Length; i++)
		{
			if(m_btn_base_tbl[i].IsFixAnim())
			{
				flg = false;
			}
		}
		
		for(i = 0; i < m_chara_btn_base_tbl.Length; i++)
		{
			if(m_chara_btn_base_tbl[i].IsFixAnim())
			{
				flg = false;
			}
		}
		
		for(i = 0; i < m_dialog_tbl.Length; i++)
		{
			if(m_dialog_tbl[i].BtnFixIsPlay())
			{
				flg = false;
			}
		}
		
		if(flg)
		{
			TitleClose();
			if(m_dialog)
			{
				m_dialog_tbl[m_dialog_state].Close();
			}
		    
		    m_in_out.Close();
			m_mode = 6;
		}
	}
	
	protected override void OutAnimeWaitCalc()
	{
		// Mode 7 is reached only once the frame's close animation has fully finished.
		if(m_in_out.state == eGuiState.non)
		{
			m_mode = 7;
		}
	}
	
	/// <summary>
	/// Only button 0 (sort) acts. It is ignored while a dialog is up, and it stops the scroll so
	/// that the sort dialog opens over a still list.
	/// </summary>
	public void ButtonHit(int no)
	{
        switch(no)
        {
        case 0:
        	if(m_dialog == false)
        	{
				m_dialog_state = 0;
				m_dialog = true;
				m_dialog_open = true;
				m_scroll.MoveStop();
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			}
			break;
        }
	}
	
	private void CharaButtonHitNo( int no )
	{
		m_push_id = no;
	}
	
	public void CharaButtonHitManage( int no )
	{
		// A press during scrolling is ignored, so a drag is not read as a tap.
		if(m_scroll.MoveCheck())
		{
			return;
		}
		
        no += m_scroll.getProgress();
        m_select_id = no;

        // Out-of-range slots (empty rows past the last card) and presses while a dialog is open do
        // nothing. Only cards whose Type is 0 open the confirm dialog.
        if(m_list_buf.Length > m_select_id && m_dialog == false)
        {
            m_card_temp = TortezaMenuData.GetCard(m_list_buf[m_select_id]);
            if(m_card_temp.Type == 0)
            {
                OpenCheckDialog(m_select_id);
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
            }
        }
	}

	public void CharaButtonHit2( int no )
	{
		m_long_press_id = no;
	}

	/// <summary>
	/// Skips the dialog and goes straight to the detail flow m_next_tbl[6]. It records mode 0 so
	/// that returning does not reopen a dialog, and it saves the scroll count for Init to restore.
	/// </summary>
	public void CharaBtnLongPress( int no )
	{
		if(m_scroll.MoveCheck() || m_out_wait_flg)
		{
            return;
        }

        no += m_scroll.getProgress();
        m_select_id = no;

        if(m_list_buf.Length > m_select_id)
        {
            m_scroll.SetActive(false);
        	m_next_flow_no = m_next_tbl[6];
			m_out_wait_flg = true;
			TortezaMenuData.SetDetailPrevMode(0);
			TortezaMenuData.SetDetailCardId(m_list_buf[m_select_id]);
			TortezaMenuData.SetSelectParam(5, m_scroll.GetChangeCnt());
        }
	}
	
	protected override void Calc()
	{
		int i, num;
        bool flg = false;
      
        //押ボタンチェック
        num = HitCheck();
        
        //カードデータ更新
        if(m_card_list.CheckUpdate())
        {
            m_scroll.CardTexUpdate();
        }

        //ダイアログ
        if(m_dialog)
        {
            // Opening waits until no base or card button is animating, then disables the
            // underlying buttons. Closing waits for the dialog's own button animation and then
            // re-enables them.
            if(m_dialog_open)
            {
                bool flgip = true;
                for(i = 0; i < m_btn_base_tbl.Length; i++)
                {
                    if(m_btn_base_tbl[i].IsFixAnim())
                    {
                        flgip = false;
                    }
                }
                for(i = 0; i < m_chara_btn_base_tbl.Length; i++)
                {
                    if(m_chara_btn_base_tbl[i].IsFixAnim())
                    {
                        flgip = false;
                    }
                }
                if(flgip)
                {
                    m_dialog_tbl[m_dialog_state].Open();
                    BaseButtonEnable(false);
                    m_dialog_open = false;
                }
            }
            else if(m_dialog_close)
            {
                if(!m_dialog_tbl[m_dialog_state].BtnFixIsPlay())
                {
                    m_dialog_tbl[m_dialog_state].Close();
                    BaseButtonEnable(true);
                    m_dialog_close = false;
                    m_dialog = false;
                }
            }
            else
            {
                // While a dialog is fully open, its push number is handled and reset every frame.
                // The early return keeps the scroll and card presses frozen underneath.
                num = m_dialog_tbl[m_dialog_state].PushNum();
				switch(m_dialog_state)
				{
					case c_DIALOG_SORT:
						DialogSortManager(num);
						break;
					case c_DIALOG_SELECT_CHECK:
						DialogSelectManager(num);
						break;
				}
                m_dialog_tbl[m_dialog_state].PushInit();
                return;
            }
        }
        m_scroll.Calc();

		// A click is handled before a long press. If both arrive together, the long press waits
		// for a later frame.
		if( m_push_id != -1 )
		{
			CharaButtonHitManage( m_push_id );
			m_push_id = -1;
		}
		else if( m_long_press_id != -1 )
		{
			CharaBtnLongPress( m_long_press_id );
			m_long_press_id = -1;
		}
		
        if(m_dialog == false)
        {
      		if(m_web_view.GetView() ==false && num >= 0)
			{
				if(m_out_wait_flg == false)
				{
				    if(num >= 0 && num < 6)
				    {
                        // A button whose table entry points back to this flow does nothing. 9999
                        // returns to the flow this one was entered from, and any other
                        // non-negative number is used directly as a flow number.
                        if(m_next_tbl[num] != m_this_flow_no)
                        {
						    m_next_flow_no = m_next_tbl[num];
						    flg = true;
                        }
                    }
                    else if(num == 9999)//戻る場合は前リボルからの戻り先
                    {
                        m_next_flow_no = m_prev_flow_no;
						flg = true;
                    }
                    else
                    {   // 遷移先を先に指定したもの
					    m_next_flow_no = num;
					    flg = true;
                    }
				}
				if(flg)
				{
		            m_out_wait_flg = true;
				}
			}
      	}
	}
	
	
	/// <summary>
	/// Returns the first hit among main button scripts 0 to 6, or -1 if none was pressed this
	/// frame.
	/// </summary>
	private int HitCheck()
	{
		int id = -1;
		for(int i = 0; i < 7; i++)
		{
			int no = m_main_btn_scr[i].GetHitNo();
			if(no >= 0)
			{
				id = no;
				break;
			}
		}
		return id;
	}
  	
    private void DialogSelectManager(int i0)
	{
        // Re-applies the card image if the dialog's picture slot has been emptied, using the
        // currently selected card.
        if(m_dialog_tbl[c_DIALOG_SELECT_CHECK].CheckNullSprite(0))
        {
            m_dialog_tbl[c_DIALOG_SELECT_CHECK].SetSprite(m_card_list.GetCardSprite(TortezaMenuData.GetCardTexNo(m_list_buf[m_select_id]), false), 0);
        }
		
		switch(i0)
		{
		// Confirming resets the saved scroll count to 0, so the list starts at the top next time.
		case 0://選択
			if(m_out_wait_flg == false)
			{
            	m_scroll.SetActive(false);
				m_next_flow_no = m_next_tbl[7];
				m_out_wait_flg = true;
				TortezaMenuData.SetDetailPrevMode(0);
				TortezaMenuData.SetDetailCardId(m_list_buf[m_select_id]);
				TortezaMenuData.SetSelectParam(5, 0);
			}
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			break;
		case 1://データ参照
			if(m_out_wait_flg == false)
			{
				m_scroll.SetActive(false);
				m_next_flow_no = m_next_tbl[6];
				m_out_wait_flg = true;
				// Mode 1 makes Init reopen this dialog on the same card after the detail view
				// returns.
				TortezaMenuData.SetDetailPrevMode(1);
				TortezaMenuData.SetDetailCardId(m_list_buf[m_select_id]);
				m_dialog_close = true;
				TortezaMenuData.SetSelectParam(5, m_scroll.GetChangeCnt());
			}
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			break;
		case 2://戻る
			m_dialog_close = true;
			TortezaMenuData.SetDetailPrevMode(0);
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			break;
		}
	}
	
	private void DialogSortManager(int num)
	{
        // Runs on every frame the dialog is open. Sort buttons 0 to 11 show sprite i, except the
        // current key, which shows i+12. For example, with m_sort = 3 the Hp button shows sprite
        // 15.
        for(int i = 0; i < (int)eSort.SortTypeCnt; i++)
        {
            if(i != m_sort)
            {
                m_dialog_tbl[c_DIALOG_SORT].SetSprite(i, 0, i);
            }
            else
            {
                m_dialog_tbl[c_DIALOG_SORT].SetSprite(i, 0, i+(int)eSort.SortTypeCnt);
            }
        }
		switch(num)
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
			// Choosing the key already in use just closes the dialog, without re-sorting or
			// playing a sound.
			if(m_sort != num)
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
		case (int)eSort.Set:
			m_dialog_close = true;
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			break;
		// Covers -1, meaning nothing was pressed this frame.
		default:
			break;
		}
	}
	
    private void OpenCheckDialog(int id)
	{
	    m_dialog = true;
        m_dialog_state = 1;
        m_dialog_open = true;
        m_scroll.MoveStop();

        m_dialog_tbl[c_DIALOG_SELECT_CHECK].SetCanvas(m_canvas);
	    m_dialog_tbl[c_DIALOG_SELECT_CHECK].SetSprite(0, 0, 0);
        m_dialog_tbl[c_DIALOG_SELECT_CHECK].SetSprite(1, 0, 1);
        m_dialog_tbl[c_DIALOG_SELECT_CHECK].SetSprite(2, 0, 2);

        // m_card_temp keeps this card for later use in DialogSelectManager, which reads it through
        // m_select_id.
        int texno = TortezaMenuData.GetCardTexNo(m_list_buf[id]);
        m_card_temp = TortezaMenuData.GetCard(m_list_buf[id]);
        m_dialog_tbl[c_DIALOG_SELECT_CHECK].SetSprite(m_card_list.GetCardSprite(texno, false), 0);
        string[] str_tbl = {
	    	LanrarelTextTable.GetText(eTextTblYt.no) + m_card_temp.OrderNo.ToString("D4"),
			m_card_temp.Name,
			LanrarelTextTable.GetText(eTextTblYt.limit) + m_card_temp.OverLv + LanrarelTextTable.GetText(eTextTblYt.slash) + "<size=19>" + m_card_temp.OverMaxLv + "</size>\n" + LanrarelTextTable.GetText(eTextTblYt.lv_space) + m_card_temp.Lv + LanrarelTextTable.GetText(eTextTblYt.slash) + "<size=19>" + m_card_temp.MaxLv + "</size>\n" + LanrarelTextTable.GetText(eTextTblYt.skill_lv) + m_card_temp.SkillLv + LanrarelTextTable.GetText(eTextTblYt.slash) + "<size=19>" + m_card_temp.SkillMaxLv + "</size>\n" + LanrarelTextTable.GetText(eTextTblYt.hp) + m_card_temp.Hp + "\n" + LanrarelTextTable.GetText(eTextTblYt.power) + m_card_temp.Power + "\n" + LanrarelTextTable.GetText(eTextTblYt.appeal) + m_card_temp.Appeal,
		};
        // Cards with a maximum skill level of 0 get the same stats text without the skill-level
        // line.
        if(m_card_temp.SkillMaxLv == 0)
        {
            str_tbl[2] = LanrarelTextTable.GetText(eTextTblYt.limit) + m_card_temp.OverLv + LanrarelTextTable.GetText(eTextTblYt.slash) + "<size=19>" + m_card_temp.OverMaxLv + "</size>\n" + LanrarelTextTable.GetText(eTextTblYt.lv_space) + m_card_temp.Lv + LanrarelTextTable.GetText(eTextTblYt.slash) + "<size=19>" + m_card_temp.MaxLv + "</size>\n" + LanrarelTextTable.GetText(eTextTblYt.hp) + m_card_temp.Hp + "\n" + LanrarelTextTable.GetText(eTextTblYt.power) + m_card_temp.Power + "\n" + LanrarelTextTable.GetText(eTextTblYt.appeal) + m_card_temp.Appeal;
        }
        m_dialog_tbl[c_DIALOG_SELECT_CHECK].SetTextTable(str_tbl);
	    m_dialog_tbl[c_DIALOG_SELECT_CHECK].TextEnable(false);
        
        SerTokkouVisible(m_card_temp.CardID);
	}
	
	private void BaseButtonEnable(bool state)
	{
        for(int i = 0; i < m_chara_btn_tbl.Length; i++)
        {
        	m_chara_btn_tbl[i].Enabled = state;
        }
        for(int i = 0; i < m_ui_btn_tbl.Length; i++)
        {
        	m_ui_btn_tbl[i].Enabled = state;
        }
        // Disabling touches only the buttons. Re-enabling also calls the scroll view's own button
        // setup.
        if(state)
        {
            m_scroll.setBtnEnable();
        }
	}
	
	/// <summary>
	/// Sorts card objects with CardSortValu and then maps each one back to its id by reference
	/// equality, scanning the whole buffer. This is quadratic in the card count, and if two ids
	/// yield the same card object, the later id wins. The method also overwrites m_card_temp.
	/// </summary>
	private int[] ListSort(int sortType)
	{
        int i,j;
        System.Collections.Generic.List<TortezaCard> card_list = new System.Collections.Generic.List<TortezaCard>();
        for(i = 0; i < m_list_buf.Length; i++)
        {
            card_list.Add(TortezaMenuData.GetCard(m_list_buf[i]));
        }
	    int[] id_buf = new int[m_list_buf.Length];
        // List.Sort is not stable, so cards that compare equal may swap order between sorts.
        card_list.Sort((TortezaCard a,TortezaCard b)=>{ return LanrarelCommonFunction.CardSortValu(a, b, sortType);});
        for(i = 0; i < m_list_buf.Length; i++)
        {
            for(j = 0; j < m_list_buf.Length; j++)
            {
                m_card_temp = TortezaMenuData.GetCard(m_list_buf[j]);
                if(card_list[i] == m_card_temp)
                {
                    id_buf[i] = m_list_buf[j];
                }
            }
        }
        return id_buf;
	}
	
	private void TutorialWebView()
    {
        // チュートリアルON?OFF
        // チュートリアルOFFの場合はチュートリアルは飛ばしていきなり画面開始
        string url;
        TortezaMenuData.eTutorialInitFlg type = TortezaMenuData.eTutorialInitFlg.skill;
        bool isWebView = TortezaMenuData.GetTutorialWebview(type);
        // The page is opened only while the tutorial flag reports not shown. The flag is then set
        // through SetTutorialWebview with the same type.
        if(!isWebView)
        {
            url = TortezaMenuData.GetTutorialUrl(type);
            m_web_view.SetURL(url);
            m_web_view.SetButtonNum(1, false);
            m_web_view.SetText(0, TortezaTextTable.GetText(eTextTbl.close));
            m_web_view.SetButtonClose(true);
            m_web_view.Open();
            
            TortezaMenuData.SetTutorialWebview(type);
        }
    }

    /// <summary>
    /// Shows and plays effect 0 on the confirm dialog if the card id appears in the event card
    /// table; otherwise the effect is hidden. A null table counts as no match.
    /// </summary>
    private void SerTokkouVisible(int cardId)
	{
		int[] list = LanrarelCommonFunction.GetEventCardIdTbl();
		if(list != null)
		{
			for(int i = 0; i < list.Length; i++)
			{
				if(list[i] == cardId)
				{
		    		m_dialog_tbl[c_DIALOG_SELECT_CHECK].setAeVisible(0, true);
					m_dialog_tbl[c_DIALOG_SELECT_CHECK].PlayAe(0);
					return;
				}
			}
		}
		m_dialog_tbl[c_DIALOG_SELECT_CHECK].setAeVisible(0, false);
	}
}
