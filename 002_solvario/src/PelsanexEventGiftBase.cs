/*
 * Base for a reward (gift) screen flow. It creates card and reward slots from templates under
 * placeholder parents and hands those slots to two scroll components. It also loads a background
 * sprite, maps reward list types to server icon numbers, and runs a small state machine for the
 * syogo dialog shown over a fade layer. InitScrollSet reads the tables that InitCardCreate and
 * InitObjectCreate fill, so it must run after both. Clicks on the mode buttons reach the virtual
 * ModeChangeButtonHit with their slot index. A click on the fade button only raises m_touch_flg,
 * which SyogoDialogCalc consumes once while in eStay.
 */
using System.Collections.Generic;
using UnityEngine;

///<summary>
///PelsanexEventGiftBaseクラス
///機能：贈り物基底クラス
///</summary>
public class PelsanexEventGiftBase : TortezaFlowBase
{
  //ボタンの数
  private const int C_BUTTON_NUM = 1;

  //称号データ
  public const int C_TYPE_SHOUGOU = -1;


  public GameObject m_card_obj;
  public GameObject m_reward_obj;

  /// <summary>
  /// One placeholder parent per slot: InitCardCreate indexes this array up to cardNum - 1, so it
  /// must be at least that long.
  /// </summary>
  public GameObject[] m_card_obj_pre;
  /// <summary>
  /// Same rule for InitObjectCreate: it needs at least objNum entries.
  /// </summary>
  public GameObject[] m_reward_obj_pre;

  public GameObject[] m_btn_obj;

  public TortezaSpriteChange m_btn_sp;

  public GameObject m_scroll_bar;
  public GameObject m_scroll_base;
  public TortezaScroll m_scroll_obj;
  public PelsanexAoutLoopScroll m_aout_scroll_obj;

  //ダイアログ
  public LanrarelDialog m_avatar_dialog;

  public GameObject m_fade_gui_obj;
  public CguiBase m_fade_gui_inOut;
  public SpriteRenderer m_fade_syogo_sp;

  public TortezaAssetLoader m_asset_loader;

  public SpriteRenderer m_bg_render;

  /// <summary>
  /// Filled by InitCardCreate and InitObjectCreate; InitScrollSet reads these tables, so it needs
  /// them in place first.
  /// </summary>
  protected GameObject[] m_card_obj_Base_tbl;
  protected GameObject[] m_reward_obj_Base_tbl;

  protected CguiBtnBase[] m_btn_tbl;

  protected prironor.ui.BelvevexUIButtonAdvanced[] m_ui_btn_tbl;

  //カードなどのベース数
  protected int m_card_obj_num;
  protected int m_reward_obj_num;

  //選択した報酬情報リスト
  protected List<qualanex.entity.Event> m_eventList;
  protected int m_eventId;
  protected int m_eventType;
  protected int m_eventArrNo;

  //タブボタンのスプライト切り替え番号
  protected int m_tab_btn_sp_no;

  //報酬がない場合
  protected bool m_error_mode;

  //背景テクスチャ
  protected Sprite m_bg_sp;
  /// <summary>
  /// Cleared by LoadBgTexLoading once the background sprite has been built.
  /// </summary>
  protected bool m_tex_load_flg;

  protected bool m_syogo_dialog_flg;
  protected CguiBase m_fade_gui;
  protected LanrarelBtnCalcUpdate m_fade_btn_calc;

  /// <summary>
  /// Stays true until ResetTouchButton clears it, so a tap is not lost between frames.
  /// </summary>
  protected bool m_touch_flg;

  protected eModeBtnTex m_btn_tex;
  /// <summary>
  /// eNum equals the count of the three real modes, 3; eNon is -1, outside that range.
  /// </summary>
  public enum eModeBtnTex
  {
    eTotalPoint = 0,
    eRanking,
    eBingo,
    eNum,

    eNon = -1,
  }

  //称号ダイアログ
  protected eSyogoDialogMode m_syogo_dialog_mode;
  /// <summary>
  /// SyogoDialogCalc moves the phases only forward, from eOpen to eStay to eClose to eCloseEnd;
  /// eNon is the idle value that Init and SyogoDialogReset set.
  /// </summary>
  public enum eSyogoDialogMode
  {
    eOpen = 0,
    eStay,
    eClose,
    eCloseEnd,

    eNon = -1,
  }

