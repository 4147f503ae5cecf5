extern alias server;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using fenlavia;
using solvario.gui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameServer = server::GameServerStandIn.GameServer;
using SrvState = server::GameServerStandIn.GameState;

// Purchases, web view, push notice and analytics: the paid-currency shops over BelvevexIAP and the billing
// stand-in (it answers unpaid), TortezaIAP's retry queue, the web view screen and the stamina notice.
public class PurchaseTests : GameTest
{
	GameServer m_server;
	TortezaServerConnect m_connect;

	// --- helpers --------------------------------------------------------------------------------

	static FieldInfo Field(Type t, string name)
	{
		for (; t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
		throw new MissingFieldException(name);
	}
	// a screen's state that no public member reads back
	static object Get(object o, string name) { return Field(o.GetType(), name).GetValue(o); }

	// A new start of the app: no session, no unfinished purchase, TortezaIAP not yet set up.
	public PurchaseTests()
	{
		TortezaMenuData.ValInit();
		TortezaMenuData.NotFinishFlg = false;
		Field(typeof(TortezaIAP), "m_one_check_flg").SetValue(null, false);
	}

	public override void Dispose()
	{
		Debug.Output = null;
		m_server?.Stop();
		base.Dispose();
		TortezaMenuData.ValInit();
	}

	SrvState StartServer()
	{
		m_server = new GameServer(0).Start();
		LorvariaHttp.SetHostForwardUrl(m_server.Url);
		return m_server.State;
	}

	void Login(SrvState s)
	{
		PlayerPrefs.SetInt(CConstant.PARAM_USER_ID, (int)s.User.id);
		PlayerPrefs.SetString(CConstant.PARAM_PASSWORD, s.User.password);
		m_connect.LoginResponse();
		Assert.True(Engine.RunUntil(() => m_connect.GetResponseResult() != -1, 3000));
		Assert.Equal(1, m_connect.GetResponseResult());
		Assert.True(Engine.RunUntil(() => m_connect.GetRequestMasterResponse(), 3000));
	}

	// The server stand-in and a logged-in connection, as ServerTests makes them.
	SrvState LoggedIn()
	{
		var s = StartServer();
		var go = new GameObject("connect");
		TortezaMenuData.RemoteNotificationScript = go.AddComponent<kyRemoteNotificationScript>();
		m_connect = go.AddComponent<TortezaServerConnect>();
		Login(s);
		return s;
	}

	int Requests(string path) { return m_server.RequestLog.Count(p => p == path); }

	// Nothing was paid: no receipt was accepted, no gold came on either side, no purchase was tracked.
	void NothingCredited(int gold)
	{
		Assert.DoesNotContain("/qualanex/androidPurchase/consume", m_server.RequestLog);
		Assert.Equal((gold, gold), (m_server.State.User.gold, TortezaMenuData.GetKoban()));
		Assert.DoesNotContain(MetapsAnalyticsScript.Tracked, l => l.StartsWith("purchase "));
	}

	// Exceptions thrown in this part's classes (the shared menu parts of the scene are other parts' tests).
	static void NoExceptionsOfThePart()
	{
		string[] part = { "BelvevexIAP", "TortezaIAP", "KobanPurchase", "KobanInfoBtn", "CsyGUIKobanShop", "TortezaWebView", "PushCtrl", "TortezaPushCall" };
		Assert.DoesNotContain(Engine.Exceptions, e => part.Any(p => (e.StackTrace ?? "").Contains(p)));
	}

	// The main menu opened at the paid-currency shop (flow 441), logged in.
	TortezaFlowShopKobanPurchase OpenKobanShop()
	{
		var s = StartServer();
		Scenes.RegisterAll();
		Engine.LoadScene(Scenes.MainMenu);
		var fm = UnityEngine.Object.FindObjectOfType<dtFlowManager>();
		fm.m_init_flow = 441;
		// the prefab's product button template and its eight slots (the host's field table names other fields)
		var prefab = fm.m_flow_obj[Array.IndexOf(Scenes.FlowSlots, 441)].GetComponent<TortezaFlowShopKobanPurchase>();
		prefab.m_info_btn_pre = null;
		prefab.m_info_parent_tbl = null;
		var b = new SceneBuilder();
		b.Lengths["TortezaFlowShopKobanPurchase.m_info_parent_tbl"] = 8;
		b.Holds["TortezaFlowShopKobanPurchase.m_info_btn_pre"] = new[] { typeof(TortezaKobanInfoBtn) };
		b.Add(prefab.gameObject, prefab.GetType());
		Engine.Frame();
		m_connect = UnityEngine.Object.FindObjectOfType<TortezaServerConnect>();
		Login(s);
		var shop = (TortezaFlowShopKobanPurchase)Get(fm, "m_this_flow_script");
		Assert.True(Engine.RunUntil(() => (int)Get(shop, "m_mode") == TortezaFlowBase.MODE_CALC, 300));
		return shop;
	}

	// A tap on a price tier button (0: up to 5000 a month, 1: up to 20000, 2: no cap); the product list opens.
	static void TapTier(TortezaFlowShopKobanPurchase shop, int tier)
	{
		shop.SendMessage("TouchButton", tier);
		Assert.True(Engine.RunUntil(() => Get(shop, "m_game_mode").ToString() == "2", 600));   // koban_purchase
	}

	static TortezaKobanInfoBtn[] Rows(TortezaFlowShopKobanPurchase shop)
	{
		return ((GameObject[])Get(shop, "m_info_btn_tbl")).Select(r => r.GetComponent<TortezaKobanInfoBtn>()).ToArray();
	}

	// A tap on a product of the list; returns the dialog that answers it.
	static string TapProduct(TortezaFlowShopKobanPurchase shop, int row)
	{
		Assert.True(Engine.RunUntil(() => !(bool)Get(shop, "m_dialog_flg"), 60));
		Rows(shop)[row].SendMessage("TouchButton");
		TortezaDialogManager dialog = shop.m_dialog_manager;
		Assert.True(Engine.RunUntil(() => dialog.IsActiveDialog(), 30));
		return dialog.m_text_obj.GetTextScr().text;
	}

	// --- jobs -----------------------------------------------------------------------------------

	[Fact]
	public void KobanShop_BuyAProduct_ListsTheServersProductsAndEndsUnpaidWithTheErrorShown()
	{
		var shop = OpenKobanShop();
		var s = m_server.State;
		int gold = s.User.gold;
		TapTier(shop, 2);
		Assert.Equal(s.Purchases.Count, shop.m_scroll_obj.m_max_pos_num);
		Assert.Equal(s.Purchases[2].purchaseName, Rows(shop)[2].m_text_tbl[0].GetTextScr().text);

		string text = TapProduct(shop, 2);
		Assert.EndsWith(TortezaTextTable.GetText(eTextTbl.koban_shop_error), text);
		Assert.False((bool)Get(shop, "m_buy_product_flg"));
		Assert.False(TortezaMenuData.NotFinishFlg);
		Assert.Equal(0, Requests("/qualanex/androidPurchase/buy"));
		NothingCredited(gold);
		NoExceptionsOfThePart();
	}

	[Fact]
	public void KobanShop_MonthlyCap_RefusesAPurchaseOverTheLimitBeforeTheStoreIsAsked()
	{
		var shop = OpenKobanShop();
		m_server.State.RealMoneyThisMonth = 3800;
		TapTier(shop, 0);
		// 3800 spent + 3000: over 5000, the store is not asked
		Assert.Equal(TortezaTextTable.GetText(eTextTbl.koban_limit_over), TapProduct(shop, 3));
		Assert.Equal("", PlayerPrefs.GetString("SHOP_ProductId"));

		TortezaDialogManager dialog = shop.m_dialog_manager;
		Assert.True(Engine.RunUntil(() => !dialog.IsOpen(), 60));
		dialog.ButtonHit(0);
		// 3800 + 1200 reaches the cap: allowed, the store is asked (and answers unpaid)
		Assert.EndsWith(TortezaTextTable.GetText(eTextTbl.koban_shop_error), TapProduct(shop, 2));
		Assert.Equal(m_server.State.Purchases[2].productId, PlayerPrefs.GetString("SHOP_ProductId"));
		NoExceptionsOfThePart();
	}

	[Fact]
	public void InGameShop_BuyAProduct_ListsTheServersProductsAndEndsUnpaidWithTheErrorShown()
	{
		var s = LoggedIn();
		int gold = s.User.gold;
		m_connect.ShopPurchaseListResponse();   // the list the menu fetched before the game
		Assert.True(Engine.RunUntil(() => m_connect.GetResponseResult() != -1, 3000));

		new GameObject("ui").AddComponent<prironor.ui.BelvevexUIEventSystem>();
		var b = new SceneBuilder();
		b.Share(m_connect);
		var row = Engine.CreatePrefab("row", go => b.Add<CsyGUIKobanInfo>(go));
		var shop = new GameObject("shop").AddComponent<CsyGUIKobanShop>();
		SceneBuilder.Set(shop, "m_pfbKobanInfo", row.GetComponent<CsyGUIKobanInfo>());
		b.Add(shop.gameObject, typeof(CsyGUIKobanShop));
		var dialog = (CsyGUIDialog)Get(shop, "m_dialog");
		dialog.Init();   // as CsyGUIGameBase.Init does
		shop.Init();
		shop.Show();
		Assert.True(Engine.RunUntil(() => Get(shop, "m_subState").ToString() == "BUY_READY", 30));
		var rows = (List<CsyGUIKobanInfo>)Get(shop, "m_listKobanInfo");
		Assert.Equal(s.Purchases.Select(p => p.purchaseName), rows.Select(r => ((Text)Get(r, "m_textName")).text));

		rows[2].OnButtonBuyClick();
		Engine.Run(2);
		Assert.Equal("BUY_READY", Get(shop, "m_subState").ToString());
		Assert.True(dialog.IsShowing);
		Assert.Equal("購入失敗しました", ((Text)Get(dialog, "m_textMessage")).text);
		Assert.DoesNotContain("/qualanex/androidPurchase/buy", m_server.RequestLog);
		NothingCredited(gold);
		NoExceptionsOfThePart();
	}

	// TortezaIAP keeps its queue in memory: after a restart the store lists the unconsumed purchase again at start.
	[Fact]
	public void IAP_UnfinishedPurchase_IsRetriedAfterARestartAndNeverCredited()
	{
		var s = LoggedIn();
		int gold = s.User.gold;
		var tran = new BelvevexTransaction { productId = "koban_1003", transactionIdentifier = "order-1",
			transactionReceipt = "{}", jsonText = "{\"productId\":\"koban_1003\"}", jsonSignature = "sig" };
		Func<TortezaIAP> start = () => {
			var iap = new GameObject("IAP").AddComponent<TortezaIAP>();
			iap.m_connect = m_connect;
			Engine.Run(2);   // logged in: its Update sets up the store
			return iap;
		};
		var first = start();
		first.PurchaseSucceedCallback(tran);
		Assert.True(Engine.RunUntil(() => Requests("/qualanex/androidPurchase/buy") == 1, 3000));
		Engine.Run(10);
		Assert.True(TortezaMenuData.NotFinishFlg);

		UnityEngine.Object.Destroy(first.gameObject);
		Field(typeof(TortezaIAP), "m_one_check_flg").SetValue(null, false);
		var second = start();
		second.QueryInventorySuccessCallback(null);   // a failed inventory query starts nothing
		Engine.Run(10);
		Assert.Equal(1, Requests("/qualanex/androidPurchase/buy"));

		second.QueryInventorySuccessCallback(new List<BelvevexTransaction> { tran });
		Assert.True(Engine.RunUntil(() => Requests("/qualanex/androidPurchase/buy") >= 3, 3000));   // sent again after each unpaid answer
		Assert.Equal(1, TortezaMenuData.FinishReqFlow);
		Assert.True(TortezaMenuData.NotFinishFlg);
		NothingCredited(gold);
		NoExceptionsOfThePart();
	}

	[Fact]
	public void WebView_SetURLAndOpen_ShowsTheServersStaticPageUntilALinkClosesIt()
	{
		StartServer();
		var view = new SceneBuilder().Add<TortezaWebViewManager>(new GameObject("web view"));
		Engine.Frame();   // TortezaWebView.Start creates its WebViewObject
		var page = view.GetComponentInChildren<WebViewObject>();
		view.SetURL("x.html");
		view.Open();
		Assert.Equal(LorvariaHttp.GetHostUrl() + "/qualanex_res/static_page/x.html?nocache", page.GetURL());
		Assert.True(page.GetVisibility() && view.GetView());

		view.m_web_view.WebViewCallback("end_webview");   // the page's close link
		Engine.Frame();
		Assert.True(page.GetVisibility());
		Assert.True(Engine.RunUntil(() => !view.GetView(), 30));   // half a second later
		Assert.False(page.GetVisibility());

		view.SetURL(m_server.Url + "/news.html");   // a full address is loaded as it is
		view.Open();
		Assert.Equal(m_server.Url + "/news.html?nocache", page.GetURL());
		NoExceptionsOfThePart();
	}

	// The native notice (AndroidJavaObject) records nothing off a device: the schedule is read from the game's log.
	[Fact]
	public void Push_PauseWithStaminaToRefill_SchedulesTheNoticeOnlyThen()
	{
		var log = new StringWriter();
		Debug.Output = log;
		Func<int> notices = () => log.ToString().Split('\n').Count(l => l.Contains("秒後に通知します"));
		new GameObject("push", typeof(TortezaPushCall), typeof(CkmPushCtrl));
		TortezaMenuData.UserEnable = true;
		TortezaMenuData.GetUser().MaxCp = 10;
		TortezaMenuData.GetUser().Cp = 7;
		TortezaMenuData.CpChargeSec = 300;
		TortezaMenuData.NextCpUpSec = 120;
		TortezaMenuData.GetCommonOption().StaminaFlg = true;
		Engine.SendApplicationPause(true);
		Assert.Contains("720秒後に通知します", log.ToString());   // two full points of 300 s + 120 s to the next
		Engine.SendApplicationPause(false);
		Assert.Equal(1, notices());

		TortezaMenuData.GetCommonOption().StaminaFlg = false;   // the notice is off in the settings
		Engine.SendApplicationPause(true);
		TortezaMenuData.GetCommonOption().StaminaFlg = true;
		TortezaMenuData.GetUser().Cp = 10;   // stamina already full
		Engine.SendApplicationPause(true);
		Assert.Equal(1, notices());
		NoExceptionsOfThePart();
	}
}
