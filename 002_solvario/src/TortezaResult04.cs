/*
 * Drives one result panel that shows either a friend or a guest version of the same layout.
 * SetFriend picks the version, and SetCoin, SetText and CoinOpen then use the friend or guest
 * entries of the shared tables, so SetFriend has to be called first. Open starts the in/out
 * animation and arms Update, which polls the model capture each frame and copies its first sprite
 * onto the guest button once the capture order completes. Touch results reach callers through
 * GetTouchButton, which clears its flag when read.
 */
using UnityEngine;

public class TortezaResult04 : MonoBehaviour
{
    /// <summary>
    /// Values index m_ae_tbl, so the inspector order of that array must be friend, guest,
    /// friend_coin, guest_coin.
    /// </summary>
    private enum eAe
    {
        friend,
        guest,
        friend_coin,
        guest_coin,
    }
    
    /// <summary>
    /// Values index m_obj_tbl in this order; guest_borad is the guest board entry.
    /// </summary>
    private enum eObjTbl
    {
        friend_board,
        guest_borad,
        friend_get_obj,
        guest_get_obj,
    }

    public GameObject m_base_obj;
    public prironor.ae.BelvevexAEController m_in_out;
    public prironor.ae.BelvevexAEController[] m_ae_tbl;
    public GameObject[] m_obj_tbl;
    public TortezaNumberManager[] m_number_tbl;
    public TortezaLiveGuestBtn m_guest_btn;
    public TortezaTextBase[] m_text_tbl;
    public CguiBtnBase[] m_btn_tbl;
    public LanrarelModelCapture m_model_capture;

    GameObject m_canvas;
    bool m_friend_flg;
    bool m_btn_touch;
    bool m_request_flg;
    int m_coin;
    /// <summary>
    /// Set once the captured sprite has been applied, so Update copies it only once.
    /// </summary>
    bool m_cap_flg;
    bool m_open_flg;

	void Start ()
    {
        m_guest_btn.SetGuest( -1 );
        m_btn_touch = false;
        m_coin = 0;
        m_cap_flg = false;
        m_open_flg = false;
	}
	
	void Update ()
    {
        // Waits for Open so the capture is not read before the panel is shown, and m_cap_flg stops
        // the copy from repeating every frame.
        if ( m_open_flg
        && !m_cap_flg
        && m_model_capture.GetOrderComp() ) {
            m_cap_flg = true;
            Debug.Log( "set sprite!!!!!" );
            m_guest_btn.m_sprite_render.sprite = m_model_capture.GetSprite( 0 );
        }
	}

    public void Open()
    {
        m_in_out.Play();
        m_open_flg = true;
    }

    /// <summary>
    /// Returns true while the in/out animation is still playing, so the open has finished once this
    /// turns false.
    /// </summary>
    public bool IsOpen()
    {
        return( m_in_out.IsPlaying() );
    }

    public void Close()
    {
        m_in_out.ReversePlay();
    }

    /// <summary>
    /// Same check as IsOpen, because Close plays the same animation in reverse; false means the
    /// close has finished.
    /// </summary>
    public bool IsClose()
    {
        return( m_in_out.IsPlaying() );
    }

    public void SetEnable( bool flg )
    {
        m_base_obj.SetActive( flg );
        for ( int i=0 ; i<m_text_tbl.Length ; i++ ) {
            m_text_tbl[i].SetEnable( flg );
        }
        // Only hiding is passed on to the guest button text; enabling leaves that text as it was.
        if ( !flg ) {
            m_guest_btn.TextAllHide();
        }
    }

    public void SetCanvas( GameObject obj )
    {
        m_canvas = obj;
        m_guest_btn.SetCanvas( m_canvas );
        for ( int i=0 ; i<m_text_tbl.Length ; i++ ) {
            m_text_tbl[i].SetCanvas( m_canvas );
        }
    }
    
    public void SetCanvasParentFalse( bool flg )
    {
        m_guest_btn.SetCanvasParentFalse( flg );
        for ( int i=0 ; i<m_text_tbl.Length ; i++ ) {
            m_text_tbl[i].SetCanvasParentFalse( flg );
        }
    }

    /// <summary>
    /// Only deactivates the board of the other version and never reactivates one, so calling it
    /// again with the opposite value leaves both boards hidden. In guest mode the first two buttons
    /// of m_btn_tbl are also opened.
    /// </summary>
    public void SetFriend( bool flg )
    {
        m_friend_flg = flg;
        if ( m_friend_flg ) {
            m_obj_tbl[(int)eObjTbl.guest_borad].SetActive( false );
        } else {
            m_obj_tbl[(int)eObjTbl.friend_board].SetActive( false );
            m_btn_tbl[0].Open();
            m_btn_tbl[1].Open();
        }
        m_guest_btn.SetFriendWakuEnable( m_friend_flg );
    }
    
    /// <summary>
    /// Index 0 is the friend counter and 1 the guest counter; the value is also kept for CoinOpen.
    /// </summary>
    public void SetCoin( int no )
    {
        if ( m_friend_flg ) {
            m_number_tbl[0].SetNumber( no );
        } else {
            m_number_tbl[1].SetNumber( no );
        }
        m_coin = no;
    }

    public void SetText( string text )
    {
        if ( m_friend_flg ) {
            m_text_tbl[0].SetEnable( true );
            m_text_tbl[0].SetText( text );
        } else {
            m_text_tbl[1].SetEnable( true );
            m_text_tbl[1].SetText( text );
        }
    }

    public void SetLeaderLevel( int head_lv, int body_lv )
    {
        m_guest_btn.SetLeaderLevel( head_lv, body_lv );
    }

    public void SetRank( int rank )
    {
        m_guest_btn.SetRank( rank );
    }

    public void SetName( string name )
    {
        m_guest_btn.SetName( name );
    }

    public void SetOshiMember( int flg )
    {
        m_guest_btn.SetOshiMember( flg );
    }
    
    public void SetShougou( int id )
    {
        m_guest_btn.SetCognomenSprite( TortezaCardListAsset.GetCongnomenList().GetIdToSprite( id ) );
    }

    /// <summary>
    /// Plays the coin animation of the current version and hides its get object when the stored
    /// coin count is zero or less, for example after SetCoin(0) or when SetCoin was never called.
    /// </summary>
    public void CoinOpen()
    {
        if ( m_friend_flg ) {
            m_ae_tbl[(int)eAe.friend_coin].Play();
            if ( m_coin <= 0 ) {
                m_obj_tbl[(int)eObjTbl.friend_get_obj].SetActive( false );
            }
        } else {
            m_ae_tbl[(int)eAe.guest_coin].Play();
            if ( m_coin <= 0 ) {
                m_obj_tbl[(int)eObjTbl.guest_get_obj].SetActive( false );
            }
        }
    }

    public bool GetGuestBtnTouchDetail()
    {
        return( m_guest_btn.GetTouchDetail() );
    }

    /// <summary>
    /// Returns whether a touch was recorded since the last call and clears it, so each touch is
    /// reported once.
    /// </summary>
    public bool GetTouchButton()
    {
        bool ret = m_btn_touch;
        m_btn_touch = false;
        return( ret  );
    }

    public bool GetRequestFlg()
    {
        return( m_request_flg );
    }

    /// <summary>
    /// Stores the request choice read by GetRequestFlg and marks a touch for GetTouchButton.
    /// </summary>
    void TouchRequest( bool flg )
    {
        m_request_flg = flg;
        m_btn_touch = true;
    }
}
