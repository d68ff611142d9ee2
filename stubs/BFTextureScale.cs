// Stands in for the maker's BFTextureScale (bilinear resizing of a texture in place). Headless,
// the pixels are blank, so resizing only gives the texture its new size.
using UnityEngine;

public static class BFTextureScale {

	public static void Bilinear(Texture2D tex, int newWidth, int newHeight) {
		tex.Resize(newWidth, newHeight);
	}
}
