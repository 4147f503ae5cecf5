/*
 * Per-user state of one bingo line in an area: its line type, and flags for reached, cleared and
 * reward collected.
 */
namespace qualanex.entity
{
	/// <summary>
	/// ビンゴ情報
	/// </summary>
	public class UserBingoLine
	{
		/// <summary>
		/// Line types run from 1 to 12 and there is no zero code, so a default-initialized
		/// bingoLineType of 0 matches none of them.
		/// </summary>
		public const int BINGO_LINE_TYPE_1 = 1;
		public const int BINGO_LINE_TYPE_2 = 2;
		public const int BINGO_LINE_TYPE_3 = 3;
		public const int BINGO_LINE_TYPE_4 = 4;
		public const int BINGO_LINE_TYPE_5 = 5;
		public const int BINGO_LINE_TYPE_6 = 6;
		public const int BINGO_LINE_TYPE_7 = 7;
		public const int BINGO_LINE_TYPE_8 = 8;
		public const int BINGO_LINE_TYPE_9 = 9;
		public const int BINGO_LINE_TYPE_10 = 10;
		public const int BINGO_LINE_TYPE_11 = 11;
		public const int BINGO_LINE_TYPE_12 = 12;

		public long id;
		public long userId;
		public int areaId;
		public int bingoId;
		public int bingoLineType;
		public bool reach;
		public bool clear;
		public bool clearReward;
	}
}
