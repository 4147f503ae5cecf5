/*
 * Runs a card-strengthening screen inside a flow. The player picks how many levels to add to the
 * selected card, and each level is paid for from the amount returned by
 * TortezaMenuData.GetSyachihokon. Init loads the card and the flow table. Each frame, Calc repeats
 * held buttons, refreshes button states, polls the server response that the decision button
 * starts, and turns screen hits into a next flow number. The in and out animation methods open and
 * close the panels and move m_mode on to 2, 6 and 7. ButtonHit and PressCalc share m_up_level,
 * m_sum_soul, m_need_exp and m_now_exp, and together they keep m_sum_soul equal to the total
 * charged for the pending levels.
 */
using UnityEngine;
using prironor.ui;
using talvanex;

public class LanrarelFlowStrengtheningView : TortezaFlowBase
{
	/// <summary>
	/// Indexes into m_color_change_tbl. Only Sub and Add are used, as entries 0 and 1 of the
	/// subtract group in BtnStateUpdate.
	/// </summary>
	enum BtnColor
	{
		Sub,
		Add,
		Set,
	}

	/// <summary>
	/// Each value is both an index into m_ui_btn_tbl and the argument that Init binds to ButtonHit.
	/// </summary>
	private enum eBtnID
	{
		Subtruct = 0,
		Add,
		Decision,
		Card,
	}

	/// <summary>
	/// The order must match text_tbl in Init, because entry i of that table is written to
	/// m_text_object[i].
	/// </summary>
	private enum eTextID
	{
		Number,
		Name,
		NeedEXP,
		UpLevel,
		NeedSoulText,
		NeedSoul,
		AfterSoulText,
		AfterSoul,
		Level,
		Hp,
		Sp,
		Ap,
	}

	/// <summary>
	/// Flow numbers parsed from m_data_str_tbl. Calc uses entries 0 to 5 for screen hits, ButtonHit
	/// uses entry 6 for the decision and entry 7 for the card, so the table needs at least 8
	/// entries.
	/// </summary>
	protected int[]	m_next_tbl;
	public CguiBase	m_in_out;
	public CguiBase m_main;
	public CguiBtnBase[] m_btn_base_tbl;
	public TortezaSpriteChangeList[] m_sprite_change_tbl;
	public BelvevexUIButtonAdvanced[] m_ui_btn_tbl;
	/// <summary>
	/// Maximum number of digits shown for the soul left after paying. Longer values are shown as
	/// this many nines.
	/// </summary>
	public int m_view_keta_num = 6;

	TortezaCardList	m_card_list;
	public SpriteRenderer	m_card;
	public Transform m_gage;
	public TortezaTextBase[] m_text_object;
	public TortezaSpriteColorChange[] m_color_change_tbl;
	/// <summary>
	/// Exp the code treats as the requirement at level m_now_level + m_up_level. It is refreshed
	/// every time m_up_level changes.
	/// </summary>
	protected int	m_need_exp;
	/// <summary>
	/// Equals the card's own Exp only while m_up_level is 0. Once a level has been added it is 0,
	/// so later levels cost their full requirement.
	/// </summary>
	protected int	m_now_exp;
	protected int	m_total_exp;
	protected int	m_select_id;
	protected bool favo;
	/// <summary>
	/// Number of pending levels chosen on this screen, kept between 0 and MaxLv - m_now_level.
	/// </summary>
	protected int	m_up_level;
	protected int	m_now_soul;
	protected int	m_now_level;
	protected int	m_how_exp;
	/// <summary>
	/// Running cost of the pending levels. Every add step adds m_need_exp - m_now_exp, and every
	/// subtract step takes off the same amount computed for the level being removed.
	/// </summary>
	protected int	m_sum_soul;
	protected TortezaCard m_card_temp;

	/// <summary>
	/// Set when the decision request has been sent, so that Calc polls m_connect each frame until
	/// it gets a nonzero result.
	/// </summary>
	protected bool m_connect_exp;

	protected LanrarelTextFlash m_text_flash;
	protected Color32 m_gray;
	protected Color32 m_white;
	protected Color32 m_text_color_base;
	protected Color32 m_text_color_change;

	public TortezaDialogManager m_dialog_win;
	protected bool m_connect_retry;

	protected TortezaCardLv m_next_lv_card;

	/// <summary>
	/// First delay, in seconds, before a held add or subtract button starts repeating.
	/// </summary>
	public float m_press_cnt = 0.5f;
	protected bool m_btn_check;

	/// <summary>
	/// Current repeat interval. PressCalc shrinks it on each step, and ButtonRelease restores it to
	/// m_press_cnt.
	/// </summary>
	private float m_press_cnt_work;
	private float m_press_timer;
	private bool m_is_press;
	private int m_press_state = -1;
	/// <summary>
	/// Set on the first repeat step of a hold and cleared on release. While it is set, ButtonHit
	/// ignores clicks.
	/// </summary>
	private bool m_press_change;

