// Stand-in for Unity's value types and math helpers: Vector2, Vector3, Quaternion (kept as Euler
// angles), Color, Color32, Mathf and Random.
using System;

namespace UnityEngine {

[Serializable]
public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 zero { get { return new Vector2(0f, 0f); } }
	public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
	public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")"; }
}

[Serializable]
public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public Vector3(float x, float y) : this(x, y, 0f) { }
	public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
	public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
	public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
	public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator *(float d, Vector3 a) { return a * d; }
	public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
	public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
	public float sqrMagnitude { get { return x * x + y * y + z * z; } }
	public override bool Equals(object other) { return other is Vector3 v && this == v; }
	public override int GetHashCode() { return HashCode.Combine(x, y, z); }
	public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
}

[Serializable]
public struct Quaternion {
	/// <summary>
	/// Keeps only Euler angles, unlike Unity's Quaternion, which stores x, y, z and w and hands
	/// back eulerAngles normalised to 0 to 360; here eulerAngles is exactly what was passed to
	/// Euler.
	/// </summary>
	public Vector3 eulerAngles;
	/// <summary>
	/// A default Quaternion here is the identity, since its Euler angles are zero; in Unity a
	/// default Quaternion is all zeros and is not the identity.
	/// </summary>
	public static Quaternion identity { get { return new Quaternion(); } }
	public static Quaternion Euler(float x, float y, float z) { return Euler(new Vector3(x, y, z)); }
	public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
}

[Serializable]
public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public Color(float r, float g, float b) : this(r, g, b, 1f) { }
	public static Color red { get { return new Color(1f, 0f, 0f); } }
	public static Color white { get { return new Color(1f, 1f, 1f); } }
	public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	public static implicit operator Color32(Color c) {
		return new Color32((byte)Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f),
			(byte)Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.a) * 255f));
	}
	/// <summary>
	/// Compares each channel exactly, where Unity's Color compares approximately, by treating both
	/// colours as Vector4.
	/// </summary>
	public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
	public static bool operator !=(Color x, Color y) { return !(x == y); }
	public override bool Equals(object other) { return other is Color c && this == c; }
	public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
}

[Serializable]
public struct Color32 {
	public byte r, g, b, a;
	public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color32 Lerp(Color32 x, Color32 y, float t) {
		t = Mathf.Clamp01(t);
		return new Color32((byte)(x.r + (y.r - x.r) * t), (byte)(x.g + (y.g - x.g) * t), (byte)(x.b + (y.b - x.b) * t), (byte)(x.a + (y.a - x.a) * t));
	}
}

public static class Mathf {
	public const float PI = (float)Math.PI;
	public static float Abs(float f) { return Math.Abs(f); }
	public static int Abs(int i) { return Math.Abs(i); }
	public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
	public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
	public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
	public static float Exp(float p) { return (float)Math.Exp(p); }
	public static float Floor(float f) { return (float)Math.Floor(f); }
	public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
	public static float Round(float f) { return (float)Math.Round(f); }
	public static int RoundToInt(float f) { return (int)Math.Round(f); }
	public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
	public static float Sin(float f) { return (float)Math.Sin(f); }
	public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
}

public static class Random {
	static readonly System.Random random = new System.Random();
	/// <summary>A float in [min, max], as Unity's.</summary>
	public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	/// <summary>An int in [min, max): max is excluded, as Unity's.</summary>
	public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
}

}
