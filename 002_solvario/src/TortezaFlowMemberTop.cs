/*
 * Runs the member menu's top screen: it reads a table of transition targets and binds each UI
 * button to ButtonHit, which picks a target from the table offset by 6. Calc handles hits from the
 * main button scripts in the same way, using table entries 0 to 5 or a flow number taken directly.
 * Both paths are ignored while the tutorial web view is visible. When the in animation finishes,
 * the tutorial web view opens once for the member tutorial, and a flag records that it has been
 * shown.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using fenlavia;
using mt;
using prironor.ui;

public class TortezaFlowMemberTop : TortezaFlowBase 
{	
	public CguiBase					m_in_out;					// メニュー全体のIN-OUTアニメ
	public CguiBtnBase[]			m_btn_base_tbl;				// ボタン
	public TortezaSpriteChangeList[]	m_sprite_change_tbl;		// ボタン用スプライトチェンジリスト
	public	BelvevexUIButtonAdvanced[]	m_ui_btn_tbl;
	// その他オブジェクト
	public GameObject[]			m_info_obj_tbl;				// インフォメーション用　０：CAMP欄　　１：CAMP数字背景　　　２：NEW表示
	public	TortezaTextBase[]			m_text_tbl;					// インフォメーション用テキスト　０：CAMP数字　　１：NEW数字
	public	TortezaWebViewManager		m_web_view;					// チュートリアル用WebView
	
	private GameObject[]		m_obj_tbl;
	/// <summary>
	/// Filled from data-string entry 2 (the count) and the entries from 3 on; indices 0 to 5 serve
	/// HitCheck results, and the UI buttons use index plus 6.
	/// </summary>
	protected int[]				m_next_tbl;					// 遷移先

	//メインメニューのデータを読み込む
	public override void Init()
	{
		base.Init();
		//データテーブルを初期化
		int next_num = int.Parse( m_data_str_tbl[2] );
		if (next_num > 0)
		{
			m_next_tbl = new int[next_num];

			for( int i = 0; i < next_num; ++i ){
				int str_num = 3 + i;
				m_next_tbl[i] = int.Parse( m_data_str_tbl[str_num] );
			}
		}

		// ボタン変更
		if (m_btn_base_tbl != null){
			for (int i = 0; i < m_btn_base_tbl.Length; ++i)
			{
				// Button i gets sprite i, so m_sprite_change_tbl must have at least as many
				// entries as m_btn_base_tbl.
				m_sprite_change_tbl[i].m_sprite_change_list[0].SetSprite( i );
			}
		}

		// TORTEZA
		if (m_ui_btn_tbl != null) 
		{
			for (int i = 0; i < m_ui_btn_tbl.Length; ++i)	
			{
				// Each button passes its own index; for example, button 2 leads to m_next_tbl[8].
				m_ui_btn_tbl[i].AddInputDelegate<int>(eEventType.CLICK, ButtonHit, i);
			}
		}

		// テキストセット(テスト)
		for (int i = 0; i < m_text_tbl.Length; ++i)
		{
			m_text_tbl[i].SetCanvas(m_canvas);
			m_text_tbl[i].CreateText(0.0f);
		}

		// デッキとデッキ選択場合の戻る先は整合性をとるため初期化しておく
		TortezaMenuData.SetDetailPrevMode( 0 );
		// メンバー編成の戻る先もライン固定に変更
		TortezaMenuData.SetSelectParam( 5, 0 );

		// These texts are set here but stay hidden, because InAnimeStartCalc calls SetCamp(false)
		// and SetCardBoxNew(0).
		m_text_tbl[0].SetText("スキルアップ成功率　1.5倍");
		m_text_tbl[1].SetText( "99+" );

		// WebView
		m_web_view.SetCanvasParentFalse( true );
		m_web_view.SetAudio( m_audio_manager, m_audio_clip_tbl );

		// 外部遷移後の初期ページ番号をクリア（次回遷移時に使用してしまうため）
		TortezaMenuData.ExtTopPageNo = 0;
		
		TortezaMenuData.SetDestCardTbl( null );
	}
	
	protected override void InAnimeStartCalc()
	{
		// ボタンオープン
		if( m_btn_base_tbl != null ){
			for (int i = 0; i < m_btn_base_tbl.Length; ++i)
			{
				m_btn_base_tbl[i].Open();
			}
		}

		// IN-OUT
		m_in_out.Open();

		// カンパ表示
		SetCamp( false, 0 );

		// NEW表示
		SetCardBoxNew( 0 );

		m_mode = 2;
	}
	
	protected override void InAnimeWaitCalc(){
		HitCheck();
		// The tutorial check runs once, on the frame when the in animation becomes idle and the
		// mode moves to 3.
		if( m_in_out.state == eGuiState.idle ){
			m_mode = 3;

			TutorialWebView();
		}
	}
	
	protected override void OutAnimeStartCalc(){
		bool flg = true;

		// The close starts on the first call, so the mode moves straight to 6.
		if( flg ){
			m_in_out.Close();
			m_mode = 6;
		}
		TitleClose();
	}
	
	protected override void OutAnimeWaitCalc(){
		HitCheck();
		// Once the menu animation reaches the non state, every text is disabled before the mode
		// moves to 7.
		if( m_in_out.state == eGuiState.non ){
			// 一応テキストを飛ばすこと
			for (int i = 0; i < m_text_tbl.Length; ++i)
			{
				m_text_tbl[i].SetEnable(false);
			}

			m_mode = 7;
		}
	}

	//タップ時の処理
	public void ButtonHit(int no) {
		// Taps are ignored while the web view is shown, and a transition that is already chosen is
		// never replaced.
		if(!m_web_view.GetView()){
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(  TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );		
			if (!m_out_wait_flg) {
				m_next_flow_no = m_next_tbl[no + 6];
				m_out_wait_flg = true;
			}
		}
	}

	protected override void Calc(){
		int				next;
		bool			flg;

		// ボタン確認
		flg		= false;
		next	= HitCheck();
		// もどるボタンもリストに登録されているので反応してしまうので、ここで止めます。
		if(!m_web_view.GetView()){
			if( next >= 0 && !m_out_wait_flg ){
				if( next >= 0 && next < 6 ){	// ０～選択肢数までは普通に遷移。
					m_next_flow_no = m_next_tbl[next];
					flg = true;
				}else if( next == 9999 ){		// 人物情報の上で戻る

				}else{
					m_next_flow_no = next;			// TortezaMenuData.Continueを使用
					flg = true;
				}

				if(flg){
					m_out_wait_flg = true;
				}
			}
		}
	}

//-----------------------------------------------------------------------------
// Desc.ボタンヒット状況を確認する
//-----------------------------------------------------------------------------
	private int HitCheck() {
		int btn_num = -1;

		//全部のボタンをミロってます。
		for (int bi = 0; bi < 7; ++bi) {
		    int btn_hit = m_main_btn_scr[bi].GetHitNo();
			if (btn_hit >= 0) {
				btn_num = btn_hit;
				break;
			}
		}

		return (btn_num);
	}


//-----------------------------------------------------------------------------
// ゲームメニューの表示　まとめて面倒見る
//-----------------------------------------------------------------------------
	private void SetCamp(bool flg, int pow = 0)
	{
		m_info_obj_tbl[0].SetActive(flg);
		m_info_obj_tbl[1].SetActive(flg);
		m_text_tbl[0].SetEnable(flg);
	}

	private void SetCardBoxNew(int num)
	{
		// A count of 0 hides the NEW badge and its number; any other value shows both.
		if( num == 0 ){
			m_info_obj_tbl[2].SetActive(false);
			m_text_tbl[1].SetEnable(false);
		}else{
			m_info_obj_tbl[2].SetActive(true);
			m_text_tbl[1].SetEnable(true);
		}
	}
	
	//チュートリアルを投げる先のURLを取得
	private void TutorialWebView()
	{
		//初回遷移時使用
		string url;
		//チュートリアルフラグの管理：キャラボックスのデフォルト値はここに入ります。
		TortezaMenuData.eTutorialInitFlg tag = TortezaMenuData.eTutorialInitFlg.member;
		//チュートリアルが進行中か
		bool flg = TortezaMenuData.GetTutorialWebview( tag );
		//チュートリアル開始
		if(!flg)
		{
			//チュートリアルURLを取得
			url = TortezaMenuData.GetTutorialUrl( tag );
			//WebViewにURLを設定
			m_web_view.SetURL( url );
			// 閉じるだけ表示
			m_web_view.SetButtonNum( 1, false );
			// 閉じるのテキスト
			m_web_view.SetText( 0, TortezaTextTable.GetText( eTextTbl.close ) );
			// 一番表側に表示
			m_web_view.SetButtonClose( true );
			//OPEN
			m_web_view.Open();
			//チュートリアルフラグの${tag}をTrueにする //チュートリアル進行中にする
			TortezaMenuData.SetTutorialWebview( tag );
		}
	}
}
