/*
 * A serializable list of mission conditions; the constructor creates it empty, so Conditions is
 * not null unless it is replaced.
 */
using UnityEngine;
using System.Collections.Generic;

namespace solvario
{
	[System.Serializable]
	public class CsyMission
	{
		#region Field
		[SerializeField] protected List<CsyMissionCondition> m_conditions;
		#endregion

		#region Method
		public CsyMission()
		{
			Conditions = new List<CsyMissionCondition>();
		}
		public List<CsyMissionCondition> Conditions
		{
			get { return m_conditions; }
			set { m_conditions = value; }
		}
		#endregion
	}
}
