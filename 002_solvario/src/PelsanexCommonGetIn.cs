/*
 * Shows a reward popup: an icon, card or Syogo sprite, a name sprite and a number of up to six
 * digits, then waits for a tap and closes. Init must run first; it builds the digit objects from
 * m_no_base, hands them to m_no_mrg and registers TouchButton as the click handler. Open sets the
 * visuals and restarts the sequence. The owner calls Calc each frame to step through opening, the
 * "got" panel, waiting and closing, and polls IsResultCloseStart and IsResultClose.
 */
using UnityEngine;

public class PelsanexCommonGetIn : MonoBehaviour {

//-------------------------------------------------------------------------------
// 注意！attributeデータはexportツールで利用しているため変更しない事！
//-------------------------------------------------------------------------------
  public CguiBase m_in_out              = null;                 // 自身のトップ用guiへの参照

  [SerializeField]
  private CguiBase m_get_gui     = null;                 // 「獲得しました」用guiへの参照

  // guiのフリック検知用
  // iPhoneX対応に伴いフリック検知専用オブジェクトも追加(Canvasそのままだと正常に動作しない為)
  [SerializeField]
  private UnityEngine.GameObject m_fade_gui_obj  = null;                 // フリック検知専用オブジェクト

  //プレゼントボックスオブジェクト
  [SerializeField]
  private GameObject m_go_present_box = null;

  /// <summary>
  /// Cloned once per digit in Init; m_no_pre needs at least six anchors and m_move_obj at least two
  /// objects.
  /// </summary>
  public GameObject		m_no_base =null;
  public GameObject[]	m_no_pre =null;
  public GameObject[]	m_move_obj =null;
  /// <summary>
  /// Shown for reward types 0 to 6; when it is null, SetRewardType changes nothing.
  /// </summary>
  public PelsanexRewardIconSetObject	m_icon =null;
  /// <summary>
  /// Used by index: 0 is the name sprite, 2 the card and 3 the Syogo sprite.
  /// </summary>
  public TortezaSpriteChangeList	m_spChange_list_obj =null;
  public PelsanexNumTexChanger m_no_mrg = null;

//-------------------------------------------------------------------------------
// ユーザー側が使用するパブリック定義
//-------------------------------------------------------------------------------
  public enum eGetNameInTexId{
    ePerfectClear = 0,
    eTotalPoint,
    eMissionClear,
    eBingoClear,
    eAllBingoClear,
    eGetSyogo,
  };

// 報酬の種類
  public enum eRewardTypeId {
    /// <summary>
    /// 0 to 6 fall in the icon range, 7 is a card, 8 a Syogo, and eRewardTypeNum is 9; the later
    /// members reuse values, which C# enums allow.
    /// </summary>
    eRewardType01_Koban           = 0,      // 小判
    eRewardType02_Coin            = 1,      // コイン

    eRewardType03_Kon             = 2,      // コン
    eRewardType04_Gatya           = 3,      // 图柄(ぎゃろっぷ)
    eRewardType04_Gatya_Avter     = 4,		  // Avter柄(ぎゃろっぷ)
    eRewardType04_Gatya_half      = 5,
    eRewardType04_Gatya_Avter_half= 6,
    eRewardType05_Card            = 7,      // ポケモンカード
    eRewardType06_Syougo          = 8,      // 称号
    eRewardTypeNum,
    eRewardType_SyogoNum =1,               // 称号の種類数
    eRewardType_IconBegin         = 0,
    eRewardType_IconNum           = 7,			  // アイコンの繰り返し回数だから
    eRewardType_CardNum           = 1,			  // カードの種類
    /// <summary>
    /// 0 + 7 = 7, the exclusive upper bound of SetRewardType's icon check.
    /// </summary>
    eRewardType_IconEnd = eRewardType_IconBegin + eRewardType_IconNum,
  };

