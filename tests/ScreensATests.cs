extern alias server;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using qualanex.entity;
using solvario;
using UnityEngine;
using Xunit;
using GameServer = server::GameServerStandIn.GameServer;

// The main-menu scene as the host builds it, driven by dtFlowManager, and the live-select rules of TortezaFlowLive.
public class ScreensATests : GameTest
{
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	static object Get(object obj, string name)
	{
		for (Type t = obj.GetType(); ; t = t.BaseType)
			if (t.GetField(name, Fields | BindingFlags.DeclaredOnly) is FieldInfo f) return f.GetValue(obj);
	}

	static void Set(object obj, string name, object value)
	{
		for (Type t = obj.GetType(); ; t = t.BaseType)
			if (t.GetField(name, Fields | BindingFlags.DeclaredOnly) is FieldInfo f) { f.SetValue(obj, value); return; }
	}

	static object Call(object obj, string method) { return obj.GetType().GetMethod(method, Fields).Invoke(obj, null); }

	static int FlowNo(dtFlowManager fm) { return (int)Get(fm, "m_this_flow_no"); }
	static TortezaFlowBase Screen(dtFlowManager fm) { return (TortezaFlowBase)Get(fm, "m_this_flow_script"); }
	static int Mode(TortezaFlowBase screen) { return (int)Get(screen, "m_mode"); }

	// The main-menu scene started at the given flow, run until that screen waits for input (MODE_CALC).
	static dtFlowManager StartMenu(int flow)
	{
		Scenes.RegisterAll();
		Engine.LoadScene(Scenes.MainMenu);
		dtFlowManager fm = UnityEngine.Object.FindObjectOfType<dtFlowManager>();
		fm.m_init_flow = flow;
		Engine.Frame();
		Assert.True(Engine.RunUntil(() => Mode(Screen(fm)) == TortezaFlowBase.MODE_CALC, 60));
		return fm;
	}

	// Runs frames until cond, noting the screen's mode at the end of each frame (repeats left out).
	static List<int> Modes(TortezaFlowBase screen, Func<bool> cond)
	{
		var modes = new List<int> { Mode(screen) };
		for (int i = 0; i < 60 && !cond(); i++) {
			Engine.Frame();
			if (Mode(screen) != modes[modes.Count - 1]) modes.Add(Mode(screen));
		}
		Assert.True(cond());
		return modes;
	}

	// Script errors of the flow driver and the screens (the menu's own objects are the host's part).
	static IEnumerable<Exception> FlowErrors()
	{
		return Engine.Exceptions.Where(e => e.StackTrace.Contains("dtFlowManager") || e.StackTrace.Contains("TortezaFlow"));
	}

	// The screen asks for a flow, as its Calc does when a button chose it.
	static void Ask(TortezaFlowBase screen, int flow)
	{
		Set(screen, "m_next_flow_no", flow);
		Set(screen, "m_out_wait_flg", true);
	}

	public override void Dispose()
	{
		TortezaMenuData.ValInit();
		TortezaMenuData.LiveGameMode = 0;
		TortezaMenuData.GameOptionPatternType = 0;
		TortezaMenuData.ViewModeFlg = false;
		TortezaMenuData.LiveSelMissionData = null;
		TortezaMenuData.LiveSelAreaData = null;
		TortezaMenuData.GuestUserMeta = null;
		base.Dispose();
	}

	[Fact]
	public void FlowDriver_BackOnAScreen_PlaysItsOutAnimeThenStartsTheBackFlowOfItsTable()
	{
		TortezaMenuData.UserItemList = new List<UserItem>();		// the shop top (14) reads the items held
		dtFlowManager fm = StartMenu(403);
		TortezaFlowBase menu = Screen(fm);
		var buttons = (GameObject[])Get(fm, "m_btn_obj");
		Assert.Equal("14", menu.DataStrTbl[1]);
		Assert.True(buttons[TortezaFlowBase.MAIN_BUTTON_BACK_NO].activeSelf);

		fm.m_main_menu.SendMessage("TouchButton", 9999);			// the back button, as the menu's prefab wires it
		List<int> outModes = Modes(menu, () => FlowNo(fm) == 14);
		TortezaFlowBase top = Screen(fm);
		List<int> inModes = Modes(top, () => Mode(top) == TortezaFlowBase.MODE_CALC);

		Assert.Equal(new[] { 4, 6, 7, 0 }, outModes);				// 5 (out start) is left within the frame
		Assert.True(menu.EndFlg);
		Assert.True(menu == null);									// destroyed with its object
		Assert.IsType<TortezaFlowShopTop>(top);
		Assert.Equal(new[] { 1, 2, 3, 4 }, inModes);
		Assert.Equal(14, top.ThisFlowNo);
		Assert.Equal(-1, top.PrevFlowNo);
		Assert.False(buttons[TortezaFlowBase.MAIN_BUTTON_BACK_NO].activeSelf);
		Assert.Equal(403, TortezaMenuData.OldFlowNo);
		Assert.Empty(FlowErrors());
	}

