/*
 * Shows the result of a card limit break. Init picks the base and material cards from menu data,
 * then fills the card sprites and the number, name, level and limit texts. Once the card list has
 * loaded, the limit movie plays. Calc waits for the movie to end, or for Skip, then opens the
 * buttons, panels and texts. After the panel finishes opening, it plays the level-up effects and
 * then the limit effect, while the level and limit values flash each frame. Ok sets the next flow,
 * and the out steps close the UI and restart the game BGM.
 */
using UnityEngine;

using talvanex;
using mt.yt;
using mt;
using prironor.ae;
using prironor.ui.pack;
using mt.yt.ui;
using prironor.ui;

public class LanrarelFlowLimitBreakUp : TortezaFlowBase
{
    /// <summary>
    /// Seconds counted only after the limit movie reports it is no longer playing, before the
    /// result UI opens.
    /// </summary>
    private const float c_DELAY_CHANGE = 3.0f;
    // 遷移先テーブル

    protected int[] m_next_tbl;

    /// <summary>
    /// Indexed by eAeID, so the array must hold at least four entries in that order.
    /// </summary>
    public BelvevexAEController[] m_ae_obj;

    /// <summary>
    /// Its open and close animations gate the level-up effects and the end of the out animation.
    /// </summary>
    public CguiBase m_in_out;
    public CguiBase m_main;

    public CguiBtnBase[] m_btn_base_tbl;
    public TortezaSpriteChangeList[] m_sprite_change_tbl;
    public prironor.ui.BelvevexUIButtonAdvanced[] m_ui_btn_tbl;

    public GameObject   m_fade_object;

    public GameObject   m_back_obj;
    /// <summary>
    /// Entries 0, 1 and 3 show the base card and entry 2 shows the material card.
    /// </summary>
    public SpriteRenderer[] m_sprite_render;

    /// <summary>
    /// Indexed by eTextID, so there must be no more entries than the four strings in m_text.
    /// </summary>
    public TortezaTextBase[] m_text_object;
    //---------------------------------------------------------------
    // データ系
    //---------------------------------------------------------------
    private TortezaCardList m_card_list;

    protected bool m_init_flag;

    protected float m_time;
    /// <summary>
    /// Set when the movie delay runs out or when Skip is pressed, and it opens the UI on the next
    /// Calc.
    /// </summary>
    protected bool m_end_movie;

    // 選択オブジェクト番号
	protected int m_base_id;
	/// <summary>
	/// Card list index of the material card, read from menu select parameter 0.
	/// </summary>
	protected int m_sozai_id;

    protected bool favo;

    // 文字列バッファ
    protected string[] m_set_string;
    protected string[] m_text;

    // 編集用カード
    protected TortezaCard m_card_temp;

    /// <summary>
    /// Drives the alpha part of the colour tag that makes the level and limit values flash.
    /// </summary>
    protected LanrarelTextFlash m_text_flash;

    protected CguiBase m_fade;

    /// <summary>
    /// ColorToString turns this into the hex string 237bff (35, 123 and 255).
    /// </summary>
    protected Color32 m_text_color_change;
    public float m_sound_delay = 1.0f;
    /// <summary>
    /// Grows by deltaTime until it reaches m_sound_delay, and then the limit-up sound plays once,
    /// guarded by m_sound_f.
    /// </summary>
    protected float m_sound_timer;
    protected bool m_sound_f;

    /// <summary>
    /// Set once the level-up effects have started, so they start only once.
    /// </summary>
    private bool m_telop_isplay;
    /// <summary>
    /// Set once LevelUp2 has finished and the Limit effect has started.
    /// </summary>
    private bool m_act_play;

    //================================================================
    /*
    *	eAeID	
    */
    //================================================================
    private enum eAeID
    {       
        /// <summary>
        /// The values are array indices into m_ae_obj, so changing their order changes which effect
        /// each call drives.
        /// </summary>
        Limit = 0,	
        LevelUp,	
        LimitMovie,	
        LevelUp2,	
	};	
    
