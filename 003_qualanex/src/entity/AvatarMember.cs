/*
 * Plain data for one avatar member: name, reading, summary, sort order, birthday, color name,
 * favorite music and an enabled flag.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class AvatarMember
	{
		public int id;
		public string name;
		public string furigana;
		public string summary;
		public int orderNo;
		public System.DateTime birthday;
		public string colorName;
		public string favoriteMusic;
		public bool enabled;

	}
}
