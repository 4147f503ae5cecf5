/*
 * Orbits the camera around m_target and lets the player rotate and zoom it. In the editors and web
 * player this uses mouse drag, the scroll wheel and the Z/X keys; on other platforms it uses a
 * one-finger drag and a two-finger pinch. Init picks distance limits and starting angles from
 * m_sns_cam and m_cam_type and stores them for CameraReset. While m_camera_move is set, Update
 * runs CamRotZ, which turns input into damped yaw and pitch impulses and places the camera
 * m_cam_len_z units from the target. LateUpdate then aims the camera at that same-frame position.
 */
using UnityEngine;

public class PelsanexCharaViewerCamera: MonoBehaviour {

  public Transform m_target;   //参照用のターゲット(主に視点の変更で使用)
  /// <summary>
  /// Selects a preset in Init; only 3, 4 and 5 change anything, and any other value keeps the
  /// defaults.
  /// </summary>
  public int m_cam_type;
  public bool m_camera_move;
  public bool m_auto_rotation;
  public bool m_sns_cam;
  private Vector2 m_screen_half;

  /// <summary>
  /// Zoom limits for m_cam_len_z; Init overwrites both, so values set before it runs are lost.
  /// </summary>
  public float m_len_min;
  public float m_len_max;

  private Transform m_first_trans;
  private float m_cam_len_z_first;
  private float m_cam_rot_z_first;
  private float m_cam_rot_y_first;
  /// <summary>
  /// Pitch limits in degrees for m_cam_rot_y; reaching either one also cancels the vertical
  /// impulse.
  /// </summary>
  public float m_rot_y_max = 40f;
  public float m_rot_y_min = -40f;

  //カメラの移動距離　大きいと行き過ぎる
  public float m_move_spd = 25f;
  /// <summary>
  /// Applied right after an impulse is clamped; the y one is applied negated, so an upward drag
  /// lowers the camera.
  /// </summary>
  public float m_move_spd_x_dec = 0.35f;
  public float m_move_spd_y_dec = 0.25f;

  public int m_ofs_ofs = 4;

  //カメラの距離
  [System.NonSerialized]
  public float m_cam_len_z = 13.5f;
  /// <summary>
  /// Yaw and pitch in degrees; Init always replaces these initial values with 0 or a preset before
  /// the first Update.
  /// </summary>
  private float m_cam_rot_z = 330f;
  private float m_cam_rot_y = 12f;

  /// <summary>
  /// Finger 1 alone drives rotation, and with finger 2 also tracked the pair drives pinch zoom; the
  /// pos fields hold last frame's positions.
  /// </summary>
  private Vector3 m_touch_pos1;
  private bool m_touch_flg1 = false;
  private int m_touch_id1;
  private Vector3 m_touch_pos2;
  private bool m_touch_flg2 = false;
  private int m_touch_id2;
  /// <summary>
  /// Current-frame positions of the tracked fingers, read before rotation or pinch is computed.
  /// </summary>
  private Vector3 vec_touch1;
  private Vector3 vec_touch2;

  private Vector3 vec_len;
  private Quaternion qua;
  private Vector3 m_touch_start_pos1;
  private Vector3 m_touch_start_pos2;
  /// <summary>
  /// Yaw and pitch impulses in degrees per frame, built from drag deltas and decayed every frame.
  /// </summary>
  private float m_rot_x_pow = 0f;
  private float m_rot_y_pow = 0f;

  /// <summary>
  /// Zoom per unit of scroll and per pixel of pinch change; type 5 raises both to suit its much
  /// larger distances.
  /// </summary>
  private float m_pc_pinch_rate = 4f;
  private float m_moblie_pinch_rate = 0.0075f;



  void Start () {
    Init();
  }


  public void Init(){
    // With the default 13.5 this gives 6.5 to 18. Later branches replace it, and the cam type
    // presets run after m_sns_cam, so types 3 to 5 override its values.
    m_len_min = m_cam_len_z-7f;
    m_len_max = m_cam_len_z + 4.5f;
    m_first_trans = this.transform;

    if( m_sns_cam ){
      m_cam_len_z = 3f;
      m_len_min = m_cam_len_z - 1.75f;
      m_len_max = m_cam_len_z + 0.5f;
    }

    m_cam_rot_z = 0f;
    m_cam_rot_y = 0f;


    m_screen_half.x = Screen.width*0.5f;
    m_screen_half.y = Screen.height*0.5f;

    if( m_cam_type == 3 ){
      m_cam_rot_z = 216f;
      m_cam_len_z = 5f;
      m_len_min = m_cam_len_z - 3f;
      m_len_max = m_cam_len_z;
    }

    if( m_cam_type == 4 ){
      m_cam_rot_z = 180f;
      m_cam_rot_y = 5f;
      m_cam_len_z = 9f;
      m_len_min = m_cam_len_z - 5f;
      m_len_max = m_cam_len_z + 7f;
    }

    // Distance 350 with a zoom range of 300 to 520.
    if( m_cam_type == 5 ){ //ＺＣＨ
      m_pc_pinch_rate = 100f;
      m_moblie_pinch_rate = 0.25f;
      m_cam_len_z = 350f;
      m_cam_rot_z = 180f;
      m_cam_rot_y = 5f;
      m_len_min = m_cam_len_z - 50f;
      m_len_max = m_cam_len_z + 170f;
    }

    // Snapshot that CameraReset restores; changes made to these fields after Init are not
    // captured.
    m_cam_len_z_first = m_cam_len_z;
    m_cam_rot_z_first = m_cam_rot_z;
    m_cam_rot_y_first = m_cam_rot_y;
  }


