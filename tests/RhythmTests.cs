// The rhythm game and live player: the game scenes as the host builds them play a chart to its result; then the rules.
using System.Collections.Generic;
using System.Linq;
using prironor.ui;
using solvario;
using solvario.gui;
using solvario.penlight;
using UnityEngine;
using Xunit;

public class RhythmTests : GameTest
{
	static string Text(string path) { return Resources.Load<TextAsset>(path).text; }

	static T Get<T>(object o, string field)
	{
		for (System.Type t = o.GetType(); ; t = t.BaseType)
		{
			var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
			if (f != null) return (T)f.GetValue(o);
		}
	}

	static CsyGameControllerBase Ctl { get { return Object.FindObjectOfType<CsyGameControllerBase>(); } }
	static CsyGUIGameBase Gui { get { return Object.FindObjectOfType<CsyGUIGameBase>(); } }
	static string State { get { return Get<object>(Ctl, "m_state").ToString(); } }
	static List<CsyNoteData> Notes { get { return CsySongData.Parse(Text("Seq/demo_normal")).NoteData; } }

	/// <summary>
	/// What the menu hands the game scene: TortezaFlowUserConf's tables, then TortezaFlowLive's live data (movie, chart,
	/// deck of six 1000-power 100-HP cards, mission) and settings; then loads the scene through the host and runs it to PLAY.
	/// </summary>
	static void Start(ePlayMode mode, string scene, float damage = 50f, CsyMission mission = null, System.Action<CsyDeck> deckSetup = null, bool autoPlay = false)
	{
		CsyCall.SetCallTable(Text("Data/call_table"));
		CsyPenlightStateAnim.SetStateAnimTable(Text("Data/penlight_state_anim"));
		CsyPenlightCommand.SetCommandTable(Text("Data/penlight_command"));
		var seq = new CsySeqData { Difficulty = eDifficulty.B, NoteData = Text("Seq/demo_normal"), DamageBase = damage, ScoreRankThreshold = new[] { 0, 1000, 2000, 3000, 4000, 5000 } };
		seq.ParseSongData();
		var deck = new CsyDeck();
		for (int i = 0; i < 6; i++) deck.Card[i] = new CsyCard { ID = i + 1, Power = 1000, BaseHp = 100, Appeal = 500 };
		if (deckSetup != null) deckSetup(deck);
		CsySolvario.SetupLiveData(BelvevexCSVParser.ParseList<CsyMovieData>(Text("Data/movie_list"))[0], seq, deck, mission);
		CsySolvario.LiveData.PlayMode = mode;
		CsySolvario.GameSettings = new CsyGameSettings { GUIPattern = scene == CsySolvario.SCENE_NAME_RHYTHM_PORTRAIT ? 3 : 0, ColorCount = 6, CallDisplay = true, AutoPlay = autoPlay };
		Scenes.RegisterAll();
		Engine.RegisterScene(Scenes.MainMenu, () => { });
		Engine.LoadScene(scene);
		Assert.True(Engine.RunUntil(() => State == "PLAY", 600));
	}

	/// <summary>
	/// The player's fingers: at song time `at` a finger goes down on the pad (in the rhythm game with one on the note's colour
	/// button); they lift at song time `until` (a tap: on the next frame).
	/// </summary>
	static void Press(float at, float until, int color, System.Action down)
	{
		Assert.True(Engine.RunUntil(() => Ctl.PlaybackPos >= at, 600));
		var buttons = new List<BelvevexUIButtonAdvanced> { Gui.GetGUIPad() };
		if (Gui is CsyGUIRhythmGame) buttons.Insert(0, Gui.GetButtonColor(color - 1));
		// the buttons have no layout: a held finger is taken to stay on its button
		buttons.ForEach(b => b.CanHoldOutside = true);
		var touches = buttons.Select(b => { var t = new UITouch(); t.Begin(); b.OnTouchDown(t, Vector3.zero); return t; }).ToList();
		if (down != null) down();
		Engine.RunUntil(() => Ctl.PlaybackPos >= until, 600);
		touches.ForEach(t => t.End());
		Engine.Frame();
	}

	/// <summary>Plays the chart, each note `late[i]` ms after its time (NaN: not at all), holds held to their end note.</summary>
	static void PlayChart(float[] late, System.Action<int> after = null)
	{
		var notes = Notes;
		for (int i = 0; i < notes.Count; i++)
		{
			if (float.IsNaN(late[i]) || (notes[i].Type == 11 && i > 0 && notes[i - 1].Type == 11)) continue;
			// the song time moves 1000/30 ms a frame: a press lands within half a frame of its aim
			Press(notes[i].Time + late[i] - 16f, notes[i].Type == 11 ? notes[i + 1].Time - 16f : 0f, CsyNoteType.GetType(notes[i].Type).ColorId, after == null ? null : (System.Action)(() => after(i)));
		}
	}

