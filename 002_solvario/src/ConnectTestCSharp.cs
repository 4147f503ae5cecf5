/*
 * Sends hand-triggered test requests to the game server from UI buttons. AddIndex and SubIndex
 * move a shared index between 0 and 10 and show it on a button label. Each *Response method builds
 * one feature client, sends the request the current index selects (Review, Polling and Inquiry
 * always send their single request), then attaches handlers that log success, failure or time-out.
 * State passes between presses through fields and PlayerPrefs: SetupResponse saves the returned
 * user ID and password and LoginResponse reads them back. AreaResponse's start call saves the play
 * key and play ID that the continue and finish calls send.
 */
using UnityEngine.UI;

/// <summary>
/// Unity serializes public fields, so IDs, codes and sizes can be typed in the Inspector before a
/// button is pressed, and many cases send them unchanged. m_Index is private and changes only
/// through AddIndex and SubIndex. Start sets m_MaxCardSize to 20 when the component starts, which
/// replaces any Inspector value before a shop request can use it.
/// </summary>
public class ConnectTestCSharp : UnityEngine.MonoBehaviour {
    /// <summary>
    /// インデックス.
    /// </summary>
    private int m_Index = 0;
    /// <summary>
    /// ボタンのテキスト.
    /// </summary>
    public Text m_ButtonText = null;
    /// <summary>
    /// ユーザーID.
    /// </summary>
    public long m_UserId = 0;
    /// <summary>
    /// ユーザーコード.
    /// </summary>
    public string m_UserCode = null;
    /// <summary>
    /// フレンドコード.
    /// </summary>
    public string m_FriendCode = null;
    /// <summary>
    /// 招待コード.
    /// </summary>
    public string m_InviteCode = null;
    /// <summary>
    /// ユーザーフレンドID.
    /// </summary>
    public int m_UserFriendId = 0;
    /// <summary>
    /// 相手ユーザーID.
    /// </summary>
    public int m_TargetUserId = 0;
    /// <summary>
    /// ギフトコード.
    /// </summary>
    public string m_GiftCode = null;
    /// <summary>
    /// ギフトキャンペーンアイテムID.
    /// </summary>
    public int m_GiftCampaignItemId = 0;
    /// <summary>
    /// プレイキーNO.
    /// </summary>
    public int m_PlayKeyNo = 0;
    /// <summary>
    /// ユーザープレイID
    /// </summary>
    public long m_UserPlayId = 0;
    /// <summary>
    /// 所持上限数.
    /// </summary>
    public int m_MaxCardSize = 0;
    /// <summary>
    /// フレンド上限数.
    /// </summary>
    public int m_FriendSize = 0;

    /// <summary>
    /// ユーザーID保存用のKey値.
    /// </summary>
    private static string PREFS_USER_ID = "USER_ID";
    /// <summary>
    /// パスワード保存用のKey値.
    /// </summary>
    private static string PREFS_PASSWORD = "PASSWORD";

    /// <summary>
    /// 開始.
    /// </summary>
    void Start() {
        // デフォルト値セット.
        this.m_MaxCardSize = 20;
    }

    /// <summary>
    /// 更新.
    /// </summary>
    void Update() {
    }

    /// <summary>
    /// 実行.
    /// </summary>
    public void StartLogin() {
    }

    /// <summary>
    /// 加算.
    /// </summary>
    public void AddIndex() {
        // The index is shared by every feature button. Its cap of 10 is above every case label in
        // this class (the highest is 9, in FriendResponse). At 10, or at any index a method's
        // switch lacks, that method sends no request but still assigns its handlers.
        this.m_Index++;
        // Upper clamp: at 10, AddIndex first moves the index to 11 and then sets it back to 10, so
        // repeated presses stay at 10.
        if (this.m_Index>10) {
            this.m_Index = 10;
        }
        // Concatenating with an empty string turns the int into its decimal text. m_ButtonText
        // must be assigned in the Inspector, or this line throws NullReferenceException.
        this.m_ButtonText.text = "" + this.m_Index;
    }

