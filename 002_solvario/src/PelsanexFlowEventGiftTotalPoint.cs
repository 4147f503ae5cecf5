/*
 * Drives a Unity menu screen that lists the point-total rewards of the current event as a
 * scrolling list of seven reward rows, plus a five-card carousel of highlighted rewards. Init
 * builds the objects. InAnimeStartCalc then advances one setup state per call: it loads the event
 * background, reads the event list, turns the event's items into m_reward_data_list and
 * m_hotReward_card_id_list in InitDataSet, resets both scrolls and opens the buttons. Calc then
 * handles menu hits, list and carousel scrolling, texture-list refreshes and card touches, which
 * either leave for the card detail screen or open the avatar or title dialog, whose progress
 * m_mode_stat tracks. Scroll positions are saved in TortezaMenuData select params before the
 * detail screen opens and are restored when the flow comes back from it.
 */
using UnityEngine;
using System.Collections.Generic;
using qualanex.entity;
using talvanex;

public class PelsanexFlowEventGiftTotalPoint : PelsanexEventGiftBase
{
    // Const.
    private const int C_EVENTID_TRIAL01 = 1;
    /// <summary>
    /// Event type codes compared with m_eventType in InitBtnDataSet and TouchBackBtn, where each
    /// one picks a mode button texture and a back-button destination flow.
    /// </summary>
    private const int C_EVENTID_TRIAL02 = 2;
    private const int C_EVENTID_BINGO = 10001;
    private const int C_EVENTID_BATTLE01 = 20001;
    private const int C_EVENTID_BATTLE02 = 20002;
    private const int C_EVENTID_SCROERANK = 30001;
    private const int C_EVENTID_SCROERANK02 = 30002;
    private const int C_EVENTID_SCROERANK03 = 30003;
    private const int C_EVENTID_DERASUGO = 40001;

    /// <summary>
    /// Prefix of the background bundle name; LoadBgTexStart appends the event page id padded to
    /// four digits and ".png".
    /// </summary>
    private const string C_EVENT_BG_TEX = "bg_event_";

    /// <summary>
    /// Reward type code for titles. RewardTextChange hides both sprite slots and shows m_syougou_sp
    /// for rows of this type, while type eRewardIdNum (7) marks a card reward.
    /// </summary>
    private const int C_TYPE_SHOUGOU = -1;
    // ステータス
    private enum eConnectStat
    {
        /// <summary>
        /// Setup steps, taken one per InAnimeStartCalc call in the order LoadBgTex_Start,
        /// LoadBgTex_Check, ConnectEventList, InitDataSet, ScrollReset, End. A missing event list
        /// or a failed InitDataSet goes through eError, which also continues to ScrollReset.
        /// </summary>
        eLoadBgTex_Start = 0,
        eLoadBgTex_Check,
        eCardUpDate,
        eConnectEventList,
        eInitDataSet,
        eError,
        eScrollReset,
        eEnd,
    } // eConnectStat

    private enum eModeStat
    {
        /// <summary>
        /// Avatar dialog progress driven by Calc. Open waits for the opening animation, Stay waits
        /// for the confirm button to start playing, FixEnd waits for it to finish and then closes
        /// the dialog, and Close waits for the closing animation before returning to eStay.
        /// </summary>
        eInit = 0,
        eStay,
        eDialogOpen,
        eDialogStay,
        eDialogFixEnd,
        eDialogClose,
    } // eModeStat

    private enum eRewardId
    {
		/// <summary>
		/// One value per reward row object, seven in all; eRewardIdNum is both the row count passed
		/// to InitObjectCreate and the type code that marks a card reward.
		/// </summary>
		eRewardId01,
		eRewardId02,
		eRewardId03,
		eRewardId04,
		eRewardId05,
		eRewardId06,
		eRewardId07,
        eRewardIdNum,
    } // eRewardId

    // カード情報
    private struct sCardDataInfo
    {
        public int id;
        public bool avatar;
        public bool syogo;
        public int no;
        public string name;
        public string skillName;
        public string skillText;
        public string levelText;
        /// <summary>
        /// Avatar member number from 0 to 5 set in InitDataSet, or -1 when the reported number is
        /// out of range, which makes AvatarDialogOpen use a fixed grey.
        /// </summary>
        public int color;
        /// <summary>
        /// Index passed to the card and avatar sprite lists; it equals id, minus one for eItem_end
        /// rewards.
        /// </summary>
        public int visual;
    } // sCardDataInfo

    // 景品情報
    private struct sRewardDataInfo
    {
        /// <summary>
        /// Icon type from GetIconType: eRewardIdNum selects the card sprite slot, C_TYPE_SHOUGOU
        /// the title sprite, and any other value is handed to SetRewardType.
        /// </summary>
        public int type;
        public string title;
        public string pointText;
        public int point;
        public string rewardName;
        public int num;
        public int id;
        public int visual;
        public bool avatar;
        /// <summary>
        /// Set by InitDataSet when the held point-item quantity is at least point; RewardTextChange
        /// passes it to SetGetIcon.
        /// </summary>
        public bool get;
    } // sRewardDataInfo

    // Public.
	
	// 構成アニメーション
	public CguiBase[] m_in_out;


    // Private.
    protected int[] m_next_tbl;

    // 1ページ目のスクロールの位置
    private int m_firstScrollPoint;

	
	// 景品オブジェ
	private PelsanexRewardObjct[] m_reward_obj_tbl;

	/// <summary>
	/// One entry per qualifying event item, sorted by item id. m_list_data_num is its length
	/// outside error mode, and list row i shows entry i plus the scroll point.
	/// </summary>
	private sRewardDataInfo[] m_reward_data_list;
	private int m_list_data_num;

	// カードオブジェ
	private PelsanexEventGiftCardObject[] m_card_obj_tbl;


	// カードテーブル
	private TortezaCardList m_card_tex_list;
	private TortezaCardList m_avatar_card_tex_list;

    // 称号情報
    // 称号表示テクスチャリスト
    private TortezaCardList m_cog_tex_list;


	/// <summary>
	/// Rewards shown in the carousel: the items of m_reward_data_list whose display flag is set, in
	/// the same order; m_card_list_data_num is its length.
	/// </summary>
	private sCardDataInfo[] m_hotReward_card_id_list;
	private int m_card_list_data_num;


	// ステータス
	private eConnectStat m_connect_stat;

	private eModeStat m_mode_stat;

