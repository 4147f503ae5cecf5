/*
 * Displays one music entry button: title sprite, up to three rank icons, note icons for
 * difficulty, and text slots. It also records taps for a polling owner. SetViewChange picks
 * between two layouts, and that choice also decides whether SetText writes the play slot. A click
 * is consumed when GetClick reads it, while the press flag stays set until ResetPress is called.
 */
using UnityEngine;

public class TortezaLiveMusicBtn : MonoBehaviour
{
	/// <summary>
	/// Indexed by eSpriteChange; each entry's first sprite list holds the rank images.
	/// </summary>
	public	TortezaSpriteChangeList[]	m_sprite_change_tbl;
	public	TortezaTextBase[]			m_text_base_tbl;
	/// <summary>
	/// Indices 0 and 1 are the two layouts, 2 is the special icon, and 3 to 5 are the rank icons
	/// that SetRank uses.
	/// </summary>
	public	GameObject[]			m_obj_tbl;
	public	prironor.ae.BelvevexAEController[]	m_ae_tbl;
	public	TortezaNumberManager		m_diff_number;
	/// <summary>
	/// Needs at least ten entries, because SetOnpu always walks indices up to 9.
	/// </summary>
	public	GameObject[]			m_onpu_tbl;
	//	楽曲タイトル
	private TortezaCardList				m_music_title;
	public	SpriteRenderer			m_title_render;

	//	スプライト変更系配列番号参照
	public enum eSpriteChange
	{
		play_rank,
		score_rank,
		total_rank,
	};

	//	テキスト配列番号参照
	public enum eText
	{
		stamina,
		bpm,
		play,
		event_text,
	};


	//	親とするCanvas
	private GameObject	m_canvas;
	//	テキスト参照用
	private bool		m_level_view;

	//	保存用ボタン番号
	private int		m_id;
	//	ボタン押下フラグ
	private bool	m_click_flg;
	//	ボタン押しっぱなしフラグ
	private bool	m_press_flg;

	void Awake()
	{
		m_music_title		= TortezaCardListAsset.GetMusicTitleList();
	}
	// Use this for initialization
	void Start()
	{
		//	テキストの導入先を見てる
		SetViewChange( m_level_view );

		//	秘奥義アイコン初期化
		m_obj_tbl[ 2 ].SetActive( false );

		//	ランクダサ
		SetRank( 0 , -1 );
		SetRank( 1 , -1 );
		SetRank( 2 , -1 );

		//	入力フラグ初期化
		m_click_flg = false;
		m_press_flg = false;
	}

	public void SetId( int id )
	{
		//	IDの保存
		m_id = id;
	}

	public void SetViewChange( bool level )
	{
		//	trueの時は場所を入れたい時
		//		購入場所の変更かライブ選択
		//	falseはバンド選択
		//		パーティ選択
		if( level == true ){
			m_obj_tbl[ 0 ].SetActive( true );
			m_obj_tbl[ 1 ].SetActive( false );
		}else{
			m_obj_tbl[ 0 ].SetActive( false );
			m_obj_tbl[ 1 ].SetActive( true );
		}

		//	テキストを入れ替える
		m_level_view = level;

	}
	//	タイトル情報の描画　番号帯
	public void SetTitle( int no )
	{
		m_title_render.sprite = m_music_title.GetCardSprite( no , false );
	}
	//	タイトル情報の描画　ID帯
	public void SetIdTitle( int id )
	{
		m_title_render.sprite = m_music_title.GetIdToSprite( id );
	}

	//	ランク情報の描画
	//		ランクが規定値にない場合、アイコンを非表示にする
	public void SetRank( int no , int rank )
	{
		//	指定したランクが存在するなら
		if( ( rank >= 0 ) && ( rank < 6 ) ){
			//	オブジェクトを表示して
			m_obj_tbl[ no + 3 ].SetActive( true );
			//	ランクを画像と合致させる
			m_sprite_change_tbl[ no ].m_sprite_change_list[ 0 ].SetSprite( rank );
		}else{
			//	そうじゃなかったとき非表示
			m_obj_tbl[ no + 3 ].SetActive( false );
		}
	}

