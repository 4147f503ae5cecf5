/// <summary>
/// Song-select callbacks for song, difficulty and mode buttons, each passed an id.
/// </summary>
public interface IsyGUISongSelectListener {
    void OnButtonSongClick(int id);
    void OnButtonDiffClick(int id);
    void OnToggleModeClick(int id);
}
