/*
 * Drives a scrolling list of live movies. Init builds one button per parent slot and gathers the
 * movies of events running now. Open loads the movie, user and venue lists and fills the buttons.
 * After that, Calc is called each frame: it scrolls, refreshes the buttons whose slot changed,
 * reads taps, and raises buy or download dialogs. The owning flow supplies the asset loader,
 * dialog manager and audio beforehand, then reads GetEndFlg, GetNextFlow and GetDetailBtn to
 * decide what follows.
 */
using UnityEngine;

public class TortezaLiveMovieList : MonoBehaviour
{
    //	外部設定用変数
    public CguiBase			m_in_out;
    /// <summary>
    /// Parent transforms for the buttons; the length of this array sets how many buttons Init
    /// creates.
    /// </summary>
    public GameObject[]		m_parent_tbl;
	public TortezaScroll		m_scroll_obj;
    public GameObject		m_btn_pre;

    /// <summary>
    /// Thumbnail sprites looked up by movie id; id 0 is the fallback image.
    /// </summary>
    private TortezaCardList m_movie_samuneiru_list;

    //	ボタンオブジェクト配列
    private int				m_len;
    private GameObject[]	m_btn_obj_tbl;
    private CguiBtnBase[]	m_btn_base_tbl;
	/// <summary>
	/// The TortezaLiveMovieBtn component of each button, in the same order as m_btn_obj_tbl.
	/// </summary>
	private TortezaLiveMovieBtn[]	m_btn_scr_tbl;
	//	取得したユーザー情報
	private qualanex.response.AreaResponse	m_area_response;
	//	取得したライブ情報
	private System.Collections.Generic.List<qualanex.entity.Movie>		m_movie_tbl_list;
	//	取得したライブ会場一覧
	private System.Collections.Generic.List<qualanex.entity.LivePlace>	m_live_list;
	//	ユーザーのムービーリスト
	private System.Collections.Generic.List<qualanex.entity.UserMovie>	m_user_movie_list;

	/// <summary>
	/// Used only to check whether a movie's .dat file already exists locally.
	/// </summary>
	private TortezaAssetLoader		m_asset_loader;
	private	TortezaDialogManager		m_dialog_manager;


	//	タッチしたボタン番号
	private int	m_touch_btn_no;
    //	オブジェクトを出す待ち
    private bool m_end_wait;
    //	終了フラグ
    private bool m_end_flg;

	//	ダイアログ表示時の流れ
	private enum eDialogFlow
	{
		none,
		//	購入するダイアログの選択待ち
		movie_buy_dialog_wait,
		//	ダウンロードするダイアログの選択待ち
		movie_download_dialog_wait,
	};

	/// <summary>
	/// Holds an eDialogFlow value; while it is not none, Calc only polls the open dialog.
	/// </summary>
	private int	m_dialog_flow;

	public enum eNextFlow
	{
		none,
		next_buy,
		next_download,
	};
	/// <summary>
	/// Holds an eNextFlow value that the owning flow reads through GetNextFlow once a dialog is
	/// confirmed.
	/// </summary>
	private	int	m_next_flow;

	/// <summary>
	/// When true, Calc skips the scroll input step.
	/// </summary>
	private bool m_scroll_stop;

	/// <summary>
	/// When true, Open narrows the movie list for the tutorial.
	/// </summary>
	private	bool	m_tutorial_calc_flg;

	private	prironor.audio.BelvevexAudioManager	m_audio_manager;
	private	TortezaAudioClipTbl				m_audio_clip_tbl;

	//	ボタンに仕込んだIDのミラーリング
	private int[]	m_btn_id_tbl;

	//	開催中イベントのムービーリスト
	private System.Collections.Generic.List<qualanex.entity.EventMovie>	m_eve_movie_list;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        //	配列用意
        m_len					= m_parent_tbl.Length;
        m_btn_obj_tbl			= new GameObject[ m_len ];
		// The scroll object moves these same button objects, so its table must be filled in the
		// same order as m_btn_obj_tbl.
		m_scroll_obj.m_move_obj_tbl	= new GameObject[ m_len ];
		m_btn_scr_tbl			= new TortezaLiveMovieBtn[ m_len ];
        m_btn_base_tbl			= new CguiBtnBase[ m_len ];

