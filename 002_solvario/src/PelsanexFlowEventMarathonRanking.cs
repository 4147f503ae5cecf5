/*
 * Drives an event ranking screen. InAnimeStartCalc runs as a per-call state machine: it loads a
 * background texture, takes the event list held by TortezaMenuData, requests ranking entries
 * through m_connect and polls for the result. It then either fills the rank boards and opens the
 * GUI, or opens an error dialog whose type later picks the flow to return to. The received entries
 * sit in m_eve_res_item, sorted by rank, and board filling, player lookup, detail selection, the
 * update-time label and avatar capture all index into that list, so ResetScrollData must run
 * first. The rank type and requested rank come from TortezaMenuData in Init and are written back
 * there when the out animation starts.
 */
using UnityEngine;
using elreria;
using qualanex.entity;
using qualanex.response;


/// <summary>
/// Works with the boards, scroll object, connection, capture model and flow fields it inherits, and
/// overrides the base hooks to feed them event ranking entries.
/// </summary>
public class PelsanexFlowEventMarathonRanking : PelsanexRankingGuiBase
{
	/// <summary>
	/// ResetScrollData assigns the response's own list here and sorts it in place, so the
	/// response's list is reordered too; it stays unset until a ranking response succeeds.
	/// </summary>
	protected System.Collections.Generic.List<UserEventItem> m_eve_res_item;		// 全体キャラクランク格納用データ
	/// <summary>
	/// One step runs per call of InAnimeStartCalc. The success path runs 0, 1, 2, 4, 5, 8 and then
	/// 13; each error step opens a dialog and moves straight to eEnd.
	/// </summary>
	protected enum eConnectStat
	{
		eLoadBgTex_Start =	0,
		eLoadBgTex_Check =	1,
		
		eConnectEventList =	2,							// TOP画面で受け取ったイベント中リストを利用する
		eSuccess =			3,
		
		eRankResponse =		4,							// ランキング取得  
		eRankResponseWait = 5,							// ランキング取得  待ち
		
		eFreandRes =	 	6,							// フレンドリスト取得  
		eFreandResWait = 	7,							// フレンドリスト取得  待ち
		
		eEnd_Sucsee = 		8,
		eError_eventEnd = 	9,
		eError_fail = 		10,
		eError_fail_rank =  11,
		eError_fail_rank02 = 12,
		eEnd = 				13,
	}
	/// <summary>
	/// Init never assigns this, so a new instance starts at eLoadBgTex_Start, the enum's zero
	/// value.
	/// </summary>
	protected eConnectStat m_connect_stat ;