    //================================================================
    /*
    *	eBtnID	
    */
    //================================================================
    private enum eBtnID
    {		
        /// <summary>
        /// The values match the index passed to ButtonHit when Init registers m_ui_btn_tbl, so
        /// button 0 is Ok and button 1 is Skip.
        /// </summary>
        Ok = 0,	
        Skip,	
	};	
    
    //================================================================
    /*
    *	eSpriteID	
    */
    //================================================================
    private enum eSpriteID
    {		
        AnimCard0 = 0,	
        AnimCard1,	
        AnimCard3,	
        Card,	
	};	
    
    //================================================================
    /*
    *	eTextID	
    */
    //================================================================
    private enum eTextID
    {		
        No = 0,	
        Name,	
        Level,	
        Limit,	
    };	


    /// <summary>
    /// Must run before the in steps: it builds the transition table, the sprites, the text strings
    /// and the effect visibility that Calc relies on.
    /// </summary>
    public override void Init()
    {
		base.Init();

        m_card_list = TortezaCardListAsset.GetCardList();
        m_card_list.LoadListClear();

        // Replaces the prefab reference with a new instance, parents it to this object and takes
        // its CguiBase as the fade panel.
        m_fade_object = Instantiate(m_fade_object) as GameObject;
        m_fade_object.transform.localPosition = new Vector3(0.0f, 0.0f, -502.0f);
        m_fade_object.transform.parent = gameObject.transform;
        m_fade = m_fade_object.GetComponent<CguiBase>();

        m_text_color_change = new Color32(35, 123, 255, 255);

        m_text_flash = gameObject.AddComponent<LanrarelTextFlash>();
        m_text_flash.Init();

        // Entry 2 of the flow data holds the transition count, and entries 3 onward hold the
        // targets. ButtonHit reads index 6, so the count must be at least 7.
        int tmp = int.Parse(m_data_str_tbl[2]);

        favo = false;

        // 遷移テーブルの最大値を取得
        if( tmp > 0 )
        {
            m_next_tbl = new int[tmp];
            for( int i = 0; i < tmp; i++ )
            {
                m_next_tbl[i] = int.Parse( m_data_str_tbl[3 + i] );
            }
        }

        //--------------------------
	    // color change
        //--------------------------
        if ( m_sprite_change_tbl != null)
        {
            m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(1);

            m_sprite_change_tbl[0].m_sprite_change_list[1].SetSprite(0);
            m_sprite_change_tbl[0].m_sprite_change_list[2].SetSprite(0);
            m_sprite_change_tbl[0].m_sprite_change_list[3].SetSprite(0);

            m_sprite_change_tbl[1].m_sprite_change_list[0].SetSprite(6);

            m_sprite_change_tbl[2].m_sprite_change_list[0].SetSprite(1);

            m_sprite_change_tbl[3].m_sprite_change_list[0].SetSprite(2);
            m_sprite_change_tbl[3].m_sprite_change_list[1].SetSprite(2);

            m_sprite_change_tbl[4].m_sprite_change_list[0].SetSprite(2);
            m_sprite_change_tbl[4].m_sprite_change_list[1].SetSprite(2);
        }

        // Menu data supplies the card by its long parameter. SelectIdUpdate then records which
        // card table entry holds that card.
        m_card_temp = TortezaMenuData.GetCardInId(TortezaMenuData.GetLongParam());

		SelectIdUpdate(m_card_temp.ID);

        // CardID appears to be 1-based, while the card list sprite index is 0-based.
        m_base_id = m_card_temp.CardID-1;
		m_sozai_id = TortezaMenuData.GetSelectParam(0);

		// These sprites are set again in InAnimeStartCalc once the card list reports loading done.
		m_sprite_render[0].sprite = m_card_list.GetCardSprite(m_base_id, false);
		m_sprite_render[1].sprite = m_card_list.GetCardSprite(m_base_id, false);
		m_sprite_render[2].sprite = m_card_list.GetCardSprite(m_sozai_id, false);
		m_sprite_render[3].sprite = m_card_list.GetCardSprite(m_base_id, false);

        if ( m_ui_btn_tbl != null)
        {
            for (int i = 0; i < m_ui_btn_tbl.Length; i++)
            {
                // The loop index becomes the click argument, which maps each button to an eBtnID
                // value.
                m_ui_btn_tbl[i].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, ButtonHit, i);
            }
        }

