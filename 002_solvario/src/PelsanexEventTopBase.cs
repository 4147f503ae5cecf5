/*
 * Base for an event top screen flow. It builds two button groups from templates, rule buttons and
 * mission/start buttons, one per placeholder parent, and sends each click with its slot index to a
 * virtual handler. It forwards reward display calls to m_reward_top_obj, with preset messages for
 * the no-next-reward, event-ended and out-of-ranking cases, and maps reward types to server icon
 * numbers. BtnCreate builds the tables that the open, close, enable and sprite-change methods
 * index, so it has to run before them.
 */
using UnityEngine;
using System.Collections.Generic;
using prironor.ui;

///<summary>
///PelsanexEventTopBaseクラス
///機能：フリールームイベントトップ基底クラス
///</summary>
public class PelsanexEventTopBase : TortezaFlowBase
{
  //称号データ
  public const int C_TYPE_SHOUGOU = -1;

  //ボード
  public GameObject m_start_btn_base;
  public GameObject m_rule_btn_base;

  /// <summary>
  /// Parallel arrays: m_misionBtn_tex[i] picks the sprite for the button under m_misionBtn_pre[i],
  /// so each tex array needs at least as many entries as its pre array.
  /// </summary>
  public GameObject[] m_misionBtn_pre;
  public eYmEventTopStartBtnTexId[] m_misionBtn_tex;
  public GameObject[] m_ruleBtn_pre;
  public eYmEventTopRuleBtnTexId[] m_ruleBtn_tex;

  public CguiBase m_mode_gui;

  public CguiBtnBase m_mode_btn_gui;
  public TortezaSpriteChange m_mode_btn_sp;

  #region Function Button
  /// <summary>
  /// Group 1 holds the rule buttons, whose clicks go to RuleButtonHit; BtnCreate sets the count.
  /// </summary>
  protected int m_btn01Num;
  private GameObject[] m_btn01obj;
  private CguiBtnBase[] m_btn01_tbl;
  private TortezaSpriteChangeList[] m_btn01SpriteChnage_list_tbl;

  private BelvevexUIButtonAdvanced[] m_ui_btn01_tbl;

  /// <summary>
  /// Group 2 holds the mission/start buttons, whose clicks go to StartButtonHit.
  /// </summary>
  protected int m_btn02Num;
  private GameObject[] m_btn02obj;
  private CguiBtnBase[] m_btn02_tbl;
  private TortezaSpriteChangeList[] m_btn02SpriteChnage_list_tbl;

  private BelvevexUIButtonAdvanced[] m_ui_btn02_tbl;
  #endregion
  
  public TortezaDialogManager m_dialog_manager;
  public TortezaWebViewManager m_web_view_manager;

  public PelsanexRewardEventTopObject m_reward_top_obj;

  public TortezaAssetLoader m_asset_loader;

  public SpriteRenderer m_bg_render;


  //選択したイベント情報のリスト
  protected List<qualanex.entity.Event> m_eventList;
  protected int m_eventId;
  protected int m_eventType;
  protected int m_eventArrNo;
  protected int m_next_eventTbl_no;

  //タブボタンのスプライト切り替え番号
  protected int m_tab_btn_sp_no;

  //背景テクスチャ
  protected Sprite m_bg_sp;
  protected bool m_tex_load_flg;

  protected bool m_eventtble_non;
  protected bool m_eventEnd;

  //タイトルのスプライト番号 (the mission title blinks)
  public enum eYmEventTopTitleId
  {
    eMission = 1,
  };

  /// <summary>
  /// Values run in order from 0, live_all, to 7, event_derasugo.
  /// </summary>
  protected enum eModeNoType
  {
    live_all = 0,
    live_exp,
    event_type,
    event_trial,
    event_mission_bingo,
    event_battle,
    event_score_ranking,
    event_derasugo
  };


  //初期化
  public override void Init()
  {
    //基底クラスの初期化
    base.Init();

    //リザルトの初期化
    m_reward_top_obj.Init(m_canvas, true);

    //選択イベントの初期化
    m_eventId = 0;
    m_eventType = 0;
    m_eventArrNo = 0;
    m_next_eventTbl_no = 0;

    //タブボタンスプライトナンバー初期化
    m_tab_btn_sp_no = 0;

    // The web view manager shares the flow's audio manager and clip table.
    m_web_view_manager.SetCanvasParentFalse(true);
    m_web_view_manager.SetAudio(m_audio_manager, m_audio_clip_tbl);
  }

  //現在報酬数と所持数の描画--------
  public void DrawNowPoint(int nextPt, int totalPt)
  {
    m_reward_top_obj.DrawNowPoint(nextPt, totalPt);
  }

  //次の報酬の描画
  public void DrawNextReward(int iconType, string text, int card = 0, int rea = 0, Sprite sp = null)
  {
    m_reward_top_obj.DrawNextReward(iconType, text, card, rea, sp);
  }

