/*
 * Shows the cards that the previously run gacha can award, in a scrolling grid of card buttons
 * that the player can reorder through a sort dialog. Init reads the next-flow table from
 * m_data_str_tbl and clones one button prefab under each parent. It then finds the gacha whose ID
 * matches GetDetailPrevMode and hands its card IDs and an order table to m_scroll. Each frame,
 * Calc runs the sort dialog through its open, input and close phases, handles a stored card-button
 * press, and turns main button hits into a flow change. m_card_no_tbl maps each display position
 * to an index in m_card_id_tbl, and ListSort rebuilds it whenever the sort type changes.
 */
using System.Collections.Generic;
using UnityEngine;
using mt;
using prironor.ui;

[AddComponentMenu("CUI/Flow/LanrarelFlowGachaDataCardBox")]
public class LanrarelFlowGachaDataCardBox : TortezaFlowBase
{

	// ボタンの種類
	private enum eGachaType
	{
		Rare = 1,
		Normal = 2,
	}

	/// <summary>
	/// The numeric value of each sort type is what the sort dialog reports, what m_sort and select
	/// param 1 store, and the sprite index on the sort button.
	/// </summary>
	private enum eSort
	{
		No,
		Rare,
		Attribute,
		Member,
		Oshi,
		Red,
		Blue,
		Pink,
		Purple,
		Green,
		Yellow,
		Set,
		/// <summary>
		/// SortTypeCnt is pinned to 11, the same value as Set. The loop in DialogSortManager
		/// therefore covers exactly the eleven entries No through Yellow.
		/// </summary>
		SortTypeCnt = 11,
	}

	// メインボタンリスト
	private const int c_BUTTON_SORT = 0;	// ソートボタン

	// 各ダイアログ
	private const int c_DIALOG_SORT = 0;	// ソートダイアログ
	private const int c_DIALOG_CHECK_CARD = 1;	// 確認ダイアログ(課金メンバー)
	private const int c_DIALOG_CHECK_SOUL = 2;	// 確認ダイアログ

	//チェックボタンのナンバー
	private const int c_CHECK_SELECT = 0;	// 選択ボタン
	private const int c_CHECK_RETURN = 1;	// 戻るボタン

	public CguiBase m_in_out;

	public CguiBase m_sort_btn;

	public LanrarelDialog[] m_dialog_tbl;

	public CguiBtnBase[] m_btn_base_tbl;
	public TortezaSpriteChangeList[] m_sprite_change_tbl;
	public prironor.ui.BelvevexUIButtonAdvanced[] m_ui_btn_tbl;

	public TortezaTextBase[] m_text_object;

	/// <summary>
	/// Holds one clone of m_chara_btn_base per entry of m_chara_btn_parent, in the same order. The
	/// three component tables filled in Init use the same slot indices.
	/// </summary>
	private GameObject[] m_object_list;

	public LanrarelScrollView m_scroll;

	private CguiBtnBase[]		m_chara_btn_base_tbl;
	private BelvevexUIButtonAdvanced[]	m_chara_btn_tbl;

	protected LanrarelSimpleCard[] m_chara_card_tbl;

	/// <summary>
	/// Flow numbers taken from m_data_str_tbl. Indices 0-5 serve main button hits 0-5 and index 6
	/// is the card detail flow. The table stays null if the count read is not positive.
	/// </summary>
	protected int[] m_next_tbl;


	//ボタン用の変数
	private bool m_dialog;
	private GameObject[] m_switch_object;

	private TortezaCardList m_card_list;

	// キャラボタンのUI周り
	public GameObject	m_chara_btn_base;
	public GameObject[]	m_chara_btn_parent;	// キャラボタンの親

	// 選択したキャラボタンのナンバー
	protected int m_select_id;

	// ソート関係
	protected int m_sort;

	// ダイアログ関係
	protected int m_dialog_state;
	/// <summary>
	/// A value of -1 means no press is pending. CharaButtonHitNo stores the pressed slot here, and
	/// the next Calc handles it after m_scroll.Calc() and then resets it.
	/// </summary>
	private int m_push_id = -1;
	protected bool[] m_get_card_tbl;

