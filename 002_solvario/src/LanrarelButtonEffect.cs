// ボタンエフェクト
using UnityEngine;
using prironor.ae;
using prironor.ui;

public class LanrarelButtonEffect : MonoBehaviour 
{
  /// <summary>
  /// AeMax is a count and has no case in PlayAe, so passing it only stops every effect.
  /// </summary>
  public enum eAeType
  {
    OnAe,          // オンエフェクト
    OnWait,        // オンで待機状態
    OnSelect,      // オンで選択状態
    OffAe,         // オフエフェクト
    OffWait,       // オフで待機状態
    OffSelect,     // オフで選択状態
    AeMax,         // エフェクトの最大値
  };
  
  public prironor.ui.BelvevexUIButtonAdvanced m_btn;
  /// <summary>
  /// Toggled by Push, set by Init and returned by CheckFlag.
  /// </summary>
  protected bool m_flag = false;      // ボタンフラグ

  public bool m_init_on;              // 初期がオンかどうか

  public BelvevexAEController m_on_ae = null;           // オンのエフェクト
  public BelvevexAEController m_on_wait_ae = null;
  public BelvevexAEController m_on_select_ae = null;    // オンで選択している状態
  public BelvevexAEController m_off_ae = null;          // オフのエフェクト
  public BelvevexAEController m_off_wait_ae = null;
  public BelvevexAEController m_off_select_ae = null;   // オフで選択している状態

  protected eAeType m_now_type;       // 現在エフェクトのタイプ
  protected bool action = false;

  /** スタート処理 */
  void Start () 
  {
    if(m_btn != null)
    {
      // Push is hooked to clicks only when a button is assigned.
      m_btn.AddInputDelegate (eEventType.CLICK, this.Push);    // コールバック登録
    }  
  }

  /** 押した時の処理 */
  public void Push()
  {
	    // The flag flips first, so the true branch is the switch to on.
	    m_flag = !m_flag;
	     
	    if ( m_flag ) {
	     	// This branch also uses m_off_ae without a check, so both main effects need to be
	     	// assigned.
	     	if ( m_on_ae != null ) { // エフェクトがある場合
	         m_off_ae.SetVisible( false );
	         if( m_off_wait_ae != null )
	         {     
	             m_off_wait_ae.SetVisible( false );
	         }
  
	         m_on_ae.SetVisible( true );
	         m_on_ae.Play();
	       }
	    } else {
		      if( m_off_ae != null )
		      {
		          m_on_ae.SetVisible( false );
		          if( m_on_wait_ae != null )
		          {
		              m_on_wait_ae.SetVisible( false );
		          }
		  
		          m_off_ae.SetVisible( true );
		          m_off_ae.Play();
		      }
	    }

	    action = true;
  }

  /** セット */
  public void Init( bool flag )
  {
    // Both main effects are hidden without null checks, then only the wait effect matching the
    // flag is shown.
    m_on_ae.SetVisible( false );
    m_off_ae.SetVisible( false );

    if( flag )
    {     
        if( m_on_wait_ae != null )
        {     
            m_on_wait_ae.SetVisible( true );
        }
     
        if( m_off_wait_ae != null )
        {      
            m_off_wait_ae.SetVisible( false );
        }
         m_flag = true;
    }
    else
    {      
        if( m_on_wait_ae != null )
        {
            m_on_wait_ae.SetVisible( false );
        }
      
        if( m_off_wait_ae != null )
        {
            m_off_wait_ae.SetVisible( true );
        }
        m_flag = false;
    }
  }
  
  /**
   * エフェクト再生
   * type : エフェクトのタイプ
   */
  public void PlayAe( eAeType type ){
	
    // Every assigned effect is stopped first, so only the requested one is left playing;
    // unassigned ones are skipped.
    if( m_on_ae != null )
    {
        m_on_ae.Stop ();
    }
    if( m_on_wait_ae != null )
    {
        m_on_wait_ae.Stop ();
    }
    if( m_on_select_ae != null )
    {
        m_on_select_ae.Stop ();
    }  
    if( m_off_ae != null )
    {
        m_off_ae.Stop ();
    }
    if( m_off_wait_ae != null )
    {
        m_off_wait_ae.Stop ();
    }
    if( m_off_select_ae != null )
    {
        m_off_select_ae.Stop ();
    }  
 
    // The requested effect is played without a null check, so it must be assigned.
    switch( type )
    {
      case eAeType.OnAe:	//ボタンON
        m_on_ae.Play(); 
        break;  
      case eAeType.OnWait:  //オンで待機状態
        m_on_wait_ae.Play();
        break;  
      case eAeType.OnSelect:  //押された感じ
        m_on_select_ae.Play();  
        break;  
      case eAeType.OffAe:	//ボタンのOFF
        m_off_ae.Play();  
        break;  
      case eAeType.OffWait: //オフで待機状態
        m_off_wait_ae.Play();
        break;  
      case eAeType.OffSelect: //押された感じ
        m_off_select_ae.Play();  
        break;
    }
  }		
  
  /** フラグを確認 */
  public bool CheckFlag()
  {
    return m_flag;
  }
}
