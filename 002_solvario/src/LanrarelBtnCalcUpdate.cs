/*
 * Makes the assigned button recalculate its plane on request.
 */
using UnityEngine;
using prironor.ui;

public class LanrarelBtnCalcUpdate : MonoBehaviour
{
    public BelvevexUIButtonAdvanced m_btn = null;

    public void CalcUpdate()
    {
        m_btn.CalcPlane();
    }
}
