/*
 * Sizes a vertical scroll bar made of a frame and a bar, each built from a top piece, a middle
 * piece and a bottom piece. The top and bottom pieces are moved and the middle piece is scaled.
 * Start applies the inspector heights once, and SetBoardSize can be called later to resize. Pieces
 * are looked up in m_trans_tbl by ePos index.
 */
using UnityEngine;

/// <summary>
/// スクロールバーサイズ
/// </summary>
public class LanrarelScrollBarSize:MonoBehaviour
{
	//===================================================================
	//public変数
	//===================================================================
	public Transform[] m_trans_tbl;	//!< パーツの座標を制御するトランスフォーム

	//===================================================================
	//インスペクタ設定
	//===================================================================
	[SerializeField] float m_tex_height;	//!< テクスチャの高さ上限
	[SerializeField] float m_waku_height;	//!< 枠テクスチャの高さ
	[SerializeField] float m_bar_height;	//!< バーの高さ

    /// <summary>
    /// The enum order is the index into m_trans_tbl, so the array must hold six transforms in this
    /// order.
    /// </summary>
    private enum ePos
    {
        waku_top,       //枠の一番上
        waku_center,    //枠の中心
        waku_down,      //枠の一番下
        bar_top,        //バーの一番上
        bar_center,     //バー中心
        bar_down,       //バーの一番下
    };

    void Start()
    {
        SetBoardSize(m_waku_height, m_bar_height);
    }

    /// <summary>
    /// スクロールバーの大きさを変更
    /// </summary>
    /// <param name="waku_height">枠の大きさ</param>
    /// <param name="bar_height">バーの大きさ</param>
    public void SetBoardSize(float waku_height, float bar_height)
    {
        m_waku_height = waku_height;
        m_bar_height = bar_height;

        // Only null is checked; an array shorter than six throws on indexing.
        if (m_trans_tbl != null)
        {
            // pos and scale are reused for every piece; each position keeps its transform's own z.
            Vector3 pos = Vector3.zero;     //位置
            Vector3 scale = Vector3.zero;   //サイズ

            //位置
            pos.Set(0f, m_waku_height / 2f - (m_tex_height / 2f), m_trans_tbl[(int)ePos.waku_top].localPosition.z);
            // With waku height 100 and tex height 10, y = 50 - 5 = 45.
            m_trans_tbl[(int)ePos.waku_top].localPosition = pos;

            //サイズ
            scale.Set(1f, (m_waku_height + (m_tex_height / 2f) - (m_tex_height * 2f)) / m_tex_height, 1f);
            // The y scale is in units of m_tex_height: (100 + 5 - 20) / 10 = 8.5.
            m_trans_tbl[(int)ePos.waku_center].localScale = scale;

            //位置
            pos.Set(0f, -(m_waku_height / 2f - (m_tex_height / 2f)), m_trans_tbl[(int)ePos.waku_down].localPosition.z);
            // This mirrors the top piece below the origin, giving y = -45 in the same example.
            m_trans_tbl[(int)ePos.waku_down].localPosition = pos;


            //位置
            pos.Set(0f, m_bar_height / 2f - (m_tex_height / 2f), m_trans_tbl[(int)ePos.bar_top].localPosition.z);
            // The bar uses the same formulas as the frame, with m_bar_height.
            m_trans_tbl[(int)ePos.bar_top].localPosition = pos;

            //サイズ
            scale.Set(1f, (m_bar_height + (m_tex_height / 2f) - (m_tex_height * 2f)) / m_tex_height, 1f);
            m_trans_tbl[(int)ePos.bar_center].localScale = scale;

            //位置
            pos.Set(0f, -(m_bar_height / 2f - (m_tex_height / 2f)), m_trans_tbl[(int)ePos.bar_down].localPosition.z);
            m_trans_tbl[(int)ePos.bar_down].localPosition = pos;


        }
    }
}
