// Stand-in for the Unity engine: asset bundles. The real bundle format is not read: a bundle's bytes, read as
// UTF-8 text, name its main asset, which is looked up among the assets registered with Resources.Register.
using System;
using System.Text;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		Object m_mainAsset;
		bool m_blank;
		AssetBundle() { }

		/// <summary>
		/// A bundle whose main asset is the one registered under the name that the bytes hold; if none is
		/// registered, a blank prefab of that name.
		/// </summary>
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			string text = binary == null ? "" : Encoding.UTF8.GetString(binary).Trim();
			string asset = text.Length > 0 && text.Length <= 256 && text.IndexOf('\0') < 0 ? text : "";
			Object main = asset.Length > 0 ? Resources.Load(asset) : null;
			if (main != null) return new AssetBundle { name = asset, m_mainAsset = main };
			return new AssetBundle { name = asset, m_mainAsset = Engine.CreatePrefab(asset.Length > 0 ? asset : "AssetBundle", null), m_blank = true };
		}

		public Object mainAsset { get { return m_mainAsset; } }
		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
		public Object LoadAsset(string name, Type type) { return m_mainAsset != null && m_mainAsset.name == name && type.IsInstanceOfType(m_mainAsset) ? m_mainAsset : null; }
		public bool Contains(string name) { return m_mainAsset != null && m_mainAsset.name == name; }
		/// <summary>Frees the bundle; with unloadAllLoadedObjects its blank prefab goes too (a registered asset stays).</summary>
		public void Unload(bool unloadAllLoadedObjects) { if (unloadAllLoadedObjects && m_blank) DestroyImmediate(m_mainAsset); }
	}
}