	/// <summary>
	/// Order matters here: the card data has to be read before the text table is built, and
	/// m_need_exp and m_now_exp have to be set before the gauge and the first BtnStateUpdate use
	/// them.
	/// </summary>
	public override void Init()
	{
		base.Init();

		m_card_list = TortezaCardListAsset.GetCardList();
		m_card_list.LoadListClear();

		// The flash component supplies the alpha that Calc applies to the level and stat texts
		// while levels are pending.
		m_text_flash = gameObject.AddComponent<LanrarelTextFlash>();
		m_text_flash.Init();

		m_gray = new Color32( 128, 128, 128, 255 );
		m_white = new Color32( 255, 255, 255, 255 );

		m_text_color_base = new Color32( 68, 68, 68, 255 );
		m_text_color_change = new Color32( 35, 123, 255, 255 );

		m_now_soul =  TortezaMenuData.GetSyachihokon();

		int i;
		// Entry 2 of the flow data gives the count of following entries. For example, "8" reads
		// flow numbers from entries 3 to 10.
		int num = int.Parse( m_data_str_tbl[2] );

		m_connect_exp = false;
		m_connect_retry = false;
		favo = false;

		if( num > 0 )
		{
			m_next_tbl = new int[num];

			for( i=0; i<num; i++ )
			{
				m_next_tbl[i] = int.Parse( m_data_str_tbl[3 + i] );
			}
		}

		//全画面下部のボタンの表示テクスチャ切り替え
		//id番 リスト番目
		if( m_sprite_change_tbl != null )
		{
							// |0|1|
			m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite( 0 );
			m_sprite_change_tbl[0].m_sprite_change_list[1].SetSprite( 0 );
			m_sprite_change_tbl[0].m_sprite_change_list[2].SetSprite( 1 );

			// |0|1|3
			m_sprite_change_tbl[1].m_sprite_change_list[0].SetSprite( 1 );
			m_sprite_change_tbl[1].m_sprite_change_list[1].SetSprite( 1 );
			m_sprite_change_tbl[1].m_sprite_change_list[2].SetSprite( 3 );

			// |1|
			m_sprite_change_tbl[2].m_sprite_change_list[0].SetSprite( 1 );

			// |6|
			m_sprite_change_tbl[3].m_sprite_change_list[0].SetSprite( 6 );

			// |2|
			m_sprite_change_tbl[4].m_sprite_change_list[0].SetSprite( 2 );
			
			// |3|
			m_sprite_change_tbl[5].m_sprite_change_list[0].SetSprite( 3 );

			// |4|
			m_sprite_change_tbl[6].m_sprite_change_list[0].SetSprite( 4 );
		}

		if( m_ui_btn_tbl != null )
		{
			// Every button except the last is bound to CLICK. The loop leaves i at the last index,
			// which gets LONGPRESS instead.
			for( i = 0; i < m_ui_btn_tbl.Length - 1; i++ )
			{
				m_ui_btn_tbl[i].AddInputDelegate<int>( eEventType.CLICK, ButtonHit, i );
			}
			m_ui_btn_tbl[i].AddInputDelegate<int>( eEventType.LONGPRESS, ButtonHit, i );
			// Holding the Add button sets press state 0 and holding Subtruct sets state 1, which
			// match the add and subtract cases in PressCalc.
			m_ui_btn_tbl[1].AddInputDelegate<int>( eEventType.PRESS, ButtonPress, 0 );
			m_ui_btn_tbl[0].AddInputDelegate<int>( eEventType.PRESS, ButtonPress, 1 );
			m_ui_btn_tbl[1].AddInputDelegate( eEventType.RELEASE, ButtonRelease );
			m_ui_btn_tbl[0].AddInputDelegate( eEventType.RELEASE, ButtonRelease );
		}

		//カードテクスチャのセット
		m_select_id = TortezaMenuData.GetDetailCardId();
		int texno = TortezaMenuData.GetCardTexNo( m_select_id );
		m_card.sprite = m_card_list.GetCardSprite( texno, false );

		m_card_temp = TortezaMenuData.GetCard( m_select_id );

		m_now_level = m_card_temp.Lv;
		m_now_exp = m_card_temp.Exp;
		// Requirement at the current level. Together with m_now_exp it gives the first add step's
		// cost of m_need_exp - m_now_exp.
		m_need_exp = TortezaMenuData.GetNextExpCardId( m_card_temp.CardID, m_now_level );
		m_next_lv_card = TortezaMenuData.GetLvData( m_select_id, m_now_level );
		m_total_exp = m_card_temp.TotalExp;

		//文字列の初期化
		string[] text_tbl = new string[]
		{
			LanrarelTextTable.GetText( eTextTblYt.no ) + m_card_temp.OrderNo.ToString( "D4" ),	//0 No * * * *
			m_card_temp.Name,	//1 name
			string.Empty,		//2 まであと * cm (need exp)
			m_up_level.ToString( "D2" ),	//3 up level * * (up level num)
			LanrarelTextTable.GetText( eTextTblYt.need_soul ),	//4 必要そうち
			m_sum_soul.ToString(),							//5 必要そうち(sum soul)
			LanrarelTextTable.GetText( eTextTblYt.after_soul ),	//6 変換後
			string.Empty,	//7 そうち (after soul) 残りの装置
			m_now_level + LanrarelTextTable.GetText( eTextTblYt.slash ) + "<size=17>" + m_card_temp.MaxLv + "</size>",	//8 now level / max level
			m_card_temp.Hp.ToString(),						//9 card hp
			m_card_temp.Power.ToString(),					//10 card power
			m_card_temp.Appeal.ToString(),					//11 card appeal
		};

		//最大表示桁数を超えた場合
		if( m_view_keta_num < ( m_now_soul - m_sum_soul ).ToString().Length )
		{
			// Example: with m_view_keta_num 6, a remainder of 1234567 has 7 characters, so the
			// text becomes "999999".
			string soul_str = string.Empty;
			//最大表示桁にあたる文字列を作る(9の数)
			for( int keta_loop = 0; keta_loop < m_view_keta_num; keta_loop++ )
			{
				soul_str += "9";
			}
			//作った文字列を格納
			text_tbl[(int)eTextID.AfterSoul] = soul_str;
		}
		else
		{
			text_tbl[(int)eTextID.AfterSoul] = ( m_now_soul - m_sum_soul ).ToString();
		}

		// Each text is pushed 10 units back along z, and text i gets text_tbl[i], so m_text_object
		// may not hold more than 12 entries.
		for( i=0; i<m_text_object.Length; i++ )
		{
			m_text_object[i].SetCanvasParentFalse( true );
			m_text_object[i].CreateText( 0.0f );
			m_text_object[i].m_ofs_pos += new Vector3( 0.0f, 0.0f, -10.0f );
			m_text_object[i].SetText( text_tbl[i] );
		}

		//最大レベルなら -> up_levelが0かつ、now_levelが最大値の場合
		if( m_up_level + m_now_level == m_card_temp.MaxLv )
		{
			// At the level cap there is no further requirement, so a fixed text is shown and the
			// gauge is filled.
			m_text_object[(int)eTextID.NeedEXP].SetText( LanrarelTextTable.GetText( eTextTblYt.not_up_long ) );
			m_gage.localScale = new Vector2( 1.0f, 1.0f );
		}
		else
		{
			m_text_object[(int)eTextID.NeedEXP].SetText( ( m_need_exp - m_now_exp ).ToString() );
			// The gauge width is the fraction of the current requirement already earned. For
			// example, 30 of 120 gives 0.25. It is clamped below so that it never goes past 1.
			m_gage.localScale = new Vector2( (float)m_now_exp / (float)( m_need_exp ), 1.0f );
		}

		//ゲージは1.0fまで
		if( m_gage.localScale.x > 1.0f )
		{
			m_gage.localScale = new Vector2( 1.0f, 1.0f );
		}

		BtnStateUpdate();

		// Stores the gauge percentage as select parameter 3. With 30 of 120 this becomes 25,
		// truncated toward zero by the int cast.
		TortezaMenuData.SetSelectParam( 3, (int)( (float)m_now_exp / (float)m_need_exp * 100.0f ) );

		m_press_cnt_work = m_press_cnt;
	}

