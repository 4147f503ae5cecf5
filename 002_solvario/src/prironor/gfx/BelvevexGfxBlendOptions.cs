/*
 * Serializable value type holding a color blend mode and flags for which of the R, G, B and A
 * channels take part; the properties are read-only views of its public fields.
 */
using UnityEngine;

namespace prironor.gfx {
	[System.Serializable]
	public struct BelvevexGfxBlendOptions {
		[SerializeField]
		public eColorBlendMode	m_blendMode;
		
		[SerializeField]
		public bool				m_blendR;
		[SerializeField]
		public bool				m_blendG;
		[SerializeField]
		public bool				m_blendB;
		[SerializeField]
		public bool				m_blendA;

		public eColorBlendMode	BlendMode
		{
			get { return m_blendMode; }
		}
		public bool				BlendR
		{
			get { return m_blendR; }
		}
		public bool				BlendG
		{
			get { return m_blendG; }
		}
		public bool				BlendB
		{
			get { return m_blendB; }
		}
		public bool				BlendA
		{
			get { return m_blendA; }
		}
	};
}
