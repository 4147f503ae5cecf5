/*
 * Holds the integer IDs for every screen flow, the slot indexes for flow handover data and the
 * tutorial step values, all as compile-time constants read through the type name. The class
 * derives from MonoBehaviour but declares no instance members. Flow IDs are grouped by range:
 * single digits and 10–15 for startup and main menu screens, a hundreds block for each area's
 * sub-screens, and 10000 and up for the game and character view. No two FLOW_ values are equal. C#
 * does not reject duplicate const values, so a new ID has to be checked by hand against the other
 * FLOW_ values.
 */
using UnityEngine;

/// <summary>
/// フロー定数
/// </summary>
public class TortezaFlowConst : MonoBehaviour {
	// フロー番号
	public const int FLOW_LOGO							= 0;
	/// <summary>
	/// Startup screens use 0 through 5 in a row, and 6 to 9 stay free, so another startup step can
	/// go there without colliding with the main menu values that start at 10.
	/// </summary>
	public const int FLOW_USER_CONF						= 1;
	public const int FLOW_TITLE							= 2;
	public const int FLOW_PLAYER_INFO					= 3;
	public const int FLOW_SETUP_INIT					= 4;
	public const int FLOW_OSHI_INIT						= 5;
	/// <summary>
	/// The six main menu areas take 10 to 15. Sub-screens sit in separate blocks by prefix:
	/// FLOW_LIVE_ in 100–178, member and training names in 201–292, friend and invitation names in
	/// 301–343, fan map detail at 350, movie, gacha and shop in 401–474, and FLOW_EXT_ in 501–518.
	/// </summary>
	public const int FLOW_HOME							= 10;
	public const int FLOW_LIVE							= 11;
	public const int FLOW_MEMBER						= 12;
	public const int FLOW_FANMAP						= 13;
	public const int FLOW_SHOP							= 14;
	public const int FLOW_EXT							= 15;

	/// <summary>
	/// 9000 keeps the test flow well clear of every screen block.
	/// </summary>
	public const int FLOW_TEST							= 9000;

