/*
 * Displays one console message with a typewriter effect. Show starts the show transition and
 * animation and either reveals the text over m_printTime or, when printing is off, sets the whole
 * text at once. Update grows the visible prefix with a trailing cursor, splits it into lines of
 * m_maxWidth characters, and after printing keeps counting toward m_showTime to auto-hide. The
 * owning console reads IsShow, IsTrans and GetLines to place and remove messages.
 */
using System;
using UnityEngine;

namespace prironor.ui {
  [ExecuteInEditMode]
  public class BelvevexUIConsoleText : BelvevexUIElementBase {
    [SerializeField]
    protected string m_text;
    [SerializeField]
    protected bool m_bAutoHide;
    [SerializeField]
    protected bool m_bPrint;
    [SerializeField]
    protected float m_printSpeed;

    [SerializeField]
    protected BelvevexUIText m_uiText;
    [SerializeField]
    protected Animator m_animator;
    [SerializeField]
    protected BelvevexUITransition m_showTransition;
    [SerializeField]
    protected BelvevexUITransition m_hideTransition;

    protected string m_currText;
    protected int m_maxWidth;
    protected int m_lineCount;
    protected float m_currTime;
    protected float m_printTime;
    protected float m_showTime;
    protected BelvevexUIConsole m_console;
    protected bool m_bShow;
    protected bool m_bTrans;
    protected Color m_curColor;

    public void Reset() {
      // Clears the timer and visible text; the console calls it after configuring and before Show.
      m_currTime = 0.0f;
      m_currText = String.Empty;
    }

    [ExecuteInEditMode]
    public void Update() {
      if (m_uiText == null) { return; }
      if (m_bShow) {
        // Print time
        if (m_currTime < m_printTime) {
          m_currTime += Time.deltaTime;
          if (m_currTime > m_printTime) { m_currTime = m_printTime; }
          // Visible length grows linearly with time, e.g. 20 characters with a print time of 0.2
          // show 5 characters at 0.05 seconds.
          int i = (int)((float)m_text.Length * m_currTime / m_printTime);
          m_currText = m_text.Substring(0, i);
         

          int j = m_currText.LastIndexOf("[");
          if (j >= 0) {
          }
         
          // Cursor effect
          if (i < m_text.Length) {
            m_currText += "|";
          }
          BreakLines();
          m_uiText.Text = m_currText;
        }
        else {
          // Time keeps running from Show, so auto-hide at m_showTime counts the printing time too.
          m_currTime += Time.deltaTime;
          if (m_bAutoHide && m_showTime <= m_currTime) {
            Hide();
            return;
          }
        }

        if (m_showTransition.IsTransitioning) {
          m_showTransition.Update(Time.deltaTime);
        }
      }
      else {
        if (m_hideTransition.IsTransitioning) {
          m_hideTransition.Update(Time.deltaTime);
        }
      }

      // Re-applies the colour when m_color was changed without SetColor, such as from the
      // inspector in edit mode.
      if (m_color != m_curColor) {
        SetColor(m_color);
      }
    }

   
    public void SetConsole(BelvevexUIConsole console) {
      m_console = console;
    }

    public void SetText(string text) {
      m_text = text;
    }

    public override void SetColor(Color color) {
      m_uiText.Color = color;
      m_color = color;
      m_curColor = color;
    }

    public void SetPrintSpeed(float speed) {
      // Needs the text set first, since print time is text length divided by speed, e.g. 50
      // characters at 100 per second take 0.5 seconds; a non-positive speed turns printing off and
      // Show then skips it.
      if (speed > 0.0f) {
        m_bPrint = true;
      }
      else {
        m_bPrint = false;
      }
      m_printTime = m_text.Length / speed;
    }

    public void SetMaxWidth(int maxWidth) {
      m_maxWidth = maxWidth;
    }

    #region Getter
    // Returns the number of lines currently being displayed
    public int GetLines() {
      // Zero until some text has been shown, otherwise the count from the last BreakLines.
      if (m_currText != null) {
        return m_lineCount;
      }
      return 0;
    }

    // Height of the text
    public float GetLineHeight() {
      return (m_uiText.CharacterSize * m_uiText.LineSpacing);
    }
    #endregion

    public void Show(float duration = -1) {
      if (m_bShow) { return; }
      m_bShow = true;
      m_bTrans = true;
      // A non-positive duration means no timed auto-hide.
      m_showTime = duration > 0.0f ? duration : float.MaxValue;
      m_currTime = 0.0f;
      // Skip print time
      if (!m_bPrint) {
        m_printTime = 0.0f;
        m_currText = m_text;
        BreakLines();
        m_uiText.Text = m_currText;
      }
      else {
        m_currText = string.Empty;
        m_uiText.Text = m_currText;
      }
      // Animations
      m_showTransition.Start(this);
      if (m_animator != null) {
        m_animator.Play("Show");
      }
      // Make item active
      gameObject.SetActive(true);
    }

    public void Hide() {
      // Starts the hide transition but leaves the object active; the console clears it once the
      // transition ends.
      if (!m_bShow) { return; }
      m_bShow = false;
      m_bTrans = true;
      m_hideTransition.Start(this);
      // Animations
      if (m_animator != null) {
        m_animator.Play("Hide");
      }
      else {
      }
    }

    public bool IsShow() { return m_bShow; }
    public bool IsTrans() {
      if (m_bShow) { return m_showTransition.IsTransitioning; }
      else { return m_hideTransition.IsTransitioning; }
    }

    protected void BreakLines() {
      // Inserts a marker character every m_maxWidth characters and counts lines, e.g. width 10 on
      // 25 characters inserts at 9 and 20, giving 27 characters and 3 lines.
      int i = m_maxWidth;
      m_lineCount = 1;
      while (i < m_currText.Length) {
        m_lineCount++;
        m_currText = m_currText.Insert(i - 1, "$");
        i += (m_maxWidth + 1);
      }
    }
  }

}
