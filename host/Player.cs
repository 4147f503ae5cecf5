// The player's part for the start and the tests: taps what the current screen waits for.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using prironor.ui;
using solvario;
using UnityEngine;

public static class Player
{
	/// <summary>A tap on a button, as the event system reports it when the touch lands on the button and lifts.</summary>
	public static void Tap(BelvevexUIButtonAdvanced button)
	{
		var touch = new UITouch { position = Camera.main != null ? (Vector2)Camera.main.WorldToScreenPoint(button.transform.position) : Vector2.zero };
		touch.Begin();
		button.OnTouchDown(touch, Vector3.zero);
		touch.End();
		Engine.Frame();
	}

	static object Get(object o, string field)
	{
		return o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
	}

	/// <summary>A tap anywhere on the screen (the tutorial's "touch to go on").</summary>
	static void ScreenTap()
	{
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Engine.Frame();
	}

	/// <summary>A tap on a button of a list, as the prefab joined the button to its script's touch handler.</summary>
	static bool Touch(Component button, string handler = "TouchButton")
	{
		if (button == null || !button.gameObject.activeInHierarchy) return false;
		button.SendMessage(handler);
		Engine.Frame();
		return true;
	}

	/// <summary>
	/// The home of a player past the tutorial, once it has opened: its footer's live button (the menu's main button 1),
	/// unless the player comes back to it from live select.
	/// </summary>
	static bool Home(TortezaFlowHome home)
	{
		if ((int)Get(home, "m_mode") != 4 || Get(home, "m_anim_waitMode").ToString() != "eEnd" || TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg || TortezaMenuData.OldFlowNo == 11) return false;
		var buttons = (GameObject[])Get(Object.FindObjectOfType<dtFlowManager>(), "m_btn_obj");
		buttons[1].GetComponent<TortezaButton>().m_button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		Engine.Frame();
		return true;
	}

	/// <summary>
	/// The event's top that the home's live button opens while an event is on: its tab to the live (the main live's
	/// sprite while no other event is on), as the prefab's button calls it.
	/// </summary>
	static bool EventTop(PelsanexEventTopBase top)
	{
		if ((int)Get(top, "m_mode") != 4 || (bool)Get(top, "m_out_wait_flg") || TortezaMenuData.OldFlowNo != 10) return false;
		top.ModeButtonHit(0);
		Engine.Frame();
		return true;
	}

	/// <summary>The game buttons of live select: the rhythm game (button 1), then the normal difficulty (button 4; 3..6 are the difficulties).</summary>
	static bool GameAndDifficulty(TortezaFlowLive live)
	{
		var game = (TortezaButtonBase[])Get(live.m_live_btn_game_in_scr, "m_btn_base_tbl");
		if (TortezaMenuData.LiveGameMode != 1) return Touch(game[1]);
		if (TortezaMenuData.LiveDiff != 1) return Touch(game[4]);
		return false;
	}

