// A plain stand-in for the Unity engine: time, screen, input, camera, physics, animation and audio.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		/// <summary>
		/// Each frame lasts a fixed 1/60 s.
		/// </summary>
		public static float deltaTime => 1f / 60;
		public static float time { get; internal set; }
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 1280 by 720 in this stub, whereas Unity's Screen.width and Screen.height report
		/// the current window's size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
	}

	public static class Application {
		static string dataPath = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity3d", "DefaultCompany", "Game");

		/// <summary>
		/// A folder that exists: the user's own by default; tests point it elsewhere.
		/// </summary>
		public static string persistentDataPath {
			get => Directory.CreateDirectory (dataPath).FullName;
			set => dataPath = value;
		}

		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// Loads the scene at the end of the frame.
		/// </summary>
		public static void LoadLevel (string name) {
			Host.levelToLoad = name;
		}
	}

	public static class Input {
		public static Touch[] touches { get; internal set; } = new Touch[0];
	}

	/// <summary>
	/// An orthographic view 10 units high, centred on the camera's x and y; screen pixels start at
	/// the bottom left.
	/// </summary>
	public class Camera : Behaviour {
		static float unitsPerPixel => 10f / Screen.height;

		public static Camera main => GameObject.FindGameObjectsWithTag ("MainCamera").Select (go => go.GetComponent<Camera> ()).FirstOrDefault (c => c != null);

		public Ray ScreenPointToRay (Vector3 position) {
			Vector3 origin = transform.position;
			origin.x += (position.x - Screen.width / 2f) * unitsPerPixel;
			origin.y += (position.y - Screen.height / 2f) * unitsPerPixel;
			return new Ray (origin, new Vector3 (0, 0, 1));
		}

		public Vector3 WorldToScreenPoint (Vector3 position) {
			Vector3 d = position - transform.position;
			return new Vector3 (d.x / unitsPerPixel + Screen.width / 2f, d.y / unitsPerPixel + Screen.height / 2f, d.z);
		}
	}

	public class Collider : Component {
		public bool enabled { get; set; } = true;

		internal Vector3 center => transform.position;
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3 (1, 1, 1);

		internal Vector3 Closest (Vector3 p) {
			Vector3 c = center;
			return new Vector3 (Math.Clamp (p.x, c.x - size.x / 2, c.x + size.x / 2), Math.Clamp (p.y, c.y - size.y / 2, c.y + size.y / 2), Math.Clamp (p.z, c.z - size.z / 2, c.z + size.z / 2));
		}
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public static class Physics {
		/// <summary>
		/// The nearest enabled collider of an active object that the ray (along z) passes through.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit ();
			float nearest = float.MaxValue;
			foreach (Collider collider in Live ()) {
				Vector3 c = collider.center;
				// The ray's direction is never read: every ray is taken to run along z from its
				// origin, whereas Unity's Raycast follows the ray's own direction.
				float dx = ray.origin.x - c.x, dy = ray.origin.y - c.y, entry;
				if (collider is BoxCollider box) {
					if (Math.Abs (dx) > box.size.x / 2 || Math.Abs (dy) > box.size.y / 2) {
						continue;
					}
					entry = c.z - box.size.z / 2;
				} else {
					float r = ((SphereCollider)collider).radius, d2 = dx * dx + dy * dy;
					if (d2 > r * r) {
						continue;
					}
					entry = c.z - (float)Math.Sqrt (r * r - d2);
				}
				if (entry - ray.origin.z < nearest) {
					nearest = entry - ray.origin.z;
					hitInfo.collider = collider;
				}
			}
			return hitInfo.collider != null;
		}

		internal static List<Collider> Live () {
			return Object.FindObjectsOfType<Collider> ().Where (c => c.enabled).ToList ();
		}

		internal static bool Overlap (Collider a, Collider b) {
			if (a is BoxCollider boxA && b is BoxCollider boxB) {
				Vector3 d = boxA.center - boxB.center, s = (boxA.size + boxB.size) * 0.5f;
				return Math.Abs (d.x) <= s.x && Math.Abs (d.y) <= s.y && Math.Abs (d.z) <= s.z;
			}
			SphereCollider sphere = a as SphereCollider ?? (SphereCollider)b;
			Collider other = sphere == a ? b : a;
			Vector3 near = other is BoxCollider box ? box.Closest (sphere.center) : other.center;
			float reach = sphere.radius + (other is SphereCollider otherSphere ? otherSphere.radius : 0);
			Vector3 gap = near - sphere.center;
			return gap.x * gap.x + gap.y * gap.y + gap.z * gap.z <= reach * reach;
		}
	}

	/// <summary>
	/// Keeps its parameters; it has no clips.
	/// </summary>
	public class Animator : Behaviour {
		Dictionary<string, bool> parameters = new Dictionary<string, bool> ();

		internal override void Cloned () {
			parameters = new Dictionary<string, bool> (parameters);
		}

		public void SetBool (string name, bool value) {
			parameters[name] = value;
		}

		public bool GetBool (string name) {
			return parameters.TryGetValue (name, out bool value) && value;
		}

		/// <summary>
		/// The trigger stays true until ResetTrigger, because no state machine consumes it as
		/// Unity's Animator does when a transition fires.
		/// </summary>
		public void SetTrigger (string name) {
			parameters[name] = true;
		}

		public void ResetTrigger (string name) {
			parameters[name] = false;
		}
	}

	public class AudioClip : Object {
		public AudioClip (string name) {
			this.name = name;
		}
	}

	public class AudioSource : Behaviour {
		bool playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;

		/// <summary>
		/// Disabling the source stops it.
		/// </summary>
		public override bool enabled {
			get => base.enabled;
			set {
				base.enabled = value;
				playing &= value;
			}
		}

		/// <summary>
		/// Only disabling the source clears this, since no clip length is tracked, whereas Unity
		/// turns isPlaying false when a non-looping clip ends.
		/// </summary>
		public bool isPlaying => playing;

		public void Play () {
			playing = enabled && clip != null;
		}
	}
}
