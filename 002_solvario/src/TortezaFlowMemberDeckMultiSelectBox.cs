/*
 * Runs a deck-editing screen: a scrolling list of owned cards from which up to six are picked into
 * the deck shown in fixed slots. Init builds the slot and list buttons, restores the picks either
 * from the saved deck or from the table kept when the card detail screen was opened, and applies
 * the saved sort. Button delegates only record what was pressed, and Calc acts on it in the next
 * frame. Calc also drives the sort dialog's open and close phases, polls the server reply after
 * confirming, and picks the next flow. m_example_deck, m_deck_card_cnt and m_list_buf are shared
 * state that every path keeps in step.
 */
using UnityEngine;

public class TortezaFlowMemberDeckMultiSelectBox : TortezaFlowBase
{
	#region 変数
	// 定数
	// ボタン
	private const int c_BUTTON_SORT = 0;
	private const int c_BUTTON_RISET = 1;
	private const int c_BUTTON_OK = 2;
	// ダイアログ
	private const int c_DIALOG_SORT = 0;
	private const int c_DIALOG_SELECT_CHECK = 1;
	// チェック
	private const int c_CHECK_SELECT = 0;
	private const int c_CHECK_DATA = 1;
	private const int c_CHECK_RETURN = 2;
	// メンバー最大数
	private const int c_MEMBER_MAX = 6;

	public CguiBase 		m_in_out;
	public CguiBase			m_board;

	/// <summary>
	/// Dialogs indexed by m_dialog_state; index 0 is the sort dialog, the only one Calc handles.
	/// </summary>
	public LanrarelDialog[]		m_dialog_tbl;
	public CguiBtnBase[]	m_btn_base_tbl;	
	public TortezaSpriteChangeList[]	m_sprite_change_tbl;
	
	public prironor.ui.BelvevexUIButtonAdvanced[]		m_ui_btn_tbl;
	
	public TortezaTextBase[]	m_text_object;
	public LanrarelScrollView	m_scroll;

	/// <summary>
	/// Prefab instantiated once per deck slot and once per scroll list position.
	/// </summary>
	public GameObject		m_chara_btn_base;
	/// <summary>
	/// One list button is created under each parent; a button's index is its visible position, not
	/// a card index.
	/// </summary>
	public GameObject[]		m_chara_btn_parent;
	public GameObject[]		m_deck_parent;
	
	/// <summary>
	/// Fetched from the card list asset in Init; it provides sprites and reports when textures need
	/// refreshing.
	/// </summary>
	private TortezaCardList		m_card_list;
	
	/// <summary>
	/// Overlay message window for refused picks; while m_dialog_win_f is set, Calc waits for its OK
	/// before re-enabling buttons.
	/// </summary>
	public TortezaDialogManager	m_dialog_win;

	/// <summary>
	/// Tinted white or gray by BtnColorUpdate, together with enabling or disabling the confirm
	/// button.
	/// </summary>
	public TortezaSpriteColorChange[] m_btn_color_tbl;
	
	// 管理用変数
	// ボタン選択
	private int m_push_id = -1;
	// 長押し
	private int m_long_press_id = -1;
	
	// ダイアログ窓
	protected bool m_dialog_win_f;
	// 次のフロー
	protected int[]	m_next_tbl;
	// ソート状態
	protected int m_sort;
	// ダイアログフラグ
	protected bool m_dialog; // trueならダイアログ枠が開いている

	// ダイアログ No
	// 0:ソートダイアログ
	protected int m_dialog_state;
	
	// 編成デッキ
	protected int[]	m_example_deck;
	
	// 選択placeID
	protected int m_select_id;

	// マスター管理------
	// キャラボタンベース
	protected CguiBtnBase[] m_chara_btn_base_tbl;
	// キャラボタン
	protected prironor.ui.BelvevexUIButtonAdvanced[]	m_chara_btn_tbl;
	// キャラカードスクリプト
	protected LanrarelCard[] m_chara_card_tbl;
	// デッキのオブジェクト
	protected GameObject[]	m_DeckObject;
	// デッキのカードテクスチャ
	protected LanrarelCard[]	m_deck_card;
	// デッキのカード数
	protected int			m_deck_card_cnt;
	// 生成オブジェクト
	protected GameObject[]	m_object_list;
	// カード枚数
	protected int m_card_cnt;
	/// <summary>
	/// The scroll length uses the larger of this and m_card_cnt, so an over-limit collection still
	/// shows every card.
	/// </summary>
	protected int m_card_cnt_max;
	// 一時カード管理用リスト
	protected int[] m_list_buf;
	// 一時カード管理用カード
	protected TortezaCard m_card_temp;
	// デッキ情報
	protected TortezaDeck m_deck;
	
