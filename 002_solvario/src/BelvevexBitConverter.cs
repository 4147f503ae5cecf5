using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Byte forms of the Unity values in the AE data: little-endian floats (Vector3 = x,y,z;
/// Color = r,g,b,a) and fixed-size zero-padded UTF-8 strings.
/// </summary>
public static class BelvevexBitConverter
{
    public static byte[] GetBytes( Vector3 vec )
    {
        byte[] bytes = new byte[ 12 ];
        Array.Copy( BitConverter.GetBytes( vec.x ), 0, bytes, 0, 4 );
        Array.Copy( BitConverter.GetBytes( vec.y ), 0, bytes, 4, 4 );
        Array.Copy( BitConverter.GetBytes( vec.z ), 0, bytes, 8, 4 );
        return bytes;
    }

    public static byte[] GetBytes( Color color )
    {
        byte[] bytes = new byte[ 16 ];
        Array.Copy( BitConverter.GetBytes( color.r ), 0, bytes, 0, 4 );
        Array.Copy( BitConverter.GetBytes( color.g ), 0, bytes, 4, 4 );
        Array.Copy( BitConverter.GetBytes( color.b ), 0, bytes, 8, 4 );
        Array.Copy( BitConverter.GetBytes( color.a ), 0, bytes, 12, 4 );
        return bytes;
    }

    /// <summary>
    /// Exactly size bytes: the string cut or padded with zeros.
    /// </summary>
    public static byte[] GetBytes( string str, int size )
    {
        byte[] bytes = new byte[ size ];
        if ( str != null )
        {
            byte[] text = Encoding.UTF8.GetBytes( str );
            Array.Copy( text, bytes, Math.Min( text.Length, size ) );
        }
        return bytes;
    }

    public static Vector3 ToVec3( byte[] bytes, int pos )
    {
        return new Vector3(
            BitConverter.ToSingle( bytes, pos ),
            BitConverter.ToSingle( bytes, pos + 4 ),
            BitConverter.ToSingle( bytes, pos + 8 ) );
    }

    public static Color ToColor( byte[] bytes, int pos )
    {
        return new Color(
            BitConverter.ToSingle( bytes, pos ),
            BitConverter.ToSingle( bytes, pos + 4 ),
            BitConverter.ToSingle( bytes, pos + 8 ),
            BitConverter.ToSingle( bytes, pos + 12 ) );
    }

    /// <summary>
    /// The string in len bytes at pos, up to its first zero byte.
    /// </summary>
    public static string ToString( byte[] bytes, int pos, int len )
    {
        int end = pos;
        while ( end < pos + len && bytes[ end ] != 0 )
        {
            ++end;
        }
        return Encoding.UTF8.GetString( bytes, pos, end - pos );
    }
}
