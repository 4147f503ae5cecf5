/*
 * Each frame, plays a select effect while the button on this object is held down and a wait effect
 * otherwise. Nothing is switched while the fix effect plays.
 */
using UnityEngine;
using prironor.ui;
using prironor.ae;

public class LanrarelBtnAe : MonoBehaviour
{
    public prironor.ae.BelvevexAEController m_wait_ae = null;
    public prironor.ae.BelvevexAEController m_select_ae = null;
    public prironor.ae.BelvevexAEController m_fix_ae = null;

    protected prironor.ui.BelvevexUIButtonAdvanced m_btn = null;

	// Use this for initialization
	void Start ()
    {
        // Found on the same GameObject; Update assumes it was found.
        m_btn = base.gameObject.GetComponent<BelvevexUIButtonAdvanced>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (m_btn.State == eUIButtonState.DOWN)
        {
            // Play is called on every frame the condition holds, not only when the state changes.
            if (m_fix_ae.IsPlaying() == false)
            {
                if (m_wait_ae.IsPlaying())
                {
                    m_wait_ae.Stop();
                }

                m_select_ae.Play();
            }
        }
        else
        {
            if (m_fix_ae.IsPlaying() == false)
            {
                if(m_select_ae.IsPlaying())
                {
                    m_select_ae.Stop();
                }

                m_wait_ae.Play();
            }
        }
	}
}
