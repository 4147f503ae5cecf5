/*
 * Plays the screen-transition wipes: index 0 of m_wipe_obj is the in wipe and index 1 the out
 * wipe, each driven by its animation controller. WipeInPlay and WipeOutPlay show the matching
 * object and start it, and Update watches the playing controller. When the out wipe ends, both
 * objects are hidden and the mode returns to none. When the in wipe ends, the mode stays at
 * in_anim and m_tsushin_obj may be shown. Init runs lazily from Start, from both play methods and
 * from IsWipeAnime and IsWipeIn, so those methods work before Start.
 */
using UnityEngine;

public class TortezaWipeManager : MonoBehaviour {
    const float   C_LOAD_TIME = 0.75f;
    public GameObject[]     m_wipe_obj;
    public GameObject       m_tsushin_obj;

    prironor.ae.BelvevexAEController[] m_wipe_ae;
    prironor.ae.BelvevexAEController m_tsushin_ae;

    bool          m_wipe_anime_flg;
    bool          m_wipe_out_flg;
    bool          m_play_in_enable;
    bool          m_init_flg = false;
    bool          m_load_view_flg = false;
    int           m_this_flow_no;

    Vector3 m_def_pos = new Vector3( 0.0f, 0.0f, -400.0f );

    eWipeMode     m_play_mode;

    public enum eWipeMode
    {
        none = -1,
        in_anim    = 0,
        out_anim   = 1
    }
    enum eWipeType
    {
        in_wipe    = 0,
        out_wipe   = 1
    }






    // Use this for initialization
    void Start () {
		Init();
    }

    /// <summary>
    /// Runs once and also sets m_play_in_enable to false, so a SetWipeInEnable(true) made before
    /// the first Init is overwritten.
    /// </summary>
    void Init()
    {
        if (m_init_flg == false)
        {

            int wipe_cnt_i = m_wipe_obj.Length;
            m_wipe_ae = new prironor.ae.BelvevexAEController[wipe_cnt_i];

            for (int i = 0; i < wipe_cnt_i; i++)
            {
                m_wipe_ae[i] = m_wipe_obj[i].GetComponent<prironor.ae.BelvevexAEController>();
                m_wipe_obj[i].SetActive(false);
            }
            m_wipe_anime_flg = false;
            m_wipe_out_flg = false;
            m_play_mode = eWipeMode.none;

            m_init_flg = true;
            m_play_in_enable = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_wipe_anime_flg == true)
        {
            if (m_wipe_out_flg == false)
            {
                if (m_wipe_ae[0].IsPlaying() == false)
                {
                    m_wipe_anime_flg = false;

                    // After the in wipe, m_tsushin_obj is shown only for flow numbers 10 and 11
                    // set through SetFlowNo, and only outside the tutorial.
                    if (m_this_flow_no == 11 ||
                        m_this_flow_no == 10)
                        {
                        if( TortezaMenuData.TutorialFlg == false )
                        {
                            if ( m_tsushin_obj != null)
                            {
                                m_tsushin_obj.SetActive(true);
                            }
                        }
                    }
                }
            }
            else
            {
                if (m_wipe_ae[1].IsPlaying() == false)
                {
                    m_wipe_anime_flg = false;
                    m_wipe_obj[0].SetActive(false);
                    m_wipe_obj[1].SetActive(false);
                    m_play_mode = eWipeMode.none;
                }
            }
        }


    }


    public void WipeInPlay()
    {
        Init();
        // Does nothing unless SetWipeInEnable(true) has been called since Init.
        if (m_play_in_enable == true)
        {
            m_wipe_obj[0].SetActive(true);
            m_wipe_obj[1].SetActive(false);

            m_wipe_ae[0].Play();;
            m_wipe_anime_flg = true;
            m_wipe_out_flg = false;
            m_play_mode = eWipeMode.in_anim;
        }

    }
    public void WipeOutPlay()
    {
        Init();
        m_wipe_obj[0].SetActive(false);
        m_wipe_obj[1].SetActive(true);

        m_wipe_ae[1].Play();
        ;
        m_wipe_anime_flg = true;
        m_wipe_out_flg = true;
        m_play_mode = eWipeMode.out_anim;
        // The out wipe also hides m_tsushin_obj.
        if( m_tsushin_obj != null)
        {
            m_tsushin_obj.SetActive(false);
        }

    }
    public bool IsWipeAnime()
    {
        bool ret = false;
        Init();
        {
            // Reports on whichever controller was started last; before any wipe has played it
            // checks the in wipe.
            if (m_wipe_out_flg == false)
            {
                ret = m_wipe_ae[0].IsPlaying();
            }
            else
            {
                ret = m_wipe_ae[1].IsPlaying();
            }
        }
        return ret;
    }
    public bool IsWipeIn()
    {
        bool ret = false;
        Init();
        {
            // True unless the latest wipe was the out wipe, which includes the state before any
            // wipe has played.
            if (m_wipe_out_flg == false)
            {
                ret = true;
            }
            else
            {
                ret = false;
            }
        }
        return ret;
    }

	public eWipeMode GetPlayMode()
	{
		return m_play_mode;
	}

    public void SetWipeInEnable(bool flg)
    {
        m_play_in_enable = flg;
    }

    public void SetPos( Vector3 pos )
    {
        this.transform.localPosition = pos;
    }

    public Vector3 GetDefPos(  ){
        return m_def_pos;

    }

    public void WipeInVisible( bool flg )
    {
        m_wipe_obj[0].SetActive(flg);
    }
    public void WipeOutVisible(bool flg)
    {
        m_wipe_obj[1].SetActive(flg);
    }
    public void SetFlowNo( int no )
    {
        m_this_flow_no = no;
    }
}
