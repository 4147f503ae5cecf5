/*
 * Runs a screen where the user reviews and edits a name, a birthday and a home area, driven by the
 * state value m_now_flow. Init loads the current values, builds the label texts, the three sets of
 * scroll buttons and the year, month and day lists, and starts in TopInit. Each Calc call advances
 * one state. The click handlers ButtonHit and ButtonHitScroll only record what was pressed, in
 * m_push_no, m_now_flow and the m_input_* fields, and Calc acts on it on its next pass. Edits stay
 * in m_input_* until Calc sends them with ChangeUserDataResponse; a nonzero result copies them
 * into m_player_*, and TopInit then redraws the summary. OpenFlow and CloseFlow show and hide one
 * panel at a time, and CloseFlow waits for button animations to settle.
 */
using UnityEngine;

public class LanrarelFlowExitPlayerInfo : TortezaFlowBase
{
    // 画面の状態 (TortezaFlowBase.m_mode)
    private enum eMode
    {
        /// <summary>
        /// Both values are taken from TortezaFlowBase's mode constants, so storing (int)eMode in
        /// m_mode, as InAnimeStartCalc and OutAnimeStartCalc do, writes the base class's own mode
        /// numbers.
        /// </summary>
        InAnimeWait = MODE_IN_ANIME_WAIT,
        OutAnimeWait = MODE_OUT_ANIME_WAIT,
    }
    /// <summary>
    /// The shared frame around every panel. OpenFlow opens it, and CloseFlow and OutAnimeStartCalc
    /// close it.
    /// </summary>
    public CguiBase m_in_out;
    /// <summary>
    /// Indexed by the first four eFlow values: Top, Name, Birth and Place. NameInit, NameInput and
    /// PlaceInit also index it with m_prev_flow so they can wait until the panel that just closed
    /// stops its open animation.
    /// </summary>
    public CguiBase[] m_gui_base_tbl;
    /// <summary>
    /// Indexed by eButton. CloseFlow and OutAnimeStartCalc scan every entry and do nothing while
    /// any entry reports IsFixAnim.
    /// </summary>
    public CguiBtnBase[] m_btn_base_tbl;
    /// <summary>
    /// Init writes four rows into this array, so it needs at least four entries, and each entry
    /// needs at least four sprite lists.
    /// </summary>
    public TortezaSpriteChangeList[] m_sprite_change_tbl;
    /// <summary>
    /// Init registers each entry so that a click calls ButtonHit with the entry's array index,
    /// which is then cast to eButton. The array order must therefore follow eButton.
    /// </summary>
    public prironor.ui.BelvevexUIButtonAdvanced[] m_ui_btn_tbl;
    /// <summary>
    /// Indexed by eText. Init gives index i the canvas listed at text_canvas_set[i], and that table
    /// has 29 entries, so this array may hold at most 29 objects.
    /// </summary>
    public TortezaTextBase[] m_text_object;
    /// <summary>
    /// Filled by Init from m_data_str_tbl, where element 2 is the count and the flow numbers start
    /// at element 3. Calc uses it to map hit numbers 0 to 5 to the next flow.
    /// </summary>
    protected int[] m_next_tbl;
    public TortezaKeyboardManager m_keyboard_manager;               // キーボードマネージャー
    public TortezaDialogManager m_dialog_manager;                   // ダイアログマネージャー
    public TortezaScroll m_scroll;                                  // スクロール
    public GameObject m_scroll_obj;                             // スクロールオブジェクト
    public GameObject[] m_scroll_obj_tbl;                             // スクロールオブジェクト
    public GameObject[] m_scroll_parent_place;                  // スクロール親場所
    public GameObject[] m_scroll_parent_year;                   // スクロール親年
    public GameObject[] m_scroll_parent_month;                  // スクロール親月
    public GameObject[] m_scroll_parent_day;                    // スクロール親日
    public GameObject m_scroll_base_btn;                        // ボタンベース場所
    public GameObject m_scroll_birth_base_btn;                  // ボタンベース誕生日
    public GameObject m_scroll_birth_base_btn_month;            // ボタンベース誕生日月日
    public GameObject m_mask_set_obj;
    public GameObject m_gray_cav;
    public GameObject m_white_cav;
    public GameObject m_black_cav;
    /// <summary>
    /// Slot order here is not parent order: the button under parent i sits in slot i + 1, and the
    /// button under the last parent sits in slot 0 (see Init).
    /// </summary>
    protected LanrarelTempBtn[] m_scroll_btn;          // 場所のオブジェクト
    protected prironor.ui.BelvevexUIButtonAdvanced[] m_scroll_ui_btn;      // 場所のオブジェクト
    protected LanrarelTempBtn[] m_scroll_birth_btn;    // 誕生年オブジェクト
    protected prironor.ui.BelvevexUIButtonAdvanced[] m_scroll_birth_ui_btn;// 誕生年オブジェクト
    protected LanrarelTempBtn[] m_scroll_birth_btn_month; // 誕生年月オブジェクト
    protected eFlow m_now_flow;                                 // 現在のフロー
    /// <summary>
    /// Set by CloseFlow to the panel it has just closed, so the following Init state can wait on
    /// that panel's animation. Its starting value is Top.
    /// </summary>
    protected eFlow m_prev_flow;                                // 前のフロー
    /// <summary>
    /// A value of -1 means no press is pending, and ButtonHit ignores clicks unless it is -1.
    /// ButtonHit stores 0 for any OK button and 1, 2 or 3 for the top name, birthday or place
    /// button. ButtonHitScroll stores 1 to mark a pick. Calc reads the value and resets it to -1.
    /// </summary>
    protected int m_push_no;
    protected string m_player_name;
    /// <summary>
    /// This field is never assigned; the confirmed birthday is kept split across m_player_year,
    /// m_player_month and m_player_day.
    /// </summary>
    protected string m_player_birthday;
    /// <summary>
    /// The confirmed year, month and day are kept as strings. Init strips the leading zero from the
    /// month but keeps the day's two characters, and a later edit stores whatever the scroll lists
    /// produce.
    /// </summary>
    protected string m_player_year;
    protected string m_player_month;
    protected string m_player_day;
    protected string m_player_place;
    protected string[] m_temp_text;
    /// <summary>
    /// Holds the eButton value (BirthInYear, BirthInMon or BirthInDay) of the birthday field whose
    /// scroll list is open. BirthInputInit, BirthInput and ButtonHitScroll all switch on it.
    /// </summary>
    protected int m_birthday_flg;
    protected bool m_dialog_isopen;                             // ダイアログが開いているか
    /// <summary>
    /// Holds 47 names read from consecutive fenlavia text ids starting at ken01. A 1-based home
    /// city id N maps to index N - 1.
    /// </summary>
    protected string[] m_place_list;                            // 場所リスト
    /// <summary>
    /// Captured once in Init. The year list and CheckOrverBirth both use these values, so they do
    /// not move forward while the screen stays open.
    /// </summary>
    protected int m_now_year;
    protected int m_now_month;
    protected int m_now_day;
    /// <summary>
    /// This id is 1-based, like HomeCity. ButtonHitScroll sets it to the picked list index plus
    /// one.
    /// </summary>
    protected int m_player_place_id;
    /// <summary>
    /// Index i of m_year_list holds m_now_year - i, so the list runs from the current year down to
    /// 1900. Index i of the month and day lists holds i + 1.
    /// </summary>
    private int[] m_year_list;
    private int[] m_month_list;
    private int[] m_day_list;
    /// <summary>
    /// These fields hold the edits in progress. They are copied into the matching m_player_* fields
    /// only when the server returns a nonzero result in Calc.
    /// </summary>
    private string m_input_name;
    private string m_input_year;
    private string m_input_month;
    private string m_input_day;
    private string m_input_place;
    /// <summary>
    /// Values index m_btn_base_tbl and are the numbers ButtonHit receives, in m_ui_btn_tbl order.
    /// The first four are the OK buttons of the Top, Name, Birth and Place panels.
    /// </summary>
    private enum eButton {
        TopOk = 0,
        NameOk,
        BirthOk,
        PlaceOk,
        TopName,
        TopBirth,
        TopPlace,
        NameIn,
        BirthInYear,
        BirthInMon,
        BirthInDay,
        PlaceIn,
        DialogCnt = 4,
    };
    /// <summary>
    /// Values index m_scroll_obj_tbl, the panels that hold each picker.
    /// </summary>
    private enum eScroll {
        Year = 0,
        Month,
        Day,
        Place
    };
    // テキスト番号
    private enum eText {
        Name = 0,
        Year,
        Month,
        Day,
        Place,
        TopTempName,
        TopName = 7,
        TopTempBirth = 9,
        TopBirth = 11,
        TopTempPlace = 13,
        TopPlace = 15,
        TempName = 17,
        TempBirth = 19,
        TempBirthYaer = 21,
        TempBirthMonth = 23,
        TempBirthDay = 25,
        TempPlace = 27,
    };
    /// <summary>
    /// Top, Name, Birth and Place are the resting states, and their values also index
    /// m_gui_base_tbl. Each *Init state prepares its panel and switches to the matching resting
    /// state. Each *InputInit state opens a picker. Each *Close state calls CloseFlow until it
    /// succeeds, which leads back to TopInit.
    /// </summary>
    protected enum eFlow {
        Top = 0,
        Name,
        Birth,
        Place,
        TopInit,   
        NameInit,
        NameInputInit,
        NameInput,
        BirthInit,
        BirthInputInit,
        BirthInput,
        PlaceInit,
        PlaceInputInit,
        PlaceInput,
        NameClose,
        BirthClose,
        PlaceClose,
    };
    /// <summary>
    /// The number of entries in the birthday list that is open. BirthInput uses it to stop label
    /// refreshes before reading past the list.
    /// </summary>
    private int m_scroll_len;
    /// <summary>
    /// Each of these arrays holds one instance per scroll parent. The matching *InputInit state
    /// reattaches one set to m_scroll before that set is used.
    /// </summary>
    private GameObject[] m_place_btn_tbl;
    private GameObject[] m_birth_btn_tbl;
    private GameObject[] m_birth_btn_tbl_month;
    /// <summary>
    /// True while a ChangeUserDataResponse request is waiting for its result. While it is set, Calc
    /// does nothing else until GetResponseResult returns a non-negative value.
    /// </summary>
    private bool m_change_connect;
    // 初期化処理
    public override void Init()
    {
        // m_data_str_tbl and the canvases used below are inherited fields, and they are read after
        // this call.
        base.Init();
        int i,j;
        // The date is read once. The year list and the future-date check both depend on it.
        System.DateTime now = System.DateTime.Now;
        this.m_now_year = now.Year;
        this.m_now_month = now.Month;
        this.m_now_day = now.Day;
        // Element 2 holds the count, and the flow numbers follow from element 3. For example, a
        // count of "3" fills m_next_tbl from elements 3, 4 and 5. A count of zero or less leaves
        // m_next_tbl unassigned.
        int cnt = int.Parse(this.m_data_str_tbl[2]);
        if (cnt > 0)
        {
            this.m_next_tbl = new int[cnt];
            for (i = 0; i < cnt; ++i)
            {
                j = 3 + i;
                this.m_next_tbl[i] = int.Parse(this.m_data_str_tbl[j]);
            }
        }
        if (this.m_ui_btn_tbl != null)
        {
            for (i = 0; i < this.m_ui_btn_tbl.Length; ++i)
            {
                // The index i is passed as the delegate data, so ButtonHit receives the button's
                // position in m_ui_btn_tbl.
                this.m_ui_btn_tbl[i].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, this.ButtonHit, (int)i);
            }
        }
        if (this.m_sprite_change_tbl != null)
        {
            // Column 0 goes to sprite list 0 and column 1 goes to lists 1 to 3. Row 0 therefore
            // sets sprite 0 on all four lists, and rows 1 to 3 set sprite 1 on list 0 and sprite 0
            // on lists 1 to 3.
            int[,] sprite_tbl = {
                { 0, 0 },
                { 1, 0 },
                { 1, 0 },
                { 1, 0 },
            };
            for (i = 0; i < 4; ++i)
            {
                this.m_sprite_change_tbl[i].m_sprite_change_list[0].SetSprite(sprite_tbl[i,0]);
                this.m_sprite_change_tbl[i].m_sprite_change_list[1].SetSprite(sprite_tbl[i,1]);
                this.m_sprite_change_tbl[i].m_sprite_change_list[2].SetSprite(sprite_tbl[i,1]);
                this.m_sprite_change_tbl[i].m_sprite_change_list[3].SetSprite(sprite_tbl[i,1]);
            }
        }
        // Code 0 selects m_gray_cav, 1 selects m_white_cav and 2 selects m_black_cav. Indexes 0 to
        // 4 (Name to Place) are gray. Index 5 is black, and from there the pattern alternates
        // black, white. Each eText pair k, k + 1 (k = 5, 7, ..., 27) therefore gets black at k and
        // white at k + 1.
        int[] text_canvas_set = {
            0, 0, 0, 0, 0,
            2,
            1, 2,1, 2,1, 2,1, 2,1, 2,1, 2,1, 2,1, 2,1, 2,1, 2,1, 2,1,
        };
        for (i = 0; i < this.m_text_object.Length; ++i)
        {
            int type = text_canvas_set[i];
            switch(type) {
            case 0:
                this.m_text_object[i].SetCanvas(this.m_gray_cav);
                break;
            case 1:
                this.m_text_object[i].SetCanvas(this.m_white_cav);
                break;
            case 2:
                this.m_text_object[i].SetCanvas(this.m_black_cav);
                break;
            default:
                this.m_text_object[i].SetCanvas(this.m_canvas);
                break;
            }
            this.m_text_object[i].CreateText(0.0f);
        }
        // Starting in TopInit makes the first Calc fill the summary texts and open the Top panel.
        this.m_now_flow = eFlow.TopInit;
        // The order follows eText from TopTempName on. The empty strings are placeholders for
        // TopName, TopBirth and TopPlace, which TopInit fills later.
        this.m_temp_text = new string[] {
            talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.neme),
            string.Empty,
            talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.birth),
            string.Empty,
            talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.place),
            string.Empty,
            talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.tell_me_name),
            talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.tell_me_birth) + "\n\n" + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.otoiawase),
            talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.year),
            talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.month),
            talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.day),
            talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.tell_me_place) + "\n\n" + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.otoiawase),
        };
        // Entry n goes to the pair starting at 5 + 2n. The 12 entries therefore run from pair 5/6
        // (TopTempName) to pair 27/28 (TempPlace).
        eText setText = eText.TopTempName;
        for (i = 0; i < this.m_temp_text.Length;++i) {
            this.m_text_object[(int)setText].SetText(this.m_temp_text[i]);
            this.m_text_object[(int)setText + 1].SetText(this.m_temp_text[i]);
            setText = setText + 2;
        }
        // Every text starts hidden. FlowTempTextView shows only the texts of the panel that is
        // open.
        for (i = 0; i < this.m_text_object.Length; ++i)
        {
            this.m_text_object[i].SetEnable(false);
        }
        for (i = 0; i < this.m_scroll_parent_place.Length; ++i)
        {
            this.m_text_object[i].SetEnable(false);
        }
        // Lookups from the 1-based home city id subtract one. Lookups from a scroll pick use the
        // slot number plus the scroll point minus one.
        this.m_place_list = new string[47];
        for (i = 0; i < this.m_place_list.Length; ++i)
        {
            this.m_place_list[i] = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.ken01 + i);
        }
        this.m_dialog_isopen = false;
        {
            // All the button sets are sized by the number of place parents, and the year, month
            // and day pickers reuse that count.
            this.m_scroll.m_move_obj_tbl = new GameObject[this.m_scroll_parent_place.Length];
            this.m_scroll_ui_btn = new prironor.ui.BelvevexUIButtonAdvanced[this.m_scroll_parent_place.Length];
            this.m_scroll_btn = new LanrarelTempBtn[this.m_scroll_parent_place.Length];
            this.m_scroll_birth_ui_btn = new prironor.ui.BelvevexUIButtonAdvanced[this.m_scroll_parent_place.Length];
            this.m_scroll_birth_btn = new LanrarelTempBtn[this.m_scroll_parent_place.Length];
            this.m_scroll_birth_btn_month = new LanrarelTempBtn[this.m_scroll_parent_place.Length];
            this.m_birth_btn_tbl = new GameObject[this.m_scroll_parent_place.Length];
            this.m_birth_btn_tbl_month = new GameObject[this.m_scroll_parent_place.Length];
            this.m_place_btn_tbl = new GameObject[this.m_scroll_parent_place.Length];
            // Each parent gets one place button, one year button and one month/day button. Each is
            // assigned to m_scroll.m_move_obj_tbl[i] in turn, so after the loop the table holds
            // the month/day set. Every *InputInit state reassigns the right set before the scroll
            // is used.
            for (i = 0; i < this.m_scroll_parent_place.Length; ++i)
            {
                // 地域
                GameObject obj = GameObject.Instantiate(this.m_scroll_base_btn) as GameObject;
                this.m_place_btn_tbl[i] = obj;
                this.m_scroll.m_move_obj_tbl[i] = this.m_place_btn_tbl[i];
                this.m_scroll.m_move_obj_tbl[i].transform.parent = m_scroll_parent_place[i].transform;
                this.m_scroll.m_move_obj_tbl[i].transform.localPosition = Vector3.zero;
                // With 5 parents, parents 0 to 3 feed slots 1 to 4 and parent 4 feeds slot 0. The
                // click data is the slot number, which ButtonHitScroll combines with the scroll
                // point.
                if (i + 1 < this.m_scroll_parent_place.Length)
                {
                    this.m_scroll_btn[i + 1] = obj.GetComponent<LanrarelTempBtn>();
                    this.m_scroll_btn[i + 1].SetCanvas(this.m_sub_canvas);
                    this.m_scroll_ui_btn[i + 1] = obj.GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
                    this.m_scroll_ui_btn[i + 1].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, this.ButtonHitScroll, (int)i + 1);
                }
                else
                {
                    this.m_scroll_btn[0] = obj.GetComponent<LanrarelTempBtn>();
                    this.m_scroll_btn[0].SetCanvas(this.m_sub_canvas);
                    this.m_scroll_ui_btn[0] = obj.GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
                    this.m_scroll_ui_btn[0].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, this.ButtonHitScroll, 0);
                }

                // 誕生年
                obj = GameObject.Instantiate(this.m_scroll_birth_base_btn) as GameObject;
                this.m_birth_btn_tbl[i] = obj;
                this.m_scroll.m_move_obj_tbl[i] = this.m_birth_btn_tbl[i];
                this.m_scroll.m_move_obj_tbl[i].transform.parent = m_scroll_parent_year[i].transform;
                this.m_scroll.m_move_obj_tbl[i].transform.localPosition = Vector3.zero;
                if (i + 1 < this.m_scroll_parent_place.Length)
                {
                    this.m_scroll_birth_btn[i + 1] = obj.GetComponent<LanrarelTempBtn>();
                    this.m_scroll_birth_btn[i + 1].SetCanvas(this.m_sub_canvas);
                    this.m_scroll_birth_ui_btn[i + 1] = obj.GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
                    this.m_scroll_birth_ui_btn[i + 1].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, this.ButtonHitScroll, (int)i + 1);
                }
                else
                {
                    this.m_scroll_birth_btn[0] = obj.GetComponent<LanrarelTempBtn>();
                    this.m_scroll_birth_btn[0].SetCanvas(this.m_sub_canvas);
                    this.m_scroll_birth_ui_btn[0] = obj.GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
                    this.m_scroll_birth_ui_btn[0].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, this.ButtonHitScroll, 0);
                }

                // 誕生月日
                obj = GameObject.Instantiate(this.m_scroll_birth_base_btn_month) as GameObject;
                this.m_birth_btn_tbl_month[i] = obj;
                this.m_scroll.m_move_obj_tbl[i] = this.m_birth_btn_tbl_month[i];
                this.m_scroll.m_move_obj_tbl[i].transform.parent = m_scroll_parent_year[i].transform;
                this.m_scroll.m_move_obj_tbl[i].transform.localPosition = Vector3.zero;
                if (i + 1 < this.m_scroll_parent_place.Length)
                {
                    this.m_scroll_birth_btn_month[i + 1] = obj.GetComponent<LanrarelTempBtn>();
                    this.m_scroll_birth_btn_month[i + 1].SetCanvas(this.m_sub_canvas);
                    this.m_birth_btn_tbl_month[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>().AddInputDelegate<int>(prironor.ui.eEventType.CLICK, this.ButtonHitScroll, (int)i + 1);
                }
                else
                {
                    this.m_scroll_birth_btn_month[0] = obj.GetComponent<LanrarelTempBtn>();
                    this.m_scroll_birth_btn_month[0].SetCanvas(this.m_sub_canvas);
                    this.m_birth_btn_tbl_month[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>().AddInputDelegate<int>(prironor.ui.eEventType.CLICK, this.ButtonHitScroll, 0);
                }
            }


            // The mask and every picker panel stay hidden until a *InputInit state opens one.
            this.m_mask_set_obj.SetActive(false);
            for (i = 0; i < this.m_scroll_obj_tbl.Length; ++i)
                this.m_scroll_obj_tbl[i].SetActive(false);
        }
        // The length is m_now_year - 1899, which is exactly one entry for each year from 1900 to
        // the current year.
        m_year_list = new int [m_now_year - 1899];
        m_month_list = new int[12];
        m_day_list = new int[31];
        for (i = 0; i < m_year_list.Length; i++)
        {
            m_year_list[i] = m_now_year - i;
        }
        for (i = 0; i < m_month_list.Length; i++)
        {
            m_month_list[i] = 1 + i;
        }
        for (i = 0; i < m_day_list.Length; i++)
        {
            m_day_list[i] = 1 + i;
        }
        // SetInitBirthday is called with the stored birthday and then read back with
        // GetInitBirthday, so the year, month and day below come from that helper's string form.
        m_player_name = TortezaMenuData.GetName();
        TortezaUserData user_data = TortezaMenuData.GetUser();
        int year = user_data.BirthDay.Year;
        TortezaMenuData.SetInitBirthday(year.ToString(), user_data.BirthDay.Month.ToString() , user_data.BirthDay.Day.ToString());
        string birthday = TortezaMenuData.GetInitBirthday();
        // The string is read as four year characters, two month characters and two day characters.
        // A month of "07" passes through int.Parse and becomes "7", while a day of "07" keeps both
        // characters.
        this.m_player_year = birthday.Substring(0, 4);
        this.m_player_month = int.Parse(birthday.Substring(4,2)).ToString();
        this.m_player_day = birthday.Substring(6, 2);
        // HomeCity must lie in 1..47. For example, HomeCity 1 selects m_place_list[0].
        m_player_place = m_place_list[user_data.HomeCity - 1];
        m_player_place_id = user_data.HomeCity;
        // Dialogs opened by Calc are closed explicitly with Close once GetTouchResult returns 0.
        m_dialog_manager.SetAutoDeleteFlg(false);
        m_prev_flow = eFlow.Top;
    }
    // 計算処理
    protected override void Calc()
    {
        int i, ret;
        bool next = false;
        // This block polls the result of a pending change request before any state handling takes
        // place.
        if (m_change_connect)
        {
            ret = m_connect.GetResponseResult();
            // A negative result takes the else branch and returns at once, which skips the state
            // switch and the hit checks until a result arrives.
            if (ret >= 0)
            {
                qualanex.response.SetupResponse setup_response = TortezaMenuData.GetSetupResponse();
                // A nonzero result commits only the field that belongs to the panel in use, then
                // moves to that panel's Close state, which returns to TopInit to redraw the
                // summary.
                if(ret != 0)
                {
                    Debug.Log("change success");
                    switch (this.m_now_flow)
                    {
                        case eFlow.Name:
                            this.m_player_name = this.m_input_name;
                            this.m_now_flow = eFlow.NameClose;
                            break;
                        case eFlow.Birth:
                            this.m_player_year = this.m_input_year;
                            this.m_player_month = this.m_input_month;
                            this.m_player_day = this.m_input_day;
                            this.m_now_flow = eFlow.BirthClose;
                            break;
                        case eFlow.Place:
                            this.m_player_place = this.m_input_place;
                            this.m_now_flow = eFlow.PlaceClose;
                            break;
                    }
                    m_change_connect = false;
                }
                else
                {
                    // A zero result leaves the m_input_* edits in place and resets m_push_no so
                    // the user can press OK again. A dialog appears only when the setup response
                    // flags an ng word while the Name panel is open.
                    if (setup_response.ngword && this.m_now_flow == eFlow.Name)
                    {
                        this.m_dialog_isopen = true;
                        this.m_dialog_manager.SetDialogType(0);
                        this.m_dialog_manager.SetButtonType(1);
                        this.m_dialog_manager.SetButtonTex(0, 0);
                        this.m_dialog_manager.SetTitle(0);
                        this.m_dialog_manager.SetTextCanvasParentFalse(true);
                        this.m_dialog_manager.SetText(talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.ng_name));
                        this.m_dialog_manager.Open();
                        this.m_push_no = -1;
                    }
                    this.m_push_no = -1;
                    m_change_connect = false;
                }
            }
            else
                return;
        }
        switch (this.m_now_flow)
        {
            // The birthday summary joins the year, month and day, each followed by its localized
            // unit text, so the day keeps any leading zero it was stored with.
            case eFlow.TopInit:
                this.SetDoubleText(eText.TopName, m_player_name);
                this.SetDoubleText(eText.TopBirth
                    , m_player_year + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.year)
                    + m_player_month + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.month)
                    + m_player_day + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.day));
                this.SetDoubleText(eText.TopPlace, m_player_place);

                this.OpenFlow(eFlow.Top);
                this.m_now_flow = eFlow.Top;
                this.m_push_no = -1;
                break;
            case eFlow.Top:
                // Press 0 is the Top OK button. It leaves the screen by setting the next flow to
                // m_prev_flow_no and raising m_out_wait_flg. Presses 1 to 3 close the Top panel
                // toward one of the editors. If CloseFlow cannot close yet, m_push_no stays set
                // and the close is retried on the next Calc.
                if (this.m_push_no == 0)
                {
                    this.m_next_flow_no = this.m_prev_flow_no;
                    this.m_out_wait_flg = true;
                }
                else if (this.m_push_no == 1)
                {
                    this.CloseFlow(eFlow.Top, eFlow.NameInit);
                }
                else if (this.m_push_no == 2)
                {
                    this.CloseFlow(eFlow.Top, eFlow.BirthInit);
                }
                else if (this.m_push_no == 3)
                {
                    this.CloseFlow(eFlow.Top, eFlow.PlaceInit);
                }
                break;
            case eFlow.NameInit:
                // The new panel opens only after the Top panel that CloseFlow just closed has
                // stopped its open animation.
                if (!this.m_gui_base_tbl[(int)this.m_prev_flow].IsOpenPlaying())
                {
                    this.m_text_object[(int)eText.Name].SetText(m_player_name);
                    this.m_input_name = this.m_player_name;
                    this.OpenFlow(eFlow.Name);
                    this.m_now_flow = eFlow.Name;
                    this.m_push_no = -1;
                }
                break;
            case eFlow.Name:
                if (this.m_push_no == 0)
                {
                    // An empty name is rejected with a dialog, and nothing is sent.
                    if (this.m_input_name == string.Empty)
                    {
                        this.m_dialog_isopen = true;
                        this.m_dialog_manager.SetDialogType(0);
                        this.m_dialog_manager.SetButtonType(1);
                        this.m_dialog_manager.SetButtonTex(0, 0);
                        this.m_dialog_manager.SetTitle(0);
                        this.m_dialog_manager.SetTextCanvasParentFalse(true);
                        this.m_dialog_manager.SetText(talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.no_name));
                        this.m_dialog_manager.Open();
                        this.m_push_no = -1;
                    }
                    else
                    {
                        // The request carries the new name together with the confirmed birthday,
                        // so only the name changes.
                        TortezaMenuData.SetInitName(this.m_input_name);
                        TortezaMenuData.SetInitBirthday(this.m_player_year, this.m_player_month, this.m_player_day);
                        this.m_change_connect = true;
                        this.m_connect.ChangeUserDataResponse();
                    }
                }
                // This check runs on every pass of the Name state, so the dialog closes once its
                // touch result is 0.
                if (this.m_dialog_isopen && m_dialog_manager.GetTouchResult() == 0)
                {
                    this.m_dialog_manager.Close();
                    this.m_dialog_isopen = false;
                }
                break;
            case eFlow.NameInputInit:
                this.m_keyboard_manager.Open();
                this.m_now_flow = eFlow.NameInput;
                break;
            case eFlow.NameInput:
                // Until the keyboard closes, the label still refreshes every pass with the last
                // accepted name.
                if (!this.m_gui_base_tbl[(int)this.m_prev_flow].IsOpenPlaying())
                {
                    if (!this.m_keyboard_manager.IsOpen())
                    {
                        // A cancelled keyboard keeps the earlier m_input_name. In both cases the
                        // flow returns to Name.
                        if (!this.m_keyboard_manager.IsCancel())
                        {
                            // 入力を決定
                            if (this.m_keyboard_manager.InputText.Length > 10)
                                this.m_input_name = this.m_keyboard_manager.InputText.Substring(0,10);
                            else
                                this.m_input_name = this.m_keyboard_manager.InputText;
                        }
                        this.m_now_flow = eFlow.Name;
                    }
                    this.m_text_object[(int)eText.Name].SetText(this.m_input_name);
                }
                break;
            case eFlow.BirthInit:
                // The editor starts from the confirmed values, so an earlier edit that was never
                // saved is discarded when the panel reopens.
                this.m_text_object[(int)eText.Year].SetText(this.m_player_year);
                this.m_text_object[(int)eText.Month].SetText(this.m_player_month);
                this.m_text_object[(int)eText.Day].SetText(this.m_player_day);
                this.m_input_year = this.m_player_year;
                this.m_input_month = this.m_player_month;
                this.m_input_day = this.m_player_day;
                this.OpenFlow(eFlow.Birth);
                this.m_now_flow = eFlow.Birth;
                this.m_push_no = -1;
                break;
            case eFlow.Birth:
                if (this.m_push_no == 0)
                {
                    // TryParse leaves 0 when a string is not a number, so the zero checks in the
                    // second branch also catch text that does not parse.
                    int inputYear = 0;
                    int inputMonth = 0;
                    int inputDay = 0;
                    int.TryParse(this.m_input_year, out inputYear);
                    int.TryParse(this.m_input_month, out inputMonth);
                    int.TryParse(this.m_input_day, out inputDay);
                    // Empty fields get their own message, and every other failure falls through to
                    // the general invalid-birthday dialog.
                    if (this.m_input_year == string.Empty
                        || this.m_input_month == string.Empty
                        || this.m_input_day == string.Empty)
                    {
                        this.m_dialog_isopen = true;
                        this.m_dialog_manager.SetDialogType(0);
                        this.m_dialog_manager.SetButtonType(1);
                        this.m_dialog_manager.SetButtonTex(0, 0);
                        this.m_dialog_manager.SetTitle(0);
                        this.m_dialog_manager.SetTextCanvasParentFalse(true);
                        this.m_dialog_manager.SetText(talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.not_input));
                        this.m_dialog_manager.Open();
                        this.m_push_no = -1;
                    }
                    else if (inputYear != 0 && inputMonth != 0 && inputDay != 0 && CheckBirth(inputYear, inputMonth, inputDay)
                            && CheckOrverBirth(inputYear, inputMonth, inputDay)
                            && inputYear > 1899)
                    {
                        // The request pairs the confirmed name with the new birthday, so only the
                        // birthday changes.
                        TortezaMenuData.SetInitName(this.m_player_name);
                        TortezaMenuData.SetInitBirthday(this.m_input_year, this.m_input_month, this.m_input_day);
                        this.m_change_connect = true;
                        this.m_connect.ChangeUserDataResponse();
                    }
                    else
                    {
                        this.m_dialog_isopen = true;
                        this.m_dialog_manager.SetDialogType(0);
                        this.m_dialog_manager.SetButtonType(1);
                        this.m_dialog_manager.SetButtonTex(0, 0);
                        this.m_dialog_manager.SetTitle(0);
                        this.m_dialog_manager.SetTextCanvasParentFalse(true);
                        this.m_dialog_manager.SetText(talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.not_birth));
                        this.m_dialog_manager.Open();
                        this.m_push_no = -1;
                    }
                }
                if (this.m_dialog_isopen && m_dialog_manager.GetTouchResult() == 0)
                {
                    this.m_dialog_manager.Close();
                    this.m_dialog_isopen = false;
                }
                break;
            case eFlow.BirthInputInit:
                // Each case points m_scroll at the button set for that field, sets the list
                // length, scrolls to the current value and fills the visible labels.
                switch (m_birthday_flg)
                {
                    case (int)eButton.BirthInYear:
                        for (i = 0; i < this.m_scroll_parent_place.Length; ++i)
                        {
                            this.m_scroll.m_move_obj_tbl[i] = this.m_birth_btn_tbl[i];
                            this.m_scroll.m_move_obj_tbl[i].transform.parent = m_scroll_parent_year[i].transform;
                            this.m_scroll.m_move_obj_tbl[i].transform.localPosition = Vector3.zero;
                        }
                        this.m_scroll.SetMaxNum(m_year_list.Length);
                        // The year list runs downward, so year Y sits at index m_now_year - Y.
                        this.m_scroll.InitScrollSet(GetListIndex(m_year_list, int.Parse(m_input_year)));
                        this.m_mask_set_obj.SetActive(true);
                        this.m_scroll_obj_tbl[(int)eScroll.Year].SetActive(true);
                        this.m_scroll_len = (int)m_year_list.Length;
                        // When the scroll point p is 0, slot i + 1 shows list[i] and slot 0 is
                        // left as it is. Otherwise slot i shows list[p + i - 1]. For example, with
                        // p = 3, slot 2 shows list[4].
                        for (i = 0; i < this.m_scroll_birth_btn.Length; ++i)
                        {
                            this.m_scroll_birth_btn[i].SetTextEnable(true);
                            if (this.m_scroll.GetScrollPoint() == 0)
                            {
                                if (i + 1 < this.m_scroll_birth_btn.Length)
                                {
                                    this.m_scroll_birth_btn[i + 1].SetText(this.m_year_list[this.m_scroll.GetScrollPoint() + i].ToString());
                                }
                            }
                            else if (this.m_scroll.GetScrollPoint() + i - 1 < m_year_list.Length)
                            {
                                this.m_scroll_birth_btn[i].SetText(this.m_year_list[this.m_scroll.GetScrollPoint() + i - 1].ToString());
                            }
                        }
                        break;
                    case (int)eButton.BirthInMon:
                        for (i = 0; i < this.m_scroll_parent_place.Length; ++i)
                        {
                            this.m_scroll.m_move_obj_tbl[i] = this.m_birth_btn_tbl_month[i];
                            this.m_scroll.m_move_obj_tbl[i].transform.parent = m_scroll_parent_month[i].transform;
                            this.m_scroll.m_move_obj_tbl[i].transform.localPosition = Vector3.zero;
                        }
                        this.m_scroll.SetMaxNum(m_month_list.Length);
                        this.m_scroll.InitScrollSet(GetListIndex(m_month_list, int.Parse(m_input_month)));
                        this.m_mask_set_obj.SetActive(true);
                        this.m_scroll_obj_tbl[(int)eScroll.Month].SetActive(true);
                        this.m_scroll_len = (int)m_month_list.Length;
                        for (i = 0; i < this.m_scroll_birth_btn_month.Length; ++i)
                        {
                            this.m_scroll_birth_btn_month[i].SetTextEnable(true);
                            if (this.m_scroll.GetScrollPoint() == 0)
                            {
                                if (i + 1 < this.m_scroll_birth_btn_month.Length)
                                {
                                    this.m_scroll_birth_btn_month[i + 1].SetText(this.m_month_list[this.m_scroll.GetScrollPoint() + i].ToString());
                                }
                            }
                            else if (this.m_scroll.GetScrollPoint() + i - 1 < m_month_list.Length)
                            {
                                this.m_scroll_birth_btn_month[i].SetText(this.m_month_list[this.m_scroll.GetScrollPoint() + i - 1].ToString());
                            }
                        }
                        break;
                    case (int)eButton.BirthInDay:
                        for (i = 0; i < this.m_scroll_parent_place.Length; ++i)
                        {
                            this.m_scroll.m_move_obj_tbl[i] = this.m_birth_btn_tbl_month[i];
                            this.m_scroll.m_move_obj_tbl[i].transform.parent = m_scroll_parent_day[i].transform;
                            this.m_scroll.m_move_obj_tbl[i].transform.localPosition = Vector3.zero;
                        }
                        // The day count comes from the chosen month, with one day added for
                        // February in a leap year. For example, month 2 of year 2000 gives 29
                        // days, and month 2 of year 1900 gives 28.
                        int[] month_day = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
                        this.m_scroll_len = month_day[int.Parse(m_input_month) - 1 ];
                        if (int.Parse(m_input_month) == 2 && this.CheckLeapYear(int.Parse(m_input_year)))
                            this.m_scroll_len++;
                        this.m_scroll.SetMaxNum(this.m_scroll_len);
                        this.m_scroll.InitScrollSet(GetListIndex(m_day_list, int.Parse(m_input_day)));
                        this.m_mask_set_obj.SetActive(true);
                        this.m_scroll_obj_tbl[(int)eScroll.Day].SetActive(true);

                        for (i = 0; i < this.m_scroll_birth_btn_month.Length; ++i)
                        {
                            this.m_scroll_birth_btn_month[i].SetTextEnable(true);
                            if(this.m_scroll.GetScrollPoint() == 0)
                            {
                                if(i + 1 < this.m_scroll_birth_btn_month.Length)
                                {
                                    this.m_scroll_birth_btn_month[i + 1].SetText(this.m_day_list[this.m_scroll.GetScrollPoint() + i].ToString());
                                }
                            }
                            else if (this.m_scroll.GetScrollPoint() + i - 1 < m_day_list.Length)
                            {
                                this.m_scroll_birth_btn_month[i].SetText(this.m_day_list[this.m_scroll.GetScrollPoint() + i - 1].ToString());
                            }
                        }
                        break;
                    default:
                        break;
                }
                this.m_push_no = -1;
                this.m_now_flow = eFlow.BirthInput;
                break;
            case eFlow.BirthInput:
                // The scroll updates its own position first, and the labels are refilled only when
                // it reports a change, using the same slot-to-index rule as BirthInputInit.
                this.m_scroll.Calc();
                // スクロール範囲チェック
                if (this.m_scroll.GetScrollChangeFlg())
                {
                    for (i = 0; i < this.m_scroll_birth_btn.Length; ++i)
                    {
                        if (this.m_scroll.GetScrollPoint() == 0)
                        {
                            if (i + 1 < this.m_scroll_birth_btn.Length)
                            {
                                switch (m_birthday_flg)
                                {
                                    case (int)eButton.BirthInYear:
                                        this.m_scroll_birth_btn[i + 1].SetText(this.m_year_list[this.m_scroll.GetScrollPoint() + i].ToString());
                                        break;
                                    case (int)eButton.BirthInMon:
                                        this.m_scroll_birth_btn_month[i + 1].SetText(this.m_month_list[this.m_scroll.GetScrollPoint() + i].ToString());
                                        break;
                                    case (int)eButton.BirthInDay:
                                        this.m_scroll_birth_btn_month[i + 1].SetText(this.m_day_list[this.m_scroll.GetScrollPoint() + i].ToString());
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        else if (this.m_scroll.GetScrollPoint() + i - 1 < m_scroll_len)
                        {
                            this.m_scroll_birth_btn[0].SetActive(true);
                            switch (m_birthday_flg)
                            {
                                case (int)eButton.BirthInYear:
                                    this.m_scroll_birth_btn[i].SetText(this.m_year_list[this.m_scroll.GetScrollPoint() + i - 1].ToString());
                                    break;
                                case (int)eButton.BirthInMon:
                                    this.m_scroll_birth_btn_month[i].SetText(this.m_month_list[this.m_scroll.GetScrollPoint() + i - 1].ToString());
                                    break;
                                case (int)eButton.BirthInDay:
                                    this.m_scroll_birth_btn_month[i].SetText(this.m_day_list[this.m_scroll.GetScrollPoint() + i - 1].ToString());
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                // A pick from ButtonHitScroll (m_push_no = 1) hides every label, the mask and the
                // open picker, then returns to Birth.
                if (this.m_push_no != -1)
                {
                    for (i = 0; i < this.m_scroll_birth_btn.Length; ++i)
                    {
                        this.m_scroll_birth_btn[i].SetTextEnable(false);
                        this.m_scroll_birth_btn_month[i].SetTextEnable(false);
                    }
                    this.m_mask_set_obj.SetActive(false);
                    switch (m_birthday_flg)
                    {
                        case (int)eButton.BirthInYear:
                            this.m_scroll_obj_tbl[(int)eScroll.Year].SetActive(false);
                            break;
                        case (int)eButton.BirthInMon:
                            this.m_scroll_obj_tbl[(int)eScroll.Month].SetActive(false);
                            break;
                        case (int)eButton.BirthInDay:
                            this.m_scroll_obj_tbl[(int)eScroll.Day].SetActive(false);
                            break;
                        default:
                            break;
                    }
                    //  各値の設定
                    if (GetLastDay(int.Parse(m_input_year),int.Parse(m_input_month)) < int.Parse(m_input_day))
                    {
                        this.m_input_day = GetLastDay(int.Parse(m_input_year), int.Parse(m_input_month)).ToString();
                    }
                    this.m_now_flow = eFlow.Birth;
                    this.m_push_no = -1;
                }
                // The three labels are rewritten on every pass, so a pick shows up as soon as
                // ButtonHitScroll stores it.
                this.m_text_object[(int)eText.Year].SetText(m_input_year);
                this.m_text_object[(int)eText.Month].SetText(m_input_month);
                this.m_text_object[(int)eText.Day].SetText(m_input_day);
                break;
            case eFlow.PlaceInit:
                // As with NameInit, this waits for the Top panel that just closed to finish its
                // animation before the Place panel opens.
                if (!this.m_gui_base_tbl[(int)this.m_prev_flow].IsOpenPlaying())
                {
                    this.OpenFlow(eFlow.Place);
                    this.m_now_flow = eFlow.Place;
                    this.m_push_no = -1;
                    this.m_text_object[(int)eText.Place].SetText(this.m_player_place);
                    this.m_input_place = m_player_place;
                }
                break;
            case eFlow.Place:
                if (this.m_push_no == 0)
                {
                    // m_player_place_id is 1-based, taken from HomeCity in Init and set by a press in the place scroll. If
                    // no place was picked this session, it still holds its starting value.
                    TortezaMenuData.SetInitHomeCity(m_player_place_id);
                    // The flag is raised before the request, so the next Calc polls for its
                    // result.
                    this.m_change_connect = true;
                    this.m_connect.ChangeUserDataResponse();
                }
                break;
            case eFlow.PlaceInputInit:
                // The place button set is attached to the shared scroll, and the scroll covers all
                // 47 entries.
                for (i = 0; i < this.m_scroll_parent_place.Length; ++i)
                {
                    this.m_scroll.m_move_obj_tbl[i] = this.m_place_btn_tbl[i];
                    this.m_scroll.m_move_obj_tbl[i].transform.parent = m_scroll_parent_place[i].transform;
                    this.m_scroll.m_move_obj_tbl[i].transform.localPosition = Vector3.zero;
                }
                this.m_scroll.SetMaxNum(47);
                this.m_mask_set_obj.SetActive(true);
                this.m_scroll_obj_tbl[(int)eScroll.Place].SetActive(true);
				// The scroll starts at the entry whose name matches the confirmed place. If no
				// entry matches, InitScrollSet is not called.
				for ( i = 0; i < this.m_place_list.Length; ++i )
				{
					if( this.m_place_list[i] == this.m_player_place )
					{
						this.m_scroll.InitScrollSet(i);
						break;
					}
				}
				// The labels are filled with the same slot rule as the birthday pickers: when p =
				// 0, slot i + 1 gets entry i; otherwise slot i gets entry p + i - 1.
				for ( i = 0; i < this.m_scroll_btn.Length; ++i )
                {
                    this.m_scroll_btn[i].SetTextEnable(true);
                    if (this.m_scroll.GetScrollPoint() == 0)
                    {
                        if (i + 1 < this.m_scroll_btn.Length)
                        {
                            this.m_scroll_btn[i + 1].SetText(this.m_place_list[this.m_scroll.GetScrollPoint() + i]);
                        }
                    }
                    else if (this.m_scroll.GetScrollPoint() + i - 1 < this.m_place_list.Length)
                    {
                        this.m_scroll_btn[i].SetText(this.m_place_list[this.m_scroll.GetScrollPoint() + i - 1]);
                    }
                }
                this.m_push_no = -1;
                this.m_now_flow = eFlow.PlaceInput;
                break;
            case eFlow.PlaceInput:
                this.m_scroll.Calc();
                // スクロール範囲チェック
                if (this.m_scroll.GetScrollChangeFlg())
                {
                    for (i = 0; i < this.m_scroll_parent_place.Length; ++i)
                    {
                        if (this.m_scroll.GetScrollPoint() == 0)
                        {
                            if (i + 1 < this.m_scroll_btn.Length)
                            {
                                this.m_scroll_btn[i + 1].SetText(this.m_place_list[this.m_scroll.GetScrollPoint() + i]);
                            }
                        }
                        else if (this.m_scroll.GetScrollPoint() + i - 1 < this.m_place_list.Length)
                        {
                            this.m_scroll_btn[0].SetActive(true);
                            this.m_scroll_btn[i].SetText(this.m_place_list[this.m_scroll.GetScrollPoint() + i - 1]);
                        }
                    }
                }
                // After a pick, the picked name is shown, and the 1-based id is handed to
                // TortezaMenuData at once. The server request is sent only when the Place OK
                // button is pressed.
                if (this.m_push_no != -1)
                {
                    for (i = 0; i < this.m_scroll_btn.Length; ++i)
                        this.m_scroll_btn[i].SetTextEnable(false);
                    this.m_mask_set_obj.SetActive(false);
                    this.m_scroll_obj_tbl[(int)eScroll.Place].SetActive(false);
                    this.m_text_object[(int)eText.Place].SetText(this.m_input_place);
                    TortezaMenuData.SetInitHomeCity(this.m_player_place_id);
                    this.m_now_flow = eFlow.Place;
                    this.m_push_no = -1;
                }
                break;
            // These states call CloseFlow on every pass until it succeeds, and then move to
            // TopInit.
            case eFlow.NameClose:
                this.CloseFlow(eFlow.Name, eFlow.TopInit);
                break;
            case eFlow.BirthClose:
                this.CloseFlow(eFlow.Birth, eFlow.TopInit);
                break;
            case eFlow.PlaceClose:
                this.CloseFlow(eFlow.Place, eFlow.TopInit);
                break;
            default:
                break;
        }
        
        // A negative value from HitCheck means no hit. The loop variable i is reused here to hold
        // the hit number.
        if ((i = this.HitCheck()) >= 0)
        {
            // Hit numbers 0 to 5 are looked up in m_next_tbl. A lookup that gives this screen's
            // own flow number causes no transition.
            if (i >= 0 && i < 6)
            {
                if (this.m_next_tbl[i] != this.m_this_flow_no)
                {
                    this.m_next_flow_no = this.m_next_tbl[i];
                    next = true;
                }
            }
            else if(i == TortezaFlowConst.FLOW_BACK)
            {
                // Back from an editor or picker closes that editor and returns to the summary,
                // hiding any open picker first. Back from Top leaves the screen for
                // m_prev_flow_no.
                switch (this.m_now_flow)
                {
                    case eFlow.Name:
                    case eFlow.NameInput:
                        this.m_now_flow = eFlow.NameClose;
                        break;
                    case eFlow.Birth:
                    case eFlow.BirthInput:
                        this.m_now_flow = eFlow.BirthClose;
                        this.m_mask_set_obj.SetActive(false);
                        for(i = 0; i < this.m_scroll_obj_tbl.Length; ++i)
                            this.m_scroll_obj_tbl[i].SetActive(false);
                        break;
                    case eFlow.Place:
                    case eFlow.PlaceInput:
                        this.m_mask_set_obj.SetActive(false);
                        for (i = 0; i < this.m_scroll_obj_tbl.Length; ++i)
                            this.m_scroll_obj_tbl[i].SetActive(false);
                        this.m_now_flow = eFlow.PlaceClose;
                        break;
                    case eFlow.Top:
                        this.m_next_flow_no = this.m_prev_flow_no;
                        next = true;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Any other hit number is used directly as the next flow number.
                this.m_next_flow_no = i;
                next = true;
            }
            if (next) {
                this.m_out_wait_flg = true;
            }
        }
    }
    // インアニメ開始
    protected override void InAnimeStartCalc()
    {
        // The mode is switched to the in-animation wait without any preparation.
        m_mode = (int)eMode.InAnimeWait;
    }
    // アウトアニメ開始処理
    protected override void OutAnimeStartCalc()
    {
        int i;
        bool flg = true;
        // The out animation starts only when no button in m_btn_base_tbl reports IsFixAnim.
        // Otherwise the call changes nothing.
        if(flg)
        {
            for(i = 0;i < this.m_btn_base_tbl.Length;++i)
            {
                if(this.m_btn_base_tbl[i].IsFixAnim())
                    flg = false;
            }
        }
        if (flg)
        {
            // Any open picker and its mask are hidden before the frame closes, so none stays
            // visible during the out animation.
            this.m_mask_set_obj.SetActive(false);
            for (i = 0; i < this.m_scroll_obj_tbl.Length; ++i)
                this.m_scroll_obj_tbl[i].SetActive(false);
            this.TitleClose();
            this.m_in_out.Close();
            m_mode = (int)eMode.OutAnimeWait;
        }
    }
    // フローを開く関数
    private void OpenFlow(eFlow flow)
    {
        // Opening a panel also shows its texts through FlowTempTextView and opens the buttons that
        // belong to that panel.
        this.m_in_out.Open();
        this.m_gui_base_tbl[(int)flow].Open();
        this.FlowTempTextView(flow, true);
        switch (flow)
        {
            case eFlow.Name:
                this.m_btn_base_tbl[(int)eButton.NameOk].Open();
                break;
            case eFlow.Birth:
                this.m_btn_base_tbl[(int)eButton.BirthOk].Open();
                break;
            case eFlow.Place:
                this.m_btn_base_tbl[(int)eButton.PlaceOk].Open();
                break;
            case eFlow.Top:
                this.m_btn_base_tbl[(int)eButton.TopName].Open();
                this.m_btn_base_tbl[(int)eButton.TopBirth].Open();
                this.m_btn_base_tbl[(int)eButton.TopPlace].Open();
                this.m_btn_base_tbl[(int)eButton.TopOk].Open();
                break;
        }
    }
    // フローを閉じる関数
    private void CloseFlow(eFlow flow,eFlow next_flow)
    {
        // If any button still reports IsFixAnim, nothing closes and the state stays where it was,
        // so the caller's state runs again and retries on the next Calc.
        bool all_out_end = true;
        if(all_out_end)
        {
            for(int j = 0;j < m_btn_base_tbl.Length;++j)
            {
                if (this.m_btn_base_tbl[j].IsFixAnim())
                    all_out_end = false;
            }
        }
        if (all_out_end)
        {
            this.m_in_out.Close();
            this.m_gui_base_tbl[(int)flow].Close();
            this.FlowTempTextView(flow, false);
            switch (flow)
            {
                case eFlow.Name:
                    this.m_btn_base_tbl[(int)eButton.NameOk].Close();
                    break;
                case eFlow.Birth:
                    this.m_btn_base_tbl[(int)eButton.BirthOk].Close();
                    break;
                case eFlow.Place:
                    this.m_btn_base_tbl[(int)eButton.PlaceOk].Close();
                    break;
                case eFlow.Top:
                    this.m_btn_base_tbl[(int)eButton.TopOk].Close();
                    break;
            }
            // Recording the closed panel lets NameInit, NameInput and PlaceInit wait on its
            // animation before opening the next one.
            m_prev_flow = flow;
            this.m_now_flow = next_flow;
        }
    }
    // ボタンを押したときの関数
    private void ButtonHit(int num)
    {
        // The sound plays on every click, even a click that is ignored because a press is already
        // pending.
        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
        if (this.m_push_no == -1)
        {
            eButton butt = (eButton)num;
            switch (butt)
            {
                case eButton.TopOk:
                    this.m_push_no = 0;
                    break;
                case eButton.NameOk:
                    this.m_push_no = 0;
                    break;
                case eButton.BirthOk:
                    this.m_push_no = 0;
                    break;
                case eButton.PlaceOk:
                    this.m_push_no = 0;
                    break;
                case eButton.TopName:
                    this.m_push_no = 1;
                    break;
                case eButton.TopBirth:
                    this.m_push_no = 2;
                    break;
                case eButton.TopPlace:
                    this.m_push_no = 3;
                    break;
                // The input buttons change m_now_flow directly instead of setting m_push_no, which
                // starts the picker or the keyboard on the next Calc.
                case eButton.NameIn:
                    this.m_now_flow = eFlow.NameInputInit;
                    break;
                case eButton.BirthInYear:
                case eButton.BirthInMon:
                case eButton.BirthInDay:
                    // The pressed eButton value is kept so that later states and ButtonHitScroll
                    // know which list is open.
                    this.m_birthday_flg = (int)butt;
                    this.m_now_flow = eFlow.BirthInputInit;
                    break;
                case eButton.PlaceIn:
                    this.m_now_flow = eFlow.PlaceInputInit;
                    break;
                default:
                    break;
            }
        }
    }
    // テキストの状態を設定
    private void TempTextVisible(eText text, bool flag)
    {
        // Shows or hides both copies of a doubled text, at index k and k + 1.
        int setText = (int)text;
        this.m_text_object[setText].SetEnable(flag);
        this.m_text_object[setText + 1].SetEnable(flag);
    }
    // ダブルテキストの設定を行う
    private void SetDoubleText(eText state,string text)
    {
        // Writes the same string into both copies, so the black and white versions match.
        int setText = (int)state;
        this.m_text_object[setText].SetText(text);
        this.m_text_object[setText + 1].SetText(text);
    }
    // フロー下のテキストを設定
    private void FlowTempTextView(eFlow flow,bool flag)
    {
        // The texts are chosen per panel. Name and Place show their value text and one caption
        // pair, Birth shows four caption pairs and three value texts, and Top shows six pairs.
        switch(flow)
        {
            case eFlow.Name:
                this.m_text_object[(int)eText.Name].SetEnable(flag);
                this.TempTextVisible(eText.TempName,flag);
                break;
            case eFlow.Birth:
                this.TempTextVisible(eText.TempBirth, flag);
                this.TempTextVisible(eText.TempBirthYaer, flag);
                this.TempTextVisible(eText.TempBirthMonth, flag);
                this.TempTextVisible(eText.TempBirthDay, flag);
                this.m_text_object[(int)eText.Year].SetEnable(flag);
                this.m_text_object[(int)eText.Month].SetEnable(flag);
                this.m_text_object[(int)eText.Day].SetEnable(flag);
                break;
            case eFlow.Place:
                this.m_text_object[(int)eText.Place].SetEnable(flag);
                this.TempTextVisible(eText.TempPlace, flag);
                break;
            case eFlow.Top:
                this.TempTextVisible(eText.TopTempName, flag);
                this.TempTextVisible(eText.TopName, flag);
                this.TempTextVisible(eText.TopTempBirth, flag);
                this.TempTextVisible(eText.TopBirth, flag);
                this.TempTextVisible(eText.TopTempPlace, flag);
                this.TempTextVisible(eText.TopPlace, flag);
                break;
        }
    }
    // 生年月日チェック
    private bool CheckBirth(int year, int month, int day)
    {
        // A month outside 1..12 fails before the table lookup. The leap-year rule then allows 29
        // February, and any day outside 1 to the month length fails.
        int s_time;
        int[] month_day = { 31,28,31,30,31,30,31,31,30,31,30,31 };
        if (month < 1 || month > 12)
            return false;
        s_time = month_day[month - 1];
        if (month == 2)
        {
	        // A year is a leap year when it is divisible by 4 but not by 100, or when it is
	        // divisible by 400. For example, 2000 is a leap year, 1900 is not, and 1996 is.
	        if (year%4==0 && year%100!=0 || year%400==0)
		        s_time = 29;
	    }
	    if (day < 1 || day > s_time)
		    return false;
        
        return true;
    }
    // ボタンを押したときの関数
    private void ButtonHitScroll(int num)
    {
        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
        // While the scroll reports GetScrollFlg, a tap only plays the sound and picks nothing.
        if (this.m_scroll.GetScrollFlg())
            return;
        switch (m_now_flow)
        {
            case eFlow.BirthInput:
                switch (m_birthday_flg)
                {
                    case (int)eButton.BirthInYear:
                        // The list index is the slot number plus the scroll point minus one. For
                        // example, slot 2 at scroll point 3 picks index 4, which is the entry
                        // BirthInputInit drew in that slot.
                        this.m_input_year = this.m_year_list[num + this.m_scroll.GetScrollPoint() - 1].ToString();
                        break;
                    case (int)eButton.BirthInMon:
                        this.m_input_month = this.m_month_list[num + this.m_scroll.GetScrollPoint() - 1].ToString();
                        break;
                    case (int)eButton.BirthInDay:
                        this.m_input_day = this.m_day_list[num + this.m_scroll.GetScrollPoint() - 1].ToString();
                        break;
                    default:
                        break;
                }
                this.m_push_no = 1;
                break;
            case eFlow.PlaceInput:
                this.m_input_place = this.m_place_list[num + this.m_scroll.GetScrollPoint() - 1];
                // The place id is one more than the list index, matching the 1-based HomeCity. For
                // example, list index 4 gives id 5.
                this.m_player_place_id = num + this.m_scroll.GetScrollPoint();
                this.m_push_no = 1;
                break;
            default:
                break;
        }
    }
    // ヒットNOをチェック
    private int HitCheck()
    {
        // The value returned is m_main_menu.GetTouchResult(). Calc treats a non-negative return as
        // a hit and a negative one as none.
        int hit_no = -1;
        for(int i = 0; i < MAIN_BUTTON_NUM; ++i)
        {
            int check = this.m_main_btn_scr[i].GetHitNo();
            if (check >= 0)
            {
                hit_no = check;
                break;
            }
        }
        hit_no = this.m_main_menu.GetTouchResult();
        return hit_no;
    }

    private bool CheckOrverBirth(int y, int m, int d)
    {
        // This returns false only for a date later than the one captured in Init. A later year
        // fails. In the same year, a later month fails. In the same year and month, a later day
        // fails. Any earlier year passes.
        if (this.m_now_year != y)
        {
            if (this.m_now_year < y)
                return false;
        }
        else if (this.m_now_month < m)
            return false;
        else if (this.m_now_month == m)
        {
            if (this.m_now_day < d)
                return false;
        }
        return true;
    }
    private bool CheckLeapYear(int year)
    {
        // This uses the same leap rule as CheckBirth, with 29 February allowed in divisible-by-400
        // years such as 2000.
        if ((year % 400 == 0) || ((year % 4 == 0) && (year % 100 != 0)))
        {
            return  true;
        }
        return false;
    }
    private int GetLastDay(int year,int month)
    {
        int[] month_day = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
        // month must lie in 1..12 for the table lookup. The result is the number of days in that
        // month, with February lengthened to 29 in leap years.
        int s_time = month_day[month - 1];
        if (month == 2 && CheckLeapYear(year))
            s_time = 29;
        return s_time;
    }
    private int SearchAichiIndex()
    {
        for (int i = 0; i < m_place_list.Length; ++i)
        {
            if (m_place_list[i].Contains("愛知"))
                return i;
        }
        return -1;
    }

    private int GetListIndex(int[] list,int no)
    {
        // Returns the first index whose value equals no, or -1 when no value matches. For the year
        // list this means a year before 1900 or after the current year.
        for (int i = 0; i < list.Length; ++i)
            if (list[i] == no)
                return i;
        return -1;
    }
}
