using UnityEngine;

/// <summary>
/// Inspector list grouping several TortezaTextBase components, the text counterpart of
/// TortezaSpriteChangeList.
/// </summary>
public class PelsanexTextBaseList : MonoBehaviour {
	public TortezaTextBase[]	m_tetxBase_list;
}
