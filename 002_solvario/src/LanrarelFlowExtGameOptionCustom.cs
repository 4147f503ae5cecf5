/*
 * Runs a screen where the player moves the rhythm-game buttons for one GUI pattern and saves the
 * new positions into the game options. Init picks the portrait or landscape layout from the stored
 * GUI pattern. Every later step indexes the GUI, customiser and dialog arrays with that same
 * m_type. InAnimeStartCalc loads the pattern's six button positions into the customiser. Calc then
 * drives the customiser each frame and runs a small dialog state machine that MenuButtonHit
 * starts. Confirming with no overlap saves through SetConf and returns to the previous flow, and
 * the out-animation steps hide the layout and restore portrait orientation.
 */
using UnityEngine;
using UnityEngine.UI;
using solvario.rhythm;

public class LanrarelFlowExtGameOptionCustom : TortezaFlowBase 
{
	/// <summary>
	/// Buttons per GUI pattern; ButtonOffsets holds consecutive blocks of this many positions, one
	/// block per pattern.
	/// </summary>
	private const int c_BTN_CNT = 6;
	/// <summary>
	/// Identifies the open dialog, kept in m_dialog_id so Calc knows how to read the touch result.
	/// </summary>
	private enum eDialogID
	{
		CustomCheck,
		CustomCheck2,
		CustomMiss,
	}

	/// <summary>
	/// Its values index m_custom_gui_obj, m_custom_base and m_dialog_manager, so those arrays must
	/// be ordered Yoko then Tate.
	/// </summary>
	private enum eType
	{
		Yoko,
		Tate
	}
	[SerializeField]
	private GameObject[] m_custom_gui_obj;
	[SerializeField]
	private CsyGUICustomizeRhythm[] m_custom_base;
	[SerializeField]
	private prironor.ui.BelvevexUIButtonAdvanced[] m_custom_menu_btn;
	[SerializeField]
	private TortezaDialogManager[] m_dialog_manager;

	protected int[] m_next_tbl;
	private Vector3[] m_btn_pos_tbl;
	private int m_gui_pattern;
	/// <summary>
	/// -1 means no dialog; it is reset together with m_dialog_f whenever a dialog is closed for
	/// good.
	/// </summary>
	private int m_dialog_id = -1;
	private bool m_dialog_f = false;
	eType m_type;
	
	public LanrarelFlowExtGameOptionCustom() : base()
	{
	}

	//----------------------------------------------------------------
	// 初期化.
	//----------------------------------------------------------------
	public override void Init()
	{
		base.Init();
		
		//------
		m_wipe_auto_cancel_flg = true;
		m_wipe_manager.SetPos( new Vector3( 0, 0, -600 ) );

		//------ フロー移行先.

		// "次フロー"の数.
		int next_num = int.Parse( m_data_str_tbl[2] );
		
		// Entry 2 of the flow data is the count and entries 3 onward are the target flow numbers;
		// with a count of zero m_next_tbl stays null.
		if( 0 < next_num )
		{
			m_next_tbl = new int[next_num];
			for( int i = 0; i < next_num; ++i )
			{
				m_next_tbl[i] = int.Parse( m_data_str_tbl[3 + i] );
			}
		}
		for(int i=0;i < m_custom_menu_btn.Length;i++)
		{
            // Every menu button opens the save confirmation through MenuButtonHit.
            m_custom_menu_btn[i].AddInputDelegate( prironor.ui.eEventType.CLICK, MenuButtonHit );
		}

		// 設定データ取得.
		solvario.CsyGameSettings		game_opt = TortezaMenuData.GetGameOption();
		// Patterns 0 and 1 are portrait and 2 to 4 are landscape; any other value leaves m_type at
		// its default, Yoko.
		switch(game_opt.GUIPattern)
		{
			case 0:
			case 1:
				m_type = eType.Tate;
				break;
			case 2:
			case 3:
			case 4:
				m_type = eType.Yoko;
				break;
		}
		if(m_type != eType.Tate)
		{
			m_custom_gui_obj[(int)eType.Tate].SetActive(false);
			m_custom_gui_obj[(int)eType.Yoko].SetActive(true);
		}
		else
		{
			m_custom_gui_obj[(int)eType.Tate].SetActive(true);
			m_custom_gui_obj[(int)eType.Yoko].SetActive(false);
		}
		// Auto delete is turned off so the same dialog object can be closed, reconfigured and
		// reopened by Calc and MenuButtonHit.
		m_dialog_manager[(int)m_type].SetAutoDeleteFlg(false);
		m_dialog_manager[(int)m_type].SetAudioManager(m_audio_manager);
		m_dialog_manager[(int)m_type].SetAudioClipTbl(m_audio_clip_tbl);
	}
	
