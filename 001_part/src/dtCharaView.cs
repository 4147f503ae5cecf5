/*
 * Orbits a camera around m_target so a model can be inspected, and can also save a timed series of
 * screenshots. Start picks a distance, angles and zoom limits from m_sns_cam and m_cam_type and
 * saves them for CameraReset. Each frame, Update calls CamRotZ when m_camera_move is set. CamRotZ
 * turns mouse, wheel, key or touch input into decaying rotation momentum and a clamped distance,
 * then places the camera on a sphere around the target. If screenshots are enabled, Update then
 * steps a small state machine that captures at most one file per frame. LateUpdate runs after that
 * and turns the camera to face the target.
 */
using UnityEngine;

//*****************************************************************
//dtCharaView
//キャラクター確認スクリプト
//*****************************************************************
[System.Serializable]
public class dtCharaView : MonoBehaviour
{
    // ターゲット
    
    public Transform m_target;
    // カメラタイプ
    
    public int m_cam_type;
    // 回り込みフラグ
    
    public bool m_camera_move;
    // 自動回転
    
    public bool m_auto_rotation;
    // 縦角度MAX角度
    
    public float m_rot_y_max;
    // 縦角度MIN角度
    
    public float m_rot_y_min;
    // スクリーンショットフラグ
    
    public bool m_screen_shot_enable;
    // スクリーンショットファイル名
    
    public string m_ss_name;
    // SNS用立ち絵
    
    public bool m_sns_cam;
    // スクリーンショット撮影枚数
    
    public int m_shot_num;
    //パーツオフセット
    
    public int m_ofs_ofs;
    /*
	//スクリーンショット撮影枚数(コスパ違い)
	*/
    
    public bool m_shot_all;
    /*
	//Y位置設定フラグ
	*/
    
    public bool m_y_ofs;
    /*
	//スクリーンショット撮影タイミング
	*/
    
    public bool m_rev_flg;
    // UNITY3.5アップデート用
    
    public Animation m_model_motion;
    
    public bool m_motion_flg;
    // カメラ距離Z
    
    protected float m_cam_len_z;
    // カメラ回転Z
    
    protected float m_cam_rot_z;
    // カメラ回転Y
    
    protected float m_cam_rot_y;
    //スクリーンの半分
    
    protected Vector2 m_screen_half;
    // ピンチの限界
    
    protected float m_len_min;
    
    /// <summary>
    /// Together with m_len_min, this bounds m_cam_len_z for every zoom input. The constructor sets
    /// the pair to 13.5 - 7 = 6.5 and 13.5 + 4.5 = 18.
    /// </summary>
    protected float m_len_max;
    // タッチ初期距離
    
    protected float m_start_point_len;
    /*
	// タウントトランスフォーム
	*/
    
    protected Transform m_first_trans;
    /*
	// PCスクロールホイール倍率
	*/
    
    protected float m_pc_pinch_rate;
    /*
	// モバイルピンチ倍率
	*/
    
    protected float m_moblie_pinch_rate;
    /*
	// 保存用設定
	*/
    
    protected float m_cam_len_z_first;
    
    /// <summary>
    /// Written at the end of Start and read back by CameraReset.
    /// </summary>
    protected float m_cam_rot_z_first;
    
    protected float m_cam_rot_y_first;
    //スクリーンショット撮影枚数
    
    protected int m_ss_cnt;
    //スクリーンショット用タイマー
    
    protected float m_timer;
    //スクリーンショット撮影状況
    
    protected int m_ss_mode;
    
    protected bool m_ss_mode2;
    //スクリーンショットオフセット
    
    protected int m_ofs;
    //パーツオフセットカウント
    
    protected int m_ofs_cnt;
    
    protected int m_ofs_mdl_no;
    
    protected int m_ofs_tmp;
    
    protected bool m_ofs_init;
    //モバイル用
    
    protected Vector3 m_touch_pos1;
    //タッチ位置1
    
    protected bool m_touch_flg1;
    //タッチ1フラグ
    
