/*
 * Stores one avatar part master record plus its per-level skill table. SetSkillLvNum sizes the
 * table, then SetSkillLvData runs once per level: each call fills the next array slot and maps
 * level to slot in the dictionary, and GetSkillLvData reads back through that mapping. The slot
 * counter m_skill_lv_no doubles as SkillMaxLv, so after loading it equals the number of levels
 * stored.
 */
using UnityEngine;
using System.Collections.Generic;
using qualanex.resource.avatar_parts;


//スキルLv
[System.Serializable]
public class TortezaAvatarPartsMasterList {

	//データ
	[SerializeField]
	protected Dictionary<int, int>			m_skill_lv_dic;					// スキルLv取得用
	[SerializeField]
	protected TortezaSkillLv[]					m_skill_lv_tbl;					// スキルLV情報
	[SerializeField]
	protected int							m_id;							// ID
	[SerializeField]
	protected int							m_avatar_member_id;				// アバターメンバーID
	[SerializeField]
	protected string						m_skill_name;					// スキル名称
	[SerializeField]
	protected string						m_skill_summary;				// スキル説明文
	[SerializeField]
	protected string						m_name;							// 名称
	[SerializeField]
	protected int							m_order_no;						// order_no
	[SerializeField]
	protected int							m_parts_type;					// avatarパーツの種類
	[SerializeField]
	protected int							m_rare;							// レア度
	[SerializeField]
	protected string						m_summary;						// 説明文
	[SerializeField]
	protected int							m_condition_id;					// 効果条件ID
	[SerializeField]
	protected int							m_effect_id;					// 効果ID
	[SerializeField]
	protected int							m_skill_lv_no;					// スキルLV_No
	[SerializeField]
	protected int							m_skill_target;					// ターゲット
	[SerializeField]
	protected string						m_skill_target_value;			// ターゲット値
	[SerializeField]
	protected double						m_condition_value;				// 条件値(小数)


	//コンストラクタ
	public TortezaAvatarPartsMasterList() {
		m_skill_lv_dic = new Dictionary<int, int>();
	}


	//スキルLV情報数の設定
	public void SetSkillLvNum(int num) {
		// Clearing the map and resetting the counter discards any earlier load, so this must run
		// before any SetSkillLvData call.
		m_skill_lv_dic.Clear();
		m_skill_lv_tbl = new TortezaSkillLv[num];
		m_skill_lv_no = 0;
	}
	//SkillLvデータの設定
	public void SetSkillLvData(int lv, TortezaSkillLv skill) {
		// Trace: after SetSkillLvNum(3), SetSkillLvData(1, a) gives dic[1]=0, tbl[0]=a, counter 1;
		// SetSkillLvData(5, b) gives dic[5]=1, tbl[1]=b, counter 2. Calling more times than the
		// sized count throws IndexOutOfRangeException; a repeated lv rewrites its map entry to the
		// new slot.
		m_skill_lv_dic[lv] = m_skill_lv_no;
		m_skill_lv_tbl[m_skill_lv_no] = skill;
		m_skill_lv_no++;
	}
	//SkillLvデータの取得
	public TortezaSkillLv GetSkillLvData(int lv) {
		// A level never passed to SetSkillLvData throws KeyNotFoundException.
		int no = m_skill_lv_dic[lv];
		return m_skill_lv_tbl[no];
	}


	//プロパティ
	public int SkillMaxLv {
		// Writing this moves the slot counter, so the next SetSkillLvData fills the slot at that
		// index.
		get { return m_skill_lv_no; }
		set { m_skill_lv_no = value; }
	}
	public int ID {
		get { return m_id; }
		set { m_id = value; }
	}
	public int AvatarMemberId {
		get { return m_avatar_member_id; }
		set { m_avatar_member_id = value; }
	}
	public string SkillName {
		get { return m_skill_name; }
		set { m_skill_name = value; }
	}
	public string SkillSummary {
		get { return m_skill_summary; }
		set { m_skill_summary = value; }
	}
	public string Name {
		get { return m_name; }
		set { m_name = value; }
	}
	public int OrderNo {
		get { return m_order_no; }
		set { m_order_no = value; }
	}
	public int PartsType {
		get { return m_parts_type; }
		set { m_parts_type = value; }
	}
	public int Rare {
		get { return m_rare; }
		set { m_rare = value; }
	}
	public string Summary {
		get { return m_summary; }
		set { m_summary = value; }
	}
	public int ConditionId {
		get { return m_condition_id; }
		set { m_condition_id = value; }
	}
	public int EffectId {
		get { return m_effect_id; }
		set { m_effect_id = value; }
	}
	public int SkillTarget {
		get { return m_skill_target; }
		set { m_skill_target = value; }
	}
	public string SkillTargetValue {
		get { return m_skill_target_value; }
		set { m_skill_target_value = value; }
	}
	public double ConditionValue {
		get { return m_condition_value; }
		set { m_condition_value = value; }
	}


	//バックアップ情報のコピー
	public void SetAvatarPartsData(TortezaAvatarPartsMasterList data) {
		// Copies scalar fields only; the skill table, the map, SkillTarget, SkillTargetValue and
		// ConditionValue keep their current values, and copying SkillMaxLv resets this object's
		// slot counter.
		ID = data.ID;
		AvatarMemberId = data.AvatarMemberId;
		SkillName = data.SkillName;
		Name = data.Name;
		OrderNo = data.OrderNo;
		PartsType = data.PartsType;
		Rare = data.Rare;
		Summary = data.Summary;
		ConditionId = data.ConditionId;
		EffectId = data.EffectId;
		SkillMaxLv = data.SkillMaxLv;
		SkillSummary = data.SkillSummary;
	}

}
