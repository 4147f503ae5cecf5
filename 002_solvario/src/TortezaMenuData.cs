/*
 * Keeps the menu's shared state in static fields, so the server layer and every screen read and
 * write one copy for the whole run. Owned cards and avatar parts are held twice: as the server
 * lists, and as converted tables whose list index is the "table no" that screens pass around.
 * Setting UserCardList or UserAvatarPartsList rebuilds those tables and fills names, stats and
 * skills from the master lists, so master data stored beforehand is what gets merged. The id
 * lookups search with Find or FindIndex and give null or -1 when nothing matches. InitListData
 * empties the per-user lists, and ValInit also resets the user and session values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using qualanex.entity;
using qualanex.response;
using qualanex.response.common;
using solvario;

/// <summary>
/// メニュー共通データ.
/// Global menu and user state. TortezaServerConnect stores the server's answers here through the
/// Set* calls and the properties; the screens read them back through the Get* lookups, which
/// search the stored lists. Options and tutorial progress are kept in PlayerPrefs.
/// </summary>
public static class TortezaMenuData
{
	//===================================================================
	// 定数・列挙
	//===================================================================

	// メンバーの並び順 (AvatarMember.orderNo)
	public const int iAVATAR_NO_REIN	= 1;
	/// <summary>
	/// GetMemberColorNo subtracts one from orderNo, so CORPO (2) gives colour number 1 and EDO (6)
	/// gives colour number 5.
	/// </summary>
	public const int iAVATAR_NO_CORPO	= 2;
	public const int iAVATAR_NO_NEKO	= 3;
	public const int iAVATAR_NO_TOKU	= 4;
	public const int iAVATAR_NO_KITA	= 5;
	public const int iAVATAR_NO_EDO		= 6;

	// フロー番号 (Movieshop..Box are indexes into the live screen's next table; Top,
	// chall_pl_info_ext and the rankings are flow numbers)
	public enum eFlowNo {
		Top					= 1,
		LiveMode			= 6,
		Box					= 10,
		Movieshop			= 11,
		Koban_shop			= 13,
		/// <summary>
		/// Koban_shop and Shop share 13, so they are two names for one value and a comparison
		/// cannot tell them apart.
		/// </summary>
		Shop				= 13,
		eve_rankingBegin	= 177,
		eve_ranking02_friend = 178,
		chall_pl_info_ext	= 518,
	}

	// フレンド詳細のボタン (0..5 main menu buttons, 6 back)
	public enum eAvatarScreen {
		eve_live	= 1,
		/// <summary>
		/// max and back share 6: six main buttons take 0 to 5, so the count of main buttons is also
		/// the back button's number.
		/// </summary>
		max			= 6,
		back		= 6,
	}

	public enum eSelect {
		none = -1,
	}

	public enum eAvatarIDData {
		/// <summary>
		/// Num is 6, the same count as the six iAVATAR_NO_ member orders above.
		/// </summary>
		Num = 6,
	}

	// オーディオチャンネル (TortezaAudioManager.eAudio2DCh)
	public enum eChannel {
		bgm		= (int)TortezaAudioManager.eAudio2DCh.BGM,
		/// <summary>
		/// title has no channel of its own; it plays on the audio manager's Voice channel.
		/// </summary>
		title	= (int)TortezaAudioManager.eAudio2DCh.Voice,
	}

	// ゲーム番号 (LiveGameMode: 0 live, 1 rhythm)
	public enum eGameMode {
		rhythm = 1,
	}
	public enum eLiveGameMode {
		/// <summary>
		/// ID_RHYTHM carries the same 1 as eGameMode.rhythm, so either one can be compared against
		/// LiveGameMode.
		/// </summary>
		ID_RHYTHM = 1,
	}
	// the game (LiveGameMode) that starts without a guest: the view (2), which SetGamePlayData plays without a friend deck
	public enum eClearRate {
		keyboard = 2,
	}

	// 難易度 (0 beginner .. 3 pro)
	public enum eDifficult {
		ultimate = 3,
	}

	public enum eAreaListId {
		/// <summary>
		/// Song equals Area.TYPE_LIVE, so the live screen's song-area filter picks the live-type
		/// areas, while LiveAllPinCalc takes TYPE_NORMAL areas as its cities.
		/// </summary>
		Song = Area.TYPE_LIVE,
	}

	public enum eEventMovieType {
		Movie = 1,
		Bingo = 2,
	}

	/// <summary>
	/// The values run on from Spade_Easy = 1, so Spade_Hell is 4, Clover_Easy 5 and Clover_Hard 7;
	/// a member inserted in the middle shifts every value after it.
	/// </summary>
	public enum eFlowMenuSelectJump {
		Spade_Easy = 1,
		Spade_Normal,
		Spade_Hard,
		Spade_Hell,
		Clover_Easy,
		Clover_Normal,
		Clover_Hard,
	}

	public enum eLiveSelectMode {
		Regular = 0,
		Challenge,
	}

	public enum eMenuBgmNo {
		Normal = 0,
		Mmis,
	}

	public enum eMissionType {
		/// <summary>
		/// LIVE reuses MissionCondition.TYPE_MUSIC, so it is compared with a mission condition's
		/// type, not with an area type.
		/// </summary>
		LIVE = MissionCondition.TYPE_MUSIC,
	}

	public enum eMusicId {
		Invalid = -1,
	}

	public enum eShopType {
		konpe = 2,			// ShopResponse: 0 card box, 1 friend, 2 stamina
	}

	public enum eDetailPrevMode {
		List = 0,
		Sell,
	}

	public enum eViewId {
		eEventBingoMission = 1,
	}

	/// <summary>
	/// Each member's name becomes part of a PlayerPrefs key and a page path: shop gives the key
	/// "TUTORIAL_shop" and "WebView/tutorial_shop.html". Renaming a member therefore drops the
	/// stored "seen" flag and points to a different page.
	/// </summary>
	public enum eTutorialInitFlg {
		home = 0,
		member,
		training,
		skill,
		limit,
		spirit,
		friend,
		shop,
		nagoya,
		rhythm_clear,
	}

	// SetSelectParam のインデックス (some callers pass these without a cast, so they are ints)
	public static class eSelectParam {
		/// <summary>
		/// Each value indexes m_select_param, whose length is C_SELECT_PARAM_NUM (32); an index of
		/// 32 or more makes SetSelectParam and GetSelectParam throw.
		/// </summary>
		public const int shop_id			= 0;
		public const int OneSelectNo		= 1;
		/// <summary>
		/// shop_gold shares slot 1 with OneSelectNo, so writing one overwrites the other.
		/// </summary>
		public const int shop_gold			= 1;
		public const int download_movie_id	= 3;
		public const int ScrollPos			= 5;
		public const int prev_flow_type		= 8;
		public const int detail_calc_type	= 9;
		public const int eBingoId			= 10;
		public const int sel_music_id		= 11;
		public const int sel_movie_id		= 12;
		public const int eViewId			= 17;
	}
	public static class eParam {
		public const int Music = 1;
		public const int Movie = 2;
	}
	public static class eMenuParamId {
		/// <summary>
		/// The numbers 18 to 21 in these small classes sit above eSelectParam's highest slot, 17,
		/// and below C_SELECT_PARAM_NUM.
		/// </summary>
		public const int LiveSelectMode = 18;
	}
	public static class eSelectFlowParam {
		public const int Login_EventPointRanking	= 19;
		public const int Login_EventDetailRep		= 20;
	}
	public static class m_paramSELECT {
		public const int _menuChangeType = 21;
	}
	public static class eLiveMode {
		public const int LIVE = 0;
		public const int SOLO = 1;
	}
	public static class eDetailPrev {
		public const int None		= 0;
		public const int GameOption	= 4;
	}

	/// <summary>
	/// Size of m_select_param; ValInit also builds the fresh array with this length.
	/// </summary>
	private const int		C_SELECT_PARAM_NUM	= 32;
	/// <summary>
	/// Prefix of every option key, as in "OPTION_BGM_VOL"; values saved under one prefix are not
	/// found under another.
	/// </summary>
	private const string	C_PREFS_OPTION		= "OPTION_";
	/// <summary>
	/// Prefix of the tutorial keys: the chapter number and the per-screen "seen" flags named from
	/// eTutorialInitFlg.
	/// </summary>
	private const string	C_PREFS_TUTORIAL	= "TUTORIAL_";

	// 譜面速度 (0:x1 1:x1.5 2:x2)
	private static readonly float[] C_NOTE_SPEED_TBL = { 1.0f, 1.5f, 2.0f };
	/// <summary>
	/// Offsets are saved per index as OFFSET_X0 through OFFSET_Z29. GetGameOption always reads 30
	/// of them, whatever length SetGameOption saved last; a missing key reads as 0.
	/// </summary>
	private const int		C_BUTTON_OFFSET_NUM	= 30;	// 6 buttons x 5 GUI patterns

	//===================================================================
	// フロー・セッション
	//===================================================================
	public static bool		UserEnable { get; set; }
	public static int		OldFlowNo { get; set; }
	public static int		EventTopFlowNo { get; set; }
	public static bool		NotEventEndFlg { get; set; }
	public static bool		CommonTexReqFlg { get; set; }
	public static bool		CpCheckFlg { get; set; }
	public static bool		ViewModeFlg { get; set; }
	public static bool		TutorialFlg { get; set; }
	public static bool		TutorialLocalFlg { get; set; }
	public static Dictionary<int, CsyTutorialData> TutorialData { get; set; }
	public static bool		MaintenanceFlg { get; set; }
	public static bool		ForwardFlg { get; set; }
	public static bool		ForwardReqFlg { get; set; }
	public static int		UserAuthResult { get; set; }
	public static DateTime	ReloginTime { get; set; }
	/// <summary>
	/// SetUser sets this to DateTime.Now each time, so it marks when the stamina values in m_user
	/// were last taken from the server.
	/// </summary>
	public static DateTime	UserUpdateTime { get; set; }
	public static bool		AutoTitleSkip { get; set; }
	public static bool		AutoWebViewFlg { get; set; }
	public static int		AutoEventWebViewNo { get; set; }
	public static kyRemoteNotificationScript RemoteNotificationScript { get; set; }
	public static Dictionary<int, TortezaScrollData> ScrollData { get; set; }
	public static string	DownloadFileName { get; set; }
	public static string[]	LoadFileListText { get; set; }
	public static string[]	LocalLoadFileListText { get; set; }
	public static string[]	AvatarDataStrTbl { get; set; }
	public static int		MasterVer { get; set; }
	public static string	MasterVerKey { get; set; }
	public static int		BgmNo { get; set; }
	public static bool		BgmDlUseFlg { get; set; }
	public static TortezaAudioClip BgmDlClip { get; set; }
	public static int		JumpId { get; set; }
	public static int		ExtTopPageNo { get; set; }

	/// <summary>
	/// Starts at -1, and ValInit puts -1 back, so no return flow is pending after a user switch.
	/// </summary>
	private static int		m_game_back_flow_no = -1;
	/// <summary>
	/// ValInit leaves this one as it is, so the value set last survives a user switch.
	/// </summary>
	private static int		m_result_back_flow_no = 10;

	// ゲームシーンから戻る先のフロー (-1:なし)
	public static int GetGameBackFlowNo() {
		return m_game_back_flow_no;
	}
	public static void SetGameBackFlowNo( int no ) {
		m_game_back_flow_no = no;
	}

	// リザルトから戻る先のフロー
	public static int GetResultBackFlowNo() {
		return m_result_back_flow_no;
	}
	public static void SetResultBackFlowNo( int no ) {
		m_result_back_flow_no = no;
	}

	//===================================================================
	// サーバー設定値 (LoginResponse.configDataMap)
	//===================================================================
	public static int		MissionClearCoinFriend { get; set; }
	public static int		MissionClearCoinGuest { get; set; }
	public static int		UserBoxKeepTime { get; set; }
	public static int		GachaMaxCount { get; set; }
	public static int		UseGoldCardExtend { get; set; }
	public static int		UseGoldCardExtendValue { get; set; }
	public static int		UseGoldCp { get; set; }
	public static int		UseGoldFriendExtend { get; set; }
	public static int		UseGoldFriendExtendValue { get; set; }
	public static string	UrlStoreAndroid { get; set; }
	public static string	UrlStoreIos { get; set; }
	public static int		AvatarPartsChangeItemId { get; set; }
	public static string	SupportMailAddress { get; set; }
	public static int		CheckStoryNo { get; set; }
	public static int		BuyGoldLimitValue { get; set; }
	public static bool		ActiveInvite { get; set; }
	public static int		CpChargeSec { get; set; }
	public static int		CpChargeValue { get; set; }
	public static long		LoginBonusStartTime { get; set; }
	public static int		RankingMaxDisplay { get; set; }
	public static int		NextCpUpSec { get; set; }

	private static int		m_limit_max_card_size;
	private static int		m_skill_up_point_count;
	private static int		m_friend_add_max_size;
	private static int		m_friend_offer_max;
	private static string	m_app_version_str;

	public static void SetLimitMaxCardSize( int size ) {
		m_limit_max_card_size = size;
	}
	public static int GetLimitMaxCardSize() {
		return m_limit_max_card_size;
	}
	public static void SetSkillUpPointCount( int count ) {
		m_skill_up_point_count = count;
	}
	public static int GetSkillUpPointCount() {
		return m_skill_up_point_count;
	}
	public static void SetFriendAddMaxSize( int size ) {
		m_friend_add_max_size = size;
	}
	public static int GetFriendAddMaxSize() {
		return m_friend_add_max_size;
	}
	public static void SetFriendOfferMax( int max ) {
		m_friend_offer_max = max;
	}
	public static void SetAppVersionStr( string str ) {
		m_app_version_str = str;
	}

	//===================================================================
	// ユーザー・所持金
	//===================================================================
	private static TortezaUserData	m_user = new TortezaUserData();
	/// <summary>
	/// The User object from the last SetUser call, kept as given. SetCoin, SetRank and the other
	/// setters below write m_user only, so the two can differ until the next SetUser.
	/// </summary>
	private static User				m_server_user;
	private static UpdateData		m_update_data;

	public static List<UserItem>	UserItemList { get; set; }
	public static List<UserItem>	OldUserItemList { get; set; }
	public static List<int>			ExpireItemIdList { get; set; }
	public static List<UserCardVoice> UserCardVoiceList { get; set; }
	public static List<UserDeck>	UserDeckList { get; set; }
	public static List<UserAvatarMember> UserAvatarMemberList { get; set; }

	// サーバーのユーザー情報を保持 (the menu keeps a reference to GetUser(), so it is filled in place)
	public static void SetUser( User user ) {
		// With a null user, m_server_user becomes null and the read of user.gold throws, before
		// any field of m_user changes.
		m_server_user = user;

		m_user.Gold						= user.gold;
		m_user.MaxFriend				= user.maxFriend;
		m_user.NextCpSec				= user.nextCpSec;
		m_user.NextMaxCpSec				= user.nextMaxCpSec;
		m_user.NextCpValue				= user.nextCpValue;
		m_user.ID						= user.id;
		m_user.Name						= user.name;
		m_user.Cp						= user.cp;
		m_user.MaxCp					= user.maxCp;
		m_user.LastCpDate				= user.lastCpDate;
		m_user.Lv						= user.lv;
		m_user.Ex						= user.ex;
		m_user.Point					= user.point;
		m_user.Coin						= user.coin;
		m_user.MaxCardSize				= user.maxCardSize;
		m_user.FriendCount				= user.friendCount;
		m_user.FriendOfferCount			= user.friendOfferCount;
		m_user.FriendReceiveOfferCount	= user.friendReceiveOfferCount;
		m_user.AddFriendSize			= user.addFriendSize;
		m_user.StoryNo					= user.storyNo;
		m_user.LastLoginBonusDate		= user.lastLoginBonusDate;
		m_user.RegistDate				= user.registDate;
		m_user.LastPlayDate				= user.lastPlayDate;
		m_user.LastCoopDate				= user.lastCoopDate;
		m_user.SelectUserDeckId			= user.selectUserDeckId;
		// SelectAchievementId takes the server's selectItemId; ConvertUserMeta maps a friend's
		// record the same way.
		m_user.SelectAchievementId		= user.selectItemId;
		m_user.HomeCity					= user.homeCity;
		m_user.BirthDay					= user.birthday;
		m_user.UserCode					= user.userCode;
		m_user.FriendCode				= user.friendCode;
		m_user.PassWord					= user.password;
		m_user.Role						= user.role;
		m_user.Invite					= user.invite;
		m_user.SupportId				= user.supportId;
		m_user.DevicePf					= user.devicePf;
		m_user.InviteCode				= user.inviteCode;
		m_user.AllowPush				= user.allowPush;
		m_user.Enabled					= user.enabled;
		m_user.DisableLimitDate			= user.disableLimitDate;

		// スタミナ回復の基準時刻
		UserUpdateTime = DateTime.Now;
	}
	/// <summary>
	/// Returns the shared object itself. SetUser refills it, so a held reference sees new values,
	/// but ValInit puts a new object in its place, and a reference taken before then keeps the old
	/// values.
	/// </summary>
	public static TortezaUserData GetUser() {
		return m_user;
	}
	public static User GetServerUserData() {
		return m_server_user;
	}
	public static void SetUpdateData( UpdateData data ) {
		m_update_data = data;
	}
	public static UpdateData GetUpdateData() {
		return m_update_data;
	}

	public static string GetName() {
		return m_user.Name;
	}
	public static void SetRank( int rank ) {
		m_user.Lv = rank;
	}
	public static int GetRank() {
		return m_user.Lv;
	}
	public static void SetCoin( int coin ) {
		m_user.Coin = coin;
	}
	public static int GetCoin() {
		return m_user.Coin;
	}
	/// <summary>
	/// The koban balance is the Gold field of m_user.
	/// </summary>
	public static int GetKoban() {
		return m_user.Gold;
	}
	/// <summary>
	/// SetNorteran and GetSyachihokon write and read the same Point field.
	/// </summary>
	public static void SetNorteran( int point ) {
		m_user.Point = point;
	}
	public static int GetSyachihokon() {
		return m_user.Point;
	}
	/// <summary>
	/// Same effect as SetNowCp: both write m_user.Cp.
	/// </summary>
	public static void SetStaminaNow( int cp ) {
		m_user.Cp = cp;
	}
	public static void SetNowCp( int cp ) {
		m_user.Cp = cp;
	}
	public static int GetStaminaNow() {
		return m_user.Cp;
	}
	public static void SetStaminaMax( int cp ) {
		m_user.MaxCp = cp;
	}
	public static int GetStaminaMax() {
		return m_user.MaxCp;
	}
	public static void SetCardMax( int max ) {
		m_user.MaxCardSize = max;
	}
	public static int GetCardMax() {
		return m_user.MaxCardSize;
	}
	public static void SetMaxFriendSize( int size ) {
		m_user.MaxFriend = size;
	}
	public static int GetMaxFriendSize() {
		return m_user.MaxFriend;
	}
	public static void SetFriendAddSize( int size ) {
		m_user.AddFriendSize = size;
	}
	public static int GetFriendAddSize() {
		return m_user.AddFriendSize;
	}

	// スタミナゲージ (0..1)
	public static float GetStaminaGagePar() {
		// Without this guard a MaxCp of 0 would divide by zero. Otherwise Clamp01 caps the ratio:
		// Cp 5 of 10 gives 0.5, and Cp 12 of 10 gives 1.0.
		if( m_user.MaxCp <= 0 ) {
			return 0.0f;
		}
		return Mathf.Clamp01( (float)m_user.Cp / (float)m_user.MaxCp );
	}

	// 経験値ゲージ (0..1)
	public static float GetExpGagePar() {
		return GetLvExpGagePar( m_user.Lv, m_user.Ex );
	}

	// 指定ランクでの経験値ゲージ (PlayerLv.nextEx is the total exp that reaches the next rank)
	public static float GetLvExpGagePar( int lv, float ex ) {
		TortezaPlayerLv now = GetPlayerLvList( lv );
		// A rank with no stored PlayerLv gives an empty gauge.
		if( now == null ) {
			return 0.0f;
		}
		// The previous rank's NextExp is the total exp at which rank lv began; rank 1 has no rank
		// 0 stored, so its base is 0.
		TortezaPlayerLv prev = GetPlayerLvList( lv - 1 );
		int base_ex = ( prev != null ) ? prev.NextExp : 0;
		// For example, rank 2 NextExp 120 and rank 3 NextExp 300 give base 120 and range 180 for
		// rank 3, so ex 210 shows (210 - 120) / 180 = 0.5.
		int range = now.NextExp - base_ex;
		// A range of zero or less would divide by zero or run backwards, so the gauge shows full.
		if( range <= 0 ) {
			return 1.0f;
		}
		return Mathf.Clamp01( ( ex - base_ex ) / (float)range );
	}

	// 最終ログインからの経過表示
	public static string GetDateTimeDiff( DateTime date ) {
		// A date in the future gives a negative span, which is under one hour and so shows the
		// min_60 text.
		TimeSpan span = DateTime.Now - date;
		if( span.TotalHours < 1.0 ) {
			return fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.min_60 );
		}
		if( span.TotalDays < 1.0 ) {
			// The casts truncate: 5.7 hours shows "5" plus hour_ago, and 2.9 days shows "2" plus
			// day_ago. From 999 days on the fixed day999_ago text is used.
			return ( (int)span.TotalHours ).ToString() + fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.hour_ago );
		}
		if( span.TotalDays < 999.0 ) {
			return ( (int)span.TotalDays ).ToString() + fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.day_ago );
		}
		return fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.day999_ago );
	}

	//===================================================================
	// 新規ユーザー登録情報
	//===================================================================
	private static string	m_init_name;
	private static string	m_init_birthday;
	private static int		m_init_home_city;
	private static int[]	m_init_oshi_member_list;

	public static void SetInitName( string name ) {
		m_init_name = name;
	}
	public static string GetInitName() {
		return m_init_name;
	}
	// 誕生日 (yyyyMMdd)
	public static void SetInitBirthday( string year, string month, string day ) {
		// Only month and day are padded: "3" and "7" become "03" and "07", while the year is
		// joined as given, and a null part throws.
		m_init_birthday = year + month.PadLeft( 2, '0' ) + day.PadLeft( 2, '0' );
	}
	public static string GetInitBirthday() {
		return m_init_birthday;
	}
	public static void SetInitHomeCity( int city ) {
		m_init_home_city = city;
	}
	public static int GetInitHomeCity() {
		return m_init_home_city;
	}
	// 推しメンバー (the first num entries; entry 0 is the leader)
	public static void SetInitOshiMemberList( int[] list, int num ) {
		// Copies the first num entries, so later writes to the caller's array do not reach the
		// stored one; a num larger than list's length makes Array.Copy throw.
		m_init_oshi_member_list = new int[num];
		Array.Copy( list, m_init_oshi_member_list, num );
	}
	public static int[] GetInitOshiMemberList() {
		// Returns the stored array itself, not a copy.
		return m_init_oshi_member_list;
	}

	//===================================================================
	// 引き継ぎ
	//===================================================================
	private static string	m_migration_id;
	private static string	m_migration_pass;

	public static void SetMigrationId( string id ) {
		m_migration_id = id;
	}
	public static string GetMigrationId() {
		return m_migration_id;
	}
	public static void SetMigrationPass( string pass ) {
		m_migration_pass = pass;
	}
	public static string GetMigrationPass() {
		return m_migration_pass;
	}

	//===================================================================
	// マスターデータ
	//===================================================================
	private static List<Card>				m_card_master_list = new List<Card>();
	private static List<AvatarMember>		m_avatar_member_list = new List<AvatarMember>();
	private static List<AvatarMemberLv>		m_avatar_member_lv_list = new List<AvatarMemberLv>();
	private static List<Item>				m_item_list = new List<Item>();
	private static List<TortezaPlayerLv>	m_player_lv_list = new List<TortezaPlayerLv>();
	private static List<Music>				m_music_list = new List<Music>();
	private static List<Movie>				m_movie_list = new List<Movie>();
	private static List<Tips>				m_tips_list = new List<Tips>();
	private static List<Achievement>		m_achievement_list = new List<Achievement>();
	private static List<AvatarParts>		m_avatar_parts_master_list = new List<AvatarParts>();
	private static List<LivePlace>			m_live_place_list = new List<LivePlace>();
	private static List<Terms>				m_terms_list = new List<Terms>();
	public static List<CardVoice>			CardVoiceMasterList { get; set; }

	/// <summary>
	/// Stores the caller's list itself. GetCardListData2, and through it SetCardData and the card
	/// lookups, search this list, so it must not be null when they run.
	/// </summary>
	public static void SetCardMasterList( List<Card> list ) {
		m_card_master_list = list;
	}
	public static List<Card> GetCardMasterList() {
		return m_card_master_list;
	}
	// カードマスター検索
	public static Card GetCardListData2( int card_id ) {
		// Searches by master card id and gives null when the master has no such card.
		return m_card_master_list.Find( i => i.id == card_id );
	}
	public static void SetAvatarMemberList( List<AvatarMember> list ) {
		m_avatar_member_list = list;
	}
	public static List<AvatarMember> GetAvatarMemberList() {
		return m_avatar_member_list;
	}
	public static void SetAvatarMemberLvList( List<AvatarMemberLv> list ) {
		m_avatar_member_lv_list = list;
	}
	public static List<AvatarMemberLv> GetAvatarMemberLvList() {
		return m_avatar_member_lv_list;
	}
	public static void SetItemList( List<Item> list ) {
		m_item_list = list;
	}
	public static List<Item> GetItemList() {
		return m_item_list;
	}
	/// <summary>
	/// The stored rank list is cleared first, so ranks missing from the new list are dropped. Each
	/// entry goes through the single-rank overload, so two entries with the same lv end as one,
	/// holding the later values.
	/// </summary>
	public static void SetPlayerLvList( List<PlayerLv> list ) {
		m_player_lv_list.Clear();
		for( int i = 0; i < list.Count; i++ ) {
			SetPlayerLvList( list[i] );
		}
	}
	// ランク情報の登録 (one rank; an existing rank is replaced)
	public static void SetPlayerLvList( PlayerLv lv ) {
		// Matching is by lv, so a rank already stored keeps its object and place in the list and
		// only its values change.
		TortezaPlayerLv data = m_player_lv_list.Find( i => i.Lv == lv.lv );
		if( data == null ) {
			data = new TortezaPlayerLv();
			m_player_lv_list.Add( data );
		}
		data.Lv				= lv.lv;
		data.MaxCp			= lv.maxCp;
		data.MaxFriendSize	= lv.maxFriendSize;
		data.NextExp		= lv.nextEx;
	}
	public static TortezaPlayerLv GetPlayerLvList( int lv ) {
		// Gives null for an unknown rank, which GetLvExpGagePar turns into an empty gauge.
		return m_player_lv_list.Find( i => i.Lv == lv );
	}
	public static void SetMusicList( List<Music> list ) {
		m_music_list = list;
	}
	public static List<Music> GetMusicList() {
		return m_music_list;
	}
	public static void SetMovieList( List<Movie> list ) {
		m_movie_list = list;
	}
	// 有効なムービー
	public static List<Movie> GetEnableMovieList() {
		// FindAll builds a new list on each call, so changes to the result do not touch
		// m_movie_list.
		return m_movie_list.FindAll( i => i.enabled );
	}
	public static void SetTipsList( List<Tips> list ) {
		m_tips_list = list;
	}
	public static void SetAchievementList( List<Achievement> list ) {
		m_achievement_list = list;
	}
	public static List<Achievement> GetAchievementList() {
		return m_achievement_list;
	}
	public static void SetAvatarPartsMasterList( List<AvatarParts> list ) {
		m_avatar_parts_master_list = list;
	}
	// アバターパーツマスター検索
	public static AvatarParts GetAvatarPartsMasterList( int avatar_parts_id ) {
		return m_avatar_parts_master_list.Find( i => i.id == avatar_parts_id );
	}
	public static void SetLivePlaceList( List<LivePlace> list ) {
		m_live_place_list = list;
	}
	// ライブ会場の追加 (an existing id is replaced)
	public static void AddLivePlaceList( LivePlace place ) {
		// A place already stored keeps its position in the list; a new id goes to the end.
		int idx = m_live_place_list.FindIndex( i => i.id == place.id );
		if( idx >= 0 ) {
			m_live_place_list[idx] = place;
		}
		else {
			m_live_place_list.Add( place );
		}
	}
	public static List<LivePlace> GetLivePlaceList() {
		return m_live_place_list;
	}
	public static void SetTermsList( List<Terms> list ) {
		m_terms_list = list;
	}
	public static List<Terms> GetTermsList() {
		return m_terms_list;
	}

	//===================================================================
	// カード
	//===================================================================
	private static List<TortezaCard>	m_card_tbl = new List<TortezaCard>();		// 所持カード (table no = index)
	private static List<UserCard>		m_user_card_list;
	/// <summary>
	/// Entry card_id - 1 tells whether that master card has been seen. It starts with no entries,
	/// so SetCardAlbum ignores every id until CreateCardListNum runs.
	/// </summary>
	private static bool[]				m_card_album = new bool[0];
	private static int[]				m_dest_card_tbl;
	private static long[]				m_dest_card_id_tbl;		// the chosen cards' ids, as chosen
	private static TortezaCard[]		m_plus_card_tbl = new TortezaCard[0];
	private static int					m_detail_card_id;
	private static int					m_sort;
	private static int					m_server_result;
	private static long					m_favorite_id;
	private static bool					m_favorite;

	public static long		GachaAddCardId { get; set; }
	public static int		GachaAddCardCardID { get; set; }
	public static int		ConvertItemCount { get; set; }
	public static int		CardPicSortType { get; set; }

	// 所持カード一覧 (setting it rebuilds the card table)
	public static List<UserCard> UserCardList {
		get { return m_user_card_list; }
		// The table is cleared and filled again in list order, so table no i is the i-th card
		// given. Two entries with the same id merge through AddCard into one row, and the later
		// one wins, so GetCardCnt can be lower than value.Count. Null leaves the table empty.
		set {
			m_user_card_list = value;
			m_card_tbl.Clear();
			if( value != null ) {
				for( int i = 0; i < value.Count; i++ ) {
					AddCard( value[i] );
				}
			}
		}
	}

	// 図鑑テーブルの確保 (master card count)
	public static void CreateCardListNum( int num ) {
		// A new array of all false; flags set before this call are lost.
		m_card_album = new bool[num];
	}
	public static void SetCardAlbum( int card_id ) {
		// The range check maps card id 1 to index 0; with 200 entries, id 200 sets index 199,
		// while ids 0 and 201 are ignored.
		if( card_id >= 1 && card_id <= m_card_album.Length ) {
			m_card_album[card_id - 1] = true;
		}
	}
	public static bool[] GetCardAlbum() {
		return m_card_album;
	}

	// 所持カードテーブルのクリア
	public static void SetCardCnt( int num ) {
		// The list is new and empty; num sets only its capacity, so GetCardCnt reads 0 afterwards.
		// m_user_card_list is not touched.
		m_card_tbl = new List<TortezaCard>( num );
	}
	public static int GetCardCnt() {
		return m_card_tbl.Count;
	}
	// カードの追加 (a card already held is updated)
	public static void AddCard( UserCard user_card ) {
		// New cards go to the end, so the table nos of the cards already held do not change.
		TortezaCard card = GetCardInId( user_card.id );
		if( card == null ) {
			card = new TortezaCard();
			m_card_tbl.Add( card );
		}
		SetCardData( card, user_card );
	}
	public static void UpdateUserCard( UserCard user_card ) {
		AddCard( user_card );
	}

	// UserCard + マスターから画面用カードを作る
	private static void SetCardData( TortezaCard card, UserCard user_card ) {
		// SetCard runs first, so the user fields written after it hold the user's values. If the
		// master card is missing, a card already held keeps its earlier stats and a new one keeps
		// its defaults.
		Card master = GetCardListData2( user_card.cardId );
		if( master != null ) {
			card.SetCard( master );
		}
		card.CardID		= user_card.cardId;
		card.ID			= user_card.id;
		card.Lv			= user_card.lv;
		card.Exp		= user_card.ex;
		card.TotalExp	= user_card.totalEx;
		card.SkillLv	= user_card.skillLv;
		card.OverLv		= user_card.getOverLv;
		card.Favorite	= user_card.favorite;
		card.Select		= user_card.selected;
		if( master != null ) {
			// Power, Hp and Appeal are taken from the master's row for the user's level; without
			// such a row they keep their earlier values.
			CardLv lv = master.cardLvList.Find( i => i.lv == user_card.lv );
			if( lv != null ) {
				card.Power	= lv.attack;
				card.Hp		= lv.hp;
				card.Appeal	= lv.appeal;
			}
			// 限界突破後の最大Lv
			CardGetOverLv over = master.cardGetOverLvList.Find( i => i.getOverLv == user_card.getOverLv );
			if( over != null ) {
				card.MaxLv = over.maxLv;
			}
		}
	}

	// テーブル番号の一覧
	public static int[] GetCardTbl() {
		// Table nos are the list positions, so with three cards this gives {0, 1, 2}.
		int[] tbl = new int[m_card_tbl.Count];
		for( int i = 0; i < tbl.Length; i++ ) {
			tbl[i] = i;
		}
		return tbl;
	}
	public static TortezaCard GetCard( int no ) {
		// An out-of-range table no gives null, which the callers below turn into -1, 0 or false.
		if( no < 0 || no >= m_card_tbl.Count ) {
			return null;
		}
		return m_card_tbl[no];
	}
	// カード画像番号 (sprites are numbered from 0, card ids from 1)
	public static int GetCardTexNo( int no ) {
		// An invalid table no gives -1; otherwise card id 15 gives sprite 14.
		TortezaCard card = GetCard( no );
		if( card == null ) {
			return -1;
		}
		return GetCardTexNoInID( card.CardID );
	}
	public static int GetCardTexNoInID( int card_id ) {
		return card_id - 1;
	}
	public static TortezaCard GetCardInId( long id ) {
		// Searches by the server's card id (long), not by table no.
		return m_card_tbl.Find( i => i.ID == id );
	}
	public static int GetCardIdToNo( long id ) {
		// FindIndex gives -1 when no held card has that id.
		return m_card_tbl.FindIndex( i => i.ID == id );
	}
	public static long GetTableNoToId( int no ) {
		// An invalid table no gives 0.
		TortezaCard card = GetCard( no );
		if( card == null ) {
			return 0;
		}
		return card.ID;
	}
	// 最大ステータスのカード (picture book)
	public static TortezaCard GetCardMaxStates( int card_id ) {
		// Builds a new card that is not added to the table. Power, Hp and Appeal come from the
		// last row of cardLvList, taken as the top level; a master with no rows leaves them at
		// their defaults.
		Card master = GetCardListData2( card_id );
		if( master == null ) {
			return null;
		}
		TortezaCard card = new TortezaCard();
		card.SetCard( master );
		card.Lv			= card.MaxLv;
		card.SkillLv	= card.SkillMaxLv;
		card.OverLv		= card.OverMaxLv;
		if( master.cardLvList.Count > 0 ) {
			CardLv lv = master.cardLvList[master.cardLvList.Count - 1];
			card.Power	= lv.attack;
			card.Hp		= lv.hp;
			card.Appeal	= lv.appeal;
		}
		return card;
	}
	// 指定Lvのデータ
	public static TortezaCardLv GetLvData( int no, int lv ) {
		// The result is null when the table no, the master card or that level's row is missing.
		TortezaCard card = GetCard( no );
		if( card == null ) {
			return null;
		}
		Card master = GetCardListData2( card.CardID );
		if( master == null ) {
			return null;
		}
		CardLv card_lv = master.cardLvList.Find( i => i.lv == lv );
		if( card_lv == null ) {
			return null;
		}
		TortezaCardLv data = new TortezaCardLv();
		data.SetCardLv( card_lv );
		return data;
	}
	// 次のLvまでの経験値
	public static int GetNextExpCardId( int card_id, int lv ) {
		// Gives 0 when the master card or the level row is missing, the same as for a level that
		// needs no exp.
		Card master = GetCardListData2( card_id );
		if( master == null ) {
			return 0;
		}
		CardLv card_lv = master.cardLvList.Find( i => i.lv == lv );
		if( card_lv == null ) {
			return 0;
		}
		return card_lv.nextEx;
	}
	// 限界突破素材として使えるか (the same card, and the base below its limit)
	public static bool GetLimitBreakOk( int base_no, int material_no ) {
		// A card can never be its own material, and a base at OverMaxLv takes none. For example, a
		// base with OverLv 1 of 3 accepts another copy of the same CardID, or any card of
		// Card.TYPE_GET_OVER.
		TortezaCard base_card = GetCard( base_no );
		TortezaCard material = GetCard( material_no );
		if( base_card == null || material == null || base_no == material_no ) {
			return false;
		}
		if( base_card.OverLv >= base_card.OverMaxLv ) {
			return false;
		}
		return ( material.CardID == base_card.CardID ) || ( material.Type == Card.TYPE_GET_OVER );
	}
	// スキル上げ成功率 (%). material_no -1 sums the selected materials (GetDestCardTbl).
	public static int GetSkillCompPar( int base_no, int material_no ) {
		// Each material's share is 100 / count for the next skill level, truncated. With a count
		// of 3, each material gives 33, so three give 99 and four give 132, which is capped to
		// 100.
		TortezaCard base_card = GetCard( base_no );
		if( base_card == null ) {
			return 0;
		}
		if( material_no < 0 ) {
			int total = 0;
			// Each selected table no is checked through the single-material path, so a selected
			// card that is the base itself, or a card with another skill, adds 0.
			if( m_dest_card_tbl != null ) {
				for( int i = 0; i < m_dest_card_tbl.Length; i++ ) {
					total += GetSkillCompPar( base_no, m_dest_card_tbl[i] );
				}
			}
			return Mathf.Min( total, 100 );
		}
		TortezaCard material = GetCard( material_no );
		// A base already at SkillMaxLv gets 0 from any material.
		if( material == null || base_no == material_no || base_card.SkillLv >= base_card.SkillMaxLv ) {
			return 0;
		}
		// A material counts only if it has the base's skill or is a skill-up card
		// (Card.TYPE_SKILL_UP).
		if( material.SkillId != base_card.SkillId && material.Type != Card.TYPE_SKILL_UP ) {
			return 0;
		}
		Card master = GetCardListData2( base_card.CardID );
		if( master == null || master.skill == null ) {
			return 0;
		}
		// the next level's count is the number of materials it takes
		SkillLv next = master.skill.skillLvList.Find( i => i.lv == base_card.SkillLv + 1 );
		// With no row for the next level, or a count of 0 or less, one material gives 100. A count
		// above 100, such as 150, truncates to 0 and is raised to 1.
		if( next == null || next.count <= 0 ) {
			return 100;
		}
		return Mathf.Max( 1, 100 / next.count );
	}

	// 素材・売却に選んだカード (table nos)
	public static void SetDestCardTbl( int[] tbl ) {
		// The ids are read at once, while the table nos still point at the chosen cards;
		// DeleteTrashCardIdTbl uses this snapshot after the table may have changed. The assignment
		// must come first because GetTrashCardIdTbl reads m_dest_card_tbl. Null gives an empty id
		// list.
		m_dest_card_tbl = tbl;
		m_dest_card_id_tbl = GetTrashCardIdTbl();
	}
	public static int[] GetDestCardTbl() {
		return m_dest_card_tbl;
	}
	// 選んだカードの売却額合計
	public static int GetTotalDestPay() {
		// Adds each card's sellPoint at its current level: levels 1 and 5 with sell points 100 and
		// 300 give 400. Cards whose table no, master or level row is missing add nothing.
		int total = 0;
		if( m_dest_card_tbl == null ) {
			return total;
		}
		for( int i = 0; i < m_dest_card_tbl.Length; i++ ) {
			TortezaCard card = GetCard( m_dest_card_tbl[i] );
			if( card == null ) {
				continue;
			}
			Card master = GetCardListData2( card.CardID );
			if( master == null ) {
				continue;
			}
			CardLv lv = master.cardLvList.Find( j => j.lv == card.Lv );
			if( lv != null ) {
				total += lv.sellPoint;
			}
		}
		return total;
	}
	// 選んだカードのID
	public static long[] GetTrashCardIdTbl() {
		// An id is 0 for any table no that is out of range.
		if( m_dest_card_tbl == null ) {
			return new long[0];
		}
		long[] tbl = new long[m_dest_card_tbl.Length];
		for( int i = 0; i < tbl.Length; i++ ) {
			tbl[i] = GetTableNoToId( m_dest_card_tbl[i] );
		}
		return tbl;
	}
	// 選んだカードを所持テーブルから外す (the cards chosen, though the reply may have rebuilt the table since)
	public static void DeleteTrashCardIdTbl() {
		// Works from the ids taken when the selection was made, not from the table nos, which may
		// no longer point at the same cards.
		long[] tbl = m_dest_card_id_tbl;
		for( int i = 0; i < tbl.Length; i++ ) {
			// Copying tbl[i] into id gives each RemoveAll lambda the value for this pass.
			long id = tbl[i];
			// Removing a row shifts the later table nos down: with cards A, B, C, removing B makes
			// C table no 1.
			m_card_tbl.RemoveAll( c => c.ID == id );
			if( m_user_card_list != null ) {
				m_user_card_list.RemoveAll( c => c.id == id );
			}
		}
		// Clears both the table nos and the id snapshot, so a second call removes nothing.
		SetDestCardTbl( null );
	}

	public static void SetDetailCardId( int no ) {
		m_detail_card_id = no;
	}
	public static int GetDetailCardId() {
		return m_detail_card_id;
	}
	public static void SetSort( int sort ) {
		m_sort = sort;
	}
	public static int GetSort() {
		return m_sort;
	}
	public static void SetServerResult( int result ) {
		m_server_result = result;
	}
	public static int GetServerResult() {
		return m_server_result;
	}
	public static long GetFavoriteId() {
		return m_favorite_id;
	}
	public static bool GetFavorite() {
		return m_favorite;
	}

	// ガチャ等で増えたカード
	public static void SetPlusCardTblNum( int num ) {
		// The table is new and empty; each no later passed to SetPlusCardData must be below num or
		// the write throws.
		m_plus_card_tbl = new TortezaCard[num];
	}
	public static int GetPlusCardTblNum() {
		return m_plus_card_tbl.Length;
	}
	public static void SetPlusCardData( int no, UserCard user_card ) {
		// The card is added to the held table as well, and the slot holds that same object, so
		// later AddCard updates show here. Setting UserCardList builds new objects, so after that
		// the slot still holds the old one.
		AddCard( user_card );
		m_plus_card_tbl[no] = GetCardInId( user_card.id );
	}
	public static TortezaCard GetPlusCardData( int no ) {
		return m_plus_card_tbl[no];
	}

	//===================================================================
	// デッキ
	//===================================================================
	private static List<TortezaDeck>	m_deck_list = new List<TortezaDeck>();
	/// <summary>
	/// Counts from 1 like DeckNo; the live screen subtracts one to get its deck index.
	/// </summary>
	public static int					UseDeckNo { get; set; }

	// デッキ情報の登録 (by deck no; an existing deck is replaced)
	public static void SetDeckDic( UserDeck user_deck ) {
		// Matching is by deck no, so sorting is needed only when a deck is added, which keeps the
		// list in DeckNo order for the lookups below.
		TortezaDeck deck = m_deck_list.Find( i => i.DeckNo == user_deck.no );
		if( deck == null ) {
			deck = new TortezaDeck();
			m_deck_list.Add( deck );
			m_deck_list.Sort( ( a, b ) => a.DeckNo - b.DeckNo );
		}
		deck.ID				= user_deck.id;
		deck.DeckNo			= user_deck.no;
		deck.Name			= user_deck.name;
		deck.AvatarMemberId	= user_deck.userAvatarMemberId;
		deck.AvatarHeadId	= user_deck.headUserAvatarPartsId;
		deck.AvatarBodyId	= user_deck.bodyUserAvatarPartsId;
		deck.AvatarGoodsId	= user_deck.goodsUserAvatarPartsId;
		deck.AvatarBgId		= user_deck.bgUserAvatarPartsId;
		// Six card slots, in deck order; a new array each time.
		deck.IdTbl			= new long[] { user_deck.userCardId1, user_deck.userCardId2, user_deck.userCardId3,
										   user_deck.userCardId4, user_deck.userCardId5, user_deck.userCardId6 };
		// A null head or body part leaves that part's old HeadLv/HeadMax or BodyLv/BodyMax on a
		// deck already stored.
		SetDeckLeaderLv( deck, user_deck.headUserAvatarParts, user_deck.bodyUserAvatarParts );
	}
	private static void SetDeckLeaderLv( TortezaDeck deck, UserAvatarParts head, UserAvatarParts body ) {
		if( head != null ) {
			deck.HeadLv		= head.skillLv;
			deck.HeadMax	= head.skillMax;
		}
		if( body != null ) {
			deck.BodyLv		= body.skillLv;
			deck.BodyMax	= body.skillMax;
		}
	}
	public static bool GetDeckInitFlg() {
		// True as soon as any deck has been stored.
		return m_deck_list.Count > 0;
	}
	// デッキ (index 0 = deck no 1)
	public static TortezaDeck GetDeckDic( int index ) {
		// An int argument picks this overload and a long picks the one below, so a deck ID held in
		// an int would be read as an index.
		return m_deck_list.Find( i => i.DeckNo == index + 1 );
	}
	// デッキ (by deck ID)
	public static TortezaDeck GetDeckDic( long id ) {
		return m_deck_list.Find( i => i.ID == id );
	}
	// デッキの変更 (index 0 = deck no 1)
	public static void ChangeDeckData( int index, TortezaDeck deck ) {
		// The passed object is stored itself, and its DeckNo is overwritten to match index, so the
		// caller's object changes too.
		int idx = m_deck_list.FindIndex( i => i.DeckNo == index + 1 );
		deck.DeckNo = index + 1;
		if( idx >= 0 ) {
			m_deck_list[idx] = deck;
		}
		else {
			m_deck_list.Add( deck );
			m_deck_list.Sort( ( a, b ) => a.DeckNo - b.DeckNo );
		}
	}
	// リーダーの色番号 (member order 1..6 -> 0..5; deck_no is 1-based)
	public static int GetDeckLeaderColorNo( int deck_no ) {
		// The chain is deck no, then the deck's user member ID, then that member's master id, then
		// its orderNo minus one; orderNo 3 gives colour number 2. Any missing step gives 0, the
		// same number as orderNo 1.
		TortezaDeck deck = GetDeckDic( deck_no - 1 );
		if( deck == null ) {
			return 0;
		}
		TortezaAvatarMember member = m_avatar_member_tbl.Find( i => i.ID == deck.AvatarMemberId );
		if( member == null ) {
			return 0;
		}
		return GetMemberColorNo( member.AvatarMemberId );
	}
	private static int GetMemberColorNo( int avatar_member_id ) {
		AvatarMember master = m_avatar_member_list.Find( i => i.id == avatar_member_id );
		// An orderNo of 0 or less would give a negative number, so it falls back to 0.
		if( master == null || master.orderNo <= 0 ) {
			return 0;
		}
		return master.orderNo - 1;
	}

	//===================================================================
	// アバターメンバー
	//===================================================================
	private static List<TortezaAvatarMember>	m_avatar_member_tbl = new List<TortezaAvatarMember>();
	private static AvatarResponse				m_avatar_response;

	// メンバー情報の登録 (by member id; an existing member is updated)
	public static void SetAvatarMemberData( UserAvatarMember user_member ) {
		// The key is the master member id, so one row is kept per member, whatever the user row
		// id.
		TortezaAvatarMember member = GetAvatarMemberDataMemberId( user_member.avatarMemberId );
		if( member == null ) {
			member = new TortezaAvatarMember();
			m_avatar_member_tbl.Add( member );
		}
		member.ID				= user_member.id;
		member.AvatarMemberId	= user_member.avatarMemberId;
		member.Lv				= user_member.lv;
		member.Exp				= user_member.ex;
		member.TotalExp			= user_member.totalEx;
		member.Favorite			= user_member.favorite;
		member.LeaderPlay		= user_member.leaderPlay;
		member.CameraPlay		= user_member.cameraPlay;
	}
	public static void UpdateAvatarMemberData( UserAvatarMember user_member ) {
		SetAvatarMemberData( user_member );
	}
	// 並び順での差し替え
	public static void SetAvatarMemberData( TortezaAvatarMember member, int no ) {
		// Pads with blank members until the index exists: with 2 rows and no 4, three blanks are
		// added at 2, 3 and 4, and row 4 is then replaced.
		while( m_avatar_member_tbl.Count <= no ) {
			m_avatar_member_tbl.Add( new TortezaAvatarMember() );
		}
		m_avatar_member_tbl[no] = member;
	}
	public static TortezaAvatarMember GetAvatarMemberData( int no ) {
		// Out of range gives null.
		if( no < 0 || no >= m_avatar_member_tbl.Count ) {
			return null;
		}
		return m_avatar_member_tbl[no];
	}
	public static TortezaAvatarMember GetAvatarMemberDataMemberId( int avatar_member_id ) {
		return m_avatar_member_tbl.Find( i => i.AvatarMemberId == avatar_member_id );
	}
	// 推しメンバーの色番号 (null when none is a favourite)
	public static int[] GetOshiNoList() {
		// Follows table order: favourites with orderNo 2 and 5 give {1, 4}.
		List<int> list = new List<int>();
		for( int i = 0; i < m_avatar_member_tbl.Count; i++ ) {
			if( m_avatar_member_tbl[i].Favorite ) {
				list.Add( GetMemberColorNo( m_avatar_member_tbl[i].AvatarMemberId ) );
			}
		}
		if( list.Count == 0 ) {
			return null;
		}
		return list.ToArray();
	}
	public static void SetAvatarResponse( AvatarResponse response ) {
		m_avatar_response = response;
	}
	public static AvatarResponse GetAvatarResponse() {
		return m_avatar_response;
	}

	//===================================================================
	// アバターパーツ
	//===================================================================
	private static List<TortezaAvatarParts>	m_avatar_parts_tbl = new List<TortezaAvatarParts>();	// 所持パーツ (table no = index)
	private static List<UserAvatarParts>	m_user_avatar_parts_list;
	/// <summary>
	/// The array index is the master's part value, 0 to 3, and SetAvatarTbl fills one array of
	/// table nos per index; PART_HEAD, PART_BODY, PART_GOODS and PART_BG must fall in that range
	/// for the getters below.
	/// </summary>
	private static int[][]					m_avatar_parts_part_tbl = { new int[0], new int[0], new int[0], new int[0] };
	private static TortezaAvatarParts[]		m_plus_avatar_parts_tbl = new TortezaAvatarParts[0];
	/// <summary>
	/// Server ids of the parts changed by the last update, by slot; SetUpdateAvatarPartsNum sizes
	/// it.
	/// </summary>
	private static long[]					m_update_avatar_parts_id_tbl = new long[0];

	public static int	UpdateAvatarPartsNum { get; set; }
	public static int	AvatarHeadPicSortType { get; set; }
	public static int	AvatarBodyPicSortType { get; set; }
	public static int	ModelViewHeadId { get; set; }
	public static int	ModelViewBodyId { get; set; }
	public static int	ModelViewGoodsId { get; set; }

	// 所持パーツ一覧 (setting it rebuilds the parts table)
	public static List<UserAvatarParts> UserAvatarPartsList {
		get { return m_user_avatar_parts_list; }
		// SetAvatarTbl runs after every part is added because it reads the whole table.
		// AddAvatarParts alone does not refresh the part arrays, so parts added through
		// SetPlusAvatarPartsData or UpdateUserAvatarParts appear in GetAvatarPartsHeadTbl and the
		// like only after SetAvatarTbl runs again.
		set {
			m_user_avatar_parts_list = value;
			m_avatar_parts_tbl.Clear();
			if( value != null ) {
				for( int i = 0; i < value.Count; i++ ) {
					AddAvatarParts( value[i] );
				}
			}
			SetAvatarTbl();
		}
	}

	// パーツの追加 (a part already held is updated)
	public static void AddAvatarParts( UserAvatarParts user_parts ) {
		// As with cards, a new part goes to the end, so the table nos already handed out stay
		// valid.
		TortezaAvatarParts parts = GetAvatarPartsDataInId( user_parts.id );
		if( parts == null ) {
			parts = new TortezaAvatarParts();
			m_avatar_parts_tbl.Add( parts );
		}
		parts.ID				= user_parts.id;
		parts.AvatarPartsId		= user_parts.avatarPartsId;
		parts.SkillLv			= user_parts.skillLv;
		parts.MaxFlg			= user_parts.skillMax;
		parts.Select			= user_parts.selected;
		// Without a master row, the name and skill texts keep their earlier values, or their
		// defaults for a new part.
		AvatarParts master = GetAvatarPartsMasterList( user_parts.avatarPartsId );
		if( master != null ) {
			parts.Name			= master.name;
			parts.Summary		= master.summary;
			parts.SkillName		= master.avatarPartsSkillName;
			if( master.avatarPartsSkillCondition != null ) {
				parts.SkillSummary	= master.avatarPartsSkillCondition.summary;
			}
			if( master.avatarPartsSkillEffect != null ) {
				parts.SkillSummary2	= master.avatarPartsSkillEffect.summary;
				if( master.avatarPartsSkillEffect.avatarPartsSkillEffectLvList != null ) {
					// The maximum skill level is the number of effect level rows: five rows give a
					// maximum of 5.
					parts.SkillMaxLv = master.avatarPartsSkillEffect.avatarPartsSkillEffectLvList.Count;
				}
			}
		}
	}
	public static void UpdateUserAvatarParts( int no, UserAvatarParts user_parts ) {
		// no must be below the length set by SetUpdateAvatarPartsNum, or the write throws.
		AddAvatarParts( user_parts );
		m_update_avatar_parts_id_tbl[no] = user_parts.id;
	}
	// 部位別テーブルの作成
	public static void SetAvatarTbl() {
		// Table order is kept inside each array: a table of head, bg, head gives head {0, 2} and
		// bg {1}. A part whose master is missing appears in no array.
		for( int part = 0; part < m_avatar_parts_part_tbl.Length; part++ ) {
			List<int> list = new List<int>();
			for( int i = 0; i < m_avatar_parts_tbl.Count; i++ ) {
				AvatarParts master = GetAvatarPartsMasterList( m_avatar_parts_tbl[i].AvatarPartsId );
				if( master != null && master.part == part ) {
					list.Add( i );
				}
			}
			m_avatar_parts_part_tbl[part] = list.ToArray();
		}
	}
	// 色の初期化: each part takes its member's colour, the log-2 slot of the member id as the screens read it
	// (TortezaFlowMemberAvatar.SetDeck finds the leader by it); a part the master does not know takes color
	public static void SetAvatarPartsColorInit( int color ) {
		for( int i = 0; i < m_avatar_parts_tbl.Count; i++ ) {
			AvatarParts master = GetAvatarPartsMasterList( m_avatar_parts_tbl[i].AvatarPartsId );
			// The cast truncates the logarithm: member id 1 gives 0, 2 gives 1, and 3 also gives
			// 1.
			m_avatar_parts_tbl[i].ColorNo = master != null ? (int)Mathf.Log( master.avatarMemberId, 2f ) : color;
		}
	}
	public static int[] GetAvatarPartsHeadTbl() {
		// Returns the stored array itself, which is replaced by the next SetAvatarTbl.
		return m_avatar_parts_part_tbl[AvatarParts.PART_HEAD];
	}
	public static int[] GetAvatarPartsBodyTbl() {
		return m_avatar_parts_part_tbl[AvatarParts.PART_BODY];
	}
	public static int[] GetAvatarPartsObjTbl() {
		return m_avatar_parts_part_tbl[AvatarParts.PART_GOODS];
	}
	public static int[] GetAvatarPartsBgTbl() {
		return m_avatar_parts_part_tbl[AvatarParts.PART_BG];
	}
	// 図鑑用: マスターの全パーツID
	private static int[] GetPictureAvatarPartsTbl( int part ) {
		// These arrays hold master part ids in orderNo order, not table nos like
		// GetAvatarPartsHeadTbl, so the two kinds must not be mixed.
		List<AvatarParts> list = m_avatar_parts_master_list.FindAll( i => i.part == part );
		list.Sort( ( a, b ) => a.orderNo - b.orderNo );
		return list.ConvertAll( i => i.id ).ToArray();
	}
	public static int[] GetPictureAvatarPartsHeadTbl() {
		return GetPictureAvatarPartsTbl( AvatarParts.PART_HEAD );
	}
	public static int[] GetPictureAvatarPartsBodyTbl() {
		return GetPictureAvatarPartsTbl( AvatarParts.PART_BODY );
	}
	public static int[] GetPictureAvatarPartsObjTbl() {
		return GetPictureAvatarPartsTbl( AvatarParts.PART_GOODS );
	}
	public static int[] GetPictureAvatarPartsBgTbl() {
		return GetPictureAvatarPartsTbl( AvatarParts.PART_BG );
	}
	public static TortezaAvatarParts GetAvatarPartsDataInId( long id ) {
		// Searches by the server's part id; the live screen turns a deck's part ids into master
		// ids this way.
		return m_avatar_parts_tbl.Find( i => i.ID == id );
	}
	public static TortezaAvatarParts GetAvatarPartsDataInTblId( int no ) {
		if( no < 0 || no >= m_avatar_parts_tbl.Count ) {
			return null;
		}
		return m_avatar_parts_tbl[no];
	}
	public static long GetAvatarPartsId( int no ) {
		// Gives 0 for a table no out of range.
		TortezaAvatarParts parts = GetAvatarPartsDataInTblId( no );
		if( parts == null ) {
			return 0;
		}
		return parts.ID;
	}
	// スキル効果の説明 (the effect summary of the part at that skill level)
	public static string GetAvatarPartsSkillSummary( int avatar_parts_id, int lv ) {
		// The level row fills the {value1}..{value3} placeholders: "+{value1}%" with value1 10
		// reads "+10%". Without a row for lv the placeholders stay in the text, and without a
		// master or effect the result is empty.
		AvatarParts master = GetAvatarPartsMasterList( avatar_parts_id );
		if( master == null || master.avatarPartsSkillEffect == null ) {
			return string.Empty;
		}
		AvatarPartsSkillEffect effect = master.avatarPartsSkillEffect;
		string text = effect.summary ?? string.Empty;
		if( effect.avatarPartsSkillEffectLvList != null ) {
			AvatarPartsSkillEffectLv effect_lv = effect.avatarPartsSkillEffectLvList.Find( i => i.lv == lv );
			if( effect_lv != null ) {
				text = text.Replace( "{value1}", effect_lv.value1.ToString() )
						   .Replace( "{value2}", effect_lv.value2.ToString() )
						   .Replace( "{value3}", effect_lv.value3.ToString() );
			}
		}
		return text;
	}

	// ガチャ等で増えたパーツ
	public static void SetPlusAvatarPartsTblNum( int num ) {
		// As with the card slots, each no later passed to SetPlusAvatarPartsData must be below
		// num.
		m_plus_avatar_parts_tbl = new TortezaAvatarParts[num];
	}
	public static int GetPlusAvatarPartsTblNum() {
		return m_plus_avatar_parts_tbl.Length;
	}
	public static void SetPlusAvatarPartsData( int no, UserAvatarParts user_parts ) {
		// The part is also added to the held table, but the part arrays are not rebuilt here.
		AddAvatarParts( user_parts );
		m_plus_avatar_parts_tbl[no] = GetAvatarPartsDataInId( user_parts.id );
	}
	public static TortezaAvatarParts GetPlusAvatarPartsData( int no ) {
		return m_plus_avatar_parts_tbl[no];
	}
	public static void SetUpdateAvatarPartsNum( int num ) {
		// A new array of zeros; ids from the last update are dropped.
		m_update_avatar_parts_id_tbl = new long[num];
	}
	public static long[] GetUpdateAvatarPartsIdTbl() {
		return m_update_avatar_parts_id_tbl;
	}

	//===================================================================
	// サーバーレスポンス
	//===================================================================
	private static LoginResponse		m_login_response;
	private static SetupResponse		m_setup_response;
	private static HomeResponse			m_home_response;
	private static GachaResponse		m_gacha_response;
	private static ShopResponse			m_shop_response;
	private static CardResponse			m_card_response;
	private static DeckResponse			m_deck_response;
	private static FriendResponse		m_friend_response;
	private static ItemResponse			m_item_response;
	private static UserBoxResponse		m_user_box_response;
	private static GiftCodeResponse		m_gift_code_response;
	private static AchievementResponse	m_achievement_response;
	private static AchievementResponse	m_achievement_response_list;
	private static ReviewResponse		m_review_response;
	private static InquiryResponse		m_inquiry_response;
	private static AreaResponse			m_area_response;
	private static AreaResponse			m_area_response_list;
	private static AreaResponse			m_area_response_result;
	private static AreaResponse			m_area_mission_response;
	/// <summary>
	/// LiveAllPinCalc reads this one: its areaList gives the cities, and its userAreaList marks
	/// those the player has reached.
	/// </summary>
	private static AreaResponse			m_normal_area_response_list;
	private static AreaResponse			m_live_area_response_list;
	private static EventResponse		m_event_list_response;
	private static EventResponse		m_event_detail_response;
	private static EventResponse		m_event_challenge_response;
	private static EventResponse		m_event_bingo_list_response;
	private static EventResponse		m_event_ranking_item_response;
	private static EventResponse		m_event_ranking_music_response;
	private static List<Shop>			m_shop_list;
	private static List<Purchase>		m_shop_purchase_list;
	private static List<UserAchievement> m_user_achievement_list;

	public static void SetLoginResponse( LoginResponse response ) {
		m_login_response = response;
	}
	public static LoginResponse GetLoginResponse() {
		return m_login_response;
	}
	public static void SetSetupResponse( SetupResponse response ) {
		m_setup_response = response;
	}
	public static SetupResponse GetSetupResponse() {
		return m_setup_response;
	}
	public static void SetHomeResponse( HomeResponse response ) {
		m_home_response = response;
	}
	public static HomeResponse GetHomeResponse() {
		return m_home_response;
	}
	public static void SetGachaResponse( GachaResponse response ) {
		m_gacha_response = response;
	}
	public static GachaResponse GetGachaResponse() {
		return m_gacha_response;
	}
	public static void SetShopResponse( ShopResponse response ) {
		m_shop_response = response;
	}
	public static ShopResponse GetShopResponse() {
		return m_shop_response;
	}
	public static void SetShopList( List<Shop> list ) {
		m_shop_list = list;
	}
	public static List<Shop> GetShopList() {
		return m_shop_list;
	}
	public static void SetShopPurchaseList( List<Purchase> list ) {
		m_shop_purchase_list = list;
	}
	public static List<Purchase> GetShopPurchaseList() {
		return m_shop_purchase_list;
	}
	public static void SetCardResponse( CardResponse response ) {
		m_card_response = response;
	}
	public static void SetDeckResponse( DeckResponse response ) {
		m_deck_response = response;
	}
	public static DeckResponse GetDeckResponse() {
		return m_deck_response;
	}
	public static void SetFriendResponse( FriendResponse response ) {
		m_friend_response = response;
	}
	public static void SetItemResponse( ItemResponse response ) {
		m_item_response = response;
	}
	public static ItemResponse GetItemResponse() {
		return m_item_response;
	}
	public static void SetUserBoxResponse( UserBoxResponse response ) {
		m_user_box_response = response;
	}
	public static UserBoxResponse GetUserBoxResponse() {
		return m_user_box_response;
	}
	public static void SetGiftCodeResponse( GiftCodeResponse response ) {
		m_gift_code_response = response;
	}
	public static GiftCodeResponse GetGiftCodeResponse() {
		return m_gift_code_response;
	}
	public static void SetAchievementResponse( AchievementResponse response ) {
		m_achievement_response = response;
	}
	public static void SetAchievementResponseList( AchievementResponse response ) {
		m_achievement_response_list = response;
	}
	public static void SetUserAchievementList( List<UserAchievement> list ) {
		m_user_achievement_list = list;
	}
	public static List<UserAchievement> GetUserAchievementList() {
		return m_user_achievement_list;
	}
	public static void SetReviewResponse( ReviewResponse response ) {
		m_review_response = response;
	}
	public static void SetInquiryResponse( InquiryResponse response ) {
		m_inquiry_response = response;
	}
	public static InquiryResponse GetInquiryResponse() {
		return m_inquiry_response;
	}
	public static void SetAreaResponse( AreaResponse response ) {
		m_area_response = response;
	}
	public static AreaResponse GetAreaResponse() {
		return m_area_response;
	}
	public static void SetAreaResponseList( AreaResponse response ) {
		m_area_response_list = response;
	}
	public static void SetAreaResponseResult( AreaResponse response ) {
		m_area_response_result = response;
	}
	public static AreaResponse GetAreaResponseResult() {
		return m_area_response_result;
	}
	public static void SetAreaMissionResponse( AreaResponse response ) {
		m_area_mission_response = response;
	}
	public static AreaResponse GetAreaMissionResponse() {
		return m_area_mission_response;
	}
	public static void SetNormalAreaResponseList( AreaResponse response ) {
		m_normal_area_response_list = response;
	}
	public static AreaResponse GetNormalAreaResponseList() {
		return m_normal_area_response_list;
	}
	public static void SetLiveAreaResponseList( AreaResponse response ) {
		m_live_area_response_list = response;
	}
	public static AreaResponse GetLiveAreaResponseList() {
		return m_live_area_response_list;
	}
	public static void SetEventListResponse( EventResponse response ) {
		m_event_list_response = response;
	}
	public static EventResponse GetEventListResponse() {
		return m_event_list_response;
	}
	public static void SetEventDetailResponse( EventResponse response ) {
		m_event_detail_response = response;
	}
	public static EventResponse GetEventDetailResponse() {
		return m_event_detail_response;
	}
	public static void SetEventChallengeResponse( EventResponse response ) {
		m_event_challenge_response = response;
	}
	public static EventResponse GetEventChallengeResponse() {
		return m_event_challenge_response;
	}
	public static void SetEventBingoListResponse( EventResponse response ) {
		m_event_bingo_list_response = response;
	}
	public static EventResponse GetEventBingoListResponse() {
		return m_event_bingo_list_response;
	}
	public static void SetEventRankingItemResponse( EventResponse response ) {
		m_event_ranking_item_response = response;
	}
	public static EventResponse GetEventRankingItemResponse() {
		return m_event_ranking_item_response;
	}
	public static void SetEventRankingMusicResponse( EventResponse response ) {
		m_event_ranking_music_response = response;
	}
	/// <summary>
	/// Returns what SetEventRankingMusicResponse stored.
	/// </summary>
	public static EventResponse GetEventRankingMucisResponse() {
		return m_event_ranking_music_response;
	}

	//===================================================================
	// ガチャ
	//===================================================================
	private static TortezaGachaInfo[]	m_gacha_info_tbl = new TortezaGachaInfo[0];
	private static List<Gacha>			m_gacha_list = new List<Gacha>();

	public static int	GachaPageId { get; set; }
	public static int	GachaPageNo { get; set; }
	public static int	AvatarGachaPageNo { get; set; }
	public static bool	CardGachaPageFlg { get; set; }

	public static void SetGachaInfoListNum( int num ) {
		// Replaces the whole table; num must cover every no later passed to SetGachaInfoData.
		m_gacha_info_tbl = new TortezaGachaInfo[num];
	}
	public static void SetGachaInfoData( int no, int id, int type, int price ) {
		m_gacha_info_tbl[no].id		= id;
		m_gacha_info_tbl[no].type	= type;
		m_gacha_info_tbl[no].price	= price;
	}
	public static TortezaGachaInfo GetGachaInfoId( int id ) {
		// Array.Find gives the type's default value when no entry has the id.
		return Array.Find( m_gacha_info_tbl, i => i.id == id );
	}
	public static void SetGachaList( List<Gacha> list ) {
		m_gacha_list = list;
	}
	public static List<Gacha> GetGachaList() {
		return m_gacha_list;
	}
	public static Gacha GetCardGachaInfoId( int id ) {
		// Searches the list from SetGachaList and gives null when no gacha has the id.
		return m_gacha_list.Find( i => i.id == id );
	}

	//===================================================================
	// フレンド
	//===================================================================
	private static TortezaFriendData[]	m_friend_list = new TortezaFriendData[0];
	private static TortezaFriendData[]	m_friend_all_list = new TortezaFriendData[0];
	private static List<UserFriend>		m_user_friend_list;
	private static TortezaFriendData	m_friend_data;
	private static TortezaUserMeta		m_user_meta = new TortezaUserMeta();
	private static TortezaHistoryAvatarMemberFavorite[] m_history_avatar_member = new TortezaHistoryAvatarMemberFavorite[0];

	/// <summary>
	/// The live screen's GuestSelect sets this to the chosen guest's UserMeta as the server sent
	/// it, not converted.
	/// </summary>
	public static UserMeta	GuestUserMeta { get; set; }
	public static bool		GuestCoopFlg { get; set; }

	// 友達リスト
	public static void SetFriendList( FriendResponse response ) {
		// The server list is kept as well as the converted array; a null userFriendList gives an
		// empty array but leaves GetUserFriendList null.
		m_user_friend_list = response.userFriendList;
		m_friend_list = ConvertFriendList( response.userFriendList );
	}
	public static TortezaFriendData[] GetFriendList() {
		return m_friend_list;
	}
	public static List<UserFriend> GetUserFriendList() {
		return m_user_friend_list;
	}
	// 申請リスト
	public static void SetFriendAllList( FriendResponse response ) {
		// Only the converted array is kept; GetUserFriendList still returns the list from
		// SetFriendList.
		m_friend_all_list = ConvertFriendList( response.userFriendList );
	}
	public static TortezaFriendData[] GetFriendAllList() {
		return m_friend_all_list;
	}
	private static TortezaFriendData[] ConvertFriendList( List<UserFriend> list ) {
		if( list == null ) {
			return new TortezaFriendData[0];
		}
		TortezaFriendData[] tbl = new TortezaFriendData[list.Count];
		for( int i = 0; i < tbl.Length; i++ ) {
			UserFriend uf = list[i];
			TortezaFriendData data = new TortezaFriendData();
			data.ID					= uf.id;
			data.FromUserId			= uf.fromUserId;
			data.TargetUserId		= uf.targetUserId;
			data.FriendPoint		= uf.friendPoint;
			data.FriendState		= uf.friendState;
			data.AnswerDate			= uf.answerDate;
			data.OfferDate			= uf.offerDate;
			data.TotalCoopCount		= uf.totalCoopCount;
			data.LastCoopDate		= uf.lastCoopDate;
			data.CheckFriend		= uf.checkFriend;
			// Without a target user, TargetUser keeps its default.
			if( uf.targetUser != null ) {
				data.TargetUser		= ConvertUserMeta( uf.targetUser );
			}
			tbl[i] = data;
		}
		return tbl;
	}
	public static void SetFriendData( TortezaFriendData data ) {
		m_friend_data = data;
	}
	public static TortezaFriendData GetFriendData() {
		return m_friend_data;
	}

	// 相手ユーザー情報
	public static void SetUserMeta( UserMeta user_meta ) {
		m_user_meta = ConvertUserMeta( user_meta );
	}
	public static void SetUserMeta( TortezaUserMeta user_meta ) {
		m_user_meta = user_meta;
	}
	// 取得できなかったユーザー (only the id is kept; an id of 0 or less means no user)
	public static void SetUserMetaError( long id ) {
		// A fresh object with only the id, so every other field reads as its default.
		m_user_meta = new TortezaUserMeta();
		m_user_meta.ID = id;
	}
	public static TortezaUserMeta GetUserMeta() {
		return m_user_meta;
	}
	private static TortezaUserMeta ConvertUserMeta( UserMeta um ) {
		TortezaUserMeta meta = new TortezaUserMeta();
		meta.ID						= um.id;
		meta.Name					= um.name;
		meta.Lv						= um.lv;
		meta.FriendCode				= um.friendCode;
		meta.SelectUserDeckId		= um.selectUserDeckId;
		meta.SelectAchievementId	= um.selectItemId;
		meta.HomeCity				= um.homeCity;
		meta.BirthDay				= um.birthday;
		meta.InviteCode				= um.inviteCode;
		meta.LastPlayDate			= um.lastPlayDate;
		if( um.selectUserDeck != null ) {
			UserDeck ud = um.selectUserDeck;
			TortezaDeck deck = new TortezaDeck();
			deck.ID				= ud.id;
			deck.DeckNo			= ud.no;
			deck.Name			= ud.name;
			deck.AvatarMemberId	= ud.userAvatarMemberId;
			// Unlike SetDeckDic, which stores the user's part ids, these fields hold master
			// avatarPartsId values taken from the nested parts, and 0 when a part is absent; they
			// are not ids for GetAvatarPartsDataInId.
			deck.AvatarHeadId	= ud.headUserAvatarParts != null ? ud.headUserAvatarParts.avatarPartsId : 0;
			deck.AvatarBodyId	= ud.bodyUserAvatarParts != null ? ud.bodyUserAvatarParts.avatarPartsId : 0;
			deck.AvatarGoodsId	= ud.goodsUserAvatarParts != null ? ud.goodsUserAvatarParts.avatarPartsId : 0;
			deck.AvatarBgId		= ud.bgUserAvatarParts != null ? ud.bgUserAvatarParts.avatarPartsId : 0;
			deck.IdTbl			= new long[] { ud.userCardId1, ud.userCardId2, ud.userCardId3, ud.userCardId4, ud.userCardId5, ud.userCardId6 };
			SetDeckLeaderLv( deck, ud.headUserAvatarParts, ud.bodyUserAvatarParts );
			meta.Deck = deck;
		}
		if( um.userAvatarMemberList != null ) {
			// The friend's members go into this meta only; m_avatar_member_tbl is not touched.
			TortezaAvatarMember[] tbl = new TortezaAvatarMember[um.userAvatarMemberList.Count];
			for( int i = 0; i < tbl.Length; i++ ) {
				UserAvatarMember uam = um.userAvatarMemberList[i];
				tbl[i] = new TortezaAvatarMember();
				tbl[i].ID				= uam.id;
				tbl[i].AvatarMemberId	= uam.avatarMemberId;
				tbl[i].Lv				= uam.lv;
				tbl[i].Exp				= uam.ex;
				tbl[i].TotalExp			= uam.totalEx;
				tbl[i].Favorite			= uam.favorite;
				tbl[i].LeaderPlay		= uam.leaderPlay;
				tbl[i].CameraPlay		= uam.cameraPlay;
			}
			meta.AvatarMemberTbl = tbl;
		}
		return meta;
	}

	// メンバーお気に入り履歴
	public static void SetHistoryAvatarMember( List<HistoryAvatarMemberFavorite> list ) {
		// Null gives an empty array, so GetHistoryAvatarMember never returns null after this call.
		if( list == null ) {
			m_history_avatar_member = new TortezaHistoryAvatarMemberFavorite[0];
			return;
		}
		m_history_avatar_member = new TortezaHistoryAvatarMemberFavorite[list.Count];
		for( int i = 0; i < list.Count; i++ ) {
			TortezaHistoryAvatarMemberFavorite data = new TortezaHistoryAvatarMemberFavorite();
			data.ID					= list[i].id;
			data.UserId				= list[i].userId;
			data.UserName			= list[i].userName;
			// The member array is kept as the server sent it.
			data.AfterAvatarMember	= list[i].afterAvatarMemberArray;
			data.ActionDate			= list[i].actionDate;
			m_history_avatar_member[i] = data;
		}
	}
	public static TortezaHistoryAvatarMemberFavorite[] GetHistoryAvatarMember() {
		return m_history_avatar_member;
	}

	//===================================================================
	// ライブ選択
	//===================================================================
	public static int		LiveGameMode { get; set; }
	public static int		LiveMode { get; set; }
	public static int		LiveDiff { get; set; }
	public static int		LiveGameLen { get; set; }
	public static bool		LiveInfoFlg { get; set; }
	public static int		LiveMissionId { get; set; }
	public static int		LiveMovieId { get; set; }
	public static int		LiveMusicId { get; set; }
	public static int		LiveMusicTblNo { get; set; }
	public static int		LiveMovieShopVal { get; set; }
	public static int		LiveAllCityPos { get; set; }
	/// <summary>
	/// GuestSelect stores the guest list's scroll point here in mode 0; in the other modes it uses
	/// LiveSelGuestPos.
	/// </summary>
	public static int		LiveAllGuestPos { get; set; }
	public static int		LiveAllMissionPos { get; set; }
	public static int		LiveAllMoviePos { get; set; }
	public static int		LiveAllMusicPos { get; set; }
	public static int		LiveSelGuestPos { get; set; }
	public static Area		LiveSelAreaData { get; set; }
	public static Mission	LiveSelMissionData { get; set; }
	public static Movie		LiveSelMovieData { get; set; }
	public static Area		CitySelect { get; set; }
	public static int		SelAreaId { get; set; }
	/// <summary>
	/// The index of the chosen guest in the live screen's guest list, written by GuestSelect.
	/// </summary>
	public static int		SelGuestNo { get; set; }
	public static int		SelEventChallengeId { get; set; }
	public static int		SelMusicHighScore { get; set; }
	public static int		SelMusicStamina { get; set; }
	public static bool		LiveToBoxExtend { get; set; }
	public static bool		LiveToGameBackFlg { get; set; }
	public static bool		LiveToGuestDetailFlg { get; set; }
	public static bool		LiveToKobanShop { get; set; }
	public static bool		LiveToMemberMissionFlg { get; set; }
	public static int		LiveToMemberMissionFlowNo { get; set; }
	public static bool		LiveToMovieShopFlg { get; set; }
	public static bool		MovieToKobanFlg { get; set; }
	public static bool		NewCityFlg { get; set; }
	public static bool		FirstMissionFlg { get; set; }
	public static int		LockMissionNum { get; set; }
	public static int		MissionOpenAreaId { get; set; }
	public static bool		MissionOpenFlg { get; set; }
	public static int		PlayKeyNo { get; set; }
	public static long		UserPlayId { get; set; }
	public static int		ContinueCount { get; set; }
	public static bool		UseEventMovie { get; set; }
	public static int		GameOptionPatternType { get; set; }

	private static int		m_music_id;
	private static int[]	m_param_tbl;
	private static int		m_game_clear_count;
	private static int		m_bingo_toku_movie_count;
	private static int		m_marathon_toku_movie_count;

	public static void SetMusicId( int id ) {
		m_music_id = id;
	}
	public static int GetMusicId() {
		return m_music_id;
	}
	// リザルト送信用パラメータ
	public static void SetParamTbl( int[] tbl ) {
		// The array is stored as given, so later writes by the caller show here.
		m_param_tbl = tbl;
	}
	public static int[] GetParamTbl() {
		return m_param_tbl;
	}
	public static void SetGameClearCount( int count ) {
		m_game_clear_count = count;
	}
	public static int GetGameClearCount() {
		return m_game_clear_count;
	}
	public static void SetBingoTokuMovieCount( int count ) {
		m_bingo_toku_movie_count = count;
	}
	public static int GetBingoTokuMovieCount() {
		return m_bingo_toku_movie_count;
	}
	public static void SetMarathonTokuMovieCount( int count ) {
		m_marathon_toku_movie_count = count;
	}
	public static int GetMarathonTokuMovieCount() {
		return m_marathon_toku_movie_count;
	}

	//===================================================================
	// イベント
	//===================================================================
	public static int		EventPageNo { get; set; }
	public static int[]		EventPageTbl { get; set; }
	public static bool		EventBingoLiveFlg { get; set; }
	public static bool		EventChallengeLiveFlg { get; set; }
	public static bool		EventScoreRankingLiveFlg { get; set; }
	public static int		EventBingoSheetNo { get; set; }
	public static bool		BackBingoFlg { get; set; }
	public static bool		ResultToBingFlg { get; set; }
	public static int		BingoAreaId { get; set; }
	public static long		BingoMissionId { get; set; }
	public static long		BingoMissionExId { get; set; }
	public static int		PlayBingoMissionId { get; set; }
	public static int		PlayEventId { get; set; }
	public static long		UserEventId { get; set; }
	public static UserEvent	UserEventData { get; set; }
	public static bool		NewChallengeEventFlg { get; set; }
	public static int		ChallengeEventPoint { get; set; }
	public static Mission	ScoreRankingMissionData { get; set; }
	public static int		ScoreRankingMusicId { get; set; }
	public static int		ScoreRankingRank { get; set; }
	public static int		ScoreRankingType { get; set; }
	public static int		DirectRankingFlg { get; set; }
	public static bool		InterimRankFlg { get; set; }

	private static int		m_bingo_id;
	private static Dictionary<int, bool> m_bingo_sheet_data = new Dictionary<int, bool>();

	// ビンゴイベントの切替 (another event's sheets are forgotten)
	public static void SetBingoId( int id ) {
		// Sheets are dropped only when the id changes: SetBingoId(3) twice keeps the marks, and a
		// later SetBingoId(4) clears them.
		if( m_bingo_id != id ) {
			m_bingo_sheet_data.Clear();
		}
		m_bingo_id = id;
	}
	public static void SetBingoSheetData( int no, bool flg ) {
		// The indexer adds a new sheet or overwrites one already marked.
		m_bingo_sheet_data[no] = flg;
	}
	public static bool GetBingoSheetData( int no ) {
		bool flg;
		// A sheet never set reads as false.
		if( m_bingo_sheet_data.TryGetValue( no, out flg ) ) {
			return flg;
		}
		return false;
	}

	//===================================================================
	// 課金
	//===================================================================
	public static int		FinishReqFlow { get; set; }
	public static bool		NotFinishFlg { get; set; }
	public static long		PurchaseHistoryId { get; set; }
	public static string	TransactionReceipt { get; set; }
	public static BelvevexTransaction TransactionData { get; set; }

	//===================================================================
	// 画面間パラメータ
	//===================================================================
	private static int[]	m_select_param = new int[C_SELECT_PARAM_NUM];
	/// <summary>
	/// Index written by the last SetSelectParam call; ValInit sets it back to 0.
	/// </summary>
	private static int		m_select_param_no;
	private static bool		m_bool_param;
	private static long		m_long_param;
	private static string	m_string_param;
	private static int		m_detail_prev_mode;

	// 選択パラメータ (GetSelectParamNo gives the index set last)
	public static void SetSelectParam( int no, int val ) {
		// An index outside 0 to 31 throws on the array write, before m_select_param_no changes.
		m_select_param[no] = val;
		m_select_param_no = no;
	}
	public static int GetSelectParam( int no ) {
		return m_select_param[no];
	}
	public static int GetSelectParamNo() {
		return m_select_param_no;
	}
	/// <summary>
	/// Single slots: each holds only the value written last.
	/// </summary>
	public static void SetBoolParam( bool flg ) {
		m_bool_param = flg;
	}
	public static bool GetBoolParam() {
		return m_bool_param;
	}
	public static void SetLongParam( long val ) {
		m_long_param = val;
	}
	public static long GetLongParam() {
		return m_long_param;
	}
	public static void SetStringParam( string str ) {
		m_string_param = str;
	}
	public static string GetStringParam() {
		return m_string_param;
	}
	public static void SetDetailPrevMode( int mode ) {
		m_detail_prev_mode = mode;
	}
	public static int GetDetailPrevMode() {
		return m_detail_prev_mode;
	}

	//===================================================================
	// オプション (PlayerPrefs)
	//===================================================================
	private static TortezaCommonOption	m_common_option;
	private static CsyGameSettings		m_game_option;
	/// <summary>
	/// The raw button numbers, kept beside the multipliers in m_game_option so the option screen
	/// can show the chosen button again.
	/// </summary>
	private static int					m_icon_speed_live;
	private static int					m_icon_speed_rhythm;

	// 共通オプション (loaded from PlayerPrefs the first time)
	public static TortezaCommonOption GetCommonOption() {
		// First call only: unsaved values default to full volume, notice and stamina on, and blog
		// 0. Any stored nonzero int reads as on.
		if( m_common_option == null ) {
			m_common_option = new TortezaCommonOption();
			m_common_option.BgmVol		= PlayerPrefs.GetFloat( C_PREFS_OPTION + "BGM_VOL", 1.0f );
			m_common_option.MusicVol	= PlayerPrefs.GetFloat( C_PREFS_OPTION + "MUSIC_VOL", 1.0f );
			m_common_option.SeVol		= PlayerPrefs.GetFloat( C_PREFS_OPTION + "SE_VOL", 1.0f );
			// VoiceCol holds the VOICE_VOL volume.
			m_common_option.VoiceCol	= PlayerPrefs.GetFloat( C_PREFS_OPTION + "VOICE_VOL", 1.0f );
			m_common_option.NoticeFlg	= PlayerPrefs.GetInt( C_PREFS_OPTION + "NOTICE", 1 ) != 0;
			m_common_option.StaminaFlg	= PlayerPrefs.GetInt( C_PREFS_OPTION + "STAMINA", 1 ) != 0;
			m_common_option.BlogVal		= PlayerPrefs.GetInt( C_PREFS_OPTION + "BLOG", 0 );
		}
		return m_common_option;
	}
	// 共通オプションの保存
	public static void SetCommonOption( float bgm, float music, float se, float voice, bool notice, bool stamina, int blog ) {
		// Going through GetCommonOption makes sure the object exists and updates the same object
		// any caller already holds.
		TortezaCommonOption option = GetCommonOption();
		option.BgmVol		= bgm;
		option.MusicVol		= music;
		option.SeVol		= se;
		option.VoiceCol		= voice;
		option.NoticeFlg	= notice;
		option.StaminaFlg	= stamina;
		option.BlogVal		= blog;
		PlayerPrefs.SetFloat( C_PREFS_OPTION + "BGM_VOL", bgm );
		PlayerPrefs.SetFloat( C_PREFS_OPTION + "MUSIC_VOL", music );
		PlayerPrefs.SetFloat( C_PREFS_OPTION + "SE_VOL", se );
		PlayerPrefs.SetFloat( C_PREFS_OPTION + "VOICE_VOL", voice );
		PlayerPrefs.SetInt( C_PREFS_OPTION + "NOTICE", notice ? 1 : 0 );
		PlayerPrefs.SetInt( C_PREFS_OPTION + "STAMINA", stamina ? 1 : 0 );
		PlayerPrefs.SetInt( C_PREFS_OPTION + "BLOG", blog );
		// PlayerPrefs.Save writes the values to disk now, not only at exit.
		PlayerPrefs.Save();
	}

	// ゲームオプション (loaded from PlayerPrefs the first time)
	public static CsyGameSettings GetGameOption() {
		if( m_game_option == null ) {
			// m_game_option must be created before ApplyGameOption, which writes into it.
			m_game_option = new CsyGameSettings();
			Vector3[] offsets = new Vector3[C_BUTTON_OFFSET_NUM];
			for( int i = 0; i < offsets.Length; i++ ) {
				offsets[i] = new Vector3( PlayerPrefs.GetFloat( C_PREFS_OPTION + "OFFSET_X" + i, 0.0f ),
										  PlayerPrefs.GetFloat( C_PREFS_OPTION + "OFFSET_Y" + i, 0.0f ),
										  PlayerPrefs.GetFloat( C_PREFS_OPTION + "OFFSET_Z" + i, 0.0f ) );
			}
			ApplyGameOption(
				PlayerPrefs.GetInt( C_PREFS_OPTION + "SPEED_LIVE", 0 ),
				PlayerPrefs.GetInt( C_PREFS_OPTION + "SPEED_RHYTHM", 0 ),
				PlayerPrefs.GetInt( C_PREFS_OPTION + "ICON_LIVE", 0 ),
				PlayerPrefs.GetInt( C_PREFS_OPTION + "ICON_RHYTHM", 0 ),
				PlayerPrefs.GetInt( C_PREFS_OPTION + "COMBO_LIVE", 0 ),
				PlayerPrefs.GetInt( C_PREFS_OPTION + "COMBO_RHYTHM", 0 ),
				PlayerPrefs.GetInt( C_PREFS_OPTION + "RATING_LIVE", 0 ),
				PlayerPrefs.GetInt( C_PREFS_OPTION + "RATING_RHYTHM", 0 ),
				PlayerPrefs.GetInt( C_PREFS_OPTION + "CUTIN_LIVE", 0 ),
				PlayerPrefs.GetInt( C_PREFS_OPTION + "CUTIN_RHYTHM", 0 ),
				PlayerPrefs.GetInt( C_PREFS_OPTION + "CHIME", 0 ),
				PlayerPrefs.GetInt( C_PREFS_OPTION + "NOTE_DIRECTION", 0 ),
				PlayerPrefs.GetInt( C_PREFS_OPTION + "GUI_PATTERN", 0 ),
				offsets,
				PlayerPrefs.GetInt( C_PREFS_OPTION + "CALL", 0 ) );
		}
		return m_game_option;
	}
	public static int GetGameOptionIconSpeedLive() {
		// Loads the options first; without this call m_icon_speed_live would read 0 until
		// something else loaded them.
		GetGameOption();
		return m_icon_speed_live;
	}
	public static int GetGameOptionIconSpeedRhythm() {
		GetGameOption();
		return m_icon_speed_rhythm;
	}
	// ゲームオプションの保存 (the on/off values are button numbers: 0 on, 1 off)
	public static void SetGameOption( int speed_live, int speed_rhythm, int icon_live, int icon_rhythm,
									  int combo_live, int combo_rhythm, int rating_live, int rating_rhythm,
									  int cutin_live, int cutin_rhythm, int chime, int note_direction,
									  int gui_pattern, Vector3[] offsets, int call ) {
		// ApplyGameOption writes into m_game_option, so the object is loaded first.
		GetGameOption();
		ApplyGameOption( speed_live, speed_rhythm, icon_live, icon_rhythm, combo_live, combo_rhythm,
						 rating_live, rating_rhythm, cutin_live, cutin_rhythm, chime, note_direction,
						 gui_pattern, offsets, call );
		PlayerPrefs.SetInt( C_PREFS_OPTION + "SPEED_LIVE", speed_live );
		PlayerPrefs.SetInt( C_PREFS_OPTION + "SPEED_RHYTHM", speed_rhythm );
		PlayerPrefs.SetInt( C_PREFS_OPTION + "ICON_LIVE", icon_live );
		PlayerPrefs.SetInt( C_PREFS_OPTION + "ICON_RHYTHM", icon_rhythm );
		PlayerPrefs.SetInt( C_PREFS_OPTION + "COMBO_LIVE", combo_live );
		PlayerPrefs.SetInt( C_PREFS_OPTION + "COMBO_RHYTHM", combo_rhythm );
		PlayerPrefs.SetInt( C_PREFS_OPTION + "RATING_LIVE", rating_live );
		PlayerPrefs.SetInt( C_PREFS_OPTION + "RATING_RHYTHM", rating_rhythm );
		PlayerPrefs.SetInt( C_PREFS_OPTION + "CUTIN_LIVE", cutin_live );
		PlayerPrefs.SetInt( C_PREFS_OPTION + "CUTIN_RHYTHM", cutin_rhythm );
		PlayerPrefs.SetInt( C_PREFS_OPTION + "CHIME", chime );
		PlayerPrefs.SetInt( C_PREFS_OPTION + "NOTE_DIRECTION", note_direction );
		PlayerPrefs.SetInt( C_PREFS_OPTION + "GUI_PATTERN", gui_pattern );
		PlayerPrefs.SetInt( C_PREFS_OPTION + "CALL", call );
		// A null offsets array saves no offset keys, while ApplyGameOption has already stored the
		// null in ButtonOffsets.
		if( offsets != null ) {
			for( int i = 0; i < offsets.Length; i++ ) {
				PlayerPrefs.SetFloat( C_PREFS_OPTION + "OFFSET_X" + i, offsets[i].x );
				PlayerPrefs.SetFloat( C_PREFS_OPTION + "OFFSET_Y" + i, offsets[i].y );
				PlayerPrefs.SetFloat( C_PREFS_OPTION + "OFFSET_Z" + i, offsets[i].z );
			}
		}
		PlayerPrefs.Save();
	}
	private static void ApplyGameOption( int speed_live, int speed_rhythm, int icon_live, int icon_rhythm,
										 int combo_live, int combo_rhythm, int rating_live, int rating_rhythm,
										 int cutin_live, int cutin_rhythm, int chime, int note_direction,
										 int gui_pattern, Vector3[] offsets, int call ) {
		m_icon_speed_live	= speed_live;
		m_icon_speed_rhythm	= speed_rhythm;
		// The index is clamped to the table: 1 gives 1.5, while 5 gives 2.0 and -1 gives 1.0;
		// m_icon_speed_live keeps the unclamped number.
		m_game_option.NoteSpeedLive					= C_NOTE_SPEED_TBL[Mathf.Clamp( speed_live, 0, C_NOTE_SPEED_TBL.Length - 1 )];
		m_game_option.NoteSpeedRhythm				= C_NOTE_SPEED_TBL[Mathf.Clamp( speed_rhythm, 0, C_NOTE_SPEED_TBL.Length - 1 )];
		m_game_option.IconDesignLive				= icon_live;
		m_game_option.IconDesignRhythm				= icon_rhythm;
		m_game_option.ComboDisplayPositionLive		= combo_live;
		m_game_option.ComboDisplayPositionRhythm	= combo_rhythm;
		m_game_option.RatingDisplayPositionLive		= rating_live;
		m_game_option.RatingDisplayPositionRhythm	= rating_rhythm;
		// Button 0 means on, so cutin 0 gives true and cutin 1 gives false.
		m_game_option.SkillActivationDisplayLive	= ( cutin_live == 0 );
		m_game_option.SkillActivationDisplayRhythm	= ( cutin_rhythm == 0 );
		m_game_option.Chime							= ( chime == 0 );
		// The int is cast as it comes, with no range check.
		m_game_option.NoteDirection					= (CsyGameSettings.eNoteDirection)note_direction;
		m_game_option.GUIPattern					= gui_pattern;
		// The array itself is stored, not a copy.
		m_game_option.ButtonOffsets					= offsets;
		m_game_option.CallDisplay					= ( call == 0 );
	}
	// 表示パターンの変更 (not saved; the tutorial forces a layout for one play)
	public static void SetGuiPattern( int pattern ) {
		// The change stays in the loaded options until something writes GUIPattern again; a later
		// SetGameOption saves the pattern it is given.
		GetGameOption().GUIPattern = pattern;
	}

	//===================================================================
	// チュートリアル (PlayerPrefs)
	//===================================================================
	public static void SetTutorialChapterNo( int no ) {
		// Saved at once, so the chapter survives a restart.
		PlayerPrefs.SetInt( C_PREFS_TUTORIAL + "CHAPTER_NO", no );
		PlayerPrefs.Save();
	}
	public static int GetTutorialChapterNo() {
		return PlayerPrefs.GetInt( C_PREFS_TUTORIAL + "CHAPTER_NO", 0 );
	}
	// チュートリアルのWebViewを見たか
	public static bool GetTutorialWebview( eTutorialInitFlg flg ) {
		// Reads the flag under a key named after the member; a flag never set reads as not seen.
		return PlayerPrefs.GetInt( C_PREFS_TUTORIAL + flg.ToString(), 0 ) != 0;
	}
	public static void SetTutorialWebview( eTutorialInitFlg flg ) {
		PlayerPrefs.SetInt( C_PREFS_TUTORIAL + flg.ToString(), 1 );
		PlayerPrefs.Save();
	}
	public static string GetTutorialUrl( eTutorialInitFlg flg ) {
		// A relative page path built from the member name.
		return "WebView/tutorial_" + flg.ToString() + ".html";
	}
	// 見たフラグを全て戻す
	public static void InitTutorialFlgDebug() {
		// Deletes the seen flag of every eTutorialInitFlg member; the CHAPTER_NO key is kept.
		foreach( eTutorialInitFlg flg in Enum.GetValues( typeof( eTutorialInitFlg ) ) ) {
			PlayerPrefs.DeleteKey( C_PREFS_TUTORIAL + flg.ToString() );
		}
		PlayerPrefs.Save();
	}

	//===================================================================
	// 初期化
	//===================================================================
	// ログイン前: ユーザー毎のリストを空にする
	public static void InitListData() {
		// The card table is cleared before SetDestCardTbl(null), so the selection and its id
		// snapshot start empty too.
		m_card_tbl.Clear();
		m_user_card_list = null;
		SetDestCardTbl( null );
		m_plus_card_tbl = new TortezaCard[0];
		m_deck_list.Clear();
		m_avatar_member_tbl.Clear();
		m_avatar_parts_tbl.Clear();
		m_user_avatar_parts_list = null;
		// Run after the parts table is cleared, so all four part arrays become empty.
		SetAvatarTbl();
		m_plus_avatar_parts_tbl = new TortezaAvatarParts[0];
		m_update_avatar_parts_id_tbl = new long[0];
		m_friend_list = new TortezaFriendData[0];
		m_friend_all_list = new TortezaFriendData[0];
		m_user_friend_list = null;
		UserItemList = null;
		UserDeckList = null;
		UserAvatarMemberList = null;
		UserCardVoiceList = null;
	}
	// ユーザー切替時: セッションの値を戻す
	public static void ValInit() {
		// InitListData runs first, then m_user is replaced by a new object, so references taken
		// earlier from GetUser keep the old user. Options, master data, stored responses and
		// m_result_back_flow_no are left as they are.
		InitListData();
		m_user = new TortezaUserData();
		m_server_user = null;
		m_update_data = null;
		UserEnable = false;
		m_game_back_flow_no = -1;
		// A new array drops every value screens had passed through SetSelectParam.
		m_select_param = new int[C_SELECT_PARAM_NUM];
		m_select_param_no = 0;
		TutorialFlg = false;
		TutorialLocalFlg = false;
		TutorialData = null;
		EventTopFlowNo = 0;
		NotEventEndFlg = false;
		UserEventId = 0;
		UserEventData = null;
	}
}
