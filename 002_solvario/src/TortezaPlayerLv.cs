/*
 * Holds one player level row for Unity serialization: four int fields marked SerializeField, each
 * read and written by a matching pass-through property with no validation.
 */
using System;
using UnityEngine;

[Serializable]
public class TortezaPlayerLv {
		[SerializeField]
		protected int m_lv;
		[SerializeField]
		protected int m_max_cp;
		[SerializeField]
		protected int m_max_friend_size;
		[SerializeField]
		protected int m_next_exp;
	
		public int Lv{
			set{ m_lv = value; }
			get{ return m_lv; }
		}
		public int MaxCp{
			set{ m_max_cp = value; }
			get{ return m_max_cp; }
		}
		public int MaxFriendSize{
			set{ m_max_friend_size = value; }
			get{ return m_max_friend_size; }
		}
		public int NextExp{
			set{ m_next_exp = value; }
			get{ return m_next_exp; }
		}
}
