/*
 * Enum values are positional, so inserting a name shifts every later one's number.
 */
namespace elreria
{
	//文言テーブルに並んでいる番号
	public enum eTextTblYm
	{
		eve_error_dialog_go_home = 0,
		eve_error_dialog_eventEnd_go_home,
		ranking_eve_error_go_eveTop,
		ranking_eve_error_dialog01,
		ranking_eve_error_dialog02,
		ranking_eve_error_dialog03,
		eve_challenge_retire
	};
}