    // 初期化.
    public override void Init()
    {
        // m_data_str_tbl entry 2 holds the count of destination flows and entries 3 onward hold
        // the flows themselves, so a count of 3 reads entries 3, 4 and 5 into m_next_tbl.
        base.Init();

        int i, j;

        // 遷移先テーブル.
        int next_num = int.Parse( m_data_str_tbl[ 2 ] );
        // With a count of zero or less, m_next_tbl is not created here, so menu hits 0 to 5 in
        // Calc need a table with at least that many entries.
        if( next_num > 0 )
        {
            m_next_tbl = new int[ next_num ];
            for( i = 0 ; i < next_num ; i++ )
            {
                m_next_tbl[ i ] = int.Parse( m_data_str_tbl[ 3 + i ] );
            } // for()
        } // if()

        InitButtonCreate();
        InitCardCreate( 5 );
        InitObjectCreate( (int)eRewardId.eRewardIdNum );
        InitScrollSet();

        // 景品オブジェ
        m_reward_obj_tbl = new PelsanexRewardObjct[ m_reward_obj_num ];
        for( i = 0 ; i < m_reward_obj_num ; i++ )
        {
            m_reward_obj_tbl[ i ] = m_reward_obj_Base_tbl[ i ].GetComponent<PelsanexRewardObjct>();
            m_reward_obj_tbl[ i ].InitSetTextNum( 3 );
            m_reward_obj_tbl[ i ].Init( m_canvas, false );

            // Each reward row has three text slots; slot 1 is drawn dark grey and slots 0 and 2
            // are drawn white.
            for( j = 0 ; j < 3 ; j++ )
            {
                Color text_color = Color.white;
                if( j == 1 )
                {
                    text_color = new Color( 0.26666668f, 0.26666668f, 0.26666668f, 1f );
                } // if()

                m_reward_obj_tbl[ i ].m_textlist_obj.m_text_tbl[ j ].color = text_color;
            } // for()
        } // for()

        // カードオブジェ
        m_card_obj_tbl = new PelsanexEventGiftCardObject[ m_card_obj_num ];
        for( i = 0 ; i < m_card_obj_num ; i++ )
        {
            m_card_obj_tbl[ i ] = m_card_obj_Base_tbl[ i ].GetComponent<PelsanexEventGiftCardObject>();
            m_card_obj_tbl[ i ].Init();
        } // for()

        // The texture lists are cached here; Calc and the eCardUpDate step replace them when
        // CheckUpdate reports new data.
        m_card_tex_list = TortezaCardListAsset.GetCardList();
        m_avatar_card_tex_list = TortezaCardListAsset.GetAvatarCardList();
        m_cog_tex_list = TortezaCardListAsset.GetCongnomenList();

        m_avatar_dialog.SetCanvas( m_canvas );

        // m_tex_load_flg false lets LoadBgTexStart issue its bundle load once; m_bg_sp starts
        // empty until SetBG runs.
        m_wipe_auto_cancel_flg = true;
        m_tex_load_flg = false;
        m_bg_sp = null;

        m_firstScrollPoint = 0;

        m_mode_stat = eModeStat.eInit;
        // Starting point of the setup sequence in InAnimeStartCalc, with the dialog state cleared.
        m_connect_stat = eConnectStat.eLoadBgTex_Start;
    } // Init()

    // 構成アニメ時間だけで処理を通る.
    protected override void InAnimeStartCalc()
    {
        // 画像遷移エフェクト.
        if (m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim)
        {
            // Each call runs one branch of the m_connect_stat chain and usually moves to the next
            // state, so setup spreads over several frames; a wipe still playing its in animation
            // is sent out first.
            m_wipe_manager.WipeOutPlay();
        }

		if( m_connect_stat == eConnectStat.eLoadBgTex_Start )
		{
			LoadBgTexStart();

            m_connect_stat = eConnectStat.eLoadBgTex_Check;
		}
		else
		if( m_connect_stat == eConnectStat.eLoadBgTex_Check )
		{
			// 背景読み込みテクスチャリロード.
			bool load_flg = LoadBgTexLoading();

			// LoadBgTexLoading reports true while the bundle is still loading, so the background
			// is applied only on the first call where it reports false.
			if( ! load_flg )
			{
				// 背景テクスチャ貼り付け.
                SetBG();

                m_connect_stat = eConnectStat.eConnectEventList;
			}
		} // if()
		else
		if( m_connect_stat == eConnectStat.eCardUpDate )
		{
            // カードリスト情報を更新する.
            bool card_flg = TortezaCardListAsset.GetCardList().CheckUpdate();
            bool avatar_flg = TortezaCardListAsset.GetAvatarCardList().CheckUpdate();
            if (card_flg) m_card_tex_list = TortezaCardListAsset.GetCardList();
            if (avatar_flg) m_avatar_card_tex_list = TortezaCardListAsset.GetAvatarCardList();

            if (!card_flg && !avatar_flg)
            {
                m_connect_stat = eConnectStat.eConnectEventList;
            }
		}
		else
		if( m_connect_stat == eConnectStat.eConnectEventList )
		{
            // 絶対に存在するので良しとする.
            List<qualanex.entity.Event> list = TortezaMenuData.GetEventListResponse().eventList;
			// A null or empty event list sends setup to eError instead of InitDataSet.
			if( list == null || list.Count <= 0 )
			{
                Debug.Log("Commect Error !");

				m_connect_stat = eConnectStat.eError;
			}
			else
			{
				m_eventList = list;
				
                m_connect_stat = eConnectStat.eInitDataSet;
			}
		}
		else
		if( m_connect_stat == eConnectStat.eInitDataSet )
		{
			// InitDataSet returns true on failure (no qualifying items, or none to display); the
			// button texture is chosen from m_eventType either way.
			bool error_flg = InitDataSet();
            InitBtnDataSet();

			m_connect_stat = eConnectStat.eScrollReset;

			if( error_flg )
			{
                m_connect_stat= eConnectStat.eError;
			}
		}
		else
		// エラーモード.
		if( m_connect_stat == eConnectStat.eError )
		{
			// Error mode makes RewardTextChange fill twenty rows with index-based text and makes
			// CardChange do nothing.
			m_error_mode = true;

			m_list_data_num = 20;

			m_connect_stat = eConnectStat.eScrollReset;
		} // else if()
		else
		if( m_connect_stat == eConnectStat.eScrollReset )
		{
			// スクロールクラスのリセット.
			m_scroll_obj.SetMaxNum( m_list_data_num );
            // Both scrolls are sized from the counts InitDataSet produced and reset to position 0;
            // eEnd then moves them to their real start positions.
            m_scroll_obj.InitScrollSet(0);

            // アバターカードスクロールのリセット.
            m_aout_scroll_obj.SetDataMaxNum(m_card_list_data_num);
            m_aout_scroll_obj.InitScrollSet(0);
			
			m_connect_stat = eConnectStat.eEnd;
		} // else if()
		else
		if( m_connect_stat == eConnectStat.eEnd )
		{
			// ボタン構成
			for( int i = 0 ; i < m_in_out.Length ; i++ )
			{
				// スプライトボタンのON
				m_in_out[ i ].Open();
			} // for()

			// カードの表示ボタン.
            for (int i = 0; i < m_card_obj_num; i++ )
			{
				m_card_obj_tbl[ i ].m_btn_gui.Open();
			} // for()

			// モードボタン
			AllButtonOpen();

			// カードのチェンジファンクション
            if (m_prev_flow_no == TortezaFlowConst.FLOW_EXT_CARD_DETAIL_PICTURE_BOOK)
            {
                // コマンドを戻った.
                m_firstScrollPoint = TortezaMenuData.GetSelectParam(0);
                // Select param 1 is the carousel position saved by CardDetilOpen, just as select
                // param 0 read above is the list position, so returning from the detail screen
                // restores both.
                m_aout_scroll_obj.InitScrollSet(TortezaMenuData.GetSelectParam(1));

                m_aout_scroll_obj.ChangeObjView();
                CardChange(TortezaMenuData.GetSelectParam(1));
            }
            else
            {
                m_aout_scroll_obj.ChangeObjView();
                // Otherwise the carousel starts at position 0 and the list at m_firstScrollPoint,
                // the first reward not yet earned.
                CardChange(0);
            }

            // スクロールデータの初期化.
            m_scroll_obj.InitScrollSet(m_firstScrollPoint);
            RewardTextChange(m_firstScrollPoint);

			
			// 画像遷移エフェクト.
			if( m_wipe_auto_cancel_flg && m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim )
			{
				m_wipe_manager.WipeOutPlay();
			}

			// Setup is finished; the following frames wait in InAnimeWaitCalc for the m_in_out
			// open animations.
			m_mode = MODE_IN_ANIME_WAIT;
		}
	} // InAnimeStartCalc()