	public override void Init()											// 初期化
	{
		base.Init();
		
		m_mode_stat = eModeStatId.eModeStatWait;
		m_bg_sp = null;
		m_tex_load_flg = false;
		m_err_first_flg = false;
		m_err_type = 0;
		
		m_request_musicItem_id 	= TortezaMenuData.ScoreRankingMusicId;							// 最初の表示順位をセットする　曲ＩＤをリクエスト　データ通信に必要
		m_rank_type = TortezaMenuData.ScoreRankingType;											// ランキングタイプをリクエスト　	　		0.周囲の自分　1.全体　
		m_request_rank_no = TortezaMenuData.ScoreRankingRank;									// リクエストする順位	0.初回リクエスト
		
		m_request_rank_no_first = TortezaMenuData.ScoreRankingRank;								// 値最初に表示すめ順位へ更新
		m_rank_rank_max = TortezaMenuData.RankingMaxDisplay;
		m_rank_num_max = 20;
		
		m_request_rank_no_max = TortezaMenuData.RankingMaxDisplay;
		m_request_rank_no_max_arrow = TortezaMenuData.RankingMaxDisplay;
		
		// A stored rank at or past the display maximum restarts at the top; with a maximum of 100,
		// a stored 100 becomes 1 for both the request and the first shown rank.
		if( m_request_rank_no >= TortezaMenuData.RankingMaxDisplay){						// 初期値調整
			m_request_rank_no = 1;														// 1順位にする
			m_request_rank_no_first = 1;
		}
		
			// m_rank_type already holds the stored type, so only the shared value changes here;
			// OutAnimeStartCalc writes m_rank_type back when the screen leaves.
			TortezaMenuData.ScoreRankingType = 0;											// TOP側に表示する周囲ランクの順位のために0.周囲の自分を設定
		
		m_capture_flg = false;
		m_capture_use_ok = false;
		
		m_hit_detail_btn_no = 0;
	}
	
	
	//	フローイベント IN アニメイベント
	protected override void InAnimeStartCalc()							// IN アニメ開始
	{
		// Each branch does one step and sets the next state, so loading, request and wait are
		// spread over successive calls.
		if( m_connect_stat == eConnectStat.eLoadBgTex_Start ){
			m_main_menu.SetSubTitleNow( 79 ); 							// サブタイトル切り替え		NO.079
			
			LoadBgTexStart();											// 背景テクスチャ
			m_connect_stat = eConnectStat.eLoadBgTex_Check;
		}
		else if( m_connect_stat == eConnectStat.eLoadBgTex_Check ){
			// The state stays here while loading reports true; SetBG runs only after loading
			// reports false.
			if( LoadBgTexLoading() == false ){							// 読み込みチェック
				SetBG();
				m_connect_stat = eConnectStat.eConnectEventList;
			}
		}
		else if( m_connect_stat == eConnectStat.eConnectEventList ){	// TOP画面で受け取ったイベント中リストを利用する
			
			// No new request is sent. A null or empty list ends in eError_fail, which sets error
			// type 0.
			System.Collections.Generic.List<Event> eventList = TortezaMenuData.GetEventListResponse().eventList;
			if( eventList == null      ) 				{ Debug.Log("Commect Error !" ); m_connect_stat = eConnectStat.eError_fail;  }
			else if( eventList.Count <= 0 ) 				{ Debug.Log("Commect Error !" ); m_connect_stat = eConnectStat.eError_fail;  }
			else{
            		m_eventList = eventList;
					m_connect_stat = eConnectStat.eRankResponse;
			}
		}
		else if( m_connect_stat == eConnectStat.eRankResponse ){		// ランキング取得   			
			
			// The event end is checked before any request, so an ended event never sends a ranking
			// request.
			if( IsEventEnd() ) {
				m_connect_stat = eConnectStat.eError_eventEnd;
				return;
			}
			
			Debug.Log( "m_eventId : " + m_eventId );
			// Type 0 asks for the rows around the player, with 1 as the rank argument; every other
			// type asks for rows starting at m_request_rank_no.
			if( m_rank_type == 0 ){										// 周囲のランクをリクエスト
				m_connect.EventRankingItemResponse( m_eventId , eEventRankingType.AROUND , 1 );
			}
			else{														// リクエストする順位を上限の順位から表示する順位の半分を足して表示配列にする
				m_connect.EventRankingItemResponse( m_eventId , eEventRankingType.RANK , m_request_rank_no );
			}
			
			m_connect_stat = eConnectStat.eRankResponseWait;
            
		}
		else if( m_connect_stat == eConnectStat.eRankResponseWait ){	// ランキング取得  待ち
			// A negative result means the request is still running, zero means failure, and a
			// positive result goes on to check whether any entries arrived.
			int response =  m_connect.GetResponseResult();
			if( response < 0 )     {} 									// 通信中
			else if( response == 0 ) 						{ Debug.Log("Commect Error !" ); m_connect_stat = eConnectStat.eError_fail_rank; }
			else if( IsScrollDataChaeck() == false ) 		{ Debug.Log("Commect Success ! Ok Data !!" ); ResetScrollData(); 
															   m_model_capture.Init();
															   AvatarCaptuerOrder();
															   m_connect_stat = eConnectStat.eEnd_Sucsee;
			}
			else if( IsScrollDataChaeck() ) 				{ Debug.Log("Commect Success ! But ErrorData" );   
															   m_connect_stat = eConnectStat.eError_fail_rank02;
			}
		}
		else if( m_connect_stat == eConnectStat.eEnd_Sucsee ){
			int i;
			for( i = 0 ; i < m_in_out.Length ; i++ ){								// アウト設定
				m_in_out[i].Open();
			}
			for( i = 0 ; i < m_btn_gui.Length ; i++ ){
				m_btn_gui[i].Open();
			}
			for( i = 0 ; i < m_rank_board.Length ; i++ ){
				m_rank_board[i].DetailBtnOpen();
				m_rank_board[i].SetBtnEnableBoardMode( true );
			}
			// Both arrows are hidden first; only type 2 shows them again.
			ChangeArrowBtnVisible( false , false );
			if( m_rank_type == 2 ){														// 初回はサーチ時点の遷移するランク数をとる
				
				ChangeArrowBtnVisible( true , true );											// リミット表示を隠す

			}
			else if( m_rank_type == 0 ){												// フレンドの場合は
				// 表示数が１０以内
				// 表示数が１０以上　中心９＋２ ＋　Ａｖａｔａｒ位置調整
				int sta_pos = CheakPlayerIdx();											// プレイヤーのインデックスを返す
				int sta_pos_old = 0;
				if( m_rank_num <= m_scroll_obj.m_last_view_num ){						// 居場所表示の為の初期座標変更
					sta_pos = 0;
				}
				else if( sta_pos > ( m_rank_num - m_scroll_obj.m_last_view_num ))		// 上と下の最終地点は上下５人ずれる
				{
					sta_pos = ( m_rank_num - m_scroll_obj.m_last_view_num );
				}
				
				
				// This repositions the scroll that ResetScrollData set to 0, refills the boards
				// from the new start and resets their sprites; m_model_scroll_point then tells
				// SetAvatarSprite where to begin.
				m_scroll_obj.InitScrollSet( sta_pos );
				RankInfoChange( sta_pos );												// ボード配列にセット
				
				for( i = 0 ; i < m_rank_board.Length ; i++ ){							// ボード先のスプライトを落とす
					m_rank_board[i].m_sprite_render.sprite = m_avatar_dummy;
				}
				m_model_scroll_point = sta_pos;
			}
			ChangeCateBtnChange( m_rank_type , 1 );			// オープンで押した状態を入れておく
			UpdateTimeDraw();
			m_connect_stat = eConnectStat.eEnd;
		}
		else if( m_connect_stat == eConnectStat.eError_fail ){							// 曲チップデータ読み込み失敗		
			// m_err_type decides where ErrorBack goes: 0 and 2 lead to flow 10, and 1 leads to
			// flow 161.
			m_err_first_flg = true;
			m_err_type = 0;
			ErrorDialogOpen( PelsanexTextTable.GetText(0) ,0 );
			m_connect_stat = eConnectStat.eEnd;
		}
		else if( m_connect_stat == eConnectStat.eError_eventEnd ){						// イベント終了のデータ受信
			m_err_first_flg = true;
			m_err_type = 2;
			ErrorDialogOpen( PelsanexTextTable.GetText(1) ,0 );
			m_connect_stat = eConnectStat.eEnd;
		}
		else if( m_connect_stat == eConnectStat.eError_fail_rank ){						// ユーザーデータ読み込みチェック失敗
			m_err_first_flg = true;
			m_err_type = 1;
			ErrorDialogOpen( PelsanexTextTable.GetText(2) ,0 );
			m_connect_stat = eConnectStat.eEnd;
		}
		else if( m_connect_stat == eConnectStat.eError_fail_rank02 ){						// ユーザーデータ読み込みチェック失敗
			m_err_first_flg = true;
			m_err_type = 1;
			// InterimRankFlg picks one of two dialog texts for the empty-data case.
			if( TortezaMenuData.InterimRankFlg ){
				ErrorDialogOpen( PelsanexTextTable.GetText(4) ,0 );
			}
			else{
				ErrorDialogOpen( PelsanexTextTable.GetText(5) ,0 );
			}
			m_connect_stat = eConnectStat.eEnd;
		}
		else if( m_connect_stat == eConnectStat.eEnd ){									// 終了判定
			// The wipe-out is started only when auto-cancel is set and the wipe manager reports
			// play mode 0.
			if( m_wipe_auto_cancel_flg == true ){										// ワイプ自動キャンセルフラグが立っているか
				if( m_wipe_manager.GetPlayMode() == 0 ){									// ワイプ中
					m_wipe_manager.WipeOutPlay();											// ワイプアウト
				}
			}
			// The state stays at eEnd; setting m_mode to 2 is what moves the screen on.
			m_mode = 2;																	// フェードイン終わりへ
		}
	}
	
