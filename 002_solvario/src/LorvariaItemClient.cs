/*
 * Wraps the item endpoints: using an item by its own id or against a movie, listing items with an
 * optional type filter, and getting a total quantity. Each method resets, sets mUrl, adds at most
 * one field and sends. Every reply comes back parsed as WWWResponse<ItemResponse> through the
 * single OnItemDone callback.
 */
using UnityEngine;
using qualanex.response;

public class LorvariaItemClient : LorvariaWWWClient {

    public delegate void ItemFinishedDelegate( WWWResponse<ItemResponse> response );

    ItemFinishedDelegate mOnItemDone = null;

    /**
	 * コールバック
	 */
    public ItemFinishedDelegate OnItemDone
    {
        set { mOnItemDone = value; }
    }

    public LorvariaItemClient(MonoBehaviour monoBehaviour)
        : base(monoBehaviour)
    {
        OnDone = delegate(WWW www)
        {
            if (mOnItemDone != null)
            {
                WWWResponse<ItemResponse> wwwResponse = util.HttpJson.getDataAll<ItemResponse>(www);
                mOnItemDone(wwwResponse);
            }
        };
    }

    /**
	 * Item::アイテム使用
	 */
    public void RequestUseItem(long useUserItemId)
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_ITEM_USE_ITEM;

        AddField("useUserItemId", useUserItemId);

        Request();
    }

    /**
	 * Item::ムービー対象のアイテム使用
	 */
    public void RequestUseItemMovie(long targetUserMovieId)
    {
        Reset();

        // Uses the same endpoint as RequestUseItem. The only difference in the request is the
        // field name, targetUserMovieId instead of useUserItemId.
        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_ITEM_USE_ITEM;

        AddField("targetUserMovieId", targetUserMovieId);

        Request();
    }

    /**
	 * Item::アイテムリスト
	 */
    public void RequestUseItemList(eItemType type = eItemType.NONE)
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_ITEM_USER_ITEM_LIST;

        // NONE means no type field is sent at all, so the list is unfiltered. Any other value is
        // sent as the enum's integer value.
        if (type != eItemType.NONE)
        {
            AddField("type", (int)type);
        }

        Request();
    }

    /**
	 * Item::アイテム総数取得
	 */
    public void RequestTotalItemQuantity( int itemId )
    {
        Reset();

        mUrl = LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_ITEM_TOTAL_ITEM_QUANTITY;

        // The itemId goes out as an int, unlike the long ids used by the use-item calls.
        AddField("itemId", itemId);

        Request();
    }
}
