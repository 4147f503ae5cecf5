/// <summary>
/// Receives note events: a hit together with its pad, a miss, a miss-hit, release, start, drag
/// start and stop, silent hit and release, slides, and presses that hit no note.
/// </summary>
public interface ImtNoteEventListener {
    void OnNoteHit(solvario.CsyNote data, int pad);
    void OnNoteMiss(solvario.CsyNote data);
    void OnNoteMissHit(solvario.CsyNote data);
    void OnNoteRelease(solvario.CsyNote data);
    void OnNoteStart(solvario.CsyNote data);
    void OnNoteDragStart(solvario.CsyNote note);
    void OnNoteDragStop(solvario.CsyNote note);
    void OnSlide();
    void OnNoteSilentHit(solvario.CsyNote note);
    void OnNoteSilentRelease(solvario.CsyNote note);
    void OnPressNoHit();
}
