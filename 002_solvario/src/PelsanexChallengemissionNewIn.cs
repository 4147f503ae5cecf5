/*
 * Wraps a panel with an in/out animation and extra buttons, and records which button was touched
 * for a caller to poll. Open starts the panel and every extra button and clears the button flag,
 * while IsOpen and IsClose report the panel's animations. TouchButton and TouchCode only set
 * flags, plus a log line. GetTouchButton leaves its flag set until ResetTouchButton or the next
 * Open, whereas GetTouchCodeButton clears its flag as it reads it.
 */
using UnityEngine;

//-----------------------------------------------------------
// チャレンジミッション　インのやつ
//-----------------------------------------------------------
public class PelsanexChallengemissionNewIn : MonoBehaviour {
    /// ボタンの数
    private const int C_BUTTON_NUM  = 2;
    
    // in-out gui objject 
    public CguiBase        m_in_out;

    // button base
    public GameObject      m_btn_base;

    // button pre
    public GameObject[]    m_btn_pre;

    // number
    public PelsanexNumTexChanger m_number;

    ///-----------------
    // GUI obj
    //-----------------
    private GameObject[]        m_btn_tbl;

    private CguiBtnBase[]       m_btn_gui_tbl;

    private prironor.ui.BelvevexUIButtonAdvanced[] m_btn_adv_tbl;

    private TortezaSpriteChangeList[] m_btn_sp_tbl;

    public CguiBtnBase[] m_ex_btn_tbl;


    private bool    m_touch_flg;
    //コードボタンが押されたらON。OnceWindowのリザルトに行ったらOFFに
    private bool    m_touch_code_flg;
    private int     m_touch_no;

    //-----------------
    // Areaの初期化
    //-----------------
    public void Init () {
    }

    //-----------------
    // Open.
    //-----------------
    public void Open () {
        m_in_out.Open();

        {
            int i;
            int gui_num = m_ex_btn_tbl.Length;
            for( i=0;i<gui_num;i++){
                m_ex_btn_tbl[ i].Open();
            }
        }

        // Only the button flag is cleared; the code flag and m_touch_no keep their values across
        // Open.
        m_touch_flg = false;
    }

    public bool IsOpen(){
        return m_in_out.IsOpenPlaying();
    }

    //-----------------
    // Close
    //-----------------
    public void Close () {
        m_in_out.Close();
    }

    public bool IsClose(){
        return m_in_out.IsClosePlaying();
    }

    //-----------------
    // ボタンがどちらか押されたか？
    //-----------------
    public bool GetTouchButton(){
        return m_touch_flg;
    }

    public void ResetTouchButton(){
        m_touch_flg = false;
    }

    public bool GetTouchCodeButton(){
        // Read-and-clear: a second call returns false unless TouchCode ran again in between.
        bool ret = m_touch_code_flg;
        m_touch_code_flg = false;
        return ret;
    }

    // どっち押されたか？
    public int GetTouchNo(){
        return m_touch_no;
    }

    // クイックミッションボタン
    private void TouchButton( int no){
        Debug.Log( "TouchButton:"+no);
        m_touch_flg = true;
        // m_touch_no is kept after ResetTouchButton, so GetTouchNo still returns the last touched
        // number.
        m_touch_no  = no;
    }

    private void TouchCode(){
        m_touch_code_flg = true;
    }


}
