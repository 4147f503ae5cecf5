/// <summary>
/// A single Call method through which a UI element runs an action.
/// </summary>
public interface ImtUIDelegate {
    void Call();
}
