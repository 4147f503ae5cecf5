using UnityEngine;

namespace prironor.ui {
  /// <summary>
  /// Quad whose texture repeats along it: SetWidth stretches the mesh and the texture tiles
  /// instead of stretching; SetTilingX/Y show only that fraction of the quad (gauges, hold notes,
  /// growing backgrounds). The anchors say which edge stays fixed.
  /// </summary>
  [RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
  public class BelvevexQuadRepeater : BelvevexUIElementBase {
    public enum eAnchor {
      CENTER,
      LEFT,
      RIGHT,
      TOP,
      BOTTOM,
      BOTTOM_LEFT,
      BOTTOM_RIGHT,
    }

    /// <summary>
    /// Size of the whole quad at tiling 1 in local units.
    /// </summary>
    [SerializeField]
    protected Vector2   m_size = new Vector2(100f, 100f);
    /// <summary>
    /// Local size of one texture repeat; zero on an axis maps the texture once over the quad.
    /// </summary>
    [SerializeField]
    protected Vector2   m_tileSize;
    [SerializeField]
    protected Vector2   m_tiling = Vector2.one;
    [SerializeField]
    protected eAnchor   m_anchorMesh;
    [SerializeField]
    protected eAnchor   m_anchorTexture;
    [SerializeField]
    protected bool      m_invertHorizontal;

    protected Mesh      m_mesh;
    protected Vector3[] m_vertices = new Vector3[4];
    protected Vector2[] m_uvs = new Vector2[4];
    protected Color[]   m_colors = new Color[4];
    protected int[]     m_triangles = new int[] { 0, 1, 2, 0, 2, 3 };

    public eAnchor AnchorMesh {
      get { return m_anchorMesh; }
      set { m_anchorMesh = value; UpdateMesh(); }
    }

    public eAnchor AnchorTexture {
      get { return m_anchorTexture; }
      set { m_anchorTexture = value; UpdateMesh(); }
    }

    /// <summary>
    /// Mirrors the texture left to right.
    /// </summary>
    public bool InvertHorizontal {
      get { return m_invertHorizontal; }
      set { m_invertHorizontal = value; UpdateMesh(); }
    }

    public override void Init() {
      if (m_initialized) return;
      base.Init();

      MeshFilter filter = GetComponent<MeshFilter>();
      if (filter != null) {
        m_mesh = filter.mesh;
      }
      UpdateMesh();
    }

    public void SetTilingX(float tiling) {
      m_tiling.x = tiling;
      UpdateMesh();
    }

    public void SetTilingY(float tiling) {
      m_tiling.y = tiling;
      UpdateMesh();
    }

    public void SetWidth(float width) {
      m_size.x = width;
      UpdateMesh();
    }

    public override void SetColor(Color color) {
      base.SetColor(color);
      UpdateMesh();
    }

    public void SetTexture(Texture2D texture) {
      MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
      if (meshRenderer != null) {
        meshRenderer.material.mainTexture = texture;
      }
    }

    /// <summary>
    /// Corners go bottom-left, top-left, top-right, bottom-right as in BelvevexUIMesh.
    /// </summary>
    protected void UpdateMesh() {
      if (!m_initialized) {
        Init();
        return;
      }

      float w = m_size.x * m_tiling.x;
      float h = m_size.y * m_tiling.y;

      // mesh: the anchored edge stays at the origin
      float x0 = -w * 0.5f;
      float y0 = -h * 0.5f;
      if (IsLeft(m_anchorMesh)) { x0 = 0f; }
      else if (IsRight(m_anchorMesh)) { x0 = -w; }
      if (IsBottom(m_anchorMesh)) { y0 = 0f; }
      else if (m_anchorMesh == eAnchor.TOP) { y0 = -h; }

      // texture: repeats over the shown part, counted from the anchored edge
      float u = (m_tileSize.x > 0f) ? w / m_tileSize.x : m_tiling.x;
      float v = (m_tileSize.y > 0f) ? h / m_tileSize.y : m_tiling.y;
      float u0 = 0.5f - u * 0.5f;
      float v0 = 0.5f - v * 0.5f;
      if (IsLeft(m_anchorTexture)) { u0 = 0f; }
      else if (IsRight(m_anchorTexture)) { u0 = 1f - u; }
      if (IsBottom(m_anchorTexture)) { v0 = 0f; }
      else if (m_anchorTexture == eAnchor.TOP) { v0 = 1f - v; }
      float uL = u0;
      float uR = u0 + u;
      if (m_invertHorizontal) {
        uL = u0 + u;
        uR = u0;
      }

      m_vertices[0] = new Vector3(x0, y0, 0f);
      m_vertices[1] = new Vector3(x0, y0 + h, 0f);
      m_vertices[2] = new Vector3(x0 + w, y0 + h, 0f);
      m_vertices[3] = new Vector3(x0 + w, y0, 0f);

      m_uvs[0] = new Vector2(uL, v0);
      m_uvs[1] = new Vector2(uL, v0 + v);
      m_uvs[2] = new Vector2(uR, v0 + v);
      m_uvs[3] = new Vector2(uR, v0);

      for (int i = 0; i < 4; ++i) {
        m_colors[i] = m_color;
      }

      if (m_mesh == null) return;
      m_mesh.vertices = m_vertices;
      m_mesh.uv = m_uvs;
      m_mesh.colors = m_colors;
      m_mesh.triangles = m_triangles;
      m_mesh.RecalculateBounds();
    }

    protected static bool IsLeft(eAnchor anchor) {
      return anchor == eAnchor.LEFT || anchor == eAnchor.BOTTOM_LEFT;
    }

    protected static bool IsRight(eAnchor anchor) {
      return anchor == eAnchor.RIGHT || anchor == eAnchor.BOTTOM_RIGHT;
    }

    protected static bool IsBottom(eAnchor anchor) {
      return anchor == eAnchor.BOTTOM || anchor == eAnchor.BOTTOM_LEFT || anchor == eAnchor.BOTTOM_RIGHT;
    }
  } // BelvevexQuadRepeater
} // namespace prironor.ui
