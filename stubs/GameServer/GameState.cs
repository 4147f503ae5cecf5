// Stand-in for the game's server: the one user's state and the master data, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using qualanex.entity;
using qualanex.response.common;

namespace GameServerStandIn
{
	/// <summary>
	/// Everything the stand-in server knows: master data (the 12 master lists of login/master), the
	/// shop, gacha, area and event tables, the one user (<see cref="User"/>, with its cards, decks,
	/// members, parts, items, presents and friends) and a few other players to find as friends.
	/// Fields are public so a test can set the state it needs before a request.
	/// </summary>
	public class GameState
	{
		// ---- settings of the server ----
		/// <summary>login/index answers 5 (maintenance) while set.</summary>
		public bool Maintenance;
		/// <summary>Lowest app version let in, per platform letter; login/index answers 3 below it.</summary>
		public string MinAppVersionAndroid = "a1.0.0";
		public string MinAppVersionIos = "i1.0.0";
		/// <summary>configDataMap of login/index (missing keys take the client's defaults).</summary>
		public Dictionary<string, string> Config = new Dictionary<string, string>();
		/// <summary>Words that setup/wordCheck, setup/regist and deck/changeName refuse (ngword).</summary>
		public List<string> NgWords = new List<string>();
		/// <summary>Gift codes: code -> gift campaign id.</summary>
		public Dictionary<string, int> GiftCodes = new Dictionary<string, int>();

		// ---- master data and tables ----
		public MasterData Master = new MasterData();
		public List<Gacha> Gachas = new List<Gacha>();
		public List<Purchase> Purchases = new List<Purchase>();
		public List<Shop> Shops = new List<Shop>();
		public List<Area> Areas = new List<Area>();
		public List<Event> Events = new List<Event>();
		public List<Information> Informations = new List<Information>();
		public List<GiftCampaign> GiftCampaigns = new List<GiftCampaign>();

		// ---- the user ----
		public User User;
		/// <summary>False until setup/regist; login/index with userId 0 answers 2 (new game).</summary>
		public bool Registered = true;
		public List<UserCard> Cards = new List<UserCard>();
		public List<UserLogCard> LogCards = new List<UserLogCard>();
		public List<UserAvatarMember> Members = new List<UserAvatarMember>();
		public List<UserAvatarParts> Parts = new List<UserAvatarParts>();
		public List<UserDeck> Decks = new List<UserDeck>();
		public List<UserItem> Items = new List<UserItem>();
		public List<UserBox> Boxes = new List<UserBox>();
		public List<UserMovie> Movies = new List<UserMovie>();
		public List<UserArea> UserAreas = new List<UserArea>();
		public List<UserMission> UserMissions = new List<UserMission>();
		public List<UserMusicItem> UserMusicItems = new List<UserMusicItem>();
		public List<UserAchievement> UserAchievements = new List<UserAchievement>();
		public List<UserFriend> Friends = new List<UserFriend>();
		public List<HistoryAvatarMemberFavorite> FavoriteHistory = new List<HistoryAvatarMemberFavorite>();
		public List<UserEvent> UserEvents = new List<UserEvent>();
		public List<UserBingoLine> BingoLines = new List<UserBingoLine>();
		public List<UserEventItem> UserEventItems = new List<UserEventItem>();
		public List<string> UsedGiftCodes = new List<string>();
		public bool ReviewDone;
		public long InquiryCount;
		/// <summary>Money really paid this month (ShopResponse.realMoney); the stand-in never takes any.</summary>
		public int RealMoneyThisMonth;

		/// <summary>Other players (friend candidates, partners), by user id.</summary>
		public List<UserMeta> Others = new List<UserMeta>();

		// ---- plays in progress (area/start until area/finish) ----
		public class Play
		{
			public long UserPlayId;
			public int PlayKeyNo;
			public int MissionId;
			public int MusicItemId;
			public int ContinueCount;
		}
		public List<Play> Plays = new List<Play>();

		private long m_next_id = 10000;
		private readonly Random m_random = new Random();

		public GameState()
		{
			BuildMaster();
			BuildTables();
			BuildUser();
			BuildOthers();
		}

		public long NextId() { return ++m_next_id; }
		public int NextRandom( int max ) { return m_random.Next( max ); }

		public static DateTime Now { get { return DateTime.Now; } }

		// =====================================================================
		// master data
		// =====================================================================
		/// <summary>
		/// The 12 master resources: id, the resource path asked by login/master, and the list it fills. The client
		/// keeps each under its path and takes a "card" file for an earlier download (TortezaFlowUserConf,
		/// TortezaAssetLoader.CashClear), so the paths are those file names.
		/// </summary>
		public static readonly string[] MasterPaths = {
			null,
			"card", "avatarMember", "avatarParts", "item",
			"music", "movie", "playerLv", "tips",
			"achievement", "livePlace", "terms", "cardVoice",
		};

		public const int ITEM_TICKET = 200;		// the card gacha ticket: the gacha top sends a ticket draw under the gacha priced in item 200
		public const int ITEM_CP_RECOVER = 2;
		public const int ITEM_MOVIE_RECOVER = 3;
		public const int ITEM_EVENT_POINT = 4;
		public const int ITEM_PARTS_CHANGE = 5;
		public const int ITEM_TROPHY_1 = 300;
		public const int ITEM_TROPHY_2 = 301;

