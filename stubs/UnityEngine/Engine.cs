// Stand-in for the Unity engine: the frame loop, scenes, coroutines, Invoke and destruction.
// The host registers a builder per scene name and runs frames; Time advances by a fixed step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly HashSet<GameObject> s_known = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> s_destroyLater = new List<KeyValuePair<float, Object>>();
		static readonly List<Task> s_io = new List<Task>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly List<string> s_sceneOrder = new List<string>();
		static string s_pendingScene;
		static AsyncOperation s_pendingSceneOp;
		internal static bool s_prefabMode;

		/// <summary>Exceptions thrown by the scripts' messages and coroutines (Unity logs them and goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static string CurrentScene { get; private set; } = "";
		public static int CurrentSceneIndex { get { return s_sceneOrder.IndexOf(CurrentScene); } }
		public static bool QuitRequested { get; internal set; }

		public static IEnumerable<GameObject> Objects { get { return s_objects.Where(o => !o.m_destroyed && !o.m_prefab).ToList(); } }

		internal static void Register(GameObject go)
		{
			if (go.m_prefab) return;
			foreach (Transform t in go.transform.SelfAndDescendants())
				if (s_known.Add(t.gameObject)) s_objects.Add(t.gameObject);
		}

		// -- scenes
		public static void RegisterScene(string name, Action build)
		{
			if (!s_scenes.ContainsKey(name)) s_sceneOrder.Add(name);
			s_scenes[name] = build;
		}
		public static string SceneName(int index) { return index >= 0 && index < s_sceneOrder.Count ? s_sceneOrder[index] : null; }
		internal static AsyncOperation RequestScene(string name)
		{
			if (name == null || !s_scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return null; }
			s_pendingScene = name;
			s_pendingSceneOp = new AsyncOperation();
			return s_pendingSceneOp;
		}
		/// <summary>Destroys the objects of the current scene (but DontDestroyOnLoad ones) and builds the named scene.</summary>
		public static void LoadScene(string name)
		{
			s_pendingScene = null;
			foreach (GameObject go in Objects.Where(o => o.transform.parent == null && !o.m_dontDestroy)) DestroyNow(go);
			CurrentScene = name;
			Time.timeSinceLevelLoad = 0f;
			s_scenes[name]();
		}

		/// <summary>Builds a prefab: the objects created in build are kept out of the scene (not active, no messages) until instantiated.</summary>
		public static GameObject CreatePrefab(string name, Action<GameObject> build)
		{
			bool was = s_prefabMode;
			s_prefabMode = true;
			try { var go = new GameObject(name); build?.Invoke(go); return go; }
			finally { s_prefabMode = was; }
		}

		// -- the frame
		public static void Frame()
		{
			if (s_pendingScene != null && (s_pendingSceneOp == null || s_pendingSceneOp.allowSceneActivation))
			{
				AsyncOperation op = s_pendingSceneOp;
				LoadScene(s_pendingScene);
				if (op != null) op.Done();
			}
			WaitForIO();
			Time.Advance();

			List<Component> comps = Objects.SelectMany(o => o.m_components).Where(c => c is MonoBehaviour).ToList();
			foreach (Component c in comps)
				if (c.IsRunning && c.m_awoken && !c.m_started) { c.m_started = true; Messages.Call(c, "Start"); }
			// one fixed step a frame: the time step is fixed already
			foreach (Component c in comps)
				if (c.IsRunning && c.m_started) Messages.Call(c, "FixedUpdate");
			foreach (Component c in comps)
				if (c.IsRunning && c.m_started) Messages.Call(c, "Update");
			RunCoroutines(false);
			RunInvokes();
			foreach (Component c in comps)
				if (c.IsRunning && c.m_started) Messages.Call(c, "LateUpdate");
			RunCoroutines(true);

			float now = Time.time;
			foreach (var kv in s_destroyLater.Where(kv => kv.Key <= now).ToList()) { s_destroyLater.Remove(kv); QueueDestroy(kv.Value); }
			while (s_destroyQueue.Count > 0)
			{
				Object o = s_destroyQueue[0];
				s_destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
			Input.EndFrame();
		}

		public static void Run(int frames) { for (int i = 0; i < frames && !QuitRequested; i++) Frame(); }
		/// <summary>Runs frames until the condition holds; returns whether it did within maxFrames.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				Frame();
			}
			return condition();
		}

		public static void SendApplicationPause(bool paused)
		{
			foreach (Component c in Objects.SelectMany(o => o.m_components).ToList())
				if (c.IsRunning) Messages.Call(c, "OnApplicationPause", paused);
		}

		/// <summary>Clears everything: objects (DontDestroyOnLoad too), coroutines, timers; the scene builders stay registered.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Objects.Where(o => o.transform.parent == null)) DestroyNow(go);
			s_objects.Clear(); s_known.Clear(); s_coroutines.Clear(); s_invokes.Clear();
			s_destroyQueue.Clear(); s_destroyLater.Clear(); s_io.Clear(); Exceptions.Clear();
			s_pendingScene = null; s_pendingSceneOp = null; CurrentScene = ""; QuitRequested = false;
			Time.Reset();
			Input.EndFrame();
		}

		internal static void Fail(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		// -- asynchronous I/O (WWW): while a request is under way, game time does not outrun real time
		internal static void TrackIO(Task t) { lock (s_io) s_io.Add(t); }
		static void WaitForIO()
		{
			Task[] pending;
			lock (s_io) { s_io.RemoveAll(t => t.IsCompleted); pending = s_io.ToArray(); }
			if (pending.Length > 0) Task.WaitAny(pending, (int)Math.Ceiling(Time.Step * 1000f));
		}

		// -- destruction
		internal static void QueueDestroy(Object o) { if (!s_destroyQueue.Contains(o)) s_destroyQueue.Add(o); }
		internal static void DestroyLater(Object o, float t) { s_destroyLater.Add(new KeyValuePair<float, Object>(Time.time + t, o)); }
		internal static void DestroyNow(Object o)
		{
			if (o.m_destroyed) return;
			var go = o as GameObject;
			var comp = o as Component;
			if (comp is Transform) go = comp.gameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) foreach (Transform t in go.transform.SelfAndDescendants().ToList()) if (t.gameObject.activeInHierarchy) t.gameObject.Deactivated();
				foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToList())
				{
					foreach (Component c in t.gameObject.m_components.ToList()) DestroyComponent(c);
					t.gameObject.m_destroyed = true;
					s_known.Remove(t.gameObject);
				}
				// one pass over the objects for the whole hierarchy
				s_objects.RemoveAll(g => g.m_destroyed);
				Transform tr = go.transform;
				if (tr.m_parent != null) { tr.m_parent.m_children.Remove(tr); tr.m_parent = null; }
				return;
			}
			if (comp != null)
			{
				if (comp is Behaviour && ((Behaviour)comp).enabled && comp.gameObject.activeInHierarchy) Messages.Disable(comp);
				DestroyComponent(comp);
				comp.gameObject.RemoveComponent(comp);
				return;
			}
			o.m_destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c.m_destroyed) return;
			StopCoroutines(c as MonoBehaviour, x => true);
			CancelInvoke(c as MonoBehaviour, null);
			if (c.m_awoken) Messages.Call(c, "OnDestroy");
			c.m_destroyed = true;
		}

		// -- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_owner = owner, m_root = routine };
			c.m_stack.Push(routine);
			s_coroutines.Add(c);
			Step(c);
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			if (owner == null) return;
			foreach (Coroutine c in s_coroutines.Where(c => c.m_owner == (object)owner && which(c)).ToList()) { c.m_done = true; s_coroutines.Remove(c); }
		}
		internal static void StopCoroutines(GameObject go)
		{
			foreach (Coroutine c in s_coroutines.Where(c => c.m_owner.m_gameObject == go).ToList()) { c.m_done = true; s_coroutines.Remove(c); }
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_coroutines.ToList())
			{
				if (c.m_done) { s_coroutines.Remove(c); continue; }
				if (!Ready(c, endOfFrame)) continue;
				Step(c);
				if (c.m_done) s_coroutines.Remove(c);
			}
		}
		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.m_wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || c.m_waitFrame == Time.frameCount) return false;
			if (w == null) return true;
			if (w is WaitForSeconds) return Time.time >= c.m_until;
			if (w is Coroutine) return ((Coroutine)w).m_done;
			if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			// WaitForFixedUpdate reaches this line, so such a coroutine resumes in the next
			// frame's run after Update; Unity resumes it right after the next FixedUpdate.
			return true;
		}
		static void Step(Coroutine c)
		{
			while (!c.m_done)
			{
				if (c.m_owner.m_destroyed) { c.m_done = true; return; }
				IEnumerator top = c.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Fail(e); c.m_done = true; return; }
				if (!more)
				{
					c.m_stack.Pop();
					if (c.m_stack.Count == 0) c.m_done = true;
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator && !(cur is CustomYieldInstruction)) { c.m_stack.Push((IEnumerator)cur); continue; }
				c.m_wait = cur;
				c.m_waitFrame = Time.frameCount;
				if (cur is WaitForSeconds) c.m_until = Time.time + ((WaitForSeconds)cur).m_seconds;
				return;
			}
		}

		// -- Invoke
		class InvokeEntry { public MonoBehaviour owner; public string method; public float time, repeat; }
		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			s_invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			if (owner != null) s_invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return s_invokes.Any(e => e.owner == (object)owner && (method == null || e.method == method));
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.Where(e => e.time <= Time.time).ToList())
			{
				if (e.repeat > 0f) e.time += e.repeat; else s_invokes.Remove(e);
				if (e.owner.m_destroyed) { s_invokes.Remove(e); continue; }
				if (e.owner.gameObject.activeInHierarchy) Messages.Call(e.owner, e.method);
			}
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_predicate;
		public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
		public override bool keepWaiting { get { return !m_predicate(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_predicate;
		public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
		public override bool keepWaiting { get { return m_predicate(); } }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_root;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal string m_methodName;
		internal object m_wait;
		internal float m_until;
		internal int m_waitFrame;
		internal bool m_done;
	}
	public class AsyncOperation : YieldInstruction
	{
		bool m_done;
		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Here progress is 0.9 from the start until the operation is done; Unity's progress rises
		/// as loading goes on and stops at 0.9 only while activation is held back.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0.9f; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		internal void Done() { m_done = true; }
		internal static AsyncOperation Completed() { var op = new AsyncOperation(); op.m_done = true; return op; }
	}

	public static class Time
	{
		/// <summary>
		/// Each frame lasts a fixed 1/targetFrameRate seconds, or 1/60 (about 0.0167 s) when that
		/// is 0 or less; at targetFrameRate 30 a frame adds 0.0333 s. Unity measures deltaTime from
		/// real frame time instead.
		/// </summary>
		internal static float Step { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// smoothDeltaTime equals deltaTime here; Unity smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		static readonly System.Diagnostics.Stopwatch s_clock = System.Diagnostics.Stopwatch.StartNew();
		/// <summary>Real (wall-clock) time: scripts that poll it inside one frame see it move.</summary>
		public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = Step;
			deltaTime = Step * timeScale;
			unscaledTime += unscaledDeltaTime;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}
		internal static void Reset() { frameCount = 0; deltaTime = unscaledDeltaTime = time = unscaledTime = timeSinceLevelLoad = 0f; timeScale = 1f; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		public bool isLoaded { get { return name == Engine.CurrentScene; } }
	}
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
		public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(Engine.SceneName(sceneBuildIndex)); }
		/// <summary>
		/// The mode is ignored, so Additive also replaces the current scene here; in Unity an
		/// additive load keeps the scenes already loaded.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestScene(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.RequestScene(sceneName); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Engine.RequestScene(Engine.SceneName(sceneBuildIndex)); }
		public static Scene GetActiveScene() { return new Scene { name = Engine.CurrentScene, buildIndex = Engine.CurrentSceneIndex }; }
	}
}