	[Fact]
	public void Relogin_ServerAnswersWithoutItsResponse_SendsThePlayerBackToFlow1()
	{
		using (GameServer srv = new GameServer(0).Start()) {
			LorvariaHttp.SetHostForwardUrl(srv.Url);
			srv.SetRawResponse("/qualanex/gacha/list", "{\"success\":false,\"message\":\"session expired\"}");
			Scenes.RegisterAll();
			Engine.LoadScene(Scenes.MainMenu);
			dtFlowManager fm = UnityEngine.Object.FindObjectOfType<dtFlowManager>();
			fm.m_init_flow = 402;									// the gacha top asks for its list as it opens
			Engine.Frame();
			TortezaMenuData.UserEnable = true;

			Assert.True(Engine.RunUntil(() => FlowNo(fm) == 1, 300));
			Assert.IsType<TortezaFlowUserConf>(Screen(fm));
			Assert.False(TortezaMenuData.UserEnable);
			Assert.Equal(402, TortezaMenuData.OldFlowNo);
			Assert.False(fm.m_connect.GetReloginFlg());
			Assert.Empty(FlowErrors());
		}
	}

	// Starts the menu, lets the screen ask for the flow and returns the scene that was loaded.
	static string LeaveFor(int flow, int liveMode, int pattern, bool viewMode)
	{
		TortezaMenuData.SetGameBackFlowNo(-1);
		TortezaMenuData.LiveGameMode = liveMode;
		TortezaMenuData.GameOptionPatternType = pattern;
		TortezaMenuData.ViewModeFlg = viewMode;
		dtFlowManager fm = StartMenu(403);
		Ask(Screen(fm), flow);
		Assert.True(Engine.RunUntil(() => Engine.CurrentScene != Scenes.MainMenu, 30));
		Assert.Empty(FlowErrors());
		return Engine.CurrentScene;
	}

	[Fact]
	public void GameFlow_10000LeavesForTheSceneOfTheLiveMode_10001ForTheModelViewer()
	{
		foreach (string name in new[] { "SceneSolvarioRhythmGame", "SceneSolvarioRhythmGame_portrait", "SceneSolvarioLivePlayer", "SceneSolvarioModelViewer" })
			Engine.RegisterScene(name, () => { });

		Assert.Equal("SceneSolvarioRhythmGame", LeaveFor(10000, 1, 2, false));
		Assert.Equal("SceneSolvarioRhythmGame_portrait", LeaveFor(10000, 1, 3, false));
		Assert.Equal("SceneSolvarioLivePlayer", LeaveFor(10000, 0, 3, true));
		Assert.Equal(11, TortezaMenuData.GetGameBackFlowNo());		// view mode comes back to the live select
		Assert.Equal("SceneSolvarioModelViewer", LeaveFor(10001, 1, 0, false));
		Assert.Equal(0, TortezaMenuData.GetGameBackFlowNo());		// the shop menu sets no return flow of its own
	}

	static MissionCondition Cond(int type, double value) { return new MissionCondition { type = type, value1 = value }; }

	// A live-select screen as its Init leaves it (song lengths: index 0 short = music type 1, index 1 full = 0).
	static TortezaFlowLive LiveScreen(int diff, int game, int len, params MissionCondition[] conditions)
	{
		TortezaFlowLive live = new GameObject("live").AddComponent<TortezaFlowLive>();
		Set(live, "m_music_len_change_tbl", new[] { 1, 0 });
		Set(live, "m_diff_no", diff);
		Set(live, "m_game_no", game);
		Set(live, "m_music_len_no", len);
		TortezaMenuData.LiveSelMissionData = new Mission { id = 9, areaId = 3, missionConditionList = conditions.ToList(),
			missionDifficultyList = new List<MissionDifficulty>() };
		Call(live, "SetMissionInit");
		return live;
	}

	static int[] Choice(TortezaFlowLive live) { return new[] { (int)Get(live, "m_diff_no"), (int)Get(live, "m_game_no"), (int)Get(live, "m_music_len_no") }; }

