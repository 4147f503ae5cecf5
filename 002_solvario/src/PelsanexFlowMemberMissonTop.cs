/*
 * Drives a member mission top screen. Init reads the next-flow table from m_data_str_tbl and hooks
 * the button click handlers. InAnimeStartCalc fills six member panels and opens the GUI, and the
 * wait methods move m_mode through the aliased base modes as the open and close animations finish.
 * Each frame, Calc turns a hit from HitCheck into m_next_flow_no and sets m_out_wait_flg, and it
 * also destroys an experience board once that board's close animation ends. Pressing a member
 * panel builds a board from the values gathered in SetMemberData, and releasing it closes the
 * board; m_board_mode keeps only one board alive and blocks ClickButton while a board exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class PelsanexFlowMemberMissonTop : TortezaFlowBase
{
    // 画面の状態 (TortezaFlowBase.m_mode)
    enum mode
    {
        /// <summary>
        /// Each state takes the value of a base-class mode constant, so writing it to m_mode sets
        /// that base mode directly.
        /// </summary>
        eAnimIn_WAIT    = MODE_IN_ANIME_WAIT,
        eMain_Start     = MODE_IN_ANIME_END,
        eMain_END       = MODE_OUT_ANIME_WAIT,
        eAfterCalcEnd   = MODE_OUT_ANIME_END,
    }
    /// <summary>
    /// Number of member panels: SetMemberData fills m_member and m_menber_info for indexes 0 to 5,
    /// so m_member needs at least six entries.
    /// </summary>
    private const int C_MEMBER_NUM      = 6;

    /// <summary>
    /// Life cycle of the single experience board: eNon means none exists, eOpen means it is shown,
    /// and eClose means its close animation is running and Calc will destroy it when the animation
    /// stops.
    /// </summary>
    enum eBoardMode
    {
        eNon,
        eOpen,
        eClose,
    }
    
    /// <summary>
    /// Indexes into m_btn. The eMission button is opened in InAnimeStartCalc, and the eRanking
    /// button is disabled and given a fixed disabled colour there.
    /// </summary>
    enum eBtnId
    {
        eMission,

        eRanking,

        eNum,
    }

    public CguiBase[]        m_in_out;
    /// <summary>
    /// Destination flow numbers read in Init. Calc uses entries 0 to 5 for hits and ClickButton
    /// uses entry 6, so the data needs at least seven entries before button 0 can be clicked.
    /// </summary>
    protected int[] m_next_tbl;

    //メンバー
   public TortezaResultMemberLv[] m_member;
   public CguiBtnBase[] m_btn;
   public TortezaSpriteChangeList m_btn_sp;

   public prironor.ui.BelvevexUIButtonAdvanced[] m_member_btn;
   
   /// <summary>
   /// The board is finally parented to this container. m_exp_board_pre holds one anchor per member,
   /// used only to place the board, and m_exp_board_l and m_exp_board_r are the two prefabs it is
   /// built from.
   /// </summary>
   public GameObject m_exp_board_create;
   public GameObject[] m_exp_board_pre;
   public GameObject m_exp_board_l;
   public GameObject m_exp_board_r;

   private prironor.ui.BelvevexUIButtonAdvanced[] m_btn_adv;
   /// <summary>
   /// Index of the member whose board was last opened; it stays -1 until the first press.
   /// </summary>
   private int m_member_broad_id = -1;
   private GameObject m_exp_board_obj;
   private PelsanexResultExpBoardObject m_exp_board;
   private eBoardMode m_board_mode;
   
   /// <summary>
   /// Per-member values cached by SetMemberData so that ExpBoardCreate can fill a board without
   /// recomputing them. type is 0 for a favourite and 1 otherwise, nowExp is the total experience
   /// counted from level 1, and rankUp is the experience left until the next level.
   /// </summary>
   struct sMemberInfo
   {
       public int type;
       public int level;
       public int nowExp;
       public int rankUp;
   }
   private sMemberInfo[] m_menber_info;
   // Use this for initialization
    public override void Init()
    {
        base.Init();

        int type;
        int next_num;

        // Index 2 of m_data_str_tbl holds the count of next-flow entries, and the entries follow
        // from index 3; a count of 7 reads indexes 3 to 9. A count of 0 or less leaves m_next_tbl
        // null, and a non-numeric string makes int.Parse throw.
        next_num = int.Parse(m_data_str_tbl[2]);
        
        if(next_num > 0)
        {
            m_next_tbl = new int[next_num];
            for(int i = 0; i < next_num; ++i)
            {
                type = 3+i;
                m_next_tbl[i] = int.Parse(m_data_str_tbl[type]);
            }
        }

        //adv button init
        m_btn_adv = new prironor.ui.BelvevexUIButtonAdvanced[m_btn.Length];
        // Each button passes its own index i to ClickButton, so index 0 (eMission) is the button
        // that leaves the screen. Every m_btn entry must carry a BelvevexUIButtonAdvanced
        // component.
        for(int i = 0; i < m_btn.Length; ++i )
        {
            m_btn_adv[i] = m_btn[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
            m_btn_adv[i].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, ClickButton,i);
        }
        m_board_mode = eBoardMode.eNon;
    }
    
    protected override void  InAnimeStartCalc()
    {
        // The first four sprite-change entries alternate skins 0, 1, 0, 1 from i%2.
        for(int i = 0; i < 4; ++i)
        {
            int skin = i%2;
            m_btn_sp.m_sprite_change_list[i].SetSprite(skin);
        }
        //member data 
        SetMemberData();
        
        for(int i = 0; i < m_in_out.Length; ++i)
        {
            m_in_out[i].Open();
        }
        // Only the mission button is opened here; the ranking button is switched to its disabled
        // state and given a fixed grey disabled colour.
        m_btn[0].Open();
        m_btn[(int)eBtnId.eRanking].SetBtnAdvancedEnabled(false);
        m_btn[(int)eBtnId.eRanking].SetDisableColor(new Color(68.0f/255.0f,68.0f/255.0f,68.0f/255.0f));

        // Switches to waiting for the open animations; InAnimeWaitCalc moves on only after none of
        // m_in_out is still playing.
        m_mode  = (int)mode.eAnimIn_WAIT;
    }
    protected override void InAnimeWaitCalc() // eAnimIn_WAIT,
    {
        bool plaingFlg = false;
        // Any panel that is still opening keeps the mode unchanged for this frame; with an empty
        // m_in_out the mode advances at once.
        for(int i = 0; i < m_in_out.Length; ++i)
        {
            if(m_in_out[i].IsOpenPlaying())
            {   //playing
                
                plaingFlg = true;
            }
        }
        if(!plaingFlg)
        {
            m_mode = (int)mode.eMain_Start;
        }
    }
    protected override void OutAnimeStartCalc() // eAnimOut_START,
    {
        for(int i = 0; i < m_in_out.Length; ++i)
        {
            m_in_out[i].Close();
        }
        // The close animations are started here and OutAnimeWaitCalc polls them; TitleClose runs
        // in the same frame.
        m_mode = (int)mode.eMain_END;

        TitleClose();
        
    }
    protected override void OutAnimeWaitCalc() // eAnimOut_WAIT,
    {
        bool plaingFlg = false;
        // eAfterCalcEnd is set only once no panel reports a playing close animation.
        for(int i = 0; i < m_in_out.Length; ++i)
        {
            if(m_in_out[i].IsClosePlaying())
            {   //playing
                
                plaingFlg = true;
            }
        }
        if(!plaingFlg)
        {
            m_mode = (int)mode.eAfterCalcEnd;
        }
    }
    protected override void Calc()
    {   
        int hit;
        bool nextFlowFlg = false;
        // hit is -1 when nothing was chosen. Values 0 to 5 pick an entry of m_next_tbl, 9999
        // returns to the previous flow, and any other value is used directly as the next flow
        // number.
        hit = HitCheck();
        
        if(hit >= 0)
        {
            if(hit >= 0 && hit < 6)
            {
                // Choosing the flow already shown does nothing; otherwise the live-origin flags
                // are cleared before leaving. For example, hit 2 with m_next_tbl[2] equal to
                // m_this_flow_no leaves nextFlowFlg false.
                if(m_next_tbl[hit] == m_this_flow_no){}
                else
                {
                    m_next_flow_no = m_next_tbl[hit];
                    nextFlowFlg = true;
                    TortezaMenuData.LiveToMemberMissionFlg = false;
                    TortezaMenuData.EventChallengeLiveFlg = false;
                    TortezaMenuData.EventBingoLiveFlg     = false;
                }
            }
            else if(hit == 9999)
            {
                // Going back keeps the live-origin flags, and the wipe check below reads them.
                m_next_flow_no = m_prev_flow_no;
                nextFlowFlg = true;
            }
            else
            {
                m_next_flow_no = hit;
                nextFlowFlg    = true;

                // Destinations below 100 clear the live-origin flags, as the table branch does;
                // destinations of 100 and above keep them.
                if(m_next_flow_no < 100)
                {
                    TortezaMenuData.LiveToMemberMissionFlg = false;
                    TortezaMenuData.EventChallengeLiveFlg = false;
                    TortezaMenuData.EventBingoLiveFlg     = false;
                }
            }
            
            if(nextFlowFlg)
            {
                m_out_wait_flg        = true;
                // A wipe-in plays when an event live flag is still set or the screen returns to
                // its previous flow. After a table hit the challenge and bingo flags are already
                // false, so there only EventScoreRankingLiveFlg or a destination equal to
                // m_prev_flow_no can trigger it.
                if(TortezaMenuData.EventChallengeLiveFlg ||
                   TortezaMenuData.EventBingoLiveFlg ||
                   TortezaMenuData.EventScoreRankingLiveFlg ||
                   m_next_flow_no ==m_prev_flow_no)
                {
                    m_wipe_manager.SetWipeInEnable(true);
                    m_wipe_manager.WipeInPlay();
                }
            }
        }
        
        // Second half of the board life cycle: once the close animation started by
        // ReleaseMenberBoard stops, the instance is destroyed and presses are accepted again.
        if(m_board_mode == eBoardMode.eClose)
        {
            if(!m_exp_board.IsClosePlaying())
            {
                GameObject.Destroy(m_exp_board_obj);
                m_exp_board = null;
                m_board_mode = eBoardMode.eNon;
            }
        }

    }
    
    //戻り値は押したボタンの番号
    private int HitCheck()
    {
        int ret = -1;
        
        // Scans the first seven main button scripts and keeps the first non-negative hit number,
        // so m_main_btn_scr needs at least seven entries.
        for(int i = 0; i < 7; ++i)
        {
            int no = m_main_btn_scr[i].GetHitNo();
            if(no >= 0)
            {
                ret = no;
                break;
            }
        }
        
        //タップ以外で（ボタンで）飛ぶ場合
        ret = m_main_menu.GetTouchResult();
        
        return ret;
    }
    
    public void ClickButton(int no)
    {
        // Clicks are ignored while a board is opening, open or closing.
        if(m_board_mode != eBoardMode.eNon)
        {return;}
        
        // Button 0 leaves through m_next_tbl[6]; every other button only plays the confirm sound
        // below.
        if(no == 0)
        {
            m_next_flow_no = m_next_tbl[6];
            m_out_wait_flg = true;
        }
        
        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
    }
    
    private void SetMemberData()
    {
         //LV表は取っておく
        List<qualanex.entity.AvatarMemberLv> lvList = TortezaMenuData.GetAvatarMemberLvList();
       
        // Rebuilt each time the in-animation starts, so board values reflect the member data at
        // that moment.
        m_menber_info = new sMemberInfo[C_MEMBER_NUM];
        //メンバー
        for(int i = 0; i < C_MEMBER_NUM; ++i)
        {
            TortezaAvatarMember member = TortezaMenuData.GetAvatarMemberData(i);    //ソート済み
            m_member[i].SetEnable(true);
            m_member[i].SetTextCanvasParentFalse(true);
            
            m_menber_info[i].type = 0;
            if(!member.Favorite) m_menber_info[i].type = 1;
            m_member[i].SetMemberNo(i,m_menber_info[i].type);
            
            //member lv表示
            m_menber_info[i].level = member.Lv;
            m_member[i].SetLv(m_menber_info[i].level);
            
            //member exp gage
            int listNum = lvList.Count;
            int nextEx = 0;
            // Finds the level band that contains the current level and takes its nextEx as the
            // experience needed for this level; when no band matches, nextEx stays 0.
            for(int t = 0; t < listNum; ++t)
            {
                if(m_menber_info[i].level >= lvList[t].minLv && m_menber_info[i].level <= lvList[t].maxLv)
                {
                    nextEx = lvList[t].nextEx;
                    break;
                }
            }
            
            // Experience left before the next level; for example, nextEx 100 and Exp 40 give 60.
            m_menber_info[i].rankUp = nextEx - member.Exp;

            int nowExp = 0;
            // Sums nextEx over every earlier level, 1 to level-1, to get the total experience
            // before this level. With a single band 1-10 whose nextEx is 100, level 3 adds 100
            // twice, and with Exp 40 nowExp becomes 240.
            for(int t = 1; t < m_menber_info[i].level; ++t)
            {
                for(int nowNo = 0; nowNo < listNum; ++nowNo)
                {
                    if(t >= lvList[nowNo].minLv && t <= lvList[nowNo].maxLv)
                    {
                        nowExp += lvList[nowNo].nextEx;
                        break;
                    }
                }
            }

            m_menber_info[i].nowExp  = nowExp+member.Exp;
                
            // Fill ratio within the current level; the example above gives 40/100 = 0.4. With
            // nextEx 0 the float division yields Infinity, or NaN when Exp is also 0, instead of
            // throwing.
            float gage = (float)member.Exp / (float)nextEx;
            m_member[i].SetGage(gage);
            
            m_member[i].SetNumber(-1);
        }
        
        
    }
    
    public void PressMenberBoard(int no)
    {
        // Only one board can exist, so a press while a board is open or still closing is ignored.
        if(m_board_mode == eBoardMode.eNon)
        {
            m_member_broad_id = no;
            
            bool rigth = false;
            // Members 0 to 2 get the right-hand prefab, and members 3 and above get the left-hand
            // one.
            if(no < 3)
            {   rigth = true;
            }
            
            ExpBoardCreate(rigth);
            m_exp_board.Open();
            m_board_mode = eBoardMode.eOpen;
        }
    }
    
    public void ReleaseMenberBoard(int no)
    {
        //現在閉じるとき
        if(m_board_mode == eBoardMode.eOpen)
        {
            // Only an open board is closed here; Calc finishes the close by destroying the board
            // once its animation stops.
            m_exp_board.Close();
            m_board_mode = eBoardMode.eClose;
        }
    }
    
    
    void ExpBoardCreate(bool rigth)
    {
        if(rigth)
        {
            m_exp_board_obj = GameObject.Instantiate(m_exp_board_r) as GameObject;
        }
        else
        {
            m_exp_board_obj = GameObject.Instantiate(m_exp_board_l) as GameObject;
        }
        // Parenting the board to the member's anchor with a zero local position puts it at the
        // anchor's spot. Unity's parent setter keeps the world position, so moving the board under
        // m_exp_board_create next keeps that spot, and only the local z is then forced to 300.
        m_exp_board_obj.transform.parent = m_exp_board_pre[m_member_broad_id].transform;
        m_exp_board_obj.transform.localPosition = Vector3.zero;

         //board をleft pos creat obj子へ

        m_exp_board_obj.transform.parent = m_exp_board_create.transform;
        m_exp_board_obj.transform.localPosition = new Vector3(m_exp_board_obj.transform.localPosition.x,m_exp_board_obj.transform.localPosition.y,300.0f);
        
        // The prefab must carry PelsanexResultExpBoardObject, which receives the canvas and the
        // pressed member's cached values as strings.
        m_exp_board = m_exp_board_obj.GetComponent<PelsanexResultExpBoardObject>();
        m_exp_board.SetCanvas(m_canvas);

        m_exp_board.SetMemberType(m_menber_info[m_member_broad_id].type);
        m_exp_board.SetNowLevel(m_menber_info[m_member_broad_id].level.ToString());
        m_exp_board.SetNowExp(m_menber_info[m_member_broad_id].nowExp.ToString());
        m_exp_board.SetRankUp(m_menber_info[m_member_broad_id].rankUp.ToString());
    }
}
