/*
 * Drives a vertically recycling grid of card buttons. A fixed pool of elements (m_element) is
 * dragged with the mouse, and each time the pool moves past one row height it snaps back while
 * m_reset_count, the current row, steps by one, so ObjectListUpdate can rebind the same buttons to
 * the next slice of card or avatar-part data. Setters supply the pool, the card views, the id
 * tables and the TortezaCardList before Start, which measures element 1, registers PushButton on
 * the buttons and does the first bind. A caller must invoke Calc every frame: a press arms
 * scrolling, a drag past a small threshold starts moving, and after release the movement coasts
 * with friction. Each move also repositions the scroll bar, and inspector flags choose the labels
 * and fades a bind applies.
 */
using UnityEngine;

/// <summary>
/// Card slot i in the pool shows data entry i + getProgress(); the bind loops accept a slot only
/// when that sum lies in 0 .. m_length + m_change_offset - 1.
/// </summary>
public class LanrarelScrollView : MonoBehaviour {
    /* 表示切り替えを行うGameObject */
    public GameObject m_ScrollObject = null;
    /* 表示フラグ */
    public bool m_view_level;
    /// <summary>
    /// The m_view_* flags turn on per-card decorations in CharaCardUpdate (level, favorite, entry
    /// mark, selection mark, deck-member mark, attribute, event mark); m_view_select also drives
    /// the selection fade in AvatarCardUpdate, and m_view_tokkou makes Start load the event card id
    /// table.
    /// </summary>
    public bool m_view_favorite;
    public bool m_view_entry;
    public bool m_view_select;
    public bool m_view_new;
    public bool m_view_attribute;
    public bool m_view_entry_deck_member;
    public bool m_view_tokkou;
    /* フェード */
    public bool m_fade_favorite;
    /// <summary>
    /// The m_fade_* flags are tested in the second pass of CharaCardUpdate; they combine by OR, so
    /// a card is dimmed when any enabled rule matches, after every view was first reset to unfaded.
    /// </summary>
    public bool m_fade_deck_entry;
    public bool m_fade_type_not_member;
    public bool m_fade_not_skill_up;
    public bool m_fade_lv_max;
    public bool m_fade_same_chara;
    public bool m_fade_same_card;
    public bool m_fade_not_select_deck;
    public bool m_fade_select_same;
    public bool m_fade_not_limit_up;

    /// <summary>
    /// Extra hit area whose PRESS also arms scrolling; setHitAreaEnable shows or hides it.
    /// </summary>
    public prironor.ui.BelvevexUIButtonAdvanced m_scroll_Area = null;

    /* 最初にちょっとだけずらすかどうか */
    public bool m_first_change;

    /* スクロールする方向を決める */
    public bool m_horizontal;
    /// <summary>
    /// m_horizontal false zeroes offset.x and m_vertical false zeroes offset.y; the drag threshold,
    /// row stepping and coasting read only offset.y, so with m_vertical off a drag never starts.
    /// </summary>
    public bool m_vertical;
    /* フリックした時の摩擦度 0.0～1.0float */
    public float m_frictional;
    /* 横の数 */
    public int m_widthCount;
    /* 縦の数 */
    public int m_heightCount;
    /* マスタ */
    protected TortezaCardList m_chara_list;
    /* 初期減らす要素数 */
    public int m_space_upper;
    /* 終端減らす要素数 */
    public int m_space_under;
    /* スクロールの限界値 */
    public float m_max_speed;
    /* ゲームオブジェクトを登録しておく配列 */
    protected prironor.ui.BelvevexUIButtonAdvanced[] m_element;
    /* switchするボタン */
    protected prironor.ui.BelvevexUIButtonAdvanced[] m_switch_element = null;

    /* 現フレームのマウスの座標 */
    protected Vector2 m_pos0 = Vector2.zero;
    /* 1フレーム前のマウスの座標 */
    protected Vector2 m_pos1 = Vector2.zero;
    /* 1フレームのマウスの移動距離。移動方向と移動量が入る */
    protected Vector2 offset;
    /* 任意で使えるバッファ用変数 */
    protected Vector2 m_vec_buf;
    /* 選んだカードのIDが入っていると選んだ時に効果を与える */
    protected int m_select_id;
    /* ドラッグ */
    protected bool m_move_switch;
    /* ※サンプルにしか対応していないため注意 2016/07/16 */
    protected LanrarelCard[] m_card_list;
    /// <summary>
    /// Simpler card views, bound through m_index_tbl or straight from m_list_tbl, with m_get_tbl
    /// deciding whether a slot shows the card or an empty placeholder.
    /// </summary>
    protected LanrarelSimpleCard[] m_s_card_list;
    /// <summary>
    /// Picked ids, -1 marking an empty pick; CharaCardUpdate numbers matching cards by their
    /// 1-based position here and counts non -1 entries against m_select_max.
    /// </summary>
    protected int[] m_list;

    /// <summary>
    /// The bar moves on its local y between +m_scroll_one_way (start of the list) and
    /// -m_scroll_one_way (end of the list); both objects are hidden when the items fit without
    /// scrolling.
    /// </summary>
    public GameObject m_scroll_bar_base;
    public GameObject m_scroll_bar;
    public float m_scroll_one_way = 0;
    /// <summary>
    /// Multiplies the computed scroll span; a zero from the inspector is replaced by 1 in Start and
    /// InitPosition so the span is never zeroed.
    /// </summary>
    public float m_scroll_scale;
    /// <summary>
    /// Number of whole rows the pool has stepped past; getProgress and the activation rules in
    /// ObjectListUpdate derive every index from it, and SetProgress and InitPosition write it
    /// directly.
    /// </summary>
    protected int m_reset_count;
    /* 現スクロールオブジェクトの1オブジェクトのサイズ */
    protected Vector2 m_one_object_size = Vector2.zero;
    /// <summary>
    /// m_scroll_start is armed by a registered button press; m_press_check and m_pos_init record
    /// whether the mouse is held and whether m_pos1 has been seeded for the current press.
    /// </summary>
    protected bool m_scroll_start;
    protected bool m_press_check;
    protected bool m_pos_init;

    protected int m_press_cnt;
    /// <summary>
    /// 1 when m_first_change is set, otherwise 0; it adds the switch slot to the total item count
    /// m_change_offset + m_length.
    /// </summary>
    protected int m_change_offset;
    /// <summary>
    /// Number of data entries, set through Length; Start and InitPosition size the scroll bar from
    /// it, so it must be set before either runs.
    /// </summary>
    private int m_length;

