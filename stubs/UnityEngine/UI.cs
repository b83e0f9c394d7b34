// A plain stand-in for the Unity engine: the UI components that the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
	public class UIBehaviour : MonoBehaviour {
		public bool IsActive () {
			return enabled && gameObject.activeInHierarchy;
		}
	}

	public class Text : UIBehaviour {
		public string text { get; set; }
		public Color color { get; set; } = Color.black;
		public TextAnchor alignment { get; set; }
	}

	public class Button : UIBehaviour {
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent ();

		public class ButtonClickedEvent {
			readonly List<Action> listeners = new List<Action> ();

			public void AddListener (Action call) {
				listeners.Add (call);
			}

			public void Invoke () {
				foreach (Action call in listeners) {
					call ();
				}
			}
		}
	}

	public class Slider : UIBehaviour {
		/// <summary>
		/// Setting the value neither clamps it to a range nor raises onValueChanged, as Unity's
		/// Slider does.
		/// </summary>
		public float value { get; set; }
	}

	public class Toggle : UIBehaviour {
		public bool isOn { get; set; } = true;
	}

	public class LayoutElement : UIBehaviour {
		public float minWidth { get; set; }
		public float preferredWidth { get; set; }
		public float preferredHeight { get; set; }
	}
}
