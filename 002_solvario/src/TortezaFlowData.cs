/// <summary>
/// フローデータ. The live screen's special entry paths; they lie above the screen's own modes
/// (TortezaFlowLive.eGameMode) so they never match one of those.
/// </summary>
public class TortezaFlowData {
	public enum eGame {
		SaisyuLive = 100,	// 最終ライブ
		Rule,				// 応募ルール
		InfoListLive,		// お知らせ一覧
	}
}