		private void BuildMaster()
		{
			Master.groupVersion = 1;
			Master.masterResourceList = new List<MasterResource>();
			for ( int id = 1; id < MasterPaths.Length; id++ )
			{
				Master.masterResourceList.Add( new MasterResource {
					id = id, type = id, name = MasterPaths[id], resourcePath = MasterPaths[id],
					resourceType = 0, preload = true, masterVersion = 1, lastUpdate = new DateTime( 2015, 1, 1 ) } );
			}

			// members
			string[] colors = { "red", "blue", "yellow", "green", "purple", "pink" };
			Master.avatarMemberList = new List<AvatarMember>();
			for ( int m = 1; m <= 6; m++ )
			{
				Master.avatarMemberList.Add( new AvatarMember {
					id = m, name = "Member " + m, furigana = "member " + m, summary = "Member " + m + " of the group.",
					orderNo = m, birthday = new DateTime( 1995, m, 10 + m ), colorName = colors[m - 1],
					favoriteMusic = "Song " + (((m - 1) % 3) + 1), enabled = true } );
			}
			Master.avatarMemberLvList = new List<AvatarMemberLv>();
			for ( int i = 1; i <= 10; i++ )
			{
				Master.avatarMemberLvList.Add( new AvatarMemberLv { id = i, minLv = (i - 1) * 10 + 1, maxLv = i * 10, nextEx = i * 100, memo = "" } );
			}

			// skills and cards
			Skill skill = new Skill { id = 1, memo = "", conditionType = 0, type = 0, summary = "Raises the score.", orderNo = 1, skillLvList = new List<SkillLv>() };
			for ( int lv = 1; lv <= 10; lv++ )
			{
				skill.skillLvList.Add( new SkillLv { id = lv, skillId = 1, lv = lv, count = lv, actionTime = 5.0, value1 = 1.0 + lv * 0.01, value2 = 0, value3 = 0, memo = "" } );
			}
			Master.cardList = new List<Card>();
			Master.cardVoiceList = new List<CardVoice>();
			// twelve cards, and the six that the home screen's tutorial deals (133..138, one per leader colour)
			foreach ( int c in Enumerable.Range( 1, 12 ).Concat( Enumerable.Range( 133, 6 ) ) )
			{
				int member = ((c - 1) % 6) + 1;
				Card card = new Card {
					id = c, name = "Card " + c, rare = ((c - 1) % 4) + 1, element = c % 3,
					type = c == 11 ? Card.TYPE_SKILL_UP : (c == 12 ? Card.TYPE_GET_OVER : Card.TYPE_NORMAL),
					livePlaceId = 1, skillId = 1, skillName = "Cheer", profile = "Card " + c + " of member " + member + ".",
					allowPlay = true, deck = c <= 10, sellItemId = 0, sellItemNumber = 0, atlasNo = 0, orderNo = c, skill = skill,
					cardLvList = new List<CardLv>(), cardGetOverLvList = new List<CardGetOverLv>(),
					cardAvatarMemberList = new List<CardAvatarMember> { new CardAvatarMember { id = c, cardId = c, avatarMemberId = member } } };
				for ( int lv = 1; lv <= 40; lv++ )
				{
					card.cardLvList.Add( new CardLv { id = c * 100 + lv, cardId = c, lv = lv, hp = 100 + lv * 10, attack = 50 + lv * 5,
						appeal = 50 + lv * 5, nextEx = lv * 50, value1 = 0, effectElement = card.element, effectRare = card.rare, sellPoint = 10 * card.rare } );
				}
				for ( int g = 0; g <= 4; g++ )
				{
					card.cardGetOverLvList.Add( new CardGetOverLv { id = c * 10 + g, cardId = c, getOverLv = g, maxLv = 20 + g * 5, memo = "" } );
				}
				Master.cardList.Add( card );
				Master.cardVoiceList.Add( new CardVoice { id = c, cardId = c, orderNo = 1, type = 0, serif = "Hello from card " + c + "!", masterResourceId = 12 } );
			}

			// avatar parts: head, body, goods, background for each member
			Master.avatarPartsList = new List<AvatarParts>();
			string[] partNames = { "Head", "Body", "Goods", "Background" };
			for ( int m = 1; m <= 6; m++ )
			{
				for ( int p = AvatarParts.PART_HEAD; p <= AvatarParts.PART_BG; p++ )
				{
					Master.avatarPartsList.Add( new AvatarParts {
						id = PartsId( m, p ), avatarMemberId = m, orderNo = (m - 1) * 4 + p + 1, part = p, rare = 1,
						name = partNames[p] + " of member " + m, summary = "", avatarPartsSkillName = "",
						avatarPartsSkillConditionId = 0, avatarPartsSkillEffectId = 0, allowPlay = true } );
				}
			}

			// items
			Master.itemList = new List<Item> {
				new Item { id = ITEM_TICKET, name = "Gacha ticket", reading = "", summary = "Draws a gacha once.", itemType = Item.TYPE_TICKET, orderNo = 1, allowUse = false, maxStack = 999 },
				new Item { id = ITEM_CP_RECOVER, name = "Stamina drink", reading = "", summary = "Fills the stamina.", itemType = Item.TYPE_RECOVER, orderNo = 2, allowUse = true, value1 = 100, maxStack = 999 },
				new Item { id = ITEM_MOVIE_RECOVER, name = "Movie ticket", reading = "", summary = "Opens a movie again.", itemType = Item.TYPE_MOVIE_RECOVER, orderNo = 3, allowUse = true, maxStack = 999 },
				new Item { id = ITEM_EVENT_POINT, name = "Event point", reading = "", summary = "Points of the event.", itemType = Item.TYPE_SCORE, orderNo = 4, allowUse = false, maxStack = 99999 },
				new Item { id = ITEM_PARTS_CHANGE, name = "Parts change ticket", reading = "", summary = "Changes avatar parts.", itemType = Item.TYPE_TICKET, orderNo = 5, allowUse = false, maxStack = 999 },
				new Item { id = ITEM_TROPHY_1, name = "First live", reading = "", summary = "A title.", itemType = Item.TYPE_TROPHY, orderNo = 6, allowUse = false, maxStack = 1 },
				new Item { id = ITEM_TROPHY_2, name = "Fan", reading = "", summary = "A title.", itemType = Item.TYPE_TROPHY, orderNo = 7, allowUse = false, maxStack = 1 },
			};

			// music, their playable items, movies
			Master.musicList = new List<Music>();
			Master.movieList = new List<Movie>();
			for ( int s = 1; s <= 3; s++ )
			{
				Music music = new Music { id = s, orderNo = s, name = "Song " + s, bpmMax = 120 + s * 10, bpmMin = 120 + s * 10,
					artist = "The group", music = "Composer", songwriter = "Writer", masterResourceId = 5, enabled = true, musicItemList = new List<MusicItem>() };
				// what live select offers: both lengths; the rhythm game in four difficulties, the live in three
				int no = 0;
				foreach ( int length in new[] { MusicItem.MUSIC_TYPE_LONG, MusicItem.MUSIC_TYPE_SHORT } )
				{
					for ( int d = MusicItem.DEFICULTY_BEGINNER; d <= MusicItem.DEFICULTY_PRO; d++ )
					{
						music.musicItemList.Add( MakeMusicItem( s, ++no, MusicItem.TYPE_RHYTHM, length, d, 5 ) );
					}
					for ( int d = MusicItem.DEFICULTY_BEGINNER; d <= MusicItem.DEFICULTY_HARD; d++ )
					{
						music.musicItemList.Add( MakeMusicItem( s, ++no, MusicItem.TYPE_LIVE, length, d, 10 ) );
					}
				}
				Master.musicList.Add( music );

				Master.movieList.Add( new Movie { id = s, type = s == 3 ? Movie.TYPE_PURCHASE : Movie.TYPE_FREE, orderNo = s, musicId = s, name = "Movie " + s, element = s % 3,
					summary = "The movie of song " + s + ".", livePlaceId = 1, cameraId = 1, shortTime = 10000, fadeTime = 1000, shortFadeTime = 1000,
					movieFileName = "movie" + s.ToString( "D3" ), musicFileName = "music" + s.ToString( "D3" ), wordsFileName = "words" + s.ToString( "D3" ),
					goldPrice = s == 3 ? 3 : 0, avatarMemberEx = 10, masterResourceId = 6, enabled = true } );
			}

			// the tutorial's movie of the first song: the movie shop offers only 30101..30106 in the tutorial, bought through
			// its shop entry "tutorial_"
			Master.movieList.Add( new Movie { id = 30101, type = 1, orderNo = 4, musicId = 1, name = "Tutorial movie", element = 0,
				summary = "The tutorial's movie of song 1.", livePlaceId = 1, cameraId = 1, shortTime = 10000, fadeTime = 1000, shortFadeTime = 1000,
				movieFileName = "movie001", musicFileName = "music001", wordsFileName = "words001",
				goldPrice = 3, avatarMemberEx = 10, masterResourceId = 6, enabled = true } );

			Master.playerLvList = new List<PlayerLv>();
			for ( int lv = 1; lv <= 99; lv++ )
			{
				Master.playerLvList.Add( new PlayerLv { lv = lv, nextEx = lv * 100, maxCp = 50 + lv, maxFriendSize = 20 + lv / 5 } );
			}

			Master.tipsList = new List<Tips> {
				new Tips { id = 1, title = "Stamina", description = "Stamina comes back with time." },
				new Tips { id = 2, title = "Decks", description = "Six cards make a deck." },
				new Tips { id = 3, title = "Friends", description = "Friends help in lives." },
			};

			Master.achievementList = new List<Achievement> {
				new Achievement { id = 1, orderNo = 1, type = 0, title = "First clear", text = "Clear a live.", targetValue = 1, rewardSetId = 1,
					rewardList = new List<Reward> { new Reward { id = 1, coin = 500 } } },
				new Achievement { id = 2, orderNo = 2, type = 0, title = "Ten clears", text = "Clear ten lives.", targetValue = 10, rewardSetId = 2,
					rewardList = new List<Reward> { new Reward { id = 2, itemId = ITEM_TROPHY_2, itemQuantity = 1 } }, iconItemId = ITEM_TROPHY_2 },
			};

			Master.livePlaceList = new List<LivePlace> {
				new LivePlace { id = 1, orderNo = 1, name = "Small hall", summary = "", startDate = new DateTime( 2015, 1, 1 ) },
				new LivePlace { id = 2, orderNo = 2, name = "Dome", summary = "", startDate = new DateTime( 2015, 1, 1 ) },
			};

			Master.termsList = new List<Terms> {
				new Terms { id = 1, type = 1, value1 = 100000, value2 = 0 },
				new Terms { id = 2, type = 2, value1 = 100, value2 = 0 },
				new Terms { id = 3, type = 3, value1 = 1, value2 = 0 },
			};
		}

