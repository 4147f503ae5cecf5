// Stand-in for the game's server: command line start.
using System;
using System.Globalization;
using System.Threading;

namespace GameServerStandIn
{
	public static class Program
	{
		/// <summary>
		/// dotnet run --project stubs/GameServer -- [--port N]   (N = 0 or left out: a free port).
		/// Prints the URL to give the game (LorvariaHttp.SetHostForwardUrl) and runs until Ctrl+C.
		/// </summary>
		public static int Main( string[] args )
		{
			int port = 0;
			for ( int i = 0; i < args.Length; i++ )
			{
				if ( args[i] == "--port" && i + 1 < args.Length )
				{
					if ( !int.TryParse( args[++i], NumberStyles.Integer, CultureInfo.InvariantCulture, out port ) || port < 0 || port > 65535 )
					{
						Console.Error.WriteLine( "--port needs a number from 0 to 65535" );
						return 2;
					}
				}
				else if ( args[i] == "--help" || args[i] == "-h" )
				{
					Console.WriteLine( "usage: GameServer [--port N]   (0 = a free port)" );
					return 0;
				}
				else
				{
					Console.Error.WriteLine( "unknown option " + args[i] );
					return 2;
				}
			}

			GameServer server = new GameServer( port ).Start();
			Console.WriteLine( server.Url );
			Console.Out.Flush();

			ManualResetEvent done = new ManualResetEvent( false );
			Console.CancelKeyPress += ( s, e ) => { e.Cancel = true; done.Set(); };
			AppDomain.CurrentDomain.ProcessExit += ( s, e ) => done.Set();
			done.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
