/*
 * Indexes a list of Unity objects by name for lookup by string; the first object with a given name
 * wins, and later duplicates are logged and skipped. GetObject returns null both for an unknown
 * key and for an object that is not of the requested type.
 */
using UnityEngine;
using System.Collections.Generic;

namespace prironor.res {
    [System.Serializable]
    public class BelvevexObjectIndex {
        private Dictionary<string, Object>  m_dict;

        public BelvevexObjectIndex( List<Object> list ) {
            SetList( list );
        }

        public Dictionary<string, Object> ObjectDict {
            get { return m_dict; }
        }

        public void SetList( List<Object> list ) {
            m_dict = new Dictionary<string, Object>();
            for( int idx = 0; idx < list.Count; idx++ ) {
                if( m_dict.ContainsKey( list[idx].name ) ) {
                    Debug.LogWarning("Duplicate names not supported : " + list[idx].name );
                    continue;
                }
                m_dict.Add( list[idx].name, list[idx] );
            }
        }

        public T GetObject<T>( string key ) where T : class {
            Object val;
            m_dict.TryGetValue( key, out val );
            return val as T;
        }

        public void Clear() {
            ObjectDict.Clear();
        }
    }
}
