/*
 * Draws an immediate-mode test panel with Unity's GUILayout that drives BelvevexIAP: it can
 * initialize the store, start purchases of fixed product ids and unload the service. The purchase
 * buttons appear only while BelvevexIAP.IsIAPSupported returns true, while Initialize and End
 * Service are always drawn.
 */
using UnityEngine;

public class StoreDemoGUI : MonoBehaviour
{
    string[] skus = new string[] { "android.test.purchased", "com.example.game.diamond_200" };


    protected static float buttonHeight = 200f;
    public void Awake()
    {
        // Integer division happens before conversion to float, so a 1930-pixel screen gives 96,
        // not 96.5; this replaces the 200 default.
        buttonHeight = Screen.height / 20;
    }

    public void OnGUI()
    {
        // The area starts one eighth of the width from the left and one tenth of the height from
        // the top and is three quarters wide; for example, on a 1080-wide screen it starts at x
        // 135 and spans 810.
        GUILayout.BeginArea( new Rect(Screen.width / 8, Screen.height / 10, Screen.width * 3 / 4, Screen.height ) );

        if( GUILayout.Button("Initialize", GUILayout.Height( buttonHeight ) ) )
        {
            BelvevexIAP.Initialize();
        }

        if( BelvevexIAP.IsIAPSupported() )
        {
            if( GUILayout.Button( "Query Inventory", GUILayout.Height( buttonHeight ) ) )
            {
            }

            if( GUILayout.Button("Are subscriptions supported?", GUILayout.Height( buttonHeight ) ) )
            {
                Debug.Log( "subscriptions supported: " + BelvevexIAP.IsIAPSupported() );
            }

            if (GUILayout.Button("Test Purchase with Test Product", GUILayout.Height( buttonHeight ) ) )
            {
                // The test purchase is issued only on Android.
                if ( Application.platform == RuntimePlatform.Android )
                    BelvevexIAP.BuyProduct("android.test.purchased");
                else if ( Application.platform == RuntimePlatform.IPhonePlayer )
                {
                }
            }

            if (GUILayout.Button("Consume Test Purchase", GUILayout.Height( buttonHeight ) ) )
            {
                if ( Application.platform == RuntimePlatform.Android )
                {
                }
                else if ( Application.platform == RuntimePlatform.IPhonePlayer )
                {
                }
            }

            if (GUILayout.Button("Test Unavailable Item", GUILayout.Height( buttonHeight ) ) )
            {
                if ( Application.platform == RuntimePlatform.Android )
                    BelvevexIAP.BuyProduct("android.test.item_unavailable");
                else if ( Application.platform == RuntimePlatform.IPhonePlayer )
                {
                }
            }

            if (GUILayout.Button("Purchase Real Product", GUILayout.Height( buttonHeight ) ) )
            {
                // Buys the second entry of skus through the same BelvevexIAP.BuyProduct path,
                // which initializes on demand.
                BelvevexIAP.BuyProduct( skus[ 1 ] );
            }

            if (GUILayout.Button("Purchase Real Subscription", GUILayout.Height( buttonHeight ) ) )
            {
            }

            if (GUILayout.Button("Consume Real Purchase", GUILayout.Height( buttonHeight ) ) )
            {
            }
        }

        if (GUILayout.Button("End Service", GUILayout.Height( buttonHeight ) ) )
        {
            // Unload clears every callback and the initialized flag, so Initialize must be pressed
            // again before further purchases.
            BelvevexIAP.Unload();
        }

        GUILayout.EndArea();
    }

}
