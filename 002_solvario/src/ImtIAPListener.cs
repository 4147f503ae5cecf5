/// <summary>
/// Callbacks for purchase success, failure and restore, and for the product list, each passed a
/// string.
/// </summary>
public interface ImtIAPListener {
    void OnPurchaseSuccess(string receipt);
    void OnPurchaseFailed(string transaction);
    void OnPurchaseRestored(string transaction);
    void OnRequestProducts(string products);
}
