// Stand-in for the Unity engine: rendering (renderers, materials, textures, sprites, meshes, cameras) as plain state; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly List<string> s_properties = new List<string>();
		Shader() { }
		/// <summary>Any name is found: a shader is only its name here.</summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		/// <summary>
		/// IDs here are 0, 1, 2 and so on, in order of first request, and PropertyName maps them
		/// back to names. In Unity they are opaque integers with no such order.
		/// </summary>
		public static int PropertyToID(string name)
		{
			int i = s_properties.IndexOf(name);
			if (i < 0) { s_properties.Add(name); i = s_properties.Count - 1; }
			return i;
		}
		internal static string PropertyName(int id) { return id >= 0 && id < s_properties.Count ? s_properties[id] : "#" + id; }
	}

	// the named properties of a material or a property block
	public class MaterialPropertyBlock
	{
		internal Dictionary<string, object> m_values = new Dictionary<string, object>();
		internal T Get<T>(string name, T fallback) { object v; return m_values.TryGetValue(name, out v) && v is T ? (T)v : fallback; }
		public void AddTexture(string name, Texture value) { m_values[name] = value; }
	}

	public class Material : Object
	{
		MaterialPropertyBlock m_props = new MaterialPropertyBlock();
		Material() { shader = Shader.Find("Standard"); }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; name = source.name; m_props.m_values = new Dictionary<string, object>(source.m_props.m_values); }

		public Shader shader { get; set; }
		public Color color { get { return m_props.Get("_Color", Color.white); } set { m_props.m_values["_Color"] = value; } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetInt(string name, int value) { m_props.m_values[name] = (float)value; }
		public void SetVector(string name, Vector4 value) { m_props.m_values[name] = value; }
		public void SetVector(int nameID, Vector4 value) { SetVector(Shader.PropertyName(nameID), value); }
		public void SetTexture(string name, Texture value) { m_props.m_values[name] = value; }
		public Texture GetTexture(string name) { return m_props.Get<Texture>(name, null); }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }

	public class Texture : Object
	{
		protected int m_width, m_height;
		internal IntPtr m_native;
		protected Texture() { }
		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
		public int GetNativeTextureID() { return (int)m_native; }
	}

	public class Texture2D : Texture
	{
		Color32[] m_pixels;
		Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_width = width; m_height = height; this.format = format;
		}
		public TextureFormat format { get; private set; }

		/// <summary>A texture made by a native plugin: it keeps the size and the native handle.</summary>
		public static Texture2D CreateExternalTexture(int width, int height, TextureFormat format, bool mipmap, bool linear, IntPtr nativeTex)
		{
			return new Texture2D(width, height, format, mipmap) { m_native = nativeTex };
		}

		Color32[] Pixels { get { if (m_pixels == null || m_pixels.Length != m_width * m_height) m_pixels = new Color32[Math.Max(0, m_width * m_height)]; return m_pixels; } }
		public Color32[] GetPixels32() { return (Color32[])Pixels.Clone(); }
		/// <summary>
		/// Here a short array fills only the first pixels and extra entries are dropped. Unity
		/// reports an error when the array length does not match the texture size.
		/// </summary>
		public void SetPixels32(Color32[] colors) { if (colors != null) Array.Copy(colors, Pixels, Math.Min(colors.Length, Pixels.Length)); }
		/// <summary>
		/// This does nothing here because nothing is drawn. In Unity it uploads the changed pixels
		/// to the GPU.
		/// </summary>
		public void Apply() { }
		public bool Resize(int width, int height) { m_width = width; m_height = height; m_pixels = null; return true; }
		/// <summary>Nothing was rendered to read: the pixels stay as they are.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }

		/// <summary>The pixels as a PNG file (8-bit RGBA, rows from the top as PNG has them).</summary>
		public byte[] EncodeToPNG()
		{
			var raw = new System.IO.MemoryStream();
			for (int y = m_height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < m_width; x++) { Color32 c = Pixels[y * m_width + x]; raw.Write(new[] { c.r, c.g, c.b, c.a }, 0, 4); }
			}
			var z = new System.IO.MemoryStream();
			using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			var png = new System.IO.MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			Chunk(png, "IHDR", new byte[] { (byte)(m_width >> 24), (byte)(m_width >> 16), (byte)(m_width >> 8), (byte)m_width,
				(byte)(m_height >> 24), (byte)(m_height >> 16), (byte)(m_height >> 8), (byte)m_height, 8, 6, 0, 0, 0 });
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Chunk(System.IO.Stream s, string type, byte[] data)
		{
			byte[] td = new byte[4 + data.Length];
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, td, 0);
			Array.Copy(data, 0, td, 4, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in td) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
			crc = ~crc;
			s.Write(new[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length }, 0, 4);
			s.Write(td, 0, td.Length);
			s.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc }, 0, 4);
		}

		/// <summary>Takes the size from a PNG or JPEG header; the pixels are not decoded (nothing is drawn).</summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ImageSize(data, out w, out h)) return false;
			m_width = w; m_height = h; m_pixels = null;
			return true;
		}
		static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null) return false;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
				h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
				return true;
			}
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
			for (int i = 2; i + 9 < d.Length; )
			{
				if (d[i] != 0xFF) return false;
				int marker = d[i + 1], len = d[i + 2] << 8 | d[i + 3];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					h = d[i + 5] << 8 | d[i + 6];
					w = d[i + 7] << 8 | d[i + 8];
					return true;
				}
				i += 2 + len;
			}
			return false;
		}
	}

	public class RenderTexture : Texture
	{
		RenderTexture() { }
		public RenderTexture(int width, int height, int depth) { m_width = width; m_height = height; this.depth = depth; }
		public static RenderTexture active { get; set; }
		public int depth { get; set; }
		/// <summary>Made when first rendered into, as in Unity.</summary>
		public bool IsCreated() { return m_created; }
		internal bool m_created;
	}

	public class Sprite : Object
	{
		// a placeholder (Resources.Load) has a blank texture of its own
		Sprite() : this(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f), 100f) { }
		Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			this.texture = texture; this.rect = rect; this.pivot = Vector2.Scale(pivot, rect.size); this.pixelsPerUnit = pixelsPerUnit;
		}
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite(texture, rect, pivot, pixelsPerUnit); }
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		/// <summary>In pixels from the rect's bottom-left corner, as Unity gives it.</summary>
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
	}

	public class Mesh : Object
	{
		public Mesh() { }
		/// <summary>
		/// The getters here return the stored arrays themselves, so writing into a returned array
		/// changes the mesh. Unity's vertices, uv, colors and triangles each return a fresh copy.
		/// </summary>
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get { return Array.ConvertAll(colors, c => (Color32)c); } set { colors = Array.ConvertAll(value, c => (Color)c); } }
		public int[] triangles { get; set; } = new int[0];
		public int vertexCount { get { return vertices.Length; } }
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
		/// <summary>
		/// Both methods are no-ops here because this mesh keeps no bounds or normals. Unity
		/// recomputes them from the vertices.
		/// </summary>
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
		internal Mesh Copy()
		{
			return new Mesh { name = name, vertices = (Vector3[])vertices.Clone(), uv = (Vector2[])uv.Clone(), colors = (Color[])colors.Clone(), triangles = (int[])triangles.Clone() };
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_mesh;
		bool m_instanced;
		public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; m_instanced = false; } }
		/// <summary>As in Unity, this filter's own copy of the shared mesh (a new mesh if there is none).</summary>
		public Mesh mesh
		{
			get
			{
				if (!m_instanced) { m_mesh = m_mesh == null ? new Mesh() : m_mesh.Copy(); m_instanced = true; }
				return m_mesh;
			}
			set { m_mesh = value; m_instanced = true; }
		}
	}

	public class Renderer : Component
	{
		static readonly Shader s_defaultShader = Shader.Find("Standard");
		Material[] m_materials = new Material[0];
		bool[] m_instanced = new bool[0];
		public bool enabled { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public bool castShadows { get { return shadowCastingMode != ShadowCastingMode.Off; } set { shadowCastingMode = value ? ShadowCastingMode.On : ShadowCastingMode.Off; } }

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set { if (m_materials.Length == 0) sharedMaterials = new[] { value }; else { m_materials[0] = value; m_instanced[0] = false; } }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = value != null ? (Material[])value.Clone() : new Material[0]; m_instanced = new bool[m_materials.Length]; }
		}
		/// <summary>As in Unity: this renderer's own copy of its first material, made on first use.</summary>
		public Material material
		{
			get { if (m_materials.Length == 0) sharedMaterials = new Material[1]; return Instance(0); }
			set { if (m_materials.Length == 0) sharedMaterials = new Material[1]; m_materials[0] = value; m_instanced[0] = true; }
		}
		public Material[] materials
		{
			get { for (int i = 0; i < m_materials.Length; i++) Instance(i); return (Material[])m_materials.Clone(); }
			set { sharedMaterials = value; for (int i = 0; i < m_instanced.Length; i++) m_instanced[i] = true; }
		}
		Material Instance(int i)
		{
			if (!m_instanced[i])
			{
				Material shared = m_materials[i];
				m_materials[i] = shared == null ? new Material(DefaultShader) : new Material(shared) { name = shared.name + " (Instance)" };
				m_instanced[i] = true;
			}
			return m_materials[i];
		}
		internal virtual Shader DefaultShader { get { return s_defaultShader; } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public sealed class SpriteRenderer : Renderer
	{
		static readonly Shader s_spriteShader = Shader.Find("Sprites/Default");
		static Material s_spriteMaterial;
		public SpriteRenderer() { sharedMaterial = s_spriteMaterial ?? (s_spriteMaterial = new Material(s_spriteShader) { name = "Sprites-Default" }); }
		internal override Shader DefaultShader { get { return s_spriteShader; } }
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	/// <summary>
	/// A camera's projection, for real: it looks down its transform's forward axis (scale is ignored, as in
	/// Unity), with a vertical orthographicSize or fieldOfView and an aspect from its pixel rect on the Screen.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		float m_aspect = -1f;
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>()) if (c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>(); } }

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float depth { get; set; }
		public RenderTexture targetTexture { get; set; }
		/// <summary>The viewport rect, 0..1 of the screen.</summary>
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}
		public float aspect
		{
			get { Rect r = pixelRect; return m_aspect > 0f ? m_aspect : r.height > 0f ? r.width / r.height : 1f; }
			set { m_aspect = value; }
		}
		/// <summary>Nothing is drawn; the scripts on the camera's object get OnPreRender and OnPostRender, as in Unity.</summary>
		public void Render()
		{
			if (targetTexture != null) targetTexture.m_created = true;
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) if (b.isActiveAndEnabled) Messages.Call(b, "OnPreRender");
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) if (b.isActiveAndEnabled) Messages.Call(b, "OnPostRender");
		}
		/// <summary>For the frame loop: every enabled camera of an active object renders, by depth.</summary>
		internal static void RenderAll() { foreach (Camera c in allCameras.OrderBy(c => c.depth)) c.Render(); }

		// camera space: x right, y up, z the distance ahead of the camera
		Vector3 ViewportToLocal(Vector3 v)
		{
			float half = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
			return new Vector3((v.x * 2f - 1f) * half * aspect, (v.y * 2f - 1f) * half, v.z);
		}
		Vector3 LocalToWorld(Vector3 p) { return transform.position + transform.rotation * p; }

		Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
		Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		Vector3 ViewportToWorldPoint(Vector3 v) { return LocalToWorld(ViewportToLocal(v)); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float half = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z;
			return new Vector3(p.x / (half * aspect) * 0.5f + 0.5f, p.y / half * 0.5f + 0.5f, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
		/// <summary>From the near clip plane: along forward for an orthographic camera, away from the eye for a perspective one.</summary>
		Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
	}

	public sealed class ParticleSystem : Component
	{
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public Color startColor { get; set; } = Color.white;
		/// <summary>
		/// This does nothing here because no particles exist. In Unity it removes the system's live
		/// particles.
		/// </summary>
		public void Clear() { }
	}
}
