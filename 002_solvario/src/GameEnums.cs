/// <summary>
/// Small enums for event period and ranking views, GUI open, idle and close phases, HTTP connection
/// targets, item types with NONE as -1, and member push settings.
/// </summary>
public enum eEventPeriodType {
    TOTAL = 1,
    MONTHLY = 2,
}

public enum eEventRankingType {
    RANK = 1,
    AROUND = 2,
    FRIEND = 3,
}

public enum eGuiState {
    non = 0,
    open = 1,
    idle = 2,
    close = 3,
}

public enum eHttpConnectType {
    MAIN = 0,
    LOCAL = 1,
    TEST = 2,
    FORWARD = 3,
}

public enum eItemType {
    NONE = -1,
    TICKET = 1,
    EVENT = 2,
    MOVIE_RECOVER = 3,
    TROPHY = 4,
}

public enum eSetupMemberPushType {
    ALL = 1,
    FAVORITE = 2,
    BLOCK = 3,
}
