using UnityEngine;

/// <summary>
/// フェード. The darkening overlay of a card; SetEnable shows or hides it.
/// </summary>
public class TortezaFade : MonoBehaviour {
	public void SetEnable( bool flg ) {
		gameObject.SetActive( flg );
	}
}