	/// <summary>
	/// Does nothing until the card list reports that loading has ended, and leaves m_mode unchanged
	/// until then. The sprite is set again because it may have been requested before loading
	/// finished.
	/// </summary>
	protected override void InAnimeStartCalc()
	{
		if( m_card_list.GetEndLoad() )
		{
			int texno = TortezaMenuData.GetCardTexNo( m_select_id );

			m_card.sprite = m_card_list.GetCardSprite( texno, false );

			if( m_in_out != null && m_main != null )
			{
				if( m_btn_base_tbl != null )
				{
					for( int b = 0; b < m_btn_base_tbl.Length; b++ )
					{
						m_btn_base_tbl[b].Open();
					}
				}
				m_in_out.Open();
				m_main.Open();
			}
			m_mode = 2;
		}
	}

	/// <summary>
	/// The order per frame is: flash pending values, repeat held buttons, refresh buttons, poll the
	/// server, handle hits. A negative server result returns early, so hits are ignored while the
	/// response is outstanding.
	/// </summary>
	protected override void Calc()
	{
		int hit;

		bool flag = false;

		hit = HitCheck();

		if( m_up_level > 0 )
		{
			m_text_flash.run();
			// Rebuilds the level text with a rich-text colour. The value is m_text_color_change as
			// six hex digits followed by the alpha part from m_text_flash.
			m_text_object[(int)eTextID.Level].SetText( "<color=#" + ColorToString( m_text_color_change ) + m_text_flash.GetRichAlpha() + ">" + ( m_now_level + m_up_level ) + "</color>" + LanrarelTextTable.GetText( eTextTblYt.slash ) + "<size=17>" + m_card_temp.MaxLv + "</size>" );

			m_text_color_change.a = m_text_flash.GetColor32Alpha();
			m_text_object[(int)eTextID.Hp].SetColor( m_text_color_change );
			m_text_object[(int)eTextID.Sp].SetColor( m_text_color_change );
			m_text_object[(int)eTextID.Ap].SetColor( m_text_color_change );
		}

		if( m_is_press )
		{
			PressCalc();
		}

		// While a button is held, PressCalc refreshes the buttons itself after each step, so this
		// call is skipped.
		if( !m_is_press )
		{
			BtnStateUpdate();
		}

		if( m_connect_exp )
		{
			int result = m_connect.GetResponseResult();

			if( result >= 0 )
			{
				// A nonzero result ends polling and starts leaving toward the flow number set by
				// the decision. A zero result only logs and leaves m_connect_exp set, so polling
				// goes on.
				if( result != 0 )
				{
					Debug.Log( "Training　Success" );
					m_connect_exp = false;
					m_out_wait_flg = true;
				}
				else
				{
					Debug.Log( "Training　failed" );
				}
			}
			else
			{
				return;
			}
		}

		if( hit >= 0 && m_out_wait_flg == false )
		{
			// Hits 0 to 5 pick a flow from m_next_tbl, but a hit whose flow is this flow is
			// ignored. Hit 9999 clears select parameter 5 and returns to the previous flow.
			if( hit >= 0 && hit < 6 )
			{
				if( m_next_tbl[hit] != m_this_flow_no )
				{
					m_next_flow_no = m_next_tbl[hit];
					flag = true;
				}
			}
			else if( hit == 9999 )	//Cancel
			{
				TortezaMenuData.SetSelectParam( 5, 0 );
		
				m_next_flow_no = m_prev_flow_no;
				flag = true;
			}

			if( flag )
			{
				m_out_wait_flg = true;
			}
		}
	}

