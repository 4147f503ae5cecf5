/*
 * Instantiates one inactive child per prefab in m_pre_tbl, plus a tutorial GUI window, all under
 * this object. It offers per-index calls to place, rotate, show and play each child's AE effect.
 * Init must run before any of them because they read the tables it fills, and an index matches
 * ePreTbl only if m_pre_tbl is laid out in that order. A separate screen-touch object can be
 * toggled and moved along z.
 */
using UnityEngine;

public class TortezaTutorial : MonoBehaviour {
	//-----------------------------------
	// enum
	//-----------------------------------
	public enum ePreTbl
	{
		arrow	,//	 : 矢印
		touch_obj,//	 : タッチのエフェクト
		fade,
		arrow2
	};
	// 手順番号 (SetTutorialObj の no)。名前の数字はチュートリアルデータの番号、値は 1 からの手順
	public enum eTutorialId
	{
		ID_70010 = 1,
		ID_70020,
		ID_70021,
		ID_70030,
		ID_70040,
		ID_70050,
		ID_70060,
		ID_70070,
		ID_70080,
		ID_70090
	};
	//-----------------------------------
	// pubulic
	//-----------------------------------
	public GameObject[]					m_pre_tbl; //	 : プレハブ
	public GameObject					m_pre_gui_window;//	 : チュートリアル用GUIのプレハブ
	public GameObject					m_screen_touch;//	 : 画面タッチしてあれする部分

	//-----------------------------------
	// private
	//-----------------------------------
	private GameObject[]				m_obj_tbl;
	/// <summary>
	/// Parallel to m_obj_tbl; an entry is null when its prefab has no controller, and AeOpen on
	/// that index then throws.
	/// </summary>
	private prironor.ae.BelvevexAEController[]	m_ae_controller_tbl;
	
	private GameObject					m_gui_window_obj;
	solvario.gui.CsyGUITutorialWindow		m_gui_tutorial_window_scr;
	// Use this for initialization
	void Start () {
	
	}
	
	//-----------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		// Table sizes follow the inspector array length.
		int num = (int)m_pre_tbl.Length;
		m_obj_tbl			= new GameObject[num];
		m_ae_controller_tbl	= new prironor.ae.BelvevexAEController[num];
			
		for(int i = 0; i < num; ++i)
		{
			m_obj_tbl[i] = (GameObject)GameObject.Instantiate(m_pre_tbl[i]);
			m_obj_tbl[i].transform.parent = this.gameObject.transform;
			m_obj_tbl[i].transform.localPosition = Vector3.zero;
			m_ae_controller_tbl[i] = m_obj_tbl[i].GetComponent<prironor.ae.BelvevexAEController>();
			// Every child starts inactive until AeOpen or SetEnable shows it.
			m_obj_tbl[i].SetActive(false);
		}
		
		m_gui_window_obj = (GameObject)GameObject.Instantiate(m_pre_gui_window);
		m_gui_window_obj.transform.parent = this.gameObject.transform;
		m_gui_window_obj.transform.localPosition = Vector3.zero;
		m_gui_tutorial_window_scr  = m_gui_window_obj.GetComponent<solvario.gui.CsyGUITutorialWindow>();

	}
	
	//----------------------    
	/// <summary>
	/// ポジションを切り替えます
	/// </summary>
	/// <param name="pos"></param>
	public void SetPos(int no, Vector3 pos)
	{
		m_obj_tbl[no].transform.localPosition = pos;
	}
	//----------------------    
	/// <summary>
	/// 回転を設定
	/// </summary>
	/// <param name="rot_z"></param>
	public void SetRotate(int no, float rot_z)
	{
		// Zの角度を設定
		Quaternion rot = new Quaternion();
		Vector3 euler_an = new Vector3(0.0f, 0.0f, rot_z);
		// Only z rotation is set, e.g. rot_z 90 turns the child a quarter turn in the screen
		// plane.
		rot.eulerAngles = euler_an;
		
		m_obj_tbl[no].transform.localRotation = rot;
	}
	//--------------------------------
	/// <summary>
	/// AEエフェクトのOpen
	/// </summary>
	/// <param name="enable"></param>
	public void AeOpen(int no, bool enable = true, bool reverse = false)
	{
		// Activation follows enable, but playback still starts when enable is false.
		m_obj_tbl[no].SetActive(enable);
		if(reverse == false)
		{
			m_ae_controller_tbl[no].Play();
		}
		else
		{
			// reverse true runs the same effect backwards.
			m_ae_controller_tbl[no].ReversePlay();
		}
	}
	
	//---------------------
	public void SetEnable(int no, bool enable)
	{
		m_obj_tbl[no].SetActive(enable);
	}

	//------------------------------------
	/// <summary>
	/// チュートリアル用GUIウィンドウの表示非表示
	/// </summary>
	/// <param name="enable"></param>
	public void SetWindowEnable(bool enable)
	{
		m_gui_window_obj.SetActive(enable);
	}
	
	//------------------------------
	public solvario.gui.CsyGUITutorialWindow GetWindowScript()
	{
		return m_gui_tutorial_window_scr;
	}

	//-----------------------
	public void SetScreenPos(float z_pos)
	{
		Vector3 screen_pos = new Vector3(0.0f, 0.0f, z_pos);
		m_screen_touch.transform.localPosition = screen_pos;
	}
	
	public void SetScreenTouchEnable(bool flg, bool def_pos = false)
	{
		m_screen_touch.SetActive(flg);
		// With def_pos true the touch area moves to z -600 after toggling; otherwise its position
		// is left as is.
		if(def_pos == true)
		{
			SetScreenPos(-600.0f);
		}
	}
}
