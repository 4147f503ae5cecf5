extern alias server;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using prironor.ui;
using UnityEngine;
using Xunit;
using GameServer = server::GameServerStandIn.GameServer;
using SrvState = server::GameServerStandIn.GameState;

// The member, deck and card screens in the main-menu scene as the host builds it, with the server stand-in's player,
// each reached from the screen before it with the taps its player makes, and its job done on the server.
public class MemberScreensTests : GameTest
{
	const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	GameServer m_server;
	dtFlowManager m_fm;

	static FieldInfo Field(Type t, string name)
	{
		for (; t != null; t = t.BaseType) { FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly); if (f != null) return f; }
		throw new MissingFieldException(name);
	}
	static object Get(object o, string name) { return Field(o.GetType(), name).GetValue(o); }

	int FlowNo { get { return (int)Get(m_fm, "m_this_flow_no"); } }
	TortezaFlowBase Screen { get { return (TortezaFlowBase)Get(m_fm, "m_this_flow_script"); } }
	bool Open { get { return (int)Get(Screen, "m_mode") == TortezaFlowBase.MODE_CALC; } }

	// Script errors of the screens and the parts they drive.
	static List<Exception> Errors() { return Engine.Exceptions.ToList(); }
	// Where the menu is, for a failure's message.
	string State()
	{
		return "flow " + FlowNo + " mode " + Get(Screen, "m_mode") + ", last requests " + string.Join(" ", m_server.RequestLog.Skip(Math.Max(0, m_server.RequestLog.Count - 3)))
			+ ", errors " + string.Join(" | ", Errors().Select(e => e.GetType().Name + " " + e.StackTrace.Split('\n')[0].Trim()));
	}

	/// <summary>
	/// Starts the server stand-in and the main menu with its player, a player past the tutorial, plays the start from
	/// the terms and login (flow 1, the screen after the logo) to the home screen, and taps the home's footer button
	/// (2 members, 4 shop, 5 other) for the flow.
	/// </summary>
	SrvState Start(int button, int flow)
	{
		m_server = new GameServer(0).Start();
		SrvState s = m_server.State;
		LorvariaHttp.SetHostForwardUrl(m_server.Url);
		PlayerPrefs.SetInt(CConstant.PARAM_USER_ID, (int)s.User.id);
		PlayerPrefs.SetString(CConstant.PARAM_PASSWORD, s.User.password);
		TortezaMenuData.SetTutorialChapterNo(TortezaFlowConst.TUTO_END);
		Scenes.RegisterAll();
		Engine.LoadScene(Scenes.MainMenu);
		m_fm = UnityEngine.Object.FindObjectOfType<dtFlowManager>();
		m_fm.m_init_flow = 1;
		Assert.True(Play(() => Screen is TortezaFlowHome && Open && Get(Screen, "m_anim_waitMode").ToString() == "eEnd", 3000), "no home: " + State());
		MainButton(button, flow);
		return s;
	}

	// The screen asks for a flow, as its Calc does when a button chose it.
	void Ask(int flow)
	{
		Field(typeof(TortezaFlowBase), "m_next_flow_no").SetValue(Screen, flow);
		Field(typeof(TortezaFlowBase), "m_out_wait_flg").SetValue(Screen, true);
	}

	public override void Dispose()
	{
		m_server?.Stop();
		base.Dispose();
	}

	// Runs frames, the host's player closing what opens over the screens (web views, dialogs), until the condition.
	static bool Play(Func<bool> until, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			if (until()) return true;
			if (!Player.Step(i)) Engine.Frame();
		}
		return until();
	}

	// Runs frames until the flow's screen is open (waiting for the player).
	void Reach(int flow)
	{
		Assert.True(Engine.RunUntil(() => FlowNo == flow && Open, 900), "flow " + flow + " does not open: " + State());
		// the page a screen shows on its first visit (the tutorial's web view), closed as the host's player does
		foreach (TortezaWebViewManager web in UnityEngine.Object.FindObjectsOfType<TortezaWebViewManager>().Where(w => w.GetView()))
		{
			web.SendMessage("TouchButton", 0);
			Assert.True(Engine.RunUntil(() => !web.GetView(), 60));
		}
	}

	// The member top's buttons 0-5 lead to formation 201, strengthening 230, skill 240, limit break 260,
	// conversion 280 and the card box 290.
	void Member(int button, int flow)
	{
		Player.Tap(((TortezaFlowMemberTop)Screen).m_ui_btn_tbl[button]);
		Reach(flow);
	}

	T At<T>() where T : TortezaFlowBase { return Assert.IsType<T>(Screen); }

	// A tap on a button, then frames until the condition holds.
	void Tap(BelvevexUIButtonAdvanced button, Func<bool> until, int frames = 300)
	{
		// a button that has just appeared takes touches from its Start on, one just lit from the screen's next Calc
		Engine.RunUntil(() => Get(button, "m_state").ToString() != "NONE" && button.Enabled, 5);
		Player.Tap(button);
		Assert.True(Engine.RunUntil(until, frames), "after a tap on " + button.name + ": " + State());
	}

	// The slot of a card list that shows the player's card (its table number in the list the screen sorted).
	static BelvevexUIButtonAdvanced CardSlot(TortezaFlowBase list, long userCardId)
	{
		var scroll = (LanrarelScrollView)Get(list, "m_scroll");
		var slots = (BelvevexUIButtonAdvanced[])Get(list, "m_chara_btn_tbl");
		var cards = (int[])Get(list, "m_list_buf");
		int at = Array.FindIndex(cards, no => TortezaMenuData.GetTableNoToId(no) == userCardId);
		return slots[at - scroll.getProgress()];
	}

	// The check dialog of a card list, once open.
	static LanrarelDialog Dialog(TortezaFlowBase screen, int no)
	{
		return ((LanrarelDialog[])Get(screen, "m_dialog_tbl"))[no];
	}

	[Fact]
	public void Decks_FormationsSlotsAndAvatar_SaveTheDeck()
	{
		SrvState s = Start(2, 12);
		// the formation's first deck card: a card for that slot
		Member(0, 201);
		LanrarelFormationData panel = At<TortezaFlowMemberFormation>().m_Formation_tbl[0].GetComponent<LanrarelFormationData>();
		Tap(panel.m_btn_tbl[4].GetComponent<BelvevexUIButtonAdvanced>(), () => FlowNo == 222 && Open);
		var one = At<TortezaMemberDeckOneSelectBox>();
		Tap(CardSlot(one, 7), () => Dialog(one, 1).getIsActive());
		Tap(Dialog(one, 1).m_ui_btn_tbl[0], () => FlowNo == 201 && Open);
		Assert.Equal(7, s.DeckById(101).userCardId1);

		// the formation's deck button: clear the deck, pick two cards, decide
		panel = At<TortezaFlowMemberFormation>().m_Formation_tbl[0].GetComponent<LanrarelFormationData>();
		Tap(panel.m_btn_tbl[1].GetComponent<BelvevexUIButtonAdvanced>(), () => FlowNo == 223 && Open);
		var multi = At<TortezaFlowMemberDeckMultiSelectBox>();
		Player.Tap(multi.m_ui_btn_tbl[1]);
		Player.Tap(CardSlot(multi, 8));
		Player.Tap(CardSlot(multi, 9));
		// the server refuses the save (card 9 gone from its state): the screen stays, its buttons work again
		var nine = s.CardById(9);
		s.Cards.Remove(nine);
		int asked = m_server.RequestLog.Count;
		Tap(multi.m_ui_btn_tbl[2], () => m_server.RequestLog.Skip(asked).Any(r => r.Contains("deck/set")));
		Engine.Run(60);
		Assert.Equal(223, FlowNo);
		Assert.Equal(2, s.DeckById(101).userCardId2);
		s.Cards.Add(nine);
		Tap(multi.m_ui_btn_tbl[2], () => FlowNo == 201 && Open);
		Assert.Equal(new long[] { 8, 9, 0, 0, 0, 0 }, new[] { s.DeckById(101).userCardId1, s.DeckById(101).userCardId2, s.DeckById(101).userCardId3,
			s.DeckById(101).userCardId4, s.DeckById(101).userCardId5, s.DeckById(101).userCardId6 });

		// the formation's avatar button: the goods tab, take the goods off, set
		panel = At<TortezaFlowMemberFormation>().m_Formation_tbl[0].GetComponent<LanrarelFormationData>();
		Tap(panel.m_btn_tbl[0].GetComponent<BelvevexUIButtonAdvanced>(), () => FlowNo == 210 && Open);
		var avatar = At<TortezaFlowMemberAvatar>();
		Tap(avatar.m_ui_btn_tbl[2], () => avatar.m_ui_btn_tbl[8].gameObject.activeInHierarchy);
		Tap(avatar.m_ui_btn_tbl[8], () => ((int[])Get(avatar, "m_select"))[2] == -1);
		Tap(avatar.m_ui_btn_tbl[4], () => FlowNo == 201 && Open);
		Assert.Equal(0, s.DeckById(101).goodsUserAvatarPartsId);

		// the leader's detail beside a fan's, as the friends' list leaves the fan chosen (no screen leads there)
		TortezaMenuData.SetUserMeta(LitJson.JsonMapper.ToObject<qualanex.entity.UserMeta>(LitJson.JsonMapper.ToJson(s.Others[0])));
		Ask(226);
		Reach(226);
		Assert.Empty(Errors());
	}

	// A click at a point of the screen, as a player's finger: the buttons under it and the viewer's avatar take it.
	static void Click(Vector3 at)
	{
		Input.SetMousePosition(at);
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Engine.Run(10);
	}

	[Fact]
	public void AvatarViewer_TapChangesTheMotion_BackReturnsToAnAvatarScreenThatLeaves()
	{
		Start(2, 12);
		Member(0, 201);
		LanrarelFormationData panel = At<TortezaFlowMemberFormation>().m_Formation_tbl[0].GetComponent<LanrarelFormationData>();
		Tap(panel.m_btn_tbl[0].GetComponent<BelvevexUIButtonAdvanced>(), () => FlowNo == 210 && Open);
		// the avatar screen's viewer button: the viewer opens with the avatar, a tap on it plays the next motion
		Tap(At<TortezaFlowMemberAvatar>().m_ui_btn_tbl[5], () => Engine.CurrentScene == Scenes.ModelViewer, 600);
		var viewer = UnityEngine.Object.FindObjectOfType<PelsanexModelViewerManager>();
		Assert.True(Engine.RunUntil(() => Get(viewer, "m_flow_mode").ToString() == "eCalc", 900), "viewer " + Get(viewer, "m_flow_mode"));
		Click(new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0f));
		Assert.Equal((int)TortezaModelManager.eMotion.shachi, viewer.m_model_manager.GetMotionNo());
		Assert.Equal("eCalc", Get(viewer, "m_flow_mode").ToString());
		// its back button, where it sits: back to the avatar screen, which leaves by the footer for the member top
		Click(Camera.main.WorldToScreenPoint(viewer.m_return_btn.transform.position));
		Assert.True(Engine.RunUntil(() => Engine.CurrentScene == Scenes.MainMenu, 600));
		m_fm = UnityEngine.Object.FindObjectOfType<dtFlowManager>();
		Reach(210);
		MainButton(2, 12);
		Member(1, 230);
		Assert.Empty(Errors());
	}

	// A tap on a button of the menu's bottom bar (0 home, 1 live, 2 members, 3 friends, 4 shop, 5 other; the
	// screen's table of flows): it reaches the hit button over it, as the scene joined that to TortezaButton.HitCheck,
	// and the menu's own button, joined to its TouchButton; a screen reads one or the other.
	void MainButton(int no, int flow)
	{
		var buttons = (GameObject[])Get(m_fm, "m_btn_obj");
		buttons[no].GetComponentInChildren<UnityEngine.UI.Button>(true).onClick.Invoke();
		m_fm.m_main_menu.SendMessage("TouchButton", no == 6 ? 9999 : no);
		Reach(flow);
	}

	// A result screen (skill up, limit broken): skip its movie, then OK once its window is open.
	void Result(BelvevexUIButtonAdvanced[] buttons, CguiBase window, int next)
	{
		Tap(buttons[1], () => window.state == eGuiState.idle);
		Tap(buttons[0], () => FlowNo == next && Open);
	}

	// A card list's check dialog for the player's card, then its first button (take this card).
	void Choose(TortezaFlowBase list, long userCardId, int next)
	{
		Tap(CardSlot(list, userCardId), () => Dialog(list, 1).getIsActive());
		Tap(Dialog(list, 1).m_ui_btn_tbl[0], () => FlowNo == next && Open);
	}

	// The player's cards as the client holds them (their server ids, in its table's order).
	static long[] ClientCards() { return TortezaMenuData.GetCardTbl().Select(TortezaMenuData.GetTableNoToId).ToArray(); }

	[Fact]
	public void SkillUp_MaterialUsed_TheClientsCardsAreTheServers()
	{
		SrvState s = Start(2, 12);
		Member(2, 240);
		Choose(Screen, 4, 243);
		Tap(At<LanrarelFlowSkillView>().m_ui_btn_tbl[0], () => FlowNo == 245 && Open);
		Choose(At<LanrarelFlowSkillCardSelectBox>(), 9, 248);
		Assert.Null(s.CardById(9));
		Assert.Equal(s.Cards.Select(c => c.id), ClientCards());
	}

	[Fact]
	public void CardGrowth_BaseCardChosen_StrengthensSkillsUpAndBreaksTheLimit()
	{
		SrvState s = Start(2, 12);
		// strengthening: the base card, one level more, decide
		Member(1, 230);
		Choose(Screen, 7, 233);
		var view = At<LanrarelFlowStrengtheningView>();
		Tap(view.m_ui_btn_tbl[1], () => (int)Get(view, "m_up_level") == 1);
		Tap(view.m_ui_btn_tbl[2], () => FlowNo == 234 && Open);
		Assert.Equal(2, s.CardById(7).lv);
		// the level-up: skip the movie and the gauge, OK back to the strengthening view
		var lvup = At<LanrarelFlowStrengtheningLvup>();
		Tap(lvup.m_ui_btn_tbl[1], () => (bool)Get(lvup, "m_win_init"));
		Tap(lvup.m_ui_btn_tbl[2], () => (bool)Get(lvup, "m_gage_end"));
		Tap(lvup.m_ui_btn_tbl[0], () => FlowNo == 233 && Open);

		// skill: the same base card, a card as material, use it
		MainButton(2, 12);
		Member(2, 240);
		Choose(Screen, 7, 243);
		Tap(At<LanrarelFlowSkillView>().m_ui_btn_tbl[0], () => FlowNo == 245 && Open);
		var materials = At<LanrarelFlowSkillCardSelectBox>();
		Choose(materials, 8, 248);
		Assert.Equal(2, s.CardById(7).skillLv);
		Assert.Null(s.CardById(8));
		Result(At<LanrarelFlowSkillLvup>().m_ui_btn_tbl, At<LanrarelFlowSkillLvup>().m_in_out, 243);

		// limit break: the base card, the limit-break card as material, use it
		MainButton(2, 12);
		Member(3, 260);
		Choose(Screen, 7, 263);
		Tap(At<LanrarelFlowLimitBreakView>().m_ui_btn_tbl[0], () => FlowNo == 264 && Open);
		Choose(Screen, 11, 267);
		Assert.Equal(1, s.CardById(7).getOverLv);
		Assert.Equal(s.Cards.Select(c => c.id), ClientCards());
		Result(At<LanrarelFlowLimitBreakUp>().m_ui_btn_tbl, At<LanrarelFlowLimitBreakUp>().m_in_out, 263);
		Assert.Empty(Errors());
	}

	[Fact]
	public void CardBox_ChosenCardsConvert_AndTheBoxShowsItsExtension()
	{
		SrvState s = Start(2, 12);
		int point = s.User.point;
		// conversion: two cards, OK, convert
		Member(4, 280);
		var sell = At<TortezaFlowSoulConversionSelectBox>();
		Player.Tap(CardSlot(sell, 9));
		Player.Tap(CardSlot(sell, 10));
		Tap(sell.m_ui_btn_tbl[2], () => Dialog(sell, 1).getIsActive());
		Tap(Dialog(sell, 1).m_ui_btn_tbl[0], () => !(bool)Get(sell, "m_dialog"));
		Assert.Null(s.CardById(9));
		Assert.Null(s.CardById(10));
		Assert.True(s.User.point > point);

		// the card box shows the box's size; the shop's box extension (main button 4: shop top 14, its shop menu
		// button 3: 403, its box button 2, yes) makes it larger
		MainButton(2, 12);
		Member(5, 290);
		int max = (int)Get(Screen, "m_card_cnt_max");
		MainButton(4, 14);
		Screen.SendMessage("TouchButton", 3);
		Reach(403);
		Screen.SendMessage("TouchButton", 2);
		Assert.True(Play(() => s.User.maxCardSize > max && Get(Screen, "m_game_flow").ToString() == "menu", 300));
		MainButton(2, 12);
		Member(5, 290);
		Assert.Equal(s.User.maxCardSize, (int)Get(Screen, "m_card_cnt_max"));
		Assert.Empty(Errors());
	}

	[Fact]
	public void Conversion_RareCard_SoldAfterItsWarning()
	{
		SrvState s = Start(2, 12);
		int point = s.User.point;
		// conversion: card 8 alone, of rarity 4
		Member(4, 280);
		var sell = At<TortezaFlowSoulConversionSelectBox>();
		Player.Tap(CardSlot(sell, 8));
		Tap(sell.m_ui_btn_tbl[2], () => Dialog(sell, 1).getIsActive());
		// its check, then the warning for a card above rarity 2 (its rarity 4 named), and its yes
		Tap(Dialog(sell, 1).m_ui_btn_tbl[0], () => Dialog(sell, 3).getIsActive() && Dialog(sell, 3).m_text_object[0].GetTextScr().text.Contains("4</color>"));
		Tap(Dialog(sell, 3).m_ui_btn_tbl[0], () => !(bool)Get(sell, "m_dialog"));
		Assert.Null(s.CardById(8));
		Assert.True(s.User.point > point);
		Assert.Equal(s.User.point, TortezaMenuData.GetSyachihokon());
		MainButton(2, 12);
		Member(5, 290);
		Assert.Equal(s.Cards.Count, (int)Get(Screen, "m_card_cnt"));
		Assert.Empty(Errors());
	}

	[Fact]
	public void CardLists_PictureBooksAndGachaLineups_ShowTheCardsAndTheAvatarParts()
	{
		SrvState s = Start(5, 15);
		// the other menu's picture book entry (its list of entries as ext.ini orders them)
		var ext = At<TortezaFlowExtTop>();
		var order = (int[])Get(ext, "m_tex_tbl");
		var flows = (int[])Get(ext, "m_flow_tbl");
		ext.SendMessage("TouchButton", Array.FindIndex(order, code => flows[code] == 9) - (int)Get(ext, "m_scroll_point"));
		Reach(505);
		var top = At<TortezaFlowExtPictureBookTop>();
		Tap(top.m_ui_btn_tbl[0], () => FlowNo == 506 && Open);
		Assert.Contains("/qualanex/card/album", m_server.RequestLog);
		Assert.True(((bool[])Get(Screen, "m_get_card_tbl"))[0]);		// card 1, the player's, is in the album
		MainButton(6, 505);
		Tap(At<TortezaFlowExtPictureBookTop>().m_ui_btn_tbl[1], () => FlowNo == 507 && Open);

		// the gacha top (main button 4: the shop top 14, its gacha button 0) and the coin gacha's line-up
		MainButton(4, 14);
		TortezaMenuData.GachaPageNo = 0;		// the card gacha page seen last, kept across a restart: the first, the coin gacha's
		Screen.SendMessage("TouchButton", 0);
		Reach(402);
		Screen.SendMessage("RewardListTouch");
		Reach(470);
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, (int[])Get(Screen, "m_card_id_tbl"));
		Assert.Equal(1, TortezaMenuData.GetDetailPrevMode());		// the coin gacha's line-up

		// the premium avatar gacha (the shop top's second gacha button; the gacha top opens on the avatar page seen
		// last, here that gacha's), its line-up, the heads
		MainButton(4, 14);
		TortezaMenuData.AvatarGachaPageNo = s.Gachas.FindAll(g => g.viewGacha && g.type >= qualanex.entity.Gacha.TYPE_NORMAL_AVATAR)
			.FindIndex(g => g.type == qualanex.entity.Gacha.TYPE_PURCHASE_AVATAR);
		Screen.SendMessage("TouchButton", 1);
		Reach(402);
		Screen.SendMessage("RewardListTouch");
		Reach(471);
		Tap(((BelvevexUIButtonAdvanced[])Get(At<LanrarelFlowGachaDataAvatarTop>(), "m_ui_btn_tbl"))[0], () => FlowNo == 472 && Open);
		Assert.Equal(6, ((int[])Get(Screen, "m_list")).Length);
		Assert.Empty(Errors());
	}
}
