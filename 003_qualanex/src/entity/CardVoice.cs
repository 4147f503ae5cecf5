/*
 * Holds one line of card dialogue text with its order, a normal or reward type, and a master
 * resource id.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class CardVoice
	{
		public const int TYPE_NORMAL = 0;
		public const int TYPE_REWARD = 1;

		public int id;
		public int cardId;
		public int orderNo;
		public int type;
		public string serif;
		public int masterResourceId;

	}
}
