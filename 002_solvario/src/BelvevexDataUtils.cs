using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Paths of the app's data folders (each ends with '/', so callers append file names) and data
/// helpers.
/// </summary>
public static class BelvevexDataUtils
{
    /// <summary>
    /// Writable folder for downloaded and saved files.
    /// </summary>
    public static string DataPath()
    {
        return Application.persistentDataPath + "/";
    }

    /// <summary>
    /// Read-only folder of the files shipped with the app.
    /// </summary>
    public static string StreamingAssetsPath()
    {
        return Application.streamingAssetsPath + "/";
    }

    /// <summary>
    /// A local path as a URL WWW can load; paths that already carry a scheme (jar:file://,
    /// http://) are returned as they are.
    /// </summary>
    public static string GetURLPath( string path )
    {
        if ( path.Contains( "://" ) )
        {
            return path;
        }
        return "file://" + path;
    }

    public static string GetPackageName()
    {
        return Application.bundleIdentifier;
    }

    public static T XMLDeserialize<T>( string xml )
    {
        XmlSerializer serializer = new XmlSerializer( typeof( T ) );
        using ( StringReader reader = new StringReader( xml ) )
        {
            return (T)serializer.Deserialize( reader );
        }
    }
}
