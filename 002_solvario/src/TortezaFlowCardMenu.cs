/// <summary>
/// Card menu constants.
/// </summary>
public class TortezaFlowCardMenu
{
	/// <summary>
	/// Card ids kept in the card sprite buffer (SetNotRemoveId): the six cards the tutorial may
	/// hand out, the same ids 133 to 138 that UserConf, SetupInit and dtFlowManager keep.
	/// </summary>
	public enum eNotRemoveCardId
	{
		user_card_get1 = 133,
		user_card_get2,
		user_card_get3,
		user_card_get4,
		user_card_get5,
		user_card_get6,
	}
}
