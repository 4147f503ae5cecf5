/// <summary>
/// Request codes passed to TortezaServerConnect.
/// </summary>
public class TortezaConnectManager {
	/// <summary>
	/// The type argument of TortezaServerConnect.ShopResponse(int): 0 box (card) size, 1 friend
	/// size, 2 stamina (CP). Passed as is, so these are int constants.
	/// </summary>
	public static class eShopResposeMode {
		public const int card = 0;
		public const int friend = 1;
		public const int stamina = 2;
	}
}
