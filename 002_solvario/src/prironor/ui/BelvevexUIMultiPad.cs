/*
 * Extends the pad to several touches. Each touch is stored in a slot indexed by its fingerId. The
 * pad's input position is the mean of all touch positions, and the sum of their distances from
 * that center measures a pinch. OnDown and OnRelease add and remove touches. Each change in the
 * count calls OnMultiStart, which rebases the start position, scroll lock and start distance so
 * the center and the zoom do not jump. Run releases touches that ended or left the pad, then
 * computes center velocity and zoom change. Once no touch is left, both smoothed values decay over
 * m_veloDampTime.
 */
using System.Collections.Generic;
using UnityEngine;

namespace prironor.ui {
  public class BelvevexUIMultiPad : BelvevexUIPad {
    /// <summary>
    /// Slots are indexed directly by touch.fingerId in OnDown, OnTouchDown and OnTouchHold, so
    /// fingerIds must lie in 0..4 for the five slots Init allocates.
    /// </summary>
    protected UITouch[] m_multiTouch;
    protected int       m_touchCount;

    protected Vector2[]   m_multiInputPos;
    protected float       m_startMultiDist;
    protected float       m_meanMultiDist;
    protected float       m_zoom;             // 현재 줌 양 (줌 초기 값 기준)
    protected float       m_zoomPrev;
    /// <summary>
    /// Recent per-frame zoom changes, capped at m_smoothMaxSample entries.
    /// </summary>
    protected List<float> m_zoomList;

    protected float       m_zoomSmooth;       // 현재 줌 속도의 평균 
    protected float       m_zoomVelo;         // 줌 속도

    public override void Init() {
      base.Init();
      m_multiTouch = new UITouch[5];
      m_zoomList = new List<float>();
      m_multiInputPos = new Vector2[5];
    }
    public override void Restart() {
      base.Restart();
      m_touchCount = 0;
    }

    /// <summary>
    /// Replaces the base Run without calling it. A touch is released when its phase is Ended or
    /// Canceled. When holding outside is not allowed, it is also released when the ray test at its
    /// position hits nothing or hits a different element.
    /// </summary>
    public override void Run() {
      for (int ii=0; ii<m_multiTouch.Length; ++ii) {
        if (m_multiTouch[ii] != null) {
          if (m_multiTouch[ii].phase == eTouchPhase.Ended || m_multiTouch[ii].phase == eTouchPhase.Canceled) {
            OnRelease(ii);
          } else if (!m_bCanHoldOutside) {
            BelvevexUIEventSystem.UIHit hit = m_eventSystem.RayTest(m_multiTouch[ii].position);
            if (hit.element != null) {
              if (hit.element == this) {
              } else {
                OnRelease(ii);
              }
            } else {
              OnRelease(ii);
            }
          }
        }
      }

      if (m_touchCount > 0) {
        m_vecInputPos = CalcMultiCenter();
        // Velocity of the center in units per second: a 6-unit move in 0.02 s gives 300.
        m_vecDragVelo = (m_vecInputPos - m_vecPrevPos) / Time.deltaTime;
        m_vecPrevPos = m_vecInputPos;
        m_veloList.Add(new Vector2(m_vecDragVelo.x, m_vecDragVelo.y));
        if (m_veloList.Count > m_smoothMaxSample) {
          m_veloList.RemoveAt(0);
        }
        m_meanMultiDist = CalcMultiDist();

        if (m_bScrollLock && Vector2.Distance(m_vecTouchStart, m_vecInputPos) > m_minOffset) {
          m_bScrollLock = false;
        }

        // zoom info
        m_zoom = m_meanMultiDist - m_startMultiDist; 
        // m_zoom example: two fingers each 50 from the center at start give a start distance of
        // 100; later at 80 each, m_zoom is 60. Unlike drag velocity, m_zoomVelo is a change per
        // frame, not per second.
        m_zoomVelo = (m_zoom - m_zoomPrev);
        m_zoomPrev = m_zoom;
        m_zoomList.Add(m_zoomVelo);
        if (m_zoomList.Count > m_smoothMaxSample) {
          m_zoomList.RemoveAt(0);
        }
        // The list is not empty here because a value was just added, so the division is by at
        // least 1.
        m_zoomSmooth = 0f;
        for (int ii=0; ii<m_zoomList.Count; ++ii) {
          m_zoomSmooth += m_zoomList[ii];
        }
        m_zoomSmooth /= m_zoomList.Count;

        // The tap is canceled once the center moves farther than m_tapMaxOffset from the start. A
        // long press fires only while a tap is still possible and the hold has lasted longer than
        // m_timeToLongPress.
        if (m_bCanTap) {
          float dist = Vector2.Distance(m_vecInputPos, m_vecTouchStart);
          if (dist > m_tapMaxOffset) {
            m_bCanTap = false;
          }
        }

        if (!m_bLongPress && m_bCanTap && (Time.time - m_timeLastInitDown) > m_timeToLongPress) {
          OnLongPress();
        }

      } else {
        // dampen smooth velo
        if (m_veloDampTime > 0f) {
          // Each frame removes value/dampTime*dt. Example: dampTime 0.5 and dt 0.02 take off 4%
          // per frame. m_vecSmoothDragVelo is seeded by the base OnRelease.
          m_vecSmoothDragVelo = m_vecSmoothDragVelo - m_vecSmoothDragVelo / m_veloDampTime * Time.deltaTime;
          m_zoomSmooth = m_zoomSmooth - m_zoomSmooth / m_veloDampTime * Time.deltaTime;
        } else {
          m_vecSmoothDragVelo = Vector2.zero;
          m_zoomSmooth = 0f;
        }
        m_vecDragVelo = m_vecSmoothDragVelo;
        m_zoomVelo = m_zoomSmooth;
      }
    }

