// Stand-in for the Unity engine: the player loop, scenes and messages. Host is the host program's side
// (play and the tests): it registers and loads scenes, runs frames and feeds input; Unity has no such class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Pending { public MonoBehaviour owner; public string method; public double at; public long order; }
		class Routine { public MonoBehaviour owner; public IEnumerator steps; public string name; public double at; public long frame; }

		/// <summary>
		/// Every frame stands for a fixed 0.02 seconds, fifty frames a second, where Unity's frame
		/// length varies with the machine.
		/// </summary>
		public const float FrameTime = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static double clock, levelClock;
		internal static long invokeOrder, frame;
		static bool building;
		static int levelToLoad = -1;

		/// <summary>True once Application.Quit has run.</summary>
		public static bool Quitted { get; private set; }
		/// <summary>Exceptions thrown by the scripts; Unity logs them and goes on, and so does this.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		/// <summary>What OnGUI drew in the last frame.</summary>
		public static readonly List<string> Drawn = new List<string>();
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		/// <summary>Forgets every object and all time, input and saved-preference state; the scenes stay registered.</summary>
		public static void Reset(string playerPrefsPath)
		{
			foreach (GameObject go in objects.ToArray()) DestroyObject(go);
			invokes.Clear(); routines.Clear(); Errors.Clear(); Drawn.Clear(); GUI.clicked = null;
			clock = levelClock = 0; frame = 0; levelToLoad = -1; Quitted = false;
			Time.timeScale = 1; AudioListener.volume = 1;
			Input.Clear();
			PlayerPrefs.Open(playerPrefsPath);
		}

		public static void LoadScene(string name) { Load(SceneIndex(name)); }

		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }
		internal static void RequestLoad(int index) { if (index >= 0 && index < scenes.Count) levelToLoad = index; }

		static void Load(int index)
		{
			levelToLoad = -1;
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && !go.transform.root.gameObject.kept) DestroyObject(go);
			levelClock = 0;
			Application.loadedLevelName = scenes[index].Key;
			building = true;
			try { scenes[index].Value(); }
			finally { building = false; }
			foreach (GameObject go in objects.ToArray()) if (go.activeInHierarchy) WakeOwn(go);
		}

		/// <summary>Runs frames for the given seconds of real time.</summary>
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / FrameTime); n > 0 && !Quitted; n--) Frame();
		}

		/// <summary>One frame, in Unity's order: Start, Update, Invoke and coroutines, physics, OnGUI, then a level load.</summary>
		public static void Frame()
		{
			frame++;
			// deltaTime is the fixed frame length times timeScale, where Unity measures each
			// frame's real length.
			Time.deltaTime = FrameTime * Time.timeScale;
			clock += Time.deltaTime;
			levelClock += Time.deltaTime;
			Input.NextFrame();
			for (bool more = true; more; )
			{
				more = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (!b.started && b.onEnabled && Runs(b)) { b.started = true; more = true; Call(b, "Start", null); }
			}
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started && Runs(b)) Call(b, "Update", null);
			RunInvokes();
			RunRoutines();
			Physics.Step();
			Drawn.Clear();
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started && Runs(b)) Call(b, "OnGUI", null);
			GUI.clicked = null;
			if (levelToLoad >= 0) Load(levelToLoad);
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static void RunInvokes()
		{
			invokes.Sort((a, b) => a.at != b.at ? a.at.CompareTo(b.at) : a.order.CompareTo(b.order));
			foreach (Pending p in invokes.ToArray())
			{
				if (p.at > clock + 1E-9) break;
				invokes.Remove(p);
				if (Runs(p.owner)) Call(p.owner, p.method, null);
			}
		}

		static void RunRoutines()
		{
			foreach (Routine r in routines.ToArray())
				if (r.frame < frame && r.at <= clock + 1E-9 && routines.Contains(r)) Step(r);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator steps, string name = null)
		{
			Routine r = new Routine { owner = owner, steps = steps, name = name };
			routines.Add(r);
			Step(r);
			// The returned Coroutine refers to nothing, so yielding it only waits one frame here,
			// where Unity waits for the started coroutine to finish.
			return new Coroutine();
		}

		static void Step(Routine r)
		{
			bool more;
			try { more = r.steps.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more) { routines.Remove(r); return; }
			r.frame = frame;
			// Only WaitForSeconds delays the next step, by scaled time; any other yielded value
			// resumes the routine one frame later.
			r.at = r.steps.Current is WaitForSeconds w ? clock + w.seconds : clock;
		}

		/// <summary>Stops the coroutines that the behaviour started by this method name.</summary>
		internal static void StopRoutines(MonoBehaviour owner, string name) { routines.RemoveAll(r => r.owner == owner && r.name == name); }

		/// <summary>Calls a message by name on a behaviour or asset, with the value where the method takes one.</summary>
		internal static void Call(object target, string name, object value)
		{
			MethodInfo m = Method(target.GetType(), name);
			if (m == null) return;
			try { m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { value } : null); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			return methods[key] = found;
		}

		static void Report(Exception e)
		{
			Errors.Add(e);
			Console.WriteLine("Exception: " + e);
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void Remember(Component c)
		{
			if (c is MonoBehaviour b) behaviours.Add(b);
			if (c is Collider col) colliders.Add(col);
		}
		internal static void Forget(Component c)
		{
			if (c is MonoBehaviour b) { behaviours.Remove(b); invokes.RemoveAll(p => p.owner == b); routines.RemoveAll(r => r.owner == b); }
			if (c is Collider col) colliders.Remove(col);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (building) return;
			if (nowActive) WakeObject(go);
			else SleepObject(go);
		}

		static void WakeObject(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			WakeOwn(go);
			foreach (Transform child in go.transform) WakeObject(child.gameObject);
		}

		static void WakeOwn(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour b) Wake(b);
		}

		static void SleepObject(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour b) Sleep(b);
			foreach (Transform child in go.transform) SleepObject(child.gameObject);
		}

		/// <summary>Awake the first time a behaviour's object is active, then OnEnable while it is enabled.</summary>
		internal static void Wake(MonoBehaviour b)
		{
			if (building || b.destroyed) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
			if (b.enabled && !b.onEnabled && !b.destroyed && b.gameObject.activeInHierarchy) { b.onEnabled = true; Call(b, "OnEnable", null); }
		}

		internal static void Sleep(MonoBehaviour b)
		{
			routines.RemoveAll(r => r.owner == b);
			if (!b.onEnabled) return;
			b.onEnabled = false;
			Call(b, "OnDisable", null);
		}

		internal static void DestroyObject(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform) DestroyObject(child.gameObject);
			if (go.activeInHierarchy) SleepObject(go);
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy", null);
			go.destroyed = true;
			foreach (Component c in go.components) { c.destroyed = true; Forget(c); }
			objects.Remove(go);
			if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
		}

		internal static void Quit()
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) if (Runs(b)) Call(b, "OnApplicationPause", true);
			foreach (MonoBehaviour b in behaviours.ToArray()) if (Runs(b)) Call(b, "OnApplicationQuit", null);
			PlayerPrefs.Save();
			Quitted = true;
		}

		// Input from the host.
		public static void Key(KeyCode key, bool down) { Input.Set(key, down); }
		public static void Axis(string name, float value) { Input.axes[name] = value; }
		/// <summary>The OnGUI button with this text reports a click in the next frame; a new line in its text reads as a space.</summary>
		public static void Click(string buttonText) { GUI.clicked = buttonText; }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Always the fixed frame length, where Unity reports the real time the frame took.
		/// </summary>
		public static float unscaledDeltaTime { get { return Host.FrameTime; } }
		public static float time { get { return (float)Host.clock; } }
		public static float timeSinceLevelLoad { get { return (float)Host.levelClock; } }
	}

	/// <summary>
	/// Only these four keys exist here; Unity's KeyCode covers the whole keyboard, the mouse and
	/// joysticks.
	/// </summary>
	public enum KeyCode { Space, R, Escape, F12 }
	public enum SystemLanguage { English, Arabic }

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> nextPressed = new HashSet<KeyCode>(), nextReleased = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		internal static void Set(KeyCode key, bool down)
		{
			if (down) { if (held.Add(key)) nextPressed.Add(key); }
			else if (held.Remove(key)) nextReleased.Add(key);
		}
		internal static void NextFrame()
		{
			pressed.Clear(); pressed.UnionWith(nextPressed); nextPressed.Clear();
			released.Clear(); released.UnionWith(nextReleased); nextReleased.Clear();
		}
		internal static void Clear() { held.Clear(); pressed.Clear(); released.Clear(); nextPressed.Clear(); nextReleased.Clear(); axes.Clear(); }

		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		/// <summary>
		/// Only the name Jump answers, true while Space is held; Unity reads its buttons from the
		/// input settings and throws for a name they lack.
		/// </summary>
		public static bool GetButton(string name) { return name == "Jump" && GetKey(KeyCode.Space); }
		/// <summary>
		/// An axis is the value the host last set, or 0 if never set, with no smoothing; Unity
		/// throws for an axis its settings lack.
		/// </summary>
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
	}

	public class GUIStyle { }

	public static class GUI
	{
		internal static string clicked;
		/// <summary>
		/// The Rect is ignored: a click is matched by text alone, and the first button drawn with
		/// that text in the frame takes it.
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			string plain = text.Replace('\n', ' ');
			Host.Drawn.Add("[" + plain + "]");
			if (clicked != plain) return false;
			clicked = null;
			return true;
		}
		public static void Label(Rect position, string text, GUIStyle style) { Host.Drawn.Add(text); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 960 by 640 here, where Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Host.RequestLoad(Host.SceneIndex(name)); }
		public static void LoadLevel(int index) { Host.RequestLoad(index); }
		/// <summary>
		/// Loads at the end of the frame like LoadLevel and returns nothing, where Unity's returns
		/// an AsyncOperation.
		/// </summary>
		public static void LoadLevelAsync(int index) { Host.RequestLoad(index); }
		public static void Quit() { Host.Quit(); }

		public static SystemLanguage systemLanguage
		{
			// Any culture other than Arabic reads as English.
			get { return System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "ar" ? SystemLanguage.Arabic : SystemLanguage.English; }
		}

		/// <summary>There is no picture here, so the file is a blank 1 x 1 PNG.</summary>
		public static void CaptureScreenshot(string filename)
		{
			System.IO.File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
			Debug.Log("screenshot saved: " + filename);
		}
	}
}
