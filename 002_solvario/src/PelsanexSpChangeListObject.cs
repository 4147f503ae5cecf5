using UnityEngine;

/// <summary>
/// Sprite-change slots of one row, the sprite counterpart of PelsanexTextListObject; m_list is
/// the inspector list.
/// </summary>
public class PelsanexSpChangeListObject
{
	public TortezaSpriteChangeList	m_list;
}
