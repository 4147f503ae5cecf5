using UnityEngine;

namespace prironor.ui {
	/// <summary>
	/// UI element whose colour is shown by a SpriteRenderer (its own unless one is assigned).
	/// </summary>
	public class BelvevexUISprite : BelvevexUIElementBase {
		[SerializeField]
		protected SpriteRenderer		m_spriteRenderer;

		public override void Init() {
			if( m_initialized )	return;
			base.Init();

			if( m_spriteRenderer == null ) {
				m_spriteRenderer	= GetComponent<SpriteRenderer>();
			}
			SetColor(m_color);
		}

		public override void SetColor(Color color) {
			base.SetColor(color);
			if( m_spriteRenderer != null ) {
				m_spriteRenderer.color	= color;
			}
		}
	}
}
