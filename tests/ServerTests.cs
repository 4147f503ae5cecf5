extern alias server;
using System;
using System.Collections.Generic;
using System.Reflection;
using qualanex.entity;
using qualanex.response;
using UnityEngine;
using Xunit;
using GameServer = server::GameServerStandIn.GameServer;
using SrvState = server::GameServerStandIn.GameState;

// The server part: TortezaServerConnect over the Lorvaria*Client classes and util.HttpJson, against the
// server stand-in started in-process on a free loopback port.
public class ServerTests : GameTest
{
	/// <summary>
	/// Set by Start and read by every helper; it stays null if a test ends before Start finishes,
	/// which is why Dispose uses ?.
	/// </summary>
	GameServer m_server;
	/// <summary>
	/// Created by Start; each request in the tests goes through this component, and its result
	/// getters report the answer.
	/// </summary>
	TortezaServerConnect m_connect;

	// --- helpers --------------------------------------------------------------------------------

	// Starts the server stand-in and a GameObject carrying the connection (login reads the push token).
	SrvState Start()
	{
		// The constructor gets 0, and Start returns a GameServer that is kept so its Url, State
		// and RequestLog can be read later.
		m_server = new GameServer(0).Start();
		LorvariaHttp.SetHostForwardUrl(m_server.Url);
		var go = new GameObject("connect");
		// Kept in the static menu data, where login reads it, so it has to exist before the
		// connection component makes its first call.
		TortezaMenuData.RemoteNotificationScript = go.AddComponent<kyRemoteNotificationScript>();
		m_connect = go.AddComponent<TortezaServerConnect>();
		// The same state object the server answers from: tests change it to steer the answers and
		// read it to check what requests changed.
		return m_server.State;
	}

	// Makes a request through the connection and runs frames until it has answered: 1 ok, 0 fail.
	int Call(Action request)
	{
		// This only starts the exchange; the answer arrives over later frames.
		request();
		// -1 means still waiting; if no answer comes within the RunUntil limit of 3000, the assert
		// fails the test instead of going on with a pending result.
		Assert.True(Engine.RunUntil(() => m_connect.GetResponseResult() != -1, 3000));
		return m_connect.GetResponseResult();
	}

	/// <summary>
	/// For requests that must succeed; a 0 result fails the equality check here.
	/// </summary>
	void Ok(Action request) { Assert.Equal(1, Call(request)); }

	int Login(long userId, string pass)
	{
		// The connection logs in with the id and password stored in PlayerPrefs, so they are
		// written there first; the id is cast to int because PlayerPrefs stores it with SetInt.
		PlayerPrefs.SetInt(CConstant.PARAM_USER_ID, (int)userId);
		PlayerPrefs.SetString(CConstant.PARAM_PASSWORD, pass);
		// Refused logins also return 0, for example a new user or maintenance, so callers check
		// TortezaMenuData.UserAuthResult to tell them apart.
		return Call(m_connect.LoginResponse);
	}

	// Starts the server and logs its user in with the master lists, as the title screen does.
	SrvState LoggedIn()
	{
		var s = Start();
		// The credentials come from the server's own user, so this login is accepted.
		Assert.Equal(1, Login(s.User.id, s.User.password));
		// The master lists load after the login answer, so a second wait is needed before tests
		// use card, member or deck data.
		Assert.True(Engine.RunUntil(() => m_connect.GetRequestMasterResponse(), 3000));
		return s;
	}

	/// <summary>
	/// The count stays the same when the masters come from the local cache, which the cache test
	/// relies on.
	/// </summary>
	int MasterRequests() { return m_server.RequestLog.FindAll(p => p == "/qualanex/login/master").Count; }

	/// <summary>
	/// Reads private static fields: the review answer, which has no getter, and a flag in the
	/// purchase class.
	/// </summary>
	static FieldInfo Static(Type t, string name) { return t.GetField(name, BindingFlags.NonPublic | BindingFlags.Static); }

	// A response the menu data keeps but no screen reads back.
	static T Kept<T>(string field) { return (T)Static(typeof(TortezaMenuData), field).GetValue(null); }

