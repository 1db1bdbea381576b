// Stand-in for Unity's Resources and its prefab format. Resources.Load reads the view file
// Resources/<path>.json into an inactive template object; art asked for by a path that has no file
// is a blank placeholder named by that path. A view holds a name, an active flag, a tag, a local
// position and scale, a list of components (a "type", or a "script" for a component that has a
// field named type, and the serialized field values) and its children; a value that refers to an
// object or component of the same view names its path inside the view ("" is the root;
// "path#Type" picks a component by type), and any other reference names a Resources path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {

public class ResourceRequest : AsyncOperation {
	public Object asset { get; internal set; }
}

public static class Resources {
	static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

	static string Root {
		get { return Environment.GetEnvironmentVariable("UNITY_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
	}

	public static Object Load(string path) { return Load(path, typeof(Object)); }
	public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
	public static Object Load(string path, Type type) {
		string file = Path.Combine(Root, path + ".json");
		if (File.Exists(file) && type.IsAssignableFrom(typeof(GameObject))) {
			if (!loaded.TryGetValue((path, typeof(GameObject)), out Object view) || view == null) {
				view = ReadView(file);
				loaded[(path, typeof(GameObject))] = view;
			}
			return view;
		}
		if (type == typeof(Object) || typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) {
			return null;
		}
		if (!loaded.TryGetValue((path, type), out Object art)) {
			art = (Object)Activator.CreateInstance(type, true);
			art.name = path;
			loaded[(path, type)] = art;
		}
		return art;
	}

	public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { asset = Load(path) }; }
	public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

	static GameObject ReadView(string file) {
		using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
		var paths = new Dictionary<string, GameObject>();
		var pending = new List<(Component, JsonElement, GameObject)>();
		GameObject root = Build(doc.RootElement, null, "", paths, pending);
		foreach ((Component c, JsonElement values, GameObject r) in pending) {
			foreach (JsonProperty p in values.EnumerateObject().Where(p => p.Name != ClassKey(values))) {
				var field = Cloner.SerializedFields(c.GetType()).FirstOrDefault(f => f.Name == p.Name);
				if (field == null) { throw new InvalidDataException(file + ": " + c.GetType().Name + " has no serialized field " + p.Name); }
				field.SetValue(c, Read(p.Value, field.FieldType, paths));
			}
		}
		return root;
	}

	/// <summary>The key that names a component's class: "script" where the component has a field named type.</summary>
	static string ClassKey(JsonElement component) { return component.TryGetProperty("script", out _) ? "script" : "type"; }

	static GameObject Build(JsonElement node, Transform parent, string path, Dictionary<string, GameObject> paths,
			List<(Component, JsonElement, GameObject)> pending) {
		GameObject g = new GameObject(node.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject", true);
		paths[path] = g;
		if (parent != null) { g.transform.SetParent(parent, false); }
		if (node.TryGetProperty("active", out JsonElement a) && !a.GetBoolean()) { g.SetActive(false); }
		if (node.TryGetProperty("tag", out JsonElement t)) { g.tag = t.GetString(); }
		if (node.TryGetProperty("position", out JsonElement pos)) { g.transform.localPosition = (Vector3)Read(pos, typeof(Vector3), paths); }
		if (node.TryGetProperty("scale", out JsonElement scale)) { g.transform.localScale = (Vector3)Read(scale, typeof(Vector3), paths); }
		if (node.TryGetProperty("components", out JsonElement components)) {
			foreach (JsonElement c in components.EnumerateArray()) {
				Type type = Cloner.FindType(c.GetProperty(ClassKey(c)).GetString());
				pending.Add((g.AddComponent(type), c, g));
			}
		}
		if (node.TryGetProperty("children", out JsonElement children)) {
			foreach (JsonElement child in children.EnumerateArray()) {
				string name = child.GetProperty("name").GetString();
				Build(child, g.transform, path == "" ? name : path + "/" + name, paths, pending);
			}
		}
		return g;
	}

	static object Read(JsonElement v, Type type, Dictionary<string, GameObject> paths) {
		if (v.ValueKind == JsonValueKind.Null) { return null; }
		if (typeof(Object).IsAssignableFrom(type)) {
			string[] parts = v.GetString().Split('#');
			if (paths.TryGetValue(parts[0], out GameObject g)) {
				Type wanted = parts.Length > 1 ? Cloner.FindType(parts[1]) : type;
				return type.IsAssignableFrom(typeof(GameObject)) ? g : (object)g.GetComponent(wanted);
			}
			return Load(parts[0], type);
		}
		if (type.IsEnum) { return Enum.Parse(type, v.GetString()); }
		if (type == typeof(string)) { return v.GetString(); }
		if (type == typeof(bool)) { return v.GetBoolean(); }
		if (type.IsPrimitive) { return Convert.ChangeType(v.GetDouble(), type); }
		if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color)) {
			float[] f = v.EnumerateArray().Select(e => (float)e.GetDouble()).ToArray();
			if (type == typeof(Vector2)) { return new Vector2(f[0], f[1]); }
			if (type == typeof(Color)) { return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f); }
			return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0f);
		}
		if (type.IsArray) {
			JsonElement[] items = v.EnumerateArray().ToArray();
			Array array = Array.CreateInstance(type.GetElementType(), items.Length);
			for (int i = 0; i < items.Length; i++) { array.SetValue(Read(items[i], type.GetElementType(), paths), i); }
			return array;
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
			IList list = (IList)Activator.CreateInstance(type);
			foreach (JsonElement item in v.EnumerateArray()) { list.Add(Read(item, type.GetGenericArguments()[0], paths)); }
			return list;
		}
		object obj = Cloner.New(type);
		foreach (JsonProperty p in v.EnumerateObject()) {
			var field = Cloner.SerializedFields(type).First(f => f.Name == p.Name);
			field.SetValue(obj, Read(p.Value, field.FieldType, paths));
		}
		return obj;
	}
}

}