	// 戦力リクエストフラグ
	protected bool		m_connect_deck;
	// デッキのリトライフラグ
	protected bool		m_connect_retry;

	//デッキのグレー
	protected Color32 	m_gray;
	protected Color32 	m_white;
	//ボタンの状態
	protected bool m_dialog_open;
	/// <summary>
	/// m_dialog_open and m_dialog_close are pending phases that Calc finishes once the related
	/// button animations have stopped.
	/// </summary>
	protected bool m_dialog_close;
	#endregion
	
	#region メソッド

	//------
	// Init
	//------
	//* 初期化時に呼ばれます
	public override void Init()
	{
		// The base must run first, because m_data_str_tbl, used below for the next-flow table, is
		// read afterwards.
		base.Init();
		
		// カードリスト
		m_card_list = TortezaCardListAsset.GetCardList();
		
		// 定数
		m_gray = new Color32(128, 128, 128, 255);
		m_white= new Color32(255, 255, 255, 255);
		
		// 初期化
		m_example_deck = new int[6];
		// UseDeckNo is 1-based while GetDeckDic takes a 0-based index, so deck 1 is entry 0.
		m_deck = TortezaMenuData.GetDeckDic(TortezaMenuData.UseDeckNo - 1);
		// Table numbers in display order; at this point they are unsorted, which matters because
		// the deck restore below indexes this array.
		m_list_buf = TortezaMenuData.GetCardTbl();
		m_sort = TortezaMenuData.GetSort();

		m_connect_deck = false;
		
		// 遷移先フロー番号計算
		int i, i2, length;
		// Flow data layout: entry 2 holds the count and entries 3 onward hold the flow numbers, so
		// a count of 7 reads entries 3 to 9.
		length = int.Parse(m_data_str_tbl[2]);	// 遷移先の数
		if(length > 0)
		{
			m_next_tbl = new int[length];
			for(i=0; i<length; i++)
			{
				i2 = 3+i;
				m_next_tbl[i] = int.Parse(m_data_str_tbl[i2]);
			}
		}
		// 3Dボタンテクスチャ設定
		if(m_sprite_change_tbl != null)
		{
			// ソート用
			m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(m_sort);
			// Entry 0 shows the current sort, and each later entry i shows sort i-1; its in-sort
			// cursor uses the sprite (i-1)*2.
			for(i=1; i<m_sprite_change_tbl.Length; i++)
			{
				// ソート後カーソル
				m_sprite_change_tbl[i].m_sprite_change_list[0].SetSprite(i-1);
				m_sprite_change_tbl[i].m_sprite_change_list[1].SetSprite(i-1);
				
				// ソート中カーソル
				m_sprite_change_tbl[i].m_sprite_change_list[2].SetSprite((i-1)*2);	
			}
		}
		// UIボタンにデリゲートを登録
		if(m_ui_btn_tbl != null)
		{
			for(i=0; i<m_ui_btn_tbl.Length; i++)
			{
				// The index i is passed back as the argument of ButtonHit, so array order decides
				// the action: 0 is sort, 1 is clear, 2 is confirm.
				m_ui_btn_tbl[i].AddInputDelegate(prironor.ui.eEventType.CLICK, ButtonHit, i);
			}
		}

		//デッキ設定
		m_DeckObject = new GameObject[m_deck_parent.Length];
		// Each deck slot gets a card display copied from the prefab; its button is disabled, so
		// slots only show the deck and picking happens in the list.
		m_deck_card = new LanrarelCard[m_deck_parent.Length];
		for(i=0; i<m_deck_parent.Length; i++)
		{
			GameObject obj;
			obj = GameObject.Instantiate(m_chara_btn_base) as GameObject;
			obj.transform.parent = m_deck_parent[i].transform;
			obj.transform.localPosition = new Vector3(0f, 0f, 0f);
			obj.transform.localScale = new Vector3(1f, 1f, 1f);
			m_DeckObject[i] = obj;
			m_DeckObject[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>().Enabled = false;
			m_deck_card[i] = m_DeckObject[i].GetComponent<LanrarelCard>();
		}

		//スクロール用ボタン生成
		m_object_list = new GameObject[m_chara_btn_parent.Length];
		
		for(i=0; i<m_chara_btn_parent.Length; i++)
		{
			GameObject obj;
			obj = GameObject.Instantiate(m_chara_btn_base) as GameObject;
			obj.transform.parent = m_chara_btn_parent[i].transform;
			obj.transform.localPosition = new Vector3(0f, 0f, 0f);
			// Copies for the scroll list are only positioned; their scale comes from the prefab
			// and parent.
			m_object_list[i] = obj;
		}

		// キャラオブジェクトのコンポーネント情報取得
		m_chara_btn_base_tbl = new CguiBtnBase[m_object_list.Length];
		m_chara_btn_tbl = new prironor.ui.BelvevexUIButtonAdvanced[m_object_list.Length];
		m_chara_card_tbl = new LanrarelCard[m_object_list.Length];
		for(i=0; i<m_object_list.Length; i++)
		{
			m_chara_btn_base_tbl[i] = m_object_list[i].GetComponent<CguiBtnBase>();
			m_chara_btn_tbl[i] = m_object_list[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
			m_chara_card_tbl[i] = m_object_list[i].GetComponent<LanrarelCard>();
		}
		
		// A tap stores its index for Calc, and a long press stores it separately; neither acts
		// directly.
		if(m_chara_btn_tbl != null)
		{
			for(i=0; i<m_chara_btn_tbl.Length; i++)
			{
				m_chara_btn_tbl[i].AddInputDelegate(prironor.ui.eEventType.CLICK, CharaButtonHitNo, i);
				m_chara_btn_tbl[i].AddInputDelegate(prironor.ui.eEventType.LONGPRESS, CharaButtonHit2, i);
			}
		}
		
		// プレーン計算
		m_chara_btn_tbl[4].CalcPlane();
		m_chara_btn_tbl[5].CalcPlane();
		m_chara_btn_tbl[6].CalcPlane();
		m_chara_btn_tbl[7].CalcPlane();
		m_chara_btn_tbl[16].CalcPlane();
		m_chara_btn_tbl[17].CalcPlane();
		m_chara_btn_tbl[18].CalcPlane();
		m_chara_btn_tbl[19].CalcPlane();
		// 枚数
		m_card_cnt = TortezaMenuData.GetCardCnt();
		m_card_cnt_max = TortezaMenuData.GetCardMax();
		// Example: 130 cards with a limit of 100 gives a length of 130; 40 cards gives 100.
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
		m_scroll.SetSelectList(m_example_deck, 6);
		m_scroll.setCardList(m_card_list, LanrarelScrollView.eType.Chara, true);
		m_scroll.setBtnEnable();

		// デッキを反映
		string[] str = new string[2];
		// Two strings for at most two text objects: a label and a count such as "40/100"; any
		// further text object would index past this array.
		str[0] = talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.shoji);
		str[1] = m_card_cnt.ToString() + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + m_card_cnt_max.ToString();

		// キャラテキスト作成（オーバーレイ表示用）
		for(i=0; i<m_text_object.Length; i++)
		{
			// All texts are created before any is set, so each one exists when SetText runs.
			m_text_object[i].SetCanvasParentFalse(true);
			m_text_object[i].CreateText(0.0f);
			m_text_object[i].m_ofs_pos += new Vector3(0f, 0f, -10f);
		}
		for(i=0; i<m_text_object.Length; i++)
		{
			m_text_object[i].SetText(str[i]);	
		}
		// The count turns red when the collection exceeds its limit.
		if(m_card_cnt > m_card_cnt_max)
		{
			m_text_object[1].SetColor(Color.red);
		}
		else
		{
			m_text_object[1].SetColor(Color.white);
		}
		
		m_dialog_win_f = false;
		
		m_connect_retry = false;	// 念のため

		if(m_DeckObject != null)
		{
			for(i=0; i<m_DeckObject.Length; i++)
			{
				m_DeckObject[i].GetComponent<CguiBase>().Open();
			}
			DeckInit();
			
			//デッキ情報更新
			int motoi = 0;
			int deck_cnt = 0;
			// Mode 1 means the screen is returning from the card detail screen, so the unsaved
			// picks stored on long press are restored instead of the saved deck.
			if(TortezaMenuData.GetDetailPrevMode() != 1)
			{
				long[] list;
				list = m_deck.IdTbl;
				for(i=0; i<list.Length; i++)
				{
					if(list[i] != 0)
					{
						m_card_temp = TortezaMenuData.GetCardInId(list[i]);
						m_deck_card[i].SetCard(m_card_list.GetCardSprite(m_card_temp.CardID - 1, false));	// スプライト設定
						m_deck_card[i].SetLevelNumber(m_card_temp.Lv, m_card_temp.MaxLv);	// レベル数値設定
						// Saved IDs are turned into table numbers through the unsorted m_list_buf,
						// which is why sorting happens only after this block.
						m_example_deck[i] = m_list_buf[TortezaMenuData.GetCardIdToNo(list[i])];
						deck_cnt++;
					}
					else
					{
						m_deck_card[i].InitCard();
						m_example_deck[i] = -1;
					}
					m_DeckObject[i].SetActive(true);
				}
				m_deck_card_cnt = deck_cnt;
				m_scroll.SetSelectList(m_example_deck, 6);
				m_scroll.ObjectListUpdate();
			}
			else
			{
				// Holds -1 for empty slots, matching the m_example_deck convention.
				m_example_deck = TortezaMenuData.GetDestCardTbl();
				for(i=0; i<m_example_deck.Length; i++)
				{
					if(m_example_deck[i] != -1)
					{
						motoi = TortezaMenuData.GetCardTexNo(m_example_deck[i]);
						m_card_temp = TortezaMenuData.GetCard(m_example_deck[i]);
						m_deck_card[i].SetCard(m_card_list.GetCardSprite(motoi, false));	// スプライト設定
						m_deck_card[i].SetLevelNumber(m_card_temp.Lv, m_card_temp.MaxLv);	// レベル数値設定
						deck_cnt++;
					}
					else
					{
						m_deck_card[i].InitCard();
					}
					m_DeckObject[i].SetActive(true);
				}
				m_deck_card_cnt = deck_cnt;
				m_scroll.SetSelectList(m_example_deck, 6);
			}
		}
		// Sorting happens after the restore, then the scroll position saved on long press is
		// reapplied.
		m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(m_sort);
		m_list_buf = ListSort(m_sort);
		m_scroll.setListBuf(m_list_buf);
		m_scroll.SetProgress(TortezaMenuData.GetSelectParam(5));
		m_scroll.ObjectListUpdate();
		
		//ボタンの色
		BtnColorUpdate();
	}

	//-----------
	// 演出用関数
	//-----------
	//* インアニメ計算時に呼ばれます
	protected override void InAnimeStartCalc()
	{
		// Opens every button and the frame, shows the list, and moves to mode 2, which then waits
		// for the frame to become idle.
		if(m_btn_base_tbl != null)
		{
			for(int i=0; i<m_btn_base_tbl.Length; i++)
			{
				m_btn_base_tbl[i].Open();
			}
		}
		if(m_chara_btn_base_tbl != null)
		{
			for(int i=0; i<m_chara_btn_base_tbl.Length; i++)
			{
				m_chara_btn_base_tbl[i].Open();
			}
		}
		
		m_in_out.Open();
		m_board.Open();
		m_scroll.SetActive(true);
		m_mode = 2;
		
	}
	//* インアニメ待機時に呼ばれます
	protected override void InAnimeWaitCalc()
	{
		if(m_in_out.state == eGuiState.idle)
		{
			m_mode = 3;
		}
	}
	//* アウトアニメ計算時に呼ばれます
	protected override void OutAnimeStartCalc()
	{
		// The out animation starts only after no button or dialog button still has a press
		// animation playing, so presses visibly finish first.
		int i;
		bool anime_end_f = true;

		//共通基本ボタンの演出が終わっているかどうか
		for(i=0; i<m_btn_base_tbl.Length; i++)
		{
			if(m_btn_base_tbl[i].IsFixAnim())
			{
				anime_end_f = false;
			}
		}
		
		for(i=0; i<m_chara_btn_base_tbl.Length; i++)
		{
			if(m_chara_btn_base_tbl[i].IsFixAnim())
			{
				anime_end_f = false;
			}
		}
		for(i=0; i<m_dialog_tbl.Length; i++) 
		{
			if(m_dialog_tbl[i].BtnFixIsPlay())
			{
				anime_end_f = false;
			}
		}
		
		if(anime_end_f)
		{
			TitleClose();
			// The sort dialog is closed only if it is open, and m_dialog_state picks which one.
			if(m_dialog)
			{
				m_dialog_tbl[m_dialog_state].Close();
			}
			m_in_out.Close();
			
			m_mode = 6;
		}
	}
	//* アウトアニメ待機時に呼ばれます
	protected override void OutAnimeWaitCalc()
	{
		// Mode 7 is entered only after the frame reaches the non state, meaning the closing
		// animation has finished.
		if(m_in_out.state == eGuiState.non)
		{
			m_mode = 7;
		}
	}
	//ボタン用関数
	public void ButtonHit(int no)
	{
		// Case 0 only asks to open the dialog; Calc opens it once the button animations stop.
		// Scrolling is halted so the list stays still underneath.
		switch(no)
		{
			case 0:	// ソートダイアログ
				if(!m_dialog)
				{
					m_dialog_state = 0;
					m_dialog = true;
					m_dialog_open = true;
					m_scroll.MoveStop();
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
				}
				break;
			case 1:	// はずす
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
				DeckInit();
				break;
			case 2:	// 決定ボタン
				// Confirm is allowed for deck 1 only with at least one card, and for any other
				// deck even when empty; BtnColorUpdate uses the same rule.
				if((m_deck_card_cnt > 0 && TortezaMenuData.UseDeckNo == 1) || TortezaMenuData.UseDeckNo != 1)
				{
					// The return target is set now, but leaving happens only when Calc sees a
					// successful reply and sets m_out_wait_flg.
					m_next_flow_no = m_prev_flow_no;
				
					// デッキ情報更新
					long[] list;
					list = m_deck.IdTbl;
					for(int i=0; i<list.Length; i++)
					{
						// Empty slots are written as ID 0, the same marker Init reads as empty.
						if(m_example_deck[i] != -1)
						{
							list[i] = TortezaMenuData.GetTableNoToId(m_example_deck[i]);
						}
						else
						{
							list[i] = 0;
						}
					}
					m_deck.IdTbl = list;
					TortezaMenuData.ChangeDeckData(TortezaMenuData.UseDeckNo-1, m_deck);
					//-------------
					// リクエスト
					//-------------
					m_connect_deck = true;
					m_connect.DeckResponse();
					// Input stays disabled while the request is pending; the error path in Calc
					// enables it again.
					BaseButtonEnable(false);
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
				}
				break;
				default:
				break;
		}
	}
	
	/// <summary>
	/// Only records the tapped list position; Calc passes it to CharaButtonHitManage.
	/// </summary>
	private void CharaButtonHitNo(int no)
	{
		m_push_id = no;
		
	}
	
	// キャラボタンを処理する関数(呼び出し)
	public void CharaButtonHitManage(int no)
	{
		// Taps are ignored while the list is moving. The visible position plus the scroll progress
		// gives the list index, so position 3 at progress 8 is entry 11; positions beyond the list
		// do nothing.
		if(!m_scroll.MoveCheck())
		{
			no += m_scroll.getProgress();
			m_select_id = no;
			if(m_list_buf.Length > m_select_id)
			{
				DeckUpdate(m_list_buf[m_select_id]);
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			}
		}
	}
	
	/// <summary>
	/// Records the long-pressed position for CharaBtnLongPress, which Calc runs.
	/// </summary>
	public void CharaButtonHit2(int no)
	{
		m_long_press_id = no;
	}

	public void CharaBtnLongPress(int no)
	{
		// Opens the card detail screen through next-flow entry 6, so m_next_tbl needs at least
		// seven entries. It stores the current picks and scroll position so Init can restore them
		// on return.
		if(!m_scroll.MoveCheck() && !m_out_wait_flg)
		{
			no += m_scroll.getProgress();
			m_select_id = no;
			if(m_list_buf.Length > m_select_id)
			{
				// アウトガード
				m_scroll.SetActive(false);
				m_next_flow_no = m_next_tbl[6];
				m_out_wait_flg = true;
				// 詳細画面へ引き渡すパラメータ
				TortezaMenuData.SetDetailPrevMode(1);
				TortezaMenuData.SetDetailCardId(m_list_buf[m_select_id]);
				TortezaMenuData.SetDestCardTbl(m_example_deck);
				TortezaMenuData.SetSelectParam(5, m_scroll.GetChangeCnt());
			}
		}
	}
	
//==================================================
	//------
	// 計算
	//------
	protected override void Calc()
	{
		// Ordering matters: a pending server reply returns before anything else, an open dialog
		// consumes input and returns, and flow changes are checked last.
		int hit_num;
		bool next_flow_f = false;
				
		// ボタンのヒットチェック
		hit_num = HitCheck();
		
		// テクスチャ更新チェック
		if(m_card_list.CheckUpdate())
		{
			// When card textures change, both the list and every filled deck slot get new sprites.
			m_scroll.CardTexUpdate();
			
			int num;
			for(int i=0; i<m_example_deck.Length; i++)
			{
				if(m_example_deck[i] != -1)
				{
					num = TortezaMenuData.GetCardTexNo(m_example_deck[i]);
					m_deck_card[i].SetCardSprite(m_card_list.GetCardSprite(num, false));
				}
			}
		}
		
		// デッキリクエストチェック
		if(m_connect_deck)
		{
			int result;
			result = m_connect.GetResponseResult();
			// A negative result means no reply yet, so the whole frame ends here and input stays
			// blocked.
			if(result >= 0)
			{
				if(result != 0)
				{
					Debug.Log("deck success");
					m_connect_deck = false;
					// Leaves toward m_next_flow_no, which the confirm button set to the previous
					// flow.
					m_out_wait_flg = true;
					
					// 編成カードの保持IDを変更
					System.Collections.Generic.List<int>	card_tbl;	// テンポラリ
					card_tbl = new System.Collections.Generic.List<int>();
					
					TortezaDeck	deck;
					TortezaCard	card;
					// Collects the distinct CardID of every card in all six decks, or 1 to 6 when
					// UserEnable is off, and passes the list to SetNotRemoveId.
					for(int i=0; i<6; i++)	// 【外部定義してない】
					{
						if(TortezaMenuData.UserEnable)
						{
							deck = TortezaMenuData.GetDeckDic(i);	// デッキ情報取得（１枚でもデッキ情報取得したい）
							for(int i2=0; i2<deck.IdTbl.Length; i2++)
							{
								if(deck.IdTbl[i2] != 0)
								{
									card = TortezaMenuData.GetCardInId(deck.IdTbl[i2]);	// カード情報取得
									if(!card_tbl.Contains(card.CardID))
									{
										card_tbl.Add(card.CardID);
									}
								}
							}
						}
						else
						{
							card_tbl.Add(i + 1);
						}
					}
					// The tutorial adds six more fixed IDs to the list.
					if(TortezaMenuData.TutorialFlg)
					{
						card_tbl.Add(133);
						card_tbl.Add(134);
						card_tbl.Add(135);
						card_tbl.Add(136);
						card_tbl.Add(137);
						card_tbl.Add(138);
					}
					m_card_list.SetNotRemoveId(card_tbl.ToArray());
				}
				else
				{
					Debug.Log("deck error");
					m_connect_deck = false;
					BaseButtonEnable(true);
					BtnColorUpdate();
				}
			}
			else
			{
				return;
			}
		}

		// ダイアログ（オーバーレイ）
		if(m_dialog_win_f)
		{
			// A touch result of 0 is the OK button; it clears the overlay flag and enables input
			// again.
			if(m_dialog_win.GetTouchResult() == 0)	// ok
			{
				m_dialog_win_f = false;
				BaseButtonEnable(true);
			}
		}

		// ダイアログ管理
		if(m_dialog)
		{
			// Opening waits for every button's press animation, then disables the screen's own
			// buttons so only the dialog takes input.
			if(m_dialog_open)
			{
				bool base_f;
				base_f = true;
				
				for(int i=0; i<m_btn_base_tbl.Length; i++)
				{
					if(m_btn_base_tbl[i].IsFixAnim())
					{
						base_f = false;
					}
				}
				for(int i=0; i<m_chara_btn_base_tbl.Length; i++)
				{
					if(m_chara_btn_base_tbl[i].IsFixAnim())
					{
						base_f = false;
					}
				}
				
				if(base_f)
				{
					m_dialog_tbl[m_dialog_state].Open();
					BaseButtonEnable(false);
					m_dialog_open = false;
				}
			}
			else if(m_dialog_close)
			{
				// Closing waits for the dialog's button animation before it closes and enables
				// input again.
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
				// ダイアログのヒットチェック取得
				int num;
				// While the dialog is open its pushes are handled and cleared each frame, and the
				// early return keeps the list and flow buttons inactive.
				num = m_dialog_tbl[m_dialog_state].PushNum();
				
				// ヒットチェックがあったらダイアログを消す
				switch(m_dialog_state)
				{
				case 0:	// ソートダイアログ
					DialogSortManager(num);
					break;
				default:
					break;
				}
				
				// ヒットチェック初期化
				m_dialog_tbl[m_dialog_state].PushInit();
				
				return;
			}
		}
		else
		{
			// The list scrolls only when no sort dialog is open.
			m_scroll.Calc();
		}

		//-------------------
		// ボタンを押した時の処理
		//-------------------
		if(m_push_id != -1)
		{
			// A tap takes priority; a long press recorded in the same frame stays set and runs on
			// the next frame.
			CharaButtonHitManage(m_push_id);
			m_push_id = -1;
		}
		else if(m_long_press_id != -1)
		{
			CharaBtnLongPress(m_long_press_id);
			m_long_press_id = -1;
		}
		
		if(m_dialog)
			return;

		// 次のフローへの遷移チェック
		if(hit_num >= 0 && !m_out_wait_flg)
		{
			// Hits 0 to 5 are indexes into the next-flow table, and a target equal to this flow is
			// ignored; 9999 means back, and any other value is a flow number used as it is.
			if(hit_num >= 0 && hit_num < 6)
			{
				if(m_next_tbl[hit_num] != m_this_flow_no)
				{
					m_next_flow_no = m_next_tbl[hit_num];
					next_flow_f = true;
				}
			}
			else if(hit_num == 9999)	// 戻る
			{
				m_next_flow_no = m_prev_flow_no;
				next_flow_f = true;
			}
			else	// ダイレクトフロー
			{
				m_next_flow_no = hit_num;
				next_flow_f = true;				
			}
			
			// アウトガード
			if(next_flow_f)
			{
				m_out_wait_flg = true;
			}
		}
	}
	
	//-------------------
	// ヒットチェック処理
	//-------------------
	private int HitCheck()
	{
		// Checks seven main buttons and returns the first non-negative hit, or -1 when none was
		// hit.
		int ret = -1;	// ヒットしなかった場合
		
		for(int i=0; i<7; i++)
		{
			int r;
			r = m_main_btn_scr[i].GetHitNo();
			if(r >= 0)	// ヒットしました
			{
				ret = r;
				break;
			}
		}
		return ret;
	}
	
	// デッキ情報初期化
	private void DeckInit()
	{
		// Clears all six slots to -1 and removes selection marks and fading from the list cards.
		for(int i=0; i<6; i++)
		{
			m_example_deck[i] = -1;
			m_deck_card[i].InitCard();
		}
		for(int i=0; i<m_chara_card_tbl.Length; i++)
		{
			m_chara_card_tbl[i].SetFade(false);
			m_chara_card_tbl[i].SetSelectNumber(-1);
		}
		m_deck_card_cnt = 0;
		m_scroll.ObjectListUpdate();

		//ボタンの色を変更
		BtnColorUpdate();
	}

	// デッキ情報更新
	private void DeckUpdate(int id)
	{
		// id is a card table number. Refused picks open the overlay and change nothing. Otherwise
		// a card already in the deck is removed, and a new card goes into the first empty slot.
		int i;
		bool hit_f = false;
		int motoi = 0;
		int deck_cnt = 0;
		
		// 選択場所のカード情報を取得
		m_card_temp = TortezaMenuData.GetCard(id);
		motoi = TortezaMenuData.GetCardTexNo(id);
		
		// デッキ登録不可のキャラはデッキを選択済みの場合は編集できない
		if(!m_card_temp.DeckEnable && m_deck_card_cnt != 6)
		{
			m_dialog_win.SetDialogType(0);
			m_dialog_win.SetButtonType(1);
			m_dialog_win.SetTitle(0);
			m_dialog_win.SetButtonTex(0,0);
			m_dialog_win.SetTextCanvasParentFalse(true);
			m_dialog_win.SetText(talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.deck_not_type));
			
			// ダイアログを開く
			m_dialog_win.Open();
			m_dialog_win_f = true;
			BaseButtonEnable(false);
			return;
		}
		
		// 同じIDのキャラを編成できない処理
		int motoi2;
		motoi2 = TortezaMenuData.GetCardTexNo(id);
		for(i=0; i<m_example_deck.Length; i++)
		{
			// Refuses a different card that shares another slot's texture number, so two copies of
			// the same character cannot be picked.
			if(m_example_deck[i] != -1
			&& motoi2 == TortezaMenuData.GetCardTexNo(m_example_deck[i])
			&& id != m_example_deck[i]
			&& m_deck_card_cnt != 6)
			{
				m_dialog_win.SetDialogType(0);
				m_dialog_win.SetButtonType(1);
				m_dialog_win.SetTitle(0);
				m_dialog_win.SetButtonTex(0,0);
				m_dialog_win.SetTextCanvasParentFalse(true);
				m_dialog_win.SetText(talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.deck_already));
				
				// ダイアログを開く
				m_dialog_win.Open();
				m_dialog_win_f = true;
				BaseButtonEnable(false);
				return;
			}
		}
		//* 既に存在している場合 *	「外す」
		for(i=0; i<6; i++)
		{
			if(m_example_deck[i] == id)
			{
				m_example_deck[i] = -1;
				hit_f = true;
				m_deck_card[i].InitCard();
				break;
			}
		}
		
