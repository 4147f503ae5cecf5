/*
 * Holds one deck's setup behind get/set properties: its number and name, and the avatar
 * background, head, body, goods and member IDs. It also keeps a fixed-size ID table, plus head and
 * body skill levels with max flags.
 */
using UnityEngine;
using qualanex.resource.avatar_member;

//Deck情報
[System.Serializable]
public class TortezaDeck {

	/// <summary>
	/// Sizes m_id_tbl in the constructor, so a new deck always starts with six zeroed slots.
	/// </summary>
	private const int		C_ID_NUM = 6;			//データ数(変更禁止)


	//データ
	[SerializeField]
	protected int			m_deck_no;				// デッキNo
	[SerializeField]
	protected long			m_avatar_bg_id;			// Avatar Bg ID
	[SerializeField]
	protected long			m_avatar_head_id;		// Avatar Head ID
	[SerializeField]
	protected long			m_avatar_body_id;		// Avatar Body ID
	[SerializeField]
	protected long			m_avatar_goods_id;		// Avatar Goods ID
	/// <summary>
	/// Long here, whereas TortezaAvatarMember keeps its member ID as int.
	/// </summary>
	[SerializeField]
	protected long			m_avatar_member_id;		// Avatar member ID
	[SerializeField]
	protected long[]		m_id_tbl;				// Avatar ID
	[SerializeField]
	protected int			m_head_lv;				// スキルLv
	/// <summary>
	/// Set apart from m_head_lv; nothing here derives it from the level.
	/// </summary>
	[SerializeField]
	protected bool			m_head_max;				// スキルMAXLv
	[SerializeField]
	protected int			m_body_lv;				// スキルLv
	[SerializeField]
	protected bool			m_body_max;				// スキルMAXLv
	[SerializeField]
	protected long			m_id;					// ID
	[SerializeField]
	protected string		m_name;					// 名称


	//コンストラクタ
	public TortezaDeck() {
		m_id_tbl = new long[C_ID_NUM];
	}


	//プロパティ
	public long ID {
		get { return m_id; }
		set { m_id = value; }
	}
	public int DeckNo {
		get { return m_deck_no; }
		set { m_deck_no = value; }
	}
	public long AvatarBgId {
		get { return m_avatar_bg_id; }
		set { m_avatar_bg_id = value; }
	}
	public long AvatarHeadId {
		get { return m_avatar_head_id; }
		set { m_avatar_head_id = value; }
	}
	public long AvatarBodyId {
		get { return m_avatar_body_id; }
		set { m_avatar_body_id = value; }
	}
	public long AvatarGoodsId {
		get { return m_avatar_goods_id; }
		set { m_avatar_goods_id = value; }
	}
	public long AvatarMemberId {
		get { return m_avatar_member_id; }
		set { m_avatar_member_id = value; }
	}
	/// <summary>
	/// The setter stores whatever array it is given, of any length, so the six-slot size holds only
	/// until the array is replaced; the getter returns the live array, so writes through it change
	/// this deck.
	/// </summary>
	public long[] IdTbl {
		get { return m_id_tbl; }
		set { m_id_tbl = value; }
	}
	public int HeadLv {
		get { return m_head_lv; }
		set { m_head_lv = value; }
	}
	public bool HeadMax {
		get { return m_head_max; }
		set { m_head_max = value; }
	}
	public int BodyLv {
		get { return m_body_lv; }
		set { m_body_lv = value; }
	}
	public bool BodyMax {
		get { return m_body_max; }
		set { m_body_max = value; }
	}
	public string Name {
		get { return m_name; }
		set { m_name = value; }
	}

}
