/*
 * Builds a table of BelvevexResourceMeta entries from a CSV TextAsset and loads or unloads the
 * resources they describe, all at once or by integer id. Init parses the table once, keyed by the
 * id column, and prepends an optional root folder to each path; it runs on Awake, and query
 * methods call it again if it has not yet succeeded. Async loads add each entry whose request
 * started to m_listLoadingMeta. Update polls those requests and drops the finished ones; when the
 * list is empty, it notifies the listener given to LoadAllAsync once and forgets it. Term, run on
 * destroy, unloads everything.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class BelvevexResourceManager : MonoBehaviour, ImtLoadable {

#region [in editor] constructor injection
	[SerializeField]	protected TextAsset			m_resourceTable;
	/// <summary>
	/// Column names looked up in each CSV row for the id, the file name and the file path.
	/// </summary>
	[SerializeField]	protected string			m_idHeader;
	[SerializeField]	protected string			m_filenameHeader;
	[SerializeField]	protected string			m_filepathHeader;
	/// <summary>
	/// Prepended to every non-null file path during Init; null leaves paths as written.
	/// </summary>
	[SerializeField]	protected string			m_rootFolder;
	/// <summary>
	/// When true, Init loads every resource synchronously right after building the table.
	/// </summary>
	[SerializeField]	protected bool				m_loadAllOnAwake;
#endregion

#region member fields
	/// <summary>
	/// The list keeps CSV row order and the dictionary indexes the same meta objects by id.
	/// </summary>
	protected List<BelvevexResourceMeta>							m_listResourceMeta;
	protected Dictionary<int, BelvevexResourceMeta>				m_dictResourceMeta;
	/// <summary>
	/// Entries with an async request still in flight, polled by Update.
	/// </summary>
	protected List<BelvevexResourceMeta>							m_listLoadingMeta;
	/// <summary>
	/// Set only by the LoadAllAsync overloads and cleared after its single OnLoadDone call.
	/// </summary>
	protected ImtLoadListener								m_loadListener;
	protected bool											m_initialized;
	
	protected int											m_resCount;
	protected int											m_loadedCount;
#endregion

	public BelvevexResourceManager() : base() {
		
	}
	
	public void Awake() {
		Init();
	}

	public void Init() {
		// Init runs once. With no table it returns without setting m_initialized, so later query
		// calls try again.
		if( m_initialized ) {
			return;
		}
		
		if( m_resourceTable == null ) {
			return;
		}

		// parse resource map file
		BelvevexCSVObject obj = BelvevexCSVParser.Parse( m_resourceTable.text );

		// prepare collection instances..
		int size = 2;
		// Capacity is the smallest power of two, starting at 2, that is not below the entry count.
		// For 300 rows the loop stops at 512 with no log; for 600 rows it logs at 512 and ends at
		// 1024.
		for( ; size < obj.Entry.Count; size *= 2 ) {
			if( size == 512 ) {
				Debug.Log("Size greater than 512, consider splitting resources");
			}
		}
		m_listResourceMeta = new List<BelvevexResourceMeta>( size );
		m_dictResourceMeta = new Dictionary<int, BelvevexResourceMeta>( size );
		
		// initialize resource metadata
		for( int i = 0; i < obj.Entry.Count; i++ ) {
			int id 				= obj.Entry[i].GetInt( m_idHeader );
			string filename 	= obj.Entry[i].GetString( m_filenameHeader );
			string filepath 	= obj.Entry[i].GetString( m_filepathHeader );
			if( filepath != null
				&&
				m_rootFolder != null ) {
				// Path.Combine may insert a platform separator; Fullpath later turns backslashes
				// into forward slashes.
				filepath 	= Path.Combine( m_rootFolder, filepath );
			}
			
			// Resources start unloaded; LoadResource or LoadResourceAsync fills them in.
			UnityEngine.Object resource = null;
			BelvevexResourceMeta meta = new BelvevexResourceMeta( id, filename, filepath, resource );
			// Dictionary.Add throws ArgumentException on a repeated id, which aborts Init before
			// m_initialized is set.
			m_dictResourceMeta.Add( id, meta );
			m_listResourceMeta.Add( meta );
		}
		
		m_listLoadingMeta = new List<BelvevexResourceMeta>();
		
		m_initialized = true;
		
		if( m_loadAllOnAwake ) {
			LoadAll();
		}
	}
	
	/// <summary>
	/// Overrides the serialized table and headers, then runs Init, which does nothing if already
	/// initialized. The root folder and load-on-awake settings stay as set in the inspector.
	/// </summary>
	public void Init(TextAsset table, string idHeader, string filenameHeader, string filepathHeader) {
		m_resourceTable = table;
		m_idHeader = idHeader;
		m_filenameHeader = filenameHeader;
		m_filepathHeader = filepathHeader;
		Init();
	}
	
	public void OnDestroy(){
		Term();
	}
	
	public void Term() {
		if( !m_initialized ) {
			return;
		}
		
		UnloadAll();
		
		m_initialized = false;
	}
	
	public void Update() {
		if( !m_initialized ) {
			return;
		}
		
		// poll async requests
		for( int i = 0; i < m_listLoadingMeta.Count; i++ ) {
			// UpdateRequest returns true when nothing is pending; the index steps back after
			// RemoveAt so the entry that slid into slot i is not skipped.
			bool done = m_listLoadingMeta[i].UpdateRequest();
			if( done ) {
				m_listLoadingMeta.RemoveAt(i);
				i--;
			}
		}
		
		// check if asyc loading is done
		if( m_loadListener != null ) {
			// Fires once the list is empty, including entries added by the per-id
			// LoadResourceAsync. If LoadAllAsync started no requests, it fires on the next Update.
			if( m_listLoadingMeta.Count == 0 ) {
				m_loadListener.OnLoadDone( this );
				m_loadListener = null;
			}
		}
	}

#region syncronous loading/unloading
	public void LoadAll() {
		for( int i = 0; i < m_listResourceMeta.Count; i++ ) {
			// Synchronous; each entry skips loading if its resource is already present.
			m_listResourceMeta[i].LoadResource();
		}
	}

	public void LoadAll<T>() where T : Object {
		Debug.Log("Loading all : " + m_listResourceMeta.Count + " resources" );
		for( int i = 0; i < m_listResourceMeta.Count; i++ ) {
			m_listResourceMeta[i].LoadResource<T>();
		}
	}

	public void LoadAllAsync( ImtLoadListener listener ) {
		for( int i = 0; i < m_listResourceMeta.Count; i++ ) {
			// A null result means the entry was already loaded or loading, so it is not tracked.
			// The null listener leaves notification to m_loadListener.
			ResourceRequest req = m_listResourceMeta[i].LoadResourceAsync( null );
			if( req != null ) {
				m_listLoadingMeta.Add( m_listResourceMeta[i] );
			}
		}
		// Replaces any listener from an earlier LoadAllAsync that has not yet fired.
		m_loadListener = listener;
	}

	public void LoadAllAsync<T>( ImtLoadListener listener ) where T : Object {
		for( int i = 0; i < m_listResourceMeta.Count; i++ ) {
			ResourceRequest req = m_listResourceMeta[i].LoadResourceAsync<T>( null );
			if( req != null ) {
				m_listLoadingMeta.Add( m_listResourceMeta[i] );
			}
		}
		m_loadListener = listener;
	}
	
	public void UnloadAll() {
		for( int i = 0; i < m_listResourceMeta.Count; i++ ) {
			m_listResourceMeta[i].UnloadResource();
		}
		// Stops Update from polling; UnloadResource drops an entry's pending request only when its
		// resource is not yet loaded.
		m_listLoadingMeta.Clear();
	}
#endregion

#region syncronous/asynchronous loading/unloading indivisual

	/// <summary>
	/// The listener goes to the entry itself and is called from its UpdateRequest when the load
	/// completes.
	/// </summary>
	public virtual void LoadResourceAsync( int id, ImtLoadListener listener ) {
		BelvevexResourceMeta meta = GetMetadata( id );
		if( meta != null ) {
			ResourceRequest req = meta.LoadResourceAsync( listener );
			if( req != null ) {
				m_listLoadingMeta.Add( meta );
			}
		}
	}

	public virtual void LoadResourceAsync<T>( int id, ImtLoadListener listener ) where T : Object {
		BelvevexResourceMeta meta = GetMetadata( id );
		if( meta != null ) {
			ResourceRequest req = meta.LoadResourceAsync<T>( listener );
			if( req != null ) {
				m_listLoadingMeta.Add( meta );
			}
		}
	}

	public virtual void LoadResource( int id ) {
		BelvevexResourceMeta meta = GetMetadata( id );
		if( meta != null ) {
			meta.LoadResource();
		}
	}
	
	public virtual T LoadResource<T>( int id ) where T : Object {
		BelvevexResourceMeta meta = GetMetadata( id );
		if( meta != null ) {
			return meta.LoadResource<T>();
		}
		// Returns null for an id not in the table.
		return null;
	}
	
	public virtual void UnloadResource( int id ) {
		BelvevexResourceMeta meta = GetMetadata( id );
		if( meta != null ) {
			meta.UnloadResource();
		}
	}
#endregion

#region query methods
	public List<BelvevexResourceMeta> GetMetadataList() {
		if( !m_initialized ) {
			// Lazy initialization lets other components query before this object's Awake has run.
			Init();
		}		
		return m_listResourceMeta;
	}

	public BelvevexResourceMeta GetMetadata( int id ) {
		if( !m_initialized ) {
			Init();
		}
		
		BelvevexResourceMeta meta;
		if( m_dictResourceMeta.TryGetValue( id, out meta ) ) {
			return meta;
		}
		return null;
	}
	
	public Object GetResource( int id ) {
		if( !m_initialized ) {
			Init();
		}
		
		BelvevexResourceMeta meta;
		if( m_dictResourceMeta.TryGetValue( id, out meta ) ) {
			// Returns only resources already loaded; it never starts a load.
			if( meta.IsLoaded ) {
				return meta.Resource;
			}
		}
		return null;
	}

	public T GetResource<T>( int id ) where T : Object {
		Object res = GetResource( id );
		if( res != null ) {
			// An explicit cast, so a loaded resource of another type throws InvalidCastException.
			return (T)res;
		}
		return null;
	}
#endregion
}
