/*
 * Holds one tip row for Unity serialization, with title and description strings and five int
 * fields, all exposed through pass-through properties that perform no validation.
 */
using System;
using UnityEngine;

[Serializable]
public class TortezaTipsData {
		[SerializeField]
		protected int m_id;
		[SerializeField]
		protected string m_title;
		[SerializeField]
		protected string m_description;
		/// <summary>
		/// RewardIconType and the three icon id fields are independent ints, and nothing here ties
		/// the type to the id that is set.
		/// </summary>
		[SerializeField]
		protected int m_reward_icon_type;
		[SerializeField]
		protected int m_icon_card_id;
		[SerializeField]
		protected int m_icon_item_id;
		[SerializeField]
		protected int m_icon_avatar_parts_id;
	
		public int ID{
			set{ m_id = value; }
			get{ return m_id; }
		}
		public string Title{
			set{ m_title = value; }
			get{ return m_title; }
		}
		/// <summary>
		/// Title and Description are stored exactly as given, null included, because the setters do
		/// no checks.
		/// </summary>
		public string Description{
			set{ m_description = value; }
			get{ return m_description; }
		}
		public int RewardIconType{
			set{ m_reward_icon_type = value; }
			get{ return m_reward_icon_type; }
		}
		public int IconCardId{
			set{ m_icon_card_id = value; }
			get{ return m_icon_card_id; }
		}
		public int IconItemId{
			set{ m_icon_item_id = value; }
			get{ return m_icon_item_id; }
		}
		public int IconAvatarPartsId{
			set{ m_icon_avatar_parts_id = value; }
			get{ return m_icon_avatar_parts_id; }
		}
}
