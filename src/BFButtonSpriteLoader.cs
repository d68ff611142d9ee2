using UnityEngine;
using UnityEngine.UI;

// Loads a sprite by AssetName into the Image of the Button beside it.
public class BFButtonSpriteLoader : BFAssetLoader<Sprite>
{
	protected override void SetLoadedAssetIntoComponent(Sprite asset)
	{
		GetComponent<Button>().image.sprite = asset;
	}

	protected override void AboutToLoadAsset()
	{
	}
}
