using UnityEngine;

namespace prironor.ui {
	/// <summary>
	/// Shows one of a list of sprites on a SpriteRenderer, chosen by index (digits, note types,
	/// AE index animation).
	/// </summary>
	public class BelvevexUISpriteAnimator : MonoBehaviour {
		[SerializeField]
		protected SpriteRenderer		m_spriteRenderer;
		[SerializeField]
		protected Sprite[]				m_sprites;

		protected int					m_spriteIndex	= -1;
		protected bool					m_initialized	= false;

		public void Init() {
			if( m_initialized )	return;

			if( m_spriteRenderer == null ) {
				m_spriteRenderer	= GetComponent<SpriteRenderer>();
			}
			m_initialized	= true;
		}

		/// <summary>
		/// idx must lie inside the sprite list.
		/// </summary>
		public void SetSpriteIndex(int idx) {
			Init();
			m_spriteIndex				= idx;
			m_spriteRenderer.sprite		= m_sprites[idx];
		}

		public SpriteRenderer GetSpriteRenderer() {
			Init();
			return m_spriteRenderer;
		}

		public void SetColor(Color color) {
			GetSpriteRenderer().color	= color;
		}
	}
}