	/// <summary>
	/// Live select (flow 11). Outside the tutorial: its music button (to the song list), the rhythm game and a difficulty,
	/// the first song, the first movie, the first guest, then start; back from the result, the home button of the menu.
	/// A new player's tutorial keeps the city mode and shows hints: the first city, its first mission, the rhythm game and
	/// a difficulty, the first song, the first movie, the first guest, then the start of the deck shown; a hint that waits
	/// for a touch of the screen gets one.
	/// </summary>
	static bool Live(TortezaFlowLive live)
	{
		if ((int)Get(live, "m_mode") != 4) return false;
		bool tutorial = TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg;
		if (tutorial && HintWaits(live)) { ScreenTap(); return true; }
		// the new city's banner, in (its flow type 2): a touch closes it
		if ((int)Get(live.m_live_all_city_obj.GetComponent<LanrarelLiveAllCity>(), "m_flow_type") == 2) { ScreenTap(); return true; }
		if (TortezaMenuData.OldFlowNo == 115 || TortezaMenuData.OldFlowNo == 133)
		{
			// a song was played: in the tutorial the hint at the shop button (step 16) leads to the shop; a player past
			// the tutorial goes home
			int chapter = TortezaMenuData.GetTutorialChapterNo();
			int step = (int)Get(live, "m_check_tutorial_no");
			if (!tutorial || chapter == 200 && step == 16)
			{
				Object.FindObjectOfType<TortezaMainMenu>().SendMessage("TouchButton", chapter == 200 ? 4 : 0);
				Engine.Frame();
				return true;
			}
			if (chapter != 700) return false;
			// the tutorial's last step (40) sets chapter 700 and leaves the player here, every move held until a login
			// sends the user again (TutorialLocalFlg): the player closes the game and starts it again
			TortezaMenuData.ValInit();
			Engine.LoadScene(Scenes.MainMenu);
			return true;
		}
		if ((int)Get(live, "m_mode_no") == 0)
		{
			if (!tutorial) return Touch(live, "TouchModeChange");
			switch ((int)Get(live, "m_live_all_mode"))
			{
			case 0: return Touch(((LanrarelLiveAllCityButton[])Get(live.m_live_all_city_obj.GetComponent<LanrarelLiveAllCity>(), "m_city_btn_tbl"))[0]);
			case 3: return Touch(((TortezaButtonMissionLiveAll[])Get(live.m_live_all_mission_obj.GetComponent<TortezaLiveAllMissionIn>(), "m_btn_scr_tbl"))[0]);
			case 4: return GameAndDifficulty(live) || Touch(((TortezaLiveMusicBtn[])Get(live.m_live_all_music_obj.GetComponent<TortezaLiveMusicList>(), "m_btn_scr_tbl"))[0], "TouchClick");
			case 5: return Touch(((TortezaLiveMovieBtn[])Get(live.m_live_all_movie_obj.GetComponent<TortezaLiveMovieList>(), "m_btn_scr_tbl"))[0], "TouchClick");
			case 6: return Touch(((TortezaLiveGuestBtn[])Get(live, "m_live_guest_scr"))[0], "TouchWaku");
			// the deck shown: its start button
			case 7: return Touch(live, "TouchPlayGame");
			}
			return false;
		}
		switch ((int)Get(live, "m_game_mode"))
		{
		case 6: return GameAndDifficulty(live) || Touch(((TortezaLiveMusicBtn[])Get(live, "m_live_music_scr"))[0], "TouchClick");
		case 10: return Touch(((TortezaLiveMovieBtn[])Get(live, "m_live_movie_scr"))[0], "TouchClick");
		case 11: return Touch(((TortezaLiveGuestBtn[])Get(live, "m_live_guest_scr"))[0], "TouchWaku");
		// the play confirmation: its start button
		case 12: return Touch(live, "TouchPlayGame");
		}
		return false;
	}

	/// <summary>Whether the screen's tutorial hint (its m_tutorial_scr) waits for a touch of the screen.</summary>
	static bool HintWaits(Component screen)
	{
		var hint = (TortezaTutorial)Get(screen, "m_tutorial_scr");
		return hint != null && hint.m_screen_touch.activeInHierarchy;
	}

	/// <summary>The shop (flow 14) in the tutorial: the button its hint points at, the card gacha (step 1) or the movie shop (step 11).</summary>
	static bool ShopTop(TortezaFlowShopTop shop)
	{
		if ((int)Get(shop, "m_mode") != 4 || !TortezaMenuData.TutorialFlg) return false;
		int step = (int)Get(shop, "m_check_tutorial_no");
		if (step != 1 && step != 11) return false;
		shop.SendMessage("TouchButton", step == 1 ? 0 : 2);
		Engine.Frame();
		return true;
	}

	/// <summary>
	/// The gacha top (402) in the tutorial: a touch of the screen for its first hint, then the draw button its hint
	/// points at (the dialog's OK follows as for any dialog).
	/// </summary>
	static bool GachaTop(TortezaFlowGachaTop gacha)
	{
		if ((int)Get(gacha, "m_mode") != 4 || !TortezaMenuData.TutorialFlg) return false;
		if (HintWaits(gacha)) { ScreenTap(); return true; }
		if ((int)Get(gacha, "m_check_tutorial_no") != 3) return false;
		gacha.SendMessage("ButtonTouch", 0);
		Engine.Frame();
		return true;
	}

	/// <summary>
	/// The gacha's production (434) in the tutorial: the touch it waits for first (as its prefab calls it), then touches
	/// of the screen through the cards.
	/// </summary>
	static bool GachaProduction(TortezaFlowGachaProduction production)
	{
		if ((int)Get(production, "m_mode") != 4 || !TortezaMenuData.TutorialFlg) return false;
		// its mode 0: the touch wait
		if ((int)Get(production, "m_gacha_mode") == 0) production.SendMessage("TouchButton");
		ScreenTap();
		return true;
	}

	/// <summary>The gacha's result (435) in the tutorial: the OK button its hint points at (step 1).</summary>
	static bool GachaResult(TortezaFlowGachaResult result)
	{
		if ((int)Get(result, "m_mode") != 4 || !TortezaMenuData.TutorialFlg || (int)Get(result, "m_check_tutorial_no") != 1) return false;
		result.SendMessage("TouchCheck");
		Engine.Frame();
		return true;
	}

