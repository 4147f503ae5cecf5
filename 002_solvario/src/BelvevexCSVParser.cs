using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Reads CSV tables: the first row names the columns, every further row is one entry.
/// Cells may be quoted ("a, b" or "say ""hi"""); empty lines are skipped.
/// </summary>
public static class BelvevexCSVParser
{
    /// <summary>
    /// Returns null for null text.
    /// </summary>
    public static BelvevexCSVObject Parse( string text )
    {
        if ( text == null )
        {
            return null;
        }

        List<string[]> rows = ReadRows( text );
        BelvevexCSVObject csv = new BelvevexCSVObject();
        if ( rows.Count == 0 )
        {
            return csv;
        }

        Dictionary<string, int> header = new Dictionary<string, int>();
        for ( int i = 0; i < rows[ 0 ].Length; ++i )
        {
            string name = rows[ 0 ][ i ].Trim();
            // A repeated column name keeps its first column.
            if ( name.Length > 0 && !header.ContainsKey( name ) )
            {
                header.Add( name, i );
            }
        }

        for ( int i = 1; i < rows.Count; ++i )
        {
            csv.Entry.Add( new BelvevexCSVEntry( header, rows[ i ] ) );
        }
        return csv;
    }

    /// <summary>
    /// One object per row, columns set onto the properties and fields of the same name.
    /// </summary>
    public static List<T> ParseList<T>( string text ) where T : new()
    {
        BelvevexCSVObject csv = Parse( text );
        List<T> list = new List<T>( csv.Entry.Count );
        for ( int i = 0; i < csv.Entry.Count; ++i )
        {
            list.Add( csv.Entry[ i ].Deserialize<T>() );
        }
        return list;
    }

    /// <summary>
    /// One object per row, keyed by the integer column keyHeader; a repeated key throws.
    /// </summary>
    public static Dictionary<int, T> ParseToDict<T>( string text, string keyHeader ) where T : new()
    {
        BelvevexCSVObject csv = Parse( text );
        Dictionary<int, T> dict = new Dictionary<int, T>();
        for ( int i = 0; i < csv.Entry.Count; ++i )
        {
            dict.Add( csv.Entry[ i ].GetInt( keyHeader ), csv.Entry[ i ].Deserialize<T>() );
        }
        return dict;
    }

    /// <summary>
    /// One value per row (e.g. an enum named in the cell) from column valueHeader, keyed by the
    /// integer column idHeader.
    /// </summary>
    public static Dictionary<int, T> ParseToDict<T>( string text, string idHeader, string valueHeader )
    {
        BelvevexCSVObject csv = Parse( text );
        Dictionary<int, T> dict = new Dictionary<int, T>();
        for ( int i = 0; i < csv.Entry.Count; ++i )
        {
            dict.Add( csv.Entry[ i ].GetInt( idHeader ), csv.Entry[ i ].GetValue<T>( valueHeader ) );
        }
        return dict;
    }

    /// <summary>
    /// One object per row, keyed by column keyHeader read as TKey (e.g. an enum).
    /// </summary>
    public static Dictionary<TKey, TValue> ParseToDict<TKey, TValue>( string text, string keyHeader ) where TValue : new()
    {
        BelvevexCSVObject csv = Parse( text );
        Dictionary<TKey, TValue> dict = new Dictionary<TKey, TValue>();
        for ( int i = 0; i < csv.Entry.Count; ++i )
        {
            dict.Add( csv.Entry[ i ].GetValue<TKey>( keyHeader ), csv.Entry[ i ].Deserialize<TValue>() );
        }
        return dict;
    }

    /// <summary>
    /// Splits the text into rows of cells; a quoted cell may hold commas, line breaks and
    /// doubled quotes.
    /// </summary>
    private static List<string[]> ReadRows( string text )
    {
        List<string[]> rows = new List<string[]>();
        List<string> cells = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        bool rowHasData = false;

        int start = ( text.Length > 0 && text[ 0 ] == '\uFEFF' ) ? 1 : 0;
        for ( int i = start; i < text.Length; ++i )
        {
            char c = text[ i ];
            if ( quoted )
            {
                if ( c == '"' )
                {
                    if ( i + 1 < text.Length && text[ i + 1 ] == '"' )
                    {
                        cell.Append( '"' );
                        ++i;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else
                {
                    cell.Append( c );
                }
                continue;
            }

            if ( c == '"' )
            {
                quoted = true;
                rowHasData = true;
            }
            else if ( c == ',' )
            {
                cells.Add( cell.ToString() );
                cell.Length = 0;
                rowHasData = true;
            }
            else if ( c == '\r' || c == '\n' )
            {
                if ( c == '\r' && i + 1 < text.Length && text[ i + 1 ] == '\n' )
                {
                    ++i;
                }
                EndRow( rows, cells, cell, ref rowHasData );
            }
            else
            {
                cell.Append( c );
                rowHasData = true;
            }
        }
        EndRow( rows, cells, cell, ref rowHasData );
        return rows;
    }

    private static void EndRow( List<string[]> rows, List<string> cells, StringBuilder cell, ref bool rowHasData )
    {
        if ( rowHasData )
        {
            cells.Add( cell.ToString() );
            rows.Add( cells.ToArray() );
        }
        cells.Clear();
        cell.Length = 0;
        rowHasData = false;
    }
}
