// Stand-in for the Unity engine, not Unity: the UI parts and events the game's scripts use.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		private readonly List<UnityAction> _calls = new List<UnityAction>();

		public void AddListener(UnityAction call) {
			_calls.Add(call);
		}

		public void Invoke() {
			foreach (UnityAction call in _calls.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text = "";
	}

	public class Image : MonoBehaviour {
		public Sprite sprite;
	}

	public class Slider : MonoBehaviour {
		public float value;
	}

	public struct Navigation {
		public enum Mode { Automatic, Explicit }

		public Mode mode;
		public Selectable selectOnUp;
		public Selectable selectOnDown;
		public Selectable selectOnLeft;
		public Selectable selectOnRight;
	}

	public class Selectable : MonoBehaviour {
		public Navigation navigation { get; set; }
	}

	public class Button : Selectable {
		public UnityEvent onClick = new UnityEvent();
	}

	public class Dropdown : Selectable { }
}
