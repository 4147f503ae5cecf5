/*
 * Computes a pulsing alpha for a set of text objects. Init caches each Text component and resets
 * the limits and speed. FlashStart sets alpha to the maximum, and each run call moves it by
 * m_flash_speed between the limits, turning at each end. run changes only the number, which
 * callers read through the alpha getters.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanrarelTextFlash : MonoBehaviour {

    public TortezaTextBase[] m_text_obj;    //点滅するテキストのオブジェクト
    protected Color32 m_base_color;

    protected float m_text_alpha;
    public byte m_alpha_max;
    public byte m_alpha_min;
    public float m_flash_speed;
    protected float m_flash_timer;
    protected bool m_dir;        //アルファを大きくするか小さくするか
    protected bool m_start;
    protected Text[] m_text;    //テキストコンポーネント

    
	// Use this for initialization
    public void Init() {
        if( m_text_obj != null ) {
            m_text = new Text[m_text_obj.Length];
            for (int i = 0; i < m_text_obj.Length; ++i) {
                m_text[i] = m_text_obj[i].GetTextScr();
            }
        }
        m_start = false;
        m_alpha_max = 255;
        m_alpha_min = 160;
        m_flash_speed = 2.0f;
        m_dir = false;
    }

    public void SetTextObject(TortezaTextBase[] text_obj) {
        m_text_obj = text_obj;
        // Unlike Init, this requires text_obj to be non-null.
        m_text = new Text[m_text_obj.Length];
        for (int i = 0; i < m_text_obj.Length; ++i) {
            m_text[i] = m_text_obj[i].GetTextScr();
        }
    }

    public void SetBaseColor(Color32 color) {
        m_base_color = color;
    }

    public void FlashStart()
    {
        // A second call while flashing keeps the current alpha.
        if( m_start == false ) {
            m_start = true;
            m_text_alpha = m_alpha_max;
        }
    }

    public void FlashStop() {
        m_start = false;
    }


    public string GetRichAlpha() {
        // Two-digit lowercase hex; for example, 160 gives a0.
        return ((int)m_text_alpha).ToString( "x2" );
    }
    
    public byte GetColor32Alpha() {
        return (byte)m_text_alpha;
    }


    public void AlphaInit() {
        if( m_text_obj != null ) {
            for( int i = 0; i < m_text_obj.Length; i++ ) {
                // Applies the base color, not the flashing alpha.
                m_text_obj[i].SetColor((Color)new Color32(m_base_color.r, m_base_color.g, m_base_color.b, m_base_color.a));
            }
        }
    }

	public void run () {
        if (m_dir)
        {
            m_text_alpha += m_flash_speed;
            if (m_text_alpha > m_alpha_max - 1) {   //m_text_alphaにfloatの誤差を見る場合があるので
                m_text_alpha = m_alpha_max;
                m_dir = false;
            }
        }
        else {
            m_text_alpha -= m_flash_speed;
            // With the defaults, alpha falls 255, 253 … 161; then 159 is clamped to 160 and the
            // direction flips. On the way up, 256 is the first value past the check and is clamped
            // to 255.
            if (m_text_alpha < m_alpha_min) {
                m_text_alpha = m_alpha_min;
                m_dir = true;
            }
        }
	}
}
