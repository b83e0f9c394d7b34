// A plain stand-in for the Unity engine: the frame loop that the example and the tests drive in
// the host's place. It is the stand-in's own class, not Unity's.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Host {
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<GameObject> destroyQueue = new List<GameObject> ();
		internal static string levelToLoad;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)> ();
		static bool building;

		/// <summary>
		/// The builder creates the scene's objects, as a scene file would hold them.
		/// </summary>
		public static void Register (string scene, Action build) {
			scenes[scene] = build;
		}

		/// <summary>
		/// Starts the game afresh at the scene: every object goes, kept ones too, and time starts at 0.
		/// </summary>
		public static void Start (string scene) {
			levelToLoad = scene;
			foreach (GameObject go in objects) {
				go.kept = false;
			}
			Time.time = 0;
			Input.touches = new Touch[0];
			EndFrame ();
		}

		/// <summary>
		/// Takes the object and its children out of the scene: a prefab, which Instantiate clones.
		/// </summary>
		public static GameObject Prefab (GameObject go) {
			foreach (GameObject part in go.Tree ().ToList ()) {
				objects.Remove (part);
			}
			return go;
		}

		/// <summary>
		/// Runs one frame with these touches, in screen pixels: Start and Update, trigger enters,
		/// then destroys and the level load at its end.
		/// </summary>
		public static void Frame (params Vector2[] touches) {
			Time.time += Time.deltaTime;
			Input.touches = touches.Select (p => new Touch { position = p }).ToArray ();
			foreach (MonoBehaviour behaviour in Running ().Where (b => !b.started)) {
				behaviour.started = true;
				behaviour.Call ("Start");
			}
			foreach (MonoBehaviour behaviour in Running ().Where (b => b.started)) {
				behaviour.Call ("Update");
			}
			Triggers ();
			EndFrame ();
		}

		static List<MonoBehaviour> Running () {
			return Object.FindObjectsOfType<MonoBehaviour> ().Where (b => b.enabled && b.awoken).ToList ();
		}

		/// <summary>
		/// Calls OnTriggerEnter on both objects for each pair of colliders that begins to overlap.
		/// </summary>
		static void Triggers () {
			List<Collider> live = Physics.Live ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < live.Count; i++) {
				for (int j = i + 1; j < live.Count; j++) {
					if (live[i].gameObject != live[j].gameObject && Physics.Overlap (live[i], live[j])) {
						now.Add ((live[i], live[j]));
					}
				}
			}
			foreach ((Collider a, Collider b) in now.Where (pair => !overlapping.Contains (pair)).ToList ()) {
				a.gameObject.components.OfType<MonoBehaviour> ().ToList ().ForEach (m => m.Call ("OnTriggerEnter", b));
				b.gameObject.components.OfType<MonoBehaviour> ().ToList ().ForEach (m => m.Call ("OnTriggerEnter", a));
			}
			overlapping = now;
		}

		static void EndFrame () {
			DestroyQueued ();
			if (levelToLoad != null) {
				string scene = levelToLoad;
				levelToLoad = null;
				foreach (GameObject go in objects.Where (go => go.transform.parent == null && !go.kept).ToList ()) {
					go.MarkDestroyed ();
				}
				building = true;
				scenes[scene] ();
				building = false;
				Application.loadedLevelName = scene;
				foreach (GameObject go in objects.Where (go => go.transform.parent == null).ToList ()) {
					Wake (go);
				}
				DestroyQueued ();
			}
		}

		static void DestroyQueued () {
			foreach (GameObject go in destroyQueue.Distinct ().ToList ()) {
				go.transform.parent?.children.Remove (go.transform);
				go.MarkDestroyed ();
			}
			destroyQueue.Clear ();
		}

		/// <summary>
		/// Awake for each behaviour of an active object in the scene that has not woken yet.
		/// </summary>
		internal static void Wake (GameObject root) {
			if (building || !root.activeInHierarchy || !objects.Contains (root)) {
				return;
			}
			foreach (MonoBehaviour behaviour in root.Tree ().SelectMany (go => go.components.OfType<MonoBehaviour> ()).Where (b => !b.awoken).ToList ()) {
				behaviour.awoken = true;
				behaviour.Call ("Awake");
			}
		}
	}
}
