/*
 * Plays the reward result screen for an event as a state machine that advances once per frame. A
 * caller stores the event data with Init2, calls Calc2 once per frame, and polls GetAllEnd to
 * learn when the screen is finished. The first Calc2 call builds a reward table sorted by point
 * threshold. It also splits the earned points into play and mission shares and seeds four counters
 * in m_point. Inside the calc stage, FlowCtrl counts the earned points up, optionally scales them
 * by the movie multiplier, and then moves the remaining-to-next-reward counter down while the
 * total counter moves up. Each time a reward threshold is reached, control passes to
 * GetResultGuiCtrl until the result window is dismissed, and then the countdown resumes.
 * SetAudioManager must be called before the in-animation finishes, because the audio manager is
 * used there without a null check.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using qualanex.entity;

/**
    @brief  イベント報酬演出コントロールクラス
**/
public class PelsanexFlowEventResult : MonoBehaviour
{

    //--------------------定数定義--------------------//
    private const int C_FREAM_RATE = 50;
    /// <summary>
    /// Divisor for the per-frame count-up step, so a counter reaches its target in about 40 calls;
    /// for example, a target of 1000 gives a step of 25, and any target under 40 gives the minimum
    /// step of 1.
    /// </summary>
    private const int C_FREAM_RATE02 = 40;
    /// <summary>
    /// Divisor used by CountNumCalc02, so the remaining-points countdown moves one fifth of the
    /// starting value per frame; for example, 230 remaining gives a step of 46.
    /// </summary>
    private const int C_POINTDOWN_RATE = 5;
    /// <summary>
    /// Length of m_point, one slot for each counting ePointAry entry that comes before
    /// ePointAryNum.
    /// </summary>
    private const int C_POINT_NUM = 4;

    /// <summary>
    /// Icon type that GetIconType returns for e02_Syougou rewards; the display branches treat this
    /// type as a sprite taken from m_tList instead of name text.
    /// </summary>
    private const int C_TYPE_SHOUGOU = -1;

    //-------------------------------------------------//

    //--------------------列挙体定義--------------------//
    /// 処理状態.
    public enum eCalcState
    {
        /// <summary>
        /// Stored in m_mode as an int and dispatched by Calc2; the in_anim_wait stage can jump
        /// directly to out_anim_start when no points were earned.
        /// </summary>
        init = 0,	///< 初期化.
        in_anim_start,	///< イン処理開始
        in_anim_wait,	///< イン処理終了待ち
        calc,	///< 計算処理
        out_anim_start,	///< アウト処理開始
        out_anim_wait,	///< アウト処理終了待ち
        end,	///< 終了処理
    };

    /// イベント用コントロールオブジェクト.
    private enum eCtrlGuiId
    {
        eCtrlGui_special = 0,	///< 動画視聴アニメID
        eCtrlGui_no_special,	///< 動画非視聴アニメID
        eCtrlGui_play_rate,	///< プレイ報酬メーターアニメID
        eCtrlGui_misson_rate,	///< ミッション報酬メーターアニメID

        eCtrlGui_get,	///< 報酬獲得アニメID
        eCtrlGui_point,	///< 交換ポイント数アニメ

        eCtrlGuiNum,	///< GUI種類数
    };

    private enum eModeStatId
    {
        /// <summary>
        /// Sub-states that FlowCtrl steps through. The sequence is not linear: NoSpcialIn skips
        /// SpcialInEnd, and NextPointCountDown passes through GetTextIn and GetRsult and back once
        /// for each reward that is obtained.
        /// </summary>
        eStat_Start = 0,	///< 処理開始
        eStat_StartEnd,	///< 開始演出終了
        eStat_PointCountUp01,	///< ポイント加算1回目
        eStat_NoSpcialIn,	///< 動画非視聴演出
        eStat_SpcialIn,	///< 動画視聴演出
        eStat_SpcialInEnd,	///< 動画視聴演出終了
        eStat_PointCountUp02,	///< ポイント加算2回目
        eStat_PointCountUpEnd,	///< ポイント加算終了
        eStat_NextPointCountDown,	///< 次回報酬までのポイント減算
        eStat_GetTextIn,	///< 報酬獲得表示
        eStat_GetRsult,	///< 報酬獲得結果
        eStat_AllAnimEnd,	///< 全演出終了
        eStatNum,	///< 状態数
    };

    /// ポイント種別.
    private enum ePointAry
    {
        /// <summary>
        /// Indexes into m_point. The play and clear counters count up to their max, next counts
        /// down to its max used as a floor, and total counts up to its max.
        /// </summary>
        ePoint_play = 0,	///< プレイ報酬ポイント
        ePoint_clear,	///< クリア報酬ポイント
        ePoint_next,	///< 次回報酬までの残りポイント
        /// <summary>
        /// Running event point total, which starts at the previous total passed to Init2.
        /// </summary>
        ePoint_total,

        ePointAryNum,	///< ポイント種類数
    }
    //-------------------------------------------------//

    //--------------構造体定義--------------------//
    /// ポイント情報
    private struct sPointPrm
    {
        /// <summary>
        /// The point field holds the displayed value, max holds the target (a ceiling for counting
        /// up, a floor for next), and countNum holds the per-frame step, which is negative for the
        /// next counter.
        /// </summary>
        public int point;	///< ポイント
        public int max;	///< ポイント最大
        public int countNum;	///< カウントする量
    }
    //-------------------------------------------------//



    /// 報酬情報構造体
    private struct sRewardDataInfo
    {
        /// <summary>
        /// Icon type from GetIconType: 7 for card and avatar rewards, C_TYPE_SHOUGOU for
        /// sprite-only rewards, and a small number otherwise.
        /// </summary>
        public int type;
        public string title;	// 実行イベント名
        public string pointText;	// ポイント表示
        public int point;	// 必要ポイント数
        public string rewardName;	// 報酬名表記
        public int num;	// 報酬数
        public int id;	// 報酬ID
        /// <summary>
        /// Starts as id and is reduced by one for eItem_end rewards; SetLoadCard uses it only to
        /// request sprites, and skips values of zero or below.
        /// </summary>
        public int visual;	// 表記用ID
        public bool avatar;	// アバターかどうか

    };

    //-------------------------------------------------//
    //--------------------変数定義--------------------//
    //コントロール周り
    public CguiBase m_in_out = null;		///< インオブジェ.

    protected int[] m_next_tbl = null;		///< ボタンに対する遷移先リスト.

    /// <summary>
    /// Indexed by eCtrlGuiId, so it needs an entry for each index up to eCtrlGui_point.
    /// </summary>
    public CguiBase[] m_in_ctrl;	///< スペシャルありなしインオブジェ.

