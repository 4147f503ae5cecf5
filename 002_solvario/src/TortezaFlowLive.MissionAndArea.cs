/*
 * Turns the selected mission's conditions into play settings, sets the live option buttons from
 * them, and supplies helpers for movie lists, start-error text, area campaigns and event-movie
 * revival timers. SetMissionInit chooses the mission from whichever event flag is set, resets
 * every m_mission_* field to -1 and fills in the conditions that are present. It also adjusts
 * m_diff_no, m_game_no and m_music_len_no. MissionBtnInit reads those same fields and m_game_no,
 * so it must run after SetMissionInit. CreateAreaList fills m_area_list, which GetHalf and
 * GetCampaignText search by area id. The enums at the end index UI tables, flow states, tutorial
 * steps and server codes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using qualanex.response;

//ライブボタンを押した後に遷移
public partial class TortezaFlowLive : TortezaFlowBase {

    /// <summary>
    /// Reads the conditions of the active mission into the m_mission_* fields and then forces
    /// difficulty, game mode and music length to match. The result is consumed by MissionBtnInit
    /// and by whatever starts the game with m_diff_no, m_game_no and m_music_len_no.
    /// </summary>
    void SetMissionInit(){
        // 設定する利用条件
        // 利用条件1:プレイする楽曲。
        // 利用条件2:楽曲の難易度
        // 利用条件3:楽曲の難易度よりも上の難易度となるフラグ
        // 利用条件4:ゲームモードの指定
        // 利用条件5:ゲームの速度の指定
        // 利用条件6:プレイ後のコンボでの条件

        qualanex.entity.Mission mission_data = null;
        // The flags are tested in a fixed order, so challenge wins over bingo, bingo over score
        // ranking, and the normal selected mission is used only when none is set.
        if (TortezaMenuData.EventChallengeLiveFlg)
        {
            mission_data = m_event_response.targetArea.missionList.Find(i => i.id == TortezaMenuData.SelEventChallengeId);
        }
        else if (TortezaMenuData.EventBingoLiveFlg)
        {
            // ビンゴのミッションは、楽曲などの情報が以前保持したものと違う可能性があるため、再検索する。
            mission_data = m_area_response.targetArea.missionList.Find(i => i.id == TortezaMenuData.BingoMissionId);
            // If the fresh lookup finds nothing, the mission cached in m_bingo_mission_data from
            // an earlier call is used instead. A successful lookup refreshes that cache.
            if (mission_data != null)
            {
                m_bingo_mission_data = mission_data;
            }
            mission_data = m_bingo_mission_data;
        }
        else if (TortezaMenuData.EventScoreRankingLiveFlg)
        {
            mission_data = m_score_ranking_mission_data;
        }
        else
        {
            mission_data = TortezaMenuData.LiveSelMissionData;
        }
        int loop_max = mission_data.missionConditionList.Count;

        //デフォルト
        m_mission_music_set = -1;
        m_mission_deck_ele_set = -1;
        m_mission_diff_set = -1;
        m_mission_diff_over_set = -1;
        m_mission_mode_set = -1;
        m_mission_speed_set = -1;
        m_mission_combo_num_set = -1;
        m_music_len_set = -1;

        for (int i = 0 ; i < loop_max ; i++){
            qualanex.entity.MissionCondition set_data = mission_data.missionConditionList[i];
            if (set_data.type == (int)eConditionType.MUSIC){
                //楽曲
                m_mission_music_set = (int)set_data.value1;
            }else if (set_data.type == (int)eConditionType.DECK_ELEMENT){
                //デッキ属性
                m_mission_deck_ele_set = (int)set_data.value1;
            }else if (set_data.type == (int)eConditionType.DIFFICULTE){
                m_mission_diff_set = (int)set_data.value1;
            }else if (set_data.type == (int)eConditionType.GAME_DIFFICULTE){
                m_mission_diff_over_set = (int)set_data.value1;
            }else if (set_data.type == (int)eConditionType.GAME_MODE){
                m_mission_mode_set = (int)set_data.value1;
            }else if (set_data.type == (int)eConditionType.GAME_SCROLL){
                // Speed is the only condition kept as a float. The others are truncated to int.
                m_mission_speed_set = (float)set_data.value1;
                Debug.Log("m_mission_speed_set:"+m_mission_speed_set);
            }
            else if (set_data.type == (int)eConditionType.SONG_LONG)
            {
                m_music_len_set = (int)set_data.value1;
                // The condition value is an index into m_music_len_change_tbl, and the field is
                // overwritten with the table entry. A value outside the table's range throws here.
                m_music_len_set = m_music_len_change_tbl[m_music_len_set];
            }
            else if ((set_data.type == (int)eConditionType.COMBO_NUM) 
                || (set_data.type == (int)eConditionType.COMBO_LONG_1)
                || (set_data.type == (int)eConditionType.COMBO_LONG_2)
            ){
                    // The three combo condition types share one field, and only the largest value
                    // is kept. For example, conditions of 100 and 250 leave 250.
                    if( m_mission_combo_num_set < (int)set_data.value1 ){
                        //一番大きい値を設定
                        m_mission_combo_num_set = (int)set_data.value1;
				}
            }
        }

        // Difficulty-over only raises the current difficulty. With m_diff_no 1 and a condition of
        // 2, it becomes 2. With m_diff_no 3, it stays 3.
        if( m_mission_diff_over_set > m_diff_no ){
	    	//難易度の設定によって変更
	    	m_diff_no = m_mission_diff_over_set;
	    }
	    
	    // This runs after the difficulty-over step, so an exact difficulty condition overrides it
	    // whenever both are present.
	    if( m_mission_diff_set >= 0 && m_mission_diff_set != m_diff_no ){
	    	//難易度の設定によって変更
	    	m_diff_no = m_mission_diff_set;
	    }
	    
	    // Only 0 and 1 force a mode. With -1 (no condition) or any other value, the player's
	    // current m_game_no is kept.
	    if( m_mission_mode_set == 1 ){
	    	m_game_no = 1;//フリック固定
	    }else if( m_mission_mode_set == 0 ){
	    	m_game_no = 0;//タッチ固定
	    }

        if (m_music_len_set >= 0)
        {
            m_music_len_no = m_music_len_set;
        }
    }

    /// <summary>
    /// Enables or disables the option buttons through SetGameModeEnable, using the indices this
    /// method relies on. Indices 0 and 1 are the two game modes, 3 upward are difficulties, and 7
    /// and 8 are the two music lengths. A forced setting leaves only its own button enabled, and
    /// the default enables all of them.
    /// </summary>
    void MissionBtnInit(){
        bool diff_set_flg = false;
	    if( m_mission_mode_set >= 0 ){
	    	int btn_no = 0;
	    	// Mode 0 enables button 0 and disables button 1. Any other forced mode does the
	    	// reverse.
	    	if( m_mission_mode_set == 0 ){
    			m_live_btn_game_in_scr.SetGameModeEnable( 0 , true );
    			m_live_btn_game_in_scr.SetGameModeEnable( btn_no+1 , false );
    		}else{
    			m_live_btn_game_in_scr.SetGameModeEnable( btn_no , false );
    			m_live_btn_game_in_scr.SetGameModeEnable( 1 , true );
    		}
    	}else{
    		//デフォルト
			m_live_btn_game_in_scr.SetGameModeEnable( 0 , true );
    		m_live_btn_game_in_scr.SetGameModeEnable( 1 , true );
	    }
	
	    if( m_mission_diff_set >= 0 ){
	    	int btn_no = 3;
	    	bool set_flg = false;
	    	diff_set_flg = true;
	    	int loop_max = 3;
	    	// Only three difficulty buttons (3 to 5) are touched when m_game_no is 0, and four (3
	    	// to 6) otherwise. The fourth button is therefore left as it was in mode 0.
	    	if( m_game_no == 0 ){
	    		loop_max = 3;
	    	}else{
	    		loop_max = 4;
	    	}
	    	// Exactly one difficulty button stays enabled. For m_mission_diff_set 1, button 3 is
	    	// off, 4 is on and 5 is off.
	    	for( int i = 0 ; i < loop_max ; i++ ){
	    		if( i == m_mission_diff_set ){
	    			set_flg = true;
	    		}else{
	    			set_flg = false;
	    		}
	    		
    			m_live_btn_game_in_scr.SetGameModeEnable( btn_no+i , set_flg );
    		}
	    	
    	}
    	// This block runs after the exact-difficulty block and rewrites the same buttons, so it
    	// decides the final state when both conditions exist. For an over value of 1, button 3 is
    	// off and buttons 4 and up are on.
    	if( m_mission_diff_over_set >= 0 ){
	    	int btn_no = 3;
	    	bool set_flg = false;
	    	diff_set_flg = true;
	    	int loop_max = 3;
	    	if( m_game_no == 0 ){
	    		loop_max = 3;
	    	}else{
	    		loop_max = 4;
	    	}
	    	for( int i = 0 ; i < loop_max ; i++ ){
	    		if( i >= m_mission_diff_over_set ){
	    			set_flg = true;
	    		}else{
	    			set_flg = false;
    			}
	    		m_live_btn_game_in_scr.SetGameModeEnable( btn_no+i , set_flg );
    		}
    	}
    	// When the mission has neither difficulty condition, every difficulty button for the
    	// current mode is enabled.
    	if( !diff_set_flg ){
	    	int btn_no = 3;
	    	int loop_max = 3;
	    	if( m_game_no == 0 ){
	    		loop_max = 3;
	    	}else{
	    		loop_max = 4;
	    	}
	    	for( int i = 0 ; i < loop_max ; i++ ){
	    		//デフォルト
    			m_live_btn_game_in_scr.SetGameModeEnable( btn_no+i , true );
	    	}
    	}

        if (m_music_len_set >= 0)
        {
            int btn_no = 7;
            // Length 0 leaves only button 7 enabled. Any other length value leaves only button 8
            // enabled.
            if (m_music_len_set == 0)
            {
                m_live_btn_game_in_scr.SetGameModeEnable(btn_no, true);
                m_live_btn_game_in_scr.SetGameModeEnable(btn_no + 1, false);
            }
            else
            {
                m_live_btn_game_in_scr.SetGameModeEnable(btn_no, false);
                m_live_btn_game_in_scr.SetGameModeEnable(btn_no + 1, true);
            }
        }
        else
        {
            //デフォルト
            int btn_no = 7;
            m_live_btn_game_in_scr.SetGameModeEnable(btn_no, true);
            m_live_btn_game_in_scr.SetGameModeEnable(btn_no + 1, true);
        }
    }

    /// <summary>
    /// Returns the enabled movies whose musicId matches, sorted by orderNo in ascending order. For
    /// example, orderNo 3, 1, 2 become 1, 2, 3. FindAll builds a new list, so the sort does not
    /// reorder the shared enabled-movie list. If nothing matches, the result is an empty list.
    /// </summary>
    public static List<qualanex.entity.Movie> MovieSortCalc(int music_id){
        List<qualanex.entity.Movie> movie_tbl = TortezaMenuData.GetEnableMovieList();

        List<qualanex.entity.Movie> ret_list = new List<qualanex.entity.Movie>();
        ret_list.Clear();

        List<qualanex.entity.Movie> ret;

        //初期化
        ret = movie_tbl.FindAll( i => (i.musicId==music_id) );
        ret.Sort( (a,b)=> {
            return a.orderNo-b.orderNo; //昇順
        } );

        // The cleared list created above is replaced by the filtered list, which is what the
        // caller receives.
        ret_list = ret;

        return ret_list;
    }

    /// <summary>
    /// Maps a server start-result code to a Japanese message for display. Any code not listed,
    /// including 0, falls through to the generic communication-error message.
    /// </summary>
    string GetErrorCodeString(int no){
        string erroe_str = string.Empty;

        switch (no) {
        case (int)eApiCode.LIVE_RESULT_SCORE_ERROR:
            erroe_str = "スタミナが不足しています";
            break;
        case (int)eApiCode.LIVE_RESULT_MISSION_ERROR:
            erroe_str = "クリア条件を満たしていません";
            break;
        case (int)eApiCode.LIVE_RESULT_GUESTCARD_ERROR:
            erroe_str = "ゲストの指定が間違っています";
            break;
        case (int)eApiCode.MISSION_CLOSED:
            erroe_str = "ミッションが終了しています";
            break;
        case (int)eApiCode.OVER_COST:
            erroe_str = "コストがオーバーしています";
            break;
        case (int)eApiCode.NEIGHBOR_ERROR:
            erroe_str = "バトルデータが不足しています";
            break;
        case (int)eApiCode.CHALLENGED_MISSION:
            erroe_str = "すでにプレイ済みのミッションです";
            break;
        case (int)eApiCode.CARD_LIMIT:
            erroe_str = "カード枚数がオーバーしています";
            break;
        case (int)eApiCode.NEED_MOVIE:
            erroe_str = "映像を持っていません";
            break;
        case (int)eApiCode.NEED_COIN:
            erroe_str = "コイン付与状態が間違っています";
            break;
        case (int)eApiCode.NEED_CHALLENGE:
            erroe_str = "チャレンジミッションが不正です";
            break;
        case (int)eApiCode.CLOSE_MOVIE:
            erroe_str = "この映像は無効です";
            break;
        default:
            erroe_str = "通信エラーです";
            break;
        }
        return erroe_str;
    }

    /// <summary>
    /// Opens the attribute help page in the in-app web view with a single close button. It does
    /// nothing while either tutorial flag is set. m_web_view_flg is raised before Open so other
    /// code can tell that the view is showing.
    /// </summary>
    void TouchAttributeBtn(){
        if (!TortezaMenuData.TutorialFlg)  
        {
            if (!TortezaMenuData.TutorialLocalFlg)  
            {
                m_web_view_flg = true;
                 m_web_view.SetURL("WebView/attribute_fq.html");
                 m_web_view.SetButtonNum(1, false);
                 m_web_view.SetText(0, fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.close));

                 m_web_view.SetButtonClose(true);
                 m_web_view.Open();
             }
         }
         
     }


    /// <summary>
    /// Updates the event label on movie button no for the movie at m_movie_tbl_list[id]. A movie
    /// with resumeTime 0 gets an empty label. Otherwise the label shows either the revived state or
    /// the minutes left, measured from the user's last actionDate for that movie. Movies not in
    /// m_eve_movie_list are left untouched.
    /// </summary>
    public void SetBtnEventTime(int no , int id){
        //2014/08/28 新映像の追加による映像ボタンのイベント表示づくり---[
        qualanex.entity.Movie movie_data = m_movie_tbl_list[ id ];
        if( m_eve_movie_list.Count > 0 ){
            qualanex.entity.EventMovie set_data = m_eve_movie_list.Find( i => (i.movieId==movie_data.id) );
            if( set_data != null){
                if( set_data.resumeTime == 0 ){
                    m_live_movie_scr[no].SetText((int)eLiveMovieObjTbl.special_effect_text,"");
                }else{
                    qualanex.entity.UserMovie user_movie_data = m_user_movie_list.Find( i => (i.movieId==movie_data.id) );
                    DateTime now_time = System.DateTime.Now;
                    // With no user record for the movie, a fixed early date is used, so the
                    // elapsed time is very large and the movie shows as revived.
                    DateTime old_time = new DateTime(2000,1,1);
                    if( user_movie_data != null ){
                        old_time = user_movie_data.actionDate;
                    }
                    TimeSpan oldte = now_time - old_time;

                    // resumeTime is compared against elapsed milliseconds. Once more time than
                    // resumeTime has passed, the button switches to the revived sprite and text.
                    if( set_data.resumeTime < oldte.TotalMilliseconds ){
                        m_live_movie_scr[no].SetSpecial( 0 );
                        m_live_movie_scr[no].m_sprite_list.m_sprite_change_list[(int)eLiveMovieChangeTbl.special].SetSprite((int)eLiveMovieSpriteTbl.special_effect_tex);
                        string text_str = string.Empty;
                        text_str = fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.kouka_str3 );
                        m_live_movie_scr[no].SetText((int)eLiveMovieObjTbl.special_effect_text,text_str);
                    }else{
                        // Remaining minutes are resumeTime in whole minutes minus elapsed whole
                        // minutes. With resumeTime 3,600,000 ms (60 minutes) and 25.7 minutes
                        // elapsed, this gives 60 - 25 = 35.
                        int nokori_time = (int)(set_data.resumeTime / (1000*60)) - (int)(oldte.TotalMinutes);
                        m_live_movie_scr[no].SetSpecial( nokori_time );
                        m_live_movie_scr[no].m_sprite_list.m_sprite_change_list[(int)eLiveMovieChangeTbl.special].SetSprite((int)eLiveMovieSpriteTbl.special_effect_number);
                        string fukkatu_str = string.Empty;
                        fukkatu_str = fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.kouka_str4 ) + nokori_time + fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.minutes );
                        m_live_movie_scr[no].SetText((int)eLiveMovieObjTbl.special_effect_text,fukkatu_str);
                    }
                }
                //----------------------2014/08/28]
            }
        }
    }
    
    //期間限定対応---------------[
    bool GetHalf( int area_id ){
        // True only when the area exists, has a boost, and its cpCostCorrect is positive. Unlike
        // GetCampaignText, this does not check the boost's start and end dates.
        qualanex.entity.Area set_data = m_area_list.Find( i => (i.id==area_id) );
        if( set_data != null && set_data.areaBoost != null ){
            if( set_data.areaBoost.cpCostCorrect > 0 ){
                return (true);
            }
            return (false);
        }
        return false;
    }

    //キャンペーン
    string GetCampaignText( int area_id ){
        // Builds the campaign label for an area. Only one boost kind is shown, in the priority
        // order cost, experience, coin, drop, followed by the time left until endDate. It returns
        // an empty string when the area is unknown, has no boost, or the current time is outside
        // the boost window.
        qualanex.entity.Area set_data = m_area_list.Find( i => (i.id==area_id) );
        if( set_data != null){

            DateTime now_time = DateTime.Now;

            TimeSpan tespan = new TimeSpan(0,0,0);
            float correct = 0;
            int mode = 0;

            bool set_flg = false;

            if( set_data.areaBoost != null ){
                if( set_data.areaBoost.cpCostCorrect > 0 ){
                    correct = (float)set_data.areaBoost.cpCostCorrect;
                    mode = 2;
                }else if( set_data.areaBoost.exCorrect > 0 ){
                    correct = (float)set_data.areaBoost.exCorrect;
                    mode = 3;
                }else if( set_data.areaBoost.coinCorrect > 0 ){
                    correct = (float)set_data.areaBoost.coinCorrect;
                    mode = 4;
                }else if( set_data.areaBoost.dropCorrect > 0 ){
                    correct = (float)set_data.areaBoost.dropCorrect;
                    mode = 5;
                }

                // Both ends of the window are inclusive, and tespan is set only inside it, so the
                // remaining time is never negative.
                if( ( now_time.CompareTo(set_data.areaBoost.startDate) >= 0 ) && ( now_time.CompareTo(set_data.areaBoost.endDate) <= 0 ) ){
                    tespan = set_data.areaBoost.endDate - now_time;
                    set_flg = true;
                }
            }

            string cam_str = String.Empty;

            if( set_flg ){
                // The cost boost shows only its label. The other kinds append the multiplier with
                // one decimal, for example a correct value of 1.5 gives "1.5". A boost whose
                // values are all zero still gets the remaining-time text.
                if( mode == 2 ){
                    cam_str += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.city_stamina );
                    cam_str += " ";
                }else if( mode == 3 ){
                    cam_str += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.city_exp );
                    cam_str += correct.ToString("F1");
                    cam_str += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.bai );
                    cam_str += " ";
                }else if( mode == 4 ){
                    cam_str += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.city_coin );
                    cam_str += correct.ToString("F1");
                    cam_str += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.bai );
                    cam_str += " ";
                }else if( mode == 5 ){
                    cam_str += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.city_drop );
                    cam_str += correct.ToString("F1");
                    cam_str += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.bai );
                    cam_str += " ";
                }

                // The remaining-time format depends on its size. One day or more shows whole days
                // (1 day 5 hours shows 1). One hour or more shows hours and minutes (2:30 shows 2
                // and 30). Anything less shows minutes only. The Seconds test always passes
                // because tespan is not negative here.
                if( tespan.Days >= 1 ){
                    cam_str += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.ato );
                    cam_str += tespan.Days;
                    cam_str += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.hi );
                }else if( tespan.Hours >= 1 ){
                    cam_str += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.ato );
                    cam_str += tespan.Hours;
                    cam_str += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.hour );
                    cam_str += tespan.Minutes;
                    cam_str += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.minutes );
                }else if( tespan.Seconds >= 0 ){
                    cam_str += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.ato );
                    cam_str += tespan.Minutes;
                    cam_str += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.minutes );
                }
            }

            return cam_str;

        }

        return string.Empty;

    }
    
    /// <summary>
    /// Refreshes the campaign text on the visible music buttons from the current scroll position,
    /// plus the extra off-screen slot. It does nothing until m_music_area_tbl exists. In movie
    /// mode, the music scroll position saved in m_scroll_old_point is used.
    /// </summary>
    void SetMusicButtonCampaign(){
        if( m_music_area_tbl == null ){
            return;
        }
        
        int  set_music_no;
        int  set_music_id;
        int  set_music_point;
        int  start_no;

        if( m_game_mode != (int)eGameMode.movie ){
            start_no = m_scroll_y_point;
        }else{
            start_no = m_scroll_old_point[ (int)eScrOld.music ];
        }

        int data_max = m_music_max-start_no;
            
        // The number of visible buttons is capped at z_music_button_num, and outside music mode
        // only slot 0 is updated.
        if( data_max > (int)eLiveMusicObjTbl.z_music_button_num ){
            data_max = (int)eLiveMusicObjTbl.z_music_button_num;
        }
            
        if( m_game_mode != (int)eGameMode.music ){
            data_max = 1;
        }

        for( set_music_no = 0 ; set_music_no < data_max; set_music_no++ ){
        
            set_music_id = m_music_tbl[ set_music_no+start_no ];
            set_music_point = m_music_area_tbl[ set_music_no+start_no ];

            SetMusicCampaignText( set_music_no , set_music_id , set_music_point );
        }
        
        //左はみ出しリスト用
        if( start_no == 0 ){

            set_music_id = m_music_tbl[ 0 ];
            set_music_point = m_music_area_tbl[ 0 ];
            
            SetMusicCampaignText( (int)eLiveMusicObjTbl.z_music_button_num , set_music_id , set_music_point );
        }else{
            set_music_id = m_music_tbl[ start_no-1 ];
            set_music_point = m_music_area_tbl[ start_no-1 ];
            
            SetMusicCampaignText( (int)eLiveMusicObjTbl.z_music_button_num , set_music_id , set_music_point );
            
        }
        
    }
    //--------------------------]

    void CreateAreaList(){
        // Outside event mode, the permanent areas come first and the limited-time areas are
        // appended after them. In event mode, only the permanent list is used.
        AreaResponse normal_area_response = TortezaMenuData.GetLiveAreaResponseList();//恒常
        if( m_event_mode_flg == false ){
            m_area_list = normal_area_response.areaList;
            AreaResponse temporay_area_response = TortezaMenuData.GetNormalAreaResponseList();//期間限定
            {
                int loop_max = temporay_area_response.areaList.Count;
                for( int i = 0 ; i < loop_max ; i++ ){
                    m_area_list.Add( temporay_area_response.areaList[i] );
                }
            }
        }else{
            m_area_list = normal_area_response.areaList;
        }
    }


    //2014/08/28 新映像の追加による映像イベント機能づくり------------[
    bool CheckEventMovie( int movie_id ){
        // Returns true when the movie's event effect is active, meaning resumeTime is 0 or more
        // than resumeTime milliseconds have passed since the user's actionDate. Unlike
        // SetBtnEventTime, a movie with no user record counts as not active here.
        bool special_flg = false;
        if( m_eve_movie_list.Count > 0 ){
            qualanex.entity.EventMovie set_data = m_eve_movie_list.Find( i => (i.movieId==movie_id) );
            if( set_data != null){
                if( set_data.resumeTime == 0 ){
                    special_flg = true;
                }else{ 
                    qualanex.entity.UserMovie user_movie_data = m_user_movie_list.Find( i => (i.movieId==movie_id) );
                    DateTime now_time = System.DateTime.Now;
                    if( user_movie_data != null ){
                        DateTime old_time = user_movie_data.actionDate;
                        TimeSpan oldte = now_time - old_time;

                        if( set_data.resumeTime < oldte.TotalMilliseconds ){
                            special_flg = true;
                        }
                    }
                }
            }
        }
        return special_flg;
    }
    //---------------------------2014/08/28]

    bool CheckReView(){
        // Asks for the review dialog only when the previous area id ends a group of five (4, 9,
        // 14, ...) and the stored review value is 0. PlayerPrefs.GetInt also returns 0 when the
        // key has never been saved.
        bool re_view_flg = false;
        int review_saved_data;

        //リザルトでのレビューの入り口
        bool action_flg = false;
        Debug.Log("m_old_sel_area_id:"+m_old_sel_area_id);
        if( ( m_old_sel_area_id % 5 ) == 4 ){
            action_flg = true;
        }
	
        if( action_flg ){
            review_saved_data = PlayerPrefs.GetInt(C_REVIEW_STR);
            Debug.Log("Review data:"+review_saved_data);
            if( review_saved_data == 0 ){
                re_view_flg = true;
            }
        }

        return re_view_flg;
    }

    /// <summary>
    /// Stops the BGM channel before starting the looping track, so two tracks never overlap on it.
    /// The track is the built-in basic BGM or the downloaded clip, depending on BgmDlUseFlg. BgmNo
    /// is set to the same value in both cases.
    /// </summary>
    void PlayBGM(){
        //BGMの再生！
        if( !TortezaMenuData.BgmDlUseFlg ){
            m_audio_manager.IStop2D(prironor.audio.BelvevexAudioManager.C_BGM_CHANNEL_ID);
            m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.bgm_basic ) , prironor.audio.BelvevexAudioManager.C_BGM_CHANNEL_ID , true );
        }else{
            m_audio_manager.IStop2D(prironor.audio.BelvevexAudioManager.C_BGM_CHANNEL_ID);
            m_audio_manager.IPlay2D( TortezaMenuData.BgmDlClip.m_audio_clip , prironor.audio.BelvevexAudioManager.C_BGM_CHANNEL_ID , true );
        }
        TortezaMenuData.BgmNo = 18;
    }

    enum eBgType{
		live_exp,
		live_all,
    }

    /// <summary>
    /// Sprite offsets in steps of six, one block per deck position.
    /// </summary>
    enum eDeckCardSprite{
        deck_center = 0,
        deck_right = 6,
        deck_left = 12,
    }

    enum eExtButton{
    	mission,
    	mode,
    	game_mode,
    	diff,
    	change,
    	num,
    	top_mask,
    	bottom_mask
    }

    /// <summary>
    /// States of the live screen flow. Values come from declaration order, so inserting a member
    /// shifts every later value.
    /// </summary>
    enum eGameMode{
    	area_list_response,
    	area_list_wait,				//エリアリスト受信待ち
		area_list_error_wait,

		area_city_list_response,	//地域リスト受信開始
		area_city_list_wait,			//地域リスト受信待ち
		area_city_list_error_wait,	//地域リスト受信待ち
		music,					//曲選択
		music_detail,				//曲詳細
		music_detail_wait,			//曲詳細からの曲リストを作る間
		music_top_move,			//曲リストへの演出
		movie,					//映像選択
		guest,					//援護選択
    	play_confirm,				//プレイ確認
		game_response,			//ゲーム情報送信要請
		game_response_wait,			//ゲーム情報送信待ち
		game_response_error_wait,
		deck_failed_wait,		//援護に失敗
    	card_max_over,				//ゲーム情報送信待ち(所持カードがMAX)
    	deck_mission_error_wait,
		back_detail,
    	back_movie,
    	back_play_confirm,
        game_wait,
        movie_buy_dialog_wait,
		movie_download_dialog_wait,
		stamina_kaihuku_dialog_wait,
        koban_husoku_wait,
		//秒数回復
		kaihuku_response_wait,		//秒数回復要請
		kaihuku_dialog_wait,//秒数回復ダイアログを表示出来る段階
		kaihuku_error_wait,
    }

	enum eGuiBaseTbl{
		live_mission_btn,
		live_mode_btn,
		z_game_option,
		z_music_btn,
		music_arrow_up,
		music_arrow_down,
		movie_arrow_up,
		movie_arrow_down,
		play_btn
	}

	enum eGuiNotTbl{
		change_info,
		dialog_btn,
		movie_in,
		guest_in,
		pc_music,
		z_live_all_btn_game_gui,
		live_all_btn_change_gui,
        z_button_change_gui,
        live_exp_btn_change_gui,
        icon_status_exp,
        icon_status_all,
	}

    enum eLiveAllMode{
        city_sel,
        mission_response,
        mission_response_wait,
        mission_sel,
        music_sel,
        movie_sel,
        guest_sel,
        deck_sel,
        back_mission,
        back_music,
        back_movie,
        back_detail,
        back_deck_sel,
        music_samune_load_wait,
        review_dialog_wait,
    }
	
	enum eModeNoType{
		live_all,
		live_exp,
		event_type,
		event_trial,
		event_mission_bingo,
		event_battle,
		event_score_ranking,
        event_derasugo,
	}

	enum eNextFlow{
		game = 6,
		live_experience = 7,
		live_event = 8,
		live_experience_guest_detail = 9,
		shop_menu = 10,
		shop_movie = 11,
		movie_manager = 12,
		shop_koban = 13,
		member_mission = 14,
		event_trial = 15,
		event_bingo = 16,
		event_battle = 17,
		event_score_ranking = 18,
		event_derasugo = 19,
	}

    enum eObjTbl{
        music_scroll_bar,
        mask_top,
        mask_bottom,
        music_scroll_waku,
        movie_scroll_bar,
        music_arrow_up,
        music_arrow_down,
        mission_btn,
        mode_btn,
        movie_arrow_up,
        movie_arrow_down,
        movie_scroll_waku,
		guest_scroll_bar,
		guest_scroll_waku,
		fullcombo_txt,
        movie_special_effect_text,
        mission_text,
        icon_play_rank,
        icon_score_rank,
        icon_total_rank,
        z_live_all_btn_game_obj,
        live_all_btn_change_gui,
        z_button_mission,
    }

    enum eParentTbl{
        music,
        movie,
        guest,
    }

    /// <summary>
    /// Load steps before a game starts, in the order they are declared. Each asset has a start,
    /// wait and download-wait triple, and game_setting comes last.
    /// </summary>
    enum ePlayGameFlow{
		none = 0,					

	    seq_data_load,	//譜面のロードを開始する
	    seq_data_load_wait,			//譜面のロード待ち（事前にupdateを回す）
	    seq_data_download_wait,		//譜面のダウンロード開始待ち

	    music_tex_load,		//楽曲画像のロードを開始する
	    music_tex_load_wait,			//楽曲画像のロード待ち
	    music_tex_download_wait,		//楽曲画像のダウンロード開始待ち

		lyrics_load,		//歌詞のロードを開始する
		lyrics_load_wait,			//歌詞のロード待ち
		lyrics_download_wait,		//歌詞のダウンロード開始待ち

	    bg_top_load,		//背景TOPのロードを開始する
	    bg_top_load_wait,			//背景TOPのロード待ち
	    bg_top_download_wait,		//背景TOPのダウンロード開始待ち

	    bg_mid_load,		//背景ＭＩＤのロードを開始する
	    bg_mid_load_wait,			//背景ＭＩＤのロード待ち
	    bg_mid_download_wait,		//背景ＭＩＤのダウンロード開始待ち

	    penlight_load,		//ペンライトのロードを開始する
	    penlight_load_wait,			//ペンライトのロード待ち
	    penlight_download_wait,		//ペンライトのダウンロード開始待ち

	    game_setting				//ゲームの設定に移る
	}

    enum eScrOld{
    	music,
    	movie,
    	guest,
    	play,
    	num
    }
    
    enum eSpriteChange{
        mode,
        game,
        diff,
        icon_play,
        icon_score,
        icon_total,
        music_len,
        play_btn,
        game_option,
    }

    enum eSolvarioMode{
        none = 0,

        in_anime_wait,
        loop_anime,
        out_anime_wait,
    }

    enum eText{
    	play = 0,
    	high_score = 1,
    	combo = 2,
    	clear = 3,
    	gamemode = 4,
    	diff = 5,
		stamina = 6,
		mission = 7,
    }

    /// <summary>
    /// Each letter group has its own wait value followed by in and out steps. Some steps have only
    /// an in value.
    /// </summary>
    enum eTutoFlow{
        //ライブがタッチの際
        b_wait = 0,

        b_1_in = 1,
        b_1_out = 2,
        
        b_2_in = 3,
        b_2_out = 4,
        
        b_3_in = 5,
        
        b_4_in = 6,
        
        b_5_in = 7,
        b_5_out = 8,
        
        b_6_in = 9,
        b_6_out = 10,

        b_7_in = 11,
        b_7_out = 12,

        b_8_in = 13,
        b_8_out = 14,
        
        //ライブがフリックの際
        c_wait = 15,

        c_1_in = 16,
        c_1_out = 17,

        //映像詳細の場合
        f_wait = 18,
        
        f_1_in = 19,
        f_1_out = 20,

        f_2_in = 21,
        f_2_out = 22,
      
        f_3_in = 23,
        
        f_4_in = 24,
        f_4_out = 25,
        
        f_5_in = 26,
        f_5_out = 27,
        
        f_6_in = 28,
        f_6_out = 29,

        f_7_in = 30,
        f_7_out = 31,

        f_8_in = 32,
        f_8_out = 33,


        //プレイ開始後の処理
        g_wait = 34,
        g_0_in = 35,

        g_1_in = 36,
        g_2_in = 37,
        g_3_in = 38,

        g_4_in = 39,
        g_4_out = 40,
        
        g_replay = 41,
    }

    enum eTutoId{
        B_1 = 20010,
        B_2 = 20020,
        B_3 = 20030,
        B_4 = 20040,
        B_5 = 20050,
        B_6 = 20060,
        B_7 = 20070,
        B_8 = 20080,
    
        C_1 = 30010,
    
        F_1 = 60010,
        F_2 = 60020,
        F_3 = 60030,
        F_4 = 60040,
        F_5 = 60050,
        F_6 = 60060,
        F_7 = 60070,
        F_8 = 60080,
    
        G_0 = 70001,
        G_1 = 70010,
        G_2 = 70020,
        G_3 = 70030,
        G_4 = 70040,
    }

    enum eZMoveObjTbl{
        pc_group_in = 0,
        pc_music,
        button_movie_costom,
        center_main_btn,        // 中央のメインボタン
        right_game,             // 右下のゲーム
        movie_btn,              // 動画一覧ボタン
    }

    // m_next_tbl の並び
    enum ePartsType{
        TEAM = 0,
        MUSIC,
        MOVIE,
        GUEST,
    }

    // チュートリアルのオブジェ (TortezaTutorial の m_pre_tbl の番号)
    enum eTutorialObjTbl{
        hand_left = (int)TortezaTutorial.ePreTbl.arrow,      // 左手
        hand_touch = (int)TortezaTutorial.ePreTbl.touch_obj, // タッチ手
        aworld = (int)TortezaTutorial.ePreTbl.fade,          // 吹き出し (画面全体)
        hand_left2 = (int)TortezaTutorial.ePreTbl.arrow2,    // 右の手
    }

    // 楽曲ボタン: 0..4 が表示分、5 が左はみ出し用 (m_live_music_scr は 6 個)
    enum eLiveMusicObjTbl{
        /// <summary>
        /// Equals the last music button index, which is used as the extra off-screen slot.
        /// </summary>
        z_music_button_num = C_MUSIC_BTN_NUM - 1,
    }

    // 映像ボタン (TortezaLiveMovieBtn) のテキスト番号
    enum eLiveMovieObjTbl{
        special_effect_text = 8,
    }

    // 映像ボタンのスプライトリスト番号
    enum eLiveMovieChangeTbl{
        special = 3,
    }

    // 映像ボタンの特訓スプライト
    enum eLiveMovieSpriteTbl{
        special_effect_tex = 0,     // 復活済み
        special_effect_number,      // 残り時間
    }

    // m_sprite_change_tbl の番号
    enum eSpriteChangeList{
        live_btn_game = 8,
    }

    // m_sprite_change_tbl[live_btn_game] のリスト番号
    enum eLiveBtnGame{
        game_mode = 0,
        difficult,
        music_len,
    }

    // m_sprite_tbl: 0..5 デッキ, 6 からゲスト
    enum SPRITE_TABLE{
        XML_BASE = 6,
    }

    // ライブ開始の結果 (AreaResponse.startResult, START_RESULT_xxx と同じ番号)
    enum eApiCode{
        LIVE_RESULT_SCORE_ERROR = 1,    // START_RESULT_NO_CP
        LIVE_RESULT_MISSION_ERROR,      // START_RESULT_NO_STORY
        LIVE_RESULT_GUESTCARD_ERROR,    // START_RESULT_INVALID_PARTNER
        MISSION_CLOSED,                 // START_RESULT_EXPIRE
        OVER_COST,                      // START_RESULT_COST_OVER
        NEIGHBOR_ERROR,                 // START_RESULT_NO_DATA
        CHALLENGED_MISSION,             // START_RESULT_ONLY_ONCE
        CARD_LIMIT,                     // START_RESULT_CARD_OVER
        NEED_MOVIE,                     // START_RESULT_NO_MOVIE
        NEED_COIN,                      // START_RESULT_INVALID_COOP_COIN
        NEED_CHALLENGE,                 // START_RESULT_INVALID_CHALLENGE
        CLOSE_MOVIE,                    // START_RESULT_MOVIE_DISABLED
    }

    // ミッションの条件 (MissionCondition.type)
    enum eConditionType{
        COMBO_NUM = qualanex.entity.MissionCondition.TYPE_COMBO,
        GAME_SCROLL = qualanex.entity.MissionCondition.TYPE_SPEED,
        DECK_ELEMENT = qualanex.entity.MissionCondition.TYPE_DECK_ALL_ELEMENT,
        MUSIC = qualanex.entity.MissionCondition.TYPE_MUSIC,
        DIFFICULTE = qualanex.entity.MissionCondition.TYPE_DIFFICULTY,
        GAME_DIFFICULTE = qualanex.entity.MissionCondition.TYPE_DIFFICULTY_OVER,
        GAME_MODE = qualanex.entity.MissionCondition.TYPE_TYPE,
        SONG_LONG = qualanex.entity.MissionCondition.TYPE_MUSIC_TYPE,
        /// <summary>
        /// These two take the values following SONG_LONG implicitly (one and two higher), not
        /// constants from MissionCondition.
        /// </summary>
        COMBO_LONG_1,               // ロングのコンボ (MissionCondition に定数なし)
        COMBO_LONG_2,
    }
}
