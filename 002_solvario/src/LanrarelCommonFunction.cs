/*
 * Comparison functions for sorting card lists, the card book and the avatar parts book, plus a
 * lookup of card IDs in events running now. Each Sort function returns a negative value when a
 * should come first, a positive value when b should, and zero when they tie, which suits a lambda
 * passed to List.Sort. The sort_type argument picks a primary key, and ties then fall through a
 * fixed chain of further keys. Member ids are combined by summing and tested with a bitwise AND,
 * so membership tests only give a per-member answer when each id is a single bit like the MEMBER_
 * constants. Several keys read card data and favourite members from TortezaMenuData on every
 * comparison.
 */
using System;
using System.Collections.Generic;
using qualanex.entity;

public static class LanrarelCommonFunction
{
    /// <summary>
    /// Values arrive as int sort_type in CardSortValu; Set (also SortTypeCnt) has no case there and
    /// falls to the default.
    /// </summary>
    private enum eCardSort
    {
        Favorite,           // お気に入り
        Get,                // 取得日順
        Limit,              // 限界突破回数(個別)
        Hp,                 // Hp順
        Sp,                 // Sp順
        Ap,                 // Ap順
        Level,              // レベル順
        No,                 // NO順
        Attribute,          // 属性
        Member,             // メンバー
        Oshi,
        Rare,               // レア
        Set,                // セット
        SortTypeCnt = Set
    }

    /// <summary>
    /// Used by CardBookSortValu; each colour entry selects one MEMBER_ bit, and Member through
    /// Yellow, including Oshi, get the member tie-break.
    /// </summary>
    private enum eCardBookSort
    {
        No,                 // NO順
        Rare,
        Attribute,          // 属性
        Member,             // メンバー
        Oshi,
        Red,
        Blue,
        Pink,
        Purple,
        Green,
        Yellow,
        Set,                // セット
        SortTypeCnt = Set
    }

    /// <summary>
    /// Used by AvaBookSortValu; each colour entry matches one member id exactly.
    /// </summary>
    private enum eAvaBookSort
    {
        No,                 // NO順
        Member,             // メンバー
        Oshi,
        Red,
        Blue,
        Pink,
        Purple,
        Green,
        Yellow,
        Set,                // セット
        SortTypeCnt = Set
    }

    /// <summary>
    /// In the member and favourite keys, cards of this type sort before all other types.
    /// </summary>
    private const int CARD_TYPE_NORMAL = 0;
    /// <summary>
    /// Number of favourite-member slots read through GetAvatarMemberData, indices 0 to 5.
    /// </summary>
    private const int AVATAR_MEMBER_NUM = 6;
    /// <summary>
    /// One bit per member, so a card's summed ids form a mask; for example, red and pink together
    /// give 5.
    /// </summary>
    private const int MEMBER_RED = 1;
    private const int MEMBER_BLUE = 2;
    private const int MEMBER_PINK = 4;
    private const int MEMBER_PURPLE = 8;
    private const int MEMBER_GREEN = 16;
    private const int MEMBER_YELLOW = 32;

    /*#################################################################################
        カードリストをソート
    *###############################################################################*/

    public static bool MemberIn(int num, int member_num)
    {
        // True when the two masks share any bit: MemberIn(5, 4) is true and MemberIn(5, 2) is
        // false.
        return (0 < (num & member_num)) ? true : false;
    }

    public static int ListMemberIdSum(List<CardAvatarMember> a)
    {
        // With single-bit ids the sum equals the bitwise OR of the members; an empty list gives 0.
        int sum = 0;
        for (int i = 0; i < a.Count; i++)
        {
            sum += a[i].avatarMemberId;
        }
        return sum;
    }

