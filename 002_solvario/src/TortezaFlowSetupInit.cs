/*
 * Runs the start-up connection sequence as a per-frame state machine: setup request, then login,
 * then master data download, then card image buffer setup, and finally hands off to the next flow.
 * Calc first checks menu and button touches that may request a flow change, then advances one step
 * of the state held in m_mode_no, and finally calls CheckSleep. The screen is kept awake from the
 * first setup step until m_out_wait_flg is raised. Failures open a retry dialog through
 * m_dialog_manager, and m_dialog_flg records whether that dialog is open so later steps know
 * whether to close it first.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlavia;

public class TortezaFlowSetupInit : TortezaFlowBase
{
	/// <summary>
	/// States of the connection sequence in Calc; each *_wait or *_error state polls a response or
	/// a dialog until it can move on.
	/// </summary>
	private enum eModeNo
	{
		setup_init,
		setup_wait,
		setup_error,
		login_init,
		login_wait,
		login_error,
		master_data_connect,
		card_buffer_init,
		card_buffer_wait,
		master_data_wait,
		download_error_init,
		download_error_init_wait,
		download_error_btn_wait,
		download_error_close_wait
	}

	public TortezaDialogManager m_dialog_manager;

	public CguiBase m_tsushin_obj;

	/// <summary>
	/// Seconds added each frame in Calc; reset at card_buffer_init so card_buffer_wait and
	/// master_data_wait measure time from there.
	/// </summary>
	private float m_timer;

	/// <summary>
	/// Progress bar value shown by the dialog, from 0 up to 1.
	/// </summary>
	private float m_gage;

	/// <summary>
	/// Counts up to 0.5 seconds between steps of the dots animation during download.
	/// </summary>
	private float m_download_timer;

	/// <summary>
	/// Number of dots shown after the loading text, cycling 0 to 3.
	/// </summary>
	private int m_download_no;

	/// <summary>
	/// True while Screen.sleepTimeout is held at never-sleep, so CheckSleep restores it only once.
	/// </summary>
	private bool m_no_sleep_flg;

	/// <summary>
	/// Text table id shown under the download message; alternates between two ids each time the
	/// dots wrap.
	/// </summary>
	private int m_load_text_no;

	private bool m_dialog_flg;

	private eModeNo m_mode_no;

	private eModeNo m_old_mode_no;

	/// <summary>
	/// Target flow numbers read from the data table; index 0 is the success target and index 1 the
	/// target after an error.
	/// </summary>
	protected int[] m_next_tbl;

	public override void Init()
	{
		base.Init();
		// Entry 2 of m_data_str_tbl holds the count and the flow numbers follow from entry 3, so a
		// count of 2 reads entries 3 and 4; a count of 0 or less leaves m_next_tbl null.
		int num = int.Parse(m_data_str_tbl[2]);
		if (num > 0)
		{
			m_next_tbl = new int[num];
			for (int i = 0; i < num; i++)
			{
				int num2 = 3 + i;
				m_next_tbl[i] = int.Parse(m_data_str_tbl[num2]);
			}
		}
		m_dialog_manager.SetAutoDeleteFlg(false);
		m_dialog_manager.SetAudioManager(m_audio_manager);
		m_dialog_manager.SetAudioClipTbl(m_audio_clip_tbl);
		m_timer = 0f;
		m_no_sleep_flg = false;
		m_dialog_flg = false;
		m_mode_no = eModeNo.setup_init;
	}

	protected override void InAnimeStartCalc()
	{
		m_mode = 2;
	}

	protected override void InAnimeWaitCalc()
	{
		m_mode = 3;
	}

	protected override void OutAnimeStartCalc()
	{
		m_mode = 6;
		TitleClose();
	}

	protected override void OutAnimeWaitCalc()
	{
		m_mode = 7;
	}

	protected override void Calc()
	{
		m_timer += Time.deltaTime;
		// A result from 0 to 5 is looked up in m_next_tbl, so the table must hold that many
		// entries, and a target equal to this flow is ignored; 9999 returns to the previous flow;
		// any other non-negative value is used directly as the flow number.
		int num = HitCheck();
		if (num >= 0)
		{
			bool flag = false;
			if (num >= 0 && num < 6)
			{
				if (m_next_tbl[num] != m_this_flow_no)
				{
					m_next_flow_no = m_next_tbl[num];
					flag = true;
				}
			}
			else if (num == 9999)
			{
				m_next_flow_no = m_prev_flow_no;
				flag = true;
			}
			else
			{
				m_next_flow_no = num;
				flag = true;
			}
			if (flag)
			{
				m_out_wait_flg = true;
			}
		}
		switch (m_mode_no)
		{
			case eModeNo.setup_init:
				// Value -1 is Unity's SleepTimeout.NeverSleep; CheckSleep sets it back to -2,
				// SystemSetting.
				Screen.sleepTimeout = -1;
				Debug.Log((object)"$$$$$$$ SleepTimeout.NeverSleep");
				m_no_sleep_flg = true;
				m_connect.SetupResponse();
				m_mode_no = eModeNo.setup_wait;
				break;
			case eModeNo.setup_wait:
			{
				int responseResult = m_connect.GetResponseResult();
				// A negative result means the response is still pending, so the step is polled
				// again next frame.
				if (responseResult < 0)
				{
					break;
				}
				if (responseResult == 0)
				{
					m_mode_no = eModeNo.setup_error;
					qualanex.response.SetupResponse setupResponse = TortezaMenuData.GetSetupResponse();
					// The error code adds 10 for ngword, 20 for notMatchPush and 100 for noParam,
					// so ngword plus noParam gives 110; 99999 means no response object was
					// available.
					int num3 = 0;
					if (setupResponse != null)
					{
						if (setupResponse.ngword)
						{
							num3 += 10;
						}
						if (setupResponse.notMatchPush)
						{
							num3 += 20;
						}
						if (setupResponse.noParam)
						{
							num3 += 100;
						}
					}
					else
					{
						num3 = 99999;
					}
					m_dialog_manager.SetErrorCode(num3);
					m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error, true, string.Empty);
					m_dialog_manager.Open();
					m_dialog_flg = true;
					break;
				}
				qualanex.response.SetupResponse setupResponse2 = TortezaMenuData.GetSetupResponse();
				if (!setupResponse2.success)
				{
					// Starting from 10000 marks a response that arrived but reported failure, so
					// all three flags set give 10130.
					int num4 = 10000;
					if (setupResponse2.ngword)
					{
						num4 += 10;
					}
					if (setupResponse2.notMatchPush)
					{
						num4 += 20;
					}
					if (setupResponse2.noParam)
					{
						num4 += 100;
					}
					m_dialog_manager.SetErrorCode(num4);
					m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error, true, string.Empty);
					m_dialog_manager.Open();
					m_dialog_flg = true;
					m_mode_no = eModeNo.setup_error;
				}
				else
				{
					m_mode_no = eModeNo.login_init;
				}
				break;
			}
			case eModeNo.login_init:
				m_connect.LoginResponse();
				m_mode_no = eModeNo.login_wait;
				m_tsushin_obj.Open();
				m_dialog_manager.SetDialogType(0);
				m_dialog_manager.SetButtonType(0);
				m_dialog_manager.SetTitle(1);
				m_gage = 0f;
				m_dialog_manager.SetGage(m_gage);
				m_dialog_manager.SetTextCanvasParentFalse(true);
				m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.data_download));
				m_dialog_manager.Open();
				m_dialog_flg = true;
				m_download_no = 0;
				m_download_timer = 0f;
				break;
			case eModeNo.login_wait:
			{
				int responseResult = m_connect.GetResponseResult();
				if (responseResult < 0)
				{
					break;
				}
				if (responseResult == 0)
				{
					m_mode_no = eModeNo.login_error;
					qualanex.response.LoginResponse loginResponse = TortezaMenuData.GetLoginResponse();
					int num2 = 0;
					// The code shown is the server's authResult, or 99999 when no login response
					// exists.
					num2 = ((loginResponse == null) ? 99999 : loginResponse.authResult);
					m_dialog_manager.DestroyDialog();
					if (!TortezaMenuData.MaintenanceFlg)
					{
						m_dialog_manager.SetErrorCode(num2);
						m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error, true, string.Empty);
						m_dialog_manager.Open();
						m_dialog_flg = true;
					}
					else
					{
						// In maintenance no dialog is opened; the flow leaves straight to flow 2.
						m_out_wait_flg = true;
						m_next_flow_no = 2;
					}
					m_tsushin_obj.Close();
				}
				else
				{
					m_mode_no = eModeNo.master_data_connect;
					m_load_text_no = 194;
				}
				break;
			}
			case eModeNo.login_error:
				if (m_dialog_manager.IsClose())
				{
					// A touch result of 0 retries the login; any other result leaves for
					// m_next_tbl[1].
					if (m_dialog_manager.GetTouchResult() == 0)
					{
						m_mode_no = eModeNo.login_init;
					}
					else
					{
						m_next_flow_no = m_next_tbl[1];
						m_out_wait_flg = true;
					}
					m_dialog_manager.DestroyDialog();
					m_dialog_flg = false;
				}
				break;
			case eModeNo.setup_error:
				if (m_dialog_manager.IsClose())
				{
					m_next_flow_no = m_next_tbl[1];
					m_out_wait_flg = true;
					m_dialog_manager.DestroyDialog();
					m_dialog_flg = false;
				}
				break;
			case eModeNo.master_data_connect:
			{
				bool requestMasterResponse = false;
				requestMasterResponse = m_connect.GetRequestMasterResponse();
				if (m_connect.GetFailFlg || m_connect.GetDisposeFlg)
				{
					// The interrupted state is kept in m_old_mode_no before switching to the
					// download error path.
					m_old_mode_no = m_mode_no;
					m_mode_no = eModeNo.download_error_init;
					break;
				}
				if (m_connect.GetMaserDataListNum > 0)
				{
					// Progress covers up to 0.99 in proportion to completed requests, so 2 of 4
					// lists gives 0.495; the last 0.01 is filled during card_buffer_wait.
					m_gage = 0.99f / (float)m_connect.GetMaserDataListNum * (float)m_connect.GetRequestMasterNo;
				}
				else
				{
					m_gage = 0.99f;
				}
				string text = string.Empty;
				for (int i = 0; i < m_download_no; i++)
				{
					text += ".";
				}
				m_download_timer += Time.deltaTime;
				if (m_download_timer >= 0.5f)
				{
					// When the counter wraps from 3 to 0, every two seconds, the second text line
					// switches.
					m_download_no = (m_download_no + 1) % 4;
					m_download_timer = 0f;
					if (m_download_no == 0)
					{
						if (m_load_text_no == 194)
						{
							m_load_text_no = 221;
						}
						else
						{
							m_load_text_no = 194;
						}
					}
				}
				m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.data_download) + "\n" + TortezaTextTable.GetText(m_load_text_no) + " " + text);
				m_dialog_manager.SetGage(m_gage);
				if (requestMasterResponse)
				{
					m_mode_no = eModeNo.card_buffer_init;
				}
				break;
			}
			case eModeNo.card_buffer_init:
			{
				// Collects the ids the card buffer must not evict: the unique card ids in all six
				// decks, or ids 1 to 6 when there is no user, plus the fixed ids 133 to 138.
				List<int> list = new List<int>();
				m_card_list_buffer.Init(100, ".jpg", string.Empty, "_half", 5, TortezaCardList.eType.card);
				m_card_list_buffer.SetAssetLoader(m_card_list_loader);
				TortezaDeck tortezaDeck = null;
				TortezaCard tortezaCard = null;
				for (int i = 0; i < 6; i++)
				{
					if (TortezaMenuData.UserEnable)
					{
						tortezaDeck = TortezaMenuData.GetDeckDic(i);
						for (int j = 0; j < tortezaDeck.IdTbl.Length; j++)
						{
							if (tortezaDeck.IdTbl[j] != 0L)
							{
								tortezaCard = TortezaMenuData.GetCardInId(tortezaDeck.IdTbl[j]);
								if (!list.Contains(tortezaCard.CardID))
								{
									list.Add(tortezaCard.CardID);
								}
							}
						}
					}
					else
					{
						list.Add(i + 1);
					}
				}
				list.Add(133);
				list.Add(134);
				list.Add(135);
				list.Add(136);
				list.Add(137);
				list.Add(138);
				m_card_list_buffer.SetNotRemoveId(list.ToArray());
				TortezaCardListAsset.SetCardList(m_card_list_buffer);
				m_avatar_card_list_buffer.Init(100, ".jpg", string.Empty, "_half", -1, TortezaCardList.eType.avatar);
				m_avatar_card_list_buffer.SetAssetLoader(m_avatar_card_list_loader);
				TortezaCardListAsset.SetAvatarCardList(m_avatar_card_list_buffer);
				m_mode_no = eModeNo.card_buffer_wait;
				m_timer = 0f;
				break;
			}
			case eModeNo.card_buffer_wait:
				// Fills the last 0.01 of the bar over half a second, so at 0.25 seconds the value
				// is 0.995, capped at 1.
				m_gage = 0.99f + m_timer / 0.5f * 0.01f;
				if (m_gage > 1f)
				{
					m_gage = 1f;
				}
				m_dialog_manager.SetGage(m_gage);
				if (m_timer >= 0.5f)
				{
					m_dialog_manager.Close();
					m_dialog_flg = false;
					m_tsushin_obj.Close();
					m_mode_no = eModeNo.master_data_wait;
				}
				break;
			case eModeNo.master_data_wait:
				if (m_dialog_manager.IsClose())
				{
					m_dialog_manager.DestroyDialog();
					m_next_flow_no = m_next_tbl[0];
					m_out_wait_flg = true;
				}
				// Leaves after the dialog closes or once 2 seconds have passed since
				// card_buffer_init, whichever comes first.
				if (m_timer >= 2f)
				{
					m_next_flow_no = m_next_tbl[0];
					m_out_wait_flg = true;
				}
				break;
			case eModeNo.download_error_init:
				// Closes the loading dialog and connection indicator only if the dialog was open.
				if (m_dialog_flg)
				{
					m_dialog_manager.Close();
					m_tsushin_obj.Close();
				}
				m_mode_no = eModeNo.download_error_init_wait;
				break;
			case eModeNo.download_error_init_wait:
				if (m_dialog_flg && m_dialog_manager.IsClose())
				{
					m_dialog_flg = false;
					m_dialog_manager.DestroyDialog();
				}
				if (!m_dialog_flg)
				{
					string text2 = string.Empty;
					// Only with a user loaded is the error dialog, with the user's code and
					// password, opened and the state advanced; otherwise this state is checked
					// again next frame.
					if (TortezaMenuData.UserEnable)
					{
						TortezaUserData user = TortezaMenuData.GetUser();
						text2 = "引き継ぎコード：<color=red>" + user.UserCode + "</color>\nパスワード：<color=red>" + user.PassWord + "</color>";
						m_dialog_manager.SetDialogType(0);
						m_dialog_manager.SetButtonType(1);
						m_dialog_manager.SetButtonTex(0, 4);
						m_dialog_manager.SetTitle(2);
						m_dialog_manager.SetTextCanvasParentFalse(true);
						m_dialog_manager.SetText("通信エラーが発生しました。\n通信状況を確認してもう一度トライしてください。\n" + text2);
						m_dialog_manager.Open();
						m_dialog_flg = true;
						m_mode_no = eModeNo.download_error_btn_wait;
					}
				}
				break;
			case eModeNo.download_error_btn_wait:
				// Any touch result of 0 or more closes the dialog; once closed, the sequence
				// restarts from login_init.
				if (m_dialog_manager.GetTouchResult() >= 0)
				{
					m_dialog_manager.Close();
					m_mode_no = eModeNo.download_error_close_wait;
				}
				break;
			case eModeNo.download_error_close_wait:
				if (m_dialog_manager.IsClose())
				{
					m_dialog_flg = false;
					m_dialog_manager.DestroyDialog();
					m_mode_no = eModeNo.login_init;
				}
				break;
		}
		CheckSleep();
	}

	/// <summary>
	/// The value returned is the result of m_main_menu.GetTouchResult(), read after scanning the
	/// seven button scripts.
	/// </summary>
	private int HitCheck()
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
		result = m_main_menu.GetTouchResult();
		return result;
	}

	private void CheckSleep()
	{
		// Runs each frame but acts once, when the flow is about to leave while the never-sleep
		// setting is held.
		if (m_out_wait_flg && m_no_sleep_flg)
		{
			Screen.sleepTimeout = -2;
			Debug.Log((object)"$$$$$$$ SleepTimeout.SystemSetting");
			m_no_sleep_flg = false;
		}
	}
}