    /// <summary>
    /// 減算.
    /// </summary>
    public void SubIndex() {
        // Lower clamp: at 0, SubIndex moves the index to -1 and then resets it to 0, so no switch
        // ever sees a negative index.
        this.m_Index--;
        if (this.m_Index<0) {
            this.m_Index = 0;
        }
        // Updates the label in the same way as AddIndex, so the number shown is the index the next
        // feature button will use.
        this.m_ButtonText.text = "" + this.m_Index;
    }

    /// <summary>
    /// ログイン情報取得.
    /// </summary>
    public void LoginResponse() {
        // A new client is created on each press and is not stored in a field of this class. The
        // handlers assigned below are its only link back to this component.
        var client = new LorvariaLoginClient(this);
        // Login operations by index: 0 login, 1 logout, 2 master data for "music", 3 resume. Any
        // other index sends nothing.
        switch(this.m_Index) {
        case 0:
            // ログイン.
            this.m_UserId = UnityEngine.PlayerPrefs.GetInt(ConnectTestCSharp.PREFS_USER_ID);
            // Sends the user ID and password that SetupResponse saved after a successful response.
            // PlayerPrefs returns default values for keys never written, so a login before any
            // setup sends those defaults. The loaded ID also stays in m_UserId, which case 3 and
            // the area game calls reuse.
            client.RequestLogin(this.m_UserId, UnityEngine.PlayerPrefs.GetString(ConnectTestCSharp.PREFS_PASSWORD), LorvariaHttp.GetAppVersion(), "a001", "");  // 仮。
            break;
        case 1:
            // ログアウト.
            client.RequestLogout();
            break;
        case 2:
            // マスタ.
            client.RequestMaster("music");
            break;
        // Resume sends m_UserId as it currently is, filled by an earlier case 0 press or from the
        // Inspector, together with the saved password.
        case 3:
            // 再開.
            client.RequestResume(this.m_UserId, UnityEngine.PlayerPrefs.GetString(ConnectTestCSharp.PREFS_PASSWORD));
            break;
        }

        // Success is judged only by whether the parsed response object is non-null, and nothing
        // from the response is kept. Every other method repeats this logging pattern.
        client.OnLoginDone = (qualanex.response.WWWResponse<qualanex.response.LoginResponse> response) =>
        {
            if (response.resObject != null) {
                UnityEngine.Debug.Log("Response Success");
            } else {
                UnityEngine.Debug.Log("Response Fail");
            }
        };
        // OnFail receives the WWW object, so its error text can be logged. This path is separate
        // from the null-object branch above.
        client.OnFail = (UnityEngine.WWW www) =>
        {
            UnityEngine.Debug.Log("Response Fail Message = " + www.error);
        };
        // OnDisposed takes no arguments, so it is logged as a time-out with no detail about which
        // request it belongs to.
        client.OnDisposed = () =>
        {
            UnityEngine.Debug.Log("Time out.");
        };
    }

    /// <summary>
    /// セットアップ情報取得.
    /// </summary>
    public void SetupResponse() {
        // The PlayerPrefs keys are copied into locals, and the success lambda below captures these
        // locals.
        var strPrefUserId = ConnectTestCSharp.PREFS_USER_ID;
        var strPrefPassword = ConnectTestCSharp.PREFS_PASSWORD;
        // One-element dispatch ID array. Only case 0 fills it, with 1, before registering.
        var dispatchIds = new int[1];
        var client = new LorvariaSetupClient(this);
        // Setup operations: 0 register, 1 restart, 2 change user data, 3 allow push, 4 word check,
        // 5 change member push to BLOCK. Other indices send nothing.
        switch(this.m_Index) {
        case 0:
            // 新規登録.
            dispatchIds[0] = 1;
            // Registration sends fixed literal arguments together with the one-element dispatch
            // array.
            client.RequestRegist(1, dispatchIds, "Test@", "20010101", 2);
            break;
        // Restart sends m_UserCode, which this class sets only through the Inspector, with the
        // password saved by an earlier successful setup response.
        case 1:
            // 再開.
            client.RequestRestart(this.m_UserCode, UnityEngine.PlayerPrefs.GetString(ConnectTestCSharp.PREFS_PASSWORD));
            break;
        case 2:
            // ユーザーデータ変更.
            client.RequestChangeUserData("Test2@", "20011231", 2);
            break;
        case 3:
            // 通知許可.
            client.RequestAllowPush(true);
            break;
        // The word check sends m_GiftCode as its text, so the word checked is whatever gift code
        // is entered in the Inspector.
        case 4:
            // 言葉チェック.
            client.RequestWordCheck(this.m_GiftCode);
            break;
        case 5:
            // メンバー通知変更.
            client.RequestChangeMemberPush(global::eSetupMemberPushType.BLOCK);
            break;
        }

        // Every successful setup response, whichever case sent it, overwrites the saved user ID
        // and password with the returned values.
        client.OnSetupDone = (qualanex.response.WWWResponse<qualanex.response.SetupResponse> response) =>
        {
            if (response.resObject != null) {
                UnityEngine.Debug.Log("Response Success");
                // userId is cast to int because PlayerPrefs stores ints. LoginResponse reads it
                // back with GetInt into the long field m_UserId.
                UnityEngine.PlayerPrefs.SetInt(strPrefUserId, (int)response.resObject.userId);
                UnityEngine.PlayerPrefs.SetString(strPrefPassword, response.resObject.password);
            } else {
                UnityEngine.Debug.Log("Response Fail");
            }
        };
        client.OnFail = (UnityEngine.WWW www) =>
        {
            UnityEngine.Debug.Log("Response Fail Message = " + www.error);
        };
        client.OnDisposed = () =>
        {
            UnityEngine.Debug.Log("Time out.");
        };
    }

