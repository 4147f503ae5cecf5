/*
 * Holds the server endpoint table and shared helpers for the request clients, each of which builds
 * its URL as GetHostUrl() plus one of the PATH_ constants. The host is chosen by static state: the
 * static constructor picks MAIN on Android and iOS players and TEST everywhere else.
 * SetConnectType or SetHostForwardUrl can change that choice later. Each change only affects URLs
 * built after it, so it has to happen before the next request method runs. The other helpers
 * format values for request fields and headers: comma-joined id lists, lowercase boolean text, a
 * Basic authorization value and a per-platform version string.
 */
using UnityEngine;
using System;
using System.Text;

public class LorvariaHttp {

    private static string HOST_URL = "http://ap.game-api.example";
    private static string HOST_URL_LOCAL = "http://localhost:8080";
    private static string HOST_URL_TEST = "http://test.game-api.example";
    /// <summary>
    /// SetHostForwardUrl overwrites this at run time, and GetHostUrl reads it only while the
    /// connect type is FORWARD.
    /// </summary>
    private static string HOST_URL_FORWARD = "http://localhost:8080"; // 通信用

    /// <summary>
    /// Every path begins with a slash and is appended directly to the host, and the host constants
    /// end without one. A URL given to SetHostForwardUrl should likewise not end with a slash.
    /// </summary>
    public static string PATH_LOGIN = "/qualanex/login/index";
    public static string PATH_LOGIN_LOGOUT = "/qualanex/login/logout";
    public static string PATH_LOGIN_MASTER = "/qualanex/login/master";
    public static string PATH_LOGIN_RESUME = "/qualanex/login/resume";
    public static string PATH_SETUP_REGIST = "/qualanex/setup/regist";
    public static string PATH_SETUP_CHANGE_USERDATA = "/qualanex/setup/changeUserData";
    public static string PATH_SETUP_RESTART = "/qualanex/setup/restart";
    public static string PATH_SETUP_ALLOW_PUSH = "/qualanex/setup/allowPush";
    public static string PATH_SETUP_WORD_CHECK = "/qualanex/setup/wordCheck";
    public static string PATH_SETUP_MEMBER_PUSH = "/qualanex/setup/changeMemberPush";
    public static string PATH_HOME_LIST = "/qualanex/home/list";
    public static string PATH_HOME_MOVIE_DOWNLOAD = "/qualanex/home/movieDownload";
    public static string PATH_HOME_LOGIN_BONUS_LIST = "/qualanex/home/loginBonusLimitedList";
    public static string PATH_ITEM_USE_ITEM = "/qualanex/item/useItem";
    public static string PATH_ITEM_USER_ITEM_LIST = "/qualanex/item/userItemList";
    public static string PATH_ITEM_TOTAL_ITEM_QUANTITY = "/qualanex/item/totalItemQuantity";
    public static string PATH_DECK_LIST = "/qualanex/deck/list";
    public static string PATH_DECK_SET = "/qualanex/deck/set";
    public static string PATH_DECK_CHANGE_NAME = "/qualanex/deck/changeName";

    public static string PATH_FRIEND_FRIENDLIST = "/qualanex/friend/friendList";
    public static string PATH_FRIEND_LIST = "/qualanex/friend/list";
    public static string PATH_FRIEND_SEARCH = "/qualanex/friend/search";
    public static string PATH_FRIEND_OFFER = "/qualanex/friend/offer";
    public static string PATH_FRIEND_ACCEPT = "/qualanex/friend/accept";
    public static string PATH_FRIEND_CANCEL = "/qualanex/friend/cancel";
    public static string PATH_FRIEND_REMOVE = "/qualanex/friend/remove";
    public static string PATH_FRIEND_CHECK = "/qualanex/friend/check";
    public static string PATH_FRIEND_INVITE = "/qualanex/friend/invite";
    public static string PATH_FRIEND_HISORY_FAVORITE_LIST = "/qualanex/friend/historyFavoriteList";
    public static string PATH_AVATAR_PARTSALBUM = "/qualanex/avatar/partsAlbum";
    public static string PATH_AVATAR_FAVORITEMEMBER = "/qualanex/avatar/favoriteMember";
    public static string PATH_AVATAR_FAVORITEMEMBER_LIST = "/qualanex/avatar/favoriteMemberList";
    public static string PATH_AVATAR_HISORY_FAVORITE_LIST = "/qualanex/avatar/historyFavoriteList";

