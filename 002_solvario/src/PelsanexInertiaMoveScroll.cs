/*
 * Paged scroller along one axis: dragging inside m_touch_area moves objects, and on release the
 * content glides at a fixed speed to a page ("aout" auto-move). Calc runs each frame; it reads the
 * mouse, sets m_scroll_speed, then ScrollCalc passes it to ObjMove. ObjMove adds the speed to
 * m_scroll_pos, clamps or wraps the position, derives the page number and the in-page offset, and
 * writes that offset into each object in m_move_obj_tbl. AoutMovePos (on release) and
 * NextPageMoving (from the caller) pick the target page, its coordinate, the direction and the
 * speed, and ObjMove stops on arrival. GetScrollChangeFlg and GetFlic clear their flag when read.
 */
using UnityEngine;

using System;

public class PelsanexInertiaMoveScroll : MonoBehaviour
{
    /// <summary>
    /// Seconds a touch must be held before it counts as a drag that moves the content; shorter
    /// touches are judged only on release.
    /// </summary>
    private const float C_TOUCH_PRESS_TIME = 0.2f;
    /// <summary>
    /// Minimum absolute release distance, in world units, for a quick touch to move one page.
    /// </summary>
    private const float C_TOUCH_FLICK_LEN = 50.0f;

    /// <summary>
    /// Records a wrap past either end while loop mode is on, so the snap can land on the opposite
    /// end.
    /// </summary>
    private enum eLoopFlg
    {
        eNon = 0,
        eMaxToFirst = 1,
        eFirstToMax = 2,
    }

    public RectTransform m_touch_area;		// タッチしたと判断する範囲
    public GameObject m_touch_stopper;	// スクロールタッチ時にコライダに当たっても処理
    public GameObject[] m_move_obj_tbl; // 移動させるオブジェクト達
    public float m_scroll_check = 15.0f;	// 横長(フリック時にこの値以上のベクトルがあったら）これ以上優先
    public bool m_scroll_vec_y;		// true : 縦　（デフォルトは、横移動）
    /// <summary>
    /// In loop mode the wrap shifts the position by m_scroll_length_max + m_itv * this value; with
    /// 1 that is m_itv * m_max_data_num, one full cycle.
    /// </summary>
    private int m_move_data_max = 1;	//移動量が小さいので、大きくするよう調整（dataMaxを早めに到達する）
    public int m_max_data_num = 10;	// 全体のデータ総数
    public int m_view_num = 3;	// 表示数
    public float m_itv = 120.0f;	// 間隔
    /// <summary>
    /// Snap speed in scroll units per Calc call; it is not scaled by deltaTime.
    /// </summary>
    private float m_aout_move_spd = 50.0f;	//最終移動速度
    public GameObject m_scroll_bar;
    public GameObject m_scroll_base;
    public float m_bar_itv_half = 200.0f;
    public bool m_loop_on = false;

    Vector2 m_old_mouse_pos;

    float m_touch_time;

    // フリック条件
    bool m_touch_flg;
    bool m_press_flg;
    bool m_flic_flg;
    float m_scroll_speed;

    // 位置の表示
    float m_scroll_pos;		// Xの保留値が入る
    // 以下の導出で使う
    float m_scroll_length_max;
    float m_scroll_obj_ofs;		// 表示オブジェクトの位置
    int m_scroll_page_no;		// 一定まで移動すると番号変化する
    int m_scroll_page_no_old;
    int m_scroll_page_view;		// 上記を丸めるもの

    private prironor.audio.BelvevexAudioManager m_audio_manager;
    private TortezaAudioClipTbl m_audio_clip_tbl;

    bool m_scroll_flg;
    bool m_scroll_change_flg;
    /// <summary>
    /// Set for horizontal scrolling; ObjMove then negates the speed, so dragging toward negative x
    /// increases m_scroll_pos.
    /// </summary>
    bool m_revers_flg;	// true :反対方向	(Xの場合、印象が減算的になるので)

