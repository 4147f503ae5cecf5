/*
 * Wraps in-app purchasing behind one static API. On iPhone, calls go to the native
 * BelvevexAppStore bindings, and results come back through the instance methods at the end of the
 * class. On Android, calls go through OnePF OpenIAB, and results arrive as OpenIABEventManager
 * events. Callers register Action callbacks, then call Initialize or InitializeWithIds, and after
 * that request products, query inventory, buy and finish transactions. Each platform path reports
 * its outcome through the stored callbacks rather than through return values. All state is static
 * and shared, and Unload resets it together with every callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BelvevexIAP : MonoBehaviour {
    /// <summary>
    /// Product entries handed to callers; on Android InitStore fills in only id, so name, price,
    /// currency and desc keep their defaults, while on iPhone the whole list comes from the XML
    /// deserialized in IOSRequestProductListCB.
    /// </summary>
    public class Product
    {
        public string   name;
        public string   id;
        public float    price;
        public string   currency;
        public string   desc;
    }

    public class ProductList
    {
        public Product[] products;
    }

    /// <summary>
    /// Guards Initialize and InitializeWithIds so InitStore runs once, until Unload sets it back to
    /// false.
    /// </summary>
    protected static bool                           s_initialized = false;
    /// <summary>
    /// Set true on iPhone as soon as InitStore runs, but on Android only when OnBillingSupported
    /// fires; BuyProduct and QueryInventory check it on Android before calling OpenIAB.
    /// </summary>
    protected static bool                           m_bIAPSupported = false;
    /// <summary>
    /// Built from m_productIds in InitStore on Android, replaced by IOSRequestProductListCB on
    /// iPhone, and set to null by Unload.
    /// </summary>
    protected static ProductList                    m_productList;
    /// <summary>
    /// Assigned by Awake and by the lookup in Instance, cleared by OnDestroy and Unload.
    /// </summary>
    protected static BelvevexIAP                         m_instance;
    /// <summary>
    /// Invoked synchronously inside InitStore on iPhone but from OnBillingSupported on Android, so
    /// it must be registered before Initialize for the iPhone call to reach it.
    /// </summary>
    protected static Action                         m_callbackBillingSupported;
    protected static Action< string >               m_callbackBillingNotSupported;
    protected static Action<ProductList>            m_callbackRequestProductsList;
    protected static Action<List<BelvevexTransaction>>   m_callbackQueryInventory;
    protected static Action<BelvevexTransaction>         m_callbackPurchaseSucceeded;
    protected static Action<BelvevexTransaction>         m_callbackPurchaseFailed;
    protected static Action<BelvevexTransaction>         m_callbackPurchaseRestored;
    /// <summary>
    /// Unlike the other result callbacks, this one receives the raw OnePF.Purchase rather than a
    /// BelvevexTransaction.
    /// </summary>
    protected static Action<OnePF.Purchase>         m_callbackConsumeSucceeded;
    protected static Action<string>                 m_callbackConsumeFailed;

    /// <summary>
    /// Read through GoogleIABKey only in InitStore, where it becomes the Google store key in the
    /// OpenIAB options.
    /// </summary>
    public string                                   m_GoogleIABKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";            ///< 구글 인앱 결제 Key
    public string                                   m_AppStoreKey = string.Empty;           ///< 애플 인앱 결제 Key
    /// <summary>
    /// Read by InitStore; changing it after initialization has no effect until Unload and a new
    /// Initialize.
    /// </summary>
    public string[]                                 m_productIds = new string[] { };       ///< 판매 등록할 제품 아이디

    public string     GoogleIABKey    { get { return m_GoogleIABKey; } }

    /// <summary>
    /// AddComponent in Instance also triggers this, so a freshly created component registers
    /// itself.
    /// </summary>
    public void Awake()
    {
        m_instance = this;
    }

    /// <summary>
    /// Destroying the component tears the shared store state down through Unload, which does
    /// nothing unless initialization happened.
    /// </summary>
    public void OnDestroy()
    {
        Debug.Log( "BelvevexIAP OnDestroy" );
        m_instance = null;
        Unload();
    }

    /// <summary>
    /// Reuses the cached instance, else the first BelvevexIAP found in the scene, else a new
    /// GameObject named BelvevexIAP carrying one, so static calls always have a component.
    /// </summary>
    public static BelvevexIAP Instance()
    {
        if ( null == m_instance )
        {
            m_instance = FindObjectOfType< BelvevexIAP >();
            if ( null == m_instance )
            {
                Debug.Log( "Creating BelvevexIAP Instance" );
                m_instance = new GameObject( "BelvevexIAP" ).AddComponent< BelvevexIAP >();
            }
        }
        return m_instance;
    }

    // 이미 초기화 되어 있으면 무시
    public static void Initialize()
    {
        // Runs before the guard so the component exists even on repeated calls.
        Instance();
        if ( true == s_initialized )
            return;
        InitStore();
        // Starts with no remembered purchases for FinishTransaction to look up.
        m_listPurchase.Clear();
        s_initialized = true;
    }

    public static void InitializeWithIds( string[] ids )
    {
        Instance();
        if ( true == s_initialized )
            return;
        // The ids are replaced before InitStore reads them; when already initialized, the early
        // return above leaves the old ids in place.
        Instance().m_productIds = ids;
        InitStore();
        s_initialized = true;
    }

    /// <summary>
    /// Sets up the store for the running platform; on any other platform nothing is set up and
    /// m_bIAPSupported stays false.
    /// </summary>
    public static void InitStore()
    {
        // 애플앱스토어 결제 서비스
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
            BelvevexAppStore.InitWithProductId( Instance().m_productIds );
            m_bIAPSupported = true;
            if ( null != m_callbackBillingSupported )
                m_callbackBillingSupported();
        }
        // 구글 인앱결제 서비스
        else if ( Application.platform == RuntimePlatform.Android )
        {
            // The handlers below subscribe to static events of OpenIABEventManager, and a
            // component of that type is created when the scene has none.
            if ( null == FindObjectOfType< OpenIABEventManager >() )
            {
                GameObject _obj = new GameObject( "OpenIABEventManager" );
                _obj.AddComponent< OpenIABEventManager >();
            }

            // Each handler added here is removed again in Unload.
            OpenIABEventManager.billingSupportedEvent += OnBillingSupported;
            OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupported;
            OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySuccededEvent;
            OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailedEvent;
            OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceededEvent;
            OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailedEvent;
            OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumeSucceededEvent;
            OpenIABEventManager.consumePurchaseFailedEvent += OnConsumeFailedEvent;

            // Init OpenIAB
            OnePF.Options options = new OnePF.Options();
            // Timeouts are in milliseconds: 20000 gives 20 s for the inventory check, and 10000
            // gives 10 s for store discovery.
            options.checkInventoryTimeoutMs = 20000;
            options.discoveryTimeoutMs = 10000;
            options.checkInventory = false;
            options.verifyMode = OnePF.OptionsVerifyMode.VERIFY_ONLY_KNOWN;
            options.storeKeys.Add(OnePF.OpenIAB_Android.STORE_GOOGLE, Instance().GoogleIABKey);
            options.storeSearchStrategy = OnePF.SearchStrategy.INSTALLER_THEN_BEST_FIT;

            // Android products are built locally from the ids; for example, m_productIds { "a",
            // "b" } yields two Products with ids "a" and "b", and each id is mapped to the
            // identical SKU for the Google store.
            m_productList = new ProductList();
            m_productList.products = new Product[ Instance().m_productIds.Length ];
            for ( int i = 0 ; i < Instance().m_productIds.Length ; ++ i )
            {
                m_productList.products[ i ] = new Product();
                m_productList.products[ i ].id = Instance().m_productIds[ i ];
                OnePF.OpenIAB.mapSku( m_productList.products[ i ].id, OnePF.OpenIAB_Android.STORE_GOOGLE, m_productList.products[ i ].id );
            }

            // The outcome is reported through OnBillingSupported or OnBillingNotSupported, which
            // set m_bIAPSupported.
            OnePF.OpenIAB.init(options);
        }
    }

    /// <summary>
    /// On iPhone this returns BelvevexAppStore.IsIAPSupported, whose every branch returns true, so
    /// it is true there even before Initialize; elsewhere it reflects m_bIAPSupported.
    /// </summary>
    public static bool IsIAPSupported()
    {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
            return BelvevexAppStore.IsIAPSupported();
		}
        else if ( Application.platform == RuntimePlatform.Android )
        {
            return m_bIAPSupported;
        }
        return m_bIAPSupported;
    }

    /// <summary>
    /// Each setter replaces the single slot for its event, so a later setter call, or a non-null
    /// argument to BuyProduct or QueryInventory, overrides an earlier registration.
    /// </summary>
    public static void SetBillingSupportedCallback( Action callback )
    {
        m_callbackBillingSupported = callback;
    }
    public static void SetBillingNotSupportedCallback( Action< string > callback )
    {
        m_callbackBillingNotSupported = callback;
    }
    public static void SetRequestProductsListCallback( Action<ProductList> callback )
    {
        m_callbackRequestProductsList = callback;
    }
    public static void SetQueryInventoryCallback( Action< List< BelvevexTransaction > > callback )
    {
        m_callbackQueryInventory = callback;
    }
    public static void SetPurchaseSuccessCallback( Action<BelvevexTransaction> callback )
    {
        m_callbackPurchaseSucceeded = callback;
    }
    public static void SetPurchaseFailCallback( Action<BelvevexTransaction> callback )
    {
        m_callbackPurchaseFailed = callback;
    }
    public static void SetPurchaseRestoredCallback( Action<BelvevexTransaction> callback )
    {
        m_callbackPurchaseRestored = callback;
    }
    public static void SetConsumeSuccessCallback( Action<OnePF.Purchase> callback )
    {
        m_callbackConsumeSucceeded = callback;
    }
    public static void SetConsumeFailCallback(Action<string> callback)
    {
        m_callbackConsumeFailed = callback;
    }
    /// <summary>
    /// Takes effect only at the next InitStore, that is, before the first Initialize or after
    /// Unload.
    /// </summary>
    public static void SetProductIds(string[] ids)
    {
        Instance().m_productIds = ids;
    }
    /// <summary>
    /// On Android and other platforms RequestProducts answers synchronously, so the callback may
    /// run before this method returns.
    /// </summary>
    public static void RequestProductsList( Action<ProductList> callback )
    {
        m_callbackRequestProductsList = callback;
        RequestProducts();
    }

    public static void RequestProducts()
    {
        // Initializes on demand; on Android the list handed back is the one built in InitStore,
        // not one fetched from the store.
        Initialize();
        Debug.Log( "BelvevexIAP : Request Products" );
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
            // The reply arrives through IOSRequestProductListCB.
            BelvevexAppStore.RequestProductList();
        }
        // Android 는 미리 로드 되어 있다
        else if ( Application.platform == RuntimePlatform.Android )
        {
            if ( null != m_callbackRequestProductsList )
                m_callbackRequestProductsList( m_productList );
        }
        else
        {
            if ( null != m_callbackRequestProductsList )
                m_callbackRequestProductsList( null );
        }
    }

    /// <summary>
    /// A null callback keeps the previously registered one; the callback receives null when
    /// inventory could not be read, otherwise a possibly empty list of the purchases the store
    /// reports.
    /// </summary>
    public static void QueryInventory( Action<List<BelvevexTransaction>> callback = null )
    {
        if ( null != callback )
            m_callbackQueryInventory = callback;

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
        }
        else if ( Application.platform == RuntimePlatform.Android )
        {
            // Android calls made before OnBillingSupported fires are answered at once with null.
            if ( false == m_bIAPSupported )
            {
                Debug.Log( "IAB not supported! Initialize and wait for billing supported callback!" );
                if ( null != m_callbackQueryInventory )
                    m_callbackQueryInventory( null );
                return;
            }

            OnePF.OpenIAB.queryInventory();
        }
        else
        {
            if ( null != m_callbackQueryInventory )
                m_callbackQueryInventory( null );
        }
    }

    /// <summary>
    /// Android purchases known to this class, looked up by OrderId in FinishTransaction; filled by
    /// inventory queries and successful purchases, shrunk by consume successes.
    /// </summary>
    protected static List< OnePF.Purchase > m_listPurchase = new List<OnePF.Purchase>();
    /// <summary>
    /// 결제 서비스 시작
    /// </summary>
    /// <param name="product"></param>
    public static void BuyProduct( string product , Action<BelvevexTransaction> cbSucceed = null , Action<BelvevexTransaction> cbFail = null )
    {
        // Initializes on demand; non-null callbacks replace the stored ones, while null arguments
        // keep them.
        Initialize();

        if ( null != cbSucceed )
            m_callbackPurchaseSucceeded = cbSucceed;
        if ( null != cbFail )
            m_callbackPurchaseFailed = cbFail;

        Debug.Log( "BelvevexIAP.BuyProduct: " + product );
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
            BelvevexAppStore.BuyProduct(product);
        }
        else if ( Application.platform == RuntimePlatform.Android )
        {
            // Before billing is confirmed on Android, the failure callback gets a null transaction
            // instead of a store call being made.
            if ( false == m_bIAPSupported )
            {
                if ( null != m_callbackPurchaseFailed )
                    m_callbackPurchaseFailed( null );
                return;
            }
            OnePF.OpenIAB.purchaseProduct( product , string.Empty );
        }
        else
        {
            // On other platforms the stored callbacks are replaced by the arguments even when they
            // are null, then failure is reported with a null transaction.
            m_callbackPurchaseSucceeded = cbSucceed;
            m_callbackPurchaseFailed = cbFail;
            if ( null != m_callbackPurchaseFailed )
                m_callbackPurchaseFailed( null );
        }
    }

    /// <summary>
    /// 아이템 사용처리 ( 영수증삭제 혹은 소비 ), 영수증 갱신
    /// </summary>
    /// <param name="transactionId"></param>
    public static void FinishTransaction( string transactionId )
    {
        // On iPhone the id goes straight to the native side; on Android it must match the OrderId
        // of a purchase already in m_listPurchase.
        Initialize();

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
            BelvevexAppStore.FinishTransaction(transactionId);
        }
        else if ( Application.platform == RuntimePlatform.Android )
        {
            // string.Compare returns 0 for equal strings; Find yields the first matching purchase
            // or null.
            OnePF.Purchase purchased = m_listPurchase.Find( ( x ) => { return 0 == string.Compare( x.OrderId , transactionId ); } );
            if ( null != purchased )
            {
                Debug.Log( "Consuming product : " + purchased.Sku );
                // The result comes back through OnConsumeSucceededEvent, which removes the
                // purchase from the list, or through OnConsumeFailedEvent.
                OnePF.OpenIAB.consumeProduct( purchased );
            }
            else
            {
                // A purchase never seen by an inventory query or a purchase event cannot be
                // consumed here, and no callback is invoked.
                Debug.Log( "Cant consume : " + transactionId + " Not in purchase list" );
            }
        }
    }


    public static void Unload()
    {
        // Does nothing when not initialized, so repeated calls, including the one from OnDestroy,
        // have no further effect.
        if ( false == s_initialized )
            return;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
            BelvevexAppStore.Unload();
        }
        else if ( Application.platform == RuntimePlatform.Android )
        {
            OpenIABEventManager.billingSupportedEvent -= OnBillingSupported;
            OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupported;
            OpenIABEventManager.queryInventorySucceededEvent -= OnQueryInventorySuccededEvent;
            OpenIABEventManager.queryInventoryFailedEvent -= OnQueryInventoryFailedEvent;
            OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceededEvent;
            OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailedEvent;
            OpenIABEventManager.consumePurchaseSucceededEvent -= OnConsumeSucceededEvent;
            OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumeFailedEvent;

            OnePF.OpenIAB.unbindService();
        }

        // Every shared field returns to its starting value, including all callbacks, so a later
        // Initialize starts from scratch and callbacks must be set again.
        m_bIAPSupported = false;
        m_productList = null;
        m_listPurchase = new List<OnePF.Purchase>();
        m_instance = null;
        m_callbackBillingSupported = null;
        m_callbackBillingNotSupported = null;
        m_callbackRequestProductsList = null;
        m_callbackQueryInventory = null;
        m_callbackPurchaseSucceeded = null;
        m_callbackPurchaseFailed = null;
        m_callbackPurchaseRestored = null;
        m_callbackConsumeSucceeded = null;
        m_callbackConsumeFailed = null;
        s_initialized = false;
    }

    public static ProductList GetProductList()
    {
        return m_productList;
    }

    /// <summary>
    /// Linear search returning the first product whose id equals the argument, or null when none
    /// does.
    /// </summary>
    public static Product GetProductWithID( string id )
    {
        foreach( Product p in m_productList.products )
        {
            if( p.id == id )
                return p;
        }
        return null;
    }

    //////////////////////////////////////////////////////////////////////////
    //
    // Callbacks for OpenIABEventManager
    //
    //////////////////////////////////////////////////////////////////////////
    public static void OnBillingSupported()
    {
        Debug.Log( "Billing supported" );
        // From here on, BuyProduct and QueryInventory reach OpenIAB on Android.
        m_bIAPSupported = true;
        if ( null != m_callbackBillingSupported )
            m_callbackBillingSupported();
    }

    public static void OnBillingNotSupported( string message )
    {
        Debug.Log( "Billing not supported : " + message );
        m_bIAPSupported = false;
        if ( null != m_callbackBillingNotSupported )
            m_callbackBillingNotSupported( message );
    }

    public static void OnQueryInventorySuccededEvent(OnePF.Inventory inventory)
    {
        Debug.Log( "Query Inventory Succeeded " );

        // The whole purchase list is replaced by the store's report, then each purchase is copied
        // into a BelvevexTransaction: OrderId becomes transactionIdentifier, Sku becomes
        // productId, and receipt, JSON and signature are carried over.
        m_listPurchase = inventory.GetAllPurchases();

        List< BelvevexTransaction > listTrans = new List< BelvevexTransaction >();

        for (int i = 0; i < m_listPurchase.Count; ++i)
        {
            BelvevexTransaction trans = new BelvevexTransaction();
            trans.transactionIdentifier = m_listPurchase[ i ].OrderId;
            trans.jsonText = m_listPurchase[ i ].OriginalJson;
            trans.jsonSignature = m_listPurchase[ i ].Signature;
            trans.transactionReceipt = m_listPurchase[ i ].Receipt;
            trans.productId = m_listPurchase[ i ].Sku;
            listTrans.Add( trans );
        }

        Debug.Log( "Unfinished Transactions : " + listTrans.Count );

        if ( null != m_callbackQueryInventory )
            m_callbackQueryInventory( listTrans );
    }

    public static void OnQueryInventoryFailedEvent(string message)
    {
        Debug.LogWarning( "Query Inventory failed : " + message );
        // Failure is passed on as a null list.
        if ( null != m_callbackQueryInventory )
            m_callbackQueryInventory( null );
    }

    public static void OnPurchaseSucceededEvent(OnePF.Purchase purchase)
    {
        Debug.Log( "Purchase Succeeded : " + purchase.Sku );

        // Remembered so that FinishTransaction can find it by OrderId and consume it.
        m_listPurchase.Add( purchase );

        BelvevexTransaction trans = new BelvevexTransaction();
        trans.productId = purchase.Sku;
        trans.transactionIdentifier = purchase.OrderId;
        trans.transactionReceipt = purchase.Receipt;
        trans.jsonText = purchase.OriginalJson;
        trans.jsonSignature = purchase.Signature;

        if ( null != m_callbackPurchaseSucceeded )
            m_callbackPurchaseSucceeded( trans );
    }

    /// <summary>
    /// The numeric id is only logged; the error defaults to UNDEFINED and becomes USER_CANCELLED
    /// when the message contains the exact, case-sensitive text User canceled, so a message reading
    /// User canceled. maps to USER_CANCELLED.
    /// </summary>
    public static void OnPurchaseFailedEvent(int id, string message)
    {
        Debug.Log( "Purchase Failed : " + message + " " + id );
        var trans = new BelvevexTransaction();
        trans.transactionError = BelvevexTransaction.eTransactionError.UNDEFINED;

        if ( message.Contains( "User canceled" ) )
            trans.transactionError = BelvevexTransaction.eTransactionError.USER_CANCELLED;

        if ( null != m_callbackPurchaseFailed )
            m_callbackPurchaseFailed( trans );
    }

    public static void OnConsumeSucceededEvent(OnePF.Purchase purchase)
    {
        Debug.Log( "Consume Succeeded : " + purchase.Sku );
        // Drops the consumed purchase, so later FinishTransaction calls with its OrderId no longer
        // find it.
        m_listPurchase.Remove( purchase );
        if ( null != m_callbackConsumeSucceeded )
            m_callbackConsumeSucceeded( purchase );
    }

    public static void OnConsumeFailedEvent(string message)
    {
        Debug.Log( "Consume Failed : " + message );
        if ( null != m_callbackConsumeFailed )
            m_callbackConsumeFailed( message );
    }

    /// <summary>
    /// Both restore outcomes reach the restore callback with a null transaction, so the argument
    /// does not tell them apart.
    /// </summary>
    public static void OnRestoreSucceededEvent(string message)
    {
        if ( null != m_callbackPurchaseRestored )
            m_callbackPurchaseRestored( null );
    }

    public static void OnRestoreFailedEvent(string message)
    {
        if ( null != m_callbackPurchaseRestored )
            m_callbackPurchaseRestored( null );
    }

    //////////////////////////////////////////////////////////////////////////
    //
    // Callbacks for Plugin Message
    //
    //////////////////////////////////////////////////////////////////////////
    public void StoreMessage( string str )
    {
        // Messages from the iPhone plugin on this channel are only logged.
        Debug.Log( "IOS Message : " + str );
    }

    public void IOSRequestProductListCB( string str )
    {
        Debug.Log( "Received product list: " + str );
        // A null string keeps the previous m_productList, and the callback still receives whatever
        // is stored.
        if ( null != str )
            m_productList = BelvevexDataUtils.XMLDeserialize<ProductList>( str );
        if ( null != m_callbackRequestProductsList )
            m_callbackRequestProductsList( m_productList );
    }

    public void IOSRequestPurchasedListCB( string str )
    {
        Debug.Log( "Received purchased list: " + str );
    }

    public void IOSPurchaseSuccessCB( string transaction )
    {
        // The transaction text is turned into BelvevexTransaction fields by BelvevexJSONParser
        // before the success callback runs.
        BelvevexTransaction trans = BelvevexJSONParser.ParseToObj<BelvevexTransaction>( transaction );
        Debug.Log( "Product purchased: " + trans.transactionIdentifier );
        if ( null != m_callbackPurchaseSucceeded )
            m_callbackPurchaseSucceeded( trans );
    }

    public void IOSPurchaseFailedCB( string transaction )
    {
        Debug.Log( "Purchase Failed: " + transaction );
        BelvevexTransaction trans = BelvevexJSONParser.ParseToObj<BelvevexTransaction>( transaction );
        if ( null != m_callbackPurchaseFailed )
            m_callbackPurchaseFailed( trans );
    }

    public void IOSPurchaseRestoredCB( string transaction )
    {
        Debug.Log( "Purchase Restored: " + transaction );
        // Restored iPhone purchases carry a parsed transaction, unlike the restore event handlers
        // above, which pass null.
        BelvevexTransaction trans = BelvevexJSONParser.ParseToObj<BelvevexTransaction>( transaction );
        if ( null != m_callbackPurchaseRestored )
            m_callbackPurchaseRestored( trans );
    }



}
