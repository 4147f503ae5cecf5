/*
 * Drives a modal dialog. On the first Open, a one-time Init hooks each UI button's click to
 * ButtonHit with that button's index and instantiates a fade object under this transform. Open
 * then opens the buttons, board, dialog and fade together. Callers poll PushNum, which holds -1
 * until a click stores the pressed index. Update shows the text objects only after the opening
 * animation ends, while Close hides them at once. SetBtnParent appends instantiated buttons to the
 * button, base and sprite-change tables, and it must run before the first Open for those buttons
 * to get click handlers.
 */
using UnityEngine;
using prironor.ui;
using prironor.ae;


/// <summary>
/// ダイアログ制御
/// </summary>
public class LanrarelDialog : MonoBehaviour {
    // 押されたボタン (PushNum)
    public enum eSelect
    {
        /// <summary>
        /// These values are compared against PushNum, so YES is the button at index 0 of
        /// m_ui_btn_tbl and NO is the button at index 1.
        /// </summary>
        YES = 0,
        NO = 1,
    }

    /// <summary>
    /// Its open and close animation state gates the text reveal in Update and answers
    /// GetIsOpenPlaying and GetIsClosePlaying.
    /// </summary>
    public CguiBase m_dialog_in_out;                    // ダイアログの開閉
    public CguiBase m_dialog_board;                     // ダイアログボード
    public CguiBtnBase[] m_btn_base_tbl;                // ボタンベーステーブル
    public TortezaSpriteChangeList[] m_sprite_change_tbl;   // スプライト切り替えリストテーブル
    public BelvevexUIButtonAdvanced[] m_ui_btn_tbl;          // ボタン配置テーブル
    public BelvevexAEController[] m_ae;                      // AE配置
    public GameObject m_fade;                           // フェード
    public TortezaTextBase[] m_text_object;                 // テキスト
    public SpriteRenderer[] m_sprite_render;            // スプライトレンダラー
    public TortezaSpriteColorChange[] m_color_change;
    public GameObject[] m_btn_parent;
    public GameObject m_base_btn;

    /// <summary>
    /// Taken from the fade instance that Init creates, so it stays null until the first Open.
    /// </summary>
    protected CguiBase m_dialog_fade;
    /// <summary>
    /// True between Open and Close; both methods check it, so a repeated Open or Close does
    /// nothing.
    /// </summary>
    protected bool state;
    /// <summary>
    /// -1 means no press; otherwise it holds the index that Init registered for the clicked button.
    /// </summary>
    protected int push_id;
    protected bool m_init_check;
    protected GameObject m_fade_object;

    protected bool m_create_parent;
    /// <summary>
    /// Set once the texts have been shown for the current opening, so Update enables them a single
    /// time per Open.
    /// </summary>
    protected bool m_text_ena;

    public void SetSprite(int tbl_num, int list_num, int spr_num)
    {
        m_sprite_change_tbl[tbl_num].m_sprite_change_list[list_num].SetSprite(spr_num);
    }