  // 進行状態
  private enum eModeStat {
    /// <summary>
    /// Calc moves through these in declared order, one step each time its condition is met.
    /// </summary>
    eStat_Open = 0,
    eStat_GetTextOpen,
    eStat_Wait,
    eStat_CloseStart,
    eStat_Close,
    eStat_CloseEnd,
  };


//-------------------------------------------------------------------------------
// ユーザー側が使用するパブリック定義はここまで
//-------------------------------------------------------------------------------
//-------------------------------------------------------------------------------
// ユーザー側が使用するNumber定義
//-------------------------------------------------------------------------------
const int 	C_NO_NUM=6;

	GameObject[]	m_no_obj_tbl =null;
	TortezaSpriteChangeList		m_spchange_tbl =null;

//-------------------------------------------------------------------------------
// ユーザー側が使用するNumber定義はここまで
//-------------------------------------------------------------------------------
//-------------------------------------------------------------------------------
// ユーザー側が使用するオブジェクト定義
//-------------------------------------------------------------------------------

	Vector3[] first_pos_moveObj =null;

  // 非公開ブロック----------------------------------------
  private CguiBase m_fade_gui    = null;
  /// <summary>
  /// Wraps the tap area's button; Calc drives it only in the Wait state.
  /// </summary>
  private LanrarelBtnCalcUpdate m_fade_btn_calc = null;    // ボタン計算用

  /// <summary>
  /// Set by the click handler and cleared when Wait begins, so taps during the opening animations
  /// are dropped.
  /// </summary>
  bool m_touch_flg= false;

  int m_num=0;

  private bool  m_view_present_box = false;

//-------------------------------------------------------------------------------
// ユーザー側が使用するオブジェクト定義はここまで
//-------------------------------------------------------------------------------
  bool m_no_visible_flg = false;
  eModeStat m_mode_stat = eModeStat.eStat_Open;
  /// <summary>
  /// When unset, TouchButton plays no sound; SetAudioManager sets it together with the clip table.
  /// </summary>
  prironor.audio.BelvevexAudioManager m_audio_manager = null;
  TortezaAudioClipTbl m_audio_clip_tbl = null;

    //-------------------------------------------------
    //  初期化
    //-------------------------------------------------
    public void Init()
    {
		// Each digit object is cloned, parented to its anchor at local origin and unit scale, and
		// its TortezaSpriteChange goes to m_no_mrg.
		m_no_obj_tbl = new GameObject[C_NO_NUM];
		m_no_mrg.m_spChange = new TortezaSpriteChange[C_NO_NUM];
		m_no_mrg.m_move_obj = new GameObject[C_NO_NUM];
		for( int i=0; i<C_NO_NUM; i++ )
		{
			m_no_obj_tbl[i] = Instantiate( m_no_base ) as GameObject;
			m_no_obj_tbl[i].transform.parent = m_no_pre[i].transform;
			m_no_obj_tbl[i].transform.localPosition = Vector3.zero;
			m_no_obj_tbl[i].transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			m_no_mrg.m_spChange[i] = m_no_obj_tbl[i].GetComponentInChildren<TortezaSpriteChange>();
			// The fallback also searches inactive children. With no TortezaSpriteChange at all,
			// indexing [0] throws.
			if( m_no_mrg.m_spChange[i] == null )
			{
				m_no_mrg.m_spChange[i] = m_no_obj_tbl[i].GetComponentsInChildren<TortezaSpriteChange>(true)[0];
			}
			m_no_mrg.m_move_obj[i] = m_no_obj_tbl[i];
		}

		// The digit arrays and limits are set before m_no_mrg.Init runs; six digits give a maximum
		// of 999999.
		m_no_mrg.SetMaxDigNum( C_NO_NUM );
		m_no_mrg.SetMaxNum( 999999 );

		m_no_mrg.Init();
		m_no_mrg.m_zero_invisble = true;

		m_spchange_tbl = m_spChange_list_obj;
		m_spchange_tbl.m_sprite_change_list[0].SetSprite(0);

    // SetNum offsets the two moving objects from these positions, so Init must run before any
    // SetNum.
    first_pos_moveObj = new Vector3[2];
    for( int i=0; i<2; i++ )
    {
      first_pos_moveObj[i] = m_move_obj[i].transform.localPosition;
    }

    // gui変数を作成
    m_fade_gui = m_fade_gui_obj.GetComponent<CguiBase>();
    m_fade_btn_calc = m_fade_gui_obj.GetComponent<LanrarelBtnCalcUpdate>();
    // Clicks on the tap area call TouchButton.
    m_fade_btn_calc.m_btn.AddInputDelegate( prironor.ui.eEventType.CLICK, TouchButton );

    m_mode_stat = eModeStat.eStat_Open;

    m_view_present_box = false;
    m_no_visible_flg = false;
    }


