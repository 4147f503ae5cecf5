// Stand-in for the game's server (a game's server is not rebuilt). A small HTTP server on 127.0.0.1 that
// keeps one user's state in memory and answers each /qualanex/... path of LorvariaHttp with the
// WWWResponse<T> envelope and the response class that the client's LitJson parses, and the resource files
// under /qualanex_res/ (GameServer.Res.cs). Purchases (androidPurchase/*, IOSPurchase/*) always answer
// unpaid. Nothing here is the game's real server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GameServerStandIn
{
	/// <summary>
	/// The server. <c>new GameServer(0).Start()</c> listens on a free loopback port (<see cref="Port"/>,
	/// <see cref="Url"/>); <see cref="Stop"/> ends it. The game is pointed at it with
	/// <c>LorvariaHttp.SetHostForwardUrl(server.Url)</c>.
	/// </summary>
	public partial class GameServer : IDisposable
	{
		private readonly int m_requested_port;
		private TcpListener m_listener;
		private Thread m_thread;
		private volatile bool m_running;
		private readonly object m_lock = new object();
		private readonly Dictionary<string, string> m_raw_bodies = new Dictionary<string, string>();
		private readonly List<string> m_request_log = new List<string>();

		/// <summary>The one user's state and the master data.</summary>
		public GameState State { get; private set; }

		/// <param name="port">TCP port on 127.0.0.1; 0 picks a free one.</param>
		public GameServer( int port = 0 )
		{
			m_requested_port = port;
			State = new GameState();
		}

		/// <summary>The port listened on (known after Start).</summary>
		public int Port { get; private set; }

		/// <summary>"http://127.0.0.1:PORT", the value for LorvariaHttp.SetHostForwardUrl.</summary>
		public string Url { get { return "http://127.0.0.1:" + Port.ToString( CultureInfo.InvariantCulture ); } }

		/// <summary>The paths asked so far (e.g. "/qualanex/login/index"), oldest first.</summary>
		public List<string> RequestLog { get { lock ( m_lock ) { return new List<string>( m_request_log ); } } }

		public GameServer Start()
		{
			m_listener = new TcpListener( IPAddress.Loopback, m_requested_port );
			m_listener.Start();
			Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
			m_running = true;
			m_thread = new Thread( AcceptLoop ) { IsBackground = true, Name = "GameServer stand-in" };
			m_thread.Start();
			return this;
		}

		public void Stop()
		{
			m_running = false;
			try { m_listener?.Stop(); } catch ( SocketException ) { }
			if ( m_thread != null && m_thread != Thread.CurrentThread ) m_thread.Join( 2000 );
			m_thread = null;
		}

		public void Dispose() { Stop(); }

		/// <summary>
		/// From now on answer <paramref name="path"/> (e.g. "/qualanex/home/list") with this body as is
		/// (status 200), e.g. a body that is not JSON; null goes back to the normal answer.
		/// </summary>
		public void SetRawResponse( string path, string body )
		{
			lock ( m_lock )
			{
				if ( body == null ) m_raw_bodies.Remove( path );
				else m_raw_bodies[path] = body;
			}
		}

		private void AcceptLoop()
		{
			while ( m_running )
			{
				TcpClient client;
				try { client = m_listener.AcceptTcpClient(); }
				catch ( SocketException ) { break; }
				catch ( ObjectDisposedException ) { break; }
				catch ( InvalidOperationException ) { break; }
				Task.Run( () => Serve( client ) );
			}
		}

		private void Serve( TcpClient client )
		{
			using ( client )
			{
				try
				{
					client.ReceiveTimeout = 30000;
					NetworkStream stream = client.GetStream();
					// One request per connection: the answer says "Connection: close".
					string requestLine = ReadLine( stream );
					if ( string.IsNullOrEmpty( requestLine ) ) return;
					string[] parts = requestLine.Split( ' ' );
					if ( parts.Length < 2 ) { WriteAnswer( stream, 400, "text/plain", Encoding.UTF8.GetBytes( "bad request" ), null ); return; }
					string method = parts[0].ToUpperInvariant();
					string target = parts[1];

					Dictionary<string, string> headers = new Dictionary<string, string>( StringComparer.OrdinalIgnoreCase );
					string line;
					while ( !string.IsNullOrEmpty( line = ReadLine( stream ) ) )
					{
						int colon = line.IndexOf( ':' );
						if ( colon > 0 ) headers[line.Substring( 0, colon ).Trim()] = line.Substring( colon + 1 ).Trim();
					}

					byte[] body = new byte[0];
					if ( headers.TryGetValue( "Content-Length", out string lenText ) && int.TryParse( lenText, out int len ) && len > 0 )
					{
						if ( headers.TryGetValue( "Expect", out string expect ) && expect.StartsWith( "100", StringComparison.Ordinal ) )
						{
							byte[] cont = Encoding.ASCII.GetBytes( "HTTP/1.1 100 Continue\r\n\r\n" );
							stream.Write( cont, 0, cont.Length );
						}
						body = ReadExactly( stream, len );
					}

					string path = target;
					string query = string.Empty;
					int q = target.IndexOf( '?' );
					if ( q >= 0 ) { path = target.Substring( 0, q ); query = target.Substring( q + 1 ); }

					Answer answer = Handle( method, path, new Form( query, Encoding.UTF8.GetString( body ) ) );
					WriteAnswer( stream, answer.Status, answer.ContentType, answer.Bytes ?? Encoding.UTF8.GetBytes( answer.Body ?? string.Empty ), answer.SetCookie );
				}
				catch ( IOException ) { }
				catch ( SocketException ) { }
				catch ( ObjectDisposedException ) { }
			}
		}

		private Answer Handle( string method, string path, Form form )
		{
			lock ( m_lock )
			{
				m_request_log.Add( path );
				if ( m_raw_bodies.TryGetValue( path, out string raw ) )
				{
					return new Answer { Status = 200, ContentType = "application/json; charset=utf-8", Body = raw };
				}
				try
				{
					return Route( path, form );
				}
				catch ( Exception e )
				{
					Console.Error.WriteLine( "GameServer: " + path + ": " + e );
					return new Answer { Status = 500, ContentType = "text/plain; charset=utf-8", Body = "server error" };
				}
			}
		}

		private static string ReadLine( Stream s )
		{
			StringBuilder sb = new StringBuilder();
			int b;
			while ( (b = s.ReadByte()) >= 0 )
			{
				if ( b == '\n' ) break;
				if ( b != '\r' ) sb.Append( (char)b );
				if ( sb.Length > 65536 ) break;
			}
			if ( b < 0 && sb.Length == 0 ) return null;
			return sb.ToString();
		}

		private static byte[] ReadExactly( Stream s, int len )
		{
			byte[] buf = new byte[len];
			int off = 0;
			while ( off < len )
			{
				int n = s.Read( buf, off, len - off );
				if ( n <= 0 ) break;
				off += n;
			}
			return buf;
		}

		private static void WriteAnswer( Stream s, int status, string contentType, byte[] data, string setCookie )
		{
			StringBuilder head = new StringBuilder();
			head.Append( "HTTP/1.1 " ).Append( status ).Append( ' ' ).Append( Reason( status ) ).Append( "\r\n" );
			head.Append( "Content-Type: " ).Append( contentType ).Append( "\r\n" );
			head.Append( "Content-Length: " ).Append( data.Length ).Append( "\r\n" );
			if ( setCookie != null ) head.Append( "Set-Cookie: " ).Append( setCookie ).Append( "\r\n" );
			head.Append( "Connection: close\r\n\r\n" );
			byte[] h = Encoding.ASCII.GetBytes( head.ToString() );
			s.Write( h, 0, h.Length );
			s.Write( data, 0, data.Length );
			s.Flush();
		}

		private static string Reason( int status )
		{
			switch ( status )
			{
				case 200: return "OK";
				case 400: return "Bad Request";
				case 404: return "Not Found";
				default: return "Internal Server Error";
			}
		}

		private class Answer
		{
			public int Status = 200;
			public string ContentType = "application/json; charset=utf-8";
			public string Body;
			/// <summary>A body that is not text (an image); sent instead of Body when set.</summary>
			public byte[] Bytes;
			public string SetCookie;
		}
	}
}