	/// <summary>
	/// Switches to MODE_CALC only once no m_in_out element is still playing its open animation, and
	/// sets the dialog state to eStay at that point.
	/// </summary>
	protected override void InAnimeWaitCalc()
	{
		// ボタンの構成が完了しているかどうか
		bool is_play = false;
		
		for( int i = 0 ; i < m_in_out.Length ; i++ )
		{
			if( m_in_out[ i ].IsOpenPlaying() )
			{
				is_play = true;
                break;
			}
		} // for()
		
		if( !is_play )
		{
            m_mode_stat = eModeStat.eStay;

			m_mode = MODE_CALC;
		} // if()
	} // InAnimeWaitCalc()

	protected override void OutAnimeStartCalc()
	{
		int i;
        // Closes every m_in_out element and, when the avatar dialog is in a dialog state and its
        // confirm button is not animating, closes the dialog too, before starting the wipe and
        // closing the title.
        bool dialog_btn_fix = true;
		
		for( i = 0 ; i < m_in_out.Length ; i++ )
		{
			m_in_out[ i ].Close();
		} // if()

        if (m_avatar_dialog.BtnFixIsPlay())
        {
            dialog_btn_fix = false;
        }

        if (dialog_btn_fix)
        {
            if (IsDialogMode())
            {
                m_avatar_dialog.Close();
            }
        
            m_mode = MODE_OUT_ANIME_WAIT;
        }

        // 画面の移動はここから。
        m_wipe_manager.SetWipeInEnable(true);
        m_wipe_manager.WipeInPlay();

        m_mode = MODE_OUT_ANIME_WAIT;

        TitleClose();
	} // OutAnimeStartCalc()

	/// <summary>
	/// Waits until no m_in_out element is still playing its close animation, then reports
	/// MODE_OUT_ANIME_END.
	/// </summary>
	protected override void OutAnimeWaitCalc()
	{
		// ボタンの構成が完了しているかどうか
		bool is_play = false;
		
		for( int i = 0 ; i < m_in_out.Length ; i++ )
		{
			if( m_in_out[ i ].IsClosePlaying() )
			{
                is_play = true;
			}
		} // for()

		if( !is_play )
		{
			m_mode = MODE_OUT_ANIME_END;
		}
	} // OutAnimeWaitCalc()

	/// <summary>
	/// Input, scrolling and card touches are handled only while no dialog is shown. Otherwise the
	/// frame advances either the avatar dialog states or, while m_syogo_dialog_flg is set, the
	/// title dialog.
	/// </summary>
	protected override void Calc()
	{
		int i;
		bool is_change_flow = false;
		int result_no;
        int scroll_ofset_tmp;
		int card_ofset;

		// モード切替ボタンがヒットしているかどうかをここで確認する.
		result_no = 0;

		// アバターのダイアログボックスが画面にでている場合は、操作などを受け付けない.
		if( ! IsDialogMode() )
		{
			result_no = HitCheck();
			if( result_no >= 0 )
			{
                // Hits 0 to 5 index m_next_tbl and change flow only when the destination differs
                // from this screen; 9999 is the back button; any other non-negative value is used
                // as the flow number itself.
                if (result_no >= 0 && result_no < 6)
				{
					if( m_next_tbl[ result_no ] != m_this_flow_no )
					{
						// 画像遷移エフェクト.
						WipeClosePlay();

						m_next_flow_no = m_next_tbl[ result_no ];
	
	                    is_change_flow = true;
					} // if()
				} // if()
                else if (result_no == 9999)
                {
                    TouchBackBtn();
                    is_change_flow = true;
                } // else if()
                else
                {
                    m_next_flow_no = result_no;

                    is_change_flow = true;
                }

                // 画面推移周り.
                // 遷移流
                if (is_change_flow) m_out_wait_flg = true;
			} // if()

            // When either texture list reports new data, the cached list is replaced and both the
            // carousel and the list rows are redrawn at their current positions, so their sprites
            // come from the new list.
            if (TortezaCardListAsset.GetCardList().CheckUpdate())
            {
                m_card_tex_list = TortezaCardListAsset.GetCardList();

                // カードの更新。
                card_ofset = m_aout_scroll_obj.GetScrollPoint();
                CardChange(card_ofset);

                // 景品テキスト.
                scroll_ofset_tmp = m_scroll_obj.GetScrollPoint();
                RewardTextChange(scroll_ofset_tmp);
            }
            if (TortezaCardListAsset.GetAvatarCardList().CheckUpdate())
            {
                m_avatar_card_tex_list = TortezaCardListAsset.GetAvatarCardList();

                // カードの更新。
                card_ofset = m_aout_scroll_obj.GetScrollPoint();
                CardChange(card_ofset);

                // 景品テキスト.
                scroll_ofset_tmp = m_scroll_obj.GetScrollPoint();
                RewardTextChange(scroll_ofset_tmp);
            }
			
			// Scroll Calc.
			m_scroll_obj.Calc();

            // List rows are rewritten only on frames where the scroll position changed.
            if (m_scroll_obj.GetScrollChangeFlg())
            {
                scroll_ofset_tmp = m_scroll_obj.GetScrollPoint();
                RewardTextChange(scroll_ofset_tmp);
            }
			
			{
                // Each row object is shown or hidden to match the scroll object's slot with the
                // same index.
                int reward_obj_num = (int)eRewardId.eRewardIdNum;
				
                for (i = 0; i < reward_obj_num; i++)
				{
					if( m_scroll_obj.GetObjEnable( i ) )
					{
						m_reward_obj_tbl[ i ].SetEnable( true );
					} // if()
					else
					{
						m_reward_obj_tbl[ i ].SetEnable( false );
					} // else
				} // for()
			}

			m_aout_scroll_obj.Calc();

			if( m_aout_scroll_obj.GetScrollChangeFlg() == true )
			{
				// カードの更新。
                card_ofset = m_aout_scroll_obj.GetScrollPoint();
                CardChange(card_ofset);
			} // if()
			
			for( i = 0 ; i < m_card_obj_num ; i++ )
			{
				// Only the first touched card is handled per frame. Titles open the title dialog,
				// avatar cards open the avatar dialog, and other cards go to the detail screen,
				// each using GetDataIdx as an index into m_hotReward_card_id_list.
				if( m_card_obj_tbl[ i ].GetTouchCard() == true )
				{
                    if (m_card_obj_tbl[i].IsSyogo() == false)
                    {
                        if (m_card_obj_tbl[i].IsCardAvatar() == false)
                        {
                            CardDetilOpen(m_card_obj_tbl[i].GetDataIdx());
                        } // if()
                        else
                        {
                            AvatarDialogOpen(m_card_obj_tbl[i].GetDataIdx());

                            m_mode_stat = eModeStat.eDialogOpen;
                        } // else
                    }
                    else // if()
                    {
                        SyogoDialogOpen(m_card_obj_tbl[i].GetDataIdx());

                        m_mode_stat = eModeStat.eDialogOpen;

                        m_syogo_dialog_flg = true;
                    } // else

					break;
				} // if()
			} // for()
			
			// Every card object runs its own Calc each frame, after the touches have been read.
			for( i = 0 ; i < m_card_obj_num ; i++ )
			{
                m_card_obj_tbl[i].Calc();
			} // for()
		} // if()
		else
        if( ! m_syogo_dialog_flg )
		{
            // One step per frame; for example, once the confirm button stops playing, Close is
            // called and the state waits in eDialogClose until the closing animation ends.
            if (m_mode_stat == eModeStat.eDialogOpen)
			{
				if( ! m_avatar_dialog.GetIsOpenPlaying() )
				{
                    m_mode_stat = eModeStat.eDialogStay;
				} // if()
			} // if()
			else
			if( m_mode_stat == eModeStat.eDialogStay )
			{
				if( m_avatar_dialog.BtnFixIsPlay() )
				{
                    m_mode_stat = eModeStat.eDialogFixEnd;
				} // if()
			} // else if()
			else
			if( m_mode_stat == eModeStat.eDialogFixEnd )
			{
				if( !m_avatar_dialog.BtnFixIsPlay() )
				{
                    m_avatar_dialog.Close();

                    m_mode_stat = eModeStat.eDialogClose;
				} // if()
			} // else if()
			else
			if( m_mode_stat == eModeStat.eDialogClose )
			{
				if( ! m_avatar_dialog.GetIsClosePlaying() )
				{
                    m_mode_stat = eModeStat.eStay;

				} // if()
			} // else if()
		} // else if()
        else
        {
            SyogoDialogCalc();

            // クローズの時はダイアログも一緒に消える.
            if (IsSyogoDialogCloseEnd())
            {
                // When the title dialog has finished closing, input resumes and the title dialog
                // state is reset for the next open.
                m_mode_stat = eModeStat.eStay;

                m_syogo_dialog_flg = false;

                SyogoDialogReset();
            }
        }
	} // Calc()

