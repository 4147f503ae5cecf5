/*
 * Switches the live screen's display mode and leaves it for the member mission flow, all through
 * fields shared across this partial class. ChangeModeCalc uses m_mode_no to pick masks,
 * backgrounds, the subtitle and two visibility flags. It then opens or closes the panel for
 * m_live_all_mode and the list for m_game_mode. If any event live flag is set, it clears those
 * flags and starts a wipe-out to another flow instead. TouchMemberMissionButton starts the same
 * kind of exit, stores the current mode in TortezaMenuData, closes whichever GUI is showing and
 * plays the OK sound.
 */
using UnityEngine;


public partial class TortezaFlowLive : TortezaFlowBase {
	/// <summary>
	/// Each branch sets mdisp, which drives the live-all panel, and adisp, which drives the song
	/// list. For example, m_mode_no 1 gives adisp true, mdisp false and m_game_mode 6, so the panel
	/// step closes the live-all panel and the list step opens the song list.
	/// </summary>
	private void ChangeModeCalc(){
		// Returns with no change while m_response_flg is set.
		if( m_response_flg == true ){ return; }

		bool		mdisp;
		bool		adisp;
		// This branch runs only when all three event live flags are false; otherwise the else
		// branch clears them and exits the screen.
		if((TortezaMenuData.EventChallengeLiveFlg == false) && (TortezaMenuData.EventBingoLiveFlg == false)&& (TortezaMenuData.EventScoreRankingLiveFlg == false)) {
			if( m_mode_no == 0  ){
				m_mask_obj_tbl[0].SetActive( false );
				m_mask_obj_tbl[1].SetActive( false );
				m_bg_obj_tbl[0].SetActive(  false );
				m_bg_obj_tbl[1].SetActive(  true );
				TortezaMenuData.SetSelectParam( TortezaMenuData.m_paramSELECT._menuChangeType, 1 );

				mdisp   = true;
				adisp   = false;
				// Resetting m_live_all_mode to 0 with mdisp true makes the panel step below open
				// the city panel and its change button.
				m_live_all_mode = 0;
				m_live_all_pin_map.SetAllVisible( true );
				m_main_menu.SetSubTitleNow( 27 );
			}else if( m_mode_no == 1 ){
				m_mask_obj_tbl[0].SetActive( true );
				m_mask_obj_tbl[1].SetActive( true );
				m_bg_obj_tbl[0].SetActive(  true );
				m_bg_obj_tbl[1].SetActive(  false );
				TortezaMenuData.SetSelectParam( TortezaMenuData.m_paramSELECT._menuChangeType, 0 );

				adisp   = true;
				mdisp   = false;
				m_game_mode = 6;//曲一覧
				m_live_all_pin_map.SetAllVisible( false );
				m_main_menu.SetSubTitleNow( 25 );
				// Only mode 1 resets m_mission_diff_set; the fallback branch does the same setup
				// without it.
				m_mission_diff_set = -1;

				m_live_all_change_type = 1;
				LiveAllChangeSprite();

			}else if(m_mode_no == 2 ){
				m_mask_obj_tbl[0].SetActive( false );
				m_mask_obj_tbl[1].SetActive( false );
				mdisp   = false;
				adisp   = false;

                m_main_menu.SetSubTitleNow( 14 );
				// Both flags are false here, so the later steps close the current panel and, at
				// game mode 6, the song list while the wipe plays.
				m_next_flow_no = TortezaMenuData.EventTopFlowNo;
                TortezaMenuData.EventPageNo = 0;
				// m_out_wait_flg, the stopped model capture and the wipe-in together start leaving
				// the screen toward m_next_flow_no.
				m_out_wait_flg = true;
				m_model_capture.LoadStop();
				m_capture_stop_flg = true;
                m_wipe_manager.SetWipeInEnable(true);
				m_wipe_manager.WipeInPlay();
		    }else{
			m_mask_obj_tbl[0].SetActive( true );
			m_mask_obj_tbl[1].SetActive( true );
			m_bg_obj_tbl[0].SetActive(  true );
			m_bg_obj_tbl[1].SetActive(  false );
			TortezaMenuData.SetSelectParam( TortezaMenuData.m_paramSELECT._menuChangeType, 0 );

			adisp   = true;
			mdisp   = false;
			m_game_mode = 6;//曲一覧
			m_live_all_pin_map.SetAllVisible( false );
			m_main_menu.SetSubTitleNow( 25 );

			m_live_all_change_type = 1;
			LiveAllChangeSprite();

		}

		}else{
			// Resetting m_mode_no to 0 and clearing the event flags means a later call takes the
			// normal path.
			m_mode_no = 0;
			m_mask_obj_tbl[0].SetActive( false );
			m_mask_obj_tbl[1].SetActive( false );
			mdisp   = false;
			adisp   = false;

			TortezaMenuData.EventChallengeLiveFlg = false;
			TortezaMenuData.EventBingoLiveFlg = false;
			TortezaMenuData.EventScoreRankingLiveFlg = false;

			m_main_menu.SetSubTitleNow( 14 );
			// Event-live exits always go to flow 11, unlike mode 2, which reads
			// TortezaMenuData.EventTopFlowNo.
			m_next_flow_no = 11;
			m_out_wait_flg = true;
			m_model_capture.LoadStop();
			m_capture_stop_flg = true;
            m_wipe_manager.SetWipeInEnable(true);
			m_wipe_manager.WipeInPlay();
	    }

        // Values of m_live_all_mode other than 0 and 3 to 7 skip this step.
        if( m_live_all_mode == 0 ){
			if( mdisp == false ) {
				LiveAllCityClose();
				LiveAllChangeBtnClose();
			}else{
				LiveAllCityOpen();
				LiveAllChangeBtnOpen();
			}
		}else if( m_live_all_mode == 3 ){
			if( mdisp == false ) {
				LiveAllMissionClose();
				LiveAllChangeBtnClose();
			}else{
				LiveAllMissionOpen();
				LiveAllChangeBtnOpen();
			}
		}else if( m_live_all_mode == 4 ){
			if( mdisp == false ) {
				LiveAllMusicClose();
                // Together with the m_live_all_mode check in the song list step, this keeps the
                // two steps from both closing this button.
                if (m_game_mode != 6) {
                    m_live_btn_game_in_scr.Close();
                }
			}else{
				LiveAllMusicOpen();
                LiveGameButtonOpen();
                m_live_btn_game_in_scr.Open();
                MissionBtnInit();
            }
		}else if( m_live_all_mode == 5 ){
			if( mdisp == false ) {
				LiveAllMovieClose();
			}else{
				LiveAllMovieOpen();
                LiveGameButtonOpen();
			}
		}else if( m_live_all_mode == 6 ){
			if( mdisp == false ) {
				LiveAllGuestClose();
			}else{
				LiveAllGuestOpen();
			}
		}else if( m_live_all_mode == 7 ){
			if( mdisp == false ) {
				LiveAllDeckClose();
			}else{
				LiveAllDeckOpen();
			}
		}

		// This step keys on m_game_mode, which mode 0 and mode 2 leave as it was.
		if( m_game_mode == 6){
			MusicButtonHitEnable( adisp );
			MusicButtonEnable(adisp, -1);
            if ( adisp == false ){
                m_gui_base_tbl[ 2 ].Close();
				m_gui_base_tbl[ 3 ].Close();
				LiveExpChangeBtnClose();
				if( m_live_all_mode != 4 ){
                    m_live_btn_game_in_scr.Close();
                }
                m_live_game_btn_flg = false;

			}else{
                m_gui_base_tbl[ 2 ].Open();
				m_gui_base_tbl[ 3 ].Open();
				LiveExpChangeBtnOpen();
				m_obj_tbl[ 5 ].SetActive( adisp );
				m_obj_tbl[ 6 ].SetActive( adisp );
				m_obj_tbl[ 3 ].SetActive( adisp );
				// Opens the first six song buttons, so m_music_gui_btn_tbl must hold at least six
				// entries.
				for( int i = 0; i < 6; i++){
					m_music_gui_btn_tbl[ i ].Open();
				}
				Vector3 vec;
				vec = m_music_obj_tbl[ 0 ].transform.localPosition;
				// Fixed local positions put the song list objects back in their list layout.
				vec.z = 585f;
				m_music_obj_tbl[ 0 ].transform.localPosition = vec;
				m_obj_tbl[ 3 ].SetActive( true );
				vec = m_obj_tbl[ 1 ].transform.localPosition;
				vec.z = 150f;
				vec.y = 0.01f;
				m_obj_tbl[ 1 ].transform.localPosition = vec;
				vec = m_obj_tbl[ 2 ].transform.localPosition;
				vec.z = 150f;
				vec.y = 0.01f;
				m_obj_tbl[ 2 ].transform.localPosition = vec;

				m_mask_scr[ 0 ].SetTiling( C_MASK_MUSIC_UP_TAIL );
				vec = m_mask_up.transform.localPosition;
				vec.y = C_MASK_MUSIC_UP_POS;
				m_mask_up.transform.localPosition = vec;


				m_obj_tbl[ 5 ].SetActive( true );
				m_obj_tbl[ 6 ].SetActive( true );

				// Restores the saved scroll position and point from slot 0 and zeroes offset and
				// speed, so ScrollCalc redraws from rest.
				m_scroll_y_pos   = m_scroll_old_pos[ 0 ];
				m_scroll_ofs     = 0.0f;
				m_scroll_y_point = m_scroll_old_point[ 0 ];
				m_btn_adv_tbl[ 6 ].CalcHitBox();
				m_scroll_speed = 0.0f;
				ScrollCalc( 0.0f, false );

                bool        btn_active = true;
                if(TortezaMenuData.EventChallengeLiveFlg == true || TortezaMenuData.EventBingoLiveFlg == true || TortezaMenuData.EventScoreRankingLiveFlg == true ){
                    btn_active = false;
                }
                m_live_btn_game_in_scr.Open( btn_active );
                
                SetMusicButtonView();
				SetMusicButtonCampaign();

			}
		}else if( m_game_mode == C_SOLVARIO_LOOP_RAND_MIN ){
			int		i;
			if( adisp == false ) {
				m_gui_base_not_init_tbl[ 2 ].Close();
				m_gui_base_tbl[ 2 ].Close();
				m_gui_base_tbl[ 3 ].Close();
				LiveExpChangeBtnClose();
				for( i = 1; i < 6; i++){
					m_music_obj_tbl[ i ].SetActive( adisp );
					m_live_music_scr[ i ].SetTextAllEnable( adisp );
				}

                m_live_game_btn_flg = false;
            }else{
				m_gui_base_not_init_tbl[ 2 ].Open();
				m_gui_base_tbl[ 2 ].Open();
				m_gui_base_tbl[ 3 ].Open();
				LiveExpChangeBtnOpen();
				m_music_obj_tbl[ 0 ].SetActive( adisp );
				m_live_music_scr[ 0 ].SetTextAllEnable( adisp );
			}

			m_live_music_scr[ 0 ].SetTextAllEnable( adisp );
			m_live_music_scr[ 0 ].SetTextEnable( 2, adisp );
			for( i = 0; i < 4; i++){
				m_movie_obj_tbl[ i ].SetActive( adisp );
				m_live_movie_scr[ i ].SetTextAllEnable( adisp );
			}

			SetMovieButtonView();
		}

		return;
	}
	/// <summary>
	/// Starts the exit to the flow stored in m_next_tbl[14].
	/// </summary>
	private void TouchMemberMissionButton(){
		{
			// During either tutorial flag the touch is ignored and nothing changes.
			if (TortezaMenuData.TutorialFlg == true || TortezaMenuData.TutorialLocalFlg == true) { return ; }
		}

		m_out_wait_flg = true;

		{
            m_wipe_manager.SetWipeInEnable(true);
            m_wipe_manager.WipeInPlay();
			m_model_capture.LoadStop();
			m_capture_stop_flg = true;
			m_next_flow_no = m_next_tbl[14];

			// In event mode the wipe-in is enabled and played a second time.
			if(m_event_mode_flg == true){
                m_wipe_manager.SetWipeInEnable(true);
                m_wipe_manager.WipeInPlay();
            }

            {
				TortezaMenuData.LiveToMemberMissionFlg = true;
				// Modes 1 and 3 store m_game_mode and other modes store m_live_all_mode. For
				// example, mode 0 with live-all mode 4 stores 4.
				if( m_mode_no == 1 || m_mode_no == 3){
					TortezaMenuData.LiveToMemberMissionFlowNo = m_game_mode;
				}else{
					TortezaMenuData.LiveToMemberMissionFlowNo = m_live_all_mode;
				}
			}

			// Closes only the GUI of the screen now showing, chosen the same way as the value just
			// stored.
			if( m_mode_no == 1 || m_mode_no == 3){
				if( m_game_mode == 6 ){
					m_gui_base_tbl[ 3 ].Close();
				}else if( m_game_mode == C_SOLVARIO_LOOP_RAND_MIN ){
					m_gui_base_tbl[ 3 ].Close();
					m_gui_base_not_init_tbl[ 2 ].Close();
				}else if( m_game_mode == 11 ){
					m_gui_base_not_init_tbl[ 3 ].Close();
				}else if( m_game_mode == 12 ){
					m_gui_base_not_init_tbl[ 4 ].Close();
					m_play_confirm_scroll_obj_tbl[ 2 ].SetActive( false );
					// Hides text, player data and guest data on every play-confirm scroll button
					// before the animation is reversed.
					for( int i = 0; i < m_play_confirm_scroll_btn_scr_tbl.Length; i++){
						m_play_confirm_scroll_btn_scr_tbl[ i ].SetTextEnable( false );
						m_play_confirm_scroll_btn_scr_tbl[ i ].ClosePlayerData();
						m_play_confirm_scroll_btn_scr_tbl[ i ].CloseGuestData();

					}
					m_ae_tbl[ 0 ].ReversePlay();
				}
			}else if( m_mode_no == 0){
				if( m_live_all_mode == 0 ){
					LiveAllCityClose();
					LiveAllChangeBtnClose();
				}else if( m_live_all_mode == 3 ){
					LiveAllMissionClose();
					LiveAllChangeBtnClose();
				}else if( m_live_all_mode == 4 ){
					LiveAllMusicClose();
				}else if( m_live_all_mode == 5 ){
					LiveAllMovieClose();
				}else if( m_live_all_mode == 6 ){
					LiveAllGuestClose();
				}else if( m_live_all_mode == 7 ){
					LiveAllDeckClose();
				}
			}

			// The OK sound plays after the exit has been set up.
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
		}
	}

}
