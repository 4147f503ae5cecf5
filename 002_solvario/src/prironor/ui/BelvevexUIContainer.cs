/*
 * Blends the container's colour into each child element according to the blend mode and a
 * per-channel mask. It remembers each child's unblended base colour, so repeated calls do not
 * compound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using prironor.gfx;
using System.Linq;

namespace prironor.ui {
  /// <summary>
  /// Groups a number of BelvevexUIElements, passes color changes on to them.
  /// </summary>
  public class BelvevexUIContainer : BelvevexUIElementBase {
    [SerializeField]
    protected List<BelvevexUIElementBase> m_elements;
    [SerializeField]
    protected BelvevexGfxBlendOptions m_blendOptions;
    // Per child: its colour before blending, and the colour this container last gave it.
    private readonly Dictionary<BelvevexUIElementBase, Color> m_baseColors = new Dictionary<BelvevexUIElementBase, Color>();
    private readonly Dictionary<BelvevexUIElementBase, Color> m_setColors = new Dictionary<BelvevexUIElementBase, Color>();

    public override void Init() {
      base.Init();
    }

    public override void SetColor(Color color) {
      base.SetColor(color);
      for (int i = 0; i < m_elements.Count; ++i) {
        Color colorDestination = color;
        Color colorSource = m_elements[i].Color;
        Color colorSet;
        // A child recoloured elsewhere since the last blend takes that colour as its new base.
        if (m_setColors.TryGetValue(m_elements[i], out colorSet) && colorSet == colorSource) {
          colorSource = m_baseColors[m_elements[i]];
        } else {
          m_baseColors[m_elements[i]] = colorSource;
        }
        // Blend modes other than the three below use the container colour unchanged.
        Color colorBlended = color;
        Color colorChild = colorSource;
        if (m_blendOptions.BlendMode == eColorBlendMode.Override) {
          colorBlended = colorDestination;
        }
        else if (m_blendOptions.BlendMode == eColorBlendMode.Additive) {
          colorBlended = colorSource + colorDestination;
        }
        else if (m_blendOptions.BlendMode == eColorBlendMode.Multiply) {
          colorBlended = colorSource * colorDestination;
        }

        // Only masked channels take the blended value; the others keep the base colour.
        if (m_blendOptions.BlendR) { colorChild.r = colorBlended.r; }
        if (m_blendOptions.BlendG) { colorChild.g = colorBlended.g; }
        if (m_blendOptions.BlendB) { colorChild.b = colorBlended.b; }
        if (m_blendOptions.BlendA) { colorChild.a = colorBlended.a; }

        m_elements[i].SetColor(colorChild);
        // Stores the colour the child reports after SetColor, the value the next call compares
        // against.
        m_setColors[m_elements[i]] = m_elements[i].Color;
      }
    }

    public void AddElement(BelvevexUIElementBase element) {
      // Adding an element that is already present does nothing.
      if (!m_elements.Contains(element)) {
        m_elements.Add(element);
      }
    }
  }
}
