/*
 * Holds one card's master data and per-instance state behind get/set properties. SetCard fills the
 * master part from a Card entity and derives the level caps from list sizes. Instance values such
 * as ID, Lv, Exp, Favorite and Select are not touched by it and are left for other code to set.
 */
using qualanex.entity;

using UnityEngine;

[System.Serializable]
public class TortezaCard {
    [SerializeField]
    protected long m_id;
    [SerializeField]
    protected int m_card_id;

    [SerializeField]
    protected string m_name;

    [SerializeField]
    protected int m_power;
    [SerializeField]
    protected int m_hp;
    [SerializeField]
    protected int m_appeal;

    [SerializeField]
    protected int m_member_id; // 使ってないかも

    [SerializeField]
    protected bool m_deck_enable;

    [SerializeField]
    protected int m_element;

    [SerializeField]
    protected int m_live_place_id;
    [SerializeField]
    protected int m_rare;
    [SerializeField]
    protected int m_skill_id;
    [SerializeField]
    protected string m_skill_name;

    [SerializeField]
    protected int m_exp;
    [SerializeField]
    protected int m_total_exp;
    [SerializeField]
    protected bool m_favorite;
    [SerializeField]
    protected bool m_select;
    [SerializeField]
    protected int m_lv;
    [SerializeField]
    protected int m_max_lv;
    [SerializeField]
    protected int m_skill_lv;
    [SerializeField]
    protected int m_skill_max_lv;
    [SerializeField]
    protected int m_over_lv;
    [SerializeField]
    protected int m_over_max_lv;
    [SerializeField]
    protected int m_type;
    [SerializeField]
    protected string m_profile;
    [SerializeField]
    protected string m_profile2;
    [SerializeField]
    protected int m_order_no;

    [SerializeField]
    protected int m_condition_type;
    [SerializeField]
    protected int m_effect_type;

    /// <summary>
    /// Separate from CardID: SetCard writes card.id into CardID and never touches this long value.
    /// </summary>
    public long ID
    {
        get { return m_id; }
        set { m_id = value; }
    }
    public int CardID
    {
        get { return m_card_id; }
        set { m_card_id = value; }
    }

    public string Name
    {
        get { return m_name; }
        set { m_name = value; }
    }

    public int Power
    {
        get { return m_power; }
        set { m_power = value; }
    }
    public int Hp
    {
        get { return m_hp; }
        set { m_hp = value; }
    }
    public int Appeal
    {
        get { return m_appeal; }
        set { m_appeal = value; }
    }

    public bool DeckEnable
    {
        get { return m_deck_enable; }
        set { m_deck_enable = value; }
    }

    public int Element
    {
        get { return m_element; }
        set { m_element = value; }
    }

    public int LivePlaceId
    {
        get { return m_live_place_id; }
        set { m_live_place_id = value; }
    }

    public int Rare
    {
        get { return m_rare; }
        set { m_rare = value; }
    }

    public int SkillId
    {
        get { return m_skill_id; }
        set { m_skill_id = value; }
    }

    public string SkillName
    {
        get { return m_skill_name; }
        set { m_skill_name = value; }
    }
    public int Exp
    {
        get { return m_exp; }
        set { m_exp = value; }
    }
    /// <summary>
    /// Separate from Exp; neither setter updates the other.
    /// </summary>
    public int TotalExp
    {
        get { return m_total_exp; }
        set { m_total_exp = value; }
    }
    public bool Favorite
    {
        get { return m_favorite; }
        set { m_favorite = value; }
    }
    public bool Select
    {
        get { return m_select; }
        set { m_select = value; }
    }
    public int Lv
    {
        // The setter accepts any int; nothing here compares Lv against MaxLv or OverLv against
        // OverMaxLv.
        get { return m_lv; }
        set { m_lv = value; }
    }
    public int MaxLv
    {
        get { return m_max_lv; }
        set { m_max_lv = value; }
    }
    public int SkillLv
    {
        get { return m_skill_lv; }
        set { m_skill_lv = value; }
    }
    public int SkillMaxLv
    {
        get { return m_skill_max_lv; }
        set { m_skill_max_lv = value; }
    }
    public int OverLv
    {
        get { return m_over_lv; }
        set { m_over_lv = value; }
    }
    public int OverMaxLv
    {
        get { return m_over_max_lv; }
        set { m_over_max_lv = value; }
    }
    public int Type
    {
        get { return m_type; }
        set { m_type = value; }
    }
    public string Profile
    {
        get { return m_profile; }
        set { m_profile = value; }
    }
    public string Profile2
    {
        get { return m_profile2; }
        set { m_profile2 = value; }
    }
    public int OrderNo
    {
        get { return m_order_no; }
        set { m_order_no = value; }
    }

    /// <summary>
    /// Set only by SetCard, from card.skill.conditionType, and only when the card has a skill.
    /// </summary>
    public int ConditionType
    {
        get { return m_condition_type; }
        set { m_condition_type = value; }
    }

    //効果のタイプ　コンボかワザかその他か
    public int EffectType
    {
        get { return m_effect_type; }
        set { m_effect_type = value; }
    }

    /// <summary>
    /// Requires card.cardLvList and card.cardGetOverLvList to be non-null, since their Count is
    /// read unconditionally; card.skill may be null.
    /// </summary>
    public void SetCard(Card card)
    {
        CardID = card.id;
        Name = card.name;
        Rare = card.rare;
        Element = card.element;
        Type = card.type;
        LivePlaceId = card.livePlaceId;
        SkillId = card.skillId;
        SkillName = card.skillName;
        Profile = card.profile;
        Profile2 = card.profile;
        DeckEnable = card.deck;
        OrderNo = card.orderNo;
        // This cap is the full count of level rows, e.g. 50 rows give MaxLv 50, unlike the over
        // and skill caps below, which subtract one.
        MaxLv = card.cardLvList.Count;
        // When the card has no skill, ConditionType and EffectType are not reset and keep whatever
        // this object held before.
        if (card.skill != null)
        {
            ConditionType = card.skill.conditionType;
            EffectType = card.skill.type;
        }


        //オーバーマックスLv
        int n = card.cardGetOverLvList.Count;
        // Count less one, floored at zero: 5 over-level rows give OverMaxLv 4, while 1 row and 0
        // rows both give 0.
        if (n > 0)
        {
            n--;
        }
        OverMaxLv = n;

        //スキルLvマックス
        if (card.skill != null)
        {
            // Same rule as the over cap: 4 skill level rows give SkillMaxLv 3, and an empty list
            // gives 0.
            n = card.skill.skillLvList.Count;
            if (n > 0)
            {
                n--;
            }
        }
        else
        {
            // No skill data means a skill cap of 0.
            n = 0;
        }
        SkillMaxLv = n;
    }

}
