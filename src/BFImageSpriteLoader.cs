using UnityEngine;
using UnityEngine.UI;

// Loads a sprite by AssetName into the Image beside it.
public class BFImageSpriteLoader : BFAssetLoader<Sprite>
{
	protected override void SetLoadedAssetIntoComponent(Sprite asset)
	{
		GetComponent<Image>().sprite = asset;
	}

	protected override void AboutToLoadAsset()
	{
	}
}
