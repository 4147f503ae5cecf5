/*
 * Downloads asset bundles through Unity's cache-aware WWW loader in a coroutine. Each loaded
 * bundle is kept in a dictionary keyed by url plus version, so "bundle" with version 2 gives the
 * key "bundle2". The caller's delegate and the set listener are both given the result, which is
 * null on error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace prironor.io
{
	public class BelvevexAssetBundleManager : MonoBehaviour, ImtAssetDownloadListener
	{
		public delegate void DownloadFinishedDelegate(AssetBundle assetBundle);

		protected Dictionary<string, AssetBundle>	m_dictAsset = new Dictionary<string, AssetBundle>();
		protected ImtAssetDownloadListener m_listener;

		public AssetBundle GetBundle(string url, int version)
		{
			string key = url + version;
			if (m_dictAsset.ContainsKey(key))
			{
				return m_dictAsset[key];
			}
			return null;
		}

		public void SetListener(ImtAssetDownloadListener listener)
		{
			m_listener = listener;
		}

		public void DownloadBundle(string url, int version, DownloadFinishedDelegate del)
		{
			StartCoroutine(Download(url, version, del));
		}

		internal IEnumerator Download(string url, int version, DownloadFinishedDelegate del)
		{
			string key = url + version;

            // Load the AssetBundle file from Cache if it exists with the same version or download and store it in the cache
            WWW www = WWW.LoadFromCacheOrDownload(url, version);

			AssetBundle asset = null;
			yield return www;

            if (www.error != null)
            {
                Debug.LogWarning("WWW download : " + www.error);
            }
			else
			{
				asset = www.assetBundle;
				// Dictionary.Add throws if the key is already present, for example when the same
				// url and version finish downloading twice.
				m_dictAsset.Add(key, asset);
			}

			if (del != null) del(asset);
			if (m_listener != null) m_listener.OnDownloadDone(asset);
		}

		/// <summary>
		/// Empty handler that satisfies the listener interface.
		/// </summary>
		public void OnDownloadDone(AssetBundle assetBundle)
		{
		}
	}
}
