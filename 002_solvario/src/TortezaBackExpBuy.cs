/*
 * Switches every sprite in the change list to one index, and shows a value prefixed by the text
 * table's plus entry.
 */
using UnityEngine;

public class TortezaBackExpBuy : MonoBehaviour {
	public TortezaSpriteChangeList	m_sprite_change_list;
	
	public TortezaTextBase	m_text;
	
	public void SetViewNo( int no ) {
		int	spr_cnt = m_sprite_change_list.m_sprite_change_list.Length;
		for( int i = 0; i < spr_cnt; i++ ) {
			m_sprite_change_list.m_sprite_change_list[i].SetSprite( no );
		}
	}
	
	public void SetExpValue( int val ) {
		m_text.SetCanvasParentFalse( true );
		// For example, val 30 shows the plus entry followed by "30".
		m_text.SetText( fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.plus ) + val.ToString() );
	}
}
