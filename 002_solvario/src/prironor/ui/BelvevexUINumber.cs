/*
 * Shows a non-negative integer with one sprite animator per decimal place, where array index 0 is
 * the ones digit. SetValue clamps the value to what the digits can hold and sets each digit's
 * frame through SetSpriteIndex. It hides leading zeros unless enabled and can shift m_alignRoot by
 * the number of visible digits. Init must run before use so that each digit animator is
 * initialized.
 */
using UnityEngine;

namespace prironor.ui {
  public class BelvevexUINumber : MonoBehaviour {
    [SerializeField]
    protected BelvevexUISpriteAnimator[] m_uiSpriteDigit;

    [SerializeField]
    protected float       m_unitsPerDigit = 10f;

    [SerializeField]
    protected bool        m_bShowLeadingZeros;

    [SerializeField]
    protected eTextAlign  m_textAlign;
    [SerializeField]
    protected Transform   m_alignRoot;
    [SerializeField]
    protected float       m_baseOffset;
    [SerializeField]
    protected float       m_offsetPerDigit;

    protected bool        m_bVisible;
    protected int         m_digitCount;

    protected bool        m_initialized;

    #region Properties
    /// <summary>
    /// Setting this also activates or deactivates the GameObject.
    /// </summary>
    public bool Visible { 
      get { 
        return m_bVisible; 
      } set { 
        m_bVisible = value;
        this.gameObject.SetActive(value);
      } 
    }
    public int DigitCount {
      get {
        return m_digitCount;
      }
    }
    public int MaxDigits {
      get {
        return m_uiSpriteDigit.Length;
      }
    }
    #endregion
    public void Start() {
    }

    public void Init() {
      if (m_initialized) return;
      m_initialized = true;

      for (int ii=0; ii<m_uiSpriteDigit.Length; ++ii) {
        m_uiSpriteDigit[ii].Init();
      }
    }
    
    public void Begin() {

    }
    public void End() {

    }
    public void Term() {

    }

    /// <summary>
    /// Example with 3 digits: 1234 is clamped to 999 and negatives to 0. For 45 without leading
    /// zeros, place 2 has quotient 0 and is hidden, then 4 and 5 are shown, giving m_digitCount 2.
    /// The ones digit is never hidden, so 0 shows as "0".
    /// </summary>
    public void SetValue(int val) {
      int quot = 0;
      int divider = 0;
      bool leadingZeros = true;

      int digitCount = m_uiSpriteDigit.Length;
      val = Mathf.Clamp(val, 0, (int)Mathf.Pow(10f, digitCount) - 1);

      m_digitCount = 0;
      for (int ii=digitCount - 1; ii >= 0; --ii) {
        divider = ( int)Mathf.Pow(10f, ii);
        quot = val / divider;
        val = val % divider;
        (m_uiSpriteDigit[ii] as BelvevexUISpriteAnimator).gameObject.SetActive(true);
        // Every digit is reactivated first, so digits hidden by an earlier call can reappear.
        if (quot != 0) {
          leadingZeros = false;
        }
        if (leadingZeros && !m_bShowLeadingZeros && ii != 0) {
          // hide
          (m_uiSpriteDigit[ii] as BelvevexUISpriteAnimator).gameObject.SetActive(false);

        } else {
          m_digitCount++;
          m_uiSpriteDigit[ii].SetSpriteIndex(quot);
        }
      }

      // Example: base 5, per-digit -3 and 2 visible digits give x = 2. This step runs only if
      // either offset is nonzero, and m_alignRoot must then be assigned.
      if (m_baseOffset != 0f || m_offsetPerDigit != 0f) {
        Vector3 pos = m_alignRoot.transform.localPosition;
        pos.x = m_baseOffset + (m_digitCount - 1) * m_offsetPerDigit;
        m_alignRoot.transform.localPosition = pos;
      }
    }

    /// <summary>
    /// Sets the tint of every digit, including hidden ones.
    /// </summary>
    public void SetColor(Color color) {
      for (int ii=0; ii<m_uiSpriteDigit.Length; ++ii) {
        m_uiSpriteDigit[ii].GetSpriteRenderer().color = color;
      }
    }
  } // class
} // namespace prironor.ui
