using UnityEngine;
using UnityEngine.UI;

// A button widget: a Button with its Image and a caption, driven by actions.
public class BFUIButton : Actor {

	private Button _Button;
	private Image _Image;
	private UnityEngine.UI.Text _Label;

	private Button TheButton {
		get {
			if(_Button == null) {
				_Button = OwnComponent<Button>();
			}
			return _Button;
		}
	}

	private Image TheImage {
		get {
			if(_Image == null) {
				_Image = OwnComponent<Image>();
			}
			return _Image;
		}
	}

	private UnityEngine.UI.Text Label {
		get {
			if(_Label == null) {
				_Label = GetComponentInChildren<UnityEngine.UI.Text>();
				if(_Label == null) {
					GameObject go = new GameObject("Text");
					go.transform.SetParent(transform, false);
					_Label = go.AddComponent<UnityEngine.UI.Text>();
				}
			}
			return _Label;
		}
	}

	void Awake() {
		_Image = TheImage;
		_Button = TheButton;
	}

	public override Graphic GraphicForActions {
		get { return TheImage; }
	}

	public Button.ButtonClickedEvent onClick {
		get { return TheButton.onClick; }
	}

	public string Text {
		get { return Label.text; }
		set { Label.text = value; }
	}

	public bool IsEnabled {
		get { return TheButton.interactable; }
		set { TheButton.interactable = value; }
	}

	public void ReloadWithName(string imageName) {
		BFAssetBundleLoader loader = new BFAssetBundleLoader();
		loader.LoadBundleFromDisk<Sprite>(imageName);
		TheImage.sprite = (Sprite)loader.Obj;
	}
}
