// Stand-in for the Unity engine: rendering (renderers, materials, textures, sprites, meshes, cameras) as plain state; nothing is drawn.
using System;
using System.Collections.Generic;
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

		public bool isEmpty { get { return m_values.Count == 0; } }
		public void Clear() { m_values.Clear(); }
		public void SetFloat(string name, float value) { m_values[name] = value; }
		public void SetFloat(int nameID, float value) { SetFloat(Shader.PropertyName(nameID), value); }
		public void SetColor(string name, Color value) { m_values[name] = value; }
		public void SetColor(int nameID, Color value) { SetColor(Shader.PropertyName(nameID), value); }
		public void SetVector(string name, Vector4 value) { m_values[name] = value; }
		public void SetVector(int nameID, Vector4 value) { SetVector(Shader.PropertyName(nameID), value); }
		public void SetTexture(string name, Texture value) { m_values[name] = value; }
		public void SetTexture(int nameID, Texture value) { SetTexture(Shader.PropertyName(nameID), value); }
		public void AddTexture(string name, Texture value) { SetTexture(name, value); }
		public void AddTexture(int nameID, Texture value) { SetTexture(nameID, value); }
		public float GetFloat(string name) { return Get(name, 0f); }
		public Color GetColor(string name) { return Get(name, Color.clear); }
		public Vector4 GetVector(string name) { return Get(name, new Vector4()); }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
	}

	public class Material : Object
	{
		MaterialPropertyBlock m_props = new MaterialPropertyBlock();
		Material() { shader = Shader.Find("Standard"); }
		public Material(Shader shader) { this.shader = shader; name = ""; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name; renderQueue = source.renderQueue;
			m_props.m_values = new Dictionary<string, object>(source.m_props.m_values);
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = -1;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public bool HasProperty(string name) { return m_props.m_values.ContainsKey(name); }
		public bool HasProperty(int nameID) { return HasProperty(Shader.PropertyName(nameID)); }
		public void SetFloat(string name, float value) { m_props.SetFloat(name, value); }
		public void SetFloat(int nameID, float value) { m_props.SetFloat(nameID, value); }
		public void SetInt(string name, int value) { m_props.SetFloat(name, value); }
		public void SetColor(string name, Color value) { m_props.SetColor(name, value); }
		public void SetColor(int nameID, Color value) { m_props.SetColor(nameID, value); }
		public void SetVector(string name, Vector4 value) { m_props.SetVector(name, value); }
		public void SetVector(int nameID, Vector4 value) { m_props.SetVector(nameID, value); }
		public void SetTexture(string name, Texture value) { m_props.SetTexture(name, value); }
		public void SetTexture(int nameID, Texture value) { m_props.SetTexture(nameID, value); }
		public void SetTextureOffset(string name, Vector2 value) { m_props.m_values[name + "_ST.offset"] = value; }
		public void SetTextureScale(string name, Vector2 value) { m_props.m_values[name + "_ST.scale"] = value; }
		public float GetFloat(string name) { return m_props.GetFloat(name); }
		public int GetInt(string name) { return (int)m_props.GetFloat(name); }
		public Color GetColor(string name) { return m_props.Get(name, Color.white); }
		public Vector4 GetVector(string name) { return m_props.GetVector(name); }
		public Texture GetTexture(string name) { return m_props.GetTexture(name); }
		public Vector2 GetTextureOffset(string name) { return m_props.Get(name + "_ST.offset", Vector2.zero); }
		public Vector2 GetTextureScale(string name) { return m_props.Get(name + "_ST.scale", Vector2.one); }
		public void CopyPropertiesFromMaterial(Material mat) { m_props.m_values = new Dictionary<string, object>(mat.m_props.m_values); }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public class Texture : Object
	{
		protected int m_width, m_height;
		internal IntPtr m_native;
		protected Texture() { }
		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
		public IntPtr GetNativeTexturePtr() { return m_native; }
		public int GetNativeTextureID() { return (int)m_native; }
	}

	public class Texture2D : Texture
	{
		Color32[] m_pixels;
		Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_width = width; m_height = height; this.format = format; mipmapCount = mipmap ? 2 : 1;
		}
		public TextureFormat format { get; private set; }
		public int mipmapCount { get; private set; }

		/// <summary>A texture made by a native plugin: it keeps the size and the native handle.</summary>
		public static Texture2D CreateExternalTexture(int width, int height, TextureFormat format, bool mipmap, bool linear, IntPtr nativeTex)
		{
			return new Texture2D(width, height, format, mipmap) { m_native = nativeTex };
		}
		public void UpdateExternalTexture(IntPtr nativeTex) { m_native = nativeTex; }

		Color32[] Pixels { get { if (m_pixels == null || m_pixels.Length != m_width * m_height) m_pixels = new Color32[Math.Max(0, m_width * m_height)]; return m_pixels; } }
		public Color GetPixel(int x, int y)
		{
			x = Math.Max(0, Math.Min(x, m_width - 1)); y = Math.Max(0, Math.Min(y, m_height - 1));
			return m_width > 0 && m_height > 0 ? (Color)Pixels[y * m_width + x] : Color.clear;
		}
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < m_width && y < m_height) Pixels[y * m_width + x] = color; }
		public Color32[] GetPixels32() { return (Color32[])Pixels.Clone(); }
		public void SetPixels32(Color32[] colors) { if (colors != null) Array.Copy(colors, Pixels, Math.Min(colors.Length, Pixels.Length)); }
		public Color[] GetPixels() { return Array.ConvertAll(Pixels, c => (Color)c); }
		public void SetPixels(Color[] colors) { if (colors != null) SetPixels32(Array.ConvertAll(colors, c => (Color32)c)); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public bool Resize(int width, int height) { m_width = width; m_height = height; return true; }
		public void ReadPixels(Rect source, int destX, int destY) { }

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
		public bool IsCreated() { return m_created; }
		bool m_created;
		public bool Create() { m_created = true; return true; }
		public void Release() { m_created = false; }
	}

	public class Sprite : Object
	{
		Sprite() { }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = Vector2.Scale(pivot, rect.size), pixelsPerUnit = pixelsPerUnit };
		}
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }
		/// <summary>In pixels from the rect's bottom-left corner, as Unity gives it.</summary>
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
	}

	public class Mesh : Object
	{
		public Mesh() { }
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get { return Array.ConvertAll(colors, c => (Color32)c); } set { colors = Array.ConvertAll(value, c => (Color)c); } }
		public int[] triangles { get; set; } = new int[0];
		public int vertexCount { get { return vertices.Length; } }
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
		public void MarkDynamic() { }
		internal Mesh Copy()
		{
			return new Mesh { name = name, vertices = (Vector3[])vertices.Clone(), normals = (Vector3[])normals.Clone(), uv = (Vector2[])uv.Clone(),
				uv2 = (Vector2[])uv2.Clone(), colors = (Color[])colors.Clone(), triangles = (int[])triangles.Clone() };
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
		MaterialPropertyBlock m_block;
		public bool enabled { get; set; } = true;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public bool receiveShadows { get; set; } = true;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set { if (m_materials.Length == 0) sharedMaterials = new[] { value }; else { m_materials[0] = value; m_instanced[0] = false; } }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = (Material[])value.Clone(); m_instanced = new bool[m_materials.Length]; }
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

		public void SetPropertyBlock(MaterialPropertyBlock properties) { m_block = properties == null ? null : new MaterialPropertyBlock { m_values = new Dictionary<string, object>(properties.m_values) }; }
		public void GetPropertyBlock(MaterialPropertyBlock dest)
		{
			dest.m_values = m_block == null ? new Dictionary<string, object>() : new Dictionary<string, object>(m_block.m_values);
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform rootBone { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
	}

	public sealed class SpriteRenderer : Renderer
	{
		static readonly Shader s_spriteShader = Shader.Find("Sprites/Default");
		static Material s_spriteMaterial;
		public SpriteRenderer() { sharedMaterial = s_spriteMaterial ?? (s_spriteMaterial = new Material(s_spriteShader) { name = "Sprites-Default" }); }
		internal override Shader DefaultShader { get { return s_spriteShader; } }
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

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
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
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
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }
		public float aspect
		{
			get { Rect r = pixelRect; return m_aspect > 0f ? m_aspect : r.height > 0f ? r.width / r.height : 1f; }
			set { m_aspect = value; }
		}
		public void ResetAspect() { m_aspect = -1f; }
		public void Render() { }

		// camera space: x right, y up, z the distance ahead of the camera
		Vector3 ViewportToLocal(Vector3 v)
		{
			float half = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
			return new Vector3((v.x * 2f - 1f) * half * aspect, (v.y * 2f - 1f) * half, v.z);
		}
		Vector3 LocalToWorld(Vector3 p) { return transform.position + transform.rotation * p; }

		public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ViewportToWorldPoint(Vector3 v) { return LocalToWorld(ViewportToLocal(v)); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float half = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z;
			return new Vector3(p.x / (half * aspect) * 0.5f + 0.5f, p.y / half * 0.5f + 0.5f, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
		/// <summary>From the near clip plane: along forward for an orthographic camera, away from the eye for a perspective one.</summary>
		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
	}

	public sealed class ParticleSystem : Component
	{
		bool m_playing;
		public bool isPlaying { get { return m_playing; } }
		public bool isStopped { get { return !m_playing; } }
		public bool loop { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public float playbackSpeed { get; set; } = 1f;
		public int particleCount { get { return 0; } }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { m_playing = true; if (withChildren) foreach (ParticleSystem p in Children()) p.m_playing = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { m_playing = false; if (withChildren) foreach (ParticleSystem p in Children()) p.m_playing = false; }
		public void Pause() { m_playing = false; }
		public void Clear() { }
		public void Emit(int count) { }
		ParticleSystem[] Children() { return GetComponentsInChildren<ParticleSystem>(true); }
	}

	/// <summary>Editor drawing aids: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Ray r) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