    /// <summary>
    /// m_max_distance is the scroll span (rows beyond the visible area times row height times
    /// m_scroll_scale), m_scroll_max_distance is the bar travel 2 * m_scroll_one_way, and
    /// m_sum_distance is the current position m_reset_count * row height + element 0's local y.
    /// </summary>
    protected float m_max_distance;
    protected float m_scroll_max_distance;
    protected float m_sum_distance;
    protected bool m_scroll_bar_view;
    /// <summary>
    /// Sum of offset.y since the press began; once its magnitude passes 30 the press counts as a
    /// drag, so small jitter during a tap does not scroll.
    /// </summary>
    protected float m_first_check;

    /// <summary>
    /// m_list_tbl maps a list position to a card table number or avatar-part id, read either at
    /// getProgress() + i or through m_index_tbl.
    /// </summary>
    protected int[] m_list_tbl;
    protected int[] m_no_tbl;
    /// <summary>
    /// Scratch holders reused by the bind methods for the card or avatar part being processed.
    /// </summary>
    protected TortezaCard m_card_temp;
    protected TortezaAvatarParts m_avatae_temp;

    /// <summary>
    /// Maximum number of picks; when nonzero and reached, CharaCardUpdate dims every visible card
    /// except the picked ones.
    /// </summary>
    protected int m_select_max;

    /// <summary>
    /// Base card chosen with setSelectBaseCard; the selection mark and the skill-up, limit-break,
    /// same-chara and same-card fades compare against it.
    /// </summary>
    protected TortezaCard m_select_card;
    protected int m_select_card_id;

    /// <summary>
    /// Ids already in one deck, marked with SetArticipate(true, 0) when m_view_entry_deck_member is
    /// set.
    /// </summary>
    protected int[] m_one_deck_member;
    /// <summary>
    /// Ownership flags for the simple card views, false showing EmptyCard; chara binding indexes it
    /// by card id minus one with m_index_tbl and by the list value without it, avatar binding by
    /// the m_index_tbl value.
    /// </summary>
    protected bool[] m_get_tbl;
    /// <summary>
    /// Set by MoveStop and consumed at the start of the next Calc, which clears the drag and coast
    /// state.
    /// </summary>
    protected bool m_move_stop =false;

    /// <summary>
    /// Deck card ids per slot, 0 meaning empty, with m_deck_id_select the slot being edited; read
    /// only by the m_fade_not_select_deck rule.
    /// </summary>
    protected long[] m_deck_id_tbl;
    protected int m_deck_id_select;

    /// <summary>
    /// Optional indirection from a visible position to a m_list_tbl position, used for the simple
    /// card views.
    /// </summary>
    protected int[] m_index_tbl;
    /// <summary>
    /// Chooses which bind method ObjectListUpdate calls; set through setCardList.
    /// </summary>
    public enum eType
    {
        Chara, Avatar,
    }
    protected eType m_type;

    /// <summary>
    /// Card ids that receive the event mark when m_view_tokkou is set.
    /// </summary>
    protected int[] m_event_card_id_tbl;

    /// <summary>
    /// False when all items fit in the visible rows, which makes Calc return at once.
    /// </summary>
    private bool m_scroll;

    // Use this for initialization
    private void Start() {
        // Caps the upward per-frame drag step in Calc; InitPosition resets it to the same value,
        // so an inspector value is overwritten.
        m_max_speed = 100;
        m_pos0 = Vector2.zero;
        m_pos1 = Vector2.zero;
        // Each non-null pool button arms scrolling on PRESS, so a drag may start on any card; the
        // pool must already be set through SetElement.
        for ( int i = 0; i < this.m_element.Length; i ++ ){
            if ( m_element[i] != null )
            {
                m_element[i].AddInputDelegate(prironor.ui.eEventType.PRESS, PushButton);
            }
        }
        
        if ( m_scroll_scale == 0 )
        {
            m_scroll_scale = 1;
        }

    
        if (this.m_scroll_Area != null)
        {
            this.m_scroll_Area.AddInputDelegate(prironor.ui.eEventType.PRESS, PushButton);
        }

        if ( m_view_tokkou )
        {
            m_event_card_id_tbl = LanrarelCommonFunction.GetEventCardIdTbl();
        }

        // Row height comes from element 1, so the pool needs at least two entries; MoveManager and
        // the distance math treat this y size as one row step.
        m_one_object_size = m_element[1].GetComponent<RectTransform>().sizeDelta;
      
        // With m_first_change the switch slot counts as one more item; otherwise both switch
        // buttons arm scrolling and the alternate one starts hidden.
        if (m_first_change)
        {
            m_change_offset++;
        }
        else if (m_switch_element != null)
        {
            if (m_switch_element.Length > 1)
            {
                if (this.m_switch_element[1] != null)
                {
                    m_switch_element[0].AddInputDelegate(prironor.ui.eEventType.PRESS, PushButton);
                    m_switch_element[1].AddInputDelegate(prironor.ui.eEventType.PRESS, PushButton);
                    m_switch_element[1].SetActive(false);
                }
            }
        }
        //スクロールバーを表示する処理
        if ((m_change_offset + m_length) + m_space_upper * m_widthCount - (m_reset_count - m_space_upper) * m_widthCount <= m_widthCount * (m_heightCount - m_space_under + m_space_upper))
        {
            // Taken when the items plus the top spacing rows fit the grid; e.g. m_length 22,
            // m_widthCount 4, m_space_upper 1, m_space_under 1, m_heightCount 6 and m_reset_count
            // 0 give 22 + 4 + 4 = 30 against 4 * 6 = 24, so scrolling stays on.
            m_scroll_bar_base.SetActive(false);
            m_scroll_bar.SetActive(false);

            m_scroll_bar_view = false;
            m_scroll = false;
        }
        else
        {
            // Rows beyond the visible ones, plus one for a partly filled last row; with the
            // numbers above 22 / 4 = 5 rows minus 6 - 1 - 1 = 4 visible, plus 1 for the 2 leftover
            // items, gives 2 rows, so a row height of 100 yields 200 before scaling.
            m_max_distance = m_one_object_size.y * ((m_change_offset + m_length) / m_widthCount - (m_heightCount - m_space_under - m_space_upper));
            if ((m_change_offset + m_length) % m_widthCount != 0)
            {
                m_max_distance += m_one_object_size.y;
            }
            m_max_distance *= m_scroll_scale;
            m_scroll_max_distance = m_scroll_one_way * 2;

            // The bar starts at its top end.
            m_scroll_bar.transform.localPosition = new Vector3(0, m_scroll_one_way, -1);
            m_scroll_bar_view = true;
            m_scroll = true;
        }
        
        // First bind; ObjectListUpdate calls into m_chara_list, so setCardList must have run
        // before Start.
        ObjectListUpdate();

        if (m_scroll_bar_view)
        {
            // Maps m_sum_distance from 0..m_max_distance onto
            // +m_scroll_one_way..-m_scroll_one_way, clamping past either end; e.g. one-way 150,
            // span 200 and sum 50 give 150 - 300 * 0.25 = 75.
            m_sum_distance = m_reset_count * m_one_object_size.y + m_element[0].GetComponent<RectTransform>().localPosition.y;
            m_scroll_bar.transform.localPosition = new Vector3(0, m_scroll_max_distance / 2 - m_scroll_max_distance * (m_sum_distance / m_max_distance), -1);
            if (m_sum_distance < 0)
            {
                m_scroll_bar.transform.localPosition = new Vector3(0, (m_scroll_one_way), -1);
            }
            else if (m_sum_distance > m_max_distance)
            {
                m_scroll_bar.transform.localPosition = new Vector3(0, (-m_scroll_one_way), -1);
            }

        }
      
    }

