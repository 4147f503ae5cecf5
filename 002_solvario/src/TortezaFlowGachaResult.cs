/*
 * Shows the results of a gacha pull as a grid of buttons, either cards or avatar parts depending
 * on the gacha type. Init reads the next-flow table, instantiates the buttons and fills them
 * through CardView. The phases advance by writing eFlowCase values into m_mode: in-animation, Main
 * (Calc), out-animation, Out. Calc polls for card list updates, staggered rare effects, the
 * convert dialog, a pending sell request, the open sub-window and menu hits, in that order.
 * Eligible cards can be converted together; afterwards CardBuyAfterView repacks the remaining
 * cards, and m_card_num_index maps each button back to its original result index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using talvanex;
using fenlavia;
using qualanex;
using solvario;
using ys.avatar;

public class TortezaFlowGachaResult : TortezaFlowBase
{
	/// <summary>
	/// Chosen in Init from the gacha type; it decides whether buttons show cards (with detail
	/// navigation) or avatar parts (with a detail sub-window).
	/// </summary>
	private enum ePageType
	{
		card,
		avatar
	}
	
	private enum eFlowMode
	{
		card_view,
		detail_view
	}
	
	/// <summary>
	/// Index into m_sub_win_tbl and the value kept in m_win_state, so the table order must match
	/// these entries.
	/// </summary>
	private enum eSubWin
	{
		parts,
		card_buy,
		max
	}	
	
	/// <summary>
	/// Index into m_gui_btn_tbl; OpenGuiBtn opens close alone when nothing can be converted, and
	/// buy_2 with close_2 otherwise.
	/// </summary>
	private enum eBtnID
	{
		close = 0,
		buy_2,
		close_2,
		max
	}
	
	private enum eTutoId
	{
		C_5 = 30050,
	}
	
	/// <summary>
	/// Base slot numbers for the convert window sprites; StartPos names only Ki5 and writes the
	/// other offsets as the literals 5, 15 and 23, which equal these values.
	/// </summary>
	private enum eCardOffset
	{
		Ki5 = 0,
		Ki10 = 5,
		Gu5 = 15,
		Gu10 = 23
	}
	
	// m_mode に入れる値 (TortezaFlowBase.MODE_xxx)
	private enum eFlowCase
	{
		InAfter = MODE_IN_ANIME_WAIT,
		Main = MODE_CALC,
		OutAfter = MODE_OUT_ANIME_WAIT,
		Out = MODE_OUT_ANIME_END
	}
	
	// 行き先のフロー番号 (Back は戻るボタンのヒット番号)
	private enum eFlowNo
	{
		Home = TortezaFlowConst.FLOW_HOME,
		Adv = TortezaFlowConst.FLOW_LIVE,
		Menu = TortezaFlowConst.FLOW_MEMBER,
		Gacha = TortezaFlowConst.FLOW_GACHA,
		IndividualDetail = TortezaFlowConst.FLOW_CARD_BOX_CARD_DETAIL,
		GachaExec = TortezaFlowConst.FLOW_HOME,		// チュートリアルの引き後はホームへ (チャプターの続きはホームが振り分ける)
		Back = TortezaFlowConst.FLOW_BACK
	}
	
	// avatarMemberId (メンバーごとに 1 ビット) -> デッキの並び 0..5
	private enum ysCharaCategory
	{
		PLAYER = 1,
		NAKAMA_01 = 2,
		NAKAMA_02 = 4,
		NAKAMA_03 = 8,
		OPERATOR_01 = 16,
		OPERATOR_02 = 32
	}
	
	/// <summary>
	/// Number of button instances Init creates, so m_btn_parent_tbl needs at least this many
	/// parents; CardView clamps the card count to it.
	/// </summary>
	private const int C_BUTTON_NUM = 24;
	
	public CguiBase m_in_out;
	public GameObject m_btn_pre;
	public GameObject[] m_btn_parent_tbl;
	public GameObject m_scroll_base;
	public GameObject m_scroll_bar;
	public LanrarelDialog[] m_sub_win_tbl;
	public CguiBase m_close_btn_in_out;
	public CguiBtnBase[] m_gui_btn_tbl;
	public prironor.ui.BelvevexUIButtonAdvanced m_buy_btn_ui;
	public TortezaDialogManager m_dialog_manager;
	public prironor.ae.BelvevexAEController m_convert_ae;
	/// <summary>
	/// Seconds SoundCalc waits after a successful sell before the member_spirit sound plays.
	/// </summary>
	public float m_sound_delay;
	public TortezaSpriteColorChange[] m_buy_btn_color;
	
	private float m_sound_timer;
	private bool m_sound_f;
	/// <summary>
	/// Result count: plus cards on a card page, new plus updated parts on an avatar page; it sizes
	/// the rare tables and bounds the convert scans.
	/// </summary>
	private int m_btn_num;
	private GameObject[] m_btn_tbl;
	private CguiBtnBase[] m_btn_base_tbl;
	private TortezaGachaBtn04[] m_btn_scr_tbl;
	private prironor.ui.BelvevexUIButtonAdvanced[] m_btn_ui_tbl;
	private int m_page_type;
	private qualanex.response.GachaResponse m_gacha_response;
	private List<int> m_gacha_id_list;
	/// <summary>
	/// Flow numbers parsed from m_data_str_tbl. Entries 0 to 5 answer menu hits, 6 is the exit
	/// after the results and 7 is the card detail flow.
	/// </summary>
	protected int[] m_next_tbl;
	/// <summary>
	/// Parts in the same order as the avatar buttons, so CardPress(no) can read the part shown on
	/// button no.
	/// </summary>
	private TortezaAvatarParts[] m_result_parts_tbl;
	/// <summary>
	/// True from the moment a sub-window is requested until its close finishes; while set, Calc
	/// routes input to that window.
	/// </summary>
	private bool m_sub_window;
	/// <summary>
	/// Pending open: waits until no result button is still playing its fix animation.
	/// </summary>
	private bool m_win_open;
	/// <summary>
	/// Pending close: waits until the window's own button animation has finished.
	/// </summary>
	private bool m_win_close;
	private int m_win_state;
	/// <summary>
	/// Set in Init when items were converted; InAnimeWaitCalc then shows the convert dialog once.
	/// </summary>
	private bool m_check_convert_flg;
	private bool m_dialog_view_flg;
	/// <summary>
	/// Per-button flag and countdown for the delayed rare effect, consumed by RareEffectCalc.
	/// </summary>
	private bool[] m_rare_play_flg_tbl;
	private float[] m_rare_play_time_tbl;
	private GameObject m_tutorial_obj;
	private TortezaTutorial m_tutorial_scr;
	private int m_tutorial_no;
	/// <summary>
	/// Last tutorial step shown below 99; step 2 is only shown when this is 1, because
	/// m_tutorial_no itself becomes 99 after each step.
	/// </summary>
	private int m_check_tutorial_no;
	private solvario.gui.CsyGUITutorialWindow m_tutorial_window;
	private bool m_tutorial_touch_stop_flg;
	private TortezaCardList m_card_list;
	private int[] m_load_card_id_tbl;
	/// <summary>
	/// True from sending SellResponse until GetResponseResult reports a result; while it is true,
	/// Calc waits.
	/// </summary>
	private bool m_buy_connect;
	/// <summary>
	/// IDs of the cards chosen for conversion, at most 10; CardBuyAfterView hides these, and null
	/// means no conversion is pending.
	/// </summary>
	private long[] m_buy_id_tbl;
	/// <summary>
	/// After a conversion, maps a button slot to its original plus-card index so CardPress opens
	/// the right card.
	/// </summary>
	private int[] m_card_num_index;
	/// <summary>
	/// Once set, card list updates redraw through CardBuyAfterView so converted cards stay hidden.
	/// </summary>
	private bool m_buy_after;
	
	public TortezaFlowGachaResult(){}
	
	// ==================================================
	
	public override void Init()
	{
		// Base setup must run first, because m_data_str_tbl, m_audio_manager and the other
		// inherited members used below are read from it.
		base.Init();
		
		//setdata
		int t_len = int.Parse(m_data_str_tbl[2]);
		int t_count;
		
		if(t_len > 0)
		{
			m_next_tbl = new int[t_len];
			
			for(t_count=0;t_count<t_len;t_count++)
			{
				int num = 3 + t_count;
				m_next_tbl[t_count] = int.Parse(m_data_str_tbl[num]);
			}
		}
		
		m_gacha_response = TortezaMenuData.GetGachaResponse();
		m_gacha_id_list = m_gacha_response.AvatarPartsIdList;
		
		TortezaGachaInfo gacha_data = TortezaMenuData.GetGachaInfoId(TortezaMenuData.GachaPageId);
		
		// Gacha types 3, 4 and 5 show avatar parts with the avatar card list; every other type
		// shows cards.
		if(gacha_data.type == 3 || gacha_data.type == 4 || gacha_data.type == 5)
		{
			 m_page_type = (int)ePageType.avatar;
			 m_card_list = TortezaCardListAsset.GetAvatarCardList();
		}else																							
		{
			m_page_type = (int)ePageType.card;
			m_card_list = TortezaCardListAsset.GetCardList();
		}
		
		if(m_page_type == (int)ePageType.card)
		{
			m_btn_num = TortezaMenuData.GetPlusCardTblNum();
		}else		
		{
			m_btn_num = TortezaMenuData.GetPlusAvatarPartsTblNum() + TortezaMenuData.UpdateAvatarPartsNum;
		}
		
		// Up to 16 results fit without scrolling, so the scroll base is hidden.
		if(m_btn_num <= 16)
		{
			m_scroll_base.SetActive(false);
		}
		
		//dialog
		m_dialog_manager.SetAutoDeleteFlg(false);
		m_dialog_manager.SetAudioManager(m_audio_manager);
		m_dialog_manager.SetAudioClipTbl(m_audio_clip_tbl);
		m_dialog_manager.SetTextCanvasParentFalse(true);
		
		//btn
		m_btn_tbl = new GameObject[C_BUTTON_NUM];
		m_btn_scr_tbl = new TortezaGachaBtn04[C_BUTTON_NUM];
		m_btn_base_tbl = new CguiBtnBase[C_BUTTON_NUM];
		m_btn_ui_tbl = new prironor.ui.BelvevexUIButtonAdvanced[C_BUTTON_NUM];
		
		// All 24 buttons are built whatever the result count; CardView hides the unused tail.
		// Click and long press both call CardPress with this slot index as the argument.
		for(t_count=0;t_count<C_BUTTON_NUM;t_count++)
		{
			m_btn_tbl[t_count] = Instantiate(m_btn_pre) as GameObject;
			m_btn_tbl[t_count].transform.parent = m_btn_parent_tbl[t_count].transform;
			m_btn_tbl[t_count].transform.localPosition = Vector3.zero;
			m_btn_tbl[t_count].transform.localScale = Vector3.one;
			
			m_btn_scr_tbl[t_count] = m_btn_tbl[t_count].GetComponent<TortezaGachaBtn04>();
			m_btn_base_tbl[t_count] = m_btn_tbl[t_count].GetComponent<CguiBtnBase>();
			m_btn_ui_tbl[t_count] = m_btn_tbl[t_count].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
			
			m_btn_ui_tbl[t_count].AddInputDelegate<int>(prironor.ui.eEventType.CLICK,	new Action<int>(CardPress),t_count);
			m_btn_ui_tbl[t_count].AddInputDelegate<int>(prironor.ui.eEventType.LONGPRESS,	new Action<int>(CardPress),t_count);
			
			m_btn_base_tbl[t_count].Open();
		}

		// Delay for slot n is 0.3 + 0.09n seconds, so slot 0 fires at 0.3 s and slot 5 at 0.75 s,
		// staggering rare effects across the grid.
		m_rare_play_flg_tbl = new bool[m_btn_num];
		m_rare_play_time_tbl = new float[m_btn_num];
		
		for(t_count=0;t_count<m_btn_num;t_count++)
		{
			m_rare_play_flg_tbl[t_count] = false;
			m_rare_play_time_tbl[t_count] = 0.3f + 0.09f * t_count;
		}
		
		// Fills the buttons and arms the rare flags before the convert, tutorial and buy state is
		// set up below.
		CardView();
		
		
		m_check_convert_flg = false;
		m_dialog_view_flg = false;
		
		if(TortezaMenuData.ConvertItemCount > 0)
		{
			m_check_convert_flg = true;
		}
		
		//tutorial
		if(TortezaMenuData.TutorialFlg)
		{
			// The tutorial overlay is loaded from Resources and parented here. Its window and
			// touch stay disabled until InAnimeWaitCalc shows step 1.
			UnityEngine.Object obj = Resources.Load("TortezaTutorial",typeof(GameObject));
			m_tutorial_obj = Instantiate(obj) as GameObject;
			m_tutorial_obj.transform.parent = gameObject.transform;
			m_tutorial_obj.transform.localPosition = Vector3.zero;
			m_tutorial_scr = m_tutorial_obj.GetComponent<TortezaTutorial>();
			m_tutorial_scr.Init();
			m_tutorial_window = m_tutorial_scr.GetWindowScript();
			m_tutorial_window.Init();
			m_tutorial_scr.SetWindowEnable(false);
			m_tutorial_scr.SetScreenTouchEnable(false,false);
			m_tutorial_no = 0;
			m_check_tutorial_no = 0;
		}		
		
		//wipe
		m_wipe_auto_cancel_flg = true;
		
		m_buy_connect = false;

		// A destination card table already set on entry means a conversion was recorded. The buy
		// IDs are rebuilt from the results and the grid is redrawn without those cards.
		if(TortezaMenuData.GetDestCardTbl() != null)
		{
			SetBuyIdList();
			m_buy_after = true;
			CardBuyAfterView();
		}
	}
	
	
	// ==================================================
	
	protected override void InAnimeStartCalc()
	{
		// Starts the wipe-out only when no wipe is playing, so a wipe already in progress is not
		// restarted.
		if(m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.none)
		{
			m_wipe_manager.WipeOutPlay();
		}
		
		OpenGuiBtn();
		
		m_in_out.Open();
		m_close_btn_in_out.Open();
		
		m_mode = (int)eFlowCase.InAfter;
	}
	
	protected override void InAnimeWaitCalc()
	{
		// Waits for both the panel and the close button to finish opening before showing the
		// dialog or accepting input.
		if(!m_in_out.IsOpenPlaying() && !m_close_btn_in_out.IsOpenPlaying())
		{
			if(m_check_convert_flg)
			{
				string text = string.Empty;
				m_dialog_manager.SetDialogType(1);
				m_dialog_manager.SetButtonType(1);
				m_dialog_manager.SetTitle(0);
				m_dialog_manager.SetButtonTex(0,0);
				m_dialog_manager.SetTextCanvasParentFalse(true);
				// The message is the first text piece, then ConvertItemCount, then the second text
				// piece.
				text = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.gacha_convert_1);
				text += TortezaMenuData.ConvertItemCount.ToString();
				text += fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.gacha_convert_2);
				m_dialog_manager.SetText(text);
				m_dialog_manager.Open();
				m_dialog_view_flg = true;
			}
		
			// Main starts in the same frame the dialog opens; Calc detects its close and destroys
			// it.
			m_mode = (int)eFlowCase.Main;

			//tutorial
			if(TortezaMenuData.TutorialFlg)
			{
				m_tutorial_no = 1;
				SetTutorialObj(m_tutorial_no);
				
				//temp set
				TortezaDeck deck = TortezaMenuData.GetDeckDic(0);
				// Tutorial: the pulled card is written into deck 0 at the slot given by the first
				// avatar member id of its master card. The ids 1, 2, 4, 8, 16 and 32 map to slots
				// 0 to 5; for example, 8 gives slot 3. No master entry, no member list or another
				// id keeps slot 0. DeckResponse then sends the changed deck.
				long[] id_tbl = deck.IdTbl;
				List<qualanex.entity.Card> card_tbl = TortezaMenuData.GetCardMasterList();
				qualanex.entity.Card data = card_tbl.Find(i => i.id == TortezaMenuData.GachaAddCardCardID);
				
				int update_no = 0;
				if(data != null && data.cardAvatarMemberList != null && data.cardAvatarMemberList.Count > 0)
				{
					int num = data.cardAvatarMemberList[0].avatarMemberId;
					
					if(num == (int)ysCharaCategory.PLAYER)
					{
						update_no = 0;
					}else if(num == (int)ysCharaCategory.NAKAMA_01)
					{
						update_no = 1;
					}else if(num == (int)ysCharaCategory.NAKAMA_02)
					{
						update_no = 2;
					}else if(num == (int)ysCharaCategory.NAKAMA_03)
					{
						update_no = 3;
					}else if(num == (int)ysCharaCategory.OPERATOR_01)
					{
						update_no = 4;
					}else if(num == (int)ysCharaCategory.OPERATOR_02)
					{						
						update_no = 5;
					}
				}
				
				id_tbl[update_no] = TortezaMenuData.GachaAddCardId;
				deck.IdTbl = id_tbl;
				TortezaMenuData.ChangeDeckData(0, deck);
				m_connect.DeckResponse();
			}
		}
	}
	
	protected override void OutAnimeStartCalc()
	{
		// Keeps the delayed sell sound counting during the out-animation so it can still play.
		SoundCalc();
		
		// A wipe-in is played for these destinations and for any flow number from 100 to 199,
		// since integer division by 100 gives 1 only in that range.
		if(m_next_flow_no == (int)eFlowNo.Menu || m_next_flow_no == (int)eFlowNo.Home ||
			m_next_flow_no / 100 == 1 || m_next_flow_no == (int)eFlowNo.Gacha ||
			m_next_flow_no == (int)eFlowNo.IndividualDetail ||
			m_next_flow_no == (int)eFlowNo.Adv)
		{
			m_wipe_manager.SetWipeInEnable(true);
			m_wipe_manager.WipeInPlay();
		}
		
		// An open sub-window is closed together with the panel.
		if(m_sub_window)
		{
			m_sub_win_tbl[m_win_state].Close();
			m_sub_window = false;
		}
		
		m_in_out.Close();
		m_close_btn_in_out.Close();
		
		m_mode = (int)eFlowCase.OutAfter;
		
		//titleclose
		TitleClose();
	}
	
	protected override void OutAnimeWaitCalc()
	{
		SoundCalc();

		// Waits for the convert effect and both close animations before reporting Out.
		if(!m_convert_ae.IsPlaying() && !m_in_out.IsClosePlaying() 
			&& !m_close_btn_in_out.IsClosePlaying())
		{
			m_mode = (int)eFlowCase.Out;
		}
	}
	
	protected override void Calc()
	{
		int hit_no = -1;
		bool next_flg = false;
		
		// After a conversion the card page must redraw with CardBuyAfterView; CardView would bring
		// the converted cards back.
		if(m_card_list.CheckUpdate())
		{
			if(m_page_type == (int)ePageType.card)
			{
				if(m_buy_after)
				{
					CardBuyAfterView();
				}else
				{
					CardView();
				}
			}else
			{
				CardView();
			}
		}
		
		RareEffectCalc();
		
		// After the convert dialog closes, if the avatar part result count is zero the screen
		// leaves at once: to m_next_tbl[6] normally, or home in the tutorial with step 2.
		if(m_dialog_view_flg && m_dialog_manager.IsClose())
		{
			m_dialog_manager.DestroyDialog();
			m_dialog_view_flg = false;
			
			
			if(TortezaMenuData.GetPlusAvatarPartsTblNum() + TortezaMenuData.UpdateAvatarPartsNum == 0)
			{
				if(!TortezaMenuData.TutorialFlg)
				{
					m_next_flow_no = m_next_tbl[6];
					m_out_wait_flg = true;
				}else	//tutorial
				{
					m_next_flow_no = (int)eFlowNo.GachaExec;
					m_out_wait_flg = true;
					
					//tutorial
					if(TortezaMenuData.TutorialFlg && m_check_tutorial_no == 1)
					{
						m_tutorial_no = 2;
						SetTutorialObj(m_tutorial_no);
					}
				}	
			}
		}
		
		SoundCalc();
		
		hit_no = HitCheck();
		
		if(m_buy_connect)
		{
			// A negative result means the reply has not arrived, so Calc returns and skips the
			// sub-window and menu handling this frame. Zero is a failure that just closes the
			// window. Any positive value is success.
			int flg = m_connect.GetResponseResult();

			if(flg >= 0)
			{
				if(flg != 0)
				{
					Debug.Log("buy success");
					m_buy_connect = false;
					m_convert_ae.Play();
					m_sound_f = true;
					m_win_close = true;
					m_buy_after = true;
					
					Debug.Log(TortezaMenuData.GetDestCardTbl().Length);
					
					// If every result was converted, nothing is left to show and the screen exits.
					// Otherwise the rest is repacked; for example, 10 results with 4 converted
					// leaves 6 buttons. The buy button is greyed and disabled.
					if(m_buy_id_tbl.Length == m_btn_num)
					{
						if(!TortezaMenuData.TutorialFlg)
						{
							m_next_flow_no = m_next_tbl[6];
							m_out_wait_flg = true;
						}else	//tutorial
						{
							m_next_flow_no = (int)eFlowNo.GachaExec;
							m_out_wait_flg = true;
							
							//tutorial
							if(TortezaMenuData.TutorialFlg && m_check_tutorial_no == 1)
							{
								m_tutorial_no = 2;
								SetTutorialObj(m_tutorial_no);
							}
						}						
					}else
					{
						CardBuyAfterView();
						
						for(flg=0;flg<m_buy_btn_color.Length;flg++)
						{
							m_buy_btn_color[flg].SetColor(new Color32(128,128,128,255));
						}
						
						m_buy_btn_ui.Enabled = false;
					}
				}else
				{
					m_buy_connect = false;
					m_win_close = true;
					Debug.Log("buy error");
				}
			}else
			{
				return;
			}
		}
		
		if(m_sub_window)
		{
			// The window opens only once every result button has finished its fix animation, so
			// the two animations do not overlap.
			if(m_win_open)
			{
				bool fix_chk = true;
				
				for(int i=0;i<m_btn_base_tbl.Length;i++)
				{
					if(m_btn_base_tbl[i].IsFixAnim())
					{
						fix_chk = false;
					}
				}
			
				if(fix_chk)
				{
					m_sub_win_tbl[m_win_state].Open();
					m_win_open = false;
				}
			}else if(m_win_close)
			{
				if(!m_sub_win_tbl[m_win_state].BtnFixIsPlay())
				{
					m_sub_win_tbl[m_win_state].Close();
					m_win_close = false;
					m_sub_window = false;
				}
			}else
			{
				int t_hit_no = -1;
				
				// PushNum returns -1 when nothing was pressed. PushInit clears the press every
				// frame so each press is handled once, and the return keeps menu hits from acting
				// behind the window.
				t_hit_no = m_sub_win_tbl[m_win_state].PushNum();
				
				if(t_hit_no != -1)
				{
					switch(m_win_state)
					{
					case (int)eSubWin.parts:
						PartsDataManager(t_hit_no);
						break;
					case (int)eSubWin.card_buy:
						BuyWinManager(t_hit_no);
						break;
					default:
						Debug.Log("not found state");
						break;
					}
				}
				
				m_sub_win_tbl[m_win_state].PushInit();
				return;
			}
		}
		
		if(hit_no >= 0)
		{
			// Hits 0 to 5 go through m_next_tbl but are ignored in the tutorial or when they point
			// at this flow. Back returns to the previous flow. Any other hit is used as a flow
			// number directly, and the tutorial allows only 100 and above.
			if(hit_no >= 0 && hit_no < 6)
			{
				if(!TortezaMenuData.TutorialFlg && m_next_tbl[hit_no] != m_this_flow_no)
				{
					m_next_flow_no = m_next_tbl[hit_no];
					next_flg = true;
				}
			}else if(hit_no == (int)eFlowNo.Back)
			{
				m_next_flow_no = m_prev_flow_no;
				next_flg = true;
			}else					//menu
			{
				if(!TortezaMenuData.TutorialFlg)
				{
					m_next_flow_no = hit_no;
					next_flg = true;
				}else
				{
					if(hit_no >= 100)
					{
						m_next_flow_no = hit_no;
						next_flg = true;
					}
				}
			}
			
			if(next_flg)
			{
				m_out_wait_flg = true;
			}
		}
	}
	
	private int HitCheck()
	{
		int ret_hit_no = -1;
		
		for(int i=0; i<MAIN_BUTTON_NUM; i++)
		{
			int t_ret = m_main_btn_scr[i].GetHitNo();
			if(t_ret >= 0)
			{
				ret_hit_no = t_ret;
				break;
			}
		}
		
		ret_hit_no = (int)m_main_menu.GetTouchResult();
		
		return ret_hit_no;
	}
	
	// ===================================================
	
	private void CardView()
	{
		int count;
		int t_count;
		int t_tex_num;
		
		int t_btn_num = m_btn_num;
		
		// Card pages show at most C_BUTTON_NUM results; the hide loop at the end starts at this
		// clamped count.
		if(t_btn_num > C_BUTTON_NUM)
		{
			t_btn_num = C_BUTTON_NUM;
		}
		
		if(m_page_type == (int)ePageType.card)
		{
			for(count=0;count<t_btn_num;count++)
			{
				m_btn_tbl[count].SetActive(true);
				m_btn_scr_tbl[count].SetPartsLevelUp(0);
				
				TortezaCard data = TortezaMenuData.GetPlusCardData(count);
				
				bool new_mark_enable = false;
				
				// The new mark shows when the card's CardID appears in the gacha response's new
				// card list.
				for(t_count=0;t_count<m_gacha_response.newCardIdList.Count;t_count++)
				{
					if(m_gacha_response.newCardIdList[t_count] == data.CardID)
					{
						new_mark_enable = true;
						break;
					}
				}

				m_btn_scr_tbl[count].SetNewMarkEnable(new_mark_enable);

				t_tex_num = TortezaMenuData.GetCardTexNoInID(data.CardID);
				m_btn_scr_tbl[count].SetTexNo(t_tex_num);
								
				// Element values outside 0 to 2 fall back to icon 0.
				t_tex_num = data.Element;
				if(t_tex_num < 0 || t_tex_num >= 3)
				{
					t_tex_num = 0;
				}
				
				m_btn_scr_tbl[count].SetIcon(t_tex_num);
				
				
				//rare
				if(data.Rare > 3)
				{
					m_rare_play_flg_tbl[count] = true;
				}
			}
		}else	//card_avatar
		{
			// New parts fill the buttons first and updated parts follow. Each one is stored in
			// m_result_parts_tbl in the same order, so button index and table index match.
			int parts_num = TortezaMenuData.GetPlusAvatarPartsTblNum();
			int update_num = TortezaMenuData.UpdateAvatarPartsNum;
			int t_btn_count = 0;
			int avatar_count = 0;
			int parts_count = 0;

			m_result_parts_tbl = new TortezaAvatarParts[(parts_num+ update_num)];
	
			
			//new parts
			for(count=0;count<parts_num;count++)
			{
				int count_num = 0;
				m_btn_tbl[t_btn_count].SetActive(true);
				m_btn_scr_tbl[t_btn_count].SetPartsLevelUp(0);
				
				TortezaAvatarParts part = TortezaMenuData.GetPlusAvatarPartsData(count);
				
				m_result_parts_tbl[parts_count] = part;
				if(parts_count < m_result_parts_tbl.Length)
				{
					parts_count++;
				}
					
				t_tex_num = part.AvatarPartsId;
				m_btn_scr_tbl[t_btn_count].SetAvatarTexId(t_tex_num);

				//calc num
				for(t_count=0;t_count<m_gacha_id_list.Count;t_count++)
				{
					if(m_gacha_id_list[t_count] == part.AvatarPartsId)
					{
						count_num++;
					}
				}

				if(count_num >= 2)
				{
					m_btn_scr_tbl[t_btn_count].SetPartsLevelUp(count_num);
				}

				m_btn_scr_tbl[t_btn_count].SetNewMarkEnable(true);
				
				//schema
				qualanex.entity.AvatarParts data = TortezaMenuData.GetAvatarPartsMasterList(part.AvatarPartsId);
				// -1 is the icon setting passed for parts, where card pages pass the element.
				m_btn_scr_tbl[t_btn_count].SetIcon(-1);
				
				//rare
				if(data.rare > 3)
				{
					m_rare_play_flg_tbl[t_btn_count] = true;
				}
				
				t_btn_count++;
			}

			//update
			long[] update_id_tbl = TortezaMenuData.GetUpdateAvatarPartsIdTbl();
			
			for(count=0;count<update_num;count++)
			{
				int count_num = 0;
				m_btn_tbl[t_btn_count].SetActive(true);
				m_btn_scr_tbl[t_btn_count].SetPartsLevelUp(0);
				// Updated parts never carry the new mark, unlike the new parts above.
				m_btn_scr_tbl[t_btn_count].SetNewMarkEnable(false);
				
				TortezaAvatarParts part = TortezaMenuData.GetAvatarPartsDataInId(update_id_tbl[count]);
				
				m_result_parts_tbl[parts_count] = part;
				if(parts_count < m_result_parts_tbl.Length)
				{
					parts_count++;
				}
				
				t_tex_num = part.AvatarPartsId;
				m_btn_scr_tbl[t_btn_count].SetAvatarTexId(t_tex_num);
				
				//calc num
				for(t_count=0;t_count<m_gacha_id_list.Count;t_count++)
				{
					if(m_gacha_id_list[t_count] == part.AvatarPartsId)
					{
						count_num++;
					}
				}
				
				if(count_num >= 2)
				{
					m_btn_scr_tbl[t_btn_count].SetPartsLevelUp(count_num);
				}
				
				//schema
				qualanex.entity.AvatarParts data = TortezaMenuData.GetAvatarPartsMasterList(part.AvatarPartsId);
				
				m_btn_scr_tbl[t_btn_count].SetIcon(-1);
				

				
				//rare
				if(data.rare > 3)
				{
					m_rare_play_flg_tbl[t_btn_count] = true;
				}
				
				t_btn_count++;
			}
		}
		
		// Buttons past the shown count are hidden so stale results from an earlier draw do not
		// remain.
		for(t_count=t_btn_num;t_count<C_BUTTON_NUM;t_count++)
		{
			m_btn_tbl[t_count].SetActive(false);
		}
	}
	
	/// <summary>
	/// Plays the ok sound and leaves to m_next_tbl[6], or home in the tutorial, showing tutorial
	/// step 2 if step 1 was the last one shown.
	/// </summary>
	private void TouchCheck()
	{
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
		
		if(!TortezaMenuData.TutorialFlg)
		{
			m_next_flow_no = m_next_tbl[6];
			m_out_wait_flg = true;
		}else	//tutorial
		{
			m_next_flow_no = (int)eFlowNo.GachaExec;
			m_out_wait_flg = true;
			
			//tutorial
			if(TortezaMenuData.TutorialFlg && m_check_tutorial_no == 1)
			{
				m_tutorial_no = 2;
				SetTutorialObj(m_tutorial_no);
			}
		}
	}
	
	private void CardPress(int no)
	{
		// On card pages a press opens card detail through m_next_tbl[7], and it is ignored in the
		// tutorial. After a conversion the slot is translated through m_card_num_index with prev
		// mode 6. Otherwise the slot itself is the index, with prev mode 4.
		if(m_page_type == (int)ePageType.card)	//card
		{
			if(!TortezaMenuData.TutorialFlg)
			{
				m_next_flow_no = m_next_tbl[7];
				m_out_wait_flg = true;
				
				if(m_card_num_index != null)
				{
					TortezaMenuData.SetDetailPrevMode(6);
					TortezaMenuData.SetDetailCardId(m_card_num_index[no]);
				}else
				{
					TortezaMenuData.SetDetailPrevMode(4);
					TortezaMenuData.SetDetailCardId(no);
				}
						
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
			}
		}else	//card avatar
		{
			// On avatar pages a press fills the parts sub-window. Calc opens it once the button
			// animations end.
			m_win_state = (int)eSubWin.parts;
			
			m_sub_win_tbl[m_win_state].SetCanvas(m_canvas);
			m_sub_window = true;
			m_win_open = true;
			
			TortezaAvatarParts part = m_result_parts_tbl[no];
			TortezaCardList avatar_list = TortezaCardListAsset.GetAvatarCardList();
			
			// A ColorNo of -1 means no color variant, so a fixed grey is used.
			if(part.ColorNo != -1)
			{
				m_sub_win_tbl[m_win_state].ColorChange(0,part.ColorNo);
			}else
			{
				m_sub_win_tbl[m_win_state].SetColor(new Color32(198,198,198,255),0);
			}
			//tex
			m_sub_win_tbl[m_win_state].SetSprite(
				avatar_list.GetIdToSprite(part.AvatarPartsId),0);
			
			//text
			//avatar
			string[] avatar_text_tbl = new string[]{	
				LanrarelTextTable.GetText(eTextTblYt.no) + (GetAvatarNo(part) + 1).ToString("D4"),
				part.Name,
				part.SkillName,
				part.SkillSummary,
				string.Empty};
				
			// The level entry is filled only when SkillMaxLv is nonzero: level text, then SkillLv,
			// a slash, and the max level in a smaller size.
			if(part.SkillMaxLv != 0)
			{
				avatar_text_tbl[4] = LanrarelTextTable.GetText(eTextTblYt.lv_harf_space) + part.SkillLv + LanrarelTextTable.GetText(eTextTblYt.slash)
				 + "<size=15>" + part.SkillMaxLv + "</size>";
			}
				
			// Entries are number, name, skill name, summary and level. The number is GetAvatarNo +
			// 1 as four digits, so index 6 shows 0007 and a not-found -1 shows 0000.
			m_sub_win_tbl[m_win_state].SetTextTable(avatar_text_tbl);
			m_sub_win_tbl[m_win_state].TextEnable(false);
			
			//check
			m_sub_win_tbl[m_win_state].SetSprite(0,0,1);
			m_sub_win_tbl[m_win_state].SetSprite(0,1,0);
			m_sub_win_tbl[m_win_state].SetSprite(0,2,0);
			m_sub_win_tbl[m_win_state].SetSprite(0,3,0);
			
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
		}
	}
	
	/// <summary>
	/// Searches the head, body, obj and bg picture tables in that order and returns the position of
	/// the first match. Positions restart in each table, so equal numbers can come from different
	/// tables. Returns -1 when no table has the ID.
	/// </summary>
	private int GetAvatarNo(TortezaAvatarParts part)
	{
		int[] tex_list = TortezaMenuData.GetPictureAvatarPartsHeadTbl();
		int count;
		
		for(count=0;count<tex_list.Length;count++)
		{
			if(part.AvatarPartsId == tex_list[count])
			{
				return count;
			}
		}
		
		tex_list = TortezaMenuData.GetPictureAvatarPartsBodyTbl();
		
		for(count=0;count<tex_list.Length;count++)
		{
			if(part.AvatarPartsId == tex_list[count])
			{
				return count;
			}
		}
		
		tex_list = TortezaMenuData.GetPictureAvatarPartsObjTbl();
		
		for(count=0;count<tex_list.Length;count++)
		{
			if(part.AvatarPartsId == tex_list[count])
			{
				return count;
			}
		}
		
		tex_list = TortezaMenuData.GetPictureAvatarPartsBgTbl();
		
		for(count=0;count<tex_list.Length;count++)
		{
			if(part.AvatarPartsId == tex_list[count])
			{
				return count;
			}
		}
		
		return -1;
	}
	
	private void PartsDataManager(int num)
	{
		// Only button 0 is handled: it requests a close and plays the ok sound. Other indices do
		// nothing.
		switch(num)
		{
		case 0:
			m_win_close = true;
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
			break;
		}
	}
	
	//rare
	private void RareEffectCalc()
	{
		// Each armed timer loses the frame time. When it reaches zero the rare effect plays once
		// and the flag clears, so each effect fires a single time.
		for(int i=0; i<m_btn_num; i++)
		{
			if(m_rare_play_flg_tbl[i])
			{
				m_rare_play_time_tbl[i] -= Time.deltaTime;
				
				if(m_rare_play_time_tbl[i] <= 0.0f)
				{
					m_btn_scr_tbl[i].PlayRareAe();
					m_rare_play_flg_tbl[i] = false;
				}
			}
		}
	}
	
	private void SetTutorialObj(int no)
	{		
		Vector3 pos;
		Vector2 size;
		bool dic_flg;
		string talk_text = string.Empty;
		Dictionary<int,CsyTutorialData> tuto_data  = TortezaMenuData.TutorialData;
		
		// Only real steps are recorded; 99 marks a step already applied.
		if(no < 99)
		{
			m_check_tutorial_no = no;
		}
		
		// dic_flg gates only the message; position and size are read from the tutorial data in
		// every case.
		if(tuto_data.Count > 0)
		{
			dic_flg = true;
		}else
		{
			dic_flg = false;
		}

		switch(no)
		{
		// Step 1 places the window from the tutorial data and the arrow at a fixed position. Step
		// 2 hides both. Each step sets m_tutorial_no to 99.
		case 1:
			
			Vector3 tmp_pos;
			tmp_pos = tuto_data[30050].WindowPos;
			pos = new Vector3(tmp_pos.x,tmp_pos.y,tmp_pos.z);
			size = tuto_data[30050].WindowSize;
			
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(size.x,size.y);
			
			if(dic_flg)
			{
				talk_text = tuto_data[30050].Message;
			}
			
			m_tutorial_window.SetMessage(talk_text);
			m_tutorial_window.Show();
			
			m_tutorial_scr.SetScreenTouchEnable(false,false);
			pos = new Vector3(45.0f,-410.0f,-525f);
			m_tutorial_scr.SetPos((int)TortezaTutorial.ePreTbl.arrow,pos);
			m_tutorial_scr.AeOpen((int)TortezaTutorial.ePreTbl.arrow,true,false);
			
			m_tutorial_no = 99;
			break;
		case 2:
			
			m_tutorial_window.Hide();
			
			m_tutorial_scr.SetEnable((int)TortezaTutorial.ePreTbl.arrow,false);
			
			m_tutorial_no = 99;
			break;
		}
	}
	
	/// <summary>
	/// Maps a card count len (1 to 10) and an item index no to a sprite slot in the convert window;
	/// any other count gives -1. For example, len 3 with no 0 gives 1, and len 7 with no 6 gives 0
	/// + 1 + (6 - 5) + 23 = 25.
	/// </summary>
	private int StartPos(int len, int no)
	{
		int pos_no;
		
		switch(len)
		{
		case 1:
			pos_no = (int)eCardOffset.Ki5 + 2 + no;
			break;
		case 2:
			pos_no = (int)eCardOffset.Ki5 + 1 + no + 15;
			break;
		case 3:
			pos_no = (int)eCardOffset.Ki5 + 1 + no;
			break;
		case 4:
			pos_no = (int)eCardOffset.Ki5 + 0 + no + 15;
			break;
		case 5:
			pos_no = (int)eCardOffset.Ki5 + 0 + no;
			break;
		case 6:
			if(no < 5)
			{
				pos_no = (int)eCardOffset.Ki5 + 0 + no + 5;
			}else
			{
				pos_no = (int)eCardOffset.Ki5 + 2 + no + 5;
			}
			break;
		case 7:
			if(no < 5)
			{
				pos_no = (int)eCardOffset.Ki5 + 0 + no + 5;
			}else
			{
				pos_no = (int)eCardOffset.Ki5 + 1 + (no - 5) + 23;
			}
			break;
		case 8:
			if(no < 5)
			{
				pos_no = (int)eCardOffset.Ki5 + 0 + no + 5;
			}else
			{
				pos_no = (int)eCardOffset.Ki5 + 1 + no + 5;
			}
			break;
		case 9:
			if(no < 5)
			{
				pos_no = (int)eCardOffset.Ki5 + 0 + no + 5;
			}else
			{
				pos_no = (int)eCardOffset.Ki5 + 0 + (no - 5) + 23;
			}
			break;
		case 10:
			pos_no = (int)eCardOffset.Ki5 + 0 + no + 5;
			break;
		default:
			pos_no = -1;
			break;
		}
		
		return pos_no;
	}
	
	private void OpenBuyWindow()
	{
		// Collects type-3 cards and cards of rarity 2 or lower that are neither Favorite nor
		// Select, counting them separately for the text. It stops once 10 IDs are gathered (Count
		// > 9). With none found, only the sound plays.
		if(!m_sub_window)
		{
			List<long> id_list = new List<long>();
			int count;
			int card_count = 0;
			int soul_count = 0;
			
			for(count=0;count<m_btn_num;count++)
			{
				TortezaCard card = TortezaMenuData.GetPlusCardData(count);
				if(card.Type == 3)
				{
					if(card.Favorite || card.Select)
					{
						continue;
					}
					
					id_list.Add(card.ID);
					soul_count++;
				}else
				{
					if(card.Rare <= 2)
					{
						if(card.Favorite || card.Select)
						{
							continue;
						}
						
						id_list.Add(card.ID);
						card_count++;
					}	
				}
				
				if(id_list.Count > 9)
				{
					break;
				}
			}
			
			if(id_list.Count > 0)
			{
				// The IDs become card table indexes; these are stored with SetDestCardTbl, whose
				// presence Init checks on a later entry.
				int[] buy_tbl = ConvertToCardTbl(id_list.ToArray());
				m_buy_id_tbl = id_list.ToArray();
				

				m_sub_window = true;

				m_win_state = (int)eSubWin.card_buy;
				m_win_open = true;
				
				m_sub_win_tbl[m_win_state].SetCanvas(m_canvas);
				
				m_sub_win_tbl[m_win_state].AllVisibleSprite();
				m_sub_win_tbl[m_win_state].SetNullSprite(0,(int)solvario.gui.CsyGuiSugorokuRevivalShop04.eSpritePos.max);
				TortezaMenuData.SetDestCardTbl(buy_tbl);
				
				m_load_card_id_tbl = new int[buy_tbl.Length];
				
				//setimg
				for(count=0;count<buy_tbl.Length;count++)
				{
					// Both index expressions count down together over equal lengths, so card i is
					// drawn at StartPos(len, i).
					m_sub_win_tbl[m_win_state].SetSprite(
					m_card_list.GetCardSprite(TortezaMenuData.GetCardTexNo(buy_tbl[buy_tbl.Length-1-count])	,true),
					 StartPos(buy_tbl.Length,id_list.Count-1-count));
					
					m_load_card_id_tbl[count] = TortezaMenuData.GetCardTexNo(buy_tbl[count]);
				}
				
				//gold->star
				m_sub_win_tbl[m_win_state].SetVisibleSprite(false,(int)solvario.gui.CsyGuiSugorokuRevivalShop04.eSpritePos.max);
				m_sub_win_tbl[m_win_state].SetVisibleSprite(
				true,	(int)solvario.gui.CsyGuiSugorokuRevivalShop04.eSpritePos.cash);
				
				string text = string.Empty;
				
				// The text lists the rarity group count, then the type-3 count, each only when
				// nonzero, and finally the total from GetTotalDestPay.
				if(card_count > 0)
				{
					text += "<color=red>" + LanrarelTextTable.GetText(eTextTblYt.heart) + "</color>"
						+ LanrarelTextTable.GetText(eTextTblYt.two_under) + "<color=red>" + card_count
						+ LanrarelTextTable.GetText(eTextTblYt.mai) + "</color>" 
						+ LanrarelTextTable.GetText(eTextTblYt.matomete_convert);
				}
				
				if(soul_count > 0)
				{
					text += LanrarelTextTable.GetText(eTextTblYt.card_type_soul) + "<color=red>" + soul_count
						+ LanrarelTextTable.GetText(eTextTblYt.mai) + "</color>" 
						+ LanrarelTextTable.GetText(eTextTblYt.matomete_convert);
				}
				
				text += LanrarelTextTable.GetText(eTextTblYt.get_soul) + "<color=red>" + TortezaMenuData.GetTotalDestPay()
					+ "</color>" + LanrarelTextTable.GetText(eTextTblYt.convert_really);
				m_sub_win_tbl[m_win_state].SetTextTable(new string[]{text});
				m_sub_win_tbl[m_win_state].TextEnable(false);
				
				//check
				
				m_sub_win_tbl[m_win_state].SetSprite(0,0,1);
				m_sub_win_tbl[m_win_state].SetSprite(0,1,0);
				m_sub_win_tbl[m_win_state].SetSprite(0,2,0);
				m_sub_win_tbl[m_win_state].SetSprite(0,3,0);
				
				m_sub_win_tbl[m_win_state].SetSprite(1,0,2);
				m_sub_win_tbl[m_win_state].SetSprite(1,1,1);
				m_sub_win_tbl[m_win_state].SetSprite(1,2,1);
				m_sub_win_tbl[m_win_state].SetSprite(1,3,1);
			}
		}
		
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
	}
	
	private int[] ConvertToCardTbl(long[] card_id)
	{
		// Each ID is matched by a linear scan of the card table; an ID with no match leaves 0 in
		// its entry.
		int[] ret_p = new int[card_id.Length];
		
		int[] card_tbl = TortezaMenuData.GetCardTbl();
		
		for(int i=0; i<ret_p.Length; i++)
		{
			for(int j=0; j<card_tbl.Length; j++)
			{
				TortezaCard p = TortezaMenuData.GetCard(card_tbl[j]);
				if(card_id[i] == p.ID)
				{
					ret_p[i] = card_tbl[j];
					break;
				}
			}
		}
		
		return ret_p;
	}
	
	private long[] ConvertId(int[] card_tbl)
	{
		// A null table gives null; otherwise IDs are returned in the same order as the indexes.
		if(card_tbl != null)
		{
			long[] id = new long[card_tbl.Length];
			
			for(int i=0; i<id.Length; i++)
			{
				TortezaCard p = TortezaMenuData.GetCard(card_tbl[i]);
				id[i] = p.ID;
			}
			
			return id;
		}
		
		return null;
	}
	
	private void BuyWinManager(int i0)
	{
		// Button 0 confirms: it sends SellResponse and sets m_buy_connect so Calc polls the reply.
		// Button 1 cancels: it closes the window and clears both the destination table and
		// m_buy_id_tbl.
		switch(i0)
		{
		case 0:
			//send connect
			m_connect.SellResponse();
			m_buy_connect = true;
			//sound
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
			break;
		case 1:
			//close
			m_win_close = true;
			TortezaMenuData.SetDestCardTbl(null);
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
			m_buy_id_tbl = null;
			break;
		}
	}
	
	private void OpenGuiBtn()
	{
		switch(m_page_type)
		{
		case (int)ePageType.card:
			int count;
			
			// Uses the same eligibility rule as OpenBuyWindow but stops at the first eligible
			// card, since only presence matters.
			bool check = false;
			
			for(count=0;count<m_btn_num;count++)
			{
				TortezaCard card = TortezaMenuData.GetPlusCardData(count);
				if(card.Type == 3)
				{
					if(card.Favorite || card.Select)
					{
						continue;
					}
					
					check = true;
					break;
				}else
				{
					if(card.Rare <= 2)
					{
						if(card.Favorite || card.Select)
						{
							continue;
						}
						
						check = true;
						break;
					}	
				}
			}
			
			if(check)
			{
				m_gui_btn_tbl[(int)eBtnID.close_2].Open();
				m_gui_btn_tbl[(int)eBtnID.buy_2].Open();
				
				// When buy IDs already exist from an earlier conversion, the buy button is tinted
				// grey; otherwise it is white.
				if(m_buy_id_tbl != null)
				{
					for(count=0;count<m_buy_btn_color.Length;count++)
					{
						m_buy_btn_color[count].SetColor(new Color32(128,128,128,255));
					}
			
					m_buy_btn_ui.Enabled = true;
				}else
				{
					for(count=0;count<m_buy_btn_color.Length;count++)
					{
						m_buy_btn_color[count].SetColor(new Color32(255,255,255,255));
					}
				}
			}else
			{
				m_gui_btn_tbl[(int)eBtnID.close].Open();
			}
			break;
		case (int)ePageType.avatar:
			m_gui_btn_tbl[(int)eBtnID.close].Open();
			break;
		}		
	}
	
	private void CardBuyAfterView()
	{
		int count;
		int t_count;
		int t_tex_num;
		List<int> card_id_tbl = new List<int>();
		
		// Remaining count, for example 10 results minus 4 converted gives 6 visible buttons.
		// m_buy_id_tbl must be set before this runs.
		int t_btn_num = m_btn_num - m_buy_id_tbl.Length;
		
		if(t_btn_num > C_BUTTON_NUM)
		{
			t_btn_num = C_BUTTON_NUM;
		}
		
		if(m_page_type == (int)ePageType.card)
		{
			// Walks every result, skips converted IDs and packs the rest into consecutive buttons.
			// card_id_tbl records each button's original index.
			for(count=0;count<m_btn_num;count++)
			{
				TortezaCard data = TortezaMenuData.GetPlusCardData(count);
				
				bool text_f = false;
				
				for(t_count=0;t_count<m_buy_id_tbl.Length;t_count++)
				{
					if(m_buy_id_tbl[t_count] == data.ID)
					{
						text_f = true;
					}
				}
				
				if(text_f)
				{
					continue;
				}
				
				card_id_tbl.Add(count);
				m_btn_tbl[card_id_tbl.Count - 1].SetActive(true);
				m_btn_scr_tbl[card_id_tbl.Count - 1].SetPartsLevelUp(0);
				
				bool new_mark_enable = false;
				
				for(t_count=0;t_count<m_gacha_response.newCardIdList.Count;t_count++)
				{
					if(m_gacha_response.newCardIdList[t_count] == data.CardID)
					{
						new_mark_enable = true;
						break;
					}
				}
				m_btn_scr_tbl[card_id_tbl.Count - 1].SetNewMarkEnable(new_mark_enable);
				
				t_tex_num = TortezaMenuData.GetCardTexNoInID(data.CardID);
				m_btn_scr_tbl[card_id_tbl.Count - 1].SetTexNo(t_tex_num);
				
				t_tex_num = data.Element;
				if(t_tex_num < 0 || t_tex_num >= 3)
				{
					t_tex_num = 0;
				}
				
				m_btn_scr_tbl[card_id_tbl.Count - 1].SetIcon(t_tex_num);
				
				//rare
				if(data.Rare > 3)
				{
					m_rare_play_flg_tbl[card_id_tbl.Count - 1] = true;
				}
			}
			
			m_card_num_index = card_id_tbl.ToArray();
		}

		// Hides every button from the remaining count on, including the slots left empty by the
		// converted cards.
		for(t_count=t_btn_num;t_count<C_BUTTON_NUM;t_count++)
		{
			m_btn_tbl[t_count].SetActive(false);
		}
	}
	
	private void SoundCalc()
	{
		// While m_sound_f is set, frame time accumulates until m_sound_delay is reached; then the
		// sound plays once and both the timer and the flag reset.
		if(m_sound_f)
		{
			if(m_sound_timer < m_sound_delay)
			{
				m_sound_timer += Time.deltaTime;
			}else
			{
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.member_spirit),false);
				m_sound_timer = 0.0f;
				m_sound_f = false;
			}
		}
	}
	
	private void SetBuyIdList()
	{
		// Rebuilds the conversion ID list with OpenBuyWindow's rule, at most 10, without any UI.
		// It leaves m_buy_id_tbl unchanged when nothing qualifies.
		List<long> id_list = new List<long>();
		int count;
		int card_count = 0;
		int soul_count = 0;
		
		for(count=0;count<m_btn_num;count++)
		{
			TortezaCard card = TortezaMenuData.GetPlusCardData(count);
			if(card.Type == 3)
			{
				if(card.Favorite || card.Select)
				{
					continue;
				}
				
				id_list.Add(card.ID);
			}else
			{
				if(card.Rare <= 2)
				{
					if(card.Favorite || card.Select)
					{
						continue;
					}
					
					id_list.Add(card.ID);
				}	
			}
			
			if(id_list.Count > 9)
			{
				break;
			}
		}
		
		if(id_list.Count > 0)
		{
			m_buy_id_tbl = id_list.ToArray();
		}
	}
}
