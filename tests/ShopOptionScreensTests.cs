extern alias server;
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using GameServer = server::GameServerStandIn.GameServer;

// The friends, shop, gacha, member mission and option screens in the main-menu scene as the host builds it, logged in
// to the server stand-in, each reached from the screen that leads to it.
public class ShopOptionScreensTests : GameTest
{
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	static object Get(object obj, string name)
	{
		for (Type t = obj.GetType(); ; t = t.BaseType)
			if (t.GetField(name, Fields | BindingFlags.DeclaredOnly) is FieldInfo f) return f.GetValue(obj);
	}

	static dtFlowManager s_manager;
	static int FlowNo { get { return (int)Get(s_manager, "m_this_flow_no"); } }
	static TortezaFlowBase Screen { get { return (TortezaFlowBase)Get(s_manager, "m_this_flow_script"); } }
	static bool Open { get { return Screen != null && (int)Get(Screen, "m_mode") == TortezaFlowBase.MODE_CALC; } }

	GameServer m_server;

	// A new start of the app: no purchase left unfinished (an earlier test's store answer stays in the menu data).
	public ShopOptionScreensTests()
	{
		TortezaMenuData.NotFinishFlg = false;
	}

	// A frame in which the host's player answers what waits for it (dialogs, the title).
	static void Step(int i)
	{
		if (!Player.Step(i)) Engine.Frame();
	}

	// The main menu from its start until the condition holds (the logo's warnings skipped with taps).
	void StartMenu(Func<bool> until)
	{
		m_server = m_server ?? new GameServer(0).Start();
		LorvariaHttp.SetHostForwardUrl(m_server.Url);
		Scenes.RegisterAll();
		Engine.LoadScene(Scenes.MainMenu);
		s_manager = UnityEngine.Object.FindObjectOfType<dtFlowManager>();
		for (int i = 0; i < 3000 && !until(); i++)
		{
			Input.SetMouseButton(0, FlowNo == 0 && i % 2 == 0);
			Step(i);
		}
		Input.SetMouseButton(0, false);
	}

	// The player the server knows logs in (title, then the home, which opens) and the home's footer button leads to
	// the screen (3 friends, 4 shop, 5 extras), which opens.
	void LogInAndGoTo(int footer)
	{
		LogIn(() => Screen is TortezaFlowHome && Get(Screen, "m_anim_waitMode").ToString() == "eEnd");
		Footer(footer);
		Reach(10 + footer);
	}

	void LogIn(Func<bool> until)
	{
		m_server = new GameServer(0).Start();
		PlayerPrefs.SetInt(CConstant.PARAM_USER_ID, (int)m_server.State.User.id);
		PlayerPrefs.SetString(CConstant.PARAM_PASSWORD, m_server.State.User.password);
		PlayerPrefs.SetInt("TUTORIAL_CHAPTER_NO", 700);
		StartMenu(until);
	}

	static void Set(object obj, string name, object value)
	{
		for (Type t = obj.GetType(); ; t = t.BaseType)
			if (t.GetField(name, Fields | BindingFlags.DeclaredOnly) is FieldInfo f) { f.SetValue(obj, value); return; }
	}

	// What a button of the screen does, as the scene joined it: a message to the screen.
	static void Press(string message, object arg = null)
	{
		Screen.SendMessage(message, arg);
		Engine.Frame();
	}

	// A footer button (0..5: flows 10..15, 9999: back): the flow manager's button and the menu's own button under it
	// (a screen reads one or the other), as the scene joined them.
	static void Footer(int no)
	{
		var button = ((GameObject[])Get(s_manager, "m_btn_obj"))[no == 9999 ? TortezaFlowBase.MAIN_BUTTON_BACK_NO : no].GetComponent<TortezaButton>();
		button.m_button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		s_manager.m_main_menu.SendMessage("TouchButton", no);
		Engine.Frame();
	}

	// Runs frames (the host's player answering dialogs, taps on the screen when tapping) until the flow is reached and
	// its screen waits for input.
	static void Reach(int flow, int frames = 600, bool tapping = false)
	{
		for (int i = 0; i < frames && !(FlowNo == flow && Open); i++)
		{
			if (tapping) Input.SetMouseButton(0, i % 2 == 0);
			Step(i);
		}
		Input.SetMouseButton(0, false);
		Assert.True(FlowNo == flow && Open, "flow " + flow + " reached (now " + FlowNo + ")");
	}