    public static string PATH_CARD_LIST = "/qualanex/card/list";
    public static string PATH_CARD_ALBUM = "/qualanex/card/album";
    public static string PATH_CARD_COMP = "/qualanex/card/comp";
    public static string PATH_CARD_SELL = "/qualanex/card/sell";
    public static string PATH_CARD_FAVORITE = "/qualanex/card/favorite";
    public static string PATH_GACHA_LIST = "/qualanex/gacha/list";
    public static string PATH_GACHA_BUY = "/qualanex/gacha/buy";
    public static string PATH_GACHA_BOX_LIST = "/qualanex/gacha/boxUserGachalist";
    public static string PATH_GACHA_BOX_RESET = "/qualanex/gacha/boxReset";
    public static string PATH_SHOP_PURCHASE_LIST = "/qualanex/shop/purchaseList";
    public static string PATH_SHOP_USEGOLD = "/qualanex/shop/useGold";
    public static string PATH_SHOP_LIST = "/qualanex/shop/shopList";
    public static string PATH_SHOP_BUY = "/qualanex/shop/buy";
    public static string PATH_USERBOX_LIST = "/qualanex/userBox/list";
    public static string PATH_USERBOX_OPEN = "/qualanex/userBox/open";
    public static string PATH_USERBOX_OPENALL = "/qualanex/userBox/openAll";
    public static string PATH_GIFTCODE_LIST = "/qualanex/giftCode/list";
    public static string PATH_GIFTCODE_INPUT_CODE = "/qualanex/giftCode/inputCode";
    public static string PATH_GIFTCODE_SELECT_ITEM = "/qualanex/giftCode/selectItem";
    public static string PATH_AREA_LIST = "/qualanex/area/list";
    public static string PATH_AREA_NORMAL_LIST = "/qualanex/area/normalAreaList";
    public static string PATH_AREA_LIVE_LIST = "/qualanex/area/liveAreaList";
    public static string PATH_AREA_MISSION_LIST = "/qualanex/area/missionList";
    public static string PATH_AREA_START = "/qualanex/area/start";
    public static string PATH_AREA_CONTINUE_GAME = "/qualanex/area/continueGame";
    public static string PATH_AREA_FINISH = "/qualanex/area/finish";
    public static string PATH_ACHIEVEMENT_LIST = "/qualanex/achievement/list";
    public static string PATH_ACHIEVEMENT_SELECT_TROPHY = "/qualanex/achievement/selectTrophy";
    public static string PATH_ANDROID_PURCHASE_BUY = "/qualanex/androidPurchase/buy";
    public static string PATH_ANDROID_PURCHASE_CONSUME = "/qualanex/androidPurchase/consume";
    public static string PATH_IOS_PURCHASE_BUY = "/qualanex/IOSPurchase/buy";
    public static string PATH_IOS_PURCHASE_FINISH = "/qualanex/IOSPurchase/finishPendingTransaction";
    public static string PATH_REVIEW_ENTRY = "/qualanex/review/entry";
    public static string PATH_POLLING = "/qualanex/polling";
    public static string PATH_INQUIRY_ASK = "/qualanex/inquiry/ask";

    public static string PATH_EVENT_LIST = "/qualanex/event/list";
    public static string PATH_EVENT_DETAIL = "/qualanex/event/detailEvent";
    public static string PATH_EVENT_BINGO_LIST = "/qualanex/event/bingoList";
    public static string PATH_EVENT_CHALLENGE_ACCEPT = "/qualanex/event/challengeAccept";
    public static string PATH_EVENT_RANKING_ITEM = "/qualanex/event/rankingItem";
    public static string PATH_EVENT_RANKING_MUSIC = "/qualanex/event/rankingMusic";
    public static string PATH_EVENT_RANKING_AVATAR_EX = "/qualanex/event/rankingAvatarMemberEx";
    public static string PATH_EVENT_RANKING_TARGET_AVATAR_EX = "/qualanex/event/rankingTargetAvatarMemberEx";

    /// <summary>
    /// The static constructor replaces this LOCAL before any member of the class is used, so LOCAL
    /// only takes effect when chosen through SetConnectType.
    /// </summary>
    private static eHttpConnectType m_eConnectType = eHttpConnectType.LOCAL;
    /// <summary>
    /// Holds the host last returned by GetHostUrl. It starts as the main host and keeps its
    /// previous value when the connect type matches none of the switch cases.
    /// </summary>
    private static string m_tmpUrl = HOST_URL;

