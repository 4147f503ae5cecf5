/*
 * Shows the owned cards in a scrolling grid of cloned buttons. The player can re-sort them through
 * a sort dialog, tap a card to open a check dialog, or long-press a card to jump straight to the
 * card detail flow. Init loads the card id table and the saved sort, builds the transition table
 * from m_data_str_tbl, clones one button per parent slot and hands those buttons to the scroll
 * view. Button callbacks only record an id or set flags, and Calc consumes them once per frame
 * after the scroll has updated. Calc also drives the dialog through its open, input and close
 * phases, each gated on button animations. Leaving sets m_next_flow_no and m_out_wait_flg, and the
 * base flow's out-animation steps then advance m_mode to 6 and 7.
 */
using System.Collections.Generic;
using UnityEngine;
using prironor.ui;

public class TortezaFlowCardBoxSelect : TortezaFlowBase
{
	private const int c_BUTTON_SORT = 0;
	private const int c_BUTTON_CHARA_OUT = 1;

	/// <summary>
	/// Indices into m_dialog_tbl and the values of m_dialog_state; Calc's input switch uses them to
	/// pick DialogSortManager or DialogSelectManager.
	/// </summary>
	private const int c_DIALOG_SORT = 0;
	private const int c_DIALOG_SELECT_CHECK = 1;
	
	/// <summary>
	/// Values passed to TortezaMenuData.SetDetailPrevMode. The check dialog's YES path passes
	/// c_CHECK_RETURN, while the long-press path passes a literal 0, the same value as
	/// c_CHECK_DATA.
	/// </summary>
	private const int c_CHECK_DATA = 0;
	private const int c_CHECK_RETURN = 1;
	
	/// <summary>
	/// Values match the sort dialog's push numbers. Favorite through Rare (0 to 11) are sort types
	/// and Set (12) only closes the dialog. SortTypeCnt is pinned to 12, so it shares its value
	/// with Set.
	/// </summary>
	enum eSort
	{
		Favorite = 0,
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
	};	
	
	public CguiBase m_in_out;			// 挿入フレーム
	public CguiBase m_board;			// 掲示板
	
	// ダイアログ
	public LanrarelDialog[]						m_dialog_tbl;

	// ボタンリスト
	public CguiBtnBase[]		m_btn_base_tbl;
	public TortezaSpriteChangeList[]		m_sprite_change_tbl;
	public BelvevexUIButtonAdvanced[]	m_ui_btn_tbl;
	public TortezaTextBase[]		m_text_object;
	
	/// <summary>
	/// Button clones created in Init, one per entry of m_chara_btn_parent, in the same order.
	/// </summary>
	private GameObject[] m_object_list;
	
	// リストスクロール
	public LanrarelScrollView	m_scroll;
	
	private CguiBtnBase[]	m_chara_btn_base_tbl;	// 武将ボタンのベース
	private BelvevexUIButtonAdvanced[]	m_chara_btn_tbl;	// 武将UIボタン
	private bool		m_dialog;				// ダイアログの開閉状態	

	// スイッチオブジェ
	private GameObject[]	m_switch_object;
	
	/// <summary>
	/// -1 means no press is pending; the click and long-press callbacks store a slot index here,
	/// and Calc handles it and resets it to -1.
	/// </summary>
	private int		m_push_id = -1;
	private int		m_long_press_id = -1;
	
	public GameObject m_chara_btn_base;
	public GameObject[] m_chara_btn_parent;
	
	private TortezaCardList m_card_list;
	
	protected LanrarelCard[]		m_chara_card_tbl;			// 被写体テクスチャ

	/// <summary>
	/// Indices 0 to 5 map the main buttons to flows, and index 6 is the card detail flow, so the
	/// table needs at least seven entries.
	/// </summary>
	protected int[]			m_next_tbl;					// 行き先テーブル

	protected int			m_select_id;				// 選択ID
	protected int			m_sort;						// ソートタイプ
	protected int			m_dialog_state;				// ダイアログの状態
	