  //次報酬がない場合------
  public void SetNonNextReward()
  {
    //現在の報酬の描画
    m_reward_top_obj.DrawNowPointMax();

    //次の報酬の描画
    m_reward_top_obj.DrawNextReward(0, "全ての報酬獲得済み", 0, 0, null);

    //アイコンを表示をオフ
    m_reward_top_obj.SetIconVisble(false);
  }

  //次報酬がない場合------
  public void SetEventEndNextReward()
  {
    //現在の報酬の描画
    m_reward_top_obj.DrawNowPointMax();

    //次の報酬の描画
    m_reward_top_obj.DrawNextReward(0, "イベントは終了しました", 0, 0, null);

    //アイコンを表示をオフ
    m_reward_top_obj.SetIconVisble(false);
  }

  //対象ランキング外------
  public void SetNonNextReward_NonReach()
  {
    //現在の報酬の描画
    m_reward_top_obj.SetText(1, "----");

    //次の報酬の描画
    m_reward_top_obj.DrawNextReward(0, "現在入手できる報酬なし", 0, 0, null);

    //アイコンを表示をオフ
    m_reward_top_obj.SetIconVisble(false);
  }

  //ランキング外と報酬無し------
  public void SetNonNextReward_NonRank()
  {
    //ランキング表示
    m_reward_top_obj.SetText(0, "---");

    //現在の報酬の描画
    m_reward_top_obj.SetText(1, "---");

    //次の報酬の描画
    m_reward_top_obj.DrawNextReward(0, "現在入手できる報酬なし", 0, 0, null);

    //アイコンを表示をオフ
    m_reward_top_obj.SetIconVisble(false);
  }

  //特定文字のカラー変更
  public void ChangeTextColor(int idx, Color col)
  {
    m_reward_top_obj.ChangeTextColor(idx, col);
  }

  /// <summary>
  /// no holds the slot index bound in BtnCreate; the base only logs.
  /// </summary>
  public virtual void RuleButtonHit(int no)
  {
    Debug.Log("ruleBtn Click");
  }

  public virtual void StartButtonHit(int no)
  {
    Debug.Log("StartBtn Click");
  }

  public virtual void ModeButtonHit(int no)
  {
    Debug.Log("ModeBtn Click");
  }

  //ボタン全てのオープン
  public void AllButtonOpen()
  {
    // Rule buttons open without any texture check, and RuleButtonOpen also opens the mode GUI and
    // mode button.
    RuleButtonOpen();
    
    for (int i = 0; i < m_btn02Num; ++i)
    {
      // Mission buttons whose texture id is eBtnTexIdNon stay closed.
      if (m_misionBtn_tex[i] != eYmEventTopStartBtnTexId.eBtnTexIdNon)
      {
        m_btn02_tbl[i].Open();
      }
    }

    m_mode_gui.Open();
    m_mode_btn_gui.Open();
  }

  //ルールボタンのみのオープン
  public void RuleButtonOpen()
  {
    for (int i = 0; i < m_btn01Num; i++)
    {
      m_btn01_tbl[i].Open();
    }

    m_mode_gui.Open();
    m_mode_btn_gui.Open();
  }

  //ボタン全てのクローズ
  public void AllButtonClose()
  {
    // Closing has no eBtnTexIdNon check, so every mission button is closed.
    for (int i = 0; i < m_btn01Num; i++)
    {
      m_btn01_tbl[i].Close();
    }

    for (int i = 0; i < m_btn02Num; i++)
    {
      m_btn02_tbl[i].Close();
    }

    m_mode_gui.Close();
    m_mode_btn_gui.Close();
  }

  //ルールボタンのみのクローズ
  public void RuleButtonClose()
  {
    for (int i = 0; i < m_btn01Num; i++)
    {
      m_btn01_tbl[i].Close();
    }

    m_mode_gui.Close();
    m_mode_btn_gui.Close();
  }

