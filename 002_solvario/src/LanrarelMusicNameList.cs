/*
 * Builds a scrolling list of music buttons and reports which entry was touched. Init creates one
 * button per parent and hands them to TortezaScroll; SetData and SetAudio must also be called
 * before Open, ObjUpdate or Calc, which read the music list and play sounds. Each frame Calc
 * advances the scroll, refills button content when the scroll point changes, runs button logic or
 * closes balloons while scrolling, and records a touched slot. GetTouchMusicId turns that slot
 * into a list position and clears it. The last button slot is kept for the entry just above the
 * scroll point.
 */
using UnityEngine;
using System.Collections.Generic;
using prironor.ae;
using prironor.audio;

/// <summary>
/// 楽曲一覧画面
/// </summary>

public class LanrarelMusicNameList : MonoBehaviour {
	
	//--- [インスペクタから参照]
	public CguiBase m_in_out;					//!< In-Out画像
	public CguiBase m_scroll_gui;				//!< スクロールの画像の親
	public CguiBase m_banner_gui;				//!< バナー用の画像親
	public GameObject m_btn_pre;				//!< 楽曲ボタンプレハブ
	public GameObject[] m_parent;				//!< ボタンの親
	public TortezaScroll m_scroll_obj;				//!< スクロール管理
	public SpriteRenderer m_banner_sprite;		//!< バナー画像用の画像
	
	//--- [非公開]
	private GameObject[] m_btn_obj_tbl;				//!< 本画面内で使用しているボタンのオブジェクトテーブル
	private CguiBtnBase[] m_btn_gui_tbl;			//!< ボタンの表示制御
	private LanrarelMusicNameButton[] m_music_btn_tbl;   //!< ボタンのゲームオブジェクト参照変数
	private TortezaButtonBase[] m_btn_base_tbl;			//!< ボタンのゲームオブジェクト参照変数

	/// <summary>
	/// -1 means no touch was recorded; otherwise it holds the slot number reported by
	/// TortezaButtonBase.
	/// </summary>
	private int m_push_id;						//!< タッチされたボタンの楽曲アイテムNoを格納
	
	private BelvevexAudioManager m_audio_manager;	//!< オーディオマネージャー参照
	private TortezaAudioClipTbl m_audio_clip_tbl;	//!< オーディオのクリップを参照するテーブルの参照
	/// <summary>
	/// サーバーから取得した楽曲の情報
	/// </summary>
	private List<qualanex.entity.Music> m_music_list;
	/// <summary>
	/// サーバーから取得した動画の情報
	/// </summary>
	private List<qualanex.entity.Movie> m_movie_list;
	
	private TortezaCardList m_title_tex_list;		//!< 楽曲タイトルの画像テーブル
	
	/// <summary>
	/// Only references are stored; the lists are read later by Open, ObjUpdate, Calc and
	/// GetTouchMusicId.
	/// </summary>
	public void SetData( List<qualanex.entity.Music> music_list, List<qualanex.entity.Movie> movie_list ){
		m_music_list = music_list;
		m_movie_list = movie_list;
	}

