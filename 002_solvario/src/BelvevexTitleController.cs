/*
 * Title screen controller that keeps the current state and a GUI reference. Each frame, Update
 * checks a debug key, and pressing 0 on the number row loads ScenePlayerGeneric through
 * BelvevexSceneLoader.
 */
using UnityEngine;
using mt.touch;
using prironor.ui;
using UnityEngine.UI;

public class BelvevexTitleController : MonoBehaviour
{
    public enum eState
    {
        NONE,

        TITLE,
        MENU,

        END,
    }

    //--------------------------------------------------
    [SerializeField]
    protected BelvevexGUITitle m_gui;

    //--------------------------------------------------
    protected eState m_state;

    //--------------------------------------------------
    public void Awake()
    {
	}

    public void Start()
    {
        Init();
    }
	
    public void Init()
    {
    }

	public void Update()
    {
        DebugInput();
	}

    public void StartGame()
    {
    }

    //--------------------------------------------------
    public void SwitchState(string state)
    {
        // Enum.Parse is case-sensitive here: "MENU" switches state, while "menu" or an unknown
        // name throws ArgumentException.
        SwitchState((eState)System.Enum.Parse(typeof(eState), state));
    }

    //--------------------------------------------------
    protected void DebugInput()
    {
        //プレイシーン
        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            BelvevexSceneLoader.LoadScene("ScenePlayerGeneric");
        }
	}

    //--------------------------------------------------
    protected void SwitchState(eState state)
    {
        // Changing state only logs and stores the value.
        Debug.Log("Switching State : " + state);
        m_state = state;
    }
}
