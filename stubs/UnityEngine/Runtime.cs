// Stand-in for Unity's Time, Debug, Application, Screen, Input, Camera, Physics2D, the yield
// instructions and the attributes the scripts carry. Time moves only when Engine.Frame runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public static class Time {
	public static float time { get; internal set; }
	public static float deltaTime { get; internal set; }
	public static float timeScale { get; set; } = 1f;
	internal static int frameCount;
}

public static class Debug {
	public static void Log(object message) { Console.WriteLine(message); }
	public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
	public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
}

public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

public static class Application {
	/// <summary>
	/// Fixed at LinuxPlayer here, unlike Unity, which reports the platform the game is actually
	/// running on.
	/// </summary>
	public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
	public static int targetFrameRate { get; set; } = 30;
	public static string loadedLevelName { get; internal set; } = "";
	public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	public static void ExternalEval(string script) { Console.WriteLine("ExternalEval " + script); }
	public static void Quit() { Engine.Quit(); }
	/// <summary>The level that the host registered under this index replaces the scene at the start of the next frame.</summary>
	public static AsyncOperation LoadLevelAsync(int index) {
		Engine.Later(() => Engine.LoadLevel(index));
		return new AsyncOperation();
	}
}

public static class Screen {
	public static int sleepTimeout { get; set; }
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

public enum KeyCode { None, Escape }

public struct Touch {
	public Vector2 position;
	public TouchPhase phase;
}

public static class Input {
	internal static readonly List<Vector2> pendingTouches = new List<Vector2>();
	internal static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
	static List<Vector2> touches = new List<Vector2>();
	static List<KeyCode> keys = new List<KeyCode>();

	public static int touchCount { get { return touches.Count; } }
	/// <summary>
	/// Every touch reports phase Began here, unlike Unity, which gives each touch its actual phase.
	/// </summary>
	public static Touch GetTouch(int index) { return new Touch { position = touches[index], phase = TouchPhase.Began }; }
	public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

	internal static void BeginFrame() {
		touches = pendingTouches.ToList();
		keys = pendingKeys.ToList();
		pendingTouches.Clear();
		pendingKeys.Clear();
	}
	internal static void EndFrame() { touches.Clear(); keys.Clear(); }
	internal static void Clear() { pendingTouches.Clear(); pendingKeys.Clear(); EndFrame(); }
}

/// <summary>The camera maps screen to world 1:1.</summary>
public class Camera : Behaviour {
	/// <summary>
	/// Each read gives a new camera here, unlike Unity, which returns the enabled camera tagged
	/// MainCamera.
	/// </summary>
	public static Camera main { get { return new Camera(); } }
	public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
}

/// <summary>A 2D collider: its bounds are a box of its size, scaled with its object, around the object's position.</summary>
public class Collider2D : Behaviour {
	[SerializeField] Vector2 m_Size = new Vector2(1f, 1f);

	internal bool Holds(Vector2 point) {
		Vector3 c = transform.position, s = transform.lossyScale;
		return Math.Abs(point.x - c.x) <= Math.Abs(m_Size.x * s.x) / 2f && Math.Abs(point.y - c.y) <= Math.Abs(m_Size.y * s.y) / 2f;
	}
}

public struct RaycastHit2D {
	public Collider2D collider;
	public Vector2 point;
}

public static class Physics2D {
	/// <summary>
	/// direction is ignored here: the hit is the last enabled collider on an active object whose
	/// box holds origin, unlike Unity, which casts along direction.
	/// </summary>
	public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
		Collider2D hit = Engine.objects.Where(g => g.activeInHierarchy)
			.SelectMany(g => g.GetComponents<Collider2D>())
			.LastOrDefault(c => c.enabled && c.Holds(origin));
		return new RaycastHit2D { collider = hit, point = origin };
	}
}

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction {
	internal readonly float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class WaitForEndOfFrame : YieldInstruction { }

public abstract class CustomYieldInstruction {
	public abstract bool keepWaiting { get; }
}

public class AsyncOperation : YieldInstruction {
	/// <summary>
	/// Always done and at 1 here, even before the level has been replaced, unlike Unity, which
	/// reports the load's real state.
	/// </summary>
	public bool isDone { get { return true; } }
	public float progress { get { return 1f; } }
}

/// <summary>Immediate-mode GUI: nothing is drawn, and no button is ever clicked.</summary>
public static class GUILayout {
	public static void Label(string text) { }
	public static bool Button(string text) { return false; }
	public static void BeginHorizontal() { }
	public static void EndHorizontal() { }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute {
	public RequireComponent(Type type) { }
}

}

// Three scripts name these namespaces and use nothing from them.
namespace UnityEngine.UI { }
namespace UnityEngine.SceneManagement { }

namespace UnityEngine {

[System.Serializable]
public struct Rect {
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

}
