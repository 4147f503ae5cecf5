/*
 * Turns mouse drags into item-by-item scrolling of a list with flick inertia, along X or Y. Calc
 * must be called every frame: it tracks the press, the drag delta and a ring of recent speeds, and
 * passes the current speed to ScrollCalc. ScrollCalc keeps three linked values: the absolute
 * position, an offset within one item interval, and the item index. Whole intervals of offset are
 * folded into the index, the move objects are shifted by the offset only, and ScrollObjView
 * switches which of them are shown. Callers read the index and the change flag to refill the
 * visible items.
 */
using UnityEngine;

public class TortezaScroll : MonoBehaviour
{
    /// <summary>
    /// Length of the speed ring buffer, and also the cap on index steps per ScrollCalc call.
    /// </summary>
    private const int C_SPEED_TBL_SIZE = 10;

    public RectTransform m_scroll_rect;
    public bool m_scroll_vec_y = true;
    public GameObject m_touch_stopper;
    public GameObject[] m_move_obj_tbl;
    public GameObject m_scroll_bar;
    public GameObject m_scroll_base;

    /// <summary>
    /// Distance the pointer must travel from the press point before a drag counts as scrolling.
    /// </summary>
    public float m_scroll_check = 15;
    public float m_scroll_max_speed = 60;
    public float m_scroll_min_speed = 0.5f;
    public float m_scroll_decay = 0.95f;

    public int m_max_pos_num = 10;
    public int m_view_num = 4;
    public int m_last_view_num = 4;
    public float m_itv = 120;

    public float m_bar_itv_half = 200;
    
    Vector2 m_old_mouse_pos;
    Vector2 m_scroll_init_pos;
    bool m_touch_flg;
    float m_scroll_speed;
    bool m_scroll_flg;
    
    bool m_scroll_change_flg;
    /// <summary>
    /// Absolute scroll distance from the top, in the same units as m_itv.
    /// </summary>
    float m_scroll_pos;
    /// <summary>
    /// Remainder of the position within one item interval; this is the only displacement applied to
    /// the move objects.
    /// </summary>
    float m_scroll_ofs;
    /// <summary>
    /// Index of the first item in view, held between 0 and m_max_pos_num - m_last_view_num.
    /// </summary>
    int m_scroll_point;

    float[] m_speed_tbl;
    int m_speed_tbl_pos;
    
    void Awake()
    {
        m_old_mouse_pos = Vector2.zero;
        m_scroll_init_pos = Vector2.zero;
        m_touch_flg = false;
        m_scroll_speed = 0;
        m_scroll_flg = false;
        
        m_scroll_change_flg = false;

        m_speed_tbl = new float[C_SPEED_TBL_SIZE];
    }
    
