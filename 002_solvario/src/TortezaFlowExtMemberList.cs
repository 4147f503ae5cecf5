/*
 * Shows six member buttons. Pressing one stores its index in select slot 0 and leaves through
 * flow-table entry 6, where the profile screen reads that index back as its starting member.
 * Otherwise Calc only turns main menu results into flow changes.
 */
using UnityEngine;

/// <summary>
/// Torteza flow メンバーリスト.
/// </summary>
public class TortezaFlowExtMemberList : TortezaFlowBase 
{
	//メンバー数
	private const int C_MEMBUTTON_NUM = 6;

	//ボタン数
	private const int C_ALLBUTTON_NUM = 7;	//ホーム、ミッション、アチーブメント、カード、ギフトボックス、ライセンス、コンフィグ

	//param ids
	private const int C_SETSELECTPARAM = 0;

	enum eMemBtnID
	{
		eMemBtnID01 = 0,
		eMemBtnID02,
		eMemBtnID03,
		eMemBtnID04,
		eMemBtnID05,
		eMemBtnID06,
	
		eMemBtnIDNum,
	}
	
	public CguiBase m_in_out;
	
	protected int[] m_next_tbl = null;
	
	public GameObject[] m_obj_tbl;
	
	private CguiBtnBase[] m_btn_tbl;
	private TortezaSpriteChangeList[] m_sprite_list_tbl;
	prironor.ui.BelvevexUIButtonAdvanced[] m_ui_btn_tbl;

	//初期化
	public override void Init()
	{
		//base
		base.Init();
		
		//flow
		int data_num = int.Parse(m_data_str_tbl[2]);
		
		// m_data_str_tbl[2] holds the number of flow entries and the entries follow from index 3.
		if (data_num > 0){
			m_next_tbl = new int[data_num];
			
			for (int i = 0 ; i < data_num ; i++){
				int n = 3 + i;
				m_next_tbl[i] = int.Parse(m_data_str_tbl[n]);
			}
		}

		m_btn_tbl = new CguiBtnBase[C_MEMBUTTON_NUM];
		m_sprite_list_tbl = new TortezaSpriteChangeList[C_MEMBUTTON_NUM];
		m_ui_btn_tbl = new prironor.ui.BelvevexUIButtonAdvanced[C_MEMBUTTON_NUM];

		for(int i = 0; i < C_MEMBUTTON_NUM; i++)
		{
			// A missing object is only logged, and its slots in the three tables stay null.
			if(m_obj_tbl[i] == null)
			{
				Debug.Log("FlowExtMemberList : m_obj_tbi : no set");
			}
			else
			{
				m_btn_tbl[i] = m_obj_tbl[i].GetComponent<CguiBtnBase>();
				m_sprite_list_tbl[i] = m_obj_tbl[i].GetComponent<TortezaSpriteChangeList>();
				m_ui_btn_tbl[i] = m_obj_tbl[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();

				for(int j = 0; j < m_sprite_list_tbl[i].m_sprite_change_list.Length; j++)
				{
					// Every sprite list on button i is set to sprite i, so each button shows its
					// own member.
					m_sprite_list_tbl[i].m_sprite_change_list[j].SetSprite(i);
				}

				// The slot index is passed back to ButtonHit as the member number.
				m_ui_btn_tbl[i].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, ButtonHit, i);
			}
		}
	}

	/// <summary>
	/// in anime start off
	/// </summary>
	protected override void InAnimeStartCalc()
	{
		m_in_out.Open();
		
		for (int i = 0; i < C_MEMBUTTON_NUM ; i++){
			m_btn_tbl[i].Open();
		}
		
		m_mode = 2;
	}

	/// <summary>
	/// in anime wait
	/// </summary>
	protected override void InAnimeWaitCalc()
	{
		if (!m_in_out.IsOpenPlaying()){
			m_mode = 3;
		}
	}
	
    /// <summary>
    /// out anime start of
    /// </summary>
	protected override void OutAnimeStartCalc()
	{
		m_in_out.Close();

		m_mode = 6;
		
		TitleClose();
	}

	/// <summary>
	/// out anime wait
	/// </summary>
	protected override void OutAnimeWaitCalc()
	{
		if (!m_in_out.IsClosePlaying()){
			m_mode = 7;
		}
	}
	
	protected override void Calc()
	{
		int out_no;
		bool flow_flg = false;
	
		// hit check
		out_no = HitCheck();
	
		if (out_no >= 0){
			// Results 0 to 5 index the flow table unless they lead back to this flow; 9999 returns
			// to the previous flow and other values are used as flow numbers.
			if (out_no >= 0 && out_no < 6){
				if (m_next_tbl[out_no] != m_this_flow_no){ 
					m_next_flow_no = m_next_tbl[out_no];
					flow_flg = true;
				}
			}
			else
			if (out_no == 9999){
				m_next_flow_no = m_prev_flow_no;
				flow_flg = true;
			}
			else{
				m_next_flow_no = out_no;
				flow_flg = true;
			}

			if (flow_flg){
				m_out_wait_flg = true;	// out wait set
			}
		}
	}

	
	/// <summary>
	/// check press
	/// </summary>
	/// <returns>check out put value</returns>
	private int HitCheck()
	{
		int out_tar = -1;
		
		// check press
		for (int i = 0; i < C_ALLBUTTON_NUM; ++i)
		{
			int hit_no = m_main_btn_scr[i].GetHitNo();
			if (hit_no >= 0)
			{
				out_tar = hit_no;
				break;
			}
		}
		
		// マニホールドのと繋げ
		out_tar = m_main_menu.GetTouchResult();
		
		// The value returned is the main menu's touch result, which replaces anything found in the
		// loop.
		return out_tar;
	}


    public void ButtonHit(int no)
    {
        // Every member button leads to the same flow; only the index stored next tells them apart.
        m_next_flow_no = m_next_tbl[6];
        m_out_wait_flg = true;

        TortezaMenuData.SetSelectParam(C_SETSELECTPARAM, no);

        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
    }
}
