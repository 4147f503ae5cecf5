/*
 * Runs a model viewer scene as a per-frame state machine. Update dispatches on m_flow_mode, and
 * most phases also call ModelCalc, which steps m_model_mode through loading and the one-time setup
 * of the avatar. The connection phase deletes the old model, resolves the chosen head, body and
 * goods ids, starts loading, and then starts the BGM once setup reaches init_end. The main phase
 * turns short taps on a collider into the next motion of a fixed cycle. The back button leads
 * through a wipe, a GUI close and a BGM fade-out to loading the main menu scene.
 */
using UnityEngine;

public class PelsanexModelViewerManager : MonoBehaviour {

    enum eFlow_Mode
    {
        eInit,      //シーン切り替え時初期化
        eConnection,//シーン切り替え時モデルのロード待ち

        eOpen,      //ステータスオープン開始
        eOpenWait,  //ステータスオープン待ち
        eCalc,      //メイン
        eCloseStart,//ステータスクローズ開始
        eClose,
        eCloseWait, //クローズ待ち
        eEnd,       //シーン遷移
    }

    enum eGui_inOut
    {
        eBut,
    }

    enum eModel_Mode
    {
        modelDelete,
        connection,
        loading,
        init_pos,
        init_physics,
        init_end,
        init_move_wait,
        rotate_wait,
        normal_motion,
        out_rot_init,
        out_rot_wait,
        out_init,
        out_move_wait,
        end,
        non,
    }
    
    /// <summary>
    /// Motion numbers cycled by taps, paired by index with m_motion_loop_list. A 1 there means the
    /// motion is left playing; a 0 means ModelCalc replays motion 0 once the motion ends.
    /// </summary>
    private int[] m_motion_list = {0,13,1,4,40};
    private int[] m_motion_loop_list = {1,0,1,1,0};

    /// <summary>
    /// Largest x or y distance between press and release, in the world units returned by
    /// ScreenToWorldPoint, that still counts as a tap.
    /// </summary>
    private const float C_TOUCH_MOVE_LEN        = 5.0f;
    /// <summary>
    /// Duration in seconds of both the BGM fade-in and the BGM fade-out.
    /// </summary>
    private const float C_BGM_FADE_TIME         = 2.0f;

    private Camera m_camera_3d;
    public TortezaModelManager m_model_manager;
    public GameObject m_camera_3d_obj;
    public GameObject m_target;
    public CguiBase[] m_in_out_ctrl;
    public CguiBtnBase m_return_btn;
    /// <summary>
    /// Set when a press lands on a collider, so the release check runs only for presses that
    /// started on one.
    /// </summary>
    private bool m_avatar_touch_flg;
    private Vector2 m_touch_old_pos;
    private Vector3 m_model_pos;
    private Vector3 m_model_rot;
    private Vector3 m_model_scl;
    
    private int m_motion_play_no;
    
    /// <summary>
    /// True while a non-looping motion plays and should be followed by motion 0.
    /// </summary>
    private bool m_motion_end_wait;
    
     
    public TortezaWipeManager m_wipe_mgr;
    public GameObject m_wipe_out_obj;

    /// <summary>
    /// Start position parsed from the string parameter in Init; it stays 0 when that value is 0 or
    /// less.
    /// </summary>
    private float m_bgm_start_pos;
    public prironor.audio.BelvevexAudioManager m_audio_manager;
    public TortezaAudioClipTbl m_audio_clip_tbl;
    
    private eFlow_Mode m_flow_mode;
    private eModel_Mode m_model_mode;
    
    // Use this for initialization
    void Start () {
        // Init immediately replaces eInit with eConnection, so Update never sees eInit, and its
        // default branch only logs for unexpected values.
        m_flow_mode = eFlow_Mode.eInit;
        Init();
	}

