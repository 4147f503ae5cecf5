// Stand-in for the game's server: the resource files under /qualanex_res/ that the client's TortezaAssetLoader
// (assetbundle/common/ and assetbundle/android_5/) and web view (static_page/) fetch. The art of the game is
// not here: every image, movie and bundle the lists name is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using qualanex.entity;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		private const string RES_PREFIX = "/qualanex_res/";
		private const string COMMON = "assetbundle/common/";
		private const string BUNDLES = "assetbundle/android_5/";
		private const string PAGES = "static_page/";

		/// <summary>The list of downloads (TortezaAssetLoaderManager): one "file,version" a line.</summary>
		public const string LOAD_LIST = "LoadDataList_5_android.ini";
		/// <summary>The avatar model table (TortezaModelManager): "parts id,model bundle,material bundle[,...]" a line.</summary>
		public const string AVATAR_LIST = "AvatarDataList_5.ini";
		/// <summary>The home's banners (TortezaFlowHome): "id,image,page,on" a line.</summary>
		public const string HOME_BANNER_LIST = "HomeBanner.ini";
		/// <summary>The one body prefab (host) that all body bundles hold.</summary>
		public const string AVATAR_BODY_ASSET = "AvatarBody";

		/// <summary>
		/// assetbundle/common/NAME: the files of res/assetbundle/common/, the avatar table made from the parts
		/// master, a blank image for each card (00001.jpg, 00001_half.jpg), each avatar part (119001.jpg, 119001_half.jpg)
		/// and each home banner, a blank movie for each movie of the master (movie001.dat);
		/// assetbundle/android_5/NAME.unity3d: each bundle the two lists name, as the text of its main asset's name
		/// (the engine stand-in reads a bundle so); static_page/...html: a blank page.
		/// </summary>
		private Answer Res( string path )
		{
			if ( path.StartsWith( COMMON, StringComparison.Ordinal ) )
			{
				string name = path.Substring( COMMON.Length );
				if ( name == AVATAR_LIST ) return Text( "text/plain; charset=utf-8", AvatarDataList() );
				byte[] file = ResFile( COMMON + name );
				if ( file != null ) return new Answer { ContentType = "text/plain; charset=utf-8", Bytes = file };
				if ( ImageNames().Contains( name ) ) return new Answer { ContentType = "image/png", Bytes = ResFile( "blank.png" ) };
				if ( State.Master.movieList.Exists( m => m.movieFileName + ".dat" == name ) ) return new Answer { ContentType = "application/octet-stream", Bytes = new byte[0] };
			}
			else if ( path.StartsWith( BUNDLES, StringComparison.Ordinal ) )
			{
				string asset;
				if ( BundleAssets().TryGetValue( path.Substring( BUNDLES.Length ), out asset ) )
				{
					return Text( "application/octet-stream", asset );
				}
			}
			else if ( path.StartsWith( PAGES, StringComparison.Ordinal ) && path.EndsWith( ".html", StringComparison.Ordinal ) )
			{
				string title = Path.GetFileNameWithoutExtension( path );
				return Text( "text/html; charset=utf-8", "<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>" + title + "</title></head><body></body></html>\n" );
			}
			return new Answer { Status = 404, ContentType = "text/plain", Body = "not found" };
		}

		private static Answer Text( string contentType, string body )
		{
			return new Answer { ContentType = contentType, Body = body };
		}

		/// <summary>A file of res/ (built into the assembly), null when there is none.</summary>
		private static byte[] ResFile( string name )
		{
			using ( Stream s = typeof( GameServer ).Assembly.GetManifestResourceStream( "res/" + name ) )
			{
				if ( s == null ) return null;
				MemoryStream m = new MemoryStream();
				s.CopyTo( m );
				return m.ToArray();
			}
		}

		/// <summary>
		/// One row per head, body and held-item part of the master (backgrounds are images only), after a first
		/// row that names the columns: the client takes row 0 for "none", so no part may stand there.
		/// A held item's 4th column is the body's attach point (1, the hand).
		/// </summary>
		public string AvatarDataList()
		{
			StringBuilder sb = new StringBuilder( "#id,model,material\n" );
			foreach ( AvatarParts p in State.Master.avatarPartsList )
			{
				string file = AvatarFile( p );
				if ( file == null ) continue;
				sb.Append( p.id ).Append( ',' ).Append( file ).Append( ".unity3d," ).Append( file ).Append( "_mat.unity3d" );
				if ( p.part == AvatarParts.PART_GOODS ) sb.Append( ",1" );
				sb.Append( '\n' );
			}
			return sb.ToString();
		}

		private static string AvatarFile( AvatarParts p )
		{
			switch ( p.part )
			{
				case AvatarParts.PART_HEAD: return "avatar_head_" + p.id;
				case AvatarParts.PART_BODY: return "avatar_body_" + p.id;
				case AvatarParts.PART_GOODS: return "avatar_goods_" + p.id;
			}
			return null;
		}

		/// <summary>
		/// The bundles the download list and the avatar table name, with the name of the asset each holds: the
		/// bundle's own name, but every body model holds the body prefab.
		/// </summary>
		private Dictionary<string, string> BundleAssets()
		{
			Dictionary<string, string> bundles = new Dictionary<string, string>();
			foreach ( string line in Encoding.UTF8.GetString( ResFile( COMMON + LOAD_LIST ) ).Split( '\n' ) )
			{
				string file = line.Split( ',' )[0].Trim();
				if ( file.EndsWith( ".unity3d", StringComparison.Ordinal ) ) bundles[file] = Path.GetFileNameWithoutExtension( file );
			}
			foreach ( AvatarParts p in State.Master.avatarPartsList )
			{
				string file = AvatarFile( p );
				if ( file == null ) continue;
				bundles[file + ".unity3d"] = p.part == AvatarParts.PART_BODY ? AVATAR_BODY_ASSET : file;
				bundles[file + "_mat.unity3d"] = file + "_mat";
			}
			return bundles;
		}

		/// <summary>
		/// The card images (TortezaCardList: the card id in 5 digits, "_half" for the small one) and the avatar
		/// part images (the parts id as it is), of the master's cards and parts, and the home's banner images
		/// (column 1 of HomeBanner.ini).
		/// </summary>
		private HashSet<string> ImageNames()
		{
			HashSet<string> names = new HashSet<string>();
			foreach ( Card c in State.Master.cardList )
			{
				names.Add( c.id.ToString( "D5" ) + ".jpg" );
				names.Add( c.id.ToString( "D5" ) + "_half.jpg" );
			}
			foreach ( AvatarParts p in State.Master.avatarPartsList )
			{
				names.Add( p.id + ".jpg" );
				names.Add( p.id + "_half.jpg" );
			}
			foreach ( string line in Encoding.UTF8.GetString( ResFile( COMMON + HOME_BANNER_LIST ) ).Split( '\n' ) )
			{
				string[] cells = line.Split( ',' );
				if ( cells.Length > 1 ) names.Add( cells[1].Trim() );
			}
			return names;
		}
	}
}
