/*
 * Builds a table of scroll message records from CSV text, keyed by ID. Each row's View column
 * decides whether the message is shown always, never, or under a condition, and the raw string
 * stays in ViewStr for the condition case.
 */
using UnityEngine;
using System.Collections.Generic;

public class TortezaScrollData
{
    public enum eView
    {
        enable = 0,
        disable,
        condition,
    }

    public int ID { get; private set; } // ID
    public int No { get; private set; } // No
    public string Message { get; private set; } // メッセージ
    public string ViewStr { get; private set; } // 表示されるかどうか

    public eView ViewType { get; private set; }

    private static Dictionary<string, int> pf;

    /// <summary>
    /// CSVデータテキストを解析し辞書型にして返す
    /// </summary>
    /// <param name="csv_str">CSVの元になるテキスト</param>
    /// <returns>解析結果を格納した辞書型</returns>
    public static Dictionary<int, TortezaScrollData> ParseToDic( string csv_str )
    {
        Dictionary<int, TortezaScrollData> a_dict = new Dictionary<int, TortezaScrollData>();
        BelvevexCSVObject cs = BelvevexCSVParser.Parse( csv_str );

        TortezaScrollData d;
        for ( int i = 0, max = cs.Entry.Count; i < max; i++ ) {
            d = new TortezaScrollData();
            d.ID = cs.Entry[i].GetInt( "ID" );
            d.No = cs.Entry[i].GetInt( "No" );
            d.Message = cs.Entry[i].GetString( "Message" );

            d.ViewStr = cs.Entry[i].GetString( "View" );

            // "○" maps to enable and "×" to disable; any other text, an empty cell included, falls
            // into condition.
            switch ( d.ViewStr ) {
                case "○":
                    d.ViewType = eView.enable;
                    break;
                case "×":
                    d.ViewType = eView.disable;
                    break;
                default:
                    d.ViewType = eView.condition;
                    break;
            }

            // The first row with a given ID is kept; later duplicates are only logged and dropped.
            if ( a_dict.ContainsKey( d.ID ) ) {
                Debug.Log( "$$$ TortezaScrollData Dict already contains:" + d.ID );
            } else {
                a_dict.Add( d.ID, d );
            }
        }

        return a_dict;
    }
}