    /// <summary>
    /// Normal-type cards go first. Among cards of the same class, one that contains the member bit
    /// goes before one that does not; otherwise the result is 0.
    /// </summary>
    public static int MemberIn(Card a, Card b, int member_num)
    {
        List<CardAvatarMember> a_list = a.cardAvatarMemberList;
        List<CardAvatarMember> b_list = b.cardAvatarMemberList;
        int a_sum = 0;
        int b_sum = 0;

        for (int i = 0; i < a_list.Count; i++)
        {
            a_sum += a_list[i].avatarMemberId;
        }

        for (int i = 0; i < b_list.Count; i++)
        {
            b_sum += b_list[i].avatarMemberId;
        }

        if (a.type == CARD_TYPE_NORMAL
            && b.type != CARD_TYPE_NORMAL)
        {
            return -1;
        }
        else if (a.type != CARD_TYPE_NORMAL
            && b.type == CARD_TYPE_NORMAL)
        {
            return 1;
        }

        if (MemberIn(a_sum, member_num) && !MemberIn(b_sum, member_num))
        {
            return -1;
        }
        else if(!MemberIn(a_sum, member_num) && MemberIn(b_sum, member_num))
        {
            return 1;
        }

        return 0;
    }

    public static int OshiMemberIn(Card a, Card b, int oshi_sum)
    {
        List<CardAvatarMember> a_list = a.cardAvatarMemberList;
        List<CardAvatarMember> b_list = b.cardAvatarMemberList;
        int a_sum = 0;
        int b_sum = 0;

        // Here the type check runs before the sums. As above, normal type comes first, then a card
        // containing any favourite member comes before one containing none.
        if (a.type == CARD_TYPE_NORMAL
            && b.type != CARD_TYPE_NORMAL)
        {
            return -1;
        }
        else if (a.type != CARD_TYPE_NORMAL
            && b.type == CARD_TYPE_NORMAL)
        {
            return 1;
        }

        for (int i = 0; i < a_list.Count; i++)
        {
            a_sum += a_list[i].avatarMemberId;
        }

        for (int i = 0; i < b_list.Count; i++)
        {
            b_sum += b_list[i].avatarMemberId;
        }

        if (MemberIn(a_sum, oshi_sum) && !MemberIn(b_sum, oshi_sum))
        {
            return -1;
        }
        else if (!MemberIn(a_sum, oshi_sum) && MemberIn(b_sum, oshi_sum))
        {
            return 1;
        }

        return 0;
    }


    public static int BoolValu(bool a, bool b)
    {
        // Orders true before false: (true, false) gives -1, and equal values give 0.
        if (!a && b)
        {
            return 1;
        }
        else if (a && !b)
        {
            return -1;
        }

        return 0;
    }

    public static string StringReverse(string str)
    {
        // Null or empty input returns null, not an empty string.
        if (null != str && 0 < str.Length)
        {
            char[] carray = new char[str.Length];
            for (int i = 0; i < str.Length; i++)
            {
                carray[i] = str.ToCharArray()[str.Length - i - 1];
            }

            return new string(carray);
        }

        return null;
    }

