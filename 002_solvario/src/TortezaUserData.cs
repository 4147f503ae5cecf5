/*
 * Holds one player's account record as a flat set of fields that Unity's serializer can store,
 * each exposed through a get/set property with no checks, clamping or side effects. The only
 * logic, GetBirthDayString, turns the stored birthday into a compact digit string and caches it in
 * a field the serializer skips. No member depends on another being set first, so any value is
 * returned exactly as last assigned, including the defaults left by the empty constructor.
 */
using UnityEngine;
using System;

/// <summary>
/// Marked serializable so Unity can store instances inside other serialized objects; only public
/// fields or those tagged SerializeField take part, which is why every protected field except the
/// birthday string cache carries the attribute.
/// </summary>
[System.Serializable]
public class TortezaUserData
{
    [SerializeField]
    protected int           m_gold;
    [SerializeField]
    protected int           m_max_friend;
    /// <summary>
    /// These three values are stored as given; nothing in this class counts them down or ties them
    /// to LastCpDate, so any timer that uses them must update them from outside.
    /// </summary>
    [SerializeField]
    protected int           m_next_cp_sec;
    [SerializeField]
    protected int           m_next_max_cp_sec;
    [SerializeField]
    protected int           m_next_cp_value;
    [SerializeField]
    protected long          m_id;
    [SerializeField]
    protected string        m_name;
    [SerializeField]
    protected int           m_cp;
    [SerializeField]
    protected int           m_max_cp;
    /// <summary>
    /// Like the other DateTime fields, this stays at DateTime.MinValue (0001-01-01) until something
    /// assigns it, so readers should treat that value as not set.
    /// </summary>
    [SerializeField]
    protected DateTime      m_last_cp_date;
    [SerializeField]
    protected int           m_lv;
    [SerializeField]
    protected int           m_ex;
    [SerializeField]
    protected int           m_point;
    [SerializeField]
    protected int           m_coin;
    [SerializeField]
    protected int           m_max_card_size;
    [SerializeField]
    protected int           m_friend_count;
    [SerializeField]
    protected int           m_friend_offer_count;
    [SerializeField]
    protected int           m_friend_receive_offer_count;
    [SerializeField]
    protected int           m_add_friend_size;
    [SerializeField]
    protected int           m_story_no;
    [SerializeField]
    protected DateTime      m_last_login_bonus_date;
    [SerializeField]
    protected DateTime      m_regist_date;
    [SerializeField]
    protected DateTime      m_last_play_date;
    [SerializeField]
    protected DateTime      m_last_coop_date;
    /// <summary>
    /// Declared long here, while TortezaUserMeta keeps the same-named id as an int, so copying
    /// between the two needs an explicit narrowing cast that cannot carry values above
    /// int.MaxValue.
    /// </summary>
    [SerializeField]
    protected long          m_select_user_deck_id;
    [SerializeField]
    protected int           m_select_achievement_id;
    [SerializeField]
    protected int           m_home_city;
    [SerializeField]
	protected DateTime      m_birthday;
    /// <summary>
    /// Neither public nor tagged SerializeField, so Unity's serializer leaves it out; it is only a
    /// cache that GetBirthDayString rebuilds on each call and that nothing else here reads.
    /// </summary>
    protected string        m_birthday_str;
    
    [SerializeField]
    protected string        m_user_code;
    [SerializeField]
    protected string        m_friend_code;
    [SerializeField]
    protected string        m_password;
    [SerializeField]
    protected int           m_role;
    [SerializeField]
    protected bool          m_invite;
    [SerializeField]
    protected string        m_support_id;
    [SerializeField]
    protected int           m_device_pf;
    [SerializeField]
    protected string        m_invite_code;
    [SerializeField]
    protected bool          m_allow_push;
    [SerializeField]
    protected bool          m_enabled;
    [SerializeField]
    protected DateTime      m_disable_limit_date;

    /// <summary>
    /// Leaves every field at its default: 0 for numbers, false for flags, null for strings and
    /// DateTime.MinValue for dates.
    /// </summary>
    public TortezaUserData()
    {
    }

    /// <summary>
    /// Accepts any int, negative ones included; as with every property here, balance and range
    /// rules belong to the callers.
    /// </summary>
    public int Gold
    {
        get{
            return m_gold;
        }
        set{
            m_gold = value;
        }
    }

    public int MaxFriend
    {
        get
        {
            return m_max_friend;
        }
        set
        {
            m_max_friend = value;
        }
    }

    public int NextCpSec
    {
        get
        {
            return m_next_cp_sec;
        }
        set
        {
            m_next_cp_sec = value;
        }
    }

    public int NextMaxCpSec
    {
        get
        {
            return m_next_max_cp_sec;
        }
        set
        {
            m_next_max_cp_sec = value;
        }
    }

