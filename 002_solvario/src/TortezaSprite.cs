using UnityEngine;

/// <summary>
/// Holds one sprite chosen in the inspector for other scripts to read.
/// </summary>
public class TortezaSprite : MonoBehaviour {
	/// <summary>
	/// 設定する画像
	/// </summary>
	public Sprite m_sprite;
}
