/*
 * Drives one card slot's display: sprite renderers, number displays and sprite switchers are set
 * from outside through the Set/Show methods, while Calc runs a per-frame state machine that cycles
 * the two flagged overlay animations. InitCard, through AnimeInit, must run before
 * SetArticipate(bool, int), SetEventCard or any non-idle Calc, because it allocates the flag array
 * those methods write and read. SetCard calls InitCard in both branches, so assigning a card
 * always resets every overlay, number and flag first. When both overlay flags are set, Calc
 * alternates them one forward-and-back cycle at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using prironor.ae;
using qualanex.entity;

public class LanrarelCard : MonoBehaviour
{
    /// <summary>
    /// Indexes both m_ae_object and m_ae_play_no_arr; num is the flag array length (3). Calc only
    /// scans sanka and tokkou, so new_card never takes part in the cycling.
    /// </summary>
    private enum eAeID
    {
        new_card,
        sanka,
        tokkou,
        num,
    }

    /// <summary>
    /// States of Calc: init picks the next animation, play waits for the forward pass, reverse_play
    /// waits for the return pass, end jumps straight to reverse_play, and non does nothing.
    /// </summary>
    private enum eAePlayMode
    {
        init,
        play,
        reverse_play,
        end,
        non,
    }

    /// <summary>
    /// Indexes m_number_tbl, so the inspector array must follow this order.
    /// </summary>
    private enum eNumberID
    {
        Level,
        Select0,
        Select1,
    }

    /// <summary>
    /// Indexes m_sprite_render_tbl, so the inspector array must follow this order.
    /// </summary>
    private enum eSprite
    {
        Card,
        Level,
        Max,
        Waku0,
        Waku1,
        Favorite,
        Circle,
    }

    /// <summary>
    /// Cast from an int in SetPropety; a non-NONE value is also the sprite index handed to
    /// m_sprite_change[0].
    /// </summary>
    public enum eProperty
    {
        MISO,
        KATSU,
        EBI,
        NONE
    }

    protected int m_hp = 0;
    protected int m_sp = 0;
    protected int m_ap = 0;
    protected int m_max_Level = 0;
    protected int m_select_no;
    /// <summary>
    /// Last level passed in; ShowLevel(true) redraws from this value.
    /// </summary>
    protected int m_set_level = 0;
    protected bool m_fade_state = false;
    /// <summary>
    /// Last state given to SetArticipate(bool, int); InitCard sets -1 so the next call with any
    /// other state restarts the cycle.
    /// </summary>
    protected int m_arti_state;
    /// <summary>
    /// Index into m_ae_object of the animation Calc is running or last ran; InitCard leaves it at
    /// -1.
    /// </summary>
    private int m_ae_play_no = 0;
    private eAePlayMode m_ae_play_mode = eAePlayMode.non;
    /// <summary>
    /// Per-eAeID request flags read by Calc; null until AnimeInit allocates the array.
    /// </summary>
    private bool[] m_ae_play_no_arr;

    protected bool m_view_select_no_flg;
    protected bool m_view_sanka_flg;
    protected bool m_view_tokkou_flg;

    public TortezaNumberManager[] m_number_tbl;
    public TortezaSpriteChange[] m_sprite_change;
    public SpriteRenderer[] m_sprite_render_tbl;
    public BelvevexAEController[] m_ae_object;
    public TortezaFade m_fade;
    public eProperty m_propety;

    // Update is called once per frame
    void Update()
    {
        // Advances the overlay state machine once per frame.
        Calc();
    }

    //---------------------------------------------------------------------
    public void Calc()
    {
        // For example, with both flags set and m_ae_play_no at sanka: init picks tokkou, play
        // waits, reverse_play hides it and returns to init, which now picks sanka, and so on.
        switch (m_ae_play_mode)
        {
            case eAePlayMode.init:
                {
                    int i;
                    bool active_flg = false;
                    int cnt = 0;
                    for (i = (int)eAeID.sanka; i < (int)eAeID.num; i++)
                    {
                        if (m_ae_play_no_arr[i])
                        {
                            active_flg = true;
                            cnt++;
                        }
                    }
                    // With no flag set the machine stays in init and starts nothing on each frame.
                    if (active_flg)
                    {
                        if (1 < cnt)
                        {
                            // Both flags are set, so pick whichever one did not run last.
                            // SetEventCard(true) presets tokkou here, so sanka plays first; a
                            // restart from SetArticipate presets sanka, so tokkou plays first.
                            if (m_ae_play_no != (int)eAeID.tokkou)
                            {
                                m_ae_play_no = (int)eAeID.tokkou;
                                m_ae_object[m_ae_play_no].SetFrameStartEnd(20, 0);
                                m_ae_object[m_ae_play_no].Play();
                                m_ae_play_mode = eAePlayMode.play;
                            }
                            else
                            {
                                m_ae_play_no = (int)eAeID.sanka;
                                m_ae_object[m_ae_play_no].SetFrameStartEnd(20, 0);
                                m_ae_object[m_ae_play_no].Play();
                                m_ae_play_mode = eAePlayMode.play;
                            }
                        }
                        else
                        {
                            // Exactly one flag is set, so this loop finds its index.
                            for (i = (int)eAeID.sanka; i < (int)eAeID.num; i++)
                            {
                                if (m_ae_play_no_arr[i])
                                {
                                    m_ae_play_no = i;
                                }
                            }
                            m_ae_object[m_ae_play_no].SetFrameStartEnd(20, 0);
                            m_ae_object[m_ae_play_no].Play();
                            m_ae_play_mode = eAePlayMode.play;
                        }
                    }
                }
                break;
            case eAePlayMode.play:
                if (!m_ae_object[m_ae_play_no].IsPlaying())
                {
                    // The frame range is the reverse of the one used to start, which takes the
                    // animation back.
                    m_ae_object[m_ae_play_no].SetFrameStartEnd(0, 20);
                    m_ae_object[m_ae_play_no].Play();
                    m_ae_play_mode = eAePlayMode.reverse_play;
                }
                break;
            case eAePlayMode.reverse_play:
                if (!m_ae_object[m_ae_play_no].IsPlaying())
                {
                    // Hiding after the return pass means nothing is shown between cycles.
                    m_ae_object[m_ae_play_no].Stop();
                    m_ae_object[m_ae_play_no].SetVisible(false);
                    m_ae_play_mode = eAePlayMode.init;
                }
                break;
            case eAePlayMode.end:
                m_ae_play_mode = eAePlayMode.reverse_play;
                break;
        }
    }

    //---------------------------------------------------------------------
    public void ShowSelectNumber(bool flag)
    {
        // Showing only enables the circle; the digits appear only through SetSelectNumber.
        if (flag)
        {
            m_sprite_render_tbl[(int)eSprite.Circle].enabled = true;
        }
        else
        {
            m_number_tbl[(int)eNumberID.Select1].SetNumberHide();
            m_number_tbl[(int)eNumberID.Select0].SetNumberHide();
            m_sprite_render_tbl[(int)eSprite.Circle].enabled = false;
        }
    }

    public void SetSelectNumber(int num)
    {
        m_select_no = num;

        // Zero or negative means no selection; InitCard passes -1 to hide the circle and both
        // digit slots.
        if (0 < m_select_no)
        {
            m_sprite_render_tbl[(int)eSprite.Circle].enabled = true;

            // Values 1 to 9 use the Select0 slot and values of 10 or more use Select1, with the
            // other slot hidden; for example, 7 goes to Select0 and 12 goes to Select1.
            if (m_select_no < 10)
            {
                m_number_tbl[(int)eNumberID.Select1].SetNumberHide();
                m_number_tbl[(int)eNumberID.Select0].SetNumber(m_select_no);
            }
            else
            {
                m_number_tbl[(int)eNumberID.Select0].SetNumberHide();
                m_number_tbl[(int)eNumberID.Select1].SetNumber(m_select_no);
            }
        }
        else
        {
            m_sprite_render_tbl[(int)eSprite.Circle].enabled = false;
            m_number_tbl[(int)eNumberID.Select1].SetNumberHide();
            m_number_tbl[(int)eNumberID.Select0].SetNumberHide();
        }
    }

    //---------------------------------------------------------------------
    public void ShowLevel(bool flag)
    {
        // Hiding also hides the number; showing re-runs SetLevelNumber, so Max versus digits is
        // decided again from the stored level.
        m_sprite_render_tbl[(int)eSprite.Level].enabled = flag;
        m_sprite_render_tbl[(int)eSprite.Max].enabled = flag;

        if (flag)
        {
            SetLevelNumber(m_set_level);
        }
        else
        {
            m_number_tbl[(int)eNumberID.Level].SetNumberHide();
        }
    }

    public void SetLevelNumber(int num)
    {
        m_set_level = num;
        m_sprite_render_tbl[(int)eSprite.Level].enabled = true;

        // The stored maximum only counts when it is positive. With max 50 and level 50 the Max
        // sprite replaces the digits, while a maximum still at 0 always shows the digits.
        if (0 < m_max_Level && m_max_Level == m_set_level)
        {
            m_number_tbl[(int)eNumberID.Level].SetNumberHide();
            m_sprite_render_tbl[(int)eSprite.Max].enabled = true;
        }
        else
        {
            m_sprite_render_tbl[(int)eSprite.Max].enabled = false;
            m_number_tbl[(int)eNumberID.Level].SetNumber(m_set_level);
        }
    }

    public void SetLevelNumber(int num, int max_level)
    {
        m_max_Level = max_level;
        m_set_level = num;
        m_sprite_render_tbl[(int)eSprite.Level].enabled = true;

        // Unlike the one-argument overload there is no positive check, so max 0 with level 0 shows
        // the Max sprite.
        if (m_max_Level == num)
        {
            m_number_tbl[(int)eNumberID.Level].SetNumberHide();
            m_sprite_render_tbl[(int)eSprite.Max].enabled = true;
        }
        else
        {
            m_sprite_render_tbl[(int)eSprite.Max].enabled = false;
            m_number_tbl[(int)eNumberID.Level].SetNumber(num);
        }
    }

    //---------------------------------------------------------------------
    public void SetArticipate(bool flag)
    {
        // Only toggles and starts the sanka animation directly; it neither sets the flag array nor
        // touches Calc's state.
        m_ae_object[(int)eAeID.sanka].SetVisible(flag);

        if (flag)
        {
            if (!m_ae_object[(int)eAeID.sanka].IsPlaying())
            {
                m_ae_object[(int)eAeID.sanka].Play();
            }
        }
    }

    public void SetArticipate(bool flag, int state)
    {
        // Stops and hides sanka before recording the flag, so Calc restarts it from a hidden
        // state.
        if (m_ae_object[(int)eAeID.sanka].IsPlaying())
        {
            m_ae_object[(int)eAeID.sanka].Stop();
        }
        m_ae_object[(int)eAeID.sanka].SetVisible(false);
        m_ae_play_no_arr[(int)eAeID.sanka] = flag;

        if (flag)
        {
            // The same state as before leaves the cycle running unchanged; a new state switches
            // m_sprite_change[2] to that sprite index and restarts Calc from init.
            if (m_arti_state != state)
            {
                m_arti_state = state;
                m_sprite_change[2].SetSprite(state);
                m_ae_play_mode = eAePlayMode.init;
                m_ae_play_no = (int)eAeID.sanka;
            }
        }
    }

    //---------------------------------------------------------------------
    public void SetNew(bool flag)
    {
        // Visibility and playback of new_card are handled only here; Calc never drives it.
        m_ae_object[(int)eAeID.new_card].SetVisible(flag);

        if (flag)
        {
            if (!m_ae_object[(int)eAeID.new_card].IsPlaying())
            {
                m_ae_object[(int)eAeID.new_card].Play();
            }
        }
    }

    //---------------------------------------------------------------------
    public void SetFade(bool flag)
    {
        m_fade.SetEnable(flag);
    }

    //---------------------------------------------------------------------
    public void SetCard(Sprite sprite)
    {
        if (null != sprite)
        {
            // Resets everything first, then replaces the empty frame (Waku0) with the card image;
            // a null sprite leaves the freshly reset empty frame.
            InitCard();
            m_sprite_render_tbl[(int)eSprite.Waku0].enabled = false;
            m_sprite_render_tbl[(int)eSprite.Card].enabled = true;
            m_sprite_render_tbl[(int)eSprite.Card].sprite = sprite;
        }
        else
        {
            InitCard();
        }
    }

    public void SetCardSprite(Sprite sprite)
    {
        // Swaps the image only, without the full reset that SetCard performs.
        m_sprite_render_tbl[(int)eSprite.Card].enabled = true;
        m_sprite_render_tbl[(int)eSprite.Card].sprite = sprite;
    }

    public void EmptyCard()
    {
        m_sprite_render_tbl[(int)eSprite.Waku0].enabled = true;
        m_sprite_render_tbl[(int)eSprite.Card].enabled = false;
        m_sprite_render_tbl[(int)eSprite.Card].sprite = null;
    }

    public void SetPropety(int num)
    {
        m_propety = (eProperty)num;

        // Any int is cast without a range check. Non-NONE values show switcher 0 with the property
        // index and set switcher 1 to sprite 0; NONE hides switcher 0 and sets switcher 1 to
        // sprite 1.
        if ((int)eProperty.NONE != num)
        {
            m_sprite_change[0].SetVisible(true);
            m_sprite_change[0].SetSprite((int)m_propety);
            m_sprite_change[1].SetSprite(0);
        }
        else
        {
            m_sprite_change[0].SetVisible(false);
            m_sprite_change[1].SetSprite(1);
        }
    }

    public void SetFavorite(bool flag)
    {
        m_sprite_render_tbl[(int)eSprite.Favorite].enabled = flag;
    }

    public void SetEventCard(bool flag)
    {
        // Mirrors SetArticipate(bool, int): stop and hide tokkou, then record the flag. Passing
        // true always restarts Calc from init with tokkou marked as the last one run.
        if (m_ae_object[(int)eAeID.tokkou].IsPlaying())
        {
            m_ae_object[(int)eAeID.tokkou].Stop();
        }
        m_ae_object[(int)eAeID.tokkou].SetVisible(false);

        if (flag)
        {
            m_ae_play_mode = eAePlayMode.init;
            m_ae_play_no = (int)eAeID.tokkou;
        }

        m_ae_play_no_arr[(int)eAeID.tokkou] = flag;
    }

    public void InitCard()
    {
        // AnimeInit runs first so the flag array exists before SetEventCard writes into it below.
        AnimeInit();
        EmptyCard();
        SetPropety((int)eProperty.NONE);
        SetNew(false);
        ShowLevel(false);
        SetFade(false);
        SetSelectNumber(-1);
        SetArticipate(false);
        SetFavorite(false);
        // -1 matches no given state, so the next SetArticipate(true, state) with any other state
        // restarts the animation cycle.
        m_arti_state = -1;
        SetEventCard(false);
        // Leaves Calc idle with no animation chosen, and the loop below clears every request flag.
        m_ae_play_no = -1;
        m_ae_play_mode = eAePlayMode.non;
        ////////////////////////////////////////////////
        if (null != m_ae_play_no_arr)
        {
            for (int i = 0; i < (int)eAeID.num; i++)
            {
                m_ae_play_no_arr[i] = false;
            }
        }
    }

    //---------------------------------------------------------------------
    private void AnimeInit()
    {
        m_ae_play_mode = eAePlayMode.non;
        // Allocates the array only on first use; later calls keep the existing array, which
        // InitCard then clears.
        m_ae_play_no = (int)eAeID.sanka;

        if (null == m_ae_play_no_arr)
        {
            m_ae_play_no_arr = new bool[(int)eAeID.num];
            for (int i = 0; i < (int)eAeID.num; i++)
            {
                m_ae_play_no_arr[i] = false;
            }
        }
    }
}
