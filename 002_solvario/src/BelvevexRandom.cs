using UnityEngine;

/// <summary>
/// Random picks over UnityEngine.Random.
/// </summary>
public static class BelvevexRandom
{
    /// <summary>
    /// An integer from min to max, both included: Int(0, 7) can return 7.
    /// </summary>
    public static int Int( int min, int max )
    {
        return Random.Range( min, max + 1 );
    }

    public static T FromArray<T>( T[] array )
    {
        return array[ Random.Range( 0, array.Length ) ];
    }

    /// <summary>
    /// True with probability rate (0..1).
    /// </summary>
    public static bool Chance( float rate )
    {
        return Random.value < rate;
    }
}
