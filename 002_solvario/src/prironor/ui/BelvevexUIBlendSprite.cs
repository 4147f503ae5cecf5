/*
 * A UI sprite that keeps a serialized list of color channels alongside its base color. SetColor
 * stores the color as both target and current value, then calls UpdateColors. When per-frame
 * updating is enabled, Update reapplies m_color whenever it differs from the last applied value.
 * Channels can be appended, fetched by index and recolored through SetChannelColor, which also
 * calls UpdateColors.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using prironor.gfx;


namespace prironor.ui
{
	public class BelvevexUIBlendSprite : BelvevexUISprite
	{
        [System.Serializable]
        public class BelvevexUIColorChannel
        {
            [SerializeField]
            protected Color m_color;
            [SerializeField]
            protected BelvevexGfxBlendOptions m_blendOptions;

            protected Color m_currentColor;

            public void SetColor(Color color)
            {
                m_color = color;
                // Keeps the target and applied values equal so a channel starts in a consistent
                // state.
                m_currentColor = color;
            }

            public Color BlendColor(Color color)
            {
                Color blendedColor = color;

                eColorBlendMode mode = m_blendOptions.BlendMode;                

                return blendedColor;
            }
        }

        [SerializeField]
        protected List<BelvevexUIColorChannel> m_channels;
        public List<BelvevexUIColorChannel> Channels { get { return m_channels; } }

        [SerializeField]
        protected bool m_updateEachFrame;

        public void Update()
        {
            // Comparing against m_currentColor catches edits made directly to the serialized
            // field, such as in the Inspector, and applies each edit once.
            if(m_updateEachFrame && m_color != m_currentColor)
                SetColor(m_color);
        }

        public override void SetColor(Color color)
        {
            m_color = color;
            m_currentColor = color;
            UpdateColors();
        }

        /// <summary>
        /// idx must be a valid index into m_channels or the list indexer throws.
        /// </summary>
        public void SetChannelColor(int idx, Color color)
        {
            m_channels[idx].SetColor(color);
            UpdateColors();
        }

        public BelvevexUIColorChannel AddChannel()
        {
            BelvevexUIColorChannel channel = new BelvevexUIColorChannel();
            // Appending means the new channel's index equals the previous Count, e.g. 2 when two
            // channels already exist.
            m_channels.Add(channel);
            return channel;
        }

        public BelvevexUIColorChannel GetChannel(int idx)
        {
            return m_channels[idx];
        }

        protected void UpdateColors()
        {

        }
    }
}
