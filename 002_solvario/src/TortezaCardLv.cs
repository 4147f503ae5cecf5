/*
 * Holds one level row of a card's stats, copied from a CardLv entity by SetCardLv and read back
 * through get/set properties.
 */
using qualanex.entity;

using UnityEngine;

//カードレベル情報
[System.Serializable]
public class TortezaCardLv {

	//データ
	[SerializeField]
	protected int						m_appeal;						// 魅力
	[SerializeField]
	protected int						m_power;						// 印象
	[SerializeField]
	protected int						m_hp;							// 人気
	/// <summary>
	/// Copied from the entity's nextEx; nothing in this class reads it.
	/// </summary>
	[SerializeField]
	protected int						m_next_ex;						// 次のexp
	[SerializeField]
	protected int						m_sell_point;					// notion
	[SerializeField]
	protected double					m_skill_up_par;					// 効果値(小数)


	//プロパティ
	public int Appeal {
		get { return m_appeal; }
		set { m_appeal = value; }
	}
	public int Power {
		get { return m_power; }
		set { m_power = value; }
	}
	public int Hp {
		get { return m_hp; }
		set { m_hp = value; }
	}
	public int NextEx {
		get { return m_next_ex; }
		set { m_next_ex = value; }
	}
	public int SellPoint {
		get { return m_sell_point; }
		set { m_sell_point = value; }
	}
	public double SkillUpPar {
		get { return m_skill_up_par; }
		set { m_skill_up_par = value; }
	}


	//CardLvデータの設定
	public void SetCardLv(CardLv card_lv) {
		Appeal		= card_lv.appeal;
		// The entity's attack value is stored as Power.
		Power		= card_lv.attack;
		Hp			= card_lv.hp;
		NextEx		= card_lv.nextEx;
		SellPoint	= card_lv.sellPoint;
		// The entity's value1 becomes the double SkillUpPar.
		SkillUpPar	= card_lv.value1;
	}

}
