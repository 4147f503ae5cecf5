/*
 * Shows the result of one bingo event mission as a per-frame state machine. Calc drives the outer
 * phases: open animation, texture wait, effect sequence, touch wait and close. EffectCalc drives
 * the inner effect steps. Init builds the sheet, cell and reward data from the responses stored by
 * InitSetEventData. It keeps the line states from before this result in m_bingoArr_line_old and
 * the states after it in m_bingoArr_line. The effect steps play a reach or bingo animation for
 * each slot where the two arrays differ, and an all-bingo animation once all 12 slots are bingo,
 * while the owner polls the IsBingoRusult methods to follow progress.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PelsanexFlowEventBingoResult : MonoBehaviour
{

    //システム定数
	const int C_BINGO_LINE_CELL_NUM = 5;			//ビンゴ一列のマス数
	/// <summary>
	/// Four cells, one short of a full line of five.
	/// </summary>
	const int C_REACH_CELL_NUM = ( C_BINGO_LINE_CELL_NUM -1 );		//リーチ時のビンゴ済みのマス数
	const int C_BINGO_CELL_POS_NUM = 25;

	/// <summary>
	/// Cell count used for the sheet data and the visuals; each mission list from the response must
	/// hold at least this many entries.
	/// </summary>
	const int C_BINGO_CELL_OBJ_NUM = 24;//ビンゴのマス数（見た目用
	const int C_BINGO_LINE_FREE_CELL = 2;
	const int C_BINGO_FREE_CELL_NO = 12;
	/// <summary>
	/// Number of line slots; GetLineType returns indices 0 to 11 inside this range, and all-bingo
	/// means every slot is eBingo.
	/// </summary>
	const int C_LINE_TYPE_NUM = 12;

    /// <summary>
    /// Seconds a text banner stays fully open before it is closed.
    /// </summary>
    const float C_EFF_MODE_TIME_TEXT_WAIT = 0.5f;
    const float C_EFF_MODE_TIME_CELL_WAIT = 0.5f;
    /// <summary>
    /// Seconds CardLoadingWait waits for the texture lists before carrying on anyway.
    /// </summary>
    const float C_CALC_CARD_LOAD_WAIT_TIME = 10.0f;

    //システムデータ
    public CguiBase m_in_out_gui;
    /// <summary>
    /// Indexed by eCtrlGuiId, so it needs at least eGui_num entries; index 0 must carry the bingo
    /// sheet component.
    /// </summary>
    public CguiBase[] m_in_ctrl_gui;
    protected int[] m_next_tbl;
    /// <summary>
    /// Reward popup; its Calc is called each frame while a reward state waits on it.
    /// </summary>
    public PelsanexCommonGetIn m_result_obj;
	public Transform m_card_trans;
	public GameObject m_mission_exp_obj;
	private PelsanexBingoSheetGui m_bingo_sheet_gui;
	private PelsanexBingoMissionExpObjct m_mission_exp;
    /// <summary>
    /// Outer phases, which Calc runs in declaration order from eInit to eEnd.
    /// </summary>
    public enum eCalcStat
    {
        eInit = 0,
        eOpen,
        eOpenWait,
        eCardWait,
        eCalc,
        eTouchWaitOpen,
        eTouchWait,
        eClose,
        eCloseWait,
        eEnd,
    }
    /// <summary>
    /// The state changes only through m_calc_stat, inside this class.
    /// </summary>
    public eCalcStat CalcStat
    {
        get { return m_calc_stat; }
        private set { }
    }
    /// <summary>
    /// True when the played mission gives a first reward shown in this result; forced false once
    /// the event has ended.
    /// </summary>
    private bool m_item_get;
    /// <summary>
    /// Set from fallFlg; true shows the fail banner and leaves the line states unchanged, so no
    /// line animation plays.
    /// </summary>
    private bool m_mission_fail;
    /// <summary>
    /// True when the sheet was already all bingo before this result, or once the all-bingo banner
    /// has started, so that banner plays at most once.
    /// </summary>
    private bool m_allBingo_anim;
    /// <summary>
    /// Index into m_in_ctrl_gui of a banner whose close must finish before checking goes on, or -1
    /// when there is none.
    /// </summary>
    private int m_play_textGui_idx;

    /// <summary>
    /// Steps of EffectCalc; eStat_open is held until the open animation ends and IsInAnimePlaying
    /// moves it to eStat_stay.
    /// </summary>
    private enum eEffectModeStat
    {
        eStat_open=0,
        eStat_stay,
        eStat_fail,
        eStat_success01,
        eStat_success01_time,
        eStat_success01_wait,
        eStat_success02,
        eStat_success02_wait,
        eStat_success02_time,
        eStat_get_anim_wait,
        eStat_check,
        eStat_reach_line,
        eStat_reach,
        eStat_reach_time,
        eStat_reach_wait,
        eStat_bingo_line,
        eStat_bingo,
        eStat_bingo_wait,
        eStat_bingo_wait2,
        eStat_allBingo,
        eStat_allBingo_wait,
        eStat_allBingo_wait_noget,
        eStat_getResilt,
        eStat_end,
        eStatNum,
    };

    //ビンゴ情報
    struct sSheetInfo
    {
        /// <summary>
        /// One entry per visual cell, C_BINGO_CELL_OBJ_NUM long, filled in InitDataSet.
        /// </summary>
        public sCellInfo[] cell_info;
        public int sheet_no;
        public int sheet_color_no;
        public int selectPos;
        /// <summary>
        /// True when the played mission is the cell's second mission (orderNo 2), which switches
        /// the explanation to the special text.
        /// </summary>
        public bool sp;
        /// <summary>
        /// Indexed by the slot from GetLineType; slots with no reward keep default values.
        /// </summary>
        public sRewardInto[] line_reward;
        public sRewardInto all_reward;
    }
    struct sCellInfo
    {
        public int posNo;
        public int visualNo;
        /// <summary>
        /// Ids of the orderNo 1 and orderNo 2 missions at the same position; a match on either one
        /// selects or clears the cell.
        /// </summary>
        public long missinoId;
        public long missinoId2;
        public string text_nomal;
        public string text_spcial;
        public bool clear;
        public bool item;
        public sRewardInto reward;
    }
    struct sRewardInto
    {
        /// <summary>
        /// Icon type from GetIconType; 7 means a card or avatar sprite is shown.
        /// </summary>
        public int type;
        public int num;
        public int id;
        /// <summary>
        /// Sprite id; equal to the reward id, or one less for eItem_end rewards.
        /// </summary>
        public int visual;
        /// <summary>
        /// Picks the avatar parts list instead of the card list for the sprite.
        /// </summary>
        public bool avatar;
    }
    private sSheetInfo m_sheet_info;

    //状態管理
    enum eBingoLineStat
    {
        eNon=0,
        eReach,
        eBingo,
    };

    /// <summary>
    /// Line states after this result, compared with m_bingoArr_line_old to find lines that still
    /// need an animation.
    /// </summary>
    private eBingoLineStat[] m_bingoArr_line;
    /// <summary>
    /// Line states before this result; each pass of eStat_check copies one changed slot here until
    /// both arrays match.
    /// </summary>
    private eBingoLineStat[] m_bingoArr_line_old;

    /// <summary>
    /// Slot found by IsBingoAnimeCheck; the reach and bingo steps that follow use it, and so does
    /// the line reward lookup.
    /// </summary>
    private int m_check_line_idx;

    enum eCtrlGuiId
    {
        eGui_sheet=0,
        eGui_text_clear,
        eGui_text_fail,
        eGui_text_reach,
        eGui_text_bingo,
        eGui_text_allBingo,
        eGui_num,
    };

    eCalcStat m_calc_stat;
    eEffectModeStat m_eff_mode_stat;
    /// <summary>
    /// State held before the most recent change, recorded at the end of EffectCalc.
    /// </summary>
    eEffectModeStat m_eff_mode_stat_old;

    //カードテクスチャリストアセット
    TortezaCardList m_card_tex_list;
    /// <summary>
    /// Avatar parts textures; InitRewardInfoSet requests sprites from here early so they can load
    /// before the popup opens.
    /// </summary>
    TortezaCardList m_parts_tex_list;

    //オーディオ
	prironor.audio.BelvevexAudioManager m_audio_manager;
	TortezaAudioClipTbl m_audio_clip_tbl;


    //処理データ
    qualanex.response.AreaResponse m_area_res;
    qualanex.response.EventResponse m_event;
    qualanex.response.AreaResponse m_mission_res;
    /// <summary>
    /// Mission just played; the cell holding it becomes m_select_cell_idx.
    /// </summary>
    long m_mission_id;
    int m_select_cell_idx;
    /// <summary>
    /// Compared with each area's orderNo to pick the sheet.
    /// </summary>
    int m_bingo_id;
    /// <summary>
    /// When true, no reward is shown: the cell item is cleared, and the bingo and all-bingo banners
    /// close without a popup.
    /// </summary>
    bool m_event_end;
    GameObject m_canvas;

    //タイマー
    float m_calc_stat_timer;
    float m_eff_mode_timer;


    //処理メソッド
    public void InitSetEventData( qualanex.response.AreaResponse areaRes,qualanex.response.EventResponse eve, qualanex.response.AreaResponse missionData, long missionId,
    int bingoId, bool fallFlg, bool endFlg,GameObject canvas)
    {
        // Only stores the inputs and rewinds to eInit; Init reads them on the next Calc.
        m_area_res = areaRes;
        m_event = eve;
        m_mission_id = missionId;
        m_mission_fail = fallFlg;
        m_bingo_id = bingoId;
        m_event_end = endFlg;
        m_canvas = canvas;
        m_mission_res = missionData;
        m_calc_stat = eCalcStat.eInit;
    }
    /// <summary>
    /// Advances one step per call and is meant to be called every frame. eOpen, eTouchWaitOpen and
    /// eClose each last for a single call, so the queries for those states are true for one frame
    /// only.
    /// </summary>
    public void Calc()
    {
        switch(m_calc_stat)
        {
            case eCalcStat.eInit:
               // Init itself moves the state on to eOpen.
               Init();
                break;
            case eCalcStat.eOpen:
                InAnimeStartCalc();
                m_calc_stat = eCalcStat.eOpenWait;
                break;
            case eCalcStat.eOpenWait:
                if(IsInAnimePlaying()==false)
                {
                  m_calc_stat = eCalcStat.eCardWait;
                }
                break;
            case eCalcStat.eCardWait:
                // Moves on to eCalc when the textures are ready or the wait time runs out.
                CardLoadingWait();
                break;
            case eCalcStat.eCalc:
                EffectCalc();
                break;
            case eCalcStat.eTouchWaitOpen:
                m_calc_stat = eCalcStat.eTouchWait;
                break;
            case eCalcStat.eTouchWait:
                EffEndAfterTouchWait();
                break;
            case eCalcStat.eClose:
                OutAnimeStartCalc();
                m_calc_stat = eCalcStat.eCloseWait;
                break;
            case eCalcStat.eCloseWait:
                if (IsOutAnimePlaying() == false)
                {
                    m_calc_stat = eCalcStat.eEnd;
                }
                break;
            default:

                break;
        }

    }
    /// <summary>
    /// Must be called before the first Calc, because Init passes these on to the sheet and the
    /// reward popup.
    /// </summary>
    public void SetAudioManager( prironor.audio.BelvevexAudioManager mgr, TortezaAudioClipTbl tbl )
    {
        m_audio_manager = mgr;
        m_audio_clip_tbl = tbl;
    }
    //アニメーション開始
    private void InAnimeStartCalc()
    {
        m_in_out_gui.Open();
        // The loop runs once and opens only the sheet control at index 0; EffectCalc opens the
        // text banners later.
        for (int i = 0; i <= 0; i++)
        {
            m_in_ctrl_gui[i].Open();

        }
		// Fills the sheet visuals from the m_sheet_info built during Init.
		OpenInit ();
    }

	//開始アニメーション再生中か？
    private bool IsInAnimePlaying()
    {
        bool ret = true;
        if (m_in_out_gui.IsOpenPlaying() == false)
        {
            // Side effect: once the open animation has finished, the effect sequence starts from
            // eStat_stay.
            m_eff_mode_stat =  eEffectModeStat.eStat_stay;
            ret = false;
        }
        return ret;
    }
    //終了アニメーション開始
    private void OutAnimeStartCalc()
    {
        m_in_out_gui.Close();
    }
    //終了アニメーション再生中か？
    private bool IsOutAnimePlaying()
    {
        bool ret = true;
        if (m_in_out_gui.IsClosePlaying() == false)
        {
            ret = false;
        }
        return ret;

    }
    //一定時間より長かったらロードしきれなかったカードがいたので
    //そのカードはせあを表示してアニメーションを実行をさせる
    private void CardLoadingWait()
    {
        // Both the card list and the avatar parts list must finish loading. For example, if
        // loading is still running after 10 seconds of summed deltaTime, the state advances
        // anyway.
        if (true == m_card_tex_list.GetEndLoad() && true == m_parts_tex_list.GetEndLoad())
        {
            m_calc_stat = eCalcStat.eCalc;
        }
        else
        {
            m_calc_stat_timer += Time.deltaTime;
            if (m_calc_stat_timer >= C_CALC_CARD_LOAD_WAIT_TIME)
            {
                m_calc_stat = eCalcStat.eCalc;
            }
        }

    }
    //演出処理
    private void EffectCalc()
    {
        // Kept so that m_eff_mode_stat_old can be recorded if this call changes the state.
        eEffectModeStat pre_stat = m_eff_mode_stat;
        switch (m_eff_mode_stat)
        {
            case eEffectModeStat.eStat_stay:

                // If the sheet was already all bingo there is nothing left to show, so the clear
                // banner is skipped as well.
                if (m_allBingo_anim)
                {//既にオールビンゴアニメが演出済みなら終わり
                    m_eff_mode_stat = eEffectModeStat.eStat_end;
                }
                //victory 
                else if (m_mission_fail==false)
                {
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_mission_clear), false);
                    m_in_ctrl_gui[(int)eCtrlGuiId.eGui_text_clear].Open();
                    m_eff_mode_stat = eEffectModeStat.eStat_success01;
                }
                else//defeat
                {
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_failed), false);
                    m_in_ctrl_gui[(int)eCtrlGuiId.eGui_text_fail].Open();
                    m_eff_mode_stat = eEffectModeStat.eStat_fail;
                }
                break;
            case eEffectModeStat.eStat_fail:
                if (m_in_ctrl_gui[(int)eCtrlGuiId.eGui_text_fail].IsOpenPlaying() == false)
                {
                    m_eff_mode_stat = eEffectModeStat.eStat_end;
                }
                break;
            case eEffectModeStat.eStat_success01:
                if (m_in_ctrl_gui[(int)eCtrlGuiId.eGui_text_clear].IsOpenPlaying() == false)
                {
                    m_eff_mode_stat = eEffectModeStat.eStat_success01_time;
                    m_eff_mode_timer = 0.0f;
                }
                break;
            case eEffectModeStat.eStat_success01_time:
                m_eff_mode_timer += Time.deltaTime;
                if (m_eff_mode_timer >= C_EFF_MODE_TIME_TEXT_WAIT)
                {
                    m_in_ctrl_gui[(int)eCtrlGuiId.eGui_text_clear].Close();
                    m_eff_mode_stat = eEffectModeStat.eStat_success01_wait;
                    m_eff_mode_timer = 0.0f;

                }
                break;
            case eEffectModeStat.eStat_success01_wait:
                if (m_in_ctrl_gui[(int)eCtrlGuiId.eGui_text_clear].IsClosePlaying() == false)
                {
                    m_eff_mode_stat = eEffectModeStat.eStat_success02;
                }
                break;
            case eEffectModeStat.eStat_success02:
                // Plays the result on the selected cell, with the item effect when m_item_get is
                // set.
                m_bingo_sheet_gui.PlayResultAnim(m_select_cell_idx, m_item_get);
                m_eff_mode_stat = eEffectModeStat.eStat_success02_wait;
                break;
            case eEffectModeStat.eStat_success02_wait:
                if (m_bingo_sheet_gui.IsPlayResultAnim() == false)
                {
                    m_eff_mode_stat = eEffectModeStat.eStat_success02_time;
                }
                break;
            case eEffectModeStat.eStat_success02_time:
                m_eff_mode_timer += Time.deltaTime;
                if (m_eff_mode_timer >= C_EFF_MODE_TIME_CELL_WAIT)
                {
                    // Title 2 is the cell reward popup; the line and all-bingo rewards below use
                    // titles 3 and 4.
                    if (m_item_get)
                    {
                        GetResultOpen(2, m_sheet_info.cell_info[m_select_cell_idx].reward.type, m_sheet_info.cell_info[m_select_cell_idx].reward.num,m_sheet_info.cell_info[m_select_cell_idx].reward.visual,
						m_sheet_info.cell_info[m_select_cell_idx].reward.avatar);
                        // -1 tells eStat_get_anim_wait that there is no banner to wait for.
                        m_play_textGui_idx = -1;
                        m_eff_mode_stat = eEffectModeStat.eStat_get_anim_wait;
                    }
                    else
                    {
                        m_eff_mode_stat = eEffectModeStat.eStat_check;
                    }
                    m_eff_mode_timer = 0.0f;
                }
                break;
            case eEffectModeStat.eStat_get_anim_wait:
                // The popup is stepped here so its animation keeps running while this state waits
                // on it.
                m_result_obj.Calc();
                
                //ここまでしかリザルトの待ちは作っていないので、それ以外は次のものを開く
                if (m_result_obj.IsResultClose()==false)
                {
                    // Only the all-bingo path sets an index above zero; in that case the check
                    // waits for that banner to finish closing.
                    if(m_play_textGui_idx>0)
                    {
                        //代わりにアニメーションが終わっているかをチェック

                        //終わっていたら次をチェック

                        if (m_in_ctrl_gui[m_play_textGui_idx].IsClosePlaying() == false)
                        {
                            m_eff_mode_stat = eEffectModeStat.eStat_check;
                            m_play_textGui_idx = -1;

                        }
                    }
                    else
                    {
                        m_eff_mode_stat = eEffectModeStat.eStat_check;
                        m_play_textGui_idx = -1;
                    }
                }
                break;
            case eEffectModeStat.eStat_check:
                // Finds the lowest slot whose state changed. For example, old slot 5 eNon and new
                // slot 5 eReach opens the reach line for slot 5; after the copy, the next pass
                // looks for a later differing slot until none is left.
                if (IsBingoAnimeCheck())
                {
                    if (m_bingoArr_line[m_check_line_idx] == eBingoLineStat.eReach)
                    {
                        m_bingo_sheet_gui.OpenReachLine((PelsanexBingoSheetGui.eBingoLineId) m_check_line_idx);
                        m_eff_mode_stat = eEffectModeStat.eStat_reach_line;
                    }
                    else
                    {
                        // InitDataSet only writes eBingo or eReach over the old states, so a
                        // difference that is not a reach is a new bingo.
                        m_bingo_sheet_gui.OpenBingoLine((PelsanexBingoSheetGui.eBingoLineId)m_check_line_idx);
                        m_eff_mode_stat = eEffectModeStat.eStat_bingo_line;
                    }

                    // Marks the slot as shown so that IsBingoAnimeCheck moves past it.
                    m_bingoArr_line_old[m_check_line_idx] = m_bingoArr_line[m_check_line_idx];
                }
                else
                {
                    // Default exit; the all-bingo step replaces it only when every slot is bingo
                    // and the banner has not yet played.
                    m_eff_mode_stat = eEffectModeStat.eStat_end;
                    if (IsAllBingoCheck(m_bingoArr_line))
                    {
                        if (m_allBingo_anim == false)
                        {
                            m_in_ctrl_gui[(int)eCtrlGuiId.eGui_text_allBingo].Open();
                            m_eff_mode_stat = eEffectModeStat.eStat_allBingo;

							m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.gacha_result_super), false);

                        }
                    }
                }

                break;
            case eEffectModeStat.eStat_reach_line:
                if (m_bingo_sheet_gui.IsOpenReachLine() == false)
                {
                    m_in_ctrl_gui[(int)eCtrlGuiId.eGui_text_reach].Open();
                    m_eff_mode_stat = eEffectModeStat.eStat_reach;
                }

                break;
            case eEffectModeStat.eStat_reach:
                if (m_in_ctrl_gui[(int)eCtrlGuiId.eGui_text_reach].IsOpenPlaying() == false)
                {
                    m_eff_mode_stat = eEffectModeStat.eStat_reach_time;
                    m_eff_mode_timer = 0.0f;

				
                }

                break;
            case eEffectModeStat.eStat_reach_time:
                m_eff_mode_timer += Time.deltaTime;
                if (m_eff_mode_timer >= C_EFF_MODE_TIME_TEXT_WAIT)
                {
                    m_bingo_sheet_gui.CloseReachLine();
                    m_in_ctrl_gui[(int)eCtrlGuiId.eGui_text_reach].Close();
                    m_eff_mode_stat = eEffectModeStat.eStat_reach_wait;
                    m_eff_mode_timer = 0.0f;

                }

                break;
            case eEffectModeStat.eStat_reach_wait:
                // Both the line close and the banner close must finish before the next check.
                if (m_bingo_sheet_gui.IsCloseReachLine() == false && m_in_ctrl_gui[(int)eCtrlGuiId.eGui_text_reach].IsClosePlaying() == false)
                {
                    m_eff_mode_stat = eEffectModeStat.eStat_check;
                }

                break;
            case eEffectModeStat.eStat_bingo_line:

                if (m_bingo_sheet_gui.IsOpenBingoLine() == false)
                {

                    m_in_ctrl_gui[(int)eCtrlGuiId.eGui_text_bingo].Open();
                    m_eff_mode_stat = eEffectModeStat.eStat_bingo;

                }

                break;
            case eEffectModeStat.eStat_bingo:
                if (m_in_ctrl_gui[(int)eCtrlGuiId.eGui_text_bingo].IsOpenPlaying() == false)
                {
                    // When the event has ended, no reward popup is shown and the line and banner
                    // close at once.
                    if (m_event_end == false)
                    {
                        GetResultOpen(3, m_sheet_info.line_reward[m_check_line_idx].type, m_sheet_info.line_reward[m_check_line_idx].num, m_sheet_info.line_reward[m_check_line_idx].visual,
						m_sheet_info.line_reward[m_check_line_idx].avatar);
                        m_eff_mode_stat = eEffectModeStat.eStat_bingo_wait;
                    }
                    else
                    {
                        m_bingo_sheet_gui.CloseBingoLine();
                        m_in_ctrl_gui[(int)eCtrlGuiId.eGui_text_bingo].Close();
                        m_eff_mode_stat = eEffectModeStat.eStat_bingo_wait2;
                    }
                }

                break;
            case eEffectModeStat.eStat_bingo_wait:
                m_result_obj.Calc();
                // The line and banner close as soon as the popup starts closing, so the animations
                // run together.
                if (m_result_obj.IsResultCloseStart())
                {
                    m_bingo_sheet_gui.CloseBingoLine();
                    m_in_ctrl_gui[(int)eCtrlGuiId.eGui_text_bingo].Close();
                    m_eff_mode_stat = eEffectModeStat.eStat_bingo_wait2;
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

                }

                break;
            case eEffectModeStat.eStat_bingo_wait2:
                // The popup keeps being stepped so its close animation can finish.
                m_result_obj.Calc();
                if (m_in_ctrl_gui[(int)eCtrlGuiId.eGui_text_bingo].IsClosePlaying() == false && m_bingo_sheet_gui.IsCloseBingoLine() == false)

                {
                    m_eff_mode_stat = eEffectModeStat.eStat_check;
                }

                break;
            case eEffectModeStat.eStat_allBingo:
                // Set on entry so that a later check cannot start the all-bingo banner again.
                m_allBingo_anim = true;
                if (m_in_ctrl_gui[(int)eCtrlGuiId.eGui_text_allBingo].IsOpenPlaying() == false)
                {
                    if (m_event_end == false)
                    {
                        GetResultOpen(4, m_sheet_info.all_reward.type, m_sheet_info.all_reward.num, m_sheet_info.all_reward.visual,
						m_sheet_info.all_reward.avatar);
                        m_eff_mode_stat = eEffectModeStat.eStat_allBingo_wait;
                    }
                    else
                    {
                        m_in_ctrl_gui[(int)eCtrlGuiId.eGui_text_allBingo].Close();
                        m_play_textGui_idx = (int)eCtrlGuiId.eGui_text_allBingo;
                        m_eff_mode_stat = eEffectModeStat.eStat_allBingo_wait_noget;
                    }
                }

                break;

            case eEffectModeStat.eStat_allBingo_wait:
                m_result_obj.Calc();
                if (m_result_obj.IsResultCloseStart())
                {
                    m_in_ctrl_gui[(int)eCtrlGuiId.eGui_text_allBingo].Close();
                    m_play_textGui_idx = (int)eCtrlGuiId.eGui_text_allBingo;
                    // Goes through eStat_get_anim_wait, which waits for the popup and then for
                    // this banner to close.
                    m_eff_mode_stat = eEffectModeStat.eStat_get_anim_wait;
                }

                break;
            case eEffectModeStat.eStat_allBingo_wait_noget:
                // The index is the all-bingo banner, which is above zero, so this waits for its
                // close; the check after it finds no differing slot and ends.
                if (m_play_textGui_idx > 0)
                {
                    if (m_in_ctrl_gui[m_play_textGui_idx].IsClosePlaying() == false)
                    {
                        m_eff_mode_stat = eEffectModeStat.eStat_check;
                        m_play_textGui_idx = -1;
                    }
                }
                break;
            case eEffectModeStat.eStat_end:
                // Hands control back to Calc, which then waits for a touch.
                m_calc_stat = eCalcStat.eTouchWaitOpen; 
                break;
           default:

                break;
        }

        if(pre_stat!=m_eff_mode_stat)
        {
            // Records the old state only on a real change, so it keeps pointing at the step before
            // the current one.
            m_eff_mode_stat_old = pre_stat;
        }
    }
    //タッチ待ち
    private void EffEndAfterTouchWait()
    {
        // Only a press on this frame ends the wait.
        if (Input.GetMouseButtonDown(0))
        {
            m_calc_stat = eCalcStat.eClose;
        }
    }

    //リザルトか？
    public bool IsBingoRusultTouchOpen()
    {
        // True only during the single Calc call spent in eTouchWaitOpen.
        bool ret = false;
        if(m_calc_stat == eCalcStat.eTouchWaitOpen)
        {
            ret = true;
        }
        return ret;
    }
    //リザルトが閉じるか？
    public bool IsBingoRusultClose()
    {
        bool ret = false;
        if (m_calc_stat == eCalcStat.eClose)
        {
            ret = true;
        }
        return ret;

    }
    //終わったか？
    public bool IsBingoRusultEnd()
    {
        bool ret = false;
        if (m_calc_stat == eCalcStat.eEnd)
        {
            ret = true;
        }
        return ret;

    }
    //初期化	データは外部から入れられる。いわばデータ更新するという演出をこれからさせていくので
    //変更前のを記録をしておく
    private void Init()
    {
        // The sheet control at index 0 must carry PelsanexBingoSheetGui, and the result flag
        // switches it to result display.
        m_bingo_sheet_gui = m_in_ctrl_gui[(int)eCtrlGuiId.eGui_sheet].GetComponent<PelsanexBingoSheetGui>();
        m_bingo_sheet_gui.m_result_flg = true;
        m_bingo_sheet_gui.SetAudioManager( m_audio_manager, m_audio_clip_tbl );
		m_result_obj.Init ();
		m_result_obj.SetAudioManager (m_audio_manager, m_audio_clip_tbl);
		m_mission_exp = m_mission_exp_obj.GetComponent<PelsanexBingoMissionExpObjct> ();
		m_mission_exp.Init (m_canvas, true);

        // Both arrays start at eNon; InitDataSet fills them from the responses.
        m_bingoArr_line = new eBingoLineStat[C_LINE_TYPE_NUM];
        m_bingoArr_line_old = new eBingoLineStat[C_LINE_TYPE_NUM];
        for (int i=0;i< C_LINE_TYPE_NUM;i++)
        {
            m_bingoArr_line[i] = eBingoLineStat.eNon;
            m_bingoArr_line_old[i] = eBingoLineStat.eNon;
        }
        // The texture lists are fetched before InitDataSet, because InitRewardInfoSet requests
        // sprites from them.
        m_card_tex_list = TortezaCardListAsset.GetCardList();
        m_parts_tex_list = TortezaCardListAsset.GetAvatarCardList();
        InitDataSet();

        // eStat_open keeps EffectCalc idle until IsInAnimePlaying switches it to eStat_stay.
        m_eff_mode_stat = eEffectModeStat.eStat_open;
        m_calc_stat = eCalcStat.eOpen;
        m_eff_mode_timer = 0.0f;
        m_calc_stat_timer = 0.0f;
    }
    private void OpenInit()
    {
        int i;
        int sheet = m_sheet_info.sheet_color_no;

        m_bingo_sheet_gui.SetColor(sheet);
        m_bingo_sheet_gui.SetSheetNo(m_sheet_info.sheet_no);
		// The sheet is reset and then given each cell's mission number and clear flag. When the
		// mission succeeded, the played cell shows as not cleared, because InitDataSet cleared its
		// flag.
		m_bingo_sheet_gui.SheetReset (false, false, m_select_cell_idx);
        for (i = 0; i < C_BINGO_CELL_OBJ_NUM; i++)
        {
            //位置は固定
			m_bingo_sheet_gui.SetMissonNo (i, (int)m_sheet_info.cell_info [i].visualNo);
			m_bingo_sheet_gui.SetClear(i,m_sheet_info.cell_info[i].clear);
        }
		m_bingo_sheet_gui.SetSelectIdx (m_select_cell_idx, false);
        m_bingo_sheet_gui.InitLine();


		bool sp_mode = m_sheet_info.sp;
        
        m_mission_exp.SetSpsialTextEnable(sp_mode);

        // The explanation shows the played cell's number and either its normal or its special
        // text, as chosen by sp.
        m_mission_exp.SetMissonNumber(m_sheet_info.cell_info[m_select_cell_idx].visualNo);

        if (sp_mode == false)
        {
            m_mission_exp.SetMissonExp(m_sheet_info.cell_info[m_select_cell_idx].text_nomal);
        }
        else
        {
            m_mission_exp.SetMissonExp(m_sheet_info.cell_info[m_select_cell_idx].text_spcial);
        }
    }

    //リーチかビンゴがなっていたらtrueを返す
    private bool IsBingoAnimeCheck()
    {
        // Stops at the first differing slot, so changed lines are shown in ascending slot order.
        bool ret = false;
        for(int i = 0; i < C_LINE_TYPE_NUM; i++)
        {
            if (m_bingoArr_line[i] != m_bingoArr_line_old[i])
            {
                m_check_line_idx = i;
                ret = true;
                break;
            }
        }
        return ret;
    }
    //全ラインでビンゴが成立していたらtrue
    private bool IsAllBingoCheck(eBingoLineStat[] lineArr)
    {
        bool ret = false;
        int i;
        int num = 0;
        for (i = 0; i < C_LINE_TYPE_NUM; i++)
        {
            if (lineArr[i] == eBingoLineStat.eBingo)
            {
                num++;
            }
        }

        // All 12 slots must be eBingo; with 11 it stays false.
        if (num >= C_LINE_TYPE_NUM)
        {
            ret = true;
        }
        return ret;
    }
    private void GetResultOpen(int title, int type, int num,int cardId,bool avatar)
    {
        // Types other than 7 open the popup without a sprite.
        if (type != 7)
        {
            m_result_obj.Open(title, type, num, null);
        }
        else
        {
            if (avatar == false)
            {
				// Card sprites are shown through m_card_trans at 2.5 times scale on x and y.
				m_card_trans.localScale = new Vector3(2.5f, 2.5f, 1.0f);
                m_result_obj.Open(title, type, num, m_card_tex_list.GetCardSprite(cardId, false));
            }
            else
            {
				m_card_trans.localScale = new Vector3(2.5f, 2.5f, 1.0f);
                m_result_obj.Open(title, type, num, m_parts_tex_list.GetIdToSprite(cardId));
            }
        }

		// The reward sound plays for every popup, whatever its type.
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.gacha_result), false);
    }




    //データセットメソッド
    private void InitDataSet()
    {

        int i, j, k, l;
        int count = 0;
        int num = 0;
        // Builds m_sheet_info and both line arrays from the event, area and mission responses.
        List<qualanex.entity.Area> list = m_event.areaList;
        num = list.Count;
        // With no areas, nothing is filled and m_sheet_info stays at its default values.
        if (num <= 0)
        {
            Debug.Log("no bingo sheet !");
            return;
        }

		// Sorted by orderNo in ascending order; the loop below uses only the area whose orderNo
		// equals m_bingo_id.
		list.Sort((Comparison<qualanex.entity.Area>)((aa, bb) => {return aa.orderNo-bb.orderNo;})//orderNo 昇順ソート（小さい順）
		);

        m_item_get = false;
		m_sheet_info.selectPos = m_select_cell_idx;
        m_sheet_info.sp = false;


        for (i = 0; i < num; i++)
        {
            if (m_bingo_id != (long)list[i].orderNo)
            {
                continue;
            }


            m_sheet_info.sheet_no = (int)list[i].bingo.no;
            m_sheet_info.sheet_color_no = (int)list[i].bingo.color;
            // Only the first reward of each list is used, for the all-bingo reward and for each
            // line.
            if (list[i].bingo.bingoCompRewardList != null)
            {
                if (list[i].bingo.bingoCompRewardList.Count > 0)
                {
                    m_sheet_info.all_reward = InitRewardInfoSet(m_sheet_info.all_reward,list[i].bingo.bingoCompRewardList[0]);
                }
            }
            m_sheet_info.line_reward = new sRewardInto[C_LINE_TYPE_NUM];
            if (list[i].bingo.bingoLineList != null)
            {
                if (list[i].bingo.bingoLineList.Count > 0)
                {
                    list[i].bingo.bingoLineList.Sort((Comparison<qualanex.entity.BingoLine>)((aa, bb) => {return aa.bingoLineType - bb.bingoLineType; }     )
                    );

                    for (j = 0; j < list[i].bingo.bingoLineList.Count; j++)
                    {
                        if (list[i].bingo.bingoLineList[j].rewardList == null)
                        {
                            continue;
                        }
                        if (list[i].bingo.bingoLineList[j].rewardList.Count <= 0)
                        {
                            continue;
                        }
                        // The line type maps to a slot; for example, type 7 gives slot 5 and type
                        // 6 gives slot 10.
                        count = GetLineType((int)list[i].bingo.bingoLineList[j].bingoLineType);
                        m_sheet_info.line_reward[count] = InitRewardInfoSet(m_sheet_info.line_reward[count], list[i].bingo.bingoLineList[j].rewardList[0]);
                    }
                }
            }
			// Cell missions come from the mission response's target area, not from the matched
			// event area.
			qualanex.entity.Area area = m_mission_res.targetArea;

            area.missionList.Sort((Comparison<qualanex.entity.Mission>)((aa, bb) => {return aa.bingoPosition - bb.bingoPosition; }       )
            );

            List<qualanex.entity.Mission> sheet1_list = new List<qualanex.entity.Mission>();
            // Missions with orderNo 1 fill the normal cell data and those with orderNo 2 fill the
            // special data. Both lists are sorted by bingoPosition, so index j is the same
            // position in each.
            for (j = 0; j < area.missionList.Count; j++)
            {
                if (area.missionList[j].orderNo != 1)
                {
                    continue;
                }
                sheet1_list.Add(area.missionList[j]);
            }
            sheet1_list.Sort((Comparison<qualanex.entity.Mission>)((aa, bb) => {return aa.bingoPosition - bb.bingoPosition; }         )
            );

            List<qualanex.entity.Mission> sheet2_list = new List<qualanex.entity.Mission>();
            for (j = 0; j < area.missionList.Count; j++)
            {
                if (area.missionList[j].orderNo != 2)
                {
                    continue;
                }
                sheet2_list.Add(area.missionList[j]);
            }
            sheet2_list.Sort((Comparison<qualanex.entity.Mission>)((aa, bb) => {return aa.bingoPosition - bb.bingoPosition; }      )
            );
            count = 0;
            m_sheet_info.cell_info = new sCellInfo[C_BINGO_CELL_OBJ_NUM];
            // Indexes sheet1_list and sheet2_list up to C_BINGO_CELL_OBJ_NUM - 1, so each list
            // must hold at least 24 missions.
            for (j = 0; j < C_BINGO_CELL_OBJ_NUM; j++)
            {
                //開いているかどうかの判定はあとからする【表示はまだ】

                //見た目のマスを埋める
                m_sheet_info.cell_info[j].clear = false;
                m_sheet_info.cell_info[j].missinoId = sheet1_list[j].id;
                m_sheet_info.cell_info[j].posNo = (int)sheet1_list[j].bingoPosition;
                m_sheet_info.cell_info[j].visualNo = (int)sheet1_list[j].bingoDisplayNo;
                m_sheet_info.cell_info[j].text_nomal = sheet1_list[j].title;

                m_sheet_info.cell_info[j].missinoId2 = sheet2_list[j].id;
                m_sheet_info.cell_info[j].text_spcial = sheet2_list[j].title;
            }

			//今回のマス
            for (j = 0; j < C_BINGO_CELL_OBJ_NUM; j++)
            {

                // Selects the cell of the played mission by either of its two ids; if none
                // matches, m_select_cell_idx keeps its previous value.
                if (m_sheet_info.cell_info[j].missinoId == m_mission_id || m_sheet_info.cell_info[j].missinoId2 == m_mission_id)
                {
                    m_select_cell_idx = (int)j;
                    //アイテムゲットしているか
                    m_sheet_info.cell_info[j].item = false;
					// A non-empty first reward list marks the cell as giving an item, using the
					// first reward.
					if (m_area_res.firstRewardList != null && m_area_res.firstRewardList.Count>0 )
                    {
                        m_sheet_info.cell_info[j].item = true;
						m_sheet_info.cell_info[j].reward = InitRewardInfoSet(m_sheet_info.cell_info[j].reward,m_area_res.firstRewardList[0]);
                    }
                    if (m_event_end)
                    {
                        m_sheet_info.cell_info[j].item = false;
                    }
                    m_item_get = m_sheet_info.cell_info[j].item;

                    // A match on the second id means the special mission was played.
                    if (m_sheet_info.cell_info[j].missinoId2 == m_mission_id)
                    {
                        m_sheet_info.sp = true;
                    }
                }
            }

        }

		//クリア状態を入れる
		bool allCheckFlg = true;

		// Marks as clear each cell whose mission has a clear count above zero; because of the
		// break, a mission id marks at most one cell.
		List<qualanex.entity.UserMission> misList = m_mission_res.userMissionList;
		if(misList == null){
			allCheckFlg = false;
		}
		else if(misList.Count <= 0){
			allCheckFlg = false;
		}

		if(allCheckFlg == true){
			misList.Sort((Comparison<qualanex.entity.UserMission>)((aa, bb) => {return aa.missionId - bb.missionId; } )
				);


			for (i = 0; i < misList.Count; i++)
			{
				long missionId = misList[i].missionId;
				int cNum = misList[i].clearCount;
				if (cNum <= 0)
				{
					continue;
				}
				for (j = 0; j < C_BINGO_CELL_OBJ_NUM; j++)
				{

					if (m_sheet_info.cell_info[j].missinoId == missionId || m_sheet_info.cell_info[j].missinoId2 == missionId)
					{
						m_sheet_info.cell_info[j].clear = true;
						break;
					}
				}
			}
		}

        //前の状態取得
        List<qualanex.entity.UserBingoLine> cellist = m_event.userBingoLineList;

		allCheckFlg = true;
		if(cellist == null){
			allCheckFlg = false;
		}
		else if(cellist.Count <= 0){
			allCheckFlg = false;
		}

		if(allCheckFlg == true)
        {
            cellist.Sort((Comparison<qualanex.entity.UserBingoLine>)((aa, bb) => {return aa.bingoLineType - bb.bingoLineType; }       )
            );

            for (l = 0; l < cellist.Count; l++)
            {
                if (m_mission_res.targetArea.bingo.id != cellist[l].bingoId)
                {
                    continue;
                }
                count = GetLineType((int)cellist[l].bingoLineType);
                if (cellist[l].clear)
                {
                    m_bingoArr_line[count] = eBingoLineStat.eBingo;
                }
                else if (cellist[l].reach)
                {
                    m_bingoArr_line[count] = eBingoLineStat.eReach;
                }
            }
        }
		// The snapshot is taken before the new results are applied, so the two arrays differ only
		// where this result changed a line.
		for (l = 0; l < C_LINE_TYPE_NUM; l++)
		{
			m_bingoArr_line_old[l] = m_bingoArr_line[l];
		}

        //参加時の情報を消す
        if (m_mission_fail == false)
        {
            for (i = 0; i < C_BINGO_CELL_OBJ_NUM; i++)
            {
                // The played cell is shown as not cleared so the result animation can clear it.
                if (m_sheet_info.cell_info[i].missinoId == m_mission_id || m_sheet_info.cell_info[i].missinoId2 == m_mission_id)
                {
                        m_sheet_info.cell_info[i].clear = false;
                    break;
                }
            }

            //このラインがすでにあるかどうか描いてあるかどうかで　処理すべきか決める
            List<qualanex.entity.UserBingoLine> clelist = m_area_res.clearUserBingoLineList;


            allCheckFlg = true;
            if (clelist == null)
            {
                allCheckFlg = false;
            }
            else if (clelist.Count <= 0)
            {
                allCheckFlg = false;
            }

            if (allCheckFlg == true)
            {
                clelist.Sort((Comparison<qualanex.entity.UserBingoLine>)((aa, bb) => {return aa.bingoLineType - bb.bingoLineType; }       )
                );

                for (l = 0; l < clelist.Count; l++)
                {
                    if (m_mission_res.targetArea.bingo.id != clelist[l].bingoId)
                    {
                        continue;
                    }
                    count = GetLineType((int)clelist[l].bingoLineType);
                    // Reach lines are written after clear lines, so a slot that is in both lists
                    // ends as eReach.
                    m_bingoArr_line[count] = eBingoLineStat.eBingo;
                }
            }
			
			List<qualanex.entity.UserBingoLine> reachlist = m_area_res.reachUserBingoLineList;

			allCheckFlg = true;
			if(reachlist == null){
				allCheckFlg = false;
			}
			else if(reachlist.Count <= 0){
				allCheckFlg = false;
			}

			if(allCheckFlg == true)
			{
				reachlist.Sort((Comparison<qualanex.entity.UserBingoLine>)((aa, bb) => {return aa.bingoLineType - bb.bingoLineType; }       )
				);

				for (l = 0; l < reachlist.Count; l++)
				{
					if (m_mission_res.targetArea.bingo.id != reachlist[l].bingoId)
					{
						continue;
					}
					count = GetLineType((int)reachlist[l].bingoLineType);
					m_bingoArr_line[count] = eBingoLineStat.eReach;
				}
			}
        }

        // If the old states were already all bingo, the effect sequence ends straight from
        // eStat_stay.
        m_allBingo_anim = false;
        if (IsAllBingoCheck(m_bingoArr_line_old))
        {
            m_allBingo_anim = true;
        }



    }
    /// <summary>
    /// Loads the reward into the static PelsanexRewardListChanger and reads it back through its
    /// getters. The struct is passed by value, so callers assign the returned copy, and fields not
    /// set here keep the values passed in.
    /// </summary>
    private sRewardInto InitRewardInfoSet(sRewardInto arr , qualanex.entity.Reward raw)
    {
        PelsanexRewardListChanger.SetReward(raw);

        arr.id = PelsanexRewardListChanger.GetRewardId();
        arr.type = GetIconType(PelsanexRewardListChanger.GetRewardType());
        arr.num = PelsanexRewardListChanger.GetRewardNum();

        arr.visual = (int)arr.id;

        if (PelsanexRewardListChanger.GetRewardType() == PelsanexRewardListChangerRewardType.e03_avatarCard)
        {
            arr.avatar = true;//アバター用
            //テクスチャロード
            m_parts_tex_list.GetIdToSprite(arr.visual);
        }
        else if (PelsanexRewardListChanger.GetRewardType() == PelsanexRewardListChangerRewardType.eItem_end)
        {
			// For example, an eItem_end reward with id 10 uses card sprite 9.
			arr.visual = (int)arr.visual - 1;
            //テクスチャロード
            m_card_tex_list.GetCardSprite(arr.visual, false);
        }
		return arr;

    }
    //リザルトアイコンのタイプをContentの定数からゲットに変換
    private int GetIconType(PelsanexRewardListChangerRewardType listIconNo)
    {
        // Maps reward types to popup icon types. Unlisted types, and the two types mapped to 0 on
        // purpose, give 0; card and avatar card rewards give 7, which GetResultOpen shows with a
        // sprite.
        int ret = 0;
		if(listIconNo == PelsanexRewardListChangerRewardType.e01_Coin)
        {
            ret = 1;
        }
		else if(listIconNo == PelsanexRewardListChangerRewardType.e01_Kon)
        {
            ret = 2;
        }
		else if(listIconNo == PelsanexRewardListChangerRewardType.e01_Koban)
        {
            ret = 0;
        }
		else if(listIconNo == PelsanexRewardListChangerRewardType.e02_Syougou)
        {
            ret = 0;
        }
		else if(listIconNo == PelsanexRewardListChangerRewardType.eItem_begin)
        {
            ret = 3;
        }
		else if(listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_avter)
        {
            ret = 4;
        }
		else if(listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_card_half)
        {
            ret = 5;
        }
		else if(listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_avatar_half)
        {
            ret = 6;
        }
		else if(listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_event_card)
        {
			ret = 3;
        }
		else if(listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_event_avatar)
        {
			ret = 3;
        }
		else if(listIconNo == PelsanexRewardListChangerRewardType.eItem_end)
        {
            ret = 7;
        }
        else if (listIconNo == PelsanexRewardListChangerRewardType.e03_avatarCard)
        {
            ret = 7;
        }

        return ret;
    }

    //ラインチャート立ち位置をライン状態番号に変換
    //右 上→右下まで
    //下　左→右
    //上半分　左下から右上
    //下半分　左上から右下
    private int GetLineType(int lineType)
    {
        // For example, types 1 to 5 give slots 0 to 4, types 7 to 11 give slots 5 to 9, type 6
        // gives 10 and type 12 gives 11. Unknown types write a log message and fall to slot 0.
        int ret = 0;
        switch (lineType)
        {
            case 1:         //1行ライン0
                ret = 0;
                break;
            case 2:         //2行ライン1
                ret = 1;
                break;
            case 3:         //3行ライン2
                ret = 2; 
                break;
            case 4:         //4行ライン3
                ret = 3; 
                break;
            case 5:         //5行ライン4
                ret = 4; 
                break;
            case 6:         //6更正ライン5
                ret = 10;
                break;
            case 7:         //7列ライン6
                ret = 5; 
                break;
            case 8:         //8列ライン7
                ret = 6; 
                break;
            case 9:         //9列ライン8
                ret = 7; 
                break;
            case 10:        //10列ライン9
                ret = 8; 
                break;
            case 11:        //11列ライン10
                ret = 9; 
                break;
            case 12:        //12更正ライン11
                ret = 11; 
                break;
            default:        
                ret = 0; 
                Debug.Log("bingo line type err !");
                break;
        }
        return ret;
    }

}
