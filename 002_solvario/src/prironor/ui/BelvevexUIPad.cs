/*
 * Turns the advanced button into a drag pad. While it is held, Run reads the touch's pad-relative
 * position through an event system ray test, adds up the drag distance and records per-second
 * velocities in a rolling list. On release, the average of that list becomes m_vecSmoothDragVelo.
 * That value then decays over m_veloDampTime and is reported as drag velocity, so motion keeps
 * going after the finger lifts. A scroll lock makes the velocity getters return zero until the
 * input has moved m_minOffset from the touch start.
 */
using System.Collections.Generic;
using UnityEngine;

namespace prironor.ui {
  public class BelvevexUIPad : BelvevexUIButtonAdvanced {
    public const int MAX_SAMPLE = 4;

    [SerializeField]
    protected float       m_veloDampTime;     // 멀티 터치 끝난 후 속도 서서히 감속되는 시간
    protected bool        m_bScrollLock;      // minOffset 만큼 안움직이면 velocity 처리 하지 않기

    protected Vector2     m_vecDragVelo;      // 현재 초당 이동 단위
    protected Vector2     m_vecSmoothDragVelo;// 현재 초당 이동 단위의 평균 
    protected Vector2     m_vecPrevPos;
    protected float       m_dragDist;         // 이번 입력에서 이동 거리

    [SerializeField]
    protected float       m_minOffset = 20f;  // 이정도 음직이기 전까지 velocity 처리 하지 않기

    [SerializeField]
    protected int         m_smoothMaxSample = MAX_SAMPLE;

    // mouse / touch velocity smoothing
    protected List<Vector2> m_veloList = new List<Vector2>(4);

    /// <summary>
    /// Adds one zero sample so averaging the list before any press does not divide by zero; the
    /// list starts with capacity 4.
    /// </summary>
    public override void Init() {
      base.Init();
      m_veloList.Add(Vector2.zero);
    
    }

    /// <summary>
    /// The position is updated before base.Run so the base logic sees the current frame. The state
    /// is checked again after base.Run, so a velocity sample is added only if the pad is still
    /// DOWN.
    /// </summary>
    public override void Run() {
      if (m_state == eUIButtonState.DOWN) {
        BelvevexUIEventSystem.UIHit hit = m_eventSystem.RayTest(m_touch.position, this as ImtUIInteractable);
        Vector2 curPos = hit.vecPosRel;
        m_vecPrevPos = m_vecInputPos;
        m_vecInputPos = curPos;
        // Path length, not displacement: 30 right then 30 left gives 60, while GetVecDrag gives 0.
        m_dragDist += Vector2.Distance(m_vecInputPos, m_vecPrevPos);
        if (m_bScrollLock && Vector2.Distance(m_vecInputPos, m_vecTouchStart) >= m_minOffset) {
          m_bScrollLock = false;
        }
      } 

      base.Run();

      if (m_state == eUIButtonState.DOWN) {
        // Units per second: a 4-unit move in 0.016 s gives 250.
        m_vecDragVelo = (m_vecInputPos - m_vecPrevPos) / Time.deltaTime;
        m_veloList.Add(new Vector2(m_vecDragVelo.x, m_vecDragVelo.y));
        if (m_veloList.Count > m_smoothMaxSample) {
          m_veloList.RemoveAt(0);
        }
      } else {
        if (m_veloDampTime > 0f) {
          // Each frame removes value/dampTime*dt. With dampTime 0 or below the coast stops at
          // once.
          m_vecSmoothDragVelo = m_vecSmoothDragVelo - m_vecSmoothDragVelo / m_veloDampTime * Time.deltaTime;
        } else {
          m_vecSmoothDragVelo = Vector2.zero;
        }
        m_vecDragVelo = m_vecSmoothDragVelo;
      }
    }

    /// <summary>
    /// Returns zero while scroll-locked.
    /// </summary>
    public Vector2 GetDragVelo() {
      if (m_bScrollLock) return Vector2.zero;
      return m_vecDragVelo;
    }
    public Vector2 GetNormalizedDragVelo() {
      Vector2 vecVelo = m_vecDragVelo;
      if (m_bScrollLock) {
        return Vector2.zero;
      }
      // In hit box sizes per second: (300,0) on a 600-wide box gives 0.5.
      vecVelo.x /= m_hitBox.width;
      vecVelo.y /= m_hitBox.height;
      return vecVelo;
    }
    public Vector2 GetInputPosClamped () {
      Vector2 pos = m_vecInputPos;
      pos.x = Mathf.Clamp(pos.x, m_hitBox.xMin, m_hitBox.xMax);
      pos.y = Mathf.Clamp(pos.y, m_hitBox.yMin, m_hitBox.yMax);

      return pos;
    }

    /// <summary>
    /// Averages the sample list and, unlike GetDragVelo, ignores the scroll lock.
    /// </summary>
    public Vector2 GetSmoothDragVelo() {
      Vector2 vecVelo = Vector2.zero;
      for (int ii=0; ii<m_veloList.Count; ++ii) {
        vecVelo += m_veloList[ii];
      }
      vecVelo /= (float)m_veloList.Count;
      return vecVelo;
    }
    public Vector2 GetNormalizedSmoothDragVelo() {
      Vector2 vecVelo = GetSmoothDragVelo();
      vecVelo.x /= m_hitBox.width;
      vecVelo.y /= m_hitBox.height;
      return vecVelo;
    }
    public Vector2 GetNormalizedVecDrag() {
      Vector2 pull = Vector2.zero;
      if (m_state == eUIButtonState.DOWN) {
        pull = m_vecInputPos - m_vecTouchStart;
        pull.x /= m_hitBox.width;
        pull.y /= m_hitBox.height;
      }
      return pull;
    }

    /// <summary>
    /// Displacement from the touch start, non-zero only while DOWN.
    /// </summary>
    public Vector2 GetVecDrag() {
      Vector2 pull = Vector2.zero;
      if (m_state == eUIButtonState.DOWN) {
        pull = m_vecInputPos - m_vecTouchStart;
      }
      return pull;
    }

    public float GetDragDist() {
      return m_dragDist;
    }
    /// <summary>
    /// Rebases the start to the current position, so later GetVecDrag and scroll-lock distances are
    /// measured from here.
    /// </summary>
    public void ResetDrag() {
      m_dragDist = 0f;
      m_vecTouchStart = m_vecInputPos;
    }

    protected override void OnDown() {
      base.OnDown();
      // Previous position equals current, so the first velocity sample of a press measures no
      // movement.
      m_vecPrevPos = m_vecInputPos; 
      m_veloList.Clear();
      m_dragDist = 0f;
      m_bScrollLock = true;
    }
    /// <summary>
    /// The old decaying value is added in and divided along with the samples. Example: a leftover
    /// of 0 with samples (100,0) and (200,0) gives (150,0).
    /// </summary>
    protected override void OnRelease() {
      base.OnRelease();
      for (int ii = 0; ii < m_veloList.Count; ++ii) {
        m_vecSmoothDragVelo += m_veloList[ii];
      }
      m_vecSmoothDragVelo = m_vecSmoothDragVelo / (float)m_veloList.Count;
    }
  } // BelvevexUIPad
} // namespace
