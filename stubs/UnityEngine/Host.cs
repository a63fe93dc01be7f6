// Engine stand-in (not the engine): the frame loop, scenes, object creation and destruction, and
// the small engine services src/ calls (Application, Time, PlayerPrefs, Debug, the Android ad
// service). Host is the host-facing side that the example and the tests drive it with.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float at, repeat;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static bool loading;
		static int pendingLevel = -1;
		internal static int frameCount;
		internal static int level = -1;

		/// <summary>What the host prints: logs, sounds and ad calls as they happen.</summary>
		public static Action<string> output = Console.WriteLine;
		/// <summary>What the last frame drew, in order.</summary>
		public static readonly List<Drawn> drawn = new List<Drawn>();
		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;

		internal static void Print(string line) { output(line); }

		/// <summary>Registers a scene in build order; build makes its objects.</summary>
		public static void AddScene(string name, Action build) { scenes.Add((name, build)); }
		/// <summary>Loads a scene at once, as the engine does at start.</summary>
		public static void Load(string name) { Load(SceneIndex(name)); }
		/// <summary>Names the text file that keeps PlayerPrefs, and reads it; null keeps them in memory only.</summary>
		public static void UsePrefsFile(string path) { PlayerPrefs.Open(path); }
		public static IEnumerable<KeyValuePair<string, int>> Prefs { get { return PlayerPrefs.values.OrderBy(p => p.Key); } }

		/// <summary>A prefab: kept out of the scene, only ever instantiated.</summary>
		public static GameObject Prefab(GameObject go) { go.asset = true; return go; }

		public static void Click(float x, float y) { GUI.click = new Vector2(x, y); }
		public static void Press(string key) { Input.Hold(key); Input.releaseAfterFrame.Add(key); }
		public static void Hold(string key) { Input.Hold(key); }
		public static void Release(string key) { Input.held.Remove(key); }
		public static void Touch(Vector2 position, Vector2 delta, TouchPhase phase)
		{
			Input.pending.Add(new Touch { position = position, deltaPosition = delta, phase = phase });
		}

		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.name == name); }
		internal static string SceneName(int index) { return index >= 0 && index < scenes.Count ? scenes[index].name : null; }
		internal static void RequestLoad(int index) { pendingLevel = index; }

		internal static AsyncOperation LoadAsync(string name)
		{
			var op = new AsyncOperation { level = SceneIndex(name) };
			loads.Add(op);
			return op;
		}

		static void Load(int index)
		{
			foreach (GameObject go in objects.ToList()) Kill(go);
			objects.Clear();
			invokes.Clear();
			coroutines.Clear();
			doomed.Clear();
			loads.Clear();
			Physics.Clear();
			level = index;
			loading = true;
			try { scenes[index].build(); }
			finally { loading = false; }
			foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) Awaken(go);
		}

		static bool InScene(GameObject go) { return !go.destroyed && !go.transform.root.gameObject.asset; }
		internal static IEnumerable<GameObject> ActiveObjects() { return objects.Where(g => InScene(g) && g.activeInHierarchy).ToList(); }

		// Awake for the scripts of active objects that have not had it, unless a scene or a clone is
		// still being put together.
		internal static void Awaken(GameObject root)
		{
			if (loading || !InScene(root)) return;
			foreach (GameObject go in root.transform.Hierarchy().Where(g => g.activeInHierarchy))
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
				{
					b.awoken = true;
					b.Call("Awake", null, false);
				}
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && Live(b)) b.Call(message, null, false);
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		/// <summary>One frame of deltaTime seconds.</summary>
		public static void Step(float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.BeginFrame();
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && Live(b))
				{
					b.started = true;
					b.Call("Start", null, false);
				}
			Physics.Step(deltaTime);
			Each("Update");
			Each("LateUpdate");
			GUI.BeginFrame();
			Each("OnGUI");
			GUI.EndFrame();
			foreach (Invocation i in invokes.ToList())
			{
				if (i.owner.destroyed) invokes.Remove(i);
				else if (i.at <= Time.time)
				{
					if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
					i.owner.Call(i.method, null, false);
				}
			}
			// Coroutines are resumed here, after OnGUI and pending Invokes in the same frame. In
			// Unity, a coroutine that yields null resumes after all Update calls, before
			// LateUpdate.
			foreach (Coroutine c in coroutines.ToList())
			{
				if (!c.done && !c.owner.destroyed && c.owner.gameObject.activeInHierarchy) c.Resume();
				else c.done = true;
				if (c.done) coroutines.Remove(c);
			}
			foreach (var d in doomed.Where(d => d.at <= Time.time).ToList())
			{
				doomed.Remove(d);
				Kill(d.obj);
			}
			Input.EndFrame();
			foreach (AsyncOperation op in loads.ToList())
				if (op.progress >= 0.9f) pendingLevel = op.level;
				else op.progress = Math.Min(0.9f, op.progress + 0.3f);
			if (pendingLevel >= 0)
			{
				int next = pendingLevel;
				pendingLevel = -1;
				foreach (AsyncOperation op in loads) op.isDone = op.level == next;
				Load(next);
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj) doomed.Add((obj, Time.time + t));
		}

		static void Kill(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (GameObject g in go.transform.Hierarchy().ToList())
				{
					foreach (Component c in g.components) c.destroyed = true;
					g.destroyed = true;
					objects.Remove(g);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else if (!ReferenceEquals(obj, null)) obj.destroyed = true;
		}

		// Clones the hierarchy; public fields are copied as serialized fields, and references into
		// the hierarchy point at the clone's own objects.
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasLoading = loading;
			loading = true;
			GameObject clone;
			try
			{
				clone = Clone(source, null, map);
				foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
					CopyFields(pair.Key, pair.Value, map);
			}
			finally { loading = wasLoading; }
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Awaken(clone);
			return map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(parent == null ? source.name + "(Clone)" : source.name) { tag = source.tag };
			if (!source.activeSelf) go.SetActive(false);
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null) go.transform.parent = parent;
			go.transform.localPos = source.transform.localPos;
			go.transform.localRot = source.transform.localRot;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
				map[c] = go.Attach(c.GetType());
			foreach (Transform child in source.transform.children) Clone(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				// Only public fields are copied, and a non-Object value keeps the same reference,
				// so a list is shared with the original. Unity also copies private
				// [SerializeField] fields and gives the clone its own copies of serialized lists
				// and classes.
				if ((f.Attributes & (FieldAttributes.NotSerialized | FieldAttributes.InitOnly)) != 0) continue;
				object value = f.GetValue(from);
				if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
				else if (value is Object[] array)
				{
					var copy = (Object[])array.Clone();
					for (int i = 0; i < copy.Length; i++)
						if (copy[i] != null && map.TryGetValue(copy[i], out Object m)) copy[i] = m;
					value = copy;
				}
				f.SetValue(to, value);
			}
		}
	}

	/// <summary>One thing drawn in a frame: its kind, texture, style or text, and rect.</summary>
	public struct Drawn
	{
		public string kind, what;
		public Rect rect;
		public Drawn(string kind, string what, Rect rect) { this.kind = kind; this.what = what; this.rect = rect; }
		public override string ToString() { return kind + " " + what + " " + rect; }
	}

	public sealed class AsyncOperation
	{
		internal int level;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Host.RequestLoad(Host.SceneIndex(name)); }
		public static void LoadLevel(int index) { Host.RequestLoad(index); }
		/// <summary>
		/// Progress here does not track any real loading: each frame adds 0.3 up to 0.9, and the
		/// frame after it reaches 0.9 loads the scene.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string levelName) { return Host.LoadAsync(levelName); }
		public static void Quit() { Host.quit = true; }
		public static string loadedLevelName { get { return Host.SceneName(Host.level); } }
	}

	public static class Time
	{
		/// <summary>
		/// Time only advances by the deltaTime that the host passes to Step, not by any real clock.
		/// </summary>
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print("" + message); }
		public static void LogError(object message) { Host.Print("Error: " + message); }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		static string file;

		internal static void Open(string path)
		{
			file = path;
			values.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				int eq = line.LastIndexOf('=');
				if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out int v) ? v : defaultValue; }
		/// <summary>
		/// Every SetInt writes the whole file at once. Unity keeps changes in memory until Save or
		/// quit.
		/// </summary>
		public static void SetInt(string key, int value) { values[key] = value; Save(); }
		public static void DeleteAll() { values.Clear(); Save(); }
		public static void Save()
		{
			if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	/// <summary>Stand-in for the Android activity's ad service: prints the call and shows no ad.</summary>
	public class AndroidJavaClass
	{
		readonly string className;
		public AndroidJavaClass(string className) { this.className = className; }
		public void CallStatic(string methodName, params object[] args)
		{
			Host.Print("ad service (stand-in, no ad shown): " + className + "." + methodName);
		}
	}
}