  //初期化
  public override void Init()
  {
    //基底クラスの初期化
    base.Init();

    //エラー
    m_error_mode = false;

    //選択イベントの初期化
    m_eventId = 0;
    m_eventType = 0;
    m_eventArrNo = 0;

    // The fade object must carry both CguiBase and LanrarelBtnCalcUpdate; its CLICK handler only raises
    // m_touch_flg, which SyogoDialogCalc reads in eStay.
    m_fade_gui = m_fade_gui_obj.GetComponent<CguiBase>();
    m_fade_btn_calc = m_fade_gui_obj.GetComponent<LanrarelBtnCalcUpdate>();
    m_fade_btn_calc.m_btn.AddInputDelegate(prironor.ui.eEventType.CLICK, TouchButton);
    m_touch_flg = false;
    m_syogo_dialog_flg = false;

    m_syogo_dialog_mode = eSyogoDialogMode.eNon;

    m_btn_tex = eModeBtnTex.eTotalPoint;
  }

  //ボタン作成
  public virtual void InitButtonCreate()
  {
    //ボタン初期化
    m_btn_tbl = new CguiBtnBase[C_BUTTON_NUM];
    m_ui_btn_tbl = new prironor.ui.BelvevexUIButtonAdvanced[C_BUTTON_NUM];
    for (int i = 0; i < C_BUTTON_NUM; i++)
    {
      m_btn_tbl[i] = m_btn_obj[i].GetComponent<CguiBtnBase>();
      m_ui_btn_tbl[i] = m_btn_obj[i].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
      // The slot index i is bound into each delegate, so an override of ModeChangeButtonHit can
      // tell the buttons apart.
      m_ui_btn_tbl[i].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, this.ModeChangeButtonHit, i);
    }
  }

  //カードベース作成
  public virtual void InitCardCreate(int cardNum)
  {
    // Replaces any earlier table; each slot is a fresh copy of m_card_obj placed at the origin of
    // its parent in m_card_obj_pre.
    m_card_obj_num = cardNum;
    m_card_obj_Base_tbl = new GameObject[m_card_obj_num];
    for (int i = 0; i < m_card_obj_num; i++)
    {
      m_card_obj_Base_tbl[i] = ObjCreate(m_card_obj, m_card_obj_Base_tbl[i], m_card_obj_pre[i]);
    }
  }

  //報酬ベース作成
  public virtual void InitObjectCreate(int objNum)
  {
    m_reward_obj_num = objNum;
    m_reward_obj_Base_tbl = new GameObject[m_reward_obj_num];
    for (int i = 0; i < m_reward_obj_num; i++)
    {
      m_reward_obj_Base_tbl[i] = ObjCreate(m_reward_obj, m_reward_obj_Base_tbl[i], m_reward_obj_pre[i]);
    }
  }

  //スクロールセット作成
  public virtual void InitScrollSet()
  {
    // The reward list scrolls with TortezaScroll and the card list with PelsanexAoutLoopScroll; call this
    // after both Init*Create methods so the counts and tables are filled.
    m_scroll_obj.m_move_obj_tbl = new GameObject[m_reward_obj_num];
    for (int i = 0; i < m_reward_obj_num; i++)
    {
      m_scroll_obj.m_move_obj_tbl[i] = m_reward_obj_Base_tbl[i];
    }

    // Both scroll components get the same GameObject references that the base tables hold, so
    // moving a slot through a scroll moves the table entry too.
    m_aout_scroll_obj.m_move_obj_tbl = new GameObject[m_card_obj_num];
    for (int i = 0; i < m_card_obj_num; i++)
    {
      m_aout_scroll_obj.m_move_obj_tbl[i] = m_card_obj_Base_tbl[i];
    }
  }

  //背景テクスチャ取得*****************************
  protected virtual bool LoadBgTexLoading()
  {
    // Returns true while the asset is still loading and false once it finishes or when
    // ExistsFileFlg is false, so callers poll until false. On completion it cuts a 640 by 886
    // region from the texture's bottom-left corner, pivots it at the centre and uses 1 pixel per
    // unit.
    bool m_load_comp = true;
    if (m_asset_loader.ExistsFileFlg == true)
    {
      if (m_asset_loader.GetLoadComp() == true)
      {
        Texture2D m_tiket_on_tex = m_asset_loader.CreateTexture2D();
        m_bg_sp = Sprite.Create(m_tiket_on_tex, new Rect(0, 0, 640, 886), new Vector2(0.5f, 0.5f), 1.0f);

        m_tex_load_flg = false;
        m_load_comp = false;
      }
    }
    else
    {
      m_load_comp = false;
    }

    return m_load_comp;
  }

  //背景セット************************************
  protected virtual void SetBG()
  {
    // Assigns whatever LoadBgTexLoading last built, so run it after a completed load.
    m_bg_render.sprite = m_bg_sp;
  }

  //ボタン全てのオープン
  protected virtual void AllButtonOpen()
  {
    // m_btn_tbl is built by InitButtonCreate; calling this before it would hit a null table.
    for (int i = 0; i < m_btn_tbl.Length; i++)
    {
      m_btn_tbl[i].Open();
    }
  }

  //ボタンの割り振り----------------
  //モードチェンジボタン
  public virtual void ModeChangeButtonHit(int no)
  {
  }

  //カードボタン
  public virtual void CardChange(int no)
  {
 
  }

  //タッチボタン***************************************************
  //戻るボタン
  public virtual void TouchBackBtn()
  {
  }

  //イベントリストアウトゲームのアイコンに
  //サーバーのアイコンタイプに変換*********************************
  public int GetIconType(PelsanexRewardListChangerRewardType listIconNo)
  {
    // Types not listed fall through with 0, the same value as e01_Koban. Some types share a
    // number: eItem_begin, e02_Tiket_event_card and e02_Tiket_event_avatar all give 3, and
    // eItem_end and e03_avatarCard both give 7.
    int no = 0;

    if (listIconNo == PelsanexRewardListChangerRewardType.e01_Coin)
    {
      no = 1;
    }
    else if (listIconNo == PelsanexRewardListChangerRewardType.e01_Kon)
    {
      no = 2;
    }
    else if (listIconNo == PelsanexRewardListChangerRewardType.e01_Koban)
    {
      no = 0;
    }
    else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Syougou)
    {
      no = C_TYPE_SHOUGOU;//称号
    }
    else if (listIconNo == PelsanexRewardListChangerRewardType.eItem_begin)
    {
      no = 3;
    }
    else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_avter)
    {
      no = 4;
    }
    else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_card_half)
    {
      no = 5;
    }
    else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_avatar_half)
    {
      no = 6;
    }
    else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_event_card)
    {
      no = 3;
    }
    else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_event_avatar)
    {
      no = 3;
    }
    else if (listIconNo == PelsanexRewardListChangerRewardType.eItem_end)
    {
      no = 7;
    }
    else if (listIconNo == PelsanexRewardListChangerRewardType.e03_avatarCard)
    {
      no = 7;
    }

    return no;
  }

  //共通 ---------------------------------------------------
  //オブジェクト作成-----------------------------
  private GameObject ObjCreate(GameObject baseObj, GameObject createObj, GameObject preObj)
  {
    // The createObj argument is overwritten here, so the value a caller passes has no effect.
    createObj = GameObject.Instantiate(baseObj);
    // Setting transform.parent keeps the world position, so the next line zeroes the local
    // position to put the copy on the parent's origin.
    createObj.transform.parent = preObj.transform;
    createObj.transform.localPosition = Vector3.zero;

    return createObj;
  }

  //タッチボタン***************************
  //取得
  protected bool GetTouchButton()
  {
    return m_touch_flg;
  }

  //リセット
  protected void ResetTouchButton()
  {
    m_touch_flg = false;
  }

  //タッチ
  private void TouchButton()
  {
    m_touch_flg = true;

    // The touch is recorded even without an audio manager; only the sound is skipped.
    if (m_audio_manager != null)
    {
      m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
    }
  }

  //称号ダイアログフラグ取得*****************************
  protected bool IsSyogoDialogCloseEnd()
  {
    // Stays true until SyogoDialogReset moves the mode back to eNon.
    bool flg = false;

    if (m_syogo_dialog_mode == eSyogoDialogMode.eCloseEnd)
    {
      flg = true;
    }

    return flg;
  }

  //ダイアログリセット********************
  protected void SyogoDialogReset()
  {
    m_syogo_dialog_mode = eSyogoDialogMode.eNon;
  }

  //称号ダイアログ計算
  protected void SyogoDialogCalc()
  {
    // Call once per frame. eNon and eCloseEnd match no case and do nothing, and this method never
    // sets eOpen, so a caller must set it to start the dialog.
    switch (m_syogo_dialog_mode)
    {
      case eSyogoDialogMode.eOpen:
        //開ききった？
        if (m_fade_gui_inOut.IsOpenPlaying() == false)
        {
          //止まる
          m_syogo_dialog_mode = eSyogoDialogMode.eStay;
        }
        break;
      case eSyogoDialogMode.eStay:
        // CalcUpdate on the fade button runs only in eStay, before the touch flag is checked.
        m_fade_btn_calc.CalcUpdate();

        if (GetTouchButton() == true)
        {
          //タップリセット
          ResetTouchButton();

          //ダイアログを閉じる
          m_fade_gui_inOut.Close();
          // Both layers are closed, but eClose waits only on m_fade_gui_inOut finishing its close.
          m_fade_gui.Close();

          //閉まり始めた
          m_syogo_dialog_mode = eSyogoDialogMode.eClose;
        }
        break;
      case eSyogoDialogMode.eClose:
        //閉じきった？
        if (m_fade_gui_inOut.IsClosePlaying() == false)
        {
          //ダイアログの終了
          m_syogo_dialog_mode = eSyogoDialogMode.eCloseEnd;
        }
        break;
    }
  }
}
