/*
 * Base state component for tutorial states, with a serialized message and a pause-on-start flag.
 */
using UnityEngine;

namespace solvario
{
    public class CsyTutorialStateBase : prironor.st.BelvevexStateComponent {
        [SerializeField] protected string m_message;
        [SerializeField] protected bool m_pauseOnStart = true;

        void Awake() {
        }
    }
}
