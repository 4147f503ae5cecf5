/*
 * Holds serialized references to two UI panels, one for the title and one for the main screen, for
 * the title screen GUI.
 */
using UnityEngine;

using prironor.ui;
using mt.touch;

///////////////////////////////////////////////////////
public class BelvevexGUITitle : MonoBehaviour
{
    //--------------------------------------------------
    [SerializeField]
    protected BelvevexUIPanel m_pnlTitle;
    [SerializeField]
    protected BelvevexUIPanel m_pnlMain;

    //--------------------------------------------------
    public void Init()
    {

    }

    public void ConsolePrint(string msg)
    {

    }
}
