extern alias server;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using solvario;
using UnityEngine;
using Xunit;
using GameServer = server::GameServerStandIn.GameServer;
using Object = UnityEngine.Object;

// The scenes that `host --scene NAME` opens: the developers' tool scenes, the prototype's title/select/result and the
// generic player, each played by the host's player as Program does, checked by what the host prints; the menu's
// button-test screen (9000).
public class SceneTests : GameTest
{
	public override void Dispose()
	{
		base.Dispose();
		ToolPlayer.Reset();
		CsySolvario.LiveData = null;
		CsySolvario.GameSettings = null;
		dtSystem.m_navi_no = 0;
		Scenes.InitFlow = 0;
		Screen.orientation = ScreenOrientation.Portrait;
	}

	/// <summary>Opens the scene as `host --scene` does and plays it until the host has printed that line (or the frames run out); returns what it printed.</summary>
	static List<string> Play(string scene, int frames, string until, Action registered = null)
	{
		ToolPlayer.Reset();
		Scenes.RegisterAll();
		registered?.Invoke();
		Engine.LoadScene(scene);
		var printed = new StringWriter();
		var watch = new Watch();
		for (int i = 0; i < frames && !printed.ToString().Contains(until); i++)
		{
			if (!Player.Step(i) && !ToolPlayer.Step(i)) Engine.Frame();
			watch.Report(printed);
			ToolPlayer.Report(printed);
		}
		return printed.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')).ToList();
	}

	static void NoScriptErrors(string scene)
	{
		Assert.True(Engine.Exceptions.Count == 0, scene + ": " + string.Join(" | ", Engine.Exceptions.Select(e => e.Message)));
	}

	// Each scene that needs no server, with the line the host prints once the developer's step has done its work.
	[Fact]
	public void ToolScenes_WithoutTheServer_EachDoesItsStep()
	{
		var expected = new Dictionary<string, string> {
			{ "dtCharaView", "camera before the drag at (0.00, 0.00, -13.50), 13.50 from the model, turned 0.0° round it, 0.0° above it" },
			{ "CsyMovieOnlyController", "movie playing" },
			{ "dtTextureDLTest", "log: error:Couldn't open file D:\\project\\unity\\home_load_url.txt" },
			{ "CsyDataTester", "console: Parsing : demo | 1 lines parsed | Done Parsing" },
			{ "CsyTest", "console: Aasdasfagwecv asaef ad awfdqw  fs fs f s" },
			{ "BelvevexDemoGUI", "log: Button State : NORMAL" },
			{ "dtTest", "arms playing 2 of 10, disks set 0" },
			{ Scenes.SongSelect, "song select started demo (デモ), difficulty B (NORMAL), 9 notes" },
		};
		foreach (var scene in expected)
		{
			List<string> printed = Play(scene.Key, 300, scene.Value);
			Assert.Equal("scene " + scene.Key, printed[0]);
			Assert.Contains(scene.Value, printed);
			NoScriptErrors(scene.Key);
			Engine.Reset();
		}
	}

	// The drag turns the camera round the model at its distance.
	[Fact]
	public void CharaView_TheDragTurnsTheCameraRoundTheModel()
	{
		List<string> printed = Play("dtCharaView", 100, "camera after");
		string after = printed.Single(l => l.StartsWith("camera after the drag"));
		Assert.Contains(", 13.50 from the model, turned ", after);
		Assert.DoesNotContain("turned 0.0°", after);
		NoScriptErrors("dtCharaView");

		// its screenshots, by the view's own count: the offset of 4 times (5 shots less 4), two arm views each
		var view = Object.FindObjectOfType<dtCharaView>();
		view.m_screen_shot_enable = true;
		view.m_shot_num = 5;
		Engine.Run(60);
		Assert.Equal(8, (int)typeof(dtCharaView).GetField("m_ss_cnt", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view));
		NoScriptErrors("dtCharaView");
	}