    public TortezaSpriteChangeList m_spChange_list;	///< スプライト変更オブジェクト.
    /// <summary>
    /// Entry 0 shows the play points and entry 1 shows the mission points, because
    /// UpRewardCountAnim writes counter i into object i; entry 1's text is also toggled by
    /// ChallengeMissonPointFreamOpen.
    /// </summary>
    public PelsanexRewardObjct[] m_reward_Obj;	///< 報酬演出オブジェクト
    public PelsanexRewardEventTopObject m_reward_eventTopObj;	///< 報酬演出オブジェクト
    public PelsanexCommonGetIn m_result_obj;	///< 完了ウインドウオブジェクト
    public Transform m_card_trans;		///< カード位置

    /// <summary>
    /// Recreated by Init with C_POINT_NUM zeroed entries and indexed by ePointAry.
    /// </summary>
    private sPointPrm[] m_point = null;	///< 必要ポイント情報
    /// <summary>
    /// Multiplier from GetMovieValue; it is 1.0 when the event has no movie entry with the given
    /// id.
    /// </summary>
    private double m_movie_rate = 0;
    /// <summary>
    /// Earned points that the countdown has not yet used up. It is set when counting up ends,
    /// reduced by DownRewardCountAnim, clamped at 0, and is part of the finish test in
    /// GetDownRewardStat.
    /// </summary>
    private int m_point_down_num = 0;

    private eModeStatId m_mode_stat;			///< 処理状態.
    private eModeStatId m_mode_stat_old;		///< 前回の処理状態.

    private bool m_skip_flg;				///< スキップフラグ.

    /// <summary>
    /// Seconds spent in the current FlowCtrl sub-state, accumulated from Time.deltaTime and reset
    /// whenever the sub-state changes.
    /// </summary>
    private float m_mode_counter;		///< 状態カウンター.

    /// <summary>
    /// When true, Calc sends each frame to GetResultGuiCtrl instead of FlowCtrl.
    /// </summary>
    private bool m_get_result_flg;	///< 報酬獲得演出フラグ
    /// <summary>
    /// Type of the reward currently shown as the next one; GetTextIn reads it to choose how the
    /// obtained reward is presented.
    /// </summary>
    private int m_icon_no;	///< アイコン用
    private TortezaCardList m_card_tex_list;	///< 画像リスト
    private TortezaCardList m_parts_tex_list;	///< アバター画像リスト
    private TortezaCardList m_tList;	///< 画像リスト
    //-------------------------------------------------//

    private int m_mode;			///< 処理段階.
    private qualanex.entity.Event m_event = null;	///< 演出イベント情報
    private int m_my_prev_point = 0;	///< 前回のポイント数
    private int m_play_max_point = 0;	///< 最大プレイポイント数
    private int m_challenge_max_point = 0;	///< 最大ミッションポイント数
    /// <summary>
    /// Position of the next unobtained reward in the threshold-sorted m_reward_data_list; it
    /// advances by one for each reward obtained.
    /// </summary>
    private int m_reward_index = 0;	///< 報酬インデックス数
    private int m_use_movie_id = 0;	///< 視聴ムービーID
    private bool m_movie_flg = false;	///< ムービー視聴用
    /// <summary>
    /// Set when no reward remains above the current total. While it is set, the next counter is
    /// held at 0 and the next-reward panel shows a fixed message.
    /// </summary>
    private bool m_reward_max = false;	///< 報酬数Over
    /// <summary>
    /// Makes GetDownRewardStat return 1 one extra time before returning 2 when the countdown floor
    /// is 0.
    /// </summary>
    private bool m_point_end_flg = false;	///< ポイントの引き算終了フラグ
    private bool m_challenge_flg = false;	///< ミッション用
    private prironor.audio.BelvevexAudioManager m_audio_manager = null;		///< BGM再生用AudioManager
    private TortezaAudioClipTbl m_audio_clip_tbl = null;

    private sRewardDataInfo[] m_reward_data_list = null;


    /// モード状態入手.
    public int ModeStat
    {
        // Returns the raw eCalcState value as an int; the setter discards assignments.
        get { return m_mode; }
        private set { }
    }


    //-------------------------------------------------//

    /// 初期化.
    public void Init2(qualanex.entity.Event eve, int prev_point, int play_pt, int mission_pt, int movie_id, bool challenge)
    {
        // Only stores the arguments; the real setup runs in Init on the next Calc2 call.
        m_event = eve;
        m_play_max_point = play_pt;
        m_challenge_max_point = mission_pt;
        m_use_movie_id = movie_id;
        m_my_prev_point = prev_point;


        // Resetting to init makes the next Calc2 call rebuild everything, so calling Init2 again
        // restarts the screen.
        m_mode = (int)eCalcState.init;
        m_challenge_flg = challenge;
    }

    /// 演算.
    public void Calc2()
    {

        // Each branch may change m_mode, and the new stage runs on the following call; the end
        // stage and any unknown value do nothing, so calls made after the end have no effect.
        switch (m_mode)
        {
            case (int)eCalcState.init:
                Init();
                break;

            case (int)eCalcState.in_anim_start:
                InAnimeStartCalc();
                break;

            case (int)eCalcState.in_anim_wait:
                InAnimeWaitCalc();
                break;

            case (int)eCalcState.calc:
                Calc();
                break;

            case (int)eCalcState.out_anim_start:
                OutAnimeStartCalc();
                break;

            case (int)eCalcState.out_anim_wait:
                OutAnimeWaitCalc();
                break;

            case (int)eCalcState.end:
                break;

            default:
                break;
        }
    }