    // ヒットチェック.
    private int HitCheck()
    {
        // The value returned is the one m_main_menu.GetTouchResult reports, after the
        // m_main_btn_scr hit numbers have been read; Calc treats any negative value as no hit.
        int result = -1;

        for (int i = 0; i < (int)eRewardId.eRewardIdNum; i++)
        {
            int hit_no = m_main_btn_scr[i].GetHitNo();
            if (hit_no >= 0)
            {
                result = hit_no;
                break;
            } // if this()
        } // for()

        // モード切替
        result = m_main_menu.GetTouchResult();

        return result;
    } // HitCheck()

    // オフセットの位置のテキストを更新する処理を書く.
    private void RewardTextChange(int ofsetNo)
    {
        // Fills the seven row objects for scroll position ofsetNo: row i shows entry i + ofsetNo,
        // and when ofsetNo is above 0, row 6 is then overwritten with entry ofsetNo - 1. For
        // example, at ofsetNo 3, rows 0 to 6 first get entries 3 to 9, and row 6 ends up showing
        // entry 2.
        int i;
		int idx_no;
		
		int reward_obj_num = (int)eRewardId.eRewardIdNum;

        if (m_error_mode)
        {
            string text_str;

            // Debugモード
            for (i = 0; i < reward_obj_num; i++)
            {
                text_str = string.Empty;

                // Each enabled row's text is its index plus the offset followed by "pt", so row 2
                // at offset 5 reads "7pt". Its type is random: the value eRewardIdNum shows the
                // card slot, and any other value shows a prize icon via SetRewardType.
                if (m_scroll_obj.GetObjEnable(i))
				{
					// テキストを入れる.

                    idx_no = i + ofsetNo;

                    {
                        int tmp = idx_no;
                        text_str = tmp + "pt";
                    }
					
					m_reward_obj_tbl[ i ].SetText( 0, text_str );	// ポイント

					{
						int rnd_no = BelvevexRandom.Int( 0, (int)eRewardId.eRewardIdNum );
						
						if( rnd_no == (int)eRewardId.eRewardIdNum )
						{
							// カード
							RewardCardEnable( i, true );
							
							text_str = "カード";
						} // if()
						else
						{
                            m_reward_obj_tbl[i].SetRewardType(rnd_no, 0, 0, null);

                            // 景品
                            RewardCardEnable(i, false);
							
                            text_str = "景品名";
						} // else
					}
					m_reward_obj_tbl[ i ].SetText( 1, text_str );	// タイトル
				} // if()
            } // for()
			
			// Row 6 gets the point text of the position just above the first row, as in the normal
			// branch.
			if( ofsetNo > 0 )
			{
				int card_idx = ofsetNo - 1;
				
				int tmp = card_idx + 1;
				text_str = tmp + "pt";
				
				// カード
				m_reward_obj_tbl[ (int)eRewardId.eRewardId07 ].SetText( (int)eRewardId.eRewardId01, text_str );	// ポイント
				
			} // if()
        } // if()
        else
        {
            for (i = 0; i < reward_obj_num; i++)
			{
				if( m_scroll_obj.GetObjEnable( i ) )
				{
					idx_no = i + ofsetNo;

                    // もしも上限値を上回っていたら.
                    if( idx_no >= m_list_data_num )
                    {
                        continue;
                    } // if()

                    m_reward_obj_tbl[i].SetText(0, m_reward_data_list[idx_no].title);
                    m_reward_obj_tbl[i].SetText(1, m_reward_data_list[idx_no].rewardName);
                    m_reward_obj_tbl[i].SetText(2, m_reward_data_list[idx_no].pointText);
                    m_reward_obj_tbl[i].SetGetIcon(m_reward_data_list[idx_no].get);
					
					// 切替用
                    int type = m_reward_data_list[idx_no].type;
					// A card takes its sprite from the card list by visual, or from the avatar
					// list when avatar is set, places it in sprite slot 1 at scale 2.5, and hides
					// the title sprite.
					if( type ==  (int)eRewardId.eRewardIdNum )
					{
						// カードの場合
						Sprite inital_spr;

                        if (m_reward_data_list[idx_no].avatar == false)
                        {
                            inital_spr = m_card_tex_list.GetCardSprite(m_reward_data_list[idx_no].visual, false);
                        } // if()
                        else
                        {
                            inital_spr = m_avatar_card_tex_list.GetIdToSprite(m_reward_data_list[idx_no].visual);
                        } // else


                        m_reward_obj_tbl[i].m_spChange_obj.m_list.m_sprite_change_list[1].m_sprite_render.sprite = inital_spr;
						
						// カード
                        RewardCardEnable(i, true);

                        if (m_reward_data_list[idx_no].avatar == false)
                        {
                            m_reward_obj_tbl[i].m_spChange_obj.m_list.m_sprite_change_list[1].transform.localScale = new Vector3( 2.5f, 2.5f, 1f );
                        }
                        else
                        {
                            m_reward_obj_tbl[i].m_spChange_obj.m_list.m_sprite_change_list[1].transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                        }


                        m_reward_obj_tbl[i].m_syougou_sp.enabled = false;
					} // if()
                    else
                    if (type == C_TYPE_SHOUGOU)
                    {
                        // 称号
                        m_reward_obj_tbl[i].SetRewardType(type, 0, 0, null);

                        // A title hides both sprite slots and shows only m_syougou_sp.
                        for (int spr_chg_idx = 0; spr_chg_idx < 2; spr_chg_idx++)
                        {
                            m_reward_obj_tbl[i].m_spChange_obj.m_list.m_sprite_change_list[spr_chg_idx].SetVisible(false);
                        }

                        m_reward_obj_tbl[i].m_syougou_sp.enabled = true;
                    } // else if()
					else
					{
                        // Other prizes set slot 1 back to scale 1, because the same row object may
                        // have shown a card at scale 2.5, and let SetRewardType pick the icon.
                        m_reward_obj_tbl[i].m_spChange_obj.m_list.m_sprite_change_list[1].transform.localScale = new Vector3( 1f, 1f, 1f );

                        m_reward_obj_tbl[i].SetRewardType(type, 0, 0, null);

                        // 景品
                        RewardCardEnable(i, false);

                        m_reward_obj_tbl[i].m_syougou_sp.enabled = false;
					} // else
				} // if()
			} // for()
			
			// ポジション
			if( ofsetNo > 0 )
			{
				// Row 6 repeats the same per-type setup for entry ofsetNo - 1, the entry just
				// before the first list row.
				int card_idx = ofsetNo - 1;

                m_reward_obj_tbl[6].SetText(0, m_reward_data_list[card_idx].title);
                m_reward_obj_tbl[6].SetText(1, m_reward_data_list[card_idx].rewardName);
                m_reward_obj_tbl[6].SetText(2, m_reward_data_list[card_idx].pointText);
                m_reward_obj_tbl[6].SetGetIcon(m_reward_data_list[card_idx].get);

				// 切替用
                int type = m_reward_data_list[card_idx].type;
				if( type ==  (int)eRewardId.eRewardIdNum )
				{
					// カードの場合
					Sprite inital_spr;

                    if (m_reward_data_list[card_idx].avatar == false)
                    {
                        inital_spr = m_card_tex_list.GetCardSprite(m_reward_data_list[card_idx].visual, false);
                    } // if()
                    else
                    {
                        inital_spr = m_avatar_card_tex_list.GetIdToSprite(m_reward_data_list[card_idx].visual);
                    } // else

                    m_reward_obj_tbl[6].m_spChange_obj.m_list.m_sprite_change_list[1].m_sprite_render.sprite = inital_spr;
					
					// カード
                    RewardCardEnable(6, true);

                    if (m_reward_data_list[card_idx].avatar == false)
                    {
                        m_reward_obj_tbl[6].m_spChange_obj.m_list.m_sprite_change_list[1].transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                    }
                    else
                    {
                        m_reward_obj_tbl[6].m_spChange_obj.m_list.m_sprite_change_list[1].transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                    }

                    m_reward_obj_tbl[6].m_syougou_sp.enabled = false;
				} // if()
                else
                if (type == C_TYPE_SHOUGOU)
                {
                    // 称号
                    m_reward_obj_tbl[6].SetRewardType(type, 0, 0, null);

                    for (int spr_chg_idx = 0; spr_chg_idx < 2; spr_chg_idx++)
                    {
                        m_reward_obj_tbl[6].m_spChange_obj.m_list.m_sprite_change_list[spr_chg_idx].SetVisible(false);
                    }

                    m_reward_obj_tbl[6].m_syougou_sp.enabled = true;
                } // else if()
                else
                {
                    // 景品
                    m_reward_obj_tbl[6].transform.localScale = new Vector3( 1f, 1f, 1f );
                    
                    m_reward_obj_tbl[6].SetRewardType(type, 0, 0, null);

                    RewardCardEnable(6, false);

                    m_reward_obj_tbl[6].m_syougou_sp.enabled = false;
				} // else
			} // if()
        } // else
    } // RewardTextChange()

