/*
 * Runs in-app purchases of koban. Once TortezaMenuData.UserEnable is set, Update calls Init, which
 * registers store callbacks and asks for products or inventory; the inventory callback fills
 * m_listTransaction. On any frame with no server request in flight, Update takes the first listed
 * transaction and either sends its receipt to the game server for verification or repeats the
 * finish/consume step. A successful verification sets FinishReqFlow to 2 and asks the server to
 * finish (iOS) or consume (Android). A successful finish closes the store transaction, reports
 * shop metrics and drops the transaction, and every completion or failure handler returns
 * m_buy_flow to 0 so Update can continue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using prironor.ae;
using qualanex.response;
using qualanex.entity;

public class TortezaIAP : MonoBehaviour
{
	/// <summary>
	/// Receives updateData from successful verify and finish responses through CheckUpdateData.
	/// </summary>
	public TortezaServerConnect m_connect;
	/// <summary>
	/// Id handed to BelvevexIAP.FinishTransaction once the server confirms the finish step; the
	/// store callbacks and Update overwrite it.
	/// </summary>
	string m_transaction_id;
	/// <summary>
	/// History id from a successful verification, sent with every finish or consume request,
	/// including retries from Update.
	/// </summary>
	long m_purchase_history_id;

	bool m_init;

	LorvariaIOSPurchaseClient m_ios_purchase_client;
	LorvariaAndroidPurchaseClient m_android_purchase_client;
	/// <summary>
	/// Transaction last sent for verification; it is removed from m_listTransaction only after a
	/// successful finish.
	/// </summary>
	BelvevexTransaction m_pending_transaction;

	string PREFS_USER_ID = "USER_ID";
	string PREFS_PASSWORD = "PASSWORD";

	private static bool m_one_check_flg = false;

	/// <summary>
	/// Filled in Init with one value per product id, in the same order as productIds.
	/// </summary>
	private int[] m_koban_tbl = new int [6];
	/// <summary>
	/// Stays false until the inventory callback delivers a non-null list, and Update starts no
	/// purchase before then.
	/// </summary>
	bool m_query_flg;
	List <BelvevexTransaction> m_listTransaction = new List <BelvevexTransaction>();
	/// <summary>
	/// 0 means no server request is pending. Update sets it to 1 before sending, and each done,
	/// fail or dispose handler sets it back to 0.
	/// </summary>
	int m_buy_flow;

	void Start () {
	}

	void Init()
	{
		// Runs once per app session, since m_one_check_flg is static; a second TortezaIAP instance
		// never registers callbacks or queries the store.
		if (m_one_check_flg || m_init) {
			return;
		}
		//製品ID
		string[] productIds = {
			"com.elvilor.syachihocall.koban_1001",
			"com.elvilor.syachihocall.koban_1002",
			"com.elvilor.syachihocall.koban_1003",
			"com.elvilor.syachihocall.koban_1004",
			"com.elvilor.syachihocall.koban_1005",
			"com.elvilor.syachihocall.koban_1006",
		};
		m_koban_tbl[0] = 1;
		m_koban_tbl[1] = 5;
		m_koban_tbl[2] = 10;
		m_koban_tbl[3] = 26;
		m_koban_tbl[4] = 45;
		m_koban_tbl[5] = 80;
		m_query_flg = false;

		m_ios_purchase_client = new LorvariaIOSPurchaseClient (this);
		m_android_purchase_client = new LorvariaAndroidPurchaseClient (this);
		//以下コールバックの登録
		BelvevexIAP.SetBillingSupportedCallback (BillingSupportedCallback);
		BelvevexIAP.SetBillingNotSupportedCallback (BillingNotSupportedCallback);
		BelvevexIAP.SetQueryInventoryCallback (QueryInventorySuccessCallback);
		BelvevexIAP.SetPurchaseSuccessCallback (PurchaseSucceedCallback);
		BelvevexIAP.SetPurchaseRestoredCallback (PurchaseRestoreCallback);
		BelvevexIAP.SetPurchaseFailCallback (PurchaseFailCallback);
		//課金アイテムIDを渡して初期化
		BelvevexIAP.InitializeWithIds (productIds);
		// Android queries the inventory only when the store reports IAP support. iOS and every
		// other platform request the product list instead.
		if (Application.platform == RuntimePlatform.Android) {
			if (BelvevexIAP.IsIAPSupported ()) {
				BelvevexIAP.QueryInventory(null);
			}
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			BelvevexIAP.RequestProducts ();
		}
		else {
			BelvevexIAP.RequestProducts ();
		}
		m_init = true;
		m_one_check_flg = true;
	}

	void Update () {
		if (m_init) {
			if (!m_query_flg) {
			}
			else if (m_buy_flow != 0) {
			}
			else if (m_listTransaction.Count <= 0) {
			}
			else {
				//処理
				m_buy_flow = 1;
				// FinishReqFlow 1 means the receipt is not verified yet, so it is sent. Any other
				// value (2 after a successful verify) repeats only the finish/consume step with
				// the stored m_purchase_history_id.
				if (TortezaMenuData.FinishReqFlow == 1) {        //課金リクエスト状態
					Debug.Log ("=== RequestBuy:" + m_listTransaction [0]);
					m_transaction_id = m_listTransaction [0].transactionIdentifier;
					RequestBuy (m_listTransaction [0]);
				} else {                                    //課金消費リクエスト状態
					Debug.Log ("=== RequestConsume");
					int user_id = PlayerPrefs.GetInt (PREFS_USER_ID);
					string secret = PlayerPrefs.GetString (PREFS_PASSWORD);
					if (Application.platform == RuntimePlatform.Android) {
						m_android_purchase_client.RequestConsume (user_id, m_purchase_history_id);
						m_android_purchase_client.OnAndroidPurchaseDone = OnFinishDone;
					} else {
						m_ios_purchase_client.RequestFinish (user_id, secret, m_purchase_history_id);
						m_ios_purchase_client.OnIOSPurchaseDone = OnFinishDone;
					}
				}
			}
		}
		else if (TortezaMenuData.UserEnable) {
			Init ();
		}
	}

	/// <summary>
	/// Android asks for the inventory again whenever billing is reported supported, so pending
	/// transactions are listed right after start-up.
	/// </summary>
	public void BillingSupportedCallback() {
		if (Application.platform == RuntimePlatform.Android) {
			//アプリ起動直後に必ずリストを貰う
			BelvevexIAP.QueryInventory(null);
		}
	}

	public void BillingNotSupportedCallback(string message) {
	}

	/// <summary>
	/// A null list is ignored and leaves m_query_flg unchanged. Otherwise the whole list is
	/// replaced, and the flow returns to the verification state with no request pending.
	/// </summary>
	public void QueryInventorySuccessCallback(List<BelvevexTransaction>list_tran) {
		if (list_tran == null) {
			return;
		}
		m_query_flg = true;                 //処理完了
		m_buy_flow = 0;
		TortezaMenuData.FinishReqFlow = 1;
		Debug.Log("=== QueryInventorySuccessCallback:list:" + list_tran.Count);
		m_listTransaction = list_tran;
	}

	/// <summary>
	/// Sets the client callbacks before sending. iOS sends the receipt; Android and the editor send
	/// the JSON text and its signature.
	/// </summary>
	void RequestBuy(BelvevexTransaction tran) {
		int user_id = PlayerPrefs.GetInt (PREFS_USER_ID);
		string secret = PlayerPrefs.GetString (PREFS_PASSWORD);

		m_pending_transaction = tran;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			m_ios_purchase_client.OnIOSPurchaseDone = OnPurchaseDone;
			m_ios_purchase_client.OnFail = OnPurchaseFail;
			m_ios_purchase_client.OnDisposed = OnPurchaseDispose;
			m_ios_purchase_client.RequestBuy (user_id, secret, tran.transactionReceipt, false);
		}
		else {
			m_android_purchase_client.OnAndroidPurchaseDone = OnPurchaseDone;
			m_android_purchase_client.OnFail = OnPurchaseFail;
			m_android_purchase_client.OnDisposed = OnPurchaseDispose;
			m_android_purchase_client.RequestBuy (user_id, tran.jsonText, tran.jsonSignature, false);
		}
	}

	//購入成功
	public void PurchaseSucceedCallback(BelvevexTransaction tran) {
		// The receipt and NotFinishFlg are recorded before the UserEnable check, so the purchase
		// stays marked unfinished even when it is not processed yet. When the user is enabled, it
		// is queued and sent for verification right away, outside the Update loop.
		m_transaction_id = tran.transactionIdentifier;
		TortezaMenuData.NotFinishFlg = true;
		TortezaMenuData.FinishReqFlow = 1;
		TortezaMenuData.TransactionReceipt = tran.transactionReceipt;
		if (!TortezaMenuData.UserEnable) {
			return;
		}
		m_listTransaction.Add(tran);
		RequestBuy (tran);
	}

	//リストア（復元）
	public void PurchaseRestoreCallback(BelvevexTransaction tran) {
		// Restored transactions take the same path as new purchases.
		m_transaction_id = tran.transactionIdentifier;
		TortezaMenuData.NotFinishFlg = true;
		TortezaMenuData.FinishReqFlow = 1;
		TortezaMenuData.TransactionReceipt = tran.transactionReceipt;
		if (!TortezaMenuData.UserEnable) {
			return;
		}
		m_listTransaction.Add(tran);
		RequestBuy (tran);
	}

	//購入失敗
	public void PurchaseFailCallback(BelvevexTransaction transaction) {
		// Only the transaction id is kept. The list and m_buy_flow stay as they are.
		if (transaction != null) {
			m_transaction_id = transaction.transactionIdentifier;
		}
	}

	//購入見込終了　ios
	void OnPurchaseDone(WWWResponse<IOSPurchaseResponse> response)
	{
		if (response.success) {                   //課金検証OK
			// The history id is kept both in this field and in TortezaMenuData, so the finish step can
			// be retried from Update after a failed finish response.
			m_purchase_history_id = response.resObject.historyPfPurchaseId;
			// If verification fails, FinishReqFlow stays 1 and the transaction stays first in the
			// list, so Update sends the same receipt again.
			TortezaMenuData.FinishReqFlow = 2;          //次回も課金リクエストリトライ
			TortezaMenuData.PurchaseHistoryId = response.resObject.historyPfPurchaseId;         //課金の購入履歴を取っておく

			int user_id = PlayerPrefs.GetInt (PREFS_USER_ID);
			string secret = PlayerPrefs.GetString (PREFS_PASSWORD);
			m_ios_purchase_client.RequestFinish (user_id, secret, m_purchase_history_id);
			m_ios_purchase_client.OnIOSPurchaseDone = OnFinishDone;

			if (response.updateData != null) {
				m_connect.CheckUpdateData (response.updateData);
			}
		} else {                                                            //課金検証エラー
			m_buy_flow = 0;                                                             //リクエスト出来る状態へ
		}
	}

	//購入見込み終了　android
	void OnPurchaseDone(WWWResponse<AndroidPurchaseResponse> response)
	{
		// Android twin of the iOS handler, except that it sends a consume request, which needs no
		// password.
		if (response.success) {                   //課金検証OK
			Debug.Log ("=== OnPurchaseDone success");
			m_purchase_history_id = response.resObject.historyPfPurchaseId;
			TortezaMenuData.FinishReqFlow = 2;          //次回も課金リクエストリトライ
			TortezaMenuData.PurchaseHistoryId = response.resObject.historyPfPurchaseId;         //課金の購入履歴を取っておく

			int user_id = PlayerPrefs.GetInt (PREFS_USER_ID);
			m_android_purchase_client.RequestConsume (user_id, m_purchase_history_id);
			m_android_purchase_client.OnAndroidPurchaseDone = OnFinishDone;

			if (response.updateData != null) {
				m_connect.CheckUpdateData (response.updateData);
			}
		} else {                                                            //課金検証エラー
			Debug.Log ("=== OnPurchaseDone error");
			m_buy_flow = 0;                                                             //リクエスト出来る状態へ
		}
	}

	/// <summary>
	/// A transport failure during any request frees the flow, so Update retries on a later frame.
	/// </summary>
	void OnPurchaseFail(WWW www)
	{
		Debug.Log ("=== OnPurchaseFail");
		m_buy_flow = 0;                                                             //リクエスト出来る状態へ
	}

	void OnPurchaseDispose() {
		Debug.Log ("=== OnPurchaseDispose");
		m_buy_flow = 0;                                                             //リクエスト出来る状態へ
	}

	//消費終了　ios
	void OnFinishDone(WWWResponse<IOSPurchaseResponse> response)
	{
		// m_buy_flow is reset whether or not the call succeeds. After a failure FinishReqFlow is
		// still 2, so Update repeats the finish with the same history id.
		if (response.success) {                   //消費リクエストOK
			BelvevexIAP.FinishTransaction (m_transaction_id);
			TortezaMenuData.NotFinishFlg = false;

			string productid = PlayerPrefs.GetString ("SHOP_ProductId");
			int price = PlayerPrefs.GetInt ("SHOP_RealMoney");
			int koban_no = PlayerPrefs.GetInt ("SHOP_GoldCount");
			// Metrics are sent only when a positive gold count was stored under SHOP_GoldCount.
			// The three SHOP_ keys are cleared below so that a later finish does not report the
			// purchase again.
			if (koban_no > 0) {
				TortezaMetapsManager.TrackPurchase (productid, price, "JPY");               //課金メトリクス計算
				TortezaMetapsManager.TrackEvent ("koban", "shop", koban_no);
			}

			if (response.updateData != null) {
				m_connect.CheckUpdateData (response.updateData);
			}

			// Removing the finished transaction keeps Update from picking it up again as the first
			// entry.
			if (m_pending_transaction != null) {
				if (m_listTransaction.Contains (m_pending_transaction)) {
					m_listTransaction.Remove (m_pending_transaction);
				}
				m_pending_transaction = null;
			}

			PlayerPrefs.SetString ("SHOP_ProductId", string.Empty);
			PlayerPrefs.SetInt ("SHOP_RealMoney", 0);
			PlayerPrefs.SetInt ("SHOP_GoldCount", 0);
		}
		m_buy_flow = 0;
	}

	//消費終了 android
	void OnFinishDone(WWWResponse<AndroidPurchaseResponse> response)
	{
		// Android counterpart of the iOS finish handler. The store transaction is finished only
		// after the server confirms the consume.
		if (response.success == true) {                   //消費リクエストOK
			Debug.Log("=== OnFinishDone success");
			BelvevexIAP.FinishTransaction (m_transaction_id);	//GooglePlayに伝えるトランザクション終了
			TortezaMenuData.NotFinishFlg = false;

			string productid = PlayerPrefs.GetString ("SHOP_ProductId");
			int price = PlayerPrefs.GetInt ("SHOP_RealMoney");
			int koban_no = PlayerPrefs.GetInt ("SHOP_GoldCount");
			if (koban_no > 0){
				TortezaMetapsManager.TrackPurchase (productid, price, "JPY");               //課金メトリクス計算
				TortezaMetapsManager.TrackEvent ("koban", "shop", koban_no);
			}

			if (response.updateData != null) {
				m_connect.CheckUpdateData (response.updateData);
			}

			if (m_pending_transaction != null) {
				if (m_listTransaction.Contains (m_pending_transaction)) {
					m_listTransaction.Remove (m_pending_transaction);
				}
				m_pending_transaction = null;
			}

			PlayerPrefs.SetString ("SHOP_ProductId", string.Empty);
			PlayerPrefs.SetInt ("SHOP_RealMoney", 0);
			PlayerPrefs.SetInt ("SHOP_GoldCount", 0);
		} else {
			Debug.Log("=== OnFinishDone error");
		}
		m_buy_flow = 0;
	}
}
