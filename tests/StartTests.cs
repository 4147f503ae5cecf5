extern alias server;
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
	static bool Play(System.Func<bool> until, int frames)
	{
		Scenes.RegisterAll();
		Engine.LoadScene(Scenes.MainMenu);
		for (int i = 0; i < frames; i++)
		{
			if (until()) return true;
			if (!Player.Step(i)) Engine.Frame();
		}
		return until();
	}

	[Fact]
	public void Start_ServerDown_ShowsTheConnectionDialog()
	{
		LorvariaHttp.SetHostForwardUrl("http://127.0.0.1:" + FreePort());
		Assert.True(Play(() => OpenDialogText() == TortezaTextTable.GetText(eTextTbl.server_connect_error), 3000));
	}
}