		private static MusicItem MakeMusicItem( int musicId, int no, int type, int length, int difficulty, int cpCost )
		{
			return new MusicItem { id = musicId * 100 + no, orderNo = no, musicId = musicId, type = type, musicType = length,
				defficulty = difficulty, displayDefficulty = difficulty + 1, cpCost = cpCost, nota = 300 + difficulty * 100, shortNota = 100,
				excScore = 1000000, sScore = 800000, aScore = 600000, bScore = 400000, borderScore = 200000, value1 = 0 };
		}

		/// <summary>
		/// The id of member <paramref name="member"/>'s part of kind <paramref name="part"/> (the user holds it under
		/// the same id), in the client's scheme: the member number, the kind (part + 1), then the part's number in
		/// 4 digits. The first-favourite screen (TortezaFlowExtOshiChange) shows each member's head m19001 and body m25013.
		/// </summary>
		public static int PartsId( int member, int part ) { return member * 100000 + (part + 1) * 10000 + PARTS_NO[part]; }
		private static readonly int[] PARTS_NO = { 9001, 5013, 1, 1 };

		/// <summary>The master data holding only the list of master resource <paramref name="id"/> (login/master).</summary>
		public MasterData MasterFor( int id )
		{
			MasterData m = new MasterData();
			switch ( id )
			{
				case 1: m.cardList = Master.cardList; break;
				case 2: m.avatarMemberList = Master.avatarMemberList; m.avatarMemberLvList = Master.avatarMemberLvList; break;
				case 3: m.avatarPartsList = Master.avatarPartsList; break;
				case 4: m.itemList = Master.itemList; break;
				case 5: m.musicList = Master.musicList; break;
				case 6: m.movieList = Master.movieList; break;
				case 7: m.playerLvList = Master.playerLvList; break;
				case 8: m.tipsList = Master.tipsList; break;
				case 9: m.achievementList = Master.achievementList; break;
				case 10: m.livePlaceList = Master.livePlaceList; break;
				case 11: m.termsList = Master.termsList; break;
				case 12: m.cardVoiceList = Master.cardVoiceList; break;
				default: return null;
			}
			return m;
		}