    /// <summary>
    /// Coordinate where ObjMove ends the current auto-move.
    /// </summary>
    float		m_aout_dist_pos;	// 予測値
    bool		m_aout_flg;	// true : 自動で直す
    bool		m_aout_left;	// 移動方向
    int			m_aout_dis_page;
    int			m_max_data_idx;
    eLoopFlg	m_aout_loop_flg;	//ループ用

    void Start()
    {
        m_old_mouse_pos = Vector2.zero;
        m_touch_flg = false;
        m_scroll_speed = 0.0f;

        // With m_max_data_num of 0 or less the last index is held at 0, so m_scroll_length_max
        // becomes 0.
        m_max_data_idx = m_max_data_num - 1;
        if( m_max_data_idx < 0 ){ m_max_data_idx=0; } //array error check

        m_scroll_length_max = m_itv * m_max_data_idx;
        m_scroll_pos = 0.0f;
        m_scroll_obj_ofs = 0.0f;
        m_scroll_page_no = 0;
        m_scroll_page_no_old = 0;

        m_scroll_flg = false;
        m_scroll_change_flg = false;

        m_aout_flg = false;
        m_aout_left = false;
        m_aout_loop_flg = eLoopFlg.eNon;

        m_revers_flg = false;
        if( m_scroll_vec_y == false ){ m_revers_flg = true; }

        m_flic_flg = false;
    }

    public void Init()
    {
        m_old_mouse_pos = Vector2.zero;
        m_touch_flg = false;
        m_scroll_speed = 0.0f;

        m_max_data_idx = m_max_data_num - 1;
        if( m_max_data_idx < 0 ){ m_max_data_idx=0; } //array error check

        m_scroll_length_max = m_itv * m_max_data_idx;
        m_scroll_pos = 0.0f;
        m_scroll_obj_ofs = 0.0f;
        m_scroll_page_no = 0;
        m_scroll_page_no_old = 0;

        m_scroll_flg = false;
        m_scroll_change_flg = false;

        m_aout_flg = false;
        m_aout_left = false;
        m_aout_loop_flg = eLoopFlg.eNon;

        m_revers_flg = false;
        if( m_scroll_vec_y == false ){ m_revers_flg = true; }
    }

    public void Calc( bool pause = false )
    {
        //animenu popup
		if( pause == true )
		{
			return;
		}

        Vector2 touch_pos = Camera.main.ScreenToWorldPoint( Input.mousePosition );

        // 縦横数値だけ取得
        float mouse_pos = m_scroll_vec_y ? touch_pos.y : touch_pos.x;
        float mouse_pos_old = m_scroll_vec_y ? m_old_mouse_pos.y : m_old_mouse_pos.x;

        // 回数足りなければ判定しない
        if( m_max_data_num < m_view_num )
        {
            return;
        }

        // touchを押したときの処理
        if( Input.GetMouseButtonDown( 0 ) == true )
        {
            Vector2 m_pos = new Vector2( touch_pos.x, touch_pos.y );

            // ローカル座標 + シーンに置いた親のオフセット座標
            Vector3 v3LocalPos = m_touch_area.transform.localPosition;
            Rect rect = m_touch_area.rect;

            rect.x += v3LocalPos.x;
            rect.y += v3LocalPos.y;

            // A touch that lands while an auto-move is running is ignored, so the glide always
            // finishes.
            if( rect.Contains( m_pos ) == true &&
                m_aout_flg == false ) // aoutぎみのタッチは処理しない
            {
                // フリック処理に必要なデータ取得
                m_old_mouse_pos = m_pos;
                m_touch_flg = true;
                m_scroll_speed = 0.0f;
                m_aout_flg = false; // touchOnすれば終わる
                m_touch_time = 0.0f;
                m_press_flg = false;
            }
        }
        // touchの押しを離した時の処理
        else if( Input.GetMouseButtonUp( 0 ) == true )
        {
            if( m_touch_flg == true )
            {
                // ベクトルを求める関数
                m_scroll_speed = mouse_pos - mouse_pos_old;
                m_aout_flg = true;
                m_scroll_flg = true;

                // Only the absolute difference of the two arguments is used inside, so their order
                // does not change the result.
                AoutMovePos( mouse_pos_old, mouse_pos );
            }
        }
        // 即するか長々押しているか判定
        else if( Input.GetMouseButton( 0 ) == true )
        {
            if( m_touch_flg == true )
            {
                if( m_aout_flg == false )
                {
                    // 一定時間で、押しと判断する	
                    m_touch_time += Time.deltaTime;
                    // Before 0.2 s the content stays still, because the press set the speed to 0.
                    // After that, each frame applies only the change since the last frame, and the
                    // reference point moves to the current touch so the content follows the
                    // finger.
                    if( m_touch_time >= C_TOUCH_PRESS_TIME )
                    {
                        // ベクトルを調べずに、要素処理
                        m_scroll_speed = mouse_pos - mouse_pos_old;
                        m_old_mouse_pos = touch_pos;
                        m_scroll_flg = true;
                        m_press_flg = true;
                    }
                }
            }
        }
        else
        {
            m_touch_flg = false;
        }

        // スクロール計算
        ScrollCalc();
    }

