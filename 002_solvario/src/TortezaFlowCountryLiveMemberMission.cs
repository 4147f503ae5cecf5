using UnityEngine;

/// <summary>
/// Nationwide-tour member mission screen; it adds nothing to TortezaFlowBase.
/// </summary>
public class TortezaFlowCountryLiveMemberMission : TortezaFlowBase {
}