	[Fact]
	public void ToolScenes_WithTheServer_DownloadTheMovie_InitTheStoreUnpaid()
	{
		using (GameServer server = new GameServer(0).Start())
		{
			LorvariaHttp.SetHostForwardUrl(server.Url);
			// the download test: the master's first movie, from the server's resources into the data folder
			Assert.Contains("console: Download Done", Play("CsyDownloadTest", 300, "console: Download Done"));
			Assert.Contains("/qualanex_res/assetbundle/common/movie001.dat", server.RequestLog);
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "download", "movie001.dat")));
			NoScriptErrors("CsyDownloadTest");
			Engine.Reset();

			// the shop test: its store set up with its product, no purchase (the editor has no store to answer);
			// no list of the server's products yet, as at a fresh start
			TortezaMenuData.SetShopPurchaseList(null);
			Assert.Contains("console: Init IAP with skus:  com.elvilor.koban_1", Play("CsyShopTest", 60, "skus"));
			Assert.DoesNotContain(server.RequestLog, p => p.Contains("Purchase"));
			NoScriptErrors("CsyShopTest");
		}
	}

	// title → select (first music, movie and score) → live → result → the menu.
	[Fact]
	public void Prototype_TitleSelectLiveResult_ReturnsToTheMenu()
	{
		List<string> printed = Play("dtManager", 1800, "scene " + Scenes.MainMenu, () => Engine.RegisterScene(Scenes.MainMenu, () => { }));
		Assert.Equal(new[] { "scene dtManager", "prototype: title", "prototype: select", "prototype: music select", "prototype: music to movie", "prototype: movie select",
			"prototype: movie to score", "prototype: score select", "prototype: to the live", "scene SceneSolvarioLivePlayer" }, printed.Take(10));
		Assert.Equal(new[] { "scene SceneSolvarioLoader", "scene dtResultManager", "prototype result: score 0, grade poor", "scene SceneSolvarioMainMenu" }, printed.Skip(printed.Count - 4));
		// the first movie and score: movie id 1003 at difficulty A, the penlight of the first guide
		Assert.Equal(1003, CsySolvario.LiveData.MovieData.ID);
		Assert.Equal(eDifficulty.A, CsySolvario.LiveData.SeqData.Difficulty);
		Assert.Equal(new Color(1f, 0f, 0f), CsySolvario.LiveData.PenlightColorLeader);
		NoScriptErrors("dtManager");
	}

	// The generic player opened on its own plays its demo; no one taps its notes, its life runs out and it asks to continue.
	[Fact]
	public void PlayerGeneric_PlaysTheDemo_AsksToContinueWhenTheLifeRunsOut()
	{
		List<string> printed = Play(Scenes.PlayerGeneric, 3000, "dialog: ");
		Assert.Equal(new[] { "scene ScenePlayerGeneric", "dialog: ＨＰが０になってしまいました。 しゃちほ小判１枚を使用してＨＰを全快して続きからはじめますか？ 所持しゃちほ小判　0枚" }, printed);
		Assert.Equal("demo", Object.FindObjectOfType<CsyGameControllerBase>().LivePlayerData.MovieData.MovieFilename);
		NoScriptErrors(Scenes.PlayerGeneric);
	}

	// The title's key 0 opens the generic player, which plays its own live data (the demo).
	[Fact]
	public void TitleController_KeyZero_OpensTheGenericPlayer()
	{
		List<string> printed = Play("BelvevexTitleController", 300, "scene " + Scenes.PlayerGeneric);
		Assert.Equal(new[] { "scene BelvevexTitleController", "scene SceneSolvarioLoader", "scene ScenePlayerGeneric" }, printed);
		var player = Object.FindObjectOfType<CsyGameControllerBase>();
		FieldInfo state = typeof(CsyGameControllerBase).GetField("m_currentState", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.True(Engine.RunUntil(() => state.GetValue(player)?.GetType().Name == "CsyGameStatePlay", 300));
		Assert.Equal("demo", player.LivePlayerData.MovieData.MovieFilename);
		NoScriptErrors("BelvevexTitleController");
	}

	// The menu's table (slot 146) opens the button test, the start flow `host --flow 9000` sets: a button for each of the six main flows.
	[Fact]
	public void ButtonTest_OpensWithAButtonForEachFlowOfItsTable()
	{
		Scenes.RegisterAll();
		Scenes.InitFlow = 9000;
		Engine.LoadScene(Scenes.MainMenu);
		Engine.Frame();
		var test = Object.FindObjectOfType<TortezaFlowButtonTest>();
		Assert.True(Engine.RunUntil(() => (int)typeof(TortezaFlowBase).GetField("m_mode", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(test) == TortezaFlowBase.MODE_CALC, 60));
		var buttons = (TortezaButton[])typeof(TortezaFlowBaseAndButton).GetField("m_btn_scr_tbl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(test);
		Assert.Equal(new[] { "10", "11", "12", "13", "14", "15" }, buttons.Select(b => b.m_text.text));
		// each button's click, as the screen reads it
		Assert.Equal(new[] { 10, 11, 12, 13, 14, 15 }, buttons.Select(b => { b.m_button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke(); return b.GetHitNo(); }));
		buttons[0].m_button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		Engine.Frame();
		Assert.Equal(10, (int)typeof(TortezaFlowBase).GetField("m_next_flow_no", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(test));
		NoScriptErrors("9000");
	}
}