    public static int CardSortValu(TortezaCard a, TortezaCard b, int sort_type)
    {
        // The primary key is compared first, and a nonzero result returns at once. Descending keys
        // subtract a from b (higher OverLv, level, HP, Power, Appeal and rarity first); ascending
        // keys subtract b from a (ID, Element, OrderNo).
        int sortid = (int)sort_type;
        int valu = 0;

        switch (sortid)
        {
            case (int)eCardSort.Favorite:
                valu = BoolValu(a.Favorite, b.Favorite);
                break;
            case (int)eCardSort.Get:
                valu = (int)(a.ID - b.ID);
                break;
            case (int)eCardSort.Limit:
                valu = b.OverLv - a.OverLv;
                break;
            case (int)eCardSort.Level:
                valu = b.Lv - a.Lv;
                break;
            case (int)eCardSort.Hp:
                valu = b.Hp - a.Hp;
                break;
            case (int)eCardSort.Sp:
                valu = b.Power - a.Power;
                break;
            case (int)eCardSort.Ap:
                valu = b.Appeal - a.Appeal;
                break;
            case (int)eCardSort.Attribute:
                valu = a.Element - b.Element;
                break;
            case (int)eCardSort.Oshi:
                {
                    Card a_data;
                    Card b_data;
                    int oshi_sum = 0;

                    // Sums the ids of members flagged as favourite into one mask.
                    for (int i = 0; i < AVATAR_MEMBER_NUM; i++)
                    {
                        TortezaAvatarMember d = TortezaMenuData.GetAvatarMemberData(i);
                        if (d.Favorite)
                        {
                            oshi_sum += d.AvatarMemberId;
                        }
                    }

                    // Full card records are looked up by CardID for their type and member lists.
                    a_data = TortezaMenuData.GetCardListData2(a.CardID);
                    b_data = TortezaMenuData.GetCardListData2(b.CardID);

                    valu = OshiMemberIn(a_data, b_data, oshi_sum);
                }
                break;
            case (int)eCardSort.Rare:
                valu = b.Rare - a.Rare;
                break;
            case (int)eCardSort.No:
                valu = a.OrderNo - b.OrderNo;
                break;
            case (int)eCardSort.Member:
                {
                    Card a_data;
                    Card b_data;

                    a_data = TortezaMenuData.GetCardListData2(a.CardID);
                    b_data = TortezaMenuData.GetCardListData2(b.CardID);

                    // Member as primary key only separates normal from other types; the finer
                    // member order comes from the tie-break below.
                    if (a_data.type == CARD_TYPE_NORMAL
                        && b_data.type != CARD_TYPE_NORMAL)
                    {
                        valu = -1;
                    }
                    else if (a_data.type != CARD_TYPE_NORMAL
                        && b_data.type == CARD_TYPE_NORMAL)
                    {
                        valu = 1;
                    }
                    else
                    {
                        valu = 0;
                    }
                }
                break;
            default:
                // Any value without a case, Set included, returns -1 for every pair.
                valu = -1;
                break;
        }

        if (0 != valu)
        {
            return valu;
        }

        ///////////////////////////////////////////////////
        //Member
        if ((int)eCardSort.Member == sortid
            || (int)eCardSort.Oshi == sortid)
        {
            // Tie-break used only for the Member and Oshi primary keys, and only when both cards
            // are normal type.
            Card a_data;
            Card b_data;

            a_data = TortezaMenuData.GetCardListData2(a.CardID);
            b_data = TortezaMenuData.GetCardListData2(b.CardID);

            if (a_data.type == CARD_TYPE_NORMAL
                && b_data.type == CARD_TYPE_NORMAL)
            {
                int a_member_id = ListMemberIdSum(a_data.cardAvatarMemberList);
                int b_member_id = ListMemberIdSum(b_data.cardAvatarMemberList);
                bool cnt_flg = true;

                // For Oshi the finer ordering applies only when both cards contain a favourite
                // member; otherwise it is skipped and the later keys decide.
                if ((int)eCardSort.Oshi == sortid)
                {
                    int oshi_sum = 0;

                    for (int i = 0; i < AVATAR_MEMBER_NUM; i++)
                    {
                        TortezaAvatarMember d = TortezaMenuData.GetAvatarMemberData(i);
                        if (d.Favorite)
                        {
                            oshi_sum += d.AvatarMemberId;
                        }
                    }

                    if (!MemberIn(a_member_id, oshi_sum))
                    {
                        cnt_flg = false;
                    }
                    if (!MemberIn(b_member_id, oshi_sum))
                    {
                        cnt_flg = false;
                    }
                }

                // 0か0じゃないかを判定対象にする
                if (cnt_flg)
                {
                    // Fewer members first; for example, a single-member card goes before a
                    // two-member card.
                    valu = a_data.cardAvatarMemberList.Count
                    - b_data.cardAvatarMemberList.Count;

                    if (0 != valu)
                    {
                        return valu;
                    }

                    // Writes the mask in binary, reads those digits as a decimal number, pads it
                    // to six digits and reverses them, so the lowest bit becomes the leading
                    // digit. Red (1) becomes 100000 and blue (2) becomes 010000, so the
                    // subtraction puts red first; red+blue (3) gives 110000, which goes ahead of
                    // red+pink (5) at 101000.
                    a_member_id
                        = int.Parse(
                            StringReverse(
                                int.Parse(Convert.ToString(a_member_id, 2)).ToString("D6"))
                            );
                    b_member_id
                        = int.Parse(
                            StringReverse(
                                int.Parse(Convert.ToString(b_member_id, 2)).ToString("D6"))
                            );

                    valu = b_member_id - a_member_id;

                    if (0 != valu)
                    {
                        return valu;
                    }
                }
            }
        }

        // Fallback chain, skipping the key already used as primary: Element ascending, OrderNo,
        // rarity descending, OrderNo again, then level, HP, Power, Appeal and OverLv descending,
        // favourite first, and finally ID ascending.
        if ((int)eCardSort.Attribute != sortid)
        {
            valu = a.Element - b.Element;

            if (0 != valu)
            {
                return valu;
            }
        }

        if ((int)eCardSort.Member != sortid)
        {
            valu = a.OrderNo - b.OrderNo;

            if (0 != valu)
            {
                return valu;
            }
        }

        if ((int)eCardSort.Rare != sortid)
        {
            valu = b.Rare - a.Rare;

            if (0 != valu)
            {
                return valu;
            }
        }

        // Only gives a new result when the primary key is Member, which skipped the earlier
        // OrderNo step; for Member, rarity therefore decides before catalogue number.
        if ((int)eCardSort.No != sortid)
        {
            valu = a.OrderNo - b.OrderNo;
            if (0 != valu)
            {
                return valu;
            }
        }

        if ((int)eCardSort.Level != sortid)
        {
            valu = b.Lv - a.Lv;
            if (0 != valu)
            {
                return valu;
            }
        }

        if ((int)eCardSort.Hp != sortid)
        {
            valu = b.Hp - a.Hp;
            if (0 != valu)
            {
                return valu;
            }
        }

        if ((int)eCardSort.Sp != sortid)
        {
            valu = b.Power - a.Power;
            if (0 != valu)
            {
                return valu;
            }
        }

        if ((int)eCardSort.Ap != sortid)
        {
            valu = b.Appeal - a.Appeal;
            if (0 != valu)
            {
                return valu;
            }
        }

        if ((int)eCardSort.Limit != sortid)
        {
            valu = b.OverLv - a.OverLv;
            if (0 != valu)
            {
                return valu;
            }
        }

        if ((int)eCardSort.Favorite != sortid)
        {
            valu = BoolValu(a.Favorite, b.Favorite);
            if (0 != valu)
            {
                return valu;
            }
        }

        if ((int)eCardSort.Get != sortid)
        {
            valu = (int)(a.ID - b.ID);
            if (0 != valu)
            {
                return valu;
            }
        }

        // Zero only when every compared field is equal.
        return 0;
    }