	//----------------------------------------------------------------
	// 開始演出計算開始処理.
	//----------------------------------------------------------------
	protected override void InAnimeStartCalc()
	{
		for(int i=0;i < m_main_menu.m_black_tbl.Length;i++)
		{
			m_main_menu.m_black_tbl[i].SetActive(false);
		}
		// ゲームオプション設定を設定データから取得.
		solvario.CsyGameSettings		game_opt = TortezaMenuData.GetGameOption();

		if(m_type != eType.Tate)
		{
			// Landscape patterns 2 to 4 map to customiser patterns 0 to 2 (GUIPattern 3 gives 1),
			// after first setting pattern 0.
			m_custom_base[(int)m_type].SetGUIPattern(0);
			m_custom_base[(int)m_type].SetGUIPattern(game_opt.GUIPattern - 2);
		}
		else
		{
			// Portrait patterns 0 and 1 map to customiser patterns 3 and 4.
			m_custom_base[(int)m_type].SetGUIPattern(game_opt.GUIPattern + 3);
		}
		// The stored positions are set before InitBtnData; for example GUIPattern 2 takes
		// ButtonOffsets[12] to [17].
		m_custom_base[(int)m_type].SetBtnPos(GetPatternBtnPos(game_opt.ButtonOffsets,game_opt.GUIPattern));
		m_custom_base[(int)m_type].InitBtnData();
		m_main_menu.SetTitleBarEnable( false );	//タイトルバーOff.
		m_main_menu.TopMenuEnable(false);	//トップメニュー無効化.
		m_main_menu.BottomMenuEnable(false);	//ボトムメニュー無効化.
		m_main_menu.CommonBgEnable(false);	//通常BG無効化.
		m_wipe_manager.WipeInVisible( false );
		m_mode = 2;
	}

	//----------------------------------------------------------------
	// フレーム毎処理.
	//----------------------------------------------------------------
	protected override void Calc()
	{
		// The customiser runs every frame, with or without a dialog, so editing and overlap state
		// stay current.
		m_custom_base[(int)m_type].Calc(); //ここが重要!
		if(m_dialog_f)
		{
			// On the first confirmation, result 0 saves only when no buttons overlap, and
			// otherwise the OK-only error dialog replaces it. On the second confirmation or the
			// error dialog, result 0 just closes and returns to editing.
			if( m_dialog_manager[(int)m_type].GetTouchResult() == 0 )
			{
				if(m_dialog_id == (int)eDialogID.CustomCheck)
				{
					if(!m_custom_base[(int)m_type].CheckOverlap())
	                {
	                    // m_out_wait_flg stops a second save and exit while one is already
	                    // pending.
	                    if(!m_out_wait_flg)
	                    {
							m_dialog_manager[(int)m_type].Close();
							m_dialog_f = false;
							m_dialog_id = -1;
	                        //----------
	                        SetConf();
	                        //----------
	                        m_out_wait_flg = true;
	                        m_next_flow_no = m_prev_flow_no;
	                    }
					}
					else
					{
						m_dialog_manager[(int)m_type].Close();
						m_dialog_manager[(int)m_type].SetDialogType(0);
						m_dialog_manager[(int)m_type].SetButtonType(1); //OKボタン1つパターン
						m_dialog_manager[(int)m_type].SetTitle(0);
				 		m_dialog_manager[(int)m_type].SetButtonTex(0,0); //OKテクスチャ埋め込み
						m_dialog_manager[(int)m_type].SetTextCanvasParentFalse( true );
				 		m_dialog_manager[(int)m_type].SetText( talvanex.LanrarelTextTable.GetText( talvanex.eTextTblYt.custom_btn_ride ) );
						m_dialog_manager[(int)m_type].Open();
						m_dialog_id = (int)eDialogID.CustomMiss;
					}
				}
				else if(m_dialog_id == (int)eDialogID.CustomCheck2)
				{
					m_dialog_f = false;
					m_dialog_id = -1;
					m_dialog_manager[(int)m_type].Close();
				}
				else if(m_dialog_id == (int)eDialogID.CustomMiss)
				{
					m_dialog_f = false;
					m_dialog_id = -1;
					m_dialog_manager[(int)m_type].Close();
				}
			}
			else if( m_dialog_manager[(int)m_type].GetTouchResult() == 1 )
			{
				if(m_dialog_id == (int)eDialogID.CustomCheck)
				{
					m_dialog_manager[(int)m_type].Close();
					m_dialog_manager[(int)m_type].SetDialogType(0);
					m_dialog_manager[(int)m_type].SetButtonType(2); //OKボタン2つパターン
					m_dialog_manager[(int)m_type].SetTitle(0);
			 		m_dialog_manager[(int)m_type].SetButtonTex(0,1); //Noテクスチャ埋め込み
			 		m_dialog_manager[(int)m_type].SetButtonTex(1,2); //Yesテクスチャ埋め込み
					m_dialog_manager[(int)m_type].SetTextCanvasParentFalse( true );
			 		m_dialog_manager[(int)m_type].SetText( talvanex.LanrarelTextTable.GetText( talvanex.eTextTblYt.custom_one_more ) );
					m_dialog_manager[(int)m_type].Open();
					m_dialog_id = (int)eDialogID.CustomCheck2;
				}
				else if(m_dialog_id == (int)eDialogID.CustomCheck2)
				{
	                if(!m_out_wait_flg)
	                {
						m_dialog_f = false;
						m_dialog_id = -1;
						m_dialog_manager[(int)m_type].Close();
                        m_out_wait_flg = true;
                        m_next_flow_no = m_prev_flow_no;
                    }
				}
			}
		}
	}
	
