// Stand-in for the Unity engine (not the engine itself): the frame loop, messages, invokes,
// coroutines, scene loading, time, input, screen and saved preferences. The public members of
// Engine are the host calls a test or the example uses to play the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, double at, int frame)> routines = new List<(MonoBehaviour, IEnumerator, double, int)>();
		static readonly List<(Object target, double at)> destroys = new List<(Object, double)>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static string[] buildList = new string[0];
		internal static object pendingLevel;
		internal static bool makingAsset;
		static int building, frame;
		static float fixedTime;

		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;
		/// <summary>Every address Application.OpenURL was given, in order.</summary>
		public static readonly List<string> urls = new List<string>();
		/// <summary>Exceptions thrown by script messages; the engine logs them and goes on.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		/// <summary>Starts afresh: no objects, time 0, an 800 x 480 screen, preferences read from the given file.</summary>
		public static void Reset(string prefsPath = null)
		{
			foreach (var go in objects.ToList()) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); pendingAwake.Clear(); invokes.Clear(); routines.Clear(); destroys.Clear();
			builders.Clear(); buildList = new string[0]; pendingLevel = null; makingAsset = false; building = 0; frame = 0; fixedTime = 0;
			quit = false; urls.Clear(); errors.Clear();
			Time.now = 0; Time.timeScale = 1; Time.frameDelta = 0;
			Screen.width = 800; Screen.height = 480;
			Input.Clear(); Input.axes.Clear(); Input.acceleration = Vector3.zero;
			Application.isEditor = false; Application.loadedLevel = 0; Application.loadedLevelName = null;
			AudioListener.volume = 1; QualitySettings.level = 0; Social.Active = null;
			PlayerPrefs.Load(prefsPath ?? Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "player.prefs");
		}

		/// <summary>The scenes in build order; LoadLevel by index counts in this list.</summary>
		public static void Scenes(params string[] names) { buildList = names; }
		/// <summary>Registers what a scene holds: the builder runs (inside Build) whenever it loads.</summary>
		public static void Scene(string name, Action build) { builders[name] = build; }

		/// <summary>Creates a scene's objects: Awake and OnEnable run once all of them exist.</summary>
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building > 0) return;
			var awake = pendingAwake.ToList();
			pendingAwake.Clear();
			foreach (var mb in awake) Awaken(mb);
		}

		/// <summary>Creates an asset (a prefab): it is outside the scene until instantiated.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			makingAsset = true;
			try { return build(); }
			finally { makingAsset = false; }
		}

		/// <summary>Loads a scene now, as LoadLevel does at the end of a frame.</summary>
		public static void Load(object level)
		{
			string name = level as string ?? buildList[(int)level];
			foreach (var go in objects.Where(o => !o.asset && !o.kept && o.transform.parent is null).ToList()) DestroyNow(go);
			Application.loadedLevel = Array.IndexOf(buildList, name);
			Application.loadedLevelName = name;
			Action build;
			if (builders.TryGetValue(name, out build)) Build(build);
			else Debug.Log("Scene " + name + " has no builder; it loads empty.");
		}

		/// <summary>Plays one frame of dt seconds (scaled by Time.timeScale), then clears the frame's input.</summary>
		public static void Step(float dt = 0.02f)
		{
			frame++;
			Time.frameDelta = dt * Time.timeScale;
			Time.now += Time.frameDelta;
			for (bool more = true; more;)
			{
				more = false;
				foreach (var mb in Live())
					if (!mb.started) { mb.started = more = true; Call(mb, "Start", null, false); }
			}
			for (fixedTime += Time.frameDelta; fixedTime >= Time.fixedDeltaTime - 1e-6f; fixedTime -= Time.fixedDeltaTime)
			{
				Time.inFixedStep = true;
				foreach (var mb in Live()) Call(mb, "FixedUpdate", null, false);
				foreach (var go in objects.Where(o => !o.asset && o.activeInHierarchy).ToList())
				{
					foreach (var rb in go.GetComponents<Rigidbody>()) rb.Step(Time.fixedDeltaTime);
					foreach (var j in go.GetComponents<Joint>()) if (j.breakForce <= 0) DestroyNow(j);
				}
				Time.inFixedStep = false;
			}
			foreach (var mb in Live()) Call(mb, "Update", null, false);
			foreach (var inv in invokes.ToList())
				if (Due(inv.at) && invokes.Remove(inv) && !inv.owner.destroyed) Call(inv.owner, inv.method, null, false);
			foreach (var r in routines.ToList())
				if (r.frame < frame && Due(r.at) && routines.Remove(r) && !r.owner.destroyed) Run(r.owner, r.routine);
			foreach (var d in destroys.ToList())
				if (Due(d.at) && destroys.Remove(d)) DestroyNow(d.target);
			if (pendingLevel != null) { object level = pendingLevel; pendingLevel = null; Load(level); }
			Input.Clear();
		}

		/// <summary>Whether a time of the scaled clock has come, allowing for float rounding.</summary>
		static bool Due(double at) { return Time.now >= at - 1e-6f; }

		/// <summary>Plays frames of dt seconds until the given time has passed.</summary>
		public static void Run(float seconds, float dt = 0.02f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
		}

		/// <summary>The application closes: the engine writes the preferences, as it does on quit.</summary>
		public static void Exit() { PlayerPrefs.Save(); }

		/// <summary>Gives a touch for the next frame.</summary>
		public static void Touch(TouchPhase phase, Vector2 position, int tapCount = 1)
		{
			Input.touchList.Add(new Touch { phase = phase, position = position, tapCount = tapCount });
		}
		public static void KeyDown(KeyCode key) { Input.keysDown.Add(key); }
		public static void KeyUp(KeyCode key) { Input.keysUp.Add(key); }
		public static void ButtonDown(string name) { Input.buttonsDown.Add(name); }
		/// <summary>Sets an axis; it keeps its value until set again.</summary>
		public static void Axis(string name, float value) { Input.axes[name] = value; }
		public static void Tilt(Vector3 acceleration) { Input.acceleration = acceleration; }

		static List<MonoBehaviour> Live()
		{
			return behaviours.Where(mb => !mb.destroyed && mb.awakened && mb.enabled && mb.gameObject.activeInHierarchy).ToList();
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.owner = go;
			go.components.Add(c);
			if (c is MonoBehaviour mb) behaviours.Add(mb);
		}

		/// <summary>Runs Awake and OnEnable on a behaviour of an active scene object.</summary>
		internal static void Awaken(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb is null || mb.awakened || mb.destroyed || mb.gameObject.asset || !mb.gameObject.activeInHierarchy) return;
			if (building > 0) { pendingAwake.Add(mb); return; }
			mb.awakened = true;
			Call(mb, "Awake", null, false);
			if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable", null, false);
		}

		/// <summary>An object became active: its behaviours and its descendants' wake or are enabled again.</summary>
		internal static void Activated(GameObject go)
		{
			foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>())
			{
				if (!mb.awakened) Awaken(mb);
				else if (mb.enabled) Call(mb, "OnEnable", null, false);
			}
		}

		/// <summary>
		/// Calls a message by name whatever its access, with or without its one parameter; one that
		/// returns IEnumerator runs as a coroutine. A script's exception is logged, as the engine does.
		/// </summary>
		internal static void Call(MonoBehaviour mb, string name, object arg, bool withArg)
		{
			MethodInfo m;
			var key = (mb.GetType(), name);
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = mb.GetType(); m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				methods[key] = m;
			}
			if (m == null) return;
			try
			{
				object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { withArg ? arg : null } : null);
				if (result is IEnumerator routine) Run(mb, routine);
			}
			catch (TargetInvocationException e) { Log(e.InnerException); }
		}

		static void Log(Exception e)
		{
			errors.Add(e);
			Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static void Later(MonoBehaviour mb, string method, float delay) { invokes.Add((mb, method, Time.now + delay)); }
		internal static void CancelLater(MonoBehaviour mb, string method) { invokes.RemoveAll(i => ReferenceEquals(i.owner, mb) && i.method == method); }

		/// <summary>Runs a coroutine to its next yield now; it resumes next frame, or after WaitForSeconds.</summary>
		internal static void Run(MonoBehaviour mb, IEnumerator routine)
		{
			try
			{
				if (!routine.MoveNext()) return;
			}
			catch (Exception e) { Log(e); return; }
			var wait = routine.Current as WaitForSeconds;
			routines.Add((mb, routine, Time.now + (wait == null ? 0 : wait.seconds), frame));
		}

		internal static void Destroy(Object target, float delay) { destroys.Add((target, Time.now + delay)); }

		internal static void DestroyNow(Object target)
		{
			if (target is null || target.destroyed) return;
			target.destroyed = true;
			if (target is GameObject go)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				foreach (var c in go.components) c.destroyed = true;
				go.transform.SetParent(null, false);
				objects.Remove(go);
				behaviours.RemoveAll(mb => mb.owner == go);
			}
			else if (target is Component c)
			{
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour mb) behaviours.Remove(mb);
			}
		}

		/// <summary>
		/// Clones the whole hierarchy of the original's object: a new component of each type, a
		/// behaviour's public and [SerializeField] fields and an engine component's state copied, and
		/// references into the original hierarchy pointed at their clones. Awake runs on the clone.
		/// </summary>
		internal static Object Instantiate(Object original, Vector3? position, Quaternion rotation)
		{
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasAsset = makingAsset;
			makingAsset = false;
			GameObject copy;
			try { copy = CloneTree(root, map); }
			finally { makingAsset = wasAsset; }
			foreach (var pair in map)
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation; }
			else { copy.transform.position = root.transform.position; copy.transform.rotation = root.transform.rotation; }
			Activated(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			if (!src.activeSelf) copy.SetActive(false);
			map[src] = copy; map[src.transform] = copy.transform;
			copy.transform.localPosition = src.transform.localPosition;
			copy.transform.localRotation = src.transform.localRotation;
			copy.transform.localScale = src.transform.localScale;
			foreach (var c in src.components.Skip(1))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(copy, n);
				map[c] = n;
			}
			foreach (Transform child in src.transform) CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Component).Assembly;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || !(engine || f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
					object v = f.GetValue(src);
					Object o;
					if (v is Object ov && map.TryGetValue(ov, out o)) v = o;
					else if (v is Object[] arr)
					{
						var a = (Object[])arr.Clone();
						for (int i = 0; i < a.Length; i++) if (a[i] is not null && map.TryGetValue(a[i], out o)) a[i] = o;
						v = a;
					}
					f.SetValue(dst, v);
				}
			}
			dst.Cloned(src);
		}
	}

	public static class Time
	{
		internal static float frameDelta;
		internal static bool inFixedStep;
		/// <summary>The scaled clock, kept in double as the engine keeps it; time reads it as a float.</summary>
		internal static double now;
		public static float time { get { return (float)now; } }
		/// <summary>The frame's scaled time; the fixed step inside FixedUpdate.</summary>
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		/// <summary>Set by the host; false unless it says otherwise.</summary>
		public static bool isEditor { get; set; }
		/// <summary>Loads the level at the end of this frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void Quit() { Engine.quit = true; }
		public static void OpenURL(string url) { Engine.urls.Add(url); Console.WriteLine("OpenURL: " + url); }
	}

	public static class Screen
	{
		public static int width { get; set; } = 800;
		public static int height { get; set; } = 480;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public int tapCount;
	}

	public enum KeyCode { None = 0, Escape = 27, Space = 32 }

	public static class Input
	{
		internal static readonly List<Touch> touchList = new List<Touch>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		internal static readonly HashSet<string> buttonsDown = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static Vector3 acceleration { get; internal set; }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
		public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		internal static void Clear() { touchList.Clear(); keysDown.Clear(); keysUp.Clear(); buttonsDown.Clear(); }
	}

	/// <summary>Saved preferences: Save writes them to a file that the next start reads.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		internal static void Load(string path)
		{
			file = path;
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (var line in File.ReadAllLines(path))
			{
				var p = line.Split('\t', 3);
				if (p.Length < 3) continue;
				values[p[1]] = p[0] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture)
					: p[0] == "float" ? (object)float.Parse(p[2], CultureInfo.InvariantCulture) : p[2];
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }

		public static void Save()
		{
			File.WriteAllLines(file, values.Select(kv => (kv.Value is int ? "int" : kv.Value is float ? "float" : "string")
				+ "\t" + kv.Key + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
		}
	}
}
