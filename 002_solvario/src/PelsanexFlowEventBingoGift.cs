/*
 * Drives a bingo event's reward screen: it loads an event background, reads the bingo list
 * response, turns each area's bingo sheet into reward rows and a list of featured cards, and shows
 * them in a vertical reward list and a wrapping card strip. InAnimeStartCalc is a per-frame state
 * machine over eConnectStat that must pass through texture load, response fetch, data build and
 * scroll reset before the GUIs open and m_mode moves to 2. Calc then handles button hits,
 * texture-list refreshes, both scroll views, card touches and the avatar and title dialogs, whose
 * progress is kept in m_mode_stat and m_syogo_dialog_flg. Opening a card detail saves both scroll
 * points in select params 0 and 1, and the eEnd step reads them back when the previous flow is
 * 508. Fields used here but not declared in this class are inherited from PelsanexEventGiftBase.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using qualanex.entity;

/// <summary>
/// Reward screen for one bingo event, built on PelsanexEventGiftBase; the base supplies the scroll
/// objects, dialogs, wipe manager, flow numbers and the m_mode step counter that the overrides
/// below advance.
/// </summary>
public class PelsanexFlowEventBingoGift : PelsanexEventGiftBase
{
    //-----------------------------------
    // 定数.
    //-----------------------------------
    private const int C_EVENTID_TRIAL01 = 1;
    private const int C_EVENTID_TRIAL02 = 2;
    /// <summary>
    /// Compared with m_eventType in InitBtnDataSet; any other value logs an error there, though the
    /// mode button stays eNon either way.
    /// </summary>
    private const int C_EVENTID_BINGO = 10001;
    private const int C_EVENTID_BATTLE01 = 20001;
    private const int C_EVENTID_BATTLE02 = 20002;
    private const int C_EVENTID_SCROERANK = 30001;
    private const int C_EVENTID_DERASUGO = 40001;

    // 背景テクスチャ.
    private const string C_EVENT_BG_TEX = "bg_event_";

    // 称号報酬.
    private const int C_TYPE_SHOUGOU = -1;

    // ビンゴ画像番号数.
    private const int C_BINGO_TYPE_NUM = 4 + 8 + 1;                             // 通常 + ビンゴ + 総合.

    //-----------------------------------
    // 列挙型.
    //-----------------------------------
    // 通信内容.
    enum eConnectStat
    {
        /// <summary>
        /// On the normal path InAnimeStartCalc goes eLoadBgTex_Start, eLoadBgTex_Check,
        /// eAreaResponseStart, eInitDataSet, eScrollReset, eEnd, and it handles at most one state
        /// per call.
        /// </summary>
        eLoadBgTex_Start        = 0,                    // 背景テクスチャ読み込み開始.
        eLoadBgTex_Check,                               // 背景テクスチャ読み込み中.
        eAreaResponseStart,                             // 情報取得開始.
        eBingoListRespons,                              // 情報取得中.
        eInitDataSet,                                   // 情報初期化開始.
        eError,                                         // 通常に取得できなかった場合のエラーモード.
        eScrollReset,                                   // スクロールリセット.
        eEnd,                                           // 画面表示.
    };

    // モード状態.
    enum eModeStat
    {
        /// <summary>
        /// IsDialogMode treats the four dialog states as a dialog; eInit and eStay are both
        /// ordinary operation, and Calc steps through the dialog states while the avatar dialog
        /// animates.
        /// </summary>
        eInit,                                          // 単純初期化.
        eStay,                                          // 操作可能.
        eDialogOpen,                                    // ダイアログオープン中.
        eDialogStay,                                    // ダイアログ操作可能.
        eDialogFixEnd,                                  // ダイアログ決定押下.
        eDialogClose,                                   // ダイアログクローズ中.
    };

    // 景品ID.
    enum eRewardId
    { 
        eRewardId01                                                         = 0,
        eRewardId02,
        eRewardId03,
        eRewardId04,
        eRewardId05,
        eRewardId06,
        eRewardId07,

        eRewardIdNum
    };

    //-----------------------------------
    // 構造体.
    //-----------------------------------
    // カード情報.
    struct sCardDataInfo
    {
        /// <summary>
        /// One featured card in the bottom strip, built by InitCardInfoSet from a Reward; color,
        /// no, name, skill and level texts are only filled for avatar cards and are read by
        /// AvatarDialogOpen.
        /// </summary>
        public int id;                              // カードID.
        public bool avatar;                         // アバター判定.
        public bool syogo;                         // 称号判定.
        public int no;                              // No.
        public string name;                         // 名前.
        public string skillName;                    // 特技名.
        public string skillText;                    // 特技テキスト.
        public string levelText;                    // レベルテキスト
        public int color;                           // 色番号.
        public int visual;                          // ビジュアルファイルNo.
        public int sortIdx;                         // ソートNo.
        /// <summary>
        /// 1 for a sheet's complete-bingo reward and 0 for a line reward; InitDataSet groups cards
        /// on this value and then orders each group by sheetNo.
        /// </summary>
        public int all; 
        public int sheetNo;
    };

    /// <summary>
    /// One row of the reward list. InitDataSet writes rows one after another: a complete-bingo row
    /// for a sheet, then one row per bingo line of that sheet, then the next sheet.
    /// </summary>
    struct sRewardDataInfo
    {
        /// <summary>
        /// Icon type from GetIconType; RewardInfoSet draws 7 as a card, C_TYPE_SHOUGOU as a title
        /// reward and anything else as an item icon.
        /// </summary>
        public int type;                    // アイテムタイプ.
        public string title;                // ビンゴシートNo.
        public string title2;               // 文字列（全ビンゴ報酬とかの情報.
        public int SheetNo;                 // シートNo.
        public int bingoTexColor;           // ビンゴテクスチャの色.
        public int bingoLineType;           // ビンゴの種類.
        /// <summary>
        /// 12 for a complete-bingo row, otherwise the ChangeBingoTexNo result for the row's line
        /// type.
        /// </summary>
        public int bingoTexNo;              // ビンゴイメージNo.
        public string rewardName;           // 景品名.
        public int num;                     // 数.
        public int areaId;                  // エリアID.
        public int id;                      // アイテムID.
        public int visual;                  // ビジュアルです.（アイテムの場合はマスター番号から-１したもの.）
        public bool avatar;                 // アバター判定.
        /// <summary>
        /// Set in InitDataSet: line rows from cleared entries of userBingoLineList, complete rows
        /// from the bingoComp flag of userAreaList.
        /// </summary>
        public bool get;                    // 取得判定です.
        public bool all;                    // 全ビンゴ判定です.
        public int bingoLineId;             // 各ビンゴラインのID.
    };

    //-----------------------------------
    // Public変数.
    //-----------------------------------
    public CguiBase[] m_in_out;

    //-----------------------------------
    // Protected変数.
    //-----------------------------------
    protected int[] m_next_tbl;

    //-----------------------------------
    // Private変数.
    //-----------------------------------
    private bool m_all_sheet_mode;
    private int m_firstScrollPoint;
    /// <summary>
    /// Select param 10 read in Init; 0 or less makes InitDataSet use every area in the response, a
    /// positive value keeps only the area whose id equals it.
    /// </summary>
    private int m_list_res_mode;
    private qualanex.response.EventResponse m_bingo_list_res;
    /// <summary>
    /// Components of the visible reward slots; Calc and RewardChange address slots 0 to 6, and
    /// RewardChange fills slot 6 last with the row before the current offset.
    /// </summary>
    private PelsanexRewardBingoObject[] m_reward_obj_tbl;
    private int m_sheetNum;
    /// <summary>
    /// Sized to m_list_data_num; rows that InitDataSet never writes keep the zeroed defaults it
    /// sets first.
    /// </summary>
    private sRewardDataInfo[] m_reward_data_list;
    /// <summary>
    /// Row count for the reward scroll: C_BINGO_TYPE_NUM per area after InitDataSet, or 20 in error
    /// mode.
    /// </summary>
    private int m_list_data_num;
    private PelsanexEventGiftCardObject[] m_card_obj_tbl;
    /// <summary>
    /// Card and avatar sprite sources are taken again in Calc when their asset lists report an
    /// update; the title list is read once in Init.
    /// </summary>
    private TortezaCardList m_card_tex_list;
    private TortezaCardList m_avatar_card_tex_list;
    private TortezaCardList m_cog_tex_list;
    /// <summary>
    /// Scratch value reused while the card list is built and renumbered; since it is a struct, each
    /// Add stores its own copy.
    /// </summary>
    private sCardDataInfo m_cardInfo_tmp;
    /// <summary>
    /// Cards for the bottom strip, only for rewards whose display flag is set; after InitDataSet
    /// they are ordered complete-bingo cards first, each group by sheet number.
    /// </summary>
    private List<sCardDataInfo> m_hotReward_card_id_list;
    /// <summary>
    /// Count of m_hotReward_card_id_list, or 3 in error mode; it drives the strip's wrap-around in
    /// CardChange and the special layout for one or two cards in the eEnd step.
    /// </summary>
    private int m_card_list_data_num;
    private eConnectStat m_connect_stat;
    private eModeStat m_mode_stat;

    // Use this for initialization
    public override void Init()
    {
        // 通常初期化.
        base.Init();

        // 進行先リストテーブル取得.
        int dataNum = int.Parse(m_data_str_tbl[2]);
        // m_data_str_tbl[2] holds the number of next-flow entries, which follow from index 3; with
        // zero or less, m_next_tbl is not created.
        if (dataNum > 0)
        {
            // リスト動的作成.
            m_next_tbl = new int[dataNum];

            for (int i = 0; i < dataNum; i++)
            {
                // 1行のデータから取得する.
                int k = 3 + i;
                // Entry i is parsed from string i + 3, so a count of 2 reads indices 3 and 4 into
                // entries 0 and 1.
                m_next_tbl[i] = int.Parse(m_data_str_tbl[k]);
            }
        }

        // ボタン作成呼び出し.
        InitButtonCreate();

        // カード作成呼び出し.(左から順).
        InitCardCreate(5); // 引数はブラー座標に置いているプレハブ(TextPrefab_1_CY)の表示範囲.
        
        // The 7 matches the seven reward slots that Calc and RewardChange loop over.
        InitObjectCreate(7);                // スクロール側のオブジェクト作成状態を作る.

        // スクロールオブジェクトの生成と座標設定を呼び出し.
        InitScrollSet();

        // リスト要素ゲームオブジェクトの実体化.
        m_reward_obj_tbl = new PelsanexRewardBingoObject[m_reward_obj_num];

        // Each base object must carry a PelsanexRewardBingoObject; the table is indexed by visible
        // slot, not by data row.
        for (int i = 0; i < m_reward_obj_num; i++)
        {
            // 初期化.
            m_reward_obj_tbl[i] = m_reward_obj_Base_tbl[i].GetComponent<PelsanexRewardBingoObject>();
            m_reward_obj_tbl[i].Init(m_canvas, false);
        }
        m_card_obj_tbl = new PelsanexEventGiftCardObject[m_card_obj_num];

        // Card objects are indexed the same way, by strip position; CardChange decides which card
        // each one shows.
        for ( int i = 0; i < m_card_obj_num; i++ )
        {
            // 初期化.
            m_card_obj_tbl[i] = m_card_obj_Base_tbl[i].GetComponent<PelsanexEventGiftCardObject>();
            m_card_obj_tbl[i].Init();               // スクリプト初期化.
        }

        // Sprite lists are fetched once here; Calc replaces the card and avatar lists later if the
        // asset side reports new data.
        m_card_tex_list = TortezaCardListAsset.GetCardList();
        m_avatar_card_tex_list = TortezaCardListAsset.GetAvatarCardList();
        m_cog_tex_list = TortezaCardListAsset.GetCongnomenList();

        m_avatar_dialog.SetCanvas(m_canvas);
        // With this flag set, the eEnd step starts the wipe-out itself when the wipe is still in
        // its in animation.
        m_wipe_auto_cancel_flg = true;

        // With m_tex_load_flg false, LoadBgTexStart will issue the background load on the first
        // loading step.
        m_tex_load_flg = false;
        m_bg_sp = null;

        // Starts outside any dialog and at the first loading step, so InAnimeStartCalc always
        // begins by loading the background.
        m_mode_stat = eModeStat.eInit;
        m_connect_stat = eConnectStat.eLoadBgTex_Start;

        // 選択ページより情報を取得(固定でこのシーンに来ているから.)
        m_eventId = 0;                                                  // 一度リセット
        m_sheetNum = 0;

        // Created empty here; InitDataSet appends cards to it, so it must exist before the
        // eInitDataSet step runs.
        m_hotReward_card_id_list = new List<sCardDataInfo>();
        m_firstScrollPoint = 0;

        m_all_sheet_mode = true;

        // ビンゴイベントの報酬ページ.
        int page_no = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
        // The event id comes from the current entry of EventPageTbl, the same lookup
        // LoadBgTexStart uses to name the background file.
        m_eventId = page_no;
        // Select param 10 drives both the area filter in InitDataSet and the back destination in
        // TouchBackBtn.
        m_list_res_mode = TortezaMenuData.GetSelectParam(10);
    }

    
    /// <summary>
    /// Called each frame during the in phase; each call handles one eConnectStat state, so loading
    /// spans several frames, and m_mode becomes 2 only in the eEnd step.
    /// </summary>
    protected override void InAnimeStartCalc()
    {
        // ビンゴリストとカードリストの情報を取得していないときは可変する必要がある.
        if ((int)m_wipe_manager.GetPlayMode() == (int)TortezaWipeManager.eWipeMode.in_anim)
        {
            // Any wipe still in its in animation is switched to its out animation at the start of
            // every call.
            m_wipe_manager.WipeOutPlay();
        }

        // ビンゴ背景.
        if (m_connect_stat == eConnectStat.eLoadBgTex_Start)
        {
            // The load is requested once here and polled in the eLoadBgTex_Check state on later
            // frames.
            LoadBgTexStart();
            m_connect_stat = eConnectStat.eLoadBgTex_Check;
        }
        else if (m_connect_stat == eConnectStat.eLoadBgTex_Check)
        {
            // A false result from LoadBgTexLoading is taken as finished; only then is the
            // background applied and the response read.
            if (LoadBgTexLoading() == false)
            {
                SetBG();
                m_connect_stat = eConnectStat.eAreaResponseStart;
            }
        }

        // エリアリストから取得する場合.
        else if (m_connect_stat == eConnectStat.eAreaResponseStart)
        {
            // Responseを指定:エリアリストのレスポンスから.
            m_bingo_list_res = TortezaMenuData.GetEventBingoListResponse();

            // 初期化.
            m_connect_stat = eConnectStat.eInitDataSet;
        }
        // ビンゴリストから取得する場合.
        else if (m_connect_stat == eConnectStat.eBingoListRespons)
        {
            // Negative means the request is still pending, so the state is tried again next frame;
            // zero moves to eError; a positive value reads the response.
            int success_status = m_connect.GetResponseResult();
            if (success_status < 0)
            {
                // 通信待ち.
                return;
            }
            // エラー判定.
            else if(success_status == 0)
            {
                Debug.Log("Commect Error !");

                // エラーモード.
                m_connect_stat = eConnectStat.eError;
            }
            else
            {
                // レスポンスを指定します.
                m_bingo_list_res = TortezaMenuData.GetEventBingoListResponse();

                // 情報初期化.
                m_connect_stat = eConnectStat.eInitDataSet;
            }
        }
        else if (m_connect_stat == eConnectStat.eInitDataSet)
        {
            // If InitDataSet returns early because the selected area is missing, the state still
            // advances and the row and card counts are left as they were.
            InitDataSet();

            m_connect_stat = eConnectStat.eScrollReset;
        }
        else if (m_connect_stat == eConnectStat.eError)
        {
            // エラーモードフラグ.
            m_error_mode = true;

            // データ数.
            m_list_data_num = 20;
            // Error mode uses fixed counts of 20 rows and 3 cards; RewardChange then fills
            // placeholder content, and CardChange draws nothing.
            m_card_list_data_num = 3;

            // 抜けます.
            m_connect_stat = eConnectStat.eScrollReset;
        }
        else if (m_connect_stat == eConnectStat.eScrollReset)
        {
            // スクロールリセット.
            m_scroll_obj.SetMaxNum( m_list_data_num );                      // スクロール側のオブジェクト作成状態を作る.

            // スクロールオブジェクトの生成と座標設定を呼び出し.
            m_scroll_obj.InitScrollSet(0);

            // The card strip gets its data count here; both views start at point 0 before any
            // restore in eEnd.
            m_aout_scroll_obj.SetDataMaxNum( m_card_list_data_num );        // 一番下のカード用.
            m_aout_scroll_obj.InitScrollSet( 0 );

            // 終了.
            m_connect_stat = eConnectStat.eEnd;
        }
        else if (m_connect_stat == eConnectStat.eEnd)
        {
            int i = 0;
            // Every GUI in m_in_out is opened; InAnimeWaitCalc later waits until none of them is
            // still playing its open animation.
            for (i = 0; i < m_in_out.Length; i++)
            {
                m_in_out[i].Open();
            }

            // カードボタンのオープンです.
            for (i = 0; i < m_card_obj_num; i++)
            {
                m_card_obj_tbl[i].m_btn_gui.Open();
            }

            // もどりの場合.
            if (m_prev_flow_no == 508)
            {
                // スクロールの座標.
                m_scroll_obj.InitScrollSet(TortezaMenuData.GetSelectParam(0));
                // On return from flow 508 the reward list is set to select param 0 and the card
                // strip to param 1, the points CardDetilOpen saved before leaving.
                m_aout_scroll_obj.InitScrollSet(TortezaMenuData.GetSelectParam(1));
                m_aout_scroll_obj.ChangeObjView(); // 一度MAXまで見せる.
                // Contents are redrawn after the scroll points are set, because RewardChange and
                // CardChange fill slots relative to the offset they are given.
                RewardChange(TortezaMenuData.GetSelectParam(0));
                CardChange(TortezaMenuData.GetSelectParam(1));
            }
            else
            {
                // A fresh entry shows both views from their first entry.
                m_aout_scroll_obj.ChangeObjView();
                RewardChange(0);
                CardChange(0);
            }

            // With one or two cards every card object is moved to the same x position and the
            // first one hidden: one card gives x 610, two give x 304 (255 + 49).
            if (m_card_list_data_num <= 2)
            {
                Vector3 pos = Vector3.zero;

                if (m_card_list_data_num <= 1)
                {
                    pos.x = 610;
                }
                else
                {
                    pos.x = 255.0f + 49.0f; // 滑面は255
                }

                for (i = 0; i < m_card_obj_Base_tbl.Length; i++)
                {
                    m_card_obj_Base_tbl[i].transform.localPosition = pos;
                }

                // 先頭を非表示にする.
                m_card_obj_Base_tbl[0].SetActive( false );
            }

            // Only done when the auto-cancel flag from Init is set and the wipe is still in its in
            // animation.
            if (m_wipe_auto_cancel_flg && m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim)
            { 
                m_wipe_manager.WipeOutPlay();
            }

            // スタンバイ.
            m_mode = 2;
        }

    }

    // [説明]   インアニメ待ちのCalc.
    protected override void InAnimeWaitCalc()
    {
        // Moves m_mode to 3 once no GUI in m_in_out is playing its open animation; while any still
        // is, the check repeats next frame.
        bool f=false;

        for (int i = 0; i < m_in_out.Length; i++)
        {
            if (m_in_out[i].IsOpenPlaying())
            {
                f = true;
            }
        }

        if ( f == false )
        {
            m_mode = 3;
        }
    }

    
    /// <summary>
    /// Closes all GUIs, starts the closing wipe and the title close, and sets m_mode to 6 so
    /// OutAnimeWaitCalc runs next.
    /// </summary>
    protected override void OutAnimeStartCalc()
    {
        for (int i = 0; i < m_in_out.Length; i++)
        {
            m_in_out[i].Close();
        }

        // 決定ボタンからのとび先がバトルメンバー選択のはずなので、ビンゴかスコアランクの場合は変更しておきます.
        if (m_next_flow_no == 174)
        {
            // Only the 174 destination has its previous flow overwritten; every other destination
            // keeps the real previous flow number.
            m_prev_flow_no = 171;
        }

        // 通常とじワイプ.
        m_wipe_manager.SetWipeInEnable(true);
        m_wipe_manager.WipeInPlay();


        m_mode = 6;

        TitleClose(); // タイトルクローズ.

    }

    
    /// <summary>
    /// Counterpart of InAnimeWaitCalc for close animations; m_mode becomes 7 once no GUI in
    /// m_in_out is still closing.
    /// </summary>
    protected override void OutAnimeWaitCalc()
    {
        bool f=false;

        for (int i = 0; i < m_in_out.Length; i++)
        {
            if (m_in_out[i].IsClosePlaying())
            {
                f = true;
            }
        }

        if ( f == false )
        {
            m_mode = 7;
        }
    }

    // [説明]   通常状態のCalc.
    protected override void Calc()
    {
        int hit_no;
        int i;
        bool nextf = false;

        // ダイアログオープンでない.
        int page_no = 0;
        // Outside a dialog this handles buttons, texture refreshes, both scroll views and card
        // touches; during a dialog only the dialog's own state is advanced.
        if ( IsDialogMode() == false )
        {
            // ヒット結果.
            hit_no = HitCheck();
            // HitCheck gives -1 for no hit. Hits 0 to 5 index m_next_tbl and are ignored when they
            // point to this flow; 9999 goes through TouchBackBtn; any other value is used directly
            // as the next flow number.
            if (hit_no >= 0)
            {
                // 戻るマーク( 179 )まで. 戻るはここでは監視していない.
                if (hit_no >= 0 && hit_no < 6)
                {
                    // 現在のフローシートじゃない.
                    if (m_next_tbl[hit_no] != m_this_flow_no)
                    {
                        // 通常とじワイプ.
                        this.WipeClosePlay();

                        // 次のフローを指定.
                        m_next_flow_no = m_next_tbl[hit_no];
                        nextf = true;
                    }
                }
                else if (hit_no == 9999) // リストから戻った場合用.
                {
                    // 戻る押された.
                    TouchBackBtn();
                    nextf = true;
                }
                else
                {
                    // 次のフローを指定.
                    m_next_flow_no = hit_no;
                    nextf = true;
                }

                // The out-wait flag is also set by CardDetilOpen and ModeChangeButtonHit when
                // leaving this screen.
                if (nextf == true)
                {
                    // アウト待ちON.
                    m_out_wait_flg = true;
                }
            }


            // カード.
            if ( TortezaCardListAsset.GetCardList().CheckUpdate() )
            {
                // When the card asset list reports new data, the list is taken again and both
                // views are redrawn at their current points so the new sprites appear.
                m_card_tex_list = TortezaCardListAsset.GetCardList();
                // テクスチャ更新処理.
                page_no = m_aout_scroll_obj.GetScrollPoint();

                CardChange( page_no );

                // 画像も再取得.イベント景品一覧.
                page_no = m_scroll_obj.GetScrollPoint();
                RewardChange(page_no);
            }
            // アバター.
            if ( TortezaCardListAsset.GetAvatarCardList().CheckUpdate() )
            {
                // Same refresh for avatar sprites; both views are redrawn because reward rows and
                // cards can each show avatar cards.
                m_avatar_card_tex_list = TortezaCardListAsset.GetAvatarCardList();
                // テクスチャ更新処理.
                page_no = m_aout_scroll_obj.GetScrollPoint();
                CardChange(page_no);

                page_no = m_scroll_obj.GetScrollPoint();
                RewardChange(page_no);
            }

            // 左.
            m_scroll_obj.Calc();
            // The reward list is only refilled when its scroll point changed this frame.
            if (m_scroll_obj.GetScrollChangeFlg())
            {
                page_no = m_scroll_obj.GetScrollPoint();
                RewardChange(page_no);
            }

            // スクロールオブジェクトが有効かどうか.
            int num = 7;
            // Slot visibility follows the scroll object every frame, whether or not the content
            // changed.
            for (i = 0; i < num; i++)
            {
                if (m_scroll_obj.GetObjEnable(i))
                {
                    m_reward_obj_tbl[i].SetEnable(true);
                }
                else
                {
                    m_reward_obj_tbl[i].SetEnable(false);
                }
            }

            // 右.
            m_aout_scroll_obj.Calc();
            // The card strip is refilled only when its own scroll point changed.
            if (m_aout_scroll_obj.GetScrollChangeFlg())
            {
                page_no = m_aout_scroll_obj.GetScrollPoint();
                CardChange(page_no);
            }

            // アバタータッチ.
            for (i = 0; i < m_card_obj_num; i++)
            {
                // At most one touched card is handled per frame because of the breaks. Titles open
                // the title dialog, avatar cards the avatar dialog, and other cards leave for the
                // detail flow through CardDetilOpen.
                if (m_card_obj_tbl[i].GetTouchCard())
                {
                    if (m_card_obj_tbl[i].IsSyogo() == false )
                    {
                        if (m_card_obj_tbl[i].IsCardAvatar() == false)
                        {
                            // Regular cards leave m_mode_stat as it is, since the screen moves to
                            // another flow rather than opening a dialog here.
                            CardDetilOpen(m_card_obj_tbl[i].GetDataIdx());
                        }
                        else
                        {
                            AvatarDialogOpen(m_card_obj_tbl[i].GetDataIdx());
                            m_mode_stat = eModeStat.eDialogOpen;
                        }
                        break;
                    }
                    else
                    {
                        // 称号ダイアログ開きます.
                        SyogoDialogOpen(m_card_obj_tbl[i].GetDataIdx());
                        m_mode_stat = eModeStat.eDialogOpen;
                        // This flag sends later Calc calls to the title dialog branch instead of
                        // the avatar dialog states.
                        m_syogo_dialog_flg = true;
                        break;
                    }
                }
            }

            num = m_card_obj_num;
            for (i = 0; i < num; i++)
            {
                // Every card object is updated each frame outside dialogs, after touches have been
                // read.
                m_card_obj_tbl[i].Calc();
            }
        }
        else if (m_syogo_dialog_flg == false) // カード.
        {
            // ダイアログオープン中.
            if (m_mode_stat == eModeStat.eDialogOpen)
            {
                // Avatar dialog order: wait for the open to finish, wait for the fix button to
                // start playing, wait for it to stop, then close and wait for the close before
                // returning to eStay.
                if (m_avatar_dialog.GetIsOpenPlaying() == false)
                {
                    m_mode_stat = eModeStat.eDialogStay;
                }
            }
            // ダイアログ操作可能.
            else if (m_mode_stat == eModeStat.eDialogStay)
            {
                if (m_avatar_dialog.BtnFixIsPlay() == true)
                {
                    m_mode_stat = eModeStat.eDialogFixEnd;
                }
            }
            // 決定押された.
            else if (m_mode_stat == eModeStat.eDialogFixEnd)
            {
                if (m_avatar_dialog.BtnFixIsPlay() == false)
                {
                    m_avatar_dialog.Close();
                    m_mode_stat = eModeStat.eDialogClose;
                }
            }
            // ダイアログクローズ中.
            else if (m_mode_stat == eModeStat.eDialogClose)
            {
                if (m_avatar_dialog.GetIsClosePlaying() == false)
                {
                    m_mode_stat = eModeStat.eStay;
                }
            }
        }
        else // 称号.
        {
            // The title dialog runs its own animation; when its close has ended the mode returns
            // to eStay, the flag is cleared and the dialog is reset for the next open.
            SyogoDialogCalc();

            // 閉じる終了.
            if (IsSyogoDialogCloseEnd() == true)
            {
                m_mode_stat = eModeStat.eStay;
                m_syogo_dialog_flg = false;
                SyogoDialogReset();
            }
        }
    }

    // [説明]   ヒット情報.
    private int HitCheck()
    {
        // The value Calc receives is m_main_menu.GetTouchResult(), read after the loop over the
        // seven main buttons.
        int no = -1;

        for (int i = 0; i < 7; i++)
        {
            int hirno = m_main_btn_scr[i].GetHitNo();
            if (hirno >= 0)
            {
                no = hirno;
                break;
            }
        }

        no = m_main_menu.GetTouchResult();

        return no;
    }



    // リストの先頭を切り替え.
    private void RewardChange( int ofsetNo )
    {
        
        // Fills the seven visible slots from data row ofsetNo on, skipping slots the scroll object
        // has disabled and rows past m_list_data_num; when the offset is above zero, slot 6 is
        // then given row ofsetNo - 1. With offset 3, slots 0 to 5 show rows 3 to 8 and slot 6 ends
        // with row 2.
        int i;

        int num = 7;
        // Error mode shows placeholder rows: a points label built from the row number plus random
        // reward icons, line textures and colours.
        if (m_error_mode == true)
        {
            for (i = 0; i < num; i++)
            {
                if (m_scroll_obj.GetObjEnable(i) == false)
                {
                    continue;
                }

                // Row 4, for example, is labelled "4pt".
                int dataNo = i + ofsetNo;

                // シート番号.
                string str = dataNo.ToString() + "pt";

                m_reward_obj_tbl[i].SetText(0, str);

                int num2 = BelvevexRandom.Int(0, 7);
                // BelvevexRandom.Int(0, 7) is used as the card case here only when it can return 7. Any
                // other value shows an item icon.
                if (num2 == 7)
                {
                    RewardCardEnable( i, true );
                    str = "カード";
                }
                else if (num2 != -1)
                {
                    m_reward_obj_tbl[i].SetRewardType(num2, 0, 0, null);
                    RewardCardEnable( i, false );
                    str = "景品名";
                }


                // ビンゴラインテキスチャ.
                int num3 = BelvevexRandom.Int(0, 12);
                
                // ビンゴテクスチャの色.
                int num4 = BelvevexRandom.Int(0, 9);

                m_reward_obj_tbl[i].SetBingoLineTex(num3);

                // ビンゴラインカラー.
                m_reward_obj_tbl[i].SetBingoColor(num4);

                m_reward_obj_tbl[i].SetText(1, str);

            }

            // Slot 6 is relabelled: offset 3 gives page_no 2 and d 3, so slot 6 reads "3pt".
            if (ofsetNo > 0)
            {
                int page_no = ofsetNo - 1;

                int d = page_no + 1;

                // シート番号.
                string str = d.ToString() + "pt";

                m_reward_obj_tbl[6].SetText(0, str);
            }
        }
        else
        {
            for (i = 0; i < num; i++)
            {
                if (m_scroll_obj.GetObjEnable(i) == false)
                {
                    continue;
                }

                int dataNo = i + ofsetNo;

                // Rows past the end are skipped, so that slot keeps whatever it showed before.
                if (dataNo >= m_list_data_num)
                {
                    continue;
                }

                RewardInfoSet(i, dataNo);
            }

            if (ofsetNo > 0)
            {
                int page_no = ofsetNo - 1;

                // Slot 6 shows the row just before the offset, filled after the loop so it
                // replaces what the loop wrote there.
                RewardInfoSet(6, page_no);
            }
        }
    }

    // [説明]   カードの変更.
    public override void CardChange( int no )
    {
        // Nothing is drawn until the card sprite list exists.
        if ( m_card_tex_list == (TortezaCardList)null)
        {
            return;
        }

        // Skipped in error mode and when there are no cards, which also keeps the modulo below
        // from dividing by zero.
        if (m_error_mode == false && m_card_list_data_num > 0)
        {
            // 仮実装.
            int temp_no = (no + (m_card_list_data_num - 1)) % m_card_list_data_num;

            // The strip starts one card before no and wraps: with 5 cards and no 0, temp_no is (0
            // + 4) % 5 = 4, so objects 0, 1 and 2 show cards 4, 0 and 1.
            for (int i = 0; i < m_card_obj_num; i++)
            {
                int temp;
                int data_idx = temp_no + i;

                if ( data_idx >= m_card_list_data_num )
                {
                    temp = data_idx % m_card_list_data_num;
                    data_idx = temp;
                }

                // The list index is passed along so a touch can find this card again through
                // GetDataIdx.
                m_card_obj_tbl[i].ChangeCard( 
                    m_hotReward_card_id_list[data_idx].id,
                    m_hotReward_card_id_list[data_idx].avatar,
                    m_hotReward_card_id_list[data_idx].syogo,
                    data_idx,
                    true,
                    true);

                // カード.
                Sprite sprite;
                // Titles are looked up by id in the title list; avatar cards by visual in the
                // avatar list; other cards by visual in the card list.
                if ( m_hotReward_card_id_list[data_idx].syogo == false )
                {
                    if (m_hotReward_card_id_list[data_idx].avatar == false)
                    {
                        sprite = m_card_tex_list.GetCardSprite(m_hotReward_card_id_list[data_idx].visual, false);
                    }
                    else
                    {
                        sprite = m_avatar_card_tex_list.GetIdToSprite(m_hotReward_card_id_list[data_idx].visual);
                    }
                }
                else
                {
                    sprite = m_cog_tex_list.GetIdToSprite(m_hotReward_card_id_list[data_idx].id);
                }

                m_card_obj_tbl[i].ChangeCardSprite(sprite);

            }
        }
    }

    // [説明]   ゲームオブジェクト生成.
    private GameObject ObjCreate(GameObject baseObj, GameObject createObj, GameObject preObj)
    {
        // 実体化.
        createObj = (GameObject)GameObject.Instantiate( baseObj );
        // The instance is parented to preObj and placed at its origin; the createObj argument is
        // replaced, so the caller must use the returned object.
        createObj.transform.parent = preObj.transform;
        createObj.transform.localPosition = Vector3.zero;

        // 座標指定.
        return createObj;
    }

    // カード切り替えにかかわる部分.
    private void RewardCardEnable( int idx, bool enable )
    {
        // Sprite entries 0 and 1 are hidden first, then entry 1 is shown for a card or entry 0 for
        // an item icon, so exactly one of them is visible afterwards.
        for (int i = 0; i <= 1; i++)
        {
            m_reward_obj_tbl[idx].m_spChange_obj.m_list.m_sprite_change_list[i].SetVisible(false);
        }

        if (enable == false)
        {
            m_reward_obj_tbl[idx].m_spChange_obj.m_list.m_sprite_change_list[0].SetVisible(true);
        }
        else
        {
            m_reward_obj_tbl[idx].m_spChange_obj.m_list.m_sprite_change_list[1].SetVisible(true);
        }
    }

    // [説明]   データの情報を作る.
    private void InitDataSet()
    {
        // ListDataNumの設定（シートがMaxでも分かるように設定.）

        int listMax;

        // 初期化用のナンバーを用意する.
        int initNo = 0;

        List<Area> areaList;

        // Param 10 of 0 or less uses the whole area list; a positive value keeps only the matching
        // area, and if none matches the method returns before any list or count is set.
        if (m_list_res_mode <= 0)
        {
            areaList = m_bingo_list_res.areaList;
        }
        else
        {
            areaList = new List<Area>();
            Area area = m_bingo_list_res.areaList.Find(aa => aa.id == m_list_res_mode);
            if (area == null)
            {
                Debug.Log("NO area !!!");
                return;
            }

            areaList.Add(area);
        }

        // m_sheetNum also counts areas without a bingo sheet; those add no rows, so the rows left
        // at the end keep their defaults.
        m_sheetNum = areaList.Count;

        //---------------------------------------------------------------
        // 表示数を決定する.
        //---------------------------------------------------------------
        // 1ビンゴ→(ビンゴ数+報酬(全ビンゴ分の1))の「13」つ分要素数必要.
        listMax = C_BINGO_TYPE_NUM * m_sheetNum;

        // マックスを決定.
        m_list_data_num = listMax;

        //---------------------------------------------------------------
        // 表示情報の初期化
        //---------------------------------------------------------------
        // リスト用データを作成.
        m_reward_data_list = new sRewardDataInfo[m_list_data_num];

        // 初期化を
        for (int i = 0; i < m_list_data_num; i++)
        {
            // データを初期化
            m_reward_data_list[i].type = 0;
            // Every row starts zeroed, so a row never written later reads as an empty entry that
            // has not been obtained.
            m_reward_data_list[i].num = 0;
            m_reward_data_list[i].id = 0;
            m_reward_data_list[i].title = string.Empty;
            m_reward_data_list[i].title2 = string.Empty;
            m_reward_data_list[i].rewardName = string.Empty;
            m_reward_data_list[i].SheetNo = 0;
            m_reward_data_list[i].bingoTexColor = 0;
            m_reward_data_list[i].bingoTexNo = 0;
            m_reward_data_list[i].avatar = false;
            m_reward_data_list[i].visual = 0;
            m_reward_data_list[i].get = false;
            m_reward_data_list[i].all = false;
            m_reward_data_list[i].bingoLineId = 0;
        }
        //---------------------------------------------------------------
        // 各ビンゴシートへの設定情報
        //---------------------------------------------------------------
        areaList.Sort(( aa, bb ) => { return aa.orderNo - bb.orderNo; } );
        // Areas are sorted by orderNo, so rows follow that order; initNo is the next row to write.
        int areaNum=0;
        int k = 0;
        for (int i = 0; i < areaList.Count; i++)
        {
            Debug.Log("mission ID " + areaList[i].id);

            // Areas without a bingo sheet are logged and skipped without using a row.
            if (areaList[i].bingo == null)
            {
                Debug.Log("no bingo sheet! areaId : " + areaList[i].id);
                continue;
            }
            // k is the sheet number shown in each row's title.
            k = areaList[i].bingo.no;

            // 色情報.
            int cno = areaList[i].bingo.color;
            

            //---------------------------------------------
            // ビンゴ全部埋めて取得.
            //---------------------------------------------
            m_reward_data_list[initNo].areaId = areaList[i].id;

            // The complete-bingo row uses the first entry of bingoCompRewardList, is marked all
            // and gets line texture 12.
            m_reward_data_list[initNo] = InitRewardInfoSet(m_reward_data_list[initNo], areaList[i].bingo.bingoCompRewardList[0], k);
            m_reward_data_list[initNo].all = true;
            string str = string.Empty;
            
            str = "全ビンゴ報酬";
            m_reward_data_list[initNo].title2 = str;

            // ビンゴテクスチャ.
            m_reward_data_list[initNo].bingoTexNo = 12;

            // 色.
            m_reward_data_list[initNo].bingoTexColor = cno;

            // カード情報を更新.
            if ( areaList[i].bingo.display == true )
            {
                // Only a complete reward with display set becomes a featured card; all = 1 places
                // it ahead of line cards in the final order.
                m_cardInfo_tmp = InitCardInfoSet( m_cardInfo_tmp, areaList[i].bingo.bingoCompRewardList[0] );

                m_cardInfo_tmp.all = 1;

                m_cardInfo_tmp.sheetNo = areaList[i].bingo.no;

                // ソートIdxは仮.
                m_cardInfo_tmp.sortIdx = 0;

                // カードリストに登録.
                m_hotReward_card_id_list.Add( m_cardInfo_tmp );
            }

            initNo += 1;

            //---------------------------------------------
            // ビンゴ取得分の取得.
            //---------------------------------------------
            areaList[i].bingo.bingoLineList.Sort((aa, bb) => { return aa.bingoLineType - bb.bingoLineType; });
            // Lines are sorted by bingoLineType and each one adds a row from its first reward,
            // recording line type, texture number, line id and area id so the obtained check can
            // match it.
            for (int j = 0; j < areaList[i].bingo.bingoLineList.Count; j++)
            {
                m_reward_data_list[initNo] = InitRewardInfoSet(m_reward_data_list[initNo], areaList[i].bingo.bingoLineList[j].rewardList[0], k);

                str = string.Empty;
                
                str = "ビンゴ報酬";
                m_reward_data_list[initNo].title2 = str;

                // 色.
                m_reward_data_list[initNo].bingoTexColor = cno;

                // ビンゴラインタイプ.
                m_reward_data_list[initNo].bingoLineType = areaList[i].bingo.bingoLineList[j].bingoLineType;

                m_reward_data_list[initNo].bingoTexNo = ChangeBingoTexNo(areaList[i].bingo.bingoLineList[j].bingoLineType);

                // ビンゴラインID.
                m_reward_data_list[initNo].bingoLineId = areaList[i].bingo.bingoLineList[j].id;

                // エリアID.
                m_reward_data_list[initNo].areaId = areaList[i].id;

                // カード情報を更新.
                if ( areaList[i].bingo.bingoLineList[j].display == true )
                {
                    m_cardInfo_tmp = InitCardInfoSet( m_cardInfo_tmp, areaList[i].bingo.bingoLineList[j].rewardList[0] );

                    // all = 0 marks a line reward card, placed after all complete-bingo cards.
                    m_cardInfo_tmp.all = 0;

                    m_cardInfo_tmp.sheetNo = areaList[i].bingo.no;

                    // ソートIdxは仮.
                    m_cardInfo_tmp.sortIdx = 0;

                    // カードリストに登録.
                    m_hotReward_card_id_list.Add( m_cardInfo_tmp );
                }

                initNo += 1;

            }

        }

        // 先頭位置.
        m_firstScrollPoint = 0;


        //---------------------------------------------------------------
        // ビンゴの情報を調べて、取得済みか見る.
        //---------------------------------------------------------------
        System.Collections.Generic.List<qualanex.entity.UserBingoLine> bingoLineListReward = m_bingo_list_res.userBingoLineList;
        // Line rows are marked obtained when a cleared user bingo line has the same area id and
        // line type; this block is skipped when the list is null or empty.
        if (bingoLineListReward != null && bingoLineListReward.Count > 0)
        {
            bingoLineListReward.Sort( (aa, bb) => { return aa.bingoId - bb.bingoId; } );

            //---------------------------------------------
            // ビンゴ取得分の取得.
            //---------------------------------------------
            for (int i = 0; i < m_list_data_num; i++)
            {
                // 全ビンゴ報酬は飛ばす.
                if (i % C_BINGO_TYPE_NUM == 0)
                {
                    continue;
                }

                // Indices 0, 13, 26 and so on are treated as complete-bingo rows and skipped
                // above; the inner search stops at the first matching cleared line.
                for (int j = 0; j < bingoLineListReward.Count; j++)
                {
                    if (bingoLineListReward[j].areaId != m_reward_data_list[i].areaId)
                    {
                        continue;
                    }

                    if (bingoLineListReward[j].bingoLineType != m_reward_data_list[i].bingoLineType)
                    {
                        continue;
                    }

                    if (bingoLineListReward[j].clear == false)
                    {
                        continue;
                    }

                    // どちらも一致したなら報酬獲得済み情報.
                    m_reward_data_list[i].get = true;
                    break;

                } // for( int j = 0; j < bingoLineListReward.Count; j++ )

            } // for(int i = 0; i < m_list_data_num; i++)

        } // if( list != null && list.Count > 0 )


        System.Collections.Generic.List<qualanex.entity.UserArea> userArea = m_bingo_list_res.userAreaList;
        // Rows at multiples of 13 are treated as complete-bingo rows and marked obtained when the
        // user area with the same area id has bingoComp set.
        if (userArea != null && userArea.Count > 0)
        {
            for (int i = 0; i < m_list_data_num; i++)
            {
                // 全ビンゴ報酬以外は飛ばす.
                if (i % C_BINGO_TYPE_NUM != 0)
                {
                    continue;
                }

                UserArea area = userArea.Find(aa => aa.areaId == m_reward_data_list[i].areaId);
                if ( area == null )
                {
                    continue;
                }

                if ( area.bingoComp == false )
                {
                    continue;
                }

                // どちらも一致したなら報酬獲得済み情報.
                m_reward_data_list[i].get = true;

            } // for(int i = 0; i < m_list_data_num; i++)
        }


        //----------------------------------------------------------
        // カードIDを表示するように変更.
        //----------------------------------------------------------
        // 内容(都度作る）.
        List<sCardDataInfo> sortStockData = new List<sCardDataInfo>();

        // sortIdx is renumbered from 1: complete cards by sheet number first, then line cards by
        // sheet number. Two complete cards and three line cards get 1 and 2, then 3 to 5.
        int sortNo = 1; 

        // 一旦お待ち.
        List<sCardDataInfo> cw1 = new List<sCardDataInfo>();

        // ソート（全体報酬を先）.
        cw1 = m_hotReward_card_id_list.FindAll( aa => aa.all == 1 );
        // List.Sort is not stable, so cards with the same sheetNo can change their relative order.
        cw1.Sort( (aa, bb) => { return aa.sheetNo - bb.sheetNo; } );

        for (int i = 0; i < cw1.Count; i++)
        {
            m_cardInfo_tmp = cw1[i];
            m_cardInfo_tmp.sortIdx = sortNo;

            sortStockData.Add( m_cardInfo_tmp );
            sortNo += 1;
        }

        // ソート（それ以外の報酬を後）.
        List<sCardDataInfo> cw2 = new List<sCardDataInfo>();

        cw2 = m_hotReward_card_id_list.FindAll( aa => aa.all == 0 );
        cw2.Sort( (aa, bb) => { return aa.sheetNo - bb.sheetNo; } );

        for (int i = 0; i < cw2.Count; i++)
        {
            m_cardInfo_tmp = cw2[i];
            m_cardInfo_tmp.sortIdx = sortNo;

            sortStockData.Add( m_cardInfo_tmp );
            sortNo += 1;
        }

        // 一つのまとまりにして、ソートする元のリストをクリア.
        m_hotReward_card_id_list.Clear();

        // ここでぶち込む.
        for (int i = 0; i < sortStockData.Count; i++)
        {
            m_cardInfo_tmp = sortStockData[i];

            m_hotReward_card_id_list.Add( m_cardInfo_tmp );
        }

        // ソートする.
        m_hotReward_card_id_list.Sort( (aa, bb) => { return aa.sortIdx - bb.sortIdx; } );
        // The closing sort by sortIdx keeps the order just built, since the numbers are unique and
        // ascending; the count set here sizes the card strip.
        m_card_list_data_num = m_hotReward_card_id_list.Count;

    }

    // [説明]   報酬情報のデータセットを作る（iconを含む）.
    private sRewardDataInfo InitRewardInfoSet( sRewardDataInfo arr, Reward raw, int sheetNo )
    {
        // リワードのテーブル情報
        PelsanexRewardListChanger.SetReward( raw );

        // ゲットリワード.
        arr.id = PelsanexRewardListChanger.GetRewardId();
        // The getters take no argument and read the reward last given to SetReward, so SetReward
        // must be called first.
        arr.type = GetIconType( PelsanexRewardListChanger.GetRewardType() );
        arr.num = PelsanexRewardListChanger.GetRewardNum();

        string str = string.Empty;

        // The display name is the reward name followed by "×" and the count, e.g. a count of 3
        // ends in "×3".
        str = PelsanexRewardListChanger.GetRewardName() + "×" + arr.num.ToString();

        arr.rewardName = str;

        arr.visual = arr.id; // 便利なのであげておきます.

        // 別アバターの場合は.
        if (PelsanexRewardListChanger.GetRewardType() == PelsanexRewardListChangerRewardType.e03_avatarCard)
        {
            arr.avatar = true;
        }
        else if (PelsanexRewardListChanger.GetRewardType() == PelsanexRewardListChangerRewardType.eItem_end)
        {
            // Item rewards use id - 1 as visual, so id 5 gives visual 4; avatar cards only set the
            // avatar flag and keep visual equal to the id.
            arr.visual = arr.visual - 1;
        }

        str = string.Empty;
        // Sheet 2, for example, gives the title "ビンゴシートNo.2".
        str = "ビンゴシートNo." + sheetNo.ToString();
        arr.title = str;

        return arr;
    }

    // カード情報にセットもするよ
    // そして相対的なソートを行います。.
    private sCardDataInfo InitCardInfoSet( sCardDataInfo cardInfo, Reward raw )
    {
        // リワードのテーブル情報
        PelsanexRewardListChanger.SetReward( raw );

        // ゲットリワード.
        cardInfo.id = PelsanexRewardListChanger.GetRewardId();
        // avatar and syogo are reset because the scratch struct passed in is reused and would
        // otherwise keep the previous card's flags.
        cardInfo.visual = cardInfo.id;
        cardInfo.avatar = false;
        cardInfo.syogo = false;

        // 別アバターの場合は.
        if (PelsanexRewardListChanger.GetRewardType() == PelsanexRewardListChangerRewardType.e03_avatarCard)
        {
            cardInfo.avatar = true;

            int color_no = PelsanexRewardListChanger.GetRewardCardMemberNo();
            // Member numbers 0 to 5 are kept as the colour; any other value becomes -1, which
            // AvatarDialogOpen shows in a fixed grey.
            if ( color_no >= 0 && color_no < 6 )
            {

            }
            else
            {
                color_no = -1;
            }
            cardInfo.color = color_no;

            // 特技名のためにEffectLvを取得する.
            // 1/1で取得.
            // EffectLvListは番号は１から始まります.
            AvatarParts av = PelsanexRewardListChanger.GetavatarCard();
            cardInfo.no = av.orderNo;
            cardInfo.name = av.name;
            cardInfo.skillName = av.avatarPartsSkillName;
            cardInfo.skillText = TortezaMenuData.GetAvatarPartsSkillSummary(cardInfo.id, 1);

            // more lv.
            int lv_num = 0;
            // Level text reads level 1 out of the number of effect levels, with the total in
            // size-15 rich text; with a null or empty level list the text is left unchanged.
            if (av.avatarPartsSkillEffect.avatarPartsSkillEffectLvList != null && av.avatarPartsSkillEffect.avatarPartsSkillEffectLvList.Count > 0)
            {
                lv_num = av.avatarPartsSkillEffect.avatarPartsSkillEffectLvList.Count;
            }
            if (lv_num > 0)
            {
                cardInfo.levelText = talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.lv_harf_space) + "1" + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + "<size="+15+">"+ lv_num + "</size>";
            }
        }
        else if (PelsanexRewardListChanger.GetRewardType() == PelsanexRewardListChangerRewardType.eItem_end)
        {
            cardInfo.visual = cardInfo.visual - 1;
        }
        else if (PelsanexRewardListChanger.GetRewardType() == PelsanexRewardListChangerRewardType.e02_Syougou)
        {
            cardInfo.syogo = true;
        }
            

        return cardInfo;
    }

    // [説明]   報酬の情報を入れる.
    private void RewardInfoSet(int idx, int dataIdx)
    {
        // Copies data row dataIdx into slot idx: picks card, title or item display by type, then
        // sets the line texture, colour, three texts and the obtained icon.
        int num;

        // カードのセット.
        num = m_reward_data_list[dataIdx].type;
        if (num == 7) // カードなら.
        {
            Sprite sprite;
            // Card sprites are scaled 2.5 in both branches; the item branch below sets the same
            // sprite entry back to scale 1.
            if (m_reward_data_list[dataIdx].avatar == false)
            {
                sprite = m_card_tex_list.GetCardSprite(m_reward_data_list[dataIdx].visual, false);
            }
            else
            {
                sprite = m_avatar_card_tex_list.GetIdToSprite(m_reward_data_list[dataIdx].visual);
            }

            // カードなど.
            m_reward_obj_tbl[idx].m_spChange_obj.m_list.m_sprite_change_list[1].m_sprite_render.sprite = sprite;

            // カードの表示.
            RewardCardEnable(idx, true);

            // カードの逆転じゃないものは.
            if (m_reward_data_list[dataIdx].avatar == false)
            {
                // 景品カードのころ.
                m_reward_obj_tbl[idx].m_spChange_obj.m_list.m_sprite_change_list[1].transform.localScale = new Vector3(2.5f, 2.5f, 1.0f);
            }
            else
            {
                // 逆転ではないこと.
                m_reward_obj_tbl[idx].m_spChange_obj.m_list.m_sprite_change_list[1].transform.localScale = new Vector3(2.5f, 2.5f, 1.0f);

            }

            // 称号報酬の非表示.
            m_reward_obj_tbl[idx].m_syougou_sp.enabled = false;

        }
        else if (num == C_TYPE_SHOUGOU) // 称号報酬なら.
        {
            // 景品名.
            m_reward_obj_tbl[idx].SetRewardType(num, 0, 0, null);

            // アイコンと景品カードの非表示切替.
            for (int i = 0; i <= 1; i++)
            {
                // For a title reward both sprite entries are hidden and only m_syougou_sp is
                // shown.
                m_reward_obj_tbl[idx].m_spChange_obj.m_list.m_sprite_change_list[i].SetVisible(false);
            }

            // 称号報酬の表示.
            m_reward_obj_tbl[idx].m_syougou_sp.enabled = true;
        }
        else
        {
            // カードでなければ.
            m_reward_obj_tbl[idx].m_spChange_obj.m_list.m_sprite_change_list[1].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            // 景品名.
            m_reward_obj_tbl[idx].SetRewardType(num, 0, 0, null);
            // 非表示.
            RewardCardEnable(idx, false);

            // 称号報酬の非表示.
            m_reward_obj_tbl[idx].m_syougou_sp.enabled = false;
        }

        //--------------------
        // ビンゴテクスチャのセット（テキストの方.）.
        //--------------------
        // ビンゴラインテキスチャ.
        int num2 = m_reward_data_list[dataIdx].bingoTexNo;

        // ビンゴテクスチャの色.
        int num3 = m_reward_data_list[dataIdx].bingoTexColor;

        // Texture number and colour come straight from the row; complete rows carry 12 and the
        // sheet colour.
        m_reward_obj_tbl[idx].SetBingoLineTex(num2);
        m_reward_obj_tbl[idx].SetBingoColor(num3);

        //----------------------
        // テキストのセット.
        //----------------------
        // タイトル.
        m_reward_obj_tbl[idx].SetText(0, m_reward_data_list[dataIdx].title);
        // 内容.
        m_reward_obj_tbl[idx].SetText(1, m_reward_data_list[dataIdx].rewardName);
        // 文字列（ビンゴのみとか）
        m_reward_obj_tbl[idx].SetText(2, m_reward_data_list[dataIdx].title2);

        // 取得状態.
        m_reward_obj_tbl[idx].SetGetIcon(m_reward_data_list[dataIdx].get);
    }

    // [説明]   ビンゴのモードボタン情報のデータセットを作る.
    private void InitBtnDataSet()
    {
        // ボタンの情報を決める.
        PelsanexEventGiftBase.eModeBtnTex mode = eModeBtnTex.eNon;

        // Every branch leaves m_btn_tex as eNon; an event type other than C_EVENTID_BINGO also
        // logs an error.
        int eType = m_eventType;
        if ( eType == C_EVENTID_BINGO )
        {
            mode = eModeBtnTex.eNon;
        }
        else
        {
            mode = eModeBtnTex.eNon;

            Debug.Log("Event Types Error");
        }

        m_btn_tex = mode;
    }

    // [説明]   ボタン制御関数.
    protected override void AllButtonOpen()
    {
        // With eNon the sprite is not set and base.AllButtonOpen is not called.
        if (m_btn_tex != eModeBtnTex.eNon)
        {
            // ボタンごと.
            m_btn_sp.SetSprite((int)m_btn_tex);

            base.AllButtonOpen();
        }
    }

    // [説明]   モードボタン押されたら.
    public override void ModeChangeButtonHit(int no)
    {
        // 次シーン.
        if ( m_btn_tex == eModeBtnTex.eTotalPoint )
        {
            // Each button texture maps to one next flow: eTotalPoint to 169, eRanking to 170,
            // eBingo to 171; the OK sound plays even when none of them matches.
            m_next_flow_no = 169;
            m_out_wait_flg = true;
        }
        // 次シーン.
        else if (m_btn_tex == eModeBtnTex.eRanking)
        {
            m_next_flow_no = 170;
            m_out_wait_flg = true;
        }
        // 次シーン.
        else if (m_btn_tex == eModeBtnTex.eBingo)
        {
            m_next_flow_no = 171;
            m_out_wait_flg = true;
        }

        m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );

    }

    // [説明]   戻るボタン.
    public override void TouchBackBtn()
    {
        // ビンゴリストにするかエリアリストになるか.
        // 先に処理を行います.
        if ( TortezaMenuData.GetSelectParam( 10 ) == -1 )
        {
            // The destination depends on select param 10: -1 gives 162, 0 gives 175, any other
            // value 174. Only m_next_flow_no is set here; Calc sets the out-wait flag.
            m_next_flow_no = 162; // ビンゴ画面に戻ります.
        }
        else if( TortezaMenuData.GetSelectParam( 10 ) == 0 )
        {
            m_next_flow_no = 175;
        }
        else
        {
            m_next_flow_no = 174;
        }

    }

    // [説明]   ダイアログ中かどうか.
    private bool IsDialogMode()
    {
        bool f = false;

        // True for the four dialog states; eInit and eStay count as normal operation.
        if (m_mode_stat == eModeStat.eDialogOpen ||
            m_mode_stat == eModeStat.eDialogStay ||
            m_mode_stat == eModeStat.eDialogFixEnd ||
            m_mode_stat == eModeStat.eDialogClose)
        {
            f = true;
        }

        return f;
    }

    // [説明]   Dialog制御関数.
    private void AvatarDialogOpen(int dataIdx)
    {
        // カラーチェンジ.
        if (m_hotReward_card_id_list[dataIdx].color != -1) // ビジュアルのみカード.
        {
            // Colour -1, set by InitCardInfoSet for member numbers outside 0 to 5, shows grey
            // 198,198,198 instead of a member colour. The number line pads no to four digits, so
            // 12 shows as "0012".
            m_avatar_dialog.ColorChange(0, m_hotReward_card_id_list[dataIdx].color);
        }
        else
        {
            m_avatar_dialog.SetColor(new Color32(198, 198, 198, 255), 0);
        }

        // テキスト格納.
        string[] str = new string[5]
        {
            talvanex.LanrarelTextTable.GetText( talvanex.eTextTblYt.no ) + m_hotReward_card_id_list[dataIdx].no.ToString("D4"),
            m_hotReward_card_id_list[dataIdx].name,
            m_hotReward_card_id_list[dataIdx].skillName,
            m_hotReward_card_id_list[dataIdx].skillText,
            m_hotReward_card_id_list[dataIdx].levelText
        };

        // 切り替え.
        m_avatar_dialog.SetTextTable(str);

        // 画像切り替え.
        Sprite sp = m_avatar_card_tex_list.GetIdToSprite(m_hotReward_card_id_list[dataIdx].id);
        // The dialog sprite is looked up by card id in the avatar list, whereas CardChange looks
        // avatar cards up by visual.
        m_avatar_dialog.SetSprite(sp, 0);
        m_avatar_dialog.SetSprite(0, 0, 0);
        m_avatar_dialog.SetSprite(0, 1, 0);
        m_avatar_dialog.SetSprite(0, 2, 0);
        m_avatar_dialog.SetSprite(0, 3, 0);

        // SE.
        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

        m_avatar_dialog.Open();        
    }

    // [説明]   カードのディテイルを開く.
    private void CardDetilOpen( int idx )
    {
        // 現在のスクロール位置を保存します.
        TortezaMenuData.SetSelectParam( 0, m_scroll_obj.GetScrollPoint() );
        // Both scroll points are saved so the eEnd step can restore them when this screen is
        // entered again from flow 508.
        TortezaMenuData.SetSelectParam( 1,  m_aout_scroll_obj.GetScrollPoint() );

        // 次フロー指定.
        m_next_flow_no = 508;
        m_out_wait_flg = true;

        // カードIDのセット.
        TortezaMenuData.SetDetailCardId( m_hotReward_card_id_list[idx].id );

        // 前のモード.
        TortezaMenuData.SetDetailPrevMode( -1 );

        // SE.
        m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
    }


    // [説明]   通常のリストワイプにするとき.
    private void WipeClosePlay()
    {
        // 通常とじワイプ.
        m_wipe_manager.SetPos(m_wipe_manager.GetDefPos());
        // The wipe is reset to its default position before playing; OutAnimeStartCalc plays the
        // same wipe without resetting the position.
        m_wipe_manager.SetWipeInEnable(true);
        m_wipe_manager.WipeInPlay();
    }


    // [説明]   背景テクスチャのロード.
    private void LoadBgTexStart()
    {
        int page_no = 1;

        // Runs only while m_tex_load_flg is false, so the bundle load is issued once; the name is
        // the prefix plus the page number padded to four digits, e.g. page 12 gives
        // "bg_event_0012.png".
        if (m_tex_load_flg == false)
        {
            page_no = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];

            // 4桁に満たない場合は0で埋める.
            string file_name_str = page_no.ToString("D4");

            string full_file_name = C_EVENT_BG_TEX + file_name_str + ".png";
            if (full_file_name != string.Empty)
            {
                m_asset_loader.FileName = full_file_name;
                m_asset_loader.LocalLoadBundle( 0 );

                // ロードフラグ.
                m_tex_load_flg = true;
            }
            else
            {
                Debug.Log("no name");
            }
        }
    }

    // [説明]   ビンゴラインテキストへ番号計算.
    private int ChangeBingoTexNo(int lineId)
    {
        // Maps line types 1 to 5 to textures 0 to 4, 7 to 11 to textures 5 to 9, 6 to 10 and 12 to
        // 11; any other type falls back to 0. Together with 12 for complete rows, texture numbers
        // span 0 to 12.
        int no = 0;

        switch (lineId)
        {
            case 1:
                no = 0;
                break;
            case 2:
                no = 1;
                break;
            case 3:
                no = 2;
                break;
            case 4:
                no = 3;
                break;
            case 5:
                no = 4;
                break;
            case 6:
                no = 10;
                break;
            case 7:
                no = 5;
                break;
            case 8:
                no = 6;
                break;
            case 9:
                no = 7;
                break;
            case 10:
                no = 8;
                break;
            case 11:
                no = 9;
                break;
            case 12:
                no = 11;
                break;
            default:
                // エラー.
                no = 0;
                break;
        }

        return no;
    }


    // [説明]   称号をタッチされたとき.
    private void SyogoDialogOpen( int dataIdx )
    {
        // 画像を切り替える.
        Sprite sp = m_cog_tex_list.GetIdToSprite( m_hotReward_card_id_list[dataIdx].id );

        // 切り替え.
        m_fade_syogo_sp.sprite = sp;

        // フェードもくもく
        m_fade_gui_inOut.Open();
        // Shows the title sprite looked up by card id and sets the dialog mode to eOpen; Calc's
        // title branch then runs SyogoDialogCalc until the close has ended.
        m_fade_gui.Open();

        // アニメーション.
        m_syogo_dialog_mode = PelsanexEventGiftBase.eSyogoDialogMode.eOpen;

        // サウンド.
        m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
    }
}
