/*
 * Panel run by a four-state show/hide machine. Show, Hide and Toggle move it into TO_SHOW or
 * TO_HIDE. Entering TO_SHOW activates the GameObject and starts the show transition; entering
 * TO_HIDE starts the hide transition. Update advances the active transition by deltaTime and
 * settles on SHOW or HIDE once that transition is null or no longer reports IsTransitioning. Init
 * applies m_initState once.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace prironor.ui {
  
  [ExecuteInEditMode]
  public class BelvevexUIPanel : 
    BelvevexUIElementBase, ImtUIElement, ImtUITransitionable { // --class BelvevexUIPanel

    public enum eState {
      SHOW,
      TO_SHOW,
      HIDE,
      TO_HIDE,
      NUM,
    }

    [SerializeField]
    protected BelvevexUITransition   m_transitionShow;

    [SerializeField]
    protected BelvevexUITransition   m_transitionHide;

    [SerializeField]
    protected eState            m_initState;

    protected eState            m_state;

    /// <summary>
    /// Only one transition runs at a time: StartTransition ends this one before starting another.
    /// </summary>
    protected BelvevexUITransition   m_currentTransition;

    protected Coroutine         m_transitionCoroutine;

    protected List<ImtUIElement> m_listChildren;
    

    #region Properties
    public eState State {
      get {
        return m_state;
      }
    }
    /// <summary>
    /// True while either transition is mid-run. Both must be assigned when this is read.
    /// </summary>
    public bool IsTransitioning {
      get {
        return m_transitionHide.IsTransitioning || m_transitionShow.IsTransitioning;
      }
    }
    #endregion



    /// <summary>
    /// SwitchState ignores a state equal to the current one, and m_state starts as SHOW, so an
    /// m_initState of SHOW triggers no action.
    /// </summary>
    public override void Init() {
      if (m_initialized) return;
      base.Init();

      // set initial-state 
      SwitchState(m_initState);
    }
    public void Update() {
      // The finish check comes before advancing, so SHOW or HIDE is entered on the frame after the
      // transition stops.
      switch (m_state) {
      case eState.TO_SHOW:
        if (m_transitionShow == null || !m_transitionShow.IsTransitioning) {
          SwitchState(BelvevexUIPanel.eState.SHOW);
        } else {
          m_transitionShow.Update(Time.deltaTime);
        }
        break;

      case eState.TO_HIDE:
        if (m_transitionHide == null || !m_transitionHide.IsTransitioning) {
          SwitchState(BelvevexUIPanel.eState.HIDE);
        } else {
          m_transitionHide.Update(Time.deltaTime);
        }
        break;

      default:
        break;
      }
    }
    public void Show() {
      SwitchState(BelvevexUIPanel.eState.TO_SHOW);
    }
    public void Hide() {
      SwitchState(BelvevexUIPanel.eState.TO_HIDE);
    }
    /// <summary>
    /// A panel that is still showing is sent to hide, and any other state is sent to show.
    /// </summary>
    public void Toggle() {
      if (m_state == eState.SHOW || m_state == BelvevexUIPanel.eState.TO_SHOW) {
        Hide();
      } else {
        Show();
      }
    }
    public void SetVisible(bool visible) {
      gameObject.SetActive(visible);
    }
    public bool IsShowing() { 
      if (m_state == eState.SHOW || m_state == eState.TO_SHOW) { 
        return true; 
      } 
      return false;
    }

    public void SetShowTransition(BelvevexUITransition transition) {
      m_transitionShow = transition;
    }
    public void SetHideTransition(BelvevexUITransition transition) {
      m_transitionHide = transition;
    }

    public void StartTransition(BelvevexUITransition transition) {
      if (m_currentTransition != null) {
        m_currentTransition.End();
        m_currentTransition = null;
      }

      m_currentTransition = transition;
      m_currentTransition.Start(this);
    }

    #region UIEXPAND_Coroutine
    /// <summary>
    /// Yields before each step, so the first Update happens one frame after the call. The loop ends
    /// when the transition stops reporting IsTransitioning.
    /// </summary>
    public IEnumerator UITransition(BelvevexUITransition transition) {
      while(transition.IsTransitioning) {
        yield return null;
        transition.Update(Time.deltaTime);
      }
    }
    #endregion

    #region Utils
    /// <summary>
    /// Entering SHOW or HIDE only records the state. Entering HIDE leaves the GameObject active.
    /// </summary>
    protected void SwitchState(eState state) {
      if (m_state == state) return;
      switch (m_state) {
        case eState.TO_SHOW: 
          break;
        case eState.TO_HIDE: 
          break;
        default:break;
      }

      m_state = state;
      switch (m_state) {
        case eState.TO_SHOW: 
          SetVisible(true);
          if (m_transitionShow != null) {
            StartTransition(m_transitionShow);
          }
          break;
        case eState.TO_HIDE:
          if (m_transitionHide != null) {
            StartTransition(m_transitionHide);
          }
          break;
        default:break;
      }
    }

    protected void GetSprites() {
    }


    #endregion
  } // BelvevexUIPanel
} // namespace prironor.ui
