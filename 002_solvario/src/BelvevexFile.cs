using UnityEngine;

/// <summary>
/// File helpers.
/// </summary>
public static class BelvevexFile
{
    /// <summary>
    /// The text of a TextAsset under Resources (path without extension), or null if there is none.
    /// </summary>
    public static string LoadStringFromResource( string path )
    {
        TextAsset asset = Resources.Load<TextAsset>( path );
        if ( asset == null )
        {
            Debug.LogWarning( "Resource not found : " + path );
            return null;
        }
        return asset.text;
    }
}
