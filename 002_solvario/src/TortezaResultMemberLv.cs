/*
 * Fills one member row: a level text, a number that hides on negative input, a gauge whose tiling
 * follows a fill value, and icon and level sprites chosen from the member number. SetMemberNo also
 * recolours the gauge with that same member number.
 */
using UnityEngine;

public class TortezaResultMemberLv : MonoBehaviour
{
    /// <summary>
    /// icon and oshi_lv names share the values 0 to 5 and mem_lv names take 6 to 11, matching the
    /// offset used in SetMemberNo.
    /// </summary>
    private enum eSprite
    {
        icon_01 = 0,
        icon_02 = 1,
        icon_03 = 2,
        icon_04 = 3,
        icon_05 = 4,
        icon_06 = 5,
        oshi_lv_01 = 0,
        oshi_lv_02 = 1,
        oshi_lv_03 = 2,
        oshi_lv_04 = 3,
        oshi_lv_05 = 4,
        oshi_lv_06 = 5,
        mem_lv_01 = 6,
        mem_lv_02 = 7,
        mem_lv_03 = 8,
        mem_lv_04 = 9,
        mem_lv_05 = 10,
        mem_lv_06 = 11,
    }
    
    private enum eSpriteList
    {
        icon,
        oshi_lv,
    }
    
    public GameObject m_obj;
    public TortezaTextBase m_text;
    public TortezaNumberManager m_number;
    public prironor.ui.BelvevexQuadRepeater m_gage;
    public TortezaSpriteColorChange m_gage_color;
    public TortezaSpriteChangeList[] m_sprite_change_list;
    public prironor.ae.BelvevexAEController m_lv_up_ae;

    public void SetEnable( bool flg )
    {
        m_obj.SetActive( flg );
        m_text.SetEnable( flg );
    }

    public void SetTextCanvasParentFalse( bool flg )
    {
        m_text.SetCanvasParentFalse( flg );
    }

    public void SetNumber( int number )
    {
        // Any negative value hides the number instead of showing it.
        if ( number < 0 ) {
            m_number.SetNumberHide();
        } else {
            m_number.SetNumber( number );
        }
    }

    public void SetGage( float gage )
    {
        // The fill value is scaled by 0.51 before it becomes the X tiling, so 1.0 gives 0.51 and
        // 0.5 gives 0.255.
        float a_tiling = gage * 0.51f;
        m_gage.SetTilingX( a_tiling );
    }

    public void SetGageColor( int col )
    {
        m_gage_color.ColorChange( col );
    }

    public void SetMemberNo( int mem_no, int lv_type )
    {
        SetGageColor( mem_no );

        int sprite_no = mem_no;
        m_sprite_change_list[(int)eSpriteList.icon].m_sprite_change_list[0].SetSprite( sprite_no );

        // lv_type 0 uses the first six sprites and any other value shifts by six; for example
        // mem_no 2 with lv_type 1 selects sprite 8.
        if ( lv_type == 0 ) {
            sprite_no = mem_no;
        } else {
            sprite_no = mem_no + 6;
        }
        m_sprite_change_list[(int)eSpriteList.oshi_lv].m_sprite_change_list[0].SetSprite( sprite_no );
    }

    public void SetLv( int lv )
    {
        m_text.SetText( "Lv:" + lv );
    }

    public void LvUpAnim()
    {
        m_lv_up_ae.Play();
    }
}
