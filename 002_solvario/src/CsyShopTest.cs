/*
 * In-app purchase test screen run as a state machine. Each eState indexes a CsyShopState built in
 * InitStates, Update runs the current state every frame, and the BelvevexIAP callbacks registered
 * in Start are passed to that state. INIT_IAP starts billing with a SKU list, then requests
 * products and inventory, builds product buttons and moves to READY. A buy click there starts a
 * purchase and waits in BUY until success or failure returns to READY. The request button enters
 * PROD_REQ, which polls the server and goes back to INIT_IAP on success.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CsyShopTest : MonoBehaviour
{
    [SerializeField]
    protected Text m_console;
    [SerializeField]
    protected TortezaServerConnect m_serverConnect;

    [SerializeField]
    protected Button m_buttonPrefab;
    [SerializeField]
    protected GameObject m_panelProducts;
    [SerializeField]
    protected GameObject m_panelPurchased;
    [SerializeField]
    protected Button m_buttonRequest;
    /// <summary>
    /// These SKUs are used when the server purchase list is null, and InitButtons also builds one
    /// product button for each entry.
    /// </summary>
    [SerializeField]
    protected string[] m_defaultSkus;

    protected LorvariaIOSPurchaseClient purchaseClient;

    /// <summary>
    /// Buy buttons under m_panelProducts, destroyed and rebuilt by InitButtons.
    /// </summary>
    protected List<Button> m_listButtonProduct;
    /// <summary>
    /// Buttons labelled with transaction ids, rebuilt from scratch on each inventory result.
    /// </summary>
    protected List<Button> m_listButtonPurchased;
    /// <summary>
    /// Read from TortezaMenuData in INIT_IAP; its productId values become the SKUs passed to
    /// billing.
    /// </summary>
    protected List<qualanex.entity.Purchase> m_listPurchase;

    protected string m_transactionId;
    protected long m_purchaseHistoryId;

    /// <summary>
    /// Each value is an index into m_stateArray, and NUM sets the array's length. NONE and EXIT get
    /// no state object, so switching to them logs "State not found" and keeps the current state.
    /// </summary>
    protected enum eState
    {
        NONE,
        LOGIN,
        PROD_REQ,
        INIT_IAP,
        READY,
        BUY,
        EXIT,

        NUM,
    }

    protected CsyShopState[] m_stateArray;
    protected CsyShopState m_stateCurrent;

    /// <summary>
    /// PlayerPrefs keys for the saved credentials that the LOGIN state sends.
    /// </summary>
    static string PREFS_USER_ID = "USER_ID";
    static string PREFS_PASSWORD = "PASSWORD";

    public Text Console { get { return m_console; } }

    public void Start()
    {
        m_listButtonProduct = new List<Button>();
        m_listButtonPurchased = new List<Button>();

        InitStates();

        BelvevexIAP.SetBillingSupportedCallback(OnBillingSupportedEvent);
        BelvevexIAP.SetBillingNotSupportedCallback(OnBillingNotSupportedEvent);
        BelvevexIAP.SetRequestProductsListCallback(OnRequestProductsList);
        BelvevexIAP.SetQueryInventoryCallback(OnQueryInventoryEvent);
        BelvevexIAP.SetPurchaseSuccessCallback(OnPurchaseSuccess);
        BelvevexIAP.SetPurchaseFailCallback(OnPurchaseFail);
        BelvevexIAP.SetConsumeSuccessCallback(OnConsumeSuccess);

        // INIT_IAP is entered only after every callback is registered, so billing replies reach a
        // state.
        SwitchState ( eState.INIT_IAP );
    }

    public void Update()
    {
        // Null until the first successful switch.
        if ( m_stateCurrent != null ){
            m_stateCurrent.Run();
        }
        DebugInput();
    }

    /// <summary>
    /// Pressing again while PROD_REQ is current does nothing, because SwitchState ignores the state
    /// that is already current.
    /// </summary>
    public void OnButtonClickRequestProd()
    {
        SwitchState( eState.PROD_REQ );
    }

    public void OnButtonProductBuyClick( string id )
    {
        Debug.Log( "Buy : " + id );
        // READY is the only state that overrides BuyProduct. Clicks in any other state reach the
        // empty base method, so a second buy made while in BUY is ignored.
        CurrentState.BuyProduct( id );
    }

    public void OnButtonFinishClick( string id )
    {
        Debug.Log( "Finish : " + id );
        // id is the transaction identifier shown on the purchased button.
        BelvevexIAP.FinishTransaction( id );
    }

    protected CsyShopState CurrentState
    {
        get { return m_stateCurrent; }
    }

    /// <summary>
    /// These handlers pass billing events to whichever state is current, so one event can lead to
    /// different actions depending on the state.
    /// </summary>
    public virtual void OnBillingSupportedEvent()
    {
        m_stateCurrent.OnBillingSupportedEvent();
    }
    public virtual void OnBillingNotSupportedEvent( string error )
    {
        m_stateCurrent.OnBillingNotSupportedEvent( error );
    }
    public virtual void OnRequestProductsList( BelvevexIAP.ProductList prod )
    {
        m_stateCurrent.OnRequestProductsList( prod );
    }

    /// <summary>
    /// The shop handles this event itself: it destroys and removes the first button until the list
    /// is empty, then adds one button per transaction identifier.
    /// </summary>
    public virtual void OnQueryInventoryEvent( List<BelvevexTransaction> listTransaction )
    {
        Debug.Log("CsyShopTest: OnQueryInventoryEvent");
        while ( m_listButtonPurchased.Count > 0 )
        {
            Button b = m_listButtonPurchased[0] as Button;
            Destroy(b.gameObject);
            m_listButtonPurchased.Remove( b );
        }
        foreach ( BelvevexTransaction p in listTransaction )
        {
            AddPurchased( p.transactionIdentifier );
        }
    }

    public virtual void OnPurchaseSuccess( BelvevexTransaction transaction )
    {
        m_stateCurrent.OnPurchaseSuccess( transaction );
    }

    public virtual void OnPurchaseFail( BelvevexTransaction transaction )
    {
        m_stateCurrent.OnPurchaseFail( transaction );
    }

    public virtual void OnConsumeSuccess( OnePF.Purchase purchase )
    {
        // Re-querying after a consume refreshes the purchased buttons through
        // OnQueryInventoryEvent.
        BelvevexIAP.QueryInventory( null );
    }

    public virtual void OnConsumeFail( string message )
    {
    }

    /// <summary>
    /// The label joins id, desc and price with spaces after "Buy : ", and the click handler
    /// captures id so the button buys that SKU.
    /// </summary>
    protected void AddProduct( string id, string desc, string price )
    {
        Button go = Instantiate( m_buttonPrefab ) as Button;
        go.transform.SetParent( m_panelProducts.transform );

        go.GetComponentInChildren<Text>().text = "Buy : " + id + " " + desc + " " + price;
        go.onClick.AddListener(() => OnButtonProductBuyClick(id));

        m_listButtonProduct.Add( go );
    }
    protected void AddPurchased( string id )
    {
        Button go = Instantiate( m_buttonPrefab ) as Button;
        go.transform.SetParent( m_panelPurchased.transform );

        go.GetComponentInChildren<Text>().text = id;
        go.onClick.AddListener(() => OnButtonFinishClick(id));

        m_listButtonPurchased.Add( go );
    }


    /// <summary>
    /// Null and the current state are ignored, so Start runs only on a real change; for example,
    /// switching from READY to READY does not rerun READY's Start.
    /// </summary>
    protected void SwitchState( CsyShopState state )
    {
        if ( m_stateCurrent == state || state == null )
            return;

        m_stateCurrent = state;
        m_stateCurrent.Start();
    }

    protected void SwitchState( eState state )
    {
        // Empty slots are logged and skipped, leaving the current state in place.
        CsyShopState nextState = GetState ( state );
        if (nextState != null) {
            Debug.Log ( "Switch state : " + state );
            SwitchState( GetState( state ) );
        } else {
            Debug.Log ( "State not found : " + state );
        }
    }

    protected CsyShopState GetState ( eState state )
    {
        // The enum is cast straight to an index; for example, READY is 4.
        return m_stateArray[ (int)state ];
    }

    protected void InitStates ()
    {
        m_stateArray = new CsyShopState[ (int)eState.NUM ];
        m_stateArray[ (int)eState.LOGIN ] = new CsyShopStateLogin( this );
        m_stateArray[ (int)eState.PROD_REQ ] = new CsyShopStateProdInit( this );
        m_stateArray[ (int)eState.INIT_IAP ] = new CsyShopStateInitIAP( this );
        m_stateArray[ (int)eState.READY ] = new CsyShopStateReady( this );
        m_stateArray[ (int)eState.BUY ] = new CsyShopStateBuy( this );
    }

    /// <summary>
    /// Keyboard shortcuts that add test buttons without billing: A adds a product and S adds a
    /// purchased entry labelled TEST.
    /// </summary>
    protected void DebugInput ()
    {
        if ( Input.GetKeyDown ( KeyCode.A ) ) {
            AddProduct( "com.elvilor.koban_1", "test", "100yen");
        }
        if ( Input.GetKeyDown ( KeyCode.S ) ) {
            AddPurchased( "TEST" );
        }
    }

    /// <summary>
    /// Base state whose virtual handlers are all empty, so a subclass overrides only the events it
    /// reacts to and every other event is dropped while it is current. The shop never forwards
    /// inventory results to states.
    /// </summary>
    protected abstract class CsyShopState {

        public CsyShopState ( CsyShopTest shop ){
            Shop = shop;
        }
        public CsyShopTest Shop { get; set; }

        public virtual void Start(){}
        public virtual void Run(){}

        public virtual void BuyProduct ( string sku ){}

        public virtual void OnBillingSupportedEvent(){}
        public virtual void OnBillingNotSupportedEvent( string error ){}
        public virtual void OnRequestProductsList( BelvevexIAP.ProductList prod ){}
        public virtual void OnQueryInventoryEvent( List<OnePF.Purchase> purchase ){}
        public virtual void OnPurchaseSuccess( BelvevexTransaction transaction ){}
        public virtual void OnPurchaseFail( BelvevexTransaction transaction ){}
        public virtual void OnConsumeSuccess( OnePF.Purchase purchase ){}
        public virtual void OnConsumeFail( string message ){}
    }

    protected class CsyShopStateLogin : CsyShopState {

        public CsyShopStateLogin ( CsyShopTest shop ) : base( shop ){
        }

        public override void Start(){
            LoginResponse();
        }

        /// <summary>
        /// Sends the user id and password saved in PlayerPrefs, together with the app version. A
        /// response object shows m_buttonRequest, which lets the user start PROD_REQ; failures and
        /// timeouts are only logged.
        /// </summary>
        protected void LoginResponse(){
            LorvariaLoginClient loginClient = new LorvariaLoginClient( Shop );

            loginClient.RequestLogin( 
                PlayerPrefs.GetInt( CsyShopTest.PREFS_USER_ID ), 
                PlayerPrefs.GetString( CsyShopTest.PREFS_PASSWORD ),
                LorvariaHttp.GetAppVersion(),
                "0",
                string.Empty
            );
            // These callbacks are assigned after RequestLogin is called, so they take effect only
            // for results reported after that call returns.
            loginClient.OnLoginDone = 
                ( qualanex.response.WWWResponse<qualanex.response.LoginResponse> response ) => {
                if ( response.resObject != null ) {
                    Debug.Log ( "Response Success" );
                    Shop.m_buttonRequest.gameObject.SetActive ( true );
                } else {
                    Debug.Log ( "Response Fail" );
                }
            };
            loginClient.OnFail = ( WWW www ) => { Debug.Log ( "Response Fail Message = " + www.error ); };
            loginClient.OnDisposed = () => { Debug.Log ( "Time out." ); };
        }
    }

    /// <summary>
    /// Asks the server for the purchase list, then polls GetResponseResult every frame. -1 means
    /// still waiting, 1 moves to INIT_IAP, and any other value stops polling while staying in this
    /// state.
    /// </summary>
    protected class CsyShopStateProdInit : CsyShopState {

        protected bool m_waitResp;

        public CsyShopStateProdInit ( CsyShopTest shop ) : base( shop ){
        }

        public override void Start(){
            Debug.Log ( "Request Products " );
            Shop.m_serverConnect.ShopPurchaseListResponse();
            // Set after the request is sent, so polling begins on the next Run.
            m_waitResp = true;
        }

        public override void Run(){
            if ( m_waitResp ) {
                int result = Shop.m_serverConnect.GetResponseResult();
                if ( result != -1 ){
                    if ( result == 1 ) {
                        Shop.SwitchState ( eState.INIT_IAP );
                    }
                    // Cleared for both outcomes. After a result other than 1, a new request needs
                    // this state to be entered from another state.
                    m_waitResp = false;
                }
            }
        }
    }

    protected class CsyShopStateInitIAP : CsyShopState {

        public CsyShopStateInitIAP ( CsyShopTest shop ) : base( shop ){
        }

        public override void Start(){
            InitIAP();
        }

        public override void Run(){
            base.Run ();
        }

        protected void InitIAP(){
            Shop.m_listPurchase = TortezaMenuData.GetShopPurchaseList();
            string[] skus = null;
            // A null list falls back to m_defaultSkus. Otherwise two purchases, for example, give
            // a two-element array of their productIds in list order.
            if ( Shop.m_listPurchase == null ){
                skus = Shop.m_defaultSkus;
            } else {
                skus = new string[ Shop.m_listPurchase.Count ];
                for ( int i = 0; i < Shop.m_listPurchase.Count; i++ ){
                    skus[i] = Shop.m_listPurchase[i].productId;
                }
            }
            Shop.Console.text = "Init IAP with skus: \n";
            foreach ( string sku in skus ){
                Shop.Console.text += ( sku + "\n");
            }
            // The supported or not-supported reply arrives later through the callbacks registered
            // in Start.
            BelvevexIAP.InitializeWithIds( skus );
        }

        public override void OnBillingSupportedEvent(){
            base.OnBillingSupportedEvent ();

            // Products and inventory are requested only after billing reports that it is
            // supported.
            BelvevexIAP.RequestProducts();
            BelvevexIAP.QueryInventory( null );
        }
        public override void OnBillingNotSupportedEvent( string error ){
            base.OnBillingNotSupportedEvent ( error );
        }
        public override void OnRequestProductsList( BelvevexIAP.ProductList prod ){
            base.OnRequestProductsList( prod );

            // Buttons are rebuilt before moving to READY, so buy clicks there have products to
            // target.
            InitButtons ();

            Shop.SwitchState ( eState.READY );
        }

        /// <summary>
        /// Product buttons come from a fixed test SKU plus m_defaultSkus, not from the prod list.
        /// Old buttons are destroyed first so that repeated runs do not duplicate them.
        /// </summary>
        protected void InitButtons(){
            Debug.Log ( "Init Buttons" );
            foreach ( Button b in Shop.m_listButtonProduct ) {
                Destroy ( b.gameObject );
            }
            Shop.m_listButtonProduct.Clear ();

            Shop.AddProduct ( "android.test.purchased", "", "" );
            for ( int i = 0; i < Shop.m_defaultSkus.Length; i++ ){
                Shop.AddProduct ( Shop.m_defaultSkus[i], "", "" );
            }
        }
    }

    protected class CsyShopStateReady : CsyShopState {

        public CsyShopStateReady ( CsyShopTest shop ) : base( shop ){
        }

        public override void BuyProduct ( string sku ){
            base.BuyProduct ( sku );
            BelvevexIAP.BuyProduct( sku, null, null );

            // Switching to BUY makes BUY the receiver of the purchase result callbacks.
            Shop.SwitchState ( eState.BUY );
        }
    }

    protected class CsyShopStateBuy : CsyShopState {

        protected string m_productId;

        public CsyShopStateBuy ( CsyShopTest shop ) : base( shop ){
        }

        public override void Start (){
        }

        /// <summary>
        /// A success adds a button for the transaction identifier. Both outcomes return to READY so
        /// another buy can start.
        /// </summary>
        public override void OnPurchaseSuccess ( BelvevexTransaction transaction ){
            base.OnPurchaseSuccess ( transaction );

            Shop.AddPurchased ( transaction.transactionIdentifier );
            Shop.SwitchState ( eState.READY );
        }

        public override void OnPurchaseFail ( BelvevexTransaction transaction ){
            base.OnPurchaseFail ( transaction );

            Shop.SwitchState ( eState.READY );
        }
    }
}
