/*
 * A registry of object pools reached through a lazily created singleton component. Static helpers
 * create and record a pool for a source object, look pools up by that object, and spawn or release
 * instances. They go through the matching pool when one exists and fall back to plain Instantiate
 * or Destroy otherwise. Term runs from OnDestroy, shuts down every recorded pool and empties the
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BelvevexObjectManager : MonoBehaviour
{
    static BelvevexObjectManager()
    {

    }

    protected bool m_initialized;

    protected static BelvevexObjectManager m_instance;
    /// <summary>
    /// Because the getter can create a new GameObject, static helpers such as CreatePool may create
    /// the manager as a side effect.
    /// </summary>
    public static BelvevexObjectManager Instance
    {
        get
        {
            if(m_instance == null)
            {
                m_instance = FindObjectOfType<BelvevexObjectManager>();
                if(m_instance == null)
                {
                    Debug.LogWarning("No BelvevexObjectManager Instance found, creating");
                    m_instance = new GameObject("BelvevexObjectManager").AddComponent<BelvevexObjectManager>();
                }
            }

            return m_instance;
        }
    }

    protected List<BelvevexObjectPool> m_listPool = new List<BelvevexObjectPool>();    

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

        // A second manager leaves the existing registration in place without any warning.
        if(m_instance == null)
            m_instance = this;

        m_initialized = true;
    }

    public void Term()
    {
        if(!m_initialized)
            return;

        for(int i = 0; i < m_listPool.Count; i++)
        {
            if(m_listPool[i] != null)            
                m_listPool[i].Term();
        }
        m_listPool.Clear();
        if(m_instance == this)
            m_instance = null;
    }

    /// <summary>
    /// The pool's constructor parents its copies under this manager. Listing the pool here lets
    /// Term destroy those copies later.
    /// </summary>
    public static BelvevexObjectPool CreatePool(GameObject obj, int count)
    {
        var pool = new BelvevexObjectPool(obj, count);
        Instance.m_listPool.Add(pool);
        return pool;
    }

    public static BelvevexObjectPool CreatePool(Component obj, int count)
    {
        return CreatePool(obj.gameObject, count);
    }

    /// <summary>
    /// Does nothing while no instance is registered, so the pool is then neither terminated nor
    /// unlisted.
    /// </summary>
    public static void DeletePool(BelvevexObjectPool pool)
    {
        if(m_instance != null)
        {
            pool.Term();
            Instance.m_listPool.Remove(pool);
        }
    }

    /// <summary>
    /// Linear search by source object that returns the first match or null. A second pool for the
    /// same object is never found.
    /// </summary>
    public static BelvevexObjectPool GetPool(GameObject obj)
    {
        for(int i = 0; i < Instance.m_listPool.Count; i++)
        {
            if(Instance.m_listPool[i].BaseObj == obj)
                return Instance.m_listPool[i];
        }
        return null;
    }

    /// <summary>
    /// An exhausted pool returns null here and no direct instance is made. Only the no-pool case
    /// instantiates.
    /// </summary>
    public static GameObject Create(GameObject obj)
    {
        BelvevexObjectPool pool = GetPool(obj);
        if(pool != null)        
            return pool.AllocObject();
        
        Debug.Log("No pool, create direct");
        return GameObject.Instantiate(obj);
    }

    public static T Create<T>(Component obj) where T : Component
    {
        GameObject create = Create(obj.gameObject);
        T comp = null;
        if(create != null)        
            comp = create.GetComponent<T>();
        
        return comp;
    }

    public static GameObject Create(GameObject baseObj, Vector3 pos, Quaternion rot)
    {
        GameObject newObj = Create(baseObj);
        if(newObj == null)
            return null;
        newObj.transform.position = pos;
        newObj.transform.rotation = rot;
        return newObj;
    }

    /// <summary>
    /// baseObj selects the pool. Without a matching pool the object is destroyed instead of
    /// returned.
    /// </summary>
    public static void Free(GameObject obj, GameObject baseObj)
    {
        BelvevexObjectPool pool = GetPool(baseObj);
        if(pool != null)
            pool.FreeObj(obj);
        else
            Destroy(obj);
    }

    /// <summary>
    /// This overload ignores pools entirely.
    /// </summary>
    public static void Free(GameObject obj)
    {
        Destroy(obj);
    }
}
