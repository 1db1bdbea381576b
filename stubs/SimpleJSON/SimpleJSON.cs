// Stand-in for SimpleJSON: JSON.Parse and the JSONNode members the game reads, handed on to
// System.Text.Json. A missing key or index reads as an empty node (false, 0, "").
using System.Text.Json.Nodes;

namespace SimpleJSON {

public class JSONNode {
	internal readonly JsonNode node;
	internal JSONNode(JsonNode node) { this.node = node; }

	public JSONNode this[string key] { get { return new JSONNode(node is JsonObject o && o.TryGetPropertyValue(key, out JsonNode v) ? v : null); } }
	public JSONNode this[int index] { get { return new JSONNode(node is JsonArray a && index >= 0 && index < a.Count ? a[index] : null); } }

	public string Value { get { return node is JsonValue v ? (v.TryGetValue(out string s) ? s : v.ToJsonString()) : node == null ? "" : node.ToJsonString(); } }
	public bool AsBool { get { return bool.TryParse(Value, out bool b) ? b : Value.Length > 0; } }
	public int AsInt { get { return node is JsonValue v && (v.TryGetValue(out int i) || int.TryParse(Value, out i)) ? i : 0; } }
	public JSONArray AsArray { get { return new JSONArray(node as JsonArray ?? new JsonArray()); } }
}

public class JSONArray : JSONNode {
	internal JSONArray(JsonArray array) : base(array) { }
	public int Count { get { return ((JsonArray)node).Count; } }
}

public static class JSON {
	public static JSONNode Parse(string text) { return new JSONNode(JsonNode.Parse(text)); }
}

}