	// カードのテクスチャとアバターテクスチャの読み込みを行うタイミングで行って欲しい.
    // オフセットの位置のカードを更新する.
    public override void CardChange(int no)
    {
        // エラーモードなら無視するように.
        if( ! m_error_mode )
        {
            // (m_card_list_data_num - 1) % m_card_list_data_num equals n - 1 for n of at least 1,
            // so mt_no is no + n - 1 and card i shows entry (no + n - 1 + i) mod n. With n = 8 and
            // no = 2, cards 0 to 4 show entries 1 to 5; with n = 3 and no = 0, they show entries
            // 2, 0, 1, 2, 0.
            int i;

            // スクロール等の処理を入れてもいいがしかし、判定を行うとそれだけで処理が長くなる、奥のオブジェの方がわかりにくくなる.
            // 計算取り方ももっと簡潔に出来る算段を思いついた。
            int mt_no = no + (m_card_list_data_num - 1) % m_card_list_data_num;
            
            // ほんへ.
            for( i = 0 ; i < m_card_obj_num ; i++ )
            {
                int idx = mt_no + i;
                
                if( idx >= m_card_list_data_num )
                {
                    idx = idx % m_card_list_data_num;
                } // if()

                m_card_obj_tbl[i].ChangeCard(m_hotReward_card_id_list[idx].id, m_hotReward_card_id_list[idx].avatar, m_hotReward_card_id_list[idx].syogo, idx, true, true);

                // カード、アバター、称号の画像.
                Sprite card_spr;
                // A title's sprite comes from the title list by id; any other reward's sprite
                // comes from the card or avatar list by visual.
                if (m_hotReward_card_id_list[idx].syogo == false)
                {
                    if (m_hotReward_card_id_list[idx].avatar == false)
                    {
                        card_spr = m_card_tex_list.GetCardSprite(m_hotReward_card_id_list[idx].visual, false);
                    } // if()
                    else
                    {
                        card_spr = m_avatar_card_tex_list.GetIdToSprite(m_hotReward_card_id_list[idx].visual);
                    } // else
                } // if()
                else
                {
                    card_spr = m_cog_tex_list.GetIdToSprite(m_hotReward_card_id_list[idx].id);
                } // else

                m_card_obj_tbl[i].ChangeCardSprite(card_spr);
            } // for()
        } // if()
    } // CardChange()

