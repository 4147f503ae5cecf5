/*
 * Holds one live venue master row: ID, sort order, name and description, each behind a get/set
 * property.
 */
using UnityEngine;
using qualanex.entity;


//ライブ会場情報
[System.Serializable]
public class TortezaLivePlace {

	//データ
	[SerializeField]
	protected int						m_id;							// ID
	[SerializeField]
	protected int						m_order_no;						// order_no
	[SerializeField]
	protected string					m_name;							// 名称
	[SerializeField]
	protected string					m_summary;						// 説明文


	//プロパティ
	public int ID {
		get { return m_id; }
		set { m_id = value; }
	}
	/// <summary>
	/// Only stored; nothing in this class sorts by it.
	/// </summary>
	public int OrderNo {
		get { return m_order_no; }
		set { m_order_no = value; }
	}
	public string Name {
		get { return m_name; }
		set { m_name = value; }
	}
	public string Summary {
		get { return m_summary; }
		set { m_summary = value; }
	}

}
