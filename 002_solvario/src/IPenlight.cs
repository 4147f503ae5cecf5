/// <summary>
/// Contract for a penlight object that responds to tap and release.
/// </summary>
public interface IPenlight {
    void Tap();
    void Release();
}
