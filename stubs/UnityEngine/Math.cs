// Stand-in for the Unity engine, not Unity: vectors, colours, Mathf and Random.
namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get { return new Vector2(0, 0); }
		}

		public float sqrMagnitude {
			get { return x * x + y * y; }
		}

		public static Vector2 operator *(Vector2 v, float d) {
			return new Vector2(v.x * d, v.y * d);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf {
		public static float Abs(float f) { return System.Math.Abs(f); }
		public static float Sign(float f) { return f >= 0 ? 1f : -1f; }
		public static float Min(float a, float b) { return System.Math.Min(a, b); }
		public static float Max(float a, float b) { return System.Math.Max(a, b); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int CeilToInt(float f) { return (int)System.Math.Ceiling(f); }
		public static float Sqrt(float f) { return (float)System.Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)System.Math.Pow(f, p); }
		public static float Cos(float f) { return (float)System.Math.Cos(f); }
		public static float Sin(float f) { return (float)System.Math.Sin(f); }
		public static float Atan2(float y, float x) { return (float)System.Math.Atan2(y, x); }
	}

	public static class Random {
		private static readonly System.Random _generator = new System.Random();

		/// <summary>
		/// The maximum is exclusive for whole numbers and inclusive for floats, as in Unity.
		/// </summary>
		public static int Range(int min, int max) {
			return _generator.Next(min, max);
		}

		public static float Range(float min, float max) {
			// NextDouble stays below 1, so this stub never returns max exactly, unlike Unity,
			// where the float maximum is inclusive.
			return min + (float)_generator.NextDouble() * (max - min);
		}
	}
}
