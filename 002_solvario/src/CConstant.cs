/// <summary>
/// 共通定数. The PlayerPrefs keys of the stored account (TortezaServerConnect logs in with them).
/// </summary>
public static class CConstant {
	public const string	PARAM_USER_ID	= "USER_ID";		// ユーザーID
	public const string	PARAM_PASSWORD	= "PASSWORD";		// パスワード
	public const int	C_USER_ID_NEW	= 0;				// 未登録 (PlayerPrefs.GetInt gives 0 for a missing key)
}