	protected override void InAnimeWaitCalc()											// IN アニメ待ち
	{       base.InAnimeWaitCalc();
	}
	
	protected override void OutAnimeStartCalc()											// OUT アニメ開始
	{       base.OutAnimeStartCalc();
	
		// Saved here so that Init restores the same type and rank on the next visit.
		TortezaMenuData.ScoreRankingType      = m_rank_type;
		TortezaMenuData.ScoreRankingRank      = m_request_rank_no;
	}
	protected override void OutAnimeWaitCalc()											// OUT アニメ待ち
	{       base.OutAnimeWaitCalc();
	}
	
	/// <summary>
	/// idx is the board slot and no is the index into the sorted entries.
	/// </summary>
	protected override void SetRankInfo( int idx , int no )								// データをボードにセットする                idx:表示場所  no:内部データ領域 
	{
		int i , j , k ;
		UserMeta 	player = m_eve_res_item[no].user;
		UserDeck 	userDeck;
		userDeck = m_eve_res_item[no].user.selectUserDeck;
		
		j = userDeck.userAvatarMember.avatarMemberId;								// リーダー番号 
		m_rank_board[idx].SetLeaderNo( j );											// リーダー番号セット
		
		j = 0;
		// A maxed skill shows level 0; only a part that is not maxed passes its skillLv.
		if( userDeck.headUserAvatarParts.skillMax == false ){						// 頭装備レベル
			j = userDeck.headUserAvatarParts.skillLv;
		}
		k = 0;
		if( userDeck.bodyUserAvatarParts.skillMax == false ){						// 体装備レベル
			k = userDeck.bodyUserAvatarParts.skillLv;
		}
		m_rank_board[idx].SetLeaderLevel( j ,k );									// リーダーレベルセット
		
		m_rank_board[idx].SetRank( player.lv );										// プレイヤーランク
		m_rank_board[idx].SetName( player.name );									// プレイヤーＩＤ
		// The board is cleared to 0 first. It then gets the sum of the avatarMemberIds of all
		// favorite members, so favorites 3 and 5 give 8.
		j = 0;
		m_rank_board[idx].SetOshiMember( j );										// 推しメン番号
		if( player.userAvatarMemberList != null ){
			if( player.userAvatarMemberList.Count > 0 ){							// 推しメンいるか
				for( i = 0 ; i < player.userAvatarMemberList.Count ; i++ ){
					if( player.userAvatarMemberList[i].favorite ){
						j = j + player.userAvatarMemberList[i].avatarMemberId ;
					}
				}
				m_rank_board[idx].SetOshiMember( j );
			}
		}
		
		// The player's own row gets the player background and never the friend frame; other rows
		// take the frame from the entry's friend flag.
		long my_id = TortezaMenuData.GetServerUserData().id ;
		if( my_id != player.id ){
			m_rank_board[idx].SetFriendWakuEnable( m_eve_res_item[no].friend );
			m_rank_board[idx].SetBackColorByPlayer( false );
		}
		else{
			m_rank_board[idx].SetFriendWakuEnable( false );
			m_rank_board[idx].SetBackColorByPlayer( true );							// アウトライン
		}
		
		m_rank_board[idx].SetRanking( m_eve_res_item[no].rank );										// 順位をセット
		m_rank_board[idx].SetEventPoint( m_eve_res_item[no].score );										// イベントポイント
		// DataSetPlayerDetail reads this index back to find the entry behind a pressed board.
		m_rank_board[idx].SetId( no );												// データ配列のインデックスをセット。詳細に飛ぶ時に使用
		
		// Sprites are pushed only after SetAvatarSprite has marked the capture usable.
		if( m_capture_use_ok ){														// キャプチャー送りok
			SetAvatarSprite();
		}
	}
	protected override void ResetScrollData()											// スクロールデータに関連するところ一掃
	{ 	base.ResetScrollData();
	
		EventResponse response = TortezaMenuData.GetEventRankingItemResponse();
		
		int maxNum = response.targetUserEventItemList.Count;
		
		m_eve_res_item = response.targetUserEventItemList;
		// The subtraction sorts by ascending rank, so ranks 5, 2, 9 become 2, 5, 9.
		m_eve_res_item.Sort((aa, bb) => aa.rank - bb.rank);
		
		m_rank_num = m_eve_res_item.Count;
		Debug.Log( "m_rank_num" + m_rank_num );
		// The scroll range matches the entry count, the view starts at the top, and the boards
		// fill from entry 0.
		m_scroll_obj.SetMaxNum( m_rank_num );
		m_scroll_obj.InitScrollSet( 0 );
		
		RankInfoChange( 0 );														// 表示データ変更
		
		for( int i = 0 ; i < m_rank_board.Length ; i++ ){							// ボード先のスプライトを落とす
			m_rank_board[i].m_sprite_render.sprite = m_avatar_dummy;
		}
	}
	