		public Card CardMaster( int id ) { return Master.cardList.Find( c => c.id == id ); }
		public Item ItemMaster( int id ) { return Master.itemList.Find( i => i.id == id ); }
		public Movie MovieMaster( int id ) { return Master.movieList.Find( m => m.id == id ); }
		public MusicItem MusicItemMaster( int id )
		{
			foreach ( Music m in Master.musicList )
			{
				MusicItem mi = m.musicItemList.Find( x => x.id == id );
				if ( mi != null ) return mi;
			}
			return null;
		}
		public PlayerLv PlayerLvMaster( int lv ) { return Master.playerLvList.Find( p => p.lv == lv ); }

		// =====================================================================
		// gacha, shop, areas, events, information, gift campaigns
		// =====================================================================
		private void BuildTables()
		{
			DateTime start = new DateTime( 2015, 1, 1 );
			DateTime end = new DateTime( 2099, 12, 31 );

			Gacha normal = new Gacha { id = 1, orderNo = 1, name = "Coin gacha", type = Gacha.TYPE_NORMAL_CARD, summary = "Draw with coins.",
				allowOnce = true, allowSeveral = true, several10 = true, viewLineup = true, coinPrice = 100, viewValid = true, viewGacha = true,
				gachaItemList = new List<GachaItem>() };
			Gacha rare = new Gacha { id = 2, orderNo = 2, name = "Premium gacha", type = Gacha.TYPE_PURCHASE_CARD, summary = "Draw with gold or a ticket.",
				startDate = start, endDate = end, allowOnce = true, allowSeveral = true, several10 = true, viewLineup = true,
				goldPrice = 5, itemPriceId = ITEM_TICKET, itemPriceNumber = 1, viewValid = true, viewGacha = true, gachaItemList = new List<GachaItem>() };
			for ( int c = 1; c <= 10; c++ )
			{
				normal.gachaItemList.Add( new GachaItem { id = 100 + c, gachaId = 1, type = 0, cardId = c, lv = 1, rate = 11 - c, orderNo = c } );
				rare.gachaItemList.Add( new GachaItem { id = 200 + c, gachaId = 2, type = 0, cardId = c, lv = 1, rate = c, orderNo = c } );
			}
			Gachas.Add( normal );
			Gachas.Add( rare );

			int[] gold = { 1, 5, 10, 26, 45, 80 };
			int[] yen = { 120, 600, 1200, 3000, 4800, 8000 };
			for ( int i = 0; i < gold.Length; i++ )
			{
				Purchases.Add( new Purchase { id = i + 1, purchaseName = gold[i] + " gold", pfType = Purchase.PF_TYPE_ANDROID,
					productId = "koban_" + (1001 + i), goldCount = gold[i], extraGoldCount = 0, realMoney = yen[i],
					realMoneyCurrency = Purchase.REAL_MONEY_CURRENCY_YEN, enabled = true, comment = "", beginnerComment = "" } );
			}

			for ( int s = 1; s <= 3; s++ )
			{
				Movie mv = Master.movieList[s - 1];
				Shops.Add( new Shop { id = s, type = Shop.TYPE_MOVIE, name = mv.name, summary = mv.summary, startDate = start, endDate = end,
					discount = 1.0, movieId = mv.id, reqStoryNo = 0, allowBuyCount = 1, viewValid = true } );
			}

			Movie tutorialMovie = Master.movieList.Find( m => m.id == 30101 );
			Shops.Add( new Shop { id = 4, type = Shop.TYPE_MOVIE, name = tutorialMovie.name, summary = "tutorial_", startDate = start, endDate = end,
				discount = 1.0, movieId = tutorialMovie.id, reqStoryNo = 0, allowBuyCount = 1, viewValid = true } );

			// area 1: the tutorial's first mission, whose clear opens area 5, the next city; clearing that (the tutorial's
			// second mission) ends the story of a new player (CheckStoryNo) and opens area 6, whose banner the tutorial's
			// last steps follow; area 2: live, area 3: the event's bingo area
			Areas.Add( MakeArea( 1, Area.TYPE_NORMAL, "Street stage", 0, new[] { 101 } ) );
			Area next = MakeArea( 5, Area.TYPE_NORMAL, "Next city", 0, new[] { 111 } );
			next.reqAreaId = 1;
			next.upStoryNo = 1000;
			Areas.Add( next );
			Area third = MakeArea( 6, Area.TYPE_NORMAL, "Third city", 0, new[] { 121 } );
			third.reqAreaId = 5;
			Areas.Add( third );
			Areas.Add( MakeArea( 2, Area.TYPE_LIVE, "Live hall", 0, new[] { 201, 202, 203 } ) );
			// the bingo sheet: a normal mission (orderNo 1, 301..324) and a special one (orderNo 2, 401..424) at each of its 24 cells
			Area bingoArea = MakeArea( 3, Area.TYPE_EVENT_BINGO, "Bingo stage", 1, Enumerable.Range( 301, 24 ).Concat( Enumerable.Range( 401, 24 ) ).ToArray() );
			foreach ( Mission m in bingoArea.missionList )
			{
				m.orderNo = m.id / 100 - 2;
				m.bingoPosition = m.bingoDisplayNo = m.id % 100;
				m.reqMissionId = 0;
			}
			bingoArea.bingo = new Bingo { id = 1, areaId = 3, no = 1, clearBingoiCount = 3, display = true, color = 0, displayOption1 = "", displayOption2 = "",
				bingoLineList = new List<BingoLine>(), bingoCompRewardList = new List<Reward> { new Reward { id = 10, coin = 1000 } } };
			for ( int t = 1; t <= 3; t++ )
			{
				bingoArea.bingo.bingoLineList.Add( new BingoLine { id = t, bingoId = 1, bingoLineType = t, priority = t, display = true,
					rewardList = new List<Reward> { new Reward { id = 10 + t, coin = 100 } } } );
			}
			Areas.Add( bingoArea );

			DateTime today = Now.Date;
			// type 10001: a bingo event, as the event screens read it (PelsanexFlowEventTop.C_EVENTID_BINGO, TortezaFlowHome.CreateEventTable)
			Events.Add( new Event { id = 1, orderNo = 1, type = 10001, title = "Bingo event", titleDate = today.AddDays( -1 ),
				text = "Clear missions to fill the bingo card.", startViewDate = today.AddDays( -1 ), endViewDate = today.AddDays( 30 ),
				startEventDate = today.AddDays( -1 ), endEventDate = today.AddDays( 29 ), pointItemId = ITEM_EVENT_POINT, pointMusicId = 1,
				viewLineup = true, viewRanking = true, detailTemplateType = 0, detailImagePath1 = "", detailImagePath2 = "", detailUrl = "", enabled = true,
				eventItemList = new List<EventItem> { new EventItem { id = 1, eventId = 1, type = 0, calcType = 0, itemQuantity = 100, musicItemId = 0, rewardSetId = 1,
					description = "100 points", minRanking = 0, maxRanking = 0, priority = 1, viewStatement = "", display = true,
					rewardList = new List<Reward> { new Reward { id = 20, coin = 300 } } } },
				eventCardList = new List<EventCard> { new EventCard { id = 1, eventId = 1, cardId = 5, value = 10 } },
				eventMovieList = new List<EventMovie> { new EventMovie { id = 1, eventId = 1, movieId = 1, eventItemCorrect = 1.0, value = 0 } } } );

			Informations.Add( new Information { id = 1, targetDate = today, title = "Welcome", text = "Thank you for playing.",
				startViewDate = today.AddDays( -7 ), endViewDate = today.AddDays( 30 ), enabled = true, lineView = true, newFlag = true, detailUrl = "" } );

			GiftCampaigns.Add( new GiftCampaign { id = 1, type = GiftCampaign.TYPE_NORMAL, title = "Welcome gift", summary = "500 coins.",
				allowCount = 1, startDate = start, endDate = end, giftCampaignItemList = new List<GiftCampaignItem> {
					new GiftCampaignItem { id = 1, giftCampaignId = 1, no = 1, summary = "500 coins", rewardSetId = 1,
						rewardList = new List<Reward> { new Reward { id = 30, coin = 500 } } } } } );
			GiftCampaigns.Add( new GiftCampaign { id = 2, type = GiftCampaign.TYPE_ITEM_REWARD, title = "Choose a gift", summary = "Pick one.",
				allowCount = 1, startDate = start, endDate = end, giftCampaignItemList = new List<GiftCampaignItem> {
					new GiftCampaignItem { id = 2, giftCampaignId = 2, no = 1, summary = "3 tickets", rewardSetId = 2,
						rewardList = new List<Reward> { new Reward { id = 31, itemId = ITEM_TICKET, itemQuantity = 3 } } },
					new GiftCampaignItem { id = 3, giftCampaignId = 2, no = 2, summary = "2 stamina drinks", rewardSetId = 3,
						rewardList = new List<Reward> { new Reward { id = 32, itemId = ITEM_CP_RECOVER, itemQuantity = 2 } } } } } );
			GiftCodes["WELCOME2015"] = 1;
			GiftCodes["CHOOSE2015"] = 2;

			// the premium avatar gacha (Gacha.TYPE_PURCHASE_AVATAR: the one type whose line-up the gacha top opens, as
			// the avatar list 471): the members' heads and bodies, for gold
			Gacha avatars = new Gacha { id = 4, orderNo = 4, name = "Premium avatar gacha", type = Gacha.TYPE_PURCHASE_AVATAR, summary = "Draw avatar parts with gold.",
				startDate = start, endDate = end, allowOnce = true, viewLineup = true, goldPrice = 5, viewValid = true, viewGacha = true, gachaItemList = new List<GachaItem>() };
			foreach ( AvatarParts ap in Master.avatarPartsList.FindAll( p => p.part == AvatarParts.PART_HEAD || p.part == AvatarParts.PART_BODY ) )
				avatars.gachaItemList.Add( new GachaItem { id = 400 + avatars.gachaItemList.Count + 1, gachaId = 4, type = 0, avatarPartsId = ap.id, lv = 1, rate = 1, orderNo = ap.orderNo } );
			Gachas.Add( avatars );
		}