    //-------------------------------------------------
    //  報酬獲得GUIを開く
    //-------------------------------------------------
  public void Open( int nameTexNo,int type, int num, Sprite sp=null )
  {
     // Saved before SetRewardType changes the flag, so the anchors are only updated when the flag
     // differs.
     bool lastnoVisible = m_no_visible_flg;
     SetRewardType( type );

     // SetRewardType has already shown the card; a null sprite then disables only its renderer.
     if(type ==(int) eRewardTypeId.eRewardType05_Card)
     {
        if( sp != null )
        {
          m_spchange_tbl.m_sprite_change_list[2].m_sprite_render.enabled = true;
          SetCardTex( sp );
        }
        else
        {
          m_spchange_tbl.m_sprite_change_list[2].m_sprite_render.enabled = false;
        }
     }

     // For Syogo the number shows only when no sprite is given, and the anchors are set here;
     // copying into lastnoVisible prevents a second update below.
     if(type ==(int) eRewardTypeId.eRewardType06_Syougo)
     {
        if( sp != null )
        {
          m_spchange_tbl.m_sprite_change_list[3].SetVisible( true );
          SetSyogoTex( sp );
          m_no_visible_flg = false;
        }
        else
        {
          m_spchange_tbl.m_sprite_change_list[3].SetVisible( false );
          m_no_visible_flg = true;
        }
        lastnoVisible = m_no_visible_flg;
        SetNoVisble( m_no_visible_flg );
     }

      SetHousyuNameTex( nameTexNo );

      // A first card Open turns the flag from false to true and activates the anchors; a second
      // card Open leaves them alone.
      if( lastnoVisible != m_no_visible_flg )
      {
        SetNoVisble( m_no_visible_flg );
      }

      SetNum( num );

	    // Both panels open together, and the state returns to Open, so Calc restarts even if a
	    // sequence was mid-way.
	    m_in_out.Open();
        // ボタン用のguiを開く
        m_fade_gui.Open();

        m_touch_flg = false;

        m_mode_stat = eModeStat.eStat_Open;
  }


  //-------------------------------------------------
  //  指定のGUIが開き終わっているか
  //  引数：bool
  //    true   - 開いている最中
  //    false  - 処理終了
  //-------------------------------------------------
  private bool IsOpen()
  {
    // openアニメーション終了判定
	return m_in_out.IsOpenPlaying();
  }

  //-------------------------------------------------
  //  GUIを閉じる
  //-------------------------------------------------
  public void Close(){
    // Calc calls this once, on leaving CloseStart.
    m_in_out.Close();
    m_fade_gui.Close();
  }

  //-------------------------------------------------
  //  GUIが閉じ終わっているか
  //  引数：bool
  //    true   - 処理終了
  //    false  - 開いている最中
  //-------------------------------------------------
  public bool IsClose()
  {
    // closeアニメーション終了判定
    if( m_in_out.state == eGuiState.non )
      return false;
    // Calc treats false, which is returned while the panel's state is eGuiState.non, as the end of
    // closing.
    return true;
  }