    /// <summary>
    /// ホーム情報取得.
    /// </summary>
    public void HomeResponse() {
        var client = new LorvariaHomeClient(this);
        // Home operations: 0 list, 1 movie download with the fixed argument 10101, 2 limited
        // login-bonus list.
        switch(this.m_Index) {
        case 0:
            // リスト.
            client.RequestList();
            break;
        case 1:
            // 動画ダウンロード.
            client.RequestMovieDownload(10101);
            break;
        case 2:
            // リスト.
            client.RequestLoginBonusLimitedList();
            break;
        }

        client.OnHomeDone = (qualanex.response.WWWResponse<qualanex.response.HomeResponse> response) =>
        {
            if (response.resObject != null) {
                UnityEngine.Debug.Log("Response Success");
            } else {
                UnityEngine.Debug.Log("Response Fail");
            }
        };
        client.OnFail = (UnityEngine.WWW www) =>
        {
            UnityEngine.Debug.Log("Response Fail Message = " + www.error);
        };
        client.OnDisposed = () =>
        {
            UnityEngine.Debug.Log("Time out.");
        };
    }

    /// <summary>
    /// アイテム情報取得.
    /// </summary>
    public void ItemResponse() {
        var client = new LorvariaItemClient(this);
        // Item operations: 0 use item with argument 1, 1 the movie variant of the same call, 2
        // list filtered by eItemType.NONE, 3 total quantity for argument 1.
        switch(this.m_Index) {
        case 0:
            // 使用.
            client.RequestUseItem(1);
            break;
        case 1:
            // 動画使用.
            client.RequestUseItemMovie(1);
            break;
        case 2:
            // リスト.
            client.RequestUseItemList(global::eItemType.NONE);
            break;
        case 3:
            // 個数取得.
            client.RequestTotalItemQuantity(1);
            break;
        }

        client.OnItemDone = (qualanex.response.WWWResponse<qualanex.response.ItemResponse> response) =>
        {
            if (response.resObject != null) {
                UnityEngine.Debug.Log("Response Success");
            } else {
                UnityEngine.Debug.Log("Response Fail");
            }
        };
        client.OnFail = (UnityEngine.WWW www) =>
        {
            UnityEngine.Debug.Log("Response Fail Message = " + www.error);
        };
        client.OnDisposed = () =>
        {
            UnityEngine.Debug.Log("Time out.");
        };
    }

