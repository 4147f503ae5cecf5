/*
 * Drives the confirmation panel shown before a movie plays. Init creates six marker objects from a
 * prefab, one under each parent slot, and must run before any other method because it allocates
 * the marker tables. SetExpNum picks an offset from a table by marker count, moves the panel, both
 * buttons and the second fade object by it, and shows only the first markers. SetMovieValue builds
 * the message text. Open starts the show animations, while Close plays them in reverse and leaves
 * a request that Update completes once the show/hide animation has stopped.
 */
using UnityEngine;

//####################################################################################
///@brief		ムービー開始前のメッセージ
//####################################################################################
public class TortezaMoMesCheck : MonoBehaviour {
	//====================================================================
	//@brief		列挙
	//====================================================================
	//@brief	配置オブジェクト
	enum eObjOfsTbl {
		title,
		button_1,	//! 視聴する
		button_2,	//! 戻る
		exp_1,
		exp_2,
		exp_3,
		exp_4,
		exp_5,
		font_1,
	}
	
	//====================================================================
	//@brief		定数
	//====================================================================
	const int C_OBJ_NUM		= 6;	//!< オブジェクトの数

	//====================================================================
	//@brief		パブリック変数
	//====================================================================
	public prironor.ae.BelvevexAEController m_in_out;				//!< 表示・消去のアニメーション
	public prironor.ae.BelvevexAEController m_fade_ae;				//!< クローズ時のフェードアニメーション
	public GameObject			 m_fade_obj;			//!< フェード用オブジェクト
	public GameObject			 m_fade_obj2;			//!< フェード用オブジェクト2(縮み対応版)
	/// <summary>
	/// Init reads entries 0 to 5 of m_parent_tbl, so it needs at least six elements.
	/// </summary>
	public GameObject[]			 m_obj_ofs_tbl;			//!< 配置用オブジェクトテーブル
	public GameObject[]			 m_parent_tbl;			//!< 親用のオブジェクトテーブル
	public TortezaTextBase			 m_text;				//!< 表示用ムービー名
	public GameObject			 m_pre;					//!< 表示用プレファブ
	/// <summary>
	/// Only indices 0 and 1 are used, for the watch and back buttons, in both this table and the
	/// object table below.
	/// </summary>
	public CguiBtnBase[]		 m_btn_base_tbl;		//!< ボタンのクラステーブル
	public GameObject[]			 m_btn_base_obj_tbl;	//!< ボタンのオブジェクトテーブル
	
	//====================================================================
	//@brief		プライベート変数
	//====================================================================
	GameObject[]	 m_exp_obj_tbl;
	TortezaBackExpBuy[]	 m_exp_scr_tbl;
	bool			 m_is_open;							//!< 開いているかどうか
	/// <summary>
	/// Close sets this flag and Update clears it, so m_is_open stays true while the closing
	/// animation runs.
	/// </summary>
	bool			 m_close_req_flg;					//!< 閉じるリクエスト
	
