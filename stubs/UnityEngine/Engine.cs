// Stand-in for the Unity player's own loop: MonoBehaviour with its messages (found by name, public
// or private), Invoke and coroutines, and the frame loop. Engine is the one class Unity itself does
// not have: the host and the tests drive the game through it (frame, touch, key, tap, pause, quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class MonoBehaviour : Behaviour {
	internal bool awoken, live, started;

	public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.done = true; } }
	public void StopCoroutine(IEnumerator routine) {
		foreach (Coroutine c in Engine.coroutines.Where(c => c.routine == routine)) { c.done = true; }
	}
	public void StopAllCoroutines() { Engine.StopCoroutines(this); }

	public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, -1f)); }
	public void InvokeRepeating(string methodName, float time, float repeatRate) {
		Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, repeatRate));
	}
	public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == (object)this); }
	public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }
	public bool IsInvoking(string methodName) { return Engine.invokes.Any(i => i.owner == (object)this && i.method == methodName); }
}

public sealed class Coroutine : YieldInstruction {
	internal MonoBehaviour owner;
	internal IEnumerator routine;
	internal object waitingFor;
	internal float resumeAt;
	internal int frame;
	internal bool done;
}

public static class Engine {
	internal static readonly List<GameObject> objects = new List<GameObject>();
	internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
	internal static readonly List<Invocation> invokes = new List<Invocation>();
	static readonly List<(Object obj, float at)> doomed = new List<(Object obj, float at)>();
	static bool loading;
	static readonly List<Action> later = new List<Action>();
	static readonly Dictionary<int, (string name, Action build)> levels = new Dictionary<int, (string name, Action build)>();
	static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

	internal sealed class Invocation {
		public readonly MonoBehaviour owner; public readonly string method; public float at; public readonly float rate;
		public Invocation(MonoBehaviour owner, string method, float at, float rate) { this.owner = owner; this.method = method; this.at = at; this.rate = rate; }
	}

	/// <summary>The objects of the running scene, in the order they were made.</summary>
	public static IEnumerable<GameObject> SceneObjects { get { return objects.ToList(); } }

	/// <summary>True once Application.Quit has been called: the host ends.</summary>
	public static bool QuitRequested { get; internal set; }

	/// <summary>Runs one frame of deltaTime seconds: Start, Invoke, Update, coroutines, LateUpdate, Destroy.</summary>
	public static void Frame(float deltaTime) {
		Time.deltaTime = deltaTime * Time.timeScale;
		Time.time += Time.deltaTime;
		Time.frameCount++;
		Input.BeginFrame();
		foreach (Action a in later.ToList()) { later.Remove(a); a(); }
		RunStarts();
		foreach (Invocation i in invokes.Where(i => i.at <= Time.time).ToList()) {
			if (i.owner == null) { invokes.Remove(i); continue; }
			if (i.rate > 0f) { i.at += i.rate; } else { invokes.Remove(i); }
			Call(i.owner, i.method);
		}
		foreach (MonoBehaviour b in Live().Where(b => b.started).ToList()) { if (b.live) { Call(b, "Update"); } }
		ResumeCoroutines(false);
		foreach (MonoBehaviour b in Live().Where(b => b.started).ToList()) { if (b.live) { Call(b, "LateUpdate"); } }
		ResumeCoroutines(true);
		foreach (var d in doomed.Where(d => d.at <= Time.time).ToList()) {
			doomed.RemoveAll(x => ReferenceEquals(x.obj, d.obj) && x.at == d.at);
			DestroyNow(d.obj);
		}
		Input.EndFrame();
	}

	/// <summary>Start for each live behaviour that has not had it, as Unity does before its first Update or input.</summary>
	static void RunStarts() {
		for (List<MonoBehaviour> pending; (pending = Live().Where(b => !b.started).ToList()).Count > 0;) {
			foreach (MonoBehaviour b in pending) { if (b.live && !b.started) { b.started = true; Call(b, "Start"); } }
		}
	}

