using System;
using UnityEngine;
using UnityEngine.UI;

// The game's image widget: an Image whose sprite is loaded by name from the art, driven by actions.
public class BKSprite : Actor {

	private Image _Image;

	private Image TheImage {
		get {
			if(_Image == null) {
				_Image = OwnComponent<Image>();
			}
			return _Image;
		}
	}

	void Awake() {
		_Image = TheImage;
	}

	public static BKSprite SpriteWithName(string imageName, Color color) {
		GameObject go = new GameObject(imageName);
		BKSprite sprite = go.AddComponent<BKSprite>();
		sprite.ReloadWithName(imageName);
		sprite.Color = color;
		return sprite;
	}

	public override Graphic GraphicForActions {
		get { return TheImage; }
	}

	public float ScaleX {
		get { return transform.localScale.x; }
		set {
			Vector3 scale = transform.localScale;
			scale.x = value;
			transform.localScale = scale;
		}
	}

	// The art is loaded at once, so onLoaded is called before this returns.
	public void ReloadWithName(string imageName, Action onLoaded = null) {
		BFAssetBundleLoader loader = new BFAssetBundleLoader();
		loader.LoadBundleFromDisk<Sprite>(imageName);
		TheImage.sprite = (Sprite)loader.Obj;
		if(onLoaded != null) {
			onLoaded();
		}
	}
}
