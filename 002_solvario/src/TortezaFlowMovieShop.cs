/*
 * Runs a per-frame state machine for a movie shop screen. It fetches the shop list and live area
 * data from the server, lets the user pick a song and then one of that song's movies, and drives
 * the purchase, download, delete and detail-page dialogs for the chosen movie. Calc dispatches on
 * m_flow_mode every frame, while m_error_mode and m_web_view_flg pause it during a retry dialog or
 * an open web page. SetFilterPurchase builds filtered movie lists, and GetUseListData hands them
 * to CreateMusicTbl, SetMovieTable and GetShopMusic, which fill m_music_tbl and m_movie_tbl_list;
 * the Set*ButtonCalc and Set*Text methods then paint the visible scroll buttons from those tables.
 * Init must run before anything else, because it parses the flow table, reads menu data and sets
 * the starting mode, and a tutorial path threaded through the same states advances guide steps
 * through SetTutorialObj.
 */
using UnityEngine;
using System;
using dtxml;
using dweb;
using dm;
using fenlavia;
using qualanex.entity;
using System.Collections.Generic;
using qualanex.response;
using talvanex;
using solvario.gui;
using solvario;

/// <summary>
/// Each phase override below advances m_mode to the next phase constant: in-anime wait, calc,
/// out-anime wait, then out-anime end. Leaving the screen is requested by setting m_next_flow_no
/// together with m_out_wait_flg, either directly or through the shared block in Calc.
/// </summary>
public class TortezaFlowMovieShop : TortezaFlowBase
{
    /// <summary>
    /// Sub-states of Calc, stored as an int in m_flow_mode. The order is roughly: the two server
    /// requests and their waits, song list entry, song and movie browsing, then the purchase,
    /// delete and download branches, the song-name list, the tutorial rhythm prompt and the gold
    /// shortage dialog. Each *_wait state polls a dialog, a panel animation or a response and moves
    /// on once it has finished.
    /// </summary>
    private enum eFlowMode
    {
        shop_list_response = 0,
        shop_list_response_wait,
        area_list_response,
        area_list_response_wait,

        music_in,
        music_in_set_frame, 
        music_calc,
        music_to_movie,

        movie_calc,
        movie_to_music,
        movie_to_music_wait,
        movie_kakunin_dialog_wait,
        movie_buy_response_wait,
        movie_download_start,
        movie_download_wait,

        movie_delete_start,
        movie_delete_wait,

        movie_download_check,
        movie_now_download_check,
        movie_download_check_wait,
        movie_download_complete,
        movie_capacity_over,
        movie_download_error,

        music_name_list_open,
        music_name_list_wait,
        music_name_list_close,

        tutorial_dialog_wait,

        koban_husoku_wait,
    }

    /// <summary>
    /// Overlay on top of the flow machine. While it is error_wait, Calc only waits for the retry
    /// dialog to close. Every path that enters it has already rewound m_flow_mode, so the failed
    /// request is sent again once the dialog is gone.
    /// </summary>
    private enum eErrorMode
    {
        none = 0,
        error_wait,
    }

    public TortezaShopMusicSelect m_music_select;
    public TortezaShopMovieSelect m_movie_select;

    public TortezaDialogManager m_dialog_manager;

    /// <summary>
    /// Indexed by eGuiBaseTbl; the mission, game and change panels are opened and closed as the
    /// flow moves between lists.
    /// </summary>
    public CguiBase[] m_gui_base_tbl;
    public CguiBtnBase[] m_gui_btn_base_tbl;

    /// <summary>
    /// Only element 0 is used; its inner m_sprite_change_list is indexed by eSpriteChangeList to
    /// show the current game mode, difficulty and length icons.
    /// </summary>
    public TortezaSpriteChangeList[] m_sprite_change_list;

    /// <summary>
    /// Thumbnail sprites looked up by movie id in SetMovieButtonCalc; id 0 serves as the fallback
    /// sprite when a movie has none.
    /// </summary>
    private TortezaCardList m_movie_samuneiru_list;
    public TortezaAssetLoader m_asset_loader;

    public TortezaWebViewManager m_web_view_manager;

    public GameObject m_get_exp_view_obj;
    public GameObject m_filter_obj;
    public TortezaLiveBtnGameIn m_live_btn_game_in_scr;
    public GameObject m_z_move_obj;
    public LanrarelMusicNameList m_music_name_select;
    public TortezaAssetLoader m_top_banner_loader;
    /// <summary>
    /// Asset name of the banner that LoadSpriteCalc fetches for the song-name list; an empty string
    /// makes LoadSpriteCalc finish at once without loading anything.
    /// </summary>
    public string m_load_banner_name;

    private enum eGuiBaseTbl
    {
        mission = 0,
        game,
        change,
    }

    private enum eGuiBtnBaseTbl
    {
        filter = 0,
        game_mode,
        difficulty,
        game_len_type,
    }

    private enum eSpriteChangeList
    {
        game_mode = 0,
        difficulty,
        game_len_type,
    }

    /// <summary>
    /// Destination flow numbers parsed in Init from m_data_str_tbl. Calc reads it both when a main
    /// button is hit and when returning to the live screen.
    /// </summary>
    protected int[] m_next_tbl;

    /// <summary>
    /// Current eFlowMode value. Several methods outside Calc (TouchInfoChange, the filter handling)
    /// also rewrite it, so a change here can redirect the next frame's dispatch.
    /// </summary>
    private int m_flow_mode;

    private int m_error_mode;

    /// <summary>
    /// Maps the game mode index m_game_no (0 or 1) to the game type value that SetMusicText
    /// compares with MusicItem.type.
    /// </summary>
    private int[] m_game_no_change_tbl;

    /// <summary>
    /// Indices chosen on the live game panel. m_game_no indexes m_game_no_change_tbl,
    /// m_music_len_no indexes m_music_len_change_tbl, and m_diff_no is compared directly with
    /// MusicItem.defficulty.
    /// </summary>
    private int m_game_no;
    private int m_diff_no;
    private int m_music_len_no;

    private int m_sel_music_stamina;
    private bool m_info_flg;
    /// <summary>
    /// Sorted by orderNo in Init; CreateMusicTbl and GetShopMusic rely on that order to put songs
    /// in display order.
    /// </summary>
    private List<qualanex.entity.Music> m_music_list;

    /// <summary>
    /// Movie lists. m_movie_list is every enabled movie, m_movie_goods_all those that have a shop
    /// entry, and the purchase, download and enable lists are subsets rebuilt by SetFilterPurchase
    /// for the filter menu.
    /// </summary>
    private List<qualanex.entity.Movie> m_movie_list;
    private List<qualanex.entity.Movie> m_movie_goods_all;
    private List<qualanex.entity.Movie> m_movie_not_purchase;
    private List<qualanex.entity.Movie> m_movie_purchase;
    private List<qualanex.entity.Movie> m_movie_not_download;
    private List<qualanex.entity.Movie> m_movie_special_effect;
    private List<qualanex.entity.Movie> m_movie_oshi;
    private List<qualanex.entity.Movie> m_movie_enable;

    private List<LivePlace> m_live_list;
    private AreaResponse m_area_response;
    private List<qualanex.entity.Area> m_area_list;
    /// <summary>
    /// Movies of the selected song, sorted by orderNo and rebuilt by SetMovieTable. The movie
    /// buttons' ids and m_sel_movie_no index into this list.
    /// </summary>
    private List<Movie> m_movie_tbl_list;
    private List<qualanex.entity.Shop> m_shop_list;
    /// <summary>
    /// Movies the user owns, taken from the area response. A successful purchase appends the bought
    /// entry so ownership checks see it without another request.
    /// </summary>
    private List<qualanex.entity.UserMovie> m_user_movie_list;

    /// <summary>
    /// Song ids in display order, built by CreateMusicTbl. m_sel_music_no and the music buttons'
    /// ids index into it.
    /// </summary>
    private int[] m_music_tbl;
    private int[] m_music_area_tbl;

    private int m_sel_music_no;

    /// <summary>
    /// Entry count of m_movie_tbl_list; SetMovieButtonCalc uses it to leave buttons past the end
    /// untouched.
    /// </summary>
    private int m_movie_max;
    private int m_sel_movie_no;

    /// <summary>
    /// Download progress in the range 0 to 1, shown on the dialog gauge; m_download_flg marks that
    /// the asset loader reported completion.
    /// </summary>
    private float m_gage;
    private bool m_download_flg;

    /// <summary>
    /// True while a movie detail web page is open. Calc then only polls the web view until it
    /// reports it is gone.
    /// </summary>
    private bool m_web_view_flg;
    private TortezaMoMesCheck m_get_exp_view;
    /// <summary>
    /// Set by the buy or cancel handler before the confirmation view closes;
    /// movie_kakunin_dialog_wait reads it to choose between purchase and cancel.
    /// </summary>
    private bool m_buy_flg;

    private TortezaFilterMovieShop m_filter_movie_shop;
    /// <summary>
    /// m_filter_use_flg is raised while the filter panel is open. m_old_filter_no holds the
    /// previous choice, so the lists are rebuilt only when the selection really changed.
    /// </summary>
    private bool m_filter_use_flg;

    private int m_old_filter_no;

    /// <summary>
    /// Countdown until the download dialog closes. It starts at 1 second and is forced below zero
    /// on the frame the download reports completion.
    /// </summary>
    private float m_close_timer;

    /// <summary>
    /// True when this flow is the shop movie flow. Otherwise the same screen lists enabled movies
    /// and offers deletion of downloaded ones instead of doing nothing.
    /// </summary>
    private bool m_shop_flg;

    /// <summary>
    /// m_old_live_flg asks to restore the song and movie chosen earlier, whose ids are held in the
    /// two fields below. m_live_init_flg makes that restore happen only once.
    /// </summary>
    private bool m_old_live_flg;
    private int m_live_sel_music_id;
    private int m_live_sel_movie_id;
    private bool m_live_init_flg;

    private GameObject m_tutorial_obj;
    private TortezaTutorial m_tutorial_scr;
    private int m_tutorial_no;
    /// <summary>
    /// Last tutorial step that was shown. Calc compares it with the tutorial ids to decide which
    /// step comes next, and SetTutorialObj updates it only for values below 99.
    /// </summary>
    private int m_check_tutorial_no;
    private CsyGUITutorialWindow m_tutorial_window;
    private bool m_tutorial_touch_stop_flg;
    /// <summary>
    /// When true, the next movie_calc frame picks movie index 0 without waiting for a touch; the
    /// flag then clears itself.
    /// </summary>
    private bool m_tutorial_movie_download_init;

    /// <summary>
    /// Keys into TortezaMenuData.TutorialData that SetTutorialObj reads window position, size and
    /// message from.
    /// </summary>
    private enum eTutoId
    {
        D_2 = 40020,
        D_3 = 40030,
        D_4 = 40040,
        D_5 = 40050,
        D_6 = 40060,
    }

    // m_next_tbl: 0..5 are the main buttons' flows, 6 the live screen; Num main buttons are checked for hits
    private enum eMainCenterBtnId
    {
        Live = 6,
        Num = MAIN_BUTTON_NUM,
    }

    /// <summary>
    /// True while the screen is kept awake for a download, so CheckSleep can restore the system
    /// setting if the screen is left mid-download.
    /// </summary>
    private bool m_no_sleep_flg;

    /// <summary>
    /// Maps m_music_len_no (0 or 1) to the song length value used for sprites and for matching
    /// MusicItem.musicType.
    /// </summary>
    private int[] m_music_len_change_tbl;

    /// <summary>
    /// Movies of events whose period contains the time Init ran; SetMovieText gives these the
    /// special event display.
    /// </summary>
    private List<qualanex.entity.EventMovie> m_eve_movie_list;

    private Sprite m_top_banner_sprite;

    /// <summary>
    /// Current eTexLoadFlow step of LoadSpriteCalc; m_tex_load_end stops Calc from calling it once
    /// the banner is ready or was skipped.
    /// </summary>
    private int m_load_state;

    private enum eTexLoadFlow
    {
        set = 0,
        dl_init,
        dl_wait,
        local_dl_init,
        local_dl_wait,
        tex_convert,
        end,
    }

    private bool m_tex_load_end;
    /// <summary>
    /// True when the movie list was reached from the song-name list, so the back button returns
    /// there instead of to the scroll song list.
    /// </summary>
    private bool m_move_list_to_movie;

