/*
 * Holds one card level's hp, attack, appeal, next experience and sell points, with an effect
 * target given by element and rarity codes.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class CardLv
	{
		public const int ELEMENT_MISOKATSU = 0;
		public const int ELEMENT_TEBASAKI = 1;
		public const int ELEMENT_EBIFURAI = 2;
		/// <summary>
		/// The values 99 and 100 lie outside the element codes 0 to 2, so they can't collide with a
		/// real element.
		/// </summary>
		public const int ELEMENT_ALL = 99;
		public const int ELEMENT_NOT_SUBJECT = 100;
		public const int RARE_0 = 0;
		public const int RARE_1 = 1;
		public const int RARE_2 = 2;
		public const int RARE_3 = 3;
		public const int RARE_4 = 4;
		public const int RARE_5 = 5;
		public const int RARE_6 = 6;
		public const int RARE_7 = 7;
		public const int RARE_8 = 8;
		public const int RARE_9 = 9;
		public const int RARE_10 = 10;
		/// <summary>
		/// Rarity codes 0 to 10 equal the rarity itself; 99 and 100 mirror ELEMENT_ALL and
		/// ELEMENT_NOT_SUBJECT.
		/// </summary>
		public const int RARE_ALL = 99;
		public const int RARE_NOT_SUBJECT = 100;

		public int id;
		public int cardId;
		public int lv;
		public int hp;
		public int attack;
		public int appeal;
		public int nextEx;
		public double value1;
		public int effectElement;
		public int effectRare;
		public int sellPoint;

	}
}