    public static int CardBookSortValu(TortezaCard a, TortezaCard b, int sort_type)
    {
        int sortid = (int)sort_type;
        int valu = 0;

        switch (sortid)
        {
            case (int)eCardBookSort.Attribute:
                valu = a.Element - b.Element;
                break;
            case (int)eCardBookSort.Oshi:
                {
                    Card a_data;
                    Card b_data;
                    int oshi_sum = 0;
                    // Only its Length is read, which bounds the loop at AVATAR_MEMBER_NUM.
                    bool[] avatar_flg = new bool[AVATAR_MEMBER_NUM];

                    for (int i = 0; i < avatar_flg.Length; i++)
                    {
                        TortezaAvatarMember d = TortezaMenuData.GetAvatarMemberData(i);
                        if (d.Favorite)
                        {
                            oshi_sum += d.AvatarMemberId;
                        }
                    }

                    a_data = TortezaMenuData.GetCardListData2(a.CardID);
                    b_data = TortezaMenuData.GetCardListData2(b.CardID);

                    valu = OshiMemberIn(a_data, b_data, oshi_sum);
                }
                break;
            case (int)eCardBookSort.Rare:
                valu = b.Rare - a.Rare;
                break;
            case (int)eCardBookSort.No:
                valu = a.OrderNo - b.OrderNo;
                break;
            case (int)eCardBookSort.Member:
                {
                    Card a_data;
                    Card b_data;

                    a_data = TortezaMenuData.GetCardListData2(a.CardID);
                    b_data = TortezaMenuData.GetCardListData2(b.CardID);

                    if (a_data.type == CARD_TYPE_NORMAL
                        && b_data.type != CARD_TYPE_NORMAL)
                    {
                        valu = -1;
                    }
                    else if (a_data.type != CARD_TYPE_NORMAL
                        && b_data.type == CARD_TYPE_NORMAL)
                    {
                        valu = 1;
                    }
                    else
                    {
                        valu = 0;
                    }
                }
                break;
            // Each colour key first applies normal-type-first, then puts the card containing that
            // member bit ahead, as MemberIn(Card, Card, int) decides.
            case (int)eCardBookSort.Red:
                {
                    int member_id = MEMBER_RED;
                    Card a_data;
                    Card b_data;

                    a_data = TortezaMenuData.GetCardListData2(a.CardID);
                    b_data = TortezaMenuData.GetCardListData2(b.CardID);

                    valu = MemberIn(a_data, b_data, member_id); //true:-1,false:1,0
                }
                break;
            case (int)eCardBookSort.Blue:
                {
                    int member_id = MEMBER_BLUE;
                    Card a_data;
                    Card b_data;

                    a_data = TortezaMenuData.GetCardListData2(a.CardID);
                    b_data = TortezaMenuData.GetCardListData2(b.CardID);

                    valu = MemberIn(a_data, b_data, member_id); //true:-1,false:1,0
                }
                break;
            case (int)eCardBookSort.Pink:
                {
                    int member_id = MEMBER_PINK;
                    Card a_data;
                    Card b_data;

                    a_data = TortezaMenuData.GetCardListData2(a.CardID);
                    b_data = TortezaMenuData.GetCardListData2(b.CardID);

                    valu = MemberIn(a_data, b_data, member_id); //true:-1,false:1,0
                }
                break;
            case (int)eCardBookSort.Purple:
                {
                    int member_id = MEMBER_PURPLE;
                    Card a_data;
                    Card b_data;

                    a_data = TortezaMenuData.GetCardListData2(a.CardID);
                    b_data = TortezaMenuData.GetCardListData2(b.CardID);

                    valu = MemberIn(a_data, b_data, member_id); //true:-1,false:1,0
                }
                break;
            case (int)eCardBookSort.Green:
                {
                    int member_id = MEMBER_GREEN;
                    Card a_data;
                    Card b_data;

                    a_data = TortezaMenuData.GetCardListData2(a.CardID);
                    b_data = TortezaMenuData.GetCardListData2(b.CardID);

                    valu = MemberIn(a_data, b_data, member_id); //true:-1,false:1,0
                }
                break;
            case (int)eCardBookSort.Yellow:
                {
                    int member_id = MEMBER_YELLOW;
                    Card a_data;
                    Card b_data;

                    a_data = TortezaMenuData.GetCardListData2(a.CardID);
                    b_data = TortezaMenuData.GetCardListData2(b.CardID);

                    valu = MemberIn(a_data, b_data, member_id); //true:-1,false:1,0
                }
                break;
            default:
                // Set and any unknown value return -1 for every pair.
                valu = -1;
                break;
        }

        if (0 != valu)
        {
            return valu;
        }

        ///////////////////////////////////////////////////
        //Member
        if ((int)eCardBookSort.Member <= sortid && (int)eCardBookSort.Yellow >= sortid)
        {
            // Reached for Member, Oshi and the six colours, which are consecutive in
            // eCardBookSort; Attribute and Rare skip this tie-break.
            Card a_data;
            Card b_data;
            // Stays 0 for Member, which never uses the mask because the containment test below is
            // skipped for it.
            int member_id = 0;

            switch (sortid)
            {
                case (int)eCardBookSort.Red:
                    member_id = MEMBER_RED;
                    break;
                case (int)eCardBookSort.Blue:
                    member_id = MEMBER_BLUE;
                    break;
                case (int)eCardBookSort.Pink:
                    member_id = MEMBER_PINK;
                    break;
                case (int)eCardBookSort.Purple:
                    member_id = MEMBER_PURPLE;
                    break;
                case (int)eCardBookSort.Green:
                    member_id = MEMBER_GREEN;
                    break;
                case (int)eCardBookSort.Yellow:
                    member_id = MEMBER_YELLOW;
                    break;
                case (int)eCardBookSort.Oshi:
                    {
                        for (int i = 0; i < AVATAR_MEMBER_NUM; i++)
                        {
                            TortezaAvatarMember d = TortezaMenuData.GetAvatarMemberData(i);
                            if (d.Favorite)
                            {
                                member_id += d.AvatarMemberId;
                            }
                        }
                    }
                    break;
            }

            a_data = TortezaMenuData.GetCardListData2(a.CardID);
            b_data = TortezaMenuData.GetCardListData2(b.CardID);

            if (a_data.type == CARD_TYPE_NORMAL
                && b_data.type == CARD_TYPE_NORMAL)
            {
                bool cnt_flg = true;
                int a_member_id = ListMemberIdSum(a_data.cardAvatarMemberList);
                int b_member_id = ListMemberIdSum(b_data.cardAvatarMemberList);

                //eCardBookSort.Memberのとき以外
                if ((int)eCardBookSort.Member != sortid)
                {
                    // For colour and Oshi keys both cards must contain the chosen bits; otherwise
                    // the finer ordering is skipped and OrderNo decides.
                    if(!MemberIn(a_member_id, member_id))
                    {
                        cnt_flg = false;
                    }
                    if (!MemberIn(b_member_id, member_id))
                    {
                        cnt_flg = false;
                    }
                }

                // 0か0じゃないかを判定対象にする
                if (cnt_flg)
                {
                    valu = a_data.cardAvatarMemberList.Count
                                - b_data.cardAvatarMemberList.Count;
                    if (0 != valu)
                    {
                        return valu;
                    }

                    // Same bit reversal as in CardSortValu: when member counts match, cards that
                    // include lower member bits come first.
                    a_member_id
                        = int.Parse(
                            StringReverse
                                (
                                    int.Parse(Convert.ToString(a_member_id, 2)).ToString("D6"))
                                );
                    b_member_id
                        = int.Parse(
                            StringReverse(
                                int.Parse(Convert.ToString(b_member_id, 2)).ToString("D6"))
                                );

                    valu = b_member_id - a_member_id;
                    if (0 != valu)
                    {
                        return valu;
                    }
                }
            }
        }

        // OrderNo is the only remaining key, so the book order is the primary key, then the member
        // tie-break where it applies, then catalogue number.
        if ((int)eCardBookSort.No != sortid)
        {
            valu = a.OrderNo - b.OrderNo;
            if (0 != valu)
            {
                return valu;
            }
        }

        return 0;
    }