	/// <summary>
	/// Waits until no button base reports IsFixAnim. Then it closes the title, hides all texts and
	/// starts closing the panel, which moves m_mode to 6.
	/// </summary>
	protected override void OutAnimeStartCalc()
	{
		if( m_in_out != null && m_main != null )
		{
			int i;

			bool flag = true;

			for( i = 0; i < m_btn_base_tbl.Length; i++ )
			{
				if( m_btn_base_tbl[i].IsFixAnim() )
				{
					flag = false;
				}
			}

			if( flag )
			{
				TitleClose();
				
				for( i = 0; i < m_text_object.Length; i++ )
				{
					m_text_object[i].SetEnable( false );
				}
				m_in_out.Close();
				m_mode = 6;
			}
		}
	}

	/// <summary>
	/// Moves to mode 7 once the panel reaches eGuiState.non, or right away when either panel
	/// reference is missing.
	/// </summary>
	protected override void OutAnimeWaitCalc()
	{
		if( m_in_out != null && m_main != null )
		{
			if( m_in_out.state == eGuiState.non )
			{
				m_mode = 7;
			}
		}
		else
		{
			m_mode = 7;
		}
	}

	/// <summary>
	/// Returns the first non-negative hit number found among the first 7 main buttons, or -1 if
	/// there is none.
	/// </summary>
	private int HitCheck()
	{
		int i;
		int j = -1;

		for( i = 0; i < 7; i++ )
		{
			int hit = m_main_btn_scr[i].GetHitNo();

			if( hit >= 0 )
			{
				j = hit;
				break;
			}
		}

		return j;
	}

