/*
 * Builds a table of file descriptions from a CSV TextAsset and downloads files to local storage
 * with coroutines. Init turns each CSV row into a BelvevexFileMeta and indexes it by id. The
 * meta's directory is the data path joined with m_localRoot, and its URL is m_serverRoot followed
 * by the filename. A download updates the meta's progress each frame, creates the target directory
 * if needed and writes the bytes to Filepath/Filename. It then notifies the listener or callback.
 * BelvevexFileMeta reports IsDownloaded by checking whether its full path exists on disk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace prironor.io
{
    public class BelvevexFileManager : MonoBehaviour
    {
        [SerializeField]
        protected TextAsset m_resourceTable;
        
        [SerializeField]
        protected string m_idHeader;

        [SerializeField]
        protected string m_filenameHeader;

        [SerializeField]
        protected string m_localRoot;

        [SerializeField]
        protected string m_serverRoot;

        protected bool m_initialized;

        protected List<BelvevexFileMeta> m_listFileMeta;
        protected Dictionary<int, BelvevexFileMeta> m_dictFileMeta;

        public void Awake()
        {
            Init();
        }

        public void Init()
        {
            if(m_initialized)
                return;

            // Without a table, Init builds nothing and leaves m_initialized false.
            if(m_resourceTable == null)
                return;

            m_listFileMeta = new List<BelvevexFileMeta>();
            m_dictFileMeta = new Dictionary<int, BelvevexFileMeta>();

            BelvevexCSVObject csv = BelvevexCSVParser.Parse(m_resourceTable.text);
            for (int i = 0; i < csv.Entry.Count; i++)
            {
                int id = csv.Entry[i].GetInt(m_idHeader);
                string filename = csv.Entry[i].GetString(m_filenameHeader);
                // Every entry shares one local directory, and only the filename differs.
                // m_serverRoot is concatenated with no separator, so it must end with one. For
                // example, a root ending in "/" plus "a.png" yields root + "a.png".
                string path = Path.Combine(BelvevexDataUtils.DataPath(), m_localRoot);
                string url = m_serverRoot + filename;

                var meta = new BelvevexFileMeta(id, filename, path, url);

                // Dictionary.Add throws on a duplicate id, which aborts Init before m_initialized
                // is set.
                m_dictFileMeta.Add(id, meta);
                m_listFileMeta.Add(meta);
            }

            m_initialized = true;
        }

        public BelvevexFileMeta GetFileMeta(int id)
        {
            // Lazy initialization lets callers query before Awake has run.
            if(!m_initialized)
                Init();

            BelvevexFileMeta meta;
            if(m_dictFileMeta.TryGetValue(id, out meta))
                return meta;
            
            Debug.LogWarning("Metadata not found : " + id);
            return null;
        }

        /// <summary>
        /// An unknown id only logs a warning in GetFileMeta, and the listener is never called.
        /// </summary>
        public void DownloadFile(int id, ImtDownloadListener listener)
        {
            BelvevexFileMeta meta = GetFileMeta(id);
            if(meta != null)
                DownloadFile(meta, listener);
        }

        public void DownloadFile(BelvevexFileMeta meta, ImtDownloadListener listener)
        {
            StartCoroutine(Download(meta, listener));
        }

        /// <summary>
        /// Ad-hoc downloads get id 0 and are not added to the table. The returned meta can be
        /// polled for DownloadProgress.
        /// </summary>
        public BelvevexFileMeta DownloadFile(string filename, string filepath, string url, ImtDownloadListener listener)
        {
            var meta = new BelvevexFileMeta(0, filename, filepath, url); 
            DownloadFile(meta, listener);
            return meta;
        }

        public BelvevexFileMeta DownloadFile(string filename, string filepath, string url, System.Action<BelvevexFileMeta> callback)
        {
            var meta = new BelvevexFileMeta(0, filename, filepath, url); 
            StartCoroutine(Download(meta, callback));
            return meta;
        }
        
        internal IEnumerator Download(BelvevexFileMeta meta, ImtDownloadListener listener)
        {
            // This overload only logs when the file exists, then downloads and overwrites it
            // anyway.
            if(meta.IsDownloaded)
                Debug.Log("File already downloaded : " + meta.Filename);            

            WWW www = new WWW(meta.URL);
            Debug.Log("Downloading : " + meta.URL);
            while(!www.isDone)
            {
                meta.DownloadProgress = www.progress;
                yield return null;
            }

            meta.DownloadProgress = 1.0f;

            // On error the coroutine stops without writing and without notifying the listener.
            if(!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Download failed : " + meta.URL + " : " + www.error);
                yield break;
            }
            
            //check/create dir
            if(!Directory.Exists(meta.Filepath))
            {
                Debug.Log("Creating dir : " + meta.Filepath);                    
                // CreateDirectory also creates any missing parent directories.
                Directory.CreateDirectory(meta.Filepath);
            }
            
            //save to file
            string fullpath = Path.Combine(meta.Filepath, meta.Filename);
            Debug.Log("Saving file : " + fullpath);
            if(File.Exists(fullpath))
                Debug.Log("File already exists, will overwrite : " + meta.Filename);

            // WriteAllBytes replaces an existing file's contents.
            File.WriteAllBytes(fullpath, www.bytes);
            
            listener.OnDownloadDone(meta);                    
        }
        
        internal IEnumerator Download(BelvevexFileMeta meta, System.Action<BelvevexFileMeta> callback)
        {
            // An existing file short-circuits here. The callback runs at once and nothing is
            // downloaded.
            if(meta.IsDownloaded)
            {                
                Debug.Log("File already downloaded : " + meta.Filename);            
                if(callback != null)
                    callback(meta);
                yield break;
            }

            WWW www = new WWW(meta.URL);
            Debug.Log("Downloading : " + meta.URL);
            while(!www.isDone)
            {
                meta.DownloadProgress = www.progress;
                yield return null;
            }

            meta.DownloadProgress = 1.0f;            
            // A failed request ends the coroutine without calling the callback.
            if(!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Download failed : " + meta.URL + " : " + www.error);
                yield break;
            }
            Debug.Log("Download Done : " + meta.URL);
            //check/create dir
            if(!Directory.Exists(meta.Filepath))
            {
                Debug.Log("Creating dir : " + meta.Filepath);                    
                Directory.CreateDirectory(meta.Filepath);
            }
            
            //save to file
            string fullpath = Path.Combine(meta.Filepath, meta.Filename);
            Debug.Log("Saving file : " + fullpath);
            if(File.Exists(fullpath))
                Debug.Log("File already exists, will overwrite : " + meta.Filename);

            File.WriteAllBytes(fullpath, www.bytes);        

            // A null callback is allowed. The file is still saved.
            if(callback != null)
                callback(meta);
        }
    }

    public class BelvevexFileMeta
    {
        /// <summary>
        /// FullPath is computed once. Later changes to Filename or Filepath through their setters
        /// do not update it.
        /// </summary>
        public BelvevexFileMeta(int id, string filename, string filepath, string url)
        {
            ID = id;
            Filename = filename;
            Filepath = filepath;
            URL = url;
            FullPath = Path.Combine(Filepath, Filename);
        }

        public int ID { get; set;}
        public string Filename { get; set; }
        public string Filepath { get; set; }
        public string FullPath { get; private set; }
        public string URL { get; private set; }

        /// <summary>
        /// Checks the disk on every access, so a file removed elsewhere reads as not downloaded.
        /// </summary>
        public bool IsDownloaded { get { return File.Exists(FullPath); } }
        public float DownloadProgress { get; set; }
    }
}
