/*
 * Builds a single quad mesh on the RectTransform's local corners, tinted with m_color, and
 * rewrites its vertices and colors every Update so it follows size and color changes. Init caches
 * the RectTransform and calls InitMesh. InitMesh gets a mesh (a new one outside play mode, the
 * MeshFilter's instance in play mode) and fills four-vertex buffers. UpdateMesh initializes lazily
 * and rebuilds the mesh if it is lost. OnDrawGizmos outlines the rect in green.
 */
using UnityEngine;

namespace prironor.ui {
  [ExecuteInEditMode]
  [RequireComponent(typeof(RectTransform), typeof(MeshRenderer), typeof(MeshFilter))]
  public class BelvevexUIMesh : BelvevexUIElementBase {
    protected const string DEFAULT_MESH_ASSET_PATH = "Assets/Meshes/quad_repeater_mesh.asset";

    /// <summary>
    /// Listed in the same corner order that RectTransform.GetLocalCorners returns: bottom-left,
    /// top-left, top-right, bottom-right.
    /// </summary>
    protected static Vector2[] DEFAULT_UV = new Vector2[] {
        new Vector2(0f, 0f),
        new Vector2(0f, 1f),
        new Vector2(1f, 1f), 
        new Vector2(1f, 0f)
    };

    protected RectTransform m_rectTransform;
    protected Mesh          m_mesh;
    /// <summary>
    /// Buffers allocated once in InitMesh (4 vertices, 4 UVs, 4 colors, 6 indices) and reused by
    /// UpdateMesh without reallocating.
    /// </summary>
    protected Vector3[]     m_vertices;
    protected Vector2[]     m_uvs;
    protected Color[]       m_colors;
    protected int[]         m_triangles;

    [SerializeField]
    protected bool      m_drawRect = true;

    public override void Init() {
      if (m_initialized) return;
      base.Init();

      m_rectTransform = GetComponent<RectTransform>();

      InitMesh();

      Debug.Log("UIMesh Initialized");
    }

    /// <summary>
    /// Calls Init itself so the gizmo can be drawn in the editor before any Update has run.
    /// </summary>
    public void OnDrawGizmos () {
      if (!m_initialized) Init();
      if (m_drawRect) {
        BelvevexGizmos.DefaultColor = Color.green;
        BelvevexGizmos.DrawRectTransform(m_rectTransform);
      }
    }
    public void Update () {
      UpdateMesh();
    }

    /// <summary>
    /// A call that has to initialize returns without updating, and a null mesh is rebuilt the same
    /// way. Otherwise the corners are re-read, so resizing the rect resizes the quad and a changed
    /// m_color shows on the next frame.
    /// </summary>
    public void UpdateMesh() {
      if (!m_initialized) {
        Init();
        return;
      }

      if (m_mesh == null) {
        InitMesh();
        return;
      }
      
      // The arrays are assigned to the mesh again below. RecalculateBounds keeps the bounds in
      // line with the new corners.
      m_rectTransform.GetLocalCorners(m_vertices);

      m_colors[0] = m_color;
      m_colors[1] = m_color;
      m_colors[2] = m_color;
      m_colors[3] = m_color;

      m_mesh.vertices = m_vertices;
      m_mesh.uv = m_uvs;
      m_mesh.colors = m_colors;
      m_mesh.triangles = m_triangles;
      m_mesh.RecalculateBounds();
    }

    /// <summary>
    /// In play mode m_mesh is fetched through MeshFilter.mesh, which gives this renderer its
    /// own instance; outside play mode a new mesh is created and assigned.
    /// </summary>
    protected void InitMesh() {
      if (!Application.isPlaying ) { 
        CreateMesh();
      } else { 
        m_mesh = GetComponent<MeshFilter>().mesh;
        if (m_mesh == null) {
          Debug.Log("No mesh : " + name);
        }
      }
      
      m_vertices          = new Vector3[4];
      m_uvs               = new Vector2[4];
      m_colors            = new Color[4];
      m_triangles         = new int[6];

      m_rectTransform.GetLocalCorners(m_vertices);
      m_uvs[0] = DEFAULT_UV[0];
      m_uvs[1] = DEFAULT_UV[1];
      m_uvs[2] = DEFAULT_UV[2];
      m_uvs[3] = DEFAULT_UV[3];

      m_colors[0] = m_color;
      m_colors[1] = m_color;
      m_colors[2] = m_color;
      m_colors[3] = m_color;

      // The quad is split along the diagonal from corner 0 to corner 2: 0-1-2 and 0-2-3, both
      // clockwise in corner order, which Unity draws as front-facing.
      m_triangles[0] = 0;
      m_triangles[1] = 1;
      m_triangles[2] = 2;

      m_triangles[3] = 0;
      m_triangles[4] = 2;
      m_triangles[5] = 3;

      // Throws if no mesh was obtained above.
      m_mesh.vertices = m_vertices;
      m_mesh.uv = m_uvs;
      m_mesh.colors = m_colors;
      m_mesh.triangles = m_triangles;
      m_mesh.RecalculateBounds();
    }

    /// <summary>
    /// Outside play mode the new mesh goes to sharedMesh; it is named after the GameObject.
    /// </summary>
    protected void CreateMesh() {
      Debug.Log("Creating Mesh");
      m_mesh = new Mesh();
      m_mesh.name = this.name + " mesh";

      if (!Application.isPlaying ) {
        GetComponent<MeshFilter>().sharedMesh = m_mesh;
      } else {
        GetComponent<MeshFilter>().mesh = m_mesh;
      }
    }
  } // BelvevexUIMesh
} // namespace prironor.ui
