// Stand-in for the Unity engine: vectors, rotations, colours and the math helpers the scripts use.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3 (0f, 0f, 0f); }
		}

		public static Vector3 one
		{
			get { return new Vector3 (1f, 1f, 1f); }
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt (Dot (this, this)); }
		}

		public Vector3 normalized
		{
			get { return magnitude > 1e-5f ? this * (1f / magnitude) : zero; }
		}

		internal static float Dot (Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static float Distance (Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator * (float d, Vector3 a)
		{
			return a * d;
		}

		/// <summary>
		/// Equal within Unity's tolerance of 1e-5 in distance.
		/// </summary>
		public static bool operator == (Vector3 a, Vector3 b)
		{
			return Dot (a - b, a - b) < 1e-10f;
		}

		public static bool operator != (Vector3 a, Vector3 b)
		{
			return !(a == b);
		}

		public override string ToString ()
		{
			return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion (0f, 0f, 0f, 1f); }
		}

		/// <summary>
		/// Turns +z toward forward, with y up: a yaw then a pitch. A zero vector gives identity.
		/// </summary>
		public static Quaternion LookRotation (Vector3 forward)
		{
			if (forward.magnitude < 1e-5f)
			{
				return identity;
			}
			forward = forward.normalized;
			double yaw = Math.Atan2 (forward.x, forward.z) / 2, pitch = -Math.Asin (forward.y) / 2;
			float sy = (float)Math.Sin (yaw), cy = (float)Math.Cos (yaw), sp = (float)Math.Sin (pitch), cp = (float)Math.Cos (pitch);
			return new Quaternion (cy * sp, sy * cp, -sy * sp, cy * cp);
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp (t, 0f, 1f);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, sign = dot < 0f ? -1f : 1f;
			double angle = Math.Acos (Math.Min (1f, dot * sign));
			float wa = 1f - t, wb = t * sign;
			if (angle > 1e-3)
			{
				wa = (float)(Math.Sin ((1f - t) * angle) / Math.Sin (angle));
				wb = (float)(Math.Sin (t * angle) / Math.Sin (angle)) * sign;
			}
			return new Quaternion (wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
		}
	}

	public static class Mathf
	{
		public static float Lerp (float a, float b, float t)
		{
			return a + (b - a) * Clamp (t, 0f, 1f);
		}

		public static float Clamp (float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}

		public static float MoveTowards (float current, float target, float maxDelta)
		{
			return Math.Abs (target - current) <= maxDelta ? target : current + Math.Sign (target - current) * maxDelta;
		}
	}

	public static class Random
	{
		internal static System.Random rng = new System.Random (0);

		/// <summary>
		/// max is excluded; Range(0, 0) gives 0.
		/// </summary>
		public static int Range (int min, int max)
		{
			return max > min ? rng.Next (min, max) : min;
		}

		public static float Range (float min, float max)
		{
			return min + (float)rng.NextDouble () * (max - min);
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do
				{
					v = new Vector3 (Range (-1f, 1f), Range (-1f, 1f), Range (-1f, 1f));
				} while (v.magnitude > 1f);
				return v;
			}
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white
		{
			get { return new Color (1f, 1f, 1f); }
		}

		public static Color grey
		{
			get { return new Color (0.5f, 0.5f, 0.5f); }
		}

		public static Color red
		{
			get { return new Color (1f, 0f, 0f); }
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public enum TextAnchor
	{
		LowerCenter
	}

	public enum TextureFormat
	{
		RGB24
	}

	public enum ForceMode
	{
		Impulse
	}
}
