// Stand-in for the game's server: JSON writing and form reading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Text;
using LitJson;

namespace GameServerStandIn
{
	/// <summary>
	/// Writes objects as JSON the way the client's LitJson reads them back: only public instance fields
	/// (no static or const ones, which LitJson would try to set), nulls left out so field initializers
	/// stay, dates as ISO strings ("yyyy-MM-ddTHH:mm:ss"), ints and longs as whole numbers.
	/// </summary>
	public static class Json
	{
		public static string Write( object obj )
		{
			StringBuilder sb = new StringBuilder();
			WriteValue( sb, obj );
			return sb.ToString();
		}

		private static void WriteValue( StringBuilder sb, object v )
		{
			if ( v == null ) { sb.Append( "null" ); return; }
			switch ( v )
			{
				case string s: WriteString( sb, s ); return;
				case bool b: sb.Append( b ? "true" : "false" ); return;
				case int i: sb.Append( i.ToString( CultureInfo.InvariantCulture ) ); return;
				case long l: sb.Append( l.ToString( CultureInfo.InvariantCulture ) ); return;
				case short sh: sb.Append( sh.ToString( CultureInfo.InvariantCulture ) ); return;
				case byte by: sb.Append( by.ToString( CultureInfo.InvariantCulture ) ); return;
				case double d: WriteDouble( sb, d ); return;
				case float f: WriteDouble( sb, f ); return;
				case DateTime dt: WriteString( sb, dt.ToString( "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture ) ); return;
				case Enum e: sb.Append( Convert.ToInt64( e, CultureInfo.InvariantCulture ).ToString( CultureInfo.InvariantCulture ) ); return;
				case IDictionary dic:
				{
					sb.Append( '{' );
					bool first = true;
					foreach ( DictionaryEntry kv in dic )
					{
						if ( !first ) sb.Append( ',' );
						first = false;
						WriteString( sb, Convert.ToString( kv.Key, CultureInfo.InvariantCulture ) );
						sb.Append( ':' );
						WriteValue( sb, kv.Value );
					}
					sb.Append( '}' );
					return;
				}
				case IEnumerable list:
				{
					sb.Append( '[' );
					bool first = true;
					foreach ( object item in list )
					{
						if ( !first ) sb.Append( ',' );
						first = false;
						WriteValue( sb, item );
					}
					sb.Append( ']' );
					return;
				}
			}
			sb.Append( '{' );
			bool firstField = true;
			foreach ( FieldInfo fi in v.GetType().GetFields( BindingFlags.Public | BindingFlags.Instance ) )
			{
				object fv = fi.GetValue( v );
				if ( fv == null ) continue;
				if ( !firstField ) sb.Append( ',' );
				firstField = false;
				WriteString( sb, fi.Name );
				sb.Append( ':' );
				WriteValue( sb, fv );
			}
			sb.Append( '}' );
		}

		private static void WriteDouble( StringBuilder sb, double d )
		{
			if ( double.IsNaN( d ) || double.IsInfinity( d ) ) d = 0;
			string s = d.ToString( "R", CultureInfo.InvariantCulture );
			// LitJson reads a number with a point as double; a whole double keeps its ".0".
			if ( s.IndexOf( '.' ) < 0 && s.IndexOf( 'E' ) < 0 ) s += ".0";
			sb.Append( s );
		}

		private static void WriteString( StringBuilder sb, string s )
		{
			sb.Append( '"' );
			foreach ( char c in s )
			{
				switch ( c )
				{
					case '"': sb.Append( "\\\"" ); break;
					case '\\': sb.Append( "\\\\" ); break;
					case '\n': sb.Append( "\\n" ); break;
					case '\r': sb.Append( "\\r" ); break;
					case '\t': sb.Append( "\\t" ); break;
					default:
						if ( c < 0x20 ) sb.Append( "\\u" ).Append( ((int)c).ToString( "x4" ) );
						else sb.Append( c );
						break;
				}
			}
			sb.Append( '"' );
		}

		/// <summary>A number of a parsed JSON value (int, long, double or numeric string), else the default.</summary>
		public static long ToLong( JsonData d, long def = 0 )
		{
			if ( d == null ) return def;
			if ( d.IsInt ) return (int)d;
			if ( d.IsLong ) return (long)d;
			if ( d.IsDouble ) return (long)(double)d;
			if ( d.IsString && long.TryParse( (string)d, NumberStyles.Integer, CultureInfo.InvariantCulture, out long r ) ) return r;
			return def;
		}

		/// <summary>A member of a parsed JSON object, or null when it is absent.</summary>
		public static JsonData Get( JsonData obj, string key )
		{
			if ( obj == null || !obj.IsObject ) return null;
			return ((IDictionary)obj).Contains( key ) ? obj[key] : null;
		}
	}

	/// <summary>
	/// The fields of a request: the query string and an url-encoded body, a key may repeat (lists are
	/// sent as the same key once per element).
	/// </summary>
	public class Form
	{
		private readonly Dictionary<string, List<string>> m_fields = new Dictionary<string, List<string>>();

		public Form( string query, string body )
		{
			Parse( query );
			Parse( body );
		}

		private void Parse( string text )
		{
			if ( string.IsNullOrEmpty( text ) ) return;
			foreach ( string pair in text.Split( '&' ) )
			{
				if ( pair.Length == 0 ) continue;
				int eq = pair.IndexOf( '=' );
				string key = WebUtility.UrlDecode( eq < 0 ? pair : pair.Substring( 0, eq ) );
				string val = eq < 0 ? string.Empty : WebUtility.UrlDecode( pair.Substring( eq + 1 ) );
				if ( !m_fields.TryGetValue( key, out List<string> list ) )
				{
					list = new List<string>();
					m_fields[key] = list;
				}
				list.Add( val );
			}
		}

		public bool Has( string key ) { return m_fields.ContainsKey( key ); }

		public string Str( string key, string def = null )
		{
			return m_fields.TryGetValue( key, out List<string> l ) ? l[0] : def;
		}

		public long Long( string key, long def = 0 )
		{
			string s = Str( key );
			if ( s != null && long.TryParse( s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out long r ) ) return r;
			if ( s != null && double.TryParse( s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d ) ) return (long)d;
			return def;
		}

		public int Int( string key, int def = 0 ) { return (int)Long( key, def ); }

		public double Double( string key, double def = 0 )
		{
			string s = Str( key );
			if ( s != null && double.TryParse( s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d ) ) return d;
			return def;
		}

		public bool Bool( string key, bool def = false )
		{
			string s = Str( key );
			if ( s == null ) return def;
			return string.Equals( s.Trim(), "true", StringComparison.OrdinalIgnoreCase ) || s.Trim() == "1";
		}

		public List<long> Longs( string key )
		{
			List<long> ret = new List<long>();
			if ( !m_fields.TryGetValue( key, out List<string> l ) ) return ret;
			foreach ( string s in l )
			{
				// One value may also hold a comma list (LorvariaHttp.GetCommaString).
				foreach ( string part in s.Split( ',' ) )
				{
					if ( long.TryParse( part.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out long r ) ) ret.Add( r );
				}
			}
			return ret;
		}
	}
}
