/*
 * Follows the same Init-then-Open lifecycle as the movie list. Each clone's TortezaLiveMusicBtn is
 * told to skip canvas reparenting, and each clone's CguiBtnBase is opened. Open hides clones
 * beyond the scroll's m_max_pos_num, and NextClose hides all but the first. InfoViewChange pushes
 * one flag to every button, and SetBtnPos places a clone along z. IsClose reads the in/out
 * controller's state directly to tell when the panel is fully closed.
 */
using UnityEngine;

/// <summary>
/// Shop list of song buttons, the six-button counterpart of TortezaShopMovieSelect, adding hiding of
/// unused buttons and a song info toggle.
/// </summary>
public class TortezaShopMusicSelect : MonoBehaviour {
	//--------------------------------------
	// public
	//--------------------------------------
	public GameObject[]	m_obj_tbl;
	public GameObject[]	m_obj_pre_tbl;
	/// <summary>
	/// Six slots, so m_parent_tbl needs at least six entries.
	/// </summary>
	private const int	C_BUTTON_NUM = 6;
	private enum eObjTbl
	{
		z_ae = 0,		//0
		scroll_bar,		//1
		arrow_up,		//2
		arrow_down,		//3
		hit_stop_up,	//4
		hit_stop_down	//5
	};
	private enum eObjPreTbl
	{
		button = 0
	};
	public GameObject[]	m_parent_tbl;
	public TortezaScroll	m_scroll_obj;
	private CguiBase	m_in_out_gui_base;
	private GameObject[]			m_btn_obj_tbl;
	private CguiBtnBase[]			m_music_btn_base_tbl;
	private TortezaLiveMusicBtn[]		m_music_btn_src_tbl;
	/// <summary>
	/// Last flag given to InfoViewChange; Init sets it true but does not push it to the buttons.
	/// </summary>
	private bool					m_info_change_flg;
	
	//==============================================================
	/**
	 * 初期化処理
	 */
	public void Init()
	{
		m_info_change_flg = true;
		
		m_scroll_obj.m_move_obj_tbl = new GameObject[C_BUTTON_NUM];
		
		m_btn_obj_tbl  		= new GameObject[C_BUTTON_NUM];
		m_music_btn_src_tbl = new TortezaLiveMusicBtn[C_BUTTON_NUM];
		m_music_btn_base_tbl = new CguiBtnBase[C_BUTTON_NUM];
		
		m_scroll_obj.m_move_obj_tbl = new GameObject[C_BUTTON_NUM];
		
		m_in_out_gui_base  = m_obj_tbl[0].GetComponent<CguiBase>();
		
		for(int i = 0;i < C_BUTTON_NUM;++i)
		{
			m_btn_obj_tbl[i] = (GameObject)GameObject.Instantiate(m_obj_pre_tbl[(int)eObjPreTbl.button]);
			m_btn_obj_tbl[i].transform.parent = m_parent_tbl[i].transform;
			m_btn_obj_tbl[i].transform.localPosition = Vector3.zero;
			
			m_music_btn_src_tbl[i] = m_btn_obj_tbl[i].GetComponent<TortezaLiveMusicBtn>();
			m_music_btn_base_tbl[i] = m_btn_obj_tbl[i].GetComponent<CguiBtnBase>();
			// Set once here at creation; nothing else in this class changes it.
			m_music_btn_src_tbl[i].SetCanvasParentFalse(true);
			
			m_scroll_obj.m_move_obj_tbl[i] = m_btn_obj_tbl[i];
		}

		SetHitStopActive(false);
	}

	/// <summary>
	/// 開く処理
	/// </summary>
	public void Open()
	{
		m_in_out_gui_base.Open();

		// 各ボタン
		int i = 0;
		for(; i < C_BUTTON_NUM;++i)
		{
			// All six buttons are opened first, even ones the next step hides.
			m_music_btn_base_tbl[i].Open();
		}
		
		// ボタンの数よりスクロール最大数が少ない場合には空ボタンを消す処理
		int in_all_num = m_scroll_obj.m_max_pos_num;
		// With m_max_pos_num 4, clones 4 and 5 are set inactive; at 6 or more nothing is hidden.
		// Open never calls SetActive(true) on a clone.
		if(in_all_num < C_BUTTON_NUM)
		{
			i = in_all_num;
			for(; i < C_BUTTON_NUM;++i)
			{
				m_btn_obj_tbl[i].SetActive(false);
			}
		}
		
		// Hit-stop is shown only after the panel and buttons are opened.
		SetHitStopActive(true);

		ViewArrowCalc();
	}

