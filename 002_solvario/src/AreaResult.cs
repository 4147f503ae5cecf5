/// <summary>
/// Enums for area rank, finish type, total rank, full-combo grade and music rank. eAreaTotalRank
/// doubles each eAreaRank value (A 3 → 6), and eLiveMusicRank runs the other way, with EXC at 0.
/// </summary>
public enum eAreaRank{
    D = 0,
    C = 1,
    B = 2,
    A = 3,
    S = 4,
    EXC = 5,
}

public enum eAreaFinishType{
    CLEAR = 1,
    CLEAR_MISSION = 2,
    STOP = 3,
    RETIRE = 4,
    RETIRE_MISSION = 5,
    RETIRE_SELF = 6,
}

public enum eAreaTotalRank {
    D = 0,
    C = 2,
    B = 4,
    A = 6,
    S = 8,
    EXC =10,
}

public enum eAreaFullComboType {
    MISS = 0,
    GOOD,
    PERFECT,
}

public enum eLiveMusicRank {
    EXC = 0,
    S = 1,
    A = 2,
    B = 3,
    C = 4,
    D = 5,
}
