/*
 * Holds one skill level row for Unity serialization, with six SerializeField fields behind
 * pass-through properties that store whatever value they are given.
 */
using System;
using UnityEngine;

[Serializable]
public class TortezaSkillLv {
		/// <summary>
		/// ActionTime and the three AbilityPoint fields are doubles, while Count and SkillId are
		/// ints. Each field holds its default of zero until it is set or deserialized.
		/// </summary>
		[SerializeField]
		protected double m_action_time;
		[SerializeField]
		protected int m_count;
		[SerializeField]
		protected int m_skill_id;
		[SerializeField]
		protected double m_ability_point;
		[SerializeField]
		protected double m_ability_point2;
		[SerializeField]
		protected double m_ability_point3;
	
		public double ActionTime{
			set{ m_action_time = value; }
			get{ return m_action_time; }
		}
		public int Count{
			set{ m_count = value; }
			get{ return m_count; }
		}
		public int SkillId{
			set{ m_skill_id = value; }
			get{ return m_skill_id; }
		}
		public double AbilityPoint{
			set{ m_ability_point = value; }
			get{ return m_ability_point; }
		}
		public double AbilityPoint2{
			set{ m_ability_point2 = value; }
			get{ return m_ability_point2; }
		}
		public double AbilityPoint3{
			set{ m_ability_point3 = value; }
			get{ return m_ability_point3; }
		}
}
