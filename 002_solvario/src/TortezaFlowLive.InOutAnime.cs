/*
 * Runs the enter and exit animation phases of the live selection flow, advancing m_mode through 2,
 * 3, 6 and 7. An optional event background is loaded from a local bundle and swapped in once
 * ready. The enter step then sets the subtitle, backgrounds, select mode and music, and opens
 * panels according to m_game_mode. Until the background or music asset finishes loading,
 * InAnimeStartCalc returns before m_mode changes, so the same step is retried on the next call.
 */
using UnityEngine;
using UnityEngine.UI;

// ================================================== //
/*! ライブ選択フローモード
 *
 */
// ================================================== //
public partial class TortezaFlowLive : TortezaFlowBase
{
	// ----------------------------------- //
	/*! ロードイベント背景初期化
	* 	@param なし
	*	@retval	なし
	*/
	// ----------------------------------- //
	void LoadEventBgInit()
	{
		// The page index selects an entry from EventPageTbl, which is zero-padded to four digits;
		// for example, page 7 gives "bg_event_0007.png".
		int page = TortezaMenuData.EventPageTbl[TortezaMenuData.EventPageNo];
		string pageStr	= page.ToString("D4");
		string file_name = "bg_event_" + pageStr + ".png";

		m_asset_loader_sub.FileName = file_name;
		m_asset_loader_sub.LocalLoadBundle();
		// While this flag is set, InAnimeStartCalc only polls LoadEventBgWait and goes no further.
		m_event_bg_load_flg = true;
	}

	// ----------------------------------- //
	/*! ロードイベント背景生成待ち
	* 	@param なし
	*	@retval	なし
	*/
	// ----------------------------------- //
	void LoadEventBgWait()
	{
		if (m_event_bg_load_flg)
		{
			// If the file does not exist, the flag is cleared at once and the current background
			// sprite is kept.
			if (m_asset_loader_sub.ExistsFileFlg)
			{
				if (m_asset_loader_sub.GetLoadComp())
				{
					Texture2D tex		= m_asset_loader_sub.CreateTexture2D();
					// The sprite uses a fixed 640x886 rect from the texture origin, a centred
					// pivot and 1 pixel per unit.
					Sprite sprite_data	= Sprite.Create(tex, new Rect(0, 0, 640, 886), new Vector2(0.5f, 0.5f), 1.0f);
					if(sprite_data != null)
					{
						m_bg_render.sprite = (Sprite)sprite_data;
					}
					// The flag is cleared only after the load completes and the sprite is built,
					// which lets the enter step proceed.
					m_event_bg_load_flg = false;
				}
			}
			else
			{
				m_event_bg_load_flg = false;
			}
		}
	}