	protected bool m_dialog_open;
	protected bool m_dialog_close;

	/// <summary>
	/// Card IDs in the gacha's item order. ListSort only reorders m_card_no_tbl, never this table.
	/// </summary>
	private int[] m_card_id_tbl;
	private int m_gacha_id;
	/// <summary>
	/// For each display position, holds the index into m_card_id_tbl of the card shown there.
	/// </summary>
	private int[] m_card_no_tbl;

	//====================================================================================
	/*!
		@brief  初期化
		@param  none
		@return none
	 */
	public override void Init()
	{
		base.Init();

		// リソース系
		m_card_list = TortezaCardListAsset.GetCardList();

		// ダイアログ
		m_dialog_open	= false;
		m_dialog_close	= false;

		// ソート関係

		m_sort	= TortezaMenuData.GetSelectParam(1);

		// Index 2 holds the count of next flows, and that many flow numbers follow from index 3.
		// For example, "7" at [2] reads [3]..[9] into m_next_tbl[0..6]. int.Parse throws on a
		// non-numeric entry.
		int next_max = int.Parse(m_data_str_tbl[2]);
		if(next_max > 0) {
			m_next_tbl  = new int[next_max];
			for(int loop = 0; loop < next_max; ++loop) {
				int point = 3 + loop;
				m_next_tbl[loop] = int.Parse(m_data_str_tbl[point]);
			}
		}

		// The sort button's sprite index equals the sort type restored from select param 1.
		m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(m_sort);

		if (m_ui_btn_tbl != null)
		{
			for (int loop = 0; loop < m_ui_btn_tbl.Length; loop++)
			{
				// The loop index is the number ButtonHit receives, so m_ui_btn_tbl[0] is the sort
				// button (c_BUTTON_SORT).
				m_ui_btn_tbl[loop].AddInputDelegate(prironor.ui.eEventType.CLICK, ButtonHit, loop);
			}
		}

		// キャラボタンの配置
		//====================================================================================
		m_object_list	= new GameObject[m_chara_btn_parent.Length];

		for(int loop = 0; loop < m_chara_btn_parent.Length; ++loop) {
			GameObject obj				= (GameObject)Object.Instantiate(m_chara_btn_base);
			// Assigning transform.parent keeps the world position, so the next line zeroes
			// localPosition to place the clone at the parent's origin.
			obj.transform.parent		= m_chara_btn_parent[loop].transform;
			obj.transform.localPosition	= new Vector3(0.0f, 0.0f, 0.0f);
			m_object_list[loop]			= obj;
		}

		//====================================================================================
		// キャラボタンの配置
		// ガチャの情報からUIを表示
		m_chara_btn_base_tbl	= new CguiBtnBase[m_object_list.Length];

		m_chara_btn_tbl	= new BelvevexUIButtonAdvanced[m_object_list.Length];
		m_chara_card_tbl= new LanrarelSimpleCard[m_object_list.Length];

		for(int loop = 0; loop < m_object_list.Length; ++loop) {
			m_chara_btn_base_tbl[loop] = m_object_list[loop].GetComponent<CguiBtnBase>();

			m_chara_btn_tbl[loop]	= m_object_list[loop].GetComponent<BelvevexUIButtonAdvanced>();
			m_chara_card_tbl[loop]	= m_object_list[loop].GetComponent<LanrarelSimpleCard>();
		}

		//　クリックした時のデリゲートを追加
		if (m_chara_btn_tbl != null)
		{
			for (int loop = 0; loop < m_chara_btn_tbl.Length; loop++)
			{
				// A click and a long press both record the same slot through CharaButtonHitNo.
				m_chara_btn_tbl[loop].AddInputDelegate(prironor.ui.eEventType.CLICK, CharaButtonHitNo, loop);
				m_chara_btn_tbl[loop].AddInputDelegate(prironor.ui.eEventType.LONGPRESS, CharaButtonHitNo, loop);
			}
		}

		// These fixed indices need at least 24 button parents; with fewer, the calls at 20-23
		// throw IndexOutOfRangeException.
		m_chara_btn_tbl[4].CalcPlane();
		m_chara_btn_tbl[5].CalcPlane();
		m_chara_btn_tbl[6].CalcPlane();
		m_chara_btn_tbl[7].CalcPlane();

		m_chara_btn_tbl[20].CalcPlane();
		m_chara_btn_tbl[21].CalcPlane();
		m_chara_btn_tbl[22].CalcPlane();
		m_chara_btn_tbl[23].CalcPlane();


		// 前回実行したガチャのIDを取得
		m_gacha_id  = TortezaMenuData.GetDetailPrevMode();

		// ガチャメニュー→ガチャ詳細を表示しているので、ガチャ詳細の情報から排出カードリストを持ってくればオｋ
		qualanex.entity.Gacha gachaInfo = TortezaMenuData.GetGachaResponse().gachaList.Find(i => i.id == m_gacha_id);

		// 排出カードのカードIDリストを取得
		m_card_id_tbl = new int[gachaInfo.gachaItemList.Count];
		// The table starts as the identity order, so position i shows card i until the sort below
		// is applied.
		m_card_no_tbl = new int[m_card_id_tbl.Length];
		for (int loop = 0; loop < m_card_id_tbl.Length; loop++)
		{
			m_card_id_tbl[loop] = gachaInfo.gachaItemList[loop].cardId;
			m_card_no_tbl[loop] = loop;
		}

		// スクロールの初期化(スクロールに渡すカードリストは全部のカード表を渡す)
		m_scroll.Length = m_card_id_tbl.Length;

		// IDのリストをセット
		m_scroll.SetElement(m_chara_btn_tbl);
		// The scroll gets the ID and order tables, the card components and the card list before
		// setBtnEnable, so button states are based on the full list.
		m_scroll.setListBuf(m_card_id_tbl, m_card_no_tbl);
		m_scroll.SetSimpleCardList(m_chara_card_tbl);
		m_scroll.setCardList(m_card_list, LanrarelScrollView.eType.Chara, true);
		m_scroll.setBtnEnable();

		m_dialog = false;

		m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(m_sort);

		// Re-sorting with the saved sort type makes a return from the detail screen show the same
		// order the player left.
		m_card_no_tbl = ListSort(m_sort);
		m_scroll.setListBuf(m_card_id_tbl, m_card_no_tbl);
		m_scroll.ObjectListUpdate();
	}

