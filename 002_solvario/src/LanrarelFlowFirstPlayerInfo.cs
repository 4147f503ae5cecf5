/*
 * Runs a first-run setup screen that collects a player name, a birth date and a home place, shows
 * a confirmation page, and then stores the values in TortezaMenuData as the screen fades out. Calc
 * is a per-frame state machine keyed on m_now_flow. The button callbacks ButtonHit and
 * ButtonHitScroll only set m_push_no, m_birthday_flg or m_now_flow, and the next Calc acts on what
 * they set. Each page (Name, Birth, Place, Check) is shown and hidden through OpenFlow and
 * CloseFlow, which switch its panel, texts and buttons together. The year, month, day and place
 * pickers share one TortezaScroll and re-parent their own instantiated buttons into it each time
 * they open, while the name is checked through m_connect and polled over later frames.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class LanrarelFlowFirstPlayerInfo : TortezaFlowBase {
	// 画面の状態 (TortezaFlowBase.m_mode)
	private enum eMode {
		/// <summary>
		/// WaitTouch and FadeOut alias the base class mode values. InAnimeStartCalc sets WaitTouch,
		/// and OutAnimeStartCalc sets FadeOut once the close animation has stopped.
		/// </summary>
		WaitTouch	= MODE_IN_ANIME_WAIT,
		FadeOut		= MODE_OUT_ANIME_WAIT,
	}


	/// <summary>
	/// The first four values double as indexes into m_gui_base_tbl in OpenFlow and CloseFlow, so
	/// their order must match that table. NextFlow and PrevFlow step by one value, so they rely on
	/// adjacent members.
	/// </summary>
	protected enum eFlow{
		Name = 0,
		Birth,
		Place,
		Check,

		NameInit,
		NameInputInit,
		NameInput,

		BirthInit,
		BirthInputInit,
		BirthInput,

		PlaceInit,
		PlaceInputInit,
		PlaceInput,

		CheckInit,

		YearInputInit,
		YearInput,
		MonthInputInit,
		MonthInput,
		DayInputInit,
		DayInput,
	}

	/// <summary>
	/// Names the picker order. Init never reads this enum, but the indexes it uses for
	/// m_scroll_obj_tbl follow it: 0 year, 1 month, 2 day and 3 place.
	/// </summary>
	private enum eScroll{
		Year = 0,
		Month,
		Day,
		Place,
	}

	/// <summary>
	/// Indexes into m_text_object. Each template sits two apart because its string is written to a
	/// pair, index and index+1, which Init puts on the black and the white canvas. Check uses 27
	/// and 28.
	/// </summary>
	private enum eText{
		Name = 0,
		Year = 1,
		Month = 2,
		Day = 3,
		Place = 4,
		NameTemplate0 = 5,
		NameTemplate1 = 7,
		BirthTemplate0 = 9,
		BirthTemplate1 = 11,
		BirthTemplate2 = 13,
		BirthTemplate3 = 15,
		BirthTemplate4 = 17,
		PlaceTemplate0 = 19,
		PlaceTemplate1 = 21,
		BirthOtoiawase = 23,
		PlaceOtoiawase = 25,
		Check = 27,
	}

	/// <summary>
	/// Values 0 to 8 are also the m_btn_base_tbl indexes used by OpenFlow. ButtonHit casts the
	/// index of the pressed m_ui_btn_tbl entry to this enum, so that array's order defines what
	/// each button does. DialogCnt shares the value 9 with NameIn, so a press reported as 9 is
	/// handled as NameIn.
	/// </summary>
	private enum eButton{
		NameOk = 0,
		BirthOk,
		BirthBack,
		PlaceOk,
		PlaceBack,
		CheckOk,
		CheckReset,
		BirthSkip,
		PlaceSkip,
		NameIn,
		BirthInYear,
		BirthInMon,
		BirthInDay,
		PlaceIn,
		DialogCnt = 9,
	}


	public CguiBase m_in_out;


	/// <summary>
	/// Indexed by the page values of eFlow, Name through Check.
	/// </summary>
	public CguiBase[] m_gui_base_tbl = null;
	public CguiBtnBase[] m_btn_base_tbl = null;

	/// <summary>
	/// Init configures the first nine entries, and each entry needs at least four sprite lists.
	/// </summary>
	public TortezaSpriteChangeList[] m_sprite_change_tbl = null;
	public prironor.ui.BelvevexUIButtonAdvanced[] m_ui_btn_tbl = null;
	public TortezaTextBase[] m_text_object = null;
	
	public TortezaKeyboardManager m_keyboard_manager = null;

	public TortezaDialogManager m_dialog_manager = null;


	public TortezaScroll m_scroll = null;
	public GameObject m_scroll_obj = null;
	
	public GameObject[] m_scroll_obj_tbl = null;
	public GameObject[] m_scroll_parent_place = null;	
	public GameObject[] m_scroll_parent_year = null;
	public GameObject[] m_scroll_parent_month = null;	
	public GameObject[] m_scroll_parent_day = null;

	public GameObject m_scroll_base_btn;
	public GameObject m_scroll_birth_base_btn;
	public GameObject m_scroll_birth_base_btn_month;

	public GameObject m_mask_set_obj;
	/// <summary>
	/// Slot i+1 holds the instance under m_scroll_parent_place[i], and slot 0 holds the instance
	/// under the last parent. This one-step shift matches both the label filling and
	/// ButtonHitScroll.
	/// </summary>
	protected LanrarelTempBtn[] m_scroll_btn = null;
	protected prironor.ui.BelvevexUIButtonAdvanced[]  m_scroll_ui_btn = null;
	protected LanrarelTempBtn[] m_scroll_birth_btn = null;
	protected LanrarelTempBtn[] m_scroll_birth_btn_month = null;
	protected prironor.ui.BelvevexUIButtonAdvanced[]  m_scroll_birth_ui_btn = null;

	/// <summary>
	/// Next-flow numbers read from m_data_str_tbl in Init. Only entry 0 is used, when the Check
	/// page is confirmed.
	/// </summary>
	protected int[] m_next_tbl = null;
	
	public GameObject m_gray_cav;
	public GameObject m_white_cav;
	public GameObject m_black_cav;

	protected eFlow m_now_flow;

	/// <summary>
	/// Holds the pending press: -1 means none, 0 is OK, 1 is back, reset or picker choice, and 2 is
	/// skip. Calc reads it and resets it to -1 whenever it opens a page or a picker.
	/// </summary>
	protected int m_push_no = 0;

	protected string m_player_name;
	protected string m_player_birthday;
	/// <summary>
	/// The date parts are kept as strings and parsed with int.Parse each time a picker opens or
	/// closes, so they must always hold digits.
	/// </summary>
	protected string m_player_year;
	protected string m_player_month;
	protected string m_player_day;
	protected string m_player_place;

	protected string[] m_temp_text;

	/// <summary>
	/// Holds eButton.BirthInYear, BirthInMon or BirthInDay to record which birth picker is open.
	/// </summary>
	protected int m_birthday_flg;

	/// <summary>
	/// While set, ButtonHit returns after playing its sound, so page buttons are ignored until the
	/// dialog reports a touch.
	/// </summary>
	protected bool m_dialog_isopen;
	
	protected string[] m_place_list;

	/// <summary>
	/// Filled in Init in descending order: a current year Y gives Y-1899 entries, running from Y
	/// down to 1900.
	/// </summary>
	private int[] m_year_list;
	private int[] m_month_list;
	private int[] m_day_list;

	protected int m_now_year;
	protected int m_now_month;
	protected int m_now_day;

	/// <summary>
	/// A 1-based position in m_place_list, so the list index is m_home_no-1. This value is passed
	/// to SetInitHomeCity.
	/// </summary>
	protected int m_home_no;
	/// <summary>
	/// The count of valid entries in the open birth picker. It bounds label refreshes in
	/// BirthInput.
	/// </summary>
	private int m_scroll_len = 0;

	private GameObject[] m_place_btn_tbl;

	private GameObject[] m_birth_btn_tbl;
	private GameObject[] m_birth_btn_tbl_month;


	/// <summary>
	/// True while a name check sent through m_connect is awaiting its response.
	/// </summary>
	private bool m_name_connect = false;

	public override void Init()
	{
		PlayerPrefs.DeleteKey("USER_ID");
		PlayerPrefs.DeleteKey("PASSWORD");


		TortezaMenuData.SetTutorialChapterNo(0);
		TortezaMenuData.InitTutorialFlgDebug();


		// Today's date is captured once. CheckOrverBirth and the year list both compare against
		// these stored values.
		DateTime time = DateTime.Now;
		m_now_year = time.Year;
		m_now_month = time.Month;
		m_now_day = time.Day;

		// m_data_str_tbl is read only after the base Init has run.
		base.Init ();	


		int tmp;
		// Entry 2 gives a count, and the next-flow numbers follow from entry 3 on. For example,
		// "2","5","7" at entries 2 to 4 gives m_next_tbl {5,7}. A count of zero leaves m_next_tbl
		// null, and non-numeric text makes int.Parse throw.
		tmp = int.Parse(m_data_str_tbl[2]);
		if(tmp > 0)
		{
			m_next_tbl = new int[tmp];
			for(int i=0;i<tmp;++i)
			{
				int str_no = 3 + i;
				m_next_tbl[i] = int.Parse (m_data_str_tbl[str_no]);
			}
		}


		


		// Each button passes its own array index to ButtonHit, which casts it to eButton.
		if(m_ui_btn_tbl != null)
		{
			for(int i=0;i<m_ui_btn_tbl.Length;++i)
			{
				m_ui_btn_tbl[i].AddInputDelegate<int>(
					prironor.ui.eEventType.CLICK,
					ButtonHit,
					i);
			}
		}


		if(m_sprite_change_tbl != null)
		{
			// For each of the first nine entries, column 0 sets sprite list 0 and column 1 sets
			// lists 1 to 3.
			int[,] table = new int[,]{ {1,0},{1,0}, {6,1},   {1,0},  {6,1},   {1,0}, {7,1}, {24,2},   {24,2}};

			for(int i=0;i<9;++i)
			{
				m_sprite_change_tbl[i].m_sprite_change_list[0].SetSprite(table[i,0]);
				m_sprite_change_tbl[i].m_sprite_change_list[1].SetSprite(table[i,1]);
				m_sprite_change_tbl[i].m_sprite_change_list[2].SetSprite(table[i,1]);
				m_sprite_change_tbl[i].m_sprite_change_list[3].SetSprite(table[i,1]);
			}
		}




		// Picks a canvas per text object: 0 is gray, 1 white and 2 black. The five input value
		// texts use gray. From index 5 on, pairs alternate black then white, which fits the two
		// copies of each template. The array has 29 entries, so m_text_object must not be longer.
		int[] text_cav_array = new int[]{
			0,0,0,0,0,
			2,1,2,1,2,1,2,1,2,1,2,1,
			2,1,2,1,2,1,2,1,2,1,2,1
		};


		for(int i=0;i<m_text_object.Length;++i)
		{
			switch(text_cav_array[i])
			{
			case 0:
				m_text_object[i].SetCanvas(m_gray_cav);
				break;
			case 1:
				m_text_object[i].SetCanvas(m_white_cav);
				break;
			case 2:
				m_text_object[i].SetCanvas(m_black_cav);
				break;
			default:
				m_text_object[i].SetCanvas(m_canvas);
				break;
			}
			m_text_object[i].CreateText(0.0f);
		}

		// The first Calc runs NameInit, which opens the name page.
		m_now_flow = eFlow.NameInit;

		m_temp_text = new string[]{
			talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.tell_me_name),
			talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.after_change),
			talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.tell_me_birth),
			talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.after_change),
			talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.year),
			talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.month),
			talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.day),
			talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.tell_me_place),
			talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.after_change),
			talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.otoiawase),
			talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.otoiawase)
		};


		// The eleven strings go to text pairs at 5, 7, 9 and so on up to 25. That follows
		// NameTemplate0 through PlaceOtoiawase in eText order, so the string order above must
		// match the enum.
		eText text_idx2 = eText.NameTemplate0;

		for(int i=0;i<m_temp_text.Length;++i)
		{
			m_text_object[(int)text_idx2].SetText(m_temp_text[i]);
			m_text_object[(int)text_idx2 + 1].SetText(m_temp_text[i]);
			text_idx2 += 2;
		}
			
		// All texts start hidden. FlowTempTextView shows each page's set when OpenFlow runs.
		for(int i=0;i<m_text_object.Length;++i)
		{
			m_text_object[i].SetEnable(false);
		}

		for(int i=0;i<m_scroll_parent_place.Length;++i)
		{
			m_text_object[i].SetEnable(false);			
		}



		// Holds 47 names taken in enum order starting at ken01. PlaceInputInit and the
		// place scroll code also hardcode 47, so all of these must change together.
		m_place_list = new string[47];

		for(int i=0;i<m_place_list.Length;++i)
		{
			m_place_list[i] = fenlavia.TortezaTextTable.GetText((fenlavia.eTextTbl)(fenlavia.eTextTbl.ken01 + i));
		}





		m_dialog_isopen = false;




		// Every slot-based array here is sized by m_scroll_parent_place.Length, so the year, month
		// and day parent arrays must be at least that long.
		m_scroll.m_move_obj_tbl = new GameObject[m_scroll_parent_place.Length];

		m_scroll_ui_btn = new prironor.ui.BelvevexUIButtonAdvanced[m_scroll_parent_place.Length];
		m_scroll_btn = new LanrarelTempBtn[m_scroll_parent_place.Length];


		m_scroll_birth_ui_btn = new prironor.ui.BelvevexUIButtonAdvanced[m_scroll_parent_place.Length];
		m_scroll_birth_btn = new LanrarelTempBtn[m_scroll_parent_place.Length];
		m_scroll_birth_btn_month = new LanrarelTempBtn[m_scroll_parent_place.Length];



		m_birth_btn_tbl = new GameObject[m_scroll_parent_place.Length];
		m_birth_btn_tbl_month = new GameObject[m_scroll_parent_place.Length];
		m_place_btn_tbl = new GameObject[m_scroll_parent_place.Length];



		for(int i=0;i<m_scroll_parent_place.Length;++i)
		{
			// Three buttons are made per slot: place, year, and one shared by month and day. Each
			// is put into m_move_obj_tbl[i] in turn, so after Init the scroll holds the month/day
			// set until a picker re-parents its own.
			GameObject obj = (GameObject)Instantiate(m_scroll_base_btn);
			m_place_btn_tbl[i] = obj;

			m_scroll.m_move_obj_tbl[i] = m_place_btn_tbl[i];
			m_scroll.m_move_obj_tbl[i].transform.parent = m_scroll_parent_place[i].transform;
			m_scroll.m_move_obj_tbl[i].transform.localPosition = Vector3.zero;

			// Worked case: the instance under parent i reports i+1 and the last one reports 0.
			// ButtonHitScroll subtracts one, so at scroll point 3 the button under parent 0 picks
			// entry 3 and slot 0 picks entry 2.
			if(i+1 < m_scroll_parent_place.Length)
			{
				m_scroll_btn[i+1] = obj.GetComponent<LanrarelTempBtn>();
				m_scroll_btn[i+1].SetCanvas(m_sub_canvas);
				m_scroll_ui_btn[i+1] = obj.GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
				m_scroll_ui_btn[i+1].AddInputDelegate<int>(
					prironor.ui.eEventType.CLICK,
					ButtonHitScroll,
					i+1);
			}
			else
			{
				m_scroll_btn[0] = obj.GetComponent<LanrarelTempBtn>();
				m_scroll_btn[0].SetCanvas(m_sub_canvas);
				m_scroll_ui_btn[0] = obj.GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
				m_scroll_ui_btn[0].AddInputDelegate<int>(
					prironor.ui.eEventType.CLICK,
					ButtonHitScroll,
					0);
			}

			obj = (GameObject)Instantiate(m_scroll_birth_base_btn);
			m_birth_btn_tbl[i] = obj;
			
			m_scroll.m_move_obj_tbl[i] = m_birth_btn_tbl[i];
			m_scroll.m_move_obj_tbl[i].transform.parent = m_scroll_parent_year[i].transform;
			m_scroll.m_move_obj_tbl[i].transform.localPosition = Vector3.zero;
			
			if(i+1 < m_scroll_parent_place.Length)
			{
				m_scroll_birth_btn[i+1] = obj.GetComponent<LanrarelTempBtn>();
				m_scroll_birth_btn[i+1].SetCanvas(m_sub_canvas);
				m_scroll_birth_ui_btn[i+1] = obj.GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
				m_scroll_birth_ui_btn[i+1].AddInputDelegate<int>(
					prironor.ui.eEventType.CLICK,
					ButtonHitScroll,
					i+1);
			}
			else
			{
				m_scroll_birth_btn[0] = obj.GetComponent<LanrarelTempBtn>();
				m_scroll_birth_btn[0].SetCanvas(m_sub_canvas);
				m_scroll_birth_ui_btn[0] = obj.GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
				m_scroll_birth_ui_btn[0].AddInputDelegate<int>(
					prironor.ui.eEventType.CLICK,
					ButtonHitScroll,
					0);
			}



			obj = (GameObject)Instantiate(m_scroll_birth_base_btn_month);
			m_birth_btn_tbl_month[i] = obj;
			
			m_scroll.m_move_obj_tbl[i] = m_birth_btn_tbl_month[i];
			m_scroll.m_move_obj_tbl[i].transform.parent = m_scroll_parent_year[i].transform;
			m_scroll.m_move_obj_tbl[i].transform.localPosition = Vector3.zero;
			
			if(i+1 < m_scroll_parent_place.Length)
			{
				m_scroll_birth_btn_month[i+1] = obj.GetComponent<LanrarelTempBtn>();
				m_scroll_birth_btn_month[i+1].SetCanvas(m_sub_canvas);
				// The month/day instance's UI button is fetched inline and not stored, but it
				// reports the same shifted number.
				m_birth_btn_tbl_month[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>().AddInputDelegate<int>(
					prironor.ui.eEventType.CLICK,
					ButtonHitScroll,
					i+1);
			}
			else
			{
				m_scroll_birth_btn_month[0] = obj.GetComponent<LanrarelTempBtn>();
				m_scroll_birth_btn_month[0].SetCanvas(m_sub_canvas);
				m_birth_btn_tbl_month[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>().AddInputDelegate<int>(
					prironor.ui.eEventType.CLICK,
					ButtonHitScroll,
					0);
			}
		}





		// The mask and all picker roots stay hidden until BirthInputInit or PlaceInputInit shows
		// them.
		m_mask_set_obj.SetActive(false);

		for(int i=0;i<m_scroll_obj_tbl.Length;++i)
		{
			m_scroll_obj_tbl[i].SetActive(false);
		}





		// m_day_list always has 31 entries. The day picker limits itself through m_scroll_len and
		// SetMaxNum.
		m_year_list = new int[m_now_year - 1899];
		m_month_list = new int[12];
		m_day_list = new int[31];



		for(int i=0;i<m_year_list.Length;++i)
		{
			m_year_list[i] = m_now_year - i;
		}

		for(int i=0;i<m_month_list.Length;++i)
		{
			m_month_list[i] = 1 + i;
		}

		for(int i=0;i<m_day_list.Length;++i)
		{
			m_day_list[i] = 1 + i;
		}

	}
	
	protected override void InAnimeStartCalc()
	{
		m_mode = (int)eMode.WaitTouch;
	}

	/// <summary>
	/// A pending name check is handled first. While its result is negative, Calc returns before the
	/// switch, so no page logic runs until the answer arrives. Init states set up their page in one
	/// call and move on, and page states act on m_push_no.
	/// </summary>
	protected override void Calc()
	{
		if(m_name_connect)
		{
			// A negative result means no answer yet. Any nonzero result accepts the name, and zero
			// shows the ng_name dialog and stays on the name page.
			int night_result = m_connect.GetResponseResult();
			if(night_result >= 0)
			{
				if(night_result != 0)
				{
					Debug.Log("change success");
                    CloseFlow(eFlow.Name);
                    m_now_flow = eFlow.BirthInit;
                    m_name_connect = false;
                }
                else
                {
                    m_dialog_isopen = true;
                    m_dialog_manager.SetDialogType(0);
                    m_dialog_manager.SetButtonType(1);
                    m_dialog_manager.SetButtonTex(0, 0);
                    m_dialog_manager.SetTitle(0);
                    m_dialog_manager.SetTextCanvasParentFalse(true);
                    m_dialog_manager.SetText(talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.ng_name));
                    m_dialog_manager.Open();
                    m_push_no = -1;
                    m_name_connect = false;
                }
            }
            else
            {
                return;
            }
        }
        switch (m_now_flow)
        {
		case eFlow.NameInit:
			// Entering the name page always clears the name, so Back from Birth or Reset from
			// Check starts with an empty name.
			m_player_name = "";
			m_text_object[(int)eText.Name].SetText (m_player_name);
			OpenFlow(eFlow.Name);
			m_now_flow = eFlow.Name;
			m_push_no = -1;
			break;
		case eFlow.Name:
			
			// An empty name raises the no_name dialog without contacting m_connect. Otherwise the
			// check is sent and its result is read in later Calc calls.
			if(m_push_no == 0)
			{
				if (m_player_name == "") {
					// 名前の入力がされていません。
					m_dialog_isopen = true;
					m_dialog_manager.SetDialogType (0);
					m_dialog_manager.SetButtonType (1);

					m_dialog_manager.SetButtonTex(0, 0); // ok
					m_dialog_manager.SetTitle (0);
					m_dialog_manager.SetTextCanvasParentFalse(true);
					
					m_dialog_manager.SetText(talvanex.LanrarelTextTable.GetText (talvanex.eTextTblYt.no_name));
					m_dialog_manager.Open ();
					m_push_no = -1;
				}
				else
				{
					m_connect.WordCheckResponse(m_player_name);
					m_name_connect = true;
				}

			}
			
			
			
			// When the dialog reports touch result 0, the flag clears and ButtonHit accepts page
			// buttons again.
			if(m_dialog_isopen)
			{
				if(m_dialog_manager.GetTouchResult() == 0)
				{
					m_dialog_isopen = false;
				}	
			}	
			
			break;
		case eFlow.NameInputInit:
			m_keyboard_manager.Open();
			m_now_flow = eFlow.NameInput;
			break;
		case eFlow.NameInput:
			if(m_keyboard_manager.IsOpen() == false)
			{
				if(m_keyboard_manager.IsCancel() == false)
				{
					// Input is cut to its first 10 characters; for example, 12 typed characters
					// keep the first 10. A cancel leaves the previous name unchanged.
					if(m_keyboard_manager.InputText.Length > 10)
					{
						m_player_name = m_keyboard_manager.InputText.Substring(0,10);
					}
					else
					{
						m_player_name = m_keyboard_manager.InputText;
					}
				}
				else
				{

				}
				m_now_flow = eFlow.Name;
			}
			
			// The name label is refreshed on every frame while the keyboard state runs.
			m_text_object[(int)eText.Name].SetText (m_player_name);
			break;
		case eFlow.BirthInit:
			// Each entry to the birth page resets the date to 1990/1/1, including a Back press
			// from the place page.
			m_player_year = "1990";
			m_player_month = "1";
			m_player_day = "1";
			
			m_text_object[(int)eText.Year].SetText (m_player_year);
			m_text_object[(int)eText.Month].SetText (m_player_month);
			m_text_object[(int)eText.Day].SetText (m_player_day);
			
			OpenFlow(eFlow.Birth);
			m_now_flow = eFlow.Birth;
			m_push_no = -1;
			break;

			
		case eFlow.Birth:
			// On OK, any empty part raises not_input. The date passes only if all parts are
			// nonzero, form a real calendar date, are not after today and the year is above 1899.
			// Otherwise not_birth is shown. A failed TryParse leaves 0, which the nonzero checks
			// reject.
			if (m_push_no == 0) {
				// 誕生日が設定されました。
				int tmp_year = 0;
				int tmp_month = 0;
				int tmp_day = 0;
				
				int.TryParse (m_player_year, out tmp_year);
				int.TryParse (m_player_month, out tmp_month);
				int.TryParse (m_player_day, out tmp_day);
				if (
					m_player_year == "" || 
					m_player_month == "" || 
					m_player_day == ""
				     ) {
					m_dialog_isopen = true;
					m_dialog_manager.SetDialogType (0);
					m_dialog_manager.SetButtonType (1);

					m_dialog_manager.SetButtonTex(0, 0); // ok
					m_dialog_manager.SetTitle (0);
					m_dialog_manager.SetTextCanvasParentFalse(true);
					
					m_dialog_manager.SetText(talvanex.LanrarelTextTable.GetText (talvanex.eTextTblYt.not_input));
					m_dialog_manager.Open ();
					m_push_no = -1;
				}	
				else if
					(
						tmp_year != 0 &&
						tmp_month != 0 &&
						tmp_day != 0 &&
						CheckBirth(tmp_year,tmp_month,tmp_day) == true &&
						CheckOrverBirth(tmp_year,tmp_month,tmp_day) == true &&
					    tmp_year > 1899
					 )
				{
					CloseFlow(eFlow.Birth);
					m_now_flow = eFlow.PlaceInit;
					

				}
				else
				{
					m_dialog_isopen = true;
					m_dialog_manager.SetDialogType (0);
					m_dialog_manager.SetButtonType (1);

					m_dialog_manager.SetButtonTex(0, 0); // ok
					m_dialog_manager.SetTitle (0);
					m_dialog_manager.SetTextCanvasParentFalse(true);
					
					m_dialog_manager.SetText(talvanex.LanrarelTextTable.GetText (talvanex.eTextTblYt.not_birth));
					m_dialog_manager.Open ();
					m_push_no = -1;
				}

			}
			else if(m_push_no == 1)
			{
				CloseFlow(eFlow.Birth);
				m_now_flow = eFlow.NameInit;
			}
			else if(m_push_no == 2)
			{
				// Skip restores the default date and goes on to the place page without validation.
				m_player_year = "1990";
				m_player_month = "1";
				m_player_day = "1";
				CloseFlow(eFlow.Birth);
				m_now_flow = eFlow.PlaceInit;
			}
			
			
			
			if(m_dialog_isopen)
			{
				if(m_dialog_manager.GetTouchResult() == 0)
				{
					m_dialog_isopen = false;
				}	
			}	

			break;
		case eFlow.BirthInputInit:

			

			// Each case moves its own button set into the shared scroll, sets the item count,
			// starts at the current value's list position, shows the mask and picker, and fills
			// labels using the shifted slot rule.
			switch(m_birthday_flg)
			{
			case (int)eButton.BirthInYear:


				for(int i=0;i<m_scroll_parent_place.Length;++i)
				{		
					m_scroll.m_move_obj_tbl[i] = m_birth_btn_tbl[i];
					m_scroll.m_move_obj_tbl[i].transform.parent = m_scroll_parent_year[i].transform;
					m_scroll.m_move_obj_tbl[i].transform.localPosition = Vector3.zero;		
				}

				m_scroll.SetMaxNum(m_year_list.Length);
				// The year list descends, so for current year Y the value 1990 is found at index
				// Y-1990.
				m_scroll.InitScrollSet(GetListIndex(m_year_list,int.Parse(m_player_year)));		
				
				m_mask_set_obj.SetActive(true);
				m_scroll_obj_tbl[0].SetActive(true);
				
				
				m_scroll_len = m_year_list.Length;


				for(int i=0;i<m_scroll_birth_btn.Length;++i)
				{
					m_scroll_birth_btn[i].SetTextEnable(true);

					if(m_scroll.GetScrollPoint() == 0)
					{
						if(i+1 < m_scroll_birth_btn.Length)
						{
							m_scroll_birth_btn[i+1].SetText(
								m_year_list[m_scroll.GetScrollPoint() + i].ToString());
						}
					}
					else
					{
						if((m_scroll.GetScrollPoint() + i-1) < m_year_list.Length)
						{
							m_scroll_birth_btn[i].SetText(
								m_year_list[m_scroll.GetScrollPoint() + i-1].ToString());
						}
					}
				}


				break;
			case (int)eButton.BirthInMon:

				for(int i=0;i<m_scroll_parent_place.Length;++i)
				{		
					m_scroll.m_move_obj_tbl[i] = m_birth_btn_tbl_month[i];
					m_scroll.m_move_obj_tbl[i].transform.parent = m_scroll_parent_month[i].transform;
					m_scroll.m_move_obj_tbl[i].transform.localPosition = Vector3.zero;		
				}
				
				m_scroll.SetMaxNum(m_month_list.Length);
				m_scroll.InitScrollSet(GetListIndex(m_month_list,int.Parse(m_player_month)));		
				
				m_mask_set_obj.SetActive(true);
				m_scroll_obj_tbl[1].SetActive(true);
				
				
				m_scroll_len = m_month_list.Length;
				
				for(int i=0;i<m_scroll_birth_btn_month.Length;++i)
				{
					m_scroll_birth_btn_month[i].SetTextEnable(true);
					
					if(m_scroll.GetScrollPoint() == 0)
					{
						if(i+1 < m_scroll_birth_btn_month.Length)
						{
							m_scroll_birth_btn_month[i+1].SetText(
								m_month_list[m_scroll.GetScrollPoint() + i].ToString());
						}
					}
					else
					{
						if((m_scroll.GetScrollPoint() + i-1) < m_month_list.Length)
						{
							m_scroll_birth_btn_month[i].SetText(
								m_month_list[m_scroll.GetScrollPoint() + i-1].ToString());
						}
					}
				}
				
				
				break;
			case (int)eButton.BirthInDay:

				for(int i=0;i<m_scroll_parent_place.Length;++i)
				{		
					m_scroll.m_move_obj_tbl[i] = m_birth_btn_tbl_month[i];
					m_scroll.m_move_obj_tbl[i].transform.parent = m_scroll_parent_day[i].transform;
					m_scroll.m_move_obj_tbl[i].transform.localPosition = Vector3.zero;		
				}
				// 31 28 31 30 31 30 31 31 30 31 30 31
				int[] last_day_list = new int[]{
					31,
					28,
					31,
					30,
					31,
					30,
					31,
					31,
					30,
					31,
					30,
					31
				};

				// The day count is the month's length, plus one for February in a leap year. For
				// example, month 2 of a leap year gives 29, so only days 1 to 29 scroll even
				// though m_day_list has 31.
				m_scroll_len = last_day_list[int.Parse(m_player_month) - 1];
				
				if(int.Parse(m_player_month) == 2)
				{
					if(CheckLeapYear(int.Parse(m_player_year)) == true)
					{
						m_scroll_len+=1;
					}
				}

				m_scroll.SetMaxNum(m_scroll_len);

				m_scroll.InitScrollSet(GetListIndex(m_day_list,int.Parse(m_player_day)));		
				
				m_mask_set_obj.SetActive(true);
				m_scroll_obj_tbl[2].SetActive(true);
				
				
				
				for(int i=0;i<m_scroll_birth_btn_month.Length;++i)
				{
					m_scroll_birth_btn_month[i].SetTextEnable(true);
					
					if(m_scroll.GetScrollPoint() == 0)
					{
						if(i+1 < m_scroll_birth_btn_month.Length)
						{
							m_scroll_birth_btn_month[i+1].SetText(
								m_day_list[m_scroll.GetScrollPoint() + i].ToString());
						}
					}
					else
					{
						if((m_scroll.GetScrollPoint() + i-1) < m_day_list.Length)
						{
							m_scroll_birth_btn_month[i].SetText(
								m_day_list[m_scroll.GetScrollPoint() + i-1].ToString());
						}
					}
				}
				break;
			}

			
			// Clearing m_push_no keeps an earlier press from being read as a picker choice.
			m_push_no = -1;
			m_now_flow = eFlow.BirthInput;
			break;
			
			
		case eFlow.BirthInput:
			// The scroll advances every frame, but labels are rewritten only when
			// GetScrollChangeFlg reports movement.
			m_scroll.Calc();
			
			
			if(m_scroll.GetScrollChangeFlg() == true)
			{
				for(int i=0;i<m_scroll_birth_btn.Length;++i)
				{
					if(m_scroll.GetScrollPoint() == 0)
					{
						if(i+1 < m_scroll_birth_btn.Length)
						{
							switch(m_birthday_flg)
							{
							case (int)eButton.BirthInYear:
								m_scroll_birth_btn[i+1].SetText(
									m_year_list[m_scroll.GetScrollPoint() + i].ToString());
								break;
							case (int)eButton.BirthInMon:
								m_scroll_birth_btn_month[i+1].SetText(
									m_month_list[m_scroll.GetScrollPoint() + i].ToString());
								break;
							case (int)eButton.BirthInDay:
								m_scroll_birth_btn_month[i+1].SetText(
									m_day_list[m_scroll.GetScrollPoint() + i].ToString());
								break;
							}
							
							
							
						}
					}
					else
					{
						if((m_scroll.GetScrollPoint() + i-1) < m_scroll_len)
						{
							m_scroll_birth_btn[0].SetActive(true);
							
							switch(m_birthday_flg)
							{
							case (int)eButton.BirthInYear:
								m_scroll_birth_btn[i].SetText(
									m_year_list[m_scroll.GetScrollPoint() + i-1].ToString());
								break;
							case (int)eButton.BirthInMon:
								m_scroll_birth_btn_month[i].SetText(
									m_month_list[m_scroll.GetScrollPoint() + i-1].ToString());
								break;
							case (int)eButton.BirthInDay:
								m_scroll_birth_btn_month[i].SetText(
									m_day_list[m_scroll.GetScrollPoint() + i-1].ToString());
								break;
							}
							
							
						}
					}
				}	
			}
			
			
			
			// ButtonHitScroll stores the chosen value and sets m_push_no to 1; this block then
			// hides every picker label, the mask and the open picker.
			if(m_push_no != -1)
			{
				
				for(int i=0;i<m_scroll_birth_btn.Length;++i)
				{		
					m_scroll_birth_btn[i].SetTextEnable(false);	
					m_scroll_birth_btn_month[i].SetTextEnable(false);	
				}
				
				m_mask_set_obj.SetActive(false);
				m_scroll_obj_tbl[3].SetActive(false);
				switch(m_birthday_flg)
				{
				case (int)eButton.BirthInYear:
					m_scroll_obj_tbl[0].SetActive(false);
					break;
				case (int)eButton.BirthInMon:
					m_scroll_obj_tbl[1].SetActive(false);
					break;
				case (int)eButton.BirthInDay:
					m_scroll_obj_tbl[2].SetActive(false);
					break;
				}
				


				// Clamps the day to the chosen month. For example, day 31 with month 4 becomes 30,
				// and day 29 with month 2 in a non-leap year becomes 28.
				if(GetLastDay(int.Parse(m_player_year),int.Parse(m_player_month)) < int.Parse(m_player_day))
				{
					m_player_day = GetLastDay(int.Parse(m_player_year),int.Parse(m_player_month)).ToString();
				}

				
				m_now_flow = eFlow.Birth;
				m_push_no = -1;
			}
			
			

			
			
			m_text_object[(int)eText.Year].SetText (m_player_year);
			m_text_object[(int)eText.Month].SetText (m_player_month);
			m_text_object[(int)eText.Day].SetText (m_player_day);
			break;

		case eFlow.PlaceInit:


			OpenFlow(eFlow.Place);
			m_now_flow = eFlow.Place;
			m_push_no = -1;

			// The default place is the entry found by SearchAichiIndex. One is added to make
			// m_home_no 1-based.
			m_home_no = SearchAichiIndex() +1;
			m_player_place = m_place_list[m_home_no-1];

			m_text_object[(int)eText.Place].SetText (m_player_place);

			break;


		case eFlow.Place:
			
			// OK goes to the check page, and Back returns to BirthInit, which resets the date.
			// Skip restores the default place, then goes to the check page.
			if(m_push_no == 0)
			{
				CloseFlow(eFlow.Place);
				m_now_flow = eFlow.CheckInit;
			}
			else if(m_push_no == 1)
			{
				CloseFlow(eFlow.Place);
				m_now_flow = eFlow.BirthInit;
			}
			else if(m_push_no == 2)
			{
				m_home_no = SearchAichiIndex() +1;
				m_player_place = m_place_list[m_home_no-1];

				CloseFlow(eFlow.Place);
				m_now_flow = eFlow.CheckInit;
			}


			
			break;

		case eFlow.PlaceInputInit:


			for(int i=0;i<m_scroll_parent_place.Length;++i)
			{		
				m_scroll.m_move_obj_tbl[i] = m_place_btn_tbl[i];
				m_scroll.m_move_obj_tbl[i].transform.parent = m_scroll_parent_place[i].transform;
				m_scroll.m_move_obj_tbl[i].transform.localPosition = Vector3.zero;		
			}	
			
			// The place list has 47 entries, and the scroll starts at the current place's list
			// index.
			m_scroll.SetMaxNum(47);
			m_scroll.InitScrollSet(m_home_no-1);
			
			
			m_mask_set_obj.SetActive(true);
			m_scroll_obj_tbl[3].SetActive(true);
			
			for(int i=0;i<m_scroll_btn.Length;++i)
			{
				m_scroll_btn[i].SetTextEnable(true);

				if(m_scroll.GetScrollPoint() == 0)
				{
					if(i+1 < m_scroll_btn.Length)
					{
						m_scroll_btn[i+1].SetText(
							m_place_list[m_scroll.GetScrollPoint() + i]);
					}
				}
				else
				{
					if((m_scroll.GetScrollPoint() + i-1) < 47)
					{
						m_scroll_btn[i].SetText(
							m_place_list[m_scroll.GetScrollPoint() + i-1]);
					}
				}
			}
			
			
			m_push_no = -1;
			m_now_flow = eFlow.PlaceInput;

			break;


		case eFlow.PlaceInput:


			m_scroll.Calc();
		

			if(m_scroll.GetScrollChangeFlg() == true)
			{
				for(int i=0;i<m_scroll_parent_place.Length;++i)
				{
					if(m_scroll.GetScrollPoint() == 0)
					{
						if(i+1 < m_scroll_btn.Length)
						{
							m_scroll_btn[i+1].SetText(m_place_list[m_scroll.GetScrollPoint() + i]);
						}
					}
					else
					{
						if((m_scroll.GetScrollPoint() + i-1) < 47)
						{
							m_scroll_btn[0].SetActive(true);
							m_scroll_btn[i].SetText(
								m_place_list[m_scroll.GetScrollPoint() + i-1]);
						}
					}
				}	
			}
		
			
			if(m_push_no != -1)
			{

				for(int i=0;i<m_scroll_btn.Length;++i)
				{		
					m_scroll_btn[i].SetTextEnable(false);	
				}
				
				m_mask_set_obj.SetActive(false);
				m_scroll_obj_tbl[3].SetActive(false);

				
				
				// The place label shows the name that ButtonHitScroll stored before m_push_no was
				// set.
				m_text_object[(int)eText.Place].SetText (m_player_place);
				m_now_flow = eFlow.Place;
				m_push_no = -1;
			}
			
			
			break;

		
		case eFlow.CheckInit:

			// The summary joins table texts with the entered values, separated by blank lines. It
			// is written to both Check texts, which sit on the black and white canvases.
			string temp_txt = "";
			temp_txt += talvanex.LanrarelTextTable.GetText (talvanex.eTextTblYt.player_last_check);
			temp_txt += talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.neme) + "\n" + m_player_name + "\n\n";
			temp_txt += talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.birth) + 
				"\n" + m_player_year + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.year) + 
					  m_player_month + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.month) + 
					  m_player_day + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.day) + "\n\n";
			temp_txt += talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.place) + "\n" + m_player_place + "\n\n";
			temp_txt += talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.after_change);
			m_text_object[(int)eText.Check].SetText (temp_txt);
			m_text_object[(int)eText.Check+1].SetText (temp_txt);

			OpenFlow(eFlow.Check);
			m_now_flow = eFlow.Check;
			m_push_no = -1;
			break;


		case eFlow.Check:
			if(m_push_no == 0)
			{
				// Confirming picks the next flow from the first entry of m_next_tbl and lets the
				// base class run the out animation. The values are stored in TortezaMenuData only
				// after the screen starts to close.
				m_next_flow_no = m_next_tbl[0];
				m_out_wait_flg = true;
				
				// Every text object is hidden before the shared frame's close animation, and
				// OutAnimeStartCalc waits for that animation.
				for(int i=0;i<m_text_object.Length;++i)
				{
					m_text_object[i].SetEnable(false);			
				}
				m_in_out.Close();




				TortezaMenuData.SetInitName(m_player_name);
				TortezaMenuData.SetInitBirthday(m_player_year,m_player_month,m_player_day);
				TortezaMenuData.SetInitHomeCity(m_home_no);
			}
			else if(m_push_no == 1)
			{
				// Reset returns to NameInit, which clears the name. Date and place reset when
				// their Init states run again on the way forward.
				CloseFlow(eFlow.Check);
				m_now_flow = eFlow.NameInit;
			}
			
			break;



		}
	}

	
	
	/// <summary>
	/// Stays in the current mode until m_in_out's close animation has finished, then moves to
	/// FadeOut.
	/// </summary>
	protected override void OutAnimeStartCalc()
	{
		if( m_in_out.IsClosePlaying () == false )
		{
			m_mode = (int)eMode.FadeOut;
		}
	}
	

	
	

	/// <summary>
	/// Opens the shared frame, the page panel indexed by the eFlow value, the page's texts and its
	/// buttons. Button indexes follow eButton: Birth adds BirthSkip (7), and Place adds PlaceSkip
	/// (8). CloseFlow mirrors this exactly, so the two must be changed together.
	/// </summary>
	private void OpenFlow(eFlow flow)
	{
		m_in_out.Open ();
		m_gui_base_tbl[(int)flow].Open ();

		FlowTempTextView(flow,true);



		switch(flow)
		{
		case eFlow.Name:
			m_btn_base_tbl[0].Open();
			break;
		case eFlow.Birth:
			m_btn_base_tbl[1].Open();
			m_btn_base_tbl[2].Open();
			m_btn_base_tbl[7].Open();
			break;
		case eFlow.Place:
			m_btn_base_tbl[3].Open();
			m_btn_base_tbl[4].Open();
			m_btn_base_tbl[8].Open();
			break;
		case eFlow.Check:
			m_btn_base_tbl[5].Open();
			m_btn_base_tbl[6].Open();
			break;
		}
	}

	private void CloseFlow(eFlow flow)
	{
		m_in_out.Close ();
		m_gui_base_tbl[(int)flow].Close ();

		FlowTempTextView(flow,false);

		

		switch(flow)
		{
		case eFlow.Name:
			m_btn_base_tbl[0].Close();
			break;
		case eFlow.Birth:
			m_btn_base_tbl[1].Close();
			m_btn_base_tbl[2].Close();
			m_btn_base_tbl[7].Close();
			break;
		case eFlow.Place:
			m_btn_base_tbl[3].Close();
			m_btn_base_tbl[4].Close();
			m_btn_base_tbl[8].Close();
			break;
		case eFlow.Check:
			m_btn_base_tbl[5].Close();
			m_btn_base_tbl[6].Close();
			break;
		}


	}

	/// <summary>
	/// Moves to the next adjacent eFlow value, closing the current page and opening the new one.
	/// </summary>
	private void NextFlow()
	{
		CloseFlow(m_now_flow);
		m_now_flow = (eFlow)((int)m_now_flow + 1);
		OpenFlow (m_now_flow);
	}



	private void PrevFlow()
	{
		CloseFlow(m_now_flow);
		m_now_flow = (eFlow)((int)m_now_flow - 1);
		OpenFlow (m_now_flow);
	}







	/// <summary>
	/// The click sound plays even while a dialog blocks input. Page buttons only record a code in
	/// m_push_no for the current page to read. Input buttons switch m_now_flow straight to the
	/// keyboard or picker init state, and the birth buttons also record which picker to open.
	/// </summary>
	private void ButtonHit(int num)
	{
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
		if(m_dialog_isopen)
			return;
		
		eButton button = (eButton)num;
		
		switch(button)
		{
		case eButton.NameOk:
			m_push_no = 0;
			break;
		case eButton.BirthOk:
			m_push_no = 0;
			break;
		case eButton.BirthBack:
			m_push_no = 1;
			break;
		case eButton.BirthSkip:
			m_push_no = 2;
			break;
		case eButton.PlaceOk:
			m_push_no = 0;
			break;
		case eButton.PlaceBack:
			m_push_no = 1;
			break;
		case eButton.PlaceSkip:
			m_push_no = 2;
			break;
		case eButton.CheckOk:
			m_push_no = 0;
			break;



		case eButton.CheckReset:
			m_push_no = 1;
			break;
		case eButton.NameIn:
			
			m_now_flow = eFlow.NameInputInit;
			break;
		case eButton.BirthInYear:
			m_birthday_flg = (int)eButton.BirthInYear;
			m_now_flow = eFlow.BirthInputInit;
			break;
		case eButton.BirthInMon:
			m_birthday_flg = (int)eButton.BirthInMon;
			m_now_flow = eFlow.BirthInputInit;
			break;
		case eButton.BirthInDay:
			m_birthday_flg = (int)eButton.BirthInDay;
			m_now_flow = eFlow.BirthInputInit;
			break;
		case eButton.PlaceIn:
			
			m_now_flow = eFlow.PlaceInputInit;
			break;
		}
	}

	/// <summary>
	/// Coroutine that yields once per frame until skip_frame frames have passed. A count of zero
	/// ends at once.
	/// </summary>
	IEnumerator sleep(int skip_frame)
	{
		int cnt = 0;

		while(skip_frame != cnt) {
			cnt++;
			yield return null;
		}
	}
		


	/// <summary>
	/// Shows or hides a template pair: the given index and the one after it.
	/// </summary>
	private void TempTextVisible(eText text,bool flag)
	{
		int base_int = (int)text;

		m_text_object[base_int].SetEnable(flag);	
		m_text_object[base_int+1].SetEnable(flag);	
	}  

	private void FlowTempTextView(eFlow flow,bool flag)
	{
		switch(flow)
		{
		case eFlow.Name:
			TempTextVisible(eText.NameTemplate0,flag);
			TempTextVisible(eText.NameTemplate1,flag);
			m_text_object [(int)eText.Name].SetEnable (flag);

			break;
		case eFlow.Birth:
			TempTextVisible(eText.BirthTemplate0,flag);
			TempTextVisible(eText.BirthTemplate1,flag);
			TempTextVisible(eText.BirthTemplate2,flag);
			TempTextVisible(eText.BirthTemplate3,flag);
			TempTextVisible(eText.BirthTemplate4,flag);
			TempTextVisible(eText.BirthOtoiawase,flag);

			m_text_object [(int)eText.Year].SetEnable (flag);
			m_text_object [(int)eText.Month].SetEnable (flag);
			m_text_object [(int)eText.Day].SetEnable (flag);

			break;
		case eFlow.Place:
			TempTextVisible(eText.PlaceTemplate0,flag);
			TempTextVisible(eText.PlaceTemplate1,flag);
			TempTextVisible(eText.PlaceOtoiawase,flag);
			m_text_object [(int)eText.Place].SetEnable (flag);
			break;
		case eFlow.Check:
			m_text_object [(int)eText.Check].SetEnable (flag);
			m_text_object [(int)eText.Check+1].SetEnable (flag);
			break;
		}
	}

	/// <summary>
	/// Uses the Gregorian leap rule for February. For example, 29 is allowed in 2000 but not in
	/// 1900.
	/// </summary>
	private bool CheckBirth(int year,int month,int day)
	{

		if(month < 1 || month > 12)
		{
			return false;
		}
		// 31 28 31 30 31 30 31 31 30 31 30 31
		int[] last_day_list = new int[]{
			31,
			28,
			31,
			30,
			31,
			30,
			31,
			31,
			30,
			31,
			30,
			31
		};
		
		int max_day = last_day_list[month-1];
		
		if(month == 2)
		{
			if( year%4 == 0 && year%100 != 0 || 
			   (year%400 == 0) )
			{
				max_day = 29;
			}
		}
			
		if(day < 1 || day > max_day)
		{
			return false;
		}


		return true;
	}

	/// <summary>
	/// The selected entry is list[num + scroll point - 1]. For example, at scroll point 3, the
	/// button reporting 1 picks entry 3. Setting m_push_no to 1 lets Calc close the picker.
	/// </summary>
	private void ButtonHitScroll(int num)
	{
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
		switch(m_now_flow)
		{
		case eFlow.BirthInput:


			switch(m_birthday_flg)
			{
			case (int)eButton.BirthInYear:
				m_player_year = m_year_list[num + m_scroll.GetScrollPoint() - 1].ToString();
				break;
			case (int)eButton.BirthInMon:
				m_player_month = m_month_list[num + m_scroll.GetScrollPoint() - 1].ToString();
				break;
			case (int)eButton.BirthInDay:
				m_player_day = m_day_list[num + m_scroll.GetScrollPoint() - 1].ToString();
				break;
			default:

				break;
			}

			m_push_no = 1;
			break;
		case eFlow.PlaceInput:
			m_player_place = m_place_list[num + m_scroll.GetScrollPoint() - 1];
			// Adding num and the scroll point yields the list index plus one, the same 1-based
			// form PlaceInit uses.
			m_home_no = num + m_scroll.GetScrollPoint();
			m_push_no = 1;
			break;
		}
		
	}

	/// <summary>
	/// Returns false only for a date after the stored today. Today itself passes, and any earlier
	/// year passes without checking month or day.
	/// </summary>
	private bool CheckOrverBirth(int y,int m,int d)
	{

		if(m_now_year != y)
		{
			if(m_now_year < y)
			{
				return false;
			}

		}
		else
		{
			if(m_now_month < m)
			{
				return false;
			}
			if(m_now_month == m)
			{
				if(m_now_day < d)
				{
					return false;
				}
			}
		}
		return true;
	}




	/// <summary>
	/// A year divisible by 400 is leap. Otherwise it must be divisible by 4 but not by 100, so 2000
	/// is leap and 1900 is not.
	/// </summary>
	private bool CheckLeapYear(int year)
	{
		if( year%400 == 0 || 
		   (year % 4 == 0 && year % 100 != 0) )
		{
			return true;
		}
		else
		{
			return false;
		}
	}



	/// <summary>
	/// Returns the index of the first place name containing the fixed substring, or -1 when none
	/// matches.
	/// </summary>
	private int SearchAichiIndex()
	{
		for(int i = 0;i<m_place_list.Length;++i)
		{
			if(m_place_list[i].Contains("愛知"))
			{
				return i;
			}
		}
		
		return -1;
	}


	/// <summary>
	/// Month must be 1 to 12 or the table lookup throws. February returns 29 in leap years.
	/// </summary>
	private int GetLastDay(int year,int month)
	{
		int ret;
		//		31 28 31 30 31 30 31 31 30 31 30 31
		int[] last_day_list = new int[]{
			31,
			28,
			31,
			30,
			31,
			30,
			31,
			31,
			30,
			31,
			30,
			31
		};
		

		
		ret = last_day_list[month-1];
		
		
		if(month == 2)
		{
			if(CheckLeapYear(year) == true)
			{
				ret = 29;
			}
		}
		

		
		return ret;
	}


	/// <summary>
	/// Returns the first position holding the value, or -1 when absent.
	/// </summary>
	private int GetListIndex(int[] list,int no)
	{
		for(int i=0;i<list.Length;++i)
		{
			if(list[i] == no)
			{
				return i;
			}
		}

		return -1;
	}

}
