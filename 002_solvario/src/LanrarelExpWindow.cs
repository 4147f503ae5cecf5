/*
 * Shows a rank and experience panel. Start fills three label texts from LanrarelTextTable, while
 * SetRank, SetExp and SetRankUpExp write numbers into the value texts.
 */
using UnityEngine;
using talvanex;

public class LanrarelExpWindow : MonoBehaviour {
    public CguiBase m_gui_base;
    public TortezaTextBase[] m_text_tbl;
    public TortezaSpriteColorChange m_col_chg;

    /// <summary>
    /// The order matches the m_text_tbl slots: labels at 0 to 2 and values at 3 to 5, so the array
    /// needs six entries.
    /// </summary>
    private enum eTextTbl
    {
        rank_text,
        now_text,
        next_text,
        rank,
        now_exp,
        next_rank
    }
	// Use this for initialization
	void Start () {
        // Only a null array is skipped; an array with fewer than three entries throws on the label
        // writes.
        if( m_text_tbl != null)
        {
            for(int i = 0; i < m_text_tbl.Length; i ++)
            {
                m_text_tbl[i].SetCanvasParentFalse(true);
            }
            m_text_tbl[(int)eTextTbl.rank_text].SetText(LanrarelTextTable.GetText(eTextTblYt.rank));
            m_text_tbl[(int)eTextTbl.now_text].SetText(LanrarelTextTable.GetText(eTextTblYt.now_exp));
            m_text_tbl[(int)eTextTbl.next_text].SetText(LanrarelTextTable.GetText(eTextTblYt.rank_up_made));
        }
	}
    public void SetRank( int rank)
    {
        m_text_tbl[(int)eTextTbl.rank].SetText(rank.ToString());
    }
    public void SetExp( int exp)
    {
        m_text_tbl[(int)eTextTbl.now_exp].SetText(exp.ToString());
    }
    public void SetRankUpExp( int exp)
    {
        m_text_tbl[(int)eTextTbl.next_rank].SetText(exp.ToString());
    }
    public void ColorChange(int no)
    {
        m_col_chg.ColorChange(no);
    }
    /// <summary>
    /// Only the m_gui_base animation is opened; texts are set independently.
    /// </summary>
    public void Open()
    {
        m_gui_base.Open();
    }
    public void Close()
    {
        m_gui_base.Close();
    }
    public void SetLocalPos(Vector3 vec)
    {
        this.gameObject.transform.localPosition = vec;
    }
}