	/// <summary>
	/// 9999 lies outside every screen block but below FLOW_GAME at 10000, so a range test such as
	/// value &lt; 10000 would count it along with the screens.
	/// </summary>
	public const int FLOW_BACK							= 9999;
	/// <summary>
	/// The live constants are not declared in numeric order, because the entries 100–103 are
	/// interleaved with their blocks. Scan the whole group before picking a value; 104–109, 119,
	/// 124–129, 136–139, 144–149, 154–159 and 179–199 are unused.
	/// </summary>
	public const int FLOW_LIVE_TOP						= 100;
	public const int FLOW_WHOLE_COUNTRY_LIVE			= 101;
	public const int FLOW_WHOLE_COUNTRY_LIVE_STAGE_SEL	= 110;
	public const int FLOW_WHOLE_COUNTRY_LIVE_MISSION_SEL		= 111;
	public const int FLOW_WHOLE_COUNTRY_LIVE_MUSIC_SEL	= 112;
	public const int FLOW_WHOLE_COUNTRY_LIVE_MOVIE_SEL	= 113;
	public const int FLOW_WHOLE_COUNTRY_LIVE_DIFFICULTY_SEL = 114;
	public const int FLOW_WHOLE_COUNTRY_LIVE_RESULT		= 115;
	public const int FLOW_WHOLE_COUNTRY_LIVE_SISTER_CITY = 116;
	public const int FLOW_WHOLE_COUNTRY_LIVE_MISSION_COMPLETE = 117;
	public const int FLOW_WHOLE_COUNTRY_LIVE_STAMINA_CHECK = 118;
	/// <summary>
	/// The experience entry at 102 owns 130–135, which mirror the nationwide screens: music, movie
	/// and difficulty select, result and stamina check at 130–134 line up with 112–115 and 118 in
	/// the same order.
	/// </summary>
	public const int FLOW_LIVE_EXPERIENCE				= 102;
	public const int FLOW_LIVE_EXPERIENCE_MUSIC_SEL		= 130;
	public const int FLOW_LIVE_EXPERIENCE_MOVIE_SEL		= 131;
	public const int FLOW_LIVE_EXPERIENCE_DIFFICULTY_SEL = 132;
	public const int FLOW_LIVE_EXPERIENCE_RESULT		= 133;
	public const int FLOW_LIVE_EXPERIENCE_STAMINA_CHECK = 134;
	public const int FLOW_LIVE_EXPERIENCE_GUEST_DETAIL	= 135;
	public const int FLOW_LIVE_EVENT					= 103;
	/// <summary>
	/// Member mission and mission list pair up across the two live modes, with 120–121 for
	/// nationwide and 122–123 for experience.
	/// </summary>
	public const int FLOW_WHOLE_COUNTRY_LIVE_MEMBER_MISSION = 120;
	public const int FLOW_WHOLE_COUNTRY_LIVE_MISSION_LIST = 121;
	public const int FLOW_LIVE_EXPERIENCE_MEMBER_MISSION = 122;
	public const int FLOW_LIVE_EXPERIENCE_MISSION_LIST 	= 123;
	/// <summary>
	/// Stamina consumption and record follow the same pairing, with 140–141 for nationwide and
	/// 142–143 for experience.
	/// </summary>
	public const int FLOW_WHONE_COUNTRY_LIVE_STAMINA_CONSUMPTION = 140;
	public const int FLOW_WHONE_COUNTRY_LIVE_RECORD = 141;
	public const int FLOW_LIVE_EXPERIENCE_STAMINA_CONSUMPTION = 142;
	public const int FLOW_LIVE_EXPERIENCE_RECORD = 143;
	public const int FLOW_LIVE_MEMBER_MISSION_TOP = 150;
	public const int FLOW_LIVE_MEMBER_MISSION_LIST = 151;
	public const int FLOW_LIVE_MEMBER_MISSION_RANKING_TOP = 152;
	public const int FLOW_LIVE_MEMBER_MISSION_RANKING = 153;
	/// <summary>
	/// Event screens run without gaps from 160 to 178, so the first free value after them is 179.
	/// The event menu entry itself is 103.
	/// </summary>
	public const int FLOW_LIVE_EVENT_TOP				= 160;
	public const int FLOW_LIVE_EVENT_TRIAL				= 161;
	public const int FLOW_LIVE_EVENT_BINGO				= 162;
	public const int FLOW_LIVE_EVENT_SCORE_BATTLE		= 163;
	public const int FLOW_LIVE_EVENT_SCORE_RANKING		= 164;
	public const int FLOW_LIVE_EVENT_DERASUGO			= 165;
	public const int FLOW_LIVE_EVENT_RANKING			= 166;
	public const int FLOW_LIVE_EVENT_REWARD_DETILE		= 167;
	public const int FLOW_LIVE_EVENT_REWARD_LIST		= 168;
	public const int FLOW_LIVE_EVENT_GIFT_TOTAL_POINT	= 169;
	public const int FLOW_LIVE_EVENT_GIFT_RANKING		= 170;
	public const int FLOW_LIVE_EVENT_BINGO_GIFT			= 171;
	public const int FLOW_LIVE_EVENT_CHALLENGE_MISSION	= 172;
	public const int FLOW_LIVE_EVENT_ALL_USER_TOTAL_POINT = 173;
	public const int FLOW_LIVE_EVENT_BINGO_MISSION		= 174;
	public const int FLOW_LIVE_EVENT_BINGO_MISSION_LIST	= 175;
	public const int FLOW_LIVE_EVENT_SCORE_RANKING_SELECT = 176;
	public const int FLOW_LIVE_EVENT_SCORE_RANKING_TOP	= 177;
	public const int FLOW_LIVE_EVENT_MARATHON_RANKING	= 178;

	/// <summary>
	/// Member area entries 201–206 are declared ahead of their blocks. Formation at 201 owns
	/// 210–226, which at seventeen values is the largest block here.
	/// </summary>
	public const int FLOW_MEMBER_MEMBER_FOMATION		= 201;