  //ボタンの作成---------------------------
  public void BtnCreate()
  {
    //ボタンの数セット
    for (int i = 0; i < m_ruleBtn_pre.Length; i++)
    {
      m_btn01Num++;
    }

    for (int i = 0; i < m_misionBtn_pre.Length; i++)
    {
      m_btn02Num++;
    }

    // If both groups are empty, nothing is built and the tables stay null; the counts are
    // then 0, so the Open/Close/Enable loops do nothing.
    if (m_btn01Num == 0 &&
        m_btn02Num == 0)
    {
      Debug.Log("btnNum is 0 !!");
      return;
    }

    m_btn01obj = new GameObject[m_btn01Num];
    m_btn02obj = new GameObject[m_btn02Num];

    for (int i = 0; i < m_btn01Num; i++)
    {
      // Copies are created without a parent; they are attached to their placeholders further down.
      m_btn01obj[i] = GameObject.Instantiate(m_rule_btn_base);
    }

    for (int i = 0; i < m_btn02Num; i++)
    {
      m_btn02obj[i] = GameObject.Instantiate(m_start_btn_base);
    }

    //ボタンの配列を作成
    m_btn01_tbl = new CguiBtnBase[m_btn01Num];
    m_btn02_tbl = new CguiBtnBase[m_btn02Num];
    m_btn01SpriteChnage_list_tbl = new TortezaSpriteChangeList[m_btn01Num];
    m_btn02SpriteChnage_list_tbl = new TortezaSpriteChangeList[m_btn02Num];

    m_ui_btn01_tbl = new BelvevexUIButtonAdvanced[m_btn01Num];
    m_ui_btn02_tbl = new BelvevexUIButtonAdvanced[m_btn02Num];

    //ボタンの登録
    for (int i = 0; i < m_btn01Num; i++)
    {
      m_btn01_tbl[i] = m_btn01obj[i].GetComponent<CguiBtnBase>();
      m_btn01SpriteChnage_list_tbl[i] = m_btn01obj[i].GetComponent<TortezaSpriteChangeList>();
      // Read from the same GameObject as the CguiBtnBase, so every template needs both components.
      m_ui_btn01_tbl[i] = m_btn01_tbl[i].GetComponent<BelvevexUIButtonAdvanced>();
      // i is bound into the delegate, so RuleButtonHit learns which slot was clicked.
      m_ui_btn01_tbl[i].AddInputDelegate<int>(eEventType.CLICK, this.RuleButtonHit, i);
    }

    for (int i = 0; i < m_btn02Num; i++)
    { 
      m_btn02_tbl[i] = m_btn02obj[i].GetComponent<CguiBtnBase>();
      m_btn02SpriteChnage_list_tbl[i] = m_btn02obj[i].GetComponent<TortezaSpriteChangeList>();
      m_ui_btn02_tbl[i] = m_btn02_tbl[i].GetComponent<BelvevexUIButtonAdvanced>();
      m_ui_btn02_tbl[i].AddInputDelegate<int>(eEventType.CLICK, this.StartButtonHit, i);
    }

    //テキストから出るオブジェクトの設定
    for (int i = 0; i < m_ruleBtn_pre.Length; i++)
    {
      // Parenting keeps the world position, so the local position is zeroed to sit on the
      // placeholder.
      m_btn01_tbl[i].transform.parent = m_ruleBtn_pre[i].transform;
      m_btn01_tbl[i].transform.localPosition = Vector3.zero;

      //スプライト番号セット
      int num = (int)m_ruleBtn_tex[i];
      m_btn01SpriteChnage_list_tbl[i].m_sprite_change_list[0].SetSprite(num);
    }

    for (int i = 0; i < m_misionBtn_pre.Length; i++)
    {
      m_btn02_tbl[i].transform.parent = m_misionBtn_pre[i].transform;
      m_btn02_tbl[i].transform.localPosition = Vector3.zero;

      //スプライト番号セット
      int num = (int)m_misionBtn_tex[i];

      m_btn02SpriteChnage_list_tbl[i].m_sprite_change_list[0].SetSprite(num);
    }
  }

  //ミッションボタンのスプライトの入れ替え
  public void MissionBtnSpChange()
  {
    for (int i = 0; i < m_misionBtn_pre.Length; i++)
    {
      //スプライト番号セット
      int num = (int)m_misionBtn_tex[i];

      // eBtnTexIdNon is shown as sprite 0 instead of its own enum value.
      if (m_misionBtn_tex[i] == eYmEventTopStartBtnTexId.eBtnTexIdNon)
      {
        num = 0;
      }

      m_btn02SpriteChnage_list_tbl[i].m_sprite_change_list[0].SetSprite(num);
    }
  }

  //ルールボタンのスプライトの入れ替え
  public void RuleBtnSpChange()
  {
    for (int i = 0; i < m_ruleBtn_pre.Length; i++)
    {
      //スプライト番号セット
      int num = (int)m_ruleBtn_tex[i];

      if (m_ruleBtn_tex[i] == eYmEventTopRuleBtnTexId.eBtnIdNon)
      {
        num = 0;
      }

      m_btn01SpriteChnage_list_tbl[i].m_sprite_change_list[0].SetSprite(num);
    }
  }

  //モードスプライトの入れ替え
  public virtual void ModeButtonSpChange()
  {
  }

  //ボタンの活性非活性
  public void AllButtonEnable(bool enable)
  {
    // m_mode_btn_gui is included, but m_mode_gui is not touched.
    for (int i = 0; i < m_btn01Num; i++)
    {
      m_btn01_tbl[i].SetBtnAdvancedEnabled(enable);
    }

    for (int i = 0; i < m_btn02Num; i++)
    {
      m_btn02_tbl[i].SetBtnAdvancedEnabled(enable);
    }

    m_mode_btn_gui.SetBtnAdvancedEnabled(enable);
  }

  //イベントリストアウトゲームのアイコンに
  //サーバーのアイコンタイプに変換
  public int GetIconType(PelsanexRewardListChangerRewardType listIconNo)
  {
    // Same mapping as PelsanexEventGiftBase.GetIconType; keep the two in step. Unknown types return 0.
    int no = 0;

    // Example: e02_Tiket_card_half returns 5, and e02_Syougou returns C_TYPE_SHOUGOU, which is -1.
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
}