	//	音符の数を決める
	public void SetOnpu( int num )
	{
		//	数値妥当性調べ
		if( ( num >= 0 ) && ( num < 100 ) ){
			//	変数宣言
			int		temp = 0;

			//	十の位にいけるか判断
			//		一桁ならこっち
			if( num <= 10 ){
				//	数字非表示
				m_diff_number.SetNumberHide();
				//	アイコンの数表示して　あまりを非表示アイコンに
				for(int i=0;i < num;++i){
					m_onpu_tbl[ i ].SetActive( true );
				}
				for(int i=num;i < 10;++i){
					m_onpu_tbl[ i ].SetActive( false );
				}
			}
			//		二桁ならこっち
			else{
				//	あまりを選択
				temp = num % 10;
				//	数値表示
				m_diff_number.SetNumber( num );

				//	アイコンの数表示して　あまりを非表示アイコンに
				for(int i=0;i < temp;++i){
					m_onpu_tbl[ i ].SetActive( true );
				}
				for(int i=temp;i < 10;++i){
					m_onpu_tbl[ i ].SetActive( false );
				}
			}
		}
	}

	//	テキスト視点系
	public void SetCanvas( GameObject canvas )
	{
		m_canvas = canvas;
		//	座標親設定
		for(int i=0;i < m_text_base_tbl.Length;++i){
			m_text_base_tbl[ i ].SetCanvas( m_canvas );
			m_text_base_tbl[ i ].CreateText( 0.0f );
		}
		//	テキスト設定(仮　実際の内容が出来たらそっちに向ける)
		SetText( 0 , "99" );
		SetText( 1 , "999-999" );
		SetText( 2 , "100" );
		SetText( 3 , "獲得スターコイン９．９倍あと２４時間" );
	}
	public void SetCanvasParentFalse( bool flg )
	{
		for(int i=0;i < m_text_base_tbl.Length;++i){
			m_text_base_tbl[ i ].SetCanvasParentFalse( flg );
		}
	}
	public void SetText( int no , string text )
	{
		//	視点を参照してBPM表示が必要なのかを判断
		//	変数宣言
		bool	flg = true;

		//	視点の参照
		//	横視点(バンド)じゃなく且つ番号がBPM番号だったらエンドロールしないように
		if( ( no == ( int )eText.play ) && ( m_level_view == false ) ){
			//	フラグをFalseに落とす
			flg = false;
		}

		//	フラグを参照してエンドロールするかを決める
		if( flg == true ){
			//	エンドロール
			m_text_base_tbl[ no ].SetText( text );
		}
	}
	public void SetTextEnable( int no , bool flg )
	{
		m_text_base_tbl[ no ].SetEnable( flg );
	}
	public void SetTextAllEnable( bool flg )
	{
		SetTextEnable( 0 , flg );
		SetTextEnable( 1 , flg );
		SetTextEnable( 2 , flg );
		SetTextEnable( 3 , flg );
	}


	/// <summary>
	/// 秘奥義アイコンの表示設定
	/// </summary>
	/// <param name="flg">If set to <c>true</c> flg.</param>
	public void SetPlayView( bool flg )
	{
		//	横視点(パーティ)じゃなかったら
		if( m_level_view == false ){
			//	秘奥義テキストは決められてる
			SetTextEnable( 2 , false );
			//	秘奥義アイコンを出す
			m_obj_tbl[ 2 ].SetActive( flg );
		}
	}

	//	ボタン押下入力用
	public void TouchClick()
	{
		//	フラグを発動
		m_click_flg = true;
	}
	//	IDゲット
	public int GetId()
	{
		return m_id;
	}
	//	入力結果取得
	public int GetClick()
	{
		//	結果待ちIDを初期化して
		int id = -1;
		//	ボタンが押されていたら
		if( m_click_flg == true ){
			//	IDを設定する
			id = m_id;
		}
		//	一度押されたらフラグを落とす
		m_click_flg = false;

		//	結果を返す
		return id;
	}

	//	ボタン押しっぱなし入力用
	private void TouchPress()
	{
		m_press_flg = true;
	}
	//	押しっぱなし結果取得
	public int GetPress()
	{
		int id = -1;
		if( m_press_flg == true ){
			id = m_id;
		}
		return id;
	}
	//	押しっぱなしフラグを落とす
	public void ResetPress()
	{
		m_press_flg = false;
	}
}
