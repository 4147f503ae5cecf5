/*
 * Shows the avatar top menu. Init parses the next-flow table from m_data_str_tbl and gathers each
 * button object's components, giving each button sprite i and routing its click to ButtonHit(i).
 * ButtonHit sends button 0 to m_next_tbl[6] and button 1 to m_next_tbl[7]. Calc maps main-button
 * hits 0 to 5 through m_next_tbl[0..5] and 9999 to the previous flow; both paths only set
 * m_next_flow_no and m_out_wait_flg. The animation overrides open and close m_in_out and move
 * m_mode.
 */
using UnityEngine;
using prironor.ui;

/// <summary>
/// アバタートップ
/// </summary>
public class LanrarelFlowGachaDataAvatarTop: TortezaFlowBase
{
    // 画面の状態 (TortezaFlowBase.m_mode)
    enum eMode
    {
        /// <summary>
        /// Maps the screen states onto the base mode constants; PreInitialize reuses
        /// MODE_OUT_ANIME_END.
        /// </summary>
        InAnimeWait = MODE_IN_ANIME_WAIT,
        OutAnimeWait = MODE_OUT_ANIME_WAIT,
        PreInitialize = MODE_OUT_ANIME_END,
    }
    enum eAvatar
    {
        Head,       //　頭 or 覆面
        Body,
    }

    public CguiBase m_in_out;

    public GameObject[] m_btn_obj_tbl;
    protected CguiBtnBase[] m_btn_base_tbl;
    protected TortezaSpriteChangeList[] m_sprite_change_tbl;

    protected BelvevexUIButtonAdvanced[] m_ui_btn_tbl;
    
    protected int m_select_op;

    protected bool m_connect_retry;

    protected int[] m_next_tbl;

    #region 外部から呼び出される関数
    public override void Init()
    {
        base.Init();

        int                 next_num;

        // m_data_str_tbl[2] counts the next-flow entries stored from index 3; ButtonHit reads
        // entries 6 and 7, so at least 8 entries are needed.
        next_num = int.Parse(m_data_str_tbl[2]);

        int             i;

        if (next_num > 0)
        {
            m_next_tbl = new int[next_num];
            for (i = 0; i < next_num; i++)
            {
                m_next_tbl[i] = int.Parse(m_data_str_tbl[3 + i]);
            }
        }

        m_btn_base_tbl = new CguiBtnBase[m_btn_obj_tbl.Length];
        m_sprite_change_tbl = new TortezaSpriteChangeList[m_btn_obj_tbl.Length];
        m_ui_btn_tbl   = new BelvevexUIButtonAdvanced[m_btn_obj_tbl.Length];


        // Every button object must carry all three components; each one shows sprite index i and
        // reports i to ButtonHit.
        for (i = 0; i < m_btn_obj_tbl.Length; i++)
        {
            m_btn_base_tbl[i] = m_btn_obj_tbl[i].GetComponent<CguiBtnBase>();
            m_sprite_change_tbl[i] = m_btn_obj_tbl[i].GetComponent<TortezaSpriteChangeList>();
            m_ui_btn_tbl[i]    = m_btn_obj_tbl[i].GetComponent<BelvevexUIButtonAdvanced>();

            m_sprite_change_tbl[i].m_sprite_change_list[0].SetSprite(i);
            m_ui_btn_tbl[i].AddInputDelegate<int>(eEventType.CLICK, ButtonHit, i);
        }

    }

    #endregion
    #region shkからオーバーライドされる関数

    protected override void InAnimeStartCalc()
    {
        if (m_btn_base_tbl != null)
        {
            for (int i = 0; i < m_btn_base_tbl.Length; i++)
            {
                m_btn_base_tbl[i].Open();
            }
        }
        
        m_in_out.Open();

        m_mode = (int)eMode.InAnimeWait;
    }

    protected override void Calc()
    {
        int push_num;
        bool next_flg = false;

        push_num = HitCheck();

        // Hits 0 to 5 go through m_next_tbl unless they name this flow, 9999 returns to the
        // previous flow, and other values are ignored here.
        if (push_num >= 0 && !m_out_wait_flg)
        {
            if (push_num >= 0 && push_num < 6)
            {
                if (m_next_tbl[push_num] != m_this_flow_no)
                {
                    m_next_flow_no = m_next_tbl[push_num];
                    next_flg = true;
                }
            }
            else if (push_num == 9999)
            {
                m_next_flow_no = m_prev_flow_no;
                next_flg = true;
            }

            // 別のに飛ぶときだけ処理をする
            if (next_flg)
            {
                m_out_wait_flg = true;
            }
        }

    }

    protected override void OutAnimeStartCalc()
    {
        // With m_in_out set, the title and panel close at once and the mode moves to OutAnimeWait;
        // without it, the mode is left as is.
        if (m_in_out != null)
        {
            bool play_flg = true;

            
            if (play_flg)
            {
                TitleClose();
                m_in_out.Close();
                m_mode = (int)eMode.OutAnimeWait;
            }
        }
    }

    protected override void OutAnimeWaitCalc()
    {
        // A missing panel skips the wait and goes straight to PreInitialize.
        if (m_in_out != null)
        {
            if (m_in_out.state == eGuiState.non)
            {
                m_mode = (int)eMode.PreInitialize;
            }
        }
        else
        {
            m_mode = (int)eMode.PreInitialize;
        }
    }
    #endregion

    #region 独自の関数

    /// <summary>
    /// Returns the first non-negative hit number among the seven main-button scripts, or -1 if none
    /// was hit.
    /// </summary>
    int HitCheck()
    {
        int result = -1;

        for (int i = 0; i < 7; i++)
        {
            int hitNo = m_main_btn_scr[i].GetHitNo();

            if (hitNo >= 0)
            {
                result = hitNo;
                break;
            }
        }

        return result;
    }

    void ButtonHit(int num)
    {
        switch (num)
        {
            case 0:     //  アクセサリ
                // An exit that is already pending keeps its target, but the click sound still
                // plays.
                if( !m_out_wait_flg )
                {
                    m_next_flow_no = m_next_tbl[6];
                    m_out_wait_flg = true;
                }

                m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );
                break;
            
			case 1:		//  ユニフォーム 
                if (!m_out_wait_flg)
                {
                    m_next_flow_no = m_next_tbl[7];
                    m_out_wait_flg = true;
                }

                m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );
                break;
                
        }

        // Both select parameters are reset on every call, whatever num is; parameter 1 is what the
        // box screen reads as its starting sort, so that screen opens with order 0.
        TortezaMenuData.SetSelectParam( 0, 0 );
        TortezaMenuData.SetSelectParam( 1, 0 );
    }

#endregion
}
