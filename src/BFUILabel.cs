using UnityEngine;
using UnityEngine.UI;

// A text widget driven by actions.
public class BFUILabel : Actor {

	private UnityEngine.UI.Text _Label;
	private Color ShadowColor;

	private UnityEngine.UI.Text Label {
		get {
			if(_Label == null) {
				_Label = OwnComponent<UnityEngine.UI.Text>();
			}
			return _Label;
		}
	}

	void Awake() {
		_Label = Label;
	}

	public static BFUILabel LabelWithText(string text, int fontSize, TextAnchor alignment) {
		GameObject go = new GameObject("BFUILabel");
		BFUILabel label = go.AddComponent<BFUILabel>();
		label.Label.text = text;
		label.Label.fontSize = fontSize;
		label.Label.alignment = alignment;
		return label;
	}

	public static BFUILabel LabelWithFontAndText(string fontName, string text, int fontSize, TextAnchor alignment) {
		return LabelWithText(text, fontSize, alignment);
	}

	public override Graphic GraphicForActions {
		get { return Label; }
	}

	public string Text {
		get { return Label.text; }
		set { Label.text = value; }
	}

	public void SetShadowColor(Color color) {
		ShadowColor = color;
	}
}
