using UnityEngine;
using UnityEngine.UI;
using mt;
using prironor.io;

namespace solvario
{
	public class CsyDownloadTest : MonoBehaviour
	{
		[SerializeField] protected string		m_movieFilename;
		[SerializeField] protected string		m_bundleFilename;
		[SerializeField] protected string		m_serverUrl;
		[SerializeField] protected string		m_localPath;
		[SerializeField] protected BelvevexFileManager m_fileManager;
		[SerializeField] protected BelvevexAssetBundleManager m_assetBundleManager;
		[SerializeField] protected Text			m_textConsole;
		protected bool			m_downloading = false;
		protected BelvevexFileMeta	m_filemeta;

		void Start()
		{
		}

		// Update is called once per frame
		void Update()
		{
			// m_filemeta is set in OnButtonDownload in the same call that raises the flag, so the
			// progress read here has a source.
			if( m_downloading )
			{
				m_textConsole.text = "Downloading : " + ( m_filemeta.DownloadProgress * 100 ) + "%";
			}
		}

		public void OnButtonDownload()
		{
			// The URL is a plain join, so m_serverUrl must end with a separator.
			string url = m_serverUrl + m_movieFilename;
			string localFile = BelvevexDataUtils.DataPath() + m_localPath;
			Debug.Log( "Downloading to : " + localFile );
			m_textConsole.text = "Download Start";
			m_downloading = true;
			// A new press replaces m_filemeta, and the progress then shows only the latest
			// download. A file already there calls OnDownloadDone at once, so the flag is raised
			// before.
			m_filemeta = m_fileManager.DownloadFile( m_movieFilename, localFile, url, OnDownloadDone );
		}
		public void OnButtonStartPlayer()
		{
			CsyMovieData md = new CsyMovieData();
			md.MovieFilename = m_movieFilename;
			// The movie file name is the only thing set; the other arguments are null.
			CsySolvario.SetupLiveData( md, null, null, null );
			BelvevexSceneLoader.LoadScene( "SceneSolvarioLivePlayer", "SceneSolvarioLoader" );
		}

		public void OnDownloadDone( BelvevexFileMeta meta )
		{
			Debug.Log("OnDownloadDone");
			m_textConsole.text = "Download Done";
			m_downloading = false;

		}
	}
}
