/*
 * Parses server replies into WWWResponse<T> and keeps the session cookie. getDataAll stores any
 * Set-Cookie from the reply before mapping the body with LitJson, and setCookie builds the next
 * request's header from that stored value. The cookie is one static string for all calls, so the
 * last Set-Cookie seen wins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using qualanex.response;

namespace util
{
	/// <summary>
	/// サーバー応答(JSON)の解析とクッキー保持.
	/// </summary>
	public class HttpJson
	{
		/// <summary>サーバーが最後にセットしたクッキー(名前=値)</summary>
		private static string m_cookie = null;

		/// <summary>
		/// 応答全体(WWWResponse)を取得. nullは返さず、解析できない時は空のWWWResponse(resObject==null)を返す.
		/// </summary>
		public static WWWResponse<T> getDataAll<T>( WWW www )
		{
			WWWResponse<T> ret = null;

			try
			{
				// Saving first keeps the cookie even when the body then fails to parse.
				saveCookie( www );
				ret = JsonMapper.ToObject<WWWResponse<T>>( www.text );
			}
			catch ( System.Exception e )
			{
				Debug.Log( "HttpJson parse error: " + e.Message );
				ret = null;
			}

			// Handles both a caught parse error and a parse that yields null, so callers never
			// receive null.
			if ( ret == null ) {
				ret = new WWWResponse<T>();
			}
			return ret;
		}

		/// <summary>
		/// 応答のresObjectを取得. 解析できない時はdefault(null).
		/// </summary>
		public static T getData<T>( WWW www )
		{
			return getDataAll<T>( www ).resObject;
		}

		/// <summary>
		/// リクエストヘッダ取得. サーバーがクッキーをセットしていれば"Cookie"を入れる.
		/// </summary>
		public static Hashtable setCookie()
		{
			Hashtable header = new Hashtable();
			if ( !string.IsNullOrEmpty( m_cookie ) ) {
				header["Cookie"] = m_cookie;
			}
			return header;
		}

		/// <summary>
		/// 応答ヘッダのSet-Cookieを覚える.
		/// </summary>
		private static void saveCookie( WWW www )
		{
			if ( www.responseHeaders == null ) {
				return;
			}
			foreach ( KeyValuePair<string, string> kv in www.responseHeaders ) {
				if ( string.Equals( kv.Key, "SET-COOKIE", System.StringComparison.OrdinalIgnoreCase ) && !string.IsNullOrEmpty( kv.Value ) ) {
					// 属性(Path等)は除き、名前=値だけを送り返す.
					int end = kv.Value.IndexOf( ';' );
					// For "id=abc; Path=/" end is 6, so m_cookie becomes "id=abc".
					m_cookie = ( end >= 0 ) ? kv.Value.Substring( 0, end ) : kv.Value;
				}
			}
		}
	}
}
