public partial class TortezaFlowLive : TortezaFlowBase
{
	// 初期化.
	//-----------------------------------------------
	public override void Init()
	//-----------------------------------------------
	{
		// Init runs in a fixed order: it rebuilds per-entry state from the shared TortezaMenuData,
		// builds the event page table, calls base.Init, creates the list UI, and then restores any
		// selection left by a screen the player is returning from. The four flags and the sub
		// title are reset here, and any return branch below may set them again.
		m_capture_flg = false;
		m_relogin_flg = false;
		m_sub_title_no = -1;
		m_back_btn_enable = false;

		//イベント別に前回の領域取得
		m_old_sel_area_id = TortezaMenuData.SelAreaId;

		// 近くライブ.
		TortezaMenuData.LiveAllCityPos = 0;

		// チュートリアル.
		if ( !TortezaMenuData.TutorialFlg && !TortezaMenuData.TutorialLocalFlg ) {
			// チュートリアルで無い.
			if ( TortezaMenuData.LiveMode >= 2 ) {
				// Outside the tutorial, any stored live mode of 2 or more is pulled back to 1. For
				// example, a stored 3 becomes 1. Values 0 and 1 pass through unchanged.
				TortezaMenuData.LiveMode = 1;
			}
		} else {
			// チュートリアル.
			if ( TortezaMenuData.LiveMode >= 2 ) {
				// Inside the tutorial, the same out-of-range live mode falls back to 0 instead of
				// 1. A stored 2 therefore becomes 0.
				TortezaMenuData.LiveMode = 0;
			}
		}

		// ミッション初期化.
		if ( TortezaMenuData.LiveMode == 1 ) {
			// The mission difficulty selection is cleared to -1 only when the live mode after
			// clamping is 1. In other modes it keeps whatever value it already had.
			m_mission_diff_set = -1;
		}

		// A fresh, empty list is created on every Init, so objects gathered during an earlier
		// entry are not carried over.
		m_pen_obj_list = new System.Collections.Generic.List<UnityEngine.Object>();

		// 曲を演奏する時間.
		m_music_len_change_tbl = new int[2];
		// Maps the stored music length number to a sprite index with the two entries swapped. A
		// length number of 0 shows sprite 1, and 1 shows sprite 0; the lookup is made near the end
		// of Init. Only length numbers 0 and 1 have an entry.
		m_music_len_change_tbl[0] = 1;
		m_music_len_change_tbl[1] = 0;

		// ライブモードを何番にするか.
		m_mode_no = TortezaMenuData.LiveMode;
		// ゲームモードを何番にするか.
		m_game_no = TortezaMenuData.LiveGameMode;
		// 難易度を何番にするか.
		m_diff_no = TortezaMenuData.LiveDiff;
		// 曲の長さを何番にするか.
		m_music_len_no = TortezaMenuData.LiveGameLen;

		// チュートリアル.
		if ( TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg ) {
			// 近くライブにしとく.
			m_mode_no = 0;
		}

		// イベントリストレスポンスを取得しておく.
		qualanex.response.EventResponse event_list_response = TortezaMenuData.GetEventListResponse();

		// イベント系のフラグを控えておく.
		if ( TortezaMenuData.EventChallengeLiveFlg ||
			TortezaMenuData.EventBingoLiveFlg ||
			TortezaMenuData.EventScoreRankingLiveFlg ) {
			// Set when any one of the three event live flags is on. The same three-flag test is
			// repeated further down to choose the sprite page, the mission buttons and the event
			// background loading.
			m_event_mode_flg = true;
		}
		else {
			m_event_mode_flg = false;
		}

		// スコアランキングはログ挟んどきましょ
		if ( TortezaMenuData.EventScoreRankingLiveFlg ) {
			// 必要な情報を撮って
			qualanex.entity.Mission ranking_mission = TortezaMenuData.ScoreRankingMissionData;
			// Only logs the area id of the ranking mission. Nothing in this method reads
			// ranking_mission again.
			UnityEngine.Debug.Log("EventScoreRanking mission id:" + ranking_mission.areaId );
		}

		// 入った時にのみ使用.
		m_game_mode_view_tbl = new int[System.Math.Max( C_SOLVARIO_LOOP_RAND_MIN, 2 + ( ( event_list_response != null && event_list_response.eventList != null ) ? event_list_response.eventList.Count : 0 ) )];
		// Sized by C_SOLVARIO_LOOP_RAND_MIN, or by 2 + the event count when that is larger. Slots 0 and 1 are the two fixed live pages, and every
		// later slot defaults to 2 until the event loop below overwrites it.
		m_game_mode_view_tbl[0] = 0;			// 近くライブ.
		m_game_mode_view_tbl[1] = 1;		// ライブ全体.
		// Slots from 2 up to the end of the table start at 2. For example, with three events the
		// table length is the larger of C_SOLVARIO_LOOP_RAND_MIN and 5, and slots 2 to 4 are then
		// overwritten by the loop below.
		for ( int i = 2 ; i < m_game_mode_view_tbl.Length ; i++ ) {
			m_game_mode_view_tbl[i] = 2;
		}

		// ページが何枚あるか.
		m_view_max_num = 2;
		// 遷移先.
		int next_flow_no = -1;

		// イベント別ライブ.
		if ( event_list_response != null && event_list_response.eventList != null && event_list_response.eventList.Count > 0 ) {
			// Every event in the list adds one page, whatever its id. Known ids also pick a sprite
			// index from 3 to 7 for their slot, and unknown ids keep the default 2. Because the
			// table has at least 2 + event count entries, the slot index m_view_max_num always
			// stays inside it.
			int event_num = event_list_response.eventList.Count;
			int page_num = 0;
			int[] event_id_update_tbl = new int[event_num];
			for ( int i = 0 ; i < event_num ; i++ ) {
				// Ids are matched in fixed groups: 1 or 2 give sprite 3 and flow 161, and 10001
				// gives sprite 4 and flow 162. Ids 20001 or 20002 give sprite 5 and flow 163,
				// 30001 gives 6 and 164, and 40001 gives 7 and 165.
				int event_id = event_list_response.eventList[i].id;
				if ( event_id == 1 || event_id == 2 ) {
					if ( i == 0 ) {
						// トップページに戻る時に使用.
						next_flow_no = 161;
					}
					// Only the event at index 0 sets next_flow_no, so the top page flow follows
					// the first event alone. For example, the events [10001, 99] give slot 2 the
					// sprite 4, leave slot 3 at 2, end with m_view_max_num at 4, and set
					// next_flow_no to 162.
					m_game_mode_view_tbl[m_view_max_num] = 3;
				}
				else if ( event_id == 10001 ) {
					if ( i == 0 ) {
						// トップページに戻る時に使用.
						next_flow_no = 162;
					}
					m_game_mode_view_tbl[m_view_max_num] = 4;
				}
				else if ( event_id == 20001 || event_id == 20002 ) {
					if ( i == 0 ) {
						// トップページに戻る時に使用.
						next_flow_no = 163;
					}
					m_game_mode_view_tbl[m_view_max_num] = 5;
				}
				else if ( event_id == 30001 ) {
					if ( i == 0 ) {
						// トップページに戻る時に使用.
						next_flow_no = 164;
					}
					m_game_mode_view_tbl[m_view_max_num] = 6;
				}
				else if ( event_id == 40001 ) {
					// スコアランキング.
					if ( i == 0 ) {
						// トップページに戻る時に使用.
						next_flow_no = 165;
					}
					m_game_mode_view_tbl[m_view_max_num] = 7;
				}

				// The id is recorded for every event, known or not. As a result page_num always
				// ends equal to the event count.
				event_id_update_tbl[page_num] = event_list_response.eventList[i].id;
				m_view_max_num++;
				page_num++;
			}

			// 更新後のデータに入れ替え.
			int[] new_event_id_tbl = new int[page_num];
			// The ids are copied into an array sized exactly to page_num, and that array then
			// replaces TortezaMenuData.EventPageTbl. With no events, this whole block is skipped
			// and EventPageTbl is left as it was.
			for ( int i = 0 ; i < page_num ; i++ ) {
				new_event_id_tbl[i] = event_id_update_tbl[i];
			}

			// When the first event's id matches none of the groups, next_flow_no stays -1 and
			// EventTopFlowNo keeps its previous value.
			if ( next_flow_no > 0 ) {
				// トップページフローNoを入れ替え.
				TortezaMenuData.EventTopFlowNo = next_flow_no;
			}
			// イベントページ用のデータを入れ替え.
			TortezaMenuData.EventPageTbl = new_event_id_tbl;
		}
		// 初期化.
		//--------------------
		base.Init();

		// UI初期化.
		//--------------------

		int sh_num = int.Parse(m_data_str_tbl[2]);
		// m_data_str_tbl is read only after base.Init has run. Entry 2 holds a count n, and
		// entries 3 to 3 + n - 1 hold the values. For example, the strings "2", "7", "9" at
		// indexes 2 to 4 produce m_next_tbl = {7, 9}. A count of 0 or less leaves m_next_tbl
		// unassigned, and int.Parse throws on text that is not numeric.
		if ( sh_num > 0 ) {
			m_next_tbl = new int[sh_num];
			for ( int i = 0 ; i < sh_num ; i++ ) {
				int data_idx = 3 + i;
				m_next_tbl[i] = int.Parse (m_data_str_tbl[data_idx]);
			}
		}

		// スコアのゲームNo.
		m_game_no_change_tbl = new int[3];
		// Maps game numbers for the score: 0 becomes 1, 1 becomes 0, and 2 stays 2.
		m_game_no_change_tbl[0] = 1;
		m_game_no_change_tbl[1] = 0;
		m_game_no_change_tbl[2] = 2;

		// スクロール位置初期化.
		m_scroll_old_pos = new float[4];
		// Old scroll positions and points are kept for four scroll areas and start at zero.
		m_scroll_old_point = new int[4];

		// 曲用.
		m_music_obj_tbl = new UnityEngine.GameObject[6];
		m_music_gui_btn_tbl = new CguiBtnBase[6];
		m_live_music_scr = new TortezaLiveMusicBtn[6];
		m_live_music_btn_adv_tbl = new prironor.ui.BelvevexUIButtonAdvanced[6];
		// Six music buttons are cloned from m_pre_tbl[0], and each one is attached to the scroll
		// parent with the same index, so m_music_scroll_parent needs at least six entries. The
		// button, music script and advanced button components are cached in parallel arrays, so
		// the same index refers to the same button everywhere.
		for ( int i = 0 ; i < 6 ; i++ ) {
			m_music_obj_tbl[i] = UnityEngine.Object.Instantiate (m_pre_tbl[0]) as UnityEngine.GameObject;
			m_music_obj_tbl[i].transform.parent = m_music_scroll_parent[i].transform;
			m_music_obj_tbl[i].transform.localPosition = new UnityEngine.Vector3( 0.0f, 0.0f, 585.0f );//親子関係が変わるとレイヤー変わるので一応
			m_music_gui_btn_tbl[i] = m_music_obj_tbl[i].GetComponent<CguiBtnBase>();
			m_live_music_scr[i] = m_music_obj_tbl[i].GetComponent<TortezaLiveMusicBtn>();
			m_live_music_btn_adv_tbl[i] = m_music_obj_tbl[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
			// Canvasを親に戻さない.
			m_live_music_scr[i].SetCanvasParentFalse(true);
		}

		// ムービー用.
		m_movie_obj_tbl = new UnityEngine.GameObject[4];
		m_movie_gui_btn_tbl = new CguiBtnBase[4];
		m_live_movie_scr = new TortezaLiveMovieBtn[4];
		// Four movie buttons are cloned from m_pre_tbl[1] in the same way, with a z offset of 585
		// under their parents. Only the button and movie script components are cached.
		for ( int i = 0 ; i < 4 ; i++ ) {
			m_movie_obj_tbl[i] = UnityEngine.Object.Instantiate (m_pre_tbl[1]) as UnityEngine.GameObject;
			m_movie_obj_tbl[i].transform.parent = m_movie_scroll_parent[i].transform;
			m_movie_obj_tbl[i].transform.localPosition = new UnityEngine.Vector3( 0.0f, 0.0f, 585.0f );//親子関係が変わるとレイヤー変わるので一応
			m_movie_gui_btn_tbl[i] = m_movie_obj_tbl[i].GetComponent<CguiBtnBase>();
			m_live_movie_scr[i] = m_movie_obj_tbl[i].GetComponent<TortezaLiveMovieBtn>();
		}

		// ゲスト用.
		m_guest_obj_tbl = new UnityEngine.GameObject[6];
		m_live_guest_scr = new TortezaLiveGuestBtn[6];
		// Six guest buttons are cloned from m_pre_tbl[2]. They are deactivated straight away, so
		// they stay hidden until other code enables them.
		for ( int i = 0 ; i < 6 ; i++ ) {
			m_guest_obj_tbl[i] = UnityEngine.Object.Instantiate (m_pre_tbl[2]) as UnityEngine.GameObject;
			m_guest_obj_tbl[i].transform.parent = m_guest_scroll_parent[i].transform;
			m_guest_obj_tbl[i].transform.localPosition = new UnityEngine.Vector3( 0.0f, 0.0f, 585.0f );//親子関係が変わるとレイヤー変わるので一応
			m_live_guest_scr[i] = m_guest_obj_tbl[i].GetComponent<TortezaLiveGuestBtn>();
			// Canvasを親に戻さない.
			m_live_guest_scr[i].SetCanvasParentFalse(true);
			m_guest_obj_tbl[i].SetActive(false);
		}

		// プレイ確認ボタン.
		m_play_confirm_scroll_btn_scr_tbl = new TortezaPlayConfirmBtn[m_play_confirm_scroll_obj_tbl.Length];
		// The play confirm table is sized to match the scene's object array, and every object in
		// it is hidden before its script is cached.
		for ( int i = 0; i < m_play_confirm_scroll_obj_tbl.Length ; i++ ) {
			m_play_confirm_scroll_obj_tbl[i].SetActive ( false );
			m_play_confirm_scroll_btn_scr_tbl[i] = m_play_confirm_scroll_obj_tbl[i].GetComponent<TortezaPlayConfirmBtn>();
			// Canvasを親に戻さない.
			m_play_confirm_scroll_btn_scr_tbl[i].SetCanvasParentFalse(true);
		}

		// マスク.
		m_mask_scr = new TortezaMaskCommonBG[2];
		// Both mask scripts are fetched from m_obj_tbl[1] and m_obj_tbl[2] before those objects
		// are deactivated a few lines further down.
		m_mask_scr[0] = m_obj_tbl[1].GetComponent<TortezaMaskCommonBG>();
		m_mask_scr[1] = m_obj_tbl[2].GetComponent<TortezaMaskCommonBG>();

		// SubCanvasをテキストに入れる.
		for ( int i = 0 ; i < m_text_base_tbl.Length ; i++ ) {
			// Each text base gets the sub canvas first, because its text is created right after
			// and should belong to that canvas.
			m_text_base_tbl[i].SetCanvas( m_sub_canvas );
			m_text_base_tbl[i].CreateText(0f);
		}

		// ジャケット用リストを取得.
		m_obj_tbl[1].SetActive ( false );
		m_obj_tbl[2].SetActive ( false );

		// Game mode 0 is the default. Each return branch further down overwrites it with 19,
		// C_SOLVARIO_LOOP_RAND_MAX or 21.
		m_game_mode = 0;
		m_music_list = TortezaMenuData.GetMusicList();
		m_movie_list = TortezaMenuData.GetEnableMovieList();
		m_live_list = TortezaMenuData.GetLivePlaceList();

		// 順番に正しく並び替え.
		m_music_list.Sort (delegate(qualanex.entity.Music a, qualanex.entity.Music b){
			// Sorts the music list in ascending orderNo, so the button order follows orderNo
			// rather than server order.
			return a.orderNo - b.orderNo;
		});
		// Keeps a music id only when it has at least one music item and the enabled movie list
		// holds a movie with a matching musicId. Kept ids are packed to the front in sorted order.
		// For example, sorted ids 5 (no items), 8 (items and a movie) and 3 (items but no movie)
		// produce m_music_tbl = {8} and m_music_max = 1.
		int[] id_tbl_tmp = new int[m_music_list.Count];
		int count = 0;
		for ( int i = 0 ; i < m_music_list.Count ; i++ ) {
			id_tbl_tmp[i] = 0;
			if ( m_music_list[i].musicItemList != null && m_music_list[i].musicItemList.Count > 0 ) {
				qualanex.entity.Movie movie = m_movie_list.Find( mv => mv.musicId == m_music_list[i].id );
				if ( movie != null ) {
					id_tbl_tmp[count] = m_music_list[i].id;
					count++;
				}
			}
		}

		// The playable music count and the trimmed id table are derived from the packed prefix.
		// The event branches below may still lower m_music_max to 1.
		m_music_max = count;
		m_music_tbl = new int[m_music_max];
		for ( int i = 0 ; i < m_music_max ; i++ ) {
			m_music_tbl[i] = id_tbl_tmp [i];
		}

		// ミュージックボタンの演出スイッチ.
		for ( int i = 0 ; i < 6 ; i++ ) {
			// Passes the same view change flag to all six music buttons.
			m_live_music_scr[i].SetViewChange(m_info_change_flg);
		}

		// -1 means no music is selected. Only the return branches below set a real index.
		m_music_sel_no = -1;

		//　デッキが有効か.
		m_deck_enable_tbl = new bool[6];
		// Deck slot i counts as usable when its body and head avatar ids are positive and IdTbl
		// exists with a positive first entry. Otherwise the slot stays false. Six slots are
		// checked, numbered 0 to 5.
		for ( int i = 0 ; i < 6 ; i++ ) {
			bool enable_flg = false;
			TortezaDeck deck = TortezaMenuData.GetDeckDic (i);
			if ( deck.AvatarBodyId > 0 && deck.AvatarHeadId > 0 && deck.IdTbl != null && deck.IdTbl[0] > 0 ) {
				enable_flg = true;
			}
			m_deck_enable_tbl[i] = enable_flg;
		}

		// イベントチャレンジライブの際はこちらで上書き
		m_live_all_mode = 0;
		// チャレンジライブ.
		if ( TortezaMenuData.EventChallengeLiveFlg ) {
			UnityEngine.Debug.Log("$$$$$$$$$$$$ TortezaMenuData.EventChallengeLiveFlg");
			// In a challenge live, the guest list comes from the event challenge response rather
			// than from an area response, and every return branch below keeps this list.
			m_event_response = TortezaMenuData.GetEventChallengeResponse();
			// ゲストのリストの取得
			m_guest_list = m_event_response.partnerList;
			m_event_music_one_flg = false;
			// Finds the selected challenge mission by its id. If any condition of that mission has
			// type 24, m_event_music_one_flg is set, and m_music_max is then cut to 1 so only the
			// first music entry is offered.
			qualanex.entity.Mission mission_data = m_event_response.targetArea.missionList.Find( i => i.id == TortezaMenuData.SelEventChallengeId );
			if ( mission_data != null && mission_data.missionConditionList != null ) {
				qualanex.entity.MissionCondition cond_data = mission_data.missionConditionList.Find(i => i.type == 24);
				if ( cond_data != null ) {
					m_event_music_one_flg = true;
				}
			}
			if ( m_event_music_one_flg ) {
				m_music_max = 1;
			}
			// Mission setup runs once for a challenge live, before any return branch has restored
			// a selection.
			SetMissionInit();

			// ゲストストーリーから帰ってきた場合.
			if ( TortezaMenuData.LiveToGuestDetailFlg ) {
				// A return from guest details restores the selection only when select param 8 is
				// nonzero. Otherwise nothing below is restored.
				if ( TortezaMenuData.GetSelectParam ( 8 ) != 0 ) {
					int sel_idx = TortezaMenuData.GetSelectParam ( 11 );
					int sel_movie = TortezaMenuData.GetSelectParam ( 12 );
					int music_no = 0;
					// Select param 11 holds a music id, not an index, so it is looked up in
					// m_music_tbl. If the id is missing, index 0 is used. For example, with
					// m_music_tbl = {8, 12, 15}, an id of 12 gives index 1 and an id of 99 gives
					// 0.
					for ( int i = 0 ; i < m_music_tbl.Length ; i++ ) {
						if ( m_music_tbl[i] == sel_idx ) {
							music_no = i;
							break;
						}
					}
					m_music_sel_no = music_no;
					// 下位層でモードを指定する.
					m_game_mode = 19;

					// エリアを再度取得する.
					m_area_response = TortezaMenuData.GetLiveAreaResponseList();
					// エリア系のデータを作成する.
					CreateAreaList();

					// The area list is rebuilt from the freshly fetched area response before its
					// counts and user movies are read, but the guest count still comes from the
					// challenge partner list.
					m_guest_max = m_guest_list.Count;
					m_user_movie_list = m_area_response.userMovieList;

					// ムービーリスト作成.
					m_movie_tbl_list = MovieSortCalc ( m_music_tbl[m_music_sel_no] );
					m_movie_max = m_movie_tbl_list.Count;

					// ムービーを選択する.
					music_no = 0;
					for ( int i = 0 ; i < m_movie_tbl_list.Count ; i++ ) {
						if ( m_movie_tbl_list[i].id == sel_movie ) {
							music_no = i;
							break;
						}
					}
					m_movie_sel_no = music_no;

					m_guest_back_flg = true;
					// The scroll target is set from the searched music index first. Only after
					// that is the selection forced to 0 when a single music is allowed, and only
					// then is the music table created.
					SetMusicScrollTarget();
					if ( m_event_music_one_flg ) {
						m_music_sel_no = 0;
					}
					CreateMusicTbl();
					// Guest details and the Ex return pass the stored guest position to the avatar
					// capture. The movie shop and member mission returns pass -1.
					GuestAvatarCaptureOrder ( TortezaMenuData.LiveSelGuestPos );

					// Sub title 17 is used for the guest details return, 13 for the movie shop and
					// member mission returns, and 26 for the Ex return.
					m_sub_title_no = 17;
					m_back_btn_enable = true;
				}
			}
			// 曲のムービー屋から帰ってきた場合.
			else if ( TortezaMenuData.LiveToMovieShopFlg ) {
				// 曲のインデックスを参照する.
				int sel_idx = TortezaMenuData.GetSelectParam ( 11 );
				int sel_movie = TortezaMenuData.GetSelectParam ( 12 );
				int music_no = 0;
				for ( int i = 0 ; i < m_music_tbl.Length ; i++ ) {
					if ( m_music_tbl[i] == sel_idx ) {
						music_no = i;
						break;
					}
				}
				m_music_sel_no = music_no;

				// Return from the movie shop reuses the C_SOLVARIO_LOOP_RAND_MAX game mode, the same
				// value the member-mission return uses.
				m_game_mode = C_SOLVARIO_LOOP_RAND_MAX;

				// エリアを再度取得する.
				m_area_response = TortezaMenuData.GetLiveAreaResponseList();
				// エリア系のデータを作成する.
				CreateAreaList();

				m_guest_max = m_guest_list.Count;
				m_user_movie_list = m_area_response.userMovieList;

				// ムービーリスト作成.
				m_movie_tbl_list = MovieSortCalc( m_music_tbl[music_no] );
				m_movie_max = m_movie_tbl_list.Count;

				// ムービーを選択する.
				music_no = 0;
				for ( int i = 0 ; i < m_movie_tbl_list.Count ; i++ ) {
					if ( m_movie_tbl_list[i].id == sel_movie ) {
						music_no = i;
						break;
					}
				}
				m_movie_sel_no = music_no;

				m_guest_back_flg = true;
				SetMusicScrollTarget();
				if ( m_event_music_one_flg ) {
					m_music_sel_no = 0;
				}
				CreateMusicTbl();
				GuestAvatarCaptureOrder ( -1 );

				m_sub_title_no = 13;
				m_back_btn_enable = true;
			}
			// メンバーミッション
			else if ( TortezaMenuData.LiveToMemberMissionFlg ) {
				int flow_no = TortezaMenuData.LiveToMemberMissionFlowNo;
				// flow_no 6 restores nothing; only flow_no C_SOLVARIO_LOOP_RAND_MIN rebuilds the
				// selection.
				if ( flow_no == 6 ) {
					// メンバー外のスキル制限のミッションを行った場合の制御が無い
				}
				else if ( flow_no == C_SOLVARIO_LOOP_RAND_MIN ) {
					// 曲のインデックスを参照する.
					int sel_idx = TortezaMenuData.GetSelectParam ( 11 );
					int sel_movie = TortezaMenuData.GetSelectParam ( 12 );
					int music_no = 0;
					for ( int i = 0 ; i < m_music_tbl.Length ; i++ ) {
						if ( m_music_tbl[i] == sel_idx ) {
							music_no = i;
							break;
						}
					}
					m_music_sel_no = music_no;

					m_game_mode = C_SOLVARIO_LOOP_RAND_MAX;

					// エリアを再度取得する.
					m_area_response = TortezaMenuData.GetLiveAreaResponseList();
					// エリア系のデータを作成する.
					CreateAreaList();

					m_guest_max = m_guest_list.Count;
					m_user_movie_list = m_area_response.userMovieList;

					// ムービーリスト作成.
					m_movie_tbl_list = MovieSortCalc( m_music_tbl[music_no] );
					m_movie_max = m_movie_tbl_list.Count;

					// ムービーを選択する.
					music_no = 0;
					for ( int i = 0 ; i < m_movie_tbl_list.Count ; i++ ) {
						if ( m_movie_tbl_list[i].id == sel_movie ) {
							music_no = i;
							break;
						}
					}
					m_movie_sel_no = music_no;

					m_guest_back_flg = true;
					SetMusicScrollTarget();
					if ( m_event_music_one_flg ) {
						m_music_sel_no = 0;
					}
					CreateMusicTbl();
					GuestAvatarCaptureOrder ( -1 );

					m_sub_title_no = 13;
					m_back_btn_enable = true;
				}
			}
			// Ex戻り
			else if ( TortezaMenuData.LiveToBoxExtend || TortezaMenuData.LiveToKobanShop ) {
				// 曲のインデックスを参照する.
				int sel_idx = TortezaMenuData.GetSelectParam ( 11 );
				int sel_movie = TortezaMenuData.GetSelectParam ( 12 );
				int music_no = 0;
				for ( int i = 0 ; i < m_music_tbl.Length ; i++ ) {
					if ( m_music_tbl[i] == sel_idx ) {
						music_no = i;
						break;
					}
				}
				m_music_sel_no = music_no;
				// The Ex return uses game mode 21 and additionally restores stamina, guest number
				// and deck text, so the confirm screen can be rebuilt.
				m_game_mode = 21;

				// エリアを再度取得する.
				m_area_response = TortezaMenuData.GetLiveAreaResponseList();
				// エリア系のデータを作成する.
				CreateAreaList();

				m_guest_max = m_guest_list.Count;
				m_user_movie_list = m_area_response.userMovieList;

				// ムービーリスト作成.
				m_movie_tbl_list = MovieSortCalc( m_music_tbl[m_music_sel_no] );
				m_movie_max = m_movie_tbl_list.Count;

				// ムービーを選択する.
				music_no = 0;
				for ( int i = 0 ; i < m_movie_tbl_list.Count ; i++ ) {
					if ( m_movie_tbl_list[i].id == sel_movie ) {
						music_no = i;
						break;
					}
				}
				m_movie_sel_no = music_no;

				m_guest_back_flg = true;
				SetMusicScrollTarget();
				if ( m_event_music_one_flg ) {
					m_music_sel_no = 0;
				}
				CreateMusicTbl();
				GuestAvatarCaptureOrder ( TortezaMenuData.LiveSelGuestPos );

				// 再挑戦のレスポンス部分を組み込んで、プレイ確認に行く
				m_sel_music_stamina = TortezaMenuData.SelMusicStamina;
				// DeckTextInit runs after the stamina and guest number are restored from
				// TortezaMenuData.
				m_guest_sel_no = TortezaMenuData.SelGuestNo;
				// デッキデータ.
				DeckTextInit();
				m_sub_title_no = 26;
				m_back_btn_enable = true;
			}
		}
		// NewチャレンジライブはChallengeライブを通してゲストステへ飛ばないので制御無し
		// ビンゴライブ.
		else if ( TortezaMenuData.EventBingoLiveFlg ) {
			UnityEngine.Debug.Log("$$$$$$$$$$$$$$$$$$$$$$ TortezaMenuData.EventBingoLiveFlg");
			// ミッション系の初期化
			m_bingo_mission_data = null;
			m_bingo_mission_ex_data = null;
			m_sub_title_no = 15;
			m_back_btn_enable = true;
			// Bingo uses the area mission response for both the area data and the guest list. A
			// return branch later replaces m_area_response, but m_guest_list keeps this response's
			// partner list.
			m_area_response = TortezaMenuData.GetAreaMissionResponse();
			// ゲストのリストの取得
			this.m_guest_list = this.m_area_response.partnerList;
			m_event_music_one_flg = false;
			qualanex.entity.Mission mission_data = m_area_response.targetArea.missionList.Find( i => i.id == TortezaMenuData.BingoMissionId );
			if ( mission_data != null ) {
				m_bingo_mission_data = mission_data;
			}
			// The extra bingo mission is looked up separately, but only the main bingo mission is
			// checked for the type 24 single-music condition.
			mission_data = m_area_response.targetArea.missionList.Find( i => i.id == TortezaMenuData.BingoMissionExId );
			if ( mission_data != null ) {
				m_bingo_mission_ex_data = mission_data;
			}
			if ( m_bingo_mission_data != null && m_bingo_mission_data.missionConditionList != null ) {
				qualanex.entity.MissionCondition cond_data = m_bingo_mission_data.missionConditionList.Find(i => i.type == 24);
				if ( cond_data != null ) {
					m_event_music_one_flg = true;
				}
			}
			// The bingo return branches below follow the same steps as the challenge branches:
			// look up ids from params 11 and 12, rebuild the area, set the scroll target, and then
			// create the music table.
			if ( m_event_music_one_flg ) {
				m_music_max = 1;
			}
			SetMissionInit();

			// ゲストストーリーから帰ってきた場合.
			if ( TortezaMenuData.LiveToGuestDetailFlg ) {
				if ( TortezaMenuData.GetSelectParam ( 8 ) != 0 ) {
					int sel_idx = TortezaMenuData.GetSelectParam ( 11 );
					int sel_movie = TortezaMenuData.GetSelectParam ( 12 );
					int music_no = 0;
					for ( int i = 0 ; i < m_music_tbl.Length ; i++ ) {
						if ( m_music_tbl[i] == sel_idx ) {
							music_no = i;
							break;
						}
					}
					m_music_sel_no = music_no;
					// 下位層でモードを指定する.
					m_game_mode = 19;

					// エリアを再度取得する.
					m_area_response = TortezaMenuData.GetLiveAreaResponseList();
					// エリア系のデータを作成する.
					CreateAreaList();

					m_guest_max = m_guest_list.Count;
					m_user_movie_list = m_area_response.userMovieList;

					// ムービーリスト作成.
					m_movie_tbl_list = MovieSortCalc ( m_music_tbl[m_music_sel_no] );
					m_movie_max = m_movie_tbl_list.Count;

					// ムービーを選択する.
					music_no = 0;
					for ( int i = 0 ; i < m_movie_tbl_list.Count ; i++ ) {
						if ( m_movie_tbl_list[i].id == sel_movie ) {
							music_no = i;
							break;
						}
					}
					m_movie_sel_no = music_no;

					m_guest_back_flg = true;
					SetMusicScrollTarget();
					if ( m_event_music_one_flg ) {
						m_music_sel_no = 0;
					}
					CreateMusicTbl();
					GuestAvatarCaptureOrder ( TortezaMenuData.LiveSelGuestPos );

					m_sub_title_no = 17;
					m_back_btn_enable = true;
				}
			}
			// 曲のムービー屋から帰ってきた場合.
			else if ( TortezaMenuData.LiveToMovieShopFlg ) {
				// 曲のインデックスを参照する.
				int sel_idx = TortezaMenuData.GetSelectParam ( 11 );
				int sel_movie = TortezaMenuData.GetSelectParam ( 12 );
				int music_no = 0;
				for ( int i = 0 ; i < m_music_tbl.Length ; i++ ) {
					if ( m_music_tbl[i] == sel_idx ) {
						music_no = i;
						break;
					}
				}
				m_music_sel_no = music_no;

				m_game_mode = C_SOLVARIO_LOOP_RAND_MAX;

				// エリアを再度取得する.
				m_area_response = TortezaMenuData.GetLiveAreaResponseList();
				// エリア系のデータを作成する.
				CreateAreaList();

				m_guest_max = m_guest_list.Count;
				m_user_movie_list = m_area_response.userMovieList;

				// ムービーリスト作成.
				m_movie_tbl_list = MovieSortCalc( m_music_tbl[music_no] );
				m_movie_max = m_movie_tbl_list.Count;

				// ムービーを選択する.
				music_no = 0;
				for ( int i = 0 ; i < m_movie_tbl_list.Count ; i++ ) {
					if ( m_movie_tbl_list[i].id == sel_movie ) {
						music_no = i;
						break;
					}
				}
				m_movie_sel_no = music_no;

				m_guest_back_flg = true;
				SetMusicScrollTarget();
				if ( m_event_music_one_flg ) {
					m_music_sel_no = 0;
				}
				CreateMusicTbl();
				GuestAvatarCaptureOrder ( -1 );

				m_sub_title_no = 13;
				m_back_btn_enable = true;
			}
			// メンバーミッション
			else if ( TortezaMenuData.LiveToMemberMissionFlg ) {
				int flow_no = TortezaMenuData.LiveToMemberMissionFlowNo;
				if ( flow_no == 6 ) {
					// メンバー外のスキル制限のミッションを行った場合の制御が無い
				}
				else if ( flow_no == C_SOLVARIO_LOOP_RAND_MIN ) {
					// 曲のインデックスを参照する.
					int sel_idx = TortezaMenuData.GetSelectParam ( 11 );
					int sel_movie = TortezaMenuData.GetSelectParam ( 12 );
					int music_no = 0;
					for ( int i = 0 ; i < m_music_tbl.Length ; i++ ) {
						if ( m_music_tbl[i] == sel_idx ) {
							music_no = i;
							break;
						}
					}
					m_music_sel_no = music_no;

					m_game_mode = C_SOLVARIO_LOOP_RAND_MAX;

					// エリアを再度取得する.
					m_area_response = TortezaMenuData.GetLiveAreaResponseList();
					// エリア系のデータを作成する.
					CreateAreaList();

					m_guest_max = m_guest_list.Count;
					m_user_movie_list = m_area_response.userMovieList;

					// ムービーリスト作成.
					m_movie_tbl_list = MovieSortCalc( m_music_tbl[music_no] );
					m_movie_max = m_movie_tbl_list.Count;

					// ムービーを選択する.
					music_no = 0;
					for ( int i = 0 ; i < m_movie_tbl_list.Count ; i++ ) {
						if ( m_movie_tbl_list[i].id == sel_movie ) {
							music_no = i;
							break;
						}
					}
					m_movie_sel_no = music_no;

					m_guest_back_flg = true;
					SetMusicScrollTarget();
					if ( m_event_music_one_flg ) {
						m_music_sel_no = 0;
					}
					CreateMusicTbl();
					GuestAvatarCaptureOrder ( -1 );

					m_sub_title_no = 13;
					m_back_btn_enable = true;
				}
			}
			// Ex戻り
			else if ( TortezaMenuData.LiveToBoxExtend || TortezaMenuData.LiveToKobanShop ) {
				// 曲のインデックスを参照する.
				int sel_idx = TortezaMenuData.GetSelectParam ( 11 );
				int sel_movie = TortezaMenuData.GetSelectParam ( 12 );
				int music_no = 0;
				for ( int i = 0 ; i < m_music_tbl.Length ; i++ ) {
					if ( m_music_tbl[i] == sel_idx ) {
						music_no = i;
						break;
					}
				}
				m_music_sel_no = music_no;
				m_game_mode = 21;

				// エリアを再度取得する.
				m_area_response = TortezaMenuData.GetLiveAreaResponseList();
				// エリア系のデータを作成する.
				CreateAreaList();

				m_guest_max = m_guest_list.Count;
				m_user_movie_list = m_area_response.userMovieList;

				// ムービーリスト作成.
				m_movie_tbl_list = MovieSortCalc( m_music_tbl[m_music_sel_no] );
				m_movie_max = m_movie_tbl_list.Count;

				// ムービーを選択する.
				music_no = 0;
				for ( int i = 0 ; i < m_movie_tbl_list.Count ; i++ ) {
					if ( m_movie_tbl_list[i].id == sel_movie ) {
						music_no = i;
						break;
					}
				}
				m_movie_sel_no = music_no;

				m_guest_back_flg = true;
				SetMusicScrollTarget();
				if ( m_event_music_one_flg ) {
					m_music_sel_no = 0;
				}
				CreateMusicTbl();
				GuestAvatarCaptureOrder ( TortezaMenuData.LiveSelGuestPos );

				// 再挑戦のレスポンス部分を組み込んで、プレイ確認に行く
				m_sel_music_stamina = TortezaMenuData.SelMusicStamina;
				m_guest_sel_no = TortezaMenuData.SelGuestNo;
				// デッキデータ.
				DeckTextInit();
				m_sub_title_no = 26;
				m_back_btn_enable = true;
			}
		}
		// スコアランキングライブ.
		else if ( TortezaMenuData.EventScoreRankingLiveFlg ) {
			UnityEngine.Debug.Log("$$$$$$$$$$$$$$$$$$$$$$ TortezaMenuData.EventScoreRankingLiveFlg");
			// A score ranking live starts with no area response. It reads one only when the player
			// is coming back from one of the five return screens, so a first entry skips all of
			// the restore logic below.
			m_sub_title_no = 15;
			m_back_btn_enable = true;
			// スコアランキングのライブの場合は勝手に控えておく
			m_area_response = null;
			// 戻ってきた時にはレスポンスをこちらから取得
			if ( 	TortezaMenuData.LiveToGuestDetailFlg || TortezaMenuData.LiveToMovieShopFlg ||
				TortezaMenuData.LiveToMemberMissionFlg || TortezaMenuData.LiveToBoxExtend ||
				TortezaMenuData.LiveToKobanShop )
			{
				m_area_response = TortezaMenuData.GetLiveAreaResponseList();
			}
			// The guest list, the single-music check and SetMissionInit all run only when an area
			// response with a partner list is available.
			if ( m_area_response != null && m_area_response.partnerList != null )
			{
				// ゲストのリストの取得
				this.m_guest_list = this.m_area_response.partnerList;
				m_event_music_one_flg = false;
				qualanex.entity.Mission mission_data = TortezaMenuData.ScoreRankingMissionData;
				if ( mission_data != null ) {
					// The stored ranking mission is replaced only when TortezaMenuData has one.
					// Otherwise m_score_ranking_mission_data keeps its previous value and is still
					// checked for condition type 24.
					m_score_ranking_mission_data = mission_data;
				}
				if ( m_score_ranking_mission_data != null && m_score_ranking_mission_data.missionConditionList != null ) {
					qualanex.entity.MissionCondition cond_data = m_score_ranking_mission_data.missionConditionList.Find(i => i.type == 24);
					if ( cond_data != null ) {
						m_event_music_one_flg = true;
					}
				}
				if ( m_event_music_one_flg ) {
					m_music_max = 1;
				}
				SetMissionInit();

				// ゲストストーリーから帰ってきた場合.
				if ( TortezaMenuData.LiveToGuestDetailFlg ) {
					if ( TortezaMenuData.GetSelectParam ( 8 ) != 0 ) {
						int sel_idx = TortezaMenuData.GetSelectParam ( 11 );
						int sel_movie = TortezaMenuData.GetSelectParam ( 12 );
						int music_no = 0;
						for ( int i = 0 ; i < m_music_tbl.Length ; i++ ) {
							if ( m_music_tbl[i] == sel_idx ) {
								music_no = i;
								break;
							}
						}
						m_music_sel_no = music_no;
						// 下位層でモードを指定する.
						m_game_mode = 19;

						// エリアを再度取得する.
						m_area_response = TortezaMenuData.GetLiveAreaResponseList();
						// エリア系のデータを作成する.
						CreateAreaList();

						m_guest_max = m_guest_list.Count;
						m_user_movie_list = m_area_response.userMovieList;

						// ムービーリスト作成.
						m_movie_tbl_list = MovieSortCalc ( m_music_tbl[m_music_sel_no] );
						m_movie_max = m_movie_tbl_list.Count;

						// ムービーを選択する.
						music_no = 0;
						for ( int i = 0 ; i < m_movie_tbl_list.Count ; i++ ) {
							if ( m_movie_tbl_list[i].id == sel_movie ) {
								music_no = i;
								break;
							}
						}
						m_movie_sel_no = music_no;

						m_guest_back_flg = true;
						SetMusicScrollTarget();
						if ( m_event_music_one_flg ) {
							m_music_sel_no = 0;
						}
						CreateMusicTbl();
						GuestAvatarCaptureOrder ( TortezaMenuData.LiveSelGuestPos );

						m_sub_title_no = 17;
						m_back_btn_enable = true;
					}
				}
				// 曲のムービー屋から帰ってきた場合.
				else if ( TortezaMenuData.LiveToMovieShopFlg ) {
					// 曲のインデックスを参照する.
					int sel_idx = TortezaMenuData.GetSelectParam ( 11 );
					int sel_movie = TortezaMenuData.GetSelectParam ( 12 );
					int music_no = 0;
					for ( int i = 0 ; i < m_music_tbl.Length ; i++ ) {
						if ( m_music_tbl[i] == sel_idx ) {
							music_no = i;
							break;
						}
					}
					m_music_sel_no = music_no;

					m_game_mode = C_SOLVARIO_LOOP_RAND_MAX;

					// エリアを再度取得する.
					m_area_response = TortezaMenuData.GetLiveAreaResponseList();
					// エリア系のデータを作成する.
					CreateAreaList();

					m_guest_max = m_guest_list.Count;
					m_user_movie_list = m_area_response.userMovieList;

					// ムービーリスト作成.
					m_movie_tbl_list = MovieSortCalc( m_music_tbl[music_no] );
					m_movie_max = m_movie_tbl_list.Count;

					// ムービーを選択する.
					music_no = 0;
					for ( int i = 0 ; i < m_movie_tbl_list.Count ; i++ ) {
						if ( m_movie_tbl_list[i].id == sel_movie ) {
							music_no = i;
							break;
						}
					}
					m_movie_sel_no = music_no;

					m_guest_back_flg = true;
					SetMusicScrollTarget();
					if ( m_event_music_one_flg ) {
						m_music_sel_no = 0;
					}
					CreateMusicTbl();
					GuestAvatarCaptureOrder ( -1 );

					m_sub_title_no = 13;
					m_back_btn_enable = true;
				}
				// メンバーミッション
				else if ( TortezaMenuData.LiveToMemberMissionFlg ) {
					int flow_no = TortezaMenuData.LiveToMemberMissionFlowNo;
					if ( flow_no == 6 ) {
						// メンバー外のスキル制限のミッションを行った場合の制御が無い
					}
					else if ( flow_no == C_SOLVARIO_LOOP_RAND_MIN ) {
						// 曲のインデックスを参照する.
						int sel_idx = TortezaMenuData.GetSelectParam ( 11 );
						int sel_movie = TortezaMenuData.GetSelectParam ( 12 );
						int music_no = 0;
						for ( int i = 0 ; i < m_music_tbl.Length ; i++ ) {
							if ( m_music_tbl[i] == sel_idx ) {
								music_no = i;
								break;
							}
						}
						m_music_sel_no = music_no;

						m_game_mode = C_SOLVARIO_LOOP_RAND_MAX;

						// エリアを再度取得する.
						m_area_response = TortezaMenuData.GetLiveAreaResponseList();
						// エリア系のデータを作成する.
						CreateAreaList();

						m_guest_max = m_guest_list.Count;
						m_user_movie_list = m_area_response.userMovieList;

						// ムービーリスト作成.
						m_movie_tbl_list = MovieSortCalc( m_music_tbl[music_no] );
						m_movie_max = m_movie_tbl_list.Count;

						// ムービーを選択する.
						music_no = 0;
						for ( int i = 0 ; i < m_movie_tbl_list.Count ; i++ ) {
							if ( m_movie_tbl_list[i].id == sel_movie ) {
								music_no = i;
								break;
							}
						}
						m_movie_sel_no = music_no;

						m_guest_back_flg = true;
						SetMusicScrollTarget();
						if ( m_event_music_one_flg ) {
							m_music_sel_no = 0;
						}
						CreateMusicTbl();
						GuestAvatarCaptureOrder ( -1 );

						m_sub_title_no = 13;
						m_back_btn_enable = true;
					}
				}
				// Ex戻り
				else if ( TortezaMenuData.LiveToBoxExtend || TortezaMenuData.LiveToKobanShop ) {
					// 曲のインデックスを参照する.
					int sel_idx = TortezaMenuData.GetSelectParam ( 11 );
					int sel_movie = TortezaMenuData.GetSelectParam ( 12 );
					int music_no = 0;
					for ( int i = 0 ; i < m_music_tbl.Length ; i++ ) {
						if ( m_music_tbl[i] == sel_idx ) {
							music_no = i;
							break;
						}
					}
					m_music_sel_no = music_no;
					m_game_mode = 21;

					// エリアを再度取得する.
					m_area_response = TortezaMenuData.GetLiveAreaResponseList();
					// エリア系のデータを作成する.
					CreateAreaList();

					m_guest_max = m_guest_list.Count;
					m_user_movie_list = m_area_response.userMovieList;

					// ムービーリスト作成.
					m_movie_tbl_list = MovieSortCalc( m_music_tbl[m_music_sel_no] );
					m_movie_max = m_movie_tbl_list.Count;

					// ムービーを選択する.
					music_no = 0;
					for ( int i = 0 ; i < m_movie_tbl_list.Count ; i++ ) {
						if ( m_movie_tbl_list[i].id == sel_movie ) {
							music_no = i;
							break;
						}
					}
					m_movie_sel_no = music_no;

					m_guest_back_flg = true;
					SetMusicScrollTarget();
					if ( m_event_music_one_flg ) {
						m_music_sel_no = 0;
					}
					CreateMusicTbl();
					GuestAvatarCaptureOrder ( TortezaMenuData.LiveSelGuestPos );

					// 再挑戦のレスポンス部分を組み込んで、プレイ確認に行く
					m_sel_music_stamina = TortezaMenuData.SelMusicStamina;
					m_guest_sel_no = TortezaMenuData.SelGuestNo;
					// デッキデータ.
					DeckTextInit();
					m_sub_title_no = 26;
					m_back_btn_enable = true;
				}
			} // == ( area_response != null && partner list != null ...
		}
		// それ以外はライブ全体.
		else if ( m_mode_no == 1 ) {
			// ゲストストーリーから帰ってきた場合.
			if ( TortezaMenuData.LiveToGuestDetailFlg ) {
				if ( TortezaMenuData.GetSelectParam ( 8 ) != 0 ) {
					// In the all-live mode, select params 1 and 2 hold list indexes directly, not
					// ids. They are used as they are to index m_music_tbl and the movie list.
					m_music_sel_no = TortezaMenuData.GetSelectParam ( 1 );
					m_movie_sel_no = TortezaMenuData.GetSelectParam ( 2 );
					// 下位層でモードを指定する.
					m_game_mode = 19;

					// エリアを再度取得する.
					m_area_response = TortezaMenuData.GetLiveAreaResponseList();
					// ゲストのリストの取得
					m_guest_list = m_area_response.partnerList;
					// エリア系のデータを作成する.
					CreateAreaList();

					m_guest_max = m_guest_list.Count;
					m_user_movie_list = m_area_response.userMovieList;

					// ムービーリスト作成.
					m_movie_tbl_list = MovieSortCalc ( m_music_tbl[m_music_sel_no] );
					m_movie_max = m_movie_tbl_list.Count;

					m_guest_back_flg = true;
					SetMusicScrollTarget();
					CreateMusicTbl();

					// Param情報変換.
					TortezaMenuData.SetSelectParam( 11, m_music_tbl[m_music_sel_no] );
					// The restored indexes are turned back into ids and written to params 11 and
					// 12. For example, index 2 with m_music_tbl[2] = 15 stores 15 in param 11.
					TortezaMenuData.SetSelectParam( 12, m_movie_tbl_list[m_movie_sel_no ].id );
					GuestAvatarCaptureOrder ( TortezaMenuData.LiveSelGuestPos );

					m_sub_title_no = 17;
					m_back_btn_enable = true;
				}
			}
			else if ( TortezaMenuData.LiveToMovieShopFlg ) {
				// 曲のインデックスを参照する.
				int sel_idx = TortezaMenuData.GetSelectParam ( 11 );
				// A return from the movie shop in all-live mode reads ids from params 11 and 12,
				// unlike the guest details return, which reads indexes from params 1 and 2.
				int sel_movie = TortezaMenuData.GetSelectParam ( 12 );
				int music_no = 0;
				for ( int i = 0 ; i < m_music_tbl.Length ; i++ ) {
					if ( m_music_tbl[i] == sel_idx ) {
						music_no = i;
						break;
					}
				}
				m_music_sel_no = music_no;

				m_game_mode = C_SOLVARIO_LOOP_RAND_MAX;

				// エリアを再度取得する.
				m_area_response = TortezaMenuData.GetLiveAreaResponseList();
				// ゲストのリストの取得
				m_guest_list = m_area_response.partnerList;
				// エリア系のデータを作成する.
				CreateAreaList();

				m_guest_max = m_guest_list.Count;
				m_user_movie_list = m_area_response.userMovieList;

				// ムービーリスト作成.
				m_movie_tbl_list = MovieSortCalc( m_music_tbl[m_music_sel_no] );
				m_movie_max = m_movie_tbl_list.Count;

				// ムービーを選択する.
				music_no = 0;
				for ( int i = 0 ; i < m_movie_tbl_list.Count ; i++ ) {
					if ( m_movie_tbl_list[i].id == sel_movie ) {
						music_no = i;
						break;
					}
				}
				m_movie_sel_no = music_no;

				m_guest_back_flg = true;
				SetMusicScrollTarget();
				CreateMusicTbl();
				GuestAvatarCaptureOrder ( -1 );

				m_sub_title_no = 13;
				m_back_btn_enable = true;
			}
			// メンバーミッション
			else if ( TortezaMenuData.LiveToMemberMissionFlg ) {
				int flow_no = TortezaMenuData.LiveToMemberMissionFlowNo;
				if ( flow_no == 6 ) {
				}
				else if ( flow_no == C_SOLVARIO_LOOP_RAND_MIN ) {
					// 曲のインデックスを参照する.
					int sel_idx = TortezaMenuData.GetSelectParam ( 11 );
					int sel_movie = TortezaMenuData.GetSelectParam ( 12 );
					int music_no = 0;
					for ( int i = 0 ; i < m_music_tbl.Length ; i++ ) {
						if ( m_music_tbl[i] == sel_idx ) {
							music_no = i;
							break;
						}
					}
					m_music_sel_no = music_no;

					m_game_mode = C_SOLVARIO_LOOP_RAND_MAX;

					// エリアを再度取得する.
					m_area_response = TortezaMenuData.GetLiveAreaResponseList();
					// ゲストのリストの取得
					m_guest_list = m_area_response.partnerList;
					// エリア系のデータを作成する.
					CreateAreaList();

					m_guest_max = m_guest_list.Count;
					m_user_movie_list = m_area_response.userMovieList;

					// ムービーリスト作成.
					m_movie_tbl_list = MovieSortCalc( m_music_tbl[m_music_sel_no] );
					m_movie_max = m_movie_tbl_list.Count;

					// ムービーを選択する.
					music_no = 0;
					for ( int i = 0 ; i < m_movie_tbl_list.Count ; i++ ) {
						if ( m_movie_tbl_list[i].id == sel_movie ) {
							music_no = i;
							break;
						}
					}
					m_movie_sel_no = music_no;

					m_guest_back_flg = true;
					SetMusicScrollTarget();
					CreateMusicTbl();
					GuestAvatarCaptureOrder ( -1 );

					m_sub_title_no = 13;
					m_back_btn_enable = true;
				}
			}
			// Ex戻り
			else if ( TortezaMenuData.LiveToBoxExtend || TortezaMenuData.LiveToKobanShop ) {
				// The Ex return in all-live mode also reads indexes from params 1 and 2, and
				// converts them to ids in params 11 and 12 after the movie list is built.
				m_music_sel_no = TortezaMenuData.GetSelectParam ( 1 );
				m_movie_sel_no = TortezaMenuData.GetSelectParam ( 2 );
				m_game_mode = 21;

				// エリアを再度取得する.
				m_area_response = TortezaMenuData.GetLiveAreaResponseList();
				// ゲストのリストの取得
				m_guest_list = m_area_response.partnerList;
				// エリア系のデータを作成する.
				CreateAreaList();

				m_guest_max = m_guest_list.Count;
				m_user_movie_list = m_area_response.userMovieList;

				// ムービーリスト作成.
				m_movie_tbl_list = MovieSortCalc( m_music_tbl[m_music_sel_no] );
				m_movie_max = m_movie_tbl_list.Count;

				m_guest_back_flg = true;
				SetMusicScrollTarget();
				CreateMusicTbl();

				// Param情報変換.
				TortezaMenuData.SetSelectParam( 11, m_music_tbl[m_music_sel_no] );
				TortezaMenuData.SetSelectParam( 12, m_movie_tbl_list[m_movie_sel_no ].id );
				GuestAvatarCaptureOrder ( TortezaMenuData.LiveSelGuestPos );

				// 再挑戦のレスポンス部分を組み込んで、プレイ確認に行く
				m_sel_music_stamina = TortezaMenuData.SelMusicStamina;
				m_guest_sel_no = TortezaMenuData.SelGuestNo;
				// デッキデータ.
				DeckTextInit();
				m_sub_title_no = 26;
				m_back_btn_enable = true;
			}
		}
		// ライブ近く.
		else if ( m_mode_no == 0 ) {
			// ゲストストーリーから帰ってきた場合.
			if ( TortezaMenuData.LiveToGuestDetailFlg ) {
				// The nearby-live returns restore no music or movie index. They set
				// m_live_all_mode instead, which picks the sub screen to resume.
				if ( TortezaMenuData.GetSelectParam ( 8 ) != 0 ) {
					// 下位層でモードを指定する.
					m_game_mode = 19;

					// エリアを再度取得する.
					m_area_response = TortezaMenuData.GetLiveAreaResponseList();
					// ゲストのリストの取得
					m_guest_list = m_area_response.partnerList;
					// エリア系のデータを作成する.
					CreateAreaList();

					// In nearby mode the guest list is taken from the re-fetched area response,
					// and CreateMusicTbl runs before the avatar capture and the mission setup.
					m_guest_max = m_guest_list.Count;
					m_user_movie_list = m_area_response.userMovieList;

					CreateMusicTbl();

					GuestAvatarCaptureOrder ( TortezaMenuData.LiveSelGuestPos );

					SetMissionInit();

					// In mode 0, stamina is read from select param C_SOLVARIO_LOOP_RAND_MIN, not
					// from SelMusicStamina.
					m_sel_music_stamina = TortezaMenuData.GetSelectParam ( C_SOLVARIO_LOOP_RAND_MIN );

					// Live-all mode 11 is used only for the guest details return in nearby mode.
					m_live_all_mode = 11;

					m_guest_back_flg = true;
					SetMusicScrollTarget();

					m_sub_title_no = 17;
					m_back_btn_enable = true;
				}
			}
			else if ( TortezaMenuData.LiveToMovieShopFlg ) {
				// The movie shop return in nearby mode sets live-all mode C_SOLVARIO_LOOP_RAND_MIN
				// and runs SetMissionInit after the avatar capture.
				m_game_mode = C_SOLVARIO_LOOP_RAND_MAX;

				// エリアを再度取得する.
				m_area_response = TortezaMenuData.GetLiveAreaResponseList();
				// ゲストのリストの取得
				m_guest_list = m_area_response.partnerList;
				// エリア系のデータを作成する.
				CreateAreaList();

				m_guest_max = m_guest_list.Count;
				m_user_movie_list = m_area_response.userMovieList;

				CreateMusicTbl();
				GuestAvatarCaptureOrder ( -1 );

				SetMissionInit();

				m_live_all_mode = C_SOLVARIO_LOOP_RAND_MIN;

				m_guest_back_flg = true;
				SetMusicScrollTarget();

				m_sub_title_no = 13;
				m_back_btn_enable = true;
			}
			// メンバーミッション
			else if ( TortezaMenuData.LiveToMemberMissionFlg ) {
				int flow_no = TortezaMenuData.LiveToMemberMissionFlowNo;
				// Nearby mode checks member mission flow numbers 0, 3, 4 and 5, a different set
				// from the 6 and C_SOLVARIO_LOOP_RAND_MIN checked in the other modes. Flow 0 and
				// any unlisted number restore nothing.
				if ( flow_no == 0 ) {
				}
				else if ( flow_no == 3 ) {
					m_game_mode = C_SOLVARIO_LOOP_RAND_MAX;

					// エリアを再度取得する.
					m_area_response = TortezaMenuData.GetLiveAreaResponseList();
					// ゲストのリストの取得
					m_guest_list = m_area_response.partnerList;
					// エリア系のデータを作成する.
					CreateAreaList();

					m_guest_max = m_guest_list.Count;
					m_user_movie_list = m_area_response.userMovieList;

					CreateMusicTbl();
					GuestAvatarCaptureOrder ( -1 );

					// Flow 3 resumes at live-all mode 8. It skips SetMissionInit,
					// SetMusicScrollTarget and the guest back flag.
					m_live_all_mode = 8;

					m_sub_title_no = 21;
					m_back_btn_enable = true;
				}
				else if ( flow_no == 4 ) {
					m_game_mode = C_SOLVARIO_LOOP_RAND_MAX;

					// エリアを再度取得する.
					m_area_response = TortezaMenuData.GetLiveAreaResponseList();
					// ゲストのリストの取得
					m_guest_list = m_area_response.partnerList;
					// エリア系のデータを作成する.
					CreateAreaList();

					m_guest_max = m_guest_list.Count;
					m_user_movie_list = m_area_response.userMovieList;

					CreateMusicTbl();
					GuestAvatarCaptureOrder ( -1 );

					SetMissionInit();

					// Flow 4 resumes at live-all mode 9. It runs the mission setup and the scroll
					// target, but leaves the guest back flag unset.
					m_live_all_mode = 9;
					SetMusicScrollTarget();

					m_sub_title_no = 15;
					m_back_btn_enable = true;
				}
				else if ( flow_no == 5 ) {
					// Flow 5 follows the same steps as the movie shop return, including live-all
					// mode C_SOLVARIO_LOOP_RAND_MIN, but uses game mode C_SOLVARIO_LOOP_RAND_MAX.
					m_game_mode = C_SOLVARIO_LOOP_RAND_MAX;

					// エリアを再度取得する.
					m_area_response = TortezaMenuData.GetLiveAreaResponseList();
					// ゲストのリストの取得
					m_guest_list = m_area_response.partnerList;
					// エリア系のデータを作成する.
					CreateAreaList();

					m_guest_max = m_guest_list.Count;
					m_user_movie_list = m_area_response.userMovieList;

					CreateMusicTbl();
					GuestAvatarCaptureOrder ( -1 );

					SetMissionInit();

					m_live_all_mode = C_SOLVARIO_LOOP_RAND_MIN;

					m_guest_back_flg = true;
					SetMusicScrollTarget();

					m_sub_title_no = 13;
					m_back_btn_enable = true;
				}
			}
			// Ex戻り
			else if ( TortezaMenuData.LiveToBoxExtend || TortezaMenuData.LiveToKobanShop ) {
				m_game_mode = 21;

				// エリアを再度取得する.
				m_area_response = TortezaMenuData.GetLiveAreaResponseList();
				// ゲストのリストの取得
				m_guest_list = m_area_response.partnerList;
				// エリア系のデータを作成する.
				CreateAreaList();

				m_guest_max = m_guest_list.Count;
				m_user_movie_list = m_area_response.userMovieList;

				CreateMusicTbl();
				GuestAvatarCaptureOrder ( TortezaMenuData.LiveSelGuestPos );

				SetMissionInit();

				// 再挑戦のレスポンス部分を組み込んで、プレイ確認に行く
				m_sel_music_stamina = TortezaMenuData.SelMusicStamina;
				m_guest_sel_no = TortezaMenuData.SelGuestNo;
				// デッキデータ.
				DeckTextInit();
				// Live-all mode 12 is used for the Ex return in nearby mode, and it is set after
				// the deck text has been rebuilt.
				m_live_all_mode = 12;
				m_guest_back_flg = true;
				SetMusicScrollTarget();

				m_sub_title_no = 26;
				m_back_btn_enable = true;
			}
		}

		// 演出終わり.
		// 難易度テーブル.
		m_dif_str_tbl = new string[4];
		// The difficulty label table has four entries, indexed 0 to 3.
		m_dif_str_tbl[0] = C_BEGINNER_STR;
		m_dif_str_tbl[1] = C_NORMAL_STR;
		m_dif_str_tbl[2] = C_HARD_STR;
		m_dif_str_tbl[3] = C_PRO_STR;

		// ゲーム系.
		//--------------------
		// オールゲームテーブル.
		m_game_str_tbl = new string[3];
		// Game labels are indexed by game number, and game numbers 0 and 2 share the same live
		// label.
		m_game_str_tbl[0] = C_LIVE_STR;
		m_game_str_tbl[1] = C_RHYTHM_STR;
		m_game_str_tbl[2] = C_LIVE_STR;

		// プレイ待ち.
		m_play_game_wait_flow = 0;

		// ダイアログの演出はゲーム側で管理する.
		m_dialog_manager.SetAutoDeleteFlg(false);
		// Auto delete is turned off, and the dialog manager shares this flow's audio manager and
		// clips.
		m_dialog_manager.SetAudioManager (m_audio_manager);
		m_dialog_manager.SetAudioClipTbl (m_audio_clip_tbl);

		// スプライト切り替え.
		int change_num = (m_mode_no + 1) % m_view_max_num;
		// スコアランキング戻りの時は強制で入れ替え.
		if ( TortezaMenuData.EventChallengeLiveFlg ||
			TortezaMenuData.EventBingoLiveFlg ||
			TortezaMenuData.EventScoreRankingLiveFlg ) {
			// In any event live, the page is forced to 3 % m_view_max_num. With no events there
			// are 2 pages, giving 1; with two events there are 4 pages, giving 3. Otherwise the
			// page after the current mode is used with wrap-around, so mode 1 with 2 pages gives
			// 0.
			change_num = 3 % m_view_max_num;
		}
		// The selected page's sprite index comes from the page table built earlier, so an event
		// page shows its event sprite from 3 to 7.
		m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite( m_game_mode_view_tbl[change_num] );
		// Scrolling is recalculated from position 0 without the option given by the second
		// argument.
		ScrollCalc( 0.0f, false );

		// The four all-live sub screen scripts are fetched and each one is initialized. Audio, the
		// asset loader and the dialog manager are handed over after each Init call.
		m_live_all_city_scr = m_live_all_city_obj.GetComponent<LanrarelLiveAllCity>();
		m_live_all_mission_scr = m_live_all_mission_obj.GetComponent<TortezaLiveAllMissionIn>();
		m_live_all_music_scr = m_live_all_music_obj.GetComponent<TortezaLiveMusicList>();
		m_live_all_movie_scr = m_live_all_movie_obj.GetComponent<TortezaLiveMovieList>();
		m_live_all_city_scr.Init();
		m_live_all_city_scr.SetAudio ( m_audio_manager, m_audio_clip_tbl );
		m_live_all_mission_scr.Init();
		m_live_all_music_scr.Init();
		m_live_all_music_scr.SetAudio ( m_audio_manager, m_audio_clip_tbl );
		m_live_all_movie_scr.Init();
		m_live_all_movie_scr.SetAudio ( m_audio_manager, m_audio_clip_tbl );
		m_live_all_movie_scr.SetAssetLoader ( m_asset_loader_sub );
		m_live_all_movie_scr.SetDialogManager ( m_dialog_manager );

		// ローディング前にこれだけは最低でも呼ぶ.
		m_web_view.SetCanvasParentFalse(true);
		// These web view calls are made before any loading starts.
		m_web_view.SetAudio ( m_audio_manager, m_audio_clip_tbl );
		m_web_view_flg = false;

		// The response flag starts false on every entry.
		m_response_flg = false;

		// The same page calculation is repeated after ScrollCalc and the sub screen Init calls,
		// and the first sprite is set again from its result.
		change_num = (m_mode_no + 1) % m_view_max_num;
		// スコアランキング戻りの時は強制で入れ替え.
		if ( TortezaMenuData.EventChallengeLiveFlg ||
			TortezaMenuData.EventBingoLiveFlg ||
			TortezaMenuData.EventScoreRankingLiveFlg ) {
			change_num = 3 % m_view_max_num;
		}
		m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite( m_game_mode_view_tbl[ change_num ] );
		// スプライト切り替え.
		m_sprite_change_tbl[8].m_sprite_change_list[0].SetSprite( m_game_no );
		// The game number and difficulty number are used directly as sprite indexes.
		m_sprite_change_tbl[8].m_sprite_change_list[1].SetSprite( m_diff_no );
		// The music length number goes through the swap table, so LiveGameLen has to be 0 or 1.
		m_sprite_change_tbl[8].m_sprite_change_list[2].SetSprite( m_music_len_change_tbl[m_music_len_no] );

		// シャチ初期化.
		//-----------------
		int solvario_loop_rand_max = m_solvario_parent_tbl.Length;
		// One object is created for each parent in m_solvario_parent_tbl. The random table starts
		// as the identity order 0, 1, 2 and so on, and all arrays share the parent count.
		m_solvario_random_tbl_size = solvario_loop_rand_max;
		m_solvario_obj_tbl = new UnityEngine.GameObject[solvario_loop_rand_max];
		m_solvario_gui_base_tbl = new CguiBase[solvario_loop_rand_max];
		m_solvario_random_tbl = new int[solvario_loop_rand_max];
		for ( int i = 0 ; i < m_solvario_parent_tbl.Length ; i++ ) {
			m_solvario_obj_tbl[i] = UnityEngine.Object.Instantiate (m_solvario_pre) as UnityEngine.GameObject;
			m_solvario_obj_tbl[i].transform.parent = m_solvario_parent_tbl[i].transform;
			m_solvario_obj_tbl[i].transform.localPosition = UnityEngine.Vector3.zero;
			m_solvario_gui_base_tbl[i] = m_solvario_obj_tbl[i].GetComponent<CguiBase>();
			m_solvario_random_tbl[i] = i;
		}
		// ちょい早めに走る.
		m_solvario_itv_timer = 5.0f + UnityEngine.Random.Range(1.0f, 2.0f);
		// The first timer value is 5 plus a random value between 1 and 2, so it lands between 6
		// and 7 seconds. The mode starts at none.
		m_solvario_mode = eSolvarioMode.none;
		// The change type is set to 1 before LiveAllChangeSprite runs.
		m_live_all_change_type = 1;
		LiveAllChangeSprite();

		// The movie shop value is reset to 0 on every entry.
		TortezaMenuData.LiveMovieShopVal = 0;

		// プレイ制御の初期化
		LiveBtnGameInit();

		// リストの初期化
		if ( TortezaMenuData.EventChallengeLiveFlg ||
			TortezaMenuData.EventBingoLiveFlg ||
			TortezaMenuData.EventScoreRankingLiveFlg ) {
			// Mission buttons are initialized only in the three event lives, after the live button
			// setup.
			MissionBtnInit();
		}

		// チュートリアル.
		if ( TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg ) {

			// The tutorial object is loaded by resource name, placed under this flow's object at
			// the local origin, and initialized before the chapter is read.
			UnityEngine.Object obj = UnityEngine.Resources.Load( "TortezaTutorial", typeof ( UnityEngine.GameObject ) );
			m_tutorial_obj = UnityEngine.Object.Instantiate (obj) as UnityEngine.GameObject;
			m_tutorial_obj.transform.parent = this.gameObject.transform;
			m_tutorial_obj.transform.localPosition = UnityEngine.Vector3.zero;
			m_tutorial_scr = m_tutorial_obj.GetComponent<global::TortezaTutorial>();
			m_tutorial_scr.Init();

			int old_flag = TortezaMenuData.GetTutorialChapterNo();

			// ゲームモードはライブにする.
			TortezaMenuData.LiveGameMode = 0;
			// During the tutorial the stored game mode is forced to 0, and the local copy is
			// updated to match.
			m_game_no = TortezaMenuData.LiveGameMode;

			// The stored chapter number decides where the tutorial resumes. Chapter 0 moves the
			// stored chapter on to 100 and starts at step 0. Numbers other than the listed values
			// leave both tutorial step fields unchanged.
			if ( old_flag == 0 ) {
				// 表示確認はいらないので先送り.
				TortezaMenuData.SetTutorialChapterNo( 100 );
				m_tutorial_no = 0;
				m_check_tutorial_no = 0;
				if ( !m_audio_manager.IIsPlaying( TortezaAudioManager.eAudioCategory.eAudioCategory_BGM ) ) {
					PlayBGM();
				}
			}
			else if ( old_flag == 200 ) {
				// ライブ再開
				m_tutorial_no = C_SOLVARIO_LOOP_RAND_MAX;
				// Chapter 200 resumes at step C_SOLVARIO_LOOP_RAND_MAX, with check number 15.
				m_check_tutorial_no = 15;
			}
			else if ( old_flag == 400 ) {
				// ライブ再開
				TortezaMenuData.SetTutorialChapterNo( 500 );
				// Chapter 400 moves the stored chapter on to 500 and then follows the same setup
				// as chapter 500.
				m_tutorial_no = 30;
				TortezaMenuData.LiveMode = 0;
				m_mode_no = TortezaMenuData.LiveMode;
				m_check_tutorial_no = 18;
				m_live_all_movie_scr.SetTutorialCalcFlg ( true );
				if ( !m_audio_manager.IIsPlaying( TortezaAudioManager.eAudioCategory.eAudioCategory_BGM ) ) {
					PlayBGM();
				}
			}
			else if ( old_flag == 500 ) {
				// ライブ再開
				m_tutorial_no = 30;
				// Chapter 500 forces live mode 0 after the pages and backgrounds were already
				// chosen. The m_mode_no value updated here is what the background choice below
				// uses.
				TortezaMenuData.LiveMode = 0;
				m_mode_no = TortezaMenuData.LiveMode;
				m_check_tutorial_no = 18;
				m_live_all_movie_scr.SetTutorialCalcFlg ( true );
				if ( !m_audio_manager.IIsPlaying( TortezaAudioManager.eAudioCategory.eAudioCategory_BGM ) ) {
					PlayBGM();
				}
			}
			else if ( old_flag == 600 ) {
				// Chapters 600 and 650 only set the tutorial step numbers, and they do not touch
				// the BGM.
				m_tutorial_no = 50;
				m_check_tutorial_no = 34;
			}
			else if ( old_flag == 650 ) {
				m_tutorial_no = 0;
				m_check_tutorial_no = 41;
			}

			// チュートリアルウィンドウ.
			m_tutorial_window = m_tutorial_scr.GetWindowScript();
			// The tutorial window is initialized, but it starts hidden and screen touch starts
			// disabled.
			m_tutorial_window.Init();
			m_tutorial_scr.SetWindowEnable( false );
			m_tutorial_scr.SetScreenTouchEnable( false, false );
		}

		// For game number 2, BGM is started if none is playing.
		if ( m_game_no == 2 && !m_audio_manager.IIsPlaying( TortezaAudioManager.eAudioCategory.eAudioCategory_BGM ) ) {
			PlayBGM();
		}

		if ( m_mode_no == 1 || m_mode_no == 3 ) {
			// Mode 1 or 3 shows background 0 and records 0 in select param 9. Any other mode shows
			// background 1 and records 1.
			m_bg_obj_tbl[0].SetActive(true);
			m_bg_obj_tbl[1].SetActive(false);
			TortezaMenuData.SetSelectParam ( 9, 0 );
		}
		else {
			m_bg_obj_tbl[0].SetActive(false);
			m_bg_obj_tbl[1].SetActive(true);
			TortezaMenuData.SetSelectParam ( 9, 1 );
		}

		// 再起して戻ってきた場合の制御でエラーが出る為制御
		m_game_response_flg = false;

		// The top page number is reset, and the guest coop flag is copied at this point.
		TortezaMenuData.ExtTopPageNo = 0;
		// ゲスト化のフラグを更新しておく
		m_coop_flg = TortezaMenuData.GuestCoopFlg;

		// イベント時は各イベント開始時にまとめて読み込む
		if ( TortezaMenuData.EventChallengeLiveFlg ||
			TortezaMenuData.EventBingoLiveFlg ||
			TortezaMenuData.EventScoreRankingLiveFlg ) {
			// Event backgrounds are loaded only in the event lives, with the loaded flag cleared
			// first.
			m_event_bg_load_flg = false;
			LoadEventBgInit();
		}

		m_eve_movie_list = new System.Collections.Generic.List<qualanex.entity.EventMovie>();
		// Collects the movies of every event whose time window contains the current local time,
		// with both ends included. An event inside its window needs a non-null eventMovieList,
		// because List.AddRange throws on null.
		if ( TortezaMenuData.GetEventListResponse() != null && TortezaMenuData.GetEventListResponse().eventList != null ) {
			System.DateTime flow_time = System.DateTime.Now;
			for ( int i = 0 ; i < TortezaMenuData.GetEventListResponse().eventList.Count ; i++ ) {
				qualanex.entity.Event event_data = TortezaMenuData.GetEventListResponse().eventList[i];
				if ( flow_time.CompareTo( event_data.endEventDate ) <= 0 && flow_time.CompareTo( event_data.startEventDate ) >= 0 ) {
					m_eve_movie_list.AddRange( event_data.eventMovieList );
				}
			}
		}

		// NEWチャレンジ
		m_new_challenge_in_scr = m_new_challenge_mission_in.GetComponent<PelsanexChallengemissionNewIn>();
		// The new challenge component is fetched and initialized on every entry, whatever the mode
		// or event.
		m_new_challenge_in_scr.Init();
	}
}