		private Area MakeArea( int id, int type, string name, int eventId, int[] missionIds )
		{
			Area a = new Area { id = id, type = type, name = name, orderNo = id, newly = false, dayOfWeek = "", reqAreaId = 0, reqStoryNo = 0,
				eventId = eventId, bossMissionCount = 0, missionList = new List<Mission>(), areaActiveTimeList = new List<AreaActiveTime>() };
			int no = 0;
			foreach ( int mid in missionIds )
			{
				no++;
				// the area's n-th mission plays the n-th song (the first song's movie comes with the first download)
				int song = ((no - 1) % 3) + 1;
				Mission m = new Mission { id = mid, areaId = id, orderNo = no, title = name + " " + no, subLabel = 0, ready = true,
					reqMissionId = no == 1 ? 0 : mid - 1, eventCpCost = 0, eventPointDisplay = "", bingoPosition = type == Area.TYPE_EVENT_BINGO ? no : 0,
					bingoDisplayNo = no, missionDifficultyList = new List<MissionDifficulty>(), missionConditionList = new List<MissionCondition>() };
				int[] difficulties = type == Area.TYPE_LIVE
					? new[] { MusicItem.DEFICULTY_NORMAL }
					: new[] { MusicItem.DEFICULTY_BEGINNER, MusicItem.DEFICULTY_NORMAL, MusicItem.DEFICULTY_HARD };
				int dn = 0;
				foreach ( int d in difficulties )
				{
					dn++;
					m.missionDifficultyList.Add( new MissionDifficulty { id = mid * 10 + dn, missionId = mid, orderNo = dn,
						type = type == Area.TYPE_LIVE ? MusicItem.TYPE_LIVE : MusicItem.TYPE_RHYTHM, musicType = MusicItem.MUSIC_TYPE_LONG, defficulty = d, missDamage = 10 } );
				}
				// the mission's song (live select finds each song's live area by it)
				m.missionConditionList.Add( new MissionCondition { id = mid, missionId = mid, orderNo = 1, type = MissionCondition.TYPE_MUSIC, value1 = song, value2 = 0 } );
				a.missionList.Add( m );
			}
			return a;
		}

