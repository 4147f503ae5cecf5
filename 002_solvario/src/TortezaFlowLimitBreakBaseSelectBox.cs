/*
 * Drives a card-selection screen that lists the player's cards in a scrolling grid, lets the
 * player re-sort them and open a confirmation dialog per card, and hands off to other flows. Init
 * reads the card ids and saved sort, builds a button object under each parent slot and wires its
 * callbacks. The animation methods step m_mode through 2, 3, 6 and 7. Button callbacks only set
 * flags or record slot indexes; Calc consumes them each frame, runs the open, active and close
 * phases of the dialog named by m_dialog_state, and picks m_next_flow_no before setting
 * m_out_wait_flg. The chosen card id, scroll position and a return mode are written to
 * TortezaMenuData so that Init can restore them when the screen is entered again.
 */
using UnityEngine;
using System.Collections.Generic;
using talvanex;
using fenlavia;

public class TortezaFlowLimitBreakBaseSelectBox : TortezaFlowBase
{
	/// <summary>
	/// Values are the button numbers the sort dialog's PushNum reports and the sort index stored
	/// through TortezaMenuData.SetSort. SortTypeCnt, 12, bounds the sort sprite loop and is also
	/// the number of the dialog's close button.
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
	}
	/// <summary>
	/// Indexes into m_ui_btn_tbl passed to ButtonHit; only the sort button has an action.
	/// </summary>
	private const int c_BUTTON_SORT = 0;
	private const int c_BUTTON_CHARA_OUT = 1;

	/// <summary>
	/// Indexes into m_dialog_tbl, kept in m_dialog_state.
	/// </summary>
	private const int c_DIALOG_SORT = 0;
	private const int c_DIALOG_SELECT_CHECK = 1;

	/// <summary>
	/// Button numbers the check dialog's PushNum returns, handled in DialogSelectManager.
	/// </summary>
	private const int c_CHECK_SELECT = 0;
	private const int c_CHECK_DATA = 1;
	private const int c_CHECK_RETURN = 2;


	public CguiBase m_in_out;   // in_out用GUI
	public CguiBase m_board;    // ボード

	public LanrarelDialog[] m_dialog_tbl;       // ダイアログ配列
	public CguiBtnBase[] m_btn_base_tbl;    // ボタンベース配列
	public TortezaSpriteChangeList[] m_sprite_change_tbl;        // ボタンスプライト配列
	public prironor.ui.BelvevexUIButtonAdvanced[] m_ui_btn_tbl;   // 基準ボタン 配列

	public TortezaTextBase[] m_text_object;   // テキストビットマップフォント表示プレハブ
	public GameObject[] m_switch_object;   // ソートON、OFF

	private GameObject[] m_object_list;      //リストビューに入り込んでいるオブジェクト【配列】

	public LanrarelScrollView m_scroll;    // スクロールビュー
	private CguiBtnBase[] m_chara_btn_base_tbl;  // キャラボタンベース配列
	private prironor.ui.BelvevexUIButtonAdvanced[] m_chara_btn_tbl;  // キャラボタン配列
	public GameObject m_chara_btn_base;           // ボタンベースプレハブ
	public GameObject[] m_chara_btn_parent;       // ボタンベースを入れる親プレハブ
	public TortezaWebViewManager m_web_view;   // WebViewController

	protected LanrarelCard[] m_chara_card_tbl;        // 選択メンバー用カード配列

	/// <summary>
	/// Entries 0 to 5 are destinations for the main buttons, entry 6 is used by long press and the
	/// status check, and entry 7 by the select button, so at least eight entries are needed.
	/// </summary>
	protected int[] m_next_tbl; // 次のフローデータ

	protected int m_sort = 0;        // ソート

	/// <summary>
	/// A value of -1 means no pending press; Calc consumes the value and resets it after
	/// m_scroll.Calc.
	/// </summary>
	private int m_push_id = -1;     // scrollから呼ばれるとき用
	private int m_long_press_id = -1;     // scrollから呼ばれるとき用

	private bool m_dialog = false; // ダイアログ表示中

	protected int m_select_id;    // CheckDialogを開く際に使用する
	protected int m_dialog_state;      // 現在開いているダイアログ

	private TortezaCardList m_card_list;
	protected int m_card_cnt;
	protected int m_card_cnt_max;
	protected int[] m_list_buf;
	protected TortezaCard m_card_temp;
	/// <summary>
	/// While m_dialog is set, m_dialog_open marks the wait before the dialog is shown and
	/// m_dialog_close the wait before it is hidden. When neither is set, the dialog is active and
	/// reads button presses.
	/// </summary>
	protected bool m_dialog_open = false;
	protected bool m_dialog_close = false;

	//--
	public override void Init()
	{
		base.Init();

		//---
		// CardList
		m_card_list = TortezaCardListAsset.GetCardList();

		// カードリスト取得
		m_list_buf = TortezaMenuData.GetCardTbl();

		// ソート
		m_sort = TortezaMenuData.GetSort();

		// ListSort reads the unsorted ids already in m_list_buf, so it must run after GetCardTbl.
		m_list_buf = ListSort(m_sort);
		//--
		int i, j;
		// 次フローデータ
		j = int.Parse(m_data_str_tbl[2]);
		if (j > 0) {
			m_next_tbl = new int[j];
			for (i = 0; i < j; i++) {
				int p = 3 + i;
				m_next_tbl [i] = int.Parse (m_data_str_tbl [p]);
			}
		}
		//--
		// ボタンコールバック設定
		if (m_ui_btn_tbl != null) {
			for (i = 0; i < m_ui_btn_tbl.Length; i++) {
				m_ui_btn_tbl[i].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, ButtonHit, i);
			}
		}

		//テキスト系オブジェクト
		m_object_list = new GameObject[m_chara_btn_parent.Length];
		// One button object is created per parent slot, so the parent array sets how many card
		// slots exist; list indexes are found later by adding the scroll progress to a slot index.
		for (i = 0; i < m_chara_btn_parent.Length; i++) {
			//最大数分のオブジェクトを作る
			GameObject go = (GameObject)GameObject.Instantiate(m_chara_btn_base);

			//指定位置にオブジェクトを移動させる
			go.transform.parent = m_chara_btn_parent[i].transform;
			go.transform.localPosition =  new Vector3(0, 0, 0);

			m_object_list[i] = go;
		}

		m_chara_btn_base_tbl = new CguiBtnBase[ m_object_list.Length ];
		m_chara_btn_tbl = new prironor.ui.BelvevexUIButtonAdvanced[ m_object_list.Length ];
		m_chara_card_tbl = new LanrarelCard[ m_object_list.Length ];

		for (i = 0; i < m_object_list.Length; i++) {
			m_chara_btn_base_tbl[i] = m_object_list[i].GetComponent<CguiBtnBase>();
			m_chara_btn_tbl[i] = m_object_list[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
			m_chara_card_tbl[i] = m_object_list[i].GetComponent<LanrarelCard>();
		}

		if (m_chara_btn_tbl != null) {
			for (i = 0; i < m_chara_btn_tbl.Length; i++) {
				m_chara_btn_tbl[i].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, CharaButtonHitNo, i);
				m_chara_btn_tbl[i].AddInputDelegate<int>(prironor.ui.eEventType.LONGPRESS, CharaButtonHit2, i);
			}
		}

		// Indexes up to 23 are used here, so at least 24 parent slots are needed.
		m_chara_btn_tbl [4].CalcPlane ();
		m_chara_btn_tbl [5].CalcPlane ();
		m_chara_btn_tbl [6].CalcPlane ();
		m_chara_btn_tbl [7].CalcPlane ();

		m_chara_btn_tbl [20].CalcPlane ();
		m_chara_btn_tbl [21].CalcPlane ();
		m_chara_btn_tbl [22].CalcPlane ();
		m_chara_btn_tbl [23].CalcPlane ();

		// カードリスト
		m_card_cnt = TortezaMenuData.GetCardCnt();
		m_card_cnt_max = TortezaMenuData.GetCardMax();
		// The scroll length is the larger of owned count and capacity; for example, 105 cards with
		// room for 100 gives 105.
		if (m_card_cnt > m_card_cnt_max) {
			m_scroll.Length = m_card_cnt;
		} else {
			m_scroll.Length = m_card_cnt_max;
		}

		m_scroll.SetElement(m_chara_btn_tbl);
		m_scroll.setListBuf(m_list_buf);
		m_scroll.SetCardList(m_chara_card_tbl);
		m_scroll.setCardList(m_card_list, LanrarelScrollView.eType.Chara, true);
		//--

		string[] text_tbl = {
			LanrarelTextTable.GetText(talvanex.eTextTblYt.shoji),
			m_card_cnt + LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + m_card_cnt_max,
		};

		// Each text object takes the text_tbl entry at its own index, so at most two text objects
		// may be set. Index 1 shows the count, the slash text, then the capacity.
		for (i = 0; i < m_text_object.Length; i++) {
			m_text_object[i].SetCanvasParentFalse(true);
			m_text_object[i].CreateText(0f);
			m_text_object[i].m_ofs_pos += new UnityEngine.Vector3 (0f, 0f, -10f);
		}

		//テキストを文字管理クラスに登録
		for(i = 0; i < m_text_object.Length; i++) {
			m_text_object[i].SetText(text_tbl[i]);
		}

		// A count over capacity is drawn in red.
		if (m_card_cnt > m_card_cnt_max) {
			m_text_object[1].SetColor(Color.red);
		} else {
			m_text_object[1].SetColor(Color.white);
		}

		m_dialog_open = false;
		m_dialog_close = false;

		// A mode of 1 means the screen was left through "view details" in the check dialog, so the
		// same card's dialog is reopened on return. If the card is no longer in the list, IndexOf
		// returns -1 and the dialog is not reopened.
		if (TortezaMenuData.GetDetailPrevMode() != 1)
		{
			m_dialog = false;
			m_scroll.setBtnEnable ();
		}
		else
		{
			m_select_id = System.Array.IndexOf (m_list_buf, TortezaMenuData.GetDetailCardId ());
			if (m_select_id >= 0) {
				OpenCheckDialog (m_select_id);
			} else {
				m_dialog = false;
				m_scroll.setBtnEnable ();
			}
		}

		// ソート表示
		m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(m_sort);
		// Restores the scroll position saved through SetSelectParam(5) by the long press and
		// status-check paths; the select path saves 0.
		m_scroll.SetProgress(TortezaMenuData.GetSelectParam(5));
		m_scroll.ObjectListUpdate();
		m_web_view.SetCanvasParentFalse (true);

		m_web_view.SetAudio(m_audio_manager, m_audio_clip_tbl);
	}

	//--
	protected override void InAnimeStartCalc()
	{
		// Opens every screen and card button and the in_out GUI, and shows the scroll view. It
		// then sets m_mode to 2, which InAnimeWaitCalc moves to 3 once in_out is idle.
		int i;

		if (m_btn_base_tbl != null) {
			for (i = 0; i < m_btn_base_tbl.Length; i++) {
				m_btn_base_tbl[i].Open();
			}
		}

		if (m_chara_btn_base_tbl != null) {
			for (i = 0; i < m_chara_btn_base_tbl.Length; i++) {
				m_chara_btn_base_tbl[i].Open();
			}
		}

		m_in_out.Open();
		m_scroll.SetActive(true);

		m_mode = 2;
	}

	//--
	protected override void InAnimeWaitCalc()
	{
		// The tutorial page is checked only after the in animation settles.
		if(m_in_out.state == eGuiState.idle) {
			TutorialWebView ();

			m_mode = 3;
		}
	}

	//--
	protected override void OutAnimeStartCalc()
	{
		int i;
		// Closing waits until no screen button, card button or dialog button reports IsFixAnim or
		// BtnFixIsPlay. The check repeats on every call, so a pressed button finishes before the
		// screen closes.
		bool check = true;


		for(i = 0; i < m_btn_base_tbl.Length; i++) {
			if(m_btn_base_tbl[i].IsFixAnim()) {
				check = false;
			}
		}

		for(i = 0; i < m_chara_btn_base_tbl.Length; i++) {
			if(m_chara_btn_base_tbl[i].IsFixAnim()) {
				check = false;
			}
		}

		for(i = 0; i < m_dialog_tbl.Length; i++) {
			if(m_dialog_tbl[i].BtnFixIsPlay()) {
				check = false;
			}
		}

		if(check) {
			TitleClose();

			// An open dialog is closed together with the screen.
			if(m_dialog) {
				m_dialog_tbl [m_dialog_state].Close ();
			}

			m_in_out.Close();

			m_mode = 6;
		}
	}

	//--
	protected override void OutAnimeWaitCalc()
	{
		if(m_in_out.state == eGuiState.non) {
			m_mode = 7;
		}
	}

	// ***** コールバック ***** 基準ボタン
	public void ButtonHit(int no)
	{
		// Only the sort button acts, and only when no dialog is up. It requests the sort dialog,
		// which Calc opens once button animations finish.
		switch (no) {
		case c_BUTTON_SORT:		// ソートボタン
			if (!m_dialog) {
				m_dialog_state = c_DIALOG_SORT;
				m_dialog = true;
				m_dialog_open = true;
				m_scroll.MoveStop ();
				m_audio_manager.IPlay2D (m_audio_clip_tbl.GetAudioClip (TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			}
			break;
		default:	// それ以外
			break;
		}
	}
	//-*-*-*-*-*
	//-*-*-*-*-*
	//-*-*-*-*-*-*-*
	// * ボタンが離れた時にのみ機能する

	// キャラボタンコールバック
	private void CharaButtonHitNo(int no)
	{
		// Only stores the slot; the press is acted on in Calc after the scroll has been updated.
		m_push_id = no;
	}

	public void CharaButtonHitManage(int no)
	{
		// スクロール移動中は反応させない
		if (m_scroll.MoveCheck ()) {
			return;
		}

		// Slot index plus scroll progress gives the list index; for example, slot 3 at progress 10
		// selects m_list_buf[13]. Indexes at or past the list length, such as empty slots, are
		// ignored.
		no += m_scroll.getProgress ();
		m_select_id = no;
		if (m_list_buf.Length > m_select_id)
		{
			if (!m_dialog) {
				OpenCheckDialog (m_select_id);
				m_audio_manager.IPlay2D (m_audio_clip_tbl.GetAudioClip (TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			}
		}
	}

	public void CharaButtonHit2(int no)
	{
		m_long_press_id = no;
	}

	public void CharaBtnLongPress(int no)
	{
		// スクロール移動中は反応させない
		if (m_scroll.MoveCheck () || m_out_wait_flg) {
			return;
		}

		// Uses the same slot-to-index mapping as CharaButtonHitManage. A long press goes straight
		// to m_next_tbl[6] without the dialog, with return mode 0 and the current scroll position
		// saved.
		no += m_scroll.getProgress ();
		m_select_id = no;
		if (m_list_buf.Length > m_select_id)
		{
			m_scroll.SetActive (false);
			m_next_flow_no = m_next_tbl [6];
			m_out_wait_flg = true;
			TortezaMenuData.SetDetailPrevMode (0);
			TortezaMenuData.SetDetailCardId (m_list_buf [m_select_id]);
			TortezaMenuData.SetSelectParam (5, m_scroll.GetChangeCnt ());
		}
	}
	//-*-*-*-*-*-*-*

	//-*-*-*-*-*
	//-*-*-*-*-*
	// ***** フロー計算 *****
	protected override void Calc()
	{
		// Runs each update in order: refreshes card textures, advances the dialog state, then
		// handles card presses and navigation buttons.
		int i;
		bool flow = false;
		int num;
		num = HitCheck();

		// カードデータ更新
		if(m_card_list.CheckUpdate()) {
			m_scroll.CardTexUpdate();
		}

		if (m_dialog) {
			// Opening waits for every screen and card button animation to end, then shows the
			// dialog and disables the buttons underneath.
			if (m_dialog_open) {
				bool check = true;
				for (i = 0; i < m_btn_base_tbl.Length; i++) {
					if (m_btn_base_tbl[i].IsFixAnim()) {
						check = false;
					}
				}

				for (i = 0; i < m_chara_btn_base_tbl.Length; i++) {
					if (m_chara_btn_base_tbl[i].IsFixAnim()) {
						check = false;
					}
				}

				if (check) {
					//ダイアログを開く
					m_dialog_tbl [m_dialog_state].Open ();

					//ベースボタン無効化
					BaseButtonEnable (false);

					m_dialog_open = false;
				}
			} else if (m_dialog_close) {
				if( !m_dialog_tbl[m_dialog_state].BtnFixIsPlay()) {
					//ダイアログを閉じる
					m_dialog_tbl [m_dialog_state].Close ();

					BaseButtonEnable (true);

					m_dialog_close = false;
					m_dialog = false;
				}
			} else {
				// While the dialog is active, its pressed button number is dispatched and then
				// cleared. The return skips scrolling and navigation for this frame.
				int dialogNum = m_dialog_tbl [m_dialog_state].PushNum ();

				switch (m_dialog_state) {
				case c_DIALOG_SORT :
					DialogSortManager (dialogNum);
					break;
				case c_DIALOG_SELECT_CHECK :
					DialogSelectManager (dialogNum);
					break;
				default:
					break;
				}

				m_dialog_tbl [m_dialog_state].PushInit ();
				return;
			}
		}

		//--
		// スクロール
		m_scroll.Calc();

		// ダイアログ処理中、スクロール移動中はキャラボタン反応させない
		// コールバックがスクロールから呼ばれる仕様なので、フラグを使って擬似的にフォロー
		if (m_push_id != -1) {
			CharaButtonHitManage (m_push_id);
			m_push_id = -1;
		} else if (m_long_press_id != -1) {
			CharaBtnLongPress (m_long_press_id);
			m_long_press_id = -1;
		}

		if (m_dialog) {
			return;
		}

		// Navigation is ignored while the web view is showing or a transition is already pending.
		// Setting m_out_wait_flg also blocks later presses and card actions.
		if (!m_web_view.GetView ())
		{
			if (num >= 0 && !m_out_wait_flg) {
				if( num >= 0 && num < 6) {							// 次不定なので、遷移先NOと同じと現在のNOが同じになったら
					if( m_next_tbl[num] != m_this_flow_no) {		// 遷移しないようにしないといけない
						m_next_flow_no = m_next_tbl[num];
						flow = true;
					}
				} else if( num == 9999) {					// 前フローへ遷移
					m_next_flow_no = m_prev_flow_no;
					flow = true;
				} else {
					m_next_flow_no = num;							// すぐに遷移
					flow = true;
				}

				if(flow) {
					m_out_wait_flg = true;
				}
			}
		}
	}

	// 遷移系のボタンのヒットを調べる
	private int HitCheck()
	{
		int hit = -1;

		if (m_dialog) {
			return hit;
		}

		// The first of the seven main buttons reporting a hit wins. The result is -1 when none
		// hit, and also whenever a dialog is up.
		for (int i = 0; i < 7; i++) {
			int num = m_main_btn_scr [i].GetHitNo ();
			if (num >= 0) {
				hit = num;
				break;
			}
		}

		return hit;
	}

	// カードご確認ダイアログの操作
	private void DialogSelectManager(int num)
	{
		//-セーブデータ登録--
		if (m_dialog_tbl[c_DIALOG_SELECT_CHECK].CheckNullSprite (0)) {
			m_dialog_tbl [c_DIALOG_SELECT_CHECK].SetSprite (m_card_list.GetCardSprite (TortezaMenuData.GetCardTexNo (m_list_buf [m_select_id]), false), 0);
		}
		//--



		switch (num) {
		// あわせる
		case c_CHECK_SELECT:
			// Select leaves through m_next_tbl[7] and resets the saved scroll position to 0.
			if (!m_out_wait_flg) {
				m_scroll.SetActive (false);
				m_next_flow_no = m_next_tbl [7];
				m_out_wait_flg = true;

				// ステータス
				TortezaMenuData.SetDetailPrevMode (0);
				TortezaMenuData.SetDetailCardId (m_list_buf [m_select_id]);
				TortezaMenuData.SetSelectParam (5, 0);
			}
			m_audio_manager.IPlay2D (m_audio_clip_tbl.GetAudioClip (TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			break;
		// ステータス確認
		case c_CHECK_DATA :
			// The status check leaves through m_next_tbl[6] with return mode 1, so on return Init
			// reopens this card's dialog and restores the scroll position.
			if (!m_out_wait_flg) {
				m_scroll.SetActive (false);
				m_next_flow_no = m_next_tbl [6];
				m_out_wait_flg = true;

				// ステータス
				TortezaMenuData.SetDetailPrevMode (1);
				TortezaMenuData.SetDetailCardId (m_list_buf [m_select_id]);
				m_dialog_close = true;
				TortezaMenuData.SetSelectParam (5, m_scroll.GetChangeCnt ());
			}
			m_audio_manager.IPlay2D (m_audio_clip_tbl.GetAudioClip (TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			break;
		// 閉じる
		case c_CHECK_RETURN :
			// Return mode 0 keeps a later Init from reopening the dialog.
			m_dialog_close = true;
			TortezaMenuData.SetDetailPrevMode (0);
			m_audio_manager.IPlay2D (m_audio_clip_tbl.GetAudioClip (TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			break;
		default:
			break;
		}
	}

	// ソートダイアログの操作
	private void DialogSortManager(int num)
	{
		// スプライト変更
		for (int i = 0; i < (int)eSort.SortTypeCnt; i++) {
			if (i != m_sort) {
				m_dialog_tbl [0].SetSprite (i, 0, i);
			} else {
				m_dialog_tbl [0].SetSprite (i, 0, i + (int)eSort.SortTypeCnt);
			}
		}

		switch (num) {
		// ソート
		case (int)eSort.Favorite :
		case (int)eSort.Get :
		case (int)eSort.Limit :
		case (int)eSort.Hp :
		case (int)eSort.Sp :
		case (int)eSort.Ap :
		case (int)eSort.Level :
		case (int)eSort.No :
		case (int)eSort.Attribute :
		case (int)eSort.Member :
		case (int)eSort.Oshi :
		case (int)eSort.Rare :
			// Picking the current sort only closes the dialog, with no sound. A new sort is saved,
			// the ids are re-sorted and the scroll view is refreshed.
			if (m_sort != num) {
				m_sort = num;

				TortezaMenuData.SetSort (m_sort);
				m_sprite_change_tbl [0].m_sprite_change_list [0].SetSprite (m_sort);

				m_list_buf = ListSort (num);
				m_scroll.setListBuf (m_list_buf);
				m_scroll.ObjectListUpdate ();
				m_audio_manager.IPlay2D (m_audio_clip_tbl.GetAudioClip (TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			}
			//--
			m_dialog_close = true;
			break;
		// 閉じる
		case (int)eSort.SortTypeCnt :
			m_dialog_close = true;
			m_audio_manager.IPlay2D (m_audio_clip_tbl.GetAudioClip (TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			break;
		default:
			break;
		}
	}

	//-カードご確認ダイアログ--
	private void OpenCheckDialog(int id)
	{
		// Marks the dialog as up, disables the buttons and stops scrolling at once; Calc shows the
		// dialog once button animations are done.
		m_dialog = true;
		BaseButtonEnable (!m_dialog);
		m_scroll.MoveStop ();

		m_dialog_state = c_DIALOG_SELECT_CHECK;
		m_dialog_open = true;

		// Canvas設定
		m_dialog_tbl [1].SetCanvas (m_canvas);

		// ボタン名
		m_dialog_tbl [1].SetSprite (0, 0, 0);
		m_dialog_tbl [1].SetSprite (1, 0, 1);
		m_dialog_tbl [1].SetSprite (2, 0, 2);
		//--
		int cardNo = TortezaMenuData.GetCardTexNo(m_list_buf[id]);
		m_card_temp = TortezaMenuData.GetCard (m_list_buf [id]);
		m_dialog_tbl[1].SetSprite(m_card_list.GetCardSprite(cardNo, false), 0);
		string[] name_tbl = {
			LanrarelTextTable.GetText(talvanex.eTextTblYt.no) + m_card_temp.OrderNo.ToString("D4"),
			m_card_temp.Name,
			LanrarelTextTable.GetText (talvanex.eTextTblYt.limit) +
			m_card_temp.OverLv +
			LanrarelTextTable.GetText (talvanex.eTextTblYt.slash) +
			"<size=19>" +
			m_card_temp.OverMaxLv +
			"</size>\n" +
			LanrarelTextTable.GetText (talvanex.eTextTblYt.lv_space) +
			m_card_temp.Lv +
			LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) +
			"<size=19>" +
			m_card_temp.MaxLv +
			"</size>\n" +
			LanrarelTextTable.GetText (talvanex.eTextTblYt.skill_lv) +
			m_card_temp.SkillLv +
			LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) +
			"<size=19>" +
			m_card_temp.SkillMaxLv +
			"</size>\n" +
			LanrarelTextTable.GetText (talvanex.eTextTblYt.hp) +
			m_card_temp.Hp +
			"\n" +
			LanrarelTextTable.GetText (talvanex.eTextTblYt.power) +
			m_card_temp.Power +
			"\n" +
			LanrarelTextTable.GetText (talvanex.eTextTblYt.appeal) +
			m_card_temp.Appeal,
		};

		// Cards with SkillMaxLv 0 get the same text without the skill level line.
		if (m_card_temp.SkillMaxLv == 0) {
			name_tbl [2] = LanrarelTextTable.GetText (talvanex.eTextTblYt.limit) +
			m_card_temp.OverLv +
			LanrarelTextTable.GetText (talvanex.eTextTblYt.slash) +
			"<size=19>" +
			m_card_temp.OverMaxLv +
			"</size>\n" +
			LanrarelTextTable.GetText (talvanex.eTextTblYt.lv_space) +
			m_card_temp.Lv +
			LanrarelTextTable.GetText (talvanex.eTextTblYt.slash) +
			"<size=19>" +
			m_card_temp.MaxLv +
			"</size>\n" +
			LanrarelTextTable.GetText (talvanex.eTextTblYt.hp) +
			m_card_temp.Hp +
			"\n" +
			LanrarelTextTable.GetText (talvanex.eTextTblYt.power) +
			m_card_temp.Power +
			"\n" +
			LanrarelTextTable.GetText (talvanex.eTextTblYt.appeal) +
			m_card_temp.Appeal;
		}

		m_dialog_tbl [1].SetTextTable (name_tbl);
		m_dialog_tbl [1].TextEnable (false);
	}
	//--


	// ボタンの有効無効切り替え
	private void BaseButtonEnable(bool state)
	{
		int i;
		for (i = 0; i < m_chara_btn_tbl.Length; i++)
		{
			m_chara_btn_tbl [i].Enabled = state;
		}

		for (i = 0; i < m_ui_btn_tbl.Length; i++)
		{
			m_ui_btn_tbl [i].Enabled = state;
		}

		// Re-enabling also calls m_scroll.setBtnEnable; disabling makes no scroll call.
		if (state) {
			m_scroll.setBtnEnable ();
		}
	}
		

	// カードリスト入れ替え
	private int[] ListSort(int sortType)
	{
		int i, j;
		// Sorts card objects with CardSortValu for sortType, then maps each sorted card back to
		// its id by reference equality over the whole id list. The cost therefore grows with the
		// square of the card count, and m_card_temp is overwritten as scratch. An empty id list
		// gives an empty array.
		List<TortezaCard> sortCardList = new List<TortezaCard> ();

		for (i = 0; i < m_list_buf.Length; i++) {
			sortCardList.Add (TortezaMenuData.GetCard (m_list_buf [i]));
		}

		int[] sortTbl = new int[m_list_buf.Length];

		sortCardList.Sort ((a, b) =>
			LanrarelCommonFunction.CardSortValu (a, b, sortType)
		);

		for (i = 0; i < m_list_buf.Length; i++) {
			for (j = 0; j < m_list_buf.Length; j++) {
				m_card_temp = TortezaMenuData.GetCard (m_list_buf [j]);
				if (sortCardList [i] == m_card_temp) {
					sortTbl [i] = m_list_buf [j];
				}
			}
		}

		return sortTbl;
	}
	//--

	private void TutorialWebView()
	{
		// The limit tutorial page is shown once. It opens only while its flag is unset, with a
		// single close button, and the flag is set right after opening.
		TortezaMenuData.eTutorialInitFlg tutorial = TortezaMenuData.eTutorialInitFlg.limit;

		bool flagCheck = TortezaMenuData.GetTutorialWebview (tutorial);

		if (!flagCheck) {
			string url = TortezaMenuData.GetTutorialUrl (tutorial);
			// URLをセット
			m_web_view.SetURL (url);
			// ボタンの個数を指定
			m_web_view.SetButtonNum (1, false);
			// ボタン名
			m_web_view.SetText (0, TortezaTextTable.GetText (eTextTbl.close));
			m_web_view.SetButtonClose (true);
			// WebView表示
			m_web_view.Open ();

			TortezaMenuData.SetTutorialWebview (tutorial);
		}
	}
}
