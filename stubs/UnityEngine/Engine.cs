// A stand-in for the Unity engine: the frame loop, time, keys, scenes, saved settings, screen and log.
// The host program calls Engine.RunFrame for each frame and builds scenes through Engine.sceneBuilder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, List<GameObject>> tagged = new Dictionary<string, List<GameObject>>();
		internal static int created;
		internal static readonly Dictionary<Type, List<Component>> components = new Dictionary<Type, List<Component>>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(), running = new List<MonoBehaviour>();
		/// <summary>Counts new components and activations, so Start runs again for what a Start made.</summary>
		internal static int changes;
		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();
		static readonly Dictionary<Type, MethodInfo[]> methods = new Dictionary<Type, MethodInfo[]>();
		const int Start = 0, Update = 1, OnGUI = 2, OnTriggerEnter2D = 3;

		/// <summary>Builds scene i; called by Application.LoadLevel at the end of the frame.</summary>
		public static Action<int> sceneBuilder;
		internal static int levelToLoad = -1;
		public static bool quitRequested;
		/// <summary>What the scripts threw; the frame goes on, as in the engine, and the error is printed.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		/// <summary>Forgets every object, key, timer and pending load: a fresh engine for the next run.</summary>
		public static void Clear()
		{
			foreach (GameObject go in objects.ToList()) go.DestroyNow();
			objects.Clear(); tagged.Clear(); components.Clear(); behaviours.Clear(); running.Clear(); colliders.Clear(); destroyQueue.Clear(); touching.Clear();
			Input.held.Clear(); Input.previous.Clear();
			Time.time = 0; Time.realtimeSinceStartup = 0; Time.timeScale = 1; Time.frameCount = 0;
			levelToLoad = -1; quitRequested = false; errors.Clear();
			Screen.Apply();
		}

		/// <summary>Destroys the scene and builds scene i.</summary>
		public static void LoadScene(int index)
		{
			foreach (GameObject go in objects.ToList())
				if (go.transform.parent == null && !go.keepOnLoad) go.DestroyNow();
			Prune();
			Application.loadedLevel = index;
			if (sceneBuilder != null) sceneBuilder(index);
		}

		static void Prune()
		{
			objects.RemoveAll(o => o.destroyed);
			foreach (List<GameObject> list in tagged.Values) list.RemoveAll(o => o.destroyed);
			foreach (List<Component> list in components.Values) list.RemoveAll(c => c.destroyed);
			behaviours.RemoveAll(c => c.destroyed);
			colliders.RemoveAll(c => c.destroyed);
		}

		/// <summary>The objects with that tag, in creation order.</summary>
		internal static List<GameObject> Tagged(string tag)
		{
			List<GameObject> list;
			if (!tagged.TryGetValue(tag, out list)) tagged[tag] = list = new List<GameObject>();
			return list;
		}

		internal static void Retag(GameObject go, string from, string to)
		{
			if (from != null) Tagged(from).Remove(go);
			List<GameObject> list = Tagged(to);
			int at = list.Count;
			while (at > 0 && list[at - 1].id > go.id) at--;
			list.Insert(at, go);
		}

		internal static void Add(Component c)
		{
			changes++;
			List<Component> list;
			if (!components.TryGetValue(c.GetType(), out list)) components[c.GetType()] = list = new List<Component>();
			list.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				b.hooks = Hooks(b.GetType());
				behaviours.Add(b);
			}
			if (c is Collider2D) colliders.Add((Collider2D)c);
		}

		/// <summary>One frame of dt seconds holding the given keys.</summary>
		public static void RunFrame(float dt, IEnumerable<KeyCode> keys)
		{
			Input.previous = Input.held;
			Input.held = new HashSet<KeyCode>(keys);
			Time.frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += dt;

			List<MonoBehaviour> live = null;
			for (int stamp = -1; stamp != changes; )
			{
				stamp = changes;
				live = behaviours.Where(Alive).ToList();
				foreach (MonoBehaviour b in live)
					if (!b.started && b.enabled && Alive(b))
					{
						b.started = true;
						Call(b, Start);
					}
			}

			Triggers();
			foreach (MonoBehaviour b in live) if (b.started && b.enabled && b.hooks[Update] != null && Alive(b)) Call(b, Update);
			foreach (MonoBehaviour b in running.ToList())
			{
				foreach (Coroutine co in b.coroutines.ToList())
					if (!b.destroyed && b.coroutines.Contains(co) && co.stepFrame != Time.frameCount && Time.time >= co.resumeAt && !co.Step())
						b.coroutines.Remove(co);
				if (b.coroutines.Count == 0) running.Remove(b);
			}
			foreach (MonoBehaviour b in live) if (b.enabled && b.hooks[OnGUI] != null && Alive(b)) Call(b, OnGUI);

			foreach (var due in destroyQueue.Where(d => d.Value <= Time.time).ToList())
			{
				destroyQueue.Remove(due);
				due.Key.DestroyNow();
			}
			if (Time.frameCount % 60 == 0) Prune();
			Screen.Apply();
			if (levelToLoad >= 0)
			{
				int index = levelToLoad;
				levelToLoad = -1;
				LoadScene(index);
			}
		}

		static bool Alive(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy; }

		/// <summary>The live components of that type on active objects.</summary>
		internal static T[] Find<T>() where T : Component
		{
			return components.Where(p => typeof(T).IsAssignableFrom(p.Key)).SelectMany(p => p.Value).OfType<T>().Where(Alive).ToArray();
		}

		/// <summary>The Start, Update, OnGUI and OnTriggerEnter2D methods a script type has.</summary>
		static MethodInfo[] Hooks(Type type)
		{
			MethodInfo[] hooks;
			if (!methods.TryGetValue(type, out hooks))
				methods[type] = hooks = new[] { "Start", "Update", "OnGUI", "OnTriggerEnter2D" }
					.Select(name => type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)).ToArray();
			return hooks;
		}

		static void Call(MonoBehaviour b, int hook, params object[] args)
		{
			MethodInfo m = b.hooks[hook];
			if (m == null) return;
			try { m.Invoke(b, args); }
			catch (TargetInvocationException e) { errors.Add(e.InnerException); Debug.Log(e.InnerException); }
		}

		/// <summary>Sends OnTriggerEnter2D to both objects when two enabled 2D colliders begin to overlap.</summary>
		static void Triggers()
		{
			var colliders = Engine.colliders.Where(Touchable).ToList();
			var now = new HashSet<Tuple<Collider2D, Collider2D>>();
			var bounds = colliders.Select(c => c.Bounds()).ToArray();
			for (int j = 0; j < colliders.Count; j++)
			{
				Collider2D a = colliders[j];
				if (!a.gameObject.components.Any(m => m is MonoBehaviour && ((MonoBehaviour)m).hooks[OnTriggerEnter2D] != null)) continue;
				for (int i = 0; i < colliders.Count; i++)
				{
					Collider2D b = colliders[i];
					if (ReferenceEquals(a.gameObject, b.gameObject) || !Collider2D.Overlap(a, bounds[j], b, bounds[i])) continue;
					now.Add(a.GetHashCode() < b.GetHashCode() ? Tuple.Create(a, b) : Tuple.Create(b, a));
				}
			}
			foreach (var pair in now.Where(p => !touching.Contains(p)).ToList())
				foreach (var side in new[] { pair, Tuple.Create(pair.Item2, pair.Item1) })
					foreach (MonoBehaviour m in side.Item1.gameObject.components.OfType<MonoBehaviour>().ToList())
						if (Touchable(pair.Item1) && Touchable(pair.Item2)) Call(m, OnTriggerEnter2D, side.Item2);
			touching = now;
		}

		/// <summary>A collider that a callback earlier in the frame disabled or deactivated touches nothing more.</summary>
		static bool Touchable(Collider2D c) { return c.enabled && Alive(c); }

	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode { None, Space, Return, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, LeftShift, M, F, G, Z, X }

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
		static Dictionary<string, KeyCode> buttons;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !previous.Contains(key); }

		/// <summary>Virtual buttons, read from ProjectSettings/InputManager.txt ("Name = KeyCode" a line).</summary>
		static KeyCode Button(string name)
		{
			if (buttons == null)
				buttons = Settings.Read("InputManager.txt").Select(l => l.Split('=')).ToDictionary(p => p[0].Trim(), p => (KeyCode)Enum.Parse(typeof(KeyCode), p[1].Trim()));
			return buttons[name];
		}
		public static bool GetButton(string name) { return GetKey(Button(name)); }
		public static bool GetButtonDown(string name) { return GetKeyDown(Button(name)); }
	}

	static class Settings
	{
		/// <summary>The non-empty lines of a file in ProjectSettings/ beside the built program.</summary>
		internal static string[] Read(string file)
		{
			return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", file)).Where(l => l.Trim().Length > 0).ToArray();
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static int targetFrameRate;
		public static void LoadLevel(int index) { Engine.levelToLoad = index; }
		public static void Quit() { Engine.quitRequested = true; }

		/// <summary>No renderer here: writes a blank 1x1 PNG placeholder.</summary>
		public static void CaptureScreenshot(string filename)
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(filename));
			Directory.CreateDirectory(dir);
			File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
		}
	}

	/// <summary>Saved settings, kept as "key=value" lines in a plain file.</summary>
	public static class PlayerPrefs
	{
		public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PlayerPrefs.txt");

		static Dictionary<string, int> Load()
		{
			if (!File.Exists(path)) return new Dictionary<string, int>();
			return File.ReadAllLines(path).Select(l => l.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => int.Parse(p[1]));
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Load().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			var all = Load();
			all[key] = value;
			File.WriteAllLines(path, all.Select(p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll() { File.Delete(path); }
	}

	/// <summary>Quality levels named in ProjectSettings/QualitySettings.txt, one a line.</summary>
	public static class QualitySettings
	{
		static int level;
		public static string[] names { get { return Settings.Read("QualitySettings.txt"); } }
		public static void SetQualityLevel(int index) { level = Math.Max(0, Math.Min(index, names.Length - 1)); }
		public static int GetQualityLevel() { return level; }
	}

	public static class Screen
	{
		static bool full, fullAsked;
		/// <summary>A change takes effect at the end of the frame, as a window mode switch does.</summary>
		public static bool fullScreen
		{
			get { return full; }
			set { fullAsked = value; }
		}
		internal static void Apply() { full = fullAsked; }
		public static bool showCursor = true;
		public static int width = 1024, height = 768;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
