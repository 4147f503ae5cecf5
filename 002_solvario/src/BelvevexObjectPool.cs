/*
 * A fixed-size pool of copies of one source GameObject, created inactive up front and parented
 * under the object manager. Two parallel lists hold the copies and a free flag per index.
 * AllocObject activates the first free entry, while FreeObj and FreeAll mark entries free again,
 * deactivate them and re-parent them. The pool never grows, so requests beyond its size return
 * null.
 */
using UnityEngine;
using System.Collections.Generic;

public class BelvevexObjectPool
{
    protected GameObject m_base;
    protected List<GameObject> m_listObj;
    /// <summary>
    /// m_bFree[i] tells whether m_listObj[i] is available, so both lists must keep the same length
    /// and order.
    /// </summary>
    protected List<bool> m_bFree;
    
    public BelvevexObjectPool(GameObject obj, int count)
    {        
        m_base = obj;
        m_bFree = new List<bool>();
        m_listObj = new List<GameObject>();

        GameObject newObj;
        for(int i = 0; i < count; i++)
        {
            newObj = GameObject.Instantiate(obj);
            m_listObj.Add(newObj);
            newObj.SetActive(false);
            m_bFree.Add(true);
            // Reading Instance here may create the manager if none exists yet.
            newObj.transform.parent = BelvevexObjectManager.Instance.transform;
        }        
    }

    public GameObject BaseObj { get { return m_base; } }
    public int PoolSize { get { return m_listObj.Count; } }

    /// <summary>
    /// Destroys the copies but keeps both lists.
    /// </summary>
    public void Term()
    {
        for(int i = 0; i < m_listObj.Count; i++)
            GameObject.Destroy(m_listObj[i]);
    }

    /// <summary>
    /// First-fit scan: with three copies where index 0 is in use, index 1 is returned. When all are
    /// in use, it logs a warning and returns null.
    /// </summary>
    public GameObject AllocObject()
    {
        for(int i = 0; i < m_listObj.Count; i++)
        {
            if(m_bFree[i])
            {
                m_bFree[i] = false;
                m_listObj[i].SetActive(true);
                return m_listObj[i];
            }
        }

        Debug.LogWarning("No free object in pool : " + m_base.name);
        return null;
    }

    public T AllocObject<T>() where T : Component
    {
        GameObject obj = AllocObject();
        if(obj)
            return obj.GetComponent<T>();
        return null;
    }

    /// <summary>
    /// Matches by reference. An object from elsewhere only produces a warning.
    /// </summary>
    public void FreeObj(GameObject obj)
    {
        for(int i = 0; i < m_listObj.Count; i++)
        {
            if(m_listObj[i] == obj)
            {
                m_bFree[i] = true;
                obj.SetActive(false);
                obj.transform.parent = BelvevexObjectManager.Instance.transform;
                return;
            }
        }

        Debug.LogWarning("Object not in this pool");
    }

    public void FreeObj(Component comp)
    {
        FreeObj(comp.gameObject);
    }

    public void FreeAll()
    {        
        for(int i = 0; i < m_listObj.Count; i++)
        {
            m_bFree[i] = true;
            m_listObj[i].SetActive(false);
            m_listObj[i].transform.parent = BelvevexObjectManager.Instance.transform;
        }
    }

    /// <summary>
    /// An index outside 0 to PoolSize-1 throws from the list indexer.
    /// </summary>
    public GameObject GetObj(int idx)
    {
        return m_listObj[idx];
    }

    public T GetObj<T>(int idx) where T : Component
    {
        GameObject obj = GetObj(idx);
        if(obj != null)
            return obj.GetComponent<T>();
        return null;
    }
}
