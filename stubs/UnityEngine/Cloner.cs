// Stand-in for Unity's serializer as Instantiate and AddComponent use it. A field is serialized when
// it is public or [SerializeField], not static, readonly or [NonSerialized], and not a delegate.
// Instantiate clones an object with its children and its components' serialized values; references
// into the original point into the clone. New components get Unity's defaults: no serialized
// string, array, list or [Serializable] class is null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

static class Cloner {
	static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

	internal static Type FindType(string name) {
		Assembly game = typeof(Cloner).Assembly;
		return game.GetType(name) ?? game.GetType("UnityEngine." + name) ?? throw new ArgumentException("No component type " + name);
	}

	/// <summary>A new object as the serializer makes one: by its parameterless constructor, or bare without one.</summary>
	internal static object New(Type type) {
		return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
			? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
	}

	internal static FieldInfo[] SerializedFields(Type type) {
		if (!fields.TryGetValue(type, out FieldInfo[] found)) {
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
						&& !typeof(Delegate).IsAssignableFrom(f.FieldType)));
			}
			fields[type] = found = list.ToArray();
		}
		return found;
	}

	static bool IsSerializableClass(Type t) {
		return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
			&& t != typeof(string) && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t);
	}

	internal static void FillDefaults(object obj, int depth) {
		// Nesting of [Serializable] classes is cut off after a few levels here, where Unity's
		// serializer allows ten.
		if (depth > 7) { return; }
		foreach (FieldInfo f in SerializedFields(obj.GetType())) {
			object value = f.GetValue(obj);
			Type t = f.FieldType;
			if (value == null) {
				if (t == typeof(string)) { value = ""; }
				else if (t.IsArray) { value = Array.CreateInstance(t.GetElementType(), 0); }
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { value = Activator.CreateInstance(t); }
				else if (IsSerializableClass(t)) { value = New(t); }
				else { continue; }
				f.SetValue(obj, value);
			}
			if (IsSerializableClass(value.GetType())) { FillDefaults(value, depth + 1); }
			else if (value is IList list && !(value is string)) {
				foreach (object item in list) {
					if (item != null && IsSerializableClass(item.GetType())) { FillDefaults(item, depth + 1); }
				}
			}
		}
	}

	internal static Object Clone(Object original, Transform parent) {
		if (original == null) { throw new ArgumentException("The Object you want to instantiate is null."); }
		if (original is GameObject g) {
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(g, map);
			clone.name = g.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component c) { CopyFields(c, pair.Value, map, 0); }
			}
			foreach (GameObject o in map.Values.OfType<GameObject>()) {
				o.asset = false;
				Engine.objects.Add(o);
			}
			if (parent != null) { clone.transform.SetParent(parent, false); }
			Engine.Refresh(clone);
			return clone;
		}
		if (original is Component component) {
			GameObject copy = (GameObject)Clone(component.gameObject, parent);
			return copy.components[component.go.components.FindIndex(c => ReferenceEquals(c, component))];
		}
		// Any other object, such as a Material, comes back as a fresh instance of its type bearing
		// only the name; Unity's Instantiate copies its data too, renderQueue included.
		Object art = (Object)Activator.CreateInstance(original.GetType(), true);
		art.name = original.name + "(Clone)";
		return art;
	}

	static GameObject CloneTree(GameObject g, Dictionary<Object, Object> map) {
		GameObject clone = new GameObject(g.name, true);
		clone.tag = g.tag;
		if (!g.activeSelf) { clone.SetActive(false); }
		map[g] = clone;
		map[g.transform] = clone.transform;
		foreach (Component c in g.components.Skip(1)) {
			map[c] = clone.Attach((Component)Activator.CreateInstance(c.GetType(), true));
		}
		foreach (Transform child in g.transform.children) {
			CloneTree(child.gameObject, map).transform.SetParent(clone.transform, false);
		}
		return clone;
	}

	static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth) {
		foreach (FieldInfo f in SerializedFields(from.GetType())) {
			if (Copy(f.GetValue(from), f.FieldType, map, depth, out object value)) { f.SetValue(to, value); }
		}
	}

	static bool Copy(object value, Type type, Dictionary<Object, Object> map, int depth, out object copy) {
		copy = value;
		// A null string, array, list or [Serializable] class is copied as null here; after Unity's
		// serializer the clone holds an empty one instead.
		if (value == null || value is string || type.IsValueType) { return true; }
		if (value is Object o) {
			if (map.TryGetValue(o, out Object mapped)) { copy = mapped; }
			return true;
		}
		if (value is Array array) {
			Type element = array.GetType().GetElementType();
			Array result = Array.CreateInstance(element, array.Length);
			for (int i = 0; i < array.Length; i++) {
				if (Copy(array.GetValue(i), element, map, depth, out object item)) { result.SetValue(item, i); }
			}
			copy = result;
			return true;
		}
		if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
			IList result = (IList)Activator.CreateInstance(type);
			foreach (object item in list) {
				if (Copy(item, type.GetGenericArguments()[0], map, depth, out object itemCopy)) { result.Add(itemCopy); }
			}
			copy = result;
			return true;
		}
		if (IsSerializableClass(value.GetType()) && depth < 7) {
			copy = New(value.GetType());
			CopyFields(value, copy, map, depth + 1);
			return true;
		}
		return false;
	}
}

}