	//====================================================================================
	/*!
		@brief  画面インアニメ開始
		@param  none
		@return none
	 */
	protected override void InAnimeStartCalc()
	{
		// ボタンを飛ばす
		m_scroll.SetProgress(TortezaMenuData.GetSelectParam(0));
		// Select param 0 holds the scroll change count saved in CharaButtonHitManage. Restoring it
		// before ObjectListUpdate brings the grid back to the same scroll position.
		m_scroll.ObjectListUpdate();

		if (m_btn_base_tbl != null)
		{
			for (int loop = 0; loop < m_btn_base_tbl.Length; loop++)
			{
				m_btn_base_tbl[loop].Open();
			}
		}

		if (m_chara_btn_base_tbl != null)
		{
			for (int loop = 0; loop < m_chara_btn_base_tbl.Length; loop++)
			{
				m_chara_btn_base_tbl[loop].Open();
			}
		}

		// インアニメを開始する
		m_in_out.Open();
		m_sort_btn.Open();
		m_scroll.SetActive(true);

		// インアニメ待ち
		m_mode = 2;
	}

	//====================================================================================
	/*!
		@brief  画面インアニメ終了待ち
		@param  none
		@return none
	 */
	protected override void InAnimeWaitCalc()
	{
		if (m_in_out.state == eGuiState.idle)
		{
			// Mode 3 is entered only once m_in_out reports idle; until then this check repeats
			// each call.
			m_mode = 3;
		}
	}

