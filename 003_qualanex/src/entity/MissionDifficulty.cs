/*
 * Sets a mission's play type, long or short music type, difficulty and miss damage.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class MissionDifficulty
	{
		/// <summary>
		/// TYPE_RHYTHM and TYPE_LIVE match Achievement's values, and TYPE_AUDIENCE adds 2.
		/// </summary>
		public const int TYPE_RHYTHM = 0;
		public const int TYPE_LIVE = 1;
		public const int TYPE_AUDIENCE = 2;
		public const int MUSIC_TYPE_LONG = 0;
		public const int MUSIC_TYPE_SHORT = 1;
		/// <summary>
		/// Same difficulty codes, 0 to 7, as Achievement.
		/// </summary>
		public const int DEFICULTY_BEGINNER = 0;
		public const int DEFICULTY_NORMAL = 1;
		public const int DEFICULTY_HARD = 2;
		public const int DEFICULTY_PRO = 3;
		public const int DEFICULTY_MASTAR = 4;
		public const int DEFICULTY_MANIA = 5;
		public const int DEFICULTY_DERA = 6;
		public const int DEFICULTY_DORA = 7;

		public int id;
		public int missionId;
		public int orderNo;
		public int type;
		public int musicType;
		public int defficulty;
		public int missDamage;

	}
}
