// A plain stand-in of the Unity engine (not the engine): vectors, colours, bounds, time.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x; this.y = y; this.z = z;
		}

		public float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Math.Clamp(t, 0, 1);
		}
	}

	// Kept as angles about the axes; it turns nothing else.
	public struct Quaternion {
		public Vector3 eulerAngles;
	}

	public struct Bounds {
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) {
			this.center = center; this.size = size;
		}

		public bool Contains(Vector3 point) {
			Vector3 d = point - center;
			return Math.Abs(d.x) * 2 <= size.x && Math.Abs(d.y) * 2 <= size.y && Math.Abs(d.z) * 2 <= size.z;
		}

		/// <summary>
		/// Boxes that only touch don't intersect here, while Unity's Intersects counts touching
		/// faces.
		/// </summary>
		public bool Intersects(Bounds other) {
			Vector3 d = other.center - center;
			return Math.Abs(d.x) * 2 < size.x + other.size.x && Math.Abs(d.y) * 2 < size.y + other.size.y && Math.Abs(d.z) * 2 < size.z + other.size.z;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) {
			this.r = r; this.g = g; this.b = b; this.a = a;
		}

		/// <summary>
		/// Unity's yellow is (1, 0.92, 0.016, 1), not this pure (1, 1, 0).
		/// </summary>
		public static Color yellow { get { return new Color(1, 1, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color black { get { return new Color(0, 0, 0); } }
	}

	public struct Color32 {
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a) {
			this.r = r; this.g = g; this.b = b; this.a = a;
		}

		public static implicit operator Color(Color32 c) {
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public static class Mathf {
		public static float Sin(float f) {
			return (float)Math.Sin(f);
		}
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1;
	}
}
