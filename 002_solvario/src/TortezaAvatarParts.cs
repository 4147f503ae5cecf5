/*
 * Carries one avatar part's selection, skill levels and display texts as serializable fields
 * behind plain get/set properties. None of the setters validate a value or relate it to another
 * field.
 */
using UnityEngine;
using qualanex.resource.avatar_member;


//アバターパーツ情報
[System.Serializable]
public class TortezaAvatarParts {

	//データ
	[SerializeField]
	protected long				m_id;						// ID
	[SerializeField]
	protected int				m_avatar_parts_id;			// アバターパーツID
	[SerializeField]
	protected bool				m_select;					// セレクト
	[SerializeField]
	protected int				m_skill_lv;					// スキルLv
	[SerializeField]
	protected int				m_skill_max_lv;				// スキルMaxLv
	[SerializeField]
	protected string			m_skill_name;				// スキル名称
	[SerializeField]
	protected string			m_skill_summary;			// スキル効果
	/// <summary>
	/// Second effect text slot, stored and returned unchanged like m_skill_summary.
	/// </summary>
	[SerializeField]
	protected string			m_skill_summary2;			// スキル効果２
	[SerializeField]
	protected string			m_name;						// 名称
	[SerializeField]
	protected string			m_summary;					// 説明文
	/// <summary>
	/// Set independently of m_skill_lv and m_skill_max_lv; nothing here recomputes it when either
	/// level changes.
	/// </summary>
	[SerializeField]
	protected bool				m_max_flg;					// スキルLvMaxフラグ
	/// <summary>
	/// The field note gives 0 for no background and 1 for custom, but ColorNo accepts any int.
	/// </summary>
	[SerializeField]
	protected int				m_color_no;					// 背景色 0:無し 1:カスタム


	//プロパティ
	public long ID {
		get { return m_id; }
		set { m_id = value; }
	}
	public int AvatarPartsId {
		get { return m_avatar_parts_id; }
		set { m_avatar_parts_id = value; }
	}
	public bool Select {
		get { return m_select; }
		set { m_select = value; }
	}
	public int SkillLv {
		get { return m_skill_lv; }
		set { m_skill_lv = value; }
	}
	public int SkillMaxLv {
		get { return m_skill_max_lv; }
		set { m_skill_max_lv = value; }
	}
	public string SkillName {
		get { return m_skill_name; }
		set { m_skill_name = value; }
	}
	public string SkillSummary {
		get { return m_skill_summary; }
		set { m_skill_summary = value; }
	}
	public string SkillSummary2 {
		get { return m_skill_summary2; }
		set { m_skill_summary2 = value; }
	}
	public string Name {
		get { return m_name; }
		set { m_name = value; }
	}
	public string Summary {
		get { return m_summary; }
		set { m_summary = value; }
	}
	public bool MaxFlg {
		get { return m_max_flg; }
		set { m_max_flg = value; }
	}
	public int ColorNo {
		get { return m_color_no; }
		set { m_color_no = value; }
	}

}
