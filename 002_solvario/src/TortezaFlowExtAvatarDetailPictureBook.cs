using UnityEngine;

/// <summary>
/// Avatar picture book detail screen; it is an empty subclass of TortezaFlowBase.
/// </summary>
public class TortezaFlowExtAvatarDetailPictureBook : TortezaFlowBase {
}
