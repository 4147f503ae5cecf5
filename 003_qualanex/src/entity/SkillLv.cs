namespace qualanex.entity
{
	/// <summary>
	/// スキルレベル
	/// </summary>
	[System.Serializable]
	public class SkillLv
	{
		/// <summary>
		/// Skill.getMaxSkillLv reads lv from the last SkillLv in its list, so these rows must be
		/// ordered by lv for that result to be the highest.
		/// </summary>
		public int id;
		/// <summary>
		/// スキルマスタID
		/// </summary>
		public int skillId;
		/// <summary>
		/// スキレベル
		/// </summary>
		public int lv;
		/// <summary>
		/// 回数
		/// </summary>
		public int count;
		/// <summary>
		/// 持続時間
		/// </summary>
		public double actionTime;
		/// <summary>
		/// 数値1
		/// </summary>
		public double value1;
		/// <summary>
		/// 数値2
		/// </summary>
		public double value2;
		/// <summary>
		/// 数値3
		/// </summary>
		public double value3;
		/// <summary>
		/// メモ
		/// </summary>
		public string memo;
	}
}
