using UnityEngine;

/// <summary>
/// Nationwide-tour movie selection screen; it is an empty subclass of TortezaFlowBase.
/// </summary>
public class TortezaFlowCountryLiveMovieSel : TortezaFlowBase {
}
