/*
 * Describes one card with its level rows, get-over level rows, member links and skill, plus
 * element codes 0 to 2 and type codes 0 to 3. The three lists and skill are null until assigned.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class Card
	{
		/// <summary>
		/// These values equal the first three ELEMENT codes in CardLv.
		/// </summary>
		public const int ELEMENT_MISOKATSU = 0;
		public const int ELEMENT_TEBASAKI = 1;
		public const int ELEMENT_EBIFURAI = 2;
		public const int TYPE_NORMAL = 0;
		public const int TYPE_SKILL_UP = 1;
		public const int TYPE_GET_OVER = 2;
		public const int TYPE_POINT = 3;

		public System.Collections.Generic.List<CardLv> cardLvList;
		public System.Collections.Generic.List<CardGetOverLv> cardGetOverLvList;
		public System.Collections.Generic.List<CardAvatarMember> cardAvatarMemberList;
		public Skill skill;
		public int id;
		public string name;
		public int rare;
		public int element;
		public int type;
		public int livePlaceId;
		public int skillId;
		public string skillName;
		public string profile;
		public bool allowPlay;
		public bool deck;
		public int sellItemId;
		public int sellItemNumber;
		public int atlasNo;
		public int orderNo;

	}
}