    protected int m_touch_id1;
    //ID1
    
    protected Vector3 m_touch_pos2;
    //タッチ位置2
    
    protected bool m_touch_flg2;
    //タッチ2フラグ
    
    protected int m_touch_id2;
    //ID2
    
    protected Vector3 m_touch_start_pos1;
    //タッチ開始位置1
    
    protected Vector3 m_touch_start_pos2;
    //タッチ開始位置2
    //回転用
    
    protected float m_rot_x_pow;
    //X勢い
    
    protected float m_rot_y_pow;
    //Y勢い
    
    protected bool m_head_only_flg;
    /*
	//腕のみ出力フラグ
	*/
    
    protected bool m_arm_only_flg;
    
    /// <summary>
    /// In Unity, serialized public fields set in the Inspector replace these defaults after
    /// construction. The protected fields keep them until Start changes them.
    /// </summary>
    public dtCharaView()
    {
        m_rot_y_max = 40.0F;
        m_rot_y_min = -40.0F;
        m_ss_name = "ss/ScreenShot";
        m_shot_num = 1;
        m_ofs_ofs = 4;
        m_cam_len_z = 13.5F;
        m_cam_rot_z = 330.0F;
        m_cam_rot_y = 12.0F;
        m_len_min = m_cam_len_z - 7.0F;
        m_len_max = m_cam_len_z + 4.5F;
        m_pc_pinch_rate = 4.0F;
        // Scales the clamped pinch change in pixels. For example, the maximum 40 px times 0.0075
        // moves the camera 0.3 units in one frame.
        m_moblie_pinch_rate = 0.0075F;
        // With this default, Update counts and names screenshots with the arm rule, which takes
        // precedence over the head rule.
        m_arm_only_flg = true;
    }
    
    public virtual void Start()
    {
        //トランスフォーム保存
        
        m_first_trans = this.transform;
        //SNS立ち絵モード
        
        if (m_sns_cam)
        {
            // In stand-up mode the camera starts 3 units away and zooms between 1.25 and 3.5. A
            // camera type of 3, 4 or 5 set below still overrides these values.
            m_cam_len_z = 3.0F;
            m_len_min = m_cam_len_z - 1.75F;
            m_len_max = m_cam_len_z + 0.5F;
        }
        //カメラ位置初期化
        
        m_cam_rot_z = 0;
        // Both angles start at 0, overriding the constructor's 330 and 12, unless a camera type
        // below sets them again.
        m_cam_rot_y = 0;
        //PCスクリーンの中央
        
        m_screen_half.x = Screen.width * 0.5F;
        m_screen_half.y = Screen.height * 0.5F;
        //スクリーンショット用
        
        m_timer = 0.5F;
        // The first capture waits 0.5 s after start. Each later step waits 0.025 s.
        m_ss_mode = 0;
        m_ss_mode2 = true;
        m_ss_mode = 0;
        m_ofs = m_ofs_ofs;
        m_ofs_cnt = 0;
        m_ofs_mdl_no = 0;
        // m_ofs_mdl_no was just set to 0, so m_ofs_tmp becomes m_ofs_ofs whenever that is positive
        // (4 by default). Otherwise it becomes 0.
        if (m_ofs_mdl_no < m_ofs_ofs)
        {
            m_ofs_tmp = m_ofs_ofs;
        }
        else
        {
            m_ofs_tmp = 0;
        }
        //カメラタイプ
        
        if (m_cam_type == 3)
        {
            // Type 3 looks from 216 degrees at distance 5 and zooms only inward, between 2 and 5.
            m_cam_rot_z = 216.0F;
            m_cam_len_z = 5.0F;
            m_len_min = m_cam_len_z - 3.0F;
            m_len_max = m_cam_len_z + 0;
        }
        if (m_cam_type == 4)
        {
            // Type 4 looks from 180 degrees with a 5 degree tilt at distance 9, with limits 4 to
            // 16.
            m_cam_rot_z = 180.0F;
            m_cam_rot_y = 5.0F;
            m_cam_len_z = 09.0F;
            m_len_min = m_cam_len_z - 5.0F;
            m_len_max = m_cam_len_z + 7.0F;
        }
        if (m_cam_type == 5)
        {
            // Type 5 is for a much larger scale. It starts at distance 350, zooms between 300 and
            // 520, and uses stronger wheel and pinch rates so input still moves it noticeably.
            m_pc_pinch_rate = 100;
            m_moblie_pinch_rate = 0.25F;
            m_cam_len_z = 350.0F;
            m_cam_rot_z = 180.0F;
            m_cam_rot_y = 5.0F;
            m_len_min = m_cam_len_z - 50.0F;
            m_len_max = m_cam_len_z + 170.0F;
        }
        //各値保存
        
        m_cam_len_z_first = m_cam_len_z;
        // Saved after all presets, so CameraReset returns to the preset that was chosen, not to
        // the constructor values.
        m_cam_rot_z_first = m_cam_rot_z;
        m_cam_rot_y_first = m_cam_rot_y;
    }
    
