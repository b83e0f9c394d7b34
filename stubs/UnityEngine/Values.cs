// A plain stand-in for the Unity engine: vectors, colours and the maths that the scripts use.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up => new Vector3 (0, 1, 0);

		public void Set (float newX, float newY, float newZ) {
			x = newX;
			y = newY;
			z = newZ;
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			t = Mathf.Clamp01 (t);
			return a + (b - a) * t;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);

		/// <summary>
		/// Approximate, as in Unity: vectors closer than 1e-5 are equal.
		/// </summary>
		public static bool operator == (Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return d.x * d.x + d.y * d.y + d.z * d.z < 9.99999944E-11f;
		}

		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);
	}

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
	}

	public struct Quaternion {
		public static Quaternion identity => new Quaternion ();
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black => new Color (0, 0, 0, 1);
		public static Color white => new Color (1, 1, 1, 1);
		public static Color yellow => new Color (1, 0.92156863f, 0.015686275f, 1);

		public static implicit operator Color (Color32 c) => new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	}

	public struct Color32 {
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32 (byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf {
		public static float Abs (float f) => Math.Abs (f);

		public static float Clamp01 (float value) => Math.Clamp (value, 0f, 1f);

		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp01 (t);
	}

	public static class Random {
		static readonly System.Random generator = new System.Random ();

		/// <summary>
		/// Leaves out the maximum; returns min when the range is empty.
		/// </summary>
		public static int Range (int min, int max) {
			return max <= min ? min : generator.Next (min, max);
		}

		/// <summary>
		/// Takes in both ends.
		/// </summary>
		public static float Range (float min, float max) {
			return min + (max - min) * generator.Next (0, (1 << 24) + 1) / (1 << 24);
		}
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;

		public Ray (Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public struct Touch {
		public Vector2 position { get; set; }
	}

	public enum TextAnchor {
		/// <summary>
		/// Only two of Unity's anchors, with Unity's values; UpperLeft (0) and the middle and lower
		/// anchors are absent.
		/// </summary>
		UpperCenter = 1,
		UpperRight = 2
	}

	public class TextAreaAttribute : Attribute {
		/// <summary>
		/// The line counts are dropped here, whereas Unity's attribute keeps them in its minLines
		/// and maxLines fields.
		/// </summary>
		public TextAreaAttribute (int minLines, int maxLines) {
		}
	}

	public class HideInInspectorAttribute : Attribute {
	}
}