    /// <summary>
    /// デッキ情報取得.
    /// </summary>
    public void DeckResponse() {
        var client = new LorvariaDeckClient(this);
        // Deck operations: 0 list, 1 set six decks, 2 rename with the fixed arguments "Test" and
        // 13.
        switch(this.m_Index) {
        case 0:
            // リスト.
            client.RequestList();
            break;
        case 1:
            // セット.
            var decks = new qualanex.entity.UserDeck[6];
            // All six slots get default-constructed UserDeck objects, so RequestSet receives an
            // array with no null entries.
            for (int i=0; i<6; i++) {
                decks[i] = new qualanex.entity.UserDeck();
            }
            client.RequestSet(1, decks);
            break;
        case 2:
            // デッキネーム変更.
            client.RequestChangeName("Test", 13L);
            break;
        }

        client.OnDeckDone = (qualanex.response.WWWResponse<qualanex.response.DeckResponse> response) =>
        {
            if (response.resObject != null) {
                UnityEngine.Debug.Log("Response Success");
            } else {
                UnityEngine.Debug.Log("Response Fail");
            }
        };
        client.OnFail = (UnityEngine.WWW www) =>
        {
            UnityEngine.Debug.Log("Response Fail Message = " + www.error);
        };
        client.OnDisposed = () =>
        {
            UnityEngine.Debug.Log("Time out.");
        };
    }

    /// <summary>
    /// フレンド情報取得.
    /// </summary>
    public void FriendResponse() {
        var client = new LorvariaFriendClient(this);
        // Friend operations 0–9. Cases 2–9 take their argument from Inspector fields: m_FriendCode
        // for search, m_TargetUserId for offer and favorite history, m_UserFriendId for accept,
        // cancel, remove and favorite, and m_InviteCode for invite.
        switch(this.m_Index) {
        case 0:
            // フレンドユーザーリスト.
            client.RequestFriendList();
            break;
        case 1:
            // リスト.
            client.RequestList();
            break;
        case 2:
            // 検索.
            client.RequestSearch(this.m_FriendCode);
            break;
        case 3:
            // 申請.
            client.RequestOffer(this.m_TargetUserId);
            break;
        case 4:
            // 承認.
            client.RequestAccept(this.m_UserFriendId, true);
            break;
        case 5:
            // キャンセル.
            client.RequestCancel(this.m_UserFriendId);
            break;
        case 6:
            // 削除.
            client.RequestRemove(this.m_UserFriendId);
            break;
        case 7:
            // お気に入り.
            client.RequestFavorite(this.m_UserFriendId, true);
            break;
        case 8:
            // フレンド招待.
            client.RequestInvite(this.m_InviteCode);
            break;
        case 9:
            // メンバーお気に入り履歴.
            client.RequestHistoryFavoriteList(this.m_TargetUserId);
            break;
        }

        client.OnFriendDone = (qualanex.response.WWWResponse<qualanex.response.FriendResponse> response) =>
        {
            if (response.resObject != null) {
                UnityEngine.Debug.Log("Response Success");
            } else {
                UnityEngine.Debug.Log("Response Fail");
            }
        };
        client.OnFail = (UnityEngine.WWW www) =>
        {
            UnityEngine.Debug.Log("Response Fail Message = " + www.error);
        };
        client.OnDisposed = () =>
        {
            UnityEngine.Debug.Log("Time out.");
        };
    }

    /// <summary>
    /// アバター情報取得.
    /// </summary>
    public void AvatarResponse() {
        var client = new LorvariaAvatarClient(this);
        // Avatar operations: 0 parts album, 1 favorite member with arguments 1 and true, 2
        // favorite member list, 3 favorite history.
        switch(this.m_Index) {
        case 0:
            // パーツアルバムリスト.
            client.RequestPartsAlbum();
            break;
        case 1:
            // メンバーお気に入り.
            client.RequestFavoriteMember(1, true);
            break;
        case 2:
            // メンバーお気に入りリスト.
            var avatarMember = new qualanex.entity.UserAvatarMember[6];
            // Each of the six slots must hold an object before its fields are set below. Otherwise
            // the assignments would dereference null entries.
            avatarMember[0] = new qualanex.entity.UserAvatarMember();
            avatarMember[1] = new qualanex.entity.UserAvatarMember();
            avatarMember[2] = new qualanex.entity.UserAvatarMember();
            avatarMember[3] = new qualanex.entity.UserAvatarMember();
            avatarMember[4] = new qualanex.entity.UserAvatarMember();
            avatarMember[5] = new qualanex.entity.UserAvatarMember();

            // The members get IDs 1, 2, 4, 8, 16 and 32. The first five are marked favorite and
            // the last is not, so the list request carries both true and false values.
            avatarMember[0].favorite = true;
            avatarMember[0].avatarMemberId = 1;
            avatarMember[1].favorite = true;
            avatarMember[1].avatarMemberId = 2;
            avatarMember[2].favorite = true;
            avatarMember[2].avatarMemberId = 4;
            avatarMember[3].favorite = true;
            avatarMember[3].avatarMemberId = 8;
            avatarMember[4].favorite = true;
            avatarMember[4].avatarMemberId = 16;
            avatarMember[5].favorite = false;
            avatarMember[5].avatarMemberId = 32;

            client.RequestFavoriteMemberList(avatarMember);
            break;
        case 3:
            // メンバーお気に入り履歴.
            client.RequestHistoryFavoriteList();
            break;
        }

        client.OnAvatarDone = (qualanex.response.WWWResponse<qualanex.response.AvatarResponse> response) =>
        {
            if (response.resObject != null) {
                UnityEngine.Debug.Log("Response Success");
            } else {
                UnityEngine.Debug.Log("Response Fail");
            }
        };
        client.OnFail = (UnityEngine.WWW www) =>
        {
            UnityEngine.Debug.Log("Response Fail Message = " + www.error);
        };
        client.OnDisposed = () =>
        {
            UnityEngine.Debug.Log("Time out.");
        };
    }

