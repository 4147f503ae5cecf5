/*
 * Runs a support screen flow step. Init reads a next-flow table from the flow's data strings,
 * wires each button's click to ButtonHit, and writes one fixed notice into every text object.
 * ButtonHit only raises m_open_f. Calc, which runs in mode 2, waits until button 0's fix animation
 * has ended and then builds a mailto URI holding the support ID, device model and OS, and passes
 * it to Application.OpenURL. Calc also maps touched scroll-button numbers to next flows, and the
 * out-animation steps move m_mode to 6 and then 7 once the buttons and the in-out GUI have
 * finished.
 */
using UnityEngine;

public class LanrarelFlowSupportTop : TortezaFlowBase
{
	private enum eBtnID
	{
		Btn01Ok = 0,
		Max
	};

	public CguiBase m_in_out;					/// <summary>インアウトcgui</summary>

	public GameObject[] m_btn_obj_tbl;			/// <summary>ボタンオブジェクトテーブル(0:OK)</summary>
	public TortezaTextBase[] m_text_tbl;			/// <summary>テキストオブジェクトテーブル</summary>
	
	protected CguiBtnBase[] m_btn_base_tbl;
	protected TortezaSpriteChangeList[] m_sprite_change_tbl;
	protected prironor.ui.BelvevexUIButtonAdvanced[] m_ui_btn_tbl;
	protected string m_support_id;
	protected int[] m_next_tbl;
	protected bool m_open_f;

	// デバイス名称
	protected string m_device_name;
	
	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init()
	{
		base.Init();
		
		// m_data_str_tbl[2] holds how many next-flow entries follow, starting at index 3. For
		// example, "2" reads indices 3 and 4 into m_next_tbl[0] and [1]. A count of zero or less
		// leaves m_next_tbl null.
		int next_max = int.Parse( m_data_str_tbl[2] );
		if( next_max > 0 )
		{
			m_next_tbl = new int[next_max];
			for( int ii = 0; ii < next_max; ii++ )
			{
				m_next_tbl[ii] = int.Parse( m_data_str_tbl[3+ii] );
			}
		}
		
		// The three component tables run parallel to m_btn_obj_tbl, so index ii is the same button
		// in each. Every button object must carry all three components.
		m_btn_base_tbl = new CguiBtnBase[m_btn_obj_tbl.Length];
		m_sprite_change_tbl = new TortezaSpriteChangeList[m_btn_obj_tbl.Length];
		m_ui_btn_tbl = new prironor.ui.BelvevexUIButtonAdvanced[m_btn_obj_tbl.Length];
		for( int ii = 0; ii < m_btn_obj_tbl.Length; ii++ )
		{
			m_btn_base_tbl[ii] = m_btn_obj_tbl[ii].GetComponent<CguiBtnBase>();
			m_sprite_change_tbl[ii] = m_btn_obj_tbl[ii].GetComponent<TortezaSpriteChangeList>();
			m_ui_btn_tbl[ii] = m_btn_obj_tbl[ii].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
			
			// Button ii shows sprite ii, and its click passes ii to ButtonHit.
			m_sprite_change_tbl[ii].m_sprite_change_list[0].SetSprite(ii);
			m_ui_btn_tbl[ii].AddInputDelegate<int>( prironor.ui.eEventType.CLICK, ButtonHit, ii );
		}
		
		string text = "サポートIDはあなただけの秘密のコードですので\n他の人には教えないでください。\n\nこちらのサポートIDとお問い合わせ内容を\n下記のサポートセンターからご入力ください。";
		for( int ii = 0; ii < m_text_tbl.Length; ii++ )
		{
			m_text_tbl[ii].SetCanvas( m_canvas );
			m_text_tbl[ii].CreateText( 0.0f );
			m_text_tbl[ii].SetText( text );
		}
		
		m_open_f = false;
		m_support_id = "012345678901234567";
	}
	
	
	