    public void Calc()
    {
        Vector2 touch_pos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // When every item fits in view nothing scrolls and input is not tracked.
        if ( m_max_pos_num <= m_view_num
          && m_max_pos_num <= m_last_view_num ) {
            return;
        }

        float tmp_touch_pos;
        float tmp_old_touch_pos;
        float tmp_scroll_init_pos;
        
        if ( !m_scroll_vec_y ) {
            tmp_touch_pos = touch_pos.x;
            tmp_old_touch_pos = m_old_mouse_pos.x;
            tmp_scroll_init_pos = m_scroll_init_pos.x;
        } else {
            tmp_touch_pos = touch_pos.y;
            tmp_old_touch_pos = m_old_mouse_pos.y;
            tmp_scroll_init_pos = m_scroll_init_pos.y;
        }

        //0:左クリック
        if ( Input.GetMouseButtonDown( 0 ) ) {
            Vector2 mouse_pos = new Vector2( touch_pos.x, touch_pos.y );
            Vector3 pos = m_scroll_rect.transform.localPosition;
            Rect rect = m_scroll_rect.rect;
            rect.x += pos.x;
            rect.y += pos.y;
            // The scroll rect is shifted by its local position before the hit test; a press
            // outside it starts no touch, though the speed history is still cleared.
            if ( rect.Contains( mouse_pos ) ) {
                m_scroll_init_pos = mouse_pos;
                m_old_mouse_pos = mouse_pos;
                m_touch_flg = true;
                m_scroll_speed = 0;
            }
            //速度記録を初期化
            m_speed_tbl_pos = 0;
            for ( int i = 0; i < C_SPEED_TBL_SIZE; i++ ) {
                m_speed_tbl[i] = 0;
            }
        } else if ( Input.GetMouseButton( 0 ) ) {
            if ( m_touch_flg ) {
                // Speed is the pointer movement along the scroll axis since the previous frame.
                m_scroll_speed = tmp_touch_pos - tmp_old_touch_pos;
                m_old_mouse_pos = touch_pos;
                
                //移動量判定
                if ( !m_scroll_flg ) {
                    if ( Mathf.Abs( tmp_touch_pos - tmp_scroll_init_pos ) > m_scroll_check ) {
                        m_scroll_flg = true;
                        m_touch_stopper.SetActive( true );
                    } else {
                        //速度を０にする
                        m_scroll_speed = 0;
                    }
                }
                //フリック速度最大
                if ( Mathf.Abs( m_scroll_speed ) > m_scroll_max_speed ) {
                    if ( m_scroll_speed < 0 ) {
                        m_scroll_speed = -m_scroll_max_speed;
                    } else {
                        m_scroll_speed = m_scroll_max_speed;
                    }
                }
                //移動速度を記録
                m_speed_tbl[m_speed_tbl_pos] = m_scroll_speed;
                // Ring buffer of the last ten frame speeds; the oldest entry is overwritten.
                m_speed_tbl_pos = ( m_speed_tbl_pos + 1 ) % C_SPEED_TBL_SIZE;
            }
        //離した時に慣性
        } else if ( Input.GetMouseButtonUp( 0 ) ) {
            float sum_speed = 0;
            for ( int i = 0; i < C_SPEED_TBL_SIZE; i++ ) {
                sum_speed += m_speed_tbl[i];
            }
            //慣性計算
            sum_speed *= 0.1f;
            // The ten-entry sum times 0.1 is its average, so a release after five frames at 30 and
            // five at 0 gives an inertia speed of 15.
            m_scroll_speed = sum_speed;
        } else {
            // No button activity this frame ends the touch; inertia carries on from the stored
            // speed.
            m_touch_flg = false;
        }
        
        // Each frame above the minimum speed moves the list and decays the speed, so a release at
        // 60 goes to 57, then 54.15 and so on until it reaches 0.5 or less, which ends the scroll
        // and removes the touch stopper.
        if ( Mathf.Abs( m_scroll_speed ) > m_scroll_min_speed ) {
            //スクロール計算
            ScrollCalc( m_scroll_speed );
            //慣性減衰
            m_scroll_speed *= m_scroll_decay;
        } else if ( m_scroll_flg ) {
            m_scroll_speed = 0;
            m_scroll_flg = false;
            m_touch_stopper.SetActive( false );
        }
    }
    
    void ScrollCalc( float speed )
    {
        //スクロール変わったか
        bool change_flg = false;
        int i;
        Vector3 pos3d;
        
        float itv = 0;
        int info_max = 0;
        int loop_num = 0;
        float scroll_bar_pos;
        bool scroll_flg = false;

        //何個新しく開示するか
        itv = m_itv;
        // Highest item index that can be reached; never negative.
        info_max = m_max_pos_num - m_last_view_num;
        if ( info_max < 0 ) {
            info_max = 0;
        }

        //スクロール位置移動
        m_scroll_pos += speed;
        //オフセット位置
        m_scroll_ofs += speed;

        //収容時
        if ( m_scroll_pos < 0 ) {
            // Scrolling above the top clamps position, offset and index to zero and stops the
            // inertia.
            m_scroll_pos = 0;
            m_scroll_ofs = 0;
            if ( m_scroll_point != 0 ) {
                change_flg = true;
            }
            m_scroll_point = 0;
            //速度を０にする。
            m_scroll_speed = 0;
        }

        //loop_num を SPEEDTBLSIZE　でつかって速度制限
        for ( ; Mathf.Abs( m_scroll_ofs ) >= itv && loop_num < C_SPEED_TBL_SIZE ; loop_num++ )
        {
            //上にスクロールした
            if ( m_scroll_ofs >= itv )
            {
                // The surrounding loop folds whole intervals of offset into the index: with m_itv
                // 120 an offset of 250 becomes two steps up and an offset of 10. At most ten steps
                // are taken per call.
                m_scroll_point++;
                m_scroll_ofs -= itv;
                change_flg = true;
            }
            //下にスクロールした
            else if ( m_scroll_ofs <= -itv )
            {
                m_scroll_point--;
                m_scroll_ofs += itv;
                change_flg = true;
            }

        }

        // At the bottom the position is held at the last reachable index and the index is clamped
        // to info_max.
        if ( m_scroll_point >= info_max )
        {
            if ( m_scroll_pos > itv * m_scroll_point )
            {
                m_scroll_pos = itv * m_scroll_point;
                m_scroll_ofs = 0;
            }
            m_scroll_point = info_max;
        }

        //オブジェクト位置更新
        for ( i = 0; i < m_move_obj_tbl.Length; i++ )
        {
            // Only the offset moves the objects, so they never travel more than one interval;
            // content changes show up through the index.
            pos3d = m_move_obj_tbl[i].transform.localPosition;
            if ( !m_scroll_vec_y )
            {
                pos3d.x = m_scroll_ofs;
            }
            else
            {
                pos3d.y = m_scroll_ofs;
            }
            m_move_obj_tbl[i].transform.localPosition = pos3d;
        }

        //スクロール位置に応じて、内容を表示、非表示
        if ( change_flg )
        {
            ScrollObjView();
            m_scroll_change_flg = true;
        }

        //スクロールバー				
        pos3d = m_scroll_bar.transform.localPosition;
        pos3d.y = 0;
        
        // Full scroll range; for example 10 items, 4 in the last view and m_itv 120 give 720.
        scroll_bar_pos = ( m_max_pos_num - m_last_view_num ) * itv;
        
        //これ以上下に行けない
        if ( m_scroll_pos >= scroll_bar_pos )
        {
            m_scroll_speed = 0;
        }

        // This guard keeps the division away from a zero range. With a range of 720 and a half
        // height of 200, position 0 puts the bar at 200, 360 puts it at 0 and 720 at -200. The bar
        // base is only shown when there is something to scroll.
        if ( m_max_pos_num > m_last_view_num )
        {
            scroll_flg = true;
            pos3d.y = m_bar_itv_half - ( m_scroll_pos / scroll_bar_pos * m_bar_itv_half * 2 );
            if ( pos3d.y > m_bar_itv_half )
            {
                pos3d.y = m_bar_itv_half;
            }
            else if ( pos3d.y < -m_bar_itv_half )
            {
                pos3d.y = -m_bar_itv_half;
            }
        }
        m_scroll_bar.transform.localPosition = pos3d;

        m_scroll_base.SetActive( scroll_flg );
    }