	public const int FLOW_MEMBER_AVATAR_CHANGE			= 210;
	public const int FLOW_MEMBER_DECK_CHANGE			= 211;
	public const int FLOW_MEMBER_HEAD_CHANGE			= 212;
	public const int FLOW_MEMBER_BODY_CHANGE			= 213;
	public const int FLOW_MEMBER_ITEM_CHANGE			= 214;
	public const int FLOW_MEMBER_BG_CHANGE				= 215;
	public const int FLOW_MEMBER_HEAD_LIST				= 216;
	public const int FLOW_MEMBER_BODY_LIST				= 217;
	public const int FLOW_MEMBER_ITEM_LIST				= 218;
	public const int FLOW_MEMBER_BG_LIST				= 219;
	public const int FLOW_MEMBER_HEAD_DETAIL			= 220;
	public const int FLOW_MEMBER_BODY_DETAIL			= 221;
	public const int FLOW_MEMBER_DECK_ONE_CARD_SELECT_BOX= 222;
	public const int FLOW_MEMBER_DECK_FIVE_CARD_SELECT_BOX= 223;
	public const int FLOW_MEMBER_DECK_ONE_CARD_DETAIL	= 224;
	public const int FLOW_MEMBER_DECK_FIVE_CARD_DETAIL	= 225;
	public const int FLOW_MEMBER_LEADER_DETAIL			= 226;

	/// <summary>
	/// Strengthening at 202 uses 230–234. Across the member area, 250–259 and 270–279 are skipped,
	/// so an entry's last digit does not give its block: 204 owns 260–267 and 205 owns 280–283.
	/// </summary>
	public const int FLOW_STRENGTHENING_TRAINING		= 202;
	public const int FLOW_STRENGTHENING_BASE_SELECT_BOX	= 230;
	public const int FLOW_STRENGTHENING_SELECT_CHECK	= 231;
	public const int FLOW_STRENGTHENING_CARD_DETAIL		= 232;
	public const int FLOW_STRENGTHENING_VIEW			= 233;
	public const int FLOW_STRENGTHENING_LVUP			= 234;

	public const int FLOW_SKILL_TRAINING				= 203;
	public const int FLOW_SKILL_BASE_SELECT_BOX			= 240;
	public const int FLOW_SKILL_SELECT_CHECK			= 241;
	public const int FLOW_SKILL_CARD_DETAIL				= 242;
	public const int FLOW_SKILL_VIEW					= 243;
	public const int FLOW_SKILL_CARD_DETAIL2			= 244;
	public const int FLOW_SKILL_CARD_SELECT_BOX			= 245;
	public const int FLOW_SKILL_SELECT_CHECK2			= 246;
	public const int FLOW_SKILL_CARD_DETAIL3			= 247;
	public const int FLOW_SKILL_LVPU					= 248;

	public const int FLOW_LIMIT_BREAK					= 204;
	public const int FLOW_LIMIT_BREAK_BASE_SELECT_BOX	= 260;
	public const int FLOW_LIMIT_BREAK_SELECT_CHECK		= 261;
	public const int FLOW_LIMIT_BREAK_CARD_DETAIL		= 262;
	public const int FLOW_LIMIT_BREAK_VIEW				= 263;
	public const int FLOW_LIMIT_BREAK_CARD_SELECT_BOX	= 264;
	public const int FLOW_LIMIT_BREAK_SELECT_CHECK2		= 265;
	public const int FLOW_LIMIT_BREAK_CARD_DETAIL2		= 266;
	public const int FLOW_LIMIT_BREAK_LVUP				= 267;

	public const int FLOW_SOUL_CONVERSION				= 205;
	public const int FLOW_SOUL_CONVERSION_SELECT_BOX	= 280;
	public const int FLOW_SOUL_CONVERSION_SELECT_CHECK	= 281;
	public const int FLOW_SOUL_CONVERSION_CARD_DETAIL	= 282;
	public const int FLOW_SOUL_CONVERSION_VIEW			= 283;

	/// <summary>
	/// Card box at 206 takes 290–292, the last block before the friend range at 300.
	/// </summary>
	public const int FLOW_CARD_BOX						= 206;
	public const int FLOW_CARD_BOX_SELECT				= 290;
	public const int FLOW_CARD_BOX_CHECK				= 291;
	public const int FLOW_CARD_BOX_CARD_DETAIL			= 292;