	// Update is called once per frame
	void Update () {
        switch(m_flow_mode)
        {
        case eFlow_Mode.eConnection:        CommectionCalc();               break;
        case eFlow_Mode.eOpen:              OpenCalc();                     break;
        case eFlow_Mode.eOpenWait:          OpenWaitCalc();                 break;
        case eFlow_Mode.eCalc:              Calc();                         break;
        case eFlow_Mode.eCloseStart:        CloseStart();                   break;
        case eFlow_Mode.eClose:             CloseCalc();                    break;
        case eFlow_Mode.eCloseWait:         CloseWaitCalc();                break;
        case eFlow_Mode.eEnd:               EndCalc();                      break;
        default:
            Debug.Log("Flow Error !");
            break;
        }
        
        // The audio manager's fade is ticked every frame in every phase, including the frame in
        // which a fade starts.
        m_audio_manager.FadeCalc();
	}

    void Init()
    {
        m_model_mode = eModel_Mode.modelDelete;
        m_flow_mode = eFlow_Mode.eConnection;
        m_touch_old_pos = Vector3.zero;
        
        m_camera_3d = m_camera_3d_obj.GetComponent<Camera>();
        m_avatar_touch_flg = false;
        m_motion_play_no = 0;
        m_motion_end_wait = false;
        
        m_bgm_start_pos =0.0f;
        string str = TortezaMenuData.GetStringParam();
        // The string parameter must parse as a float, otherwise float.Parse throws; only a
        // positive value is kept.
        if(float.Parse(str) > 0.0f)
        {
            m_bgm_start_pos = float.Parse(str);
        }
    }