    /// <summary>
    /// The camera moves before the screenshot check, so it still responds when screenshots are
    /// disabled.
    /// </summary>
    public virtual void Update()
    {
        // ary_scr maps a shot step to an index into ary_scr_mode, which gives the digit placed in
        // the file name. For example, step 0 gives ary_scr[0] = 1, which gives digit 3, and step 1
        // gives digit 4.
        int[] ary_scr_mode = new int[]{4, 3, 2, 5, 1};
        int[] ary_scr = new int[]{1, 0, 4, 3};
        int ss_max = default(int);
        int body = 0;
        // Swaps the first two steps, so their digits come out as 4 then 3.
        if (m_rev_flg)
        {
            ary_scr[0] = 0;
            ary_scr[1] = 1;
        }
        
        // Applies only in head mode without arm mode. The single head shot then uses index 4,
        // which is digit 1.
        if (!m_arm_only_flg && m_head_only_flg)
            ary_scr[0] = 4;
        
        // dress, hair and body stay 0 throughout this method, so the padded number parts come out
        // as 000, 00 and 000.
        int dress = 0;
        int hair = 0;
        string body_no_ch = string.Empty;
        string dress_no_ch = string.Empty;
        string hair_no_ch = string.Empty;
        // m_target must be assigned, because its name is read on every frame, before the
        // screenshot check.
        string name4 = m_target.name;
        string name2 = null;
        //ジャンル
        
        int num1 = default(int);
        //ジャンル
        
        int num2 = default(int);
        //カメラ回転
        
        if (m_camera_move)
            CamRotZ();
        
        if (!m_screen_shot_enable)
            return;
        
        //オフセット初期化
        
        if (!m_ofs_init && m_ofs_tmp != 0)
            m_ofs_init = true;
        
        //撮影数計算
        
        if (m_shot_all)
        {
            // In capture-all mode, 101 files are taken, named only by their running count.
            ss_max = 101;
        }
        else
        {
            // With the defaults (m_shot_num 1, m_ofs_ofs 4), this gives 4 - 64 = -60, and the arm
            // rule gives 4 * (1 - 4) * 2 = -24. The count 0 is already at least -24, so nothing is
            // captured. With m_shot_num 5 the results are 36, 4 for head and 8 for arm.
            ss_max = m_shot_num * 4 * m_shot_num - m_ofs_ofs * 4 * m_ofs_ofs;
            if (m_head_only_flg)
                ss_max = m_ofs_ofs * (m_shot_num - m_ofs_ofs);
            
            if (m_arm_only_flg)
                ss_max = m_ofs_ofs * (m_shot_num - m_ofs_ofs) * 2;
        }
        //スクリーンショット撮影
        
        if (m_ss_cnt >= ss_max)
            return;
        
        // The timer counts down only while shots remain, because the count check above returns
        // first.
        m_timer -= Time.deltaTime;
        // In capture-all mode, steps alternate between a capture (mode 0) and a pause (mode -1).
        // After the first one, captures therefore come every second expiry, about 0.05 s apart.
        if (m_shot_all)
        {
            if (m_timer <= 0)
            {
                if (m_ss_mode >= 0)
                {
                    // For example, the first file is ss/ScreenShot0.png with the default name.
                    Application.CaptureScreenshot(m_ss_name + m_ss_cnt + ".png");
                    ++m_ss_cnt;
                    m_timer = 0.025F;
                    ++m_ss_mode;
                    if (m_ss_mode >= 1)
                    {
                        m_ss_mode = -1;
                        m_timer = 0.025F;
                    }
                }
                else
                {
                    // Each pause ends one capture cycle, which m_ofs_cnt counts.
                    ++m_ofs_cnt;
                    m_ss_mode = 0;
                    m_timer = 0.025F;
                }
            }
        }
        else
        {
            if (m_timer <= 0)
            {
                if (m_ss_mode >= 0)
                {
                    // Only whether the tag appears matters. _d_, _m_ and _k_ give 1, 2 and 3, and
                    // a name with none of them keeps 0.
                    if (name4.LastIndexOf("_d_") >= 0)
                        num1 = 1;
                    else if (name4.LastIndexOf("_m_") >= 0)
                        num1 = 2;
                    else if (name4.LastIndexOf("_k_") >= 0)
                        num1 = 3;
                    
                    // _rp is checked before _r because _r also matches inside _rp. A name
                    // containing _n gets 1 even if it also has _rp.
                    if (name4.IndexOf("_n") >= 0)
                        num2 = 1;
                    else if (name4.IndexOf("_rp") >= 0)
                        num2 = 5;
                    else if (name4.IndexOf("_r") >= 0)
                        num2 = 3;
                    
                    if (dress < 10)
                        dress_no_ch = "00";
                    else if (dress < 100)
                        dress_no_ch = "0";
                    else
                        dress_no_ch = string.Empty;
                    
                    if (hair < 10)
                        hair_no_ch = "0";
                    else
                        hair_no_ch = string.Empty;
                    
                    // The middle digit is always ary_scr_mode[2], which is 2. For a target named
                    // x_m_rp, num1 is 2 and num2 is 5, so name2 is 1225 followed by 000 and 00,
                    // giving 122500000.
                    name2 = "1" + num1 + ary_scr_mode[2] + num2 + dress_no_ch + dress + hair_no_ch + hair;
                    if (name4.LastIndexOf("_d_") >= 0)
                        num1 = 1;
                    else if (name4.LastIndexOf("_m_") >= 0)
                        num1 = 2;
                    else if (name4.LastIndexOf("_k_") >= 0)
                        num1 = 3;
                    
                    if (name4.IndexOf("_n") >= 0)
                        num2 = 1;
                    else if (name4.IndexOf("_rp") >= 0)
                        num2 = 5;
                    else if (name4.IndexOf("_r") >= 0)
                        num2 = 3;
                    
                    if (body < 10)
                        body_no_ch = "00";
                    else if (body < 100)
                        body_no_ch = "0";
                    else
                        body_no_ch = string.Empty;
                    
                    if (hair < 10)
                        hair_no_ch = "0";
                    else
                        hair_no_ch = string.Empty;
                    // The file name is the base name, the step digit d, then _1, num1, d, num2,
                    // padded body and hair, an underscore, name2 and .png. For x_m_rp at step 0
                    // with no reversal, d is 3 and the result is
                    // ss/ScreenShot3_123500000_122500000.png.
                    Application.CaptureScreenshot(m_ss_name + ary_scr_mode[ary_scr[m_ss_mode]] + "_1" + num1 + ary_scr_mode[ary_scr[m_ss_mode]] + num2 + body_no_ch + body + hair_no_ch + hair + "_" + name2 + ".png");
                    ++m_ss_cnt;
                    m_timer = 0.025F;
                    ++m_ss_mode;
                    // Arm mode takes steps 0 and 1, head mode only step 0, and the full set steps
                    // 0 to 3, which stays within ary_scr's four entries. Reaching the limit sets
                    // mode -1, so the next expiry is a pause.
                    if (m_arm_only_flg)
                    {
                        if (m_ss_mode >= 2)
                        {
                            m_ss_mode = -1;
                            m_timer = 0.025F;
                        }
                    }
                    else if (m_head_only_flg)
                    {
                        if (m_ss_mode >= 1)
                        {
                            m_ss_mode = -1;
                            m_timer = 0.025F;
                        }
                    }
                    else
                    {
                        if (m_ss_mode >= 4)
                        {
                            m_ss_mode = -1;
                            m_timer = 0.025F;
                        }
                    }
                }
                else
                {
                    // The pause step captures nothing. It only restarts the step sequence at 0.
                    m_ss_mode = 0;
                    m_timer = 0.025F;
                }
            }
        }
    }
    
