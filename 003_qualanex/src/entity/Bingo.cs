/*
 * Describes one bingo board with its lines, completion rewards and display settings, and numbers
 * the cells 1 to 25 row by row on a 5 by 5 grid.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class Bingo
	{
		/// <summary>
		/// The twelve line arrays are five rows (arrays 1 to 5), five columns (arrays 7 to 11) and
		/// two diagonals (arrays 6 and 12), so 5 + 5 + 2 = 12.
		/// </summary>
		public const int BINGO_LINE_COUNT = 12;
		public static int[] BINGO_LINE_ARRAY_1 = new int[] {1, 2, 3, 4, 5};
		public static int[] BINGO_LINE_ARRAY_2 = new int[] {6, 7, 8, 9, 10};
		public static int[] BINGO_LINE_ARRAY_3 = new int[] {11, 12, 13, 14, 15};
		public static int[] BINGO_LINE_ARRAY_4 = new int[] {16, 17, 18, 19, 20};
		public static int[] BINGO_LINE_ARRAY_5 = new int[] {21, 22, 23, 24, 25};
		public static int[] BINGO_LINE_ARRAY_6 = new int[] {1, 7, 13, 19, 25};
		public static int[] BINGO_LINE_ARRAY_7 = new int[] {1, 6, 11, 16, 21};
		public static int[] BINGO_LINE_ARRAY_8 = new int[] {2, 7, 12, 17, 22};
		public static int[] BINGO_LINE_ARRAY_9 = new int[] {3, 8, 13, 18, 23};
		public static int[] BINGO_LINE_ARRAY_10 = new int[] {4, 9, 14, 19, 24};
		public static int[] BINGO_LINE_ARRAY_11 = new int[] {5, 10, 15, 20, 25};
		/// <summary>
		/// Runs from the top-right cell 5 to the bottom-left cell 21 in steps of 4.
		/// </summary>
		public static int[] BINGO_LINE_ARRAY_12 = new int[] {5, 9, 13, 17, 21};
		/// <summary>
		/// Cell 13 is the centre and lies on four lines: row array 3, column array 9 and both
		/// diagonal arrays.
		/// </summary>
		public const int BINGO_FREE_POS = 13;

		public System.Collections.Generic.List<BingoLine> bingoLineList;
		public System.Collections.Generic.List<Reward> bingoCompRewardList;
		public int id;
		public int areaId;
		public int no;
		public int clearBingoiCount;
		public bool onlyOnce;
		public bool display;
		public int displayOpenAreaId;
		public int color;
		public string displayOption1;
		public string displayOption2;

	}
}
