namespace qualanex.entity
{
	/// <summary>
	/// ミッション難易度
	/// </summary>
	public class UserMissionDifficulty
	{

		public long id;
		
		/// <summary>
		/// UserID
		/// </summary>
		public long userId;
		
		/// <summary>
		/// UserMissionID
		/// </summary>
		public long userMissionId;
		/// <summary>
		/// Counts for one difficulty of one UserMission, linked by userMissionId. These rows fill
		/// UserMission.userMissionDifficultyList.
		/// </summary>
		public int missionDifficultyId;

		/// <summary>
		/// プレイ回数
		/// </summary>
		public int playCount;

		/// <summary>
		/// クリア回数
		/// </summary>
		public int clearCount;
	}
}