	//====================================================================================
	/*!
		@brief  画面アウトアニメ開始
		@param  none
		@return none
	 */
	protected override void OutAnimeStartCalc()
	{
		//		GuiBtnBaseの全てのボタンがIdleだったらアウトアニメーションを始める処理
		bool checkIdle = true;

		// Checks that no main button, card button or dialog button is still playing a fixed
		// animation. If any is, the method returns without acting and checks again on the next
		// call.
		for (int loop = 0; loop < m_btn_base_tbl.Length; loop++)
		{
			if (m_btn_base_tbl[loop].IsFixAnim())
			{
				checkIdle = false;
			}
		}

		for (int loop = 0; loop < m_chara_btn_base_tbl.Length; loop++)
		{
			if (m_chara_btn_base_tbl[loop].IsFixAnim())
			{
				checkIdle = false;
			}
		}

		for (int loop = 0; loop < m_dialog_tbl.Length; loop++)
		{
			if(m_dialog_tbl[loop].BtnFixIsPlay())
			{
				checkIdle = false;
			}
		}

		if (checkIdle)
		{
			TitleClose();

			// Closes the dialog only if one is open, using the index recorded when it was opened.
			if (m_dialog)
			{
				m_dialog_tbl[m_dialog_state].Close();
			}

			m_scroll.MoveStop();

			m_in_out.Close();
			m_sort_btn.Close();
			// Mode 6 hands off to OutAnimeWaitCalc, which moves to mode 7 once m_in_out reaches
			// the non state.
			m_mode = 6;
		}
	}

	//====================================================================================
	/*!
		@brief  画面アウトアニメ終了待ち
		@param  none
		@return none
	 */
	protected override void OutAnimeWaitCalc()
	{
		if (m_in_out.state == eGuiState.non)
		{
			m_mode = 7;
		}
	}

	//====================================================================================
	/*!
		@brief  ボタンが押された
		@param  no	：	ボタンのナンバー
		@return なし
	 */
	public void ButtonHit(int no)
	{
		switch (no)
		{
			case c_BUTTON_SORT:
				// Ignored while a dialog is already up. The flags only request the dialog; Calc
				// opens it once every button is idle.
				if(!m_dialog)
				{
					m_dialog_state  = c_DIALOG_SORT;
					m_dialog        = true;
					m_dialog_open = true;

					m_scroll.MoveStop();

					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
				}

				break;

		}
	}

	//====================================================================================
	/*!
		@brief  キャラボタンが押された
		@param  no	：	ボタンのナンバー
		@return なし
	 */

	private void CharaButtonHitNo(int no)
	{
		//ちょっと遅れて処理したい
		m_push_id = no;
	}
	public	void	CharaButtonHitManage(int no)
	{
		// A press that arrives while the scroll is still moving is dropped, not queued.
		if (m_scroll.MoveCheck())
		{
			return;
		}

		// Turns the visible slot into a list position by adding the scroll offset. For example,
		// slot 3 with progress 8 becomes position 11, which indexes m_card_no_tbl.
		no	+= m_scroll.getProgress();
		//---------------------------------------
		// 選択したカードのプレハブ番号を保存
		m_select_id = no;

		// Saves the scroll change count that InAnimeStartCalc restores through SetProgress when
		// this screen is shown again.
		TortezaMenuData.SetSelectParam(0, m_scroll.GetChangeCnt());

		// 詳細画面へ
		m_next_flow_no  = m_next_tbl[6];
		// Setting the out-wait flag also makes Calc ignore further main button hits.
		m_out_wait_flg = true;

		// 選択したボタンのカードIDを取ってくる
		TortezaMenuData.SetDetailCardId(m_card_id_tbl[m_card_no_tbl[m_select_id]]);
		// Saves the sort type and the gacha ID so that Init can rebuild the same list on return.
		TortezaMenuData.SetSelectParam(1, m_sort);
		TortezaMenuData.SetSelectParam(2, TortezaMenuData.GetDetailPrevMode());

		m_scroll.MoveStop();

		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
	}


