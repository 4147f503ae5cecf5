/// <summary>
/// Callback that receives the loadable object once its load is done.
/// </summary>
public interface ImtLoadListener {
    void OnLoadDone(ImtLoadable loadable);
}