    void ScrollObjView()
    {
        int i;
        // Shows at most one object more than m_view_num, and fewer near the end: with 10 items,
        // m_view_num 4 and index 7, objects 0 to 2 show and the rest up to the last are hidden.
        int in_max = m_max_pos_num - m_scroll_point;
        int out_max = m_move_obj_tbl.Length - 1;

        if ( in_max > m_view_num + 1 )
        {
            in_max = m_view_num + 1;
        }

        for ( i = 0; i < in_max; i++ )
        {
            m_move_obj_tbl[i].SetActive( true );
        }
        for ( i = in_max; i < out_max; i++ )
        {
            m_move_obj_tbl[i].SetActive( false );
        }

        // The last object in the table is shown only when the list is not at the top.
        if ( m_scroll_point == 0 )
        {
            m_move_obj_tbl[out_max].SetActive( false );
        }
        else
        {
            m_move_obj_tbl[out_max].SetActive( true );
        }
    }
    
    //スクロールの場所
    public int GetScrollPoint()
    {
        return m_scroll_point;
    }

    //内容表示、非表示取得
    public bool GetObjEnable( int no )
    {
        return m_move_obj_tbl[no].activeSelf;
    }

    /// <summary>
    /// Returns whether the index changed since the last call and clears the flag.
    /// </summary>
    public bool GetScrollChangeFlg()
    {
        bool ret_flg = m_scroll_change_flg;
        m_scroll_change_flg = false;
        return ret_flg;
    }

    //スクロール中かどうか
    public bool GetScrollFlg()
    {
        return m_scroll_flg;
    }

    //スクロール補正
    public void ResetScroll()
    {
        // Reapplies clamping, object placement and the scroll bar without moving the list.
        ScrollCalc( 0 );
    }

    //初期表示セット
    public void InitScrollSet( int point )
    {
        // Places the list at an item; for example point 3 with m_itv 120 gives position 360.
        // ScrollObjView is called directly because ScrollCalc(0) only refreshes visibility when
        // the index changes.
        m_scroll_point = point;
        m_scroll_ofs = 0;
        m_scroll_pos = m_itv * point;
        ScrollCalc( 0 );
        ScrollObjView();
    }

    //スクロール表示数を設定
    public void SetMaxNum( int num )
    {
        // Only stores the count; positions and visibility update on the next ScrollCalc, for
        // example through ResetScroll or InitScrollSet.
        m_max_pos_num = num;
        Debug.Log( "scroll max num:" + num );
    }


    //上矢印を表示する必要があるか
    public bool GetUpArrowFlg()
    {
        bool ret = false;
        if ( m_scroll_pos > 0 )
        {
            ret = true;
        }
        else if ( m_scroll_ofs > 0 )//止まってる時用
        {
            ret = true;
        }
        return ret;
    }

    //下矢印を表示する必要があるか
    public bool GetDownArrowFlg()
    {
        bool ret = false;
        // The down arrow shows while the index is below the last reachable one, for example index
        // 5 with 10 items and 4 in the last view.
        int info_max = m_max_pos_num - m_last_view_num;

        if ( m_scroll_point < info_max )
        {
            ret = true;
        }

        return ret;
    }
}
