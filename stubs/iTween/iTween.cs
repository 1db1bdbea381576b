// Stand-in for iTween: MoveTo moves an object in a straight line, or along a path, over "time"
// seconds of game time (or at "speed" units a second), world or local ("islocal"), then sends its
// "oncomplete" message to the object. Stop ends it. Every ease is linear.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear }

	Vector3[] points;
	float duration, started;
	bool isLocal;
	string oncomplete;

	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) { table[args[i]] = args[i + 1]; }
		return table;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) {
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		Vector3 from = tween.isLocal ? target.transform.localPosition : target.transform.position;
		List<Vector3> points = new List<Vector3> { from };
		if (args.ContainsKey("path")) { points.AddRange((Vector3[])args["path"]); }
		if (args.ContainsKey("position")) { points.Add((Vector3)args["position"]); }
		tween.points = points.ToArray();
		float length = 0f;
		for (int i = 1; i < points.Count; i++) { length += Mathf.Sqrt((points[i] - points[i - 1]).sqrMagnitude); }
		tween.duration = args.ContainsKey("speed") ? length / System.Convert.ToSingle(args["speed"]) : System.Convert.ToSingle(args["time"]);
		tween.oncomplete = args.ContainsKey("oncomplete") ? (string)args["oncomplete"] : null;
		tween.started = Time.time;
	}

	public static void Stop(GameObject target) {
		foreach (iTween tween in target.GetComponents<iTween>()) {
			tween.points = null;
			Destroy(tween);
		}
	}

	void Update() {
		if (points == null) { return; }
		float t = duration > 0f ? Mathf.Clamp01((Time.time - started) / duration) : 1f;
		float segments = points.Length - 1;
		int i = Mathf.Clamp((int)(t * segments), 0, points.Length - 2);
		Vector3 at = points.Length == 1 ? points[0] : Vector3.Lerp(points[i], points[i + 1], t * segments - i);
		if (isLocal) { transform.localPosition = at; } else { transform.position = at; }
		if (t >= 1f) {
			points = null;
			Destroy(this);
			if (oncomplete != null) { gameObject.SendMessage(oncomplete); }
		}
	}
}
