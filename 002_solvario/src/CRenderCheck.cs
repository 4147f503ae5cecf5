using UnityEngine;

/// <summary>
/// Tells whether the parts of a model draw with SkinnedMeshRenderer (true) or MeshRenderer.
/// </summary>
public class CRenderCheck : MonoBehaviour
{
	public bool m_IsSkinMeshRender;
}