	//----------------------------------------------------------------
	// 終了演出計算開始処理.
	//----------------------------------------------------------------
	protected override void OutAnimeStartCalc()
	{
		// Closes the title and moves m_mode on to 6, after which OutAnimeWaitCalc runs.
		TitleClose();
		m_mode = 6;
	}

	//----------------------------------------------------------------
	// 終了演出計算待ち処理.
	//----------------------------------------------------------------
	protected override void OutAnimeWaitCalc()
	{
		// Hides the active layout and restores portrait orientation before setting m_mode to 7.
		m_custom_gui_obj[(int)m_type].SetActive(false);
		Screen.orientation = ScreenOrientation.Portrait;
		m_mode = 7;
	}

	/// <summary>
	/// Returns the first non-negative hit number among the first c_BTN_CNT + 1 main buttons, or -1
	/// if none reports a hit.
	/// </summary>
	private int HitCheck()
	{
		int		ret = -1;
		
		for( int i = 0; i < c_BTN_CNT + 1; ++i )
		{
			int		work = m_main_btn_scr[i].GetHitNo();
			
			if( 0 <= work )
			{
				ret = work;
				break;
			}
		}
		
		return( ret );
	}

	//----------------------------------------------------------------
	// ボタン押下処理.
	//----------------------------------------------------------------
	private void ButtonHit( int num)
	{
	}


	//----------------------------------------------------------------
	// オプション設定の保存.
	//----------------------------------------------------------------
	private void SetConf()
	{
		// Writes every game option back with its current value except the button offsets, so only
		// this pattern's block changes; icon speeds come from their own getters and the three
		// flags go through BoolToInt.
		solvario.CsyGameSettings		game_opt = TortezaMenuData.GetGameOption();
		TortezaMenuData.SetGameOption( TortezaMenuData.GetGameOptionIconSpeedLive(),
								   TortezaMenuData.GetGameOptionIconSpeedRhythm(),
								   game_opt.IconDesignLive,
								   game_opt.IconDesignRhythm,
								   game_opt.ComboDisplayPositionLive,
								   game_opt.ComboDisplayPositionRhythm,
								   game_opt.RatingDisplayPositionLive,
								   game_opt.RatingDisplayPositionRhythm,
								   (int)BoolToInt( game_opt.SkillActivationDisplayLive ),
								   (int)BoolToInt( game_opt.SkillActivationDisplayRhythm ),
							   	   (int)BoolToInt( game_opt.Chime ),
								   (int)game_opt.NoteDirection,
								   game_opt.GUIPattern,
								   SetBtnPos(game_opt.ButtonOffsets,m_custom_base[(int)m_type].GetButtonOffsets(),game_opt.GUIPattern),
								   0
								 );

	}
	/// <summary>
	/// Maps true to 0 and false to 1, the flag encoding SetConf passes to SetGameOption.
	/// </summary>
	private int BoolToInt(bool b)
	{
		if(b)
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}
	/// <summary>
	/// Copies one pattern's block out of the full table, entries c_BTN_CNT * pattern to c_BTN_CNT *
	/// pattern + 5.
	/// </summary>
	private Vector3[] GetPatternBtnPos(Vector3[] pos_tbl,int pattern)
	{
		Vector3[] ret = new Vector3 [c_BTN_CNT];
		for(int i=0;i < c_BTN_CNT;i++)
		{
			ret[i] = pos_tbl[(c_BTN_CNT * pattern) + i];
		}
		return ret;
	}
	/// <summary>
	/// Writes the edited positions into the pattern's block of pos_tbl in place and returns that
	/// same array; btn_pos must fit inside the table from that offset.
	/// </summary>
	private Vector3[] SetBtnPos(Vector3[] pos_tbl,Vector3[] btn_pos,int pattern)
	{
		for(int i=0;i < btn_pos.Length;i++)
		{
			pos_tbl[(c_BTN_CNT * pattern) + i] = btn_pos[i];
		}
		return pos_tbl;
	}
	/// <summary>
	/// Plays the OK sound and opens the Yes/No save question; setting m_dialog_f and CustomCheck
	/// hands the answer to Calc.
	/// </summary>
	private void MenuButtonHit()
	{
		m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
		m_dialog_manager[(int)m_type].SetDialogType(0);
		m_dialog_manager[(int)m_type].SetButtonType(2); //OKボタン2つパターン
		m_dialog_manager[(int)m_type].SetTitle(0);
 		m_dialog_manager[(int)m_type].SetButtonTex(0,1); //Noテクスチャ埋め込み
 		m_dialog_manager[(int)m_type].SetButtonTex(1,2); //Yesテクスチャ埋め込み
		m_dialog_manager[(int)m_type].SetTextCanvasParentFalse( true );
 		m_dialog_manager[(int)m_type].SetText( talvanex.LanrarelTextTable.GetText( talvanex.eTextTblYt.custom_set ) );
		m_dialog_manager[(int)m_type].Open();
		m_dialog_f = true;
		m_dialog_id = (int)eDialogID.CustomCheck;
	}

}