        m_btn_id_tbl = new int[ m_len ];

		//	ボタンの初期設定
        for(int i=0;i < m_len;++i){
            // Each button is cloned from the prefab and placed at the origin of its parent slot.
            m_btn_obj_tbl[ i ] = Instantiate( m_btn_pre );
            m_btn_obj_tbl[ i ].transform.parent = m_parent_tbl[ i ].transform;
            m_btn_obj_tbl[ i ].transform.localPosition = Vector3.zero;
			m_scroll_obj.m_move_obj_tbl[ i ] = m_btn_obj_tbl[ i ];
            m_btn_scr_tbl[ i ] = m_btn_obj_tbl[ i ].GetComponent< TortezaLiveMovieBtn >();
            m_btn_base_tbl[ i ] = m_btn_obj_tbl[ i ].GetComponent< CguiBtnBase >();
        }
        //	スクロールの無効フラグ初期化
        m_tutorial_calc_flg		= false;
		m_scroll_stop = false;

		//	テーブル作成
		m_movie_samuneiru_list = TortezaCardListAsset.GetMovieThumbnailList();

		//	開催期間中のイベントムービーを集める
		m_eve_movie_list = new System.Collections.Generic.List<qualanex.entity.EventMovie>();
		// An event counts only if the current local time lies between its start and end dates,
		// both ends included. All movies of each matching event are appended, so a movie may
		// appear more than once.
		if( ( TortezaMenuData.GetEventListResponse() != null ) && ( TortezaMenuData.GetEventListResponse().eventList != null ) ){
			System.DateTime now = System.DateTime.Now;
			for(int i=0;i < TortezaMenuData.GetEventListResponse().eventList.Count;++i){
				qualanex.entity.Event eve = TortezaMenuData.GetEventListResponse().eventList[ i ];
				if( ( now.CompareTo( eve.endEventDate ) <= 0 ) && ( now.CompareTo( eve.startEventDate ) >= 0 ) ){
					m_eve_movie_list.AddRange( eve.eventMovieList );
				}
			}
		}
    }
    /// <summary>
    /// 開く
    /// </summary>
    public void Open()
    {
		// Must run after Init, because it relies on the arrays, the thumbnail list and the event
		// movie list built there.
		m_area_response		= TortezaMenuData.GetLiveAreaResponseList();
		m_user_movie_list	= m_area_response.userMovieList;
		m_movie_tbl_list	= TortezaFlowLive.MovieSortCalc( TortezaMenuData.LiveMusicId );

		//	チュートリアルの時は
		if( m_tutorial_calc_flg == true ){
			System.Collections.Generic.List<qualanex.entity.Movie> temp_new_list = new System.Collections.Generic.List<qualanex.entity.Movie>();
			if( m_user_movie_list.Count > 0 ){
				qualanex.entity.Movie temp = m_movie_tbl_list.Find(
					delegate( qualanex.entity.Movie i ){
						return i.id == m_user_movie_list[ 0 ].movieId;
					}
				);
				if( temp != null ){
					temp_new_list.Add( temp );
				}
				m_movie_tbl_list = temp_new_list;
			}
		}
		m_live_list			= TortezaMenuData.GetLivePlaceList();

        //	ボタンを開く
        for( int i = 0 ; i < m_len ; ++i ){
            m_btn_base_tbl[ i ].Open();
        }
		//	スクロールの初期設定
        m_scroll_obj.m_max_pos_num = m_movie_tbl_list.Count;
        m_scroll_obj.InitScrollSet( TortezaMenuData.LiveAllMoviePos );
        m_scroll_obj.ResetScroll();
        //	ボタンの更新
        ButtonUpdate();
		SpecialUpdate();

        //	枠を開く
        m_in_out.Open();

        //	フローの初期化
        m_touch_btn_no	= 0;
        m_end_wait		= false;
		m_end_flg		= false;

		//	ダイアログフローのリセットする
		m_dialog_flow = 0;
		//	ダイアログの流れ待ち初期化
		m_next_flow = ( int )eNextFlow.none;
    }
    /// <summary>
    /// 閉じる
    /// </summary>
    public void Close()
    {
        //	スクロール位置保存
        if( m_end_wait == false ){
            TortezaMenuData.LiveAllMoviePos = m_scroll_obj.GetScrollPoint();
        }
        //	枠を閉じる
        m_in_out.Close();
    }
    /// <summary>
    /// 毎フレーム計算
    /// </summary>
    public void Calc()
    {
		// The dialog states are checked before anything else, so scrolling and tapping stay paused
		// while a dialog is up.
		if( m_dialog_flow == ( int )eDialogFlow.none ){
			//	コールバック中は
			if( m_end_wait == true ){
				// After a tap, the list waits until the touched button's animation finishes and
				// then raises m_end_flg for the owning flow.
				if( m_btn_base_tbl[ m_touch_btn_no ].IsFixAnim() == false ){
					m_end_flg = true;
				}
				return;
			}
			//	スクロールの入力待ち
			if( m_scroll_stop == false ) m_scroll_obj.Calc();
			//	スクロールが動いていたら
			if( m_scroll_obj.GetScrollFlg() == true ){
				//	リセット待ちのボードは戻す
				for(int i=0;i < m_btn_scr_tbl.Length;++i){
					if( m_btn_scr_tbl[ i ].GetTouchSpecial() == true ){
						m_btn_scr_tbl[ i ].ResetTouchSpecial();
						m_btn_scr_tbl[ i ].CloseBoard();
					}
				}
			}
			//	表示位置が変更されていたら
			if( m_scroll_obj.GetScrollChangeFlg() == true ){
				//	ボタンを更新する
				ButtonUpdate();
			}
			//	会場持ち込みの効果を持っていたら
			SpecialUpdate();
			//	ボタンの入力待ち
			int touch = ButtonTouchCheck();
			//	ボタンが押されていたら
			if( touch >= 0 ){
				//	スクロール位置保存
				TortezaMenuData.LiveAllMoviePos = touch;
				//	終了待ち
				m_end_wait = true;
			}
		}else if( m_dialog_flow == ( int )eDialogFlow.movie_buy_dialog_wait ){
			//	ダイアログが閉じていたら
			if( m_dialog_manager.IsClose() == true ){
				//	ダイアログタッチ結果を受け取る
				if( m_dialog_manager.GetTouchResult() == 0 ){
					m_next_flow = ( int )eNextFlow.next_buy;
				}else{
					//	ダイアログフローを戻す
					m_dialog_flow = ( int )eDialogFlow.none;
					//	終了待ち解除
					m_end_wait = false;
				}
				//	ダイアログを消す
				m_dialog_manager.DestroyDialog();
			}
		}else if( m_dialog_flow == ( int )eDialogFlow.movie_download_dialog_wait ){
			//	ダイアログが閉じていたら
			if( m_dialog_manager.IsClose() == true ){
				//	ダイアログタッチ結果を受け取る
				if( m_dialog_manager.GetTouchResult() == 0 ){
					m_next_flow = ( int )eNextFlow.next_download;
				}else{
					//	ダイアログフローを戻す
					m_dialog_flow = ( int )eDialogFlow.none;
					//	終了待ち解除
					m_end_wait = false;
				}
				//	ダイアログを消す
				m_dialog_manager.DestroyDialog();
			}
		}
	}
	//	フロー用アクセッサ
	public bool GetEndFlg()
	{
		return m_end_flg;
	}
	public void SetAssetLoader( TortezaAssetLoader obj )
	{
		m_asset_loader = obj;
	}
    /// <summary>
    /// ボタンの更新
    /// </summary>
    public void ButtonUpdate()
    {
        //	変数宣言
        int num , no;
		int	pos = m_scroll_obj.GetScrollPoint();
		int len_m = m_len - 1;

        //	全ボタンの更新
        for(int i = 0;i < m_len;++i){
			if( i == len_m ){
				if( pos > 0 ){
					no = pos - 1;
				}else{
					no = 0;
				}
			}else{
				no = i + pos;
			}
			num		= no;
            //	ボタンのIDをセット
            //	表示処理を通過したら有効ボタン、通過しなかったら無効ボタン
            if( ( no < m_scroll_obj.m_max_pos_num ) && ( no < m_movie_tbl_list.Count ) ){
                m_btn_obj_tbl[ i ].SetActive( true );
                m_btn_scr_tbl[ i ].SetId( num );
                m_btn_scr_tbl[ i ].SetSpecial( -1 );
                m_btn_scr_tbl[ i ].Open();
                SetMovieText( i , num );
            }else{
                m_btn_obj_tbl[ i ].SetActive( false );
            }
        }
    }

	/// <summary>
	/// 特殊エフェクトの更新
	/// </summary>
	public void SpecialUpdate()
	{
		//	変数宣言
		int num , no;
		int	pos = m_scroll_obj.GetScrollPoint();
		int len_m = m_len - 1;

		//	全ボタンの更新
		for(int i = 0;i < m_len;++i){
			if( i == len_m ){
				if( pos > 0 ){
					no = pos - 1;
				}else{
					no = 0;
				}
			}else{
				no = i + pos;
			}
			num		= no;
			//	表示対象のボタンだけ更新
			if( ( no < m_scroll_obj.m_max_pos_num ) && ( no < m_movie_tbl_list.Count ) ){
				//	会場持ち込み絡みイベントだけのボタン更新
				SetBtnEventTime( i , num );
			}
		}
	}
    /// <summary>
    /// ムービーのテキスト読み込み
    /// </summary>
    /// <param name="no">ボタン番号</param>
    /// <param name="id">ムービーの配列番号</param>
    public void SetMovieText( int no , int id )
    {
		//	変数宣言
		int		koban;
		string	text;
		qualanex.entity.LivePlace	live_data;

		Sprite	temp;
		temp = null;

		//	選択したムービー取得
		//	表示に使っているのはムービー情報と場所に関係するもの
		qualanex.entity.Movie movie_data = m_movie_tbl_list[ id ];
		//	ムービーデータに基づいた会場データを取得
		live_data = m_live_list.Find(
			delegate( qualanex.entity.LivePlace i ){
				// The venue is matched by livePlaceId; its summary and name are shown further
				// down.
				return i.id == movie_data.livePlaceId;
			}
		);

		//	サムネイルの貼り付け
		temp = m_movie_samuneiru_list.GetIdToSprite( movie_data.id );
		//	保存用にIDを舐めておく
		m_btn_id_tbl[ no ] = movie_data.id;
		//	指定したIDのサムネイルがなかったら
		if( temp == null ){
			//	没画像を割り当てる
			temp = m_movie_samuneiru_list.GetIdToSprite( 0 );
		}
		m_btn_scr_tbl[ no ].SetSamuneSprite( temp );

		//	ムービータイプ別に飛び先を決める
		//	ムービータイプが0(無料の映像)の時
		if( movie_data.type == 0 ){
			//	ファイル名取得
			text = movie_data.movieFileName + ".dat";

			//	無料且つDLなしのパターン
			m_btn_scr_tbl[ no ].SetFreeFlg( true );
			if( m_asset_loader.ExistsCheck( text ) == false ){
				//	DLありのパネルを出す
				m_btn_scr_tbl[ no ].SetText( 1 , fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.kounyu_zumi ) );
				m_btn_scr_tbl[ no ].SetTextEnable( 9 , false );
				m_btn_scr_tbl[ no ].SetHaveFlg( false );
			}else{
				//	DLなしのパネルを出す
				m_btn_scr_tbl[ no ].SetText( 9 , fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.play_ok ) );
				m_btn_scr_tbl[ no ].SetTextEnable( 1 , false );
				m_btn_scr_tbl[ no ].SetHaveFlg( true );
			}
			
			// Free movies show a price of 0.
			koban = 0;
		}
		//	ムービータイプが1(課金の映像)の時
		else if( movie_data.type == 1 ){
	        //	変数宣言
			qualanex.entity.UserMovie		user_movie;
			user_movie = m_user_movie_list.Find(
				delegate( qualanex.entity.UserMovie i ){
					return i.movieId == movie_data.id;
				}
			);

			//	無料フラグOFF
			m_btn_scr_tbl[ no ].SetFreeFlg( false );

			//	所持していないパターン
			if( user_movie == null ){
				//	🍳ボタンを表示
				m_btn_scr_tbl[ no ].SetText( 9 , fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.toll_movie ) );
				m_btn_scr_tbl[ no ].SetTextEnable( 1 , false );
				koban = movie_data.goldPrice;
				//	購入フラグOFF
				m_btn_scr_tbl[ no ].SetBuyFlg( false );
				//	所持していない
				m_btn_scr_tbl[ no ].SetHaveFlg( false );
			}
			//	所持しているパターン
			else{
				//	ファイル名取得
				text = movie_data.movieFileName + ".dat";

				//	ムービーの購入済み且つDLなし
				if( m_asset_loader.ExistsCheck( text ) == false ){
					//	DLありのパネルを出す
					m_btn_scr_tbl[ no ].SetText( 1 , fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.kounyu_zumi ) );
					m_btn_scr_tbl[ no ].SetTextEnable( 9 , false );
					m_btn_scr_tbl[ no ].SetHaveFlg( false );
				}
				//	ムービーの購入済み且つDLあり
				else{
					//	DLなしのパネルを出す
					m_btn_scr_tbl[ no ].SetText( 1 , fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.play_ok ) );
					m_btn_scr_tbl[ no ].SetTextEnable( 9 , false );
					m_btn_scr_tbl[ no ].SetHaveFlg( true );
				}


				//	残しておかないとコンパイルエラーがでる
				koban = 0;
				m_btn_scr_tbl[ no ].SetBuyFlg( true );

			}
		}
		else{
			//	字幕イベントボタンを表示
			m_btn_scr_tbl[ no ].SetText( 1 , fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.event_movie ) );
			m_btn_scr_tbl[ no ].SetTextEnable( 9 , false );
			koban = movie_data.goldPrice;

			//	購入不要フラグON
			m_btn_scr_tbl[ no ].SetBuyFlg( false );
			m_btn_scr_tbl[ no ].SetHaveFlg( true );
		}

		//	ムービー名表示
		m_btn_scr_tbl[ no ].SetText( 0 , movie_data.name );
		//	価格を表示
		m_btn_scr_tbl[ no ].SetKoban( koban );
		//	あらすじを表示
		m_btn_scr_tbl[ no ].SetText( 4 , live_data.summary );
		//	ライブ場所名
		m_btn_scr_tbl[ no ].SetText( 5 , live_data.name );
		//	アイコンを変える
		m_btn_scr_tbl[ no ].SetIcon( movie_data.element );
		m_btn_scr_tbl[ no ].m_obj_tbl[ 4 ].SetActive( true );

		//	イベント対象のムービーなら期間と効果を表示
		if( m_eve_movie_list.Count > 0 ){
			qualanex.entity.EventMovie	eve_movie;
			eve_movie = m_eve_movie_list.Find(
				delegate( qualanex.entity.EventMovie i ){
					return i.movieId == movie_data.id;
				}
			);
			if( eve_movie != null ){
				m_btn_scr_tbl[ no ].SetSpecial( 0 );
				m_btn_scr_tbl[ no ].m_obj_tbl[ 2 ].SetActive( true );
				string	eve_text = string.Empty;
				qualanex.entity.Event	eve_data;
				eve_data = TortezaMenuData.GetEventListResponse().eventList.Find(
					delegate( qualanex.entity.Event i ){
						return i.id == eve_movie.eventId;
					}
				);
				//	期間
				eve_text = fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.kikan_str1 )
					+ eve_data.startEventDate.Month + "/" + eve_data.startEventDate.Day
					+ fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.namisen )
					+ eve_data.endEventDate.Month + "/" + eve_data.endEventDate.Day
					+ fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.kikan_str2 );
				m_btn_scr_tbl[ no ].SetText( 6 , eve_text );
				//	効果
				switch ( eve_movie.value )
				{
				case 1:
					eve_text = fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.kouka_str1 ) + eve_movie.eventItemCorrect + fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.kouka_str2 );
					break;
				case 2:
					eve_text = talvanex.LanrarelTextTable.GetText( talvanex.eTextTblYt.event_movie_bing );
					break;
				default:
					eve_text = string.Empty;
					break;
				}
				m_btn_scr_tbl[ no ].SetText( 7 , eve_text );
				// Slot 8 gets a resume note only when the event movie has a resume time.
				// SpecialUpdate overwrites it every frame.
				if( eve_movie.resumeTime != 0 ){
					eve_text = fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.kouka_str3 );
				}else{
					eve_text = string.Empty;
				}
				m_btn_scr_tbl[ no ].SetText( 8 , eve_text );
			}else{
				m_btn_scr_tbl[ no ].m_obj_tbl[ 2 ].SetActive( false );
			}
		}else{
			m_btn_scr_tbl[ no ].m_obj_tbl[ 2 ].SetActive( false );
		}
    }

	/// <summary>
	/// ボタン入力チェック
	/// </summary>
	private int ButtonTouchCheck()
	{
		// Returns -1 when no button was clicked this frame. Only the first clicked button in table
		// order is handled, because of the break.
		int		tch = -1;
		int		id_save;

		//	ボタンの判定
		for(int i=0;i < m_len;++i){
			if( m_btn_scr_tbl[ i ].GetClick() >= 0 ){
				//	決定音
				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ) , false );
				id_save = m_btn_scr_tbl[ i ].GetId();
				tch = id_save;
				// The selected movie id is stored globally for every tap. The full movie data is
				// stored only when no dialog is needed.
				TortezaMenuData.LiveMovieId = m_movie_tbl_list[ id_save ].id;
				//	ダウンロード不要な映像の場合は
				if( m_btn_scr_tbl[ i ].GetHaveFlg() == true ){
					//	押したボタンを控える
					m_touch_btn_no = i;
					TortezaMenuData.LiveSelMovieData = m_movie_tbl_list[ id_save ];
				}
				else{
					//	購入した映像でダウンロード不要な物を決定した場合は、直接ムービー再生に向かうようにコールバックの流れを変える
					//	購入不要じゃなく、ダウンロード不要ならば購入の判定
					if( ( m_btn_scr_tbl[ i ].GetBuyFlg()  == false ) && ( m_btn_scr_tbl[ i ].GetFreeFlg() == false ) ){

						//	ダイアログの制御
						//	決定のみ
						m_dialog_manager.SetDialogType( ( int )TortezaDialogManager.eDialogType.only );
						// Both dialogs use the same layout and title and differ only in body text
						// and resulting flow state.
						m_dialog_manager.SetButtonType( ( int )TortezaDialogManager.eButtonType.yes_no );
						//	タイトル:購入の確認
						//	ボタンの左右
						//	左ボタン
						m_dialog_manager.SetTitle( ( int )TortezaDialogManager.eTitle.buy_win );
						m_dialog_manager.SetButtonTex( ( int )TortezaDialogManager.eButton.L , ( int )TortezaDialogManager.eTextTbl.yes );
						//	右ボタン
						m_dialog_manager.SetButtonTex( ( int )TortezaDialogManager.eButton.R , ( int )TortezaDialogManager.eTextTbl.no );
						//	テキスト
						m_dialog_manager.SetTextCanvasParentFalse( true );
						m_dialog_manager.SetText( fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.movie_buy_dialog ) );
						//	開く
						m_dialog_manager.Open();

						//	ダイアログの流れ出す
						m_dialog_flow = ( int )eDialogFlow.movie_buy_dialog_wait;
					}
					else{
						//	ダイアログの制御
						//	決定のみ
						m_dialog_manager.SetDialogType( ( int )TortezaDialogManager.eDialogType.only );
						m_dialog_manager.SetButtonType( ( int )TortezaDialogManager.eButtonType.yes_no );
						//	タイトル:購入の確認
						//	ボタンの左右
						//	左ボタン
						m_dialog_manager.SetTitle( ( int )TortezaDialogManager.eTitle.buy_win );
						m_dialog_manager.SetButtonTex( ( int )TortezaDialogManager.eButton.L , ( int )TortezaDialogManager.eTextTbl.yes );
						//	右ボタン
						m_dialog_manager.SetButtonTex( ( int )TortezaDialogManager.eButton.R , ( int )TortezaDialogManager.eTextTbl.no );
						//	テキスト
						m_dialog_manager.SetTextCanvasParentFalse( true );
						m_dialog_manager.SetText( fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.movie_download_dialog ) );
						//	開く
						m_dialog_manager.Open();

						//	ダイアログの流れ出す
						m_dialog_flow = ( int )eDialogFlow.movie_download_dialog_wait;
					}
				}
				break;
			}
		}
		//	返す
		return tch;
	}

	/// <summary>
	/// ダイアログのセット
	/// </summary>
	/// <param name="obj">Object.</param>
	public void SetDialogManager( TortezaDialogManager obj )
	{
		m_dialog_manager = obj;
	}
	/// <summary>
	/// ダイアログの流れ取得
	/// </summary>
	/// <returns>The next flow.</returns>
	public int GetNextFlow()
	{
		return m_next_flow;
	}
	/// <summary>
	/// ボタンの位置をZ座標だけ変更出来る
	/// </summary>
	/// <param name="no">No.</param>
	/// <param name="z_pos">Z position.</param>
	public void SetBtnPos( int no , float z_pos )
	{
		Vector3		temp_pos;
		temp_pos = new Vector3( 0.0f , 0.0f , z_pos );
		// Resets x and y to zero as well, since the whole local position is replaced.
		m_btn_obj_tbl[ no ].transform.localPosition = temp_pos;
	}
	public void SetScrollStop( bool flg )
	{
		m_scroll_stop = flg;
	}
	public void SetTutorialCalcFlg( bool flg )
	{
		m_tutorial_calc_flg = flg;
	}
	public void SetAudio( prironor.audio.BelvevexAudioManager audio_manager , TortezaAudioClipTbl audio_clip_tbl )
	{
		m_audio_manager		= audio_manager;
		m_audio_clip_tbl	= audio_clip_tbl;
	}

	/// <summary>
	/// Returns the movie id (not the list index) of the button in detail state, or -1 if none is.
	/// If several are in that state, the last one in table order wins.
	/// </summary>
	public int GetDetailBtn()
	{
		int id = -1;
		for(int i=0;i < m_len;++i){
			if( m_btn_scr_tbl[ i ].GetDetailState() == true ){
				id = m_btn_id_tbl[ i ];
			}
		}
		return id;
	}

	/// <summary>
	/// イベントムービーの再開時間表示
	/// </summary>
	/// <param name="no">ボタン番号</param>
	/// <param name="id">ムービーの配列番号</param>
	public void SetBtnEventTime( int no , int id )
	{
		//	選択したムービー取得
		qualanex.entity.Movie movie_data = m_movie_tbl_list[ id ];

		if( m_eve_movie_list.Count > 0 ){
			qualanex.entity.EventMovie	eve_movie;
			eve_movie = m_eve_movie_list.Find(
				delegate( qualanex.entity.EventMovie i ){
					return i.movieId == movie_data.id;
				}
			);
			if( eve_movie != null ){
				//	再開時間の指定がない時
				if( eve_movie.resumeTime == 0 ){
					m_btn_scr_tbl[ no ].SetText( 8 , string.Empty );
					return;
				}
				qualanex.entity.UserMovie	user_movie;
				user_movie = m_user_movie_list.Find(
					delegate( qualanex.entity.UserMovie i ){
						return i.movieId == movie_data.id;
					}
				);
				System.DateTime	now = System.DateTime.Now;
				System.DateTime	action_date = new System.DateTime( 2000 , 1 , 1 );
				if( user_movie != null ){
					action_date = user_movie.actionDate;
				}
				System.TimeSpan	span = now - action_date;
				//	再開時間を過ぎていたら
				if( eve_movie.resumeTime < span.TotalMilliseconds ){
					m_btn_scr_tbl[ no ].SetSpecial( 0 );
					m_btn_scr_tbl[ no ].m_sprite_list.m_sprite_change_list[ 3 ].SetSprite( 0 );
					string	eve_text = string.Empty;
					eve_text = fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.kouka_str3 );
					m_btn_scr_tbl[ no ].SetText( 8 , eve_text );
				}
				//	残り時間を表示
				else{
					// Both terms are cast to int, so partial minutes are dropped. This value also
					// becomes the button's special state.
					int rest_min = ( int )( eve_movie.resumeTime / 1000 / 60 ) - ( int )span.TotalMinutes;
					m_btn_scr_tbl[ no ].SetSpecial( rest_min );
					m_btn_scr_tbl[ no ].m_sprite_list.m_sprite_change_list[ 3 ].SetSprite( 1 );
					string	rest_text = string.Empty;
					rest_text = fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.kouka_str4 ) + rest_min + fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.minutes );
					m_btn_scr_tbl[ no ].SetText( 8 , rest_text );
				}
			}
		}
	}
}
