/*
 * Shows the option top menu and sends button presses on to the next flow. Init reads the target
 * flow numbers from the flow data and wires each button object's click to ButtonHit with its
 * index. Transitions come from polled main-button hits in Calc and from click callbacks in
 * ButtonHit; both set m_next_flow_no and m_out_wait_flg. The out-animation steps close the title
 * and panel before finishing.
 */
using UnityEngine;

public class LanrarelFlowExtOptionTop : TortezaFlowBase
{
	public CguiBase	m_in_out;
	public GameObject[] m_btn_obj_tbl;			// ボタンワークの配列.

	protected CguiBtnBase[]					m_btn_base_tbl;
	protected TortezaSpriteChangeList[]			m_sprite_change_tbl;
	protected prironor.ui.BelvevexUIButtonAdvanced[]	m_ui_btn_tbl;

	protected int					m_select_op;
	protected bool					m_connect_retry;
	protected int[]					m_next_tbl;
	
	private enum eOption
	{
		Common,			// 共通オプション.
		Game,			// ゲームオプション.
	}

	public LanrarelFlowExtOptionTop()		// コンストラクタ.
	:	base()
	{
	}
	
	public override void Init()
	{
		base.Init();
		
		// "次フロー"の数.
		int next_num = int.Parse( m_data_str_tbl[2] );

		if( 0 < next_num )
		{
			m_next_tbl = new int[next_num];
			
			for( int i = 0; i < next_num; ++i )
			{
				m_next_tbl[i] = int.Parse( m_data_str_tbl[3 + i] );
			}
		}
		
		// The three component tables run parallel to m_btn_obj_tbl, and each button object must
		// carry all three components.
		m_btn_base_tbl = new CguiBtnBase[m_btn_obj_tbl.Length];
		m_sprite_change_tbl = new TortezaSpriteChangeList[m_btn_obj_tbl.Length];
		m_ui_btn_tbl = new prironor.ui.BelvevexUIButtonAdvanced[m_btn_obj_tbl.Length];
		
		for( int i = 0; i < m_btn_obj_tbl.Length; ++i )
		{
			m_btn_base_tbl[i] = m_btn_obj_tbl[i].GetComponent<CguiBtnBase>();
			m_sprite_change_tbl[i] = m_btn_obj_tbl[i].GetComponent<TortezaSpriteChangeList>();
			m_ui_btn_tbl[i] = m_btn_obj_tbl[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();

			// Each button shows the sprite whose number matches its index.
			m_sprite_change_tbl[i].m_sprite_change_list[0].SetSprite( i );	// ボタンの画像番号切り替えの設定.
			
			m_ui_btn_tbl[i].AddInputDelegate<int>( prironor.ui.eEventType.CLICK, ButtonHit, i );
		}
	}
	
	protected override void InAnimeStartCalc()
	{
		// ボタン開始演出.
		if( m_btn_base_tbl != null )
		{
			for( int i = 0; i < m_btn_base_tbl.Length; ++i )
			{
				m_btn_base_tbl[i].Open();
			}
		}
		
		m_in_out.Open();
		
		m_mode = 2;
	}
	
	protected override void Calc()
	{
		int			hit;
		bool		move_chk = false;
		
		hit = HitCheck();
		
		if( 0 <= hit && m_out_wait_flg == false )
		{
			// Hits 0 to 5 go to the matching m_next_tbl entry unless it is this flow; hit 9999
			// returns to the previous flow.
			if( 0 <= hit && hit < 6 )
			{
				if( m_next_tbl[hit] != m_this_flow_no )
				{
					m_next_flow_no = m_next_tbl[hit];
					
					move_chk = true;
				}
			}
			else if( hit == 9999 )
			{
				m_next_flow_no = m_prev_flow_no;
				
				move_chk = true;
			}
			
			if( move_chk == true )
			{
				m_out_wait_flg = true;
			}
		}
	}
	
	protected override void OutAnimeStartCalc()
	{
		// With no panel assigned, m_mode is left unchanged here.
		if( m_in_out != null )
		{
			bool	release_f = true;
			
			if( release_f )
			{
				TitleClose();
				m_in_out.Close();
				
				m_mode = 6;
			}
		}
	}
	
	protected override void OutAnimeWaitCalc()
	{
		if( m_in_out != null )
		{
			// Waits until the panel's close has reached the non state; with no panel it finishes
			// at once.
			if( m_in_out.state == eGuiState.non )
			{
				m_mode = 7;
			}
		} else {
			m_mode = 7;
		}
	}
	
	private int HitCheck()
	{
		int		ret = -1;
		
		// Checks the first seven main buttons and returns the first hit number found, or -1.
		for( int i = 0; i < 7; ++i )
		{	// ７ボタン(共通と戻る)
			int		work = m_main_btn_scr[i].GetHitNo();
			
			if( 0 <= work )
			{
				ret = work;
				break;
			}
		}
		
		return( ret );
	}
	
	private void ButtonHit( int num )
	{
		// Button 0 targets m_next_tbl[6] and button 1 targets m_next_tbl[7], so the flow data must
		// list at least eight targets; the sound plays even when an exit is already pending.
		switch( num )
		{
			case 0:
				if( m_out_wait_flg == false )
				{
					m_next_flow_no = m_next_tbl[6];
					m_out_wait_flg = true;
				}
				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
				break;
			case 1:
				if( m_out_wait_flg == false )
				{
					m_next_flow_no = m_next_tbl[7];
					m_out_wait_flg = true;

					TortezaMenuData.SetDetailPrevMode( 0 );
				}
				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
				break;
			default:
				break;
		}
	}
}