	/// <summary>
	/// In the friend area, entry 30k owns the block starting at 3k0: 301 has 310–311, 302 has
	/// 320–323, 303 has 330–334 and 304 has 340–343.
	/// </summary>
	public const int FLOW_FRIEND_LIST					= 301;
	public const int FLOW_FRIEND_LIST_VIEW				= 310;
	public const int FLOW_FRIEND_LIST_SORT_SELECT		= 311;
	public const int FLOW_FRIEND_SEARCH					= 302;
	public const int FLOW_FRIEND_SEARCH_VIEW			= 320;
	public const int FLOW_FRIEND_SEARCH_PLAYER_SEARCH	= 321;
	public const int FLOW_FRIEND_SEARCH_REGISTER_CHECK	= 322;
	public const int FLOW_FRIEND_SEARCH_REQUEST_CHECK	= 323;
	public const int FLOW_FRIEND_APPROVAL				= 303;
	public const int FLOW_FRIEND_APPROVAL_VIEW			= 330;
	public const int FLOW_FRIEND_APPROVAL_CHECK			= 331;
	public const int FLOW_FRIEND_APPROVAL_RELEASE_CHECK	= 332;
	public const int FLOW_FRIEND_APPROVAL_PLAYER_SEARCH	= 333;
	public const int FLOW_FRIEND_APPROVAL_REGISTER_CHECK= 334;
	public const int FLOW_INVITATION					= 304;
	public const int FLOW_INVITATION_VIEW				= 340;
	public const int FLOW_INVITATION_PLAYER_SEARCH		= 341;
	public const int FLOW_INVITATION_PLAYER_DISCOVERY	= 342;
	public const int FLOW_INVITATION_CHECK				= 343;

	/// <summary>
	/// Fan map detail sits at 350, between the friend blocks ending at 343 and the movie entry at
	/// 401. TUTO_3_2 has the same number, so a raw 350 on its own does not say which set it came
	/// from.
	/// </summary>
	public const int FLOW_FANMAP_DETAIL					= 350;

	/// <summary>
	/// Movie at 401, gacha at 402 and the shop menu at 403 own 410–417, 430–435 and 440–455, and
	/// 418–429 are free.
	/// </summary>
	public const int FLOW_MOVIE							= 401;
	public const int FLOW_MOVIE_LIVE_SELECT				= 410;
	public const int FLOW_MOVIE_MUSIC_SELECT			= 411;
	public const int FLOW_MOVIE_MOVIE_SELECT			= 412;
	public const int FLOW_MOVIE_PURCHASE				= 413;
	public const int FLOW_MOVIE_PURCHASE_CHECK			= 414;
	public const int FLOW_MOVIE_DOWNLOAD_CHECK			= 415;
	public const int FLOW_MOVIE_CAPACITY_CHECK			= 416;
	public const int FLOW_MOVIE_DOWNLOAD				= 417;
	public const int FLOW_GACHA							= 402;
	public const int FLOW_GACHA_VIEW					= 430;
	public const int FLOW_GACHA_FREE_SPACE_CHECK		= 431;
	public const int FLOW_GACHA_PURCHASE				= 432;
	public const int FLOW_GACHA_PURCHASE_CHECK			= 433;
	public const int FLOW_GACHA_PRODUCTION				= 434;
	public const int FLOW_GACHA_RESULT					= 435;

	public const int FLOW_SHOP_SHOP_MENU				= 403;
	public const int FLOW_SHOP_VIEW						= 440;
	public const int FLOW_SHOP_KOBAN_PURCHASE			= 441;
	public const int FLOW_SHOP_KOBAN_PURCHASE_CALC		= 442;
	public const int FLOW_SHOP_KOBAN_PURCHASE_CHECK		= 443;
	public const int FLOW_SHOP_STAMINA_CHECK			= 444;
	public const int FLOW_SHOP_STAMINA_PURCHASE_CONFIRMATION = 445;
	public const int FLOW_SHOP_STAMINA_PURCHASE_CALC	= 446;
	public const int FLOW_SHOP_STAMINA_PURCHASE_CHECK	= 447;
	public const int FLOW_SHOP_CARD_BOX_EXTENSION_CHECK	= 448;
	public const int FLOW_SHOP_CARD_BOX_PURCHASE_CONFIRMATION = 449;
	public const int FLOW_SHOP_CARD_BOX_PURCHASE_CALC	= 450;
	public const int FLOW_SHOP_CARD_BOX_PURCHASE_CHECK	= 451;
	public const int FLOW_SHOP_FRIEND_EXTENSION_CHECK	= 452;
	public const int FLOW_SHOP_FRIEND_PURCHASE_CONFIRMATION = 453;
	public const int FLOW_SHOP_FRIEND_PURCHASE_CALC		= 454;
	public const int FLOW_SHOP_FRIEND_PURCHASE_CHECK	= 455;

