/*
 * Base view for a note. It caches its transforms on Awake, then Setup chooses sprite frames from
 * the note type and shows or hides the call markers. The width, scale and colour hooks are virtual
 * so hold notes can stretch and recolour extra parts; here most of them do nothing.
 */
using UnityEngine;
using prironor.ui;
namespace solvario {
public class CsyNoteSprite : MonoBehaviour {
	public enum eState {
		NONE,
		PLAYING,
		HIT,
		MISS,
		NUM
	};
	[SerializeField]
	protected BelvevexUISpriteAnimator m_sprite;
	[SerializeField]
	protected BelvevexUISpriteAnimator m_spriteLower;
	[SerializeField]
	protected SpriteRenderer m_spriteCallStart;
	[SerializeField]
	protected SpriteRenderer m_spriteCallEnd;

	[SerializeField]
	protected BelvevexUISpriteAnimator[] m_spriteList;

	protected int m_lane;
	protected CsyNoteType.eGFXType m_type;
	protected Transform m_transform;
	protected Transform m_transformSprite;
	protected bool m_initialized;


	public CsyNoteType.eGFXType Type { get { return m_type; } }

	public Vector3 Position { 
		get { return m_transform.localPosition; }
		set { m_transform.localPosition = value; }
	}
	public Vector3 Scale { 
		get { return m_transform.localScale; }
		set { m_transform.localScale = value; }
	}
	public SpriteRenderer SpriteRenderer {
		get { return m_sprite.GetSpriteRenderer(); }
	}

	public void Awake() {
		Init();
	}
	/// <summary>
	/// Caches the transforms that Position, Scale and the hold subclass's scale and width methods
	/// rely on; Awake calls it.
	/// </summary>
	public virtual void Init() {
		m_transformSprite = m_sprite.transform;
		m_transform = transform;
		m_initialized = true;
	}
	public virtual void Setup(CsyNote note, int lane) {
		m_lane = lane;
		int type = 0;
		m_type = note.NoteType.GFXType;
		type = note.NoteType.SpriteID;

		if(m_sprite) {
			m_sprite.SetSpriteIndex(type);
			// Scale is reset to one so a value left by an earlier SetScaleStart does not carry
			// into this setup.
			m_sprite.transform.localScale = Vector3.one;
		}
		// Every animator in m_spriteList shows the same SpriteID frame as the main sprite.
		for(int i = 0; i < m_spriteList.Length; i++) {
			m_spriteList[i].SetSpriteIndex(note.NoteType.SpriteID);
		}
		if(m_spriteCallStart != null) {
			// The start call marker is shown only when the start note has a non-zero call ID; a
			// missing renderer is skipped.
			if(note.NoteData.CallId != 0) {
				m_spriteCallStart.gameObject.SetActive(true);
			} else {
				m_spriteCallStart.gameObject.SetActive(false);
			}
		}
		if(m_spriteCallEnd != null) {
			// The end call marker appears only for SIMPLE and RANGE notes with a non-zero end call
			// ID.
			if(note.NoteDataEnd.CallId != 0 && ((note.NoteType.SuperType == CsyNoteType.eSuperType.SIMPLE) || (note.NoteType.SuperType == CsyNoteType.eSuperType.RANGE))) {
				m_spriteCallEnd.gameObject.SetActive(true);
			} else {
				m_spriteCallEnd.gameObject.SetActive(false);
			}
		}
	}
	public virtual void SetDelta(float delta) {
	}
	public virtual float GetDelta() {
		return 0;
	}
	public virtual void SetDeltaStart(float delta) {
	}
	public virtual void SetScaleStart(float scale) {
		Vector3 vec = new Vector3(scale, scale, 1f);
		if(m_sprite != null) {
			m_sprite.transform.localScale = vec;
		}
	}
	public virtual void SetScaleEnd(float scale) {
	}
	public virtual void SetScaleVert(float scale) {
	}
	public virtual void SetColor(Color color) {
		// Upper is set first, then lower; subclasses that override either one also colour their
		// own parts.
		SetColorUpper(color);
		SetColorLower(color);
	}
	public virtual void SetColorUpper(Color color) {
		m_sprite.SetColor(color);
	}
	public virtual void SetColorLower(Color color) {
		m_spriteLower.SetColor(color);
	}
}
}
