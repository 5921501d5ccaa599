// Stand-in for the game engine's (UnityEngine 4.x) math types: Vector2, Vector3, Quaternion, Matrix4x4, Color, Rect,
// Mathf and Random, with the engine's conventions (left-handed, y up, Euler angles applied z, x, then y).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public override string ToString ()
		{
			return string.Format ("({0:F1}, {1:F1})", x, y);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 left { get { return new Vector3 (-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }

		public float this [int i]
		{
			get { return i == 0 ? x : i == 1 ? y : z; }
		}

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals (object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode () ^ z.GetHashCode (); }

		public static float Distance (Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float m = d.magnitude;
			return m <= maxDistanceDelta || m == 0 ? target : current + d / m * maxDistanceDelta;
		}

		public override string ToString ()
		{
			return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			double h = angle * Math.PI / 360;
			Vector3 a = axis.normalized * (float)Math.Sin (h);
			return new Quaternion (a.x, a.y, a.z, (float)Math.Cos (h));
		}

		public static Quaternion Euler (float x, float y, float z)
		{
			return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		}

		public static Quaternion Inverse (Quaternion q)
		{
			return new Quaternion (-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Cross (u, v) * 2;
			return v + t * q.w + Cross (u, t);
		}

		static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01 (t);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0)
			{
				b = new Quaternion (-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			float wa = 1 - t;
			float wb = t;
			if (dot < 0.9995f)
			{
				double angle = Math.Acos (dot);
				wa = (float)(Math.Sin ((1 - t) * angle) / Math.Sin (angle));
				wb = (float)(Math.Sin (t * angle) / Math.Sin (angle));
			}
			Quaternion q = new Quaternion (a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
			float m = (float)Math.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion (q.x / m, q.y / m, q.z / m, q.w / m);
		}
	}

	public struct Matrix4x4
	{
		float[] m;

		float this [int r, int c]
		{
			get { return m == null ? (r == c ? 1 : 0) : m[r * 4 + c]; }
		}

		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 ax = q * Vector3.right * s.x;
			Vector3 ay = q * Vector3.up * s.y;
			Vector3 az = q * Vector3.forward * s.z;
			return new Matrix4x4 { m = new float[] { ax.x, ay.x, az.x, pos.x, ax.y, ay.y, az.y, pos.y, ax.z, ay.z, az.z, pos.z, 0, 0, 0, 1 } };
		}

		public static Matrix4x4 operator * (Matrix4x4 a, Matrix4x4 b)
		{
			float[] r = new float[16];
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					for (int k = 0; k < 4; k++)
						r[i * 4 + j] += a[i, k] * b[k, j];
			return new Matrix4x4 { m = r };
		}

		public Vector3 MultiplyPoint (Vector3 v)
		{
			return MultiplyVector (v) + new Vector3 (this[0, 3], this[1, 3], this[2, 3]);
		}

		public Vector3 MultiplyVector (Vector3 v)
		{
			return new Vector3 (
				this[0, 0] * v.x + this[0, 1] * v.y + this[0, 2] * v.z,
				this[1, 0] * v.x + this[1, 1] * v.y + this[1, 2] * v.z,
				this[2, 0] * v.x + this[2, 1] * v.y + this[2, 2] * v.z);
		}

		// The inverse of an affine matrix: the 3x3 part by its cofactors, then the translation.
		public Matrix4x4 inverse
		{
			get
			{
				float[] r = new float[16];
				float det = 0;
				for (int i = 0; i < 3; i++)
				{
					for (int j = 0; j < 3; j++)
					{
						r[j * 4 + i] = this[(i + 1) % 3, (j + 1) % 3] * this[(i + 2) % 3, (j + 2) % 3] - this[(i + 1) % 3, (j + 2) % 3] * this[(i + 2) % 3, (j + 1) % 3];
					}
					det += this[0, i] * r[i * 4];
				}
				for (int i = 0; i < 3; i++)
				{
					for (int j = 0; j < 3; j++)
					{
						r[i * 4 + j] /= det;
					}
				}
				Matrix4x4 inv = new Matrix4x4 { m = r };
				Vector3 t = -inv.MultiplyVector (new Vector3 (this[0, 3], this[1, 3], this[2, 3]));
				r[3] = t.x;
				r[7] = t.y;
				r[11] = t.z;
				r[15] = 1;
				return inv;
			}
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red { get { return new Color (1, 0, 0, 1); } }
		public static Color white { get { return new Color (1, 1, 1, 1); } }

		public override string ToString ()
		{
			return string.Format ("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
	}

	public static class Mathf
	{
		public static float Clamp01 (float value)
		{
			return value < 0 ? 0 : value > 1 ? 1 : value;
		}

		public static float Lerp (float a, float b, float t)
		{
			return a + (b - a) * Clamp01 (t);
		}

		public static float Repeat (float t, float length)
		{
			return t - (float)Math.Floor (t / length) * length;
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random ();

		// The integer form leaves out max.
		public static int Range (int min, int max)
		{
			return max <= min ? min : generator.Next (min, max);
		}

		// The float form takes max in.
		public static float Range (float min, float max)
		{
			return min + (float)(generator.NextDouble () * (max - min));
		}
	}
}
