/*
 * Holds one row of music item data as a Unity-serializable record: fifteen fields marked
 * SerializeField, so Unity's serializer stores them even though they are protected, each exposed
 * through a property that reads or writes the field directly with no checks or side effects.
 */
using System;
using UnityEngine;

[Serializable]
public class TortezaMusicItemData {
		/// <summary>
		/// The fields are protected rather than private, so derived classes can reach them, and
		/// SerializeField is what lets Unity serialize a non-public field.
		/// </summary>
		[SerializeField]
		protected int m_id;
		[SerializeField]
		protected int m_order_no;
		[SerializeField]
		protected int m_music_id;
		[SerializeField]
		protected int m_type;
		[SerializeField]
		protected int m_music_type;
		[SerializeField]
		protected int m_defficulty;
		[SerializeField]
		protected int m_display_defficulty;
		[SerializeField]
		protected int m_cp_cost;
		/// <summary>
		/// Nota and the four score fields below are long, while BorderScore is int. The setters
		/// accept any value, negative included.
		/// </summary>
		[SerializeField]
		protected long m_nota;
		[SerializeField]
		protected long m_exc_score;
		[SerializeField]
		protected long m_s_score;
		[SerializeField]
		protected long m_a_score;
		[SerializeField]
		protected long m_b_score;
		[SerializeField]
		protected int m_border_score;
		[SerializeField]
		protected double m_value1;
		public int ID{
			set{ m_id = value; }
			get{ return m_id; }
		}
		public int OrderNo{
			set{ m_order_no = value; }
			get{ return m_order_no; }
		}
		public int MusicId{
			set{ m_music_id = value; }
			get{ return m_music_id; }
		}
		public int Type{
			set{ m_type = value; }
			get{ return m_type; }
		}
		public int MusicType{
			set{ m_music_type = value; }
			get{ return m_music_type; }
		}
		/// <summary>
		/// Defficulty and DisplayDefficulty are stored separately, so setting one never changes the
		/// other.
		/// </summary>
		public int Defficulty{
			set{ m_defficulty = value; }
			get{ return m_defficulty; }
		}
		public int DisplayDefficulty{
			set{ m_display_defficulty = value; }
			get{ return m_display_defficulty; }
		}
		public int CpCost{
			set{ m_cp_cost = value; }
			get{ return m_cp_cost; }
		}
		public long Nota{
			set{ m_nota = value; }
			get{ return m_nota; }
		}
		public long ExcScore{
			set{ m_exc_score = value; }
			get{ return m_exc_score; }
		}
		public long SScore{
			set{ m_s_score = value; }
			get{ return m_s_score; }
		}
		public long AScore{
			set{ m_a_score = value; }
			get{ return m_a_score; }
		}
		public long BScore{
			set{ m_b_score = value; }
			get{ return m_b_score; }
		}
		public int BorderScore{
			set{ m_border_score = value; }
			get{ return m_border_score; }
		}
		public double Value1{
			set{ m_value1 = value; }
			get{ return m_value1; }
		}
}