		public Area AreaById( int id ) { return Areas.Find( a => a.id == id ); }
		public Mission MissionById( int id )
		{
			foreach ( Area a in Areas )
			{
				Mission m = a.missionList.Find( x => x.id == id );
				if ( m != null ) return m;
			}
			return null;
		}

		// =====================================================================
		// the user
		// =====================================================================
		private void BuildUser()
		{
			DateTime now = Now;
			User = new User {
				id = 1, name = "Player", cp = 50, maxCp = 51, lastCpDate = now, lv = 1, ex = 0, point = 5000, coin = 10000, gold = 50,
				maxCardSize = 100, maxFriend = 20, friendCount = 0, friendOfferCount = 0, friendReceiveOfferCount = 0, addFriendSize = 0,
				storyNo = 1000, lastLoginBonusDate = now, registDate = now, lastPlayDate = now, lastCoopDate = now,
				selectItemId = 0, homeCity = 23, birthday = new DateTime( 2000, 1, 1 ),
				userCode = "STANDIN01", friendCode = "100000001", password = "standin-pass-1", role = 0, invite = false, supportId = "S0001",
				devicePf = Purchase.PF_TYPE_ANDROID, inviteCode = "INV0001", allowPush = true, memberPushType = User.MEMBER_PUSH_TYPE_ALL, enabled = true,
				nextCpSec = 180, nextMaxCpSec = 180, nextCpValue = 1 };

			for ( int m = 1; m <= 6; m++ )
			{
				Members.Add( new UserAvatarMember { id = m, userId = User.id, avatarMemberId = m, lv = 1, ex = 0, totalEx = 0, favorite = m == 1, leaderPlay = 0, cameraPlay = 0 } );
				for ( int p = AvatarParts.PART_HEAD; p <= AvatarParts.PART_BG; p++ )
				{
					Parts.Add( new UserAvatarParts { id = PartsId( m, p ), userId = User.id, avatarPartsId = PartsId( m, p ), skillLv = 1, skillMax = false, selected = false, createDate = now } );
				}
			}
			for ( int c = 1; c <= 10; c++ )
			{
				AddCard( c );
			}
			// a limit-break card (Card.TYPE_GET_OVER), the one material that breaks any card's limit
			AddCard( 12 );
			for ( int d = 0; d < 6; d++ )
			{
				int m = d + 1;
				// deck numbers count from 1 (the client's UseDeckNo is UserDeck.no)
				Decks.Add( new UserDeck { id = 101 + d, userId = User.id, no = d + 1, name = "Deck " + (d + 1), userAvatarMemberId = m,
					headUserAvatarPartsId = PartsId( m, AvatarParts.PART_HEAD ), bodyUserAvatarPartsId = PartsId( m, AvatarParts.PART_BODY ),
					goodsUserAvatarPartsId = PartsId( m, AvatarParts.PART_GOODS ), bgUserAvatarPartsId = PartsId( m, AvatarParts.PART_BG ),
					userCardId1 = 1, userCardId2 = 2, userCardId3 = 3, userCardId4 = 4, userCardId5 = 5, userCardId6 = 6 } );
			}
			User.selectUserDeckId = 101;

			AddItem( ITEM_TICKET, 3 );
			AddItem( ITEM_CP_RECOVER, 2 );
			AddItem( ITEM_MOVIE_RECOVER, 1 );
			AddItem( ITEM_TROPHY_1, 1 );

			Movies.Add( new UserMovie { id = NextId(), userId = User.id, movieId = 1, createDate = now, actionDate = now } );

			Boxes.Add( new UserBox { id = NextId(), type = UserBox.TYPE_SETUP, keyName = "setup", userId = User.id, postDate = now, coin = 1000, title = "Start bonus", text = "1000 coins." } );
			Boxes.Add( new UserBox { id = NextId(), type = UserBox.TYPE_OTHER_BOX, keyName = "item", userId = User.id, postDate = now, itemId = ITEM_TICKET, itemQuantity = 2, title = "Tickets", text = "2 gacha tickets." } );
			Boxes.Add( new UserBox { id = NextId(), type = UserBox.TYPE_OTHER_BOX, keyName = "card", userId = User.id, postDate = now, cardId = 7, lv = 1, cardQuantity = 1, title = "A card", text = "Card 7." } );

			UserAchievements.Add( new UserAchievement { id = NextId(), userId = User.id, achievementId = 1, targetValue = 0, getDate = DateTime.MinValue } );
		}