    // 景品のカードか、それ以外の景品を表示するか.
    private void RewardCardEnable(int idx, bool card)
    {
        // Hides both sprite slots, then shows slot 1 for a card or slot 0 for any other prize.
        int spr_change_num = 2;
        for (int i = 0; i < spr_change_num; i++)
        {
            m_reward_obj_tbl[ idx ].m_spChange_obj.m_list.m_sprite_change_list[i].SetVisible( false );
        }

        if (!card)
        {
            m_reward_obj_tbl[ idx ].m_spChange_obj.m_list.m_sprite_change_list[0].SetVisible(true);
        }
        else
        {
            m_reward_obj_tbl[ idx ].m_spChange_obj.m_list.m_sprite_change_list[1].SetVisible(true);
        }
    } // RewardCardEnable()

    // 初期化のデータセット.
    private bool InitDataSet()
    {
		// Builds both reward arrays from the current event's items and returns true when there is
		// nothing to show. An item counts when its eventId matches m_eventId and its itemQuantity
		// is positive; items with display false appear in the list but not in the carousel.
		int i, j, k;
        
		int point_icon_id = 0;

        // イベントNoのチェック.
        if (m_eventId == 0)
		{
			int event_id = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
			m_eventId = event_id;

			for (i = 0; i < m_eventList.Count; i++)
			{
				if (m_eventList[i].id == event_id)
				{
					m_eventArrNo = i;
					m_eventType = m_eventList[i].type;
					point_icon_id = m_eventList[i].pointItemId;
					break;
				}
			} // for()

		} //if()

        // 遷移の方を考える.
        m_list_data_num = 0;       

        List<EventItem> e_list = m_eventList[m_eventArrNo].eventItemList;
		
		// データ数を調べる処理(上限以下の物をカウント).
		for( i = 0 ; i < e_list.Count ; i++ )
		{
            // イベントID不対応
            if (e_list[i].eventId != m_eventId) continue;
            // 数(Destのポイント量じゃないというほんとに半端なやつなので、ほんともうかよーといった感じやねえ).
            if (e_list[i].itemQuantity <= 0) continue;

            // 景品数.
			m_list_data_num++;

			// 18禁報酬等である場合は、表示を考慮に入れない.
            if (e_list[i].display == false) continue;

			// カードの場合は別カウント.
			m_card_list_data_num++;
			
		}

		// Either count being zero is reported as failure, which sends setup to eError.
		if( m_list_data_num <= 0 )
		{
			return true;
		}
		
		if( m_card_list_data_num <= 0 )
		{
			return true;
		}

		m_reward_data_list = new sRewardDataInfo[ m_list_data_num ];
        for (i = 0; i < m_list_data_num; i++)
        {
			m_reward_data_list[ i ].type = 0;
            m_reward_data_list[i].title = string.Empty;
            m_reward_data_list[i].pointText = string.Empty;
            m_reward_data_list[i].point = 0;
            m_reward_data_list[i].rewardName = string.Empty;
            m_reward_data_list[i].num = 0;
            m_reward_data_list[i].id = 0;
            m_reward_data_list[i].avatar = false;
            m_reward_data_list[i].get = false;

			m_reward_data_list[ i ].visual = 0;
        }
		
		m_hotReward_card_id_list = new sCardDataInfo[ m_card_list_data_num ];
        for (i = 0; i < m_card_list_data_num; i++)
        {
            m_hotReward_card_id_list[ i ].id = 0;
            m_hotReward_card_id_list[ i ].avatar = false;
            m_hotReward_card_id_list[ i ].syogo = false;
			m_hotReward_card_id_list[ i ].color = 0;
            m_hotReward_card_id_list[ i ].no = 0;
            m_hotReward_card_id_list[ i ].name = string.Empty;
            m_hotReward_card_id_list[ i ].skillName = string.Empty;
            m_hotReward_card_id_list[ i ].skillText = string.Empty;
            m_hotReward_card_id_list[ i ].levelText = string.Empty;

			m_hotReward_card_id_list[ i ].visual = 0;
        }
		
		// ソート
        e_list.Sort((a, b) => { return a.id - b.id; });

        //  リストから代入する.
		j = 0;
		k = 0;
		for( i = 0 ; i < e_list.Count ; i++ )
		{
            // イベントID不対応
            if (e_list[i].eventId != m_eventId) continue;
            // 数(Destのポイント量じゃないというほんとに半端なやつなので、ほんともうかよーといった感じやねえ).
            if (e_list[i].itemQuantity <= 0) continue;

            m_reward_data_list[j].title = e_list[i].viewStatement;
            m_reward_data_list[j].point = e_list[i].itemQuantity;

            // SetReward loads the item's first reward, and the PelsanexRewardListChanger getters
            // below read from it, so each item needs a non-empty rewardList.
            PelsanexRewardListChanger.SetReward(e_list[i].rewardList[0]);

            m_reward_data_list[j].id = PelsanexRewardListChanger.GetRewardId();
            m_reward_data_list[j].type = GetIconType(PelsanexRewardListChanger.GetRewardType());
            m_reward_data_list[j].num = PelsanexRewardListChanger.GetRewardNum();
			
			// For example, a point of 300 with a reward num of 2 gives the pointText "300pt" and a
			// rewardName of the reward's name followed by "×2".
			string text_str = m_reward_data_list[ j ].point.ToString() + "pt";
			m_reward_data_list[ j ].pointText = text_str;

			text_str = string.Empty;
			text_str = PelsanexRewardListChanger.GetRewardName() + "×" + m_reward_data_list[ j ].num.ToString();
			m_reward_data_list[ j ].rewardName = text_str;

            m_reward_data_list[j].visual = m_reward_data_list[j].id;

            // GetRewardTypeだとレベルアップ報酬とかはカードとしてみなされず、よくわからない挙動をする.
            // どうしてか手打ちでやらなきゃいけなくなるのかがわかりづらいんだが、とりあえずこれでいいかな.
            // アバターカードの時のIdの使われ方がなんかよくわからないけど、意外と良さそうなのでこのまま使う.
            if (PelsanexRewardListChanger.GetRewardType() == PelsanexRewardListChangerRewardType.e03_avatarCard)
            {
                m_reward_data_list[j].avatar = true;
            } // if()
            else
            if (PelsanexRewardListChanger.GetRewardType() == PelsanexRewardListChangerRewardType.eItem_end)
            {
                // eItem_end rewards use id - 1 as their sprite index, in this array and in the
                // carousel array.
                m_reward_data_list[j].visual = m_reward_data_list[j].visual - 1;
            }

            // j advances for every counted item before the display check, so the list keeps the
            // items that the carousel skips.
            ++j;

			// 18禁報酬等である場合は、表示を考慮に入れない.
            if (e_list[i].display == false ) continue;

            // 重複しないように必要な物だけ取得する.
			m_hotReward_card_id_list[k].id = PelsanexRewardListChanger.GetRewardId();
			m_hotReward_card_id_list[k].visual = m_hotReward_card_id_list[k].id;

            // カードか景品か称号か.
            if (PelsanexRewardListChanger.GetRewardType() == PelsanexRewardListChangerRewardType.e03_avatarCard)
            {
                m_hotReward_card_id_list[k].avatar = true;

                int cardMemberNo = PelsanexRewardListChanger.GetRewardCardMemberNo();
                // Member numbers outside 0 to 5 are stored as -1.
                if (cardMemberNo >= 0 && cardMemberNo < 6)
                {
                }
                else
                {
                    cardMemberNo = -1;
                }
				
				m_hotReward_card_id_list[k].color = cardMemberNo;

                AvatarParts ap = PelsanexRewardListChanger.GetavatarCard();

                m_hotReward_card_id_list[k].no = ap.orderNo;
                m_hotReward_card_id_list[k].name = ap.name;
                m_hotReward_card_id_list[k].skillName = ap.avatarPartsSkillName;
                // テキストの構成の仕方は、コマンドのほうを参考にする.
                m_hotReward_card_id_list[k].skillText = TortezaMenuData.GetAvatarPartsSkillSummary(m_hotReward_card_id_list[k].id, 1);

                int avatar_parts_num = 0;
                if (ap.avatarPartsSkillEffect.avatarPartsSkillEffectLvList != null && ap.avatarPartsSkillEffect.avatarPartsSkillEffectLvList.Count > 0)
                {
                    avatar_parts_num = ap.avatarPartsSkillEffect.avatarPartsSkillEffectLvList.Count;
                } // if()

                if (avatar_parts_num > 0)
                {
                    // Level text is the lv label, "1", the slash text and the number of
                    // skill-effect levels at size 15; four levels end in "<size=15>4</size>". With
                    // no levels, levelText stays empty.
                    m_hotReward_card_id_list[k].levelText = LanrarelTextTable.GetText(eTextTblYt.lv_harf_space) + "1" + LanrarelTextTable.GetText(eTextTblYt.slash) + "<size=" + "15" + ">" + avatar_parts_num + "</size>";
                }
            } // if()
            else
            if (PelsanexRewardListChanger.GetRewardType() == PelsanexRewardListChangerRewardType.eItem_end)
            {
                m_hotReward_card_id_list[k].visual = m_hotReward_card_id_list[k].visual - 1;
            } // else if()
            else
            if (PelsanexRewardListChanger.GetRewardType() == PelsanexRewardListChangerRewardType.e02_Syougou)
            {
                m_hotReward_card_id_list[ k ].syogo = true;
            } // else if()

			++k;
        } // for()

        // ★setDefaultScrollPositionここでアイテム数アイテム種応じたスタート位置の決定

        // アイコンID。
        int icon_id = 0;

		// icon_id receives the held quantity of the event's point item, or stays 0 when the user
		// item list has no such item.
		System.Collections.Generic.List<UserItem> itemList = TortezaMenuData.UserItemList;
        // 継続できているか、ID
        for( i = 0 ; i < itemList.Count ; ++i )
        {
            if( itemList[ i ].itemId == point_icon_id ) 
            {								
				// アイテムの保持状況.
                icon_id = itemList[ i ].quantity;
                break;
            }
        }

        // 開始位置を0にしておく.
        int scroll_point_set_no = 0;
		
		// ポイントを作って、その数値から開始位置を0にする.
		for( i = 0 ; i < m_reward_data_list.Length ; i++ )
		{
			// Rows count as earned in order until the first one whose point exceeds the held
			// quantity. For example, points 100, 300 and 500 with 350 held mark rows 0 and 1 and
			// start the list at row 2; when every row is earned, the start stays 0.
			if( m_reward_data_list[ i ].point <= icon_id )
			{
				m_reward_data_list[ i ].get = true;
			} // if()
			else
			{
				// 次に取得できる景品ということでOK.
                scroll_point_set_no = i;
				break;
			} // else
		} // for()

        // InAnimeStartCalc scrolls the list here unless it restores a saved position on returning
        // from the detail screen.
        m_firstScrollPoint = scroll_point_set_no;

        return false;
    } // InitDataSet()

