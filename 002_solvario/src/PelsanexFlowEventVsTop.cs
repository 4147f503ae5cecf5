/*
 * Runs one screen in the flow: Init reads the destination flow numbers from the data strings and
 * shows the first title sprite. The in and out hooks open or close m_in_out and move m_mode on (2
 * then 3 on the way in, 6 then 7 on the way out). Calc turns a touch result into the next flow
 * number and, while the encounter title is shown, blinks the title colour.
 */
using UnityEngine;

public class PelsanexFlowEventVsTop : PelsanexEventTopBase {

	private enum eSpriteTex01TypeId{
		eSpriteTex01Type01Search,
		eSpriteTex01Type02Encount,
		eSpriteTex01Type03Battel,
		eSpriteTex01TypeNum,
	}

	public CguiBase m_in_out;
	/// <summary>
	/// Destination flow numbers, indexed by hit number 0–5 in Calc, read from m_data_str_tbl
	/// starting at index 3.
	/// </summary>
	protected int[] m_next_tbl;

	public TortezaSpriteChangeList m_spChange_list_tbl;
	public TortezaSpriteColorChange m_spChangeColor_tbl;

	[System.NonSerialized]
	public int m_titleTexNo;
	private float m_colorTimer;
	private	Color titleColor01 = new Color( 1.0f, 0.9764706f, 0.33333334f, 1f );
	private	Color titleColor02 = new Color( 1.0f, 0.1764706f, 0.29411766f, 1f );

	public PelsanexFlowEventVsTop(){
	}

	public override void Init(){
		base.Init();

		int wk;
		// Index 2 holds the count of destinations that follow, so a count of 2 reads indices 3 and
		// 4. A count of 0 leaves m_next_tbl null, and Calc needs it filled for hits 0–5.
		int wk2 = int.Parse( m_data_str_tbl[ 2 ] );
		if( wk2 > 0 ){
			m_next_tbl = new int[wk2];
			for( wk = 0 ; wk < wk2 ; wk++ ){
				int wk3 = 3 + wk;
				m_next_tbl[wk] = int.Parse( m_data_str_tbl[wk3] );
			}
		}

		DrawTitleText();
	}

	protected override void InAnimeStartCalc(){
		m_in_out.Open();
		AllButtonOpen();

		// Only a draw of 7 passes the stamina and random values on; any other draw shows the prize
		// label with both set to 0.
		int wk = BelvevexRandom.Int(0, 7);

		int stamina_rmd = BelvevexRandom.Int( 0, 5 );
		int random = BelvevexRandom.Int( 1, 6 );

		if (wk == 7){ // カード
			DrawNextReward(wk, "カード", stamina_rmd, random, null);
		}
		else{
			DrawNextReward(wk, "景品名", 0, 0, null);
		}

		// Mode 2 makes the next step wait for the open animation to finish.
		m_mode = 2;
	}

	protected override void InAnimeWaitCalc(){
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
			// Hits 0–5 pick from m_next_tbl, and a destination equal to the current flow is
			// ignored. 9999 goes back to the previous flow, and any other non-negative value is
			// used directly as a flow number.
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

		if( m_titleTexNo == (int)eSpriteTex01TypeId.eSpriteTex01Type02Encount ){
			MissonTitleAnimation();
		}
	}

	public override void RuleButtonHit( int no ){
		base.RuleButtonHit(no);
	}

	public override void StartButtonHit( int no ){
		base.StartButtonHit(no);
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

		// The value returned is m_main_menu's touch result, which replaces the one found by the
		// loop.
		hid = m_main_menu.GetTouchResult();

		return hid;
	}

	private void DrawTitleText(){
		m_titleTexNo = (int)eSpriteTex01TypeId.eSpriteTex01Type01Search;

		m_spChange_list_tbl.m_sprite_change_list[0].SetSprite( m_titleTexNo );
	}

	/// <summary>
	/// The colour cycles every 0.6 s: yellow for the first 0.3 s, then red. For example, a timer of
	/// 0.45 selects titleColor02.
	/// </summary>
	private void MissonTitleAnimation(){
		float changeMissionColorTime = 0.6f;
		float commonColorChangeTime = 0.3f;
		float frameTime = Time.deltaTime;

		m_colorTimer += frameTime;
		// The timer is reset to 0 instead of being reduced by 0.6, so any overshoot past 0.6 is
		// dropped.
		if( m_colorTimer > changeMissionColorTime ){
			m_colorTimer = 0f;
		}

		// 色を設定
		if( m_colorTimer <= commonColorChangeTime ){
			m_spChangeColor_tbl.SetColor( titleColor01 );
		}
		else{
			m_spChangeColor_tbl.SetColor( titleColor02 );
		}
	}
}