	/// <summary>Runs an outside service's callback at the start of the next frame, as a native plugin answers later.</summary>
	internal static void Later(Action callback) { later.Add(callback); }

	/// <summary>A plugin's message to the object of this name, as UnitySendMessage delivers it.</summary>
	internal static void SendToObject(string objectName, string message, string argument) {
		GameObject target = GameObject.Find(objectName);
		if (target != null) { Send(target, message, argument); }
	}

	/// <summary>A finger touches the screen at this point for the next frame.</summary>
	public static void Touch(Vector2 screenPoint) { Input.pendingTouches.Add(screenPoint); }

	/// <summary>The key goes down for the next frame.</summary>
	public static void Key(KeyCode key) { Input.pendingKeys.Add(key); }

	/// <summary>
	/// The player's tap on an object, once the pending Starts have run: a touch on its 2D collider
	/// for one frame, or else what NGUI's UICamera sends to the object under the finger:
	/// OnPress(true), OnPress(false), OnClick.
	/// </summary>
	public static void Tap(GameObject target) {
		RunStarts();
		if (target.GetComponent<Collider2D>() != null) {
			Touch(target.transform.position);
		} else {
			Send(target, "OnPress", true);
			Send(target, "OnPress", false);
			Send(target, "OnClick");
		}
	}

	/// <summary>The app goes to the background (true) or comes back (false).</summary>
	public static void Pause(bool paused) {
		Broadcast("OnApplicationFocus", !paused);
		Broadcast("OnApplicationPause", paused);
	}

	/// <summary>The OS quits the app: OnApplicationQuit, and PlayerPrefs are written as Unity does.</summary>
	public static void Quit() {
		Broadcast("OnApplicationQuit");
		PlayerPrefs.Save();
		QuitRequested = true;
	}

	/// <summary>
	/// Loads a scene: every object that build makes is in place, with Unity's defaults for the
	/// serialized values it left empty, before any of them gets Awake and OnEnable.
	/// </summary>
	public static void LoadScene(Action build) {
		loading = true;
		try { build(); } finally { loading = false; }
		foreach (Component c in objects.SelectMany(g => g.components).ToList()) { Cloner.FillDefaults(c, 0); }
		foreach (GameObject g in objects.Where(g => (object)g.transform.parent == null).ToList()) { Refresh(g); }
	}

	/// <summary>The host's scene of this build index, as Unity's build settings list it, for Application.LoadLevelAsync.</summary>
	public static void RegisterLevel(int index, string name, Action build) { levels[index] = (name, build); }

	/// <summary>The registered level replaces every object of the last scene.</summary>
	internal static void LoadLevel(int index) {
		foreach (GameObject g in objects.Where(g => (object)g.transform.parent == null).ToList()) { DestroyNow(g); }
		Application.loadedLevelName = levels[index].name;
		LoadScene(levels[index].build);
	}

	/// <summary>Destroys every object of the last scene, as loading a scene does, and starts time at zero.</summary>
	public static void Reset() {
		// An object made while the last ones are destroyed (a singleton asked for in OnDestroy) goes too.
		while (objects.Count > 0) {
			foreach (GameObject g in objects.Where(g => (object)g.transform.parent == null).ToList()) { DestroyNow(g); }
		}
		coroutines.Clear();
		invokes.Clear();
		doomed.Clear();
		later.Clear();
		Time.time = 0f;
		Time.timeScale = 1f;
		QuitRequested = false;
		Application.loadedLevelName = "";
		Input.Clear();
		PlayerPrefs.Reload();
	}

	static IEnumerable<MonoBehaviour> Live() {
		return objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(b => b.live);
	}

	static void Broadcast(string message, params object[] args) {
		foreach (MonoBehaviour b in Live().ToList()) { Call(b, message, args); }
	}