  /// <summary>
  /// When m_camera_move is off, no input is read and the camera stays put, though LateUpdate still
  /// aims it each frame.
  /// </summary>
  void Update () {
    if( m_camera_move ){
      CamRotZ();
    }
  }


  void LateUpdate () {

    // Escape moves the camera to x -2, z 6.5 and sets yaw to 160; if m_camera_move is set, the
    // next CamRotZ recomputes the position from the orbit.
    if( m_auto_rotation ){
      if( Input.GetKeyDown( KeyCode.Escape )){
        Vector3 vec = this.transform.position;
        vec.x = -2f;
        vec.z = 6.5f;
        this.transform.position = vec;
        m_cam_rot_z = 160f;
      }
    }

    this.transform.LookAt( m_target );
  }



  /// <summary>
  /// Reads one frame of input into impulses and distance, then places the camera on a sphere around
  /// the target.
  /// </summary>
  void CamRotZ(){
    // Presses in the right strip are ignored unless a drag is tracked; on a 1000-pixel-wide screen
    // x above 790 returns early, skipping decay and placement.
    if( Input.mousePosition.x > Screen.width - (Screen.width*0.2f+10f) && !m_touch_flg1 ){
      return;
    }

    if( Application.platform == RuntimePlatform.OSXEditor ||
        Application.platform == RuntimePlatform.WindowsEditor ||
        Application.platform == RuntimePlatform.WindowsWebPlayer )
    {

      // On the press frame the last position equals the press point, so the first delta is zero
      // rather than a jump.
      if( Input.GetMouseButtonDown( 0 )){
        m_touch_start_pos1 = Input.mousePosition;
        m_touch_pos1 = m_touch_start_pos1;
        m_touch_flg1 = true;
      }
      else if( Input.GetMouseButton( 0 )){
        m_touch_flg1 = true;
      }
      else{
        m_touch_flg1 = false;
      }

      if( m_touch_flg1 ){
        // The delta is added, clamped to ±m_move_spd and scaled; a 40-pixel move from rest gives
        // 40, clamped to 25, times 0.35 = 8.75 degrees.
        float l_push_rate = Input.mousePosition.x - m_touch_pos1.x;

        m_rot_x_pow += l_push_rate;

        if( m_rot_x_pow < -m_move_spd ){
          m_rot_x_pow = -m_move_spd;
        }
        else if( m_rot_x_pow > m_move_spd ){
          m_rot_x_pow = m_move_spd;
        }

        m_rot_x_pow *= m_move_spd_x_dec;

        l_push_rate = Input.mousePosition.y - m_touch_pos1.y;
        m_rot_y_pow += l_push_rate;
        if( m_rot_y_pow < -m_move_spd ){
          m_rot_y_pow = -m_move_spd;
        }
        else if( m_rot_y_pow > m_move_spd ){
          m_rot_y_pow = m_move_spd;
        }

        m_rot_y_pow *= -m_move_spd_y_dec;

        m_touch_pos1 = Input.mousePosition;
      }

      // Holding Z or scrolling forward moves closer each frame by 0.25 plus the scaled scroll; a
      // scroll of 0.1 at rate 4 moves 0.65.
      float l_pinch = Input.GetAxis("Mouse ScrollWheel");
      if( Input.GetKey( KeyCode.Z ) || l_pinch >0 ){
        m_cam_len_z -= 0.25f + Mathf.Abs(l_pinch *m_pc_pinch_rate);
        if( m_cam_len_z < m_len_min ){
          m_cam_len_z = m_len_min;
        }
      }

      if( Input.GetKey( KeyCode.X ) || l_pinch <0 ){
        m_cam_len_z += 0.25f + Mathf.Abs(l_pinch *m_pc_pinch_rate);
        if( m_cam_len_z > m_len_max ){
          m_cam_len_z = m_len_max;
        }
      }
    }
    else{
      // With no finger tracked, the first touch is adopted, and a second finger is looked for in
      // the same frame.
      if( !m_touch_flg1 ){
        if( Input.touchCount>0 ){
          m_touch_id1 = Input.touches[0].fingerId;
          m_touch_start_pos1 = Input.touches[0].position;
          m_touch_pos1 = Input.touches[0].position;
          m_touch_flg1 = true;

          if( Input.touchCount>1 ){
            for( int i=0; i<Input.touchCount; i++ ){
              if( Input.touches[i].fingerId==m_touch_id1 ){
                continue;
              }

              // A second finger counts only if it began this frame and lies at least 7 pixels from
              // finger 1 (squared distance against 49).
              float l_dis = (TouchPosById( m_touch_id1 ) - Input.touches[i].position).sqrMagnitude;

              if( l_dis <7f*7f ){
                continue;
              }

              if( Input.touches[i].phase==TouchPhase.Began ){
                m_touch_id2 = Input.touches[i].fingerId;
                m_touch_flg2 = true;
                m_touch_pos2 = Input.touches[i].position;
                m_touch_start_pos2 = Input.touches[i].position;

                // Finger 1 is re-read now so the pinch starts from both fingers' current spacing.
                for( int j=0; j<Input.touchCount; j++ ){
                  if( Input.touches[j].fingerId==m_touch_id1 ){
                    m_touch_start_pos1 = Input.touches[j].position;
                    m_touch_pos1 = Input.touches[j].position;
                    break;
                  }
                }
              }
            }
          }

        }
      }
      else if( m_touch_flg1 ){
        if( !m_touch_flg2 ){
          if( Input.touchCount>1 ){
            for( int i=0; i<Input.touchCount; i++ ){
              if( Input.touches[i].fingerId==m_touch_id1 ){
                continue;
              }

              float l_dis = (TouchPosById( m_touch_id1 ) - Input.touches[i].position).sqrMagnitude;

              if( l_dis <7f*7f ){
                continue;
              }

              if( Input.touches[i].phase==TouchPhase.Began ){
                m_touch_id2 = Input.touches[i].fingerId;
                m_touch_flg2 = true;
                m_touch_pos2 = Input.touches[i].position;
                m_touch_start_pos2 = Input.touches[i].position;

                for( int j=0; j<Input.touchCount; j++ ){
                  if( Input.touches[j].fingerId==m_touch_id1 ){
                    m_touch_start_pos1 = Input.touches[j].position;
                    m_touch_pos1 = Input.touches[j].position;
                    break;
                  }
                }

              }
            }
          }
        }
        else{
          // Finger 2 is dropped when it ends or is canceled.
          for( int i=0; i<Input.touchCount; i++ ){
            if( Input.touches[i].fingerId==m_touch_id2 ){
              if( Input.touches[i].phase==TouchPhase.Ended ||
               Input.touches[i].phase==TouchPhase.Canceled )
              {
                m_touch_flg2 = false;
              }

              break;
            }
          }
        }


        for( int i=0; i<Input.touchCount; i++ ){
          if( Input.touches[i].fingerId==m_touch_id1 ){
            if( Input.touches[i].phase==TouchPhase.Ended ||
             Input.touches[i].phase==TouchPhase.Canceled )
            {
              m_touch_flg1 = false;
              //指を離した時に指2が残っていたら
              if( m_touch_flg2 ){
                m_touch_flg2 = false;
                // Finger 2 becomes finger 1 with its current position as the last one, so rotation
                // continues without a jump.
                m_touch_id1 = m_touch_id2;
                m_touch_start_pos1 = m_touch_start_pos2;
                m_touch_flg1 = true;

                for( int j=0; j<Input.touchCount; j++ ){
                  if( Input.touches[j].fingerId==m_touch_id1 ){
                    m_touch_pos1 = Input.touches[j].position;
                    break;
                  }
                }
              }
            }
          }
        }

      }

      if( m_touch_flg1 ){
        for( int i=0; i<Input.touchCount; i++ ){
          if( Input.touches[i].fingerId==m_touch_id1 ){
            vec_touch1 = Input.touches[i].position;
            break;
          }
        }
      }

      if( m_touch_flg2 ){
        for( int i=0; i<Input.touchCount; i++ ){
          if( Input.touches[i].fingerId==m_touch_id2 ){
            vec_touch2 = Input.touches[i].position;
            break;
          }
        }
      }

      if( m_touch_flg1 && !m_touch_flg2 ){  //回転
        float l_push_rate = vec_touch1.x - m_touch_pos1.x;

        // Moves under 2 pixels per frame add nothing, and the last position is still updated
        // below.
        if( Mathf.Abs( l_push_rate ) >= 2f ){
          m_rot_x_pow += l_push_rate;

          if( m_rot_x_pow < -m_move_spd ){
            m_rot_x_pow = -m_move_spd;
          }
          else if( m_rot_x_pow > m_move_spd ){
            m_rot_x_pow = m_move_spd;
          }

          m_rot_x_pow *= m_move_spd_x_dec;
        }

        l_push_rate = vec_touch1.y - m_touch_pos1.y;

        if( Mathf.Abs( l_push_rate ) >= 2f ){
          m_rot_y_pow += l_push_rate;

          if( m_rot_y_pow < -m_move_spd ){
            m_rot_y_pow = -m_move_spd;
          }
          else if( m_rot_y_pow > m_move_spd ){
            m_rot_y_pow = m_move_spd;
          }

          m_rot_y_pow *= -m_move_spd_y_dec;
        }

        m_touch_pos1 = vec_touch1;
      }
      else if( m_touch_flg1 && m_touch_flg2 ){  //ピンチイン・ピンチアウト

        // Last frame's spacing minus this frame's: closing fingers give a positive value and move
        // the camera away. 200 to 180 gives 20 × 0.0075 = 0.15, and the ±40 clamp caps a frame at
        // 0.3.
        Vector2 vec1 = m_touch_pos1 - m_touch_pos2;
        Vector2 vec2 = vec_touch1 - vec_touch2;

        float l_push_rate = vec1.magnitude - vec2.magnitude;

        if( Mathf.Abs( l_push_rate ) >= 5f ){
          if( l_push_rate < -40 ){
            l_push_rate = -40;
          }
          else if( l_push_rate > 40 ){
            l_push_rate = 40;
          }


          l_push_rate *= m_moblie_pinch_rate;


          m_cam_len_z += l_push_rate;
          if( m_cam_len_z < m_len_min ){
            m_cam_len_z = m_len_min;
          }

          if( m_cam_len_z > m_len_max ){
            m_cam_len_z = m_len_max;
          }
        }

        m_touch_pos1 = vec_touch1;
        m_touch_pos2 = vec_touch2;
      }
    }

    // Auto rotation replaces any drag impulse with a steady 40 degrees per second of yaw and skips
    // the x decay.
    if( m_auto_rotation ){
      m_rot_x_pow = (Time.deltaTime*(60f/1.5f));
    }

    float l_target_rot_x = 0f;
    float l_target_rot_y = 0f;

    // Impulses apply at full value before decaying: x keeps 90% and y keeps 50% per frame, giving
    // fading inertia.
    l_target_rot_x += m_rot_x_pow;
    l_target_rot_y += m_rot_y_pow;

    if( !m_auto_rotation ){
      m_rot_x_pow *= 0.9f;
    }

    m_rot_y_pow *= 0.5f;

    m_cam_rot_z += l_target_rot_x;

    m_cam_rot_y += l_target_rot_y;
    if( m_cam_rot_y > m_rot_y_max ){
      m_cam_rot_y = m_rot_y_max;
      m_rot_y_pow = 0f;
    }
    else if( m_cam_rot_y < m_rot_y_min ){
      m_cam_rot_y = m_rot_y_min;
      m_rot_y_pow = 0f;
    }

    // The z angle is carried over from the previous quaternion; only yaw and pitch are replaced.
    Vector3 eu = qua.eulerAngles;
    eu.y = m_cam_rot_z;
    eu.x = m_cam_rot_y;
    qua.eulerAngles = eu;

    vec_len.z = m_cam_len_z;

    Vector3 f = m_target.transform.position; //中央座標

    // Since vec_len's x and y are never set, this leaves (0, 0, -distance). At yaw and pitch 0 the
    // camera sits on the target's -z side, and a positive pitch raises it.
    Vector3 tan = f-vec_len;

    tan -= f;
    Vector3 v1 = qua*tan;

    v1 += m_target.transform.position;
    this.transform.position = v1;
  }


  /// <summary>
  /// Returns the finger's current position, or m_touch_pos1 when that finger is not reported this
  /// frame.
  /// </summary>
  private Vector2 TouchPosById( int id ){
    for( int k=0; k<Input.touchCount; k++ ){
      if( Input.touches[k].fingerId==id ){
        return Input.touches[k].position;
      }
    }
    return m_touch_pos1;
  }


  //カメラを元の位置に戻す
  public void CameraReset(){
    this.transform.position = m_first_trans.position;
    this.transform.rotation = m_first_trans.rotation;

    // The orbit values go back to the Init snapshot, while m_rot_x_pow is left as is.
    m_rot_y_pow = 0f;
    m_cam_len_z = m_cam_len_z_first;
    m_cam_rot_z = m_cam_rot_z_first;
    m_cam_rot_y = m_cam_rot_y_first;
  }

}