    void ScrollCalc()
    {
        // 計算前の状態保持
        bool aout_check = m_aout_flg;

        // 移動計算
        ObjMove( m_scroll_speed );

        // 再生状態が切り替わった時だけリセット
        if( aout_check != m_aout_flg )
        {
            // When ObjMove ends an auto-move, the speed is zeroed; otherwise the snap speed would
            // keep being applied in later frames.
            m_scroll_speed = 0.0f;
        }
    }

    void ObjMove( float speed )
    {
        int i;
        Vector3 obj_pos;

        // 仮の値
        float sc_pos = m_scroll_pos;

        // Xの場合は逆表現になる
        if( m_revers_flg == true )
        {
            // Drag deltas arrive with sign reversed for horizontal scrolling. AoutMovePos and
            // NextPageMoving pre-flip their speed so that the auto-move always ends up positive
            // when heading to a higher coordinate.
            speed *= -1.0f;
        }

        // 移動値加算
        sc_pos += speed;

        // AOUTの場合、終点座標になったら止める
        if( m_aout_flg == true )
        {
            if( m_aout_left == true ) // 移動と反対座標になったら停止
            {
                // Moving toward a higher target: the position is snapped once it reaches or passes
                // the target. For example, with a start of 130, a target of page 2 (240) and a
                // speed of 50: 180, 230, then 280 >= 240, which snaps to 240.
                if( m_aout_dist_pos <= sc_pos )
                {
                    sc_pos = m_aout_dis_page * m_itv;
                    m_aout_flg = false;
                    m_scroll_flg = false;

                    //loop用(先頭データに移動)
                    if( m_aout_loop_flg ==eLoopFlg.eFirstToMax )
                    {
                        sc_pos = m_scroll_length_max;
                        m_scroll_page_no = m_max_data_idx;
                        m_aout_loop_flg = eLoopFlg.eNon;
                    }
                }
            }
            else // 逆用（相殺してるみたい２回しないとダメ）
            {
                if( m_aout_dist_pos >= sc_pos )
                {
                    sc_pos = m_aout_dis_page * m_itv;
                    m_aout_flg = false;
                    m_scroll_flg = false;

                    //loop用(最終データに移動)
                    if( m_aout_loop_flg == eLoopFlg.eMaxToFirst )
                    {
                        sc_pos = 0.0f;
                        m_scroll_page_no = 0;
                        m_aout_loop_flg = eLoopFlg.eNon;
                    }
                }
            }
        }

        // 端座標チェック
        if( m_loop_on == false )
        {
            // Without looping the position is held in 0..m_scroll_length_max; the page number is
            // recomputed from it below.
            if( sc_pos <= 0.0f )
            {
                m_scroll_page_no = 0;
                m_scroll_obj_ofs = 0.0f;
                sc_pos = 0.0f;
            }
            if( sc_pos >=  m_scroll_length_max ) 
            {
                m_scroll_obj_ofs = 0.0f;
                sc_pos =  m_scroll_length_max;
            }
        }

        // 座標の更新
        m_scroll_pos = sc_pos;

        // ページ番号、座標オフセット値更新
        m_scroll_obj_ofs = m_scroll_pos % m_itv;

        // スクロール座標
        int n = (int)( sc_pos / m_itv );
        m_scroll_page_no = n;

        if( m_scroll_page_no != m_scroll_page_no_old )
        {
            // 切り替わったことを保持(何度もほしい情報ではないので)
            m_scroll_change_flg = true;
            m_scroll_page_no_old = m_scroll_page_no;
        }

        m_scroll_page_view = m_scroll_page_no;
        // Only the loop wrap takes the position outside the range: -120 gives page -1, shown as
        // the last item, and 1200 (with 10 items at 120) gives page 10, shown as item 0.
        if( m_scroll_page_view < 0 )
        {
            m_scroll_page_view = m_max_data_idx;
        }
        if( m_scroll_page_view > m_max_data_idx )
        {
            m_scroll_page_view = 0;
        }

        // 表示オブジェクト移動(本当に座標移動しているだけ)
        for( i = 0 ; i < m_move_obj_tbl.Length ; i++ )
        {
            obj_pos = m_move_obj_tbl[ i ].transform.localPosition;
            if( m_scroll_vec_y == false )
            {
                obj_pos.x = m_scroll_obj_ofs;
                if( m_revers_flg == true )
                {
                    obj_pos.x *= -1.0f;
                }
            }
            else
            {
                obj_pos.y = m_scroll_obj_ofs;
            }
            m_move_obj_tbl[ i ].transform.localPosition = obj_pos;
        }

        // スクロールバーのようなものの移動計算
        ScrollBarCalc();
    }

