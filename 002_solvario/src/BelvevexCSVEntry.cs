using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One CSV row, read by column name. Numbers use '.' decimals; bools are true/false or 1/0;
/// enums are member names (or numbers); Color is "#RRGGBB[AA]" or "r,g,b[,a]" in 0..1;
/// Vector3 is "x,y[,z]" (quoted in the file). An empty or missing cell gives the
/// type's default.
/// </summary>
public class BelvevexCSVEntry
{
    private Dictionary<string, int> m_header;
    private string[] m_cells;

    public BelvevexCSVEntry( Dictionary<string, int> header, string[] cells )
    {
        m_header = header;
        m_cells = cells;
    }

    /// <summary>
    /// Null when the table has no such column (or the row is shorter).
    /// </summary>
    public string GetString( string header )
    {
        int idx;
        if ( header == null || !m_header.TryGetValue( header, out idx ) || idx >= m_cells.Length )
        {
            return null;
        }
        return m_cells[ idx ];
    }

    public int GetInt( string header )
    {
        return GetValue<int>( header );
    }

    public T GetValue<T>( string header )
    {
        object value = ConvertValue( GetString( header ), typeof( T ) );
        if ( value == null )
        {
            return default( T );
        }
        return (T)value;
    }

    /// <summary>
    /// A new T with each column set onto the public property or field of the same name;
    /// columns without one, or of a type not read from text, are left out.
    /// </summary>
    public T Deserialize<T>() where T : new()
    {
        T obj = new T();
        object boxed = obj;
        Type type = typeof( T );
        PropertyInfo[] props = type.GetProperties( BindingFlags.Public | BindingFlags.Instance );

        foreach ( KeyValuePair<string, int> column in m_header )
        {
            if ( column.Value >= m_cells.Length )
            {
                continue;
            }
            string cell = m_cells[ column.Value ];

            PropertyInfo prop = null;
            for ( int i = 0; i < props.Length; ++i )
            {
                if ( props[ i ].Name == column.Key && props[ i ].CanWrite && props[ i ].GetIndexParameters().Length == 0 )
                {
                    prop = props[ i ];
                    break;
                }
            }
            if ( prop != null )
            {
                object value = ConvertValue( cell, prop.PropertyType );
                if ( value != null )
                {
                    prop.SetValue( boxed, value, null );
                }
                continue;
            }

            FieldInfo field = type.GetField( column.Key, BindingFlags.Public | BindingFlags.Instance );
            if ( field != null && !field.IsInitOnly )
            {
                object value = ConvertValue( cell, field.FieldType );
                if ( value != null )
                {
                    field.SetValue( boxed, value );
                }
            }
        }
        return (T)boxed;
    }

    /// <summary>
    /// The cell as the given type, or null when the type is not read from text; an empty cell
    /// gives the type's default.
    /// </summary>
    private static object ConvertValue( string cell, Type type )
    {
        if ( type == typeof( string ) )
        {
            return cell;
        }

        bool empty = string.IsNullOrEmpty( cell ) || cell.Trim().Length == 0;
        if ( empty )
        {
            return type.IsValueType ? Activator.CreateInstance( type ) : null;
        }

        string s = cell.Trim();
        CultureInfo inv = CultureInfo.InvariantCulture;
        if ( type.IsEnum )
        {
            return Enum.Parse( type, s );
        }
        if ( type == typeof( int ) )
        {
            return int.Parse( s, NumberStyles.Integer, inv );
        }
        if ( type == typeof( float ) )
        {
            return float.Parse( s, NumberStyles.Float, inv );
        }
        if ( type == typeof( bool ) )
        {
            if ( s == "1" ) return true;
            if ( s == "0" ) return false;
            return bool.Parse( s );
        }
        if ( type == typeof( Color ) )
        {
            if ( s.StartsWith( "#" ) )
            {
                string hex = s.Substring( 1 );
                int a = hex.Length >= 8 ? int.Parse( hex.Substring( 6, 2 ), NumberStyles.HexNumber ) : 255;
                return BelvevexColor.HexColor(
                    int.Parse( hex.Substring( 0, 2 ), NumberStyles.HexNumber ),
                    int.Parse( hex.Substring( 2, 2 ), NumberStyles.HexNumber ),
                    int.Parse( hex.Substring( 4, 2 ), NumberStyles.HexNumber ),
                    a );
            }
            float[] c = ParseFloats( s );
            return new Color( c[ 0 ], c[ 1 ], c[ 2 ], c.Length > 3 ? c[ 3 ] : 1f );
        }
        if ( type == typeof( Vector3 ) )
        {
            float[] v = ParseFloats( s );
            return new Vector3( v[ 0 ], v.Length > 1 ? v[ 1 ] : 0f, v.Length > 2 ? v[ 2 ] : 0f );
        }
        return null;
    }

    /// <summary>
    /// "1,2,3" or "(1, 2, 3)" as Unity prints vectors.
    /// </summary>
    private static float[] ParseFloats( string s )
    {
        string[] parts = s.Trim( '(', ')', ' ' ).Split( ',' );
        float[] values = new float[ parts.Length ];
        for ( int i = 0; i < parts.Length; ++i )
        {
            values[ i ] = float.Parse( parts[ i ].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture );
        }
        return values;
    }
}
