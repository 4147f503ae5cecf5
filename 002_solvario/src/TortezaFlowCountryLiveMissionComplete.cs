using UnityEngine;

/// <summary>
/// Nationwide-tour mission complete screen; all of its behaviour comes from TortezaFlowBase.
/// </summary>
public class TortezaFlowCountryLiveMissionComplete : TortezaFlowBase {
}
