/*
 * Renders a camera into a render texture at a set interval instead of every frame. Init sets the
 * orthographic size, the position and the target texture. Calc is called each frame by the owner;
 * it adds Time.deltaTime to a timer and renders once the timer reaches the interval.
 */
using UnityEngine;

public class LanrarelCaptureView : MonoBehaviour 
{
  public Camera m_cap_cam;                 // キャプチャーカメラ
  public RenderTexture m_render_tex;       // レンダーテクスチャー
  public Vector3 m_cameta_offset = Vector3.zero;        // カメラオフセットの位置
  public int m_back_height = 248;          // テクスチャ背景の高さ
  
  public Transform m_pos_tbl;              // 位置参照できるテーブル
  
  private float m_update_speed;            // キャプチャー更新速度
  private float m_update_timer;            // 更新時間のタイマー

  /** 初期化 */
  public void Init()
  {
    m_update_timer = 0;

    // カメラの設定
    m_cap_cam.orthographicSize = m_back_height/2; // カメラの高さ
    if( m_pos_tbl != null )
    {
      // Without a position table, the camera keeps its current position.
      m_cap_cam.transform.localPosition = m_pos_tbl.localPosition + m_cameta_offset; // カメラ位置
    }
    
    // レンダーテクスチャーにカメラの設定
    m_cap_cam.targetTexture = m_render_tex;
    RenderTexture.active = m_render_tex;
  }

  /** カメラレンダー */
  public void Calc()
  {
    // The interval defaults to 0, which renders on every call. On the frame that renders, the
    // timer resets without adding that frame's delta.
    if( m_update_speed <= m_update_timer )
    { 
      m_cap_cam.Render();          // カメラの更新  

      m_update_timer = 0;
    }
    else
    {
      m_update_timer += Time.deltaTime;
    } 
  }
  
  /** カメラの位置を設定 */
  public void SetCameraPos( Vector3 pos )
  {
    // The offset is added to every position set, as in Init.
    m_cap_cam.transform.localPosition = pos + m_cameta_offset;
  }

  /** 更新間隔を設定 */
  public void SetUpdateInterval( float time )
  {
    m_update_speed = time;
  }
  
  /** 更新の有無を設定 */
  public void SetUpdateFlag( bool flg )
  {
    // Only the camera's enabled flag changes; Calc still calls Render directly.
    m_cap_cam.enabled = flg;
  }
}
