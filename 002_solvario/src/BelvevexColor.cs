using UnityEngine;

/// <summary>
/// Colour helpers.
/// </summary>
public static class BelvevexColor
{
    public static Color orange
    {
        get { return new Color( 1f, 0.5f, 0f, 1f ); }
    }

    /// <summary>
    /// All four channels, t clamped to 0..1.
    /// </summary>
    public static Color Lerp( Color a, Color b, float t )
    {
        t = Mathf.Clamp01( t );
        return new Color(
            a.r + ( b.r - a.r ) * t,
            a.g + ( b.g - a.g ) * t,
            a.b + ( b.b - a.b ) * t,
            a.a + ( b.a - a.a ) * t );
    }

    /// <summary>
    /// Colour from 0..255 channels, e.g. HexColor(255,64,96,255).
    /// </summary>
    public static Color HexColor( int r, int g, int b, int a )
    {
        return new Color( r / 255f, g / 255f, b / 255f, a / 255f );
    }
}
