/*
 * Keeps the state of one card slot on the gift screen. ChangeCard stores the card id, the avatar
 * and syogo flags, a data index and scale options. ChangeCardSprite then uses those flags to show
 * the sprite on one of two renderers. TouchCard latches a touch and GetTouchCard reports it once.
 */
using UnityEngine;

public class PelsanexEventGiftCardObject : MonoBehaviour
{
  public prironor.ui.BelvevexUIButtonAdvanced m_btn;
  public CguiBtnBase m_btn_gui;

  public SpriteRenderer m_sprite;
  public SpriteRenderer m_sprite_syogo;

  public Transform m_touch_area_trans;

  private int m_card_id;
  private bool m_aveter;
  private bool m_touchBtn;

  private bool m_hot_reward;
  private bool m_scale_change;

  private bool m_syogo;

  private int m_data_idx;

  //初期化
  public void Init()
  {
    // Clears only the touch latch; the card fields keep their values until ChangeCard.
    m_touchBtn = false;
  }

  //計算
  public void Calc()
  {
    m_btn.CalcPlane();
  }

  //カードの変更
  public void ChangeCard(int cardId, bool ava, bool syogo, int idx = 0, bool scaleChange = false, bool hot = true)
  {
    // Only stores values; nothing on screen changes until ChangeCardSprite runs, so call this
    // first.
    m_card_id = cardId;
    m_aveter = ava;
    m_data_idx = idx;
    m_scale_change = scaleChange;
    m_hot_reward = hot;
    m_syogo = syogo;
  }

  //アバター報酬かカード報酬で、顔絵のスケール準備
  public void ChangeScale()
  {
    // Both branches set the card to 2.5, 2.5, 1 and the touch area to 1, 1, 1; with scaleChange
    // false nothing changes.
    if (m_scale_change == true)
    {
      //アバターの場合
      if (m_aveter == true)
      {
        this.transform.localScale = new Vector3(2.5f, 2.5f, 1.0f);
        m_touch_area_trans.localScale = new Vector3(1.0f, 1.0f, 1.0f);
      }
      //アバターじゃない場合
      else
      {
        this.transform.localScale = new Vector3(2.5f, 2.5f, 1.0f);
        m_touch_area_trans.localScale = new Vector3(1.0f, 1.0f, 1.0f);
      }
    }
  }

  //スケールセット
  public void SetScale(Vector3 scl)
  {
    this.transform.localScale = scl;
  }

  //スケールセット
  public void SetTouchScale(Vector3 scl)
  {
    m_touch_area_trans.localScale = scl;
  }

  //カードスプライトの変更
  public void ChangeCardSprite(Sprite sp)
  {
    // Both renderers are hidden first so the visible one always matches m_syogo, even when a slot
    // is reused.
    m_sprite_syogo.GetComponent<Renderer>().enabled = false;
    m_sprite.GetComponent<Renderer>().enabled = false;

    if (m_syogo == false)
    {
      m_sprite.GetComponent<Renderer>().enabled = true;

      m_sprite.sprite = sp;

      // Scaling applies only to non-syogo cards with hot set, which is the default, and inside
      // ChangeScale only when scaleChange was set.
      if (m_hot_reward == true)
      {
        ChangeScale();
      }
    }
    else
    {
      m_sprite_syogo.GetComponent<Renderer>().enabled = true;
      m_sprite_syogo.sprite = sp;
    }
  }

  //カードidの取得
  public int GetCardId()
  {
    return m_card_id;
  }

  //アバター報酬かどうか
  public bool IsCardAvatar()
  {
    return m_aveter;
  }

  //データ番号の取得
  public int GetDataIdx()
  {
    return m_data_idx;
  }

  //称号かどうか
  public bool IsSyogo()
  {
    return m_syogo;
  }

  //タッチカード
  public bool GetTouchCard()
  {
    // Read-and-clear: a touch is reported once, then false until TouchCard runs again.
    bool com = m_touchBtn;

    m_touchBtn = false;

    return com;
  }

  public void TouchCard()
  {
    m_touchBtn = true;
  }
}