    /// <summary>
    /// カード情報取得.
    /// </summary>
    public void CardResponse() {
        var client = new LorvariaCardClient(this);
        // One-element card ID array shared by cases 3, 4 and 6. Each of those cases writes its own
        // ID into slot 0 just before its call.
        var userCardId = new long[1];
        // Card operations 0–7. Several calls pass -1 as their last argument, and it is sent
        // unchanged.
        switch(this.m_Index) {
        case 0:
            // リスト.
            client.RequestList();
            break;
        case 1:
            // アルバムリスト.
            client.RequestAlbum();
            break;
        case 2:
            // 合成経験値.
            client.RequestCompExp(7, 10, -1);
            break;
        case 3:
            // 合成ゲット.
            userCardId[0] = 10;
            // Sends the array that holds card ID 10 in slot 0.
            client.RequestCompGetOver(7, userCardId);
            break;
        case 4:
            // 合成スキル.
            userCardId[0] = 11;
            client.RequestCompSkill(7, userCardId, -1);
            break;
        // Case 5 uses a different RequestCompSkill overload, with four scalar arguments instead of
        // the array used in case 4.
        case 5:
            // 合成譲渡.
            client.RequestCompSkill(7, 10, 1, -1);
            break;
        case 6:
            // 売却.
            userCardId[0] = 45;
            // Sells the card ID 45 just written into slot 0.
            client.RequestSell(userCardId, -1);
            break;
        case 7:
            // お気に入り.
            client.RequestFavorite(1, true);
            break;
        }

        client.OnCardDone = (qualanex.response.WWWResponse<qualanex.response.CardResponse> response) =>
        {
            if (response.resObject != null) {
                UnityEngine.Debug.Log("Response Success");
            } else {
                UnityEngine.Debug.Log("Response Fail");
            }
        };
        client.OnFail = (UnityEngine.WWW www) =>
        {
            UnityEngine.Debug.Log("Response Fail Message = " + www.error);
        };
        client.OnDisposed = () =>
        {
            UnityEngine.Debug.Log("Time out.");
        };
    }

    /// <summary>
    /// ガチャ情報取得.
    /// </summary>
    public void GachaResponse() {
        var client = new LorvariaGachaClient(this);
        // Gacha operations: 0 list, 1 buy, 2 and 4 both use RequestBuyRare (first argument 2 and 3
        // respectively), 3 buy with an item.
        switch(this.m_Index) {
        case 0:
            // リスト.
            client.RequestList();
            break;
        case 1:
            // ガチャ.
            client.RequestBuy(1, 1, 1);
            break;
        case 2:
            // プレミアムガチャ.
            client.RequestBuyRare(2, 1, 1);
            break;
        case 3:
            // 課金ガチャ.
            client.RequestBuyItem(1, 1, 1, 1);
            break;
        case 4:
            // 無料ガチャ.
            client.RequestBuyRare(3, 1, 1);
            break;
        }

        client.OnGachaDone = (qualanex.response.WWWResponse<qualanex.response.GachaResponse> response) =>
        {
            if (response.resObject != null) {
                UnityEngine.Debug.Log("Response Success");
            } else {
                UnityEngine.Debug.Log("Response Fail");
            }
        };
        client.OnFail = (UnityEngine.WWW www) =>
        {
            UnityEngine.Debug.Log("Response Fail Message = " + www.error);
        };
        client.OnDisposed = () =>
        {
            UnityEngine.Debug.Log("Time out.");
        };
    }

