/*
 * Shows a decimal value as its truncated integer part through the base number display, plus one
 * digit sprite per fractional place. Trailing sprites are hidden once the remaining fraction is
 * zero and at least m_minDecimalPlaces digits show.
 */
using System;
using UnityEngine;

namespace prironor.ui {
  public class BelvevexUIDecimalNumber : BelvevexUINumber {
    [SerializeField]
    protected BelvevexUISpriteAnimator[] m_uiSpriteDecimal;
    [SerializeField]
    public int m_minDecimalPlaces = 1;

    public void SetDecimal(decimal dec) {
      int i = (int)Math.Truncate(dec);
      SetValue(i);
      // The fraction matches the truncated integer part, e.g. -1.25 shows -1 with fraction 0.25.
      decimal num = Math.Abs(dec - Math.Truncate(dec));
      int j = m_uiSpriteDecimal.Length;

      for (int idx = 0; idx < j; idx++) {
        // Sprite idx shows the (idx+1)-th fractional digit, e.g. fraction 0.25 gives 2 with
        // remainder 0.05, then 5 with remainder 0, so later sprites hide.
        decimal f = (decimal)Mathf.Pow(0.1f, (float)(idx + 1));
        int idxSprite = (int)(num / f) % 10;
        decimal rem = num % f;
        m_uiSpriteDecimal[idx].gameObject.SetActive(true);
        m_uiSpriteDecimal[idx].SetSpriteIndex(idxSprite);
        if (rem == 0 && (idx+1) >= m_minDecimalPlaces) {
          for (int j2 = idx+1; j2 < j; j2++) {
            m_uiSpriteDecimal[j2].gameObject.SetActive(false);
          }
          break;
        }
      }
    }
    public void Update () {
      // Debug-build test: pressing A shows 1.2, built from 12 with scale 1.
      if (Debug.isDebugBuild && Input.GetKeyDown("a")) {
        SetDecimal(new decimal(12, 0, 0, false, (byte)1));
      }
	  }
  }
}
