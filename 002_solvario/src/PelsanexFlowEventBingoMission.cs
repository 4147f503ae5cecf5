/*
 * Runs one screen flow of a bingo mission event: it loads the event background, checks that the
 * event is still running, fetches the area's missions and builds a 5×5 sheet whose 24 non-free
 * cells each hold a normal and a special mission. InAnimeStartCalc is a one-step-per-call
 * connection state machine that ends by opening the GUI. Calc then drives a second state machine
 * (m_mode_stat) for swiping, the special-text toggle and the unlock animation. Three sheet objects
 * scroll as a ring, and the centre slot (index 1) always shows m_sheet_no, which is why most
 * selection and lock handling reads index 1. Selection state is saved to and restored from
 * TortezaMenuData select params 14–17 when leaving for, or returning from, flows 11 and 171.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using prironor.ui;
using qualanex.entity;
using qualanex.response;

public class PelsanexFlowEventBingoMission : TortezaFlowBase
{

    /// <summary>
    /// Indices into m_in_ctrl_gui. The open/close loops run only up to eGui_allSheetPre (0..3);
    /// eGui_clearText (4) is opened and closed on its own during the unlock sequence.
    /// </summary>
    private enum eCtrlGuiId
    {
        eGui_specialBtn =   0,
        eGui_exp,
        eGui_sheetNum,
        eGui_allSheetPre,
        eGui_clearText,
        eGui_num
    }

    /// <summary>
    /// Seconds the "clear" text stays fully open in eStat_unlock_wait before it and the centre lock
    /// sheet close.
    /// </summary>
    private const float C_UNLOCK_TEXT_TIME = 1.0f;
    private const int C_BTN_NUM = 5;
    private const int C_SHEET_NUM = 3;
    private const int C_BINGO_LINE_CELL_NUM = 5;
    /// <summary>
    /// 5 × 5 = 25 grid positions; the object count below drops one for the free cell, so each sheet
    /// holds 24 mission cells.
    /// </summary>
    private const int C_BINGO_CELL_POS_NUM = (C_BINGO_LINE_CELL_NUM * C_BINGO_LINE_CELL_NUM);
    private const int C_BINGO_CELL_OBJ_NUM = (C_BINGO_CELL_POS_NUM - 1);
    private const int C_BINGO_LINE_FREE_CELL = 2;
    /// <summary>
    /// (2 × 5) + 2 = 12, the row-major index of the centre cell of the 5×5 grid.
    /// </summary>
    private const int C_BINGO_FREE_CELL_NO = ((C_BINGO_LINE_FREE_CELL * C_BINGO_LINE_CELL_NUM) + C_BINGO_LINE_FREE_CELL);

    private const string C_EVENT_BG_TEX = "bg_event_";

    /// <summary>
    /// Control GUIs indexed by eCtrlGuiId; index 1 (eGui_exp) is the explanation panel that the
    /// special toggle closes and reopens.
    /// </summary>
    public CguiBase[] m_in_ctrl_gui;
    
    /// <summary>
    /// Flow numbers read from m_data_str_tbl in Init; Calc uses a touch result 0..5 as an index
    /// into it.
    /// </summary>
    protected int [] m_next_tbl;     //次のフロー

    public CguiBtnBase[] m_btn_gui;
    public GameObject[] m_btn_arr;

    public TortezaSpriteChangeList m_sp_chage_list;
    /// <summary>
    /// シートベース
    /// </summary>
    public GameObject m_sheet_base;
    /// <summary>
    /// シートプレハブ
    /// </summary>
    public GameObject[] m_sheet_pre;
    public GameObject m_scroll_obj;

    public GameObject m_lock_sheet_base;
    public GameObject[] m_lock_sheet_pre;

    public GameObject m_mission_exp_obj;
    private BelvevexUIButtonAdvanced[] m_btn_ui;
    private PelsanexBingoMissionExpObjct m_mission_exp;
    /// <summary>
    /// Three sheet instances built from m_sheet_base, one under each m_sheet_pre parent, and handed
    /// to the scroll as its moving objects.
    /// </summary>
    private GameObject[] m_bingo_sheet_obj;

    private PelsanexBingoSheetGui[] m_bingo_sheet_gui;

    private GameObject[] m_lock_sheet_obj;
    private PelsanexBingoLockSheetGui[] m_lock_sheet_gui;

    private PelsanexInertiaMoveScroll m_scroll;

    /// <summary>
    /// True while the special (orderNo 2) mission titles are shown instead of the normal ones;
    /// ButtonHit flips it.
    /// </summary>
    private bool m_spcial_flg;
    private bool m_scroll_pause;

    private int m_sheet_max_num;
    /// <summary>
    /// Count of the event's bingo areas from the bingo list response, used only as the denominator
    /// of the number text when the GUI first opens.
    /// </summary>
    private int m_sheet_max_num_viwe;
    /// <summary>
    /// Sheet index shown in the centre slot; kept in step with the scroll point and used to index
    /// m_sheet_info.
    /// </summary>
    private int m_sheet_no;
    private int m_sheet_no_old;
    /// <summary>
    /// Last selection id seen on the centre sheet; eStat_stay compares against it so the
    /// explanation is refreshed only when the selection changes.
    /// </summary>
    private int m_sellBtnId;

    private int m_eventId;
    private int m_areaId;

    /// <summary>
    /// Set when the event has ended or the connection failed; from then on Calc, the wait steps and
    /// the exit only handle the dialog and lead to flow 10.
    /// </summary>
    private bool m_event_end;

    /// <summary>
    /// Steps of InAnimeStartCalc, advanced at most one step per call; eError and eEventEnd divert
    /// to a dialog instead of opening the sheets.
    /// </summary>
    private enum eConnectStat
    {
        eConnect_Tex,
        eLoadBgTex_Start,
        eLoadBgTex_Check,
        eEventTblCheck,
        eEventTblCheckErr,
        eAreaResponse,
        eMissonConnect,
        eMissonConnectWait,
        eInitDataSet,
        eEventEnd,
        eError,
        eScrollReset,
        eEnd
    }
    public TortezaAssetLoader m_asset_loader;

    public SpriteRenderer m_bg_render;

    protected Sprite m_bg_sp;
    /// <summary>
    /// Guards LoadBgTexStart from starting a second load; set when a load starts and cleared when
    /// the texture has been turned into m_bg_sp.
    /// </summary>
    private bool m_tex_load_flg;

    /// <summary>
    /// Area mission response taken from TortezaMenuData after the live area list request succeeds;
    /// InitDataSet builds m_sheet_info from it.
    /// </summary>
    private AreaResponse m_event_misssion_res;
    /// <summary>
    /// Accumulates Time.deltaTime in eStat_unlock_wait until it reaches C_UNLOCK_TEXT_TIME.
    /// </summary>
    private float m_gui_timer;

    private Color m_white;
    private Color m_gray;

    /// <summary>
    /// Interaction states handled by Calc. eStat_try and eStat_rewardExp are listed here, but Calc
    /// has no case for them.
    /// </summary>
    private enum eModeStat
    {
        eStat_open,
        eStat_stay,
        eStat_swipe,
        eStat_ArrowWait,
        eStat_lock,
        eStat_unlock,
        eStat_unlock_open,
        eStat_unlock_wait,
        eStat_unlock_close,
        eStat_spcialClose,
        eStat_spcialWait,
        eStat_spcialOpen,
        eStat_try,
        eStat_rewardExp,
        eStatNum
    }

    /// <summary>
    /// Button indices that match both m_btn_gui slots and the int passed to ButtonHit by the click
    /// delegate.
    /// </summary>
    enum eBtnId
    {
        eBtn_special,
        eBtn_leftArr,
        eBtn_rightArr,
        eBtn_try,
        eBtn_reward,
        eBtn_num,
    }

    public TortezaTextBase m_number_text;

    public TortezaSpriteColorChange[] m_btn_color;

    /// <summary>
    /// One mission cell. missinoId and text_nomal come from the orderNo 1 mission at this position,
    /// missinoId2 and text_spcial from the orderNo 2 mission, and clear is set if either id has a
    /// positive clear count.
    /// </summary>
    struct sCellInfo
    {
        public int posno;
        public int visualNo;
        public long missinoId;
        public long missinoId2;
        public string text_nomal;
        public string text_spcial;
        // クリアしてるか
        public bool clear;
    }

    /// <summary>
    /// Per-sheet state. selectPos indexes cell_info (0..23), and orderNo comes from the area and is
    /// passed on as the sheet number when a mission is started.
    /// </summary>
    struct sSheetInfo
    {
        public sCellInfo[] cell_info ;
        public int sheet_no ;
        public int sheet_color_no ;
        public bool locked ;
        public bool clear;
        public string lockText;
        public int selectPos;
        public int orderNo;
    }

    /// <summary>
    /// Sized by InitDataSet to m_sheet_max_num entries; ChangeBingoInfo wraps indexes into it
    /// modulo that size.
    /// </summary>
    sSheetInfo[] m_sheet_info;

    private eConnectStat m_connect_stat;
    private eModeStat m_mode_stat;

    public TortezaDialogManager m_dialog_manager;

    /// <summary>
    /// Reads the outgoing flow table, instantiates the sheet and lock-sheet objects, wires the
    /// button delegates and the scroll, and resets state; the connection machine starts at
    /// eConnect_Tex.
    /// </summary>
    public override void Init()
    {
        base.Init();
        ////////////
        //  画面遷移先を取る
        int i;

        //  飛び先がいくつ入っているかを取る
        int _num = int.Parse(m_data_str_tbl[2]);

        //  飛び先の数だけ全フローのリストを作成し、取る
        if (_num > 0)
        {
            // Entry 2 of m_data_str_tbl gives the count and the flow numbers follow it; for a
            // count of 2, entries 3 and 4 are parsed. With a count of 0 or less, m_next_tbl stays
            // null.
            m_next_tbl = new int[_num];
            for (i = 0; i < _num; i++)
            {
                int _t_num = 3 + i;
                m_next_tbl[i] = int.Parse(m_data_str_tbl[_t_num]);
            }
        }

        // Init receives the canvas so the explanation panel can create its text on it.
        m_mission_exp = m_mission_exp_obj.GetComponent<PelsanexBingoMissionExpObjct>();
        m_mission_exp.Init(m_canvas);

        //  //////////////
        //  シートオブジェクトの生成
        m_bingo_sheet_obj = new GameObject[C_SHEET_NUM];
        m_bingo_sheet_gui = new PelsanexBingoSheetGui[C_SHEET_NUM];
        for (i = 0; i < C_SHEET_NUM; i++)
        {
            // The second argument is only a placeholder; ObjCreate replaces it with a fresh
            // instance of the base object.
            m_bingo_sheet_obj[i] = ObjCreate(m_sheet_base, m_bingo_sheet_obj[i], m_sheet_pre[i]);
            m_bingo_sheet_gui[i] = m_bingo_sheet_obj[i].GetComponent<PelsanexBingoSheetGui>();
            m_bingo_sheet_gui[i].SetAudioManager(m_audio_manager, m_audio_clip_tbl);
        }
        m_lock_sheet_obj = new GameObject[C_SHEET_NUM];
        m_lock_sheet_gui = new PelsanexBingoLockSheetGui[C_SHEET_NUM];
        for (i = 0; i < C_SHEET_NUM; i++)
        {
            m_lock_sheet_obj[i] = ObjCreate(m_lock_sheet_base, m_lock_sheet_obj[i], m_lock_sheet_pre[i]);
            m_lock_sheet_gui[i] = m_lock_sheet_obj[i].GetComponent<PelsanexBingoLockSheetGui>();
            // Each lock sheet is parented to its prefab anchor and reset to local origin, after
            // ObjCreate has done the same.
            m_lock_sheet_obj[i].transform.parent = m_lock_sheet_pre[i].transform;
            m_lock_sheet_obj[i].transform.localPosition = Vector3.zero;
            m_lock_sheet_gui[i].InitTextCreate(m_canvas);
        }
        //  ボタン追加

        m_btn_ui = new BelvevexUIButtonAdvanced[C_BTN_NUM];
        for(i=0; i<C_BTN_NUM; i++)
        {
            m_btn_ui[i] = m_btn_gui[i].GetComponent<BelvevexUIButtonAdvanced>();
            // Every button reports its own loop index, so ButtonHit receives 0..4 matching eBtnId.
            m_btn_ui[i].AddInputDelegate<int>(eEventType.CLICK, ButtonHit,i);
        }

        //  スクロールの初期化

        m_scroll = m_scroll_obj.GetComponent<PelsanexInertiaMoveScroll>();
        // The scroll moves the three bingo sheet objects directly; their order here fixes which
        // object is slot 0, 1 and 2.
        m_scroll.m_move_obj_tbl = new GameObject[C_SHEET_NUM];
        for (i=0; i< C_SHEET_NUM; i++)
        {
            m_scroll.m_move_obj_tbl[i] = m_bingo_sheet_obj[i];
        }
        m_scroll.SetAudionManager(m_audio_manager, m_audio_clip_tbl);

        m_number_text.SetCanvas(m_canvas);
        m_number_text.SetCanvasParentFalse(true);
        m_number_text.CreateText();

        // Try-button tints: gray when the selected cell is already cleared, white when it can
        // still be tried.
        m_gray = new Color32(128, 128, 128, 255);
        m_white = new Color32(255, 255, 255, 255);

        m_sheet_no = 0;
        m_sheet_no_old = 0;
        // Placeholder sheet count; InitDataSet replaces it with 1 before the scroll is set up.
        m_sheet_max_num = 10;
        m_sheet_max_num_viwe = 0;

        m_spcial_flg = false;

        m_sellBtnId = 0;

        m_tex_load_flg = false;

        m_eventId = 0;
        m_areaId = 0;

        m_event_end = false;

        m_scroll_pause = false;

        // Clears the bingo tag in select param 17 on entry; OutAnimeStartCalc sets it to 2 only
        // when leaving for flow 11 or 171.
        TortezaMenuData.SetSelectParam(17, 0);

        // Starts the connection state machine that InAnimeStartCalc advances.
        m_connect_stat = eConnectStat.eConnect_Tex;

        m_dialog_manager.SetAudioManager(m_audio_manager);
		m_dialog_manager.SetAudioClipTbl(m_audio_clip_tbl);

        // Lets the in-animation steps start the wipe-out as soon as this flow reaches its open or
        // dialog state.
        m_wipe_auto_cancel_flg = true;
    }

    /// <summary>
    /// Called repeatedly during the in-animation phase. Each call performs at most one connection
    /// step, so network waits and asset loads span several frames, and it sets m_mode to 2 once the
    /// sheets or an error dialog are open.
    /// </summary>
    protected override void InAnimeStartCalc()
    {
        // Shows the communication indicator only when TortezaMenuData.ResultToBingFlg is set, then
        // clears that flag so it applies to this entry only.
        if (m_connect_stat == eConnectStat.eConnect_Tex)
        {
            if (TortezaMenuData.ResultToBingFlg){
                m_wipe_manager.m_tsushin_obj.SetActive(true);
            }else{
                m_wipe_manager.m_tsushin_obj.SetActive(false);
            }
            TortezaMenuData.ResultToBingFlg = false;
            m_connect_stat = eConnectStat.eLoadBgTex_Start;
        }else if(m_connect_stat == eConnectStat.eLoadBgTex_Start){
            LoadBgTexStart();
            m_connect_stat = eConnectStat.eLoadBgTex_Check;
        }else if(m_connect_stat == eConnectStat.eLoadBgTex_Check){
            // LoadBgTexLoading returns false both when loading has finished and when the file does
            // not exist; in the latter case SetBG assigns whatever m_bg_sp already holds.
            if(LoadBgTexLoading()==false){
                SetBG();
                m_connect_stat = eConnectStat.eAreaResponse;
            }
        }else if (m_connect_stat == eConnectStat.eAreaResponse){
            // A missing event detail response counts as a connection error; otherwise the event
            // end date decides between the end dialog and the mission request.
            if (TortezaMenuData.GetEventDetailResponse() == null){
                Debug.Log("AreaList null !");
                m_connect_stat = eConnectStat.eError;
            }else{
                // EventEndCheck returns true while the event is still running, so false here means
                // it has ended.
                if (EventEndCheck() == false){
                    m_connect_stat = eConnectStat.eEventEnd;
                }else{
                    m_connect_stat = eConnectStat.eMissonConnect;
                    m_areaId = TortezaMenuData.BingoAreaId;
                    m_connect.LiveAreaListResponse(m_areaId);
                }
            }
        }else if (m_connect_stat == eConnectStat.eMissonConnect){
            // GetResponseResult below 0 means the request is still pending, 0 means it failed, and
            // anything else means the mission response is ready.
            if( m_connect.GetResponseResult() < 0 ){
                //wait
            }else{
                if (m_connect.GetResponseResult() == 0){
                    Debug.Log("Commect Error !");
                    m_connect_stat = eConnectStat.eError;
                }else{
                    m_event_misssion_res = TortezaMenuData.GetAreaMissionResponse();
                    m_connect_stat = eConnectStat.eInitDataSet;
                }
            }
        }else if (m_connect_stat == eConnectStat.eInitDataSet){
            InitDataSet();
            m_connect_stat = eConnectStat.eScrollReset;
        }else if (m_connect_stat == eConnectStat.eScrollReset){
            // The scroll is sized from the sheet count that InitDataSet has just set, so
            // InitDataSet must run before this step.
            m_scroll.m_max_data_num = m_sheet_max_num;
            m_scroll.Init();
            m_sheet_no = 0;
            m_spcial_flg = false;
            // Returning from flow 171 restores the sheet, the selected cell and the special flag
            // saved by OutAnimeStartCalc; returning from flow 11 restores the sheet and cell but
            // always turns the special text off.
            if (m_prev_flow_no == 171)
            {
                m_sheet_no = TortezaMenuData.GetSelectParam(14);
				m_sheet_info [m_sheet_no].selectPos = TortezaMenuData.GetSelectParam(15);

                if (TortezaMenuData.GetSelectParam(16) > 0)
                {
                    m_spcial_flg = true;
                }
            }
            else if (m_prev_flow_no == 11)
            {
                m_sheet_no = TortezaMenuData.GetSelectParam(14);
                m_sheet_info [m_sheet_no].selectPos = TortezaMenuData.GetSelectParam (15);
                m_spcial_flg = false;
            }

            // Moves the scroll to the restored sheet before the GUI opens; it stays at 0 for any
            // other previous flow.
            m_scroll.SetPage(m_sheet_no);

            m_connect_stat = eConnectStat.eEnd;
        }else if (m_connect_stat == eConnectStat.eEnd){
            //  Objetの有効化
            int i;
            // Opens GUIs 0..3 only; the clear text (index 4) stays closed until an unlock plays.
            for (i=0; i<=(int)eCtrlGuiId.eGui_allSheetPre; i++)
		    {
                m_in_ctrl_gui[i].Open();
		    }            
            for(i=0; i<C_BTN_NUM; i++){
                m_btn_gui[i].Open();   
            }
            for (i=0; i<C_SHEET_NUM; i++){
                m_bingo_sheet_gui[i].Open();
            }
            for (i=0; i<C_SHEET_NUM; i++){
                m_lock_sheet_gui[i].Open();
                m_lock_sheet_gui[i].SetText("aaaa");
            }
            OpenInit();
            ArrowVisible();
            ChangeBingoInfo(m_sheet_no);

            // The try button is enabled only if the restored selected cell is not cleared yet.
            SetTryBtnEnable(m_sheet_info[m_sheet_no].cell_info[m_sheet_info[m_sheet_no].selectPos].clear);
            // Shows the first sheet's number over the number of event areas, e.g. "1/5"; later
            // updates in Calc use m_sheet_no and m_sheet_max_num instead.
            SetBingoNumber(m_sheet_info[0].sheet_no, m_sheet_max_num_viwe);
            m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_slide_in), false );

            m_mode_stat = eModeStat.eStat_open;

		    m_mode = 2;
		    // Plays the wipe-out only if the in-wipe is still running; both dialog branches below
		    // repeat the same check.
		    if (m_wipe_auto_cancel_flg && m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim){
			    m_wipe_manager.WipeOutPlay();
		    }
        }else if (m_connect_stat == eConnectStat.eError){
            // The error and event-end paths both mark the event as ended, so Calc only waits for
            // the dialog's OK and then goes to flow 10.
            m_event_end = true;
            OpenConnectErrDialog();
            m_mode = 2;
	        if (m_wipe_auto_cancel_flg && m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim){
	            m_wipe_manager.WipeOutPlay();
	        }
        }else if (m_connect_stat == eConnectStat.eEventEnd){
            m_event_end = true;
            OpenEventEndDialog();
            m_mode = 2;
            if (m_wipe_auto_cancel_flg && m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim){
                m_wipe_manager.WipeOutPlay();
            }
        }
    }

    /// <summary>
    /// Waits for the opening to finish: with an ended event until the dialog manager no longer
    /// reports open, otherwise until GUIs 0..3 stop their open animation, then sets m_mode to 3.
    /// </summary>
    protected override void InAnimeWaitCalc()
    {
        if (m_event_end == true)
        {
			if (m_dialog_manager.IsOpen() == false)
			{
	            m_mode = 3;
			}
        }
        else
        {
            int i;
            bool _guiAnime_flg = false;
            // Any GUI in 0..3 still playing its open animation holds the flow in this wait.
            for (i = 0; i <= (int)eCtrlGuiId.eGui_allSheetPre; i++)
            {
                if (m_in_ctrl_gui[i].IsOpenPlaying() == true)
                {
                    _guiAnime_flg = true;
                }
            }
            if (_guiAnime_flg == false )
            {
                m_mode_stat = eModeStat.eStat_stay;
                m_mode = 3;
            }
        }
    }

    /// <summary>
    /// Starts leaving the flow. In the normal case it saves the selection when the next flow is 11
    /// or 171 so InAnimeStartCalc can restore it on return; with an ended event it forces flow 10.
    /// The wipe-in and TitleClose run in both cases.
    /// </summary>
    protected override void OutAnimeStartCalc()
    {
		if (m_event_end == true)
		{
			m_dialog_manager.Close();
			m_next_flow_no = 10;
		}
		else
		{      
            //  コントロールGUIを止める
            for (int i = 0; i < m_in_ctrl_gui.Length; i++)
            {
                // Closes every control GUI, including the clear text that the wait below does not
                // check.
                m_in_ctrl_gui[i].Close();
            }
            // Params 14, 15 and 16 hold sheet index, selected cell and special flag (0/1); param
            // 17 is set to 2 to mark the bingo return and to 0 for any other destination.
            if (m_next_flow_no == 171 || m_next_flow_no == 11 )
            {
                TortezaMenuData.SetSelectParam(14, m_sheet_no);
                TortezaMenuData.SetSelectParam(15, m_sheet_info[m_sheet_no].selectPos);
                if (m_spcial_flg == false)
                {
                    TortezaMenuData.SetSelectParam(16, 0);
                }
                else
                {
                    TortezaMenuData.SetSelectParam(16, 1);
                }

                TortezaMenuData.SetSelectParam(17, 2); //Bingo
            }
            else
            {
                TortezaMenuData.SetSelectParam(17, 0);
            }
        }
        m_wipe_manager.SetWipeInEnable(true);
        m_wipe_manager.WipeInPlay();
        m_mode = 6;

        TitleClose();

    }

    /// <summary>
    /// Waits for the closing GUIs 0..3 to stop animating before setting m_mode to 7; with an ended
    /// event it instead checks the dialog manager's IsClose result.
    /// </summary>
    protected override void OutAnimeWaitCalc()
    {
        if (m_event_end == true)
        {
            // Moves on as soon as IsClose returns false.
            if (m_dialog_manager.IsClose() == false)
            {
                m_mode = 7;
            }
        }
        else
        {
            int i;
            bool _guiAnime_flg = false;
            for (i = 0; i <= (int)eCtrlGuiId.eGui_allSheetPre; i++)
            {
                if (m_in_ctrl_gui[i].IsClosePlaying() == true)
                {
                    _guiAnime_flg = true;
                }
            }
            if (_guiAnime_flg == false)
            {
                m_mode = 7;
            }
        }
    }

    /// <summary>
    /// Per-frame update. It first maps a menu touch to the next flow, then updates the three sheets
    /// and advances m_mode_stat by one step.
    /// </summary>
    protected override void Calc()
    {

        int _touch = -1;
        bool _touch_flg = false;

        _touch = HitCheck();

		// With an ended event only the dialog's OK result (0) is handled; the early return keeps
		// the sheets and the mode machine frozen.
		if (m_event_end == true)
		{
			if (m_dialog_manager.GetTouchResult() == 0)
			{
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );
                m_next_flow_no = 10;

				m_out_wait_flg = true;
			}
			
			return;
		}
        if (_touch >= 0)
        {
            // Touch results 0..5 are indexes into m_next_tbl, and a target equal to this flow is
            // ignored; 9999 maps to flow 175; any other non-negative value is taken as a flow
            // number itself.
            if( (  _touch >= 0 
                && _touch < 6))
            {
                if (m_next_tbl[_touch] != m_this_flow_no )
                {
                    m_next_flow_no = m_next_tbl[_touch];
                    _touch_flg = true;
                }
            }
            else if (_touch == 9999)
            {
                m_next_flow_no = 175;
                _touch_flg = true;
            }
            else
            {
                m_next_flow_no = _touch;
                _touch_flg = true;
            }

            if (_touch_flg == true)
            {
                m_out_wait_flg = true;
            }
        }

        int _o = 0;
        int _m = 0;
        int _n = 0;

        // Every sheet object is updated each frame, including the two side slots.
        for (_o = 0; _o < C_SHEET_NUM; _o++)
        {
            m_bingo_sheet_gui[_o].Calc();
        }
        switch (m_mode_stat)
        {
            // Idle state. It follows page changes from the scroll, switches to eStat_swipe when
            // auto scrolling starts, and refreshes the explanation and try button when the centre
            // sheet's selection changes.
            case eModeStat.eStat_stay:
                if (m_scroll.GetScrollChangeFlg() == true)
                {
                    m_sheet_no = m_scroll.GetScrollPoint();
                    ChangeBingoInfo(m_sheet_no);
                    SetBingoNumber(m_sheet_no, m_sheet_max_num);
                }
                if (m_scroll.GetAoutScrollFlg() == true)
                {
                    m_mode_stat = eModeStat.eStat_swipe;
                }

                // Only the centre sheet (index 1) takes selections, because it always shows
                // m_sheet_no.
                if (m_sellBtnId != m_bingo_sheet_gui[1].GetSelectBtnId())
                {
                    m_sellBtnId = m_bingo_sheet_gui[1].GetSelectBtnId();
                    m_sheet_info[m_sheet_no].selectPos = m_bingo_sheet_gui[1].GetSelectBtnId();

                    _n = m_sheet_info[m_sheet_no].selectPos;

                    if (m_spcial_flg == false)
                    {
                        SetExpGui(m_sheet_info[m_sheet_no].cell_info[_n].visualNo, m_sheet_info[m_sheet_no].cell_info[_n].text_nomal);
                    }
                    else
                    {
                        SetExpGui(m_sheet_info[m_sheet_no].cell_info[_n].visualNo, m_sheet_info[m_sheet_no].cell_info[_n].text_spcial);
                    }

                    SetTryBtnEnable(m_sheet_info[m_sheet_no].cell_info[m_sheet_info[m_sheet_no].selectPos].clear);
                }

                break;
            // First step of the special toggle: sprite 0 is shown when special is on and sprite 1
            // when off, and the explanation panel closes so its text can be swapped while hidden.
            case eModeStat.eStat_spcialClose:
                _m = 1;
                if (m_spcial_flg == true)
                {
                    _m = 0;
                }
                m_sp_chage_list.m_sprite_change_list[0].SetSprite(_m);
                m_in_ctrl_gui[1].Close();
                m_mode_stat = eModeStat.eStat_spcialWait;
                break;
            // Once the panel is closed, it swaps the text to the special or normal title of the
            // selected cell and reopens the panel.
            case eModeStat.eStat_spcialWait:
                if (m_in_ctrl_gui[1].IsClosePlaying() == false)
                {
                    m_mission_exp.SetSpsialTextEnable(m_spcial_flg);
                    _n = m_sheet_info[m_sheet_no].selectPos;
                    if (m_spcial_flg == false)
                    {
                        SetExpGui(m_sheet_info[m_sheet_no].cell_info[_n].visualNo, m_sheet_info[m_sheet_no].cell_info[_n].text_nomal);
                    }
                    else
                    {
                        SetExpGui(m_sheet_info[m_sheet_no].cell_info[_n].visualNo, m_sheet_info[m_sheet_no].cell_info[_n].text_spcial);
                    }
                    m_in_ctrl_gui[1].Open();
                    m_mode_stat = eModeStat.eStat_spcialOpen;
                }
                break;
            // Buttons stay disabled from ButtonHit until the panel has reopened, which blocks a
            // second toggle mid-animation.
            case eModeStat.eStat_spcialOpen:
                if (m_in_ctrl_gui[1].IsOpenPlaying() == false)
                {
                    SetBtnAdvanced(true);
                    SetTryBtnEnable(m_sheet_info[m_sheet_no].cell_info[m_sheet_info[m_sheet_no].selectPos].clear);
                    m_mode_stat = eModeStat.eStat_stay;
                }
                break;
            // Keeps following page changes while the scroll moves; when scrolling stops, it sets
            // m_scroll_pause and goes on to eStat_ArrowWait.
            case eModeStat.eStat_swipe:
                if (m_scroll.GetScrollChangeFlg() == true)
                {
                    m_sheet_no = m_scroll.GetScrollPoint();
                    ChangeBingoInfo(m_sheet_no);
                    SetBingoNumber(m_sheet_no, m_sheet_max_num);
                }

                if (m_scroll.GetScrollFlg() == false)
                {
                    m_scroll_pause = true;
                    m_mode_stat = eModeStat.eStat_ArrowWait;
                }
                break;
            // Runs once the scroll stops: a locked centre sheet shows the lock message and enters
            // eStat_lock, otherwise the selected cell's explanation and the buttons are restored.
            case eModeStat.eStat_ArrowWait:
                if (m_sheet_info[m_sheet_no].locked == true)
                {
                    m_scroll_pause = false;
                    SetExpGuiLock();
                    m_mode_stat = eModeStat.eStat_lock;
                }
                else
                {
                    m_scroll_pause = false;
                    _n = m_sheet_info[m_sheet_no].selectPos;
                    if (m_spcial_flg == false)
                    {
                        SetExpGui(m_sheet_info[m_sheet_no].cell_info[_n].visualNo, m_sheet_info[m_sheet_no].cell_info[_n].text_nomal);
                    }
                    else
                    {
                        SetExpGui(m_sheet_info[m_sheet_no].cell_info[_n].visualNo, m_sheet_info[m_sheet_no].cell_info[_n].text_spcial);
                    }
                    SetBtnAdvanced(true);
                    SetTryBtnEnable(m_sheet_info[m_sheet_no].cell_info[_n].clear);

                    m_mode_stat = eModeStat.eStat_stay;
                }
                break;
            // Buttons stay disabled on a locked sheet. A sheet that is both cleared and locked
            // starts its unlock animation; otherwise the state behaves like eStat_stay for
            // scrolling.
            case eModeStat.eStat_lock:
                SetBtnAdvanced(false);

                if ((m_sheet_info[m_sheet_no].clear == true) && (m_sheet_info[m_sheet_no].locked == true))
                {
                    m_mode_stat = eModeStat.eStat_unlock;
                    m_lock_sheet_gui[1].PlayUnlckAnim();
                    m_scroll_pause = true;
                }
                else
                {
                    m_scroll_pause = false;
                    if (m_scroll.GetScrollChangeFlg() == true)
                    {
                        m_sheet_no = m_scroll.GetScrollPoint();
                        ChangeBingoInfo(m_sheet_no);
                        SetBingoNumber(m_sheet_no, m_sheet_max_num);
                    }
                    if (m_scroll.GetAoutScrollFlg() == true)
                    {
                        m_mode_stat = eModeStat.eStat_swipe;
                    }
                }
                break;
            // Unlock sequence: wait for the lock sheet animation, open the clear text, hold it for
            // C_UNLOCK_TEXT_TIME, close both, then unlock the sheet.
            case eModeStat.eStat_unlock:
                if (m_lock_sheet_gui[1].IsUnLockAnim() == false)
                {
                    m_in_ctrl_gui[(int)eCtrlGuiId.eGui_clearText].Open();
                    m_mode_stat = eModeStat.eStat_unlock_open;
                }
                break;
            case eModeStat.eStat_unlock_open:
                if (m_in_ctrl_gui[(int)eCtrlGuiId.eGui_clearText].IsOpenPlaying() == false)
                {
                    m_gui_timer = 0;
                    m_mode_stat = eModeStat.eStat_unlock_wait;
                }
                break;
            case eModeStat.eStat_unlock_wait:
                m_gui_timer += Time.deltaTime;
                if (m_gui_timer >= C_UNLOCK_TEXT_TIME)
                {
                    m_gui_timer = 0;
                    m_in_ctrl_gui[(int)eCtrlGuiId.eGui_clearText].Close();
                    m_lock_sheet_gui[1].Close();
                    m_mode_stat = eModeStat.eStat_unlock_close;
                }
                break;
            // Both the clear text and the centre lock sheet must finish closing before the sheet
            // is marked unlocked and reset with touch enabled at its saved selection.
            case eModeStat.eStat_unlock_close:
                if ((m_in_ctrl_gui[(int)eCtrlGuiId.eGui_clearText].IsClosePlaying() == false)
                    && (m_lock_sheet_gui[1].IsClosePlaying() == false))
                {
                    m_scroll_pause = false;
                    m_sheet_info[m_sheet_no].locked = false;
                    m_bingo_sheet_gui[1].SheetReset(true, true, m_sheet_info[m_sheet_no].selectPos);
                    m_mode_stat = eModeStat.eStat_stay;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Scans the first seven main buttons for a hit, but the returned value is the main menu's
    /// touch result, which replaces the scanned hit.
    /// </summary>
    private int HitCheck()
    {
        int _touch = -1;

        for (int i = 0; i < 7; i++)
        {
            int _hit_check = m_main_btn_scr[i].GetHitNo();
            if (_hit_check >= 0)
            {		        
                _touch = _hit_check;
                break;
            }
        }
        
        _touch = m_main_menu.GetTouchResult();
		
        return _touch;
    }

    /// <summary>
    /// Click handler registered in Init with the button's index. The special button flips
    /// m_spcial_flg and starts the close/reopen sequence; try and reward set the next flow and
    /// request the exit. The arrow buttons only play the sound here.
    /// </summary>
    public void ButtonHit(int btnNo){
        if (btnNo == (int)eBtnId.eBtn_special){
            bool _spcial_old = m_spcial_flg;

            m_spcial_flg = false;  
            
            if (_spcial_old == false)
            {
                m_spcial_flg = true;
            }

            m_mode_stat = eModeStat.eStat_spcialClose;

            SetBtnAdvanced(false);
        }
        else if (btnNo == (int)eBtnId.eBtn_try){
            m_next_flow_no = 11;
            m_out_wait_flg = true;
            SetMisssionData_toLIve();
        }else if (btnNo == (int)eBtnId.eBtn_reward){
            m_next_flow_no = 171;
            m_out_wait_flg = true;
            TortezaMenuData.SetSelectParam(10, m_areaId);
        }

        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );
    }

    /// <summary>
    /// Instantiates baseObj, parents the copy to preObj and puts it at local origin; the incoming
    /// createObj value is not read.
    /// </summary>
    private GameObject ObjCreate(GameObject baseObj , GameObject createObj , GameObject preObj)
    {
        createObj = (GameObject)Instantiate(baseObj);
        createObj.transform.parent = preObj.transform;
        createObj.transform.localPosition = Vector3.zero;
        return createObj;
    }
    
    /// <summary>
    /// Sets the starting sprites of the three sprite-change entries and shows either the selected
    /// cell's explanation or, for a locked sheet, the lock message.
    /// </summary>
    private void OpenInit()
    {
        m_sp_chage_list.m_sprite_change_list[0].SetSprite(1);
        m_sp_chage_list.m_sprite_change_list[1].SetSprite(0);
        m_sp_chage_list.m_sprite_change_list[2].SetSprite(1);

        //  初期化
        m_mission_exp.SetSpsialTextEnable(m_spcial_flg);

        if (m_sheet_info[m_sheet_no].locked == false)
        {
            int _idx = m_sheet_info[m_sheet_no].selectPos;
            if (m_spcial_flg == false)
            {
                SetExpGui(m_sheet_info[m_sheet_no].cell_info[_idx].visualNo, m_sheet_info[m_sheet_no].cell_info[_idx].text_nomal);
            }
            else
            {
                SetExpGui(m_sheet_info[m_sheet_no].cell_info[_idx].visualNo, m_sheet_info[m_sheet_no].cell_info[_idx].text_spcial);
            }
        }
        else
        {
            SetExpGuiLock();
        }
    }

    /// <summary>
    /// Fills the three sheet slots so the centre slot (1) shows sheet ofset and the side slots show
    /// its neighbours, wrapping around the sheet list.
    /// </summary>
    private void ChangeBingoInfo(int ofset)
    {
        int _head;
        // (max − 1) % max equals max − 1, so the first slot starts one sheet before ofset. With
        // max 10 and ofset 0, _head is 9 and the slots show sheets 9, 0, 1. With a single sheet,
        // all three slots show sheet 0.
        if (m_sheet_max_num > 1)
        {
            _head = ofset + ((m_sheet_max_num - 1) % m_sheet_max_num);
        }
        else
        {
            _head = 0;
        }
        for (int i = 0; i < C_SHEET_NUM; i++)
        {
            int _n = _head + i;
            // _head + i can reach 2·max − 1 at most, and one modulo brings it back into 0..max−1;
            // with max 10, ofset 9 and i 2, _n is 20 → 0.
            if (_n >= m_sheet_max_num)
            {
                 _n= _n % m_sheet_max_num;
            }
            m_bingo_sheet_gui[i].SetSheetNo(m_sheet_info[_n].sheet_no);
            m_bingo_sheet_gui[i].SetColor(m_sheet_info[_n].sheet_color_no);

            int j;
            for (j = 0; j < C_BINGO_CELL_OBJ_NUM; j++)
            {
                m_bingo_sheet_gui[i].SetMissonNo(j, m_sheet_info[_n].cell_info[j].visualNo);
            }

            bool _touch_enable = false;

            if (m_sheet_info[_n].locked == true)
            {
                SetSheetTouchEnable(false, i);
                m_lock_sheet_gui[i].SetTextEnable(true);
                m_lock_sheet_gui[i].SetText(m_sheet_info[_n].lockText);
                m_lock_sheet_gui[i].Open();
            }
            else
            {
                _touch_enable = true;
                SetSheetTouchEnable(true, i);
                m_lock_sheet_gui[i].Close();
                m_lock_sheet_gui[i].SetTextEnable(false);
            }

            // A locked sheet is reset with touch and selection both disabled, so only unlocked
            // sheets react to taps.
            m_bingo_sheet_gui[i].SheetReset(_touch_enable , _touch_enable , m_sheet_info[_n].selectPos);

            for (j = 0; j < C_BINGO_CELL_OBJ_NUM; j++)
            {
                m_bingo_sheet_gui[i].SetClear(j, m_sheet_info[_n].cell_info[j].clear);
            }
            // Highlights the sheet's saved selection and passes whether that cell is already
            // cleared.
            m_bingo_sheet_gui[i].SetSelectIdx(m_sheet_info[_n].selectPos , m_sheet_info[_n].cell_info[m_sheet_info[_n].selectPos].clear);
        }
    }

    /// <summary>
    /// Turns all five bottom buttons on or off together; the try button can be turned off again
    /// afterwards by SetTryBtnEnable.
    /// </summary>
    private void SetBtnAdvanced(bool enable)
    {
      for (int i = 0; i < C_BTN_NUM; i++)
      {
        m_btn_gui[i].SetBtnAdvancedEnabled(enable);
      }

    }
    /// <summary>
    /// Sets touch on one sheet slot, or on all three when all is true, in which case no is ignored.
    /// </summary>
    private void SetSheetTouchEnable(bool enable, int no = 0, bool all = false)
    {
        if (all == true)
        {
            for (int i = 0; i < C_SHEET_NUM; i++)
            {
                m_bingo_sheet_gui[i].SetTouchEnable(enable);
            }
        }
        else
        {
            m_bingo_sheet_gui[no].SetTouchEnable(enable);
        }
    }

    /// <summary>
    /// Updates the explanation panel with the cell's display number and the chosen title text.
    /// </summary>
    private void SetExpGui(int no, string exp)
    {
        m_mission_exp.SetMissonNumber(no);
        m_mission_exp.SetMissonExp(exp);
    }
    /// <summary>
    /// Shows number 1 with a red rich-text message that the mission cannot be tried yet.
    /// </summary>
    private void SetExpGuiLock()
    {
        m_mission_exp.SetMissonNumber(1);
        m_mission_exp.SetMissonExp("<color=red>このミッションには、まだ挑戦できません</color>");
    }
    /// <summary>
    /// Hides both arrow buttons when there is at most one sheet; it never re-enables them.
    /// </summary>
    private void ArrowVisible()
    {
        if (m_sheet_max_num <= 1)
        {
            for (int i = 0; i < 2; i++)
            {
                 m_btn_arr[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Starts a local bundle load for the current event's background. The id is zero-padded to four
    /// digits, so event 12 gives "bg_event_0012.png". Nothing starts while a previous load is still
    /// flagged.
    /// </summary>
    private void LoadBgTexStart()
    {

        int _eventId = 1;
        if (m_tex_load_flg == false)
        {
            _eventId = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
            string _id = _eventId.ToString("D4");
            string name = C_EVENT_BG_TEX + _id + ".png";
            if (name != string.Empty)
            {
                m_asset_loader.FileName = name;
                m_asset_loader.LocalLoadBundle();
                m_tex_load_flg = true;
            }
            else
            {
                Debug.Log("no name");
            }
        }
    }

    /// <summary>
    /// Returns true while the load is still running. It returns false once the texture is ready, or
    /// at once if the loader reports the file is missing.
    /// </summary>
    private bool LoadBgTexLoading()
    {
        bool _check = true;
        if (m_asset_loader.ExistsFileFlg == true)
        {
            if (m_asset_loader.GetLoadComp() == true)
            {
                Texture2D asset = m_asset_loader.CreateTexture2D();
                // Uses a fixed 640×886 region from the texture's origin, pivoted at its centre,
                // with one pixel per world unit.
                m_bg_sp = Sprite.Create(asset, new Rect(0, 0, 640, 886), new Vector2(0.5f, 0.5f), 1);
                m_tex_load_flg = false;
                _check = false;
            }
        }
        else
        {
            _check = false;
        }
        return _check;
    }

    /// <summary>
    /// Applies the loaded sprite to the background renderer; it is called once the load check
    /// returns false.
    /// </summary>
    private void SetBG()
    {
        m_bg_render.sprite = m_bg_sp;
    }

    /// <summary>
    /// Builds m_sheet_info from the area mission response. It produces one sheet, fills its 24
    /// cells from the orderNo 1 and orderNo 2 missions sorted by bingo position, then marks cells
    /// cleared from the user's mission progress.
    /// </summary>
    private void InitDataSet()
    {
        int _k = 0;
        int i, j, k;

        Area _area = m_event_misssion_res.targetArea;
        List<UserMission> _user_mission = m_event_misssion_res.userMissionList;

        if (m_eventId == 0)
        {
            int _id = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
            m_eventId = _id;
        }

        // Only the response's target area is turned into a sheet, so the sheet count is 1 and the
        // scroll and ChangeBingoInfo work with a single entry.
        m_sheet_max_num = 1;

        m_sheet_info = new sSheetInfo[m_sheet_max_num];
        // The visible total comes from the event bingo list response, independent of the single
        // sheet built here.
        m_sheet_max_num_viwe = TortezaMenuData.GetEventBingoListResponse().areaList.Count;
        for (i = 0; i < m_sheet_max_num; i++)
        {
            m_sheet_info[i].selectPos = 0;
            m_sheet_info[i].locked = false;
            m_sheet_info[i].clear = true;
            m_sheet_info[i].lockText = "ロック中です";

            m_sheet_info[i].cell_info = new sCellInfo[C_BINGO_CELL_OBJ_NUM];

            // Without bingo data the cells keep their defaults (ids and display numbers 0, null
            // texts) and only the lock/clear fields above are set.
            if (_area.bingo == null)
            {
                Debug.Log("no bingo sheet! areaId : " + _area.id);
            }
            else
            {
                Debug.Log("areaId : " + _area.id);

                m_sheet_info[i].sheet_no = _area.bingo.no;
                m_sheet_info[i].sheet_color_no = _area.bingo.color;
                m_sheet_info[i].orderNo = _area.orderNo;

                List<Mission> _mission = _area.missionList;

                // Sorting the full list first keeps the two filtered lists in bingo-position
                // order; each list is sorted again after filtering.
                _mission.Sort((aa, bb) => aa.bingoPosition - bb.bingoPosition);
                List<Mission> _n1 = new List<Mission>();
                for (j = 0; j < _mission.Count; j++)
                {
                    if (_mission[j].orderNo == 1)
                    {
                        _n1.Add(_mission[j]);
                    }
                }
                _n1.Sort((aa, bb) => aa.bingoPosition - bb.bingoPosition);

                List<Mission> _n2 = new List<Mission>();
                for (j = 0; j < _mission.Count; j++)
                {
                    if (_mission[j].orderNo == 2)
                    {
                        _n2.Add(_mission[j]);
                    }
                }
                _n2.Sort((aa, bb) => aa.bingoPosition - bb.bingoPosition);

                _k = 0;
                // Cell j takes the j-th mission of each order, so both filtered lists need at
                // least 24 entries or the index throws.
                for (j = 0; j < C_BINGO_CELL_OBJ_NUM; j++)
                {
                    m_sheet_info[i].cell_info[j].clear = false;
                    m_sheet_info[i].cell_info[j].missinoId = _n1[j].id;
                    m_sheet_info[i].cell_info[j].posno = _n1[j].bingoPosition;
                    m_sheet_info[i].cell_info[j].visualNo = _n1[j].bingoDisplayNo;

                    m_sheet_info[i].cell_info[j].text_nomal = _n1[j].title;

                    m_sheet_info[i].cell_info[j].missinoId2 = _n2[j].id;
                    m_sheet_info[i].cell_info[j].text_spcial = _n2[j].title;

                }
            }
        }


        // Without user progress every cell stays uncleared.
        if (_user_mission == null) return;
        if (_user_mission.Count <= 0) return;

        _user_mission.Sort((aa, bb) => aa.missionId - bb.missionId);

        for (k = 0; k < _user_mission.Count; k++)
        {
            int _m_id = _user_mission[k].missionId;
            int _a_c = _user_mission[k].clearCount;
            // Only missions with a positive clear count mark cells; a match on either the normal
            // or the special id clears the cell.
            if (_a_c <= 0)
            {
                continue;
            }
            else
            {
                for (i = 0; i < m_sheet_max_num; i++)
                {
                    for (j = 0; j < C_BINGO_CELL_OBJ_NUM; j++)
                    {
                        if ((m_sheet_info[i].cell_info[j].missinoId == _m_id)
                            || (m_sheet_info[i].cell_info[j].missinoId2 == _m_id))
                        {
                            m_sheet_info[i].cell_info[j].clear = true;
                            // Stops after the first matching cell within each sheet, so a mission
                            // id marks at most one cell per sheet.
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Copies each bingo sheet's local x onto its lock sheet, keeping the lock sheet's own y and z.
    /// </summary>
    private void LockSheetMoveCalc()
    {
        for (int i = 0; i < m_bingo_sheet_gui.Length; i++)
        {
            Vector3 _main_sheet = m_bingo_sheet_obj[i].transform.localPosition;
            Vector3 _lock_sheet = m_lock_sheet_obj[i].transform.localPosition;
            _lock_sheet.x = _main_sheet.x;
            m_lock_sheet_obj[i].transform.localPosition = _lock_sheet;
        }
    }

    /// <summary>
    /// Writes "no/max" to the number text, e.g. 3 and 10 give "3/10"; callers pass the value as is,
    /// with no +1 offset.
    /// </summary>
    private void SetBingoNumber(int no ,int max)
    {
        int _num = no;
        string _bng_num = _num.ToString() + "/" + max.ToString();
        m_number_text.SetText(_bng_num);
    }

    /// <summary>
    /// Maps a reward type to an icon index: coin 1, kon 2, item 3, avatar ticket 4, the two half
    /// tickets 5 and 6, event item and avatar card 7; koban, title and any unlisted type give 0.
    /// </summary>
    private int GetIconType(PelsanexRewardListChangerRewardType listIconNo)
    {
        int _n = 0;
        if (listIconNo == PelsanexRewardListChangerRewardType.e01_Coin)
        {
            _n = 1;//ほめポイント
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.e01_Kon)
        {
            _n = 2;//なかよし指数
            }
        else if (listIconNo == PelsanexRewardListChangerRewardType.e01_Koban)
        {
            _n =0;//無し
            }
        else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Syougou)
        {
            _n = 0;//無し
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.eItem_begin)
        {
            _n = 3;//アイテム
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_avter)
        {
            _n = 4;//アバターチケット
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_card_half)
        {
            _n = 5;//ミニチケット
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_avatar_half)
        {
            _n = 6;// ミニチケット
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_event_card)
        {
            _n = 3;//アイテム
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_event_avatar)
        {
            _n = 3;//アイテム
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.eItem_end)
        {
            _n = 7;//イベントアイテム
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.e03_avatarCard)
        {
            _n = 7;
        }
        return _n;
    }
    /// <summary>
    /// Copies the selected cell's normal and special mission ids, the sheet's orderNo and the live
    /// flags into TortezaMenuData before leaving for flow 11.
    /// </summary>
    private void SetMisssionData_toLIve()
    {
        int _num = m_sheet_info[m_sheet_no].selectPos;
        TortezaMenuData.BingoMissionId = m_sheet_info[m_sheet_no].cell_info[_num].missinoId;
        TortezaMenuData.BingoMissionExId = m_sheet_info[m_sheet_no].cell_info[_num].missinoId2;

        int _n = m_sheet_info[m_sheet_no].orderNo;
        TortezaMenuData.EventBingoSheetNo = _n;

        TortezaMenuData.EventBingoLiveFlg = true;
        TortezaMenuData.LiveMode = 1;
    }

    /// <summary>
    /// A cleared cell disables the try button and tints every m_btn_color entry gray; an uncleared
    /// cell enables it and tints them white.
    /// </summary>
    private void SetTryBtnEnable(bool clear)
    {
        if (clear == false)
        {
            m_btn_gui[(int)eBtnId.eBtn_try].SetBtnAdvancedEnabled(true);
            for (int i = 0; i < m_btn_color.Length; i++)
            {
                m_btn_color[i].SetColorNotAlpha(m_white);
            }
        }
        else
        {
            m_btn_gui[(int)eBtnId.eBtn_try].SetBtnAdvancedEnabled(false);
            for (int i = 0; i < m_btn_color.Length; i++)
            {
                m_btn_color[i].SetColorNotAlpha(m_gray);
            }
        }
    }

    /// <summary>
    /// Finds the current event by id in the event list response and returns true only while its end
    /// date is still later than the local clock.
    /// </summary>
    private bool EventEndCheck()
    {
        bool _event_check = false;

        EventResponse _event_res = TortezaMenuData.GetEventListResponse();
        // Sorts the shared response list in place by event id.
        _event_res.eventList.Sort((aa, bb) => aa.id - bb.id);
        int nowEventId = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];

        qualanex.entity.Event _event = _event_res.eventList.Find(
            delegate(qualanex.entity.Event i)
            {
                return i.id == nowEventId;
            }
        );

        DateTime _end_time = _event.endEventDate;
        DateTime _now_time = DateTime.Now;
        // Compare is positive only when the end time is after now, so an end time equal to now
        // already counts as ended.
        int _date_check = DateTime.Compare(_end_time, _now_time);
        if (_date_check > 0)
        {
            _event_check = true;
        }

        return _event_check;
    }

	/// <summary>
	/// Opens a one-button dialog that says the event has ended and the screen returns home.
	/// </summary>
	private void OpenEventEndDialog()
	{
		m_dialog_manager.SetDialogType(0);
		m_dialog_manager.SetButtonType(1);
		m_dialog_manager.SetTitle(0);
		m_dialog_manager.SetButtonTex(0, 0);
		m_dialog_manager.SetTextCanvasParentFalse(true);
		m_dialog_manager.SetText("イベントの期間が\n終了しました\nホームに戻ります");

		m_dialog_manager.Open();
		// Sets the dialog's local z to 500 after opening it; the error dialog below does the same.
		Vector3 _temp_pos = m_dialog_manager.transform.localPosition;
		_temp_pos.z = 500f;
		m_dialog_manager.transform.localPosition = _temp_pos;
		m_mode = 2;
	}

    /// <summary>
    /// Same dialog setup as the event-end dialog, with a message that communication failed and the
    /// screen returns home.
    /// </summary>
    private void OpenConnectErrDialog()
    {
		m_dialog_manager.SetDialogType(0);
		m_dialog_manager.SetButtonType(1);
		m_dialog_manager.SetTitle(0);
		m_dialog_manager.SetButtonTex(0, 0);
		m_dialog_manager.SetTextCanvasParentFalse(true);
    	m_dialog_manager.SetText("通信に\n失敗しました\nホームに戻ります");
		
		m_dialog_manager.Open();
		Vector3 _temp_pos = m_dialog_manager.transform.localPosition;
		_temp_pos.z = 500f;
		m_dialog_manager.transform.localPosition = _temp_pos;
		m_mode = 2;
    }
}