    /// <summary>
    /// ショップ情報取得.
    /// </summary>
    public void ShopResponse() {
        var client = new LorvariaShopClient(this);
        // Shop operations: 0 list, 1 purchase list, 2 max card, 3 add friend size, 4 CP shop list,
        // 5 CP buy with fixed arguments.
        switch(this.m_Index) {
        case 0:
            // リスト.
            client.RequestList();
            break;
        case 1:
            // 購入リスト.
            client.RequestPurchaseList();
            break;
        case 2:
            // カード所持.
            client.RequestMaxCard(this.m_MaxCardSize);
            // Sends m_MaxCardSize, which Start sets to 20, so this request carries 20 unless the
            // field changes after Start.
            break;
        case 3:
            // フレンド上限アップ.
            client.RequestAddFriendSize(this.m_FriendSize);
            // Sends m_FriendSize, whose field initializer is 0.
            break;
        case 4:
            // CPショップリスト.
            client.RequestCP();
            break;
        case 5:
            // CP購入.
            client.RequestBuy(30102, 5);
            break;
        }

        client.OnShopDone = (qualanex.response.WWWResponse<qualanex.response.ShopResponse> response) =>
        {
            if (response.resObject != null) {
                UnityEngine.Debug.Log("Response Success");
            } else {
                UnityEngine.Debug.Log("Response Fail");
            }
        };
        client.OnFail = (UnityEngine.WWW www) =>
        {
            UnityEngine.Debug.Log("Response Fail Message = " + www.error);
        };
        client.OnDisposed = () =>
        {
            UnityEngine.Debug.Log("Time out.");
        };
    }

    /// <summary>
    /// ユーザー箱情報取得.
    /// </summary>
    public void UserBoxResponse() {
        var client = new LorvariaUserBoxClient(this);
        // User box operations: 0 list, 1 open with argument 1, 2 open all.
        switch(this.m_Index) {
        case 0:
            // リスト.
            client.RequestList();
            break;
        case 1:
            // 開封.
            client.RequestOpen(1);
            break;
        case 2:
            // 一括開封.
            client.RequestOpenAll();
            break;
        }

        client.OnUserBoxDone = (qualanex.response.WWWResponse<qualanex.response.UserBoxResponse> response) =>
        {
            if (response.resObject != null) {
                UnityEngine.Debug.Log("Response Success");
            } else {
                UnityEngine.Debug.Log("Response Fail");
            }
        };
        client.OnFail = (UnityEngine.WWW www) =>
        {
            UnityEngine.Debug.Log("Response Fail Message = " + www.error);
        };
        client.OnDisposed = () =>
        {
            UnityEngine.Debug.Log("Time out.");
        };
    }

    /// <summary>
    /// ギフトコード情報取得.
    /// </summary>
    public void GiftCodeResponse() {
        var client = new LorvariaGiftCodeClient(this);
        // Gift code operations: 0 list, 1 enter m_GiftCode, 2 choose m_GiftCampaignItemId for that
        // same code.
        switch(this.m_Index) {
        case 0:
            // リスト.
            client.RequestList();
            break;
        case 1:
            // 入力する.
            client.RequestInputCode(this.m_GiftCode);
            break;
        case 2:
            // アイテム選択.
            client.RequestSelectItem(this.m_GiftCode, this.m_GiftCampaignItemId);
            break;
        }

        client.OnGiftCodeDone = (qualanex.response.WWWResponse<qualanex.response.GiftCodeResponse> response) =>
        {
            if (response.resObject != null) {
                UnityEngine.Debug.Log("Response Success");
            } else {
                UnityEngine.Debug.Log("Response Fail");
            }
        };
        client.OnFail = (UnityEngine.WWW www) =>
        {
            UnityEngine.Debug.Log("Response Fail Message = " + www.error);
        };
        client.OnDisposed = () =>
        {
            UnityEngine.Debug.Log("Time out.");
        };
    }

