/*
 * Holds one line of a bingo board with its rewards, priority and display flag. The line type codes
 * run from 1 to 12, the same count and numbering as Bingo's line arrays. A new instance has
 * bingoLineType 0, which matches no code.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class BingoLine
	{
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

		public System.Collections.Generic.List<Reward> rewardList;
		public int id;
		public int bingoId;
		public int bingoLineType;
		public int priority;
		public bool display;
	}
}