	public void ButtonHit( int no )
	{
		// Blocks the click that may come with a held button once auto-repeat has already stepped,
		// so a hold does not add one more step.
		if( m_press_change )
		{
			return;
		}
		switch( no )
		{
		case (int)eBtnID.Decision : //决定
			if( m_up_level > 0 )	//加算されていたら
			{

				// Passes the card's current stats, level and total soul cost on through select
				// parameters 0, 1, 2, 4 and 5, then sends the request that Calc polls.
				m_next_flow_no = m_next_tbl[6];

				TortezaMenuData.SetSelectParam( 0, m_card_temp.Hp );
				TortezaMenuData.SetSelectParam( 1, m_card_temp.Power );
				TortezaMenuData.SetSelectParam( 2, m_card_temp.Appeal );
				TortezaMenuData.SetSelectParam( 4, m_card_temp.Lv );
				TortezaMenuData.SetSelectParam( 5, m_sum_soul );

				m_connect.CompExpResponse();

				m_connect_exp = true;
				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
			}
			break;

		case (int)eBtnID.Add : // 追加ボタン
			// Allowed only if the soul left after the pending cost plus this level's cost is not
			// negative, and the card is below its cap. Example: soul 500, pending 200, need 120,
			// exp 20 gives 500 - 300 = 200, so the step is allowed and the pending cost becomes
			// 300.
			if( m_now_soul - ( m_sum_soul + ( m_need_exp - m_now_exp ) ) > -1 && m_card_temp.MaxLv > m_up_level + m_now_level )
			{

				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_select ), false );

				m_sum_soul += m_need_exp - m_now_exp;

				m_up_level++;

				// Partial exp only lowers the first level's cost. Every level after that costs its
				// full requirement.
				m_now_exp = 0;

				m_text_object[(int)eTextID.UpLevel].SetText( m_up_level.ToString( "D2" ) );

				// The requirement and the stats now refer to the new pending level, and the gauge
				// restarts at 0.
				m_need_exp = TortezaMenuData.GetNextExpCardId( m_card_temp.CardID, m_now_level + m_up_level );
				m_next_lv_card = TortezaMenuData.GetLvData( m_select_id, m_now_level + m_up_level );

				if( m_up_level + m_now_level == m_card_temp.MaxLv ) //最大レベルなら (up_levelが0かつ、now_levelが最大値の場合)
				{
					m_text_object[(int)eTextID.NeedEXP].SetText( LanrarelTextTable.GetText( eTextTblYt.not_up_long ) );
					m_gage.localScale = new Vector2( 1.0f, 1.0f );
				}
				else
				{
					m_gage.localScale = new Vector2( 0.0f, 1.0f );
					m_text_object[(int)eTextID.NeedEXP].SetText( m_need_exp.ToString() );
				}

				m_text_object[(int)eTextID.NeedSoul].SetText( m_sum_soul.ToString() );

				//桁数超えてたら
				if( m_view_keta_num < ( m_now_soul - m_sum_soul ).ToString().Length )
				{
					string soul_str = string.Empty;

					//最大桁数文の「９」の文字列を作る
					for( int keta_loop = 0; keta_loop < m_view_keta_num; keta_loop++ )
					{
						soul_str += "9";
					}

					//最大文字列を登録
					m_text_object[(int)eTextID.AfterSoul].SetText( soul_str );
				}
				else
				{
					m_text_object[(int)eTextID.AfterSoul].SetText( ( m_now_soul - m_sum_soul ).ToString() );
				}

				m_text_object[(int)eTextID.Level].SetText( ( m_now_level + m_up_level ) + LanrarelTextTable.GetText( eTextTblYt.slash ) + "<size=17>" + m_card_temp.MaxLv + "</size>" );

				m_text_object[(int)eTextID.Hp].SetText( m_next_lv_card.Hp.ToString() );
				m_text_object[(int)eTextID.Sp].SetText( m_next_lv_card.Power.ToString() );
				m_text_object[(int)eTextID.Ap].SetText( m_next_lv_card.Appeal.ToString() );
			}

			break;

		case (int)eBtnID.Subtruct: //引く

