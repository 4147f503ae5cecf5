/// <summary>
/// Results of TortezaServerConnect.GetResponseResult (-1 while the request is running, 0 on
/// failure, 1 on success); only the failure value is named by its callers.
/// </summary>
public class PelsanexCommect
{
	public enum eCommectResult
	{
		eErr = 0,	// 通信失敗
	};
}
