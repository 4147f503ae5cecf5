using UnityEngine;

/// <summary>
/// Inspector list grouping several TortezaSpriteChange components.
/// </summary>
public class TortezaSpriteChangeList : MonoBehaviour {
	public TortezaSpriteChange[]	m_sprite_change_list;
}
