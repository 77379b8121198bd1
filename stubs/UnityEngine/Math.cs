// Stand-in for the Unity host: vectors, rotations, matrices, colours and random numbers, with
// Unity's meaning (left-handed, degrees, Quaternion.Euler turning about z, then x, then y).
using System;
using Num = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		internal Num.Vector3 N { get { return new Num.Vector3(x, y, z); } }
		internal static Vector3 From(Num.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion Euler(float x, float y, float z)
		{
			return From(Num.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		}
		public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			Vector3 f = forward.normalized;
			if (f.sqrMagnitude == 0) { return identity; }
			Vector3 r = Vector3.Cross(up, f).normalized;
			if (r.sqrMagnitude == 0) { r = Vector3.Cross(Math.Abs(f.x) < 0.9f ? Vector3.right : Vector3.forward, f).normalized; }
			Vector3 u = Vector3.Cross(f, r);
			return From(Num.Quaternion.CreateFromRotationMatrix(new Num.Matrix4x4(r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1)));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return From(Num.Quaternion.Normalize(Num.Quaternion.Slerp(a.N, b.N, Mathf.Clamp01(t)))); }
		public static Quaternion Inverse(Quaternion q) { return From(Num.Quaternion.Inverse(q.N)); }

		public static Quaternion operator *(Quaternion a, Quaternion b) { return From(a.N * b.N); }
		public static Vector3 operator *(Quaternion q, Vector3 v) { return Vector3.From(Num.Vector3.Transform(v.N, q.N)); }

		internal Num.Quaternion N { get { return new Num.Quaternion(x, y, z, w); } }
		internal static Quaternion From(Num.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }
	}

	/// <summary>Stored as System.Numerics' row-vector matrix; a * b applies b first, as in Unity.</summary>
	public struct Matrix4x4
	{
		internal Num.Matrix4x4 m;
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			return new Matrix4x4 { m = Num.Matrix4x4.CreateScale(s.N) * Num.Matrix4x4.CreateFromQuaternion(q.N) * Num.Matrix4x4.CreateTranslation(pos.N) };
		}
		public Matrix4x4 inverse { get { Num.Matrix4x4 i; Num.Matrix4x4.Invert(m, out i); return new Matrix4x4 { m = i }; } }
		public Vector3 MultiplyPoint3x4(Vector3 p) { return Vector3.From(Num.Vector3.Transform(p.N, m)); }
		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) { return new Matrix4x4 { m = b.m * a.m }; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color operator *(Color c, float d) { return new Color(c.r * d, c.g * d, c.b * d, c.a * d); }
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }
		public bool Intersects(Bounds o)
		{
			return min.x <= o.max.x && o.min.x <= max.x && min.y <= o.max.y && o.min.y <= max.y && min.z <= o.max.z && o.min.z <= max.z;
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0, 1); }
	}

	public static class Random
	{
		static System.Random _r = new System.Random(0);
		/// <summary>Setting the seed makes the following draws repeat; Engine.Reset sets it to 0.</summary>
		public static int seed { set { _r = new System.Random(value); } }
		public static float value { get { return (float)_r.NextDouble(); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		/// <summary>The maximum is excluded, as in Unity.</summary>
		public static int Range(int min, int max) { return max > min ? _r.Next(min, max) : min; }
		public static Vector3 onUnitSphere
		{
			get
			{
				Vector3 v;
				do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1 || v.sqrMagnitude < 1e-4f);
				return v.normalized;
			}
		}
		public static Vector3 insideUnitSphere { get { return onUnitSphere * (float)Math.Pow(value, 1 / 3.0); } }
	}
}
