/*
 * Wraps the shop endpoints: purchase history, item list, buying by shop id and three gold-spending
 * actions. All three gold actions post to the same useGold endpoint and differ by which flag field
 * is set to "true". Every reply is parsed as WWWResponse<ShopResponse> and passed to OnShopDone
 * when a callback is set.
 */
using UnityEngine;
using qualanex.response;

public class LorvariaShopClient : LorvariaWWWClient {
    public delegate void ShopFinishedDelegate( WWWResponse<ShopResponse> response );

    ShopFinishedDelegate mOnShopDone = null;

    /**
	 * コールバック
	 */
    public ShopFinishedDelegate OnShopDone {
        set { mOnShopDone = value; }
    }

    public LorvariaShopClient(MonoBehaviour monoBehaviour): base( monoBehaviour )
    {
        OnDone = delegate ( WWW www ) 
        {
            // The callback is read when the response arrives; with none set, the response is not
            // parsed.
            if ( mOnShopDone != null ) 
            {
                WWWResponse<ShopResponse> wwwResponse = util.HttpJson.getDataAll<ShopResponse>(www);
                mOnShopDone( wwwResponse );
            }
        };
    }

    /**
	 * Shop::購入管理
	 */
    public void RequestPurchaseList(){
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_SHOP_PURCHASE_LIST;
        
        Request();
    }

    /**
	 * Shop::商品リスト
	 */
    public void RequestList(){
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_SHOP_LIST;
        
        Request();
    }

    /**
	 * Shop::カード所持枠拡大
	 */
    public void RequestMaxCard( int maxCard )
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_SHOP_USEGOLD;
        
        // Each useGold request sends exactly one of cardSize, friendSize or cp as the literal
        // string "true", plus its own amount field where one exists.
        AddField("cardSize", "true");
        AddField("maxCard", maxCard );

        Request();
    }
    
    /**
	 * Shop::フレンド数追加
	 */
    public void RequestAddFriendSize( int addFriendSize )
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_SHOP_USEGOLD;
        
        AddField("friendSize", "true");
        // Uses the same endpoint as RequestMaxCard; only the flag and amount field names differ.
        AddField("addFriendSize", addFriendSize );
        
        Request();
    }

    /**
	 * Shop::CP交換
	 */
    public void RequestCP()
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_SHOP_USEGOLD;
        
        // Sends only the flag, with no amount field.
        AddField("cp", "true");

        Request();
    }

    /**
	 * Shop::商品ID、ゴールド利用 
	 */
    public void RequestBuy(int shopId, int costGold)
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_SHOP_BUY;
        
        AddField("shopId", shopId);
        // The gold cost is sent by the client alongside the shop id, as two int fields.
        AddField("costGold", costGold);

        Request();
    }
}
