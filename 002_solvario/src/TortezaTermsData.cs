/*
 * Holds one terms row for Unity serialization: an id, a name string and two double values, each
 * behind a property that reads or writes its field unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class TortezaTermsData {
		[SerializeField]
		protected int m_id;
		[SerializeField]
		protected string m_name;
		[SerializeField]
		protected double m_value1;
		[SerializeField]
		protected double m_value2;
	
		public int ID{
			set{ m_id = value; }
			get{ return m_id; }
		}
		public string Name{
			set{ m_name = value; }
			get{ return m_name; }
		}
		public double Value1{
			set{ m_value1 = value; }
			get{ return m_value1; }
		}
		public double Value2{
			set{ m_value2 = value; }
			get{ return m_value2; }
		}
}