    /// <summary>
    /// Resets per-visit state, restores a previous live selection when one is pending, parses the
    /// flow table, builds the starting movie lists and prepares panels and the tutorial. It ends
    /// with m_flow_mode at shop_list_response, so the first Calc frame sends the shop list request.
    /// </summary>
    public override void Init()
    {
        base.Init();
        m_live_init_flg = false;
        m_tutorial_movie_download_init = false;
        m_no_sleep_flg = false;

        m_movie_samuneiru_list = TortezaCardListAsset.GetMovieThumbnailList();

        // Index 0 is the short length and index 1 the full length; TouchMusicLenType and the
        // sprite lists index it with m_music_len_no.
        m_music_len_change_tbl = new int[2];
        m_music_len_change_tbl[0] = (int)TortezaMusicManualSelectPanel.eMusicLen.Small;
        m_music_len_change_tbl[1] = (int)TortezaMusicManualSelectPanel.eMusicLen.Full;

        // Coming back from the live screen or from the gold purchase flow both restore the song
        // and movie ids saved in the select params, so the lists reopen on the same entry.
        if(TortezaMenuData.LiveToMovieShopFlg||TortezaMenuData.MovieToKobanFlg)
        {
            m_old_live_flg = true;
            m_live_sel_music_id = TortezaMenuData.GetSelectParam((int)TortezaMenuData.eSelectParam.sel_music_id);
            m_live_sel_movie_id = TortezaMenuData.GetSelectParam((int)TortezaMenuData.eSelectParam.sel_movie_id);
            Debug.Log("music id:"+m_live_sel_music_id);
            Debug.Log("movie id:"+m_live_sel_movie_id);
        }
        else
        {
            m_old_live_flg = false;
        }

        int p;
        // Index 2 of m_data_str_tbl holds the entry count and the entries follow from index 3. For
        // example, a count of 7 reads indices 3 to 9 into m_next_tbl[0..6], making index 6 the
        // live screen destination. A count of 0 leaves m_next_tbl unset.
        int len = int.Parse(m_data_str_tbl[2]);
        m_info_flg = true;
        if(len>0)
        {
            m_next_tbl = new int[len];
            for (p=0; p<len; p++)
            {
                int no = 3 + p;
                m_next_tbl[p] = int.Parse(m_data_str_tbl[no]);
            }
        }

        // Index 0 maps to the Twister game type and index 1 to Rhythm40; SetLiveBtnGame and
        // TouchGameMode treat Twister as the only mode with difficulty slot 3.
        m_game_no_change_tbl = new int[2];
        m_game_no_change_tbl[0] = (int)TortezaMusicManualSelectPanel.eGameType.Twister;
        m_game_no_change_tbl[1] = (int)TortezaMusicManualSelectPanel.eGameType.Rhythm40;

        m_music_list = TortezaMenuData.GetMusicList();
        m_movie_list = TortezaMenuData.GetEnableMovieList();
        m_movie_goods_all = new List<qualanex.entity.Movie>();
        m_movie_not_purchase = new List<qualanex.entity.Movie>();
        m_movie_purchase = new List<qualanex.entity.Movie>();
        m_movie_not_download = new List<qualanex.entity.Movie>();
        m_movie_special_effect = new List<qualanex.entity.Movie>();
        m_movie_enable = new List<qualanex.entity.Movie>();
        m_live_list = TortezaMenuData.GetLivePlaceList();
        // Subtracting orderNo values gives ascending display order; the result is cast to int
        // before being returned to the comparer.
        m_music_list.Sort(delegate (qualanex.entity.Music a, qualanex.entity.Music b)
        {
            return (int)(a.orderNo - b.orderNo);
        });
        m_music_select.Init();
        m_movie_select.Init();
        // Both scroll lists start from the top on every visit; later steps may reposition them to
        // a restored or jumped-to entry.
        m_music_select.m_scroll_obj.ResetScroll();
        m_movie_select.m_scroll_obj.ResetScroll();
        // Dialogs are not destroyed automatically here; each wait state calls DestroyDialog itself
        // after reading the touch result. Only the download progress dialog switches auto delete
        // on.
        m_dialog_manager.SetAutoDeleteFlg(false);
        m_dialog_manager.SetAudioManager(m_audio_manager);
        m_dialog_manager.SetAudioClipTbl(m_audio_clip_tbl);

        m_gage = 0f;
        m_web_view_flg = false;

        m_web_view_manager.SetCanvasParentFalse(true);
        m_web_view_manager.SetAudio(m_audio_manager, m_audio_clip_tbl);

        m_flow_mode = (int)eFlowMode.shop_list_response;
        m_error_mode = (int)eErrorMode.none;

        m_get_exp_view = m_get_exp_view_obj.GetComponent<TortezaMoMesCheck>();
        m_get_exp_view.Init();
        m_buy_flg = false;

        m_filter_use_flg = false;
        m_filter_movie_shop = m_filter_obj.GetComponent<TortezaFilterMovieShop>();
        m_filter_movie_shop.Init();
        // Captures the filter's starting choice, so Calc only rebuilds the song table after the
        // user actually changes it.
        m_old_filter_no = m_filter_movie_shop.GetSelect();

        m_live_btn_game_in_scr.Init();
        m_live_btn_game_in_scr.SetAudioManager(m_audio_manager, m_audio_clip_tbl);

        TortezaMenuData.LiveMovieShopVal = 0;

        // The same class serves two flows; the flow number alone decides whether purchase labels
        // or delete options are shown.
        if (m_this_flow_no == TortezaFlowConst.FLOW_SHOP_MOVIE_SHOP)
        {
            m_shop_flg = true;
        }
        else
        {
            m_shop_flg = false;
        }

        // The tutorial overlay is loaded from Resources, parented to this screen at the local
        // origin, and starts with its window hidden and screen touch disabled until SetTutorialObj
        // shows a step.
        if (TortezaMenuData.TutorialFlg)
        {
            UnityEngine.Object obj = Resources.Load("TortezaTutorial", typeof(GameObject));
            m_tutorial_obj = GameObject.Instantiate(obj) as GameObject;
            m_tutorial_obj.transform.parent = this.gameObject.transform;

            m_tutorial_obj.transform.localPosition = Vector3.zero;
            m_tutorial_scr = m_tutorial_obj.GetComponent<TortezaTutorial>();
            m_tutorial_scr.Init();
            m_tutorial_window = m_tutorial_scr.GetWindowScript();
            m_tutorial_window.Init();
            m_tutorial_scr.SetWindowEnable(false);
            m_tutorial_scr.SetScreenTouchEnable(false, false);

            // The shop tutorial starts from step 1, shown once the song list opens. The other flow
            // resumes at step ID_70060, with m_check_tutorial_no set one below it, restores the
            // saved song and movie, and auto-selects the first movie to go straight to the
            // download prompt.
            if (m_shop_flg)
            {
                m_tutorial_no = 0;
                m_check_tutorial_no = 0;
            }
            else
            {
                m_tutorial_no = (int)TortezaTutorial.eTutorialId.ID_70060;
                m_check_tutorial_no = m_tutorial_no - 1;

                m_live_sel_music_id = TortezaMenuData.GetSelectParam((int)TortezaMenuData.eSelectParam.sel_music_id);
                m_live_sel_movie_id = TortezaMenuData.GetSelectParam((int)TortezaMenuData.eSelectParam.sel_movie_id);
                m_old_live_flg = true;
                m_tutorial_movie_download_init = true;
                Debug.Log("music id:" + m_live_sel_music_id);
                Debug.Log("movie id:" + m_live_sel_movie_id);
            }
        }

        m_dialog_manager.SetAudioManager(m_audio_manager);
        m_dialog_manager.SetAudioClipTbl(m_audio_clip_tbl);

        //イベント限定ムービー
        m_eve_movie_list = new List<EventMovie>();

        // An event's movies are collected when the current local time lies between its start and
        // end, both ends included. Events without a movie list contribute whatever AddRange
        // receives.
        if (TortezaMenuData.GetEventListResponse() != null)
        {
            if(TortezaMenuData.GetEventListResponse().eventList != null)
            {
                DateTime now_date = DateTime.Now;

                for (int i = 0; i < TortezaMenuData.GetEventListResponse().eventList.Count; i++)
                {
                    qualanex.entity.Event tmpEvent = TortezaMenuData.GetEventListResponse().eventList[i];

                    if ((now_date.CompareTo(tmpEvent.endEventDate) <= 0) && (now_date.CompareTo(tmpEvent.startEventDate) >= 0))
                    {
                        m_eve_movie_list.AddRange(tmpEvent.eventMovieList);
                    }
                }
            }
        }

        //曲名リスト（ライブ開始直後のみ有効）
        if (m_music_name_select != null)
        {
            m_music_name_select.Init();
            m_music_name_select.SetAudio(m_audio_manager, m_audio_clip_tbl);
        }

        // Banner loading starts over from the set step; Calc advances it one step per frame while
        // the song-name list exists.
        m_load_state = (int)eTexLoadFlow.set;
        m_tex_load_end = false;
        m_move_list_to_movie = false;
    }

    /// <summary>
    /// Starts the in-animation. The title reads "shop" when entering from a live, and the game
    /// panel is synced to the stored mode, difficulty and length. MovieToKobanFlg is consumed here
    /// because Init has already used it to restore the selection.
    /// </summary>
    protected override void InAnimeStartCalc()
    {
        m_mode = MODE_IN_ANIME_WAIT;
        if (TortezaMenuData.LiveToMovieShopFlg)
        {
            m_main_menu.SetSubTitleNow((int)TortezaMainMenu.eSubTitle.shop, true);
        }
        SetLiveBtnGame();
        TortezaMenuData.MovieToKobanFlg = false;
    }

    /// <summary>
    /// No entrance animation needs to finish, so Calc starts on the next phase.
    /// </summary>
    protected override void InAnimeWaitCalc()
    {
        m_mode = MODE_CALC;
    }

    /// <summary>
    /// Closes whatever list is open for the current flow mode, plus the three GUI panels, before
    /// OutAnimeWaitCalc waits on them. JumpId is cleared so a later visit does not jump to the same
    /// movie again.
    /// </summary>
    protected override void OutAnimeStartCalc()
    {
        m_mode = MODE_OUT_ANIME_WAIT;

        // Must run before leaving, so a screen left during a download does not stay in never-sleep
        // mode.
        CheckSleep();

        // During the tutorial the out-animation does not wait on m_out_wait_flg.
        if (TortezaMenuData.TutorialFlg)
        {
            m_out_wait_flg = false;
        }

        if (m_flow_mode == (int)eFlowMode.music_calc)
        {
            m_music_select.Close();
            m_live_btn_game_in_scr.Close();
        }
        else if (m_flow_mode == (int)eFlowMode.movie_calc)
        {
            m_music_select.Close();
            m_live_btn_game_in_scr.Close();
            m_movie_select.Close();
        }
        else if(m_flow_mode == (int)eFlowMode.music_name_list_wait)
        {
            m_music_name_select.Close();
        }

        m_gui_base_tbl[(int)eGuiBaseTbl.mission].Close();
        m_gui_base_tbl[(int)eGuiBaseTbl.game].Close();
        m_gui_base_tbl[(int)eGuiBaseTbl.change].Close();

        TortezaMenuData.JumpId = 0;
        TitleClose();
    }

    /// <summary>
    /// The flow moves to MODE_OUT_ANIME_END only after the panel that was closing has finished its
    /// animation. Modes without a closing panel move on at once.
    /// </summary>
    protected override void OutAnimeWaitCalc()
    {
        if (m_flow_mode == (int)eFlowMode.music_calc)
        {
            if (!m_gui_base_tbl[(int)eGuiBaseTbl.mission].IsClosePlaying())
            {
                m_mode = MODE_OUT_ANIME_END;
            }
        }
        else if (m_flow_mode == (int)eFlowMode.movie_calc)
        {
            if (!m_gui_base_tbl[(int)eGuiBaseTbl.mission].IsClosePlaying())
            {
                m_mode = MODE_OUT_ANIME_END;
            }
        }
        else if(m_flow_mode == (int)eFlowMode.koban_husoku_wait)
        {
            if (!m_gui_base_tbl[(int)eGuiBaseTbl.mission].IsClosePlaying())
            {
                m_mode = MODE_OUT_ANIME_END;
            }
        }
        else if (m_flow_mode == (int)eFlowMode.music_name_list_wait)
        {
            if(!m_music_name_select.IsClosePlay())
            {
                m_mode = MODE_OUT_ANIME_END;
            }
        }
        else
        {
            m_mode = MODE_OUT_ANIME_END;
        }
    }