	/// <summary>
	/// 電源ONから１回だけ呼ばれる初期化処理
	/// </summary>
	public void Init (){

		m_btn_obj_tbl = new GameObject[ m_parent.Length ];	// ボタンのオブジェクト分テーブルを作成
		m_btn_gui_tbl = new CguiBtnBase[ m_parent.Length ];	// ボタンの親の制御スクリプト参照
		m_music_btn_tbl = new LanrarelMusicNameButton[ m_parent.Length ];
		m_btn_base_tbl = new TortezaButtonBase[ m_parent.Length ];
		
		//--- ボタンオブジェクトの作成と参照
		for ( int i = 0; i < m_parent.Length; i++ ){

			// ボタンオブジェクトを作成
			m_btn_obj_tbl[ i ] = Instantiate( m_btn_pre );
			m_btn_obj_tbl[ i ].transform.parent = m_parent[i].transform;
			m_btn_obj_tbl[ i ].transform.localPosition = Vector3.zero;
			m_btn_obj_tbl[ i ].transform.localScale = Vector3.one;

			// ボタンの制御用スクリプトを参照
			m_btn_gui_tbl[ i ] = m_btn_obj_tbl[ i ].GetComponent< CguiBtnBase >();
			m_music_btn_tbl[ i ] = m_btn_obj_tbl[ i ].GetComponent< LanrarelMusicNameButton >();
			m_music_btn_tbl[ i ].Init();
			m_btn_base_tbl[ i ] = m_btn_obj_tbl[ i ].GetComponent< TortezaButtonBase >();
			// Each button reports its own slot index, which TouchBtnCalc and GetTouchMusicId turn
			// back into a list position using the scroll point.
			m_btn_base_tbl[ i ].SetButtonNo( i );
		}
		//--- スクロール管理にボタンオブジェクトの参照を渡す
		m_scroll_obj.m_move_obj_tbl = m_btn_obj_tbl;

		//--- テーブル初期化
		m_title_tex_list = TortezaCardListAsset.GetMusicTitleList();
		
		m_push_id = -1;
	}
	//-----------------------------------------------------------
	/// <summary>
	/// ザ・更新処理
	/// </summary>
	public void ObjUpdate(){
		// Repeats Open's scroll reset and button refill without playing the open animations.
		m_scroll_obj.SetMaxNum( m_music_list.Count );
		m_scroll_obj.InitScrollSet( 0 );
		BtnUpdate();
		
		for ( int i = 0; i < m_music_btn_tbl.Length; i++ ){
			m_music_btn_tbl[ i ].BalloonTimerInit();
		}
	}
	//-----------------------------------------------------------
	/// <summary>
	/// Menuのオブジェクト開く
	/// </summary>
	public void Open(){
		for ( int i = 0; i < m_btn_gui_tbl.Length; i++ ){
			m_btn_gui_tbl[ i ].Open();
		}
		m_scroll_obj.SetMaxNum( m_music_list.Count );
		m_scroll_obj.InitScrollSet( 0 );
		BtnUpdate();
		m_in_out.Open();
		m_scroll_gui.Open();
		m_banner_gui.Open();
		for ( int i = 0; i < m_music_btn_tbl.Length; i++ ){
			m_music_btn_tbl[ i ].BalloonTimerInit();
		}
	}
	
	//-----------------------------------------------------------
	/// <summary>
	/// Menuのオブジェクト閉じる
	/// </summary>
	public void Close(){
		// Balloons are closed and then deactivated before the panels start their close animations.
		AllBalloonClose();
		for ( int i = 0; i < m_music_btn_tbl.Length; i++ ){
			m_music_btn_tbl[ i ].SetBalloonActive( false );
		}
		m_in_out.Close();
		m_scroll_gui.Close();
		m_banner_gui.Close();
	}
	//-----------------------------------------------------------
	/// <summary>
	/// 自身のオブジェクトの閉じるエフェクト中かどうか
	/// </summary>
	public bool IsClosePlay(){
		return m_in_out.IsClosePlaying() ;
	}
	public bool IsClose(){
		// A state of 0 counts as closed; any other value does not.
		if ( ( int ) m_in_out.state == 0 ){
			return true;
		}
		return false;
	}

	/// <summary>
	/// 演算処理全般
	/// </summary>
	public void Calc(){
		//--- スクロールの演算
		m_scroll_obj.Calc();
		// Buttons are refilled only on frames where the scroll point changed, not every frame.
		if ( m_scroll_obj.GetScrollChangeFlg() ){
			BtnUpdate();
		}
		// While the list is scrolling, per-button logic is skipped and any open balloons are
		// closed.
		if ( !m_scroll_obj.GetScrollFlg() ){
			AllBtnCalc();
		} else {
			AllBalloonClose();
		}
		//--- ボタンの演算
		TouchBtnCalc();
	}

	/// <summary>
	/// 楽曲リストからボタンにデータを入れ込む
	/// </summary>
	private void BtnUpdate(){
		// Slots 0 to Length-2 show entry sp+i, and slots beyond the list end keep their previous
		// content. The last slot shows entry sp-1 only when sp is above 0. Example with 6 buttons,
		// 10 entries and sp 3: slots 0 to 4 show entries 3 to 7 and slot 5 shows entry 2.
		int sp = m_scroll_obj.GetScrollPoint();
		int music_id = 0;
		
		for( int i = 0; i < m_music_btn_tbl.Length-1; i++ ){
			if ( i + sp < m_music_list.Count ){
				music_id = m_music_list[ i + sp ].id;
				SetMusicBtn( i, music_id );
			}
		}
		
		if ( sp > 0 ){
			music_id = m_music_list[ sp-1 ].id;
			SetMusicBtn( m_music_btn_tbl.Length-1, music_id );
		}
	}
	
