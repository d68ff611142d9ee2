using UnityEngine;
using UnityEngine.UI;

// A text widget driven by actions.
public class BFUILabel : Actor
{
	private UnityEngine.UI.Text Label
	{
		get { return OwnComponent<UnityEngine.UI.Text>(); }
	}

	void Awake()
	{
		OwnComponent<UnityEngine.UI.Text>();
	}

	public static BFUILabel LabelWithText(string text, int fontSize, TextAnchor alignment)
	{
		GameObject go = new GameObject("BFUILabel");
		BFUILabel label = go.AddComponent<BFUILabel>();
		label.Label.text = text;
		label.Label.fontSize = fontSize;
		label.Label.alignment = alignment;
		return label;
	}

	// The fonts are not here: every label has the default one.
	public static BFUILabel LabelWithFontAndText(string fontName, string text, int fontSize, TextAnchor alignment)
	{
		return LabelWithText(text, fontSize, alignment);
	}

	public override Graphic GraphicForActions
	{
		get { return Label; }
	}

	public string Text
	{
		get { return Label.text; }
		set { Label.text = value; }
	}

	// Nothing is drawn here, so a shadow has nothing to show.
	public void SetShadowColor(Color color)
	{
	}
}
