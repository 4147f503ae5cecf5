using UnityEngine;

namespace prironor.ui {
  /// <summary>
  /// Subclass of BelvevexUIElementBase that adds no members of its own.
  /// </summary>
  public class BelvevexUIMeshBase : BelvevexUIElementBase {

  }
} // namespace prironor.ui
