/// <summary>
/// Music selection constants: the MusicItem type and musicType values a chart is looked up by
/// (the same numbers TortezaFlowLive.Init puts in its change tables).
/// </summary>
public class TortezaMusicManualSelectPanel
{
	// MusicItem.type (game mode 0 -> Twister, 1 -> Rhythm40)
	public enum eGameType
	{
		Rhythm40 = 0,
		Twister = 1,
	}

	// MusicItem.musicType (length 0 -> Small, 1 -> Full)
	public enum eMusicLen
	{
		Full = 0,
		Small = 1,
	}
}