    /// 初期化処理.
    private void Init()
    {
        // Without an event the screen ends at once, and GetAllEnd reports true on the next poll.
        if (m_event == null)
        {
            m_mode = (int)eCalcState.end;
            return;
        }

        m_card_tex_list = TortezaCardListAsset.GetCardList();
        m_parts_tex_list = TortezaCardListAsset.GetAvatarCardList();
        m_tList = TortezaCardListAsset.GetCongnomenList();
        // The card load list is cleared before SetLoadCard requests sprites for the new rewards.
        m_card_tex_list.LoadListClear();

        // InitDataSet fails when the item list is null or has no item with a positive threshold
        // for this event; the screen then ends without being shown.
        if (!InitDataSet())
        {
            m_mode = (int)eCalcState.end;
            return;
        }

        // This call also sets m_movie_flg, which later chooses between the special and no-special
        // presentation.
        m_movie_rate = GetMovieValue(m_use_movie_id);

        // The play value is divided by the multiplier so that the SpcialIn step can multiply it
        // back; for example, 300 at a rate of 1.5 gives 200.
        m_play_max_point = (int)(m_play_max_point / m_movie_rate);

        if (m_challenge_max_point > 0)
        {
            // The incoming play value includes the mission share. For example, with 300 total, a
            // rate of 1.5 and 50 mission points, play becomes 200 - 50 = 150; scaling later gives
            // 225 play plus 75 mission, which is 300 again.
            m_play_max_point -= m_challenge_max_point;
        }

        // 報酬インデックス抽出
        m_reward_index = GetRewardIndex();

        // テクスチャのロード用
        SetLoadCard();


        // Each reward object is configured with one text slot and one sprite-change slot before
        // its Init call.
        int i;
        GameObject ret_obj = null;

        for (i = 0; i < m_reward_Obj.Length; i++)
        {
            m_reward_Obj[i].InitSetTextNum(1);
            m_reward_Obj[i].InitSetSpChangeNum(1);
            m_reward_Obj[i].Init(ret_obj, true);
        }
        m_reward_eventTopObj.Init(ret_obj, true);

        m_movie_rate = GetMovieValue(m_use_movie_id);

        m_point = new sPointPrm[C_POINT_NUM];
        for (i = 0; i < C_POINT_NUM; i++)
        {
            m_point[i].point = 0;
            m_point[i].max = 0;
            m_point[i].countNum = 0;
        }

        m_point_down_num = 0;


        m_point[(int)ePointAry.ePoint_play].max = m_play_max_point;
        // The step is the target divided by 40, with a minimum of 1; for example, 150 gives 3 and
        // 30 gives 1.
        int num = m_point[(int)ePointAry.ePoint_play].max / C_FREAM_RATE02;
        if (num < 1)
        {
            num = 1;
        }
        m_point[(int)ePointAry.ePoint_play].countNum = num;

        // With no mission points, the clear counter keeps a target of 0, and UpRewardCountAnim
        // counts it as finished on the first call.
        if (m_challenge_max_point > 0)
        {
            m_point[(int)ePointAry.ePoint_clear].max = m_challenge_max_point;
            num = m_point[(int)ePointAry.ePoint_clear].max / C_FREAM_RATE02;
            if (num < 1)
            {
                num = 1;
            }
            m_point[(int)ePointAry.ePoint_clear].countNum = num;
        }


        // The total counter starts from the points held before this result.
        m_point[(int)ePointAry.ePoint_total].point = m_my_prev_point;

        // The amount still needed is the next threshold minus the previous total; for example, a
        // threshold of 500 with 320 held gives 180.
        if (m_reward_max)
        {
            m_point[(int)ePointAry.ePoint_next].point = 0;
        }
        else
        {
            m_point[(int)ePointAry.ePoint_next].point = m_reward_data_list[m_reward_index].point - m_point[(int)ePointAry.ePoint_total].point;
        }

        // 結果用オブジェクトの初期化
        m_result_obj.Init();
        // The present-box view is enabled after the result window's Init.
        m_result_obj.SetGoPresentBoxView(true);

        m_mode_counter = 0.0f;

        // FlowCtrl has no branch for eStat_Start; InAnimeWaitCalc moves the sub-state to StartEnd
        // when the panel has finished opening.
        m_mode_stat = eModeStatId.eStat_Start;
        m_mode_stat_old = eModeStatId.eStat_Start;
        m_get_result_flg = false;
        m_point_end_flg = false;

        {
            m_mode = (int)eCalcState.in_anim_start;
        }
    }

    /// インアニメ開始処理.
    private void InAnimeStartCalc()
    {
        // Opens the main panel, whose opening animation InAnimeWaitCalc waits for.
        m_in_out.Open();

        // The mission point frame opens only in challenge mode; otherwise its text stays hidden.
        if (m_challenge_flg)
        {
            ChallengeMissonPointFreamOpen(true);
        }
        else
        {
            ChallengeMissonPointFreamOpen(false);
        }

        // Draws the starting remaining and total values before any counting begins.
        m_reward_eventTopObj.DrawNowPoint(m_point[(int)ePointAry.ePoint_next].point, m_point[(int)ePointAry.ePoint_total].point);

        {
            int num = m_reward_data_list[m_reward_index].type;
            string str = string.Empty;
            // Type 7 rewards show their name plus a colour number and rarity taken from card or
            // avatar-part master data, title rewards show an m_tList sprite, and other rewards
            // show their name; GetResultGuiCtrl repeats this branching for the following reward.
            if (m_reward_max)
            {
                m_reward_eventTopObj.DrawNowPointMax();
                m_reward_eventTopObj.DrawNextReward(0, "全ての報酬獲得済み", 0, 0, null);
                m_reward_eventTopObj.SetIconVisble(false);
            }
            else if (num == 7)
            {
                int colorNo;
                int num2;
                if (!m_reward_data_list[m_reward_index].avatar)
                {
                    Card card = TortezaMenuData.GetCardListData2(m_reward_data_list[m_reward_index].id);
                    num2 = card.rare;
                    colorNo = GetHeartColorNo(card);
                }
                else
                {
                    AvatarParts pt = TortezaMenuData.GetAvatarPartsMasterList(m_reward_data_list[m_reward_index].id);
                    num2 = pt.rare;
                    colorNo = GetHeartColorNo(pt);
                }
                str = m_reward_data_list[m_reward_index].rewardName;
                m_reward_eventTopObj.DrawNextReward(num, str, colorNo, num2, null);
            }
            else if (num == C_TYPE_SHOUGOU)
            {
                m_reward_eventTopObj.DrawNextReward(num, string.Empty, 0, 0, m_tList.GetIdToSprite(m_reward_data_list[m_reward_index].id));
            }
            else
            {
                str = m_reward_data_list[m_reward_index].rewardName;
                m_reward_eventTopObj.DrawNextReward(num, str, 0, 0, null);
            }
            // Remembered so that GetTextIn can later present the reward shown here.
            m_icon_no = num;
        }


        // Chooses the multiplier badge pattern from the movie rate.
        SpcialNumChange(m_movie_rate);


        // 指定の報酬ゲージの数字を塗っていく
        for (int i = 0; i < m_reward_Obj.Length; i++)
        {
            // Each gauge object's first sprite-change entry shows the sprite at that gauge's own
            // index.
            m_reward_Obj[i].m_spChange_obj.m_list.m_sprite_change_list[0].SetSprite(i);
        }

        m_mode = (int)eCalcState.in_anim_wait;
    }

