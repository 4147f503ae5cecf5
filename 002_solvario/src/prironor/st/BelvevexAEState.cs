using UnityEngine;
using prironor.st;

namespace prironor.st {
    /// <summary>
    /// A state type with no behaviour of its own beyond BelvevexState.
    /// </summary>
    public class BelvevexAEState : BelvevexState {
        public BelvevexAEState() {
        }
    }
}