		public UserCard AddCard( int cardId )
		{
			DateTime now = Now;
			UserCard uc = new UserCard { id = Cards.Count == 0 ? 1 : MaxCardId() + 1, userId = User.id, cardId = cardId, lv = 1, getOverLv = 0,
				maxLv = 20, ex = 0, totalEx = 0, skillLv = 1, selected = false, favorite = false, createDate = now };
			Cards.Add( uc );
			UserLogCard log = LogCards.Find( l => l.cardId == cardId );
			if ( log == null )
			{
				log = new UserLogCard { id = NextId(), userId = User.id, cardId = cardId, createDate = now, bestLv = 1, bestGetOverLv = 0, bestSkillLv = 1 };
				LogCards.Add( log );
			}
			return uc;
		}

		private long MaxCardId()
		{
			long max = 0;
			foreach ( UserCard c in Cards ) if ( c.id > max ) max = c.id;
			return max;
		}

		public UserItem AddItem( int itemId, int quantity )
		{
			UserItem ui = Items.Find( i => i.itemId == itemId );
			if ( ui == null )
			{
				ui = new UserItem { id = NextId(), itemId = itemId, userId = User.id, quantity = 0 };
				Items.Add( ui );
			}
			ui.quantity += quantity;
			return ui;
		}

		public int ItemQuantity( int itemId )
		{
			UserItem ui = Items.Find( i => i.itemId == itemId );
			return ui == null ? 0 : ui.quantity;
		}

		public UserCard CardById( long id ) { return Cards.Find( c => c.id == id ); }
		public UserDeck DeckById( long id ) { return Decks.Find( d => d.id == id ); }
		public UserAvatarMember MemberById( long id ) { return Members.Find( m => m.id == id ); }
		public UserAvatarParts PartsById( long id ) { return Parts.Find( p => p.id == id ); }

		public bool CardInDeck( long userCardId )
		{
			foreach ( UserDeck d in Decks )
			{
				if ( d.userCardId1 == userCardId || d.userCardId2 == userCardId || d.userCardId3 == userCardId
					|| d.userCardId4 == userCardId || d.userCardId5 == userCardId || d.userCardId6 == userCardId ) return true;
			}
			return false;
		}

		/// <summary>The decks with their member and parts filled in, as the client reads them.</summary>
		public List<UserDeck> DecksFilled()
		{
			foreach ( UserDeck d in Decks ) Fill( d );
			return Decks;
		}

		public UserDeck Fill( UserDeck d )
		{
			d.userAvatarMember = MemberById( d.userAvatarMemberId );
			d.headUserAvatarParts = PartsById( d.headUserAvatarPartsId );
			d.bodyUserAvatarParts = PartsById( d.bodyUserAvatarPartsId );
			d.goodsUserAvatarParts = PartsById( d.goodsUserAvatarPartsId );
			d.bgUserAvatarParts = PartsById( d.bgUserAvatarPartsId );
			return d;
		}

		/// <summary>Refills stamina by the time passed (one point per nextCpSec seconds).</summary>
		public void ChargeCp()
		{
			DateTime now = Now;
			if ( User.cp >= User.maxCp ) { User.lastCpDate = now; return; }
			int sec = User.nextCpSec > 0 ? User.nextCpSec : 180;
			int add = (int)((now - User.lastCpDate).TotalSeconds / sec);
			if ( add > 0 )
			{
				User.cp = Math.Min( User.maxCp, User.cp + add * Math.Max( 1, User.nextCpValue ) );
				User.lastCpDate = User.lastCpDate.AddSeconds( add * sec );
			}
		}

