/*
 * Fills in a title button. It puts the title sprite on the first sprite-change entry, forwards
 * text, visibility and canvas calls to a text object, and toggles a mark object. Progress shows as
 * a gauge scaled along x together with a number.
 */
using UnityEngine;

public class LanrarelShougouBtn : MonoBehaviour {
    public Transform m_gage;
    public GameObject m_set_marc_obj;
    public TortezaSpriteChangeList m_sprite_change_tbl;
    public GameObject m_canvas;
    public TortezaTextBase m_text_obj;

    public TortezaNumberManager m_num_manage;

    public prironor.ae.BelvevexAEController[] m_ae;

	public void SetAchieveTitle( Sprite spr ) {
        m_sprite_change_tbl.m_sprite_change_list[0].m_sprite_render.sprite = spr;

    }

    public void SetCanvas() {
        m_text_obj.SetCanvasParentFalse(true);
    }

    public void SetText( string text ) {
        m_text_obj.SetText(text);
    }
    
    public void SetEnableText( bool flag ) {
        m_text_obj.SetEnable( flag );
    }

    /// <summary>
    /// Clamps to 0..1, scales the gauge on x, and shows the truncated percent; for example, 0.756
    /// gives a scale of 0.756 and the number 75.
    /// </summary>
    public void SetGage( float num ) {
        //0.0~1.0
        if( num > 1.0f ) { num = 1.0f; }
        else if( num < 0.0f ) { num = 0.0f; }

        m_gage.transform.localScale = new Vector3(num,1.0f,1.0f);
        int int_num = (int)(num * 100.0f);

        m_num_manage.SetNumber(int_num);
    }

    /// <summary>
    /// Clamps to 0..100 and divides by 100 for the scale, so 40 gives a scale of 0.4 and the number
    /// 40.
    /// </summary>
    public void SetGage( int num ) {
        //0~100
        if( num > 100 ) { num = 100; }
        else if( num < 0 ) { num = 0; }

        m_gage.transform.localScale = new Vector3((float)num / 100.0f, 1.0f, 1.0f);

        m_num_manage.SetNumberHide();
        m_num_manage.SetNumber(num);
    }

    public void SetMarc( bool flag ) {
        m_set_marc_obj.SetActive(flag);
    }


}