	public override void Dispose()
	{
		// Stops the server before the base cleanup; m_server is null if Start never completed.
		m_server?.Stop();
		base.Dispose();
	}

	// --- jobs -----------------------------------------------------------------------------------

	[Fact]
	public void Login_NewUser_GoesToSetupThenRegistersAndLogsIn()
	{
		// With Registered false, the server treats this login as a new user, so the call returns 0
		// while the auth result is AUTH_OK_NEWGAME.
		var s = Start();
		s.Registered = false;
		Assert.Equal(0, Login(0, ""));
		Assert.Equal(LoginResponse.AUTH_OK_NEWGAME, TortezaMenuData.UserAuthResult);

		// The setup values are staged in the menu data, and SetupResponse sends them all in one
		// request.
		TortezaMenuData.SetInitName("Aoi");
		TortezaMenuData.SetInitBirthday("2001", "2", "3");
		TortezaMenuData.SetInitHomeCity(13);
		TortezaMenuData.SetInitOshiMemberList(new[] { 3, 5 }, 2);
		Ok(m_connect.SetupResponse);
		// Setup writes the new id and the server's password into PlayerPrefs, so the next plain
		// LoginResponse call logs in without the Login helper.
		Assert.Equal(1, PlayerPrefs.GetInt(CConstant.PARAM_USER_ID));
		Assert.Equal(s.User.password, PlayerPrefs.GetString(CConstant.PARAM_PASSWORD));
		Assert.Equal(("Aoi", new DateTime(2001, 2, 3), 13), (s.User.name, s.User.birthday, s.User.homeCity));
		// Follows the selected deck to its avatar member: 3, the first entry of the list passed to
		// SetInitOshiMemberList, becomes the deck's avatar.
		Assert.Equal(3, s.MemberById(s.DeckById(s.User.selectUserDeckId).userAvatarMemberId).avatarMemberId);

		Ok(m_connect.LoginResponse);
		Assert.Equal(LoginResponse.AUTH_OK_LOGIN, TortezaMenuData.UserAuthResult);
		Assert.Equal("Aoi", TortezaMenuData.GetUser().Name);
		// Engine.Exceptions must be empty, so nothing threw during the frames run.
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// The first login fetches 12 master lists with one request each. After the card master is
	/// cleared and the user logs in again, the list is full once more while the request count stays
	/// at 12, so the second load uses the local cache.
	/// </summary>
	[Fact]
	public void Login_ExistingUser_FetchesTheTwelveMastersOnceThenLoadsThemFromTheLocalCache()
	{
		var s = LoggedIn();
		Assert.Equal(12, m_connect.GetRequestMasterNo);
		Assert.Equal(12, MasterRequests());
		Assert.Equal((s.User.id, s.User.coin), (TortezaMenuData.GetUser().ID, TortezaMenuData.GetCoin()));
		Assert.Equal(s.Cards.Count, TortezaMenuData.GetCardCnt());
		Assert.Equal(s.CardMaster(7).name, TortezaMenuData.GetCardInId(7).Name);
		// Deck numbers on the client count from 1.
		Assert.Equal(1, TortezaMenuData.UseDeckNo);

		TortezaMenuData.SetCardMasterList(new List<Card>());
		Ok(m_connect.LoginResponse);
		Assert.True(Engine.RunUntil(() => m_connect.GetRequestMasterResponse(), 3000));
		Assert.Equal(12, m_connect.GetRequestMasterNo);
		Assert.Equal(12, MasterRequests());
		Assert.Equal(s.Master.cardList.Count, TortezaMenuData.GetCardMasterList().Count);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Setup_ChangeUserDataWordCheckAndRestart_ReachTheServer()
	{
		var s = LoggedIn();
		TortezaMenuData.SetInitName("Renamed");
		// The name staged with SetInitName is sent and updated on both the server and the client.
		Ok(m_connect.ChangeUserDataResponse);
		Assert.Equal("Renamed", s.User.name);
		Assert.Equal("Renamed", TortezaMenuData.GetUser().Name);

		s.NgWords.Add("bad");
		// A word containing a listed NG word answers 0, while a clean word answers 1.
		Assert.Equal(1, Call(() => m_connect.WordCheckResponse("fine")));
		Assert.Equal(0, Call(() => m_connect.WordCheckResponse("a bad word")));

		// The stored user id is cleared so the restart has to find the user through the migration
		// id and password; afterwards the id is stored again as 1.
		PlayerPrefs.SetInt(CConstant.PARAM_USER_ID, 0);
		TortezaMenuData.SetMigrationId(s.User.userCode);
		TortezaMenuData.SetMigrationPass(s.User.password);
		Ok(m_connect.RestartResponse);
		Assert.Equal(1, PlayerPrefs.GetInt(CConstant.PARAM_USER_ID));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Home_List_KeepsTheEventsInformationAndPresentCount()
	{
		var s = LoggedIn();
		Ok(m_connect.HomeResponse);
		HomeResponse home = TortezaMenuData.GetHomeResponse();
		// The home answer is kept whole; its present count matches the server's boxes.
		Assert.Equal((1, 1, s.Boxes.Count), (home.eventList.Count, home.informationList.Count, home.userBoxCount));
	}

	[Fact]
	public void Item_UseStaminaDrink_RestoresStaminaAndCountsTheItems()
	{
		var s = LoggedIn();
		s.User.cp = 10;
		// The drink is found by item id, but its row id is what SetLongParam passes to
		// ItemUseResponse.
		var drink = s.Items.Find(i => i.itemId == SrvState.ITEM_CP_RECOVER);
		TortezaMenuData.SetLongParam(drink.id);
		Ok(m_connect.ItemUseResponse);
		// Using one drink refills stamina from 10 to maxCp and leaves 1 drink, with the same
		// quantity copied into the client's item list.
		Assert.Equal((s.User.maxCp, 1), (s.User.cp, drink.quantity));
		Assert.Equal(s.User.maxCp, TortezaMenuData.GetStaminaNow());
		Assert.Equal(1, TortezaMenuData.UserItemList.Find(i => i.id == drink.id).quantity);

		// Select slot 0 names the item whose total ItemTotalResponse asks for.
		TortezaMenuData.SetSelectParam(0, SrvState.ITEM_TICKET);
		Ok(m_connect.ItemTotalResponse);
		Assert.Equal(s.ItemQuantity(SrvState.ITEM_TICKET), TortezaMenuData.GetItemResponse().targetItemQuantity);
	}

	[Fact]
	public void Deck_SetAndRename_ChangeTheDecksOnTheServer()
	{
		var s = LoggedIn();
		// GetDeckDic counts from 0 while UseDeckNo counts from 1: dictionary entry 1 and deck
		// number 2 both mean server deck 102, and entry 2 means deck 103, as the asserts below
		// show.
		TortezaMenuData.GetDeckDic(1).IdTbl[0] = 7;
		TortezaMenuData.UseDeckNo = 2;
		Ok(m_connect.DeckResponse);
		Assert.Equal((7L, 102L), (s.DeckById(102).userCardId1, s.User.selectUserDeckId));
		Assert.Equal(2, TortezaMenuData.UseDeckNo);

		TortezaMenuData.SetSelectParam(10, 2);
		TortezaMenuData.GetDeckDic(2).Name = "Live set";
		Ok(m_connect.DeckNameResponse);
		Assert.Equal("Live set", s.DeckById(103).name);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Friend_ListSearchOfferAcceptRemove_ChangeTheFriendships()
	{
		// Others[0] starts as a friend, Others[1] has an offer pending, and Others[2] is not
		// linked yet; each step below changes one of them.
		var s = LoggedIn();
		Ok(m_connect.FriendFriendListResponse);
		Assert.Single(TortezaMenuData.GetFriendList());
		Ok(m_connect.FriendListResponse);
		Assert.Equal(2, TortezaMenuData.GetFriendAllList().Length);

		// The search looks up a user by friend code and keeps the result as the user meta.
		TortezaMenuData.SetStringParam(s.Others[2].friendCode);
		Ok(m_connect.FriendSearchResponse);
		Assert.Equal(s.Others[2].id, TortezaMenuData.GetUserMeta().ID);

		TortezaMenuData.SetLongParam(s.Others[2].id);
		Ok(m_connect.FriendOfferResponse);
		Assert.Equal(0, m_connect.GetResponseExtResult());
		Assert.Equal(server::qualanex.entity.UserFriend.FRIEND_STATE_OFFER, s.Friends.Find(f => f.targetUserId == s.Others[2].id).friendState);

		var offer = s.Friends.Find(f => f.targetUserId == s.Others[1].id);
		TortezaMenuData.SetLongParam(offer.id);
		TortezaMenuData.SetBoolParam(true);
		Ok(m_connect.FriendAcceptResponse);
		Assert.Equal(server::qualanex.entity.UserFriend.FRIEND_STATE_FRIEND, offer.friendState);

		var friend = s.Friends.Find(f => f.targetUserId == s.Others[0].id);
		TortezaMenuData.SetLongParam(friend.id);
		Ok(m_connect.FriendRemoveResponse);
		// After the removal, the client's friend count is taken from the answer and matches the
		// server's.
		Assert.DoesNotContain(friend, s.Friends);
		Assert.Equal(s.User.friendCount, TortezaMenuData.GetUser().FriendCount);
	}

	[Fact]
	public void Avatar_FavouriteMembers_AreSentAndLogged()
	{
		var s = LoggedIn();
		// Member 1 is already a favourite, so marking member 4 logs the array [1,4] as the
		// favourites after the change.
		TortezaMenuData.GetAvatarMemberDataMemberId(4).Favorite = true;
		Ok(m_connect.FavoriteMemberListResponse);
		Assert.True(s.Members.Find(m => m.avatarMemberId == 4).favorite);
		Assert.Equal("[1,4]", s.FavoriteHistory[0].afterAvatarMemberArray);
	}

	[Fact]
	public void Card_AlbumComposeAndSell_UpdateBothSides()
	{
		var s = LoggedIn();
		Ok(m_connect.AlbumResponse);
		bool[] album = TortezaMenuData.GetCardAlbum();
		Assert.True(album[6]);
		Assert.False(album[10]);

		int point = s.User.point;
		// The detail card is set by its client number, converted from server id 7, and select slot
		// 0 holds the points to spend: 500 points take the card to level 5 and cost exactly 500.
		TortezaMenuData.SetDetailCardId(TortezaMenuData.GetCardIdToNo(7));
		TortezaMenuData.SetSelectParam(0, 500);
		Ok(m_connect.CompExpResponse);
		Assert.Equal((5, point - 500), (s.CardById(7).lv, s.User.point));
		Assert.Equal(5, TortezaMenuData.GetCardInId(7).Lv);

		// Sell takes a table of client card numbers; afterwards card 8 is gone on both sides, and
		// the client's point total from GetSyachihokon equals the server's.
		TortezaMenuData.SetDestCardTbl(new[] { TortezaMenuData.GetCardIdToNo(8) });
		Ok(m_connect.SellResponse);
		Assert.Null(s.CardById(8));
		Assert.Null(TortezaMenuData.GetCardInId(8));
		Assert.Equal(s.User.point, TortezaMenuData.GetSyachihokon());
	}

	[Fact]
	public void Gacha_ListThenBuyWithCoins_PaysAHundredForOneCard()
	{
		var s = LoggedIn();
		Ok(() => m_connect.GachaListResponce());
		Assert.Equal(s.Gachas.Count, TortezaMenuData.GetGachaList().Count);

		int coin = s.User.coin, cards = s.Cards.Count;
		// One pull costs 100 coins and adds exactly one card at the end of the server's list, and
		// GachaAddCardId holds that card's id.
		Ok(() => m_connect.BuyGachaResponse(0, 1, 1));
		Assert.Equal((coin - 100, cards + 1), (s.User.coin, s.Cards.Count));
		Assert.Equal(coin - 100, TortezaMenuData.GetCoin());
		Assert.Equal(s.Cards[cards].id, TortezaMenuData.GachaAddCardId);
		Assert.NotNull(TortezaMenuData.GetCardInId(TortezaMenuData.GachaAddCardId));
	}

	[Fact]
	public void Shop_ListsAndBuy_SpendGoldOnTheMovieAndTheCardBox()
	{
		var s = LoggedIn();
		Ok(m_connect.ShopListResponse);
		Assert.Equal(4, TortezaMenuData.GetShopList().Count);		// the three movies and the tutorial's movie
		Ok(m_connect.ShopPurchaseListResponse);
		Assert.Equal(6, TortezaMenuData.GetShopPurchaseList().Count);

		// GetKoban returns the client's copy of the server's gold.
		int gold = s.User.gold;
		TortezaMenuData.SetSelectParam(0, 3);
		TortezaMenuData.SetSelectParam(1, 3);
		TortezaMenuData.SetStringParam("movie3");
		// Buying movie 3 costs 3 gold.
		Ok(m_connect.ShopBuyResponse);
		Assert.True(s.Movies.Exists(m => m.movieId == 3));
		Assert.Equal(gold - 3, TortezaMenuData.GetKoban());

		int max = s.User.maxCardSize;
		// ShopResponse(0) buys card space: 5 more slots for 1 more gold, so 4 gold is spent in
		// total.
		Ok(() => m_connect.ShopResponse(0));
		Assert.Equal((max + 5, gold - 4), (TortezaMenuData.GetCardMax(), TortezaMenuData.GetKoban()));
	}

	[Fact]
	public void PresentBox_ListOpenAndOpenAll_EmptyTheBox()
	{
		var s = LoggedIn();
		Ok(m_connect.UserBoxListResponse);
		Assert.Equal(s.Boxes.Count, TortezaMenuData.GetUserBoxResponse().userBoxList.Count);

		int coin = s.User.coin;
		// The 1000-coin box is opened alone first; open-all then empties the rest, which holds
		// exactly one card, so the card count rises by 1.
		var coins = s.Boxes.Find(b => b.coin == 1000);
		TortezaMenuData.SetLongParam(coins.id);
		Ok(m_connect.UserBoxOpenResponse);
		Assert.Equal(coin + 1000, TortezaMenuData.GetCoin());

		int cards = TortezaMenuData.GetCardCnt();
		Ok(m_connect.UserBoxAllOpenResponse);
		Assert.Empty(s.Boxes);
		Assert.Empty(TortezaMenuData.GetUserBoxResponse().userBoxList);
		Assert.Equal(cards + 1, TortezaMenuData.GetCardCnt());
	}

	[Fact]
	public void GiftCode_Input_PostsAPresentOnceOnly()
	{
		var s = LoggedIn();
		int boxes = s.Boxes.Count;
		TortezaMenuData.SetStringParam("WELCOME2015");
		Ok(m_connect.GiftCodeInputResponse);
		// The code adds one present at the end of the box list, holding 500 coins.
		Assert.Equal(boxes + 1, s.Boxes.Count);
		Assert.Equal(500, s.Boxes[boxes].coin);

		// The same code works only once: the second call answers 0 with RESULT_USED and adds no
		// box.
		Assert.Equal(0, Call(m_connect.GiftCodeInputResponse));
		Assert.Equal(GiftCodeResponse.RESULT_USED, TortezaMenuData.GetGiftCodeResponse().result);
		Assert.Equal(boxes + 1, s.Boxes.Count);
	}

	[Fact]
	public void Area_ListsStartAndFinish_ClearTheMission()
	{
		var s = LoggedIn();
		Ok(m_connect.NormalAreaListResponse);
		Assert.Equal(1, TortezaMenuData.GetNormalAreaResponseList().areaList[0].id);
		Ok(m_connect.LiveAreaListResponse);
		Assert.Equal(2, TortezaMenuData.GetLiveAreaResponseList().areaList[0].id);
		Ok(() => m_connect.LiveAreaListResponse(1));
		Assert.Equal(1, TortezaMenuData.GetAreaMissionResponse().targetArea.missionList.Count);

		int cp = s.User.cp;
		// A partner from the normal area list is set as guest before starting, as the area start
		// reads it from the menu data.
		TortezaMenuData.GuestUserMeta = TortezaMenuData.GetNormalAreaResponseList().partnerList[0].userMeta;
		TortezaMenuData.SetSelectParam(0, 101);
		TortezaMenuData.SetSelectParam(1, 101);
		TortezaMenuData.SetSelectParam(2, 1);
		TortezaMenuData.SetSelectParam(6, 0);
		Ok(m_connect.AreaStartResponse);
		Assert.Equal(AreaResponse.START_RESULT_OK, TortezaMenuData.GetAreaResponse().startResult);
		Assert.True(TortezaMenuData.PlayKeyNo > 0);
		// Starting mission 101 costs 5 stamina and gives a play key above 0.
		Assert.Equal(cp - 5, s.User.cp);

		TortezaMenuData.SetSelectParam(0, (int)eAreaFinishType.CLEAR);
		TortezaMenuData.SetLongParam(900000);
		Ok(m_connect.AreaFinishClearResponse);
		Assert.True(TortezaMenuData.GetAreaResponseResult().missionFirstClear);
		Assert.Equal(1, s.UserMissions.Find(m => m.missionId == 101).clearCount);
		// Finishing with CLEAR counts the mission's first clear and removes the play record on the
		// server.
		Assert.Empty(s.Plays);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Achievement_ListAndSelectTrophy_SetsTheTitle()
	{
		var s = LoggedIn();
		Ok(m_connect.AchievementListResponse);
		Assert.Single(TortezaMenuData.GetUserAchievementList());
		TortezaMenuData.SetSelectParam(0, SrvState.ITEM_TROPHY_1);
		Ok(m_connect.AchievementSelectTrophyResponse);
		Assert.Equal(SrvState.ITEM_TROPHY_1, s.User.selectItemId);
		Assert.Equal(SrvState.ITEM_TROPHY_1, TortezaMenuData.GetUser().SelectAchievementId);
	}

	[Fact]
	public void Event_ListDetailBingoAndRanking_AreKept()
	{
		LoggedIn();
		Ok(m_connect.EventListResponse);
		Assert.Equal(1, TortezaMenuData.GetEventListResponse().eventList[0].id);
		TortezaMenuData.SetSelectParam(0, 1);
		Ok(() => m_connect.EventDetailResponse());
		// The detail of event 1 points at area 3, which holds the event's bingo.
		Assert.Equal(3, TortezaMenuData.GetEventDetailResponse().targetArea.id);
		Ok(() => m_connect.EventBingoListResponse(1));
		Assert.Equal(3, TortezaMenuData.GetEventBingoListResponse().targetArea.bingo.bingoLineList.Count);
		Ok(() => m_connect.EventRankingItemResponse(1, eEventRankingType.RANK));
		Assert.Equal(4, TortezaMenuData.GetEventRankingItemResponse().targetUserEventItemList.Count);
	}

	[Fact]
	public void Review_EntersOnceThenAnswersOverlap()
	{
		var s = LoggedIn();
		Ok(m_connect.ReviewResponse);
		// The review answer has no getter, so Kept reads the private field; the second entry is
		// answered as OVERLAP once the server has set ReviewDone.
		Assert.Equal(ReviewResponse.ENTRY_RESULT_OK, Kept<ReviewResponse>("m_review_response").entryResult);
		Assert.True(s.ReviewDone);
		Ok(m_connect.ReviewResponse);
		Assert.Equal(ReviewResponse.ENTRY_RESULT_OVERLAP, Kept<ReviewResponse>("m_review_response").entryResult);
	}

	[Fact]
	public void Inquiry_Ask_KeepsTheInquiryNumber()
	{
		var s = LoggedIn();
		// The first inquiry gets history id 1, and the server counts it.
		Ok(m_connect.InquityResponse);
		Assert.Equal(1, TortezaMenuData.GetInquiryResponse().historyInquiryId);
		Assert.Equal(1, s.InquiryCount);
	}

	// --- error paths ----------------------------------------------------------------------------

	[Fact]
	public void Transport_ServerGone_SetsTheFailFlag()
	{
		// Stopping the server right after Start makes the transport fail: the fail flag is set,
		// but unlike a bad answer body, no relogin is asked for.
		Start();
		m_server.Stop();
		Assert.Equal(0, Login(1, "x"));
		Assert.True(m_connect.GetFailFlg);
		Assert.False(m_connect.GetReloginFlg());
	}

	[Fact]
	public void Response_NotJson_AsksForARelogin()
	{
		LoggedIn();
		// SetRawResponse swaps the home list answer for a body that is not JSON; the client
		// answers 0 and asks for a relogin without throwing.
		m_server.SetRawResponse("/qualanex/home/list", "not json");
		Assert.Equal(0, Call(m_connect.HomeResponse));
		Assert.True(m_connect.GetReloginFlg());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Login_Refused_StopsAtMaintenanceOldVersionDisabledOrWrongPassword()
	{
		// Each cause of refusal is undone before the next, so only one is active at a time:
		// maintenance, a minimum Android version the client does not meet, a disabled user, then a
		// wrong password. Every login returns 0, and MaintenanceFlg is cleared again once
		// maintenance ends.
		var s = Start();
		s.Maintenance = true;
		Assert.Equal(0, Login(1, s.User.password));
		Assert.Equal((LoginResponse.AUTH_OK_MAINTENANCE, true), (TortezaMenuData.UserAuthResult, TortezaMenuData.MaintenanceFlg));

		s.Maintenance = false;
		s.MinAppVersionAndroid = "a9.0.0";
		Assert.Equal(0, Login(1, s.User.password));
		Assert.Equal((LoginResponse.AUTH_OK_APP_VER_INVALID, false), (TortezaMenuData.UserAuthResult, TortezaMenuData.MaintenanceFlg));

		s.MinAppVersionAndroid = "a1.0.0";
		s.User.enabled = false;
		Assert.Equal(0, Login(1, s.User.password));
		Assert.Equal(LoginResponse.AUTH_OK_DISABLED, TortezaMenuData.UserAuthResult);

		s.User.enabled = true;
		Assert.Equal(0, Login(1, "wrong"));
		Assert.Equal(LoginResponse.AUTH_NG_LOGIN, TortezaMenuData.UserAuthResult);
		Assert.False(m_connect.GetReloginFlg());
	}

	[Fact]
	public void Purchase_AnsweredUnpaid_CreditsNothing()
	{
		var s = LoggedIn();
		int gold = s.User.gold;
		// Reset so the new TortezaIAP sets itself up as it does on its first start.
		Static(typeof(TortezaIAP), "m_one_check_flg").SetValue(null, false);   // a new start of the app
		var iap = m_connect.gameObject.AddComponent<TortezaIAP>();
		iap.m_connect = m_connect;
		Engine.Run(2);   // logged in: its Update sets up the store and its purchase clients
		// A store purchase callback is fed in directly, and the client then posts the buy request
		// to the server.
		iap.PurchaseSucceedCallback(new BelvevexTransaction { productId = "koban_1006", transactionIdentifier = "order-1",
			transactionReceipt = "{}", jsonText = "{\"productId\":\"koban_1006\"}", jsonSignature = "sig" });
		Assert.True(Engine.RunUntil(() => m_server.RequestLog.Contains("/qualanex/androidPurchase/buy"), 3000));
		// Extra frames give the client time to send a consume request after the buy answer; none
		// must appear.
		Engine.Run(10);
		Assert.DoesNotContain("/qualanex/androidPurchase/consume", m_server.RequestLog);
		// The flow stays unfinished, and gold is unchanged on both sides, so nothing was credited.
		Assert.Equal(1, TortezaMenuData.FinishReqFlow);
		Assert.True(TortezaMenuData.NotFinishFlg);
		Assert.Equal((gold, gold), (s.User.gold, TortezaMenuData.GetKoban()));
		Assert.Empty(Engine.Exceptions);
	}
}
