extern alias server;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using prironor.ui;
using qualanex.entity;
using UnityEngine;
using Xunit;
using Camera = UnityEngine.Camera;
using GameServer = server::GameServerStandIn.GameServer;

public class MenuStateTests : GameTest
{
	// --- helpers --------------------------------------------------------------------------------

	// A new start of the game: the options are read again from PlayerPrefs on the next Get.
	static void ForgetLoadedOptions()
	{
		// Both fields are static and private; nulling them is what makes GetCommonOption and
		// GetGameOption load again rather than return the objects already built.
		foreach (string name in new[] { "m_common_option", "m_game_option" })
			typeof(TortezaMenuData).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	static int FreePort()
	{
		// Port 0 lets the OS pick a free loopback port; the listener is stopped at once so that
		// HttpListener can bind the same number.
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	// The header of a PNG of the given size (all the engine reads of an image).
	static byte[] Png(int w, int h)
	{
		// The (byte) casts put w and h in one byte each, so only sizes from 0 to 255 come out as
		// given; Png(2, 3) gives the 2-pixel width that the sprite test checks.
		return new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R',
			0, 0, 0, (byte)w, 0, 0, 0, (byte)h, 8, 6, 0, 0, 0, 0, 0, 0, 0 };
	}

	// Serves the card images on a loopback port: every path ending in ".jpg" but the missing ones.
	sealed class ImageHost : IDisposable
	{
		/// <summary>
		/// Closing it in Dispose makes GetContext throw, which ends the serving thread.
		/// </summary>
		readonly HttpListener m_listener = new HttpListener();
		/// <summary>
		/// Every requested path in arrival order, 404s included; the buffer test counts it to prove
		/// a dropped sprite is not fetched again.
		/// </summary>
		public readonly List<string> Paths = new List<string>();
		public string Url;

		public ImageHost(params string[] missing)
		{
			Url = "http://127.0.0.1:" + FreePort();
			m_listener.Prefixes.Add(Url + "/");
			m_listener.Start();
			// A background thread, so a listener left open does not keep the test process alive.
			new Thread(() => {
				while (m_listener.IsListening) {
					HttpListenerContext c;
					try { c = m_listener.GetContext(); } catch (Exception) { return; }
					string path = c.Request.Url.AbsolutePath;
					lock (Paths) Paths.Add(path);
					// A path is served only if it ends in ".jpg" and contains none of the missing
					// substrings; "00009" in the buffer test makes card 9's image a 404.
					bool ok = path.EndsWith(".jpg") && Array.TrueForAll(missing, m => !path.Contains(m));
					c.Response.StatusCode = ok ? 200 : 404;
					byte[] body = ok ? Png(2, 3) : new byte[0];
					c.Response.OutputStream.Write(body, 0, body.Length);
					c.Response.Close();
				}
			}) { IsBackground = true }.Start();
			// From here on, the client's requests go to this host instead of the game server.
			LorvariaHttp.SetHostForwardUrl(Url);
		}

		public void Dispose() { m_listener.Close(); }
	}

	static TortezaCardList NewCardList(int max)
	{
		// The loader gets a frame of its own before the list is given it.
		var loader = new GameObject("loader").AddComponent<TortezaAssetLoader>();
		Engine.Frame();
		var list = new GameObject("card_list").AddComponent<TortezaCardList>();
		// With these arguments, card index 0 is fetched as ".../common/00001_half.jpg", as the
		// sprite test asserts.
		list.Init(max, ".jpg", "", "_half", 5, TortezaCardList.eType.card);
		list.SetAssetLoader(loader);
		return list;
	}

	static BelvevexUIButtonAdvanced NewButton(float x)
	{
		// A RectTransform is added up front so the button is a UI object placed by world position
		// x.
		var go = new GameObject("button", typeof(RectTransform));
		go.transform.position = new Vector3(x, 0f, 0f);
		return go.AddComponent<BelvevexUIButtonAdvanced>();
	}

	// --- jobs -----------------------------------------------------------------------------------

	[Fact]
	public void Login_AnswerStoredByServerConnect_IsReadBackByTheScreensLookups()
	{
		using (GameServer server = new GameServer(0).Start()) {
			var s = server.State;
			LorvariaHttp.SetHostForwardUrl(server.Url);
			var go = new GameObject("connect");
			TortezaMenuData.RemoteNotificationScript = go.AddComponent<kyRemoteNotificationScript>();
			var connect = go.AddComponent<TortezaServerConnect>();
			PlayerPrefs.SetInt(CConstant.PARAM_USER_ID, (int)s.User.id);
			PlayerPrefs.SetString(CConstant.PARAM_PASSWORD, s.User.password);

			// GetResponseResult stays -1 while the login is pending; 1 is the success the next
			// assert needs.
			connect.LoginResponse();
			Assert.True(Engine.RunUntil(() => connect.GetResponseResult() != -1, 600));
			Assert.Equal(1, connect.GetResponseResult());
			// The master data arrives after the login answer, and the lookups below need both.
			Assert.True(Engine.RunUntil(() => connect.GetRequestMasterResponse(), 600));

			Assert.Equal(s.User.name, TortezaMenuData.GetUser().Name);
			Assert.Equal(s.User.coin, TortezaMenuData.GetCoin());
			// The last entries of each list are checked, so a lookup that only ever found the
			// first entry would fail.
			var userCard = s.Cards[s.Cards.Count - 1];
			TortezaCard card = TortezaMenuData.GetCardInId(userCard.id);
			Assert.Equal(userCard.cardId, card.CardID);
			Assert.Equal(s.CardMaster(userCard.cardId).name, card.Name);
			var deck = s.Decks[s.Decks.Count - 1];
			// deck.no - 1 is an int and picks the lookup by index; deck.id picks the overload by
			// deck id, as 502L does in the deck test.
			Assert.Equal(deck.id, TortezaMenuData.GetDeckDic(deck.no - 1).ID);
			Assert.Equal(deck.userCardId1, TortezaMenuData.GetDeckDic(deck.id).IdTbl[0]);
			var parts = s.Parts[s.Parts.Count - 1];
			TortezaAvatarParts myParts = TortezaMenuData.GetAvatarPartsDataInId(parts.id);
			Assert.Equal(parts.avatarPartsId, myParts.AvatarPartsId);
			Assert.Equal(s.Master.avatarPartsList.Find(p => p.id == parts.avatarPartsId).name, myParts.Name);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void Options_SetOnTheOptionScreens_ComeBackAndAreReadAgainAfterARestart()
	{
		var offsets = new Vector3[30];
		offsets[3] = new Vector3(1f, 2f, 0f);
		TortezaMenuData.SetCommonOption(0.25f, 0.5f, 0.75f, 0.1f, false, true, 2);
		// Game option speed settings come back as note speeds: 2 gives 2.0f live and 1 gives 1.5f
		// rhythm.
		TortezaMenuData.SetGameOption(2, 1, 1, 0, 0, 0, 0, 0, 1, 0, 1, 1, 2, offsets, 0);

		Assert.Equal(0.25f, PlayerPrefs.GetFloat("OPTION_BGM_VOL"));
		Assert.Equal(2, PlayerPrefs.GetInt("OPTION_SPEED_LIVE"));
		// The first pass reads the objects still loaded; after ForgetLoadedOptions the second pass
		// must rebuild them from PlayerPrefs alone.
		for (int restart = 0; restart < 2; restart++) {
			TortezaCommonOption common = TortezaMenuData.GetCommonOption();
			Assert.Equal(new object[] { 0.25f, 0.5f, 0.75f, 0.1f, false, true, 2 },
				new object[] { common.BgmVol, common.MusicVol, common.SeVol, common.VoiceCol, common.NoticeFlg, common.StaminaFlg, common.BlogVal });
			solvario.CsyGameSettings game = TortezaMenuData.GetGameOption();
			Assert.Equal(2, TortezaMenuData.GetGameOptionIconSpeedLive());
			Assert.Equal(2.0f, game.NoteSpeedLive);
			Assert.Equal(1.5f, game.NoteSpeedRhythm);
			Assert.Equal(1, game.IconDesignLive);
			Assert.False(game.SkillActivationDisplayLive);
			Assert.True(game.SkillActivationDisplayRhythm);
			Assert.False(game.Chime);
			Assert.Equal(2, game.GUIPattern);
			Assert.True(game.CallDisplay);
			Assert.Equal(new Vector3(1f, 2f, 0f), game.ButtonOffsets[3]);
			ForgetLoadedOptions();
		}
	}

	[Fact]
	public void Dialog_OpenedAndItsSecondButtonClicked_ClosesWithTouchResultOne()
	{
		var cam = new GameObject("camera", typeof(Camera)) { tag = "MainCamera" };
		Camera camera = cam.GetComponent<Camera>();
		camera.orthographic = true;
		// Half the screen height as the orthographic size makes one world unit one pixel on both
		// axes, so a button at x=100 sits 100 pixels right of the screen's centre.
		camera.orthographicSize = Screen.height / 2f;		// one unit a pixel
		cam.transform.position = new Vector3(0f, 0f, -10f);
		var dialog = new GameObject("dialog").AddComponent<TortezaDialogManager>();
		dialog.m_dialog_obj = new GameObject("body");
		dialog.m_button_tbl = new[] { NewButton(-100f), NewButton(100f) };
		dialog.SetButtonType((int)TortezaDialogManager.eButtonType.horizontal);

		dialog.Open();
		// The dialog counts a hit only after a frame has passed since Open (see the ButtonHit
		// test).
		Engine.Frame();
		Assert.True(dialog.m_dialog_obj.activeSelf);
		// The click lands on the second button, at world x=100, whose result is C_NO.
		Input.SetMousePosition(new Vector3(Screen.width / 2f + 100f, Screen.height / 2f, 0f));
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		// The frames after release let the dialog close and hide its body.
		Engine.Run(3);

		Assert.True(dialog.IsClose());
		Assert.Equal(TortezaDialogManager.C_NO, dialog.GetTouchResult());
		Assert.False(dialog.m_dialog_obj.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CardList_GetCardSprite_LoadsTheCardImageFromTheHostThroughTheAssetLoader()
	{
		using (var host = new ImageHost()) {
			TortezaCardList list = NewCardList(100);

			// The first request returns null and starts the download; the sprite is only there
			// once GetEndLoad turns true.
			Assert.Null(list.GetCardSprite(0, true));
			Assert.False(list.GetEndLoad());
			Assert.True(Engine.RunUntil(() => list.GetEndLoad(), 300));

			Sprite sprite = list.GetCardSprite(0, true);
			Assert.NotNull(sprite);
			Assert.Equal(2, sprite.texture.width);
			Assert.Equal(new[] { "/qualanex_res/assetbundle/common/00001_half.jpg" }, host.Paths);
			// CheckUpdate reports a finished load once and then resets, so screens redraw a single
			// time.
			Assert.True(list.CheckUpdate());
			Assert.False(list.CheckUpdate());
		}
	}

	// --- rules ----------------------------------------------------------------------------------

	[Fact]
	public void Options_NothingSaved_StartAtFullVolumeWithNoticesOnAndNormalSpeed()
	{
		// Starts from an empty cache, so the defaults below are what is built from PlayerPrefs
		// when nothing has been saved.
		ForgetLoadedOptions();
		TortezaCommonOption common = TortezaMenuData.GetCommonOption();
		Assert.Equal(1f, common.BgmVol);
		Assert.True(common.NoticeFlg && common.StaminaFlg);
		Assert.Equal(1f, TortezaMenuData.GetGameOption().NoteSpeedLive);
		Assert.True(TortezaMenuData.GetGameOption().SkillActivationDisplayLive);
	}

	[Fact]
	public void Dialog_ButtonHit_CountsOnlyOnceOpenAndOnlyForTheButtonsShown()
	{
		var dialog = new GameObject("dialog").AddComponent<TortezaDialogManager>();
		dialog.SetButtonType((int)TortezaDialogManager.eButtonType.center);
		dialog.Open();
		// No frame has passed since Open, so the hit is ignored and the result stays -1.
		dialog.ButtonHit(0);							// still opening
		Assert.Equal(-1, dialog.GetTouchResult());
		Engine.Frame();
		// The center layout has a single button, so index 1 is out of range and ignored.
		dialog.ButtonHit(1);							// one button only
		Assert.Equal(-1, dialog.GetTouchResult());
		dialog.ButtonHit(0);
		Engine.Frame();
		Assert.True(dialog.IsClose());
		Assert.Equal(0, dialog.GetTouchResult());

		// A second Open resets the touch result to -1 and leaves the dialog open.
		dialog.Open();
		Assert.Equal(-1, dialog.GetTouchResult());
		Assert.True(dialog.IsOpen());
	}

	[Fact]
	public void CardList_Buffer_DropsTheLeastRecentlyUsedButKeptIdsAndNeverRetriesAMissingImage()
	{
		using (var host = new ImageHost("00009")) {
			TortezaCardList list = NewCardList(2);
			// Id 1 is card index 0 (image 00001), the one id the two-slot buffer must not drop.
			list.SetNotRemoveId(new[] { 1 });
			// Index 2 needs a slot: index 0 is kept by id, so index 1, the least recently used, is
			// dropped.
			for (int no = 0; no < 3; no++) {
				list.GetCardSprite(no);
				Assert.True(Engine.RunUntil(() => list.GetEndLoad(), 300));
			}
			Assert.NotNull(list.GetCardSprite(0));			// kept id
			Assert.NotNull(list.GetCardSprite(2));
			// A dropped sprite is rebuilt from the file saved on the first download; the count of
			// 3 requests shows that no fourth request was made.
			Assert.Null(list.GetCardSprite(1));				// dropped: read again from the saved file
			Assert.True(Engine.RunUntil(() => list.GetEndLoad(), 300));
			Assert.NotNull(list.GetCardSprite(1));
			Assert.Equal(3, host.Paths.Count);

			// Card 9's image is a 404. Asking again after the load has ended still gives null and
			// starts no load, so GetEndLoad stays true.
			Assert.Null(list.GetIdToSprite(9));
			Assert.True(Engine.RunUntil(() => list.GetEndLoad(), 300));
			Assert.Null(list.GetIdToSprite(9));
			Assert.True(list.GetEndLoad());
		}
	}

	[Fact]
	public void Cards_StoredByUserCardId_AreUpdatedInPlaceWithTheMasterLevelStatsAndSold()
	{
		TortezaMenuData.ValInit();
		var master = new Card { id = 7, name = "Seven",
			cardLvList = new List<CardLv> { new CardLv { lv = 1, attack = 10, sellPoint = 100 }, new CardLv { lv = 2, attack = 15, sellPoint = 150 } },
			cardGetOverLvList = new List<CardGetOverLv> { new CardGetOverLv { getOverLv = 0, maxLv = 30 }, new CardGetOverLv { getOverLv = 1, maxLv = 35 } } };
		TortezaMenuData.SetCardMasterList(new List<Card> { master });
		TortezaMenuData.UserCardList = new List<UserCard> {
			new UserCard { id = 1001, cardId = 7, lv = 1 }, new UserCard { id = 1002, cardId = 7, lv = 2, getOverLv = 1 } };

		// Power and MaxLv come from the master's rows for the card's lv 2 (attack 15) and
		// getOverLv 1 (maxLv 35).
		Assert.Equal(15, TortezaMenuData.GetCardInId(1002).Power);
		Assert.Equal(35, TortezaMenuData.GetCardInId(1002).MaxLv);
		Assert.Equal("Seven", TortezaMenuData.GetCardInId(1001).Name);
		// The table number is the card's position in UserCardList: 1002 is second, so 1.
		Assert.Equal(1, TortezaMenuData.GetCardIdToNo(1002));
		Assert.Null(TortezaMenuData.GetCardInId(999));
		// An existing id replaces its entry in place: the count stays 2 and card 1001 now has lv
		// 2's attack.
		TortezaMenuData.AddCard(new UserCard { id = 1001, cardId = 7, lv = 2 });
		Assert.Equal(2, TortezaMenuData.GetCardCnt());
		Assert.Equal(15, TortezaMenuData.GetCardInId(1001).Power);

		TortezaMenuData.SetDestCardTbl(new[] { 0, 1 });
		// Both cards are now lv 2, each sellPoint 150, so the total is 300.
		Assert.Equal(300, TortezaMenuData.GetTotalDestPay());
		TortezaMenuData.DeleteTrashCardIdTbl();
		Assert.Equal(0, TortezaMenuData.GetCardCnt());
		Assert.Empty(TortezaMenuData.UserCardList);
	}

	[Fact]
	public void Decks_StoredByDeckNo_AreFoundByIndexOrIdAndTheLeaderGivesTheColour()
	{
		TortezaMenuData.ValInit();
		TortezaMenuData.SetAvatarMemberList(new List<AvatarMember> { new AvatarMember { id = 4, orderNo = 3 } });
		TortezaMenuData.SetAvatarMemberData(new UserAvatarMember { id = 71, avatarMemberId = 4 });
		// Decks are kept by deck no, index no - 1, so deck no 2 is set before deck no 1 and still
		// lands at index 1.
		TortezaMenuData.SetDeckDic(new UserDeck { id = 502, no = 2 });
		TortezaMenuData.SetDeckDic(new UserDeck { id = 501, no = 1, userAvatarMemberId = 71, userCardId2 = 1002,
			headUserAvatarParts = new UserAvatarParts { skillLv = 3 } });

		Assert.Equal(501, TortezaMenuData.GetDeckDic(0).ID);
		Assert.Equal(1002, TortezaMenuData.GetDeckDic(0).IdTbl[1]);
		// HeadLv is the skillLv of the deck's head parts.
		Assert.Equal(3, TortezaMenuData.GetDeckDic(0).HeadLv);
		Assert.Equal(2, TortezaMenuData.GetDeckDic(502L).DeckNo);
		// Deck no 1's leader, user member 71, is master member 4 with orderNo 3 and gives colour
		// 2; deck no 2 has no leader and gives 0.
		Assert.Equal(2, TortezaMenuData.GetDeckLeaderColorNo(1));
		Assert.Equal(0, TortezaMenuData.GetDeckLeaderColorNo(2));
		// A deck with a no already present replaces that entry, so index 0 becomes 503.
		TortezaMenuData.SetDeckDic(new UserDeck { id = 503, no = 1 });
		Assert.Equal(503, TortezaMenuData.GetDeckDic(0).ID);
		// Only nos 1 and 2 exist, so index 2 has nothing.
		Assert.Null(TortezaMenuData.GetDeckDic(2));
	}

	[Fact]
	public void AvatarParts_StoredByUserPartsId_AreSplitByPartWithTheMasterSkillText()
	{
		TortezaMenuData.ValInit();
		var effect = new AvatarPartsSkillEffect { summary = "Score +{value1}%", avatarPartsSkillEffectLvList = new List<AvatarPartsSkillEffectLv> {
			new AvatarPartsSkillEffectLv { lv = 1, value1 = 5 }, new AvatarPartsSkillEffectLv { lv = 2, value1 = 8 } } };
		TortezaMenuData.SetAvatarPartsMasterList(new List<AvatarParts> {
			new AvatarParts { id = 11, part = AvatarParts.PART_HEAD, orderNo = 2, name = "Cap", avatarPartsSkillEffect = effect },
			new AvatarParts { id = 12, part = AvatarParts.PART_BODY, name = "Coat" },
			new AvatarParts { id = 13, part = AvatarParts.PART_HEAD, orderNo = 1 } });
		TortezaMenuData.UserAvatarPartsList = new List<UserAvatarParts> {
			new UserAvatarParts { id = 901, avatarPartsId = 11, skillLv = 2 }, new UserAvatarParts { id = 902, avatarPartsId = 12 },
			new UserAvatarParts { id = 903, avatarPartsId = 11 } };

		// The head and body tables hold positions in UserAvatarParts: 901 and 903 are heads at 0
		// and 2, and 902 is the body at 1.
		Assert.Equal(new[] { 0, 2 }, TortezaMenuData.GetAvatarPartsHeadTbl());
		Assert.Equal(new[] { 1 }, TortezaMenuData.GetAvatarPartsBodyTbl());
		Assert.Empty(TortezaMenuData.GetAvatarPartsBgTbl());
		// The picture book lists master head ids by orderNo: 13 (orderNo 1) before 11 (orderNo 2).
		Assert.Equal(new[] { 13, 11 }, TortezaMenuData.GetPictureAvatarPartsHeadTbl());
		Assert.Equal("Coat", TortezaMenuData.GetAvatarPartsDataInId(902).Name);
		// Master part 11's effect has two level rows, and its max level is 2.
		Assert.Equal(2, TortezaMenuData.GetAvatarPartsDataInId(901).SkillMaxLv);
		// {value1} is replaced by level 2's value1, 8.
		Assert.Equal("Score +8%", TortezaMenuData.GetAvatarPartsSkillSummary(11, 2));
		Assert.Null(TortezaMenuData.GetAvatarPartsDataInId(1));
	}

	[Fact]
	public void Gauges_RankExpRunsFromThePreviousRankAndStaminaIsClamped()
	{
		TortezaMenuData.SetPlayerLvList(new List<PlayerLv> { new PlayerLv { lv = 1, nextEx = 100 }, new PlayerLv { lv = 2, nextEx = 300 } });
		// Rank 1 runs from 0 to nextEx 100, so 50 exp is 0.5.
		Assert.Equal(0.5f, TortezaMenuData.GetLvExpGagePar(1, 50f));
		// Rank 2 runs from rank 1's 100 to 300, so 200 exp is (200-100)/(300-100) = 0.5.
		Assert.Equal(0.5f, TortezaMenuData.GetLvExpGagePar(2, 200f));
		// Rank 3 has no row, so the gauge is 0.
		Assert.Equal(0f, TortezaMenuData.GetLvExpGagePar(3, 500f));

		// A max of 0 gives 0 rather than a division by zero.
		TortezaMenuData.SetStaminaMax(0);
		Assert.Equal(0f, TortezaMenuData.GetStaminaGagePar());
		TortezaMenuData.SetStaminaMax(20);
		TortezaMenuData.SetStaminaNow(5);
		Assert.Equal(0.25f, TortezaMenuData.GetStaminaGagePar());
		// 30 of 20 is clamped to 1.
		TortezaMenuData.SetStaminaNow(30);
		Assert.Equal(1f, TortezaMenuData.GetStaminaGagePar());
	}

	[Fact]
	public void BingoSheets_AreForgottenWhenAnotherBingoEventIsChosen()
	{
		TortezaMenuData.SetBingoId(1);
		TortezaMenuData.SetBingoSheetData(3, true);
		// Choosing the same bingo id again keeps the sheets; only a different id clears them.
		TortezaMenuData.SetBingoId(1);
		Assert.True(TortezaMenuData.GetBingoSheetData(3));
		TortezaMenuData.SetBingoId(2);
		Assert.False(TortezaMenuData.GetBingoSheetData(3));
	}
}
