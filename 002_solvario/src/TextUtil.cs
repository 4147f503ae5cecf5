using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// テキストの分類 (Resources/Text/&lt;name&gt;).
/// </summary>
public enum eText {
	System = 0,
}

/// <summary>
/// キー指定のテキスト取得. Each category is a "key,text" table in Resources/Text/&lt;category&gt;;
/// a key the table does not hold comes back as the key itself.
/// </summary>
public static class TextUtil {
	private static Dictionary<eText, Dictionary<string, string>> m_text_dic = new Dictionary<eText, Dictionary<string, string>>();

	public static string GetTextData( eText category, string key ) {
		Dictionary<string, string> dic;
		if( !m_text_dic.TryGetValue( category, out dic ) ) {
			dic = new Dictionary<string, string>();
			TextAsset asset = Resources.Load( "Text/" + category.ToString() ) as TextAsset;
			if( asset != null ) {
				string[] lines = asset.text.Split( '\n' );
				for( int i = 0; i < lines.Length; i++ ) {
					int pos = lines[i].IndexOf( ',' );
					if( pos > 0 ) {
						dic[lines[i].Substring( 0, pos ).Trim()] = lines[i].Substring( pos + 1 ).TrimEnd( '\r' );
					}
				}
			}
			m_text_dic[category] = dic;
		}
		string text;
		if( dic.TryGetValue( key, out text ) ) {
			return text;
		}
		return key;
	}
}
