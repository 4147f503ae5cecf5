/*
 * Runs the home screen as a set of per-frame state machines driven by the base flow's phase value
 * m_mode. While the screen opens, the code downloads home.ini, HomeBanner.ini and AutoView.ini
 * through two asset loaders under a shared five-second limit. It then starts the avatar model load
 * and the home request, chains the event-list request, loads banner textures one at a time, and
 * opens the buttons. Calc then handles the relogin dialog, automatic web views, board page
 * rotation, flicks, button hits and the present box each frame. Tutorial sessions skip the board
 * entirely and route by chapter number to a live or rhythm tutorial or to another flow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using qualanex.response;
using qualanex.entity;
using prironor.ae;
using prironor.ui;
using fenlavia;
using solvario;
using Event = qualanex.entity.Event;

/// <summary>
/// Moves through the base-class phases by writing m_mode: 2 once opening data is ready, 3 once the
/// buttons are open, 5 to begin leaving, 6 once the exit animation is done, and 7 when the screen
/// may be torn down. m_out_wait_flg is set whenever a leave is requested, and most touch handlers
/// return early while it is true.
/// </summary>
public class TortezaFlowHome : TortezaFlowBase
{
    /// <summary>
    /// Indices into m_obj_tbl. rot_wait and rot_act01 are swapped whenever the board rotates: the
    /// static board is hidden while the rotation animation object plays, and it comes back once the
    /// animation stops. banner_1 and banner_2 show or hide the two banner slots of the current
    /// page.
    /// </summary>
    private enum eObjTbl
    {
        rot_wait = 0,
        rot_act01 = 1,
        banner_1 = 2,
        banner_2 = 3,
        melronor_new_mark = 4,
        present_new_mark = 5,
        renraku_new_mark = 6,
        arrow_1 = 7,
        arrow_2 = 8,
        hp3_new_mark = 9,
    };

    /// <summary>
    /// Avatar phases stored as an int in m_model_mode and advanced by ModelCalc. Entry runs
    /// loading, init, init_move_wait, rotate_wait and then normal_motion. Any leave request sets
    /// out_rot_init, which runs through out_move_wait to end. OutAnimeStartCalc does not finish
    /// until end is reached.
    /// </summary>
    private enum eModelMode
    {
        loading = 0,
        init = 1,
        init_move_wait = 2,
        rotate_wait = 3,
        normal_motion = 4,
        out_rot_init = 5,
        out_rot_wait = 6,
        out_init = 7,
        out_move_wait = 8,
        end = 9,
    };

    /// <summary>
    /// Stored as an int in m_response_flow. In the present flow it moves from response_start to
    /// response_wait and then to none or response_error. In InAnimeWaitCalc any value other than
    /// none means an error dialog is pending and request handling is paused.
    /// </summary>
    private enum eResponseFlow
    {
        none = 0,
        response_start,
        response_wait,
        response_event_start,
        response_event_wait,
        response_event_comp,
        response_error,
    };

    /// <summary>
    /// Steps of Loader2Calc: download HomeBanner.ini, wait, download AutoView.ini, wait, then end.
    /// end reports completion once and drops to none.
    /// </summary>
    private enum eLoaderFlow
    {
        none = 0,
        server_load_ini,
        server_wait,
        auto_view_load_ini,
        auto_view_load_wait,
        end,
    };

    /// <summary>
    /// Indices into m_text_tbl. banner_cnt shows the current page as "page/total".
    /// </summary>
    private enum eTextID
    {
        renraku,
        present,
        solvario,
        HP3,
        banner_cnt,
    };
    /// <summary>
    /// Opening sequence that Calc walks once InAnimeWaitCalc sets eMasdterOpenEnd: play the board
    /// rotation, wait for it to stop, wait for the avatar to reach normal_motion, then enable the
    /// buttons.
    /// </summary>
    private enum eStartAnimWaitMode
    {
        eInit = 0,
        eMasdterOpenEnd, //マスター開き終わるまで
        eOpen, //看板開閉
        eModelWait, //モデルのローディング
        eEnd, //終わり
    };
    /// <summary>
    /// Which of the two chained startup requests InAnimeWaitCalc is waiting on: the home request
    /// first, then the event list.
    /// </summary>
    private enum eInitResponse
    {
        none = 0,
        home_response,
        event_response,
    };

    /// <summary>
    /// Progress of the home.ini load in ExtDataLoadCalc, stored as an int in m_ext_data_flow.
    /// </summary>
    private enum eExtDataFlow
    {
        none = 0,
        load_wait,
        end,
    };

    /// <summary>
    /// Stored as an int in m_ext_flow and selects Calc's branch. normal drives the board, buttons
    /// and avatar. present runs the present box and its request.
    /// </summary>
    private enum eExtFlow
    {
        normal = 0,
        present,
        renraku,
    };

    private enum eBtnAdv
    {
        e03Ext_blog,
        e04Present,
        e05Oshirase,
        e06Board_Arr_Down,
        e07Board_Arr_Up,
        e09Board_Ban_Down,
        e10Board_Ban_Center,

        eNum,
    };
    /// <summary>
    /// State kept in m_touch_move_stat. eMove is set once a left-end flick has moved at least one
    /// banner height.
    /// </summary>
    private enum eTouchBoardMove
    {
        eNon = 0,
        eMove,
        eMoveWait,
        eMoveCalc,
    };

    //通常モーションの進行用配列
    private enum eAvatar_Nomal_Motion_Mode
    {
        /// <summary>
        /// The ordering matters: later members are declared relative to eBasic_end.
        /// </summary>
        eSpTime = 0, //特別演出
        eGameStart,  //スタート時
        eTime,       //時間演出

        eBasic_begin,//===============
        //もーたーん系
        eBasic_01,      //待機01
        eBasic_02_move, //移動
        eBasic_02_day,  //日付都度

        eBasic_02_obj,      //道具持ちたて
        eBasic_02_obj_have, //道具持ち
        eBasic_02_obj_sp,  //道具特別演出（ギター鼻、顔を上げる）

        eBasic_02_danse,   //ダンス
        eBasic_end,  //===============

        /// <summary>
        /// eTouch_begin is given the same value as eBasic_end, so the two names compare equal and
        /// the touch range starts where the basic range ends.
        /// </summary>
        eTouch_begin = eBasic_end,   //===============
        //タッチ系
        eTouch_one,    //タッチ１
        eTouch_some,   //タッチ２
        eTouch_press,  //タッチ長押し
        eTouch_swaip,  //スワイプ
        eTouch_end,   //===============

        /// <summary>
        /// Holding states for AvatarMotionCtrl. eMotion_wait waits on the playing motion and
        /// eMotion_time waits out the remaining time. m_avatar_mot_mode_old remembers which motion
        /// to chain from.
        /// </summary>
        eMotion_wait,
        eMotion_time,
    }

    /// <summary>
    /// Speech-bubble states advanced by AvatarFukidashiCalc. The declaration order is relied on:
    /// AvatarMotionCtrl requests a close only when the state is below eClose, so a bubble that is
    /// already closing or idle (eCloseEnd, eNon) is left alone.
    /// </summary>
    private enum eAvatar_Fuki_Stat
    {
        eOpen = 0,
        eOpenEnd,
        eWait,
        eClose,
        eCloseEnd,
        eNon,
    }

    /// <summary>
    /// Tutorial routing in InAnimeStartCalc. none issues a chapter action, dialog_wait waits for
    /// the skip dialog, and the last two act on its answer.
    /// </summary>
    private enum eTutorialDialogFlow
    {
        none,
        dialog_wait,
        tutorial_live,
        tutorial_skip,
    }

    /// <summary>
    /// m_load_time_limit adds Time.deltaTime each frame and is compared against this value. When it
    /// is reached, ExtDataLoadCalc falls back to defaults, Loader2Calc gives up, and LoadBannerCalc
    /// reports done. The counter is reset to zero when the opening data is ready, so banner loading
    /// gets its own five seconds.
    /// </summary>
    private const float C_LOAD_TIME_LIMIT = 5.0f; //通信時に時間がかかりすぎた場合制限時間
    /// <summary>
    /// Seconds a board page stays up before Calc advances it automatically. LightArrow restores the
    /// value after every manual or automatic page change.
    /// </summary>
    private const float C_BOARD_VIEW_TIMER = 6.0f;
    private const int C_BASE_BTN_SOLVARIO_HUKIDASI = 0;
    private const int C_SPRITE_PRESENT = 0;
    private const int C_SPRITE_RENRAKU = 1;
    private const int C_SPRITE_BOARD = 2;
    /// <summary>
    /// Indices into m_sprite_change_list of the board entry (C_SPRITE_BOARD) in m_sprite_list_tbl.
    /// One is the board backing and the other two are the two banner slots of a page.
    /// </summary>
    private const int C_SPRITE_LIST_BOARD_BOARD = 0;
    private const int C_SPRITE_LIST_BOARD_BANNER1 = 1;
    private const int C_SPRITE_LIST_BOARD_BANNER2 = 2;
    /// <summary>
    /// Size of m_light_obj_tbl and the field initialiser of m_light_num. Init then recomputes
    /// m_light_num from a page count of zero.
    /// </summary>
    private const int C_BOARD_SEL_LIGHT_NUM = 5;
    private const int C_SPRITE_NEW_OFF = 0;
    private const int C_SPRITE_NEW_ON = 1;
    private const int C_SPRITE_LIGHT_OFF = 0;
    private const int C_SPRITE_LIGHT_ON = 1;
    /// <summary>
    /// Indices into m_ae_tbl. C_AE_TBL_ROT is the board rotation animation, played forward for the
    /// next page and reversed for the previous one.
    /// </summary>
    private const int C_AE_TBL_MAIN = 0;
    private const int C_AE_TBL_ROT = 1;
    // HomeBanner.iniの出力最大数
    private const int C_BANNER_NUM = 20;

    /// <summary>
    /// PlayerPrefs key that holds the highest notice number the player has opened. Calc compares it
    /// with home.ini field 1 to show the notice mark, and TouchRenraku raises it.
    /// </summary>
    private const string C_RENRAKU_VIEW_NO_TXT = "HOME_renraku_no";
    private const string C_HOME_BANNER_TEXT = "HomeBanner.ini";
    private const string C_AUTO_WEBVIEW_TEXT = "AutoView.ini";
    /// <summary>
    /// Key prefixes combined with an AutoView entry id. For id 7 the keys are "HO_AUTO_7", the
    /// remaining show count, and "HO_AUTO_UPDATE_7", the DateTime ticks of the last time a newer
    /// update_time was seen.
    /// </summary>
    private const string C_AUTO_ID_PARAM = "HO_AUTO_";
    private const string C_AUTO_UPDATE_PARAM = "HO_AUTO_UPDATE_";


    /// <summary>
    /// Opened when the opening data is ready and closed in OutAnimeWaitCalc after the wipe
    /// finishes.
    /// </summary>
    public CguiBase m_in_out;
    /// <summary>
    /// Both tables are opened in InAnimeWaitCalc once banners are loaded. m_base_tbl entries 1 and
    /// 2 must carry PelsanexHomeNewBtn, which Init reads.
    /// </summary>
    public CguiBtnBase[] m_btn_base_tbl;
    public CguiBase[] m_base_tbl;
    public GameObject[] m_obj_tbl;
    /// <summary>
    /// Entry 0 is the speech-bubble panel that MelronorButton opens and closes.
    /// </summary>
    public CguiBase[] m_gui_base_btn_tbl;
    public TortezaSpriteChangeList[] m_sprite_list_tbl;
    public TortezaTextBase[] m_text_tbl;
    public BelvevexAEController[] m_ae_tbl;
    /// <summary>
    /// ButtonHitEnable switches every non-null entry. While the bubble is open, entries from index
    /// 1 up are disabled and entry 0 stays live so the bubble can still be closed.
    /// </summary>
    public BelvevexUIButtonAdvanced[] m_button_adv_tbl;
    public TortezaWebViewManager m_web_view;
    /// <summary>
    /// Handles home.ini, the tutorial text and each banner texture. m_asset_loader2 handles the two
    /// banner and AutoView ini files, so both loaders can progress in the same frame during
    /// opening.
    /// </summary>
    public TortezaAssetLoader m_asset_loader;
    public TortezaAssetLoader m_asset_loader2;
    public TortezaFlowPresentBox m_present_box;
    public TortezaDialogManager m_dialog_manager;
    public TortezaSpriteChangeList m_fuki_sp_list;
    /// <summary>
    /// Destination flow numbers for hit results 0 to 5, read in Init from m_data_str_tbl. Index 2
    /// holds the count and the flow numbers follow from index 3, so "...,3,10,20,30" yields
    /// {10,20,30}.
    /// </summary>
    protected int[] m_next_tbl;

    /// <summary>
    /// Filled by SetLightTbl with one of several fixed orderings of 0 to 4.
    /// </summary>
    private int[] m_light_obj_tbl;
    /// <summary>
    /// Slot i holds a banner sprite index (its view number) or -1. Page p uses slots 2p and 2p+1.
    /// </summary>
    private int[] m_banner_tex_tbl;
    /// <summary>
    /// Board page count, rounded up from the banner count: 5 banners give (5+1)/2 = 3 pages. A
    /// value of 0 makes LightArrow do nothing and stops auto rotation.
    /// </summary>
    private int m_light_num = C_BOARD_SEL_LIGHT_NUM;
    /// <summary>
    /// 0 when the speech bubble is closed and 1 when it is open. MelronorButton toggles it and Calc
    /// reads it when a web view closes.
    /// </summary>
    private int m_hukidasi_mode;
    /// <summary>
    /// Zero-based current board page. LightArrow wraps it within m_light_num.
    /// </summary>
    private int m_light_pos;
    private int m_page_num;
    /// <summary>
    /// 0 when idle, 1 while rotating back with the animation reversed, 2 while rotating forward.
    /// While nonzero, each caller waits for the rotation animation to stop, then calls SetBannerTex
    /// and restores the static board.
    /// </summary>
    private int m_board_anime_mode;
    /// <summary>
    /// True while a web view is open. It blocks the tutorial and automatic web views and
    /// ReloginCheck, and Calc returns early until the view closes.
    /// </summary>
    private bool m_web_flg;
    private int m_model_mode;
    private Vector3 m_model_pos;
    private Vector3 m_model_tar_pos;
    private Vector3 m_model_rot;
    private Vector3 m_model_tar_rot;
    /// <summary>
    /// Speed in units (or degrees) per second for the current ModelCalc phase, scaled by
    /// Time.deltaTime into a MoveTowards step.
    /// </summary>
    private float m_model_timer;
    /// <summary>
    /// m_banner_load_no is the view number to load next. m_banner_load_flg is true while a texture
    /// request for it is in flight.
    /// </summary>
    private int m_banner_load_no;
    private bool m_banner_load_flg;
    private float m_board_rotate_timer;
    private int m_ext_flow;
    private int m_response_flow;
    private int m_ext_data_flow;
    /// <summary>
    /// Comma-separated fields of home.ini's second line. Field 1 is the latest notice number. On a
    /// failed or timed-out load the table becomes {null, "0"}.
    /// </summary>
    private string[] m_home_ini_str_tbl;
    /// <summary>
    /// Set while a server request is outstanding. The tutorial path of OutAnimeWaitCalc polls the
    /// connection only when it is set.
    /// </summary>
    private bool m_response_flg;
    private Sprite[] m_banner_sprite_tbl;
    private HomeResponse m_home_response;
    public GameObject[] m_in_ctrl_obj;
    public PelsanexFlickArea m_flick_obj;
    /// <summary>
    /// A flick's vertical movement is divided by this, and a ratio of 1.0 or more marks the board
    /// as moved.
    /// </summary>
    public float m_banner_size_y;
    private PelsanexHomeNewBtn m_btn_solvario_anim;
    private PelsanexHomeNewBtn m_btn_present_anim;

    /// <summary>
    /// Page shown when the flick began. A flick turns the page only if the page has not already
    /// changed since then.
    /// </summary>
    private int m_light_pos_first;

    /// <summary>
    /// Lines shown in the avatar's speech bubble. eBasic_01 picks one at random, and Calc uses
    /// entry m_avatar_fuki_idx when the opening finishes.
    /// </summary>
    private string[] m_test_serifu = { "今日もがんばろー",
                                           "今日は何をしようか？",
                                           "ライブに向けて\n歌の練習！",
                                           "どの曲が好き？",
                                           "ホワイトボードは\n要チェック！" };
    /// <summary>
    /// Seconds to hold the wait motion. eBasic_01 picks one of these three at random.
    /// </summary>
    private float[] m_avatar_wait_time_tbl = { 5.5f, 6.5f, 7.5f };

    public PelsanexHomeFukidashiManager m_avatar_fuki;
    private int m_avatar_fuki_idx;
    private string m_avatar_fuki_text;
    private float m_avatar_mot_timer;
    private float m_avatar_mot_time_max;
    //Motion info
    private int[] m_ava_mot_tbl_wait = { 0, 38, 39 };
    private int[] m_ava_mot_tbl_day = { 5, 8, 13, 11, 12, 19, 36 };

    /// <summary>
    /// Result of CreateEventTable. When it is true and the home response lists events, a hit that
    /// leads to flow 11 is sent to the event top flow instead.
    /// </summary>
    private bool m_event_web_view_flg;
    private bool m_not_end_event_flg;

    /// <summary>
    /// Set when the relogin dialog opens. From then on Calc skips the automatic web views and waits
    /// for the dialog to close.
    /// </summary>
    private bool m_relogin_flg = false;
    /// <summary>
    /// True while the tutorial text requested in Init has not yet been handled. Tutorial routing
    /// waits for it to clear.
    /// </summary>
    private bool m_tutorial_data_req_flg;
    private float m_load_time_limit;

    /// <summary>
    /// One HomeBanner.ini row: id, asset name, link, "on" flag. view_no is the row's position among
    /// "on" rows, or -1 when it is off. Empty rows and rows with fewer than four fields keep
    /// default values, with view false and view_no 0.
    /// </summary>
    private struct sHomeBannerData
    {
        public string text;
        public string[] text_list;
        public int id;
        public string bannar_name;
        public string url;
        public bool view;
        public int view_no;
    };
    private sHomeBannerData[] m_banner_str_tbl;

    /// <summary>
    /// One AutoView.ini row. Field 0 is the id, 1 the link, 2 the "on" flag, 3 the allowed show
    /// count and 4 the login bonus id. Fields 5–10, 11–16 and 17–22 hold year, month, day, hour,
    /// minute and second for start, end and update time.
    /// </summary>
    private struct sAutoViewData
    {
        public string text;
        public string[] text_list;
        public int id;
        public string url;
        public bool view;
        public int view_num;
        public int login_bonus_id;
        public DateTime start_time;
        public DateTime end_time;
        public DateTime update_time;
    }

    private List<sHomeBannerData> m_banner_str2_tbl;

    /// <summary>
    /// AutoView entries whose flag is "on", in file order. AutoWebView checks the entry at
    /// m_auto_view_no, one entry per call.
    /// </summary>
    private List<sAutoViewData> m_auto_view_list;
    private int m_auto_view_no = 0;

    private eLoaderFlow m_loader2_flow;
    private eStartAnimWaitMode m_anim_waitMode;
    private eTouchBoardMove m_touch_move_stat;
    private eInitResponse m_init_response_stat;
    private eAvatar_Fuki_Stat m_avatar_fuki_stat;
    private eAvatar_Nomal_Motion_Mode m_avatar_mot_mode;
    private eAvatar_Nomal_Motion_Mode m_avatar_mot_mode_old;
    private eTutorialDialogFlow m_tutorial_dialog_flow;

    /// <summary>
    /// m_home_banner_text_num counts every line of HomeBanner.ini, including empty ones.
    /// m_banner_view_num counts only the "on" rows, and that number becomes the page banner count.
    /// </summary>
    private string m_home_banner_text;
    private string[] m_home_banner_text_tbl;
    private int m_home_banner_text_num;
    private int m_banner_view_num;

    //-------------------------------------------------
    /// <summary>
    /// 再ログイン時刻を過ぎていれば再ログインのダイアログを出す
    /// </summary>
    private void ReloginCheck()
    {
        //時間の比較 現在時刻が大きい場合に１がでる
        int relogin_time = DateTime.Compare(DateTime.Now, TortezaMenuData.ReloginTime);
        // DateTime.Compare returns a positive value once the current time is past ReloginTime. The
        // dialog is skipped during the tutorial, while a web view is open, or while any dialog is
        // active. Auto delete is off so Calc can see IsClose and destroy the dialog itself before
        // leaving for flow 1.
        if (TortezaMenuData.TutorialFlg == false && m_web_flg == false && relogin_time >= 1 && m_dialog_manager.IsActiveDialog() == false)
        {
            m_relogin_flg = true;
            m_dialog_manager.SetAutoDeleteFlg(false);
            m_dialog_manager.SetDialogType(0);
            m_dialog_manager.SetButtonType(1);
            m_dialog_manager.SetTitle(0);
            m_dialog_manager.SetButtonTex(0, 0);
            m_dialog_manager.SetTextCanvasParentFalse(true);
            // The two settings use different dialog texts; both lead to the same flow once the
            // dialog is closed.
            if (TortezaMenuData.AutoTitleSkip == false)
            {
                m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.relogin_dialog));
            }
            else
            {
                m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.tuto_relogin));
            }
            m_dialog_manager.Open();
        }
    }

    /// <summary>
    /// Clears flags before base.Init. In normal play it then builds the board, text and present-box
    /// state. In tutorial play it hides the menus and requests the tutorial text once. It ends by
    /// arming Loader2Calc with server_load_ini, so the first InAnimeStartCalc starts the banner
    /// download.
    /// </summary>
    public override void Init()
    {
        m_relogin_flg = false;
        
        m_auto_view_list = new List<sAutoViewData>();
        m_auto_view_no = 0;

        m_banner_str2_tbl = new List<sHomeBannerData>();

        base.Init();

        m_response_flg = false;
        m_wipe_auto_cancel_flg = true;
        m_tutorial_data_req_flg = false;

        // Chapter 600 or 650 here means the tutorial has just been completed, so the finish event
        // is tracked. The chapter then becomes 700, so later visits do not track it again.
        if (TortezaMenuData.TutorialFlg == false)
        {
            int ntutoNo = TortezaMenuData.GetTutorialChapterNo();
            if (ntutoNo == 600 || ntutoNo == 650)
            {
                //チュートリアル完了
                TortezaMetapsManager.TrackEvent("tutorial", "finish");
            }

            //ここからは通常
            TortezaMenuData.SetTutorialChapterNo(700);
        }


        if (TortezaMenuData.TutorialFlg == false && TortezaMenuData.TutorialLocalFlg == false)
        {
            int i;
            // If the count is zero, m_next_tbl is not assigned here and button results 0–5 have no
            // destination table.
            int num = int.Parse(m_data_str_tbl[2]);
            m_banner_tex_tbl = new int[C_BANNER_NUM];
            if (num > 0)
            {
                m_next_tbl = new int[num];
                for (i = 0; i < num; i++)
                {
                    m_next_tbl[i] = int.Parse(m_data_str_tbl[3 + i]);
                }
            }

            m_obj_tbl[(int)eObjTbl.rot_wait].SetActive(true);
            m_obj_tbl[(int)eObjTbl.rot_act01].SetActive(false);
            m_obj_tbl[(int)eObjTbl.banner_1].SetActive(true);
            m_obj_tbl[(int)eObjTbl.banner_2].SetActive(true);
            m_obj_tbl[(int)eObjTbl.melronor_new_mark].SetActive(true);
            m_obj_tbl[(int)eObjTbl.hp3_new_mark].SetActive(true);
            m_page_num = 0;
            // With zero pages, m_light_num is 0 until InAnimeStartCalc knows the real banner
            // count, so LightArrow and auto rotation stay idle.
            m_light_num = (m_page_num + 1) / 2;

            m_light_obj_tbl = new int[C_BOARD_SEL_LIGHT_NUM];

            m_model_pos = new Vector3(0, 0, 0);
            m_model_rot = new Vector3(0, 0, 0);
            m_model_tar_pos = new Vector3(0, 0, 0);
            m_model_tar_rot = new Vector3(0, 0, 0);

            // Null entries in the text table are skipped; the others are created on the canvas
            // before any SetText call.
            for (i = 0; i < m_text_tbl.Length; i++)
            {
                if (m_text_tbl[i] != null)
                {
                    m_text_tbl[i].SetCanvasParentFalse(true);
                    m_text_tbl[i].CreateText();
                }
            }
            m_web_view.SetCanvasParentFalse(true);
            m_web_view.SetAudio(m_audio_manager, m_audio_clip_tbl);
            m_banner_sprite_tbl = new Sprite[C_BANNER_NUM];

            // Starts the first auto-rotation countdown at the full six seconds.
            m_board_rotate_timer = C_BOARD_VIEW_TIMER;
            m_board_anime_mode = 0;

            // The present box receives the shared connection so it can issue its own requests; its
            // result is read in OutAnimeWaitCalc.
            m_present_box.Init();
            m_present_box.SetConnect(m_connect);

            m_ext_flow = 0;
            m_response_flow = 0;
            m_ext_data_flow = 0;

            // These two components drive the "new" animations. SetRenrakuNum and SetExtHP use the
            // first and SetPresentNum the second.
            m_btn_solvario_anim = m_base_tbl[1].GetComponent<PelsanexHomeNewBtn>();
            m_btn_present_anim = m_base_tbl[2].GetComponent<PelsanexHomeNewBtn>();

            //フリック初期化
            m_flick_obj.Init();

            // Calc does nothing for eInit. InAnimeWaitCalc moves it to eMasdterOpenEnd once the
            // buttons open.
            m_anim_waitMode = eStartAnimWaitMode.eInit;
            m_touch_move_stat = eTouchBoardMove.eNon;
        }

        //ダイアログ初期化
        m_dialog_manager.SetAutoDeleteFlg(false);
        m_dialog_manager.SetAudioManager(m_audio_manager);
        m_dialog_manager.SetAudioClipTbl(m_audio_clip_tbl);

        if (TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg)
        {
            //チュートリアル時は閉じるボタンなし
            m_main_menu.TopMenuEnable(false);
            m_main_menu.BottomMenuEnable(false);
            m_main_menu.OpenDisable(true);
            m_asset_loader.FileName = "tutorial_text.csv";
            // Tutorial text is loaded only once per session. If TortezaMenuData already holds data,
            // the request is skipped.
            if (TortezaMenuData.TutorialData == null || TortezaMenuData.TutorialData.Count == 0)
            {
                //チュートリアルデータの取得
                m_tutorial_dialog_flow = eTutorialDialogFlow.none;
                // The load result is picked up by InAnimeStartCalc's tutorial path, which parses
                // it into TortezaMenuData.TutorialData.
                m_asset_loader.LocalLoadBundle();
                m_tutorial_data_req_flg = true;
            }
        }

        // The bubble starts idle. AvatarFukidashiCalc closes it if the manager still reports it
        // active.
        m_avatar_fuki_stat = eAvatar_Fuki_Stat.eNon;
        m_avatar_fuki_idx = 0;
        m_avatar_fuki.SetCanvas(m_canvas);

        m_avatar_mot_mode = eAvatar_Nomal_Motion_Mode.eBasic_01;

        //--------------------------
        TortezaMenuData.ExtTopPageNo = 0;
        // Arms the banner and AutoView download so both files start on the first opening frame.
        m_loader2_flow = eLoaderFlow.server_load_ini;
        
        TortezaMenuData.JumpId = 0;

        // Shared time-limit counter for home.ini, the two ini files and banner loading.
        m_load_time_limit = 0f;

        return;
    }

    /// <summary>
    /// Home Banner Load
    /// </summary>
    private bool Loader2Calc()
    {
        // Returns true on the single frame where both ini files have been processed, or on any
        // frame after the time limit. After end the flow drops to none, so later calls return
        // false unless the limit has passed. InAnimeStartCalc keeps returning until it sees true
        // together with flow none.
        bool bRet = false;

        switch (m_loader2_flow)
        {
            case eLoaderFlow.none:
                break;
            case eLoaderFlow.server_load_ini:

                // FileName must be set before DownloadTextBundle, because the same loader fetches
                // both files in turn.
                m_asset_loader2.FileName = C_HOME_BANNER_TEXT;
                m_asset_loader2.DownloadTextBundle();

                //ローディング処理へ。
                m_loader2_flow = eLoaderFlow.server_wait;

                break;
            case eLoaderFlow.server_wait:

                // Polled once per frame until the download flag is raised.
                if (m_asset_loader2.DownloadCompFlg == true)
                {
                    bool b;
                    int i;
                    int nLen;
                    int nVal;
                    string str;

                    m_home_banner_text = m_asset_loader2.GetText();

                    m_home_banner_text_num = 0;
                    m_banner_view_num = 0;
                    if (m_home_banner_text != null)
                    {
                        // Split on '\n', then '\r' is removed from each line so CRLF files parse
                        // the same. For "1,a,x,on\r\n2,b,y,off" the first row gets view_no 0 and
                        // the second -1, and m_banner_view_num ends at 1.
                        m_home_banner_text_tbl = m_home_banner_text.Split(new char[] { '\n' });
                        m_home_banner_text_num = m_home_banner_text_tbl.Length;

                        m_banner_str_tbl = new sHomeBannerData[m_home_banner_text_num];

                        m_banner_str2_tbl.Clear();

                        // Every line is parsed from index 0, so HomeBanner.ini has no header line,
                        // unlike AutoView.ini.
                        for (i = 0; i < m_home_banner_text_num; i++)
                        {
                            m_banner_str_tbl[i] = new sHomeBannerData();
                            m_banner_str_tbl[i].text = m_home_banner_text_tbl[i].Replace("\r", string.Empty).Replace("\n", string.Empty);

                            m_banner_str_tbl[i].text_list = m_banner_str_tbl[i].text.Split(new char[] { ',' });

                            if (m_banner_str_tbl[i].text != string.Empty)
                            {
                                nLen = m_banner_str_tbl[i].text_list.Length;
                                // Rows with fewer than four fields keep default values.
                                if (nLen >= 4)
                                {
                                    //ID
                                    b = int.TryParse(m_banner_str_tbl[i].text_list[0], out nVal);
                                    if (b == true)
                                    {
                                        m_banner_str_tbl[i].id = nVal;
                                    }
                                    else
                                    {
                                        m_banner_str_tbl[i].id = 0;
                                    }

                                    //バナー名
                                    str = m_banner_str_tbl[i].text_list[1];
                                    m_banner_str_tbl[i].bannar_name = str;

                                    //Url
                                    str = m_banner_str_tbl[i].text_list[2];
                                    m_banner_str_tbl[i].url = str;

                                    //表示フラグ
                                    str = m_banner_str_tbl[i].text_list[3];

                                    // Only the exact lower-case "on" counts. View numbers are
                                    // handed out in file order among "on" rows, which lets
                                    // TouchBanner and LoadBannerCalc map a page slot back to its
                                    // row.
                                    if (str == "on")
                                    {
                                        b = true;

                                        m_banner_str_tbl[i].view_no = m_banner_view_num;
                                        m_banner_view_num++;
                                    }
                                    else
                                    {
                                        m_banner_str_tbl[i].view_no = -1;

                                        b = false;
                                    }

                                    m_banner_str_tbl[i].view = b;
                                }
                            }
                        }
                    }

                    // A null text still moves on to AutoView, leaving zero banners and therefore
                    // zero pages.
                    m_loader2_flow = eLoaderFlow.auto_view_load_ini;
                }

                break;
            case eLoaderFlow.auto_view_load_ini:

                m_asset_loader2.FileName = C_AUTO_WEBVIEW_TEXT;
                m_asset_loader2.DownloadTextBundle();

                //ローディング処理へ。
                m_loader2_flow = eLoaderFlow.auto_view_load_wait;

                break;
            case eLoaderFlow.auto_view_load_wait:

                if (m_asset_loader2.DownloadCompFlg == true)
                {
                    bool b;
                    int i;
                    int nLen;
                    int nVal;
                    string str;

                    string s = m_asset_loader2.GetText();

                    if (s != null)
                    {
                        string[] strs = s.Split(new char[] { '\n' });

                        nLen = strs.Length;
                        for (i=1; i<nLen; i++)
                        {
                            sAutoViewData data = new sAutoViewData();

                            data.text = strs[i].Replace("\r", string.Empty).Replace("\n", string.Empty);

                            data.text_list = data.text.Split(new char[] { ',' });

                            // Empty lines, such as the one after a trailing newline, are skipped.
                            if (data.text != string.Empty)
                            {
                                DateTime dt;

                                int nValueNum = data.text_list.Length;
                                int nPtr = 0;

                                //ID
                                nPtr = 0;
                                // Each field is read only if the row is long enough; missing
                                // fields keep their defaults (0, null, false).
                                if (nValueNum > nPtr)
                                {
                                    b = int.TryParse(data.text_list[nPtr], out nVal);
                                    if (b == true)
                                    {
                                        data.id = nVal;
                                    }
                                    else
                                    {
                                        data.id = 0;
                                    }

                                }

                                //Url
                                nPtr = 1;
                                if (nValueNum > nPtr)
                                {
                                    str = data.text_list[nPtr];
                                    data.url = str;
                                }

                                //表示フラグ
                                nPtr = 2;
                                if (nValueNum > nPtr)
                                {
                                    str = data.text_list[nPtr];
                                    if (str == "on")
                                    {
                                        b = true;
                                    }
                                    else
                                    {
                                        b = false;
                                    }

                                    data.view = b;
                                }

                                //可能回数
                                nPtr = 3;
                                if (nValueNum > nPtr)
                                {
                                    // The TryParse result is ignored, so an unparsable count or
                                    // login bonus id is stored as 0.
                                    b = int.TryParse(data.text_list[nPtr], out nVal);

                                    data.view_num = nVal;
                                }

                                //ログインボーナスID
                                nPtr = 4;
                                if (nValueNum > nPtr)
                                {
                                    b = int.TryParse(data.text_list[nPtr], out nVal);

                                    data.login_bonus_id = nVal;
                                }

                                //開始年月日時分秒
                                nPtr = 10;
                                // The start block is read only when field 10 exists. A year of 0
                                // or an unparsable year gives DateTime.MinValue.
                                if (nValueNum > nPtr)
                                {
                                    b = int.TryParse(data.text_list[5], out nVal);

                                    int f_year = nVal;

                                    b = int.TryParse(data.text_list[6], out nVal);

                                    int f_month = nVal;

                                    b = int.TryParse(data.text_list[7], out nVal);

                                    int f_day = nVal;

                                    b = int.TryParse(data.text_list[8], out nVal);

                                    int f_hour = nVal;

                                    b = int.TryParse(data.text_list[9], out nVal);

                                    int f_minute = nVal;

                                    b = int.TryParse(data.text_list[10], out nVal);

                                    int f_second = nVal;

                                    if (f_year > 0)
                                        dt = new DateTime(f_year, f_month, f_day, f_hour, f_minute, f_second);
                                    else
                                        dt = DateTime.MinValue;

                                    data.start_time = dt;
                                }
                                else
                                {
                                    data.start_time = DateTime.MinValue;
                                }

                                //終了年月日時分秒
                                nPtr = 16;
                                // The end block needs 17 fields. A missing or zero end gives
                                // DateTime.MinValue, and AutoWebView then treats the entry as
                                // already ended.
                                if (nValueNum > nPtr)
                                {
                                    b = int.TryParse(data.text_list[11], out nVal);

                                    int f_year = nVal;

                                    b = int.TryParse(data.text_list[12], out nVal);

                                    int f_month = nVal;

                                    b = int.TryParse(data.text_list[13], out nVal);

                                    int f_day = nVal;

                                    b = int.TryParse(data.text_list[14], out nVal);

                                    int f_hour = nVal;

                                    b = int.TryParse(data.text_list[15], out nVal);

                                    int f_minute = nVal;

                                    b = int.TryParse(data.text_list[16], out nVal);

                                    int f_second = nVal;

                                    if (f_year > 0)
                                        dt = new DateTime(f_year, f_month, f_day, f_hour, f_minute, f_second);
                                    else
                                        dt = DateTime.MinValue;

                                    data.end_time = dt;
                                }
                                else
                                {
                                    data.end_time = DateTime.MinValue;

                                }

                                //登録日年月日時分秒
                                nPtr = 22;
                                // The update block needs 23 fields.
                                if (nValueNum > nPtr)
                                {
                                    b = int.TryParse(data.text_list[17], out nVal);

                                    int f_year = nVal;

                                    b = int.TryParse(data.text_list[18], out nVal);

                                    int f_month = nVal;

                                    b = int.TryParse(data.text_list[19], out nVal);

                                    int f_day = nVal;

                                    b = int.TryParse(data.text_list[20], out nVal);

                                    int f_hour = nVal;

                                    b = int.TryParse(data.text_list[21], out nVal);

                                    int f_minute = nVal;

                                    b = int.TryParse(data.text_list[22], out nVal);

                                    int f_second = nVal;

                                    if (f_year > 0)
                                        dt = new DateTime(f_year, f_month, f_day, f_hour, f_minute, f_second);
                                    else
                                        dt = DateTime.MinValue;

                                    data.update_time = dt;
                                }
                                else
                                {
                                    data.update_time = DateTime.MinValue;

                                }

                                // Only "on" entries are kept and get PlayerPrefs bookkeeping. Off
                                // entries are dropped even if they have stored counts.
                                if (data.view == true)
                                {
                                    m_auto_view_list.Add(data);

                                    // An existing remaining count is kept across launches. A new
                                    // id starts at the row's view count.
                                    string strkey = C_AUTO_ID_PARAM + data.id.ToString();
                                    nVal = 0;
                                    if (!PlayerPrefs.HasKey(strkey))
                                    {
                                        nVal = data.view_num;
                                    }
                                    else
                                    {
                                        nVal = PlayerPrefs.GetInt(strkey);
                                    }

                                    string strkey2 = C_AUTO_UPDATE_PARAM + data.id.ToString();
                                    DateTime dt2;
                                    // With no stored update key, the count is reset to the row's
                                    // view count and the stored time is treated as MinValue. Any
                                    // real update_time then compares as newer, so the key is
                                    // written on this first sighting.
                                    if (!PlayerPrefs.HasKey(strkey2))
                                    {
                                        nVal = data.view_num;

                                        dt2 = DateTime.MinValue;
                                    }
                                    else
                                    {
                                        str = PlayerPrefs.GetString(strkey2);
                                        long val;
                                        b = long.TryParse(str, out val);
                                        if (b == true)
                                        {
                                            dt2 = new DateTime(val);
                                        }
                                        else
                                        {
                                            dt2 = DateTime.MinValue;
                                        }
                                    }

                                    // The remaining count is written back on every load, so a new
                                    // id gets its key before AutoWebView reads it.
                                    PlayerPrefs.SetInt(strkey, nVal);

                                    // When the file's update_time is later than the stored ticks,
                                    // the current time is stored. The remaining count read above
                                    // is not changed by this.
                                    int diff = DateTime.Compare(data.update_time, dt2);
                                    if (diff > 0)
                                    {
                                        long num = DateTime.Now.Ticks;
                                        str = num.ToString();

                                        PlayerPrefs.SetString(strkey2, str);

                                    }

                                }
                            }
                        }

                    }

                    m_loader2_flow = eLoaderFlow.end;
                }

                break;
            case eLoaderFlow.end:

                // Clears the loader's file name so later users start clean, and reports completion
                // exactly once.
                m_asset_loader2.FileName = string.Empty;

                bRet = true;

                m_loader2_flow = eLoaderFlow.none;

                break;
            default:
                break;
        }



        // The timeout applies whatever step is running. Rows parsed so far stay in place, and the
        // loader is released.
        if (m_load_time_limit >= C_LOAD_TIME_LIMIT)
        {
            m_asset_loader2.FileName = string.Empty;

            bRet = true;

            m_loader2_flow = eLoaderFlow.none;
        }

        return bRet;
    }

    /// <summary>
    /// 看板開くアニメ始め。まず待っていく情報を読み込み。
    /// </summary>
    protected override void InAnimeStartCalc()
    {
        // Called every frame while opening. In normal play, nothing below the loaders runs until
        // home.ini, HomeBanner.ini and AutoView.ini are all handled; then the board, model and
        // home request are set up in one frame and m_mode becomes 2. In tutorial play it waits for
        // the tutorial text, then routes by chapter number.
        int i;
        int idx;

        //経過時間加算
        if (TortezaMenuData.TutorialFlg == false && TortezaMenuData.TutorialLocalFlg == false)
        {
            // ExtDataLoadCalc runs before Loader2Calc, so both loaders advance in the same frame
            // under one shared time limit.
            m_load_time_limit += Time.deltaTime;

            ExtDataLoadCalc();

            bool b = Loader2Calc();
            if (b == false)
            {
                return;
            }
            if (m_loader2_flow != eLoaderFlow.none)
            {
                return;
            }

            //外部データ読み込み
            if (m_ext_data_flow != (int)eExtDataFlow.end)
            {
                return;
            }
            // Pages are computed from the "on" count: 5 banners give 3 pages and, with m_light_pos
            // at 0, the label "1/3". With no banners the label is blank.
            m_page_num = m_banner_view_num;
            m_light_num = (m_page_num + 1) / 2;
            if (m_page_num > 0)
                m_text_tbl[(int)eTextID.banner_cnt].SetText((m_light_pos + 1) + "/" + m_light_num);
            else
                m_text_tbl[(int)eTextID.banner_cnt].SetText(string.Empty);
            m_in_out.Open();
            // Only the second control object is active during opening. InAnimeWaitCalc activates
            // them all once banners are ready.
            m_in_ctrl_obj[0].SetActive(false);
            m_in_ctrl_obj[1].SetActive(true);

            // Slots below the banner count hold their own view numbers and the rest hold -1. With
            // 3 banners the table starts {0,1,2,-1,...}, so page 1 shows one banner.
            for (i = 0; i < m_page_num; i++)
            {
                m_banner_tex_tbl[i] = i;
            }
            for (i = m_page_num; i < C_BANNER_NUM; i++)
            {
                m_banner_tex_tbl[i] = -1;
            }

            //モデルIDチェック
            m_model_manager.ModelDelete();
            //ロードしていない場合は、ロードへ。
            if (m_model_manager.GetModelLoadComp() == false)
            {
                //デッキが見つかったらそのデッキアバターの設定情報を入力
                long deck_head = 0, deck_body = 0, deck_acce = 0;
                int head_id = 0, body_id = 0, acce_id = -1;
                TortezaAvatarParts parts;

                // UseDeckNo is one-based, hence the minus one. An accessory id of 0 or less means
                // none, passed on as -1.
                idx = TortezaMenuData.UseDeckNo - 1;
                deck_head = TortezaMenuData.GetDeckDic(idx).AvatarHeadId;
                deck_body = TortezaMenuData.GetDeckDic(idx).AvatarBodyId;
                deck_acce = TortezaMenuData.GetDeckDic(idx).AvatarGoodsId;
                parts = TortezaMenuData.GetAvatarPartsDataInId(deck_head);
                head_id = parts.AvatarPartsId;
                parts = TortezaMenuData.GetAvatarPartsDataInId(deck_body);
                body_id = parts.AvatarPartsId;
                if (deck_acce > 0)
                {
                    parts = TortezaMenuData.GetAvatarPartsDataInId(deck_acce);
                    acce_id = parts.AvatarPartsId;
                }
                else
                {
                    acce_id = -1;
                }

                m_model_manager.SetModelId(head_id, body_id, acce_id);
                m_model_manager.LoadStart();
            }

            //Homeでレスポンス呼び出し
            {
                // Starts the request chain that InAnimeWaitCalc follows: home response, then event
                // list.
                m_connect.HomeResponse();
                m_init_response_stat = eInitResponse.home_response;
                m_response_flg = true;
            }

            m_model_mode = (int)eModelMode.loading;

            // With no banners, both page arrows are hidden.
            if (m_page_num <= 0)
            {
                m_obj_tbl[(int)eObjTbl.arrow_1].SetActive(false);
                m_obj_tbl[(int)eObjTbl.arrow_2].SetActive(false);
            }

            // Restarting the counter gives LoadBannerCalc its own five-second limit in the next
            // phase.
            m_mode = 2;

            m_load_time_limit = 0f;
        }
        else
        {
            //チュートリアルデータ取得する
            if (m_tutorial_data_req_flg)
            {
                // If the tutorial text file does not exist, the request is dropped without data
                // and routing proceeds.
                if (m_asset_loader.ExistsFileFlg)
                {
                    if (m_asset_loader.GetLoadComp())
                    {
                        string s = m_asset_loader.CreateTextData();
                        TortezaMenuData.TutorialData = CsyTutorialData.ParseToDict(s);
                        m_tutorial_data_req_flg = false;
                    }
                }
                else
                {
                    m_tutorial_data_req_flg = false;
                }

            }
            else
            {
                // Chapter routing. 0 and 400 show the skip dialog for the live or rhythm tutorial.
                // 100 and 500 go to flow 11 in live mode 0. 200 and 300 go to 14, and 350 goes to
                // 515 with two select parameters. 600 and 650 go to flow 11 and store 650. Other
                // chapters do nothing here.
                int ntutoNo = TortezaMenuData.GetTutorialChapterNo();
                bool bMove = false;

                if (m_tutorial_dialog_flow == eTutorialDialogFlow.none)
                {
                    if (ntutoNo == 0)
                    {
                        TortezaMetapsManager.TrackEvent("tutorial", "start");

                        //一番始めはスキップのダイアログを出力。
                        m_dialog_manager.SetDialogType(0);
                        m_dialog_manager.SetButtonType(2);
                        m_dialog_manager.SetTitle(0);
                        m_dialog_manager.SetButtonTex(0, 1);
                        m_dialog_manager.SetButtonTex(1, 24);
                        m_dialog_manager.SetTextCanvasParentFalse(true);
                        m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.live_skip_text));
                        m_dialog_manager.Open();
                        m_tutorial_dialog_flow = eTutorialDialogFlow.dialog_wait;

                    }
                    else if (ntutoNo == 100)
                    {
                        TortezaMenuData.LiveMode = 0;
                        m_next_flow_no = 11;

                        bMove = true;
                    }
                    else if (ntutoNo == 200)
                    {
                        m_next_flow_no = 14;

                        bMove = true;

                    }
                    else if (ntutoNo == 300)
                    {
                        m_next_flow_no = 14;

                        bMove = true;
                    }
                    else if (ntutoNo == 350)
                    {
                        m_next_flow_no = 515;
                        TortezaMenuData.SetSelectParam(3, 11);
                        TortezaMenuData.SetSelectParam(0, 12);

                        bMove = true;

                    }
                    else if (ntutoNo == 400)
                    {
                        //一番始めはスキップのダイアログを出力。
                        m_dialog_manager.SetDialogType(0);
                        m_dialog_manager.SetButtonType(2);
                        m_dialog_manager.SetTitle(0);
                        m_dialog_manager.SetButtonTex(0, 1);
                        m_dialog_manager.SetButtonTex(1, 24);
                        m_dialog_manager.SetTextCanvasParentFalse(true);
                        m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.rhythm_skip_text));
                        m_dialog_manager.Open();
                        m_tutorial_dialog_flow = eTutorialDialogFlow.dialog_wait;

                    }
                    else if (ntutoNo == 500)
                    {
                        TortezaMenuData.LiveMode = 0;
                        m_next_flow_no = 11;
                        bMove = true;
                    }
                    else if (ntutoNo == 600 || ntutoNo == 650)
                    {
                        TortezaMenuData.LiveMode = 0;
                        m_next_flow_no = 11;
                        TortezaMenuData.SetTutorialChapterNo(650);
                        bMove = true;

                    }

                }
                else if (m_tutorial_dialog_flow == eTutorialDialogFlow.dialog_wait)
                {
                    // Button 0 plays the tutorial and any other button skips it. The dialog is
                    // then destroyed because auto delete is off.
                    if (m_dialog_manager.IsClose())
                    {
                        if (m_dialog_manager.GetTouchResult() == 0)
                        {
                            m_tutorial_dialog_flow = eTutorialDialogFlow.tutorial_live;

                        }
                        else
                        {
                            //スキップ
                            m_tutorial_dialog_flow = eTutorialDialogFlow.tutorial_skip;
                        }

                        m_dialog_manager.DestroyDialog();

                    }
                }
                else if (m_tutorial_dialog_flow == eTutorialDialogFlow.tutorial_live)
                {
                    //SkipかLiveにいく場合
                    int j;

                    //ここからはリズムとファンイは選択に応じたゲーム説定を行う
                    int[] patternOpList = new int[]
                        {
                            3, //上下上下ボタン
                            4, //左右左右ボタン
                            0, //左右二つ＆スワイプ
                            1, //上下二つ＆スワイプ
                            2, //矢印右左スワイプ
                        };

                    //---------------------------------------------------
                    //現在選択しているゲームオプションを取る
                    //---------------------------------------------------
                    CsyGameSettings opSet = new CsyGameSettings();
                    CsyGameSettings nowOpSet = TortezaMenuData.GetGameOption();

                    opSet.NoteSpeedLive = nowOpSet.NoteSpeedLive;
                    opSet.NoteSpeedRhythm = nowOpSet.NoteSpeedRhythm;
                    opSet.IconDesignLive = nowOpSet.IconDesignLive;
                    opSet.IconDesignRhythm = nowOpSet.IconDesignRhythm;
                    opSet.ComboDisplayPositionLive = nowOpSet.ComboDisplayPositionLive;
                    opSet.ComboDisplayPositionRhythm = nowOpSet.ComboDisplayPositionRhythm;
                    opSet.RatingDisplayPositionLive = nowOpSet.RatingDisplayPositionLive;
                    opSet.RatingDisplayPositionRhythm = nowOpSet.RatingDisplayPositionRhythm;
                    opSet.SkillActivationDisplayLive = nowOpSet.SkillActivationDisplayLive;
                    opSet.SkillActivationDisplayRhythm = nowOpSet.SkillActivationDisplayRhythm;
                    opSet.CallDisplay = nowOpSet.CallDisplay;
                    opSet.Chime = nowOpSet.Chime;
                    opSet.NoteDirection = nowOpSet.NoteDirection;
                    opSet.GUIPattern = patternOpList[nowOpSet.GUIPattern];

                    //ポジション
                    TortezaMenuData.GameOptionPatternType = opSet.GUIPattern;
                    // Offsets are stored six per pattern and indexed with the saved pattern rather
                    // than the mapped one. Saved pattern 2 takes ButtonOffsets[12] to [17].
                    Vector3[] bootIconBase = new Vector3[6];

                    for (j = 0; j < 6; j++)
                    {
                        idx = j + 6 * nowOpSet.GUIPattern;
                        bootIconBase[j] = nowOpSet.ButtonOffsets[idx];
                    }
                    opSet.ButtonOffsets = bootIconBase;


                    // The live tutorial builds a six-slot deck in which only slot 0 holds a card.
                    // Leader and sub-leader are left null.
                    if (ntutoNo == 0)
                    {
                        //渋谷編

                        opSet.TutorialMode = eTutorialMode.LIVE;

                        TortezaMenuData.LiveGameMode = 0;

                        CsyDeck nowDeck;
                        CsyCard nowCard;
                        Card cd;
                        CsyCardSkill cardSkil;
                        SkillLv skillLv;

                        nowDeck = new CsyDeck();

                        TortezaCardList cardMasterList = TortezaCardListAsset.GetCardList();

                        //３年生編カードで固定
                        int[] _3NensyaCard = new int[]
                        {
                            133,//↑スマイル
                            134,//→コーラル
                            135,//←ラブリー
                            136,//↓クール
                            137,//○パッション
                            138,//□ピュア
                        };

                        // The card comes from the leader color of deck 1, used as an index into
                        // the six fixed card ids.
                        int useCard = _3NensyaCard[TortezaMenuData.GetDeckLeaderColorNo(1)];

                        nowDeck.Card = new CsyCard[6];
                        for (i = 0; i < 6; i++)
                        {
                            if (i == 0)
                            {

                                nowCard = new CsyCard();
                                cd = TortezaMenuData.GetCardListData2(useCard);

                                nowCard.BaseHp = 1000.0f;
                                // Card sprites are indexed from zero, so card id 133 uses sprite
                                // 132.
                                nowCard.CardSprite = cardMasterList.GetCardSprite(useCard - 1);

                                if (cd.skillId > 0)
                                {
                                    cardSkil = new CsyCardSkill();

                                    // Only the level-1 entry of the card's skill supplies the
                                    // condition, effect, rate, duration and activation values.
                                    skillLv = cd.skill.skillLvList.Find(delegate (SkillLv data)
                                    {
                                        return (data.lv == 1);  //1レベル目
                                    });
                                    cardSkil.ConditionTypeId = cd.skill.conditionType;
                                    cardSkil.EffectType = (eSkillEffect)cd.skill.type;
                                    cardSkil.ConditionValue = (float)skillLv.value1;
                                    cardSkil.EffectValue = (float)skillLv.value2;
                                    cardSkil.Rate = (float)skillLv.value3;
                                    cardSkil.Duration = (float)skillLv.actionTime;
                                    cardSkil.ActivationLimit = skillLv.count;

                                    nowCard.Skill = cardSkil;
                                }
                                else
                                {
                                    nowCard.Skill = null;
                                }

                            }
                            else
                            {
                                nowCard = null;
                            }

                            nowDeck.Card[i] = nowCard;
                        }
                        nowDeck.Leader = null;
                        nowDeck.SubLeader = null;

                        CsySolvario.SetupLiveData(null, null, nowDeck, null);

                        int playNum = 1;
                        int playColor;

                        //ペンライトカラーをもらう。
                        Color lightColor;

                        // The leader penlight uses deck 1's leader color. The crowd list uses the
                        // saved favorite colors, or the leader color alone when there is no list.
                        playColor = TortezaMenuData.GetDeckLeaderColorNo(playNum);
                        lightColor = CsySolvario.sPenlightDefaultColor[playColor];
                        CsySolvario.LiveData.PenlightColorLeader = lightColor;

                        List<Color> lightList = new List<Color>();
                        int[] colorList = TortezaMenuData.GetOshiNoList();
                        int num = 0;
                        if (colorList != null)
                        {
                            num = colorList.Length;
                            for (i = 0; i < num; i++)
                            {
                                lightColor = CsySolvario.sPenlightDefaultColor[colorList[i]];
                                lightList.Add(lightColor);
                            }
                        }
                        else
                        {
                            lightList.Add(lightColor);
                        }
                        CsySolvario.LiveData.PenlightColorList = lightList;

                        CsySolvario.LiveData.PlayMode = ePlayMode.LIVE;
                    }
                    else if (ntutoNo == 400)
                    {
                        //リズムゲームを呼ぶ所

                        CsySolvario.SetupLiveData(null, null, null, null);

                        opSet.TutorialMode = eTutorialMode.RHYTHM;

                        CsySolvario.LiveData.PlayMode = ePlayMode.LIVE;
                        TortezaMenuData.LiveGameMode = 1;
                    }

                    //セット
                    CsySolvario.GameSettings = opSet;

                    // Flow 10000 starts the prepared game. m_mode 5 goes straight to the exit
                    // phase and the menus stay disabled, unlike the bMove path below.
                    m_next_flow_no = 10000;

                    m_out_wait_flg = true;
                    m_mode = 5;
                }
                else if (m_tutorial_dialog_flow == eTutorialDialogFlow.tutorial_skip)
                {
                    m_next_flow_no = 11;
                    TortezaMenuData.LiveMode = 0;
                    bMove = true;

                }

                //---------------------------------------------------
                //ここからはチュートリアルモードは使わない
                //---------------------------------------------------
                if (bMove)
                {
                    m_out_wait_flg = true;

                    m_main_menu.TopMenuEnable(true);
                    m_main_menu.BottomMenuEnable(true);
                    m_main_menu.OpenDisable(false);

                    m_mode = 5;
                }
            }
        }

        return;
    }

    /// <summary>
    /// 看板開いてボタンを持たない状態を作る。
    /// </summary>
    protected override void InAnimeWaitCalc()
    {
        // GetResponseResult is treated as negative while pending, 0 on failure and positive on
        // success. HitCheck runs here only to consume touches during opening.
        int nRet;
        nRet = m_connect.GetResponseResult();
        bool b;
        b = false;

        //タッチ結果をクリア
        HitCheck();

        //経過時間加算
        m_load_time_limit += Time.deltaTime;

        //バナーロードを待つ
        b = LoadBannerCalc();

        if (m_response_flow == (int)eResponseFlow.none)
        {
            if (m_init_response_stat == eInitResponse.home_response)
            {
                if (nRet >= 0)
                {
                    m_response_flg = false;

                    if (nRet == 0)
                    {
                        m_dialog_manager.SetAutoDeleteFlg(false);
                        m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error, true, string.Empty);
                        m_dialog_manager.Open();
                        m_response_flow = (int)eResponseFlow.response_error;
                        return;
                    }

                    m_home_response = TortezaMenuData.GetHomeResponse();

                    // The present count and event table are filled only on success. The event-list
                    // request is sent either way.
                    if (m_home_response.success == true)
                    {
                        //新ユーザーBOX数の取得
                        SetPresentNum(m_home_response.userBoxCount);

                        m_not_end_event_flg = CreateEventTable();
                    }

                    m_init_response_stat = eInitResponse.event_response;
                    m_connect.EventListResponse();
                    m_response_flg = true;
                }
            }
            else if (m_init_response_stat == eInitResponse.event_response)
            {
                if (nRet >= 0)
                {
                    m_response_flg = false;

                    if (nRet == 0)
                    {
                        m_dialog_manager.SetAutoDeleteFlg(false);
                        m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error, true, string.Empty);
                        m_dialog_manager.Open();
                        m_response_flow = (int)eResponseFlow.response_error;
                        m_init_response_stat = eInitResponse.none;
                        return;
                    }

                    m_init_response_stat = eInitResponse.none;
                }
            }
            else if (b == true)
            {
                int i;

                if (m_btn_base_tbl != null)
                {
                    for (i = 0; i < m_btn_base_tbl.Length; i++)
                    {
                        m_btn_base_tbl[i].Open();
                    }
                }
                if (m_base_tbl != null)
                {
                    for (i = 0; i < m_base_tbl.Length; i++)
                    {
                        m_base_tbl[i].Open();
                    }
                }

                // The notice mark starts on; from the next Calc frame it follows the comparison
                // with home.ini.
                SetRenrakuNum(1);

                SetExtHP(true, true, true);

                for (i = 0; i < m_in_ctrl_obj.Length; i++)
                {
                    m_in_ctrl_obj[i].SetActive(true);
                }

                for (i = 0; i < m_fuki_sp_list.m_sprite_change_list.Length; i++)
                {
                    m_fuki_sp_list.m_sprite_change_list[i].SetSprite(TortezaFlowHome.C_SPRITE_LIST_BOARD_BANNER2);
                }

                // Buttons stay disabled until Calc sees the avatar reach normal_motion.
                ButtonHitEnable(false);
                m_btn_solvario_anim.SetBtnAdvancedEnabled(false);
                for (i = 0; i < m_btn_base_tbl.Length; i++)
                {
                    m_btn_base_tbl[i].SetBtnAdvancedEnabled(false);
                }

                // Hands the board opening animation to Calc.
                m_anim_waitMode = eStartAnimWaitMode.eMasdterOpenEnd;

                // Starts a wipe out only if no wipe is already playing.
                if (m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.none)
                {
                    m_wipe_manager.WipeOutPlay();
                }

                m_mode = 3;

            }

        }
        else
        {
            // On retry the home request is resent and the whole chain restarts. Otherwise the
            // screen leaves for the previous flow.
            if (m_dialog_manager.IsClose() == true)
            {
                if (m_dialog_manager.GetTouchResult() == 0)
                {
                    m_connect.HomeResponse();
                    m_response_flg = true;

                    m_init_response_stat = eInitResponse.home_response;
                }
                else
                {
                    //ホームじゃなかったら、前の画面あるからそこへ。
                    m_next_flow_no = m_prev_flow_no;
                    m_out_wait_flg = true;
                    m_mode = 5;
                    m_model_mode = (int)eModelMode.out_rot_init;

                }

                m_response_flow = (int)eResponseFlow.none;
                m_dialog_manager.DestroyDialog();
            }
        }

        return;
    }

    /// <summary>
    /// 看板閉じるアニメ始め。
    /// </summary>
    protected override void OutAnimeStartCalc()
    {
        // Runs until the button animations, any board rotation and the avatar's walk-off have all
        // finished. ModelCalc is driven from here because Calc no longer runs. TitleClose is
        // called every frame of this phase.
        if (TortezaMenuData.TutorialFlg == false && TortezaMenuData.TutorialLocalFlg == false)
        {
            int i;
            bool bFlg;

            bFlg = true;

            //ボタンアニメーション終了後
            for (i = 0; i < m_btn_base_tbl.Length; i++)
            {
                if (m_btn_base_tbl[i].IsFixAnim() == true)
                {
                    bFlg = false;
                }
            }

            if (m_board_anime_mode == 1 || m_board_anime_mode == 2)
            {
                bFlg = false;

                // A rotation still playing blocks the exit; when it stops, the page textures are
                // applied and the exit can proceed in the same frame.
                if (m_ae_tbl[C_AE_TBL_ROT].IsPlaying() == false)
                {
                    SetBannerTex();

                    m_obj_tbl[(int)eObjTbl.rot_wait].SetActive(true);
                    m_obj_tbl[(int)eObjTbl.rot_act01].SetActive(false);

                    m_board_anime_mode = 0;

                    bFlg = true;
                }
            }

            //モデルコントロール
            ModelCalc();
            if (m_model_mode != (int)eModelMode.end)
            {
                bFlg = false;
            }

            if (bFlg == true)
            {
                m_wipe_manager.SetWipeInEnable(true);
                m_wipe_manager.WipeInPlay();
                m_mode = 6;
            }

            //メイン側のホーム画面消去
            TitleClose();
        }
        else
        {
            // In the tutorial there is no board or avatar, so the exit phase ends at once.
            m_mode = 6;
        }


        return;
    }

    /// <summary>
    /// 看板、持つボタンを閉じるまで待つ。
    /// </summary>
    protected override void OutAnimeWaitCalc()
    {
        //タッチ結果をクリア
        HitCheck();

        if (TortezaMenuData.TutorialFlg == false && TortezaMenuData.TutorialLocalFlg == false)
        {
            // The model is released only after both the wipe and the main menu's close animation
            // have finished.
            if (m_wipe_manager.IsWipeAnime() == false && m_main_menu.IsClosePlaying() == false)
            {
                //モデル開放
                m_model_manager.ModelDelete();

                m_in_out.Close();
                m_out_wait_flg = false;
                m_mode = 7;
            }
        }
        else
        {
            // In the tutorial, a pending connection request and then the present box's result must
            // both be non-negative before the screen ends. With no request outstanding, nRet
            // starts at 0 and only the box is checked.
            int nRet = 0;
            if (m_response_flg == true)
            {
                nRet = m_connect.GetResponseResult();
            }

            if (nRet == 0)
            {
                nRet = m_present_box.GetResponseResult();
            }

            if (nRet >= 0)
            {
                m_out_wait_flg = false;
                m_mode = 7;
            }
        }

        return;
    }

    /// <summary>
    /// Per-frame main logic. It runs the relogin check, automatic web views and opening animation
    /// steps, then returns early while a web view is open or the relogin dialog is waiting. After
    /// that it updates badges and the flick, then runs the normal board and buttons branch or the
    /// present branch.
    /// </summary>
    protected override void Calc()
    {
        int i;
        int result;
        int wk;
        int wk2;
        int no;
        bool bNext = false;

        //ログイン復活判定のチェック
        ReloginCheck();

        // メッセージが表示されてないなら
        if (!m_relogin_flg)
        {
            //チュートリアル用WebView
            TutorialWebView();
            //告知WebView
            AutoWebView();
        }

        // Opening animation: the board rotates once, the first page textures are applied when it
        // stops, and the buttons and bubble come up once the avatar reaches normal_motion.
        if (m_anim_waitMode == eStartAnimWaitMode.eMasdterOpenEnd)
        {
            m_obj_tbl[(int)eObjTbl.rot_wait].SetActive(false);
            m_obj_tbl[(int)eObjTbl.rot_act01].SetActive(true);
            m_ae_tbl[C_AE_TBL_ROT].Play();
            m_board_anime_mode = 1;
            m_anim_waitMode = eStartAnimWaitMode.eOpen;

        }
        else if (m_anim_waitMode == eStartAnimWaitMode.eOpen)
        {
            if (m_ae_tbl[C_AE_TBL_ROT].IsPlaying() == false)
            {
                SetBannerTex();

                m_obj_tbl[(int)eObjTbl.rot_wait].SetActive(true);
                m_obj_tbl[(int)eObjTbl.rot_act01].SetActive(false);
                m_board_anime_mode = 0;

                m_anim_waitMode = eStartAnimWaitMode.eModelWait;
            }
        }
        else if (m_anim_waitMode == eStartAnimWaitMode.eModelWait)
        {
            if (m_model_mode == (int)eModelMode.normal_motion)
            {
                //看板上のボタンもチェックしたいので、HomeでのHit判定中はBtnHitをを切っている
                ButtonHitEnable(true);
                m_btn_solvario_anim.SetBtnAdvancedEnabled(true);
                for (i = 0; i < m_btn_base_tbl.Length; i++)
                {
                    m_btn_base_tbl[i].SetBtnAdvancedEnabled(true);
                }

                // The bubble opens here only if a motion already requested it before the avatar
                // was ready.
                if (m_avatar_fuki_stat == eAvatar_Fuki_Stat.eOpen)
                {
                    m_avatar_fuki.Open();
                    m_avatar_fuki.SetText(m_test_serifu[m_avatar_fuki_idx]);
                }

                m_anim_waitMode = eStartAnimWaitMode.eEnd;
            }
        }

        //特設WebView操作中
        if (m_web_flg == true)
        {
            // While a web view is open, touches are consumed, the buttons stay disabled and a
            // running board rotation is still completed, and then the frame ends.
            HitCheck();
            if (m_web_view.GetView() == false)
            {
                m_web_flg = false;
                //看板上のボタンもチェックしたいので、HomeでのHit判定中はBtnHitをを切っている
                ButtonHitEnable(true);
                // When the web view closes with the speech bubble open, every button except index
                // 0 is switched off again, as in MelronorButton.
                if (m_hukidasi_mode == 1)
                {
                    // Keeps the speech bubble's modal state: only button 0 stays live while it is
                    // open.
                    for (i = 1; i < m_button_adv_tbl.Length; i++)
                    {
                        if (m_button_adv_tbl[i] != null)
                        {
                            m_button_adv_tbl[i].Enabled = false;
                        }
                    }
                }

                wk = m_web_view.GetReturnVal();
                // The view's return value picks the next flow. 1 and 2 go to flow 402 with the
                // page flag set or cleared. 3 goes to 14, 4 to 462, 5 to the event top flow and 6
                // to flow 11 live. Cases 1, 2, 4 and 5 also pass the view's event value as JumpId.
                // Other values stay on home.
                switch (wk)
                {
                    case 1:
                        m_next_flow_no = 402; //カードガチャリスト
                        TortezaMenuData.CardGachaPageFlg = true;    ///false が　スター
                        m_out_wait_flg = true;

                        m_model_mode = (int)eModelMode.out_rot_init;

                        //--------------------------------
                        wk2 = m_web_view.GetEventVal();
                        TortezaMenuData.JumpId = wk2;

                        break;
                    case 2:
                        m_next_flow_no = 402; //カードガチャリスト
                        TortezaMenuData.CardGachaPageFlg = false;   //true が　カード
                        m_out_wait_flg = true;

                        m_model_mode = (int)eModelMode.out_rot_init;

                        //--------------------------------
                        wk2 = m_web_view.GetEventVal();
                        TortezaMenuData.JumpId = wk2;

                        break;
                    case 3:
                        m_next_flow_no = 14;
                        m_out_wait_flg = true;

                        m_model_mode = (int)eModelMode.out_rot_init;

                        break;
                    case 4:
                        //Hp3へ
                        m_next_flow_no = 462;
                        m_out_wait_flg = true;

                        m_model_mode = (int)eModelMode.out_rot_init;

                        //--------------------------------
                        wk2 = m_web_view.GetEventVal();
                        TortezaMenuData.JumpId = wk2;

                        break;
                    case 5:
                        //イベントトップ遷移（リストにジャンプ）
                        no = m_web_view.GetEventVal();

                        m_next_flow_no = TortezaMenuData.EventTopFlowNo;

                        m_out_wait_flg = true;
                        m_model_mode = (int)eModelMode.out_rot_init;

                        TortezaMenuData.JumpId = no;

                        break;
                    case 6:
                        //ライブへ
                        m_next_flow_no = 11;
                        TortezaMenuData.LiveMode = 0;
                        m_out_wait_flg = true;

                        m_model_mode = (int)eModelMode.out_rot_init;
                        break;
                    case 7:
                        //WebView表示 TortezaWebViewで終了
                        break;

                    default:
                        break;
                }

            }
            else
            {
                ButtonHitEnable(false);
                if (m_board_anime_mode == 1 || m_board_anime_mode == 2)
                {
                    if (m_ae_tbl[C_AE_TBL_ROT].IsPlaying() == false)
                    {
                        SetBannerTex();

                        m_obj_tbl[(int)eObjTbl.rot_wait].SetActive(true);
                        m_obj_tbl[(int)eObjTbl.rot_act01].SetActive(false);

                        m_board_anime_mode = 0;
                    }
                }

                return;

            }
        }



        if (m_relogin_flg == true)
        {
            // Once the relogin dialog closes, the screen leaves for flow 1. Until then nothing
            // below runs this frame.
            if (m_dialog_manager.IsClose() == true)
            {
                m_dialog_manager.DestroyDialog();
                m_out_wait_flg = true;
                m_next_flow_no = 1;
                m_model_mode = (int)eModelMode.out_rot_init;

                m_mode = 5;
            }

            if (m_out_wait_flg == false)
            {
                return;
            }
        }

        //通知の表示
        no = PlayerPrefs.GetInt(C_RENRAKU_VIEW_NO_TXT);
        // The mark shows while the stored seen number is below home.ini field 1. Stored 3 and
        // field 5 show it; after TouchRenraku stores 5 it hides.
        int.TryParse(m_home_ini_str_tbl[1], out result);
        if (no < result)
        {
            //フラグがオンで表示
            SetRenrakuNum(1);
        }
        else
        {
            //フラグがオフで非表示
            SetRenrakuNum(0);
        }
        
        //プレゼントボックス数の表示
        SetPresentNum(m_home_response.userBoxCount);

        //フリック検知
        m_flick_obj.Calc(false);

        //通常処理
        if (m_ext_flow == (int)eExtFlow.normal)
        {
            // Hit results 0–5 index m_next_tbl, and 9999 returns to the previous flow. Any other
            // non-negative value is ignored.
            result = HitCheck();
            if (result >= 0)
            {
                bNext = false;

                if (result >= 0 && result < 6)
                {
                    m_next_flow_no = m_next_tbl[result];
                    bNext = true;
                }
                else if (result == 9999)
                {
                    m_next_flow_no = m_prev_flow_no;
                    bNext = true;
                }

                if (bNext == true)
                {
                    m_model_mode = (int)eModelMode.out_rot_init;
                    m_out_wait_flg = true;

                    //イベント継続中の場合はイベントトップへ遷移する
                    if (m_home_response.eventList != null && m_home_response.eventList.Count > 0
                        && m_next_flow_no == 11 && m_not_end_event_flg == true
                        && TortezaMenuData.EventTopFlowNo > 0)
                    {
                        m_next_flow_no = TortezaMenuData.EventTopFlowNo;
                        TortezaMenuData.EventPageNo = 0;    //遷移後はイベントのカテゴリ1ページ目に戻る
                        m_out_wait_flg = true;
                    }

                }
            }

            //画像の回転状況
            if (m_board_anime_mode == 1 || m_board_anime_mode == 2)
            {
                if (m_ae_tbl[C_AE_TBL_ROT].IsPlaying() == false)
                {
                    SetBannerTex();

                    m_obj_tbl[(int)eObjTbl.rot_wait].SetActive(true);
                    m_obj_tbl[(int)eObjTbl.rot_act01].SetActive(false);

                    m_board_anime_mode = 0;
                }
            }

            //回転時間カウント
            if (m_light_num > 0)
            {
                m_board_rotate_timer -= Time.deltaTime;
                if (m_board_rotate_timer <= 0)
                {
                    LightArrow(1);
                }
            }


            //フリック反応したら切り替え動作
            if (m_flick_obj.GetFlickFlg() == true)
            {
                //フリック開始した位置のライトポジを記録
                if(m_flick_obj.GetFlickDownFlg() == true)
                {
                    // Recorded when the finger goes down, so the checks below know whether this
                    // flick has already turned the page.
                    m_light_pos_first = m_light_pos;
                }
                
                //左に入力してなければだめ
                if(m_flick_obj.GetFlickDirFlg() == PelsanexFlickArea.eFlickDir.eLeftEnd)
                {
                    //位置割り出し
                    Vector2 flickMove;
                    float banner_offset;

                    flickMove = m_flick_obj.GetMoveVector();

                    //バナー押し出し量に対する比率
                    banner_offset = flickMove.y / m_banner_size_y;
                    
                    //動かし終わるまで
                    if(banner_offset >= 1.0f)
                    {
                        m_touch_move_stat = eTouchBoardMove.eMove;

                    }
                }
                
                //ポジションが切り替わっていなければだめ
                if (m_flick_obj.IsFlickHight()
                    && m_light_pos == m_light_pos_first)
                {
                    if (m_flick_obj.IsFlickUp())
                    {
                        LightArrow(0);
                    }
                    else
                    {
                        LightArrow(1);
                    }
                }
            }
            
            //モデルコントロール
            ModelCalc();
        }
        //プレゼントボックス処理
        else if (m_ext_flow == (int)eExtFlow.present)
        {
            if (m_response_flow == (int)eResponseFlow.none)
            {
                // bReq collects every reason to close the box this frame: a permitted back press,
                // or the box count reaching zero.
                bool bReq = false;

                //ボックスのコントロール実行
                m_present_box.CallCalc();

                //プレゼントボックスの効果音
                int sndCnt = m_present_box.GetPlaySoundId();
                // -1 means no sound; any other value is cast to a sound-effect id.
                if(sndCnt != -1)
                {
                    m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip((TortezaAudioClipTbl.eAudioClipSE)sndCnt),false);
                }

                wk = HitCheck();
                if (wk >= 0)
                {
                    bNext = false;

                    if (wk >= 0 && wk < 6)
                    {
                        m_next_flow_no = m_next_tbl[wk];
                        bNext = true;
                    }
                    else if (wk == 9999 && m_present_box.CheckBackOk() == true)
                    {
                        bReq = true;
                    }

                    if (bNext == true)
                    {
                        m_present_box.Close();
                        m_main_menu.SetTitleBarZ(0);

                        m_model_mode = (int)eModelMode.out_rot_init;
                        m_out_wait_flg = true;
                    }


                }

                //新ボックスの数に変化があれば表示を更新
                if (m_present_box.GetBoxNum() >= 0)
                {
                    m_home_response.userBoxCount = m_present_box.GetBoxNum();

                    if(m_home_response.userBoxCount == 0)
                    {
                        bReq = true;
                    }
                }

                //新ボックスが0になってたら帰る
                if (bReq == true)
                {
                    m_present_box.Close();
                    m_main_menu.SetTitleBarZ(0);

                    m_ext_flow = (int)eExtFlow.normal;
                }

            }
            else if (m_response_flow == (int)eResponseFlow.response_start)
            {
                //プレゼントのレスポンスが返ってきて、プレゼントボックスが受け渡せるまで
                m_connect.UserBoxListResponse();
                m_response_flg = true;
                m_response_flow = (int)eResponseFlow.response_wait;
            }
            else if (m_response_flow == (int)eResponseFlow.response_wait)
            {
                result = m_connect.GetResponseResult();
                if (result >= 0)
                {
                    m_response_flg = false;

                    if (result == 0)
                    {
                        m_response_flow = (int)eResponseFlow.response_error;

                        m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error, true, string.Empty);
                        m_dialog_manager.Open();
                    }
                    else if (result == 1)
                    {
                        // The title bar is pushed back so the open box draws over it. Closing the
                        // box restores it to 0.
                        m_main_menu.SetTitleBarZ(-800f);

                        m_present_box.Open();
                        m_response_flow = (int)eResponseFlow.none;
                    }
                }
            }
            else if (m_response_flow == (int)eResponseFlow.response_error)
            {
                // After a failed box request, closing the error dialog returns to the normal
                // branch without opening the box.
                if (m_dialog_manager.IsClose() == true)
                {
                    m_ext_flow = (int)eExtFlow.normal;

                    m_dialog_manager.DestroyDialog();
                }
            }
        }

        return;
    }

    //ホーム画面でタッチした結果を出力
    private int HitCheck()
    {
        // Scans the first seven hit sources and returns the first non-negative hit number, or -1
        // when none is set. Callers that ignore the result call it to consume touches.
        int i;
        int wk = -1;

        for (i = 0; i < 7; i++)
        {
            int result;
            result = m_main_btn_scr[i].GetHitNo();
            if (result >= 0)
            {
                wk = result;
                break;
            }
        }

        return wk;
    }

    //指定座標のタッチIDを取得
    private int HitCheck2(Vector3 pos)
    {
        // Converts the screen point to world space with m_tar_cam. If any 2D collider overlaps it,
        // a downward raycast from that point picks the object whose TortezaTouchId number is
        // returned. Returns -1 when nothing is hit or the hit object has no TortezaTouchId.
        int o = -1;
        TortezaTouchId id = null;

        Vector2 vec = m_tar_cam.ScreenToWorldPoint(pos);
        Collider2D hit = Physics2D.OverlapPoint(vec);
        if (hit)
        {
            RaycastHit2D col = Physics2D.Raycast(vec, -Vector2.up);
            if (col)
            {
                id = col.collider.gameObject.GetComponent<TortezaTouchId>();
                if (id != null)
                {
                    o = id.No;
                }
            }
        }

        return o;
    }

    //吹き出しイベント
    public void MelronorButton()
    {
        // Toggles the speech bubble. Opening it disables every button except index 0 and plays the
        // OK sound. Closing it enables all buttons again and plays the cancel sound.
        int i;

        if (m_hukidasi_mode == 0)
        {
            //吹き出し開く

            m_gui_base_btn_tbl[0].Open();
            m_hukidasi_mode = 1;

            //フキダシ開くとボタン効かなくする処理
            for (i = 1; i < m_button_adv_tbl.Length; i++)
            {
                if (m_button_adv_tbl[i] != null)
                {
                    m_button_adv_tbl[i].Enabled = false;
                }
            }

            m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

        }
        else
        {
            //吹き出し閉じる

            m_gui_base_btn_tbl[0].Close();
            m_hukidasi_mode = 0;

            //ボタンを戻す
            ButtonHitEnable(true);

            m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_cancel), false);
        }

        return;
    }

    public void ButtonHitEnable(bool flg)
    {
        int i;

        // Null entries are skipped so the table can contain empty slots.
        for (i = 0; i < m_button_adv_tbl.Length; i++)
        {
            if (m_button_adv_tbl[i] != null)
            {
                m_button_adv_tbl[i].Enabled = flg;
            }
        }
    }

    // バナーからURLオープン
    private void MelronorExtPage1()
    {
        // Ignored once a leave has been requested. Otherwise the page opens in the in-app web view
        // with a single close button, and m_web_flg makes Calc wait for it to close.
        if (m_out_wait_flg == true)
        {
            return;
        }

        m_web_view.SetBaseURL(string.Empty, false);
        m_web_view.SetURL("https://fanclub.example/fanclub/");
        m_web_view.SetButtonNum(1, true);
        m_web_view.SetText(0, TortezaTextTable.GetText(eTextTbl.close));
        m_web_view.Open();
        ButtonHitEnable(false);
        m_web_flg = true;
    }

    // バナーからURLオープン
    private void MelronorExtPage2()
    {
        if (m_out_wait_flg == true)
        {
            return;
        }

        m_web_view.SetBaseURL(string.Empty, false);
        m_web_view.SetURL("https://fc.shop.example/");
        m_web_view.SetButtonNum(1, true);
        m_web_view.SetText(0, TortezaTextTable.GetText(eTextTbl.close));
        m_web_view.Open();
        ButtonHitEnable(false);
        m_web_flg = true;
    }

    // bannerからURLオープン
    private void MelronorExtUrlPage(int type)
    {
        // Every type value selects the same address. The page opens in the system browser rather
        // than the web view, so m_web_flg is not set; MelronorButton then toggles the bubble.
        string str;
        str = string.Empty;

        if (m_out_wait_flg == true)
        {
            return;
        }

        switch (type)
        {
            case 0:
                //「アメブロに移動する」ボタン
                str = "http://blog.example/team-page/";
                break;
            case 1:
                //「詳細へ」ボタン
                str = "http://blog.example/team-page/";
                break;
            default:
                //「詳細へ」ボタン
                str = "http://blog.example/team-page/";
                break;
        }
        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

        UnityEngine.Application.OpenURL(str);

        MelronorButton();
    } // MelronorExtUrlPage


    //プレゼント開く
    private void TouchPresent()
    {
        // The present flow starts only when the home response reports boxes. The OK sound plays
        // either way.
        if (m_out_wait_flg == true)
        {
            return;
        }

        if (m_home_response.userBoxCount > 0)
        {
            //プレゼントの取得
            m_response_flow = (int)eResponseFlow.response_start;
            m_ext_flow = (int)eExtFlow.present;
        }


        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
    }

    //告知開く
    private void TouchRenraku()
    {
        if (m_out_wait_flg == true)
        {
            return;
        }

        // ActiveInvite selects which of the two local news pages opens.
        if (!TortezaMenuData.ActiveInvite)
        {
            m_web_view.SetURL("WebView/NewsList_apply.html");
        }
        else
        {
            m_web_view.SetURL("WebView/NewsList.html");
        }
        m_web_view.SetButtonNum(1, false);
        m_web_view.SetText(0, TortezaTextTable.GetText(eTextTbl.close));
        m_web_view.SetButtonClose(true);
        m_web_view.Open();

        int num;
        // The seen notice number only ever rises, so reopening an older list cannot bring the mark
        // back.
        int.TryParse(m_home_ini_str_tbl[1], out num);

        int val = PlayerPrefs.GetInt(C_RENRAKU_VIEW_NO_TXT);
        if (num > val)
        {
            PlayerPrefs.SetInt(C_RENRAKU_VIEW_NO_TXT, num);
        }

        m_web_flg = true;

        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
    }

    private void TouchBanner(int no)
    {
        int wk;
        int wk2;
        int i;

        if (m_out_wait_flg == true)
        {
            return;
        }

        // Page slots map to view numbers: page 1 with no 1 gives view_no 3. The row with that view
        // number is then searched for.
        wk = m_light_pos*2+no;
        wk2 = -1;
        for (i = 0; i < m_home_banner_text_num; i++)
        {
            if (wk == m_banner_str_tbl[i].view_no)
            {
                wk2 = i;
                break;
            }
        }

        if (wk2 >= 0)
        {
            // A link containing "http" anywhere opens in the system browser; any other value is
            // loaded in the in-app web view. When no row matches, only the sound plays.
            if (m_banner_str_tbl[wk2].url.IndexOf("http") >= 0)
            {
                UnityEngine.Application.OpenURL(m_banner_str_tbl[wk2].url);

            }
            else
            {
                    m_web_view.SetURL(m_banner_str_tbl[wk2].url);
                    m_web_view.SetButtonNum(1, false);
                    m_web_view.SetText(0, TortezaTextTable.GetText(eTextTbl.close));
                    m_web_view.SetButtonClose(true);
                    m_web_view.Open();
                    m_web_flg = true;
            }
        }


        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

    } // TouchBanner

    //チュートリアル用WebViewの呼び出し
    private void TutorialWebView()
    {
        string no;
        // Uses the home entry of the tutorial web view flags. Once set, the page is not opened
        // again here.
        TortezaMenuData.eTutorialInitFlg flg = TortezaMenuData.eTutorialInitFlg.home;

        bool infoview = TortezaMenuData.GetTutorialWebview(flg);

        // The tutorial page opens once, the first time home is reached with no web view open, and
        // is then marked as seen in TortezaMenuData.
        if (!m_web_flg && !infoview)
        {
            no = TortezaMenuData.GetTutorialUrl(flg);
            m_web_view.SetURL(no);
            m_web_view.SetButtonNum(1, false);
            m_web_view.SetText(0, TortezaTextTable.GetText(eTextTbl.close));
            m_web_view.SetButtonClose(true);
            m_web_view.Open();

            m_web_flg = true;

            TortezaMenuData.SetTutorialWebview(flg);

        }
    }
    //告知WebViewの呼び出し
    private void AutoWebView()
    {
        // Once every entry has been checked, the flag in TortezaMenuData stops any further auto views.
        if (TortezaMenuData.AutoWebViewFlg == true)
        {
            return;
        }

        if (m_web_flg == false)
        {
            int i;
            int n;
            string strkey, str;
            int num;
            bool b;

            // One entry is checked per call, and the index advances whether or not it was shown.
            // Once the index passes the end, the global flag stops further checks.
            n = m_auto_view_list.Count;

            if (m_auto_view_no < n)
            {
                strkey = C_AUTO_ID_PARAM + m_auto_view_list[m_auto_view_no].id.ToString();
                num = PlayerPrefs.GetInt(strkey);

                // An entry is shown only with a remaining count above zero, a start time at or
                // before now, and an end time at or after now. An end of MinValue therefore never
                // shows.
                if (num > 0)
                {
                    DateTime start_time
                        = m_auto_view_list[m_auto_view_no].start_time;

                    DateTime end_time
                        = m_auto_view_list[m_auto_view_no].end_time;

                    int diff;
                    b = false;

                    diff = DateTime.Compare(DateTime.Now, start_time);
                    if (diff >= 0)
                    {
                        diff = DateTime.Compare(end_time, DateTime.Now);
                        if (diff >= 0)
                        {
                            i = m_auto_view_list[m_auto_view_no].login_bonus_id;

                            //ログインボーナスIDの条件が無かったら無条件でおけ
                            if (i == 0)
                            {
                                b = true;
                            }
                            else
                            {
                                //ログインボーナスがあったら受け取ったか確認
                                LoginResponse response = TortezaMenuData.GetLoginResponse();
                                if (response != null && response.loginBonusDataLimitedList != null)
                                {
                                    for (int k = 0; k < response.loginBonusDataLimitedList.Count; k++)
                                    {
                                        if (response.loginBonusDataLimitedList[k].loginCountReward.id == i)
                                        {
                                            b = true;
                                            // Setting k to Count leaves the loop once the reward
                                            // is found.
                                            k = response.loginBonusDataLimitedList.Count;
                                        }
                                    }
                                }
                            }

                        }
                    }

                    if (b == true)
                    {
                        // Showing uses up one view: a stored count of 2 becomes 1, and at 0 the
                        // entry is skipped on later launches.
                        num = num - 1;
                        PlayerPrefs.SetInt(strkey, num);

                        str = m_auto_view_list[m_auto_view_no].url;

                        m_web_view.SetURL(str);
                        m_web_view.SetButtonNum(1, false);
                        m_web_view.SetText(0, TortezaTextTable.GetText(eTextTbl.close));
                        m_web_view.SetButtonClose(true);
                        m_web_view.Open();

                        m_web_flg = true;

                    }
                }

                m_auto_view_no++;
                if (m_auto_view_no >= n)
                {
                    TortezaMenuData.AutoWebViewFlg = true;
                }
            }
            else
            {
                TortezaMenuData.AutoWebViewFlg = true;
            }
        }
    }

    private void TouchAvatar()
    {
        if(m_model_mode == (int)eModelMode.normal_motion)
        {

        }
    }

    private void SetLightTbl(int num)
    {
        // Writes one of four fixed orderings of 0 to 4. Any value other than 1, 2 or 3 gives the
        // identity order.
        if (num == 1)
        {
            m_light_obj_tbl[0] = 2;
            m_light_obj_tbl[1] = 0;
            m_light_obj_tbl[2] = 1;
            m_light_obj_tbl[3] = 3;
            m_light_obj_tbl[4] = 4;
        }
        else if (num == 2)
        {
            m_light_obj_tbl[0] = 1;
            m_light_obj_tbl[1] = 3;
            m_light_obj_tbl[2] = 0;
            m_light_obj_tbl[3] = 2;
            m_light_obj_tbl[4] = 4;
        }
        else if (num == 3)
        {
            m_light_obj_tbl[0] = 1;
            m_light_obj_tbl[1] = 2;
            m_light_obj_tbl[2] = 3;
            m_light_obj_tbl[3] = 0;
            m_light_obj_tbl[4] = 4;
        }
        else if (num == 4)
        {
            m_light_obj_tbl[0] = 0;
            m_light_obj_tbl[1] = 1;
            m_light_obj_tbl[2] = 2;
            m_light_obj_tbl[3] = 3;
            m_light_obj_tbl[4] = 4;
        }
        else
        {
            m_light_obj_tbl[0] = 0;
            m_light_obj_tbl[1] = 1;
            m_light_obj_tbl[2] = 2;
            m_light_obj_tbl[3] = 3;
            m_light_obj_tbl[4] = 4;
        }
    }

    private void LightArrow(int type)
    {
        // Type 0 moves back one page, any other value moves forward, both wrapping. With 3 pages,
        // back from 0 gives (0+3-1)%3 = 2 and forward from 2 gives 0. The new textures are applied
        // later, when the rotation animation stops and a caller runs SetBannerTex.
        if (m_light_num == 0)
        {
            return;
        }
        if (type == 0)
        {
            m_board_anime_mode = 1;
            m_light_pos = (m_light_pos + m_light_num - 1) % m_light_num;
        }
        else
        {
            m_board_anime_mode = 2;
            m_light_pos = (m_light_pos + 1) % m_light_num;
        }

        m_text_tbl[(int)eTextID.banner_cnt].SetText((m_light_pos + 1) + "/" + m_light_num);


        m_obj_tbl[(int)eObjTbl.rot_wait].SetActive(false);
        m_obj_tbl[(int)eObjTbl.rot_act01].SetActive(true);

        if (m_board_anime_mode == 1)
        {
            m_ae_tbl[C_AE_TBL_ROT].ReversePlay();
        }
        else
        {
            m_ae_tbl[C_AE_TBL_ROT].Play();
        }

        // A manual turn also restarts the auto-rotation countdown.
        m_board_rotate_timer = C_BOARD_VIEW_TIMER;

        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.home_board), false);
    }

    private void SetBannerTex()
    {
        // Shows the current page's banners from slots 2p and 2p+1. No banner switches the board
        // backing to sprite 1 and hides both slots; one banner shows only slot 1; two show both.
        // With 3 banners, page 1 has slot 2 = 2 and slot 3 = -1, so one banner appears.
        int next_tex1_num = 0;
        int tex1;
        int tex2;
        int tbl_no;

        tbl_no = m_light_pos * 2;
        tex1 = m_banner_tex_tbl[tbl_no];
        tex2 = m_banner_tex_tbl[tbl_no + 1];

        if (tex1 >= 0)
        {
            next_tex1_num = 1;
            if (tex2 >= 0)
            {
                next_tex1_num = 2;
            }
        }

        if (next_tex1_num == 0)
        {
            m_obj_tbl[(int)eObjTbl.banner_1].SetActive(false);
            m_obj_tbl[(int)eObjTbl.banner_2].SetActive(false);

            m_sprite_list_tbl[C_SPRITE_BOARD].m_sprite_change_list[C_SPRITE_LIST_BOARD_BOARD].SetSprite(1);
        }
        else if (next_tex1_num == 1)
        {
            m_obj_tbl[(int)eObjTbl.banner_1].SetActive(true);
            m_obj_tbl[(int)eObjTbl.banner_2].SetActive(false);

            m_sprite_list_tbl[C_SPRITE_BOARD].m_sprite_change_list[C_SPRITE_LIST_BOARD_BOARD].SetSprite(0);
            m_sprite_list_tbl[C_SPRITE_BOARD].m_sprite_change_list[C_SPRITE_LIST_BOARD_BANNER1].SetSprite(tex1);
        }
        else if (next_tex1_num == 2)
        {
            m_obj_tbl[(int)eObjTbl.banner_1].SetActive(true);
            m_obj_tbl[(int)eObjTbl.banner_2].SetActive(true);

            m_sprite_list_tbl[C_SPRITE_BOARD].m_sprite_change_list[C_SPRITE_LIST_BOARD_BOARD].SetSprite(0);
            m_sprite_list_tbl[C_SPRITE_BOARD].m_sprite_change_list[C_SPRITE_LIST_BOARD_BANNER1].SetSprite(tex1);
            m_sprite_list_tbl[C_SPRITE_BOARD].m_sprite_change_list[C_SPRITE_LIST_BOARD_BANNER2].SetSprite(tex2);
        }
    }

    private void SetRenrakuNum(int num)
    {
        int sprite;
        bool b;
        string str;
        sprite = 0;
        b = false;
        str = "0";

        // Counts of 100 or more are shown as 99, so 150 displays "99". A count of 0 hides the mark
        // and text and selects sprite 0.
        if (num > 0)
        {
            sprite = 1;
            b = true;
            int numVal = num;
            if (numVal >= 100)
            {
                numVal = 99;
            }

            str = numVal.ToString();
        }

        m_obj_tbl[(int)eObjTbl.renraku_new_mark].SetActive(b);
        m_sprite_list_tbl[C_SPRITE_RENRAKU].m_sprite_change_list[C_SPRITE_NEW_OFF].SetSprite(sprite);
        m_text_tbl[(int)eTextID.renraku].SetEnable(b);
        m_text_tbl[(int)eTextID.renraku].SetText(str);

        //ボタンNEWアニメ変更
        m_btn_solvario_anim.ChangeWaitAnim(num);
    }

    private void SetPresentNum(int num)
    {
        bool b;
        string str;
        b = false;
        str = "0";

        // Same 99 cap as the notice count. The box sprite and the present box color follow the
        // leader color of the deck in use.
        if (num > 0)
        {
            b = true;
            int numVal = num;
            if (numVal >= 100)
            {
                numVal = 99;
            }

            str = numVal.ToString();
        }

        m_obj_tbl[(int)eObjTbl.present_new_mark].SetActive(b);
        m_text_tbl[(int)eTextID.present].SetEnable(b);
        m_text_tbl[(int)eTextID.present].SetText(str);

        m_btn_present_anim.BoxSpriteChange(TortezaMenuData.GetDeckLeaderColorNo(TortezaMenuData.UseDeckNo), num);
        m_present_box.SetColor(TortezaMenuData.GetDeckLeaderColorNo(TortezaMenuData.UseDeckNo));

    }

    private void SetExtHP(bool funClub, bool solvarioYa, bool blog)
    {
        bool b;

        b = false;

        // The main mark shows when any flag is set. The HP3 mark follows only the blog flag.
        if (funClub == true)
        {
            b = true;
        }
        if (solvarioYa == true)
        {
            b = true;
        }
        if (blog == true)
        {
            b = true;
        }

        m_obj_tbl[(int)eObjTbl.hp3_new_mark].SetActive(blog);
        m_text_tbl[(int)eTextID.HP3].SetEnable(blog);
        m_obj_tbl[(int)eObjTbl.melronor_new_mark].SetActive(b);
        m_text_tbl[(int)eTextID.solvario].SetEnable(b);

        m_btn_solvario_anim.setNewAnimFlg(b);
    }

    private void ModelCalc()
    {
        // Avatar entry and exit. The model enters at x 650 and walks to x 200 at 800 units/s,
        // about 0.56 s for 450 units. It then turns from y 270 to 180 at 540 deg/s, about 0.17 s.
        // On exit it turns back to 270 at 720 deg/s, then walks to x -750 at 1000 units/s, about
        // 0.95 s for 950 units.
        switch (m_model_mode)
        {
            case (int)eModelMode.loading:
                //チェック
                if (m_model_manager.GetModelLoadComp() == true)
                {
                    m_model_mode = (int)eModelMode.init;
                }
                break;
            case (int)eModelMode.init:
                //初期化

                m_model_pos.Set(650f, -450f, 150f);
                m_model_tar_pos.Set(200f, -450f, 150f);
                m_model_rot.Set(0f, 270f, 0f);
                m_model_tar_rot.Set(0f, 180f, 0f);

                m_model_manager.m_model.transform.localPosition = m_model_pos;
                m_model_manager.m_model.transform.localRotation = Quaternion.Euler(m_model_rot);
                m_model_manager.m_model.SetActive(true);
                m_model_manager.SetDefaultScale(false);
                m_model_manager.PhysicsInit();

                m_model_mode = (int)eModelMode.init_move_wait;
                m_model_timer = 800f;

                break;
            case (int)eModelMode.init_move_wait:
                //特定座標に移動

                m_model_manager.SetFaceMat(0);
                m_model_manager.MotionPlay(1, 0);

                float spd = m_model_timer * Time.deltaTime;
                m_model_manager.m_model.transform.localPosition
                    = Vector3.MoveTowards(m_model_manager.m_model.transform.localPosition, m_model_tar_pos, spd);

                // MoveTowards lands exactly on the target once the remaining distance is within
                // one step, so the exact x comparison ends the walk.
                if (m_model_manager.m_model.transform.localPosition.x == m_model_tar_pos.x)
                {
                    m_model_mode = (int)eModelMode.rotate_wait;
                    m_model_timer = 540f;
                    m_model_manager.MotionPlay(0, 0);
                }

                break;
            case (int)eModelMode.rotate_wait:
                //回転終了

                spd = m_model_timer * Time.deltaTime;
                m_model_manager.m_model.transform.localRotation
                    = Quaternion.Euler(Vector3.MoveTowards(m_model_manager.m_model.transform.localRotation.eulerAngles, m_model_tar_rot, spd));

                // The turn is accepted within one degree of the target on either side.
                if (m_model_manager.m_model.transform.localRotation.eulerAngles.y >= m_model_tar_rot.y - 1f)
                {
                    if (m_model_manager.m_model.transform.localRotation.eulerAngles.y <= m_model_tar_rot.y + 1f)
                    {
                        m_model_manager.m_model.transform.localRotation.eulerAngles.Set(m_model_tar_rot.x, m_model_tar_rot.y, m_model_tar_rot.z);
                        m_model_mode = (int)eModelMode.normal_motion;
                    }
                }

                break;
            case (int)eModelMode.normal_motion:
                //回転終了後
                if (TortezaMenuData.TutorialFlg == false)
                {
                    // Idle motions and bubble lines run only outside the tutorial.
                    AvatarMotionCtrl();
                }

                break;


            case (int)eModelMode.out_rot_init:
                //看板を見る回転初期化

                m_avatar_fuki.Close();

                // Facing 270 again turns the avatar toward the board before it walks off.
                m_model_tar_rot.Set(0f, 270f, 0f); ;
                m_model_mode = (int)eModelMode.out_rot_wait;
                m_model_timer = 720f;
                m_model_manager.MotionPlay(1, 0);

                break;
            case (int)eModelMode.out_rot_wait:
                //看板を見る回転終了

                spd = m_model_timer * Time.deltaTime;
                m_model_manager.m_model.transform.localRotation
                    = Quaternion.Euler(Vector3.MoveTowards(m_model_manager.m_model.transform.localRotation.eulerAngles, m_model_tar_rot, spd));

                //回転終了チェック
                if (m_model_manager.m_model.transform.localRotation.eulerAngles == m_model_tar_rot)
                {
                    m_model_mode = (int)eModelMode.out_init;
                }

                break;
            case (int)eModelMode.out_init:
                //画面から出るように移動

                m_model_tar_pos.Set(-750, -450f, 150f);
                m_model_mode = (int)eModelMode.out_move_wait;
                m_model_timer = 1000f;

                break;
            case (int)eModelMode.out_move_wait:
                //移動終了

                spd = m_model_timer * Time.deltaTime;
                m_model_manager.m_model.transform.localPosition
                   = Vector3.MoveTowards(m_model_manager.m_model.transform.localPosition, m_model_tar_pos, spd);

                if (m_model_manager.m_model.transform.localPosition.x == m_model_tar_pos.x)
                {
                    m_model_mode = (int)eModelMode.end;
                }

                break;
            case (int)eModelMode.end:
                //回転終了後
                break;
            default:
                break;
        }

        return;
    } // ModelCalc


    /// <summary>
    /// home.iniの取得
    /// </summary>
    private void ExtDataLoadCalc()
    {
        // Uses m_asset_loader, not m_asset_loader2. Only the second line of home.ini is kept,
        // split on commas, so the first line is treated as a header.
        if (m_ext_data_flow == (int)eExtDataFlow.none)
        {
            m_asset_loader.FileName = "home.ini";
            m_asset_loader.DownloadTextBundle();
            m_ext_data_flow = (int)eExtDataFlow.load_wait;
        }
        else if (m_ext_data_flow == (int)eExtDataFlow.load_wait)
        {
            if (m_asset_loader.DownloadCompFlg == true)
            {
                string s = m_asset_loader.GetText();

                if (s != null)
                {
                    string[] asset_text = s.Split(new char[] { '\n' });
                    s = asset_text[1].Replace("\r", string.Empty).Replace("\n", string.Empty);
                    m_home_ini_str_tbl = s.Split(new char[] { ',' });
                }
                else
                {
                    // Without text, the table becomes {null, "0"}, so field 1 still parses as 0
                    // and the notice mark stays off.
                    m_home_ini_str_tbl = new string[2];
                    m_home_ini_str_tbl[1] = "0";
                }

                m_ext_data_flow = (int)eExtDataFlow.end;
            }
        }

        // On timeout the same fallback is applied, and the flow is marked ended so
        // InAnimeStartCalc can continue.
        if(m_load_time_limit >= C_LOAD_TIME_LIMIT)
        {
            if (m_ext_data_flow != (int)eExtDataFlow.end)
            {
                m_ext_data_flow = (int)eExtDataFlow.end;

                m_home_ini_str_tbl = new string[2];
                m_home_ini_str_tbl[1] = "0";
            }
        }
        return;
    } // ExtDataLoadCalc


    //バナーの読み込みを行う。
    private bool LoadBannerCalc()
    {
        bool b;
        int i;
        int lopCnt;
        string name;

        // Loads one banner in two calls: the first finds the row for the next view number and
        // requests its asset, and the next polls until the texture is ready. Returns false while
        // work remains, and true straight away when there are no banners or the time limit has
        // passed.
        b = true;

        //バナーが０枚の可能性があるのでチェック
        if (m_banner_view_num <= 0)
        {
            return true;
        }

        //経過時間チェック
        if(m_load_time_limit >= C_LOAD_TIME_LIMIT)
        {
            return true;
        }

        //バナーのロード
        if (m_banner_load_flg == false)
        {
            lopCnt = 0;
            // If no row has the wanted view number, row 0's asset is requested.
            for (i = 0; i < m_home_banner_text_num; i++)
            {
                if (m_banner_load_no == m_banner_str_tbl[i].view_no)
                {
                    lopCnt = i;
                    break;
                }
            }

            name = m_banner_str_tbl[lopCnt].bannar_name;
            
            m_asset_loader.FileName = name;
            m_asset_loader.LocalLoadBundle();
            b = false;
            m_banner_load_flg = true;
        }
        else
        {
            if (m_banner_load_no < m_banner_view_num)
            {
                if (m_asset_loader.GetLoadComp() == true)
                {
                    Texture2D tex = m_asset_loader.CreateTexture2D();
                    // Every banner is cut as a fixed 462 by 128 rectangle from the texture's
                    // origin, with a centred pivot and one pixel per unit.
                    m_banner_sprite_tbl[m_banner_load_no] = Sprite.Create(tex, new Rect(0f, 0f, 462f, 128f), new Vector2(0.5f, 0.5f), 1.0f);
                    // The sprite is registered in both banner slots under its view number, so
                    // SetBannerTex can show any banner in either slot with SetSprite.
                    m_sprite_list_tbl[C_SPRITE_BOARD].m_sprite_change_list[C_SPRITE_LIST_BOARD_BANNER1].SetSpriteData(m_banner_sprite_tbl[m_banner_load_no], m_banner_load_no);
                    m_sprite_list_tbl[C_SPRITE_BOARD].m_sprite_change_list[C_SPRITE_LIST_BOARD_BANNER2].SetSpriteData(m_banner_sprite_tbl[m_banner_load_no], m_banner_load_no);

                    m_banner_load_flg = false;
                    m_banner_load_no++;
                }

                b = false;
            }
        }

        return b;
    } // LoadBannerCalc



    //アバター処理
    private void AvatarMotionCtrl()
    {
        //モーション判断基準がモーションタイプかオートかで分岐
        if (m_avatar_mot_mode == eAvatar_Nomal_Motion_Mode.eMotion_wait)
        {
            //----------自動様子のモーション処理
            if (m_avatar_mot_time_max > 0f)
            {
                m_avatar_mot_timer += Time.deltaTime;

                //最小値＋１秒以上の値を最大値にしているので
                //再生しきっていた場合の処理が必要（その場合は処理不可）
                if (m_model_manager.IsMotionEnd())
                {
                    //最大値以上になった場合のみ処理
                    if (m_avatar_mot_timer >= m_avatar_mot_time_max)
                    {
                        //次の情報取得
                        GetNextMotionMode(m_avatar_mot_mode_old);
                        m_avatar_mot_timer = 0f;

                        if (m_avatar_fuki_stat < eAvatar_Fuki_Stat.eClose)
                        {
                            m_avatar_fuki_stat = eAvatar_Fuki_Stat.eClose;
                        }
                    }
                    else
                    {
                        m_avatar_mot_mode = eAvatar_Nomal_Motion_Mode.eMotion_time;
                    }
                }
            }
            else
            {
                //----------時間系関係ないモーションが動作中判定
                if (m_model_manager.IsMotionEnd())
                {
                    //次の情報取得
                    GetNextMotionMode(m_avatar_mot_mode_old);
                    m_avatar_mot_timer = 0f;

                    if (m_avatar_fuki_stat < eAvatar_Fuki_Stat.eClose)
                    {
                        m_avatar_fuki_stat = eAvatar_Fuki_Stat.eClose;
                    }
                }
            }
        }
        else if (m_avatar_mot_mode == eAvatar_Nomal_Motion_Mode.eMotion_time)
        {
            //----------時間だけ経過させて次に行く場合用
            m_avatar_mot_timer += Time.deltaTime;
            if (m_avatar_mot_timer >= m_avatar_mot_time_max)
            {
                //次の情報取得
                GetNextMotionMode(m_avatar_mot_mode_old);
                m_avatar_mot_timer = 0f;

                if (m_avatar_fuki_stat < eAvatar_Fuki_Stat.eClose)
                {
                    m_avatar_fuki_stat = eAvatar_Fuki_Stat.eClose;
                }
            }
        }
        else
        {
            //----------ここからはプレイ中にリセットされる様子の判定処理

            //-----------------------------------------
            //まず自動操作モーション
            //-----------------------------------------
            if (m_avatar_mot_mode == eAvatar_Nomal_Motion_Mode.eBasic_01)
            {
                m_avatar_mot_timer = 0f;
                int no = BelvevexRandom.Int(0, m_avatar_wait_time_tbl.Length - 1);
                m_avatar_mot_time_max = m_avatar_wait_time_tbl[no];

                int pType = NextMotFukiCtrl(m_ava_mot_tbl_wait);

                m_avatar_fuki_text = string.Empty;
                if (pType != -1)
                {
                    no = BelvevexRandom.Int(0, m_test_serifu.Length - 1);
                    m_avatar_fuki_text = m_test_serifu[no];

                    m_avatar_fuki_stat = eAvatar_Fuki_Stat.eOpen;
                }

                m_avatar_mot_mode_old = m_avatar_mot_mode;
                m_avatar_mot_mode = eAvatar_Nomal_Motion_Mode.eMotion_wait;
            }

            //-----------------------------------------
            //ここはイベント指定モーション
            //-----------------------------------------
            else if (m_avatar_mot_mode == eAvatar_Nomal_Motion_Mode.eBasic_02_move)
            {
                // A move mode goes straight to waiting without starting a motion.
                m_avatar_mot_mode_old = m_avatar_mot_mode;
                m_avatar_mot_mode = eAvatar_Nomal_Motion_Mode.eMotion_wait;

            }
            else if (m_avatar_mot_mode == eAvatar_Nomal_Motion_Mode.eBasic_02_day)
            {
                m_avatar_mot_timer = 0f;
                m_avatar_mot_time_max = -1f;

                int pType = NextMotFukiCtrl(m_ava_mot_tbl_day);

                m_avatar_fuki_text = string.Empty;
                // Only day motion 13 comes with a bubble line.
                if (pType == 13)
                {
                    m_avatar_fuki_text = "わたしたち\nチームみらいです\nはー！";
                    m_avatar_fuki_stat = eAvatar_Fuki_Stat.eOpen;
                }

                m_avatar_mot_mode_old = m_avatar_mot_mode;
                m_avatar_mot_mode = eAvatar_Nomal_Motion_Mode.eMotion_wait;
            }
        }

        //吹き出しの更新
        AvatarFukidashiCalc();
    }

    //吹き出し挙動
    private void AvatarFukidashiCalc()
    {
        // eOpen shows the bubble and its text once, eOpenEnd waits for the opening to finish, and
        // eWait holds. eClose starts closing and eCloseEnd waits for the closing to finish, then
        // eNon. In eNon a bubble the manager still reports active is closed.
        switch (m_avatar_fuki_stat)
        {
            case eAvatar_Fuki_Stat.eOpen:
                m_avatar_fuki.Open();
                m_avatar_fuki.SetText(m_avatar_fuki_text);
                m_avatar_fuki_stat = eAvatar_Fuki_Stat.eOpenEnd;
                break;

            case eAvatar_Fuki_Stat.eOpenEnd:
                if (m_avatar_fuki.IsOpen() == false)
                {
                    m_avatar_fuki_stat = eAvatar_Fuki_Stat.eWait;
                }
                break;

            case eAvatar_Fuki_Stat.eWait:
                break;

            case eAvatar_Fuki_Stat.eClose:
                m_avatar_fuki.Close();
                m_avatar_fuki_stat = eAvatar_Fuki_Stat.eCloseEnd;
                break;

            case eAvatar_Fuki_Stat.eCloseEnd:
                if (m_avatar_fuki.IsClosePlaying() == false)
                {
                    m_avatar_fuki_stat = eAvatar_Fuki_Stat.eNon;
                }
                break;

            case eAvatar_Fuki_Stat.eNon:
                if (m_avatar_fuki.IsActive() == true)
                {
                    m_avatar_fuki.Close();
                    m_avatar_fuki_stat = eAvatar_Fuki_Stat.eCloseEnd;
                }

                break;
        }
    }

    private void GetNextMotionMode(eAvatar_Nomal_Motion_Mode prevMode)
    {
        // Any previous mode other than the two basic ones keeps the current mode.
        eAvatar_Nomal_Motion_Mode next_mode = m_avatar_mot_mode;
        if (prevMode == eAvatar_Nomal_Motion_Mode.eBasic_01)
        {
            next_mode = eAvatar_Nomal_Motion_Mode.eBasic_02_day;
        }
        else if (prevMode == eAvatar_Nomal_Motion_Mode.eBasic_02_day)
        {
            next_mode = eAvatar_Nomal_Motion_Mode.eBasic_01;
        }

        m_avatar_mot_mode = next_mode;

        return;
    }

    //吹き出し＋モーションコントローラ
    private int NextMotFukiCtrl(int[] infoArr)
    {
        //決められた配列からランダムで指名
        int infoNum = 0;
        // Picks an entry from the table with BelvevexRandom.Int between 0 and the last index,
        // plays it as a motion and returns its id so callers can react to specific ids.
        int nextPtrn = -1;

        infoNum = BelvevexRandom.Int(0, infoArr.Length - 1);
        nextPtrn = infoArr[infoNum];

        //モーション再生
        m_model_manager.MotionPlay(nextPtrn, 0);

        return nextPtrn;
    }

    /// <summary>
    /// 外部から呼ぶ用にしたい
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static bool CreateEventTable(List<Event> list = null)
    {
        // Without an argument it reads the event list of the stored home response. It always
        // resets EventTopFlowNo to -1 first, and also stores the result in
        // TortezaMenuData.NotEventEndFlg.
        List<Event> wklist;
        bool result = false;

        //初期化
        TortezaMenuData.EventTopFlowNo = -1;

        if (list == null)
        {
            HomeResponse response = TortezaMenuData.GetHomeResponse();
            wklist = response.eventList;
        }
        else
        {
            wklist = list;
        }

        if (wklist != null)
        {
            //並び順に並び変え
            wklist.Sort(delegate(Event a, Event b)
            {
                return a.orderNo - b.orderNo;
            });

            int num = wklist.Count;
            int wkType = -1;
            int n = 0;
            int i;

            int[] tblwk = new int[num];
            int[] tbl;
            for (int lopCnt = 0; lopCnt < num; lopCnt++)
            {
                //イベントの最終ページを越してない場合
                int diff = DateTime.Compare(wklist[lopCnt].endViewDate, DateTime.Now);
                int diff2 = DateTime.Compare(wklist[lopCnt].endEventDate, DateTime.Now);


                //閲覧可能なイベントの場合
                if (diff > 0)
                {
                    if (wkType < 0)
                    {
                        //最終ページの最初のイベントをどこのイベント下かを判定
                        wkType = wklist[lopCnt].type;
                    }

                    tblwk[n] = wklist[lopCnt].id;
                    n++;
                }

                if (diff2 > 0)
                {
                    result = true;
                }
            }

            // Type 1 or 2 gives flow 161, 10001 gives 162, 20001 or 20002 gives 163, 30001 gives
            // 164 and 40001 gives 165. Any other type, or no visible event, leaves -1, which
            // blocks the flow 11 redirect in Calc.
            if (wkType == 1 || wkType == 2)//scratch
            {
                TortezaMenuData.EventTopFlowNo = 161;
            }
            else if (wkType == 10001)//quest
            {
                TortezaMenuData.EventTopFlowNo = 162;
            }
            else if (wkType == 20001 || wkType == 20002)//ガチャスタートかステップアップガチャならガチャへ遷移
            {
                TortezaMenuData.EventTopFlowNo = 163;
            }
            else if (wkType == 30001)//ライブ
            {
                TortezaMenuData.EventTopFlowNo = 164;
            }
            else if (wkType == 40001)
            {
                TortezaMenuData.EventTopFlowNo = 165;
            }

            // The page table holds only the ids of the visible events: 3 visible out of 5 gives a
            // table of length 3.
            tbl = new int[n];
            for (i = 0; i < n; i++)
            {
                tbl[i] = tblwk[i];
            }
            TortezaMenuData.EventPageTbl = tbl;
        }


        TortezaMenuData.NotEventEndFlg = result;
        return result;
    }
}
