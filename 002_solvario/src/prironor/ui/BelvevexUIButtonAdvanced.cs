/*
 * Turns touch and hover events from a UI event system into a per-button state machine and fires
 * matching input delegates for press, release, click, tap, tap-down, long press, cancel and hover.
 * The event system calls OnTouchDown, OnTouchHold and OnTouchHover, which move the button into
 * DOWN or OVER. Run, called every frame from Update, then watches the stored touch to detect
 * release, long press, drift out of the tap radius or leaving the button. It also ends SELECT once
 * the current visual state stops transitioning. Each state change ends the current
 * BelvevexUIButtonState entry and starts the entries listed for the new state. Hit box and plane
 * are recomputed whenever the transform moves, scales or rotates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using prironor.controls;
using prironor.math;
using prironor.gfx;
using prironor.audio;
using UnityEngine;

namespace prironor.ui {
  [RequireComponent(typeof(RectTransform))]
  public class BelvevexUIButtonAdvanced : MonoBehaviour, ImtUIElement, ImtUIInteractable {
    [SerializeField]
    protected BelvevexUIEventSystem m_eventSystem;
    [SerializeField]
    protected SpriteRenderer m_spriteRenderer;
    [SerializeField]
    protected BelvevexUISprite m_uiSprite;
    [SerializeField]
    protected float m_timeRespDelay;
    /// <summary>
    /// Longest time in seconds between press and release for a click to also count as a tap.
    /// </summary>
    [SerializeField]
    protected float m_timeToTap = 1.0f;
    /// <summary>
    /// Window in seconds after the last tap in which a new press also fires TAPDOWN.
    /// </summary>
    [SerializeField]
    protected float m_timeToTapDown = 0.50f;
    /// <summary>
    /// Distance the input may drift from where the press started before tap and long press are no
    /// longer possible, measured in the space of the positions the event system reports.
    /// </summary>
    [SerializeField]
    protected float m_tapMaxOffset = 40.0f;
    /// <summary>
    /// Seconds a press must stay down, while still tap-eligible, before LONGPRESS fires.
    /// </summary>
    [SerializeField]
    protected float m_timeToLongPress = 1.0f;
    [SerializeField]
    protected AudioClip m_soundOnPress;
    [SerializeField]
    protected AudioClip m_soundOnClick;
    [SerializeField]
    protected AudioClip m_soundOnOver;
    [SerializeField]
    protected Color m_color = Color.white;
    /// <summary>
    /// When set, a hold that reaches this button while it is NORMAL presses it, so a drag can start
    /// outside.
    /// </summary>
    [SerializeField]
    protected bool m_bCanStartOutside;
    /// <summary>
    /// When set, a DOWN press survives the input leaving the button; Run then keeps tracking the
    /// input position instead of cancelling.
    /// </summary>
    [SerializeField]
    protected bool m_bCanHoldOutside;
    [SerializeField]
    protected int m_id;
    /// <summary>
    /// When set, touch-down and hover are ignored while the button is in SELECT.
    /// </summary>
    [SerializeField]
    protected bool m_blockInputOnSelect;
    [SerializeField]
    protected bool m_drawHitBox = true;
    [SerializeField]
    protected bool m_enabled = true;
    [SerializeField]
    protected eUIButtonState m_initialState;
    [SerializeField]
    protected List<BelvevexUIInputDelegate> m_inputDelegates;
    /// <summary>
    /// Visual state entries; SetState starts every entry whose State matches the new state and
    /// keeps the last match as current.
    /// </summary>
    [SerializeField]
    protected List<BelvevexUIButtonState> m_buttonStates = new List<BelvevexUIButtonState>();

    /// <summary>
    /// Touch that pressed or hovered the button; Run reads its phase and position each frame while
    /// in DOWN or OVER.
    /// </summary>
    protected UITouch m_touch;
    protected Vector2 m_vecInputPos;
    /// <summary>
    /// Input position at the moment of the press, the origin for the tap drift check.
    /// </summary>
    protected Vector2 m_vecTouchStart;
    protected List<UITouch> m_touchList;
    protected eUIButtonState m_state;
    protected BelvevexUIButtonState m_buttonStateCurrent;
    protected RectTransform m_rectTransform;
    protected Transform m_transform;
    protected Vector3[] m_vecCorners = new Vector3[4];
    /// <summary>
    /// Time.time of the latest press, used for long press, tap timing and GetTimeDown.
    /// </summary>
    protected float m_timeLastInitDown;
    /// <summary>
    /// Time.time of the latest tap, read by the next press to decide on TAPDOWN.
    /// </summary>
    protected float m_timeLastTap;
    protected bool m_initialized;
    /// <summary>
    /// True from a press until the input drifts beyond m_tapMaxOffset or the press ends.
    /// </summary>
    protected bool m_bCanTap;
    protected bool m_bLongPress;
    protected bool m_bDelayedDelegateWait;
    protected Rect m_hitBox;
    protected Plane m_plane;
    /// <summary>
    /// Last seen world position, lossy scale and Euler angles; Run compares against them to detect
    /// transform changes.
    /// </summary>
    protected Vector3 m_currentPosition;
    protected Vector3 m_currentScale;
    protected Vector3 m_currentRotation;

    public eUIButtonState State {
      get { return m_state; }
    }

    public bool CanStartOutside {
      get { return m_bCanStartOutside; }
      set { m_bCanStartOutside = value; }
    }

    public bool CanHoldOutside {
      get { return m_bCanHoldOutside; }
      set { m_bCanHoldOutside = value; }
    }

    public Rect Hitbox {
      get { return m_hitBox; }
    }

    public Transform Transform {
      get { return m_transform; }
    }

    public Plane Plane {
      get { return m_plane; }
    }

    public bool Active {
      get { return gameObject.activeInHierarchy; }
      set { gameObject.SetActive(value); }
    }

    public bool Enabled {
      get { return m_enabled; }
      set { m_enabled = value; }
    }

    public Color Color {
      get { return m_color; }
      set { SetColor(value); }
    }

    public Vector3 Scale {
      get { return m_transform.localScale;  }
      set { m_transform.localScale = value; }
    }

    public Vector3 Position {
      get { return m_transform.localPosition; }
      // Rebuilds the hit box at once rather than waiting for Run's transform check.
      set { m_transform.localPosition = value; CalcHitBox(); }
    }

    #region MonoBehaviour
    public void Awake() {
      Init();
    }

    // Use this for initialization
    public virtual void Init() {
      // The guard lets Awake and Restart both call Init without registering twice with the event
      // system.
      if (m_initialized) { return; }
      // Retrieve components.
      m_rectTransform = GetComponent<RectTransform>();
      if (m_rectTransform == null) {
        m_rectTransform = gameObject.AddComponent<RectTransform>();
      }
      m_transform = transform;
      // Falls back to the shared event system instance when none was assigned in the inspector.
      if (m_eventSystem == null) {
        m_eventSystem = BelvevexUIEventSystem.Instance;
      }
      m_eventSystem.AddElement(this);
      // Create delegates if needed.
      InitDelegates();
      // Starting from NONE means Start's SetState(m_initialState) is not skipped, unless the
      // initial state is itself NONE.
      m_state = eUIButtonState.NONE;
      m_initialized = true;
      m_touchList = new List<UITouch>(8);
      CalcHitBox();
      CalcPlane();
    }

    public void OnDestroy() {
      m_eventSystem.RemoveElement(this);
    }

    public void Start() {
      SetState(m_initialState);
    }

    /// <summary>
    /// Runs Init first if it has not run, then re-enables the button, returns it to its initial
    /// state and rebuilds hit box and plane.
    /// </summary>
    public virtual void Restart() {
      if (!m_initialized) { Init(); }
      SetState(m_initialState);
      Enabled = true;
      CalcHitBox();
      CalcPlane();
    }
    
    public void Update() {
      Run();
    }
    
    public void OnDrawGizmos() {
      // Fetches the RectTransform itself because gizmos can be drawn in the editor before Init has
      // run.
      m_rectTransform = GetComponent<RectTransform>();
      if (m_drawHitBox) {
        BelvevexGizmos.DefaultColor = Color.green;
        BelvevexGizmos.DrawRectTransform(m_rectTransform);
      }
    }
    #endregion

    /// <summary>
    /// Per-frame work; OnClick also reaches it through Update so a click can finish its selection
    /// in the same frame.
    /// </summary>
    public virtual void Run() {
      // Update the current state
      if (m_buttonStateCurrent != null) {
        m_buttonStateCurrent.Update(Time.deltaTime);
      }
      // Check if the input has gone outside, if so, cancel it.
      if (m_state == eUIButtonState.DOWN) {
        if (m_bCanTap) {
          // Once the input drifts more than m_tapMaxOffset from the press point, the press can no
          // longer become a tap or long press; e.g. a limit of 40 and a drift of 45 clears
          // m_bCanTap.
          float offset = Vector2.Distance(m_vecInputPos, m_vecTouchStart);
          if (offset > m_tapMaxOffset) {
            m_bCanTap = false;
          }
        }
        // Fires once per press, since OnLongPress sets m_bLongPress and only release or cancel
        // clear it. Example: pressed at 3.0 with m_timeToLongPress 1.0, it fires on the first
        // frame after 4.0.
        if (!m_bLongPress && m_bCanTap) {
          if (Time.time - m_timeLastInitDown > m_timeToLongPress) {
            OnLongPress();
          }
        }
        // A finished or cancelled touch ends the press through OnRelease, which decides between
        // click and plain release.
        if (m_touch.phase == eTouchPhase.Ended || m_touch.phase == eTouchPhase.Canceled) {
          OnRelease();
        }
        else if (!m_bCanHoldOutside) {
          BelvevexUIEventSystem.UIHit hit = m_eventSystem.RayTest(m_touch.position);
          if (hit.element != null) {
            if (hit.element == this) {
            }
            else {
              OnCancel();
            }
          }
          else {
            OnCancel();
          }
        }
        else {
          // With hold-outside, the ray is tested against this button only, so the input position
          // keeps updating for the release hit test.
          BelvevexUIEventSystem.UIHit hit = m_eventSystem.RayTest(m_touch.position, this);
          m_vecInputPos = hit.vecPosRel;
        }
      }
      else if (m_state == eUIButtonState.OVER) {
        // Hover ends as soon as the hover touch's ray stops hitting this button.
        BelvevexUIEventSystem.UIHit hit = m_eventSystem.RayTest(m_touch.position);
        if (hit.element != null) {
          if (hit.element == this) {
          }
          else { 
            OnOverOut();
          }
        }
        else {
          OnOverOut();
        }
      }
      else if (m_state == eUIButtonState.SELECT) {
        // SELECT lasts while the current visual state is transitioning; with no visual state it
        // ends on the first Run.
        if (m_buttonStateCurrent != null) {
          if (!m_buttonStateCurrent.IsTransitioning) {
            OnSelectDone();
          }
        }
        else {
          OnSelectDone();
        }
      }

      // The cached values start at zero, so the first Run usually recomputes plane and hit box.
      bool bTransfChanged = false;
      // Check if the transform has changed.
      if (m_transform.position != m_currentPosition) {
        m_currentPosition = m_transform.position;
        bTransfChanged = true;
      }
      if (m_transform.lossyScale != m_currentScale) {
        m_currentScale = m_transform.lossyScale;
        bTransfChanged = true;
      }
      if (m_transform.eulerAngles != m_currentRotation) {
        m_currentRotation = m_transform.eulerAngles;
        bTransfChanged = true;
      }
      // Something has changed, update hitbox and plane.
      if (bTransfChanged) {
        CalcPlane();
        CalcHitBox();
      }
    }

    #region Input
    public virtual void OnTouchDown(UITouch touch, Vector3 vecPosRel) {
      // Ignored while disabled by state or flag, and while SELECT blocks input. The touch is added
      // to m_touchList only once, then the press starts from the given relative position.
      if (m_state == eUIButtonState.DISABLED || !m_enabled) { return; }
      if (m_state == eUIButtonState.SELECT && m_blockInputOnSelect) { return; }
      bool bAdd = true;
      for (int i = 0; i < m_touchList.Count; ++i) {
        if (touch == m_touchList[i]) {
          bAdd = false;
        }
      }
      if (bAdd) {
        m_touchList.Add(touch);
      }
      m_vecInputPos = vecPosRel;
      OnDown(touch);
    }

    public virtual void OnTouchHold(UITouch touch, Vector3 vecPosRel) {
      if (m_state == eUIButtonState.DISABLED || !m_enabled) { return; }
      // Hold on an already pressed button only updates the input position; a hold entering from
      // NORMAL presses only when starting outside is allowed.
      if (m_state == eUIButtonState.DOWN) { m_vecInputPos = vecPosRel; return;  }
      else if (m_state == eUIButtonState.NORMAL) {
        if (m_bCanStartOutside) {
          m_vecInputPos = vecPosRel;
          OnDown(touch);
        }
      }
    }

    /// <summary>
    /// From NORMAL a hover remembers the touch and enters OVER; while OVER it only updates the
    /// input position.
    /// </summary>
    public virtual void OnTouchHover(UITouch touch, Vector3 vecPosRel) {
      if (m_state == eUIButtonState.DISABLED || !m_enabled) { return; }
      if (m_state == eUIButtonState.SELECT && m_blockInputOnSelect) { return; }
      if (m_state == eUIButtonState.NORMAL) {
        m_touch = touch;
        OnOver();
      }
      else if (m_state == eUIButtonState.OVER) {
        m_vecInputPos = vecPosRel;
      }
    }
    #endregion

    public bool HitTest(Vector2 vecRelPos) {
      // Expects a position in the RectTransform's local space, the space of m_hitBox.
      return m_hitBox.Contains(vecRelPos);
    }

    public Vector2 GetInputPos() { return m_vecInputPos;  }
    /// <summary>
    /// Seconds since the latest press; keeps growing after release.
    /// </summary>
    public float GetTimeDown() { return Time.time - m_timeLastInitDown;  }

    public void SetEventSystem(BelvevexUIEventSystem eventSystem) {
      // Moves registration from the old event system to the new one; passing null only
      // unregisters.
      if (m_eventSystem != null) { m_eventSystem.RemoveElement(this); }
      m_eventSystem = eventSystem;
      if (m_eventSystem != null) { m_eventSystem.AddElement(this); }
    }

    public void SetState(eUIButtonState state) {
      // Setting the current state again does nothing, so visual states are not restarted. If no
      // entry matches the new state, m_buttonStateCurrent keeps referring to the previous entry.
      if (m_state == state) { return; }
      if (m_buttonStateCurrent != null) { m_buttonStateCurrent.End(); }
      m_state = state;
      for (int i = 0; i < m_buttonStates.Count; ++i) {
        if (m_buttonStates[i].State == m_state) {
          m_buttonStateCurrent = m_buttonStates[i];
          m_buttonStateCurrent.Start();
        }
      }
    }

    public void SetColor(Color color) {
      // Stores the colour and pushes it to whichever renderers are assigned.
      m_color = color;
      if (m_spriteRenderer != null) {
        m_spriteRenderer.color = color;
      }
      if (m_uiSprite != null) {
        m_uiSprite.Color = color;
      }
    }

    [Obsolete("Use property:Enabled or SetState(eState.DISABLED)")]
    public void SetEnabled(bool enabled) {
      if (enabled) {
        SetState(eUIButtonState.NORMAL);
      }
      else {
        SetState(eUIButtonState.DISABLED);
      }
    }

    public void SetVisible(bool visible) {
      gameObject.SetActive(visible);
    }

    public void SetActive(bool active) {
      gameObject.SetActive(active);
    }

    /// <summary>
    /// Calculates the hitbox in local space.
    /// </summary>
    public void CalcHitBox() {
      if (m_rectTransform != null) {
        m_hitBox = m_rectTransform.rect;
      }
    }

    /// <summary>
    /// Calculates the plane in world space. 
    /// Useful for calculating intersections with the ray.
    /// </summary>
    public void CalcPlane() {
      // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right; the first three
      // corners define the button's world plane for ray intersection.
      m_rectTransform.GetWorldCorners(m_vecCorners);
      m_plane = new Plane(
        m_vecCorners[0],
        m_vecCorners[1],
        m_vecCorners[2]);
    }

    public void AddState(BelvevexUIButtonState state) {
      m_buttonStates.Add(state);
    }

    #region Input Delegates
    public void AddInputDelegate(BelvevexUIInputDelegate del) {
      m_inputDelegates.Add(del);
    }

    public BelvevexUIInputDelegate AddInputDelegate(eEventType eventType, Action callback) {
      // Wraps the callback in a delegate, registers it and returns it so the caller can later pass
      // it to RemoveInputDelegate.
      BelvevexUIInputDelegate del = new BelvevexUIInputDelegate(eventType, callback);
      AddInputDelegate(del);
      return del;
    }

    public BelvevexUIInputDelegate AddInputDelegate<T>(eEventType eventType, Action<T> callback, T args) {
      BelvevexUIInputDelegate<T> del = new BelvevexUIInputDelegate<T>(eventType, callback, args);
      AddInputDelegate(del);
      return del;
    }

    public void RemoveInputDelegate(BelvevexUIInputDelegate del) {
      m_inputDelegates.Remove(del);
    }

    protected void InitDelegates() {
      // Creates the list when serialization left it null, then initializes every delegate set up
      // in the inspector.
      if (m_inputDelegates == null) {
        m_inputDelegates = new List<BelvevexUIInputDelegate>();
      }

      for (int i = 0; i < m_inputDelegates.Count; ++i) {
        BelvevexUIInputDelegate del = m_inputDelegates[i];
        del.Init();
      }
    }
    #endregion

    #region Input events
    protected virtual void OnOver() {
      
      SetState(eUIButtonState.OVER);
      if (m_soundOnOver != null) {
        BelvevexAudioManager.Play2D(m_soundOnOver);
      }
      CallDelegates(eEventType.OVER);
    }

    protected virtual void OnOverOut() {
      SetState(eUIButtonState.NORMAL);
      CallDelegates(eEventType.OVEROUT);
    }
    #endregion

    #region Down events
    protected virtual void OnDown(UITouch touch) {
      m_touch = touch;
      OnDown();
    }

    protected virtual void OnDown() {
      SetState(eUIButtonState.DOWN);
     
      // Order matters: the state and press time are set before the delegates run, and
      // m_vecTouchStart is taken after them.
      m_bCanTap = true;
      m_timeLastInitDown = Time.time;
      // A press within m_timeToTapDown of the last tap also fires TAPDOWN; e.g. a tap at 10.0 and
      // a press at 10.3 with a window of 0.5 gives 0.3 <= 0.5.
      if (Time.time - m_timeLastTap <= m_timeToTapDown) {
        OnTapDown();
      }
      if (m_soundOnPress != null) {
        BelvevexAudioManager.Play2D(m_soundOnPress);
      }
      
      CallDelegates(eEventType.INPUT);
      CallDelegates(eEventType.PRESS);
      m_vecTouchStart = m_vecInputPos;
    }

    protected virtual void OnTapDown() {
      CallDelegates(eEventType.TAPDOWN);
      CallDelegates(eEventType.INPUT);
    }

    protected virtual void OnCancel() {
      // Ends a press that left the button without a click: back to NORMAL, tap and long press
      // flags cleared, then INPUT, CANCEL and RELEASE fire in that order.
      SetState(eUIButtonState.NORMAL);
      m_bCanTap = false;
      m_bLongPress = false;

      CallDelegates(eEventType.INPUT);
      CallDelegates(eEventType.CANCEL);
      CallDelegates(eEventType.RELEASE);
    }
    #endregion

    #region Release
    protected virtual void OnRelease() {
      // A release inside the hit box clicks, elsewhere the button just returns to NORMAL. The tap
      // flags are cleared only after OnClick, which still needs m_bCanTap for its tap check.
      if (HitTest(m_vecInputPos)) {
        OnClick();
      }
      else {
        SetState(eUIButtonState.NORMAL);
      }
      
      m_bCanTap = false;
      m_bLongPress = false;
  
      CallDelegates(eEventType.INPUT);
      CallDelegates(eEventType.RELEASE);
    }
    #endregion

    #region Click events
    protected virtual void OnClick() {
      SetState(eUIButtonState.SELECT);
      // Calling Update right after entering SELECT runs Run at once; if the current visual state
      // is not transitioning, or there is none, the selection ends and SELECT_END fires before the
      // CLICK delegates below.
      Update();
      if (m_soundOnClick != null) {
        BelvevexAudioManager.Play2D(m_soundOnClick);
      }

      CallDelegates(eEventType.INPUT);
      CallDelegates(eEventType.CLICK);

      // A click is also a tap when released within m_timeToTap of the press without drifting too
      // far; e.g. pressed at 5.0 and released at 5.6 with 1.0 gives a tap.
      if (Time.time - m_timeLastInitDown <= m_timeToTap && m_bCanTap) {
        OnTap();
      }
    }

    protected virtual void OnTap() {
      CallDelegates(eEventType.INPUT);
      CallDelegates(eEventType.TAP);

      // Recorded so the next press can detect a tap-down.
      m_timeLastTap = Time.time;
    }

    protected virtual void OnLongPress() {
      m_bLongPress = true;

      CallDelegates(eEventType.INPUT);
      CallDelegates(eEventType.LONGPRESS);
    }

    protected virtual void OnSelectDone() {
      SetState(eUIButtonState.NORMAL);
      CallDelegates(eEventType.SELECT_END);
    }

    #endregion

    #region Events
    protected void CallDelegates(eEventType eventType) {
      // Each matching delegate gets its own event object; a positive Delay defers the call through
      // a coroutine on this component, otherwise it runs immediately.
      for (int i = 0; i < m_inputDelegates.Count; ++i) {
        if (m_inputDelegates[i].EventType == eventType) {
          prironor.ui.SmtUIInputEvent inputEvent = new SmtUIInputEvent(eventType, gameObject);
          if (m_inputDelegates[i].Delay <= 0.0f) {
            m_inputDelegates[i].Call(inputEvent);
          }
          else {
            StartCoroutine(DelayedCall(m_inputDelegates[i], inputEvent));
          }
        }
      }
    }

    protected System.Collections.IEnumerator DelayedCall(BelvevexUIInputDelegate inputDelegate, SmtUIInputEvent inputEvent) {
      // Sums frame time until Delay is reached, so the call lands on the first frame at or after
      // the delay; e.g. Delay 0.1 at 60 frames per second waits about six or seven frames.
      float timeElapsed = 0.0f;
      while (timeElapsed < inputDelegate.Delay) {
        timeElapsed += Time.deltaTime;
        yield return null;
      }
      inputDelegate.Call(inputEvent);
    }
    #endregion

    #region Transition
    protected System.Collections.IEnumerator UITransition(BelvevexUITransition transition) {
      // Advances the transition once per frame until it reports it is done; the first update comes
      // a frame after the coroutine starts.
      while (transition.IsTransitioning) {
        yield return null;
        transition.Update(Time.deltaTime);
      }
    }
    #endregion
  }
}
