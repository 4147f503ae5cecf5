/*
 * Passes a second sprite's texture and transform to the shader of this object's material each
 * frame, so the shader can mask this sprite with that one. Init takes the renderer's material
 * (only in play mode), resolves shader property IDs, caches the mask's transform and both textures
 * and their pixel sizes, and sends the textures, sizes and mode once. If there is no material or
 * no mask sprite, Init clears m_initialized, and Update calls Init again every frame until it
 * succeeds. After that, Update sends the mask's world scale, rotation and offset and this sprite's
 * world scale and rotation each frame. SetMaskSprite and SetMaskTexture swap the mask at runtime.
 */
using UnityEngine;

namespace prironor.ui {
  /// <summary>
  /// UIMasked sprite.
  /// </summary>
  [ExecuteInEditMode]
  public class BelvevexUIMaskedSprite : BelvevexUIElementBase {
    /// <summary>
    /// Per-renderer copy from Renderer.material; every shader value is written here and never to
    /// the shared material.
    /// </summary>
    protected Material m_maskedMaterial;
    protected Renderer m_renderer;

    protected int m_propTexId;
    /// <summary>
    /// This and the following IDs are filled by Init through Shader.PropertyToID, so Update can set
    /// values by integer ID instead of by string.
    /// </summary>
    protected int m_propOffsetId;
    protected int m_propMaskScaleId;
    protected int m_propMaskRotId;
    protected int m_propSpriteScaleId;
    protected int m_propSpriteTexSizeId;
    protected int m_propSpriteRotId;

    /// <summary>
    /// Init and SetMaskSprite read GetComponent&lt;SpriteRenderer&gt;().sprite.texture from this
    /// object, so it must carry a SpriteRenderer with a sprite assigned.
    /// </summary>
    [SerializeField]
    protected GameObject m_maskSprite;

    /// <summary>
    /// Cast to int and sent to the shader as _Mode once, in Init.
    /// </summary>
    [SerializeField]
    protected eMaskMode m_maskMode = eMaskMode.ALPHA;

    /// <summary>
    /// These serialized values are only starting values: once initialized, Update overwrites all
    /// three from the mask transform every frame.
    /// </summary>
    [SerializeField]
    protected Vector3 m_maskScale = Vector3.one;

    [SerializeField]
    protected Vector3 m_maskOffset = Vector3.zero;

    [SerializeField]
    protected Vector3 m_maskRotation = Vector3.zero;

    /// <summary>
    /// Cached in Init and again in SetMaskSprite; Update reads it without checking for null.
    /// </summary>
    protected Transform m_maskTransform;

    protected Texture2D m_maskTex;

    protected Texture2D m_spriteTex;

    /// <summary>
    /// Pixel sizes, sent as _MaskTexSize and _SpriteTexSize.
    /// </summary>
    protected Vector2 m_maskTexSize = Vector2.one;
    protected Vector2 m_spriteTexSize = Vector2.one;
    protected Vector2 m_spriteTexSizeInv = Vector2.one;
    protected Vector2 m_maskTexRatio = Vector2.one;

    [SerializeField]
    protected Vector3 m_spriteScale = Vector3.one;

    #region Properties
    /// <summary>
    /// Before init the value is only stored, and Init reads it later. After init it goes through
    /// SetMaskSprite, which re-caches the transform, texture and size and sends them to the
    /// material.
    /// </summary>
    public GameObject MaskSprite {
      get {
        return m_maskSprite;
      }
      set {
        if (m_initialized) {
          SetMaskSprite(value);
        } else {
          m_maskSprite = value;
        }
      }
    }
    /// <summary>
    /// Setting this from outside does not last while the component is initialized, because the next
    /// Update replaces it with the mask's lossyScale.
    /// </summary>
    public Vector3 MaskScale {
      get {
        return m_maskScale;
      }
      set {
        m_maskScale = value;
      }
    }
    public Vector3 MaskOffset {
      get {
        return m_maskOffset;
      }
      set {
        m_maskOffset = value;
      }
    }
    public Vector3 MaskRotation {
      get {
        return m_maskRotation;
      }
      set {
        m_maskRotation = value;
      }
    }
    /// <summary>
    /// Goes through SetMaskTexture, which ignores the value while no material exists.
    /// </summary>
    public Texture2D MaskTexture {
      get {
        return m_maskTex;
      }
      set {
        SetMaskTexture(value);
      }
    }
    public Texture2D SpriteTexture {
      get {
        return m_spriteTex;
      }
      protected set {
        m_spriteTex = value;
      }
    }
    public Vector3 SpriteScale {
      get {
        return m_spriteScale;
      }
      protected set {
        m_spriteScale = value;
      }
    }
    /// <summary>
    /// Written by Update from this transform's Euler angles and sent as _SpriteRotation.
    /// </summary>
    public Vector3 SpriteRot {
      get;
      set;
    }
    public eMaskMode MaskMode {
      get {
        return m_maskMode;
      }
      set {
        m_maskMode = value;
      }
    }
    #endregion