	[Fact]
	public void LiveSelect_MissionConditions_ClampDifficultyModeAndSongLength()
	{
		MissionCondition[] over2 = { Cond(MissionCondition.TYPE_DIFFICULTY_OVER, 2), Cond(MissionCondition.TYPE_TYPE, 1), Cond(MissionCondition.TYPE_MUSIC_TYPE, 1) };
		Assert.Equal(new[] { 2, 1, 0 }, Choice(LiveScreen(1, 0, 1, over2)));		// raised to 2, rhythm, short song
		Assert.Equal(new[] { 3, 1, 0 }, Choice(LiveScreen(3, 0, 1, over2)));		// a minimum never lowers
		MissionCondition[] exact1 = { Cond(MissionCondition.TYPE_DIFFICULTY_OVER, 3), Cond(MissionCondition.TYPE_DIFFICULTY, 1), Cond(MissionCondition.TYPE_TYPE, 5) };
		Assert.Equal(new[] { 1, 1, 1 }, Choice(LiveScreen(0, 1, 1, exact1)));		// exact beats minimum; mode 5 forces nothing
		Assert.Equal(new[] { 3, 0, 1 }, Choice(LiveScreen(3, 1, 0, Cond(MissionCondition.TYPE_TYPE, 0), Cond(MissionCondition.TYPE_MUSIC_TYPE, 0))));	// live, full song
	}

	[Fact]
	public void LiveSelect_SetGamePlayData_HandsTheChosenPlayToCsySolvario()
	{
		// the player's deck (no cards) with its leader parts, and the guest's leader
		TortezaMenuData.SetAvatarPartsMasterList(new List<AvatarParts> { new AvatarParts { id = 1, avatarMemberId = 1 }, new AvatarParts { id = 2, avatarMemberId = 1 } });
		TortezaMenuData.AddAvatarParts(new UserAvatarParts { id = 11, avatarPartsId = 1 });
		TortezaMenuData.AddAvatarParts(new UserAvatarParts { id = 12, avatarPartsId = 2 });
		TortezaMenuData.SetDeckDic(new UserDeck { id = 100, no = 1, headUserAvatarPartsId = 11, bodyUserAvatarPartsId = 12 });
		TortezaMenuData.GuestUserMeta = new UserMeta { selectUserDeck = new UserDeck {
			headUserAvatarParts = new UserAvatarParts { avatarPartsId = 1 }, bodyUserAvatarParts = new UserAvatarParts { avatarPartsId = 2 } } };
		TortezaMenuData.LiveSelAreaData = new Area { id = 3 };

		TortezaFlowLive live = LiveScreen(0, 0, 1, Cond(MissionCondition.TYPE_DIFFICULTY, 2), Cond(MissionCondition.TYPE_TYPE, 1),
			Cond(MissionCondition.TYPE_MUSIC_TYPE, 1), Cond(MissionCondition.TYPE_COMBO, 100));
		int type = ((int[])Get(live, "m_game_no_change_tbl"))[1];
		Mission mission = TortezaMenuData.LiveSelMissionData;
		mission.missionDifficultyList.Add(new MissionDifficulty { defficulty = 2, type = type, musicType = 1, missDamage = 7 });
		Set(live, "m_music_list", new List<Music> { new Music { id = 5, musicItemList = new List<MusicItem> {
			new MusicItem { id = 50, type = type, musicType = 0, defficulty = 2 },
			new MusicItem { id = 51, type = type, musicType = 1, defficulty = 2, borderScore = 100, bScore = 200, aScore = 300, sScore = 400, excScore = 500 } } } });
		Set(live, "m_music_tbl", new[] { 5 });
		Set(live, "m_music_area_tbl", new[] { 3 });
		Set(live, "m_area_list", new List<Area> { new Area { id = 3, missionList = new List<Mission> { mission } } });
		Set(live, "m_area_response", new qualanex.response.AreaResponse { userMusicItemList = new List<UserMusicItem> { new UserMusicItem { musicItemId = 51, bestScore = 321 } } });
		Set(live, "m_movie_tbl_list", new List<Movie> { new Movie { id = 7, movieFileName = "movie07", shortFadeTime = 1500 } });
		Set(live, "m_seq_text", Resources.Load<TextAsset>("Seq/demo_normal").text);

		Call(live, "SetGamePlayData");

		CsyLivePlayerData play = CsySolvario.LiveData;
		Assert.Equal(ePlayMode.RHYTHM, play.PlayMode);
		Assert.Equal((eDifficulty)2, play.SeqData.Difficulty);
		Assert.Equal(new[] { 0, 100, 200, 300, 400, 500 }, play.SeqData.ScoreRankThreshold);
		Assert.Equal(7f, play.SeqData.DamageBase);
		Assert.NotNull(play.SeqData.SongData);
		Assert.Equal("movie07", play.MovieData.MovieFilename);
		Assert.True(play.MovieData.IsShort);
		Assert.Equal(1.5f, play.MovieData.FadeTime);
		Assert.Equal(new[] { true, true, true, false }, play.Mission.Conditions.Select(c => c.Cleared));
		Assert.Equal(1, TortezaMenuData.LiveGameMode);
		Assert.Equal(1, TortezaMenuData.UseDeckNo);
		Assert.Equal(51, TortezaMenuData.GetSelectParam(1));
		Assert.Equal(321, TortezaMenuData.SelMusicHighScore);
		Assert.Equal(13, (int)Get(live, "m_game_mode"));			// on to the start request
	}
}