    public virtual void LateUpdate()
    {
        float dif_y = 0;
        if (m_y_ofs)
        {
            dif_y = 0.40F;
        }
        // Escape jumps the camera to x -2, z 6.5 and sets the angle to 160. Once CamRotZ gets past
        // its early return, it recomputes the position from the angle, so the angle is what lasts.
        if (m_auto_rotation && Input.GetKeyDown(KeyCode.Escape))
        {
            // Transform.position returns a copy, so each axis is changed on a local Vector3 and
            // assigned back.
            Vector3 pos = this.transform.position;
            pos.x = -2.0F;
            this.transform.position = pos;
            pos = this.transform.position;
            pos.z = 6.5F;
            this.transform.position = pos;
            m_cam_rot_z = 160.0F;
        }
        //注視点を向く
        this.transform.LookAt(m_target);
    }
    
    /// <summary>
    /// The button is drawn only when an Animation is assigned. A click plays that Animation's
    /// default clip.
    /// </summary>
    public virtual void OnGUI()
    {
        string name = null;
        if (m_model_motion == null)
            return;
        
        name = "モーション";
        bool click = GUI.Button(new Rect(10, 10, 150, 80), "motion");
        if (m_model_motion != null)
        {
            if (click)
            {
                m_model_motion.Play();
                float timer = m_model_motion["Take 001"].time;
                m_motion_flg = true;
            }
        }
    }
    
