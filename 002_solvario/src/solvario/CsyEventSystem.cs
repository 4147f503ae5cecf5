/*
 * Holds a scene-wide note hit event behind a singleton that is found in the scene or created on
 * first use.
 */
using mt;
using UnityEngine;

namespace solvario
{
    //! システム全体でイベントを扱うクラス。
    public class CsyEventSystem : MonoBehaviour
    {
        //--NoteEvent--//
        // ノートヒットイベント
        public delegate void NoteEventHandler(CsyNote note);
        public event NoteEventHandler EventNoteHit = null;

        protected static CsyEventSystem s_instance = null;

        public static CsyEventSystem Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = FindObjectOfType<CsyEventSystem>();
                    if (s_instance == null)
                    {
                        // With no instance in the scene, a new object is created to host one.
                        s_instance = new GameObject("EventSystem").AddComponent<CsyEventSystem>();
                    }
                }
                return s_instance;
            }
        }

        protected void Awake()
        {
            // Awake overwrites the cached instance, so the most recently awakened component
            // becomes Instance.
            s_instance = this;
        }
	}
}
