/*
 * Describes one loadable resource by id, file name and path, and holds the UnityEngine.Object that
 * Resources.Load or Resources.LoadAsync returns for it. Loading is skipped while a resource is
 * present. An async request is kept in ResReq until UpdateRequest, which the caller polls each
 * frame, finds it done; it then stores the asset and tells the listener. ParseToDict builds a
 * dictionary of unloaded entries from CSV text, without a root folder.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

[System.Serializable]
public class BelvevexResourceMeta : ImtLoadable {

#region member variables
	[SerializeField]		protected int						m_id;
	[SerializeField]		protected string					m_filename;
	[SerializeField]		protected string					m_filepath;
	/// <summary>
	/// A non-null value here is what IsLoaded reports as loaded.
	/// </summary>
	[SerializeField]		public Object						m_resource;

	/// <summary>
	/// The listener from the most recent async call, notified in UpdateRequest.
	/// </summary>
	protected ImtLoadListener	m_loadListener;
#endregion
	
	public BelvevexResourceMeta() {
		
	}

	public BelvevexResourceMeta( int id, string filename, string filepath, Object resource ) {
		ID = id;
		Filename = filename;
		Filepath = filepath;
		Resource = resource;
	}

#region editor members
	public int ID {
		get {
			return m_id;
		}
		set {
			m_id = value;
		}
	}

	public string Filename {
		get {
			return m_filename;
		}
		set {
			m_filename = value;
		}
	}

	public string Filepath {
		get {
			return m_filepath;
		}
		set {
			m_filepath = value;
		}
	}
	
	public string Fullpath {
		get {
			// A null file name yields a null path. Example: filepath "ui/icons" with filename
			// "star" gives "ui/icons/star", with any backslash from Path.Combine replaced by '/'.
			if( m_filename == null ) {
				return null;
			}
			string path = ( m_filepath == null ) ? m_filename : Path.Combine( m_filepath, m_filename );
			path = path.Replace( '\\', '/' );
			return path;
		}
	}
	
	public Object Resource {
		get {
			return m_resource;
		}
		set {
			m_resource = value;
		}
	}

	public bool IsLoaded {
		get {
			// UnityEngine.Object overloads ==, so a destroyed object also counts as not loaded.
			if( Resource != null ) {
				return true;
			}
			return false;
		}
	}

	public bool IsLoading {
		get {
			if( ResReq != null ) {
				return true;
			}
			return false;
		}
	}

	public bool IsDownloaded {
		get {
			return true;
		}
	}

	public ResourceRequest ResReq { get; set; }
#endregion

	public ResourceRequest LoadResourceAsync( ImtLoadListener listener ) {
		// The listener is replaced even when no new request starts.
		m_loadListener = listener;
		// A request starts only when none is in flight and nothing is loaded; a null return means
		// no new request.
		if( ResReq == null && Resource == null ) {
			ResReq = Resources.LoadAsync( Fullpath );
		} else {
			return null;
		}
		return ResReq;
	}

	public ResourceRequest LoadResourceAsync<T>( ImtLoadListener listener ) where T : Object {
		m_loadListener = listener;
		if( ResReq == null && Resource == null ) {
			ResReq = Resources.LoadAsync<T>( Fullpath );
		} else {
			return null;
		}
		return ResReq;
	}

	public Object LoadResource() {
		if( Resource == null ) {
			// If Resources.Load finds nothing, Resource stays null and the next call tries again.
			Resource = Resources.Load( Fullpath );
		}
		return Resource;
	}

	public T LoadResource<T>() where T : Object {
		if( Resource == null ) {
			Resource = Resources.Load<T>( Fullpath );
		}
		if( Resource != null ) {
			// An explicit cast, so a resource already loaded as another type throws
			// InvalidCastException.
			return (T)Resource;
		}
		return null;
	}
	
	public T GetResource<T>() where T : Object {
		if( Resource == null ) {
			return null;
		}
		return (T)Resource;
	}
	
	public void UnloadResource() {
		if( Resource != null ) {
			// When only a request is pending, dropping the reference means UpdateRequest will not
			// store its result.
			Resources.UnloadAsset( Resource );
			Resource = null;
		} else if( ResReq != null ) {
			ResReq = null;
		}
	}
	
	public bool UpdateRequest() {
		// True means nothing is pending, which callers treat as finished.
		if( ResReq == null ) {
			return true;
		}
		if( ResReq.isDone ) {
			// The asset is stored before the listener runs, so the listener sees IsLoaded true.
			Resource = ResReq.asset;
			ResReq = null;
			if( m_loadListener != null ) {
				m_loadListener.OnLoadDone(this);
			}
			return true;
		}
		return false;
	}
	
	public static Dictionary<int, BelvevexResourceMeta> ParseToDict( string text, string idHeader, string filenameHeader, string filepathHeader ) {
		// parse resource map file
		BelvevexCSVObject obj = BelvevexCSVParser.Parse( text );
		
		// initialize resource metadata
		Dictionary<int, BelvevexResourceMeta> dict = new Dictionary<int, BelvevexResourceMeta>();
		for( int i = 0; i < obj.Entry.Count; i++ ) {
			int id 			= obj.Entry[i].GetInt( idHeader );
			string filename = obj.Entry[i].GetString( filenameHeader );
			string filepath = obj.Entry[i].GetString( filepathHeader );
			Object resource = null;
			BelvevexResourceMeta meta = new BelvevexResourceMeta( id, filename, filepath, resource );
			// A repeated id throws ArgumentException from Dictionary.Add.
			dict.Add( id, meta );
		}
		
		return dict;
	}
}