	// ----------------------------------- //
	/*! 表示開始演出
	* 	@param なし
	*	@retval	なし
	*/
	// ----------------------------------- //
	protected override void InAnimeStartCalc()
	{
		//メインタイトルの名前を更新
		if(m_sub_title_no >= 0)
		{
			// Shows a subtitle chosen on an earlier call while the background is still loading.
			m_main_menu.SetSubTitleNow(m_sub_title_no, m_back_btn_enable);
		}

		//ロードイベントの背景指定
		if(m_event_bg_load_flg)
		{
			LoadEventBgWait();
			return;
		}

		// Modes 1 and 3 show both masks and the first background and record Challenge; mode 0 does
		// the reverse and records Regular. Any other value leaves the objects untouched.
		if(m_mode_no == 1 || m_mode_no == 3)
		{
			// A subtitle is chosen only while none is set, so later calls keep the first choice.
			// Event lives get 15 with a back button; otherwise 25 without one.
			if(m_sub_title_no < 0)
			{
				if(TortezaMenuData.EventChallengeLiveFlg || TortezaMenuData.EventBingoLiveFlg || TortezaMenuData.EventScoreRankingLiveFlg)
				{
					m_sub_title_no		= 15;
					m_back_btn_enable	= true;
				}
				else
				{
					m_sub_title_no		= 25;
					m_back_btn_enable	= false;
				}
			}

			m_mask_obj_tbl[0].SetActive(true);
			m_mask_obj_tbl[1].SetActive(true);
			m_bg_obj_tbl[0].SetActive(true);
			m_bg_obj_tbl[1].SetActive(false);
			TortezaMenuData.SetSelectParam((int)TortezaMenuData.eMenuParamId.LiveSelectMode, (int)TortezaMenuData.eLiveSelectMode.Challenge);
		}
		else if(m_mode_no == 0)
		{
			if(m_sub_title_no < 0)
			{
				m_sub_title_no		= 27;
				m_back_btn_enable	= false;
			}

			m_mask_obj_tbl[0].SetActive(false);
			m_mask_obj_tbl[1].SetActive(false);
			m_bg_obj_tbl[0].SetActive(false);
			m_bg_obj_tbl[1].SetActive(true);
			TortezaMenuData.SetSelectParam((int)TortezaMenuData.eMenuParamId.LiveSelectMode, (int)TortezaMenuData.eLiveSelectMode.Regular);
		}

		//メインタイトルの名前を更新
		if(m_sub_title_no >= 0)
		{
			m_main_menu.SetSubTitleNow(m_sub_title_no, m_back_btn_enable);
		}
		else
		{
			// Fallback used when no subtitle was set, for example when m_mode_no is 2.
			m_main_menu.SetSubTitleNow(27, false);
		}

		//ゲームオーバー（ゲストがいない場合）遷移なら、音源を変更
		if(m_guest_back_flg)
		{
			// If the music asset exists but is still loading, the method returns and the step
			// repeats. Once it has loaded, both BGM channels stop and the asset's clip loops on
			// Music08. A missing asset just clears the flag and keeps the current music.
			if(m_asset_loader.ExistsFileFlg)
			{
				if(m_asset_loader.GetLoadComp())
				{
					m_guest_back_flg = false;
					m_audio_manager.IStop2D((int)TortezaAudioManager.eBgmType.Music05);
					m_audio_manager.IStop2D((int)TortezaAudioManager.eBgmType.Music08);
					GameObject asset_data		= m_asset_loader.CreateAssetBundleData();
					asset_data.transform.parent	= this.gameObject.transform;
					TortezaAudioClip audio			= asset_data.GetComponent<TortezaAudioClip>();
					m_audio_manager.IPlay2D(audio.m_audio_clip, (int)TortezaAudioManager.eBgmType.Music08, true);
					TortezaMenuData.BgmNo			= (int)TortezaMenuData.eMenuBgmNo.Normal;
					asset_data					= null;
					audio						= null;
				}
				else
				{
					return;
				}
			}
			else
			{
				m_guest_back_flg = false;
			}
		}

		// Only the default branch keeps this flag true, so only then does OutAnimeWaitCalc wait on
		// the connection result.
		m_response_flg = true;
		if (m_game_mode == (int)TortezaFlowData.eGame.SaisyuLive)
		{
			m_response_flg = false;
			// SaisyuLive skips panels 0, 2 and 3, while Rule and InfoListLive skip only 2 and 3.
			// Only the default branch skips null entries.
			for(int j = 0; j < m_gui_base_tbl.Length; j++)
			{
				if(j != 2 && j != 3 && j != 0)
				{
					m_gui_base_tbl[j].Open();
				}
			}

			//タイトル非表示
			m_obj_tbl[7].SetActive(false);
			m_obj_tbl[8].SetActive(false);
			m_obj_tbl[9].SetActive(false);
			m_obj_tbl[C_SOLVARIO_LOOP_RAND_MIN].SetActive(false);
			m_obj_tbl[11].SetActive(false);
		}
		else if (m_game_mode == (int)TortezaFlowData.eGame.Rule)
		{
			//応募ルール遷移
			m_response_flg = false;
			for(int j = 0; j < m_gui_base_tbl.Length; j++)
			{
				if(j != 2 && j != 3)
				{
					m_gui_base_tbl[j].Open();
				}
			}

			//タイトル非表示
			m_obj_tbl[7].SetActive(false);
			m_obj_tbl[8].SetActive(false);
			m_obj_tbl[9].SetActive(false);
			m_obj_tbl[C_SOLVARIO_LOOP_RAND_MIN].SetActive(false);
			m_obj_tbl[11].SetActive(false);
		}
		else if (m_game_mode == (int)TortezaFlowData.eGame.InfoListLive)
		{
			//お知らせ一覧遷移
			m_response_flg = false;
			for(int j = 0; j < m_gui_base_tbl.Length; j++)
			{
				if(j != 2 && j != 3)
				{
					m_gui_base_tbl[j].Open();
				}
			}

			//タイトル非表示
			m_obj_tbl[7].SetActive(false);
			m_obj_tbl[8].SetActive(false);
			m_obj_tbl[9].SetActive(false);
			m_obj_tbl[C_SOLVARIO_LOOP_RAND_MIN].SetActive(false);
			m_obj_tbl[11].SetActive(false);
		}
		else
		{
			for(int j = 0; j < m_gui_base_tbl.Length; j++)
			{
				if(j != 2 && j != 3 && m_gui_base_tbl[j] != null)
				{
					m_gui_base_tbl[j].Open();
				}
			}
		}

		// The in/out panel opens last; InAnimeWaitCalc polls its state.
		m_in_out.Open();

		//タイトル非表示
		if (m_game_mode == (int)TortezaFlowData.eGame.SaisyuLive)
		{
			m_obj_tbl[7].SetActive(false);
			m_obj_tbl[8].SetActive(false);
		}

		m_mode = 2;

	}

