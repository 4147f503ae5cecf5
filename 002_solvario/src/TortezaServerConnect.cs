/*
 * Handles every game-server request through one MonoBehaviour. Most public ...Response methods
 * create a client bound to this component, send one request and attach OnDone, OnFail and
 * OnDisposed handlers. Those handlers copy the reply into the static TortezaMenuData store and
 * into the shared static m_update_data. Callers poll GetResponseResult, which reads the
 * m_response_request busy flag and the m_response_result outcome the handlers set, and check
 * GetReloginFlg, which handlers raise when a reply has no response object. A login must succeed
 * first, because it fills m_update_data and applies server config; after that,
 * GetRequestMasterResponse is called over and over to walk the master resource list one entry at a
 * time, either loading the entry from a binary cache file in the persistent data folder or
 * downloading it and saving it there. Most handlers pass any returned UpdateData to
 * CheckUpdateData, which merges its non-null parts into m_update_data and refreshes the menu
 * store.
 */
using UnityEngine;
using System.Collections.Generic;

using qualanex.request;
using qualanex.response;
using qualanex.response.common;
using qualanex.entity;

using CrowProject.Http.Wrapper;

using System.IO;		// File操作をするため.
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Holds two kinds of state. The static fields (m_update_data, m_login_response,
/// m_request_master_no, m_user_data_init_flg and m_load_path) are shared by every instance of this
/// component. The instance fields track the request currently in flight on this particular
/// component.
/// </summary>
public class TortezaServerConnect : MonoBehaviour {
	/// <summary>
	/// Prefix for the PlayerPrefs key that records which version of each master is cached. The
	/// master id is appended, so id 3 gives the key MSTER_LIST_3.
	/// </summary>
	private const string C_MASTER_STR	= "MSTER_LIST_";

	/// <summary>
	/// PlayerPrefs keys for the account credentials. LoginResponse reads them, and SetupResponse
	/// and RestartResponse overwrite them with the user id and password returned by the server.
	/// </summary>
	private static string PREFS_USER_ID = "USER_ID";
	private static string PREFS_PASSWORD = "PASSWORD";

	/// <summary>
	/// Loaders whose CreatePath is rerun when a login reply asks to switch to a forward host, so
	/// that their paths follow the new host.
	/// </summary>
	public TortezaAssetLoader[] m_loader_tbl;
	public TortezaAssetLoader m_asset_loader;

	/// <summary>
	/// Latest merged server state. Each successful login replaces it wholesale; CheckUpdateData and
	/// the master loaders then patch it piece by piece. Most methods here dereference it without a
	/// null check, so they assume a login has already filled it.
	/// </summary>
	private static UpdateData m_update_data;
	/// <summary>
	/// Reply of the last login made by any instance. Its authResult decides the branches taken in
	/// the login handler.
	/// </summary>
	private static LoginResponse m_login_response;
	/// <summary>
	/// Busy flag, true from the moment a request is sent until one of its handlers runs.
	/// GetResponseResult reports -1 while it is set. LoginResponse, SetupResponse,
	/// GachaListResponce and BuyGachaResponse refuse to start while it is set; the other request
	/// methods start regardless and overwrite it.
	/// </summary>
	private bool m_response_request;
	/// <summary>
	/// Outcome of the last finished request. Each request method clears it before sending, and only
	/// a success branch sets it to true. GetResponseResult reads it only after m_response_request
	/// drops.
	/// </summary>
	private bool m_response_result;
	/// <summary>
	/// Code derived from the last friend reply by SetFriendResponseExt and read through
	/// GetResponseExtResult. No other request changes it.
	/// </summary>
	private int m_response_ext_result;

	/// <summary>
	/// Index into the sorted masterResourceList of the next master entry to handle. A login
	/// answered with AUTH_OK_LOGIN resets it to 0, and it advances by one after each entry is
	/// loaded or downloaded.
	/// </summary>
	private static int m_request_master_no;

	/// <summary>
	/// Makes SetUserDataInit do its work once per login. LoginResponse clears it, and
	/// SetUserDataInit sets it once the tables are built.
	/// </summary>
	private static bool m_user_data_init_flg;

	/// <summary>
	/// True while one master entry is being downloaded, so repeated GetRequestMasterResponse calls
	/// don't start a second download for the same entry. Every download outcome clears it.
	/// </summary>
	private bool m_request_master_flg;
	/// <summary>
	/// Raised when a handler receives a reply with no response object, and when a master download
	/// comes back empty. Callers read it with GetReloginFlg and clear it with ResetReloginFlg; a
	/// new LoginResponse also clears it.
	/// </summary>
	private bool m_relogin_flg;
	/// <summary>
	/// Raised only by the OnFail handlers of the login, the master download and tempResponse; every
	/// request method clears it before sending. While it is set, GetRequestMasterResponse returns
	/// false without touching the master list.
	/// </summary>
	private bool m_fail_flg;
	/// <summary>
	/// Counterpart of m_fail_flg for a client that reports OnDisposed, which the handlers log as a
	/// time-out. Like m_fail_flg, it stops the master walk until another request clears it.
	/// </summary>
	private bool m_dispose_flg;

	private enum eAssetFlow {
		none = 0,
		start,
		download_init,
		download_wait,
		end,
	}

	/// <summary>
	/// Number of master resource entries, refreshed on every GetRequestMasterResponse call and
	/// exposed through GetMaserDataListNum.
	/// </summary>
	private int m_master_data_list_num;
	/// <summary>
	/// Persistent data folder with a trailing slash. GetLocalFilePath resolves every cache file
	/// against it and treats it as the boundary that cache paths may not leave.
	/// </summary>
	private static string m_load_path;

	// Use this for initialization
	void Awake () {
		// Static, so the value is shared by every instance. Until some instance has run Awake the
		// value is empty, and GetLocalFilePath falls back to the current directory.
		m_load_path = Application.persistentDataPath+"/";
	}

	/// <summary>
	/// Three-state result for callers that poll after starting a request: -1 while the busy flag is
	/// set, 1 when the handler recorded success, and 0 otherwise. A request whose handlers never
	/// fire keeps reporting -1.
	/// </summary>
	public int GetResponseResult() {
		int ret = -1;

		if( !m_response_request ) {
			if( !m_response_result ) {
				ret = 0;
			}
			else {
				ret = 1;
			}
		}
		return ret;
	}

	//!< 戻り値取得.
	public int GetResponseExtResult() {
		// Returns the friend result code that SetFriendResponseExt stored. It keeps the value from
		// the last friend reply until another friend handler runs.
		return m_response_ext_result;
	}
	
	//!< 通信フラグ取得
	public bool GetFailFlg {
		// Reflects m_fail_flg, which only the login, master-download and tempResponse failure
		// handlers raise. Failures of other requests leave it false.
		get { return m_fail_flg;}
	}

	//!< 通信フラグ取得
	public bool GetDisposeFlg {
		// Reflects m_dispose_flg, which only the login, master-download and tempResponse
		// OnDisposed handlers raise.
		get { return m_dispose_flg; }
	}

	/// <summary>
	/// Reads the static reply, so every instance returns the last login reply received by any
	/// instance.
	/// </summary>
	public LoginResponse GetLoginResponse {
		get { return m_login_response; }
	}

	/// <summary>
	/// Set on each GetRequestMasterResponse call; it is 0 before the first call.
	/// </summary>
	public int GetMaserDataListNum {
		get { return m_master_data_list_num; }
	}

	/// <summary>
	/// Read together with GetMaserDataListNum to follow the master walk. Example: after four
	/// entries have been handled, this returns 4 while the list count is, say, 12.
	/// </summary>
	public int GetRequestMasterNo {
		get { return m_request_master_no; }
	}

	//! ログイン
	public void LoginResponse() {
		// Starts a login and returns at once; the handlers below process the reply. A call made
		// while the busy flag is set is ignored. ret is captured by the handlers and copied into
		// m_response_result when the reply arrives, so the result is true only for a reply whose
		// authResult is AUTH_OK_LOGIN.
		bool ret = false;

		if( m_response_request ) {
			return;
		}
		m_response_result = false;
		m_response_request = true;
		// Clearing both error flags lets GetRequestMasterResponse run again after an earlier
		// master download failed or timed out.
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaLoginClient mpLorvariaLoginClient = new LorvariaLoginClient( this );
		UnityEngine.Debug.Log( "user id:"+UnityEngine.PlayerPrefs.GetInt( PREFS_USER_ID ));

		string token = TortezaMenuData.RemoteNotificationScript.hexToken;

		// User id and password come from the PlayerPrefs entries written by SetupResponse or
		// RestartResponse. The app version and the push token read above are sent with them.
		mpLorvariaLoginClient.RequestLogin( UnityEngine.PlayerPrefs.GetInt( PREFS_USER_ID), UnityEngine.PlayerPrefs.GetString( PREFS_PASSWORD ), LorvariaHttp.GetAppVersion(), "0", token );
		m_relogin_flg = false;

		// Cleared here so that SetUserDataInit rebuilds the user card, avatar parts and member
		// tables from this login's data.
		m_user_data_init_flg = false;

		TortezaMenuData.InitListData();

		// Handles the server reply. A null response object fails the login and requests a relogin.
		// Otherwise the reply is stored, its update data replaces m_update_data, the server config
		// map is applied and the next login-bonus time is computed.
		mpLorvariaLoginClient.OnLoginDone = delegate ( WWWResponse<LoginResponse> response ) {
			if (( response.resObject != null ) ) {
				ret = true;
				UnityEngine.Debug.Log( "Response Success" );
				m_login_response = response.resObject;
				TortezaMenuData.SetLoginResponse( response.resObject );

				//! 古いデータを残す.
				MasterData temp = null;
				if( (m_update_data != null) && (m_update_data.masterData != null) && (m_update_data.masterData.masterResourceList != null) && (m_update_data.masterData.masterResourceList.Count > 0) ){
					Debug.Log( "master data taihi!!!!" );
					temp = m_update_data.masterData;
				}
				UnityEngine.Debug.Log( "update!!!!!!!!!!!!!!!!!!" );
				// The whole shared state is replaced by this reply's update data, so anything
				// merged by earlier CheckUpdateData calls is dropped. If the reply has no update
				// data, m_update_data becomes null.
				m_update_data = response.updateData;
				if( temp != null ){
					Debug.Log( "master data set!!!!" );
				}
				// Sorts by id, descending, and this fixes the order in which
				// GetRequestMasterResponse walks the entries. Example: ids 1, 3, 2 become 3, 2, 1,
				// so index 0 holds the highest id. The comparison b.id - a.id is positive when b
				// is larger, which places b first.
				if( (response.updateData != null) && (response.updateData.masterData != null) && (response.updateData.masterData.masterResourceList != null) ){
					
					//! IDが大きい順に取得するために降順にソートする.
					m_update_data.masterData.masterResourceList.Sort((a,b) => b.id - a.id);
				}

				// These calls run before the config map is read, so the tutorial flags that
				// CheckUpdateData sets here still use the previous CheckStoryNo. The second call
				// near the end of the config block recomputes them with the server's value.
				if( response.updateData != null ){
					SetAvatarMemberList( response.updateData );
					CheckUpdateData( response.updateData );
				}

				if (( response.updateData != null ) && ( response.updateData.masterData != null ) && (response.updateData.masterData.avatarMemberList != null)) {
					m_update_data.masterData.avatarMemberList = response.updateData.masterData.avatarMemberList;
					TortezaMenuData.SetAvatarMemberList( m_update_data.masterData.avatarMemberList );
				}
				// authResult decides everything that follows. Only AUTH_OK_LOGIN enables the user
				// and restarts the master walk; any other value makes ret false even though a
				// reply arrived.
				if( m_login_response != null ) {
					Debug.Log( "authResult:" + m_login_response.authResult );
					TortezaMenuData.UserAuthResult = m_login_response.authResult;
					if( m_login_response.authResult != qualanex.response.LoginResponse.AUTH_OK_LOGIN )
					{
						ret = false;
						// On AUTH_OK_DOMAIN_INVALID, ForwardReqFlg is raised. Unless ForwardFlg
						// shows the switch was already made, the HTTP host is switched to the
						// forward host from the reply and each asset loader rebuilds its path.
						if( m_login_response.authResult == qualanex.response.LoginResponse.AUTH_OK_DOMAIN_INVALID )
						{
							TortezaMenuData.ForwardReqFlg = true;
							if( !TortezaMenuData.ForwardFlg )
							{
								LorvariaHttp.SetHostForwardUrl( m_login_response.forwardHost );
								for( int i =0; i < m_loader_tbl.Length; ++i )
								{
									m_loader_tbl[i].CreatePath();
								}
							}
						}
					}
					else
					{
						TortezaMenuData.UserEnable = true;
						// Restarts the master walk at the first sorted entry, so every master is
						// checked again after each successful login.
						m_request_master_no = 0;
						m_request_master_flg = false;
						TortezaMetapsManager.TrackEvent( "login", "login", 1 );
					}
					// Rewritten on every reply that contains a login response, so a later login
					// that is not in maintenance clears the flag.
					if( m_login_response.authResult == qualanex.response.LoginResponse.AUTH_OK_MAINTENANCE )
					{
						TortezaMenuData.MaintenanceFlg = true;
					}
					else {
						TortezaMenuData.MaintenanceFlg = false;
					}
					// Applies server-tunable values. Each key is read in its own try block, so a
					// missing key sets only that key's default and the remaining keys are still
					// read. Only KeyNotFoundException is caught, so the defaults cover absent keys
					// and nothing else.
					if( m_login_response.configDataMap != null )
					{
						try
						{
							string wk = m_login_response.configDataMap[ "CARD_MAX_SIZE" ];
							System.Int32 limit = System.Int32.Parse( wk );
							TortezaMenuData.SetLimitMaxCardSize( limit );
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.SetLimitMaxCardSize( 500 );
							Debug.Log( "not found key is CARD_MAX_SIZE" );
						}
						try
						{
							string wk = m_login_response.configDataMap[ "COMP_SKILL_UP_POINT_COUNT" ];
							System.Int32 pt = System.Int32.Parse( wk );
							TortezaMenuData.SetSkillUpPointCount( pt );
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.SetSkillUpPointCount( 5000 );
							Debug.Log( "not found key is COMP_SKILL_UP_POINT_COUNT" );
						}
						try
						{
							string wk = m_login_response.configDataMap[ "FRIEND_ADD_MAX_SIZE" ];
							System.Int32 limit = System.Int32.Parse( wk );
							TortezaMenuData.SetFriendAddMaxSize( limit );
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.SetFriendAddMaxSize( 240 );
							Debug.Log( "not found key is COMP_SKILL_UP_POINT_COUNT" );
						}
						try
						{
							string wk = m_login_response.configDataMap[ "FRIEND_MAX_OFFER_COUNT" ];
							System.Int32 pt = System.Int32.Parse( wk );
							TortezaMenuData.SetFriendOfferMax( pt );
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.SetFriendOfferMax( 10 );
							Debug.Log( "not found key is FRIEND_MAX_OFFER_COUNT" );
						}
						try
						{
							string wk = m_login_response.configDataMap[ "MISSION_CLEAR_COIN_FRIEND" ];
							System.Int32 id = System.Int32.Parse( wk );
							TortezaMenuData.MissionClearCoinFriend = id;
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.MissionClearCoinFriend = 100;
							Debug.Log( "not found key is MISSION_CLEAR_COIN_FRIEND" );
						}
						try
						{
							string wk = m_login_response.configDataMap[ "MISSION_CLEAR_COIN_GUEST" ];
							System.Int32 id = System.Int32.Parse( wk );
							TortezaMenuData.MissionClearCoinGuest = id;
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.MissionClearCoinGuest = 50;
							Debug.Log( "not found key is MISSION_CLEAR_COIN_GUEST" );
						}
						try
						{
							string wk = m_login_response.configDataMap[ "USER_BOX_KEEP_TIME" ];
							System.Int32 limit = System.Int32.Parse( wk );
							TortezaMenuData.UserBoxKeepTime = limit;
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.UserBoxKeepTime = 2592000;	//30*24*60*60;
							Debug.Log( "not found key is USER_BOX_KEEP_TIME" );
						}
						try
						{
							string wk = m_login_response.configDataMap[ "GACHA_MAX_COUNT" ];
							System.Int32 limit = System.Int32.Parse( wk );
							TortezaMenuData.GachaMaxCount = limit;
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.GachaMaxCount = 10;
							Debug.Log( "not found key is GACHA_MAX_COUNT" );
						}
						try
						{
							string wk = m_login_response.configDataMap[ "USE_GOLD_CARD_EXTEND" ];
							System.Int32 gold = System.Int32.Parse( wk );
							TortezaMenuData.UseGoldCardExtend = gold;
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.UseGoldCardExtend = 1;
							Debug.Log( "not found key is USE_GOLD_CARD_EXTEND" );
						}
						try
						{
							string wk = m_login_response.configDataMap[ "USE_GOLD_CARD_EXTEND_VALUE" ];
							System.Int32 limit = System.Int32.Parse( wk );
							TortezaMenuData.UseGoldCardExtendValue = limit;
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.UseGoldCardExtendValue = 5;
							Debug.Log( "not found key is USE_GOLD_CARD_EXTEND_VALUE" );
						}
						try
						{
							string wk = m_login_response.configDataMap[ "USE_GOLD_CP" ];
							System.Int32 gold = System.Int32.Parse( wk );
							TortezaMenuData.UseGoldCp = gold;
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.UseGoldCp = 1;
							Debug.Log( "not found key is USE_GOLD_CP" );
						}
						try
						{
							string wk = m_login_response.configDataMap[ "USE_GOLD_FRIEND_EXTEND" ];
							System.Int32 gold = System.Int32.Parse( wk );
							TortezaMenuData.UseGoldFriendExtend = gold;
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.UseGoldFriendExtend = 1;
							Debug.Log( "not found key is USE_GOLD_FRIEND_EXTEND" );
						}
						try
						{
							string wk = m_login_response.configDataMap[ "USE_GOLD_FRIEND_EXTEND_VALUE" ];
							System.Int32 limit = System.Int32.Parse( wk );
							TortezaMenuData.UseGoldFriendExtendValue = limit;
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.UseGoldFriendExtendValue = 5;
							Debug.Log( "not found key is USE_GOLD_FRIEND_EXTEND_VALUE" );
						}
						try
						{
							string wk = m_login_response.configDataMap[ "ALLOW_APP_VER_LIST_STRING" ];
							TortezaMenuData.SetAppVersionStr( wk );
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.SetAppVersionStr( "[a1.0.0,i1.0.0]" );
							Debug.Log( "not found key is ALLOW_APP_VER_LIST_STRING" );
						}
						try
						{
							string wk = m_login_response.configDataMap[ "URL_STORE_ANDROID" ];
							TortezaMenuData.UrlStoreAndroid = wk;
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.UrlStoreAndroid = "https://play.google.com/store/apps/";
							Debug.Log( "not found key is URL_STORE_ANDROID" );
						}
						try
						{
							string wk = m_login_response.configDataMap[ "URL_STORE_IOS" ];
							TortezaMenuData.UrlStoreIos = wk;
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.UrlStoreIos = "https://itunes.apple.com/jp/";
							Debug.Log( "not found key is URL_STORE_IOS" );
						}
						try
						{
							string wk = m_login_response.configDataMap[ "AVATAR_PARTS_CHANGE_ITEM_ID" ];
							System.Int32 id = System.Int32.Parse( wk );
							TortezaMenuData.AvatarPartsChangeItemId = id;
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.AvatarPartsChangeItemId = 200;
							Debug.Log( "not found key is AVATAR_PARTS_CHANGE_ITEM_ID" );
						}
						try
						{
							string wk = m_login_response.configDataMap[ "SUPPORT_MAIL_ADDRESS" ];
							TortezaMenuData.SupportMailAddress = wk;
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.SupportMailAddress = "support@app.example";
							Debug.Log( "not found key is SUPPORT_MAIL_ADDRESS" );
						}
						try
						{
							// This value becomes CheckStoryNo, the threshold that CheckUpdateData
							// compares user.storyNo against. A story number below it turns the
							// tutorial flags on.
							string wk = m_login_response.configDataMap[ "LOGIN_BONUS_UNLOCK_STORY_NO" ];
							System.Int32 limit = System.Int32.Parse( wk );
							TortezaMenuData.CheckStoryNo = limit;
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.CheckStoryNo = 1000;
							Debug.Log( "not found key is LOGIN_BONUS_UNLOCK_STORY_NO" );
						}
						try
						{
							string wk = m_login_response.configDataMap[ "BUY_GOLD_LIMIT_VALUE" ];
							System.Int32 limit = System.Int32.Parse( wk );
							TortezaMenuData.BuyGoldLimitValue = limit;
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.BuyGoldLimitValue = 2000;
							Debug.Log( "not found key is BUY_GOLD_LIMIT_VALUE" );
						}
						// Boolean.Parse ignores case and surrounding whitespace, so the value must
						// read as true or false. If the key is missing, invites default to off.
						try
						{
							string wk = m_login_response.configDataMap[ "ACTIVE_INVITE" ];
							bool flg = System.Boolean.Parse( wk );
							TortezaMenuData.ActiveInvite = flg;
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.ActiveInvite = false;
							Debug.Log( "not found key is ACTIVE_INVITE" );
						}
						try
						{
							string wk = m_login_response.configDataMap[ "CP_CHARGE_SEC" ];
							System.Int32 limit = System.Int32.Parse( wk );
							TortezaMenuData.CpChargeSec = limit;
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.CpChargeSec = 180;
							Debug.Log( "not found key is CP_CHARGE_SEC" );
						}
						try
						{
							string wk = m_login_response.configDataMap[ "CP_CHARGE_VALUE" ];
							System.Int32 limit = System.Int32.Parse( wk );
							TortezaMenuData.CpChargeValue = limit;
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.CpChargeValue = 1;
							Debug.Log( "not found key is CP_CHARGE_VALUE" );
						}

						try
						{
							// Parsed as a 64-bit value, and the relogin calculation below divides
							// it by 1000 to get seconds. It is therefore a millisecond offset from
							// midnight: the default 18000000 ms is 18000 s, which is 5 hours.
							string wk = m_login_response.configDataMap[ "LOGIN_BONUS_START_TIME" ];
							System.Int64 off = System.Int64.Parse( wk );
							TortezaMenuData.LoginBonusStartTime = off;
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.LoginBonusStartTime = 18000000;
							Debug.Log( "not found key is LOGIN_BONUS_START_TIME" );
						}

						try
						{
							string wk = m_login_response.configDataMap[ "RANKING_MAX_DISPLAY" ];
							System.Int32 limit = System.Int32.Parse( wk );
							TortezaMenuData.RankingMaxDisplay = limit;
						}
						catch (System.Collections.Generic.KeyNotFoundException) 
						{
							TortezaMenuData.RankingMaxDisplay = 500;
							Debug.Log( "not found key is RANKING_MAX_DISPLAY" );
						}
						// Second CheckUpdateData pass, run after CheckStoryNo and the other config
						// values are set, so the tutorial flags now use the server's threshold. It
						// runs only when a config map came back.
						if( response.updateData != null ){
							CheckUpdateData( response.updateData );
						}
					}
					// Computes when the next login bonus becomes due: midnight of the last bonus
					// day plus the LoginBonusStartTime offset, moved one day later if that moment
					// has already passed. Only an AUTH_OK_LOGIN reply that carries user data does
					// this.
					if ((m_login_response.authResult == qualanex.response.LoginResponse.AUTH_OK_LOGIN) && (response.updateData != null) && (response.updateData.myUser != null)) {
						// Converts milliseconds to whole seconds. Integer division drops the
						// remainder, so 18000500 ms also gives 18000 s.
						int lastBonusTime = (int)(TortezaMenuData.LoginBonusStartTime / 1000);
						System.DateTime lastLoginBonusDate = response.updateData.myUser.lastLoginBonusDate;
						// Keeps only the calendar date of the last bonus and drops its time of
						// day.
						System.DateTime day = new System.DateTime( lastLoginBonusDate.Year, lastLoginBonusDate.Month, lastLoginBonusDate.Day, 0, 0, 0);

						// One DateTime tick is 100 ns, so 10000000 ticks make one second. With the
						// default offset, a bonus taken at 10:00 gives time2 at 05:00 on that same
						// day.
						System.DateTime time2 = new System.DateTime( day.Ticks + (10000000L*lastBonusTime) );
						// Compare returns 0 or more when the current time is at or after time2.
						// Example: at 12:00 on the bonus day, 05:00 has passed, so ReloginTime
						// becomes 05:00 on the next day.
						int time_res = System.DateTime.Compare( System.DateTime.Now, time2 );
						UnityEngine.Debug.Log( "now:"+System.DateTime.Now.ToString());
						UnityEngine.Debug.Log( "last:"+lastLoginBonusDate.ToString());
						UnityEngine.Debug.Log( "time2:"+time2.ToString());
						UnityEngine.Debug.Log( "time_res:"+time_res);
						if( time_res >= 0 ) {
							time2 = time2.AddDays( 1.0 );
						}
						TortezaMenuData.ReloginTime = time2;
						UnityEngine.Debug.Log( "relogin:"+TortezaMenuData.ReloginTime.ToString());
					}
				}
			}
			else {
				// A reply with no response object: the login counts as failed and a relogin is
				// requested.
				ret = false;
				m_relogin_flg = true;
				UnityEngine.Debug.Log( "Response Fail" );
			}
			// Written after all stores above are updated, so once GetResponseResult stops
			// returning -1, the login data is already in TortezaMenuData.
			m_response_request = false;
			m_response_result = ret;
		};
		// Network failure. m_fail_flg is raised, which keeps GetRequestMasterResponse returning
		// false until a later request clears it.
		mpLorvariaLoginClient.OnFail = delegate ( WWW www ) {
			ret = false;
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
			m_response_result = false;
			m_fail_flg = true;
		};
		// The client reports OnDisposed, which is logged as a time-out; m_dispose_flg is raised
		// and the login counts as failed.
		mpLorvariaLoginClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
			m_dispose_flg = true;
		};
	}

	//! リスタート
	public void RestartResponse() {
		// Restores an account from the migration id and password held in TortezaMenuData. On
		// success, the server's user id and password overwrite the PlayerPrefs credentials, so the
		// next LoginResponse signs in as that account. Unlike LoginResponse, it does not check the
		// busy flag before starting.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaSetupClient mpLorvariaSetupClient = new LorvariaSetupClient( this );

		bool req = true;
		// While the z key is held when this runs, no request is sent and the busy flag drops at
		// once, so GetResponseResult reports 0 without any server contact. Many request methods
		// below contain the same check.
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}

		string id = TortezaMenuData.GetMigrationId();
		string pass = TortezaMenuData.GetMigrationPass();
		UnityEngine.Debug.Log( "id:" + id );

		if (req) {
			mpLorvariaSetupClient.RequestRestart( id, pass );
		}
		mpLorvariaSetupClient.OnSetupDone = delegate( WWWResponse<SetupResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				if( response.resObject.success ) {
					UnityEngine.Debug.Log( "Response Success" );
					m_response_result = true;
					// The user id is cast to int because PlayerPrefs stores 32-bit integers;
					// LoginResponse reads it back with GetInt under the same key.
					UnityEngine.PlayerPrefs.SetInt( PREFS_USER_ID, (int)(response.resObject.userId) );
					UnityEngine.PlayerPrefs.SetString( PREFS_PASSWORD, response.resObject.password );
				}
				else {
					UnityEngine.Debug.Log( "Response Fail" );
					m_response_result = false;
				}
			}
			else {
				// A reply with no object requests a relogin. A reply that came back with success
				// false is still handed to SetSetupResponse.
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetSetupResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			// Only the busy flag is cleared here. m_response_result stays false on every path
			// except success, because it was cleared before sending.
			m_response_request = false;
			
		};
		// A network failure clears only the busy flag. Restarts never raise m_fail_flg, so
		// GetFailFlg says nothing about them.
		mpLorvariaSetupClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaSetupClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! masterリクエスト
	public bool GetRequestMasterResponse() {
		// Call repeatedly. Each call handles at most one master entry and returns false until
		// m_request_master_no has passed the end of the sorted list; it then runs SetUserDataInit
		// and returns true. An entry is loaded from its cache file when the version stored in
		// PlayerPrefs matches and the file exists; otherwise RequestMaster downloads it, and that
		// download's handler advances the index later.
		bool ret = false;

		int ver, list_num, id;
		string hint = string.Empty;
		
		// masterResourceList is read without a null check, so this requires a login reply that
		// carried master data.
		list_num = m_update_data.masterData.masterResourceList.Count;
		m_master_data_list_num = m_update_data.masterData.masterResourceList.Count;

		// A failed or timed-out download stops the walk here. The caller keeps getting false until
		// some request method clears both flags.
		if( m_fail_flg || m_dispose_flg ) {
			return false;
		}

		// While a download for the current entry is outstanding, nothing happens and false is
		// returned.
		if( !m_request_master_flg )
		{
			if( list_num > m_request_master_no ) 
			{
				bool local_data = false;
				m_request_master_flg = true;
				id = m_update_data.masterData.masterResourceList[m_request_master_no].id;
				string key_name = C_MASTER_STR + id.ToString ();
				ver = m_update_data.masterData.masterResourceList[m_request_master_no].masterVersion;
				// PlayerPrefs.GetInt returns 0 for a key that was never written, so an entry that
				// was never cached has local_ver 0 and is downloaded.
				int local_ver = UnityEngine.PlayerPrefs.GetInt( key_name );
				hint = m_update_data.masterData.masterResourceList[m_request_master_no].resourcePath;
				
				///! ファイルとbinaryを入れ替えようとして、変えたファイル名のままの場合通信するように修正.PersisitentDataにファイルが存在しなかったら却下.
				if( (local_ver != 0) && (local_ver == ver) ) {
					local_data = true;
				}

				if( !IsExistsFile( hint ) ) {
					local_data = false;
				}

				UnityEngine.Debug.Log( "local_ver:" + local_ver + " == " + ver + "  flg:" + local_data );
				UnityEngine.Debug.Log( "path:" + hint );

				
				
				if( !local_data ){
					RequestMaster( hint );
				}
				else {
					// If the file exists but can't be read as MasterData, or its id has no case in
					// LoadMaster, the entry is downloaded instead of being skipped.
					bool res = LoadMaster( hint, id );
					if( res ) {
						m_request_master_flg = false;
						// A local load completes inside this call, so the index advances right
						// away and the next call moves on to the next entry.
						m_request_master_no++;
					}
					else {
						RequestMaster( hint );
					}
				}

				// RequestMaster's reply handler reads these to record which version it saved. They
				// are overwritten for each entry, and m_request_master_flg keeps a single entry in
				// flight, so they always describe the entry currently being handled.
				TortezaMenuData.MasterVerKey = key_name;
				TortezaMenuData.MasterVer = ver;
			}
			else {
				// Every entry is handled because the index is at or past the count. An empty list
				// reaches this on the first call.
				ret = true;
			}
		}
		if( ret ) {
			SetUserDataInit();
		}
		return ret;

	}
	
	//! ユーザー情報登録
	private void SetUserDataInit() {
			
		// Fills the menu store's per-user tables from m_update_data once per login. Later calls
		// return without doing anything until LoginResponse clears m_user_data_init_flg. It runs
		// when the master walk reports completion.
		if( !m_user_data_init_flg ) {
			UnityEngine.Debug.Log( "SetUserDataInit" );
			// Each block is gated on its master list being present, while the data it copies comes
			// from the user lists and the user record in the login reply.
			if (m_update_data.masterData.cardList != null) {
				UnityEngine.Debug.Log( "set card data!!!!!!!!" );
				SetCardData ();
				SetCardMax ();
			}
			if( m_update_data.masterData.avatarPartsList != null ) {
				UnityEngine.Debug.Log( "set avatar data!!!!!!!!" );
				SetAvatarPartsData();
				SetDeckList();
			}
			if( m_update_data.masterData.avatarMemberList != null ){
				TortezaMenuData.SetAvatarMemberList( m_update_data.masterData.avatarMemberList );
			}
            m_user_data_init_flg = true;
		}
	}

	//! master要求
	private void RequestMaster( string path_name ){
		// Downloads one master resource by path. On success, its reply handler saves the returned
		// MasterData to the cache file at the same path, records its version in PlayerPrefs,
		// copies every non-null list into m_update_data and TortezaMenuData, and advances
		// m_request_master_no. It shares the index and the in-flight flag with
		// GetRequestMasterResponse, its only caller.
		LorvariaLoginClient mpLorvariaLoginClient = new LorvariaLoginClient( this );
		UpdateData update_data;
		bool req = true;
		m_fail_flg = false;
		m_dispose_flg = false;
		
		// The z-key bypass also clears m_request_master_flg, so the next GetRequestMasterResponse
		// call tries the same entry again.
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			m_request_master_flg = false;
			req = false;
		}

		if (req) {
			mpLorvariaLoginClient.RequestMaster( path_name );
		}
		
		mpLorvariaLoginClient.OnLoginDone = delegate ( WWWResponse<LoginResponse> response ) {
			if (( response.resObject != null ) ) {
				UnityEngine.Debug.Log( "Response Success" );
				
				//! master格納.
				update_data = response.updateData;
				// The index advances only on a reply with a response object. On a null reply the
				// index is not advanced, so the same entry is fetched again.
				m_request_master_no++;
				m_request_master_flg = false;
				// Saved under the same relative path the server used, which is the path that
				// IsExistsFile and LoadMaster check on the next walk.
				SaveBinaryFile( update_data.masterData, path_name );
				// Writes the version that GetRequestMasterResponse noted, so a later walk that
				// sees the same version loads this file instead of downloading it.
				UnityEngine.PlayerPrefs.SetInt( TortezaMenuData.MasterVerKey, TortezaMenuData.MasterVer );
				
				// Unlike LoadMaster, which copies only the lists belonging to one id, this copies
				// whichever lists the reply contains, and refreshes the derived card, player level
				// and live place tables.
				if( update_data.masterData.cardList != null ){
					m_update_data.masterData.cardList = update_data.masterData.cardList;
					TortezaMenuData.SetCardMasterList( m_update_data.masterData.cardList );
					SetCardListData();
				}
				if( update_data.masterData.avatarMemberList != null ){
					m_update_data.masterData.avatarMemberList = update_data.masterData.avatarMemberList;
					TortezaMenuData.SetAvatarMemberList( m_update_data.masterData.avatarMemberList );
				}
				if( update_data.masterData.avatarMemberLvList != null ){
					m_update_data.masterData.avatarMemberLvList = update_data.masterData.avatarMemberLvList;
					TortezaMenuData.SetAvatarMemberLvList( m_update_data.masterData.avatarMemberLvList );
				}
				if( update_data.masterData.itemList != null ){
					m_update_data.masterData.itemList = update_data.masterData.itemList;
					TortezaMenuData.SetItemList( m_update_data.masterData.itemList );
				}
				if( update_data.masterData.playerLvList != null ){
					m_update_data.masterData.playerLvList = update_data.masterData.playerLvList;
					TortezaMenuData.SetPlayerLvList( m_update_data.masterData.playerLvList );
					SetPlayerLvList();
				}
				if( update_data.masterData.musicList != null ){
					m_update_data.masterData.musicList = update_data.masterData.musicList;
					TortezaMenuData.SetMusicList( m_update_data.masterData.musicList );
				}
				if( update_data.masterData.movieList != null ){
					m_update_data.masterData.movieList = update_data.masterData.movieList;
					TortezaMenuData.SetMovieList( m_update_data.masterData.movieList );
				}
				if( update_data.masterData.tipsList != null ){
					m_update_data.masterData.tipsList = update_data.masterData.tipsList;
					TortezaMenuData.SetTipsList( m_update_data.masterData.tipsList );
				}
				if( update_data.masterData.achievementList != null ){
					m_update_data.masterData.achievementList = update_data.masterData.achievementList;
					TortezaMenuData.SetAchievementList( m_update_data.masterData.achievementList );
				}
				if( update_data.masterData.avatarPartsList != null ){
					m_update_data.masterData.avatarPartsList = update_data.masterData.avatarPartsList;
					TortezaMenuData.SetAvatarPartsMasterList( m_update_data.masterData.avatarPartsList );
				}
				if( update_data.masterData.livePlaceList != null ){
					m_update_data.masterData.livePlaceList = update_data.masterData.livePlaceList;
					TortezaMenuData.SetLivePlaceList( m_update_data.masterData.livePlaceList );
					SetLivePlaceListData();
				}
				if( update_data.masterData.termsList != null ){
					m_update_data.masterData.termsList = update_data.masterData.termsList;
					TortezaMenuData.SetTermsList( m_update_data.masterData.termsList );
				}
				// Card voice data goes only to TortezaMenuData on this path;
				// m_update_data.masterData.cardVoiceList is left unchanged, whereas LoadMaster
				// sets both.
				if( update_data.masterData.cardVoiceList != null ){
					TortezaMenuData.CardVoiceMasterList = update_data.masterData.cardVoiceList;
				}
			}
			else {
				// A null reply requests a relogin and clears the in-flight flag without advancing,
				// so the next call retries this entry.
				m_relogin_flg = true;
				m_request_master_flg = false;
				
				UnityEngine.Debug.Log( "Response Fail" );
			}
		};
		// Failure and time-out raise the flags that make GetRequestMasterResponse return false
		// until another request clears them.
		mpLorvariaLoginClient.OnFail = delegate ( WWW www ) {
			m_request_master_flg = false;
			m_fail_flg = true;
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
		};
		mpLorvariaLoginClient.OnDisposed = delegate () {
			m_request_master_flg = false;
			m_dispose_flg = true;
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! マスターローカルファイル取得
	private bool LoadMaster( string path_name, int id ){
		// Restores one master from its cache file. Returns false when the file can't be read as
		// MasterData or the id has no case, which makes the caller download the entry instead.
		// Each case copies only the list or lists belonging to that id into m_update_data and
		// TortezaMenuData, and rebuilds any derived table.
		bool ret = true;

		MasterData wk;

		try
		{
			// as yields null when the file holds some other type, and the catch turns any read or
			// deserialization exception into null, so all of these cases end at the null check
			// below.
			wk = LoadBinaryFile( path_name ) as MasterData;

		}
		catch (System.Exception) {
			wk = null;
		}


		//! エラーチェック
		if( wk == null ) {
			return false;
		}

		// id is the entry's master id from masterResourceList, not its position in the list.
		switch( id ) {
			//! カードマスター
			case 1:
				m_update_data.masterData.cardList = wk.cardList;
				TortezaMenuData.SetCardMasterList( m_update_data.masterData.cardList );
				SetCardListData();
				break;

			//! メンバーマスター
			case 2:
				// Id 2 holds two lists, members and member levels, and restores both.
				m_update_data.masterData.avatarMemberList = wk.avatarMemberList;
				TortezaMenuData.SetAvatarMemberList( m_update_data.masterData.avatarMemberList );
				m_update_data.masterData.avatarMemberLvList = wk.avatarMemberLvList;
				TortezaMenuData.SetAvatarMemberLvList( m_update_data.masterData.avatarMemberLvList );
				break;

			//! アバターパーツマスター
			case 3:
				m_update_data.masterData.avatarPartsList = wk.avatarPartsList;
				TortezaMenuData.SetAvatarPartsMasterList( m_update_data.masterData.avatarPartsList );
				break;

			//! アイテムマスター
			case 4:
				m_update_data.masterData.itemList = wk.itemList;
				TortezaMenuData.SetItemList( m_update_data.masterData.itemList );
				break;

			//! 楽曲マスター
			case 5:
				m_update_data.masterData.musicList = wk.musicList;
				TortezaMenuData.SetMusicList( m_update_data.masterData.musicList );
				break;

			//! 動画マスター
			case 6:
				m_update_data.masterData.movieList = wk.movieList;
				TortezaMenuData.SetMovieList( m_update_data.masterData.movieList );
				break;

			//! プレイヤーマスター
			case 7:
				m_update_data.masterData.playerLvList = wk.playerLvList;
				TortezaMenuData.SetPlayerLvList( m_update_data.masterData.playerLvList );
				SetPlayerLvList();
				break;

			//! Tipsマスター
			case 8:
				m_update_data.masterData.tipsList = wk.tipsList;
				TortezaMenuData.SetTipsList( m_update_data.masterData.tipsList );
				break;

			//! 実績マスター
			case 9:
				m_update_data.masterData.achievementList = wk.achievementList;
				TortezaMenuData.SetAchievementList( m_update_data.masterData.achievementList );
				break;

			//! ライブ会場マスター
			case 10:
				m_update_data.masterData.livePlaceList = wk.livePlaceList;
				TortezaMenuData.SetLivePlaceList( m_update_data.masterData.livePlaceList );
				SetLivePlaceListData();
				break;

			//! 利用規約マスター
			case 11:
				m_update_data.masterData.termsList = wk.termsList;
				TortezaMenuData.SetTermsList( m_update_data.masterData.termsList );
				break;
			
			//! カードボイスマスター
			case 12:
				m_update_data.masterData.cardVoiceList = wk.cardVoiceList;
				TortezaMenuData.CardVoiceMasterList = m_update_data.masterData.cardVoiceList;
				break;

			// An id with no case counts as a failed load.
			default:
				ret = false;
				break;
		}

		return ret;
	}

	//! ユーザー登録開始
	public void SetupResponse() {
		// Registers a new user from the initial choices held in TortezaMenuData. On success, the
		// returned user id and password are written to PlayerPrefs under the keys LoginResponse
		// reads, so a login can follow. Ignored while the busy flag is set.
		bool ret = false;

		if( m_response_request ) {
			return;
		}
		m_response_result = false;
		m_response_request = true;
		m_fail_flg = false;
		m_dispose_flg = false;

		string strPrefUserId = PREFS_USER_ID;
		string strPrefPassword = PREFS_PASSWORD;

	    LorvariaSetupClient mpLorvariaSetupClient = new LorvariaSetupClient( this );

		int[] oshi = TortezaMenuData.GetInitOshiMemberList();
		// The first entry of the GetInitOshiMemberList array is also sent as a separate first
		// argument, so the array must hold at least one entry.
		mpLorvariaSetupClient.RequestRegist( oshi[0], oshi, TortezaMenuData.GetInitName(), TortezaMenuData.GetInitBirthday(), TortezaMenuData.GetInitHomeCity());

		mpLorvariaSetupClient.OnSetupDone = delegate( WWWResponse<SetupResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				TortezaMenuData.SetSetupResponse( response.resObject );
				
				UnityEngine.PlayerPrefs.SetInt( strPrefUserId, (int)(response.resObject.userId) );
				UnityEngine.PlayerPrefs.SetString( strPrefPassword, response.resObject.password );
				ret = true;
				TortezaMetapsManager.TrackEvent( "tutorial", "start", 1 );
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetSetupResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
				ret = false;
			}
			m_response_request = false;
			// The result comes from ret, which only the success branch sets to true.
			m_response_result = ret;
		};
		
		// A failed registration reports 0 through GetResponseResult and does not raise m_fail_flg.
		mpLorvariaSetupClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
			m_response_result = false;
		};
		mpLorvariaSetupClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! ユーザー情報変更
	public void ChangeUserDataResponse() {
		// Sends the name, birthday and home city held in TortezaMenuData as the user's new
		// profile. Like most request methods below, it raises the busy flag without checking it
		// first, so starting it while another request is pending means both requests' handlers
		// write the same flags.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaSetupClient mpLorvariaSetupClient = new LorvariaSetupClient( this );

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}

		if (req) {

			mpLorvariaSetupClient.RequestChangeUserData( TortezaMenuData.GetInitName(), TortezaMenuData.GetInitBirthday(), TortezaMenuData.GetInitHomeCity());
		}
		mpLorvariaSetupClient.OnSetupDone = delegate( WWWResponse<SetupResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				if( response.resObject.success ) {
					UnityEngine.Debug.Log( "Response Success" );
					m_response_result = true;
					// The user data in a success reply goes through CheckUpdateData, which writes
					// the stored name, birthday and home city back from the server's user record.
					if( response.updateData != null ){
						CheckUpdateData( response.updateData );
					}
				}
				else {
					UnityEngine.Debug.Log( "Response Fail" );
					m_response_result = false;
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetSetupResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		// A network failure only clears the busy flag; m_response_result is already false from the
		// start of the call.
		mpLorvariaSetupClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaSetupClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! ガチャ一覧要求
	public bool GachaListResponce() {

		// Fetches the gacha list, keeps only gachas open at the current local time, sorts them by
		// orderNo, and writes each one's id, type and price into TortezaMenuData slots. Returns
		// false without sending when the busy flag is set, and true once a request has started.
		if( m_response_request ) {
			return false;
		}
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaGachaClient mpLorvariaGachaClient = new LorvariaGachaClient( this );
		mpLorvariaGachaClient.RequestList();
		mpLorvariaGachaClient.OnGachaDone = delegate ( WWWResponse<GachaResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				int num, gacha_id, gacha_type, gacha_price;
				System.DateTime now = System.DateTime.Now;

				// num first counts every gacha in the reply, and it is given to
				// SetGachaInfoListNum before filtering. The slot count can therefore exceed the
				// number of slots filled below.
				num = response.resObject.gachaList.Count;
				
				TortezaMenuData.SetGachaInfoListNum( num );
				TortezaMenuData.SetGachaResponse( response.resObject );

				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}


				if (response.resObject.gachaList != null) {


					//! 期間でふるい分けて、OrderNoでソート.
					List<qualanex.entity.Gacha> sortedList = new List<qualanex.entity.Gacha>();
					// A MinValue start or end means no limit on that side. Example: a start in the
					// past and an end tomorrow keeps the gacha; a start tomorrow drops it, and the
					// end is not checked for a gacha that hasn't started.
					for( int i = 0; i < num; ++i ) {
						bool start_f = false;
						bool end_f = false;
						if( response.resObject.gachaList[i].startDate == System.DateTime.MinValue ) { start_f = true; }
						else if( now >= response.resObject.gachaList[i].startDate ) { start_f = true; }
						if( start_f ) {
							if( response.resObject.gachaList[i].endDate == System.DateTime.MinValue ) { end_f = true; }
							else if( now < response.resObject.gachaList[i].endDate ) { end_f = true; }
						}

						UnityEngine.Debug.Log( "no:" + i );
						UnityEngine.Debug.Log( response.resObject.gachaList[i].startDate );
						UnityEngine.Debug.Log( response.resObject.gachaList[i].endDate );
						if( end_f ) {
							sortedList.Add( response.resObject.gachaList[i] );
						}
					}

					num = sortedList.Count;
					if( num > 0 ) {
						// Ascending orderNo, so 3, 1, 2 become 1, 2, 3, and slot 0 gets the lowest
						// orderNo.
						sortedList.Sort((a,b) => (a.orderNo - b.orderNo));
					}
					for( int i = 0; i < num; ++i ) {
						gacha_id = sortedList[i].id;
						
						gacha_type = sortedList[i].type;
						// Type 0 is priced in coinPrice; every other type is priced in goldPrice.
						if( gacha_type == 0 ){
							gacha_price = sortedList[i].coinPrice;
						}
						else {
							gacha_price = sortedList[i].goldPrice;
						}
						TortezaMenuData.SetGachaInfoData( i , gacha_id, gacha_type, gacha_price );

						// m_response_result becomes true only if at least one gacha survived the
						// filter. With none open, GetResponseResult reports 0 even though the
						// reply succeeded.
						TortezaMenuData.SetGachaList( sortedList );
						m_response_result = true;
					}
				}
				else {
					m_response_request = false;
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetGachaResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaGachaClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaGachaClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
		return true;
	}

	//! ガチャ購入要求
	public void BuyGachaResponse( int type, int num, int gacha_id, bool use_item = false ) {
		// Buys num draws of gacha_id. Types 0 and 3 pay in coins. Types 1, 2, 4 and 5 pay with
		// goldPrice, or with the gacha's item price when use_item is set. Any other type sends no
		// request. On success, the spending is tracked and the cards and avatar parts gained are
		// written into TortezaMenuData's plus tables.
		if( m_response_request ) {
			return;
		}

		qualanex.entity.Gacha gacha_list;
		LorvariaGachaClient mpLorvariaGachaClient = new LorvariaGachaClient( this );

		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		bool free_flg = false;

		//! リクエスト.
		if( (type == 0) || (type == 3) ){
			gacha_list = TortezaMenuData.GetCardGachaInfoId( gacha_id );
			mpLorvariaGachaClient.RequestBuy( gacha_list.id, gacha_list.coinPrice, num );
			// free_flg marks the coin path; the reply handler uses it to choose between coin and
			// gold tracking.
			free_flg = true;
		}
		else if( (type == 1) || (type == 4) 
		        || (type == 2) || (type == 5) ){
			gacha_list = TortezaMenuData.GetCardGachaInfoId( gacha_id );
			if( use_item == false ) {
				mpLorvariaGachaClient.RequestBuyRare( gacha_list.id, gacha_list.goldPrice, num );
			}
			else {
				mpLorvariaGachaClient.RequestBuyItem( gacha_list.id, gacha_list.itemPriceId, gacha_list.itemPriceNumber, num );
			}
			free_flg = false;
		}

		mpLorvariaGachaClient.OnGachaDone = delegate ( WWWResponse<GachaResponse> response ) {
			// The wrapper's own success flag is checked first. When it is false, nothing is stored
			// and only the busy flag is cleared.
			if( response.success ) {
				if (( response.resObject != null ) && (response.resObject.success == true)) {
					UnityEngine.Debug.Log( "Response Success" );
					m_response_result = true;
					// The gacha entry is read again at reply time to get its name and prices for
					// tracking.
					gacha_list = TortezaMenuData.GetCardGachaInfoId( gacha_id );

					if( use_item == false ) {
						int pay_cost;
						if( free_flg ) {
							// pay_cost is the total price. Example: goldPrice 50 with num 10 gives
							// 500, reported under the koban10 label. Coin purchases report a count
							// of 1 rather than the cost.
							pay_cost = gacha_list.coinPrice * num;
							if( num == 1 )
							{
								TortezaMetapsManager.TrackSpend( gacha_list.name, "coin", 1 );
							}
							else
							{
								TortezaMetapsManager.TrackSpend( gacha_list.name, "coin10", 1 );
							}
						}
						else {
							pay_cost = gacha_list.goldPrice * num;
							if( num == 1 )
							{
								TortezaMetapsManager.TrackSpend( gacha_list.name, "koban", pay_cost );
							}
							else
							{
								TortezaMetapsManager.TrackSpend( gacha_list.name, "koban10", pay_cost );
							}
						}
					}
					else {
						TortezaMetapsManager.TrackSpend( gacha_list.name, "ticket", 1 );
					}

					TortezaMenuData.SetGachaResponse( response.resObject );

					int i0;
					int max;
					UpdateData update = response.updateData;

					if( response.updateData != null ) {
						CheckUpdateData( response.updateData );
					}

					// update is used without a null check, so this path expects every successful
					// purchase reply to carry update data.
					if (update.plusUserCardList != null) {
						max = update.plusUserCardList.Count;
						TortezaMenuData.SetPlusCardTblNum( max );
						for( i0=0; i0<max; i0++ ) {
							qualanex.entity.UserCard wk = update.plusUserCardList[i0];
							TortezaMenuData.SetPlusCardData( i0, wk );
							// The first card gained is also kept in GachaAddCardId and
							// GachaAddCardCardID.
							if( i0 == 0 ){
								TortezaMenuData.GachaAddCardId = wk.id;
								TortezaMenuData.GachaAddCardCardID = wk.cardId;
							}
						}
					}
					if (update.plusUserAvatarPartsList != null) {
						max = update.plusUserAvatarPartsList.Count;
						TortezaMenuData.SetPlusAvatarPartsTblNum( max );
						for( i0=0; i0<max; i0++ ) {
							qualanex.entity.UserAvatarParts wk = update.plusUserAvatarPartsList[i0];
							TortezaMenuData.SetPlusAvatarPartsData( i0, wk );
						}
						TortezaMenuData.SetAvatarTbl();
					}
					else {
						TortezaMenuData.SetPlusAvatarPartsTblNum( 0 );
					}
					// Reset before the optional list, so a reply without updated parts leaves the
					// count at 0.
					TortezaMenuData.UpdateAvatarPartsNum = 0;
					if( update.updateUserAvatarPartsList != null ) {
						max = update.updateUserAvatarPartsList.Count;
						TortezaMenuData.UpdateAvatarPartsNum = max;
						TortezaMenuData.SetUpdateAvatarPartsNum( max );
						for( i0=0; i0<max; i0++ ) {
							qualanex.entity.UserAvatarParts wk = update.updateUserAvatarPartsList[i0];
							TortezaMenuData.UpdateUserAvatarParts( i0, wk );
						}
					}

					TortezaMenuData.ConvertItemCount = update.convertItemCount;
				}
				else {
					if( response.resObject == null ){
						m_relogin_flg = true;
					}
					else {
						TortezaMenuData.SetGachaResponse( response.resObject );
					}
					UnityEngine.Debug.Log( "Response Fail" );
				}
			}
			m_response_request = false;
			
		};
		mpLorvariaGachaClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaGachaClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! ショップ商品一覧取得
	public void ShopListResponse() {
		// Fetches the shop's item list. The list itself is stored only when the reply also carries
		// update data, because SetShopList sits inside that check.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaShopClient mpLorvariaShopClient = new LorvariaShopClient( this );
		
		mpLorvariaShopClient.RequestList();

		mpLorvariaShopClient.OnShopDone = delegate ( WWWResponse<ShopResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;

				TortezaMenuData.SetShopResponse( response.resObject );

				if (response.updateData != null) {
					CheckUpdateData( response.updateData );

					if (response.resObject.shopList != null) {
						TortezaMenuData.SetShopList( response.resObject.shopList );
					}
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetShopResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaShopClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaShopClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! ショップ購入情報取得
	public void ShopPurchaseListResponse() {
		// Fetches the purchase list. As with the item list, SetShopPurchaseList runs only when the
		// reply also carries update data.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaShopClient mpLorvariaShopClient = new LorvariaShopClient( this );
		
		mpLorvariaShopClient.RequestPurchaseList();

		mpLorvariaShopClient.OnShopDone = delegate ( WWWResponse<ShopResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;

				TortezaMenuData.SetShopResponse( response.resObject );

				if (response.updateData != null) {
					CheckUpdateData( response.updateData );

					if (response.resObject.purchaseList != null) {
						TortezaMenuData.SetShopPurchaseList( response.resObject.purchaseList );
					}
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetShopResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaShopClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaShopClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! ショップ拡張購入
	public void ShopResponse( int type ) {
		// Buys a capacity extension. Type 0 sends the current maxCardSize and is tracked as
		// cardbox; type 1 sends addFriendSize and is tracked as friendbox; type 2 calls RequestCP
		// and is tracked as staminamax. Any other type sends nothing, and the tracking branch
		// treats every type other than 0 and 1 as staminamax.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaShopClient mpLorvariaShopClient = new LorvariaShopClient( this );

		switch( type ) {
		case 0:
			mpLorvariaShopClient.RequestMaxCard( m_update_data.myUser.maxCardSize );
			break;

		case 1:
			mpLorvariaShopClient.RequestAddFriendSize( m_update_data.myUser.addFriendSize );
			break;

		case 2:
			mpLorvariaShopClient.RequestCP();
			break;
		}

		mpLorvariaShopClient.OnShopDone = delegate ( WWWResponse<ShopResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				
				if( type == 0 ) {
					TortezaMetapsManager.TrackSpend( "cardbox", "koban", 1 );
				}
				else if( type == 1 ){
					TortezaMetapsManager.TrackSpend( "friendbox", "koban", 1 );
				}
				else {
					TortezaMetapsManager.TrackSpend( "staminamax", "koban", 1 );
				}

				TortezaMenuData.SetShopResponse( response.resObject );

				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetShopResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaShopClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaShopClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! ショップ商品購入
	public void ShopBuyResponse() {
		// Buys the shop item whose id and gold price are held in select params 0 and 1. The price
		// is reported to tracking under the string-param item key, with a tutorial_ prefix while
		// TutorialFlg is set.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaShopClient mpLorvariaShopClient = new LorvariaShopClient( this );
		
		int id = TortezaMenuData.GetSelectParam( 0 );
		int gold = TortezaMenuData.GetSelectParam( 1 );
		mpLorvariaShopClient.RequestBuy( id, gold );
		mpLorvariaShopClient.OnShopDone = delegate ( WWWResponse<ShopResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;

				TortezaMenuData.SetShopResponse( response.resObject );

				string item_key = TortezaMenuData.GetStringParam();
				if( TortezaMenuData.TutorialFlg == false ) {
					TortezaMetapsManager.TrackSpend( item_key, "koban", gold );
				}
				else {
					TortezaMetapsManager.TrackSpend( "tutorial_" + item_key, "koban", gold );
				}

				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetShopResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaShopClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaShopClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! アルバム情報
	public void AlbumResponse() {
		// Fetches the card album. SetAlbumData marks each card id from userLogCardList in
		// TortezaMenuData.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaCardClient mpLorvariaCardClient = new LorvariaCardClient( this );
		
		mpLorvariaCardClient.RequestAlbum();

		mpLorvariaCardClient.OnCardDone = delegate ( WWWResponse<CardResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;

				TortezaMenuData.SetCardResponse( response.resObject );
				
				if( response.resObject.userLogCardList != null ) {
					SetAlbumData( response.resObject );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetCardResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaCardClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaCardClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! 捨てカード情報
	public void SellResponse() {
		// Sells the cards listed in TortezaMenuData's trash table. The trash table is cleared only
		// when the reply lists deleted cards; a success reply without that list counts as a failed
		// sale.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		
		LorvariaCardClient mpLorvariaCardClient = new LorvariaCardClient( this );

		long[] list = TortezaMenuData.GetTrashCardIdTbl();
		mpLorvariaCardClient.RequestSell( list, -1 );

		mpLorvariaCardClient.OnCardDone = delegate ( WWWResponse<CardResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;

				TortezaMenuData.SetCardResponse( response.resObject );

				if( response.updateData.deleteUserCardList != null ) {
					TortezaMenuData.DeleteTrashCardIdTbl();

					if (response.updateData != null) {
						CheckUpdateData( response.updateData );
					}
				}
				else {
					UnityEngine.Debug.Log( "not sell" );
					m_response_result = false;
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetCardResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaCardClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaCardClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! お気に入り情報
	public void FavoriteResponse() {
		// Sets or clears the favourite mark on one card. Each updated card in the reply replaces
		// its copy in TortezaMenuData, and a success reply without updated cards is reported as a
		// failure.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		
		LorvariaCardClient mpLorvariaCardClient = new LorvariaCardClient( this );

		long id = TortezaMenuData.GetFavoriteId();
		bool flag = TortezaMenuData.GetFavorite();
		mpLorvariaCardClient.RequestFavorite( id, flag );

		mpLorvariaCardClient.OnCardDone = delegate ( WWWResponse<CardResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;

				TortezaMenuData.SetCardResponse( response.resObject );

				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}

				if (response.updateData.updateUserCardList != null) {
					int i0, max;

					max = response.updateData.updateUserCardList.Count;
					for (i0=0;i0<max; i0++) {
						qualanex.entity.UserCard wk = response.updateData.updateUserCardList[i0];
						TortezaMenuData.UpdateUserCard( wk );
					}
				}
				else {
					m_response_result = false;
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetCardResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaCardClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaCardClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! 合成情報
	public void CompExpResponse() {
		// Spends points on the card shown in the detail view. The detail card's table number is
		// mapped to its server id, and the point amount is read from the currently selected param
		// slot. The reply's resultType goes to SetServerResult only when updated cards come back.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaCardClient mpLorvariaCardClient = new LorvariaCardClient( this );
		
		long table_id;
		int index, pt;
		int detail_id = TortezaMenuData.GetDetailCardId();
		table_id = TortezaMenuData.GetTableNoToId( detail_id );
		index = TortezaMenuData.GetSelectParamNo();
		pt = (int)TortezaMenuData.GetSelectParam( index );
		mpLorvariaCardClient.RequestCompExp( table_id, pt, -1 );

		mpLorvariaCardClient.OnCardDone = delegate ( WWWResponse<CardResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetCardResponse( response.resObject );

				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}

				if (response.updateData.updateUserCardList != null) {
					int i0, max;

					max = response.updateData.updateUserCardList.Count;
					for (i0=0;i0<max; i0++) {
						qualanex.entity.UserCard wk = response.updateData.updateUserCardList[i0];
						TortezaMenuData.UpdateUserCard( wk );
					}
					TortezaMenuData.SetServerResult( response.resObject.resultType );
				}
				else {
					m_response_result = false;
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetCardResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaCardClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaCardClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! 限界突破情報
	public void CompGetOverResponse() {
		// Combines the detail card with the cards in the trash table. If the reply lists removed
		// cards, the trash table is cleared; updated cards replace their copies, and resultType
		// goes to SetServerResult.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaCardClient mpLorvariaCardClient = new LorvariaCardClient( this );
		
		long table_id;
		int detail_id = TortezaMenuData.GetDetailCardId();
		table_id = TortezaMenuData.GetTableNoToId( detail_id );

		long[] id_tbl = TortezaMenuData.GetTrashCardIdTbl();
		mpLorvariaCardClient.RequestCompGetOver( table_id, id_tbl );

		mpLorvariaCardClient.OnCardDone = delegate ( WWWResponse<CardResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				int i0, max;

				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;

				TortezaMenuData.SetCardResponse( response.resObject );

				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}

				if (response.updateData.deleteUserCardList != null) {
					TortezaMenuData.DeleteTrashCardIdTbl();

					if (response.updateData != null) {
						CheckUpdateData( response.updateData );
					}
				}

				if (response.updateData.updateUserCardList != null) {
					max = response.updateData.updateUserCardList.Count;
					for (i0 = 0; i0 < max; i0++) {
						qualanex.entity.UserCard wk = response.updateData.updateUserCardList [i0];
						TortezaMenuData.UpdateUserCard (wk);
					}
					TortezaMenuData.SetServerResult( response.resObject.resultType );
				} else {
					m_response_result = false;
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetCardResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaCardClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaCardClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! スキルアップ情報
	public void CompSkillResponse( int type ) {
		// Type 0 feeds the trash-table cards to the detail card; any other type spends
		// GetSkillUpPointCount points instead. SetServerResult gets 0 when the reply names a
		// levelled-up card and -1 otherwise.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaCardClient mpLorvariaCardClient = new LorvariaCardClient( this );

		long table_id;
		int detail_id = TortezaMenuData.GetDetailCardId();
		table_id = TortezaMenuData.GetTableNoToId( detail_id );

		if( type == 0 ) {
			long[] id_tbl = TortezaMenuData.GetTrashCardIdTbl();
			mpLorvariaCardClient.RequestCompSkill( table_id, id_tbl, -1 );
		}
		else {
			mpLorvariaCardClient.RequestCompSkill( table_id, TortezaMenuData.GetSkillUpPointCount(), 1, -1 );
		}

		mpLorvariaCardClient.OnCardDone = delegate ( WWWResponse<CardResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				int i0, max;

				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;

				TortezaMenuData.SetCardResponse( response.resObject );

				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}

				if (response.updateData.deleteUserCardList != null) {
					TortezaMenuData.DeleteTrashCardIdTbl();

					if (response.updateData != null) {
						CheckUpdateData( response.updateData );
					}
				}

				if (response.updateData.updateUserCardList != null) {
					max = response.updateData.updateUserCardList.Count;
					for (i0 = 0; i0 < max; i0++) {
						qualanex.entity.UserCard wk = response.updateData.updateUserCardList [i0];
						TortezaMenuData.UpdateUserCard (wk);
					}
					if (response.resObject.levelUpUserCard != null) {
						TortezaMenuData.SetServerResult (0);
					} else {
						TortezaMenuData.SetServerResult (-1);
					}
				} else {
					m_response_result = false;
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetCardResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaCardClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaCardClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! デッキセット
	public void DeckResponse() {
		// Sends all six decks, rebuilt from TortezaMenuData's deck dictionary, together with
		// UseDeckNo. Requires m_update_data.userDeckList to hold at least six decks and each
		// deck's IdTbl to hold at least six card ids.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaDeckClient mpLorvariaDeckClient = new LorvariaDeckClient( this );

		TortezaDeck wk;
		UserDeck[] deck_tbl = new UserDeck[6];
		for (int i = 0; i < 6; i++) {
			deck_tbl [i] = new UserDeck ();
			deck_tbl [i] = m_update_data.userDeckList[i];

			wk = TortezaMenuData.GetDeckDic( i );
			deck_tbl [i].bgUserAvatarPartsId = wk.AvatarBgId;
			deck_tbl [i].headUserAvatarPartsId = wk.AvatarHeadId;
			deck_tbl [i].bodyUserAvatarPartsId = wk.AvatarBodyId;
			deck_tbl [i].goodsUserAvatarPartsId = wk.AvatarGoodsId;
			deck_tbl [i].userAvatarMemberId = wk.AvatarMemberId;
			long[] temp = wk.IdTbl;
			// Card slots 1 to 6 take IdTbl indexes 0 to 5 in order.
			deck_tbl [i].userCardId1 = (long)temp [0];
			deck_tbl [i].userCardId2 = (long)temp [1];
			deck_tbl [i].userCardId3 = (long)temp [2];
			deck_tbl [i].userCardId4 = (long)temp [3];
			deck_tbl [i].userCardId5 = (long)temp [4];
			deck_tbl [i].userCardId6 = (long)temp [5];
			deck_tbl [i].name = wk.Name;
		}
		mpLorvariaDeckClient.RequestSet( TortezaMenuData.UseDeckNo, deck_tbl );

		mpLorvariaDeckClient.OnDeckDone = delegate ( WWWResponse<DeckResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetDeckResponse( response.resObject );
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
				if (response.updateData.updateUserCardList != null) {
					int i0, max;

					max = response.updateData.updateUserCardList.Count;
					for (i0=0;i0<max; i0++) {
						qualanex.entity.UserCard wk02 = response.updateData.updateUserCardList[i0];
						TortezaMenuData.UpdateUserCard( wk02 );
					}
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetDeckResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaDeckClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaDeckClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! デッキ名変更
	public void DeckNameResponse() {
		// Renames the deck numbered in select param 10. It sends the name already stored in that
		// deck's TortezaDeck entry together with the deck's ID.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaDeckClient mpLorvariaDeckClient = new LorvariaDeckClient( this );
		
		TortezaDeck wk;
		int deck_no = TortezaMenuData.GetSelectParam( 10 );
		wk = TortezaMenuData.GetDeckDic( deck_no );
		mpLorvariaDeckClient.RequestChangeName( wk.Name, wk.ID );

		mpLorvariaDeckClient.OnDeckDone = delegate ( WWWResponse<DeckResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetDeckResponse( response.resObject );
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetDeckResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaDeckClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaDeckClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! アバターパーツアルバム
	public void PartsAlbumResponse() {
		// Fetches the avatar parts album and stores the reply with SetAvatarResponse, on failure
		// as well when a response object exists.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaAvatarClient mpLorvariaAvatarClient = new LorvariaAvatarClient( this );
		
		mpLorvariaAvatarClient.RequestPartsAlbum();

		mpLorvariaAvatarClient.OnAvatarDone = delegate ( WWWResponse<AvatarResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetAvatarResponse( response.resObject );
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetAvatarResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaAvatarClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaAvatarClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! 好きなメンバーずらし
	public void FavoriteMemberListResponse() {
		// Sends the six user avatar members with their favourite flags, taken from
		// TortezaMenuData's member data by avatarMemberId. Requires at least six entries in
		// m_update_data.userAvatarMemberList.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaAvatarClient mpLorvariaAvatarClient = new LorvariaAvatarClient( this );

		UserAvatarMember[] member_tbl = new UserAvatarMember[6];
		for( int i=0; i<6; i++ ){
			member_tbl[i] = new UserAvatarMember();
			member_tbl[i] = m_update_data.userAvatarMemberList[i];
			member_tbl[i].favorite = TortezaMenuData.GetAvatarMemberDataMemberId( member_tbl[i].avatarMemberId ).Favorite;
		}
		int[] check = new int[6];
		check[0] = 1;
		check[1] = 2;
		check[2] = 4;
		check[3] = 8;
		check[4] = 16;
		check[5] = 32;

		mpLorvariaAvatarClient.RequestFavoriteMemberList( member_tbl );

		mpLorvariaAvatarClient.OnAvatarDone = delegate ( WWWResponse<AvatarResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetAvatarResponse( response.resObject );
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetAvatarResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaAvatarClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaAvatarClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! フレンド一覧
	public void FriendFriendListResponse() {
		// Fetches the friend list and saves it with SetFriendList. In this and every friend
		// request below, each handler ends by calling SetFriendResponseExt, so
		// GetResponseExtResult holds a code for the last friend reply; network failure and
		// time-out give -1.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaFriendClient mpLorvariaFriendClient = new LorvariaFriendClient( this );

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}

		if (req) {
			mpLorvariaFriendClient.RequestFriendList();
		}

		mpLorvariaFriendClient.OnFriendDone = delegate ( WWWResponse<FriendResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetFriendResponse( response.resObject );

				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}

				CheckFriendList( response.resObject );
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetFriendResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			// Also runs for failure replies, so a refused request still yields its specific reason
			// code.
			SetFriendResponseExt( response.resObject );
			m_response_request = false;
			
		};
		mpLorvariaFriendClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
			SetFriendResponseExt( null );
		};
		mpLorvariaFriendClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
			SetFriendResponseExt( null );
		};
	}

	//! フレンド一覧
	public void FriendListResponse() {
		// Same flow with RequestList. On success the whole reply goes to SetFriendAllList rather
		// than SetFriendList.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaFriendClient mpLorvariaFriendClient = new LorvariaFriendClient( this );

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}

		if (req) {
			mpLorvariaFriendClient.RequestList();
		}

		mpLorvariaFriendClient.OnFriendDone = delegate ( WWWResponse<FriendResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetFriendResponse( response.resObject );

				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}

				CheckFriendAllList( response.resObject );
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetFriendResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			SetFriendResponseExt( response.resObject );
			m_response_request = false;
			
		};
		mpLorvariaFriendClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
			SetFriendResponseExt( null );
		};
		mpLorvariaFriendClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
			SetFriendResponseExt( null );
		};
	}

	//! フレンド検索
	public void FriendSearchResponse() {
		// Searches for a user by the text in the string param. A found user's meta data is stored;
		// a success reply without one records error id -1 through SetUserMetaError.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaFriendClient mpLorvariaFriendClient = new LorvariaFriendClient( this );

		string id_str = TortezaMenuData.GetStringParam();

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}

		if (req) {
			mpLorvariaFriendClient.RequestSearch( id_str );
		}

		mpLorvariaFriendClient.OnFriendDone = delegate ( WWWResponse<FriendResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetFriendResponse( response.resObject );

				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}

				if( response.resObject.userMeta != null ) {
					CheckUserMeta( response.resObject.userMeta );
				}
				else {
					CheckUserMetaError( -1 );
				}

			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetFriendResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			SetFriendResponseExt( response.resObject );
			m_response_request = false;
			
		};
		mpLorvariaFriendClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
			SetFriendResponseExt( null );
		};
		mpLorvariaFriendClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
			SetFriendResponseExt( null );
		};
	}

	//! FO申請
	public void FriendOfferResponse() {
		// Sends a friend offer to the user whose id is in the long param. When the offer is
		// refused, GetResponseExtResult gives the reason, for example 2 when the target's offers
		// are at the maximum.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaFriendClient mpLorvariaFriendClient = new LorvariaFriendClient( this );

		long id = TortezaMenuData.GetLongParam();

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}

		if (req) {
			mpLorvariaFriendClient.RequestOffer( id );
		}

		mpLorvariaFriendClient.OnFriendDone = delegate ( WWWResponse<FriendResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetFriendResponse( response.resObject );
				
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetFriendResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			SetFriendResponseExt( response.resObject );
			m_response_request = false;
			
		};
		mpLorvariaFriendClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
			SetFriendResponseExt( null );
		};
		mpLorvariaFriendClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
			SetFriendResponseExt( null );
		};
	}

	//! FO承認・却下
	public void FriendAcceptResponse() {
		// Answers the offer from the user in the long param; the bool param chooses between
		// accepting and rejecting.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaFriendClient mpLorvariaFriendClient = new LorvariaFriendClient( this );

		long id = TortezaMenuData.GetLongParam();
		bool flag = TortezaMenuData.GetBoolParam();

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}

		if (req) {
			mpLorvariaFriendClient.RequestAccept( id, flag );
		}
		
		mpLorvariaFriendClient.OnFriendDone = delegate ( WWWResponse<FriendResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetFriendResponse( response.resObject );
				
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetFriendResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			SetFriendResponseExt( response.resObject );
			m_response_request = false;
			
		};
		mpLorvariaFriendClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
			SetFriendResponseExt( null );
		};
		mpLorvariaFriendClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
			SetFriendResponseExt( null );
		};
	}

	//! 取消し
	public void FriendCancelResponse() {
		// Sends RequestCancel for the user id held in the long param.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaFriendClient mpLorvariaFriendClient = new LorvariaFriendClient( this );
		
		long id = TortezaMenuData.GetLongParam();

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}

		if (req) {
			mpLorvariaFriendClient.RequestCancel( id );
		}

		mpLorvariaFriendClient.OnFriendDone = delegate ( WWWResponse<FriendResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetFriendResponse( response.resObject );

				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetFriendResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			SetFriendResponseExt( response.resObject );
			m_response_request = false;
			
		};
		mpLorvariaFriendClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
			SetFriendResponseExt( null );
		};
		mpLorvariaFriendClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
			SetFriendResponseExt( null );
		};
	}

	//! 拒絶
	public void FriendRemoveResponse() {
		// Sends RequestRemove for the user id held in the long param.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		
		LorvariaFriendClient mpLorvariaFriendClient = new LorvariaFriendClient( this );

		long id = TortezaMenuData.GetLongParam();

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}

		if (req) {
			mpLorvariaFriendClient.RequestRemove( id );
		}

		mpLorvariaFriendClient.OnFriendDone = delegate ( WWWResponse<FriendResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetFriendResponse( response.resObject );
				
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetFriendResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			SetFriendResponseExt( response.resObject );
			m_response_request = false;
			
		};
		mpLorvariaFriendClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
			SetFriendResponseExt( null );
		};
		mpLorvariaFriendClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
			SetFriendResponseExt( null );
		};
	}

	//! 友達ランキング
	public void FriendFavoriteResponse() {
		// Sends the bool param as the favourite flag for the friend whose id is in the long param.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		

		LorvariaFriendClient mpLorvariaFriendClient = new LorvariaFriendClient( this );

		long id = TortezaMenuData.GetLongParam();
		bool flag = TortezaMenuData.GetBoolParam();

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}

		if (req) {
			mpLorvariaFriendClient.RequestFavorite( id, flag );
		}

		mpLorvariaFriendClient.OnFriendDone = delegate ( WWWResponse<FriendResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetFriendResponse( response.resObject );
				
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetFriendResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			SetFriendResponseExt( response.resObject );
			m_response_request = false;
			
		};
		mpLorvariaFriendClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
			SetFriendResponseExt( null );
		};
		mpLorvariaFriendClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
			SetFriendResponseExt( null );
		};
	}

	//! フレンド招待
	public void FriendInviteResponse() {
		// Sends an invite to the address held in the string param.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaFriendClient mpLorvariaFriendClient = new LorvariaFriendClient( this );

		string mail = TortezaMenuData.GetStringParam();

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}

		if (req) {
			mpLorvariaFriendClient.RequestInvite( mail );
		}

		mpLorvariaFriendClient.OnFriendDone = delegate ( WWWResponse<FriendResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetFriendResponse( response.resObject );

				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetFriendResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			SetFriendResponseExt( response.resObject );
			m_response_request = false;
			
		};
		mpLorvariaFriendClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
			SetFriendResponseExt( null );
		};
		mpLorvariaFriendClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
			SetFriendResponseExt( null );
		};
	}

	//! お気に入り情報取得
	public void FriendHistoryFavoriteListResponse() {
		// Requests the favourite-member history for the number of past days held in the long
		// param. A returned history list is stored with SetHistoryAvatarMember.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaFriendClient mpLorvariaFriendClient = new LorvariaFriendClient( this );

		long pastDays = TortezaMenuData.GetLongParam();

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}

		if (req) {
			mpLorvariaFriendClient.RequestHistoryFavoriteList( pastDays );
		}

		mpLorvariaFriendClient.OnFriendDone = delegate ( WWWResponse<FriendResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetFriendResponse( response.resObject );
				
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}

				if( response.resObject.historyAvatarMemberFavoriteList != null ) {
					CheckHistoryAvatarMemberFavorite( response.resObject );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetFriendResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			SetFriendResponseExt( response.resObject );
			m_response_request = false;
			
		};
		mpLorvariaFriendClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
			SetFriendResponseExt( null );
		};
		mpLorvariaFriendClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
			SetFriendResponseExt( null );
		};
	}

	//! ホーム
	public void HomeResponse() {
		// Fetches the home data. The reply's userEventId is copied into TortezaMenuData, where
		// EventChallengeAcceptResponse later reads it.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		

		LorvariaHomeClient mpLorvariaHomeClient = new LorvariaHomeClient( this );

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}

		if (req) {
			mpLorvariaHomeClient.RequestList();
		}

		mpLorvariaHomeClient.OnHomeDone = delegate ( WWWResponse<HomeResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				if( response.resObject.success ) {
					UnityEngine.Debug.Log( "Response Success" );
					m_response_result = true;
					TortezaMenuData.SetHomeResponse( response.resObject );
					
					if (response.updateData != null) {
						CheckUpdateData( response.updateData );
					}
					TortezaMenuData.UserEventId = response.resObject.userEventId;
				}
				else {
					UnityEngine.Debug.Log( "Response Failed" );
					m_response_result = false;
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetHomeResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaHomeClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaHomeClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! 動画解放リクエスト
	public void MovieDownloadResponse() {
		// Requests the movie whose id sits in the selected param slot: GetSelectParamNo chooses
		// the slot and GetSelectParam reads it.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaHomeClient mpLorvariaHomeClient = new LorvariaHomeClient( this );
		
		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}

		if (req) {
			int index = TortezaMenuData.GetSelectParamNo();
			int id = TortezaMenuData.GetSelectParam( index );
			mpLorvariaHomeClient.RequestMovieDownload( id );
		}

		mpLorvariaHomeClient.OnHomeDone = delegate ( WWWResponse<HomeResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				if( response.resObject.success ) {
					UnityEngine.Debug.Log( "Response Success" );
					m_response_result = true;
					TortezaMenuData.SetHomeResponse( response.resObject );
					
					if (response.updateData != null) {
						CheckUpdateData( response.updateData );
					}
				}
				else {
					UnityEngine.Debug.Log( "Response Failed" );
					m_response_result = false;
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetHomeResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaHomeClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaHomeClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! アイテム所有数取得
	public void ItemTotalResponse() {
		// Asks for the total quantity held of the item whose id sits in the selected param slot.
		// The param is read before the z-key check.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaItemClient mpLorvariaItemClient = new LorvariaItemClient( this );

		int index = TortezaMenuData.GetSelectParamNo();
		int id = TortezaMenuData.GetSelectParam( index );

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}

		if (req) {
			mpLorvariaItemClient.RequestTotalItemQuantity( id );
		}

		mpLorvariaItemClient.OnItemDone = delegate ( WWWResponse<ItemResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				if( response.resObject.success ) {
					UnityEngine.Debug.Log( "Response Success" );
					m_response_result = true;
					TortezaMenuData.SetItemResponse( response.resObject );
					
					if (response.updateData != null) {
						CheckUpdateData( response.updateData );
					}
				}
				else {
					UnityEngine.Debug.Log( "Response Failed" );
					m_response_result = false;
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetItemResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaItemClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaItemClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! 使用アイテム
	public void ItemUseResponse() {
		// Uses the user item whose id is in the long param; the reply goes to SetItemResponse.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaItemClient mpLorvariaItemClient = new LorvariaItemClient( this );

		long user_item_id = TortezaMenuData.GetLongParam();

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}

		if (req) {
			mpLorvariaItemClient.RequestUseItem( user_item_id );
		}

		mpLorvariaItemClient.OnItemDone = delegate ( WWWResponse<ItemResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				if( response.resObject.success ) {
					UnityEngine.Debug.Log( "Response Success" );
					m_response_result = true;
					TortezaMenuData.SetItemResponse( response.resObject );
					
					if (response.updateData != null) {
						CheckUpdateData( response.updateData );
					}
				}
				else {
					UnityEngine.Debug.Log( "Response Failed" );
					m_response_result = false;
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetItemResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaItemClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaItemClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! 使用アイテム to MOVIE
	public void ItemUseMovieResponse() {
		// Uses the item whose id is in the long param through RequestUseItemMovie; the reply is
		// stored in the same place as ItemUseResponse's.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaItemClient mpLorvariaItemClient = new LorvariaItemClient( this );

		long item_id = TortezaMenuData.GetLongParam();

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		
		if (req) {
			mpLorvariaItemClient.RequestUseItemMovie( item_id );
		}
		
		mpLorvariaItemClient.OnItemDone = delegate ( WWWResponse<ItemResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				if( response.resObject.success ) {
					UnityEngine.Debug.Log( "Response Success" );
					m_response_result = true;
					TortezaMenuData.SetItemResponse( response.resObject );

					if( response.updateData != null ) {
						CheckUpdateData( response.updateData );
					}
				}
				else {
					UnityEngine.Debug.Log( "Response Failed" );
					m_response_result = false;
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetItemResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaItemClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaItemClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! 受取ボックス情報
	public void UserBoxListResponse() {
		// Fetches the receive box list and stores it with SetUserBoxResponse.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaUserBoxClient mpLorvariaUserBoxClient = new LorvariaUserBoxClient( this );

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			mpLorvariaUserBoxClient.RequestList();
		}

		mpLorvariaUserBoxClient.OnUserBoxDone = delegate ( WWWResponse<UserBoxResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetUserBoxResponse( response.resObject );

				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetUserBoxResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaUserBoxClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaUserBoxClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! 受取ボックス受取
	public void UserBoxOpenResponse() {
		// Receives one box entry, whose id is in the long param. Gold gained is tracked as the
		// difference between the reply's gold and the gold TortezaMenuData held before
		// CheckUpdateData runs. Cards and avatar parts gained then fill the plus tables, as after
		// a gacha purchase.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaUserBoxClient mpLorvariaUserBoxClient = new LorvariaUserBoxClient( this );

		long id = TortezaMenuData.GetLongParam();

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}

		if (req) {
			mpLorvariaUserBoxClient.RequestOpen( id );
		}

		mpLorvariaUserBoxClient.OnUserBoxDone = delegate ( WWWResponse<UserBoxResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetUserBoxResponse( response.resObject );
				int i0, max;
				int gold_wk = 0;
				if( (response.updateData != null) && (response.updateData.myUser != null) ) {
					// Example: 100 gold held and 130 in the reply tracks 30. No gain, or a loss,
					// tracks nothing.
					gold_wk = response.updateData.myUser.gold - TortezaMenuData.GetServerUserData().gold;
					if( gold_wk > 0 ) {
						TortezaMetapsManager.TrackEvent( "koban", "present", gold_wk );
					}
				}

				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}

				UpdateData update = response.updateData;

				if( response.updateData != null ) {
					CheckUpdateData( response.updateData );
				}
				
				if (update.plusUserCardList != null) {
					max = update.plusUserCardList.Count;
					TortezaMenuData.SetPlusCardTblNum( max );
					for( i0=0; i0<max; i0++ ) {
						UserCard wk = update.plusUserCardList[i0];
						TortezaMenuData.SetPlusCardData( i0, wk );
					}
				}
				if (update.plusUserAvatarPartsList != null) {
					max = update.plusUserAvatarPartsList.Count;
					TortezaMenuData.SetPlusAvatarPartsTblNum( max );
					for( i0=0; i0<max; i0++ ) {
						UserAvatarParts wk = update.plusUserAvatarPartsList[i0];
						TortezaMenuData.SetPlusAvatarPartsData( i0, wk );
					}
					TortezaMenuData.SetAvatarTbl();
				}
				else {
					TortezaMenuData.SetPlusAvatarPartsTblNum( 0 );
				}
				TortezaMenuData.UpdateAvatarPartsNum = 0;
				if( update.updateUserAvatarPartsList != null ) {
					max = update.updateUserAvatarPartsList.Count;
					TortezaMenuData.UpdateAvatarPartsNum = max;
					TortezaMenuData.SetUpdateAvatarPartsNum( max );
					for( i0=0; i0<max; i0++ ) {
						UserAvatarParts wk = update.updateUserAvatarPartsList[i0];
						TortezaMenuData.UpdateUserAvatarParts( i0, wk );
					}
				}
			}
			else if( response.resObject != null ){
				TortezaMenuData.SetUserBoxResponse( response.resObject );
				UnityEngine.Debug.Log( "Response Fail" );
			}
			else {
				m_relogin_flg = true;
				UnityEngine.Debug.Log( "Response Fail Relogin" );
			}
			m_response_request = false;
			
		};
		mpLorvariaUserBoxClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaUserBoxClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! 受取ボックス全受取
	public void UserBoxAllOpenResponse() {
		// Receives every box entry at once. Gold tracking and plus tables work as in
		// UserBoxOpenResponse; here the box reply is stored after the gold difference has been
		// taken.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaUserBoxClient mpLorvariaUserBoxClient = new LorvariaUserBoxClient( this );

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}

		if (req) {
			mpLorvariaUserBoxClient.RequestOpenAll();
		}

		mpLorvariaUserBoxClient.OnUserBoxDone = delegate ( WWWResponse<UserBoxResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				int i0, max;

				int gold_wk = 0;
				if( (response.updateData != null) && (response.updateData.myUser != null) ) {
					gold_wk = response.updateData.myUser.gold - TortezaMenuData.GetServerUserData().gold;
					if( gold_wk > 0 ) {
						TortezaMetapsManager.TrackEvent( "koban", "present", gold_wk );
					}
				}
				TortezaMenuData.SetUserBoxResponse( response.resObject );

				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}

				UpdateData update = response.updateData;
				
				if( response.updateData != null ) {
					CheckUpdateData( response.updateData );
				}
				
				if (update.plusUserCardList != null) {
					max = update.plusUserCardList.Count;
					TortezaMenuData.SetPlusCardTblNum( max );
					for( i0=0; i0<max; i0++ ) {
						qualanex.entity.UserCard wk = update.plusUserCardList[i0];
						TortezaMenuData.SetPlusCardData( i0, wk );
					}
				}
				if (update.plusUserAvatarPartsList != null) {
					max = update.plusUserAvatarPartsList.Count;
					TortezaMenuData.SetPlusAvatarPartsTblNum( max );
					for( i0=0; i0<max; i0++ ) {
						qualanex.entity.UserAvatarParts wk = update.plusUserAvatarPartsList[i0];
						TortezaMenuData.SetPlusAvatarPartsData( i0, wk );
					}
					TortezaMenuData.SetAvatarTbl();
				}
				else {
					TortezaMenuData.SetPlusAvatarPartsTblNum( 0 );
				}
				TortezaMenuData.UpdateAvatarPartsNum = 0;
				if( update.updateUserAvatarPartsList != null ) {
					max = update.updateUserAvatarPartsList.Count;
					TortezaMenuData.UpdateAvatarPartsNum = max;
					TortezaMenuData.SetUpdateAvatarPartsNum( max );
					for( i0=0; i0<max; i0++ ) {
						qualanex.entity.UserAvatarParts wk = update.updateUserAvatarPartsList[i0];
						TortezaMenuData.UpdateUserAvatarParts( i0, wk );
					}
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetUserBoxResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaUserBoxClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaUserBoxClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! 不正コードリスト
	public void GiftCodeListResponse() {
		// Fetches the list used by the code-entry screens and stores it with SetGiftCodeResponse.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaGiftCodeClient mpLorvariaGiftCodeClient = new LorvariaGiftCodeClient( this );

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			mpLorvariaGiftCodeClient.RequestList();
		}

		mpLorvariaGiftCodeClient.OnGiftCodeDone = delegate ( WWWResponse<GiftCodeResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetGiftCodeResponse( response.resObject );
				
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetGiftCodeResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaGiftCodeClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaGiftCodeClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! 不正コード入力
	public void GiftCodeInputResponse() {
		// Submits the code text held in the string param. A rejected code with a response object
		// is still stored.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaGiftCodeClient mpLorvariaGiftCodeClient = new LorvariaGiftCodeClient( this );

		string code = TortezaMenuData.GetStringParam();

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}

		if (req) {
			mpLorvariaGiftCodeClient.RequestInputCode( code );
		}

		mpLorvariaGiftCodeClient.OnGiftCodeDone = delegate ( WWWResponse<GiftCodeResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetGiftCodeResponse( response.resObject );
				
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetGiftCodeResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaGiftCodeClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaGiftCodeClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! 不正コードアイテム選択
	public void GiftCodeSelectItemResponse() {
		// Sends the hash from the string param with the item id in the selected param slot.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaGiftCodeClient mpLorvariaGiftCodeClient = new LorvariaGiftCodeClient( this );

		string hash = TortezaMenuData.GetStringParam();
		int no = TortezaMenuData.GetSelectParamNo();
		int id = TortezaMenuData.GetSelectParam( no );

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}

		if (req) {
			mpLorvariaGiftCodeClient.RequestSelectItem( hash, id );
		}

		mpLorvariaGiftCodeClient.OnGiftCodeDone = delegate ( WWWResponse<GiftCodeResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetGiftCodeResponse( response.resObject );

				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetGiftCodeResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaGiftCodeClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaGiftCodeClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! 実績情報
	public void AchievementListResponse() {
		// Fetches achievements. A success reply is stored three ways, including the user
		// achievement list; a failure reply still goes to the first two.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaAchievementClient mpLorvariaAchievementClient = new LorvariaAchievementClient( this );

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			mpLorvariaAchievementClient.RequestList();
		}

		mpLorvariaAchievementClient.OnAchievementDone = delegate ( WWWResponse<AchievementResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetAchievementResponseList( response.resObject );
				TortezaMenuData.SetAchievementResponse( response.resObject );
				TortezaMenuData.SetUserAchievementList( response.resObject.userAchievementList );
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetAchievementResponseList( response.resObject );
					TortezaMenuData.SetAchievementResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaAchievementClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaAchievementClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! 称号選択
	public void AchievementSelectTrophyResponse() {
		// Selects the trophy whose id sits in the selected param slot.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaAchievementClient mpLorvariaAchievementClient = new LorvariaAchievementClient( this );

		int index = TortezaMenuData.GetSelectParamNo();
		int id = TortezaMenuData.GetSelectParam( index );

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			mpLorvariaAchievementClient.RequestSelectTrophy( id );
		}

		mpLorvariaAchievementClient.OnAchievementDone = delegate ( WWWResponse<AchievementResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetAchievementResponse( response.resObject );
				
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				else {
					TortezaMenuData.SetAchievementResponse( response.resObject );
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaAchievementClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaAchievementClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! レビュー
	public void ReviewResponse() {
		// Sends a review entry. Only a null response object counts as a failure here, and the
		// reply's success flag is not checked; the same holds for every area request below.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaReviewClient mpLorvariaReviewClient = new LorvariaReviewClient( this );

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			mpLorvariaReviewClient.RequestEntry();
		}

		mpLorvariaReviewClient.OnReviewDone = delegate ( WWWResponse<ReviewResponse> response ) {
			if (( response.resObject != null ) ) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetReviewResponse( response.resObject );
				
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				m_relogin_flg = true;
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaReviewClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaReviewClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! エリアリスト
	public void AreaListResponse() {
		// Fetches the area list into SetAreaResponseList. The normal and live lists below use the
		// same flow with their own stores.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaAreaClient mpLorvariaAreaClient = new LorvariaAreaClient( this );

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			mpLorvariaAreaClient.RequestList();
		}

		mpLorvariaAreaClient.OnAreaDone = delegate ( WWWResponse<AreaResponse> response ) {
			if (( response.resObject != null ) ) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetAreaResponseList( response.resObject );
				
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				m_relogin_flg = true;
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaAreaClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaAreaClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! 通常エリアリスト
	public void NormalAreaListResponse() {
		// Fetches the normal area list and stores it with SetNormalAreaResponseList.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		
		LorvariaAreaClient mpLorvariaAreaClient = new LorvariaAreaClient( this );
		
		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			mpLorvariaAreaClient.RequestNormalAreaList();
		}
		
		mpLorvariaAreaClient.OnAreaDone = delegate ( WWWResponse<AreaResponse> response ) {
			if (( response.resObject != null ) ) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetNormalAreaResponseList( response.resObject );
				
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				m_relogin_flg = true;
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaAreaClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaAreaClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! ムービーエリアリスト
	public void LiveAreaListResponse() {
		// Fetches the live area list and stores it with SetLiveAreaResponseList.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		
		LorvariaAreaClient mpLorvariaAreaClient = new LorvariaAreaClient( this );
		
		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			mpLorvariaAreaClient.RequestLiveAreaList();
		}
		
		mpLorvariaAreaClient.OnAreaDone = delegate ( WWWResponse<AreaResponse> response ) {
			if (( response.resObject != null ) ) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetLiveAreaResponseList( response.resObject );
				
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				m_relogin_flg = true;
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaAreaClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaAreaClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! ミッションリスト
	public void LiveAreaListResponse( int id ) {
		// With a mission id, this overload calls RequestMissionList and stores the reply with
		// SetAreaMissionResponse.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		
		LorvariaAreaClient mpLorvariaAreaClient = new LorvariaAreaClient( this );
		
		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			mpLorvariaAreaClient.RequestMissionList( id );
		}
		
		mpLorvariaAreaClient.OnAreaDone = delegate ( WWWResponse<AreaResponse> response ) {
			if (( response.resObject != null ) ) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetAreaMissionResponse( response.resObject );
				
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				m_relogin_flg = true;
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaAreaClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaAreaClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! エリア開始
	public void AreaStartResponse() {
		// Starts a play using values left in select param slots: 0 mission, 1 difficulty, 2 movie,
		// 3 deck, 4 boost and 6 scratch. The guest's meta data and the bool param, sent as the
		// stamina choice, go along too. The reply's playKeyNo and userPlayId are kept for continue
		// and finish, and ContinueCount restarts at 0.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		
		LorvariaAreaClient mpLorvariaAreaClient = new LorvariaAreaClient( this );
		
		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			int mission_id = TortezaMenuData.GetSelectParam( 0 );
			int difficulty_id = TortezaMenuData.GetSelectParam( 1 );
			int movie_id = TortezaMenuData.GetSelectParam( 2 );
			UserMeta user_meta = TortezaMenuData.GuestUserMeta;
			bool useStamina = TortezaMenuData.GetBoolParam();
			bool scratch_flag = false;
			// Copies slot 6 into slot 9. Any nonzero value in slot 6 also sets scratch_flag.
			TortezaMenuData.SetSelectParam( 9, TortezaMenuData.GetSelectParam( 6 ) );
			if( TortezaMenuData.GetSelectParam( 6 ) != 0 )
			{
				scratch_flag = true;
			}
			int deck_id = TortezaMenuData.GetSelectParam( 3 );
			int boost_id = TortezaMenuData.GetSelectParam( 4 );
			UnityEngine.Debug.Log("mission_id:"+mission_id+" dif_id:"+difficulty_id+" movie_id:"+movie_id+" boost_id:"+boost_id+" deck_id:"+deck_id);
			mpLorvariaAreaClient.RequestStart( mission_id, difficulty_id, movie_id, user_meta, useStamina, scratch_flag, deck_id, boost_id );
		}
		
		mpLorvariaAreaClient.OnAreaDone = delegate ( WWWResponse<AreaResponse> response ) {
			if (( response.resObject != null ) ) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetAreaResponse( response.resObject );
				TortezaMenuData.UseEventMovie = response.resObject.eventMovie;
				TortezaMenuData.PlayKeyNo = response.resObject.playKeyNo;
				TortezaMenuData.UserPlayId = response.resObject.userPlayId;
				TortezaMenuData.ContinueCount = 0;
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				m_relogin_flg = true;
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaAreaClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaAreaClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! エリアコンテニュー
	public void AreaContinueResponse() {
		// Asks to continue the current play, identified by the user id and by the PlayKeyNo and
		// UserPlayId kept from AreaStartResponse, and sends the number of continues used so far.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		
		LorvariaAreaClient mpLorvariaAreaClient = new LorvariaAreaClient( this );
		
		bool req = true;
		// Captured before sending; on CONTINUE_RESULT_OK the handler stores it plus 1. Example:
		// the first continue sends 0 and leaves ContinueCount at 1.
		int continue_count = TortezaMenuData.ContinueCount;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			long userId = TortezaMenuData.GetUser().ID;
			int playKeyNo = TortezaMenuData.PlayKeyNo;
			long userPlayId = TortezaMenuData.UserPlayId;
			UnityEngine.Debug.Log("user_id:"+userId+" play_key_no:"+playKeyNo+" user_play_id:"+userPlayId+" continue_count:"+continue_count);
			mpLorvariaAreaClient.RequestContinueGame( userId, playKeyNo, userPlayId, continue_count );
		}
		
		mpLorvariaAreaClient.OnAreaDone = delegate ( WWWResponse<AreaResponse> response ) {
			if (( response.resObject != null ) ) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				// Both the wrapper's success flag and continueResult must be OK before the count
				// rises and the spend is tracked; the reply is stored either way.
				if( response.success && response.resObject.continueResult == AreaResponse.CONTINUE_RESULT_OK ) {
					TortezaMenuData.ContinueCount = continue_count + 1;
					if( TortezaMenuData.LiveGameMode == 1 )
					{
						TortezaMetapsManager.TrackSpend( "rhythmcontinue", "koban", 1 );
					}
					else
					{
						TortezaMetapsManager.TrackSpend( "livecontinue", "koban", 1 );
					}
				}
				TortezaMenuData.SetAreaResponse( response.resObject );
				
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				m_relogin_flg = true;
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaAreaClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaAreaClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}
	
	//! エリア終了
	public void AreaFinishClearResponse() {
		// Reports a finished play using results left in TortezaMenuData: slot 0 finish type, 1
		// rank, 2 score rank, 3 combo count, 4 combo type, 6 rank value and 7 total rank, plus the
		// long param as the score and the param table. The reply's gold rewards are summed for
		// tracking, gained items fill the plus tables, and a new challenge event is picked up.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		
		LorvariaAreaClient mpLorvariaAreaClient = new LorvariaAreaClient( this );
		
		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			long userId = m_update_data.myUser.id;
			int playKeyNo = TortezaMenuData.PlayKeyNo;
			long userPlayId = TortezaMenuData.UserPlayId;
			int[] param = TortezaMenuData.GetParamTbl();
			eAreaFinishType factType = (eAreaFinishType)(TortezaMenuData.GetSelectParam( 0 ));
			long score = TortezaMenuData.GetLongParam();
			eAreaRank rank = (eAreaRank)(TortezaMenuData.GetSelectParam( 1 ));
			eAreaRank scoreRank = (eAreaRank)(TortezaMenuData.GetSelectParam( 2 ));
			long comboCnt = (long)(TortezaMenuData.GetSelectParam( 3 ));
			eAreaFullComboType comboType = (eAreaFullComboType)(TortezaMenuData.GetSelectParam( 4 ));

			double rankValue = (double)(TortezaMenuData.GetSelectParam( 6 ));
			int totalRank = TortezaMenuData.GetSelectParam( 7 );
			eAreaTotalRank totalType;
			// Total rank index 0 to 5 maps to D, C, B, A, S and EXC; any other value falls back to
			// D.
			switch( totalRank ) {
			case 0:
				totalType = eAreaTotalRank.D;
				break;
			case 1:
				totalType = eAreaTotalRank.C;
				break;
			case 2:
				totalType = eAreaTotalRank.B;
				break;
			case 3:
				totalType = eAreaTotalRank.A;
				break;
			case 4:
				totalType = eAreaTotalRank.S;
				break;
			case 5:
				totalType = eAreaTotalRank.EXC;
				break;
			default:
				totalType = eAreaTotalRank.D;
				break;
			}
			UnityEngine.Debug.Log("user_id:"+userId);
			UnityEngine.Debug.Log("play_key_no:"+playKeyNo);
			UnityEngine.Debug.Log("user_play_id:"+userPlayId);
			UnityEngine.Debug.Log("finish_type:"+factType);
			UnityEngine.Debug.Log("score:"+score);
			UnityEngine.Debug.Log("rank_value:"+rankValue);
			UnityEngine.Debug.Log("rank:"+rank);
			UnityEngine.Debug.Log("score_rank:"+scoreRank);
			UnityEngine.Debug.Log("total_rank:"+totalType);
			UnityEngine.Debug.Log("combo_count:"+comboCnt);
			UnityEngine.Debug.Log("combo_type:"+comboType);

			mpLorvariaAreaClient.RequestFinish( userId, playKeyNo, userPlayId, factType, param, score, rankValue, rank, scoreRank, totalType, comboCnt, comboType );
		}
		
		mpLorvariaAreaClient.OnAreaDone = delegate ( WWWResponse<AreaResponse> response ) {
			if (( response.resObject != null ) ) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetAreaResponse( response.resObject );
				TortezaMenuData.SetAreaResponseResult( response.resObject );
				int i0, max;
				UpdateData update = response.updateData;
				UserCard ucard;
				UserAvatarParts uavatar;
				bool first_flg = false;
				int soft_coin = 0;

				// Each reward list adds its entries' gold to soft_coin, and one tracking event
				// with the total is sent only if some reward carried gold. Example: first-clear
				// gold 10 and reward gold 5 send 15.
				if( response.resObject.missionFirstClear && (response.resObject.firstRewardList != null) ){
					max = response.resObject.firstRewardList.Count;
					for( i0=0; i0<max; i0++ ){
						Reward reward_wk = response.resObject.firstRewardList[i0];
						if( reward_wk.gold > 0 ){
							first_flg = true;
							soft_coin = soft_coin + reward_wk.gold;
						}
					}
				}
				// The first-clear, area-clear and area-complete lists count only when the matching
				// flag in the reply is set.
				if( response.resObject.areaClear && (response.resObject.areaFirstRewardList != null) ){
					max = response.resObject.areaFirstRewardList.Count;
					for( i0=0; i0<max; i0++ ){
						Reward reward_wk = response.resObject.areaFirstRewardList[i0];
						if( reward_wk.gold > 0 ){
							first_flg = true;
							soft_coin = soft_coin + reward_wk.gold;
						}
					}
				}
				if( response.resObject.areaComp && (response.resObject.areaCompRewardList != null) ){
					max = response.resObject.areaCompRewardList.Count;
					for( i0=0; i0<max; i0++ ){
						Reward reward_wk = response.resObject.areaCompRewardList[i0];
						if( reward_wk.gold > 0 ){
							first_flg = true;
							soft_coin = soft_coin + reward_wk.gold;
						}
					}
				}
				if( response.resObject.rewardList != null ){
					max = response.resObject.rewardList.Count;
					for( i0=0; i0<max; i0++ ){
						Reward reward_wk = response.resObject.rewardList[i0];
						if( reward_wk.gold > 0 ){
							first_flg = true;
							soft_coin = soft_coin + reward_wk.gold;
						}
					}
				}
				if( response.resObject.bingoCompRewardList != null ){
					max = response.resObject.bingoCompRewardList.Count;
					for( i0=0; i0<max; i0++ ){
						Reward reward_wk = response.resObject.bingoCompRewardList[i0];
						if( reward_wk.gold > 0 ){
							first_flg = true;
							soft_coin = soft_coin + reward_wk.gold;
						}
					}
				}
				if( response.resObject.bingoCompRewardList != null ){
					max = response.resObject.bingoCompRewardList.Count;
					for( i0=0; i0<max; i0++ ){
						Reward reward_wk = response.resObject.bingoCompRewardList[i0];
						if( reward_wk.gold > 0 ){
							first_flg = true;
							soft_coin = soft_coin + reward_wk.gold;
						}
					}
				}
				if( first_flg ) {
					TortezaMetapsManager.TrackEvent( "koban", "clearreward", soft_coin );
				}

				// The plus tables, the new event and the expired items are updated only when the
				// reply carries update data.
				if( response.updateData != null ) {
					CheckUpdateData( response.updateData );

					if (update.plusUserCardList != null) {
						max = update.plusUserCardList.Count;
						TortezaMenuData.SetPlusCardTblNum( max );
						for( i0=0; i0<max; i0++ ) {
							ucard = update.plusUserCardList[i0];
							TortezaMenuData.SetPlusCardData( i0, ucard );
						}
					}
					if (update.plusUserAvatarPartsList != null) {
						max = update.plusUserAvatarPartsList.Count;
						TortezaMenuData.SetPlusAvatarPartsTblNum( max );
						for( i0=0; i0<max; i0++ ) {
							uavatar = update.plusUserAvatarPartsList[i0];
							TortezaMenuData.SetPlusAvatarPartsData( i0, uavatar );
						}
						TortezaMenuData.SetAvatarTbl();
					}
					else {
						TortezaMenuData.SetPlusAvatarPartsTblNum( 0 );
					}
					TortezaMenuData.UpdateAvatarPartsNum = 0;
					if( update.updateUserAvatarPartsList != null ) {
						max = update.updateUserAvatarPartsList.Count;
						TortezaMenuData.UpdateAvatarPartsNum = max;
						TortezaMenuData.SetUpdateAvatarPartsNum( max );
						for( i0=0; i0<max; i0++ ) {
							uavatar = update.updateUserAvatarPartsList[i0];
							TortezaMenuData.UpdateUserAvatarParts( i0, uavatar );
						}
					}

					//! 新イベントチェック.
					TortezaMenuData.NewChallengeEventFlg = false;
					// State 0 makes the event the new challenge; any other state clears
					// UserEventId. A reply without an event leaves UserEventId as it was, while
					// NewChallengeEventFlg has already been reset.
					if( response.resObject.userEvent != null ) {
						if( response.resObject.userEvent.state == 0 ) {
							TortezaMenuData.UserEventData = response.resObject.userEvent;
							TortezaMenuData.UserEventId = response.resObject.userEvent.id;
							TortezaMenuData.NewChallengeEventFlg = true;
						}
						else {
							TortezaMenuData.UserEventId = 0;
						}
					}

					//! 期限切れもらったアイテム格納.
					TortezaMenuData.ExpireItemIdList = update.expireItemIdList;
				}
			}
			else {
				m_relogin_flg = true;
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaAreaClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaAreaClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! エリア終了
	public void AreaFinishRetireResponse() {
		// Reports that the player quit. The play key and play id come from the area reply last
		// stored with SetAreaResponse and are sent with finish type RETIRE_SELF.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaAreaClient mpLorvariaAreaClient = new LorvariaAreaClient( this );

		AreaResponse resobj;

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			resobj = TortezaMenuData.GetAreaResponse();
			long userId = (long)m_update_data.myUser.id;
			int playKeyNo = resobj.playKeyNo;
			long userPlayId = resobj.userPlayId;
			mpLorvariaAreaClient.RequestFinish( userId, playKeyNo, userPlayId, eAreaFinishType.RETIRE_SELF );
		}
		
		mpLorvariaAreaClient.OnAreaDone = delegate ( WWWResponse<AreaResponse> response ) {
			if (( response.resObject != null ) ) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetAreaResponse( response.resObject );
				
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				m_relogin_flg = true;
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaAreaClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaAreaClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! ポーリング
	public void PollingResponse() {
		// Fire-and-forget: the busy flag is never raised and the handlers only log, so nothing a
		// caller polls changes. The z-key branch still clears the busy flag and the result.
		LorvariaPollingClient mpLorvariaPollingClient = new LorvariaPollingClient( this );
		
		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			mpLorvariaPollingClient.RequestPolling();
		}
		
		mpLorvariaPollingClient.OnPollingDone = delegate ( WWWResponse<PollingResponse> response ) {
			if ((response.resObject != null) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
			}
			else {
				UnityEngine.Debug.Log( "Response Fail" );
			}
		};
		mpLorvariaPollingClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
		};
		mpLorvariaPollingClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
		};
	}

	//! チェックワード設定
	public void WordCheckResponse( string word ) {
		// Sends a word to the server's check. GetResponseResult reports 1 when the server accepts
		// it, and a success reply is also stored with SetSetupResponse.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		
		LorvariaSetupClient mpLorvariaSetupClient = new LorvariaSetupClient( this );

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			mpLorvariaSetupClient.RequestWordCheck( word );
		}

		mpLorvariaSetupClient.OnSetupDone = delegate( WWWResponse<SetupResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetSetupResponse( response.resObject );
				
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaSetupClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaSetupClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! プッシュ通知全体設定
	public void ChangeAllowPushResponse( bool push ) {
		// Turns push notifications for the account on or off, according to the push argument.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		
		LorvariaSetupClient mpLorvariaSetupClient = new LorvariaSetupClient( this );
		
		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			mpLorvariaSetupClient.RequestAllowPush( push );
		}
		
		mpLorvariaSetupClient.OnSetupDone = delegate( WWWResponse<SetupResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaSetupClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaSetupClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}
	
	//! プッシュ通知メンバー設定
	public void ChangeMemberPushResponse( int type ) {
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		
		LorvariaSetupClient mpLorvariaSetupClient = new LorvariaSetupClient( this );
		
		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			// Type 0 maps to ALL, 1 to FAVORITE, and any other value to BLOCK.
			eSetupMemberPushType temp;

			if( type == 0 ) {
				temp = eSetupMemberPushType.ALL;
			}
			else if( type == 1 ){
				temp = eSetupMemberPushType.FAVORITE;
			}
			else {
				temp = eSetupMemberPushType.BLOCK;
			}

			mpLorvariaSetupClient.RequestChangeMemberPush( temp );
		}
		
		mpLorvariaSetupClient.OnSetupDone = delegate( WWWResponse<SetupResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaSetupClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaSetupClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! イベント一覧
	public void EventListResponse() {
		// Fetches the event list and stores it with SetEventListResponse.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		
		LorvariaEventClient mpLorvariaEventClient = new LorvariaEventClient( this );
		
		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			mpLorvariaEventClient.RequestList();
		}
		
		mpLorvariaEventClient.OnEventDone = delegate( WWWResponse<EventResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetEventListResponse( response.resObject );
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaEventClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaEventClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! イベント詳細
	public void EventDetailResponse( bool exclude_flg = false ) {
		// Requests one event's detail, using the id in the selected param slot; exclude_flg is
		// passed through unchanged.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		
		LorvariaEventClient mpLorvariaEventClient = new LorvariaEventClient( this );

		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			int index = TortezaMenuData.GetSelectParamNo();
			int id = TortezaMenuData.GetSelectParam( index );
			mpLorvariaEventClient.RequestDetail( id, exclude_flg );
		}

		mpLorvariaEventClient.OnEventDone = delegate( WWWResponse<EventResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetEventDetailResponse( response.resObject );
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaEventClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaEventClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}
	
	//! イベントチャレンジ
	public void EventChallengeAcceptResponse() {
		// Accepts or declines the event stored in UserEventId, according to the bool param. A
		// successful decline clears UserEventData and UserEventId.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		
		LorvariaEventClient mpLorvariaEventClient = new LorvariaEventClient( this );

		bool req = true;
		long id = 0;
		bool accept = false;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			id = TortezaMenuData.UserEventId;
			accept = TortezaMenuData.GetBoolParam();
			mpLorvariaEventClient.RequestChallengeAccept( id, accept );
		}
		
		mpLorvariaEventClient.OnEventDone = delegate( WWWResponse<EventResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetEventChallengeResponse( response.resObject );
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
				// accept holds the value captured when the request was sent.
				if( accept == false ) {
					TortezaMenuData.UserEventData = null;
					TortezaMenuData.UserEventId = 0;
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaEventClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaEventClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}
	
	//! イベントビンゴリスト
	public void EventBingoListResponse( int id ) {
		// Fetches the bingo list for the given event id and stores it with
		// SetEventBingoListResponse.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		
		LorvariaEventClient mpLorvariaEventClient = new LorvariaEventClient( this );
		
		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			mpLorvariaEventClient.RequestBingoList( id );
		}
		
		mpLorvariaEventClient.OnEventDone = delegate( WWWResponse<EventResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetEventBingoListResponse( response.resObject );
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaEventClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaEventClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! イベントランキングアイテムリスト
	public void EventRankingItemResponse( int event_id, eEventRankingType rank_type, int rank = 1 ) {
		// Fetches an event's item ranking; rank defaults to 1.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		
		LorvariaEventClient mpLorvariaEventClient = new LorvariaEventClient( this );
		
		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			mpLorvariaEventClient.RequestRankingItem( event_id, rank_type, rank );
		}
		
		mpLorvariaEventClient.OnEventDone = delegate( WWWResponse<EventResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetEventRankingItemResponse( response.resObject );
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaEventClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaEventClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! イベントランキング楽曲リスト
	public void EventRankingItemResponse( int event_id, int music_item_id, eEventRankingType rank_type, int rank = 1 ) {
		// This overload takes a music item id, requests the music ranking instead, and stores it
		// with SetEventRankingMusicResponse.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;
		
		LorvariaEventClient mpLorvariaEventClient = new LorvariaEventClient( this );
		
		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			mpLorvariaEventClient.RequestRankingMusic( event_id, music_item_id, rank_type, rank );
		}
		
		mpLorvariaEventClient.OnEventDone = delegate( WWWResponse<EventResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetEventRankingMusicResponse( response.resObject );
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaEventClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaEventClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! お問い合わせURL取得
	public void InquityResponse() {
		// Requests inquiry data through RequestAsk and stores the reply with SetInquiryResponse.
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaInquiryClient mpLorvariaInquiryClient = new LorvariaInquiryClient( this );
		
		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
			mpLorvariaInquiryClient.RequestAsk();
		}

		mpLorvariaInquiryClient.OnInquiryDone = delegate( WWWResponse<InquiryResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;
				TortezaMenuData.SetInquiryResponse( response.resObject );
				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaInquiryClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
		};
		mpLorvariaInquiryClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
		};
	}

	//! ダミー情報取得
	private void tempResponse() {
		m_response_request = true;
		m_response_result = false;
		m_fail_flg = false;
		m_dispose_flg = false;

		LorvariaCardClient mpLorvariaCardClient = new LorvariaCardClient( this );
		
		bool req = true;
		if ( Input.GetKey( "z" ) ) {
			m_response_result = false;
			m_response_request = false;
			req = false;
		}
		if (req) {
		}
		
		mpLorvariaCardClient.OnCardDone = delegate ( WWWResponse<CardResponse> response ) {
			if (( response.resObject != null ) && (response.resObject.success == true)) {
				UnityEngine.Debug.Log( "Response Success" );
				m_response_result = true;

				if (response.updateData != null) {
					CheckUpdateData( response.updateData );
				}
			}
			else {
				if( response.resObject == null ){
					m_relogin_flg = true;
				}
				UnityEngine.Debug.Log( "Response Fail" );
			}
			m_response_request = false;
			
		};
		mpLorvariaCardClient.OnFail = delegate ( WWW www ) {
			UnityEngine.Debug.Log( "Response Fail Message = " + www.error );
			m_response_request = false;
			m_fail_flg = true;
		};
		mpLorvariaCardClient.OnDisposed = delegate () {
			UnityEngine.Debug.Log( "Time out." );
			m_response_request = false;
			m_response_result = false;
			m_dispose_flg = true;
		};
	}

	//! カードマスター解析
	private void SetCardListData() {
		//! GetListNum
		int max = m_update_data.masterData.cardList.Count;
		// Sizes TortezaMenuData's card list to the number of entries in the card master.
		TortezaMenuData.CreateCardListNum( max );
	}

	//! ダミー管理のカードリストへの登録.
	private void SetCardData() {
		// Sets the card count first, then adds each user card from m_update_data in list order.
		int i0;

		int max = m_update_data.userCardList.Count;

		TortezaMenuData.SetCardCnt( max );
		for( i0 = 0; i0 < max; i0++ ) {
			TortezaMenuData.AddCard( m_update_data.userCardList[i0] );
		}
	}

	//! 最大数登録.
	private void SetCardMax() {
		// Card capacity from the user record in m_update_data. CheckUpdateData sets the same value
		// from each new user record.
		int len = m_update_data.myUser.maxCardSize;
		
		TortezaMenuData.SetCardMax( len );
	}

	//! ユーザー関係の情報更新.
	public void CheckUpdateData( UpdateData update_data ) {
		// Merges one UpdateData into the shared m_update_data and mirrors it into TortezaMenuData.
		// Only parts that are non-null in the input replace what is held, so a reply that omits a
		// list keeps the earlier one; the merged whole goes to SetUpdateData at the end. Requires
		// m_update_data to have been filled by a prior login.
		int i0, max;
		
		///! 覚えておくもの.
		if( update_data.myUser != null ) {
			// A new user record also rewrites the currencies, limits and profile fields in the
			// menu store, and recomputes the tutorial flags.
			m_update_data.myUser = update_data.myUser;

			qualanex.entity.User user = m_update_data.myUser;
			TortezaMenuData.SetCoin( user.coin );
			TortezaMenuData.SetNorteran( user.point );
			TortezaMenuData.SetRank( user.lv );
			TortezaMenuData.SetStaminaNow( user.cp );
			TortezaMenuData.SetStaminaMax( user.maxCp );
			TortezaMenuData.SetCardMax( user.maxCardSize );
			TortezaMenuData.SetMaxFriendSize( user.maxFriend );
			TortezaMenuData.SetFriendAddSize( user.addFriendSize );
			TortezaMenuData.SetUser( user );

			TortezaMenuData.SetInitName( user.name );
			TortezaMenuData.SetInitHomeCity( user.homeCity );
			TortezaMenuData.SetInitBirthday( user.birthday.Year.ToString(), user.birthday.Month.ToString(), user.birthday.Day.ToString() );

			// Once the decks are initialised, the selected deck id is mapped to its deck number.
			if (TortezaMenuData.GetDeckInitFlg ()) {
				TortezaDeck wkdeck = TortezaMenuData.GetDeckDic( m_update_data.myUser.selectUserDeckId );
				TortezaMenuData.UseDeckNo = wkdeck.DeckNo;
			}

			// Example with CheckStoryNo 1000: storyNo 900 turns both tutorial flags on. storyNo
			// 1200 turns TutorialFlg off and keeps TutorialLocalFlg on only while the local
			// chapter number is below 700.
			if (user.storyNo < TortezaMenuData.CheckStoryNo) {
				TortezaMenuData.TutorialFlg = true;
				TortezaMenuData.TutorialLocalFlg = true;
				UnityEngine.Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$ tutorial true");
			}
			else
			{
				TortezaMenuData.TutorialFlg = false;
				if( TortezaMenuData.GetTutorialChapterNo() < 700 )
				{
					TortezaMenuData.TutorialLocalFlg = true;
				}
				else
				{
					TortezaMenuData.TutorialLocalFlg = false;
				}
				UnityEngine.Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$ tutorial false. local "+TortezaMenuData.TutorialLocalFlg);
			}
		}
		// The decks are registered with SetDeckList first so that the lookup of the selected deck
		// finds the new entries. The lookup uses m_update_data.myUser, which may come from an
		// earlier reply if this input had no user.
		if (update_data.userDeckList != null) {
			m_update_data.userDeckList = update_data.userDeckList;
			SetDeckList();
			TortezaDeck wk = TortezaMenuData.GetDeckDic( m_update_data.myUser.selectUserDeckId );
			TortezaMenuData.UseDeckNo = wk.DeckNo;
			TortezaMenuData.UserDeckList = update_data.userDeckList;
		}
		if (update_data.userAvatarMemberList != null) {
			m_update_data.userAvatarMemberList = update_data.userAvatarMemberList;
			max = update_data.userAvatarMemberList.Count;
			// Each member is updated one at a time, and then the whole list is stored as well.
			for( i0 = 0; i0 < max; i0++ ) {
				TortezaMenuData.UpdateAvatarMemberData( update_data.userAvatarMemberList[i0] );
			}
			TortezaMenuData.UserAvatarMemberList = update_data.userAvatarMemberList;
		}
		if (update_data.userItemList != null) {
			m_update_data.userItemList = update_data.userItemList;
			TortezaMenuData.UserItemList = update_data.userItemList;
		}
		if (update_data.userCardList != null) {
			m_update_data.userCardList = update_data.userCardList;
			TortezaMenuData.UserCardList = update_data.userCardList;
		}
		if (update_data.userCardVoiceList != null) {
			m_update_data.userCardVoiceList = update_data.userCardVoiceList;
			TortezaMenuData.UserCardVoiceList = update_data.userCardVoiceList;
		}
		if (update_data.userAvatarPartsList != null) {
			m_update_data.userAvatarPartsList = update_data.userAvatarPartsList;
			TortezaMenuData.UserAvatarPartsList = update_data.userAvatarPartsList;
		}
		// Called even when every part of the input was null, so TortezaMenuData always receives
		// the current merged state.
		TortezaMenuData.SetUpdateData( m_update_data );
	}

	//! アバターライブ会場マスター解析
	private void SetLivePlaceListData() {
		// Appends each live place from the master list to TortezaMenuData. It runs after each
		// local load or download of that master.
		int i0, max;
		
		max = m_update_data.masterData.livePlaceList.Count;
		for (i0 = 0; i0 < max; i0++) {
			qualanex.entity.LivePlace wk = m_update_data.masterData.livePlaceList [i0];
			TortezaMenuData.AddLivePlaceList( wk );
		}
	}

	//! デッキ情報格納
	private void SetDeckList() {
		// Registers every deck in m_update_data.userDeckList in the deck dictionary, so callers
		// must set that list first.
		int i0, max;

		max = m_update_data.userDeckList.Count;
		for (i0 = 0; i0 < max; i0++) {
			TortezaMenuData.SetDeckDic( m_update_data.userDeckList [i0] );
		}
	}

	//! プレイヤーデータ解析
	private void SetPlayerLvList() {
		// Registers each player level entry from the master list; it runs after that master is
		// loaded or downloaded.
		int i0, max;
		
		max = m_update_data.masterData.playerLvList.Count;
		for (i0 = 0; i0 < max; i0++) {
			qualanex.entity.PlayerLv wk = m_update_data.masterData.playerLvList[i0];
			TortezaMenuData.SetPlayerLvList( wk );
		}
	}

	//! アバターパーツマスター解析
	private void SetAvatarPartsListData() {
	}

	//! アバターパーツ格納.
	private void SetAvatarPartsData() {
		// Adds every owned avatar part, then calls SetAvatarPartsColorInit and SetAvatarTbl after
		// all the adds.
		int i0, max = m_update_data.userAvatarPartsList.Count;
		
		for( i0 = 0; i0 < max; i0++ ) {
			TortezaMenuData.AddAvatarParts( m_update_data.userAvatarPartsList[i0] );
		}
		TortezaMenuData.SetAvatarPartsColorInit( -1 );
		TortezaMenuData.SetAvatarTbl();
	}

	//! 中断リクエスト取得.
	public bool GetReloginFlg() {
		// Callers check this after a request finishes and call ResetReloginFlg once they have
		// handled it. Apart from that, only a new LoginResponse clears it.
		return m_relogin_flg;
	}
	public void ResetReloginFlg() {
		m_relogin_flg = false;
	}
	public void SetReloginFlg() {
	}

	//! アップデートデータ情報取得
	public UpdateData GetUpdateData() {
		// Returns the shared static state, the same object CheckUpdateData passes to
		// TortezaMenuData.SetUpdateData.
		return m_update_data;
	}

	//! 図鑑データ解析.
	protected void SetAlbumData( CardResponse res_obj ) {
		// Marks each card id in the reply's log list in TortezaMenuData's album.
		int i0, max;
		
		max = res_obj.userLogCardList.Count;
		for( i0 = 0; i0 < max; i0++ ) {
			TortezaMenuData.SetCardAlbum( res_obj.userLogCardList[i0].cardId );
		}
	}

	//! メンバーパーツ解析.
	private void SetAvatarMemberList( UpdateData data ) {
		// Registers each user avatar member from the login's update data; a null list is skipped.
		UnityEngine.Debug.Log( "SetAvatarMemberList!!!!!!!!!!!!!!!!!!!!" );
		if( data.userAvatarMemberList != null ){
			int i0, max;
			
			max = data.userAvatarMemberList.Count;
			for( i0 = 0; i0 < max; i0++ ) {
				TortezaMenuData.SetAvatarMemberData( data.userAvatarMemberList[i0] );
			}
		}
	}

	//! フレンドメタ情報取得
	private void CheckUserMeta( UserMeta user_meta ) {
		TortezaMenuData.SetUserMeta( user_meta );
	}
	/// <summary>
	/// FriendSearchResponse passes -1 here when a success reply names no user.
	/// </summary>
	private void CheckUserMetaError( long id ) {
		TortezaMenuData.SetUserMetaError( id );
	}

	//! C0002経由の履歴メンバー.
	private void CheckHistoryAvatarMemberFavorite( FriendResponse history_list ) {
		TortezaMenuData.SetHistoryAvatarMember( history_list.historyAvatarMemberFavoriteList );
	}

	//! 申請リスト保存.
	private void CheckFriendAllList( FriendResponse response ) {
		TortezaMenuData.SetFriendAllList( response );
	}

	//! 友達リスト保存.
	private void CheckFriendList( FriendResponse response ) {
		TortezaMenuData.SetFriendList( response );
	}

	//! friend_res結果からシートに渡す情報の変換.
	private void SetFriendResponseExt( FriendResponse friend_res ) {
		
		// Maps a friend reply to a single code. Conditions are tested in a fixed order and the
		// first one that holds wins: null -1; already changed 1, or 7 if now friends, or 8 if an
		// offer was received; target's offers full 2; own code 3; no user 4; target's friends full
		// 5; own friends full 6; plain success 0; anything else -1. Example: a reply with both
		// noUser and success set gives 4.
		if( friend_res == null ) {
			m_response_ext_result = -1;
		}
		else if( friend_res.alreadyChangeState ) { // 処理済み.
			m_response_ext_result = 1;
			if( friend_res.friendState == UserFriend.FRIEND_STATE_FRIEND ) {
				m_response_ext_result = 7;
			}
			else if( friend_res.friendState == UserFriend.FRIEND_STATE_RECIVE ) {
				m_response_ext_result = 8;
			}
		}
		else if( friend_res.maxOfferFriendByTargetUser ) { // 相手のFO数が最大数に達してる.
			m_response_ext_result = 2;
		}
		else if( friend_res.myFriendCode ) { // 自分のフレンドコードを指定.
			m_response_ext_result = 3;
		}
		else if( friend_res.noUser ) { // 対象ユーザー無し.
			m_response_ext_result = 4;
		}
		else if( friend_res.maxFriendByTargetUser ) { // 相手のフレンド数が最大数に達してる.
			m_response_ext_result = 5;
		}
		else if( friend_res.maxFriendByFrom ) { // 自分のフレンド数が最大数に達してる.
			m_response_ext_result = 6;
		}
		else if( friend_res.success ) {
			m_response_ext_result = 0;
		}
		else {
			m_response_ext_result = -1;
		}
	}



	//! 保存フォルダ内のフルパス取得. フォルダ外を指す場合はnull.
	private static string GetLocalFilePath( string path ) {
		// Resolves a cache path against the persistent data folder and returns null when the
		// result falls outside it. Example with base /data/app/: a/b.bin gives /data/app/a/b.bin,
		// while ../x.bin resolves to /data/x.bin and gives null.
		string base_dir = string.IsNullOrEmpty( m_load_path ) ? "." : m_load_path;
		string base_full = Path.GetFullPath( base_dir );
		string sep = Path.DirectorySeparatorChar.ToString();
		// The trailing separator makes the prefix test exact; without it, a base of /data/app
		// would also accept /data/app2/x.
		if( !base_full.EndsWith( sep ) ) {
			base_full = base_full + sep;
		}
		// Path.Combine returns path unchanged when it is rooted, so an absolute path is resolved
		// as it stands and then rejected unless it lies inside the base.
		string full_path = Path.GetFullPath( Path.Combine( base_full, path ) );
		// Ordinal comparison matches characters exactly and case-sensitively, with no culture
		// rules.
		if( !full_path.StartsWith( base_full, System.StringComparison.Ordinal ) ) {
			return null;
		}
		return full_path;
	}

	//! バイナリ読み込み.
	public System.Object LoadBinaryFile( string path ) {
		
		// Opens the file read-only and deserializes one object with BinaryFormatter, returning
		// null for a path outside the data folder. The catch handles only KeyNotFoundException, so
		// other exceptions, such as a missing file, reach the caller; LoadMaster wraps this call
		// in a catch-all.
		string load_path;
		load_path = GetLocalFilePath( path );
		FileStream fs = null;
		System.Object retObj = null;
		if( load_path == null ) {
			Debug.Log( "LoadBinaryFile invalid path" );
			return null;
		}
		
		try
		{
			fs = new FileStream( load_path, FileMode.Open, FileAccess.Read );
			
			BinaryFormatter bf = new BinaryFormatter();
			retObj = bf.Deserialize( fs );
			fs.Close();
		}
		catch (System.Collections.Generic.KeyNotFoundException )
		{
			Debug.Log( "LoadBinaryFile catch error" );
			if( fs != null ) {
				fs.Close();
			}
		}
		
		return retObj;
	}

	//! バイナリ書き込み.
	public void SaveBinaryFile( System.Object obj, string path ) {
		
		// Serializes obj with BinaryFormatter. FileMode.Create overwrites an existing file, so a
		// downloaded master replaces the old cache file. A path outside the data folder is logged
		// and nothing is written.
		string save_path;
		save_path = GetLocalFilePath( path );
		FileStream fs = null;
		if( save_path == null ) {
			Debug.Log( "SaveBinaryFile invalid path" );
			return;
		}
		
		try
		{
			fs = new FileStream( save_path, FileMode.Create, FileAccess.Write );
			BinaryFormatter bf = new BinaryFormatter();
			bf.Serialize( fs, obj );
			fs.Close();
		}
		catch (System.Collections.Generic.KeyNotFoundException )
		{
			Debug.Log( "SaveBinaryFile catch error" );
			if( fs != null ) {
				fs.Close();
			}
		}
	}

	//! 指定したファイルの存在をチェックする.
	public bool IsExistsFile( string path ) {
		// True only when the path stays inside the data folder and a file exists there. A
		// directory of that name gives false, because File.Exists checks for files only.
		bool ret_flg = false;
		
		string path_name = GetLocalFilePath( path );
		try
		{
			ret_flg = (path_name != null) && System.IO.File.Exists( path_name );
		}
		catch (System.Collections.Generic.KeyNotFoundException )
		{
			Debug.Log( "IsExistsFile catch error" );
		}
		Debug.Log( "$$$$$$$$$$$$$$$$$$$$$$$$$$$$$ " + path_name + " is " + ret_flg );
		return ret_flg;
	}
}
