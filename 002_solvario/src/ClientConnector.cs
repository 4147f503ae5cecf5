/// <summary>
/// 通信結果の定義. TortezaServerConnect.GetResponseResult()の戻り値(0:失敗, 1:成功)と同じ値.
/// </summary>
public class ClientConnector {
	public enum eResponseResult {
		false_end = 0,
		true_end = 1,
	}
}
