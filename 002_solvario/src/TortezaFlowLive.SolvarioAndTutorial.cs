/*
 * Runs the per-frame and touch-driven behaviour of the live screen. A timed state machine shows
 * one object from a set at a random slot and plays its intro, looped and exit animations. A
 * two-state toggle opens or closes the city and mission views. The lower-left selector handles
 * game mode, difficulty and music length. A step handler lays out numbered tutorial screens.
 * SolvarioCalc keeps its progress in the m_solvario_* fields between calls, so it must run every
 * frame for its timer and animation checks to advance. SetTutorialObj builds the window, hands and
 * bubble for one step number and usually marks the step handled by writing 99 into m_tutorial_no.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class TortezaFlowLive : TortezaFlowBase
{
	/*
	 * シャチ計算
	 */
	void SolvarioCalc()
	{
		// インターバルタイマー減算
		m_solvario_itv_timer -= Time.deltaTime;

		// Each call subtracts the frame time from the interval timer before the switch, so the
		// timer also keeps falling during the animation states, until out_anime_wait overwrites
		// it. The states advance none → in_anime_wait → loop_anime → out_anime_wait → none. Each
		// state waits for its clip (0 or 1) to stop playing and then sets the next mode and
		// breaks, so at most one transition happens per call.
		switch(m_solvario_mode)
		{
		// 待機中
		case eSolvarioMode.none:
			// インターバルタイマーが0以下ならシャチ登場
			if(m_solvario_itv_timer <= 0)
			{
				// シャチ登場決定
				int temp = UnityEngine.Random.Range(0, m_solvario_random_tbl_size);
				// シャチループ回数決定
				m_solvario_loop_cnt = UnityEngine.Random.Range(C_SOLVARIO_LOOP_RAND_MIN, C_SOLVARIO_LOOP_RAND_MAX);
				// シャチ登場番号
				m_solvario_pos = m_solvario_random_tbl[temp];
				// シャチ登場
				m_solvario_obj_tbl[m_solvario_pos].SetActive(true);

				// シャチランダムテーブル作成
				int i;
				// The slot was just picked from the table as it stood before this rebuild.
				// Random.Range(int, int) excludes its upper bound, so temp lies in 0..size-1, and
				// m_solvario_loop_cnt never reaches C_SOLVARIO_LOOP_RAND_MAX. The rebuild lists
				// every slot index of m_solvario_parent_tbl except m_solvario_pos, so a pick from
				// the new table always differs from the slot now showing.
				int max = m_solvario_parent_tbl.Length;
				// One slot is left out, so the table needs max-1 entries. Example: with four slots
				// and m_solvario_pos = 2, num is 3 and the loop below writes {0, 1, 3}.
				int num = max-1;
				m_solvario_random_tbl = new int[num];
				m_solvario_random_tbl_size = num;
				// cnt is the write position in the new table and advances only when a slot is
				// kept, so after the loop it equals num.
				int cnt = 0;
				for(i = 0;i < max;i++)
				{
					if(i != m_solvario_pos)
					{
						m_solvario_random_tbl[cnt] = i;
						cnt++;
					}
				}

				// シャチの待機アニメ開始
				m_solvario_gui_base_tbl[m_solvario_pos].PlayAe(0, false);
				// モード切替＞開始待ち
				m_solvario_mode = eSolvarioMode.in_anime_wait;
			}
			break;

		// 開始待ち
		case eSolvarioMode.in_anime_wait:
			// シャチの待機アニメが終了したか
			if(m_solvario_gui_base_tbl[m_solvario_pos].IsPlayingAe(0) == false)
			{
				// ループアニメ開始
				m_solvario_gui_base_tbl[m_solvario_pos].PlayAe(1, false);
				// ループ回数減算
				m_solvario_loop_cnt--;
				// モード切替＞ループアニメ
				m_solvario_mode = eSolvarioMode.loop_anime;
			}
			// One loop count has already been spent on this first play of clip 1, which is why
			// loop_anime replays the clip only while the count is still above 0.
			break;

		// ループアニメ
		case eSolvarioMode.loop_anime:
			// シャチのアニメが終了したか
			if(m_solvario_gui_base_tbl[m_solvario_pos].IsPlayingAe(1) == false)
			{
				// ループ回数が残っているなら
				if(m_solvario_loop_cnt > 0)
				{
					// ループアニメ開始
					m_solvario_gui_base_tbl[m_solvario_pos].PlayAe(1, false);
					// ループ回数減算
					m_solvario_loop_cnt--;
				}
				// ループ回数が無いなら
				else
				{
					// 退場アニメ開始
					m_solvario_gui_base_tbl[m_solvario_pos].PlayAe(0, true);
					// モード切替＞退場待ち
					m_solvario_mode = eSolvarioMode.out_anime_wait;
				}
			}
			// Trace: a drawn count of 3 drops to 2 on entering loop_anime, then to 1 and 0 on two
			// replays. When the third play ends the count is 0, so clip 0 is started with its
			// second argument true and the object waits in out_anime_wait. A drawn count of 0 or 1
			// gives a single loop play.
			break;

		// 退場待ち
		case eSolvarioMode.out_anime_wait:
			// シャチの待機アニメが終了したか
			if(m_solvario_gui_base_tbl[m_solvario_pos].IsPlayingAe(0) == false)
			{
				// シャチ非表示
				m_solvario_obj_tbl[m_solvario_pos].SetActive(false);
				// インターバルタイマー
				m_solvario_itv_timer = C_SOLVARIO_DEF_TIME + UnityEngine.Random.Range(1.0f, 2.0f);
				// モード切替＞待機中
				m_solvario_mode = eSolvarioMode.none;
			}
			// The next wait is C_SOLVARIO_DEF_TIME plus 1.0 to 2.0 seconds. The float overload of
			// Random.Range includes both ends.
			break;
		}
	}

	/*
	 * ライブ全国切り替え用スプライトの変更
	 */
	void LiveAllChangeSprite()
	{
		// Maps the toggle state to a sprite index: type 0 shows sprite 2 and type 1 shows sprite
		// 1. Only 0 and 1 are valid indices here, which TouchLiveAllChange keeps for a
		// non-negative type by flipping it with % 2.
		int[] temp = {2, 1};
		m_live_all_change_btn_sprite.SetSprite(temp[m_live_all_change_type]);
	}

	/*
	 * ライブ全国切り替え用スプライトのタッチ
	 */
	void TouchLiveAllChange()
	{
		// チュートリアル中ならリターン
		if(TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg)
			return;

		// 切り替えタイプを切り替える
		m_live_all_change_type = (m_live_all_change_type + 1) % 2;

		// スプライトを変更する
		LiveAllChangeSprite();

		// ライブ全国移動
		if(m_live_all_change_type == 0)
		{
			// The tutorial guard at the top returns before the flip, so while either tutorial flag
			// is set a tap changes nothing and plays no sound. The type is flipped before the
			// sprite and view updates, so this branch acts on the new value: flipping to 0 closes
			// the view, flipping to 1 opens it. Mode 0 drives the city list, and mode 3 drives the
			// mission list plus the city area view. Any other mode changes only the sprite and
			// plays the sound.
			if(m_live_all_mode == 0)
			{
				// 全国を閉じる
				m_live_all_city_scr.Close2();
			}
			else
			if(m_live_all_mode == 3)
			{
				// ミッション一覧を閉じる
				m_live_all_mission_scr.Close2();

				// 全国の地域を有効化
				m_live_all_city_scr.SelAreaView(false);
			}
		}
		// ライブ全国移動
		else
		{
			// Mirror of the close branch: mode 0 opens the city list, and mode 3 opens the mission
			// list and passes true to SelAreaView where the close path passed false.
			if(m_live_all_mode == 0)
			{
				// 全国を開く
				m_live_all_city_scr.Open2();
			}
			else
			if(m_live_all_mode == 3)
			{
				// ミッション一覧を開く
				m_live_all_mission_scr.Open2();

				// 全国の地域を無効化
				m_live_all_city_scr.SelAreaView(true);
			}
		}

		// サウンド
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
	}

	/*
	 * 左下のゲーム初期化
	 */
	void LiveBtnGameInit()
	{
		// 初期化
		m_live_btn_game_in_scr.Init();
		// The selector is initialised first, then handed the audio manager and clip table. Only
		// after that does SetLiveBtnGame push the current game, difficulty and length into it.
		m_live_btn_game_in_scr.SetAudioManager(m_audio_manager, m_audio_clip_tbl);
		// ライブボタンのゲーム設定
		SetLiveBtnGame();
	}

	/*
	 * 左下のゲーム設定
	 */
	void SetLiveBtnGame()
	{
		// The same three indices also pick the sprites at the end of this method, so calling it
		// after any change keeps the selector and the sprites in step.
		m_live_btn_game_in_scr.SetGameMode(m_game_no);
		m_live_btn_game_in_scr.SetDifficult(m_diff_no);
		// m_music_len_no goes to the selector unchanged, but its sprite index is looked up through
		// m_music_len_change_tbl below, while game and difficulty use their numbers directly as
		// sprite indices.
		m_live_btn_game_in_scr.SetMusicLen(m_music_len_no);

		// 難易度有効化チェック
		if(m_game_no != (int)TortezaMenuData.eGameMode.rhythm)
		{
			// Outside rhythm mode the ultimate difficulty is disabled regardless of any mission
			// setting.
			m_live_btn_game_in_scr.SetDifficultEnable((int)TortezaMenuData.eDifficult.ultimate, false);
		}
		else
		{
			// In rhythm mode ultimate stays enabled unless a mission fixes the difficulty. A
			// negative m_mission_diff_set means none is fixed; a fixed value disables ultimate
			// unless it is ultimate itself. Example: -1 keeps it enabled, and a fixed non-ultimate
			// difficulty turns it off.
			bool enable = true;
			if(m_mission_diff_set >= 0)
			{
				if(m_mission_diff_set != (int)TortezaMenuData.eDifficult.ultimate)
				{
					enable = false;
				}
			}
			m_live_btn_game_in_scr.SetDifficultEnable((int)TortezaMenuData.eDifficult.ultimate, enable);
		}

		// ゲーム
		m_sprite_change_tbl[(int)eSpriteChangeList.live_btn_game].m_sprite_change_list[(int)eLiveBtnGame.game_mode].SetSprite(m_game_no);
		// 難易度
		m_sprite_change_tbl[(int)eSpriteChangeList.live_btn_game].m_sprite_change_list[(int)eLiveBtnGame.difficult].SetSprite(m_diff_no);
		// 曲の長さ
		m_sprite_change_tbl[(int)eSpriteChangeList.live_btn_game].m_sprite_change_list[(int)eLiveBtnGame.music_len].SetSprite(m_music_len_change_tbl[m_music_len_no]);
	}

	/*
	 * 左下のゲーム計算
	 */
	void LiveBtnGameCalc()
	{
		// タッチチェック計算
		m_live_btn_game_in_scr.TouchCheckCalc();

		// ゲームタッチ
		TouchGameChange2();
		// 難易度タッチ
		TouchDiffChange2();
		// 曲の長さタッチ
		TouchMusicLenChange2();
	}

	/*
	 * チュートリアル用オブジェクト設定
	 */
	void SetTutorialObj(int no)
	{
		// Dispatches on the tutorial step number. Start steps read window position and size from
		// the shared tutorial dictionary under a per-step key, set the message, show the window
		// and place the hand and bubble objects. End steps hide those objects and move the buttons
		// their start step shifted back to 0. Every handled step except 39 and 40 ends by setting
		// m_tutorial_no to 99. Numbers without a case, such as 15, 18 or 34, change only
		// m_check_tutorial_no.
		Vector3 pos;
		Vector2 temp_win_size;

		// msg is replaced with the step's text only when the dictionary has entries; otherwise
		// SetMessage receives this initial value.
		string msg = string.Empty;

		// Read once per call from the shared menu data; step 40 replaces that shared reference
		// with null.
		Dictionary<int, solvario.CsyTutorialData> tutorial_data = TortezaMenuData.TutorialData;	// チュートリアルデータ

		// 99未満ならチェック番号に代入
		if(no < 99)
		{
			// Values of 99 and above are not recorded, so the 99 each step writes into
			// m_tutorial_no never replaces the last real step number kept here.
			m_check_tutorial_no = no;
		}

		// チュートリアルデータのカウントが0ならチュートリアルデータから取得する必要なし
		bool get_flg;
		// get_flg decides only whether the message text is read; the window position and size
		// lookups in each case do not consult it.
		if(tutorial_data.Count > 0)
		{
			get_flg = true;
		}
		else
		{
			get_flg = false;
		}

		// 番号ごとの切り替え
		switch(no)
		{
		// 名古屋チュートリアル開始
		case 1:
			// ウインドウ位置を設定
			pos = tutorial_data[20010].WindowPos;
			temp_win_size = tutorial_data[20010].WindowSize;
			// Rebuilds the vector from its own components, so the position passed on equals the
			// stored WindowPos.
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[20010].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// タッチ受付しない
			m_tutorial_scr.SetScreenTouchEnable(false, false);
			// 左手のオブジェテーブル位置を設定
			pos = new Vector3(0, 240, -525);
			// Start steps mostly place the hand at Z -525 and the bubble at Z -500, then play each
			// object's open animation with the same arguments.
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.hand_left, pos);
			// 左手のオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.hand_left, true, false);
			// 吹き出しのオブジェテーブル位置を設定
			pos = new Vector3(0, 0, -500);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.aworld, pos);
			// 吹き出しのオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.aworld, true, false);

			// 名古屋・全国移動ボタン
			m_live_all_city_scr.SetBtnPos(0, -1000);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			// The city button moved to -1000 here is set back to 0 by step 2, and steps 19 and 20
			// repeat the same pair.
			break;
		// 名古屋チュートリアル終了
		case 2:
			// ウインドウ非表示
			m_tutorial_window.Hide();
			// オブジェテーブル非表示
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.hand_left, false);
			// End steps undo only what their start step changed: both tutorial objects are
			// disabled and the shifted button returns to 0.
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.aworld, false);

			// 名古屋・全国移動ボタンをデフォルト位置にする
			m_live_all_city_scr.SetBtnPos(0, 0);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// 音楽チャレンジ
		case 3:
			// ウインドウ位置を設定
			pos = tutorial_data[20020].WindowPos;
			temp_win_size = tutorial_data[20020].WindowSize;
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[20020].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// タッチ受付しない
			m_tutorial_scr.SetScreenTouchEnable(false, false);
			// 左手のオブジェテーブル位置を設定
			pos = new Vector3(0, 110, -525);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.hand_left, pos);
			// 左手のオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.hand_left, true, false);
			// 吹き出しのオブジェテーブル位置を設定
			pos = new Vector3(0, 0, -500);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.aworld, pos);
			// 吹き出しのオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.aworld, true, false);

			// ミッションボタン
			m_live_all_mission_scr.SetBtnPos(0, -900);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			// The mission button moved to -900 is restored by step 4; steps 21 and 22 repeat this
			// pair.
			break;
		// 音楽チャレンジ終了
		case 4:
			// ウインドウ非表示
			m_tutorial_window.Hide();
			// オブジェテーブル非表示
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.hand_left, false);
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.aworld, false);

			// ミッションボタンをデフォルト位置にする
			m_live_all_mission_scr.SetBtnPos(0, 0);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// 音楽チャレンジ一個目終了
		case 5:
			// ウインドウ位置を設定
			pos = tutorial_data[20030].WindowPos;
			temp_win_size = tutorial_data[20030].WindowSize;
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);
			// Steps that wait for the player to tap show the touch sign and pass true to
			// SetScreenTouchEnable. Where they show a hand, they point with hand_touch instead of
			// hand_left.
			m_tutorial_window.TouchSignShow();

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[20030].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// タッチ受付する
			m_tutorial_scr.SetScreenTouchEnable(true, true);
			// 左手のオブジェテーブル位置を設定
			pos = new Vector3(-185, 160, -525);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.hand_touch, pos);
			// 左手のオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.hand_touch, true, false);

			// 曲一覧のスクロールを停止
			m_live_all_music_scr.SetScrollStop(true);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			// Music list scrolling is stopped here and again in step 26; step 9 stops the movie
			// list instead.
			break;
		// 音楽チャレンジ二個目終了
		case 6:
			// ウインドウ位置を設定
			pos = tutorial_data[20040].WindowPos;
			temp_win_size = tutorial_data[20040].WindowSize;
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);
			m_tutorial_window.TouchSignShow();

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[20040].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// タッチ受付する
			m_tutorial_scr.SetScreenTouchEnable(true, true);
			// 左手のオブジェテーブル位置を設定
			pos = new Vector3(85, 465, -525);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.hand_touch, pos);
			// 左手のオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.hand_touch, true, false);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			// Step 6 keeps touch enabled and only moves hand_touch, showing the window with the
			// entry for its own key.
			break;
		// 音楽チャレンジのチュートリアル終了
		case 7:
			// ウインドウ位置を設定
			pos = tutorial_data[20050].WindowPos;
			temp_win_size = tutorial_data[20050].WindowSize;
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);
			// Step 7 hides the touch sign that steps 5 and 6 showed, disables hand_touch, and
			// returns to the non-touch layout with hand_left and the bubble.
			m_tutorial_window.TouchSignHide();

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[20050].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// オブジェテーブル
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.hand_touch, false);

			// タッチ受付しない
			m_tutorial_scr.SetScreenTouchEnable(false, false);
			// 左手のオブジェテーブル位置を設定
			pos = new Vector3(0, 110, -525);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.hand_left, pos);
			// 左手のオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.hand_left, true, false);
			// 吹き出しのオブジェテーブル位置を設定
			pos = new Vector3(0, 0, -500);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.aworld, pos);
			// 吹き出しのオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.aworld, true, false);

			// 曲一覧ボタン
			m_live_all_music_scr.SetBtnPos(0, -1010);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			// The music list button moved to -1010 here is restored by step 8; steps 26 and 27 do
			// the same.
			break;
		// 音楽チャレンジのチュートリアル終了
		case 8:
			// ウインドウ非表示
			m_tutorial_window.Hide();
			// オブジェテーブル非表示
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.hand_left, false);
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.aworld, false);

			// 曲一覧ボタンボタンをデフォルト位置にする
			m_live_all_music_scr.SetBtnPos(0, 0);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// 音楽予告選曲
		case 9:
			// ウインドウ位置を設定
			pos = tutorial_data[20060].WindowPos;
			temp_win_size = tutorial_data[20060].WindowSize;
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[20060].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// タッチ受付しない
			m_tutorial_scr.SetScreenTouchEnable(false, false);
			// 左手のオブジェテーブル位置を設定
			pos = new Vector3(35, -100, -525);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.hand_left, pos);
			// 左手のオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.hand_left, true, false);
			// 吹き出しのオブジェテーブル位置を設定
			pos = new Vector3(0, 0, -500);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.aworld, pos);
			// 吹き出しのオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.aworld, true, false);

			// 動画一覧のスクロールを停止
			m_live_all_movie_scr.SetScrollStop(true);
			// 動画一覧ボタン
			m_live_all_movie_scr.SetBtnPos(0, -910);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			// Step 9 both stops the movie list scrolling and moves its button to -910; step 10
			// restores only the button position.
			break;
		// 音楽予告選曲終了
		case 10:
			// ウインドウ非表示
			m_tutorial_window.Hide();
			// オブジェテーブル非表示
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.hand_left, false);
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.aworld, false);

			// 動画一覧ボタンをデフォルト位置にする
			m_live_all_movie_scr.SetBtnPos(0, 0);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// 音楽予告選曲（選曲スクロール）
		case 11:
			// ウインドウ位置を設定
			pos = tutorial_data[20070].WindowPos;
			temp_win_size = tutorial_data[20070].WindowSize;
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[20070].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// タッチ受付しない
			m_tutorial_scr.SetScreenTouchEnable(false, false);
			// 左手のオブジェテーブル位置を設定
			pos = new Vector3(100, 130, -525);
			// Step 11 only repositions hand_left, playing no open animation and leaving the bubble
			// alone. Step 12 accordingly disables only hand_left.
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.hand_left, pos);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// 音楽予告選曲（選曲スクロール）終了
		case 12:
			// ウインドウ非表示
			m_tutorial_window.Hide();
			// オブジェテーブル非表示
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.hand_left, false);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// 〆の「ご利用にあたっての〜」チュートリアル開始
		case 13:
			// ウインドウ位置を設定
			pos = tutorial_data[20080].WindowPos;
			temp_win_size = tutorial_data[20080].WindowSize;
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[20080].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// タッチ受付しない
			m_tutorial_scr.SetScreenTouchEnable(false, false);
			// 左手のオブジェテーブル位置を設定
			pos = new Vector3(0, -415, -525);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.hand_left, pos);
			// 左手のオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.hand_left, true, false);
			// 吹き出しのオブジェテーブル位置を設定
			pos = new Vector3(0, 0, -350);
			// The bubble here sits at Z -350 rather than -500. Steps 13 and 32 also bring the menu
			// forward with SetThisObjPos(200) and move the centre main button and the right game
			// object to Z -400. Steps 14 and 33 set all three back to 0.
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.aworld, pos);
			// 吹き出しのオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.aworld, true, false);

			// メニューのZ位置を手前にする
			m_main_menu.SetThisObjPos(200);

			// 中央のメインボタン
			m_z_move_obj_tbl[(int)eZMoveObjTbl.center_main_btn].transform.localPosition = new Vector3(0, 0, -400);
			// 右下のゲーム
			m_z_move_obj_tbl[(int)eZMoveObjTbl.right_game].transform.localPosition = new Vector3(0, 0, -400);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// 〆の「ご利用にあたっての〜」チュートリアル終了
		case 14:
			// ウインドウ非表示
			m_tutorial_window.Hide();
			// オブジェテーブル非表示
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.hand_left, false);
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.aworld, false);

			// メニューのZ位置をデフォルトに戻す
			m_main_menu.SetThisObjPos(0);
			// 中央のメインボタン
			m_z_move_obj_tbl[(int)eZMoveObjTbl.center_main_btn].transform.localPosition = new Vector3(0, 0, 0);
			// 右下のゲーム
			m_z_move_obj_tbl[(int)eZMoveObjTbl.right_game].transform.localPosition = new Vector3(0, 0, 0);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// ゲームセンター開始
		case 16:
			// ウインドウ位置を設定
			pos = tutorial_data[30010].WindowPos;
			temp_win_size = tutorial_data[30010].WindowSize;
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[30010].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// タッチ受付しない
			m_tutorial_scr.SetScreenTouchEnable(false, false);
			// 左手のオブジェテーブル位置を設定
			pos = new Vector3(175, -540, -525);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.hand_left, pos);
			// Step 16 also rotates hand_left by 55 before opening it.
			m_tutorial_scr.SetRotate((int)eTutorialObjTbl.hand_left, 55);
			// 左手のオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.hand_left, true, false);
			// 吹き出しのオブジェテーブル位置を設定
			pos = new Vector3(0, 0, -500);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.aworld, pos);
			// 吹き出しのオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.aworld, true, false);

			// ショップボタン
			m_main_menu.SetPosBtn(TortezaMainMenu.eZMoveObjTbl.shop_btn, -50);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			// The shop button raised to -50 here is set back to 0 by step 17.
			break;
		// ゲームセンター終了
		case 17:
			// ウインドウ非表示
			m_tutorial_window.Hide();
			// オブジェテーブル非表示
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.hand_left, false);
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.aworld, false);

			// ショップボタンをデフォルト位置にする
			m_main_menu.SetPosBtn(TortezaMainMenu.eZMoveObjTbl.shop_btn, 0);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// ライブ全国開始
		case 19:
			// ウインドウ位置を設定
			pos = tutorial_data[60010].WindowPos;
			temp_win_size = tutorial_data[60010].WindowSize;
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[60010].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// タッチ受付しない
			m_tutorial_scr.SetScreenTouchEnable(false, false);
			// 左手のオブジェテーブル位置を設定
			pos = new Vector3(0, 230, -525);
			// Steps 19 and 20 repeat the layout of steps 1 and 2 with the hand 10 units lower and
			// the window entry under a different key.
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.hand_left, pos);
			// 左手のオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.hand_left, true, false);
			// 吹き出しのオブジェテーブル位置を設定
			pos = new Vector3(0, 0, -500);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.aworld, pos);
			// 吹き出しのオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.aworld, true, false);

			// 名古屋・全国移動ボタン
			m_live_all_city_scr.SetBtnPos(0, -1000);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// ライブ全国終了
		case 20:
			// ウインドウ非表示
			m_tutorial_window.Hide();
			// オブジェテーブル非表示
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.hand_left, false);
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.aworld, false);

			// 名古屋・全国移動ボタンをデフォルト位置にする
			m_live_all_city_scr.SetBtnPos(0, 0);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// ミッション開始
		case 21:
			// ウインドウ位置を設定
			pos = tutorial_data[60020].WindowPos;
			temp_win_size = tutorial_data[60020].WindowSize;
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[60020].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// タッチ受付しない
			m_tutorial_scr.SetScreenTouchEnable(false, false);
			// 左手のオブジェテーブル位置を設定
			pos = new Vector3(10, 110, -525);
			// Steps 21 and 22 mirror steps 3 and 4 with the hand shifted 10 units along x.
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.hand_left, pos);
			// 左手のオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.hand_left, true, false);
			// 吹き出しのオブジェテーブル位置を設定
			pos = new Vector3(0, 0, -500);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.aworld, pos);
			// 吹き出しのオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.aworld, true, false);

			// ミッションボタン
			m_live_all_mission_scr.SetBtnPos(0, -900);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// ミッション終了
		case 22:
			// ウインドウ非表示
			m_tutorial_window.Hide();
			// オブジェテーブル非表示
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.hand_left, false);
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.aworld, false);

			// ミッションボタンをデフォルト位置にする
			m_live_all_mission_scr.SetBtnPos(0, 0);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// ミッション一個目終了
		case 23:
			// ウインドウ位置を設定
			pos = tutorial_data[60030].WindowPos;
			temp_win_size = tutorial_data[60030].WindowSize;
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);
			m_tutorial_window.TouchSignShow();

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[60030].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// タッチ受付する
			m_tutorial_scr.SetScreenTouchEnable(true, true);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			// Step 23 only shows the window with its touch sign and enables screen touch; it
			// places no hand or bubble.
			break;
		// ミッション二個目終了
		case 24:
			// ウインドウ位置を設定
			pos = tutorial_data[60040].WindowPos;
			temp_win_size = tutorial_data[60040].WindowSize;
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);
			m_tutorial_window.TouchSignHide();

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[60040].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// タッチ受付しない
			m_tutorial_scr.SetScreenTouchEnable(false, false);
			// 左手のオブジェテーブル位置を設定
			pos = new Vector3(195, 75, -615);
			// The hand sits at Z -615 in this step, and button 1 of the lower-left selector is set
			// to Z -525.
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.hand_left, pos);
			// 左手のオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.hand_left, true, false);
			// 吹き出しのオブジェテーブル位置を設定
			pos = new Vector3(0, 0, -500);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.aworld, pos);
			// 吹き出しのオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.aworld, true, false);

			// ライブボタンゲームのボタン
			m_live_btn_game_in_scr.SetBtnZPos(1, -525);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// ミッション二個目終了
		case 25:
			// ウインドウ非表示
			m_tutorial_window.Hide();
			// オブジェテーブル非表示
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.hand_left, false);
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.aworld, false);

			// ライブボタンゲームのボタンをデフォルト位置にする
			m_live_btn_game_in_scr.SetBtnZPos(1, -525);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// 連打、RTミッションのチュートリアル開始
		case 26:
			// ウインドウ位置を設定
			pos = tutorial_data[60050].WindowPos;
			temp_win_size = tutorial_data[60050].WindowSize;
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[60050].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// タッチ受付しない
			m_tutorial_scr.SetScreenTouchEnable(false, false);
			// 左手のオブジェテーブル位置を設定
			pos = new Vector3(-20, 140, -575);
			// The hand uses Z -575 here; the music list button and scroll stop match the settings
			// of steps 7 and 5.
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.hand_left, pos);
			// 左手のオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.hand_left, true, false);
			// 吹き出しのオブジェテーブル位置を設定
			pos = new Vector3(0, 0, -500);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.aworld, pos);
			// 吹き出しのオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.aworld, true, false);

			// 曲一覧ボタン
			m_live_all_music_scr.SetBtnPos(0, -1010);
			// 曲一覧のスクロールを停止
			m_live_all_music_scr.SetScrollStop(true);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// 連打、RTミッションのチュートリアル終了
		case 27:
			// ウインドウ非表示
			m_tutorial_window.Hide();
			// オブジェテーブル非表示
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.hand_left, false);
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.aworld, false);

			// 曲一覧ボタンボタンをデフォルト位置にする
			m_live_all_music_scr.SetBtnPos(0, 0);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// 動画開始
		case 28:
			// ウインドウ位置を設定
			pos = tutorial_data[60060].WindowPos;
			temp_win_size = tutorial_data[60060].WindowSize;
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[60060].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// タッチ受付しない
			m_tutorial_scr.SetScreenTouchEnable(false, false);
			// 左手のオブジェテーブル位置を設定
			pos = new Vector3(175, -70, -525);
			// Step 28 places hand_left without opening it and puts the bubble at Z -200. The menu
			// moves through its transform to Z 300 and the movie button to Z -300, and step 29
			// returns both to 0.
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.hand_left, pos);
			// 吹き出しのオブジェテーブル位置を設定
			pos = new Vector3(0, 0, -200);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.aworld, pos);
			// 吹き出しのオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.aworld, true, false);

			// メニューのZ位置を奥にする
			((Component)m_main_menu).transform.localPosition = new Vector3(0, 0, 300);

			// 動画一覧ボタン
			m_z_move_obj_tbl[(int)eZMoveObjTbl.movie_btn].transform.localPosition = new Vector3(0, 0, -300);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// 動画終了
		case 29:
			// ウインドウ非表示
			m_tutorial_window.Hide();
			// オブジェテーブル非表示
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.hand_left, false);
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.aworld, false);

			// メニューのZ位置をデフォルトにする
			((Component)m_main_menu).transform.localPosition = new Vector3(0, 0, 0);

			// 動画一覧ボタンをデフォルト位置にする
			m_z_move_obj_tbl[(int)eZMoveObjTbl.movie_btn].transform.localPosition = new Vector3(0, 0, 0);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// 音楽予告選曲、難易度選択開始
		case 30:
			// ウインドウ位置を設定
			pos = tutorial_data[60070].WindowPos;
			temp_win_size = tutorial_data[60070].WindowSize;
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[60070].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// タッチ受付しない
			m_tutorial_scr.SetScreenTouchEnable(false, false);
			// 左手のオブジェテーブル位置を設定
			pos = new Vector3(90, 130, -525);
			// Same layout as step 11, with the hand at x 90 instead of 100; step 31 disables only
			// hand_left.
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.hand_left, pos);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// 音楽予告選曲、難易度選択終了
		case 31:
			// ウインドウ非表示
			m_tutorial_window.Hide();
			// オブジェテーブル非表示
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.hand_left, false);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// （再）の「音楽予告選曲をご利用にあたっての〜」チュートリアル開始
		case 32:
			// ウインドウ位置を設定
			pos = tutorial_data[60080].WindowPos;
			temp_win_size = tutorial_data[60080].WindowSize;
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[60080].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// タッチ受付しない
			m_tutorial_scr.SetScreenTouchEnable(false, false);
			// 左手のオブジェテーブル位置を設定
			pos = new Vector3(0, -420, -525);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.hand_left, pos);
			// 左手のオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.hand_left, true, false);
			// 吹き出しのオブジェテーブル位置を設定
			pos = new Vector3(0, 0, -350);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.aworld, pos);
			// 吹き出しのオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.aworld, true, false);

			// メニューのZ位置を手前にする
			m_main_menu.SetThisObjPos(200);

			// 中央のメインボタン
			m_z_move_obj_tbl[(int)eZMoveObjTbl.center_main_btn].transform.localPosition = new Vector3(0, 0, -400);
			// 右下のゲーム
			m_z_move_obj_tbl[(int)eZMoveObjTbl.right_game].transform.localPosition = new Vector3(0, 0, -400);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// （再）の「音楽予告選曲をご利用にあたっての〜」チュートリアル終了
		case 33:
			// ウインドウ非表示
			m_tutorial_window.Hide();
			// オブジェテーブル非表示
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.hand_left, false);
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.aworld, false);

			// メニューのZ位置をデフォルトにする
			m_main_menu.SetThisObjPos(0);
			m_z_move_obj_tbl[(int)eZMoveObjTbl.center_main_btn].transform.localPosition = new Vector3(0, 0, 0);
			// 右下のゲーム
			m_z_move_obj_tbl[(int)eZMoveObjTbl.right_game].transform.localPosition = new Vector3(0, 0, 0);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// リズムアクションクリア
		case 35:
			// Step 35 uses no tutorial window. It opens the web view at the URL returned for the
			// rhythm_clear entry, with one button labelled from the text table's close entry and
			// SetButtonClose(true).
			string url = TortezaMenuData.GetTutorialUrl(TortezaMenuData.eTutorialInitFlg.rhythm_clear);
			m_web_view.SetURL(url);
			m_web_view.SetButtonNum(1, false);
			m_web_view.SetText(0, fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.close));
			m_web_view.SetButtonClose(true);
			m_web_view.Open();

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;

		// ショップに誘導
		case 36:
			// ウインドウ位置を設定
			pos = tutorial_data[70010].WindowPos;
			temp_win_size = tutorial_data[70010].WindowSize;
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);
			m_tutorial_window.TouchSignShow();

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[70010].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// タッチ受付する
			m_tutorial_scr.SetScreenTouchEnable(true, true);
			// 左手のオブジェテーブル位置を設定
			pos = new Vector3(-265, -450, -525);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.hand_touch, pos);
			// 左手のオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.hand_touch, true, false);
			// 吹き出しのオブジェテーブル位置を設定
			pos = new Vector3(0, 0, -500);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.aworld, pos);
			// 吹き出しのオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.aworld, true, false);

			// 下のメニュー
			m_main_menu.SetPosBtn(TortezaMainMenu.eZMoveObjTbl.home_btn, -50);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			// Steps 36 to 39 walk along the bottom menu. Each raises the next button to -50 and
			// returns the previous one to 0: home, then member, then friend and ext together.
			break;
		// ショップ終了
		case 37:
			// ウインドウ位置を設定
			pos = tutorial_data[70020].WindowPos;
			temp_win_size = tutorial_data[70020].WindowSize;
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);
			m_tutorial_window.TouchSignShow();

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[70020].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// タッチ受付する
			m_tutorial_scr.SetScreenTouchEnable(true, true);
			// 左手のオブジェテーブル位置を設定
			pos = new Vector3(-55, -450, -525);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.hand_touch, pos);
			// 左手のオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.hand_touch, true, false);
			// 吹き出しのオブジェテーブル位置を設定
			pos = new Vector3(0, 0, -500);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.aworld, pos);
			// 吹き出しのオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.aworld, true, false);

			// 下のメニュー
			m_main_menu.SetPosBtn(TortezaMainMenu.eZMoveObjTbl.home_btn, 0);
			// Home, raised by step 36, goes back to 0 before member is raised.
			m_main_menu.SetPosBtn(TortezaMainMenu.eZMoveObjTbl.member_btn, -50);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// メンバー
		case 38:
			// ウインドウ位置を設定
			pos = tutorial_data[70030].WindowPos;
			temp_win_size = tutorial_data[70030].WindowSize;
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);
			m_tutorial_window.TouchSignShow();

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[70030].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// タッチ受付する
			m_tutorial_scr.SetScreenTouchEnable(true, true);
			// 左手のオブジェテーブル位置を設定
			pos = new Vector3(55, -450, -525);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.hand_touch, pos);
			// 左手のオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.hand_touch, true, false);
			// タッチ手のオブジェテーブル位置を設定
			pos = new Vector3(265, -450, -525);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.hand_left2, pos);
			// タッチ手のオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.hand_left2, true, false);
			// 吹き出しのオブジェテーブル位置を設定
			pos = new Vector3(0, 0, -500);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.aworld, pos);
			// 吹き出しのオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.aworld, true, false);

			// 下のメニュー
			m_main_menu.SetPosBtn(TortezaMainMenu.eZMoveObjTbl.member_btn, 0);
			// Step 38 raises two buttons at once and shows a second hand, hand_left2, beside
			// hand_touch.
			m_main_menu.SetPosBtn(TortezaMainMenu.eZMoveObjTbl.friend_btn, -50);
			m_main_menu.SetPosBtn(TortezaMainMenu.eZMoveObjTbl.ext_btn, -50);

			// チュートリアル番号代入
			m_tutorial_no = 99;
			break;
		// フレンドがいない場合の設定終了
		case 39:
			// ウインドウ位置を設定
			pos = tutorial_data[70040].WindowPos;
			temp_win_size = tutorial_data[70040].WindowSize;
			pos = new Vector3(pos.x, pos.y, pos.z);
			m_tutorial_window.SetPos(pos);
			m_tutorial_window.SetSize(temp_win_size.x, temp_win_size.y);
			m_tutorial_window.TouchSignShow();

			// メッセージ設定
			if(get_flg == true)
			{
				msg = tutorial_data[70040].Message;
			}
			m_tutorial_window.SetMessage(msg);

			// ウインドウ表示
			m_tutorial_window.Show();

			// タッチ受付する
			m_tutorial_scr.SetScreenTouchEnable(true, true);
			// 吹き出しのオブジェテーブル位置を設定
			pos = new Vector3(0, 0, -500);
			m_tutorial_scr.SetPos((int)eTutorialObjTbl.aworld, pos);
			// 吹き出しのオブジェテーブルをオープンアニメ
			m_tutorial_scr.AeOpen((int)eTutorialObjTbl.aworld, true, false);
			// 左オブジェテーブルを非表示
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.hand_touch, false);
			// 右オブジェテーブルを非表示
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.hand_left2, false);

			// 下のメニュー
			m_main_menu.SetPosBtn(TortezaMainMenu.eZMoveObjTbl.friend_btn, 0);
			// Step 39 resets friend and ext, hides both hands, and, unlike the earlier steps,
			// leaves m_tutorial_no unchanged.
			m_main_menu.SetPosBtn(TortezaMainMenu.eZMoveObjTbl.ext_btn, 0);

			break;
		// チュートリアル終了
		case 40:
			// ウインドウ非表示
			m_tutorial_window.Hide();
			// オブジェテーブル非表示
			m_tutorial_scr.SetEnable((int)eTutorialObjTbl.aworld, false);
			// ウインドウのタッチ表示を非表示
			m_tutorial_window.TouchSignHide();
			// タッチ受付しない
			m_tutorial_scr.SetScreenTouchEnable(false, false);

			// サーバーに報告
			TortezaMetapsManager.TrackEvent("tutorial", "finish", 1);
			// チュートリアル全行程を終了した
			TortezaMenuData.SetTutorialChapterNo(700);

			// チュートリアルデータをクリア
			TortezaMenuData.TutorialData = null;
			// 自動タイトルスキップを有効化
			TortezaMenuData.AutoTitleSkip = true;
			// Step 40 ends the whole tutorial. It switches off the window, bubble, touch sign and
			// screen touch, tracks a finish event and sets the chapter number to 700. It then
			// drops the shared tutorial data and turns on automatic title skip. It also leaves
			// m_tutorial_no unchanged.
			break;
		}
	}

	/*
	 * チュートリアル用WebView
	 */
	void TutorialWebView()
	{
		// Opens the nagoya web view only when its saved flag is not yet set and the city list
		// reports that stage cleared. The flag is set right after opening, so later calls that
		// read it back as set skip the web view. The web view setup matches step 35 of
		// SetTutorialObj.
		string url;
		TortezaMenuData.eTutorialInitFlg wbi = TortezaMenuData.eTutorialInitFlg.nagoya;
		bool wv_flg = TortezaMenuData.GetTutorialWebview(wbi);
		// WebViewが表示されていなかった
		if(wv_flg == false)
		{
			bool chk = m_live_all_city_scr.CheckNagoyaClear();
			if(chk == true)
			{
				url = TortezaMenuData.GetTutorialUrl(wbi);
				m_web_view.SetURL(url);
				m_web_view.SetButtonNum(1, false);
				m_web_view.SetText(0, fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.close));
				m_web_view.SetButtonClose(true);
				m_web_view.Open();

				// WebView表示フラグを立てる
				TortezaMenuData.SetTutorialWebview(wbi);
			}
		}
	}

	// サウンド再生
	void TouchSound()
	{
		// Plays the same cmn_ok_s clip that TouchLiveAllChange plays on each accepted tap.
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
	}
}
