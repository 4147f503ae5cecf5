extern alias server;
using System;
using System.Linq;
using System.Reflection;
using prironor.ui;
using UnityEngine;
using Xunit;
using GameServer = server::GameServerStandIn.GameServer;

// The event screens (flows 161-178) through the scenes as the host builds them, from the home of a player the
// server stand-in knows, past the tutorial, while the stand-in's bingo event is on.
public class EventScreensTests : GameTest
{
	static object Get(object o, string name)
	{
		for (Type t = o.GetType(); ; t = t.BaseType)
			if (t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f) return f.GetValue(o);
	}

	static dtFlowManager Menu { get { return UnityEngine.Object.FindObjectOfType<dtFlowManager>(); } }
	static int Flow { get { return Menu == null ? -1 : (int)Get(Menu, "m_this_flow_no"); } }
	static TortezaFlowBase Screen { get { return Menu == null ? null : (TortezaFlowBase)Get(Menu, "m_this_flow_script"); } }
	static bool Open(int flow) { return Flow == flow && (int)Get(Screen, "m_mode") == TortezaFlowBase.MODE_CALC; }

	/// <summary>Where the menu is, for a step that did not arrive: the flow, its mode and the first script error.</summary>
	static string Where()
	{
		Exception e = Engine.Exceptions.FirstOrDefault();
		return "flow " + Flow + " mode " + (Screen == null ? -1 : (int)Get(Screen, "m_mode")) + " " + (e == null ? "" : e.GetType().Name + " " + e.StackTrace.Replace("\n", " | "));
	}

	int m_frame;
	bool Play(Func<bool> until, int frames)
	{
		for (int i = 0; i < frames; i++, m_frame++)
		{
			if (until()) return true;
			if (!Player.Step(m_frame)) Engine.Frame();
		}
		return until();
	}

	/// <summary>The stand-in's player from the login to the home, open with its buttons on.</summary>
	GameServer StartAtHome(Action<GameServer> events = null)
	{
		GameServer s = new GameServer(0).Start();
		s.State.User.storyNo = 1000;
		events?.Invoke(s);
		LorvariaHttp.SetHostForwardUrl(s.Url);
		PlayerPrefs.SetInt(CConstant.PARAM_USER_ID, (int)s.State.User.id);
		PlayerPrefs.SetString(CConstant.PARAM_PASSWORD, s.State.User.password);
		TortezaMenuData.SetTutorialChapterNo(700);
		Scenes.RegisterAll();
		Engine.LoadScene(Scenes.MainMenu);
		Assert.True(Play(() => Open(10) && Get(Screen, "m_anim_waitMode").ToString() == "eEnd", 3000), Where());
		return s;
	}

	/// <summary>A tap on a button the screen made from its template: down and up on it.</summary>
	static void Click(GameObject go)
	{
		var button = go.GetComponent<BelvevexUIButtonAdvanced>();
		var touch = new UITouch();
		touch.Begin();
		button.OnTouchDown(touch, Vector3.zero);
		touch.phase = eTouchPhase.Ended;
		button.Run();
	}

	/// <summary>The back button, as the menu's prefab joins it to the screens.</summary>
	static void Back() { Menu.m_main_menu.SendMessage("TouchButton", 9999); }