	/// <summary>
	/// The movie shop in the tutorial: a touch of the screen where a hint waits for one, the song (step 1) and the movie
	/// (step 3, ID_70021) its hints point at, the buy button of the confirmation it opens (steps 4, 5); its dialogs are
	/// answered as any dialog.
	/// </summary>
	static bool MovieShop(TortezaFlowMovieShop shop)
	{
		if ((int)Get(shop, "m_mode") != 4 || !TortezaMenuData.TutorialFlg) return false;
		if (HintWaits(shop)) { ScreenTap(); return true; }
		int step = (int)Get(shop, "m_check_tutorial_no");
		var exp = (TortezaMoMesCheck)Get(shop, "m_get_exp_view");
		if ((step == 4 || step == 5) && exp.IsOpen()) return Touch(shop, "TouchBuyButton");
		if (step == 1) return Touch(((TortezaLiveMusicBtn[])Get(shop.m_music_select, "m_music_btn_src_tbl"))[0], "TouchClick");
		if (step == 3) return Touch(shop.m_movie_select.GetMovieBtnTbl()[0], "TouchClick");
		return false;
	}

	/// <summary>The new player's screen (flow 3): types a name, keeps the offered birthday and home town, confirms.</summary>
	static bool NewPlayer(LanrarelFlowFirstPlayerInfo info)
	{
		string step = Get(info, "m_now_flow").ToString();
		if (step == "NameInput") { info.m_keyboard_manager.EndEditEvent(Name); return true; }
		// the screen's buttons: 0 name OK, 1 birthday OK, 3 home town OK, 5 confirm OK, 9 name field
		int button = step == "Name" ? ((string)Get(info, "m_player_name") == "" ? 9 : 0) : step == "Birth" ? 1 : step == "Place" ? 3 : step == "Check" ? 5 : -1;
		if (button < 0) return false;
		Tap(info.m_ui_btn_tbl[button]);
		return true;
	}

	/// <summary>The favourite-member screen (flows 5, 504): picks the first member, then sets.</summary>
	static bool Favourite(TortezaFlowExtOshiChange oshi)
	{
		// buttons 0..5: the members, 6: set
		Tap(oshi.m_ui_btn_tbl[(int)Get(oshi, "m_push_member_cnt") == 0 ? 0 : 6]);
		return true;
	}

	static int s_note;

	/// <summary>
	/// A live while it plays (not the tutorial's, which shows the player when to tap): when a note reaches its time, a
	/// finger on the pad, in the rhythm game after one on the note's colour button, lifted on the next frame (the buttons
	/// have no layout: a finger is taken to stay on its button). Only a play handed with its notes (the song select's,
	/// the menu's): the generic player's own demo chart is an asset, which no one taps.
	/// </summary>
	static bool Game(CsyGameControllerBase ctl)
	{
		if (Get(ctl, "m_state").ToString() != "PLAY" || ctl.LivePlayerData.SeqData.SongData == null) { s_note = 0; return false; }
		var notes = ctl.LivePlayerData.SeqData.SongData.NoteData;
		// the song time moves 1000/30 ms a frame: the press lands within half a frame of the note
		if (s_note >= notes.Count || ctl.PlaybackPos < notes[s_note].Time - 16f) return false;
		var gui = Object.FindObjectOfType<solvario.gui.CsyGUIGameBase>();
		var buttons = new List<BelvevexUIButtonAdvanced> { gui.GetGUIPad() };
		// the colour is held when the pad is hit
		if (gui is solvario.gui.CsyGUIRhythmGame) buttons.Insert(0, gui.GetButtonColor(CsyNoteType.GetType(notes[s_note].Type).ColorId - 1));
		s_note++;
		var touches = buttons.Select(b => { b.CanHoldOutside = true; var t = new UITouch(); t.Begin(); b.OnTouchDown(t, Vector3.zero); return t; }).ToList();
		Engine.Frame();
		touches.ForEach(t => t.End());
		Engine.Frame();
		return true;
	}

