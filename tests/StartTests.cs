extern alias server;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using fenlavia;
using UnityEngine;
using Xunit;

// The start: the main-menu scene as the host builds it, played by the host's player.
public class StartTests : GameTest
{
	static readonly FieldInfo s_dialogText = typeof(TortezaDialogManager).GetField("m_text", BindingFlags.Instance | BindingFlags.NonPublic);

	static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	static string OpenDialogText()
	{
		TortezaDialogManager d = Object.FindObjectsOfType<TortezaDialogManager>().FirstOrDefault(x => x.IsOpen());
		return d != null ? (string)s_dialogText.GetValue(d) : null;
	}

	/// <summary>Plays the main menu until the condition holds (the host's player taps what each screen waits for).</summary>
	static bool Play(System.Func<bool> until, int frames, List<int> flows = null)
	{
		Scenes.RegisterAll();
		Engine.LoadScene(Scenes.MainMenu);
		var watch = new Watch();
		for (int i = 0; i < frames; i++)
		{
			watch.Report(TextWriter.Null);
			if (flows != null && (flows.Count == 0 || flows[flows.Count - 1] != watch.Flow)) flows.Add(watch.Flow);
			if (until()) return true;
			if (!Player.Step(i)) Engine.Frame();
		}
		return until();
	}

	[Fact]
	public void Start_NewPlayer_GoesThroughSetupToTheHomeOfTheRegisteredUser()
	{
		using (var s = new server::GameServerStandIn.GameServer(0).Start())
		{
			s.State.Registered = false;
			LorvariaHttp.SetHostForwardUrl(s.Url);
			var flows = new List<int>();
			Assert.True(Play(() => Object.FindObjectOfType<TortezaFlowHome>() != null, 6000, flows));
			Assert.Equal(new[] { 0, 1, 2, 3, 5, 4, 10 }, flows.Where(f => f >= 0));
			Assert.True(s.State.Registered);
			Assert.Equal(Player.Name, s.State.User.name);
			Assert.Equal(s.State.User.name, TortezaMenuData.GetUser().Name);
			Assert.Equal((int)s.State.User.id, PlayerPrefs.GetInt(CConstant.PARAM_USER_ID));
		}
	}

	[Fact]
	public void Start_ExistingPlayer_GoesFromTheTitleStraightToTheHome()
	{
		using (var s = new server::GameServerStandIn.GameServer(0).Start())
		{
			LorvariaHttp.SetHostForwardUrl(s.Url);
			PlayerPrefs.SetInt(CConstant.PARAM_USER_ID, (int)s.State.User.id);
			PlayerPrefs.SetString(CConstant.PARAM_PASSWORD, s.State.User.password);
			var flows = new List<int>();
			Assert.True(Play(() => Object.FindObjectOfType<TortezaFlowHome>() != null, 6000, flows));
			Assert.Equal(new[] { 0, 1, 2, 10 }, flows.Where(f => f >= 0));
			Assert.Equal(s.State.User.name, TortezaMenuData.GetUser().Name);
		}
	}

	[Fact]
	public void Start_ServerDown_ShowsTheConnectionDialog()
	{
		LorvariaHttp.SetHostForwardUrl("http://127.0.0.1:" + FreePort());
		Assert.True(Play(() => OpenDialogText() == TortezaTextTable.GetText(eTextTbl.server_connect_error), 3000));
	}
}
