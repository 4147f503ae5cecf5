/*
 * A two-step scene switch. LoadScene stores the target name in a static field and loads a loader
 * scene. When a BelvevexSceneLoader in that scene starts, it unloads unused assets, collects
 * garbage, then loads the stored target and clears the name. LoadProgress reports the held async
 * operation's progress, or 0 when none is held.
 */
using UnityEngine;

public class BelvevexSceneLoader : MonoBehaviour
{
    protected static string DEFAULT_SCENE_NAME = "SceneSolvarioLoader";

    protected AsyncOperation m_loadOp;
    protected bool m_loading;

    protected static string sNextScene;

    public float LoadProgress
    {
        get
        { 
            if(m_loadOp != null)
                return m_loadOp.progress;
            return 0;
        }
    }

    // Use this for initialization
    void Start()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        // The static name survives the scene change. A loader scene entered without LoadScene does
        // nothing.
        if(sNextScene != string.Empty && sNextScene != null)
        {
            StartLoad(sNextScene);
        }
    }

    void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
    }

    // Update is called once per frame
    void Update()
    {

    }

    protected void StartLoad(string sceneName)
    {
        m_loading = true;
        Application.LoadLevel(sNextScene);
        // Clearing the name stops a later loader scene from loading the same target again.
        sNextScene = string.Empty;
    }

    protected virtual void OnLoadDone()
    {
        m_loading = false;
        Destroy(this.gameObject);

        Resources.UnloadUnusedAssets();
    }


    public static void LoadScene(string sceneName)
    {
        LoadScene(sceneName, DEFAULT_SCENE_NAME);
    }

    public static void LoadScene(string sceneName, string loaderSceneName)
    {
        System.GC.Collect();
        sNextScene = sceneName;
        Application.LoadLevel(loaderSceneName);
    }

    public static void LoadScene(string sceneName, string loaderSceneName, bool destroyOnLoad)
    {
        LoadScene(sceneName, loaderSceneName);

    }
}
