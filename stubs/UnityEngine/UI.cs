// Stands in for the Unity engine's uGUI components (UnityEngine.UI) as plain state, nothing drawn:
// Graphic (color), Image (sprite), Text (text), Selectable (interactable), Button (onClick:
// onClick.Invoke() is a tap), Toggle (isOn), Slider (value).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public abstract class Graphic : UIBehaviour {
		public Color color { get; set; } = Color.white;

		public RectTransform rectTransform {
			get { return (RectTransform)transform; }
		}
	}

	public abstract class MaskableGraphic : Graphic {
	}

	public class Image : MaskableGraphic {
		public Sprite sprite { get; set; }
	}

	public class Text : MaskableGraphic {
		public string text { get; set; } = "";

		public int fontSize { get; set; }

		public TextAnchor alignment { get; set; }
	}

	public class Selectable : UIBehaviour {
		public bool interactable { get; set; } = true;

		// The Image it shows: the Graphic on its own GameObject, if that is an Image.
		public Image image {
			get { return GetComponent<Graphic>() as Image; }
		}
	}

	public class Button : Selectable {
		// The tap's listeners, called in the order they were added.
		public class ButtonClickedEvent : UnityEvent {
		}

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable {
		public bool isOn { get; set; }
	}

	public class Slider : Selectable {
		public float value { get; set; }
	}
}
