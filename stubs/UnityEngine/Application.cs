// Stand-in for the Unity engine: Application (the editor's play mode on a desktop), Resources and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		/// <summary>
		/// The platform is fixed at WindowsEditor here, whatever the host runs on; Unity reports
		/// the platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
		public static bool isEditor { get { return true; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return false; } }
		/// <summary>The folder for saved data and PlayerPrefs; the host may set it.</summary>
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-persistent");
		public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }
		public static string dataPath { get { return Resources.RootPath; } }
		public static string streamingAssetsPath { get { return Path.Combine(Resources.RootPath, "StreamingAssets"); } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static string unityVersion { get { return "5.3.5f1"; } }
		public static string version { get { return "1.0"; } }
		public static string bundleIdentifier { get { return "com.example.game"; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static string loadedLevelName { get { return Engine.CurrentScene; } }
		public static int loadedLevel { get { return Engine.CurrentSceneIndex; } }
		public static void LoadLevel(string name) { Engine.RequestScene(name); }
		public static void LoadLevel(int index) { Engine.RequestScene(Engine.SceneName(index)); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestScene(name); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestScene(Engine.SceneName(index)); }
		/// <summary>
		/// OpenURL only logs the address here; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		// no Unity Pro licence here
		public static bool HasProLicense() { return false; }
		/// <summary>
		/// Nothing is captured in this stub; Unity writes the screen to the named PNG file.
		/// </summary>
		public static void CaptureScreenshot(string filename) { }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset() : this(new byte[0]) { }
		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }
		public TextAsset(byte[] bytes) { m_bytes = bytes; }
		public byte[] bytes { get { return m_bytes; } }
		public string text
		{
			get
			{
				int bom = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, bom, m_bytes.Length - bom);
			}
		}
		public override string ToString() { return text; }
	}

	public sealed class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	// Resources.Load reads the data files under the project's Resources/ folder as TextAssets and the prefabs the
	// host registers by path; art that the project does not ship is a blank placeholder of the asked type.
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>();
		static readonly string[] s_extensions = { "", ".txt", ".json", ".csv", ".bytes", ".xml", ".html", ".htm", ".yaml", ".tsv" };
		static string s_root;

		public static string RootPath
		{
			get { return s_root ?? (s_root = FindRoot()); }
			set { s_root = value; }
		}
		static string FindRoot()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) return Path.Combine(d.FullName, "Resources");
			return Path.Combine(Directory.GetCurrentDirectory(), "Resources");
		}

		/// <summary>Registers a prefab (see Engine.CreatePrefab) or any asset under a Resources path.</summary>
		public static void Register(string path, Object asset) { s_registered[path] = asset; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			if (s_registered.TryGetValue(path, out o) && o && systemTypeInstance.IsInstanceOfType(o)) return o;
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (string ext in s_extensions)
				{
					string f = Path.Combine(RootPath, path + ext);
					if (File.Exists(f)) return new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) };
				}
			}
			// A missing asset of an art type gives a blank new object named after the path here,
			// where Unity's Resources.Load returns null.
			if (IsArt(systemTypeInstance))
			{
				var art = (Object)Activator.CreateInstance(systemTypeInstance, true);
				art.name = Path.GetFileName(path);
				return art;
			}
			return null;
		}
		static bool IsArt(Type t)
		{
			return typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Object) && t != typeof(TextAsset)
				&& !typeof(GameObject).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t);
		}
		public static T[] LoadAll<T>(string path) where T : Object
		{
			// Only registered assets whose path starts with the given text are found here, and
			// files under Resources/ are not read; Unity loads every asset in that folder.
			return s_registered.Where(kv => kv.Key.StartsWith(path) && kv.Value is T).Select(kv => (T)kv.Value).ToArray();
		}
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			var r = new ResourceRequest { asset = Load(path, type) };
			r.Done();
			return r;
		}
		public static AsyncOperation UnloadUnusedAssets() { return AsyncOperation.Completed(); }
		public static void UnloadAsset(Object assetToUnload) { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	// only a `using` line names this namespace; a namespace exists in an assembly through a type
	public interface ILocalUser { }
}
