/*
 * Holds one achievement record as plain fields that Unity's serializer can read and write, with a
 * public property over most fields for other code to get or set. No property checks or transforms
 * its value, so any range or agreement between fields is left to whatever code fills the record.
 */
using UnityEngine;
using System;

/// <summary>
/// Marking the class serializable lets Unity save instances that appear as fields of serialized
/// objects.
/// </summary>
[System.Serializable]
public class TortezaAchievementData
{
    /// <summary>
    /// Unity serializes non-public fields only when they carry SerializeField; the field name is
    /// the serialized key, so renaming a field drops previously saved values.
    /// </summary>
    [SerializeField]
    protected int  m_id;
	[SerializeField]
	protected int  m_order_no;
	[SerializeField]
	protected int  m_type;
	[SerializeField]
	protected int  m_avatar_member_id;
	[SerializeField]
	protected double  m_value1;
	[SerializeField]
	protected double  m_value2;
	[SerializeField]
	protected double  m_value3;
	/// <summary>
	/// Stored as a whole-number long, unlike the double Value fields above.
	/// </summary>
	[SerializeField]
	protected long  m_target_value;
	[SerializeField]
	protected string  m_title;
	[SerializeField]
	protected string  m_text;
	[SerializeField]
	protected int  m_reward_id;
	[SerializeField]
	protected int  m_reward_icon_type;
	[SerializeField]
	protected int  m_icon_item_id;
	[SerializeField]
	protected int  m_icon_card_id;
	[SerializeField]
	protected int  m_icon_avatar_parts_id;

	public int ID
	{
		get { return this.m_id; }
		set { this.m_id = value;}
	}
	public int OrderNo
	{
		get { return this.m_order_no; }
		set { this.m_order_no = value;}
	}
	public int Type
	{
		get { return this.m_type; }
		set { this.m_type = value;}
	}
	public int AvatarMemberId
	{
		get { return this.m_avatar_member_id; }
		set { this.m_avatar_member_id = value;}
	}
	public double Value1
	{
		get { return this.m_value1; }
		set { this.m_value1 = value;}
	}
	public double Value2
	{
		get { return this.m_value2; }
		set { this.m_value2 = value;}
	}
	public double Value3
	{
		get { return this.m_value3; }
		set { this.m_value3 = value;}
	}
	public long TargetValue
	{
		get { return this.m_target_value; }
		set { this.m_target_value = value;}
	}
	public string Title
	{
		get { return this.m_title; }
		set { this.m_title = value;}
	}
	public string Text
	{
		get { return this.m_text; }
		set { this.m_text = value;}
	}
	public int RewardId
	{
		get { return this.m_reward_id; }
		set { this.m_reward_id = value;}
	}
	public int RewardIconType
	{
		get { return this.m_reward_icon_type; }
		set { this.m_reward_icon_type = value;}
	}
	public int IconItemId
	{
		get { return this.m_icon_item_id; }
		set { this.m_icon_item_id = value;}
	}
	public int IconAvatarPartsId
	{
		get { return this.m_icon_avatar_parts_id; }
		set { this.m_icon_avatar_parts_id = value;}
	}

}
