/*
 * Tests the framework pieces one at a time, each on its own objects over the fresh engine that
 * GameTest sets up: text table lookup, button input through the event system, AE animation
 * playback, the action queue, the state machine, the 2D audio sources, the CSV, JSON and subtitle
 * readers, the scene loader, the object pool and file download. Inspector writes private
 * serialized fields by reflection, so a component can be configured while its object is still
 * inactive. PressButton builds a camera, event system and button and leaves the mouse held over
 * it; each caller then decides where the release happens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using fenlavia;
using prironor.act;
using prironor.ae;
using prironor.audio;
using prironor.io;
using prironor.st;
using prironor.ui;
using solvario;
using solvario.penlight;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FrameworkTests : GameTest
{
	[Fact]
	public void TextTable_GetTextByEnum_ReadsTheEntryAtThatPosition()
	{
		Assert.Equal("ノーマル", TortezaTextTable.GetText(eTextTbl.diff_normal));
		// The enum overload and the int overload read the same entry, so an enum value is its
		// position in the table.
		Assert.Equal(TortezaTextTable.GetText((int)eTextTbl.game_mode_view), TortezaTextTable.GetText(eTextTbl.game_mode_view));
		// A position past the end of the table throws instead of giving a default text.
		Assert.Throws<IndexOutOfRangeException>(() => TortezaTextTable.GetText(100000));
	}

	// sets a serialized field as the scene file would (before Awake when the object is inactive)
	static void Inspector(object target, string field, object value)
	{
		// If no field of that name is found, GetField returns null and SetValue then throws
		// NullReferenceException, so a misspelled name fails the test.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	/// <summary>
	/// On failure the message shows both vectors.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True(expected == actual, "expected " + expected + ", got " + actual); }

	// a camera at the origin looking along +z, the event system, and a 100x100 button 200 units ahead, pressed in the screen's centre
	static void PressButton(List<eEventType> log)
	{
		// The tag makes this the main camera that the pointer ray starts from.
		new GameObject("Camera", typeof(Camera)).tag = "MainCamera";
		new GameObject("EventSystem").AddComponent<BelvevexUIEventSystem>();
		var go = new GameObject("Button", typeof(RectTransform));
		go.transform.position = new Vector3(0f, 0f, 200f);
		var button = go.AddComponent<BelvevexUIButtonAdvanced>();
		// Each delegate appends its own type, so the log keeps the order in which the button
		// raised the events.
		foreach (eEventType type in new[] { eEventType.PRESS, eEventType.CLICK, eEventType.CANCEL })
		{
			eEventType t = type;
			button.AddInputDelegate(t, () => log.Add(t));
		}
		// The first frame lets the new components start before any input arrives; the frame after
		// the press is where PRESS is raised.
		Engine.Frame();
		Input.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
		Input.SetMouseButton(0, true);
		Engine.Frame();
	}

	[Fact]
	public void ButtonInput_ClickOnTheButton_RunsItsClickDelegate()
	{
		var log = new List<eEventType>();
		PressButton(log);
		// Released over the button, then two frames so the release is processed and CLICK follows
		// PRESS.
		Input.SetMouseButton(0, false);
		Engine.Run(2);

		Assert.Equal(new[] { eEventType.PRESS, eEventType.CLICK }, log);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ButtonInput_PressDraggedOffTheButton_CancelsWithoutClick()
	{
		var log = new List<eEventType>();
		PressButton(log);
		// The pointer moves to (5,5), near the screen corner and off the button, so the later
		// release ends in CANCEL with no CLICK.
		Input.SetMousePosition(new Vector3(5f, 5f, 0f));
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Engine.Run(2);

		Assert.Equal(new[] { eEventType.PRESS, eEventType.CANCEL }, log);
	}

	static AEFrameData Key(int frame, Vector3 pos, Vector3 scale, float rot, Color color, bool enabled)
	{
		// Every key shares the anchor (5,5,0), which matters only for the child layer's placement.
		return new AEFrameData { frameIdx = frame, position = pos, anchor = new Vector3(5f, 5f, 0f), scale = scale, rotation = rot, color = color, enabled = enabled };
	}

	[Fact]
	public void AEPlayback_PlayToTheEnd_LeavesTheSpritesOnTheLastFrame()
	{
		// layer 0 is a root layer; layer 1 hangs from layer 0 (placed from its anchor) and is switched off at the end
		var data = new AEData { frameNum = 3, frameRate = 30, spriteNum = 2, width = 200, height = 100, spriteData = new[] {
			new AESpriteData { index = 0, frameNum = 3, parent = -1, source = "a", label = "a", frameData = new[] {
				Key(0, Vector3.zero, Vector3.one, 0f, Color.white, true), Key(1, new Vector3(10f, 20f, 0f), Vector3.one, 45f, Color.white, true),
				Key(2, new Vector3(30f, 40f, 0f), new Vector3(2f, 3f, 1f), 90f, Color.red, true) } },
			new AESpriteData { index = 1, frameNum = 3, parent = 0, source = "b", label = "b", frameData = new[] {
				Key(0, Vector3.zero, Vector3.one, 0f, Color.white, true), Key(1, Vector3.zero, Vector3.one, 0f, Color.white, true),
				Key(2, new Vector3(15f, 25f, 0f), Vector3.one, 0f, Color.white, false) } } } };
		// Init reads the animation from a TextAsset, so the data is serialized into one.
		var asset = new TextAsset(data.Serialize());

		var ae = new GameObject("AE").AddComponent<BelvevexAEController>();
		// The array is sized and its two slots filled before Init, so each layer index has a
		// sprite to drive.
		ae.InitSpriteArray(2);
		for (int i = 0; i < 2; i++)
		{
			var sprite = new GameObject("sprite" + i, typeof(SpriteRenderer));
			sprite.transform.parent = ae.transform;
			ae.GetSpriteArray()[i] = sprite;
		}
		ae.Init(asset);
		ae.Play();
		Assert.True(ae.IsPlaying());
		// Three frames at 30 fps end long before the 60-frame bound.
		Assert.True(Engine.RunUntil(() => !ae.IsPlaying(), 60));

		Transform root = ae.GetSprite(0).transform, child = ae.GetSprite(1).transform;
		// Y and rotation come out negated: the key (30,40) at 90 degrees gives (30,-40) and -90
		// about z.
		Near(new Vector3(30f, -40f, 0f), root.localPosition);
		Near(new Vector3(2f, 3f, 1f), root.localScale);
		Assert.Equal(0f, Quaternion.Angle(Quaternion.Euler(0f, 0f, -90f), root.localRotation), 2);
		Assert.True(Color.red == ae.GetSprite(0).GetComponent<SpriteRenderer>().color);
		// The child's key (15,25) minus the parent's anchor (5,5) is (10,20), negated in y to
		// (10,-20).
		Near(new Vector3(10f, -20f, 0f), child.localPosition);
		// The last key has enabled false, which switches the child object off.
		Assert.False(child.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ActionQueue_EventsBlockAndCommandsRunInOrder()
	{
		var log = new List<string>();
		bool open = false;
		var queue = new BelvevexActionQueue();
		queue.EnqueueCommand(() => log.Add("a"));
		queue.EnqueueEvent(() => open);
		queue.EnqueueCommand(() => log.Add("b"));
		queue.EnqueueCommand(() => log.Add("c"));

		// The first command runs, then the event blocks everything behind it for as long as its
		// predicate is false, even over two updates.
		queue.Update();
		queue.Update();
		Assert.Equal(new[] { "a" }, log);
		open = true;
		queue.Update();
		// Once the event passes, one update is not enough to drain the queue; after the next one
		// both commands have run and IsEnd holds.
		Assert.False(queue.IsEnd);
		queue.Update();
		Assert.Equal(new[] { "a", "b", "c" }, log);
		Assert.True(queue.IsEnd);
	}

	class StateMachine : BelvevexStateManager
	{
		/// <summary>
		/// Exposes the protected SwitchState to the test.
		/// </summary>
		public void Switch(int id) { SwitchState(id); }
	}

	[Fact]
	public void StateMachine_SwitchState_MovesThroughItsTransition()
	{
		var machine = new GameObject("States").AddComponent<StateMachine>();
		machine.Init(2);
		var first = new prironor.st.BelvevexState { ID = 1 };
		var second = new prironor.st.BelvevexState { ID = 2 };
		machine.AddState(1, first);
		machine.AddState(2, second);
		// Only the switch from 1 to 2 has a transition; 2 to 1 has none.
		machine.SetTransition(1, 2, new CsyTutorialController.CsyTransitionWait());

		machine.Switch(1);
		Assert.Same(first, machine.CurrentState);
		machine.Switch(2);
		// Sixty frames into the transition the state is still the first one, and a new switch is
		// refused.
		Engine.Run(60);
		machine.Switch(1);	// ignored while the transition runs
		Assert.Same(first, machine.CurrentState);
		Assert.True(Engine.RunUntil(() => machine.CurrentState == second, 400));
		Assert.Null(machine.CurrentTransition);
		machine.Switch(1);	// no transition from 2 to 1: at once
		Assert.Same(first, machine.CurrentState);
	}

	[Fact]
	public void Audio_Play2D_PlaysOnAFreeSourceUntilStop2D()
	{
		var go = new GameObject("Audio");
		// Kept inactive so the serialized fields are in place before the manager's Awake, as a
		// scene would load them.
		go.SetActive(false);
		var manager = go.AddComponent<BelvevexAudioManager>();
		Inspector(manager, "m_audioSource2D", new[] { go.AddComponent<AudioSource>(), go.AddComponent<AudioSource>() });
		Inspector(manager, "m_freeSource2D", new[] { true, true });
		go.SetActive(true);
		AudioClip clip = AudioClip.Create("se", 44100, 1, 44100, false);

		// Play2D returns the index of the free source it took; with both taken the third call gets
		// -1.
		Assert.Equal(0, BelvevexAudioManager.Play2D(clip));
		Assert.Equal(1, BelvevexAudioManager.Play2D(clip));
		Assert.Equal(-1, BelvevexAudioManager.Play2D(clip));
		Assert.True(BelvevexAudioManager.IsPlaying(0));
		// Stopping source 0 frees it, so the next Play2D takes index 0 again while source 1 plays
		// on.
		Assert.Equal(-1, BelvevexAudioManager.Stop2D(0));
		Assert.False(BelvevexAudioManager.IsPlaying(0));
		Assert.True(BelvevexAudioManager.IsPlaying(1));
		Assert.Equal(0, BelvevexAudioManager.Play2D(clip));
	}

	[Fact]
	public void CSVTables_ParseListAndParseToDict_FillTypedRows()
	{
		// Quoted cells keep their commas: the name "sky, blue" and the colour "0,0.5,1" are read
		// whole, beside the hex form #FF0000.
		const string colors = "ID,Name,Color,Type\n1,RED,#FF0000,RED\n2,\"sky, blue\",\"0,0.5,1\",BLUE\n";
		List<CsyNoteColor> list = BelvevexCSVParser.ParseList<CsyNoteColor>(colors);
		Assert.Equal(2, list.Count);
		Assert.Equal("sky, blue", list[1].Name);
		Assert.True(new Color(0f, 0.5f, 1f, 1f) == list[1].Color);

		Dictionary<int, CsyNoteColor> byId = BelvevexCSVParser.ParseToDict<CsyNoteColor>(colors, "ID");
		Assert.Equal(CsyNoteColor.eType.BLUE, byId[2].Type);
		Assert.True(Color.red == byId[1].Color);

		// The three-argument form maps the key column to the value of another column, converted to
		// the enum.
		Dictionary<int, BelvevexGUIPenlight.eCommand> commands = BelvevexCSVParser.ParseToDict<BelvevexGUIPenlight.eCommand>("ID,Command\n1,TAP\n2,JUMP\n", "ID", "Command");
		Assert.Equal(BelvevexGUIPenlight.eCommand.JUMP, commands[2]);

		// Keyed by the enum in the Type column, while the row still carries its numeric ID.
		var clips = BelvevexCSVParser.ParseToDict<CsyGameAudio.eClip, CsyGameAudio.CsyAudioClip>("ID,Type,Filename\n0,TAP,se_tap\n1,CLAP,se_clap\n", "Type");
		Assert.Equal("se_clap", clips[CsyGameAudio.eClip.CLAP].Filename);
		Assert.Equal(1, clips[CsyGameAudio.eClip.CLAP].ID);
	}

	[Fact]
	public void CSVCells_QuotesEmptyCellsAndValueForms()
	{
		// A leading BOM, CRLF line ends, doubled quotes, a newline inside quotes, a blank line
		// that adds no entry and a short last row.
		BelvevexCSVObject csv = BelvevexCSVParser.Parse(
			"\uFEFFID,Text,On,Pos,Col,Kind\r\n1,\"say \"\"hi\"\",\nbye\",1,\"(1, 2, 3)\",#FF000080,2\r\n\r\n2,,0,,,\n3");
		Assert.Equal(3, csv.Entry.Count);
		BelvevexCSVEntry full = csv.Entry[0], empty = csv.Entry[1], shortRow = csv.Entry[2];

		Assert.Equal(1, full.GetInt("ID"));
		Assert.Equal("say \"hi\",\nbye", full.GetString("Text"));
		Assert.True(full.GetValue<bool>("On"));
		Near(new Vector3(1f, 2f, 3f), full.GetValue<Vector3>("Pos"));
		// The fourth hex pair 80 is alpha, 128/255.
		Assert.True(new Color(1f, 0f, 0f, 128 / 255f) == full.GetValue<Color>("Col"));
		// The cell "2" converts to the enum by its number.
		Assert.Equal(CsyNoteColor.eType.BLUE, full.GetValue<CsyNoteColor.eType>("Kind"));

		// Empty cells give defaults: an empty string, false, a zero vector and NONE for the enum.
		Assert.Equal("", empty.GetString("Text"));
		Assert.False(empty.GetValue<bool>("On"));
		Near(Vector3.zero, empty.GetValue<Vector3>("Pos"));
		Assert.Equal(CsyNoteColor.eType.NONE, empty.GetValue<CsyNoteColor.eType>("Kind"));

		Assert.Equal(3, shortRow.GetInt("ID"));
		// A row cut short gives null for a missing string cell, and 0 for any int that cannot be
		// read, including an unknown column.
		Assert.Null(shortRow.GetString("Text"));
		Assert.Equal(0, shortRow.GetInt("NoSuchColumn"));
	}

	class JsonRow
	{
		/// <summary>
		/// The header attribute names this property's key, "n".
		/// </summary>
		[BelvevexJSONHeader("n")] public int Count { get; set; }
		public float Speed { get; set; }
		public bool On { get; set; }
		public CsyNoteColor.eType Kind { get; set; }
		public CsyNoteColor.eType KindByNumber;
		public string Name = "unset";
	}

	[Fact]
	public void JSON_ParseToObj_ReadsKeysByNameOrHeader()
	{
		// Both "n" and "Count" are present and Count ends up 3, so the header key wins;
		// KindByNumber 2 maps to BLUE; Name has no key and keeps its initializer.
		JsonRow row = BelvevexJSONParser.ParseToObj<JsonRow>("{\"n\":3,\"Count\":9,\"Speed\":1.5,\"On\":true,\"Kind\":\"PINK\",\"KindByNumber\":2}");
		Assert.Equal(3, row.Count);
		Assert.Equal(1.5f, row.Speed);
		Assert.True(row.On);
		Assert.Equal(CsyNoteColor.eType.PINK, row.Kind);
		Assert.Equal(CsyNoteColor.eType.BLUE, row.KindByNumber);
		Assert.Equal("unset", row.Name);
	}

	[Fact]
	public void Subtitles_Seek_ShowsTheEntryForThatTime()
	{
		var spriteGo = new GameObject("Subtitle");
		var sprite = spriteGo.AddComponent<BelvevexSubtitleSprite>();
		sprite.m_uiText = spriteGo.AddComponent<Text>();
		var subs = new GameObject("Subtitles").AddComponent<BelvevexSubtitleRenderer>();
		Inspector(subs, "m_subtitleSprite", sprite);
		// Times are h:m:s with optional fractions and Seek takes milliseconds: 2400 falls inside
		// 1000–2500, 3000 inside the second entry, and 2600 between the two hides the sprite.
		subs.Init("Start,End,Text,Color\n00:00:01,00:00:02.5,Hello,#FF0000\n00:00:03,00:00:04,\"Bye, now\",\"0,1,0\"\n");
		Assert.False(spriteGo.activeSelf);

		subs.Seek(2400f);
		Assert.True(spriteGo.activeSelf);
		Assert.Equal("Hello", sprite.m_uiText.text);
		Assert.True(Color.red == sprite.Color);
		subs.Seek(3000f);
		Assert.Equal("Bye, now", sprite.m_uiText.text);
		Assert.True(Color.green == sprite.Color);
		subs.Seek(2600f);
		Assert.False(spriteGo.activeSelf);
	}

	[Fact]
	public void SceneLoader_LoadScene_ReachesTheTargetThroughTheLoaderScene()
	{
		var built = new List<string>();
		// The loader scene builds a BelvevexSceneLoader, so the build log shows the load passing
		// through it before the target.
		Engine.RegisterScene("SceneSolvarioLoader", () => { built.Add("loader"); new GameObject("Loader").AddComponent<BelvevexSceneLoader>(); });
		Engine.RegisterScene("FrameworkTestTarget", () => built.Add("target"));

		BelvevexSceneLoader.LoadScene("FrameworkTestTarget");
		Assert.True(Engine.RunUntil(() => Engine.CurrentScene == "FrameworkTestTarget", 10));
		Assert.Equal(new[] { "loader", "target" }, built);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ObjectPool_AllocAndFree_ReuseTheSameObjects()
	{
		GameObject prefab = Engine.CreatePrefab("Note", go => go.AddComponent<SpriteRenderer>());
		// Two objects in the pool: a third AllocObject returns null.
		BelvevexObjectPool pool = BelvevexObjectManager.CreatePool(prefab, 2);
		GameObject a = pool.AllocObject(), b = pool.AllocObject();
		Assert.True(a.activeSelf && b.activeSelf);
		Assert.NotSame(a, b);
		Assert.Null(pool.AllocObject());

		pool.FreeObj(a);
		Assert.False(a.activeSelf);
		// A freed object is deactivated and moved back under the object manager, and Create hands
		// out that same object again.
		Assert.Same(BelvevexObjectManager.Instance.transform, a.transform.parent);
		Assert.Same(a, BelvevexObjectManager.Create(prefab));
	}

	[Fact]
	public void FileDownload_DownloadFile_WritesWhatTheURLServes()
	{
		// Binding port 0 and releasing it finds a free local port for the HttpListener.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		byte[] payload = { 1, 2, 3, 250, 0, 7 };
		var requests = new List<string>();
		using (var http = new HttpListener())
		{
			http.Prefixes.Add("http://127.0.0.1:" + port + "/");
			http.Start();
			// Serves exactly one request, recording its path, then stops.
			Task serve = Task.Run(async () => {
				HttpListenerContext ctx = await http.GetContextAsync();
				lock (requests) requests.Add(ctx.Request.Url.AbsolutePath);
				ctx.Response.OutputStream.Write(payload, 0, payload.Length);
				ctx.Response.Close();
			});

			var files = new GameObject("Files").AddComponent<BelvevexFileManager>();
			string folder = BelvevexDataUtils.DataPath() + "dl";
			BelvevexFileMeta done = null;
			files.DownloadFile("song.bin", folder, "http://127.0.0.1:" + port + "/files/song.bin", m => done = m);
			// Bounded at about 1000 frames so a lost response fails the test rather than hanging
			// it.
			for (int i = 0; i < 1000 && done == null; i++) { Thread.Sleep(2); Engine.Frame(); }	// frames take real time while the request runs
			Assert.NotNull(done);
			Assert.Equal(payload, File.ReadAllBytes(Path.Combine(folder, "song.bin")));
			Assert.Equal(new[] { "/files/song.bin" }, requests);

			// the file is there now: the callback runs at once, with no second request
			BelvevexFileMeta again = null;
			files.DownloadFile("song.bin", folder, "http://127.0.0.1:" + port + "/files/song.bin", m => again = m);
			Assert.NotNull(again);
			Assert.Single(requests);
		}
	}
}
