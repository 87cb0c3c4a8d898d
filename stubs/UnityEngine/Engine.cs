// Stand-in for the Unity engine's player loop (what UnityEngine.dll and the player do): messages, frames, coroutines, Instantiate/Destroy, time, input, files.
// Engine is the small driving API the host uses; it is not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool loading;
		static HashSet<Component> awake = new HashSet<Component>();
		static HashSet<Component> started = new HashSet<Component>();
		static bool loadRequested;
		static float fixedTimeLeft;

		/// <summary>Builds the scene again when the game calls Application.LoadLevel.</summary>
		public static Action sceneBuilder;
		/// <summary>Exceptions thrown by the game's scripts (each is printed, as Unity's console does).</summary>
		public static int errors;
		public static TextWriter Out = Console.Out;

		/// <summary>A new program start: empty scene, no assets, time 0, no input, prefs read again from dataPath.</summary>
		public static void Reset(string dataPath)
		{
			foreach (var go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); awake.Clear(); started.Clear();
			Resources.registry.Clear();
			loadRequested = false; fixedTimeLeft = 0; errors = 0;
			Time.Reset(); Input.Reset(); AudioListener.volume = 1; AudioListener.pause = false;
			Application.dataPath = dataPath;
			PlayerPrefs.Reload();
		}

		public static void BeginLoad() { loading = true; }
		public static void EndLoad()
		{
			loading = false;
			foreach (var go in objects.ToArray())
				if (go.active && !go.destroyed)
					foreach (var c in go.components.ToArray()) if (go.active) Awaken(c, true);
		}

		/// <summary>Takes a tree out of the scene: a prefab or other asset, found by nothing until instantiated.</summary>
		public static T MakeAsset<T>(T root) where T : Object
		{
			var go = root as GameObject ?? (root as Component)?.gameObject;
			go?.transform.Walk(g => { g.isAsset = true; objects.Remove(g); });
			return root;
		}

		internal static GameObject[] SceneObjects() { return objects.ToArray(); }

		internal static bool IsAwake(Component c) { return awake.Contains(c); }
		internal static void Awaken(Component c, bool enable)
		{
			if (c.destroyed) return;
			if (awake.Add(c)) Call(c, "Awake", null);
			if (enable && c is Behaviour b && b.enabled && c.gameObject.active && !c.destroyed) Call(c, "OnEnable", null);
		}
		internal static void Wake(GameObject go)
		{
			foreach (var c in go.components.ToArray()) if (go.active) Awaken(c, true);
		}
		internal static void Sleep(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				if (c is Behaviour b && b.enabled && awake.Contains(c)) Call(c, "OnDisable", null);
			coroutines.RemoveAll(co => co.owner.gameObject == go);
		}

		static Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		static MethodInfo[] Lookup(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out var found)) return found;
			var pair = new MethodInfo[2];
			for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name == name && n < 2 && pair[n] == null) pair[n] = m;
				}
			return methodCache[(type, name)] = pair;
		}

		/// <summary>Calls a script's message method by name, as Unity does; exceptions are printed and counted.</summary>
		internal static void Call(Component target, string method, object arg)
		{
			if (!(target is MonoBehaviour) || target.destroyed) return;
			var pair = Lookup(target.GetType(), method);
			var m = arg != null ? (pair[1] ?? pair[0]) : (pair[0] ?? pair[1]);
			if (m == null) return;
			Invoke(target, m, m.GetParameters().Length == 0 ? null : new[] { arg });
		}
		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException, target.GetType().Name + "." + m.Name); return null; }
		}
		internal static void Report(Exception e, string where)
		{
			errors++;
			Out.WriteLine("Exception in " + where + ": " + e.GetType().Name + ": " + e.Message);
			foreach (var line in (e.StackTrace ?? "").Split('\n'))
				if (!line.Contains("System.Reflection") && !line.Contains("UnityEngine.Engine")) Out.WriteLine("  " + line.Trim());
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { routine = routine, owner = owner };
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}
		static void Step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception e) { co.done = true; Report(e, co.owner.GetType().Name + " coroutine"); return; }
			co.waitFor = co.routine.Current as Coroutine;
			var wait = co.routine.Current as WaitForSeconds;
			co.waitUntil = wait != null ? Time.time + wait.seconds : 0;
			co.lastFrame = Time.frameCount;
		}
		static void RunCoroutines()
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.active) { co.done = true; continue; }
				if (co.lastFrame == Time.frameCount || co.waitFor != null && !co.waitFor.done || Time.time < co.waitUntil) continue;
				Step(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		static List<MonoBehaviour> Running()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in objects.ToArray())
				if (go.active)
					foreach (var c in go.components)
						if (c is MonoBehaviour b && b.enabled && awake.Contains(b)) list.Add(b);
			return list;
		}
		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.active && !b.gameObject.destroyed; }

		/// <summary>Runs one frame of dt seconds: fixed steps and physics, Start, Update, coroutines, LateUpdate, OnGUI, then destroys and a pending LoadLevel.</summary>
		public static void Frame(float dt)
		{
			Input.BeginFrame();
			Time.Advance(dt);
			float frameDelta = Time.deltaTime;
			fixedTimeLeft += frameDelta;
			while (Time.fixedDeltaTime > 0 && fixedTimeLeft >= Time.fixedDeltaTime)
			{
				fixedTimeLeft -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (var b in Running()) if (Runs(b)) Call(b, "FixedUpdate", null);
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;
			var running = Running();
			foreach (var b in running) if (Runs(b) && started.Add(b)) Call(b, "Start", null);
			foreach (var b in running) if (Runs(b)) Call(b, "Update", null);
			RunCoroutines();
			foreach (var b in running) if (Runs(b)) Call(b, "LateUpdate", null);
			// OnGUI runs once per frame here, after a GUI reset. Unity calls it several times per
			// frame, once for each GUI event such as layout and repaint.
			foreach (var b in running) if (Runs(b)) { GUI.Reset(); Call(b, "OnGUI", null); }
			var queue = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (var o in queue) DestroyNow(o);
			if (loadRequested)
			{
				loadRequested = false;
				foreach (var go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
				coroutines.Clear();
				sceneBuilder?.Invoke();
			}
		}

		internal static void RequestLoad() { loadRequested = true; }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				go.transform.Walk(g =>
				{
					foreach (var c in g.components.ToArray()) Remove(c);
					g.destroyed = true;
					objects.Remove(g);
				});
				go.transform.parentT?.children.Remove(go.transform);
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c) { Remove(c); c.gameObject.components.Remove(c); }
			else obj.destroyed = true;
		}
		static void Remove(Component c)
		{
			if (awake.Contains(c))
			{
				if (c is Behaviour b && b.enabled && c.gameObject.active) Call(c, "OnDisable", null);
				Call(c, "OnDestroy", null);
			}
			c.destroyed = true;
			awake.Remove(c); started.Remove(c);
			coroutines.RemoveAll(co => co.owner == c);
		}

		// ---- Instantiate: copies a tree; references inside the tree point into the copy ----
		internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				var clone = original.Clone();
				clone.name = original.name + "(Clone)";
				return clone;
			}
			var map = new Dictionary<object, object>();
			var root = CopyTree(source, map);
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.rotation;
			if (!loading)
				root.transform.Walk(g => { if (g.active) foreach (var c in g.components.ToArray()) if (g.active) Awaken(c, true); });
			return original is Component comp ? (Object)map[comp] : root;
		}
		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			dst.SetActiveQuietly(src.active);
			map[src] = dst; map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType());
				copy.gameObject = dst;
				dst.components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in src.transform.children)
			{
				var t = CopyTree(child.gameObject, map).transform;
				t.parentT = dst.transform;
				dst.transform.children.Add(t);
			}
			return dst;
		}
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (var t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || f.Name.Contains("gameObject") || f.Name == "destroyed") continue;
					bool engine = t.Assembly == typeof(Object).Assembly;
					if (!engine && !((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))) continue;
					f.SetValue(to, Remap(f.GetValue(from), map, engine));
				}
		}
		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (typeof(IEnumerable).IsAssignableFrom(t) || t == typeof(object) || typeof(Delegate).IsAssignableFrom(t)) return false;
			return t.IsValueType ? t.Namespace == "UnityEngine" || t.IsSerializable : t.IsSerializable;
		}
		static object Remap(object value, Dictionary<object, object> map, bool engine)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			if (value is System.Array a)
			{
				var copy = System.Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map, engine), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) copy.Add(Remap(item, map, engine));
				return copy;
			}
			if (engine) return value;
			var obj = Activator.CreateInstance(value.GetType());
			CopyFields(value, obj, map);
			return obj;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public static class Time
	{
		public static float deltaTime, time, realtimeSinceStartup;
		public static float fixedDeltaTime = 0.02f, timeScale = 1, maximumDeltaTime = 0.3333333f;
		public static int frameCount;
		internal static void Reset() { deltaTime = time = realtimeSinceStartup = 0; fixedDeltaTime = 0.02f; timeScale = 1; maximumDeltaTime = 0.3333333f; frameCount = 0; }
		internal static void Advance(float dt)
		{
			frameCount++;
			realtimeSinceStartup += dt;
			// realtimeSinceStartup advances by the host's dt here, not by wall-clock time as in
			// Unity.
			deltaTime = Math.Min(dt, maximumDeltaTime) * timeScale;
			time += deltaTime;
		}
	}

	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>The touch screen and keyboard (a device stand-in): the host sets what is pressed for the next frame.</summary>
	public static class Input
	{
		static bool button, buttonBefore, buttonDown, buttonUp;
		static HashSet<string> keys = new HashSet<string>(), keysBefore = new HashSet<string>(), keysDown = new HashSet<string>();
		static string typed = "", typedNext = "";
		public static Vector3 mousePosition;
		/// <summary>
		/// The acceleration stays fixed unless the host sets it, unlike Unity, which reads the
		/// device sensor.
		/// </summary>
		public static Vector3 acceleration = new Vector3(0, 0, -1);
		public static bool multiTouchEnabled { get { return false; } }
		/// <summary>
		/// There are never any touches here: touchCount is always 0 and touches is always empty,
		/// whatever the host presses.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static string inputString { get { return typed; } }

		/// <summary>
		/// Only button 0 is ever reported as pressed here. Unity also reports the right and middle
		/// mouse buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && Input.button; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && buttonDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && buttonUp; }
		public static bool GetKey(string name) { return keys.Contains(name); }
		public static bool GetKeyDown(string name) { return keysDown.Contains(name); }

		// the host's side
		public static void SetMouse(float x, float y, bool pressed) { mousePosition = new Vector3(x, y, 0); button = pressed; }
		public static void SetMouseButton(bool pressed) { button = pressed; }
		public static void SetKey(string name, bool down) { if (down) keys.Add(name); else keys.Remove(name); }
		public static void Type(string text) { typedNext += text; }

		internal static void Reset() { button = buttonBefore = buttonDown = buttonUp = false; keys.Clear(); keysBefore.Clear(); keysDown.Clear(); typed = typedNext = ""; mousePosition = new Vector3(); acceleration = new Vector3(0, 0, -1); }
		internal static void BeginFrame()
		{
			buttonDown = button && !buttonBefore; buttonUp = !button && buttonBefore; buttonBefore = button;
			keysDown.Clear(); foreach (var k in keys) if (!keysBefore.Contains(k)) keysDown.Add(k);
			keysBefore = new HashSet<string>(keys);
			typed = typedNext; typedNext = "";
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 480x800 here, unlike Unity, which reports the real screen or
		/// window size.
		/// </summary>
		public static int width = 480, height = 800;
	}

	/// <summary>
	/// Only five platforms are listed here, far fewer than Unity's RuntimePlatform.
	/// </summary>
	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, IPhonePlayer, Android }

	public static class Application
	{
		internal static string dataPath;
		/// <summary>
		/// The platform is always LinuxPlayer here, whatever machine the code runs on. Unity
		/// reports the platform it is actually running on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		/// <summary>
		/// loadedLevel is always 0 here, unlike Unity, which gives the index of the last loaded
		/// scene.
		/// </summary>
		public static int loadedLevel { get { return 0; } }
		/// <summary>
		/// Setting targetFrameRate changes nothing here, because the host drives every frame
		/// through Engine.Frame.
		/// </summary>
		public static int targetFrameRate = -1;
		public static string persistentDataPath
		{
			get
			{
				// The folder comes from an environment variable, or else from the local
				// application-data folder, and is created on first use. Unity builds the path from
				// the company and product names.
				if (dataPath == null) dataPath = Environment.GetEnvironmentVariable("PINWAR_DATA") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PinWar");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
		}
		/// <summary>
		/// The index is ignored here. At the end of the current frame, every root object is
		/// destroyed and sceneBuilder rebuilds the scene. Unity loads the scene with that index.
		/// </summary>
		public static void LoadLevel(int index) { Engine.RequestLoad(); }
		/// <summary>
		/// The URL is only printed here, unlike Unity, which opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Engine.Out.WriteLine("open url: " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Out.WriteLine(message); }
	}

	/// <summary>PlayerPrefs kept in a file in Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (var line in File.ReadAllLines(FilePath))
					{
						int eq = line.IndexOf('=');
						if (eq > 0) values[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
					}
				return values;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("=", "\\e"); }
		static string Unescape(string s) { return s.Replace("\\\\", "\u0001").Replace("\\n", "\n").Replace("\\e", "=").Replace("\u0001", "\\"); }
		static void Set(string key, string value)
		{
			Values[key] = value;
			var lines = new List<string>();
			foreach (var pair in values) lines.Add(Escape(pair.Key) + "=" + Escape(pair.Value));
			File.WriteAllLines(FilePath, lines);
		}
		static string Get(string key, char kind) { return Values.TryGetValue(key, out var v) && v.Length > 1 && (v[0] == kind || kind == 'f' && v[0] == 'i') ? v.Substring(2) : null; }
		internal static void Reload() { values = null; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { var v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
		public static void SetInt(string key, int value) { Set(key, "i:" + value); }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { var v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
		public static void SetString(string key, string value) { Set(key, "s:" + value); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		/// <summary>
		/// Save does nothing here, because every Set already rewrites the whole file. Unity writes
		/// its preferences to disk only on Save or when the application quits.
		/// </summary>
		public static void Save() { }
	}

	/// <summary>Resources: text assets are the files under Resources/ beside the binaries; other assets are registered by the host.</summary>
	public static class Resources
	{
		internal static SortedDictionary<string, Object> registry = new SortedDictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static void Register(string path, Object asset) { registry[path] = Engine.MakeAsset(asset); }

		/// <summary>
		/// Any file under Resources with a matching name comes back as a TextAsset here, whatever
		/// its type. Other assets are found only if the host registered them. Unity loads every
		/// asset type from the built Resources folders.
		/// </summary>
		public static Object Load(string path)
		{
			if (registry.TryGetValue(path, out var asset)) return asset;
			string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? ""), name = Path.GetFileName(path);
			if (Directory.Exists(dir))
				foreach (var file in Directory.GetFiles(dir))
					if (Path.GetFileNameWithoutExtension(file) == name) return TextFile(file);
			return null;
		}
		public static Object Load(string path, Type type) { var o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
		public static Object[] LoadAll(string path)
		{
			var list = new List<Object>();
			foreach (var pair in registry) if (pair.Key.StartsWith(path + "/", StringComparison.OrdinalIgnoreCase)) list.Add(pair.Value);
			string dir = Path.Combine(Root, path);
			if (Directory.Exists(dir))
			{
				var files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
				System.Array.Sort(files, StringComparer.Ordinal);
				foreach (var file in files) list.Add(TextFile(file));
			}
			return list.ToArray();
		}
		static TextAsset TextFile(string file) { return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) }; }
	}

	public sealed class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}
}