	protected int			m_card_cnt;						// カードの所持数
	protected int			m_card_cnt_max;					// カードの所持数のMAX値
	
	/// <summary>
	/// Card ids in display order; a scroll slot index plus the scroll progress indexes into this
	/// array.
	/// </summary>
	protected int[]			m_list_buf;
	
	/// <summary>
	/// Also overwritten by ListSort, so it holds the selected card only from OpenCheckDialog until
	/// the next sort.
	/// </summary>
	protected TortezaCard		m_card_temp;					// カード情報一時保存
	
	/// <summary>
	/// m_dialog_open and m_dialog_close are phase flags inside an open dialog; when both are false,
	/// Calc treats the dialog as taking input.
	/// </summary>
	protected bool			m_dialog_open;
	protected bool			m_dialog_close;
	
	//=========================================================================
	//	初期化
	//=========================================================================
	public override void Init()
	{
		//		/フロー基底
		base.Init();
		
		m_card_list = TortezaCardListAsset.GetCardList();
		
		// ListSort reads m_list_buf, so the id table must be loaded before the saved sort is
		// applied to it.
		m_list_buf = TortezaMenuData.GetCardTbl();
		m_sort = TortezaMenuData.GetSort();
		m_list_buf = ListSort(m_sort);

		int ii;
		int len;
		int len5;
		
		// 遷移先テーブル
		len = int.Parse( m_data_str_tbl[2] );	// データテーブル長取得
		
		// m_data_str_tbl[2] holds the entry count and the entries follow from index 3; with len 7,
		// strings 3 to 9 fill m_next_tbl[0] to [6].
		if( len > 0 )
		{
			m_next_tbl = new int[len];	// 遷移テーブル作成
			for( ii = 0; ii < len; ii++ )
			{
				len5 = 3 + ii;
				m_next_tbl[ii] = int.Parse( m_data_str_tbl[len5] );
			}
		}	

		// Shows the icon for the restored sort type on the sort button.
		m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(m_sort);
		
		// ボタンリスト
		if( m_ui_btn_tbl != null )
		{
			for( ii = 0; ii < m_ui_btn_tbl.Length; ii++ )
			{
				// The table index is passed back as no; ButtonHit acts only on 0.
				m_ui_btn_tbl[ii].AddInputDelegate( prironor.ui.eEventType.CLICK, ButtonHit, ii );
			}
		}

		m_object_list = new GameObject[m_chara_btn_parent.Length];
		// スクロールさせるボタンの作成
		for(ii = 0; ii < m_chara_btn_parent.Length; ii++ )
		{
			// Clones the template under each parent and resets its local position to the parent's
			// origin.
			GameObject o = GameObject.Instantiate(m_chara_btn_base);
			o.transform.parent = m_chara_btn_parent[ii].transform;
			o.transform.localPosition = new Vector3(0,0,0);
			m_object_list[ii] = o;
		}

		m_chara_btn_base_tbl = new CguiBtnBase[m_object_list.Length];	// カード写真ボタンのリスト
		m_chara_btn_tbl = new BelvevexUIButtonAdvanced[m_object_list.Length];
		m_chara_card_tbl = new LanrarelCard[m_object_list.Length];
		
		for( ii = 0; ii < m_object_list.Length; ii++ )
		{
			// The three component arrays share indices with m_object_list, so slot ii's button,
			// base and card image line up with the index the callbacks report.
			m_chara_btn_base_tbl[ii] = m_object_list[ii].GetComponent<CguiBtnBase>();
			m_chara_btn_tbl[ii] = m_object_list[ii].GetComponent<BelvevexUIButtonAdvanced>();
			m_chara_card_tbl[ii] = m_object_list[ii].GetComponent<LanrarelCard>();
		}
		
		// ボタンリスト
		if( m_chara_btn_tbl != null )
		{
			for( ii = 0; ii < m_chara_btn_tbl.Length; ii++ )
			{
				// ボタン
				m_chara_btn_tbl[ii].AddInputDelegate( prironor.ui.eEventType.CLICK, CharaButtonHitNo, ii );
				m_chara_btn_tbl[ii].AddInputDelegate( prironor.ui.eEventType.LONGPRESS, CharaButtonHit2, ii );
			}
		}

		// カード所持数取得
		m_card_cnt = TortezaMenuData.GetCardCnt();	//カードの所持数
		m_card_cnt_max = TortezaMenuData.GetCardMax();	//所持数上限
		
		// スクロールリスト
		if( m_card_cnt > m_card_cnt_max )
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

		m_scroll.setCardList(m_card_list,LanrarelScrollView.eType.Chara,true);
		
		// Only slots 4 to 7 and 20 to 23 get CalcPlane, which requires at least 24 parent slots.
		m_chara_btn_tbl[4].CalcPlane();
		m_chara_btn_tbl[5].CalcPlane();
		m_chara_btn_tbl[6].CalcPlane();
		m_chara_btn_tbl[7].CalcPlane();
		
		m_chara_btn_tbl[20].CalcPlane();
		m_chara_btn_tbl[21].CalcPlane();
		m_chara_btn_tbl[22].CalcPlane();
		m_chara_btn_tbl[23].CalcPlane();
		
		// テキスト（画面上部カード所持数）
		string[] card_cnt_text = {
			talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.shoji),
			m_card_cnt + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + m_card_cnt_max
		};
		
