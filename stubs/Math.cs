// Stand-in for the Unity engine: vectors, rotations and Mathf, left-handed and in degrees as in Unity.
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 one => new Vector3 (1, 1, 1);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public float magnitude => MathF.Sqrt (x * x + y * y + z * z);
		internal float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float f) => new Vector3 (a.x * f, a.y * f, a.z * f);
	}

	public struct Quaternion {
		N.Quaternion q;

		Quaternion (N.Quaternion q) {
			this.q = q;
		}
		public static Quaternion identity => new Quaternion (N.Quaternion.Identity);
		// Turns about Z, then X, then Y, as Unity does.
		public static Quaternion Euler (float x, float y, float z) => new Quaternion (N.Quaternion.CreateFromYawPitchRoll (y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		public static Quaternion Inverse (Quaternion r) => new Quaternion (N.Quaternion.Inverse (r.q));
		public static Quaternion LookRotation (Vector3 f) => Euler (-Deg (MathF.Asin (f.y / f.magnitude)), Deg (MathF.Atan2 (f.x, f.z)), 0);
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (a.q * b.q);
		public static Vector3 operator * (Quaternion r, Vector3 v) {
			N.Vector3 t = N.Vector3.Transform (new N.Vector3 (v.x, v.y, v.z), r.q);
			return new Vector3 (t.X, t.Y, t.Z);
		}
		public Vector3 eulerAngles {
			get {
				Vector3 f = this * Vector3.forward, u = this * Vector3.up, r = this * new Vector3 (1, 0, 0);
				return new Vector3 (Deg (MathF.Asin (Math.Clamp (-f.y, -1, 1))), Deg (MathF.Atan2 (f.x, f.z)), Deg (MathF.Atan2 (r.y, u.y)));
			}
		}
		// Rounded, so that -0.00001 does not read as 360.
		static float Deg (float rad) => (float)Math.Round ((rad * Mathf.Rad2Deg % 360 + 360) % 360, 4) % 360;
	}

	public static class Mathf {
		public const float PI = MathF.PI, Deg2Rad = PI / 180, Rad2Deg = 180 / PI;

		public static float Sqrt (float f) => MathF.Sqrt (f);
		public static float Pow (float f, float p) => MathF.Pow (f, p);
		public static float Atan (float f) => MathF.Atan (f);
	}
}