  //-------------------------------------------------
  //  結果系閉じる
  //-------------------------------------------------
  public bool IsResultClose()
  {
    // True while the sequence runs; false only once it reaches CloseEnd.
    bool l_ret = true;

    if( m_mode_stat == eModeStat.eStat_CloseEnd ){
      l_ret = false;
    }

    return l_ret;
  }

  //-------------------------------------------------
  //  結果系同時閉じる
  //-------------------------------------------------
  public bool IsResultCloseStart()
  {
    // CloseStart lasts one Calc call, because the next call closes the panels and moves on.
    bool l_ret = false;

    if( m_mode_stat == eModeStat.eStat_CloseStart ){
      l_ret = true;
    }

    return l_ret;
  }

  //-------------------------------------------------
  //  ボタンを押した判定を取得する
  //-------------------------------------------------
  private bool GetTouchButton()
  {
    return m_touch_flg;
  }

  //-------------------------------------------------
  //  ボタンを押した判定をリセットする
  //-------------------------------------------------
  private void ResetTouchButton()
  {
    m_touch_flg = false;
  }

  //-------------------------------------------------
  //  ボタンを押した
  //-------------------------------------------------
  private void TouchButton(){
    // Only records the tap, which Calc acts on in Wait; the sound needs both the manager and the
    // clip table.
    m_touch_flg = true;

    //SE再生
    if( m_audio_manager != null ){
  	  var l_clip = m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s);
  	  m_audio_manager.IPlay2D(l_clip,false);
    }
  }


  //-------------------------------------------------
  //  獲得GUIを開く
  //-------------------------------------------------
  private void GetOpen()
  {
    m_get_gui.Open();
  }

  //-------------------------------------------------
  //  獲得GUIが開き終わっているか
  //  引数：bool
  //    true   - 開いている最中
  //    false  - 処理終了
  //-------------------------------------------------
  private bool IsGetOpen()
  {
    // openアニメーション終了判定
    return m_get_gui.IsOpenPlaying();
  }


  //-------------------------------------------------
  //  更新
  //-------------------------------------------------
  public void Calc(){
    // Once the main panel's open animation stops, the "got" panel opens.
    if( m_mode_stat == eModeStat.eStat_Open ){
      if( IsOpen() == false ){
        GetOpen();
        m_mode_stat = eModeStat.eStat_GetTextOpen;
      }
    }
    else if( m_mode_stat == eModeStat.eStat_GetTextOpen ){
      // After the "got" panel finishes, the present box is shown if requested, and any tap
      // recorded so far is discarded.
      if( IsGetOpen() == false ){
        if( m_view_present_box && m_go_present_box != null ){
          m_go_present_box.SetActive(true);
        }
        ResetTouchButton();
        m_mode_stat = eModeStat.eStat_Wait;
      }
    }
    else if( m_mode_stat == eModeStat.eStat_Wait ){
      // 演出中にボタンを押した
      //｢あそびにいこぅ｣を入れないと押せないので入れた 0516
      m_fade_btn_calc.CalcUpdate();

      // A tap leads to CloseStart; the next call hides the present box and closes both panels.
      if( GetTouchButton() ){
        ResetTouchButton();
        m_mode_stat = eModeStat.eStat_CloseStart;
      }
    }
    else if( m_mode_stat == eModeStat.eStat_CloseStart ){
      if( m_view_present_box && m_go_present_box != null ){
        m_go_present_box.SetActive(false);
      }

      Close();
      m_mode_stat = eModeStat.eStat_Close;
    }
    else if( m_mode_stat == eModeStat.eStat_Close ){

      // CloseEnd then stays until the next Open.
      if( IsClose() == false ){
        m_mode_stat = eModeStat.eStat_CloseEnd;
      }
    }
  }