    // ボタンの初期化のデータを作る.
    // イベントのタイプに当てはめてボタンの色の初期化データをくむ.
    private void InitBtnDataSet()
    {
        // Maps m_eventType to the mode button texture: C_EVENTID_TRIAL01, C_EVENTID_BATTLE01,
        // C_EVENTID_DERASUGO and unknown types get eNon, and the other listed types get eRanking.
        // AllButtonOpen and ModeChangeButtonHit read the result.
        PelsanexEventGiftBase.eModeBtnTex tex;

        // タイプの対応表を参照してテクスチャの対応番号を合わせる.
        switch( m_eventType )
        {
            case C_EVENTID_TRIAL01: tex = eModeBtnTex.eNon; break;
            case C_EVENTID_TRIAL02: tex = eModeBtnTex.eRanking; break;
            case C_EVENTID_BINGO: tex = eModeBtnTex.eRanking; break;
            case C_EVENTID_BATTLE01: tex = eModeBtnTex.eNon; break;
            case C_EVENTID_BATTLE02: tex = eModeBtnTex.eRanking; break;
            case C_EVENTID_SCROERANK: tex = eModeBtnTex.eRanking; break;
            case C_EVENTID_SCROERANK02: tex = eModeBtnTex.eRanking; break;
            case C_EVENTID_SCROERANK03: tex = eModeBtnTex.eRanking; break;
            case C_EVENTID_DERASUGO: tex = eModeBtnTex.eNon; break;
            default: tex = eModeBtnTex.eNon; Debug.Log("Event Types Error"); break;
        } // switch()

        m_btn_tex = tex;

    } // InitBtnDataSet()

    // 全ボタン.
    protected override void AllButtonOpen()
    {
        // With eNon, neither the mode button sprite nor the base class's buttons are opened.
        if( m_btn_tex != eModeBtnTex.eNon )
        {
            // モードボタン
            m_btn_sp.SetSprite( (int)m_btn_tex );
            
            base.AllButtonOpen();
        } // if()
    }

    // 各遷移ボタン.
    public override void ModeChangeButtonHit( int no )
    {
        // Each texture value selects a fixed flow number and starts the exit; the confirm sound
        // plays even when no branch matches.
        if( (int)m_btn_tex == (int)eModeBtnTex.eNon )
        {
            // 忘れられた者たちへ.
            m_next_flow_no = 169;
			
			m_out_wait_flg = true;
        } // if()
        else
        if( m_btn_tex ==  eModeBtnTex.eRanking )
        {
            // スコアランキング.
			m_next_flow_no = 170;
			
			m_out_wait_flg = true;
        } // else if()
        else
        if( m_btn_tex ==  eModeBtnTex.eBingo )
        {
            // ビンゴスクロール.
			m_next_flow_no = 171;
			
			m_out_wait_flg = true;
        } // else if()


        // 音源(メニューSE).
        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

    } // ModeChangeButtonHit()

