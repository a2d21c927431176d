// Stand-in for Unity's player loop and engine services (Time, Input, Application, Debug, Screen, Resources,
// JsonUtility, SceneManager). Deterministic: frames advance by a fixed step, never by the wall clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	/// <summary>Runs frames the way Unity's player does: fixed steps, Update, coroutines, LateUpdate, destroys.</summary>
	public static class PlayerLoop
	{
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		static float fixedAccumulator;
		internal static string sceneToLoad;

		/// <summary>Seconds of game time one frame takes before Time.timeScale.</summary>
		public static float FrameTime = 1f / 60f;
		public static bool QuitRequested { get; internal set; }

		static MethodInfo Find(Type t, string name)
		{
			if (!methods.TryGetValue((t, name), out MethodInfo m))
			{
				for (Type b = t; b != null && m == null && b != typeof(MonoBehaviour); b = b.BaseType)
				{
					// Fewest parameters first: Animator's own Update() beside its Update(float).
					m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				}
				methods[(t, name)] = m;
			}
			return m;
		}

		public static object Call(Component c, string name, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return null;
			try
			{
				object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
				if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
				return r;
			}
			catch (TargetInvocationException ex)
			{
				Debug.LogException(ex.InnerException);
				return null;
			}
		}

		internal static void Awaken(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			if (c is Behaviour b && b.enabled && !c.destroyed) Call(c, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			foreach (GameObject g in Tree(go).ToList())
			{
				if (g.activeInHierarchy != active) continue;
				foreach (Component c in g.components.ToList())
				{
					if (active) Awaken(c);
					else if (c.awoken && c is Behaviour b && b.enabled) { Call(c, "OnDisable"); StopCoroutines(c as MonoBehaviour); }
				}
			}
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform t in go.transform.children.ToList())
				foreach (GameObject g in Tree(t.gameObject)) yield return g;
		}

		static List<Behaviour> Live() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.enabled && b.awoken && !b.destroyed).ToList();

		static void Each(string message)
		{
			foreach (Behaviour b in Live())
			{
				if (!b.destroyed && b.isActiveAndEnabled) Call(b, message);
			}
		}

		static void RunStarts()
		{
			foreach (Behaviour b in Live())
			{
				if (!b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
		}

		/// <summary>One frame: starts, fixed steps with physics, Update, coroutines, LateUpdate, then destroys and scene loads.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			// Game clock: realtimeSinceStartup moves by FrameTime each frame, not by the wall
			// clock as in Unity, so time-based waits behave the same on every run.
			Time.realtimeSinceStartup += FrameTime;
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			// No limit on catch-up steps here. Unity caps the steps per frame through
			// Time.maximumDeltaTime, so a large timeScale runs more fixed steps per frame here
			// than in Unity.
			while (Time.timeScale > 0 && fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				float t = Time.time;
				Time.time = Time.fixedTime;
				Time.inFixed = true;
				Each("FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
				Time.inFixed = false;
				Time.time = t;
				StepCoroutines(true);
			}
			Time.time += Time.deltaTime;
			RunStarts();
			Each("Update");
			StepCoroutines(false);
			Each("LateUpdate");
			foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.obj);
			}
			if (sceneToLoad != null)
			{
				string s = sceneToLoad;
				sceneToLoad = null;
				SceneManagement.SceneManager.Build(s);
			}
			Input.EndFrame();
		}

		/// <summary>Runs frames until Application.Quit or the count runs out.</summary>
		public static int Run(int frames, Action<int> beforeFrame = null)
		{
			int i = 0;
			for (; i < frames && !QuitRequested; i++)
			{
				beforeFrame?.Invoke(Time.frameCount + 1);
				Frame();
			}
			return i;
		}

		/// <summary>Destroys every object of the current scene (what a scene load does).</summary>
		public static void ClearScene()
		{
			foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
			coroutines.Clear();
			destroyQueue.Clear();
		}

		/// <summary>Back to a fresh process: empty scene, clock at zero, input released.</summary>
		public static void Reset()
		{
			ClearScene();
			Time.Reset();
			Input.Reset();
			fixedAccumulator = 0;
			QuitRequested = false;
			sceneToLoad = null;
		}

		internal static void QueueDestroy(Object o, float at) => destroyQueue.Add((o, at));

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
				bool active = g.activeInHierarchy;
				foreach (Component c in g.components.ToList())
				{
					if (active && c.awoken && c is Behaviour b && b.enabled) Call(c, "OnDisable");
					if (c.awoken) Call(c, "OnDestroy");
					StopCoroutines(c as MonoBehaviour);
					c.destroyed = true;
				}
				g.transform.parentValue?.children.Remove(g.transform);
				g.destroyed = true;
				GameObject.all.Remove(g);
			}
			else if (o is Transform t) DestroyNow(t.gameObject);
			else if (o is Component c)
			{
				if (c.awoken && c is Behaviour b && b.isActiveAndEnabled) Call(c, "OnDisable");
				if (c.awoken) Call(c, "OnDestroy");
				StopCoroutines(c as MonoBehaviour);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutine(Coroutine c)
		{
			if (c == null) return;
			c.done = true;
			coroutines.Remove(c);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName = null)
		{
			if (owner == null) return;
			foreach (Coroutine c in coroutines.Where(c => c.owner == owner && (methodName == null || c.methodName == methodName)).ToList()) StopCoroutine(c);
		}

		static bool Ready(Coroutine c, bool fixedStep)
		{
			switch (c.waiting)
			{
				case null: return !fixedStep;
				case WaitForFixedUpdate _: return fixedStep;
				case WaitForSeconds _: return !fixedStep && Time.time >= c.waitUntil;
				case WaitForSecondsRealtime _: return !fixedStep && Time.realtimeSinceStartup >= c.waitUntil;
				case WaitUntil w: return !fixedStep && w.predicate();
				case CustomYieldInstruction y: return !fixedStep && !y.keepWaiting;
				case Coroutine inner: return !fixedStep && inner.done;
				default: return !fixedStep;
			}
		}

		static void StepCoroutines(bool fixedStep)
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done || !Ready(c, fixedStep)) continue;
				if (c.owner == null || !c.owner.isActiveAndEnabled) { StopCoroutine(c); continue; }
				Advance(c);
			}
		}

		static void Advance(Coroutine c)
		{
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; c.stack.Clear(); }
				if (!more) { if (c.stack.Count > 0) c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waiting = y;
				if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
				if (y is WaitForSecondsRealtime wr) c.waitUntil = Time.realtimeSinceStartup + wr.seconds;
				return;
			}
			StopCoroutine(c);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		internal static bool inFixed;
		internal static void Reset() { deltaTime = unscaledDeltaTime = fixedTime = time = realtimeSinceStartup = 0; timeScale = 1; frameCount = 0; fixedDeltaTime = 0.02f; }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, F1, F2, F3,
		Mouse0, Mouse1, Mouse2
	}

	/// <summary>Virtual buttons, axes, keys and mouse, set by the host's input script; Down/Up last one frame.</summary>
	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		public static Vector3 mousePosition { get; set; }
		public static Vector2 mouseScrollDelta { get; set; }
		public static string inputString { get; set; } = "";
		public static bool anyKeyDown => down.Count > 0;

		/// <summary>Host side: presses or releases a button, key ("escape", "Alpha1") or mouse button ("mouse0").</summary>
		public static void Set(string name, bool pressed)
		{
			name = Key(name);
			if (pressed && held.Add(name)) down.Add(name);
			if (!pressed && held.Remove(name)) up.Add(name);
		}
		public static void SetAxis(string name, float value) => axes[name] = value;
		internal static void EndFrame() { down.Clear(); up.Clear(); mouseScrollDelta = Vector2.zero; inputString = ""; }
		internal static void Reset() { EndFrame(); held.Clear(); axes.Clear(); mousePosition = Vector3.zero; }
		static string Norm(string name) => name.ToLowerInvariant();
		static string Key(KeyCode k) => k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9 ? ((int)(k - KeyCode.Alpha0)).ToString() : k.ToString().ToLowerInvariant();
		static string Key(string k) => Norm(k.StartsWith("Alpha") ? k.Substring(5) : k);

		/// <summary>
		/// An axis never set gives 0 in this stub. Unity throws an ArgumentException for an axis
		/// name that is not set up in the input settings.
		/// </summary>
		public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
		public static bool GetButton(string name) => held.Contains(Norm(name));
		public static bool GetButtonDown(string name) => down.Contains(Norm(name));
		public static bool GetButtonUp(string name) => up.Contains(Norm(name));
		public static bool GetKeyDown(KeyCode k) => down.Contains(Key(k));
		public static bool GetKeyDown(string k) => down.Contains(Key(k));
		public static bool GetMouseButton(int b) => held.Contains("mouse" + b);
		public static bool GetMouseButtonDown(int b) => down.Contains("mouse" + b);
		public static bool GetMouseButtonUp(int b) => up.Contains("mouse" + b);
	}

	public enum RuntimePlatform { LinuxPlayer, LinuxEditor, WindowsPlayer, WindowsEditor, OSXPlayer, OSXEditor }

	public static class Application
	{
		/// <summary>The data folder; the host sets it.</summary>
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "game-data");
		/// <summary>
		/// Always LinuxPlayer in this stub. Unity reports the platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		/// <summary>
		/// Always true here. Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying => true;
		/// <summary>
		/// Here Quit logs a line and only stops PlayerLoop.Run. Unity ends the player, and in the
		/// editor ignores the call.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); PlayerLoop.QuitRequested = true; }
	}

	public static class Debug
	{
		/// <summary>Every line printed, for the host and tests to read.</summary>
		public static readonly List<string> Lines = new List<string>();
		static void Print(string kind, object message)
		{
			string s = kind + (message ?? "null");
			lock (Lines) Lines.Add(s);
			Console.WriteLine(s);
		}
		public static void Log(object message) => Print("", message);
		/// <summary>
		/// The context object is ignored here. Unity uses it to highlight that object in the
		/// editor.
		/// </summary>
		public static void Log(object message, Object context) => Print("", message);
		public static void LogWarning(object message) => Print("Warning: ", message);
		public static void LogWarning(object message, Object context) => Print("Warning: ", message);
		public static void LogError(object message) => Print("Error: ", message);
		public static void LogError(object message, Object context) => Print("Error: ", message);
		public static void LogException(Exception e) => Print("Exception: ", e);
		/// <summary>
		/// The DrawLine overloads draw nothing here. Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed values that the host may set. Unity reports the real window size.
		/// </summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static bool fullScreen { get; set; }
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text => System.Text.Encoding.UTF8.GetString(bytes);
		public TextAsset() { bytes = new byte[0]; }
		public TextAsset(string text) { bytes = System.Text.Encoding.UTF8.GetBytes(text); }
	}

	public class ResourceRequest { public Object asset; }

	/// <summary>
	/// TextAssets are the files under src/Assets/Resources (name without extension). Art asked for by name
	/// (sprites, textures, materials, sounds, prefabs, …) is a blank placeholder of the asked type.
	/// </summary>
	public static class Resources
	{
		public static string Root { get; set; } = FindRoot();
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

		static string FindRoot()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string p = Path.Combine(d.FullName, "src", "Assets", "Resources");
					if (Directory.Exists(p)) return p;
				}
			}
			return Path.Combine(Directory.GetCurrentDirectory(), "src", "Assets", "Resources");
		}

		static string FileFor(string path)
		{
			string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string name = Path.GetFileName(path);
			return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name).OrderBy(f => f).FirstOrDefault();
		}

		static TextAsset Text(string file) => new TextAsset { bytes = File.ReadAllBytes(file), name = Path.GetFileNameWithoutExtension(file) };

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type type)
		{
			if (cache.TryGetValue((path, type), out Object o) && o) return o;
			// A non-text asset with no file behind it comes back as a blank placeholder here.
			// Unity's Resources.Load returns null for a path with no asset.
			string file = FileFor(path);
			if (file != null && (type == typeof(TextAsset) || type == typeof(Object))) o = Text(file);
			else if (type == typeof(TextAsset)) return null;
			else o = Placeholder(type == typeof(Object) ? typeof(GameObject) : type, Path.GetFileName(path));
			cache[(path, type)] = o;
			return o;
		}

		/// <summary>A blank asset of the asked type; a prefab is a bare GameObject outside the scene.</summary>
		public static Object Placeholder(Type type, string name)
		{
			Object o;
			if (type == typeof(GameObject))
			{
				GameObject g = new GameObject(name) { asset = true };
				GameObject.all.Remove(g);
				o = g;
			}
			else if (type == typeof(Texture2D)) o = new Texture2D(16, 16);
			else if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f), 16);
			else o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
		public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
		public static Object[] LoadAll(string path, Type type)
		{
			string dir = Path.Combine(Root, path);
			if (type == typeof(TextAsset) || type == typeof(Object))
			{
				if (Directory.Exists(dir)) return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal).Select(Text).ToArray();
				string file = FileFor(path);
				return file != null ? new Object[] { Text(file) } : new Object[0];
			}
			// Components of the prefabs loaded so far from that folder (blank until the game gives them parts).
			return cache.Where(p => Path.GetDirectoryName(p.Key.Item1) == path && p.Value is GameObject).OrderBy(p => p.Key.Item1, StringComparer.Ordinal)
				.Select(p => (Object)((GameObject)p.Value).GetComponent(type)).Where(c => c != null).ToArray();
		}

		/// <summary>
		/// Loads at once, on the caller's thread. Unity loads in the background and fills the
		/// request's asset only when it is done.
		/// </summary>
		public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { asset = Load<T>(path) };
		/// <summary>
		/// Does nothing here. Unity frees the assets nothing references and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	/// <summary>JSON of an object's public fields, through System.Text.Json.</summary>
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
		};
		static readonly JsonSerializerOptions pretty = new JsonSerializerOptions(options) { WriteIndented = true };

		/// <summary>
		/// Only public fields are kept, through IncludeFields and this modifier. Unity's
		/// JsonUtility also writes private fields marked SerializeField.
		/// </summary>
		static void FieldsOnly(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object) return;
			for (int i = info.Properties.Count - 1; i >= 0; i--)
			{
				if (!(info.Properties[i].AttributeProvider is FieldInfo)) info.Properties.RemoveAt(i);
			}
		}

		public static string ToJson(object obj) => ToJson(obj, false);
		public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : options);
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
		public static object FromJson(string json, Type type) => JsonSerializer.Deserialize(json, type, options);
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public enum LoadSceneMode { Single, Additive }

	/// <summary>Loading a scene clears the current one and runs the builder the host registered under its name.</summary>
	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<string> order = new List<string>();
		static Scene active;

		public static void Register(string name, Action builder)
		{
			if (!order.Contains(name)) order.Add(name);
			builders[name] = builder;
		}

		public static Scene GetActiveScene() => active;
		public static void LoadScene(string name) => PlayerLoop.sceneToLoad = name;
		/// <summary>
		/// The mode is ignored, so Additive clears the current scene like Single. In Unity,
		/// Additive keeps the loaded scenes.
		/// </summary>
		public static void LoadScene(string name, LoadSceneMode mode) => LoadScene(name);
		public static void LoadScene(int index) => LoadScene(order[index]);

		/// <summary>Host side: builds a scene now.</summary>
		public static void Build(string name)
		{
			if (!builders.TryGetValue(name, out Action builder))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			PlayerLoop.ClearScene();
			active = new Scene { name = name, buildIndex = order.IndexOf(name) };
			builder();
		}
	}
}
