// Stand-in for the game's server: one handler per /qualanex/... path of LorvariaHttp.
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using qualanex.entity;
using qualanex.response;
using qualanex.response.common;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		private const string PREFIX = "/qualanex/";

		private Answer Route( string path, Form f )
		{
			if ( path.StartsWith( RES_PREFIX, StringComparison.Ordinal ) )
			{
				// The resource files: GameServer.Res.cs.
				return Res( path.Substring( RES_PREFIX.Length ) );
			}
			if ( !path.StartsWith( PREFIX, StringComparison.Ordinal ) )
			{
				return new Answer { Status = 404, ContentType = "text/plain", Body = "not found" };
			}
			GameState s = State;
			switch ( path.Substring( PREFIX.Length ) )
			{
				case "login/index": return Login( f, false );
				case "login/resume": return Login( f, true );
				case "login/logout": return Ok( new LoginResponse { authResult = LoginResponse.AUTH_OK_LOGIN }, null );
				case "login/master": return Master( f );

				case "setup/regist": return SetupRegist( f );
				case "setup/changeUserData": return SetupChangeUserData( f );
				case "setup/restart": return SetupRestart( f );
				case "setup/allowPush": s.User.allowPush = f.Bool( "allow" ); return Ok( new SetupResponse { success = true }, My() );
				case "setup/wordCheck": return SetupWordCheck( f );
				case "setup/changeMemberPush": return SetupMemberPush( f );

				case "home/list": return HomeList();
				case "home/movieDownload": return HomeMovieDownload( f );
				case "home/loginBonusLimitedList": return Ok( new HomeResponse { success = true, nowDate = GameState.Now, loginBonusDataLimitedList = new List<LoginBonusData>() }, null );

				case "item/useItem": return ItemUse( f );
				case "item/userItemList": return ItemList( f );
				case "item/totalItemQuantity": return Ok( new ItemResponse { success = true, targetItemQuantity = s.ItemQuantity( f.Int( "itemId" ) ) }, null );

				case "deck/list": return Ok( new DeckResponse { success = true, userDeckList = s.DecksFilled() }, Decks() );
				case "deck/set": return DeckSet( f );
				case "deck/changeName": return DeckChangeName( f );

				case "friend/friendList": return Ok( new FriendResponse { success = true, userFriendList = s.Friends.FindAll( x => x.friendState == UserFriend.FRIEND_STATE_FRIEND ) }, FriendUpdate() );
				case "friend/list": return Ok( new FriendResponse { success = true, userFriendList = s.Friends }, FriendUpdate() );
				case "friend/search": return FriendSearch( f );
				case "friend/offer": return FriendOffer( f );
				case "friend/accept": return FriendAccept( f );
				case "friend/cancel": return FriendDrop( f, UserFriend.FRIEND_STATE_OFFER );
				case "friend/remove": return FriendDrop( f, -1 );
				case "friend/check": return FriendCheck( f );
				case "friend/invite": return FriendInvite( f );
				case "friend/historyFavoriteList": return Ok( new FriendResponse { success = true, historyAvatarMemberFavoriteList = s.FavoriteHistory.FindAll( h => h.userId == f.Long( "targetUserId" ) ) }, null );

				case "avatar/partsAlbum": return Ok( new AvatarResponse { success = true }, Parts() );
				case "avatar/favoriteMember": return AvatarFavorite( f );
				case "avatar/favoriteMemberList": return AvatarFavoriteList( f );
				case "avatar/historyFavoriteList": return Ok( new AvatarResponse { success = true, historyAvatarMemberFavoriteList = s.FavoriteHistory.FindAll( h => h.userId == s.User.id ) }, null );

				case "card/list": return Ok( new CardResponse { success = true }, Cards() );
				case "card/album": return Ok( new CardResponse { success = true, userLogCardList = s.LogCards }, null );
				case "card/comp": return CardComp( f );
				case "card/sell": return CardSell( f );
				case "card/favorite": return CardFavorite( f );

				case "gacha/list": return Ok( new GachaResponse { success = true, gachaList = s.Gachas, userGachaItemList = new List<UserGachaItem>() }, My() );
				case "gacha/buy": return GachaBuy( f );
				case "gacha/boxUserGachalist": return Ok( new GachaResponse { success = true, userGachaItemList = new List<UserGachaItem>() }, null );
				case "gacha/boxReset": return Ok( new GachaResponse { success = true, round = 1 }, null );

				case "shop/purchaseList": return Ok( new ShopResponse { success = true, purchaseList = s.Purchases, realMoney = s.RealMoneyThisMonth,
					stopedHistoryPfPurchaseList = new List<HistoryPfPurchase>(), rewardHistoryPfPurchaseList = new List<HistoryPfPurchase>() }, My() );
				case "shop/shopList": return Ok( new ShopResponse { success = true, shopList = s.Shops, userMovieList = s.Movies }, My() );
				case "shop/useGold": return ShopUseGold( f );
				case "shop/buy": return ShopBuy( f );

				case "userBox/list": return Ok( new UserBoxResponse { success = true, userBoxList = s.Boxes }, My() );
				case "userBox/open": return UserBoxOpen( f.Long( "userBoxId" ) );
				case "userBox/openAll": return UserBoxOpen( -1 );

				case "giftCode/list": return Ok( new GiftCodeResponse { success = true, giftCampaignList = s.GiftCampaigns }, null );
				case "giftCode/inputCode": return GiftCodeInput( f );
				case "giftCode/selectItem": return GiftCodeSelect( f );

				case "area/list": return AreaLists( a => true );
				case "area/normalAreaList": return AreaLists( a => a.type == Area.TYPE_NORMAL );
				case "area/liveAreaList": return AreaLists( a => a.type == Area.TYPE_LIVE );
				case "area/missionList": return AreaMissionList( f );
				case "area/start": return AreaStart( f );
				case "area/continueGame": return AreaContinue( f );
				case "area/finish": return AreaFinish( f );

				case "achievement/list": return Ok( new AchievementResponse { success = true, userAchievementList = s.UserAchievements }, null );
				case "achievement/selectTrophy": return AchievementSelect( f );

				case "event/list": return Ok( new EventResponse { success = true, eventList = OpenEvents() }, null );
				case "event/detailEvent": return EventDetail( f );
				case "event/bingoList": return EventBingo( f );
				case "event/challengeAccept": return EventChallenge( f );
				case "event/rankingItem": return EventRankingItem( f );
				case "event/rankingMusic": return EventRankingMusic( f );
				case "event/rankingAvatarMemberEx": return EventRankingMember( f );
				case "event/rankingTargetAvatarMemberEx": return EventRankingMember( f );

				case "review/entry": return ReviewEntry();
				case "polling": s.ChargeCp(); return Ok( new PollingResponse { success = true }, My() );
				case "inquiry/ask": return Ok( new InquiryResponse { success = true, historyInquiryId = ++s.InquiryCount }, null );

				// Purchases: the stand-in takes no money, so every receipt check answers unpaid.
				case "androidPurchase/buy":
				case "androidPurchase/consume":
					return Unpaid( new AndroidPurchaseResponse { success = false } );
				case "IOSPurchase/buy":
				case "IOSPurchase/finishPendingTransaction":
					return Unpaid( new IOSPurchaseResponse { success = false } );
			}
			return new Answer { Status = 404, ContentType = "text/plain", Body = "not found" };
		}

		// =====================================================================
		// envelope
		// =====================================================================
		private static Answer Ok<T>( T res, UpdateData update )
		{
			return Envelope( true, null, res, update );
		}

		/// <summary>A refusal the client reads: outer success false, the response object still there.</summary>
		private static Answer Refused<T>( T res, UpdateData update, string message )
		{
			return Envelope( false, message, res, update );
		}

		private static Answer Unpaid<T>( T res )
		{
			return Envelope( false, "unpaid: the stand-in server takes no payment", res, null );
		}

		private static Answer Envelope<T>( bool success, string message, T res, UpdateData update )
		{
			// updateData is always there: several handlers read it without a null check.
			WWWResponse<T> w = new WWWResponse<T> { success = success, message = message, resObject = res, updateData = update ?? new UpdateData() };
			return new Answer { Body = Json.Write( w ) };
		}

		private UpdateData My()
		{
			State.ChargeCp();
			return new UpdateData { myUser = State.User };
		}

		private UpdateData Cards()
		{
			UpdateData u = My();
			u.userCardList = State.Cards;
			return u;
		}

		private UpdateData Decks()
		{
			UpdateData u = My();
			u.userDeckList = State.DecksFilled();
			return u;
		}

		private UpdateData Parts()
		{
			UpdateData u = My();
			u.userAvatarPartsList = State.Parts;
			return u;
		}

		private UpdateData Items()
		{
			UpdateData u = My();
			u.userItemList = State.Items;
			return u;
		}

		/// <summary>Everything of the user, as login gives it.</summary>
		private UpdateData Full()
		{
			GameState s = State;
			UpdateData u = My();
			u.masterData = new MasterData { groupVersion = s.Master.groupVersion, masterResourceList = new List<MasterResource>( s.Master.masterResourceList ),
				avatarMemberList = s.Master.avatarMemberList };
			u.userCardList = s.Cards;
			u.userCardVoiceList = new List<UserCardVoice>();
			u.userAvatarMemberList = s.Members;
			u.userAvatarPartsList = s.Parts;
			u.userItemList = s.Items;
			u.userDeckList = s.DecksFilled();
			u.friendNotifyCount = s.User.friendReceiveOfferCount;
			return u;
		}

		// =====================================================================
		// login
		// =====================================================================
		private Answer Login( Form f, bool resume )
		{
			GameState s = State;
			LoginResponse res = new LoginResponse { configDataMap = new Dictionary<string, string>( s.Config ), forwardHost = null };
			long userId = f.Long( "userId" );
			string pass = f.Str( "pass", string.Empty );
			UpdateData update = new UpdateData();

			if ( s.Maintenance )
			{
				res.authResult = LoginResponse.AUTH_OK_MAINTENANCE;
			}
			else if ( !resume && !AppVersionAllowed( f.Str( "appVer", string.Empty ) ) )
			{
				res.authResult = LoginResponse.AUTH_OK_APP_VER_INVALID;
			}
			else if ( userId == 0 && !resume )
			{
				// No account on the device yet: the game goes to its first setup.
				res.authResult = LoginResponse.AUTH_OK_NEWGAME;
				update.masterData = new MasterData { groupVersion = s.Master.groupVersion,
					masterResourceList = new List<MasterResource>( s.Master.masterResourceList ), avatarMemberList = s.Master.avatarMemberList };
			}
			else if ( !s.Registered || userId != s.User.id || pass != s.User.password )
			{
				res.authResult = LoginResponse.AUTH_NG_LOGIN;
			}
			else if ( !s.User.enabled )
			{
				res.authResult = LoginResponse.AUTH_OK_DISABLED;
			}
			else
			{
				res.authResult = LoginResponse.AUTH_OK_LOGIN;
				LoginBonus( res );
				res.coopFriendCount = s.User.friendCount;
				res.coin = s.User.coin;
				res.loginBonusDataLimitedList = new List<LoginBonusData>();
				res.notificationLocalList = new List<NotificationLocal>();
				res.termOfService = string.Empty;
				res.review = !s.ReviewDone;
				update = Full();
			}
			Answer a = Envelope( true, null, res, update );
			if ( res.authResult == LoginResponse.AUTH_OK_LOGIN )
			{
				a.SetCookie = "JSESSIONID=" + Guid.NewGuid().ToString( "N" ) + "; Path=/qualanex";
			}
			return a;
		}

		private bool AppVersionAllowed( string appVer )
		{
			if ( appVer.Length < 2 ) return false;
			string min = appVer[0] == 'i' ? State.MinAppVersionIos : State.MinAppVersionAndroid;
			if ( string.IsNullOrEmpty( min ) || min.Length < 2 ) return true;
			if ( !Version.TryParse( appVer.Substring( 1 ), out Version have ) ) return false;
			if ( !Version.TryParse( min.Substring( 1 ), out Version need ) ) return true;
			return have >= need;
		}

		/// <summary>Once a day (from 5 o'clock) the login bonus goes to the present box.</summary>
		private void LoginBonus( LoginResponse res )
		{
			GameState s = State;
			DateTime now = GameState.Now;
			DateTime dayStart = now.Date.AddHours( 5 );
			if ( now < dayStart ) dayStart = dayStart.AddDays( -1 );
			if ( s.User.lastLoginBonusDate >= dayStart ) return;
			s.User.lastLoginBonusDate = now;
			Reward reward = new Reward { id = 1, coin = 100 };
			res.loginRewardContinue = reward;
			res.loginBonusContinue = 1;
			res.loginBonusTotal = 1;
			s.Boxes.Add( new UserBox { id = s.NextId(), type = UserBox.TYPE_LOGIN_REWARD_CONTINUE_BOX, keyName = "login", userId = s.User.id, postDate = now,
				coin = reward.coin, title = "Login bonus", text = reward.coin + " coins." } );
		}

		private Answer Master( Form f )
		{
			string name = f.Str( "masterName", string.Empty );
			int id = Array.IndexOf( GameState.MasterPaths, name );
			MasterData m = id > 0 ? State.MasterFor( id ) : null;
			if ( m == null )
			{
				return Refused<LoginResponse>( null, null, "no master " + name );
			}
			return Ok( new LoginResponse { authResult = LoginResponse.AUTH_OK_LOGIN }, new UpdateData { masterData = m } );
		}

		// =====================================================================
		// setup
		// =====================================================================
		private bool HasNgWord( string word )
		{
			if ( word == null ) return false;
			foreach ( string ng in State.NgWords )
			{
				if ( ng.Length > 0 && word.IndexOf( ng, StringComparison.OrdinalIgnoreCase ) >= 0 ) return true;
			}
			return false;
		}

		private static bool ParseBirthday( string text, out DateTime day )
		{
			string[] formats = { "yyyy/MM/dd", "yyyy/M/d", "yyyy-MM-dd", "yyyy-M-d", "yyyyMMdd", "yyyy/MM/dd HH:mm:ss", "MM/dd/yyyy HH:mm:ss" };
			return DateTime.TryParseExact( (text ?? string.Empty).Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out day );
		}

		private Answer SetupRegist( Form f )
		{
			GameState s = State;
			string name = f.Str( "userName", string.Empty ).Trim();
			if ( name.Length == 0 ) return Refused( new SetupResponse { success = false, noParam = true }, null, "no name" );
			if ( HasNgWord( name ) ) return Refused( new SetupResponse { success = false, ngword = true }, null, "ng word" );

			s.User.name = name;
			if ( ParseBirthday( f.Str( "birthday" ), out DateTime birthday ) ) s.User.birthday = birthday;
			s.User.homeCity = f.Int( "homeCity", s.User.homeCity );
			s.User.storyNo = 0;
			s.User.registDate = GameState.Now;
			List<long> members = f.Longs( "selectMemberIdList" );
			foreach ( UserAvatarMember m in s.Members ) m.favorite = members.Contains( m.avatarMemberId );
			int leader = f.Int( "leaderMemberId" );
			UserAvatarMember lead = s.Members.Find( m => m.avatarMemberId == leader );
			UserDeck first = s.Decks.Find( d => d.no == 1 );
			if ( lead != null && first != null )
			{
				first.userAvatarMemberId = lead.id;
				first.headUserAvatarPartsId = GameState.PartsId( leader, AvatarParts.PART_HEAD );
				first.bodyUserAvatarPartsId = GameState.PartsId( leader, AvatarParts.PART_BODY );
				first.goodsUserAvatarPartsId = GameState.PartsId( leader, AvatarParts.PART_GOODS );
				first.bgUserAvatarPartsId = GameState.PartsId( leader, AvatarParts.PART_BG );
				s.User.selectUserDeckId = first.id;
			}
			s.Registered = true;
			return Ok( new SetupResponse { success = true, userId = s.User.id, password = s.User.password, userCode = s.User.userCode, friendCode = s.User.friendCode }, null );
		}

		private Answer SetupChangeUserData( Form f )
		{
			GameState s = State;
			string name = f.Str( "userName", string.Empty ).Trim();
			if ( name.Length == 0 ) return Refused( new SetupResponse { success = false, noParam = true }, null, "no name" );
			if ( HasNgWord( name ) ) return Refused( new SetupResponse { success = false, ngword = true }, null, "ng word" );
			s.User.name = name;
			if ( ParseBirthday( f.Str( "birthday" ), out DateTime birthday ) ) s.User.birthday = birthday;
			s.User.homeCity = f.Int( "homeCity", s.User.homeCity );
			return Ok( new SetupResponse { success = true }, My() );
		}

		private Answer SetupRestart( Form f )
		{
			GameState s = State;
			if ( f.Str( "userCode", string.Empty ).Trim() != s.User.userCode || f.Str( "password", string.Empty ).Trim() != s.User.password )
			{
				return Refused( new SetupResponse { success = false, noParam = true }, null, "no such account" );
			}
			s.Registered = true;
			return Ok( new SetupResponse { success = true, userId = s.User.id, password = s.User.password, userCode = s.User.userCode, friendCode = s.User.friendCode }, null );
		}

		private Answer SetupWordCheck( Form f )
		{
			string word = f.Str( "word", string.Empty );
			if ( HasNgWord( word ) ) return Refused( new SetupResponse { success = false, ngword = true }, null, "ng word" );
			return Ok( new SetupResponse { success = true }, null );
		}

		private Answer SetupMemberPush( Form f )
		{
			int type = f.Int( "memberPushType" );
			if ( type < User.MEMBER_PUSH_TYPE_ALL || type > User.MEMBER_PUSH_TYPE_BLOCK ) return Refused( new SetupResponse { success = false, notMatchPush = true }, null, "bad push type" );
			State.User.memberPushType = type;
			return Ok( new SetupResponse { success = true }, My() );
		}

		// =====================================================================
		// home, items
		// =====================================================================
		private List<Event> OpenEvents()
		{
			DateTime now = GameState.Now;
			return State.Events.FindAll( e => e.enabled && e.startViewDate <= now && now < e.endViewDate );
		}

		private Answer HomeList()
		{
			GameState s = State;
			DateTime now = GameState.Now;
			UserEvent ue = s.UserEvents.Find( e => e.state == UserEvent.STATE_OCCUR );
			List<Information> infos = s.Informations.FindAll( i => i.enabled && i.startViewDate <= now && now < i.endViewDate );
			return Ok( new HomeResponse { success = true, eventList = OpenEvents(), userEventId = ue == null ? 0 : ue.id, informationList = infos,
				unreadInfoCount = infos.FindAll( i => i.newFlag ).Count, userBoxCount = s.Boxes.Count, userAchievementList = s.UserAchievements,
				nowDate = now, loginBonusDataLimitedList = new List<LoginBonusData>() }, My() );
		}

		private Answer HomeMovieDownload( Form f )
		{
			GameState s = State;
			int movieId = f.Int( "movieId" );
			UserMovie um = s.Movies.Find( m => m.movieId == movieId );
			if ( um == null ) return Refused( new HomeResponse { success = false, invalidData = true, nowDate = GameState.Now }, null, "movie not owned" );
			um.actionDate = GameState.Now;
			return Ok( new HomeResponse { success = true, nowDate = GameState.Now, historyMovieDownloadId = s.NextId() }, My() );
		}

		private Answer ItemUse( Form f )
		{
			GameState s = State;
			s.ChargeCp();
			if ( f.Has( "targetUserMovieId" ) )
			{
				UserMovie um = s.Movies.Find( m => m.id == f.Long( "targetUserMovieId" ) );
				UserItem ticket = s.Items.Find( i => i.itemId == GameState.ITEM_MOVIE_RECOVER );
				if ( um == null || ticket == null || ticket.quantity <= 0 )
				{
					return Refused( new ItemResponse { success = false, notRecover = true }, null, "cannot recover the movie" );
				}
				ticket.quantity--;
				um.actionDate = GameState.Now;
				return Ok( new ItemResponse { success = true, targetUserItemList = new List<UserItem> { ticket } }, Items() );
			}
			UserItem ui = s.Items.Find( i => i.id == f.Long( "useUserItemId" ) );
			Item item = ui == null ? null : s.ItemMaster( ui.itemId );
			if ( ui == null || item == null || ui.quantity <= 0 || item.itemType != Item.TYPE_RECOVER )
			{
				return Refused( new ItemResponse { success = false, notRecover = true }, null, "item cannot be used" );
			}
			if ( s.User.cp >= s.User.maxCp )
			{
				return Refused( new ItemResponse { success = false, maxCp = true }, null, "stamina is full" );
			}
			ui.quantity--;
			s.User.cp = s.User.maxCp;
			return Ok( new ItemResponse { success = true, targetUserItemList = new List<UserItem> { ui } }, Items() );
		}

		private Answer ItemList( Form f )
		{
			GameState s = State;
			List<UserItem> list = s.Items;
			if ( f.Has( "type" ) )
			{
				int type = f.Int( "type" );
				list = s.Items.FindAll( i => { Item m = s.ItemMaster( i.itemId ); return m != null && m.itemType == type; } );
			}
			return Ok( new ItemResponse { success = true, targetUserItemList = list }, null );
		}

		// =====================================================================
		// decks
		// =====================================================================
		private Answer DeckSet( Form f )
		{
			GameState s = State;
			JsonData list;
			try { list = JsonMapper.ToObject( f.Str( "userDeckListJson", "[]" ) ); }
			catch ( Exception ) { return Refused( new DeckResponse { success = false, noData = true }, null, "bad userDeckListJson" ); }
			if ( !list.IsArray ) return Refused( new DeckResponse { success = false, noData = true }, null, "bad userDeckListJson" );

			// Check every deck first, then apply (LitJson's ToJson also writes constants and nested objects: only the ids are read).
			List<KeyValuePair<UserDeck, JsonData>> changes = new List<KeyValuePair<UserDeck, JsonData>>();
			for ( int i = 0; i < list.Count; i++ )
			{
				JsonData d = list[i];
				if ( d == null || !d.IsObject ) continue;
				UserDeck deck = s.DeckById( Json.ToLong( Json.Get( d, "id" ) ) );
				if ( deck == null ) return Refused( new DeckResponse { success = false, noData = true }, null, "no deck" );
				if ( s.MemberById( Json.ToLong( Json.Get( d, "userAvatarMemberId" ) ) ) == null ) return Refused( new DeckResponse { success = false, noData = true }, null, "no member" );
				foreach ( string key in new[] { "headUserAvatarPartsId", "bodyUserAvatarPartsId", "goodsUserAvatarPartsId", "bgUserAvatarPartsId" } )
				{
					long pid = Json.ToLong( Json.Get( d, key ) );
					if ( pid != 0 && s.PartsById( pid ) == null ) return Refused( new DeckResponse { success = false, noData = true }, null, "no parts" );
				}
				for ( int c = 1; c <= 6; c++ )
				{
					long cid = Json.ToLong( Json.Get( d, "userCardId" + c ) );
					if ( cid > 0 && s.CardById( cid ) == null ) return Refused( new DeckResponse { success = false, noData = true }, null, "no card" );
				}
				changes.Add( new KeyValuePair<UserDeck, JsonData>( deck, d ) );
			}
			foreach ( KeyValuePair<UserDeck, JsonData> kv in changes )
			{
				UserDeck deck = kv.Key;
				JsonData d = kv.Value;
				JsonData name = Json.Get( d, "name" );
				if ( name != null && name.IsString && ((string)name).Trim().Length > 0 ) deck.name = ((string)name).Trim();
				deck.userAvatarMemberId = Json.ToLong( Json.Get( d, "userAvatarMemberId" ) );
				deck.headUserAvatarPartsId = Json.ToLong( Json.Get( d, "headUserAvatarPartsId" ) );
				deck.bodyUserAvatarPartsId = Json.ToLong( Json.Get( d, "bodyUserAvatarPartsId" ) );
				deck.goodsUserAvatarPartsId = Json.ToLong( Json.Get( d, "goodsUserAvatarPartsId" ) );
				deck.bgUserAvatarPartsId = Json.ToLong( Json.Get( d, "bgUserAvatarPartsId" ) );
				deck.userCardId1 = Json.ToLong( Json.Get( d, "userCardId1" ) );
				deck.userCardId2 = Json.ToLong( Json.Get( d, "userCardId2" ) );
				deck.userCardId3 = Json.ToLong( Json.Get( d, "userCardId3" ) );
				deck.userCardId4 = Json.ToLong( Json.Get( d, "userCardId4" ) );
				deck.userCardId5 = Json.ToLong( Json.Get( d, "userCardId5" ) );
				deck.userCardId6 = Json.ToLong( Json.Get( d, "userCardId6" ) );
			}
			UserDeck selected = s.Decks.Find( d => d.no == f.Int( "selectDeckNo", -1 ) );
			if ( selected != null ) s.User.selectUserDeckId = selected.id;
			return Ok( new DeckResponse { success = true, userDeckList = s.DecksFilled() }, Decks() );
		}

		private Answer DeckChangeName( Form f )
		{
			GameState s = State;
			UserDeck deck = s.DeckById( f.Long( "targetUserDeckId" ) );
			string name = f.Str( "name", string.Empty ).Trim();
			if ( deck == null || name.Length == 0 ) return Refused( new DeckResponse { success = false, noData = true }, null, "no deck" );
			if ( HasNgWord( name ) ) return Refused( new DeckResponse { success = false, ngword = true }, null, "ng word" );
			deck.name = name;
			return Ok( new DeckResponse { success = true, userDeckList = s.DecksFilled() }, Decks() );
		}

		// =====================================================================
		// friends
		// =====================================================================
		private UpdateData FriendUpdate()
		{
			State.CountFriends();
			UpdateData u = My();
			u.friendNotifyCount = State.User.friendReceiveOfferCount;
			return u;
		}

		private Answer FriendSearch( Form f )
		{
			GameState s = State;
			string code = f.Str( "friendCode", string.Empty ).Trim();
			if ( code == s.User.friendCode ) return Ok( new FriendResponse { success = true, myFriendCode = true }, null );
			UserMeta other = s.Others.Find( o => o.friendCode == code );
			if ( other == null ) return Ok( new FriendResponse { success = true, noUser = true }, null );
			UserFriend rel = s.Friends.Find( x => x.targetUserId == other.id );
			return Ok( new FriendResponse { success = true, userMeta = other, friendState = rel == null ? -1 : rel.friendState }, null );
		}

		private Answer FriendOffer( Form f )
		{
			GameState s = State;
			long target = f.Long( "targetUserId" );
			if ( target == s.User.id ) return Ok( new FriendResponse { success = false, myFriendCode = true }, null );
			UserMeta other = s.OtherById( target );
			if ( other == null ) return Ok( new FriendResponse { success = false, noUser = true }, null );
			UserFriend rel = s.Friends.Find( x => x.targetUserId == target );
			if ( rel != null ) return Ok( new FriendResponse { success = false, alreadyChangeState = true, friendState = rel.friendState }, null );
			if ( s.User.friendCount + s.User.friendOfferCount >= s.User.maxFriend + s.User.addFriendSize ) return Ok( new FriendResponse { success = false, maxFriendByFrom = true }, null );
			s.Friends.Add( new UserFriend { id = s.NextId(), fromUserId = s.User.id, targetUserId = target, targetUser = other,
				friendState = UserFriend.FRIEND_STATE_OFFER, offerDate = GameState.Now } );
			return Ok( new FriendResponse { success = true, friendState = UserFriend.FRIEND_STATE_OFFER }, FriendUpdate() );
		}

		private Answer FriendAccept( Form f )
		{
			GameState s = State;
			UserFriend rel = s.Friends.Find( x => x.id == f.Long( "userFriendId" ) );
			if ( rel == null ) return Ok( new FriendResponse { success = false, noUser = true }, null );
			if ( rel.friendState != UserFriend.FRIEND_STATE_RECIVE ) return Ok( new FriendResponse { success = false, alreadyChangeState = true, friendState = rel.friendState }, null );
			if ( f.Bool( "offerAccept" ) )
			{
				if ( s.User.friendCount >= s.User.maxFriend + s.User.addFriendSize ) return Ok( new FriendResponse { success = false, maxFriendByFrom = true }, null );
				rel.friendState = UserFriend.FRIEND_STATE_FRIEND;
				rel.answerDate = GameState.Now;
			}
			else
			{
				s.Friends.Remove( rel );
			}
			return Ok( new FriendResponse { success = true, friendState = rel.friendState }, FriendUpdate() );
		}

		/// <summary>friend/cancel (an own offer) and friend/remove (any relation, state -1).</summary>
		private Answer FriendDrop( Form f, int state )
		{
			GameState s = State;
			UserFriend rel = s.Friends.Find( x => x.id == f.Long( "userFriendId" ) );
			if ( rel == null ) return Ok( new FriendResponse { success = false, noUser = true }, null );
			if ( state >= 0 && rel.friendState != state ) return Ok( new FriendResponse { success = false, alreadyChangeState = true, friendState = rel.friendState }, null );
			s.Friends.Remove( rel );
			return Ok( new FriendResponse { success = true }, FriendUpdate() );
		}

		private Answer FriendCheck( Form f )
		{
			UserFriend rel = State.Friends.Find( x => x.id == f.Long( "userFriendId" ) );
			if ( rel == null ) return Ok( new FriendResponse { success = false, noUser = true }, null );
			rel.checkFriend = f.Bool( "checkFriend" );
			return Ok( new FriendResponse { success = true, friendState = rel.friendState }, null );
		}

		private Answer FriendInvite( Form f )
		{
			GameState s = State;
			string code = f.Str( "inviteCode", string.Empty ).Trim();
			if ( code == s.User.inviteCode ) return Ok( new FriendResponse { success = false, myFriendCode = true }, null );
			if ( s.User.invite ) return Ok( new FriendResponse { success = false, alreadyChangeState = true }, null );
			if ( s.Others.Find( o => o.inviteCode == code ) == null ) return Ok( new FriendResponse { success = false, noUser = true }, null );
			s.User.invite = true;
			return Ok( new FriendResponse { success = true }, My() );
		}

		// =====================================================================
		// avatar members
		// =====================================================================
		private void LogFavorites()
		{
			GameState s = State;
			List<string> ids = new List<string>();
			foreach ( UserAvatarMember m in s.Members ) if ( m.favorite ) ids.Add( m.avatarMemberId.ToString( CultureInfo.InvariantCulture ) );
			s.FavoriteHistory.Add( new HistoryAvatarMemberFavorite { id = s.NextId(), userId = s.User.id, userName = s.User.name,
				afterAvatarMemberArray = "[" + string.Join( ",", ids ) + "]", actionDate = GameState.Now } );
		}

		private UpdateData MembersUpdate()
		{
			UpdateData u = My();
			u.userAvatarMemberList = State.Members;
			return u;
		}

		private Answer AvatarFavorite( Form f )
		{
			UserAvatarMember m = State.MemberById( f.Long( "userAvatarMemberId" ) );
			if ( m == null ) return Refused( new AvatarResponse { success = false, noData = true }, null, "no member" );
			bool fav = f.Bool( "favorite" );
			if ( !fav && State.Members.FindAll( x => x.favorite && x.id != m.id ).Count == 0 )
			{
				return Refused( new AvatarResponse { success = false, notMatchFavorite = true }, null, "one favorite member is needed" );
			}
			m.favorite = fav;
			LogFavorites();
			return Ok( new AvatarResponse { success = true }, MembersUpdate() );
		}

		private Answer AvatarFavoriteList( Form f )
		{
			GameState s = State;
			JsonData list;
			try { list = JsonMapper.ToObject( f.Str( "userAvatarMemberListJson", "[]" ) ); }
			catch ( Exception ) { return Refused( new AvatarResponse { success = false, noData = true }, null, "bad userAvatarMemberListJson" ); }
			if ( !list.IsArray ) return Refused( new AvatarResponse { success = false, noData = true }, null, "bad userAvatarMemberListJson" );
			Dictionary<UserAvatarMember, bool> set = new Dictionary<UserAvatarMember, bool>();
			for ( int i = 0; i < list.Count; i++ )
			{
				UserAvatarMember m = s.MemberById( Json.ToLong( Json.Get( list[i], "id" ) ) );
				if ( m == null ) return Refused( new AvatarResponse { success = false, noData = true }, null, "no member" );
				JsonData fav = Json.Get( list[i], "favorite" );
				set[m] = fav != null && fav.IsBoolean && (bool)fav;
			}
			int after = 0;
			foreach ( UserAvatarMember m in s.Members ) if ( set.TryGetValue( m, out bool v ) ? v : m.favorite ) after++;
			if ( after == 0 ) return Refused( new AvatarResponse { success = false, notMatchFavorite = true }, null, "one favorite member is needed" );
			foreach ( KeyValuePair<UserAvatarMember, bool> kv in set ) kv.Key.favorite = kv.Value;
			LogFavorites();
			return Ok( new AvatarResponse { success = true }, MembersUpdate() );
		}

		// =====================================================================
		// cards
		// =====================================================================
		private const int COMP_EXP = 0;
		private const int COMP_GET_OVER = 1;
		private const int COMP_SKILL = 2;

		private Answer CardComp( Form f )
		{
			GameState s = State;
			UserCard target = s.CardById( f.Long( "targetUserCardId" ) );
			if ( target == null ) return Refused( new CardResponse { success = false, invalidTarget = true }, null, "no target card" );
			Card master = s.CardMaster( target.cardId );
			List<UserCard> materials = new List<UserCard>();
			foreach ( long id in f.Longs( "compMaterialUserCardIdList" ) )
			{
				UserCard m = s.CardById( id );
				if ( m == null || m.id == target.id || s.CardInDeck( m.id ) ) return Refused( new CardResponse { success = false, noMaterial = true }, null, "bad material" );
				if ( m.favorite ) return Refused( new CardResponse { success = false, notMatchFavorite = true }, null, "favorite material" );
				materials.Add( m );
			}
			int compType = f.Int( "compType", -1 );
			int pointCost = f.Int( "pointCost" );
			CardResponse res = new CardResponse { success = true, rate = 1.0 };
			int oldLv = target.lv;
			int oldSkill = target.skillLv;

			switch ( compType )
			{
				case COMP_EXP:
				{
					if ( pointCost <= 0 ) return Refused( new CardResponse { success = false, noPoint = true }, null, "no point" );
					if ( s.User.point < pointCost ) return Refused( new CardResponse { success = false, noPoint = true }, null, "not enough point" );
					if ( target.lv >= target.maxLv ) return Refused( new CardResponse { success = false, invalidTarget = true }, null, "level is max" );
					s.User.point -= pointCost;
					target.ex += pointCost;
					target.totalEx += pointCost;
					res.plusEx = pointCost;
					while ( target.lv < target.maxLv )
					{
						CardLv lv = master == null ? null : master.cardLvList.Find( x => x.lv == target.lv );
						int next = lv == null ? 100 : lv.nextEx;
						if ( target.ex < next ) break;
						target.ex -= next;
						target.lv++;
					}
					break;
				}
				case COMP_GET_OVER:
				{
					if ( materials.Count == 0 ) return Refused( new CardResponse { success = false, noMaterial = true }, null, "no material" );
					foreach ( UserCard m in materials )
					{
						Card mm = s.CardMaster( m.cardId );
						if ( m.cardId != target.cardId && (mm == null || mm.type != Card.TYPE_GET_OVER) )
						{
							return Refused( new CardResponse { success = false, noMaterial = true }, null, "material does not fit" );
						}
					}
					int maxGetOver = master == null ? 4 : master.cardGetOverLvList.Count - 1;
					if ( target.getOverLv + materials.Count > maxGetOver ) return Refused( new CardResponse { success = false, invalidTarget = true }, null, "limit is max" );
					target.getOverLv += materials.Count;
					CardGetOverLv g = master == null ? null : master.cardGetOverLvList.Find( x => x.getOverLv == target.getOverLv );
					if ( g != null ) target.maxLv = g.maxLv;
					break;
				}
				case COMP_SKILL:
				{
					int up;
					if ( materials.Count > 0 )
					{
						up = materials.Count;
					}
					else
					{
						int count = Math.Max( 1, f.Int( "skillUpCount", 1 ) );
						if ( pointCost <= 0 || s.User.point < pointCost * count ) return Refused( new CardResponse { success = false, noPoint = true }, null, "not enough point" );
						s.User.point -= pointCost * count;
						up = count;
					}
					int maxSkill = master != null && master.skill != null ? master.skill.skillLvList.Count : 10;
					if ( target.skillLv >= maxSkill ) return Refused( new CardResponse { success = false, invalidTarget = true }, null, "skill is max" );
					target.skillLv = Math.Min( maxSkill, target.skillLv + up );
					break;
				}
				default:
					return Refused( new CardResponse { success = false, invalidTarget = true }, null, "unknown compType" );
			}

			foreach ( UserCard m in materials ) s.Cards.Remove( m );
			UserLogCard log = s.LogCards.Find( l => l.cardId == target.cardId );
			if ( log != null )
			{
				log.bestLv = Math.Max( log.bestLv, target.lv );
				log.bestGetOverLv = Math.Max( log.bestGetOverLv, target.getOverLv );
				log.bestSkillLv = Math.Max( log.bestSkillLv, target.skillLv );
			}
			if ( target.lv != oldLv || target.skillLv != oldSkill ) res.levelUpUserCard = target;
			res.resultType = 0;
			UpdateData u = Cards();
			u.updateUserCardList = new List<UserCard> { target };
			if ( materials.Count > 0 ) u.deleteUserCardList = materials;
			return Ok( res, u );
		}

		private Answer CardSell( Form f )
		{
			GameState s = State;
			List<UserCard> sell = new List<UserCard>();
			foreach ( long id in f.Longs( "sellUserCardIdList" ) )
			{
				UserCard c = s.CardById( id );
				if ( c == null || s.CardInDeck( id ) ) return Refused( new CardResponse { success = false, invalidTarget = true }, null, "card cannot be sold" );
				if ( c.favorite ) return Refused( new CardResponse { success = false, notMatchFavorite = true }, null, "favorite card" );
				if ( !sell.Contains( c ) ) sell.Add( c );
			}
			if ( sell.Count == 0 ) return Refused( new CardResponse { success = false, invalidTarget = true }, null, "no card" );
			int price = 0;
			foreach ( UserCard c in sell )
			{
				Card m = s.CardMaster( c.cardId );
				CardLv lv = m == null ? null : m.cardLvList.Find( x => x.lv == c.lv );
				price += lv == null ? 10 : lv.sellPoint;
				s.Cards.Remove( c );
			}
			s.User.point += price;
			UpdateData u = Cards();
			u.deleteUserCardList = sell;
			return Ok( new CardResponse { success = true, sellPrice = price }, u );
		}

		private Answer CardFavorite( Form f )
		{
			UserCard c = State.CardById( f.Long( "targetUserCardId" ) );
			if ( c == null ) return Refused( new CardResponse { success = false, invalidTarget = true }, null, "no card" );
			c.favorite = f.Bool( "favoriteCard" );
			UpdateData u = Cards();
			u.updateUserCardList = new List<UserCard> { c };
			return Ok( new CardResponse { success = true, favorite = c.favorite }, u );
		}

		// =====================================================================
		// gacha
		// =====================================================================
		private Answer GachaBuy( Form f )
		{
			GameState s = State;
			Gacha g = s.Gachas.Find( x => x.id == f.Int( "gachaId" ) );
			if ( g == null ) return Refused( new GachaResponse { success = false, notFound = true }, null, "no gacha" );
			DateTime now = GameState.Now;
			if ( (g.startDate != DateTime.MinValue && now < g.startDate) || (g.endDate != DateTime.MinValue && now >= g.endDate) )
			{
				return Refused( new GachaResponse { success = false, expire = true }, null, "out of period" );
			}
			int count = Math.Max( 1, f.Int( "buyCount", 1 ) );
			if ( count > 1 && !g.allowSeveral ) return Refused( new GachaResponse { success = false, invalidAllowSeveral = true }, null, "one at a time" );
			bool parts = g.type >= Gacha.TYPE_NORMAL_AVATAR;		// types 3-5 draw avatar parts
			if ( !parts && s.Cards.Count + count > s.User.maxCardSize ) return Refused( new GachaResponse { success = false, maxInventorySize = true }, null, "card box is full" );

			UserItem ticket = null;
			if ( f.Has( "itemPriceId" ) )
			{
				ticket = s.Items.Find( i => i.itemId == g.itemPriceId );
				if ( g.itemPriceId == 0 || ticket == null || ticket.quantity < g.itemPriceNumber * count ) return Refused( new GachaResponse { success = false, donotHasCost = true }, null, "not enough items" );
				ticket.quantity -= g.itemPriceNumber * count;
			}
			else if ( f.Has( "goldPrice" ) )
			{
				if ( g.goldPrice <= 0 || s.User.gold < g.goldPrice * count ) return Refused( new GachaResponse { success = false, donotHasCost = true }, null, "not enough gold" );
				s.User.gold -= g.goldPrice * count;
			}
			else
			{
				if ( s.User.coin < g.coinPrice * count ) return Refused( new GachaResponse { success = false, donotHasCost = true }, null, "not enough coins" );
				s.User.coin -= g.coinPrice * count;
			}

			int total = 0;
			foreach ( GachaItem gi in g.gachaItemList ) total += Math.Max( 0, gi.rate );
			List<UserCard> plus = new List<UserCard>();
			List<UserAvatarParts> plusParts = new List<UserAvatarParts>(), updateParts = new List<UserAvatarParts>();
			List<int> newIds = new List<int>(), newParts = new List<int>();
			for ( int i = 0; i < count; i++ )
			{
				int r = s.NextRandom( Math.Max( 1, total ) );
				GachaItem pick = g.gachaItemList[g.gachaItemList.Count - 1];
				foreach ( GachaItem gi in g.gachaItemList )
				{
					if ( r < gi.rate ) { pick = gi; break; }
					r -= Math.Max( 0, gi.rate );
				}
				if ( parts )
				{
					// a part held already levels its skill; a new one joins the player's parts
					UserAvatarParts held = s.Parts.Find( p => p.avatarPartsId == pick.avatarPartsId );
					if ( held != null )
					{
						held.skillLv++;
						if ( !updateParts.Contains( held ) ) updateParts.Add( held );
						continue;
					}
					held = new UserAvatarParts { id = s.NextId(), userId = s.User.id, avatarPartsId = pick.avatarPartsId, skillLv = 1, createDate = GameState.Now };
					s.Parts.Add( held );
					plusParts.Add( held );
					newParts.Add( pick.avatarPartsId );
					continue;
				}
				bool known = s.LogCards.Exists( l => l.cardId == pick.cardId );
				if ( !known && !newIds.Contains( pick.cardId ) ) newIds.Add( pick.cardId );
				plus.Add( s.AddCard( pick.cardId ) );
			}
			UpdateData u = Cards();
			if ( parts )
			{
				u.plusUserAvatarPartsList = plusParts;
				u.updateUserAvatarPartsList = updateParts;
			}
			else u.plusUserCardList = plus;
			if ( ticket != null ) u.userItemList = s.Items;
			return Ok( new GachaResponse { success = true, newCardIdList = newIds, AvatarPartsIdList = newParts, effectNo = plus.Exists( c => { Card m = s.CardMaster( c.cardId ); return m != null && m.rare >= 4; } ) ? 1 : 0,
				userGachaItemList = new List<UserGachaItem>() }, u );
		}

		// =====================================================================
		// shop
		// =====================================================================
		private int ConfigInt( string key, int def )
		{
			return State.Config.TryGetValue( key, out string v ) && int.TryParse( v, out int r ) ? r : def;
		}

		private Answer ShopUseGold( Form f )
		{
			GameState s = State;
			s.ChargeCp();
			int cost;
			if ( f.Bool( "cardSize" ) ) cost = ConfigInt( "USE_GOLD_CARD_EXTEND", 1 );
			else if ( f.Bool( "friendSize" ) ) cost = ConfigInt( "USE_GOLD_FRIEND_EXTEND", 1 );
			else if ( f.Bool( "cp" ) ) cost = ConfigInt( "USE_GOLD_CP", 1 );
			else return Refused( new ShopResponse { success = false, noData = true }, null, "nothing to buy" );

			if ( f.Bool( "cp" ) && s.User.cp >= s.User.maxCp ) return Refused( new ShopResponse { success = false, maxCp = true }, null, "stamina is full" );
			if ( s.User.gold < cost ) return Refused( new ShopResponse { success = false, noGold = true }, null, "not enough gold" );
			s.User.gold -= cost;
			if ( f.Bool( "cardSize" ) ) s.User.maxCardSize += ConfigInt( "USE_GOLD_CARD_EXTEND_VALUE", 5 );
			else if ( f.Bool( "friendSize" ) ) s.User.addFriendSize += ConfigInt( "USE_GOLD_FRIEND_EXTEND_VALUE", 5 );
			else s.User.cp = s.User.maxCp;
			return Ok( new ShopResponse { success = true }, My() );
		}

		private Answer ShopBuy( Form f )
		{
			GameState s = State;
			Shop shop = s.Shops.Find( x => x.id == f.Int( "shopId" ) );
			Movie movie = shop == null ? null : s.MovieMaster( shop.movieId );
			if ( shop == null || movie == null ) return Refused( new ShopResponse { success = false, noData = true }, null, "no such item" );
			DateTime now = GameState.Now;
			if ( now < shop.startDate || now >= shop.endDate ) return Refused( new ShopResponse { success = false, invalidDate = true }, null, "out of period" );
			if ( s.Movies.Exists( m => m.movieId == movie.id ) ) return Refused( new ShopResponse { success = false, haveMovie = true }, null, "already owned" );
			int price = (int)Math.Round( movie.goldPrice * (shop.discount > 0 ? shop.discount : 1.0) );
			if ( f.Int( "costGold", price ) != price ) return Refused( new ShopResponse { success = false, invalidDate = true }, null, "price changed" );
			if ( s.User.gold < price ) return Refused( new ShopResponse { success = false, noGold = true }, null, "not enough gold" );
			s.User.gold -= price;
			UserMovie um = new UserMovie { id = s.NextId(), userId = s.User.id, movieId = movie.id, createDate = now, actionDate = now };
			s.Movies.Add( um );
			return Ok( new ShopResponse { success = true, buyUserMovie = um, userMovieList = s.Movies }, My() );
		}

		// =====================================================================
		// present box
		// =====================================================================
		/// <summary>Opens one present (id) or all of them (-1).</summary>
		private Answer UserBoxOpen( long id )
		{
			GameState s = State;
			List<UserBox> open = id < 0 ? new List<UserBox>( s.Boxes ) : s.Boxes.FindAll( b => b.id == id );
			if ( open.Count == 0 ) return Refused( new UserBoxResponse { success = false, noData = true, userBoxList = s.Boxes }, null, "no present" );
			List<UserCard> plusCards = new List<UserCard>();
			int cannot = 0;
			foreach ( UserBox b in open )
			{
				if ( b.cardId > 0 && s.Cards.Count + Math.Max( 1, b.cardQuantity ) > s.User.maxCardSize ) { cannot++; continue; }
				s.User.coin += b.coin;
				s.User.gold += b.gold;
				s.User.point += b.point;
				if ( b.ex > 0 ) s.AddEx( b.ex );
				if ( b.itemId > 0 ) s.AddItem( b.itemId, Math.Max( 1, b.itemQuantity ) );
				if ( b.cardId > 0 )
				{
					for ( int i = 0; i < Math.Max( 1, b.cardQuantity ); i++ )
					{
						UserCard c = s.AddCard( b.cardId );
						if ( b.lv > 1 ) c.lv = b.lv;
						plusCards.Add( c );
					}
				}
				b.openDate = GameState.Now;
				s.Boxes.Remove( b );
			}
			if ( id >= 0 && cannot > 0 ) return Refused( new UserBoxResponse { success = false, maxInventorySize = true, userBoxList = s.Boxes }, null, "card box is full" );
			UpdateData u = Cards();
			u.userItemList = s.Items;
			u.plusUserCardList = plusCards;
			return Ok( new UserBoxResponse { success = true, userBoxList = s.Boxes, cannotOpenCount = cannot, maxInventorySize = cannot > 0 }, u );
		}

		// =====================================================================
		// gift codes
		// =====================================================================
		private void GiftToBox( GiftCampaign c, GiftCampaignItem item )
		{
			GameState s = State;
			foreach ( Reward r in item.rewardList )
			{
				s.Boxes.Add( new UserBox { id = s.NextId(), type = UserBox.TYPE_GIFT_CODE_BOX, keyName = "gift", userId = s.User.id, postDate = GameState.Now,
					ex = r.ex, coin = r.coin, point = r.point, gold = r.gold, itemId = r.itemId, itemQuantity = r.itemQuantity, cardId = r.cardId, lv = r.lv,
					cardQuantity = r.cardQuantity, avatarPartsId = r.avatarPartsId, title = c.title, text = item.summary } );
			}
		}

		private GiftCodeResponse CheckGiftCode( string code, out GiftCampaign campaign )
		{
			GameState s = State;
			campaign = null;
			if ( !s.GiftCodes.TryGetValue( code, out int cid ) ) return new GiftCodeResponse { success = false, result = GiftCodeResponse.RESULT_INVALID_CODE };
			campaign = s.GiftCampaigns.Find( c => c.id == cid );
			if ( campaign == null ) return new GiftCodeResponse { success = false, result = GiftCodeResponse.RESULT_INVALID_CODE };
			if ( s.UsedGiftCodes.Contains( code ) ) return new GiftCodeResponse { success = false, result = GiftCodeResponse.RESULT_USED };
			DateTime now = GameState.Now;
			if ( now < campaign.startDate || now >= campaign.endDate ) return new GiftCodeResponse { success = false, result = GiftCodeResponse.RESULT_INVALID_DATE };
			return null;
		}

		private Answer GiftCodeInput( Form f )
		{
			string code = f.Str( "giftCode", string.Empty ).Trim();
			GiftCodeResponse bad = CheckGiftCode( code, out GiftCampaign c );
			if ( bad != null ) return Refused( bad, null, "gift code refused" );
			if ( c.type == GiftCampaign.TYPE_NORMAL )
			{
				foreach ( GiftCampaignItem item in c.giftCampaignItemList ) GiftToBox( c, item );
				State.UsedGiftCodes.Add( code );
			}
			// TYPE_ITEM_REWARD: the player picks one of the items next (giftCode/selectItem).
			return Ok( new GiftCodeResponse { success = true, result = GiftCodeResponse.RESULT_OK, targetGiftCampaign = c }, My() );
		}

		private Answer GiftCodeSelect( Form f )
		{
			string code = f.Str( "giftCode", string.Empty ).Trim();
			GiftCodeResponse bad = CheckGiftCode( code, out GiftCampaign c );
			if ( bad != null ) return Refused( bad, null, "gift code refused" );
			GiftCampaignItem item = c.giftCampaignItemList.Find( i => i.id == f.Int( "giftCampaignItemId" ) );
			if ( c.type != GiftCampaign.TYPE_ITEM_REWARD || item == null ) return Refused( new GiftCodeResponse { success = false, result = GiftCodeResponse.RESULT_NO_REWARD }, null, "no such gift" );
			GiftToBox( c, item );
			State.UsedGiftCodes.Add( code );
			return Ok( new GiftCodeResponse { success = true, result = GiftCodeResponse.RESULT_OK, targetGiftCampaign = c }, My() );
		}

		// =====================================================================
		// areas and plays
		// =====================================================================
		private List<PartnerData> Partners()
		{
			GameState s = State;
			List<PartnerData> list = new List<PartnerData>();
			foreach ( UserMeta o in s.Others )
			{
				UserFriend rel = s.Friends.Find( x => x.targetUserId == o.id );
				bool friend = rel != null && rel.friendState == UserFriend.FRIEND_STATE_FRIEND;
				list.Add( new PartnerData { userMeta = o, friend = friend, coopCoinFinished = false } );
			}
			return list;
		}

		private Answer AreaLists( Predicate<Area> which )
		{
			GameState s = State;
			// an area that needs another open once that one is cleared
			return Ok( new AreaResponse { areaList = s.Areas.FindAll( a => which( a ) && ( a.reqAreaId == 0 || s.UserAreas.Exists( u => u.areaId == a.reqAreaId && u.areaClear ) ) ), userAreaList = s.UserAreas, userMissionList = s.UserMissions,
				userMusicItemList = s.UserMusicItems, userMovieList = s.Movies, partnerList = Partners() }, My() );
		}

		private Answer AreaMissionList( Form f )
		{
			GameState s = State;
			Area a = s.AreaById( f.Int( "areaId" ) );
			if ( a == null ) return Refused<AreaResponse>( null, null, "no area" );
			List<UserMission> um = s.UserMissions.FindAll( x => a.missionList.Exists( m => m.id == x.missionId ) );
			return Ok( new AreaResponse { targetArea = a, areaList = new List<Area> { a }, userAreaList = s.UserAreas.FindAll( x => x.areaId == a.id ),
				userMissionList = um, userMusicItemList = s.UserMusicItems, userMovieList = s.Movies, partnerList = Partners() }, My() );
		}

		private Answer AreaStart( Form f )
		{
			GameState s = State;
			s.ChargeCp();
			AreaResponse res = new AreaResponse();
			Mission mission = s.MissionById( f.Int( "missionId" ) );
			MusicItem mi = s.MusicItemMaster( f.Int( "musicItemId" ) );
			int movieId = f.Int( "movieId" );
			long partnerId = f.Long( "partnerUserId" );
			if ( mission == null || mi == null )
			{
				res.startResult = AreaResponse.START_RESULT_NO_DATA;
			}
			else if ( movieId > 0 && !s.Movies.Exists( m => m.movieId == movieId ) )
			{
				res.startResult = AreaResponse.START_RESULT_NO_MOVIE;
			}
			else if ( partnerId != 0 && s.OtherById( partnerId ) == null )
			{
				res.startResult = AreaResponse.START_RESULT_INVALID_PARTNER;
			}
			else if ( s.Cards.Count > s.User.maxCardSize )
			{
				res.startResult = AreaResponse.START_RESULT_CARD_OVER;
			}
			else if ( s.User.cp < mi.cpCost )
			{
				res.startResult = AreaResponse.START_RESULT_NO_CP;
			}
			else
			{
				s.User.cp -= mi.cpCost;
				GameState.Play play = new GameState.Play { UserPlayId = s.NextId(), PlayKeyNo = 1 + s.NextRandom( 999999 ), MissionId = mission.id, MusicItemId = mi.id };
				s.Plays.Add( play );
				res.startResult = AreaResponse.START_RESULT_OK;
				res.userPlayId = play.UserPlayId;
				res.playKeyNo = play.PlayKeyNo;
				res.live = mission;
				res.eventMovie = false;
			}
			return Ok( res, My() );
		}

		private GameState.Play FindPlay( Form f )
		{
			return State.Plays.Find( p => p.UserPlayId == f.Long( "userPlayId" ) && p.PlayKeyNo == f.Int( "playKeyNo" ) );
		}

		private Answer AreaContinue( Form f )
		{
			GameState s = State;
			GameState.Play play = FindPlay( f );
			AreaResponse res = new AreaResponse();
			if ( play == null ) res.continueResult = AreaResponse.CONTINUE_RESULT_INVALID_KEY;
			else if ( f.Int( "continueCount" ) != play.ContinueCount ) res.continueResult = AreaResponse.CONTINUE_RESULT_INVALID_STATE;
			else if ( s.User.gold < 1 ) res.continueResult = AreaResponse.CONTINUE_RESULT_NG;
			else
			{
				s.User.gold -= 1;
				play.ContinueCount++;
				res.continueResult = AreaResponse.CONTINUE_RESULT_OK;
			}
			return Ok( res, My() );
		}

		private Answer AreaFinish( Form f )
		{
			GameState s = State;
			GameState.Play play = FindPlay( f );
			AreaResponse res = new AreaResponse();
			if ( play == null )
			{
				res.finishResult = AreaResponse.FINISH_RESULT_INVALID_KEY;
				return Ok( res, My() );
			}
			s.Plays.Remove( play );
			res.finishResult = AreaResponse.FINISH_RESULT_OK;

			Mission mission = s.MissionById( play.MissionId );
			Area area = s.AreaById( mission.areaId );
			int finishType = f.Int( "finishType" );
			bool clear = finishType == 1 || finishType == 2;   // eAreaFinishType CLEAR, CLEAR_MISSION
			s.User.lastPlayDate = GameState.Now;

			UserArea ua = s.UserAreas.Find( x => x.areaId == area.id );
			if ( ua == null ) { ua = new UserArea { id = s.NextId(), userId = s.User.id, areaId = area.id }; s.UserAreas.Add( ua ); }
			UserMission um = s.UserMissions.Find( x => x.missionId == mission.id );
			if ( um == null ) { um = new UserMission { id = s.NextId(), userId = s.User.id, missionId = mission.id, userMissionDifficultyList = new List<UserMissionDifficulty>() }; s.UserMissions.Add( um ); }
			MusicItem mi = s.MusicItemMaster( play.MusicItemId );
			UserMusicItem umi = s.UserMusicItems.Find( x => x.musicItemId == play.MusicItemId );
			if ( umi == null ) { umi = new UserMusicItem { id = s.NextId(), userId = s.User.id, musicId = mi.musicId, musicItemId = mi.id }; s.UserMusicItems.Add( umi ); }
			ua.playCount++;
			um.playCount++;
			umi.playCount++;

			UpdateData u = Cards();
			u.userItemList = s.Items;
			u.userAvatarMemberList = s.Members;
			u.expireItemIdList = new List<int>();
			if ( clear )
			{
				long score = f.Long( "score" );
				double rankValue = f.Double( "rankValue" );
				int rank = f.Int( "rank" ), scoreRank = f.Int( "scoreRank" ), totalRank = f.Int( "totalRank" ), comboType = f.Int( "fullComboType" );
				long combo = f.Long( "comboCount" );
				bool first = um.clearCount == 0;
				um.clearCount++;
				umi.clearCount++;
				if ( score > um.bestScore ) um.bestScore = score;
				if ( rankValue > um.bestRankValue ) um.bestRankValue = rankValue;
				um.bestRank = Math.Max( um.bestRank, rank );
				um.bestScoreRank = Math.Max( um.bestScoreRank, scoreRank );
				um.bestTotalRank = Math.Max( um.bestTotalRank, totalRank );
				um.bestFullComboType = Math.Max( um.bestFullComboType, comboType );
				um.bestComboCount = Math.Max( um.bestComboCount, combo );
				if ( score > umi.bestScore ) umi.bestScore = score;
				if ( rankValue > umi.bestRankValue ) umi.bestRankValue = rankValue;
				umi.bestRank = Math.Max( umi.bestRank, rank );
				umi.bestScoreRank = Math.Max( umi.bestScoreRank, scoreRank );
				umi.bestTotalRank = Math.Max( umi.bestTotalRank, totalRank );
				umi.bestFullComboType = Math.Max( umi.bestFullComboType, comboType );
				umi.bestComboCount = Math.Max( umi.bestComboCount, combo );

				Reward reward = new Reward { id = 1, coin = 100 + (int)(score / 10000), ex = 30 + 10 * mi.defficulty };
				res.rewardList = new List<Reward> { reward };
				s.User.coin += reward.coin;
				u.lvUp = s.AddEx( reward.ex );
				UserDeck deck = s.DeckById( s.User.selectUserDeckId );
				UserAvatarMember leader = deck == null ? null : s.MemberById( deck.userAvatarMemberId );
				if ( leader != null ) { leader.ex += 10; leader.totalEx += 10; leader.leaderPlay++; }

				if ( first )
				{
					ua.missionClearCount++;
					res.missionFirstClear = true;
					um.firstClearReward = true;
					res.firstRewardList = new List<Reward> { new Reward { id = 2, coin = 300 } };
					s.User.coin += 300;
					if ( ua.missionClearCount >= area.missionList.Count && !ua.areaClear )
					{
						ua.areaClear = true;
						ua.areaComp = true;
						ua.firstClearReward = true;
						res.areaClear = true;
						res.areaFirstRewardList = new List<Reward> { new Reward { id = 3, coin = 1000 } };
						s.User.coin += 1000;
						if ( area.upStoryNo > s.User.storyNo ) s.User.storyNo = area.upStoryNo;
						res.openArea = s.Areas.Exists( a => a.reqAreaId == area.id );
					}
					if ( area.bingo != null ) BingoClear( area, mission, res, ua );
				}
				if ( area.eventId > 0 )
				{
					Event ev = s.Events.Find( e => e.id == area.eventId );
					if ( ev != null && ev.pointItemId > 0 )
					{
						// the event's points, with the play's rewards (the result's event part counts them from there)
						Reward points = new Reward { id = 4, itemId = ev.pointItemId, itemQuantity = 10 + (int)(score / 10000) };
						res.rewardList.Add( points );
						s.AddItem( points.itemId, points.itemQuantity );
					}
				}
			}
			return Ok( res, u );
		}

		private void BingoClear( Area area, Mission mission, AreaResponse res, UserArea ua )
		{
			GameState s = State;
			// A bingo line is cleared by the first clear of the mission at its position.
			BingoLine line = area.bingo.bingoLineList.Find( l => l.bingoLineType == mission.bingoPosition );
			if ( line == null ) return;
			UserBingoLine ub = s.BingoLines.Find( x => x.bingoId == area.bingo.id && x.bingoLineType == line.bingoLineType );
			if ( ub == null ) { ub = new UserBingoLine { id = s.NextId(), userId = s.User.id, areaId = area.id, bingoId = area.bingo.id, bingoLineType = line.bingoLineType }; s.BingoLines.Add( ub ); }
			if ( ub.clear ) return;
			ub.clear = true;
			ub.reach = true;
			ub.clearReward = true;
			res.clearUserBingoLineList = new List<UserBingoLine> { ub };
			foreach ( Reward r in line.rewardList ) s.User.coin += r.coin;
			if ( !ua.bingoComp && s.BingoLines.FindAll( x => x.bingoId == area.bingo.id && x.clear ).Count >= area.bingo.bingoLineList.Count )
			{
				ua.bingoComp = true;
				ua.bingoCompReward = true;
				res.bingoCompRewardList = area.bingo.bingoCompRewardList;
				foreach ( Reward r in area.bingo.bingoCompRewardList ) s.User.coin += r.coin;
			}
		}

		// =====================================================================
		// achievements, events, review
		// =====================================================================
		private Answer AchievementSelect( Form f )
		{
			GameState s = State;
			int itemId = f.Int( "itemId" );
			Item item = s.ItemMaster( itemId );
			if ( itemId != 0 && (item == null || item.itemType != Item.TYPE_TROPHY || s.ItemQuantity( itemId ) <= 0) )
			{
				return Refused( new AchievementResponse { success = false, noItem = true }, null, "title not owned" );
			}
			s.User.selectItemId = itemId;
			return Ok( new AchievementResponse { success = true, userAchievementList = s.UserAchievements }, My() );
		}

		private Answer EventDetail( Form f )
		{
			GameState s = State;
			Event ev = s.Events.Find( e => e.id == f.Int( "eventId" ) );
			if ( ev == null ) return Refused( new EventResponse { success = false, noData = true }, null, "no event" );
			List<Area> areas = s.Areas.FindAll( a => a.eventId == ev.id );
			EventResponse res = new EventResponse { success = true, targetEvent = ev, areaList = areas,
				userAreaList = s.UserAreas.FindAll( ua => areas.Exists( a => a.id == ua.areaId ) ), userMissionList = s.UserMissions,
				userMusicItemList = s.UserMusicItems, userMovieList = s.Movies, partnerList = Partners(),
				userBingoLineList = s.BingoLines, userEvent = s.UserEvents.Find( e => e.eventId == ev.id ), targetUserEventItem = MyEventItem( ev ),
				state = GameState.Now < ev.endEventDate ? 0 : 1, targetArea = areas.Count > 0 ? areas[0] : null };
			return Ok( res, null );
		}

		private Answer EventBingo( Form f )
		{
			GameState s = State;
			Event ev = s.Events.Find( e => e.id == f.Int( "eventId" ) );
			Area area = ev == null ? null : s.Areas.Find( a => a.eventId == ev.id && a.bingo != null );
			if ( area == null ) return Refused( new EventResponse { success = false, noData = true }, null, "no bingo" );
			return Ok( new EventResponse { success = true, targetEvent = ev, targetArea = area, areaList = s.Areas.FindAll( a => a.eventId == ev.id && a.bingo != null ),
				userAreaList = s.UserAreas.FindAll( x => x.areaId == area.id ), userBingoLineList = s.BingoLines.FindAll( b => b.bingoId == area.bingo.id ),
				userMissionList = s.UserMissions }, null );
		}

		private Answer EventChallenge( Form f )
		{
			GameState s = State;
			UserEvent ue = s.UserEvents.Find( e => e.id == f.Long( "userEventId" ) );
			if ( ue == null || ue.state != UserEvent.STATE_OCCUR ) return Refused( new EventResponse { success = false, invalidData = true }, null, "no challenge" );
			if ( !f.Bool( "accept" ) ) ue.state = UserEvent.STATE_REJECT;
			// the challenge's missions: the area of its event (the challenge list reads targetArea)
			return Ok( new EventResponse { success = true, userEvent = ue, state = ue.state, targetArea = s.Areas.Find( a => a.eventId == ue.eventId ) }, null );
		}

		private UserEventItem MyEventItem( Event ev )
		{
			GameState s = State;
			return new UserEventItem { id = s.User.id, userId = s.User.id, user = s.MyMeta(), friend = false, eventId = ev.id, itemId = ev.pointItemId,
				calcCount = 1, finished = GameState.Now >= ev.endEventDate, calcDate = GameState.Now, score = s.ItemQuantity( ev.pointItemId ) };
		}

		/// <summary>Ranks the user among the other players by a score; type 1 from a rank, 2 around the user, 3 friends only.</summary>
		private List<KeyValuePair<UserMeta, long>> Ranking( long myScore, Func<int, long> otherScore, int type, int fromRank )
		{
			GameState s = State;
			List<KeyValuePair<UserMeta, long>> all = new List<KeyValuePair<UserMeta, long>> { new KeyValuePair<UserMeta, long>( s.MyMeta(), myScore ) };
			for ( int i = 0; i < s.Others.Count; i++ )
			{
				UserMeta o = s.Others[i];
				if ( type == 3 && !s.Friends.Exists( x => x.targetUserId == o.id && x.friendState == UserFriend.FRIEND_STATE_FRIEND ) ) continue;
				all.Add( new KeyValuePair<UserMeta, long>( o, otherScore( i ) ) );
			}
			all.Sort( ( a, b ) => b.Value.CompareTo( a.Value ) );
			if ( type == 1 && fromRank > 1 ) all = all.GetRange( Math.Min( all.Count, fromRank - 1 ), Math.Max( 0, all.Count - (fromRank - 1) ) );
			return all;
		}

		private bool IsFriend( long userId )
		{
			return State.Friends.Exists( x => x.targetUserId == userId && x.friendState == UserFriend.FRIEND_STATE_FRIEND );
		}

		private Answer EventRankingItem( Form f )
		{
			GameState s = State;
			Event ev = s.Events.Find( e => e.id == f.Int( "eventId" ) );
			if ( ev == null ) return Refused( new EventResponse { success = false, noData = true }, null, "no event" );
			int type = f.Int( "type", 1 );
			List<KeyValuePair<UserMeta, long>> rank = Ranking( s.ItemQuantity( ev.pointItemId ), i => 300 - i * 100, type, f.Int( "rank", 1 ) );
			List<UserEventItem> list = new List<UserEventItem>();
			int no = type == 1 ? Math.Max( 1, f.Int( "rank", 1 ) ) : 1;
			foreach ( KeyValuePair<UserMeta, long> kv in rank )
			{
				list.Add( new UserEventItem { id = kv.Key.id, userId = kv.Key.id, user = kv.Key, friend = IsFriend( kv.Key.id ), eventId = ev.id, itemId = ev.pointItemId,
					calcCount = 1, calcDate = GameState.Now, rank = no++, score = (int)kv.Value } );
			}
			UserEventItem mine = list.Find( x => x.userId == s.User.id ) ?? MyEventItem( ev );
			return Ok( new EventResponse { success = true, targetEvent = ev, targetUserEventItemList = list, targetUserEventItem = mine }, null );
		}

		private Answer EventRankingMusic( Form f )
		{
			GameState s = State;
			Event ev = s.Events.Find( e => e.id == f.Int( "eventId" ) );
			MusicItem mi = s.MusicItemMaster( f.Int( "musicItemId" ) );
			if ( ev == null || mi == null ) return Refused( new EventResponse { success = false, noData = true }, null, "no event or music" );
			int type = f.Int( "type", 1 );
			UserMusicItem mine = s.UserMusicItems.Find( x => x.musicItemId == mi.id );
			List<KeyValuePair<UserMeta, long>> rank = Ranking( mine == null ? 0 : mine.bestScore, i => 700000 - i * 150000, type, f.Int( "rank", 1 ) );
			List<UserEventMusic> list = new List<UserEventMusic>();
			int no = type == 1 ? Math.Max( 1, f.Int( "rank", 1 ) ) : 1;
			foreach ( KeyValuePair<UserMeta, long> kv in rank )
			{
				list.Add( new UserEventMusic { id = kv.Key.id, userId = kv.Key.id, user = kv.Key, friend = IsFriend( kv.Key.id ), eventId = ev.id, musicId = mi.musicId,
					musicItemId = mi.id, calcCount = 1, calcDate = GameState.Now, rank = no++, score = kv.Value } );
			}
			return Ok( new EventResponse { success = true, targetEvent = ev, targetUserEventMusicList = list }, null );
		}

		private Answer EventRankingMember( Form f )
		{
			GameState s = State;
			int memberId = f.Int( "avatarMemberId" );
			UserAvatarMember mine = s.Members.Find( m => m.avatarMemberId == memberId );
			if ( mine == null ) return Refused( new EventResponse { success = false, noData = true }, null, "no member" );
			int type = f.Int( "type", 1 );
			DateTime month = f.Has( "targetYear" ) ? new DateTime( Math.Max( 1, f.Int( "targetYear" ) ), Math.Min( 12, Math.Max( 1, f.Int( "targetMonth", 1 ) ) ), 1 )
				: new DateTime( GameState.Now.Year, GameState.Now.Month, 1 );
			List<KeyValuePair<UserMeta, long>> rank = Ranking( mine.totalEx, i => 200 - i * 50, type, f.Int( "rank", 1 ) );
			List<UserAvatarMemberEx> list = new List<UserAvatarMemberEx>();
			int no = type == 1 ? Math.Max( 1, f.Int( "rank", 1 ) ) : 1;
			foreach ( KeyValuePair<UserMeta, long> kv in rank )
			{
				list.Add( new UserAvatarMemberEx { id = kv.Key.id, userId = kv.Key.id, user = kv.Key, friend = IsFriend( kv.Key.id ), calcType = f.Int( "periodType", 1 ),
					avatarMemberId = memberId, targetMonth = month, calcCount = 1, rank = no++, ex = (int)kv.Value, calcDate = GameState.Now } );
			}
			return Ok( new EventResponse { success = true, targetUserAvatarMemberExList = list }, null );
		}

		private Answer ReviewEntry()
		{
			GameState s = State;
			if ( s.ReviewDone ) return Ok( new ReviewResponse { entryResult = ReviewResponse.ENTRY_RESULT_OVERLAP }, null );
			s.ReviewDone = true;
			s.Boxes.Add( new UserBox { id = s.NextId(), type = UserBox.TYPE_REVIEW_BOX, keyName = "review", userId = s.User.id, postDate = GameState.Now,
				coin = 100, title = "Thank you for the review", text = "100 coins." } );
			return Ok( new ReviewResponse { entryResult = ReviewResponse.ENTRY_RESULT_OK }, My() );
		}
	}
}