    /// <summary>
    /// エリア情報取得.
    /// </summary>
    public void AreaResponse() {
        var client = new LorvariaAreaClient(this);
        // regions and userMeta are created before the switch for cases 4 and 6. userMeta is sent
        // default-constructed.
        var regions = new int[1];
        var userMeta = new qualanex.entity.UserMeta();
        // The area calls depend on order. Case 4 starts a game, and its successful response stores
        // the play key and play ID. Cases 5, 6 and 7 then continue or finish that play by sending
        // m_UserId, m_PlayKeyNo and m_UserPlayId. Before a successful start, these fields hold
        // their initial or Inspector values.
        switch(this.m_Index) {
        case 0:
            // リスト.
            client.RequestList();
            break;
        case 1:
            // 通常リスト.
            client.RequestNormalAreaList();
            break;
        case 2:
            // 特殊リスト.
            client.RequestLiveAreaList();
            break;
        case 3:
            // ミッションリスト.
            client.RequestMissionList(1);
            break;
        // Starts a game with fixed arguments and the empty userMeta. The play identifiers come
        // back in this request's response.
        case 4:
            // ゲーム開始.
            client.RequestStart(16, 161, 1, userMeta, false, false, -1L, -1);
            break;
        case 5:
            // ゲーム継続.
            client.RequestContinueGame(this.m_UserId, this.m_PlayKeyNo, this.m_UserPlayId, 1);
            break;
        case 6:
            // ゲーム終了（クリア）.
            regions[0] = 0;
            // A clear finish sends a one-element regions array holding 0 plus fixed score, rank
            // and combo arguments. A retire in case 7 uses a shorter overload that takes only the
            // finish type after the play identifiers.
            client.RequestFinish(this.m_UserId, this.m_PlayKeyNo, this.m_UserPlayId, global::eAreaFinishType.CLEAR, regions, 1, 1.0, global::eAreaRank.D, global::eAreaRank.D, global::eAreaTotalRank.D, 1, global::eAreaFullComboType.MISS);
            break;
        case 7:
            // ゲーム終了（リタイア）.
            client.RequestFinish(this.m_UserId, this.m_PlayKeyNo, this.m_UserPlayId, global::eAreaFinishType.RETIRE);
            break;
        }

        client.OnAreaDone = (qualanex.response.WWWResponse<qualanex.response.AreaResponse> response) =>
        {
            if (response.resObject != null) {
                UnityEngine.Debug.Log("Response Success");
                // The index is read when the response arrives, not when the request was sent.
                // Pressing AddIndex or SubIndex while the start request is pending therefore
                // decides whether the play key and play ID are stored.
                if (this.m_Index==4) {
                    this.m_PlayKeyNo = response.resObject.playKeyNo;
                    this.m_UserPlayId = response.resObject.userPlayId;
                }
            } else {
                UnityEngine.Debug.Log("Response Fail");
            }
        };
        client.OnFail = (UnityEngine.WWW www) =>
        {
            UnityEngine.Debug.Log("Response Fail Message = " + www.error);
        };
        client.OnDisposed = () =>
        {
            UnityEngine.Debug.Log("Time out.");
        };
    }

    /// <summary>
    /// 実績情報取得.
    /// </summary>
    public void AchievementResponse() {
        var client = new LorvariaAchievementClient(this);
        // Achievement operations: 0 list, 1 select trophy with item ID 1.
        switch(this.m_Index) {
        case 0:
            // リスト.
            client.RequestList();
            break;
        case 1:
            // 選択.
            client.RequestSelectTrophy(1);
            break;
        }

        client.OnAchievementDone = (qualanex.response.WWWResponse<qualanex.response.AchievementResponse> response) =>
        {
            if (response.resObject != null) {
                UnityEngine.Debug.Log("Response Success");
            } else {
                UnityEngine.Debug.Log("Response Fail");
            }
        };
        client.OnFail = (UnityEngine.WWW www) =>
        {
            UnityEngine.Debug.Log("Response Fail Message = " + www.error);
        };
        client.OnDisposed = () =>
        {
            UnityEngine.Debug.Log("Time out.");
        };
    }