    void Update()
    {
        // After Close clears m_text_ena, the next Open reveals the texts again, but only once the
        // open animation has stopped playing.
        if( !m_text_ena && state && !m_dialog_in_out.IsOpenPlaying() && ( m_text_object != null ))
        {
            m_text_ena = true;
            for( int i = 0; i < m_text_object.Length; i ++)
            {
                m_text_object[i].SetEnable(true);
            }
        }
    }
    public void SetColor(Color color, int num)
    {
        m_color_change[num].SetColor(color);
    }
    /// <summary>
    /// スプライトの色を切り替える
    /// </summary>
    /// <param name="num">ベースナンバー</param>
    /// <param name="no"></param>
    public void ColorChange(int num, int no)
    {
        m_color_change[num].ColorChange(no);
    }
    /// <summary>
    /// ボタン押したよ
    /// </summary>
    /// <param name="num"></param>
    public void ButtonHit(int num)
    {
        push_id = num;
    }
    public void SetBtnActive(int no,bool flg)
    {
        if (m_ui_btn_tbl != null)
        {
            // An index past the end of the table is only logged and has no effect.
            if (no >= m_ui_btn_tbl.Length)
            {
                Debug.Log("orver no");
            }
            else {
                m_ui_btn_tbl[no].SetActive(flg);
            }
               
        }
    }
    /// <summary>
    /// テキストテーブル文字列の代入
    /// </summary>
    /// <param name="text">テキストテーブル</param>
    public void SetTextTable(string[] text) {
		// text needs at least as many entries as m_text_object; any extra entries are ignored.
		for (int i = 0; i < m_text_object.Length; i++) {
            m_text_object[i].SetText(text[i]);
		}
	}
	/// <summary>
	/// UI開く
	/// </summary>
	public void Open()
    {
        // Init runs lazily here, so the fade object and click hooks do not exist before the first
        // Open.
        if (!m_init_check)
        {
            Init();
        }
        if (!state)
        {
            state = true;
            // ボタンの開閉
            for (int i = 0; i < m_btn_base_tbl.Length; i++)
            {
                m_btn_base_tbl[i].Open();
            }
            // ダイアログボードの開閉
            if (m_dialog_board != null)
            {
                m_dialog_board.Open();
            }
            // ダイアログの開閉
            m_dialog_in_out.Open();
            // フェードの開閉
            m_dialog_fade.Open();
            // Reset on every opening so that a press from an earlier session is not reported
            // again.
            push_id = -1;
        }
    }
	/// <summary>
	/// ダイアログの閉じる方
	/// </summary>
	public void Close()
    {
        if (state)
        {
            state = false;
            // テキストを全て非表示に
            if (m_text_object != null)
            {
                // Texts are hidden immediately rather than after the close animation.
                for (int i = 0; i < m_text_object.Length; i++) m_text_object[i].SetEnable(false);
            }
            m_dialog_in_out.Close();
            for (int i = 0; i < m_btn_base_tbl.Length; i++)
            {
                m_btn_base_tbl[i].Close();
            }
            // ダイアログボードの開閉
            if (m_dialog_board != null)
            {
                m_dialog_board.Close();
            }
            m_dialog_fade.Close();
            m_text_ena = false;
        }
    }
    /// <summary>
    /// 閉じる方がまだアニメしているか
    /// </summary>
    /// <returns>当たり前</returns>
    public bool GetIsClosePlaying()
    {
        return m_dialog_in_out.IsClosePlaying();
    }
    /// <summary>
    /// 開く方がまだアニメしているか
    /// </summary>
    /// <returns></returns>
    public bool GetIsOpenPlaying()
    {
        return m_dialog_in_out.IsOpenPlaying();
    }
    /// <summary>
    /// ボタン押したかどうか
    /// </summary>
    /// <returns>何番目か</returns>
    public int PushNum()
    {
        // Keeps the pressed index until PushInit or the next Open resets it to -1.
        return push_id;
    }
    /// <summary>
    /// テキストの非表示表示
    /// </summary>
    /// <param name="flag"></param>
    public void TextEnable( bool flag)
    {
        for(int i = 0; i < m_text_object.Length; i ++)
        {
            m_text_object[i].SetEnable(flag);
        }
    }

    public void PushInit()
    {
        push_id = -1;
    }

    public bool getIsActive()
    {
        return state;
    }

    // スプライトの中央に表示するウィンドウ用-------------------------
    // スプライト
    // スプライトのセット
    public void SetSprite(Sprite sprite, int num = 0)
    {
		// Also enables the renderer, so a slot turned off by AllVisibleSprite or SetVisibleSprite
		// shows again.
		m_sprite_render [num].sprite = sprite;
        m_sprite_render[num].enabled = true;
    }
    // もし今のスプライトにnullセットされていたらtrue
    public bool CheckNullSprite( int num = 0)
    {
        if( m_sprite_render[num].sprite != null)
        {
            return false;
        }
        return true;
    }
    public void SetNullSprite(int start,int end)
    {
        // end is exclusive: start 2 and end 4 clear slots 2 and 3, and the renderers stay enabled.
        for(int i = start; i < end; i ++)
        {
            m_sprite_render[i].sprite = null;
        }
    }
   public void AllVisibleSprite()
    {
        // Disables every renderer but keeps each assigned sprite.
        for(int i = 0; i < m_sprite_render.Length; i ++)
        {
		    m_sprite_render [i].enabled = false;
        }
    }
	public void SetVisibleSprite(bool flag, int num)
    {
		m_sprite_render [num].enabled = flag;
	}
	public void PlayAe(int num)
    {
		m_ae [num].Play ();
	}
	public void setAeVisible(int num, bool flag)
    {
		m_ae [num].SetVisible (flag);
		// Making an AE visible also starts its playback.
		if (flag)
        {
			m_ae [num].Play ();
		}
	}
	/// <summary>
	/// トランスフォームの親が変わっていたら一つ下のテキストの座標がおかしいから。
	/// </summary>
	/// <param name="canvas"></param>
    public void SetCanvas(GameObject canvas)
    {
        // Every text object gets SetCanvasParentFalse(true).
        for (int i = 0; i < m_text_object.Length; i++)
        {
            m_text_object[i].SetCanvasParentFalse(true);
        }
    }
    // ------------------------------

