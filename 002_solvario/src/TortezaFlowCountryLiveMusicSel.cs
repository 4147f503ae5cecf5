using UnityEngine;

/// <summary>
/// Nationwide-tour music selection screen; it declares no members and relies on TortezaFlowBase.
/// </summary>
public class TortezaFlowCountryLiveMusicSel : TortezaFlowBase {
}