    void CommectionCalc()
    {
        // Runs on the first call only. It deletes any previous model and shows the wipe-out
        // object, then falls through so that loading can start in the same frame.
        if(m_model_mode == eModel_Mode.modelDelete)
        {
            m_model_manager.ModelDelete();
            m_model_mode = eModel_Mode.connection;
            m_wipe_out_obj.SetActive(true);
           
            SetButtonPos();
        }

        // Loading starts only if the manager does not already report a completed load. The menu
        // data holds table ids, which are turned into AvatarPartsId values for the model manager.
        if(m_model_mode == eModel_Mode.connection && !m_model_manager.GetModelLoadComp())
        {
            //ロード可能なら選択されたモデルをセットし、ロード開始
            long headId     = TortezaMenuData.ModelViewHeadId;
            long bodyId     = TortezaMenuData.ModelViewBodyId;
            long goodsId    = TortezaMenuData.ModelViewGoodsId;

            int headNum ;
            int bodyNum;
            int goodsNum ;
            
            TortezaAvatarParts tmp;
            tmp = TortezaMenuData.GetAvatarPartsDataInTblId((int)headId);
            headNum = tmp.AvatarPartsId;
            tmp = TortezaMenuData.GetAvatarPartsDataInTblId((int)bodyId);
            bodyNum = tmp.AvatarPartsId;
    
            // A goods id of -1 means there is no goods part, and it is passed on as -1 unchanged.
            if(goodsId != -1)
            {
                tmp = TortezaMenuData.GetAvatarPartsDataInTblId((int)goodsId);
                goodsNum = tmp.AvatarPartsId;
            }
            else
            {
                goodsNum = -1;
            }
        Debug.Log("head id:"+headNum+" body id:"+bodyNum+" goods id:"+goodsNum);

            m_model_manager.SetModelId(headNum,bodyNum, goodsNum);//skelton no
            m_model_manager.LoadStart();
            
            m_model_mode = eModel_Mode.loading;
        }
        
        // ModelCalc advances one model step per call, so reaching init_end takes several frames:
        // loading until the load completes, then init_pos, then init_physics.
        ModelCalc();

        // Once setup is done, the SE volume is applied and the BGM fades in from 0 to the option
        // volume over C_BGM_FADE_TIME seconds, using the downloaded clip when BgmDlUseFlg is set.
        if(m_model_mode == eModel_Mode.init_end)
        {
            TortezaCommonOption option = TortezaMenuData.GetCommonOption();
            
            m_audio_manager.Set2DVolumevalue(option.SeVol);
            if(!TortezaMenuData.BgmDlUseFlg)
            {
                m_audio_manager.IPlay2DFadeIn(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.bgm_basic),
                    true,                         
                    C_BGM_FADE_TIME,option.BgmVol,0.0f);
            }
            else{
                m_audio_manager.IPlay2DFadeIn(TortezaMenuData.BgmDlClip.m_audio_clip,true,C_BGM_FADE_TIME,option.BgmVol,0.0f);
            }
            m_flow_mode = eFlow_Mode.eOpen;
        }
    }
    
    /// <summary>
    /// Runs for one frame: it opens the GUI and the return button, starts the wipe-out, and then
    /// waits in eOpenWait.
    /// </summary>
    void OpenCalc()
    {
        //GUI open
        for(int i = 0; i < m_in_out_ctrl.Length; ++i)
        {
            m_in_out_ctrl[i].Open();
        }
        m_return_btn.Open();
        
        ModelCalc();
        
        m_wipe_mgr.WipeOutPlay();

        m_flow_mode = eFlow_Mode.eOpenWait;
    }
    
    void OpenWaitCalc()
    {
        bool playing = false;
        
        for(int i = 0; i < m_in_out_ctrl.Length;++i)
        {
            if(m_in_out_ctrl[i].IsOpenPlaying()){
                playing = true;
            }
        }
        
        if(m_wipe_mgr.IsWipeAnime())
        {
            playing = true;
        }
        
        if(!playing)
        {
            // Main control starts only after every GUI open animation and the wipe have finished.
            // normal_motion is set here because ModelCalc leaves init_end untouched.
            m_model_mode = eModel_Mode.normal_motion;
            m_flow_mode = eFlow_Mode.eCalc;
        }
    }
    
    void Calc()
    {
        // Press and release are checked against any collider that the camera ray hits, not against
        // a specific object.
        if(Input.GetMouseButtonDown(0))
        {
            //アバターをタップしているか
            //ポリゴンとHitするかどうか
            Ray ray = m_camera_3d.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            if(Physics.Raycast(ray,out hit))
            {
                m_avatar_touch_flg = true;
                m_touch_old_pos = m_camera_3d.ScreenToWorldPoint(Input.mousePosition);
            }
        }
        else if(Input.GetMouseButtonUp(0))
        {
            if(m_avatar_touch_flg)
            {
                Ray ray = m_camera_3d.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit = new RaycastHit();
                if(Physics.Raycast(ray,out hit))
                {
                    float oldX = m_touch_old_pos.x;
                    float oldY = m_touch_old_pos.y;
                    
                    Vector2 nowPos = m_camera_3d.ScreenToWorldPoint(Input.mousePosition);
                    float nowX = nowPos.x;
                    float nowY = nowPos.y;
                    
                    //移動足りなかったらタップ扱い
                    if(Mathf.Abs(nowX-oldX) <= C_TOUCH_MOVE_LEN && Mathf.Abs(nowY-oldY) <= C_TOUCH_MOVE_LEN)
                    {
                        // For example, a press at x 10 and a release at x 14 with the same y is a
                        // tap and plays the next motion, while a release at x 16 counts as a drag
                        // and is ignored.
                        NextMotionPlay();
                    }
                }
                // The flag is cleared on every release, even one that misses the collider.
                m_avatar_touch_flg = false;
            }
        }
        ModelCalc();
    }
    
    void CloseStart()
    {
        // The wipe-in covers the screen first; CloseCalc waits for it before closing the GUI and
        // fading out the BGM.
        m_wipe_mgr.SetWipeInEnable(true);
        m_wipe_mgr.WipeInPlay();
        
        m_flow_mode = eFlow_Mode.eClose;
    }
    
    void CloseCalc()
    {
        if(m_wipe_mgr.IsWipeAnime())return;
        
        for(int i = 0; i < m_in_out_ctrl.Length; ++i)
        {
            m_in_out_ctrl[i].Close();
        }

        //bgm fadeout
        m_audio_manager.IPlay2DFadeOut(C_BGM_FADE_TIME);
        m_flow_mode = eFlow_Mode.eCloseWait;
    }

    void CloseWaitCalc()
    {
        bool playing = false;
        
        for(int i = 0; i < m_in_out_ctrl.Length; ++i)
        {
            if(m_in_out_ctrl[i].IsClosePlaying())
            {
                playing = true;
            }
        }
        
        // The scene change waits for both the GUI close animations and the BGM fade-out to finish.
        if(m_audio_manager.IsFade())
        {
            playing = true;
        }
        
        if(!playing)
        {
            m_flow_mode = eFlow_Mode.eEnd;
        }
    }
    
    void EndCalc()
    {
        // With a Pro licence the scene loads through BelvevexSceneLoader, otherwise through
        // Application.LoadLevel; both target the main menu scene.
        if(Application.HasProLicense())
        {
            BelvevexSceneLoader.LoadScene("SceneSolvarioMainMenu");
        }
        else
        {
            Application.LoadLevel("SceneSolvarioMainMenu");
        }
    }
    
    private void TouchBackBtn()
    {
        // Ignored outside the main phase, so presses during opening or closing have no effect.
        if(m_flow_mode == eFlow_Mode.eCalc)
        {
            m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
            m_flow_mode = eFlow_Mode.eCloseStart;
        }
    }
    
    void ModelCalc()
    {
        // Model steps that are not listed, including init_end, leave m_model_mode unchanged.
        switch(m_model_mode)
        {
        case eModel_Mode.loading:
            if(m_model_manager.GetModelLoadComp()) //アムロード完了すると自動スタート
            {   //loadコンプリート
                m_model_mode = eModel_Mode.init_pos;
            }
            break;
        
        case eModel_Mode.init_pos:
            // Resets the model to the origin with no rotation and a uniform scale of 35.7 before
            // enabling it and starting physics.
            m_model_pos.Set(0.0f,0.0f,0.0f);
            m_model_rot.Set(0.0f,0.0f,0.0f);
            
            m_model_manager.m_model.transform.localPosition = m_model_pos;
            m_model_manager.m_model.transform.localRotation = Quaternion.Euler(m_model_rot);
            
            m_model_scl = new Vector3(35.7f,35.7f,35.7f);
            m_model_manager.SetScale(m_model_scl,true);
            
            m_model_manager.m_model.SetActive(true);
            m_model_manager.PhysicsInit();
            
            m_model_mode = eModel_Mode.init_physics;
            break;
        
        case eModel_Mode.init_physics:
            m_model_manager.MotionPlay(0, 0);    //-一回呼んでおくほうが起動時に顔の位置があっている
            m_model_mode = eModel_Mode.init_end;
            break;
            
        case eModel_Mode.normal_motion:
            // After a non-looping motion ends, motion 0 plays again. m_motion_play_no is not
            // reset, so the next tap continues the cycle from where it was.
            if(m_motion_end_wait && m_model_manager.IsMotionEnd())
            {
                m_model_manager.MotionPlay(0, 0);
                m_motion_end_wait = false;
            }
            break;
        default:
            break;
        }
    }
    
    private void SetButtonPos()
    {
        // Takes the world point of the screen's bottom-left corner, flips the sign of its y and
        // logs the result.
        Vector3 screenCenter = m_camera_3d.ScreenToWorldPoint(Vector3.zero);
        screenCenter.Scale(new Vector3(1.0f,-1.0f,1.0f));
        Debug.Log(screenCenter.ToString());
        
    }
    
    private void NextMotionPlay()
    {
        // Advances the cycle index with wrap-around. Index 4 goes to 0 and plays motion 0, while
        // index 0 goes to 1 and plays motion 13 with end waiting turned on, since its loop flag is
        // 0.
        int no = m_motion_play_no;
        
        no++;
        if(no >= m_motion_list.Length)
        {
            no = 0;
        }
        
        m_motion_play_no = no;
        
        m_model_manager.MotionPlay(m_motion_list[m_motion_play_no], 0);
        m_motion_end_wait = true;
        
        if(m_motion_loop_list[m_motion_play_no] != 0)
        {
            m_motion_end_wait = false;
        }
    }
}
