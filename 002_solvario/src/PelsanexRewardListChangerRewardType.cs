/// <summary>報酬タイプ定義</summary>
public enum PelsanexRewardListChangerRewardType
{
    // /////////////////////////////////////////
    // R0.64以前の報酬情報
    // /////////////////////////////////////////
    e01_Exp = 0,
    e01_Coin,
    e01_Kon,
    e01_Koban,

    // /////////////////////////////////////////
    // 特訓の時に使用
    // /////////////////////////////////////////
    e01_MemberExp,

    // /////////////////////////////////////////
    // アイテム情報
    // /////////////////////////////////////////
    eItem_begin = 5,

    /// <summary>
    /// eItem_begin is fixed at 5, right after e01_MemberExp (4), and this entry shares that value,
    /// so item types run from 5 to 12.
    /// </summary>
    e02_Tiket_card = eItem_begin,   // カードガチャ（ノーマル）ガチャチケット
    e02_Tiket_avter,                // アバターガチャ（一種）ガチャチケット
    e02_Tiket_event_card,           // カードガチャ（イベント）ガチャチケット
    e02_Tiket_event_avatar,         // アバターガチャ（イベント）ガチャチケット
    e02_Tiket_card_half,            // カードガチャ（１０連）ガチャチケット
    e02_Tiket_avatar_half,          // アバターガチャ（１０連）ガチャチケット
    e02_Syougou,
    e02_EventItem,
    /// <summary>
    /// This is set explicitly to 13, one past e02_EventItem. An added item type would take 13 and
    /// collide with eCard_begin unless this value is raised.
    /// </summary>
    eItem_end       = 13,

    // /////////////////////////////////////////
    // カード情報
    // /////////////////////////////////////////
    eCard_begin = eItem_end,
    e03_Card = eCard_begin, // カード
    e03_avatarCard,         // アバター
    /// <summary>
    /// 15 is one past e03_avatarCard (14), and eNum takes it as the count of values 0 to 14. eNon
    /// (-1) lies outside every range.
    /// </summary>
    eCard_end       = 15,
    eNum = eCard_end,
    eNon = -1,
};