		for( ii = 0; ii < m_text_object.Length; ii++ )
		{
			m_text_object[ii].SetCanvasParentFalse(true);
			m_text_object[ii].CreateText();
			// Every text object is pushed 10 units toward negative z.
			m_text_object[ii].m_ofs_pos += new Vector3(0,0,-10);
		}
		
		// 所持数が上限を超えている場合は赤くする
		if( m_card_cnt > m_card_cnt_max )
		{
			// Text object 1 shows count/max and turns red when the count exceeds the cap.
			m_text_object[1].SetColor(Color.red);
		}
		else
		{
			m_text_object[1].SetColor(Color.white);
		}
		
		// Only the first two text objects receive text, from card_cnt_text.
		for( ii = 0; ii < 2; ii++ )
		{
			m_text_object[ii].SetText(card_cnt_text[ii]);
		}

		m_dialog_open = false;
		m_dialog_close = false;
		
		m_dialog = false;
		
		m_scroll.setBtnEnable();	// ボタンのActive設定
		// Restores the scroll change count that the detail paths save in select param 5, so
		// returning from card detail keeps the list position.
		m_scroll.SetProgress( TortezaMenuData.GetSelectParam(5) );	// 変化値を補正					
		m_scroll.ObjectListUpdate();
	}
	
	//=========================================================================
	//	内部処理
	//=========================================================================

	// イン・初回
	protected override void InAnimeStartCalc()
	{
		//ボタンリストスケール初期化（開く）
		if( m_btn_base_tbl != null )
		{
			for( int ii = 0; ii < m_btn_base_tbl.Length; ii++ )
			{
				m_btn_base_tbl[ii].Open();
			}
		}
		
		if( m_chara_btn_base_tbl != null )
		{
			for( int ii = 0; ii < m_chara_btn_base_tbl.Length; ii++ )
			{
				m_chara_btn_base_tbl[ii].Open();
			}
		}
		
		// アイテムインアニメーション
		m_in_out.Open();
		m_scroll.SetActive(true);
		// Hands control to the base flow's wait state, which calls InAnimeWaitCalc.
		m_mode = 2;
	}

	// イン・アニメーション終了待ち
	protected override void InAnimeWaitCalc()
	{
		if( m_in_out.state == eGuiState.idle )
		{
			m_mode = 3;
		}
	}
	
	// アウト・アニメ開始
	protected override void OutAnimeStartCalc()
	{
		// ダイアログの状態チェック
		bool fix = true;

		int ii;

		// ボタンアニメーションが止まっているかチェック
		for( ii = 0; ii < m_btn_base_tbl.Length; ii++ )
		{
			// IsFixAnim being true counts as still animating; this method is re-run each frame
			// until every button and dialog has stopped.
			if( m_btn_base_tbl[ii].IsFixAnim() )
			{
				fix = false;
			}
		}

		for ( ii = 0; ii < m_chara_btn_base_tbl.Length; ii++ )
		{
			if ( m_chara_btn_base_tbl[ii].IsFixAnim() )
			{
				fix = false;
			}
		}

		// ダイアログのアニメーションが止まっているかチェック
		for ( ii = 0; ii < m_dialog_tbl.Length; ii++ )
		{
			if (m_dialog_tbl[ii].BtnFixIsPlay() )
			{
				fix = false;
			}
		}
		
		// すべてのアニメーションが停止
		if( fix ) 
		{
			// アイテムアウトアニメーション再生
			TitleClose();
			// Closes a dialog that is still open along with the frame.
			if( m_dialog )
			{
				m_dialog_tbl[m_dialog_state].Close();
			}
			m_in_out.Close();
			m_mode = 6;
		}
	}
	
	// アウト・アニメ終了待ち
	protected override void OutAnimeWaitCalc()
	{
		// アウトアニメーション終了を待つ
		if( m_in_out.state == eGuiState.non )
		{
			m_mode = 7;
		}
	}
	
	// ボタン処理
	public void ButtonHit( int no )
	{
		// Only the sort button is handled; a second press while any dialog is up is ignored. The
		// dialog itself opens later in Calc, once button animations stop.
		switch( no )
		{
		case c_BUTTON_SORT:
			// ダイアログ開く
			if( !m_dialog )
			{
				m_dialog_state = c_DIALOG_SORT;
				m_dialog = true;

				m_dialog_open = true;
				// Halts scroll motion.
				m_scroll.MoveStop();

				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
			}
			break;
		}	
	}
	
	//カードclickへの処理割り当て
	public void CharaButtonHitManage( int no )
	{
		// Taps are ignored while the list is still scrolling.
		if( m_scroll.MoveCheck() ){ return; }	// 動作中処理しない
						
		// Converts the visible slot to a list index: slot 3 with progress 8 selects
		// m_list_buf[11].
		no += m_scroll.getProgress();	//  スクロールの移動値を適用
		m_select_id = no;
		
		// Slots beyond the owned cards (padding up to the cap) fall outside m_list_buf and are
		// ignored, as are taps while a dialog is open.
		if( m_list_buf.Length > m_select_id && !m_dialog )
		{
			OpenCheckDialog( m_select_id );
						
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
		}
	}
	//リンクボタン
	private void CharaButtonHitNo(int no)
	{
		// Only records the slot; Calc processes it after m_scroll.Calc so the progress is current.
		m_push_id = no;
	}
	public void CharaButtonHit2(int no)
	{
		m_long_press_id = no;
	}
	//リンクロングView
	public void CharaBtnLongPress(int no)
	{
		// Unlike a tap, a long press is also refused once the screen is already leaving.
		if( m_scroll.MoveCheck() || m_out_wait_flg ){ return; }	// 動作中処理しない

		no += m_scroll.getProgress();
		m_select_id = no;
		
		if( m_list_buf.Length > m_select_id)
		{
			m_scroll.SetActive(false);
			// Saves the scroll change count that Init restores through SetProgress.
			TortezaMenuData.SetSelectParam(5, m_scroll.GetChangeCnt() );
			// 移動先の設定
			m_next_flow_no = m_next_tbl[6];	// カード詳細フローへ移動する
			m_out_wait_flg = true;
			TortezaMenuData.SetDetailPrevMode(0);
			TortezaMenuData.SetDetailCardId(m_list_buf[m_select_id]);
		}
	}
	
	// 決定ボタン処理
	protected override void Calc()
	{
		int ii;
		bool tmp = false;
		
		// ボタンチェック
		int no = HitCheck();
		
		// スクロールリストのサムネ更新
		if( m_card_list.CheckUpdate() )
		{
			m_scroll.CardTexUpdate();
		}

		// ダイアログが開いている場合分岐処理
		if( m_dialog )
		{
			// Open phase: waits until no base or card button is animating, then opens the dialog
			// and disables the screen's buttons.
			if( m_dialog_open )
			{
				// 全ボタンのアニメーションが停止中なら開く
				bool flag_open = true;
					
				for( ii = 0; ii < m_btn_base_tbl.Length; ii++ )
				{
					if( m_btn_base_tbl[ii].IsFixAnim() )
					{
						flag_open = false;
					}
				}
				
				for( ii = 0; ii < m_chara_btn_base_tbl.Length; ii++ )
				{
					if( m_chara_btn_base_tbl[ii].IsFixAnim() )
					{
						flag_open = false;
					}
				}

				if( flag_open )
				{
					m_dialog_tbl[m_dialog_state].Open();
					BaseButtonEnable(false);

					m_dialog_open = false;
				}
			}
			else if( m_dialog_close )
			{
				// Close phase: waits until the dialog's button animation stops before closing it
				// and re-enabling buttons.
				if ( !m_dialog_tbl[m_dialog_state].BtnFixIsPlay() )
				{
					m_dialog_tbl[m_dialog_state].Close();
					BaseButtonEnable(true);
					
					m_dialog_close = false;
					m_dialog = false;
				}
			}
			else
			{
				// ダイアログ入力対応
				int num = m_dialog_tbl[m_dialog_state].PushNum();
				switch( m_dialog_state )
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

		// Reached when no dialog is up or the dialog is opening or closing, so the scroll keeps
		// updating then.
		m_scroll.Calc();

		// A click wins over a long press in the same frame; the long press id is kept and handled
		// on the next frame.
		if (m_push_id != -1 )
		{
			CharaButtonHitManage(m_push_id);
			m_push_id = -1;
		}
		else if( m_long_press_id != -1 )
		{
			CharaBtnLongPress(m_long_press_id);
			m_long_press_id = -1;
		}

		// A tap handled above may have just opened the check dialog, so transitions are skipped
		// this frame.
		if( m_dialog )
		{
			return;
		}
		
		// ページ遷移
		if( no >= 0 && !m_out_wait_flg )
		{
			if( no >= 0 && no < 6 )
			{
				if( m_next_tbl[no] != m_this_flow_no )
				{
					m_next_flow_no = m_next_tbl[no];
					tmp = true;
				}
			}
			// 9999BackNext;
			else if( no == 9999 )
			{
				m_next_flow_no = m_prev_flow_no;
				tmp = true;
			}
			else
			{
				m_next_flow_no = no;
				tmp = true;
			}
			if( tmp )
			{
				m_out_wait_flg = true;
			}
		}
	}
	
	//=========================================================================
	//	内部関数
	//=========================================================================

	// ボタンヒットのチェック
	private int HitCheck()
	{
		int no = -1;
		int ii;
		
		// Polls the first seven main button scripts; the first non-negative hit wins.
		for( ii = 0; ii < 7; ii++ )
		{
			int tmp = m_main_btn_scr[ii].GetHitNo();

			if( tmp >= 0 )
			{
				no = tmp;
				break;
			}
		}
		
		return no;
	}
	
	// ダイアログ処理の分岐
	private void DialogSelectManager(int i0)
	{
		// Refills sprite slot 0 with the selected card's image whenever it is empty; this runs on
		// every input frame.
		if( m_dialog_tbl[1].CheckNullSprite(0) )
		{
			m_dialog_tbl[1].SetSprite( m_card_list.GetCardSprite(TortezaMenuData.GetCardTexNo(m_list_buf[m_select_id]),false), 0 );
		}

		switch( i0 )
		{
		// カードデータへ移動
		case (int)LanrarelDialog.eSelect.YES:
			// The transition is set only once, but the sound plays on every YES.
			if( !m_out_wait_flg )
			{
				m_scroll.SetActive(false);
				TortezaMenuData.SetSelectParam(5, m_scroll.GetChangeCnt() );
				
				// 移動先の設定
				m_next_flow_no = m_next_tbl[6];	// カード詳細フローへ移動する
				m_out_wait_flg = true;
				TortezaMenuData.SetDetailPrevMode(c_CHECK_RETURN);
				TortezaMenuData.SetDetailCardId(m_list_buf[m_select_id]);
				
				// Closes the dialog through Calc's close phase while the out animation is pending.
				m_dialog_close = true;
			}
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );
			break;
			
		// 閉じる
		case (int)LanrarelDialog.eSelect.NO:
			m_dialog_close = true;
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );
			break;
		}
	}
	
	// スクロールリストのソート処理
	private void DialogSortManager( int num )
	{
		// Redraws the 12 sort buttons on every input frame; the current sort uses sprite index
		// +12, so with m_sort 3, button 3 shows sprite 15.
		for(int ii = 0; ii < (int)eSort.SortTypeCnt; ii++)
		{
			if(ii!=m_sort)
			{
				m_dialog_tbl[0].SetSprite(ii, 0, ii);	
			}
			else
			{
				m_dialog_tbl[0].SetSprite(ii, 0, ii+(int)eSort.SortTypeCnt);
			}
			
		}
		
		switch( num )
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

			// Choosing the current sort just closes the dialog; any value outside 0 to 12 changes
			// nothing.
			if( m_sort != num )
			{
				m_sort = num;
				TortezaMenuData.SetSort(m_sort);
				m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(m_sort);
								
				// The sort runs on the current m_list_buf order, and the result is stored with
				// SetSort so Init reapplies it.
				m_list_buf = ListSort(num);

				m_scroll.setListBuf( m_list_buf );
				m_scroll.ObjectListUpdate();	

				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );
			}
			m_dialog_close = true;
			break;
		
		case (int)eSort.Set:
			m_dialog_close = true;
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );
			break;
		}
	}

	// 選択確認ダイアログが開かれたときの処理
	private void OpenCheckDialog( int id )
	{
		m_dialog = true;
	
		// Buttons are disabled at once, before Calc's open phase disables them again.
		BaseButtonEnable(!m_dialog);
		
		m_dialog_state = c_DIALOG_SELECT_CHECK;
		m_dialog_open = true;
		m_scroll.MoveStop();
			
		int texNo;
		// Uses m_select_id, which the only caller sets equal to id.
		texNo = TortezaMenuData.GetCardTexNo( m_list_buf[m_select_id] );
		
		m_dialog_tbl[1].SetCanvas(m_canvas);
		
		m_card_temp = TortezaMenuData.GetCard(m_list_buf[m_select_id]);
		m_dialog_tbl[1].SetSprite( m_card_list.GetCardSprite(texNo,false), 0 );
		m_dialog_tbl[1].SetSprite( 0,0,1 );
		m_dialog_tbl[1].SetSprite( 1,0,2 );
		
		// カードデータを作る
		string[] check_text0 = {
			talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.no)+m_card_temp.OrderNo.ToString("D4"),
			m_card_temp.Name,
			talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.limit) + m_card_temp.OverLv + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + "<size=19>" + m_card_temp.OverMaxLv + "</size>" + "\n" +
			talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.lv_space) + m_card_temp.Lv + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + "<size=19>" + m_card_temp.MaxLv + "</size>" + "\n" +
			talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.skill_lv) + m_card_temp.SkillLv + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + "<size=19>" + m_card_temp.SkillMaxLv + "</size>" + "\n" +
			talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.hp) + m_card_temp.Hp + "\n" +
			talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.power) + m_card_temp.Power + "\n" + 
			talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.appeal) + m_card_temp.Appeal
			
		};
		
		// スキルレベルがないとき
		if( m_card_temp.SkillMaxLv == 0 )
		{
			// Without a skill level, entry 2 is rebuilt with the skill line left out.
			check_text0[2] = talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.limit) + m_card_temp.OverLv + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + "<size=19>" + m_card_temp.OverMaxLv + "</size>" + "\n" +
				talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.lv_space) + m_card_temp.Lv + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + "<size=19>" + m_card_temp.MaxLv + "</size>" + "\n" +
					talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.hp) + m_card_temp.Hp + "\n" +
						talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.power) + m_card_temp.Power + "\n" + 
							talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.appeal) + m_card_temp.Appeal ;
		}
		
		// Entries are the order number padded to four digits (7 becomes "0007"), the name, and a
		// stats block whose max values are wrapped in size-19 rich-text tags.
		m_dialog_tbl[1].SetTextTable(check_text0);
		m_dialog_tbl[1].TextEnable(false);
		
		// とくぎ表示の設定
		SerTokkouVisible( m_card_temp.CardID );
	}

	// ボタンのActive設定
	private void BaseButtonEnable(bool state)
	{
		//リンクボタン
		for(int i = 0; i <  m_chara_btn_tbl.Length; i ++)
		{
			m_chara_btn_tbl[i].Enabled = state;
		}
		
		//フローのボタン
		for(int i = 0; i < m_ui_btn_tbl.Length; i ++ )
		{
			m_ui_btn_tbl[i].Enabled = state;
		}

		// Enabling re-applies the scroll view's own per-slot enable state on top of the blanket
		// enable.
		if( state )
		{
			// スクロール
			m_scroll.setBtnEnable();
		}
	}
	
	// ソート処理 TortezaLogicMenu
	private int[] ListSort( int sortType )
	{
		// Sorting goes through card objects using LanrarelCommonFunction.CardSortValu; List.Sort
		// is not stable, so cards that compare equal may change order.
		List<TortezaCard> list = new List<TortezaCard>();
		for(int ii = 0; ii < m_list_buf.Length; ii++)
		{
			list.Add( TortezaMenuData.GetCard( m_list_buf[ii] ) );
		}
		
		int[] listTmp = new int[m_list_buf.Length];
		
		list.Sort( (a,b) => 
		           {
			return LanrarelCommonFunction.CardSortValu( a, b, sortType );
		}
		           );
		
		// Maps each sorted card back to its id by comparing it with == against the card for every
		// id. If the sorted list[0] matches the card for m_list_buf[2], listTmp[0] becomes
		// m_list_buf[2]. This is O(n²) in the card count.
		for(int ii = 0; ii < m_list_buf.Length; ii++)
		{
			for(int jj = 0; jj < m_list_buf.Length; jj++)
			{
				m_card_temp = TortezaMenuData.GetCard( m_list_buf[jj] );
				
				if( list[ii] == m_card_temp )
				{
					listTmp[ii] = m_list_buf[jj];
				}
			}
		}

		return listTmp;
	}
	
	// とくぎの表示
	private void SerTokkouVisible( int cardId )
	{
		// Shows and plays effect 0 when the card id is in the event table; a null table or no
		// match hides it.
		int[] eventCardId = LanrarelCommonFunction.GetEventCardIdTbl();
		
		if( eventCardId != null )
		{
			for(int ii = 0; ii < eventCardId.Length; ii++)
			{
				if ( eventCardId[ii] == cardId )
				{
					m_dialog_tbl[1].setAeVisible(0,true);
					m_dialog_tbl[1].PlayAe(0);

					return;
				}
			}
		}
		
		m_dialog_tbl[1].setAeVisible(0,false);
	}
}
