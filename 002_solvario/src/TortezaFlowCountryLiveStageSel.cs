using UnityEngine;

/// <summary>
/// Nationwide-tour stage selection screen; all of its behaviour comes from TortezaFlowBase.
/// </summary>
public class TortezaFlowCountryLiveStageSel : TortezaFlowBase {
}
