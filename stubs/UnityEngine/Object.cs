// Stand-in for Unity's UnityEngine.Object, Component, Behaviour and GameObject: objects with
// components, active flags, tags, Destroy at the end of the frame, and Unity's "a destroyed object
// equals null". Messages and the frame loop are in Engine.cs; Instantiate's cloning in Cloner.cs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public class Object {
	[SerializeField] string m_Name = "";
	internal bool destroyed;

	public virtual string name { get { return m_Name; } set { m_Name = value; } }

	public static bool operator ==(Object a, Object b) {
		bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
		if (aNull || bNull) { return aNull && bNull; }
		return ReferenceEquals(a, b);
	}
	public static bool operator !=(Object a, Object b) { return !(a == b); }
	public static implicit operator bool(Object o) { return o != null; }
	public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
	public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
	public override string ToString() { return name + " (" + GetType().Name + ")"; }

	public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
	public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
	/// <summary>
	/// Does nothing in this stub, while Unity keeps the target alive through scene loads.
	/// </summary>
	public static void DontDestroyOnLoad(Object target) { }

	public static Object FindObjectOfType(Type type) {
		return Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
	}

	public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

	public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		Object clone = Cloner.Clone(original, null);
		Transform t = clone is GameObject g ? g.transform : ((Component)clone).transform;
		t.position = position;
		t.rotation = rotation;
		return clone;
	}
	public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
		return (T)Instantiate((Object)original, position, rotation);
	}
}

public class Component : Object {
	internal GameObject go;

	public GameObject gameObject { get { return go; } }
	public override string name { get { return go.name; } set { go.name = value; } }
	public Transform transform { get { return go.transform; } }
	public string tag { get { return go.tag; } set { go.tag = value; } }

	public T GetComponent<T>() { return go.GetComponent<T>(); }
	public Component GetComponent(Type type) { return go.GetComponent(type); }
	public T[] GetComponents<T>() { return go.GetComponents<T>(); }
	public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
	public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
	public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
	public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.AddRange(go.GetComponentsInChildren<T>(includeInactive)); }
	public void SendMessage(string methodName) { go.SendMessage(methodName); }
	public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
}

public class Behaviour : Component {
	[SerializeField] bool m_Enabled = true;

	public bool enabled {
		get { return m_Enabled; }
		set { m_Enabled = value; Engine.Refresh(go); }
	}
	public bool isActiveAndEnabled { get { return m_Enabled && go.activeInHierarchy; } }
}

public sealed class GameObject : Object {
	internal readonly List<Component> components = new List<Component>();
	internal bool asset;
	[SerializeField] bool m_IsActive = true;
	[SerializeField] string m_Tag = "Untagged";

	public GameObject() : this("New Game Object") { }
	public GameObject(string name) : this(name, false) { }
	public GameObject(string name, params Type[] components) : this(name, false) {
		foreach (Type t in components) { AddComponent(t); }
	}
	internal GameObject(string name, bool asset) {
		this.name = name;
		this.asset = asset;
		Attach(new Transform());
		if (!asset) { Engine.objects.Add(this); }
	}

	public Transform transform { get { return (Transform)components[0]; } }
	public GameObject gameObject { get { return this; } }
	/// <summary>
	/// Accepts any string, while Unity throws when the tag is not defined in its tag list.
	/// </summary>
	public string tag { get { return m_Tag; } set { m_Tag = value; } }
	public bool activeSelf { get { return m_IsActive; } }
	public bool activeInHierarchy {
		get {
			if (destroyed || asset || !m_IsActive) { return false; }
			Transform parent = transform.parent;
			return (object)parent == null || parent.gameObject.activeInHierarchy;
		}
	}

	public void SetActive(bool value) {
		m_IsActive = value;
		Engine.Refresh(this);
	}

	internal Component Attach(Component c) {
		c.go = this;
		components.Add(c);
		return c;
	}

	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
	public Component AddComponent(Type type) {
		Component c = Attach((Component)Activator.CreateInstance(type, true));
		Cloner.FillDefaults(c, 0);
		Engine.Refresh(this);
		return c;
	}

	public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
	public Component GetComponent(Type type) {
		return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
	}
	public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
	public T GetComponentInChildren<T>() {
		return GetComponentsInChildren<T>(false).FirstOrDefault();
	}
	public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
	public T[] GetComponentsInChildren<T>(bool includeInactive) {
		List<T> found = new List<T>();
		Collect(this, includeInactive, found, true);
		return found.ToArray();
	}
	static void Collect<T>(GameObject g, bool includeInactive, List<T> found, bool first) {
		if (!includeInactive && !g.activeInHierarchy && !(first && g.asset)) { return; }
		found.AddRange(g.GetComponents<T>());
		foreach (Transform child in g.transform.children) { Collect(child.gameObject, includeInactive, found, false); }
	}

	public void SendMessage(string methodName) { Engine.Send(this, methodName); }
	public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value); }

	public static GameObject FindGameObjectWithTag(string tag) {
		// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
	}
	/// <summary>
	/// Matches the whole name exactly, while Unity reads a name with "/" as a path down the
	/// hierarchy.
	/// </summary>
	public static GameObject Find(string name) {
		return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
	}
}

}
