/// <summary>
/// A plain record of id, type and price, alongside enums for dialog button layouts, button labels,
/// error kinds, titles, line-count sizes and request results.
/// </summary>
public struct TortezaGachaInfo {

    public int id;
    public int type;
    public int price;
	};

public enum eDialogButtonType {
    gage = 0,
    /// <summary>
    /// one_btn and two_btn have values equal to their button counts, and gage is 0.
    /// </summary>
    one_btn = 1,
    two_btn = 2,
}

public enum edtDialogButtonTex {
    close = 0,
    ok = 1,
    cancel = 2,
    consent = 3,
    retry = 4,
    onemore = 5,
    back = 6,
    redo = 7,
    buy = 8,
    application_ok = 9,
    application_ng = 10,
    challenge_ok = 11,
    challenge_ng = 12,
    send = 13,
    search = 14,
    deletion = 15,
    sign_up = 16,
    registered = 17,
    expansion = 18,
    recovery = 19,
    change = 20,
    release = 21,
    yes = 22,
    no = 23,
    tobasu = 24,
    list_view = 25,
}

public enum edtDialogErrorType {
    retry_error = 0,
    session_error = 1,
    retry_close = 2,
}

public enum edtDialogTitle {
    confirm = 0,
    download = 1,
    error = 2,
    revue = 3,
    one_point = 4,
}

public enum edtDialogType {
    /// <summary>
    /// dialog_none at -1 lies below the sized layouts, which count up from 0.
    /// </summary>
    dialog_none = -1,
    dialog_line_3 = 0,
    dialog_line_6 = 1,
    dialog_line_10 = 2,
    dialog_line_20 = 3,
}

/// <summary>
/// Result of TortezaServerConnect.GetResponseResult once the request has ended (1 = success).
/// </summary>
public enum edtRequestResult {
    Success = 1,
}
