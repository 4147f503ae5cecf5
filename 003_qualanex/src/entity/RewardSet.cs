namespace qualanex.entity
{
	/// <summary>
	/// ラッキー報酬
	/// </summary>
	[System.Serializable]
	public class RewardSet
	{
		/// <summary>
		/// ラッキー報酬ID
		/// </summary>
		public int id;

		/// <summary>
		/// 条件ID1
		/// </summary>
		public int termsId1;

		/// <summary>
		/// 報酬ID1
		/// </summary>
		public int rewardId1;

		/// <summary>
		/// 確率1
		/// </summary>
		public double rewardPercent1;

		/// <summary>
		/// 条件ID2
		/// </summary>
		public int termsId2;

		/// <summary>
		/// 報酬ID2
		/// </summary>
		public int rewardId2;

		/// <summary>
		/// 確率2
		/// </summary>
		public double rewardPercent2;

		/// <summary>
		/// 条件ID3
		/// </summary>
		public int termsId3;

		/// <summary>
		/// 報酬ID3
		/// </summary>
		public int rewardId3;

		/// <summary>
		/// 確率3
		/// </summary>
		public double rewardPercent3;

		/// <summary>
		/// 条件ID4
		/// </summary>
		public int termsId4;

		/// <summary>
		/// 報酬ID4
		/// </summary>
		public int rewardId4;

		/// <summary>
		/// 確率4
		/// </summary>
		public double rewardPercent4;

		/// <summary>
		/// 条件ID5
		/// </summary>
		public int termsId5;

		/// <summary>
		/// 報酬ID5
		/// </summary>
		public int rewardId5;

		/// <summary>
		/// 確率5
		/// </summary>
		public double rewardPercent5;

		/// <summary>
		/// 条件ID6
		/// </summary>
		public int termsId6;

		/// <summary>
		/// 報酬ID6
		/// </summary>
		public int rewardId6;
		
		/// <summary>
		/// 確率6
		/// </summary>
		public double rewardPercent6;

		/// <summary>
		/// 条件ID7
		/// </summary>
		public int termsId7;

		/// <summary>
		/// 報酬ID7
		/// </summary>
		public int rewardId7;
		
		/// <summary>
		/// 確率7
		/// </summary>
		public double rewardPercent7;

		/// <summary>
		/// 条件ID8
		/// </summary>
		public int termsId8;

		/// <summary>
		/// 報酬ID8
		/// </summary>
		public int rewardId8;
		
		/// <summary>
		/// 確率8
		/// </summary>
		public double rewardPercent8;

		/// <summary>
		/// 条件ID9
		/// </summary>
		public int termsId9;

		/// <summary>
		/// 報酬ID9
		/// </summary>
		public int rewardId9;
		
		/// <summary>
		/// 確率9
		/// </summary>
		public double rewardPercent9;

		/// <summary>
		/// 条件ID10
		/// </summary>
		public int termsId10;

		/// <summary>
		/// 報酬ID10
		/// </summary>
		public int rewardId10;
		
		/// <summary>
		/// 確率10
		/// </summary>
		public double rewardPercent10;

		/// <summary>
		/// 条件ID11
		/// </summary>
		public int termsId11;

		/// <summary>
		/// 報酬ID11
		/// </summary>
		public int rewardId11;
		
		/// <summary>
		/// 確率11
		/// </summary>
		public double rewardPercent11;

		/// <summary>
		/// 条件ID12
		/// </summary>
		public int termsId12;

		/// <summary>
		/// 報酬ID12
		/// </summary>
		public int rewardId12;
		
		/// <summary>
		/// 確率12
		/// </summary>
		public double rewardPercent12;

		/// <summary>
		/// 条件ID13
		/// </summary>
		public int termsId13;

		/// <summary>
		/// 報酬ID13
		/// </summary>
		public int rewardId13;
		
		/// <summary>
		/// 確率13
		/// </summary>
		public double rewardPercent13;
		
		/// <summary>
		/// 条件ID14
		/// </summary>
		public int termsId14;

		/// <summary>
		/// 報酬ID14
		/// </summary>
		public int rewardId14;
		
		/// <summary>
		/// 確率14
		/// </summary>
		public double rewardPercent14;

		/// <summary>
		/// 条件ID15
		/// </summary>
		public int termsId15;

		/// <summary>
		/// 報酬ID15
		/// </summary>
		public int rewardId15;
		
		/// <summary>
		/// 確率15
		/// </summary>
		public double rewardPercent15;

		/// <summary>
		/// 条件ID16
		/// </summary>
		public int termsId16;

		/// <summary>
		/// 報酬ID16
		/// </summary>
		public int rewardId16;
		
		/// <summary>
		/// 確率16
		/// </summary>
		public double rewardPercent16;

		/// <summary>
		/// 条件ID17
		/// </summary>
		public int termsId17;

		/// <summary>
		/// 報酬ID17
		/// </summary>
		public int rewardId17;
		
		/// <summary>
		/// 確率17
		/// </summary>
		public double rewardPercent17;

		/// <summary>
		/// 条件ID18
		/// </summary>
		public int termsId18;

		/// <summary>
		/// 報酬ID18
		/// </summary>
		public int rewardId18;
		
		/// <summary>
		/// 確率18
		/// </summary>
		public double rewardPercent18;

		/// <summary>
		/// 条件ID19
		/// </summary>
		public int termsId19;

		/// <summary>
		/// 報酬ID19
		/// </summary>
		public int rewardId19;
		
		/// <summary>
		/// 確率19
 		/// </summary>
		public double rewardPercent19;

		/// <summary>
		/// 条件ID20
		/// </summary>
		public int termsId20;

		/// <summary>
		/// 報酬ID20
		/// </summary>
		public int rewardId20;
		
		/// <summary>
		/// 確率20
		/// </summary>
		public double rewardPercent20;
	}
}