	//====================================================================================
	/*!
		@brief  更新計算
		@param  none
		@return none
	 */
	protected override void Calc()
	{
		int hit;
		bool next_set = false;

		//HitCheck
		hit = HitCheck();

		// Card textures are refreshed whenever the shared card list reports an update.
		if (m_card_list.CheckUpdate())
		{
			m_scroll.CardTexUpdate();
		}

		// The dialog runs in three phases: waiting to open, waiting to close, and reading input.
		// Only the input phase returns early, skipping the scroll and button handling for that
		// frame.
		if (m_dialog)
		{
			if (m_dialog_open)
			{

				//UIいかなりダメ
				bool checkIdle = true;

				for (int loop = 0; loop < m_btn_base_tbl.Length; loop++)
				{
					if (m_btn_base_tbl[loop].IsFixAnim())
					{
						checkIdle = false;
					}
				}

				for (int loop = 0; loop < m_chara_btn_base_tbl.Length; loop++)
				{
					if (m_chara_btn_base_tbl[loop].IsFixAnim())
					{
						checkIdle = false;
					}
				}
				// The dialog opens only after every button animation has finished. Disabling the
				// base buttons then stops grid and sort-button input behind it.
				if (checkIdle)
				{
					m_dialog_tbl[m_dialog_state].Open();

					BaseButtonEnable(false);

					m_dialog_open	= false;
				}
			}
			else if (m_dialog_close)
			{
				// The close waits until the dialog's own button animation ends, then re-enables
				// the base buttons and clears m_dialog so normal input resumes.
				if (!m_dialog_tbl[m_dialog_state].BtnFixIsPlay())
				{
					m_dialog_tbl[m_dialog_state].Close();

					BaseButtonEnable(true);

					m_dialog_close	= false;

					m_dialog        = false;
				}
			}
			else
			{
				// The pushed number is read, passed to the handler for the current dialog and then
				// cleared with PushInit, so each push is handled once.
				int hit_no	= m_dialog_tbl[m_dialog_state].PushNum();

				switch (m_dialog_state)
				{
				case c_DIALOG_SORT:
					DialogSortManager(hit_no);
					break;

				default:
					break;
				}

				m_dialog_tbl[m_dialog_state].PushInit();

				return;
			}
		}

		m_scroll.Calc();

		// A card press stored by CharaButtonHitNo is handled here, after the scroll update, and is
		// then cleared.
		if (m_push_id != -1)
		{

			CharaButtonHitManage(m_push_id);

			m_push_id = -1;
		}

		// キャラボタンだけ別処理無理やりこちらの処理で行う感じです
		//-----------------------------------------------------
		// 各ボタンが押されたのかチェック
		//-----------------------------------------------------

		if (hit >= 0 && !m_dialog && !m_out_wait_flg)
		{
			// 通常サイズ
			if(hit >= 0 && hit < 6)
			{
				// 別のフロー遷移
				if(m_next_tbl[hit] != m_this_flow_no)
				{
					// Hits 0-5 look up m_next_tbl. An entry equal to the current flow is ignored,
					// so that button does nothing.
					m_next_flow_no    = m_next_tbl[hit];
					next_set        = true;
				}
			}
			// 戻るボタンが押されました
			else if(hit == 9999) {
				// Hit 9999 returns to the previous flow.
				m_next_flow_no  = m_prev_flow_no;
				next_set        = true;
			}
			else {
				// Any other non-negative hit is used directly as the next flow number.
				m_next_flow_no  = hit;
				next_set        = true;
			}

			//------------------------------------------------
			// 遷移先があるか
			// 別フローだったら 0 出ない場合
			if (next_set)
			{
				m_out_wait_flg = true;
			}
		}
	}
	//-------------------------------------------------------------
	// メニュー画面にいるときのみボタンがに代
	// ダイアログ開いてる時は動かさない
	private int HitCheck()
	{
		int res = -1;

		// Scans the first seven main buttons; the first non-negative hit wins and -1 means none.
		for (int loop = 0; loop < 7; loop++)
		{
			int hit = m_main_btn_scr[loop].GetHitNo();
			if (hit >= 0)
			{
				res = hit;
				break;
			}
		}
		return res;
	}