	private void SetMusicBtn( int no, int music_id ){
		
		// The title sprite is looked up by the music id, not by the list position.
		m_music_btn_tbl[ no ].SetMusicText( m_title_tex_list.GetIdToSprite( music_id ) );
		
		// この楽曲に紐づくMovieを探す
		List<qualanex.entity.Movie> musicList
			= this.m_movie_list.FindAll(i => i.musicId == music_id);

		var now = System.DateTime.Now;

		bool specialViewFlg = false;
		bool newViewFlg = false;
		bool limitedViewFlg = false;

		if ( musicList != null ){
			//--- orderNoを昇順でsort

			musicList.Sort( (a, b) => a.orderNo - b.orderNo );			
			//--- 期間チェック
			for( int i = 0; i < musicList.Count; i++ ){
				// Each flag becomes true when now lies inside the matching window of any movie for
				// this music, both ends inclusive; nothing resets a flag inside the loop.
				if ( now.CompareTo( musicList[i].specialViewStartDate ) >= 0 &&
					 now.CompareTo( musicList[i].specialViewEndDate ) <= 0) {
					specialViewFlg = true;
				}
				if ( now.CompareTo( musicList[i].newViewStartDate ) >= 0 &&
					 now.CompareTo( musicList[i].newViewEndDate ) <= 0) {
					newViewFlg = true;
				}
				if ( now.CompareTo( musicList[i].limitedViewStartDate ) >= 0 &&
					 now.CompareTo( musicList[i].limitedViewEndDate ) <= 0) {
					limitedViewFlg = true;
				}
			}//--- for i
		}
		m_music_btn_tbl[ no ].SetBalloonFlag( specialViewFlg, newViewFlg, limitedViewFlg );
	}
	//-----------------------------------------------------------
	/// <summary>
	/// 開いている吹き出しを全て閉じる
	/// </summary>
	private void AllBalloonClose(){
		for ( int i = 0; i < m_music_btn_tbl.Length; i++ ){
			if ( m_music_btn_tbl[ i ].IsBalloonOpne() ){
				m_music_btn_tbl[ i ].BalloonClose();
			}
		}
	}
	//-----------------------------------------------------------
	private void AllBtnCalc(){
		for ( int i = 0; i < m_music_btn_tbl.Length; i++ ){
			m_music_btn_tbl[ i ].BtnCalc();
		}
	}
	//-----------------------------------------------------------
	/// <summary>
	/// タッチを検知したらスクリプトから捕まえてきて、タッチと検知しているのはどのボタンか探す
	/// </summary>
	private void TouchBtnCalc(){
		//--- タッチ情報をもっているかどうかのステータスを取る
		//--- 楽曲ボタンを調べてタッチしていたら通知
		for ( int i = 0; i < m_btn_base_tbl.Length; i++ ){
			// The first touched slot in slot order wins. Any frame without a touch resets
			// m_push_id to -1, so a touch can only be read until the next Calc.
			int no = m_btn_base_tbl[ i ].GetButtonNo();
			if ( no >= 0 ){
				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip
										( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
				m_push_id = no;
				return;
			}
		}
		m_push_id = -1;
	}
	/// <summary>
	/// タッチされたボタンの楽曲アイテムNoを返す
	/// </summary>
	public int GetTouchMusicId(){
		int item_no = -1;			//!< 演算用の変数
		// The result is a position in m_music_list: slot k maps to sp+k and the last slot to sp-1,
		// giving -1 when nothing was touched or the position is out of range. Example with 6
		// buttons and sp 3: slot 2 returns 5 and slot 5 returns 2.
		if ( m_push_id != -1 ){
			// A push id equal to the last button number is handled as the extra button above the top,
			// mapping to index sp-1.
			if ( m_push_id == m_btn_base_tbl.Length - 1 ){
				if ( m_scroll_obj.GetScrollPoint() - 1 > -1 ){
					item_no = m_music_list[ m_scroll_obj.GetScrollPoint() - 1 ].id;
					item_no = m_scroll_obj.GetScrollPoint() -1 ;

				}
			} else if ( m_scroll_obj.GetScrollPoint() + m_push_id < m_music_list.Count ){
					item_no = m_music_list[ m_scroll_obj.GetScrollPoint() + m_push_id ].id;
					item_no = m_scroll_obj.GetScrollPoint() + m_push_id;
			
			}
			// Reading clears the touch, so each touch is returned once.
			m_push_id = -1;
		}
		return item_no;
	}
	/// <summary>
	/// 共通サウンドの取得
	/// </summary>
	public void SetAudio( BelvevexAudioManager audio, TortezaAudioClipTbl clip_tbl ){
		// Must be set before Calc, whose touch handling plays the confirm sound through these.
		m_audio_manager = audio;
		m_audio_clip_tbl = clip_tbl;
	}
	
	public void SetBannerSprite( Sprite spr ){
		m_banner_sprite.sprite = spr;
	}
	
	public void SetBannerEnabled( bool flg ){
		m_banner_sprite.enabled = flg;
	}
}
