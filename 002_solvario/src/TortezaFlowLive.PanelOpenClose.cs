/*
 * Opens, closes and switches the panels of the live song-selection menu: the high-score detail,
 * the relogin notice, the all-city, mission, music and movie lists, the guest and deck pickers,
 * and the music, movie and guest scroll screens. The list transitions turn objects in shared
 * tables on or off and set z/y positions and mask tiling. They then set m_scroll_y_pos,
 * m_scroll_ofs, m_scroll_y_point and m_scroll_speed and call ScrollCalc(0) so the list is laid out
 * at the new position. Scroll positions are kept per screen in m_scroll_old_pos and
 * m_scroll_old_point: index 0 for music, 1 for movie and 2 for guest. They are written when a
 * screen is left and read when it is entered again. MovieOpen and GuestOpen build their screens by
 * calling the simpler transitions in order and change m_game_mode between the calls.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;
using System.Xml.XPath;

public partial class TortezaFlowLive : TortezaFlowBase
{
	/// <summary>
	/// Fills the best-result panel for the song at list slot btn_tmp. With live_city true it reads
	/// the current on-screen selection fields; otherwise it reads the copy stored in TortezaMenuData,
	/// which LiveAllMusicOpen writes before the all-songs list opens.
	/// </summary>
	void ViewHighScore( int btn_tmp , bool live_city = true )
	{
			int	game_no;		// ゲームNO.
			int	music_len;		// 曲の長さNO.
			int	diff_no;		// Easyかどうか

			if ( live_city == true )	// ライブシティno
			{
				game_no   = m_game_no;		// ゲームNO.
				music_len = m_music_len_no;	// 曲の長さNO.
				diff_no   = m_diff_no;		// Easyかどうか
			}
			else
			{
				game_no   = TortezaMenuData.LiveGameMode		;		// ゲームNO.
				music_len = TortezaMenuData.LiveGameLen			;		// 曲の長さNO.
				diff_no   = TortezaMenuData.LiveDiff			;		// Easyかどうか
			}

			m_game_mode = 7 ;
			m_gui_base_not_init_tbl[0].Open() ;
			m_gui_btn_tbl[0].Open() ;
		
			m_press_timer = 0.0f ;
		
			// Music buttons stop taking hits while the panel is shown; MusicInitOpen,
			// MusicInitOpen2 and MovieCloseMusic enable them again.
			MusicButtonHitEnable( false ) ;
			int		j;
		
			// The lookup goes from list slot to music id, then to the Music entry, then to its
			// MusicItem for the chosen play settings, and last to the user's record for that item.
			int music_id = m_music_tbl[btn_tmp];

			qualanex.entity.Music music = m_music_list.Find( ( qualanex.entity.Music i ) => { return ( i.id == music_id) ; } );
			// game_no and music_len are list indices and are mapped through m_game_no_change_tbl
			// and m_music_len_change_tbl before they are compared, while diff_no is compared as
			// is; with live_city false these come from the stored copy, so they match the settings
			// in force when the list was opened.
			qualanex.entity.MusicItem music_item = music.musicItemList.Find( ( qualanex.entity.MusicItem i ) => { return ( i.type == m_game_no_change_tbl[game_no] && i.musicType == m_music_len_change_tbl[music_len] && i.defficulty == diff_no ) ; } ) ;
			// Find returns null when the user has no record for this item; the defaults below then
			// apply.
			qualanex.entity.UserMusicItem userMusicItem = m_area_response.userMusicItemList.Find( ( qualanex.entity.UserMusicItem i ) => { return ( i.musicItemId == music_item.id) ; } );

			// 曲名表示替え
			m_exp_change_title_render.sprite = m_music_title.GetIdToSprite( music_id ) ;
		
			for(  j=0 ; j < 4 ; j++ ) m_text_base_tbl[j].SetEnable( true ) ;

			// The counters default to 0 and every star index defaults to -1, which means hidden in
			// the display steps below.
			int score_value_win = 0;
			int score_value = 0;
			int combo_value = 0;
			int music_num = 0;
			int iRankStar = -1 ;			// ランクの星
			int iScoreRankStar = -1 ;		// スコアランクの星
			int iTotalRankStar = -1 ;		// 総合スコアランクの星
			int iFullComboStar = -1 ;		// フルコンボ

			if (userMusicItem != null)
			{
				score_value_win = (int)userMusicItem.bestRankValue;
				score_value = (int)userMusicItem.bestScore;
				combo_value = (int)userMusicItem.bestComboCount;
				music_num = userMusicItem.clearCount;
				
				// The rank index runs the other way from the stored rank: bestRank 2 gives 3 and
				// bestRank 5 gives 0, while anything above 5 gives a negative index and hides the
				// star.
				iRankStar = 5 - userMusicItem.bestRank;
				iScoreRankStar = 5 - userMusicItem.bestScoreRank;
				// C# integer division truncates toward zero: a difference of 4 gives 2 and 3 gives
				// 1, and -1 also gives 0, which is still shown; only a difference of -2 or less
				// hides the star.
				iTotalRankStar = ( C_SOLVARIO_LOOP_RAND_MIN - userMusicItem.bestTotalRank )/2;
				// Full-combo type 2 selects sprite 0 and any other positive type selects 1; 0 or
				// below keeps -1 and hides the object.
				if(userMusicItem.bestFullComboType>0)
				{
					if(userMusicItem.bestFullComboType==2)
					{
						iFullComboStar = 0 ;
					}
					else
					{
						iFullComboStar = 1;
					}
				}
			}
			// テキスト代入
			m_text_base_tbl[0].SetText( score_value_win.ToString() ) ;
			m_text_base_tbl[1].SetText( score_value.ToString() ) ;
			m_text_base_tbl[2].SetText( combo_value.ToString() ) ;
			m_text_base_tbl[3].SetText( music_num.ToString() ) ;
		
			// ランクの星
			if(iRankStar>=0)
			{
				m_obj_tbl[17].SetActive(true);
				m_sprite_change_tbl[3].m_sprite_change_list[0].SetSprite( iRankStar ) ;
			}
			else
			{
				m_obj_tbl[17].SetActive(false);
			}

			// スコアランクの星
			if(iScoreRankStar>=0)
			{
				m_obj_tbl[18].SetActive(true);
				m_sprite_change_tbl[4].m_sprite_change_list[0].SetSprite( iScoreRankStar ) ;
			}
			else
			{
				m_obj_tbl[18].SetActive(false);
			}

			// 総合スコアランクの星
			if(iTotalRankStar>=0)
			{
				m_obj_tbl[19].SetActive(true);
				m_sprite_change_tbl[5].m_sprite_change_list[0].SetSprite( iTotalRankStar );
			}
			else
			{
				m_obj_tbl[19].SetActive(false);
			}

			// フルコンボ
			if(iFullComboStar>=0)
			{
				// The full-combo object carries its own TortezaSpriteChange component, so its sprite
				// is set before the object is activated.
				TortezaSpriteChange spriteChange= m_obj_tbl[14].GetComponent<TortezaSpriteChange>();
				spriteChange.SetSprite( iFullComboStar ) ;
				m_obj_tbl[14].SetActive(true);
			}
			else
			{
				m_obj_tbl[14].SetActive(false);
			}
	}


	// 再ログインリストダイアログ出力
	private void ReloginCheck()
	{
		// DateTime.Compare gives a positive result only when the current time is later than
		// ReloginTime, so the dialog appears only after that moment has passed.
		int	compare = DateTime.Compare( DateTime.Now , TortezaMenuData.ReloginTime ) ;
		
		// ダイアログを表示するか、しないか。
		if ( !TortezaMenuData.TutorialFlg && !TortezaMenuData.TutorialLocalFlg ){
			if ( compare >= 1 ){ 
				// The dialog is only built when no other dialog is active, so an open dialog is
				// never overwritten; m_relogin_flg records that this one was raised.
				if ( m_dialog_manager.IsActiveDialog() == false ){ 
					m_relogin_flg = true ;
				
					m_dialog_manager.SetAutoDeleteFlg( false ) ;
					m_dialog_manager.SetDialogType( (int)TortezaDialogManager.eDialogType.one ) ;
					m_dialog_manager.SetButtonType( (int)TortezaDialogManager.eButtonType.center ) ;
					m_dialog_manager.SetTitle( TortezaDialogManager.C_TITLE_INFO ) ;
					m_dialog_manager.SetButtonTex( 0 , (int)edtDialogButtonTex.ok ) ;
					
					m_dialog_manager.SetTextCanvasParentFalse( true ) ;
					
					// AutoTitleSkip selects the tutorial relogin text instead of the standard
					// relogin text.
					if(TortezaMenuData.AutoTitleSkip == false){
						m_dialog_manager.SetText( fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.relogin_dialog ) ) ;
					}
					else{
						m_dialog_manager.SetText( fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.tuto_relogin ) ) ;
					}

					// Open is called last, after type, buttons, title and text have all been set.
					m_dialog_manager.Open() ; 
				}
			} 
		}
	}


	void LiveAllCityOpen()
	{
		m_live_all_city_scr.Open();
		m_main_menu.SetSubTitleNow( 27, false );
	}

	void LiveAllCityClose()
	{
		m_live_all_city_scr.Close();
	}

	/// <summary>
	/// Opens the effect toggle, the speed toggle and the change button; LiveExpChangeBtnOpen2 opens
	/// only the two toggles.
	/// </summary>
	void LiveExpChangeBtnOpen()
	{
		m_gui_base_not_init_tbl[7].Open(); // エフェクトのトグルボタン
		m_gui_base_not_init_tbl[8].Open(); // スピードのトグルボタン
		m_gui_base_not_init_tbl[9].Open(); // 変更ボタン
	}
	
	void LiveExpChangeBtnOpen2()
	{
		m_gui_base_not_init_tbl[7].Open(); // エフェクトのトグルボタン
		m_gui_base_not_init_tbl[8].Open(); // スピードのトグルボタン
	}
	
	/// <summary>
	/// Closes all three entries whichever opener was used, so it also pairs with
	/// LiveExpChangeBtnOpen2.
	/// </summary>
	void LiveExpChangeBtnClose()
	{
		m_gui_base_not_init_tbl[7].Close(); // エフェクトのトグルボタン
		m_gui_base_not_init_tbl[8].Close(); // スピードのトグルボタン
		m_gui_base_not_init_tbl[9].Close(); // 変更ボタン
	}

	// 全曲モードでの右上の変化ボタン
	void LiveAllChangeBtnOpen()
	{
		m_gui_base_not_init_tbl[5].Open();	//変更ボタン1
		m_gui_base_not_init_tbl[6].Open();	//変更ボタン2
		m_gui_base_not_init_tbl[C_SOLVARIO_LOOP_RAND_MIN].Open();	//情報ボタン
	}

	void LiveAllChangeBtnClose()
	{
		m_gui_base_not_init_tbl[5].Close();	//変更ボタン1
		m_gui_base_not_init_tbl[6].Close();	//変更ボタン2
		m_gui_base_not_init_tbl[C_SOLVARIO_LOOP_RAND_MIN].Close();	//情報ボタン
	}

	void LiveAllSelCityOpen()
	{
	
	}

	/// <summary>
	/// Closes the city list itself, the same as LiveAllCityClose.
	/// </summary>
	void LiveAllSelCityClose()
	{
		m_live_all_city_scr.Close();
	}

	/// <summary>
	/// The mission list opens over the city list, which is put into its selected-area view;
	/// LiveAllMissionClose reverses both steps.
	/// </summary>
	void LiveAllMissionOpen()
	{
		m_live_all_mission_scr.Open();

		m_live_all_city_scr.SelAreaView(true);
		m_main_menu.SetSubTitleNow( 21, true );


	}
	void LiveAllMissionClose()
	{
		m_live_all_mission_scr.Close();
		m_live_all_city_scr.SelAreaView(false);
	}

	void LiveGameButtonOpen()
	{
		// m_live_game_btn_flg keeps repeated calls from opening the bar again; LiveGameButtonClose
		// checks the same flag, so an open and a close always pair up.
		if ( m_live_game_btn_flg == false ){
			m_gui_base_tbl[2].Open();
			LiveExpChangeBtnOpen() ;
		}
		m_live_game_btn_flg = true ;
	}

	void LiveGameButtonClose()
	{
		if ( m_live_game_btn_flg == true ){
			m_gui_base_tbl[2].Close();
			LiveExpChangeBtnClose() ;
		}
		m_live_game_btn_flg = false ;
	}

	void LiveAllMusicOpen( bool flg = false )
	{
		{
			// These copies are what ViewHighScore reads when it is called with live_city false
			// from the all-songs list.
			TortezaMenuData.LiveGameMode 	= m_game_no		;		// ゲームNO.
			TortezaMenuData.LiveDiff		= m_diff_no		;		// Easyかどうか
			TortezaMenuData.LiveGameLen		= m_music_len_no;		// 曲の長さNO.
		}
		m_live_all_music_scr.SetOneMusicView( flg ) ;
		m_live_all_music_scr.Open();
		m_live_all_music_scr.ButtonUpdate();
		m_main_menu.SetSubTitleNow( 15, true );
	}

	void LiveAllMusicClose()
	{
		m_live_all_music_scr.Close();
	}

	void LiveAllMovieOpen()
	{
		m_live_all_movie_scr.Open();
		m_main_menu.SetSubTitleNow( 13, true );
		// Turns on the same two objects that ChangeModeBtnView toggles.
		m_obj_tbl[7].SetActive( true );
		m_obj_tbl[8].SetActive( true );

		// SelMusicCalc(true) here is paired with SelMusicCalc(false) in LiveAllMovieClose.
		m_live_all_music_scr.SelMusicCalc( true ); // スクロールの座標補正
	}

	void LiveAllMovieClose()
	{
		m_live_all_movie_scr.Close();
		m_live_all_music_scr.SelMusicCalc( false ); // スクロールの座標補正
	}

	void LiveAllGuestOpen()
	{
		m_obj_tbl[1].SetActive(true);
		m_obj_tbl[2].SetActive(true);

		m_guest_next_flg	= false ;

		// Hides the two mode buttons and, below, objects 9, C_SOLVARIO_LOOP_RAND_MIN and 11, which
		// the movie screens turn on.
		ChangeModeBtnView( false ) ;

		m_obj_tbl[9].SetActive( false ) ;
		m_obj_tbl[C_SOLVARIO_LOOP_RAND_MIN].SetActive( false ) ;
		m_obj_tbl[11].SetActive( false ) ;
		
		m_gui_base_not_init_tbl[3].Open();
		
		for ( int i=0 ; i < 6 ; i++ )

		{
			m_guest_obj_tbl[i].SetActive(true);
			// Each slot gets a single bit, from 1 for slot 0 up to 32 for slot 5.
			m_live_guest_scr[i].SetOshiMember( 1 << i ) ;
		}
		// スプリット演出を入れる為に6人目は非表示にする。
		m_guest_obj_tbl[5].SetActive( false ) ;

		{
			// Upを描画
			Vector3 pos = m_obj_tbl[1].transform.localPosition ;
			pos.z = C_MASK_GUEST_UP_Z ;
			m_obj_tbl[1].transform.localPosition = pos ;
			
			m_mask_scr[0].SetTiling( C_MASK_GUEST_UP_TAIL ) ;
			
			Vector3 mask_up_pos = m_mask_up.transform.localPosition ;
			mask_up_pos.y = C_MASK_GUEST_UP_POS ;
			m_mask_up.transform.localPosition = mask_up_pos ;
		}

        {
		m_scroll_ofs	= 0.0f ;
		// Starts from the stored TortezaMenuData.LiveAllGuestPos; the pixel position is the slot
		// index times C_GUEST_SCROLL_ITV, for example slot 3 gives 3*C_GUEST_SCROLL_ITV.
		m_scroll_y_point= TortezaMenuData.LiveAllGuestPos ;
		m_scroll_y_pos	= m_scroll_y_point*C_GUEST_SCROLL_ITV ;
		m_scroll_speed	= 0.0f ;
		// ScrollCalc is called only after all four scroll fields are set, with the speed zeroed so
		// no leftover motion carries into the new list.
		ScrollCalc( 0.0f ) ;
        }

		// シナリオモードならsubtitleを隠す
		if( TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg ){
			m_main_menu.SetSubTitleNow( 17, false );
		}else{
			m_main_menu.SetSubTitleNow( 17, true );
		}

		SetGuestButtonView();
	}

	void LiveAllGuestClose()
	{
		for( int i = 0; i < m_live_guest_scr.Length; i++ ) m_live_guest_scr[i].ClosePartsData() ;

		// The guest position is saved in index 2 here, and LiveAllDeckClose reads it back after
		// the deck screen has used the shared scroll fields.
		m_scroll_old_pos[2]   = m_scroll_y_point*C_GUEST_SCROLL_ITV ;
		m_scroll_old_point[2] = m_scroll_y_point ;

		for( int i = 0; i < m_live_guest_scr.Length; i++ ) m_live_guest_scr[i].ClosePartsData() ;

		m_parts_open = false ;
		m_gui_base_not_init_tbl[3].Close();
	}
	void LiveAllDeckOpen()
	{
		// The deck screen describes the guest chosen earlier, taken from
		// TortezaMenuData.GuestUserMeta.
		qualanex.entity.UserMeta user = TortezaMenuData.GuestUserMeta;
		
		// SE
		m_ae_tbl[0].Play() ;

		{
		m_gui_base_not_init_tbl[4].Open();

		m_scroll_ofs		= 0.0f ;

		// UseDeckNo counts from 1 and the scroll counts from 0: UseDeckNo 3 gives point 2,
		// position 2*-641 = -1282 and m_deck_sel_no 2; LiveAllDeckClose writes point+1 back.
		m_scroll_y_point	= TortezaMenuData.UseDeckNo-1 ;
		m_scroll_y_pos		= m_scroll_y_point*-641.0f ;

		m_deck_sel_no		= m_scroll_y_point ;
		
		int stand_music_id = TortezaMenuData.LiveMusicId ;
		
		m_title_render.sprite = m_music_title.GetIdToSprite( stand_music_id ) ;

		m_scroll_speed				= 0.0f ;

		ScrollCalc( 0.0f ) ;
		
		// The length sprite uses the mapped length value, not the raw m_music_len_no.
		m_sprite_change_tbl[7].m_sprite_change_list[0].SetSprite( m_music_len_change_tbl[m_music_len_no] ) ;
		{
			// 友情レベル表示
			int	i;
			int	friend_head = 0 ;	// 頭丸
			int	friend_body = 0 ;	// 体丸
			// A part whose skill is at its maximum leaves its friend level at 0; otherwise skillLv
			// is cast to int.
			if(!user.selectUserDeck.headUserAvatarParts.skillMax)
			{
				friend_head = (int)user.selectUserDeck.headUserAvatarParts.skillLv ;
			}
			if(!user.selectUserDeck.bodyUserAvatarParts.skillMax)
			{
				friend_body = (int)user.selectUserDeck.bodyUserAvatarParts.skillLv ;
			}

			int oshi = (int)user.selectUserDeck.userAvatarMember.avatarMemberId ;
			
	
			// Every confirm button in the table gets the same friend levels, friend color, guest
			// data and avatar sprite.
			for( i=0 ; i < m_play_confirm_scroll_btn_scr_tbl.Length ; i++ )
			{
				m_play_confirm_scroll_btn_scr_tbl[i].SetTextEnable( true ) ;
				m_play_confirm_scroll_btn_scr_tbl[i].SetFriendLv( friend_head , friend_body ) ;

                m_play_confirm_scroll_btn_scr_tbl[i].SetFriendWakuColor2( oshi ) ; // 友情レベルの色を設定
                
				m_play_confirm_scroll_btn_scr_tbl[i].SetGuestData( user ) ; // ゲストセットする

				// The guest avatar sprite is copied only when the table entry is not null, so the
				// button otherwise keeps its current sprite.
				if(m_sprite_tbl[m_guest_sel_no + (int)SPRITE_TABLE.XML_BASE]!=null)
				{
					m_play_confirm_scroll_btn_scr_tbl[i].m_avatar_sprite_tbl[1].sprite = m_sprite_tbl[m_guest_sel_no + (int)SPRITE_TABLE.XML_BASE];
				}
			}
		}

		m_main_menu.SetSubTitleNow( 26, true );
		SetPlayConfirmButtonView();
		}
	}
	void LiveAllDeckClose()
	{
		// Plays backward the same m_ae_tbl entry that LiveAllDeckOpen plays forward.
		m_ae_tbl[0].ReversePlay() ;

		m_gui_base_not_init_tbl[4].Close() ;
		m_play_confirm_scroll_obj_tbl[2].SetActive(false);
		// The deck number is saved before the next lines replace m_scroll_y_point with the guest
		// list position.
		TortezaMenuData.UseDeckNo = m_scroll_y_point+1 ;
		
		// Restores the guest list position that LiveAllGuestClose saved in index 2.
		m_scroll_y_pos				= m_scroll_old_pos[2];
		m_scroll_ofs				= 0.0f ;
		m_scroll_y_point			= m_scroll_old_point[2];
		
		
    	m_scroll_speed				= 0.0f ;
		
		ScrollCalc( 0.0f ) ;
		
		// Clears the text, player data and guest data set on each confirm button in
		// LiveAllDeckOpen.
		for( int i=0 ; i < m_play_confirm_scroll_btn_scr_tbl.Length ; i++ )
		{
			m_play_confirm_scroll_btn_scr_tbl[i].SetTextEnable( false ) ;
				
			m_play_confirm_scroll_btn_scr_tbl[i].ClosePlayerData() ;
			m_play_confirm_scroll_btn_scr_tbl[i].CloseGuestData() ;
		}
				
		m_main_menu.SetSubTitleNow( 17, true );
		SetGuestButtonView() ;
	}

	void ChangeModeBtnView( bool view_flg )
	{
		m_obj_tbl[7].SetActive( view_flg ) ;
		m_obj_tbl[8].SetActive( view_flg ) ;
	}

	/// <summary>
	/// Rebuilds the music-selection screen: opens the bottom bar, the filter, the toggle buttons
	/// and the six music buttons, then restores the music scroll position.
	/// </summary>
	void MusicInitOpen()
	{
		m_gui_base_tbl[2].Open() ;
		m_gui_base_tbl[3].Open(); // 楽曲絞込み
		LiveExpChangeBtnOpen() ;

		for( int i=0 ; i < 6 ; i++ ){ m_music_gui_btn_tbl[i].Open() ; }
		
		// 視聴モードの変更
		int mode_no = (m_mode_no+1)%m_view_max_num ;
		if(TortezaMenuData.EventChallengeLiveFlg || TortezaMenuData.EventBingoLiveFlg || TortezaMenuData.EventScoreRankingLiveFlg)
		{
			// Eventモードの時は、視聴モードを「ＭＵＳＩＣ」に固定する。
			mode_no = (3)%m_view_max_num ;
		}
		m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite( m_game_mode_view_tbl[mode_no] ) ;


		// 監督指示書
		m_sprite_change_tbl[8].m_sprite_change_list[0].SetSprite( m_game_no ) ;
		// The three sprites of the instruction sheet show game number, difficulty and mapped
		// length.
		m_sprite_change_tbl[8].m_sprite_change_list[1].SetSprite( m_diff_no ) ;
		m_sprite_change_tbl[8].m_sprite_change_list[2].SetSprite( m_music_len_change_tbl[m_music_len_no] ) ;

		m_obj_tbl[1].SetActive(true);
		m_obj_tbl[2].SetActive(true);
		MusicButtonHitEnable( true ) ;

		// 楽曲選曲ボタンの表示
		Vector3 back_seat_pos = m_music_obj_tbl[0].transform.localPosition ;
		// The z here is 585, the same as in MusicInitOpen2 and MovieCloseMusic; the movie screens
		// set C_MUSIC_TOP_BTN_Z instead.
		back_seat_pos.z	= 585.0f;
		m_music_obj_tbl[0].transform.localPosition = back_seat_pos ;



		// 楽曲背景(下)
		m_obj_tbl[3].SetActive( true ) ;
		
		{
			Vector3 pos = m_obj_tbl[1].transform.localPosition ;
			pos.z = 150.0f ;
			pos.y = 0.01f ;
			m_obj_tbl[1].transform.localPosition = pos ;
			
			pos = m_obj_tbl[2].transform.localPosition ;
			pos.z = 150.0f ;
			m_obj_tbl[2].transform.localPosition = pos ;
		}
		
		m_obj_tbl[5].SetActive( true ) ;
		m_obj_tbl[6].SetActive( true ) ;

		// Index 0 is filled by MusicCloseMovie when the music list is left, or by MovieOpen and
		// GuestOpen from m_music_sel_no.
		m_scroll_y_pos   = m_scroll_old_pos[0] ;
		m_scroll_ofs	 = 0.0f ;
		
		m_scroll_y_point = m_scroll_old_point[0] ;
		
		MusicButtonEnable( true , -1 ) ;

		m_scroll_speed	= 0.0f ;

		ScrollCalc( 0.0f ) ;
		{
			if ( TortezaMenuData.EventChallengeLiveFlg || TortezaMenuData.EventBingoLiveFlg || TortezaMenuData.EventScoreRankingLiveFlg ){
				m_main_menu.SetSubTitleNow( 15, true );
			}else{
				m_main_menu.SetSubTitleNow( 25, false );
			}
		}

		SetMusicButtonView();
		SetMusicButtonCampaign() ;
		
		bool flg = true ;
		// During any event live the game-in button opens with false.
		if ( TortezaMenuData.EventChallengeLiveFlg || TortezaMenuData.EventBingoLiveFlg || TortezaMenuData.EventScoreRankingLiveFlg ){ flg = false ; }
		m_live_btn_game_in_scr.Open( flg ) ;
	}
	/// <summary>
	/// Same as MusicInitOpen except that the bottom bar and toggle buttons are not opened, and with
	/// deck_flg true the game-in button is left as it is.
	/// </summary>
	void MusicInitOpen2( bool deck_flg = false )
	{
		m_gui_base_tbl[3].Open(); // 楽曲絞込み
		
		for( int i=0 ; i < 6 ; i++ ){ m_music_gui_btn_tbl[i].Open() ; }
		
		// 視聴モードの変更
		int mode_no = (m_mode_no+1)%m_view_max_num ;
		if(TortezaMenuData.EventChallengeLiveFlg || TortezaMenuData.EventBingoLiveFlg || TortezaMenuData.EventScoreRankingLiveFlg)
		{
			// Eventモードの時は、視聴モードを「ＭＵＳＩＣ」に固定する。
			mode_no = (3)%m_view_max_num ;
		}
		m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite( m_game_mode_view_tbl[mode_no] ) ;


		// 監督指示書
		m_sprite_change_tbl[8].m_sprite_change_list[0].SetSprite( m_game_no ) ;
		m_sprite_change_tbl[8].m_sprite_change_list[1].SetSprite( m_diff_no ) ;
		m_sprite_change_tbl[8].m_sprite_change_list[2].SetSprite( m_music_len_change_tbl[m_music_len_no] ) ;

		m_obj_tbl[1].SetActive(true);
		m_obj_tbl[2].SetActive(true);
		MusicButtonHitEnable( true ) ;

		// 楽曲選曲ボタンの表示
		Vector3 back_seat_pos = m_music_obj_tbl[0].transform.localPosition ;
		back_seat_pos.z	= 585.0f;
		m_music_obj_tbl[0].transform.localPosition = back_seat_pos ;



		// 楽曲背景(下)
		m_obj_tbl[3].SetActive( true ) ;
		
		{
			Vector3 pos = m_obj_tbl[1].transform.localPosition ;
			pos.z = 150.0f ;
			pos.y = 0.01f ;
			m_obj_tbl[1].transform.localPosition = pos ;
			
			pos = m_obj_tbl[2].transform.localPosition ;
			pos.z = 150.0f ;
			m_obj_tbl[2].transform.localPosition = pos ;
		}
		
		m_obj_tbl[5].SetActive( true ) ;
		m_obj_tbl[6].SetActive( true ) ;

		m_scroll_y_pos   = m_scroll_old_pos[0] ;
		m_scroll_ofs	 = 0.0f ;
		

		
		m_scroll_y_point = m_scroll_old_point[0] ;
		
		MusicButtonEnable( true , -1 ) ;

		m_scroll_speed	= 0.0f ;
		ScrollCalc( 0.0f ) ;
		{
			if ( TortezaMenuData.EventChallengeLiveFlg || TortezaMenuData.EventBingoLiveFlg || TortezaMenuData.EventScoreRankingLiveFlg ){
				m_main_menu.SetSubTitleNow( 15, true );
			}else{
				m_main_menu.SetSubTitleNow( 25, false );
			}
		}

		SetMusicButtonView();
		SetMusicButtonCampaign() ;
		
		bool flg = true ;
		if ( TortezaMenuData.EventChallengeLiveFlg || TortezaMenuData.EventBingoLiveFlg || TortezaMenuData.EventScoreRankingLiveFlg ){ flg = false ; }
		if( deck_flg == false ) 
		{
			m_live_btn_game_in_scr.Open( flg ) ;
		}
	}
	/// <summary>
	/// Moves from the music list to the movie list of the selected song; deck_flg true keeps the
	/// game-in button open.
	/// </summary>
	void MusicCloseMovie( bool deck_flg = false )
	{
		m_gui_base_not_init_tbl[2].Open() ; // LEVEL_EXPERT等を取得

		MusicButtonHitEnable( false ) ;

		m_live_music_scr[0].SetTextAllEnable( true ) ;
		m_live_music_scr[0].SetTextEnable( 2 , false ) ;
		
		for( int i=0 ; i < 4 ; i++ ) m_live_movie_scr[i].Open() ; // 動画リスト


		// The movie list is rebuilt for the selected song's id, and m_movie_max follows its count.
		m_movie_tbl_list	= MovieSortCalc( m_music_tbl[m_music_sel_no] );
		m_movie_max			= m_movie_tbl_list.Count ;

		// 楽曲選曲ボタンの表示
		m_music_obj_tbl[0].SetActive( true ) ;				// 楽曲選曲ボタン
		Vector3 back_seat_pos = m_music_obj_tbl[0].transform.localPosition ;
		back_seat_pos.z	= C_MUSIC_TOP_BTN_Z;
		m_music_obj_tbl[0].transform.localPosition = back_seat_pos ;

		m_obj_tbl[3].SetActive(false);
		
		{
			// Upを描画
			Vector3 pos = m_obj_tbl[1].transform.localPosition ;
			pos.z = 150.0f ;
			pos.y = 0.02f ;
			m_obj_tbl[1].transform.localPosition = pos ;
			
			pos = m_obj_tbl[2].transform.localPosition ;
			pos.z = 150.0f ;
			pos.y = 0.02f ;
			m_obj_tbl[2].transform.localPosition = pos ;
			
			m_mask_scr[0].SetTiling( C_MASK_MOVIE_UP_TAIL ) ;
			
			Vector3 mask_up_pos = m_mask_up.transform.localPosition ;
			mask_up_pos.y = C_MASK_MOVIE_UP_POS ;
			m_mask_up.transform.localPosition = mask_up_pos ;
		}
		
		m_obj_tbl[5].SetActive( false ) ;
		m_obj_tbl[6].SetActive( false ) ;

		// The music position must be saved here, before the next lines reset the scroll point to
		// 0.
		m_scroll_old_pos[0]   = m_scroll_y_point*C_MUSIC_SCROLL_ITV ;
		m_scroll_old_point[0] = m_scroll_y_point ;

		// The movie list always starts at its first entry here; MovieOpen restores a saved movie
		// position afterwards.
		m_scroll_y_pos	= 0.0f;
		m_scroll_ofs	= 0.0f ;
		m_scroll_y_point= 0;
		MusicButtonEnable( false , 0 ) ;
		
		m_obj_tbl[9].SetActive( true ) ;
		m_obj_tbl[C_SOLVARIO_LOOP_RAND_MIN].SetActive( true ) ;
		m_obj_tbl[11].SetActive( true ) ;
		
		
		m_scroll_speed		= 0.0f ;
		ScrollCalc( 0.0f ) ;
		m_main_menu.SetSubTitleNow( 13, true );
		SetMovieButtonView();
		
		if ( deck_flg == false ) 
		{
			m_live_btn_game_in_scr.Close() ;
		}
	}

	/// <summary>
	/// Reverses MusicCloseMovie: hides the four movie rows, re-enables the music buttons and
	/// restores the music scroll position from index 0.
	/// </summary>
	void MovieCloseMusic()
	{
		for( int i=0 ; i < 4 ; i++ ){ m_movie_obj_tbl[i].SetActive(false) ; m_live_movie_scr[i].SetTextAllEnable( false ) ; } // 動画リストを閉じる

		MusicButtonHitEnable( true ) ;


		// 楽曲選曲ボタンの表示
		Vector3 back_seat_pos = m_music_obj_tbl[0].transform.localPosition ;
		back_seat_pos.z	= 585.0f;
		m_music_obj_tbl[0].transform.localPosition = back_seat_pos ;


		// 楽曲背景(下)
		m_obj_tbl[3].SetActive( true ) ;
		
		{
			Vector3 pos = m_obj_tbl[1].transform.localPosition ;
			pos.z = 150.0f ;
			pos.y = 0.01f ;
			m_obj_tbl[1].transform.localPosition = pos ;
			
			pos = m_obj_tbl[2].transform.localPosition ;
			pos.z = 150.0f ;
			pos.y = 0.01f ;
			m_obj_tbl[2].transform.localPosition = pos ;
			
			m_mask_scr[0].SetTiling( C_MASK_MUSIC_UP_TAIL ) ;
			
			Vector3 mask_up_pos = m_mask_up.transform.localPosition ;
			mask_up_pos.y = C_MASK_MUSIC_UP_POS ;
			m_mask_up.transform.localPosition = mask_up_pos ;
		}
		
		m_obj_tbl[5].SetActive( true ) ;
		m_obj_tbl[6].SetActive( true ) ;
		
		m_scroll_y_pos		= m_scroll_old_pos[0] ;
		m_scroll_ofs		= 0.0f ;
		m_scroll_y_point	= m_scroll_old_point[0] ;
		
		// The hit box of this button is recalculated after the layout moves above and before the
		// music buttons are re-enabled.
		m_btn_adv_tbl[6].CalcHitBox();

		MusicButtonEnable( true , -1 ) ;
		
		m_obj_tbl[9].SetActive( false ) ;
		m_obj_tbl[C_SOLVARIO_LOOP_RAND_MIN].SetActive( false ) ;
		m_obj_tbl[11].SetActive( false ) ;
		
		m_scroll_speed		= 0.0f ;
		ScrollCalc( 0.0f ) ;
		{
			if ( TortezaMenuData.EventChallengeLiveFlg || TortezaMenuData.EventBingoLiveFlg || TortezaMenuData.EventScoreRankingLiveFlg ){
				m_main_menu.SetSubTitleNow( 15, true );
			}else{
				m_main_menu.SetSubTitleNow( 25, false );
			}
		}
		SetMusicButtonView();
		SetMusicButtonCampaign();

		bool flg = true ;
		if ( TortezaMenuData.EventChallengeLiveFlg || TortezaMenuData.EventBingoLiveFlg || TortezaMenuData.EventScoreRankingLiveFlg ){ flg = false ; }
		m_live_btn_game_in_scr.Open( flg ) ;
	}

	void MovieOpen()
	{
		m_obj_tbl[1].SetActive(true);
		m_obj_tbl[2].SetActive(true);

		//入ってくる前はmusic選曲
		m_game_mode = 6;
		// Index 0 is seeded from m_music_sel_no, so the MusicInitOpen call that follows places the
		// music list on the selected song.
		m_scroll_old_pos[0]   = m_music_sel_no*C_MUSIC_SCROLL_ITV ;
		m_scroll_old_point[0] = m_music_sel_no ;
		MusicInitOpen();


		//モードを変更
		m_game_mode = C_SOLVARIO_LOOP_RAND_MIN;
		// MusicCloseMovie resets the scroll point to 0, so the movie position is saved in index 1
		// first and restored further down.
		m_scroll_old_pos[1]   = m_movie_sel_no*C_MOVIE_SCROLL_ITV ;
		m_scroll_old_point[1] = m_movie_sel_no ;
		MusicCloseMovie(false);


		// The bottom bar, the filter and the toggle buttons are opened only if the bar is not
		// already playing its open.
		if ( m_gui_base_tbl[2].IsOpenPlaying() == false )
		{
			 m_gui_base_tbl[2].Open();
			 
			 m_gui_base_tbl[3].Open(); // 楽曲絞込み
			 LiveExpChangeBtnOpen() ;

		}

		m_obj_tbl[7].SetActive(true);
		m_obj_tbl[8].SetActive(true);
		m_obj_tbl[9].SetActive(true);
		m_obj_tbl[C_SOLVARIO_LOOP_RAND_MIN].SetActive(true);
		m_obj_tbl[11].SetActive(true);




		// These steps repeat the movie layout from MusicCloseMovie before the saved movie position
		// is applied.
		m_gui_base_not_init_tbl[2].Open() ; // LEVEL_EXPERT等を取得

		MusicButtonHitEnable( false ) ;

		m_live_music_scr[0].SetTextAllEnable( true ) ;
		m_live_music_scr[0].SetTextEnable( 2 , false ) ;
		
		for( int i=0 ; i < 4 ; i++ ) m_live_movie_scr[i].Open() ; // 動画リスト


		// 楽曲選曲ボタンの表示
		m_music_obj_tbl[0].SetActive( true ) ;				// 楽曲選曲ボタン
		Vector3 back_seat_pos = m_music_obj_tbl[0].transform.localPosition ;
		back_seat_pos.z	= C_MUSIC_TOP_BTN_Z;
		m_music_obj_tbl[0].transform.localPosition = back_seat_pos ;

		m_obj_tbl[3].SetActive(false);
		
		{
			// Upを描画
			Vector3 pos = m_obj_tbl[1].transform.localPosition ;
			pos.z = 150.0f ;
			m_obj_tbl[1].transform.localPosition = pos ;
			
			pos = m_obj_tbl[2].transform.localPosition ;
			pos.z = 150.0f ;
			m_obj_tbl[2].transform.localPosition = pos ;
			
			m_mask_scr[0].SetTiling( C_MASK_MOVIE_UP_TAIL ) ;
			
			Vector3 mask_up_pos = m_mask_up.transform.localPosition ;
			mask_up_pos.y = C_MASK_MOVIE_UP_POS ;
			m_mask_up.transform.localPosition = mask_up_pos ;
		}
		

		
		m_obj_tbl[5].SetActive( false ) ;
		m_obj_tbl[6].SetActive( false ) ;

		m_obj_tbl[9].SetActive( true ) ;
		m_obj_tbl[C_SOLVARIO_LOOP_RAND_MIN].SetActive( true ) ;
		m_obj_tbl[11].SetActive( true ) ;
		
		// Restores the movie position seeded above from m_movie_sel_no.
		m_scroll_y_pos		= m_scroll_old_pos[1] ;
		m_scroll_ofs		= 0.0f ;
		m_scroll_y_point	= m_scroll_old_point[1] ;
		

		
    	m_scroll_speed		= 0.0f ;
		ScrollCalc( 0.0f ) ;
		m_main_menu.SetSubTitleNow( 13, true );
		SetMovieButtonView();
		
	}

	/// <summary>
	/// Builds the guest screen from the music screen: it opens music, switches to movie, then hides
	/// both lists and shows the guest rows, and leaves m_game_mode at 11.
	/// </summary>
	void GuestOpen()
	{
		m_obj_tbl[1].SetActive(true);
		m_obj_tbl[2].SetActive(true);

		//入ってくる前はmusic選曲
		m_game_mode = 6;
		m_scroll_old_pos[0]   = m_music_sel_no*C_MUSIC_SCROLL_ITV ;
		m_scroll_old_point[0] = m_music_sel_no ;
		// MusicInitOpen2 is used here, so the bottom bar and toggle buttons are not opened on this
		// path.
		MusicInitOpen2();

		//モードを変更
		m_game_mode = C_SOLVARIO_LOOP_RAND_MIN;
		MusicCloseMovie(false);
		m_game_mode = 11 ;
		
		// Both lists that the earlier calls opened are hidden again, with their text turned off.
		for( int i=0 ; i < 6 ; i++ ){ m_music_obj_tbl[i].SetActive(false) ; m_live_music_scr[i].SetTextAllEnable( false ) ; } // 楽曲リストを閉じる
		for( int i=0 ; i < 4 ; i++ ){ m_movie_obj_tbl[i].SetActive(false) ; m_live_movie_scr[i].SetTextAllEnable( false ) ; } // 動画リストを閉じる

		m_obj_tbl[7].SetActive(false);
		m_obj_tbl[8].SetActive(false);
		m_obj_tbl[9].SetActive(false);
		m_obj_tbl[C_SOLVARIO_LOOP_RAND_MIN].SetActive(false);
		m_obj_tbl[11].SetActive(false);

		//guest表示
		m_gui_base_not_init_tbl[3].Open();
		for( int i=0 ; i < 6 ; i++ )
		{
			m_guest_obj_tbl[i].SetActive(true);
			m_live_guest_scr[i].SetOshiMember( 1 << i ) ;
		}
		// スプリット演出を入れる為に6人目は非表示にする。
		m_guest_obj_tbl[5].SetActive( false ) ;






		{
			// Upを描画
			Vector3 pos = m_obj_tbl[1].transform.localPosition ;
			pos.z = C_MASK_GUEST_UP_Z ;
			m_obj_tbl[1].transform.localPosition = pos ;
			
			m_mask_scr[0].SetTiling( C_MASK_GUEST_UP_TAIL ) ;
			
			Vector3 mask_up_pos = m_mask_up.transform.localPosition ;
			mask_up_pos.y = C_MASK_GUEST_UP_POS ;
			m_mask_up.transform.localPosition = mask_up_pos ;
		}

		m_scroll_ofs		= 0.0f ;
		// This path starts from TortezaMenuData.LiveSelGuestPos, while LiveAllGuestOpen uses
		// LiveAllGuestPos.
		m_scroll_y_point	= TortezaMenuData.LiveSelGuestPos ;
		m_scroll_y_pos		= m_scroll_y_point*C_GUEST_SCROLL_ITV ;
		m_scroll_speed		= 0.0f ;
		ScrollCalc( 0.0f ) ;
		m_main_menu.SetSubTitleNow( 17, true );

		SetGuestButtonView();
	}

	/// <summary>
	/// Moves from the movie list to the guest list, saving the movie position in index 1 so the
	/// movie list can return to it.
	/// </summary>
	void MovieCloseGuest()
	{
		m_mask_scr[0].SetTiling( C_MASK_GUEST_UP_TAIL ) ;
		
		Vector3 mask_up_pos = m_mask_up.transform.localPosition ;
		mask_up_pos.y = C_MASK_GUEST_UP_POS ;
		m_mask_up.transform.localPosition = mask_up_pos ;
		for( int i=0 ; i < 6 ; i++ ){ m_music_obj_tbl[i].SetActive(false) ; m_live_music_scr[i].SetTextAllEnable( false ) ; } // 楽曲リストを閉じる
		for( int i=0 ; i < 4 ; i++ ){ m_movie_obj_tbl[i].SetActive(false) ; m_live_movie_scr[i].SetTextAllEnable( false ) ; } // 動画リストを閉じる

		m_obj_tbl[7].SetActive(false);
		m_obj_tbl[8].SetActive(false);
		m_obj_tbl[9].SetActive(false);
		m_obj_tbl[C_SOLVARIO_LOOP_RAND_MIN].SetActive(false);
		m_obj_tbl[11].SetActive(false);

		//guest表示
		m_gui_base_not_init_tbl[3].Open();
		for( int i=0 ; i < 6 ; i++ ) 
		{
			m_guest_obj_tbl[i].SetActive(true);
			m_live_guest_scr[i].SetOshiMember( 1 << i ) ;
		}
		// スプリット演出を入れる為に6人目は非表示にする。
		m_guest_obj_tbl[5].SetActive( false ) ;

		// The movie position is saved before the scroll point is reset to 0 below.
		m_scroll_old_pos[1]   = m_scroll_y_point*C_MOVIE_SCROLL_ITV ;
		m_scroll_old_point[1] = m_scroll_y_point ;

        Vector3 pos = m_obj_tbl[1].transform.localPosition ;
        pos.z = C_MASK_GUEST_UP_Z ;
        m_obj_tbl[1].transform.localPosition = pos ;

		m_scroll_y_pos		= 0.0f;
		m_scroll_ofs		= 0.0f ;
		m_scroll_y_point	= 0;
		
    	m_scroll_speed		= 0.0f ;
		ScrollCalc( 0.0f ) ;
			// シナリオモードならsubtitleを隠す
			if( TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg ){
				m_main_menu.SetSubTitleNow( 17, false );
			}else{
				m_main_menu.SetSubTitleNow( 17, true );
			}

		// Closes the bottom bar and the toggle buttons directly, without going through
		// LiveGameButtonClose.
		m_gui_base_tbl[2].Close();
		LiveExpChangeBtnClose() ;		
		SetGuestButtonView();
	}
};
