using System.Globalization;
using UnityEngine;

/// <summary>
/// Colour-space conversions and time parsing.
/// </summary>
public static class BelvevexMath
{
    /// <summary>
    /// Hue, saturation and value, each in 0..1 (hue 0 = red); grey gives hue 0.
    /// </summary>
    public static void RGBToHSV( Color color, ref float h, ref float s, ref float v )
    {
        float max = Mathf.Max( color.r, Mathf.Max( color.g, color.b ) );
        float min = Mathf.Min( color.r, Mathf.Min( color.g, color.b ) );
        float delta = max - min;

        v = max;
        s = ( max > 0f ) ? delta / max : 0f;
        if ( delta <= 0f )
        {
            h = 0f;
            return;
        }

        float hue;
        if ( max == color.r )
        {
            hue = ( color.g - color.b ) / delta;
        }
        else if ( max == color.g )
        {
            hue = 2f + ( color.b - color.r ) / delta;
        }
        else
        {
            hue = 4f + ( color.r - color.g ) / delta;
        }
        hue /= 6f;
        if ( hue < 0f )
        {
            hue += 1f;
        }
        h = hue;
    }

    /// <summary>
    /// Opaque colour from hue, saturation and value in 0..1; hue wraps around.
    /// </summary>
    public static Color HSVToRGB( ref float h, ref float s, ref float v )
    {
        float hue = ( h - Mathf.Floor( h ) ) * 6f;
        int sector = (int)hue;
        float f = hue - sector;
        float p = v * ( 1f - s );
        float q = v * ( 1f - s * f );
        float t = v * ( 1f - s * ( 1f - f ) );

        switch ( sector )
        {
            case 0: return new Color( v, t, p, 1f );
            case 1: return new Color( q, v, p, 1f );
            case 2: return new Color( p, v, t, 1f );
            case 3: return new Color( p, q, v, 1f );
            case 4: return new Color( t, p, v, 1f );
            default: return new Color( v, p, q, 1f );
        }
    }

    /// <summary>
    /// Seconds from a 24-hour clock time "hh:mm:ss[.fff]" ("mm:ss" and "ss" also read),
    /// e.g. "00:01:02.5" gives 62.5.
    /// </summary>
    public static float ParseTime24( string time )
    {
        string[] parts = time.Trim().Split( ':' );
        float seconds = 0f;
        for ( int i = 0; i < parts.Length; ++i )
        {
            seconds = seconds * 60f + float.Parse( parts[ i ].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture );
        }
        return seconds;
    }
}
