/*
 * Runs a result screen that holds one in/out animation, numeric counters, rank, grade and
 * full-combo sprites, a reveal effect per board, mode and difficulty texts, the music title image
 * and share buttons. Each enum indexes its own inspector array, so array order must follow enum
 * order. Start sets every counter to 0 and loads the title image; the rank, flag and number
 * setters only swap sprites or digits, while the *Open methods play the matching reveal effect.
 */
using UnityEngine;
using prironor.ae;

public class TortezaResult01 : MonoBehaviour {

	/*enum定義*/
	enum eResultSprite{
		/// <summary>
		/// Sprite indices for the result boards: mission clear, normal and retire.
		/// </summary>
		mission,			//ハイエリア
		normal,				//ロー
		retire		
	}

	enum eSpriteList{
		title,				//曲名
		play,				//プレイ
		score,				//スコア
		total,				//トータル
		result_suc,			//リザルト(成功)
		result_fail,		//リザルト(失敗)
		hyouka,				//評価
		fullcombo,			//フルコンボ
	};

	enum eFullcomboSprite{
		parfect,
		normal
	}

	enum eAe{
		/// <summary>
		/// Indexes m_ae_tbl, with one reveal effect per board.
		/// </summary>
		result_suc,			//リザルト(成功)
		result_fail,		//リザルト(失敗)
		play_rank,			//プレイランク
		score_rank,			//スコアランク
		total_rank,			//トータル
		hyouka,				//評価
		fullcombo,			//フルコンボ
		new_record,			//記録更新
	};
	enum eNumber{
		/// <summary>
		/// Indexes m_number_tbl; Start sets each of these seven counters to 0.
		/// </summary>
		play,				//プレイ
		parfect,			//パーフェクト
		good,				//グッド
		ok,					//オッケー
		miss,				//ミス
		max_combo,			//マックスコンボ
		score,				//スコア
	};

	enum eText{
		game_mode,
		diff,
	}

	enum eSocial{
		face,
		twit
	}


	public CguiBtnBase[] m_social_btn_tbl;

	public TortezaTextBase [] m_text_tbl;
	public TortezaSpriteChangeList[] m_sprite_list;
	public BelvevexAEController[] m_ae_tbl;
	public TortezaNumberManager[] m_number_tbl;

	public SpriteRenderer m_title_sprite_renderer;
	public GameObject m_canvas;

	public BelvevexAEController m_ae_in_out;

	TortezaCardList m_music_title;

	void Start () {
		// The title list is loaded only here, so SetMusicTitle must not run before Start.
		m_music_title = TortezaCardListAsset.GetMusicTitleList();

		//初期化
		SetPlayParNumber( 0 );
		SetParfectNumber( 0 );
		SetGoodNumber( 0 );
		SetOkNumber( 0 );
		SetMissNumber( 0 );
		SetMaxComboNumber( 0 );
		SetScoreNumber( 0 );
		SetMusicTitle();
	}
	
	//結果画面の上昇
	public void Open(){
		// Open plays the in/out animation forward and Close plays it in reverse; IsOpen and
		// IsClose both only report that it is still running, so callers wait until they return
		// false.
		m_ae_in_out.Play();
	}

	public bool IsOpen(){
		return m_ae_in_out.IsPlaying();
	}

	public void Close(){
		m_ae_in_out.ReversePlay();
	}

	public bool IsClose(){
		return m_ae_in_out.IsPlaying();
	}


	//キャンバスに走らせる処理
	public void SetCanvas( GameObject obj ){
		m_canvas = obj;
		for( int i=0; i<m_text_tbl.Length; i++ ){
			m_text_tbl[i].SetCanvas( m_canvas );
		}
	}

	//キャンバスの親子関係解除
	public void SetCanvasParentFalse( bool flg ){
		for( int i=0; i<m_text_tbl.Length; i++ ){
			m_text_tbl[i].SetCanvasParentFalse( flg );
		}
	}

	//表示、非表示
	public void SetEnable( bool flg ){
		this.gameObject.SetActive( flg );

		for( int i=0; i<m_text_tbl.Length; i++ ){
			m_text_tbl[i].SetEnable( flg );
		}
	}

	//ゲームモードテキスト
	public void SetGameModeText( string text ){
		m_text_tbl[(int)eText.game_mode].SetText( text );
	}

	//難易度
	public void SetDiffText( string text ){
		m_text_tbl[(int)eText.diff].SetText( text );
	}

	//曲名画像の取得
	public void SetMusicTitle(){
		// Title sprite depends on the current music id held by TortezaMenuData.
		Debug.Log( TortezaMenuData.GetMusicId());
		m_title_sprite_renderer.sprite = m_music_title.GetIdToSprite( TortezaMenuData.GetMusicId() );
	}

	//プレイランク
	public void SetPlayRank( int rank ){
		// Each rank setter writes entry 0 of its sprite list, using the rank value as the sprite
		// index.
		m_sprite_list[(int)eSpriteList.play].m_sprite_change_list[0].SetSprite( rank );
	}

