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
		public static Vector2 up { get { return new Vector2 (0f, 1f); } }
		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0f); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
		public override string ToString () { return string.Format ("({0:F2}, {1:F2})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3 (1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3 (0f, 1f, 0f); } }
		public static Vector3 forward { get { return new Vector3 (0f, 0f, 1f); } }
		public static Vector3 right { get { return new Vector3 (1f, 0f, 0f); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt (sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public void Normalize () { this = normalized; }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01 (t); return a + (b - a) * t; }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		public override string ToString () { return string.Format ("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4 (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static implicit operator Vector4 (Vector3 v) { return new Vector4 (v.x, v.y, v.z, 0f); }
		public static implicit operator Vector3 (Vector4 v) { return new Vector3 (v.x, v.y, v.z); }
		public override string ToString () { return string.Format ("({0:F2}, {1:F2}, {2:F2}, {3:F2})", x, y, z, w); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion (0f, 0f, 0f, 1f); } }

		static Quaternion AngleAxis (float angle, Vector3 axis)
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

		static float Dot (Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }
		public static Quaternion Inverse (Quaternion q) { return new Quaternion (-q.x, -q.y, -q.z, q.w); }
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
		public override string ToString () { return string.Format ("({0:F3}, {1:F3}, {2:F3}, {3:F3})", x, y, z, w); }
	}

	public struct Matrix4x4
	{
		// Row-major storage: m[row * 4 + column].
		float[] m;
		/// <summary>
		/// A matrix that was never written to reads as the identity here, so new Matrix4x4 () and
		/// default (Matrix4x4) both act as the identity. In Unity such a matrix is all zeros.
		/// </summary>
		float this [int r, int c] {
			get { return m == null ? (r == c ? 1f : 0f) : m [r * 4 + c]; }
			set { if (m == null) { m = new float[16]; m [0] = m [5] = m [10] = m [15] = 1f; } m [r * 4 + c] = value; }
		}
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
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public static float Abs (float v) { return Math.Abs (v); }
		public static float Min (float a, float b) { return a < b ? a : b; }
		public static int Min (int a, int b) { return a < b ? a : b; }
		public static float Max (float a, float b) { return a > b ? a : b; }
		public static int Max (int a, int b) { return a > b ? a : b; }
		public static float Clamp (float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
		public static int Clamp (int v, int min, int max) { return v < min ? min : (v > max ? max : v); }
		public static float Clamp01 (float v) { return Clamp (v, 0f, 1f); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01 (t); }
		public static float Sqrt (float v) { return (float)Math.Sqrt (v); }
		public static float Pow (float v, float p) { return (float)Math.Pow (v, p); }
		public static float Cos (float v) { return (float)Math.Cos (v); }
		public static float Tan (float v) { return (float)Math.Tan (v); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color (float r, float g, float b) : this (r, g, b, 1f) { }
		public static Color white { get { return new Color (1f, 1f, 1f); } }
		public static Color magenta { get { return new Color (1f, 0f, 1f); } }
		public override string ToString () { return string.Format ("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override string ToString () { return string.Format ("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}

	public static class Random
	{
		static System.Random generator = new System.Random ();
		/// <summary>
		/// The seed goes into System.Random, so a given seed gives a different sequence here than
		/// in Unity, which uses its own generator.
		/// </summary>
		public static void InitState (int seed) { generator = new System.Random (seed); }
		/// <summary>
		/// NextDouble never returns 1, so this value lies in [0, 1). Unity's Random.value can also
		/// return 1.
		/// </summary>
		public static float value { get { return (float)generator.NextDouble (); } }
		public static int Range (int min, int max) { return max > min ? generator.Next (min, max) : min; }
	}

	public struct Ray
	{
		public Vector3 origin;
		Vector3 dir;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
		public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
	}
}
