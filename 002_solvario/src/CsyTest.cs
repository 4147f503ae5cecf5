/*
 * Debug component that checks the keyboard every frame and prints a fixed text to the assigned
 * console when A or S is pressed.
 */
using prironor.ui;
using UnityEngine;

public class CsyTest : MonoBehaviour
{
    public BelvevexUIConsole m_console;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        DebugInput();
    }

    protected void DebugInput()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            m_console.PrintText("Aasdasfagwecv asaef ad awfdqw  fs fs f s");
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            m_console.PrintText("Serhrtbredqws");
        }
    }
}
