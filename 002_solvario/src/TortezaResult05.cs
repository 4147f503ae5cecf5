/*
 * Wraps a CguiBase in/out transition and a set of member level rows, passing open, close and
 * canvas settings on to them and handing out a row by index for callers to fill.
 */
using UnityEngine;

public class TortezaResult05 : MonoBehaviour
{
    public CguiBase m_in_out;
    public GameObject[] m_obj_tbl;
    public TortezaResultMemberLv[] m_member_lv_tbl;
    
    public void Open()
    {
        m_in_out.Open();
    }

    public bool IsOpen()
    {
        // True while the opening transition is still playing.
        bool a_ret = m_in_out.IsOpenPlaying();
        return( a_ret );
    }

    public void Close()
    {
        m_in_out.Close();
    }

    public bool IsClose()
    {
        return( m_in_out.IsClosePlaying() );
    }

    public void SetEnable( bool flg )
    {
        // A null table is skipped, so the panel can be toggled with no objects assigned.
        if ( m_obj_tbl != null ) {
            int a_length = m_obj_tbl.Length;
            for ( int i = 0; i < a_length; i++ ) {
                m_obj_tbl[i].SetActive( flg );
            }
        }
    }

    public void SetCanvasParentFalse( bool flg )
    {
        int a_length = m_member_lv_tbl.Length;
        for ( int i = 0; i < a_length; i++ ) {
            m_member_lv_tbl[i].SetTextCanvasParentFalse( flg );
        }
    }

    /// <summary>
    /// No bounds check is made; no must be a valid index of m_member_lv_tbl.
    /// </summary>
    public TortezaResultMemberLv GetResultMemberLvData( int no )
    {
        return m_member_lv_tbl[no];
    }
}