    /// <summary>
    /// 審査情報取得.
    /// </summary>
    public void ReviewResponse() {
        var client = new LorvariaReviewClient(this);
        // Review has a single operation, so the index is ignored here.
        client.RequestEntry();

        client.OnReviewDone = (qualanex.response.WWWResponse<qualanex.response.ReviewResponse> response) =>
        {
            if (response.resObject != null) {
                UnityEngine.Debug.Log("Response Success");
            } else {
                UnityEngine.Debug.Log("Response Fail");
            }
        };
        client.OnFail = (UnityEngine.WWW www) =>
        {
            UnityEngine.Debug.Log("Response Fail Message = " + www.error);
        };
        client.OnDisposed = () =>
        {
            UnityEngine.Debug.Log("Time out.");
        };
    }

    /// <summary>
    /// ポーリング情報取得.
    /// </summary>
    public void PollingResponse() {
        var client = new LorvariaPollingClient(this);
        // Polling also ignores the index and sends the same request on every press.
        client.RequestPolling();

        client.OnPollingDone = (qualanex.response.WWWResponse<qualanex.response.PollingResponse> response) =>
        {
            if (response.resObject != null) {
                UnityEngine.Debug.Log("Response Success");
            } else {
                UnityEngine.Debug.Log("Response Fail");
            }
        };
        client.OnFail = (UnityEngine.WWW www) =>
        {
            UnityEngine.Debug.Log("Response Fail Message = " + www.error);
        };
        client.OnDisposed = () =>
        {
            UnityEngine.Debug.Log("Time out.");
        };
    }

    /// <summary>
    /// 問い合わせ情報取得.
    /// </summary>
    public void InquiryResponse() {
        var client = new LorvariaInquiryClient(this);
        // Inquiry ignores the index and sends its single ask request.
        client.RequestAsk();

        client.OnInquiryDone = (qualanex.response.WWWResponse<qualanex.response.InquiryResponse> response) =>
        {
            if (response.resObject != null) {
                UnityEngine.Debug.Log("Response Success");
            } else {
                UnityEngine.Debug.Log("Response Fail");
            }
        };
        client.OnFail = (UnityEngine.WWW www) =>
        {
            UnityEngine.Debug.Log("Response Fail Message = " + www.error);
        };
        client.OnDisposed = () =>
        {
            UnityEngine.Debug.Log("Time out.");
        };
    }

    /// <summary>
    /// イベント情報取得.
    /// </summary>
    public void EventResponse() {
        var client = new LorvariaEventClient(this);
        // Event operations 0–7, all with fixed IDs and ranking arguments. Cases 5 and 6 use the Ex
        // ranking calls, with a period type and with the literal arguments 2015 and 7
        // respectively.
        switch(this.m_Index) {
        case 0:
            // リスト.
            client.RequestList();
            break;
        case 1:
            // 詳細.
            client.RequestDetail(10001, false);
            break;
        case 2:
            // チャレンジ受諾.
            client.RequestChallengeAccept(1, true);
            break;
        case 3:
            // ランキングアイテム.
            client.RequestRankingItem(1, global::eEventRankingType.RANK, 1);
            break;
        case 4:
            // ランキング楽曲.
            client.RequestRankingMusic(1, 1, global::eEventRankingType.RANK, 1);
            break;
        case 5:
            // ランキングアバターメンバー.
            client.RequestRankingAvatarMemberEx(1, global::eEventPeriodType.MONTHLY, global::eEventRankingType.RANK, 1);
            break;
        case 6:
            // ランキングターゲットアバターメンバー.
            client.RequestRankingTargetAvatarMemberEx(1, 2015, 7, global::eEventRankingType.RANK, 1);
            break;
        case 7:
            // ビンゴリスト.
            client.RequestBingoList(10001);
            break;
        }

        client.OnEventDone = (qualanex.response.WWWResponse<qualanex.response.EventResponse> response) =>
        {
            if (response.resObject != null) {
                UnityEngine.Debug.Log("Response Success");
            } else {
                UnityEngine.Debug.Log("Response Fail");
            }
        };
        client.OnFail = (UnityEngine.WWW www) =>
        {
            UnityEngine.Debug.Log("Response Fail Message = " + www.error);
        };
        client.OnDisposed = () =>
        {
            UnityEngine.Debug.Log("Time out.");
        };
    }
}