    /// <summary>
    /// Rewritten on every GetAppVersion call before being returned, so nothing is kept between
    /// calls.
    /// </summary>
    private static string m_AppVersion = string.Empty;

    /// <summary>
    /// The user:password text that GetBasicAuthParam encodes. It is public and static, so changing
    /// it alters every header built afterwards.
    /// </summary>
    public static string BASIC_AUTH = "YOUR_BASIC_AUTH_USER:YOUR_BASIC_AUTH_PASSWORD";
    /// <summary>
    /// GetAppVersion returns one of these two strings depending on the player platform.
    /// </summary>
    public static string APP_VERSION_IOS = "i1.0.4";
    public static string APP_VERSION_ANDROID = "a1.0.5";

    /// <summary>
    /// Runs once before the class is first used. Phone players go to the main host, while the
    /// editor and desktop builds go to the test host.
    /// </summary>
    static LorvariaHttp()
    {
        if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            m_eConnectType = eHttpConnectType.MAIN;
        }
        else 
        {
            m_eConnectType = eHttpConnectType.TEST;
        } 
    }

    /**
	 * 転送IPをセット
	 */
    public static void SetHostForwardUrl( string url )
    {
        // Setting the URL also switches the type, so one call redirects every request built
        // afterwards. A client whose mUrl was already set keeps the old host.
        HOST_URL_FORWARD = url;
        m_eConnectType = eHttpConnectType.FORWARD;
    }

    /**
	 * 使用するURL取得
	 */
    public static eHttpConnectType GetConnectType()
    {
        return m_eConnectType;
    }

    /**
	 * 使用するURL設定
	 */
    public static void SetConnectType( eHttpConnectType type )
    {
        // Leaves HOST_URL_FORWARD unchanged, so choosing FORWARD without calling SetHostForwardUrl
        // uses the localhost default.
        m_eConnectType = type;
    }

    public static string GetHostUrl()
    {
        // The host is resolved on every call rather than cached by type, so a connect-type change
        // is seen by the very next request.
        switch ( m_eConnectType )
        {
            case eHttpConnectType.MAIN:
                m_tmpUrl = HOST_URL;
                break;
            case eHttpConnectType.LOCAL:
                m_tmpUrl = HOST_URL_LOCAL;
                break;
            case eHttpConnectType.TEST:
                m_tmpUrl = HOST_URL_TEST;
                break;
            case eHttpConnectType.FORWARD:
                m_tmpUrl = HOST_URL_FORWARD;
                break;
        }

        // For an enum value outside the four cases, the host returned by the previous call comes
        // back, or the main host if there was none.
        return m_tmpUrl;
    }

    /* 数値リストを「,」区切りのStringに変換 */
    public static string GetCommaString(int[] numList){
        // Builds the text with no leading or trailing comma: {3, 15, 7} gives "3,15,7", {4} gives
        // "4" and an empty array gives an empty string. A null array throws NullReferenceException
        // at numList.Length.
        string str = string.Empty;

        for(int i=0;i<numList.Length;i++){
            if(i!=0){
                str += ",";
            }
            // Adding the number to string.Empty converts it to its text form before appending.
            str += string.Empty + numList[i];
        }

        return str;
    }

    /* 数値リストを「,」区切りのStringに変換 */
    public static string GetCommaString(long[] numList){
        // Same joining as the int overload for ids that may exceed int range, e.g. {10000000000,
        // 2} gives "10000000000,2".
        string str = string.Empty;

        for(int i=0;i<numList.Length;i++){
            if(i!=0){
                str += ",";
            }
            str += string.Empty + numList[i];
        }

        return str;
    }

    /* boolean->string */
    public static string GetBoolString(bool flag)
    {
        // Produces lowercase "true"/"false", whereas bool.ToString() would give "True"/"False".
        string flagStr = "true";

        if (!flag)
        {
            flagStr = "false";
        }

        return flagStr;
    }

    public static string GetBasicAuthParam()
    {
        // Forms an HTTP Basic authorization value: "Basic " followed by the Base64 of the ASCII
        // bytes of BASIC_AUTH, e.g. "ab:cd" gives "Basic YWI6Y2Q=". Non-ASCII characters are
        // encoded as '?'.
        return "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(BASIC_AUTH));
    }

    public static string GetAppVersion()
    {
        // Only the iPhone player gets the iOS string. Android, the editor and every other platform
        // get the Android one.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            m_AppVersion = APP_VERSION_IOS;
        else
            m_AppVersion = APP_VERSION_ANDROID;

        return m_AppVersion;
    }
}
