// Stand-in for OpenIAB (OnePF's open in-app billing plug-in for Unity: namespace OnePF and the global
// OpenIABEventManager): the members the game calls. There is no store behind it, so it answers as a
// device without billing: init reports billing not supported, and an inventory query, a purchase and a
// consume all fail. It never reports a purchase as made.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
	/// <summary>How strictly purchases are verified against the store keys.</summary>
	public enum OptionsVerifyMode
	{
		VERIFY_ONLY_KNOWN = 2,
	}

	/// <summary>How the store is chosen among the installed ones.</summary>
	public enum SearchStrategy
	{
		INSTALLER_THEN_BEST_FIT = 2,
	}

	/// <summary>Settings handed to OpenIAB.init.</summary>
	public class Options
	{
		public int checkInventoryTimeoutMs;
		public int discoveryTimeoutMs;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
		public SearchStrategy storeSearchStrategy;
	}

	/// <summary>The Android side of OpenIAB: the store names.</summary>
	public class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	/// <summary>One purchase made in a store.</summary>
	public class Purchase
	{
		public string OrderId { get; private set; }
		public string Sku { get; private set; }
		public string OriginalJson { get; private set; }
		public string Signature { get; private set; }
		public string Receipt { get; private set; }
	}

	/// <summary>The purchases a store still holds (not consumed).</summary>
	public class Inventory
	{
		List<Purchase> m_purchases = new List<Purchase>();

		public List<Purchase> GetAllPurchases()
		{
			return new List<Purchase>(m_purchases);
		}
	}

	/// <summary>
	/// The billing calls. Each answer comes back through OpenIABEventManager's events; with no store,
	/// every answer is a failure.
	/// </summary>
	public static class OpenIAB
	{
		const string NOT_SUPPORTED = "Billing service unavailable on device";
		const int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;

		public static void mapSku(string sku, string storeName, string storeSku)
		{
		}

		public static void init(Options options)
		{
			OpenIABEventManager.OnBillingNotSupported(NOT_SUPPORTED);
		}

		public static void queryInventory()
		{
			OpenIABEventManager.OnQueryInventoryFailed(NOT_SUPPORTED);
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			OpenIABEventManager.OnPurchaseFailed(BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE, NOT_SUPPORTED);
		}

		public static void consumeProduct(Purchase purchase)
		{
			OpenIABEventManager.OnConsumePurchaseFailed(NOT_SUPPORTED);
		}

		public static void unbindService()
		{
		}
	}
}

/// <summary>
/// Receives the billing answers and passes them on through its static events.
/// </summary>
public class OpenIABEventManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<OnePF.Inventory> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<OnePF.Purchase> purchaseSucceededEvent;
	public static event Action<int, string> purchaseFailedEvent;
	public static event Action<OnePF.Purchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void OnBillingNotSupported(string error)
	{
		if (billingNotSupportedEvent != null)
			billingNotSupportedEvent(error);
	}

	internal static void OnQueryInventoryFailed(string error)
	{
		if (queryInventoryFailedEvent != null)
			queryInventoryFailedEvent(error);
	}

	internal static void OnPurchaseFailed(int errorCode, string error)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(errorCode, error);
	}

	internal static void OnConsumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null)
			consumePurchaseFailedEvent(error);
	}
}
