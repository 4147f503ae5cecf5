/// <summary>
/// Index enums for event gift cards, reward icons, top-screen buttons and texts. Each ends with a
/// count member, and any -1 "none" marker is declared after it so it leaves the count unchanged.
/// </summary>
public enum eYmEventGiftCardTexId {
    eCardId01 = 0,
    eCardId02,
    eCardId03,
    eCardId04,
    eCardId05,
    eCardIdNum,
}

public enum eYmEventRewardIconId {
    eIconId01_Koban = 0,
    eIconId02_Coin,
    eIconId03_Kon,

    /// <summary>
    /// This takes the value 3 and is shared by eIconId04_Gatya_Card, so ticket icons run from 3 to
    /// 6.
    /// </summary>
    eIconTiketBegin,
    eIconId04_Gatya_Card = eIconTiketBegin,
    eIconId05_Gatya_Avter,
    eIconId06_Gatya_Card_half,
    eIconId07_Gatya_Avter_half,
    eIconTiketEnd,

    /// <summary>
    /// eIconTiketEnd (7) doubles as the heart icon, which makes eIconId_IconNum 8.
    /// </summary>
    eIconId08_Heart = eIconTiketEnd,
    eIconId_IconNum,
}

public enum eYmEventTopRuleBtnTexId {
    eBtnTex01HowTo = 0,
    eBtnTex02Ranking,
    eBtnTex03Reward,
    eBtnTex04AllUserQuest,
    eBtnTexIdNum,
    eBtnIdNon = -1,
}

public enum eYmEventTopStartBtnTexId {
    eBtnTex01ZenkokuLive = 0,
    eBtnTex02LiveExprience,
    eBtnTex03Try,
    eBtnTex04Retired,
    eBtnTex05RhythmGame,
    eBtnTex06LiveGame,
    eBtnTexIdNum,
    eBtnTexIdNon = -1,
}

public enum eYmEventTopTextId {
    eText01NextPoint = 0,
    eText02TotalPoint,
    eText03NextReward,
    eTextNum,
}