    /// <summary>
    /// このコンポーネントを動かす時に呼ぶ
    /// </summary>
    public void Calc()
    {
        //スクローラがいらない場合はスルー
        if (!m_scroll)
        {
            return;
        }
        // A pending MoveStop cancels drag, coasting and the threshold sum before this frame's
        // input is read.
        if ( m_move_stop )
        {
            offset.y = 0;
            m_move_stop = false;
            m_scroll_start = false;
            m_move_switch = false;
            m_first_check = 0;
            m_pos_init = false;
        }
 
        /* スクロール開始かつ、ボタンを押している状態 */
        if (m_scroll_start && Input.GetMouseButton(0))
        {
            // Seeds m_pos1 on the first held frame so the first offset is zero instead of the
            // distance from the previous press.
            if (!m_pos_init)
            {
                m_move_switch = false;
                m_pos1 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                m_pos_init = true;
                m_press_check = true;
            }

            // Positions are world units from the main camera; each frame's offset is the mouse
            // movement since the previous frame.
            m_pos0 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            /* offsetにはスクロールの方向が入る */
            offset = m_pos0 - m_pos1;
            if (!m_horizontal)
            {
                offset.x = 0;
            }
            if (!m_vertical)
            {
                offset.y = 0;
            }

            // Only upward steps are capped.
            if (offset.y > m_max_speed){
                offset.y = m_max_speed;
            }

            /* オフセットになにか値が入ったらドラッグ中 */
            if (m_move_switch)
            {
                /* ドラッグ中ならボックスの移動 */
                this.MoveManager();
            }
            else if (Mathf.Abs(m_first_check) > 30 && (!m_move_switch))
            {
                // The press becomes a drag on the frame after the sum passes 30, and that frame
                // does not move; e.g. steps of 12 reach 36 on the third frame, the fourth sets
                // m_move_switch and the fifth first calls MoveManager.
                m_first_check = 0;
                m_move_switch = true;
            }
            else if (!m_move_switch)
            {
                // Steps are summed with sign, so moving back and forth cancels out.
                m_first_check += offset.y;
            }
            // Advancing m_pos1 keeps offset a per-frame delta, which is also the velocity left for
            // coasting after release.
            m_pos1 = m_pos0;
        }
        // Release ends tracking but keeps m_move_switch and offset, so the block below can coast.
        if (Input.GetMouseButtonUp(0))
        {
            m_press_check = false;
            m_pos_init = false;
            m_scroll_start = false;
        }

        if (m_move_switch && Mathf.Abs(offset.y) > 0)
        {
            if (!m_press_check)
            {
                if (Mathf.Abs(offset.y) > 0)
                {
                    // Decays the last drag velocity by m_frictional per second of frame time; e.g.
                    // offset 10, friction 3 and a 0.016 s frame leave 9.52.
                    offset.y -= offset.y * m_frictional * Time.deltaTime;
                }
                // Below half a unit the coast ends; MoveManager still runs once with the zero
                // offset.
                if (Mathf.Abs(offset.y) < 0.5)
                {
                    offset.y = 0;
                    m_move_switch = false;
                    m_pos1 = Vector2.zero;
                }
                this.MoveManager();
            }
        }
    }

    /// <summary>
    /// Registered PRESS handler; it only arms scrolling, and Calc then tracks while mouse button 0
    /// is held.
    /// </summary>
    private void PushButton()
    {
        m_scroll_start = true;
    }

    /// <summary>
    /// Requests that the next Calc stop any drag or coast; nothing is reset until then.
    /// </summary>
    public void MoveStop()
    {
        m_move_stop = true;
    }

