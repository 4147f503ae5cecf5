using UnityEngine;

/// <summary>
/// Inspector-set textures of one material holder part, one per material slot.
/// </summary>
public class CTextureArray : MonoBehaviour
{
	public Texture[] m_tex;

	public Texture GetTexture( int no )
	{
		return m_tex[no];
	}
}