    /// インアニメ終了待ち処理.
    private void InAnimeWaitCalc()
    {

        if (!m_in_out.IsOpenPlaying())
        {
            // ポイント加算演出開始
            m_mode = (int)eCalcState.calc;
            // When the panel has finished opening, counting starts from StartEnd.
            m_mode_stat = eModeStatId.eStat_StartEnd;

            // 効果音終了
            if (m_audio_manager.IIsPlaying(3))
            {
                // Sound slot 3 is the looping count-up sound slot used throughout FlowCtrl; it is
                // stopped here if it is still playing.
                m_audio_manager.IStop2D(3);
            }

            // When nothing was earned, the texts are greyed and the screen skips directly to
            // waiting for the closing tap; the overlay below still opens.
            int point = m_play_max_point + m_challenge_max_point;

            if (point == 0)
            {
                for (int i = 0; i < m_reward_Obj.Length; i++)
                {
                    m_reward_Obj[i].m_textlist_obj.m_text_tbl[0].color = new Color(68 / 255.0f, 68 / 255.0f, 68 / 255.0f);
                }

                m_mode = (int)eCalcState.out_anim_start;
            }

            if (m_movie_flg)
            {
                m_in_ctrl[(int)eCtrlGuiId.eCtrlGui_special].Open();
            }
            else
            {
                m_in_ctrl[(int)eCtrlGuiId.eCtrlGui_no_special].Open();
            }
        }
    }

    /// アウトアニメ開始処理.
    private void OutAnimeStartCalc()
    {
        // Waits for mouse button 0 before playing the confirm sound and closing the panel.
        if (Input.GetMouseButtonDown(0))
        {
            m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
            m_in_out.Close();
            m_mode = (int)eCalcState.out_anim_wait;
        }
    }

    /// アウトアニメ終了待ち処理.
    private void OutAnimeWaitCalc()
    {
        // The end stage is reached only after the closing animation has finished.
        if (!m_in_out.IsClosePlaying())
        {
            m_mode = (int)eCalcState.end;
        }
    }

    /// 演算処理.
    private void Calc()
    {
        // The result window and the counting flow never run in the same frame.
        if (!m_get_result_flg)
        {
            FlowCtrl();
        }
        else
        {
            GetResultGuiCtrl();
        }
    }



    /// ボタン押下.
    public void ButtonHit(int no)
    {

    }