	//====================================================================
	///@brief		初期化
	//====================================================================
	public void Init() {
		// チェックマークの生成
		m_exp_obj_tbl = new GameObject[C_OBJ_NUM];
		m_exp_scr_tbl = new TortezaBackExpBuy[C_OBJ_NUM];
		for( int i = 0; i < C_OBJ_NUM; ++i ) {
			//----オブジェクト生成
			m_exp_obj_tbl[ i ] = Instantiate( m_pre ) as GameObject;
			//----親の設定
			m_exp_obj_tbl[ i ].transform.parent        = m_parent_tbl[ i ].transform;
			// Resetting position and scale after reparenting places each marker at its slot's
			// origin at unit scale, whatever transform the prefab had.
			m_exp_obj_tbl[ i ].transform.localPosition = Vector3.zero;
			m_exp_obj_tbl[ i ].transform.localScale    = Vector3.one;
			//----レベルマーク設定
			m_exp_scr_tbl[ i ] = m_exp_obj_tbl[ i ].GetComponent< TortezaBackExpBuy >();
			// Each marker starts with its slot index as the view number and a value of 0.
			// SetExpValue can change both later.
			m_exp_scr_tbl[ i ].SetViewNo( i );
			m_exp_scr_tbl[ i ].SetExpValue( 0 );
		}
		//----テキストの表示位置調整
		m_text.SetCanvasParentFalse( true );
		m_is_open         = false;
		m_close_req_flg   = false;
	}
	//====================================================================
	///@brief		マークのレベル設定
	//====================================================================
	public void		SetExpValue( int no, int view_no, int val ) {
		// no must be 0 to 5, and Init must have run, since the table is created there.
		m_exp_scr_tbl[ no ].SetViewNo( view_no );
		m_exp_scr_tbl[ no ].SetExpValue( val );
	}
	//====================================================================
	///@brief		マークの数設定
	//====================================================================
	public void		SetExpNum( int num ) {
		// インデックス検索テーブル
		float[] pos_tbl = new float[] { 
			 310.0f		// 0
			,180.0f		// 1
			,144.0f		// 2
			,108.0f		// 3
			,72.0f		// 4
			,36.0f		// 5
			, 0.0f		// 6
		};
		// インデックスの計算
		int idx;
		// Clamping keeps idx in 0..6 to match the table's seven entries. Negative counts become 0,
		// counts above six become 6, and 3 stays 3.
		if( num < 0 ) {
			idx = 0;
		} else if( num > C_OBJ_NUM ) {
			idx = 6;
		}else {
			idx = num;
		}
		//----本体の位置をずらす
		Vector3 pos = transform.localPosition;
		// For num 3, pos_tbl gives 108. The panel then moves to y -108, both buttons to 78 and the
		// second fade object to 108. More markers give a smaller offset.
		pos.y = -pos_tbl[ idx ];
		transform.localPosition = pos;
		//----オブジェクト郡を隠す
		for( int i = 0; i < C_OBJ_NUM; ++i ) {
			pos                     = m_exp_obj_tbl[ i ].transform.localPosition;
			// Every marker is placed at y -40 inside its own slot, whether or not it is shown
			// afterwards.
			pos.y                   = -40.0f;
			m_exp_obj_tbl[ i ].transform.localPosition = pos;
		}
		//----ボタンの表示調整
		pos   						= m_btn_base_obj_tbl[ 0 ].transform.localPosition;
		pos.y						= pos_tbl[ idx ] - 30.0f;
		m_btn_base_obj_tbl[ 0 ].transform.localPosition = pos;
		pos   						= m_btn_base_obj_tbl[ 1 ].transform.localPosition;
		pos.y						= pos_tbl[ idx ] - 30.0f;
		m_btn_base_obj_tbl[ 1 ].transform.localPosition = pos;
		//----フェードの位置をずらす
		pos                       = m_fade_obj2.transform.localPosition;
		pos.y                     = pos_tbl[ idx ];
		m_fade_obj2.transform.localPosition = pos;
		//----上から順に表示する
		for( int i = 0; i < idx; ++i ) {
			m_exp_obj_tbl[ i ].SetActive( true );
		}
		for( int i = idx; i < C_OBJ_NUM; ++i ) {
			m_exp_obj_tbl[ i ].SetActive( false );
		}
	}
	//====================================================================
	///@brief		ムービーに紐付いたレベルを表示する
	//====================================================================
	public void		SetMovieValue( int val, string text ) {
		// The text is the movie name, then the first text-table entry, then val, then the second
		// entry, with no separators added.
		m_text.SetText( text + fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.kounyu_kakunin_1 ) + val.ToString() + fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.kounyu_kakunin_2 ) );
	}
	//====================================================================
	///@brief		更新
	//====================================================================
	void Update() {
		// 閉じるリクエストがあってアニメーションが終われば閉じる
		if( m_close_req_flg && !m_in_out.IsPlaying() ) {
			// The close finishes only after m_in_out has stopped playing, so the panel counts as
			// open until its hide animation ends.
			m_close_req_flg   = false;
			m_is_open         = false;
			m_fade_obj.SetActive( false );
		}
	}
	//====================================================================
	///@brief		表示
	//====================================================================
	public void Open() {
		// Clearing the close flag here cancels a Close that is still waiting for Update.
		m_in_out.Play();
		m_fade_ae.Play();
		m_btn_base_tbl[ 0 ].Open();
		m_btn_base_tbl[ 1 ].Open();
		m_fade_obj.SetActive( true );
		m_is_open         = true;
		m_close_req_flg   = false;
	}
	//====================================================================
	///@brief		消去
	//====================================================================
	public void Close() {
		m_in_out.ReversePlay();
		m_fade_ae.ReversePlay();
		// The fade object is hidden at once rather than after the animation, but the open flag
		// waits for Update.
		m_fade_obj.SetActive( false );
		m_close_req_flg   = true;
	}
	//====================================================================
	///@brief		開いているかどうか
	//====================================================================
	public bool IsOpen() {
		return m_is_open;
	}
	//====================================================================
}