    /// <summary>
    /// Runs one frame of the screen. It first feeds the banner loader and the filter panel, then
    /// handles main-menu touches (button flows, back and direct flow numbers), and finally
    /// dispatches on m_flow_mode unless a web page or error dialog is open. Most states do a single
    /// step and return on the next frame, so each transition takes effect one frame later.
    /// </summary>
    protected override void Calc()
    {
        int id_work, i, r, r2;
        bool tuto_flg = false;
        qualanex.entity.UserMovie tmp_user_movie;

        //曲名リスト用シンボルのスプライト分ロードが終わってなかったら
        if ((m_music_name_select != null) && (m_tex_load_end == false))
        {
            LoadSpriteCalc();
            m_music_name_select.SetBannerSprite(m_top_banner_sprite);
        }

        // Polled every frame even while a web page is open, though its result is only acted on
        // when no web view, error or tutorial is active.
        int sel_result = HitCheck();
        if (m_filter_use_flg)
        {
            if (m_filter_movie_shop.GetTouch())
            {
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
            }
            // The filter panel reports its result once it deactivates itself. A changed choice
            // rebuilds m_music_tbl, resets the song scroll to the top and reselects song 0, and a
            // movie list on screen is sent back to the song list because it no longer matches.
            if (!m_filter_obj.activeSelf)
            {
                if (m_old_filter_no != m_filter_movie_shop.GetSelect())
                {
                    m_old_filter_no = m_filter_movie_shop.GetSelect();
                    CreateMusicTbl();
                    m_music_select.m_scroll_obj.InitScrollSet(0);
                    m_music_select.m_scroll_obj.ResetScroll();
                    m_music_select.InfoViewChange(m_info_flg);
                    SetMusicButtonCalc();

                    m_sel_music_no = 0;
                    if (m_flow_mode == (int)eFlowMode.movie_calc)
                    {
                        m_flow_mode = (int)eFlowMode.movie_to_music;
                    }

                    if (m_music_name_select != null)
                    {
                        m_music_name_select.SetData(GetShopMusic(), m_movie_list);
                        m_music_name_select.ObjUpdate();
                    }
                }
                m_filter_use_flg = false;
            }
        }
        if (!m_web_view_flg)
        {
            if (m_error_mode == (int)eErrorMode.none)
            {
                // During the tutorial, main-menu touches are ignored so the player follows the
                // guided steps.
                if (!TortezaMenuData.TutorialFlg)
                {
                    if (sel_result >= 0)
                    {
                        bool kakunin_flg = false;

                        // Values 0 to 5 are main buttons. Choosing the flow already on screen does
                        // nothing.
                        if (sel_result >= 0 && sel_result < 6)
                        {
                            if (m_next_tbl[sel_result] != m_this_flow_no)
                            {
                                m_next_flow_no = m_next_tbl[sel_result];
                                tuto_flg = true;
                            }
                        }
                        else if (sel_result == 9999)
                        {
                            bool hantei_flg = false;

                            if (m_flow_mode == (int)eFlowMode.movie_calc)
                            {
                                // A movie list entered from a live leaves straight back to the
                                // live screen. kakunin_flg keeps the live entry flags raised for
                                // that return.
                                if (TortezaMenuData.LiveToMovieShopFlg)
                                {
                                    hantei_flg = true;
                                    kakunin_flg = true;
                                }
                                else if (m_move_list_to_movie == false)
                                {
                                    m_flow_mode = (int)eFlowMode.movie_to_music;
                                    m_live_btn_game_in_scr.Open(false);
                                }
                                else
                                {
                                    if (m_music_name_select != null)
                                    {
                                        m_flow_mode = (int)eFlowMode.music_name_list_open;
                                        m_music_select.Close();
                                        m_live_btn_game_in_scr.Close();
                                        m_movie_select.Close();
                                        m_gui_base_tbl[(int)eGuiBaseTbl.game].Close();
                                    }
                                    else
                                    {
                                        m_flow_mode = (int)eFlowMode.movie_to_music;
                                        m_live_btn_game_in_scr.Open(false);
                                    }
                                }
                            }
                            else if (m_flow_mode == (int)eFlowMode.music_calc)
                            {
                                if (m_music_name_select != null)
                                {
                                    m_flow_mode = (int)eFlowMode.music_name_list_open;
                                    m_music_select.Close();
                                    m_live_btn_game_in_scr.Close();
                                    m_movie_select.Close();
                                    m_gui_base_tbl[(int)eGuiBaseTbl.game].Close();
                                }
                                else
                                {
                                    hantei_flg = true;
                                }
                            }
                            else
                            {
                                hantei_flg = true;
                            }

                            if (hantei_flg)
                            {
                                // Leaving goes to the previous flow, or to m_next_tbl's live entry
                                // when the screen was entered from a live.
                                if (!TortezaMenuData.LiveToMovieShopFlg)
                                {
                                    m_next_flow_no = m_prev_flow_no;
                                }
                                else
                                {
                                    m_next_flow_no = m_next_tbl[(int)eMainCenterBtnId.Live];
                                }
                                tuto_flg = true;
                            }
                        }
                        else
                        {
                            // Any other touch result is taken as a flow number and used directly.
                            m_next_flow_no = sel_result;
                            tuto_flg = true;
                        }
                        // The exit is only committed from the three interactive modes; in other
                        // modes m_next_flow_no is set but m_out_wait_flg stays as it was. Unless
                        // the exit is a return to a live, the live entry flag and the three event
                        // live flags are cleared here.
                        if (m_flow_mode == (int)eFlowMode.music_calc || m_flow_mode == (int)eFlowMode.movie_calc || m_flow_mode == (int)eFlowMode.music_name_list_wait)
                        {
                            // m_next_flow_noが確定したら画面クリック無効
                            if (tuto_flg)
                            {
                                m_out_wait_flg = true;
                                if (!kakunin_flg)
                                {
                                    Debug.Log("TortezaMenuData.LiveToMovieShopFlg = false");
                                    TortezaMenuData.LiveToMovieShopFlg = false;
                                    //新イベントフラグを下ろす
                                    TortezaMenuData.EventChallengeLiveFlg = false;
                                    TortezaMenuData.EventBingoLiveFlg = false;
                                    TortezaMenuData.EventScoreRankingLiveFlg = false;
                                }
                            }
                        }
                    }
                }
                // Sends the request and waits. GetResponseResult is polled every frame: a negative
                // value means pending, 0 is a failure that shows a retry dialog and rewinds to
                // resend, and 1 is success.
                if (m_flow_mode == (int)eFlowMode.shop_list_response)
                {
                    m_connect.ShopListResponse();
                    m_flow_mode = (int)eFlowMode.shop_list_response_wait;
                }
                else if (m_flow_mode == (int)eFlowMode.shop_list_response_wait)
                {
                    int result = m_connect.GetResponseResult();
                    if (result >= 0)
                    {
                        if (result == 0)
                        {
                            m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_close, true, string.Empty);
                            m_dialog_manager.Open();
                            m_error_mode = (int)eErrorMode.error_wait;
                            m_flow_mode = (int)eFlowMode.shop_list_response;
                        }
                        else if (result == 1)
                        {
                            m_flow_mode = (int)eFlowMode.area_list_response;

                            m_shop_list = TortezaMenuData.GetShopList();

                            // m_movie_goods_all keeps only enabled movies that have a matching
                            // shop entry, in m_movie_list order.
                            for (i=0; i<m_movie_list.Count; i++)
                            {
                                qualanex.entity.Shop tmp_shop = m_shop_list.Find(delegate (qualanex.entity.Shop items)
                                {
                                    return items.movieId == m_movie_list[i].id;
                                });

                                if (tmp_shop != null)
                                {
                                    m_movie_goods_all.Add(m_movie_list[i]);
                                }
                            }

                            // The enable list starts as the free movies (type 0);
                            // SetFilterPurchase later appends owned paid movies.
                            List<qualanex.entity.Movie> tmp_enable_movie = TortezaMenuData.GetEnableMovieList();
                            m_movie_enable.Clear();

                            for (i = 0; i < tmp_enable_movie.Count; i++)
                            {
                                if(tmp_enable_movie[i].type == 0)
                                {
                                    m_movie_enable.Add(tmp_enable_movie[i]);
                                }
                            }

                            //アバ思い
                            TortezaAvatarMember tmp_avatar_param;
                            int[] tmp_oshi_list = new int[(int)TortezaMenuData.eAvatarIDData.Num];
                            int tmp_oshi_num = 0;

                            for (i = 0; i < (int)(TortezaMenuData.eAvatarIDData.Num); i++)
                            {
                                tmp_avatar_param = TortezaMenuData.GetAvatarMemberData(i);

                                tmp_oshi_list[i] = 0;

                                if(tmp_avatar_param.Favorite)
                                {
                                    tmp_oshi_list[tmp_oshi_num] = tmp_avatar_param.AvatarMemberId;
                                    tmp_oshi_num++;
                                }
                            }

                            //ライブエントリタダチャレ
                            if (TortezaMenuData.LiveToMovieShopFlg)
                            {
                                m_flow_mode = (int)eFlowMode.music_in;
                                m_area_response = TortezaMenuData.GetLiveAreaResponseList();
                                m_area_list = m_area_response.areaList;
                                m_user_movie_list = m_area_response.userMovieList;

                                SetFilterPurchase();
                                CreateMusicTbl();
                            }
                        }
                    }
                }
                else if (m_flow_mode == (int)eFlowMode.area_list_response)
                {
                    m_connect.LiveAreaListResponse();
                    m_flow_mode = (int)eFlowMode.area_list_response_wait;
                }
                else if (m_flow_mode == (int)eFlowMode.area_list_response_wait)
                {
                    // Same result handling as the shop list request. On success the owned movie
                    // list and area data are taken from the response, the filtered lists and song
                    // table are built, and the screen variant with a song-name list opens that
                    // first, except when entered from a live or during the tutorial.
                    int result = m_connect.GetResponseResult();
                    if (result >= 0)
                    {
                        if (result == 0)
                        {
                            m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_close, true, string.Empty);
                            m_dialog_manager.Open();
                            m_error_mode = (int)eErrorMode.error_wait;
                            m_flow_mode = (int)eFlowMode.area_list_response;
                        }
                        else if (result == 1)
                        {
                            m_flow_mode = (int)eFlowMode.music_in;
                            m_area_response = TortezaMenuData.GetLiveAreaResponseList();
                            m_area_list = m_area_response.areaList;
                            m_user_movie_list = m_area_response.userMovieList;

                            SetFilterPurchase();
                            CreateMusicTbl();

                            //新ショップ
                            if(m_music_name_select != null && !TortezaMenuData.LiveToMovieShopFlg && !TortezaMenuData.TutorialFlg)
                            {
                                m_music_name_select.SetData(GetShopMusic(), m_movie_list);
                                m_flow_mode = (int)eFlowMode.music_name_list_open;
                            }
                        }
                    }
                }
                else if (m_flow_mode == (int)eFlowMode.music_in)
                {
                    m_music_select.Open();
                    m_live_btn_game_in_scr.Open(false);

                    // On the first entry after a live or a gold purchase, the song list scrolls to
                    // the saved song id; if that id is no longer in m_music_tbl, it starts at
                    // index 0. A pending JumpId instead locates both song and movie through
                    // SearchMovieId.
                    if (m_old_live_flg&&!m_live_init_flg)
                    {
                        int start_music_no = 0;
                        for(i=0; i<m_music_tbl.Length; i++)
                        {
                            if(m_music_tbl[i] == m_live_sel_music_id)
                            {
                                start_music_no = i;
                                m_sel_music_no = start_music_no;
                                break;
                            }
                        }
                        m_music_select.m_scroll_obj.InitScrollSet(start_music_no);
                    }
                    else if(TortezaMenuData.JumpId > 0)
                    {
                        SearchMovieId(TortezaMenuData.JumpId);
                    }
                    m_music_select.m_scroll_obj.ResetScroll();
                    m_music_select.InfoViewChange(m_info_flg);
                    SetMusicButtonCalc();

                    m_sprite_change_list[0].m_sprite_change_list[(int)eSpriteChangeList.game_mode].SetSprite(m_game_no);
                    m_sprite_change_list[0].m_sprite_change_list[(int)eSpriteChangeList.difficulty].SetSprite(m_diff_no);
                    m_sprite_change_list[0].m_sprite_change_list[(int)eSpriteChangeList.game_len_type].SetSprite(m_music_len_change_tbl[m_music_len_no]);

                    // The mission and change panels and all option buttons are opened only when
                    // both panels are in a state other than idle.
                    if (m_gui_base_tbl[(int)eGuiBaseTbl.mission].state != eGuiState.idle && m_gui_base_tbl[(int)eGuiBaseTbl.change].state != eGuiState.idle)
                    {
                        for (i = 0; i < m_gui_btn_base_tbl.Length; i++)
                        {
                            m_gui_btn_base_tbl[i].Open();
                        }
                        m_gui_base_tbl[(int)eGuiBaseTbl.mission].Open();
                        m_gui_base_tbl[(int)eGuiBaseTbl.change].Open();
                    }
                    m_gui_base_tbl[(int)eGuiBaseTbl.game].Open();

                    m_flow_mode = (int)eFlowMode.music_in_set_frame;
                }
                else if (m_flow_mode == (int)eFlowMode.music_in_set_frame)
                {
                    SetMusicButtonCalc();
                    if (m_old_live_flg && !m_live_init_flg)
                    {
                        SetMovieTable();
                        for (i=0; i<m_movie_tbl_list.Count; i++)
                        {
                            Debug.Log("i0:" + i + " sel id:" + m_live_sel_movie_id + " id:" + m_movie_tbl_list[i].id);

                            // The saved movie id is searched in the freshly built
                            // m_movie_tbl_list. If it is missing, m_sel_movie_no keeps its earlier
                            // value.
                            if (m_movie_tbl_list[i].id == m_live_sel_movie_id)
                            {
                                int start_movie_no = i;
                                m_sel_movie_no = start_movie_no;
                                break;
                            }
                        }
                        m_flow_mode = (int)eFlowMode.music_to_movie;
                    }
                    else if(TortezaMenuData.JumpId > 0)
                    {
                        SetMovieTable();
                        m_flow_mode = (int)eFlowMode.music_to_movie;
                    }
                    else
                    {
                        m_flow_mode = (int)eFlowMode.music_calc;
                    }

                    if (TortezaMenuData.TutorialFlg && (m_check_tutorial_no == 0))
                    {
                        m_tutorial_no = 1;
                        SetTutorialObj(m_tutorial_no);
                    }
                }
                else if (m_flow_mode == (int)eFlowMode.music_calc)
                {
                    // During the tutorial the song list does not scroll, so the guided button
                    // stays where the overlay points.
                    if (!TortezaMenuData.TutorialFlg)
                    {
                        m_music_select.m_scroll_obj.Calc();
                    }
                    LiveBtnCalc();
                    if (m_music_select.m_scroll_obj.GetScrollChangeFlg())
                    {
                        SetMusicButtonCalc();
                    }
                    // A touched button returns its stored id, which is an index into m_music_tbl;
                    // the movie table for that song is built before the movie list opens next
                    // frame.
                    id_work = m_music_select.GetTouchId();
                    if (id_work >= 0)
                    {
                        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                        m_sel_music_no = id_work;
                        Debug.Log("touch id:" + id_work);
                        m_flow_mode = (int)eFlowMode.music_to_movie;
                        SetMovieTable();
                    }
                }
                else if (m_flow_mode == (int)eFlowMode.music_to_movie)
                {
                    // Shows the movie list and scrolls it to the restored or jumped-to movie, or
                    // to the top. Setting m_live_init_flg here ends the one-time restore, so later
                    // visits to the movie list start from the top.
                    m_movie_select.Open();
                    m_music_select.m_scroll_obj.InitScrollSet(m_sel_music_no);
                    m_music_select.m_scroll_obj.ResetScroll();

                    if (m_old_live_flg && !m_live_init_flg)
                    {
                        m_movie_select.m_scroll_obj.InitScrollSet(m_sel_movie_no);
                        m_live_init_flg = true;
                    }
                    else if(TortezaMenuData.JumpId > 0)
                    {
                        m_movie_select.m_scroll_obj.InitScrollSet(m_sel_movie_no);
                    }
                    else
                    {
                        m_movie_select.m_scroll_obj.InitScrollSet(0);
                    }

                    m_movie_select.m_scroll_obj.ResetScroll();
                    SetMusicButtonCalc();
                    SetMovieButtonCalc();
                    m_music_select.NextClose();
                    m_live_btn_game_in_scr.Close();

                    m_main_menu.SetSubTitleNow((int)TortezaMainMenu.eSubTitle.shop, true);

                    m_flow_mode = (int)eFlowMode.movie_calc;

                    if (TortezaMenuData.TutorialFlg && (m_check_tutorial_no == (int)TortezaTutorial.eTutorialId.ID_70010))
                    {
                        m_tutorial_no = (int)TortezaTutorial.eTutorialId.ID_70020;
                        SetTutorialObj(m_tutorial_no);
                    }
                }
                else if (m_flow_mode == (int)eFlowMode.movie_calc)
                {
                    m_movie_select.Calc();

                    // While the movie list scrolls, any special board a button opened is closed
                    // and its touch flag reset.
                    if (m_movie_select.GetScrollFlg())
                    {
                        TortezaLiveMovieBtn[] tmp_btn_tbl = m_movie_select.GetMovieBtnTbl();
                        for (i = 0; i < tmp_btn_tbl.Length; i++)
                        {
                            if (tmp_btn_tbl[i].GetTouchSpecial())
                            {
                                tmp_btn_tbl[i].ResetTouchSpecial();
                                tmp_btn_tbl[i].CloseBoard();
                            }
                        }
                    }

                    if (TortezaMenuData.TutorialFlg && (m_check_tutorial_no == (int)TortezaTutorial.eTutorialId.ID_70020))
                    {
                        m_tutorial_no = (int)TortezaTutorial.eTutorialId.ID_70021;
                        SetTutorialObj(m_tutorial_no);
                    }

                    if (m_movie_select.m_scroll_obj.GetScrollChangeFlg())
                    {
                        SetMovieButtonCalc();
                    }
                    // A detail touch on any visible button opens that movie's web page, whose file
                    // name is built from the movie id; once a page opens, no selection is taken
                    // that frame.
                    TortezaLiveMovieBtn[] tmp_btn_tbl2 = m_movie_select.GetMovieBtnTbl();
                    for (i = 0; i < tmp_btn_tbl2.Length; i++)
                    {
                        if (tmp_btn_tbl2[i].GetDetailState())
                        {
                            m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                            id_work = m_movie_tbl_list[tmp_btn_tbl2[i].GetId()].id;
                            m_web_view_flg = true;
                            m_web_view_manager.SetURL("WebView/movie_" + id_work.ToString() + ".html");
                            m_web_view_manager.SetButtonNum(1, false);
                            m_web_view_manager.SetText(0, TortezaTextTable.GetText(eTextTbl.close));
                            m_web_view_manager.SetButtonClose(true);
                            m_web_view_manager.Open();
                            break;
                        }
                    }
                    if (!m_web_view_flg)
                    {
                        // When entered from a live, the first movie button's id is selected each
                        // frame without waiting for a touch.
                        if (TortezaMenuData.LiveToMovieShopFlg)
                        {
                            id_work = tmp_btn_tbl2[0].GetId();
                        }
                        else
                        {
                            id_work = m_movie_select.GetTouchId();
                        }

                        if (m_tutorial_movie_download_init == true)
                        {
                            id_work = 0;
                            m_tutorial_movie_download_init = false;
                        }

                        if (id_work >= 0)
                        {
                            m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                            m_sel_movie_no = id_work;

                            tmp_user_movie = m_user_movie_list.Find(delegate (qualanex.entity.UserMovie items)
                            {
                                return items.movieId == m_movie_tbl_list[m_sel_movie_no].id;
                            });

                            //有料で未所持ならゴールド確認表示
                            if (m_movie_tbl_list[m_sel_movie_no].type != 0 && tmp_user_movie == null)
                            {
                                m_flow_mode = (int)eFlowMode.movie_kakunin_dialog_wait;
                                Shop tmp_shop = m_shop_list.Find(delegate (qualanex.entity.Shop items)
                                {
                                    return items.movieId == m_movie_tbl_list[m_sel_movie_no].id;
                                });

                                // The price is scaled by the shop discount and truncated. For
                                // example, a price of 300 with a discount of 0.8 gives 240.
                                int tmp_gold = m_movie_tbl_list[m_sel_movie_no].goldPrice;
                                tmp_gold = (int)((float)tmp_gold * tmp_shop.discount);

                                int tmp_exp = m_movie_tbl_list[m_sel_movie_no].avatarMemberEx;

                                // id_work is reused here as the number of favourite avatar
                                // members; it becomes the experience split count.
                                id_work = 0;
                                for (i = 0; i < (int)TortezaMenuData.eAvatarIDData.Num; i++)
                                {
                                    TortezaAvatarMember tmp_param = TortezaMenuData.GetAvatarMemberData(i);
                                    if (tmp_param.Favorite)
                                    {
                                        id_work++;
                                    }
                                }

                                string tmp_str = string.Empty;

                                qualanex.entity.LivePlace tmp_live = m_live_list.Find(delegate (qualanex.entity.LivePlace items)
                                {
                                    return items.id == m_movie_tbl_list[m_sel_movie_no].livePlaceId;
                                });

                                qualanex.entity.Music tmp_music = m_music_list.Find(delegate (qualanex.entity.Music items)
                                {
                                    return items.id == m_music_tbl[m_sel_music_no];
                                });

                                tmp_str = "<color=#ff0000ff>" + tmp_music.name + "</color>\n" + tmp_live.name + "\n" + TortezaTextTable.GetText(eTextTbl.camera) + m_movie_tbl_list[m_sel_movie_no].name + "\n\n";

                                m_get_exp_view_obj.SetActive(true);
                                m_get_exp_view.SetMovieValue(tmp_gold, tmp_str);

                                m_get_exp_view.SetExpNum(id_work);
                                // Experience is divided evenly by integer division. For example,
                                // 100 split among 3 favourites gives 33 each. r2 numbers the
                                // favourites in order, while i is the member's own index.
                                r = tmp_exp / id_work;
                                r2 = 0;

                                for (i = 0; i < (int)(TortezaMenuData.eAvatarIDData.Num); i++)
                                {
                                    TortezaAvatarMember tmp_member_param = TortezaMenuData.GetAvatarMemberData(i);
                                    if(tmp_member_param.Favorite)
                                    {
                                        m_get_exp_view.SetExpValue(r2, i, r);
                                        r2++;
                                    }
                                }

                                // チュートリアル
                                if (TortezaMenuData.TutorialFlg && (m_check_tutorial_no == (int)TortezaTutorial.eTutorialId.ID_70021))
                                {
                                    m_tutorial_no = (int)TortezaTutorial.eTutorialId.ID_70030;
                                    SetTutorialObj(m_tutorial_no);
                                }

                                m_get_exp_view.Open();
                            }
                            else
                            {
                                // Free or owned movies are checked for a local file. During the
                                // tutorial, or when the file is missing, the download prompt
                                // follows. A file already present offers deletion outside the
                                // shop, and in the shop nothing happens.
                                string movie_path = m_movie_tbl_list[m_sel_movie_no].movieFileName + ".dat";

                                //チュートリアル
                                if (TortezaMenuData.TutorialFlg)
                                {
                                    m_flow_mode = (int)eFlowMode.movie_download_check;
                                }
                                else if (!m_asset_loader.ExistsCheck(movie_path))
                                {
                                    m_flow_mode = (int)eFlowMode.movie_download_check;
                                }
                                else if (!m_shop_flg)
                                {
                                    m_flow_mode = (int)eFlowMode.movie_delete_start;

                                    string tmp_str = string.Empty;

                                    LivePlace tmp_live = m_live_list.Find(delegate (qualanex.entity.LivePlace items)
                                    {
                                        return items.id == m_movie_tbl_list[m_sel_movie_no].livePlaceId;
                                    });

                                    qualanex.entity.Music tmp_music = m_music_list.Find(delegate (qualanex.entity.Music items)
                                    {
                                        return items.id == m_music_tbl[m_sel_music_no];
                                    });

                                    tmp_str = "<color=#ff0000ff>"+ tmp_music.name + "</color>\n" + tmp_live.name + "\n" + TortezaTextTable.GetText(eTextTbl.camera) + m_movie_tbl_list[m_sel_movie_no].name + "\n\n";

                                    m_dialog_manager.SetAutoDeleteFlg(false);
                                    m_dialog_manager.SetDialogType(2);//二択
                                    m_dialog_manager.SetButtonType(2);//システムYES/NO
                                    m_dialog_manager.SetButtonTex(0, 1);//YES
                                    m_dialog_manager.SetButtonTex(1, 2);//No
                                    m_dialog_manager.SetTitle(0);
                                    m_dialog_manager.SetTextCanvasParentFalse(true);
                                    m_dialog_manager.SetText(tmp_str + TortezaTextTable.GetText(eTextTbl.delete_check1));
                                    m_dialog_manager.Open();
                                }
                            }
                        }
                    }
                }
                else if (m_flow_mode == (int)eFlowMode.movie_delete_start)
                {
                    // Touch result 0 is YES: the movie file is deleted and a completion dialog
                    // opens in the same frame. Any other answer returns to the movie list.
                    if (m_dialog_manager.IsClose())
                    {
                        if (m_dialog_manager.GetTouchResult() == 0)//YES
                        {
                            //削除
                            m_flow_mode = (int)eFlowMode.movie_delete_wait;
                            string movie_path = m_movie_tbl_list[m_sel_movie_no].movieFileName + ".dat";
                            m_asset_loader.DeleteFile(movie_path);
                        }
                        else
                        {
                            //削除終了
                            m_flow_mode = (int)eFlowMode.movie_calc;
                        }
                        m_dialog_manager.DestroyDialog();
                    }
                    if (m_flow_mode == (int)eFlowMode.movie_delete_wait)
                    {
                        m_dialog_manager.SetAutoDeleteFlg(false);
                        m_dialog_manager.SetDialogType(0);//リザルト
                        m_dialog_manager.SetButtonType(1);//OK
                        m_dialog_manager.SetButtonTex(0, 0);
                        m_dialog_manager.SetTitle(0);
                        m_dialog_manager.SetTextCanvasParentFalse(true);
                        m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.delete_complete));
                        m_dialog_manager.Open();
                        // Refreshes the button labels so the deleted movie shows its
                        // not-downloaded text again.
                        SetMovieButtonCalc();
                    }
                }
                else if (m_flow_mode == (int)eFlowMode.movie_delete_wait)
                {
                    if (m_dialog_manager.IsClose())
                    {
                        m_flow_mode = (int)eFlowMode.movie_calc;
                        m_dialog_manager.DestroyDialog();
                    }
                }
                else if (m_flow_mode == (int)eFlowMode.movie_to_music)
                {
                    // Switches back from the movie list to the song list and restores the song
                    // scroll to the song that was selected.
                    m_main_menu.SetSubTitleNow((int)TortezaMainMenu.eSubTitle.song, true);

                    m_music_select.NextOpen();
                    m_movie_select.Close();

                    m_music_select.m_scroll_obj.InitScrollSet(m_sel_music_no);

                    m_flow_mode = (int)eFlowMode.music_calc;
                }
                else if (m_flow_mode == (int)eFlowMode.movie_to_music_wait)
                {
                    if (!m_movie_select.IsClosePlay())
                    {
                        m_movie_select.SetHitStopActive(false);
                        m_flow_mode = (int)eFlowMode.music_calc;
                    }
                }
                else if (m_flow_mode == (int)eFlowMode.movie_kakunin_dialog_wait)
                {
                    if (TortezaMenuData.TutorialFlg && (m_check_tutorial_no == (int)TortezaTutorial.eTutorialId.ID_70030))
                    {
                        m_tutorial_no = (int)TortezaTutorial.eTutorialId.ID_70040;
                        SetTutorialObj(m_tutorial_no);
                    }

                    // Acts once the confirmation view has closed and the buy or cancel handler has
                    // set m_buy_flg.
                    if (!m_get_exp_view.IsOpen())
                    {
                        if (m_buy_flg)
                        {
                            // id_work defaults to 1 as the shop id when no shop entry matches the
                            // movie.
                            id_work = 1;
                            int tmp_gold = 0;
                            Shop tmp_shop = m_shop_list.Find(delegate (qualanex.entity.Shop items)
                            {
                                return items.movieId == m_movie_tbl_list[m_sel_movie_no].id;
                            });

                            List<Shop> tmp_shp_lst = m_shop_list.FindAll(delegate (qualanex.entity.Shop items)
                            {
                                return items.movieId == m_movie_tbl_list[m_sel_movie_no].id;
                            });

                            // A movie can have several shop entries. Normal play uses the first
                            // whose summary is not "tutorial_", while the tutorial uses the first
                            // whose summary is "tutorial_"; if none qualifies, the first match
                            // found above is kept.
                            if (!TortezaMenuData.TutorialFlg)
                            {
                                for (int ii = 0; ii < tmp_shp_lst.Count; ii++)
                                {
                                    if (tmp_shp_lst[ii].summary != "tutorial_")
                                    {
                                        tmp_shop = tmp_shp_lst[ii];
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                for (int ii = 0; ii < tmp_shp_lst.Count; ii++)
                                {
                                    if (tmp_shp_lst[ii].summary == "tutorial_")
                                    {
                                        tmp_shop = tmp_shp_lst[ii];
                                        break;
                                    }
                                }
                            }


                            if (tmp_shop != null)
                            {
                                id_work = tmp_shop.id;
                            }

                            tmp_gold = m_movie_tbl_list[m_sel_movie_no].goldPrice;
                            tmp_gold = (int)((float)tmp_gold * tmp_shop.discount);

                            // The movie file name is stored in menu data before the gold check, so
                            // it is available whether the flow goes on to buy or to the gold
                            // purchase flow.
                            TortezaMenuData.SetStringParam(m_movie_tbl_list[m_sel_movie_no].movieFileName);

                            // When the discounted price exceeds the gold held, a two-button dialog
                            // is opened instead of sending the purchase; koban_husoku_wait reads
                            // the answer.
                            if (tmp_gold > TortezaMenuData.GetKoban())
                            {
                                m_flow_mode = (int)eFlowMode.koban_husoku_wait;
                                //エラーダイアログボックス
                                m_dialog_manager.SetAutoDeleteFlg(false);
                                m_dialog_manager.SetDialogType(0);//リザルト
                                m_dialog_manager.SetButtonType(2);//システムYES/NO
                                m_dialog_manager.SetButtonTex(0, 8);//追加要求
                                m_dialog_manager.SetButtonTex(1, 6);//OK
                                m_dialog_manager.SetTitle(0);
                                m_dialog_manager.SetTextCanvasParentFalse(true);
                                m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.koban_husoku));
                                m_dialog_manager.Open();
                            }
                            else
                            {
                                // The shop id and final price go to menu data for ShopBuyResponse
                                // to use, and the reply is polled in movie_buy_response_wait.
                                TortezaMenuData.SetSelectParam((int)TortezaMenuData.eSelectParam.shop_id, id_work);
                                TortezaMenuData.SetSelectParam((int)TortezaMenuData.eSelectParam.shop_gold, tmp_gold);

                                Debug.Log("shop_id:" + id_work + " gold:" + tmp_gold);

                                m_connect.ShopBuyResponse();

                                m_flow_mode = (int)eFlowMode.movie_buy_response_wait;

                                // チュートリアル
                                if (TortezaMenuData.TutorialFlg && (m_check_tutorial_no == (int)TortezaTutorial.eTutorialId.ID_70040))
                                {
                                    m_tutorial_no = (int)TortezaTutorial.eTutorialId.ID_70050;
                                    SetTutorialObj(m_tutorial_no);
                                }
                            }
                        }
                        else
                        {
                            m_flow_mode = (int)eFlowMode.movie_calc;

                            // チュートリアル
                            if (TortezaMenuData.TutorialFlg)
                            {
                                if (m_check_tutorial_no == (int)TortezaTutorial.eTutorialId.ID_70040)
                                {
                                    m_tutorial_no = (int)TortezaTutorial.eTutorialId.ID_70050;
                                    SetTutorialObj(m_tutorial_no);
                                    m_check_tutorial_no = (int)TortezaTutorial.eTutorialId.ID_70020;
                                }
                            }
                            else if (TortezaMenuData.LiveToMovieShopFlg)
                            {
                                m_next_flow_no = m_next_tbl[(int)eMainCenterBtnId.Live];
                                m_out_wait_flg = true;
                            }
                        }
                    }
                }
                else if (m_flow_mode == (int)eFlowMode.movie_buy_response_wait)
                {
                    int result = m_connect.GetResponseResult();
                    if (result >= 0)
                    {
                        // On failure the error dialog opens and the flow falls back to the movie
                        // list rather than resending the purchase.
                        if (result == 0)
                        {
                            m_dialog_manager.SetAutoDeleteFlg(false);
                            m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_close, true, string.Empty);
                            m_dialog_manager.Open();
                            m_error_mode = (int)eErrorMode.error_wait;
                            m_flow_mode = (int)eFlowMode.movie_calc;
                        }
                        else if (result == 1)
                        {
                            // On success the bought entry is added to m_user_movie_list so the
                            // buttons show it as owned, and the "download now?" prompt follows.
                            m_flow_mode = (int)eFlowMode.movie_now_download_check;
                            ShopResponse tmp_shop_repo = TortezaMenuData.GetShopResponse();
                            if (tmp_shop_repo.buyUserMovie != null)
                            {
                                m_user_movie_list.Add(tmp_shop_repo.buyUserMovie);
                            }
                            SetMovieButtonCalc();
                            if (TortezaMenuData.TutorialFlg)
                            {
                                TortezaMenuData.SetTutorialChapterNo(350);
                            }
                        }
                    }
                }
                else if (m_flow_mode == (int)eFlowMode.movie_download_check)
                {
                    // Builds the download prompt text from the song name in red, the live place
                    // name and the camera label with the movie name. The tutorial gets a single OK
                    // button so the only way forward is to download.
                    string tmp_str = string.Empty;

                    LivePlace tmp_live = m_live_list.Find(delegate (qualanex.entity.LivePlace items)
                    {
                        return items.id == m_movie_tbl_list[m_sel_movie_no].livePlaceId;
                    });

                    qualanex.entity.Music tmp_music = m_music_list.Find(delegate (qualanex.entity.Music items)
                    {
                        return items.id == m_music_tbl[m_sel_music_no];
                    });

                    tmp_str = "<color=#ff0000ff>" + tmp_music.name + "</color>\n" + tmp_live.name + "\n" + TortezaTextTable.GetText(eTextTbl.camera) + m_movie_tbl_list[m_sel_movie_no].name + "\n\n";

                    tmp_str += TortezaTextTable.GetText(eTextTbl.download_check);

                    m_dialog_manager.SetAutoDeleteFlg(false);
                    m_dialog_manager.SetDialogType(1);//二択確認
                    if (TortezaMenuData.TutorialFlg)
                    {
                        m_dialog_manager.SetButtonType(1);//OK
                        m_dialog_manager.SetButtonTex(0, 1);//YES
                    }
                    else
                    {
                        m_dialog_manager.SetButtonType(2);//システムYES/NO
                        m_dialog_manager.SetButtonTex(0, 1);//YES
                        m_dialog_manager.SetButtonTex(1, 2);//No
                    }
                    m_dialog_manager.SetTitle(0);
                    m_dialog_manager.SetTextCanvasParentFalse(true);
                    m_dialog_manager.SetText(tmp_str);
                    m_dialog_manager.Open();
                    m_flow_mode = (int)eFlowMode.movie_download_check_wait;

                    // チュートリアル
                    if (TortezaMenuData.TutorialFlg && (m_check_tutorial_no == (int)TortezaTutorial.eTutorialId.ID_70050))
                    {
                        Debug.Log("D-5 1");
                        m_tutorial_no = (int)TortezaTutorial.eTutorialId.ID_70060;
                        SetTutorialObj(m_tutorial_no);
                    }
                }
                else if (m_flow_mode == (int)eFlowMode.movie_now_download_check)
                {
                    // The prompt shown right after a purchase or a tutorial download error. It
                    // offers YES/NO, or only OK in the tutorial, and shares the
                    // download_check_wait handling.
                    m_dialog_manager.SetAutoDeleteFlg(false);
                    m_dialog_manager.SetDialogType(0);//リザルト
                    if (!TortezaMenuData.TutorialFlg)
                    {
                        m_dialog_manager.SetButtonType(2);//システムYES/NO
                        m_dialog_manager.SetButtonTex(0, 1);//YES
                        m_dialog_manager.SetButtonTex(1, 2);//No
                    }
                    else
                    {
                        m_dialog_manager.SetButtonType(1);//OK
                        m_dialog_manager.SetButtonTex(0, 1);//OK
                    }
                    m_dialog_manager.SetTitle(0);
                    string tmp_mes_str = TortezaTextTable.GetText(eTextTbl.download_check_now);
                    m_dialog_manager.SetTextCanvasParentFalse(true);
                    m_dialog_manager.SetText(tmp_mes_str);
                    m_dialog_manager.Open();

                    // チュートリアル
                    if (TortezaMenuData.TutorialFlg && (m_check_tutorial_no == (int)TortezaTutorial.eTutorialId.ID_70050))
                    {
                        m_tutorial_no = (int)TortezaTutorial.eTutorialId.ID_70060;
                        SetTutorialObj(m_tutorial_no);
                    }

                    m_flow_mode = (int)eFlowMode.movie_download_check_wait;
                }
                else if (m_flow_mode == (int)eFlowMode.movie_download_check_wait)
                {
                    // Result 0 starts the download next frame. Any other answer returns to the
                    // movie list, and after a live entry also leaves for the live screen.
                    if (m_dialog_manager.IsClose())
                    {
                        if (m_dialog_manager.GetTouchResult() == 0)//YES
                        {
                            m_flow_mode = (int)eFlowMode.movie_download_start;

                            // チュートリアル
                            if (TortezaMenuData.TutorialFlg && (m_check_tutorial_no == (int)TortezaTutorial.eTutorialId.ID_70060))
                            {
                                m_tutorial_no = (int)TortezaTutorial.eTutorialId.ID_70070;
                                SetTutorialObj(m_tutorial_no);
                            }
                        }
                        else
                        {
                            if (TortezaMenuData.LiveToMovieShopFlg)
                            {
                                m_next_flow_no = m_next_tbl[(int)eMainCenterBtnId.Live];
                                m_out_wait_flg = true;
                            }
                            m_flow_mode = (int)eFlowMode.movie_calc;
                        }
                        m_dialog_manager.DestroyDialog();
                    }
                }
                else if (m_flow_mode == (int)eFlowMode.movie_download_complete)
                {
                    // Waits for both the result dialog to close and the server to answer the
                    // download report, so the report's reply is read before the flow continues.
                    // Any non-negative result continues.
                    if (m_dialog_manager.IsClose())
                    {
                        int tmp_result = m_connect.GetResponseResult();
                        if (tmp_result < 0)
                        {
                            return;//応答待ち
                        }
                        m_flow_mode = (int)eFlowMode.movie_calc;
                        m_dialog_manager.DestroyDialog();

                        // After the tutorial download, a two-button prompt asks whether to play
                        // the rhythm tutorial, and the tutorial chapter is advanced.
                        if (TortezaMenuData.TutorialFlg)
                        {
                            m_flow_mode = (int)eFlowMode.tutorial_dialog_wait;
                            m_dialog_manager.SetDialogType(0);
                            m_dialog_manager.SetButtonType(2);
                            m_dialog_manager.SetTitle(0);
                            m_dialog_manager.SetButtonTex(0, 1);
                            m_dialog_manager.SetButtonTex(1, 24);//スキップと同じテクスチャ
                            m_dialog_manager.SetTextCanvasParentFalse(true);
                            m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.rhythm_skip_text));
                            m_dialog_manager.Open();
                            TortezaMenuData.SetTutorialChapterNo(400);
                        }
                        else if (TortezaMenuData.LiveToMovieShopFlg)
                        {
                            m_next_flow_no = m_next_tbl[(int)eMainCenterBtnId.Live];
                            m_out_wait_flg = true;
                        }

                        // チュートリアル
                        if (TortezaMenuData.TutorialFlg && (m_check_tutorial_no == (int)TortezaTutorial.eTutorialId.ID_70080))
                        {
                            m_tutorial_no = (int)TortezaTutorial.eTutorialId.ID_70090;
                            SetTutorialObj(m_tutorial_no);
                        }
                    }
                }
                else if (m_flow_mode == (int)eFlowMode.movie_capacity_over)
                {
                    if (m_dialog_manager.IsClose())
                    {
                        m_flow_mode = (int)eFlowMode.movie_calc;
                        m_dialog_manager.DestroyDialog();
                    }
                }
                else if (m_flow_mode == (int)eFlowMode.movie_download_start)
                {
                    //スクリーンスリープ禁止

                    Screen.sleepTimeout = SleepTimeout.NeverSleep;
                    Debug.Log("$$$$$$$ SleepTimeout.NeverSleep");
                    m_no_sleep_flg = true;

                    string movie_path = m_movie_tbl_list[m_sel_movie_no].movieFileName + ".dat";
                    m_asset_loader.FileName = movie_path;
                    m_asset_loader.DownloadBundle(true);
                    // The progress dialog has no buttons and deletes itself. Its gauge starts at 0
                    // and is updated each frame in movie_download_wait.
                    m_dialog_manager.SetAutoDeleteFlg(true);
                    m_dialog_manager.SetDialogType(0);//リザルト
                    m_dialog_manager.SetButtonType(0);//まだない
                    m_dialog_manager.SetTitle(1);//DL中
                    m_gage = 0f;
                    m_dialog_manager.SetGage(m_gage);
                    m_dialog_manager.SetTextCanvasParentFalse(true);
                    m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.data_download));
                    m_dialog_manager.Open();
                    m_close_timer = 1f;
                    m_download_flg = false;
                    m_flow_mode = (int)eFlowMode.movie_download_wait;
                }
                else if (m_flow_mode == (int)eFlowMode.movie_download_wait)
                {
                    // Progress is read every frame. On completion the gauge is set to full and the
                    // close timer forced below zero, so the dialog closes that same frame.
                    m_gage = m_asset_loader.GetProgress();
                    //ダウンロード終了検知
                    if (m_asset_loader.DownloadCompFlg)
                    {
                        m_gage = 1f;
                        m_close_timer -= Time.deltaTime;
                        m_download_flg = true;

                        m_close_timer = -1f;
                    }
                    if (m_download_flg)
                    {
                        m_close_timer -= Time.deltaTime;
                    }
                    if (m_close_timer < 0f)
                    {
                        m_dialog_manager.Close();

                        // GetDlOk decides between the completion and error dialogs. A successful
                        // download reports a "download" event keyed by the movie file name, and
                        // both paths refresh the button labels.
                        if (m_asset_loader.GetDlOk())
                        {
                            m_flow_mode = (int)eFlowMode.movie_download_complete;
                            TortezaMetapsManager.TrackEvent(m_movie_tbl_list[m_sel_movie_no].movieFileName, "download", 1);
                            SetMovieButtonCalc();
                        }
                        else
                        {
                            m_flow_mode = (int)eFlowMode.movie_download_error;
                            SetMovieButtonCalc();
                        }

                        //スクリーンスリープ解除

                        Screen.sleepTimeout = SleepTimeout.SystemSetting;
                        Debug.Log("$$$$$$$ SleepTimeout.SystemSetting");
                        m_no_sleep_flg = false;
                    }
                    m_dialog_manager.SetGage(m_gage);

                    // The result dialog opens in the same frame the progress dialog closes. The
                    // downloaded movie id is stored and reported to the server, and
                    // movie_download_complete waits for that reply.
                    if (m_flow_mode == (int)eFlowMode.movie_download_complete)
                    {
                        m_dialog_manager.SetAutoDeleteFlg(false);
                        m_dialog_manager.SetDialogType(0);//リザルト
                        m_dialog_manager.SetButtonType(1);//OK
                        m_dialog_manager.SetButtonTex(0, 0);
                        m_dialog_manager.SetTitle(0);
                        m_dialog_manager.SetTextCanvasParentFalse(true);
                        m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.download_complete));
                        m_dialog_manager.Open();
                        TortezaMenuData.SetSelectParam((int)TortezaMenuData.eSelectParam.download_movie_id, m_movie_tbl_list[m_sel_movie_no].id);
                        m_connect.MovieDownloadResponse();

                        // チュートリアル
                        if (TortezaMenuData.TutorialFlg && (m_check_tutorial_no == (int)TortezaTutorial.eTutorialId.ID_70070))
                        {
                            m_tutorial_no = (int)TortezaTutorial.eTutorialId.ID_70080;
                            SetTutorialObj(m_tutorial_no);
                        }
                    }
                    else if (m_flow_mode == (int)eFlowMode.movie_download_error)
                    {
                        m_dialog_manager.SetAutoDeleteFlg(false);
                        m_dialog_manager.SetDialogType(0);//リザルト
                        m_dialog_manager.SetButtonType(1);//OK
                        m_dialog_manager.SetButtonTex(0, 0);
                        m_dialog_manager.SetTitle(0);
                        m_dialog_manager.SetTextCanvasParentFalse(true);
                        m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.download_error));
                        m_dialog_manager.Open();

                        // チュートリアル
                        if (TortezaMenuData.TutorialFlg)
                        {
                            m_check_tutorial_no = (int)TortezaTutorial.eTutorialId.ID_70050;
                        }
                    }
                }
                else if (m_flow_mode == (int)eFlowMode.movie_download_error)
                {
                    if (m_dialog_manager.IsClose())
                    {
                        m_flow_mode = (int)eFlowMode.movie_calc;
                        m_dialog_manager.DestroyDialog();

                        // During the tutorial, the flow returns to the download prompt instead of
                        // the movie list, so the player must retry.
                        if (TortezaMenuData.TutorialFlg)
                        {
                            m_flow_mode = (int)eFlowMode.movie_now_download_check;
                        }
                    }
                }
                else if (m_flow_mode == (int)eFlowMode.tutorial_dialog_wait)
                {
                    if (m_dialog_manager.IsClose())
                    {
                        // Result 0 starts the rhythm tutorial game, and any other answer goes to
                        // the live flow.
                        if (m_dialog_manager.GetTouchResult() == 0)
                        {
                            int i0;

                            // Remaps the saved GUI pattern for the rhythm game; for example, saved
                            // pattern 0 becomes 3 and saved pattern 2 becomes 0.
                            int[] tmp_tbl = new int[5];
                            tmp_tbl[0] = 3;
                            tmp_tbl[1] = 4;
                            tmp_tbl[2] = 0;
                            tmp_tbl[3] = 1;
                            tmp_tbl[4] = 2;

                            CsyGameSettings tmp_set = new CsyGameSettings();
                            CsyGameSettings tmp_pres_set = TortezaMenuData.GetGameOption();

                            tmp_set.NoteSpeedLive = tmp_pres_set.NoteSpeedLive;
                            tmp_set.NoteSpeedRhythm = tmp_pres_set.NoteSpeedRhythm;
                            tmp_set.IconDesignLive = tmp_pres_set.IconDesignLive;
                            tmp_set.IconDesignRhythm = tmp_pres_set.IconDesignRhythm;
                            tmp_set.ComboDisplayPositionLive = tmp_pres_set.ComboDisplayPositionLive;
                            tmp_set.ComboDisplayPositionRhythm = tmp_pres_set.ComboDisplayPositionRhythm;
                            tmp_set.RatingDisplayPositionLive = tmp_pres_set.RatingDisplayPositionLive;
                            tmp_set.RatingDisplayPositionRhythm = tmp_pres_set.RatingDisplayPositionRhythm;
                            tmp_set.SkillActivationDisplayLive = tmp_pres_set.SkillActivationDisplayLive;
                            tmp_set.SkillActivationDisplayRhythm = tmp_pres_set.SkillActivationDisplayRhythm;
                            tmp_set.CallDisplay = tmp_pres_set.CallDisplay;
                            tmp_set.Chime = tmp_pres_set.Chime;
                            tmp_set.NoteDirection = tmp_pres_set.NoteDirection;

                            tmp_set.GUIPattern = tmp_tbl[tmp_pres_set.GUIPattern];

                            TortezaMenuData.GameOptionPatternType = tmp_set.GUIPattern;

                            // Copies six button offsets starting at six times the saved, not
                            // remapped, pattern. For example, saved pattern 1 copies offsets 6 to
                            // 11.
                            Vector3[] tmp_ver_work = new Vector3[6];
                            int id_set;
                            for (i0=0; i0<6; i0++)
                            {
                                id_set = i0 + 6 * tmp_pres_set.GUIPattern;
                                tmp_ver_work[i0] = tmp_pres_set.ButtonOffsets[id_set];
                            }
                            tmp_set.ButtonOffsets = tmp_ver_work;

                            CsySolvario.SetupLiveData(null, null, null, null);
                            CsySolvario.LiveData.PlayMode = ePlayMode.RHYTHM;

                            CsySolvario.GameSettings = tmp_set;
                            m_next_flow_no = TortezaFlowConst.FLOW_GAME;
                            m_out_wait_flg = true;
                            tmp_set.TutorialMode = eTutorialMode.RHYTHM;
                            TortezaMenuData.LiveGameMode = (int)TortezaMenuData.eLiveGameMode.ID_RHYTHM;
                            // Sets the out-animation phase directly, so the screen starts leaving
                            // without waiting for the next main-menu check.
                            m_mode = MODE_OUT_ANIME_START;
                        }
                        else
                        {
                            m_next_flow_no = TortezaFlowConst.FLOW_LIVE;
                            m_out_wait_flg = true;
                        }

                        m_flow_mode = (int)eFlowMode.movie_calc;
                        m_dialog_manager.DestroyDialog();
                    }
                }
                else if (m_flow_mode == (int)eFlowMode.koban_husoku_wait)
                {
                    if (m_dialog_manager.IsClose())
                    {
                        // Button 0 leaves for the gold purchase flow. The song and movie ids saved
                        // here, together with MovieToKobanFlg, let Init reopen the same selection
                        // on return; any other answer returns to the movie list.
                        if (m_dialog_manager.GetTouchResult() == 0)
                        {
                            m_next_flow_no = TortezaFlowConst.FLOW_SHOP_KOBAN_PURCHASE;
                            TortezaMenuData.MovieToKobanFlg = true;
                            m_out_wait_flg = true;
                            m_music_select.Close();
                            m_movie_select.Close();
                            m_live_btn_game_in_scr.Close();
                            TortezaMenuData.SetSelectParam((int)TortezaMenuData.eSelectParam.sel_music_id, m_music_tbl[m_sel_music_no]);
                            TortezaMenuData.SetSelectParam((int)TortezaMenuData.eSelectParam.sel_movie_id, m_movie_tbl_list[m_sel_movie_no].id);
                        }
                        else
                        {
                            m_flow_mode = (int)eFlowMode.movie_calc;
                        }
                        m_dialog_manager.DestroyDialog();
                    }
                }
                else if(m_flow_mode == (int)eFlowMode.music_name_list_open)
                {
                    // Waits for the song scroll list to finish closing before showing the
                    // song-name list, and opens the GUI panels on the same condition used in
                    // music_in.
                    if(m_music_select.IsClose())
                    {
                        m_music_name_select.Open();

                        if (m_gui_base_tbl[(int)eGuiBaseTbl.mission].state != eGuiState.idle && m_gui_base_tbl[(int)eGuiBaseTbl.change].state != eGuiState.idle)
                        {
                            for (i = 0; i < m_gui_btn_base_tbl.Length; i++)
                            {
                                m_gui_btn_base_tbl[i].Open();
                            }
                            m_gui_base_tbl[(int)eGuiBaseTbl.mission].Open();
                            m_gui_base_tbl[(int)eGuiBaseTbl.change].Open();
                        }

                        m_flow_mode = (int)eFlowMode.music_name_list_wait;
                    }
                }
                else if(m_flow_mode == (int)eFlowMode.music_name_list_wait)
                {
                    m_music_name_select.Calc();

                    // A touch yields an index into m_music_tbl, which SetMovieTable uses; -1 means
                    // no touch this frame.
                    int tmp_touch = m_music_name_select.GetTouchMusicId();

                    if(tmp_touch != -1)
                    {
                        m_sel_music_no = tmp_touch;
                        Debug.Log("touch id:" + tmp_touch);
                        m_flow_mode = (int)eFlowMode.music_name_list_close;
                        m_music_name_select.Close();
                    }
                }
                else if(m_flow_mode == (int)eFlowMode.music_name_list_close)
                {
                    // Once the song-name list has closed, the movie table is built and the movie
                    // list opens. m_move_list_to_movie makes the back button return to the
                    // song-name list.
                    if(m_music_name_select.IsClose())
                    {
                        SetMovieTable();
                        m_flow_mode = (int)eFlowMode.music_to_movie;
                        m_music_select.Open();
                        m_gui_base_tbl[(int)eGuiBaseTbl.game].Open();
                        m_move_list_to_movie = true;
                    }
                }
            }
            else if (m_error_mode == (int)eErrorMode.error_wait)
            {
                // The failed request is resent by the flow mode that was rewound before this state
                // was entered.
                if (m_dialog_manager.IsClose())
                {
                    m_error_mode = (int)eErrorMode.none;
                    m_dialog_manager.DestroyDialog();
                }
            }
        }
        else
        {
            // While a web page is open, nothing else runs until the view reports it is gone.
            if (!m_web_view_manager.GetView())
            {
                m_web_view_flg = false;
            }
        }
    }

    /// <summary>
    /// Fills the visible song buttons from the scroll position. The first button-count minus one
    /// buttons show rows starting at the scroll point, and the last button shows the row just above
    /// it. For example, with six buttons and scroll point 10, buttons 0 to 4 show rows 10 to 14 and
    /// button 5 shows row 9. Rows past m_music_tbl or on disabled objects are left as they were.
    /// </summary>
    private void SetMusicButtonCalc()
    {
        int sc_point = m_music_select.m_scroll_obj.GetScrollPoint();

        int i,j,h,e;
        TortezaLiveMusicBtn[] tmp_music_btn_tbl = m_music_select.GetMusicBtnTbl();

        h = m_music_select.GetButtonNum() - 1;

        for (i = 0; i < h; i++)
        {
            if (m_music_select.m_scroll_obj.GetObjEnable(i)&&(m_music_tbl.Length > (sc_point+ i)))
            {
                j = m_music_tbl[sc_point + i];
                tmp_music_btn_tbl[i].SetId(sc_point + i);
                // The title sprite index is the song id minus one.
                tmp_music_btn_tbl[i].SetTitle(j-1);
                SetMusicText(i, j);
            }
        }
        if (sc_point > 0)
        {
            e = m_music_tbl[sc_point - 1];
            tmp_music_btn_tbl[h].SetId(sc_point-1);
            tmp_music_btn_tbl[h].SetTitle(e-1);
            SetMusicText(h,e);
        }
    }

    /// <summary>
    /// Fills one song button with stamina, BPM, difficulty notes and clear ranks. The music item
    /// shown is the one matching the current game type, length and difficulty; with no such item
    /// the button shows zeros and no ranks.
    /// </summary>
    private void SetMusicText(int no,int id)
    {
        string txt_str;

        qualanex.entity.Music tmp_music;

        qualanex.entity.UserMusicItem tmp_user_music_param = null;
        bool clear_flg;
        int iw;

        TortezaLiveMusicBtn[] tmp_music_btn_tbl = m_music_select.GetMusicBtnTbl();

        tmp_music = m_music_list.Find(delegate (qualanex.entity.Music items) 
        {
            return items.id == id;
        });

        qualanex.entity.MusicItem temp_music_item = tmp_music.musicItemList.Find(delegate (qualanex.entity.MusicItem items)
        {
            return items.type == m_game_no_change_tbl[m_game_no] && items.musicType == m_music_len_change_tbl[m_music_len_no] && items.defficulty == m_diff_no;
        });

        // The user's result is looked up by the matched music item's id; a missing result list, an
        // empty list or no matching item all mean not cleared.
        if (m_area_response.userMusicItemList != null)
        {
            if (m_area_response.userMusicItemList != null && m_area_response.userMusicItemList.Count > 0 && temp_music_item != null)
            {
                tmp_user_music_param = m_area_response.userMusicItemList.Find(delegate (qualanex.entity.UserMusicItem items)
                {
                    return items.musicItemId == temp_music_item.id;
                });
            }
            else
            {
                tmp_user_music_param = null;
            }
        }

        if (tmp_user_music_param == null)
        {
            clear_flg = false;
        }
        else
        {
            clear_flg = true;
        }
        if (temp_music_item == null)
        {
            tmp_music_btn_tbl[no].SetRank(0, -1);
            tmp_music_btn_tbl[no].SetRank(1, -1);
            tmp_music_btn_tbl[no].SetRank(2, -1);

            txt_str = "0";
            tmp_music_btn_tbl[no].SetText(2, txt_str);
            tmp_music_btn_tbl[no].SetTextEnable(2, false);

            m_sel_music_stamina = 0;
            txt_str = m_sel_music_stamina.ToString();
            tmp_music_btn_tbl[no].SetText(0, txt_str);
            txt_str = "0";
            tmp_music_btn_tbl[no].SetText(1, txt_str);
            txt_str = string.Empty;
            tmp_music_btn_tbl[no].SetText(3, txt_str);

            iw = 0;
            tmp_music_btn_tbl[no].SetOnpu(iw);

            return;
        }

        m_sel_music_stamina = temp_music_item.cpCost;
        txt_str = m_sel_music_stamina.ToString();
        tmp_music_btn_tbl[no].SetText(0, txt_str);

        // A positive minimum BPM shows a range such as "120-180"; otherwise only the maximum is
        // shown.
        if (tmp_music.bpmMin > 0)
        {
            txt_str = tmp_music.bpmMin.ToString() + "-" + tmp_music.bpmMax.ToString();
        }
        else
        {
            txt_str = tmp_music.bpmMax.ToString();
        }
        tmp_music_btn_tbl[no].SetText(1, txt_str);

        //曲名は別のリストで管理→テクスチャ
        txt_str = string.Empty;
        tmp_music_btn_tbl[no].SetText(3, txt_str);
        iw = temp_music_item.displayDefficulty;
        tmp_music_btn_tbl[no].SetOnpu(iw);

        // Ranks are inverted for the button sprites. bestRank 1 shows sprite 4, and bestTotalRank
        // 3 shows (10 - 3) / 2 = 3 after integer division. Not cleared shows -1 in every rank
        // slot.
        if (clear_flg)
        {
            //ランク
            iw = 5 - tmp_user_music_param.bestRank;
            tmp_music_btn_tbl[no].SetRank(0, iw);
            iw = 5 - tmp_user_music_param.bestScoreRank;
            tmp_music_btn_tbl[no].SetRank(1, iw);
            iw = (10 - tmp_user_music_param.bestTotalRank) / 2;
            tmp_music_btn_tbl[no].SetRank(2, iw);
            //レーティング
            iw = (int)tmp_user_music_param.bestRankValue;
            txt_str = iw.ToString();
            tmp_music_btn_tbl[no].SetText(2, txt_str);
            tmp_music_btn_tbl[no].SetTextEnable(2, false);
        }
        else
        {
            tmp_music_btn_tbl[no].SetRank(0, -1);
            tmp_music_btn_tbl[no].SetRank(1, -1);
            tmp_music_btn_tbl[no].SetRank(2, -1);

            txt_str = "0";
            tmp_music_btn_tbl[no].SetText(2, txt_str);
            tmp_music_btn_tbl[no].SetTextEnable(2, false);
        }
    }

    /// <summary>
    /// Same layout as SetMusicButtonCalc, but for movies. Indices at or past m_movie_max are
    /// skipped, special boards are reset, and the thumbnail falls back to the id 0 sprite when a
    /// movie has none.
    /// </summary>
    private void SetMovieButtonCalc()
    {
        int sc_point = m_movie_select.m_scroll_obj.GetScrollPoint();
        int i, h, j;
        Sprite tmp_sprite;

        TortezaLiveMovieBtn[] tmp_movie_btn_tbl = m_movie_select.GetMovieBtnTbl();

        h = m_movie_select.GetButtonNum() - 1;

        for (i = 0; i < h; i++)
        {
            if (m_movie_select.m_scroll_obj.GetObjEnable(i))
            {
                j = sc_point + i;

                if (j < m_movie_max)
                {
                    tmp_movie_btn_tbl[i].SetId(j);
                    tmp_movie_btn_tbl[i].SetSpecial(-1);

                    tmp_sprite = m_movie_samuneiru_list.GetIdToSprite(m_movie_tbl_list[j].id);

                    if (tmp_sprite == null)
                    {
                        tmp_sprite = m_movie_samuneiru_list.GetIdToSprite(0);
                    }

                    tmp_movie_btn_tbl[i].SetSamuneSprite(tmp_sprite);
                    SetMovieText(i, j);
                }
            }
        }

        if (sc_point > 0)
        {
            j = sc_point - 1;

            tmp_movie_btn_tbl[h].SetId(j);
            tmp_movie_btn_tbl[h].SetSpecial(-1);
            tmp_sprite = m_movie_samuneiru_list.GetIdToSprite(m_movie_tbl_list[j].id);

            if (tmp_sprite == null)
            {
                tmp_sprite = m_movie_samuneiru_list.GetIdToSprite(0);
            }

            tmp_movie_btn_tbl[h].SetSamuneSprite(tmp_sprite);
            SetMovieText(h, j);
        }
    }

    /// <summary>
    /// Fills one movie button from m_movie_tbl_list. Type 0 is free, type 1 is paid, and any other
    /// type is treated as an event movie. Labels depend on ownership, whether the file exists
    /// locally and whether this is the shop flow; the gold value shown is the discounted price only
    /// for paid movies not owned yet, and the event movie's own price for other types.
    /// </summary>
    private void SetMovieText(int no, int id)
    {
        int iw = 0;
        string txt_str;

        TortezaLiveMovieBtn[] tmp_movie_btn_tbl = m_movie_select.GetMovieBtnTbl();

        qualanex.entity.Movie movie_data = m_movie_tbl_list[id];

        qualanex.entity.LivePlace live_data = m_live_list.Find(delegate (qualanex.entity.LivePlace items)
        {
            return items.id == movie_data.livePlaceId;
        });
        tmp_movie_btn_tbl[no].SetHaveFlg(false);

        // A free movie shows the purchased label when its file is missing and the delete label
        // when it is present.
        if (movie_data.type == 0)//無料ループ
        {
            txt_str = movie_data.movieFileName + ".dat";
            //外部からインストールされたファイルも対応
            if (!m_asset_loader.ExistsCheck(txt_str))
            {
                tmp_movie_btn_tbl[no].SetText(9, TortezaTextTable.GetText(eTextTbl.kounyu_zumi));
            }
            else
            {
                tmp_movie_btn_tbl[no].SetText(9, TortezaTextTable.GetText(eTextTbl.data_delete));
            }
            tmp_movie_btn_tbl[no].SetTextEnable(1, false);
            iw = 0;
            tmp_movie_btn_tbl[no].SetBuyFlg(false);
            tmp_movie_btn_tbl[no].SetFreeFlg(true);
        }
        else if (movie_data.type == 1)//有料ループ
        {
            UserMovie tmp_user_movie = m_user_movie_list.Find(delegate (qualanex.entity.UserMovie items)
            {
                return items.movieId == movie_data.id;
            });

            // An unowned paid movie is still marked as held when its file exists locally, and
            // shows the discounted price with the buy flag set.
            if (tmp_user_movie == null)
            {
                txt_str = movie_data.movieFileName + ".dat";
                if (m_asset_loader.ExistsCheck(txt_str))
                {
                    tmp_movie_btn_tbl[no].SetHaveFlg(true);
                }
                Shop tmp_shop = m_shop_list.Find(delegate (qualanex.entity.Shop items)
                {
                    return items.movieId == movie_data.id;
                });

                tmp_movie_btn_tbl[no].SetText(9, TortezaTextTable.GetText(eTextTbl.toll_movie));
                tmp_movie_btn_tbl[no].SetTextEnable(1, false);
                iw = (int)(movie_data.goldPrice * tmp_shop.discount);
                tmp_movie_btn_tbl[no].SetBuyFlg(true);
            }
            else
            {
                // An owned paid movie without a file shows the purchased label. With the file
                // present, the shop shows play-ok, or the purchased label during the tutorial, and
                // the other flow shows delete.
                txt_str = movie_data.movieFileName + ".dat";
                //外部からインストールされたファイルも対応
                if (!m_asset_loader.ExistsCheck(txt_str))
                {
                    tmp_movie_btn_tbl[no].SetText(1, TortezaTextTable.GetText(eTextTbl.kounyu_zumi));
                    tmp_movie_btn_tbl[no].SetTextEnable(9, false);
                }
                else
                {
                    tmp_movie_btn_tbl[no].SetHaveFlg(true);
                    if (m_shop_flg)
                    {
                        if (TortezaMenuData.TutorialFlg)
                        {
                            tmp_movie_btn_tbl[no].SetText(1, TortezaTextTable.GetText(eTextTbl.kounyu_zumi));
                        }
                        else
                        {
                            tmp_movie_btn_tbl[no].SetText(1, TortezaTextTable.GetText(eTextTbl.play_ok));
                        }
                        tmp_movie_btn_tbl[no].SetTextEnable(9, false);
                    }
                    else
                    {
                        tmp_movie_btn_tbl[no].SetText(1, TortezaTextTable.GetText(eTextTbl.data_delete));
                        tmp_movie_btn_tbl[no].SetTextEnable(9, false);
                    }
                }
                iw = 0;
                tmp_movie_btn_tbl[no].SetBuyFlg(false);
            }
            tmp_movie_btn_tbl[no].SetFreeFlg(false);
        }
        else//イベントループ
        {
            tmp_movie_btn_tbl[no].SetText(1, TortezaTextTable.GetText(eTextTbl.event_movie));
            tmp_movie_btn_tbl[no].SetTextEnable(9, false);
            iw = movie_data.goldPrice;
            tmp_movie_btn_tbl[no].SetBuyFlg(false);
        }

        tmp_movie_btn_tbl[no].SetText(0, movie_data.name);
        tmp_movie_btn_tbl[no].SetKoban(iw);

        tmp_movie_btn_tbl[no].SetText(4, live_data.summary);
        tmp_movie_btn_tbl[no].SetText(5, live_data.name);

        //属性
        tmp_movie_btn_tbl[no].SetIcon(movie_data.element);

        //newマークをアクティブにして装飾
        tmp_movie_btn_tbl[no].m_obj_tbl[4].SetActive(true);

        //イベント期間内限定はスペシャル表示
        if (m_eve_movie_list.Count > 0)
        {
            EventMovie tmp_eve_movie = m_eve_movie_list.Find(delegate (qualanex.entity.EventMovie items)
            {
                return items.movieId == movie_data.id;
            });

            if (tmp_eve_movie != null)
            {
                tmp_movie_btn_tbl[no].SetSpecial(0);
                tmp_movie_btn_tbl[no].m_obj_tbl[2].SetActive(true);
                //テキスト
                string tmp_str = string.Empty;
                qualanex.entity.Event tmp_event = TortezaMenuData.GetEventListResponse().eventList.Find(delegate(qualanex.entity.Event items)
                {
                    return items.id == tmp_eve_movie.eventId;
                });
                tmp_str = TortezaTextTable.GetText(eTextTbl.kikan_str1) + tmp_event.startEventDate.Month.ToString() + "/" + tmp_event.startEventDate.Day.ToString() + TortezaTextTable.GetText(eTextTbl.namisen) + tmp_event.endEventDate.Month.ToString() + "/" + tmp_event.endEventDate.Day.ToString() + TortezaTextTable.GetText(eTextTbl.kikan_str2);
                tmp_movie_btn_tbl[no].SetText((int)TortezaLiveMovieBtn.eEventTbl.period, tmp_str);
                switch (tmp_eve_movie.value)
                {
                    case (int)TortezaMenuData.eEventMovieType.Movie:
                        tmp_str = TortezaTextTable.GetText(eTextTbl.kouka_str1) + tmp_eve_movie.eventItemCorrect.ToString() + TortezaTextTable.GetText(eTextTbl.kouka_str2);
                        break;
                    case (int)TortezaMenuData.eEventMovieType.Bingo:
                        tmp_str = LanrarelTextTable.GetText(eTextTblYt.event_movie_bing);
                        break;
                    default:
                        tmp_str = string.Empty;
                        break;
                }
                tmp_movie_btn_tbl[no].SetText((int)TortezaLiveMovieBtn.eEventTbl.effect, tmp_str);

                if (tmp_eve_movie.resumeTime != 0)
                {
                    tmp_str = TortezaTextTable.GetText(eTextTbl.kouka_str3);
                }
                else
                {
                    tmp_str = string.Empty;
                }
                tmp_movie_btn_tbl[no].SetText((int)TortezaLiveMovieBtn.eEventTbl.future, tmp_str);
            }
            else
            {
                tmp_movie_btn_tbl[no].m_obj_tbl[2].SetActive(false);
            }
        }
        else
        {
            tmp_movie_btn_tbl[no].m_obj_tbl[2].SetActive(false);
        }
    }

    /// <summary>
    /// Builds m_music_tbl: the ids of songs that have movies in the current filter list, ordered by
    /// the songs' orderNo. Only consecutive repeats of a musicId are collapsed, so the movie list
    /// is expected to be grouped by song. For example, movie song ids 3,3,5,7,7 give 3,5,7, and a
    /// song order of 7,3,9,5 turns that into 7,3,5.
    /// </summary>
    private void CreateMusicTbl()
    {
        int i, j, g;
        int tmp_music_work = 0;
        int k, cnt;

        List<qualanex.entity.Area> tmp_music_area_list = m_area_list.FindAll(
            delegate (qualanex.entity.Area items)
            {
                return items.type == (int)TortezaMenuData.eAreaListId.Song;
            }
            );

        tmp_music_area_list.Sort(delegate (qualanex.entity.Area a, qualanex.entity.Area b)
        {
            return (a.orderNo - b.orderNo);
        });

        //有効な楽曲id作成
        List<qualanex.entity.Movie> tmp_use_list = GetUseListData();

        int len = 0;
        len = tmp_use_list.Count;
        int[] tmp_music_id_tbl = new int[len];
        int[] tmp_music_no_tbl = new int[len];

        g = 0;
        tmp_music_work = -1;
        for (i=0; i<len; i++)
        {
            tmp_music_id_tbl[i] = 0;
            if(tmp_music_work != tmp_use_list[i].musicId)
            {
                tmp_music_work = tmp_use_list[i].musicId;
                tmp_music_id_tbl[g] = tmp_music_work;
                g++;
            }
        }

        //tmp_music_id_tbl配列内のOrderNo調べ
        m_music_select.m_scroll_obj.SetMaxNum(g);
        m_music_tbl = new int[g];

        len = m_music_list.Count;
        cnt = 0;
        // Walking m_music_list in display order records, for each song that matches, its position
        // among the distinct ids; the break is done by setting j to g.
        for (i = 0; i < len; i++)
        {
            for (j = 0; j < g; j++)
            {
                if (m_music_list[i].id == tmp_music_id_tbl[j])
                {
                    tmp_music_no_tbl[cnt] = j;
                    cnt++;
                    j = g;
                }
            }
        }

        for (i = 0; i < g; i++)
        {
            m_music_tbl[i] = tmp_music_id_tbl[tmp_music_no_tbl[i]];
        }
    }

    /// <summary>
    /// Splits the on-sale movies into not purchased and purchased, and appends purchased ones to
    /// m_movie_enable. Purchased movies without a local file go to the not-downloaded list. Sorting
    /// by musicId groups each song's movies, which CreateMusicTbl needs.
    /// </summary>
    private void SetFilterPurchase()
    {
        m_movie_not_purchase.Clear();
        m_movie_purchase.Clear();
        m_movie_not_download.Clear();

        for (int i = 0; i < m_movie_goods_all.Count; i++)
        {
            qualanex.entity.UserMovie user_param = m_user_movie_list.Find(delegate (qualanex.entity.UserMovie items)
              {
                  return items.movieId == m_movie_goods_all[i].id;
              });

            if ((user_param == null))
            {
                m_movie_not_purchase.Add(m_movie_goods_all[i]);
            }
            else
            {
                m_movie_purchase.Add(m_movie_goods_all[i]);
                m_movie_enable.Add(m_movie_goods_all[i]);

                //DLする
                string movie_path = m_movie_goods_all[i].movieFileName + ".dat";
                if (!m_asset_loader.ExistsCheck(movie_path))
                {
                    m_movie_not_download.Add(m_movie_goods_all[i]);
                }
            }
        }

        m_movie_not_purchase.Sort(delegate (qualanex.entity.Movie a, qualanex.entity.Movie b)
        {
            return (a.musicId - b.musicId);
        });
        m_movie_purchase.Sort(delegate (qualanex.entity.Movie a, qualanex.entity.Movie b)
        {
            return (a.musicId - b.musicId);
        });
        m_movie_enable.Sort(delegate (qualanex.entity.Movie a, qualanex.entity.Movie b)
        {
            return (a.musicId - b.musicId);
        });

        // Outside the shop, the not-downloaded list is rebuilt from all enabled movies that are
        // owned or free.
        if (!m_shop_flg)
        {
            m_movie_not_download.Clear();

            for (int i = 0; i < m_movie_enable.Count; i++)
            {
                qualanex.entity.UserMovie user_param = m_user_movie_list.Find(delegate (qualanex.entity.UserMovie items)
                {
                    return items.movieId == m_movie_enable[i].id;
                });

                if (user_param != null || m_movie_enable[i].type == 0)
                {
                    //DLする
                    string movie_path = m_movie_enable[i].movieFileName + ".dat";
                    if (!m_asset_loader.ExistsCheck(movie_path))
                    {
                        m_movie_not_download.Add(m_movie_enable[i]);
                    }
                }
            }
        }

        m_movie_not_download.Sort(delegate (qualanex.entity.Movie a, qualanex.entity.Movie b)
        {
            return (a.musicId - b.musicId);
        });

        //マイリストでないとき有効
        if (!m_shop_flg)
        {
            m_movie_special_effect.Clear();

            TortezaAvatarMember tmp_avatar_param;
            int[] tmp_oshi_list = new int[(int)TortezaMenuData.eAvatarIDData.Num];
            int tmp_oshi_num = 0;

            for (int i = 0; i < (int)(TortezaMenuData.eAvatarIDData.Num); i++)
            {
                tmp_avatar_param = TortezaMenuData.GetAvatarMemberData(i);

                tmp_oshi_list[i] = 0;

                if (tmp_avatar_param.Favorite)
                {
                    tmp_oshi_list[tmp_oshi_num] = tmp_avatar_param.AvatarMemberId;
                    tmp_oshi_num++;
                }
            }
        }
    }

    /// <summary>
    /// Builds m_movie_tbl_list from the filtered list for the selected song and sizes the movie
    /// scroll to match. During the tutorial only movies within a fixed id range are kept. Requires
    /// m_music_tbl and a valid m_sel_music_no.
    /// </summary>
    private void SetMovieTable()
    {
        List<qualanex.entity.Movie> tmp_movie_list = GetUseListData();

        if(!TortezaMenuData.TutorialFlg)
        {
            m_movie_tbl_list = tmp_movie_list.FindAll(delegate (qualanex.entity.Movie items)
            {
                return items.musicId == m_music_tbl[m_sel_music_no];
            });

            m_movie_tbl_list.Sort(delegate (qualanex.entity.Movie a, qualanex.entity.Movie b)
            {
                return (a.orderNo - b.orderNo);
            });

            m_movie_max = m_movie_tbl_list.Count;
            m_movie_select.m_scroll_obj.SetMaxNum(m_movie_max);
        }
        else
        {
            m_movie_tbl_list = tmp_movie_list.FindAll(delegate (qualanex.entity.Movie items)
            {
                return items.musicId == m_music_tbl[m_sel_music_no] && items.id >= 30101 && items.id <= 30106;
            });

            m_movie_tbl_list.Sort(delegate (qualanex.entity.Movie a, qualanex.entity.Movie b)
            {
                return (a.orderNo - b.orderNo);
            });

            m_movie_max = m_movie_tbl_list.Count;
            m_movie_select.m_scroll_obj.SetMaxNum(m_movie_max);
        }
    }

    /// <summary>
    /// Used for a JumpId. It finds the movie in the filtered list, then its song's index in
    /// m_music_tbl, and then the movie's index among that song's movies sorted by orderNo. If the
    /// movie or its song is not listed, m_sel_music_no and m_sel_movie_no are left unchanged.
    /// </summary>
    private void SearchMovieId(int id)
    {
        int i;

        List<qualanex.entity.Movie> tmp_movie_list = GetUseListData();
        List<Movie> tmp_search;
        Movie tmp_search_result;

        int music_wk = 0;
        int mu_id = -1;
        //Idから楽曲Idを調べる

        tmp_search_result = tmp_movie_list.Find(delegate (qualanex.entity.Movie items)
        {
            return items.id == id;
        });

        if(tmp_search_result != null)
        {
            music_wk = tmp_search_result.musicId;
        }
        
        if (music_wk > 0)
        {
            //楽曲idからmusic_tblを調べる
            for(i=0; i<m_music_tbl.Length; i++)
            {
                if(m_music_tbl[i] == music_wk)
                {
                    mu_id = i;
                    break;
                }
            }

            if (mu_id >= 0)
            {
                //該当楽曲の1ページ目にするMusicBtnの刷新
                m_sel_music_no = mu_id;
                Debug.Log("m_sel_music_no:" + m_sel_music_no);
                m_music_select.m_scroll_obj.InitScrollSet(m_sel_music_no);

                //MovieTableの記録
                tmp_search = tmp_movie_list.FindAll(delegate (qualanex.entity.Movie items)
                {
                    return items.musicId == m_music_tbl[m_sel_music_no];
                });

                tmp_search.Sort(delegate (qualanex.entity.Movie a, qualanex.entity.Movie b)
                {
                    return (a.orderNo - b.orderNo);
                });

                for (i = 0; i < tmp_search.Count; i++)
                {
                    if (tmp_search[i].id == id)
                    {
                        m_sel_movie_no = i;
                        Debug.Log("m_sel_movie_no:" + m_sel_movie_no);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps the filter choice to a movie list. Choice 0 means all on-sale movies in the shop and
    /// the enabled list elsewhere, 1 not purchased, 2 purchased, 3 not downloaded, 4 the special
    /// effect list and 5 all on-sale movies. Any other value returns m_movie_list.
    /// </summary>
    private List<qualanex.entity.Movie> GetUseListData()
    {
        List<qualanex.entity.Movie> tmp_use_list = m_movie_list;

        int filter_num = m_filter_movie_shop.GetSelect();

        switch (filter_num)
        {
            case 0://無料のみ
                if (m_shop_flg)
                {
                    tmp_use_list = m_movie_goods_all;
                }
                else
                {
                    tmp_use_list = m_movie_enable;
                }
                break;
            case 1://未購入
                tmp_use_list = m_movie_not_purchase;
                break;
            case 2://購入済
                tmp_use_list = m_movie_purchase;
                break;
            case 3://未DL
                tmp_use_list = m_movie_not_download;
                break;
            case 4://思いキャラ
                tmp_use_list = m_movie_special_effect;
                break;
            case 5://販売中
                tmp_use_list = m_movie_goods_all;
                break;
            default:
                break;
        }

        return tmp_use_list;
    }

    /// <summary>
    /// Calc interprets the value returned here, which is the main menu's touch result: negative
    /// means nothing was touched, 0 to 5 index m_next_tbl, 9999 is the back request, and anything
    /// else is taken as a flow number.
    /// </summary>
    private int HitCheck()
    {
        int id = -1;
        for (int i = 0; i < (int)eMainCenterBtnId.Num; i++)
        {
            int work = m_main_btn_scr[i].GetHitNo();
            if (work >= 0)
            {
                id = work;
                break;
            }
        }
        id = m_main_menu.GetTouchResult();

        return id;
    }

    /// <summary>
    /// Opens the filter panel for the current flow and raises m_filter_use_flg, so Calc checks the
    /// choice once the panel deactivates.
    /// </summary>
    private void TouchFilterButton()
    {
        m_filter_movie_shop.Open(m_shop_flg);
        m_filter_use_flg = true;
        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
    }

    /// <summary>
    /// Reads the game mode from the panel. On a change, difficulty slot 3 is enabled only for
    /// Twister, and m_diff_no is read back from the panel because changing the mode can change the
    /// difficulty.
    /// </summary>
    private void TouchGameMode()
    {
        int work_game;
        bool change_flg = false;

        work_game = m_live_btn_game_in_scr.GetGameMode();

        if (work_game != m_game_no)
        {
            change_flg = true;
            m_game_no = work_game;
        }

        if (change_flg)
        {
            m_sprite_change_list[0].m_sprite_change_list[(int)eSpriteChangeList.game_mode].SetSprite(m_game_no);
            if (m_game_no != (int)TortezaMusicManualSelectPanel.eGameType.Twister)
            {
                m_live_btn_game_in_scr.SetDifficultEnable(3, false);
            }
            else
            {
                m_live_btn_game_in_scr.SetDifficultEnable(3, true);
            }
            m_sprite_change_list[0].m_sprite_change_list[(int)eSpriteChangeList.game_mode].SetSprite(m_game_no);
            m_diff_no = m_live_btn_game_in_scr.GetDiff();
        }
    }

    /// <summary>
    /// Copies the panel's difficulty, writes it back to the panel and updates the icon. The song
    /// buttons are refreshed because the matched music item depends on difficulty.
    /// </summary>
    private void TouchDiffculty()
    {
        int work_diff = m_live_btn_game_in_scr.GetDiff();

        if (work_diff != m_diff_no)
        {
            m_diff_no = work_diff;
        }
        m_live_btn_game_in_scr.SetDifficult(m_diff_no);

        m_sprite_change_list[0].m_sprite_change_list[(int)eSpriteChangeList.difficulty].SetSprite(m_diff_no);

        SetMusicButtonCalc();
    }

    /// <summary>
    /// Same pattern as the difficulty handler, for song length; the icon is taken through
    /// m_music_len_change_tbl.
    /// </summary>
    private void TouchMusicLenType()
    {
        int work_len = m_live_btn_game_in_scr.GetMusicLen();

        if (work_len != m_music_len_no)
        {
            m_music_len_no = work_len;
        }
        m_live_btn_game_in_scr.SetMusicLen(m_music_len_no);

        m_sprite_change_list[0].m_sprite_change_list[(int)eSpriteChangeList.game_len_type].SetSprite(m_music_len_change_tbl[m_music_len_no]);

        SetMusicButtonCalc();
    }

    /// <summary>
    /// On screens with a song-name list this toggles between that list and the scroll song list,
    /// rewinding to music_in when the name list is open. Without the name list it only flips the
    /// info view of the song buttons.
    /// </summary>
    private void TouchInfoChange()
    {
        if (m_music_name_select != null)
        {
            if(m_flow_mode == (int)eFlowMode.music_name_list_wait)
            {
                m_music_select.m_scroll_obj.InitScrollSet(0);
                m_flow_mode = (int)eFlowMode.music_in;
                m_music_name_select.Close();
                m_move_list_to_movie = false;
            }
            else
            {
                if (m_info_flg == false)
                {
                    m_info_flg = true;
                    m_flow_mode = (int)eFlowMode.music_name_list_open;
                    m_music_select.Close();
                    m_live_btn_game_in_scr.Close();
                    m_movie_select.Close();
                    m_gui_base_tbl[(int)eGuiBaseTbl.game].Close();
                }
                else
                {
                    m_info_flg = false;
                }
                m_music_select.InfoViewChange(m_info_flg);
                SetMusicButtonCalc();
            }
        }
        else
        {
            if (m_info_flg == false)
            {
                m_info_flg = true;
            }
            else
            {
                m_info_flg = false;
            }
            m_music_select.InfoViewChange(m_info_flg);
            SetMusicButtonCalc();
        }
        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
    }

    /// <summary>
    /// The answer is read in movie_kakunin_dialog_wait once the view reports it has closed.
    /// </summary>
    private void TouchBuyButton()
    {
        m_buy_flg = true;
        m_get_exp_view.Close();
        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
    }
    private void TouchBuyCancelButton()
    {
        m_buy_flg = false;
        m_get_exp_view.Close();
        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
    }

    /// <summary>
    /// Pushes the stored mode, difficulty and length to the panel and icons. Game mode slot 2 is
    /// always disabled, and difficulty slot 3 is enabled only for Twister.
    /// </summary>
    private void SetLiveBtnGame()
    {
        m_live_btn_game_in_scr.SetGameMode(m_game_no);
        m_live_btn_game_in_scr.SetDifficult(m_diff_no);
        m_live_btn_game_in_scr.SetMusicLen(m_music_len_no);

        if (m_game_no != (int)TortezaMusicManualSelectPanel.eGameType.Twister)
        {
            m_live_btn_game_in_scr.SetDifficultEnable(3, false);
        }
        else
        {
            m_live_btn_game_in_scr.SetDifficultEnable(3, true);
        }
        m_live_btn_game_in_scr.SetGameModeEnable(2, false);

        m_sprite_change_list[0].m_sprite_change_list[(int)eSpriteChangeList.game_mode].SetSprite(m_game_no);
        m_sprite_change_list[0].m_sprite_change_list[(int)eSpriteChangeList.difficulty].SetSprite(m_diff_no);
        m_sprite_change_list[0].m_sprite_change_list[(int)eSpriteChangeList.game_len_type].SetSprite(m_music_len_change_tbl[m_music_len_no]);
    }

    /// <summary>
    /// TouchCheckCalc must come first, since the three handlers read the values it updates.
    /// </summary>
    private void LiveBtnCalc()
    {
        m_live_btn_game_in_scr.TouchCheckCalc();
        TouchGameMode();
        TouchDiffculty();
        TouchMusicLenType();
    }

    /// <summary>
    /// Shows or hides a tutorial step. Odd cases from 1 to 9 show the message window at the
    /// position and size stored for that step and place pointer effects, and even cases hide them
    /// again. After any handled step m_tutorial_no is parked at 99. Values below 99 are recorded as
    /// the last step shown.
    /// </summary>
    private void SetTutorialObj(int no)
    {
        Vector3 tmp_offset;
        Vector3 tmp_work;
        Vector2 tmp_size;
        bool read_flg;
        string str = string.Empty;
        Dictionary<int, CsyTutorialData> tutorial_list = TortezaMenuData.TutorialData;

        if (no < 99)
        {
            m_check_tutorial_no = no;
        }

        // Position and size are always read from the tutorial data, but the message only when the
        // dictionary has entries; otherwise an empty message is shown.
        if (tutorial_list.Count > 0)
        {
            read_flg = true;
        }
        else
        {
            read_flg = false;
        }

        switch (no)
        {
            case 1:   // ライブ開始セレクト画面、楽曲リストタップ
                tmp_work = tutorial_list[(int)eTutoId.D_2].WindowPos;
                tmp_size = tutorial_list[(int)eTutoId.D_2].WindowSize;
                tmp_offset = new Vector3(tmp_work.x, tmp_work.y, tmp_work.z);
                m_tutorial_window.SetPos(tmp_offset);
                m_tutorial_window.SetSize(tmp_size.x, tmp_size.y);
                if (read_flg)
                {
                    str = tutorial_list[(int)eTutoId.D_2].Message;
                }
                m_tutorial_window.SetMessage(str);
                m_tutorial_window.Show();
                // タッチキーは有効
                m_tutorial_scr.SetScreenTouchEnable(false, false);
                // SCROLL
                tmp_offset = new Vector3(-15.0f, 100f, -575f);
                m_tutorial_scr.SetPos(1, tmp_offset);
                m_tutorial_scr.AeOpen(1, true, false);
                // 人アイコン
                tmp_offset = new Vector3(0f, 0f, -500f);
                m_tutorial_scr.SetPos(2, tmp_offset);
                m_tutorial_scr.AeOpen(2, true, false);
                // シャッター表示
                m_music_select.SetBtnPos(0, -1210f);
                m_tutorial_no = 99;
                break;
            case 2:   // 楽曲上部GUI
                m_tutorial_window.Hide();
                m_tutorial_scr.SetEnable(1, false);
                m_tutorial_scr.SetEnable(2, false);
                m_music_select.SetBtnPos(0, 0f);
                m_tutorial_no = 99;
                break;
            case 3:   // ムービー一覧画面
                tmp_work = tutorial_list[(int)eTutoId.D_3].WindowPos;
                tmp_size = tutorial_list[(int)eTutoId.D_3].WindowSize;
                tmp_offset = new Vector3(tmp_work.x, tmp_work.y, tmp_work.z);
                m_tutorial_window.SetPos(tmp_offset);
                m_tutorial_window.SetSize(tmp_size.x, tmp_size.y);
                if (read_flg)
                {
                    str = tutorial_list[(int)eTutoId.D_3].Message;
                }
                m_tutorial_window.SetMessage(str);
                m_tutorial_window.Show();
                // スクロールアイコン
                tmp_offset = new Vector3(0f, 0f, -200f);
                m_tutorial_scr.SetPos(2, tmp_offset);
                m_tutorial_scr.AeOpen(2, true, false);
                // タッチキーは有効
                m_tutorial_scr.SetScreenTouchEnable(false, false);
                // Steps 3 and 4 move the main menu and m_z_move_obj along z so the overlay sits in
                // front of the movie list; step 6 resets the main menu to 0.
                m_main_menu.SetThisObjPos(300.0f);
                m_z_move_obj.transform.localPosition = new Vector3(0.0f, 0.0f, -300.0f);
                m_tutorial_no = 99;
                break;
            case 4:   // ムービー一覧画面2
                m_tutorial_window.Hide();
                m_tutorial_scr.SetEnable(2, false);
                m_main_menu.SetThisObjPos(300.0f);
                m_z_move_obj.transform.localPosition = new Vector3(0.0f, 0.0f, 500.0f);
                m_tutorial_no = 99;
                break;
            case 5:   // ムービー条件確認ウィンドウ
                tmp_work = tutorial_list[(int)eTutoId.D_4].WindowPos;
                tmp_size = tutorial_list[(int)eTutoId.D_4].WindowSize;
                tmp_offset = new Vector3(tmp_work.x, tmp_work.y, tmp_work.z);
                m_tutorial_window.SetPos(tmp_offset);
                m_tutorial_window.SetSize(tmp_size.x, tmp_size.y);
                if (read_flg)
                {
                    str = tutorial_list[(int)eTutoId.D_4].Message;
                }
                m_tutorial_window.SetMessage(str);
                m_tutorial_window.Show();
                // タッチキーは有効
                m_tutorial_scr.SetScreenTouchEnable(false, false);
                // ゲームスタートボタン
                tmp_offset = new Vector3(-90f, -360f, -575f);
                m_tutorial_scr.SetPos(1, tmp_offset);
                m_tutorial_scr.AeOpen(1, true, false);
                m_tutorial_no = 99;
                break;
            case 6:   // ムービー条件確認ウィンドウ（条件確認ウィンドウを閉じる）
                m_tutorial_window.Hide();
                m_tutorial_scr.SetEnable(1, false);
                m_main_menu.SetThisObjPos(0.0f);
                m_tutorial_no = 99;
                break;
            case 7:   // チュートリアルムービー確認表示
                tmp_work = tutorial_list[(int)eTutoId.D_5].WindowPos;
                tmp_size = tutorial_list[(int)eTutoId.D_5].WindowSize;
                tmp_offset = new Vector3(tmp_work.x, tmp_work.y, tmp_work.z);
                m_tutorial_window.SetPos(tmp_offset);
                m_tutorial_window.SetSize(tmp_size.x, tmp_size.y);
                if (read_flg)
                {
                    str = tutorial_list[(int)eTutoId.D_5].Message;
                }
                m_tutorial_window.SetMessage(str);
                m_tutorial_window.Show();
                // タッチキーは有効
                m_tutorial_scr.SetScreenTouchEnable(false, false);
                // OKボタン
                tmp_offset = new Vector3(40f, -85f, -575f);
                m_tutorial_scr.SetPos(1, tmp_offset);
                m_tutorial_scr.AeOpen(1, true, false);
                m_tutorial_no = 99;
                break;
            case 8:   // チュートリアルムービー確認表示2
                m_tutorial_window.Hide();
                m_tutorial_scr.SetEnable(1, false);
                m_tutorial_no = 99;
                break;
            case 9:   // DL確認表示
                tmp_work = tutorial_list[(int)eTutoId.D_6].WindowPos;
                tmp_size = tutorial_list[(int)eTutoId.D_6].WindowSize;
                tmp_offset = new Vector3(tmp_work.x, tmp_work.y, tmp_work.z);
                m_tutorial_window.SetPos(tmp_offset);
                m_tutorial_window.SetSize(tmp_size.x, tmp_size.y);
                if (read_flg)
                {
                    str = tutorial_list[(int)eTutoId.D_6].Message;
                }
                m_tutorial_window.SetMessage(str);
                m_tutorial_window.Show();
                // タッチキーは有効
                m_tutorial_scr.SetScreenTouchEnable(false, false);
                // YESボタン
                tmp_offset = new Vector3(35f, -90f, -575f);
                m_tutorial_scr.SetPos(1, tmp_offset);
                m_tutorial_scr.AeOpen(1, true, false);
                m_tutorial_no = 99;
                break;
            case 10:   // DL確認表示
                m_tutorial_window.Hide();
                m_tutorial_scr.SetEnable(1, false);
                m_tutorial_no = 99;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns the Music entries of every distinct song in the current filter list, sorted by
    /// orderNo, for the song-name list. Ids with no Music entry are dropped; unlike CreateMusicTbl,
    /// duplicates are removed wherever they appear.
    /// </summary>
    private List<qualanex.entity.Music> GetShopMusic()
    {
        List<Movie> tmp_movs = GetUseListData();
        List<Music> tmp_musics = new List<Music>();

        List<int> music_id_list = new List<int>();
        qualanex.entity.Music temp_music = null;

        for (int ii = 0; ii < tmp_movs.Count; ii++)
        {
            if (!(music_id_list.Contains(tmp_movs[ii].musicId)))
            {
                music_id_list.Add(tmp_movs[ii].musicId);
            }
        }

        for (int ii = 0; ii < music_id_list.Count; ii++)
        {
            temp_music = m_music_list.Find(delegate (qualanex.entity.Music items)
            {
                return items.id == music_id_list[ii];
            });

            if (temp_music != null)
            {
                tmp_musics.Add(temp_music);
            }
        }

        tmp_musics.Sort(delegate (qualanex.entity.Music a, qualanex.entity.Music b)
        {
            return a.orderNo - b.orderNo;
        });

        return tmp_musics;
    }

    /// <summary>
    /// Restores the system sleep setting if the screen is being left while a download holds it
    /// awake.
    /// </summary>
    private void CheckSleep()
    {
        if (m_out_wait_flg && m_no_sleep_flg)
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Debug.Log("$$$$$$$ SleepTimeout.SystemSetting");
            m_no_sleep_flg = false;
        }
    }

    /// <summary>
    /// Advances banner loading one step per call. The file is downloaded if it is not stored
    /// locally, and a failed download is retried until it succeeds. The local bundle is then loaded
    /// and turned into a sprite with a centered pivot at one pixel per unit, after which
    /// m_tex_load_end stops further calls.
    /// </summary>
    private void LoadSpriteCalc()
    {
        switch(m_load_state)
        {
            case (int)eTexLoadFlow.set:
                if (m_load_banner_name != string.Empty)
                {
                    m_top_banner_loader.FileName = m_load_banner_name;
                    if (!m_top_banner_loader.ExistsCheck(m_top_banner_loader.FileName))
                    {
                        m_load_state = (int)eTexLoadFlow.dl_init;
                    }
                    else
                    {
                        m_load_state = (int)eTexLoadFlow.local_dl_init;
                    }
                }
                else
                {
                    m_load_state = (int)eTexLoadFlow.end;
                    m_tex_load_end = true;
                }
                break;
            case (int)eTexLoadFlow.dl_init:
                m_top_banner_loader.DownloadBundle(true);
                m_load_state = (int)eTexLoadFlow.dl_wait;
                break;
            case (int)eTexLoadFlow.dl_wait:
                if (m_top_banner_loader.DownloadCompFlg)
                {
                    //失敗しててもリトライ
                    if (m_top_banner_loader.GetDlOk())
                    {
                        m_load_state = (int)eTexLoadFlow.local_dl_init;
                    }
                    else
                    {
                        m_load_state = (int)eTexLoadFlow.dl_init;
                    }
                }
                break;
            case (int)eTexLoadFlow.local_dl_init:
                m_top_banner_loader.LocalLoadBundle(0);
                m_load_state = (int)eTexLoadFlow.local_dl_wait;
                break;
            case (int)eTexLoadFlow.local_dl_wait:
                if (m_top_banner_loader.GetLoadComp())
                {
                    m_load_state = (int)eTexLoadFlow.tex_convert;
                }
                break;
            case (int)eTexLoadFlow.tex_convert:
                Texture2D texture = m_top_banner_loader.CreateTexture2D();
                Sprite tmp_seri_sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 1f);
                m_top_banner_sprite = tmp_seri_sprite;
                m_load_state = (int)eTexLoadFlow.end;
                m_tex_load_end = true;
                break;
            default:
                break;
        }
    }
}