    /// フロー制御.
    private void FlowCtrl()
    {
        // For 0.8 seconds the gauge texts are kept dark grey, and then counting up starts with the
        // looping sound on slot 3.
        if (m_mode_stat == eModeStatId.eStat_StartEnd)
        {
            for (int i = 0; i < m_reward_Obj.Length; i++)
            {
                // 暗いグレー
                m_reward_Obj[i].m_textlist_obj.m_text_tbl[0].color
                    = new Color(68 / 255.0f, 68 / 255.0f, 68 / 255.0f);
            }

            if (m_mode_counter >= 0.8f)
            {
                m_mode_stat = eModeStatId.eStat_PointCountUp01;
                // 効果音再生
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_countup), 3, true);
            }

        }
        else if (m_mode_stat == eModeStatId.eStat_PointCountUp01)
        {
            // Returns true only once both the play and clear counters have reached their targets.
            if (UpRewardCountAnim())
            {
                // 効果音終了
                if (m_audio_manager.IIsPlaying(3))
                {
                    m_audio_manager.IStop2D(3);
                }
                // 動画視聴かどうかで再生処理分け
                if (m_movie_flg)
                {
                    // A movie multiplier leads to the rescaling step; otherwise the flow goes
                    // straight on to the second count-up.
                    m_mode_stat = eModeStatId.eStat_SpcialIn;
                }
                else
                {
                    m_mode_stat = eModeStatId.eStat_NoSpcialIn;
                }
            }

        }
        else if (m_mode_stat == eModeStatId.eStat_NoSpcialIn)
        {
            // After 0.2 seconds and the overlay animation, the flow moves on to PointCountUp02,
            // which finishes on its first call because the counters are already at their targets.
            if (m_mode_counter >= 0.2f)
            {
                if (!m_in_ctrl[(int)eCtrlGuiId.eCtrlGui_no_special].IsOpenPlaying())
                {
                    m_mode_stat = eModeStatId.eStat_PointCountUp02;
                }
            }
        }
        else if (m_mode_stat == eModeStatId.eStat_SpcialIn)
        {
            if (!m_in_ctrl[(int)eCtrlGuiId.eCtrlGui_no_special].IsOpenPlaying())
            {

                // The play and clear targets are scaled by the multiplier, and the step is
                // recomputed from the added amount only; for example, 150 at a rate of 1.5 becomes
                // 225, so 75 is added with a step of 75/40 = 1.
                for (int i = 0; i <= (int)ePointAry.ePoint_clear; i++)
                {
                    // 切り捨て
                    float point_rate = (float)(m_point[i].max * m_movie_rate);

                    // The cast truncates, so fractional points from the multiplier are dropped.
                    int max_cal = (int)point_rate - m_point[i].max;

                    m_point[i].max = (int)point_rate;

                    m_point[i].countNum = max_cal / C_FREAM_RATE02;

                    if (m_point[i].countNum < 1)
                    {
                        m_point[i].countNum = 1;
                    }
                }
                m_mode_stat = eModeStatId.eStat_SpcialInEnd;
                // 効果音終了
                if (m_audio_manager.IIsPlaying(3))
                {
                    m_audio_manager.IStop2D(3);
                }
            }
        }
        else if (m_mode_stat == eModeStatId.eStat_SpcialInEnd)
        {
            if (m_mode_counter >= 0.3f)
            {
                // 二つまとめて演出可
                m_in_ctrl[(int)eCtrlGuiId.eCtrlGui_play_rate].Open();
                // After 0.3 seconds both meter animations open together and the count-up sound
                // starts again.
                m_in_ctrl[(int)eCtrlGuiId.eCtrlGui_misson_rate].Open();

                m_mode_stat = eModeStatId.eStat_PointCountUp02;
                // 効果音再生
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_countup), 3, true);
            }
        }
        else if (m_mode_stat == eModeStatId.eStat_PointCountUp02)
        {
            if (UpRewardCountAnim())
            {
                // 効果音終了
                if (m_audio_manager.IIsPlaying(3))
                {
                    m_audio_manager.IStop2D(3);
                }

                // 合計値をだす
                int allpt = m_point[(int)ePointAry.ePoint_total].point
                    + m_point[(int)ePointAry.ePoint_play].max
                    + m_point[(int)ePointAry.ePoint_clear].max;
                // The total target is the previous total plus the play and clear points that were
                // earned.
                m_point[(int)ePointAry.ePoint_total].max = allpt;

                // 残りのカウントポイント数を求める
                int pt = m_point[(int)ePointAry.ePoint_next].point
                    - (m_point[(int)ePointAry.ePoint_play].max + m_point[(int)ePointAry.ePoint_clear].max);

                // The earned amount becomes the budget the countdown consumes. The floor for next
                // is the remaining amount minus the earned points, clamped at 0; for example, 180
                // remaining with 300 earned gives a floor of 0, so a reward is reached, while 100
                // earned gives a floor of 80.
                m_point_down_num = m_point[(int)ePointAry.ePoint_play].max + m_point[(int)ePointAry.ePoint_clear].max;

                if (pt < 0)
                {
                    pt = 0;
                }

                // 今回を加算しても足りない
                // 足りないポイント数を記録する
                m_point[(int)ePointAry.ePoint_next].max = pt;

                // The next counter falls by one fifth of its current value per frame; for example,
                // 180 gives a step of -36.
                int countNum = CountNumCalc02(m_point[(int)ePointAry.ePoint_next].point);
                m_point[(int)ePointAry.ePoint_next].countNum = countNum * -1;

                // When nothing remains to the next reward, the total counter rises by a
                // CountNumCalc step based on the earned amount. Otherwise it rises at the same
                // rate at which next falls, so the two counters move together.
                if (m_point[(int)ePointAry.ePoint_next].point <= 0)
                {
                    int countMax = m_point[(int)ePointAry.ePoint_play].max + m_point[(int)ePointAry.ePoint_clear].max;
                    countNum = CountNumCalc(countMax);
                    m_point[(int)ePointAry.ePoint_total].countNum = countNum;
                }
                else
                {
                    countNum = m_point[(int)ePointAry.ePoint_next].countNum * -1;
                    m_point[(int)ePointAry.ePoint_total].countNum = countNum;
                }

                m_mode_stat = eModeStatId.eStat_PointCountUpEnd;
                // 効果音終了
                if (m_audio_manager.IIsPlaying(3))
                {
                    m_audio_manager.IStop2D(3);
                }
            }
        }
        else if (m_mode_stat == eModeStatId.eStat_PointCountUpEnd)
        {
            if (m_mode_counter >= 0.2f)
            {
                // The countdown waits for both sprite lists to finish loading, or for at most 10
                // seconds, whichever comes first.
                if (m_card_tex_list.GetEndLoad() && m_parts_tex_list.GetEndLoad())
                {
                    m_mode_stat = eModeStatId.eStat_NextPointCountDown;
                    // 効果音再生
                    m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_countup), 3, true);
                }

                if (m_mode_counter > 10)
                {
                    m_mode_stat = eModeStatId.eStat_NextPointCountDown;
                    // 効果音再生
                    m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_countup), 3, true);
                }

            }

        }
        else if (m_mode_stat == eModeStatId.eStat_NextPointCountDown)
        {
            // Moves both counters one step and redraws them every frame during the countdown.
            DownRewardCountAnim();
            m_reward_eventTopObj.DrawNowPoint(m_point[(int)ePointAry.ePoint_next].point, m_point[(int)ePointAry.ePoint_total].point);
            if (m_reward_max)
            {
                m_reward_eventTopObj.DrawNowPointMax();
            }

            // A result of 0 means keep counting, 1 means next has reached its floor, and 2 means
            // all counting is finished.
            int i = GetDownRewardStat();

            if (i == 2)
            {
                // 効果音終了
                if (m_audio_manager.IIsPlaying(3))
                {
                    m_audio_manager.IStop2D(3);
                }

                m_mode_stat = eModeStatId.eStat_AllAnimEnd;
            }
            else
            {
                if (i == 1)
                {
                    // At a floor, reaching a reward opens the reward-get animation; once all
                    // rewards are taken, a result of 1 simply keeps the countdown running.
                    if (!m_reward_max)
                    {
                        // 効果音終了
                        if (m_audio_manager.IIsPlaying(3))
                        {
                            m_audio_manager.IStop2D(3);
                        }

                        m_in_ctrl[(int)eCtrlGuiId.eCtrlGui_get].Open();
                        m_mode_stat = eModeStatId.eStat_GetTextIn;
                    }
                }
            }

        }
        else if (m_mode_stat == eModeStatId.eStat_GetTextIn)
        {
            // After the get animation has finished opening, the result window opens with a sprite
            // chosen by reward type.
            if (!m_in_ctrl[(int)eCtrlGuiId.eCtrlGui_get].IsOpenPlaying())
            {
                m_mode_stat = eModeStatId.eStat_GetRsult;
                if (m_icon_no == 7)
                {
                    if (!m_reward_data_list[m_reward_index].avatar)
                    {
                        // Card rewards look up their sprite by id - 1 in the card list, while
                        // avatar parts use their id in the parts list.
                        m_card_trans.localScale = new Vector3(2.5f, 2.5f, 1.0f);
                        m_result_obj.Open(1, m_icon_no, m_reward_data_list[m_reward_index].num,
                                    m_card_tex_list.GetCardSprite(m_reward_data_list[m_reward_index].id - 1, false));
                        // 効果音再生
                        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.gacha_result), false);

                    }
                    else
                    {
                        m_card_trans.localScale = new Vector3(2.5f, 2.5f, 1.0f);
                        m_result_obj.Open(1, m_icon_no, m_reward_data_list[m_reward_index].num,
                                m_parts_tex_list.GetIdToSprite(m_reward_data_list[m_reward_index].id));
                        // 効果音再生
                        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.gacha_result), false);

                    }
                }
                else
                {

                    if (m_icon_no == C_TYPE_SHOUGOU)
                    {
                        // Title rewards pass icon type 8 to the result window, together with their
                        // m_tList sprite.
                        m_result_obj.Open(1, 8, m_reward_data_list[m_reward_index].num,
                                m_tList.GetIdToSprite(m_reward_data_list[m_reward_index].id));
                        // 効果音再生
                        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.gacha_result), false);

                    }
                    else
                    {
                        m_result_obj.Open(1, m_icon_no, m_reward_data_list[m_reward_index].num, null);
                        // 効果音再生
                        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.gacha_result), false);

                    }
                }

                // The next frame goes to GetResultGuiCtrl. The index then advances, and
                // m_reward_max is set once it passes the last entry.
                m_get_result_flg = true;

                m_reward_index++;

                if (m_reward_data_list.Length <= m_reward_index)
                {
                    m_reward_max = true;
                }
            }
        }
        else if (m_mode_stat == eModeStatId.eStat_AllAnimEnd)
        {
            // 処理待ち
            m_mode = (int)eCalcState.out_anim_start;
        }

        // カウンタを進める.
        m_mode_counter += Time.deltaTime;


        // 状態チェンジしてたらカウンターリセット.
        if (m_mode_stat != m_mode_stat_old)
        {
            // The timer is reset when a sub-state change happens in this frame, so every threshold
            // above measures time since entering the sub-state. The AllAnimEnd branch then hands
            // over to the tap-to-close stage.
            m_mode_counter = 0.0f;
            m_mode_stat_old = m_mode_stat;
        }
    }


    /// スペシャルありなしの番号パターンに編集する
    private void SpcialNumChange(double num)
    {
        // Maps the multiplier to a pattern from 0 to 3: up to 1.5 gives 0, up to 2.0 gives 1, up
        // to 2.5 gives 2, and anything higher gives 3. For example, 1.0 gives 0, 2.0 gives 1 and
        // 3.0 gives 3.
        int pattern = 0;

        if (num <= 1.5)
        {
            pattern = 0;
        }
        else if (num > 1.5 && num <= 2.0)
        {
            pattern = 1;
        }
        else if (num > 2.0 && num <= 2.5)
        {
            pattern = 2;
        }
        else if (num > 2.5)
        {
            pattern = 3;
        }

        // Every entry of m_spChange_list receives the same pattern.
        for (int i = 0; i < m_spChange_list.m_sprite_change_list.Length; i++)
        {
            m_spChange_list.m_sprite_change_list[i].SetSprite(pattern);
        }
    }

    /// ボーナスポイント枠の表示
    private void ChallengeMissonPointFreamOpen(bool open)
    {
        // The mission text is hidden first and shown again only when the frame opens.
        m_reward_Obj[1].m_textlist_obj.m_text_tbl[0].enabled = false;

        if (open)
        {
            m_in_ctrl[(int)eCtrlGuiId.eCtrlGui_point].Open();
            m_reward_Obj[1].m_textlist_obj.m_text_tbl[0].enabled = true;
        }
    }

    /// プレイ報酬＆ミッション報酬のポイント加算処理
    private bool UpRewardCountAnim()
    {
        bool end = false;
        int i;
        int count_end = 0;
        for (i = 0; i <= (int)ePointAry.ePoint_clear; i++)
        {
            // Adds the step and clamps at the target; a clamped counter stays at its target, so it
            // is counted as finished on every later call.
            m_point[i].point += m_point[i].countNum;

            if (m_point[i].point >= m_point[i].max)
            {
                m_point[i].point = m_point[i].max;
                count_end++;
            }
            m_reward_Obj[i].SetText(0, m_point[i].point.ToString());
        }

        // Both the play and clear counters must be at their targets in the same call.
        if (count_end >= 2)
        {
            end = true;
        }

        return end;
    }

    /// 残りポイント・合計ポイントの減算処理
    private void DownRewardCountAnim()
    {
        int i;
        // The next counter moves by its negative step and is clamped up to its floor, while the
        // total counter rises and is clamped down to its target.
        for (i = (int)ePointAry.ePoint_next; i <= (int)ePointAry.ePoint_total; i++)
        {
            m_point[i].point += m_point[i].countNum;

            if (i == (int)ePointAry.ePoint_total)
            {
                if (m_point[i].point >= m_point[i].max)
                {
                    m_point[i].point = m_point[i].max;
                }
            }
            else
            {
                if (m_point[i].point <= m_point[i].max)
                {
                    m_point[i].point = m_point[i].max;
                }
            }
        }

        // 次回までの計算に使用したポイントを引いていく
        if (!m_reward_max)
        {
            // Both branches shrink the unused earned amount by the step size; for example, 300
            // earned with a step of -36 leaves 264 and then 228.
            m_point_down_num += m_point[(int)ePointAry.ePoint_next].countNum;
        }
        else
        {
            m_point_down_num -= m_point[(int)ePointAry.ePoint_total].countNum;
        }

        // Clamped so that the zero test in GetDownRewardStat holds once the earned amount is used
        // up.
        if (m_point_down_num <= 0)
        {
            m_point_down_num = 0;
        }
    }

    /// ポイント減算演出時の状態
    private int GetDownRewardStat()
    {
        // Reports 1 as soon as next reaches its floor. It reports 2 only when, in addition, the
        // earned amount is used up and the total is at its target, and either the floor is
        // positive or the floor is 0 and the 1 has already been given once.
        int stat = 0;

        bool total_flg = false;
        bool next_rew_flg = false;
        if (m_point[(int)ePointAry.ePoint_total].point >= m_point[(int)ePointAry.ePoint_total].max)
        {
            total_flg = true;
        }

        if (m_point[(int)ePointAry.ePoint_next].point <= m_point[(int)ePointAry.ePoint_next].max)
        {
            next_rew_flg = true;
        }

        if (next_rew_flg)
        {
            // 報酬ポイントの確定枠
            stat = 1;

            // TOPの計算でもし抜けていたなら
            if (m_point_down_num <= 0 && total_flg)
            {
                // A positive floor means the countdown stopped short of the next reward, so the
                // counting is finished.
                if (m_point[(int)ePointAry.ePoint_next].max > 0)
                {
                    stat = 2;
                }
                else
                {
                    // With a floor of 0, the first call returns 1 so that a reward can be
                    // obtained, and it sets the flag so that a later call can return 2.
                    if (m_point_end_flg)
                    {
                        stat = 2;
                    }
                    else
                    {
                        // 動作終了をするためのフラグ
                        stat = 1;
                        m_point_end_flg = true;
                    }
                }
            }

        }

        return stat;
    }

    private void GetResultGuiCtrl()
    {
        if (m_mode_stat == eModeStatId.eStat_GetRsult)
        {
            // The result window is advanced every frame while it is shown.
            m_result_obj.Calc();

            // When the window starts closing, the get animation closes and the next-reward panel
            // is redrawn for the reward at the advanced index.
            if (m_result_obj.IsResultCloseStart())
            {
                m_in_ctrl[(int)eCtrlGuiId.eCtrlGui_get].Close();
                if (m_reward_max)
                {
                    m_reward_eventTopObj.DrawNowPointMax();
                    m_reward_eventTopObj.DrawNextReward(0, "全ての報酬獲得済み", 0, 0, null);
                    m_reward_eventTopObj.SetIconVisble(false);
                }
                else
                {

                    int num = m_reward_data_list[m_reward_index].type;
                    string str = string.Empty;
                    if (num == 7)
                    {
                        int colorNo;
                        int num2;
                        if (!m_reward_data_list[m_reward_index].avatar)
                        {
                            Card card = TortezaMenuData.GetCardListData2(m_reward_data_list[m_reward_index].id);
                            num2 = card.rare;
                            colorNo = GetHeartColorNo(card);
                        }
                        else
                        {
                            AvatarParts pt = TortezaMenuData.GetAvatarPartsMasterList(m_reward_data_list[m_reward_index].id);
                            num2 = pt.rare;
                            colorNo = GetHeartColorNo(pt);
                        }
                        str = m_reward_data_list[m_reward_index].rewardName;
                        m_reward_eventTopObj.DrawNextReward(num, str, colorNo, num2, null);
                    }
                    else if (num == C_TYPE_SHOUGOU)
                    {
                        m_reward_eventTopObj.DrawNextReward(num, string.Empty, 0, 0, m_tList.GetIdToSprite(m_reward_data_list[m_reward_index].id));
                    }
                    else
                    {
                        str = m_reward_data_list[m_reward_index].rewardName;
                        m_reward_eventTopObj.DrawNextReward(num, str, 0, 0, null);
                    }
                    m_icon_no = num;
                }
            }

            // When IsResultClose returns false, the remaining amount is recalculated from the new
            // threshold, and the floor is that amount minus the unused earned points. For example,
            // a threshold of 800 with a total of 500 gives 300, and with 120 unused the floor is
            // 180.
            if (!m_result_obj.IsResultClose())
            {
                int point_num = 0;
                if (m_reward_max)
                {
                    point_num = 0;
                }
                else
                {
                    point_num = m_reward_data_list[m_reward_index].point - m_point[(int)ePointAry.ePoint_total].point;
                }
                m_point[(int)ePointAry.ePoint_next].point = point_num;

                point_num = m_point[(int)ePointAry.ePoint_next].point - m_point_down_num;
                if (point_num < 0)
                {
                    point_num = 0;
                }
                m_point[(int)ePointAry.ePoint_next].max = point_num;

                m_reward_eventTopObj.DrawNowPoint(m_point[(int)ePointAry.ePoint_next].point, m_point[(int)ePointAry.ePoint_total].point);

                m_get_result_flg = false;
                // Control returns to FlowCtrl, which continues the countdown toward the next
                // reward.
                m_mode_stat = eModeStatId.eStat_NextPointCountDown;

                // The steps are recalculated in the same way as when counting up ends, so the next
                // counter again drains in about five frames.
                int countNum = CountNumCalc02(m_point[(int)ePointAry.ePoint_next].point);
                m_point[(int)ePointAry.ePoint_next].countNum = countNum * -1;

                // When all rewards are taken, the total counter covers its remaining gap with a
                // CountNumCalc step.
                if (m_point[(int)ePointAry.ePoint_next].point <= 0)
                {
                    int countMax = m_point[(int)ePointAry.ePoint_total].max - m_point[(int)ePointAry.ePoint_total].point;
                    countNum = CountNumCalc(countMax);
                    m_point[(int)ePointAry.ePoint_total].countNum = countNum;
                }
                else
                {
                    countNum = m_point[(int)ePointAry.ePoint_next].countNum * -1;
                    m_point[(int)ePointAry.ePoint_total].countNum = countNum;
                }

                // A positive remaining amount with a floor of 0 means another reward will be
                // reached, so the extra return of 1 from GetDownRewardStat is armed again.
                if (m_point[(int)ePointAry.ePoint_next].point > 0 &&
                    m_point[(int)ePointAry.ePoint_next].max <= 0)
                {
                    m_point_end_flg = false;
                }
            }

        }

    }

    /// 情報の並び替え
    private bool InitDataSet()
    {
        List<EventItem> eventItemList = m_event.eventItemList;

        // A null item list makes Init end the screen.
        if (eventItemList == null)
        {
            return false;
        }

        // Sorts the event's own list in place by ascending threshold; GetRewardIndex and
        // SetLoadCard depend on this order.
        eventItemList.Sort((EventItem a, EventItem b) =>
                           {
                           return a.itemQuantity - b.itemQuantity;
                           }
                          );

        int i;

        // The first pass counts items that belong to this event and have a positive threshold; the
        // second pass applies the same filter, so entries line up with the array size.
        int szie = 0;
        for (i = 0; i < eventItemList.Count; i++)
        {
            if (eventItemList[i].eventId != m_event.id)
            {
                continue;
            }

            if (eventItemList[i].itemQuantity <= 0)
            {
                continue;
            }
            szie++;
        }

        if (szie <= 0)
        {
            return false;
        }

        m_reward_data_list = new sRewardDataInfo[szie];

        for (i = 0; i < szie; i++)
        {
            m_reward_data_list[i].type = 0;
            m_reward_data_list[i].title = string.Empty;
            m_reward_data_list[i].pointText = string.Empty;
            m_reward_data_list[i].point = 0;
            m_reward_data_list[i].rewardName = string.Empty;
            m_reward_data_list[i].num = 0;
            m_reward_data_list[i].id = 0;
            m_reward_data_list[i].avatar = false;
            m_reward_data_list[i].visual = 0;
        }

        int num = 0;
        for (i = 0; i < eventItemList.Count; i++)
        {
            if (eventItemList[i].eventId != m_event.id)
            {
                continue;
            }

            if (eventItemList[i].itemQuantity <= 0)
            {
                continue;
            }

            m_reward_data_list[num].title = eventItemList[i].viewStatement;
            // The item quantity serves as the point threshold for the reward.
            m_reward_data_list[num].point = eventItemList[i].itemQuantity;
            // Only the first reward of each item is used. The values are read back through
            // PelsanexRewardListChanger's getters right after SetReward, so these calls must stay
            // in this order.
            PelsanexRewardListChanger.SetReward(eventItemList[i].rewardList[0]);
            m_reward_data_list[num].id = PelsanexRewardListChanger.GetRewardId();
            m_reward_data_list[num].type =
                GetIconType(PelsanexRewardListChanger.GetRewardType());
            m_reward_data_list[num].num = PelsanexRewardListChanger.GetRewardNum();

            // For example, a threshold of 500 gives "500pt".
            string text = m_reward_data_list[num].point.ToString() + "pt";
            m_reward_data_list[num].pointText = text;

            text = string.Empty;
            // The reward name is followed by "×" and the reward count.
            text = PelsanexRewardListChanger.GetRewardName()
                    + "×" + m_reward_data_list[num].num.ToString();
            m_reward_data_list[num].rewardName = text;

            m_reward_data_list[num].visual = m_reward_data_list[num].id;
            if (PelsanexRewardListChanger.GetRewardType() == PelsanexRewardListChangerRewardType.e03_avatarCard)
            {
                m_reward_data_list[num].avatar = true;
            }
            else if (PelsanexRewardListChanger.GetRewardType() == PelsanexRewardListChangerRewardType.eItem_end)
            {
                m_reward_data_list[num].visual = m_reward_data_list[num].visual - 1;
            }

            num++;
        }

        return true;
    }


    /// アイコン情報抽出.
    private int GetIconType(PelsanexRewardListChangerRewardType listIconNo)
    {
        // Reward types that are not listed keep 0, the same value used for e01_Koban; eItem_begin
        // and both event ticket kinds share 3.
        int id = 0;

        if (listIconNo == PelsanexRewardListChangerRewardType.e01_Coin)
        {
            id = 1;
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.e01_Kon)
        {
            id = 2;
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.e01_Koban)
        {
            id = 0;
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Syougou)
        {
            id = C_TYPE_SHOUGOU;
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.eItem_begin)
        {
            id = 3;
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_avter)
        {
            id = 4;
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_card_half)
        {
            id = 5;
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_avatar_half)
        {
            id = 6;
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_event_card)
        {
            id = 3;
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_event_avatar)
        {
            id = 3;
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.eItem_end)
        {
            id = 7;
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.e03_avatarCard)
        {// eItem_endと同じ
            id = 7;
        }

        return id;
    }

    /// 動画視聴の倍率アップ値の抽出
    private double GetMovieValue(int movie_id)
    {
        // Narrows the movie list to this event and then to the given movie id.
        List<EventMovie> alleve = m_event.eventMovieList.FindAll(
                                                i =>
                                                {
                                                return i.eventId == m_event.id;
                                                }
                                                );

        EventMovie eve = alleve.Find(
                                        i =>
                                        {
                                        return i.movieId == movie_id;
                                        }
                                    );

        // A match sets m_movie_flg and returns its multiplier; otherwise the flag is cleared and
        // the rate is 1.0.
        if (eve != null)
        {
            m_movie_flg = true;
            return eve.eventItemCorrect;
        }

        m_movie_flg = false;
        return (double)1.0f;

    }

    /// 指定ポイントより大きいインデックスの報酬内容を取り出す
    private int GetRewardIndex()
    {
        for (int i = 0; i < m_reward_data_list.Length; i++)
        {
            // Finds the first threshold strictly above the previous total; for example, with
            // thresholds 100, 300 and 500 and 300 held, the result is index 2.
            if (m_reward_data_list[i].point > m_my_prev_point)
            {
                return i;
            }
        }

        // With no threshold above the total, all rewards count as taken and the index stays 0.
        m_reward_max = true;
        return 0;
    }

    /// 終了情報を渡す.
    public bool GetAllEnd()
    {
        if (m_mode != (int)eCalcState.end)
            return false;

        // 終了.
        return true;
    }

    /// アバターの色情報を指定する
    private int GetHeartColorNo(Card card)
    {
        // シェアバターの場合は常に固定の石を指定
        if (card.cardAvatarMemberList.Count > 1)
            return 6;

        // Reads the first member of the list, so the card must have at least one avatar member
        // when it reaches this line.
        return PelsanexRewardListChanger.GetAvatarColorNo(card.cardAvatarMemberList[0].avatarMemberId, card.rare);
    }

    /// アバターの色情報を指定する
    private int GetHeartColorNo(AvatarParts parts)
    {
        return PelsanexRewardListChanger.GetAvatarColorNo(parts.avatarMemberId, parts.rare);
    }

    /// 効果音制御用インスタンス登録.
    public void SetAudioManager(prironor.audio.BelvevexAudioManager manager, TortezaAudioClipTbl clip_tbl)
    {
        // SE再生用AudioManager取得
        m_audio_manager = manager;
        // The same audio instances are forwarded to the result window.
        m_audio_clip_tbl = clip_tbl;
        m_result_obj.SetAudioManager(m_audio_manager, m_audio_clip_tbl);
    }

    /// カードのロードリスト作成
    private void SetLoadCard()
    {
        int i;

        // The points held are the quantity of the user's item matching the event's point item, or
        // 0 when the user does not have that item.
        int have_point = 0;

        UserItem gem = TortezaMenuData.UserItemList.Find(
                                            item =>
                                            {
                                            return item.itemId == m_event.pointItemId;
                                            }
                                            );

        if (gem != null)
        {
            have_point = gem.quantity;
        }

        if (!m_reward_max)
        {
            // Starting at the current index, sprites are requested for each reward whose threshold
            // the held points already cover.
            for (i = m_reward_index; i < m_reward_data_list.Length; i++)
            {
                if (m_reward_data_list[i].point <= have_point)
                {
                    {
                        if (m_reward_data_list[i].visual > 0)
                        {
                            if (m_reward_data_list[i].avatar)
                            {
                                // The returned sprites are discarded; these calls are made for
                                // their effect on the lists, whose GetEndLoad flags FlowCtrl waits
                                // on.
                                m_parts_tex_list.GetIdToSprite(m_reward_data_list[i].visual);
                            }
                            else
                            {
                                m_card_tex_list.GetCardSprite(m_reward_data_list[i].visual, false);
                            }
                        }
                    }
                }
                else
                {
                    // Thresholds ascend, so the first reward the held points do not cover ends the
                    // scan.
                    break;
                }
            }
        }
    }

    /// カウント処理の変動値の計算
    private int CountNumCalc(int max)
    {
        int num = 1;

        // Only the magnitude of the input matters.
        if (max < 0)
        {
            max *= -1;
        }

        // Step by magnitude: up to 10 gives 1, up to 199 gives 10, up to 1999 gives 100, up to
        // 19999 gives 1000, up to 1999999 gives 10000, and anything larger gives 100000. For
        // example, 350 gives 100, so the total counter reaches its clamp in 4 frames.
        if (max > 10 && max < 200)
        {
            num = 10;
        }
        else if (max >= 200 && max < 2000)
        {
            num = 100;
        }
        else if (max >= 2000 && max < 20000)
        {
            num = 1000;
        }
        else if (max >= 20000 && max < 200000)
        {
            num = 10000;
        }
        else if (max >= 200000 && max < 2000000)
        {
            num = 10000;
        }
        else if (max >= 2000000)
        {
            num = 100000;
        }

        return num;
    }

    /// カウント処理の変動値の計算
    private int CountNumCalc02(int nextRewardsPoint)
    {
        int num = 1;

        // One fifth of the input, with a minimum of 1; for example, 180 gives 36, 3 gives 1, and
        // zero or negative input also gives 1.
        int tmp = nextRewardsPoint / C_POINTDOWN_RATE;
        if (tmp <= 0)
        {
            tmp = 1;
        }
        num = tmp;

        return num;
    }
}