		//* 存在していない場合 *	「編成」
		if(!hit_f)
		{
			// If no slot is -1, the card is not added and the deck is unchanged apart from the
			// recount.
			for(i=0; i<6; i++)
			{
				if(m_example_deck[i] == -1)
				{
					// 情報を保存
					m_example_deck[i] = id;

					// カード情報を取得
					m_card_temp = TortezaMenuData.GetCard(id);
					// テクスチャ更新
					int motoi3 = TortezaMenuData.GetCardTexNo(id);
					m_deck_card[i].SetCard(m_card_list.GetCardSprite(motoi3, false));	// スプライト設定
					m_deck_card[i].SetLevelNumber(m_card_temp.Lv, m_card_temp.MaxLv);	// レベル数値設定
					break;
				}
			}
		}

		// The count is rebuilt from the slots instead of adjusted, so it always matches
		// m_example_deck.
		for(i=0; i<6; i++)
		{
			if(m_example_deck[i] != -1)
			{
				deck_cnt++;
			}
		}

		m_deck_card_cnt = deck_cnt;
		m_scroll.SetSelectList(m_example_deck, 6);
		m_scroll.ObjectListUpdate();

		//ボタンの色を変更
		BtnColorUpdate();
	}
	
	//ソートダイアログマネージャー
	private void DialogSortManager(int num)
	{
		//テクスチャ変更
		for(int i=0; i<(int)eSort.SortTypeCnt; i++)
		{
			// The current sort uses the highlighted variant at i+12; the rest use variant i.
			if(i != m_sort)m_dialog_tbl[0].SetSprite(i, 0, i);
			else m_dialog_tbl[0].SetSprite(i, 0, i+12);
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
			// Picking the sort that is already active closes the dialog without sorting again. A
			// new sort is saved, re-sorts the list and updates the button sprite.
			if(m_sort != num)
			{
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
			
			// ダイアログを閉じる
		case (int)eSort.SortTypeCnt:	// 閉じる
			m_dialog_close = true;
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			break;
		}
	}

	// ボタン押下管理
	private void BaseButtonEnable(bool state)
	{
		// Enabling all list and UI buttons is followed by setBtnEnable, which lets the scroll view
		// apply its own button enabling again.
		for(int i=0; i<m_chara_btn_tbl.Length; i++)
		{
			m_chara_btn_tbl[i].Enabled = state;
		}
		for(int i=0; i<m_ui_btn_tbl.Length; i++)
		{
			m_ui_btn_tbl[i].Enabled = state;
		}
		if(state)
		{
			m_scroll.setBtnEnable();
		}
	}

	// デッキを配列の詰める
	private void ListArrange(long[] list)
	{
		// Moves non-zero IDs to the front in order and zeros to the end; [0,5,0,7] becomes
		// [5,0,0,7] and then [5,7,0,0].
		for(int i=0; i<list.Length; i++)
		{
			if(list[i] == 0)
			{
				for(int i2=i; i2<list.Length; i2++)
				{
					if(list[i2] != 0)
					{
						list[i] = list[i2];
						list[i2] = 0;
						break;
					}
				}
			}
		}
	}
	
	//デッキボタンの色を変更
	private void BtnColorUpdate()
	{
		// The confirm button is set inside this loop, so with no color entries its enabled state
		// is not changed.
		for(int i=0; i<m_btn_color_tbl.Length; i++)
		{
			if((m_deck_card_cnt > 0 && TortezaMenuData.UseDeckNo == 1) || TortezaMenuData.UseDeckNo != 1)
			{
				m_btn_color_tbl[i].SetColor(m_white);
				m_ui_btn_tbl[2].Enabled = true;
			}
			else
			{
				m_btn_color_tbl[i].SetColor(m_gray);
				m_ui_btn_tbl[2].Enabled = false;
			}
		}
	}

	/// <summary>
	/// Sorts the cards behind m_list_buf with CardSortValu, then maps each sorted card back to its
	/// table number by reference identity. This relies on GetCard returning the same object on each
	/// call; an unmatched entry stays 0.
	/// </summary>
	private int[] ListSort(int sortType)
	{
		int i;
		int i2;
		
		// テンポラリリストを作成
		System.Collections.Generic.List<TortezaCard> card_list;
		card_list = new System.Collections.Generic.List<TortezaCard>();
		
		for(i=0; i<m_list_buf.Length; i++)
		{
			card_list.Add(TortezaMenuData.GetCard(m_list_buf[i]));
		}
		
		int[] ret_list = new int[m_list_buf.Length];

		//関数デリゲートによる並び替え
		card_list.Sort( delegate( TortezaCard a, TortezaCard b )
		{
			return LanrarelCommonFunction.CardSortValu( a, b, sortType );
		});			
		
		for(i=0; i<m_list_buf.Length; i++)
		{
			for(i2=0; i2<m_list_buf.Length; i2++)
			{
				m_card_temp = TortezaMenuData.GetCard(m_list_buf[i2]);
				if((object)card_list[i] == (object)m_card_temp)
				{
					ret_list[i] = m_list_buf[i2];
				}
			}
		}
		return ret_list;
	}
#endregion
	
#region ユニオン
	// ソートタイプ
	private enum eSort
	{
		/// <summary>
		/// Values 0 to 11 are sort types, and each is also the sort dialog's push number and sprite
		/// index.
		/// </summary>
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
#endregion
}
