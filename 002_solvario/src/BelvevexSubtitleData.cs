/*
 * Builds subtitle data from CSV text: BelvevexCSVParser splits the string into entries, and each
 * entry becomes a BelvevexSubtitleEntry in order. A row that fails to parse is logged with its
 * zero-based index, and the exception is thrown again, so one bad row aborts the whole parse.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 자막 데이터
/// </summary>
public class BelvevexSubtitleData
{
    public BelvevexSubtitleData()
    {
        SubList = new List<BelvevexSubtitleEntry>();
    }

    public List<BelvevexSubtitleEntry> SubList { get; set; }

    /// <summary>
    /// 자막 데이터 스트립 파싱
    /// </summary>
    /// <param name="subs"></param>
    /// <returns></returns>
    public static BelvevexSubtitleData ParseSubs( string subs )
    {
        BelvevexSubtitleData data = new BelvevexSubtitleData();

        BelvevexCSVObject csv = BelvevexCSVParser.Parse( subs );
        // When the parser returns null, the result is an empty SubList rather than null.
        if ( null != csv )
        {
            for ( int i = 0; i < csv.Entry.Count; ++i )
            {
                try
                {
                    BelvevexSubtitleEntry entry = BelvevexSubtitleEntry.ParseCSV( csv.Entry[ i ] );
                    data.SubList.Add( entry );
                }
                catch( System.Exception log )
                {
                    Debug.LogWarning( "Parse error in line : " + i + " : " + log );
                    throw log;
                }
            }
        }
        else
        {  
        }

        return data;
    }
}