	// ----------------------------------- //
	/*! 表示待機演出
	* 	@param なし
	*	@retval	なし
	*/
	// ----------------------------------- //
	protected override void InAnimeWaitCalc()
	{
		HitCheck();

		// HitCheck runs on every wait call; the Live-to transition flags are cleared only once the
		// panel reaches idle.
		if (m_in_out.state == eGuiState.idle)
		{
			TortezaMenuData.LiveToGuestDetailFlg = false;
			TortezaMenuData.LiveToMovieShopFlg = false;
			TortezaMenuData.LiveToMemberMissionFlg = false;
			TortezaMenuData.LiveToBoxExtend = false;
			TortezaMenuData.LiveToKobanShop = false;
			TortezaMenuData.LiveToGameBackFlg = false;
			m_mode = 3;
		}
	}

	// ----------------------------------- //
	/*! 終了演出開始演出
	* 	@param なし
	*	@retval	なし
	*/
	// ----------------------------------- //
	protected override void OutAnimeStartCalc()
	{
		m_in_out.Close();
		// Panel 2, which the enter step never opens, is closed explicitly here along with the live
		// buttons.
		m_gui_base_tbl[2].Close();
		m_live_btn_game_in_scr.Close();
		LiveExpChangeBtnClose();
		m_mode = 6;

		//BGM変更
		if( TortezaMenuData.BgmNo != (int)TortezaMenuData.eMenuBgmNo.Mmis &&
			TortezaMenuData.BgmNo >= 0 )
		{
			m_audio_manager.IStop2D((int)TortezaAudioManager.eBgmType.Music05);
			m_audio_manager.IStop2D((int)TortezaAudioManager.eBgmType.Music08);
			PlayBGM();
		}

		//タイトル
		TitleClose();
	}

	// ----------------------------------- //
	/*! 終了演出待機
	* 	@param なし
	*	@retval	なし
	*/
	// ----------------------------------- //
	protected override void OutAnimeWaitCalc()
	{
		bool is_anime_comp;
		// Starts at 0, so the response check passes whenever m_response_flg is false.
		int error = 0;

		HitCheck();

		is_anime_comp = m_model_capture.GetOrderComp();

		if (m_response_flg)
		{
			error = m_connect.GetResponseResult();
		}

		// The exit continues only when the panel has closed, the capture order is complete and the
		// response is not negative.
		if ((int)m_in_out.state == (int)eGuiState.non &&
				is_anime_comp &&
				error >= 0)
		{
			m_mode = 7;
		}
	}
}
