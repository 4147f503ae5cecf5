/*
 * Shows a list of timed text messages, each a pooled BelvevexUIConsoleText. PrintText takes a text
 * object from the pool, places it at m_offset under the output object, configures it and appends
 * it to m_consoleTxt, so lower indices are older messages. Every frame Update watches each
 * message's line count as its text types out: growth pushes all older messages one line height per
 * new line, up or down by m_direction, and messages neither shown nor transitioning are removed.
 * ClearLine removes one message, moves older ones back and compacts both arrays.
 */
using System;
using System.Linq;
using UnityEngine;

namespace prironor.ui {
  public class BelvevexUIConsole : MonoBehaviour {

    public enum eDirection {
      UP,
      DOWN
    };

    // Configuration
    [SerializeField]
    public Color  m_defaultColor   = Color.white;
    [SerializeField]
    public int    m_maxLines       = 4;
    [SerializeField]
    public int    m_maxMessages    = 30;
    [SerializeField]
    public int    m_maxWidth       = 400;
    [SerializeField]
    public float  m_printSpeed     = 100.0f;
    [SerializeField]
    public float  m_showTime       = 10.0f;
    [SerializeField]
    public float   m_readSpeed      = 10.0f;
    [SerializeField]
    public BelvevexUIConsoleText m_textPrefab;
    [SerializeField]
    public float  m_lineOffset      = 1.0f;
    [SerializeField]
    protected eDirection   m_direction       = eDirection.UP;
    [SerializeField]
    protected GameObject  m_output;
    [SerializeField]
    public Vector3 m_offset         = new Vector3();     // offset of the position of the next line from the previous one
    // Members
    protected BelvevexUIConsoleText[] m_consoleTxt;
    /// <summary>
    /// Line count of each message as of the last Update, indexed like m_consoleTxt.
    /// </summary>
    protected int[]              m_textLines;
    protected int                m_consoleTxtCount;
    protected int                m_totalLines;
    protected BelvevexObjectPool       m_textPool;

    public void Awake() {
      Init();
    }


    // Initialization
    public void Init() {
      // Both arrays hold at most m_maxMessages entries, and the pool is sized to match.
      m_consoleTxt = new BelvevexUIConsoleText[m_maxMessages];
      m_textLines = new int[m_maxMessages];
      if (m_output == null) {
        Debug.LogWarning("Output transform not specified");
        m_output = gameObject;
      }
      m_textPool = BelvevexObjectManager.CreatePool(m_textPrefab, m_maxMessages);
      Reset();
    }


    // Reset
    public void Reset() {
      m_consoleTxtCount = 0;
    }

    // Update 
    public void Update() {
      // Reorder the lines
      int i = 0 ;
      int j ;
      m_totalLines = 0 ;
      for ( j = 0 ; j < m_consoleTxtCount ; j++ ) {
        if ( m_consoleTxt[ j ].IsShow() || m_consoleTxt[ j ].IsTrans() ) {
          if ( m_consoleTxt[ j ].IsShow() ) {
            int l = m_consoleTxt[ j ].GetLines() ;
            // d is how many lines the message gained since the last frame; e.g. growing from 1 to
            // 3 lines gives d = 2, and older messages move two line heights.
            int d = (l - m_textLines[ j ]) ;
            if ( d > 0 ) {
              float offsetY = (m_consoleTxt[ i ].GetLineHeight() * m_lineOffset);
              if ( m_direction == eDirection.UP ) {
              }
              else {
                offsetY *= -1.0f;
              }
              for ( i = 0 ; i < j ; i++ ) {
                if ( m_consoleTxt[ i ] != null ) {
                  Vector3 pos = m_consoleTxt[ i ].transform.localPosition ;
                  pos.y += offsetY * d ;
                  m_consoleTxt[ i ].transform.localPosition = pos ;
                }
              }
            }
            m_textLines[ j ]  = l ;
            m_totalLines += l ;
          }
        }
        else {
          ClearLine( j ) ;
        }
      }
      // The search stops at the first shown message, the oldest still visible, and clears it until
      // the visible lines fit; only shown messages count toward m_totalLines.
      while ( m_totalLines > m_maxLines ) {
        // Look for the oldest message on screen
        for ( j = 0 ; !m_consoleTxt[ j ].IsShow() ; j++ ) ;
        ClearLine( j ) ;
      }
    }


    // Methods
    public void PrintText( String text, Color color ) {
      // If max messages reach, clear first
      if ( m_consoleTxtCount >= m_maxMessages ) {
        // When the arrays are full, the oldest message is dropped to make room.
        ClearLine( 0 );
      }
      BelvevexUIConsoleText consoleText = m_textPool.AllocObject<BelvevexUIConsoleText>();
      consoleText.transform.parent = m_output.transform ;
      consoleText.transform.localPosition = m_offset ;
      consoleText.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
      // Configure text
      consoleText.SetText(text);
      consoleText.SetPrintSpeed(m_printSpeed);
      consoleText.SetColor(color);
      consoleText.SetMaxWidth(m_maxWidth);
      consoleText.Reset();
      // Add it to the list of messages
      m_consoleTxt[ m_consoleTxtCount ] = consoleText ;
      m_textLines[ m_consoleTxtCount ]  = 0 ;
      m_consoleTxtCount++ ;
      // Show text
      float showTime ;
      // A positive m_showTime gives every message the same duration; otherwise it scales with
      // length, e.g. 45 characters at read speed 10 show for 4.5 seconds.
      if ( m_showTime > 0.0f ) {
        showTime = m_showTime ;
      }
      else {
        showTime = text.Length / m_readSpeed ;
      }
      consoleText.Show( showTime ) ;
      // Updated once straight away so the new text's state is set before the next frame.
      consoleText.Update();
    }

	
    public void PrintText( String text ) {
      PrintText( text, m_defaultColor ) ;
    }

    public void ClearConsole() {
      // Returns every stored message to the pool without moving anything; m_totalLines is rebuilt
      // on the next Update.
      for ( int i = 0 ; i < m_consoleTxtCount ; i++ ) {
        if ( m_consoleTxt[ i ] ) {
          m_textPool.FreeObj( m_consoleTxt[i] ) ;
        }
      }
      m_consoleTxtCount = 0 ;
    }


    /// <summary>
    /// Older entries move back by the removed message's lines, using the line height of the entry
    /// after each; then the message returns to the pool, later entries shift down one slot and the
    /// count drops by one.
    /// </summary>
    public void ClearLine( int idx = 0 ) {
      // Reorder lines
      int i = 0 ;
      for ( ; i < idx ; i++ ) {
        Vector3 pos = m_consoleTxt[ i ].transform.localPosition ;
        pos.y -= ( m_direction == eDirection.UP ? 1.0f : -1.0f ) * m_consoleTxt[ i + 1 ].GetLineHeight() * m_lineOffset * m_consoleTxt[ idx ].GetLines() ;
        m_consoleTxt[ i ].transform.localPosition = pos ;
      }
      int lines = m_consoleTxt[ idx ].GetLines() ;
      m_totalLines -= lines ;
      m_textPool.FreeObj( m_consoleTxt[i] ) ;
      for ( i = idx ; i + 1 < m_consoleTxtCount ; i++ ) {
        m_consoleTxt[ i ] = m_consoleTxt[ i + 1 ] ;
        m_textLines[ i ]  = m_textLines[ i + 1 ] ;
      }
      m_consoleTxtCount-- ;
      m_textLines[ m_consoleTxtCount ] = 0 ;
    }
  }

}