    void ScrollBarCalc()
    {
        if( m_scroll_bar == null )
        {
            return;
        }

        bool barActive = false;

        Vector3 barPos = Vector3.zero;
        barPos = m_scroll_bar.transform.localPosition;
        barPos.y = 0.0f;

        if( m_scroll_base != null )
        {
            m_scroll_base.SetActive( barActive );
        }
    }

    // 画面をタッチした瞬間の座標から加速度を取得
    // 次に動くべき1位置の情報を取得する
    void AoutMovePos( float mouse_pos, float mouse_pos_old)
    {
        // The offset and page number come from the last ObjMove, which ran in this same Calc just
        // before.
        float sc_pos = m_scroll_pos;
        float ofs_pos = m_scroll_obj_ofs;
        int no = m_scroll_page_no;
        float dis_pos = 0.0f;

        // 押したい情報優先
        if( m_press_flg == true )
        {
            // 小数点切り捨ての座標出して、そこから検証(ので強制移動はない)
            no = (int)( sc_pos / m_itv );

            // 切り捨てた値が、オフセットの半分より大きかったら
            if( Mathf.Abs( ofs_pos ) >= ( m_itv / 2 ) )
            {
                if( ofs_pos >= 0 )
                {
                    no++;
                }
                else 
                {
                    no--;
                }
            }

            // いい感じにスクロールしたのでSEを鳴らす
			if( m_audio_manager != null )
			{
	            m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_slide_in ), false );
			}
        }
        // フリック量が一定以上
        else if( Mathf.Abs( mouse_pos - mouse_pos_old ) >= C_TOUCH_FLICK_LEN )
        {
            // 移動するフォルダを決定する
            if( m_scroll_speed < 0 )
            {
                no++;
            }
            else
            {
                no--;
            }

            m_flic_flg = true;	// 右左に動いた(のをシーンのほうは高速で消すと思う)
		
			if( m_audio_manager != null )
			{
	            m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_slide_in ), false );
			}
        }


        // ページチェック
        if( m_loop_on == false )
        {
            // Without looping the target is clamped to the ends; a flick that cannot leave the
            // last or first page is not reported by GetFlic.
            if( no < 0 )
            {
                no = 0;
            }

            if( no > m_max_data_idx )
            {
                no = m_max_data_idx;
                m_flic_flg = false;	// ここまで行ってたらフリックではない
            }

            // 移動量ないなら動かないので
            if( sc_pos == 0.0f && no == 0 )
            {
                m_flic_flg = false;	// ここまで行ってたらフリックではない
            }
        }
        else//loop用
        {
            // Looping past either end moves the current position by one full cycle, so the glide
            // to the wrapped target continues in the same visual direction. For example, at page 0
            // with 10 items at 120 the position becomes 1200 and glides down to 1080; at page 9 it
            // becomes -120 and glides up to 0.
            m_aout_loop_flg = eLoopFlg.eNon;
            //一番最初から最後に移動
            if( no < 0 )
            {
                m_scroll_pos += m_scroll_length_max + m_itv * m_move_data_max;
                no = m_max_data_idx;
                m_aout_loop_flg = eLoopFlg.eFirstToMax;
            }
            //一番最後から最初に移動
            if( no > m_max_data_idx )
            {
                m_scroll_pos -= m_scroll_length_max + m_itv * m_move_data_max;
                no = 0;
                m_aout_loop_flg = eLoopFlg.eMaxToFirst;
            }

        }
        m_aout_dis_page = no;

        dis_pos = no * m_itv;

        if( m_loop_on == false )
        {
            // 端に来すぎ
            if( dis_pos >= m_scroll_length_max )
            {
                dis_pos = m_scroll_length_max;
            }
        }

        // 方向に応じて座標計算
        if( dis_pos >= m_scroll_pos ) //move値減算
        {
            m_aout_left = true;
            m_scroll_speed = -m_aout_move_spd;
        }
        else	//move値加算
        {
            m_aout_left = false;
            m_scroll_speed = m_aout_move_spd;
        }

        // loop用(最終移動時に先頭データに動かす)
        if( m_aout_loop_flg == eLoopFlg.eFirstToMax )
        {
            m_aout_left = false;
            m_scroll_speed = m_aout_move_spd;
        }
        // loop用(先頭移動時に最終データに動かす)
        else if( m_aout_loop_flg == eLoopFlg.eMaxToFirst )
        {
            m_aout_left = true;
            m_scroll_speed = -m_aout_move_spd;
        }


        // ObjMove only flips the sign when m_revers_flg is set, so match it here.
        if( m_revers_flg == false ){ m_scroll_speed *= -1.0f; }

        // The stop point uses the unclamped page coordinate; for pages within range it is the same
        // as dis_pos.
        this.m_aout_dist_pos = ( no * m_itv );
    }

    // スクロールしている時のフラグ
    public bool GetScrollFlg()
    {
        return m_scroll_flg;
    }

    // スクロール自動移動している時のフラグ
    public bool GetAoutScrollFlg()
    {
        return m_aout_flg;
    }

    // タッチから上げたフラグ
    public bool GetTouchFlg()
    {
        return m_touch_flg;
    }

    // 移動するフォルダ番号(−の場合は末尾データ
    public int GetAoutToNextPage()
    {
        return m_aout_dis_page;
    }

    // 選択しているページ番号取得(たまに端数になってしまう)
    public int GetScrollPoint()
    {
        return m_scroll_page_view;
    }

    // ページが切り替わったフラグ取得
    public bool GetScrollChangeFlg()
    {
        // Reading clears the flag, so each page change is reported to one caller once.
        bool flg = m_scroll_change_flg;
        m_scroll_change_flg = false;
        return flg;
    }

    // 指定ページに移動
    public void SetPage( int pageNo )
    {
        m_scroll_speed = 0.0f;
        m_scroll_obj_ofs = 0.0f;
        m_scroll_page_no = pageNo;
        // Matching the old page number keeps ObjMove from latching a page change for this jump.
        m_scroll_page_no_old = pageNo;		// これしないと前の履歴でスクロールしているのでは判定される
        m_scroll_pos = pageNo * m_itv;
        m_scroll_change_flg = false;

        m_aout_flg = false;
        m_aout_left = false;
        m_aout_loop_flg = eLoopFlg.eNon;

        // A zero speed with auto-move off only repositions the objects for the new page, with no
        // animation.
        ObjMove( m_scroll_speed );
    }

    public void ResetPage()
    {
        this.SetPage( 0 );
    }

    /// <summary>
    /// Starts the same glide as a flick, one page forward or back, without a touch. It returns
    /// false at either end when loop mode is off, leaving all state unchanged. Calc must keep
    /// running for the glide to happen, and touches are ignored until it ends.
    /// </summary>
    public bool NextPageMoving( bool next )
    {
        int i = m_scroll_page_no;
        int no = 0;
        float dist_pos = 0.0f;

        if( next == false )
        {
            no = i - 1;
        }
        else
        {
            no = i + 1;		
        }

        // loop__OFFなら端にこない
        if( m_loop_on == false )
        {
            // 最初のページなら動かない
            if( no < 0 )
            {
                return false; // これ以上左には移動しない
            }

            // 最後のページより進むことはない
            if( no > m_max_data_idx )
            {
                return false; // これ以上右には移動しない
            }
        }
        else
        {
            m_aout_loop_flg = eLoopFlg.eNon;

            //一番最初から始まるということ
            if( no < 0 )
            {
                m_scroll_pos += m_scroll_length_max + m_itv * m_move_data_max;
                no = m_max_data_idx;
                m_aout_loop_flg = eLoopFlg.eFirstToMax;
            }
            //一番最後から始まるということ
            if( no > m_max_data_idx )
            {
                m_scroll_pos -= m_scroll_length_max + m_itv * m_move_data_max;
                no = 0;
                m_aout_loop_flg = eLoopFlg.eMaxToFirst;
            }
        }

        m_aout_dis_page = no;

        dist_pos = no * m_itv;

        if( m_loop_on == false )
        {
            // 端に来すぎ
            if( dist_pos >= m_scroll_length_max )
            {
                dist_pos = m_scroll_length_max;
            }
        }


        // 自動移動座標
        if( dist_pos >= m_scroll_pos ) //move値減算
        {
            m_aout_left = true;
            m_scroll_speed = -m_aout_move_spd;

        }
        else	//move値加算
        {
            m_aout_left = false;
            m_scroll_speed = m_aout_move_spd;
        }

        //loop用
        if( m_aout_loop_flg == eLoopFlg.eFirstToMax )
        {
            m_aout_left = false;
            m_scroll_speed = m_aout_move_spd;
        }else if( m_aout_loop_flg == eLoopFlg.eMaxToFirst  )
        {
            m_aout_left = true;
            m_scroll_speed = -m_aout_move_spd;
        }

        if( m_revers_flg == false ){ m_scroll_speed *= -1.0f; }

        this.m_aout_dist_pos = ( no * m_itv );

        m_aout_flg = true;
        m_scroll_flg = true;
		
        return true;
    }

    public bool GetFlic()
    {
        // Reading clears the flag, so a flick is reported once.
        bool flg = m_flic_flg;
        m_flic_flg = false;
        return flg;
    }

    //Audio Manager
    public void SetAudionManager(prironor.audio.BelvevexAudioManager aoudio, TortezaAudioClipTbl ciip){
        m_audio_manager = aoudio;
        m_audio_clip_tbl = ciip;
    }
}