	/// <summary>
	/// 開く演出中はTrue
	/// </summary>
	/// <returns></returns>
	public bool IsOpenPlay()
	{
		bool rtn = m_in_out_gui_base.IsOpenPlaying();
		return rtn;
	}
	
	/// <summary>
	/// 閉じる
	/// </summary>
	public void Close()
	{
		// Only starts the closing animation; IsClosePlay or IsClose tells when it has run.
		m_in_out_gui_base.Close();
	}

	/// <summary>
	/// 閉じる演出中はTrue
	/// </summary>
	/// <returns></returns>
	public bool IsClosePlay()
	{
		bool rtn = m_in_out_gui_base.IsClosePlaying();
		return rtn;
	}

	/// <summary>
	/// 次の面へ行くための一度閉じる処理
	/// </summary>
	public void NextClose()
	{
		m_obj_tbl[(int)eObjTbl.scroll_bar].SetActive(false);
		
		m_obj_tbl[(int)eObjTbl.arrow_up].SetActive(false);
		m_obj_tbl[(int)eObjTbl.arrow_down].SetActive(false);

		// Starting at 1 keeps the first clone visible while the rest are hidden; NextOpen does not
		// reactivate them.
		for(int i = 1;i < C_BUTTON_NUM;++i)
		{
			m_btn_obj_tbl[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// 次の面へ行くための再度開く処理
	/// </summary>
	public void NextOpen()
	{
		m_obj_tbl[(int)eObjTbl.scroll_bar].SetActive(true);
		
		ViewArrowCalc();
	}

	/// <summary>
	/// Empty per-frame hook; unlike the movie list it does not call the scroll object.
	/// </summary>
	public void Calc()
	{		
	}

	/// <summary>
	/// 矢印の表示、非表示の計算
	/// </summary>
	private void ViewArrowCalc()
	{
		m_obj_tbl[(int)eObjTbl.arrow_up].SetActive(false);
		m_obj_tbl[(int)eObjTbl.arrow_down].SetActive(false);
	}

	/// <summary>
	/// 楽曲情報の変更bool
	/// </summary>
	public void InfoViewChange(bool flg)
	{
		// The flag is stored and then pushed to all six buttons, including clones that Open has
		// hidden.
		m_info_change_flg = flg;
		for(int i = 0;i < C_BUTTON_NUM;++i)
		{
			m_music_btn_src_tbl[i].SetViewChange(m_info_change_flg);
		}
	}
	//--------------------------------------------------------------------
	//--------------------------------------------------------------------
	//--------------------------------------------------------------------
	/// <summary>
	/// 現在のボタンの押したボタンのIDを取得
	/// </summary>
	/// <returns></returns>
	public int GetTouchId()
	{
		int rtn = -1;

		for(int i = 0;i < C_BUTTON_NUM;++i)
		{
			int touch_id = m_music_btn_src_tbl[i].GetClick();
			// First non-negative id wins and -1 means no click, as in the movie list.
			if(0 <= touch_id)
			{
				rtn = touch_id;
				break;
			}
		}
		return rtn;
	}
	
	//--------------------------------------------------------------------
	/// <summary>
	/// ヒットストップ処理
	/// </summary>
	/// <param name="flg"></param>
	public void SetHitStopActive(bool flg)
	{
		m_obj_tbl[(int)eObjTbl.hit_stop_up].SetActive(flg);
		m_obj_tbl[(int)eObjTbl.hit_stop_down].SetActive(flg);
	}
	
	/// <summary>
	/// ボタンのスクリプトの配列を返します
	/// </summary>
	/// <returns></returns>
	public TortezaLiveMusicBtn[] GetMusicBtnTbl()
	{
		// Returns the table itself, not a copy.
		return m_music_btn_src_tbl;
	}
	
	/// <summary>
	/// ボタンの数を返します
	/// </summary>
	/// <returns></returns>
	public int GetButtonNum()
	{
		return C_BUTTON_NUM;
	}

	//--------------------------------------------------------------------
	//--------------------------------------------------------------------
	//--------------------------------------------------------------------
	/// <summary>
	/// ボタンの座標をセットします
	/// </summary>
	public void SetBtnPos(int no, float z_pos)
	{
		// x and y are forced to 0, so only z comes from the caller; no is a slot index from 0 to
		// 5.
		Vector3 pos = new Vector3(0.0f, 0.0f, z_pos);
		m_btn_obj_tbl[no].transform.localPosition = pos;
	}
	
	public bool IsClose()
	{
		// Checks the controller's state field directly instead of calling IsClosePlaying, and is
		// true only for eGuiState.non.
		if(m_in_out_gui_base.state == eGuiState.non) return true;
		
		return false;
	}
}
