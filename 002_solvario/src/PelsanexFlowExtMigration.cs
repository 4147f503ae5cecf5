/*
 * Shows the user's account code and password. Init fills the four text slots from their existing
 * Text content and then puts the user code and password from TortezaMenuData into the first two.
 * It also wires one close button that returns to the previous flow. The in and out hooks open or
 * close m_in_out and step m_mode through 2, 3, 6 and 7, and Calc maps touch results to the next
 * flow number.
 */
using UnityEngine;
using UnityEngine.UI;
using prironor.ui;

public class PelsanexFlowExtMigration : TortezaFlowBase {

	private enum eBtnID{
		eBtn01Close,
		eBtnNum,
	}

	private enum eTextID{
		eText01Id,
		eText02Pass,
		eText03Exp01,
		eText04Exp02,
		eTextNum,
	}

	private enum eChangeSpID{
		eChangeSpID01_id,
		eChangeSpID02_pass,
		eChangeSpNum,
	}

	private const int C_BUTTON_NUM = 1;
	private const int C_TEXT_NUM = 4;
	private const int C_CHNAGE_SP_NUM = 2;

	public CguiBase m_in_out;
	/// <summary>
	/// Destination flow numbers for hits 0–5, read from index 3 of the data strings; the count is
	/// at index 2.
	/// </summary>
	protected int[] m_next_tbl;

	public GameObject[] m_obj_tbl;
	private CguiBtnBase[] m_btn_tbl;
	private BelvevexUIButtonAdvanced[] m_ui_btn_tbl;

	public GameObject[] m_text_object;
	private TortezaTextBase[] m_textBase_tbl;
	private Text[] m_text_tbl;

	public GameObject m_changeSptite_list_obj;
	private TortezaSpriteChange[] m_changeSptite_tbl;

	public PelsanexFlowExtMigration(){
	}

	public override void Init(){
		base.Init();

		int wk;
		int wk2 = int.Parse( m_data_str_tbl[ 2 ] );
		if( wk2 > 0 ){
			m_next_tbl = new int[wk2];
			for( wk = 0 ; wk < wk2 ; wk++ ){
				int wk3 = 3 + wk;
				m_next_tbl[wk] = int.Parse( m_data_str_tbl[wk3] );
			}
		}

		m_btn_tbl = new CguiBtnBase[(int)eBtnID.eBtnNum];
		m_ui_btn_tbl = new BelvevexUIButtonAdvanced[(int)eBtnID.eBtnNum];
		for( int i = 0 ; i < (int)eBtnID.eBtnNum ; i++ ){
			m_btn_tbl[i] = m_obj_tbl[i].GetComponent<CguiBtnBase>();
			m_ui_btn_tbl[i] = m_obj_tbl[i].GetComponent<BelvevexUIButtonAdvanced>();
			// The button index is passed to ButtonHit, which returns to the previous flow
			// whichever button it is.
			m_ui_btn_tbl[i].AddInputDelegate<int>( eEventType.CLICK, ButtonHit, i );
		}

		m_textBase_tbl = new TortezaTextBase[(int)eTextID.eTextNum];
		m_text_tbl = new Text[(int)eTextID.eTextNum];

		for( int i = 0 ; i < (int)eTextID.eTextNum ; i++ ){
			TortezaTextBase con = m_text_object[i].GetComponent<TortezaTextBase>();
			m_textBase_tbl[i] = con;
			m_textBase_tbl[i].SetCanvas( m_canvas );

			// The slot is replaced with the text object that CreateText made, so Term destroys the
			// created objects.
			m_text_object[i] = m_textBase_tbl[i].CreateText( 0f );
			m_text_tbl[i] = con.GetTextScr();
			// The text already in each Text component is kept; the ID and password slots are
			// overwritten just below.
			m_textBase_tbl[i].SetText( m_text_tbl[i].text );
		}

		TortezaUserData user_data = TortezaMenuData.GetUser();
		m_textBase_tbl[(int)eTextID.eText01Id].SetText( user_data.UserCode );
		m_textBase_tbl[(int)eTextID.eText02Pass].SetText( user_data.PassWord );

		m_changeSptite_tbl = new TortezaSpriteChange[(int)eChangeSpID.eChangeSpNum];
		for( int i = 0 ; i < (int)eChangeSpID.eChangeSpNum ; i++ ){
			// Each pass reads the same list component and takes the sprite changers for the ID and
			// the password, at indices 0 and 1.
			TortezaSpriteChangeList sp_list = m_changeSptite_list_obj.GetComponent<TortezaSpriteChangeList>();
			m_changeSptite_tbl[i] = sp_list.m_sprite_change_list[i];
		}

	}

	protected override void InAnimeStartCalc(){
		m_in_out.Open();
		for( int i = 0 ; i < m_btn_tbl.Length ; i++ ){
			m_btn_tbl[i].Open();
		}

		m_mode = 2;
	}

	protected override void InAnimeWaitCalc(){
		// Every frame of the open animation, each of the two changers is set to its own index.
		SpriteChange();

		if( m_in_out.IsOpenPlaying() != true ){
			m_mode = 3;
		}
	}

	protected override void OutAnimeStartCalc(){
		m_in_out.Close();
		m_mode = 6;

		TitleClose();
	}

	protected override void OutAnimeWaitCalc(){
		if( m_in_out.IsClosePlaying() != true ){
			m_mode = 7;
		}
	}

	protected override void Calc(){
		int hit_no;
		bool flg = false;
		hit_no = HitCheck();
		if( hit_no >= 0 ){
			// Hits 0–5 pick from m_next_tbl unless that entry is the current flow, 9999 goes back,
			// and any other non-negative value is used directly as the flow number.
			if( hit_no >= 0 && hit_no < 6 ){
				if( m_next_tbl[hit_no] != m_this_flow_no ){
					m_next_flow_no = m_next_tbl[hit_no];
					flg = true;
				}
			}
			else if( hit_no == 9999 ){
				m_next_flow_no = m_prev_flow_no;
				flg = true;
			}
			else{
				m_next_flow_no = hit_no;
				flg = true;
			}
			
			if( flg ){
				m_out_wait_flg = true;
			}
		}
	}

	private int HitCheck(){
		int hid = -1;

		for( int i = 0 ; i < MAIN_BUTTON_NUM ; i++ ){
			int hit = m_main_btn_scr[i].GetHitNo();
			if( hit >= 0 ){
				hid = hit;
				break;
			}
		}

		// The value returned is the menu's touch result, which replaces the one found by the loop.
		hid = m_main_menu.GetTouchResult();

		return hid;
	}

	private	void SpriteChange(){
		for( int i = 0 ; i < (int)eChangeSpID.eChangeSpNum ; i++ ){

			if( m_changeSptite_tbl[i].name == null ){
				continue;
			}

			m_changeSptite_tbl[i].SetSprite( i );
		}
	}

	/// <summary>
	/// Destroys the text objects created in Init.
	/// </summary>
	private void Term(){
		for( int i = 0 ; i < (int)eTextID.eTextNum ; i++ ){
			Destroy( m_text_object[i] );
		}

	}

	public void ButtonHit( int no ){
		// Goes back to the previous flow and starts the out animation, with the confirm sound.
		m_next_flow_no = m_prev_flow_no;
		m_out_wait_flg = true;

		m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
	}
}