        m_text = new string[4];
        m_text[(int)eTextID.No]    = LanrarelTextTable.GetText(eTextTblYt.no) + m_card_temp.OrderNo.ToString("D4");
        m_text[(int)eTextID.Name]  = m_card_temp.Name;
        // The maximum level is wrapped in a smaller size tag. Calc later rebuilds this string with
        // a flashing colour tag.
        m_text[(int)eTextID.Level] = m_card_temp.Lv + LanrarelTextTable.GetText(eTextTblYt.slash) + "<size=17>" + m_card_temp.MaxLv + "</size>";
        m_text[(int)eTextID.Limit] = m_card_temp.OverLv + LanrarelTextTable.GetText(eTextTblYt.slash) + "<size=17>" + m_card_temp.OverMaxLv + "</size>";

        // テキスト初期化

        for (tmp = 0; tmp < m_text_object.Length; tmp++)
        {
            m_text_object[tmp].SetCanvasParentFalse(true);
            m_text_object[tmp].CreateText(0.0f);
            m_text_object[tmp].m_ofs_pos += new Vector3(0.0f, 0.0f, -10.0f);
        }

        m_init_flag = false;
        m_end_movie = false;
        m_time = 0.0f;

        // Stops the game BGM for this screen. OutAnimeWaitCalc starts it again on exit.
        m_audio_manager.IStop2D((int)TortezaAudioManager.eChSE.GameBGM);

