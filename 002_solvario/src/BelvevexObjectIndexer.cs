using UnityEngine;
using System.Collections.Generic;
using prironor.res;

/// <summary>
/// Component holding a list of assets, looked up by asset name.
/// </summary>
public class BelvevexObjectIndexer : MonoBehaviour
{
    [SerializeField]
    protected List<Object>          m_objects = new List<Object>();

    protected BelvevexObjectIndex   m_index;

    /// <summary>
    /// Builds the name index; GetObject also builds it on first use.
    /// </summary>
    public void Init()
    {
        if( m_index != null )
            return;

        m_index = new BelvevexObjectIndex( m_objects );
    }

    /// <summary>
    /// Null when no asset has that name or it is not a T.
    /// </summary>
    public T GetObject<T>( string name ) where T : class
    {
        Init();
        return m_index.GetObject<T>( name );
    }
}