	/// <summary>
	/// Returns true when there is no data (a null response, a null list or an empty list), which is
	/// why the caller treats false as success.
	/// </summary>
	protected override bool IsScrollDataChaeck()										// スクロールデータが０でないか調べる　True : でーたゼロ   false データあり
	{
		bool flow = false;
	    EventResponse response = TortezaMenuData.GetEventRankingItemResponse();
	    // The count is checked after the null checks, so an empty response never reaches the Count
	    // access.
	    if( response == null) 									{ return true; }		// データエラー係数
		if( response.targetUserEventItemList == null)			{ return true; }		// ０はエラーにする
		if( (response.targetUserEventItemList.Count <= 0) ) 	{ return true; }		// ０はエラーにする		
		int maxNum = response.targetUserEventItemList.Count;
		Debug.Log( "targetUserEventItemList.Count " + maxNum );
		return flow;
	}
	
	protected override void DataSetPlayerDetail(){										// 選択した際に詳細を表示させる各々の処理
		base.DataSetPlayerDetail();
		
		int btnNo = m_hit_detail_btn_no;
		// ボードＮＯから引っ張る
		int baseNo 		= m_rank_board[ btnNo ].GetId();
		UserMeta 	player 		= m_eve_res_item[baseNo].user;
		Debug.Log( "Player Detil Name : " + player.name );
		TortezaMenuData.SetUserMeta( player );					// プレイヤーの内容
		TortezaMenuData.SetSelectParam( 8, 101);					// 飛び先遷移
	}
	