    // 戻るボタンを呼ぶ時のメソッド.
    public override void TouchBackBtn()
    {
        // Falls back to FLOW_LIVE_EVENT_TOP for unknown event types; Calc sets m_out_wait_flg
        // after this returns.
        int touch_nextNo = TortezaFlowConst.FLOW_LIVE_EVENT_TOP;
        // どのスクロールに遷移すべきかを考える.
        switch( m_eventType )
        {
            case C_EVENTID_TRIAL01: touch_nextNo = TortezaFlowConst.FLOW_LIVE_EVENT_TRIAL;break;
            case C_EVENTID_TRIAL02: touch_nextNo = TortezaFlowConst.FLOW_LIVE_EVENT_TRIAL;break;
            case C_EVENTID_BINGO: touch_nextNo = TortezaFlowConst.FLOW_LIVE_EVENT_BINGO;break;
            case C_EVENTID_BATTLE01: touch_nextNo = TortezaFlowConst.FLOW_LIVE_EVENT_SCORE_BATTLE;break;
            case C_EVENTID_BATTLE02: touch_nextNo = TortezaFlowConst.FLOW_LIVE_EVENT_SCORE_BATTLE;break;
            case C_EVENTID_SCROERANK: touch_nextNo = TortezaFlowConst.FLOW_LIVE_EVENT_SCORE_RANKING;break;
            case C_EVENTID_SCROERANK02: touch_nextNo = TortezaFlowConst.FLOW_LIVE_EVENT_SCORE_RANKING;break;
            case C_EVENTID_SCROERANK03: touch_nextNo = TortezaFlowConst.FLOW_LIVE_EVENT_SCORE_RANKING;break;
            case C_EVENTID_DERASUGO: touch_nextNo = TortezaFlowConst.FLOW_LIVE_EVENT_DERASUGO;break;
            default: Debug.Log("Event Types Error");break;
        } // switch()

        m_next_flow_no = touch_nextNo;
    } // TouchBackBtn()

    // アバターかシャーマントレーナーのダイアログモードがオンかどうか.
    private bool IsDialogMode()
    {
        // Used by Calc to block input and by OutAnimeStartCalc to decide whether the avatar dialog
        // must be closed on exit.
        bool result = false;

        if (m_mode_stat ==  eModeStat.eDialogOpen
            || m_mode_stat == eModeStat.eDialogStay
            || m_mode_stat == eModeStat.eDialogFixEnd
            || m_mode_stat == eModeStat.eDialogClose)
        {
            result = true;
        }

        return result;
    } // IsDialogMode()

    // アバターのダイアログボックスを開く形.
    private void AvatarDialogOpen(int dataIdx)
    {
		// 界の色
		if( m_hotReward_card_id_list[ dataIdx ].color != -1 )
		{
			// A stored member color of -1 means no valid member, so a fixed grey (198, 198, 198)
			// is used instead.
			m_avatar_dialog.ColorChange( 0, m_hotReward_card_id_list[ dataIdx ].color );
		} // if()
		else
		{
			m_avatar_dialog.SetColor( new Color32( 198, 198, 198, 255 ), 0 );
		}
		
        // The text order is number, name, skill name, skill text and level text; the number is
        // zero-padded to four digits, so 12 becomes "0012".
        string[] texTbl = { LanrarelTextTable.GetText(eTextTblYt.no) + m_hotReward_card_id_list[dataIdx].no.ToString("D4")/*No*/
            , m_hotReward_card_id_list[dataIdx].name, m_hotReward_card_id_list[dataIdx].skillName
            , m_hotReward_card_id_list[dataIdx].skillText, m_hotReward_card_id_list[dataIdx].levelText };
        m_avatar_dialog.SetTextTable(texTbl);

        // prefab側で仕込んであるのでそんなに複雑な処理を書かなくていい景品のダイアログは.
        // 段階カラー、チェンジが別の処理が必要になるので作る必要があるのだが.
        // テクスチャを口頭で教えられてもさっぱりわからないからとりあえずご破算にしよう.
        Sprite spr = m_avatar_card_tex_list.GetIdToSprite(m_hotReward_card_id_list[dataIdx].id);
        // カード画像.
        m_avatar_dialog.SetSprite(spr, 0);

        // シャーマントレーナー.
        // 0基準
        m_avatar_dialog.SetSprite(0, 0, 0);
        m_avatar_dialog.SetSprite(0, 1, 0);
        m_avatar_dialog.SetSprite(0, 2, 0);
        m_avatar_dialog.SetSprite(0, 3, 0);
		
        // 音源(メニューSE).
        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
		
        // Opening here leaves m_mode_stat alone; Calc sets eDialogOpen right after this returns,
        // and that state is what blocks further input.
        m_avatar_dialog.Open();
		
    } // AvatarDialogOpen()

    // 詳細画面へ遷移.
    private void CardDetilOpen(int idx)
    {
        // The list and carousel positions go into select params 0 and 1, which InAnimeStartCalc
        // reads back when the flow returns from the detail screen.
        TortezaMenuData.SetSelectParam( 0, m_scroll_obj.GetScrollPoint() );
        TortezaMenuData.SetSelectParam( 1, m_aout_scroll_obj.GetScrollPoint() );

        m_next_flow_no = TortezaFlowConst.FLOW_EXT_CARD_DETAIL_PICTURE_BOOK;
        m_out_wait_flg = true;
        TortezaMenuData.SetDetailCardId(m_hotReward_card_id_list[idx].id);
        TortezaMenuData.SetDetailPrevMode(-1);

        // 音源(メニューSE).
        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
    }

    // ワイプ専用.
    private void WipeClosePlay()
    {
        // 位置が構成用のままだと画面外に遷移する処理になってしまうので一旦位置を戻して適正な位置にする.
        m_wipe_manager.SetPos(m_wipe_manager.GetDefPos());

        // Called from Calc for menu hits that lead to another flow, after the wipe has been moved
        // back to its default position.
        m_wipe_manager.SetWipeInEnable(true);
        m_wipe_manager.WipeInPlay();
    }

    // 背景読み込みのスタート.
    private void LoadBgTexStart()
    {
		// The bundle name is the prefix, the page id padded to four digits and ".png", so id 12
		// gives "bg_event_0012.png"; m_tex_load_flg keeps the load from being issued a second
		// time.
		int event_page_no = 1;
		
		// テクスチャ読み込み.
		if( ! m_tex_load_flg )
		{
			event_page_no = TortezaMenuData.EventPageTbl[ TortezaMenuData.EventPageNo ];
			
            // Ex.
            string event_page_no_str = event_page_no.ToString("D4");

			string path_str = C_EVENT_BG_TEX + event_page_no_str + ".png";
			
			if( path_str != string.Empty )
			{
		        m_asset_loader.FileName = path_str;
		        m_asset_loader.LocalLoadBundle( 0 );

				m_tex_load_flg = true;
			} // if()
			else
			{
				Debug.Log( "no name" );
			} // else
		} // if()

	} // LoadBgTexStart()






    // --- 以下称号用.
    // 称号のダイアログボックスを開く形.
    private void SyogoDialogOpen(int dataIdx)
    {
        // 果たして遷移に自動で対応できるだろうか.
        Sprite spr = m_cog_tex_list.GetIdToSprite(m_hotReward_card_id_list[dataIdx].id);
        // Sets the title sprite and opens the fade GUI. The eOpen mode lets SyogoDialogCalc,
        // called from Calc while m_syogo_dialog_flg is true, take over until IsSyogoDialogCloseEnd
        // reports the close has finished.
        m_fade_syogo_sp.sprite = spr;

        m_fade_gui_inOut.Open();
        m_fade_gui.Open();

        m_syogo_dialog_mode = eSyogoDialogMode.eOpen;

        // 音源(メニューSE).
        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

    } // SyogoDialogOpen()
} // PelsanexFlowEventGiftTotalPoint
