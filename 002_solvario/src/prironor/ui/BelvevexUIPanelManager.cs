/*
 * Keeps one panel of a list shown, selected by index. SetState hides the panel at the current
 * index and shows the one at the new index. HideAll hides every panel without changing the index.
 * Awake sets the index to m_initialState without showing anything. BelvevexUIPanelState only holds
 * a serialized panel and an integer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace prironor.ui {
  [System.Serializable]
  public class BelvevexUIPanelState {
    [SerializeField]
    protected BelvevexUIPanel m_panel;

    [SerializeField]
    protected int m_state;
  } // BelvevexUIPanelState

  public class BelvevexUIPanelManager : MonoBehaviour {

    [SerializeField]
    protected List<BelvevexUIPanel>   m_panelList;

    [SerializeField] 
    protected int m_initialState;

    protected int m_state;

    public void Awake () {
      Init();
    }
    public void Init() {
      m_state = m_initialState;
    }

    /// <summary>
    /// Both indices must be in range. Passing the current index does nothing, even after HideAll.
    /// </summary>
    public void SetState(int state) {
      if (m_state == state) return;

      m_panelList[m_state].Hide();
      m_state = state;
      m_panelList[m_state].Show();
    }
    public void HideAll() {
      for (int ii=0; ii<m_panelList.Count; ++ii) {
        m_panelList[ii].Hide();
      }
    }
  } // class
} // namespace prironor.ui