	// ソートのダイアログ用じゃ
	private	void	DialogSortManager(int num)
	{
		// Redraws the sort buttons: sprite loop for unselected and loop + 11 for the current one.
		// For example, with m_sort 2, button 2 shows sprite 13. This runs every frame while the
		// dialog reads input.
		for (int loop = 0; loop < (int)eSort.SortTypeCnt; loop++)
		{
			if (loop != m_sort)
			{
				m_dialog_tbl[0].SetSprite(loop, c_CHECK_SELECT, loop);  // 非選択のスプライトをセット
			}
			else
			{
				m_dialog_tbl[0].SetSprite(loop, c_CHECK_SELECT, loop + (int)eSort.SortTypeCnt);  // 選択ボタンのスプライトに変える
			}
		}
		switch ((eSort)num)
		{
			case eSort.No:
			case eSort.Rare:
			case eSort.Attribute:
			case eSort.Member:
			case eSort.Oshi:
			case eSort.Red:
			case eSort.Blue:
			case eSort.Pink:
			case eSort.Purple:
			case eSort.Green:
			case eSort.Yellow:
				// Choosing the sort already in use does nothing and leaves the dialog open; only a
				// new choice or Set closes it.
				if(m_sort != num)
				{
					m_sort = num;
					m_card_no_tbl = ListSort(num);

					m_dialog_close = true;

					m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(m_sort);

				// リストセットして
					m_scroll.setListBuf(m_card_id_tbl, m_card_no_tbl);
					m_scroll.ObjectListUpdate();
					
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

				}
				break;

			case eSort.Set:
				m_dialog_close = true;
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
				break;

			// Any other number, including a frame with no push, leaves the state unchanged.
			default:
				break;
		}
	}

	private void BaseButtonEnable(bool state)
	{
		// On re-enable, every card button is switched on first and setBtnEnable then lets the
		// scroll apply its own per-button state.
		for (int loop = 0; loop < m_chara_btn_tbl.Length; loop++)
		{
			m_chara_btn_tbl[loop].Enabled = state;
		}

		for (int loop = 0; loop < m_ui_btn_tbl.Length; loop++)
		{
			m_ui_btn_tbl[loop].Enabled = state;
		}

		if(state)
		{
			m_scroll.setBtnEnable();
		}

	}

	//カードリストのソートを行って、m_card_idとm_card_noの情報を差し替えてくださる素敵なメソッドですわん
	//sortTypeは、sortTypeEnumを受け取れー
	private int[]	ListSort(int sortType)
	{
		// それぞれのカードIDから、TortezaCard型のカードデータを取ってきて、ListSortを行う
		// ソートしたリストから、m_card_idとm_card_noの差し替え方をm_card_no_tblに挿入
		// ソートした後のm_card_noのリストを返すメソッドとする

		//カードデータの取得
		List<TortezaCard> card_tbl = new List<TortezaCard>();

		for (int loop = 0; loop < m_card_id_tbl.Length; loop++)
		{
			// Each card is looked up with GetCardMaxStates, so the sort keys come from that data.
			card_tbl.Add(TortezaMenuData.GetCardMaxStates(m_card_id_tbl[loop]));
		}

		int[] res	= new int[m_card_id_tbl.Length];

		// List.Sort is not stable, so cards that compare equal may change relative order between
		// sorts.
		card_tbl.Sort(
			(a, b)	=>	{
				return	LanrarelCommonFunction.CardBookSortValu(a,b, sortType);
			}
			);

		//並び順の交換方法を示すデータの作成
		for(int loop = 0; loop < m_card_id_tbl.Length; loop++)
		{
			// Records, for each sorted card, the index of its ID in m_card_id_tbl. For example,
			// IDs {30,10,20} sorted ascending give {1,2,0}. With duplicate IDs, the last matching
			// index wins for every copy.
			for(int inLoop = 0; inLoop < m_card_id_tbl.Length; inLoop++)
			{
				if(card_tbl[loop].CardID ==	m_card_id_tbl[inLoop])
				{
					res[loop]	= inLoop;
				}
			}
		}

		return	res;
	}

}
