/*
 * Runs the in-app shop screen for buying koban, using the platform store and then server-side
 * verification. Showing the screen starts a sub-state machine: it fetches the product list from
 * the server (skipped in the editor), builds one row per product, and registers the BelvevexIAP
 * callbacks. It then queries the inventory on Android, or requests products elsewhere, and lands
 * in BUY_READY. A buy click either resubmits a leftover store transaction or starts a new store
 * purchase. Each store transaction is sent to the server through the iOS or Android purchase
 * client, then finished or consumed there. OnFinishDone then closes it in the store, drops it from
 * the pending list and logs analytics. WaitCalc polls the server result and gives up on a purchase
 * after DEFAULT_TIMEOUT seconds in BUYING.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using qualanex.entity;
using qualanex.response;

namespace solvario.gui
{
	/// <summary>
	/// Shop screen whose rows call back into OnButtonBuyClick with their row index.
	/// </summary>
	public class CsyGUIKobanShop : CsyGUIBaseAE
	{
		// 定数
		protected const float DEFAULT_TIMEOUT = 60f;

		protected const string STR_KOBAN_COUNT = "枚";
		
		protected const string DIALOG_MSG_IAP_NOT_SUPPORTED = "アップない課金不可能です";
		protected const string DIALOG_MSG_IOS_ERROR = "購入失敗しました";
		protected const string DIALOG_MSG_TIMEOUT = "通信タイムアウト";
		protected const string DIALOG_MSG_TRANSACTION_SUCCESS = "しゃちほ小判を購入しました";
		protected const string DIALOG_MSG_TRANSACTION_FAILED = "通信に失敗しましたもう一度行いますか？";
		
		/// <summary>
		/// PlayerPrefs keys for the credentials sent with every server purchase, finish and consume
		/// request; a missing key reads as 0 or an empty string.
		/// </summary>
		private static string PREFS_USER_ID = "USER_ID";
		private static string PREFS_PASSWORD = "PASSWORD";
		
		// 変数
		[SerializeField]
		protected bool m_hideOnInit = true;
		
		[SerializeField]
		protected CsyGUIKobanInfo m_pfbKobanInfo;
		
		[SerializeField]
		protected Transform m_kobanInfoRoot;
		
		[SerializeField]
		protected prironor.ui.BelvevexUIButtonAdvanced m_buttonBack;
		
		[SerializeField]
		protected UnityEngine.UI.ScrollRect m_scrollRect;
		
		[SerializeField]
		protected CsyGUIDialog m_dialog;
		
		[SerializeField]
		protected TortezaServerConnect m_serverConnect;
		
		/// <summary>
		/// Both clients are created in Init and disposed in OnDestroy; their result callbacks are
		/// reassigned before each request because the finish step swaps the done callback.
		/// </summary>
		protected LorvariaIOSPurchaseClient purchaseClientIOS;
		protected LorvariaAndroidPurchaseClient purchaseClientAndroid;
		
		protected List<CsyGUIKobanInfo> m_listKobanInfo = new List<CsyGUIKobanInfo>();
		
		/// <summary>
		/// Store transactions not yet confirmed by the server; filled from the inventory query or
		/// the success and restore callbacks, and an entry is removed only in OnFinishDone, so a
		/// failed server step leaves it here to be resubmitted.
		/// </summary>
		protected List<BelvevexTransaction> m_listTransaction = new List<BelvevexTransaction>();
		
		/// <summary>
		/// Product list from the server, in row order, so a row index indexes it directly; null
		/// when the server list was unavailable and the fallback ids were used.
		/// </summary>
		protected List<Purchase> m_listPurchase;
		
		// 現在の枚数に使われている相手のpurchaseHistoryId（pf_purchase.id）
		protected long m_purchaseHistoryId = 0;

		/// <summary>
		/// Stops the rows from being built again when the screen is shown a second time.
		/// </summary>
		protected bool m_productsInitialized = false;
		protected bool m_productsInitializedApple = false;
		
		// コールバック
		protected System.Action<int> m_callbackBuy;
		protected System.Action m_callbackBack;
		protected System.Action m_callbackOnHideEnd;
		
		// 取引中のトランザクション
		protected BelvevexTransaction m_pendingTransaction;
		
		// レスポンス取得用
		protected WWWResponse<IOSPurchaseResponse> m_pendingResponseIOS;
		protected WWWResponse<AndroidPurchaseResponse> m_pendingResponseAndroid;
		
		/// <summary>
		/// Chosen just before switching to INIT_FAIL, and shown by InitFailStart on entry to that
		/// state.
		/// </summary>
		protected string m_failDialogMsg = string.Empty;
		
		protected eSubState	m_subState;
		/// <summary>
		/// Product picked at the last new purchase, copied into PlayerPrefs when the store reports
		/// success so OnFinishDone can log it.
		/// </summary>
		protected Purchase m_pur_data;
		protected float		m_timeElapsedSubState;

		/// <summary>
		/// In the editor the server product request is skipped, and failed inventory or product
		/// responses still lead to BUY_READY.
		/// </summary>
		protected bool		m_isEditor;

		/// <summary>
		/// Normal order is REQUEST_PRODUCTS, IAP_INIT, BUY_READY, then BUYING and back to
		/// BUY_READY; INIT_FAIL hides the screen once its dialog closes, and WAIT_OUT hides it
		/// after the back button is released.
		/// </summary>
		protected enum eSubState
		{
			NONE,
			REQUEST_PRODUCTS,
			IAP_INIT,
			INIT_FAIL,
			BUY_READY,
			BUYING,
			FINALIZING,
			WAIT_OUT
		}
		
		/// <summary>
		/// Fallback store ids used by InitializeIAP when the server list is null; they also become
		/// the row names.
		/// </summary>
		protected static string[] m_productIds = new string[]{
			"com.elvilor.syachihocall.koban_1",
			"com.elvilor.syachihocall.koban_2",
			"com.elvilor.syachihocall.koban_3",
			"com.elvilor.syachihocall.koban_4",
			"com.elvilor.syachihocall.koban_5",
			"com.elvilor.syachihocall.koban_6",
		};
		
		protected static int[] m_productAmounts = new int[]{
			1,
			20,
			50,
		};

		public override void Run()
		{
			base.Run ();
		}
		
		// 初期化処理
		public override void Init()
		{
			// Init may be called more than once; only the first call creates the purchase clients.
			if(m_initialized) return;

			base.Init();
			m_buttonBack.Init();

			purchaseClientIOS = new LorvariaIOSPurchaseClient(this);
			purchaseClientAndroid = new LorvariaAndroidPurchaseClient(this);

			if(m_hideOnInit)
			{
				gameObject.SetActive(false);
			}
		
			m_isEditor = Application.platform == RuntimePlatform.WindowsEditor ||
						 Application.platform == RuntimePlatform.OSXEditor;

			// ダイアログの初期化
			if (m_dialog == null)
			{
				// Falls back to the shared game dialog when none was assigned in the inspector.
				m_dialog = CsyGameControllerBase.Instance.GetGUIGameBase().GetGUIDialog();
			} 
		}

		public void OnDestroy()
		{
			purchaseClientIOS.Dispose();
			purchaseClientAndroid.Dispose();
		}
		
		public void SetServerConnect(TortezaServerConnect serverConnect)
		{
			m_serverConnect = serverConnect;
		}
		public void SetDialog(CsyGUIDialog dialog)
		{
			m_dialog = dialog;
		}
		
		public void SetCallbackBack(Action callback)
		{
			m_callbackBack = callback;
		}
		
		public void SetCallbackBuy(Action<int> callback)
		{
			m_callbackBuy = callback;
		}
		
		/// <summary>
		/// Back is refused while BUYING so a purchase in flight cannot be left without its result
		/// handling.
		/// </summary>
		public void OnButtonBackClick()
		{
			if(m_subState==eSubState.BUYING)
			{
				Debug.Log("Buying, cant back");
				return;
			}
			
			if(m_callbackBack!=null) m_callbackBack();
			// The screen is not hidden here; WaitCalc hides it once the back button has left its
			// SELECT state.
			SwitchSubState(eSubState.WAIT_OUT);
		}
		
		/// <summary>
		/// idx is the row id given by AddKobanItem, which matches the position in m_listPurchase.
		/// </summary>
		public void OnButtonBuyClick(int idx)
		{

			if(m_subState==eSubState.BUY_READY)
			{
				// Unconfirmed transactions take priority: the clicked row is ignored and the first
				// pending transaction is sent to the server again instead of starting a new
				// purchase.
				if(m_listTransaction.Count!=0)
				{
					SwitchSubState(eSubState.BUYING);
					RequestBuy(m_listTransaction[0]);
				}else{
					
					Debug.Log("OnButtonBuyClick : "+idx);
					
					// The buy callback gets the row index before the store call, and whether or
					// not the store call succeeds.
					if(m_callbackBuy!=null) m_callbackBuy(idx);
					
					SwitchSubState(eSubState.BUYING);

					if (m_listPurchase != null) {

						m_pur_data = m_listPurchase [idx];
						
						BelvevexIAP.BuyProduct(m_listPurchase[idx].productId, PurchaseSucceedCallback, PurchaseFailCallback);	

					} else {

						// Without a server list, an empty product id goes to the store and
						// m_pur_data stays null, so nothing is stashed for analytics.
						BelvevexIAP.BuyProduct(string.Empty, PurchaseSucceedCallback, PurchaseFailCallback);			

						m_pur_data = null;	
					}					
					
				}
			}else{
				Debug.Log("Not in a buy-ready state");
			}
			
		}
		
		/// <summary>
		/// Called each frame while the base state is waiting; advances the sub-state clock and runs
		/// per-state polling.
		/// </summary>
		protected override void WaitCalc()
		{
			base.WaitCalc();
			
			m_timeElapsedSubState += Time.deltaTime;
			
			// The server result is polled every frame until RequestProductsCalc sees a value other
			// than -1.
			if(m_subState==eSubState.REQUEST_PRODUCTS)
			{
				RequestProductsCalc();
			}
			else if(m_subState==eSubState.IAP_INIT)
			{
			}else if(m_subState==eSubState.INIT_FAIL)
			{
			}else if(m_subState==eSubState.BUY_READY)
			{
			}else if(m_subState==eSubState.BUYING)
			{
				if(m_timeElapsedSubState>DEFAULT_TIMEOUT)
				{
					ShowDialogError(DIALOG_MSG_TIMEOUT, null);
					// Returns to BUY_READY; any transaction already added to m_listTransaction
					// stays there for the next click.
					SwitchSubState(eSubState.BUY_READY);
				}
				
			}else if(m_subState==eSubState.WAIT_OUT)
			{
				// Hiding waits for the back button to finish its press.
				if(m_buttonBack.State!=prironor.ui.eUIButtonState.SELECT)
				{
					Hide();
				}
			}
			
		}
		
		// 隠している処理
		protected override void HideCalc()
		{
			base.HideCalc();
		}
		
		protected override void OnHideEnd()
		{
			base.OnHideEnd();
		}
		
		protected override void OnShowStart()
		{
			base.OnShowStart();
			// Every show starts over from REQUEST_PRODUCTS; rows built earlier are kept because of
			// m_productsInitialized.
			SwitchSubState(eSubState.REQUEST_PRODUCTS);
		}
		
		protected override void OnWaitStart()
		{
			base.OnWaitStart();
		}
		
		
		/// <summary>
		/// Switching to the current sub-state does nothing, so entry actions never run twice in a
		/// row; otherwise the clock restarts and REQUEST_PRODUCTS, IAP_INIT and INIT_FAIL run their
		/// entry step at once.
		/// </summary>
		protected void SwitchSubState(eSubState subState)
		{
			if(m_subState!=subState)
			{
				m_subState = subState;
				m_timeElapsedSubState = 0f;
				
				switch(m_subState)
				{
				case eSubState.REQUEST_PRODUCTS:
					RequestProductsSolvario();
					break;
					
				case eSubState.IAP_INIT:
					
					InitializeIAP();
					
					break;
					
				case eSubState.INIT_FAIL:
				
					InitFailStart();
					
					break;
					
				default:
					break;
				}
			}
		}
		

		
		protected void RequestProductsSolvario()
		{
			Debug.Log("Sending ShopPurchaseListResponse Request");

			// In the editor the server call is skipped and IAP_INIT is entered at once, from
			// inside the REQUEST_PRODUCTS entry step.
			if (m_isEditor) {

				SwitchSubState(eSubState.IAP_INIT);

			} else {

				m_serverConnect.ShopPurchaseListResponse();			
			
			}
		}
		
		protected void RequestProductsCalc()
		{
			// -1 means the reply is still pending, 0 means failure, and any other value counts as
			// success.
			int result = m_serverConnect.GetResponseResult();
			
			if(result != -1)
			{
				if(result==0)
				{
					Debug.Log("Server request products fail");
					m_failDialogMsg = DIALOG_MSG_IOS_ERROR;
					SwitchSubState(eSubState.INIT_FAIL);
				}else{
					SwitchSubState(eSubState.IAP_INIT);
				}
			}
		}
		
		protected void InitFailStart()
		{
			ShowDialogError(m_failDialogMsg, InitFailDialogCallback);
		}
		
		/// <summary>
		/// Any button closes the whole shop after an init failure.
		/// </summary>
		protected void InitFailDialogCallback(int result)
		{
			Hide();
		}

		/// <summary>
		/// Builds the rows first, then registers every IAP callback before InitializeWithIds so
		/// that responses from initialization are handled here.
		/// </summary>
		protected void InitializeIAP()
		{
			Debug.Log("Init IAP with ids : ");
			
			string[] productIds = null;
			
			// The list the server request stored; null leads to the fallback ids and placeholder
			// rows.
			m_listPurchase = TortezaMenuData.GetShopPurchaseList();
			
			if(m_listPurchase!=null)
			{
				InitializeProductsGUI(m_listPurchase);
				
				productIds = new string[m_listPurchase.Count];
				
				for(int i=0; i<m_listPurchase.Count; i++)
				{
					productIds[i] = m_listPurchase[i].productId;
					
					Debug.Log(productIds[i]);
				}
			}else{
				
				productIds = m_productIds;
				
				InitializeProductsGUIDummy(productIds);
			}
			
			BelvevexIAP.SetBillingSupportedCallback(BillingSupportedCallback);
			BelvevexIAP.SetBillingNotSupportedCallback(BillingNotSupportedCallback);
			BelvevexIAP.SetQueryInventoryCallback(QueryInventorySuccessCallback);
			BelvevexIAP.SetRequestProductsListCallback(RequestProductsCallback);
			BelvevexIAP.SetPurchaseRestoredCallback(PurchaseRestoredCallback);
			
			// Purchase results are registered globally, so a store transaction delivered outside a
			// click also goes through PurchaseSucceedCallback.
			BelvevexIAP.SetPurchaseSuccessCallback(PurchaseSucceedCallback);
			BelvevexIAP.SetPurchaseFailCallback(PurchaseFailCallback);
			
			BelvevexIAP.InitializeWithIds(productIds);
			
			// On Android the inventory query finds unconsumed purchases; if IAP is unsupported
			// nothing more is requested and the state stays IAP_INIT unless
			// BillingNotSupportedCallback arrives.
			if(Application.platform == RuntimePlatform.Android)
			{
				// AndroidではAvailableProductやInventoryのチェックがいる
				if(BelvevexIAP.IsIAPSupported())
				{
					BelvevexIAP.QueryInventory(null);
				}else{
				}
			}else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				BelvevexIAP.RequestProducts();
			}else{
				BelvevexIAP.RequestProducts();
			}
			
		}
		
		protected void InitializeProductsGUI(List<Purchase> listPurchase)
		{
			if(m_productsInitialized) return;
			
			ClearKobanItems();
			
			for(int i=0; i<listPurchase.Count; i++)
			{
				Purchase purchase = listPurchase[i];
				
				// goldCount and realMoney are cast to int for display; the row id is the list
				// index.
				AddKobanItem(purchase.purchaseName, (int)purchase.goldCount, (int)purchase.realMoney, i);
			}
			
			// A vertical normalized position of 0 scrolls the list to its bottom.
			m_scrollRect.verticalNormalizedPosition = 0;
			
			m_productsInitialized = true;
		}
		
		protected void InitializeProductsGUIDummy(string[] ids)
		{
			if(m_productsInitialized) return;
			
			int productCount = ids.Length;
			for(int i=0; i<productCount; i++)
			{
				// Placeholder rows show the store id as the name, a count of 0 and a price of 100.
				AddKobanItem(ids[i], 0, 100, i);
			}
			
			m_scrollRect.verticalNormalizedPosition = 0;
			
			m_productsInitialized = true;
		}
		
		public void AddKobanItem(string name, int count, int price, int id)
		{
			
			CsyGUIKobanInfo kobaninfo = Instantiate(m_pfbKobanInfo);
			
			// worldPositionStays false keeps the prefab's local layout under the list root.
			kobaninfo.transform.SetParent(m_kobanInfoRoot, false);
			kobaninfo.Setup(name, count, price, id);
			kobaninfo.SetBuyCallback(OnButtonBuyClick);
			
			kobaninfo.gameObject.SetActive(true);
			
			m_listKobanInfo.Add(kobaninfo);
		}
		
		public void ClearKobanItems()
		{
		}
		
		/// <summary>
		/// The dialog is shared, so its callback, text and single OK button are set again on every
		/// call; a null callback installs DialogDefaultCallback.
		/// </summary>
		protected void ShowDialogError(string msg, Action<int> callback)
		{
			if(callback!=null) m_dialog.SetCallback(callback);
			else m_dialog.SetCallback(DialogDefaultCallback);
			
			m_dialog.SetMessage(msg);
			m_dialog.SetButtonFontSprite(2, CsyGUIDialog.eButtonFontSprite.OK);
			m_dialog.SetButtonCount(1);
			m_dialog.Show();
		}

		protected void RequestBuy(BelvevexTransaction transaction)
		{

			// Credentials come from PlayerPrefs on each request.
			int userID = PlayerPrefs.GetInt(PREFS_USER_ID);
			string password = PlayerPrefs.GetString(PREFS_PASSWORD);

			m_pendingTransaction = transaction;

			// iOS sends the store receipt, Android sends the purchase JSON and its signature; on
			// other platforms nothing is sent and BUYING lasts until the timeout.
			if (Application.platform == RuntimePlatform.IPhonePlayer) {

				purchaseClientIOS.OnIOSPurchaseDone = OnPurchaseDoneIOS;
				purchaseClientIOS.OnFail = OnPurchaseFail;
				purchaseClientIOS.OnDisposed = OnPurchaseDispose;

				purchaseClientIOS.RequestBuy(userID, password, transaction.transactionReceipt, false);

			} else if (Application.platform == RuntimePlatform.Android) {

				purchaseClientAndroid.OnAndroidPurchaseDone = OnPurchaseDoneAndroid;
				purchaseClientAndroid.OnFail = OnPurchaseFail;
				purchaseClientAndroid.OnDisposed = OnPurchaseDispose;

				// android has reciept and signature. receipt = jsonText, signature = jsonSignature
				purchaseClientAndroid.RequestBuy(userID, transaction.jsonText ,transaction.jsonSignature, false);

			}

		}

		/// <summary>
		/// Second server step on iOS: keeps the history id from the verify reply and redirects the
		/// done callback to OnFinishDoneIOS before sending it, and applies the reply's update data
		/// immediately.
		/// </summary>
		protected void RequestFinishIOS(WWWResponse<IOSPurchaseResponse> response) {
			m_pendingResponseIOS = response;
			
			m_purchaseHistoryId = (long)response.resObject.historyPfPurchaseId;
			
			int userID = PlayerPrefs.GetInt(PREFS_USER_ID);
			string password = PlayerPrefs.GetString(PREFS_PASSWORD);
			
			purchaseClientIOS.OnIOSPurchaseDone = OnFinishDoneIOS;
			purchaseClientIOS.RequestFinish(userID, password, m_purchaseHistoryId);
			m_serverConnect.CheckUpdateData(response.updateData);
		}

		/// <summary>
		/// Android counterpart, using RequestConsume with the history id and routing its reply to
		/// OnFinishDoneAndroid.
		/// </summary>
		protected void RequestFinishAndroid(WWWResponse<AndroidPurchaseResponse> response) {
			m_pendingResponseAndroid = response;
			
			m_purchaseHistoryId = (long)response.resObject.historyPfPurchaseId;
			
			int userID = PlayerPrefs.GetInt(PREFS_USER_ID);
			string password = PlayerPrefs.GetString(PREFS_PASSWORD);
			
			purchaseClientAndroid.OnAndroidPurchaseDone = OnFinishDoneAndroid;
			purchaseClientAndroid.RequestConsume(userID, m_purchaseHistoryId);
			m_serverConnect.CheckUpdateData(response.updateData);
		}



		public void BillingSupportedCallback()
		{
			// On Android a billing-supported notice triggers another inventory query; other
			// platforms do nothing.
			if(Application.platform == RuntimePlatform.Android)
			{
				BelvevexIAP.QueryInventory(null);
			}else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
			}
		}
		
		public void BillingNotSupportedCallback(string message)
		{
			m_failDialogMsg = DIALOG_MSG_IAP_NOT_SUPPORTED;
			SwitchSubState(eSubState.INIT_FAIL);
		}
		
		public void QueryInventorySuccessCallback(List<BelvevexTransaction> listTransaction)
		{
			// A null inventory fails initialization on devices but is treated as ready in the
			// editor.
			if (listTransaction == null) {
				if (m_isEditor)  {
					SwitchSubState (eSubState.BUY_READY);
				} else {
					SwitchSubState (eSubState.INIT_FAIL);
				}
				return;				
			}
			
			// 未消化の商品を処理して終了する
			m_listTransaction = listTransaction;
			SwitchSubState (eSubState.BUY_READY);
		}
		
		public void RequestProductsCallback(BelvevexIAP.ProductList productList)
		{	
			// A null product list is a failure outside the editor; any non-null list marks the
			// shop ready.
			if(productList==null)
			{
				Debug.Log("IAP RequestProductsCallback Fail");
				if (m_isEditor)  {
					SwitchSubState (eSubState.BUY_READY);
				} else {
					SwitchSubState (eSubState.INIT_FAIL);
				}

			}else{
				SwitchSubState (eSubState.BUY_READY);
			}
		}
		
		
		public void PurchaseSucceedCallback(BelvevexTransaction transaction)
		{
			Debug.Log ("Purchase Succeed");

			// The product is stashed in PlayerPrefs so OnFinishDone can read it after the server
			// steps, and the values are reset only after logging.
			if (m_pur_data != null) {
				PlayerPrefs.SetString ("SHOP_ProductId", m_pur_data.productId);
				PlayerPrefs.SetInt ("SHOP_RealMoney", (int)m_pur_data.realMoney);
				PlayerPrefs.SetInt ("SHOP_GoldCount", m_pur_data.goldCount);
			}

			// Recorded before the server step so a failed verification leaves it here for a retry.
			m_listTransaction.Add(transaction);
			
			RequestBuy(transaction);
		}
		
		
		public void PurchaseFailCallback(BelvevexTransaction transaction)
		{
			Debug.Log ("Purchase Fail");

			// A failed purchase is finished in the store at once; the error dialog and return to
			// BUY_READY happen only if a click is in progress.
			if(transaction!=null) BelvevexIAP.FinishTransaction(transaction.transactionIdentifier);
			
			if(m_subState==eSubState.BUYING)
			{
				ShowDialogError(DIALOG_MSG_IOS_ERROR, null);
				SwitchSubState(eSubState.BUY_READY);
			}
		}
		
		/// <summary>
		/// Restored purchases go through the same stash, record and server path as new ones.
		/// </summary>
		public void PurchaseRestoredCallback(BelvevexTransaction transaction)
		{
			
			Debug.Log ("Purchase Restored");

			if (m_pur_data != null) {
				PlayerPrefs.SetString ("SHOP_ProductId", m_pur_data.productId);
				PlayerPrefs.SetInt ("SHOP_RealMoney", (int)m_pur_data.realMoney);
				PlayerPrefs.SetInt ("SHOP_GoldCount", m_pur_data.goldCount);
			}

			m_listTransaction.Add(transaction);
			
			RequestBuy(transaction);
			
		}
		
		public void DialogDefaultCallback(int result)
		{
			// Default OK handler; no action is taken in any sub-state.
			if (m_subState == eSubState.BUYING) {
		
			} 
		}
		
		public void DialogInitFailCallback(int result)
		{
			Hide();
		}

		/// <summary>
		/// Network failure or disposal of the client ends the attempt; the transaction stays in
		/// m_listTransaction, so the next buy click retries it.
		/// </summary>
		public void OnPurchaseFail(WWW www)
		{
			Debug.Log("OnPurchaseFail");
			ShowDialogError(DIALOG_MSG_TRANSACTION_FAILED, null);
			SwitchSubState(eSubState.BUY_READY);
		}

		public void OnPurchaseDispose()
		{
			Debug.Log("OnPurchaseDispose");
			ShowDialogError(DIALOG_MSG_TRANSACTION_FAILED, null);
			SwitchSubState(eSubState.BUY_READY);
		}

		public void OnPurchaseDoneIOS(WWWResponse<IOSPurchaseResponse> response)
		{
			Debug.Log("OnPurchaseDoneIOS");
			
			bool isSucceed = false;
			
			// The request must succeed and the server body must report success; anything else
			// shows the retry message and returns to BUY_READY.
			if(response.success && response.resObject!=null && response.resObject.success)
			{
				Debug.Log("OnPurchaseDone : success");
				isSucceed = true;
				RequestFinishIOS(response);
			}
			
			if(!isSucceed)
			{
				Debug.Log("OnPurchaseDone : fail");
				ShowDialogError(DIALOG_MSG_TRANSACTION_FAILED, null);
				SwitchSubState(eSubState.BUY_READY);
			}
		}
		
		public void OnPurchaseDoneAndroid(WWWResponse<AndroidPurchaseResponse> response)
		{
			Debug.Log("OnPurchaseDoneAndroid");
			
			bool isSucceed = false;
			
			if(response.success && response.resObject!=null && response.resObject.success)
			{
				Debug.Log("OnPurchaseDone : success");
				isSucceed = true;
				RequestFinishAndroid(response);
			}
			
			if(!isSucceed)
			{
				Debug.Log("OnPurchaseDone : fail");
				ShowDialogError(DIALOG_MSG_TRANSACTION_FAILED, null);
				SwitchSubState(eSubState.BUY_READY);
			}
		}

		
		public void OnFinishDoneIOS(WWWResponse<IOSPurchaseResponse> response)
		{
			// Only an explicit false from the server counts as failure; a null body is treated as
			// finished.
			if(response.resObject!=null && !response.resObject.success)
			{
				ShowDialogError(DIALOG_MSG_TRANSACTION_FAILED, null);
				SwitchSubState(eSubState.BUY_READY);
				return;
			}else{
				OnFinishDone();
			}
			
			// The pending response is cleared only after a successful finish; the failure path
			// returns early and keeps it.
			m_pendingResponseIOS = null;
			
			if(response.updateData!=null)
			{
				Debug.Log("Update data IOS");
				
				m_serverConnect.CheckUpdateData(response.updateData);
			}
		}
		
		public void OnFinishDoneAndroid(WWWResponse<AndroidPurchaseResponse> response)
		{
			if(response.resObject!=null && !response.resObject.success)
			{
				ShowDialogError(DIALOG_MSG_TRANSACTION_FAILED, null);
				SwitchSubState(eSubState.BUY_READY);
				return;
			}else{
				OnFinishDone();
			}
			
			m_pendingResponseAndroid = null;
			
			if(response.updateData!=null)
			{
				Debug.Log("Update data Android");
				
				m_serverConnect.CheckUpdateData(response.updateData);
			}
		}
		
		
		/// <summary>
		/// Shows the success dialog, finishes the store transaction, removes it from the pending
		/// list and then logs the stashed purchase.
		/// </summary>
		public void OnFinishDone()
		{
			Debug.Log("OnFinishDone");
			
			m_dialog.SetCallback(DialogDefaultCallback);
			m_dialog.SetMessage(DIALOG_MSG_TRANSACTION_SUCCESS);
			m_dialog.SetButtonFontSprite(2, CsyGUIDialog.eButtonFontSprite.OK);
			m_dialog.SetButtonCount(1);
			m_dialog.Show();
			

			SwitchSubState(eSubState.BUY_READY);
			
			
			// The store transaction is finished only here, after the server confirmed the finish
			// or consume step.
			BelvevexIAP.FinishTransaction(m_pendingTransaction.transactionIdentifier);

			// トランザクションを消す
			if(m_pendingTransaction!=null)
			{
				if(m_listTransaction.Contains(m_pendingTransaction))
				{
					m_listTransaction.Remove(m_pendingTransaction);
				}
				
				m_pendingTransaction = null;
			}

			//以下、ログ用データ（下の消すタイミング注意）
			string productID = PlayerPrefs.GetString ("SHOP_ProductId");
			// The stash holds zeros when the purchase came without m_pur_data, which is why
			// logging depends on the gold count.
			int realmoney = PlayerPrefs.GetInt ("SHOP_RealMoney");
			int goldcnt = PlayerPrefs.GetInt ("SHOP_GoldCount");

			//小判を購入した時のみ（他は0が入っているので）
			if (goldcnt > 0) {
				//小判の使用実績
				TortezaMetapsManager.TrackPurchase (productID, realmoney, "JPY");	

				string spot;
				// Analytics spot is "rhythmgame" when LiveGameMode is 1, otherwise "livegame".
				if (TortezaMenuData.LiveGameMode == 1) {
					spot = "rhythmgame";
				} else {
					spot = "livegame";
				}	

				TortezaMetapsManager.TrackEvent ("koban", spot, goldcnt);

			} 

			// Reset after reading so a later purchase without product data logs nothing.
			PlayerPrefs.SetString ("SHOP_ProductId", String.Empty);
			PlayerPrefs.SetInt ("SHOP_RealMoney", 0);
			PlayerPrefs.SetInt ("SHOP_GoldCount", 0);
		}		



	}
}
