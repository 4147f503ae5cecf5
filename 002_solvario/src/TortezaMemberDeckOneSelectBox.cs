/*
 * Lets the player pick one owned card to fill, swap into or clear one slot of the current deck, or
 * to open a card's detail flow. Init reads the deck, the selected slot, the card table and the
 * sort order from TortezaMenuData, builds the card buttons and hands them to m_scroll. Touch
 * callbacks only record which button was hit, and Calc handles them on a later pass. Calc also
 * drives the sort and check dialogs through the m_dialog, m_dialog_open and m_dialog_close flags,
 * and polls the deck server request started by ButtonHit or DialogSelectManager. A failed request
 * restores the deck from m_deck_id_backup, and a successful one sets m_out_wait_flg so the flow
 * leaves toward m_next_flow_no.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using talvanex;

/// <summary>
/// カードボックスから１つ選択
/// </summary>
public class TortezaMemberDeckOneSelectBox : TortezaFlowBase
{
    //-------------------------------------------------
    // enum
    //-------------------------------------------------
    // ソートタイプ
    private enum eSort { Favorite, Get, Limit, Hp, Sp, Ap, Level, No, Attribute, Member, Oshi, Rare, Set, SortTypeCnt = 12 }

    // ボタン
    private const int c_BUTTON_SORT = 0;
    /// <summary>
    /// Index 1 of both m_ui_btn_tbl and m_btn_base_tbl is the button that clears the selected slot;
    /// Init and InAnimeStartCalc hide it when the slot may not be emptied.
    /// </summary>
    private const int c_BUTTON_CHARA_OUT = 1;

    // ダイアログ
    private const int c_DIALOG_SORT = 0;
    /// <summary>
    /// These index m_dialog_tbl and are held in m_dialog_state; Calc sends the dialog's PushNum to
    /// DialogSortManager or DialogSelectManager by this value.
    /// </summary>
    private const int c_DIALOG_SELECT_CHECK = 1;

    private const int c_CHECK_SELECT = 0;
    private const int c_CHECK_DATA = 1;
    private const int c_CHECK_RETURN = 2;

    //-------------------------------------------------
    // public変数
    //-------------------------------------------------
    // 一段目
    public CguiBase m_in_out;
    public CguiBase m_board;
    // 二段目
    public LanrarelDialog[] m_dialog_tbl;
    /// <summary>
    /// Each entry opens in InAnimeStartCalc; any entry still playing a fixed animation delays both
    /// dialog opening and the exit animation.
    /// </summary>
    public CguiBtnBase[] m_btn_base_tbl;
    public TortezaSpriteChangeList[] m_sprite_change_tbl;
    public prironor.ui.BelvevexUIButtonAdvanced[] m_ui_btn_tbl;
    public TortezaTextBase[] m_text_object;

    /// <summary>
    /// Holds one instantiated card button per entry of m_chara_btn_parent, in the same order; the
    /// three component tables below are filled from it index by index.
    /// </summary>
    GameObject[] m_object_list;

    public LanrarelScrollView m_scroll;

    CguiBtnBase[] m_chara_btn_base_tbl;
    /// <summary>
    /// Click and long-press handlers on these pass the button's visible index, not the list index;
    /// m_scroll.getProgress is added later.
    /// </summary>
    prironor.ui.BelvevexUIButtonAdvanced[] m_chara_btn_tbl;

    /// <summary>
    /// True while a sort or check dialog is pending, open or closing; Calc returns early while it
    /// is set, so scroll taps and navigation are not handled.
    /// </summary>
    bool m_dialog;

    // 三段目
    GameObject[] m_switch_object;

    public GameObject m_chara_btn_base;
    public GameObject[] m_chara_btn_parent;

    protected LanrarelCard[] m_chara_card_tbl;

    TortezaCardList m_card_list;

    /// <summary>
    /// Info dialog for cards that can't be placed; m_dialog_win_f is set when it opens and cleared
    /// in Calc once GetTouchResult returns 0.
    /// </summary>
    public TortezaDialogManager m_dialog_win;
    protected bool m_dialog_win_f;

    //-------------------------------------------------
    // protected変数
    //-------------------------------------------------
    protected int[] m_next_tbl;
    /// <summary>
    /// Index into m_list_buf of the chosen card, that is, the tapped visible index plus the scroll
    /// progress.
    /// </summary>
    protected int m_select_id;
    /// <summary>
    /// Sort type, 0 to 11, shared with TortezaMenuData through GetSort and SetSort.
    /// </summary>
    protected int m_sort;

    protected int m_dialog_state;
    protected int m_card_cnt;
    protected int m_card_cnt_max;

    /// <summary>
    /// Card table values shown in the scroll, in the current sort order; they are passed to
    /// TortezaMenuData.GetCard, GetCardTexNo and GetTableNoToId.
    /// </summary>
    protected int[] m_list_buf;

    /// <summary>
    /// Scratch card; ListSort overwrites it, so it only holds the dialog's card after
    /// OpenCheckDialog or CharaButtonHitManage has set it.
    /// </summary>
    protected TortezaCard m_card_temp;

	protected TortezaDeck m_deck;

	/// <summary>
	/// Card data IDs per slot of the edited deck, 0 for an empty slot; the same array is written
	/// back into m_deck.IdTbl after each change.
	/// </summary>
	protected long[] m_deck_id_array;
	/// <summary>
	/// A copy is taken before each change is sent to the server, and Calc restores it if the
	/// response reports failure.
	/// </summary>
	private long[] m_deck_id_backup;

	/// <summary>
	/// One-based deck number; every deck access through TortezaMenuData uses m_select_deck_no - 1.
	/// </summary>
	protected int m_select_deck_no;
	/// <summary>
	/// Slot of m_deck_id_array being edited, read from the OneSelectNo select parameter.
	/// </summary>
	protected int m_select_deck_card_no;
    /// <summary>
    /// Count of filled slots, computed once in Init and used to decide whether the clear button is
    /// offered.
    /// </summary>
    protected int m_select_deck_cnt;

    /// <summary>
    /// Set when a deck change has been sent; while it is true, Calc polls the response and does
    /// nothing else until a result arrives.
    /// </summary>
    protected bool m_connect_deck;
    protected bool m_connect_retry;

	/// <summary>
	/// These ask Calc to open or close the current dialog once no button animation is in the way.
	/// </summary>
	protected bool m_dialog_open;
	protected bool m_dialog_close;

    // 押した場所
    private int m_push_id = -1;
    // 長押しした場所
    private int m_long_press_id = -1;

    //--------------------------------------------------
    // 初期化
    //--------------------------------------------------
    public override void Init()
    {
		base.Init();

        m_sort = TortezaMenuData.GetSort();

		m_card_list = TortezaCardListAsset.GetCardList();

		// ボタンリストの作成
		m_list_buf = TortezaMenuData.GetCardTbl();

		// 編成データ
		// デッキの初編成
		m_select_deck_no = TortezaMenuData.UseDeckNo;
		// The slot to edit and the deck come from values set by the flow that opened this one.
		m_select_deck_card_no = TortezaMenuData.GetSelectParam( (int)TortezaMenuData.eSelectParam.OneSelectNo );
		m_deck = TortezaMenuData.GetDeckDic( m_select_deck_no - 1);
		m_deck_id_array = m_deck.IdTbl;

		// デッキ接続
		m_connect_deck = false;
        // デッキ接続リトライ
        m_connect_retry = false;

        int i;

        int len;

		// ジャンプ先フロー番号格納
		len = int.Parse( m_data_str_tbl[2] );
		if( len > 0 ){
            m_next_tbl = new int[ len ];

            for( i = 0; i < len; i++ ){
                int index = 3 + i;
                m_next_tbl[ i ] = int.Parse( m_data_str_tbl[ index ] );
            }
        }

        // ソートボタン初期化
        m_sprite_change_tbl[c_BUTTON_SORT].m_sprite_change_list[0].SetSprite( m_sort );

        // ボタン初期化
        if( m_ui_btn_tbl != null ){
            for( i = 0; i < m_ui_btn_tbl.Length; i++ ){
                // Each button reports its own index, which ButtonHit matches against c_BUTTON_SORT
                // and c_BUTTON_CHARA_OUT.
                m_ui_btn_tbl[ i ].AddInputDelegate<int>( prironor.ui.eEventType.CLICK, ButtonHit, i );
            }
        }

        // カードオブジェクトの生成
        m_object_list = new GameObject[m_chara_btn_parent.Length];

        for (i = 0; i < m_chara_btn_parent.Length; i++)
        {
            // One copy of the card button prefab is made per parent slot and placed at the
            // parent's origin.
            GameObject card_obj = GameObject.Instantiate(m_chara_btn_base) as GameObject;
            card_obj.transform.parent = m_chara_btn_parent[i].transform;
            card_obj.transform.localPosition = new Vector3(0f, 0f, 0f);

            m_object_list[i] = card_obj;            
        }

        // カードコンポーネント取得
        m_chara_btn_base_tbl = new CguiBtnBase[m_object_list.Length];
        m_chara_btn_tbl = new prironor.ui.BelvevexUIButtonAdvanced[m_object_list.Length];

        m_chara_card_tbl = new LanrarelCard[ m_object_list.Length ];


        for( i = 0; i < m_object_list.Length; i++ ){
            m_chara_btn_base_tbl[i] = m_object_list[i].GetComponent<CguiBtnBase>();
            m_chara_btn_tbl[i] = m_object_list[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();

            m_chara_card_tbl[ i ] = m_object_list[ i ].GetComponent< LanrarelCard >();
        }

        if( m_chara_btn_tbl != null ){
            for( i = 0; i < m_chara_btn_tbl.Length; i++ ){
                // These handlers only record the index; Calc calls CharaButtonHitManage or
                // CharaBtnLongPress later, after m_scroll.Calc has run in that frame.
                m_chara_btn_tbl[ i ].AddInputDelegate<int>( prironor.ui.eEventType.CLICK, CharaButtonHitNo, i );
                m_chara_btn_tbl[ i ].AddInputDelegate<int>( prironor.ui.eEventType.LONGPRESS, CharaButtonHit2, i );
            }
        }
		
		// CalcPlane is called on buttons 4 to 7 and 20 to 23, so at least 24 card button parents
		// are required.
		for( i = 4; i < 8; i++ ){
			m_chara_btn_tbl[ i ].CalcPlane();
		}
		for( i = 20; i < 24; i++ ){
			m_chara_btn_tbl[ i ].CalcPlane();
		}

		// プリセット編成用ボタンリスト編集
		prironor.ui.BelvevexUIButtonAdvanced[] pre_btn_list = new prironor.ui.BelvevexUIButtonAdvanced[2];
		
		// Buttons handed to m_scroll.SetSwitchElement: card button 4 at index 0 and the clear
		// button at index 1.
		pre_btn_list[1] = m_ui_btn_tbl[ 1 ];
		pre_btn_list[0] =  m_chara_btn_tbl[ 4 ];
		
		// 編成配列をＹｔ内部のIDに置き換え
		int[] onedeck_member = new int[ m_deck_id_array.Length ];
		for( i = 0; i < m_deck_id_array.Length; i++ ){
			if( m_deck_id_array[ i ] != 0 ){
				m_select_deck_cnt ++;
				onedeck_member[ i ] = m_list_buf[ TortezaMenuData.GetCardIdToNo( m_deck_id_array[ i ] ) ];
			}else{
				onedeck_member[ i ] = -1;
			}
		}
		
		// リスト配列並び替え
		m_list_buf = ListSort (m_sort);

		// カード所持数
		m_card_cnt = TortezaMenuData.GetCardCnt ();
		m_card_cnt_max = TortezaMenuData.GetCardMax ();

        // The scroll spans the larger of owned count and capacity, so 80 owned with capacity 100
        // gives 100 positions; the tap handlers skip the empty ones by comparing with
        // m_list_buf.Length.
        if( m_card_cnt > m_card_cnt_max ){
            m_scroll.Length = m_card_cnt;
        }else{
            m_scroll.Length = m_card_cnt_max;
        }
		
		// スクロールビュー初期化
		m_scroll.SetElement( m_chara_btn_tbl );
		m_scroll.SetDeckTblAndSelect( m_deck_id_array, m_select_deck_card_no );
		m_scroll.setOneDeckMember( onedeck_member );
		m_scroll.setListBuf( m_list_buf );
        m_scroll.SetCardList( m_chara_card_tbl );
		
		// 立ち絵切替ボタン
		if( TortezaMenuData.UseDeckNo == 1 ){
            if( m_select_deck_cnt > 1 && m_deck_id_array[ m_select_deck_card_no ] != 0 ){
				m_scroll.SetSwitchElement( pre_btn_list );
			}else{
				m_ui_btn_tbl[ 1 ].SetActive( false );
				m_scroll.m_first_change = false;
			}
		}else{
			if( m_select_deck_cnt > 0 && m_deck_id_array[ m_select_deck_card_no ] != 0 ){
				m_scroll.SetSwitchElement( pre_btn_list );
			}else{
				m_ui_btn_tbl[ 1 ].SetActive( false );
				m_scroll.m_first_change = false;
			}
		}
		
        // スクロールビュー初期化
		m_scroll.setCardList(m_card_list, LanrarelScrollView.eType.Chara, true);
		
		m_dialog_open = false;
		m_dialog_close = false;

        // フロー開始ダイアログ
        if (TortezaMenuData.GetDetailPrevMode() != 1)
        {
            m_dialog = false;
            m_scroll.setBtnEnable();
        }else{
            // 詳細からチェクダイアログ
            m_select_id = Array.IndexOf( m_list_buf, TortezaMenuData.GetDetailCardId() );
            if( m_select_id >= 0 ){
                OpenCheckDialog( m_select_id );
            }else{
                m_dialog = false;
                m_scroll.setBtnEnable();
            }
        }
		
		// テキスト編集
		string[] tex_list = { 
            LanrarelTextTable.GetText( eTextTblYt.shoji ),
            m_card_cnt + LanrarelTextTable.GetText(eTextTblYt.slash) + m_card_cnt_max
        };
		
		// All text objects are created, but only the first two get text: the owned label, and the
		// owned count, slash text and capacity. The count turns red when owned exceeds capacity.
		for( i = 0; i < m_text_object.Length; i++ ){
			m_text_object[i].SetCanvasParentFalse( true );
			m_text_object[i].CreateText( 0.0f );
			m_text_object[i].m_ofs_pos += new Vector3( 0.0f, 0.0f, -10.0f );
		}
		
		for( i = 0; i < 2; i++ ){
			m_text_object[i].SetText( tex_list[i] );
		}
		
		if( m_card_cnt > m_card_cnt_max ){
			m_text_object[1].SetColor( Color.red );
		}else{
			m_text_object[1].SetColor( Color.white );
		}
		
		m_scroll.setListBuf( m_list_buf );
		// Restores the scroll position saved in ScrollPos before leaving for the detail flow,
		// which is 0 after a placement.
		m_scroll.SetProgress( TortezaMenuData.GetSelectParam( ( int )TortezaMenuData.eSelectParam.ScrollPos ) );
        m_scroll.ObjectListUpdate();

        m_sprite_change_tbl[ c_BUTTON_SORT ].m_sprite_change_list[ 0 ].SetSprite( m_sort );

        m_dialog_win_f = false;
    }

    //------------------------------------------
    // 入場演出開始
    //------------------------------------------
    protected override void InAnimeStartCalc()
    {
        int i;

        // Every button opens first, then the clear button closes again under the same rule Init
        // uses to hide it.
        if( m_btn_base_tbl != null ){
            for( i = 0; i < m_btn_base_tbl.Length; i++ ){
                m_btn_base_tbl[ i ].Open();
            }

			// 立ち絵切替ボタン
			if( TortezaMenuData.UseDeckNo == 1 ){
				if( m_select_deck_cnt == 1 ){
					m_btn_base_tbl[ 1 ].Close();
				}else{
					if( m_deck_id_array[ m_select_deck_card_no ] == 0 ){
						m_btn_base_tbl[ 1 ].Close();
					}
				}
			}else{
				if( m_deck_id_array[ m_select_deck_card_no ] == 0 ){
					m_btn_base_tbl[ 1 ].Close();
				}
			}
        }

        if( m_chara_btn_base_tbl != null ){
            for( i = 0; i < m_chara_btn_base_tbl.Length; i++ ){
                m_chara_btn_base_tbl[ i ].Open();
            }
        }

        m_in_out.Open();

        m_scroll.SetActive( true );

        // Mode 2 hands over to InAnimeWaitCalc, which moves to mode 3 once m_in_out reaches idle.
        m_mode = 2;
    }

    //------------------------------------------
    // 入場演出処理中
    //------------------------------------------
    protected override void InAnimeWaitCalc()
    {
        if( m_in_out.state == eGuiState.idle ){
            m_mode = 3;
        }
    }

    //------------------------------------------
    // 退場演出開始
    //------------------------------------------
    protected override void OutAnimeStartCalc()
    {
        int i;

        // The exit waits while any base button, card button or dialog button plays its fixed
        // animation; m_mode stays unchanged so the check repeats on a later call.
        bool play_f = true;

        for( i = 0; i < m_btn_base_tbl.Length; i++ ){
            if( m_btn_base_tbl[ i ].IsFixAnim() ){
                play_f = false;
            }
        }

        for( i = 0; i < m_chara_btn_base_tbl.Length; i++ ){
            if( m_chara_btn_base_tbl[ i ].IsFixAnim() ){
                play_f = false;
            }
        }

        for( i = 0; i < m_dialog_tbl.Length; i++ ){
            if( m_dialog_tbl[ i ].BtnFixIsPlay() ){
                play_f = false;
            }
        }

        if( play_f ){
			
			TitleClose();

            // A dialog still open at exit, such as the check dialog after a placement, closes
            // together with the screen.
            if( m_dialog ){
                m_dialog_tbl[ m_dialog_state ].Close();
            }

            m_in_out.Close();

            // Mode 6 makes OutAnimeWaitCalc wait for m_in_out to reach non, then set mode 7.
            m_mode = 6;
        }
    }

    //--------------------------------------------------
    // 退場演出処理中
    //--------------------------------------------------
    protected override void OutAnimeWaitCalc()
    {
        if( m_in_out.state == eGuiState.non ){
            m_mode = 7;
        }
    }

    //--------------------------------------------------
    // ボタンヒットチェック
    //--------------------------------------------------
    public void ButtonHit( int no )
    {
		print( "no:" + no );

        switch( no ){
        // ソートダイアログ
        case c_BUTTON_SORT:

            // This only requests the dialog; Calc opens it once no button animation is running.
            if( !m_dialog ){
                m_dialog_state = c_DIALOG_SORT;
                m_dialog = true;
                m_dialog_open = true;

                m_scroll.MoveStop();

                m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
            }

            break;

        // カード選外
        case c_BUTTON_CHARA_OUT:

            // The return flow is set now, but m_out_wait_flg is only set by Calc once the server
            // accepts the change; on failure the backup is restored and the screen stays.
            m_next_flow_no = m_prev_flow_no;

                // The backup is taken before the slot is zeroed, so Calc can copy it back.
                m_deck_id_backup = (long[])m_deck_id_array.Clone();
                m_deck_id_array[ m_select_deck_card_no ] = 0;
                m_deck.IdTbl = m_deck_id_array;
                TortezaMenuData.ChangeDeckData(m_select_deck_no - 1, m_deck);
				
				m_connect_deck = true;
				m_connect.DeckResponse ();

            m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );

            break;

        default:
            break;
        }
    }

	/// <summary>
	/// キャラボタン タッチコールバックセット
	/// </summary>
	/// <param name="no">No.</param>
	private void CharaButtonHitNo( int no )
	{
		// 押した場所記録用
        m_push_id = no;
	}

	/// <summary>
	/// キャラボタン タッチ時の処理
	/// </summary>
	/// <param name="no">No.</param>
	public void CharaButtonHitManage( int no )
	{
        // Taps are ignored while the scroll is moving.
        if( m_scroll.MoveCheck() ){
            return;
        }

		// 表示対応したプログレス値を足す
        no += m_scroll.getProgress();

        // no is the visible button index, and adding m_scroll.getProgress gives the list index, so
        // button 3 at progress 8 selects m_list_buf[11]. Indices at or past m_list_buf.Length are
        // empty scroll positions and are ignored.
        m_select_id = no;
		
		// リストの数が押せないボタンを除外する
        if( m_list_buf.Length > m_select_id )
		{
	        // カード情報を取得
	        m_card_temp = TortezaMenuData.GetCard( m_list_buf[ m_select_id ] );

			// A card whose DeckEnable is false only gets an info dialog and is not placed.
			if( !m_card_temp.DeckEnable ){
				m_dialog_win.SetDialogType( 0 );
				m_dialog_win.SetButtonType( 1 );
				
				m_dialog_win.SetTitle( 0 );
				m_dialog_win.SetButtonTex( 0, 0 );
				
				m_dialog_win.SetTextCanvasParentFalse( true );
				m_dialog_win.SetText( LanrarelTextTable.GetText( eTextTblYt.deck_not_type ) );
				m_dialog_win.Open();
				
				m_dialog_win_f = true;
				
				return;
			}

            // A card is rejected when its CardID matches a member in another slot. It is allowed
            // when that member is the very same card (same data ID, which DialogSelectManager then
            // swaps) or sits in the slot being edited (which is replaced); either allowed case
            // ends the search.
            for( int i = 0; i < m_deck_id_array.Length; i++ ){
                if( m_deck_id_array[ i ] != 0 ){
                    TortezaCard temp_card = TortezaMenuData.GetCardInId( m_deck_id_array[ i ] );
                    
                    if( temp_card.CardID == m_card_temp.CardID ){
                        if( m_deck_id_array[ i ] == TortezaMenuData.GetTableNoToId( m_list_buf[ m_select_id ] )){
                            break;
                        }
                        
                        if( i == m_select_deck_card_no ){
                            break;
                        }
                        
						m_dialog_win.SetDialogType( 0 );
						m_dialog_win.SetButtonType( 1 );
						
						m_dialog_win.SetTitle( 0 );
						m_dialog_win.SetButtonTex( 0, 0 );
						
						m_dialog_win.SetTextCanvasParentFalse( true );
						m_dialog_win.SetText( LanrarelTextTable.GetText( eTextTblYt.deck_already ) );
						m_dialog_win.Open();
						
						m_dialog_win_f = true;
						
						return;
                    }
                }
            }

	        // With no rejection, the check dialog offers placing, detail or cancel.
	        if( !m_dialog ){
		        OpenCheckDialog(m_select_id);

		        m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
	        }
        }
	}

	/// <summary>
    /// 立絵長押し情報を受け取る
    /// </summary>
    public void CharaButtonHit2( int no )
    {
        // Only recorded here; Calc passes it to CharaBtnLongPress.
        m_long_press_id = no;
    }

	/// <summary>
	/// 立絵の長押し処理
	/// </summary>
	/// <param name="no">No.</param>
    public void CharaBtnLongPress( int no )
    {
        // Ignored while scrolling or once the flow is already leaving.
        if( m_scroll.MoveCheck() || m_out_wait_flg ){
            return;
        }

        // 表示対応したプログレス値を足す
        no += m_scroll.getProgress();

        m_select_id = no;
        if( m_list_buf.Length > m_select_id ){                                        // リストの数が押せないボタンを除外する
            m_scroll.SetActive( false );

            // A long press goes straight to the detail flow at m_next_tbl[6]. Detail mode 0 keeps
            // Init from reopening the check dialog on return, and the scroll position is saved so
            // Init can restore it.
            m_next_flow_no = m_next_tbl[ 6 ];

            m_out_wait_flg = true;

            TortezaMenuData.SetDetailPrevMode( 0 );

            TortezaMenuData.SetDetailCardId( m_list_buf[ m_select_id ] );

            TortezaMenuData.SetSelectParam(TortezaMenuData.eSelectParam.ScrollPos, m_scroll.GetChangeCnt());
        }
    }

    //--------------------------------------------------
    // 計算
    //--------------------------------------------------
    protected override void Calc()
    {
        int i;

        bool next_f = false;

        // The hit check runs first each frame, but its result is only used at the end, when no
        // dialog or request is pending.
        int btn_hit_no = HitCheck();

		// Card textures in the scroll are refreshed once the card list reports an update.
		if( m_card_list.CheckUpdate() ){
			m_scroll.CardTexUpdate();
		}
		
		if( m_connect_deck ){
			int result = m_connect.GetResponseResult();

			// A negative result means no response yet, so Calc returns for this frame without
			// handling dialogs or input.
			if( result >= 0 ){
				if( result != 0 ){
					Debug.Log( "deck success" );
					
					// On success the flow leaves toward the m_next_flow_no that was set before the
					// request.
					m_connect_deck = false;
					m_out_wait_flg = true;
					
					List<int> card_remove_stop = new List<int> ();
					TortezaDeck dic_deck = null;
					TortezaCard temp_card = null;

					// Collects the distinct CardIDs used by the six decks and hands them to
					// SetNotRemoveId; when UserEnable is false, the values 1 to 6 are added
					// instead.
					for (int id = 0; id < 6; id++) {
                        if (TortezaMenuData.UserEnable) {
                            dic_deck = TortezaMenuData.GetDeckDic (id);

                            for (i = 0; i < dic_deck.IdTbl.Length; i++) {
                                if (dic_deck.IdTbl[i] != 0) {
                                    temp_card = TortezaMenuData.GetCardInId (dic_deck.IdTbl[i]);

                                    if (!card_remove_stop.Contains (temp_card.CardID)) {
                                        card_remove_stop.Add (temp_card.CardID);
                                    }
                                }
                            }
                        } else {
                            card_remove_stop.Add (id + 1);
                        }
					}

                    // In tutorial mode, six further fixed IDs are added to the same list.
                    if( TortezaMenuData.TutorialFlg ){
						card_remove_stop.Add( 133 );
						card_remove_stop.Add( 134 );
						card_remove_stop.Add( 135 );
						card_remove_stop.Add( 136 );
						card_remove_stop.Add( 137 );
						card_remove_stop.Add( 138 );
					}

					m_card_list.SetNotRemoveId (card_remove_stop.ToArray ());
				}else{
					Debug.Log( "deck error" );

					// On error the deck returns to the backup both locally and in TortezaMenuData,
					// and the scroll is refreshed; m_out_wait_flg stays unset, so the screen
					// remains.
					m_connect_deck = false;
					if( m_deck_id_backup != null ){
						Array.Copy( m_deck_id_backup, m_deck_id_array, m_deck_id_array.Length );
						m_deck.IdTbl = m_deck_id_array;
						TortezaMenuData.ChangeDeckData(m_select_deck_no - 1, m_deck);
						m_scroll.ObjectListUpdate();
					}
				}
			}else{
				return;
			}
		}

        // The info dialog flag is cleared once its button has been touched.
        if( m_dialog_win_f && m_dialog_win.GetTouchResult() == 0 ){
            m_dialog_win_f = false;
        }

		if( m_dialog ){
			// Opening waits until no base or card button plays a fixed animation; then the dialog
			// opens and all screen buttons are disabled.
			if( m_dialog_open ){
				bool play_f = true;
				
				// ボタンが演出中のものがあったら押せないようにする
				for( i = 0; i < m_btn_base_tbl.Length; i++ ){
					if( m_btn_base_tbl[ i ].IsFixAnim() ){
						play_f = false;
					}
				}
				
				// 立ち絵のボタンが演出中にもおせないように
				for( i = 0; i < m_chara_btn_base_tbl.Length; i++ ){
					if( m_chara_btn_base_tbl[ i ].IsFixAnim() ){
						play_f = false;
					}
				}
				
				if( play_f ){
					m_dialog_tbl[ m_dialog_state ].Open();
					
					BaseButtonEnable( false );
					
					m_dialog_open = false;
				}
			}else if( m_dialog_close ){
				// Closing waits for the dialog's own button animation, then re-enables the screen
				// buttons and clears m_dialog.
				if( !m_dialog_tbl[ m_dialog_state ].BtnFixIsPlay() ){
					m_dialog_tbl[ m_dialog_state ].Close();
					BaseButtonEnable( true );
					
					m_dialog_close = false;
					
					m_dialog = false;
				}
			}else{
				// While the dialog is open, the pressed entry is sent to the handler for this
				// dialog type and then reset with PushInit, so each press is handled once; the
				// frame ends here.
				int push_id = m_dialog_tbl[ m_dialog_state ].PushNum();
				
				switch(  m_dialog_state ){
				case c_DIALOG_SORT:
					DialogSortManager( push_id );
					break;
					
				case c_DIALOG_SELECT_CHECK:
					DialogSelectManager( push_id );
					break;
					
				}
				
				m_dialog_tbl[ m_dialog_state ].PushInit();
				
				return;
			}
		}
		
		// At most one recorded touch is handled per frame, a tap before a long press; the other
		// stays recorded for a later frame.
		m_scroll.Calc();
		if( m_push_id != -1 ){
			CharaButtonHitManage( m_push_id );
			m_push_id = -1;
		}else if( m_long_press_id != -1 ){
			CharaBtnLongPress( m_long_press_id );
			m_long_press_id = -1;
		}
		// A tap may have just opened the check dialog, which blocks navigation for this frame.
		if( m_dialog ){
			return;
		}

        // 遷移ボタン
        if( btn_hit_no >= 0 && !m_out_wait_flg )
        {
            // Hit numbers 0 to 5 index m_next_tbl and are skipped when they lead to this same
            // flow, 9999 returns to the previous flow, and any other value is used directly as a
            // flow number. For example, hit 2 with m_next_tbl[2] = 15 sets m_next_flow_no to 15.
            if( btn_hit_no >= 0 && btn_hit_no < 6 )
            {
                // 遷移先フローが同じ場合は遷移しない
                if( m_next_tbl[ btn_hit_no ] != m_this_flow_no )
                {
                    m_next_flow_no = m_next_tbl[ btn_hit_no ];
                    next_f = true;
                }
            }
            else if( btn_hit_no == 9999 ){
                // 戻る
                m_next_flow_no = m_prev_flow_no;
                next_f = true;
            }
            else
            {
                m_next_flow_no = btn_hit_no;
                next_f = true;
            }

            if( next_f ){
                m_out_wait_flg = true;
            }
        }
    }

    //---------------------------------------------------
    // ヒットチェック
    //---------------------------------------------------
    private int HitCheck()
    {
        // ソートボタン以外
        int hit_no = -1;

        // Checks the first seven m_main_btn_scr entries in order and returns the first
        // non-negative hit number, or -1 when none was hit.
        for( int i = 0; i < 7; i++ ){
            int temp = m_main_btn_scr[ i ].GetHitNo();
            
            if( temp >= 0 ){
                hit_no = temp;
                break;
            }
        }

        return hit_no;
    }

    //---------------------------------------------------
    // メンバー配置選択ダイアログ
    //---------------------------------------------------
    void DialogSelectManager( int num )
    {
        // Each call fills the dialog's first sprite with the card image if that sprite is still
        // null.
        if( m_dialog_tbl[1].CheckNullSprite( 0 ) ){
            m_dialog_tbl[ 1 ].SetSprite( m_card_list.GetCardSprite( TortezaMenuData.GetCardTexNo( m_list_buf[ m_select_id ] ), false ), 0 );
        }
		
        switch( num ){
        // 配置
        case 0:
            // The flow returns to the previous one after the server accepts the deck; the dialog
            // is left open and closes with the exit animation.
            m_next_flow_no = m_prev_flow_no;

            TortezaMenuData.SetDetailPrevMode( 0 );

            TortezaMenuData.SetDetailCardId( m_list_buf[ m_select_id ] );

            // パーティー入れ替え判定
            int i;

            // 編成に入っている中から一致する物を探す
            long select_card_id;

            bool change_f = false;

            // データIDを使う編成を保持したとき変更
            select_card_id = TortezaMenuData.GetTableNoToId( m_list_buf[ m_select_id ] );

            for( i = 0; i < m_deck_id_array.Length; i++ ){
                if( m_deck_id_array[ i ] == select_card_id ){
                    change_f = true;
                    break;
                }
            }

            // Backup for Calc to restore if the server rejects the change.
            m_deck_id_backup = (long[])m_deck_id_array.Clone();

            if( change_f ){
                select_card_id = m_deck_id_array[ i ];

                m_deck_id_array[ i ] = m_deck_id_array[ m_select_deck_card_no ];
                m_deck_id_array[ m_select_deck_card_no ] = select_card_id;

                m_deck.IdTbl = m_deck_id_array;
                TortezaMenuData.ChangeDeckData(m_select_deck_no - 1, m_deck);
            }else{
				m_deck_id_array[ m_select_deck_card_no ] = TortezaMenuData.GetTableNoToId( m_list_buf[ m_select_id ] );
				m_deck.IdTbl = m_deck_id_array;
                TortezaMenuData.ChangeDeckData(m_select_deck_no - 1, m_deck);
            }

			m_connect_deck = true;
			m_connect.DeckResponse();
            
            m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
			
			// The saved scroll position is reset, so the next visit starts at progress 0.
			TortezaMenuData.SetSelectParam(TortezaMenuData.eSelectParam.ScrollPos, 0);
            
            break;

        // 強化
        case 1:
            // Detail mode 1 makes Init reopen this check dialog for the same card on return, and
            // the scroll position is saved.
            m_scroll.SetActive( false );
            
            m_next_flow_no = m_next_tbl[ 6 ];

            m_out_wait_flg = true;

            TortezaMenuData.SetDetailPrevMode( 1 );

            TortezaMenuData.SetDetailCardId( m_list_buf[ m_select_id ] );
            
            m_dialog_close = true;
            

            m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
            
            TortezaMenuData.SetSelectParam(TortezaMenuData.eSelectParam.ScrollPos, m_scroll.GetChangeCnt());
            
            break;

        case 2:
            // Cancel closes the dialog, and detail mode 0 keeps it from reopening on a later Init.
            m_dialog_close = true;

            TortezaMenuData.SetDetailPrevMode( 0 );

            m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
            break;

        default:
            break;
        }
    }

    //---------------------------------------------------
    // ソートダイアログ
    //---------------------------------------------------
    void DialogSortManager( int num )
    {
        int i;

        // Each call redraws the 12 sort entries: entry i shows sprite i, and the current sort
        // shows sprite i + 12, so with m_sort 3, entry 3 uses sprite 15.
        for( i = 0; i < ( int )eSort.SortTypeCnt; i++ ){
            if( i != m_sort ){
                m_dialog_tbl[ c_DIALOG_SORT ].SetSprite( i, 0, i );
            }else{
                m_dialog_tbl[ c_DIALOG_SORT ].SetSprite( i, 0, i + ( int )eSort.SortTypeCnt );
            }
        }

        switch( num ){
        case 0:
        case 1:
        case 2:
        case 3:
        case 4:
        case 5:
        case 6:
        case 7:
        case 8:
        case 9:
        case 10:
        case 11:
            // 変更なし
            if( m_sort != num ){
                // Entries 0 to 11 pick a sort type, and picking the current one only closes the
                // dialog. A new one is saved, the sort icon is updated, and m_list_buf is
                // re-sorted and passed to the scroll.
                m_sort = num;

                TortezaMenuData.SetSort( m_sort );

                m_sprite_change_tbl[ c_BUTTON_SORT ].m_sprite_change_list[0].SetSprite( m_sort );

                // リストバッファ並び替え
                m_list_buf = ListSort( num );

                // 並び替えたリストを渡す
                m_scroll.setListBuf( m_list_buf );

                m_scroll.ObjectListUpdate();
            }

            
            m_dialog_close = true;

            m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
            break;

        // Entry 12 closes the dialog without a change.
        case 12:
            m_dialog_close = true;

            m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
            break;

        default:
            break;	
        }
    }
	
	//---------------------------------------------------
	// チェックダイアログ開く
	//---------------------------------------------------
	void OpenCheckDialog( int id )
	{
		// Only sets the flags; Calc opens the dialog once no button animates.
		m_dialog = true;
		m_dialog_state = c_DIALOG_SELECT_CHECK;
		
		m_dialog_open = true;
		
		m_scroll.MoveStop();

        m_dialog_tbl[ c_DIALOG_SELECT_CHECK ].SetCanvas( m_canvas );

		m_dialog_tbl[ c_DIALOG_SELECT_CHECK ].SetSprite( 0, 0, 0 );
		m_dialog_tbl[ c_DIALOG_SELECT_CHECK ].SetSprite( 1, 0, 1 );
		m_dialog_tbl[ c_DIALOG_SELECT_CHECK ].SetSprite( 2, 0, 2 );
		
		int card_tex = TortezaMenuData.GetCardTexNo( m_list_buf[ id ] );
		m_card_temp = TortezaMenuData.GetCard( m_list_buf[ id ] );
		m_dialog_tbl[ c_DIALOG_SELECT_CHECK ].SetSprite( m_card_list.GetCardSprite( card_tex, false ), 0 );
		// The texts are the number padded to four digits (7 gives 0007), the name, and a stats
		// block where each maximum is wrapped in a size 19 rich-text tag.
		string[] check_tex_tbl = {
			LanrarelTextTable.GetText( eTextTblYt.no ) + m_card_temp.OrderNo.ToString( "D4" ),
			m_card_temp.Name,
            LanrarelTextTable.GetText( eTextTblYt.limit ) + m_card_temp.OverLv +LanrarelTextTable.GetText( eTextTblYt.slash ) +"<size=19>"+ m_card_temp.OverMaxLv +"</size>" +
            "\n" + LanrarelTextTable.GetText( eTextTblYt.lv_space ) + m_card_temp.Lv + LanrarelTextTable.GetText( eTextTblYt.slash ) + "<size=19>" + m_card_temp.MaxLv + "</size>" +
            "\n" + LanrarelTextTable.GetText( eTextTblYt.skill_lv ) + m_card_temp.SkillLv + LanrarelTextTable.GetText( eTextTblYt.slash ) + "<size=19>" + m_card_temp.SkillMaxLv + "</size>" +
			"\n" + LanrarelTextTable.GetText( eTextTblYt.hp )+ m_card_temp.Hp + "\n" + LanrarelTextTable.GetText( eTextTblYt.power ) + m_card_temp.Power + "\n"+ LanrarelTextTable.GetText( eTextTblYt.appeal ) + m_card_temp.Appeal
		};
		if( m_card_temp.SkillMaxLv == 0 ) {	//スキルレベルが無いカードはスキルレベルが出無いようにする
			check_tex_tbl[2] = LanrarelTextTable.GetText( eTextTblYt.limit ) + m_card_temp.OverLv + LanrarelTextTable.GetText( eTextTblYt.slash ) + "<size=19>" + m_card_temp.OverMaxLv + "</size>" +
				"\n" + LanrarelTextTable.GetText( eTextTblYt.lv_space ) + m_card_temp.Lv + LanrarelTextTable.GetText( eTextTblYt.slash ) + "<size=19>" + m_card_temp.MaxLv + "</size>" +
				"\n" + LanrarelTextTable.GetText( eTextTblYt.hp )+ m_card_temp.Hp  + "\n" + LanrarelTextTable.GetText( eTextTblYt.power ) + m_card_temp.Power + "\n"+ LanrarelTextTable.GetText( eTextTblYt.appeal ) + m_card_temp.Appeal;
		}
		m_dialog_tbl[ c_DIALOG_SELECT_CHECK ].SetTextTable( check_tex_tbl );
		m_dialog_tbl[ c_DIALOG_SELECT_CHECK ].TextEnable( false );

        // Shows the event effect when the card is in the event card table.
        SerTokkouVisible( m_card_temp.CardID );
	}

    //-----------------------------------------
    // ボタンの有効無効設定
    //-----------------------------------------
    void BaseButtonEnable( bool state )
    {
        // Every card and screen button is turned on or off together; when enabling,
        // m_scroll.setBtnEnable runs after them.
        for( int i = 0; i < m_chara_btn_tbl.Length; i++ ){
            m_chara_btn_tbl[ i ].Enabled = state;
        }

        for( int i = 0; i < m_ui_btn_tbl.Length; i++ ){
            m_ui_btn_tbl[ i ].Enabled = state;
        }

        if( state ){
            m_scroll.setBtnEnable();
        }
    }

    //-----------------------------------------
    // リスト配列を前詰め
    //-----------------------------------------
    private void ListArrange( long[] list )
    {
        // Moves non-zero entries to the front in their order and zeros to the end, in place. For
        // example, {0, 5, 0, 7}: at i = 0 it takes 5, giving {5, 0, 0, 7}, then at i = 1 it takes
        // 7, giving {5, 7, 0, 0}.
        for( int i = 0; i < list.Length; i++ ){
            if( list[ i ] == 0 ){
                for( int j = i; j < list.Length; j++ ){
                    if( list[ j ] != 0 ){
                        list[ i ] = list[ j ];
                        list[ j ] = 0;
                        break;
                    }
                }
            }
        }
    }

    //-----------------------------------------
    // リストの並び替えを行う
    //-----------------------------------------
    private int[] ListSort(int sortType)
    {
        int i, j;
        
        // Loads the card for each table value, sorts those cards with
        // LanrarelCommonFunction.CardSortValu for sortType, then maps each sorted card back to its
        // table value.
        List<TortezaCard> list = new List<TortezaCard>();

        for (i = 0; i < m_list_buf.Length; i++) {
            list.Add(TortezaMenuData.GetCard(m_list_buf[i]));
        }

        int[] sortedList = new int[m_list_buf.Length];

        // List.Sort is not stable, so cards that compare equal may come out in any order.
        list.Sort((a, b) => {
			return LanrarelCommonFunction.CardSortValu(a, b, sortType);
		});

        // Matching compares cards with == and scans all of m_list_buf for each position, and the
        // last match wins; the scan also leaves m_card_temp set to the card of the last table
        // value.
        for (i = 0; i < m_list_buf.Length; i++) {
            for (j = 0; j < m_list_buf.Length; j++) {
                m_card_temp = TortezaMenuData.GetCard(m_list_buf[j]);
                
                if (list[i] == m_card_temp) {
                    sortedList[i] = m_list_buf[j];
                }
            }
        }

        return sortedList;
    }
	
	private void SerTokkouVisible( int cardId )
	{
		// Shows and plays effect 0 of the check dialog when cardId is in the event card table, and
		// hides it otherwise, including when the table is null.
		int[] temp_tok_list = LanrarelCommonFunction.GetEventCardIdTbl();
		if( temp_tok_list != null ){
			for( int i = 0; i < temp_tok_list.Length; i ++ ){
				if( temp_tok_list[ i ] == cardId ){
					m_dialog_tbl[ c_DIALOG_SELECT_CHECK ].setAeVisible(0, true );
					m_dialog_tbl[ c_DIALOG_SELECT_CHECK ].PlayAe(0);
					return;
				}
			}
		}
		
		m_dialog_tbl[ c_DIALOG_SELECT_CHECK ].setAeVisible(0, false );
	}
}