    #region BelvevexUIElementBase
    /// <summary>
    /// Sends the current transforms as soon as the component is re-enabled, without waiting for the
    /// next Update. Before init it does nothing.
    /// </summary>
    public void OnEnable () {
      if (m_initialized) {
        Update();
      }
    }
    public override void Init() {
      if (m_initialized) {
        return;
      }

      base.Init();

      m_renderer = GetComponent<Renderer>();

      // The material is taken from the renderer only in play mode. Outside play mode
      // m_maskedMaterial keeps whatever it already held, and if that is null Init stops at the
      // check below.
      if (Application.isPlaying && m_renderer != null) {
        m_maskedMaterial = m_renderer.material;
      }

      if (m_maskedMaterial == null) {
        Debug.LogWarning("No renderer/material : " + this.gameObject.name);
        // Clearing the flag set by base.Init makes the next Update call Init again.
        m_initialized = false;
        return;
      }

      m_propOffsetId      = Shader.PropertyToID("_MaskOffset");
      m_propMaskScaleId   = Shader.PropertyToID("_MaskScale");
      m_propMaskRotId     = Shader.PropertyToID("_MaskRotation");
      m_propSpriteScaleId = Shader.PropertyToID("_SpriteScale");
      m_propSpriteTexSizeId = Shader.PropertyToID("_SpriteTexSize");
      m_propSpriteRotId   = Shader.PropertyToID("_SpriteRotation");

      // Texture, mode and sizes are sent only here and in SetMaskSprite; Update sends transform
      // data only.
      if (m_maskSprite != null) {
        m_maskTransform = m_maskSprite.transform;
        m_maskTex = m_maskSprite.GetComponent<SpriteRenderer>().sprite.texture;
        m_spriteTex = GetComponent<SpriteRenderer>().sprite.texture;

        m_spriteTexSize = new Vector2(m_spriteTex.width, m_spriteTex.height);
        m_maskTexSize = new Vector2(m_maskTex.width, m_maskTex.height);

        m_maskedMaterial.SetTexture("_MaskTex", m_maskTex);
        
        m_maskedMaterial.SetInt("_Mode", (int)m_maskMode);

        m_maskedMaterial.SetVector("_MaskTexSize", m_maskTexSize);
        m_maskedMaterial.SetVector("_SpriteTexSize", m_spriteTexSize);
      } else {
        Debug.LogWarning("No mask sprite : " + this.gameObject.name);
        // Same retry as above: Update calls Init on every frame until a mask sprite is present.
        m_initialized = false;
      }
    }
    /// <summary>
    /// A frame that runs Init returns right away, so the first values reach the shader on the
    /// following frame, or earlier through OnEnable.
    /// </summary>
    public void Update () {
      if (!m_initialized) {
        Init();
        return;
      }

      if (m_maskSprite == null) {
        return;
      }

      // mask info
      MaskScale = m_maskTransform.lossyScale;
      // World-space offset from the mask to this sprite. Example: this sprite at (2,1,0) and the
      // mask at (0,1,0) give (2,0,0). Scale uses lossyScale, so parent scaling is included.
      MaskOffset = m_transform.position - m_maskTransform.position;
      MaskRotation = m_maskTransform.eulerAngles;

      // set mask
      m_maskedMaterial.SetVector(m_propMaskScaleId, MaskScale);
      m_maskedMaterial.SetVector(m_propMaskRotId, MaskRotation);
      m_maskedMaterial.SetVector(m_propOffsetId, MaskOffset);

      // sprite info
      SpriteScale = m_transform.lossyScale;
      // This sprite's own world scale and rotation are sent as well, so the shader has both
      // objects' transforms.
      SpriteRot = m_transform.eulerAngles;

      // set sprite
      m_maskedMaterial.SetVector(m_propSpriteScaleId, SpriteScale);
      m_maskedMaterial.SetVector(m_propSpriteRotId, SpriteRot);
    }
    #endregion

    /// <summary>
    /// Changes only the texture: _MaskTexSize and the cached mask transform stay as they were.
    /// </summary>
    public void SetMaskTexture(Texture2D tex) {
      if (m_maskedMaterial == null) return;
      m_maskTex = tex;
      m_maskedMaterial.SetTexture("_MaskTex", m_maskTex);
    }
    /// <summary>
    /// Always stores the reference. The rest runs only when it is non-null and the component is
    /// initialized, because Init already caches these values itself.
    /// </summary>
    public void SetMaskSprite(GameObject sprite) {
      m_maskSprite = sprite;
      if (m_maskSprite == null || !m_initialized) return;

      m_maskTransform = m_maskSprite.transform;
      m_maskTex = m_maskSprite.GetComponent<SpriteRenderer>().sprite.texture;
      m_maskTexSize = new Vector2(m_maskTex.width, m_maskTex.height);

      m_maskedMaterial.SetTexture("_MaskTex", m_maskTex);
      m_maskedMaterial.SetVector("_MaskTexSize", m_maskTexSize);
    }
  } // class
} // namespace
