//シーンごとに新規作成

using UnityEngine;

namespace elreria
{
    public static class PelsanexTextTable
    {
        /// <summary>
        /// The index order is the lookup key: GetText casts its enum argument to int, so the enum
        /// values must follow this order, and valid indexes are 0 to 6.
        /// </summary>
        private static string[] m_text_tbl = new string[] {
            "通信に\n失敗しました\nホームに戻ります",                                 //common_error
            "イベントの表示時間が\n終了しました\nホームに戻ります",          //display_time_finish
            "ランキングの取得に\n失敗しました\nイベントTOPに戻ります",        //ranking_get_fail
            "ランキング集計データがありません\n集計データは一定時間ごとに更新されます",//ranking_stat_data_error
            "まだランキングに登録されていません\nランキングリストに反映されるまで\nしばらくお待ちください",//ranking_player_data_error
            "ランキング集計データがありません\n集計データは一定時間ごとに更新されます\nイベントTOPに戻ります",//ranking_data_error
            "出現中の\nチャレンジミッションを\nあきらめますか？",
        };
        
        public static string GetText(eTextTblYm no)
        {
            return m_text_tbl[(int)no];
        }
        /// <summary>
        /// Indexes outside 0 to 6 throw IndexOutOfRangeException.
        /// </summary>
        public static string GetText(int no)
        {
            return m_text_tbl[no];
        }
    }
}