    public float GetZoomVelo() {
      return m_zoomVelo;
    }
    public float GetSmoothZoomVelo() {
      return m_zoomSmooth;
    }
    public float GetNormalizedZoomVelo() {
      // Divided by the hit box diagonal: a change of 10 on a 300x400 box (diagonal 500) gives
      // 0.02.
      return m_zoomVelo / m_hitBox.size.magnitude;
    }
    public float GetNormalizedSmoothZoomVelo() {
      return m_zoomSmooth / m_hitBox.size.magnitude;
    }

    public override void OnTouchDown(UITouch touch, Vector3 vecPosRel) {
      // The position is stored before OnDown, so CalcMultiCenter already includes this finger.
      m_multiInputPos[touch.fingerId] = vecPosRel;
      OnDown(touch);
    }
    /// <summary>
    /// While DOWN, only the stored position is refreshed. When UP and starting outside is allowed,
    /// the finger is treated as a new touch.
    /// </summary>
    public override void OnTouchHold(UITouch touch, Vector3 vecPosRel) {
      if (m_state == eUIButtonState.DOWN) {
        m_multiInputPos[touch.fingerId] = vecPosRel;
      } else if (m_state == eUIButtonState.UP && m_bCanStartOutside) {
        m_multiInputPos[touch.fingerId] = vecPosRel;
        OnDown(touch);
      }
    }

    protected override void OnDown(UITouch touch) {
      // A second down event for a fingerId that is already held is ignored, so the count is not
      // increased twice.
      if (m_multiTouch[touch.fingerId] != null) {
        return;
      }
      
      // add touch
      m_multiTouch[touch.fingerId] = touch;
      m_touchCount++;

      // OnMultiStart
      if (m_touchCount == 1) {
        // OnMultiStart runs first so the base OnDown copies the fresh center into m_vecPrevPos.
        // Only the first finger starts the base press.
        OnMultiStart();
        base.OnDown();

      } else if (m_touchCount == 2) {
        OnMultiStart();

      } else {
        OnMultiStart();
      }
    }

    /// <summary>
    /// When the last finger lifts, the base release runs and averages the velocity samples.
    /// Otherwise the remaining touches are rebased so the center does not jump.
    /// </summary>
    protected void OnRelease(int idx) {
      m_touchCount--;
      m_multiTouch[idx] = null;

      if (m_touchCount == 0) {
        base.OnRelease();

      } else if (m_touchCount == 1) {
        OnMultiStart();

      } else {
        OnMultiStart();
      }
    }

    protected void OnMultiStart() {
      // The center must be set before CalcMultiDist, because distances are measured from
      // m_vecInputPos.
      m_vecInputPos = CalcMultiCenter();
      m_vecPrevPos = m_vecInputPos;

      m_vecTouchStart = m_vecInputPos;
      m_bScrollLock = true;

      m_startMultiDist = CalcMultiDist();
      m_zoomPrev = 0;
    }
    protected void OnMultiEnd() {

    }

    /// <summary>
    /// Plain mean of the stored positions: touches at (0,0) and (100,40) give (50,20).
    /// </summary>
    protected Vector2 CalcMultiCenter() {
      Vector2 mean = Vector2.zero;
      int cnt = 0;
      for (int ii=0; ii<m_multiTouch.Length; ++ii) {
        if (m_multiTouch[ii] != null) {
          cnt++;
          mean += m_multiInputPos[m_multiTouch[ii].fingerId];
        }
      }
      mean /= (float)cnt;

      return mean;
    }
    /// <summary>
    /// A sum, not divided by the count: for the example above it is about 53.85+53.85=107.7. With
    /// one touch the center is the touch itself, so the result is 0.
    /// </summary>
    protected float CalcMultiDist() {
      float dist = 0f;
      int cnt = 0;
      for (int ii=0; ii<m_multiTouch.Length; ++ii) {
        UITouch touch = m_multiTouch[ii];
        if (touch != null) {
          cnt++;
          Vector2 curPos = m_multiInputPos[touch.fingerId];
          dist += Vector2.Distance(m_vecInputPos, curPos);
        }
      }

      return dist;
    }
  } // BelvevexUIMultiPad
}
