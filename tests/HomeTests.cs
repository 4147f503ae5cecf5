extern alias server;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using solvario;
using UnityEngine;
using Xunit;
using GameServer = server::GameServerStandIn.GameServer;

// The home (flow 10), the tutorial lives its question leads to and the live it leads to, through the scenes as the
// host builds them, played by the host's player from the title of a player the server stand-in knows.
public class HomeTests : GameTest
{
	static object Get(object o, string name)
	{
		for (Type t = o.GetType(); ; t = t.BaseType)
			if (t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f) return f.GetValue(o);
	}

	static dtFlowManager s_menu;
	static dtFlowManager Menu { get { if (s_menu == null) s_menu = UnityEngine.Object.FindObjectOfType<dtFlowManager>(); return s_menu; } }
	static int Flow { get { return Menu == null ? -1 : (int)Get(Menu, "m_this_flow_no"); } }
	static TortezaFlowBase Screen { get { return Menu == null ? null : (TortezaFlowBase)Get(Menu, "m_this_flow_script"); } }
	static int Mode(TortezaFlowBase screen) { return (int)Get(screen, "m_mode"); }
	static int TutorialStep
	{
		get
		{
			CsyTutorialController tutorial = CsyTutorialController.Instance;
			return tutorial == null || tutorial.CurrentState == null ? 0 : ((CsyTutorialController.CsyTutorialState)tutorial.CurrentState).ID;
		}
	}

	int m_frame;

	/// <summary>Runs frames, the host's player tapping what each screen waits for, until the condition holds.</summary>
	bool Play(Func<bool> until, int frames, Action each = null)
	{
		for (int i = 0; i < frames; i++, m_frame++)
		{
			if (until()) return true;
			each?.Invoke();
			if (!Player.Step(m_frame)) Engine.Frame();
		}
		return until();
	}

	/// <summary>
	/// The server stand-in's player at the given story and tutorial chapter, from the terms and login (flow 1, the
	/// screen after the logo) through the title.
	/// </summary>
	static GameServer Start(int storyNo, int chapter)
	{
		GameServer s = new GameServer(0).Start();
		s.State.User.storyNo = storyNo;
		LorvariaHttp.SetHostForwardUrl(s.Url);
		PlayerPrefs.SetInt(CConstant.PARAM_USER_ID, (int)s.State.User.id);
		PlayerPrefs.SetString(CConstant.PARAM_PASSWORD, s.State.User.password);
		TortezaMenuData.SetTutorialChapterNo(chapter);
		Scenes.RegisterAll();
		Engine.LoadScene(Scenes.MainMenu);
		Menu.m_init_flow = 1;
		return s;
	}

	/// <summary>A footer button of the menu (dtFlowManager's main buttons: 0..5 are flows 10..15 on the top screens).</summary>
	static void TapMainButton(int no)
	{
		var button = ((GameObject[])Get(Menu, "m_btn_obj"))[no].GetComponent<TortezaButton>();
		button.m_button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
	}

	/// <summary>Adds where the player is (the flow, or the scene outside the menu; with the tutorial chapter) when it changed.</summary>
	static void Note(List<string> seen, bool chapter)
	{
		string now = (Engine.CurrentScene == Scenes.MainMenu ? Flow.ToString() : Engine.CurrentScene) + (chapter ? "/" + TortezaMenuData.GetTutorialChapterNo() : "");
		if (seen.Count == 0 || seen[seen.Count - 1] != now) seen.Add(now);
	}

	public override void Dispose()
	{
		CsySolvario.GameSettings = null;
		CsySolvario.LiveData = null;
		TortezaMenuData.LiveGameMode = 0;
		TortezaMenuData.GameOptionPatternType = 0;
		base.Dispose();
	}