	protected override void ModeRankResponse( eEventRankingType rankType ){
        // m_request_rank_no is sent whatever rankType is passed.
        m_connect.EventRankingItemResponse( m_eventId , rankType , m_request_rank_no );  					// ランキング情報をリクエスト
	}
	/// <summary>
	/// Any other error type leaves m_next_flow_no unchanged.
	/// </summary>
	protected override void ErrorBack(){											// 通信エラーして戻るとき
		
		//通信エラー時はTOPに戻る
		// フレンドリストの時はTOPに戻る
		if( m_err_type == 0 ){
			m_next_flow_no = 10 ;														// TOP
		}
		// ランキングデータがもられた
		else if( m_err_type == 1 ){
			m_next_flow_no = 161 ;														// RANKTOP
		}
		// イベント終了エラー
		else if( m_err_type == 2 ){
			m_next_flow_no = 10 ;														// TOP
		}
	}
	protected override void PushBackBtn(){												// バックボタン

		m_next_flow_no = 161 ;															// ランクTOP
	}
	protected override void AvatarCaptuerOrder(){										// アバターキャプチャーを使う為にテクスチャ作成依頼
		
		{															// 依頼処理
			
			
			// One order is queued per entry, in list order, so capture index i matches entry index
			// i; SetAvatarSprite depends on this.
			int num = m_eve_res_item.Count;
			int weaponId = 0;
			int bodyId = 0;
			int accessaryId = 0;
			int bgId = 0;
			
			for( int i = 0 ; i < num ; i++ ){
			
				weaponId = 0;			// 装備頭ＩＤ
				bodyId = 0;				// 装備体ＩＤ
				accessaryId = 0;		// アクサセリーID
				bgId = 0;				// 背景ＩＤ
				UserMeta 	player 		= m_eve_res_item[i].user;					
				weaponId 		= player.selectUserDeck.headUserAvatarParts.avatarPartsId;  // 頭。ここから追加部分
				bodyId 			= player.selectUserDeck.bodyUserAvatarParts.avatarPartsId;  // 体。ここから追加部分
				// The goods and background parts are optional and fall back to 0; the head and
				// body parts are read directly, so every deck must carry them.
				if( player.selectUserDeck.goodsUserAvatarParts != null ){
					accessaryId 	= player.selectUserDeck.goodsUserAvatarParts.avatarPartsId;
				}
				if( player.selectUserDeck.bgUserAvatarParts != null ){
					bgId 			= player.selectUserDeck.bgUserAvatarParts.avatarPartsId;
				}
				
				Debug.Log( "head id:" + weaponId + " body id:"+ bodyId );
				
				m_model_capture.SetModelOrder( weaponId , bodyId , accessaryId , bgId );
			}
			
		}
		
		// Capture is marked pending and its sprites unusable until SetAvatarSprite sees the order
		// complete.
		m_capture_flg = true;
		m_capture_use_ok = false;
		m_now_model_num = 0;
	}
	/*================================================================================
	右カラムのTOP下に置く最終日時を表示する
	引数   ： なし                                     
	戻り値 ： なし                         
	係数   ： m_upDate_text                            
	--------------------------------------------------------------------------------*/
	protected override void UpdateTimeDraw(){
	
		// With no entries, the label keeps whatever text it had before.
		if( m_eve_res_item.Count <= 0 ){												// データなしなら表示しない
			return;
		}
		int i;
		string text;
		System.DateTime timeMax;
		
		// The default DateTime is the smallest value, so the loop keeps the newest calcDate among
		// the entries.
		timeMax = new System.DateTime();
		for( i = 0 ; i < m_eve_res_item.Count ; i++ ){
			System.DateTime calcDate = m_eve_res_item[i].calcDate;
			int ret = System.DateTime.Compare( calcDate , timeMax );
			if( ret > 0 ){
				timeMax = calcDate;
			}
		}
		
		// Fields are zero-padded to two digits: month/day, then hour:minute.
		text = "最終更新　" + timeMax.Month.ToString("D2") + "/" + timeMax.Day.ToString("D2") + "　"  
							+ timeMax.Hour.ToString("D2") + ":" + timeMax.Minute.ToString("D2");
		
		
		m_upDate_text.SetText( text );
		
	}
	protected override void ErrorDataMode()												// 全データ０
	{
		// Empties the scroll so that no rows can show.
		m_model_scroll_point = 0;
		int maxNum = 0;
		m_rank_num = (int)maxNum ;
		m_scroll_obj.SetMaxNum( maxNum );
		m_scroll_obj.InitScrollSet( 0 );
	}
	protected override int CheakPlayerIdx(){											// プレイヤーがいるかチェック
		
		// Returns the player's index in the sorted list. A missing player, a null list or an empty
		// list all give 0, which looks the same as the top row.
		int ret = 0;
		
		if(m_eve_res_item == null) return 0;
		if(m_eve_res_item.Count <= 0 ) return 0;
		
		int i;
		long my_id = TortezaMenuData.GetServerUserData().id ;
		
		for( i = 0 ; i < m_eve_res_item.Count ; i++ ){
			UserMeta player = m_eve_res_item[i].user;
			if( my_id == player.id ){
				ret = i;
				break;
			}
		}
		return ret ;
		
	}
	protected override void SetAvatarSprite()											// キャプチャーデータのセット
	{
		int sta_pos = m_model_scroll_point ;		// 表示開始位置
		int num = m_eve_res_item.Count - sta_pos;
	
		int i;
		int idx;
		Sprite sprite;														// スプライト
		
		// Capture counts as usable only once the order is complete and loading has not been
		// stopped.
		if( m_capture_flg         == true  && 
			m_model_capture.GetLoadStopFlg() == false  && 	
			m_model_capture.GetOrderComp() == true ){						// もしキャプチャー完了ならここから制御
	    		m_capture_flg = false;
	    		m_capture_use_ok = true;
		}
		
		// At most five rows are filled from m_model_scroll_point. With a start of 20 and 23
		// entries, num is 3 and indexes 20 to 22 are used.
		if( num > 5 ){ 
			num = 5;
		}
		for( i = 0 ; i < num ; i++ ){
			idx = i + sta_pos ;				// インデックス数
			// Rows past the scroll maximum are skipped and keep their current sprite.
			if( idx >= m_scroll_obj.m_max_pos_num ){						// リストボードオーバー
				continue;
			}
			// Indexes past the capture list show the dummy; before capture completes, a null
			// sprite is also replaced by the dummy.
			if( idx >= m_model_capture.GetSpriteList().Length ){			// キャプチャテクスチャーリスト配列オーバー
				sprite = m_avatar_dummy;
			}
			else{
				
				if( m_capture_use_ok == true ){								// キャプチャーコンプならスプライトデータをセット					
					sprite = m_model_capture.GetSprite( idx );
				}
				else{														// まだセットされていないものはヌルはセットしない
					sprite = m_model_capture.GetSprite( idx );
					if( sprite == null ){
						sprite = m_avatar_dummy;
					}
				}
				
				
			}
			
			m_rank_board[i].m_sprite_render.sprite =   sprite; 			// スプライトデータをセット
		}
		
		// When the view is not at the top, the entry just above the start is drawn on board 5.
		if( sta_pos > 0 ){												// もし最上段前もフェードインさせるなら
			idx = sta_pos - 1;
			if( idx >= m_model_capture.GetSpriteList().Length ){			// キャプチャテクスチャーリスト配列オーバー
				sprite = m_avatar_dummy;
			}
			else{
				
				if( m_capture_use_ok == true ){								// キャプチャーコンプならスプライトデータをセット					
					sprite = m_model_capture.GetSprite( idx );
				}
				else{														// まだセットされていないものはヌルはセットしない
					sprite = m_model_capture.GetSprite( idx );
					if( sprite == null ){
						sprite = m_avatar_dummy;
					}
				}
				
				
			}
			
			m_rank_board[5].m_sprite_render.sprite =   sprite;		// スプライトデータをセット
		}
		
		
	}
	
}
