using UnityEngine;
using System.Runtime.InteropServices;

public class BelvevexAppStore {

#if UNITY_IPHONE
    // Downloadable content functions
    [DllImport("__Internal")]
    private static extern void IOS_InitWithProductIdentifiers( string[] identifiers , int count );

    [DllImport("__Internal")]
    private static extern void IOS_RequestProducts();

    // StoreKit functions
    [DllImport("__Internal")]
    private static extern void IOS_BuyProduct(string product);

    [DllImport("__Internal")]
    private static extern void IOS_FinishTransaction(string transactionId);

    [DllImport("__Internal")]
    private static extern void IOS_RestoreCompletedTransactions();

    [DllImport("__Internal")]
    private static extern void IOS_Unload();
#endif

    public static bool IsIAPSupported()
    {
#if UNITY_IPHONE
        return true;
#elif UNITY_ANDROID
        return true;
#else
        return true;
#endif
    }

    public static void InitWithProductId( string[] productId )
    {
#if UNITY_IPHONE
        IOS_InitWithProductIdentifiers( productId , productId.Length );
#endif
    }

    public static void RequestProductList()
    {
#if UNITY_IPHONE
        IOS_RequestProducts();
#endif
    }

    public static void BuyProduct( string product )
    {
#if UNITY_IPHONE
        IOS_BuyProduct( product );
#endif
    }

    public static void FinishTransaction( string transactionId )
    {
#if UNITY_IPHONE
        IOS_FinishTransaction( transactionId );
#endif
    }

    public static void RestoreCompletedTransactions()
    {
#if UNITY_IPHONE
        IOS_RestoreCompletedTransactions();
#endif
    }

    public static void Unload()
    {
#if UNITY_IPHONE
        IOS_Unload();
#endif
    }
}
