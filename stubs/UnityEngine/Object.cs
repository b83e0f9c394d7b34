// A plain stand-in for the Unity engine: objects, components and their look-ups.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		/// <summary>
		/// As in Unity, a destroyed object compares equal to null.
		/// </summary>
		public static bool operator == (Object a, Object b) {
			if (a is null || b is null) {
				return (a is null || a.destroyed) && (b is null || b.destroyed);
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy (Object obj) {
			Host.destroyQueue.Add (obj as GameObject ?? ((Component)obj).gameObject);
		}

		public static void DontDestroyOnLoad (Object target) {
			(target as GameObject ?? ((Component)target).gameObject).kept = true;
		}

		/// <summary>
		/// Clones the object with its children and components, puts the clone in the scene and wakes it.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject clone = ((GameObject)original).Clone (null);
			clone.name = original.name + "(Clone)";
			clone.transform.position = position;
			Host.Wake (clone);
			return clone;
		}

		/// <summary>
		/// The components of type T on active objects, in creation order.
		/// </summary>
		public static T[] FindObjectsOfType<T> () where T : Component {
			return Host.objects.Where (go => go.activeInHierarchy).SelectMany (go => go.components.OfType<T> ()).ToArray ();
		}

		internal Component CloneComponent (Component c) {
			return (Component)c.MemberwiseClone ();
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		internal bool kept;
		bool activeSelf = true;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; }
		public GameObject gameObject => this;

		/// <summary>
		/// Adds the object to the scene; a UI object asks for typeof(RectTransform).
		/// </summary>
		public GameObject (string name, params Type[] components) : this (name, components.Contains (typeof (RectTransform))) {
			Host.objects.Add (this);
		}

		GameObject (string name, bool rect) {
			this.name = name;
			transform = rect ? new RectTransform () : new Transform ();
			transform.gameObject = this;
			this.components.Add (transform);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public bool active => activeInHierarchy;

		public void SetActive (bool value) {
			activeSelf = value;
			if (value) {
				Host.Wake (this);
			}
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T GetComponentInChildren<T> () {
			return GetComponentsInChildren<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// This object and its active children, depth first.
		/// </summary>
		public T[] GetComponentsInChildren<T> () {
			return Tree ().SelectMany (go => go.components.OfType<T> ()).ToArray ();
		}

		internal IEnumerable<GameObject> Tree () {
			yield return this;
			foreach (Transform child in transform.children.ToList ()) {
				if (child.gameObject.activeSelf) {
					foreach (GameObject go in child.gameObject.Tree ()) {
						yield return go;
					}
				}
			}
		}

		/// <summary>
		/// Calls the named method, of any access, on each of the object's MonoBehaviours, as an
		/// animation event does.
		/// </summary>
		public void SendMessage (string methodName) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToList ()) {
				behaviour.Call (methodName);
			}
		}

		public static GameObject Find (string name) {
			return Host.objects.FirstOrDefault (go => go.name == name && go.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return FindGameObjectsWithTag (tag).FirstOrDefault ();
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Host.objects.Where (go => go.tag == tag && go.activeInHierarchy).ToArray ();
		}

		internal GameObject Clone (Transform parent) {
			GameObject clone = new GameObject (name, transform is RectTransform) { tag = tag, layer = layer, activeSelf = activeSelf };
			Host.objects.Add (clone);
			clone.transform.SetParent (parent);
			clone.transform.localPosition = transform.localPosition;
			clone.transform.eulerAngles = transform.eulerAngles;
			foreach (Component component in components.Skip (1)) {
				Component copy = CloneComponent (component);
				copy.gameObject = clone;
				copy.Cloned ();
				clone.components.Add (copy);
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Clone (clone.transform);
			}
			return clone;
		}

		internal void MarkDestroyed () {
			destroyed = true;
			Host.objects.Remove (this);
			foreach (Component component in components) {
				component.destroyed = true;
			}
			foreach (Transform child in transform.children) {
				child.gameObject.MarkDestroyed ();
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> () {
			return gameObject.GetComponentInChildren<T> ();
		}

		/// <summary>
		/// Lets a clone stop sharing the original's state.
		/// </summary>
		internal virtual void Cloned () {
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public virtual bool enabled { get => isEnabled; set => isEnabled = value; }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		internal override void Cloned () {
			awoken = false;
			started = false;
		}

		/// <summary>
		/// Calls a message method of any access; as in Unity, an exception is logged and the frame
		/// goes on.
		/// </summary>
		internal void Call (string methodName, params object[] args) {
			MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) {
				return;
			}
			try {
				method.Invoke (this, method.GetParameters ().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine (e.InnerException);
			}
		}
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform> ();

		public Transform parent { get; private set; }
		public Vector3 localPosition { get; set; }
		public Vector3 eulerAngles { get; set; }

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public void Rotate (Vector3 eulers) {
			eulerAngles += eulers;
		}

		/// <summary>
		/// Keeps the world position, as Unity does.
		/// </summary>
		public void SetParent (Transform newParent) {
			Vector3 world = position;
			parent?.children.Remove (this);
			parent = newParent;
			newParent?.children.Add (this);
			position = world;
		}
	}

	public class RectTransform : Transform {
	}
}
