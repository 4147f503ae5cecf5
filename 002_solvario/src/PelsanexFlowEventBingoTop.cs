/*
 * Runs the top screen of a bingo event as a state machine advanced once per frame. Init reads the
 * destination table. InAnimeStartCalc steps m_connect_stat through event-table validation,
 * background texture loading, the event list request and the bingo area request, then opens either
 * the screen or an error dialog. Bingo area data becomes counts of cleared and reached lines plus
 * a list of next rewards, which NextRewardAnimation cycles through with a fade when there are two
 * or more. Calc maps menu hits, web-view results and the mode, rule and start buttons to a next
 * flow number. When returning from a result while the event is still running, m_result_flg sends
 * every phase straight to flow 175.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using qualanex.entity;

public class PelsanexFlowEventBingoTop : PelsanexEventTopBase
{

	/// <summary>
	/// Steps of the loading sequence run by InAnimeStartCalc; each call handles the current step
	/// and usually moves to the next, so one step normally takes one frame.
	/// </summary>
	enum eConnectStat
    {
		eEventTblCheck = 0,
        eEventTblCheckErr,
        eLoadBgTex_Start,
        eLoadBgTex_Check,
        eEventResponseStart,
        eEventResponse,
        eConnectEventList,
        eUserResWait,
        eAreaResponseStart,
        eAreaResponse,
        eConnectAreaList,
        eConnectResultMode,
        eErrorEventEnd,
        eError,
        eSuccess,
        eEnd,
    };

    /// <summary>
    /// Phases of the next-reward cycle in NextRewardAnimation; the value is kept as an int in
    /// m_fadeStat and compared by casting.
    /// </summary>
    enum eFadeStat
    {
       eFadeStat_Non = 0,
       eFadeStat_Stay,
       eFadeStat_Out,
       eFadeStat_OutEnd,
       eFadeStat_In,
       eFadeStat_InEnd,
       eFadeStat_Num,
    };

    /// <summary>
    /// Server event type values; ModeButtonSpChange turns them into mode-button sprite numbers, and
    /// StartButtonHit and BtnDataChanger act only on C_EVENTID_BINGO.
    /// </summary>
    private const int C_EVENTID_TRIAL01 = 1;
    private const int C_EVENTID_TRIAL02 = 2;
    private const int C_EVENTID_BINGO = 10001;
    private const int C_EVENTID_BATTLE01 = 20001;
    private const int C_EVENTID_BATTLE02 = 20002;
    private const int C_EVENTID_SCROERANK = 30001;
    private const int C_EVENTID_SCROERANK02 = 30002;
    private const int C_EVENTID_SCROERANK03 = 30003;
    private const int C_EVENTID_DERASUGO = 40001;

    /// <summary>
    /// Prefix of the background file name built by LoadBgTexStart from the zero-padded event id.
    /// </summary>
    private const string C_EVENT_BG_TEX = "bg_event_";

    public CguiBase         m_in_out;

	/// <summary>
	/// Destination flow numbers for menu hits 0 to 5, filled by Init from m_data_str_tbl and
	/// indexed by Calc.
	/// </summary>
	protected int[]			m_next_tbl;

    public TortezaSpriteChangeList m_spChange_list_tbl;
    /// <summary>
    /// Sprites whose colour NextRewardAnimation rewrites on every fade step, together with text
    /// group 2.
    /// </summary>
    public TortezaSpriteColorChange[] m_spChangeColor_tbl;
    /// <summary>
    /// Set only when coming back from a result screen into a running event; every later phase then
    /// skips the normal screen and ends with flow 175.
    /// </summary>
    private bool m_result_flg = false;

    enum eModeStat
    {
        eInit = 0,
        eStay,
        eWebOpen,
        eWebStay,
        eWebClose,
    };

    enum eSpriteTex01TypeId
    {
        eSpriteTex01Type01Try = 0,
        eSpriteTex01Type02End,

        eSpriteTex01TypeNum,
    };

    private TortezaCardList m_tList = null;

    private int m_titleTexNo = 0;

    private float m_fadeTimer = 0f;
    private int m_fade_rewardNo = 0;
    private int m_fade_rewardNum = 1;
    private int m_fadeStat = (int)eFadeStat.eFadeStat_Stay;
    private Color m_fadeColor = new Color(1f, 1f, 1f, 1f);
    /// <summary>
    /// Rewards for the lines that are one step from a bingo, filled by InitSetRewardData;
    /// DrawNextReward(int) indexes it, and its Count picks the fade mode.
    /// </summary>
    private List<sNextRewardInfo> m_nextReward;
    struct sNextRewardInfo {
      public int id;
      public int iconType;
      public string name;
      public int rea;
      public int mem;
    };
    /// <summary>
    /// Reused for each reward built in InitSetRewardData; because it is a struct, List.Add stores a
    /// copy, so later writes don't change entries already added.
    /// </summary>
    sNextRewardInfo tmpInfo;

    /// <summary>
    /// Cleared and reached line counts shown by DrawNowPoint; InAnimeStartCalc sets them to 99 when
    /// the area list is missing and to 999 in the error step.
    /// </summary>
    private int m_lineBingoNum = 0;
    private int m_lineReachNum = 0;

    private eConnectStat m_connect_stat = eConnectStat.eEventTblCheck;
    private eModeStat m_mode_stat = eModeStat.eInit;
    

    /// <summary>
    /// Resets all per-visit state and builds m_next_tbl from the screen data strings before the
    /// loading sequence starts.
    /// </summary>
    public override void Init()
    {
        base.Init ();
        int ii;
        // Entry 2 holds the number of destinations and entries 3 onward hold them, e.g. a count of
        // 2 followed by "150" and "160" gives m_next_tbl {150, 160}; a count of 0 or less leaves
        // m_next_tbl unset.
        int num = int.Parse(m_data_str_tbl[2]);
        
        if(num>0)
        {
            m_next_tbl = new int[num];
            for(ii=0;ii<num;ii++)
            {
                int par_no = 3 + ii;
                m_next_tbl[ii] = int.Parse(m_data_str_tbl[par_no]);
            }
        }
        
        // Starts with no fade running; the eEnd step picks the real fade mode once the rewards are
        // known.
        m_fadeStat = (int)eFadeStat.eFadeStat_Non;
        m_fade_rewardNo = 0;
        m_fade_rewardNum = 0;
        m_connect_stat = eConnectStat.eEventTblCheck;
        m_mode_stat = eModeStat.eInit;
        m_tex_load_flg = false;
        m_bg_sp = null;
        m_eventtble_non = false;
        m_eventEnd = false;
        m_dialog_manager.SetAudioManager(m_audio_manager);
        m_dialog_manager.SetAudioClipTbl(m_audio_clip_tbl);
        m_titleTexNo = 0;
        m_lineBingoNum = 0;
        m_lineReachNum = 0;
        TortezaMenuData.SetSelectParam(17, 0);
        m_nextReward = new List<sNextRewardInfo>();
        // Card list used by DrawNextReward(int) to look up a sprite by reward id for icon type -1.
        m_tList = TortezaCardListAsset.GetCongnomenList();
        
        m_wipe_auto_cancel_flg = true;
        TortezaMenuData.BackBingoFlg = true;
    }
    
    /// <summary>
    /// Steps the loading sequence by one state per call until m_mode is set to 2. Network results
    /// follow one pattern: a negative value means still waiting, so the step repeats; 0 means
    /// failure and leads to the error dialog; a positive value moves on.
    /// </summary>
    protected override void InAnimeStartCalc()
    {
        if(m_connect_stat == eConnectStat.eEventTblCheck)
        {
            // A missing or empty event page table means there is no event to show, so the sequence
            // goes to the dialog step instead of loading the background.
            if(TortezaMenuData.EventPageTbl==null)
            {
                m_eventtble_non = true;
            }
            else if(TortezaMenuData.EventPageTbl.Length<=0)
            {
                m_eventtble_non = true;
            }
            m_connect_stat = eConnectStat.eLoadBgTex_Start;
            if(m_eventtble_non)
            {
                m_connect_stat = eConnectStat.eEventTblCheckErr;
            }
        }
        else if(m_connect_stat == eConnectStat.eLoadBgTex_Start)
        {
            LoadBgTexStart();
            m_connect_stat = eConnectStat.eLoadBgTex_Check;
        }
        else if(m_connect_stat == eConnectStat.eLoadBgTex_Check)
        {
            // LoadBgTexLoading returns false once the texture is ready or the file does not exist,
            // so SetBG runs only after that.
            if(LoadBgTexLoading() == false)
            {
                SetBG();
                m_connect_stat = eConnectStat.eEventResponseStart;
            }
        }
        else if(m_connect_stat == eConnectStat.eEventResponseStart)
        {
            m_connect.EventListResponse();
            m_connect_stat = eConnectStat.eEventResponse;
        }
        else if(m_connect_stat == eConnectStat.eEventResponse)
        {
            if( m_connect.GetResponseResult() <0 )
            {
                return;
            }
            
            if( m_connect.GetResponseResult() == 0 )
            {
                Debug.Log("Commect Error !");
                m_connect_stat = eConnectStat.eErrorEventEnd;
            }
            else
            {
                m_connect_stat = eConnectStat.eConnectEventList;
            }
        }
        else if(m_connect_stat == eConnectStat.eConnectEventList)
        {
            // The event list must contain at least one event; otherwise the communication-failure
            // dialog is shown.
            List<qualanex.entity.Event> eventList = TortezaMenuData.GetEventListResponse().eventList;
            if( (eventList==null)||(eventList.Count<=0) )
            {
                Debug.Log("Commect Error !");
                m_connect_stat = eConnectStat.eErrorEventEnd;
            }
            else
            {
                m_eventList = eventList;
                m_connect_stat = eConnectStat.eUserResWait;
            }
        }
        else if(m_connect_stat == eConnectStat.eUserResWait)
        {
            // Fixes the event id, type and array index before InitEventEndCheck reads
            // m_eventList[m_eventArrNo], so this order must be kept.
            EventTblCheak();
            
            m_eventEnd = InitEventEndCheck();
            
            BtnCreate();
            BtnDataChanger();
            m_connect_stat = eConnectStat.eAreaResponseStart;
        }
        else if(m_connect_stat == eConnectStat.eAreaResponseStart)
        {
            // Requests bingo areas for the event chosen by EventTblCheak in the previous step.
            m_connect.EventBingoListResponse( m_eventId );
            m_connect_stat = eConnectStat.eAreaResponse;
        }
        else if(m_connect_stat == eConnectStat.eAreaResponse)
        {
            if(m_connect.GetResponseResult() < 0 )
            {
                return;
            }
            
            if( m_connect.GetResponseResult() == 0 )
            {
                Debug.Log("AreaRes Error !");
                m_connect_stat = eConnectStat.eErrorEventEnd;
            }
            else
            {
                m_connect_stat = eConnectStat.eConnectAreaList;
                // Returning from a result while the event has not ended shows the communication
                // object and skips the reward display; the eConnectResultMode step only ends the
                // in-phase.
                if( (m_eventEnd == false) && TortezaMenuData.ResultToBingFlg ){
                    m_wipe_manager.m_tsushin_obj.SetActive(true);
                    m_result_flg = true;
                    m_connect_stat = eConnectStat.eConnectResultMode;
                }
            }
        }
        else if(m_connect_stat == eConnectStat.eConnectAreaList)
        {
            // Without an area list the reward data is not built, so m_nextReward stays empty and
            // the eEnd step takes the no-reach path.
            if( TortezaMenuData.GetEventBingoListResponse().areaList == null)
            {
                Debug.Log("AreaList null !");
                m_lineBingoNum = 99;
                m_lineReachNum = 99;
                m_connect_stat = eConnectStat.eEnd;
            }
            else{
                InitSetRewardData();
                // Records the bingo id only after the reward data was built from a valid area
                // list.
                TortezaMenuData.SetBingoId(m_eventId);
                m_connect_stat = eConnectStat.eEnd;
            }
        }
        else if(m_connect_stat == eConnectStat.eError)
        {
            Debug.Log("connection Error");
            DrawTitleText(1);
            BtnCreate();
            BtnDataChanger();
            m_lineBingoNum = 999;
            m_lineReachNum = 999;
            int randomId = BelvevexRandom.Int(0,7);
            int randomRea = BelvevexRandom.Int(0,5);
            int randomMem = BelvevexRandom.Int(1,6);
            if(randomId == 7){
                DrawNextReward(randomId,"カード", randomRea, randomMem, null);
                }else{
                DrawNextReward(randomId, "景品名", 0, 0, null);
                }
            m_connect_stat = eConnectStat.eEnd;
        }
        else if(m_connect_stat == eConnectStat.eEnd )
        {
            if( m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim )
            {
                m_wipe_manager.WipeOutPlay();
            }
            
            // IsInitCheckFadeStat returns 1 for two or more rewards, 0 for exactly one and -1 for
            // none. With 3 rewards the fade cycle starts on reward 0; with 1 reward it is drawn
            // without fading; with 0 the no-reach display is used.
            int initStat = IsInitCheckFadeStat();
            if(initStat >= 1)
            {
                m_fadeStat = (int)eFadeStat.eFadeStat_Stay;
                DrawNextReward( 0 );
            }
            else
            {
                m_fadeStat = (int)eFadeStat.eFadeStat_Non;
                if(initStat < 0)
                {
                   SetNonNextReward_NonReach();
                }
                else
                {
                    DrawNextReward( 0 );
                }
            }
            DrawNowPoint(m_lineBingoNum, m_lineReachNum);
            if( m_wipe_auto_cancel_flg )
            {
                if( m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim )
                {
                    m_wipe_manager.WipeOutPlay();
                }
            }

            // An ended event shows only the rule buttons and title 1; otherwise all buttons open.
            // OutAnimeStartCalc closes the same set based on m_eventEnd.
            m_in_out.Open();
            if(!m_eventEnd)
            {
                AllButtonOpen();
            }
            else{
                DrawTitleText(1);
                RuleButtonOpen();
            }
            m_mode = 2;//In End
            TortezaMenuData.ResultToBingFlg = false;
        }
        else if(m_connect_stat == eConnectStat.eEventTblCheckErr )
        {
           if( m_wipe_auto_cancel_flg )
            {
                if( m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim )
                {
                    m_wipe_manager.WipeOutPlay();
                }
            }
            
            // Notice that the event display period has ended; its OK touch is handled in Calc,
            // which goes to flow 10.
            m_dialog_manager.SetDialogType(0);
            m_dialog_manager.SetButtonType(1);

            m_dialog_manager.SetTitle(0);
            m_dialog_manager.SetButtonTex(0,0);
            m_dialog_manager.SetTextCanvasParentFalse(true);
            m_dialog_manager.SetText("イベントの表示期間が\n終了しました\nホームに戻ります");


            m_dialog_manager.Open();
            Vector3 tmp_pos = m_dialog_manager.transform.localPosition;
            tmp_pos.z = 500f;
            m_dialog_manager.transform.localPosition = tmp_pos;
            
            m_mode = 2;//In End
            TortezaMenuData.ResultToBingFlg = false;
            
        }
        else if(m_connect_stat == eConnectStat.eConnectResultMode )
        {
            m_mode = 2;//In End
        }
        else if(m_connect_stat == eConnectStat.eErrorEventEnd )
        {
            if( m_wipe_auto_cancel_flg )
            {
                if( m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim )
                {
                    m_wipe_manager.WipeOutPlay();
                }
            }
            
            // Communication-failure notice. Setting m_eventtble_non makes Calc and
            // OutAnimeStartCalc treat this like the ended-event dialog, so OK leads to flow 10.
            m_dialog_manager.SetDialogType(0);
            m_dialog_manager.SetButtonType(1);

            m_dialog_manager.SetTitle(0);
            m_dialog_manager.SetButtonTex(0,0);
            m_dialog_manager.SetTextCanvasParentFalse(true);
            m_dialog_manager.SetText("通信に\n失敗しました\nホームに戻ります");


            m_dialog_manager.Open();
            Vector3 tmp_pos = m_dialog_manager.transform.localPosition;
            tmp_pos.z = 500f;
            m_dialog_manager.transform.localPosition = tmp_pos;
            
            m_mode = 2;//In End
            TortezaMenuData.ResultToBingFlg = false;
            m_eventtble_non = true;

        }
    }
    /// <summary>
    /// Ends the in-phase once the opening animation has finished, or at once in result mode.
    /// </summary>
    protected override void InAnimeWaitCalc()
    {
        if( m_result_flg ) {
            m_mode = 3;
            return;
        }
        
        if( m_in_out.IsOpenPlaying() == false )
        {
            m_mode = 3;//Out Start
        }
    }

	/// <summary>
	/// Closes whatever was opened in the eEnd step or the dialog step, starts the wipe and sets
	/// m_mode to 6. In result mode it only sets flow 175 and skips the wipe and panel closing.
	/// </summary>
	protected override void OutAnimeStartCalc()
	{
        if( m_result_flg ) {
            m_next_flow_no = 175;
            m_mode = 6;
            TitleClose();
            return;
        }
        
        if(m_eventtble_non )
        {
            m_dialog_manager.Close();
        }
        else
        {
            m_in_out.Close();
            if(!m_eventEnd)
            {
                AllButtonClose();
            }
            else
            {
                RuleButtonClose();
            }
        }

        // Overrides any flow chosen earlier with 10 when the event list is missing, the page table
        // is empty or the event end time has passed.
        if(EventEndCheak())
        {
            m_next_flow_no = 10;
        }
        m_wipe_manager.SetWipeInEnable(true);
        m_wipe_manager.WipeInPlay();
        TortezaMenuData.ResultToBingFlg = false;
        m_mode = 6;
        TitleClose();
	}
	/// <summary>
	/// Waits for the close animation before moving on; result mode skips the wait.
	/// </summary>
	protected override void OutAnimeWaitCalc()
	{
        if( m_result_flg ) {
            m_mode = 7;
            return;
        }
        
        if( m_in_out.IsClosePlaying() == false )
		{
			m_mode = 7;	//Out End
		}
	}
	
	/// <summary>
	/// Per-frame input handling after the screen is open. A non-negative hit always raises
	/// m_out_wait_flg except for a table destination equal to this flow.
	/// </summary>
	protected override void Calc()
	{
		int		hit;
		
        if( m_result_flg ) {
            m_next_flow_no = 175;
            m_out_wait_flg = true;
            return;
        }        
		bool	flg = false;

        // While a dialog is showing, only its OK touch (result 0) is handled; the return skips all
        // button and fade processing.
        if(m_eventtble_non )
        {
            if(m_dialog_manager.GetTouchResult() == 0)
            {
                m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
                
                m_next_flow_no = 10;
                m_out_wait_flg = true;
            }
            return;
        }



		hit = HitCheck();
		
		// Hits 0 to 5 index m_next_tbl, so the table needs an entry for every such hit the menu
		// can return; e.g. hit 2 with m_next_tbl[2] = 150 goes to flow 150. 9999 returns to the
		// previous flow, and any other value is used directly as the flow number.
		if( hit >= 0)
		{
			if( (hit >= 0)&&(hit < 6) )
			{
				if(m_next_tbl[hit] != m_this_flow_no)
				{
					m_next_flow_no = m_next_tbl[hit];
					flg = true;
				}
			}
			else if( hit == 9999 )
			{
				m_next_flow_no = m_prev_flow_no;
				flg = true;
			}
			else
			{
				m_next_flow_no = hit;
				flg = true;
			}
			
			if(flg)
			{
		        m_out_wait_flg = true;
			}
		}

		switch( m_mode_stat )
        {
            // After RuleButtonHit opens the web view, this waits for it to close, re-enables the
            // buttons and lets CheckWebJump choose a destination from the page's return value.
            case eModeStat.eWebOpen:
                if(m_web_view_manager.GetView() == false)
                {
                    AllButtonEnable(true);
                    m_mode_stat = eModeStat.eStay;
                    if(CheckWebJump() == true)
                    {
                        m_out_wait_flg = true;
                    }
                }
            break;
            case eModeStat.eWebClose:
            break;
            case eModeStat.eWebStay:
            break;
        }

        // Only runs when the eEnd step found two or more rewards.
        if(m_fadeStat != (int)eFadeStat.eFadeStat_Non)
        {
            NextRewardAnimation();
        }
        
	}
    
    private int HitCheck()
    {
        int	hit = -1;
        int	cnt;
        
        for( cnt=0; cnt<7; ++cnt )
        {
            int	ret = m_main_btn_scr[cnt].GetHitNo();
            if( ret >= 0 )
            {
                hit = ret;
                break;
            }
        }
        
        // The value returned is the main menu's touch result; -1 or less means nothing was
        // touched.
        hit = m_main_menu.GetTouchResult();
        return hit;
    }
	
    /// <summary>
    /// Also stores the reward count in m_fade_rewardNum, which NextRewardAnimation uses to wrap its
    /// index.
    /// </summary>
    private int IsInitCheckFadeStat()
    {
        int result = (int)eFadeStat.eFadeStat_Non;
        int count = m_nextReward.Count;
        m_fade_rewardNum = count;
        if(m_fade_rewardNum >= 2)
        {
            result = (int)eFadeStat.eFadeStat_Stay;
        }
        else if(m_fade_rewardNum == 1)
        {
            result = (int)eFadeStat.eFadeStat_Non;
        }
        if(m_fade_rewardNum <= 0)
        {
            result = -1;
        }
        return result;
    }

    /// <summary>
    /// Cycles the rewards: each one is held for 2 seconds, faded out over 0.5 seconds, replaced by
    /// the next one at alpha 0, faded in over 0.5 seconds, and held again. With 3 rewards the index
    /// runs 0, 1, 2, 0 and so on.
    /// </summary>
    private void NextRewardAnimation()
    {
        int ii;
        float fDelta = Time.deltaTime;
        m_fadeTimer += fDelta;

        if((int)m_fadeStat == (int)eFadeStat.eFadeStat_Stay)
        {
            if (m_fadeTimer > 2f)
            {
                m_fadeTimer = 0f;
                m_fadeStat = (int)eFadeStat.eFadeStat_Out;
            }
        }
        else if((int)m_fadeStat == (int)eFadeStat.eFadeStat_Out)
        {
            float total = 0.5f;
            float t = m_fadeTimer / total;
            // Alpha falls as the timer grows, e.g. 0.25 seconds into the fade gives t = 0.5 and
            // alpha 0.5.
            m_fadeColor.a = 1f - t;

            for(ii = 0;ii<m_spChangeColor_tbl.Length;ii++)
            {
               m_spChangeColor_tbl[ii].SetColor(m_fadeColor);
            }
            ChangeTextColor(2,m_fadeColor);
            if (m_fadeTimer > total)
            {
                m_fadeTimer = 0f;
                m_fadeStat = (int)eFadeStat.eFadeStat_OutEnd;
            }
        }
        else if((int)m_fadeStat == (int)eFadeStat.eFadeStat_OutEnd)
        {
            // Advances the index and wraps it to 0 after the last reward.
            m_fade_rewardNo++;
            if(m_fade_rewardNo >= m_fade_rewardNum)
            {
                m_fade_rewardNo = 0;
            }
            
            DrawNextReward( m_fade_rewardNo );

            // The new reward is drawn fully transparent so the fade-in starts from alpha 0.
            m_fadeColor.a = 0f;
            for(ii = 0;ii<m_spChangeColor_tbl.Length;ii++)
            {
               m_spChangeColor_tbl[ii].SetColor(m_fadeColor);
            }
            ChangeTextColor(2,m_fadeColor);
            m_fadeTimer = 0f;
            m_fadeStat = (int)eFadeStat.eFadeStat_In;
        }
        else if((int)m_fadeStat == (int)eFadeStat.eFadeStat_In)
        {
            float total = 0.5f;
            float t = m_fadeTimer / total;
            m_fadeColor.a = t;
            
            for(ii = 0;ii<m_spChangeColor_tbl.Length;ii++)
            {
               m_spChangeColor_tbl[ii].SetColor(m_fadeColor);
            }
            ChangeTextColor(2,m_fadeColor);
            if (m_fadeTimer > total)
            {
                m_fadeTimer = 0f;
                m_fadeStat = (int)eFadeStat.eFadeStat_InEnd;
            }
        }
        else if((int)m_fadeStat == (int)eFadeStat.eFadeStat_InEnd)
        {
            m_fadeTimer = 0f;
            m_fadeStat = (int)eFadeStat.eFadeStat_Stay;
        }
    }

    /// <summary>
    /// Turns the web view's return value into a destination: 1 and 2 go to flow 402 with the gacha
    /// page flag true or false, 4 goes to 462 and 5 goes to 162. Each of these also passes the
    /// page's event value in JumpId. 3 goes to 14 and 6 goes to 11 with LiveMode 0. Any other value
    /// returns false and leaves the flow unchanged.
    /// </summary>
    public bool CheckWebJump()
    {
        bool result = false;
        int tmp_jumoSelect = m_web_view_manager.GetReturnVal();
        switch(tmp_jumoSelect)
        {
            case 1:
            m_next_flow_no = 402;
            TortezaMenuData.CardGachaPageFlg = true;
            int tmp_jump = m_web_view_manager.GetEventVal();
            TortezaMenuData.JumpId = tmp_jump;
            result = true;
            break;
            
            case 2:
            m_next_flow_no = 402;
            TortezaMenuData.CardGachaPageFlg = false;
            tmp_jump = m_web_view_manager.GetEventVal();
            TortezaMenuData.JumpId = tmp_jump;
            result = true;
            break;

            case 3://address
            m_next_flow_no = 14;
            result = true;
            break;

            case 4://friend
            m_next_flow_no = 462;
            tmp_jump = m_web_view_manager.GetEventVal();
            TortezaMenuData.JumpId = tmp_jump;
            result = true;
            break;
            
            case 5:
            int tmp_jump1 = m_web_view_manager.GetEventVal();
            {
                m_next_flow_no = 162;
                TortezaMenuData.JumpId = tmp_jump1;
                result = true;
            }
            break;
            
            case 6:
            m_next_flow_no = 11;
            TortezaMenuData.LiveMode = 0;
            result = true;
            break;

            case 7:
            break;

            
            default:
            break;
        }
        return result;
    }

    /// <summary>
    /// Reports the event as over when there is no event list or page table, or when its end time is
    /// at or before the current local time. OutAnimeStartCalc then sends the user to flow 10.
    /// </summary>
    private bool EventEndCheak()
    {
        bool result = false;
        if( m_eventList == null)
        {
            return true;
        }
        if(TortezaMenuData.EventPageTbl.Length <= 0)
        {
            return true;
        }

        DateTime endTm = m_eventList[m_eventArrNo].endEventDate;
        DateTime currentTm = DateTime.Now;
        int checkVal = DateTime.Compare( endTm, currentTm );
        
        if( checkVal <= 0 )
        {
            result = true;
        }
        return result;
    }
    
    /// <summary>
    /// Runs only while m_eventId is still 0. It takes the id from the current page of the event
    /// page table and stores the type and index of the matching event in the list. If none matches,
    /// m_eventType and m_eventArrNo keep their previous values.
    /// </summary>
    private void EventTblCheak()
    {
        if(m_eventId == 0)
        {
            int ii;
            int id = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
            m_eventId = id;
            
            for( ii=0; ii<m_eventList.Count; ii++)
            {
                if(m_eventList[ii].id == id)
                {
                    m_eventType = m_eventList[ii].type;
                    m_eventArrNo = ii;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Starts loading the background for the current event page; m_tex_load_flg stops a second
    /// start until LoadBgTexLoading clears it.
    /// </summary>
    private void LoadBgTexStart()
    {
        int id = 1;
        if(m_tex_load_flg == false)
        {
            id = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
            // Pads the id to at least four digits, e.g. id 42 gives "bg_event_0042.png".
            string id_str = id.ToString("D4");
            string filename = C_EVENT_BG_TEX + id_str + ".png";
            if( filename != string.Empty )
            {
                m_asset_loader.FileName = filename;
                m_asset_loader.LocalLoadBundle( 0 );
                m_tex_load_flg = true;
            }
            else
            {
                Debug.Log("no name");
            }
        }
    }

    /// <summary>
    /// Returns true while the texture is still loading. Once loaded, it wraps the texture in a 640
    /// by 886 sprite with a centred pivot and one pixel per unit. If the file does not exist, it
    /// returns false at once and m_bg_sp keeps its earlier value.
    /// </summary>
    private bool LoadBgTexLoading()
    {
        bool result = true;
        if( m_asset_loader.ExistsFileFlg == true ) {
            if( m_asset_loader.GetLoadComp() == true ) {
                Texture2D background = m_asset_loader.CreateTexture2D();
                m_bg_sp = Sprite.Create( background, new Rect( 0, 0, 640, 886 ),
                       new Vector2(0.5f, 0.5f), 1 );
                m_tex_load_flg = false;
                result = false;
            }
        }
        else
        {
            result = false;
        }
        return result;
    }

    private void SetBG()
    {
        m_bg_render.sprite = m_bg_sp;
    }

//タイトル系
    private void DrawTitleText(int titleNo)
    {
        m_titleTexNo = titleNo;
        m_spChange_list_tbl.m_sprite_change_list[0].SetSprite(m_titleTexNo);
    }

    /// <summary>
    /// Counts cleared and reached lines in the current event's areas and adds one reward entry for
    /// each reached line. For example, 2 cleared and 3 reached lines give counts of 2 and 3 and up
    /// to 3 rewards.
    /// </summary>
    private void InitSetRewardData()
    {
        int jj;
        int ii;
        int lineBingoCount = 0;
        int lineReachCount = 0;
        List<Area> areaList = TortezaMenuData.GetEventBingoListResponse().areaList;
        for( ii=0; ii<areaList.Count; ii++)
        {
            Debug.Log("mission ID "+areaList[ii].id);
            if(areaList[ii].eventId == m_eventId)
            {
                if(TortezaMenuData.GetEventBingoListResponse().userBingoLineList != null)
                {
                    List<UserBingoLine> lineList = TortezaMenuData.GetEventBingoListResponse().userBingoLineList;
                    List<BingoLine> bAreaList = areaList[ii].bingo.bingoLineList;
                    // Sorts the user's lines by line type in ascending order, so rewards are
                    // added, and later cycled, in line-type order.
                    lineList.Sort(
                       (UserBingoLine aa, UserBingoLine bb) =>
                       {
                          return aa.bingoLineType - bb.bingoLineType;
                       }
                    );

                    for(jj=0;jj<lineList.Count;jj++)
                    {
                        if(areaList[ii].id == lineList[jj].areaId)
                        {
                            if(lineList[jj].clear == true)
                            {
                                lineBingoCount++;
                            }
                            else if(lineList[jj].reach == true)
                            {
                                // The reach is counted before the matching line and its rewards
                                // are checked, so a reached line without a reward still adds to
                                // the count but adds no reward entry.
                                lineReachCount++;
                                BingoLine tmp = bAreaList.Find(
                                   (BingoLine cc) => {
                                      return lineList[jj].bingoLineType == cc.bingoLineType;
                                   }
                                );
                                if(tmp == null)
                                {
                                   Debug.Log("line null !");
                                   continue;
                                }
                                if(tmp.rewardList == null)
                                {
                                   Debug.Log("line.rewardList null !");
                                   continue;
                                }
                                // Only the first reward of the line is used; its name is shown
                                // with "×" and the quantity appended.
                                PelsanexRewardListChanger.SetReward(tmp.rewardList[0]);
                                tmpInfo.id = PelsanexRewardListChanger.GetRewardId();
                                string rewardName = PelsanexRewardListChanger.GetRewardName();
                                rewardName += "×"+PelsanexRewardListChanger.GetRewardNum();
                                tmpInfo.name = rewardName;
                                int iconType = GetIconType(PelsanexRewardListChanger.GetRewardType());
                                tmpInfo.iconType = iconType;
                                // Icon type 7 carries card rarity and member number for drawing a
                                // card; other types keep whatever rea and mem tmpInfo already
                                // held.
                                if(iconType == 7)
                                {
                                    int updateGoRea = PelsanexRewardListChanger.GetRewardCardRea();
                                    int updateGoMemberNo = PelsanexRewardListChanger.GetRewardCardMemberNo();
                                    tmpInfo.rea = updateGoRea;
                                    tmpInfo.mem = updateGoMemberNo;
                                }
                                m_nextReward.Add(tmpInfo);
                            }
                        }
                    }
                }
            }
        }
        m_lineBingoNum = lineBingoCount;
        m_lineReachNum = lineReachCount;
    }

	/// <summary>
	/// Updates the mission and mode buttons, then sets the rule button textures for a bingo event
	/// (how-to and reward) before RuleBtnSpChange is called.
	/// </summary>
	private void BtnDataChanger()
	{
	
        switch(m_eventType)
        {
			case C_EVENTID_BINGO:
				Debug.Log("Event Types Bingo");
				break;
			
			default:
			Debug.Log("Event Types Error");
			break;
		}
	
		MissionBtnSpChange();
        ModeButtonSpChange();
        switch(m_eventType)
        {
			case C_EVENTID_BINGO:
				m_ruleBtn_tex[0] = eYmEventTopRuleBtnTexId.eBtnTex01HowTo;
                m_ruleBtn_tex[1] = eYmEventTopRuleBtnTexId.eBtnTex03Reward;
				break;
						
			default:
			Debug.Log("Event Types Error");
			break;
		}
        RuleBtnSpChange();
	}

    /// <summary>
    /// Points the mode button at the next event page, if there is one. With one page or on the last
    /// page it returns early, leaving m_tab_btn_sp_no and m_next_eventTbl_no as they were.
    /// Otherwise the next event's type picks sprite 3 to 7, e.g. a type of 20001 picks 5. An
    /// unknown type picks 0.
    /// </summary>
    public override void ModeButtonSpChange()
    {
            int eventPageNo = TortezaMenuData.EventPageNo;
            int eventPageMatTotalNo = TortezaMenuData.EventPageTbl.Length;
            int btn_sp_no = 0;

            if( eventPageMatTotalNo <= 1 )
            {
                return;
            }
            
            eventPageNo ++;
            
            if( eventPageNo >= eventPageMatTotalNo )
            {
                return;
            }
                
            int nextId = TortezaMenuData.EventPageTbl[eventPageNo];
            qualanex.entity.Event eventData = m_eventList.Find(
               (qualanex.entity.Event aa) => {
                  return aa.id == nextId;
               }
            );
            
            if(eventData == null)
            {
                Debug.Log("No Event !!");
                return;
            }
            int tmpType = eventData.type;
            
            // Saved so that ModeButtonHit can move the page number to this page.
            m_next_eventTbl_no = eventPageNo;
        
            switch(tmpType)
            {
                case C_EVENTID_TRIAL01:
                case C_EVENTID_TRIAL02:
                    btn_sp_no = 3;
                break;

                case C_EVENTID_BINGO:
                    btn_sp_no = 4;
                break;

                case C_EVENTID_BATTLE01:
                case C_EVENTID_BATTLE02:
                    btn_sp_no = 5;
                break;
    
                case C_EVENTID_SCROERANK:
                case C_EVENTID_SCROERANK02:
                case C_EVENTID_SCROERANK03:
                    btn_sp_no = 6;
                break;
    
                case C_EVENTID_DERASUGO:
                    btn_sp_no = 7;
                break;

                default:
                    Debug.Log("Event Types Error");
                break;
            }
            m_tab_btn_sp_no = btn_sp_no;
            m_mode_btn_sp.SetSprite(btn_sp_no);
    }
    
    
    /// <summary>
    /// Button 0 opens the event's detail page in the web view and disables all buttons until Calc
    /// sees it close. Button 1 goes to the bingo mission view at flow 171 with the bingo id reset
    /// to -1. The OK sound plays for every button number.
    /// </summary>
    public override void RuleButtonHit( int no )
    {
            if(no == 0)
            {
                Debug.Log("Wab_Open");
                m_web_view_manager.SetBaseURL("",false);
                m_web_view_manager.SetURL("WebView/"+m_eventList[m_eventArrNo].detailUrl);
                m_web_view_manager.SetButtonNum(1, true);
                m_web_view_manager.SetText(0,"閉じる");
                m_web_view_manager.Open();
                AllButtonEnable(false);
                m_mode_stat = eModeStat.eWebOpen;
            }
            if(no == 1)
            {
                TortezaMenuData.SetSelectParam( (int)TortezaMenuData.eSelectParam.eViewId, (int)TortezaMenuData.eViewId.eEventBingoMission );
                m_next_flow_no = 171;
                m_out_wait_flg = true;
                TortezaMenuData.SetSelectParam( (int)TortezaMenuData.eSelectParam.eBingoId, -1 );
            }
            m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
    }
    
    /// <summary>
    /// Only a bingo event starts play, by going to flow 175; other types only log.
    /// </summary>
    public override void StartButtonHit( int no )
    {
        switch(m_eventType)
        {
            case C_EVENTID_BINGO:
			    m_next_flow_no = 175;
                m_out_wait_flg = true;
            break;
				
            default:
                Debug.Log("Event Types Error");
            break;
        }
        m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
    }
    
    /// <summary>
    /// Maps the mode button's sprite number to a flow. Sprite 0 goes to the main menu and resets
    /// the page number to 0. Sprites 3 to 7 go to the matching event screen and store the next page
    /// number. Any other number changes no flow but still stores the next page number.
    /// </summary>
    public override void ModeButtonHit( int no )
    {
        bool flg = true;
		if(m_tab_btn_sp_no == 0)
		{
			//メインメニューへ
			m_next_flow_no = 11;
			TortezaMenuData.LiveMode = 0;
			m_out_wait_flg = true;
			flg = false;
		}
        else if(m_tab_btn_sp_no == 3)
        {
			//チュートリアル
			m_next_flow_no = 161;
			m_out_wait_flg = true;
		}
		else if(m_tab_btn_sp_no == 5)
        {
			//対戦系
			m_next_flow_no = 163;
			m_out_wait_flg = true;
		}
		else if(m_tab_btn_sp_no == 6)
        {
			//スコアランキング系
			m_next_flow_no = 164;
			m_out_wait_flg = true;
		}
		else if(m_tab_btn_sp_no == 7)
        {
			//出来サゴ系
			m_next_flow_no = 165;
			m_out_wait_flg = true;
		}
		else if(m_tab_btn_sp_no == 4)
        {
			//ビンゴ系
            m_next_flow_no = 162;
			m_out_wait_flg = true;
		}
		if(flg)
        {
			TortezaMenuData.EventPageNo = m_next_eventTbl_no;
		}
		else{
			TortezaMenuData.EventPageNo = 0;
		}
		m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
    }

    /// <summary>
    /// Draws the reward at idx: icon type 7 as a card, -1 as a sprite looked up from the card list
    /// by reward id, and any other type as a name. idx must be less than m_nextReward.Count.
    /// </summary>
    private void DrawNextReward(int idx)
    {
        int iconNo = m_nextReward[idx].iconType;
        
        if(iconNo == 7)
        {
            DrawNextReward(iconNo, m_nextReward[idx].name, m_nextReward[idx].mem, m_nextReward[idx].rea, null);
        }
        else if(iconNo == -1)
        {
            DrawNextReward(iconNo, string.Empty, 0, 0, m_tList.GetIdToSprite(m_nextReward[idx].id));
        }
        else{
            DrawNextReward(iconNo, m_nextReward[idx].name, 0, 0, null);
        }
    }

    /// <summary>
    /// Same end-time test as EventEndCheak, but without its checks on the list and table; it relies
    /// on EventTblCheak having set m_eventArrNo in the step before.
    /// </summary>
    private bool InitEventEndCheck()
    {
        bool result = false;
        
        DateTime endTm = m_eventList[m_eventArrNo].endEventDate;
        DateTime currentTm = DateTime.Now;
        int checkVal = DateTime.Compare( endTm, currentTm );


        if( checkVal <= 0 )
        {
            result = true;
        }
        return result;
    }

}
