using UnityEngine;

/// <summary>
/// Editor scene-view drawing for the UI scripts' OnDrawGizmos. Gizmos are drawn only by the
/// editor's scene view, which does not exist here, so there is nothing to draw.
/// </summary>
public static class BelvevexGizmos
{
    public static Color DefaultColor { get; set; }

    public static void DrawRectTransform( RectTransform rectTransform )
    {
    }

    public static void DrawRay( Ray ray, float length )
    {
    }
}