	internal static void Send(GameObject target, string message, params object[] args) {
		foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList()) { Call(b, message, args); }
	}

	internal static void Call(MonoBehaviour b, string message, params object[] args) {
		MethodInfo m = Find(b.GetType(), message, args.Length);
		if (m == null && args.Length > 0) { m = Find(b.GetType(), message, 0); args = new object[0]; }
		if (m == null || b.destroyed) { return; }
		try {
			object result = m.Invoke(b, args);
			if (result is IEnumerator routine) { StartCoroutine(b, routine); }
		} catch (TargetInvocationException e) {
			Debug.LogException(e.InnerException);
		}
	}

	static MethodInfo Find(Type type, string name, int parameterCount) {
		var key = (type, name, parameterCount);
		if (!methods.TryGetValue(key, out MethodInfo found)) {
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
			}
			methods[key] = found;
		}
		return found;
	}

	/// <summary>Brings the messages of every behaviour under g up to date with its active and enabled flags.</summary>
	internal static void Refresh(GameObject g) {
		if (g.asset || loading) { return; }
		bool active = g.activeInHierarchy;
		foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) {
			if (b.destroyed) { continue; }
			if (active && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
			bool want = g.activeInHierarchy && b.enabled && !b.destroyed;
			if (want && !b.live) { b.live = true; Call(b, "OnEnable"); }
			else if (!want && b.live) { b.live = false; Call(b, "OnDisable"); }
			if (!g.activeInHierarchy) { StopCoroutines(b); }
		}
		foreach (Transform child in g.transform.children.ToList()) { Refresh(child.gameObject); }
	}

	internal static void Destroy(Object obj, float t) {
		if (obj != null) { doomed.Add((obj, Time.time + t)); }
	}

	static void DestroyNow(Object obj) {
		if (obj == null) { return; }
		if (obj is GameObject g) {
			foreach (Transform child in g.transform.children.ToList()) { DestroyNow(child.gameObject); }
			foreach (Component c in g.components.ToList()) { DestroyNow(c); }
			Transform parent = g.transform.parent;
			if ((object)parent != null) { parent.children.RemoveAll(t => ReferenceEquals(t, g.transform)); }
			objects.RemoveAll(o => ReferenceEquals(o, g));
			g.destroyed = true;
		} else if (obj is Component c) {
			if (c is MonoBehaviour b) {
				if (b.live) { b.live = false; Call(b, "OnDisable"); }
				if (b.awoken) { Call(b, "OnDestroy"); }
				StopCoroutines(b);
				invokes.RemoveAll(i => i.owner == (object)b);
			}
			c.destroyed = true;
			if (!(c is Transform)) { c.go.components.RemoveAll(x => ReferenceEquals(x, c)); }
		} else {
			obj.destroyed = true;
		}
	}

	internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
		if (!owner.gameObject.activeInHierarchy) {
			Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
			return null;
		}
		Coroutine c = new Coroutine { owner = owner, routine = routine };
		coroutines.Add(c);
		Step(c);
		return c;
	}

	internal static void StopCoroutines(MonoBehaviour owner) {
		foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner)) { c.done = true; }
	}

	static void Step(Coroutine c) {
		try {
			if (!c.routine.MoveNext()) { c.done = true; return; }
		} catch (Exception e) {
			c.done = true;
			Debug.LogException(e);
			return;
		}
		object current = c.routine.Current;
		if (current is IEnumerator nested) { current = StartCoroutine(c.owner, nested); }
		if (current is WaitForSeconds w) { c.resumeAt = Time.time + w.seconds; }
		c.waitingFor = current;
		c.frame = Time.frameCount;
	}

	static void ResumeCoroutines(bool endOfFrame) {
		foreach (Coroutine c in coroutines.ToList()) {
			if (c.done || c.owner == null || endOfFrame != c.waitingFor is WaitForEndOfFrame) { continue; }
			bool ready = c.waitingFor switch {
				WaitForSeconds _ => Time.time >= c.resumeAt,
				Coroutine nested => nested.done,
				AsyncOperation op => op.isDone,
				CustomYieldInstruction y => !y.keepWaiting,
				_ => Time.frameCount > c.frame
			};
			if (ready) { Step(c); }
		}
		coroutines.RemoveAll(c => c.done || c.owner == null);
	}
}

}
