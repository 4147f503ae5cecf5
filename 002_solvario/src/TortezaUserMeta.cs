/*
 * Carries a smaller profile of a user, with identity, level, a few selections and dates, plus a
 * deck and a table of avatar members, all as serializable fields behind plain get/set properties.
 * Several field names match TortezaUserData, but nothing here copies or converts between the two
 * classes.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TortezaUserMeta
{
    [SerializeField]
    protected long m_id;
    [SerializeField]
    protected string m_name;
    [SerializeField]
    protected int m_lv;
    [SerializeField]
    protected string m_friend_code;
    /// <summary>
    /// Held as an int here, unlike the long deck id in TortezaUserData, so larger ids cannot be
    /// stored in this field.
    /// </summary>
    [SerializeField]
    protected int m_select_user_deck_id;
    [SerializeField]
    protected int m_select_achievement_id;
    [SerializeField]
    protected int m_home_city;
    [SerializeField]
    protected DateTime m_birthday;
    [SerializeField]
    protected string m_invite_code;
    [SerializeField]
    protected DateTime m_last_play_date;

    /// <summary>
    /// Serialized as nested data, so Unity can only store these two fields if TortezaDeck and
    /// TortezaAvatarMember are themselves serializable types.
    /// </summary>
    [SerializeField]
    protected TortezaDeck m_deck;
    [SerializeField]
    protected TortezaAvatarMember[] m_avatar_member_tbl;

    /// <summary>
    /// When created with new, m_deck and m_avatar_member_tbl stay null until assigned, so callers
    /// should check them before use.
    /// </summary>
    public TortezaUserMeta()
    {
    }

    public long ID
    {
        get
        {
            return m_id;
        }
        set
        {
            m_id = value;
        }
    }

    public string Name
    {
        get
        {
            return m_name;
        }
        set
        {
            m_name = value;
        }
    }

    public int Lv
    {
        get
        {
            return m_lv;
        }
        set
        {
            m_lv = value;
        }
    }

    public string FriendCode
    {
        get
        {
            return m_friend_code;
        }
        set
        {
            m_friend_code = value;
        }
    }

    public int SelectUserDeckId
    {
        get
        {
            return m_select_user_deck_id;
        }
        set
        {
            m_select_user_deck_id = value;
        }
    }

    public int SelectAchievementId
    {
        get
        {
            return m_select_achievement_id;
        }
        set
        {
            m_select_achievement_id = value;
        }
    }

    public int HomeCity
    {
        get
        {
            return m_home_city;
        }
        set
        {
            m_home_city = value;
        }
    }

    public DateTime BirthDay
    {
        get
        {
            return m_birthday;
        }
        set
        {
            m_birthday = value;
        }
    }

    public string InviteCode
    {
        get
        {
            return m_invite_code;
        }
        set
        {
            m_invite_code = value;
        }
    }

    public DateTime LastPlayDate
    {
        get
        {
            return m_last_play_date;
        }
        set
        {
            m_last_play_date = value;
        }
    }

    public TortezaDeck Deck
    {
        get
        {
            return m_deck;
        }
        set
        {
            m_deck = value;
        }
    }

    /// <summary>
    /// Returns and stores the array reference itself rather than a copy, so a caller that changes
    /// elements changes this object's table too; null is accepted.
    /// </summary>
    public TortezaAvatarMember[] AvatarMemberTbl
    {
        get
        {
            return m_avatar_member_tbl;
        }
        set
        {
            m_avatar_member_tbl = value;
        }
    }
}
