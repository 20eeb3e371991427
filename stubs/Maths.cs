// Stand-in for Unity (UnityEngine): the vectors, rotations, rects, colours and Mathf that the
// game's scripts call, with plain maths. Not Unity's code; see README.md.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 forward => new Vector3 (0, 0, 1);
		public static Vector3 right => new Vector3 (1, 0, 0);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 left => new Vector3 (-1, 0, 0);

		// Unit length; zero stays zero.
		public Vector3 normalized {
			get {
				float length = (float)Math.Sqrt (x * x + y * y + z * z);
				// Only an exactly zero length is kept as is; any other vector, however short, is
				// divided by its length, whereas Unity's normalized gives a zero vector for one
				// too small to normalize.
				return length == 0 ? this : this * (1 / length);
			}
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator * (Vector3 a, float f) => new Vector3 (a.x * f, a.y * f, a.z * f);

		public override string ToString () => FormattableString.Invariant ($"({x:0.####}, {y:0.####}, {z:0.####})");
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion AngleAxis (float degrees, Vector3 axis) {
			axis = axis.normalized;
			float s = (float)Math.Sin (degrees * Math.PI / 360);
			return new Quaternion (axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos (degrees * Math.PI / 360));
		}

		// Degrees, applied z first, then x, then y.
		public static Quaternion Euler (float x, float y, float z) => AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		public static Quaternion Euler (Vector3 euler) => Euler (euler.x, euler.y, euler.z);

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		// Rotates v: v + w t + u × t, where u is the vector part and t = 2 u × v.
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
			return new Vector3 (v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz, v.z + q.w * tz + q.x * ty - q.y * tx);
		}

		public override string ToString () => FormattableString.Invariant ($"({x:0.####}, {y:0.####}, {z:0.####}, {w:0.####})");
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains (Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;

		public override string ToString () => FormattableString.Invariant ($"({x}, {y}, {width}, {height})");
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white => new Color (1, 1, 1, 1);
		public static Color red => new Color (1, 0, 0, 1);

		public override string ToString () => FormattableString.Invariant ($"RGBA({r}, {g}, {b}, {a})");
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) => value < min ? min : value > max ? max : value;
		// Halves to even, as Math.Round.
		public static float Round (float f) => (float)Math.Round (f);
		public static int FloorToInt (float f) => (int)Math.Floor (f);
	}
}