	//スコアランク
	public void SetScoreRank( int rank ){
		m_sprite_list[(int)eSpriteList.score].m_sprite_change_list[0].SetSprite( rank );
	}

	//トータルランク
	public void SetTotalRank( int rank ){
		m_sprite_list[(int)eSpriteList.total].m_sprite_change_list[0].SetSprite( rank );
	}

	//ミッションクリアフラグ
	public void SetMissionFlg( bool flg ){
		// Both success sprite entries and the failure entry switch together between normal and
		// mission.
		if( flg == false ){
			//失敗しているとき
			m_sprite_list[(int)eSpriteList.result_suc].m_sprite_change_list[0].SetSprite( (int)eResultSprite.normal );
			m_sprite_list[(int)eSpriteList.result_suc].m_sprite_change_list[1].SetSprite( (int)eResultSprite.normal );
			m_sprite_list[(int)eSpriteList.result_fail].m_sprite_change_list[0].SetSprite( (int)eResultSprite.normal );
		} else {
			//成功しているとき
			m_sprite_list[(int)eSpriteList.result_suc].m_sprite_change_list[0].SetSprite( (int)eResultSprite.mission );
			m_sprite_list[(int)eSpriteList.result_suc].m_sprite_change_list[1].SetSprite( (int)eResultSprite.mission );
			m_sprite_list[(int)eSpriteList.result_fail].m_sprite_change_list[0].SetSprite( (int)eResultSprite.mission );
		}
	}

	//プレイ
	public void SetPlayParNumber( int no ){
		m_number_tbl[(int)eNumber.play].SetNumber( no );
	}

	//評価
	public void SetHyouka( int no ){
		m_sprite_list[(int)eSpriteList.hyouka].m_sprite_change_list[0].SetSprite( no );
	}

	//フルコンボ(パーフェクト)判定
	public void SetFullcomboParfect( bool flg ){
		// false shows the normal full-combo sprite and true shows the perfect one.
		if( flg == false ){
			m_sprite_list[(int)eSpriteList.fullcombo].m_sprite_change_list[0].SetSprite( (int)eFullcomboSprite.normal );
		} else {
			m_sprite_list[(int)eSpriteList.fullcombo].m_sprite_change_list[0].SetSprite( (int)eFullcomboSprite.parfect );
		}
	}

	//パーフェクト
	public void SetParfectNumber( int no ){
		m_number_tbl[(int)eNumber.parfect].SetNumber( no );
	}

	//グッド
	public void SetGoodNumber( int no ){
		m_number_tbl[(int)eNumber.good].SetNumber( no );
	}

	//オッケー
	public void SetOkNumber( int no ){
		m_number_tbl[(int)eNumber.ok].SetNumber( no );
	}

	//ミス
	public void SetMissNumber( int no ){
		m_number_tbl[(int)eNumber.miss].SetNumber( no );
	}

	//マックスコンボ
	public void SetMaxComboNumber( int no ){
		m_number_tbl[(int)eNumber.max_combo].SetNumber( no );
	}

	//スコア
	public void SetScoreNumber( int no ){
		m_number_tbl[(int)eNumber.score].SetNumber( no );
	}

	//リザルト(成功)黒板の表示
	public void ResultSuccessOpen(){
		m_ae_tbl[(int)eAe.result_suc].Play();
	}

	//リザルト(失敗)黒板の表示’
	public void ResultFailureOpen(){
		m_ae_tbl[(int)eAe.result_fail].Play();
	}

	//プレイランクの黒板
	public void PlayRankOpen(){
		m_ae_tbl[(int)eAe.play_rank].Play();
	}

	public void ScoreRankOpen(){
		m_ae_tbl[(int)eAe.score_rank].Play();
	}

	//TotalRank黒板
	public void TotalRankOpen(){
		m_ae_tbl[(int)eAe.total_rank].Play();
	}

	//評価の黒板
	public void HyoukaOpen(){
		m_ae_tbl[(int)eAe.hyouka].Play();
	}

	//フルコンボの黒板
	public void FullcomboOpen(){
		m_ae_tbl[(int)eAe.fullcombo].Play();
	}

	//ハイスコア
	public void NewRecordOpen(){
		m_ae_tbl[(int)eAe.new_record].Play();
	}

	//シェアボタンの許可
	public void SocialButtonOpen(){
		// Opens every share button.
		for( int i=0; i<m_social_btn_tbl.Length; i++ ){
			m_social_btn_tbl[i].Open();
		}
	}

	//リタイアの告知
	public void ResultRetireOpen(){
		// Reuses the failure board: it swaps the board's first sprite to retire, then plays the
		// failure reveal. A later SetMissionFlg call overwrites the retire sprite.
		m_sprite_list[(int)eSpriteList.result_fail].m_sprite_change_list[0].SetSprite( (int)eResultSprite.retire );
		m_ae_tbl[(int)eAe.result_fail].Play();
	}
}
