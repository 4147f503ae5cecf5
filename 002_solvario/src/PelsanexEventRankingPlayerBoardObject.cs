/*
 * Fills the player's own row on an event ranking board, using the text and button tables of
 * TortezaLiveGuestBtn. It shows a rank icon for ranks 1 to 3 or a right-shifted number for lower
 * ranks. It also writes a point or score line, picks a background sprite from a bool and enables
 * the two buttons for the board mode. TouchDetail02 and TouchWaku02 latch touches that the
 * matching getters report once.
 */
using UnityEngine;

//イベントランキングプレイヤーボードクラス
//機能：プレイヤーのみのランキングボードの情報
public class PelsanexEventRankingPlayerBoardObject : TortezaLiveGuestBtn
{
  //テキストの配列番号
  private const int C_TEXT_TITLE = 0;
  private const int C_TEXT_POINT = 3;


  public PelsanexNumTexChanger m_number_rank;
  public TortezaSpriteChange m_rank_sp;
  public TortezaSpriteChange m_player_back_sp;

  public SpriteRenderer[] m_sp_render;

  protected bool m_touch_detail_flg02;

  protected bool m_touch_flg02;


  //ランキング情報入れ込み
  public void SetRanking(int rank)
  {
    //アイコン角を非表示
    for (int i = 0; i < m_sp_render.Length; i++)
    {
      m_sp_render[i].enabled = false;
    }

    //第4位以下の場合
    if (rank > 3)
    {
      for (int i = 1; i < m_sp_render.Length; i++)
      {
        m_sp_render[i].enabled = false;
      }

      m_number_rank.SetNumber(rank);

      Vector3 move = Vector3.zero;

      //1の位置にセット
      int num = m_number_rank.GetNowDigNum();

      if (num == 1)
      {
        move.x = 10.0f;
      }
      else if (num == 2)
      {
        move.x = 20.0f;
      }
      else if (num == 3)
      {
        move.x = 30.0f;
      }
      else if (num == 4)
      {
        move.x = 40.0f;
      }
      else if (num == 5)
      {
        move.x = 50.0f;
      }
      else
      {
        move.x = 62.0f;
      }

      move.z = -2.0f;

      m_number_rank.m_move_obj[0].transform.localPosition = move;


      move = Vector3.zero;

      if (num == 1)
      {
        move.x = 10.0f;
      }
      else if (num == 2)
      {
        move.x = 20.0f;
      }
      else if (num == 3)
      {
        move.x = 30.0f;
      }
      else if (num == 4)
      {
        move.x = 40.0f;
      }
      else if (num == 5)
      {
        move.x = 50.0f;
      }
      else
      {
        move.x = 62.0f;
      }

      // Same x as the first object but z = -9 instead of -2, so the two number objects line up
      // while sitting at different depths.
      move.z = -9.0f;

      m_number_rank.m_move_obj[1].transform.localPosition = move;
    }
    else
    {
      //アイコン角を表示
      m_sp_render[0].enabled = true;

      // Ranks 1 to 3 map to sprites 0 to 2; anything else is clamped and logged, so rank 0 gives
      // -1 and is clamped to sprite 0.
      int data = rank - 1;

      if (data < 0)
      {
        data = 0;
        Debug.Log("rank error !");
      }
      else if (data > 2)
      {
        data = 2;
        Debug.Log("rank error !");
      }

      m_rank_sp.SetSprite(data);
    }
  }

  //eventポイントセット
  public void SetEventPoint(long point)
  {
    // Point and score share the same two text slots, so whichever setter runs last wins.
    m_text_tbl[C_TEXT_TITLE].SetText("イベントpt");
    m_text_tbl[C_TEXT_POINT].SetText(point.ToString());
  }

  //eventスコアセット----
  public void SetEventScore(long point)
  {
    m_text_tbl[C_TEXT_TITLE].SetText("スコア");
    m_text_tbl[C_TEXT_POINT].SetText(point.ToString());
  }

  //背景色のセット
  public void SetBackColorByPlayer(bool player)
  {
    if (player == false)
    {
      //黄色
      m_player_back_sp.SetSprite(1);
    }
    else
    {
      //青色
      m_player_back_sp.SetSprite(0);
    }
  }

  //ボタンの活性非活性のセット
  public void SetBtnEnableBoardMode(bool detail)
  {
    // Button 0 is always disabled; only button 1 follows detail, so m_btn_adv_tbl needs at least
    // two entries.
    m_btn_adv_tbl[0].Enabled = false;
    m_btn_adv_tbl[1].Enabled = detail;
  }

  //初期化
  public void Init(GameObject canvas, bool canvasPareant)
  {
    //キャンバスのセット
    SetCanvas(canvas);

    //キャンバスの親のフラグ
    SetCanvasParentFalse(canvasPareant);

    // Runs after the canvas setup, so the number display is initialised last.
    m_number_rank.Init();
  }

  //タッチ詳細ボタン2******************************
  //取得
  public bool GetTouchDetail02()
  {
    // Read-and-clear: a touch is reported once, then false until TouchDetail02 runs again.
    bool com = m_touch_detail_flg02;

    //落とす
    m_touch_detail_flg02 = false;

    return com;
  }

  //タッチ枠ボタン2******************************
  //取得
  public bool GetTouchWaku02()
  {
    // Same read-and-clear rule for the frame touch latched by TouchWaku02.
    bool com = m_touch_flg02;

    //落とす
    m_touch_flg02 = false;

    return com;
  }

  //-------------------------------
  //-------------------------------
  //配下のオーバーライド

  //詳細ボタンタッチ2
  protected void TouchDetail02()
  {
    m_touch_detail_flg02 = true;
  }

  //枠タッチ2
  protected void TouchWaku02()
  {
    m_touch_flg02 = true;
  }
}
