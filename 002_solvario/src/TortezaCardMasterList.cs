/*
 * Extends TortezaCard with per-level card stats, per-level skill data and an over-level to
 * max-level map. Both level tables follow one pattern: a Set...Num call sizes the array and resets
 * its counter, each Set...Data call fills the next slot and maps level to slot, and Get...Data
 * reads through the map.
 */
using qualanex.entity;

using UnityEngine;
using System.Collections.Generic;

//カードマスター情報リスト
[System.Serializable]
public class TortezaCardMasterList : TortezaCard {

	//データ
	[SerializeField]
	protected Dictionary<int, int>			m_card_lv_dic;					// CardLv取得用
	[SerializeField]
	protected TortezaCardLv[]					m_card_lv_tbl;					// CardLV情報
	[SerializeField]
	protected Dictionary<int, int>			m_skill_lv_dic;					// スキルLv取得用
	[SerializeField]
	protected TortezaSkillLv[]					m_skill_lv_tbl;					// スキルLV情報
	[SerializeField]
	protected int							m_card_lv_no;					// CardLV_No
	[SerializeField]
	protected int							m_skill_lv_no;					// スキルLV_No

	[SerializeField]
	protected Dictionary<int, int>			m_over_max_lv_dic;					// over_lvを指定したら　取得できるようにしておく


	//コンストラクタ
	public TortezaCardMasterList() {
		m_card_lv_dic = new Dictionary<int, int>();
		m_skill_lv_dic = new Dictionary<int, int>();
		m_over_max_lv_dic = new Dictionary<int, int>();

	}


	//CardLv情報数の設定
	public void SetCardLvNum(int num) {
		m_card_lv_dic.Clear();
		m_card_lv_tbl = new TortezaCardLv[num];
		m_card_lv_no = 0;
	}
	//CardLvデータの設定
	public void SetCardLvData(int lv, TortezaCardLv card) {
		// Throws IndexOutOfRangeException once calls exceed the size given to SetCardLvNum; an
		// unmapped lv in GetCardLvData throws KeyNotFoundException.
		m_card_lv_dic[lv] = m_card_lv_no;
		m_card_lv_tbl[m_card_lv_no] = card;
		m_card_lv_no++;
	}
	//CardLvデータの取得
	public TortezaCardLv GetCardLvData(int lv) {
		int no = m_card_lv_dic[lv];
		return m_card_lv_tbl[no];
	}
	

	//スキルLV情報数の設定
	public void SetSkillLvNum(int num) {
		m_skill_lv_dic.Clear();
		m_skill_lv_tbl = new TortezaSkillLv[num];
		// This counter is separate from the inherited SkillMaxLv, which SetCard sets on its own.
		m_skill_lv_no = 0;
	}

	//SkillLvデータの設定
	public void SetSkillLvData(int lv, TortezaSkillLv skill) {
		m_skill_lv_dic[lv] = m_skill_lv_no;
		m_skill_lv_tbl[m_skill_lv_no] = skill;
		m_skill_lv_no++;
	}
	//SkillLvデータの取得
	public TortezaSkillLv GetSkillLvData(int lv) {
		int no = m_skill_lv_dic[lv];
		return m_skill_lv_tbl[no];
	}



	//over_lvのレベルデータ登録
	public void SetOverMaxLvDic( int over_lv, int max_lv )
	{
		m_over_max_lv_dic[ over_lv ] = max_lv;
	}
	public int GetOverMaxLv( int over_lv )
	{
		int val = 0;
		// Returns 0 only while the map is empty; once any entry exists, an unregistered over_lv
		// throws KeyNotFoundException.
		if( m_over_max_lv_dic.Count > 0 )
		{
			val = m_over_max_lv_dic[ over_lv ];
		}

		return val;
	}


}
