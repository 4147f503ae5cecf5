/*
 * Sister city screen of the nationwide tour; all its behaviour comes from TortezaFlowBase.
 */
using UnityEngine;

public class TortezaFlowCountryLiveSisterCity : TortezaFlowBase {
}
