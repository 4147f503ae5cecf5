using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Texts of one row: creates the Text objects of the first num entries of m_list under the canvas
/// and keeps their Text components in m_text_tbl, in the same order.
/// </summary>
public class PelsanexTextListObject
{
	public PelsanexTextBaseList	m_list;
	public Text[]				m_text_tbl;

	//----------------------------------
	// 文字の生成
	//----------------------------------
	public void Init(GameObject canvas, int num, bool canvasParent)
	{
		m_text_tbl = new Text[num];
		for(int i = 0; i < num; i++)
		{
			TortezaTextBase text_base = m_list.m_tetxBase_list[i];
			text_base.SetCanvas(canvas);
			// canvasParent: the text stays under its own parent instead of moving under the canvas.
			if(canvasParent)
			{
				text_base.SetCanvasParentFalse(true);
			}
			text_base.CreateText(0.0f);
			m_text_tbl[i] = text_base.GetTextScr();
		}
	}
}
