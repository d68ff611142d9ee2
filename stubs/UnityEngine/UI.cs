// Stands in for the Unity engine's uGUI components (UnityEngine.UI, UnityEngine.EventSystems) as
// plain state, nothing drawn: Graphic (color), Image (sprite), Text (text), Selectable
// (interactable), Button (onClick: onClick.Invoke() is a tap), Toggle (isOn), Slider (value).
using System;
using UnityEngine.Events;

namespace UnityEngine.EventSystems {
	public abstract class UIBehaviour : MonoBehaviour {
		protected UIBehaviour() {
		}

		public virtual bool IsActive() {
			return isActiveAndEnabled;
		}
	}
}

namespace UnityEngine.UI {
	using UnityEngine.EventSystems;

	public abstract class Graphic : UIBehaviour {
		Color colorValue = Color.white;

		public virtual Color color {
			get { return colorValue; }
			set { colorValue = value; }
		}

		public RectTransform rectTransform {
			get { return (RectTransform)transform; }
		}

		internal override void CopyStateFrom(Component original, Func<Object, Object> remap) {
			colorValue = ((Graphic)original).colorValue;
		}
	}

	public abstract class MaskableGraphic : Graphic {
	}

	public class Image : MaskableGraphic {
		public Sprite sprite { get; set; }

		internal override void CopyStateFrom(Component original, Func<Object, Object> remap) {
			base.CopyStateFrom(original, remap);
			sprite = ((Image)original).sprite;
		}
	}

	public class Text : MaskableGraphic {
		string textValue = "";
		int fontSizeValue = 14;

		public virtual string text {
			get { return textValue; }
			set { textValue = value; }
		}

		public int fontSize {
			get { return fontSizeValue; }
			set { fontSizeValue = value; }
		}

		public TextAnchor alignment { get; set; }

		internal override void CopyStateFrom(Component original, Func<Object, Object> remap) {
			base.CopyStateFrom(original, remap);
			Text t = (Text)original;
			textValue = t.textValue;
			fontSizeValue = t.fontSizeValue;
			alignment = t.alignment;
		}
	}

	public class Selectable : UIBehaviour {
		bool interactableValue = true;
		Graphic targetGraphic;

		public bool interactable {
			get { return interactableValue; }
			set { interactableValue = value; }
		}

		// The Image it shows: by default the one on its own GameObject.
		public Image image {
			get {
				if (targetGraphic == null) {
					targetGraphic = GetComponent<Graphic>();
				}
				return targetGraphic as Image;
			}
			set { targetGraphic = value; }
		}

		internal override void CopyStateFrom(Component original, Func<Object, Object> remap) {
			Selectable s = (Selectable)original;
			interactableValue = s.interactableValue;
			targetGraphic = (Graphic)remap(s.targetGraphic);
		}
	}

	public class Button : Selectable {
		[Serializable]
		public class ButtonClickedEvent : UnityEvent {
		}

		ButtonClickedEvent onClickValue = new ButtonClickedEvent();

		public ButtonClickedEvent onClick {
			get { return onClickValue; }
			set { onClickValue = value; }
		}
	}

	public class Toggle : Selectable {
		bool isOnValue = true;

		public bool isOn {
			get { return isOnValue; }
			set { isOnValue = value; }
		}

		internal override void CopyStateFrom(Component original, Func<Object, Object> remap) {
			base.CopyStateFrom(original, remap);
			isOnValue = ((Toggle)original).isOnValue;
		}
	}

	// A slider over the default range, 0 to 1.
	public class Slider : Selectable {
		float valueValue;

		public virtual float value {
			get { return valueValue; }
			set { valueValue = Mathf.Clamp01(value); }
		}

		internal override void CopyStateFrom(Component original, Func<Object, Object> remap) {
			base.CopyStateFrom(original, remap);
			valueValue = ((Slider)original).valueValue;
		}
	}
}