	/// アニメ待ち開始時処理計算
	protected override void InAnimeStartCalc(){
		
		if( m_btn_base_tbl != null )
		{
			for( int ii = 0; ii < m_btn_base_tbl.Length; ii++ )
			{
				m_btn_base_tbl[ii].Open();
			}
		}

		m_mode = 2;
	}
	/// [ __m_mode:2__ ] 計算処理
	protected override void Calc()
	{
		int hit_val;
		bool out_flg = false;
		
		// The mailer opens only after button 0's fix animation has finished, so the press
		// animation plays out before the URL is opened. m_open_f is cleared first, so each press
		// opens it once.
		if( m_open_f && !m_btn_base_tbl[0].IsFixAnim() )
		{
			m_open_f = false;
			OpenMailer();
		}
		
		// タッチ箇所のフローに遷移
		hit_val = HitCheck();
		// Hits 0 to 5 index m_next_tbl and are ignored when they point back at this flow. A hit of
		// 9999 goes to the previous flow. Either route only sets m_out_wait_flg instead of
		// switching directly.
		if( hit_val >= 0 ){
			if( hit_val >= 0 && hit_val < 6 ){
				if( m_next_tbl[hit_val] != m_this_flow_no ){
					m_next_flow_no = m_next_tbl[ hit_val ];
					out_flg = true;
				}
			}
			else if( hit_val == 9999 ){
				m_next_flow_no = m_prev_flow_no;
				out_flg = true;
			}
			
			// アウトフラグ
			if( out_flg ){
				m_out_wait_flg = true;
			}
		}
	}
	/// アウトアニメ開始時処理計算
	protected override void OutAnimeStartCalc(){
		
		
		if( m_in_out != null )
		{
			int ii;
			bool f = true;
			// The close starts only when no button is still in its fix animation; otherwise m_mode
			// is left unchanged.
			for( ii = 0; ii < m_btn_base_tbl.Length; ii++ )
			{
				if( m_btn_base_tbl[ii].IsFixAnim() ) f = false;
			}
			
			if( f )
			{
				TitleClose();
				m_in_out.Close();
				m_mode = 6;
			}
		}
	}
	/// アウトアニメ待ち時処理計算
	protected override void OutAnimeWaitCalc(){
		if( m_in_out != null ){
			// Mode 7 follows once the in-out GUI reports state non, or at once when there is no
			// in-out GUI.
			if( m_in_out.state == eGuiState.non ){
				m_mode = 7;
			}
		}
		else{
			m_mode = 7;
		}
	}
	
	/********************************************************/
	/********************************************************/
	/*		Local Functions 								*/
	/********************************************************/
	/********************************************************/
	
	/// <summary>
	/// [プライベート] ヒット判定push_
	/// </summary>
	int HitCheck(){
		int i, ret = -1, scr_no;

		
		// Polls the first seven scroll buttons in order and returns the first non-negative hit
		// number, or -1 when none reports a hit.
		for( i = 0; i < 7; i++ )
		{
			scr_no = m_main_btn_scr[i].GetHitNo();
			if( scr_no >= 0 ) { ret = scr_no; break; }
		}
		
		return ret;
	}
	
	private void ButtonHit(int num)
	{
		m_open_f = true;
	}
	
	/// <summary>
	/// Subject and body go through Uri.EscapeDataString, so newlines, spaces and non-ASCII text
	/// become percent escapes that are valid inside the mailto query. The support ID appears both
	/// as the subject and at the end of the body.
	/// </summary>
	private void OpenMailer()
	{
		string address = string.Empty;					//宛先
		string subject = m_support_id;					//件名
		
		//件名はURLエンコードしておく
		subject = System.Uri.EscapeDataString(subject);
	
		//本文はURLエンコードしておく
		string body = "※※件名及び、サポートIDは変更せずそのまま送信してください。※※" + "\n\n" + "[お問い合せ内容]" + "\n\n\n";
		
		//デバイス名
		string tmp = body;
		body = tmp + "[使用している機種及びOS]" + "\n" + SystemInfo.deviceModel + "\n" + SystemInfo.operatingSystem + "\n";
		
		//ユーザID
		body += "[サポートID]" + "\n" + m_support_id;
		
		body = System.Uri.EscapeDataString(body);
		
		Application.OpenURL("mailto:" + address + "?subject=" + subject +"&body=" + body);

		return;
	}
	
}
