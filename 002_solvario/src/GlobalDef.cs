/// <summary>
/// Shared definitions.
/// </summary>
public class GlobalDef
{
	/// <summary>
	/// Game numbers, the index of each game's label in TortezaFlowLive.m_game_str_tbl (unused
	/// numbers have no label).
	/// </summary>
	public enum GameNo
	{
		MAIN = 1,
		PERFECT = 2,
		BINGO = 4,
		COOP = 5,
		CHALLENGE = 6,
		SCORE_RANKING = 8,
		EVENT_TOUR = 11,
		EVENT_FESTIVAL = 12,
	}
}