	/// <summary>
	/// The result (flows 115, 133): a touch of the screen to go on (it waits for one at each of its steps), the OK
	/// button of a reward it or its event part shows, and no friend request to a guest who is not a friend.
	/// </summary>
	static bool Result(TortezaFlowResult result)
	{
		if ((int)Get(result, "m_mode") != 4) return false;
		// the reward's window: the result's own or its event part's
		foreach (PelsanexCommonGetIn getIn in new[] { result.m_get_in, result.m_event_result.m_result_obj, result.m_event_bingo_result.m_result_obj })
			if (Get(getIn, "m_mode_stat").ToString() == "eStat_Wait") return Touch(getIn);
		// the guest who is not a friend yet: the button that sends no friend request
		if (Get(result, "m_result_mode").ToString() == "result04_touch_wait" && !(bool)Get(result, "m_friend_flg"))
		{
			result.m_result04.SendMessage("TouchRequest", false);
			Engine.Frame();
			return true;
		}
		ScreenTap();
		return true;
	}

	/// <summary>
	/// The button test (flow 9000, which `--flow 9000` opens): its button to the members (12), the first of its flows
	/// that reads no login (the start flow skips it: the home, live select, friends and shop read its answers).
	/// </summary>
	static bool ButtonTest(TortezaFlowButtonTest test)
	{
		if ((int)Get(test, "m_mode") != 4) return false;
		((TortezaButton[])Get(test, "m_btn_scr_tbl"))[2].m_button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		Engine.Frame();
		return true;
	}

	/// <summary>The name the player types.</summary>
	public static string Name = "Player";

	/// <summary>
	/// Answers what the screen waits for: an open dialog's first (left, OK/yes) button, the web view's first button
	/// (agree), the tutorial's pad, the title's touch, the new player's entries, the first favourite member; past them
	/// the home's live button, the event top's tab, live select's song and start, the notes, the result's touches; the
	/// button test's members button.
	/// Returns whether it tapped.
	/// </summary>
	public static bool Step(int frame)
	{
		var ctl = Object.FindObjectOfType<CsyGameControllerBase>();
		if (ctl != null && !ctl.GameSettings.IsTutorial && Game(ctl)) return true;
		TortezaDialogManager dialog = Object.FindObjectsOfType<TortezaDialogManager>().FirstOrDefault(d => d.IsOpen() && d.m_button_tbl.Length > 0 && d.m_button_tbl[0].gameObject.activeInHierarchy);
		if (dialog != null) { Tap(dialog.m_button_tbl[0]); return true; }
		TortezaWebViewManager web = Object.FindObjectsOfType<TortezaWebViewManager>().FirstOrDefault(w => w.GetView());
		if (web != null && frame % 30 == 0) { web.SendMessage("TouchButton", 0); return true; }
		if (frame % 30 != 0) return false;
		// the pad of the tutorial live or the rhythm tutorial, up while a step waits for a tap
		var tutorial = Object.FindObjectOfType<solvario.CsyTutorialController>();
		var pad = tutorial != null ? (BelvevexUIButtonAdvanced)Get(tutorial, "m_pad") : null;
		if (pad != null && pad.gameObject.activeInHierarchy) { Tap(pad); return true; }
		var info = Object.FindObjectOfType<LanrarelFlowFirstPlayerInfo>();
		if (info != null) return NewPlayer(info);
		var oshi = Object.FindObjectOfType<TortezaFlowExtOshiChange>();
		if (oshi != null) return Favourite(oshi);
		var live = Object.FindObjectOfType<TortezaFlowLive>();
		if (live != null) return Live(live);
		var movieShop = Object.FindObjectOfType<TortezaFlowMovieShop>();
		if (movieShop != null) return MovieShop(movieShop);
		var shop = Object.FindObjectOfType<TortezaFlowShopTop>();
		if (shop != null) return ShopTop(shop);
		var gacha = Object.FindObjectOfType<TortezaFlowGachaTop>();
		if (gacha != null) return GachaTop(gacha);
		var production = Object.FindObjectOfType<TortezaFlowGachaProduction>();
		if (production != null) return GachaProduction(production);
		var gachaResult = Object.FindObjectOfType<TortezaFlowGachaResult>();
		if (gachaResult != null) return GachaResult(gachaResult);
		var top = Object.FindObjectOfType<PelsanexEventTopBase>();
		if (top != null) return EventTop(top);
		var result = Object.FindObjectOfType<TortezaFlowResult>();
		if (result != null) return Result(result);
		var home = Object.FindObjectOfType<TortezaFlowHome>();
		if (home != null) return Home(home);
		var buttonTest = Object.FindObjectOfType<TortezaFlowButtonTest>();
		if (buttonTest != null) return ButtonTest(buttonTest);
		// the title's full-screen touch area, as the scene joined it to its handler
		TortezaFlowTitle title = Object.FindObjectOfType<TortezaFlowTitle>();
		if (title == null) return false;
		title.SendMessage("ScreenTouch");
		return true;
	}
}
