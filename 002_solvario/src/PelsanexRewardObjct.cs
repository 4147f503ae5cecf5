using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the reward rows: m_text_num texts from m_text_list created under the canvas, the
/// sprite-change slots of m_spChange_list (slot 0 the icon, slot 1 the card in the reward lists),
/// the reward icon, the title sprite and the "got" mark. A subclass sets its counts with
/// InitSetTextNum/InitSetSpChangeNum before calling base.Init.
/// </summary>
public class PelsanexRewardObjct : MonoBehaviour {
	private const int C_SYOGO = -1;		// 称号 (title: no icon, the title sprite instead)

	public PelsanexTextBaseList			m_text_list;		// 文字リスト
	public TortezaSpriteChangeList		m_spChange_list;	// スプライトチェンジリスト
	public PelsanexRewardIconSetObject	m_icon;				// 報酬アイコン
	public SpriteRenderer				m_syougou_sp;		// 称号
	public SpriteRenderer				m_get_sp;			// 獲得済みマーク

	[System.NonSerialized]
	public PelsanexTextListObject		m_textlist_obj;
	[System.NonSerialized]
	public PelsanexSpChangeListObject	m_spChange_obj;

	protected int m_text_num;
	protected int m_spChange_num;

	//----------------------------------
	// 数の設定 (before Init)
	//----------------------------------
	public void InitSetTextNum(int num)
	{
		m_text_num = num;
	}

	public void InitSetSpChangeNum(int num)
	{
		m_spChange_num = num;
	}

	//----------------------------------
	// 初期化 (canvasParent: the texts stay under their own parent, not the canvas)
	//----------------------------------
	public virtual void Init(GameObject canvas, bool canvasParent = false)
	{
		// A row whose count was never set uses every text of its list.
		if(m_text_num <= 0)
		{
			m_text_num = m_text_list.m_tetxBase_list.Length;
		}

		m_textlist_obj = new PelsanexTextListObject();
		m_textlist_obj.m_list = m_text_list;
		m_textlist_obj.Init(canvas, m_text_num, canvasParent);

		m_spChange_obj = new PelsanexSpChangeListObject();
		m_spChange_obj.m_list = m_spChange_list;
	}

	//----------------------------------
	// 文字の設定
	//----------------------------------
	public void SetText(int idx, string text)
	{
		m_textlist_obj.m_text_tbl[idx].text = text;
	}

	//----------------------------------
	// 表示、非表示 (the texts live under the canvas, so they are switched with the row)
	//----------------------------------
	public void SetEnable(bool flg)
	{
		gameObject.SetActive(flg);
		for(int i = 0; i < m_text_num; i++)
		{
			m_textlist_obj.m_text_tbl[i].enabled = flg;
		}
	}

	//----------------------------------
	// 獲得済みマーク
	//----------------------------------
	public void SetGetIcon(bool flg)
	{
		m_get_sp.enabled = flg;
	}

	//----------------------------------
	// 報酬タイプ: iconType 0..8 (PelsanexCommonGetIn.eRewardTypeId; card and rea are the card's
	// colour and rarity), C_SYOGO shows the title sprite sp instead of the icon.
	//----------------------------------
	public void SetRewardType(int iconType, int card, int rea, Sprite sp)
	{
		bool syougou = (iconType == C_SYOGO);

		if(m_icon != null)
		{
			m_icon.SetVisble(!syougou);
			if(!syougou)
			{
				m_icon.IconChange(iconType, card, rea);
			}
		}
		else if(!syougou)
		{
			// Without an icon object the first sprite-change slot is the icon.
			m_spChange_list.m_sprite_change_list[0].SetSprite(iconType);
		}

		if(m_syougou_sp != null)
		{
			m_syougou_sp.enabled = syougou;
			if(sp != null)
			{
				m_syougou_sp.sprite = sp;
			}
		}
	}
}
