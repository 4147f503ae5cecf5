/*
 * Lays out a nine-piece board skin made of four corners, four edges and a center, from a board
 * size and the size of one panel on the texture. Corners go to the half-extents, pulled in by half
 * a panel. The edge and center pieces are scaled to fill the space between the corners. Start
 * applies the serialized board size, and SetBoardSize can be called again to lay the board out at
 * a new size.
 */
using UnityEngine;

public class LanrarelBoardSize : MonoBehaviour
{
	/// <summary>
	/// Must hold nine transforms in ePos order, because each piece is read by direct index; a
	/// shorter table throws.
	/// </summary>
	public Transform[] m_trans_tbl = null;	//!< 定義参照テーブル
	
	//テクスチャ上のパネルの大きさ
	[SerializeField]
	private Vector2 m_panel_tex_size;
	//ボードサイズ
	[SerializeField]
	private Vector2 m_board_size;
	
	/** 座標名 */
	private enum ePos
	{
		/// <summary>
		/// Each value is an index into m_trans_tbl, so the inspector order of the table must follow
		/// this order.
		/// </summary>
		left_up = 0,
		center_up,
		right_up,
		left_center,
		center,
		right_center,
		left_down,
		center_down,
		right_down,
	};
	
	/** 初期化 */
	private void Start()
	{
		//スキンの座標と大きさを設定
		SetBoardSize( (int)(m_board_size.x), (int)(m_board_size.y) );
	}
	
	/** 設定 */
	public void SetBoardSize( int width, int height )
	{
		// With no table assigned, nothing is moved or scaled.
		if( m_trans_tbl != null )
		{
			Vector3 scale = Vector3.zero;
			//左上
			scale.Set( -(width/2-m_panel_tex_size.x/2), (height/2-m_panel_tex_size.y/2), 1.0f );
			m_trans_tbl[(int)ePos.left_up].localPosition = scale;
			//右上
			scale.Set( (width/2-m_panel_tex_size.x/2), (height/2-m_panel_tex_size.y/2), 1.0f );
			m_trans_tbl[(int)ePos.right_up].localPosition = scale;
			//左下
			scale.Set( -(width/2-m_panel_tex_size.x/2), -(height/2-m_panel_tex_size.y/2), 1.0f );
			m_trans_tbl[(int)ePos.left_down].localPosition = scale;
			//右下
			scale.Set( (width/2-m_panel_tex_size.x/2), -(height/2-m_panel_tex_size.y/2), 1.0f );
			m_trans_tbl[(int)ePos.right_down].localPosition = scale;
			//centerUp
			scale.Set( 0.0f, (height/2-m_panel_tex_size.y/2), 2.0f );
			m_trans_tbl[(int)ePos.center_up].localPosition = scale;
			// The scale is the width left between the corners, counted in panel widths:
			// (200-40)/40 = 4. A panel size of zero gives an infinite scale.
			scale.Set( (width-m_panel_tex_size.x)/m_panel_tex_size.x, 1.0f , 1.0f );
			m_trans_tbl[(int)ePos.center_up].localScale = scale;
			//centerDown
			scale.Set( 0.0f, -(height/2-m_panel_tex_size.y/2), 2.0f );
			m_trans_tbl[(int)ePos.center_down].localPosition = scale;
			// The y scale of -1 mirrors the bottom edge so it reuses the top edge's art.
			scale.Set( (width-m_panel_tex_size.x)/m_panel_tex_size.x, -1.0f , 1.0f );
			m_trans_tbl[(int)ePos.center_down].localScale = scale;
			//leftCenter
			scale.Set( -(width/2-m_panel_tex_size.x/2), 0.0f, 2.0f );
			m_trans_tbl[(int)ePos.left_center].localPosition = scale;
			// The side edges put the height ratio into their x scale.
			scale.Set( (height-m_panel_tex_size.y)/m_panel_tex_size.y, 1.0f , 1.0f );
			m_trans_tbl[(int)ePos.left_center].localScale = scale;
			//rightCenter
			scale.Set( (width/2-m_panel_tex_size.x/2), 0.0f, 2.0f );
			m_trans_tbl[(int)ePos.right_center].localPosition = scale;
			scale.Set( (height-m_panel_tex_size.y)/m_panel_tex_size.y, 1.0f , 1.0f );
			m_trans_tbl[(int)ePos.right_center].localScale = scale;
			//center
			m_trans_tbl[(int)ePos.center].localPosition = Vector3.zero;
			// The center stretches on both axes, and its z scale is zero.
			scale.Set( (width-m_panel_tex_size.x)/m_panel_tex_size.x, (height-m_panel_tex_size.y)/m_panel_tex_size.y, 0.0f );
			m_trans_tbl[(int)ePos.center].localScale = scale;
		}
	}
}
