/*
 * Extends the note sprite with a hold body: quad repeaters stretched between a start sprite and an
 * end sprite. Init caches transforms and resets both sprite indices. Setup picks the tile texture,
 * the start and end frames, and left or right anchoring by lane. SetDelta then widens the
 * repeaters and moves the start sprite to the far end. The lane stored by Setup decides the sign
 * of that move, so Setup must run before SetDelta. Upper and lower colours go to the first and
 * second repeater.
 */
using UnityEngine;
using prironor.ui;
using solvario;
namespace solvario {
public class CsyNoteHoldSprite : CsyNoteSprite {
	[SerializeField]
	protected BelvevexUISpriteAnimator m_spriteIn;
	[SerializeField]
	protected BelvevexUISpriteAnimator m_spriteOut;
	[SerializeField]
	protected Texture2D[] m_tileTextures;
	[SerializeField]
	protected BelvevexQuadRepeater[] m_quadRepeater;
	protected Vector3 m_posSpriteIn = Vector3.zero;
	protected float m_delta;
	protected Transform m_transSpriteOut;
	public override void Init() {
		// base.Init must run first because it fills m_transformSprite, and the start sprite's
		// position is read from it.
		base.Init();
		m_transSpriteOut = m_spriteOut.transform;
		m_posSpriteIn = m_transformSprite.localPosition;
		for(int i = 0; i < m_quadRepeater.Length; i++) {
			m_quadRepeater[i].Init();
		}
		// When no separate start animator is assigned, the main sprite serves as the start sprite.
		if(m_spriteIn == null) {
			m_spriteIn = m_sprite;
		}
		// The object ends Init inactive, with both sprites at index 0.
		gameObject.SetActive(true);
		m_sprite.SetSpriteIndex(0);
		m_spriteOut.SetSpriteIndex(0);
		gameObject.SetActive(false);
	}
	public override void Setup(CsyNote note, int lane) {
		base.Setup(note, lane);
		CsyNoteType type = note.NoteType;
		int spriteIndexIn = 0;
		int spriteIndexOut = 0;
		int spriteIndexBtm = 0;

		if(type.SuperType == CsyNoteType.eSuperType.ACTION) {
			spriteIndexIn = 0;
			spriteIndexOut = 0;
			spriteIndexBtm = 0;
		} else if(type.SuperType == CsyNoteType.eSuperType.HOLD || type.SuperType == CsyNoteType.eSuperType.RANGE) {
			// Indices are the enum values minus one. For example, an end super type of value 2
			// with SpriteID 1 gives end index 2.
			spriteIndexIn = (int)type.SuperType - 1;
			spriteIndexOut = (int)note.NoteTypeEnd.SuperType-1 + note.NoteTypeEnd.SpriteID;
			spriteIndexBtm = (int)type.GFXType-1;
			// A GFX type beyond the tile list leaves the first repeater's texture unchanged.
			if(spriteIndexBtm < m_tileTextures.Length) {
				m_quadRepeater[0].SetTexture(m_tileTextures[spriteIndexBtm]);
			}
			m_spriteIn.SetSpriteIndex(spriteIndexIn); 
			m_spriteOut.SetSpriteIndex(spriteIndexOut);
		}
		if(lane == 0) {
			if(m_quadRepeater.Length > 0) {
				m_quadRepeater[0].InvertHorizontal = false;
				m_quadRepeater[0].AnchorMesh = BelvevexQuadRepeater.eAnchor.LEFT;
			}
			if(m_quadRepeater.Length > 1) {
				m_quadRepeater[1].InvertHorizontal = false;
				m_quadRepeater[1].AnchorMesh = BelvevexQuadRepeater.eAnchor.LEFT;
			}
			if(m_quadRepeater.Length > 2) {
				m_quadRepeater[2].AnchorMesh = BelvevexQuadRepeater.eAnchor.LEFT;
				m_quadRepeater[2].AnchorTexture = BelvevexQuadRepeater.eAnchor.LEFT;
			}
		} else {
			if(m_quadRepeater.Length > 0) {
				m_quadRepeater[0].InvertHorizontal = true;
				m_quadRepeater[0].AnchorMesh = BelvevexQuadRepeater.eAnchor.RIGHT;
			}
			if(m_quadRepeater.Length > 1) {
				m_quadRepeater[1].InvertHorizontal = true;
				m_quadRepeater[1].AnchorMesh = BelvevexQuadRepeater.eAnchor.RIGHT;
			}
			if(m_quadRepeater.Length > 2) {
				m_quadRepeater[2].AnchorMesh = BelvevexQuadRepeater.eAnchor.RIGHT;
				m_quadRepeater[2].AnchorTexture = BelvevexQuadRepeater.eAnchor.RIGHT;
			}
		}
	}
	public override void SetDelta(float delta) {
		base.SetDelta(delta);
		// m_delta starts at 0, so a first call with 0 does nothing past the base call.
		if(m_delta == delta) return;
		m_delta = delta;
		for(int i = 0; i < m_quadRepeater.Length; i++) {
			m_quadRepeater[i].SetWidth(delta);
		}
		// Lane 0 moves the start sprite to +delta and other lanes to -delta; for example, delta
		// 120 on lane 1 gives x = -120. Only x changes, and y and z keep the values read in Init.
		if(m_lane == 0) {
			m_posSpriteIn.x = delta;
		} else {
			m_posSpriteIn.x = -delta;
		}
		m_transformSprite.localPosition = m_posSpriteIn;
	}
	public override float GetDelta() {
		return m_delta;
	}
	public override void SetScaleStart(float scale) {
		Vector3 vec = new Vector3(scale, scale, 1f);
		m_transformSprite.localScale = vec;
	}
	public override void SetScaleEnd(float scale) {
		Vector3 vec = new Vector3(scale, scale, 1f);
		m_transSpriteOut.localScale = vec;
	}
	public override void SetScaleVert(float scale) {
		m_transform.localScale = new Vector3(1f, scale, 1f);
	}
	public override void SetColorUpper(Color color) {
		base.SetColorUpper(color);
		m_quadRepeater[0].SetColor(color);
	}
	public override void SetColorLower(Color color) {
		base.SetColorLower(color);
		m_quadRepeater[1].SetColor(color);
	}
}
}