	[Fact]
	public void EventScreens_FromTheHome_ShowTheChosenBingoSheetTheEventRankingAndTheChallengesMissions()
	{
		// a second event after the bingo one: a marathon (type 2), the one whose top leads to the point ranking
		using (GameServer s = StartAtHome(srv => {
			var marathon = srv.State.Events[0];
			srv.State.Events.Add(new server::qualanex.entity.Event { id = 2, orderNo = 2, type = 2, title = "Marathon", titleDate = marathon.titleDate, text = "",
				startViewDate = marathon.startViewDate, endViewDate = marathon.endViewDate, startEventDate = marathon.startEventDate, endEventDate = marathon.endEventDate,
				pointItemId = marathon.pointItemId, detailUrl = "", detailImagePath1 = "", detailImagePath2 = "", enabled = true, viewRanking = true,
				eventItemList = new System.Collections.Generic.List<server::qualanex.entity.EventItem>() });
			// its challenge, occurring, with one mission
			srv.State.Areas.Add(new server::qualanex.entity.Area { id = 4, eventId = 2, name = "Marathon course", orderNo = 4,
				missionList = new System.Collections.Generic.List<server::qualanex.entity.Mission> {
					new server::qualanex.entity.Mission { id = 501, areaId = 4, orderNo = 1, title = "Run the first song", eventCpCost = 1, eventPointDisplay = "10", subLabel = 1 } } });
			srv.State.UserEvents.Add(new server::qualanex.entity.UserEvent { id = 5, userId = srv.State.User.id, eventId = 2,
				state = server::qualanex.entity.UserEvent.STATE_OCCUR, occurDate = marathon.startEventDate, endDate = marathon.endEventDate });
		}))
		{
			// with an event on, the home's live button leads to the event's top: the bingo top of the first event
			var live = ((GameObject[])Get(Menu, "m_btn_obj"))[1].GetComponent<TortezaButton>();
			live.m_button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			Assert.True(Play(() => Open(162), 600), Where());
			Assert.IsType<PelsanexFlowEventBingoTop>(Screen);
			Click(((GameObject[])Get(Screen, "m_btn02obj"))[0]);		// its start button: the sheets
			Assert.True(Play(() => Open(175), 600), Where());
			var boards = (PelsanexBingoMissionBtnObject[])Get(Screen, "m_bingoBtn");
			Assert.Equal(3, boards[0].GetAreaId());						// the stand-in's bingo area

			Click(boards[0].gameObject);								// the first sheet's board: its fix animation, then that sheet
			Assert.True(Play(() => Open(174), 600), Where());
			Assert.Equal(3, TortezaMenuData.BingoAreaId);
			var cells = (Array)Get(((Array)Get(Screen, "m_sheet_info")).GetValue(0), "cell_info");
			Assert.Equal(Enumerable.Range(301, 24), cells.Cast<object>().Select(c => Convert.ToInt32(Get(c, "missinoId"))));
			Assert.Equal(Enumerable.Range(401, 24), cells.Cast<object>().Select(c => Convert.ToInt32(Get(c, "missinoId2"))));
			var explanation = ((GameObject)Get(Screen, "m_mission_exp_obj")).GetComponent<PelsanexBingoMissionExpObjct>();
			Assert.Equal(s.State.MissionById(301).title, explanation.m_textlist_obj.m_text_tbl[0].text);
			var gui = ((PelsanexBingoSheetGui[])Get(Screen, "m_bingo_sheet_gui"))[0];
			Assert.Equal(24, ((PelsanexBingoCellBtn[])Get(gui, "m_btn_gui")).Count(c => c != null));

			// back to the bingo top, whose tab leads to the next event's top; its ranking button to the point ranking
			Back();
			Assert.True(Play(() => Open(175), 600), Where());
			Back();
			Assert.True(Play(() => Open(162), 600), Where());
			((PelsanexEventTopBase)Screen).ModeButtonHit(0);			// the tab, as the prefab's button calls it
			Assert.True(Play(() => Open(161), 600), Where());
			Assert.Equal(1, TortezaMenuData.EventPageNo);
			Click(((GameObject[])Get(Screen, "m_btn01obj"))[1]);
			Assert.True(Play(() => Open(178), 600), Where());
			var ranks = (PelsanexEventRankingPlayerBoardObject[])Get(Screen, "m_rank_board");
			Assert.Equal("300", ranks[0].m_text_tbl[3].GetTextScr().text);		// the first of the stand-in's ranking

			// back at the marathon's top, its occurring challenge: the first start button accepts it, then its missions
			Back();
			Assert.True(Play(() => Open(161), 600), Where());
			Click(((GameObject[])Get(Screen, "m_btn02obj"))[0]);
			Assert.True(Play(() => Open(172), 600), Where());
			var missions = (PelsanexChallengeMissionBtnObject[])Get(Screen, "m_missonBtn_obj_tbl");
			Assert.Equal("Run the first song", missions[0].m_textlist_obj.m_text_tbl.Select(t => t.text).First(t => t.StartsWith("Run")));
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// <summary>
	/// Nine open events, more than live select's fixed table of ten holds after its two fixed pages: the bingo top's tab
	/// (the next event of a type without a tab) still opens live select (11), with no script error. The last event is a
	/// marathon (id 2), whose page live select marks in slot 2 + 8 of its table.
	/// </summary>
	[Fact]
	public void LiveSelect_WithNineOpenEvents_OpensWithoutScriptErrors()
	{
		using (GameServer s = StartAtHome(srv => {
			var bingo = srv.State.Events[0];
			foreach (int id in new[] { 101, 102, 103, 104, 105, 106, 107, 2 })
				srv.State.Events.Add(new server::qualanex.entity.Event { id = id, orderNo = srv.State.Events.Count + 1, type = id == 2 ? 2 : 0, title = "Event " + id, titleDate = bingo.titleDate, text = "",
					startViewDate = bingo.startViewDate, endViewDate = bingo.endViewDate, startEventDate = bingo.startEventDate, endEventDate = bingo.endEventDate,
					pointItemId = bingo.pointItemId, detailUrl = "", detailImagePath1 = "", detailImagePath2 = "", enabled = true,
					eventItemList = new System.Collections.Generic.List<server::qualanex.entity.EventItem>(),
					eventCardList = new System.Collections.Generic.List<server::qualanex.entity.EventCard>(),
					eventMovieList = new System.Collections.Generic.List<server::qualanex.entity.EventMovie>() });
		}))
		{
			Assert.Equal(9, TortezaMenuData.GetEventListResponse().eventList.Count);
			var live = ((GameObject[])Get(Menu, "m_btn_obj"))[1].GetComponent<TortezaButton>();
			live.m_button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			Assert.True(Play(() => Open(162), 600), Where());
			((PelsanexEventTopBase)Screen).ModeButtonHit(0);			// the tab: live select
			Assert.True(Play(() => Engine.Exceptions.Count > 0 || Open(11), 600) && Open(11), Where());
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void PresentBox_FromTheHomesGiftButton_ListsTheBoxesAndOpensOne()
	{
		using (GameServer s = StartAtHome())
		{
			var home = (TortezaFlowHome)Screen;
			var box = (TortezaFlowPresentBox)Get(home, "m_present_box");
			int boxes = s.State.Boxes.Count;
			home.SendMessage("TouchPresent");							// the gift button, as the home's prefab calls it
			Assert.True(Play(() => Get(box, "m_user_box_response") != null && box.GetBoxNum() == boxes, 600), Where());
			var rows = (TortezaPresentBoxBoard01[])Get(box, "m_btn_scr_tbl");
			Assert.Equal(s.State.Boxes[0].text, rows[0].m_text_tbl[0].GetTextScr().text);

			// a tap on the first row opens its box on the server; the host's player closes the dialog that says so
			rows[0].SendMessage("TouchButton");
			Assert.True(Play(() => box.GetBoxNum() == boxes - 1, 600), Where());
			Assert.Equal(boxes - 1, s.State.Boxes.Count);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// <summary>
	/// The bingo event's live: the sheet's first cell tried, the song played from live select, the result's bingo part
	/// shows the mission played, then the result goes back to the bingo top.
	/// </summary>
	[Fact]
	public void EventLive_FromTheBingoSheet_TheResultShowsItsBingoPartAndGoesOn()
	{
		using (GameServer s = StartAtHome())
		{
			var live = ((GameObject[])Get(Menu, "m_btn_obj"))[1].GetComponent<TortezaButton>();
			live.m_button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			Assert.True(Play(() => Open(162), 600), Where());
			Click(((GameObject[])Get(Screen, "m_btn02obj"))[0]);
			Assert.True(Play(() => Open(175), 600), Where());
			Click(((PelsanexBingoMissionBtnObject[])Get(Screen, "m_bingoBtn"))[0].gameObject);		// a sheet, as above
			Assert.True(Play(() => Open(174), 600), Where());
			Click(((CguiBtnBase[])Get(Screen, "m_btn_gui"))[3].gameObject);		// try: live select, where the host's player plays the song

			// the result's bingo part, its effects played: the mission played, the cell's special one (401), as the song was
			// played with the event's movie
			PelsanexFlowEventBingoResult bingo = null;
			Func<bool> shown = () => bingo != null && bingo.CalcStat > PelsanexFlowEventBingoResult.eCalcStat.eCalc;
			Play(() => Engine.Exceptions.Count > 0 || Flow == 133 && (bingo = ((TortezaFlowResult)Screen).m_event_bingo_result) != null && shown(), 6000);
			Assert.True(Engine.Exceptions.Count == 0 && shown(), Where());
			var mission = (PelsanexBingoMissionExpObjct)Get(bingo, "m_mission_exp");
			Assert.Equal(s.State.MissionById(401).title, mission.m_textlist_obj.m_text_tbl[0].text);
			Assert.True(Play(() => Engine.Exceptions.Count > 0 || Open(162), 1200), Where());
			Assert.Empty(Engine.Exceptions);
		}
	}

	// A second sheet of the bingo event, opened by the first (its displayOpenAreaId) since the last visit: the list plays its
	// unlock and then shows it open, on a list too short to scroll to it.
	[Fact]
	public void BingoList_ASheetOpenedSinceTheLastVisit_IsShownOpenAfterItsUnlock()
	{
		using (GameServer s = StartAtHome(srv => srv.State.Areas.Add(new server::qualanex.entity.Area { id = 7, type = server::qualanex.entity.Area.TYPE_EVENT_BINGO,
			name = "Second sheet", orderNo = 7, eventId = 1, dayOfWeek = "", missionList = new System.Collections.Generic.List<server::qualanex.entity.Mission>(),
			areaActiveTimeList = new System.Collections.Generic.List<server::qualanex.entity.AreaActiveTime>(),
			bingo = new server::qualanex.entity.Bingo { id = 2, areaId = 7, no = 2, displayOpenAreaId = 1, display = true, displayOption1 = "", displayOption2 = "",
				bingoLineList = new System.Collections.Generic.List<server::qualanex.entity.BingoLine>(), bingoCompRewardList = new System.Collections.Generic.List<server::qualanex.entity.Reward>() } })))
		{
			var live = ((GameObject[])Get(Menu, "m_btn_obj"))[1].GetComponent<TortezaButton>();
			live.m_button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			Assert.True(Play(() => Open(162), 600), Where());
			Click(((GameObject[])Get(Screen, "m_btn02obj"))[0]);
			Assert.True(Play(() => Open(175), 600), Where());
			Assert.True(Play(() => (int)Get(Screen, "m_unlock_play_no") == 1 && Get(Screen, "m_mode_stat").ToString() == "eModeStatWait", 1200), Where());
			var boards = (Array)Get(Screen, "m_board_info");
			Assert.Equal(new[] { "eNomal", "eNomal" }, boards.Cast<object>().Select(b => Get(b, "stat").ToString()));
			Assert.Empty(Engine.Exceptions);
		}
	}
}