	static void EndsInTheMenu(CsyResultData.eResultType result)
	{
		Assert.True(Engine.RunUntil(() => Engine.CurrentScene == Scenes.MainMenu, 600));
		Assert.Equal(result, CsySolvario.ResultData.ResultType);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void RhythmGame_PlaysTheChart_RatesTheTapsAndEndsInTheResult()
	{
		Start(ePlayMode.RHYTHM, CsySolvario.SCENE_NAME_RHYTHM);
		// the first notes come into view and move towards the hit line
		Engine.Run(5);
		var sprites = Object.FindObjectsOfType<CsyNoteSprite>().Where(n => n.name.EndsWith("(Clone)")).ToList();
		Assert.NotEmpty(sprites);
		var before = sprites.Select(n => n.Position.x).ToList();
		Engine.Frame();
		Assert.All(sprites.Select((n, i) => before[i] - n.Position.x), step => Assert.True(step > 0f));

		// four taps on time, the hold held to its end, then 66 ms late (GOOD), 100 ms late (OK) and the last note missed
		PlayChart(new[] { 0, 0, 0, 0, 0, 0, 66, 100, float.NaN });
		Assert.Equal(0, Get<int>(Ctl, "m_combo"));

		EndsInTheMenu(CsyResultData.eResultType.CLEAR_NORMAL);
		CsyResultData r = CsySolvario.ResultData;
		Assert.Equal(new[] { 6, 1, 1, 1 }, new[] { r.RatingCountPerfect, r.RatingCountGood, r.RatingCountOk, r.RatingCountMiss });
		// OK breaks the combo: the taps, the hold's two ends and the GOOD
		Assert.Equal(7, r.ComboMax);
		// deck power 6000 x 0.1 x rating (1, 0.75, 0.5) x note type (tap 1, each end of a hold 0.6)
		Assert.Equal(4 * 600 + 2 * 360 + 450 + 300, r.Score);
		Assert.Equal(CsyResultData.eRank.A, r.ScoreRank);
		// the miss cost the chart's damage of 50 of the deck's 600 HP
		Assert.Equal(550f / 600f, r.RemainingHpPercent, 4);
	}

	[Fact]
	public void LivePlayer_PlaysTheChart_WithItsPenlightCommands()
	{
		Start(ePlayMode.LIVE, CsySolvario.SCENE_NAME_LIVE);
		var penlights = Object.FindObjectsOfType<BelvevexGUIPenlight>();
		Assert.NotEmpty(penlights);
		// each hit note's command (penlight_command.csv) as the glow-sticks take it: TAP, JUMP, PUSH_LONG (PUSH_IN); CLAP hides
		// them and shows the clap panel
		var seen = new List<string>();
		PlayChart(new float[9], i => seen.Add(penlights.All(p => p.gameObject.activeSelf) ? penlights.Select(p => p.State).Distinct().Single().ToString() : "CLAP " + Gui.GetGUIClap().State));
		Assert.Equal(new[] { "TAP", "TAP", "TAP", "JUMP", "PUSH_IN", "TAP", "CLAP SHOW", "CLAP WAIT" }, seen);
		EndsInTheMenu(CsyResultData.eResultType.CLEAR_NORMAL);
		Assert.Equal(9, CsySolvario.ResultData.RatingCountPerfect);
	}

	[Fact]
	public void PauseAndRetire_EndInARetireResult()
	{
		Start(ePlayMode.RHYTHM, CsySolvario.SCENE_NAME_RHYTHM_PORTRAIT);
		Player.Tap(Gui.GetButtonMenu());
		Engine.Run(10);
		float pos = Ctl.PlaybackPos;
		Engine.Run(10);
		Assert.Equal(pos, Ctl.PlaybackPos);
		CsyGUIPauseMenu pause = Gui.GetGUIPauseMenu();
		Assert.Equal(CsyGUIBase.eState.WAIT, pause.State);

		Player.Tap(Get<BelvevexUIButtonAdvanced>(pause, "m_buttonReturn"));
		Engine.Run(30);
		Assert.True(Ctl.PlaybackPos > pos);

		Player.Tap(Gui.GetButtonMenu());
		Engine.Run(10);
		Player.Tap(Get<BelvevexUIButtonAdvanced>(pause, "m_buttonRetire"));
		Engine.Run(10);
		CsyGUIDialog dialog = Gui.GetGUIDialog();
		Assert.Equal(CsyGUIBase.eState.WAIT, dialog.State);
		Player.Tap(Get<BelvevexUIButtonAdvanced[]>(dialog, "m_button")[0]);
		EndsInTheMenu(CsyResultData.eResultType.RETIRE);
	}

	[Fact]
	public void GameOver_ShowsTheContinueDialog_AndStopEndsInFail()
	{
		Start(ePlayMode.RHYTHM, CsySolvario.SCENE_NAME_RHYTHM, damage: 1000f);
		Assert.True(Engine.RunUntil(() => State == "DEAD", 200));
		CsyGUIDialog dialog = Gui.GetGUIDialog();
		Engine.Run(10);
		Assert.Equal(CsyGUIBase.eState.WAIT, dialog.State);
		float pos = Ctl.PlaybackPos;
		Engine.Run(10);
		Assert.Equal(pos, Ctl.PlaybackPos);
		Player.Tap(Get<BelvevexUIButtonAdvanced[]>(dialog, "m_button")[1]);
		EndsInTheMenu(CsyResultData.eResultType.FAIL_NORMAL);
		Assert.Equal(CsyResultData.eRank.D, CsySolvario.ResultData.TotalRank);
	}

	/// <summary>The note player's judgement of a press `early` ms before a note (negative: late), skills counted.</summary>
	class Judge : BelvevexNotePlayerModule
	{
		public CsyNoteRating.eType Rate(float early) { return GetAdjustedNoteRating(early).Type; }
	}

	[Fact]
	public void JudgementWindows_TheirEdgesEarlyAndLate_AndTheSkillsThatWidenOrRaiseThem()
	{
		var judge = new GameObject("NotePlayer").AddComponent<Judge>();
		const CsyNoteRating.eType P = CsyNoteRating.eType.PERFECT, G = CsyNoteRating.eType.GOOD, O = CsyNoteRating.eType.OK, M = CsyNoteRating.eType.MISS;
		// the default pattern: PERFECT within 37 ms, GOOD within 70, OK within 140, early and late alike
		Assert.Equal(new[] { P, P, G, G, O, O, M, M }, new[] { 37f, -37f, 37.5f, -70f, -70.5f, 140f, 140.5f, -141f }.Select(judge.Rate));

		// a card skill widens PERFECT by one frame (33.3 ms) while it runs
		var widen = new CsyCardSkill { EffectType = eSkillEffect.RATING_PERFECT_RANGE_UP, EffectValue = 1 };
		judge.SkillStart(widen);
		Assert.Equal(P, judge.Rate(70f));
		judge.SkillEnd(widen);
		Assert.Equal(G, judge.Rate(70f));

		// a card skill raises GOOD to PERFECT; a leader skill then raises OK to GOOD, only as often as its limit allows
		judge.SkillStart(new CsyCardSkill { EffectType = eSkillEffect.RATING_GOOD_TO_PERFECT });
		judge.SkillStart(new CsyLeaderSkill { EffectType = eLeaderSkillEffect.RATING_OK_TO_GOOD, ActivationLimit = 1 });
		Assert.Equal(new[] { P, G, O, M }, new[] { 60f, 100f, 100f, 200f }.Select(judge.Rate));
	}

	[Fact]
	public void ComboFactor_FollowsTheRangesOfItsTable()
	{
		CsyComboFactor.Init();
		Assert.Equal(new[] { 0f, 1f, 1f, 1.1f, 1.1f, 1.15f, 1.25f, 1.3f, 1.3f }, new[] { 0, 1, 9, 10, 29, 30, 199, 200, 100000 }.Select(CsyComboFactor.GetFactor));
	}

	[Fact]
	public void CardAndLeaderSkills_RaiseTheDecksStatsAndTheScore()
	{
		Start(ePlayMode.RHYTHM, CsySolvario.SCENE_NAME_RHYTHM, deckSetup: deck =>
		{
			// the leader: +50% HP and +100 power on every card, always
			deck.Leader = new CsyLeader
			{
				SkillHead = new CsyLeaderSkill { ConditionType = eLeaderSkillCondition.ALWAYS, EffectType = eLeaderSkillEffect.HP_PERCENT_UP, EffectValue = 50, Target = eSkillTarget.ALL_CARDS },
				SkillBody = new CsyLeaderSkill { ConditionType = eLeaderSkillCondition.ALWAYS, EffectType = eLeaderSkillEffect.POWER_UP, EffectValue = 100, Target = eSkillTarget.ALL_CARDS },
			};
			// a card's skill: after a combo of 3, +40 on every rated note for 100 s
			deck.Card[0].Skill = new CsyCardSkill { ConditionType = eSkillCondition.COMBO, ConditionValue = 3, Rate = 100, EffectType = eSkillEffect.SCORE_BASE_PLUS, EffectValue = 40, Duration = 100 };
		});
		PlayChart(new[] { 0, 0, 0, 0, 0, 0, 0, 0, float.NaN });
		EndsInTheMenu(CsyResultData.eResultType.CLEAR_NORMAL);
		// power 6600: 660 a tap (the hold's ends 396), and 40 more each from the fourth note on
		Assert.Equal(3 * 660 + 700 + 2 * 436 + 2 * 700, CsySolvario.ResultData.Score);
		// HP 900: the miss took 50
		Assert.Equal(850f / 900f, CsySolvario.ResultData.RemainingHpPercent, 4);
	}

	[Fact]
	public void Missions_TheirStartConditionsApply_AndTheirClearConditionsDecideTheResult()
	{
		CsyMission Mission(params (CsyMissionCondition.eType type, float value)[] conditions)
		{
			var mission = new CsyMission();
			mission.Conditions.AddRange(conditions.Select(c => new CsyMissionCondition { Type = c.type, Value = c.value }));
			return mission;
		}
		// starting on 1 HP; a combo of 9 and a score of 4920 (all PERFECT) to clear, played by the autoplay
		Start(ePlayMode.RHYTHM, CsySolvario.SCENE_NAME_RHYTHM, autoPlay: true, mission: Mission(
			(CsyMissionCondition.eType.HP_START, 0), (CsyMissionCondition.eType.COMBO, 9), (CsyMissionCondition.eType.SCORE, 4920)));
		Assert.Equal(1f, Get<float>(Ctl, "m_hp"));
		EndsInTheMenu(CsyResultData.eResultType.CLEAR_MISSION);

		Start(ePlayMode.RHYTHM, CsySolvario.SCENE_NAME_RHYTHM, autoPlay: true, mission: Mission((CsyMissionCondition.eType.COMBO, 10)));
		EndsInTheMenu(CsyResultData.eResultType.FAIL_MISSION);
	}

	[Fact]
	public void ChartAndTables_ParseIntoTheGamesData()
	{
		CsySolvario.Init();
		CsyCall.SetCallTable(Text("Data/call_table"));
		CsyPenlightStateAnim.SetStateAnimTable(Text("Data/penlight_state_anim"));
		CsyPenlightCommand.SetCommandTable(Text("Data/penlight_command"));
		CsySongData song = CsySongData.Parse("{\"Bpm\":[{\"Bpm\":150,\"Time\":0}],\"Notes\":[" +
			"{\"Type\":2,\"Time\":500,\"Penlight\":2,\"CallId\":45,\"CallTime\":120,\"Speed\":1.5,\"NoCancel\":true}," +
			"{\"Type\":11,\"Time\":1000,\"ColorId\":5},{\"Type\":12,\"Time\":1500}],\"DefaultCallTime\":300}");
		Assert.Equal(150, song.BPMData.Single().Bpm);
		Assert.Equal(300, song.DefaultCallTime);
		CsyNoteData first = song.NoteData[0];
		Assert.Equal(new object[] { 500, 45, 120f, 1.5f, true, BelvevexGUIPenlight.eCommand.JUMP }, new object[] { first.Time, first.CallId, first.CallTime, first.Speed, first.NoCancel, first.PenlightCommand });
		// a note's colour is its own, else its type's (note_type_table.csv); the song's colours in order of appearance
		Assert.Equal(new[] { 2, 5, 2 }, song.NoteData.Select(n => n.ColorId));
		Assert.Equal(new[] { 2, 5 }, song.ColorIds);
		Assert.Equal(new object[] { CsyNoteType.eSuperType.HOLD, 2, 0.6f }, new object[] { CsyNoteType.GetType(11).SuperType, CsyNoteType.GetType(11).SegmentCount, CsyNoteType.GetType(11).ScoreFactor });

		// call bubbles are at least three characters
		Assert.Equal("おー ", CsyCall.GetCall(45).Text);
		// the live player's bundles: the states of the commands it always loads (WAIT, TAP, JUMP) and of the chart's
		Assert.Equal(new[] { "penlight_wait", "penlight_tap", "penlight_tap_autoreturn", "penlight_return", "penlight_jump", "penlight_push_in", "penlight_push_out" },
			BelvevexPenlightModule.GetAssetList(CsySongData.Parse(Text("Seq/demo_normal"))));
	}
}
