/*
 * Mission selection screen for the nationwide tour; it adds nothing to TortezaFlowBase.
 */
using UnityEngine;

public class TortezaFlowCountryLiveMissionSel : TortezaFlowBase {
}
