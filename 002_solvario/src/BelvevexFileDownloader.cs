/*
 * A Unity singleton component that starts URL downloads as coroutines and passes the finished WWW
 * request to a caller's callback. Instance finds or creates the component, Awake registers the
 * first one, and OnDestroy clears the registration.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class BelvevexFileDownloader : MonoBehaviour
{
    public interface ImtDownloadListener
    {
        void OnDownloadDone(int id);
    }

    protected bool m_initialized;
    protected static BelvevexFileDownloader m_instance;
    /// <summary>
    /// Uses the registered instance, else searches the scene, else creates a new GameObject
    /// carrying this component.
    /// </summary>
    public static BelvevexFileDownloader Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = FindObjectOfType<BelvevexFileDownloader>();
                if (m_instance == null)
                {
                    Debug.LogWarning("No Instance found");
                    m_instance = new GameObject("BelvevexFileDownloader").AddComponent<BelvevexFileDownloader>();
                }
            }
            return m_instance;
        }
    }

    public void Awake()
    {
        Init();
    }

    public void OnDestroy()
    {
        Term();
    }

    public void Init()
    {
        if(m_initialized)
            return;

        // Only the first initialized component becomes the instance. Later ones log a warning and
        // stay unregistered, though they still mark themselves initialized.
        if(m_instance == null)
            m_instance = this;
        else            
            Debug.LogWarning("Duplicate FileDownloader, remove this from scene");
        
        m_initialized = true;
    }

    public void Term()
    {
        if(!m_initialized)
            return;

        m_initialized = false;
        // Destroying a duplicate leaves the registered instance in place.
        if(m_instance == this)
            m_instance = null;
    }

    public void Download(string url, System.Action<WWW> callback)
    {
        StartCoroutine(CoDownload(url, callback));
    }

    public void Download(string url, string localPath, System.Action<WWW> callback)
    {
    }

    public IEnumerator CoDownload(string url, System.Action<WWW> callback)
    {
        WWW www = new WWW(url);
        Debug.Log("Downloading : " + url);

        // Polls once per frame. The callback receives the request whether it succeeded or failed,
        // so callers must check its error.
        while(!www.isDone)
        {
            yield return null;
        }

        callback(www);
    }

    protected void OnDownloadDone(System.Action callback)
    {
        callback();
    }
}
