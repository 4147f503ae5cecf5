/*
 * Holds one level band, given by minLv and maxLv, with its nextEx value and a memo.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class AvatarMemberLv
	{
		public int id;
		public int minLv;
		public int maxLv;
		public int nextEx;
		public string memo;
	}
}
