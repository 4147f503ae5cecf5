/*
 * Holds, for one card and get-over level, a maxLv value and a memo.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class CardGetOverLv
	{
		public int id;
		public int cardId;
		public int getOverLv;
		public int maxLv;
		public string memo;

	}
}
