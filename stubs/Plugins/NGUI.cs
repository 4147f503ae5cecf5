// Stand-in for NGUI (Tasharen's Unity UI kit): the two components the game names. Nothing is
// drawn here, so a bitmap font has no data to hold and a panel has no draw calls to rebuild.
using UnityEngine;

/// <summary>
/// NGUI bitmap font component (GetComponent&lt;UIFont&gt;, BelvevexUIText.uiFont).
/// </summary>
public class UIFont : MonoBehaviour
{
}

/// <summary>
/// NGUI panel; Refresh forces its widgets to be rebuilt.
/// </summary>
public class UIPanel : MonoBehaviour
{
	public void Refresh()
	{
	}
}