    public int NextCpValue
    {
        get
        {
            return m_next_cp_value;
        }
        set
        {
            m_next_cp_value = value;
        }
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

    /// <summary>
    /// Cp and MaxCp are independent, so nothing keeps Cp within 0..MaxCp; code that adds or spends
    /// must enforce that range itself.
    /// </summary>
    public int Cp
    {
        get
        {
            return m_cp;
        }
        set
        {
            m_cp = value;
        }

    }
    public int MaxCp
    {
        get
        {
            return m_max_cp;
        }
        set
        {
            m_max_cp = value;
        }

    }

    public DateTime LastCpDate
    {
        get
        {
            return m_last_cp_date;
        }
        set
        {
            m_last_cp_date = value;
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

    public int Ex
    {
        get
        {
            return m_ex;
        }
        set
        {
            m_ex = value;
        }
    }
  
    public int Point
    {
        get
        {
            return m_point;
        }
        set
        {
            m_point = value;
        }
    }

    public int Coin
    {
        get
        {
            return m_coin;
        }
        set
        {
            m_coin = value;
        }

    }

    public int MaxCardSize
    {
        get
        {
            return m_max_card_size;
        }
        set
        {
            m_max_card_size = value;
        }
    }

    /// <summary>
    /// FriendCount, the two offer counts and MaxFriend are not linked, so FriendCount can be set
    /// above MaxFriend without any error here.
    /// </summary>
    public int FriendCount
    {
        get
        {
            return m_friend_count;
        }
        set
        {
            m_friend_count = value;
        }
    }

    public int FriendOfferCount
    {
        get
        {
            return m_friend_offer_count;
        }
        set
        {
            m_friend_offer_count = value;
        }
    }

    public int FriendReceiveOfferCount
    {
        get
        {
            return m_friend_receive_offer_count;
        }
        set
        {
            m_friend_receive_offer_count = value;
        }
    }

    public int AddFriendSize
    {
        get
        {
            return m_add_friend_size;
        }
        set
        {
            m_add_friend_size = value;
        }
    }
 
    public int StoryNo
    {
        get
        {
            return m_story_no;
        }
        set
        {
            m_story_no = value;
        }
    }

    public DateTime LastLoginBonusDate
    {
        get
        {
            return m_last_login_bonus_date;
        }
        set
        {
            m_last_login_bonus_date = value;
        }
    }


    public DateTime RegistDate
    {
        get
        {
            return m_regist_date;
        }
        set
        {
            m_regist_date = value;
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

    public DateTime LastCoopDate
    {
        get
        {
            return m_last_coop_date;
        }
        set
        {
            m_last_coop_date = value;
        }
    }

    public long SelectUserDeckId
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
	
    /// <summary>
    /// Setting a new birthday does not refresh m_birthday_str; the cached string only changes on
    /// the next GetBirthDayString call.
    /// </summary>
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

    public string UserCode
    {
        get
        {
            return m_user_code;
        }
        set
        {
            m_user_code = value;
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
    

    public string PassWord
    {
        get
        {
            return m_password;
        }
        set
        {
            m_password = value;
        }
    }

    public int Role
    {
        get
        {
            return m_role;
        }
        set
        {
            m_role = value;
        }
    }

    public bool Invite
    {
        get
        {
            return m_invite;
        }
        set
        {
            m_invite = value;
        }
    }

    public string SupportId
    {
        get
        {
            return m_support_id;
        }
        set
        {
            m_support_id = value;
        }
    }

    public int DevicePf
    {
        get
        {
            return m_device_pf;
        }
        set
        {
            m_device_pf = value;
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

    public bool AllowPush
    {
        get
        {
            return m_allow_push;
        }
        set
        {
            m_allow_push = value;
        }
    }

    /// <summary>
    /// Enabled and DisableLimitDate are separate values; nothing here compares the limit date with
    /// the current time or flips Enabled when it passes.
    /// </summary>
    public bool Enabled
    {
        get
        {
            return m_enabled;
        }
        set
        {
            m_enabled = value;
        }
    }

    public DateTime DisableLimitDate
    {
        get
        {
            return m_disable_limit_date;
        }
        set
        {
            m_disable_limit_date = value;
        }
    }

    /// <summary>
    /// Builds the year, then the month and day each padded to two digits, with no separators; for
    /// example 1990-03-07 gives "1990" + "0" + "3" + "0" + "7" = "19900307".
    /// </summary>
    public string GetBirthDayString()
    {
        // The year is written without padding, so years below 1000 give fewer than eight
        // characters; the default DateTime.MinValue yields "1" + "01" + "01" = "10101".
        m_birthday_str = m_birthday.Year.ToString();
        int month = m_birthday.Month;
        // Month runs from 1 to 12, so one leading zero is enough to reach two digits; the same
        // holds for the day, 1 to 31, below.
        if (month < 10) {
            m_birthday_str += "0";
        }
        m_birthday_str += month.ToString();
        int day = m_birthday.Day;
        if (day < 10) {
            m_birthday_str += "0";
        }
        m_birthday_str += day.ToString();
        // Returns the newly built string and leaves it in m_birthday_str, overwriting whatever the
        // previous call stored.
        return m_birthday_str;
    }
}
