/*
 * Runs the serial (gift) code screen as a flow screen. ButtonHit opens the keyboard or sends the
 * typed code. Calc copies the keyboard text into m_code, polls the pending request, opens dialogs
 * from the response and handles leaving through the main menu. When a response names a gift
 * campaign, a selection window of its items opens; picking one opens a yes/no confirmation, and
 * yes sends a second request with the chosen item id. OpenDialog chooses which window to show,
 * while DialogRun reads a touch on one frame and acts on it on a later one, using m_close_win,
 * m_win_push_no and m_dialog_state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TortezaFlowExtSerialCode : TortezaFlowBase
{
	// m_mode に入れる値 (TortezaFlowBase.MODE_xxx)。m_mode へそのまま代入するので int の定数
	private static class eMode
	{
		public const int In = MODE_IN_ANIME_WAIT;
		public const int Calc = MODE_CALC;
		public const int Out = MODE_OUT_ANIME_WAIT;
		public const int Out_Fin = MODE_OUT_ANIME_END;
	}

	/// <summary>
	/// eBtnNum is 1, so only the OK button is built from m_obj_tbl. eBtnText is the number the
	/// separate text-input button passes to ButtonHit.
	/// </summary>
	private enum eBtnID
	{
		eBtn01Ok,
		eBtnNum,
		eBtnText = 2,
	};

	private enum eTextID
	{
		eText01ComSha,
		eText02Com,
		eText03Serial,
		eTextNum,
	};

	private enum eConnect
	{
		List = 0,
		InputStr,
		Select,
	};

	/// <summary>
	/// Values below 900 are server result codes that OpenDialog maps to messages. Select and
	/// SelectCheck equal the 901 and 902 that open the item selection and the confirmation.
	/// </summary>
	private enum eOpenState
	{
		// シングル
		Success = 0,
		WrongCode,
		OrverCount,
		Used,
		NoReward,
		OutDeadline,
		NotSelect,

		// フリー
		NotWindowType = 900,
		Select,
		SelectCheck,
	};

	/// <summary>
	/// Tells DialogRun which window is up: a one-button message, a yes/no confirmation, or the item
	/// selection.
	/// </summary>
	private enum eDialogState
	{
		Single = 0,
		Double,
		Multi,
	}

	private const int c_BUTTON_INPUT = 9;
	private const int C_BUTTON_NUM = 1;
	private const int C_TEXT_NUM = 3;

	public CguiBase						m_in_out = null;
	protected int[]						m_next_tbl;

	public GameObject[]					m_obj_tbl;
	private CguiBtnBase[]				m_btn_tbl;
	private prironor.ui.BelvevexUIButtonAdvanced[]	m_ui_btn_tbl;

	public TortezaTextBase[]				m_textBase_tbl;
	public TortezaDialogManager				m_dialog_win;
	public LanrarelDialog					m_select_win;	
	public TortezaKeyboardManager			m_keyboard;
	public prironor.ui.BelvevexUIButtonAdvanced	m_ui_btn;		// テキスト入力ボタン

	protected string					m_code			= string.Empty;

	protected bool						m_input_text;
	protected bool						m_connect_code;

	protected int						m_connect_result;
	protected int						m_dialog_state;

	private int							m_win_push_no	= -1;
	protected int						m_select_no;

	protected bool						m_dialog_isopen;
	protected string[]					m_member_name;

	/// <summary>
	/// Holds the eConnect value of the request that m_connect_code is waiting for; Calc reads it to
	/// decide what the response means.
	/// </summary>
	private int 						m_connect_state = 0;

	// ギフトコードで選択するアイテムたち
	private int							m_gift_select_cnt;
	/// <summary>
	/// Parallel arrays filled from the campaign item list after it is sorted by no. The first holds
	/// each item's no, used for its sprite and member name; the second holds its id, which is sent
	/// on selection.
	/// </summary>
	private int[]						m_gift_select_id;
	private int[]						m_gift_item_id;
	private int							m_select_item_id;

	private bool 						m_close_win = false;

	public TortezaFlowExtSerialCode()
	{
	}
	
	public override void Init()
	{
		base.Init();

		// Here the count is used as is: entry 2 gives the number of flow numbers, read from index
		// 3 on.
		int cnt = int.Parse(m_data_str_tbl[2]);
		
		if (cnt > 0)
		{
			m_next_tbl = new int[cnt];
			
			for (int idx = 0; idx < cnt; ++idx)
			{
				int tbl_idx = (3 + idx);		// 配置の３個目から
			
				m_next_tbl[idx] = int.Parse(m_data_str_tbl[tbl_idx]);
			}
		}

		m_btn_tbl = new CguiBtnBase[(int)eBtnID.eBtnNum];
		m_ui_btn_tbl = new prironor.ui.BelvevexUIButtonAdvanced[(int)eBtnID.eBtnNum];
		
		for (int i = 0; i < (int)eBtnID.eBtnNum; i++)
		{
			m_btn_tbl[i] = m_obj_tbl[i].GetComponent<CguiBtnBase>();
			m_ui_btn_tbl[i] = m_obj_tbl[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
			m_ui_btn_tbl[i].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, new Action<int>(this.ButtonHit), i);

			// The OK button's sprite lists, except the second one, switch to sprite 1.
			if (i == (int)eBtnID.eBtn01Ok)
			{
				TortezaSpriteChangeList[] list = m_obj_tbl[i].GetComponents<TortezaSpriteChangeList>();

				for (int j = 0; j < list.Length; j++)
				{
					if (j == 1)
					{
						continue;
					}

					TortezaSpriteChange	sc	= list[j].m_sprite_change_list[0];
					sc.SetSprite(1);
				}
			}
		}

		m_ui_btn.AddInputDelegate<int>(prironor.ui.eEventType.CLICK, new Action<int>(this.ButtonHit), 2);

		// テキストオブジェクトの生成
		string strText = talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.serial_top);

		for (int no = 0; no < (int)eTextID.eTextNum; ++no)
		{
			// キャンバスを設定
			m_textBase_tbl[no].SetCanvas(m_canvas);

			// テキストの生成
			m_textBase_tbl[no].CreateText(0.0f);

			// The first two texts take the serial_top string and the third shows the current code.
			// All of them stay hidden until InAnimeWaitCalc sees the open animation end.
			if (no != (int)eTextID.eText03Serial)
			{
				// テキストのセット
				m_textBase_tbl[no].SetText(strText);
			}
			else
			{
				// テキストのセット
				m_textBase_tbl[no].SetText(m_code);
			}

			// 初期状態では非表示
			m_textBase_tbl[no].SetEnable(false);
		}

		//ダイアログ
		m_dialog_win.SetAutoDeleteFlg(false);
		
		//選択ダイアログ
		m_select_win.SetCanvas(m_sub_canvas);
		
		m_input_text = false;
		m_connect_result = 1;
		
		// Six member names. OpenDialog(902) picks one by the item's no minus one, so nos 1 to 6
		// map to these entries in order.
		m_member_name = new string[]{talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.member_red),talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.member_blue),talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.member_pink),talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.member_purple),talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.member_green),talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.member_yellow)};
	}

	protected override void InAnimeStartCalc()
	{
		m_in_out.Open();
		for(int idx = 0; idx < m_btn_tbl.Length; idx++)
		{
			m_btn_tbl[idx].Open();
		}

		// オープンモードへ
		m_mode = eMode.In;
	}
	
	protected override void InAnimeWaitCalc()
	{
		// The texts are shown only once the open animation has stopped, and then the screen
		// switches to its per-frame mode.
		if (!m_in_out.IsOpenPlaying())
		{
			// テキストを表示
			for (int no = 0; no < (int)eTextID.eTextNum; ++no)
			{
				m_textBase_tbl[no].SetEnable(true);
			}

			// 待機モードへ
			m_mode = eMode.Calc;
		}
	}

	protected override void OutAnimeStartCalc()
	{
		TitleClose();

		for (int i = 0 ; i < (int)eTextID.eTextNum; i++)
		{
			m_textBase_tbl[i].SetEnable(false);
		}

		m_in_out.Close();
		m_mode = eMode.Out;
	}
	
	protected override void OutAnimeWaitCalc()
	{
		if (!m_in_out.IsClosePlaying())
		{
			m_mode = eMode.Out_Fin;
		}
	}

	protected override void Calc()
	{
		int hit_no;
		bool bChange = false;
		
		// Runs once the keyboard has closed after ButtonHit opened it. A cancelled input leaves
		// m_code unchanged, and m_input_text is cleared either way.
		if(m_input_text == true && m_keyboard.IsOpen() == false)
		{
			if(m_keyboard.IsCancel() == false)
			{
				m_code = m_keyboard.InputText;
				m_textBase_tbl[2].SetText(m_code);
			}
			m_input_text = false;
		}

		// 通信待ち
		if(m_connect_code)
		{
			int result;
			result = m_connect.GetResponseResult();
			// A negative result means no response yet, and the return below skips dialogs and hit
			// checks until one arrives. A positive result means success and zero means failure;
			// both read the shared gift code response.
			if(result >= 0){
				if(result != 0){
					qualanex.response.GiftCodeResponse gift_code_ans;
					gift_code_ans = TortezaMenuData.GetGiftCodeResponse();
					switch(m_connect_state){
						case (int)eConnect.InputStr:
							m_connect_code = false;		// 結果は出たのでもうレスポンスをチェックしない
							Debug.Log("code input success");

							if(gift_code_ans.targetGiftCampaign != null)
							{
								// 選択先のデータをコピー
								List<qualanex.entity.GiftCampaignItem> list = gift_code_ans.targetGiftCampaign.giftCampaignItemList;
								// The sort below puts rows in ascending no order, so items with
								// nos 3 and 1 end up as 1 then 3, and row 1 shows no 1.
								m_gift_select_cnt = list.Count;
								m_gift_select_id = new int[m_gift_select_cnt];
								m_gift_item_id = new int[m_gift_select_cnt];

								// 小さいNo順に回す
								list.Sort(
									delegate(qualanex.entity.GiftCampaignItem a, qualanex.entity.GiftCampaignItem b){
										return a.no - b.no;
									}
								);

								for(int cnt = 0;cnt < m_gift_select_cnt;cnt++){
									m_gift_select_id[cnt] = list[cnt].no;
									m_gift_item_id[cnt] = list[cnt].id;
								}

								// 901 opens the item selection window instead of a message.
								OpenDialog(901);
							}
							else
							{
								// その他の場合
								OpenDialog(gift_code_ans.result);
							}
							break;

						case (int)eConnect.Select:
							Debug.Log("code input success");
							m_connect_code = false;		// 結果は出たのでもうレスポンスをチェックしない

							// 入力完了の通信を受け取ったので結果を受け取る
							OpenDialog(gift_code_ans.result);
							break;

						default:
							break;
					}
				}
				else{
					qualanex.response.GiftCodeResponse gift_code_ans;
					gift_code_ans = TortezaMenuData.GetGiftCodeResponse();
					switch(m_connect_state){
						case (int)eConnect.InputStr:
							Debug.Log("code input error");
							OpenDialog(gift_code_ans.result);
							m_connect_code = false;		// 結果は出たのでもうレスポンスをチェックしない
							break;

						case (int)eConnect.Select:
							// 失敗処理
							OpenDialog(gift_code_ans.result);
							Debug.Log("code input error");
							m_connect_code = false;		// 結果は出たのでもうレスポンスをチェックしない
							break;

						default:
							break;
					}
				}
			}
			else{
				// 返事待ち
				return;
			}
		}

		// ダイアログ実行
		if(m_dialog_isopen)
		{
			// Dialog input is handled each frame while a window is open, before the menu hit
			// check.
			DialogRun();
		}

		// 当たりをチェック
		hit_no = HitCheck();
		// Hits 0 to 5 go through m_next_tbl, FLOW_BACK returns to the previous screen, and any
		// other non-negative value is taken as a flow number itself.
		if((hit_no >= 0) && (!m_out_wait_flg))
		{
			// 戻るボタン
			if(hit_no >= 0 && hit_no < 6)
			{
				if(m_next_tbl[hit_no] != m_this_flow_no)
				{
					m_next_flow_no = m_next_tbl[hit_no];
					bChange = true;
				}
			}
			// 履歴を見て戻る
			else if(hit_no == TortezaFlowConst.FLOW_BACK)
			{
				m_next_flow_no = m_prev_flow_no;		// 戻るときはこの画面の前の画面になる
				bChange = true;
			}
			// 遷移する
			else
			{
				m_next_flow_no = hit_no;
				bChange = true;
			}

			if(bChange)
			{
				m_out_wait_flg = true;
			}
		}
	}
	
	/// <summary>
	/// Returns the main menu's touch result; Calc treats any negative value as no touch.
	/// </summary>
	private int HitCheck()
	{
		int no;
		int hit_num = -1;
		for(no=0; no<MAIN_BUTTON_NUM; no++)
		{
			int result;
			result = m_main_btn_scr[no].GetHitNo();
			if(result >= 0){
				hit_num = result;
				break;
			}
		}

		// 戻るボタンチェック
		hit_num = m_main_menu.GetTouchResult();

		return hit_num;
	}

	private void Term()
	{
		for (int no = 0; no < (int)eTextID.eTextNum; ++no)
		{
		}
	}

	public void ButtonHit(int no)
	{
		switch(no)
		{
			// Opening the keyboard sets m_input_text, so Calc picks up the text once the keyboard
			// closes.
			case (int)eBtnID.eBtnText:
				m_keyboard.Open();
				m_input_text = true;
				break;
			case (int)eBtnID.eBtn01Ok:
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
				// The sound plays on every tap, but the code goes out only while the keyboard is
				// closed. The code is stored as the string parameter before the request, and
				// m_connect_state marks the request as the input step.
				if(m_keyboard.IsOpen() == false && m_code != string.Empty)	// 入力が空白は通信しない
				{
					TortezaMenuData.SetStringParam(m_code);
					m_connect.GiftCodeInputResponse();
					m_connect_state = (int)eConnect.InputStr;
					m_connect_code = true;
				}
				break;
		}
	}

	// ダイアログを開く処理
	private void OpenDialog(int no)
	{
		string str = string.Empty;

		// Setting this makes Calc call DialogRun every frame until a close clears it.
		m_dialog_isopen = true;

		if(no < 900)
		{
			switch(no)
			{
			case (int)eOpenState.Success:
				str = talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.seiral_success);
				break;

			case (int)eOpenState.WrongCode:
				str = talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.serial_error_miss);
				break;

			case (int)eOpenState.Used:
				str = talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.serial_error_used);
				break;

			case (int)eOpenState.OrverCount:
				str = talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.serial_error_use_orver);
				break;

			case (int)eOpenState.OutDeadline:
				str = talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.serial_error_deadline);
				break;

			// NoReward, NotSelect and any other code below 900 get the generic error text.
			default:
				// エラー処理
				str = talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.serial_error);
				break;
			}

			m_dialog_state = (int)eDialogState.Single;
			m_dialog_win.SetDialogType(0);				// 画像なし
			m_dialog_win.SetButtonType(1);				// 決定ボタンのみ

			m_dialog_win.SetButtonTex(0, 0);			// OKボタンのテクスチャをセット

			m_dialog_win.SetTitle(0);
			m_dialog_win.SetTextCanvasParentFalse(true);		// カメラ座標を変えるのでナシで
			m_dialog_win.SetText(str);					// メッセージ

			m_dialog_win.Open();
		}
		else if(no == 901)
		{
			// 選択ウィンドウ表示
			m_select_win.Open();

			m_select_win.SetSprite(0,0,2);			// タイトル表示
			m_select_win.SetSprite(0,1,1);			// カテゴリ表示
			m_select_win.SetSprite(0,2,1);			// チェックマーク
			m_select_win.SetSprite(0,3,1);			// 選択された事を教えるひし形

			// マトリクスは一気に全部操作する
			for(int cnt = 1;cnt < m_select_win.m_sprite_change_tbl.Length;cnt++){
				// Rows from 1 are item rows. Each first gets its default sprite and is active only
				// if an item exists for it; with two items, rows 1 and 2 are active and the rest
				// are hidden.
				m_select_win.SetSprite(cnt,0,(cnt - 1));
				if((cnt - 1) < m_gift_select_cnt){
					m_select_win.SetBtnActive(cnt,true);
				}
				else{
					m_select_win.SetBtnActive(cnt,false);
				}
			}

			for(int cnt = 0;cnt < m_gift_select_cnt;cnt++){
				// The item rows then show the sprite for the item's no minus one, so nos 2 and 5
				// give sprites 1 and 4.
				m_select_win.SetSprite((cnt + 1),0,(m_gift_select_id[cnt] - 1));
			}

			string[] strtbl = new string[]{talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.serial_select),talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.serial_select_member)};		// タイトルとカテゴリ
			m_select_win.SetTextTable(strtbl);

			m_dialog_state = (int)eDialogState.Multi;
		}
		else if(no == 902)
		{
			// The message is two text pieces around the chosen member's name, so m_select_no has
			// to be between 1 and 6.
			str = talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.serial_select_check0) + m_member_name[m_select_no-1] + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.serial_select_check1);
				
			// 選択したメンバーの確認
			m_dialog_state = (int)eDialogState.Double;
			m_dialog_win.SetDialogType(0);				// 画像なし
			m_dialog_win.SetButtonType(2);				// 二択ボタン

			m_dialog_win.SetButtonTex(0,1);
			m_dialog_win.SetButtonTex(1,2);

			m_dialog_win.SetTitle(0);
			m_dialog_win.SetTextCanvasParentFalse(true);		// カメラ座標を変えるのでナシで
			m_dialog_win.SetText(str);							// メッセージ

			m_dialog_win.Open();		
		}
	}

	// ダイアログ実行
	private void DialogRun()
	{
		// ダイアログの選択検知
		if(m_close_win)
		{
			// Acts on a choice recorded on an earlier frame; the else branch below only records
			// touches and sets m_close_win.
			switch(m_dialog_state)
			{
			case (int)eDialogState.Single:
				m_dialog_win.Close();
				m_dialog_isopen = false;
				m_close_win = false;
				break;

			case (int)eDialogState.Double:
				// Yes closes the dialog and sends the item selection with the same code and the
				// chosen item id. Calc then waits on that request as the Select step.
				if(m_win_push_no == 0)
				{
					m_dialog_win.Close();
					m_dialog_isopen = false;

					TortezaMenuData.SetStringParam(m_code);
					TortezaMenuData.SetSelectParam(0,m_select_item_id);
					m_connect.GiftCodeSelectItemResponse();
					m_connect_state = (int)eConnect.Select;
					m_connect_code = true;

					m_close_win = false;
				}
				else if(m_win_push_no == 1)
				{
					m_dialog_win.Close();
					m_dialog_isopen = false;
					m_close_win = false;
				}

				m_win_push_no = -1;
				break;

			// Nothing happens until the selection button animation has finished.
			case (int)eDialogState.Multi:
				// アニメーション終了時

				if(!m_select_win.BtnFixIsPlay())
				{
					// ダブルチェックへ
					if(m_win_push_no > 0)
					{
						// Push numbers count item rows from 1, so push 2 takes the second sorted
						// item and its id and opens the confirmation. Any other value just closes
						// the window.
						m_select_no = m_gift_select_id[m_win_push_no - 1];
						m_select_item_id = m_gift_item_id[m_win_push_no - 1];
						m_dialog_state = (int)eDialogState.Double;
						OpenDialog(902);
					}

					m_select_win.Close();
					m_close_win = false;
					m_win_push_no = -1;
				}
				break;
			}
		}
		else
		{
			if(m_dialog_state == (int)eDialogState.Single)
			{
				// シングル
				if(m_dialog_win.GetTouchResult() == 0)
				{
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

					m_close_win = true;
				}
			}
			else if(m_dialog_state == (int)eDialogState.Double)
			{
				// 二択
				if(m_dialog_win.GetTouchResult() == 0)
				{
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

					m_win_push_no = 0;
					m_close_win = true;
				}
				// Both results are read on every frame: touch 0 means yes and touch 1 means no.
				if(m_dialog_win.GetTouchResult() == 1)
				{
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

					m_win_push_no = 1;
					m_close_win = true;
				}
			}
			else if(m_dialog_state == (int)eDialogState.Multi)
			{
				// マルチ
				int ret = m_select_win.PushNum();
				if(ret != -1)
				{
					m_win_push_no = ret;
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
					m_close_win = true;
				}
				// The pushed number is reset every frame after it is read, so each press is
				// reported only once.
				m_select_win.PushInit();
			}
		}
	}
}
