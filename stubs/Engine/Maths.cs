// Stand-in for the engine's maths types (UnityEngine): vectors, quaternions, matrices, colours, Mathf and
// Random, with the engine's conventions (left-handed, degrees, Euler order Z then X then Y).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2 (0f, 0f); } }
		public static Vector2 one { get { return new Vector2 (1f, 1f); } }
		public static Vector2 up { get { return new Vector2 (0f, 1f); } }
		public static Vector2 right { get { return new Vector2 (1f, 0f); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return (float)Math.Sqrt (sqrMagnitude); } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
		public static Vector2 operator - (Vector2 a) { return new Vector2 (-a.x, -a.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2 (a.x * d, a.y * d); }
		public static Vector2 operator * (float d, Vector2 a) { return a * d; }
		public static Vector2 operator / (Vector2 a, float d) { return new Vector2 (a.x / d, a.y / d); }
		public static bool operator == (Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator != (Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0f); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
		public override bool Equals (object o) { return o is Vector2 && this == (Vector2)o; }
		public override int GetHashCode () { return x.GetHashCode () ^ (y.GetHashCode () << 2); }
		public override string ToString () { return string.Format ("({0:F2}, {1:F2})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3 (float x, float y) { this.x = x; this.y = y; z = 0f; }
		public static Vector3 zero { get { return new Vector3 (0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3 (1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3 (0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3 (0f, -1f, 0f); } }
		public static Vector3 forward { get { return new Vector3 (0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3 (0f, 0f, -1f); } }
		public static Vector3 right { get { return new Vector3 (1f, 0f, 0f); } }
		public static Vector3 left { get { return new Vector3 (-1f, 0f, 0f); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt (sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public void Normalize () { this = normalized; }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01 (t); return a + (b - a) * t; }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Angle (Vector3 a, Vector3 b)
		{
			float d = (float)Math.Sqrt (a.sqrMagnitude * b.sqrMagnitude);
			return d < 1e-15f ? 0f : (float)Math.Acos (Mathf.Clamp (Dot (a, b) / d, -1f, 1f)) * Mathf.Rad2Deg;
		}
		public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode () { return x.GetHashCode () ^ (y.GetHashCode () << 2) ^ (z.GetHashCode () >> 2); }
		public override string ToString () { return string.Format ("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4 (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Vector4 zero { get { return new Vector4 (0f, 0f, 0f, 0f); } }
		public static implicit operator Vector4 (Vector3 v) { return new Vector4 (v.x, v.y, v.z, 0f); }
		public static implicit operator Vector3 (Vector4 v) { return new Vector3 (v.x, v.y, v.z); }
		public static Vector4 operator + (Vector4 a, Vector4 b) { return new Vector4 (a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w); }
		public static Vector4 operator - (Vector4 a, Vector4 b) { return new Vector4 (a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w); }
		public static Vector4 operator * (Vector4 a, float d) { return new Vector4 (a.x * d, a.y * d, a.z * d, a.w * d); }
		public override string ToString () { return string.Format ("({0:F2}, {1:F2}, {2:F2}, {3:F2})", x, y, z, w); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion (0f, 0f, 0f, 1f); } }

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			axis = axis.normalized;
			float h = angle * Mathf.Deg2Rad * 0.5f, s = (float)Math.Sin (h);
			return new Quaternion (axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos (h));
		}
		// Rotates about z, then x, then y, as the engine does.
		public static Quaternion Euler (float x, float y, float z)
		{
			return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		}
		public static Quaternion Euler (Vector3 e) { return Euler (e.x, e.y, e.z); }

		public Vector3 eulerAngles {
			get {
				Vector3 f = this * Vector3.forward, u = this * Vector3.up, r = this * Vector3.right;
				float ex = (float)Math.Asin (Mathf.Clamp (-f.y, -1f, 1f));
				float ey, ez;
				if (Math.Abs (f.y) < 0.9999f) {
					ey = (float)Math.Atan2 (f.x, f.z);
					ez = (float)Math.Atan2 (r.y, u.y);
				} else {
					ey = (float)Math.Atan2 (-r.z, r.x);
					ez = 0f;
				}
				return new Vector3 (Mathf.Repeat (ex * Mathf.Rad2Deg, 360f), Mathf.Repeat (ey * Mathf.Rad2Deg, 360f), Mathf.Repeat (ez * Mathf.Rad2Deg, 360f));
			}
			set { this = Euler (value); }
		}

		public static Quaternion LookRotation (Vector3 forward) { return LookRotation (forward, Vector3.up); }
		public static Quaternion LookRotation (Vector3 forward, Vector3 up)
		{
			Vector3 f = forward.normalized;
			if (f.sqrMagnitude < 1e-10f) {
				return identity;
			}
			Vector3 r = Vector3.Cross (up, f).normalized;
			if (r.sqrMagnitude < 1e-10f) {
				r = Vector3.Cross (Vector3.forward, f).normalized;
			}
			Vector3 u = Vector3.Cross (f, r);
			// Rotation matrix with columns r, u, f to quaternion.
			float trace = r.x + u.y + f.z;
			Quaternion q;
			if (trace > 0f) {
				float s = (float)Math.Sqrt (trace + 1f) * 2f;
				q = new Quaternion ((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
			} else if (r.x > u.y && r.x > f.z) {
				float s = (float)Math.Sqrt (1f + r.x - u.y - f.z) * 2f;
				q = new Quaternion (0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			} else if (u.y > f.z) {
				float s = (float)Math.Sqrt (1f + u.y - r.x - f.z) * 2f;
				q = new Quaternion ((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
			} else {
				float s = (float)Math.Sqrt (1f + f.z - r.x - u.y) * 2f;
				q = new Quaternion ((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s);
			}
			return Normalize (q);
		}

		public static float Dot (Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }
		public static Quaternion Inverse (Quaternion q) { return new Quaternion (-q.x, -q.y, -q.z, q.w); }
		public static float Angle (Quaternion a, Quaternion b)
		{
			return (float)Math.Acos (Math.Min (Math.Abs (Dot (a, b)), 1f)) * 2f * Mathf.Rad2Deg;
		}
		static Quaternion Normalize (Quaternion q)
		{
			float m = (float)Math.Sqrt (Dot (q, q));
			return m < 1e-10f ? identity : new Quaternion (q.x / m, q.y / m, q.z / m, q.w / m);
		}
		public static Quaternion Lerp (Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01 (t);
			float s = Dot (a, b) < 0f ? -1f : 1f;
			return Normalize (new Quaternion (a.x + (b.x * s - a.x) * t, a.y + (b.y * s - a.y) * t, a.z + (b.z * s - a.z) * t, a.w + (b.w * s - a.w) * t));
		}
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01 (t);
			float d = Dot (a, b);
			if (d < 0f) {
				b = new Quaternion (-b.x, -b.y, -b.z, -b.w);
				d = -d;
			}
			if (d > 0.9995f) {
				return Lerp (a, b, t);
			}
			double th = Math.Acos (d), sn = Math.Sin (th);
			float wa = (float)(Math.Sin ((1 - t) * th) / sn), wb = (float)(Math.Sin (t * th) / sn);
			return new Quaternion (a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Vector3.Cross (u, v) * 2f;
			return v + t * q.w + Vector3.Cross (u, t);
		}
		public static bool operator == (Quaternion a, Quaternion b) { return Dot (a, b) > 0.999999f; }
		public static bool operator != (Quaternion a, Quaternion b) { return !(a == b); }
		public override bool Equals (object o) { return o is Quaternion && this == (Quaternion)o; }
		public override int GetHashCode () { return x.GetHashCode () ^ (y.GetHashCode () << 2) ^ (z.GetHashCode () >> 2) ^ w.GetHashCode (); }
		public override string ToString () { return string.Format ("({0:F3}, {1:F3}, {2:F3}, {3:F3})", x, y, z, w); }
	}

	public struct Matrix4x4
	{
		// Row-major storage: m[row * 4 + column].
		float[] m;
		float this [int r, int c] {
			get { return m == null ? (r == c ? 1f : 0f) : m [r * 4 + c]; }
			set { if (m == null) { m = new float[16]; m [0] = m [5] = m [10] = m [15] = 1f; } m [r * 4 + c] = value; }
		}
		public static Matrix4x4 identity { get { return new Matrix4x4 (); } }

		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s)
		{
			Matrix4x4 r = new Matrix4x4 ();
			Vector3 cx = q * new Vector3 (s.x, 0f, 0f), cy = q * new Vector3 (0f, s.y, 0f), cz = q * new Vector3 (0f, 0f, s.z);
			r [0, 0] = cx.x; r [1, 0] = cx.y; r [2, 0] = cx.z;
			r [0, 1] = cy.x; r [1, 1] = cy.y; r [2, 1] = cy.z;
			r [0, 2] = cz.x; r [1, 2] = cz.y; r [2, 2] = cz.z;
			r [0, 3] = pos.x; r [1, 3] = pos.y; r [2, 3] = pos.z;
			return r;
		}
		public static Matrix4x4 operator * (Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 r = new Matrix4x4 ();
			for (int i = 0; i < 4; i++) {
				for (int j = 0; j < 4; j++) {
					float s = 0f;
					for (int k = 0; k < 4; k++) {
						s += a [i, k] * b [k, j];
					}
					r [i, j] = s;
				}
			}
			return r;
		}
		public static Vector4 operator * (Matrix4x4 a, Vector4 v)
		{
			return new Vector4 (
				a [0, 0] * v.x + a [0, 1] * v.y + a [0, 2] * v.z + a [0, 3] * v.w,
				a [1, 0] * v.x + a [1, 1] * v.y + a [1, 2] * v.z + a [1, 3] * v.w,
				a [2, 0] * v.x + a [2, 1] * v.y + a [2, 2] * v.z + a [2, 3] * v.w,
				a [3, 0] * v.x + a [3, 1] * v.y + a [3, 2] * v.z + a [3, 3] * v.w);
		}
		public Vector3 MultiplyPoint (Vector3 p) { return this * new Vector4 (p.x, p.y, p.z, 1f); }
		public Vector3 MultiplyVector (Vector3 p) { return this * new Vector4 (p.x, p.y, p.z, 0f); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Epsilon = float.Epsilon;
		public const float Infinity = float.PositiveInfinity;
		public static float Abs (float v) { return Math.Abs (v); }
		public static int Abs (int v) { return Math.Abs (v); }
		public static float Min (float a, float b) { return a < b ? a : b; }
		public static int Min (int a, int b) { return a < b ? a : b; }
		public static float Max (float a, float b) { return a > b ? a : b; }
		public static int Max (int a, int b) { return a > b ? a : b; }
		public static float Clamp (float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
		public static int Clamp (int v, int min, int max) { return v < min ? min : (v > max ? max : v); }
		public static float Clamp01 (float v) { return Clamp (v, 0f, 1f); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01 (t); }
		public static float InverseLerp (float a, float b, float v) { return a != b ? Clamp01 ((v - a) / (b - a)) : 0f; }
		public static float MoveTowards (float cur, float target, float maxDelta)
		{
			return Math.Abs (target - cur) <= maxDelta ? target : cur + Math.Sign (target - cur) * maxDelta;
		}
		public static float Sqrt (float v) { return (float)Math.Sqrt (v); }
		public static float Pow (float v, float p) { return (float)Math.Pow (v, p); }
		public static float Sin (float v) { return (float)Math.Sin (v); }
		public static float Cos (float v) { return (float)Math.Cos (v); }
		public static float Tan (float v) { return (float)Math.Tan (v); }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2 (y, x); }
		public static float Floor (float v) { return (float)Math.Floor (v); }
		public static int FloorToInt (float v) { return (int)Math.Floor (v); }
		public static int CeilToInt (float v) { return (int)Math.Ceiling (v); }
		public static int RoundToInt (float v) { return (int)Math.Round (v, MidpointRounding.ToEven); }
		public static float Sign (float v) { return v >= 0f ? 1f : -1f; }
		public static bool Approximately (float a, float b) { return Math.Abs (a - b) < Math.Max (1e-6f * Math.Max (Math.Abs (a), Math.Abs (b)), 1e-6f); }
		public static float Repeat (float t, float length) { return Clamp (t - Floor (t / length) * length, 0f, length); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color (float r, float g, float b) : this (r, g, b, 1f) { }
		public static Color white { get { return new Color (1f, 1f, 1f); } }
		public static Color black { get { return new Color (0f, 0f, 0f); } }
		public static Color clear { get { return new Color (0f, 0f, 0f, 0f); } }
		public static Color red { get { return new Color (1f, 0f, 0f); } }
		public static Color green { get { return new Color (0f, 1f, 0f); } }
		public static Color blue { get { return new Color (0f, 0f, 1f); } }
		public static Color yellow { get { return new Color (1f, 0.92156863f, 0.015686275f); } }
		public static Color magenta { get { return new Color (1f, 0f, 1f); } }
		public static Color gray { get { return new Color (0.5f, 0.5f, 0.5f); } }
		public static Color Lerp (Color x, Color y, float t)
		{
			t = Mathf.Clamp01 (t);
			return new Color (x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
		public static bool operator == (Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator != (Color x, Color y) { return !(x == y); }
		public override bool Equals (object o) { return o is Color && this == (Color)o; }
		public override int GetHashCode () { return r.GetHashCode () ^ g.GetHashCode () ^ b.GetHashCode () ^ a.GetHashCode (); }
		public override string ToString () { return string.Format ("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }
		public bool Contains (Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }
		public override string ToString () { return string.Format ("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}

	public static class Random
	{
		static System.Random generator = new System.Random ();
		public static void InitState (int seed) { generator = new System.Random (seed); }
		public static float value { get { return (float)generator.NextDouble (); } }
		public static float Range (float min, float max) { return min + (max - min) * value; }
		public static int Range (int min, int max) { return max > min ? generator.Next (min, max) : min; }
	}

	public struct Ray
	{
		public Vector3 origin;
		Vector3 dir;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
		public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
		public Vector3 GetPoint (float distance) { return origin + dir * distance; }
	}
}
