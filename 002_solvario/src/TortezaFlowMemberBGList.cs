using UnityEngine;

/// <summary>
/// Empty flow step that adds nothing to TortezaFlowBase; behaviour comes entirely from the base class.
/// </summary>
public class TortezaFlowMemberBGList : TortezaFlowBase
{
}