        // The level-up and limit effects stay hidden until Calc plays them after the panel has
        // opened.
        m_ae_obj[(int)eAeID.LevelUp].SetVisible(false);
        m_ae_obj[(int)eAeID.LevelUp2].SetVisible(false);
        m_ae_obj[(int)eAeID.Limit].SetVisible(false);
    }

    /// <summary>
    /// Repeats until the card list has loaded. Then it refreshes the sprites, shows the backdrop,
    /// starts the limit movie and moves to the in-wait mode.
    /// </summary>
    protected override void InAnimeStartCalc ()
    {
        if (m_card_list.GetEndLoad())
        {
            m_sprite_render[0].sprite = m_card_list.GetCardSprite(m_base_id, false);
            m_sprite_render[1].sprite = m_card_list.GetCardSprite(m_base_id, false);
            m_sprite_render[2].sprite = m_card_list.GetCardSprite(m_sozai_id, false);
            m_sprite_render[3].sprite = m_card_list.GetCardSprite(m_base_id, false);

            m_mode = MODE_IN_ANIME_WAIT;

            m_back_obj.SetActive(true);

            m_ae_obj[(int)eAeID.LimitMovie].Play();
        }
    }

    /// <summary>
    /// Per-frame step. First the delayed sound, then either the movie wait and UI opening, or the
    /// effect chain and text flashing.
    /// </summary>
    protected override void Calc ()
    {
        if (!m_sound_f)
        {
            if (m_sound_timer < m_sound_delay)
            {
                m_sound_timer += Time.deltaTime;
            }
            else
            {
                // Stops any sound on the Fev channel first, so the limit-up sound takes it over.
                if (m_audio_manager.IIsPlaying((int)(TortezaAudioManager.eChSE.Fev)))
                {
                    m_audio_manager.IStop2D((int)(TortezaAudioManager.eChSE.Fev));
                }
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.member_success_limit_up)
                                        , (int)(TortezaAudioManager.eChSE.Fev), false);

                m_sound_f = true;
            }
        }

        if (!m_init_flag)
        {
            if (!m_end_movie)
            {
                // This return skips the rest of Calc, including HitCheck, for as long as the movie
                // plays.
                if (m_ae_obj[(int)eAeID.LimitMovie].IsPlaying())
                {
                    return;
                }

                m_time += Time.deltaTime;

                // With the 3.0 delay, the UI opens about three seconds after the movie stops, not
                // at the moment it stops.
                if (m_time > c_DELAY_CHANGE)
                {
                    m_end_movie = true;
                    m_ae_obj[(int)eAeID.LimitMovie].SetVisible(false);
                }

            }
            else
            {
                // Runs only once, in the frame after m_end_movie becomes true. It hides the
                // backdrop, opens all panels and writes the initial texts.
                m_back_obj.SetActive(false);

                if ( m_btn_base_tbl != null)
                {
                    for (int i = 0; i < m_btn_base_tbl.Length; i++) { m_btn_base_tbl[i].Open(); }
                }

                m_fade.Open();
                m_in_out.Open();
                m_main.Open();

                for (int i = 0; i < m_text_object.Length; i++)
                {
                    m_text_object[i].SetText(m_text[i]);
                }

                m_init_flag = true;
            }
        }
        else
        {
            // Waits for the in-out panel's open animation to finish, then starts both level-up
            // effects and the rank-up sound together.
            if (!m_telop_isplay && !m_in_out.IsOpenPlaying())
            {
                m_ae_obj[(int)eAeID.LevelUp].Play();
                m_ae_obj[(int)eAeID.LevelUp2].Play();
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_rank_up), false);
                m_telop_isplay = true;
            }

            // 白⇔青限界値点滅
            if(!m_act_play && m_telop_isplay && !m_ae_obj[(int)eAeID.LevelUp2].IsPlaying())
            {
                // LevelUp2 counts as finished once it is no longer playing after being started. It
                // is then hidden and the Limit effect takes over.
                m_act_play = true;
                m_ae_obj[(int)eAeID.LevelUp2].SetVisible(false);
                m_ae_obj[(int)eAeID.Limit].Play();
            }
            m_text_flash.run();
            // The colour tag is # plus the RGB hex from ColorToString plus whatever GetRichAlpha
            // returns, for example #237bff followed by the alpha. So only the maximum level
            // flashes.
            m_text_object[(int)eTextID.Level].SetText(m_card_temp.Lv + LanrarelTextTable.GetText(eTextTblYt.slash) + "<size=17><color=#" + ColorToString(m_text_color_change) + m_text_flash.GetRichAlpha() + ">" + m_card_temp.MaxLv + "</color></size>");
            // The same colour tag here wraps the current over-level value instead of the maximum.
            m_text_object[(int)eTextID.Limit].SetText("<color=#" + ColorToString(m_text_color_change) + m_text_flash.GetRichAlpha() + ">" + m_card_temp.OverLv + "</color>" + LanrarelTextTable.GetText(eTextTblYt.slash) + "<size=17>" + m_card_temp.OverMaxLv + "</size>");
        }
        HitCheck();
    }

    /// <summary>
    /// Waits until no button reports IsFixAnim. Then it closes the title, texts, fade and in-out
    /// panel and moves to the out-wait mode.
    /// </summary>
    protected override void OutAnimeStartCalc ()
    {
        if (m_in_out != null && m_main != null)
        {
            bool all_close_ok = true;

            // Unlike Calc, this loop does not check m_btn_base_tbl for null.
            for (int i = 0; i < m_btn_base_tbl.Length; i++)
            {
                if (m_btn_base_tbl[i].IsFixAnim() == true) { all_close_ok = false; }
            }

            if (all_close_ok == true)
            {        
                TitleClose();

                for (int i = 0; i < m_text_object.Length; i++)
                {
                    m_text_object[i].SetEnable(false);
                }

                m_fade.Close();
                m_in_out.Close();

                m_mode = MODE_OUT_ANIME_WAIT;
            }
        }
    }
    
    /// <summary>
    /// The screen ends when the in-out panel's state reaches non. It also ends at once when either
    /// panel is missing.
    /// </summary>
    protected override void OutAnimeWaitCalc ()
    {
        if (m_in_out != null && m_main != null)
        {
            if (m_in_out.state == eGuiState.non)
            {
                m_mode = MODE_OUT_ANIME_END;

                // When the downloaded-BGM flag is set, it loops the downloaded clip. Otherwise it
                // loops the basic BGM clip on the GameBGM channel.
                if ( TortezaMenuData.BgmDlUseFlg == false)
                {
                    m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.bgm_basic)
                                            , (int)(TortezaAudioManager.eChSE.GameBGM), true);
                }
                else
                {
                    m_audio_manager.IPlay2D(TortezaMenuData.BgmDlClip.m_audio_clip, (int)(TortezaAudioManager.eChSE.GameBGM), true);
                }

                TortezaMenuData.BgmNo = 18;
            }
        }
        else
        {
            m_mode = MODE_OUT_ANIME_END;
        }
    }
    
    // 選択できるボタンの判定
    private int HitCheck ()
    {
        // Returns the first non-negative hit number from the first seven m_main_btn_scr entries,
        // or -1 if none is hit.
        int ret_no = -1;

        for (int i = 0; i < 7; i++)
        {
            int hit_no = m_main_btn_scr[i].GetHitNo();

            if (hit_no >= 0) { ret_no = hit_no; break; }
        }
        
        return ret_no;
    }
    
    // 選択できるボタンの判定(ダイレクト)
    private int HitCheck2(Vector3 pos)
    {
        int ret_no = -1;
        TortezaTouchId tmp_id = null;

        // Converts a screen position to a world point with the target camera. It returns -1 if no
        // 2D collider lies there, if the raycast hits nothing, or if the hit object has no
        // TortezaTouchId.
        Vector2 touchPos = (Vector2)m_tar_cam.ScreenToWorldPoint(pos);

        Collider2D hit_col = Physics2D.OverlapPoint(touchPos);

        if ( hit_col )
        {
            RaycastHit2D hit = Physics2D.Raycast( touchPos, -Vector2.up);
            if ( hit )
            {
                tmp_id = hit.collider.gameObject.GetComponent< TortezaTouchId >();

                if ( tmp_id != null )
                {
                    ret_no = tmp_id.No;
                }
            }
        }

        return ret_no;
    }

    //----------------------------------------------------------------

    public void ButtonHit(int no)
    {
        // Called by the UI buttons with their index from Init.
        switch (no)
        {
            case (int)(eBtnID.Ok):
                if (m_out_wait_flg == false)
                {
                    // The m_out_wait_flg check means only the first Ok sets the next flow. Later
                    // presses only play the sound.
                    m_next_flow_no = m_next_tbl[6];
                    m_out_wait_flg = true;
                }
                m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
                break;
            case (int)(eBtnID.Skip):
                if (m_audio_manager.IIsPlaying((int)(TortezaAudioManager.eChSE.Fev)))
                {
                    m_audio_manager.IStop2D((int)(TortezaAudioManager.eChSE.Fev));
                }
                // Skip hides the movie and sets m_end_movie, so the next Calc opens the UI without
                // waiting for the delay.
                m_ae_obj[(int)eAeID.LimitMovie].SetVisible(false);
                m_end_movie = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Scans the menu card table. Each entry whose card ID matches becomes the detail card ID, so
    /// with duplicates the last match wins, and with no match the ID is left unchanged.
    /// </summary>
    private void SelectIdUpdate(long Id)
    {
        int[] tbl = TortezaMenuData.GetCardTbl();

        for (int i = 0; i < tbl.Length; i++)
        {
            TortezaCard card = TortezaMenuData.GetCard(tbl[i]);
            if (Id == card.ID)
            {
                TortezaMenuData.SetDetailCardId(tbl[i]);
            }
        }
    }

    /// <summary>
    /// Formats the r, g and b bytes as six lowercase hex digits with no alpha, for example (35,
    /// 123, 255) gives 237bff.
    /// </summary>
    private string ColorToString(Color32 src)
    {
        string tmp = string.Empty;

        tmp += src.r.ToString("x2");
        tmp += src.g.ToString("x2");
        tmp += src.b.ToString("x2");

        return tmp;
    }
};
