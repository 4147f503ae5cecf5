/*
 * Loads the movie list from CSV and serves lookups by ID. The CSV comes either from a TextAsset,
 * parsed at once, or from m_dataUrl plus "/" plus m_movieDataFilename through a coroutine.
 * DataInitialized becomes true once the list exists; until then GetMovieDataList and GetMovie
 * return null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace solvario {
	public class CsyMovieDatabase : MonoBehaviour {

		[SerializeField]
		protected TextAsset m_movieDataAsset;

		[SerializeField]
		protected bool m_onlineData;
		[SerializeField]
		protected string m_dataUrl;
		[SerializeField]
		protected string m_movieDataFilename;

		protected List<CsyMovieData> m_movieData;

		public bool DataInitialized { get; protected set; }

		protected bool m_initialized = false;

		void Awake () {
			Init();
		}

		void Update () {
		}

		public void Init (){

			// Init does its work once. m_initialized is set even while an online download is still
			// pending, so a later Init does not start another download.
			if ( m_initialized ){
				return;
			}
			if ( m_onlineData ){
				StartCoroutine( DownloadData() );
			} else {
				m_movieData = BelvevexCSVParser.ParseList<CsyMovieData>( m_movieDataAsset.text );
				DataInitialized = true;
			}
			m_initialized = true;
		}

		public void DownloadStart (){
			StartCoroutine( DownloadData() );
		}

		public IEnumerator DownloadData () {
			BelvevexFileDownloader.Instance.Download( m_dataUrl + "/" + m_movieDataFilename, OnDownloadMovieData );
			
			// Waits one frame at a time until OnDownloadMovieData fills the list. If the list is
			// already filled, as when DownloadStart is called after loading, DataInitialized is
			// set at once without waiting for the new download.
			while ( m_movieData == null ) {
				yield return null;
			}
			
			DataInitialized = true;
		}


		public void OnDownloadMovieData ( WWW www ){
			Debug.Log ( "Movie data downloaded" );
			m_movieData = BelvevexCSVParser.ParseList<CsyMovieData>( www.text );
		}

		public List<CsyMovieData> GetMovieDataList (){
			return m_movieData;
		}

		/// <summary>
		/// Linear search where the first match wins. The result is null when nothing is loaded or
		/// no ID matches.
		/// </summary>
		public CsyMovieData GetMovie ( int id ){
			if ( m_movieData != null ){
				for ( int i = 0; i < m_movieData.Count; i++ ){
					if ( m_movieData[ i ].ID == id ){
						return m_movieData[ i ];
					}
				}
			}
			return null;
		}
	}
}
