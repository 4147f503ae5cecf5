/*
 * Builds and drives a shop list of four movie buttons that share one scroll controller. Init must
 * run first. It clones the button prefab under each parent slot and caches each clone's
 * TortezaLiveMovieBtn and CguiBtnBase. It also hands the clones to the TortezaScroll. Open, Close
 * and the NextClose/NextOpen pair then switch the panel animation, hit-stop objects, scroll bar
 * and arrows, while Calc forwards per-frame scrolling to the scroll object and callers poll
 * GetTouchId for a click.
 */
using UnityEngine;

public class TortezaShopMovieSelect : MonoBehaviour {
	//--------------------------------------
	// public
	//--------------------------------------
	public GameObject[]	m_obj_tbl;
	/// <summary>
	/// Prefab table; only the eObjPreTbl.button entry is read, as the template cloned once per slot
	/// in Init.
	/// </summary>
	public GameObject[]	m_obj_pre_tbl;
	/// <summary>
	/// Fixed slot count that sizes every per-button array and the scroll's move table, so
	/// m_parent_tbl must hold at least four entries.
	/// </summary>
	private const int	C_BUTTON_NUM = 4;
	/// <summary>
	/// Indices into m_obj_tbl, so the inspector order must match: entry 0 supplies the CguiBase,
	/// and entries 4 and 5 are the hit-stop pair toggled together.
	/// </summary>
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
	/// <summary>
	/// One parent per slot; clone i is placed at the local origin of m_parent_tbl[i].
	/// </summary>
	public GameObject[]	m_parent_tbl;
	public TortezaScroll	m_scroll_obj;
	private CguiBase	m_in_out_gui_base;
	private GameObject[]			m_btn_obj_tbl;
	private CguiBtnBase[]			m_movie_btn_base_tbl;
	private TortezaLiveMovieBtn[]		m_movie_btn_src_tbl;
	
	//==============================================================
	/**
	 * 初期化処理
	 */
	public void Init()
	{
		m_scroll_obj.m_move_obj_tbl = new GameObject[C_BUTTON_NUM];
		
		m_btn_obj_tbl  		= new GameObject[C_BUTTON_NUM];
		m_movie_btn_src_tbl = new TortezaLiveMovieBtn[C_BUTTON_NUM];
		m_movie_btn_base_tbl = new CguiBtnBase[C_BUTTON_NUM];
		
		m_scroll_obj.m_move_obj_tbl = new GameObject[C_BUTTON_NUM];
		
		// The in/out controller comes from entry 0, and Open, Close, IsOpenPlay and IsClosePlay
		// all call into it, so none of them can run before Init.
		m_in_out_gui_base  = m_obj_tbl[0].GetComponent<CguiBase>();
		
		for(int i = 0;i < C_BUTTON_NUM;++i)
		{
			m_btn_obj_tbl[i] = (GameObject)GameObject.Instantiate(m_obj_pre_tbl[(int)eObjPreTbl.button]);
			m_btn_obj_tbl[i].transform.parent = m_parent_tbl[i].transform;
			// Resetting localPosition after parenting puts the clone exactly on its slot's origin.
			m_btn_obj_tbl[i].transform.localPosition = Vector3.zero;
			
			m_movie_btn_src_tbl[i] = m_btn_obj_tbl[i].GetComponent<TortezaLiveMovieBtn>();
			m_movie_btn_base_tbl[i] = m_btn_obj_tbl[i].GetComponent<CguiBtnBase>();
			
			// The scroll object gets the same clones in the same slot order as the other
			// per-button tables.
			m_scroll_obj.m_move_obj_tbl[i] = m_btn_obj_tbl[i];
		}

		// Hit-stop objects start hidden and are shown only by Open or NextOpen.
		SetHitStopActive(false);
	}

	/// <summary>
	/// 開く処理
	/// </summary>
	public void Open()
	{
		m_in_out_gui_base.Open();

		// 各ボタン
		for(int i = 0;i < C_BUTTON_NUM;++i)
		{
			// The video list opens each button through its TortezaLiveMovieBtn, while the music list
			// opens them through CguiBtnBase.
			m_movie_btn_src_tbl[i].Open();
		}
		// Hit-stop is shown only after the panel and every button have been told to open.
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
		m_in_out_gui_base.Close();
		// Close also hides the hit-stop pair, mirroring Open.
		SetHitStopActive(false);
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
		// Leaves the panel animation and buttons alone and hides only hit-stop, scroll bar and
		// arrows; NextOpen brings back the scroll bar and hit-stop but not the arrows.
		SetHitStopActive(false);
		m_obj_tbl[(int)eObjTbl.scroll_bar].SetActive(false);
		
		m_obj_tbl[(int)eObjTbl.arrow_up].SetActive(false);
		m_obj_tbl[(int)eObjTbl.arrow_down].SetActive(false);
	}
	
	/// <summary>
	/// 次の面へ行くための再度開く処理
	/// </summary>
	public void NextOpen()
	{
		m_obj_tbl[(int)eObjTbl.scroll_bar].SetActive(true);
		SetHitStopActive(true);
		
		ViewArrowCalc();
	}

	/// <summary>
	/// スクロールなどの計算をここで行う
	/// </summary>
	public void Calc()
	{		
		m_scroll_obj.Calc(); // 繰り返し使用するスクロール処理のクラス
	}
	
	/// <summary>
	/// スクロールフラグを返します。
	/// </summary>
	public bool GetScrollFlg()
	{
		return m_scroll_obj.GetScrollFlg();
	}

	/// <summary>
	/// 矢印の表示、非表示の計算
	/// </summary>
	private void ViewArrowCalc()
	{
		// Both arrows are set inactive with no condition, so no path in this class shows them.
		m_obj_tbl[(int)eObjTbl.arrow_up].SetActive(false);
		m_obj_tbl[(int)eObjTbl.arrow_down].SetActive(false);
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
		// Result stays -1 when no button reports a click; e.g. if button 0 gives -1 and button 1
		// gives 7, the result is 7 and buttons 2 and 3 are not queried.
		int rtn = -1;

		for(int i = 0;i < C_BUTTON_NUM;++i)
		{
			int touch_id = m_movie_btn_src_tbl[i].GetClick();
			// Any non-negative id counts as a click, so 0 is a valid id.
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
	public TortezaLiveMovieBtn[] GetMovieBtnTbl()
	{
		// Returns the table itself, not a copy, so writes by a caller change this object's array.
		return m_movie_btn_src_tbl;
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
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