	/// <summary>
	/// Later gacha and shop screens fill 460–462 and 470–474 instead of extending their first
	/// blocks, so gacha screens are split across the 430s, 460s and 470s.
	/// </summary>
	public const int FLOW_GACHA_AVATAR_PRODUCTION		= 460;
	public const int FLOW_GACHA_AVATAR_RESULT			= 461;

	public const int FLOW_SHOP_MOVIE_SHOP				= 462;

	public const int FLOW_GACHA_CARD_LIST				= 470;
	public const int FLOW_GACHA_AVATAR_LIST_TOP			= 471;
	public const int FLOW_GACHA_AVATAR_HEAD_LIST		= 472;
	public const int FLOW_GACHA_AVATAR_BODY_LIST		= 473;
	public const int FLOW_GACHA_CARD_LIST_DETILE		= 474;

	/// <summary>
	/// The extra area uses one flat run from 501 to 518, with no menu entries or sub-blocks.
	/// </summary>
	public const int FLOW_EXT_MEMBER_LIST				= 501;
	public const int FLOW_EXT_MEMBER_PROFILE			= 502;
	public const int FLOW_EXT_SERIAL_CODE				= 503;
	public const int FLOW_EXT_OSHI_CHANGE				= 504;
	public const int FLOW_EXT_PICTURE_BOOK_TOP			= 505;
	public const int FLOW_EXT_CARD_PICTURE_BOOK			= 506;
	public const int FLOW_EXT_AVATAR_PICTURE_BOOK		= 507;
	public const int FLOW_EXT_CARD_DETAIL_PICTURE_BOOK	= 508;
	public const int FLOW_EXT_AVATAR_DETAIL_PICTURE_BOOK= 509;
	public const int FLOW_EXT_OPTION_TOP				= 510;
	public const int FLOW_EXT_COMMON_OPTION				= 511;
	public const int FLOW_EXT_GAME_OPTION				= 512;
	public const int FLOW_EXT_DATA_MIGRATION			= 513;
	public const int FLOW_EXT_SETUP						= 514;
	public const int FLOW_EXT_MOVIE_MANAGER				= 515;
	public const int FLOW_EXT_GAME_OPTION_CUSTOM		= 516;
	public const int FLOW_EXT_ACHIEVEMENT				= 517;
	public const int FLOW_EXT_PLAYER_DETILE				= 518;


	/// <summary>
	/// The game itself and the character view start at 10000, above FLOW_TEST and FLOW_BACK.
	/// </summary>
	public const int FLOW_GAME							= 10000;
	public const int FLOW_CHARA_VIEW					= 10001;

	// 引継ぎ情報
	public const int STR_THIS_FLOW_NO_POS				= 0;
	/// <summary>
	/// These are slot indexes, not flow IDs, and they share the values 0–3 with the startup flows,
	/// so they only make sense as indexes into handover data. By name, slot 0 holds the current
	/// flow, 1 the previous one, 2 a position in the next-flow table, and that table begins at 3.
	/// </summary>
	public const int STR_PREV_FLOW_NO_POS				= 1;
	public const int STR_NEXT_FLOW_NO_TBL_POS			= 2;
	/// <summary>
	/// The table starts right after the three leading slots 0–2. If it holds one next flow per
	/// slot, n entries need 3 + n slots, so two next flows need 5.
	/// </summary>
	public const int STR_NEXT_FLOW_NO_TBL_START			= 3;

	// チュートリアル番号
	public const int TUTO_0								= 0;
	/// <summary>
	/// Tutorial steps advance in hundreds from TUTO_0 at 0, which leaves room for steps in between.
	/// </summary>
	public const int TUTO_1								= 100;
	public const int TUTO_2								= 200;
	public const int TUTO_3								= 300;
	/// <summary>
	/// TUTO_3_2 at 350 is such an in-between step, so an ordered comparison places it after TUTO_3
	/// and before TUTO_4. TUTO_6_2 at 650 does the same between 600 and 700.
	/// </summary>
	public const int TUTO_3_2							= 350;
	public const int TUTO_4								= 400;
	public const int TUTO_5								= 500;
	public const int TUTO_6								= 600;
	public const int TUTO_6_2							= 650;
	public const int TUTO_7								= 700;
	/// <summary>
	/// TUTO_END has the same value as TUTO_7, 700, so a check against TUTO_END also matches step 7,
	/// and no value tells reaching step 7 apart from finishing.
	/// </summary>
	public const int TUTO_END							= 700;
}
