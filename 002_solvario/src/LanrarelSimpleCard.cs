/*
 * Drives a card slot that shows either a card sprite or an empty frame, plus an attribute icon, a
 * number and a special-effect animation. The sprite renderers are indexed by c_CARD0 and c_WAKU0.
 * SetCard and EmptyCard switch which of the two is enabled, and EmptyCard also resets the
 * attribute to NONE. SetEventMark arms the effect, and Update calls Calc every frame to step a
 * small state machine: it plays the effect one way, plays it back, then hides it.
 */
using UnityEngine;

public class LanrarelSimpleCard : MonoBehaviour {
    public enum Attribute {
        MISO = 0,
        KATSU,
        EBI,

        NONE,
    }

    public TortezaNumberManager m_number;
    public TortezaSpriteChange[] m_sprite_change;
    public SpriteRenderer[] m_sprite_render_tbl;

    public prironor.ae.BelvevexAEController m_tokkou;

    /// <summary>
    /// Set by SetEventMark and read only in the init state, where it decides whether a play cycle
    /// starts.
    /// </summary>
    private bool m_play_ae_flg = false;

    private enum eAePlayMode {
        init = 0,

        play,
        reverse_play,

        end,

        non,
    }

    private const int c_NUMBER = 0;

    private const int c_CARD0 = 0;
    private const int c_WAKU0 = 1;

    /// <summary>
    /// Starts at non, where Calc does nothing until SetEventMark(true) moves it to init.
    /// </summary>
    private eAePlayMode m_ae_play_mode = eAePlayMode.non;

    //カードの属性の状態を保持.
    public Attribute m_attribute;

    public void setNumber(int num)
    {
        m_number.SetNumber(num);
    }
	
	// Update is called once per frame
	void Update () {
        Calc();
	}

    public void Calc() {
        
        switch (m_ae_play_mode) {
        case eAePlayMode.init:
            if (m_play_ae_flg == true) {

                m_tokkou.SetFrameStartEnd(20, 0); //20F目で再生開始
                m_tokkou.Play();
                m_ae_play_mode = eAePlayMode.play;
            }
            break;
        // When the first pass, frame 20 down to 0, has finished, this plays frames 0 to 20.
        case eAePlayMode.play:
            if (m_tokkou.IsPlaying() == false) {

                m_tokkou.SetFrameStartEnd(0, 20);
                m_tokkou.Play();
                m_ae_play_mode = eAePlayMode.reverse_play;
            }
            break;

        // After the return pass, the effect is stopped and hidden and the mode goes back to init,
        // where a flag that is still set starts the cycle again.
        case eAePlayMode.reverse_play:
            if (m_tokkou.IsPlaying() == false) {
                m_tokkou.Stop();
                m_tokkou.SetVisible(false);
                m_ae_play_mode = eAePlayMode.init;
            }
            break;

        // end only hands over to reverse_play, whose finish check then stops and hides the effect.
        case eAePlayMode.end:
            m_ae_play_mode = eAePlayMode.reverse_play;
            break;
        default:
            break;
        }
    }

	public void SetCard( Sprite sprite ) {

        if( sprite != null ) {
            // EmptyCard resets the frame and the attribute first, then the frame is hidden again
            // so that only the card sprite shows.
            EmptyCard();
            m_sprite_render_tbl[c_WAKU0].enabled = false;
            m_sprite_render_tbl[c_CARD0].enabled = true;
            m_sprite_render_tbl[c_CARD0].sprite = sprite;
        
        } else {
            EmptyCard();
        }

        return;
    }

    /// <summary>
    /// Unlike SetCard, this leaves the frame renderer and the attribute as they are.
    /// </summary>
    public void SetCardSprite(Sprite sprite)
    {
        m_sprite_render_tbl[c_CARD0].enabled = true;
        m_sprite_render_tbl[c_CARD0].sprite = sprite;
    }

    public void EmptyCard() {
        m_sprite_render_tbl[c_WAKU0].enabled = true;
        m_sprite_render_tbl[c_CARD0].enabled = false;
        m_sprite_render_tbl[c_CARD0].sprite = null;
        SetAttribute((int)Attribute.NONE);
    }

    public void SetAttribute(int num) {
        m_attribute = (Attribute)num;

        // Any value other than NONE is used directly as the icon sprite index (EBI, 2, selects
        // sprite 2) while the second changer shows sprite 0. NONE hides the icon and shows sprite
        // 1.
        if(num != (int)Attribute.NONE) {
            m_sprite_change[0].SetVisible(true);
            m_sprite_change[0].SetSprite(num);
            m_sprite_change[1].SetSprite(0);
        } else {
            m_sprite_change[0].SetVisible(false);
            m_sprite_change[1].SetSprite(1);
        }
    }

    /// <summary>
    /// Passing false clears the flag and hides the effect but keeps the mode, so a pass already
    /// running still advances in Calc.
    /// </summary>
    public void SetEventMark( bool flg ) {
        
        m_play_ae_flg = flg;
        m_tokkou.SetVisible(flg);
        if( flg == true ) {
            m_ae_play_mode = eAePlayMode.init;
        }
    }

    public void InitCard() {
    }
}
