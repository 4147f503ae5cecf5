/*
 * Keeps a serialized list of UI elements; AddElement appends without a duplicate check and
 * RemoveElement removes the first match.
 */
using System.Collections.Generic;
using UnityEngine;
using prironor.controls;

namespace prironor.ui {
  public class BelvevexUIController : MonoBehaviour {
    [SerializeField]
    protected BelvevexUIEventSystem m_eventSystem;
    [SerializeField]
    protected List<BelvevexUIElementBase> m_listElement;

    public void Start() {
      Init();
    }


    public void Init() {
    }

    public void AddInteractable(ImtUIInteractable interactable) {

    }

    public void AddElement(BelvevexUIElementBase element) {
      m_listElement.Add(element);
    }

    public void RemoveElement(BelvevexUIElementBase element) {
      m_listElement.Remove(element);
    }
  }
}
