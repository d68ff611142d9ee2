using System;
using UnityEngine;
using UnityEngine.UI;

// The game's image widget: an Image whose sprite is loaded by name from the art, driven by actions.
public class BKSprite : Actor
{
	void Awake()
	{
		OwnComponent<Image>();
	}

	public static BKSprite SpriteWithName(string imageName, Color color)
	{
		BKSprite sprite = new GameObject(imageName).AddComponent<BKSprite>();
		sprite.ReloadWithName(imageName);
		sprite.Color = color;
		return sprite;
	}

	public override Graphic GraphicForActions
	{
		get { return OwnComponent<Image>(); }
	}

	public float ScaleX
	{
		get { return transform.localScale.x; }
		set
		{
			Vector3 scale = transform.localScale;
			scale.x = value;
			transform.localScale = scale;
		}
	}

	// The art is loaded at once, so onLoaded is called before this returns.
	public void ReloadWithName(string imageName, Action onLoaded = null)
	{
		BFAssetBundleLoader loader = new BFAssetBundleLoader();
		loader.LoadBundleFromDisk<Sprite>(imageName);
		OwnComponent<Image>().sprite = (Sprite)loader.Obj;
		if (onLoaded != null)
		{
			onLoaded();
		}
	}
}