		/// <summary>Adds experience and raises the level by the player level master; true on a level up.</summary>
		public bool AddEx( int ex )
		{
			bool up = false;
			User.ex += ex;
			PlayerLv pl = PlayerLvMaster( User.lv );
			while ( pl != null && User.ex >= pl.nextEx && PlayerLvMaster( User.lv + 1 ) != null )
			{
				User.ex -= pl.nextEx;
				User.lv++;
				pl = PlayerLvMaster( User.lv );
				User.maxCp = pl.maxCp;
				User.cp = User.maxCp;
				User.maxFriend = pl.maxFriendSize;
				up = true;
			}
			return up;
		}

		/// <summary>The user as other players see it.</summary>
		public UserMeta MyMeta()
		{
			UserDeck deck = DeckById( User.selectUserDeckId );
			return new UserMeta { id = User.id, name = User.name, lv = User.lv, friendCode = User.friendCode, selectUserDeckId = (int)User.selectUserDeckId,
				selectItemId = User.selectItemId, homeCity = User.homeCity, birthday = User.birthday, inviteCode = User.inviteCode, lastPlayDate = User.lastPlayDate,
				selectUserDeck = deck == null ? null : Fill( deck ), userAvatarMemberList = Members };
		}

		// =====================================================================
		// other players
		// =====================================================================
		private void BuildOthers()
		{
			DateTime now = Now;
			for ( int i = 0; i < 3; i++ )
			{
				long uid = 2 + i;
				int member = i + 2;
				UserAvatarMember uam = new UserAvatarMember { id = uid * 100 + member, userId = uid, avatarMemberId = member, lv = 5 + i, favorite = true };
				UserAvatarParts head = new UserAvatarParts { id = uid * 100 + 11, userId = uid, avatarPartsId = PartsId( member, AvatarParts.PART_HEAD ), skillLv = 1, createDate = now };
				UserAvatarParts body = new UserAvatarParts { id = uid * 100 + 12, userId = uid, avatarPartsId = PartsId( member, AvatarParts.PART_BODY ), skillLv = 1, createDate = now };
				UserAvatarParts goods = new UserAvatarParts { id = uid * 100 + 13, userId = uid, avatarPartsId = PartsId( member, AvatarParts.PART_GOODS ), skillLv = 1, createDate = now };
				UserAvatarParts bg = new UserAvatarParts { id = uid * 100 + 14, userId = uid, avatarPartsId = PartsId( member, AvatarParts.PART_BG ), skillLv = 1, createDate = now };
				UserDeck deck = new UserDeck { id = uid * 100 + 1, userId = uid, no = 1, name = "Deck 1", userAvatarMemberId = uam.id,
					headUserAvatarPartsId = head.id, bodyUserAvatarPartsId = body.id, goodsUserAvatarPartsId = goods.id, bgUserAvatarPartsId = bg.id,
					userAvatarMember = uam, headUserAvatarParts = head, bodyUserAvatarParts = body, goodsUserAvatarParts = goods, bgUserAvatarParts = bg };
				Others.Add( new UserMeta { id = uid, name = "Fan " + (i + 1), lv = 5 + i * 3, friendCode = "10000000" + uid, selectUserDeckId = (int)deck.id,
					selectItemId = 0, homeCity = 13, birthday = new DateTime( 1998, 5, 5 ), inviteCode = "INV000" + uid, lastPlayDate = now.AddHours( -i ),
					selectUserDeck = deck, userAvatarMemberList = OthersMembers( uid, uam ) } );
			}
			// Fan 1 is a friend already; Fan 2 has sent an offer; Fan 3 is unknown.
			Friends.Add( new UserFriend { id = NextId(), fromUserId = User.id, targetUserId = 2, targetUser = Others[0], friendPoint = 0,
				friendState = UserFriend.FRIEND_STATE_FRIEND, answerDate = now.AddDays( -1 ), offerDate = now.AddDays( -2 ), lastCoopDate = now.AddDays( -1 ) } );
			Friends.Add( new UserFriend { id = NextId(), fromUserId = User.id, targetUserId = 3, targetUser = Others[1], friendPoint = 0,
				friendState = UserFriend.FRIEND_STATE_RECIVE, offerDate = now.AddHours( -3 ) } );
			CountFriends();
		}

		/// <summary>Every player has the six members (as the player does): the leader, and the five others at level 1.</summary>
		private static List<UserAvatarMember> OthersMembers( long uid, UserAvatarMember leader )
		{
			List<UserAvatarMember> list = new List<UserAvatarMember>();
			for ( int m = 1; m <= 6; m++ )
			{
				list.Add( m == leader.avatarMemberId ? leader : new UserAvatarMember { id = uid * 100 + m, userId = uid, avatarMemberId = m, lv = 1 } );
			}
			return list;
		}

		public UserMeta OtherById( long id ) { return Others.Find( o => o.id == id ); }

		public void CountFriends()
		{
			User.friendCount = Friends.FindAll( f => f.friendState == UserFriend.FRIEND_STATE_FRIEND ).Count;
			User.friendOfferCount = Friends.FindAll( f => f.friendState == UserFriend.FRIEND_STATE_OFFER ).Count;
			User.friendReceiveOfferCount = Friends.FindAll( f => f.friendState == UserFriend.FRIEND_STATE_RECIVE ).Count;
		}
	}
}
