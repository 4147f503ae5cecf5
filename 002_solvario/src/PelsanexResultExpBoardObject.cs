/*
 * Drives a result board of six text slots holding a level label, the level, a current value and a
 * next value. Init builds the text list from the serialized list on the canvas handed over by
 * SetCanvas, and the setters then write into slots by eTextId index.
 */
using UnityEngine;

public class PelsanexResultExpBoardObject : CguiBase
{
	[SerializeField]
	private PelsanexTextBaseList m_textBase_list;
	[System.NonSerialized]
	public PelsanexTextListObject m_textlist_obj;

	public TortezaSpriteColorChange m_col_change;
	private GameObject m_canvas;
	
	private enum eTextId
	{
		eTitle_lv = 0,
		eTitle_now,
		eTitle_next,
		eNo_lv,
		eNo_now,
		eNo_next,
		eNum,
	};
	/// <summary>
	/// Six slots: eNum is the count, not a slot of its own.
	/// </summary>
	private const int m_text_num = (int)eTextId.eNum;

	// メンバー種別 (0 is the oshi member, as PelsanexFlowMemberMissonTop sets it)
	private enum eMemberType
	{
		eNormal = 1,
	};

	public void SetCanvas(GameObject canvas)
	{
		// Init passes this canvas on, so SetCanvas has to run before Init or the list is built
		// with a null canvas.
		m_canvas = canvas;
	}
	
	//---------------------------------------
	// 初期化
	protected override void Init ()
	{
		//-- 初期化 --//
		base.Init();
		
		m_textlist_obj = new PelsanexTextListObject();
		// The list object shares the serialized text list, so the setters below reach the same
		// entries through m_list.
		m_textlist_obj.m_list = m_textBase_list;
		//-- 生成 --//
		m_textlist_obj.Init(m_canvas, m_text_num, true);

		//-- 色変え --//
		for(int i = 0; i < m_text_num; i ++)
		{
			Color col = Color.white;
			col.a = 1f;
			m_textlist_obj.m_text_tbl[i].color = col;
		}
	}

	/// <summary>
	/// Only 1 gives the plain member label; any other value, including 0, gives the oshi-member
	/// label in slot 0 (eTitle_lv).
	/// </summary>
	public void SetMemberType(int oshi)
	{
		//-- 種別設定 --//
		if( oshi == (int)eMemberType.eNormal )
		{
			m_textlist_obj.m_list.m_tetxBase_list[0].SetText("メンバーLv");
		}else
		{
			m_textlist_obj.m_list.m_tetxBase_list[0].SetText("推しメンLv");
		}
	}

	public void SetNowLevel(string no)
	{
		m_textlist_obj.m_list.m_tetxBase_list[(int)eTextId.eNo_lv].SetText( no );
	}
	
	public void SetNowExp( string no)
	{
		m_textlist_obj.m_list.m_tetxBase_list[(int)eTextId.eNo_now].SetText( no );
	}
	
	public void SetRankUp( string no)
	{
		m_textlist_obj.m_list.m_tetxBase_list[(int)eTextId.eNo_next].SetText( no );
	}
}