	/// <summary>
	/// ボタンに張り付いているCGUIFIXアニメーションが再生しているか
	/// </summary>
	/// <returns></returns>
	public bool BtnFixIsPlay()
    {
        // Returns true at the first button base that reports IsFixAnim, and false for an empty
        // table.
        for(int i = 0; i < m_btn_base_tbl.Length; i ++)
        {
            if (m_btn_base_tbl[i].IsFixAnim())
            {
                return true;
            }
        }
        return false;
    }


    // はじめての初期化初期化！
    private void Init()
    {
        push_id = -1;
        if(m_ui_btn_tbl != null)
        {
            for (int i = 0; i < m_ui_btn_tbl.Length; i++)
            {
                    // Each button passes its own index i, which becomes the PushNum value. Buttons
                    // appended by SetBtnParent after this point get no handler.
                    m_ui_btn_tbl[i].AddInputDelegate<int>(eEventType.CLICK, ButtonHit, i);
            }
        }

        // フェード
        m_fade_object = Instantiate(m_fade) as GameObject;
        // Parented to the dialog so it follows it, with a local z of 5 offsetting it from the
        // dialog's own plane.
        m_fade_object.transform.parent = this.transform;
        m_fade_object.transform.localPosition = new Vector3(0, 0, 5.0f);
        // CalcUpdate runs on the fade instance before its CguiBase is cached. If the prefab lacks
        // LanrarelBtnCalcUpdate, this line throws.
        m_fade_object.GetComponent<LanrarelBtnCalcUpdate>().CalcUpdate();
        m_dialog_fade = m_fade_object.GetComponent<CguiBase>();
        m_init_check = true;    // 初期化終了
    }

    public void SetBtnParent()
    {
        // Runs at most once; any later call returns immediately.
        if( m_create_parent)
        {
            return;
        }
        int max = 0;
        // アクティヴオンオフボタンの用意
        GameObject[] btn = new GameObject[m_btn_parent.Length];
        max = 0;
        // Creates one button per parent, placed at the parent's origin at unit scale.
        for( int i = 0; i < m_btn_parent.Length; i ++)
        {
            btn[i] = Instantiate(m_base_btn) as GameObject;
            btn[i].transform.parent = m_btn_parent[i].transform;
            btn[i].transform.localPosition = new Vector3(0, 0, 0);
            btn[i].transform.localScale = new Vector3(1, 1, 1);
        }
        // -----------------------
        max = m_ui_btn_tbl.Length + m_btn_parent.Length;
        BelvevexUIButtonAdvanced[] ui_tbl = new BelvevexUIButtonAdvanced[max];
        for ( int i = 0; i < m_ui_btn_tbl.Length; i ++)
        {
            ui_tbl[i] = m_ui_btn_tbl[i];
        }
        max = (int)m_ui_btn_tbl.Length;
        for( int i = max; i < ui_tbl.Length; i ++)
        {
            ui_tbl[i] = btn[i- max].GetComponent<BelvevexUIButtonAdvanced>();
            // CalcPlane is called only on the newly created buttons.
            ui_tbl[i].CalcPlane();
        }
        m_ui_btn_tbl = ui_tbl;
        // -------------------
        // ベーステーブルの用意
        max = m_btn_base_tbl.Length + m_btn_parent.Length;
        CguiBtnBase[] base_tbl = new CguiBtnBase[max];
        for (int i = 0; i < m_btn_base_tbl.Length; i++)
        {
            base_tbl[i] = m_btn_base_tbl[i];
        }
        max = (int)m_btn_base_tbl.Length;
        for (int i = max; i < base_tbl.Length; i++)
        {
            base_tbl[i] = btn[i - max].GetComponent<CguiBtnBase>();
        }
        m_btn_base_tbl = base_tbl;
        // ------------------------
        // カラーの用意
        max = m_sprite_change_tbl.Length + m_btn_parent.Length;
        TortezaSpriteChangeList[] score_tbl = new TortezaSpriteChangeList[max];
        for (int i = 0; i < m_sprite_change_tbl.Length; i++)
        {
            score_tbl[i] = m_sprite_change_tbl[i];
        }
        max = (int)m_sprite_change_tbl.Length;
        for (int i = max; i < score_tbl.Length; i++)
        {
            score_tbl[i] = btn[i - max].GetComponent<TortezaSpriteChangeList>();
        }
        m_sprite_change_tbl = score_tbl;
        // --------------------------
        m_create_parent = true;

    }
}
