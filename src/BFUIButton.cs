/*
 * Drives a Button and its Image, both taken through OwnComponent in Awake, plus a caption Text.
 * Actions reach the button through the Image given as GraphicForActions. onClick, IsEnabled and
 * Text pass through to the Button and the caption.
 */
using UnityEngine;
using UnityEngine.UI;

// A button widget: a Button with its Image and a caption, driven by actions.
public class BFUIButton : Actor
{
	private UnityEngine.UI.Text _Label;

	private UnityEngine.UI.Text Label
	{
		get
		{
			// The caption is looked up once and cached. A button with no Text below it gets a new
			// child named "Text", placed by local coordinates.
			if (_Label == null)
			{
				_Label = GetComponentInChildren<UnityEngine.UI.Text>();
				if (_Label == null)
				{
					GameObject go = new GameObject("Text");
					go.transform.SetParent(transform, false);
					_Label = go.AddComponent<UnityEngine.UI.Text>();
				}
			}
			return _Label;
		}
	}

	void Awake()
	{
		OwnComponent<Image>();
		OwnComponent<Button>();
	}

	public override Graphic GraphicForActions
	{
		get { return OwnComponent<Image>(); }
	}

	public Button.ButtonClickedEvent onClick
	{
		get { return OwnComponent<Button>().onClick; }
	}

	public string Text
	{
		get { return Label.text; }
		set { Label.text = value; }
	}

	public bool IsEnabled
	{
		get { return OwnComponent<Button>().interactable; }
		set { OwnComponent<Button>().interactable = value; }
	}

	public void ReloadWithName(string imageName)
	{
		BFAssetBundleLoader loader = new BFAssetBundleLoader();
		loader.LoadBundleFromDisk<Sprite>(imageName);
		OwnComponent<Image>().sprite = (Sprite)loader.Obj;
	}
}