	static void NoScriptErrors()
	{
		Assert.Empty(Engine.Exceptions.Select(e => e.GetType().Name + ": " + e.Message + " " + e.StackTrace.Split('\n').FirstOrDefault(l => l.Contains(".cs:line"))));
	}

	public override void Dispose()
	{
		m_server?.Dispose();
		TortezaMenuData.ValInit();
		base.Dispose();
	}

	[Fact]
	public void Gacha_DrawOnTheShopsCardPage_PlaysTheProductionAndShowsTheCards()
	{
		LogInAndGoTo(4);
		Press("TouchButton", 0);								// the shop's card gacha
		Reach(402);
		int cards = m_server.State.Cards.Count;
		Press("ButtonTouch", 0);								// draw once; the host's player answers the dialog's OK
		Reach(434);
		Assert.Equal(cards + 1, m_server.State.Cards.Count);
		Press("TouchButton");									// the jukebox
		Reach(435, 1000, true);
		var result = (TortezaFlowGachaResult)Screen;
		Assert.Equal(1, Get(result, "m_btn_num"));
		Assert.True(((GameObject[])Get(result, "m_btn_tbl"))[0].activeSelf);

		Footer(4);												// the shop, then its avatar gacha
		Reach(14);
		Press("TouchButton", 1);
		Reach(402);
		Press("ButtonTouch", 0);
		Reach(460);
		Press("TouchButton");
		Reach(461, 1000, true);
		result = (TortezaFlowGachaResult)Screen;
		Assert.Equal(1, Get(result, "m_btn_num"));				// the part drawn
		NoScriptErrors();
	}

	[Fact]
	public void Gacha_PageArrow_LeadsToTheTicketGachasPage_WhereATicketDrawGoesThrough()
	{
		TortezaMenuData.GachaPageNo = 0;						// the card gacha page seen last, kept across a restart: the coin gacha's
		LogInAndGoTo(4);
		Press("TouchButton", 0);
		Reach(402);
		var gacha = (TortezaFlowGachaTop)Screen;
		Press("ArrowTouch", 0);									// the page arrow: the next page, the premium gacha (gold or a ticket)
		Assert.True(Engine.RunUntil(() => (int)Get(gacha, "m_page_no") == 1 && Get(gacha, "m_mode_stat").ToString() == "eStay", 300), "the next page, its buttons on");
		int tickets = m_server.State.ItemQuantity(server::GameServerStandIn.GameState.ITEM_TICKET), cards = m_server.State.Cards.Count;
		Press("ButtonTouch", 0);								// draw once with a ticket; the host's player answers the dialog's OK
		Reach(434);
		Assert.Equal(tickets - 1, m_server.State.ItemQuantity(server::GameServerStandIn.GameState.ITEM_TICKET));
		Assert.Equal(cards + 1, m_server.State.Cards.Count);
		NoScriptErrors();
	}

