// Stand-in for the Unity engine's math types: Vector2, Vector3, Quaternion, Color, Rect, Mathf
// and Random, with the members the game's scripts call.
using System;

namespace UnityEngine
{
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 right { get { return new Vector2(1, 0); } }
		public float sqrMagnitude { get { return x * x + y * y; } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public override string ToString() {
			return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ")";
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y) : this(x, y, 0) {
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 Scale(Vector3 a, Vector3 b) {
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			t = Mathf.Clamp01(t);
			return a + (b - a) * t;
		}

		public override string ToString() {
			return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")";
		}
	}

	/// <summary>Kept as Euler angles: the game only sets and reads rotations about z.</summary>
	public struct Quaternion {
		/// <summary>
		/// The angles are kept exactly as they were set, so reading eulerAngles back can give -90
		/// or 450 for z, and turning from physics keeps adding past 360. Unity converts them to a
		/// quaternion and reads the angles back within 0 to 360, so those two would come back as
		/// 270 and 90.
		/// </summary>
		public Vector3 eulerAngles;

		public static Quaternion identity { get { return new Quaternion(); } }

		public static Quaternion Euler(float x, float y, float z) {
			return new Quaternion { eulerAngles = new Vector3(x, y, z) };
		}

		public static Quaternion Euler(Vector3 euler) {
			return new Quaternion { eulerAngles = euler };
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 p) {
			return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		}
	}

	public static class Mathf {
		public const float Rad2Deg = (float)(180.0 / Math.PI);

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Clamp01(float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Random {
		static System.Random generator = new System.Random();

		public static int seed {
			set { generator = new System.Random(value); }
		}

		/// <summary>The upper bound is excluded; a range with min == max gives min.</summary>
		public static int Range(int min, int max) {
			return max <= min ? min : generator.Next(min, max);
		}

		/// <summary>
		/// max is never returned here, because NextDouble stays below 1. Unity's float Range can
		/// return max.
		/// </summary>
		public static float Range(float min, float max) {
			return min + (float)generator.NextDouble() * (max - min);
		}
	}
}
