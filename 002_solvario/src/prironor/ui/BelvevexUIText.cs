using UnityEngine;

namespace prironor.ui {
	/// <summary>
	/// Text element drawn with a bitmap UIFont: the string, its colour, the character size and the
	/// line spacing (in character heights).
	/// </summary>
	public class BelvevexUIText : BelvevexUIElementBase {
		[SerializeField]
		protected string			m_text			= string.Empty;
		[SerializeField]
		protected UIFont			m_uiFont;
		[SerializeField]
		protected float				m_characterSize	= 1f;
		[SerializeField]
		protected float				m_lineSpacing	= 1f;

		public string Text {
			get { return m_text; }
			set { m_text = value; }
		}

		public UIFont uiFont {
			get { return m_uiFont; }
			set { m_uiFont = value; }
		}

		public float CharacterSize {
			get { return m_characterSize; }
		}

		public float LineSpacing {
			get { return m_lineSpacing; }
		}
	}
}