    /// <summary>
    /// Clamps m_reset_count near the end of the list, swaps the switch button into its slot,
    /// rebinds the card views through the type-specific update, then shows or hides each pool
    /// element for the current row.
    /// </summary>
    public void ObjectListUpdate()
    {
        int i;
        // Data slots before the current row; passed to the bind methods and, at row 0, used to
        // widen the active range.
        int m_boot = m_reset_count * m_widthCount;

        /* これは試してないから使う人が１番ヤバイ 2016/06/15 */
        m_chara_list.LoadListClear();

        //後ろから初めて、表示されるオブジェクトが、スクロール枠に収まって無い分をスクロールで戻してやる
        int m_real_heightCount = m_heightCount - (m_space_under + m_space_upper);

        // Counts card views after the first row that map into the data, turns them into rows
        // rounding up, and if those rows do not fill the visible area steps m_reset_count back by
        // the shortfall plus one, not below 0; e.g. 5 visible and 3 filled rows step back by 3.
        int m_obj_length = 0;
        if (this.m_card_list != null)
        {
            for (i = this.m_widthCount; i < m_card_list.Length; i++)
            {
                if ((i + this.getProgress() > -1) && (i + this.getProgress() < m_length + m_change_offset))
                {
                    m_obj_length++;
                }
            }
            int m_obj_height = m_obj_length / m_widthCount;
            if ((m_obj_length) % m_widthCount != 0)
            {
                m_obj_height++;
            }

            if (m_obj_height <= m_real_heightCount)
            {
                m_reset_count -= (m_real_heightCount - m_obj_height) + 1;
                if (m_reset_count < 0)
                {
                    m_reset_count = 0;
                }
            }
        }

        // Past row 0 the first slot after the top spacing rows holds switch button 0; at row 0 it
        // holds button 1 placed at button 0's position; the unused one is hidden and moved to the
        // origin.
        if (m_first_change)
        {
            //最初に大きいやつを配置しとく
            if (this.m_reset_count > 0)
            {
                m_element[m_space_upper * m_widthCount] = m_switch_element[0];
                m_switch_element[0].SetActive(true);
                m_switch_element[1].SetActive(false);
                m_switch_element[1].GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
            }
            else
            {
                m_switch_element[1].GetComponent<RectTransform>().localPosition = m_switch_element[0].GetComponent<RectTransform>().localPosition;
                m_element[m_space_upper * m_widthCount] = m_switch_element[1];
                m_switch_element[0].SetActive(false);
                m_switch_element[1].SetActive(true);
                m_switch_element[0].GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
            }

            //要素を１つ足す
            m_boot++;
        }
        else
        {
            // Both switch buttons are hidden first and button 0 takes that pool slot, where the
            // activation loop below sets its visibility.
            if (this.m_switch_element != null)
            {
                for (i = 0; i < this.m_switch_element.Length; i++)
                {
                    this.m_switch_element[i].SetActive(false);
                }
                this.m_element[m_space_upper * m_widthCount] = m_switch_element[0];
            }
        }



        /* スクロール位置のデータを更新して配列に配置する */
        switch (m_type)
        {
            case eType.Avatar:
                this.AvatarCardUpdate(m_boot);
                break;

            case eType.Chara:
                this.CharaCardUpdate(m_boot);
                break;

            default:
                Debug.Log("error");
                break;
        }
       
        // Past row 0, elements are shown up to the remaining item count; e.g. 22 items, width 4,
        // m_space_upper 1 and m_reset_count 3 show the first 22 - 4 * 2 = 14. At row 0 the top
        // spacing rows are hidden and the data fill the following slots.
        for (i = 0; i < m_element.Length; i++)
        {
            /* 中身が全部あるとき */
            if (m_reset_count != 0)
            {
                /* 現在のリストの数 */
                if ( i < (m_change_offset + m_length) - m_widthCount*(m_reset_count - m_space_upper))
                {
                    m_element[i].SetActive(true);
                }
                else
                {
                    m_element[i].SetActive(false);
                }
            }
            else
            {
                /* 先頭 */
                if (i < (m_space_upper * m_widthCount))
                {
                    m_element[i].SetActive(false);
                }
                else if ( i < (m_length + m_boot + m_space_upper * m_widthCount))
                {
                    m_element[i].SetActive(true);
                }
                else
                {
                    m_element[i].SetActive(false);
                }
            }

            /* スイッチがある場合のシーケンス */
            if (m_first_change && this.m_switch_element != null)
            {
                // With three switch buttons, button 2 stands in for element 0 exactly at row 1,
                // and both are hidden at row 0.
                if ( m_reset_count == 1 && i == 0 && m_switch_element.Length == 3 )
                {
                    this.m_switch_element[2].SetActive(true);
                    this.m_element[0].SetActive(false);
                }
                else if ( i == 0 && m_reset_count == 0 && m_switch_element.Length == 3 )
                {
                    this.m_switch_element[2].SetActive(false);
                    this.m_element[0].SetActive(false);
                }
                else if ( i == 0 && m_switch_element.Length == 3)
                {
                    this.m_element[0].SetActive(true);
                    this.m_switch_element[2].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Moves the pool by offset and turns crossing a row boundary into a m_reset_count step plus a
    /// rebind, keeping element 0's local y within 0..row height; then refreshes the scroll bar.
    /// </summary>
    private void MoveManager()
    {
        m_vec_buf = m_element[0].GetComponent<RectTransform>().localPosition;

        int i;
        // Passing a full row steps forward with every element reset to 0, or, for upward movement
        // when the remaining items fit the grid plus two rows, holds every element at one row
        // height so the list stops; e.g. 22 items, width 4, height 6, spacing 1 and 1 give 30 > 28
        // at row 0 (step) and 26 <= 28 at row 1 (hold).
        if (m_vec_buf.y + offset.y > m_one_object_size.y)
        {
            if (offset.y > 0 && ((m_length + m_change_offset + (m_space_upper * m_widthCount) - ((m_reset_count - m_space_upper) * m_widthCount)) <= m_widthCount*m_heightCount + m_widthCount * 2 + m_space_under * -m_widthCount))
            {
                for (i = 0; i < m_element.Length; i++)
                {
                    m_element[i].GetComponent<RectTransform>().localPosition = new Vector2(0, m_one_object_size.y);
                }
            }
            else
            {
                for (i = 0; i < m_element.Length; i++)
                {
                    m_element[i].GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
                }
                m_reset_count += 1;
            }
            this.ObjectListUpdate();
        }
        /* 上限動かしすぎ防止用のif文 */
        else if (m_vec_buf.y + offset.y < 0)
        {
            // Going below 0 steps back a row and places the pool at one row height so the previous
            // row shows fully; at row 0 it clamps to row 0 and position 0 instead.
            m_reset_count -= 1;
            if (m_reset_count < 0)
            {
                for (i = 0; i < m_element.Length; i++)
                {
                    m_element[i].GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
                }
                m_reset_count = 0;
                this.ObjectListUpdate();
            }
            else
            {
                for (i = 0; i < m_element.Length; i++)
                {
                    m_element[i].GetComponent<RectTransform>().localPosition = new Vector2(0, m_one_object_size.y);
                }
                this.ObjectListUpdate();
            }
        }
        /* 上限かかってなければ動かす */
        else
        {
            // Within a row the pool just moves, adding the offset to each element's world
            // position.
            for (i = 0; i < m_element.Length; i++)
            {
                RectTransform buf = m_element[i].GetComponent<RectTransform>();
                buf.position =  buf.position + new Vector3(offset.x, offset.y, 0);
            }
        }

        if (m_switch_element != null )
        {
            // Keeps switch button 2 aligned with element 0 at row 1, where it replaces element 0.
            if (m_reset_count == 1 && m_switch_element.Length == 3)
            {
                m_switch_element[2].GetComponent<RectTransform>().localPosition = m_element[0].GetComponent<RectTransform>().localPosition;
            }
        }


        if (m_scroll_bar_view)
        {
            // Same mapping and clamping as in Start.
            m_sum_distance = m_reset_count * m_one_object_size.y + m_element[0].GetComponent<RectTransform>().localPosition.y;
            m_scroll_bar.transform.localPosition = new Vector3(0, m_scroll_max_distance / 2 - m_scroll_max_distance * (m_sum_distance / m_max_distance), -1);
            if (m_sum_distance < 0)
            {
                m_scroll_bar.transform.localPosition = new Vector3(0, (m_scroll_one_way), -1);
            }
            else if (m_sum_distance > m_max_distance)
            {
                m_scroll_bar.transform.localPosition = new Vector3(0, -(m_scroll_one_way), -1);
            }
        }
    }

    public int Length
    {
        set
        {
            // Write-only; it neither rebinds nor resizes the scroll bar, which a later
            // InitPosition picks up.
            m_length = value;
        }
    }

    public int getProgress()
    {
        // Slot i shows entry i + this value; the first pool row maps one row before m_reset_count,
        // so width 4 gives -4 at row 0 (slots 0 to 3 map to no data) and 4 at row 2, and the
        // switch slot lowers it by one more.
        int sum = m_reset_count * m_widthCount - m_widthCount;
        if (m_first_change)
        {
            sum--;
        }

        return sum;
    }

    /// <summary>
    /// 何段目に来てるのかを返します
    /// </summary>
    /// <returns></returns>
    public int GetChangeCnt()
    {
        return m_reset_count;
    }

    /* 動いてるかどうか */
    public bool MoveCheck()
    {
        // True from the frame the drag threshold is passed until coasting ends or MoveStop takes
        // effect.
        return this.m_move_switch;
    }

    /// <summary>
    /// 外部から表示するかどうかを受け取る
    /// </summary>
    /// <param name="flag"></param>
    public void SetActive(bool flag)
    {
        m_ScrollObject.SetActive(flag);
    }

    /* 選択中のリストを登録する */
    public void SetSelectList(int[] deck)
    {
        // Stores the caller's array reference, so later edits by the caller show up at the next
        // bind.
        m_list = deck;
    }

    public void SetSelectList(int[] deck, int select_max)
    {
        m_list = deck;
        // select_max 0 disables the full-selection dimming.
        this.m_select_max = select_max;
    }

    /* element内のボタンを登録する */
    public void SetElement(prironor.ui.BelvevexUIButtonAdvanced[] element)
    {
        // Must run before Start, which reads row height from element 1.
        this.m_element = element;
    }

    /* 切り替え用のボタンを登録する */
    public void SetSwitchElement(prironor.ui.BelvevexUIButtonAdvanced[] switchElement)
    {
        this.m_switch_element = switchElement;
    }

    /// <summary>
    /// カード情報をスクロールに渡す
    /// </summary>
    public void SetCardList(LanrarelCard[] card)
    {
        this.m_card_list = card;
    }

    public void SetSimpleCardList(LanrarelSimpleCard[] card)
    {
        this.m_s_card_list = card;
    }

    public void SetProgress(int i0)
    {
        // Sets the row without moving or rebinding the pool; it takes effect at the next
        // ObjectListUpdate.
        m_reset_count = i0;
    }

    /// <summary>
    /// スクロールビューのボタンのEnableを一括で変更する
    /// </summary>
    /// <param name="flag"></param>
    public void setAllBtnEnable(bool flag)
    {
        for ( int i = 0; i < m_element.Length; i ++ )
        {
            m_element[i].Enabled = flag;
        }
    }

    public void setSelectBaseCard(int base_card)
    {
        m_select_card_id = base_card;
        // Loads the base card that the selection mark and several fade rules compare against.
        m_select_card = TortezaMenuData.GetCard(base_card);
    }

    public void setCardList(TortezaCardList list,eType type = eType.Chara,bool update = true)
    {
        this.m_chara_list = list;
        m_type = type;
        // With update false only the list and type are stored, and a later ObjectListUpdate binds
        // them.
        if (update)
        {
            this.ObjectListUpdate();
        }
    }

    public void SetDeckTblAndSelect(long[] deck_tbl, int no)
    {
        m_deck_id_tbl = deck_tbl;
        m_deck_id_select = no;
    }

    public void SetEvectCardTbl(int[] e_card_tbl)
    {
        m_event_card_id_tbl = e_card_tbl;
    }
    public void InitPosition()
    {
        // Returns to the top: clears drag state and the row, recomputes whether scrolling is
        // needed for the current m_length, puts every element at local 0 and rebinds; unlike Start
        // it also shows the bar objects when scrolling is needed.
        m_move_switch = false;
        offset.y = 0;
        m_max_speed = 100;
        m_reset_count = 0;
        m_change_offset = 0;
        m_pos0 = Vector2.zero;
        m_pos1 = Vector2.zero;

        if (m_first_change)
        {
            m_change_offset++;
        }
        else if (m_switch_element != null)
        {
            if (m_switch_element.Length > 1)
            {
                if (this.m_switch_element[1] != null)
                {
                    m_switch_element[1].SetActive(false);
                }
            }
        }
        //スクロールバーを表示する処理
        if ((m_change_offset + m_length) + m_space_upper * m_widthCount - (m_reset_count - m_space_upper) * m_widthCount <= m_widthCount * (m_heightCount - m_space_under + m_space_upper))
        {
            m_scroll_bar_base.SetActive(false);
            m_scroll_bar.SetActive(false);

            m_scroll_bar_view = false;
            m_scroll = false;
        }
        else
        {
            m_scroll_bar_base.SetActive(true);
            m_scroll_bar.SetActive(true);
            // Same span as in Start, but truncated to a whole number before the partial-row term
            // and the scale are applied.
            m_max_distance = (int)(m_one_object_size.y * ((m_change_offset + m_length) / m_widthCount - (m_heightCount - m_space_under - m_space_upper)));
            if ((m_change_offset + m_length) % m_widthCount != 0)
            {
                m_max_distance += m_one_object_size.y;
            }
            if (m_scroll_scale == 0)
            {
                m_scroll_scale = 1;
            }
            m_max_distance *= m_scroll_scale;
            m_scroll_max_distance = m_scroll_one_way * 2;

            m_scroll_bar.transform.localPosition = new Vector3(0, m_scroll_one_way, -1);
            m_scroll_bar_view = true;
            m_scroll = true;
        }
        
        for (int i = 0; i < m_element.Length; i++)
        {
            m_element[i].GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
        }
        m_sum_distance = 0;
        ObjectListUpdate();
    }

    public void setSelectCard(int num)
    {
        // Avatar selection id compared in AvatarCardUpdate; -1 means nothing selected.
        m_select_id = num;
    }

    public void setHitAreaEnable(bool flag)
    {
        if (m_scroll_Area != null)
        {
            m_scroll_Area.SetVisible(flag);
        }
    }

    public void setListBuf(int[] list_buf)
    {
        m_list_tbl = list_buf;
    }

    public void setListBuf(int[] list_buf, int[] index_list)
    {
        m_list_tbl = list_buf;
        m_index_tbl = index_list;
    }

    public void setNoBuf(int[] list_no_buf,int[] index_list)
    {
        m_no_tbl = list_no_buf;
        m_index_tbl = index_list;
    }

    public void setOneDeckMember(int[] member)
    {
        m_one_deck_member = member;
    }

    public void setGetTbl(bool[] tbl)
    {
        m_get_tbl = tbl;
    }

    public void setBtnEnable()
    {
        // Disables the top spacing rows and the last m_space_under - 1 rows; e.g. 32 elements,
        // width 4 and m_space_under 2 disable indices above 27, while m_space_under 1 disables no
        // bottom row.
        for ( int i = 0; i < m_element.Length; i ++ )
        {
            if (i < m_space_upper * m_widthCount)
            {
                m_element[i].Enabled = false;
            }
            else if ( i > (m_element.Length)- (m_space_under -1)*m_widthCount -1)
            {
                m_element[i].Enabled = false;
            }
            else
            {
                m_element[i].Enabled = true;
            }
        }
    }

    /// <summary>
    /// リストの中身を書き換えてアバターパーツを表示する
    /// </summary>
    public void AvatarCardUpdate(int num)
    {
        int i;

        /* リストに登録されているカードの情報を表示 */
        if (m_card_list != null && m_list_tbl != null)
        {
            // Only slots mapping into the data range and into m_list_tbl are rebound; the others
            // keep their previous content.
            for (i = 0; i < m_card_list.Length; i++)
            {
                if ((i + this.getProgress() > -1) && (i + this.getProgress() < m_length + m_change_offset))
                {
                    if (m_list_tbl.Length > (getProgress() + i))
                    {
                        m_avatae_temp = TortezaMenuData.GetAvatarPartsDataInTblId(m_list_tbl[getProgress() + i]);

                        m_card_list[i].SetCard(m_chara_list.GetIdToSprite(m_avatae_temp.AvatarPartsId));

                        // With selection on, only the entry equal to m_select_id is faded and
                        // marked; -1 clears the mark on every visible slot.
                        if (m_view_select)
                        {
                            //選ばれてたら選んでいる感じを出して送る
                            if (m_select_id != -1)
                            {
                                if (this.m_select_id != this.m_list_tbl[getProgress() + i])
                                {
                                    m_card_list[i].SetFade(false);
                                    m_card_list[i].SetArticipate(false,1);
                                }
                                else
                                {
                                    m_card_list[i].SetFade(true);
                                    m_card_list[i].SetArticipate(true,1);
                                }
                            }
                            else
                            {
                                m_card_list[i].SetFade(false);
                                m_card_list[i].SetArticipate(false, 1);
                            }
                        }
                    }       
                }
            }
        }

        if (m_s_card_list != null)
        {
            for (i = 0; i < m_s_card_list.Length; i ++)
            {
                if ((i + this.getProgress() > -1) && (i + this.getProgress() < m_length + m_change_offset))
                {
                    // Simple views go through m_index_tbl and always show the order number;
                    // m_get_tbl, when present, is read at the m_index_tbl value and empties
                    // entries not owned.
                    qualanex.entity.AvatarParts buf = TortezaMenuData.GetAvatarPartsMasterList(m_list_tbl[m_index_tbl[getProgress() + i]]);
                    if (m_get_tbl != null)
                    {
                        m_s_card_list[i].setNumber(buf.orderNo);
                        if (m_get_tbl[m_index_tbl[getProgress() + i]])
                        {
                            m_s_card_list[i].SetCard(m_chara_list.GetIdToSprite(m_list_tbl[m_index_tbl[getProgress() + i]]));
                            m_s_card_list[i].SetAttribute(3);
                        }
                        else
                        {
                            m_s_card_list[i].EmptyCard();
                        }
                    }
                    else
                    {
                        m_s_card_list[i].setNumber(buf.orderNo);
                        m_s_card_list[i].SetCard(m_chara_list.GetIdToSprite(m_list_tbl[m_index_tbl[getProgress() + i]]));
                        m_s_card_list[i].SetAttribute(3);
                    }
                }
            }
        }
    }

    /// <summary>
    /// リストの中身を書き換えてキャラカードを表示する
    /// 複数選択時のフェードはm_listと管理テーブルを照らし合わせて管理してます
    /// </summary>
    public void CharaCardUpdate(int num)
    {
        // Binds in three passes (content and marks, then fades, then pick numbering); a later pass
        // can override the fade state set by an earlier one.
        int i;

        /* リストに登録されているカードの情報を表示 */
        if (m_card_list != null && m_list_tbl != null)
        {
            for (i = 0; i < m_card_list.Length; i++)
            {
                // A slot outside the data range or m_list_tbl gets InitCard, so slots past the end
                // appear blank.
                if ((i + this.getProgress() > -1) && (i + this.getProgress() < m_length + m_change_offset))
                {
                    if (m_list_tbl.Length > (getProgress() + i))
                    {
                        int tex_no = TortezaMenuData.GetCardTexNo(m_list_tbl[getProgress() + i]);
                        m_card_temp = TortezaMenuData.GetCard(m_list_tbl[getProgress() + i]);
                        // The sprite index is the texture number plus one.
                        m_card_list[i].SetCard(m_chara_list.GetCardIdSprite2(tex_no + 1));

                        if (m_view_attribute)
                        {
                            m_card_list[i].SetPropety(m_card_temp.Element);
                        }

                        if (m_view_level)
                        {
                            m_card_list[i].SetLevelNumber(m_card_temp.Lv, m_card_temp.MaxLv);
                        }

                        if (m_view_favorite)
                        {
                            m_card_list[i].SetFavorite(m_card_temp.Favorite);
                        }

                        if (m_view_entry && m_card_temp.Select)
                        {
                            m_card_list[i].SetArticipate(true,0);
                        }

                        if (m_view_select)
                        {
                            //選ばれてたら選んでいる感じを出して送る
                            if (m_select_card_id == m_list_tbl[getProgress() + i])
                            {
                                m_card_list[i].SetArticipate(true,1);
                            }
                        }

                        // Loops over every member, so m_one_deck_member must be set when this flag
                        // is on.
                        if (m_view_entry_deck_member)
                        {
                            //既にデッキに入っているカードだという印をつける
                            for (int j = 0; j < m_one_deck_member.Length; j ++)
                            {
                                if (m_list_tbl[getProgress() + i] == m_one_deck_member[j])
                                {
                                    Debug.Log(m_list_tbl[getProgress() + i] + "==" + m_one_deck_member[j]);
                                    m_card_list[i].SetArticipate(true, 0);
                                }
                            }
                        }

                        if (m_view_tokkou)
                        {
                            // The event mark is cleared first and set again when the card's CardID
                            // is in m_event_card_id_tbl.
                            m_card_list[i].SetEventCard(false);
                            if (m_event_card_id_tbl != null)
                            {
                                for ( int j = 0; j < m_event_card_id_tbl.Length ; j ++ )
                                {
                                    if (m_card_temp.CardID == m_event_card_id_tbl[j])
                                    {
                                        m_card_list[i].SetEventCard(true);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        m_card_list[i].InitCard();
                    }
                }
                else
                {
                    m_card_list[i].InitCard();
                }
            }
        }

        /* リストに登録されているカードの情報を表示 */
        if (m_card_list != null && m_list_tbl != null)
        {
            for (i = 0; i < m_card_list.Length; i++)
            {
                // Every view starts unfaded, so fades never carry over between binds.
                m_card_list[i].SetFade(false);
                if ((i + this.getProgress() > -1) && (i + this.getProgress() < m_length + m_change_offset))
                {
                    if (m_list_tbl.Length > (getProgress() + i))
                    {
                        
                        m_card_temp = TortezaMenuData.GetCard(m_list_tbl[getProgress() + i]);

                        if (m_fade_favorite)
                        {
                            if (m_card_temp.Favorite == true)
                            {
                                m_card_list[i].SetFade(true);
                            }                           
                        }

                        if (m_fade_deck_entry)
                        {
                            if (m_card_temp.Select)
                            {
                                m_card_list[i].SetFade(true);
                            }
                        }

                        if (m_fade_type_not_member)
                        {
                            if (!m_card_temp.DeckEnable)
                            {
                                m_card_list[i].SetFade(true);
                            }
                        }

                        if (m_fade_not_skill_up)
                        {
                            // A result below 1 from GetSkillCompPar dims the card.
                            int skill_no = TortezaMenuData.GetSkillCompPar(m_select_card_id, m_list_tbl[getProgress() + i]);
                            if (skill_no < 1)
                            {
                                m_card_list[i].SetFade(true);
                            }
                        }

                        if (m_fade_not_limit_up)
                        {
                            // The base card itself and cards for which GetLimitBreakOk returns
                            // false are dimmed.
                            if ( m_select_card_id == m_list_tbl[getProgress() + i] )
                            {
                                m_card_list[i].SetFade(true);
                            }
                            else if ( !TortezaMenuData.GetLimitBreakOk(m_select_card_id, m_list_tbl[getProgress() + i]) )
                            {
                                m_card_list[i].SetFade(true);
                            }
                        }

                        if (m_fade_lv_max)
                        {
                            if (m_card_temp.Lv == m_card_temp.MaxLv)
                            {
                                m_card_list[i].SetFade(true);
                            }
                        }

                        if (m_fade_same_chara )
                        {
                            // Leaves bright only other copies sharing the base card's CardID;
                            // m_select_card must be loaded through setSelectBaseCard.
                            if ( m_select_card.CardID != m_card_temp.CardID || m_select_card_id == m_list_tbl[getProgress() + i] )
                            {
                                m_card_list[i].SetFade(true);
                            }
                        }

                        if (m_fade_same_card)
                        {
                            if (m_select_card_id == m_list_tbl[getProgress() + i])
                            {
                                m_card_list[i].SetFade(true);
                            }
                        }

                        if (m_fade_not_select_deck)
                        {
                            // For each nonzero deck slot with the same CardID, the scan stops at
                            // the slot holding this very card or at the slot being edited; a
                            // matching slot reached before either stop dims the card.
                            for (int j = 0; j < m_deck_id_tbl.Length; j++)
                            {
                                if (m_deck_id_tbl[j] != 0)
                                {
                                    TortezaCard buf = TortezaMenuData.GetCardInId(m_deck_id_tbl[j]);
                                    if (m_card_temp.CardID == buf.CardID)
                                    {
                                        if (m_deck_id_tbl[j] == TortezaMenuData.GetTableNoToId(m_list_tbl[getProgress() + i]))
                                        {
                                            break;
                                        }
                                        else if (j == m_deck_id_select)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            m_card_list[i].SetFade(true);
                                        }
                                    }
                                }
                            }                            
                        }

                        if (m_fade_select_same )
                        {
                            // Dims any card sharing a CardID with a picked entry, the picked ones
                            // included; m_list must be set when this flag is on.
                            for (int j = 0; j < m_list.Length; j++)
                            {
                                if (m_list[j] != -1)
                                {
                                    TortezaCard buf = TortezaMenuData.GetCard(m_list[j]);
                                    if (m_card_temp.CardID == buf.CardID)
                                    {
                                        m_card_list[i].SetFade(true);
                                    }
                                }
                            }
                        }
                    }            
                }
            }
        }

        if (this.m_list != null)
        {
            // Counts picks, ignoring -1 entries.
            int m_select_count = 0;
            for (i = 0; i < m_list.Length; i++)
            {
                if (m_list[i] != -1)
                {
                    m_select_count++;
                }
            }

            for ( i = 0 ; i < this.m_card_list.Length ; i ++ )
            {
                // Numbers are reset on every view; a visible card whose id is in m_list is dimmed
                // and numbered with its 1-based position there, so an id at m_list[2] shows 3.
                // Visibility here is checked against m_list_tbl.Length.
                m_card_list[i].SetSelectNumber(-1);

                if (i + this.getProgress() > -1 && i + getProgress() < m_list_tbl.Length)
                {
                    for (int j = 0; j < this.m_list.Length; j++)
                    {
                        if (m_list[j] == m_list_tbl[i + this.getProgress()])
                        {
                            this.m_card_list[i].SetFade(true);
                            this.m_card_list[i].SetSelectNumber(j + 1);
                        }
                    }
                }
            }

            // When picks reach m_select_max the dimming inverts: every visible card is dimmed and
            // only the picked ones turn bright again and keep their number; e.g. max 3 with m_list
            // {5, 9, 2} dims all but ids 5, 9 and 2.
            if (m_select_max != 0 && m_select_max == m_select_count)
            {
                for (i = 0; i < this.m_card_list.Length; i++)
                {
                    if (i + this.getProgress() > -1 && i + getProgress() < m_list_tbl.Length)
                    {
                        this.m_card_list[i].SetFade(true);

                        for (int j = 0; j < this.m_list.Length; j++)
                        {
                            if (m_list[j] == m_list_tbl[i + this.getProgress()])
                            {
                                this.m_card_list[i].SetFade(false);
                                this.m_card_list[i].SetSelectNumber(j + 1);
                            }
                        }
                    }
                }
            }
        }

        if (m_s_card_list != null)
        {
            for (i = 0; i < m_s_card_list.Length; i++)
            {
                if ((i + this.getProgress() > -1) && (i + this.getProgress() < m_length + m_change_offset))
                {                    
                    if (m_index_tbl != null)
                    {
                        // Through m_index_tbl the shown number is the entry's orderNo and
                        // ownership is read at card id minus one; e.g. id 12 reads m_get_tbl[11].
                        qualanex.entity.Card buf = TortezaMenuData.GetCardListData2(m_list_tbl[m_index_tbl[getProgress() + i]]);

                        m_s_card_list[i].setNumber(buf.orderNo);
                        if (m_get_tbl != null)
                        {
                            if (m_get_tbl[buf.id - 1])
                            {
                                // Owned cards show the max-state data: sprite by id and element.
                                m_card_temp = TortezaMenuData.GetCardMaxStates(buf.id);
                                m_s_card_list[i].SetCard(m_chara_list.GetCardIdSprite2(buf.id));
                                m_s_card_list[i].SetAttribute(m_card_temp.Element);  

                                if (m_view_tokkou)
                                {
                                    m_s_card_list[i].SetEventMark(false);
                                    if (m_event_card_id_tbl != null)
                                    {
                                        for ( int j = 0; j < m_event_card_id_tbl.Length; j ++ )
                                        {
                                            if (m_card_temp.CardID == m_event_card_id_tbl[j])
                                            {
                                                m_s_card_list[i].SetEventMark(true);
                                            }
                                        }
                                    }
                                }                         
                            }
                            else
                            {
                                m_s_card_list[i].EmptyCard();
                            }
                        }
                        else
                        {
                            m_card_temp = TortezaMenuData.GetCardMaxStates(buf.id);
                            m_s_card_list[i].SetCard(m_chara_list.GetCardIdSprite2(buf.id));
                            m_s_card_list[i].SetAttribute(m_card_temp.Element);
                            if (m_view_tokkou)
                            {
                                m_s_card_list[i].SetEventMark(false);
                                if (m_event_card_id_tbl != null)
                                {
                                    for (int j = 0; j < m_event_card_id_tbl.Length; j++)
                                    {
                                        if (m_card_temp.CardID == m_event_card_id_tbl[j])
                                        {
                                            m_s_card_list[i].SetEventMark(true);
                                        }
                                    }
                                }
                            }
                        }
                     
                    }
                    else
                    {
                        // Without m_index_tbl the list value itself is the 0-based index: the
                        // number shown is value + 1 and m_get_tbl, which must be set here, is read
                        // at the value; e.g. value 7 shows 8 and reads m_get_tbl[7].
                        m_s_card_list[i].setNumber(m_list_tbl[getProgress() + i] + 1);
                        if (m_get_tbl[m_list_tbl[getProgress() + i]])
                        {
                            m_card_temp = TortezaMenuData.GetCardMaxStates(m_list_tbl[getProgress() + i]);
                            m_s_card_list[i].SetCard(m_chara_list.GetCardIdSprite2(m_list_tbl[getProgress() + i]));
                            m_s_card_list[i].SetAttribute(m_card_temp.Element);
                        }
                        else
                        {
                            m_s_card_list[i].EmptyCard();
                        }
                    } 
                }
            }
        }
    }
    /// <summary>
    /// スプライトの書き換えのみを行う
    /// </summary>
    public void CardTexUpdate()
    {
        // Refreshes only sprites with the same index rules as the full binds, leaving labels,
        // fades and placeholders as they are; unowned entries are skipped instead of emptied.
        int m_boot = m_reset_count * m_widthCount;

        if (m_first_change)
        {

            //要素を１つ足す
            m_boot++;
        }

        int i;

        switch (this.m_type)
        {
            case eType.Chara:
                /* リストに登録されているカードの情報を表示 */
                if (m_card_list != null && m_list_tbl != null)
                {
                    for (i = 0; i < m_card_list.Length; i++)
                    {
                        if ((i + this.getProgress() > -1) && (i + this.getProgress() < m_length + m_change_offset))
                        {
                            if (m_list_tbl.Length > (getProgress() + i))
                            {
                                int tex_no = TortezaMenuData.GetCardTexNo(m_list_tbl[getProgress() + i]);
                                m_card_list[i].SetCardSprite(m_chara_list.GetCardIdSprite2(tex_no + 1));
                            }
                        }
                    }
                }

                if (m_s_card_list != null)
                {
                    for (i = 0; i < m_s_card_list.Length; i++)
                    {
                        if ((i + this.getProgress() > -1) && (i + this.getProgress() < m_length + m_change_offset))
                        {
                            if (m_index_tbl != null)
                            {
                                qualanex.entity.Card buf = TortezaMenuData.GetCardListData2(m_list_tbl[m_index_tbl[getProgress() + i]]);

                                if (m_get_tbl != null)
                                {
                                    if (m_get_tbl[buf.id - 1])
                                    {
                                        m_s_card_list[i].SetCardSprite(m_chara_list.GetCardIdSprite2(buf.id));
                                    }
                                }
                                else
                                {
                                    m_s_card_list[i].SetCardSprite(m_chara_list.GetCardIdSprite2(buf.id));
                                }
                            }
                            else
                            {
                                // m_get_tbl must be set here, as in CharaCardUpdate.
                                if (m_get_tbl[m_list_tbl[getProgress() + i]])
                                {
                                    m_s_card_list[i].SetCardSprite(m_chara_list.GetCardIdSprite2(m_list_tbl[getProgress() + i]));
                                }
                            }
                        }
                    }
                }
                break;

            case eType.Avatar:
                if (m_card_list != null && m_list_tbl != null)
                {
                    for (i = 0; i < m_card_list.Length; i ++)
                    {
                        if ((i + this.getProgress() > -1) && (i + this.getProgress() < m_length + m_change_offset))
                        {
                            if (m_list_tbl.Length > (getProgress() + i))
                            {
                                m_avatae_temp = TortezaMenuData.GetAvatarPartsDataInTblId(m_list_tbl[getProgress() + i]);

                                m_card_list[i].SetCardSprite(m_chara_list.GetIdToSprite(m_avatae_temp.AvatarPartsId));
                            }
                        }
                    }
                }

                if (m_s_card_list != null)
                {
                    for (i = 0; i < m_s_card_list.Length; i++)
                    {
                        if ((i + this.getProgress() > -1) && (i + this.getProgress() < m_length + m_change_offset))
                        {
                            if (m_get_tbl != null)
                            {
                                // Avatar ownership is read at the m_index_tbl value, as in
                                // AvatarCardUpdate.
                                if (m_get_tbl[m_index_tbl[getProgress() + i]])
                                {
                                    m_s_card_list[i].SetCardSprite(m_chara_list.GetIdToSprite(m_list_tbl[m_index_tbl[getProgress() + i]]));
                                }
                            }
                            else
                            {
                                m_s_card_list[i].SetCardSprite(m_chara_list.GetIdToSprite(m_list_tbl[m_index_tbl[getProgress() + i]]));
                            }
                        }
                    }
                }
                break;
        }
    }
}
