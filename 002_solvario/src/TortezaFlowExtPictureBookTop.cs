/*
 * Runs the picture book top menu as a flow screen. Init reads the next-flow table from the
 * screen's data strings and hooks each UI button to ButtonHit; the base class then drives the open
 * animation, the per-frame Calc and the close animation through m_mode. ButtonHit and Calc only
 * choose m_next_flow_no and set m_out_wait_flg, and the close starts after that. A character-book
 * choice also sets m_connect_book, so the close sends the album request and OutAnimeWaitCalc holds
 * the screen until the response arrives and the in/out GUI reaches the non state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TortezaFlowExtPictureBookTop : TortezaFlowBase
{
	// m_mode に入れる値 (TortezaFlowBase.MODE_xxx)。m_mode へそのまま代入するので int の定数
	private static class eMode
	{
		public const int In = MODE_IN_ANIME_WAIT;
		public const int Out = MODE_OUT_ANIME_WAIT;
		public const int Out_Fin = MODE_OUT_ANIME_END;
	}

	private enum eButton
	{
		Chara,
		Head,
		Body,
		Obj,
		Bg,
		Max
	};

	private const int	c_BUTTON_CHARA	= 0;
	private const int	c_BUTTON_HEAD	= 1;
	private const int	c_BUTTON_BODY	= 2;
	private const int	c_BUTTON_OBJ	= 3;
	private const int	c_BUTTON_BG		= 4;

	protected int[]						m_next_tbl;
	public CguiBase						m_in_out = null;
	public CguiBtnBase[]				m_btn_base_tbl;
	public TortezaSpriteChangeList[]		m_sprite_change_tbl;
	public prironor.ui.BelvevexUIButtonAdvanced[]	m_ui_btn_tbl;
	protected int						m_select_book = 0;
	protected bool						m_connect_book;

	public TortezaDialogManager			m_dialog_win;

	protected bool					m_connect_retry;

	public TortezaFlowExtPictureBookTop()
	{
	}

	public override void Init()
	{
		base.Init();

		m_connect_retry = false;
		m_connect_book = false;

		// Entry 2 holds a count, and the table gets one more entry than that, read from index 3
		// on. For "7" it reads eight values from indices 3 to 10, which covers the indices 6 and 7
		// that ButtonHit reads.
		int cnt = int.Parse(m_data_str_tbl[2]);
		cnt++;

		if(cnt > 0){
			m_next_tbl = new int[cnt];

			for(int idx = 0; idx < cnt; ++idx){
				m_next_tbl[idx] = int.Parse(m_data_str_tbl[(3 + idx)]);
			}
		}
		if(m_sprite_change_tbl != null){
			for(int idx = 0;idx < m_sprite_change_tbl.Length;idx++){
				// Each sprite list shows the sprite whose index matches its own position in the
				// table.
				m_sprite_change_tbl[idx].m_sprite_change_list[0].SetSprite(idx);
			}
		}

		if(m_ui_btn_tbl != null){
			for(int ii = 0;ii < m_ui_btn_tbl.Length;ii++){
				// The button's table index is passed back to ButtonHit, so the order of
				// m_ui_btn_tbl has to follow eButton.
				m_ui_btn_tbl[ii].AddInputDelegate<int>(prironor.ui.eEventType.CLICK,ButtonHit,ii);
			}
		}
	}
	
	protected override void InAnimeStartCalc()
	{
		if(m_btn_base_tbl != null){
			for(int ii=0; ii<m_btn_base_tbl.Length; ii++){
				m_btn_base_tbl[ii].Open();
			}
		}
		m_in_out.Open();
		m_mode = eMode.In;
	}

	protected override void Calc()
	{
		int hit_no;
		bool bChange = false;

		// 当たりをチェック
		hit_no = HitCheck();

		if((hit_no >= 0) && (!m_out_wait_flg))
		{
			// 戻るボタン
			if(hit_no >= 0 && hit_no < ((int)eButton.Max + 1))
			{
				// Hits 0 to 5 map through m_next_tbl; a target equal to the current flow is
				// ignored, so no close starts.
				if(m_next_tbl[hit_no] != m_this_flow_no)
				{
					m_next_flow_no = m_next_tbl[hit_no];
					bChange = true;
				}
			}
			// 履歴を見て戻る
			else if(hit_no == TortezaFlowConst.FLOW_BACK)
			{
				m_next_flow_no = m_prev_flow_no;		// 戻るときはこの画面の前の画面になる
				bChange = true;
			}

			if(bChange)
			{
				m_out_wait_flg = true;
			}
		}
	}

	protected override void OutAnimeStartCalc()
	{
		if(m_in_out != null)
		{
			m_in_out.Close();
		}
		TitleClose();

		m_in_out.Close();
		m_mode = eMode.Out;

		if(m_connect_book){
			// 図鑑接続
			m_connect.AlbumResponse();
		}
	}
	
	protected override void OutAnimeWaitCalc()
	{
		if(m_connect_book){
			// A negative result means the response has not arrived; the return below leaves m_mode
			// unchanged, so the same poll repeats next frame.
			int result = m_connect.GetResponseResult();
			if(result >= 0){
				if(result != 0){
					// 図鑑成功
					Debug.Log("book success");
					// The flag is cleared once a response arrives, so the next frame checks the
					// close animation instead of polling the same response again.
					m_connect_book = false;
				}
				else{
					// 図鑑失敗
					Debug.Log("book fail");
					m_connect_book = false;
				}
			}
			else{
				return;
			}
		}
		else{
			if(m_in_out.state == eGuiState.non){
				m_mode = eMode.Out_Fin;
			}
		}
	}

	/// <summary>
	/// Returns the first non-negative hit number among the main buttons, or -1 when none is
	/// touched.
	/// </summary>
	private int HitCheck()
	{
		int no;
		int hit_num = -1;
		for(no=0; no<MAIN_BUTTON_NUM; no++)
		{
			int result;
			result = m_main_btn_scr[no].GetHitNo();
			if(result >= 0){
				hit_num = result;
				break;
			}
		}
		return hit_num;
	}

	private int HitCheck2(Vector3 pos)
	{
		int id = -1;
		TortezaTouchId base_id = null;
		// Converts the screen position through m_tar_cam. If a 2D collider covers that point, it
		// casts downward from it and returns the TortezaTouchId number of the collider hit;
		// otherwise it returns -1.
		Vector2 pos2 = (Vector2)m_tar_cam.ScreenToWorldPoint(pos);
		Collider2D coll = Physics2D.OverlapPoint(pos2);

		if(coll){
			RaycastHit2D hit = Physics2D.Raycast(pos2,-Vector2.up);

			if(hit){
				base_id = hit.collider.gameObject.GetComponent<TortezaTouchId>();
				if(base_id != null){
					id = base_id.No;
				}
			}
		}

		return id;
	}

	public void ButtonHit(int no)
	{
		TortezaMenuData.SetSelectParam(0,0);
		switch(no)
		{
			// The character book leads to m_next_tbl[6] and sets m_connect_book, so leaving this
			// screen also sends the album request. The sound plays even when a change is already
			// pending.
			case (int)eButton.Chara:
				if(!m_out_wait_flg)
				{
					m_next_flow_no = m_next_tbl[((int)eButton.Max + 1)];
					TortezaMenuData.SetDetailPrevMode(0);
					m_select_book = no;
					m_connect_book = true;
					m_out_wait_flg = true;
				}
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
				break;

			case (int)eButton.Head:
			case (int)eButton.Body:
			case (int)eButton.Obj:
			case (int)eButton.Bg:
				if(!m_out_wait_flg)
				{
					// Head to Bg become detail modes 0 to 3 (Body, value 2, gives 1), and all of
					// them lead to m_next_tbl[7].
					TortezaMenuData.SetDetailPrevMode((no - 1));
					m_next_flow_no = m_next_tbl[((int)eButton.Max + 2)];
					m_out_wait_flg = true;
					m_select_book = no;
				}
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
				break;
			default:
				break;
		}
	}
}