    public static int AvaBookSortValu(AvatarParts a, AvatarParts b, int sort_type)
    {
        int sortid = (int)sort_type;
        int valu = 0;

        switch (sortid)
        {
            case (int)eAvaBookSort.No:
                valu = a.orderNo - b.orderNo;
                break;
            case (int)eAvaBookSort.Oshi:
                {
                    int oshi_sum = 0;
                    for (int i = 0; i < AVATAR_MEMBER_NUM; i++)
                    {
                        TortezaAvatarMember d = TortezaMenuData.GetAvatarMemberData(i);
                        if (d.Favorite)
                        {
                            oshi_sum += d.AvatarMemberId;
                        }
                    }

                    // A part whose member id shares a bit with the favourite mask comes before one
                    // that does not; other pairs stay 0 and fall through to orderNo.
                    if (MemberIn(a.avatarMemberId, oshi_sum)
                        && !MemberIn(b.avatarMemberId, oshi_sum))
                    {
                        valu = -1;
                    }
                    else if (!MemberIn(a.avatarMemberId, oshi_sum)
                        && MemberIn(b.avatarMemberId, oshi_sum))
                    {
                        valu = 1;
                    }
                }
                break;
            case (int)eAvaBookSort.Member:
                // Ascending id, so red (1) comes before blue (2), which comes before pink (4).
                valu = a.avatarMemberId - b.avatarMemberId;
                break;
            case (int)eAvaBookSort.Red:
                {
                    // Exact equality, not a bit test: only parts whose id is exactly this colour
                    // go first.
                    if (a.avatarMemberId != MEMBER_RED
                        && b.avatarMemberId == MEMBER_RED)
                    {
                        valu = 1;
                    }
                    else if (a.avatarMemberId == MEMBER_RED
                        && b.avatarMemberId != MEMBER_RED)
                    {
                        valu = -1;
                    }
                }
                break;
            case (int)eAvaBookSort.Blue:
                {
                    if (a.avatarMemberId != MEMBER_BLUE
                        && b.avatarMemberId == MEMBER_BLUE)
                    {
                        valu = 1;
                    }
                    else if (a.avatarMemberId == MEMBER_BLUE
                        && b.avatarMemberId != MEMBER_BLUE)
                    {
                        valu = -1;
                    }
                }
                break;
            case (int)eAvaBookSort.Pink:
                {
                    if (a.avatarMemberId != MEMBER_PINK
                        && b.avatarMemberId == MEMBER_PINK)
                    {
                        valu = 1;
                    }
                    else if (a.avatarMemberId == MEMBER_PINK
                        && b.avatarMemberId != MEMBER_PINK)
                    {
                        valu = -1;
                    }
                }
                break;
            case (int)eAvaBookSort.Purple:
                {
                    if (a.avatarMemberId != MEMBER_PURPLE
                        && b.avatarMemberId == MEMBER_PURPLE)
                    {
                        valu = 1;
                    }
                    else if (a.avatarMemberId == MEMBER_PURPLE
                        && b.avatarMemberId != MEMBER_PURPLE)
                    {
                        valu = -1;
                    }
                }
                break;
            case (int)eAvaBookSort.Green:
                {
                    if (a.avatarMemberId != MEMBER_GREEN
                        && b.avatarMemberId == MEMBER_GREEN)
                    {
                        valu = 1;
                    }
                    else if (a.avatarMemberId == MEMBER_GREEN
                        && b.avatarMemberId != MEMBER_GREEN)
                    {
                        valu = -1;
                    }
                }
                break;
            case (int)eAvaBookSort.Yellow:
                {
                    if (a.avatarMemberId != MEMBER_YELLOW
                        && b.avatarMemberId == MEMBER_YELLOW)
                    {
                        valu = 1;
                    }
                    else if (a.avatarMemberId == MEMBER_YELLOW
                        && b.avatarMemberId != MEMBER_YELLOW)
                    {
                        valu = -1;
                    }
                }
                break;
            default:
                // Set and any unknown value return -1 for every pair.
                valu = -1;
                break;
        }

        if (0 != valu)
        {
            return valu;
        }

        // Parts tied on the primary key are ordered by orderNo ascending.
        if ((int)eAvaBookSort.No != sortid)
        {
            valu = a.orderNo - b.orderNo;
            if (0 != valu)
            {
                return valu;
            }
        }

        return 0;
    }