    /// <summary>
    /// Mouse, wheel, key and touch input feed m_rot_x_pow, m_rot_y_pow and m_cam_len_z. The
    /// momentum is then added to the two angles, and the camera is placed m_cam_len_z units from
    /// the target.
    /// </summary>
    protected virtual void CamRotZ()
    {
        Quaternion q = new Quaternion();
        Vector3 v1 = new Vector3();
        Vector3 v2 = new Vector3();
        Vector3 v3 = new Vector3();
        Vector3 v = new Vector3();
        Vector3 mp = new Vector3();
        //マウス位置
        float radx = 0;
        float rady = 0;
        float len;
        float d;
        float todo;
        mp = Input.mousePosition
        //マウス位置
;
        //処理をします。
        
        //ピンチ用のタッチ間ベクトル
        Vector3 t1;
        Vector3 t2;
        
        // The check below works as follows. On a 1000 px wide screen the limit is 1000 - 210 =
        // 790, so with the mouse at x 800 and no touch, nothing moves at all, including momentum
        // and auto-rotation.
        float apl;
        //マウスが画面右端の領域外にあるか、タッチ中であれば操作する。
        if (!(Input.mousePosition.x <= Screen.width - (Screen.width * 0.2F + 10)) && !m_touch_flg1)
            return;
        
        bool pc = false;
        // Only the macOS and Windows editors and the Windows web player use the mouse path. Every
        // other platform uses the touch path.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsWebPlayer)
            pc = true
;
        //マウス移動処理
        if (pc)
        {
            // On the mouse path, m_touch_flg1 means the left button is held.
            if (Input.GetMouseButtonDown(0))
            {
                m_touch_start_pos1 = Input.mousePosition;
                m_touch_pos1 = m_touch_start_pos1;
                m_touch_flg1 = true;
                //タッチフラグ
            }
            else if (Input.GetMouseButton(0))
            {
                m_touch_flg1 = true;
            }
            else
            {
                m_touch_flg1 = false
;
                //タッチフラグ;
            }
            if (m_touch_flg1)
            {
                // Drag adds to the momentum, which is clamped to ±20 and then scaled. For example,
                // a first drag of 30 px clamps to 20 and leaves 7.
                todo = Input.mousePosition.x - m_touch_pos1.x;
                m_rot_x_pow += todo;
                if (m_rot_x_pow < -20.0F)
                {
                    m_rot_x_pow = -20.0F;
                }
                else if (m_rot_x_pow > 20.0F)
                {
                    m_rot_x_pow = 20.0F;
                }
                m_rot_x_pow *= 0.35F;
                todo = Input.mousePosition.y - m_touch_pos1.y;
                m_rot_y_pow += todo;
                if (m_rot_y_pow < -20.0F)
                {
                    m_rot_y_pow = -20.0F;
                }
                else if (m_rot_y_pow > 20.0F)
                {
                    m_rot_y_pow = 20.0F;
                }
                // The negative scale reverses vertical drag, so moving up by 20 or more gives -5
                // and lowers m_cam_rot_y.
                m_rot_y_pow *= -0.25F;
                m_touch_pos1 = Input.mousePosition;
            }
            // Z or a forward wheel zooms in, and X or a backward wheel zooms out, each by 0.25
            // plus the wheel times the rate. A wheel value of 0.1 at rate 4 moves the camera 0.65
            // units.
            apl = Input.GetAxis("Mouse ScrollWheel");
            if (Input.GetKey(KeyCode.Z) || apl > 0)
            {
                m_cam_len_z -= 0.25F + Mathf.Abs(apl * m_pc_pinch_rate);
                if (m_cam_len_z < m_len_min)
                {
                    m_cam_len_z = m_len_min;
                }
            }
            if (Input.GetKey(KeyCode.X) || apl < 0)
            {
                m_cam_len_z += 0.25F + Mathf.Abs(apl * m_pc_pinch_rate);
                if (m_cam_len_z > m_len_max)
                {
                    m_cam_len_z = m_len_max;
                }
            }
        }
        else
        {
            //タッチ移動処理
            if (!m_touch_flg1)
            {
                // When nothing is tracked, the first touch becomes finger 1. Any other touch that
                // is starting now and is far enough away becomes finger 2 in the same frame.
                if (Input.touchCount > 0)
                {
                    m_touch_id1 = Input.touches[0].fingerId;
                    m_touch_start_pos1 = Input.touches[0].position;
                    m_touch_pos1 = Input.touches[0].position;
                    m_touch_flg1 = true;
                    if (Input.touchCount > 1)
                    {
                        for (int i = 0; i < Input.touchCount; i++)
                        {
                            if (Input.touches[i].fingerId == m_touch_id1)
                            {
                                continue;
                            }
                            //同時押しの距離が近すぎる場合は処理しない
                            v = Input.touches[0].position - Input.touches[i].position;
                            // A squared distance under 49 means the touches are closer than 7 px,
                            // so they are not taken as two fingers.
                            if (v.sqrMagnitude < 49)
                            {
                                continue;
                            }
                            if (Input.touches[i].phase == TouchPhase.Began)
                            {
                                m_touch_id2 = Input.touches[i].fingerId;
                                m_touch_flg2 = true;
                                m_touch_pos2 = Input.touches[i].position;
                                m_touch_start_pos2 = Input.touches[i].position;
                                // Finger 1's positions are reset when finger 2 arrives, so the
                                // first pinch distance compares two positions from the same frame.
                                for (int j = 0; j < Input.touchCount; j++)
                                {
                                    if (Input.touches[j].fingerId == m_touch_id1)
                                    {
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
            else if (m_touch_flg1)
            {
                if (!m_touch_flg2)
                {
                    if (Input.touchCount > 1)
                    {
                        for (int i = 0; i < Input.touchCount; i++)
                        {
                            if (Input.touches[i].fingerId == m_touch_id1)
                            {
                                continue;
                            }
                            //同時押しの距離が近すぎる場合は処理しない
                            v = GetTouchPos(m_touch_id1) - Input.touches[i].position;
                            if (v.sqrMagnitude < 49)
                            {
                                continue;
                            }
                            if (Input.touches[i].phase == TouchPhase.Began)
                            {
                                m_touch_id2 = Input.touches[i].fingerId;
                                m_touch_flg2 = true;
                                m_touch_pos2 = Input.touches[i].position;
                                m_touch_start_pos2 = Input.touches[i].position;
                                for (int j = 0; j < Input.touchCount; j++)
                                {
                                    if (Input.touches[j].fingerId == m_touch_id1)
                                    {
                                        m_touch_start_pos1 = Input.touches[j].position;
                                        m_touch_pos1 = Input.touches[j].position;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Only finger 2's release is checked here, and it clears only the pinch.
                    for (int i = 0; i < Input.touchCount; i++)
                    {
                        if (Input.touches[i].fingerId == m_touch_id2)
                        {
                            if (Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled)
                            {
                                m_touch_flg2 = false;
                                //タッチ2フラグを外す
                            }
                            break;
                        }
                    }
                }
                // If finger 1 lifts while finger 2 is down, finger 2 takes its place and its
                // current position becomes the drag origin, so the camera does not jump. Otherwise
                // tracking ends.
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.touches[i].fingerId == m_touch_id1)
                    {
                        if (Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled)
                        {
                            m_touch_flg1 = false;
                            if (m_touch_flg2)
                            {
                                m_touch_flg2 = false;
                                m_touch_id1 = m_touch_id2;
                                m_touch_start_pos1 = m_touch_start_pos2;
                                m_touch_flg1 = true;
                                for (int j = 0; j < Input.touchCount; j++)
                                {
                                    if (Input.touches[j].fingerId == m_touch_id1)
                                    {
                                        m_touch_pos1 = Input.touches[j].position;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // v1 and v2 stay at the zero vector if their finger is not in this frame's touches.
            if (m_touch_flg1)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.touches[i].fingerId == m_touch_id1)
                    {
                        v1 = Input.touches[i].position;
                        break;
                    }
                }
            }
            if (m_touch_flg2)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.touches[i].fingerId == m_touch_id2)
                    {
                        v2 = Input.touches[i].position;
                        break;
                    }
                }
            }
            if (m_touch_flg1 && !m_touch_flg2)
            {
                // Touch drags under 2 px on an axis are ignored. Larger ones use the same clamp
                // and scaling as the mouse path.
                todo = v1.x - m_touch_pos1.x
;
                //ドラッグ量;
                if (Mathf.Abs(todo) >= 2)
                {
                    m_rot_x_pow += todo;
                    if (m_rot_x_pow < -20.0F)
                    {
                        m_rot_x_pow = -20.0F;
                    }
                    else if (m_rot_x_pow > 20.0F)
                    {
                        m_rot_x_pow = 20.0F;
                    }
                    m_rot_x_pow *= 0.35F;
                }
                todo = v1.y - m_touch_pos1.y
;
                //ドラッグ量;
                //X回転;
                if (Mathf.Abs(todo) >= 2)
                {
                    m_rot_y_pow += todo;
                    if (m_rot_y_pow < -20.0F)
                    {
                        m_rot_y_pow = -20.0F;
                    }
                    else if (m_rot_y_pow > 20.0F)
                    {
                        m_rot_y_pow = 20.0F;
                    }
                    m_rot_y_pow *= -0.25F;
                }
                //Y回転;
                m_touch_pos1 = v1;
                //記録データ更新
            }
            else if (m_touch_flg1 && m_touch_flg2)
            {
                //ベクトル化;
                t1 = m_touch_pos1 - m_touch_pos2;
                // The old gap minus the new gap is negative when the fingers spread, so the
                // distance shrinks and the camera zooms in. Changes under 5 px are ignored, and
                // changes are clamped to ±40 px before scaling.
                t2 = v1 - v2;
                todo = t1.magnitude - t2.magnitude;
                if (Mathf.Abs(todo) >= 5)
                {
                    if (todo < -40.0F)
                    {
                        todo = -40.0F;
                    }
                    else if (todo > 40.0F)
                    {
                        todo = 40.0F;
                    }
                    todo *= m_moblie_pinch_rate;
                    m_cam_len_z += todo;
                    if (m_cam_len_z < m_len_min)
                    {
                        m_cam_len_z = m_len_min;
                    }
                    if (m_cam_len_z > m_len_max)
                    {
                        m_cam_len_z = m_len_max;
                    }
                }
                //記録データ更新
                m_touch_pos1 = v1;
                m_touch_pos2 = v2;
            }
        }
        //自動回転
        
        if (m_auto_rotation)
            m_rot_x_pow = Time.deltaTime * 40;
        
        //回転セット
        
        radx += m_rot_x_pow;
        rady += m_rot_y_pow;
        // Momentum is applied once before it decays: horizontal keeps 90% per frame (7, then 6.3,
        // then 5.67) and vertical keeps 50%.
        if (!m_auto_rotation)
            m_rot_x_pow *= 0.9F;
        
        m_rot_y_pow *= 0.5F;
        m_cam_rot_z += radx;
        m_cam_rot_y += rady;
        //カメラ回転角度補正
        
        if (m_cam_rot_y > m_rot_y_max)
        {
            m_cam_rot_y = m_rot_y_max;
            m_rot_y_pow = 0;
        }
        else if (m_cam_rot_y < m_rot_y_min)
        {
            m_cam_rot_y = m_rot_y_min;
            m_rot_y_pow = 0;
        }
        //カメラの位置を求める。
        
        //カメラ角度取得
        v = Vector3.zero;
        v.z = m_cam_len_z;
        Vector3 euler = q.eulerAngles;
        // Assigning eulerAngles replaces the whole rotation, so q's initial value does not matter.
        // The rotation ends with yaw m_cam_rot_z and pitch m_cam_rot_y.
        euler.y = m_cam_rot_z;
        q.eulerAngles = euler;
        euler = q.eulerAngles;
        euler.x = m_cam_rot_y;
        q.eulerAngles = euler;
        v = q * v;
        // The offset is (0, 0, -len) rotated by q and added to the target. With both angles 0,
        // length 13.5 and the target at the origin, the camera goes to (0, 0, -13.5). A yaw of 180
        // gives (0, 0, 13.5).
        v3.z = m_cam_len_z;
        //カメラの位置をプレイヤーからカメラまでの距離分手前に持ってきます。
        v2 = m_target.transform.position - v3;
        // This removes the target's position again, leaving only the offset, so the target's
        // position comes in only through the addition below.
        v2 -= m_target.transform.position;
        //カメラの位置-回転行列をかける。
        v1 = q * v2;
        v1 += m_target.transform.position;
        this.transform.position = v1;
    }

    /// <summary>
    /// Returns the current position of the finger with this id. If the finger is gone, it returns
    /// the stored finger 1 position without its z.
    /// </summary>
    private Vector2 GetTouchPos(int id)
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.touches[i].fingerId == id)
            {
                return Input.touches[i].position;
            }
        }
        return m_touch_pos1;
    }

    /// <summary>
    /// Restores the distance and angles saved by Start and clears vertical momentum. Horizontal
    /// momentum is kept, so any spin continues, and the next CamRotZ that runs places the camera
    /// from these values.
    /// </summary>
    public virtual void CameraReset()
    {
            //カメラの位置取得
            this.transform.position = m_first_trans.position;
            //カメラの回転取得
            this.transform.rotation = m_first_trans.rotation;
            //値リセット
            m_rot_y_pow = 0;
            m_cam_len_z = m_cam_len_z_first;
            m_cam_rot_z = m_cam_rot_z_first;
            m_cam_rot_y = m_cam_rot_y_first;
    }

}