//-------------------------------------------------
//  Numberを調整する
//-------------------------------------------------
  public void SetNum(int no)
  {
    // The digit count shifts the two moving objects by (6 - count) × 20 and (6 - count) × -30 in
    // x; with 3 digits that is +60 and -90 from their Init positions.
    m_no_mrg.SetNumber( no );
    int cnt = m_no_mrg.GetNowDigNum();
    for(int i = 0;i<2; ++i)
    {
        Vector3 vec;
        float v = 0.0f;
        //calc x pos
		float m = 20.0f;
		if(i==1)
		{
			m = -30.0f;
		}
      v = (C_NO_NUM - cnt)*m;
      vec = new Vector3(v,0.0f,0.0f);
      vec = first_pos_moveObj[i] + vec;
      m_move_obj[i].transform.localPosition =vec;
    }
  }

//-------------------------------------------------
//  NumberのVisble調整する
//-------------------------------------------------
  public void SetNoVisble(bool enable)
  {
    // Activates or hides every digit anchor.
    for(int i = 0;i < m_no_pre.Length;++i)
    {
      m_no_pre[i].SetActive(enable);
    }
  }



//-------------------------------------------------
//  RewardType調整する
//-------------------------------------------------
  public void SetRewardType(int type)
  {
    // With no icon set, nothing changes, including the number flag.
    if( m_icon == null )
    {
      return;
    }

    // The card, icon and Syogo visuals are all hidden first, so only the matching one shows.
    m_spchange_tbl.m_sprite_change_list[2].SetVisible(false);
    m_icon.SetVisble( false );
    m_spchange_tbl.m_sprite_change_list[3].SetVisible(false);

    // The card is checked before the icon range; types outside 0 to 8 leave everything hidden and
    // the flag unchanged.
    if(type == (int)eRewardTypeId.eRewardType05_Card)
    {
      m_spchange_tbl.m_sprite_change_list[2].SetVisible(true);
      m_no_visible_flg = true;
    }
    else if(type>=(int)eRewardTypeId.eRewardType_IconBegin && type<(int)eRewardTypeId.eRewardType_IconEnd)
    {
      m_icon.SetVisble( true );
      m_icon.IconChange( type , 0,0);
      m_no_visible_flg = true;
    }
    else if(type == (int)eRewardTypeId.eRewardType06_Syougo)
    {
      m_spchange_tbl.m_sprite_change_list[3].SetVisible(true);
      m_no_visible_flg = false;
    }
    else
    {
       Debug.Log("PelsanexRewardType : SetRewardType : Type Over !");
    }
  }

//-------------------------------------------------
//  HousyuNameTextüupdate調整する
//-------------------------------------------------
  public void SetHousyuNameTex(int no)
  {
    // Picks the name sprite by index, as passed to Open in nameTexNo.
    m_spchange_tbl.m_sprite_change_list[0].SetSprite( no );
  }


//-------------------------------------------------
//  CardTextüupdate調整する
//-------------------------------------------------
  public void SetCardTex(Sprite sp)
  {
    m_spchange_tbl.m_sprite_change_list[2].m_sprite_render.sprite = sp;
  }


//-------------------------------------------------
//  SyogoTextüupdate調整する
//-------------------------------------------------
  public void SetSyogoTex(Sprite sp)
  {
    m_spchange_tbl.m_sprite_change_list[3].m_sprite_render.sprite = sp;
  }




//-------------------------------------------------
//  オーディオマネージャーとクリップテーブルを設定する
//-------------------------------------------------
  public void SetAudioManager(prironor.audio.BelvevexAudioManager manager,TortezaAudioClipTbl clip){
    m_audio_manager = manager;
    m_audio_clip_tbl = clip;
  }

//-------------------------------------------------
//  プレゼントボックスの表示・非表示フラグを設定する
//-------------------------------------------------
public void SetGoPresentBoxView(bool flg){
	// Calc reads this when the "got" panel finishes and again at CloseStart; it only has an effect
	// if m_go_present_box is set.
	m_view_present_box = flg;
}


}
