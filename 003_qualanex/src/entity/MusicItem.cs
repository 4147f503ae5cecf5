/*
 * Serializable record describing one playable chart of a song: its type, long or short music type
 * and difficulty codes, plus its cost, note counts and score thresholds.
 */
namespace qualanex.entity
{
	[System.Serializable]
	public class MusicItem
	{
		/// <summary>
		/// The class never references these constants, so each int field can hold any value. Every
		/// code group restarts at zero.
		/// </summary>
		public const int TYPE_RHYTHM = 0;
		public const int TYPE_LIVE = 1;
		public const int TYPE_AUDIENCE = 2;
		public const int MUSIC_TYPE_LONG = 0;
		public const int MUSIC_TYPE_SHORT = 1;
		public const int DEFICULTY_BEGINNER = 0;
		public const int DEFICULTY_NORMAL = 1;
		public const int DEFICULTY_HARD = 2;
		public const int DEFICULTY_PRO = 3;
		public const int DEFICULTY_MASTAR = 4;
		public const int DEFICULTY_MANIA = 5;
		public const int DEFICULTY_DERA = 6;
		public const int DEFICULTY_DORA = 7;
		public int id;
		public int orderNo;
		public int musicId;
		public int type;
		public int musicType;
		public int defficulty;
		public int displayDefficulty;
		public int cpCost;
		public long nota;
		public long shortNota;
		public long excScore;
		public long sScore;
		public long aScore;
		public long bScore;
		public int borderScore;
		public double value1;
	}
}