	[Fact]
	public void Shop_KobanBoughtFromTheShopMenu_TheStoreAnswersUnpaid()
	{
		LogInAndGoTo(4);
		Press("TouchButton", 3);								// the shop menu
		Reach(403);
		Press("TouchButton", 0);								// koban
		Reach(441);
		var shop = (TortezaFlowShopKobanPurchase)Screen;
		int gold = m_server.State.User.gold;
		Press("TouchButton", 2);								// the price tier without a monthly cap: the server's list
		Assert.True(Engine.RunUntil(() => Get(shop, "m_game_mode").ToString() == "2", 300));
		var button = ((TortezaKobanInfoBtn[])Get(shop, "m_info_btn_scr_tbl"))[0];
		button.SendMessage("TouchButton");						// the first product
		Assert.True(Engine.RunUntil(() => shop.m_dialog_manager.IsOpen(), 60));
		Assert.EndsWith("\n" + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.koban_shop_error), (string)Get(shop.m_dialog_manager, "m_text"));
		Assert.Equal(gold, m_server.State.User.gold);
		NoScriptErrors();
	}

	[Fact]
	public void MovieShop_PricedSongsMovie_IsBoughtWithGold()
	{
		LogInAndGoTo(4);
		Press("TouchButton", 2);								// the movie shop
		Reach(462);
		var shop = (TortezaFlowMovieShop)Screen;
		int gold = m_server.State.User.gold;
		// its song list open (flow mode 24, music_name_list_wait), then song 3's movies (8, movie_calc)
		Assert.True(Engine.RunUntil(() => Get(shop, "m_flow_mode").Equals(24) && shop.m_music_name_select.m_in_out.state == eGuiState.idle, 120), "the song list");
		((TortezaButtonBase[])Get(shop.m_music_name_select, "m_btn_base_tbl"))[2].SendMessage("TouchButton");
		Assert.True(Engine.RunUntil(() => Get(shop, "m_flow_mode").Equals(8) && !shop.m_movie_select.IsOpenPlay(), 120), "its movies");
		Assert.Equal(3, ((int[])Get(shop, "m_music_tbl"))[(int)Get(shop, "m_sel_music_no")]);
		shop.m_movie_select.GetMovieBtnTbl()[0].SendMessage("TouchClick");			// its movie: the price asked
		Assert.True(Engine.RunUntil(() => ((TortezaMoMesCheck)Get(shop, "m_get_exp_view")).IsOpen(), 120), "the price asked");
		Press("TouchBuyButton");
		Assert.True(Engine.RunUntil(() => m_server.State.Movies.Exists(m => m.movieId == 3), 300), "the movie bought");
		Assert.Equal(gold - 3, m_server.State.User.gold);
		NoScriptErrors();
	}

	[Fact]
	public void Friends_CodeSearchedFindsTheFan_WhoseDetailOpens()
	{
		LogInAndGoTo(3);
		var friends = (TortezaFlowFanmapTop)Screen;
		Press("TouchPage", 1);									// the search page
		friends.m_friend_kensaku_in.SendMessage("TouchCode");	// the code field: the keyboard
		Engine.Frame();
		friends.m_keyboard_manager.EndEditEvent("100000004");
		Engine.Frame();
		friends.m_friend_kensaku_in.SendMessage("TouchSearch");
		Assert.True(Engine.RunUntil(() => Get(friends, "m_game_type").Equals(4), 120), "the fan is found");
		Assert.Equal("Fan 3", TortezaMenuData.GetUserMeta().Name);
		friends.m_friend_touroku_in.m_board.SendMessage("TouchButton", 2);	// the found fan's detail
		Reach(350);
		NoScriptErrors();
	}

	[Fact]
	public void MemberMissions_MissionButton_ListsTheServersMissionsWithTheirClears()
	{
		LogIn(() => FlowNo == 2 && (int)Get(s_manager, "m_next_flow_no") == 10);
		Set(s_manager, "m_next_flow_no", 150);					// the title leaves for it (its live select, 11, is the home tests')
		Reach(150);
		Press("ClickButton", 0);								// the member missions
		Reach(151);
		var list = (PelsanexFlowMemberMissonMissonlist)Screen;
		Assert.Equal(m_server.State.Master.achievementList.Count, Get(list, "m_data_num"));
		bool[] clear = (bool[])Get(list, "m_data_arr_clear");
		Assert.Equal(m_server.State.UserAchievements.Count, clear.Count(c => c));		// the player's achievements are the cleared ones
		NoScriptErrors();
	}

	static prironor.ui.BelvevexUIButtonAdvanced Button(object screen, string table, int no)
	{
		return ((prironor.ui.BelvevexUIButtonAdvanced[])Get(screen, table))[no];
	}

	[Fact]
	public void Options_NoticesCustomLayoutAndPlayerName_AreSavedOnTheServerAndInThePlayersSettings()
	{
		LogInAndGoTo(5);
		((GameObject[])Get(Screen, "m_btn_obj_tbl"))[5].SendMessage("TouchButton");	// the extras' sixth entry: options
		Reach(510);
		Press("ButtonHit", 0);									// the common options
		Reach(511);
		Player.Tap(Button(Screen, "m_ui_info_btn_tbl", 1));		// notices: off
		Assert.True(Engine.RunUntil(() => !m_server.State.User.allowPush, 60), "the server keeps the notices off");
		Assert.False(TortezaMenuData.GetCommonOption().NoticeFlg);
		Footer(9999);											// back to the option top, then the game options
		Reach(510);
		Press("ButtonHit", 1);
		Reach(512);
		Player.Tap(Button(Screen, "m_ui_btn_tbl", 2));			// live note speed x2
		Assert.Equal(2, TortezaMenuData.GetGameOptionIconSpeedLive());
		Assert.Equal(2, PlayerPrefs.GetInt("OPTION_SPEED_LIVE"));
		Player.Tap(Button(Screen, "m_ui_btn_tbl", 26));			// custom layout; the host's player answers yes
		Reach(516);
		Player.Tap(Button(Screen, "m_custom_menu_btn", 0));		// set; yes
		Reach(512);

		Footer(9999);											// back to the extras, then the player info
		Reach(510);
		Footer(9999);
		Reach(15);
		((GameObject[])Get(Screen, "m_btn_obj_tbl"))[0].SendMessage("TouchButton");
		Reach(518);
		var info = (LanrarelFlowExitPlayerInfo)Screen;
		Player.Tap(info.m_ui_btn_tbl[4]);						// the name
		Assert.True(Engine.RunUntil(() => Get(info, "m_now_flow").ToString() == "Name", 60));
		Player.Tap(info.m_ui_btn_tbl[7]);						// the name field: the keyboard
		Engine.Frame();
		info.m_keyboard_manager.EndEditEvent("Renamed");
		Assert.True(Engine.RunUntil(() => Get(info, "m_now_flow").ToString() == "Name", 60));
		Player.Tap(info.m_ui_btn_tbl[1]);						// OK
		Assert.True(Engine.RunUntil(() => m_server.State.User.name == "Renamed", 60), "the server has the new name");

		Func<int> changes = () => m_server.RequestLog.Count(p => p == "/qualanex/setup/changeUserData");
		Assert.True(Engine.RunUntil(() => Get(info, "m_now_flow").ToString() == "Top", 60));
		Player.Tap(info.m_ui_btn_tbl[6]);						// the place, then OK without a pick: the saved home city
		Assert.True(Engine.RunUntil(() => Get(info, "m_now_flow").ToString() == "Place", 60));
		int sent = changes();
		Player.Tap(info.m_ui_btn_tbl[3]);
		Assert.True(Engine.RunUntil(() => changes() > sent, 60));
		Assert.Equal(23, m_server.State.User.homeCity);
		Assert.True(Engine.RunUntil(() => Get(info, "m_now_flow").ToString() == "Top", 60));
		Player.Tap(info.m_ui_btn_tbl[4]);						// a name the server refuses (blank once trimmed, no ng-word flag)
		Assert.True(Engine.RunUntil(() => Get(info, "m_now_flow").ToString() == "Name", 60));
		Player.Tap(info.m_ui_btn_tbl[7]);
		Engine.Frame();
		info.m_keyboard_manager.EndEditEvent(" ");
		Assert.True(Engine.RunUntil(() => Get(info, "m_now_flow").ToString() == "Name", 60));
		sent = changes();
		Player.Tap(info.m_ui_btn_tbl[1]);						// OK: sent once, not again every frame
		Assert.True(Engine.RunUntil(() => changes() > sent, 60));
		Engine.Run(60);
		Assert.Equal(sent + 1, changes());
		Assert.Equal("Renamed", m_server.State.User.name);
		NoScriptErrors();
	}

	[Fact]
	public void Migration_IdAndPasswordEnteredOnTheTitle_TakeTheAccountOverAndRestart()
	{
		StartMenu(() => FlowNo == 2 && Open);					// a new device (no player saved) at the title
		var title = (TortezaFlowTitle)Screen;
		Press("ButtonTouch", 0);								// the title's data transfer
		PelsanexFlowExtMigrationInput input = title.m_migration_input;
		Assert.True(Engine.RunUntil(() => (int)Get(input, "m_mode") == TortezaFlowBase.MODE_CALC, 120), "the transfer input opens");
		foreach (string text in new[] { m_server.State.User.userCode, m_server.State.User.password })
		{
			input.ButtonHit(text == m_server.State.User.userCode ? 0 : 1);	// the ID field, then the password field
			Engine.Frame();
			input.m_keyboard_manager.EndEditEvent(text);
			Engine.Frame();
			Engine.Frame();
		}
		input.ButtonHit(2);										// send; the host's player answers yes, then the notice
		for (int i = 0; i < 600 && FlowNo != 0; i++)
			if (!Player.Step(1)) Engine.Frame();				// dialogs only (the title's touch would start a new player)
		Assert.Equal(0, FlowNo);
		Assert.Equal((int)m_server.State.User.id, PlayerPrefs.GetInt(CConstant.PARAM_USER_ID));
		Assert.Equal(m_server.State.User.password, PlayerPrefs.GetString(CConstant.PARAM_PASSWORD));
		NoScriptErrors();
	}
}