			if( m_up_level > 0 )	//加算されていたら
			{	

				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_select ), false );

				// Example refund, with card Exp 20 and costs of 100 and 150 added before: going to
				// 1 pending level refunds the full 150 at that level, then going to 0 restores exp
				// 20 and refunds 120 - 20 = 100, which leaves a pending cost of 0.
				m_up_level--;

				m_text_object[(int)eTextID.UpLevel].SetText( m_up_level.ToString( "D2" ) );

				m_need_exp = TortezaMenuData.GetNextExpCardId( m_card_temp.CardID, m_now_level + m_up_level );
				m_next_lv_card = TortezaMenuData.GetLvData( m_select_id, m_now_level + m_up_level );

				// Restoring the card's Exp before the refund below makes the refund match the
				// reduced cost the first add step charged. At 0 pending levels the flash stops and
				// the colours return to the base colour.
				if( m_up_level == 0 )
				{
					m_now_exp = m_card_temp.Exp;
					m_gage.localScale = new Vector2(  (float)m_now_exp / (float)( m_need_exp ), 1.0f );
					m_text_flash.FlashStop();
					m_text_object[(int)eTextID.Level].SetColor( m_text_color_base );
					m_text_object[(int)eTextID.Hp].SetColor( m_text_color_base );
					m_text_object[(int)eTextID.Sp].SetColor( m_text_color_base );
					m_text_object[(int)eTextID.Ap].SetColor( m_text_color_base );
				}
				else
				{
					m_gage.localScale = new Vector2( 0.0f, 1.0f );
				}

				m_sum_soul -= m_need_exp - m_now_exp;

				m_text_object[(int)eTextID.NeedEXP].SetText( ( m_need_exp - m_now_exp ).ToString() );
				m_text_object[(int)eTextID.NeedSoul].SetText( m_sum_soul.ToString() );

				//桁数超えてたら
				if( m_view_keta_num < ( m_now_soul - m_sum_soul ).ToString().Length )
				{
					string soul_str = string.Empty;

					//最大桁数数分の「9」の文字列を作る
					for( int keta_loop = 0; keta_loop < m_view_keta_num; keta_loop++ )
					{
						soul_str += "9";
					}

					//最大文字列を登録
					m_text_object[(int)eTextID.AfterSoul].SetText( soul_str );
				}
				else
				{
					m_text_object[(int)eTextID.AfterSoul].SetText( ( m_now_soul - m_sum_soul ).ToString() );
				}

				m_text_object[(int)eTextID.Level].SetText( ( m_now_level + m_up_level ) + LanrarelTextTable.GetText( eTextTblYt.slash ) + "<size=17>" + m_card_temp.MaxLv + "</size>" );

				m_text_object[(int)eTextID.Hp].SetText( m_next_lv_card.Hp.ToString() );
				m_text_object[(int)eTextID.Sp].SetText( m_next_lv_card.Power.ToString() );
				m_text_object[(int)eTextID.Ap].SetText( m_next_lv_card.Appeal.ToString() );
			}

			break;
		case (int)eBtnID.Card : //card

			// Opens the card flow through m_next_tbl[7], but only if no exit has already started.
			if( m_out_wait_flg == false )
			{
				m_next_flow_no = m_next_tbl[7];

				m_out_wait_flg = true;

				TortezaMenuData.SetDetailPrevMode(5);
			}
			break;

		default:
			break;
		}

		m_btn_check = true;
	}

	/// <summary>
	/// Formats r, g and b as six lowercase hex digits and drops alpha. For example, (35, 123, 255)
	/// gives "237bff".
	/// </summary>
	private string ColorToString( Color32 src )
	{
		string ret = string.Empty;
		ret += src.r.ToString( "x2" );
		ret += src.g.ToString( "x2" );
		ret += src.b.ToString( "x2" );

		return ret;
	}

	/// <summary>
	/// Subtract and decision are enabled only while levels are pending, and add uses the same
	/// affordability and cap test as ButtonHit. m_color_change_tbl needs at least 8 entries: 0, 1
	/// and 6 follow subtract, 2, 3 and 7 follow add, and 4 and 5 follow decision.
	/// </summary>
	private void BtnStateUpdate()
	{
		if( m_up_level != 0 )
		{
			m_ui_btn_tbl[(int)eBtnID.Subtruct].Enabled = true;
			m_color_change_tbl[(int)BtnColor.Sub].SetColorNotAlpha( m_white );
			m_color_change_tbl[(int)BtnColor.Add].SetColorNotAlpha( m_white );
			m_color_change_tbl[6].SetColorNotAlpha( m_white );
		}
		else
		{
			m_ui_btn_tbl[(int)eBtnID.Subtruct].Enabled = false;
			m_color_change_tbl[(int)BtnColor.Sub].SetColorNotAlpha( m_gray );
			m_color_change_tbl[(int)BtnColor.Add].SetColorNotAlpha( m_gray );
			m_color_change_tbl[6].SetColorNotAlpha( m_gray );
		}

		if( m_now_soul - ( m_sum_soul + ( m_need_exp - m_now_exp ) ) > -1 && m_card_temp.MaxLv > m_up_level + m_now_level )
		{
			m_ui_btn_tbl[(int)eBtnID.Add].Enabled = true;
			m_color_change_tbl[2].SetColorNotAlpha( m_white );
			m_color_change_tbl[3].SetColorNotAlpha( m_white );
			m_color_change_tbl[7].SetColorNotAlpha( m_white );
		}
		else
		{
			m_ui_btn_tbl[(int)eBtnID.Add].Enabled = false;
			m_color_change_tbl[2].SetColorNotAlpha( m_gray );
			m_color_change_tbl[3].SetColorNotAlpha( m_gray );
			m_color_change_tbl[7].SetColorNotAlpha( m_gray );
		}

		if( m_up_level != 0 )
		{
			m_ui_btn_tbl[(int)eBtnID.Decision].Enabled = true;
			m_color_change_tbl[4].SetColorNotAlpha( m_white );
			m_color_change_tbl[5].SetColorNotAlpha( m_white );
		}
		else
		{
			m_ui_btn_tbl[(int)eBtnID.Decision].Enabled = false;
			m_color_change_tbl[4].SetColorNotAlpha( m_gray );
			m_color_change_tbl[5].SetColorNotAlpha( m_gray );
		}
	}

	/// <summary>
	/// Each time the timer passes the interval, one add or subtract step runs and the interval
	/// shrinks by 0.7, down to a floor of 0.1. With 0.5 the steps come after 0.5, 0.35, 0.245,
	/// 0.1715, 0.12005 and then every 0.1 seconds.
	/// </summary>
	private void PressCalc()
	{
		m_press_timer += Time.deltaTime;
		if( m_press_timer > m_press_cnt_work )
		{
			m_press_timer = 0.0f;
			m_press_change = true;
			m_press_cnt_work = m_press_cnt_work * 0.7f;
			if( m_press_cnt_work < 0.1f )
			{
				m_press_cnt_work = 0.1f;
			}
			switch( m_press_state )
			{
			case 0:	//加算
						if( m_now_soul - ( m_sum_soul + ( m_need_exp - m_now_exp ) ) > -1 && m_card_temp.MaxLv > m_up_level + m_now_level )
						{
							// Stops whatever is playing on channel 3 first, so that fast repeats
							// restart the select sound instead of overlapping it.
							if( m_audio_manager.IIsPlaying( 3 ) )
							{
								m_audio_manager.IStop2D( 3 );
							}
							m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_select ), 3, false );

						m_sum_soul += m_need_exp - m_now_exp;

						m_up_level++;

						// Clamp that keeps the pending level from going past the card's cap.
						if( m_card_temp.MaxLv < m_up_level + m_now_level )
						{
							m_up_level = m_card_temp.MaxLv - m_now_level;
						}

						m_now_exp = 0;

						m_text_object[(int)eTextID.UpLevel].SetText( m_up_level.ToString( "D2" ) );

						m_need_exp = TortezaMenuData.GetNextExpCardId( m_card_temp.CardID, m_now_level + m_up_level );
						m_next_lv_card = TortezaMenuData.GetLvData( m_select_id, m_now_level + m_up_level );

						if( m_up_level + m_now_level == m_card_temp.MaxLv ) //最大レベルなら (up_levelが0かつ、now_levelが最大値の場合)
						{
							m_text_object[(int)eTextID.NeedEXP].SetText( LanrarelTextTable.GetText( eTextTblYt.not_up_long ) );
							m_gage.localScale = new Vector2( 1.0f, 1.0f );
						}
						else
						{
							m_gage.localScale = new Vector2( 0.0f, 1.0f );
							m_text_object[(int)eTextID.NeedEXP].SetText( m_need_exp.ToString() );
						}

						m_text_object[(int)eTextID.NeedSoul].SetText( m_sum_soul.ToString() );

						//桁数超えてたら
						if( m_view_keta_num < ( m_now_soul - m_sum_soul ).ToString().Length )
						{
							string soul_str = string.Empty;

							//最大桁数文の「9」の文字列を作る
							for( int keta_loop = 0; keta_loop < m_view_keta_num; keta_loop++ )
							{
								soul_str += "9";
							}

							//最大文字列を登録
							m_text_object[(int)eTextID.AfterSoul].SetText( soul_str );
						}
						else
						{
							m_text_object[(int)eTextID.AfterSoul].SetText( ( m_now_soul - m_sum_soul ).ToString() );
						}

						m_text_object[(int)eTextID.Level].SetText( ( m_now_level + m_up_level ) + LanrarelTextTable.GetText( eTextTblYt.slash ) + "<size=17>" + m_card_temp.MaxLv + "</size>" );

						m_text_object[(int)eTextID.Hp].SetText( m_next_lv_card.Hp.ToString() );
						m_text_object[(int)eTextID.Sp].SetText( m_next_lv_card.Power.ToString() );
						m_text_object[(int)eTextID.Ap].SetText( m_next_lv_card.Appeal.ToString() );
					}
					break;

				case 1:	//減算
						if( m_up_level > 0 )	//加算されていたら
						{	
							if( m_audio_manager.IIsPlaying( 3 ) )
							{
								m_audio_manager.IStop2D( 3 );
							}
							m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_select ), 3, false );

							m_up_level--;
							// Keeps the pending count from going below zero. The refund below
							// follows the same rules as the single subtract click.
							if( m_up_level < 0 )
							{
								m_up_level = 0;
							}

							m_text_object[(int)eTextID.UpLevel].SetText( m_up_level.ToString( "D2" ) );

							m_need_exp = TortezaMenuData.GetNextExpCardId( m_card_temp.CardID, m_now_level + m_up_level );
							m_next_lv_card = TortezaMenuData.GetLvData( m_select_id, m_now_level + m_up_level );

							if( m_up_level == 0 )
							{
								m_now_exp = m_card_temp.Exp;
								m_gage.localScale = new Vector2(  (float)m_now_exp / (float)( m_need_exp ), 1.0f );
								m_text_flash.FlashStop();
								m_text_object[(int)eTextID.Level].SetColor( m_text_color_base );
								m_text_object[(int)eTextID.Hp].SetColor( m_text_color_base );
								m_text_object[(int)eTextID.Sp].SetColor( m_text_color_base );
								m_text_object[(int)eTextID.Ap].SetColor( m_text_color_base );
							}
							else
							{
								m_gage.localScale = new Vector2( 0.0f, 1.0f );
							}

							m_sum_soul -= m_need_exp - m_now_exp;

							m_text_object[(int)eTextID.NeedEXP].SetText( ( m_need_exp - m_now_exp ).ToString() );
							m_text_object[(int)eTextID.NeedSoul].SetText( m_sum_soul.ToString() );

							//桁数超えてたら
							if( m_view_keta_num < ( m_now_soul - m_sum_soul ).ToString().Length )
							{
								string soul_str = string.Empty;

								//最大桁数数分の「9」の文字列を作る
								for( int keta_loop = 0; keta_loop < m_view_keta_num; keta_loop++ )
								{
									soul_str += "9";
								}

								//最大文字列を登録
								m_text_object[(int)eTextID.AfterSoul].SetText( soul_str );
							}
							else
							{
								m_text_object[(int)eTextID.AfterSoul].SetText( ( m_now_soul - m_sum_soul ).ToString() );
							}

							m_text_object[(int)eTextID.Level].SetText( ( m_now_level + m_up_level ) + LanrarelTextTable.GetText( eTextTblYt.slash ) + "<size=17>" + m_card_temp.MaxLv + "</size>" );

							m_text_object[(int)eTextID.Hp].SetText( m_next_lv_card.Hp.ToString() );
							m_text_object[(int)eTextID.Sp].SetText( m_next_lv_card.Power.ToString() );
							m_text_object[(int)eTextID.Ap].SetText( m_next_lv_card.Appeal.ToString() );
						}
						break;
			default:
				Debug.Log( "error" );
				break;
			}
			BtnStateUpdate();
		}
	}

	private void GetNeedSumSoul( int up_num )
	{
	}

	/// <summary>
	/// Refreshes the texts, requirement and stats for up_num pending levels and refunds m_need_exp
	/// - m_now_exp from m_sum_soul, in the same way as the subtract steps.
	/// </summary>
	private void UpUpdate( int up_num )
	{
		m_text_object[(int)eTextID.UpLevel].SetText( up_num.ToString( "D2" ) );

		m_need_exp = TortezaMenuData.GetNextExpCardId( m_card_temp.CardID, m_now_level + up_num );
		m_next_lv_card = TortezaMenuData.GetLvData( m_select_id, m_now_level + up_num );

		if( m_up_level == 0 )
		{
			m_now_exp = m_card_temp.Exp;
			m_gage.localScale = new Vector2(  (float)m_now_exp / (float)( m_need_exp ), 1.0f );
			m_text_flash.FlashStop();
			m_text_object[(int)eTextID.Level].SetColor( m_text_color_base );
			m_text_object[(int)eTextID.Hp].SetColor( m_text_color_base );
			m_text_object[(int)eTextID.Sp].SetColor( m_text_color_base );
			m_text_object[(int)eTextID.Ap].SetColor( m_text_color_base );
		}
		else if( up_num + m_now_level == m_card_temp.MaxLv )//最大レベルなら (up_levelが0かつ、now_levelが最大値の場合)
		{
			m_text_object[(int)eTextID.NeedEXP].SetText( LanrarelTextTable.GetText( eTextTblYt.not_up_long ) );
			m_gage.localScale = new Vector2( 1.0f, 1.0f );
		}
		else
		{
			m_gage.localScale = new Vector2( 0.0f, 1.0f );
		}

		m_sum_soul -= m_need_exp - m_now_exp;

		m_text_object[(int)eTextID.NeedEXP].SetText( ( m_need_exp - m_now_exp ).ToString() );
		m_text_object[(int)eTextID.NeedSoul].SetText( m_sum_soul.ToString() );

		//桁数超えてたら
		if( m_view_keta_num < ( m_now_soul - m_sum_soul ).ToString().Length )
		{
			string soul_str = string.Empty;

			//最大桁数文の「9」の文字列を作る
			for( int keta_loop = 0; keta_loop < m_view_keta_num; keta_loop++ )
			{
				soul_str += "9";
			}

			//最大文字列を登録
			m_text_object[(int)eTextID.AfterSoul].SetText( soul_str );
		}
		else
		{
			m_text_object[(int)eTextID.AfterSoul].SetText( ( m_now_soul - m_sum_soul ).ToString() );
		}

		m_text_object[(int)eTextID.Level].SetText( ( m_now_level + m_up_level ) + LanrarelTextTable.GetText( eTextTblYt.slash ) + "<size=15>" + m_card_temp.MaxLv + "</size>" );

		m_text_object[(int)eTextID.Hp].SetText( m_next_lv_card.Hp.ToString() );
		m_text_object[(int)eTextID.Sp].SetText( m_next_lv_card.Power.ToString() );
		m_text_object[(int)eTextID.Ap].SetText( m_next_lv_card.Appeal.ToString() );
	}

	/// <summary>
	/// Records which direction is held. PressCalc runs the first step only after m_press_cnt
	/// seconds.
	/// </summary>
	private void ButtonPress( int no )
	{
		m_is_press = true;
		m_press_state = no;
	}

	/// <summary>
	/// Resets every piece of hold state, so the next hold starts again from the slow first interval
	/// and clicks are accepted again.
	/// </summary>
	private void ButtonRelease()
	{
		m_press_cnt_work = m_press_cnt;
		m_press_change = false;
		m_is_press = false;
		m_press_state = -1;
		m_press_timer = 0.0f;
	}
}
