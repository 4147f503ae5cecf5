/*
 * Manages a row of buttons that can act as radio buttons. When m_select_enable is set, the
 * selected button is disabled so it can't be pressed again, and the others stay enabled. Init
 * builds the button and effect tables from m_btn_obj_tbl and picks the starting selection.
 * SetPushNo, which relies on those tables, moves the selection and plays the off effect on the
 * previous button.
 */
using UnityEngine;
using prironor.ui;

public class LanrarelBtnGroup : MonoBehaviour
{
	public GameObject[]	m_btn_obj_tbl = null;
	private BelvevexUIButtonAdvanced[] m_ui_btn_tbl;
    /// <summary>
    /// When false, Enabled is never touched and no effects are played; only the index is tracked.
    /// </summary>
    public bool m_select_enable = true;      //ラジオボタン化
    private int m_select_id = 0;
    private bool m_init = false;
    private LanrarelButtonEffect[] m_btn_eff = null;
	
	/** 現在のボタンNoを取得 */
	public int GetSelectBtnNo()
	{
		return m_select_id;
	}

    public void Init( int select )
    {
        if (m_init == false)
        {
            // An index out of range falls back to button 0. With three buttons, select 5 or -1
            // gives 0.
            if (select < m_btn_obj_tbl.Length && select > -1)
            {
                m_select_id = select;
            }
            else
            {
                m_select_id = 0;
            }

            m_btn_eff = new LanrarelButtonEffect[m_btn_obj_tbl.Length];
            m_ui_btn_tbl = new BelvevexUIButtonAdvanced[m_btn_obj_tbl.Length];

            for (int i = 0; i < m_btn_obj_tbl.Length; ++i)
            {
                // Both components are looked up on each button object, with one table slot per
                // button.
                m_ui_btn_tbl[i] = m_btn_obj_tbl[i].GetComponent<BelvevexUIButtonAdvanced>();
                m_btn_eff[i] = m_btn_obj_tbl[i].GetComponent<LanrarelButtonEffect>();

                if (m_select_enable)
                {
                    if (m_select_id != i)
                    {
                        m_ui_btn_tbl[i].Enabled = true;
                    }
                    else
                    {
                        m_ui_btn_tbl[i].Enabled = false;
                    }
                }
            }
            if (m_select_enable)
            {
                // The selected button starts in its on-wait effect; every button needs a
                // LanrarelButtonEffect component, or this call fails.
                m_btn_eff[m_select_id].PlayAe(LanrarelButtonEffect.eAeType.OnWait);
            }
        }
    }

    public void SetPushNo( int no )
    {
        if (m_select_enable)
        {
            // The off effect plays on the previous selection before the index changes.
            m_btn_eff[m_select_id].PlayAe(LanrarelButtonEffect.eAeType.OffAe);
        }
        // The new index is not range-checked, unlike in Init.
        m_select_id = no;

        for (int i = 0; i < m_btn_obj_tbl.Length; ++i)
        {
            if (m_select_enable)
            {
                if (m_select_id != i)
                {
                    m_ui_btn_tbl[i].Enabled = true;
                }
                else
                {
                    m_ui_btn_tbl[i].Enabled = false;
                }
            }
        }
    }    
}