	[Fact]
	public void Home_PastTheTutorial_OpensAndTheScreenItOpensGoesBackThroughItsOutAnimation()
	{
		using (GameServer s = Start(1000, 700))
		{
			// open: the notice number of home.ini read, the banner of HomeBanner.ini loaded, the buttons on
			Assert.True(Play(() => Screen is TortezaFlowHome && Get(Screen, "m_anim_waitMode").ToString() == "eEnd", 3000));
			var home = (TortezaFlowHome)Screen;
			Assert.Equal(TortezaFlowBase.MODE_CALC, Mode(home));
			Assert.Equal("0", ((string[])Get(home, "m_home_ini_str_tbl"))[1]);
			Assert.Equal(1, (int)Get(home, "m_page_num"));
			Assert.NotNull(((Sprite[])Get(home, "m_banner_sprite_tbl"))[0]);

			TapMainButton(2);
			Assert.True(Play(() => Flow == 12 && Mode(Screen) == TortezaFlowBase.MODE_CALC && !UnityEngine.Object.FindObjectsOfType<TortezaWebViewManager>().Any(w => w.GetView()), 600));
			Assert.True(home == null);
			TortezaFlowBase members = Screen;
			var modes = new List<int>();
			TapMainButton(0);
			Assert.True(Play(() => Flow == 10, 600, () => { if (members != null && (modes.Count == 0 || modes[modes.Count - 1] != Mode(members))) modes.Add(Mode(members)); }));
			Assert.Equal(new[] { 4, 6, 7, 0 }, modes);					// its out-animation to its end (5 is left within the frame)
			Assert.True(Play(() => Mode(Screen) == TortezaFlowBase.MODE_CALC, 600));
			Assert.IsType<TortezaFlowHome>(Screen);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// <summary>
	/// From the home's question (answered yes) through the tutorial game to the menu scene it goes back to. The menu
	/// is not built again (its live select, where it resumes, is a screen of its own): the test notes its loading.
	/// </summary>
	List<int> PlayTutorial(int chapter, string scene)
	{
		var steps = new List<int>();
		using (GameServer s = Start(0, chapter))
		{
			Assert.True(Play(() => Engine.CurrentScene == scene, 3000));
			Engine.RegisterScene(Scenes.MainMenu, () => { });
			Assert.True(Play(() => Engine.CurrentScene == Scenes.MainMenu, 12000, () => {
				if (TutorialStep != 0 && !steps.Contains(TutorialStep)) steps.Add(TutorialStep);
			}));
			Assert.Empty(Engine.Exceptions);
			Assert.Equal(11, TortezaMenuData.GetGameBackFlowNo());		// the live select, where a game started in the tutorial comes back
		}
		Engine.RegisterScene(Scenes.MainMenu, Scenes.BuildMainMenu);
		return steps;
	}

	[Fact]
	public void TutorialLive_YesToTheHomesQuestion_PlaysToItsEndAndTheMenuComesBack()
	{
		List<int> steps = PlayTutorial(0, CsySolvario.SCENE_NAME_LIVE);
		Assert.Equal(Enumerable.Range(1, 18).Select(i => 10000 + 10 * i), steps);
	}

	[Fact]
	public void RhythmTutorial_YesToTheHomesQuestion_PlaysToItsEndAndTheMenuComesBack()
	{
		List<int> steps = PlayTutorial(400, CsySolvario.SCENE_NAME_RHYTHM_PORTRAIT);
		Assert.Equal(Enumerable.Range(1, 13).Select(i => 50000 + 10 * i), steps);
	}

	/// <summary>
	/// The game's main job from the home of a player past the tutorial: its live button opens the event's top (the
	/// stand-in's bingo event is on), whose tab opens live select; the host's player picks the rhythm game, a
	/// difficulty, the first song, movie and guest and starts; the song plays, and a game started from live select
	/// comes back to the result 133 with its score, then live select, whose home button goes home.
	/// </summary>
	[Fact]
	public void Live_FromTheHome_PlaysTheChosenSongAndShowsItsResultThenTheHome()
	{
		using (GameServer s = Start(1000, 700))
		{
			var seen = new List<string>();
			float score = -1;
			Assert.True(Play(() => seen.Contains("133") && seen[seen.Count - 1] == "10", 6000, () => {
				Note(seen, false);
				if (Flow == 133 && score < 0) score = CsySolvario.ResultData.Score;
			}), string.Join(" ", seen));
			Assert.Empty(Engine.Exceptions);
			Assert.Equal(new[] { "10", "162", "11", "10000", CsySolvario.SCENE_NAME_RHYTHM_PORTRAIT, CsySolvario.SCENE_NAME_LOADER, "133", "11", "10" },
				seen.Skip(seen.IndexOf("10")));
			Assert.True(score > 0, "score " + score);
		}
	}

	/// <summary>
	/// The tutorial from its first draw on (chapter 200), the host's player following each hint: the live select's hint
	/// leads to the shop, whose hint leads to the gacha; a touch, its draw button and the dialog's OK draw with the
	/// player's ticket on the server (chapter 300); the production and the result's OK go home, which sends the player
	/// to the shop again, whose hint now leads to the movie shop: the song and the tutorial's movie its hints point at,
	/// bought (chapter 350) and downloaded; the movie shop then asks the rhythm game's question (chapter 400), answered
	/// yes: the rhythm tutorial's scene opens (played to its end in RhythmTutorial_...).
	/// </summary>
	[Fact]
	public void Tutorial_FromTheFirstDraw_TheGachaAndTheMovieShopToTheRhythmTutorial()
	{
		using (GameServer s = Start(0, 200))
		{
			var seen = new List<string>();
			int tickets = s.State.ItemQuantity(server::GameServerStandIn.GameState.ITEM_TICKET);
			Assert.True(Play(() => Engine.Exceptions.Count > 0 || Engine.CurrentScene == CsySolvario.SCENE_NAME_RHYTHM_PORTRAIT, 3000, () => {
				Note(seen, true);
			}), string.Join(" ", seen) + (Screen is TortezaFlowLive ? " step " + Get(Screen, "m_check_tutorial_no") + " live all mode " + Get(Screen, "m_live_all_mode") + " mode " + Get(Screen, "m_mode") + " tutorial " + TortezaMenuData.TutorialFlg : ""));
			Assert.Empty(Engine.Exceptions.Select(e => e.Message + e.StackTrace));
			Assert.Equal(new[] { "10/200", "14/200", "402/200", "402/300", "434/300", "435/300", "10/300", "14/300", "462/300", "462/350", "462/400", "10000/400" }, seen.Skip(seen.IndexOf("10/200")));
			Assert.Equal(tickets - 1, s.State.ItemQuantity(server::GameServerStandIn.GameState.ITEM_TICKET));
		}
	}

	/// <summary>
	/// The tutorial's first mission (chapter 100), played from live select as its hints lead: its clear clears the first
	/// city, whose result plays the city's pin and answers the next city open; back at live select the new city's
	/// banner shows, and after it the hint at the shop button (step 16) leads to the shop (chapter 200).
	/// </summary>
	[Fact]
	public void Tutorial_TheFirstMission_OpensTheNextCityWhoseBannerLeadsToTheShop()
	{
		using (GameServer s = Start(0, 100))
		{
			var seen = new List<string>();
			Assert.True(Play(() => Engine.Exceptions.Count > 0 || Flow == 14, 6000, () => {
				Note(seen, true);
			}), string.Join(" ", seen));
			Assert.Empty(Engine.Exceptions.Select(e => e.Message + e.StackTrace));
			Assert.Equal(new[] { "133/200", "11/200" }, seen.Skip(seen.IndexOf("133/200")));
			Assert.Equal(14, Flow);
			Assert.True(s.State.UserAreas.Find(a => a.areaId == 1).areaClear);
			Assert.Equal(2, TortezaMenuData.GetNormalAreaResponseList().areaList.Count);		// the next city open
		}
	}

	/// <summary>
	/// The tutorial's second mission (chapter 500, the next city's, whose clear ends the story and opens a third city)
	/// to its last steps at live select: the new city's banner, the hints 34..40 (chapter 700); its moves then wait for
	/// a login, so the player starts the game again, and the home opens past the tutorial.
	/// </summary>
	[Fact]
	public void Tutorial_TheSecondMission_EndsTheTutorialAtLiveSelectAndTheNextStartOpensTheHome()
	{
		using (GameServer s = Start(0, 500))
		{
			s.State.UserAreas.Add(new server::qualanex.entity.UserArea { id = s.State.NextId(), userId = s.State.User.id, areaId = 1, playCount = 1, missionClearCount = 1, areaClear = true, areaComp = true });
			var seen = new List<string>();
			var steps = new List<int>();
			Assert.True(Play(() => Engine.Exceptions.Count > 0 || Screen is TortezaFlowHome home && Mode(home) == TortezaFlowBase.MODE_CALC, 8000, () => {
				Note(seen, true);
				if (Flow == 11 && TortezaMenuData.OldFlowNo == 133 && !steps.Contains((int)Get(Screen, "m_check_tutorial_no"))) steps.Add((int)Get(Screen, "m_check_tutorial_no"));
			}), string.Join(" ", seen));
			Assert.Empty(Engine.Exceptions.Select(e => e.Message + e.StackTrace));
			Assert.Equal(new[] { "133/600", "11/600", "11/700", "0/700", "1/700", "2/700", "10/700" }, seen.Skip(seen.IndexOf("133/600")));
			Assert.Equal(new[] { 34, 35, 36, 37, 38, 39, 40 }, steps);
			Assert.True(s.State.User.storyNo >= TortezaMenuData.CheckStoryNo);
			Assert.False(TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg);
		}
	}
}