    /*#################################################################################
        イベントリストからイベントカードID配列を作成する
    *###############################################################################*/

    public static int[] GetEventCardIdTbl()
    {
        List<int> cid_tbl = new List<int>();
        List<Event> event_list = null;

        // A missing response or event list leaves event_list null, which leads to a null result.
        if (TortezaMenuData.GetEventListResponse() != null)
        {
            event_list = TortezaMenuData.GetEventListResponse().eventList;
        }

        if (event_list != null)
        {
            // Uses local time; an event counts when start ≤ now ≤ end, with both ends inclusive.
            DateTime now_time = DateTime.Now;
            int i, j;

            for (i = 0; i < event_list.Count; i++)
            {
                if (null != event_list[i])
                {
                    if (now_time.CompareTo(event_list[i].endEventDate) <= 0
                        && now_time.CompareTo(event_list[i].startEventDate) >= 0)
                    {
                        for (j = 0; j < event_list[i].eventCardList.Count; j++)
                        {
                            // Duplicates across events are dropped, and the first-seen order is
                            // kept.
                            if (!cid_tbl.Contains(event_list[i].eventCardList[j].cardId))
                            {
                                cid_tbl.Add(event_list[i].eventCardList[j].cardId);
                            }
                        }
                    }
                }
            }
        }

        // An empty result is returned as null, never as an empty array, so callers must check for
        // null.
        if (null == cid_tbl || 0 == cid_tbl.Count)
        {
            return null;
        }

        return cid_tbl.ToArray();
    }
}
